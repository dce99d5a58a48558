/*
 * Draws one shot tracer. SetPos hides the tracer when the shot moves less than 3 units along x.
 * Otherwise it places the tracer a random 10–20% in from each end, slides it across, fades its
 * tint to half and then to zero, and switches it off when the trip ends. OnDisable resets its
 * angles for the next use.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class Tail : MonoBehaviour, ITail
{
	// The material's alpha on first use, which a reused tracer is set back to before it fades.
	float startAlpha = -1f;
	void HideChild(bool hide)
	{
		transform.gameObject.SetActive(!hide);
	}
	public Vector3 FromPos { get; set; }
	public Vector3 ToPos { get; set; }
	public void SetPos(Vector3 fromPos, Vector3 toPos, float attackRange = 10)
	{
		if ((toPos - fromPos).x < 3)
		{
			HideChild(true);
			return;
		}

		HideChild(false);

		// When fromPos is zero the object is shown but not placed or animated.
		if (fromPos != Vector3.zero)
		{
			float prefix = Random.Range(0.1f, 0.2f);
			Vector3 newToPos = fromPos + (toPos - fromPos) * prefix;
			Vector3 newFromPos = toPos - (toPos - fromPos) * prefix;
			float mag = Vector3.Magnitude(newToPos - newFromPos);
			float div = 2.5f * attackRange;

			// From (0,0,0) to (20,0,0) with prefix 0.1 the tracer runs from x 2 to x 18, and 16
			// over 2.5 × 10 gives 0.64 seconds.
			float time = mag / div;

			transform.localEulerAngles = Vector3.zero;
			transform.localPosition = newToPos;

			Quaternion rotation = new Quaternion();
			Vector3 pos = (toPos - fromPos) - Vector3.right;
			rotation.SetFromToRotation(Vector3.right, new Vector3(pos.x, pos.y, 0));
			transform.rotation = rotation;

			gameObject.transform.DOMove(newFromPos, time).Play();

			// Renderer.material returns this renderer's own material instance, so the fades do not
			// affect other tracers.
			Material mat = transform.GetComponent<MeshRenderer>().material;
			Color tint = mat.GetColor("_TintColor");
			if (startAlpha < 0f)
				startAlpha = tint.a;
			tint.a = startAlpha;
			mat.SetColor("_TintColor", tint);
			// The first fade reaches half alpha during the second quarter of the trip; the second
			// reaches zero during the last quarter, ending as Hide fires.
			Tweener t = transform.GetComponent<MeshRenderer>().material.DOFade(0.5f, "_TintColor", 0.25f * time);
			Globals.MUIManager.AddTweener(t);
			t.SetDelay(0.25f * time);
			t.Play();


			Tweener tt = transform.GetComponent<MeshRenderer>().material.DOFade(0.0f, "_TintColor", 0.25f * time);
			Globals.MUIManager.AddTweener(tt);
			tt.SetDelay(0.75f * time);
			tt.Play();

			StartCoroutine(Hide(time));
		}
	}
	IEnumerator Hide(float time)
	{
		yield return new WaitForSeconds(time);
		gameObject.SetActive(false);
	}
	void OnDisable()
	{
		HideChild(true);
		transform.localEulerAngles = Vector3.zero;
	}
}
