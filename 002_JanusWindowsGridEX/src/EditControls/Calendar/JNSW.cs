/*
 * A combo-style edit control keeps a date value in step with its text and offers a calendar
 * drop-down for picking a date. Each text change is parsed into currentValue, first with the exact
 * format, then with a general parse, and null if both fail; it also marks the control modified.
 * Changing the format or format provider re-renders the text from currentValue with updatingText
 * set, so OnChange is skipped for that change. Opening the drop-down seeds the calendar with the
 * current date or today. Closing it without cancel writes the picked date back and raises the
 * date-selected event.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
    internal class JNSW : Janus.Windows.GridEX.EditControls.Calendar.JNSV
    {
        private Janus.Windows.GridEX.EditControls.Calendar.JNSX calendar;
        private Janus.Windows.GridEX.EditControls.Calendar.JNSAD dateSelectedHandler;
        private System.Object currentValue;
        private System.Boolean isModified;
        private System.IFormatProvider formatProvider;
        /// <summary>
        /// Output pattern used both for display and as the first pattern tried when parsing text
        /// back into a date.
        /// </summary>
        private System.String format = global::b.a("ᓍ");
        /// <summary>
        /// Set only while UpdateText rewrites the text, so OnTextChanged can tell a re-render from
        /// a user edit.
        /// </summary>
        private System.Boolean updatingText = false;
        public JNSW()
            : base()
        {
            formatProvider = Janus.Windows.GridEX.Internal.JNSBA.a();
            base.SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
            // Builds the calendar before the combo style is applied.
            this.InitializeCalendar();
            base.a(EditStyle.Combo);
        }
        private void InitializeCalendar()
        {
            calendar = this.CreateCalendar();
            calendar.a(global::b.a(""));
            calendar.b(global::b.a(""));
            calendar.rx = D();
            // The calendar stays hidden until DropListControl shows it.
            calendar.Visible = false;
        }
        private Janus.Windows.GridEX.EditControls.Calendar.JNSX CreateCalendar()
        {
            return new Janus.Windows.GridEX.EditControls.Calendar.JNSX();
        }
        public System.String c()
        {
            return calendar.H();
        }
        public void a(System.String aa)
        {
            calendar.a(aa);
        }
        public System.String d()
        {
            return calendar.I();
        }
        public void b(System.String aa)
        {
            calendar.b(aa);
        }
        protected override void OnDropHide(System.Boolean cancel)
        {
            Janus.Windows.GridEX.Internal.JNSBA.caq(this);
            if (!cancel)
            {
                // The calendar having no selection empties the value and text.
                if (calendar.z() == null)
                {
                    this.a((System.Object)null);
                    Text = global::b.a("");
                }
                else
                {
                    // The write-back happens only when there was no value or the picked date
                    // differs from the stored date, so re-picking the same day leaves the text,
                    // time of day and event untouched.
                    if (currentValue == null || ((System.DateTime)currentValue).Date != ((System.DateTime)calendar.z()))
                    {
                        System.DateTime aa = (System.DateTime)calendar.z();
                        if (currentValue != null)
                        {
                            // The old time of day carries over to the new date: a value at 14:30
                            // becomes the picked day at 14:30.
                            aa = aa.Add(((System.DateTime)currentValue).TimeOfDay);
                        }
                        this.a(aa);
                        // Runs after the text is set, so Text.Length is the length of the new
                        // text.
                        this.a(Text.Length, 0);
                        OnDateSelected(new Janus.Windows.GridEX.EditControls.Calendar.JNSAC((System.DateTime)calendar.z()));
                    }
                }
            }
            // The calendar is told about the close only after the value has been written back.
            calendar.g(cancel);
            base.OnDropHide(cancel);
        }
        protected override void OnScrollMouseDown()
        {
            base.OnScrollMouseDown();
        }
        protected internal override System.Windows.Forms.Control GetDropControl()
        {
            return calendar;
        }
        protected override void DropListControl(System.Boolean setCapture)
        {
            base.DropListControl(setCapture);
            System.Drawing.Rectangle aa = E();
            // Converts the client-area rectangle to screen coordinates for positioning the
            // drop-down.
            aa.Location = base.PointToScreen(aa.Location);
            if (currentValue != null && currentValue != System.DBNull.Value)
            {
                // If currentValue is not a DateTime, the cast throws and the calendar falls back
                // to today.
                try
                {
                    calendar.c(((System.DateTime)currentValue).Date);
                }
                catch
                {
                    calendar.c(System.DateTime.Today);
                }
            }
            else
            {
                calendar.c(System.DateTime.Today);
            }
            calendar.a(rn);
            calendar.a(aa, (Janus.Windows.GridEX.EditControls.Calendar.JNSU)this);
            Janus.Windows.GridEX.Internal.JNSBA.a(calendar, setCapture);
        }
        protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs me)
        {
            base.OnMouseUp(me);
            if (base.i())
            {
                Janus.Windows.GridEX.Internal.JNSBA.a(calendar, true);
            }
        }
        /// <summary>
        /// Synchronized locks the instance, so adding and removing handlers cannot race.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        internal void a(Janus.Windows.GridEX.EditControls.Calendar.JNSAD aa)
        {
            dateSelectedHandler += aa;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        internal void b(Janus.Windows.GridEX.EditControls.Calendar.JNSAD aa)
        {
            dateSelectedHandler -= aa;
        }
        protected internal virtual void OnDateSelected(Janus.Windows.GridEX.EditControls.Calendar.JNSAC e)
        {
            if (dateSelectedHandler != null)
            {
                dateSelectedHandler(this, e);
            }
        }
        protected override System.Boolean ProcessDialogKey(System.Windows.Forms.Keys keyData)
        {
            // While base.i() is true, every dialog key except Tab goes to the calendar, and its
            // result replaces normal dialog handling. Tab still reaches the base class so focus
            // can move on.
            if (base.i() && keyData != System.Windows.Forms.Keys.Tab)
            {
                return calendar.a(keyData);
            }
            return base.ProcessDialogKey(keyData);
        }
        public System.Object e()
        {
            // Text that could not be parsed is returned as-is, so a caller gets the raw input
            // instead of losing it. DBNull.Value stands for no value.
            if (currentValue == null && Text != global::b.a(""))
            {
                return Text;
            }
            else if (currentValue == null)
            {
                return System.DBNull.Value;
            }
            return currentValue;
        }
        public void a(System.Object aa)
        {
            // Formattable values use the current format and provider. Other values, null among
            // them, go through string concatenation.
            if (aa is System.IFormattable)
            {
                Text = global::b.a("") + ((System.IFormattable)aa).ToString(format, formatProvider);
            }
            else
            {
                Text = global::b.a("") + aa;
            }
        }
        /// <summary>
        /// Loads a value without marking the control modified. Setting Text runs OnTextChanged,
        /// which sets the modified flag, so the flag is cleared afterward. Strings are taken
        /// verbatim, not formatted.
        /// </summary>
        internal void b(System.Object aa)
        {
            if (aa is System.String)
            {
                Text = (System.String)aa;
                isModified = false;
                return;
            }
            this.a(aa);
            isModified = false;
        }
        public System.Boolean f()
        {
            return isModified;
        }
        public void a(System.Boolean aa)
        {
            isModified = aa;
        }
        private void UpdateText()
        {
            updatingText = true;
            if (Janus.Windows.GridEX.Internal.JNSBA.cas(currentValue))
            {
                base.Text = global::b.a("");
            }
            else if (format.Length > 0)
            {
                // A non-empty format is applied explicitly. An empty one falls back to the
                // provider's default DateTime pattern.
                base.Text = ((System.DateTime)currentValue).ToString(format, formatProvider);
            }
            else
            {
                base.Text = ((System.DateTime)currentValue).ToString(formatProvider);
            }
            updatingText = false;
        }
        public System.IFormatProvider h()
        {
            return formatProvider;
        }
        public void a(System.IFormatProvider aa)
        {
            // Reference comparison means an equal but distinct provider still triggers a
            // re-render.
            if (aa != formatProvider)
            {
                formatProvider = aa;
                UpdateText();
            }
        }
        public System.String i()
        {
            return format;
        }
        public void c(System.String aa)
        {
            // Re-renders only on an actual change, so assigning the same format does not rewrite
            // the text.
            if (aa != format)
            {
                format = aa;
                UpdateText();
            }
        }
        public override System.String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Skipping identical assignments avoids a redundant reparse and the modified flag
                // being set again.
                if (value != base.Text)
                {
                    base.Text = value;
                }
            }
        }
        protected override void OnTextChanged(System.EventArgs te)
        {
            base.OnTextChanged(te);
            try
            {
                if (base.Text == global::b.a(""))
                {
                    currentValue = null;
                }
                else
                {
                    try
                    {
                        // NoCurrentDateDefault gives time-only input the default date rather than
                        // today. An empty or mismatching format makes ParseExact throw, which
                        // drops through to the general Parse.
                        currentValue = System.DateTime.ParseExact(base.Text, i(), formatProvider, System.Globalization.DateTimeStyles.AllowWhiteSpaces | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                    }
                    catch
                    {
                        currentValue = System.DateTime.Parse(base.Text, formatProvider, System.Globalization.DateTimeStyles.AllowWhiteSpaces | System.Globalization.DateTimeStyles.NoCurrentDateDefault);
                    }
                }
            }
            catch
            {
                // Text that neither parse accepts leaves no date, and e() then reports the raw
                // text.
                currentValue = null;
            }
            // Every text change marks the control modified, including re-renders from UpdateText.
            this.a(true);
            if (!updatingText)
            {
                OnChange(System.EventArgs.Empty);
            }
        }
        protected override void OnControlStyleChanged()
        {
            // calendar is null until InitializeCalendar runs in the constructor, so this guard
            // covers any call before that.
            if (calendar != null)
            {
                calendar.rx = D();
                // The calendar's font follows D().atj only when that object is a Control.
                if (D() != null && D().atj is System.Windows.Forms.Control)
                {
                    calendar.Font = ((System.Windows.Forms.Control)D().atj).Font;
                }
            }
        }
    }
}
