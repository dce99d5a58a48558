/*
 * Builds random polylines that cross a fixed rectangle: each line starts just outside one vertical
 * edge, ends just outside the opposite edge, and may pass through random interior points in
 * between; TestLine returns a fixed five-point path instead.
 */
using UnityEngine;
using System.Collections.Generic;
public class MapPoints
{
    Vector2 CRightTop= new Vector2(480, 270);
    Vector2 CRightBottom = new Vector2(480, -809);
    Vector2 CLeftTop = new Vector2(-2339, 270);
    Vector2 CLeftBottom= new Vector2(-2339, -809);
    /// <summary>
    /// Horizontal margin placed beyond the left and right edges, so endpoints lie at x = -2489 or x
    /// = 630.
    /// </summary>
    float perAmount = 150;

    List<Vector2> TestLine()
    {
        return new List<Vector2>()
        {
        new Vector2(0,0),
        new Vector2(-500,-500),
        new Vector2(-1000,000),
        new Vector2(-1500,-500),
        new Vector2(-2300,500),
        };
    }
    List<Vector2> RandomLine(float nextRate)
    {
       List<Vector2> lines=new List<Vector2>();
        Vector3 start;
        Vector3 end;
       
            bool tag = true;
            // The integer overload of Random.Range excludes its upper bound, so tag stays true
            // only on 1, giving each crossing direction half the time.
            if (Random.Range(0, 2) != 1) tag = false;
        if (tag)
        {
            start=new Vector2(CLeftTop.x-perAmount,Random.Range(CLeftBottom.y,CLeftTop.y));
            end =new Vector2(CRightTop.x + perAmount, Random.Range(CRightBottom.y,CRightTop.y));
        }
        else
        {
            start= new Vector2(CRightTop.x + perAmount, Random.Range(CRightBottom.y, CRightTop.y));
            end= new Vector2(CLeftTop.x - perAmount, Random.Range(CLeftBottom.y, CLeftTop.y));
        }
        lines.Add(new Vector2(start.x,start.y));
        // Each extra point is added with probability nextRate, so the count is geometric: with 0.5
        // there is on average one interior point, and with 0 or less there are none.
        while (Random.Range(0f, 1f) < nextRate)
        {
            Vector2 l = new Vector2(Random.Range(CLeftBottom.x, CRightBottom.x), Random.Range(CRightBottom.y, CRightTop.y));
            lines.Add(new Vector2(l.x, l.y));
        }
        lines.Add( new Vector2(end.x,end.y));
        return lines;
    }
}
