/*
 * Thins a curve of integer-x points with a recursive Douglas–Peucker pass. Dilute clears the
 * shared static outPoint list, Douglas appends kept points to it while it splits ranges at the
 * farthest point, and Dilute returns a copy of the list. Start begins at tolerance 3 and lowers it
 * by 0.01 until the result has more than 5 and at most maxPoint points. Every call works on the
 * same static list, and points are appended in recursion order, not sorted by x.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BrareLia.BizLogic
{
    public class CurveThinHelper
    {
        public struct line
        {
            public double k;
            public double b;
        }

        public class MyPoint
        {
            public int x;
            public double y;
        }
        private static List<MyPoint> outPoint = new List<MyPoint>();
        public static int maxPoint = 60000;

        /// <summary>
        /// Perpendicular distance |k·x − y + b| / √(k² + 1); for example, with k = 1 and b = 0, the
        /// point (0, 2) is 2 / √2 ≈ 1.414 away.
        /// </summary>
        private static double distance(MyPoint dot, line cs)  //点到直线的距离
        {
            double distance = Math.Abs(cs.k*dot.x - dot.y + cs.b)/Math.Sqrt(cs.k*cs.k + 1);
            return distance;
        }
       
        /// <summary>
        /// 从给出的初始值开始查找抽稀后的点
        /// 找到后的值返回更小的值，直到找不到更小的
        /// </summary>
        /// <param name="inPoint"></param>
        /// <param name="maxPoint"></param>
        /// <returns></returns>
        public static List<MyPoint> Start(List<MyPoint> inPoint, int maxPoint)
        {
            double d = 3;   //精度
            var points = Dilute(inPoint, d, maxPoint);

            // A lower tolerance keeps more points, so the loop fixes results that are too small,
            // but a result that is too large only gets larger. The loop also ends once d is no
            // longer positive.
            while ((points.Count <= 5 || points.Count > maxPoint) && d > 0)
            {
                d -= 0.01;
                points = Dilute(inPoint, d, maxPoint);                
            }
            return points;
        }

        public static List<MyPoint> Dilute(List<MyPoint> inPoint, double D, int maxPoint)
        {
            // n2 is an exclusive end, so the whole input is covered and the last point is
            // InPoints[n2 - 1].
            int n1 = 0, n2 = inPoint.Count;
            outPoint.Clear();
            Douglas(inPoint, n1, n2, D, maxPoint);
            // A copy is returned so that the next Dilute call, which clears outPoint, does not
            // change lists already handed out.
            return new List<MyPoint>(outPoint);
        }



        private static line parameter(MyPoint p1, MyPoint p2)         //求出两点之间直线的参数
        {
            double k;
            double b;
            line cs;
            cs = new line();
            k = (p2.y - p1.y) / (p2.x - p1.x);
            b = p1.y - k * p1.x;
            cs.k = k;
            cs.b = b;
            return cs;
        }

        private static void Douglas(List<MyPoint> InPoints, int n1, int n2, double d, int maxPoint)
        {
            // Recursion stops once more than maxPoint points are collected, so a result that is
            // too large is returned early.
            if (outPoint.Count > maxPoint) return;
            int n = InPoints.Count;

            int h = 0;
            line cs;
            cs = new line();

            cs = parameter(InPoints[n1], InPoints[n2 - 1]); //提出参数

            double mdistance = 0, dd;

            // A tolerance of zero keeps every input point.
            if (d == 0) outPoint.AddRange(InPoints);
            else
            {
                for (int i = n1 + 1; i < n2 - 1; i++)
                {
                    dd = distance(InPoints[i], cs);

                    // Only points farther than d are candidates, and >= lets a later point win a
                    // tie. h stays 0 when none qualifies, because real candidates start at n1 + 1,
                    // which is at least 1.
                    if (dd > d && dd >= mdistance)
                    {
                        h = i;
                        mdistance = dd;
                    }
                }

                // No point lies farther than d from the chord, so only the two endpoints of the
                // range are kept.
                if (h == 0)
                {
                    outPoint.Add(InPoints[n1]);
                    outPoint.Add(InPoints[n2 - 1]);
                }
                else
                {
                    // The farthest point sits next to the start: the range from h onward is
                    // thinned and the start point is added after it.
                    if (n1 + 1 == h && !(n2 - 2 == h))
                    {
                        Douglas(InPoints, h, n2, d, maxPoint);
                        outPoint.Add(InPoints[n1]);
                    }
                    else if (n2 - 2 == h && !(n1 + 1 == h))
                    {
                        Douglas(InPoints, n1, h + 1, d, maxPoint);
                        outPoint.Add(InPoints[n2 - 1]);
                    }
                    else if (n1 + 1 == h && n2 - 2 == h)
                    {
                        outPoint.Add(InPoints[h - 1]);
                        outPoint.Add(InPoints[h]);
                        outPoint.Add(InPoints[h + 1]);
                    }
                    else
                    {
                        // h is an endpoint of both halves, so a split point can be added to
                        // outPoint twice.
                        Douglas(InPoints, n1, h + 1, d, maxPoint);
                        Douglas(InPoints, h, n2, d, maxPoint);
                    }
                }
            }
        }
    }

}
