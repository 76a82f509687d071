/*
 * Shared behaviour for poly-type marks: while hovering, it picks a cursor and the selection point
 * under the mouse. It allows creation once two points exist, or on a double click with fewer.
 */
using System.Collections.Generic;
using System.Windows.Input;
using ImageGear.ART;
using ImageGear.Core;

namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Represents base class for all poly type controllers
    /// </summary>
    public abstract class ImGearAnnotatorPolyController : ImGearAnnotatorMarkController
    {
        protected ImGearAnnotatorPolyController()
        {
        }

        public override void ManageCursor(ImGearARTMark mark, ImGearDoublePoint mousePoint, ImGearAnnotatorMarkControllerData markControllerData)
        {
            // SizeAll and PointId -1 remain when no selection point is within ClickPrecision of
            // the mouse.
            markControllerData.Cursor = Cursors.SizeAll;
            markControllerData.PointId = -1;
            var selectionPoints = ((ImGearARTSelection)mark).SelectionPoints;
            var i = 0;
            // Every point is tested without breaking early, so when hit squares overlap, the
            // highest matching index wins. UpdateCursor switches to the Hand cursor itself.
            while (i < selectionPoints.Count)
            {
                if (ImGearAnnotatorMarkController.UpdateCursor(selectionPoints[i], mousePoint, markControllerData))
                {
                    markControllerData.PointId = i;
                }
                i++;
            }
        }

        public override bool CanCreateMark(IEnumerable<ImGearPoint> points, ImGearAnnotatorCreateMarkData createMarkData)
        {
            ImGearPoint[] pointArray = ImGearAnnotatorMarkController.ToPointArray(points);
            if (pointArray.Length < 2)
                return createMarkData.IsDoubleClick;
            return true;
        }
    }
}
