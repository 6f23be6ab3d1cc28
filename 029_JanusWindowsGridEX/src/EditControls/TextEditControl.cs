using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The text and combo editor of a grid cell: it edits the cell's text and, when the column has a value
	/// list, shows the list's items in a drop-down (ValueListDropDown) and holds the value of the chosen or typed item.
	/// </summary>
	internal class TextEditControl : EditControlBase
	{
		private GridEXValueListItemCollection valueList;
		private ValueListDropDown list;
		private object currentValue;
		private bool autoComplete = true;
		private bool updatingText;
		private bool settingValue;
		private EventHandler itemChanged;

		internal TextEditControl()
		{
		}

		#region Settings

		internal GridEXValueListItemCollection e()
		{
			return this.valueList;
		}

		/// <summary>
		/// Sets the value list whose items the editor offers (null for a plain text editor). The editor keeps its
		/// text box either way (the cell's drop-down button is the cell's own item).
		/// </summary>
		// The editor keeps its text box with or without a list (EditControlBase's DropDownButtonVisible is whether the
		// text area shows: off, a text cell's editor had no text box to type in).
		internal void SetValueList(GridEXValueListItemCollection valueList)
		{
			this.valueList = valueList;
		}

		/// <summary>
		/// Sets whether typed text is completed from the value list.
		/// </summary>
		internal new void SetAutoComplete(bool autoComplete)
		{
			this.autoComplete = autoComplete;
		}

		/// <summary>
		/// Sets the font of the drop-down list.
		/// </summary>
		internal void SetListFont(Font font)
		{
			this.List.Font = font;
		}

		internal void a(EventHandler handler)
		{
			this.itemChanged = (EventHandler)Delegate.Combine(this.itemChanged, handler);
		}

		internal void b(EventHandler handler)
		{
			this.itemChanged = (EventHandler)Delegate.Remove(this.itemChanged, handler);
		}

		private void OnItemChanged(EventArgs e)
		{
			if (this.itemChanged != null)
				this.itemChanged(this, e);
		}

		private ValueListDropDown List
		{
			get
			{
				if (this.list == null)
					this.list = new ValueListDropDown();
				return this.list;
			}
		}

		#endregion

		#region Value

		private bool ReplacesValues
		{
			get { return this.valueList != null && this.valueList.ReplaceValues; }
		}

		/// <summary>
		/// Gets or sets the value: the value of the item whose text is shown, or the text itself.
		/// </summary>
		internal object Value
		{
			get { return this.currentValue; }
			set
			{
				if (JNSCK.CompareValues(value, this.currentValue, null, false) == 0 && !(value == null ^ this.currentValue == null))
					return;
				this.currentValue = value;
				this.UpdateText();
				if (!this.settingValue)
				{
					this.OnChange(EventArgs.Empty);
					this.OnItemChanged(EventArgs.Empty);
				}
			}
		}

		internal new object i()
		{
			return this.Value;
		}

		internal void a(object value)
		{
			this.Value = value;
		}

		/// <summary>
		/// Sets the value an edit starts with, raising no change.
		/// </summary>
		internal void SetInitialValue(object value)
		{
			this.settingValue = true;
			try
			{
				this.currentValue = null;
				this.Value = value;
			}
			finally
			{
				this.settingValue = false;
			}
		}

		private void UpdateText()
		{
			this.updatingText = true;
			try
			{
				GridEXValueListItem item = this.ReplacesValues ? this.valueList[this.currentValue] : null;
				if (item != null)
				{
					this.Text = item.Text;
					if (this.ShowImage)
						this.Image = item.GetImage(this.ImageList);
				}
				else
				{
					this.Text = JNSCK.IsNull(this.currentValue) ? "" : JNSCK.ToStringOrEmpty(this.currentValue);
				}
			}
			finally
			{
				this.updatingText = false;
			}
		}

		/// <summary>
		/// Takes the value from the text again.
		/// </summary>
		internal void UpdateValueFromText()
		{
			this.ValueFromText(false);
		}

		private void ValueFromText(bool raise)
		{
			object value;
			GridEXValueListItem item = this.ReplacesValues && this.Text.Length > 0 ? this.valueList[this.Text] : null;
			if (item != null)
				value = item.Value;
			else
				value = this.Text.Length == 0 ? null : (object)this.Text;
			if (JNSCK.CompareValues(value, this.currentValue, null, false) != 0 || (value == null ^ this.currentValue == null))
			{
				this.currentValue = value;
				if (raise)
				{
					this.OnChange(EventArgs.Empty);
					this.OnItemChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets whether the typed text is no item of a value list that replaces values.
		/// </summary>
		internal bool IsTextNotInList()
		{
			return this.ReplacesValues && this.Text.Length > 0 && this.valueList[this.Text] == null;
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (this.updatingText)
				return;
			MaskEdit maskEdit = this.textBox as MaskEdit;
			if (maskEdit != null && maskEdit.IsUpdatingText)
				return;
			this.ValueFromText(!this.settingValue);
		}

		protected override void OnKeyPressed(EventArgs e)
		{
			base.OnKeyPressed(e);
			if (!this.autoComplete || this.valueList == null || this.textBox == null)
				return;
			string typed = this.textBox.Text;
			if (typed.Length == 0)
				return;
			GridEXValueListItem item = this.valueList.SearchValueItem(typed);
			if (item != null && item.Text.Length > typed.Length)
			{
				this.Value = item.Value;
				this.SetSelection(item.Text.Length, typed.Length);
			}
		}

		protected override void InternalProcessChar(char keyChar)
		{
			if (this.valueList == null || !char.IsLetterOrDigit(keyChar))
				return;
			string key = keyChar.ToString(JNSCK.CultureInfo);
			int start = this.valueList.IndexOf(this.valueList[this.currentValue]);
			GridEXValueListItem item = this.valueList.SearchValueItem(start, key);
			if (item != null)
				this.Value = item.Value;
		}

		#endregion

		#region Drop-down list

		protected internal override Control GetDropControl()
		{
			return this.valueList == null ? null : this.List;
		}

		protected override void DropListControl(bool setCapture)
		{
			if (this.valueList == null)
				return;
			base.DropListControl(setCapture);
			ValueListDropDown dropList = this.List;
			dropList.SetItems(this.valueList);
			dropList.SetImageList(this.ImageList);
			dropList.SelectItem(this.valueList[this.currentValue]);
			Rectangle bounds = this.E();
			bounds.Location = this.PointToScreen(bounds.Location);
			dropList.ShowDropDown(bounds, this);
			JNSCK.SetCapture(dropList, setCapture);
		}

		protected override void OnDropHide(bool cancel)
		{
			if (this.list != null)
			{
				GridEXValueListItem item = this.list.GetSelectedItem();
				this.list.CloseDropDown(cancel);
				if (!cancel && item != null)
				{
					this.Value = item.Value;
					this.SetSelection(this.Text.Length, 0);
				}
			}
			base.OnDropHide(cancel);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (this.DroppedDown && this.list != null && this.list.RouteKeys(keyData))
				return true;
			return base.ProcessDialogKey(keyData);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.list != null)
			{
				this.list.Dispose();
				this.list = null;
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
