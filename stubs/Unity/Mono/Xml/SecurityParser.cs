// Stand-in for Mono's Mono.Xml.SecurityParser (public in the Mono runtime Unity ships, absent from
// .NET): System.Xml reads the document into a System.Security.SecurityElement tree.
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Xml;

namespace Mono.Xml
{
	public class SecurityParser
	{
		private SecurityElement root;

		/// <summary>Parses the document: elements with their attributes, children and text.</summary>
		public void LoadXml(string xml)
		{
			root = null;
			XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, IgnoreComments = true, IgnoreProcessingInstructions = true };
			using (XmlReader reader = XmlReader.Create(new StringReader(xml), settings))
			{
				SecurityElement current = null;
				Stack<SecurityElement> open = new Stack<SecurityElement>();
				while (reader.Read())
				{
					switch (reader.NodeType)
					{
						case XmlNodeType.Element:
							SecurityElement e = new SecurityElement(reader.Name);
							// Values are kept escaped, as SecurityElement wants; Attribute() gives them back plain.
							for (bool more = reader.MoveToFirstAttribute(); more; more = reader.MoveToNextAttribute())
							{
								e.AddAttribute(reader.Name, SecurityElement.Escape(reader.Value));
							}
							reader.MoveToElement();
							if (current == null) root = e;
							else current.AddChild(e);
							if (!reader.IsEmptyElement)
							{
								open.Push(e);
								current = e;
							}
							break;
						case XmlNodeType.EndElement:
							open.Pop();
							current = open.Count > 0 ? open.Peek() : null;
							break;
						case XmlNodeType.Text:
						case XmlNodeType.CDATA:
							if (current != null) current.Text = SecurityElement.Escape(current.Text + reader.Value);
							break;
					}
				}
			}
		}

		/// <summary>The root element of the last document loaded.</summary>
		public SecurityElement ToXml() { return root; }
	}
}
