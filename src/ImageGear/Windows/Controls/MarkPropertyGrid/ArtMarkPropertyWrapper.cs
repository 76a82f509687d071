/*
 * Wraps an annotation mark so a property grid can show and edit its measurement statistics,
 * grouped under the "Statistics" category by the DisplayName and Category attributes. Derived
 * wrappers are expected to fill the protected mark, resolution and type-name fields, since the
 * constructor sets nothing. Reads go straight to the mark's Statistics object, so values are live
 * rather than cached. Changes are announced through INotifyPropertyChanged, either for one named
 * property or with the blanket "*" name. Two static helpers convert colours between the WPF and
 * ImageGear representations.
 */
using System.Windows.Media;
using System.ComponentModel;
using System.ComponentModel.Design;
using IGear = ImageGear.ART;
using IGearPresentation = ImageGear.Presentation;
using IGearCore = ImageGear.Core;
using System.Linq.Expressions;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows;
using ImageGear.ART;
using ImageGear.Core;
using App.Annotation.Tools;


namespace ImageGear.Windows.Controls.MarkPropertyGrid
{
    internal abstract class ArtMarkPropertyWrapper : INotifyPropertyChanged
    {

        #region Fields
        protected ImGearARTMark untypedMark;		// The mark object for the properties to edit.
        /// <summary>
        /// Page resolution handed to the mark's statistics whenever the measurement unit is set; it
        /// is null until a derived class assigns it.
        /// </summary>
        protected IImGearResolution resolution;
        protected ImGearARTBorder border;
        private string markTypeName;
        #endregion

        #region Enums
        internal enum ReadableImGearARTPinAlignment
        {
            LEFT_TOP, LEFT_BOTTOM, RIGHT_TOP, RIGHT_BOTTOM
        }
        #endregion

        #region Constructors
        protected ArtMarkPropertyWrapper()
        {
            // do nothing
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Property Properties
        /// <summary>
        /// The only writable statistics property; every getter here dereferences untypedMark, so a
        /// wrapper used before the mark is assigned throws.
        /// </summary>
        [DisplayName("Measurement Units"),
            Category("Statistics")]
        public ImGearARTMeasurementUnit StatisticsMeasurementUnits
        {
            get
            {
                return untypedMark.Statistics.Unit;
            }
            set
            {
                // Resolution is pushed onto the statistics object first, on every set, so the
                // statistics already carry this wrapper's page resolution when the new unit is
                // applied.
                untypedMark.Statistics.Resolution = resolution;
                untypedMark.Statistics.Unit = value;
                OnPropertyChanged("StatisticsMeasurementUnits");
            }
        }

        /// <summary>
        /// Getter-only, so the grid can display the area but offers no way to edit it.
        /// </summary>
        [DisplayName("Area"),
            Category("Statistics")]
        public double Area
        {
            get
            {
                return untypedMark.Statistics.Area;
            }
        }

        [DisplayName("Length"),
            Category("Statistics")]
        public double Length
        {
            get
            {
                return untypedMark.Statistics.Length;
            }
        }

        [DisplayName("Perimeter"),
            Category("Statistics")]
        public double Perimeter
        {
            get
            {
                return untypedMark.Statistics.Perimeter;
            }
        }

        [DisplayName("Bounds Area"),
            Category("Statistics")]
        public double BoundsArea
        {
            get
            {
                return untypedMark.Statistics.BoundsArea;
            }
        }

        [DisplayName("Bounds Perimeter"),
            Category("Statistics")]
        public double BoundsPerimeter
        {
            get
            {
                return untypedMark.Statistics.BoundsPerimeter;
            }
        }


        #endregion
        #region Methods
        /// <summary>
        /// Returns the type name that a derived class stored; it is null if none was set.
        /// </summary>
        public string GetName()
        {
            return this.MarkTypeName;
        }

        /// <summary>
        /// This property is not for showing to users in listview.
        /// </summary>
        [Browsable(false)]
        protected string MarkTypeName
        {
            get
            { return markTypeName; }
            set
            { markTypeName = value; }
        }

        /// <summary>
        /// Alpha is forced to 255, so a quad of (10, 20, 30) becomes the opaque colour #FF0A141E.
        /// </summary>
        protected static System.Windows.Media.Color ToWPFColor(IGearCore.IImGearRGBQuad quad)
        {
            return System.Windows.Media.Color.FromArgb(255, quad.Red, quad.Green, quad.Blue);
        }


        /// <summary>
        /// Alpha is dropped, so any transparency in the WPF colour is lost in the conversion.
        /// </summary>
        protected static IGearCore.ImGearRGBQuad ToImGearColor(System.Windows.Media.Color color)
        {
            return new IGearCore.ImGearRGBQuad(color.R, color.G, color.B);
        }


        /// <summary>
        /// Raises the event with the name "*" instead of one property name; how that is handled is
        /// up to the listener.
        /// </summary>
        protected void OnPropertyChanged()
        {
            // For the NotifyPropertyChanged event
            PropertyChangedEventHandler handler = this.PropertyChanged;
            // The handler is copied to a local first so that a subscriber detaching between the
            // null check and the call cannot cause a null invocation.
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs("*"));
            }
        }

        protected void OnPropertyChanged(string name)
        {
            // For the NotifyPropertyChanged event
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion
    }
}
