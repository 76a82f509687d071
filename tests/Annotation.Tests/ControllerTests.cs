/*
 * Tests the annotation mark controllers that ImGearAnnotatorMarkController keeps in a static
 * registry keyed by each mark's runtime type name, which a MarkControllerRegistrar fills when it
 * is constructed. Each test builds marks, runs drafts, resizes or creation checks through the
 * controller found for that mark, and compares the resulting bounds or selection points with
 * hand-traced numbers. Resize drags carry their ResizeType and PointId in an
 * ImGearAnnotatorMarkControllerData. Because the registry is process-wide, every name registered
 * here stays visible to all the other tests.
 */
using System.Collections.Generic;
using AnnotationCore;
using AnnotationViews;
using App.Annotation.Controllers;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Windows.Controls;
using Xunit;

namespace Annotation.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// Built with a null argument; its construction registers the controllers that For looks
        /// up, and the resize helpers pass it to each ResizeController.
        /// </summary>
        private static readonly MarkControllerRegistrar Registrar = new MarkControllerRegistrar(null);

        /// <summary>
        /// Looks the controller up by the mark's short runtime type name, such as
        /// ImGearARTRectangle, without its namespace.
        /// </summary>
        private static ImGearAnnotatorMarkController For(ImGearARTMark mark)
        {
            return ImGearAnnotatorMarkController.GetCustomController(mark.GetType().Name);
        }

        /// <summary>
        /// Pairs the integers into points: 10, 5, 4, 9 gives (10,5) and (4,9). The halving drops an
        /// odd last value, and no arguments give an empty array.
        /// </summary>
        private static ImGearPoint[] Points(params int[] xy)
        {
            ImGearPoint[] points = new ImGearPoint[xy.Length / 2];
            for (int i = 0; i < points.Length; i++)
                points[i] = new ImGearPoint(xy[2 * i], xy[2 * i + 1]);
            return points;
        }

        private static ImGearAnnotatorCreateMarkData Create(bool isDoubleClick)
        {
            return new ImGearAnnotatorCreateMarkData(isDoubleClick);
        }

        [Fact]
        public void RegistrarRegistersEachMarkTypesControllerUnderItsTypeName()
        {
            // Point marks resolve to the polyline controller in App.Annotation.Tools, while
            // polylines resolve to the one in AnnotationCore, so the full names keep the two
            // apart.
            Assert.IsType<RectangleMarkController>(For(new ImGearARTRectangle()));
            Assert.IsType<EllipseMarkController>(For(new ImGearARTEllipse()));
            Assert.IsType<ImageRectangleController>(For(new ImGearARTImage()));
            Assert.IsType<TextRectangleController>(For(new ImGearARTText()));
            Assert.IsType<App.Annotation.Tools.PolylineMarkController>(For(new ImGearARTPoint()));
            Assert.IsType<LineController>(For(new ImGearARTLine()));
            Assert.IsType<AnnotationCore.PolylineController>(For(new ImGearARTPolyline()));
            Assert.IsType<RulerController>(For(new ImGearARTRuler()));
            Assert.IsType<PolyRulerController>(For(new ImGearARTPolyRuler()));
            Assert.IsType<PolygonController>(For(new ImGearARTPolygon()));
            Assert.IsType<ProtractorController>(For(new ImGearARTProtractor()));
            Assert.IsType<AnnotationMenus.CurveMarkController>(For(new ImGearARTCurve()));
            // A second registrar keeps the controllers the first one registered.
            ImGearAnnotatorMarkController rectangle = For(new ImGearARTRectangle());
            // The new instance is discarded, because only its effect on the shared registry
            // matters; Same checks reference identity, so an equal replacement controller would
            // fail.
            new MarkControllerRegistrar(null);
            Assert.Same(rectangle, For(new ImGearARTRectangle()));
        }

        [Fact]
        public void RegisterCustomControllerRefusesANameTwice()
        {
            RulerController first = new RulerController();
            // The registry outlives this test, so no other test may use this name.
            ImGearAnnotatorMarkController.RegisterCustomController("Tests.Twice", first);

            // The duplicate throws ImGearException and leaves the first controller in place; an
            // unknown name yields null rather than throwing.
            Assert.Throws<ImGearException>(() => ImGearAnnotatorMarkController.RegisterCustomController("Tests.Twice", new RulerController()));
            Assert.Same(first, ImGearAnnotatorMarkController.GetCustomController("Tests.Twice"));
            Assert.Null(ImGearAnnotatorMarkController.GetCustomController("Tests.Unknown"));
        }

        [Fact]
        public void BoxDraftsSpanBothCornersInclusively()
        {
            ImGearARTMark[] marks = { new ImGearARTRectangle(), new ImGearARTEllipse(), new ImGearARTImage(), new ImGearARTText() };
            foreach (ImGearARTMark mark in marks)
            {
                // The corners arrive in reverse order. The draft returns the mark it was given,
                // and the bounds count both end pixels: left 4, top 5, width 10-4+1 = 7, height
                // 9-5+1 = 5.
                ImGearARTMark draft = For(mark).DrawInProgressMark(mark, Points(10, 5, 4, 9), null, Create(false));

                Assert.Same(mark, draft);
                ImGearRectangle bounds = draft.Bounds;
                Assert.Equal(new[] { 4, 5, 7, 5 }, new[] { bounds.Left, bounds.Top, bounds.Width, bounds.Height });
            }
        }

        [Fact]
        public void BoxUpdateBoundsNormalisesInvertedBounds()
        {
            ImGearARTMark[] marks = { new ImGearARTRectangle(), new ImGearARTEllipse(), new ImGearARTImage(), new ImGearARTText() };
            // The cast requires all four box controllers to be ImGearAnnotatorRectangleController.
            // UpdateBounds receives a rectangle built from 50,40 then 20,10 and must store it as
            // left 20, top 10, right 50, bottom 40.
            foreach (ImGearARTMark mark in marks)
            {
                ((ImGearAnnotatorRectangleController)For(mark)).UpdateBounds(mark, new ImGearRectangle(50, 40, 20, 10));

                ImGearRectangle bounds = mark.Bounds;
                Assert.Equal(new[] { 20, 10, 50, 40 }, new[] { bounds.Left, bounds.Top, bounds.Right, bounds.Bottom });
            }
        }

        // A 200 x 100 rectangle at (100, 50): its centre is (200, 100).
        private static ImGearARTRectangle Resize(ImGearResizeType type, bool ctrl, bool shift, int x, int y)
        {
            // The expected arrays show Right and Bottom as X+Width and Y+Height, so the untouched
            // edges read 100, 50, 300, 150.
            ImGearARTRectangle mark = new ImGearARTRectangle();
            mark.X = 100;
            mark.Y = 50;
            mark.Width = 200;
            mark.Height = 100;
            ImGearAnnotatorMarkControllerData data = new ImGearAnnotatorMarkControllerData();
            data.ResizeType = type;
            // The ResizeController is constructed and given Ctrl and Shift before the mark
            // controller's Resize runs. The instance is not kept, so the modifier cases rest on
            // this construction alone.
            ResizeController resize = new ResizeController(Registrar, new ImGearARTPage(), mark, For(mark), data);
            resize.SetModifierKeys(ctrl, shift);
            For(mark).Resize(mark, new ImGearPoint(x, y), data);
            return mark;
        }

        /// <summary>
        /// The order is left, top, right, bottom, which every expected array below uses.
        /// </summary>
        private static int[] Edges(ImGearARTMark mark)
        {
            ImGearRectangle bounds = mark.Bounds;
            return new[] { bounds.Left, bounds.Top, bounds.Right, bounds.Bottom };
        }

        [Fact]
        public void EdgeDragsKeepTheOppositeEdge()
        {
            // Only the dragged edge follows the pointer. Dragging East to 60, past the left edge
            // at 100, flips the box so it spans 60 to 100.
            Assert.Equal(new[] { 100, 50, 350, 150 }, Edges(Resize(ImGearResizeType.East, false, false, 350, 0)));
            Assert.Equal(new[] { 60, 50, 100, 150 }, Edges(Resize(ImGearResizeType.East, false, false, 60, 0)));
            Assert.Equal(new[] { 150, 50, 300, 150 }, Edges(Resize(ImGearResizeType.West, false, false, 150, 0)));
            // North and South drags read only the pointer's y, so the x of 0 has no effect.
            Assert.Equal(new[] { 100, 20, 300, 150 }, Edges(Resize(ImGearResizeType.North, false, false, 0, 20)));
            Assert.Equal(new[] { 100, 50, 300, 170 }, Edges(Resize(ImGearResizeType.South, false, false, 0, 170)));
        }

        [Fact]
        public void EdgeDragsWithCtrlGrowEvenlyAroundTheCentre()
        {
            // The opposite edge moves by the same amount in the other direction. East to 330 is
            // +30, so left becomes 70. West to 170 is +70, so right becomes 230. South to 110 is
            // -40, so top becomes 90.
            Assert.Equal(new[] { 70, 50, 330, 150 }, Edges(Resize(ImGearResizeType.East, true, false, 330, 0)));
            Assert.Equal(new[] { 170, 50, 230, 150 }, Edges(Resize(ImGearResizeType.West, true, false, 170, 0)));
            Assert.Equal(new[] { 100, 90, 300, 110 }, Edges(Resize(ImGearResizeType.South, true, false, 0, 110)));
        }

        [Fact]
        public void CornerDragsKeepTheOppositeCorner()
        {
            // A NorthWest drag to (320,170) passes the fixed corner (300,150), so the box is
            // rebuilt from 300,150 to 320,170.
            Assert.Equal(new[] { 100, 50, 400, 250 }, Edges(Resize(ImGearResizeType.SouthEast, false, false, 400, 250)));
            Assert.Equal(new[] { 300, 150, 320, 170 }, Edges(Resize(ImGearResizeType.NorthWest, false, false, 320, 170)));
            Assert.Equal(new[] { 100, 30, 250, 150 }, Edges(Resize(ImGearResizeType.NorthEast, false, false, 250, 30)));
            Assert.Equal(new[] { 80, 50, 300, 190 }, Edges(Resize(ImGearResizeType.SouthWest, false, false, 80, 190)));
        }

        /// <summary>
        /// With both keys, (300,60) lies 100 right of the centre, equal to the half width, and 40
        /// above it, under the half height of 50. The larger factor is therefore 1, and the box
        /// keeps its original edges.
        /// </summary>
        [Fact]
        public void CornerDragsWithShiftKeepTheProportionsAndWithCtrlMirrorAroundTheCentre()
        {
            // Shift: the larger relative offset decides, the other follows the 2:1 ratio.
            Assert.Equal(new[] { 100, 50, 400, 200 }, Edges(Resize(ImGearResizeType.SouthEast, false, true, 150, 200)));
            // Measured from the fixed corner (100,50), (150,200) is 50 of 200 across and 150 of
            // 100 down, so the factor 1.5 gives 300 by 150. Here (500,60) is 400 of 200 across and
            // 10 of 100 down, so the factor 2 gives 400 by 200.
            Assert.Equal(new[] { 100, 50, 500, 250 }, Edges(Resize(ImGearResizeType.SouthEast, false, true, 500, 60)));
            // Ctrl: the dragged corner is mirrored around (200, 100).
            Assert.Equal(new[] { 150, 70, 250, 130 }, Edges(Resize(ImGearResizeType.SouthEast, true, false, 250, 130)));
            // Both: proportional around the centre.
            Assert.Equal(new[] { 100, 50, 300, 150 }, Edges(Resize(ImGearResizeType.SouthEast, true, true, 300, 60)));
        }

        [Fact]
        public void TextCalloutHandleMovesTheCalloutRelativeToTheMark()
        {
            // The mark spans 100,50 to 140,70. Dragging handle 0 to (120,80) must put the callout
            // at (20,30), the pointer minus the mark's top-left corner, while the mark's own
            // bounds stay put.
            ImGearARTText text = new ImGearARTText();
            text.X = 100;
            text.Y = 50;
            text.Width = 40;
            text.Height = 20;
            text.Callout = new ImGearARTCallout();
            ImGearAnnotatorMarkControllerData data = new ImGearAnnotatorMarkControllerData();
            data.ResizeType = ImGearResizeType.Point;
            data.PointId = 0;
            // As in the resize helper, the controller is created for its effect and not kept.
            new ResizeController(Registrar, new ImGearARTPage(), text, For(text), data);

            For(text).Resize(text, new ImGearPoint(120, 80), data);

            Assert.Equal(new[] { 20, 30 }, new[] { text.Callout.X, text.Callout.Y });
            Assert.Equal(new[] { 100, 50, 140, 70 }, Edges(text));
        }

        [Fact]
        public void PolyControllersCanCreateRules()
        {
            ImGearPoint[] two = Points(0, 0, 5, 5);
            ImGearPoint[] three = Points(0, 0, 5, 5, 9, 0);

            // Polyline: three points and a double click.
            ImGearAnnotatorMarkController polyline = For(new ImGearARTPolyline());
            // Two points fail even on a double click, and three fail without one.
            Assert.False(polyline.CanCreateMark(two, Create(true)));
            Assert.False(polyline.CanCreateMark(three, Create(false)));
            Assert.True(polyline.CanCreateMark(three, Create(true)));
            // Polygon and poly ruler: the same, through their own controllers.
            foreach (ImGearARTMark mark in new ImGearARTMark[] { new ImGearARTPolygon(), new ImGearARTPolyRuler() })
            {
                Assert.False(For(mark).CanCreateMark(three, Create(false)));
                Assert.False(For(mark).CanCreateMark(two, Create(true)));
                Assert.True(For(mark).CanCreateMark(three, Create(true)));
            }
            // Protractor: its start, head and end points.
            Assert.False(For(new ImGearARTProtractor()).CanCreateMark(two, Create(true)));
            // Two points are refused even on a double click, while three are accepted without one.
            Assert.True(For(new ImGearARTProtractor()).CanCreateMark(three, Create(false)));
            // Ruler and line: at once.
            Assert.True(For(new ImGearARTRuler()).CanCreateMark(Points(), Create(false)));
            Assert.True(For(new ImGearARTLine()).CanCreateMark(Points(), Create(false)));
            // The base rule (curve): under two points only on a double click.
            Assert.False(For(new ImGearARTCurve()).CanCreateMark(Points(1, 1), Create(false)));
            // A single point passes only with a double click, while two points pass without one.
            Assert.True(For(new ImGearARTCurve()).CanCreateMark(Points(1, 1), Create(true)));
            Assert.True(For(new ImGearARTCurve()).CanCreateMark(two, Create(false)));
        }

        /// <summary>
        /// Flattens the selection points into x,y pairs in order, for comparison with a literal
        /// array.
        /// </summary>
        private static int[] Flat(ImGearARTSelection mark)
        {
            List<int> xy = new List<int>();
            for (int i = 0; i < mark.SelectionPoints.Count; i++)
            {
                xy.Add(mark.SelectionPoints[i].X);
                xy.Add(mark.SelectionPoints[i].Y);
            }
            return xy.ToArray();
        }

        [Fact]
        public void DraftsFollowTheInputPoints()
        {
            ImGearARTSelection[] polyMarks = { new ImGearARTPolygon(), new ImGearARTPolyRuler(), new ImGearARTPolyline(), new ImGearARTCurve() };
            foreach (ImGearARTSelection mark in polyMarks)
            {
                // The two-point draft must replace what the one-point draft left, not add to it,
                // so exactly 0,0,5,5 remains.
                For(mark).DrawInProgressMark(mark, Points(0, 0), null, Create(false));
                For(mark).DrawInProgressMark(mark, Points(0, 0, 5, 5), null, Create(false));
                Assert.Equal(new[] { 0, 0, 5, 5 }, Flat(mark));

                // A moved last input point overwrites the previous last point instead of adding a
                // third.
                For(mark).DrawInProgressMark(mark, Points(0, 0, 6, 7), null, Create(false));
                Assert.Equal(new[] { 0, 0, 6, 7 }, Flat(mark));
            }
            // Two drafted points make no polyline yet.
            Assert.False(For(polyMarks[2]).CanCreateMark(Points(0, 0, 6, 7), Create(true)));

            ImGearARTSelection[] spans = { new ImGearARTLine(), new ImGearARTRuler(), new ImGearARTProtractor() };
            foreach (ImGearARTSelection mark in spans)
                For(mark).DrawInProgressMark(mark, Points(1, 2, 3, 4, 5, 6, 7, 8), null, Create(false));
            // From four input points, line and ruler keep only the first and last, (1,2) and
            // (7,8). The protractor also keeps the second, (3,4).
            Assert.Equal(new[] { 1, 2, 7, 8 }, Flat(spans[0]));
            Assert.Equal(new[] { 1, 2, 7, 8 }, Flat(spans[1]));
            Assert.Equal(new[] { 1, 2, 3, 4, 7, 8 }, Flat(spans[2]));

            ImGearARTPoint point = new ImGearARTPoint();
            // A point mark takes only the last input point, (8,9).
            For(point).DrawInProgressMark(point, Points(1, 2, 8, 9), null, Create(false));
            Assert.Equal(new[] { 8, 9 }, new[] { point.X, point.Y });
        }

        [Fact]
        public void PointResizesMoveTheHandleWithThatId()
        {
            ImGearAnnotatorMarkControllerData data = new ImGearAnnotatorMarkControllerData();
            // Id 1 is the second handle. On each poly mark that is the vertex (5,5), which moves
            // to (7,8) while the other two stay.
            data.PointId = 1;
            foreach (ImGearARTPolyMark mark in new ImGearARTPolyMark[] { new ImGearARTPolyline(), new ImGearARTPolygon(), new ImGearARTPolyRuler(), new ImGearARTCurve() })
            {
                foreach (ImGearPoint point in Points(0, 0, 5, 5, 9, 0))
                    mark.AddPoint(point);

                For(mark).Resize(mark, new ImGearPoint(7, 8), data);

                Assert.Equal(new[] { 0, 0, 7, 8, 9, 0 }, Flat(mark));
            }

            ImGearARTLine line = new ImGearARTLine();
            ImGearARTRuler ruler = new ImGearARTRuler();
            ImGearARTProtractor protractor = new ImGearARTProtractor();
            // On these fresh marks the same id 1 moves the line's and the ruler's EndPoint and the
            // protractor's HeadPoint.
            For(line).Resize(line, new ImGearPoint(7, 8), data);
            For(ruler).Resize(ruler, new ImGearPoint(7, 8), data);
            For(protractor).Resize(protractor, new ImGearPoint(7, 8), data);
            Assert.Equal(new[] { 7, 8 }, new[] { line.EndPoint.X, line.EndPoint.Y });
            Assert.Equal(new[] { 7, 8 }, new[] { ruler.EndPoint.X, ruler.EndPoint.Y });
            Assert.Equal(new[] { 7, 8 }, new[] { protractor.HeadPoint.X, protractor.HeadPoint.Y });

            // Ids past the handles leave the ruler as it is.
            data.PointId = 2;
            // No exception is thrown, and EndPoint keeps the (7,8) set by the previous resize.
            For(ruler).Resize(ruler, new ImGearPoint(1, 1), data);
            Assert.Equal(new[] { 7, 8 }, new[] { ruler.EndPoint.X, ruler.EndPoint.Y });
        }
    }
}
