using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// The scroll bar that ScrollableBase docks along its right and bottom edges. It paints with the
	/// owner's ScrollBarStyle: two arrow buttons, the track and a thumb sized by LargeChange. The
	/// arrows and the track raise Scroll and change Value; dragging the thumb raises ThumbTrack
	/// events and ThumbPosition on release. A horizontal bar with AlwaysDoFindNext raises
	/// ScrollFindNext or ScrollFindPrevious when an arrow is pressed at the end of the range.
	/// </summary>
	internal class ScrollingBar : Control
	{
		private ScrollBarType type;
		private ScrollBarStyle defaultStyle;
		private ScrollButton decrementButton;
		private ScrollButton incrementButton;
		private Rectangle thumbBounds = Rectangle.Empty;
		private int min;
		private int max = 100;
		private int smallChange = 1;
		private int largeChange = 10;
		private bool alwaysDoFindNext;
		private bool useKeyDown;
		private bool thumbDragging;
		private int dragStartValue;
		private Point dragStartPoint;
		private Point lastMousePoint;
		private Timer repeatTimer;
		private ScrollButton repeatButton;
		private int repeatDelta;

		/// <summary>
		/// The value as callers set it directly; ApplyValue() then applies it without raising events.
		/// </summary>
		internal int currentValue;

		internal event ScrollEventHandler Scroll;
		internal event EventHandler ValueChanged;
		internal event EventHandler BeginScroll;
		internal event EventHandler ScrollFindNext;
		internal event EventHandler ScrollFindPrevious;

		internal ScrollingBar(ScrollBarType type)
		{
			this.type = type;
			this.decrementButton = new ScrollButton(this, -1);
			this.incrementButton = new ScrollButton(this, 1);
			base.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			base.SetStyle(ControlStyles.Selectable, false);
		}

		internal ScrollBarStyle DefaultStyle
		{
			get { return this.defaultStyle; }
			set
			{
				this.defaultStyle = value;
				this.Invalidate();
			}
		}

		internal bool AlwaysDoFindNext
		{
			get { return this.alwaysDoFindNext; }
			set { this.alwaysDoFindNext = value; }
		}

		/// <summary>
		/// When set, the arrow and page keys pressed on the bar scroll it.
		/// </summary>
		internal bool UseKeyDown
		{
			get { return this.useKeyDown; }
			set { this.useKeyDown = value; }
		}

		internal int Min
		{
			get { return this.min; }
			set
			{
				this.min = value;
				if (this.max < value)
					this.max = value;
				if (this.currentValue < value)
					this.currentValue = value;
				this.LayoutParts();
			}
		}

		internal int Max
		{
			get { return this.max; }
			set
			{
				this.max = value;
				if (this.min > value)
					this.min = value;
				if (this.currentValue > value)
					this.currentValue = value;
				this.LayoutParts();
			}
		}

		internal int SmallChange
		{
			get { return this.smallChange; }
			set { this.smallChange = value; }
		}

		internal int LargeChange
		{
			get { return this.largeChange; }
			set
			{
				this.largeChange = value;
				this.LayoutParts();
			}
		}

		internal int Value
		{
			get { return this.currentValue; }
			set
			{
				value = this.Clamp(value);
				if (this.currentValue != value)
				{
					this.currentValue = value;
					this.LayoutParts();
					if (this.ValueChanged != null)
						this.ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Applies currentValue as set by the caller: it is kept in range and the thumb is moved, with no
		/// event raised.
		/// </summary>
		internal void ApplyValue()
		{
			this.currentValue = this.Clamp(this.currentValue);
			this.LayoutParts();
		}

		/// <summary>
		/// Sets the value with no event raised.
		/// </summary>
		internal void SetValueSilently(int value)
		{
			this.currentValue = value;
			this.ApplyValue();
		}

		/// <summary>
		/// Restarts a thumb drag in progress from the current value and pointer, so that the moves
		/// made so far are not reported again.
		/// </summary>
		internal void RestartThumbDrag()
		{
			if (this.thumbDragging)
			{
				this.dragStartValue = this.currentValue;
				this.dragStartPoint = this.lastMousePoint;
			}
		}

		private int Clamp(int value)
		{
			if (value > this.max)
				value = this.max;
			if (value < this.min)
				value = this.min;
			return value;
		}

		private bool Vertical
		{
			get { return this.type == ScrollBarType.Vertical; }
		}

		private int ButtonSize
		{
			get
			{
				Rectangle r = this.ClientRectangle;
				int size = this.Vertical ? r.Width : r.Height;
				int length = this.Vertical ? r.Height : r.Width;
				return Math.Min(size, length / 2);
			}
		}

		private void LayoutParts()
		{
			Rectangle r = this.ClientRectangle;
			int buttonSize = this.ButtonSize;
			if (this.Vertical)
			{
				this.decrementButton.Bounds = new Rectangle(r.Left, r.Top, r.Width, buttonSize);
				this.incrementButton.Bounds = new Rectangle(r.Left, r.Bottom - buttonSize, r.Width, buttonSize);
			}
			else
			{
				this.decrementButton.Bounds = new Rectangle(r.Left, r.Top, buttonSize, r.Height);
				this.incrementButton.Bounds = new Rectangle(r.Right - buttonSize, r.Top, buttonSize, r.Height);
			}
			int track = (this.Vertical ? r.Height : r.Width) - 2 * buttonSize;
			int range = this.max - this.min + this.largeChange;
			if (track <= 0 || range <= 0 || !this.Enabled || this.max <= this.min)
			{
				this.thumbBounds = Rectangle.Empty;
			}
			else
			{
				int thumb = Math.Max(8, (int)((long)track * Math.Max(1, this.largeChange) / range));
				if (thumb > track)
					thumb = track;
				int offset = (int)((long)(track - thumb) * (this.currentValue - this.min) / (this.max - this.min));
				if (this.Vertical)
					this.thumbBounds = new Rectangle(r.Left, r.Top + buttonSize + offset, r.Width, thumb);
				else
					this.thumbBounds = new Rectangle(r.Left + buttonSize + offset, r.Top, thumb, r.Height);
			}
			this.Invalidate();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.LayoutParts();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.decrementButton.Enabled = this.Enabled;
			this.incrementButton.Enabled = this.Enabled;
			this.LayoutParts();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			ScrollBarStyle style = this.defaultStyle;
			if (style == null)
			{
				base.OnPaint(e);
				return;
			}
			Graphics g = e.Graphics;
			g.FillRectangle(style.ScrollbarBrush, this.ClientRectangle);
			if (this.Vertical)
			{
				this.decrementButton.Draw(g, style, true);
				this.incrementButton.Draw(g, style, true);
			}
			else
			{
				this.DrawHorizontalButton(g, style, this.decrementButton, -1);
				this.DrawHorizontalButton(g, style, this.incrementButton, 1);
			}
			if (!this.thumbBounds.IsEmpty)
				style.PaintHover(g, this.thumbBounds, this.thumbDragging, false);
		}

		private void DrawHorizontalButton(Graphics g, ScrollBarStyle style, ScrollButton button, int direction)
		{
			Rectangle bounds = style.PaintHover(g, button.Bounds, button.Hot, button.Pressed);
			style.PaintHorizontalArrowButton(g, bounds, direction, button.Enabled, button.Pressed, true);
		}

		/// <summary>
		/// Moves the value by delta and raises Scroll with the given type. At an end of the range a
		/// horizontal bar with AlwaysDoFindNext raises ScrollFindNext or ScrollFindPrevious instead.
		/// </summary>
		private void Step(int delta, ScrollEventType type)
		{
			if (this.alwaysDoFindNext)
			{
				if (delta > 0 && this.currentValue >= this.max)
				{
					if (this.ScrollFindNext != null)
						this.ScrollFindNext(this, EventArgs.Empty);
					return;
				}
				if (delta < 0 && this.currentValue <= this.min)
				{
					if (this.ScrollFindPrevious != null)
						this.ScrollFindPrevious(this, EventArgs.Empty);
					return;
				}
			}
			int oldValue = this.currentValue;
			this.Value = this.currentValue + delta;
			this.RaiseScroll(type, oldValue);
		}

		private void RaiseScroll(ScrollEventType type, int oldValue)
		{
			if (this.Scroll != null)
				this.Scroll(this, new ScrollEventArgs(type, oldValue, this.currentValue, this.Vertical ? ScrollOrientation.VerticalScroll : ScrollOrientation.HorizontalScroll));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left || !this.Enabled)
				return;
			if (this.BeginScroll != null)
				this.BeginScroll(this, EventArgs.Empty);
			this.lastMousePoint = e.Location;
			if (this.decrementButton.HitTest(e.X, e.Y))
			{
				this.decrementButton.Pressed = true;
				this.StartRepeat(this.decrementButton, -this.smallChange);
			}
			else if (this.incrementButton.HitTest(e.X, e.Y))
			{
				this.incrementButton.Pressed = true;
				this.StartRepeat(this.incrementButton, this.smallChange);
			}
			else if (this.thumbBounds.Contains(e.Location))
			{
				this.thumbDragging = true;
				this.dragStartValue = this.currentValue;
				this.dragStartPoint = e.Location;
				this.Capture = true;
				this.Invalidate();
			}
			else if (!this.thumbBounds.IsEmpty)
			{
				bool before = this.Vertical ? e.Y < this.thumbBounds.Top : e.X < this.thumbBounds.Left;
				this.StartRepeat(null, before ? -this.largeChange : this.largeChange);
			}
		}

		private void StartRepeat(ScrollButton button, int delta)
		{
			this.repeatButton = button;
			this.repeatDelta = delta;
			this.Capture = true;
			this.RepeatStep();
			if (this.repeatTimer == null)
			{
				this.repeatTimer = new Timer();
				this.repeatTimer.Tick += new EventHandler(this.OnRepeatTimer);
			}
			this.repeatTimer.Interval = 400;
			this.repeatTimer.Start();
		}

		private void RepeatStep()
		{
			ScrollEventType type;
			if (this.repeatButton != null)
				type = this.repeatDelta < 0 ? ScrollEventType.SmallDecrement : ScrollEventType.SmallIncrement;
			else
				type = this.repeatDelta < 0 ? ScrollEventType.LargeDecrement : ScrollEventType.LargeIncrement;
			this.Step(this.repeatDelta, type);
		}

		private void OnRepeatTimer(object sender, EventArgs e)
		{
			this.repeatTimer.Interval = 50;
			if (this.repeatButton == null)
			{
				// A page step stops once the thumb has reached the pointer.
				if (this.thumbBounds.IsEmpty || this.thumbBounds.Contains(this.lastMousePoint))
					return;
				bool before = this.Vertical ? this.lastMousePoint.Y < this.thumbBounds.Top : this.lastMousePoint.X < this.thumbBounds.Left;
				if (before != (this.repeatDelta < 0))
					return;
			}
			this.RepeatStep();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			this.lastMousePoint = e.Location;
			if (this.thumbDragging)
			{
				Rectangle r = this.ClientRectangle;
				int track = (this.Vertical ? r.Height : r.Width) - 2 * this.ButtonSize;
				int thumb = this.Vertical ? this.thumbBounds.Height : this.thumbBounds.Width;
				if (track - thumb <= 0)
					return;
				int moved = this.Vertical ? e.Y - this.dragStartPoint.Y : e.X - this.dragStartPoint.X;
				int oldValue = this.currentValue;
				this.Value = this.dragStartValue + (int)((long)moved * (this.max - this.min) / (track - thumb));
				if (this.currentValue != oldValue)
					this.RaiseScroll(ScrollEventType.ThumbTrack, oldValue);
				return;
			}
			this.decrementButton.Hot = this.decrementButton.HitTest(e.X, e.Y);
			this.incrementButton.Hot = this.incrementButton.HitTest(e.X, e.Y);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.decrementButton.Hot = false;
			this.incrementButton.Hot = false;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.repeatTimer != null)
				this.repeatTimer.Stop();
			this.decrementButton.Pressed = false;
			this.incrementButton.Pressed = false;
			this.Capture = false;
			if (this.thumbDragging)
			{
				this.thumbDragging = false;
				this.RaiseScroll(ScrollEventType.ThumbPosition, this.currentValue);
				this.Invalidate();
			}
			this.RaiseScroll(ScrollEventType.EndScroll, this.currentValue);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!this.useKeyDown)
				return;
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Left:
					this.Step(-this.smallChange, ScrollEventType.SmallDecrement);
					break;
				case Keys.Down:
				case Keys.Right:
					this.Step(this.smallChange, ScrollEventType.SmallIncrement);
					break;
				case Keys.PageUp:
					this.Step(-this.largeChange, ScrollEventType.LargeDecrement);
					break;
				case Keys.PageDown:
					this.Step(this.largeChange, ScrollEventType.LargeIncrement);
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.repeatTimer != null)
			{
				this.repeatTimer.Dispose();
				this.repeatTimer = null;
			}
			base.Dispose(disposing);
		}
	}
}
