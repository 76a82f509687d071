using AnnotationCore;

namespace AnnotationViews
{
    /// <summary>
    /// Presenter that keeps a selection overlay for annotation tools.
    /// </summary>
    internal class AnnotationPresenter : AnnotationToolBase
    {
        private SelectionOverlay overlay;
    }
}
