/*
 * Sizes rectangle annotation marks for an ImageGear annotator. While drawing, it turns two dragged
 * points into a rectangle with positive size that includes both end points. When bounds are set,
 * it copies them into the mark and then flips any negative width or height. It also supplies a
 * MarkEditorWindow as the dialog for the mark's properties.
 */
using System;
using System.Collections.Generic;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Display;
using ImageGear.Windows.Controls;

namespace App.Annotation.Controllers
{
    class RectangleMarkController : ImGearAnnotatorRectangleController
    {
        public RectangleMarkController()
        {
        }

        public override void UpdateBounds(ImGearARTMark mark, IImGearRectangle bounds)
        {
            ImGearARTRectangle rectangle = mark as ImGearARTRectangle;
            rectangle.X = bounds.Left;
            rectangle.Y = bounds.Top;
            rectangle.Width = bounds.Width;
            rectangle.Height = bounds.Height;
            // Normalizing runs after the copy because the incoming bounds may have Right left of
            // Left or Bottom above Top, which would leave the mark with negative size.
            NormalizeBounds(rectangle);

        }

        private void NormalizeBounds(ImGearARTMark mark)
        {
            // For example, Left 50 and Right 20 give a negative width, and the swap below makes
            // Left 20 and Right 50, so X is written back as 20.
            ImGearRectangle markBounds = mark.Bounds;
            //if width is negative value
            if (markBounds.Width < 0)
            {
                //swap right and left values
                int right = markBounds.Right;
                markBounds.Right = markBounds.Left;
                markBounds.Left = right;
            }
            //if height is negative value
            if (markBounds.Height < 0)
            {
                //swap bottom and top values
                int top = markBounds.Top;
                markBounds.Top = markBounds.Bottom;
                markBounds.Bottom = top;
            }
            //Update bounds property
            ImGearARTRectangle rectangle = (ImGearARTRectangle)mark;
            rectangle.X = markBounds.Left;
            rectangle.Y = markBounds.Top;
            rectangle.Width = markBounds.Width;
            rectangle.Height = markBounds.Height;
        }

        public override IImGearMarkEditorWindow GetPropertiesWindow()
        {
            return new MarkEditorWindow();
        }

        public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
        {
            // Indexes 0 and 1 are read, so the drag must supply at least two points. For points
            // (10,5) and (4,9) the mark gets X 4, Y 5, Width 7 and Height 5, because the +1 counts
            // both end pixels.
            ImGearPoint[] pointArray = ImGearAnnotatorMarkController.ToPointArray(points);
            ((ImGearARTRectangle)mark).X = Math.Min(pointArray[0].X, pointArray[1].X);
            ((ImGearARTRectangle)mark).Y = Math.Min(pointArray[0].Y, pointArray[1].Y);
            ((ImGearARTRectangle)mark).Width = Math.Abs(pointArray[1].X - pointArray[0].X) + 1;
            ((ImGearARTRectangle)mark).Height = Math.Abs(pointArray[1].Y - pointArray[0].Y) + 1;
            return mark;
        }

    }
}
