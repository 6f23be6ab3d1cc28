/*
 * Edits a WorkingHourRecurrencePattern in a modal dialog. ShowPattern fills the combo boxes, then
 * either loads the given pattern or creates a default one, and shows the form. Choosing daily,
 * weekly, monthly or yearly switches which of four overlapping group boxes is visible, and that
 * box is filled from recurrencePattern. OK copies the controls back into the same pattern object
 * between BeginEdit and EndEdit. If any field fails, it restores a saved snapshot and keeps the
 * form open. The remove button sets RecurrencePattern to null, so callers read that property after
 * the dialog closes to learn the outcome.
 */
namespace Janus.Windows.TimeLine
{
	using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

	/// <summary>
	/// The four pattern group boxes sit at the same location and size inside patternGroupBox. Only
	/// the Visible flags set by the type radio button handlers decide which one the user sees.
	/// </summary>
	public class RecurrenceForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.DateTimePicker startTimeDateTimePicker;
        private System.Windows.Forms.Label startTimeLabel;
        private System.Windows.Forms.Label endTimeLabel;
        private System.Windows.Forms.DateTimePicker endTimeDateTimePicker;
        private System.Windows.Forms.RadioButton dailyRadioButton;
        private System.Windows.Forms.RadioButton dailyEveryRadioButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.DateTimePicker patternStartDateTimePicker;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.RadioButton noEndDateRadioButton;
        private System.Windows.Forms.RadioButton endAfterRadioButton;
        private System.Windows.Forms.DateTimePicker patternEndDateTimePicker;
        private System.Windows.Forms.TextBox occurrencesCountTextBox;
        private System.Windows.Forms.RadioButton endAfterEndDateRadioButton;
        private System.Windows.Forms.RadioButton weeklyRadioButton;
        /// <summary>
        /// Holds the daily options: the interval box and the every, weekday and weekend radio
        /// buttons.
        /// </summary>
        private System.Windows.Forms.GroupBox recurrencTypeGroupBox;
        private System.Windows.Forms.CheckBox mondayCheckBox;
        private System.Windows.Forms.CheckBox tuesdayCheckBox;
        private System.Windows.Forms.CheckBox wednesdayCheckBox;
        private System.Windows.Forms.CheckBox sundayCheckBox;
        private System.Windows.Forms.CheckBox thursdayCheckBox;
        private System.Windows.Forms.CheckBox fridayCheckBox;
        private System.Windows.Forms.GroupBox weeklyRecurrenceGroupBox;
        private System.Windows.Forms.GroupBox patternGroupBox;
        private System.Windows.Forms.TextBox dailyIntervalTextBox;
        private System.Windows.Forms.GroupBox recurrenceRangeGroupBox;
        private System.Windows.Forms.CheckBox saturdayCheckBox;
        private System.Windows.Forms.RadioButton dailyWeekDaysRadioButton;
        private System.Windows.Forms.Label weeklyEveryLabel;
        private System.Windows.Forms.TextBox weeklyRecurEveryWeekTextBox;
        private System.Windows.Forms.Label weelyWeeksLabel;
        private System.Windows.Forms.RadioButton monthlyRadioButton;
        /// <summary>
        /// Holds two variants. One is monthlyTheRadioButton, using monthlyTheDayTextBox as the day
        /// of month and monthlyOfTextBox as the interval. The other is monthlyOfRadioButton, using
        /// monthlyTheComboBox, monthlyWeekDayComboBox and monthlyMonthsTextBox as the interval.
        /// </summary>
        private System.Windows.Forms.GroupBox monthlyRecurrenceGroupBox;
        private System.Windows.Forms.Label monthlyTheLabel2;
        private System.Windows.Forms.ComboBox monthlyWeekDayComboBox;
        private System.Windows.Forms.TextBox monthlyOfTextBox;
        private System.Windows.Forms.Label monthlyOfLabel;
        private System.Windows.Forms.TextBox monthlyTheDayTextBox;
        private System.Windows.Forms.RadioButton monthlyTheRadioButton;
        private System.Windows.Forms.RadioButton monthlyOfRadioButton;
        private System.Windows.Forms.Label monthlyMonthsLabel;
        private System.Windows.Forms.Label monthlyTheLabel;
        private System.Windows.Forms.TextBox monthlyMonthsTextBox;
        private System.Windows.Forms.GroupBox timeGroupBox;
        private System.Windows.Forms.ComboBox monthlyTheComboBox;
        private System.Windows.Forms.RadioButton yearlyRadioButton;
        private System.Windows.Forms.Label occurrencesLabel;
        private System.Windows.Forms.ComboBox yearlyOccurrenceComboBox;
        private System.Windows.Forms.TextBox yearlyDayTextBox;
        private System.Windows.Forms.Label monthlyTheLabel3;
        private System.Windows.Forms.RadioButton yearlyEveryRadioButton;
        private System.Windows.Forms.ComboBox monthlyTheComboBox4;
        private System.Windows.Forms.ComboBox monthlyTheComboBox2;
        private System.Windows.Forms.ComboBox monthlyTheComboBox3;
        private System.Windows.Forms.Label dailyDaysLabel;
        /// <summary>
        /// Contains monthlyTheComboBox2, the month for the fixed-day variant, and
        /// monthlyTheComboBox3 and monthlyTheComboBox4, the month and weekday for the nth-weekday
        /// variant.
        /// </summary>
        private System.Windows.Forms.GroupBox yearlyRecurrenceGroupBox;
        private System.Windows.Forms.RadioButton yearlyTheRadioButton2;
        private System.Windows.Forms.Button removeRecurrenceButton;
        private System.Windows.Forms.RadioButton dailyWeekendDaysRadioButton;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The pattern being edited. ShowPattern assigns it, the type radio handlers read and reset
        /// it, GetPatternValues writes into it in place, and the remove button sets it to null.
        /// </summary>
        private WorkingHourRecurrencePattern recurrencePattern = null;

