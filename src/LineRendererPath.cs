/*
 * Turns the local positions of this object's children into a Bezier curve, samples it into points,
 * and then animates a LineRenderer growing along those points while the target transform follows
 * the newest point. Init has to run first: it stores the completion callback and the target, shows
 * the target's "TWS/wheel" child, hides "TWS/foot", starts the drawing coroutine and starts the
 * BGM2 track. When the last point is drawn, the coroutine stops that track and calls Done if it is
 * set.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LineRendererPath : PathBase
{
    LineRenderer lineRend;
    Vector3 position;
    /// <summary>
    /// Draw moves this every step, so Init needs a real target even though the parameter defaults
    /// to null.
    /// </summary>
    Transform _target;

    public bool IsTest = true;

    public override void Init(PathBase.WhileDone done, Transform tagert = null)
    {
        Done = done;
        _target = tagert;
        _target.GetChild(0).localPosition = Vector3.zero;
        _target.gameObject.SetActive(true);
        _target.FindChild("TWS/wheel").gameObject.SetActive(true);
        _target.FindChild("TWS/foot").gameObject.SetActive(false);
        OnStartDraw();
        // With a sorting order of -1, the line draws behind renderers at the default order of 0.
        GetComponent<Renderer>().sortingOrder = -1;
        Globals.MSoundManager.PlayBGM2("SoundCar");
    }
    void OnStartDraw()
    {
        List<Vector2> initPoints = new List<Vector2>();
        // Children are read in hierarchy order, and that order becomes the order of the control
        // points.
        foreach (Transform t in transform)
            initPoints.Add(t.localPosition);
        Bezier bezier = new Bezier(initPoints);
        List<Vector2> test = Bers(bezier);
        lineRend = this.gameObject.GetComponent<LineRenderer>();
        lineRend.SetWidth(0.06f, 0.06f);
        StartCoroutine(Draw(test));
    }
    private void TestDraw()
    {
        List<Vector2> initPoints = new List<Vector2>();
        foreach (Transform t in transform)
            initPoints.Add(t.localPosition);
        Bezier bezier = new Bezier(initPoints);
        List<Vector2> test = Bers(bezier);
        lineRend = this.gameObject.GetComponent<LineRenderer>();
        lineRend.SetWidth(0.02f, 0.02f);
        float length = 0;
        int index = 0;
        foreach (Vector2 vc in test)
        {
            index++;
            lineRend.SetVertexCount(index);
            lineRend.SetPosition(index - 1, vc);
            if (index < test.Count)
            {
                length += (test[index] - vc).magnitude;
            }
        }
        if (index > 1)
        {
            // Tiling is the path length divided by 5, so a path of length 10 repeats the texture
            // twice instead of stretching it.
            lineRend.material.mainTextureScale = new Vector2(length / 5, 1);
        }
    }


    /// <summary>
    /// Just before element k is added, length holds the distance from the first point to element k,
    /// so the texture tiling always matches the drawn part; with N points the animation takes about
    /// (N-1)×0.05 seconds.
    /// </summary>
    IEnumerator Draw(List<Vector2> test)
    {
        float length = 0;
        int index = 0;
        foreach (var vc in test)
        {
            index++;
            lineRend.SetVertexCount(index);
            lineRend.SetPosition(index - 1, vc);
            if (index > 1)
            {
                lineRend.material.mainTextureScale = new Vector2(length / 5, 1);
                // The first vertex appears at once; only the following vertices wait.
                yield return new WaitForSeconds(0.05f);
            }
            _target.localPosition = vc;
            if (index < test.Count)
            {
                length += (test[index] - vc).magnitude;
            }
        }
        Globals.MSoundManager.StopBGM2();
        if (Done!=null)
        {
            Done();
        }

    }
    /// <summary>
    /// The integer part of test chooses a segment of bezier.finalList and the fraction is the
    /// position inside it; each step is fixedDeltaTime×100/total_length, so longer segments get
    /// more samples, e.g. fixedDeltaTime 0.02 on a segment of length 4 steps by 0.5, which gives
    /// two samples.
    /// </summary>
    private List<Vector2> Bers(Bezier bezier)
    {
        float currentTime = 0;
        float totalTime = 100;

        float test = 0;
        float fixedlength = 0;
        List<Vector2> points = new List<Vector2>();
        // An empty finalList gives an empty list.
        while (test < bezier.finalList.Count)
        {
            currentTime += Time.fixedDeltaTime;

            fixedlength = test - (int)test;

            points.Add(bezier.finalList[(int)test].GetCurrentPoint(fixedlength));

            test += Time.fixedDeltaTime * totalTime / bezier.finalList[(int)test].total_length;
        }
        return points;
    }
}
