using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Schedule.EditControls;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Dialog that edits a filter condition of a schedule with the filter conditions control.
	/// </summary>
	internal class AdvancedFilterForm : Form
	{
		private FilterConditionsControl filterControl;
		private Button okButton;
		private Button cancelButton;

		public AdvancedFilterForm()
		{
			this.filterControl = new FilterConditionsControl();
			this.okButton = new Button();
			this.cancelButton = new Button();
			this.SuspendLayout();
			this.filterControl.Location = new Point(8, 8);
			this.filterControl.Size = new Size(576, 404);
			this.filterControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.okButton.Text = "OK";
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new Point(428, 420);
			this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(509, 420);
			this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(592, 452);
			this.Controls.AddRange(new Control[] { this.filterControl, this.okButton, this.cancelButton });
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The schedule whose fields the conditions can filter on.
		/// </summary>
		public void ConfigFilterableProperties(Schedule schedule)
		{
			this.filterControl.Schedule = schedule;
		}

		public ScheduleFilterCondition FilterCondition
		{
			get { return this.filterControl.FilterCondition; }
			set { this.filterControl.FilterCondition = value; }
		}
	}
}
