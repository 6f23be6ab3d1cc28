/*
 * Edits an integer image index on an EditBase control in the property grid. EditValue opens an
 * owner-drawn drop-down list with a "(None)" entry (value -1) followed by one entry per image in
 * the control's ImageList. When the drop-down closes, it returns the Value of the selected entry.
 * A mouse-up in the list closes the drop-down through the service held in edSvc, and the imageList
 * field captured while filling the list is what ListBoxDrawItem later draws from. PaintValue
 * separately draws the current index's image in the grid's small value box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.Design
{
    /// <summary>
    /// This class allows you to create your own dialog editor for the ImageIndex property of the edit control objects,
    /// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class EditBoxImageIndexEditor : UITypeEditor
	{
        #region EditBoxImageIndexEditor Private Members
        /// <summary>
        /// Set on each EditValue call and read by lb_MouseUp to close the drop-down; stays null
        /// when the provider offers no editor service.
        /// </summary>
        private IWindowsFormsEditorService edSvc = null;
        /// <summary>
        /// Captured from the edited control in initListBox so ListBoxDrawItem can draw thumbnails;
        /// may be null when the control has no ImageList.
        /// </summary>
        private ImageList imageList;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EditBoxImageIndexEditor"/> class.
		/// </summary>
        public EditBoxImageIndexEditor()
        {
        }
		#endregion

		#region Methods

        /// <summary>
        /// Makes the list owner-drawn with rows 4 pixels taller than the font, then preselects the
        /// entry whose index equals value. Example: value 2 with three images selects list position
        /// 3, because position 0 holds "(None)". Value 7 or -1 falls back to position 0.
        /// </summary>
        private void initListBox(EditBase editBox, int value, ListBox lb)
        {
            lb.DrawItem += new DrawItemEventHandler(ListBoxDrawItem);
            lb.DrawMode = DrawMode.OwnerDrawFixed;
            lb.ItemHeight = (int)lb.Font.GetHeight() + 4;

            int lbIndex = -1;
            imageList = editBox.ImageList;
            lb.DisplayMember = "Name";

            // The -1 entry is always first, which is why position 0 is the fallback when value
            // matches no image.
            lb.Items.Add(new GridEXValueListItem(-1, "(None)"));
            if (imageList != null)
            {
                for (int i = 0; i < imageList.Images.Count; i++)
                {
                    lb.Items.Add(new GridEXValueListItem(i, "Image Index " + i + ""));
                    if (i == value)
                    {
                        // Items.Count - 1 rather than i, since the "(None)" row shifts every image
                        // entry down by one.
                        lbIndex = lb.Items.Count - 1;
                    }
                }
            }
            if (lbIndex == -1)
                lb.SelectedIndex = 0;
            else
                lb.SelectedIndex = lbIndex;
            lb.BorderStyle = BorderStyle.None;
        }
        /// <summary>
        /// Returns the new ImageIndex value of the control.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, an instance or a provider, the value is returned unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (edSvc != null)
                {
                    EditBase editBox = null;
                    // Only EditBase instances are supported; any other instance throws
                    // InvalidOperationException.
                    if (context.Instance is EditBase)
                        editBox = (EditBase)context.Instance;
                    else
                        throw new InvalidOperationException();
                    
                    ListBox lb = new ListBox();
                    lb.MouseUp += new MouseEventHandler(lb_MouseUp);
                    initListBox(editBox,(int)value, lb);

                    // DropDownControl blocks until the drop-down closes. Because initListBox
                    // always selects a row, SelectedItem has an item to read afterwards.
                    edSvc.DropDownControl(lb);
                    value = ((GridEXValueListItem)lb.SelectedItem).Value;
                    lb.Dispose();
                }
            }

            return value;
        }
        /// <summary>
        /// Gets the style of editing dialog. Always returns <see cref="UITypeEditorEditStyle.DropDown"/>.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Closing on mouse-up lets a single click both pick an entry and commit it.
        /// </summary>
        private void lb_MouseUp(object sender, MouseEventArgs e)
        {
            if (edSvc != null)
                edSvc.CloseDropDown();
        }
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// Painting is offered only for EditBase instances, matching the cast PaintValue relies
			// on.
			if(context != null && context.Instance is EditBase)
			{
				return true;
			}
			return false;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
		    if (e.Context != null && e.Context.Instance != null)
		    {
                EditBase editBox = null;
                if (e.Context.Instance is EditBase)
                    editBox = (EditBase)e.Context.Instance;
                else
                    return;

                // The background is filled first, so -1 or an out-of-range index leaves a blank
                // box.
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                int index = (int)e.Value;
                ImageList imgList = editBox.ImageList;
                if (imgList != null)
                {
                    // Skips -1 and any index at or past the list's end, so a stale index draws
                    // nothing rather than failing.
                    if (index >= 0 && index < imgList.Images.Count)
                    {
                        e.Graphics.DrawImage(imgList.Images[index], e.Bounds, 0, 0, imgList.ImageSize.Width, imgList.ImageSize.Height, GraphicsUnit.Pixel);
                    }
                }
            }
        }
        /// <summary>
        /// Draws an 18-pixel-wide thumbnail box inset one pixel from the row's left, then the
        /// caption to its right in the given color. Index -1 draws only "(None)"; any other index
        /// is fetched directly from imageList, and initListBox only creates entries for images that
        /// exist.
        /// </summary>
        private void drawEditValue(Graphics g, Rectangle tRect, int index, Color color, ImageList imageList)
        {
            Rectangle rect = new Rectangle(tRect.Left + 1, tRect.Top + 1, 18, tRect.Height - 2);
            rect = GDrawing.IntersectRect(g, SystemPens.WindowFrame, rect);
            g.FillRectangle(SystemBrushes.Window, rect);
            string text = "";
            if (index == -1)
            {
                text = "(None)";
            }
            else
            {
                g.DrawImage(imageList.Images[index], rect, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
                text = "Image Index " + index + "";
            }

            if (text.Length > 0)
            {
                Font italicTextFont = new Font("Tahoma", 8f);
                // The caption starts one pixel past the thumbnail and takes the remaining width.
                // Example: a 200-wide row with an 18-wide box leaves 200 - 18 - 2 = 180 pixels.
                rect = new Rectangle(rect.Right + 1, tRect.Top, tRect.Width - rect.Width - 2, tRect.Height);
                StringFormat strformatItalicText = new StringFormat(StringFormatFlags.NoWrap);
                strformatItalicText.Alignment = StringAlignment.Near;
                strformatItalicText.LineAlignment = StringAlignment.Center;
                Brush italicBrush = new SolidBrush(color);

                g.DrawString(text, italicTextFont, italicBrush, rect, strformatItalicText);
                italicBrush.Dispose();
                italicBrush = null;
                italicTextFont.Dispose();
                strformatItalicText.Dispose();
            }

        }
        /// <summary>
        /// Indicates the handler for DrawItems in a ListBox.
        /// </summary>
        private void ListBoxDrawItem(Object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            // WinForms can raise DrawItem with Index -1, which has no item to fetch.
            if (e.Index != -1)
            {
                GridEXValueListItem item = (GridEXValueListItem)((ListBox)sender).Items[e.Index];

                // initListBox stored each Value as an int, so this unboxing cast holds.
                int value = (int)item.Value;

                drawEditValue(e.Graphics, e.Bounds, value, e.ForeColor, imageList);
            }
        }
		#endregion
    }
}
