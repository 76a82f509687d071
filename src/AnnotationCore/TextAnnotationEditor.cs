/*
 * Edits a text mark's text in place. Open lays a WPF text box in a popup over the mark's on-screen
 * rectangle, styled from the mark's font and colors. CloseEditor writes the box's text back to the
 * mark, closes the popup and makes the view interactive again. Losing focus and closing the popup
 * both lead to CloseEditor. The font size is converted from points through the page resolution,
 * the view's device-to-image mapping and the screen DPI.
 */
namespace AnnotationCore
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using ImageGear.ART;
	using ImageGear.Core;
	using ImageGear.Display;
	using ImageGear.Windows.Controls;
	
	internal class TextAnnotationEditor
	{
		private Popup popup;
		private ArtTextBox textBox;
		private AnnotationViews.MarkControllerRegistrar registrar;
		private ImGearARTText textMark;
		private AnnotationViews.IAnnotationView view;
		private bool keepFocus;
		
		public TextAnnotationEditor(AnnotationViews.MarkControllerRegistrar registrar, ImGearARTText textMark)
		{
			this.registrar = registrar;
			this.textMark = textMark;
			view = registrar.View;
		}
		
		/// <summary>
		/// Shows the mark's text in a text box laid over the mark; losing the focus or closing the
		/// popup writes it back.
		/// </summary>
		public void Open()
		{
			// The mark's corners are in image coordinates and are converted to device coordinates
			// so the box covers the mark at the current zoom; the box's width and height are then
			// kept at least 1.
			ImGearDoublePoint[] corners = new ImGearDoublePoint[] { new ImGearDoublePoint(textMark.X, textMark.Y), new ImGearDoublePoint(textMark.X + textMark.Width, textMark.Y + textMark.Height) };
			view.PageDisplay.ConvertCoordinates(view, ImGearCoordConvModes.IMAGE_TO_DEVICE, corners);
			
			textBox = new ArtTextBox(view.IsReadOnly());
			textBox.Text = textMark.ActualText;
			textBox.AcceptsReturn = true;
			textBox.Width = Math.Max(corners[1].X - corners[0].X, 1);
			textBox.Height = Math.Max(corners[1].Y - corners[0].Y, 1);
			textBox.FontFamily = new System.Windows.Media.FontFamily(textMark.FontName);
			textBox.FontSize = Math.Max(ScaleToDpi(textMark.FontSize, (float)System.Windows.Media.VisualTreeHelper.GetDpi(view.Surface).PixelsPerInchY), 1);
			textBox.Foreground = ToBrush(textMark.TextColor);
			textBox.Background = ToBrush(textMark.FillColor);
			textBox.LostFocus += new RoutedEventHandler(OnTextBoxLostFocus);
			
			popup = new Popup();
			popup.PlacementTarget = view.Surface;
			popup.Placement = PlacementMode.Relative;
			popup.HorizontalOffset = corners[0].X;
			popup.VerticalOffset = corners[0].Y;
			popup.Child = textBox;
			popup.Closed += new EventHandler(OnPopupClosed);
			popup.IsOpen = true;
			textBox.Focus();
		}
		
		private void OnPopupClosed(object sender, EventArgs e)
		{
			keepFocus = false;
			CloseEditor();
		}
		
		public bool IsPopupOpen
		{
			get
			{
				if (popup == null)
				{
					return false;
				}
				return popup.IsOpen;
			}
		}
		
		private static System.Windows.Media.SolidColorBrush ToBrush(IImGearRGBQuad color)
		{
			if (color == null)
			{
				return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
			}
			// The quad's Reserved byte is treated as transparency, so alpha is 255 minus it; a
			// null color gives a fully transparent brush.
			return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(0xFF - color.Reserved), color.Red, color.Green, color.Blue));
		}
		
		/// <summary>
		/// Converts a square with side max(size, 1) from device to image coordinates and returns
		/// the larger of its two extents, truncated to a whole number and never below 1.
		/// </summary>
		public double ToPixelSize(double size)
		{
			ImGearDoublePoint[] points = new ImGearDoublePoint[] { new ImGearDoublePoint(), new ImGearDoublePoint() };
			points[0].X = 0;
			points[0].Y = 0;
			points[1].X = Math.Max(size, 1);
			points[1].Y = Math.Max(size, 1);
			
			ConvertToDocument(points);
			return (int)Math.Max(Math.Max(Math.Abs(points[1].X - points[0].X), Math.Abs(points[1].Y - points[0].Y)), 1);
		}
		
		private void ConvertToDocument(ImGearDoublePoint[] points)
		{
			view.PageDisplay.ConvertCoordinates(view, ImGearCoordConvModes.DEVICE_TO_IMAGE, points);
		}
		
		private static float screenDpi = 96f;
		private static float pointsPerInch = 72f;
		
		public float ScaleToDpi(float value, float dpi)
		{
			float result;
			if (ImGearART.DisablePPM)
			{
				result = value;
			}
			else
			{
				int resolutionDpi = GetResolutionDpi();
				// Point size becomes image pixels at the page resolution: 12 points at 300 dpi
				// gives 300*12/72+0.5 = 50.5. That value is then mapped through the view and
				// divided by the screen DPI relative to 96.
				result = (float)((resolutionDpi * value) / TextAnnotationEditor.pointsPerInch + .5);
				result = (float)ToPixelSize(result);
				float ratio = dpi / screenDpi;
				if (0 != ratio)
				{
					result = (result / ratio);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Falls back to 96 when the view has no display, the display has no page, or the image
		/// reports no positive DPI.
		/// </summary>
		internal int GetResolutionDpi()
		{
			if (view.PageDisplay == null)
			{
				return (int)screenDpi;
			}
			if (view.PageDisplay.Page == null)
			{
				return (int)screenDpi;
			}
			int dpi = GetDibDpi(view.PageDisplay.Page.DIB);
			if (dpi > 0)
			{
				return dpi;
			}
			return (int)screenDpi;
		}
		
		internal static int GetDibDpi(ImGearDIB dib)
		{
			ImGearResolution resolution = (ImGearResolution)dib.ImageResolution;
			resolution.ConvertUnits(ImGearResolutionUnits.INCHES);
			
			// Only the vertical resolution is used, rounded to the nearest whole dot per inch.
			return (int)(((double)resolution.YNumerator / (double)resolution.YDenominator) + .5);
		}
		
		private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
		{
			CloseEditor();
		}
		
		public void CloseEditor()
		{
			// A pending keepFocus request returns focus to the box once and leaves the editor
			// open.
			if (keepFocus)
			{
				textBox.Focus();
				keepFocus = false;
				return ;
			}
			
			if (popup == null)
			{
				return ;
			}
		   
			// The handlers are removed before the popup is closed, so closing it here does not
			// call back into this method through OnPopupClosed. Clearing popup afterwards makes
			// any later call return early.
			textBox.LostFocus -= new RoutedEventHandler(OnTextBoxLostFocus);
			popup.Closed -= new EventHandler(OnPopupClosed);
			textMark.ActualText = textBox.Text;
		   
			popup.IsOpen = false;
			popup = null;
			textBox = null;
			
			view.Invalidate();
			view.SetInteractive(true);
		}
	}
}
