/*
 * A design-time drop-down editor for integer image index properties owned by a GridEX grid, its
 * tables, columns or column sets. EditValue works out the owning grid from the edited object,
 * fills an owner-drawn ListBox through InitializeValueListBox, shows it through the editor service
 * and returns the chosen item's value. InitializeValueListBox sets the imageList and none fields,
 * which the DrawItem handler reads, so it must run before the list is drawn. PaintValue draws the
 * property grid's small preview on its own, loading its own images.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;


namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// ImageIndexEditor is a drop-down editor for image index
	/// properties. It lists the images of the grid's image list,
	/// an unchecked entry (-1) and, for the ImageIndex property,
	/// a None entry (-2).
	/// </summary>
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageIndexEditor : UITypeEditor
    {
        /// <summary>
        /// Kept from the last EditValue call so the MouseUp handler can close the drop-down that
        /// EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService _editorService = null;    
        public ImageIndexEditor()
        {            
        }
        /// <summary>
        /// The grid's image list, set by InitializeValueListBox for the draw handler. When it is
        /// null, only the special entries are listed, so the handler never indexes it.
        /// </summary>
        private ImageList imageList;
        /// <summary>
        /// The bitmap drawn beside the -2 entry; EditValue disposes it once the drop-down has
        /// closed.
        /// </summary>
        private Image none;
        /// <summary>
        /// Adds the rows in this order: None (-2, only when imageNone is given), Unchecked (-1),
        /// then one row per image. The row matching index is selected. Otherwise the fallback picks
        /// Unchecked: with imageNone and index -1 the rows are None, Unchecked, 0, … so row 1 is
        /// chosen. Any other unmatched index, such as 5 with three images, falls back to row 0.
        /// </summary>
        private void InitializeValueListBox(GridEX gridEX, int index, Image imageNone, ListBox lb)
        {
            lb.DrawItem += new DrawItemEventHandler(this.ImageListBox_DrawItem);
            lb.DrawMode = DrawMode.OwnerDrawFixed;
            // Pads each row 4 pixels beyond the font height.
            lb.ItemHeight = (int)lb.Font.GetHeight() + 4;
            int selectedIndex = -1;
            none = imageNone;
            imageList = gridEX.GetImageList();
           
            lb.DisplayMember = "Description";
            // None
            if (imageNone != null)
                lb.Items.Add(new GridEXValueListItem(-2, Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageNone)));
            // Unchecked
            lb.Items.Add(new GridEXValueListItem(-1, Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageUnchecked)));
            if (imageList != null)
            {
                for (int i = 0; i < imageList.Images.Count; i++)
                {
                    // The caption is the localized prefix, then the index, then "]"; for i = 3 it
                    // ends in "3]".
                    lb.Items.Add(new GridEXValueListItem(i, Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageIndex) + i + "]"));
                    if (i == index)
                        selectedIndex = lb.Items.Count - 1;
                }
            }
            if (selectedIndex == -1)
            {
                // Row 0 is None when imageNone is given, and Unchecked when it is not.
                lb.SelectedIndex = (index == -1 && imageNone != null) ? 1 : 0;
            }
            else
            {
                lb.SelectedIndex = selectedIndex;
            }
            

            // This hides the border.
            lb.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }

        /// <summary>
        /// Returns value unchanged when the context, instance, provider or editor service is
        /// missing. Throws InvalidOperationException when the owner is not a column, table, column
        /// set or grid.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
        {
            if (context != null && context.Instance != null && provider != null)
            {
                this._editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (this._editorService != null)
                {
                    GridEX gridEX = null;
                    object instance = context.Instance;
                    // A custom type descriptor can wrap the real object, so GetPropertyOwner is
                    // asked for the object that actually holds the property.
                    if (context.Instance is ICustomTypeDescriptor)
                        instance = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
                    if (instance is GridEXColumn)
                        gridEX = ((GridEXColumn)instance).GridEX;
                    else if (instance is GridEXTable)
                        gridEX = ((GridEXTable)instance).GridEX;
                    else if (instance is GridEXColumnSet)
                        gridEX = ((GridEXColumnSet)instance).GetGridEX();
                    else if (instance is GridEX)
                        gridEX = (GridEX)instance;
                    else
                        throw new InvalidOperationException();

                    ListBox lb = new System.Windows.Forms.ListBox();
                    // Set up initial value list with strings and ListBox to display it.
                    lb.MouseUp += new MouseEventHandler(this.ImageListBox_MouseUp);

                    Image imageNone = null;
                    // Only a property named ImageIndex gets the None entry. Its image comes from
                    // an embedded bitmap, with magenta made transparent.
                    if (context.PropertyDescriptor.Name == "ImageIndex")
                    {
                        Bitmap _imageHeaderContextMenu = new Bitmap(typeof(GridEX), "Design.Images.HeaderContextMenu.bmp");
                        _imageHeaderContextMenu.MakeTransparent(Color.Magenta);
                        imageNone = _imageHeaderContextMenu;
                    }

                    // value must be a boxed int, or this cast throws.
                    this.InitializeValueListBox(gridEX, (int)value, imageNone, lb);

                    // DropDownControl returns only after the drop-down closes, so the next line
                    // reads the final selection. There is always at least the Unchecked row, so a
                    // selection exists; closing without a click returns the row selected at start.
                    this._editorService.DropDownControl(lb);
                    value = ((GridEXValueListItem)lb.SelectedItem).Value;
                    lb.Dispose();
                    if (imageNone != null)
                        imageNone.Dispose();
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the edit style.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            // The drop-down style is offered only when there is an object to edit.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle (context);
        }

        /// <summary>
        /// Any mouse release in the list both picks the row under it and commits, by closing the
        /// drop-down.
        /// </summary>
        private void ImageListBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			if (_editorService != null)
				_editorService.CloseDropDown ();
        }

        /// <summary>
        /// A preview is offered only when the owner leads to a grid; a GridEX itself always
        /// qualifies.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                if (context.Instance is GridEXColumn)
                {
                    if (((GridEXColumn)context.Instance).GridEX != null)
                        return true;
                }
                else if (context.Instance is GridEXTable)
                {
                    if (((GridEXTable)context.Instance).GridEX != null)
                        return true;
                }
                else if (context.Instance is GridEXColumnSet)
                {
                    if (((GridEXColumnSet)context.Instance).GetGridEX() != null)
                        return true;
                }
                else if (context.Instance is GridEX)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws nothing when the owner type is unknown. For indexes -1 and out of range, only the
        /// cleared background is left.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Context != null && e.Context.Instance != null)
            {
                GridEX gridEX = null;
                GridEXColumn column;
                if (e.Context.Instance is GridEXColumn)
                {
                    column = (GridEXColumn)e.Context.Instance;
                    gridEX = column.GridEX;
                }
                else if (e.Context.Instance is GridEXTable)
                {
                    gridEX = ((GridEXTable)e.Context.Instance).GridEX;
                }
                else if (e.Context.Instance is GridEXColumnSet)
                {
                    gridEX = ((GridEXColumnSet)e.Context.Instance).GetGridEX();
                }
                else if (e.Context.Instance is GridEX)
                {
                    gridEX = (GridEX)e.Context.Instance;
                }
                else
                    return;

                // Clear the Paint Area.
                e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                int index = (int)e.Value;
                ImageList imgList = gridEX.GetImageList();
                // The bounds check keeps stale indexes, such as 4 after the list shrinks to three
                // images, from throwing.
                if (imgList != null && index >= 0 && index < imgList.Images.Count)
                    e.Graphics.DrawImage(imgList.Images[index], e.Bounds, 0, 0, imgList.ImageSize.Width, imgList.ImageSize.Height, GraphicsUnit.Pixel);
                if (index == -2)
                {
                    // The None bitmap is loaded for each paint and disposed right after drawing.
                    Bitmap _imageHeaderContextMenu = new Bitmap(typeof(GridEX), "Design.Images.HeaderContextMenu.bmp");
                    _imageHeaderContextMenu.MakeTransparent(Color.Magenta);
                    Image imgNone = _imageHeaderContextMenu;
                    if (imgNone != null)
                        e.Graphics.DrawImage(imgNone, e.Bounds, 0, 0, imgNone.Width, imgNone.Height, GraphicsUnit.Pixel);
                    _imageHeaderContextMenu.Dispose();
                }
            }
        }

        // Provide custom painting for an item in the ListBox.
        private void PaintValueListBoxItem(System.Drawing.Graphics g, Rectangle r, int value, Color foreColor, ImageList imageList)
        {
            // Divide the rectangle into parts for the buttons and the text
            Rectangle buttonRect = new Rectangle(r.Left + 1, r.Top + 1, 18, r.Height - 2);
            buttonRect = Janus.Windows.GridEX.Internal.GraphicsUtilities.EnsureVisible(g, System.Drawing.SystemPens.WindowFrame, buttonRect);
            g.FillRectangle(SystemBrushes.Window, buttonRect);
            string text;
            // -2 draws the none field's top-left 16×16 pixels; -1 draws no image, only its
            // caption.
            if (value == -2)
            {
                g.DrawImage(none, buttonRect, 0, 0, 16, 16, GraphicsUnit.Pixel);
                text = Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageNone);
            }
            else if (value == -1)
            {
                text = Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageUnchecked);
            }
            else
            {
                // value is always a valid index here, because image rows are made only for 0 to
                // Count-1.
                g.DrawImage(imageList.Images[value], buttonRect, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
                text = Management.GridEXLocalize.GetString(Janus.Windows.GridEX.Localization.Layout.ImageIndex) + value + "]";
            }

            if (text.Length > 0)
            {
                // A fixed Verdana 8 font is created and disposed for each item drawn, whatever the
                // list's own font is.
                Font font = new Font("Verdana", 8);
                // The text area starts just right of the image slot and takes the remaining width.
                r = new Rectangle(buttonRect.Right + 1, r.Top, r.Width - buttonRect.Width - 2, r.Height);
                StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                Brush brush = new SolidBrush(foreColor);
                g.DrawString(text, font, brush, r, format);
                brush.Dispose();
                brush = null;
                font.Dispose();
                format.Dispose();
            }
        }

        // Handles the drawing of a ListBoxItem.
        private void ImageListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draw the background of the ListBox control for each item.

            // Draw the current item text based on the current Font
            // and the custom brush settings.

            e.DrawBackground();
            // Index is -1 when there is no item to draw, so only the background is painted.
            if (e.Index != -1)
            {
                // Each row holds a GridEXValueListItem whose Value is the int added by
                // InitializeValueListBox.
                GridEXValueListItem item = (GridEXValueListItem)((ListBox)sender).Items[e.Index];
                int value = (int)item.Value;
                PaintValueListBoxItem(e.Graphics, e.Bounds, value, e.ForeColor, imageList);
            }
        }
    }
}
