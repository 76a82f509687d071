namespace ImageGear.Windows.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;

    using ImageGear.ART;
    using ImageGear.Core;

    #region ImGearAnnotatorRectangleController

    /// <summary>A base class for all controllers that can work with instances of
    /// the ImGearARTRectangleMark and ImGearARTRulerMark classes.</summary>
    /// <remarks>
    /// <para>Inherit from the <b>ImGearAnnotatorRectangleController</b> 
    /// class to create a new controller that can work with instances of
    /// the <see cref="ImGearARTRectangleMark"/> and <see cref="ImGearARTRulerMark"/> 
    /// classes. If you 
    /// inherit from this class, you need to override the 
    /// <see cref="CreateMark"/>, <see cref="UpdateBounds"/> and 
    /// <see cref="CanCreateMark"/> methods to implement the necessary functionality.</para>
    /// </remarks>
    /// <seealso cref="ImGearAnnotatorMarkController"/>
    /// <seealso cref="ImGearAnnotatorRectangleCreateController"/>
    /// <seealso cref="ImGearRectangleController"/>
    /// <seealso cref="ImGearAnnotatorRulerCreateController"/>
    /// <seealso cref="ImGearRulerController"/>
    /// <example>
    /// The following example shows the overriden methods of the 
    /// <see cref="ImGearAnnotatorRectangleController"/> class. 
    /// For a complete example, see the "Custom Control Sample" provided with ImageGear.<br/>
    /// <b>Visual Studio .NET 2010, C#</b><br/>
    /// <code>
    ///// The original implementation of the Resize method is shown below.
    /// public override void Resize(ImGearARTMark mark, ImGearPoint point, 
    ///    ImGearAnnotatorMarkControllerData markControllerData)
    ///{
    ///    ImGearRectangle initialBounds = mark.Bounds;
    ///
    ///    ImGearRectangle resizedRect = ComputeResizedBounds(point, initialBounds, markControllerData);
    ///
    ///    UpdateBounds(mark, resizedRect);
    ///}
    ///
    ///// The original implementation of the ManageCursor method is shown below.
    ///public override void ManageCursor(ImGearARTMark mark, ImGearDoublePoint mousePoint, 
    ///    ImGearAnnotatorMarkControllerData markControllerData)
    ///{
    ///    markControllerData.Cursor = Cursors.SizeAll;
    ///    ManageResizeCursor(mark.Bounds, mousePoint, markControllerData);
    ///    markControllerData.PointId = -1;
    ///}
    ///
    ///// The original implementation of the CanCreateMark method is shown below.
    ///public override bool CanCreateMark(IEnumerable&lt;ImGearPoint&gt; points, 
    ///    ImGearAnnotatorCreateMarkData createMarkData)
    ///{
    ///    ImGearPoint[] curPoints = ToPointArray(points);
    ///
    ///    if (curPoints.Length &lt; 2)
    ///    {
    ///        return false;
    ///    }
    ///
    ///    return true;
    ///}
    /// </code>
    /// </example>
    public abstract class ImGearAnnotatorRectangleController : ImGearAnnotatorMarkController
    {
        /// <summary>Constructs an instance of this class and
        /// initializes it with default values.</summary>
        protected ImGearAnnotatorRectangleController()
        {
        }

        /// <overload>
        /// <summary>Adjusts the <see cref="ImGearARTRectangleNarkBase"></see> object's settings to the 
        /// actual status of the shape.</summary>
        /// </overload>
        /// <summary>Sets <see cref="ImGearARTMark">ART mark</see> data for the 
        /// <see cref="ImGearRectangle">rectangle</see> it will describe.</summary>
        /// <param name="mark">The <see cref="ImGearARTMark">ART mark</see>
        /// we need to set data for.</param>
        /// <param name="rect">The <see cref="ImGearRectangle">Rectangle</see> we need to set data for.</param>
        public virtual void UpdateBounds(ImGearARTMark mark, IImGearRectangle rect)
        {
        }

        /// <summary>Resizes the shape.</summary>
        /// <param name="mark">The <see cref="ImGearARTMark">ART mark</see>
        /// object to be resized.</param>
        /// <param name="point">The position (in screen coordinates) of the cursor during resizing.</param>
        /// <param name="markControllerData">The <see cref="ImGearAnnotatorMarkControllerData">
        /// control settings data</see>.</param>
        /// <remarks>This method is used to resize the shape according to 
        /// the mouse behavior. The method uses mouse location, shape flag state, shape size,
        /// the number of the shape point closest to the mouse location and 
        /// the key that is pressed.</remarks>
        public override void Resize(ImGearARTMark mark, ImGearPoint point,
            ImGearAnnotatorMarkControllerData markControllerData)
        {
            // Resizing always starts from the mark's current bounds, and only the edges that the
            // resize type touches are overwritten; the other edges keep their current values.
            ImGearRectangle initialBounds = mark.Bounds;

            // The helper is static and has no side effects, so what it computes goes back to the
            // mark only through the virtual UpdateBounds call below.
            ImGearRectangle resizedRect = ComputeResizedBounds(point, initialBounds, markControllerData);

            // The base UpdateBounds is empty, so a derived controller that does not override it
            // leaves the mark unchanged while the user drags.
            UpdateBounds(mark, resizedRect);
        }

        //------------------------------------------------------------------------------------------------------------
        /// <include file='doc_comments.xml' path='//Method[@name="Resize[3]"]/*'/>
        internal static ImGearRectangle ComputeResizedBounds(ImGearPoint point, ImGearRectangle rect,
            ImGearAnnotatorMarkControllerData markControllerData)
        {
            // This is a copy of the cursor position, so the Shift snapping below can move it
            // without changing the caller's point.
            ImGearPoint draggedPoint = new ImGearPoint(point.X, point.Y);

            switch (markControllerData.ResizeType)
            {
                case ImGearResizeType.West:
                case ImGearResizeType.East:
                case ImGearResizeType.North:
                case ImGearResizeType.South:
                    // With Ctrl held, an edge drag grows or shrinks the mark evenly around the
                    // centre of the rectangle as it was when the drag began.
                    if (markControllerData.IsHoldingCtrl)
                    {
                        switch (markControllerData.ResizeType)
                        {
                            case ImGearResizeType.West:
                            case ImGearResizeType.East:
                                int initialCentralPointX = (int)Math.Round(markControllerData.InitialMarkRectangle.Left +
                                                               markControllerData.InitialMarkRectangle.Width / 2.0);

                                // The new width is twice the cursor's distance from that centre,
                                // and Abs lets the drag cross the centre without giving a negative
                                // width. For example, a centre at 100 and the cursor at 130 give a
                                // width of 60.
                                rect.Right = Math.Abs(draggedPoint.X - initialCentralPointX) * 2 + rect.Left;
                                // This re-centres the span on the initial centre, moving both
                                // edges by the same amount. It relies on Right being set first,
                                // so Width already holds the new size.
                                int shiftX = initialCentralPointX - (int)Math.Round(rect.Width / 2.0) - rect.Left;
                                rect.Left += shiftX;
                                rect.Right += shiftX;
                                break;
                            case ImGearResizeType.North:
                            case ImGearResizeType.South:
                                int initialCentralPointY = (int)Math.Round(markControllerData.InitialMarkRectangle.Top +
                                                               markControllerData.InitialMarkRectangle.Height / 2.0);

                                rect.Bottom = Math.Abs(draggedPoint.Y - initialCentralPointY) * 2 + rect.Top;
                                int shiftY = initialCentralPointY - (int)Math.Round(rect.Height / 2.0) - rect.Top;
                                rect.Top += shiftY;
                                rect.Bottom += shiftY;
                                break;
                        }

                        break;
                    }

                    {
                        switch (markControllerData.ResizeType)
                        {
                            case ImGearResizeType.West:
                            case ImGearResizeType.East:
                                // Without Ctrl, the edge opposite the one being dragged stays
                                // fixed at InitialOppositePoint. Min and Max keep Left at or below
                                // Right, even when the cursor moves past the fixed edge.
                                rect.Left = Math.Min(draggedPoint.X, markControllerData.InitialOppositePoint.X);
                                rect.Right = Math.Max(draggedPoint.X, markControllerData.InitialOppositePoint.X);
                                break;
                            case ImGearResizeType.North:
                            case ImGearResizeType.South:
                                rect.Top = Math.Min(draggedPoint.Y, markControllerData.InitialOppositePoint.Y);
                                rect.Bottom = Math.Max(draggedPoint.Y, markControllerData.InitialOppositePoint.Y);
                                break;
                        }
                    }
                    break;
                case ImGearResizeType.NorthEast:
                case ImGearResizeType.SouthEast:
                case ImGearResizeType.NorthWest:
                case ImGearResizeType.SouthWest:
                    {
                        // By default a corner drag is anchored at the opposite corner captured
                        // when the drag began.
                        ImGearPoint anchorPoint = new ImGearPoint(markControllerData.InitialOppositePoint.X,
                                                                   markControllerData.InitialOppositePoint.Y);

                        if (markControllerData.IsHoldingCtrl)
                        {
                            // With Ctrl held, the anchor becomes the centre of the initial
                            // rectangle. The dragged corner is then mirrored around it further
                            // down.
                            anchorPoint.X = (int)Math.Round(markControllerData.InitialMarkRectangle.Left + markControllerData.InitialMarkRectangle.Width / 2.0);
                            anchorPoint.Y = (int)Math.Round(markControllerData.InitialMarkRectangle.Top + markControllerData.InitialMarkRectangle.Height / 2.0);
                        }

                        if (markControllerData.IsHoldingShift)
                        {
                            // Keep the proportions of the initial rectangle
                            int yDif = Math.Abs(draggedPoint.Y - anchorPoint.Y);
                            int xDif = Math.Abs(draggedPoint.X - anchorPoint.X);

                            // The 0.001 threshold only guards the division further down. A mark
                            // with zero height cannot keep its proportions, so the offsets are
                            // left as they are.
                            bool isInitialRectHeightPositive = (markControllerData.InitialMarkRectangle.Height > 0.001);

                            // The two products compare xDif/yDif against Width/Height by
                            // cross-multiplying, which avoids a division. The axis whose offset is
                            // proportionally larger decides the size, and the other axis is
                            // derived from it.
                            if ((xDif * markControllerData.InitialMarkRectangle.Height) >= (yDif * markControllerData.InitialMarkRectangle.Width))
                            {
                                if (isInitialRectHeightPositive && markControllerData.InitialMarkRectangle.Width != 0)
                                {
                                    // This is integer division, so the result rounds toward zero.
                                    // For example, xDif 50 on a 200 by 100 rectangle gives yDif
                                    // 25.
                                    yDif = xDif * markControllerData.InitialMarkRectangle.Height / markControllerData.InitialMarkRectangle.Width;
                                }
                            }
                            else if (isInitialRectHeightPositive)
                            {
                                xDif = yDif * markControllerData.InitialMarkRectangle.Width / markControllerData.InitialMarkRectangle.Height;
                            }

                            // The offsets were calculated as magnitudes, so the cursor's side of
                            // the anchor is put back here. This lets a snapped drag still flip
                            // across the anchor.
                            if (draggedPoint.X < anchorPoint.X)
                            {
                                xDif = -xDif;
                            }

                            if (draggedPoint.Y < anchorPoint.Y)
                            {
                                yDif = -yDif;
                            }

                            draggedPoint.X = anchorPoint.X + xDif;
                            draggedPoint.Y = anchorPoint.Y + yDif;
                        }

                        // This runs after the Shift snapping, so the mirrored corner comes from
                        // the snapped point. That way the result keeps its proportions and stays
                        // centred.
                        if (markControllerData.IsHoldingCtrl)
                        {
                            // Mirror the dragged point around the center of the initial rectangle
                            anchorPoint = new ImGearPoint(anchorPoint.X * 2 - draggedPoint.X,
                                                           anchorPoint.Y * 2 - draggedPoint.Y);
                        }

                        // Whichever way the drag went, the two corners are normalised so that Left
                        // and Top never exceed Right and Bottom.
                        rect.Left = Math.Min(anchorPoint.X, draggedPoint.X);
                        rect.Right = Math.Max(anchorPoint.X, draggedPoint.X);
                        rect.Top = Math.Min(anchorPoint.Y, draggedPoint.Y);
                        rect.Bottom = Math.Max(anchorPoint.Y, draggedPoint.Y);
                    }
                    break;
            }

            // ImGearRectangle is returned as it was passed in, so for any other resize type the
            // bounds come back unchanged.
            return rect;
        }

        //------------------------------------------------------------------------------------------------------------
        /// <include file='doc_comments.xml' path='//Method[@name="ManageCursor_1"]/*'/>
        //------------------------------------------------------------------------------------------------------------
        public override void ManageCursor(ImGearARTMark mark, ImGearDoublePoint mousePoint,
            ImGearAnnotatorMarkControllerData markControllerData)
        {
            // SizeAll is the fallback cursor, used when the mouse is not over a resize handle. A
            // handle that is hit replaces it with a directional cursor.
            markControllerData.Cursor = Cursors.SizeAll;
            ManageResizeCursor(mark.Bounds, mousePoint, markControllerData);
            // PointId -1 means that this controller does not select individual points. Resizing is
            // done only through ResizeType.
            markControllerData.PointId = -1;
        }

        //------------------------------------------------------------------------------------------------------------
        /// <summary>Calculates the page orientation.</summary>
        /// <param name="artPage">The <see cref="ImGearARTPage">
        /// ART page</see> we need the orientation for.</param>
        /// <param name="markControllerData">The <see cref="ImGearAnnotatorMarkControllerData">
        /// control settings data</see>.</param>
        /// <returns>The <see cref="ImGearOrientationModes"/> value that describes the orientation.</returns>
        //------------------------------------------------------------------------------------------------------------
        private static ImGearOrientationModes GetPageOrientationMode(ImGearARTPage artPage,
            ImGearAnnotatorMarkControllerData markControllerData)
        {
            // The mark's page orientation is combined with the display orientation, and then with
            // the displayed image page's orientation. The result is how the mark actually appears
            // on screen.
            ImGearOrientation displayOrientation = ImGearOrientation.Combine(artPage.Orientation,
                markControllerData.Display.Orientation);

            // With no image page loaded, TOP_LEFT is the identity, so only the first combination
            // takes effect.
            IImGearOrientation pageOrientation = new ImGearOrientation(ImGearOrientationModes.TOP_LEFT);
            if (markControllerData.Display.Page != null)
            {
                pageOrientation = markControllerData.Display.Page.Orientation;
            }

            ImGearOrientation orientation = ImGearOrientation.Combine(displayOrientation, pageOrientation);

            return orientation.Value;
        }

        /// <summary>Manages the mouse behavior over the shape.</summary>
        /// <param name="rect">The <see cref="ImGearRectangle">rectangle 
        /// representing the shape</see> current boundaries.</param>
        /// <param name="mousePoint">Current <see cref="ImGearDoublePoint">mouse 
        /// coordinates</see>.</param>
        /// <param name="markControllerData">The <see cref="ImGearAnnotatorMarkControllerData">
        /// control settings data</see>.</param>
        /// <summary>Determines the resize style to be applied to the mark
        /// and manages the mouse cursor appearance.</summary>
        /// <remarks>This method determines the cursor shape and the resizing operation 
        /// style according to the shape's point over which the mouse is positioned.</remarks>
        //------------------------------------------------------------------------------------------------------------
        private static bool ManageResizeCursor(ImGearRectangle rect, ImGearDoublePoint mousePoint,
            ImGearAnnotatorMarkControllerData markControllerData)
        {
            ImGearOrientationModes orientationModes;

            ImGearARTPage artPage = (ImGearARTPage)markControllerData.Display.ARTPage;

            // Points to work with
            int middlePointLeft = rect.Left + (int)Math.Round(rect.Width / 2.0);
            int middlePointTop = rect.Top + (int)Math.Round(rect.Height / 2.0);

            ImGearPoint pointTopLeft = new ImGearPoint(rect.Left, rect.Top);
            ImGearPoint pointTop = new ImGearPoint(middlePointLeft, rect.Top);
            ImGearPoint pointTopRight = new ImGearPoint(rect.Right, rect.Top);
            ImGearPoint pointLeft = new ImGearPoint(rect.Left, middlePointTop);
            ImGearPoint pointRight = new ImGearPoint(rect.Right, middlePointTop);
            ImGearPoint pointBottomLeft = new ImGearPoint(rect.Left, rect.Bottom);
            ImGearPoint pointBottom = new ImGearPoint(middlePointLeft, rect.Bottom);
            ImGearPoint pointBottomRight = new ImGearPoint(rect.Right, rect.Bottom);

            // The handles are tested clockwise from the top-left corner, and the first hit wins.
            // When handles overlap on a small mark, this order decides which resize takes place.
            if (UpdateCursor(pointTopLeft, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    // These four orientations mirror the mark an odd number of times, so a
                    // diagonal drawn top-left to bottom-right appears the other way round on
                    // screen. ResizeType stays in mark space, and only the cursor changes.
                    case ImGearOrientationModes.TOP_RIGHT:
                    case ImGearOrientationModes.BOTTOM_LEFT:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The diagonal appears mirrored on the screen
                        markControllerData.ResizeType = ImGearResizeType.NorthWest;
                        markControllerData.Cursor = Cursors.SizeNESW;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.NorthWest;
                        markControllerData.Cursor = Cursors.SizeNWSE;
                        return true;
                }
            }
            else if (UpdateCursor(pointTop, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    // These four orientations turn the mark by 90 degrees, so its vertical edges
                    // appear horizontal. A top-edge drag then needs the east-west cursor.
                    case ImGearOrientationModes.LEFT_TOP:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.RIGHT_BOTTOM:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The horizontal and vertical axes are swapped on the screen
                        markControllerData.ResizeType = ImGearResizeType.North;
                        markControllerData.Cursor = Cursors.SizeWE;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.North;
                        markControllerData.Cursor = Cursors.SizeNS;
                        return true;
                }
            }
            else if (UpdateCursor(pointTopRight, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.TOP_RIGHT:
                    case ImGearOrientationModes.BOTTOM_LEFT:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The diagonal appears mirrored on the screen
                        markControllerData.ResizeType = ImGearResizeType.NorthEast;
                        markControllerData.Cursor = Cursors.SizeNWSE;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.NorthEast;
                        markControllerData.Cursor = Cursors.SizeNESW;
                        return true;
                }
            }
            else if (UpdateCursor(pointRight, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.LEFT_TOP:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.RIGHT_BOTTOM:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The horizontal and vertical axes are swapped on the screen
                        markControllerData.ResizeType = ImGearResizeType.East;
                        markControllerData.Cursor = Cursors.SizeNS;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.East;
                        markControllerData.Cursor = Cursors.SizeWE;
                        return true;
                }
            }
            else if (UpdateCursor(pointBottomRight, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.TOP_RIGHT:
                    case ImGearOrientationModes.BOTTOM_LEFT:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The diagonal appears mirrored on the screen
                        markControllerData.ResizeType = ImGearResizeType.SouthEast;
                        markControllerData.Cursor = Cursors.SizeNESW;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.SouthEast;
                        markControllerData.Cursor = Cursors.SizeNWSE;
                        return true;
                }
            }
            else if (UpdateCursor(pointBottom, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.LEFT_TOP:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.RIGHT_BOTTOM:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The horizontal and vertical axes are swapped on the screen
                        markControllerData.ResizeType = ImGearResizeType.South;
                        markControllerData.Cursor = Cursors.SizeWE;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.South;
                        markControllerData.Cursor = Cursors.SizeNS;
                        return true;
                }
            }
            else if (UpdateCursor(pointBottomLeft, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.TOP_RIGHT:
                    case ImGearOrientationModes.BOTTOM_LEFT:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The diagonal appears mirrored on the screen
                        markControllerData.ResizeType = ImGearResizeType.SouthWest;
                        markControllerData.Cursor = Cursors.SizeNWSE;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.SouthWest;
                        markControllerData.Cursor = Cursors.SizeNESW;
                        return true;
                }
            }
            else if (UpdateCursor(pointLeft, mousePoint, markControllerData))
            {
                orientationModes = GetPageOrientationMode(artPage, markControllerData);
                switch (orientationModes)
                {
                    case ImGearOrientationModes.LEFT_TOP:
                    case ImGearOrientationModes.RIGHT_TOP:
                    case ImGearOrientationModes.RIGHT_BOTTOM:
                    case ImGearOrientationModes.LEFT_BOTTOM:
                        // The horizontal and vertical axes are swapped on the screen
                        markControllerData.ResizeType = ImGearResizeType.West;
                        markControllerData.Cursor = Cursors.SizeNS;
                        return true;

                    default:
                        markControllerData.ResizeType = ImGearResizeType.West;
                        markControllerData.Cursor = Cursors.SizeWE;
                        return true;
                }
            }
            // False means the mouse is over no handle. The caller's SizeAll cursor is kept, and
            // ResizeType is left as it was.
            return false;
        }

        //------------------------------------------------------------------------------------------------------------
        /// <include file="doc_comments.xml" path='//Method[@name="CanCreateMark[3]"]/*'/>
        //------------------------------------------------------------------------------------------------------------
        public override bool CanCreateMark(IEnumerable<ImGearPoint> points,
            ImGearAnnotatorCreateMarkData createMarkData)
        {
            ImGearPoint[] curPoints = ToPointArray(points);

            // A rectangle needs two distinct clicks, its opposite corners. With fewer points, no
            // mark is created.
            if (curPoints.Length < 2)
            {
                return false;
            }

            return true;
        }
    }
    #endregion
}
