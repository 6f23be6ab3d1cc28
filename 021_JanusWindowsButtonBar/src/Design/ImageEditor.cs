/*
 * Supplies a property-grid editor for Image values. When a component instance and a service
 * provider are present, EditValue opens a file dialog and loads the chosen file as an Image.
 * Otherwise it returns the value unchanged. GetEditStyle reports a modal editor, so the grid
 * offers a button that leads to EditValue. GetPaintValueSupported and PaintValue draw a preview of
 * the current image in the grid cell, or fill the cell with the window colour when there is no
 * image or drawing fails.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.IO;

namespace Janus.Windows.ButtonBar.Design
{
	public class ImageEditor : UITypeEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null)
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Filter = "bmp file (*.bmp)|*.bmp|" + "jpeg file (*.jpg)|*.jpg|" + "gif file (*.gif)|*.gif|" + "ico file (*.ico)|*.ico|" + "png file (*.png)|*.png|" + "tiff file (*.tif)|*.tif|" + "bmp file (*.bmp)|*.bmp|" + "jpeg file (*.jpg)|*.jpg|" + "gif file (*.gif)|*.gif|" + "ico file (*.ico)|*.ico|" + "png file (*.png)|*.png|" + "tiff file (*.tif)|*.tif|" +
					"All Image Files|*.bmp;*.jpg;*.gif;*.ico;*.png;*.tif|bmp file (*.bmp)|*.bmp|" + "jpeg file (*.jpg)|*.jpg|" + "gif file (*.gif)|*.gif|" + "ico file (*.ico)|*.ico|" + "png file (*.png)|*.png|" + "tiff file (*.tif)|*.tif|" + "bmp file (*.bmp)|*.bmp|" + "jpeg file (*.jpg)|*.jpg|" + "gif file (*.gif)|*.gif|" + "ico file (*.ico)|*.ico|" + "png file (*.png)|*.png|" + "tiff file (*.tif)|*.tif";
				// ShowDialog blocks until the dialog closes. Any result other than OK leaves value
				// as passed in, so cancelling keeps the previous image.
				DialogResult result = openFileDialog.ShowDialog();
				if (result == DialogResult.OK)
				{
					FileInfo info = new FileInfo(openFileDialog.FileName);
					// A path that does not exist leaves the previous value in place instead of
					// reaching Image.FromFile.
					if (info.Exists)
					{
						// An unreadable or unsupported file makes Image.FromFile throw, and that
						// exception leaves EditValue.
						value = Image.FromFile(openFileDialog.FileName);
					}
				}
				openFileDialog.Dispose();
			}
			return value;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				// Modal makes the grid show a button that calls EditValue; without an instance the
				// base style is used.
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle (context);
		}
				
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return true;
			}
			return false;
		}
		
		public override void PaintValue (PaintValueEventArgs e)
		{
			if (e.Context != null && e.Context.Instance != null)
			{
				Image image = e.Value as Image;
				if (image != null)
				{
					try
					{
						// Scales the whole source image, in pixels, into the small preview
						// rectangle the grid supplies.
						e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
					}
					catch
					{
						// Any drawing exception blanks the cell instead of reaching the grid.
						e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
					}
				}
				else
				{
					e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
				}
			}
		}
	}
}
