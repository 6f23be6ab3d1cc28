/*
 * Holds a drop-down editor whose list is a GridEXDropDown grid, and a borderless form that reports
 * losing activation. The editor keeps selectedValue and the displayed text in step in both
 * directions. Setting Value writes Text while isSettingValue is true, so the resulting
 * OnTextChanged neither looks the value up again nor signals a change. Typed text is mapped back
 * to a value through the grid, and autocomplete and key search pick values from it. Drop primes
 * and positions the grid. UnDrop copies the grid's selection into Value unless the drop was
 * cancelled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	[ToolboxItem(false)]
	internal class GridEXControlDropDown : DropDownEditBase
	{
		/// <summary>
		/// Current value; null when the text is empty and a grid is attached. Without a grid it is
		/// the text itself.
		/// </summary>
		private object selectedValue;
		/// <summary>
		/// Set by every change made through Value or typed text. Cleared by CleanValueChanged or
		/// the ValueChanged setter.
		/// </summary>
		private bool valueChanged;
		private bool noValueChanged;
		internal GridEXDropDown gridDropDown = null;
		private bool autoComplete = true;
		/// <summary>
		/// True only while the Value setter writes Text. It makes OnTextChanged skip the reverse
		/// lookup and the change notification.
		/// </summary>
		private bool isSettingValue = false;

		internal GridEXControlDropDown(GridEXDropDown gridDropDown)
		{
			this.gridDropDown = gridDropDown;
		}

		public GridEXDropDown GridDropDown
		{
			get { return gridDropDown; }
		}

		protected internal override Control GetControlValue()
		{
			return this.gridDropDown;
		}

		protected override void Drop(bool alwaysOnTop)
		{
			base.Drop(alwaysOnTop);
			if (gridDropDown == null)
				return;

			// The drop area is the client rectangle grown 1 pixel per side, in screen coordinates.
			// A 100x20 client at screen (200,300) gives (199,299) with size 102x22.
			Rectangle area = this.ClientRectangle;
			area.Inflate(1, 1);
			area.Location = this.PointToScreen(area.Location);

			// The grid is primed with the current value and a reset filter before it opens. The
			// initialize event is raised only while its data is not yet initialized.
			this.gridDropDown.SelectedValue = this.selectedValue;
			this.gridDropDown.ResetFilterCondition();
			this.gridDropDown.ApplyVisualStyle();
			if (!this.gridDropDown.DataInitialized)
				this.OnInitializeDropDown(EventArgs.Empty);
			((ScrollableBase)this.gridDropDown).SetAppearance(this.Appearance);
			this.gridDropDown.Drop(area, this);
			
			this.Cursor = Cursors.Arrow;

			// The grid captures the mouse only when the drop is always on top.
			this.gridDropDown.Capture = alwaysOnTop;
		}

		protected override void UnDrop(bool canceled)
		{			
			// The grid is closed first. When accepted, its selected value becomes Value, and any
			// exception from that assignment is ignored.
			this.gridDropDown.UnDrop(canceled);
			
			if (!canceled)
			{
				try
				{
					this.Value = this.gridDropDown.SelectedValue;
				}
				catch {}

				if (this.textBox != null)
				{
					this.SelectAll(this.Text.Length, 0);
					this.textBox.Focus();
				}
			}
			this.Cursor = Cursors.Default;
			
			base.UnDrop(canceled);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Mouse capture is given back to the grid after each button release while the list is
			// open.
			if (this.DroppedDown && this.gridDropDown != null)
				this.gridDropDown.Capture = true;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.DroppedDown && this.gridDropDown != null)
			{
				Point mousePos = System.Windows.Forms.Control.MousePosition;
				// The grid takes the capture as soon as the pointer moves over its screen bounds.
				if (gridDropDown.Bounds.Contains(mousePos.X, mousePos.Y))
					this.gridDropDown.Capture = true;
			}
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
			// With a grid, text maps to a value through GetValueForText, and empty text maps to
			// null. Text written by the Value setter skips this lookup.
			if (this.gridDropDown != null)
			{
				if (!this.isSettingValue)
				{
					if (this.Text.Length == 0)
						this.selectedValue = null;
					else
						this.selectedValue = this.gridDropDown.GetValueForText(this.Text);
				}
			}
			else
				this.selectedValue = this.Text;

			// The change flag and event come only from text not written by Value, and not while
			// noValueChanged is set.
			if (!this.noValueChanged && !this.isSettingValue)
			{
				this.valueChanged = true;
				this.OnValueChanged(EventArgs.Empty);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While the list is open, keys go to the grid first; a key it handles is consumed
			// here.
			if (this.DroppedDown && this.gridDropDown != null)
			{
				if (this.gridDropDown.FilterKeyEvent(keyData))
					return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		public bool AutoComplete
		{
			get { return this.autoComplete; }
			set { this.autoComplete = value; }
		}

		protected override void OnTextBoxTextChanged(EventArgs e)
		{
			base.OnTextBoxTextChanged(e);
			this.AutoCompleteText();
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress (e);
			if (!e.Handled)
				this.AutoValuePickItem(e.KeyChar);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Delete clears the value only in the DropDownList style, where the text cannot be
			// edited.
			if (!e.Handled && e.KeyCode == Keys.Delete
				&& this.ComboStyle == ComboStyle.DropDownList)
			{
				this.Value = null;
			}
		}

		protected override void AutoValuePickItem(char keyChar)
		{
			// In the DropDownList style a letter or digit moves to the next value matching that
			// character, searching from the current value.
			if (this.gridDropDown != null && this.ComboStyle == ComboStyle.DropDownList
				&& char.IsLetterOrDigit(keyChar))
			{
				string searchText = keyChar.ToString(Janus.Windows.GridEX.Internal.Formatter.GetFormatProvider());

				object item = this.gridDropDown.FindNextValue(this.Value, searchText);
				if (item != null)
				{
					this.Value = item;
				}
			}
		}

		private void AutoCompleteText()
		{
			// Finds the first value whose text begins with what was typed and assigns it. The
			// selection is then set using the typed length.
			if (this.gridDropDown != null && this.autoComplete
				&& this.Text.Length > 0)
			{
				string currentText = this.Text;

				object item = this.gridDropDown.GetValueForTextBeginingWith(currentText);
				if (item != null)
				{
					this.Value = item;
					this.SelectAll(this.Text.Length, currentText.Length);
				}
			}
		}

		/// <summary>
		/// Repeats the text-to-value mapping of OnTextChanged without setting the change flag or
		/// raising any event.
		/// </summary>
		internal void VerifyValue()
		{
			if (this.gridDropDown != null)
			{
				if (!this.isSettingValue)
				{
					if (this.Text.Length == 0)
					{
						this.selectedValue = null;
					}
					else
					{
						this.selectedValue = this.gridDropDown.GetValueForText(this.Text);
					}
				}
			}
			else
			{
				this.selectedValue = this.Text;
			}
		}

		public object Value
		{
			get { return this.selectedValue; }
			set
			{
				// object.Equals makes reassigning an equal value, or null over null, a no-op.
				if (!object.Equals(value, this.selectedValue))
				{
					this.valueChanged = true;
					this.selectedValue = value;
					
					this.isSettingValue = true;
					// With ReplaceValues, the text and optional image come from the grid.
					// Otherwise the text is the formatted value, or empty for values
					// Formatter.IsNull accepts.
					if (this.gridDropDown != null && this.gridDropDown.ReplaceValues)
					{
						this.Text = this.gridDropDown.GetTextForValue(this.selectedValue);
						if (this.ShowImage && this.gridDropDown.ImageColumn != null)
							base.SetImage(this.gridDropDown.GetImageForValue(selectedValue));
					}
					else
					{
						if (Janus.Windows.GridEX.Internal.Formatter.IsNull(value))
							this.Text = "";
						else
							this.Text = Janus.Windows.GridEX.Internal.Formatter.FormattedString(value);
					}
					this.isSettingValue = false;
					// Raised after isSettingValue is reset, so handlers see normal state.
					this.OnValueChanged(EventArgs.Empty);
				}
			}
		}

		public bool ValueChanged
		{
			get { return this.valueChanged; }
			set
			{
				if (value != this.valueChanged)
				{
					this.valueChanged = value;
				}
			}
		}

		internal void CleanValueChanged(object value)
		{
			// Assigns the value and then resets the change flag, so a value loaded this way reads
			// as unchanged.
			this.noValueChanged = true;
			this.Value = value;
			this.valueChanged = false;
			this.noValueChanged = false;
		}

		protected override void OnLeave(EventArgs e)
		{
			// If the list is open, leaving only closes it, through the grid or Close(false), and
			// base.OnLeave is not called. Otherwise a pending autocomplete selection is collapsed
			// to the end of the text.
			if (this.DroppedDown)
			{
				if (this.gridDropDown != null)
					this.gridDropDown.UnDrop(false);
				else
					Close(false);
				return;
			}
			else if (this.autoComplete && this.textBox != null && this.textBox.SelectionLength > 0)
				this.textBox.SelectionStart = this.Text.Length;

			base.OnLeave(e);
		}

		public bool ContainsInvalidStringValue
		{
			get
			{
				// True only for editable styles with ReplaceValues when non-empty text is not a
				// value the grid contains.
				if (this.ComboStyle != ComboStyle.DropDownList && this.gridDropDown != null
					&& this.gridDropDown.ReplaceValues
					&& this.Text.Length > 0
					&& !this.gridDropDown.ContainsValue(this.Text))
					return true;
				return false;
			}
		}

		protected override void SetFilterCondition(int keyCode)
		{
			// Passed on to the grid; nothing happens without one.
			if (this.gridDropDown != null)
			{
				gridDropDown.SetFilterCondition(keyCode);
			}
		}

	}

	internal class ManagedDropDown : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required for designer support.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// managedDropDown1
			//
			this.AutoScale = false;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(8, 8);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ManagedDropDown";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
		}
		/// <summary>
		/// Called with true whenever the form loses activation; when null, deactivation does
		/// nothing.
		/// </summary>
		public UnDropHandler unDropHandler;

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (this.unDropHandler != null)
				this.unDropHandler(true);
		}

	}
}
