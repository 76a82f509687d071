using System;
using System.Collections.Generic;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Display;
using AnnotationViews;
using AnnotationCore;
using System.Collections;
using System.Windows.Input;

namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Represents a class that manages marks of certain type in ImGearMarkAnnotator.
    /// </summary>
    public abstract class ImGearAnnotatorMarkController
    {
        protected ImGearAnnotatorMarkController()
        {
        }

        /// <summary>
        /// Colleciton saving all custom controllers registered
        /// </summary>
        static Dictionary<string, ImGearAnnotatorMarkController> s_customControllers = new Dictionary<string, ImGearAnnotatorMarkController>();
        
        /// <summary>
        /// Throws InvalidParameter if the name is already registered, so an earlier controller is
        /// never replaced.
        /// </summary>
        public static void RegisterCustomController(string customTypeName, ImGearAnnotatorMarkController controller)
        {
            // The lock covers both the check and the Add, so two threads registering the same name
            // cannot both pass the check.
            lock (s_customControllers)
            {
                // check if already registered
                if (GetCustomController(customTypeName) != null)
                {
                    ImGearException.ThrowError(ImGearErrorCodes.InvalidParameter, StringResolver.GetString(350159593));
                }
                s_customControllers.Add(customTypeName, controller);
            }
        }

        /// <summary>
        /// Same as RegisterCustomController, but a duplicate name is ignored and the first
        /// controller is kept.
        /// </summary>
        internal static void RegisterCustomControllerIfAbsent(string customTypeName, ImGearAnnotatorMarkController controller)
        {
            lock (s_customControllers)
            {
                // check if already registered
                if (GetCustomController(customTypeName) != null)
                    return;
                s_customControllers.Add(customTypeName, controller);
            }
        }

        /// <summary>
        /// Returns null for an unregistered name. This read takes the lock, like the register
        /// methods.
        /// </summary>
        public static ImGearAnnotatorMarkController GetCustomController(string customTypeName)
        {
            lock (s_customControllers)
            {
                if (s_customControllers.ContainsKey(customTypeName))
                    return s_customControllers[customTypeName];
                return null;
            }
        }

        internal IAnnotationView MarkState { get; set; }

        internal IImGearPageDisplay PageDisplay { get; set; }

        /// <summary>
        /// Resizes a mark ,
        /// </summary>
        public virtual void Resize(ImGearARTMark mark, ImGearPoint point, ImGearAnnotatorMarkControllerData markControllerData)
        {
        }

        /// <summary>
        /// The default does nothing; derived controllers set markControllerData.Cursor and PointId.
        /// </summary>
        public virtual void ManageCursor(ImGearARTMark mark, ImGearDoublePoint mousePoint, ImGearAnnotatorMarkControllerData markControllerData)
        {
        }

        /// <summary>
        /// Returns true and sets the Hand cursor when the mouse, in device coordinates, lies within
        /// ClickPrecision of the image-space point, edges included.
        /// </summary>
        protected static bool UpdateCursor(ImGearPoint point, ImGearDoublePoint mousePoint, ImGearAnnotatorMarkControllerData markControllerData)
        {
            var x = mousePoint.X;
            var y = mousePoint.Y;
            var page = (ImGearARTPage)markControllerData.Display.ARTPage;
            // ConvertCoordinates works in place on an array, so the single point is wrapped in
            // one.
            var devicePoint = new ImGearDoublePoint[] { new ImGearDoublePoint(point.X, point.Y) };
            // convert image coordinates to screen coordinates
            page.ConvertCoordinates(markControllerData.View, markControllerData.Display, ImGearCoordConvModes.IMAGE_TO_DEVICE, devicePoint);
            // corners of the square around the point, sized by the click precision
            var pointRange = new ImGearDoublePoint[4];
            // For example, a point at (100, 50) with precision 3 gives a square from (97, 47) to
            // (103, 53).
            pointRange[0] = new ImGearDoublePoint(devicePoint[0].X - markControllerData.ClickPrecision, devicePoint[0].Y - markControllerData.ClickPrecision);
            pointRange[1] = new ImGearDoublePoint(devicePoint[0].X - markControllerData.ClickPrecision, devicePoint[0].Y + markControllerData.ClickPrecision);
            pointRange[2] = new ImGearDoublePoint(devicePoint[0].X + markControllerData.ClickPrecision, devicePoint[0].Y - markControllerData.ClickPrecision);
            pointRange[3] = new ImGearDoublePoint(devicePoint[0].X + markControllerData.ClickPrecision, devicePoint[0].Y + markControllerData.ClickPrecision);
            IComparer pointComparer = new DoublePointComparer();
            // After sorting, index 0 is taken as the minimum corner and index 3 as the maximum for
            // the bounds test below.
            Array.Sort(pointRange, pointComparer);
            if (x >= pointRange[0].X && x <= pointRange[3].X && y >= pointRange[0].Y && y <= pointRange[3].Y)
            {
                markControllerData.Cursor = Cursors.Hand;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a custom window which allows to edit properties of mark if the mark supports that. Returns null if the mark properies can not be changed.
        /// </summary>
        public virtual IImGearMarkEditorWindow GetPropertiesWindow()
        {
            return null;
        }

        /// <summary>
        /// Creates a new in progress mark with the first point on azbitrary default position or with rectangle coordinates/size specified in annotatorProperties
        /// </summary>
        /// <returns>Returns created mark object or null if the marks can not be created interactively on first point without user input or marks can not be created interactively at all</returns>
        public virtual ImGearARTMark CreateInProgressMark(ImGearAnnotatorCreateMarkData createMarkData)
        {
            // The default null means this mark type cannot be started from a single point.
            return null;
        }

        /// <summary>
        /// Draws a new in progress mark (with more than one point).
        /// </summary>
        /// <returns>Returns created mark object or null if the marks can not be created interactively at all</returns>
        public virtual ImGearARTMark DrawInProgressMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearARTPresentationState presentationState, ImGearAnnotatorCreateMarkData createMarkData)
        {
            return null;
        }

        /// <summary>
        /// The default returns the in-progress mark unchanged as the final mark.
        /// </summary>
        public virtual ImGearARTMark CreateMark(ImGearARTMark mark, IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
        {
            return mark;
        }

        /// <summary>
        ///  Checks if the mark can be created interactively according to coordinates specified and custom data.
        /// </summary>
        public virtual bool CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
        {
            // The default false means no mark is created unless a subclass overrides this.
            return false;
        }

        /// <summary>
        /// Each point is copied into the new array, so later edits to the result do not touch the
        /// caller's points.
        /// </summary>
        internal static ImGearPoint[] ToPointArray(IEnumerable<ImGearPoint> points)
        {
            List<ImGearPoint> result = new List<ImGearPoint>();
            foreach (ImGearPoint point in points)
            {
                result.Add(new ImGearPoint(point));
            }
            return result.ToArray();
        }
    }
}
