/*
 * Provides a date edit control with a drop-down calendar, keeping the value field and the
 * displayed text in step in both directions. Setting Value formats the text through UpdateText,
 * and typing re-parses the text in OnTextChanged. The inUpdateText flag stops that parse path from
 * raising a second change notification. Opening the drop-down loads the current date into the
 * calendar and positions it. Closing it reads the calendar's pick back, keeps the previous time of
 * day and raises DateSelected. A nested accessible object exposes the value as text in a fixed
 * invariant-culture pattern.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls.Calendar;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
    /// <summary>
    /// Represents a Janus Calendar Edit Control
    /// </summary>
    internal class CalendarCombo : EditControlBase
    {
        /// <summary>
        /// Creates the accessible object on first request and returns that same cached instance on
        /// every later call.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            if (accessibleInstance == null)
            {
                accessibleInstance = new CalendarAccessibleObject(this);
            }
            return accessibleInstance;
        }
        #region Fields

        /// <summary>
        /// Initial display format; UpdateText uses it when it is non-empty and otherwise falls back
        /// to the default pattern of formatInfo.
        /// </summary>
        private string format = global::a.cli("ᓍ");
        /// <summary>
        /// Cached by CreateAccessibilityInstance so accessibility clients always get the same
        /// object.
        /// </summary>
        private CalendarAccessibleObject accessibleInstance;
        private JNSDH dateSelected;
        /// <summary>
        /// Backing store for Value: null, a parsed DateTime, or any non-string object handed to the
        /// Value setter.
        /// </summary>
        private object value = null;
        /// <summary>
        /// Set to true by SetValueChanged and OnTextChanged, and reset to false at the end of
        /// SetDateTime.
        /// </summary>
        private bool ignoreChangeEvent = false;
        private JNSCA calendar;
        private IFormatProvider formatInfo;
        /// <summary>
        /// True only while UpdateText writes base.Text, so OnTextChanged can tell its own
        /// formatting apart from user edits.
        /// </summary>
        private bool inUpdateText = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarCombo()
        {
            formatInfo = JNSCK.a();
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // The calendar must exist before the edit style is applied, since GetDropControl and
            // OnControlStyleChanged both use it.
            InitializeCalendar();

            base.a(Janus.Windows.GridEX.EditControls.EditStyle.Combo);
        }

        #endregion

        private void InitializeCalendar()
        {
            calendar = new JNSCA();
            calendar.a(global::a.cli(""));
            calendar.b(global::a.cli(""));
            calendar.ayi = D();
            // Kept hidden until DropListControl shows it.
            calendar.Visible = false;
        }

        public void SetDateTimeFriendlyPrevText(string value)
        {
            calendar.a(value);
        }

        public void SetDateTimeFriendlyNextText(string value)
        {
            calendar.b(value);
        }

        protected override void OnDropHide(bool cancel)
        {
            // When the drop-down is not cancelled, the calendar's pick is written back; a null
            // pick clears both value and text.
            JNSCK.cmw(this);
            if (!cancel)
            {
                if (calendar.m() == null)
                {
                    Value = null;
                    Text = global::a.cli("");
                }
                else
                {
                    // Only the date parts are compared, so re-picking the day already shown
                    // changes nothing and raises no DateSelected.
                    bool sameDate = false;
                    if (value != null)
                    {
                        DateTime dt = (DateTime)value;
                        sameDate = dt.Date == (DateTime)calendar.m();
                    }
                    if (!sameDate)
                    {
                        DateTime dateTime = (DateTime)calendar.m();
                        if (value != null)
                        {
                            // Keeps the earlier time of day: a previous value at 14:30 gives the
                            // newly picked day at 14:30.
                            dateTime = dateTime.Add(((DateTime)value).TimeOfDay);
                        }
                        Value = dateTime;
                        // Puts the caret at the end of the newly formatted text.
                        this.SetSelection(Text.Length, 0);
                        OnDateSelected(new JNSDG((DateTime)calendar.m()));
                    }
                }
                AccessibilityNotifyClients(AccessibleEvents.Focus, -1);
                AccessibilityNotifyClients(AccessibleEvents.ValueChange, -1);
            }
            calendar.f(cancel);
            MaskEdit edit = rs as MaskEdit;
            if (edit != null)
            {
                // Undoes the ph = false set in DropListControl once the drop-down closes.
                edit.ph = true;
            }
            base.OnDropHide(cancel);
        }

        protected override void OnMouseDown(MouseEventArgs me)
        {
            base.OnMouseDown(me);
            if (me.Button == MouseButtons.Right)
            {
                AccessibilityNotifyClients(AccessibleEvents.ValueChange, -1);
            }
        }

        protected override void OnScrollMouseDown()
        {
            base.OnScrollMouseDown();
        }

        /// <summary>
        /// Supplies the calendar as the control the base class drops down.
        /// </summary>
        protected internal override Control GetDropControl()
        {
            return calendar;
        }

        protected override void DropListControl(bool setCapture)
        {            
            base.DropListControl(setCapture);
            // E() gives a client-area rectangle, which is converted to screen coordinates before
            // the calendar is placed.
            Rectangle rect = E();
            rect.Location = PointToScreen(rect.Location);
            if (value != null)
            {
                try
                {
                    // If value is not a DateTime the cast throws, and the calendar opens on today
                    // instead.
                    calendar.c(((DateTime)value).Date);
                }
                catch
                {
                    calendar.c(DateTime.Today);
                }
            }
            calendar.a(sy);
            calendar.a(rect, this);
            // Captures the mouse for the calendar only when the caller asks for it.
            JNSCK.SetCapture(calendar, setCapture);
            MaskEdit edit = rs as MaskEdit;
            if (edit != null)
            {
                edit.ph = false;
            }
        }

        protected override void OnMouseUp(MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (i())
            {
                // Captures the mouse for the calendar again after a mouse-up whenever i() holds.
                JNSCK.SetCapture(calendar, true);
            }
        }
        #region Events

        /// <summary>
        /// Occurs when a date is selected
        /// </summary>
        internal event JNSDH DateSelected
        {
            // Explicit accessors keep the handler chain in the dateSelected field, which
            // OnDateSelected invokes.
            add { dateSelected = (JNSDH)Delegate.Combine(dateSelected, value); }
            remove { dateSelected = (JNSDH)Delegate.Remove(dateSelected, value); }
        }

        
        /// <summary>
        /// Raises the DateSelected events    
        /// </summary>
        /// <param name="e"></param>
        internal protected virtual void OnDateSelected(JNSDG e)
        {
            if (dateSelected != null)
                dateSelected(this, e);
        }

        [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.Assert, Window = System.Security.Permissions.UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While i() holds, every key except Tab goes to the calendar, so Tab still moves focus
            // away from the control.
            if (i() && keyData != Keys.Tab)
            {
                return calendar.PreProcessDialogKey(keyData);
            }
            return base.ProcessDialogKey(keyData);
        }

        #endregion

        /// <summary>
        /// Gets or sets the selected date value.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        [Bindable(true), EditorBrowsable(EditorBrowsableState.Always),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            // Can return a string: when no date is stored but text exists, the raw text is
            // returned, so unparsable input such as "abc" reads back as "abc".
            get
            {
                if ((value == null) && !string.IsNullOrEmpty(Text))
                {
                    return Text;
                }
                return value;
            }

            set
            {
                // Strings go through the Text setter, which parses them into the value field
                // itself.
                if (value is string)
                {
                    this.Text = (string)value;
                    return;
                }
                if (value == DBNull.Value)
                    value = null;
                // Equal values are ignored, so assigning the current value raises no OnChange.
                if (!object.Equals(value, this.value))
                {
                    this.value = value;
                    SetValueChanged(true);
                    UpdateText();
                    // Stores the assigned value again after UpdateText, in case writing the text
                    // re-ran the text parse and replaced the field with a less precise result,
                    // such as a format without a time.
                    this.value = value;
                    OnChange(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Strings are routed to Text, and values that are neither accepted by JNSCK.cna nor
        /// DateTime become null. The flag is cleared afterwards because the Value setter sets it.
        /// </summary>
        internal void SetDateTime(object value)
        {
            if (value is string)
            {
                this.Text = (string)value;
                ignoreChangeEvent = false;
                return;
            }
            if (!JNSCK.cna(value) && !(value is DateTime))
            {
                value = null;
            }
            this.Value = value;
            ignoreChangeEvent = false;
        }

        public void SetValueChanged(bool expr)
        {
            ignoreChangeEvent = expr;
        }

        void UpdateText()
        {
            inUpdateText = true;
            // When JNSCK.cna(value) holds the text is cleared; otherwise value is cast to DateTime
            // for formatting.
            if (JNSCK.cna(value))
            {
                base.Text = global::a.cli("");
            }
            else
            {
                if (format.Length > 0)
                {
                    base.Text = ((DateTime)value).ToString(format, formatInfo);
                }
                else
                {
                    base.Text = ((DateTime)value).ToString(formatInfo);
                }
            }
            inUpdateText = false;
        }

        /// <summary>
        /// Sets the format used to display the date
        /// </summary>
        public void SetFormat(string value)
        {
            // Re-renders the text only when the format actually changes.
            if (value != this.format)
            {
                this.format = value;
                UpdateText();
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Unlike the Value setter, this writes the field directly and raises no OnChange
                // of its own. It parses with the current culture and stores null when the text is
                // not a date.
                if (value != base.Text)
                {
                    base.Text = value;
                    DateTime result = DateTime.MinValue;
                    if (DateTime.TryParse(base.Text, null,
                        DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out result))
                    {
                        this.value = result;
                        return;
                    }
                    this.value = null;
                }
            }
        }

        /// <summary>
        /// Overrides OnTextChanged. 
        /// </summary>
        /// <param name="te"></param>
        protected override void OnTextChanged(EventArgs te)
        {
            base.OnTextChanged(te);
            
            // Tries the exact format first, then the exact format allowing white space, then a
            // general parse. Any exception leaves value null.
            try
            {
                if (string.IsNullOrEmpty(Text))
                {
                    value = null;
                }
                else if (format != null && format.Length > 0)
                {
                    DateTime result = DateTime.Today;
                    if (DateTime.TryParseExact(Text, format, null,
                        DateTimeStyles.NoCurrentDateDefault, out result))
                    {
                        value = result;
                    }
                    else if (DateTime.TryParseExact(Text, format, null,
                        DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out result))
                    {
                        value = result;
                    }
                    else
                    {
                        value = DateTime.Parse(Text, null,DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault);
                    }
                }
                else
                {
                    value = DateTime.Parse(Text, null, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault);
                }
            }
            catch
            {
                value = null;
            }
            ignoreChangeEvent = true;
            // Skipped during UpdateText, because the Value setter raises OnChange itself after
            // formatting.
            if (!inUpdateText)
            {
                OnChange(EventArgs.Empty);
            }
        }
        
        protected override void OnControlStyleChanged()
        {
            if (calendar != null)
            {
                // Passes D() to the calendar as in InitializeCalendar, and copies the font from
                // D().bqj when that is a Control.
                calendar.ayi = D();
                if (D() != null && D().bqj is Control)
                {
                    calendar.Font = ((Control)D().bqj).Font;
                }
            }
        }
        
        internal class CalendarAccessibleObject : Control.ControlAccessibleObject
        {
            internal CalendarAccessibleObject(CalendarCombo owner) : base(owner) { }

            public override string Name
            {
                get
                {
                    return global::a.cli("ᒭᓊᓝᓎᒉᒬᓎᓕᓕᒉᒮᓍᓒᓝᓘᓛ");
                }
            }

            CalendarCombo CalendarControl
            {
                get
                {
                    return (CalendarCombo)Owner;
                }
            }

            public override AccessibleRole Role
            {
                get
                {
                    // Reports a combo box for the Combo edit style and a drop list for any other
                    // style.
                    if (CalendarControl.k() == Janus.Windows.GridEX.EditControls.EditStyle.Combo)
                        return AccessibleRole.ComboBox;
                    else
                        return AccessibleRole.DropList;
                }
            }
            
            public override string Value
            {
                get
                {
                    if (JNSCK.cna(CalendarControl.Value))
                    {
                        return global::a.cli("");
                    }
                    else if (CalendarControl.Value is DateTime)
                    {
                        // Formats with a fixed pattern that the setter below parses back with the
                        // invariant culture, so this text can be round-tripped.
                        return ((DateTime)CalendarControl.Value).ToString(global::a.cli("ᒶᒶᒘᓍᓍᒘᓢᓢᓢᓢ"));
                    }
                    else
                    {
                        return string.Concat(CalendarControl.Value);
                    }
                }
                set
                {
                    DateTime? dt = null;
                    if (!string.IsNullOrEmpty(value))
                    {
                        try
                        {
                            // A parse failure is swallowed and leaves dt null, which clears the
                            // control's value.
                            dt = DateTime.ParseExact(value, global::a.cli("ᒶᒶᒘᓍᓍᒘᓢᓢᓢᓢ"),
                            (IFormatProvider)CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                        }
                        if (dt != null && dt.HasValue)
                        {
                            CalendarControl.Value = dt.Value;
                        }
                        else
                        {
                            CalendarControl.Value = null;
                        }
                    }
                    else
                    {
                        CalendarControl.Value = null;
                    }
                }
            }
        }
    }
}
