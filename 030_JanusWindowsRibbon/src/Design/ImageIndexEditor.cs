/*
 * A design-time property-grid editor for integer image indexes. It finds the ImageList behind the
 * edited object: a GalleryItem uses its parent Gallery, and a command, RibbonTab or
 * RibbonContextualTab uses its Ribbon, with a command's RibbonContextMenu as the fallback.
 * EditValue fills an owner-drawn ListBox with a "(none)" entry for -1 plus one entry per image,
 * shows it as a drop-down, and returns the chosen entry's int. The imageList field hands the found
 * list to the row-drawing handler, and edSvc lets the mouse-up handler close the drop-down.
 * PaintValue repeats the lookup to draw a thumbnail.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.Common;

namespace Janus.Windows.Ribbon.Design
{
  /// <summary>
  /// Provides a drop down combo box of images.
  /// </summary>
  [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
  public class ImageIndexEditor : UITypeEditor
  {
    /// <summary>
    /// Set by EditValue before the drop-down opens, so OnListBoxMouseUp can close it and a click
    /// commits the selection at once.
    /// </summary>
    IWindowsFormsEditorService edSvc = null;
    /// <summary>
    /// Stored by FillListBox for listBoxImageIndexes_DrawItem; when it is null, rows show text and
    /// an empty image cell.
    /// </summary>
    ImageList imageList = null;

    /// <summary>
    /// Initializes a new instance of the ImageIndexEditor class.
    /// </summary>
    public ImageIndexEditor()
    {
    }

    /// <summary>
    /// Each item is a DictionaryEntry whose Key is the display text and whose Value is the int
    /// index. Example: with valueIndex 2 and five images, the selected list position is 3, because
    /// "(none)" takes position 0.
    /// </summary>
    private void FillListBox(ImageList images, int valueIndex, ListBox ed)
    {
      ed.DrawItem += new DrawItemEventHandler(listBoxImageIndexes_DrawItem);
      ed.DrawMode = DrawMode.OwnerDrawFixed;
      // Row height is the font height plus 4 pixels of padding.
      ed.ItemHeight = (int)ed.Font.GetHeight() + 4;
      int selectedIndex = -1;
      imageList = images;

      // Added first so that position 0 always maps to -1, even when images is null.
      ed.Items.Add(new DictionaryEntry("(none)", -1));
      if (images != null)
      {
        for (int i = 0; i < images.Images.Count; i++)
        {
          ed.Items.Add(new DictionaryEntry("Image Index [" + i + "]", i));
          if (i == valueIndex)
          {
            // Uses the list position rather than i because of the "(none)" offset.
            selectedIndex = ed.Items.Count - 1;
          }
        }
      }
      // A valueIndex of -1 or outside the image range leaves "(none)" selected.
      if (selectedIndex == -1)
      {
        ed.SelectedIndex = 0;
      }
      else
      {
        ed.SelectedIndex = selectedIndex;
      }
      ed.BorderStyle = BorderStyle.None;
    }

    /// <summary>
    /// Edits the value.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // Without a context instance or provider, the value comes back unchanged and no drop-down
      // opens.
      if (context!=null && context.Instance!=null && provider!=null)
      {
        edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

        if (edSvc!=null)
        {
          ImageList images = null;
          object obj = null;
          if (context.Instance is ICustomTypeDescriptor)
          {
            // For a custom type descriptor, the property owner is tested instead of the wrapper,
            // so the type checks below see the real object.
            obj = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
          }
          else
          {
            obj = context.Instance;
          }

          if (obj is GalleryItem)
          {
            Gallery gallery = ((GalleryItem)obj).ParentCommand as Gallery;
            if (gallery != null)
            { images = gallery.ImageList; }
          }
          else
          {
            Ribbon ribbon;
            if (obj is CommandBase)
            {
              ribbon = ((CommandBase)obj).Ribbon;
            }
            else if (obj is RibbonTab)
            {
              ribbon = ((RibbonTab)obj).Ribbon;
            }
            else if (obj is RibbonContextualTab)
            {
              ribbon = ((RibbonContextualTab)obj).Ribbon;
            }
            else
            {
              // Objects of any other type get no drop-down and keep their value.
              return value;
            }
            if (ribbon != null)
            { images = ribbon.ImageList; }
            else if (obj is CommandBase)
            {
              CommandBase command = (CommandBase)obj;
              if (command.Ribbon != null)
              {
                images = command.Ribbon.ImageList;
              }
              else if (command.RibbonContextMenu != null)
              {
                images = command.RibbonContextMenu.ImageList;
              }
            }
          }

          ListBox lb = new ListBox();
          lb.MouseUp += new MouseEventHandler(OnListBoxMouseUp);
          // The value must be an int, or this cast throws.
          FillListBox(images, (int)value, lb);
          edSvc.DropDownControl((Control)lb);
          // FillListBox always selects an entry, so SelectedItem holds one when it is read here
          // after the drop-down closes.
          value = ((DictionaryEntry)lb.SelectedItem).Value;
          lb.Dispose();
        }
      }
      return value;
    }

    /// <summary>
    /// Gets the edit style.
    /// </summary>
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        // A drop-down is offered only when there is an instance to edit.
        return UITypeEditorEditStyle.DropDown;
      }
      else
      {
        return base.GetEditStyle(context);
      }
    }

    private void OnListBoxMouseUp(object sender, MouseEventArgs e)
    {
      if (edSvc != null)
        edSvc.CloseDropDown();
    }

    /// <summary>
    /// Gets the paint value supported.
    /// </summary>
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      if (context != null)
      {
        object obj = null;
        if (context.Instance is ICustomTypeDescriptor)
        {
          obj = ((ICustomTypeDescriptor)context.Instance).GetPropertyOwner(context.PropertyDescriptor);
        }
        else
        {
          obj = context.Instance;
        }
        // A thumbnail box is enabled only for these three owner types.
        if (obj is CommandBase ||
            obj is RibbonTab ||
            obj is RibbonContextualTab)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Paints the value.
    /// </summary>
    public override void PaintValue(PaintValueEventArgs e)
    {
      if (e.Context != null && e.Context.Instance != null)
      {
        ImageList images = null;

        object objContext = null;
        if (e.Context.Instance is ICustomTypeDescriptor)
        {
          objContext = ((ICustomTypeDescriptor)e.Context.Instance).GetPropertyOwner(e.Context.PropertyDescriptor);
        }
        else
        {
          objContext = e.Context.Instance;
        }

        // Same image-list lookup as EditValue, but other owner types reach this point with no
        // list.
        if (objContext is GalleryItem)
        {
          Gallery gallery = ((GalleryItem)objContext).ParentCommand as Gallery;
          if (gallery != null)
          { images = gallery.ImageList; }
        }
        else
        {
          Ribbon ribbon = null;
          if (objContext is CommandBase)
          {
            ribbon = ((CommandBase)objContext).Ribbon;
          }
          else if (objContext is RibbonTab)
          {
            ribbon = ((RibbonTab)objContext).Ribbon;
          }
          else if (objContext is RibbonContextualTab)
          {
            ribbon = ((RibbonContextualTab)objContext).Ribbon;
          }
          if (ribbon != null)
          { images = ribbon.ImageList; }
          else if (objContext is CommandBase)
          {
            CommandBase command = (CommandBase)objContext;
            if (command.Ribbon != null)
            {
              images = command.Ribbon.ImageList;
            }
            else if (command.RibbonContextMenu != null)
            {
              images = command.RibbonContextMenu.ImageList;
            }
          }
        }

        // With no list, nothing is painted.
        if (images != null)
        {
          int valueindex = (int)e.Value;
          // Example: with four images, a value of 4 or -1 fails this check and gets a plain
          // window-colored box.
          if (valueindex >= 0 && valueindex < images.Images.Count)
          {
            try
            {
              Image image = images.Images[valueindex];
              e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
              // The Image fetched from the list is disposed right after drawing.
              image.Dispose();
            }
            catch
            {
              // Any exception while fetching or drawing falls back to a blank box.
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

    private void listBoxImageIndexes_DrawItem(object sender, DrawItemEventArgs e)
    {
      e.DrawBackground();
      // Background is drawn even for index -1; only rows with a real index get content.
      if (e.Index != -1)
      {
        DictionaryEntry entry = (DictionaryEntry)((ListBox)sender).Items[e.Index];
        int indexValue = (int)entry.Value;
        InternalDrawImageIndexesRow(e.Graphics, e.Bounds, indexValue, e.ForeColor, imageList);
      }
    }

    private void InternalDrawImageIndexesRow(Graphics g, Rectangle bounds, int indexValue, Color foreColor, ImageList imageList)
    {
      // An 18-pixel-wide image cell, inset 1 pixel from the row edges.
      Rectangle imageBounds = new Rectangle(bounds.Left + 1, bounds.Top + 1, 18, bounds.Height - 2);
      // The rectangle returned by DrawRectangleCorner becomes the cell that is filled and drawn
      // into.
      imageBounds = RibbonUtilities.DrawRectangleCorner(g, SystemPens.WindowFrame, imageBounds);
      g.FillRectangle(SystemBrushes.Window, imageBounds);
      string indexString = "";
      if (indexValue == -1)
      {
        indexString = "(none)";
      }
      else
      {
        if (imageList != null)
        {
          // The image is scaled from the list's ImageSize into the cell.
          using (Image rowImage = imageList.Images[indexValue])
            g.DrawImage(rowImage, imageBounds, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
        }
        indexString = "Image Index [" + indexValue + "]";
      }
      // indexString is never empty at this point, so text is always drawn.
      if (indexString.Length > 0)
      {
        Font font = new Font("Arial", 8);
        // Text fills the width to the right of the image cell.
        Rectangle textBounds = new Rectangle(imageBounds.Right + 1, bounds.Top, bounds.Width - imageBounds.Width - 2, bounds.Height);

        StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
        format.Alignment = StringAlignment.Near;
        format.LineAlignment = StringAlignment.Center;

        Brush brush = new SolidBrush(foreColor);
        g.DrawString(indexString, font, brush, textBounds, format);
        brush.Dispose();
        brush = null;
        font.Dispose();
        format.Dispose();
      }
    }
  }
}
