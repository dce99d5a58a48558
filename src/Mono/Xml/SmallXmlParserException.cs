/*
 * Carries an XML parse error's line and column, both as properties and inside the message,
 * formatted as "msg. At (line,column)".
 */
namespace Mono.Xml {
	using System.Security;
	using System;

	internal class SmallXmlParserException : SystemException
	{
		int line;
		int column;
		public SmallXmlParserException (string msg, int line, int column)
			: base (String.Format ("{0}. At ({1},{2})", msg, line, column))
		{
			this.line = line;
			this.column = column;
		}

		public int Line {
			get { return line; }
		}

		public int Column {
			get { return column; }
		}
	}
}
