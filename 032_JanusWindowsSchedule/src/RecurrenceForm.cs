/*
 * A modal dialog that edits a working-hours recurrence pattern in place. Initialize fills the list
 * boxes, loads the given pattern (or a new one set to today's defaults) into the controls, and
 * shows the form. The type radio buttons each show their own panel and refill it from the pattern;
 * the Weekly, Monthly and Yearly handlers can also reset the pattern to defaults for the start
 * date. OK copies the controls back into the pattern between BeginEdit and EndEdit, and restores
 * the saved layout if any value fails. Clear Recurrence sets Pattern to null and also returns OK,
 * so callers read Pattern after the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	//--------------------------------------------------------------------------------
	//	Form for editing recurrence pattern of Standart WorkingHourCollection
	//--------------------------------------------------------------------------------
	public class RecurrenceForm : System.Windows.Forms.Form
	{
		#region --------------------------------------------- Variables
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.DateTimePicker dtpStart;
		private System.Windows.Forms.Label lblStart;
		private System.Windows.Forms.Label lblEnd;
		private System.Windows.Forms.DateTimePicker dtpEnd;
		/// <summary>
		/// End date picker for "End By". It is enabled only while rbtRecurrEndByDate is checked,
		/// and GetFormValues reads that flag to decide whether to copy it into PatternEndDate.
		/// dtpPattern_ValueChanged rewrites it whenever the start date changes.
		/// </summary>
		private System.Windows.Forms.DateTimePicker dtpPattern;
		/// <summary>
		/// Pattern start date. Each change to it recomputes dtpPattern as this date plus the
		/// occurrence count in weeks.
		/// </summary>
		private System.Windows.Forms.DateTimePicker dtpPattern2;
		private System.Windows.Forms.Label lblPDate2;
		private System.Windows.Forms.GroupBox grbRange;
		private System.Windows.Forms.GroupBox grbType;
		/// <summary>
		/// Holds the weekday checkboxes and the interval box used by the Weekly type. It is visible
		/// only while rbtWeekly is checked.
		/// </summary>
		private System.Windows.Forms.GroupBox grbDailyRecurrence;
		private System.Windows.Forms.GroupBox grbRecurrenceEnd;
		/// <summary>
		/// pnlDaily, pnlYear, pnlMonth and grbDailyRecurrence share one location inside grbType.
		/// The type radio handlers keep only the panel for the checked type visible, because
		/// checking one radio in the group unchecks the others and fires their handlers.
		/// </summary>
		private System.Windows.Forms.GroupBox pnlDaily;
		private System.Windows.Forms.GroupBox pnlYear;
		private System.Windows.Forms.GroupBox pnlMonth;
		private System.Windows.Forms.RadioButton rbtDaily;
		private System.Windows.Forms.RadioButton rbtWeekly;
		private System.Windows.Forms.RadioButton rbtMont;
		private System.Windows.Forms.RadioButton rbtRecYear;
		private System.Windows.Forms.RadioButton rbtDaily1;
		private System.Windows.Forms.RadioButton rbtDaily2;
		private System.Windows.Forms.RadioButton rbtDaily3;
		private System.Windows.Forms.RadioButton rbtDayof1m;
		private System.Windows.Forms.RadioButton rbtDayof2m;
		private System.Windows.Forms.RadioButton rbt1stDay;
		private System.Windows.Forms.RadioButton rbt2ndDay;
		private System.Windows.Forms.RadioButton rbtRecurrNoEnd;
		private System.Windows.Forms.RadioButton rbtOccurNum;
		private System.Windows.Forms.RadioButton rbtRecurrEndByDate;
		private System.Windows.Forms.CheckBox chcMonday;
		private System.Windows.Forms.CheckBox chcTuesday;
		private System.Windows.Forms.CheckBox chcWednesday;
		private System.Windows.Forms.CheckBox chcThursday;
		private System.Windows.Forms.CheckBox chcFriday;
		private System.Windows.Forms.CheckBox chcSaturday;
		private System.Windows.Forms.CheckBox chcSunday;
		private System.Windows.Forms.ComboBox cboMonthof2y;
		private System.Windows.Forms.TextBox txtDayof2y;
		private System.Windows.Forms.Label lblDayof2y;
		private System.Windows.Forms.ComboBox cboMonth;
		private System.Windows.Forms.ComboBox cboWeeks2y;
		private System.Windows.Forms.ComboBox cboDayOfWeek;
		private System.Windows.Forms.ComboBox cboInterval;
		private System.Windows.Forms.TextBox txtDayof;
		private System.Windows.Forms.Label lblDayof;
		private System.Windows.Forms.TextBox txtCount;
		private System.Windows.Forms.TextBox txtDailyRecurrenceInterval;
		private System.Windows.Forms.TextBox txtOccurrence;
		private System.Windows.Forms.Label lblOccurs;
		private System.Windows.Forms.Label lblOccurs2;
		private System.Windows.Forms.Label lblEnd2;
		private System.Windows.Forms.Label lblDailyDays;
		private System.Windows.Forms.TextBox txtDOP2;
		private System.Windows.Forms.Label lblDOP2;
		private System.Windows.Forms.Label lblDOP3;
		private System.Windows.Forms.TextBox txtDOP1;
		private System.Windows.Forms.Label lblDOP1;
		private System.Windows.Forms.ComboBox cboMonthly;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The pattern being edited. When Initialize is given a pattern, this is the caller's own
		/// instance, so OK and the date defaults applied by the type handlers change that object
		/// directly. Clear sets it to null.
		/// </summary>
		private Janus.Windows.Schedule.WorkingHourRecurrencePattern recurrencePattern;		
		#endregion

		public RecurrenceForm()
		{
			// Builds the controls only. The combo lists and the pattern are loaded later by
			// Initialize, and the type handlers read recurrencePattern, so the form needs
			// Initialize before use.
			InitializeComponent();
			
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grbRange = new System.Windows.Forms.GroupBox();
			this.dtpStart = new System.Windows.Forms.DateTimePicker();
			this.lblStart = new System.Windows.Forms.Label();
			this.lblEnd = new System.Windows.Forms.Label();
			this.dtpEnd = new System.Windows.Forms.DateTimePicker();
			this.dtpPattern = new System.Windows.Forms.DateTimePicker();
			this.dtpPattern2 = new System.Windows.Forms.DateTimePicker();
			this.grbType = new System.Windows.Forms.GroupBox();
			this.grbDailyRecurrence = new System.Windows.Forms.GroupBox();
			this.chcMonday = new System.Windows.Forms.CheckBox();
			this.txtCount = new System.Windows.Forms.TextBox();
			this.chcTuesday = new System.Windows.Forms.CheckBox();
			this.chcWednesday = new System.Windows.Forms.CheckBox();
			this.chcSunday = new System.Windows.Forms.CheckBox();
			this.chcThursday = new System.Windows.Forms.CheckBox();
			this.chcSaturday = new System.Windows.Forms.CheckBox();
			this.chcFriday = new System.Windows.Forms.CheckBox();
			this.lblOccurs = new System.Windows.Forms.Label();
			this.lblEnd2 = new System.Windows.Forms.Label();
			this.rbtWeekly = new System.Windows.Forms.RadioButton();
			this.rbtDaily = new System.Windows.Forms.RadioButton();
			this.rbtMont = new System.Windows.Forms.RadioButton();
			this.rbtRecYear = new System.Windows.Forms.RadioButton();
			this.pnlMonth = new System.Windows.Forms.GroupBox();
			this.txtDOP2 = new System.Windows.Forms.TextBox();
			this.lblDayof2y = new System.Windows.Forms.Label();
			this.cboDayOfWeek = new System.Windows.Forms.ComboBox();
			this.cboInterval = new System.Windows.Forms.ComboBox();
			this.txtDOP1 = new System.Windows.Forms.TextBox();
			this.lblDOP1 = new System.Windows.Forms.Label();
			this.txtDayof = new System.Windows.Forms.TextBox();
			this.rbtDayof1m = new System.Windows.Forms.RadioButton();
			this.rbtDayof2m = new System.Windows.Forms.RadioButton();
			this.lblDOP3 = new System.Windows.Forms.Label();
			this.lblDOP2 = new System.Windows.Forms.Label();
			this.pnlYear = new System.Windows.Forms.GroupBox();
			this.cboWeeks2y = new System.Windows.Forms.ComboBox();
			this.txtDayof2y = new System.Windows.Forms.TextBox();
			this.lblDayof = new System.Windows.Forms.Label();
			this.rbt1stDay = new System.Windows.Forms.RadioButton();
			this.cboMonthly = new System.Windows.Forms.ComboBox();
			this.rbt2ndDay = new System.Windows.Forms.RadioButton();
			this.cboMonth = new System.Windows.Forms.ComboBox();
			this.cboMonthof2y = new System.Windows.Forms.ComboBox();
			this.pnlDaily = new System.Windows.Forms.GroupBox();
			this.txtDailyRecurrenceInterval = new System.Windows.Forms.TextBox();
			this.rbtDaily1 = new System.Windows.Forms.RadioButton();
			this.rbtDaily2 = new System.Windows.Forms.RadioButton();
			this.lblDailyDays = new System.Windows.Forms.Label();
			this.rbtDaily3 = new System.Windows.Forms.RadioButton();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOk = new System.Windows.Forms.Button();
			this.grbRecurrenceEnd = new System.Windows.Forms.GroupBox();
			this.txtOccurrence = new System.Windows.Forms.TextBox();
			this.rbtRecurrNoEnd = new System.Windows.Forms.RadioButton();
			this.lblPDate2 = new System.Windows.Forms.Label();
			this.rbtOccurNum = new System.Windows.Forms.RadioButton();
			this.rbtRecurrEndByDate = new System.Windows.Forms.RadioButton();
			this.lblOccurs2 = new System.Windows.Forms.Label();
			this.btnClear = new System.Windows.Forms.Button();
			this.grbRange.SuspendLayout();
			this.grbType.SuspendLayout();
			this.grbDailyRecurrence.SuspendLayout();
			this.pnlMonth.SuspendLayout();
			this.pnlYear.SuspendLayout();
			this.pnlDaily.SuspendLayout();
			this.grbRecurrenceEnd.SuspendLayout();
			this.SuspendLayout();
			// 
			// grbRange
			// 
			this.grbRange.Controls.Add(this.dtpStart);
			this.grbRange.Controls.Add(this.lblStart);
			this.grbRange.Controls.Add(this.lblEnd);
			this.grbRange.Controls.Add(this.dtpEnd);
			this.grbRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grbRange.Location = new System.Drawing.Point(8, 8);
			this.grbRange.Name = "grbRange";
			this.grbRange.Size = new System.Drawing.Size(472, 48);
			this.grbRange.TabIndex = 0;
			this.grbRange.TabStop = false;
			this.grbRange.Text = "Range of Work";
			// 
			// dtpStart
			// 
			this.dtpStart.CustomFormat = "HH:mm";
			this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpStart.Location = new System.Drawing.Point(45, 20);
			this.dtpStart.Name = "dtpStart";
			this.dtpStart.ShowUpDown = true;
			this.dtpStart.Size = new System.Drawing.Size(100, 21);
			this.dtpStart.TabIndex = 3;
			this.dtpStart.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
			// 
			// lblStart
			// 
			this.lblStart.AutoSize = true;
			this.lblStart.Location = new System.Drawing.Point(8, 24);
			this.lblStart.Name = "lblStart";
			this.lblStart.Size = new System.Drawing.Size(31, 13);
			this.lblStart.TabIndex = 1;
			this.lblStart.Text = "Start:";
			// 
			// lblEnd
			// 
			this.lblEnd.AutoSize = true;
			this.lblEnd.Location = new System.Drawing.Point(166, 24);
			this.lblEnd.Name = "lblEnd";
			this.lblEnd.Size = new System.Drawing.Size(25, 13);
			this.lblEnd.TabIndex = 1;
			this.lblEnd.Text = "End:";
			// 
			// dtpEnd
			// 
			this.dtpEnd.CustomFormat = "HH:mm";
			this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpEnd.Location = new System.Drawing.Point(198, 20);
			this.dtpEnd.Name = "dtpEnd";
			this.dtpEnd.ShowUpDown = true;
			this.dtpEnd.Size = new System.Drawing.Size(100, 21);
			this.dtpEnd.TabIndex = 1;
			this.dtpEnd.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
			// 
			// dtpPattern
			// 
			this.dtpPattern.Enabled = false;
			this.dtpPattern.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpPattern.Location = new System.Drawing.Point(292, 78);
			this.dtpPattern.Name = "dtpPattern";
			this.dtpPattern.Size = new System.Drawing.Size(172, 21);
			this.dtpPattern.TabIndex = 0;
			this.dtpPattern.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
			// 
			// dtpPattern2
			// 
			this.dtpPattern2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpPattern2.Location = new System.Drawing.Point(44, 20);
			this.dtpPattern2.Name = "dtpPattern2";
			this.dtpPattern2.Size = new System.Drawing.Size(156, 21);
			this.dtpPattern2.TabIndex = 3;
			this.dtpPattern2.Value = new System.DateTime(2004, 2, 15, 0, 0, 0, 0);
			this.dtpPattern2.ValueChanged += new System.EventHandler(this.dtpPattern_ValueChanged);
			// 
			// grbType
			// 
			this.grbType.Controls.Add(this.grbDailyRecurrence);
			this.grbType.Controls.Add(this.rbtWeekly);
			this.grbType.Controls.Add(this.rbtDaily);
			this.grbType.Controls.Add(this.rbtMont);
			this.grbType.Controls.Add(this.rbtRecYear);
			this.grbType.Controls.Add(this.pnlMonth);
			this.grbType.Controls.Add(this.pnlYear);
			this.grbType.Controls.Add(this.pnlDaily);
			this.grbType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grbType.Location = new System.Drawing.Point(8, 64);
			this.grbType.Name = "grbType";
			this.grbType.Size = new System.Drawing.Size(472, 120);
			this.grbType.TabIndex = 1;
			this.grbType.TabStop = false;
			this.grbType.Text = "Edit Recurrence Pattern";
			// 
			// grbDailyRecurrence
			// 
			this.grbDailyRecurrence.Controls.Add(this.chcMonday);
			this.grbDailyRecurrence.Controls.Add(this.txtCount);
			this.grbDailyRecurrence.Controls.Add(this.chcTuesday);
			this.grbDailyRecurrence.Controls.Add(this.chcWednesday);
			this.grbDailyRecurrence.Controls.Add(this.chcSunday);
			this.grbDailyRecurrence.Controls.Add(this.chcThursday);
			this.grbDailyRecurrence.Controls.Add(this.chcSaturday);
			this.grbDailyRecurrence.Controls.Add(this.chcFriday);
			this.grbDailyRecurrence.Controls.Add(this.lblOccurs);
			this.grbDailyRecurrence.Controls.Add(this.lblEnd2);
			this.grbDailyRecurrence.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grbDailyRecurrence.Location = new System.Drawing.Point(100, 12);
			this.grbDailyRecurrence.Name = "grbDailyRecurrence";
			this.grbDailyRecurrence.Size = new System.Drawing.Size(364, 100);
			this.grbDailyRecurrence.TabIndex = 5;
			this.grbDailyRecurrence.TabStop = false;
			// 
			// chcMonday
			// 
			this.chcMonday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcMonday.Location = new System.Drawing.Point(96, 48);
			this.chcMonday.Name = "chcMonday";
			this.chcMonday.Size = new System.Drawing.Size(64, 16);
			this.chcMonday.TabIndex = 3;
			this.chcMonday.Text = "Monday";
			// 
			// txtCount
			// 
			this.txtCount.Location = new System.Drawing.Point(84, 16);
			this.txtCount.Name = "txtCount";
			this.txtCount.Size = new System.Drawing.Size(32, 21);
			this.txtCount.TabIndex = 2;
			this.txtCount.Text = "1";
			this.txtCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// chcTuesday
			// 
			this.chcTuesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcTuesday.Location = new System.Drawing.Point(184, 48);
			this.chcTuesday.Name = "chcTuesday";
			this.chcTuesday.Size = new System.Drawing.Size(64, 16);
			this.chcTuesday.TabIndex = 3;
			this.chcTuesday.Text = "Tuesday";
			// 
			// chcWednesday
			// 
			this.chcWednesday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcWednesday.Location = new System.Drawing.Point(272, 48);
			this.chcWednesday.Name = "chcWednesday";
			this.chcWednesday.Size = new System.Drawing.Size(80, 16);
			this.chcWednesday.TabIndex = 3;
			this.chcWednesday.Text = "Wednesday";
			// 
			// chcSunday
			// 
			this.chcSunday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcSunday.Location = new System.Drawing.Point(8, 48);
			this.chcSunday.Name = "chcSunday";
			this.chcSunday.Size = new System.Drawing.Size(64, 16);
			this.chcSunday.TabIndex = 3;
			this.chcSunday.Text = "Sunday";
			// 
			// chcThursday
			// 
			this.chcThursday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcThursday.Location = new System.Drawing.Point(8, 72);
			this.chcThursday.Name = "chcThursday";
			this.chcThursday.Size = new System.Drawing.Size(72, 16);
			this.chcThursday.TabIndex = 3;
			this.chcThursday.Text = "Thursday";
			// 
			// chcSaturday
			// 
			this.chcSaturday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcSaturday.Location = new System.Drawing.Point(184, 72);
			this.chcSaturday.Name = "chcSaturday";
			this.chcSaturday.Size = new System.Drawing.Size(68, 16);
			this.chcSaturday.TabIndex = 3;
			this.chcSaturday.Text = "Saturday";
			// 
			// chcFriday
			// 
			this.chcFriday.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chcFriday.Location = new System.Drawing.Point(96, 72);
			this.chcFriday.Name = "chcFriday";
			this.chcFriday.Size = new System.Drawing.Size(56, 16);
			this.chcFriday.TabIndex = 3;
			this.chcFriday.Text = "Friday";
			// 
			// lblOccurs
			// 
			this.lblOccurs.AutoSize = true;
			this.lblOccurs.Location = new System.Drawing.Point(8, 20);
			this.lblOccurs.Name = "lblOccurs";
			this.lblOccurs.Size = new System.Drawing.Size(66, 13);
			this.lblOccurs.TabIndex = 4;
			this.lblOccurs.Text = "Occurs every";
			// 
			// lblEnd2
			// 
			this.lblEnd2.AutoSize = true;
			this.lblEnd2.Location = new System.Drawing.Point(124, 20);
			this.lblEnd2.Name = "lblEnd2";
			this.lblEnd2.Size = new System.Drawing.Size(60, 13);
			this.lblEnd2.TabIndex = 4;
			this.lblEnd2.Text = "working days";
			// 
			// rbtWeekly
			// 
			this.rbtWeekly.Checked = true;
			this.rbtWeekly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtWeekly.Location = new System.Drawing.Point(8, 43);
			this.rbtWeekly.Name = "rbtWeekly";
			this.rbtWeekly.Size = new System.Drawing.Size(64, 16);
			this.rbtWeekly.TabIndex = 3;
			this.rbtWeekly.Text = "Weekly";
			this.rbtWeekly.CheckedChanged += new System.EventHandler(this.rbtWeekly_CheckedChanged);
			// 
			// rbtDaily
			// 
			this.rbtDaily.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDaily.Location = new System.Drawing.Point(8, 20);
			this.rbtDaily.Name = "rbtDaily";
			this.rbtDaily.Size = new System.Drawing.Size(64, 16);
			this.rbtDaily.TabIndex = 0;
			this.rbtDaily.Text = "Daily";
			this.rbtDaily.CheckedChanged += new System.EventHandler(this.rbtDaily_CheckedChanged);
			// 
			// rbtMont
			// 
			this.rbtMont.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtMont.Location = new System.Drawing.Point(8, 66);
			this.rbtMont.Name = "rbtMont";
			this.rbtMont.Size = new System.Drawing.Size(64, 16);
			this.rbtMont.TabIndex = 5;
			this.rbtMont.Text = "Monthly";
			this.rbtMont.CheckedChanged += new System.EventHandler(this.rbtMont_CheckedChanged);
			// 
			// rbtRecYear
			// 
			this.rbtRecYear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtRecYear.Location = new System.Drawing.Point(8, 89);
			this.rbtRecYear.Name = "rbtRecYear";
			this.rbtRecYear.Size = new System.Drawing.Size(64, 16);
			this.rbtRecYear.TabIndex = 5;
			this.rbtRecYear.Text = "Yearly";
			this.rbtRecYear.CheckedChanged += new System.EventHandler(this.rbtRecYear_CheckedChanged);
			// 
			// pnlMonth
			// 
			this.pnlMonth.Controls.Add(this.txtDOP2);
			this.pnlMonth.Controls.Add(this.lblDayof2y);
			this.pnlMonth.Controls.Add(this.cboDayOfWeek);
			this.pnlMonth.Controls.Add(this.cboInterval);
			this.pnlMonth.Controls.Add(this.txtDOP1);
			this.pnlMonth.Controls.Add(this.lblDOP1);
			this.pnlMonth.Controls.Add(this.txtDayof);
			this.pnlMonth.Controls.Add(this.rbtDayof1m);
			this.pnlMonth.Controls.Add(this.rbtDayof2m);
			this.pnlMonth.Controls.Add(this.lblDOP3);
			this.pnlMonth.Controls.Add(this.lblDOP2);
			this.pnlMonth.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pnlMonth.Location = new System.Drawing.Point(100, 12);
			this.pnlMonth.Name = "pnlMonth";
			this.pnlMonth.Size = new System.Drawing.Size(364, 100);
			this.pnlMonth.TabIndex = 6;
			this.pnlMonth.TabStop = false;
			this.pnlMonth.Visible = false;
			// 
			// txtDOP2
			// 
			this.txtDOP2.Location = new System.Drawing.Point(268, 50);
			this.txtDOP2.Name = "txtDOP2";
			this.txtDOP2.Size = new System.Drawing.Size(32, 21);
			this.txtDOP2.TabIndex = 2;
			this.txtDOP2.Text = "1";
			this.txtDOP2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblDayof2y
			// 
			this.lblDayof2y.AutoSize = true;
			this.lblDayof2y.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDayof2y.Location = new System.Drawing.Point(224, 54);
			this.lblDayof2y.Name = "lblDayof2y";
			this.lblDayof2y.Size = new System.Drawing.Size(44, 13);
			this.lblDayof2y.TabIndex = 6;
			this.lblDayof2y.Text = "Day(s) of";
			// 
			// cboDayOfWeek
			// 
			this.cboDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboDayOfWeek.FormattingEnabled = true;
			this.cboDayOfWeek.Location = new System.Drawing.Point(124, 50);
			this.cboDayOfWeek.Name = "cboDayOfWeek";
			this.cboDayOfWeek.Size = new System.Drawing.Size(96, 21);
			this.cboDayOfWeek.TabIndex = 5;
			// 
			// cboInterval
			// 
			this.cboInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboInterval.FormattingEnabled = true;
			this.cboInterval.Location = new System.Drawing.Point(48, 50);
			this.cboInterval.Name = "cboInterval";
			this.cboInterval.Size = new System.Drawing.Size(72, 21);
			this.cboInterval.TabIndex = 5;
			// 
			// txtDOP1
			// 
			this.txtDOP1.Location = new System.Drawing.Point(144, 18);
			this.txtDOP1.Name = "txtDOP1";
			this.txtDOP1.Size = new System.Drawing.Size(32, 21);
			this.txtDOP1.TabIndex = 2;
			this.txtDOP1.Text = "1";
			this.txtDOP1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblDOP1
			// 
			this.lblDOP1.AutoSize = true;
			this.lblDOP1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDOP1.Location = new System.Drawing.Point(96, 22);
			this.lblDOP1.Name = "lblDOP1";
			this.lblDOP1.Size = new System.Drawing.Size(44, 13);
			this.lblDOP1.TabIndex = 4;
			this.lblDOP1.Text = "Day(s) of";
			// 
			// txtDayof
			// 
			this.txtDayof.Location = new System.Drawing.Point(56, 18);
			this.txtDayof.Name = "txtDayof";
			this.txtDayof.Size = new System.Drawing.Size(32, 21);
			this.txtDayof.TabIndex = 2;
			this.txtDayof.Text = "1";
			this.txtDayof.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// rbtDayof1m
			// 
			this.rbtDayof1m.Checked = true;
			this.rbtDayof1m.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDayof1m.Location = new System.Drawing.Point(8, 20);
			this.rbtDayof1m.Name = "rbtDayof1m";
			this.rbtDayof1m.Size = new System.Drawing.Size(48, 16);
			this.rbtDayof1m.TabIndex = 1;
			this.rbtDayof1m.Text = "Day";
			// 
			// rbtDayof2m
			// 
			this.rbtDayof2m.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDayof2m.Location = new System.Drawing.Point(8, 52);
			this.rbtDayof2m.Name = "rbtDayof2m";
			this.rbtDayof2m.Size = new System.Drawing.Size(44, 16);
			this.rbtDayof2m.TabIndex = 1;
			this.rbtDayof2m.Text = "The";
			// 
			// lblDOP3
			// 
			this.lblDOP3.AutoSize = true;
			this.lblDOP3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDOP3.Location = new System.Drawing.Point(304, 54);
			this.lblDOP3.Name = "lblDOP3";
			this.lblDOP3.Size = new System.Drawing.Size(46, 13);
			this.lblDOP3.TabIndex = 6;
			this.lblDOP3.Text = "every(s)";
			// 
			// lblDOP2
			// 
			this.lblDOP2.AutoSize = true;
			this.lblDOP2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDOP2.Location = new System.Drawing.Point(180, 22);
			this.lblDOP2.Name = "lblDOP2";
			this.lblDOP2.Size = new System.Drawing.Size(46, 13);
			this.lblDOP2.TabIndex = 6;
			this.lblDOP2.Text = "every(s)";
			// 
			// pnlYear
			// 
			this.pnlYear.Controls.Add(this.cboWeeks2y);
			this.pnlYear.Controls.Add(this.txtDayof2y);
			this.pnlYear.Controls.Add(this.lblDayof);
			this.pnlYear.Controls.Add(this.rbt1stDay);
			this.pnlYear.Controls.Add(this.cboMonthly);
			this.pnlYear.Controls.Add(this.rbt2ndDay);
			this.pnlYear.Controls.Add(this.cboMonth);
			this.pnlYear.Controls.Add(this.cboMonthof2y);
			this.pnlYear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pnlYear.Location = new System.Drawing.Point(100, 12);
			this.pnlYear.Name = "pnlYear";
			this.pnlYear.Size = new System.Drawing.Size(364, 100);
			this.pnlYear.TabIndex = 5;
			this.pnlYear.TabStop = false;
			this.pnlYear.Visible = false;
			// 
			// cboWeeks2y
			// 
			this.cboWeeks2y.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboWeeks2y.FormattingEnabled = true;
			this.cboWeeks2y.Location = new System.Drawing.Point(54, 50);
			this.cboWeeks2y.Name = "cboWeeks2y";
			this.cboWeeks2y.Size = new System.Drawing.Size(76, 21);
			this.cboWeeks2y.TabIndex = 5;
			// 
			// txtDayof2y
			// 
			this.txtDayof2y.Location = new System.Drawing.Point(176, 18);
			this.txtDayof2y.Name = "txtDayof2y";
			this.txtDayof2y.Size = new System.Drawing.Size(32, 21);
			this.txtDayof2y.TabIndex = 2;
			this.txtDayof2y.Text = "1";
			this.txtDayof2y.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lblDayof
			// 
			this.lblDayof.AutoSize = true;
			this.lblDayof.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDayof.Location = new System.Drawing.Point(234, 54);
			this.lblDayof.Name = "lblDayof";
			this.lblDayof.Size = new System.Drawing.Size(13, 13);
			this.lblDayof.TabIndex = 6;
			this.lblDayof.Text = "of";
			// 
			// rbt1stDay
			// 
			this.rbt1stDay.Checked = true;
			this.rbt1stDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbt1stDay.Location = new System.Drawing.Point(8, 20);
			this.rbt1stDay.Name = "rbt1stDay";
			this.rbt1stDay.Size = new System.Drawing.Size(48, 16);
			this.rbt1stDay.TabIndex = 1;
			this.rbt1stDay.Text = "Every";
			// 
			// cboMonthly
			// 
			this.cboMonthly.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMonthly.FormattingEnabled = true;
			this.cboMonthly.Location = new System.Drawing.Point(132, 50);
			this.cboMonthly.Name = "cboMonthly";
			this.cboMonthly.Size = new System.Drawing.Size(100, 21);
			this.cboMonthly.TabIndex = 5;
			// 
			// rbt2ndDay
			// 
			this.rbt2ndDay.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbt2ndDay.Location = new System.Drawing.Point(8, 52);
			this.rbt2ndDay.Name = "rbt2ndDay";
			this.rbt2ndDay.Size = new System.Drawing.Size(44, 16);
			this.rbt2ndDay.TabIndex = 1;
			this.rbt2ndDay.Text = "The";
			// 
			// cboMonth
			// 
			this.cboMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMonth.FormattingEnabled = true;
			this.cboMonth.Location = new System.Drawing.Point(64, 18);
			this.cboMonth.Name = "cboMonth";
			this.cboMonth.Size = new System.Drawing.Size(104, 21);
			this.cboMonth.TabIndex = 5;
			// 
			// cboMonthof2y
			// 
			this.cboMonthof2y.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMonthof2y.FormattingEnabled = true;
			this.cboMonthof2y.Location = new System.Drawing.Point(250, 50);
			this.cboMonthof2y.Name = "cboMonthof2y";
			this.cboMonthof2y.Size = new System.Drawing.Size(104, 21);
			this.cboMonthof2y.TabIndex = 5;
			// 
			// pnlDaily
			// 
			this.pnlDaily.Controls.Add(this.txtDailyRecurrenceInterval);
			this.pnlDaily.Controls.Add(this.rbtDaily1);
			this.pnlDaily.Controls.Add(this.rbtDaily2);
			this.pnlDaily.Controls.Add(this.lblDailyDays);
			this.pnlDaily.Controls.Add(this.rbtDaily3);
			this.pnlDaily.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.pnlDaily.Location = new System.Drawing.Point(100, 12);
			this.pnlDaily.Name = "pnlDaily";
			this.pnlDaily.Size = new System.Drawing.Size(364, 100);
			this.pnlDaily.TabIndex = 4;
			this.pnlDaily.TabStop = false;
			this.pnlDaily.Visible = false;
			// 
			// txtDailyRecurrenceInterval
			// 
			this.txtDailyRecurrenceInterval.Location = new System.Drawing.Point(64, 18);
			this.txtDailyRecurrenceInterval.Name = "txtDailyRecurrenceInterval";
			this.txtDailyRecurrenceInterval.Size = new System.Drawing.Size(32, 21);
			this.txtDailyRecurrenceInterval.TabIndex = 2;
			this.txtDailyRecurrenceInterval.Text = "1";
			this.txtDailyRecurrenceInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// rbtDaily1
			// 
			this.rbtDaily1.Checked = true;
			this.rbtDaily1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDaily1.Location = new System.Drawing.Point(8, 20);
			this.rbtDaily1.Name = "rbtDaily1";
			this.rbtDaily1.Size = new System.Drawing.Size(48, 16);
			this.rbtDaily1.TabIndex = 1;
			this.rbtDaily1.Text = "Every";
			// 
			// rbtDaily2
			// 
			this.rbtDaily2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDaily2.Location = new System.Drawing.Point(8, 46);
			this.rbtDaily2.Name = "rbtDaily2";
			this.rbtDaily2.Size = new System.Drawing.Size(100, 16);
			this.rbtDaily2.TabIndex = 1;
			this.rbtDaily2.Text = "Occurs every";
			// 
			// lblDailyDays
			// 
			this.lblDailyDays.AutoSize = true;
			this.lblDailyDays.Location = new System.Drawing.Point(104, 22);
			this.lblDailyDays.Name = "lblDailyDays";
			this.lblDailyDays.Size = new System.Drawing.Size(34, 13);
			this.lblDailyDays.TabIndex = 4;
			this.lblDailyDays.Text = "occurs";
			// 
			// rbtDaily3
			// 
			this.rbtDaily3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtDaily3.Location = new System.Drawing.Point(8, 72);
			this.rbtDaily3.Name = "rbtDaily3";
			this.rbtDaily3.Size = new System.Drawing.Size(124, 16);
			this.rbtDaily3.TabIndex = 1;
			this.rbtDaily3.Text = "Occurs every weekend";
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOk.Location = new System.Drawing.Point(93, 308);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(86, 24);
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(186, 308);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(86, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// grbRecurrenceEnd
			// 
			this.grbRecurrenceEnd.Controls.Add(this.txtOccurrence);
			this.grbRecurrenceEnd.Controls.Add(this.rbtRecurrNoEnd);
			this.grbRecurrenceEnd.Controls.Add(this.dtpPattern2);
			this.grbRecurrenceEnd.Controls.Add(this.lblPDate2);
			this.grbRecurrenceEnd.Controls.Add(this.rbtOccurNum);
			this.grbRecurrenceEnd.Controls.Add(this.rbtRecurrEndByDate);
			this.grbRecurrenceEnd.Controls.Add(this.dtpPattern);
			this.grbRecurrenceEnd.Controls.Add(this.lblOccurs2);
			this.grbRecurrenceEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grbRecurrenceEnd.Location = new System.Drawing.Point(8, 192);
			this.grbRecurrenceEnd.Name = "grbRecurrenceEnd";
			this.grbRecurrenceEnd.Size = new System.Drawing.Size(472, 108);
			this.grbRecurrenceEnd.TabIndex = 4;
			this.grbRecurrenceEnd.TabStop = false;
			this.grbRecurrenceEnd.Text = "Recurrence End";
			// 
			// txtOccurrence
			// 
			this.txtOccurrence.Text = "10";
			this.txtOccurrence.Location = new System.Drawing.Point(292, 49);
			this.txtOccurrence.Name = "txtOccurrence";
			this.txtOccurrence.Size = new System.Drawing.Size(32, 21);
			this.txtOccurrence.TabIndex = 2;
			this.txtOccurrence.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// rbtRecurrNoEnd
			// 
			this.rbtRecurrNoEnd.Checked = true;
			this.rbtRecurrNoEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtRecurrNoEnd.Location = new System.Drawing.Point(208, 22);
			this.rbtRecurrNoEnd.Name = "rbtRecurrNoEnd";
			this.rbtRecurrNoEnd.Size = new System.Drawing.Size(88, 16);
			this.rbtRecurrNoEnd.TabIndex = 2;
			this.rbtRecurrNoEnd.Text = "No End Date";
			// 
			// lblPDate2
			// 
			this.lblPDate2.AutoSize = true;
			this.lblPDate2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblPDate2.Location = new System.Drawing.Point(8, 24);
			this.lblPDate2.Name = "lblPDate2";
			this.lblPDate2.Size = new System.Drawing.Size(31, 13);
			this.lblPDate2.TabIndex = 1;
			this.lblPDate2.Text = "Start:";
			// 
			// rbtOccurNum
			// 
			this.rbtOccurNum.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtOccurNum.Location = new System.Drawing.Point(208, 51);
			this.rbtOccurNum.Name = "rbtOccurNum";
			this.rbtOccurNum.Size = new System.Drawing.Size(72, 16);
			this.rbtOccurNum.TabIndex = 2;
			this.rbtOccurNum.Text = "End after";
			// 
			// rbtRecurrEndByDate
			// 
			this.rbtRecurrEndByDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rbtRecurrEndByDate.Location = new System.Drawing.Point(208, 80);
			this.rbtRecurrEndByDate.Name = "rbtRecurrEndByDate";
			this.rbtRecurrEndByDate.Size = new System.Drawing.Size(72, 16);
			this.rbtRecurrEndByDate.TabIndex = 2;
			this.rbtRecurrEndByDate.Text = "End By";
			this.rbtRecurrEndByDate.CheckedChanged += new System.EventHandler(this.rbtRecurrEndByDate_CheckedChanged);
			// 
			// lblOccurs2
			// 
			this.lblOccurs2.AutoSize = true;
			this.lblOccurs2.Location = new System.Drawing.Point(332, 53);
			this.lblOccurs2.Name = "lblOccurs2";
			this.lblOccurs2.Size = new System.Drawing.Size(61, 13);
			this.lblOccurs2.TabIndex = 4;
			this.lblOccurs2.Text = "occurrences";
			// 
			// btnClear
			// 
			this.btnClear.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClear.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClear.Location = new System.Drawing.Point(279, 308);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(116, 24);
			this.btnClear.TabIndex = 5;
			this.btnClear.Text = "Clear Recurrence";
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// RecurrenceForm
			// 
			this.ClientSize = new System.Drawing.Size(488, 342);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.grbRecurrenceEnd);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.grbType);
			this.Controls.Add(this.grbRange);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RecurrenceForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Working Hours Recurrence";
			this.grbRange.ResumeLayout(false);
			this.grbRange.PerformLayout();
			this.grbType.ResumeLayout(false);
			this.grbDailyRecurrence.ResumeLayout(false);
			this.grbDailyRecurrence.PerformLayout();
			this.pnlMonth.ResumeLayout(false);
			this.pnlMonth.PerformLayout();
			this.pnlYear.ResumeLayout(false);
			this.pnlYear.PerformLayout();
			this.pnlDaily.ResumeLayout(false);
			this.pnlDaily.PerformLayout();
			this.grbRecurrenceEnd.ResumeLayout(false);
			this.grbRecurrenceEnd.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#region ---------------------------------       Properties
		/// <summary>
		/// Read by the caller after the dialog closes. It holds the edited pattern, or null after
		/// Clear Recurrence; the DialogResult alone cannot tell these apart, since Clear also
		/// returns OK.
		/// </summary>
		internal WorkingHourRecurrencePattern Pattern
		{
			get{return recurrencePattern;}
			set{recurrencePattern = value;}
		}
		#endregion

		#region ---------------------------------       Methods    
		//-------------------------    Start dialog
		internal void Initialize(WorkingHourRecurrencePattern pattern)
		{
			// The combo lists must be filled before SetFormValues, because the handlers it
			// triggers select entries with SetItem and SelectedItem, which only match items
			// already in the lists.
			EnableControls();
			if (pattern != null)
			{
				this.recurrencePattern = pattern;
				SetFormValues(pattern);
			}
			else
			{
				// With no pattern, a new one is created so the handlers have an object to read.
				// SetFormValues(null) then sets it to today's defaults and disables Clear.
				this.recurrencePattern = new WorkingHourRecurrencePattern();
			}
			// For a null pattern, this is the call that loads today's defaults. For a given
			// pattern, it fills the controls again from the same object.
			SetFormValues(pattern);
			// Blocks until the dialog closes. The caller then reads Pattern and DialogResult.
			this.ShowDialog();
		}

		//-------------------------   Get week days
		private ScheduleDayOfWeek GetFormDays()
		{
				
			// Builds a flag mask from the seven checkboxes, starting from no days. For example,
			// Monday and Friday checked gives Monday|Friday, and no boxes checked returns zero.
			ScheduleDayOfWeek dayCollection =(ScheduleDayOfWeek) 0;
			if (this.chcMonday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Monday;
			}
			if (this.chcTuesday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Tuesday;
			}
			if (this.chcWednesday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Wednesday;
			}
			if (this.chcThursday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Thursday;
			}
			if (this.chcFriday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Friday;
			}
			if (this.chcSaturday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Saturday;
			}
			if (this.chcSunday.Checked)
			{
				dayCollection |= ScheduleDayOfWeek.Sunday;
			}
			return dayCollection;
		}		
		//------------------------   Sets state of week checks
		private void SetFormDays()
		{
			// Each box is set both ways, so days left checked from an earlier pattern are cleared.
			// With DayOfWeek equal to Monday|Wednesday, only those two boxes end up checked.
			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Monday) != 0)
			{
				this.chcMonday.Checked = true;
			}
			else
			{
				this.chcMonday.Checked = false;
			}
			
			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Tuesday) != 0)
			{
				this.chcTuesday.Checked = true;
			}
			else
			{
				this.chcTuesday.Checked = false;
			}
			
			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Wednesday) != 0)
			{
				this.chcWednesday.Checked = true;
			}
			else
			{
				this.chcWednesday.Checked = false;
			}
			
			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Thursday) != 0)
			{
				this.chcThursday.Checked = true;
			}
			else
			{
				this.chcThursday.Checked = false;
			}
			
			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Friday) != 0)
			{
				this.chcFriday.Checked = true;
			}
			else
			{
				this.chcFriday.Checked = false;
			}

			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Saturday) != 0)
			{
				this.chcSaturday.Checked = true;
			}
			else
			{
				this.chcSaturday.Checked = false;
			}

			if ((this.recurrencePattern.DayOfWeek & ScheduleDayOfWeek.Sunday) != 0)
			{
				this.chcSunday.Checked = true;
			}
			else
			{
				this.chcSunday.Checked = false;
			}
		}
		//------------------------   Set values on form controls
		private void SetFormValues(WorkingHourRecurrencePattern pattern)
		{
			if (pattern != null)
			{
				this.btnClear.Enabled = true;
				// When the start date changes, dtpPattern_ValueChanged sets the end picker from
				// the occurrence text still in txtOccurrence. The check below keeps that derived
				// date when PatternEndDate is DateTime.MaxValue, and otherwise overwrites it with
				// the stored end date.
				this.dtpPattern2.Value = pattern.PatternStartDate;

				if (pattern.PatternEndDate != DateTime.MaxValue)
				{
					this.dtpPattern.Value = pattern.PatternEndDate;
				}
				// The time pickers show only HH:mm, so each TimeSpan is added to the start date to
				// form a full DateTime value.
				this.dtpStart.Value = this.dtpPattern2.Value.Date.Add(pattern.StartTime);
				this.dtpEnd.Value = this.dtpPattern2.Value.Date.Add(pattern.EndTime);
				this.txtOccurrence.Text = pattern.Occurrences.ToString();
				switch (pattern.RecurrenceType)
				{
					case RecurrenceType.Daily:
						this.rbtDaily.Checked = true;
						break;

					case RecurrenceType.Weekly:
						this.rbtWeekly.Checked = true;
						// rbtWeekly starts checked from the designer, and setting Checked to a
						// value it already has raises no CheckedChanged. The days and the interval
						// are therefore filled here directly.
						SetFormDays();
						
						this.txtCount.Text = pattern.Interval.ToString();
						break;

					case RecurrenceType.Monthly:
						this.rbtMont.Checked = true;
						break;

					case RecurrenceType.MontNth:
						// rbtMont is checked first so that pnlMonth becomes visible and is
						// filled from the pattern. Only after that is the "The …" sub-option
						// selected.
						this.rbtMont.Checked = true;
						this.rbtDayof2m.Checked = true;
						break;

					case RecurrenceType.Yearly:
						this.rbtRecYear.Checked = true;
						break;

					case RecurrenceType.YearNth:
						// Same order as the monthly case: rbtRecYear shows and fills pnlYear,
						// then rbt2ndDay selects the nth-weekday form.
						this.rbtRecYear.Checked = true;
						this.rbt2ndDay.Checked = true;
						break;
				}

				// Checking rbtRecurrEndByDate enables dtpPattern through its handler. Any other
				// mode leaves the end radios as they are, which on a fresh form means
				// rbtRecurrNoEnd.
				if (this.recurrencePattern.RecurrenceEndMode == RecurrenceEndMode.EndDate )
					this.rbtRecurrEndByDate.Checked = true;
				else if (this.recurrencePattern.RecurrenceEndMode == RecurrenceEndMode.Occurrences )
					this.rbtOccurNum.Checked = true;
			}
			else
			{
				this.btnClear.Enabled = false;
				// For a new pattern, both working times start at midnight today.
				this.dtpStart.Value = DateTime.Today;
				this.dtpEnd.Value = DateTime.Today;
				this.dtpPattern2.Value = DateTime.Today;
				// This order matters. Setting dtpPattern2 above raises dtpPattern_ValueChanged,
				// which puts the end at today plus txtOccurrence weeks (70 days for the default
				// "10"). This line then replaces that with today plus 63 days, which is nine
				// weeks.
				this.dtpPattern.Value = this.dtpPattern2.Value.AddDays(63);
				
				// Resets the new pattern's fields for today before SetFormDays copies its day mask
				// into the checkboxes.
				this.recurrencePattern.SetDefaultValuesForDate(DateTime.Today);
				SetFormDays();
				// rbtWeekly is normally already checked, and then this raises no event.
				this.rbtWeekly.Checked = true;
			}
		}
		//----------------------   Fill the combo box lists
		private void EnableControls()
		{
			// Three combined masks are offered beside the single days: all seven days, Monday to
			// Friday, and Saturday plus Sunday. A pattern whose DayOfWeek equals one of these
			// masks exactly is shown by the matching item.
			const ScheduleDayOfWeek dayCollection = ScheduleDayOfWeek.Sunday |
				ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday |
				ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday |
				ScheduleDayOfWeek.Friday | ScheduleDayOfWeek.Saturday;
			const ScheduleDayOfWeek weekDays =
				ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday |
				ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday |
				ScheduleDayOfWeek.Friday;
			const ScheduleDayOfWeek weekEnds = ScheduleDayOfWeek.Sunday | 
				ScheduleDayOfWeek.Saturday;
			NamedObject onDayCollection = new NamedObject(dayCollection, "Day");
			NamedObject onWeekDays = new NamedObject(weekDays, "Work days");
			NamedObject onWeekEnds = new NamedObject(weekEnds, "Weekend days");
			NamedObject  onSunday  = new NamedObject(ScheduleDayOfWeek.Sunday, "Sunday");
			NamedObject  onMonday  = new NamedObject(ScheduleDayOfWeek.Monday, "Monday");
			NamedObject  onTuesday = new NamedObject(ScheduleDayOfWeek.Tuesday, "Tuesday");
			NamedObject  onWednesday = new NamedObject(ScheduleDayOfWeek.Wednesday, "Wednesday");
			NamedObject  onThursday = new NamedObject(ScheduleDayOfWeek.Thursday, "Thursday");
			NamedObject  onFriday  = new NamedObject(ScheduleDayOfWeek.Friday, "Friday");
			NamedObject  onSaturday = new NamedObject(ScheduleDayOfWeek.Saturday, "Saturday");
			// The same NamedObject instances are shared by cboDayOfWeek and cboMonthly. SetItem compares by
			// Object, so sharing does not affect selection.
			this.cboDayOfWeek.Items.Add(onDayCollection);
			this.cboDayOfWeek.Items.Add(onWeekDays);
			this.cboDayOfWeek.Items.Add(onWeekEnds);
			this.cboDayOfWeek.Items.Add(onSunday);
			this.cboDayOfWeek.Items.Add(onMonday);
			this.cboDayOfWeek.Items.Add(onTuesday);
			this.cboDayOfWeek.Items.Add(onWednesday);
			this.cboDayOfWeek.Items.Add(onThursday);
			this.cboDayOfWeek.Items.Add(onFriday);
			this.cboDayOfWeek.Items.Add(onSaturday);
			this.cboDayOfWeek.DisplayMember = "Text";
			this.cboDayOfWeek.ValueMember = "Object";
			this.cboMonthly.Items.Add(onDayCollection);
			this.cboMonthly.Items.Add(onWeekDays);
			this.cboMonthly.Items.Add(onWeekEnds);
			this.cboMonthly.Items.Add(onSunday);
			this.cboMonthly.Items.Add(onMonday);
			this.cboMonthly.Items.Add(onTuesday);
			this.cboMonthly.Items.Add(onWednesday);
			this.cboMonthly.Items.Add(onThursday);
			this.cboMonthly.Items.Add(onFriday);
			this.cboMonthly.Items.Add(onSaturday);
			this.cboMonthly.DisplayMember = "Text";
			this.cboMonthly.ValueMember = "Object";
			
			// cboInterval holds the OccurrenceInMonth values themselves, not NamedObject wrappers.
			// GetFormValues casts SelectedItem straight back to the enum, and
			// rbtMont_CheckedChanged selects by assigning the enum, since boxed enums compare
			// equal by value. Index 0 keeps First selected until a pattern says otherwise.
			this.cboInterval.Items.Add(OccurrenceInMonth.First );
			this.cboInterval.Items.Add(OccurrenceInMonth.Second );
			this.cboInterval.Items.Add(OccurrenceInMonth.Third );
			this.cboInterval.Items.Add(OccurrenceInMonth.Fourth );
			this.cboInterval.Items.Add(OccurrenceInMonth.Last );
			this.cboInterval.SelectedIndex = 0;
			this.cboInterval.ValueMember = "Index";
			
			// The same list serves the yearly nth-weekday row, and it is read and selected the
			// same way.
			this.cboWeeks2y.Items.Add(OccurrenceInMonth.First );
			this.cboWeeks2y.Items.Add(OccurrenceInMonth.Second );
			this.cboWeeks2y.Items.Add(OccurrenceInMonth.Third );
			this.cboWeeks2y.Items.Add(OccurrenceInMonth.Fourth );
			this.cboWeeks2y.Items.Add(OccurrenceInMonth.Last );
			this.cboWeeks2y.SelectedIndex = 0;
			this.cboWeeks2y.ValueMember = "Index";

			// Each NamedObject pairs the month number with its display name. The number is what MonthOfYear
			// receives.
			this.cboMonth.Items.Add(new NamedObject(1 , "January"));
			this.cboMonth.Items.Add(new NamedObject(2 , "February"));
			this.cboMonth.Items.Add(new NamedObject(3 , "March"));
			this.cboMonth.Items.Add(new NamedObject(4 , "April"));
			this.cboMonth.Items.Add(new NamedObject(5 , "May"));
			this.cboMonth.Items.Add(new NamedObject(6 , "June"));
			this.cboMonth.Items.Add(new NamedObject(7 , "July"));
			this.cboMonth.Items.Add(new NamedObject(8 , "August"));
			this.cboMonth.Items.Add(new NamedObject(9 , "September"));
			this.cboMonth.Items.Add(new NamedObject(10 , "October"));
			this.cboMonth.Items.Add(new NamedObject(11 , "November"));
			this.cboMonth.Items.Add(new NamedObject(12 , "December"));
			this.cboMonth.DisplayMember = "Text";
			this.cboMonth.ValueMember = "Object";
			
			// A second, separate set of month items is used for the yearly nth row. SetItem
			// matches by the int value, so both combos select the same month from MonthOfYear.
			this.cboMonthof2y.Items.Add(new NamedObject(1 , "January"));
			this.cboMonthof2y.Items.Add(new NamedObject(2 , "February"));
			this.cboMonthof2y.Items.Add(new NamedObject(3 , "March"));
			this.cboMonthof2y.Items.Add(new NamedObject(4 , "April"));
			this.cboMonthof2y.Items.Add(new NamedObject(5 , "May"));
			this.cboMonthof2y.Items.Add(new NamedObject(6 , "June"));
			this.cboMonthof2y.Items.Add(new NamedObject(7 , "July"));
			this.cboMonthof2y.Items.Add(new NamedObject(8 , "August"));
			this.cboMonthof2y.Items.Add(new NamedObject(9 , "September"));
			this.cboMonthof2y.Items.Add(new NamedObject(10 , "October"));
			this.cboMonthof2y.Items.Add(new NamedObject(11 , "November"));
			this.cboMonthof2y.Items.Add(new NamedObject(12 , "December"));
			this.cboMonthof2y.DisplayMember = "Text";
			this.cboMonthof2y.ValueMember = "Object";
		}
		//----------------------  Get fields values from controls
		private bool GetFormValues()
		{
			// When parsing throws, the values read so far are put back from the layout saved here
			// before the edit ends.
			string savedPattern = this.recurrencePattern.ToString();
			// The string form is taken before BeginEdit, so the restore below returns the pattern
			// to its state when OK was pressed, not to its state when the dialog opened.
			this.recurrencePattern.BeginEdit();
			try 
			{
				this.recurrencePattern.StartTime = this.dtpStart.Value.TimeOfDay;
				TimeSpan endTime = this.dtpEnd.Value.TimeOfDay;
				this.recurrencePattern.EndTime = endTime;
				this.recurrencePattern.PatternStartDate = this.dtpPattern2.Value;
				
				// This is true only while "End By" is checked, and in that case the same value is
				// written again near the end of the method.
				if (this.dtpPattern.Enabled == true)
				{
					this.recurrencePattern.PatternEndDate = this.dtpPattern.Value;
				}
				
				//	Set  control Type
				if (this.rbtDaily.Checked)
				{
					// The interval box is parsed in every daily mode, so a non-numeric value sends
					// OK to the catch path even when the weekday or weekend option is picked.
					this.recurrencePattern.RecurrenceType = RecurrenceType.Daily;
					//	Interval Pattern
					this.recurrencePattern.Interval = int.Parse(this.txtDailyRecurrenceInterval.Text);
					// When rbtDaily1 ("Every n") is checked, DailyRecurrenceMode is set to
					// UseInterval.
					if (this.rbtDaily1.Checked)
					{
						this.recurrencePattern.DailyRecurrenceMode = DailyRecurrenceMode.UseInterval;
					}
					else if (this.rbtDaily2.Checked)
					{
						this.recurrencePattern.DailyRecurrenceMode = DailyRecurrenceMode.WeekDays;
					}
					else if (this.rbtDaily3.Checked)
					{
						this.recurrencePattern.DailyRecurrenceMode = DailyRecurrenceMode.WeekendDays;
					}
				}
				else if (this.rbtWeekly.Checked)
				{
					this.recurrencePattern.RecurrenceType = RecurrenceType.Weekly;
					// int.Parse throws FormatException on empty or non-numeric text, and
					// OverflowException beyond the Int32 range; both land in the catch below.
					this.recurrencePattern.Interval = int.Parse(this.txtCount.Text);
					this.recurrencePattern.DayOfWeek  = GetFormDays();
				}
				else if (this.rbtMont.Checked)
				{
					if (this.rbtDayof2m.Checked)
					{
						//	Set second  type
						this.recurrencePattern.RecurrenceType = RecurrenceType.MontNth;
						// cboInterval always has a selection, because EnableControls sets index 0.
						this.recurrencePattern.OccurrenceInMonth = (OccurrenceInMonth) this.cboInterval.SelectedItem;
						// cboDayOfWeek holds NamedObject items whose Object is a ScheduleDayOfWeek. The
						// value may be a combined mask such as work days.
						this.recurrencePattern.DayOfWeek = (ScheduleDayOfWeek) 
							((NamedObject) this.cboDayOfWeek.SelectedItem).Object;
						// MontNth takes its interval from txtDOP2 and Monthly takes it from
						// txtDOP1. Both boxes are filled from the same Interval when the panel
						// opens.
						this.recurrencePattern.Interval =int.Parse(this.txtDOP2.Text);
					}
					else
					{
						// Set first type
						this.recurrencePattern.RecurrenceType = RecurrenceType.Monthly;
						this.recurrencePattern.DayOfMonth = int.Parse(this.txtDayof.Text);
						this.recurrencePattern.Interval = int.Parse(this.txtDOP1.Text);
					}
				}
				else if (this.rbtRecYear.Checked)
				{
					if (this.rbt2ndDay.Checked)
					{
						// Set second type
						this.recurrencePattern.RecurrenceType = RecurrenceType.YearNth;
						// The month combos hold NamedObject items whose Object is the month number as an
						// int, from 1 for January to 12 for December.
						this.recurrencePattern.MonthOfYear = (int) ((NamedObject) 
							this.cboMonthof2y.SelectedItem).Object;
						this.recurrencePattern.OccurrenceInMonth = 
							(OccurrenceInMonth) this.cboWeeks2y.SelectedItem;
						// cboMonthly and cboDayOfWeek have no default selection. If SetItem found
						// no match and the user picked nothing, SelectedItem is null, the member
						// access throws, and the catch path runs.
						this.recurrencePattern.DayOfWeek = (ScheduleDayOfWeek) ((NamedObject)
							this.cboMonthly.SelectedItem).Object;
					}
						// Set first type
					else
					{
						this.recurrencePattern.RecurrenceType = RecurrenceType.Yearly;
						this.recurrencePattern.MonthOfYear = (int) ((NamedObject) 
							this.cboMonth.SelectedItem).Object;
						this.recurrencePattern.DayOfMonth = int.Parse(this.txtDayof2y.Text);
					}
				}
			
				//	When recurrence end
				if (this.rbtRecurrNoEnd.Checked)
				{
					// NoEndDate leaves PatternEndDate unchanged here; only the EndDate branch
					// writes it.
					this.recurrencePattern.RecurrenceEndMode = RecurrenceEndMode.NoEndDate;
				}
				else if (this.rbtOccurNum.Checked)
				{
					this.recurrencePattern.RecurrenceEndMode = RecurrenceEndMode.Occurrences;
					this.recurrencePattern.Occurrences = int.Parse(this.txtOccurrence.Text);
				}
				else
				{
					this.recurrencePattern.RecurrenceEndMode = RecurrenceEndMode.EndDate;
					this.recurrencePattern.PatternEndDate  = this.dtpPattern.Value;		
				}
			}		
			catch
			{
				// Reads the layout string saved before BeginEdit back into the same object under
				// the "RecurrencePattern" name, undoing the fields set before the failing step.
				// For example, if txtCount holds "x", the times and dates already written are put
				// back.
				Janus.Windows.Common.Layouts.JanusLayoutReader.FromString(savedPattern).DeserializeObject("RecurrencePattern", this.recurrencePattern);
				// EndEdit also runs on the failure path, so each BeginEdit is matched.
				this.recurrencePattern.EndEdit();
				MessageBox.Show(this, "A problem occurred when reading from pattern editor.", 
					"Recurrence pattern editor", MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation);
				// Returning false keeps the dialog open, because btnOk has DialogResult None and
				// only btnOk_Click closes the form.
				return false;
			}
			this.recurrencePattern.EndEdit();
			return true;
		}		

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				// GetFormValues catches its own parse errors. This outer catch takes exceptions
				// raised outside that try, such as in ToString, in BeginEdit, or in the restore
				// itself.
				if (GetFormValues())
				{
					// Setting DialogResult before Close makes ShowDialog return OK.
					this.DialogResult = System.Windows.Forms.DialogResult.OK;
					this.Close();
				}
			}
			catch
			{
				MessageBox.Show("A problem occurred when reading from pattern editor.", "Recurrence pattern editor");
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// btnCancel carries DialogResult.Cancel from the designer, so ShowDialog returns
			// Cancel. Pattern still refers to the same object, which may already hold defaults
			// applied while switching types.
			this.Close();
		}


		/// <summary>
		/// Selects the first NamedObject whose Object equals val, comparing boxed values through Equals.
		/// When no item matches, the current selection is left unchanged. Every item must be a NamedObject,
		/// or the foreach cast throws.
		/// </summary>
		private void SetItem (ComboBox cmb, object val)
		{
			foreach(NamedObject on in cmb.Items)
			{
				if (on.Object.Equals(val))
				{
					cmb.SelectedItem = on;
					break;
				}
			}			
		}

		private void rbtDaily_CheckedChanged(object sender, System.EventArgs e)
		{
			this.pnlDaily.Visible = rbtDaily.Checked;
			if (rbtDaily.Checked)
			{
				// Unlike the other type handlers, this one applies no date defaults. The daily
				// fields show whatever Interval and mode the pattern holds, and a mode outside the
				// three cases leaves the radios unchanged.
				this.txtDailyRecurrenceInterval.Text =((Int32) this.recurrencePattern.Interval).ToString();

				switch(this.recurrencePattern.DailyRecurrenceMode)
				{
					case DailyRecurrenceMode.UseInterval:
						this.rbtDaily1.Checked =true; 
						break;
					case DailyRecurrenceMode.WeekDays:
						this.rbtDaily2.Checked =true; 
						break;
					case DailyRecurrenceMode.WeekendDays:
						this.rbtDaily3.Checked = true; 
						break;
						
				}
			}
		
		}

		private void rbtWeekly_CheckedChanged(object sender, System.EventArgs e)
		{
			this.grbDailyRecurrence.Visible = rbtWeekly.Checked;
			// The null check covers calls before Initialize assigns the pattern. Each time Weekly
			// is checked, the pattern is reset to defaults for the start date, so its interval and
			// days are replaced before they are shown.
			if (this.recurrencePattern != null && rbtWeekly.Checked)
			{
				this.recurrencePattern.SetDefaultValuesForDate(this.dtpPattern2.Value);
				this.txtCount.Text = this.recurrencePattern.Interval.ToString();
				SetFormDays();
			}
			

		}

		private void rbtMont_CheckedChanged(object sender, System.EventArgs e)
		{
		
			this.pnlMonth.Visible = rbtMont.Checked;
			if (rbtMont.Checked)
			{
				// Defaults are applied only when the pattern is not already Monthly or MontNth, so
				// a loaded monthly pattern keeps its values. A Yearly pattern switched to Monthly
				// gets the defaults for dtpPattern2's date.
				if (this.recurrencePattern.RecurrenceType != RecurrenceType.Monthly &&
					this.recurrencePattern.RecurrenceType != RecurrenceType.MontNth)
					this.recurrencePattern.SetDefaultValuesForDate(this.dtpPattern2.Value);
				this.txtDayof.Text = this.recurrencePattern.DayOfMonth.ToString();
				// SetItem compares the boxed ScheduleDayOfWeek. A mask of Monday through Friday
				// selects "Work days", while a mix such as Monday|Wednesday matches nothing and
				// keeps the earlier selection.
				SetItem(this.cboDayOfWeek, recurrencePattern.DayOfWeek);
				this.cboInterval.SelectedItem = this.recurrencePattern.OccurrenceInMonth;
				this.txtDOP2.Text = this.recurrencePattern.Interval.ToString();
				// Both interval boxes show the same Interval, one for each monthly form.
				this.txtDOP1.Text = this.recurrencePattern.Interval.ToString();
			}
			
		}

		private void rbtRecYear_CheckedChanged(object sender, System.EventArgs e)
		{
			this.pnlYear.Visible = rbtRecYear.Checked;
			if (this.rbtRecYear.Checked)
			{
				// The same rule applies for Yearly and YearNth patterns.
				if (this.recurrencePattern.RecurrenceType != RecurrenceType.Yearly &&
					this.recurrencePattern.RecurrenceType != RecurrenceType.YearNth)
					this.recurrencePattern.SetDefaultValuesForDate(this.dtpPattern2.Value);
				this.txtDayof2y.Text = this.recurrencePattern.DayOfMonth.ToString();
				SetItem(this.cboMonthly, this.recurrencePattern.DayOfWeek);
				// MonthOfYear is matched against the int stored in each month item, so 3 selects
				// March in both month combos.
				SetItem(this.cboMonth, recurrencePattern.MonthOfYear);
				SetItem(this.cboMonthof2y, recurrencePattern.MonthOfYear);
				this.cboWeeks2y.SelectedItem = this.recurrencePattern.OccurrenceInMonth;
			}
			
		}

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// btnClear carries DialogResult.OK from the designer, so the dialog returns OK with
			// Pattern set to null.
			this.Pattern = null;
			Close();
		}

		private void rbtRecurrEndByDate_CheckedChanged(object sender, System.EventArgs e)
		{
			// dtpPattern's Enabled flag is how GetFormValues tells that an end date was chosen.
			if (this.rbtRecurrEndByDate.Checked)
			{
				this.dtpPattern.Enabled = true;
			}
			else
			{
				this.dtpPattern.Enabled = false;
			}
		}

		private void dtpPattern_ValueChanged(object sender, System.EventArgs e)
		{
			// 10 is the fallback when txtOccurrence is empty or non-numeric. For example, a start
			// day D with "4" gives D plus 28 days.
			int n = 10;
            try 
			{
				n = int.Parse(this.txtOccurrence.Text);
			} 
			catch
			{
				n =10;
			}
			// The end picker is set even while it is disabled, so switching to End By shows a date
			// derived from the occurrence count.
			this.dtpPattern.Value = this.dtpPattern2.Value.AddDays((double)n* 7);
								
		}					
		#endregion
	}
}
