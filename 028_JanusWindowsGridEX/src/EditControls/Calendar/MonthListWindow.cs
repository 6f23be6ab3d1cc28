/*
 * A variant of the month list that shows itself as a topmost tool window instead of inside a
 * frame. Drop sizes and places it as the base class does, saves the handle returned by JNSCP.a and
 * takes capture. UnDrop stops the timer, releases capture, passes the saved handle back and hands
 * Date to owner.a.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.Internal;


namespace Janus.Windows.GridEX.EditControls.Calendar
{
	internal class MonthListWindow : MonthListPopup
	{
		private System.IntPtr prevParent = IntPtr.Zero;

		internal MonthListWindow()
		{
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams e = base.CreateParams;
				e.ExStyle |= 0x00000080; //WS_EX_TOOLWINDOW;
				return e;
			}
		}

		/// <summary>
		/// Unlike the base Drop, this one neither sets dropped nor creates a frame.
		/// </summary>
		internal override void Drop(Point pt, Size szHeader, DateTime month)
		{
			this.lineHeight = szHeader.Height;

			pt.Y = pt.Y - (this.lineHeight * 3) - 1;
			szHeader.Height = szHeader.Height * 7 + 2;
			this.Size = szHeader;
			this.FirstMonth = month.AddMonths(-3);

			prevParent = JNSCP.a(Handle, IntPtr.Zero);

			Location = pt;

			JNSCP.a(Handle, new IntPtr(-1), 0, 0, 0, 0, 0x0001 | 0x0002 | 0x0040); //SWP_NOSIZE | SWP_NOMOVE | SWP_SHOWWINDOW
			Capture = true;
		}

		internal override void UnDrop(bool cancel)
		{
			timer.Enabled = false;
			Capture = false;
			JNSCP.a(Handle, this.prevParent);
			// owner is used without a null check, so it must be set before the list is closed.
			owner.a(this.Date);
		}
	}
}
