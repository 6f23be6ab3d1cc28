using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The button at the left or right edge of the day columns that moves the schedule to the
	/// previous or next appointment outside the shown dates.
	/// </summary>
	internal class FindButton : Button
	{
		private Schedule schedule;
		private FindButtonType type;
		private string text;
		// set when the button is too short for its text: it shows only an arrow
		internal bool compressedWidth;

		internal FindButton(Schedule schedule, string text, FindButtonType type)
		{
			this.schedule = schedule;
			this.text = text;
			this.type = type;
			this.TabStop = false;
			this.FlatStyle = FlatStyle.System;
		}

		/// <summary>
		/// Shows the full text, or only an arrow when the button is too short for it.
		/// </summary>
		internal void SetState(Graphics graphics, bool pressed)
		{
			string arrow = this.type == FindButtonType.FindNext ? ">" : "<";
			this.Text = this.compressedWidth ? arrow : this.text;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (this.type == FindButtonType.FindNext)
				this.schedule.NextAppointmentsExist(true);
			else
				this.schedule.PreviousAppointmentsExist(true);
		}
	}
}
