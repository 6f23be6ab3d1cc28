/*
 * Offers a design-time drop-down for picking one of a UIPanel's inner container frames, or none.
 * EditValue gets the editor service, LoadItems fills a ListBox with SelectedItem entries that pair
 * each frame with its label, and the service shows the list. A mouse-up on the list closes the
 * drop-down, and the selected entry's object becomes the new value. The service is kept in a field
 * because the click handler needs it to close the drop-down.
 */
using System;
using System.Web.UI;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Janus.Web.UI.Dock;


namespace Janus.Web.UI.Design
{
	/// <summary>
	/// Pairs an entry's value with its label; ToString returns the label, so the ListBox displays
	/// it.
	/// </summary>
	internal class SelectedItem
	{
		#region Fields
		object item;
		string choice;

		internal SelectedItem(object obj,string name) { item = obj; choice = name; }

		public object Item
		{
			get { return item; }
			set { item = value; }
		}

		public string Text
		{
			get { return choice; }
			set { choice = value; }
		}

		public override string ToString() { return Text; }
		#endregion
	}

	[EditorBrowsable(EditorBrowsableState.Advanced), Browsable(false)]
    public class ContainerFrameEditor : UITypeEditor
    {
		public ContainerFrameEditor():base()
		{}

		IWindowsFormsEditorService edSvc;

		void LoadItems(UIPanel selectedPanel, UIInnerContainerFrame selectedFrame, ListBox list, bool multiple)
		{
			int selectedIndex = -1;
			
			if (selectedPanel != null)
			{
				foreach (UIInnerContainerFrame frame in selectedPanel.InnerContainerFrames)
				{
					int index = frame.Index;
					if (index == -1)
					{
						index = selectedPanel.InnerContainerFrames.IndexOf(frame);
					}
					// The label has the form "<index>key>": index 2 and key Left give "<2>Left>",
					// the shape ContainerFrameConverter writes and parses. An Index of -1 is
					// replaced by the frame's position in the collection.
					list.Items.Add(new SelectedItem(frame, "<" + index.ToString() + ">" + frame.Key + ">"));
					if (frame == selectedFrame)
						selectedIndex = list.Items.Count - 1;
				}
			}

			if (multiple) 
			{
				list.Items.Add(new SelectedItem(null,"(none)"));
			}

			// The current frame's entry is selected when it is found, otherwise the "(none)"
			// entry; a null panel leaves only "(none)".
			if (selectedIndex == -1) 
			{
				if (multiple) 
				{
					list.SelectedIndex = list.Items.Count - 1;
				}
			}
			else 
			{
				list.SelectedIndex = selectedIndex;
			}

            list.BorderStyle = BorderStyle.None;
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
			if (context != null && context.Instance != null && provider != null)
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (edSvc != null)
				{
					bool multiple = true;
					UIPanel parentControl = (UIPanel)context.Instance;
					// Create an instance of the ListBox.
					ListBox lb = new ListBox();
					lb.MouseUp += new MouseEventHandler(control_Click);
					// Add items to the ListBox.
					LoadItems(parentControl,(UIInnerContainerFrame)value, lb, multiple);

					// Display a drop-down control.
					edSvc.DropDownControl(lb);

					// The "(none)" entry holds a null Item, so choosing it clears the value.
					if (lb.SelectedIndex == -1) 
					{
						value = null;
					}
					else 
					{
						value = ((SelectedItem)lb.SelectedItem).Item;
					}
				}
			}

            // Return the new value.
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
		 
		void control_Click(object sender, MouseEventArgs e)
		{
			if (edSvc != null) 
			{
				edSvc.CloseDropDown();
			}
		}
	}
}
