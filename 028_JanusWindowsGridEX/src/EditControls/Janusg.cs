/*
 * Edits a cell value as a combo box that keeps three things in step: the stored value, the
 * selected item of an optional value list, and the displayed text. The drop-down popup is built
 * once in the constructor, filled with the current settings each time it opens, and hands its
 * selection back when it closes. Typing goes through OnTextChanged into UpdateValueFromText, which
 * re-derives the value and raises the edit event. Programmatic loads go through SetValue instead,
 * which sets bindingControlActive so the text updates it triggers neither flag a change nor raise
 * that event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Security;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
    internal class Janusg : Januss
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Created in the constructor and never replaced, so the members that use it can reach it
		/// at any time after construction.
		/// </summary>
		private Janusr comboPopup;

		private GridEXValueListItemCollection valueList = null;
		private GridEXValueListItem selectedItem = null;
		private object value = null;
		private bool valueChanged;
		/// <summary>
		/// True only while SetValue runs; UpdateValueFromText and the EditControlValue setter check
		/// it to keep a data load from looking like a user edit.
		/// </summary>
		private bool bindingControlActive;
		private bool useAutoComplete = true;

        public Janusg()
		{
			InitializeComponent();
			comboPopup = CreatePopupControl();
		}

		private Janusr CreatePopupControl()
		{
            // A Janusk popup is used only when the unmanaged-code demand succeeds; if the demand
            // throws a SecurityException, a plain Janusr is returned instead.
            SecurityPermission unmanagedCodePermission =
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				unmanagedCodePermission.Demand();
				return CreateUnmanagedPopup();
			}
			catch (SecurityException)
			{
				return new Janusr();
			}
		}

		private Janusr CreateUnmanagedPopup()
		{
			return new Janusk();
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.BackColor = System.Drawing.SystemColors.Control;
		}
		#endregion

		[
		Browsable(false),
		]
		public System.Drawing.Font PopupFont 
		{
			get { return comboPopup.Font;}
			set 
			{
				comboPopup.Font = value;
			}
		}

		protected override void DisplayPopup(bool capture)
		{
			base.DisplayPopup(capture);

			// The popup bounds are the client area grown by one pixel on each side and moved into
			// screen coordinates. For example, a 100x20 client area becomes a 102x22 rectangle
			// starting at (-1, -1) relative to the control's screen origin.
			Rectangle r = ClientRectangle;
			r.Inflate(1, 1);
			r.Location = PointToScreen(r.Location);

			// Every setting is copied into the popup before Init and Display, so changes made
			// while the list was closed show up the next time it opens.
			comboPopup.DisplayMember = displayMember;
			comboPopup.ImageList = ImageList;
			comboPopup.SelectedItem = SelectedItem;
			comboPopup.ForeColor = ForeColor;
			comboPopup.BackColor = LayoutInfo.WindowColor;
			comboPopup.BorderStyle = BorderStyle;
			comboPopup.Init();

if (EnableXPStyles)
comboPopup.ThemedAreas = ThemedArea.All;
else
comboPopup.ThemedAreas = ThemedArea.None;

			// OnDropDownInit is raised only when the popup reports FormEnabled as false.
			if (!comboPopup.FormEnabled)
				OnDropDownInit(EventArgs.Empty);

			comboPopup.Display(r, this);

			Cursor = Cursors.Arrow;
			comboPopup.Capture = capture;
		}

		protected internal override Control GetPopup()
		{
			return comboPopup;
		}

		#region Event Handling

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			
			if (!e.Handled)
				ContentValueChanged(e.KeyChar);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			
			if (!e.Handled)
			{
				// Check for reset combobox if key is Del.
				if ((e.KeyCode == Keys.Delete) && (DropDownStyle == Janusm.DropDownList))
					EditControlValue = null;
			}
		}

		#endregion

		protected override void OnDroppedDownChanged(bool droppedDown)
		{
			comboPopup.SetDroppedDown(droppedDown);
			if (!droppedDown)
			{
				// When the list closes, the item chosen in the popup becomes the control's
				// selection, and the caret is placed after the last character.
				SelectedItem = comboPopup.SelectedItem;
				if (textBox != null)
				{
					SelectText(Text.Length, 0);
					textBox.Focus();
				}
			}
			Cursor = Cursors.Default;
			base.OnDroppedDownChanged(droppedDown);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (DroppedDown)
			{
				try
				{
					// Asserts window permission so the popup can take mouse capture; any exception
					// is swallowed and the capture is simply not set.
					UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
					uiPermission.Assert();
					comboPopup.Capture = true;
				}
				catch
				{
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (DroppedDown)
			{
				Point mousePosition = Control.MousePosition;
				// Hands the mouse back to the popup once the pointer moves over its screen bounds.
				if (comboPopup.Bounds.Contains(mousePosition.X, mousePosition.Y))
					comboPopup.Capture = true;
			}
		}

		internal void UpdateValueFromText()
		{
			if (valueList != null)
			{
				GridEXValueListItem item;
				// Empty text never matches an item, so it clears the selection and stores the
				// empty string as the value. Text that matches no item is stored as the value
				// itself. The control repaints only when the match differs from the current
				// selection.
				if (Text.Length == 0)
					item = null;
				else
					item = valueList[Text];

				if (item == null)
				{
					selectedItem = null;
					this.value = Text;
					Invalidate();
				}
				else if (item != selectedItem)
				{
					selectedItem = item;
					this.value = item.Value;
					Invalidate();
				}
			}
			else
			{
				this.value = Text;
				Invalidate();
			}

			// This raises the edit event after every text change, even when the value list lookup
			// changed nothing.
			if (!bindingControlActive)
			{
				valueChanged = true;
				OnEditValueChanged(EventArgs.Empty);
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			UpdateValueFromText();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While the list is open the popup gets the first chance at navigation keys; returning
			// true stops the base class from handling them as well.
			if (DroppedDown && comboPopup != null && comboPopup.ProcessKey(keyData))
				return true;

			return base.ProcessDialogKey(keyData);
		}

		public GridEXValueListItemCollection ValueList
		{
			get { return valueList;}
			set
			{
				// Swapping the list drops the selection and passes the new list to the popup, but
				// leaves the value and the text unchanged.
				if (value != valueList)
				{
					valueList = value;
					selectedItem = null;
					comboPopup.ValueListItems = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the currently selected value list item.
		/// </summary>
		[Browsable(false)]
		public GridEXValueListItem SelectedItem 
		{
			get { return selectedItem;}
			set
			{
				selectedItem = value;

				if (selectedItem == null)
				{
					this.value = null;
					Text = "";
					base.DisplayedImage = null;
				}
				else
				{
					// With ReplaceValues the stored value is the item's Value; otherwise it is the
					// item's display text.
					if (valueList.ReplaceValues)
						this.value = selectedItem.Value;
					else
						this.value = selectedItem.Text;
					Text = selectedItem.Text;
					base.DisplayedImage = selectedItem.GetImage(ImageList);
				}
				
				selectedItem = value;
				
				if (comboPopup != null)
					comboPopup.SelectedItem = selectedItem;
				
                OnSelectedValueChanged(EventArgs.Empty);
				Invalidate();
			}
		}

		public event EventHandler SelectedValueChanged;
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			if (SelectedValueChanged != null)
				SelectedValueChanged(this, e);
		}

		public bool UseAutoComplete
		{
			get { return useAutoComplete; }
			set { useAutoComplete = value; }
		}

		protected override void OnEditorLeave(EventArgs e)
		{
			base.OnEditorLeave (e);
			AutoComplete();
		}

		private void AutoComplete()
		{
			// The text is completed to the first item whose display text the search returns. For
			// example, "ap" matching "apple" sets the text to "apple" and then calls SelectText(2,
			// 3), leaving the completed tail "ple" selected.
			if (valueList != null && useAutoComplete && Text.Length > 0)
			{
				string text = Text;
				GridEXValueListItem item = valueList.SearchForDisplayTextString(text);

				if (item != null)
				{
					SelectedItem = item;
					SelectText(text.Length, item.Text.Length - text.Length);
				}
			}
		}

		protected override void ContentValueChanged(char value)
		{
			// In the list-only style, a letter or digit jumps to the next item that the search
			// finds for that character, starting from the current item's index (or -1 when nothing
			// is selected).
			if (valueList != null && DropDownStyle == Janusm.DropDownList && Char.IsLetterOrDigit(value))
			{
				string s = value.ToString(System.Windows.Forms.Application.CurrentCulture);
				// Find current item index.
				int currentIndex = -1;
				if (selectedItem != null)
					currentIndex = valueList.IndexOf(selectedItem);
				
				// Search for next item to select.
				GridEXValueListItem nextItem = valueList.SearchForDisplayTextString(currentIndex, s);

				if (nextItem != null)
					SelectedItem = nextItem;
			}
		}

		public object EditControlValue
		{
			get 
			{ 
				// In the multi-line mode the value is read from the inner box, which is treated as
				// a NumericEdit, and a null value is returned as an empty string.
				if (MultiLineTextBox && textBox != null)
				{
					object newValue = ((NumericEdit)textBox).Value;
					if (newValue == null)
						return "";

					return newValue;
				}

				return value; 
			}
			set
			{
				if (value != this.value)
				{
					this.value = value;
					
					if (MultiLineTextBox)
					{
						if (value == System.DBNull.Value || value == null)
							value = "";

						string newText = "";

						newText = Janusp.Format(value);
						((NumericEdit)textBox).Text = newText;
						Text = textBox.Text;
					}
					else if (this.value == null)
					{
						Text = "";
						SelectedItem = null;
					}
					else if (valueList != null)
					{
						// When ReplaceValues is false, items are looked up by the value cast to
						// string; a non-string value throws, is caught, and leaves nothing
						// selected. Whenever no item matches, the value is shown as formatted
						// text.
						if (valueList.ReplaceValues)
							SelectedItem = valueList[this.value];
						else
						{
							try
							{
								SelectedItem = valueList[(string)value];
							}
							catch
							{
								SelectedItem = null;
							}
						}

						if (SelectedItem == null)
                            Text = Janusp.Format(value);
					}
					else
						Text = Janusp.Format(value);

					if (!bindingControlActive)
						valueChanged = true;
				}
			}
		}

		public bool ValueChanged
		{
			get { return valueChanged; }
			set
			{
				if (value != valueChanged)
					valueChanged = value;
			}
		}

		/// <summary>
		/// This method should be used if the setting of the value should not raise events.
		/// </summary>
		/// <param name="value"></param>
		internal void SetValue(object value)
		{
			// Because the flag is raised first, every Text or SelectedItem assignment below passes
			// through UpdateValueFromText without raising the edit event. valueChanged is then
			// reset, so a freshly loaded value counts as unchanged.
			bindingControlActive = true;

			this.value = value;
			if (valueList != null && valueList.ReplaceValues)
			{
				if (this.value == null)
					SelectedItem = null;
				else
					SelectedItem = valueList[this.value];
				if (selectedItem == null && value != null)
					Text = Janusp.Format(value);
			}
			else
				if (textBox is NumericEdit)
			{
				((NumericEdit)textBox).Value = value;
			}
			else
				if (value == null)
				base.SetTheText("");
			else
				base.SetTheText(Janusp.Format(this.value));

			valueChanged = false;
			bindingControlActive = false;
		}

		protected override void TreatLostFocus(EventArgs e)
		{
			// Losing focus while the list is open only closes the list and skips the base
			// handling. Otherwise an autocomplete selection collapses to the end of the text.
			if (DroppedDown)
			{
				if (comboPopup != null)
					comboPopup.SetDroppedDown(false);
				else
					DroppedDown = false;
			}
			else
			{
				if (useAutoComplete && textBox != null && textBox.SelectionLength > 0)
					textBox.SelectionStart = Text.Length;

				base.TreatLostFocus (e);
			}
		}

		protected override void ApplyLayoutInfo()
		{
			if (comboPopup != null)
				comboPopup.SetLayoutInfo(LayoutInfo);
		}

		public bool NeedsDisplayingImage
		{
			get
			{
				// True when a value list exists, nothing is selected and the text is not empty,
				// which means the text matched no item.
				if (valueList != null && SelectedItem == null && Text.Length > 0)
					return true;
				else
					return false;
			}
		}

		protected override void SetTheText(int length)
		{
			// The base class's length request is forwarded to the popup.
			if (comboPopup != null)
				comboPopup.SelectLength(length);
		}
	}
}
