/*
 * An owner-drawn button that scrolls a bounded integer while the mouse rests on it. Entering the
 * control marks it hot, repaints it and starts a timer, and each tick adds Step to Value. Value is
 * clamped to Minimum..Maximum and raises Scroll only when it changes. Leaving the control, or a
 * tick that asks for a value past a bound, stops and disposes the timer. Painting picks border and
 * fill colors from the visual style, hot state and color scheme, then draws an image chosen by the
 * sign of Step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	internal class DockScrollButton : Control
	{
		private System.Windows.Forms.Timer scrollTimer = null;
		private IContainer components = null;

		/// <summary>
		/// Amount added to Value on each timer tick; its sign also picks which image OnPaint draws.
		/// </summary>
		private int step = 0;
		private bool hot = false;
		private int minimum = 0;
		private int maximum = 0;
		private int value = 0;
		internal Janus.Windows.Common.JanusColorScheme ColorScheme = null;
		internal PanelVisualStyle VisualStyle = PanelVisualStyle.Standard;

		internal bool UseThemeColors = true;
		internal bool NormalOrientation = true;
		internal DockScrollButton()
		{
			InitializeComponent();
			// Resize redraw and double-buffered painting in WM_PAINT let the whole face be redrawn
			// without flicker; TabStop is off so keyboard focus skips the button.
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			base.TabStop = false;
		}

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
				// Invalidates only on an actual change, so repeated mouse events don't cause extra
				// repaints.
				if (this.hot != value)
				{
					this.hot = value;
					base.Invalidate();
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
				return this.value;
			}
			set
			{
				int i = value;
				// Computed before clamping. With range 0..100, Value 98 and Step 5, a tick asks
				// for 103: it is clamped to 100, Scroll fires because the value changed, then the
				// timer stops.
				bool outOfRange = i > this.maximum || i < this.minimum;
				if (i < this.minimum)
				{
					i = this.minimum;
				}
				if (i > this.maximum)
				{
					i = this.maximum;
				}
				// Scroll fires only when the clamped value differs from the stored one.
				if (i != this.value)
				{
					this.value = i;
					this.OnScroll(EventArgs.Empty);
				}
				if (outOfRange)
				{
					this.StopTimer();
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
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
			// Styles other than Office2003 and VS2005 draw only a border: sunken 3D when hot, a
			// plain dark outline otherwise.
			if (this.VisualStyle != PanelVisualStyle.Office2003 && this.VisualStyle != PanelVisualStyle.VS2005)
			{
				if (this.hot)
				{
					JNSCB.a(e.Graphics, JNSCB.a(ColorName.Control, this.ColorScheme), base.ClientRectangle, BorderStyle.SunkenLight3D);
				}
				else
				{
					using (Pen pen = new Pen(JNSCB.a(ColorName.ControlDark, this.ColorScheme)))
					{
						JNSCB.a(e.Graphics, pen, base.ClientRectangle);
					}
				}
			}
			else
			{
				Color color;
				Color color2;
				// Theme colors from a "ToolBar" JNSAV apply only when UseThemeColors is set and
				// JNSA.a() returns true; otherwise colors are blended from the color scheme.
				if (this.UseThemeColors && Janus.Windows.UI.Internal.JNSA.a())
				{
					Janus.Windows.UI.Internal.JNSAV jNSAV = new Janus.Windows.UI.Internal.JNSAV("ToolBar", this.VisualStyle);
					if (this.hot)
					{
						color = jNSAV.B;
						color2 = jNSAV.azt;
					}
					else
					{
						color = jNSAV.E;
						color2 = jNSAV.K;
					}
				}
				else
				{
					Color color3 = JNSCB.a(ColorName.Control, this.ColorScheme);
					Color color4 = JNSCB.a(ColorName.Highlight, this.ColorScheme);
					if (hot)
					{
						color2 = color4;
						Color color5 = JNSCB.a(ColorName.Window, this.ColorScheme);
						Color color6 = JNSCB.a(color3, color4, 0.1f);
						color = JNSCB.a(color6, color5, 0.33f);
						// Average brightness on a 0..1 scale. For a blend of (240,240,240), num is
						// about 0.941, so num2 is 0.491 and the fill is recomputed with color6
						// first mixed with black using weight 0.509.
						float num = (color.R + color.G + color.B) / 3f / 255f;
						if (num >= 0.85f)
						{
							float num2 = num - 0.45f;
							color = JNSCB.a(JNSCB.a(color6, Color.Black, 1f - num2), color5, 0.33f);
						}
					}
					else
					{
						color2 = JNSCB.a(ColorName.ControlDark, this.ColorScheme);
						color = color3;
					}
				}
				Brush brush = new SolidBrush(color);
				Pen pen2 = new Pen(color2);
				e.Graphics.FillRectangle(brush, base.ClientRectangle);
				JNSCB.a(e.Graphics, pen2, base.ClientRectangle);
				pen2.Dispose();
				pen2 = null;
				brush.Dispose();
				brush = null;
			}
			Image image = null;
			if (this.step < 0)
			{
				image = JNSCB.a(Janus.Windows.UI.Dock.JNSCX.l());
			}
			else
			{
				image = JNSCB.a(Janus.Windows.UI.Dock.JNSCX.F());
			}
			// Non-normal orientation turns the image a quarter turn and mirrors it.
			if (!this.NormalOrientation)
			{
				image.RotateFlip(RotateFlipType.Rotate90FlipX);
			}
			JNSCB.b(e.Graphics, image, base.ClientRectangle);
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
			// The null check keeps re-entry from creating a second timer; the first tick waits 150
			// ms.
			if (this.scrollTimer == null)
			{
				this.scrollTimer = new System.Windows.Forms.Timer();
				this.scrollTimer.Interval = 150;
				this.scrollTimer.Tick += new EventHandler(this.OnTimerTick);
				this.scrollTimer.Enabled = true;
			}
		}

		private void StopTimer()
		{
			if (this.scrollTimer != null)
			{
				try
				{
					System.Windows.Forms.Timer timer = this.scrollTimer;
					// The field is cleared first so StartTimer can build a fresh timer later;
					// errors during teardown are ignored.
					this.scrollTimer = null;
					timer.Enabled = false;
					timer.Tick -= new EventHandler(this.OnTimerTick);
					if (timer != null)
					{
						timer.Dispose();
					}
				}
				catch
				{
				}
			}
		}

		private void OnTimerTick(object sender, EventArgs e)
		{
			// After the first tick the interval drops to 50 ms, so scrolling starts after a pause
			// and then repeats faster.
			this.scrollTimer.Interval = 50;
			this.Value = this.Value + this.Step;
		}

		public event EventHandler Scroll
		{
			add
			{
				base.Events.AddHandler(Janus.Windows.UI.Dock.DockScrollButton.ScrollEventKey, value);
			}
			remove
			{
				base.Events.RemoveHandler(Janus.Windows.UI.Dock.DockScrollButton.ScrollEventKey, value);
			}
		}

		protected virtual void OnScroll(EventArgs e)
		{
			// Handlers live in the control's Events list under the static ScrollEventKey.
			EventHandler handler = base.Events[Janus.Windows.UI.Dock.DockScrollButton.ScrollEventKey] as EventHandler;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		private static readonly object ScrollEventKey = new object();
	}
}
