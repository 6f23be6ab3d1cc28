using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The editor of a cell that holds several values (a column with MultipleValues): its drop-down lists the
	/// items of the column's value list or drop-down with check boxes and OK and Cancel buttons; the checked
	/// items' values are the cell's value, shown as their texts separated by commas.
	/// </summary>
	internal class MultipleValuesEditControl : EditControlBase
	{
		private const string Separator = ", ";

		private GridEX grid;
		private readonly List<KeyValuePair<object, string>> items = new List<KeyValuePair<object, string>>();
		private object[] values = new object[0];
		private string okText = "OK";
		private string cancelText = "Cancel";
		private bool editableCombo = true;
		private bool updatingText;
		private ToolStripDropDown popup;
		private CheckedListBox list;
		private VisualStyleManager visualStyleManager;
		private string colorScheme = "";

		internal MultipleValuesEditControl()
		{
		}

		/// <summary>
		/// Takes the grid whose cell is edited.
		/// </summary>
		internal void Initialize(GridEX grid)
		{
			this.grid = grid;
		}

		public event EventHandler Change
		{
			add { this.AddChangeHandler(value); }
			remove { this.RemoveChangeHandler(value); }
		}

		public event EventHandler DroppingList
		{
			add { this.AddDropHandler(value); }
			remove { this.RemoveDropHandler(value); }
		}

		public event EditorDropDownHideEventHandler DropDownHide
		{
			add { this.AddDropDownHideHandler(value); }
			remove { this.RemoveDropDownHideHandler(value); }
		}

		#region Settings

		/// <summary>
		/// Sets the text of the drop-down's OK button.
		/// </summary>
		internal void SetPromptText(string text)
		{
			this.okText = text;
		}

		internal string CancelButtonText
		{
			get { return this.cancelText; }
			set { this.cancelText = value; }
		}

		/// <summary>
		/// Offers the rows of a grid drop-down: their values and texts.
		/// </summary>
		internal void SetValueList(GridEXDropDown dropDown)
		{
			this.items.Clear();
			if (dropDown != null && dropDown.RootTable != null)
			{
				foreach (GridEXRow row in dropDown.GetRows())
				{
					if (row == null || row.RowType != RowType.Record)
						continue;
					object value = dropDown.FindValue(row.DataRow);
					this.items.Add(new KeyValuePair<object, string>(value, dropDown.GetMemberText(value, "", false)));
				}
			}
			this.UpdateText();
		}

		/// <summary>
		/// Offers the items of a value list.
		/// </summary>
		internal void SetValueList(GridEXValueListItemCollection valueList)
		{
			this.items.Clear();
			if (valueList != null)
			{
				foreach (GridEXValueListItem item in valueList)
					this.items.Add(new KeyValuePair<object, string>(item.Value, item.Text));
			}
			this.UpdateText();
		}

		internal TextAlignment MaskedTextAlignment
		{
			get { return this.TextAlignment; }
			set { this.TextAlignment = value; }
		}

		/// <summary>
		/// Takes the control style of the grid.
		/// </summary>
		internal void SetMaskedFormatStyle(GridEX grid)
		{
			if (grid != null)
				this.ControlStyle = grid.ControlStyle;
		}

		internal VisualStyleManager VisualStyle
		{
			get { return this.visualStyleManager; }
			set { this.visualStyleManager = value; }
		}

		internal string ColorScheme
		{
			get { return this.colorScheme; }
			set { this.colorScheme = value ?? ""; }
		}

		internal char MaskPrompt
		{
			get { return this.MaskPromptChar; }
			set { this.MaskPromptChar = value; }
		}

		internal bool IncludeLiteralsInOutput
		{
			get { return this.MaskIncludeLiterals; }
			set { this.MaskIncludeLiterals = value; }
		}

		/// <summary>
		/// Gets or sets whether the values can be typed as well as checked in the list.
		/// </summary>
		internal bool IsEditableCombo
		{
			get { return this.editableCombo; }
			set
			{
				this.editableCombo = value;
				if (this.textBoxControl != null)
					this.textBoxControl.ReadOnly = !value;
			}
		}

		internal bool WordWrap
		{
			get { return this.Multiline; }
			set { this.Multiline = value; }
		}

		internal TextAlignment LineAlignment
		{
			get { return this.TextVerticalAlignment; }
			set { this.TextVerticalAlignment = value; }
		}

		internal void SetMargins(int left, int top, int right, int bottom)
		{
			this.SetBorderImageWidth(left, top, right, bottom);
		}

		internal string InputMask
		{
			get { return this.Mask; }
			set { this.Mask = value; }
		}

		internal TextBox TextBox
		{
			get { return this.textBoxControl; }
		}

		internal MaskEdit MaskedEdit
		{
			get { return this.InnerMaskedEdit; }
		}

		internal int ComboVirtualWidth
		{
			get { return this.dropDownWidth; }
			set { this.dropDownWidth = value; }
		}

		#endregion

		#region Values

		/// <summary>
		/// Gets the checked values (null when none is).
		/// </summary>
		internal object GetCurrentValue()
		{
			return this.values.Length == 0 ? null : (object[])this.values.Clone();
		}

		/// <summary>
		/// Sets the checked values: an array or list of them, or a single value.
		/// </summary>
		internal void SetCurrentValue(object value)
		{
			List<object> newValues = new List<object>();
			if (value is IEnumerable && !(value is string))
			{
				foreach (object item in (IEnumerable)value)
					newValues.Add(item);
			}
			else if (!JNSCK.IsNull(value))
			{
				newValues.Add(value);
			}
			this.values = newValues.ToArray();
			this.UpdateText();
		}

		internal object Value
		{
			get { return this.GetCurrentValue(); }
			set { this.SetCurrentValue(value); }
		}

		/// <summary>
		/// Starts an edit with a typed character.
		/// </summary>
		internal void SetValue(char keyChar)
		{
			this.ProcessChar(keyChar);
		}

		private string GetItemText(object value)
		{
			foreach (KeyValuePair<object, string> item in this.items)
			{
				if (JNSCK.CompareValues(item.Key, value, null, false) == 0)
					return item.Value;
			}
			return JNSCK.ToStringOrEmpty(value);
		}

		private void UpdateText()
		{
			StringBuilder text = new StringBuilder();
			foreach (object value in this.values)
			{
				if (text.Length > 0)
					text.Append(Separator);
				text.Append(this.GetItemText(value));
			}
			this.updatingText = true;
			try
			{
				this.Text = text.ToString();
			}
			finally
			{
				this.updatingText = false;
			}
		}

		/// <summary>
		/// Reads the values from the typed text: each part between commas is an item's text or a value.
		/// </summary>
		internal void Reevaluate()
		{
			List<object> newValues = new List<object>();
			foreach (string part in this.Text.Split(','))
			{
				string text = part.Trim();
				if (text.Length == 0)
					continue;
				object value = text;
				foreach (KeyValuePair<object, string> item in this.items)
				{
					if (string.Compare(item.Value, text, true, JNSCK.CultureInfo) == 0)
					{
						value = item.Key;
						break;
					}
				}
				newValues.Add(value);
			}
			this.values = newValues.ToArray();
		}

		/// <summary>
		/// Gets whether a typed part is no item's text.
		/// </summary>
		internal bool IsNotInList
		{
			get
			{
				foreach (string part in this.Text.Split(','))
				{
					string text = part.Trim();
					if (text.Length == 0)
						continue;
					bool found = false;
					foreach (KeyValuePair<object, string> item in this.items)
					{
						if (string.Compare(item.Value, text, true, JNSCK.CultureInfo) == 0)
						{
							found = true;
							break;
						}
					}
					if (!found)
						return true;
				}
				return false;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if (!this.updatingText && this.editableCombo)
			{
				this.Reevaluate();
				this.OnChange(EventArgs.Empty);
			}
		}

		#endregion

		#region Drop-down

		internal bool IsDroppedDown
		{
			get { return this.DroppedDown; }
		}

		internal void DropDown(bool droppedDown)
		{
			this.DroppedDown = droppedDown;
		}

		internal void OnDropDownButtonMouseDown()
		{
			this.OnScrollMouseDown_();
		}

		internal bool OnMouseWheel(int delta)
		{
			return this.DoMouseWheel(delta);
		}

		protected internal override Control GetDropControl()
		{
			return this.list;
		}

		protected override void DropListControl(bool setCapture)
		{
			base.DropListControl(setCapture);
			this.ClosePopup();

			this.list = new CheckedListBox();
			this.list.CheckOnClick = true;
			this.list.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.list.Font = this.Font;
			foreach (KeyValuePair<object, string> item in this.items)
			{
				bool isChecked = false;
				foreach (object value in this.values)
				{
					if (JNSCK.CompareValues(value, item.Key, null, false) == 0)
					{
						isChecked = true;
						break;
					}
				}
				this.list.Items.Add(item.Value, isChecked);
			}

			Button ok = new Button();
			ok.Text = this.okText;
			ok.Click += delegate { ((IDropListOwner)this).OnDropListHide(false); };
			Button cancel = new Button();
			cancel.Text = this.cancelText;
			cancel.Click += delegate { ((IDropListOwner)this).OnDropListHide(true); };

			Rectangle bounds = this.DropDownArea;
			int width = Math.Max(bounds.Width, 160);
			int listHeight = Math.Min(Math.Max(this.items.Count, 1), 8) * this.list.ItemHeight + 4;
			Panel panel = new Panel();
			panel.Size = new Size(width, listHeight + ok.Height + 8);
			this.list.Bounds = new Rectangle(0, 0, width, listHeight);
			cancel.Location = new Point(width - cancel.Width - 4, listHeight + 4);
			ok.Location = new Point(cancel.Left - ok.Width - 4, listHeight + 4);
			panel.Controls.Add(this.list);
			panel.Controls.Add(ok);
			panel.Controls.Add(cancel);

			this.popup = DropDownPopup.Show(panel, this.PointToScreen(new Point(bounds.Left, this.Height)), new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
			this.list.Focus();
		}

		private void Popup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
		{
			// Closed by a click outside: the list is dismissed as cancelled.
			if (this.popup != null && this.DroppedDown)
				((IDropListOwner)this).OnDropListHide(true);
		}

		private void ClosePopup()
		{
			ToolStripDropDown oldPopup = this.popup;
			this.popup = null;
			DropDownPopup.Close(oldPopup, new ToolStripDropDownClosedEventHandler(this.Popup_Closed));
		}

		protected override void OnDropHide(bool cancel)
		{
			if (!cancel && this.list != null)
			{
				List<object> newValues = new List<object>();
				for (int i = 0; i < this.list.Items.Count && i < this.items.Count; i++)
				{
					if (this.list.GetItemChecked(i))
						newValues.Add(this.items[i].Key);
				}
				this.values = newValues.ToArray();
				this.UpdateText();
				this.OnChange(EventArgs.Empty);
			}
			this.ClosePopup();
			this.list = null;
			base.OnDropHide(cancel);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.ClosePopup();
			base.Dispose(disposing);
		}

		#endregion
	}
}
