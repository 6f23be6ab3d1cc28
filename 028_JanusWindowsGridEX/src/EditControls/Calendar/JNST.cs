/*
 * A date combo edit control that keeps a nullable DateTime in step with its text box and a
 * drop-down calendar. Typed or assigned text is parsed into _value, trying the configured format
 * before a general parse. Assigning Value reformats the text through RefreshText, and the
 * internalTextEdit flag stops OnTextChanged from raising a second change notification. Dropping
 * positions the calendar under the editor and opens it at the current value's month; closing
 * without cancel copies the picked day back, keeps the old time of day, and raises DateSelected.
 * While the calendar is open, every key except Tab is routed to it.
 */
using System;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal class JNST : JNSS
    {
        /// <summary>
        /// Calendar popup, assigned only in CreateControl from the constructor.
        /// </summary>
        private JNSU dropControl;
        /// <summary>
        /// Either null or the DateTime currently represented; null when the text is empty or does
        /// not parse.
        /// </summary>
        private object _value;
        /// <summary>
        /// Set to true by the Value setter and by every text change, and cleared again by
        /// SetRawValue.
        /// </summary>
        private bool _ValueComplete;
        private IFormatProvider _provider;
        /// <summary>
        /// When empty, text is formatted and parsed with the provider's general DateTime patterns
        /// instead of an exact format.
        /// </summary>
        private string _dateTimeFormat = String.Empty;
        /// <summary>
        /// True only while RefreshText writes base.Text, so OnTextChanged skips OnChange for that
        /// write.
        /// </summary>
        private bool internalTextEdit = false;

        public JNST()
        {
            _provider = JNSBB.GetFormatProvider();
            SetStyle(ControlStyles.DoubleBuffer, true);
            // Runs after the provider is set and before the button style, so the calendar exists
            // when later property setters reach it.
            CreateControl();
            this.EditBtnStyle = EditStyle.Combo;
        }
        #region Private
        /// <summary>
        /// Creates the drop control.
        /// </summary>
        private void CreateControl()
        {
            dropControl = this.CreateDropCalendar();
            // Today and None captions start blank; the TodayText and NoneText properties forward
            // to the calendar.
            dropControl.TodayText = "";
            dropControl.NoneText = "";
            dropControl.EditControlStyle = this.GetStyle();
            dropControl.Visible = false;
        }

        /// <summary>
        /// Factory method for calendar.
        /// </summary>
        /// <returns></returns>
        private JNSU CreateDropCalendar()
        {
            // The richer calendar is built only if unmanaged code permission is granted; a
            // SecurityException falls back to a plain JNSU.
            SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
            try
            {
                perm.Demand();
                return CreatePlatformDependentDropCalendar();
            }
            catch (SecurityException) 
            {
                return new JNSU();
            }
        }

        private JNSU CreatePlatformDependentDropCalendar()
        {
            return new JNSAB();
        }
        #endregion
        #region Properties
        /// <summary>
        /// TodayText definition.
        /// </summary>
        public string TodayText
        {
            get { return dropControl.TodayText; }
            set { dropControl.TodayText = value;
            }
        }

        /// <summary>
        /// NoneText definition.
        /// </summary>
        public string NoneText
        {
            get { return dropControl.NoneText; }
            set { dropControl.NoneText = value;
            }
        }

        #endregion
        #region Events

        #region Overrides

        /// <summary>
        /// OnDropHide definition.
        /// </summary>
        protected override void OnDropHide(bool cancel)
        {
            RemoveFilter();
            
            // A cancelled close leaves the value untouched and only undrops the calendar.
            if (!cancel)
            {
                // A calendar without a selected date clears the value, which the Value setter
                // reports through OnChange.
                if (dropControl.SelectedDate == null)
                {
                    Value = null;
                }
                else if (_value == null || ((DateTime) _value).Date != (DateTime) dropControl.SelectedDate)
                {
                    DateTime newShowDate = (DateTime) dropControl.SelectedDate;
                    
                    // The previous time of day is carried over: a value at 14:30 on one day and a
                    // pick of another day gives 14:30 on the picked day.
                    if (_value != null)
                        newShowDate = newShowDate.Add(((DateTime) _value).TimeOfDay);

                    Value = newShowDate;
                    // Puts the caret after the newly formatted text.
                    this.Select(this.Text.Length, 0);
                    
                    // The event carries the calendar's date without the time that was added to
                    // Value.
                    OnDateSelected(new SelectedDateEventArgs((DateTime) dropControl.SelectedDate));
                }
            }
            
            // The calendar is undropped only after the value has been written back from its
            // SelectedDate.
            dropControl.UnDrop(cancel);
            
            base.OnDropHide(cancel);
        }

        /// <summary>
        /// OnScrollMouseDown definition.
        /// </summary>
        protected override void OnScrollMouseDown()
        {
            base.OnScrollMouseDown();
        }

        /// <summary>
        /// Gets the DropDown control
        /// </summary>
        /// <returns>The DropDown control</returns>
        protected internal override System.Windows.Forms.Control GetDropControl()
        {
            return dropControl;
        }
        
        /// <summary>
        /// Drop a custom control that is hooked up as a child of a drop (popup) window
        /// </summary>
        protected override void DropListControl(bool setCapture)
        {
            base.DropListControl(setCapture);
            
            // Screen rectangle of the editor's client area, passed to Drop to place the popup.
            Rectangle screenRect = ClientRectangle;
            screenRect.Location = this.PointToScreen(screenRect.Location);

            // With no value the calendar keeps whatever month it last showed; a failing assignment
            // falls back to today.
            if (_value != null)
            {
                try
                {
                    dropControl.CurrentMonth = ((DateTime) _value).Date;
                }
                catch
                {
                    dropControl.CurrentMonth = DateTime.Today;
                }
            }

            // Display options are copied on every drop, so changes made while closed take effect
            // the next time it opens.
            dropControl.ShowWeekNumbers = ShowWeekNumbers;
            dropControl.FirstDayOfWeek = FirstDayOfWeek;
            dropControl.Refresh();

            // OnManagedDrop is raised only when the calendar's HorizontalScroll is off.
            if (!dropControl.HorizontalScroll)
            {
                OnManagedDrop(EventArgs.Empty);
            }

            dropControl.Drop(screenRect, this);

            dropControl.Capture = setCapture;
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp (me);

            // After the base mouse handling, capture is handed back to the calendar while it is
            // still dropped down.
            if (IsDroppedDown)
            {
                dropControl.Capture = true;
            }
        }
        #endregion
        /// <summary>
        /// DateSelected event handler.
        /// </summary>
        internal event SelectedDateEventHandler DateSelected;

        /// <summary>
        /// OnDateSelected definition.
        /// </summary>
        /// <param name="e">e parameter.</param>
        protected internal virtual void OnDateSelected(SelectedDateEventArgs e)
        {
            if (this.DateSelected != null)
            {
                this.DateSelected(this, e);
            }
        }
        #region Overrides
        /// <summary>
        /// Proceses the Keyboard messages, such as the Arrow keys.
        /// </summary>
        /// <param name="keyData">The shortcut key.</param>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Tab still goes to the base class so focus can leave the control even with the
            // calendar open.
            if (IsDroppedDown && keyData != Keys.Tab)
            {
                return dropControl.ProcessKeyMsg(keyData);
            }
            else
                return base.ProcessDialogKey(keyData);
        }
        #endregion
        #endregion
        #region Value/Text methods
        /// <summary>
        /// Value property.
        /// </summary>
        public object Value
        {
            get {
            	// Text that failed to parse is returned as the raw string; empty text with no date
            	// yields DBNull.Value.
            	if (_value == null && this.Text != String.Empty) 
            		return this.Text;
            		
            	if (_value == null)
            		return DBNull.Value;
            	
            	return _value; }
            set {
                // Strings go through the Text setter, which parses them, and do not raise OnChange
                // here.
                if (value is string)
                {
                    Text = (String) value;
                    return;
                }
                
                // DBNull is stored as null so that it compares equal to an already empty value.
                if (value == DBNull.Value)
                {
                    value = null;
                }
                
                if (!Object.Equals(value, _value))
                {
                    _value = value;
                    ValueComplete = true;
                    // Writing the text fires OnTextChanged, which re-parses and may drop detail
                    // the format does not show, such as seconds, so the exact value is stored
                    // again afterwards.
                    RefreshText();
                    _value = value;
                    // Raised once here, since the internal text write suppressed the notification
                    // from OnTextChanged.
                    OnChange(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets the raw value.
        /// </summary>
        internal void SetRawValue(object value)
        {
            if (value is string)
            {
                this.Text = (String) value;
                _ValueComplete = false;
                return;
            }
            
            // Non-empty values that are not DateTime are treated as empty rather than stored.
            if (!JNSBB.IsNullOrEmpty(value) && !(value is DateTime))
            {
                value = null;
            }

            Value = value;
            // Cleared after Value because the setter and the text change both set it to true.
            _ValueComplete = false;
        }

        /// <summary>
        /// ValueComplete property.
        /// </summary>
        public bool ValueComplete
        {
            get{ return _ValueComplete;}
            set{ _ValueComplete = value;}
        }

        /// <summary>
        /// Sets the text of the Edit box.
        /// </summary>
        private void RefreshText()
        {
            internalTextEdit = true;

            // Empty or null values show blank text; otherwise the exact format is used when one is
            // set, else the provider's default pattern.
            if (JNSBB.IsNullOrEmpty(_value))
                base.Text = String.Empty;
            else if (_dateTimeFormat.Length > 0)
                base.Text = ((DateTime) _value).ToString(this._dateTimeFormat, this._provider);
            else
                base.Text = ((DateTime) _value).ToString(this._provider);

            internalTextEdit = false;
        }

        /// <summary>
        /// Parses text using the same format and provider used to display it.
        /// </summary>
        private DateTime ParseText(string text)
        {
            // NoCurrentDateDefault gives time-only text the DateTime.MinValue date rather than
            // today, and the whitespace flags accept extra spaces.
            System.Globalization.DateTimeStyles styles = System.Globalization.DateTimeStyles.NoCurrentDateDefault | System.Globalization.DateTimeStyles.AllowInnerWhite | System.Globalization.DateTimeStyles.AllowWhiteSpaces;
            try
            {
                // A FormatException from the exact format falls through to the general parse,
                // whose own exception reaches the caller.
                if (_dateTimeFormat.Length > 0)
                    return DateTime.ParseExact(text, _dateTimeFormat, _provider, styles);
            }
            catch (FormatException)
            {
            }
            return DateTime.Parse(text, _provider, styles);
        }

        /// <summary>
        /// FormatProvider property.
        /// </summary>
        public IFormatProvider FormatProvider
        {
            get{ return _provider;}
            set{
                // Providers are compared by reference, and a change reformats the current value at
                // once.
                if (value != _provider)
                {
                    _provider = value;
                    RefreshText();
                }
            }
        }

        /// <summary>
        /// SelectedDateTimeFormat property.
        /// </summary>
        public string SelectedDateTimeFormat
        {
            get{ return _dateTimeFormat;}
            set{
                // A new format reformats the displayed text, and the resulting text change
                // re-parses it with the same format.
                if (value != _dateTimeFormat)
                {
                    _dateTimeFormat = value;
                    RefreshText();
                }
            }
        }
        #endregion
        #region Text properties
        /// <summary>
        /// Text property.
        /// </summary>
        public override string Text
        {
            get{ return base.Text; }
            set {
                if (value != base.Text)
                {
                    // A parse failure leaves _value null, so Value then returns the raw text.
                    base.Text = value;
                    try
                    {
                        _value = ParseText(base.Text);
                    }
                    catch
                    {
                        _value = null;
                    }
                }
            }
        }

        /// <summary>
        /// OnTextChanged definition.
        /// </summary>
        protected override void OnTextChanged(EventArgs te)
        {
            base.OnTextChanged(te);

            try
            {
                // Clearing the text clears the value instead of attempting a parse.
                if (base.Text == String.Empty)
                {
                    _value = null;
                }
                else
                {
                    _value = ParseText(base.Text);
                }
            }
            catch
            {
                _value = null;
            }
            ValueComplete = true;
            
            // User edits raise OnChange; writes made by RefreshText do not.
            if (!internalTextEdit)
            {
                OnChange(EventArgs.Empty);
            }
        }

        protected override void OnControlStyleChanged()
        {
            if (dropControl != null)
            {
                // The calendar follows the editor's style, and takes its font from the style's
                // custom popup control when that is a Control.
                dropControl.EditControlStyle = this.GetStyle();
                if (this.GetStyle() != null && this.GetStyle().CustomPopupControl is System.Windows.Forms.Control)
                    dropControl.Font = ((System.Windows.Forms.Control)this.GetStyle().CustomPopupControl).Font;
            }
        }
        #endregion
    }
}
