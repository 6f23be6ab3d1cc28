using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel.Com2Interop;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Summary description for ImageIndexEditor.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class ImageIndexEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;
		
		private ImageList imageList = null;
		private Image iconImage = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageIndexEditor">ImageIndexEditor</see> class.
		/// </summary>
		public ImageIndexEditor()
		{
		}

		/// <summary>
		/// The list holds, in order: the optional "(Current task)" entry (-2), "(None)" (-1), and
		/// then one entry for each image index.
		/// </summary>
		private void InitializeListBox(Schedule schedule, Int32 selectedIndex, Image iconImage, ListBox listBox) 
		{
			int selectedListIndex = -1;

			//----------------------
			// Draw the list items
			//----------------------
			listBox.DrawItem += new DrawItemEventHandler(DrawListBoxItem);
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			// Each row is 4 pixels taller than the font height, which leaves room for the framed
			// icon cell.
			listBox.ItemHeight = (int)listBox.Font.GetHeight() + 4;

			// These are stored in fields because DrawListBoxItem needs them later to paint the
			// rows.
			this.iconImage = iconImage;
			this.imageList = schedule.Images;
			listBox.DisplayMember = "Caption";

			if (iconImage != null)
			{
				listBox.Items.Add(new NamedObject(-2, "(Current task)"));
			}
			//------------------------------
			// Add the "none" option
			//------------------------------
			listBox.Items.Add(new NamedObject(-1, "(None)"));	// Empty
			//----------------------
			// Add the items
			//----------------------
			if (imageList != null)
			{
				for (Int32 num1 = 0; num1 < this.imageList.Images.Count; num1++)
				{
					listBox.Items.Add(new NamedObject(num1, "[" + num1 + "]"));
					//------------------------
					// Keep track of the 
					// selected value
					//------------------------
					if (num1 == selectedIndex)
					{
						// The list position differs from the image index by the number of special
						// rows above it: with the "(Current task)" row present, image 0 is at
						// position 2.
						selectedListIndex = listBox.Items.Count - 1;
					}
				}
			}
			//----------------------
			// Select the list item
			//----------------------
			if (selectedListIndex == -1)
			{
				// When no image matches, which includes -1 and -2, the first row is selected; for
				// -2 that is "(Current task)" when it is present.
				listBox.SelectedIndex = 0;
			}
			else
			{
				listBox.SelectedIndex = selectedListIndex;
			}

			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
		}

		/// <summary>
		/// Edits the specified object's value using the editor service provided by the specified provider.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit the value of.</param>
		/// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				// The service is kept in a field so OnMouseUp can close the drop-down.
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (this.editorService != null)
				{
					Schedule schedule = null;
					//--------------------
					// Get the schedule
					//--------------------
					if (context.Instance is Schedule)
					{
						schedule = (Schedule) context.Instance;
					}
					else if (context.Instance is ScheduleAppointmentOwner)
					{
						schedule = ((ScheduleAppointmentOwner)context.Instance).Schedule;
					}
					else if (context.Instance is ScheduleFormatCondition)
					{
						schedule = ((ScheduleFormatCondition)context.Instance).Schedule;
					}
					else
					{
						// Instances of other types cannot supply an image list, so the value is
						// returned unchanged.
						return value;
					}

					//--------------------
					// Create the listbox
					//--------------------
					ListBox listBox = new ListBox();
					// Releasing the mouse on the list closes the drop-down and commits the row
					// that is selected at that moment.
					listBox.MouseUp += new MouseEventHandler(this.OnMouseUp);

					Image iconImage = null;
					
					if (context.PropertyDescriptor.Name == "AppointmentFormattingImageIndex")
					{
						iconImage = ScheduleUtility.MakeTransparent(ResourceFileAccessor.AppointmentFormattingIcon);
					}
					else if (context.PropertyDescriptor.Name == "TaskImageIndex")
					{
						iconImage = ScheduleUtility.MakeTransparent(ResourceFileAccessor.TaskIcon);
					}
					else if (context.PropertyDescriptor.Name == "TaskFormattingImageIndex")
					{
						iconImage = ScheduleUtility.MakeTransparent(ResourceFileAccessor.TaskFormattingIcon);
					}
					InitializeListBox(schedule, (Int32) value, iconImage, listBox);
					//--------------------
					// Show the popup
					//--------------------
					this.editorService.DropDownControl(listBox);
					//--------------------
					// Select the item
					//--------------------
					value = ((NamedObject) listBox.SelectedItem).Object;
				}
			}

			return value;
		}
		
		/// <summary>
		/// Gets the editing style of the Edit method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>The current editor style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
			{
				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle(context);
		}
		
		private void OnMouseUp(object sender, MouseEventArgs e) 
		{
			if (this.editorService != null) 
			{
				this.editorService.CloseDropDown();
			}
		}
		
		/// <summary>
		/// Indicates whether the specified context supports painting a representation of an object's value within that context.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <returns>true if GetPaintValueSupported is implemented; otherwise, false.</returns>
		public override bool GetPaintValueSupported(ITypeDescriptorContext context) 
		{
			if (context != null)
			{
				if (context.Instance is Schedule)
				{
					return true;
				}
				else if (context.Instance is ScheduleFormatCondition)
				{
					return true;
				}
				else if (context.Instance is ScheduleAppointmentOwner)
				{
					return true;
				}	
			}

			return false;
		}
		
		/// <summary>
		/// Paints a representation of the value of an IContext object using the specified System.Drawing.Graphics object within the specified rectangular area.
		/// </summary>
		/// <param name="e">The context for this editor.</param>
		public override void PaintValue(PaintValueEventArgs e)
		{
			if ((e.Context != null) && (e.Context.Instance != null))
			{
				Schedule schedule = null;

				if (e.Context.Instance is Schedule)
				{
					schedule = (Schedule) e.Context.Instance;
				}
				else if (e.Context.Instance is ScheduleAppointmentOwner)
				{
					schedule = ((ScheduleAppointmentOwner)e.Context.Instance).Schedule;
				}
				else if (e.Context.Instance is ScheduleFormatCondition)
				{
					schedule = ((ScheduleFormatCondition)e.Context.Instance).Schedule;
				}

				// The background is cleared before anything is checked, so a missing schedule or
				// an out-of-range index leaves an empty swatch.
				e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			
				Int32 index = (Int32) e.Value;

				if (schedule == null)
				{
					return;
				}

				//----------------
				// Draw the icon
				//----------------
				ImageList imageList = schedule.Images;
				if (imageList != null)
				{
					// Out-of-range indexes are skipped here, and that includes the special values
					// -1 and -2.
					if (index >= 0 && index < imageList.Images.Count)
					{
						e.Graphics.DrawImage(imageList.Images[index], e.Bounds, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
					}

				}

				// -2 paints the built-in icon for the property instead of an image from the list;
				// other property names draw nothing.
				if (index == -2)
				{
					Image image = null;

					if (e.Context.PropertyDescriptor.Name == "AppointmentFormattingImageIndex")
					{
						image = ScheduleUtility.MakeTransparent(ResourceFileAccessor.AppointmentFormattingIcon);
					}
					else if (e.Context.PropertyDescriptor.Name == "TaskImageIndex")
					{
						image = ScheduleUtility.MakeTransparent(ResourceFileAccessor.TaskIcon);
					}
					else if (e.Context.PropertyDescriptor.Name == "TaskFormattingImageIndex")
					{
						image = ScheduleUtility.MakeTransparent(ResourceFileAccessor.TaskFormattingIcon);
					}

					if (image != null)
					{
						e.Graphics.DrawImage(image, e.Bounds, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
					}
				}
			}
		}

		private void PaintListItem(Graphics graphics, Rectangle bounds, Int32 icon, Color foreColor, ImageList imageList)
		{
			// The icon cell is 18 pixels wide and inset by 1 pixel inside the row.
			Rectangle r = new Rectangle(bounds.Left+1, bounds.Top+1, 18, bounds.Height-2);
			// Draw graphics fill
			r = ScheduleUtility.DrawBorder(graphics, SystemPens.WindowFrame, r);
			graphics.FillRectangle(SystemBrushes.Window, r );
			
			// Draw graphics
			String text = "";
			if (icon == -2) 
			{
				// The -2 row is added only when iconImage is non-null, so it is set whenever this
				// row is drawn.
				graphics.DrawImage(iconImage, r, 0, 0, 16, 16, GraphicsUnit.Pixel );
				
				text = "(Current item)";
			}
			else if (icon == -1) 
			{
				text = "(None)";
			}
			else 
			{
				// Index rows are only created for 0 through Count-1, so the index is within the
				// image list here.
				graphics.DrawImage(imageList.Images[icon], r, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
				text = "[" + icon + "]";
			}
			
			// Draw text
			if (text.Length > 0)
			{
				StringFormat sg = new StringFormat(StringFormatFlags.NoWrap);
				sg.Alignment = StringAlignment.Near;
				sg.LineAlignment = StringAlignment.Center;
				
				Font f = new Font("Microsoft Sans Serif", 8);

				// The text fills the rest of the row to the right of the icon cell.
				r = new Rectangle(r.Right + 1, bounds.Top, bounds.Width - r.Width - 2, bounds.Height);
				Brush b = new SolidBrush(foreColor);
				graphics.DrawString(text, f, b, r, sg);
				b.Dispose();
				b = null;
				f.Dispose();
			}
		}

		private void DrawListBoxItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			
			if (e.Index != -1) 
			{
				NamedObject item = (NamedObject) ((ListBox) sender).Items[e.Index];

				Int32 icon = (Int32) item.Object;

				PaintListItem(e.Graphics, e.Bounds, icon, e.ForeColor, imageList);
			}
		}
	}
}
