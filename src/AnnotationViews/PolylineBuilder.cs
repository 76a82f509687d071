using System;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.Presentation;
using ImageGear.ART;
using ImageGear.Windows.Controls;
namespace AnnotationViews
{
    /// <summary>
    /// Class used to represent and manage the points of a dynamic mark (freehand) which are 
    /// added as the mouse is dragged.
    /// </summary>
    internal class PolylineBuilder
    {
        //used to reduce the number of points in a dynamic mark - throttled points that follow
        //the previous one within this number of milliseconds are dropped.
        private long throttleInterval = 250;

        //the points that make up the dynamic mark
        private ImGearPoint[] points;

        //if true, the last throttled point was dropped because it came too soon
        //after the previous point
        private bool skipped;

        //timestamp of the last throttled vertex; used to calculate whether to add a new vertex
        private long lastTimestamp;

        /// <summary>
        /// constructor; initializes an array of one Point for bookkeeping
        /// </summary>
        public PolylineBuilder()
        {
            ResetPoints();
        }

        /// <summary>
        /// Minimum time, in milliseconds, between throttled vertices of freehand drawing.
        /// </summary>
        /// <value>
        /// The time, in milliseconds, that must pass between throttled vertices.  Any throttled points
        /// added sooner than this are dropped.  A smaller value results in
        /// smoother freehand drawing and more memory consumption.
        /// </value>
        public long ThrottleInterval
        {
            get
            {
                return throttleInterval;
            }
            set
            {
                this.throttleInterval = value;
            }
        }

            /// <summary>
            /// Gets the points of a dynamic mark.
            /// </summary>
            /// <value>The points of a dynamic mark.</value>
        public ImGearPoint[] Points
        {
            get
            {
                return points;
            }
        }

            /// <summary>
            /// Gets if the last throttled point came too soon after the previous point to be added to the
            /// points of a dynamic mark.
            /// </summary>
        public bool IsThrottled
        {
            get
            {
                return skipped;
            }
        }

        /// <summary>
        /// Initialize an array of one point.  This array will be used until
        /// the first AddPoint() call.
        /// </summary>
        public void ResetPoints()
        {
            this.points = new ImGearPoint[1];
        }

        /// <summary>
        /// Sets the zeroth element of the points collection.
        /// </summary>
        /// <param name="x">The x coordinate of the ImGearPoint in screen pixels.</param>
        /// <param name="y">The y coordinate of the ImGearPoint in screen pixels.</param>
        public void SetFirstPoint(double x, double y)
        {
            this.points[0].X = (int)(x);
            this.points[0].Y = (int)(y);
        }
        
        /// <summary>
        /// Sets the last point of the dynamic mark.
        /// </summary>
        /// <param name="x">The x coordinate of the ImGearPoint in screen pixels.</param>
        /// <param name="y">The y coordinate of the ImGearPoint in screen pixels.</param>
        public void SetLastPoint(double x, double y)
        {
            this.points[this.points.Length - 1].X = (int)(x);
            this.points[this.points.Length - 1].Y = (int)(y);
        }

        /// <summary>
        /// Determines whether the mouse hovers over an earlier vertex that closes the dynamic mark.
        /// </summary>
        /// <param name="x">X coordinate of the mouse; used to detect hover state.</param>
        /// <param name="y">Y coordinate of the mouse; used to detect hover state.</param>
        /// <param name="closeBuffer">The largest distance from a vertex that counts as hovering over it.</param>
        /// <param name="closedRatio">The squared length to area ratio of the closed part above which the mark counts as closed.</param>
        /// <param name="mark">The mark whose points are removed beyond the hovered vertex.</param>
        /// <param name="typeOfMark">The type of composite mark manipulated by this method: polyline, polygon, curve or poly ruler.</param>
        public bool HitTest(double x, double y, double closeBuffer, double closedRatio, ref ImGearARTMark mark, ImGearARTMarkType typeOfMark)
        {
            bool hit = false;

            for (int index = this.points.Length - 1; index > 0; --index)
            {
                double distance = Math.Abs(x - this.points[index].X) + Math.Abs(y - this.points[index].Y);
                if (distance <= closeBuffer)
                {
                    double area = ComputeArea(index);
                    double length = ComputeLength(index);
                    double ratio = (length * length) / area;

                    if (ratio > closedRatio)
                    {
                        hit = true;
                        RemovePointsFrom(index, ref mark, typeOfMark);
                        break;
                    }
                }
            }

            return hit;
        }

        /// <summary>
        /// Used by HitTest to measure the polygon closed at a vertex.
        /// </summary>
        /// <param name="start"> index to be used with the points array data member
        ///            of this class.
        ///
        /// </param>
        /// <returns> the area of the polygon from the start element to the last element,
        ///         measured against the 0th element of the points array.
        /// </returns>
        private double ComputeArea(int start)
        {
            double sum = 0.0;
            
            for (int i = start; i + 1 < Points.Length; i++)
            {
                double x1 = Points[i].X - Points[0].X;
                double y1 = Points[i].Y - Points[0].Y;
                
                double x2 = Points[i + 1].X - Points[0].X;
                double y2 = Points[i + 1].Y - Points[0].Y;
                
                double cross = x1*y2 - x2*y1;
                sum += cross;
            }

            return Math.Abs(sum / 2.0);
        }
            
