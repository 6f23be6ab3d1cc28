/*
 * The tooltip window of the timeline items: a borderless top-level window that shows one text
 * next to the pointer after Delay milliseconds and stays until Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
	internal class TimeLineToolTip : Form
	{
		private readonly bool useCompatibleTextRendering;
		private readonly Timer showTimer = new Timer();
		private string text = string.Empty;
		private int delay = 500;

		internal TimeLineToolTip(bool useCompatibleTextRendering)
		{
			this.useCompatibleTextRendering = useCompatibleTextRendering;
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.TopMost = true;
			this.BackColor = SystemColors.Info;
			this.ForeColor = SystemColors.InfoText;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.showTimer.Tick += new EventHandler(this.showTimer_Tick);
		}

		// The tooltip draws itself, so it works wherever a top-level window can be shown.
		internal static bool IsSupported()
		{
			return true;
		}

		internal int Delay
		{
			get { return delay; }
			set { delay = value > 0 ? value : 1; }
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		internal void _Show(string text, Control owner)
		{
			this.text = text ?? string.Empty;
			Size size;
			if (useCompatibleTextRendering)
			{
				using (Graphics g = owner.CreateGraphics())
					size = Size.Ceiling(g.MeasureString(this.text, this.Font));
			}
			else
			{
				size = TextRenderer.MeasureText(this.text, this.Font);
			}
			this.Size = new Size(size.Width + 8, size.Height + 6);
			Point p = Cursor.Position;
			this.Location = new Point(p.X + 2, p.Y + Cursor.Current.Size.Height - 8);
			showTimer.Interval = delay;
			showTimer.Start();
		}

		private void showTimer_Tick(object sender, EventArgs e)
		{
			showTimer.Stop();
			if (!this.IsDisposed)
				this.Show();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle r = this.ClientRectangle;
			using (Brush back = new SolidBrush(this.BackColor))
				e.Graphics.FillRectangle(back, r);
			e.Graphics.DrawRectangle(SystemPens.InfoText, r.X, r.Y, r.Width - 1, r.Height - 1);
			if (useCompatibleTextRendering)
			{
				using (Brush fore = new SolidBrush(this.ForeColor))
					e.Graphics.DrawString(text, this.Font, fore, 4, 3);
			}
			else
			{
				TextRenderer.DrawText(e.Graphics, text, this.Font, new Point(4, 3), this.ForeColor);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				showTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}
