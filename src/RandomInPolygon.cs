/*
 * Picks a random point inside one or more polygons. RandomPosInPoly triangulates every polygon by
 * ear clipping into the static triangles list, weights each triangle by a shoelace area term,
 * picks one triangle by cumulative weight, and then picks a uniform point inside it. Each polygon
 * is a closed vertex list whose last point repeats the first, and it is turned counter-clockwise
 * before it is clipped. The static list is cleared at the start of each triangulation, so its
 * contents belong only to the latest call.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随机多边形，使用方法：
/// Vector3 randPos = RandomInPolygon.RandomPosInPoly(result);
/// </summary>
public class RandomInPolygon 
{
    /// <summary>
    /// Holds the corners in the order Triangulation takes them: the ear vertex, the next vertex,
    /// then the previous vertex.
    /// </summary>
    struct Trinagle
    {
        public Vector3 pos1;
        public Vector3 pos2;
        public Vector3 pos3;
    }
  
	static List<Trinagle> triangles =new List<Trinagle>();//三角面
    /// <summary>
    /// This is reset for each polygon and caps Triangulation at 100 recursive steps, so a polygon
    /// with no ear to clip leaves only the triangles found so far.
    /// </summary>
    private static int triangulationCalls=0;

    /// <summary>
	/// 在三角形上随机生成一个点
	/// </summary>
	static Vector2 RandomInTriangle(Trinagle tng)
	{
		// Assigning to Vector2 drops z, so sampling happens in the xy plane.
		Vector2 ab = tng.pos2 - tng.pos1 ;
		Vector2 ac = tng.pos3 - tng.pos1 ;
		float x = UnityEngine.Random.Range(0f,1f) ;
		float y = UnityEngine.Random.Range(0f,1f) ;
		Vector2 pos ;
		// A pair past the diagonal is reflected to (1-x, 1-y), which folds the unit square onto
		// one triangle and gives a uniform point; for example, 0.7 and 0.6 become 0.3 and 0.4.
		if (x + y > 1){
            pos = ab * (1-x) + ac * (1-y);
        }
		else{
            pos = ab * x + ac * y;
        }

        return pos + (Vector2)tng.pos1;
	}
 
    static Vector3 ConvV3(Vector3 old)
    {
        return old;
    }
     public static Vector3 RandomPosInPoly(List<List<Vector2>> list)
    {
        Vector3 vc3 = new Vector3();
        STriangulation(list);
        float sum = 0;
        float dawSum = 0;
        foreach (Trinagle item in triangles)
        {
            // This is twice the signed area; for (0,0),(1,0),(0,1) it gives 0 + 1 + 0 = 1, and
            // counter-clockwise triangles come out positive.
            float area = item.pos1.x * item.pos2.y - item.pos2.x * item.pos1.y + (item.pos2.x * item.pos3.y - item.pos3.x * item.pos2.y) + (item.pos3.x * item.pos1.y - item.pos1.x * item.pos3.y);
            sum += area;
        }
        float rand = UnityEngine.Random.Range(0, sum);

        foreach (Trinagle item in triangles)
        {
            float area = item.pos1.x * item.pos2.y - item.pos2.x * item.pos1.y + (item.pos2.x * item.pos3.y - item.pos3.x * item.pos2.y) + (item.pos3.x * item.pos1.y - item.pos1.x * item.pos3.y);
            dawSum += area;
            // The first triangle whose running total reaches rand is chosen, so larger triangles
            // are picked in proportion to their area.
            if (dawSum >= rand)
            {
                vc3 = RandomInTriangle(item);
                vc3 = ConvV3(vc3);

                vc3 = RandomInTriangle(item);
                vc3 = ConvV3(vc3);

                return vc3;
            }
        }

        // This is reached with the zero vector when no triangles were produced.
        return vc3;
    }

    /// <summary>
    /// 检测该点是否在指定的物块上（主城上才做有效判断）
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
	static bool CheckInRespoint(Vector3 pos)
    {
        return true;
    }

    /// <summary>
    /// 是否在特定区域内而不是接近地图边缘
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    static bool CheckInEdge(Vector3 pos)
    {
        // The bounds are strict, so points exactly on the rectangle's edges count as outside.
        if (pos.y > -2.8f && pos.y < 0.8f && pos.x > -8.9f && pos.x<1.0f )
        {
            return true;
        }
        return false;
    }

    // 判断点是否在多边形内  核心： 使用射线法比较符合使用习惯
    static bool InThisArea(List<Vector3> points, Vector3 orgin)
    {
        // 射线法 ，射线左右这里为 左边
        int count = 0;
        // Edges are taken only between consecutive entries, so the list must repeat its first
        // point at the end to close the polygon; an odd number of crossings to the left means the
        // point is inside.
        for (int i = 0; i < points.Count - 1;i++)
        {
            if (IntersectAtLeft(points[i], points[i + 1], orgin))
            {
                count++;
            }
        }

        if (count % 2 == 1)
        {
            return true;
        }

        return false;
    }
    static bool IntersectAtLeft(Vector3 pos1, Vector3 pos2, Vector3 orgin)
    {
        // 求点射线与线段的相交点    orgin.y = inter.y
        float x = (orgin.y - pos1.y) * (pos2.x - pos1.x) / (pos2.y - pos1.y) + pos1.x;
        float y = orgin.y;

        // This holds when the edge spans the horizontal line through orgin: either pos1 is above
        // and pos2 is below, or pos1 is at or below and pos2 is at or above.
        if (!(pos1.y > y ^ pos2.y < y))
        {
            // Only crossings strictly to the left of orgin are counted.
            if (x <orgin.x)
            {
                return true;
            }
        }
        
        return false;
    }
    #region 三角剖分

    static void STriangulation(List<List<Vector2>> points)
    {
 
        triangles.Clear();
        foreach (List<Vector2> item in points)
        {
            List<Vector3> vc = new List<Vector3>();

            foreach (Vector2 point in item)
            {
                // The implicit Vector2-to-Vector3 conversion sets z to 0, which the cross-product
                // orientation tests rely on.
                vc.Add(point);
            }

            STriangulation3(vc);
        }

    }
    /// <summary>
    /// 理解3  不用三角之间有重叠去考虑的方法
    /// </summary>
    static void STriangulation3(List<Vector3> points)
    {
        // The list is reversed in place when needed; reversing a closed list keeps its first and
        // last points equal.
        SetIsAntiClockwise(ref points);

        List<Vector3>  temp = new List<Vector3>(points.ToArray());

        // Removing the closing duplicate leaves each vertex once, which the ear-clipping loop
        // expects.
        temp.RemoveAt(temp.Count - 1);

        triangulationCalls = 0;
        Triangulation(ref temp, ref triangles);
    }
    // 获得一个合适的三角形
    static void Triangulation(ref List<Vector3> points, ref List<Trinagle> triangles)
    {
        triangulationCalls++;
        if (triangulationCalls > 100)
        {
            return ;
        }


        if (points.Count > 3)
        {
            List<Vector3> vtemp = new List<Vector3>();

            vtemp.Add(points[0]);
            vtemp.Add(points[1]);
            vtemp.Add(points[points.Count - 1]);
            // Repeating points[0] closes the triangle, as CheckIsAntiClockwise and InThisArea both
            // require.
            vtemp.Add(points[0]);

            // 判断是否为逆时针
            if (!CheckIsAntiClockwise(vtemp))
            {
                Vector3 firstPoint = new Vector3();
                firstPoint = points[0];
                
                points.Add(firstPoint);
                points.RemoveAt(0);
            }
            else //判断另外的点是否在三角形内
            {
                bool allOut = true;
                foreach (Vector3 item in points)
                {
                    // Vertices at the same positions as the triangle's corners are skipped, so
                    // they never block an ear.
                    if (!vtemp.Contains(item))
                    {
                        if (InThisArea(vtemp,item))
                        {
                            allOut = false;
                        }
                    }
                }
                if (allOut)
                {
                    Trinagle tng = new Trinagle();
                    tng.pos1 = points[0];
                    tng.pos2 = points[1];
                    tng.pos3 = points[points.Count - 1];

                    triangles.Add(tng);

                    points.RemoveAt(0);
                }
                else
                {
                    Vector3 firstPoint = new Vector3();
                    firstPoint = points[0];
                    points.Add(firstPoint);
                    points.RemoveAt(0);
                }

            }

            Triangulation(ref points, ref triangles);
        }
        else
        {
            Trinagle tng = new Trinagle();
            tng.pos1 = points[0];
            tng.pos2 = points[1];
            tng.pos3 = points[2];
            triangles.Add(tng);
            return ;
        }
    }
    // 判断点的顺序是否为逆时针
     static bool CheckIsAntiClockwise( List<Vector3> points)
    {
        int clockwise = 0;
        int count = points.Count;
        for (int i = 1; i < count - 1; i++)
        {
            if(Vector3.Cross(points[i] - points[i - 1], points[i + 1] - points[i]).z>0)
            {
                clockwise++;
            }
            else
            {
                clockwise--;
            }
        }
        // This handles vertex 0, using count-2 as its predecessor because count-1 is the closing
        // duplicate of vertex 0.
        if (Vector3.Cross(points[0] - points[count - 2], points[1] - points[0]).z > 0)
        {
            clockwise++;
        }
        else
        {
            clockwise--;
        }
        
        if (clockwise >0)
        {
            return true;
        }

        return false;
    }
    // 点转换为逆时针
    static void SetIsAntiClockwise(ref List<Vector3> points)
    {
        int clockwise = 0;
        int count = points.Count;
        for (int i = 1; i < count - 1; i++)
        {
            if (Vector3.Cross(points[i] - points[i - 1], points[i + 1] - points[i]).z > 0)
            {
                clockwise++;
            }
            else
            {
                clockwise--;
            }
        }
        if (Vector3.Cross(points[0] - points[count - 2], points[1] - points[0]).z > 0)
        {
            clockwise++;
        }
        else
        {
            clockwise--;
        }

        // A tie of zero also counts as clockwise and causes the list to be reversed.
        if (clockwise <= 0)
        {
            Debug.LogError("clockwise"+clockwise);
            for (int i = 0; i < count / 2; i++)
            {
                Vector3 vc3 = points[i];
                points[i] = points[count - 1 - i];
                points[count - 1 - i] = vc3;
            }
        }

    }
    #endregion
}
