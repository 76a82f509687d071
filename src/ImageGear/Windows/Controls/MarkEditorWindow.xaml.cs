using System;
using System.Windows;
using System.Windows.Controls;
using ImageGear.ART;
using ImageGear.Core;

namespace ImageGear.Windows.Controls
{
    /// <summary>
    /// Interaction logic for MarkEditorWindow.xaml
    /// </summary>
    internal partial class MarkEditorWindow : Window, IImGearMarkEditorWindow
    {
        #region Fields

        private MarkEditor _editor;

        #endregion

        #region Constructors

        public MarkEditorWindow()
        {
            this.InitializeComponent();

            // One editor instance is kept for the life of the window, so repeated Show calls reuse
            // it rather than building a new one.
            _editor = new MarkEditor();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the ImGearARTMark to be edited by the mark editor window.
        /// </summary>
        public ImGearARTMark Mark
        {
            get
            {
                return _editor.Mark;
            }
            set
            {
                _editor.Mark = value;
            }
        }
        /// <summary>
        /// Gets or sets the IImGearResolution of the parent ImGearPage or ImGearAnnPage containing the Mark.
        /// </summary>
        public IImGearResolution PageResolution
        {
            get
            {
                return _editor.PageResolution;
             }
            set
            {
                _editor.PageResolution = value;
            }
        }
        #endregion

        #region Protected Methods
        #endregion

        #region Public Methods
        /// <summary>
        /// Opens the mark editor window at the location specified by the point parameter defined.
        /// </summary>
        /// <param name="mark"> Mark to view statistics information for.</param>
        /// <param name="location"> Screen Location of where to anchor the MarkEditorWindow. 
        /// The MarkEditorWindow is typically anchored to the left-top location listed.</param>
        public void Show(ImGearARTMark mark, Point location)
        {
            string typeString;

            Mark = mark;

            // Add the MarkEditor to the HolderBorder
            if (hostBorder.Child == null)
            {
                hostBorder.Child = _editor;
                _editor.Close += new RoutedEventHandler(PropertyGrid_RequestClose);
            }

            // Set Window TitleBar to the Enum Type Name for the mark of discription editor window
            if (Mark != null)
            {
                typeString = Mark.Type.ToString();

                // Keeps the first character and lower-cases the rest, so an enum name such as
                // RECTANGLE becomes Rectangle. An empty type name would throw here.
                typeString = typeString.Substring(0, 1) + typeString.Substring(1).ToLower();

                this.Title = typeString + StringResources.TypeName_Editor;
            }

            // Set Left and Top Coord of the EditorWindow
            this.Left = location.X;
            this.Top = location.Y;
            // Modal: this call blocks until the editor raises Close or the user closes the window.
            this.ShowDialog();
        }
        private void PropertyGrid_RequestClose(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

    }
}
