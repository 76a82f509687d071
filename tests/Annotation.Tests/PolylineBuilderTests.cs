/*
 * Tests PolylineBuilder, which collects the vertices of a mark as it is drawn. It covers
 * time-based throttling of samples, closing the outline when the pointer returns to an earlier
 * vertex, and trimming points. HitTest and RemovePointsFrom take the mark by ref together with its
 * mark type, and change its point count in step with the builder's own.
 */
using System.Threading;
using AnnotationViews;
using ImageGear.ART;
using ImageGear.Core;
using Xunit;

namespace Annotation.Tests
{
    public class PolylineBuilderTests
    {
        [Fact]
        public void ThrottledPointsWithinTheIntervalAreDropped()
        {
            PolylineBuilder builder = new PolylineBuilder();
            // The interval is far longer than the test runs, so the second throttled sample must
            // fall inside it.
            builder.ThrottleInterval = 60000;
            builder.AddPoint(1, 1, true);
            Thread.Sleep(50);
            builder.AddPoint(2, 2, true);
            Assert.True(builder.IsThrottled);
            // Passing false adds (3,3) even though the builder has just reported throttling, and
            // it becomes the last of three points.
            builder.AddPoint(3, 3, false);

            Assert.Equal(3, builder.Points.Length);
            Assert.Equal(3, builder.Points[2].X);

            // The interval counts from the last vertex, not from the dropped sample.
            builder.ThrottleInterval = 30;
            // The sleep put at least 50 ms between (1,1) and this call, more than the new 30, so
            // (4,4) is kept and IsThrottled clears.
            builder.AddPoint(4, 4, true);
            Assert.False(builder.IsThrottled);
            Assert.Equal(4, builder.Points.Length);
        }

        // A square walked from (0,0): right, down, left, and back near the start.
        private static PolylineBuilder Square()
        {
            PolylineBuilder builder = new PolylineBuilder();
            builder.SetFirstPoint(0, 0);
            builder.AddPoint(100, 0, false);
            builder.AddPoint(100, 100, false);
            builder.AddPoint(0, 100, false);
            // The final point lands 2 pixels from the start, near it but not on it.
            builder.AddPoint(2, 2, false);
            return builder;
        }

        [Fact]
        public void HoveringAnEarlierVertexClosesTheMarkThere()
        {
            PolylineBuilder builder = Square();
            ImGearARTPolygon polygon = new ImGearARTPolygon();
            foreach (ImGearPoint point in builder.Points)
                polygon.AddPoint(point);
            ImGearARTMark mark = polygon;

            // (101,1) is within the tolerance of 3 of vertex (100,0). The hit trims both the
            // builder and the polygon passed by ref to two points.
            Assert.True(builder.HitTest(101, 1, 3, 1, ref mark, ImGearARTMarkType.ImtArtPolygon));

            Assert.Equal(2, builder.Points.Length);
            Assert.Equal(2, polygon.NumberOfPoints);
        }

        [Fact]
        public void HitTestMissesAwayFromTheVerticesAndBelowTheRatio()
        {
            PolylineBuilder builder = Square();
            ImGearARTMark mark = null;

            // (50,50) is the middle of the square, far from every vertex.
            Assert.False(builder.HitTest(50, 50, 3, 1, ref mark, ImGearARTMarkType.ImtArtPolygon));
            // The closed part is a square: 300 squared over 10000 is 9, not above 10.
            Assert.False(builder.HitTest(101, 1, 3, 10, ref mark, ImGearARTMarkType.ImtArtPolygon));
            // Neither miss removes anything, so all five points remain.
            Assert.Equal(5, builder.Points.Length);
        }

        [Fact]
        public void RemovingPointsTrimsTheMarkOfTheGivenKind()
        {
            PolylineBuilder builder = Square();
            ImGearARTPolyline chain = new ImGearARTPolyline();
            foreach (ImGearPoint point in builder.Points)
                chain.AddPoint(point);
            ImGearARTMark mark = chain;

            // With the chain type, the ref mark is trimmed together with the builder, both going
            // from five points to four.
            builder.RemovePointsFrom(3, ref mark, ImGearARTMarkType.ImtArtChain);
            Assert.Equal(4, builder.Points.Length);
            Assert.Equal(4, chain.NumberOfPoints);

            builder.RemoveLastPoint();
            builder.RemoveLastPoint();
            builder.RemoveLastPoint();
            builder.RemoveLastPoint();
            // Four removals from four points still leave one, so the builder never drops below a
            // single point here.
            Assert.Single(builder.Points);
        }
    }
}
