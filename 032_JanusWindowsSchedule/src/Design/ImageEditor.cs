/*
 * Lets a property grid pick an image from a file. When the context has an instance, GetEditStyle
 * asks for a modal editor and EditValue runs an open-file dialog, loading the chosen file with
 * Image.FromFile. PaintValue draws the current image as a small preview, filling the box with the
 * window colour when the value is not an image or drawing fails.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Janus.Windows.Schedule.Design
{
    /// <exclude/>
	public class ImageEditor : UITypeEditor
	{
        /// <exclude/>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Without a context instance or service provider no dialog is shown, and the incoming
			// value comes back unchanged.
			if (context != null &&
				context.Instance != null && 
				provider!=null)
			{
				OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = global::a.bck("ᒪᓕᓕᒉᓒᓖᓊᓐᓎᒉᒯᓒᓕᓎᓜᒑᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒤᒓᓎᓖᓏᒤᒓᓠᓖᓏᒒᓥᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒤᒓᓎᓖᓏᒤᒓᓠᓖᓏᓥᒫᓒᓝᓖᓊᓙᒉᓏᓒᓕᓎᓜᒉᒑᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒒᓥᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᓥᒶᓎᓝᓊᓏᓒᓕᓎᓜᒑᒓᓎᓖᓏᒤᒓᓠᓖᓏᒒᓥᒓᓎᓖᓏᒤᒓᓠᓖᓏ");

				DialogResult result = dialog.ShowDialog();
				// Cancel, or a chosen path that no longer exists, leaves value as it was, so the
				// property keeps its old image.
				if (result == DialogResult.OK)
				{
					FileInfo fileInfo = new FileInfo(dialog.FileName);
					if (fileInfo.Exists)
					{
						value = System.Drawing.Image.FromFile(dialog.FileName);
					}
				}
				dialog.Dispose();
			}

			return value;
		}

        /// <exclude/>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && 
				context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			}

			return base.GetEditStyle(context);
		}

        /// <exclude/>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null && 
				context.Instance != null)
			{
				return true;
			}

			return false;
		}

        /// <exclude/>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Context != null &&
				e.Context.Instance != null)
			{
				Image theImg = e.Value as Image;
				if (theImg != null)
				{
					try 
					{
						// The whole source image, measured in pixels, is drawn stretched into the
						// preview rectangle e.Bounds.
						e.Graphics.DrawImage(
							theImg, 
							e.Bounds, 
							0, 
							0, 
							theImg.Width, 
							theImg.Height, 
							GraphicsUnit.Pixel);
					}
					catch
					{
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
