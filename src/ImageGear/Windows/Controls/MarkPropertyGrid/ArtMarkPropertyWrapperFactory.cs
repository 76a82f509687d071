/*
 * Chooses the property-grid wrapper for an annotation mark by testing the mark against the mark
 * interfaces in a fixed order and returning a new wrapper built from the mark and the page
 * resolution. The first test that matches wins, so a mark that implements several of these types
 * gets the wrapper of the earliest one. Rich-text marks, unrecognised types and a null mark all
 * produce null, which callers must be ready to receive.
 */
using IGear = ImageGear.ART;
using IGearPresentation = ImageGear.Presentation;
using IGearCore = ImageGear.Core;
using IGearArt = ImageGear.ART;


namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal class ArtMarkPropertyWrapperFactory
    {
        public ArtMarkPropertyWrapperFactory() { }

        internal static ArtMarkPropertyWrapper GetWrapper(IGear.ImGearARTMark mark, IGearCore.IImGearResolution res)
        {
            // A null mark fails every "is" test and falls through to the final null.
            if (mark is IGear.IImGearARTRectangle)
            {
                return new PropertyWrapperRectangle(mark, res);
            }
            else if (mark is IGear.IImGearARTEllipse)
            {
                return new PropertyWrapperEllipse(mark, res);
            }
            // Plain if rather than else-if, but both branches above return, so the chain still
            // runs in order.
            if (mark is IGear.IImGearARTPolygon)
            {
                return new PropertyWrapperPolygon(mark, res);
            }
            else if (mark is IGear.IImGearARTPolyline)
            {
                return new PropertyWrapperPolyline(mark, res);
            }
            else if (mark is IGear.IImGearARTLine)
            {
                return new PropertyWrapperLine(mark, res);
            }
            else if (mark is IGear.ImGearARTImage)
            {
                return new PropertyWrapperImage(mark, res);
            }
            else if (mark is IGear.IImGearARTText)
            {
                return new PropertyWrapperText(mark, res);
            }
            else if (mark is IGear.IImGearARTRuler)
            {
                return new PropertyWrapperRuler(mark, res);
            }
            else if (mark is IGear.IImGearARTPolyRuler)
            {
                return new PropertyWrapperPolyRuler(mark, res);
            }
            else if (mark is IGear.IImGearARTProtractor)
            {
                return new PropertyWrapperProtractor(mark, res);
            }
            else if (mark is IGear.IImGearARTCurve)
            {
                return new PropertyWrapperCurve(mark, res);
            }
            else if (mark is IGear.IImGearARTPoint)
            {
                return new PropertyWrapperPoint(mark, res);  
            }
            else if (mark is IGear.ImGearARTRichText)
            {
                // Rich-text marks are recognised explicitly but get no wrapper, just like unknown
                // types.
                return null;
            }
            else
            {
                return null;
            }
        }
    }
}
