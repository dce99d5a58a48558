// Stand-in for DOTween's shortcut extensions (ShortcutExtensions on Transform and Material,
// DOTweenModuleUI on Unity UI graphics): each makes a playing Tweener on its target's value.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = target.position,
				k => target.position = Snap(Vector3.Lerp(from, endValue, k), snapping));
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.position.x, k =>
			{
				Vector3 p = target.position;
				p.x = Snap(from + (endValue - from) * k, snapping);
				target.position = p;
			});
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.position.y, k =>
			{
				Vector3 p = target.position;
				p.y = Snap(from + (endValue - from) * k, snapping);
				target.position = p;
			});
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = target.localPosition,
				k => target.localPosition = Snap(Vector3.Lerp(from, endValue, k), snapping));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.localPosition.x, k =>
			{
				Vector3 p = target.localPosition;
				p.x = Snap(from + (endValue - from) * k, snapping);
				target.localPosition = p;
			});
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.localPosition.y, k =>
			{
				Vector3 p = target.localPosition;
				p.y = Snap(from + (endValue - from) * k, snapping);
				target.localPosition = p;
			});
		}

		/// <summary>Fades the alpha of the material's main colour (_Color).</summary>
		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return DOFade(target, endValue, "_Color", duration);
		}

		/// <summary>Fades the alpha of a named colour property (made if the material lacks it).</summary>
		public static Tweener DOFade(this Material target, float endValue, string property, float duration)
		{
			float from = 0f;
			// No HasProperty check here: DOTween itself logs a warning and returns null for a
			// missing property, while this stub always builds a tween.
			return new Tweener(target, duration, () => from = target.GetColor(property).a, k =>
			{
				Color c = target.GetColor(property);
				c.a = from + (endValue - from) * k;
				target.SetColor(property, c);
			});
		}

		private static float Snap(float v, bool snapping) { return snapping ? (float)System.Math.Round(v) : v; }

		private static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(Snap(v.x, true), Snap(v.y, true), Snap(v.z, true)) : v;
		}
	}

	public static class DOTweenModuleUI
	{
		/// <summary>Fades the graphic's colour alpha.</summary>
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener(target, duration, () => from = target.color.a, k =>
			{
				Color c = target.color;
				c.a = from + (endValue - from) * k;
				target.color = c;
			});
		}
	}
}
