// Stand-in for Unity UI's Graphic and Text (UnityEngine.UI): nothing is drawn; colour and text kept.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;

		internal override void CopyStateTo(Component copy)
		{
			((Graphic)copy).color = color;
		}
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";

		internal override void CopyStateTo(Component copy)
		{
			base.CopyStateTo(copy);
			((Text)copy).text = text;
		}
	}
}
