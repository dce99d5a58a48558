/*
 * Builds a smooth curve through a list of 2D points as a chain of cubic Bezier segments, and
 * samples each segment at even arc-length spacing. The constructor derives two control points for
 * each gap between neighbouring points from the points around it. It then pairs them with the
 * gap's endpoints into one CurvePoints per gap in finalList. Each CurvePoints measures its own
 * length once, using Simpson's rule over the curve speed. GetCurrentPoint then uses Newton's
 * method on that length to turn a fraction of the length into a curve parameter.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bezier
{
    List<Vector2> points = new List<Vector2>();
    /// <summary>
    /// Holds two control points per segment: index 2i leaves points[i], and index 2i+1 arrives at
    /// points[i+1].
    /// </summary>
    List<Vector2> anchorPoint = new List<Vector2>();


    public List<CurvePoints> finalList = new List<CurvePoints>();

    //调节曲线造型点
    float a = 0.25f;
    /// <summary>
    /// a scales the outgoing tangent and b the incoming one. Larger values push the control points
    /// further from the segment ends, which gives more bulge.
    /// </summary>
    float b = 0.25f;

    /// <summary>
    /// The caller's list object itself is kept, not copied. Fewer than two points produce no
    /// segments and an empty finalList.
    /// </summary>
    public Bezier(List<Vector2> _points)
    {
        points = _points;

        CreatAnchorPoint();
        MergeList();
    }

    void CreatAnchorPoint()
    {
        // The tangent at an inner point uses both of its neighbours, while the first and last
        // segments fall back to their own two ends. For example, with (0,0), (4,0), (8,0): segment
        // 0 gets controls at x=1 and x=2 (4 - 0.25*8), and segment 1 gets controls at x=6 (4 +
        // 0.25*8) and x=7.
        for (int i = 0; i < points.Count - 1; i++)
        {
            float _x, _y;
            if (i == 0)
            {
                _x = points[i].x + a * (points[i + 1].x - points[i].x);
                _y = points[i].y + a * (points[i + 1].y - points[i].y);
            }
            else
            {
                _x = points[i].x + a * (points[i + 1].x - points[i - 1].x);
                _y = points[i].y + a * (points[i + 1].y - points[i - 1].y);
            }
            float __x, __y;
            if (i == points.Count - 2)
            {
                __x = points[i + 1].x - b * (points[i + 1].x - points[i].x);
                __y = points[i + 1].y - b * (points[i + 1].y - points[i].y);
            }
            else
            {
                __x = points[i + 1].x - b * (points[i + 2].x - points[i].x);
                __y = points[i + 1].y - b * (points[i + 2].y - points[i].y);
            }
            anchorPoint.Add(new Vector2(_x, _y));
            anchorPoint.Add(new Vector2(__x, __y));
        }
    }
    void MergeList()
    {
        for (int i = 0; i < points.Count - 1; i++)
        {
            // Segment i uses the pair that CreatAnchorPoint stored for it at indices 2i and 2i+1.
            CurvePoints point = new CurvePoints(points[i], anchorPoint[i * 2], anchorPoint[i * 2 + 1], points[i + 1]);
            finalList.Add(point);
        }
    }
    /// <summary>
    /// 曲线点类
    /// </summary>
    public class CurvePoints
    {
        const int STEP = 70;//插入点的m
        public Vector2 P0, P1, P2, P3;
        /// <summary>
        /// Arc length of the whole segment. It is computed once because beze_even compares against
        /// it on every call.
        /// </summary>
        public float total_length;//全长
        List<Vector2> pixels;
        public CurvePoints(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
        {
            this.P0 = p0;
            this.P1 = p1;
            this.P2 = p2;
            this.P3 = p3;
            total_length = beze_length(1f);
        }
        //计算曲线点
        private float beze_x(float t)
        {
            float oneMinusT = 1.0f - t;
            return oneMinusT * oneMinusT * oneMinusT * P0.x + 3.0f * oneMinusT * oneMinusT * t * P1.x + 3.0f * oneMinusT * t * t * P2.x + t * t * t * P3.x;
        }
        private float beze_y(float t)
        {
            float oneMinusT = 1.0f - t;
            return oneMinusT * oneMinusT * oneMinusT * P0.y + 3.0f * oneMinusT * oneMinusT * t * P1.y + 3.0f * oneMinusT * t * t * P2.y + t * t * t * P3.y;
        }
        /// <summary>
        /// Derivative of beze_x with respect to t, expanded term by term. beze_speed combines it
        /// with the y derivative into the speed along the curve.
        /// </summary>
        private float beze_speed_x(float t)
        {
            float oneMinusT = 1.0f - t;
            return (-3.0f * P0.x) * oneMinusT * oneMinusT + 3.0f * P1.x * oneMinusT * oneMinusT - 6.0f * P1.x * oneMinusT * t + 6.0f * P2.x * oneMinusT * t - 3.0f * P2.x * t * t + 3.0f * P3.x * t * t;
        }
        private float beze_speed_y(float t)
        {
            float oneMinusT = 1.0f - t;
            return (-3.0f * P0.y) * oneMinusT * oneMinusT + 3.0f * P1.y * oneMinusT * oneMinusT - 6.0f * P1.y * oneMinusT * t + 6.0f * P2.y * oneMinusT * t - 3.0f * P2.y * t * t + 3.0f * P3.y * t * t;
        }
        private float beze_speed(float t)
        {
            float x = beze_speed_x(t);
            float y = beze_speed_y(t);
            return Mathf.Sqrt(x * x + y * y);
        }
        /// <summary>
        /// Integrates the speed from 0 to t with Simpson's rule, using about 1000*t intervals. For
        /// t = 1 that is 1000 intervals of width 0.001: the endpoints are weighted 1, odd samples 4
        /// and inner even samples 2, all scaled by width/3.
        /// </summary>
        private float beze_length(float t)
        {
            int num = 1000;
            int step = (int)(num * t);
            // Simpson's rule needs an even number of intervals, so an odd count is rounded up.
            if (step % 2 == 1) { step++; }
            // A t below 0.001 gives no intervals and a length of 0.
            if (step == 0) { return 0f; }
            int max = step / 2;
            float last_value = 0, value = 0;
            float size = t / step;
            for (int i = 0; i < max; i++)
            {
                last_value = last_value + beze_speed((2 * i + 1) * size);
            }
            for (int i = 1; i < max; i++)
            {
                value = value + beze_speed(2 * i * size);
            }
            return (beze_speed(0) + beze_speed(t) + 2f * value + 4f * last_value) * size / 3f;
        }
        /// <summary>
        /// Finds the parameter whose length from the start equals t times the full length. The
        /// search starts from t itself and stops once a step moves less than 0.01.
        /// </summary>
        private float beze_even(float t)
        {
            float s = t * total_length;
            float t_0 = t; //初始点
            float t_1 ; //迭代点
            while (true)
            {
                // Newton step: the length error divided by its derivative, which is the speed at
                // that parameter.
                t_1 = t_0 - (beze_length(t_0) - s) / beze_speed(t_0);//牛顿迭代法
                if (Mathf.Abs(t_0 - t_1) < 0.01f) { break; }
                t_0 = t_1;
            }
            return t_1;
        }


        /// <summary>
        /// t is a fraction of the segment's length, not the raw Bezier parameter, so evenly spaced
        /// t values give evenly spaced points along the curve.
        /// </summary>
        public Vector2 GetCurrentPoint(float t)
        {
            float local_t = beze_even(t);
            return new Vector2(beze_x(local_t), beze_y(local_t));
        }
    }
}
