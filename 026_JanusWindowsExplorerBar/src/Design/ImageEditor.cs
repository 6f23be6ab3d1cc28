/*
 * Design-time editor for an Image property: it opens a modal file dialog and loads the chosen file
 * as the new value. It also paints a small preview of the current image in the property grid. If
 * there is no context instance or service provider, the value comes back unchanged. The same
 * happens when the dialog is cancelled or the chosen file does not exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.ExplorerBar.Design
{
	public class ImageEditor : UITypeEditor
	{
		override public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				// Filter entries come in description/pattern pairs, so the dialog offers five
				// choices, with PNG selected first by default.
				openFileDialog.Filter = "Portable Network Graphics (*.png)|*.png|Graphics Interchange Format (*.gif)|*.gif|JPEG/JPG File Interchange Format (*.jpg)|*.jpg|Bitmap file (*.bmp)|*.bmp|Icon file (*.ico)|*.ico";
				
				DialogResult dialogResult = openFileDialog.ShowDialog();
				if (dialogResult == DialogResult.OK)
				{
					FileInfo fileInfo = new FileInfo(openFileDialog.FileName);
					// A name that no longer exists on disk leaves the previous value in place.
					if (fileInfo.Exists)
					{
						value = Image.FromFile(openFileDialog.FileName);
					}
				}
				openFileDialog.Dispose();
			}
			return value;
		}

		
		override public UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.Modal;
			}
			return base.GetEditStyle(context);
		}

		override public bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
			{
				return true;
			}
			return false;
		}

		override public void PaintValue(PaintValueEventArgs e)
		{
			if ((e.Context != null) && (e.Context.Instance != null))
			{
				Image image = e.Value as Image;
				if (image != null)
				{
					try
					{
						// Scales the whole source image, in pixels, into the preview rectangle.
						e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
					}
					catch
					{
						// Any drawing failure leaves a blank window-coloured preview instead of an
						// exception.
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
