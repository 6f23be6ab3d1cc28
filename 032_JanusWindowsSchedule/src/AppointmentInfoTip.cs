using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The info tip window of an appointment: a borderless window that shows the appointment's
	/// time and text below it without taking the focus, until it is hidden or its time runs out.
	/// </summary>
	internal class AppointmentInfoTip : Form
	{
		private Color textColor = SystemColors.InfoText;
		private Size fixedSize = Size.Empty;
		private int hideDelay;
		private string text = "";
		private Timer hideTimer;

		internal AppointmentInfoTip()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = SystemColors.Info;
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}

		// back colour
		internal void SetBackColor(Color backColor)
		{
			this.BackColor = backColor;
		}

		// text colour
		internal void SetTextColor(Color textColor)
		{
			this.textColor = textColor;
		}

		// a width above zero fixes the width and wraps the text in it
		internal void SetFixedSize(Size size)
		{
			this.fixedSize = size;
		}

		internal void SetFont(Font font)
		{
			this.Font = font;
		}

		// milliseconds before the tip hides itself; zero keeps it until it is hidden
		internal void SetHideDelay(int hideDelay)
		{
			this.hideDelay = hideDelay;
		}

		/// <summary>
		/// Shows the text with its top-left corner at the given screen point.
		/// </summary>
		internal void ShowTip(string text, Point location, Control owner)
		{
			this.text = text;
			Size size;
			using (Graphics g = owner.CreateGraphics())
			{
				if (this.fixedSize.Width > 0)
					size = TextRenderer.MeasureText(g, text, this.Font, new Size(this.fixedSize.Width - 8, 0), TextFormatFlags.WordBreak);
				else
					size = TextRenderer.MeasureText(g, text, this.Font);
			}
			size.Width = this.fixedSize.Width > 0 ? this.fixedSize.Width : size.Width + 8;
			size.Height += 6;
			this.Bounds = new Rectangle(location, size);
			this.Show();
			if (this.hideDelay > 0)
			{
				this.hideTimer = new Timer();
				this.hideTimer.Interval = this.hideDelay;
				this.hideTimer.Tick += new EventHandler(this.HideTimer_Tick);
				this.hideTimer.Start();
			}
		}

		/// <summary>
		/// Hides the tip and frees it.
		/// </summary>
		internal void HideTip()
		{
			if (this.hideTimer != null)
			{
				this.hideTimer.Dispose();
				this.hideTimer = null;
			}
			this.Close();
			this.Dispose();
		}

		private void HideTimer_Tick(object sender, EventArgs e)
		{
			this.hideTimer.Stop();
			this.Hide();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Rectangle bounds = this.ClientRectangle;
			e.Graphics.Clear(this.BackColor);
			ControlPaint.DrawBorder(e.Graphics, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			bounds.Inflate(-4, -3);
			TextRenderer.DrawText(e.Graphics, this.text, this.Font, bounds, this.textColor, TextFormatFlags.WordBreak);
		}
	}
}
