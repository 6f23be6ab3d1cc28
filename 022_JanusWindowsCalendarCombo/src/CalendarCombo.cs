/*
 * Keeps one current DateTime plus a null flag and lets the user edit it in one of two ways. In
 * Masked style the control draws the date as segments itself; in Free style it edits through a
 * child TextBox whose text is parsed back on leave, on Enter and on focus loss. Keyboard, mouse,
 * wheel, clipboard and spin-timer input all end in the Value setter. That setter clamps to the
 * calendar's MinDate and MaxDate, refreshes the display and raises ValueChanged and
 * BindableValueChanged. The drop-down calendar opens through ShowDropDownCalendar and reports back
 * through JNSE.OnDropListHide into CloseDropDown. TextBox events are relayed to the control's own
 * handlers with forwardingTextBoxEvent set, so shared handlers can tell the two routes apart.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Reflection;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Globalization;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.ComponentModel.Design;
namespace Janus.Windows.CalendarCombo
{
	#region CalendarCombo
	/// <summary>
	/// Represents a Windows CalendarCombo control.
	/// </summary>
	[LicenseProvider(typeof(CalendarLicenseProvider))]
	public partial class CalendarCombo : Control, JNSF, JNSE
	{
		#region Vars
		/// <summary>
		/// Drop-down calendar instance. It is also the only store for MinDate, MaxDate, the Today
		/// and None button texts and their visibility, so those properties read and write through
		/// it and this control keeps no copies.
		/// </summary>
		private Calendar calendar;
		/// <summary>
		/// GetButtonAt tests these buttons in a fixed order: drop-down, then up, then down, then
		/// check box. The constructor binds each one to this control with the integers 1, -1, 0 and
		/// 1 respectively.
		/// </summary>
		private JNSN dropDownButton, upButton, downButton, checkBoxButton;
		private ControlStyle buttonsStyle;
		/// <summary>
		/// Repeats the last spin while a spin button is held. Spin starts it at 300 ms and each
		/// productive tick sets 150 ms, so the first repeat waits twice as long as the ones after
		/// it.
		/// </summary>
		private Timer spinTimer;
		private CalendarLicenseProvider.ab license;
		/// <summary>
		/// When true the control shows no date, but currentValue still keeps the last date.
		/// BindableValue then reads as DBNull.Value and the Text getter returns an empty string
		/// outside Free style.
		/// </summary>
		private bool isNullDate = false;
		/// <summary>
		/// Set by CreateTextBox so that the next Value assignment runs even when the date is
		/// unchanged, as long as the TextBox holds text. The Value setter clears it when it acts,
		/// and a failed parse in ParseText clears it too.
		/// </summary>
		private bool forceValueUpdate = false;
		/// <summary>
		/// Backing store of Value. Painting, Free-style formatting and the spin paths read this
		/// field directly, so they skip the commit of pending input that the Value getter performs.
		/// </summary>
		private System.DateTime currentValue;
		private string customFormat = "";
		private DateFormat dateFormat = DateFormat.Short;
		/// <summary>
		/// Tokens built from the current format string by BuildSegments. Masked painting,
		/// hit-testing and segment navigation all walk this array from first to last, so its order
		/// is the on-screen order.
		/// </summary>
		private PRIREREL[] segments;
		private bool useThemes = true;
		private bool buttonsEnabled = true;
		private bool mouseOver = false;
		private ControlStyle controlStyle;
		private BorderStyle borderStyle = BorderStyle.Sunken;
		private bool autoSize = true;
		private bool showDropDown = true;
		private bool showUpDown = false;
		/// <summary>
		/// Segment that receives typed characters and spin steps. The SelectedSegment setter keeps
		/// it null while the check box is shown and unchecked, which is how unchecking blocks
		/// editing.
		/// </summary>
		private PRIREREL selectedSegment;
		/// <summary>
		/// Button held down with the mouse. Assigning through the PressedButton property, rather
		/// than the field, is what triggers the button's action in OnButtonPressed.
		/// </summary>
		private JNSN pressedButton;
		/// <summary>
		/// Button under the pointer while no mouse button is down. OnPaint only draws it specially
		/// when themes are off or no area is themed.
		/// </summary>
		private JNSN hotButton;
		/// <summary>
		/// Created lazily by the FlatBorderPen property and disposed by ResetFlatBorderPen after
		/// every paint and on every colour change, so a pen with an outdated colour is never
		/// reused.
		/// </summary>
		private Pen flatBorderPen;
		private Color flatBorderColor = SystemColors.ControlDark;
		private ThemedArea themedAreas = ThemedArea.All;
		private bool isChecked = true;
		/// <summary>
		/// Inset in pixels that OnMouseDown uses to ignore clicks on the border strip.
		/// UpdateBorderWidth sets it to 0, 1 or 2 depending on theme and BorderStyle.
		/// </summary>
		internal int borderWidth;
		private bool showCheckBox = false;
		private bool nullable = false;
		/// <summary>
		/// Both counts are handed to calendar.Drop each time the drop-down opens. Their setters
		/// store any integer without checks, and a change only shows at the next drop.
		/// </summary>
		private int dropDownColumns = 1;
		private int dropDownRows = 1;
		/// <summary>
		/// Delegate fields behind the public events, whose add and remove accessors are
		/// synchronized. DroppingDown does not use a field and instead lives in the Events list
		/// under the droppingDownEvent key.
		/// </summary>
		private EventHandler bindableValueChanged;
		private EventHandler todayButtonClick;
		private EventHandler noneButtonClick;
		private EventHandler valueChanged;
		private EventHandler dropDown;
		private static readonly object droppingDownEvent = new object();
		private EventHandler closeUp;
		private EventHandler checkedChanged;
		/// <summary>
		/// Step sizes for years, months, days, hours, minutes and seconds, handed to the selected
		/// segment on every spin. The Increment properties validate their input before storing it
		/// here.
		/// </summary>
		JNSG increments = new JNSG();
		/// <summary>
		/// True from ShowDropDownCalendar until CloseDropDown. While set, keys and the mouse wheel
		/// go to the calendar, and IsInputKey stops claiming arrow keys and Delete.
		/// </summary>
		private bool droppedDown;
		private FlatBorderHoverBehavior flatBorderHoverBehavior = FlatBorderHoverBehavior.HighLight;
		/// <summary>
		/// Exists only in Free edit style. Many methods branch on this being non-null rather than
		/// on EditStyle, so creating and removing it must stay tied to ApplyEditStyle.
		/// </summary>
		private TextBox textBox;
		private EditStyle editStyle = EditStyle.Masked;
		private bool readOnly = false;
		/// <summary>
		/// True while a TextBox event is being relayed into this control's OnKeyDown, OnKeyUp,
		/// OnKeyPress or mouse handlers. Those handlers still raise the base events for subscribers
		/// but skip their own segment and button logic.
		/// </summary>
		private bool forwardingTextBoxEvent = false;
		/// <summary>
		/// Set only while OnGotFocus moves focus into the TextBox, so that textBox_GotFocus does
		/// not call OnGotFocus again and recurse.
		/// </summary>
		private bool focusingTextBox = false;
		#endregion
		
		#region Constructor
		/// <summary>
		/// Validates the license before any other setup, then builds the calendar, spin timer and
		/// buttons, sets the painting styles and parses the initial Short format into segments.
		/// BackColor is assigned last because OnBackColorChanged writes to controlStyle, which must
		/// already exist at that point.
		/// </summary>
		public CalendarCombo()
		{
			#region CheckLicense
			// At run time validation runs under a lock, with LicenseManager's context replaced by
			// a JNSI instance and locked for the call. At design time the current context is used
			// as it is.
			if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// CurrentContext is process-wide, so locking on the LicenseManager type serializes
				// this swap with any other code that locks the same type object.
				lock (typeof(LicenseManager))
				{
					LicenseContext previousContext = LicenseManager.CurrentContext;
					try
					{
						LicenseManager.CurrentContext = new JNSI();
						LicenseManager.LockContext(licenseLock);
						this.license = (CalendarLicenseProvider.ab) LicenseManager.Validate(typeof(CalendarCombo), this);
					}
					finally
					{
						// The unlock and the restore of the previous context sit in finally, so
						// they also run when Validate throws and the process-wide context is not
						// left swapped or locked.
						LicenseManager.UnlockContext(licenseLock);
						LicenseManager.CurrentContext = previousContext;
					}
				}
			}
			else
			{
				this.license = (CalendarLicenseProvider.ab) LicenseManager.Validate(typeof(CalendarCombo), this);
			}
			#endregion

			// CreateCalendar returns a plain Calendar instead of a JNSS when the unmanaged code
			// permission is denied.
			this.calendar = CreateCalendar();
			// The calendar's Enabled state drives ButtonsEnabled, which gates both the drop-down
			// button's painting and its action.
			this.calendar.EnabledChanged += new EventHandler(calendar_EnabledChanged);
			this.spinTimer = new Timer();
			this.spinTimer.Enabled = false;
			// Only a starting value; Spin sets 300 ms right before it enables the timer.
			this.spinTimer.Interval = 150;
			this.spinTimer.Tick += new EventHandler(spinTimer_Tick);
			this.downButton = new JNSN(this, 1);
			this.upButton = new JNSN(this, -1);
			this.checkBoxButton = new JNSN(this, 0);
			this.dropDownButton = new JNSN(this, 1);
			// Starts at today's date with a zero time of day, the same default that ResetValue
			// restores and ShouldSerializeValue compares against.
			this.currentValue = DateTime.Today;
			// UserPaint with double buffering makes OnPaint do all drawing without flicker, and
			// ResizeRedraw repaints on every size change. Selectable lets Masked style take focus,
			// and ApplyEditStyle switches it off in Free style.
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.UserMouse, true);
			// Segments must exist before the first paint, because OnPaint walks the array without
			// a null check.
			this.BuildSegments();
			this.controlStyle = new ControlStyle(this);
			this.buttonsStyle = new ControlStyle(this);
			this.calendar.a(this.buttonsStyle);
			this.BackColor = SystemColors.Window;
		}
		#endregion

		#region BackColor

		/// <summary>
		/// Gets or sets the background color of the control.
		/// </summary>
		public new Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		/// <summary>
		/// Determines whether the BackColor property was changed from its default value.
		/// </summary>
		/// <returns>true if the BackColor property was changed from its default value; otherwise false.</returns>
		public bool ShouldSerializeBackColor()
		{
			// The designer writes BackColor only when it differs from SystemColors.Window, the
			// value ResetBackColor restores.
			return !this.BackColor.Equals(SystemColors.Window);
		}

		/// <summary>
		/// Resets the BackColor property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			this.BackColor = SystemColors.Window;
		}
		#endregion	
		
		#region LicenseProvider
		internal CalendarLicenseProvider.ac GetValideLicense()
		{
			return this.license.a();

		}
		#endregion
		#region GetCalendarComboVersion
		/// <summary>
		/// Gets the CalendarCombo version.
		/// </summary>
		/// <returns>A string representing the current CalendarCombo version.</returns>
		/// <remarks>Used for support.</remarks>
		public static string GetCalendarComboVersion()
		{
			// Reads the version of whichever assembly is loaded at run time.
			return typeof(CalendarCombo).Assembly.GetName().Version.ToString();
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Releases the resources used by the control.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The license object is disposed only on explicit disposal; finalization runs just the
			// base.
			if (disposing && this.license != null)
				this.license.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Demands the unmanaged code permission first. When the demand throws SecurityException,
		/// as it does under partial trust, a plain Calendar is returned instead of the JNSS
		/// subclass.
		/// </summary>
		private Calendar CreateCalendar()
		{
			try
			{
				CodeAccessPermission caperm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				caperm.Demand();
				return CreateNativeCalendar();
			}
			catch (SecurityException)
			{
				return new Calendar();
			}
		}

		private Calendar CreateNativeCalendar()
		{
			return new JNSS();
		}

		#region Event handler

		/// <summary>
		/// Mirrors the calendar's Enabled state onto ButtonsEnabled, so the drop-down button paints
		/// and behaves as disabled whenever the calendar is.
		/// </summary>
		private void calendar_EnabledChanged(object sender, System.EventArgs e)
		{
			this.ButtonsEnabled = calendar.Enabled;
		}

		/// <summary>
		/// Repeats the held spin button's step only while pressedButton is set, its a() returns
		/// true and a segment is selected. Otherwise the tick does nothing, and OnButtonPressed
		/// stops the timer once PressedButton returns to null.
		/// </summary>
		private void spinTimer_Tick(object sender, EventArgs e)
		{
			if (this.pressedButton != null && this.pressedButton.a() && selectedSegment != null)
			{
				if (this.pressedButton == upButton)
				{
					// The up button steps with the segment's a method and any other pressed button
					// with its b method, each given the shared increments and assigned through
					// Value so clamping and events apply.
					this.Value = this.selectedSegment.a(this.currentValue, increments);
				}
				else
				{
					this.Value = this.selectedSegment.b(this.currentValue, increments);
				}

				// After the first 300 ms delay set by Spin, repeats follow every 150 ms.
				this.spinTimer.Interval = 150;
			}
		}
		#endregion

		#region EndEdit

		#region EndEdit
		/// <summary>
		/// Exits the current editing session.
		/// </summary>
		public void EndEdit()
		{
			// In Free style ParseText moves the TextBox text into the value. In Masked style the
			// selected segment's mt result replaces currentValue directly, not through Value, and
			// the segment is then passed false, the new value and true.
			this.ParseText();
			if (this.EditStyle == EditStyle.Masked)
			{
				if (this.selectedSegment != null)
				{
					this.currentValue = this.selectedSegment.mt(this.currentValue);

					this.selectedSegment.a(false);
					this.selectedSegment.a(this.currentValue);
					this.selectedSegment.a(true);
				}
			}
		}
		#endregion
		#endregion

		#region BindableValue
		/// 
		/// <summary> 
		///  This property is intended to support this control 
		///  being bound to other fields on the form and is hidden from
		///  display at design time.
		/// </summary>
		/// 
		[ 
		Bindable( true ),
		Browsable(false),
		Description("Represents a date, or null (Nothing in Visual Basic), associated with the control.")
		] 
		public object BindableValue 
		{ 
			// Returns DBNull.Value rather than a DateTime when no date is set, which is the form
			// data binding uses for a database null. Otherwise it reads Value, which also commits
			// any pending input.
			get
			{
				if (this.isNullDate)
					return DBNull.Value;
				return Value;
				
			}
			set 
			{ 
				// Accepts null or DBNull, which clear the date, a DateTime, or a string; any other
				// type throws ArgumentException.
				if (value == null || value == DBNull.Value)
				{
					this.IsNullDate = true;
				}
				else if (value is DateTime)
				{
					// The null flag is cleared before assigning, so the date becomes visible even
					// when it equals currentValue and the Value setter would otherwise do nothing.
					this.IsNullDate = false;
					this.Value = (DateTime)value;
				}
				else if (value is string)
				{
					try 
					{
						// Strings are parsed by DateTime.Parse with the current thread culture,
						// and the result goes through Value, so it is clamped like any other
						// assignment.
						DateTime newVal = DateTime.Parse(((string)value));
						this.Value = newVal;
					}
					catch
					{
						// Every parse failure is rethrown as a plain ArgumentException, so callers
						// see one exception type for bad input.
						throw new ArgumentException();
					}
				}
				else 
				{
					throw new ArgumentException();
				}
			} 
		} 
		#endregion
		
		#region IsNullDate
		/// <summary>
		/// Indicates whether the Value property is null.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether the Value property is null.")]
		public bool IsNullDate
		{
			get { return this.isNullDate; }
			// Only a real change acts: it refreshes the TextBox, repaints and raises
			// BindableValueChanged. ValueChanged is not raised, since currentValue itself is
			// untouched.
			set
			{
				if (this.isNullDate != value)
				{
					this.isNullDate = value;
					this.UpdateTextBox();
					Invalidate();
					OnBindableValueChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Writes the display text into the Free-style TextBox: empty when null, otherwise
		/// currentValue formatted with the current format string and the application culture. It
		/// does nothing in Masked style or before the TextBox exists.
		/// </summary>
		private void UpdateTextBox()
		{
			if (this.EditStyle == EditStyle.Free)
				if (this.textBox != null)
				{
					if (this.isNullDate)
					{
						this.textBox.Text = "";
					}
					else
					{
						this.textBox.Text = this.currentValue.ToString(this.GetFormatString(), Application.CurrentCulture);
					}

				}
		}
		#endregion

		#region Value
		/// 
		/// <summary>
		///    <para>
		///       Gets or sets the date-time value assigned to the control.
		///    </para>
		/// </summary>
		/// 
		/// <remarks>
		///    <para>
		///       By default this is set to today's date. The Value property
		///       can be set via databinding as well.
		///    </para>
		/// </remarks>
		/// 
		[ 
		Bindable( true ),
		Description("The date-time value assigned to the control."),
		] 
		public DateTime Value 
		{ 
			// Reading Value first commits pending input. ParseText takes the Free-style TextBox
			// text, and in Masked style the selected segment's mt result is folded into
			// currentValue. So a binding read or a debugger watch can change currentValue.
			get 
			{
				this.ParseText();
				if (this.EditStyle == EditStyle.Masked)
					if (this.selectedSegment != null)
					{
						this.currentValue = this.selectedSegment.mt(this.currentValue);
						this.selectedSegment.a(false);
						this.selectedSegment.a(this.currentValue);
						this.selectedSegment.a(true);
					}
				return this.currentValue; 
			} 
			// Clamps to the calendar's range, so a value one day after MaxDate is stored as
			// MaxDate itself. It then acts only on a real change, or on the first assignment after
			// the Free-style TextBox is created while it holds text.
			set 
			{ 
				#region Check Valid Date
                if (value < this.MinDate)
                    value = this.MinDate;
                if (value > this.MaxDate)
                    value = this.MaxDate;
				#endregion
                // && binds tighter than ||, so this reads: the value differs, or forceValueUpdate
                // is set and the TextBox exists with non-empty text.
                if (value != this.currentValue || forceValueUpdate && textBox != null && textBox.Text != "")
                {
                    #region Set Value
					// Assigning a date always ends the null state. Going through the IsNullDate
					// property raises BindableValueChanged for that switch, and it is raised again
					// below for the new value.
					if (this.isNullDate)
						this.IsNullDate = false;
                    this.forceValueUpdate = false;                        
					this.currentValue = value;
                    
                    if (EditStyle == EditStyle.Masked)
                    {
                        // Deselecting and reselecting the same segment runs the SelectedSegment
                        // setter twice, so the segment is set up again from the new currentValue.
                        // When the check box is shown and unchecked, the segment stays deselected.
                        PRIREREL prev = this.selectedSegment;
						this.SelectedSegment = null;
                        this.SelectedSegment = prev;
                        this.h();
                    }
                    else
                    {
						// In Free style the TextBox text is rewritten from the new value instead.
						this.UpdateTextBox();
                    }
                    Invalidate();
                    #endregion
                    // ValueChanged fires before BindableValueChanged, and by then the new value is
                    // already stored, so handlers of either event read the updated value.
                    OnValueChanged( EventArgs.Empty );
					OnBindableValueChanged(System.EventArgs.Empty);
                }
			} 
		} 
		/// <summary>
		/// Free style only: turns the TextBox text into the value. Empty text means null only when
		/// Nullable is set. Other text is tried first against the exact current format and then
		/// with a general culture parse. Under en-US with Short format, text in the M/d/yyyy
		/// pattern matches exactly, while a spelled-out month falls back to DateTime.Parse.
		/// </summary>
		private void ParseText()
		{
			if (this.textBox != null)
			{
				if (this.EditStyle == EditStyle.Free)
				{
					if (this.textBox.Text == "" && this.nullable)
					{
						if (!this.isNullDate)
						{
							this.isNullDate = true;
							OnBindableValueChanged(System.EventArgs.Empty);
						}
					}
					else
					{
						try
						{
							DateTime val;
							try
							{
								// ParseExact throws on any mismatch with the pattern, and the
								// inner catch turns that into the more lenient general parse.
								val = DateTime.ParseExact(this.textBox.Text, this.GetFormatString(), Application.CurrentCulture.DateTimeFormat);
							}
							catch
							{
								val = DateTime.Parse(this.textBox.Text, Application.CurrentCulture.DateTimeFormat);

							}
							// A different date goes through Value, which clamps it, refreshes the
							// TextBox and raises both events.
							if (val != currentValue)
							{
								this.Value = val;
								this.isNullDate = false;
							}
							else
							{
								// Same date as before, so only the null state can have changed,
								// and only BindableValueChanged is raised for it.
								if (this.isNullDate)
								{
									this.isNullDate = false;
									OnBindableValueChanged(System.EventArgs.Empty);
								}
							}
						}
						catch
						{
							// Text that fails both parses marks the date as null. currentValue
							// keeps the last good date.
							if (!this.isNullDate)
							{
								this.isNullDate = true;
								OnBindableValueChanged(System.EventArgs.Empty);
							}
							this.forceValueUpdate = false;
						}
					}
				}

			}
		}
		#endregion

		#region ResetValue
		/// <summary>
		/// Resets the Value property to its default value.
		/// </summary>
		/// <remarks>
		/// Use <see cref="ShouldSerializeValue"/> to determine if the property
		/// value has changed from the default.
		/// </remarks>
		public void ResetValue()
		{
			// Writes the field directly to today's date, so unlike the Value setter it does no
			// clamping, repainting or event raising.
			this.currentValue = System.DateTime.Today;
		}
		#endregion
		
		#region ShouldSerializeValue
		/// <summary>
		/// Determines whether the Value property was changed from its default value.
		/// </summary>
		/// <returns>
		/// true if the Value property was changed from its default value; otherwise false.
		/// </returns>
		public bool ShouldSerializeValue()
		{
			// The designer writes Value only when it differs from today's date at the moment of
			// serialization.
			return !this.currentValue.Equals(System.DateTime.Today);
		}
		#endregion
		
		#region CustomFormat

		/// 
		/// <summary>
		/// Gets or sets the custom date-time format string.
		/// </summary>
		/// 
		[ 
		DefaultValue( "" ),
		Localizable(true),
		Description("The custom date-time format string.")
		] 
		public string CustomFormat 
		{ 
			get 
			{ 
				return this.customFormat; 
			} 
			// A change rebuilds the segments, but the format is only used while DateFormat is
			// Custom; see GetFormatString.
			set 
			{  
				if( this.customFormat != value ) 
				{ 
					this.customFormat = value; 
					BuildSegments();
				} 
			} 
		} 
		#endregion

		#region DateFormat
		/// 
		/// <summary>
		/// Gets or sets the format of the date and time displayed
		/// in the control.
		/// </summary>
		/// 
		[ 
		DefaultValue( DateFormat.Short ),
		Localizable(true),
		Description("The format of the date and time displayed in the control.")
		]     
		public DateFormat DateFormat 
		{ 
			get 
			{ 
				return this.dateFormat; 
			} 
			set 
			{ 
				// Rejects numbers that are not DateFormat members, such as a cast of 9, with
				// InvalidEnumArgumentException before anything changes.
				if( !Enum.IsDefined( typeof(DateFormat), value ) ) 
				{ 
					throw new InvalidEnumArgumentException(); 
				} 
 
				if( this.dateFormat != value ) 
				{ 
					this.dateFormat = value; 
					this.h();
					BuildSegments();					
				} 
			} 
		} 

		#endregion

		#region GetFormatString

		/// <summary>
		/// Maps DateFormat to a format pattern from the current thread culture. Under en-US, for
		/// example, Short gives M/d/yyyy and Time gives h:mm:ss tt. Custom returns CustomFormat as
		/// stored, which can be empty.
		/// </summary>
		private string GetFormatString()
		{
			switch(this.dateFormat)  
			{ 
				case DateFormat.Custom: 
					return this.customFormat; 
				case DateFormat.DateTime: 
					return	DateTimeFormatInfo.CurrentInfo.ShortDatePattern + 
							"z" + 
							DateTimeFormatInfo.CurrentInfo.LongTimePattern; 

				case DateFormat.Long: 
					return DateTimeFormatInfo.CurrentInfo.LongDatePattern; 

				case DateFormat.Short: 
					return DateTimeFormatInfo.CurrentInfo.ShortDatePattern; 

				case DateFormat.Time: 
					return DateTimeFormatInfo.CurrentInfo.LongTimePattern; 

				// Returns an empty string, from which BuildSegments produces no segments.
				default: 
					return ""; 
			}
		}

		#endregion

		#region Non-Browsable properties

		#region BackgroundImage
		/// 
		/// <summary>
		/// Specifies the background image of the CalendarCombo control (not implemented).
		/// </summary>
		/// 
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
			public override Image BackgroundImage 
		{ 
		   // Hidden from the designer and IntelliSense. OnPaint fills the whole client area, which
		   // covers any background image.
		   get
		   {
			   return base.BackgroundImage;
		   }
			set	
		   {
				base.BackgroundImage = value;
		   }
		} 
		#endregion

		#region ForeColor changed event handler
		/// <summary>
		/// Processes change of the ForeColor property.
		/// </summary>
		/// <param name="e">EventArgs object that provides data for the event.</param>
		protected override void OnForeColorChanged(System.EventArgs e)
		{
			// Keeps the Free-style TextBox text colour in step; CreateTextBox copies the colour at
			// creation.
			base.OnForeColorChanged(e);
			if (this.textBox != null)
				textBox.ForeColor = this.ForeColor;
		}
		#endregion

		#region SizeCHanged

		/// <summary>
		/// Occurs when the control is resized.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			h();
		}
		#endregion

		#region VisibleChanged
		/// <summary>
		/// Occurs when the value of the Visible property changes.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			h();
		}
		#endregion
	
		#region FontChanged
		/// <summary>
		/// Occurs when the value of the Font property changes.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			h();
		}
		#endregion

		#region EnableChanged
		/// <summary>
		/// Occurs when the value of the Enabled property changes.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			// A disabled control hides its TextBox, and OnPaint then draws Text itself inside the
			// TextBox bounds using the disabled brush.
			base.OnEnabledChanged(e);
			if (this.textBox != null)
				textBox.Visible = this.Enabled;
		}
		#endregion

		#region BackColorChanged
		/// <summary>
		/// Occurs when the value of the BackColor property changes.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			// controlStyle takes the new colour before the base raises BackColorChanged, and the
			// TextBox follows as well.
			this.controlStyle.ControlColor = this.BackColor;
			if (textBox != null)
				textBox.BackColor = this.BackColor;
			base.OnBackColorChanged(e);
		}
		#endregion
		
		#endregion

		#region Painting

		#region UseThemes
		/// <summary>
		/// Refreshed from JNSM.a() at the start of every paint. A change re-runs h() and requests
		/// another paint.
		/// </summary>
		private bool UseThemes
		{
			get
			{
				return this.useThemes;
			}
			set
			{
				if (this.useThemes != value)
				{
					this.useThemes = value;
					this.h();
					Invalidate();
				}
			}
		}
		#endregion
		#region ButtonsEnabled
		internal bool ButtonsEnabled
		{
			get
			{
				// True only when both the control and the calendar-driven flag are enabled; the
				// setter stores only the flag.
				return this.Enabled && this.buttonsEnabled;
			}
			set
			{
				if (this.buttonsEnabled != value)
				{
					this.buttonsEnabled = value;
					Invalidate();
				}
			}
		}
		#endregion
		#region OnPaintRegion
		/// 
		/// <summary>
		///    <para>
		///       Overrides <see langword='Control.OnPaint'/> .
		///    </para>
		/// </summary>
		///
		protected override void OnPaint(PaintEventArgs e)
		{
			// Paints in layers: background, then the value text (per segment in Masked style, the
			// whole Text in Free style), then the check box, drop-down and spin buttons, then the
			// hot button, and the border last so it sits on top. Each button and the border try
			// the JNSR themed renderer first and fall back to classic drawing when theming is off
			// for that area or the renderer returns false.
			this.UseThemes = JNSM.a();
			Brush brush;
			if (base.Enabled)
			{
				brush = new SolidBrush(this.BackColor);
				e.Graphics.FillRectangle(brush, base.ClientRectangle);
				brush.Dispose();
				// The text is greyed when the check box is shown and unchecked, and always when
				// the control is disabled.
				if (showCheckBox && !isChecked)
					brush = new SolidBrush(SystemColors.GrayText);
				else
					brush = new SolidBrush(this.ForeColor);
			}
			else
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, base.ClientRectangle);
				brush = new SolidBrush(SystemColors.GrayText);
			}
			if (this.EditStyle == EditStyle.Masked)
			{
				foreach (PRIREREL item in this.segments)
				{
					// Works on a copy of the segment rectangle, so widening it by one pixel below
					// leaves the segment's stored bounds unchanged.
					Rectangle rect = Rectangle.Inflate(item.hx,0,0);
					string text = item.a(this.currentValue,this.isNullDate);
					StringFormat fmt = item.hw;
					if (this.RightToLeft == RightToLeft.Yes)
						fmt.FormatFlags = fmt.FormatFlags | StringFormatFlags.DirectionRightToLeft;
					// A segment whose c() is true gets the highlight only while the control has
					// focus and the check box is absent or checked; otherwise it draws like every
					// other segment.
					if ((item.c()) && this.Focused)
					{
						if (isChecked || !showCheckBox)
						{
							e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
							if (fmt.Alignment == StringAlignment.Far)
							{
								rect.Width += 1;
							}
							e.Graphics.DrawString(text, Font, SystemBrushes.HighlightText, rect, fmt);
						}
						else
						{
							if (fmt.Alignment == StringAlignment.Far)
							{
								rect.Width += 1;
							}
							e.Graphics.DrawString(text, Font, brush, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), fmt);
						}
					}
					else
					{
						if (fmt.Alignment == StringAlignment.Far)
						{
							rect.Width += 1;
						}
						e.Graphics.DrawString(text, Font, brush, new RectangleF(rect.X, rect.Y, rect.Width, rect.Height), fmt);
					}
				}
			}
			else
			{
				// Free style draws Text inside the TextBox bounds. This shows while the TextBox is
				// hidden because the control is disabled.
				StringFormat fmt = new StringFormat();
				fmt.LineAlignment = StringAlignment.Center;
				e.Graphics.DrawString(this.Text, this.Font, brush, this.textBox.Bounds, fmt);
			}
			brush.Dispose();
			bool drawn = false;
			if (this.showCheckBox)
			{
				// Falls back to DrawCheckBox whenever themed drawing is off or the themed call
				// returns false.
				if (this.useThemes && this.IsThemedArea(ThemedArea.DropDownButton))
					drawn = JNSR.a(e.Graphics, this.checkBoxButton.ke, this.checkBoxButton.b(), this.checkBoxButton.a(), isChecked, this.Enabled);
				if (!drawn)
					this.DrawCheckBox(e.Graphics);
				// drawn is reset after each item so that one item's themed result does not
				// suppress the next item's fallback.
				drawn = false;
			}
				
			if (this.showDropDown)
			{
				if (this.useThemes && this.IsThemedArea(ThemedArea.DropDownButton))
					drawn = JNSR.a(e.Graphics, this.dropDownButton.ke, this.dropDownButton.b(), this.dropDownButton.a(), ButtonsEnabled);
				if (!drawn)
					dropDownButton.a(e.Graphics, this.buttonsStyle, ButtonsEnabled);
				drawn = false;
			}

			if (this.showUpDown)
			{
				if (this.useThemes && this.IsThemedArea(ThemedArea.SpinButtons))
					drawn = JNSR.b(e.Graphics, this.upButton.ke, this.upButton.b(), this.upButton.a(), this.Enabled);
				if (!drawn)
					this.upButton.a(e.Graphics, this.buttonsStyle, this.Enabled);
				drawn = false;
				if (this.useThemes && this.IsThemedArea(ThemedArea.SpinButtons))
					drawn = JNSR.c(e.Graphics, this.downButton.ke, this.downButton.b(), this.downButton.a(), this.Enabled);
				if (!drawn)
					this.downButton.a(e.Graphics, this.buttonsStyle, this.Enabled);
				drawn = false;
			}

			// The hot-button highlight is drawn only in classic mode, and only when
			// buttonsStyle.b() is true.
			if (!this.useThemes || this.themedAreas == ThemedArea.None)
	 			if (this.buttonsStyle.b() && this.hotButton != null)
					this.hotButton.a(e.Graphics, this.buttonsStyle, this.Enabled);
			// A themed border replaces every classic border style, including the flat hover
			// effects below.
			if (this.useThemes && this.IsThemedArea(ThemedArea.Border))
				drawn = JNSR.a(e.Graphics, base.ClientRectangle, this.Enabled);
			if (!drawn)
			{
				if (borderStyle == BorderStyle.Flat)
				{
					// A flat border changes while the pointer hovers, the drop-down is open or
					// focus is inside. HighLight redraws it with buttonsStyle.f(); PopUp draws a
					// SunkenLight3D border instead.
					if (this.mouseOver || this.droppedDown || this.ContainsFocus)
					{
						switch (this.flatBorderHoverBehavior)
						{
							case FlatBorderHoverBehavior.HighLight:
								JNSM.a(e.Graphics, this.buttonsStyle.f(), base.ClientRectangle);
								drawn = true;
								break;
							case FlatBorderHoverBehavior.PopUp:
								JNSM.a(e.Graphics, this.buttonsStyle, base.ClientRectangle, BorderStyle.SunkenLight3D);
								drawn = true;
								break;
						}
					}
				}
				if(!drawn)
				{
					JNSM.a(e.Graphics, this.controlStyle, base.ClientRectangle, this.borderStyle);
				}
			}
			// The pen is disposed after each paint, so the next paint recreates it from the
			// current FlatBorderColor.
			this.ResetFlatBorderPen();
		}
		#endregion

		#region MouseOver

		private bool MouseOver
		{
			get
			{
				return this.mouseOver;
			}
			set
			{
				// Only a flat border looks different on hover, so other styles skip the repaint.
				if (this.mouseOver != value)
				{
					this.mouseOver = value;
					if (this.borderStyle == BorderStyle.Flat)
						Invalidate();
				}
			}
		}
		#endregion
		#region DrawCheckBox
		/// <summary>
		/// Centres an 11 by 11 box in the check-box button area, shifted one pixel right. For
		/// bounds at (2,2), 16 wide and 20 high, the box starts at (2+2+1, 2+4) = (5,6) because of
		/// integer division. The outline uses the flat pen, or GrayText when disabled, and the fill
		/// uses the rectangle JNSM.a returns.
		/// </summary>
		private void DrawCheckBox(Graphics graphics)
		{
			Rectangle bounds = this.checkBoxButton.ke;
			Rectangle rect = new Rectangle(bounds.Left + (bounds.Width - 11)/2+1,bounds.Top + (bounds.Height-11)/2,11,11);
			if (this.Enabled)
				rect = JNSM.a(graphics, this.FlatBorderPen, rect);
			else
				rect = JNSM.a(graphics, SystemPens.GrayText, rect);
			if (this.Enabled)
				graphics.FillRectangle(SystemBrushes.Window, rect);
			else
				graphics.FillRectangle(SystemBrushes.Control, rect);
			if (isChecked)
				this.DrawCheckMark(graphics, rect);
		}
		#endregion
	
		#region DrawCheckMark
		/// <summary>
		/// Draws the tick one pixel column at a time, each column being a 3-pixel vertical segment.
		/// Note that the variable x holds the row and y holds the column. After shrinking the box
		/// by one pixel, the segment starts at top+2, top+3 and top+4 in the first three columns
		/// and then climbs by one row per column, which forms the check shape.
		/// </summary>
		private void DrawCheckMark(Graphics graphics, Rectangle bounds)
		{
			Pen pen = SystemPens.WindowText;
			if (!this.Enabled)
				pen = SystemPens.GrayText;
			bounds.Inflate(-1, -1);
			int x = bounds.Top+2;
			int y = bounds.Left;
			for (int i=0;i<bounds.Width;i++)
			{
				graphics.DrawLine(pen, y, x, y, x+2);
				if (i<2)
					x++;
				else
					x--;
				y++;
			}
		}
		#endregion

		#region FormatChanged
		/// <summary>
		/// Splits the current format string into PRIREREL tokens in one left-to-right pass. It then
		/// restores the selection by index, because the old segment objects are thrown away. The
		/// first constructor argument is true for literal runs and false for field runs, despite
		/// the name prevNumeric. For example, M/d/yyyy gives M, /, d, / and yyyy with flags false,
		/// true, false, true, false.
		/// </summary>
		private void BuildSegments()
		{
			if (this.EditStyle == EditStyle.Free)
				this.UpdateTextBox();
			// The selection is remembered as an index because the rebuilt tokens are new objects.
			// The catch below handles an index past the end of a shorter new format.
			int selectedIndex = -1;
			if ((this.selectedSegment!=null) && (this.segments!=null))
				for (int i=0; i<this.segments.Length;i++)
					if (this.selectedSegment == this.segments[i])
					{
						selectedIndex = i;
						break;
					}
			ArrayList tokens = new ArrayList();
			string frt = this.GetFormatString();
			string act = "";
			string prevChar = "";
			int position = 0;
			bool fromText = false;
			bool prevNumeric = false;
			// An empty format, such as Custom with no CustomFormat, leaves segments as an empty
			// array rather than null.
			if (frt.Length > 0)
			{
				do
				{
					string c = frt.Substring(position,1);
					// Each } toggles verbatim mode. Entering it flushes any pending token. Text
					// gathered while in it, letters included, is kept as literal, and the braces
					// themselves are dropped.
					if (c == "}")
					{
						fromText = !fromText;
						if (fromText && (act.Length > 0))
						{
							tokens.Add(new PRIREREL(prevNumeric,act));
							act = "";
						}
					}
					else if (fromText)
					{
						act = act + c;
						prevNumeric = true;
					}
					else
					{
						// Repeating the previous field letter extends the run, so yyyy becomes one
						// token. A different letter closes the pending token and starts a new one,
						// and because only the previous character is compared, yMy gives three
						// tokens.
						if (IsControlChar(c))
						{
							if (c == prevChar)
							{
								act = act + c;
							}
							else
							{
								if (act.Length > 0)
								{
									tokens.Add(new PRIREREL(prevNumeric, act));
								}
								act = c;
							}
							prevNumeric = false;
						}
						else if (c == "u")
						{
							if (act.Length > 0)
							{
								tokens.Add(new PRIREREL(false, act));
							}
							tokens.Add(new PRIREREL(false, "u"));
							act = "";
						}
						else if (c == "`")
						{
							if (act.Length > 0)
							{
								tokens.Add(new PRIREREL(false, act));
							}
							tokens.Add(new PRIREREL(false, "`"));
							act = "";
						}
						else
						{
							// Any other character extends a pending literal run, or closes a
							// pending field token and starts a new literal run. So a comma and
							// space after dddd form one literal token.
							if (prevNumeric)
							{
								act = act + c;
							}
							else
							{
								if (act.Length > 0)
								{
									tokens.Add(new PRIREREL(false, act));
								}
								act = c;
							}
							prevNumeric = true;
						}
					}
					
					prevChar = c;
					position++; 
				}
				while (position < frt.Length);
			
				// Flushes the final run, since the loop only closes a run when a character of
				// another kind follows.
				if (act.Length > 0)
				{
					tokens.Add(new PRIREREL(prevNumeric, act));
				}
			}
			// Replaces the whole array at once, so paint and hit-testing never see a half-built
			// list.
			this.segments = new PRIREREL[tokens.Count];
			tokens.CopyTo(this.segments);
			if (selectedIndex!=-1)
			{
				try
				{
					this.SelectedSegment = this.segments[selectedIndex];
				}
				catch
				{
					this.SelectedSegment = null;
				}
			}
			this.h();
		}

		/// <summary>
		/// Letters that form date and time fields. Matching is case-sensitive, so H (24-hour) and h
		/// (12-hour) are separate fields, as are M (month) and m (minute). Letters such as t, z and
		/// g are not listed and become literal text.
		/// </summary>
		private bool IsControlChar(string s)
		{
			if (s == "y")
				return true;
			if (s == "M")
				return true;
			if (s == "d")
				return true;
			if (s == "h")
				return true;
			if (s == "H")
				return true;
			if (s == "m")
				return true;
			if (s == "s")
				return true;
			if (s == "f")
				return true;
			return false;
		}
		#endregion

		#region DoubleClick
		/// <summary>
		/// Occurs when the control is double-clicked.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnDoubleClick(System.EventArgs e)
		{
			// Only forwards to the base; textBox_DoubleClick sends Free-style double-clicks here
			// too.
			base.OnDoubleClick(e);
		}
		#endregion

		#region Max-Min Date
		/// 
		/// <summary>
		/// Specifies the minimum date selectable from the application. 
		/// The default is 1/1/0100.
		/// </summary>
		/// 
		[
		TypeConverter(typeof( DateTimeConverter )),
		Editor(typeof(Janus.Windows.CalendarCombo.Design.DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Description("The minimum allowable date")
		]
		public DateTime MinDate 
		{ 
			get 
			{ 
				// The range lives in the calendar, read through calendar.s() here and calendar.p()
				// for MaxDate.
				return this.calendar.s(); 
			} 
			set 
			{ 
				this.calendar.j(value);
				// ClampValue pulls the current value inside the new range, going through Value so
				// the display and events follow.
				ClampValue();
			} 
		} 

		/// 
		/// <summary>
		///    <para>
		///       Specifies the maximum date selectable from the application.
		///    </para>
		/// </summary>
		/// 
		[ 
		TypeConverter(typeof( DateTimeConverter )),
		Editor(typeof(Janus.Windows.CalendarCombo.Design.DateTimeEditor), typeof(System.Drawing.Design.UITypeEditor)), 
		Description("The maximum allowable date")
		] 
		public DateTime MaxDate 
		{ 
			get 
			{ 
				return calendar.p(); 
			} 
			set 
			{ 
				this.calendar.i(value);
				ClampValue();
			} 
		} 
		/// <summary>
		/// Resets the MaxDate property to its default value.
		/// </summary>
		/// <remarks>
		/// Use <see cref="ShouldSerializeMaxDate"/> to determine if the property
		/// value has changed from the default.
		/// </remarks>
		public void ResetMaxDate()
		{
			// The default maximum is the date part of DateTime.MaxValue moved back one year, at
			// midnight; ShouldSerializeMaxDate tests against the same expression.
			System.DateTime maxDate = System.DateTime.MaxValue;
			maxDate = maxDate.Date;
			this.MaxDate = maxDate.AddYears(-1);
		}

		/// <summary>
		/// Determines whether the MaxDate property was changed from its default value.
		/// </summary>
		/// <returns>
		/// true if the MaxDate property was changed from its default value; otherwise false.
		/// </returns>
		public bool ShouldSerializeMaxDate()
		{
			return !this.MaxDate.Equals(System.DateTime.MaxValue.Date.AddYears(-1));
		}
		/// <summary>
		/// Determines whether the MinDate property was changed from its default value.
		/// </summary>
		/// <returns>
		/// true if the MinDate property was changed from its default value; otherwise false.
		/// </returns>
		public bool ShouldSerializeMinDate()
		{
			// The default minimum is DateTime.MinValue plus one month, matching ResetMinDate.
			return !this.MinDate.Equals(System.DateTime.MinValue.AddMonths(1));
		}
		/// <summary>
		/// Resets the MinDate property to its default value.
		/// </summary>
		/// <remarks>
		/// Use <see cref="ShouldSerializeMinDate"/> to determine if the property
		/// value has changed from the default.
		/// </remarks>
		public void ResetMinDate()
		{
			System.DateTime minDate = System.DateTime.MinValue;
			this.MinDate = minDate.AddMonths(1);
		}

		/// <summary>
		/// Goes through Value so clamping also repaints and raises change events; the Value setter
		/// clamps to the same bounds again.
		/// </summary>
		private void ClampValue()
		{
			if (this.currentValue < MinDate) 
				this.Value = MinDate;
			else if (this.currentValue > MaxDate)
				this.Value = MaxDate;
		}
		#endregion

		#region MouseDown/MouseUp
		private PRIREREL SelectedSegment
		{
			get
			{
				return this.selectedSegment;
			}
			// Changing the selection first commits the outgoing segment's mt result through Value,
			// so it is clamped and events fire. The new segment is then kept only if it is
			// non-null, its b() is true and the check box is not shown unchecked; otherwise the
			// selection becomes null.
			set
			{
				if (this.selectedSegment!=value)
				{
					if (this.selectedSegment!=null)
					{
						System.DateTime val = this.selectedSegment.mt(this.currentValue);
						this.selectedSegment.a(false);
						// The field is cleared before Value is assigned, so the Value setter's
						// deselect and reselect finds nothing selected and does not come back here
						// with the outgoing segment.
						this.selectedSegment = null;
						this.Value = val;
					}
					if ((value == null) || !value.b() || (this.showCheckBox && !isChecked))
						this.selectedSegment = null;
					else
						this.selectedSegment = value;
					if (this.selectedSegment!=null)
					{
						this.selectedSegment.a(this.currentValue);
						this.selectedSegment.a(true);
					}
					// h() runs on every real selection change, including a change to null.
					this.h();
				}
			}
		}

		/// <summary>
		/// Claims the arrow keys and Delete as input only while the drop-down is closed; when it is
		/// open they reach ProcessDialogKey, which offers them to the calendar first. Every other
		/// key returns false without asking the base, so Tab and Enter keep their dialog meaning.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Left:
				case Keys.Up:
				case Keys.Right:
				case Keys.Down:
				case Keys.Delete:
					return !this.droppedDown;
			}
			return false;
		}

		protected override bool IsInputChar(char charCode)
		{
			// Letters and digits always go on to OnKeyPress for typing into segments.
			if (char.IsLetterOrDigit(charCode))
				return true;
			return base.IsInputChar(charCode);
		}

		/// <summary>
		/// Runs segment edits only when a segment is selected, the key is unhandled and it did not
		/// come from the TextBox. Up and Down on a null date restore today's date instead of
		/// stepping. Left and Right move between segments, with their directions swapped in
		/// right-to-left layout.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (!e.Handled && this.selectedSegment != null && !this.forwardingTextBoxEvent)
			{
				switch (e.KeyCode)
				{
					case Keys.Delete:
						// Delete clears the date only when Nullable is set and the control is not
						// ReadOnly; otherwise the key is ignored.
						if (!this.ReadOnly && this.nullable)
						{
							this.IsNullDate = true;
						}
						break;
					case Keys.Up:
						if (!this.ReadOnly)
						{
							if (this.isNullDate)
							{
								// The null flag is cleared first so the date shows even when today
								// already equals currentValue, in which case assigning Value does
								// nothing.
								IsNullDate = false;
								this.Value = System.DateTime.Today;
							}
							else
								this.Value = this.selectedSegment.a(this.currentValue, increments);
						}
						break;
					case Keys.Down:
						if (!this.ReadOnly)
						{
							if (this.isNullDate)
							{
								IsNullDate = false;
								this.Value = System.DateTime.Today;
							}
							else
								this.Value  = this.selectedSegment.b(this.currentValue, increments);
						}
						break;
					case Keys.Left:
						if (this.RightToLeft == RightToLeft.No)
							this.SelectPreviousSegment();
						else
							this.SelectNextSegment();
						break;
					case Keys.Right:
						if (this.RightToLeft == RightToLeft.No)
							this.SelectNextSegment();
						else
							this.SelectPreviousSegment();
						break;
				}
			}
		}

		/// <summary>
		/// With the check box shown, space toggles Checked and does not move on; without it, space
		/// acts like a separator. The listed separators move to the next segment. Other characters
		/// go to the selected segment, and when its a() returns true the next segment is selected.
		/// On the last segment it is deselected and reselected instead, committing the typed value.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (ReadOnly) return;
			if (!e.Handled && !this.forwardingTextBoxEvent)
			{
				if (ShowCheckBox)
				{
					if (e.KeyChar.Equals(' '))
					{
						Checked = !Checked;
					}
				}
				switch (e.KeyChar)
				{
					case ' ':
						if (!this.showCheckBox)
							SelectNextSegment();
						break;
					case ',':
					case '-':
					case '.':
					case '/':
					case ':':
						SelectNextSegment();
						break;
					default:
						if (this.selectedSegment != null)
						{
							if (this.isNullDate)
							{
								// On a null date the character is applied against today's date,
								// and if that call returns true the null flag is cleared.
								if (this.selectedSegment.a(e.KeyChar, System.DateTime.Today))
								{
									this.IsNullDate = false;
									Invalidate();
								}
								if (!this.isNullDate)
								{
									if (this.selectedSegment.a())
									{
										if (this.selectedSegment!=this.GetLastSegment())
											SelectNextSegment();
										else
										{
											// Setting null and then the same segment makes the
											// setter commit the last segment through Value and set
											// it up again, because assigning the segment that is
											// already selected would be ignored.
											this.SelectedSegment = null;
											this.SelectedSegment = this.GetLastSegment();
										}
									}
								}
							}
							else
							{
								if (this.selectedSegment.a(e.KeyChar, this.currentValue))
									Invalidate();

								if (this.selectedSegment.a())
								{
									if (this.selectedSegment!=this.GetLastSegment())
										SelectNextSegment();
									else
									{
										this.SelectedSegment = null;
										this.SelectedSegment = this.GetLastSegment();
									}
								}
							}
						}
						break;
				}
			}
		}

		/// <summary>
		/// Focus goes to the TextBox in Free style and to the control otherwise, and the click is
		/// dropped if focus did not land inside. A left click presses a button when one is hit, and
		/// otherwise selects the segment under the pointer, ignoring the border strip.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (!this.forwardingTextBoxEvent)
			{
				this.HotButton = null;
			
				if (this.textBox != null)
					this.textBox.Focus();
				else
					this.Focus();
				if (!this.ContainsFocus)
					return;
				if (e.Button == MouseButtons.Left)
				{
					// When ReadOnly is set, short-circuiting skips PressButtonAt entirely, so
					// buttons are never pressed and only segments can be selected.
					if (this.ReadOnly || !this.PressButtonAt(e.X, e.Y))
					{
						Rectangle rect = base.ClientRectangle;
						// With a 100 by 21 client area and borderWidth 2, clicks count only inside
						// the 96 by 17 rectangle starting at (2,2).
						rect.Inflate(-borderWidth,-borderWidth);
				
						if (rect.Contains(e.X, e.Y))
							this.SelectedSegment = this.GetSegmentAt(e.X, e.Y);
					}
				}
			}
		}
		#endregion

		#region MouseDown/MouseUp

		#region PressedButton
		private JNSN PressedButton
		{
			get
			{
				return this.pressedButton;
			}
			// A change releases the old button, presses the new one and then runs OnButtonPressed
			// once. Setting null is what stops the spin timer.
			set
			{
				if (this.pressedButton!=value)
				{
					if (this.pressedButton!=null)
						this.pressedButton.a(false);
					this.pressedButton = value;
					if (this.pressedButton!=null)
						this.pressedButton.a(true);
					this.OnButtonPressed();
				}
			}
		}
		#endregion
		#region OnButtonPressed
		/// <summary>
		/// Dispatches on the pressed button: the drop-down button opens the calendar when buttons
		/// are enabled, the check box toggles Checked, any other button spins, and null stops
		/// repeating. A disabled control does nothing here.
		/// </summary>
		private void OnButtonPressed()
		{
			if (this.Enabled)
			{
				if ((this.pressedButton == this.dropDownButton) && ButtonsEnabled)
					this.DropDownFromButton();
				else if (this.pressedButton == this.checkBoxButton)
					this.ToggleChecked();
				else if (this.pressedButton!=null)
					this.Spin(this.pressedButton);
				else
					this.spinTimer.Enabled = false;
			}
		}
		#endregion
		#region ToggleChecked
		private void ToggleChecked()
		{
			this.Checked = !this.Checked;
		}
		#endregion
		#region DropDownFromButton
		/// <summary>
		/// Releases the button right after opening because the calendar takes mouse capture, so the
		/// following mouse-up will not arrive at this control.
		/// </summary>
		private void DropDownFromButton()
		{
			this.ShowDropDownCalendar(true);
			this.PressedButton = null;
		}
		#endregion
		#region Spin
		/// <summary>
		/// Steps the selected segment once immediately and then arms the timer for repeats. On a
		/// null date the first step only restores today's date. Without a selected segment nothing
		/// happens, and that applies to the mouse wheel too.
		/// </summary>
		private void Spin(JNSN button)
		{
			if (this.selectedSegment != null)
			{
				if (this.isNullDate)
				{
					IsNullDate = false;
					Value = System.DateTime.Today;
				}
				else if (button==this.upButton)
				{
					Value = this.selectedSegment.a(this.currentValue, increments);
				}
				else
				{
					Value = this.selectedSegment.b(this.currentValue, increments);
				}
				// The first repeat waits 300 ms; spinTimer_Tick shortens later repeats to 150 ms.
				this.spinTimer.Interval = 300;
				this.spinTimer.Enabled = true;
			}
		}
		#endregion
		#region PressButtonAt
		/// <summary>
		/// Returns whether a button was hit. A miss also releases whatever button was pressed.
		/// </summary>
		private bool PressButtonAt(int x, int y)
		{
			JNSN temp =this.GetButtonAt(x,y);
			this.PressedButton = temp;
			return !(temp == null);
		}
		#endregion
		#region GetButtonAt
		/// <summary>
		/// The first button whose a(x, y) returns true wins, checked in the order drop-down, up,
		/// down, check box; null means no button.
		/// </summary>
		private JNSN GetButtonAt(int x, int y)
		{
			if (this.dropDownButton.a(x, y))
				return this.dropDownButton;
			if (this.upButton.a(x, y))
				return this.upButton;
			if (this.downButton.a(x, y))
				return this.downButton;
			if (this.checkBoxButton.a(x,y))
				return this.checkBoxButton;
			return null;
		}
		#endregion

		#region MouseUp
		/// <summary>
		/// Occurs when a mouse button is released over the control.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains event data.</param>
		protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			// Releasing the mouse button releases the pressed button, which stops any repeating
			// spin. Relayed TextBox events skip this step.
			base.OnMouseUp(e);
			if (!forwardingTextBoxEvent)
				this.PressedButton = null;
		}
		#endregion

		#region OnMouseMove
		/// <summary>
		/// Occurs when the mouse pointer is moved over the control.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains event data.</param>
		protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!forwardingTextBoxEvent)
			{
				if (this.pressedButton != null)
					this.pressedButton.a(this.pressedButton.a(e.X,e.Y));
				// Hot tracking runs only while no mouse button is down, so dragging does not move
				// the hot button.
				if (e.Button == MouseButtons.None)
					this.HotButton = this.GetButtonAt(e.X, e.Y);
			}
		}
		#endregion

		#region OnMouseEnter
		/// <summary>
		/// Occurs when a mouse button enter that control area.
		/// </summary>
		/// <param name="e">A EventArgs that contains event data.</param>
		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			this.MouseOver = true;
		}
		#endregion

		#region OnMouseLeave
		/// <summary>
		/// Occurs when a mouse button leave that control area.
		/// </summary>
		/// <param name="e">A EventArgs that contains event data.</param>
		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			// The hot button is cleared before the flat-border repaint that MouseOver may request.
			this.HotButton = null;
			this.MouseOver = false;
		}
		#endregion

		#endregion

		#region MouseOver
		#region HotButton
		private JNSN HotButton
		{
			get
			{
				return hotButton;
			}
			// Works like PressedButton but requests no repaint of its own.
			set
			{
				if (hotButton != value)
				{
					if (hotButton != null)
						this.hotButton.b(false);
					hotButton = value;
					if (hotButton != null)
						this.hotButton.b(true);
				}
			}
		}
		#endregion
		#region GetSegmentAt
		/// <summary>
		/// Returns the segment containing the point when its b() is true. A hit on a segment whose
		/// b() is false returns the next segment after it whose b() is true. With no hit, or
		/// nothing suitable after the hit, it returns the last segment whose b() is true, which can
		/// be null.
		/// </summary>
		private PRIREREL GetSegmentAt(int x, int y)
		{
			bool passed = false;
			foreach (PRIREREL test in this.segments)
			{
				if (passed && test.b())
					return test;
				if (test.hx.Contains(x, y))
				{
					if (test.b())
						return test;
					else
						passed = true;
				}
			}
			return this.GetLastSegment();
		}
		#endregion
		#region SelectFirstSegment
		/// <summary>
		/// Picks the first segment whose b() is true. When there is none, the selection is left as
		/// it was.
		/// </summary>
		private void SelectFirstSegment()
		{
			if (this.segments!=null)
				foreach (PRIREREL test in this.segments)
					if (test.b())
					{
						this.SelectedSegment = test;
						return;
					}
		}
		#endregion
		#region SelectNextSegment
		/// <summary>
		/// Moves to the next segment after the current one whose b() is true, wrapping to the
		/// first. When nothing is selected, found never becomes true and the first segment is
		/// chosen.
		/// </summary>
		private void SelectNextSegment()
		{
			if (this.segments!=null)
			{
				bool found = false;
				foreach (PRIREREL test in this.segments)
				{
					if (test.b())
						if (found)
						{
							this.SelectedSegment = test;
							return;
						}
					if (test == this.selectedSegment)
						found = true;
				}
			}
			this.SelectFirstSegment();
		}
		#endregion

		#region SelectPreviousSegment
		/// <summary>
		/// Mirror of SelectNextSegment, walking backwards and wrapping to the last segment whose
		/// b() is true.
		/// </summary>
		private void SelectPreviousSegment()
		{
			if (this.segments != null)
			{
				bool found = false;
				for (int i = this.segments.Length-1; i>=0;i--)
				{
					PRIREREL test = this.segments[i];
					if (test.b())
						if (found)
						{
							this.SelectedSegment = test;
							return;
						}
					if (test == this.selectedSegment)
						found = true;				
				}
			}
			this.SelectLastSegment();
		}
		#endregion
		#region SelectLastSegment
		private void SelectLastSegment()
		{
			if (this.segments != null)
			{
				for (int i = this.segments.Length-1; i>=0;i--)
				{
					PRIREREL test = this.segments[i];
					if (test.b())
					{
						this.SelectedSegment = test;
						return;
					}
				}
			}
		}
		#endregion
		#region GetLastSegment
		/// <summary>
		/// Returns null when no segment's b() is true. Callers such as GetSegmentAt pass that null
		/// on to SelectedSegment, which accepts it.
		/// </summary>
		private PRIREREL GetLastSegment()
		{
			if (this.segments != null)
			{
				for (int i = this.segments.Length-1; i>=0;i--)
				{
					PRIREREL test = this.segments[i];
					if (test.b())
					{
						return test;
					}
				}
			}
			return null;
		}
		#endregion
		#region GetFirstSegment
		private PRIREREL GetFirstSegment()
		{
			if (this.segments != null)
			{
				for (int i = 0; i<this.segments.Length;i++)
				{
					PRIREREL test = this.segments[i];
					if (test.b())
					{
						return test;
					}
				}
			}
			return null;
		}
		#endregion
		#endregion
		
		#region GotFocus/LostFocus
		/// <summary>
		/// Occurs when the control receives input focus.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		/// <remarks>
		///    <para>
		///     This event is inherited from the base <see cref="Control"/> class.
		///    </para>
		/// </remarks>
		///  
		protected override void OnGotFocus( EventArgs e ) 
		{
			// Free style hands focus straight on to the TextBox, and focusingTextBox stops
			// textBox_GotFocus from calling back into this method.
			base.OnGotFocus( e );
			if (this.textBox != null)
			{
				focusingTextBox = true;
				this.textBox.Focus();
				focusingTextBox = false;
			}
			Invalidate();
		} 

		/// <summary>
		/// Occurs when the control loses input focus.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		/// <remarks>
		///    <para>
		///     This event is inherited from the base <see cref="Control"/> class.
		///    </para>
		/// </remarks>
		///  
		protected override void OnLostFocus( EventArgs e ) 
		{
			// Losing focus releases any pressed button and closes an open drop-down with
			// UnDrop(false). If calendar.bc is set and its jx is true, bc.UnDrop(false) runs
			// first.
			base.OnLostFocus( e );
			this.PressedButton = null;
			if (this.droppedDown)
			{
				if (this.calendar.bc!=null && this.calendar.bc.jx)
					this.calendar.bc.UnDrop(false);
				this.calendar.UnDrop(false);		
			}
			Invalidate();
		}
		/// <summary>
		/// Occurs when the control is entered.
		/// </summary>
		/// <param name="e">An EventArgs that contains event data.</param>
		protected override void OnEnter(System.EventArgs e)
		{
			base.OnEnter(e);
			// Entering the control selects the first segment whose b() is true, so typing can
			// start at once.
			this.SelectFirstSegment();
		}

		/// <summary>
		/// Occurs when the control is left.
		/// </summary>
		/// <param name="e">An EventArgs that contains event data.</param>
		protected override void OnLeave(System.EventArgs e)
		{
			base.OnLeave(e);	
			// In Masked style, deselecting commits the segment's edit through Value. The following
			// Value and BindableValue assignments read their getters, committing any remaining
			// input, and write the results back.
			if (this.EditStyle == EditStyle.Masked)
			{
				this.SelectedSegment = null;
				this.Value = Value;
				this.BindableValue = BindableValue;
			}
			else
			{
				// In Free style the text is parsed and then rewritten in the control's format, so
				// text typed as a long date is shown again in the short pattern when Short is
				// active.
				this.ParseText();
				this.UpdateTextBox();
			}
		}
		#endregion

		#region BorderStyle

		/// 
		/// <summary>
		/// The CalendarCombo´s border style.
		/// </summary>
		/// 
		[ 
		Category("Appearance"), 
		DefaultValue( BorderStyle.Sunken ),
		Description("The CalendarCombo´s border style.")
		] 
		public BorderStyle BorderStyle 
		{ 
			get 
			{ 
				return this.borderStyle; 
			} 
			set 
			{ 
				// Numbers that are not BorderStyle members are rejected before anything changes; a
				// real change re-runs h() and repaints.
				if( !Enum.IsDefined( typeof(BorderStyle), value ) ) 
				{ 
					throw new InvalidEnumArgumentException(); 
				}

				if( this.borderStyle != value ) 
				{ 
					this.borderStyle = value; 
					this.h();
					Invalidate(); 
				} 
			} 
		} 
		#endregion

		#region UpdateBorderWidth
		/// <summary>
		/// A themed border counts as 2 pixels when JNSM.a() is true. Otherwise Flat and the two
		/// Light3D styles count as 1, Raised and Sunken as 2, and anything else as 0. OnMouseDown
		/// uses the result as its click inset.
		/// </summary>
		private void UpdateBorderWidth()
		{
			if (this.IsThemedArea(ThemedArea.Border) && JNSM.a())
				this.borderWidth = 2;
			else
				switch (this.borderStyle)
				{
					case BorderStyle.Flat:
					case BorderStyle.RaisedLight3D:
					case BorderStyle.SunkenLight3D:
						this.borderWidth = 1;
						break;
					case BorderStyle.Raised:
					case BorderStyle.Sunken:
						this.borderWidth = 2;
						break;
					default:
						this.borderWidth = 0;
						break;
				}
		}
		#endregion

		#region AutoSize
		/// <summary>
		/// Gets or sets whether the height of the control adjusts automatically to its font.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the height of the control automatically adjusts when the font assigned to the control is changed.")]
		public new bool AutoSize
		{
			get
			{
				return this.autoSize;
			}
			// Hides Control.AutoSize behind a separate field; a change re-runs h().
			set
			{
				if (this.autoSize != value)
				{
					this.autoSize = value;
					this.h();
				}
			}
		}
		#endregion

		#region ShowDropDown
		/// <summary>
		/// Gets or sets whether the drop-down button is shown.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates wheter the drop-down button is showed.")]
		public bool ShowDropDown
		{
			get
			{
				return this.showDropDown;
			}
			set
			{
				if (this.showDropDown != value)
				{
					this.showDropDown = value;
					this.h();
				}
			}
		}
		#endregion

		#region ShowUpDown
		/// <summary>
		/// Gets or sets whether up-down buttons are used to adjust the date-time value.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether an up-down control is used to adjust the date-time value.")]
		public bool ShowUpDown
		{
			get
			{
				return this.showUpDown;
			}
			set
			{
				if (this.showUpDown != value)
				{
					this.showUpDown = value;
					this.h();
				}
			}
		}
		#endregion

		#region RightToLeftChanged
		/// <summary>
		/// Occurs when the value of the RightToLeft property changes.
		/// </summary>
		/// <param name="e">An EventArgs instance that contains event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			this.h();
		}
		#endregion

		#region FlatBorderColor
		/// <summary>
		/// Gets or sets the color of the border when the border style is Flat.
		/// </summary>
		[Description("The color of the border of the headers and the control when it´s border is Flat.")]
		public Color FlatBorderColor
		{
			get
			{
				return this.flatBorderColor;
			}
			set
			{
				// Disposing the cached pen makes the FlatBorderPen property rebuild it with the
				// new colour the next time it is read.
				if (value != this.flatBorderColor)
				{
					this.flatBorderColor = value;
					this.ResetFlatBorderPen();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Resets the FlatBorderColor property to its default value.
		/// </summary>
		public void ResetFlatBorderColor()
		{
			this.FlatBorderColor = SystemColors.ControlDark;
		}

		/// <summary>
		/// Determines whether the FlatBorderColor property was changed from its default value.
		/// </summary>
		/// <returns>true if the FlatBorderColor property was changed from its default value; otherwise false.</returns>
		public bool ShouldSerializeFlatBorderColor()
		{
			return !this.flatBorderColor.Equals(SystemColors.ControlDark);
		}

		/// <summary>
		/// Created on demand and valid only until the next ResetFlatBorderPen, which OnPaint calls
		/// at its end, so callers must not keep the pen beyond the current paint.
		/// </summary>
		private Pen FlatBorderPen
		{
			get
			{
				if (this.flatBorderPen == null)
					this.flatBorderPen = new Pen(this.flatBorderColor);
				return this.flatBorderPen;
			}
		}

		private void ResetFlatBorderPen()
		{
			if (this.flatBorderPen != null)
			{
				this.flatBorderPen.Dispose();
				this.flatBorderPen = null;
			}
		}
		#endregion

		#region ButtonsStyle
		/// <summary>
		/// Gets the style used to draw the buttons.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Represents the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.")]
		public ControlStyle ButtonsStyle
		{
			// Read-only reference. Content serialization makes the designer write the style's own
			// properties instead of replacing the object.
			get
			{
				return this.buttonsStyle;
			}
		}
		#endregion

		#region ThemedAreas
		/// <summary>
		/// Gets or sets which parts of the control are drawn using the Windows XP Visual Styles.
		/// </summary>
		[DefaultValue(ThemedArea.All)]
		[Description("Specifies which parts of the CalendarCombo will be drawn using Windows XP Visual Styles.")]
		[TypeConverter(typeof(FlagsEnumConverter))]
		[Editor(typeof(FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ThemedArea ThemedAreas
		{
			get
			{
				return this.themedAreas;
			}
			// Each change passes the state of the DropDownCalendar bit on to the calendar and
			// re-runs h().
			set
			{
				if (this.themedAreas != value)
				{
					this.themedAreas = value;
					this.calendar.a(this.IsThemedArea(ThemedArea.DropDownCalendar));
					this.h();
				}
			}
		}

		/// <summary>
		/// True when any requested bit is set. For example, Border | SpinButtons (0x18) gives true
		/// for SpinButtons (8) and false for DropDownButton (4).
		/// </summary>
		internal bool IsThemedArea(ThemedArea area)
		{
			return (this.themedAreas & area) != 0;
		}
		#endregion

		#region Checked
		/// <summary>
		/// Gets or sets whether the value is checked and can be updated.
		/// </summary>
		[DefaultValue(true)]
		[Description("Indicates whether the Value property has been set with a valid date-time value and the displayed value is able to be updated.")]
		public bool Checked
		{
			get
			{
				return this.isChecked;
			}
			// Checking selects the first segment. Unchecking drops the selection, committing it
			// first, so typing and spinning stop. CheckedChanged fires after the repaint request.
			set
			{
				if (this.isChecked != value)
				{
					this.isChecked = value;
					if (value)
						this.SelectFirstSegment();
					else
						this.SelectedSegment = null;
					Invalidate();
					OnCheckedChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Occurs when the Checked property value changes.
		/// </summary>
		[Description("Event fired when the Checked property changes")]
		public event System.EventHandler CheckedChanged
		{
			// MethodImplOptions.Synchronized locks the instance while the delegate list changes;
			// every field-backed event below uses the same pattern.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				checkedChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				checkedChanged -= value;
			}
		}

		/// <summary>
		/// Raises the <see cref="CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref='System.EventArgs'/> that contains the event data.</param>
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			// Raises the event only when there is at least one subscriber, passing this control as
			// the sender.
			if (checkedChanged != null)
				checkedChanged(this, e);
		}
		#endregion

		#region ShowCheckBox
		/// <summary>
		/// Gets or sets whether a check box is displayed to the left of the date.
		/// </summary>
		[DefaultValue(false)]
		[Description("Indicates whether a check box is displayed to the left of the selected date.")]
		public bool ShowCheckBox
		{
			get
			{
				return this.showCheckBox;
			}
			set
			{
				if (this.showCheckBox != value)
				{
					this.showCheckBox = value;
					this.h();
				}
			}
		}
		#endregion

		#region Nullable
		/// <summary>
		/// Gets or sets whether the control can accept null values.
		/// </summary>
		[Description("Indicates whether the CalendarCombo control can accept null values.")]
		[DefaultValue(false)]
		public bool Nullable
		{
			get
			{
				return this.nullable;
			}
			// Nullable is what lets Delete and empty Free-style text clear the date; the value is
			// also passed to calendar.h.
			set
			{
				if (value != this.nullable)
				{
					this.nullable = value;
					this.calendar.h(value);
				}
			}
		}
		#endregion

		#region DropDownColumns/DropDownRows
		/// <summary>
		/// Gets or sets the number of columns of the drop-down calendar.
		/// </summary>
		[Description("Spcefies the number of columns for the DropDownCalendar")]
		[DefaultValue(1)]
		public int DropDownColumns
		{
			get
			{
				return this.dropDownColumns;
			}
			set
			{
				// Stored without range checks and read only when the next drop-down opens.
				this.dropDownColumns = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of rows of the drop-down calendar.
		/// </summary>
		[Description("Spcefies the number of rows for the DropDownCalendar")]
		[DefaultValue(1)]
		public int DropDownRows
		{
			get
			{
				return this.dropDownRows;
			}
			set
			{
				this.dropDownRows = value;
			}
		}
		#endregion

		#region Text
		/// <summary>
		/// Gets or sets the text displayed in the CalendarCombo.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue("")
		]
		public override string Text
		{
			// Design mode reports an empty string so the designer stores nothing. In Free style it
			// returns the raw TextBox text, which may not be a valid date. Otherwise it returns
			// the formatted value, or an empty string when null.
			get
			{
				if (DesignMode) return "";
				if (this.textBox != null)
					return textBox.Text;
				if (isNullDate)
					return "";
				return this.currentValue.ToString(GetFormatString(), Application.CurrentCulture.DateTimeFormat);
			}
			// Empty text sets the null field directly and repaints. Other text tries the exact
			// current format and then DateTime.Parse, and a FormatException from the second parse
			// reaches the caller.
			set
			{
				if (value == "")
				{
					this.isNullDate = true;
					Invalidate();
					return;
				}
				try
				{
					Value = DateTime.ParseExact(value,GetFormatString(),Application.CurrentCulture.DateTimeFormat);
				}
				catch
				{
					Value = DateTime.Parse(value);
				}
			}
		}
		#endregion
		
		#region BindableValueChanged
		/// <summary>
		///    <para>
		///       Occurs when the BindableValue property value changes.
		///    </para>
		/// </summary>
		[Description("Event fired when the BindableValue property changes")]
		public event System.EventHandler BindableValueChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				bindableValueChanged += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				bindableValueChanged -= value;
			}
		}
		#endregion

		#region RaiseBindableValueChanged
		/// <summary>
		///    <para>
		///       Raises the <see cref='BindableValueChanged'/> event.
		///    </para>
		/// </summary>
		/// <param name="e">An <see cref='System.EventArgs'/> that contains the event data.</param>
		protected virtual void OnBindableValueChanged(EventArgs e)
		{
			if (bindableValueChanged != null)
				bindableValueChanged(this, e);
		}
		#endregion

		#region OnTodayButtonClick
		/// <summary>
		///    <para>
		///       Occurs when the Today button is clicked.
		///    </para>
		/// </summary>
		[Description("Event fired when the TodayButton is clicked.")]
		public event System.EventHandler TodayButtonClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				todayButtonClick += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				todayButtonClick -= value;
			}
		}

		/// <summary>
		///    <para>
		///       Raises the <see cref='TodayButtonClick'/> event.
		///    </para>
		/// </summary>
		/// <param name="e">An <see cref='System.EventArgs'/> that contains the event data.</param>
		protected virtual void OnTodayButtonClick(EventArgs e)
		{
			if (todayButtonClick != null)
				todayButtonClick(this, e);
		}
		#endregion

		#region OnNoneButtonClick
		/// <summary>
		///    <para>
		///       Occurs when the None button is clicked.
		///    </para>
		/// </summary>
		[Description("Event fired when the NoneButton is clicked.")]
		public event System.EventHandler NoneButtonClick
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				noneButtonClick += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				noneButtonClick -= value;
			}
		}

		/// <summary>
		///    <para>
		///       Raises the <see cref='NoneButtonClick'/> event.
		///    </para>
		/// </summary>
		/// <param name="e">An <see cref='System.EventArgs'/> that contains the event data.</param>
		protected virtual void OnNoneButtonClick(EventArgs e)
		{
			if (noneButtonClick != null)
				noneButtonClick(this, e);
		}
		#endregion

		#region DropDown

		#region ValueChanged
		/// <summary>
		///    <para>
		///       Occurs when the Value property value changes.
		///    </para>
		/// </summary>
		[Description("Event fired when the Value property changes")]
		public event System.EventHandler ValueChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				valueChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				valueChanged -= value;
			}
		}

		/// <summary>
		///    <para>
		///       Raises the <see cref='ValueChanged'/> event.
		///    </para>
		/// </summary>
		/// <param name="e">An <see cref='System.EventArgs'/> that contains the event data.</param>
		protected virtual void OnValueChanged(EventArgs e)
		{
			if (valueChanged != null)
				valueChanged(this, e);
		}
		#endregion

		#region ShowDropDownCalendar
		/// <summary>
		/// Raises DroppingDown, which can be cancelled, then DropDown. It seeds the calendar from
		/// the current value, or from today's date when null, marks the control dropped down and
		/// shows the calendar at the control's screen position.
		/// </summary>
		private void ShowDropDownCalendar(bool captureMouse)
		{
			CancelEventArgs e = new CancelEventArgs();
			OnDroppingDown(e);
			if (e.Cancel)
				return;
			OnDropDown(EventArgs.Empty);
			Rectangle location = base.ClientRectangle;
			// Drop receives the client rectangle converted to screen coordinates.
			location.Location = base.PointToScreen(location.Location);


			// Reading BindableValue also commits pending input through Value. Exceptions from the
			// calendar calls are swallowed, so a failed seed still lets the drop-down open.
			if (this.BindableValue != DBNull.Value)
			{
				try
				{
					this.calendar.g(false);
					this.calendar.f(this.Value);
				}
				catch{}
			}
			else
			{
				this.calendar.f(System.DateTime.Today);
				this.calendar.g(true);
			}
			// droppedDown is set before Drop so that keys and the wheel go to the calendar at
			// once.
			this.droppedDown = true;
			if (!this.isNullDate)
				this.calendar.d(this.Value);
			this.calendar.Drop(location, this, this.dropDownColumns, this.dropDownRows);
			// With captureMouse set, the calendar receives the following mouse events even when
			// they occur outside it.
			this.calendar.Capture = captureMouse;
		}
		#endregion

		#region RaiseTodayButtonClick
		internal void RaiseTodayButtonClick()
		{
			this.OnTodayButtonClick(EventArgs.Empty);
		}
		#endregion

		#region RaiseNoneButtonClick
		internal void RaiseNoneButtonClick()
		{
			this.OnNoneButtonClick(EventArgs.Empty);
		}
		#endregion

		#region DropDown
		/// <summary>
		/// Occurs when the drop-down calendar is shown.
		/// </summary>
		[Description("Event fired when the drop-down Calendar is shown.")]
		public event System.EventHandler DropDown
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				dropDown += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				dropDown-=value;
			}
		}

		/// <summary>
		/// Rises the <see cref="DropDown"/> event.
		/// </summary>
		/// <param name = "e">An System.EventArgs instance that contains event data.</param>
		protected virtual void OnDropDown(EventArgs e)
		{
			if (dropDown != null)
				dropDown(this, e);
		}

		/// <summary>
		/// Occurs before the drop-down calendar is about to be displayed.
		/// </summary>
		[Description("Event fired when the DropDownCalendar is about to be displayed.")]
		public event CancelEventHandler DroppingDown
		{
			add
			{
				this.Events.AddHandler(droppingDownEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(droppingDownEvent, value);
			}
		}

		/// <summary>
		/// Rises the <see cref="DroppingDown"/> event.
		/// </summary>
		/// <param name="e">An System.ComponentModel.CancelEventArgs instance that contains event data.</param>
		protected virtual void OnDroppingDown(CancelEventArgs e)
		{
			// DroppingDown is stored in the Events list; a handler that sets Cancel stops the drop
			// before DropDown is raised.
			CancelEventHandler h = this.Events[droppingDownEvent] as CancelEventHandler;
			if (h != null)
				h(this, e);
		}
		#endregion

		#region OnDropListHide
		/// <summary>
		/// Called through JNSE when the drop-down hides; cancel decides whether the calendar's
		/// choice is applied.
		/// </summary>
		void JNSE.OnDropListHide(bool cancel)
		{
			this.CloseDropDown(cancel);
		}
		#endregion

		#region CloseUp
		/// <summary>
		/// Occurs when the drop-down calendar is dismissed and disappears.
		/// </summary>
		[Description("Event fired when the drop-down calendar is dismissed and disappears.")]
		public event System.EventHandler CloseUp
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				closeUp += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				closeUp-=value;
			}
		}

		/// <summary>
		/// Raises the <see cref="CloseUp"/> event.
		/// </summary>
		/// <param name = "e">An System.EventArgs instance that contains event data.</param>
		protected virtual void OnCloseUp(EventArgs e)
		{
			if (closeUp != null)
				closeUp(this, e);
		}
		#endregion

		#region DroppedDown
		/// <summary>
		/// Determines if the drop-down portion of the control is currently displayed.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		public bool DroppedDown
		{
			get
			{
				return droppedDown;
			}
			set
			{
				if (droppedDown != value)
				{
					if (value)
						this.ShowDropDownCalendar(true);
					else
						this.CloseDropDown(true);
				}
			}
		}
		/// <summary>
		/// Unless cancelled, IsNullDate takes calendar.D(). When that is false, the year, month and
		/// day of calendar.o() are combined with the previous time of day. So a value at 14:30:05
		/// keeps 14:30:05 on the picked day, a null date gives 00:00:00, and milliseconds are
		/// dropped. CloseUp fires in both cases.
		/// </summary>
		private void CloseDropDown(bool cancel)
		{
			// Cleared first, so code reached from Value and the events already sees the drop-down
			// as closed.
			this.droppedDown = false;
			if (!cancel)
			{
				int hour = 0;
				int minute = 0;
				int second = 0;
				if (!this.isNullDate)
				{
					hour = this.currentValue.Hour;
					minute = this.currentValue.Minute;
					second = this.currentValue.Second;
				}
				this.IsNullDate = this.calendar.D();
				if (!this.IsNullDate)
					this.Value = new System.DateTime(this.calendar.o().Year, this.calendar.o().Month, this.calendar.o().Day, hour, minute, second);
				// In Free style the new text is selected so the next keystroke replaces it.
				if (this.textBox!=null)
					this.textBox.SelectAll();
			}
			this.OnCloseUp(EventArgs.Empty);

		}
		#endregion

		#region ProcessDialogKey
		/// <summary>
		/// Processes a dialog key.
		/// </summary>
		/// <param name="keyData">One of the Keys values that represents the key to process.</param>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// While dropped down, keys go to calendar.a first and fall to the base when it returns
			// false. Otherwise this handles Enter (Free-style reparse), F4 and Alt+Up (toggle the
			// drop-down when ShowDropDown is set) and the clipboard keys.
			if (this.droppedDown)
			{
				if (this.calendar.a(keyData))
					return true;
			}
			else
			{
				switch (keyData)
				{
					case Keys.Enter:
						if (this.textBox != null && this.editStyle == EditStyle.Free)
						{
							ParseText();
							UpdateTextBox();
						}
						break;
					case Keys.Escape:
						if (this.droppedDown)
						{
							this.CloseDropDown(false);
							return true;
						}
						break;
					case Keys.F4:
					case Keys.Alt | Keys.Up:
						if (this.ShowDropDown)
						{
							if (this.droppedDown)
								this.CloseDropDown(false);
							else
								this.ShowDropDownCalendar(true);
							return true;
						}
						break;
					case Keys.Control | Keys.V:
						// A DateTime on the clipboard is taken as it is. Otherwise text is parsed
						// with the application culture and dropped if it does not parse. Ctrl+V
						// reports the key as handled in every case.
						IDataObject idata = Clipboard.GetDataObject();
						if (idata != null)
						{
							if (idata.GetDataPresent(typeof(DateTime)))
							{
								this.Value = (DateTime)idata.GetData(typeof(DateTime));
								return true;
							}
							else if (idata.GetDataPresent(typeof(string)))
							{
								string text = (string) idata.GetData(typeof(string));
								try
								{
									this.Value = DateTime.Parse(text,Application.CurrentCulture.DateTimeFormat);
								}
								catch
								{}
							}
						}
						return true;
					case Keys.Control | Keys.C:
						// Reading BindableValue first commits pending input, so the copy includes
						// it. The raw DateTime is stored for this control, along with the
						// formatted string for other programs.
						if (this.BindableValue != DBNull.Value)
						{
							IDataObject icopy = new DataObject();
							icopy.SetData(typeof(DateTime), this.currentValue);
							icopy.SetData(typeof(string), this.currentValue.ToString(this.GetFormatString(), Application.CurrentCulture));
							Clipboard.SetDataObject(icopy);

						}
						return true;
					case Keys.Control | Keys.X:
						if (this.BindableValue != DBNull.Value)
						{
							IDataObject icut = new DataObject();
							icut.SetData(typeof(DateTime), this.currentValue);
							icut.SetData(typeof(string), this.currentValue.ToString(this.GetFormatString(), Application.CurrentCulture));
							Clipboard.SetDataObject(icut);
							// After copying, cut clears the date by setting BindableValue to
							// DBNull.Value, which sets IsNullDate.
							this.BindableValue = DBNull.Value;
						}
						return true;
				}
			}
			return base.ProcessDialogKey(keyData);
		}
		#endregion

		#region Calendar
		/// <summary>
		/// Gets the CalendarCombo´s Calendar control.
		/// </summary>
		[Editor(typeof(DropDownEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Description("The drop-down Calendar control associated with this CalendarCombo control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Calendar DropDownCalendar
		{
            get
            { 
                return this.calendar; 
            }
             
		}
		#endregion
		#endregion

		#region TodayButtonText
		/// <summary>
		/// Gets or sets the text displayed in the Today button.
		/// </summary>
		[DefaultValue("Today")]
		[Description("The text displayed in the Today button.")]
		[Localizable(true)]
		public string TodayButtonText
		{
			get
			{
				// Stored in the calendar; this property only passes the value through, as do
				// NullButtonText, ShowTodayButton and ShowNullButton.
				return this.calendar.z();
			}
			set
			{
				this.calendar.a(value);
			}
		}
		#endregion

		#region NullButtonText
		/// <summary>
		/// Gets or sets the text displayed in the Null button.
		/// </summary>
		[DefaultValue("None")]
		[Description("The text displayed in the Null button.")]
		[Localizable(true)]
		public string NullButtonText
		{
			get
			{
				return this.calendar.A();
			}
			set
			{
				this.calendar.b(value);
			}
		}
		#endregion
		#region YearIncrement
		/// <summary>
		/// Gets or sets how many years will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(1)]
		[Description("Indicates the number of years to increase/decrease when the user clicks on the up-down buttons.")]
		public int YearIncrement
		{
			get
			{
				return this.increments.a;
			}
			set
			{
				// Only negatives are rejected for years. The other steps also have upper limits:
				// months 11, days 30, hours 12, and minutes and seconds 60.
				if (value < 0)
					throw new ArgumentOutOfRangeException();
				this.increments.a = value;
			}
		}
		#endregion
		#region MonthIncrement
		/// <summary>
		/// Gets or sets how many months will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(1)]
		[Description("Indicates the number of months to increase/decrease when the user clicks on the up-down buttons.")]
		public int MonthIncrement
		{
			get
			{
				return this.increments.b;
			}
			set
			{
				if (value < 0 || value > 11)
					throw new ArgumentOutOfRangeException();
				this.increments.b = value;
			}
		}
		#endregion
		#region DayIncrement
		/// <summary>
		/// Gets or sets how many days will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(1)]
		[Description("Indicates the number of days to increase/decrease when the user clicks on the up-down buttons.")]
		public int DayIncrement
		{
			get
			{
				return this.increments.c;
			}
			set
			{
				if (value < 0 || value > 30)
					throw new ArgumentOutOfRangeException();
				this.increments.c = value;
			}
		}
		#endregion
		#region HourIncrement
		/// <summary>
		/// Gets or sets how many hours will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(1)]
		[Description("Indicates the number of hours to increase/decrease when the user clicks on the up-down buttons.")]
		public int HourIncrement
		{
			get
			{
				return this.increments.d;
			}
			set
			{
				if (value < 0 || value > 12)
					throw new ArgumentOutOfRangeException();
				this.increments.d = value;
			}
		}
		#endregion
		#region MinuteIncrement
		/// <summary>
		/// Gets or sets how many minutes will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(5)]
		[Description("Indicates the number of minutes to increase/decrease when the user clicks on the up-down buttons.")]
		public int MinuteIncrement
		{
			get
			{
				return this.increments.e;
			}
			set
			{
				if (value < 0 || value > 60)
					throw new ArgumentOutOfRangeException();
				this.increments.e = value;
			}
		}
		#endregion
		#region SecondIncrement
		/// <summary>
		/// Gets or sets how many seconds will be increased or decreased when an up-down marker is clicked.
		/// </summary>
		[DefaultValue(5)]
		[Description("Indicates the number of seconds to increase/decrease when the user clicks on the up-down buttons.")]
		public int SecondIncrement
		{
			get
			{
				return this.increments.f;
			}
			set
			{
				if (value < 0 || value > 60)
					throw new ArgumentOutOfRangeException();
				this.increments.f = value;
			}
		}
		#endregion

		#region Mouse wheel
		/// <summary>
		/// Occurs when a mouse wheel is scrolled while the mouse cursor is on the control.
		/// </summary>
		/// <param name="e">An System.EventArgs instance that contains event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// With the drop-down open, wheel down passes calendar.n() plus one month to
			// calendar.d, and wheel up passes it minus one month. With it closed and not ReadOnly,
			// wheel down spins like the down button and wheel up like the up button. Either way it
			// is one step per wheel event, whatever the size of Delta.
			base.OnMouseWheel(e);

			if (this.droppedDown)
			{
				if (e.Delta<0)
				{
					this.calendar.d(this.calendar.n().AddMonths(+1));
				}
				else
				{
					this.calendar.d(this.calendar.n().AddMonths(-1));
				}
			}
			else
			{
				if(!this.ReadOnly)
				{
					if (e.Delta<0)
					{
						this.Spin(downButton);
					}
					else
					{
						this.Spin(upButton);
					}
				}
			}
		}
		#endregion

		#region FlagBorderHoverBehavior
		/// 
		/// <summary>
		/// Determines how a flat combo will be displayed when the mouse hovers over the control.
		/// </summary>
		/// 
		[ 
		DefaultValue(FlatBorderHoverBehavior.HighLight),
		Description("Determines how a flat combo will be displayed when the mouse hovers over the control.")
		]
		public FlatBorderHoverBehavior FlatBorderHoverBehavior 
		{ 
			get 
			{ 
				return flatBorderHoverBehavior; 
			} 
			set 
			{ 
				// Numbers that are not members are rejected. The change is repainted at once only
				// while the pointer is over the control.
				if( !Enum.IsDefined( typeof(FlatBorderHoverBehavior), value ) ) 
				{ 
					throw new InvalidEnumArgumentException(); 
				} 
				if (flatBorderHoverBehavior!=value)
				{
					flatBorderHoverBehavior = value;
					if (this.mouseOver)
						Invalidate();
				}
			} 
		}
		#endregion

		#region ShowTodayButton
		/// <summary>
		///    <para>
		///       Determines whether the Today button is shown on the CalendarCombo.
		///    </para>
		/// </summary>
		/// 
		[ 
		DefaultValue( true ),
		Description("Indicates whether the today button is showed.")
		] 
		public bool ShowTodayButton 
		{ 
			get 
			{ 
				return calendar.G(); 
			} 
			set 
			{ 
				calendar.j(value); 
			} 
		}
		#endregion

		#region ShowNullButton
		/// 
		/// <summary>
		///    <para>
		///       Determines whether the None button is shown.
		///    </para>
		/// </summary>
		///
		[ 
		DefaultValue( false ),
		Description("Indicates whether the null button is showed.")
		] 
		public bool ShowNullButton 
		{ 
			get 
			{ 
				return calendar.F(); 
			} 
			set 
			{ 
				calendar.i(value); 
			} 
		}
		#endregion

		#region EditStyle
		/// <summary>
		/// Determines the edition style for the control.
		/// </summary>
		[DefaultValue(EditStyle.Masked)]
		[Description("Specifies the edition style for the control.")]
		public EditStyle EditStyle
		{
			get
			{
				return this.editStyle;
			}
			set
			{
				// A change creates or removes the TextBox through ApplyEditStyle.
				if (this.editStyle!=value)
				{
					this.editStyle = value;
					this.ApplyEditStyle();
				}
			}
		}
		#endregion

		#region TextBox
		/// <summary>
		/// Gets a reference to the internal TextBox control.
		/// </summary>
		[Browsable(false)]
		public TextBox TextBox
		{
			// Null in Masked style; it exists only in Free style.
			get
			{
				return this.textBox;
			}
		}
		#endregion
		#region ReadOnly
		/// <summary>
		/// Gets or sets if the Text property is editable.
		/// </summary>
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				// Passed on to an existing TextBox; CreateTextBox copies it into a new one.
				this.readOnly = value;
				if (this.textBox != null)
					this.textBox.ReadOnly = value;
			}
		}
		#endregion
		#region ApplyEditStyle
		/// <summary>
		/// In Free style the TextBox takes focus instead of the control, so the control stops being
		/// selectable; Masked style restores that.
		/// </summary>
		private void ApplyEditStyle()
		{
			if (this.EditStyle == EditStyle.Masked)
			{
				this.RemoveTextBox();
				this.SetStyle(ControlStyles.Selectable,true);
			}
			else
			{
				this.CreateTextBox();
				this.SetStyle(ControlStyles.Selectable,false);
			}
		}
		#endregion
		#region RemoveTextBox
		private void RemoveTextBox()
		{
			if (this.textBox != null)
			{
				// Handlers are detached first, so the TextBox losing focus below does not run
				// textBox_LostFocus.
				this.UnhookTextBoxEvents();
				if (this.textBox.ContainsFocus)
				{
					// When the TextBox holds focus, the field is set to null and focus is moved to
					// the control before disposal. OnGotFocus then finds no TextBox and keeps
					// focus here.
					TextBox prevTextBox = this.textBox;
					this.textBox = null;
					this.Focus();
					prevTextBox.Dispose();
				}
				else
				{
					this.textBox.Dispose();
					this.textBox = null;
				}
			}
		}
		#endregion
		#region CreateTextBox
		/// <summary>
		/// Configures the TextBox before adding it to Controls: no border, matching colours, and
		/// hidden in the designer so the control's own painting shows there. Its text is filled
		/// before events are hooked, and forceValueUpdate makes the next Value assignment apply
		/// even when the date is unchanged.
		/// </summary>
		private void CreateTextBox()
		{
			if (this.textBox == null)
			{
				this.textBox = new TextBox();
				this.textBox.Visible = !this.DesignMode;
				this.textBox.BackColor = BackColor;
				this.textBox.ForeColor = ForeColor;
				this.textBox.ReadOnly = readOnly;
				this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
				this.forceValueUpdate = true;
				this.UpdateTextBox();
				this.HookTextBoxEvents();
				this.Controls.Add(this.textBox);
				this.h();
			}
		}
		#endregion
		#region HookTextBoxEvents
		private void HookTextBoxEvents()
		{
			this.textBox.GotFocus += new EventHandler(textBox_GotFocus);
			this.textBox.LostFocus += new EventHandler(textBox_LostFocus);
			this.textBox.KeyDown += new KeyEventHandler(textBox_KeyDown);
			this.textBox.KeyUp += new KeyEventHandler(textBox_KeyUp);
			this.textBox.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
			this.textBox.MouseDown += new MouseEventHandler(textBox_MouseDown);
			this.textBox.MouseUp += new MouseEventHandler(textBox_MouseUp);
			this.textBox.MouseMove += new MouseEventHandler(textBox_MouseMove);
			this.textBox.DoubleClick += new EventHandler(textBox_DoubleClick);
		}
		#endregion
		#region UnhookTextBoxEvents
		/// <summary>
		/// Must detach exactly what HookTextBoxEvents attached. Removing with a new delegate works
		/// because delegates compare equal by target and method.
		/// </summary>
		private void UnhookTextBoxEvents()
		{
			this.textBox.GotFocus -= new EventHandler(textBox_GotFocus);
			this.textBox.LostFocus -= new EventHandler(textBox_LostFocus);
			this.textBox.KeyDown -= new KeyEventHandler(textBox_KeyDown);
			this.textBox.KeyUp -= new KeyEventHandler(textBox_KeyUp);
			this.textBox.KeyPress -= new KeyPressEventHandler(textBox_KeyPress);
			this.textBox.MouseDown -= new MouseEventHandler(textBox_MouseDown);
			this.textBox.MouseUp -= new MouseEventHandler(textBox_MouseUp);
			this.textBox.MouseMove -= new MouseEventHandler(textBox_MouseMove);
			this.textBox.DoubleClick -= new EventHandler(textBox_DoubleClick);
		}
		#endregion
		#region textBox_
		/// <summary>
		/// Relays the key to OnKeyDown with forwarding set, so KeyDown subscribers see TextBox keys
		/// while the segment logic is skipped. An open drop-down then gets a chance to take any key
		/// left unhandled.
		/// </summary>
		private void textBox_KeyDown(object sender, KeyEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			this.OnKeyDown(e);
			if (!e.Handled && this.droppedDown)
				if (this.calendar.a(e.KeyData))
					e.Handled = true;
			this.forwardingTextBoxEvent = false;
		}

		private void textBox_KeyUp(object sender, KeyEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			this.OnKeyUp(e);
			this.forwardingTextBoxEvent = false;
		}

		/// <summary>
		/// OnKeyPress skips its own handling while forwarding, so typed characters stay with the
		/// TextBox; KeyPress subscribers still see them.
		/// </summary>
		private void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			this.OnKeyPress(e);
			this.forwardingTextBoxEvent = false;
		}

		private void textBox_MouseDown(object sender, MouseEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			// Coordinates are recomputed from the cursor in this control's client space, because e
			// is relative to the TextBox. A TextBox at (3,3) with a click at (10,5) inside it
			// arrives as (13,8).
			Point loc = Cursor.Position;
			loc = this.PointToClient(loc);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, loc.X, loc.Y, e.Delta);
			this.OnMouseDown(me);
			this.forwardingTextBoxEvent = false;
		}

		private void textBox_MouseUp(object sender, MouseEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			Point loc = Cursor.Position;
			loc = this.PointToClient(loc);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, loc.X, loc.Y, e.Delta);
			this.OnMouseUp(me);
			this.forwardingTextBoxEvent = false;
		}

		private void textBox_MouseMove(object sender, MouseEventArgs e)
		{
			this.forwardingTextBoxEvent = true;
			Point loc = Cursor.Position;
			loc = this.PointToClient(loc);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, loc.X, loc.Y, e.Delta);
			this.OnMouseMove(me);
			this.forwardingTextBoxEvent = false;
		}

		private void textBox_DoubleClick(object sender, EventArgs e)
		{
			EventArgs args = new EventArgs();
			this.OnDoubleClick(args);
		}

		/// <summary>
		/// Selecting all lets typing replace the whole date. OnGotFocus is skipped when this focus
		/// move started in OnGotFocus itself.
		/// </summary>
		private void textBox_GotFocus(object sender, EventArgs e)
		{
			this.textBox.SelectAll();
			if (!this.focusingTextBox)
				this.OnGotFocus(e);
		}

		/// <summary>
		/// Parses and reformats on every TextBox focus loss. It raises this control's LostFocus
		/// only when focus has left both the TextBox and the control.
		/// </summary>
		private void textBox_LostFocus(object sender, EventArgs e)
		{
			this.ParseText();
			this.UpdateTextBox();
			if (!this.ContainsFocus)
				this.OnLostFocus(e);
		}
		#endregion
		#endregion

		#region JNSF

		#region FlatBorderPen
		/// <summary>
		/// Gives JNSF callers the same lazily created pen, valid only until the next
		/// ResetFlatBorderPen.
		/// </summary>
		Pen JNSF.FlatBorderPen
		{
			get
			{
				return this.FlatBorderPen;
			}
		}
		#endregion

		#region OnControlStyleChanged
		/// <summary>
		/// Style objects report changes through JNSF, and the control responds by repainting.
		/// </summary>
		void JNSF.OnControlStyleChanged()
		{
			this.Invalidate();
		}
		#endregion

		#endregion
		
		/// <summary>
		/// One static key shared by every instance, passed to LockContext and UnlockContext in the
		/// constructor.
		/// </summary>
		private static readonly object licenseLock = new object();
	}
	#endregion
}
namespace Janus.Windows.CalendarCombo
{
	#region FlatBorderHoverBehavior
	/// <summary>
	/// Specify the kind of behavior for theflat border when the mouse hovers the controls.
	/// </summary>
	public enum FlatBorderHoverBehavior
	{
		/// <summary>
		/// Flat Border changes its color.
		/// </summary>
		HighLight = 0,

		/// <summary>
		/// Flat Border appears as Raised.
		/// </summary>
		PopUp = 1,
    }
	#endregion
}
