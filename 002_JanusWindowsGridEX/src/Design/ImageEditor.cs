/*
 * Property-grid editor for Image values. When the context has an instance, it opens a file dialog,
 * loads the chosen file with Image.FromFile and returns it. It also paints the current image as a
 * thumbnail in the grid cell. Cancelling the dialog, a missing context or a file that no longer
 * exists returns the incoming value unchanged.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Provides UI editing capabilities to Images.
	/// </summary>
	public class ImageEditor : UITypeEditor
	{
		/// <summary>
		/// Edits the Image through a common dialog.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && context.Instance != null && provider != null) 
			{	
				using (OpenFileDialog dlgOpenImage = new OpenFileDialog())
				{

				// FilterIndex defaults to 1, so the dialog starts on the first entry (Icon).
				dlgOpenImage.Filter = "Icon (*.ico)|*.ico|Bitmap (*.bmp)|*.bmp|Metafile (*.wmf)|*.wmf|GIF (*.gif)|*.gif|JPEG (*.jpg, *.jpeg)|*.jpg;*.jpeg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png|Icon (*.ico)|*.ico|Bitmap (*.bmp)|*.bmp|Metafile (*.wmf)|*.wmf|GIF (*.gif)|*.gif|JPEG (*.jpg, *.jpeg)|*.jpg;*.jpeg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png|All images (*.ico, *.bmp, *.wmf, *.gif, *.jpeg, *.jpg, *.tiff, *.tif, *.png)|*.ico;*.bmp;*.wmf;*.gif;*.jpeg;*.jpg;*.tiff;*.tif;*.png|Icon (*.ico)|*.ico|Bitmap (*.bmp)|*.bmp|Metafile (*.wmf)|*.wmf|GIF (*.gif)|*.gif|JPEG (*.jpg, *.jpeg)|*.jpg;*.jpeg|TIFF (*.tif)|*.tif|PNG (*.png)|*.png";
				DialogResult res = dlgOpenImage.ShowDialog();
                if (res == DialogResult.OK)
				{
					FileInfo fi = new FileInfo(dlgOpenImage.FileName);

					// A file missing at this point leaves value unchanged.
					if (fi.Exists)
                    {
                        try
                        {
							value = Image.FromFile(dlgOpenImage.FileName);
                        }
                        catch
                        {
                            // Any load failure, such as a file that is not a readable image,
                            // reaches the caller as a bare ArgumentException without the original
                            // exception.
                            throw new ArgumentException();
                        }
                    }
				}
				}
			}

			return value;
		}

		/// <summary>
		/// Specifies that this editor creates modal dialog boxes.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				// Modal makes the property grid show an ellipsis button that calls EditValue.
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}

		/// <summary>
		/// Draw bitmap thumbnail
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// Thumbnails are painted only when the property belongs to an instance, matching the
			// check in PaintValue.
			if (context != null && context.Instance != null)
			{
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Overrides UITypeEditor
		/// </summary>
		/// <param name="e"></param>
		public override void PaintValue(System.Drawing.Design.PaintValueEventArgs e)
		{
			if (e.Context != null && e.Context.Instance != null) 
			{
				Image img = (Image)e.Value;
				bool drawn = false;

				if (img != null) 
				{
					try
					{
						// The whole source image, from (0,0) to its Width by Height in pixels, is
						// stretched into e.Bounds; for example, a 64x64 icon is scaled down to the
						// small cell box.
						e.Graphics.DrawImage(img, e.Bounds, 0, 0, img.Width, img.Height, System.Drawing.GraphicsUnit.Pixel);
						drawn = true;
					}
					catch
					{
					}
				}

				if (!drawn)
				{
					// A null image or a failed draw leaves a blank window-colored box instead.
					e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
				}
			}
		}
	}
}