        /// <summary>
        /// Builds only the controls. Combo contents and the pattern come later from ShowPattern,
        /// which must run before the type radio handlers read recurrencePattern.
        /// </summary>
        public RecurrenceForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not on the finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.timeGroupBox = new System.Windows.Forms.GroupBox();
        	this.startTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
        	this.startTimeLabel = new System.Windows.Forms.Label();
        	this.endTimeLabel = new System.Windows.Forms.Label();
        	this.endTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
        	this.patternEndDateTimePicker = new System.Windows.Forms.DateTimePicker();
        	this.patternStartDateTimePicker = new System.Windows.Forms.DateTimePicker();
        	this.patternGroupBox = new System.Windows.Forms.GroupBox();
        	this.weeklyRecurrenceGroupBox = new System.Windows.Forms.GroupBox();
        	this.mondayCheckBox = new System.Windows.Forms.CheckBox();
        	this.weeklyRecurEveryWeekTextBox = new System.Windows.Forms.TextBox();
        	this.tuesdayCheckBox = new System.Windows.Forms.CheckBox();
        	this.wednesdayCheckBox = new System.Windows.Forms.CheckBox();
        	this.sundayCheckBox = new System.Windows.Forms.CheckBox();
        	this.thursdayCheckBox = new System.Windows.Forms.CheckBox();
        	this.saturdayCheckBox = new System.Windows.Forms.CheckBox();
        	this.fridayCheckBox = new System.Windows.Forms.CheckBox();
        	this.weeklyEveryLabel = new System.Windows.Forms.Label();
        	this.weelyWeeksLabel = new System.Windows.Forms.Label();
        	this.weeklyRadioButton = new System.Windows.Forms.RadioButton();
        	this.dailyRadioButton = new System.Windows.Forms.RadioButton();
        	this.monthlyRadioButton = new System.Windows.Forms.RadioButton();
        	this.yearlyRadioButton = new System.Windows.Forms.RadioButton();
        	this.monthlyRecurrenceGroupBox = new System.Windows.Forms.GroupBox();
        	this.monthlyMonthsTextBox = new System.Windows.Forms.TextBox();
        	this.monthlyTheLabel2 = new System.Windows.Forms.Label();
        	this.monthlyWeekDayComboBox = new System.Windows.Forms.ComboBox();
        	this.monthlyTheComboBox = new System.Windows.Forms.ComboBox();
        	this.monthlyOfTextBox = new System.Windows.Forms.TextBox();
        	this.monthlyOfLabel = new System.Windows.Forms.Label();
        	this.monthlyTheDayTextBox = new System.Windows.Forms.TextBox();
        	this.monthlyTheRadioButton = new System.Windows.Forms.RadioButton();
        	this.monthlyOfRadioButton = new System.Windows.Forms.RadioButton();
        	this.monthlyMonthsLabel = new System.Windows.Forms.Label();
        	this.monthlyTheLabel = new System.Windows.Forms.Label();
        	this.yearlyRecurrenceGroupBox = new System.Windows.Forms.GroupBox();
        	this.yearlyOccurrenceComboBox = new System.Windows.Forms.ComboBox();
        	this.yearlyDayTextBox = new System.Windows.Forms.TextBox();
        	this.monthlyTheLabel3 = new System.Windows.Forms.Label();
        	this.yearlyEveryRadioButton = new System.Windows.Forms.RadioButton();
        	this.monthlyTheComboBox4 = new System.Windows.Forms.ComboBox();
        	this.yearlyTheRadioButton2 = new System.Windows.Forms.RadioButton();
        	this.monthlyTheComboBox2 = new System.Windows.Forms.ComboBox();
        	this.monthlyTheComboBox3 = new System.Windows.Forms.ComboBox();
        	this.recurrencTypeGroupBox = new System.Windows.Forms.GroupBox();
        	this.dailyIntervalTextBox = new System.Windows.Forms.TextBox();
        	this.dailyEveryRadioButton = new System.Windows.Forms.RadioButton();
        	this.dailyWeekDaysRadioButton = new System.Windows.Forms.RadioButton();
        	this.dailyDaysLabel = new System.Windows.Forms.Label();
        	this.dailyWeekendDaysRadioButton = new System.Windows.Forms.RadioButton();
        	this.okButton = new System.Windows.Forms.Button();
        	this.cancelButton = new System.Windows.Forms.Button();
        	this.recurrenceRangeGroupBox = new System.Windows.Forms.GroupBox();
        	this.occurrencesCountTextBox = new System.Windows.Forms.TextBox();
        	this.noEndDateRadioButton = new System.Windows.Forms.RadioButton();
        	this.startDateLabel = new System.Windows.Forms.Label();
        	this.endAfterRadioButton = new System.Windows.Forms.RadioButton();
        	this.endAfterEndDateRadioButton = new System.Windows.Forms.RadioButton();
        	this.occurrencesLabel = new System.Windows.Forms.Label();
        	this.removeRecurrenceButton = new System.Windows.Forms.Button();
        	this.timeGroupBox.SuspendLayout();
        	this.patternGroupBox.SuspendLayout();
        	this.weeklyRecurrenceGroupBox.SuspendLayout();
        	this.monthlyRecurrenceGroupBox.SuspendLayout();
        	this.yearlyRecurrenceGroupBox.SuspendLayout();
        	this.recurrencTypeGroupBox.SuspendLayout();
        	this.recurrenceRangeGroupBox.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// timeGroupBox
        	// 
        	this.timeGroupBox.Controls.Add(this.startTimeDateTimePicker);
        	this.timeGroupBox.Controls.Add(this.startTimeLabel);
        	this.timeGroupBox.Controls.Add(this.endTimeLabel);
        	this.timeGroupBox.Controls.Add(this.endTimeDateTimePicker);
        	this.timeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.timeGroupBox.Location = new System.Drawing.Point(8, 8);
        	this.timeGroupBox.Name = "timeGroupBox";
        	this.timeGroupBox.Size = new System.Drawing.Size(472, 48);
        	this.timeGroupBox.TabIndex = 0;
        	this.timeGroupBox.TabStop = false;
        	this.timeGroupBox.Text = "";
        	// 
        	// startTimeDateTimePicker
        	// 
        	this.startTimeDateTimePicker.CustomFormat = "HH:mm";
        	this.startTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        	this.startTimeDateTimePicker.Location = new System.Drawing.Point(45, 20);
        	this.startTimeDateTimePicker.Name = "startTimeDateTimePicker";
        	this.startTimeDateTimePicker.ShowUpDown = true;
        	this.startTimeDateTimePicker.Size = new System.Drawing.Size(100, 21);
        	this.startTimeDateTimePicker.TabIndex = 3;
        	this.startTimeDateTimePicker.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
        	// 
        	// startTimeLabel
        	// 
        	this.startTimeLabel.AutoSize = true;
        	this.startTimeLabel.Location = new System.Drawing.Point(8, 24);
        	this.startTimeLabel.Name = "startTimeLabel";
        	this.startTimeLabel.Size = new System.Drawing.Size(31, 13);
        	this.startTimeLabel.TabIndex = 1;
        	this.startTimeLabel.Text = "含J";
        	// 
        	// endTimeLabel
        	// 
        	this.endTimeLabel.AutoSize = true;
        	this.endTimeLabel.Location = new System.Drawing.Point(166, 24);
        	this.endTimeLabel.Name = "endTimeLabel";
        	this.endTimeLabel.Size = new System.Drawing.Size(25, 13);
        	this.endTimeLabel.TabIndex = 1;
        	this.endTimeLabel.Text = "酳G";
        	// 
        	// endTimeDateTimePicker
        	// 
        	this.endTimeDateTimePicker.CustomFormat = "HH:mm";
        	this.endTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
        	this.endTimeDateTimePicker.Location = new System.Drawing.Point(198, 20);
        	this.endTimeDateTimePicker.Name = "endTimeDateTimePicker";
        	this.endTimeDateTimePicker.ShowUpDown = true;
        	this.endTimeDateTimePicker.Size = new System.Drawing.Size(100, 21);
        	this.endTimeDateTimePicker.TabIndex = 1;
        	this.endTimeDateTimePicker.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
        	// 
        	// patternEndDateTimePicker
        	// 
        	this.patternEndDateTimePicker.Enabled = false;
        	this.patternEndDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        	this.patternEndDateTimePicker.Location = new System.Drawing.Point(292, 78);
        	this.patternEndDateTimePicker.Name = "patternEndDateTimePicker";
        	this.patternEndDateTimePicker.Size = new System.Drawing.Size(172, 21);
        	this.patternEndDateTimePicker.TabIndex = 0;
        	this.patternEndDateTimePicker.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
        	// 
        	// patternStartDateTimePicker
        	// 
        	this.patternStartDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
        	this.patternStartDateTimePicker.Location = new System.Drawing.Point(44, 20);
        	this.patternStartDateTimePicker.Name = "patternStartDateTimePicker";
        	this.patternStartDateTimePicker.Size = new System.Drawing.Size(156, 21);
        	this.patternStartDateTimePicker.TabIndex = 3;
        	this.patternStartDateTimePicker.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
        	this.patternStartDateTimePicker.ValueChanged += new System.EventHandler(this.patternStartDateTimePicker_ValueChanged);
        	// 
        	// patternGroupBox
        	// 
        	this.patternGroupBox.Controls.Add(this.weeklyRecurrenceGroupBox);
        	this.patternGroupBox.Controls.Add(this.weeklyRadioButton);
        	this.patternGroupBox.Controls.Add(this.dailyRadioButton);
        	this.patternGroupBox.Controls.Add(this.monthlyRadioButton);
        	this.patternGroupBox.Controls.Add(this.yearlyRadioButton);
        	this.patternGroupBox.Controls.Add(this.monthlyRecurrenceGroupBox);
        	this.patternGroupBox.Controls.Add(this.yearlyRecurrenceGroupBox);
        	this.patternGroupBox.Controls.Add(this.recurrencTypeGroupBox);
        	this.patternGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.patternGroupBox.Location = new System.Drawing.Point(8, 64);
        	this.patternGroupBox.Name = "patternGroupBox";
        	this.patternGroupBox.Size = new System.Drawing.Size(472, 120);
        	this.patternGroupBox.TabIndex = 1;
        	this.patternGroupBox.TabStop = false;
        	this.patternGroupBox.Text = "の╲";
        	// 
        	// weeklyRecurrenceGroupBox
        	// 
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.mondayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.weeklyRecurEveryWeekTextBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.tuesdayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.wednesdayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.sundayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.thursdayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.saturdayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.fridayCheckBox);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.weeklyEveryLabel);
        	this.weeklyRecurrenceGroupBox.Controls.Add(this.weelyWeeksLabel);
        	this.weeklyRecurrenceGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.weeklyRecurrenceGroupBox.Location = new System.Drawing.Point(100, 12);
        	this.weeklyRecurrenceGroupBox.Name = "weeklyRecurrenceGroupBox";
        	this.weeklyRecurrenceGroupBox.Size = new System.Drawing.Size(364, 100);
        	this.weeklyRecurrenceGroupBox.TabIndex = 5;
        	this.weeklyRecurrenceGroupBox.TabStop = false;
        	// 
        	// mondayCheckBox
        	// 
        	this.mondayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.mondayCheckBox.Location = new System.Drawing.Point(96, 48);
        	this.mondayCheckBox.Name = "mondayCheckBox";
        	this.mondayCheckBox.Size = new System.Drawing.Size(64, 16);
        	this.mondayCheckBox.TabIndex = 3;
        	this.mondayCheckBox.Text = "PP@";
        	// 
        	// weeklyRecurEveryWeekTextBox
        	// 
        	this.weeklyRecurEveryWeekTextBox.Location = new System.Drawing.Point(84, 16);
        	this.weeklyRecurEveryWeekTextBox.Name = "weeklyRecurEveryWeekTextBox";
        	this.weeklyRecurEveryWeekTextBox.Size = new System.Drawing.Size(32, 21);
        	this.weeklyRecurEveryWeekTextBox.TabIndex = 2;
        	this.weeklyRecurEveryWeekTextBox.Text = "1";
        	this.weeklyRecurEveryWeekTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// tuesdayCheckBox
        	// 
        	this.tuesdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.tuesdayCheckBox.Location = new System.Drawing.Point(184, 48);
        	this.tuesdayCheckBox.Name = "tuesdayCheckBox";
        	this.tuesdayCheckBox.Size = new System.Drawing.Size(64, 16);
        	this.tuesdayCheckBox.TabIndex = 3;
        	this.tuesdayCheckBox.Text = "ゴ滇@";
        	// 
        	// wednesdayCheckBox
        	// 
        	this.wednesdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.wednesdayCheckBox.Location = new System.Drawing.Point(272, 48);
        	this.wednesdayCheckBox.Name = "wednesdayCheckBox";
        	this.wednesdayCheckBox.Size = new System.Drawing.Size(80, 16);
        	this.wednesdayCheckBox.TabIndex = 3;
        	this.wednesdayCheckBox.Text = "ウ教丧";
        	// 
        	// sundayCheckBox
        	// 
        	this.sundayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.sundayCheckBox.Location = new System.Drawing.Point(8, 48);
        	this.sundayCheckBox.Name = "sundayCheckBox";
        	this.sundayCheckBox.Size = new System.Drawing.Size(64, 16);
        	this.sundayCheckBox.TabIndex = 3;
        	this.sundayCheckBox.Text = "り教丧";
        	// 
        	// thursdayCheckBox
        	// 
        	this.thursdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.thursdayCheckBox.Location = new System.Drawing.Point(8, 72);
        	this.thursdayCheckBox.Name = "thursdayCheckBox";
        	this.thursdayCheckBox.Size = new System.Drawing.Size(72, 16);
        	this.thursdayCheckBox.TabIndex = 3;
        	this.thursdayCheckBox.Text = "け滇@";
        	// 
        	// saturdayCheckBox
        	// 
        	this.saturdayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.saturdayCheckBox.Location = new System.Drawing.Point(184, 72);
        	this.saturdayCheckBox.Name = "saturdayCheckBox";
        	this.saturdayCheckBox.Size = new System.Drawing.Size(68, 16);
        	this.saturdayCheckBox.TabIndex = 3;
        	this.saturdayCheckBox.Text = "」C@";
        	// 
        	// fridayCheckBox
        	// 
        	this.fridayCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.fridayCheckBox.Location = new System.Drawing.Point(96, 72);
        	this.fridayCheckBox.Name = "fridayCheckBox";
        	this.fridayCheckBox.Size = new System.Drawing.Size(56, 16);
        	this.fridayCheckBox.TabIndex = 3;
        	this.fridayCheckBox.Text = "金P丧";
        	// 
        	// weeklyEveryLabel
        	// 
        	this.weeklyEveryLabel.AutoSize = true;
        	this.weeklyEveryLabel.Location = new System.Drawing.Point(8, 20);
        	this.weeklyEveryLabel.Name = "weeklyEveryLabel";
        	this.weeklyEveryLabel.Size = new System.Drawing.Size(66, 13);
        	this.weeklyEveryLabel.TabIndex = 4;
        	this.weeklyEveryLabel.Text = "C/ Sだ";
        	// 
        	// weelyWeeksLabel
        	// 
        	this.weelyWeeksLabel.AutoSize = true;
        	this.weelyWeeksLabel.Location = new System.Drawing.Point(124, 20);
        	this.weelyWeeksLabel.Name = "weelyWeeksLabel";
        	this.weelyWeeksLabel.Size = new System.Drawing.Size(60, 13);
        	this.weelyWeeksLabel.TabIndex = 4;
        	this.weelyWeeksLabel.Text = "ら丨だ";
        	// 
        	// weeklyRadioButton
        	// 
        	this.weeklyRadioButton.Checked = true;
        	this.weeklyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.weeklyRadioButton.Location = new System.Drawing.Point(8, 43);
        	this.weeklyRadioButton.Name = "weeklyRadioButton";
        	this.weeklyRadioButton.Size = new System.Drawing.Size(64, 16);
        	this.weeklyRadioButton.TabIndex = 3;
        	this.weeklyRadioButton.Text = "ら丨";
        	this.weeklyRadioButton.CheckedChanged += new System.EventHandler(this.weeklyRadioButton_CheckedChanged);
        	// 
        	// dailyRadioButton
        	// 
        	this.dailyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.dailyRadioButton.Location = new System.Drawing.Point(8, 20);
        	this.dailyRadioButton.Name = "dailyRadioButton";
        	this.dailyRadioButton.Size = new System.Drawing.Size(64, 16);
        	this.dailyRadioButton.TabIndex = 0;
        	this.dailyRadioButton.Text = "C@";
        	this.dailyRadioButton.CheckedChanged += new System.EventHandler(this.dailyRadioButton_CheckedChanged);
        	// 
        	// monthlyRadioButton
        	// 
        	this.monthlyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyRadioButton.Location = new System.Drawing.Point(8, 66);
        	this.monthlyRadioButton.Name = "monthlyRadioButton";
        	this.monthlyRadioButton.Size = new System.Drawing.Size(64, 16);
        	this.monthlyRadioButton.TabIndex = 5;
        	this.monthlyRadioButton.Text = "akだC@";
        	this.monthlyRadioButton.CheckedChanged += new System.EventHandler(this.monthlyRadioButton_CheckedChanged);
        	// 
        	// yearlyRadioButton
        	// 
        	this.yearlyRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.yearlyRadioButton.Location = new System.Drawing.Point(8, 89);
        	this.yearlyRadioButton.Name = "yearlyRadioButton";
        	this.yearlyRadioButton.Size = new System.Drawing.Size(64, 16);
        	this.yearlyRadioButton.TabIndex = 5;
        	this.yearlyRadioButton.Text = "C@";
        	this.yearlyRadioButton.CheckedChanged += new System.EventHandler(this.yearlyRadioButton_CheckedChanged);
        	// 
        	// monthlyRecurrenceGroupBox
        	// 
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyMonthsTextBox);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyTheLabel2);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyWeekDayComboBox);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyTheComboBox);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyOfTextBox);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyOfLabel);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyTheDayTextBox);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyTheRadioButton);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyOfRadioButton);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyMonthsLabel);
        	this.monthlyRecurrenceGroupBox.Controls.Add(this.monthlyTheLabel);
        	this.monthlyRecurrenceGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyRecurrenceGroupBox.Location = new System.Drawing.Point(100, 12);
        	this.monthlyRecurrenceGroupBox.Name = "monthlyRecurrenceGroupBox";
        	this.monthlyRecurrenceGroupBox.Size = new System.Drawing.Size(364, 100);
        	this.monthlyRecurrenceGroupBox.TabIndex = 6;
        	this.monthlyRecurrenceGroupBox.TabStop = false;
        	this.monthlyRecurrenceGroupBox.Visible = false;
        	// 
        	// monthlyMonthsTextBox
        	// 
        	this.monthlyMonthsTextBox.Location = new System.Drawing.Point(268, 50);
        	this.monthlyMonthsTextBox.Name = "monthlyMonthsTextBox";
        	this.monthlyMonthsTextBox.Size = new System.Drawing.Size(32, 21);
        	this.monthlyMonthsTextBox.TabIndex = 2;
        	this.monthlyMonthsTextBox.Text = "1";
        	this.monthlyMonthsTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// monthlyTheLabel2
        	// 
        	this.monthlyTheLabel2.AutoSize = true;
        	this.monthlyTheLabel2.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyTheLabel2.Location = new System.Drawing.Point(224, 54);
        	this.monthlyTheLabel2.Name = "monthlyTheLabel2";
        	this.monthlyTheLabel2.Size = new System.Drawing.Size(44, 13);
        	this.monthlyTheLabel2.TabIndex = 6;
        	this.monthlyTheLabel2.Text = "MC@Xだ";
        	// 
        	// monthlyWeekDayComboBox
        	// 
        	this.monthlyWeekDayComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.monthlyWeekDayComboBox.FormattingEnabled = true;
        	this.monthlyWeekDayComboBox.Location = new System.Drawing.Point(124, 50);
        	this.monthlyWeekDayComboBox.Name = "monthlyWeekDayComboBox";
        	this.monthlyWeekDayComboBox.Size = new System.Drawing.Size(96, 21);
        	this.monthlyWeekDayComboBox.TabIndex = 5;
        	// 
        	// monthlyTheComboBox
        	// 
        	this.monthlyTheComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.monthlyTheComboBox.FormattingEnabled = true;
        	this.monthlyTheComboBox.Location = new System.Drawing.Point(48, 50);
        	this.monthlyTheComboBox.Name = "monthlyTheComboBox";
        	this.monthlyTheComboBox.Size = new System.Drawing.Size(72, 21);
        	this.monthlyTheComboBox.TabIndex = 5;
        	// 
        	// monthlyOfTextBox
        	// 
        	this.monthlyOfTextBox.Location = new System.Drawing.Point(144, 18);
        	this.monthlyOfTextBox.Name = "monthlyOfTextBox";
        	this.monthlyOfTextBox.Size = new System.Drawing.Size(32, 21);
        	this.monthlyOfTextBox.TabIndex = 2;
        	this.monthlyOfTextBox.Text = "1";
        	this.monthlyOfTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// monthlyOfLabel
        	// 
        	this.monthlyOfLabel.AutoSize = true;
        	this.monthlyOfLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyOfLabel.Location = new System.Drawing.Point(96, 22);
        	this.monthlyOfLabel.Name = "monthlyOfLabel";
        	this.monthlyOfLabel.Size = new System.Drawing.Size(44, 13);
        	this.monthlyOfLabel.TabIndex = 4;
        	this.monthlyOfLabel.Text = "MC@Xだ";
        	// 
        	// monthlyTheDayTextBox
        	// 
        	this.monthlyTheDayTextBox.Location = new System.Drawing.Point(56, 18);
        	this.monthlyTheDayTextBox.Name = "monthlyTheDayTextBox";
        	this.monthlyTheDayTextBox.Size = new System.Drawing.Size(32, 21);
        	this.monthlyTheDayTextBox.TabIndex = 2;
        	this.monthlyTheDayTextBox.Text = "1";
        	this.monthlyTheDayTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// monthlyTheRadioButton
        	// 
        	this.monthlyTheRadioButton.Checked = true;
        	this.monthlyTheRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyTheRadioButton.Location = new System.Drawing.Point(8, 20);
        	this.monthlyTheRadioButton.Name = "monthlyTheRadioButton";
        	this.monthlyTheRadioButton.Size = new System.Drawing.Size(48, 16);
        	this.monthlyTheRadioButton.TabIndex = 1;
        	this.monthlyTheRadioButton.Text = "ら@";
        	// 
        	// monthlyOfRadioButton
        	// 
        	this.monthlyOfRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyOfRadioButton.Location = new System.Drawing.Point(8, 52);
        	this.monthlyOfRadioButton.Name = "monthlyOfRadioButton";
        	this.monthlyOfRadioButton.Size = new System.Drawing.Size(44, 16);
        	this.monthlyOfRadioButton.TabIndex = 1;
        	this.monthlyOfRadioButton.Text = "C";
        	// 
        	// monthlyMonthsLabel
        	// 
        	this.monthlyMonthsLabel.AutoSize = true;
        	this.monthlyMonthsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyMonthsLabel.Location = new System.Drawing.Point(304, 54);
        	this.monthlyMonthsLabel.Name = "monthlyMonthsLabel";
        	this.monthlyMonthsLabel.Size = new System.Drawing.Size(46, 13);
        	this.monthlyMonthsLabel.TabIndex = 6;
        	this.monthlyMonthsLabel.Text = "CCよだ";
        	// 
        	// monthlyTheLabel
        	// 
        	this.monthlyTheLabel.AutoSize = true;
        	this.monthlyTheLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyTheLabel.Location = new System.Drawing.Point(180, 22);
        	this.monthlyTheLabel.Name = "monthlyTheLabel";
        	this.monthlyTheLabel.Size = new System.Drawing.Size(46, 13);
        	this.monthlyTheLabel.TabIndex = 6;
        	this.monthlyTheLabel.Text = "CCよだ";
        	// 
        	// yearlyRecurrenceGroupBox
        	// 
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.yearlyOccurrenceComboBox);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.yearlyDayTextBox);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.monthlyTheLabel3);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.yearlyEveryRadioButton);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.monthlyTheComboBox4);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.yearlyTheRadioButton2);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.monthlyTheComboBox2);
        	this.yearlyRecurrenceGroupBox.Controls.Add(this.monthlyTheComboBox3);
        	this.yearlyRecurrenceGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.yearlyRecurrenceGroupBox.Location = new System.Drawing.Point(100, 12);
        	this.yearlyRecurrenceGroupBox.Name = "yearlyRecurrenceGroupBox";
        	this.yearlyRecurrenceGroupBox.Size = new System.Drawing.Size(364, 100);
        	this.yearlyRecurrenceGroupBox.TabIndex = 5;
        	this.yearlyRecurrenceGroupBox.TabStop = false;
        	this.yearlyRecurrenceGroupBox.Visible = false;
        	// 
        	// yearlyOccurrenceComboBox
        	// 
        	this.yearlyOccurrenceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.yearlyOccurrenceComboBox.FormattingEnabled = true;
        	this.yearlyOccurrenceComboBox.Location = new System.Drawing.Point(54, 50);
        	this.yearlyOccurrenceComboBox.Name = "yearlyOccurrenceComboBox";
        	this.yearlyOccurrenceComboBox.Size = new System.Drawing.Size(76, 21);
        	this.yearlyOccurrenceComboBox.TabIndex = 5;
        	// 
        	// yearlyDayTextBox
        	// 
        	this.yearlyDayTextBox.Location = new System.Drawing.Point(176, 18);
        	this.yearlyDayTextBox.Name = "yearlyDayTextBox";
        	this.yearlyDayTextBox.Size = new System.Drawing.Size(32, 21);
        	this.yearlyDayTextBox.TabIndex = 2;
        	this.yearlyDayTextBox.Text = "1";
        	this.yearlyDayTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// monthlyTheLabel3
        	// 
        	this.monthlyTheLabel3.AutoSize = true;
        	this.monthlyTheLabel3.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.monthlyTheLabel3.Location = new System.Drawing.Point(234, 54);
        	this.monthlyTheLabel3.Name = "monthlyTheLabel3";
        	this.monthlyTheLabel3.Size = new System.Drawing.Size(13, 13);
        	this.monthlyTheLabel3.TabIndex = 6;
        	this.monthlyTheLabel3.Text = "T";
        	// 
        	// yearlyEveryRadioButton
        	// 
        	this.yearlyEveryRadioButton.Checked = true;
        	this.yearlyEveryRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.yearlyEveryRadioButton.Location = new System.Drawing.Point(8, 20);
        	this.yearlyEveryRadioButton.Name = "yearlyEveryRadioButton";
        	this.yearlyEveryRadioButton.Size = new System.Drawing.Size(48, 16);
        	this.yearlyEveryRadioButton.TabIndex = 1;
        	this.yearlyEveryRadioButton.Text = "C@";
        	// 
        	// monthlyTheComboBox4
        	// 
        	this.monthlyTheComboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.monthlyTheComboBox4.FormattingEnabled = true;
        	this.monthlyTheComboBox4.Location = new System.Drawing.Point(132, 50);
        	this.monthlyTheComboBox4.Name = "monthlyTheComboBox4";
        	this.monthlyTheComboBox4.Size = new System.Drawing.Size(100, 21);
        	this.monthlyTheComboBox4.TabIndex = 5;
        	// 
        	// yearlyTheRadioButton2
        	// 
        	this.yearlyTheRadioButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.yearlyTheRadioButton2.Location = new System.Drawing.Point(8, 52);
        	this.yearlyTheRadioButton2.Name = "yearlyTheRadioButton2";
        	this.yearlyTheRadioButton2.Size = new System.Drawing.Size(44, 16);
        	this.yearlyTheRadioButton2.TabIndex = 1;
        	this.yearlyTheRadioButton2.Text = "」C";
        	// 
        	// monthlyTheComboBox2
        	// 
        	this.monthlyTheComboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.monthlyTheComboBox2.FormattingEnabled = true;
        	this.monthlyTheComboBox2.Location = new System.Drawing.Point(64, 18);
        	this.monthlyTheComboBox2.Name = "monthlyTheComboBox2";
        	this.monthlyTheComboBox2.Size = new System.Drawing.Size(104, 21);
        	this.monthlyTheComboBox2.TabIndex = 5;
        	// 
        	// monthlyTheComboBox3
        	// 
        	this.monthlyTheComboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        	this.monthlyTheComboBox3.FormattingEnabled = true;
        	this.monthlyTheComboBox3.Location = new System.Drawing.Point(250, 50);
        	this.monthlyTheComboBox3.Name = "monthlyTheComboBox3";
        	this.monthlyTheComboBox3.Size = new System.Drawing.Size(104, 21);
        	this.monthlyTheComboBox3.TabIndex = 5;
        	// 
        	// recurrencTypeGroupBox
        	// 
        	this.recurrencTypeGroupBox.Controls.Add(this.dailyIntervalTextBox);
        	this.recurrencTypeGroupBox.Controls.Add(this.dailyEveryRadioButton);
        	this.recurrencTypeGroupBox.Controls.Add(this.dailyWeekDaysRadioButton);
        	this.recurrencTypeGroupBox.Controls.Add(this.dailyDaysLabel);
        	this.recurrencTypeGroupBox.Controls.Add(this.dailyWeekendDaysRadioButton);
        	this.recurrencTypeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.recurrencTypeGroupBox.Location = new System.Drawing.Point(100, 12);
        	this.recurrencTypeGroupBox.Name = "recurrencTypeGroupBox";
        	this.recurrencTypeGroupBox.Size = new System.Drawing.Size(364, 100);
        	this.recurrencTypeGroupBox.TabIndex = 4;
        	this.recurrencTypeGroupBox.TabStop = false;
        	this.recurrencTypeGroupBox.Visible = false;
        	// 
        	// dailyIntervalTextBox
        	// 
        	this.dailyIntervalTextBox.Location = new System.Drawing.Point(64, 18);
        	this.dailyIntervalTextBox.Name = "dailyIntervalTextBox";
        	this.dailyIntervalTextBox.Size = new System.Drawing.Size(32, 21);
        	this.dailyIntervalTextBox.TabIndex = 2;
        	this.dailyIntervalTextBox.Text = "1";
        	this.dailyIntervalTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// dailyEveryRadioButton
        	// 
        	this.dailyEveryRadioButton.Checked = true;
        	this.dailyEveryRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.dailyEveryRadioButton.Location = new System.Drawing.Point(8, 20);
        	this.dailyEveryRadioButton.Name = "dailyEveryRadioButton";
        	this.dailyEveryRadioButton.Size = new System.Drawing.Size(48, 16);
        	this.dailyEveryRadioButton.TabIndex = 1;
        	this.dailyEveryRadioButton.Text = "C@";
        	// 
        	// dailyWeekDaysRadioButton
        	// 
        	this.dailyWeekDaysRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.dailyWeekDaysRadioButton.Location = new System.Drawing.Point(8, 46);
        	this.dailyWeekDaysRadioButton.Name = "dailyWeekDaysRadioButton";
        	this.dailyWeekDaysRadioButton.Size = new System.Drawing.Size(100, 16);
        	this.dailyWeekDaysRadioButton.TabIndex = 1;
        	this.dailyWeekDaysRadioButton.Text = "";
        	// 
        	// dailyDaysLabel
        	// 
        	this.dailyDaysLabel.AutoSize = true;
        	this.dailyDaysLabel.Location = new System.Drawing.Point(104, 22);
        	this.dailyDaysLabel.Name = "dailyDaysLabel";
        	this.dailyDaysLabel.Size = new System.Drawing.Size(34, 13);
        	this.dailyDaysLabel.TabIndex = 4;
        	this.dailyDaysLabel.Text = "";
        	// 
        	// dailyWeekendDaysRadioButton
        	// 
        	this.dailyWeekendDaysRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.dailyWeekendDaysRadioButton.Location = new System.Drawing.Point(8, 72);
        	this.dailyWeekendDaysRadioButton.Name = "dailyWeekendDaysRadioButton";
        	this.dailyWeekendDaysRadioButton.Size = new System.Drawing.Size(124, 16);
        	this.dailyWeekendDaysRadioButton.TabIndex = 1;
        	this.dailyWeekendDaysRadioButton.Text = "";
        	// 
        	// okButton
        	// 
        	this.okButton.DialogResult = System.Windows.Forms.DialogResult.None;
        	this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.okButton.Location = new System.Drawing.Point(93, 308);
        	this.okButton.Name = "okButton";
        	this.okButton.Size = new System.Drawing.Size(86, 24);
        	this.okButton.TabIndex = 2;
        	this.okButton.Text = "Tw";
        	this.okButton.Click += new System.EventHandler(this.OnOkClick);
        	// 
        	// cancelButton
        	// 
        	this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.cancelButton.Location = new System.Drawing.Point(186, 308);
        	this.cancelButton.Name = "cancelButton";
        	this.cancelButton.Size = new System.Drawing.Size(86, 24);
        	this.cancelButton.TabIndex = 3;
        	this.cancelButton.Text = "ΘL";
        	this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
        	// 
        	// recurrenceRangeGroupBox
        	// 
        	this.recurrenceRangeGroupBox.Controls.Add(this.occurrencesCountTextBox);
        	this.recurrenceRangeGroupBox.Controls.Add(this.noEndDateRadioButton);
        	this.recurrenceRangeGroupBox.Controls.Add(this.patternStartDateTimePicker);
        	this.recurrenceRangeGroupBox.Controls.Add(this.startDateLabel);
        	this.recurrenceRangeGroupBox.Controls.Add(this.endAfterRadioButton);
        	this.recurrenceRangeGroupBox.Controls.Add(this.endAfterEndDateRadioButton);
        	this.recurrenceRangeGroupBox.Controls.Add(this.patternEndDateTimePicker);
        	this.recurrenceRangeGroupBox.Controls.Add(this.occurrencesLabel);
        	this.recurrenceRangeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.recurrenceRangeGroupBox.Location = new System.Drawing.Point(8, 192);
        	this.recurrenceRangeGroupBox.Name = "recurrenceRangeGroupBox";
        	this.recurrenceRangeGroupBox.Size = new System.Drawing.Size(472, 108);
        	this.recurrenceRangeGroupBox.TabIndex = 4;
        	this.recurrenceRangeGroupBox.TabStop = false;
        	this.recurrenceRangeGroupBox.Text = "出亥绞贫";
        	// 
        	// occurrencesCountTextBox
        	// 
        	this.occurrencesCountTextBox.Location = new System.Drawing.Point(292, 49);
        	this.occurrencesCountTextBox.Name = "occurrencesCountTextBox";
        	this.occurrencesCountTextBox.Size = new System.Drawing.Size(32, 21);
        	this.occurrencesCountTextBox.TabIndex = 2;
        	this.occurrencesCountTextBox.Text = "10";
        	this.occurrencesCountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        	// 
        	// noEndDateRadioButton
        	// 
        	this.noEndDateRadioButton.Checked = true;
        	this.noEndDateRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.noEndDateRadioButton.Location = new System.Drawing.Point(208, 22);
        	this.noEndDateRadioButton.Name = "noEndDateRadioButton";
        	this.noEndDateRadioButton.Size = new System.Drawing.Size(88, 16);
        	this.noEndDateRadioButton.TabIndex = 2;
        	this.noEndDateRadioButton.Text = "礚礛";
        	// 
        	// startDateLabel
        	// 
        	this.startDateLabel.AutoSize = true;
        	this.startDateLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.startDateLabel.Location = new System.Drawing.Point(8, 24);
        	this.startDateLabel.Name = "startDateLabel";
        	this.startDateLabel.Size = new System.Drawing.Size(31, 13);
        	this.startDateLabel.TabIndex = 1;
        	this.startDateLabel.Text = "含J";
        	// 
        	// endAfterRadioButton
        	// 
        	this.endAfterRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.endAfterRadioButton.Location = new System.Drawing.Point(208, 51);
        	this.endAfterRadioButton.Name = "endAfterRadioButton";
        	this.endAfterRadioButton.Size = new System.Drawing.Size(72, 16);
        	this.endAfterRadioButton.TabIndex = 2;
        	this.endAfterRadioButton.Text = "暮Cs磅";
        	// 
        	// endAfterEndDateRadioButton
        	// 
        	this.endAfterEndDateRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.endAfterEndDateRadioButton.Location = new System.Drawing.Point(208, 80);
        	this.endAfterEndDateRadioButton.Name = "endAfterEndDateRadioButton";
        	this.endAfterEndDateRadioButton.Size = new System.Drawing.Size(72, 16);
        	this.endAfterEndDateRadioButton.TabIndex = 2;
        	this.endAfterEndDateRadioButton.Text = "亥鞍u酾丰";
        	this.endAfterEndDateRadioButton.CheckedChanged += new System.EventHandler(this.endAfterEndDateRadioButton_CheckedChanged);
        	// 
        	// occurrencesLabel
        	// 
        	this.occurrencesLabel.AutoSize = true;
        	this.occurrencesLabel.Location = new System.Drawing.Point(332, 53);
        	this.occurrencesLabel.Name = "occurrencesLabel";
        	this.occurrencesLabel.Size = new System.Drawing.Size(61, 13);
        	this.occurrencesLabel.TabIndex = 4;
        	this.occurrencesLabel.Text = "";
        	// 
        	// removeRecurrenceButton
        	// 
        	this.removeRecurrenceButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        	this.removeRecurrenceButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        	this.removeRecurrenceButton.Location = new System.Drawing.Point(279, 308);
        	this.removeRecurrenceButton.Name = "removeRecurrenceButton";
        	this.removeRecurrenceButton.Size = new System.Drawing.Size(116, 24);
        	this.removeRecurrenceButton.TabIndex = 5;
        	this.removeRecurrenceButton.Text = "贫ヒ揪啷Α";
        	this.removeRecurrenceButton.Click += new System.EventHandler(this.OnCancelRecurrenceClick);
        	// 
        	// RecurrenceForm
        	// 
        	this.ClientSize = new System.Drawing.Size(488, 342);
        	this.Controls.Add(this.removeRecurrenceButton);
        	this.Controls.Add(this.recurrenceRangeGroupBox);
        	this.Controls.Add(this.cancelButton);
        	this.Controls.Add(this.okButton);
        	this.Controls.Add(this.patternGroupBox);
        	this.Controls.Add(this.timeGroupBox);
        	this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        	this.MaximizeBox = false;
        	this.MinimizeBox = false;
        	this.Name = "RecurrenceForm";
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        	this.Text = "h@L活";
        	this.timeGroupBox.ResumeLayout(false);
        	this.timeGroupBox.PerformLayout();
        	this.patternGroupBox.ResumeLayout(false);
        	this.weeklyRecurrenceGroupBox.ResumeLayout(false);
        	this.weeklyRecurrenceGroupBox.PerformLayout();
        	this.monthlyRecurrenceGroupBox.ResumeLayout(false);
        	this.monthlyRecurrenceGroupBox.PerformLayout();
        	this.yearlyRecurrenceGroupBox.ResumeLayout(false);
        	this.yearlyRecurrenceGroupBox.PerformLayout();
        	this.recurrencTypeGroupBox.ResumeLayout(false);
        	this.recurrencTypeGroupBox.PerformLayout();
        	this.recurrenceRangeGroupBox.ResumeLayout(false);
        	this.recurrenceRangeGroupBox.PerformLayout();
        	this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Read by the caller after ShowDialog returns. It holds the edited pattern, a new pattern
        /// when null was passed in, or null after the remove button.
        /// </summary>
        internal WorkingHourRecurrencePattern RecurrencePattern
        {
            get
            {
                return recurrencePattern;
            }
            set
            {
                recurrencePattern = value;
            }
        }

		/// <summary>
		/// InitControls runs first so the combos have items before LoadPatternValues checks radio
		/// buttons whose handlers select from those combos.
		/// </summary>
		internal void ShowPattern(WorkingHourRecurrencePattern pattern)
		{
			this.InitControls();

			if(pattern != null)
			{
                // The field is assigned before LoadPatternValues, because the handlers fired by
                // checking radio buttons read this.recurrencePattern.
                this.recurrencePattern = pattern;
				this.LoadPatternValues(pattern);
			}
			else
			{
                // A null input gets a fresh pattern, so the handlers and GetPatternValues have an
                // object to read and write.
                this.recurrencePattern = new WorkingHourRecurrencePattern();
			}
			// Runs for both branches. With null it takes the defaults path, which fills the newly
			// created object.
			this.LoadPatternValues(pattern);
            // Blocks until the form closes. The outcome is in DialogResult and RecurrencePattern.
            this.ShowDialog();
		}

        /// <summary>
        /// Builds a mask from the seven checkboxes, treating DayOfWeek values as combinable flags.
        /// For example, Monday and Friday checked give Monday | Friday, and no box checked gives 0.
        /// SetWeekDays does the reverse.
        /// </summary>
        private DayOfWeek GetActiveDaysOfWeek()
        {
            // Starts from the empty mask so each unchecked day adds nothing.
            DayOfWeek day = (DayOfWeek)0;

            if (this.mondayCheckBox.Checked)
            {
                day |= DayOfWeek.Monday;
            }

            if (this.tuesdayCheckBox.Checked)
            {
                day |= DayOfWeek.Tuesday;
            }

            if (this.wednesdayCheckBox.Checked)
            {
                day |= DayOfWeek.Wednesday;
            }

            if (this.thursdayCheckBox.Checked)
            {
                day |= DayOfWeek.Thursday;
            }

            if (this.fridayCheckBox.Checked)
            {
                day |= DayOfWeek.Friday;
            }

            if (this.saturdayCheckBox.Checked)
            {
                day |= DayOfWeek.Saturday;
            }

            if (this.sundayCheckBox.Checked)
            {
                day |= DayOfWeek.Sunday;
            }

            return day;
        }

        /// <summary>
        /// Reads recurrencePattern.DayOfWeek, not a parameter. Each checkbox is checked when its
        /// bit is in the mask and cleared otherwise, so no earlier check state survives.
        /// </summary>
        private void SetWeekDays()
        {
			if((recurrencePattern.DayOfWeek & DayOfWeek.Monday) != 0)
				this.mondayCheckBox.Checked=true;
			else
				this.mondayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek & DayOfWeek.Tuesday) != 0)
				this.tuesdayCheckBox.Checked=true;
			else this.tuesdayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek  & DayOfWeek.Wednesday) != 0)
				this.wednesdayCheckBox.Checked=true;
			else this.wednesdayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek  & DayOfWeek.Thursday) != 0)
				this.thursdayCheckBox.Checked=true;
			else this.thursdayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek  & DayOfWeek.Friday) != 0)
				this.fridayCheckBox.Checked=true;
			else this.fridayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek  & DayOfWeek.Saturday) != 0)
				this.saturdayCheckBox.Checked=true;
			else this.saturdayCheckBox.Checked=false;

			if((recurrencePattern.DayOfWeek & DayOfWeek.Sunday) != 0)
				this.sundayCheckBox.Checked=true;
			else this.sundayCheckBox.Checked=false;
        }

        /// <summary>
        /// A non-null pattern is copied into the controls. Null means a new recurrence, so the
        /// pickers get today's date and the field gets defaults.
        /// </summary>
        private void LoadPatternValues(WorkingHourRecurrencePattern pattern)
		{
            if (pattern != null)
            {
                this.removeRecurrenceButton.Enabled = true;
                // The start date is set first because the time pickers below take their date part
                // from it.
                this.patternStartDateTimePicker.Value = pattern.PatternStartDate;
                // DateTime.MaxValue is not pushed into the picker, because DateTimePicker rejects
                // values past its MaxDate. In that case the picker keeps its previous value.
                if (pattern.PatternEndDate != DateTime.MaxValue)
                {
                    this.patternEndDateTimePicker.Value = pattern.PatternEndDate;
                }

                // The pickers show only HH:mm, so the TimeSpan is carried on the start date. For
                // example, StartTime 09:30 with start 15 Feb gives 15 Feb 09:30. GetPatternValues
                // takes back only TimeOfDay.
                startTimeDateTimePicker.Value = patternStartDateTimePicker.Value.Date.Add(pattern.StartTime);

                endTimeDateTimePicker.Value = patternStartDateTimePicker.Value.Date.Add(pattern.EndTime);
                // Filled whatever the end mode, so switching to the occurrences option shows the
                // stored count.
                this.occurrencesCountTextBox.Text = pattern.Occurrences.ToString();

                // Checking a type radio button fires its CheckedChanged handler only if the state
                // changes. That handler shows the matching panel and fills it from
                // recurrencePattern, which here is the same object as pattern.
                switch (pattern.RecurrenceType)
                {
                    case RecurrenceType.Daily:
                        this.dailyRadioButton.Checked = true;
                        break;


                    case RecurrenceType.Weekly:
                        this.weeklyRadioButton.Checked = true;
                        SetWeekDays();
                        this.weeklyRecurEveryWeekTextBox.Text = pattern.Interval.ToString();
                        break;


                    case RecurrenceType.Monthly:
                        this.monthlyRadioButton.Checked = true;
                        break;

                    case RecurrenceType.MontNth:
                        this.monthlyRadioButton.Checked = true;
                        // Selects the nth-weekday variant inside the monthly panel. The plain
                        // Monthly case keeps the designer default, monthlyTheRadioButton.
                        this.monthlyOfRadioButton.Checked = true;
                        break;

                    case RecurrenceType.Yearly:
                        this.yearlyRadioButton.Checked = true;
                        break;

                    case RecurrenceType.YearNth:
                        this.yearlyRadioButton.Checked = true;
                        // Selects the nth-weekday variant inside the yearly panel. The plain
                        // Yearly case keeps yearlyEveryRadioButton.
                        this.yearlyTheRadioButton2.Checked = true;
                        break;
                }

                // Checking endAfterEndDateRadioButton enables the end date picker through its
                // handler. Any other mode leaves the current choice, which on a new form is
                // noEndDateRadioButton from the designer.
                if (pattern.RecurrenceEndMode == RecurrenceEndMode.EndDate)
                {
                    this.endAfterEndDateRadioButton.Checked = true;
                }
                else if (pattern.RecurrenceEndMode == RecurrenceEndMode.Occurrences)
                {
                    this.endAfterRadioButton.Checked = true;
                }
            }
            else
            {
                // There is no stored recurrence to remove yet.
                this.removeRecurrenceButton.Enabled = false;

                this.startTimeDateTimePicker.Value		   = DateTime.Today;
                this.endTimeDateTimePicker.Value  		   = DateTime.Today;

                // Setting this can fire patternStartDateTimePicker_ValueChanged, which moves the
                // end date to start + 7 × occurrences (70 days with the default 10). The next line
                // then overrides that value.
                this.patternStartDateTimePicker.Value 	   = DateTime.Today;
				// The default end is 63 days out. For example, 1 March gives 3 May.
				this.patternEndDateTimePicker.Value   	   = patternStartDateTimePicker.Value.AddDays(63);

				// Fills the new pattern with defaults for today, shows its weekday mask, then
				// selects the weekly type.
				this.recurrencePattern.SetDefaultValuesForDate(DateTime.Today);
				SetWeekDays();
				this.weeklyRadioButton.Checked = true;
            }
		}

        private void InitControls()
        {
            // Combined masks let one combo entry stand for several days. SetComboIndex matches a
            // stored mask such as Monday through Friday to the entry built from the same bits.
            DayOfWeek everyday = DayOfWeek.Sunday | DayOfWeek.Monday | DayOfWeek.Tuesday |
                DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday | DayOfWeek.Saturday;

            DayOfWeek warkDays = DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday |
                DayOfWeek.Thursday | DayOfWeek.Friday;

            DayOfWeek weekendDays = DayOfWeek.Sunday | DayOfWeek.Saturday;


            // Each ObjectName pairs a value with its display text. GetPatternValues reads the
            // value back through the Object property, not through SelectedValue.
            ObjectName itemDay								= new ObjectName(everyday,		"C@");
            ObjectName itemWeekDay							= new ObjectName(warkDays,		"だ~ア丨");
            ObjectName itemWeekendDay						= new ObjectName(weekendDays,	"だ~ア丨");

            ObjectName itemSunday							= new ObjectName(DayOfWeek.Sunday,		"」C");
            ObjectName itemMonday							= new ObjectName(DayOfWeek.Monday,		"っ﹁@");
            ObjectName itemTuesday							= new ObjectName(DayOfWeek.Tuesday,		"ゴ滇@");
            ObjectName itemWednesday						= new ObjectName(DayOfWeek.Wednesday,	"ウ教丧");
            ObjectName itemThursday							= new ObjectName(DayOfWeek.Thursday,	"け滇@");
            ObjectName itemFriday							= new ObjectName(DayOfWeek.Friday,		"金P丧");
            ObjectName itemSaturday							= new ObjectName(DayOfWeek.Saturday,	"」C@");

            // The same ObjectName instances go into this combo and monthlyTheComboBox4.
            // SetComboIndex matches by value, so either combo finds its entry.
            monthlyWeekDayComboBox.Items.Add(itemDay);
            monthlyWeekDayComboBox.Items.Add(itemWeekDay);
            monthlyWeekDayComboBox.Items.Add(itemWeekendDay);
            monthlyWeekDayComboBox.Items.Add(itemSunday);
            monthlyWeekDayComboBox.Items.Add(itemMonday);
            monthlyWeekDayComboBox.Items.Add(itemTuesday);
            monthlyWeekDayComboBox.Items.Add(itemWednesday);
            monthlyWeekDayComboBox.Items.Add(itemThursday);
            monthlyWeekDayComboBox.Items.Add(itemFriday);
            monthlyWeekDayComboBox.Items.Add(itemSaturday);
			
			// DisplayMember and ValueMember are set after the items are added.
			monthlyWeekDayComboBox.DisplayMember="item";
			monthlyWeekDayComboBox.ValueMember="DayOfTheWeek";

            monthlyTheComboBox4.Items.Add(itemDay);
            monthlyTheComboBox4.Items.Add(itemWeekDay);
            monthlyTheComboBox4.Items.Add(itemWeekendDay);
            monthlyTheComboBox4.Items.Add(itemSunday);
            monthlyTheComboBox4.Items.Add(itemMonday);
            monthlyTheComboBox4.Items.Add(itemTuesday);
            monthlyTheComboBox4.Items.Add(itemWednesday);
            monthlyTheComboBox4.Items.Add(itemThursday);
            monthlyTheComboBox4.Items.Add(itemFriday);
            monthlyTheComboBox4.Items.Add(itemSaturday);
			
			monthlyTheComboBox4.DisplayMember="item";
			monthlyTheComboBox4.ValueMember="DayOfTheWeek";

            // These combos hold the enum values themselves. SelectedItem can therefore be assigned
            // an OccurrenceInMonth and cast back directly, and index 0 selects First.
            monthlyTheComboBox.Items.Add(OccurrenceInMonth.First);
            monthlyTheComboBox.Items.Add(OccurrenceInMonth.Second);
            monthlyTheComboBox.Items.Add(OccurrenceInMonth.Third);
            monthlyTheComboBox.Items.Add(OccurrenceInMonth.Fourth);
            monthlyTheComboBox.Items.Add(OccurrenceInMonth.Last);
            monthlyTheComboBox.SelectedIndex = 0;
			monthlyTheComboBox.ValueMember="OccurrenceInMonth";
			
			yearlyOccurrenceComboBox.Items.Add(OccurrenceInMonth.First);
			yearlyOccurrenceComboBox.Items.Add(OccurrenceInMonth.Second);
			yearlyOccurrenceComboBox.Items.Add(OccurrenceInMonth.Third);
			yearlyOccurrenceComboBox.Items.Add(OccurrenceInMonth.Fourth);
			yearlyOccurrenceComboBox.Items.Add(OccurrenceInMonth.Last);
			yearlyOccurrenceComboBox.SelectedIndex = 0;
			yearlyOccurrenceComboBox.ValueMember="OccurrenceInMonth";

            // Month entries carry ints 1 to 12. The yearly handler matches them against the int
            // MonthOfYear, so the boxed types agree for Equals.
            ObjectName itemJanuary							= new ObjectName(1,"@律");
            ObjectName itemFebruary							= new ObjectName(2,"G@律");
            ObjectName itemMarch							= new ObjectName(3,"T@");
            ObjectName itemApril							= new ObjectName(4,"ら@");
            ObjectName itemMay								= new ObjectName(5,"T@");
            ObjectName itemJune								= new ObjectName(6,"啸@");
            ObjectName itemJuly								= new ObjectName(7,"C@");
            ObjectName itemAugust							= new ObjectName(8,"じ@");
            ObjectName itemSeptember						= new ObjectName(9,"皑@");
            ObjectName itemOctober							= new ObjectName(10,"じじ");
            ObjectName itemNovember							= new ObjectName(11,"じじ@");
            ObjectName itemDecember							= new ObjectName(12,"Q@");
			
			// The two month combos share these instances. monthlyTheComboBox2 serves the fixed-day
			// yearly variant and monthlyTheComboBox3 the nth-weekday one.
			monthlyTheComboBox2.Items.Add(itemJanuary);
			monthlyTheComboBox2.Items.Add(itemFebruary);
			monthlyTheComboBox2.Items.Add(itemMarch);
			monthlyTheComboBox2.Items.Add(itemApril);
			monthlyTheComboBox2.Items.Add(itemMay);
			monthlyTheComboBox2.Items.Add(itemJune);
			monthlyTheComboBox2.Items.Add(itemJuly);
			monthlyTheComboBox2.Items.Add(itemAugust);
			monthlyTheComboBox2.Items.Add(itemSeptember);
			monthlyTheComboBox2.Items.Add(itemOctober);
			monthlyTheComboBox2.Items.Add(itemNovember);
			monthlyTheComboBox2.Items.Add(itemDecember);
			monthlyTheComboBox2.DisplayMember="item";
			monthlyTheComboBox2.ValueMember="MonthOfTheYear";
			
			monthlyTheComboBox3.Items.Add(itemJanuary);
			monthlyTheComboBox3.Items.Add(itemFebruary);
			monthlyTheComboBox3.Items.Add(itemMarch);
			monthlyTheComboBox3.Items.Add(itemApril);
			monthlyTheComboBox3.Items.Add(itemMay);
			monthlyTheComboBox3.Items.Add(itemJune);
			monthlyTheComboBox3.Items.Add(itemJuly);
			monthlyTheComboBox3.Items.Add(itemAugust);
			monthlyTheComboBox3.Items.Add(itemSeptember);
			monthlyTheComboBox3.Items.Add(itemOctober);
			monthlyTheComboBox3.Items.Add(itemNovember);
			monthlyTheComboBox3.Items.Add(itemDecember);
			monthlyTheComboBox3.DisplayMember="item";
			monthlyTheComboBox3.ValueMember="MonthOfTheYear";
        }

        /// <summary>
        /// Writes every visible choice into recurrencePattern inside one edit. Returns false and
        /// restores the earlier state if a parse or cast throws partway through. For example, text
        /// that does not parse in an interval box aborts the whole edit, not just that field.
        /// </summary>
        private bool GetPatternValues()
		{
            // The snapshot is taken before any field changes. The catch deserializes it back into
            // the same object.
            string savedPattern = recurrencePattern.GetLayoutXml();
            recurrencePattern.BeginEdit();
			try
			{
				// Only the time of day is kept. The date part of the time pickers is ignored.
				recurrencePattern.StartTime						= startTimeDateTimePicker.Value.TimeOfDay;
				TimeSpan timeSpan								= endTimeDateTimePicker.Value.TimeOfDay;
                recurrencePattern.EndTime						= timeSpan;

                recurrencePattern.PatternStartDate				= patternStartDateTimePicker.Value;

                // Enabled acts as the end-date-mode flag, set by
                // endAfterEndDateRadioButton_CheckedChanged.
                if (patternEndDateTimePicker.Enabled)
				{
                    recurrencePattern.PatternEndDate				= patternEndDateTimePicker.Value;
				}

                if (dailyRadioButton.Checked)
				{
                    recurrencePattern.RecurrenceType				= RecurrenceType.Daily;
                    // Parsed in all three daily modes. For example, "3" gives Interval 3, while
                    // non-numeric text throws and jumps to the catch.
                    recurrencePattern.Interval						= int.Parse(dailyIntervalTextBox.Text);
					if(dailyEveryRadioButton.Checked)
					{
                        recurrencePattern.DailyRecurrenceMode= DailyRecurrenceMode.UseInterval;
					}
					else if(dailyWeekDaysRadioButton.Checked)
					{
                        recurrencePattern.DailyRecurrenceMode= DailyRecurrenceMode.WeekDays;
					}
					else if(dailyWeekendDaysRadioButton.Checked)
					{
                        recurrencePattern.DailyRecurrenceMode= DailyRecurrenceMode.WeekendDays;
					}
				}	
                else if (weeklyRadioButton.Checked)
				{
                    recurrencePattern.RecurrenceType				= RecurrenceType.Weekly;
                    recurrencePattern.Interval						= int.Parse(weeklyRecurEveryWeekTextBox.Text);
                    // Replaces the mask with the checked boxes. If none are checked, it stores 0.
                    recurrencePattern.DayOfWeek						= GetActiveDaysOfWeek();
				}	
                else if (monthlyRadioButton.Checked)
				{
					if(monthlyOfRadioButton.Checked)
					{
                        recurrencePattern.RecurrenceType				= RecurrenceType.MontNth;
                        recurrencePattern.OccurrenceInMonth			= (OccurrenceInMonth)monthlyTheComboBox.SelectedItem;
                        // If monthlyWeekDayComboBox has no selection, the cast yields null and
                        // reading Object throws, which also lands in the catch.
                        recurrencePattern.DayOfWeek					= (DayOfWeek)((ObjectName)monthlyWeekDayComboBox.SelectedItem).Object;
                        // The nth-weekday variant takes its interval from monthlyMonthsTextBox.
                        // The day-of-month variant below uses monthlyOfTextBox.
                        recurrencePattern.Interval						= int.Parse(monthlyMonthsTextBox.Text);
					}
					else
					{
                        recurrencePattern.RecurrenceType				= RecurrenceType.Monthly;
                        recurrencePattern.DayOfMonth					= int.Parse(monthlyTheDayTextBox.Text);
                        recurrencePattern.Interval						= int.Parse(monthlyOfTextBox.Text);
					}
				}	
                else if (yearlyRadioButton.Checked)
				{
					if(yearlyTheRadioButton2.Checked)
					{

                        recurrencePattern.RecurrenceType				= RecurrenceType.YearNth;
                        // The nth-weekday yearly variant uses monthlyTheComboBox3 for the month
                        // and monthlyTheComboBox4 for the weekday.
                        recurrencePattern.MonthOfYear					= (int)((ObjectName)monthlyTheComboBox3.SelectedItem).Object;
                        recurrencePattern.OccurrenceInMonth			= (OccurrenceInMonth)yearlyOccurrenceComboBox.SelectedItem;
                        recurrencePattern.DayOfWeek					= (DayOfWeek)((ObjectName)monthlyTheComboBox4.SelectedItem).Object;
					}
					else
					{
                        recurrencePattern.RecurrenceType				= RecurrenceType.Yearly;
                        // The fixed-day yearly variant uses monthlyTheComboBox2 and the typed day.
                        recurrencePattern.MonthOfYear					= (int)((ObjectName)monthlyTheComboBox2.SelectedItem).Object;
                        recurrencePattern.DayOfMonth					= int.Parse(yearlyDayTextBox.Text);
					}
				}

                // The three end radio buttons share one container, so exactly one branch runs.
                if (noEndDateRadioButton.Checked)
				{
                    recurrencePattern.RecurrenceEndMode= RecurrenceEndMode.NoEndDate;
				}
                else if (endAfterRadioButton.Checked)
				{
                    recurrencePattern.RecurrenceEndMode = RecurrenceEndMode.Occurrences;
                    // Parsed only in this mode, so a bad count matters only when the occurrences
                    // option is chosen.
                    recurrencePattern.Occurrences = int.Parse(occurrencesCountTextBox.Text);
				}
				else
				{
                    recurrencePattern.RecurrenceEndMode			= RecurrenceEndMode.EndDate;
                    // Written again here because the end date belongs to this mode, independent of
                    // the earlier Enabled check.
                    recurrencePattern.PatternEndDate = patternEndDateTimePicker.Value;
				}
            }
            catch
            {
                // The values read so far are put back as they were before the edit.
                Janus.Windows.Common.Layouts.JanusLayoutReader.FromString(savedPattern).DeserializeObject("RecurrencePattern", recurrencePattern);
                // EndEdit still runs on failure, so the pattern leaves edit mode either way.
                recurrencePattern.EndEdit();
                MessageBox.Show(this, "の╲腹毹~Τキ妓Aぃ干㏑タ氨Аいだ", "Janus Systems", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // False keeps the dialog open so the user can correct the value.
                return false;
            }
            
            recurrencePattern.EndEdit();

			return true;
		}

        /// <summary>
        /// Selects the first item whose Object equals the given value. Equals on boxed values needs
        /// matching types: an int matches the month entries, and a DayOfWeek, including a combined
        /// mask, matches the weekday entries. No match leaves the selection unchanged. foreach
        /// casts each item to ObjectName, so only ObjectName combos may be passed.
        /// </summary>
        private void SetComboIndex(ComboBox combo,Object Index)
        {
            foreach (ObjectName item in combo.Items)
            {
                if (item.Object.Equals(Index))
                {
                    combo.SelectedItem = item;
                    break;
                }
            }
        }

		/// <summary>
		/// okButton has DialogResult None in the designer, so the form closes only when
		/// GetPatternValues succeeds and this method sets OK.
		/// </summary>
		private void OnOkClick(object sender, System.EventArgs e)
		{
            try
            {
                if (this.GetPatternValues())
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            catch
            {
                // Shown without an owner, and only for exceptions that escape GetPatternValues
                // itself, such as one from the restore inside its catch.
                MessageBox.Show("の╲腹毹~Τキ妓Aぃ干㏑タ氨Аいだ", "Janus Systems");
            }
		}

        /// <summary>
        /// cancelButton's designer DialogResult is Cancel, so ShowDialog reports Cancel.
        /// RecurrencePattern keeps the object it held, including any changes from the type
        /// handlers.
        /// </summary>
        private void OnCancelClick(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The type radio buttons share patternGroupBox, so checking one unchecks the others and
        /// two handlers run. The old one hides its panel, and the new one shows and fills its own.
        /// </summary>
        private void dailyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            recurrencTypeGroupBox.Visible = dailyRadioButton.Checked;
            if (dailyRadioButton.Checked)
			{
                // Unlike the weekly, monthly and yearly handlers, this shows the stored values
                // without resetting anything to defaults.
                dailyIntervalTextBox.Text	= recurrencePattern.Interval.ToString();
				switch(recurrencePattern.DailyRecurrenceMode)
				{
					case DailyRecurrenceMode.UseInterval:
                        dailyEveryRadioButton.Checked = true;
						break;
					case DailyRecurrenceMode.WeekDays:
						dailyWeekDaysRadioButton.Checked = true;
						break;
					case DailyRecurrenceMode.WeekendDays:
                        dailyWeekendDaysRadioButton.Checked = true;
						break;
				}
			}
        }

        /// <summary>
        /// Every switch to weekly resets the pattern to defaults for the start date, then shows
        /// that interval and weekday mask. The null check covers the event firing before
        /// ShowPattern has assigned the field.
        /// </summary>
        private void weeklyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            weeklyRecurrenceGroupBox.Visible = weeklyRadioButton.Checked;
            if (recurrencePattern != null && weeklyRadioButton.Checked)
			{
				recurrencePattern.SetDefaultValuesForDate(patternStartDateTimePicker.Value);
                weeklyRecurEveryWeekTextBox.Text = recurrencePattern.Interval.ToString();
				SetWeekDays();
			}

        }

        private void monthlyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            monthlyRecurrenceGroupBox.Visible = monthlyRadioButton.Checked;
			if(monthlyRadioButton.Checked)
			{
				// Defaults are applied only when coming from a non-monthly type, so a stored
				// Monthly or MontNth pattern keeps its values.
				if (recurrencePattern.RecurrenceType != RecurrenceType.Monthly &&
					recurrencePattern.RecurrenceType != RecurrenceType.MontNth)
					recurrencePattern.SetDefaultValuesForDate(patternStartDateTimePicker.Value);
				this.monthlyTheDayTextBox.Text = recurrencePattern.DayOfMonth.ToString();
				SetComboIndex(monthlyWeekDayComboBox,	(Object)	recurrencePattern.DayOfWeek);
                // Works because the combo's items are boxed OccurrenceInMonth values, and
                // assigning SelectedItem finds the equal one.
                monthlyTheComboBox.SelectedItem = recurrencePattern.OccurrenceInMonth;
                // Both interval boxes get the same Interval, because either monthly variant may be
                // chosen before OK.
                monthlyOfTextBox.Text = recurrencePattern.Interval.ToString();
                monthlyMonthsTextBox.Text = recurrencePattern.Interval.ToString();
			}
        }

        private void yearlyRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            yearlyRecurrenceGroupBox.Visible = yearlyRadioButton.Checked;
            if (yearlyRadioButton.Checked)
			{
                // Same rule as the monthly handler. A stored Yearly or YearNth pattern keeps its
                // values, and any other type is reset for the start date.
                if (recurrencePattern.RecurrenceType != RecurrenceType.Yearly &&
                    recurrencePattern.RecurrenceType != RecurrenceType.YearNth)
                    recurrencePattern.SetDefaultValuesForDate(patternStartDateTimePicker.Value);
                this.yearlyDayTextBox.Text = recurrencePattern.DayOfMonth.ToString();
                SetComboIndex(monthlyTheComboBox4, (Object)recurrencePattern.DayOfWeek);
                // Both month combos get the same MonthOfYear, so either yearly variant starts from
                // it.
                SetComboIndex(monthlyTheComboBox2, (Object)recurrencePattern.MonthOfYear);
                SetComboIndex(monthlyTheComboBox3, (Object)recurrencePattern.MonthOfYear);

                // Direct assignment works as in the monthly handler, because these items are the
                // enum values themselves.
                yearlyOccurrenceComboBox.SelectedItem = recurrencePattern.OccurrenceInMonth;
			}
        }

        private void OnCancelRecurrenceClick(object sender, System.EventArgs e)
        {
            // removeRecurrenceButton's designer DialogResult is OK, so a caller sees OK together
            // with a null RecurrencePattern.
            this.RecurrencePattern = null;
            Close();
        }

        /// <summary>
        /// Keeps the end date picker editable only in end date mode. GetPatternValues also reads
        /// Enabled as that mode.
        /// </summary>
        private void endAfterEndDateRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (endAfterEndDateRadioButton.Checked)
            {
                patternEndDateTimePicker.Enabled = true;
            }
            else
            {
                patternEndDateTimePicker.Enabled = false;
            }
        }

        private void patternStartDateTimePicker_ValueChanged(object sender, System.EventArgs e)
        {
            // Suggests an end date of one week per occurrence. For example, start 1 March with "4"
            // gives 29 March.
            int occs = 10;
            try
            {
                occs = int.Parse(occurrencesCountTextBox.Text);
            }
            catch
            {
                // Text that does not parse falls back to 10 occurrences, which is 70 days.
                occs = 10;
            }

            patternEndDateTimePicker.Value = patternStartDateTimePicker.Value.AddDays(7 * occs);	
        }
	}
}
