/*
 * A drop-down date editor: the text box shows the formatted value, and a MonthCalendarControl is
 * created hidden in the constructor, shown by DropListControl and read back in OnDropHide. The
 * field currentValue holds the parsed value and is kept in step with the text in both directions.
 * UpdateText formats it into the text, while the Text setter and OnTextChanged parse text back
 * into it. The updatingText flag marks formatting so the text-change path does not raise OnChange
 * a second time. OnDateSelected raises DateSelected after a new day is taken from the calendar.
 */
namespace Janus.Windows.GridEX.EditControls.Calendar
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Windows.Forms;
	using System.Security.Permissions;
	using Janus.Windows.GridEX.Internal;

	internal partial class CalendarCombo : EditControlBase
	{
		private MonthCalendarControl calendar;

		/// <summary>
		/// Null or a DateTime from parsing, but the Value setter stores any other non-string object
		/// exactly as given.
		/// </summary>
		private object currentValue;

		private bool modified;

		private IFormatProvider formatProvider;

		/// <summary>
		/// True only while UpdateText writes base.Text, so that OnTextChanged skips raising
		/// OnChange.
		/// </summary>
		private bool updatingText;

		private string customFormat = global::a.ciu("ᓍ");

		public CalendarCombo()
		{
			this.formatProvider = JNSCK.CultureInfo;
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.InitializeCalendar();
			this.a(EditStyle.Combo);
		}

		internal event CalendarDateEventHandler DateSelected;

		private void InitializeCalendar()
		{
			this.calendar = new MonthCalendarControl();
			this.calendar.a(global::a.ciu(""));
			this.calendar.b(global::a.ciu(""));
			this.calendar.controlStyle = this.D();
			this.calendar.Visible = false;
		}

		public string TodayButtonText
		{
			set
			{
				this.calendar.a(value);
			}
		}

		public string NoneButtonText
		{
			set
			{
				this.calendar.b(value);
			}
		}

		protected override void OnDropHide(bool cancel)
		{
			JNSCK.FocusControl(this);
			if (!cancel)
			{
				// A null from l() clears both value and text; otherwise the value is only replaced
				// when the day differs from the current one.
				if (this.calendar.l() == null)
				{
					this.Value = null;
					this.Text = global::a.ciu("");
				}
				else if (this.currentValue == null || ((DateTime)this.currentValue).Date != (DateTime)this.calendar.l())
				{
					// Keeps the old time of day: with 14:30 stored, the new value is the picked
					// day at 14:30.
					DateTime dateTime2 = (DateTime)this.calendar.l();
					if (this.currentValue != null)
					{
						dateTime2 = dateTime2.Add(((DateTime)this.currentValue).TimeOfDay);
					}
					this.Value = dateTime2;
					this.a(base.Text.Length, 0);
					this.OnDateSelected(new CalendarDateEventArgs((DateTime)this.calendar.l()));
				}
			}
			// Runs on both the cancel and accept paths, so the calendar closes either way.
			this.calendar.CloseDropDown(cancel);
			MaskEdit maskEdit = this.ec as MaskEdit;
			if (maskEdit != null)
			{
				maskEdit.qn = true;
			}
			base.OnDropHide(cancel);
		}

		protected override void OnScrollMouseDown()
		{
			base.OnScrollMouseDown();
		}

		protected internal override Control GetDropControl()
		{
			return this.calendar;
		}

		protected override void DropListControl(bool setCapture)
		{
			base.DropListControl(setCapture);
			Rectangle rectangle = this.E();
			rectangle.Location = base.PointToScreen(rectangle.Location);
			// With no current value, c() is skipped.
			if (this.currentValue != null)
			{
				try
				{
					this.calendar.c(((DateTime)this.currentValue).Date);
				}
				catch
				{
					// If the cast or the call throws, today is used instead.
					this.calendar.c(DateTime.Today);
				}
			}
			this.calendar.SetSelectedFormatStyle(this.selectedItemFormatStyle);
			this.calendar.ShowDropDown(rectangle, this);
			JNSCK.SetCapture(this.calendar, setCapture);
			MaskEdit maskEdit = this.ec as MaskEdit;
			if (maskEdit != null)
			{
				maskEdit.qn = false;
			}
		}

		protected override void OnMouseUp(MouseEventArgs me)
		{
			base.OnMouseUp(me);
			if (this.i())
			{
				JNSCK.SetCapture(this.calendar, true);
			}
		}

		protected internal virtual void OnDateSelected(CalendarDateEventArgs e)
		{
			if (this.DateSelected != null)
			{
				this.DateSelected(this, e);
			}
		}

		[UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			bool result;
			// Tab always goes to the base, so focus can still move while i() is true; every other
			// key is handed to the calendar.
			if (this.i() && keyData != Keys.Tab)
			{
				result = this.calendar.a(keyData);
			}
			else
			{
				result = base.ProcessDialogKey(keyData);
			}
			return result;
		}

		public object Value
		{
			get
			{
				object result;
				// Text that failed to parse is returned as the raw string rather than as null.
				if (this.currentValue == null && !string.IsNullOrEmpty(base.Text))
				{
					result = base.Text;
				}
				else
				{
					result = this.currentValue;
				}
				return result;
			}
			set
			{
				// Strings are parsed by the Text setter instead of being stored.
				string text = value as string;
				if (text != null)
				{
					this.Text = text;
					return;
				}
				if (value == DBNull.Value)
				{
					value = null;
				}
				// Equal values, including null twice, return without marking modified or raising
				// OnChange.
				if (!object.Equals(value, this.currentValue))
				{
					this.currentValue = value;
					this.IsModified = true;
					this.UpdateText();
					// Writing base.Text in UpdateText reparses the text into currentValue, so the
					// exact object passed in is restored, including any part the format drops.
					this.currentValue = value;
					this.OnChange(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Loads a value without leaving it marked modified; anything neither null by JNSCK.IsNull
		/// nor a DateTime becomes null.
		/// </summary>
		internal void SetValue(object A_0)
		{
			string text = A_0 as string;
			if (text != null)
			{
				this.Text = text;
				this.modified = false;
				return;
			}
			if (!JNSCK.IsNull(A_0) && !(A_0 is DateTime))
			{
				A_0 = null;
			}
			this.Value = A_0;
			this.modified = false;
		}

		public bool IsModified
		{
			set
			{
				this.modified = value;
			}
		}

		private void UpdateText()
		{
			this.updatingText = true;
			if (JNSCK.IsNull(this.currentValue))
			{
				base.Text = global::a.ciu("");
			}
			else
			{
				if (this.customFormat.Length > 0)
				{
					base.Text = ((DateTime)this.currentValue).ToString(this.customFormat, this.formatProvider);
				}
				else
				{
					// An empty format falls back to the provider's general date and time pattern.
					base.Text = ((DateTime)this.currentValue).ToString(this.formatProvider);
				}
			}
			this.updatingText = false;
		}

		public string CustomFormat
		{
			set
			{
				if (value != this.customFormat)
				{
					this.customFormat = value;
					this.UpdateText();
				}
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
				if (value != base.Text)
				{
					base.Text = value;
					DateTime dateTime = DateTime.MinValue;
					// Whitespace is tolerated, and NoCurrentDateDefault gives time-only text the
					// date of DateTime.MinValue instead of today; on failure currentValue becomes
					// null.
					if (DateTime.TryParse(base.Text, this.formatProvider, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault, out dateTime))
					{
						this.currentValue = dateTime;
					}
					else
					{
						this.currentValue = null;
					}
				}
			}
		}

		protected override void OnTextChanged(EventArgs te)
		{
			base.OnTextChanged(te);
			try
			{
				if (string.IsNullOrEmpty(base.Text))
				{
					this.currentValue = null;
				}
				else
				{
					// Tries the exact format, then that format with extra whitespace allowed, then
					// a general parse; Parse throws on failure and the catch sets null.
					if (this.customFormat != null && this.customFormat.Length > 0)
					{
						DateTime dateTime = DateTime.Today;
						if (DateTime.TryParseExact(base.Text, this.customFormat, this.formatProvider, DateTimeStyles.NoCurrentDateDefault, out dateTime))
						{
							this.currentValue = dateTime;
						}
						else
						{
							if (DateTime.TryParseExact(base.Text, this.customFormat, this.formatProvider, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault, out dateTime))
							{
								this.currentValue = dateTime;
							}
							else
							{
								this.currentValue = DateTime.Parse(base.Text, this.formatProvider, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
							}
						}
					}
					else
					{
						this.currentValue = DateTime.Parse(base.Text, this.formatProvider, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.NoCurrentDateDefault);
					}
				}
			}
			catch
			{
				this.currentValue = null;
			}
			// Every text change marks the control modified, including changes written by
			// UpdateText.
			this.IsModified = true;
			if (!this.updatingText)
			{
				this.OnChange(EventArgs.Empty);
			}
		}

		protected override void OnControlStyleChanged()
		{
			// The calendar may not exist yet, so it is checked before the style and the owner's
			// font are copied.
			if (this.calendar != null)
			{
				this.calendar.controlStyle = this.D();
				if (this.D() != null && this.D().Owner is Control)
				{
					this.calendar.Font = ((Control)this.D().Owner).Font;
				}
			}
		}
	}
}
