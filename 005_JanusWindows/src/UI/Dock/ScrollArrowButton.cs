/*
 * Steps a clamped Value while the mouse rests on this small docking-panel button. Entering starts
 * a timer that first fires after 150 ms and then every 50 ms, and each tick adds Step to Value;
 * leaving stops and disposes the timer. Changes are reported through ValueChanged, whose handlers
 * sit in the Events list under a static key. Painting draws a border through Janusf.a or with
 * Office2003 colors, then an arrow chosen by the sign of Step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	internal class ScrollArrowButton : Control
	{
		private Timer repeatTimer;
		private IContainer components;
		private int step;
		public PanelVisualStyle PanelStyle;
		public bool Reserved;
		public bool IsVertical;
		private bool hot;
		private int minimum;
		private int maximum;
		private int currentValue;
		/// <summary>
		/// Key for the ValueChanged handlers in the Events list, created once in the static
		/// constructor.
		/// </summary>
		private static readonly object ValueChangedEvent;
		public int Step
		{
			get
			{
				return this.step;
			}
			set
			{
				this.step = value;
			}
		}
		public bool Hot
		{
			get
			{
				return this.hot;
			}
			set
			{
				if (this.hot != value)
				{
					this.hot = value;
					this.Invalidate();
				}
			}
		}
		public int Minimum
		{
			get
			{
				return this.minimum;
			}
			set
			{
				this.minimum = value;
			}
		}
		public int Maximum
		{
			get
			{
				return this.maximum;
			}
			set
			{
				this.maximum = value;
			}
		}
		public int Value
		{
			get
			{
				return this.currentValue;
			}
			set
			{
				// Clamps first, then raises ValueChanged only if the clamped value differs. With
				// Minimum 0, Maximum 100, Value 98 and Step 5, one tick sets 100 and fires once,
				// and later ticks leave 100 and fire nothing.
				if (value < this.minimum)
				{
					value = this.minimum;
				}
				if (value > this.maximum)
				{
					value = this.maximum;
				}
				if (value != this.currentValue)
				{
					this.currentValue = value;
					this.OnValueChanged(EventArgs.Empty);
				}
				if (value > this.maximum || value < this.minimum)
				{
					this.StopTimer();
				}
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.StopTimer();
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new Container();
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Every style except Office2003 uses the SunkenLight3D border style while hot and Flat
			// otherwise.
			if (this.PanelStyle != PanelVisualStyle.Office2003)
			{
				if (this.hot)
				{
					Janus.Windows.UI.Janusf.a(e.Graphics, SystemColors.Control, SystemColors.ControlDark, this.ClientRectangle, BorderStyle.SunkenLight3D);
				}
				else
				{
					Janus.Windows.UI.Janusf.a(e.Graphics, SystemColors.Control, SystemColors.ControlDark, this.ClientRectangle, BorderStyle.Flat);
				}
			}
			else
			{
				Color backColor = SystemColors.Control;
				Color borderColor;
				// When ThemeSupport.d() is true, both colors come from a ToolBar Janust. Otherwise the
				// back stays the control color and only the border changes: Highlight when hot,
				// ControlDark when not.
				if (Janus.Windows.UI.Internal.ThemeSupport.d())
				{
					Janus.Windows.UI.Internal.Janust theme = new Janus.Windows.UI.Internal.Janust("ToolBar", true);
					if (this.hot)
					{
						backColor = theme.bo;
						borderColor = theme.ax;
					}
					else
					{
						backColor = theme.br;
						borderColor = theme.bx;
					}
				}
				else if (this.hot)
				{
					borderColor = SystemColors.Highlight;
				}
				else
				{
					borderColor = SystemColors.ControlDark;
				}
				SolidBrush brush = new SolidBrush(backColor);
				Pen pen = new Pen(borderColor);
				e.Graphics.FillRectangle(brush, this.ClientRectangle);
				Janus.Windows.UI.Janusf.a(e.Graphics, pen, this.ClientRectangle);
				pen.Dispose();
				pen = null;
				brush.Dispose();
				brush = null;
			}
			Image arrow = null;
			// A negative Step shows the down arrow; zero or a positive Step shows the up arrow.
			if (this.step < 0)
			{
				arrow = Janus.Windows.UI.Janusf.a("DownArrow.bmp");
			}
			else
			{
				arrow = Janus.Windows.UI.Janusf.a("UpArrow.bmp");
			}
			if (!this.IsVertical)
			{
				arrow.RotateFlip(RotateFlipType.Rotate90FlipX);
			}
			Janus.Windows.UI.Janusf.c(e.Graphics, arrow, this.ClientRectangle);
			base.OnPaint(e);
		}
		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			this.Hot = true;
			this.StartTimer();
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.Hot = false;
			this.StopTimer();
		}
		private void StartTimer()
		{
			// Creates a timer only when none exists, so repeated enters never stack timers; the
			// 150 ms interval is the delay before the first step.
			if (this.repeatTimer == null)
			{
				this.repeatTimer = new Timer();
				this.repeatTimer.Interval = 150;
				this.repeatTimer.Tick += new EventHandler(this.OnRepeatTimerTick);
				this.repeatTimer.Enabled = true;
			}
		}
		private void StopTimer()
		{
			if (this.repeatTimer != null)
			{
				// Stops, unhooks and disposes the timer, then nulls it so the next StartTimer
				// builds a fresh one that starts again at 150 ms. Any exception during teardown is
				// swallowed.
				try
				{
					this.repeatTimer.Enabled = false;
					this.repeatTimer.Tick -= new EventHandler(this.OnRepeatTimerTick);
					this.repeatTimer.Dispose();
					this.repeatTimer = null;
				}
				catch
				{
				}
			}
		}
		private void OnRepeatTimerTick(object sender, EventArgs e)
		{
			// Shortening the interval here makes only the first step wait 150 ms. A negative Step
			// moves Value down.
			this.repeatTimer.Interval = 50;
			this.Value = this.Value + this.Step;
		}
		public event EventHandler ValueChanged
		{
			add
			{
				base.Events.AddHandler(ScrollArrowButton.ValueChangedEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(ScrollArrowButton.ValueChangedEvent, value);
			}
		}
		protected virtual void OnValueChanged(EventArgs e)
		{
			(base.Events[ScrollArrowButton.ValueChangedEvent] as EventHandler)?.Invoke(this, e);
		}
		static ScrollArrowButton()
		{
			ScrollArrowButton.ValueChangedEvent = new object();
		}
	}
}
