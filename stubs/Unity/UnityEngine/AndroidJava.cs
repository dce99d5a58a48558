// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: there is no Java runtime here, so
// each call is logged and returns nothing.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
