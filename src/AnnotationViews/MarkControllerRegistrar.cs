/*
 * Tracks the current input handler of one annotation view, together with drawing and busy flags,
 * and registers a mark controller for each supported mark kind. The constructor stores the view,
 * starts with a ReentrantRefreshHandler and registers controllers through a static method, so the
 * registrations are not tied to this instance. Each control operation calls Reset on the current
 * handler and then either installs a new handler or, in ReleaseController, keeps it.
 * CloseController and ResetController also clear the selection through SelectMark and make the
 * view interactive, so code that reads Handler must read it again after these calls.
 */
using ImageGear.Windows.Controls;
using ImageGear.ART;
namespace AnnotationViews
{
    /// <summary>
    /// A class holding an annotation view's current input handler and operation flags.
    /// </summary>
    internal partial class MarkControllerRegistrar
    {
        /// <summary>
        /// May be null; SelectMark, CloseController and ResetController check it before using it.
        /// </summary>
        private IAnnotationView view;
        private App.Annotation.Controllers.InputHandlerBase handler;
        /// <summary>
        /// Changed only through the IsDrawing and IsBusy setters; nothing else in this class writes
        /// them.
        /// </summary>
        private bool isDrawing;
        private bool isBusy;

        /// <summary>
        /// Initializes the state for a view and registers the default mark controllers.
        /// </summary>
        /// <param name="annotationView">The view that this instance belongs to.</param>
        internal MarkControllerRegistrar(IAnnotationView annotationView)
        {
            view = annotationView;
            // The second argument is false here and true in ReplaceController.
            handler = new App.Annotation.Controllers.ReentrantRefreshHandler(this, false);

            // Controllers are keyed by the mark type's Name. Each call creates its controller
            // instance before the registration call runs, even when a controller is already
            // registered for that key.
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTRectangle).Name, new App.Annotation.Controllers.RectangleMarkController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTEllipse).Name, new EllipseMarkController());
            
            // This key comes from the encoded table instead of a type name: 350159611 XOR
            // 350159593 is 18, so slot 18 of AnnotatorStrings is decoded and cached.
            string markKey = AnnotatorStrings.DecodeString(350159611);
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(markKey, new App.Annotation.Controllers.PolylineController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTImage).Name, new App.Annotation.Controllers.ImageRectangleController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTText).Name, new App.Annotation.Controllers.TextRectangleController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTPoint).Name, new App.Annotation.Tools.PolylineMarkController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTLine).Name, new App.Annotation.Controllers.LineController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTPolyline).Name, new AnnotationCore.PolylineController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTRuler).Name, new AnnotationCore.RulerController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTPolyRuler).Name, new App.Annotation.Controllers.PolyRulerController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTPolygon).Name, new App.Annotation.Controllers.PolygonController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTProtractor).Name, new AnnotationCore.ProtractorController());
            ImGearAnnotatorMarkController.RegisterCustomControllerIfAbsent(typeof(ImGearARTCurve).Name, new AnnotationMenus.CurveMarkController());
        }

        //control operations:
        internal void ReplaceController()
        {
            // Reset runs on the outgoing handler before this class overwrites its only reference
            // to it.
            handler.Reset();
            handler = new App.Annotation.Controllers.ReentrantRefreshHandler(this, true);
        }

        internal void CloseController()
        {
            handler.Reset();
            handler = new AnnotationMenus.PolyRulerInputHandler(this);
            // Passing null with add false just clears the selection and invalidates the view;
            // nothing happens when the view has no page.
            SelectMark(null, false);
            if (view != null)
            {
                view.SetInteractive(true);
            }
        }

        internal void ResetController()
        {
            handler.Reset();
            handler = new App.Annotation.Controllers.MouseInputHandler(this);
            SelectMark(null, false);
            if (view != null)
            {
                view.SetInteractive(true);
            }
        }

        /// <summary>
        /// Unlike the other operations, the same handler stays in place after Reset, and neither
        /// the selection nor the view's interactive state is touched.
        /// </summary>
        internal void ReleaseController()
        {
            handler.Reset();
        }

        /// <summary>
        /// Clears the page's selection unless add is set, selects the mark when it is not null and
        /// invalidates the view.
        /// </summary>
        internal void SelectMark(ImGearARTMark mark, bool add)
        {
            // With no view or no page the method returns without invalidating anything.
            ImGearARTPage page = view == null ? null : view.GetPageMark();
            if (page == null)
            {
                return;
            }

            if (!add)
            {
                page.SelectMarks(false);
            }
            if (mark != null)
            {
                page.MarkSelect(mark, true);
            }
            view.Invalidate();
        }

        /// <summary>
        /// Returns whichever handler the constructor or the last control operation installed.
        /// </summary>
        internal App.Annotation.Controllers.InputHandlerBase Handler
        {
            get
            {
                return handler;
            }
        }

        internal IAnnotationView View
        {
            get
            {
                return view;
            }
        }

        internal bool IsDrawing
        {
            get
            {
                return isDrawing;
            }

            set
            {
                isDrawing = value;
            }
        }

        internal bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                isBusy = value;
            }
        }

    }
}
