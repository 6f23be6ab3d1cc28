/*
 * Implements a drop-down property editor for choosing an index into a ButtonBar's LargeImageList.
 * EditValue finds the ButtonBar from the edited ButtonBarItem or ButtonBar and builds a fresh
 * owner-drawn ListBox through AddList. The list holds a "(none)" row carrying -1, followed by one
 * row per image, and the editor service shows it. A mouse-up closes the drop-down, and the
 * selected row's index becomes the new value. The service and image list sit in fields because the
 * OnMouseUp and OnDrawItem handlers only receive the sender.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Janus.Windows.ButtonBar.Design
{
	[Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class LargeImageIndexEditor : UITypeEditor
	{
		/// <summary>
		/// Replaced on every EditValue call; OnMouseUp uses it to close the open drop-down.
		/// </summary>
		private IWindowsFormsEditorService editor = null;
		/// <summary>
		/// The LargeImageList captured by the last AddList call, read by OnDrawItem to draw
		/// thumbnails while the list is open.
		/// </summary>
		private ImageList imageListCopy = null;
				 
		/// <summary>
		/// Rows are offset by one from image indices because row 0 is "(none)". With
		/// currentImageIndex 2, image 2 is added as row 3 and that row is selected. The value -1,
		/// or an index past the end of the list, selects row 0.
		/// </summary>
		private void AddList(ButtonBar buttonBar, int currentImageIndex, ListBox listBox)
		{
			listBox.DrawItem += new DrawItemEventHandler(OnDrawItem);
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			// Each row is the font height plus 4 pixels, leaving room around the thumbnail box and
			// label drawn by DrawImageInRect.
			listBox.ItemHeight = (int) listBox.Font.GetHeight() + 4;
			
			int selectIndex = -1;
			imageListCopy = buttonBar.LargeImageList;
			listBox.Items.Add(new ObjectName(-1, "(none)"));
			
			if (imageListCopy != null)
			{
				for (int i=0; i<imageListCopy.Images.Count; i++)
				{
					listBox.Items.Add(new ObjectName(i, "Image @" + i));
					if (i == currentImageIndex) 
					{ 
						selectIndex = listBox.Items.Count - 1; 
					}
				}
			}
			
			if (selectIndex == -1) 
			{ 
				listBox.SelectedIndex = 0; 
			} 
			else 
			{ 
				listBox.SelectedIndex = selectIndex; 
			}
			
			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None; 
		}
		
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{		
			if (context != null && context.Instance != null && provider != null)
			{
				editor = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
				
				if (editor != null)
				{
					// Show a list box with the imagelist items.
					ButtonBar buttonBar = null;
					
					if (context.Instance is ButtonBarItem)
					{
						buttonBar = ((ButtonBarItem) context.Instance).ButtonBar;
					}
					else if (context.Instance is ButtonBar)
					{
						buttonBar = (ButtonBar) context.Instance;
					}
					else
					{
						// Any other owner type has no ButtonBar to supply the image list, so
						// editing is refused.
						throw new System.InvalidOperationException();
					}
						
					ListBox list = new ListBox();
					list.MouseUp += new MouseEventHandler(this.OnMouseUp);
					// The current value must be a boxed int for this cast.
					this.AddList(buttonBar, (int) value, list);
					// DropDownControl blocks until the drop-down closes, so the selection is read
					// only after the user has finished.
					editor.DropDownControl(list);
					// Dismissing without a click returns whichever row is selected, which is the
					// preselected current value unless the user moved it.
					value = ((ObjectName) list.SelectedItem).Object;
					list.Dispose();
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
		
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			//Close the drop down when item selected.
			if (editor != null)
			{
				editor.CloseDropDown();
			}
		}		
				
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			// Painting is offered only for a ButtonBarItem already attached to a ButtonBar, since
			// the image comes from that bar's list.
			if (context != null && context.Instance is ButtonBarItem && ((ButtonBarItem) context.Instance).ButtonBar != null)
			{
				return true;
			}
			return false;
		}
		
		public override void PaintValue (PaintValueEventArgs e)
		{
			if (e.Context != null && e.Context.Instance != null)
			{
				ButtonBar buttonBar = null;
				
				if (e.Context.Instance is ButtonBarItem)
				{
					buttonBar = ((ButtonBarItem) e.Context.Instance).ButtonBar;
				}
				else // default.
				{
					return;
				}
				
				if (buttonBar != null)
				{
					// -1 means no image, and the cell is left blank.
					int imageIndex = (int) e.Value;
					if (imageIndex != -1 && buttonBar.LargeImageList != null)
					{
						try
						{
							// An index past the end of the list throws from the indexer, and the
							// catch blanks the cell.
							Image image = buttonBar.LargeImageList.Images[imageIndex];
							e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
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
		
		/// <summary>
		/// Draws one list row: a thumbnail box 18 pixels wide, inset 1 pixel from the row's left
		/// and top, then the label in the remaining width.
		/// </summary>
		private void DrawImageInRect(Graphics e, Rectangle r, int imageIndex, Color textColor, ImageList imageList)
		{
			Rectangle r1 = new Rectangle((r.Left + 1), (r.Top + 1), 18, r.Height - 2);
			
			// Draw Border.
			r1 = HelperFunctions.DrawBorders(e, SystemPens.WindowFrame, r1);
			
			// Clear the background around the rectangle.
			e.FillRectangle(SystemBrushes.Window, r1);
			
			string s = "";
			
			// Draw the ImageIndex.
			if (imageIndex == -1)
			{
				s = "(none)";
			}
			else
			{
				if (imageList != null)
				{
					// Scales the image from the list's ImageSize into the bordered box.
					e.DrawImage(imageList.Images[imageIndex], r1, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
				}
				s = "Image @" + imageIndex;
			}
			
			// Draw the Index Name.
			if (s.Length > 0)
			{
				Font f = new Font("Tahoma", 8F);
				// The label area starts 1 pixel right of the box and spans the row width minus the
				// box width and 2 pixels.
				r1 = new Rectangle((r1.Right + 1), r.Top, r.Width - r1.Width - 2, r.Height);
				// NoWrap with centred line alignment keeps each label on one vertically centred
				// line.
				StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
				format.Alignment = StringAlignment.Near;
				format.LineAlignment = StringAlignment.Center;
				Brush brush = new SolidBrush(textColor);
				e.DrawString(s, f, brush, r1, format);
				// The font, brush and format are created for each row and released here.
				brush.Dispose();
				brush = null;
				f.Dispose();
				format.Dispose();
			}
		}
		
		/// <summary>
		/// DrawBackground paints the selection highlight first, and e.ForeColor is passed on so the
		/// label contrasts with it.
		/// </summary>
		private void OnDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();

			// Index is -1 when the list has no item to draw, so only the background is painted.
			if (e.Index != -1)
			{
				ObjectName item = (ObjectName) ((ListBox) sender).Items[e.Index];
				int imageIndex = (int) item.Object;
				
				this.DrawImageInRect(e.Graphics, e.Bounds, imageIndex, e.ForeColor, imageListCopy);	
			}
		}
	}
}
