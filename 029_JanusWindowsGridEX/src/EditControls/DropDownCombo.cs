/*
 * Pairs an edit box with a GridEXDropDown list and keeps a cached value in step with the displayed
 * text. When the list drops, the control passes its value to the owner, places the list in screen
 * coordinates under this control and sends mouse capture, wheel and dialog keys to it. When the
 * list closes without cancel, the owner's current member becomes the value. Typed text is turned
 * into a member through the owner, autocompleted against the first item that starts with it, or,
 * in DropDownList style, used to jump by letter or digit. Two flags stop OnTextChanged from
 * working the value out again while code writes Text, and stop change notifications during
 * SetValue.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.EditControls;
using System.Security.Permissions;

namespace Janus.Windows.GridEX.EditControls
{
    /// <summary>
    /// Encapsulates an edit box merged with a drop-down list.
    /// </summary>
    [ToolboxItem(false)]
    internal partial class DropDownCombo : EditControlBase
    {
         /// <summary>
         /// When this is null, the control acts as a plain editor whose value is simply its text.
         /// </summary>
         internal GridEXDropDown owner;

        /// <summary>
        /// True only inside SetValue, so the Value setter and OnTextChanged neither raise OnChange
        /// nor mark the value as changed.
        /// </summary>
        private bool isSettingValue = false;
        private object _Value;
        private bool valueChanged = false;
        /// <summary>
        /// True while this control writes Text itself, so OnTextChanged does not turn the generated
        /// text back into a value or report a user change.
        /// </summary>
        private bool updatingValue;

        /// <summary>
        /// Chooses between the autocomplete and the exact-match branches of ProcessKey.
        /// </summary>
        private bool isAutoComplete = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownCombo"/> control.
        /// </summary>
        internal DropDownCombo(GridEXDropDown dropDownList)
        {
            owner = dropDownList;
        }

        /// <summary>
        /// Gets or sets the <see cref="GridEXDropDown"/> associated with this <see cref="DropDownCombo"/> instance.
        /// </summary>
        public GridEXDropDown GridDropDown
        {
            get { return owner; }
            set { owner = value; }
        }

        protected internal override Control GetDropControl()
        {
            // May return null when no drop-down list is attached.
            return this.owner;
        }

        /// <summary>
        /// Initializes the drop list embedded display control.
        /// </summary>
        /// <param name="setCapture"><code>true</code> if mouse capture must be enabled.</param>
        protected override void DropListControl(bool setCapture)
        {
            if (this.owner != null)
            {
                // Any current display of the owner is hidden before the base drop logic runs; it
                // is shown again below with new bounds.
                this.owner.EditorHide();
            }

            base.DropListControl(setCapture);
            if (this.owner != null)
            {
                Rectangle listBounds = this.GetDropDownBounds();
                // The bounds come in client coordinates and are turned into screen coordinates
                // before they are passed to EditorShow.
                listBounds.Location = this.PointToScreen(listBounds.Location);

                this.owner.CurrentValueMember = this._Value;

                // If the owner does not keep the value (it reads back null), the value is tried
                // again as a string; a value that is not a string gives null here.
                if (this._Value != null && owner.CurrentValueMember == null)
                {
                    owner.CurrentValueMember = _Value as string;
                }

                // Order matters: the owner initialises its selection from the value just assigned,
                // scrolls to this control's position, then is shown.
                this.owner.InitValueMember();

                this.owner.DoScroll(this.ScrollPosition);

                this.owner.EditorShow(listBounds, this);
                this.Cursor = Cursors.Arrow;
                // Mouse capture goes to the list only when setCapture asks for it.
                JNSCK.SetCapture(this.owner, setCapture);
            }
        }

        protected override void OnDropHide(bool cancel)
        {
            if (this.owner == null)
                return;

            this.owner.EditorClose(cancel);
            if (!cancel)
            {
                try
                {
                    // Any error while assigning the owner's member is ignored, and the previous
                    // value stays.
                    this.Value = this.owner.CurrentValueMember;
                }
                catch { }
                if (textBox != null)
                {
                    // Puts the caret at the end of the new text and scrolls it into view.
                    this.SetSelection(this.Text.Length, 0);
                    this.textBox.ScrollToCaret();
                }
            }
            // Undoes the arrow cursor set when the list dropped.
            this.Cursor = Cursors.Default;
            base.OnDropHide(cancel);
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (this.DroppedDown && this.owner != null)
            {
                // While the list is open, capture goes back to it after each mouse release in this
                // control.
                JNSCK.SetCapture(this.owner, true);
            }
        }

        protected override void OnMouseMove(MouseEventArgs me)
        {
            base.OnMouseMove(me);
            if (this.DroppedDown && this.owner != null)
            {
                Point screenPos = Control.MousePosition;
                // The owner's bounds are compared with the screen mouse position; capture moves to
                // the list only when the pointer is over it.
                if(this.owner.Bounds.Contains(screenPos.X, screenPos.Y))
                    JNSCK.SetCapture(this.owner, true);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (this.owner != null)
            {
                if (!this.updatingValue)
                {
                    // While a MaskEdit is reformatting its own text, the change is ignored
                    // completely: the value is kept and no change is reported.
                    if (this.textBox is MaskEdit && ((MaskEdit)this.textBox).IsUpdatingText)
                        return;
                    // Empty text clears the value; other text is resolved to a member by the
                    // owner.
                    if (this.Text.Length == 0)
                        this._Value = null;
                    else
                        this._Value = this.owner.GetValueMember(this.Text);
                }
            }
            else
            {
                this._Value = this.Text;
            }
            // Only edits that did not come from Value or SetValue count as user changes.
            if (!this.isSettingValue && !this.updatingValue)
            {
                this.valueChanged = true;
                this.OnChange(EventArgs.Empty);
            }
        }

        [UIPermissionAttribute(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While dropped, keys go to the list first; when it reports them handled, they are
            // consumed here.
            if (this.DroppedDown && this.owner != null
                && this.owner.RouteKeys(keyData))
                return true;
            return base.ProcessDialogKey(keyData);
        }

        [DefaultValue(true)]
        public bool Autocomplete
        {
            get
            {
                return isAutoComplete;
            }
            set
            {
                isAutoComplete = value;
            }
        }

        protected override void OnKeyPressed(EventArgs e)
        {
            base.OnKeyPressed(e);
            ProcessKey();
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
            // In DropDownList style, Delete clears the value unless an earlier handler marked the
            // key handled.
            if (!e.Handled && e.KeyCode == Keys.Delete && this.EditStyle == EditStyle.DropDownList)
            {
                this.Value = null;
            }
        }
        protected override void InternalProcessChar(char keyChar)
        {
            if (this.owner != null && this.EditStyle == EditStyle.DropDownList)
            {
                // Only letters and digits pick an item; other characters leave the value as it is.
                if (!char.IsLetterOrDigit(keyChar))
                {
                    return;
                }
                string key = keyChar.ToString(JNSCK.CultureInfo);
                // The owner finds a member from the current value and the typed key; a null result
                // leaves the value unchanged.
                object member = this.owner.GetMemberValue(this.Value, key);
                if (member != null)
                {
                    this.Value = member;
                }
            }
        }

        /// <summary>
        /// Updates the autocomplete textbox.
        /// </summary>
        private void ProcessKey()
        {
            if (this.owner != null)
            {
                if (isAutoComplete)
                {
                    if (this.Text.Length > 0)
                    {
                        string text = this.Text;
                        if (this.textBox != null && this.EditStyle == EditStyle.Combo)
                        {
                            // If there's an edit box inside the control, the text
                            // is stored there, not in this control, so use it
                            // to allow for autocomplete.
                            text = this.textBox.Text;
                        }
                        // Autocomplete matches on a prefix, not on the whole text.
                        object member = this.owner.GetFirstStartsWithMemberValue(text);
                        if (member != null)
                        {
                            // There's an item that starts with the text.
                            // Show the rest of it as autocomplete and highlight it.
                            string restOfItemString = this.owner.GetMemberText(member, "", false);
                            this.Value = member;
                            this.updatingValue = true;
                            // Keeps the characters and casing the user typed and adds the rest of
                            // the item's text; for example "ca" typed against "Canada" gives
                            // "canada".
                            this.Text = text + restOfItemString.Substring(text.Length);
                            this.SetSelection(this.Text.Length, text.Length);
                            this.updatingValue = false;
                        }
                        else
                        {
                            // With no matching item, the raw text becomes the value, and OnChange
                            // is raised only when it differs from the current string.
                            if (!(this._Value is string) || (string)this._Value != text)
                            {
                                this._Value = text;
                                this.OnChange(EventArgs.Empty);
                            }
                        }
                    }
                    else
                    {
                        // Clearing the text clears the value without raising OnChange.
                        this._Value = null;
                    }
                }
                else
                {
                    // Without autocomplete the text must resolve exactly; OnChange fires only when
                    // the resolved member changes.
                    object member = this.owner.GetValueMember(this.Text);
                    if (this._Value != member)
                    {
                        this._Value = member;
                        this.OnChange(EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the Value when the user been typing.
        /// </summary>
        internal void UpdateValue()
        {
            // Works out the value the same way OnTextChanged does, but raises no change
            // notification.
            if (this.owner != null)
            {
                if (!this.updatingValue)
                {
                    if (this.Text.Length == 0)
                    {
                        this._Value = null;
                        return;
                    }
                    this._Value = this.owner.GetValueMember(this.Text);
                }
            }
            else
            {
                this._Value = this.Text;
            }
        }

        /// <summary>
        /// Gets or sets the value of the control.
        /// </summary>
        public object Value
        {
            get { return this._Value; }
            set
            {
                // Assigning an equal value does nothing at all, so no text update and no OnChange.
                if (!object.Equals(value, _Value))
                {
                    this.valueChanged = true;
                    this._Value = value;
                    // The flag stays set while Text is rewritten, so OnTextChanged keeps the value
                    // just assigned instead of resolving it from the text.
                    this.updatingValue = true;
                    if (this.owner != null && this.owner.ReplaceValues)
                    {
                        // With ReplaceValues, the owner's display text for the member is shown
                        // instead of the raw value, along with the owner's image when an image
                        // column exists.
                        this.Text = this.owner.GetMemberText(_Value, "", false);

                        if (HasImageColumn && owner.ImageColumn != null)
                        {
                            base.Image = owner.GetValueImage(_Value);
                        }
                    }
                    else if (JNSCK.IsNull(value))
                    {
                        // Null values show empty text; other values show their string form.
                        this.Text = "";
                    }
                    else
                    {
                        this.Text = JNSCK.ToStringOrEmpty(value);
                    }
                    this.updatingValue = false;
                    if (!this.isSettingValue)
                        this.OnChange(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the user changed the <see cref="Value"/> property.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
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

        internal void SetValue(object sender)
        {
            // A value set from code: the flag suppresses OnChange, and valueChanged is cleared
            // afterwards so the assignment does not count as a user edit.
            this.isSettingValue = true;
            this.Value = sender;
            this.valueChanged = false;
            this.isSettingValue = false;
        }

        [DefaultValue(false)]
        public bool HasSelectedValue
        {
            get
            {
                // True only for free text in a non-DropDownList style with ReplaceValues on, when
                // the text is not empty and does not match any list item.
                if (this.EditStyle != EditStyle.DropDownList && this.owner != null && this.owner.ReplaceValues
                    && this.Text.Length > 0 && !this.owner.IsOnList(this.Text))
                    return true;
                return false;
            }
        }

        protected override bool OnDoMouseWheel(int delta)
        {
            // While dropped, the wheel scrolls the list by delta, and true marks the wheel as
            // handled; when closed, false leaves it to the caller.
            if (this.owner != null && DroppedDown)
            {
                this.owner.DoScroll(delta);
                return true;
            }
            return false;
        }
    }
}
