namespace AnnotationCore
{
   using ImageGear.ART;
   using ImageGear.Core;
   using ImageGear.Display;

   internal partial class RectangleConverter
   {
      public RectangleConverter(AnnotationViews.MarkControllerRegistrar registrar, ImGearARTPage artPage)
      {
         this.registrar = registrar;
         page = artPage;
      }
      
      private AnnotationViews.MarkControllerRegistrar registrar;
      private ImGearARTPage page;
      
      /// <summary>
      /// Converts one point from view (device) coordinates to page coordinates through the page and
      /// the view's display.
      /// </summary>
      public IImGearPoint TransformPoint(ImGearPoint point)
      {
         ImGearDoublePoint[] points = new ImGearDoublePoint[] { new ImGearDoublePoint(point.X, point.Y) };
         page.ConvertCoordinates(registrar.View, registrar.View.PageDisplay, ImGearCoordConvModes.DEVICE_TO_IMAGE, points);
         return new ImGearPoint((int)System.Math.Round(points[0].X), (int)System.Math.Round(points[0].Y));
      }

      /// <summary>
      /// Passes both corners through TransformPoint and builds the rectangle from the two results.
      /// </summary>
      public IImGearRectangle TransformRectangle(IImGearRectangle rectangle)
      {
         IImGearPoint topLeft = TransformPoint(new ImGearPoint(rectangle.Left, rectangle.Top));
         IImGearPoint bottomRight = TransformPoint(new ImGearPoint(rectangle.Right, rectangle.Bottom));
         return new ImGearRectangle(topLeft, bottomRight);
      }
   }
}
