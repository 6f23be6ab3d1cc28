/*
 * A modal designer editor lets the user pick an image file in an open-file dialog and returns an
 * Image loaded from that file. If the dialog is cancelled or the file no longer exists, the
 * incoming value is returned unchanged. Its property-grid preview reads a property of the edited
 * instance by a fixed name and draws that image. If there is no image, or drawing it fails, the
 * preview is filled with the window color.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine.Design
{
    /// <summary>
    /// Provides a UI type editor to pick an image file and use it to create a <see cref="Image"/> object.
    /// </summary>
    public class ImageEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without an instance or a service provider, the value is passed back untouched and no
            // dialog is shown.
            if (context != null && context.Instance != null && provider != null)
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = global::a.apr("ᒪᓕᓕᒉᓒᓖᓊᓐᓎᒉᒯᓒᓕᓎᓜᒑᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒤᒓᓎᓖᓏᒤᒓᓠᓖᓏᒒᓥᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒤᒓᓎᓖᓏᒤᒓᓠᓖᓏᓥᒫᓒᓝᓖᓊᓙᒉᓏᓒᓕᓎᓜᒉᒑᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᒒᓥᒓᒗᓋᓖᓙᒤᒓᓐᓒᓏᒤᒓᒗᓓᓙᓐᒤᒓᓓᓙᓎᓐᒤᒓᒗᓙᓗᓐᒤᒓᒗᓒᓌᓘᓥᒶᓎᓝᓊᓏᓒᓕᓎᓜᒑᒓᓎᓖᓏᒤᒓᓠᓖᓏᒒᓥᒓᓎᓖᓏᒤᒓᓠᓖᓏ");
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    FileInfo file = new FileInfo(dialog.FileName);
                    // The existence check keeps the old value when the chosen file is missing,
                    // rather than letting Image.FromFile throw.
                    if (file.Exists)
                    {
                        value = Image.FromFile(dialog.FileName);
                    }
                }
                // The dialog is disposed whether or not a file was chosen.
                dialog.Dispose();
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // The preview is offered only when there is an instance to read the image from.
            if (context != null && context.Instance != null)
            {
                return true;
            }
            return false;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Context != null && e.Context.Instance != null)
            {
                // The preview takes its image from the instance's property, not from e.Value. If
                // the property is not found, nothing is painted at all.
                PropertyDescriptor propDesc = TypeDescriptor.GetProperties(e.Context.Instance)[global::a.apr("ᒲᓖᓊᓐᓎ")];
                if (propDesc != null)
                {
                    Image image = (Image)propDesc.GetValue(e.Context.Instance);
                    if (image != null)
                    {
                        // A successful draw returns at once. Any exception from DrawImage is
                        // swallowed and falls through to the plain window-colored fill.
                        try
                        {
                            e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                            return;
                        }
                        catch
                        {
                        }
                    }
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                }
            }
        }
    }
}
