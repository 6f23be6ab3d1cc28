using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// Provides a type editor based on ImageList selecteion from Ribbon.LargeImageList.Images.Keys.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [Browsable(false)]
    public class LargeImageKeyEditor : UITypeEditor
    {
        private IWindowsFormsEditorService edSvc;
        private ImageList theImageList;

        /// <summary>
        /// Constructs a new instance of LargeImageKeyEditor.
        /// </summary>
        public LargeImageKeyEditor()
        {
        }

        private void BuildListBox(ImageList il, string key, ListBox list)
        {
            // Basic config of the listbox
            list.DrawItem += new DrawItemEventHandler(OnDrawItem);
            list.DrawMode = DrawMode.OwnerDrawFixed;
            list.ItemHeight = (int)list.Font.GetHeight() + 4;

            int idx = -1;
            theImageList = il;

            // Setup the default "none" entry
            list.Items.Add(new System.Collections.DictionaryEntry("(none)", null));

            // Add all the image key entries
            if (il != null)
            {
                for (int i = 0; i < il.Images.Count; ++i)
                {
                    string imageKey = il.Images.Keys[i];
                    list.Items.Add(new System.Collections.DictionaryEntry(imageKey, imageKey));

                    if (imageKey == key)
                        idx = list.Items.Count - 1;
                }
            }

            if (idx == -1)
                list.SelectedIndex = 0;
            else
                list.SelectedIndex = idx;

            list.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Opens a drop-down editor for ImageList selection.
        /// </summary>
        /// <param name="context">The System.ComponentModel.ITypeDescriptorContext.</param>
        /// <remarks>
        /// You can use the System.ComponentModel.ITypeDescriptorContext to obtain additional
        /// information about the context this method is invoked from.
        /// Use the System.ComponentModel.TypeDescriptor.GetProperties method of the System.ComponentModel.TypeDescriptor
        /// class to get the object's properties.
        /// </remarks>
        /// <param name="provider">A service provider object through which editing services may be obtained.</param>
        /// <param name="value">An instance of the value being edited.</param>
        /// <returns>The new value of the object. Generally, it is the same value as was passed
        /// to <see cref="EditValue"/>.</returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.edSvc != null)
                {
                    ImageList il = null;

                    object inst = null;
                    if (context.Instance is ICustomTypeDescriptor)
                        inst = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
                    else
                        inst = context.Instance;


                    Ribbon ribbon = null;

                    if (inst is CommandBase)
                        ribbon = ((CommandBase)inst).Ribbon;
                    else
                        return value;

                    if (ribbon != null)
                        il = ribbon.LargeImageList;
                    else if (inst is CommandBase)
                    {
                        CommandBase cb = inst as CommandBase;
                        if (cb.Ribbon != null)
                            il = cb.Ribbon.LargeImageList;
                    }

                    ListBox list = new ListBox();
                    list.MouseUp += new MouseEventHandler(OnListMouseUp);
                    BuildListBox(il, (string)value, list);

                    this.edSvc.DropDownControl(list);

                    value = ((System.Collections.DictionaryEntry)list.SelectedItem).Value;
                    list.Dispose();
                }
            }

            // If we didn't get a service for ListBox we just return the same value
            return value;
        }

        /// <summary>
        /// Gets the editor style used by <see cref="P:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.EditValue"/>.
        /// By default this method returns <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None"/>.
        /// </summary>
        /// <returns>
        /// Returns DropDown or unchanged.
        /// </returns>
        /// <param name="context">The System.ComponentModel.ITypeDescriptorContext.</param>
        /// <remarks>
        /// Override this method if you are going to support visual editing. If you do so, you
        /// must override also the <see cref="P:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintSupported"/>.
        /// If the returned value is <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.Modal"/>
        /// you must override <see cref="M:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintValue(System.Drawing.Design.PaintValueEventArgs)"/>;
        /// in this case a button with "..." shows next to the text. Return
        /// UITypeEditorEditStyle.DropDown if you want a drop-down button next to the text. Return
        /// UITypeEditorEditStyle.None if you don't provide any editor style.
        /// </remarks>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.DropDown;

            return base.GetEditStyle(context);
        }

        private void OnListMouseUp(object sender, MouseEventArgs e)
        {
            if (this.edSvc != null)
            {
                this.edSvc.CloseDropDown();
            }
        }

        /// <summary>
        /// Indicates whether the specified context supports painting a representation
        /// of an object's value within the specified context.
        /// </summary>
        /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <returns>
        /// true if <see cref="M:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintValue(System.Drawing.Design.PaintValueEventArgs)"/>
        /// is implemented; otherwise, false.
        /// </returns>
        /// <remarks>
        /// If you override this method to return true, also
        /// override <see cref="P:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintSupported"/> and
        /// <see cref="M:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintValue(System.Drawing.Design.PaintValueEventArgs)"/>.
        /// This is used when the PropertyGrid is in alphabetic mode. 
        /// </remarks>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                object inst = null;
                if (context.Instance is ICustomTypeDescriptor)
                    inst = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
                else
                    inst = context.Instance;

                if (inst is CommandBase) return true;
            }
            return false;
        }

        /// <summary>
        /// Paints a representation of the value of an object using the specified System.Drawing.Design.PaintValueEventArgs.
        /// This method is called if <see cref="P:Janus.Windows.Ribbon.Design.LargeImageKeyEditor.PaintSupported"/>
        /// returns true.
        /// </summary>
        /// <param name="e">A System.Drawing.Design.PaintValueEventArgs that indicates what to paint and where to paint it.</param>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Context != null && e.Context.Instance != null)
            {
                ImageList il = null;

                object inst = null;
                if (e.Context.Instance is ICustomTypeDescriptor)
                    inst = ((ICustomTypeDescriptor)e.Context.Instance).GetPropertyOwner(e.Context.PropertyDescriptor);
                else
                    inst = e.Context.Instance;

                Ribbon ribbon = null;

                if (inst is CommandBase)
                    ribbon = ((CommandBase)inst).Ribbon;
                else
                    return;

                if (ribbon != null)
                    il = ribbon.LargeImageList;
                else if (inst is CommandBase)
                {
                    CommandBase cb = inst as CommandBase;
                    if (cb.Ribbon != null)
                        il = cb.Ribbon.LargeImageList;
                }

                if (il != null)
                {
                    string key = (string)e.Value;

                    if (key != null && key.Length > 0 && il.Images.ContainsKey(key))
                    {
                        try
                        {
                            Image sourceImage = il.Images[key];
                            e.Graphics.DrawImage(sourceImage,
                                                 e.Bounds,
                                                 0,
                                                 0,
                                                 sourceImage.Width,
                                                 sourceImage.Height,
                                                 GraphicsUnit.Pixel);
                            sourceImage.Dispose();
                            return;
                        }
                        catch
                        {
                        }
                    }

                    // blank the area
                    e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);

                }
            }
        }

        private void RenderValue(Graphics gr, Rectangle bounds, string keyName, Color foreColor, ImageList il)
        {
            Rectangle r = new Rectangle(
                bounds.Left + 1,
                bounds.Top + 1,
                18,
                bounds.Height - 2);
            r = RibbonUtilities.DrawRectangleCorner(gr, SystemPens.WindowFrame, r);
            gr.FillRectangle(SystemBrushes.Window, r);

            string txt = "";
            if (keyName == null || keyName.Length == 0)
            {
                txt = "(none)";
            }
            else
            {
                if (il != null)
                    using (Image rowImage = il.Images[keyName])
                        gr.DrawImage(rowImage,
                            r, 0, 0, il.ImageSize.Width, il.ImageSize.Height, GraphicsUnit.Pixel);
                txt = keyName;
            }

            if (txt.Length > 0)
            {
                Font txtFont = new Font("Verdana", 8.0f);

                r = new Rectangle(
                    r.Right + 1,
                    bounds.Top,
                    bounds.Width - r.Width - 2,
                    bounds.Height);

                StringFormat sf = new StringFormat(StringFormatFlags.NoWrap);
                sf.Alignment = StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;

                Brush foreBrush = new SolidBrush(foreColor);
                gr.DrawString(txt, txtFont, foreBrush, r, sf);

                foreBrush.Dispose();
                foreBrush = null;
                txtFont.Dispose();
                sf.Dispose();
            }
        }

        private void OnDrawItem(Object sender, DrawItemEventArgs e)
        {
            // draw the themed background matching the way other 
            // standard types are handled
            e.DrawBackground();

            if (e.Index != -1)
            {
                System.Collections.DictionaryEntry entry =
                    (System.Collections.DictionaryEntry)(((ListBox)sender).Items[e.Index]);

                string key = (string)entry.Value;

                RenderValue(e.Graphics, e.Bounds, key, e.ForeColor, this.theImageList);
            }
        }
    }
}