        /// <summary>
        /// Used by HitTest to measure the polygon closed at a vertex.
        /// </summary>
        /// <param name="start"> index to be used with the points array data member
        ///            of this class.
        ///
        /// </param>
        /// <returns> the length of the path from the start element to the last element of
        ///         the points array.
        /// </returns>
        private double ComputeLength(int start)
        {
            double length = 0.0;
            for (int i = start; i + 1 < Points.Length; i++)
            {
                length +=  SegmentLength(i);
            }
            
            return length;
        }
        
        /// <summary>
        /// Used with the length function to find the length of a polygon.
        /// </summary>
        /// <param name="index"> index to be used with the points array data member
        ///            of this class.
        ///
        /// </param>
        /// <returns> The length of the line between the ith point and the ith + 1 point.
        /// </returns>
        private double SegmentLength(int index)
        {
            double dx = Points[index].X - Points[index + 1].X;
            dx *= dx;
            double dy = Points[index].Y - Points[index + 1].Y;
            dy *= dy;
            
            return Math.Sqrt(dx + dy);
        }

        /// <summary>
        /// Removes the points that follow a vertex from the dynamic mark and from the bookkeeping array.
        /// </summary>
        /// <param name="index"> index of the last point to keep</param>
        /// <param name="mark">The mark whose points are removed; may be null.</param>
        /// <param name="kind">The type of composite mark manipulated by this method: polyline, polygon, curve or poly ruler.</param>
        public virtual void RemovePointsFrom(int index, ref ImGearARTMark mark, ImGearARTMarkType kind)
        {                       
            if (Points.Length > 1)
            {
                if (mark != null)
                {
                    if (kind == ImGearARTMarkType.ImtArtChain || kind == ImGearARTMarkType.ImtArtPolyline)
                    {
                        int count = ((ImGearARTPolyline)mark).NumberOfPoints;
                        ((ImGearARTPolyline)mark).RemovePoints(index + 1, count - index - 1);
                    }
                    else if (kind == ImGearARTMarkType.ImtArtPolygon)
                    {
                        int count = ((ImGearARTPolygon)mark).NumberOfPoints;
                        ((ImGearARTPolygon)mark).RemovePoints(index + 1, count - index - 1);
                    }
                    else if (kind == ImGearARTMarkType.ImtArtCurve)
                    {
                        int count = ((ImGearARTCurve)mark).NumberOfPoints;
                        ((ImGearARTCurve)mark).RemovePoints(index + 1, count - index - 1);
                    }
                    else if (kind == ImGearARTMarkType.ImtArtPolyRuler)
                    {
                        int count = ((ImGearARTPolyRuler)mark).NumberOfPoints;
                        ((ImGearARTPolyRuler)mark).RemovePoints(index + 1, count - index - 1);
                    }
                }

                ImGearPoint[] kept = new ImGearPoint[index + 1];
                for (int i = 0; i < kept.Length; ++i)
	            {
                    kept[i] = this.points[i];                
	            }
                
                this.points = kept;
            }            
        }

        /// <summary>
        /// Appends a new point to the dynamic mark.
        /// </summary>
        /// <param name="x">The x coordinate of the last move event in screen pixels, a double.</param>
        /// <param name="y">The y coordinate of the last move event in screen pixels, a double.</param>
        /// <param name="throttle">If true, the point is dropped when it follows the previous throttled point within the throttle interval.</param>
        public void AddPoint(double x, double y, bool throttle)
        {
            if (throttle)
            {
                //Calculate if the throttle interval has elapsed
                long interval = TimeSpan.TicksPerMillisecond * this.ThrottleInterval;
                skipped = ((DateTime.UtcNow.Ticks - lastTimestamp) < interval);
                if (skipped)
                    return;
                lastTimestamp = DateTime.UtcNow.Ticks;
            }

            ImGearPoint[] grown = new ImGearPoint[this.points.Length + 1];

            for (int i = 0; i < this.points.Length; ++i)
            {
                grown[i] = this.points[i];
            }

            //store x and y members as last element of the points array
            grown[this.points.Length].X = (int)x;
            grown[this.points.Length].Y = (int)y;
            this.points = grown;
        }

        /// <summary>
        /// Removes the last point of a dynamic mark, keeping at least one point.
        /// </summary>
        public void RemoveLastPoint()
        {
            if (this.points.Length > 1)
            {
                ImGearPoint[] shrunk = new ImGearPoint[this.points.Length - 1];

                for (int i = 0; i < shrunk.Length; ++i)
                {
                    shrunk[i] = this.points[i];
                }
                this.points = shrunk;
            }
        }
    }
}
