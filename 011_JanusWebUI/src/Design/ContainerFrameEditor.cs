/*
 * Gives the property grid a drop-down list for choosing one of a panel's inner container frames,
 * and converts such a frame to and from text. EditValue gets the host's drop-down service and has
 * FillListbox build a ListBox of ContainerFrameListItem entries: one per frame, plus a trailing entry that
 * wraps null. It shows the list and returns the Value of whatever entry is selected when the
 * drop-down closes; a mouse-up in the list closes it. The editorService field is set during
 * EditValue and read by the mouse-up handler, so closing only works while an edit is open.
 * ContainerFrameConverter writes a frame as text holding its Index and Key, and with a panel as
 * context it parses the index back out to look the frame up again.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;

using Janus.Web.UI.Dock;
using System.Web.UI.Design;

namespace Janus.Web.UI.Design
{
	#region ContainerFrameEditor class

	/// <summary>
	/// Provides a <see cref="UITypeEditor"/> ComboBox drop-down for a <see cref="UIInnerContainerFrame"/> object.
	/// </summary>
	/// <remarks>
	/// For more information on how to create a custom UITypeEditor control in Visual Studio .NET, 
	/// please refer to http://msdn.microsoft.com/library/default.asp?url=/library/en-us/dndotnet/html/moreuitypeed.asp
	/// </remarks>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class ContainerFrameEditor : UITypeEditor
	{
		#region Private fields

		// The editorService can be used to show the control that will contain our list
		IWindowsFormsEditorService editorService = null;

		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new ContainerFrameEditor instance.
		/// </summary>
		public ContainerFrameEditor()
		{
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Adds one ContainerFrameListItem per frame of the panel in collection order, then optionally a final
		/// entry whose value is null, and selects the entry whose frame is defaultFrame. Matching
		/// is by reference, so a different object with the same key is not selected. When nothing
		/// matches and the null entry exists, the null entry is selected; with no match and no null
		/// entry the list has no selection, which EditValue turns into a null result. A null panel
		/// gives a list holding only the null entry, if it was requested.
		/// </summary>
		private void FillListbox(UIPanel panel, UIInnerContainerFrame defaultFrame, ListBox list, bool addDefaultFrame)
		{
			//we will store the index of the default frame
			int selectedIndex = -1;

			// fill the listbox with configured container frames
			if (panel != null)
			{
				foreach (UIInnerContainerFrame containerFrame in panel.InnerContainerFrames)
				{
					// get item index (value is the same as container.Index, but make sure, since we also use temporary Index)
					int index = containerFrame.Index;
					// A frame reports -1 as Index when it has no index of its own, and GetIndex
					// then supplies the number shown in the label, so the label never shows -1.
					if (index == -1)
					{
						// this will retrieve the temporary index
						index = panel.InnerContainerFrames.IndexOf(containerFrame);
					}

					// create list item
					list.Items.Add(new ContainerFrameListItem(containerFrame, string.Format("{0}{1}{2}{3}{4}", StringHelper.Decrypt("ᓄ"), index, StringHelper.Decrypt("ᓆᒉᒖᒉ"), containerFrame.Key, StringHelper.Decrypt("ᒐ"))));

					//see whether or not this was the default frame
					if (containerFrame == defaultFrame)
					{
						//store the selected index
						selectedIndex = list.Items.Count - 1;
					}
				}
			}

			// add none option?
			if (addDefaultFrame)
			{
				//add the item
				list.Items.Add(new ContainerFrameListItem(null, StringHelper.Decrypt("ᒑᓗᓘᓗᓎᒒ")));
			}

			//see whether or no there was a specified default
			if (selectedIndex == -1)
			{
				// The fallback to the null entry applies only when that entry was added; otherwise
				// the list stays unselected.
				if (addDefaultFrame)
				{
					//default to the default
					list.SelectedIndex = list.Items.Count - 1;
				}
			}
			else
			{
				//set the selected index to the default
				list.SelectedIndex = selectedIndex;
			}

			// some design work
			list.BorderStyle = BorderStyle.None;
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gets or sets editor value. In our case we will pass ContainerFrame item.
		/// </summary>
		/// <param name="context">Context instance.</param>
		/// <param name="provider">Provider.</param>
		/// <param name="value">Value instance.</param>
		/// <returns>Edited value</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// we need service in order to show our listbox control
			if ((context != null)
					&& (context.Instance != null)
					&& (provider != null))
			{
				// The service is kept in a field so OnMouseUpOnListbox can close the drop-down; if
				// the host supplies none, the incoming value is returned unchanged.
				this.editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

				if (editorService != null)
				{
					// really, this doesn't do anything at the moment
					bool addInnerFrameItem = true;

					// get configured frames
					UIPanel panel = context.Instance as UIPanel;

					// create new list
					ListBox list = new ListBox();
					// Closing on mouse-up lets one click both pick an entry and end the edit.
					list.MouseUp += new MouseEventHandler(this.OnMouseUpOnListbox);

					// fill the list
					this.FillListbox(panel, (UIInnerContainerFrame)value, list, addInnerFrameItem);

					// show this model stuff
					editorService.DropDownControl(list);

					// DropDownControl returns only after the drop-down closes, so this reads the
					// final choice; no selection maps to null, the same result as picking the
					// trailing null entry.
					if (list.SelectedIndex == -1)
					{
						value = null;
					}
					else
					{
						// selected
						value = ((ContainerFrameListItem)list.SelectedItem).Value;
					}
				}
			}

			// return value
			return value;
		}

		/// <summary>
		/// Gets editor style.
		/// </summary>
		/// <param name="context">Context instance.</param>
		/// <returns>Edit style used by the UITypeEditor.EditValue method.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without an instance there is no panel whose frames could be listed, so the base
			// editor style is used and no drop-down is offered.
			if ((context != null) && (context.Instance != null))
			{
				// we need dropdown picklist
				return UITypeEditorEditStyle.DropDown;
			}

			return base.GetEditStyle(context);
		}

		#endregion

		#region Listbox Event Handlers

		/// <summary>
		/// A click anywhere in the list ends the edit; when no service has been obtained there is
		/// no drop-down to close.
		/// </summary>
		private void OnMouseUpOnListbox(object sender, MouseEventArgs e)
		{
			if (this.editorService != null)
			{
				//close the drop down
				editorService.CloseDropDown();
			}
		}

		#endregion
	}

	#endregion

	#region ContainerFrameConverter class

	/// <summary>
	/// Converter base which allows conversion of <see cref="UIInnerContainerFrame"/> to a string.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class ContainerFrameConverter : TypeConverter
	{
		/// <summary>
		/// Creates a new ContainerFrameConverter instance.
		/// </summary>
		public ContainerFrameConverter()
		{
		}

		/// <summary>
		/// Determines if the converter can convert an object to a different type.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			// we can convert from ContainerFrame to string
			if (type == typeof(System.String))
			{
				// Only string output is handled here; other target types go to the base converter.
				return true;
			}

			return base.CanConvertTo(context, type);
		}

		/// <summary>
		/// Convert ContainerFrame object to the string output.
		/// </summary>
		/// <param name="context">Design context.</param>
		/// <param name="culture">Input culture info.</param>
		/// <param name="value">Input value.</param>
		/// <param name="destinationType">Output destination type.</param>
		/// <returns>String representation of ContainerFrame object instance.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// A null frame is written as the same encoded literal that labels the null entry in
			// the drop-down list.
			if (value == null)
			{
				// NONE
				return StringHelper.Decrypt("ᒑᓗᓘᓗᓎᒒ");
			}

			UIInnerContainerFrame cf = (UIInnerContainerFrame)value;
            // The text is the frame's Index and Key placed between encoded literals; ConvertFrom
            // finds the literal before the index and the first character of the literal after it
            // to cut the number back out.
            return String.Concat(StringHelper.Decrypt("ᓄ"), cf.Index, StringHelper.Decrypt("ᓆᒉᒖᒉᒐ"), cf.Key, StringHelper.Decrypt("ᒐ")); // $NON-NLS-1$,$NON-NLS-2$
		}

		/// <summary>
		/// Determines if the converter can convert string to ContainerFrame object.
		/// </summary>
		/// <param name="context">Context instance.</param>
		/// <param name="type">Input data type.</param>
		/// <returns>True or false whether or not we can convert the specified data type.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if (type == typeof(System.String))
			{
				return true;
			}

			return base.CanConvertFrom(context, type);
		}

		/// <summary>
		/// Convert string to ContainerFrame object. Used at the designer time to convert
		/// string representation of the frame back to ContainerFrame instance.
		/// </summary>
		/// <param name="context">Designer context.</param>
		/// <param name="culture">Culture informatin.</param>
		/// <param name="value">string value to be converted from.</param>
		/// <returns>ContainerFrame object resulting output of the conversion.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			// Null input and a missing instance both give null rather than an exception.
			if (value == null)
			{
				return null;
			}

			if (context.Instance == null)
			{
				return null;
			}

			// Both marker positions must be found; text lacking either one, which includes the
			// text written for a null frame, converts to null.
			int tickIndex = -1;
			int tickKey = -1;

			string s = (string)value;
			tickIndex = s.IndexOf(StringHelper.Decrypt("ᓄ")); // $NON-NLS-1$
			tickKey = s.IndexOf(StringHelper.Decrypt("ᓆ")); // $NON-NLS-1$

			if (
				(tickIndex == -1)
				|| (tickKey == -1))
			{
				return null;
			}

			UIInnerContainerFrame cf = null;
			int index = -1;
			TypeConverter integerConverter = TypeDescriptor.GetConverter(typeof(int));

			// Only a panel instance can resolve the number, so any other instance gives null. The
			// text between the markers is parsed with the culture-aware int converter and used as
			// a position in InnerContainerFrames, so the result is whichever frame currently sits
			// at that position; parse errors are not caught here.
			if (context.Instance is UIPanel)
			{
                index = (int)integerConverter.ConvertFromString(context, culture, s.Substring(tickIndex + 1, tickKey - tickIndex)); // $NON-NLS-1$
				cf = ((UIPanel)context.Instance).InnerContainerFrames[index];
			}

			return cf;
		}
	}

	#endregion
}
