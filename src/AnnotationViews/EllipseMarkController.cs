/*
 * Sizes ellipse annotation marks from user input in the annotator. DrawInProgressMark sets the
 * ellipse from two points while the user is still drawing it. UpdateBounds copies a given
 * rectangle into the ellipse and then passes it to NormalizeBounds, which swaps edges that were
 * given in reverse. GetPropertiesWindow supplies the editor window for this kind of mark.
 */
using System;
using System.Collections.Generic;
using ImageGear.Core;
using ImageGear.Presentation;
using ImageGear.ART;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Windows.Controls;
namespace AnnotationViews
{
    /// <summary>
    /// Mark controller for ellipse marks.
    /// </summary>
    internal class EllipseMarkController
        : ImGearAnnotatorRectangleController
    {
        public EllipseMarkController()
        {
        }

        /// <summary>
        /// The mark must be an ImGearARTEllipse; any other type leaves ellipse null and the first
        /// assignment throws.
        /// </summary>
        public override void UpdateBounds(ImGearARTMark mark, IImGearRectangle bounds)
        {
            ImGearARTEllipse ellipse = mark as ImGearARTEllipse;

            ellipse.X = bounds.Left;
            ellipse.Y = bounds.Top;
            ellipse.Width = bounds.Width;
            ellipse.Height = bounds.Height;

            NormalizeBounds(ellipse);
        }

        /// <summary>
        /// Reads the mark's bounds back and swaps left and right when the width is negative, and
        /// top and bottom when the height is negative. It then writes the edges back to X, Y, Width
        /// and Height.
        /// </summary>
        private void NormalizeBounds(ImGearARTMark mark)
        {
            ImGearRectangle r = mark.Bounds;
            if (r.Width < 0) { int t = r.Right; r.Right = r.Left; r.Left = t; }
            if (r.Height < 0) { int t = r.Top; r.Top = r.Bottom; r.Bottom = t; }

            ImGearARTEllipse ellipse = (ImGearARTEllipse)mark;
            ellipse.X = r.Left;
            ellipse.Y = r.Top;
            ellipse.Width = r.Width;
            ellipse.Height = r.Height;
        }

        /// <summary>
        /// Returns the properties window used to create ellipse marks.
        /// </summary>
        /// <returns>The properties window used to create ellipse marks.</returns>
        public override IImGearMarkEditorWindow GetPropertiesWindow()
        {
            // A new window is created on each call.
            return new MarkEditorWindow();
        }

        /// <summary>
        /// Only the first two points are used, so at least two are required. The +1 keeps both
        /// points inside the bounds, e.g. (30,40) and (10,20) give X 10, Y 20, Width 21 and Height
        /// 21, and two equal points give a 1 by 1 ellipse.
        /// </summary>
        public override ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
        {
            ImGearPoint[] pts = ImGearAnnotatorMarkController.ToPointArray(points);

            ((ImGearARTEllipse)mark).X = Math.Min(pts[0].X, pts[1].X);
            ((ImGearARTEllipse)mark).Y = Math.Min(pts[0].Y, pts[1].Y);
            ((ImGearARTEllipse)mark).Width = Math.Abs(pts[1].X - pts[0].X) + 1;
            ((ImGearARTEllipse)mark).Height = Math.Abs(pts[1].Y - pts[0].Y) + 1;

            return mark;
        }
    }
}
