/*
 * Drop-down editor for a string image key on an ExplorerBar, a group or an item. It mirrors the
 * index editor, but each row shows and stores a key of the bar's ImageList. EditValue resolves the
 * owning bar and fills an owner-drawn ListBox through FillListBox. It then shows the list with the
 * editor service and returns the selected row's key. The ImageList kept by FillListBox is read by
 * ListBox_DrawItem while painting rows. The editor service kept by EditValue lets ListBox_MouseUp
 * close the drop-down. PaintValue looks the current key up in the bar's ImageList to draw the grid
 * preview.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.ExplorerBar.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ImageKeyEditor : UITypeEditor
	{
		/// <summary>
		/// Kept from EditValue so ListBox_MouseUp can close the drop-down.
		/// </summary>
		private IWindowsFormsEditorService editorService;
		/// <summary>
		/// Filled by FillListBox for ListBox_DrawItem to draw the row images.
		/// </summary>
		private ImageList imageList;
		public ImageKeyEditor()
		{
		}
		private void FillListBox(ExplorerBar explorerBar, string imageKey, ListBox listBox)
		{
			listBox.DrawItem += new DrawItemEventHandler(this.ListBox_DrawItem);
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			// Row height is the font height, truncated, plus 4 pixels.
			listBox.ItemHeight = (int) listBox.Font.GetHeight() + 4;
			
			int num = -1;
			this.imageList = explorerBar.ImageList;
			// The "(none)" row stores an empty string, so choosing it sets the value to "".
			listBox.Items.Add(new ObjectName("", "(none)"));
			if (this.imageList != null)
			{
				for (int i = 0; i < this.imageList.Images.Count; i++)
				{
					// Each row uses the image's key both as its label and as the value it returns.
					string key = this.imageList.Images.Keys[i];
					listBox.Items.Add(new ObjectName(key, key));
					// String == compares by value; if several images share the key, num ends on
					// the last matching row.
					if (key == imageKey)
					{
						num = listBox.Items.Count - 1;
					}
				}
			}
			// With no match, for example a null value or a key no longer in the list, row 0,
			// "(none)", is selected.
			if (num == -1)
			{
				listBox.SelectedIndex = 0;
			}
			else
			{
				listBox.SelectedIndex = num;
			}
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				this.editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				if (this.editorService != null)
				{
					ExplorerBar explorerBar = null;
					if (context.Instance is ExplorerBarGroup)
					{
						explorerBar = ((ExplorerBarGroup) context.Instance).ExplorerBar;
					}
					else if (context.Instance is ExplorerBarItem)
					{
						explorerBar = ((ExplorerBarItem) context.Instance).ExplorerBar;
					}
					else
					{
						// Only groups, items and the bar itself can supply an ExplorerBar;
						// anything else is rejected.
						if (!(context.Instance is ExplorerBar))
						{
							throw new InvalidOperationException();
						}
						explorerBar = (ExplorerBar) context.Instance;
					}
					ListBox listBox = new ListBox();
					listBox.MouseUp += new MouseEventHandler(this.ListBox_MouseUp);
					this.FillListBox(explorerBar, (string) value, listBox);
					// Blocks until the drop-down closes on a click or by the editor service.
					this.editorService.DropDownControl(listBox);
					// Example: a value of "logo" absent from the list leaves row 0 selected, so
					// closing returns "" rather than "logo".
					value = ((ObjectName) listBox.SelectedItem).Object;
					listBox.Dispose();
				}
			}
			return value;
		}
		
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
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
		/// <summary>
		/// A preview is shown only when a bar, and so possibly an ImageList, can be reached.
		/// </summary>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			if (context != null)
			{
				if (context.Instance is ExplorerBarItem)
				{
					if (((ExplorerBarItem) context.Instance).ExplorerBar != null)
					{
						return true;
					}
				}
				else if (context.Instance is ExplorerBarGroup)
				{
					if (((ExplorerBarGroup) context.Instance).ExplorerBar != null)
					{
						return true;
					}
				}
				else if (context.Instance is ExplorerBar)
				{
					return true;
				}
			}
			return false;
		}
		public override void PaintValue(PaintValueEventArgs e)
		{
			if ((e.Context != null) && (e.Context.Instance != null))
			{
				ExplorerBar explorerBar = null;
				if (e.Context.Instance is ExplorerBarItem)
				{
					explorerBar = ((ExplorerBarItem) e.Context.Instance).ExplorerBar;
				}
				else if (e.Context.Instance is ExplorerBarGroup)
				{
					explorerBar = ((ExplorerBarGroup) e.Context.Instance).ExplorerBar;
				}
				else if (e.Context.Instance is ExplorerBar)
				{
					explorerBar = (ExplorerBar) e.Context.Instance;
				}
				else
				{
					// Other instance types are left unpainted.
					return;
				}
				if (explorerBar != null)
				{
					string text = (string) e.Value;
					// A null or empty key, or a bar without an image list, paints a blank preview.
					if ((text != null) && (text.Length > 0) && (explorerBar.ImageList != null))
					{
						try
						{
							Image image = explorerBar.ImageList.Images[text];
							e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
							image.Dispose();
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
		private void DrawImageItem(Graphics g, Rectangle r, string imageKey, Color color, ImageList il)
		{
			Rectangle rect;
			// An 18-pixel-wide box inset 1 pixel inside the row; the rectangle DrawBorder returns
			// is used after that.
			rect = new Rectangle(r.Left + 1, r.Top + 1, 18, (r.Height - 2));
			rect = HelperFunctions.DrawBorder(g, SystemPens.WindowFrame, rect);
			g.FillRectangle(SystemBrushes.Window, rect);
			
			string text = "";
			// Both null and empty keys mean no image, matching the "" stored in the "(none)" row.
			if (imageKey == null || imageKey == "")
			{
				text = "(none)";
			}
			else
			{
				if (il != null)
				{
					using (Image image = il.Images[imageKey])
					{
						// Scales the source, taken at the list's ImageSize, into the small box.
						g.DrawImage(image, rect, 0, 0, il.ImageSize.Width, il.ImageSize.Height, GraphicsUnit.Pixel);
					}
				}
				// The label is the key itself, matching the row text FillListBox set.
				text = imageKey;
			}
			if (text.Length > 0)
			{
				Font font = new Font("Tahoma", 8);
				// Text fills the row to the right of the image box, less 2 pixels.
				rect = new Rectangle((rect.Right + 1), r.Top, (r.Width - rect.Width - 2), r.Height);
				StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
				// With HotkeyPrefix.Show, an ampersand in a key is not drawn; it underlines the
				// next character instead.
				stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				stringFormat.Alignment = StringAlignment.Near;
				stringFormat.LineAlignment = StringAlignment.Center;
				Brush brush = new SolidBrush(color);
				g.DrawString(text, font, brush, rect, stringFormat);
				brush.Dispose();
				brush = null;
				font.Dispose();
				stringFormat.Dispose();
			}
		}
		private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			// With no item index, only the background is drawn.
			if (e.Index != -1)
			{
				ObjectName objectName = (ObjectName) ((ListBox) sender).Items[e.Index];
				// Row objects are keys, with "" for "(none)".
				string imageKey = (string) objectName.Object;
				this.DrawImageItem(e.Graphics, e.Bounds, imageKey, e.ForeColor, this.imageList);
			}
		}
	}
}
