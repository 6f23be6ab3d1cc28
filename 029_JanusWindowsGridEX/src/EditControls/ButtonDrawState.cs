using System.Drawing;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The state of a button drawn by a control (the navigator's record buttons, the calendar's Today and None
	/// buttons, a month header): its bounds and whether it is visible, enabled, hot and pressed.
	/// </summary>
	internal struct ButtonDrawState
	{
		internal Rectangle Bounds;
		internal bool Visible;
		internal bool Enabled;
		internal bool Hot;
		internal bool Pressed;

		/// <summary>
		/// Whether a month shows the days of the months before and after it.
		/// </summary>
		internal bool AllowShowNonCurrentDateButtons;

		/// <summary>
		/// Whether the days of the months before and after can be selected.
		/// </summary>
		internal bool AllowToSelectOtherMonthDays;

		internal Rectangle Rectangle
		{
			get { return this.Bounds; }
			set { this.Bounds = value; }
		}

		internal Rectangle awn
		{
			get { return this.Bounds; }
			set { this.Bounds = value; }
		}

		internal bool awo
		{
			get { return this.Pressed; }
			set { this.Pressed = value; }
		}

		internal bool b
		{
			get { return this.Hot; }
			set { this.Hot = value; }
		}

		internal bool c
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		internal bool d
		{
			get { return this.Enabled; }
			set { this.Enabled = value; }
		}
	}
}
