/*
 * Implements an owner-drawn scroll bar whose five parts, indexed by the constants below, keep
 * their bounds and flags in the parts array. Value is clamped to the range minimum through maximum
 * - largeChange + 1. PerformScroll computes the target for a part, OnScroll raises Scroll and then
 * assigns Value, and the Value setter raises ValueChanged and refreshes layout. A pressed part
 * repeats on repeatTimer ticks. A thumb drag reports EndScroll when the mouse is released or
 * leaves. hoverTimer clears hot tracking once the cursor is outside. Themed painting falls back to
 * classic drawing when any theme call fails, and in the Janusm.b orientation with right-to-left
 * layout every part is mirrored.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX.EditControls
{
	internal partial class ScrollBarControl : Control
	{
		/// <summary>
		/// These are indexes into parts and part codes for PerformScroll. EndScrollPart is only a
		/// PerformScroll code; HitTest scans 0 through 4 and never returns it.
		/// </summary>
		internal const int SmallDecrementPart = 0;
		internal const int LargeDecrementPart = 1;
		internal const int ThumbPart = 2;
		internal const int LargeIncrementPart = 3;
		internal const int SmallIncrementPart = 4;
		internal const int EndScrollPart = 5;

		/// <summary>
		/// Turns on user painting with double buffering and creates both timers; hoverTimer starts
		/// disabled with a 50 ms interval.
		/// </summary>
		private void InitializeControl()
		{
			repeatTimer = new Timer();
			repeatTimer.Tick += new EventHandler(RepeatTimer_Tick);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			hoverTimer = new Timer();
			hoverTimer.Enabled = false;
			hoverTimer.Interval = 50;
			hoverTimer.Tick += new EventHandler(HoverTimer_Tick);
		}
		/// <summary>
		/// Flips a part across the client width. With client width 200 and bounds X 10, width 17
		/// (Right 27), the new X is 200 - 27 = 173. Only the Janusm.b orientation with
		/// RightToLeft.Yes is flipped.
		/// </summary>
		private Rectangle MirrorRectangle(Rectangle bounds)
		{
			if ((orientation == Janusm.b) && (this.RightToLeft == RightToLeft.Yes))
			{
				Rectangle temp = new Rectangle(this.ClientRectangle.Right - bounds.Right, bounds.Y, bounds.Width, bounds.Height);
				return temp;
			}
			return bounds;
		}
		protected override void OnPaint(PaintEventArgs args)
		{
			if (Style != null)
			{
				PaintControl(args.Graphics);
			}
			else
			{
				args.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
			}
		}
		/// <summary>
		/// Left empty so no separate background erase happens; OnPaint draws everything.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs args)
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (repeatTimer != null) repeatTimer.Dispose();
				if (hoverTimer != null) hoverTimer.Dispose();
			}
			base.Dispose(disposing);
		}
		public Janusm Orientation
		{
			get
			{
				return orientation;
			}
		}
		private Timer repeatTimer = null;
		private Timer hoverTimer = null;
		private Janusm orientation;
		/// <summary>
		/// dragStartValue is compared with currentValue when the drag ends to decide whether
		/// EndScroll is reported.
		/// </summary>
		private bool dragging;
		private int dragOffset;
		private int dragStartValue;
		private PartInfo[] parts;
		/// <summary>
		/// In pressedPart and hotPart, -1 means no part.
		/// </summary>
		private int pressedPart;
		private int hotPart;
		/// <summary>
		/// While a part is pressed, a synthetic left-button move at the current cursor reruns the
		/// move handling before Pressed is checked and PerformScroll is called. After the first
		/// tick the interval drops to 30 ms. All exceptions are swallowed.
		/// </summary>
		protected void RepeatTimer_Tick(Object sender, EventArgs args)
		{
			try
			{
				if (pressedPart != -1)
				{
					Point temp = Cursor.Position;
					temp = PointToClient(temp);
					this.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, temp.X, temp.Y, 0));
					if (parts[pressedPart].Pressed)
					{
						PerformScroll(pressedPart);
					}
				}
				if (repeatTimer.Interval != 30)
				{
					repeatTimer.Interval = 30;
				}
			}
			catch
			{
			}
		}
		/// <summary>
		/// Runs once after a part turns hot. If the cursor is outside the client area, the hot part
		/// is cleared; either way the timer then stops itself.
		/// </summary>
		protected void HoverTimer_Tick(Object sender, EventArgs args)
		{
			try
			{
				Point temp = Cursor.Position;
				temp = PointToClient(temp);
				if (!ClientRectangle.Contains(temp))
				{
					UpdateHotPart(true, 0, 0);
				}
				hoverTimer.Enabled = false;
			}
			catch
			{
			}
		}
		protected override void OnResize(EventArgs args)
		{
			base.OnResize(args);
			// Thickness is pinned to the system scroll bar metric. Assigning it raises another
			// resize, so this call returns early and the nested one reaches e().
			if (orientation == Janusm.a)
			{
				if (this.Width != SystemInformation.VerticalScrollBarWidth)
				{
					this.Width = SystemInformation.VerticalScrollBarWidth;
					return;
				}
			}
			else
			{
				if (this.Height != SystemInformation.HorizontalScrollBarHeight)
				{
					this.Height = SystemInformation.HorizontalScrollBarHeight;
					return;
				}
			}
			e();
		}
		private int largeChange;
		public int LargeChange
		{
			get
			{
				return largeChange;
			}
			// Negative values become 0. largeChange also lowers the top of the range, because
			// MaximumValue is maximum - largeChange + 1.
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				if (value != largeChange)
				{
					largeChange = value;
					e();
				}
			}
		}
		private int minimum;
		public int Minimum
		{
			get
			{
				return minimum;
			}
			set
			{
				if (value != minimum)
				{
					minimum = value;
					// The current value is pulled up through the Value setter, which raises
					// ValueChanged.
					if (currentValue < minimum)
					{
						this.Value = minimum;
					}
					e();
				}
			}
		}
		private int maximum;
		public int Maximum
		{
			get
			{
				return maximum;
			}
			set
			{
				if (value != maximum)
				{
					maximum = value;
					// The current value is pulled down to MaximumValue through the Value setter,
					// which raises ValueChanged.
					if (currentValue > this.MaximumValue)
					{
						this.Value = this.MaximumValue;
					}
					e();
				}
			}
		}
		private int currentValue;
		public int Value
		{
			get
			{
				return currentValue;
			}
			// The minimum is applied first and MaximumValue second, so if MaximumValue is below
			// minimum the result is MaximumValue. With maximum 100 and largeChange 10, 95 becomes
			// 91. Only a real change raises ValueChanged and refreshes layout.
			set
			{
				if (value < minimum)
				{
					value = minimum;
				}
				if (value > this.MaximumValue)
				{
					value = this.MaximumValue;
				}
				if (value != currentValue)
				{
					currentValue = value;
					OnValueChanged(new EventArgs());
					RefreshLayout();
				}
			}
		}
		private int smallChange;
		public int SmallChange
		{
			get
			{
				return smallChange;
			}
			// Negative values become 0. Unlike the other range properties, a change triggers no
			// layout refresh.
			set
			{
				if (value < 0)
				{
					value = 0;
				}
				if (value != smallChange)
				{
					smallChange = value;
				}
			}
		}
		/// <summary>
		/// Largest reachable Value. With maximum 100 and largeChange 10 it is 91.
		/// </summary>
		private int MaximumValue
		{
			get
			{
				return maximum - largeChange + 1;
			}
		}
		/// <summary>
		/// Inclusive count of values, so minimum 0 and maximum 99 give 100.
		/// </summary>
		private int ValueRange
		{
			get
			{
				return maximum - minimum + 1;
			}
		}
		/// <summary>
		/// Lays out by orientation and then repaints synchronously through Invalidate and Update.
		/// Exceptions are swallowed.
		/// </summary>
		internal void RefreshLayout()
		{
			try
			{
				if (orientation == Janusm.b)
				{
					this.c();
				}
				else
				{
					this.d();
				}
				Invalidate();
				Update();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Invisible track parts are skipped; a pressed track is filled solid black instead of with
		/// the style brush.
		/// </summary>
		private void DrawTrackArea(Graphics g, int index)
		{
			PartInfo temp = parts[index];
			Rectangle rectangle = MirrorRectangle(temp.Bounds);
			if (temp.Visible)
			{
				if (temp.Pressed)
				{
					Brush brush = new SolidBrush(Color.Black);
					g.FillRectangle(brush, rectangle);
					brush.Dispose();
					brush = null;
					return;
				}
				else
				{
					g.FillRectangle(Style.ScrollBarBrush, rectangle);
				}
			}
		}
		private bool useThemes;
		internal bool UseThemes
		{
			get
			{
				return useThemes;
			}
			set
			{
				if (value != useThemes)
				{
					useThemes = value;
					Invalidate();
				}
			}
		}

		private void PaintControl(Graphics g)
		{
			// If any theme call fails, classic painting redraws everything over what was already
			// drawn.
			if (useThemes && Janusc.b())
			{
				if (!this.PaintThemed(g))
				{
					this.PaintClassic(g);
				}
			}
			else
			{
				this.PaintClassic(g);
			}
		}
		private void PaintClassic(Graphics g)
		{
			this.DrawArrowButton(g, 0);
			this.DrawArrowButton(g, 4);
			this.DrawArrowButton(g, ThumbPart);
			this.DrawTrackArea(g, LargeDecrementPart);
			this.DrawTrackArea(g, LargeIncrementPart);
		}

		/// <summary>
		/// Returns false at the first visible part whose theme call fails. The thumb is not drawn
		/// while the control is disabled. The second branch mirrors bounds and swaps the e and f
		/// arrow routines under right-to-left, so each arrow matches its mirrored position.
		/// </summary>
		private bool PaintThemed(Graphics g)
		{
			PartInfo tmpStruct;
			bool temp = !this.Enabled;
			if (this.orientation == Janusm.a)
			{
				tmpStruct = this.parts[SmallDecrementPart];
				if ((tmpStruct.Visible) && (!Janusc.j(g, tmpStruct.Bounds, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}
				tmpStruct = this.parts[SmallIncrementPart];
				if ((tmpStruct.Visible) && (!Janusc.i(g, tmpStruct.Bounds, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}
				tmpStruct = this.parts[ThumbPart];
				if ((tmpStruct.Visible) && !temp && !Janusc.b(g, tmpStruct.Bounds, tmpStruct.Hot, tmpStruct.Pressed))
				{
					return false;
				}
				tmpStruct = this.parts[LargeDecrementPart];
				if ((tmpStruct.Visible) && (!Janusc.g(g, tmpStruct.Bounds, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}
				tmpStruct = this.parts[LargeIncrementPart];
				if ((tmpStruct.Visible) && (!Janusc.h(g, tmpStruct.Bounds, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}
			}
			else
			{
				tmpStruct = this.parts[SmallDecrementPart];
				Rectangle tmpRectangle = this.MirrorRectangle(tmpStruct.Bounds);
				if (tmpStruct.Visible)
				{
					if (this.RightToLeft == RightToLeft.No)
					{
						if (!Janusc.f(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp))
						{
							return false;
						}
					}
					else
					{
						if (!Janusc.e(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp))
						{
							return false;
						}
					}
				}

				tmpStruct = this.parts[SmallIncrementPart];
				tmpRectangle = this.MirrorRectangle(tmpStruct.Bounds);
				if (tmpStruct.Visible)
				{
					if (this.RightToLeft == RightToLeft.No)
					{
						if (!Janusc.e(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp))
						{
							return false;
						}
					}
					else
					{
						if (!Janusc.f(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp))
						{
							return false;
						}
					}
				}
				tmpStruct = this.parts[ThumbPart];
				tmpRectangle = this.MirrorRectangle(tmpStruct.Bounds);
				if ((tmpStruct.Visible) && !temp && !Janusc.a(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed))
				{
					return false;
				}

				tmpStruct = this.parts[LargeDecrementPart];
				tmpRectangle = this.MirrorRectangle(tmpStruct.Bounds);
				if ((tmpStruct.Visible) && (!Janusc.c(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}

				tmpStruct = this.parts[LargeIncrementPart];
				tmpRectangle = this.MirrorRectangle(tmpStruct.Bounds);
				if ((tmpStruct.Visible) && (!Janusc.d(g, tmpRectangle, tmpStruct.Hot, tmpStruct.Pressed, temp)))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Draws the face for arrows and the thumb, then a glyph for arrows 0 and 4 only. A pressed
		/// thumb is drawn unpressed in PopUp appearance. The glyph's -1 or 1 argument is swapped
		/// under right-to-left in the second orientation.
		/// </summary>
		private void DrawArrowButton(Graphics g, int index)
		{
			PartInfo tmpStruct = parts[index];
			if (!tmpStruct.Visible)
			{
				return;
			}
			Rectangle rectangle = MirrorRectangle(tmpStruct.Bounds);
			bool pressed = tmpStruct.Pressed;
			if (pressed && tmpStruct.Kind == PartKind.Thumb && Style.ButtonAppearance == ButtonAppearance.PopUp)
			{
				pressed = false;
			}
			Style.a(g, rectangle, tmpStruct.Hot, pressed);
			switch (index)
			{
				case 0:
					if (this.orientation == Janusm.a)
					{
						Style.a(g, tmpStruct.Bounds, -1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
					}
					else
					{
						if (this.RightToLeft == RightToLeft.No)
						{
							Style.c(g, rectangle, -1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
						}
						else
						{
							Style.c(g, rectangle, 1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
						}
					}
					break;
				case 4:
					if (this.orientation == Janusm.a)
					{
						Style.a(g, tmpStruct.Bounds, 1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
					}
					else
					{
						if (this.RightToLeft == RightToLeft.No)
						{
							Style.c(g, rectangle, 1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
						}
						else
						{
							Style.c(g, rectangle, -1, tmpStruct.Pressed, tmpStruct.Hot, this.Enabled);
						}
					}
					break;
			}
		}
		/// <summary>
		/// Same clamp as the Value setter, but it raises no events.
		/// </summary>
		private int ClampValue(int newValue)
		{
			if (newValue < minimum)
			{
				newValue = minimum;
			}
			if (newValue > MaximumValue)
			{
				newValue = MaximumValue;
			}
			return newValue;
		}

		/// <summary>
		/// Builds the event for a part and passes it to OnScroll. From value 50 with smallChange 1,
		/// part 0 gives 49. Thumb and EndScroll carry the current value, and any other code returns
		/// with no event.
		/// </summary>
		private void PerformScroll(int part)
		{
			int temp = currentValue;
			ScrollEventArgs args;
			switch (part)
			{
				default:
					return;
				case 0:
					temp = ClampValue(currentValue - smallChange);
					args = new ScrollEventArgs(ScrollEventType.SmallDecrement, temp);
					break;
				case 4:
					temp = ClampValue(currentValue + smallChange);
					args = new ScrollEventArgs(ScrollEventType.SmallIncrement, temp);
					break;
				case 1:
					temp = ClampValue(currentValue - largeChange);
					args = new ScrollEventArgs(ScrollEventType.LargeDecrement, temp);
					break;
				case 3:
					temp = ClampValue(currentValue + largeChange);
					args = new ScrollEventArgs(ScrollEventType.LargeIncrement, temp);
					break;
				case 2:
					args = new ScrollEventArgs(ScrollEventType.ThumbTrack, this.currentValue);
					break;
				case 5:
					args = new ScrollEventArgs(ScrollEventType.EndScroll, this.currentValue);
					break;
			}
			OnScroll(args);
		}

		/// <summary>
		/// During a drag, b handles the move alone. With the left button held on a pressed part, a
		/// gets whether the cursor is still over that part. Hot tracking runs only when no button
		/// is down.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs args)
		{
			base.OnMouseMove(args);
			if (dragging)
			{
				b(args.X, args.Y);
				return;
			}
			if (args.Button == MouseButtons.Left && pressedPart != -1)
			{
				int temp = HitTest(args.X, args.Y);
				if (temp != pressedPart)
				{
					a(pressedPart, false);
				}
				else
				{
					a(pressedPart, true);
				}
			}
			if (args.Button == MouseButtons.None)
			{
				UpdateHotPart(false, args.X, args.Y);
			}
		}

		protected override void OnMouseUp(MouseEventArgs args)
		{
			base.OnMouseUp(args);
			// Release shares the leave cleanup, which ends drags, presses and the repeat timer.
			this.OnMouseLeave(new EventArgs());
		}
		/// <summary>
		/// Scans parts 0 through 4 in order against mirrored bounds; the first visible match wins,
		/// and -1 means none.
		/// </summary>
		private int HitTest(int x, int y)
		{
			int tmpInt;
			for (tmpInt = 0; tmpInt <= SmallIncrementPart; tmpInt++)
			{
				PartInfo tmpStruct = parts[tmpInt];
				Rectangle rectangle = MirrorRectangle(tmpStruct.Bounds);
				if ((tmpStruct.Visible) && rectangle.Contains(x, y))
				{
					return tmpInt;
				}
			}
			return -1;
		}
		private void UpdateHotPart(bool reset, int x, int y)
		{
			// Hot tracking runs only when Style.a accepts the current theme state. The old part is
			// unlit before the new one lights.
			if (!Style.a(UseThemes && Janusc.b()))
			{
				return;
			}
			if (reset)
			{
				SetPartHot(hotPart, false);
				hotPart = -1;
				return;
			}
			int temp = HitTest(x, y);
			if (temp != hotPart)
			{
				SetPartHot(hotPart, false);
				hotPart = temp;
				SetPartHot(hotPart, true);
			}
		}
		protected override void OnMouseLeave(EventArgs args)
		{
			base.OnMouseLeave(args);
			if (dragging)
			{
				dragging = false;

				// EndScroll's Value assignment changes nothing here, so ValueChanged is raised
				// explicitly. For example, a drag from 10 to 40 reports EndScroll at 40 and then
				// ValueChanged.
				if ((pressedPart == 2) && (currentValue != dragStartValue))
				{
					PerformScroll(5);
					OnValueChanged(new EventArgs());
				}
			}
			UpdateHotPart(true, 0, 0);
			a(pressedPart, false);
			pressedPart = -1;
			this.repeatTimer.Enabled = false;
		}

		/// <summary>
		/// Ignored for -1 or a disabled control. Writes go through parts[index] because PartInfo is
		/// a struct and temp is only a copy. hoverTimer follows the hot flag so HoverTimer_Tick can
		/// clear it.
		/// </summary>
		private void SetPartHot(int index, bool hot)
		{
			if ((index == -1) || !Enabled)
			{
				return;
			}
			PartInfo temp = parts[index];
			if ((temp.Hot == hot) || !temp.Visible)
			{
				return;
			}
			parts[index].Hot = hot;
			if (Style != null)
			{
				if (Style.a(useThemes && Janusc.b()))
				{
					Invalidate(MirrorRectangle(temp.Bounds));
					Update();
				}
			}
			hoverTimer.Enabled = hot;
		}
		private ScrollEventHandler scroll;
		public event ScrollEventHandler Scroll
		{
			add
			{
				scroll += value;
			}
			remove
			{
				scroll -= value;
			}
		}

		/// <summary>
		/// Handlers run before Value is assigned, so a handler that changes NewValue changes the
		/// applied value, which the setter clamps again.
		/// </summary>
		protected virtual void OnScroll(ScrollEventArgs args)
		{
			if (scroll != null)
			{
				scroll(this, args);
			}
			Value = args.NewValue;
		}
		private EventHandler valueChanged;
		public event EventHandler ValueChanged
		{
			add
			{
				valueChanged += value;
			}
			remove
			{
				valueChanged -= value;
			}
		}

		protected virtual void OnValueChanged(EventArgs args)
		{
			if (valueChanged != null)
			{
				valueChanged(this, args);
			}
		}
		/// <summary>
		/// When null, OnPaint only fills the client area with the system control brush.
		/// </summary>
		internal ControlStyle Style;

		/// <summary>
		/// Replays a mouse down at the given point and then captures the mouse, so later moves and
		/// the release come to this control.
		/// </summary>
		internal void SimulateMouseDown(MouseEventArgs args, int x, int y)
		{
			args = new MouseEventArgs(args.Button, args.Clicks, x, y, args.Delta);
			this.OnMouseDown(args);
			this.Capture = true;
		}

		protected override void OnEnabledChanged(EventArgs args)
		{
			base.OnEnabledChanged(args);
			SetPartHot(hotPart, false);
			a(pressedPart, false);
			e();
		}

		protected override void OnVisibleChanged(EventArgs args)
		{
			base.OnVisibleChanged(args);
		}

		/// <summary>
		/// Copied by value, so any state change must be written back into the parts array.
		/// </summary>
		private struct PartInfo
		{
			internal bool Pressed;
			internal bool Hot;
			internal Rectangle Bounds;
			internal bool Visible;
			internal PartKind Kind;

			/// <summary>
			/// New parts start visible, unpressed and not hot, with empty bounds.
			/// </summary>
			internal PartInfo(PartKind kind)
			{
				Pressed = false;
				Hot = false;
				Bounds = Rectangle.Empty;
				this.Kind = kind;
				Visible = true;
			}
		}

		/// <summary>
		/// DrawArrowButton checks for Thumb to drop the pressed look in PopUp appearance.
		/// </summary>
		private enum PartKind : int
		{
			Arrow = 0,
			Track = 1,
			Thumb = 2,
			Other = 3
		}
	}
}
