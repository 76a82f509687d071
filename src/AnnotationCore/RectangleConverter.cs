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
      /// Passes both corners through ႤႭႰ and builds the rectangle from the two results.
      /// </summary>
      public IImGearRectangle TransformRectangle(IImGearRectangle rectangle)
      {
         IImGearPoint topLeft = ႤႭႰ(new ImGearPoint(rectangle.Left, rectangle.Top));
         IImGearPoint bottomRight = ႤႭႰ(new ImGearPoint(rectangle.Right, rectangle.Bottom));
         return new ImGearRectangle(topLeft, bottomRight);
      }
   }
}
