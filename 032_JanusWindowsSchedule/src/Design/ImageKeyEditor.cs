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
	/// Summary description for ImageKeyEditor.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Advanced),
	Browsable(false)
	]
	public class ImageKeyEditor : UITypeEditor
	{
		private IWindowsFormsEditorService editorService = null;
		private ImageList imageList = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="ImageKeyEditor">ImageKeyEditor</see> class.
		/// </summary>
		public ImageKeyEditor()
		{
		}

		private void InitializeListBox(Schedule schedule, String selectedKey, ListBox listBox) 
		{
			int selectedListIndex = -1;

			//----------------------
			// Draw the list items
			//----------------------
			listBox.DrawItem += new DrawItemEventHandler(DrawListBoxItem);
			listBox.DrawMode = DrawMode.OwnerDrawFixed;
			listBox.ItemHeight = (int)listBox.Font.GetHeight() + 4;

			// Stored for DrawListBoxItem, which paints the rows after this method returns.
			this.imageList = schedule.Images;
			listBox.DisplayMember = "Caption";

			//------------------------------
			// Add the "none" option
			//------------------------------
			listBox.Items.Add(new NamedObject("", "(None)"));	// Empty
			//----------------------
			// Add the items
			//----------------------
			if (imageList != null)
			{
				for (Int32 num1 = 0; num1 < this.imageList.Images.Count; num1++)
				{
					// The key read from Keys is used as both the value and the caption; two images
					// with the same key give two rows with the same value.
					String key = this.imageList.Images.Keys[num1];
					listBox.Items.Add(new NamedObject(key, key));
					//------------------------
					// Keep track of the 
					// selected value
					//------------------------
					if (key == selectedKey)
					{
						selectedListIndex = listBox.Items.Count - 1;
					}
				}
			}
			//----------------------
			// Select the list item
			//----------------------
			if (selectedListIndex == -1)
			{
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
						return value;
					}

					//--------------------
					// Create the listbox
					//--------------------
					ListBox listBox = new ListBox();
					listBox.MouseUp += new MouseEventHandler(this.OnMouseUp);

					InitializeListBox(schedule, (String) value, listBox);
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

				e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
			
				if (schedule != null)
				{
					String key = (String) e.Value;

					//----------------
					// Draw the icon
					//----------------
					ImageList imageList = schedule.Images;
					if (imageList != null)
					{
						// Empty keys, and keys no longer in the list, leave the swatch blank.
						if (!String.IsNullOrEmpty(key) && imageList.Images.ContainsKey(key))
						{
							e.Graphics.DrawImage(imageList.Images[key], e.Bounds, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
						}

					}
				}
			}
		}

		private void PaintListItem(Graphics graphics, Rectangle bounds, String icon, Color foreColor, ImageList imageList)
		{
			Rectangle r = new Rectangle(bounds.Left+1, bounds.Top+1, 18, bounds.Height-2);
			//--------------------
			// Draw graphics fill
			//--------------------
			r = ScheduleUtility.DrawBorder(graphics, SystemPens.WindowFrame, r);
			graphics.FillRectangle(SystemBrushes.Window, r );
			
			// Draw graphics
			String text = "";
			
			if (icon.Length == 0) 
			{
				text = "(None)";
			}
			else 
			{
				if (imageList != null) 
				{
					// A key that is not in the image list still shows its text, but without an
					// icon.
					if (imageList.Images.ContainsKey(icon))
					{
						graphics.DrawImage(imageList.Images[icon], r, 0, 0, imageList.ImageSize.Width, imageList.ImageSize.Height, GraphicsUnit.Pixel);
					}
				}

				text = icon;
			}
			
			// Draw text
			if (text.Length > 0)
			{
				StringFormat sg = new StringFormat(StringFormatFlags.NoWrap);
				sg.Alignment = StringAlignment.Near;
				sg.LineAlignment = StringAlignment.Center;
				
				Font f = new Font("Microsoft Sans Serif", 8);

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

				String icon = (String) item.Object;

				this.PaintListItem(e.Graphics, e.Bounds, icon, e.ForeColor, this.imageList);
			}
		}
	}
}
