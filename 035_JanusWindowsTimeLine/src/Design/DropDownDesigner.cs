/*
 * Form that shows a Calendar beside a property grid that edits it, plus a checkbox that turns the
 * calendar's drop-down months on or off while the form is open. The Calendar must be assigned
 * before the form loads, because the Load handler reads it. Load records the original drop-down
 * setting, and the Closed handler restores that setting and detaches the calendar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Design;

namespace Janus.Windows.TimeLine.Design
{
	/// <summary>
	/// Summary description for DropDownDesigner.
	/// </summary>
	public class DropDownDesigner : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.PropertyGrid grdWindow;
		private System.Windows.Forms.CheckBox chkAlwaysShow;
		private System.Windows.Forms.Button btnClose;
		private Calendar calendar;
		private bool oldShowDropDown = false;

		public DropDownDesigner()
		{
			InitializeComponent();
		}

		public Calendar Calendar
		{
			set
			{
				calendar = value;
				// Places the calendar on this form at a fixed spot left of the grid. A control has
				// only one parent, so adding it here removes it from any previous container.
				if (calendar != null)
				{
					calendar.Location = new System.Drawing.Point(15,35);
					this.Controls.Add(calendar);
					grdWindow.PropertySort = PropertySort.Alphabetical;
					grdWindow.SelectedObject = calendar;
				}
			}
			get
			{
				return calendar;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			this.grdWindow = new System.Windows.Forms.PropertyGrid();
			this.btnClose = new System.Windows.Forms.Button();
			this.chkAlwaysShow = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// grdWindow
			// 
			this.grdWindow.CommandsVisibleIfAvailable = true;
			this.grdWindow.LargeButtons = false;
			this.grdWindow.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.grdWindow.Location = new System.Drawing.Point(300, 8);
			this.grdWindow.Name = "grdWindow";
			this.grdWindow.Size = new System.Drawing.Size(264, 284);
			this.grdWindow.TabIndex = 0;
			this.grdWindow.Text = "grdWindow";
			this.grdWindow.ViewBackColor = System.Drawing.SystemColors.Window;
			this.grdWindow.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(480, 308);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 20);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// chkAlwaysShow
			// 
			this.chkAlwaysShow.Location = new System.Drawing.Point(16, 8);
			this.chkAlwaysShow.Name = "chkAlwaysShow";
			this.chkAlwaysShow.Size = new System.Drawing.Size(188, 20);
			this.chkAlwaysShow.TabIndex = 2;
			this.chkAlwaysShow.Text = "Always Show Editor While Designing";
			this.chkAlwaysShow.CheckedChanged += new System.EventHandler(this.chkAlwaysShow_CheckedChanged);
			// 
			// DropDownDesigner
			// 
			this.ClientSize = new System.Drawing.Size(574, 336);
			this.Controls.Add(this.chkAlwaysShow);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.grdWindow);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DropDownDesigner";
			this.Text = "DropDown Designer";
			this.Load += new System.EventHandler(this.DesignerPopupForm_Load);
			this.Closed += new System.EventHandler(this.DesignerPopupForm_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		private void DesignerPopupForm_Closed(object sender, System.EventArgs e)
		{
			// Restoring oldShowDropDown undoes any checkbox change, and removing the calendar
			// keeps this form's disposal from disposing it as well.
			if (this.Controls.Contains(calendar))
			{
				calendar.iChangeShowDropDownMonths(oldShowDropDown);
				this.Controls.Remove(calendar);
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void DesignerPopupForm_Load(object sender, System.EventArgs e)
		{
			// Without a license the checkbox is disabled. With one, the box is checked only when
			// drop-down months are already on, which raises CheckedChanged with that same value.
			if (LicenseValidator.IsLicensed(false) == false)
			{
				this.chkAlwaysShow.Enabled = false;
			}
			else if (this.calendar.CanShowDropDownMonths)
			{
				this.chkAlwaysShow.Checked = this.calendar.CanShowDropDownMonths;
			}
			this.oldShowDropDown = this.calendar.CanShowDropDownMonths;
		}

		private void chkAlwaysShow_CheckedChanged(object sender, System.EventArgs e)
		{
			this.calendar.iChangeShowDropDownMonths(this.chkAlwaysShow.Checked);
		}
	}
}
