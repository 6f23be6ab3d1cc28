/*
 * A drop-down designer editor chooses a string image key, matching images by key in the owning
 * TimeLine's image list. EditValue resolves that TimeLine from a TimeLine, TimeLineField or
 * TimeLineFormatCondition instance. It fills an owner-drawn ListBox with a leading row of fixed
 * value and one row per image key, shows it through the editor service, and returns the Value of
 * the selected row. editorService and images are set there and read later by the MouseUp handler
 * that closes the drop-down and by the draw handler that paints each row. PaintValue previews the
 * current key's image only when the image list contains that key.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.TimeLine.Design
{
    /// <summary>
    /// Provides a UI type editor for picking supported value types to assign to the ImageKey property.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ImageKeyEditor : UITypeEditor
    {
        /// <summary>
        /// Editor service, shared across methods.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        /// <summary>
        /// Image list, shared across methods.
        /// </summary>
        private ImageList images;

        public ImageKeyEditor()
        {
        }

        /// <summary>
        /// Fills up the list box asking for input with the images available at the time of the call.
        /// </summary>
        /// <param name="displayControl">Picked display control.</param>
        /// <param name="currentlySelectedKey">Selected key.</param>
        /// <param name="lb">List box to edit.</param>
        private void FillListBox(TimeLine displayControl, string currentlySelectedKey, ListBox lb)
        {
            // Every row is drawn by ListBox_DrawItem at the font height, truncated to an int, plus
            // 4 pixels. A height of 13.6 gives 17-pixel rows.
            lb.DrawItem += new DrawItemEventHandler(this.ListBox_DrawItem);
            lb.DrawMode = DrawMode.OwnerDrawFixed;
            lb.ItemHeight = (int)lb.Font.GetHeight() + 4;
            // This is a list-box position, offset by one from the image position because of the
            // leading row.
            int currentSelectedIndex = -1;
            this.images = displayControl.GetImageList();
            lb.DisplayMember = global::a.apr("ᒽᓎᓡᓝ");
            // The leading row is always present, even when the TimeLine has no image list.
            lb.Items.Add(new TimeLineValueListItem(global::a.apr(""), global::a.apr("ᒑᓗᓘᓗᓎᒒ")));
            if (this.images != null)
            {
                for (int i = 0; i < this.images.Images.Count; i++)
                {
                    string text = this.images.Images.Keys[i];
                    // Each row carries the key both as its value and as its display text.
                    lb.Items.Add(new TimeLineValueListItem(text, text));
                    // The match uses exact, case-sensitive string equality. With duplicate keys
                    // the loop keeps going, so the last matching row wins; keys "a", "a" preselect
                    // position 2.
                    if (text == currentlySelectedKey)
                    {
                        currentSelectedIndex = lb.Items.Count - 1;
                    }
                }
            }
            // With no match, including a null current value, the first row is selected.
            if (currentSelectedIndex == -1)
            {
                lb.SelectedIndex = 0;
            }
            else
            {
                lb.SelectedIndex = currentSelectedIndex;
            }
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                // The service is kept in a field so ListBox_MouseUp can close the drop-down.
                this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    TimeLine timeLine = null;
                    // Only these three instance types are handled. Any other instance returns the
                    // value unchanged without showing the list.
                    if (context.Instance is TimeLine)
                    {
                        timeLine = (TimeLine)context.Instance;
                    }
                    else
                    {
                        if (context.Instance is TimeLineField)
                        {
                            timeLine = ((TimeLineField)context.Instance).TimeLine;
                        }
                        else
                        {
                            if (context.Instance is TimeLineFormatCondition)
                            {
                                timeLine = ((TimeLineFormatCondition)context.Instance).TimeLine;
                            }
                            else
                            {
                                return value;
                            }
                        }
                    }
                    ListBox lb = new ListBox();
                    lb.MouseUp += new MouseEventHandler(this.ListBox_MouseUp);
                    // The incoming value must be a string or null for this cast.
                    this.FillListBox(timeLine, (string)value, lb);
                    // DropDownControl returns once the drop-down closes. The selected row's Value
                    // becomes the result, so closing without a click returns the preselected row.
                    this.editorService.DropDownControl(lb);
                    value = ((TimeLineValueListItem)lb.SelectedItem).Value;
                    lb.Dispose();
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        private void ListBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.editorService != null)
            {
                this.editorService.CloseDropDown();
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // The preview is offered only for instances that EditValue can resolve to a TimeLine.
            if (context != null && context.Instance is TimeLine)
            {
                return true;
            }
            if (context != null && context.Instance is TimeLineFormatCondition)
            {
                return true;
            }
            if (context != null && context.Instance is TimeLineField)
            {
                return true;
            }
            return false;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Context != null && e.Context.Instance != null)
            {
                TimeLine context = null;
                if (e.Context.Instance is TimeLine)
                {
                    context = (TimeLine)e.Context.Instance;
                }
                else
                {
                    if (e.Context.Instance is TimeLineField)
                    {
                        context = ((TimeLineField)e.Context.Instance).TimeLine;
                    }
                    else
                    {
                        if (e.Context.Instance is TimeLineFormatCondition)
                        {
                            context = ((TimeLineFormatCondition)e.Context.Instance).TimeLine;
                        }
                    }
                }
                // The bounds are cleared first, so a missing key or image list leaves a plain
                // window-colored box.
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                if (context != null)
                {
                    string text = (string)e.Value;
                    ImageList imageList = context.GetImageList();
                    // A null or empty key, or one absent from the list, draws no image.
                    if (imageList != null && !string.IsNullOrEmpty(text) && imageList.Images.ContainsKey(text))
                    {
                        e.Graphics.DrawImage(imageList.Images[text], e.Bounds, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
                    }
                }
            }
        }

        /// <summary>
        /// Draws an image along with its key name.
        /// </summary>
        /// <param name="graphics">Graphics to draw on.</param>
        /// <param name="rectangle">Rectangle to draw in.</param>
        /// <param name="imageKey">Image key.</param>
        /// <param name="foreColor">Fore color.</param>
        /// <param name="_images">ImageList that contains the image to paint.</param>
        private void DrawImageValue(Graphics graphics, Rectangle rectangle, string imageKey, Color foreColor, ImageList _images)
        {
            // An 18-pixel-wide swatch is inset one pixel from the row. The rectangle returned by
            // TimeLineHelper.DrawBorder is used for the fill and the image.
            Rectangle rectangle2 = new Rectangle(rectangle.Left + 1, rectangle.Top + 1, 18, rectangle.Height - 2);
            rectangle2 = TimeLineHelper.DrawBorder(graphics, SystemPens.WindowFrame, rectangle2);
            graphics.FillRectangle(SystemBrushes.Window, rectangle2);
            string stringToDraw = global::a.apr("");
            // A zero-length key shows only the fixed label. Any other key is always written as the
            // caption, even when the list lacks it; then the swatch stays blank.
            if (imageKey.Length == 0)
            {
                stringToDraw = global::a.apr("ᒑᓗᓘᓗᓎᒒ");
            }
            else
            {
                if (_images != null && _images.Images.ContainsKey(imageKey))
                {
                    graphics.DrawImage(_images.Images[imageKey], rectangle2, 0, 0, _images.ImageSize.Width, _images.ImageSize.Height, GraphicsUnit.Pixel);
                }
                stringToDraw = imageKey;
            }
            if (stringToDraw.Length > 0)
            {
                // The caption uses a fixed 8-point font, starts one pixel right of the swatch, and
                // spans the row width minus the swatch width minus 2.
                Font font = new Font(global::a.apr("ᒽᓊᓑᓘᓖᓊ"), 8f);
                rectangle2 = new Rectangle(rectangle2.Right + 1, rectangle.Top, rectangle.Width - rectangle2.Width - 2, rectangle.Height);
                StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(foreColor);
                graphics.DrawString(stringToDraw, font, brush, rectangle2, format);
                brush.Dispose();
                brush = null;
                font.Dispose();
                format.Dispose();
            }
        }

        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The background is drawn first so selection highlighting shows. Index -1 arrives when
            // the list has no rows.
            e.DrawBackground();
            if (e.Index != -1)
            {
                TimeLineValueListItem val = (TimeLineValueListItem)((ListBox)sender).Items[e.Index];
                string imageKey = (string)val.Value;
                this.DrawImageValue(e.Graphics, e.Bounds, imageKey, e.ForeColor, this.images);
            }
        }
    }
}
