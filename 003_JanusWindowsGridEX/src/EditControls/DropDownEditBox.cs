/*
 * Implements a drop-down edit box that keeps its Text and a separate Value in step with a
 * GridEXDropDown list, or treats the text itself as the value when no list is attached. Text
 * written by the code is wrapped in the updatingText flag so OnTextChanged does not turn it back
 * into a value. Text typed by the user is converted to a value through the list. Key presses drive
 * auto-completion and single-character lookup. Showing the list hands the current value to it, and
 * hiding it without cancelling takes the chosen value back.
 */
namespace Janus.Windows.GridEX.EditControls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Security.Permissions;

    using Janus.Windows.GridEX.Internal;

    [ToolboxItem(false)]
    internal class DropDownEditBox : EditControlBase
	{
		internal GridEXDropDown dropDown;
		private bool autoComplete = true;
		/// <summary>
		/// Set while this class writes Text itself, so OnTextChanged neither recomputes
		/// currentValue from that text nor raises a second change notification.
		/// </summary>
		private bool updatingText;
		private object currentValue;
		/// <summary>
		/// Set by the Value setter and by user text changes that are not silent; only the
		/// ValueChanged setter and SetValueSilently clear it.
		/// </summary>
		private bool valueChanged = false;
		private bool silentUpdate;

        internal DropDownEditBox(GridEXDropDown dropDownList)
        {
            dropDown = dropDownList;
        }

        public GridEXDropDown DropDown
        {
            get
            {
                return dropDown;
            }
            set
            {
                dropDown = value;
            }
        }

        protected internal override Control GetDropControl()
        {
            return dropDown;
        }

        protected override void DropListControl(bool setCapture)
        {
            if (dropDown != null)
            {
                dropDown.j();
            }

            base.DropListControl(setCapture);

            // The rectangle from E() has its location converted from client to screen coordinates,
            // and the list receives currentValue. When e() then yields null for a non-null value,
            // that value is passed on as a string, or as null if it is not one.
            if (dropDown != null)
            {
                System.Drawing.Rectangle dropDownListBounds = E();
                dropDownListBounds.Location = this.PointToScreen(dropDownListBounds.Location);
                dropDown.b(currentValue);
                if (currentValue != null && dropDown.e() == null)
                {
                    dropDown.f(currentValue as string);
                }
                dropDown.f();
                ((ScrollableBase)dropDown).a(D());
                dropDown.a(dropDownListBounds, this);
                Cursor = Cursors.Arrow;
                Janus.Windows.GridEX.Internal.JNSCK.SetCapture(dropDown, setCapture);
            }
        }

        protected override void OnDropHide(bool cancel)
        {
            if (dropDown == null)
            {
                return;
            }

            dropDown.b(cancel);

            // On cancel the value is left as it was. Otherwise the list's choice becomes Value,
            // and any exception from that assignment is swallowed so that the cursor reset and the
            // base handling below still run.
            if (!cancel)
            {
                try
                {
                    Value = dropDown.e();
                }
                catch { }

                if (rs != null)
                {
                    a(Text.Length, 0);
                    Janus.Windows.GridEX.Internal.JNSCK.cmw(rs);
                }
            }

            this.Cursor = Cursors.Default;
            base.OnDropHide(cancel);
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (i() && dropDown != null)
            {
                Janus.Windows.GridEX.Internal.JNSCK.SetCapture(dropDown, true);
            }
        }

        protected override void OnMouseMove(MouseEventArgs me)
        {
            base.OnMouseMove(me);

            if (i() && dropDown != null)
            {
                // MousePosition is in screen coordinates; capture returns to the list only while
                // the pointer is over it.
                Point p = MousePosition;
                if (dropDown.Bounds.Contains(p.X, p.Y))
                {
                    Janus.Windows.GridEX.Internal.JNSCK.SetCapture(dropDown, true);
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (dropDown != null)
            {
                // Only user edits are converted, because a value the code just wrote must not be
                // replaced by a lookup of its own display text. Empty text maps to null instead of
                // being looked up.
                if (!updatingText)
                {
                    // When rs is a MaskEdit whose pk flag is set, the method returns before both
                    // the value update and the change notification.
                    if ((rs is MaskEdit) && ((MaskEdit)rs).pk)
                    {
                        return;
                    }
                    currentValue = Text.Length == 0 ? null : dropDown.d(Text);
                }
            }
            else
            {
                currentValue = Text;
            }

            if (!silentUpdate && !updatingText)
            {
                valueChanged = true;
                OnChange(EventArgs.Empty);
            }
        }

        [UIPermission(System.Security.Permissions.SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While i() holds, the list gets the first chance at dialog keys, and true stops
            // further processing.
            if (i() && dropDown != null && dropDown.a(keyData))
            {
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        public bool AutoComplete
        {
            get
            {
                return autoComplete;
            }
            set
            {
                autoComplete = value;
            }
        }

        protected override void OnKeyPressed(EventArgs e)
        {
            base.OnKeyPressed(e);
            DoAutoComplete();
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                InternalProcessChar(e.KeyChar);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                // Delete clears the value only in DropDownList style, and only if no earlier
                // handler marked the key handled.
                if (e.KeyCode == Keys.Delete && k() == EditStyle.DropDownList)
                {
                    Value = null;
                }
            }
        }

        protected override void InternalProcessChar(char keyChar)
        {
            if (dropDown != null)
            {
                // In DropDownList style a letter or digit becomes a one-character string and is
                // passed with the current Value to dropDown.a. A null result leaves Value
                // unchanged, and other characters are ignored.
                if (k() == EditStyle.DropDownList && char.IsLetterOrDigit(keyChar))
                {
                    string identity = keyChar.ToString(Janus.Windows.GridEX.Internal.JNSCK.a());
                    object v = dropDown.a(Value, identity);
                    if (v != null)
                    {
                        Value = v;
                    }
                }
            }

        }

        private void DoAutoComplete()
        {
            if (dropDown != null)
            {
                if (autoComplete)
                {
                    if (Text.Length > 0)
                    {
                        // In Combo style with rs present, the text to complete is read from rs
                        // rather than from this control.
                        string toAutoCompleteText = Text;
                        if (rs != null && k() == EditStyle.Combo)
                        {
                            toAutoCompleteText = rs.Text;
                        }

                        object objectToSearch = dropDown.f(toAutoCompleteText);
                        if (objectToSearch != null)
                        {
                            // Example: typed text "ap" with a display text of "Apple" gives "ap" +
                            // "ple" = "apple", so the typed part keeps its own letters. The
                            // selection call then receives the full length 5 and the typed length
                            // 2.
                            string displayMemberValue = dropDown.a(objectToSearch, string.Empty, false);
                            Value = objectToSearch;
                            // Value is assigned first, which writes the full display text. The
                            // flag then keeps the rewritten text from changing Value again.
                            updatingText = true;
                            Text = toAutoCompleteText + displayMemberValue.Substring(toAutoCompleteText.Length);
                            a(Text.Length, toAutoCompleteText.Length);
                            updatingText = false;
                        }
                        else if (!(currentValue is string) || (string)currentValue != toAutoCompleteText)
                        {
                            // Without a match, the typed text itself becomes the value. The change
                            // notification fires only when that text differs from the current
                            // string value.
                            currentValue = toAutoCompleteText;
                            OnChange(EventArgs.Empty);
                        }
                    }
                    else
                    {
                        // Empty text clears the value without raising OnChange.
                        currentValue = null;
                    }
                }
                else
                {
                    // With auto-completion off, the looked-up value is compared by reference, and
                    // OnChange fires only when the reference differs.
                    object value = dropDown.d(Text);
                    if (currentValue != value)
                    {
                        currentValue = value;
                        OnChange(EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes currentValue from Text the same way OnTextChanged does, but without the
        /// MaskEdit check and without marking a change or raising OnChange.
        /// </summary>
        internal void SyncValueFromText()
        {
            if (dropDown != null)
            {
                if (!updatingText)
                {
                    if (this.Text.Length == 0)
                    {
                        this.currentValue = null;
                    }
                    else
                    {
                        this.currentValue = dropDown.d(Text);
                    }
                }
            }
            else
            {
                this.currentValue = Text;
            }
        }

        internal void SetValueFromDisplayText(string text)
        {
            // dropDown must not be null here, since it is dereferenced without a check.
            Value = dropDown.b(text);
        }

        /// <summary>
        /// Gets or sets the value assoicated with the control.
        /// </summary>
		public object Value
        {
            get
            {
                return currentValue;
            }
            set
            {
				// Values compare by reference, so two boxed copies of the same number count as a
				// change. The text is then rebuilt from the value: the list's display text when
				// ReplaceValues is on, an empty string when JNSCK.cna(value) holds, and otherwise
				// JNSCK.ToStringOrEmpty(value).
				if (value != currentValue)
				{
					valueChanged = true;
					currentValue = value;
					updatingText = true;
					if (dropDown != null && dropDown.ReplaceValues)
					{
						Text = dropDown.a(currentValue, string.Empty, false);
						if (s() && dropDown.ImageColumn != null)
						{
							base.a(dropDown.a(currentValue));
						}
					}
					else if (Janus.Windows.GridEX.Internal.JNSCK.cna(value))
					{
						Text = string.Empty;
					}
					else
					{
						Text = Janus.Windows.GridEX.Internal.JNSCK.ToStringOrEmpty(value);
					}
					updatingText = false;

					// OnChange is raised here regardless of silentUpdate; that flag only affects
					// OnTextChanged.
					OnChange(EventArgs.Empty);

	            }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether value has changed in cell edit.
        /// </summary>
		public bool ValueChanged
        {
            get
            {
                return valueChanged;
            }
            set
            {
				if (value != valueChanged)
				{
					valueChanged = value;
				}
            }
        }

        internal void SetValueSilently(object newValue)
        {
            silentUpdate = true;
            // The setter still raises OnChange. What this method adds is leaving valueChanged
            // false afterwards, so the new value is not reported as an edit.
            Value = newValue;
            valueChanged = false;
            silentUpdate = false;
        }

        public bool IsTextNotInList
        {
            get
            {
                // True only for styles other than DropDownList, with a list that replaces values,
                // a non-empty text, and dropDown.e(Text) false.
                return k() != EditStyle.DropDownList && dropDown != null && dropDown.ReplaceValues &&
                    Text.Length > 0 && !dropDown.e(this.Text);
            }
        }

        /// <summary>
        /// Returning true marks the wheel delta as consumed by the list while i() holds; false
        /// leaves it to the caller.
        /// </summary>
        protected override bool OnDoMouseWheel(int delta)
        {
            if (dropDown != null)
            {
                if (i())
                {
                    ((ScrollableBase)dropDown).a(delta);
                    return true;
                }
            }
            return false;
        }
    }
}
