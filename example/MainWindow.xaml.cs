using System.Windows;
using System.Windows.Controls;
using ImageGear.ART;
using ImageGear.Core;
using ImageGear.Display;

namespace Example
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            ImGearPage page = new ImGearPage();
            annotator.Page = page;
            annotator.PageDisplay = new ImGearPresentationPageDisplay(page);

            // The mark types that the annotator has a factory for; ImtArtNone selects, moves and
            // resizes marks instead.
            markTypes.ItemsSource = new ImGearARTMarkType[]
            {
                ImGearARTMarkType.ImtArtNone, ImGearARTMarkType.ImtArtRectangle, ImGearARTMarkType.ImtArtEllipse, ImGearARTMarkType.ImtArtText,
                ImGearARTMarkType.ImtArtLine, ImGearARTMarkType.ImtArtPolyline, ImGearARTMarkType.ImtArtChain,
                ImGearARTMarkType.ImtArtPolygon, ImGearARTMarkType.ImtArtCurve, ImGearARTMarkType.ImtArtPoint,
                ImGearARTMarkType.ImtArtImage, ImGearARTMarkType.ImtArtRuler, ImGearARTMarkType.ImtArtPolyRuler,
                ImGearARTMarkType.ImtArtProtractor
            };
        }

        private void OnMarkTypeSelected(object sender, SelectionChangedEventArgs e)
        {
            // With no item picked (Ctrl+click deselects), marks are selected instead of drawn.
            annotator.MarkType = markTypes.SelectedItem == null ? ImGearARTMarkType.ImtArtNone : (ImGearARTMarkType)markTypes.SelectedItem;
        }
    }
}
