/*
 * Flies a mesh trail from near one point to near another. SetPos trims both ends of the path by a
 * random share, aims the object along the path and tweens it at a speed set by attackRange. It
 * also fades the _TintColor alpha up and then out, and a coroutine deactivates the object when the
 * flight time ends. startAlpha persists between calls, so a reused object starts each flight from
 * its first-seen alpha, and OnDisable clears the rotation for the next use.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class ArrowTail : MonoBehaviour, ITail
{
    // The material's alpha on first use, which a reused tail is set back to before it fades.
    private float startAlpha = -1f;

    /// <summary>
    /// 隐藏尾巴
    /// </summary>
    /// <param name="hide"></param>
    private void HideChild(bool hide)
    {
        base.transform.gameObject.SetActive(!hide);
    }

    public Vector3 FromPos { get; set; }

    public Vector3 ToPos { get; set; }

    /// <summary>
    /// 设置尾巴位置
    /// </summary>
    /// <param name="fromPos"></param>
    /// <param name="toPos"></param>
    public void SetPos(Vector3 fromPos, Vector3 toPos,float attackRange = 10)
    {
        // Only the x gap counts here: a move from x 0 to x 1, or any target to the left, hides the
        // trail.
        if((toPos - fromPos).x < 1.5f)
        {
            HideChild(true);
            return;
        }
        HideChild(false);
        if (fromPos != Vector3.zero)
        {
            // From (0,0,0) to (10,0,0) with rand 0.15, the start is 1.5, the end is 8.5 and the
            // distance is 7; the speed is 2.5*10 = 25, so wholePlayTime is 0.28 s.
            float rand = UnityEngine.Random.Range(0.1f, 0.2f);
            Vector3 realStartPos = fromPos + (toPos - fromPos) * rand;
            Vector3 realEndPos = toPos - (toPos - fromPos) * rand;
            float distance = Vector3.Magnitude(realStartPos - realEndPos);
            float flyTime = 2.5f * attackRange;
            float wholePlayTime = distance / flyTime;
            base.transform.localEulerAngles = Vector3.zero;
            //从起始点开始
            base.transform.localPosition = realStartPos;
            //精确调整朝向
            Quaternion q = new Quaternion();
            // Dropping z keeps the rotation in the XY plane.
            var v = toPos - fromPos - Vector3.right;
            q.SetFromToRotation(Vector3.right, new Vector3(v.x,v.y,0));
            base.transform.rotation = q;
            
            base.gameObject.transform.DOMove(realEndPos, wholePlayTime).Play();

            Material mat = transform.GetComponent<MeshRenderer>().material;
            Color tint = mat.GetColor("_TintColor");
            // A value of -1 means no alpha has been captured yet.
            if (startAlpha < 0f)
                startAlpha = tint.a;
            tint.a = startAlpha;
            mat.SetColor("_TintColor", tint);
            Tweener fadeIn = transform.GetComponent<MeshRenderer>().material.DOFade(0.5f, "_TintColor", 0.25f * wholePlayTime);
            Globals.MUIManager.AddTweener(fadeIn);
            // With 0.28 s, the fade to 0.5 runs from 0.07 to 0.14 s and the fade to 0 runs from
            // 0.21 to 0.28 s, ending as Hide fires.
            fadeIn.SetDelay(0.25f * wholePlayTime).Play();
            Tweener fadeOut = transform.GetComponent<MeshRenderer>().material.DOFade(0.0f, "_TintColor", 0.25f * wholePlayTime);
            Globals.MUIManager.AddTweener(fadeOut);
            fadeOut.SetDelay(0.75f * wholePlayTime).Play();

            StartCoroutine(Hide(wholePlayTime));

        }
    }

    /// <summary>
    /// 协程隐藏尾巴
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    IEnumerator Hide(float time)
    {
        yield return new WaitForSeconds(time);
        base.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        HideChild(true);
        base.transform.localEulerAngles = Vector3.zero;
    }
}
