/*
 * Edits Image-valued properties at design time. When there is a context with an instance,
 * GetEditStyle asks for a modal editor, and EditValue opens a file dialog and loads the chosen
 * file with Image.FromFile. PaintValue draws the current image, scaled, into the property grid's
 * small preview box, or fills that box with the window color.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;

namespace Janus.Windows.Ribbon.Design
{
    public class ImageEditor:
        UITypeEditor
    {
        #region Methods
        
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            // Without a context, an instance or a service provider, no dialog is shown and the
            // incoming value is returned unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                   using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
                   {
                    // The dialog opens on the first filter, "All files"; the other entries narrow
                    // the list to BMP, JPEG or GIF.
                    openFileDialog1.Filter =
                        @"All files|*.*|" +
                         @"Image Files (*.bmp,*.jpg,*.gif)|*.bmp;*.jpg;*.gif|" +
                         @"BMP Files (*.bmp)|*.bmp|" + 
                         @"JPEG Files (*.jpg)|*.jpg|"+
                         @"GIF Files (*.gif)|*.gif";
                    DialogResult dialogResult = openFileDialog1.ShowDialog();
                    // A cancelled dialog, or a chosen path that no longer exists, leaves value
                    // untouched.
                    if (dialogResult == DialogResult.OK)
                    {
                        System.IO.FileInfo fileInfo2 = new System.IO.FileInfo(openFileDialog1.FileName);
                        if (fileInfo2.Exists)
                        {
                            value = Image.FromFile(openFileDialog1.FileName);
                        }
                    }
                   }
                
            }
            

            // The caller receives either the newly loaded Image or the original value.
            return value;
        }

        /// <summary>
        /// Whether a custom editor can be displayed for value
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {


                // Modal gives the property grid an ellipsis button that calls EditValue.
                return UITypeEditorEditStyle.Modal;                    
                
            }

            // With no instance, the base UITypeEditor decides the style.
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Whether a custom paint is possible for value
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                // Previews are drawn only when there is an instance to edit.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Paints a representation of the value to a specified canvas
        /// </summary>
        /// <param name="e"></param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Context != null && e.Context.Instance != null)
            {
                Image image = e.Value as Image;
                if (image != null)
                {
                    try
                    {
                        // The whole source image, measured in pixels, is scaled into e.Bounds, so
                        // an image of any size fits the preview box.
                        e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                        
                    }
                    catch
                    {
                        // If drawing throws, the preview is cleared to the window color and the
                        // exception is not passed on.
                        e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                    }
                }
                else
                {
                    // A null or non-Image value gets a blank preview.
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                }
            }
        }

        #endregion


    }
}
