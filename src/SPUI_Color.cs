/*
 * Wraps text in a bracketed color tag built from a Color32.
 */
using System.Text;
using UnityEngine;

public class SPUI_Color : MonoBehaviour
{
    public class MColor {
        public Color32 c;
        public MColor(Color32 _c) {
            c = _c;
        }
        /// <summary>
        /// Writes each channel as two uppercase hex digits in RGBA order, then the text and [-];
        /// YellowNum around 5 gives [DEA202FF]5[-].
        /// </summary>
        public string ColorStr(object str)
        {
            var sb = new StringBuilder();
            sb.Append("[");
            sb.Append(c.r.ToString("X2"));
            sb.Append(c.g.ToString("X2"));
            sb.Append(c.b.ToString("X2"));
            sb.Append(c.a.ToString("X2"));
            sb.Append("]");
            sb.Append(str);
            sb.Append("[-]");
            return sb.ToString();
        }
    }

    public static readonly MColor YellowNum = new MColor(new Color32(222, 162, 2, 255));
}
