/*
 * Keeps a selected value in step with the edit's text and an optional GridEXDropDown. Typed text
 * is looked up with FindValue, and setting SelectedValue writes the display text back. The
 * updatingText flag lets the two directions run without feeding each other. Opening the list
 * pushes selectedValue into it, and closing it without cancel reads the value back. Keys go to the
 * open list first, and SetInitialValue assigns a value without calling OnChange and then clears
 * valueModified.
 */
using Janus.Windows.GridEX.Internal;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Represents the inner combo box edit that shows a <see cref="GridEXDropDown"/>.
	/// </summary>
    [ToolboxItem(false)]
	internal class DropDownValueEdit : GridEXEdit
	{
        /// <summary>
        /// Every member checks this for null. Without a list, the value is simply the raw text.
        /// </summary>
        internal GridEXDropDown dropDown = null;
        private object selectedValue;
        private bool valueModified;
        private bool autoComplete = true;
        /// <summary>
        /// While true, the SelectedValue setter and OnTextChanged skip OnChange.
        /// </summary>
        private bool settingInitialValue;
        /// <summary>
        /// Marks text written by the SelectedValue setter, so OnTextChanged neither looks the text
        /// up again nor calls OnChange.
        /// </summary>
        private bool updatingText = false;

		internal DropDownValueEdit(GridEXDropDown dropDownList)
		{
            dropDown = dropDownList;
		}

        /// <summary>
        /// Gets the drop-down list shown by the control.
        /// </summary>
        public GridEXDropDown DropDownList
        {
            get { return dropDown; }
        }

		/// <summary>
		/// Called when get drop control.
		/// </summary>
		/// <returns></returns>
		protected internal override Control GetDropControl()
		{
			return dropDown;
		}

		/// <summary>
		/// Called when drop list control.
		/// </summary>
		/// <param name="setCapture">if set to <c>true</c> [set capture].</param>
		protected override void DropListControl(bool setCapture)
		{
			base.DropListControl(setCapture);

            if (dropDown != null)
            {
                Rectangle dropDownBounds = this.GetDropBounds();
                // The drop bounds are client coordinates of this edit, and ShowDropDown is given
                // screen coordinates.
                dropDownBounds.Location = PointToScreen(dropDownBounds.Location);

                // The current value goes in before PrepareDropDown, so the list opens on it.
                dropDown.SetSelectedValue(selectedValue);
                dropDown.PrepareDropDown();
                dropDown.DoScroll(GetDropDownScrollWidth());
                dropDown.ShowDropDown(dropDownBounds, this);
                Cursor = Cursors.Arrow;
                JanusSR.SetCapture(dropDown, setCapture);
            }
		}

		/// <summary>
		/// Called when [drop hide].
		/// </summary>
		/// <param name="cancel">if set to <c>true</c> [cancel].</param>
		protected override void OnDropHide(bool cancel)
		{			
			// If there is no drop control,
			// just exit.
			if (dropDown == null)
				return;

			dropDown.HideDropDown(cancel);

            // If the selection is NOT cancelled,
            // update our value with
            // the currently selected value.
            if (!cancel)
            {
                try
                {
                    // An exception from GetSelectedValue is swallowed, and the previous value
                    // stays.
                    SelectedValue = dropDown.GetSelectedValue();
                }
                catch { }

                if (txtValue != null)
                {
                    // Puts the caret at the end of the text with nothing selected, then focuses
                    // the inner text box.
                    SelectText(Text.Length, 0);
                    JanusSR.FocusControl(txtValue);
                }
            }

			Cursor = Cursors.Default;

			base.OnDropHide(cancel);
		}

		protected override void OnMouseUp(MouseEventArgs me)
		{
			base.OnMouseUp (me);

			if (IsDroppedDown && dropDown != null)
                JanusSR.SetCapture(dropDown, true);
		}

		protected override void OnMouseMove(MouseEventArgs me)
		{
			base.OnMouseMove (me);
			if (IsDroppedDown && dropDown != null)
			{
				Point pt = Control.MousePosition;
				// Control.MousePosition is in screen coordinates. Capture returns to the list once
				// the pointer is back over its bounds.
				if (dropDown.Bounds.Contains(pt.X, pt.Y))
                    JanusSR.SetCapture(dropDown, true);
			}
		}

		/// <summary>
		/// Called when [text changed].
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"></see> that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);

			if (dropDown != null)
			{
				// If we are updating
				// the control, skip the lookup.
                if (!updatingText)
                {
                    // Empty text maps straight to null, without a lookup.
                    if (Text.Length == 0)
                        selectedValue = null;
                    else
                        selectedValue = dropDown.FindValue(Text);
                }
			}
			else
				selectedValue = Text;

			// Only text changes typed by the user set valueModified and call OnChange here.
			// Changes written by the setter call OnChange themselves.
			if (!settingInitialValue && !updatingText)
			{
				valueModified = true;
				OnChange(EventArgs.Empty);
			}
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (IsDroppedDown && dropDown != null)
			{
				// The open list gets the first chance at the key, and a true result consumes it.
				if (dropDown.ProcessKey(keyData))
					return true;
			}

			return base.ProcessDialogKey (keyData);
		}

        /// <summary>
        /// Gets or sets whether typed text is completed from the drop-down list.
        /// </summary>
        public bool AutoComplete
        {
            get { return autoComplete; }
            set { autoComplete = value; }
        }

        protected override void OnKeyPressed(EventArgs e)
        {
            base.OnKeyPressed (e);

            // Perform Autocomplete
            AutoCompleteText();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress (e);

            if (!e.Handled)
                InternalProcessChar(e.KeyChar);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Delete clears the value only in DropDownList style, where the text cannot be edited
            // freely.
            if (!e.Handled && e.KeyCode == Keys.Delete && EditStyle == EditStyle.DropDownList)
                SelectedValue = null;
        }

        protected override void InternalProcessChar(char keyChar)
        {
            // Typing 'b' asks FindNextValue for the next value after the current one that matches
            // "b". A null result leaves the selection as it was.
            if (dropDown != null && EditStyle == EditStyle.DropDownList && Char.IsLetterOrDigit(keyChar))
            {
                String keyPressed = keyChar.ToString(JanusSR.Culture);
                Object newValue = dropDown.FindNextValue(SelectedValue, keyPressed);
                if (newValue != null)
                {
                    SelectedValue = newValue;
                }
            }
        }

        // Autocomplete on keyboard
        private void AutoCompleteText()
        {
            if (dropDown != null && autoComplete && Text.Length > 0)
            {
                String textSearched = Text;
                // Typing "ab" may yield a value whose display text is "abcd". The text is then
                // replaced, and SelectText receives 4 and 2.
                Object newValue = dropDown.AutoCompleteValue(textSearched);
                if (newValue != null)
                {
                    SelectedValue = newValue;
                    SelectText(Text.Length, textSearched.Length);
                }
            }
        }

        /// <summary>
        /// Does the same lookup as OnTextChanged, but leaves valueModified and OnChange alone.
        /// </summary>
        internal void UpdateValueFromText()
        {
            if (dropDown != null)
            {
                if (!updatingText)
                {
                    if (Text.Length == 0)
                        selectedValue = null;
                    else
                        selectedValue = dropDown.FindValue(Text);
                }
            }
            else
                selectedValue = Text;
        }

        /// <summary>
        /// Gets or sets the selected value and updates the displayed text.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return selectedValue;
            }
            set
            {
                // The comparison is by reference, so two separately boxed equal values still count
                // as a change.
                if (value != selectedValue)
                {
                    valueModified = true;
                    selectedValue = value;

                    updatingText = true;
                    // With ReplaceValues, the text comes from GetDisplayText. Otherwise a null
                    // value shows as empty text, and any other value as its converted string.
                    if (dropDown != null && dropDown.ReplaceValues)
                    {
                        Text = dropDown.GetDisplayText(selectedValue);
                        if (UseStateImage && dropDown.ImageColumn != null)
                            SetStateImage(dropDown.GetStateImage(selectedValue));
                    }
                    else if (JanusSR.IsNull(value))
                        Text = "";
                    else
                        Text = JanusSR.ConvertToString(value);

                    // The flag must be cleared before OnChange, or later typing would skip the
                    // lookup.
                    updatingText = false;

                    if (!settingInitialValue)
                        OnChange(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the value was changed.
        /// </summary>
        public bool ValueModified
        {
            get
            {
                return valueModified;
            }
            set
            {
                if (value != valueModified)
                    valueModified = value;
            }
        }

        internal void SetInitialValue(object value)
        {
            settingInitialValue = true;
            // The flag is set first, so neither the setter nor OnTextChanged calls OnChange.
            this.SelectedValue = value;
            // The setter marks the value modified, so the flag is reset afterwards.
            valueModified = false;
            settingInitialValue = false;
        }

        /// <summary>
        /// Gets whether the typed text matches no entry of the drop-down list.
        /// </summary>
        public bool HasUnmatchedText
        {
            get
            {
                // Unmatched only for editable styles with ReplaceValues, when the text is
                // non-empty and ContainsText rejects it.
                if (EditStyle != EditStyle.DropDownList &&
                        dropDown != null && dropDown.ReplaceValues && Text.Length > 0 && !dropDown.ContainsText(Text))
                    return true;

                return false;
            }
        }

        protected override void OnDoMouseWheel(int delta)
        {
            // The wheel delta scrolls the list directly. DropListControl scrolls it by
            // GetDropDownScrollWidth instead.
            if (dropDown != null)
                dropDown.DoScroll(delta);
        }
	}
}
