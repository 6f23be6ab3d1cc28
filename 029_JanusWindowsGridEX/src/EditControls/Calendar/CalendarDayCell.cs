using System;
using System.Drawing;

namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class CalendarDayCell
	{
		internal CalendarDayCell()
		{
		}

		internal DateTime Day { get; set; }

		internal bool Focusable { get; set; }

		internal bool Visible { get; set; }

		internal Rectangle Bounds { get; set; }

		internal string Text { get; set; }

		internal bool Selected { get; set; }

		internal bool Focused { get; set; }
	}
}
