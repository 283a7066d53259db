/*
 * One contact's line: the points it passed through, drawn in its colour. Width, the number of
 * points kept (the oldest go first) and smoothing are shared by all strokes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MTScratchPad
{
    public class Stroke
    {
        static int lineWidth = 1;
        static int maxPoints = 800;
        static bool lineSmooth = false;

        public int Id;
        public Color Color;

        // Touch data can arrive on the comms thread while the window paints, hence the lock.
        readonly List<Point> points = new List<Point>();
        bool isSealed = false;

        public static void SetLineWidth(int width)
        {
            lineWidth = width;
        }

        public static void SetMaxPoints(int max)
        {
            maxPoints = max;
        }

        public static void SetLineSmooth(bool smooth)
        {
            lineSmooth = smooth;
        }

        public void Add(Point point)
        {
            lock (points)
            {
                if (isSealed)
                    return;

                points.Add(point);
                if (maxPoints > 0 && points.Count > maxPoints)
                    points.RemoveAt(0);
            }
        }

        /// <summary>
        /// The stroke is finished: it takes no more points.
        /// </summary>
        public void Seal()
        {
            lock (points)
            {
                isSealed = true;
            }
        }

        public Point GetLastPoint()
        {
            lock (points)
            {
                return (points.Count > 0) ? points[points.Count - 1] : Point.Empty;
            }
        }

        public void Draw(Graphics graphics)
        {
            Point[] line;
            lock (points)
            {
                line = points.ToArray();
            }

            if (line.Length == 1)
            {
                using (SolidBrush brush = new SolidBrush(Color))
                    graphics.FillEllipse(brush, line[0].X - lineWidth / 2, line[0].Y - lineWidth / 2, lineWidth, lineWidth);
            }
            else if (line.Length > 1)
            {
                using (Pen pen = new Pen(Color, lineWidth))
                {
                    pen.StartCap = LineCap.Round;
                    pen.EndCap = LineCap.Round;
                    pen.LineJoin = LineJoin.Round;

                    if (lineSmooth)
                        graphics.DrawCurve(pen, line);
                    else
                        graphics.DrawLines(pen, line);
                }
            }
        }
    }
}
