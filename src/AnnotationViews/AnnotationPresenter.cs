using AnnotationCore;
using ImageGear.ART;
using ImageGear.Core;

namespace AnnotationViews
{
    /// <summary>
    /// Presenter that keeps a selection overlay for annotation tools.
    /// </summary>
    internal class AnnotationPresenter : AnnotationToolBase
    {
        private SelectionOverlay overlay;

        public AnnotationPresenter(MarkControllerRegistrar registrar, ImGearARTPage page) : base(registrar, page)
        {
            overlay = new SelectionOverlay(registrar.View.GetMarkStyle());
        }

        /// <summary>
        /// Shows the rectangle dragged from the first point to the current one.
        /// </summary>
        public override void UpdatePoints(ImGearPoint[] points, bool commit)
        {
            overlay.ShowOverlay(_registrar.View, new ImGearPoint[] { points[0], points[points.Length - 1] });
        }

        /// <summary>
        /// Hides the overlay and selects the marks that lie inside the dragged rectangle.
        /// </summary>
        public override void ApplyPoints(ImGearPoint[] points, bool commit)
        {
            overlay.HideOverlay(_registrar.View);
            IImGearRectangle area = Converter.TransformRectangle(new ImGearRectangle(points[0], points[points.Length - 1]));
            _registrar.SelectMark(null, false);
            foreach (ImGearARTMark mark in _page)
            {
                ImGearRectangle bounds = mark.Bounds;
                if (bounds.Left >= area.Left && bounds.Right <= area.Right && bounds.Top >= area.Top && bounds.Bottom <= area.Bottom)
                    _registrar.SelectMark(mark, true);
            }
        }
    }
}
