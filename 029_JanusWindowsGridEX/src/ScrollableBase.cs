// The scrolling base control of the grid and the field chooser list: its border, scroll bars and client area.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX
{
	[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ScrollableBase : Control
	{
		internal ScrollableBase()
		{
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.Selectable, true);
			this.verticalScrollBar = new StyledScrollBar(ScrollBarType.Vertical);
			this.horizontalScrollBar = new StyledScrollBar(ScrollBarType.Horizontal);
			this.verticalScrollBar.Visible = false;
			this.horizontalScrollBar.Visible = false;
			this.verticalScrollBar.Scroll += new ScrollEventHandler(this.OnVerticalScrollBarScroll);
			this.horizontalScrollBar.Scroll += new ScrollEventHandler(this.OnHorizontalScrollBarScroll);
			this.Controls.Add(this.verticalScrollBar);
			this.Controls.Add(this.horizontalScrollBar);
		}

		// The scroll bars at the right (left, right to left) and bottom edges, shown as ScrollBars and the
		// derived control ask, and the client area left inside the border and the shown bars.
		private readonly StyledScrollBar verticalScrollBar;
		private readonly StyledScrollBar horizontalScrollBar;
		private bool verticalScrollBarWanted;
		private bool horizontalScrollBarWanted;
		private Rectangle clientArea;

		internal StyledScrollBar VerticalScrollBar
		{
			get { return this.verticalScrollBar; }
		}

		internal StyledScrollBar HorizontalScrollBar
		{
			get { return this.horizontalScrollBar; }
		}

		// Whether the layout shows the vertical scroll bar: what the last layout placed, known even while the control
		// (or its form) is not shown yet, when the bar's own Visible reads false.
		internal bool IsVerticalScrollBarVisible
		{
			get { return this.verticalScrollBarShown; }
		}

		// Whether the grid has asked for the horizontal scroll bar (its own state, also while the control itself is
		// hidden, as a drop-down's list is until it drops down, and also when ScrollBars leaves it out: the layout
		// pass that asks for it then lays out once, not forever).
		internal bool IsHorizontalScrollBarVisible
		{
			get { return this.horizontalScrollBarWanted; }
		}

		private bool verticalScrollBarShown;

		// Asks for the vertical scroll bar; ScrollBars decides whether it shows.
		internal void ShowVerticalScrollBar(bool value)
		{
			if (this.verticalScrollBarWanted != value)
			{
				this.verticalScrollBarWanted = value;
				this.AdjustLayout();
			}
		}

		internal void ShowHorizontalScrollBar(bool value)
		{
			if (this.horizontalScrollBarWanted != value)
			{
				this.horizontalScrollBarWanted = value;
				this.AdjustLayout();
			}
		}

		internal void SetVerticalScrollRange(int minimum, int maximum, int largeChange, int value)
		{
			SetScrollRange(this.verticalScrollBar, minimum, maximum, largeChange, value);
		}

		internal void SetHorizontalScrollRange(int minimum, int maximum, int largeChange, int value)
		{
			SetScrollRange(this.horizontalScrollBar, minimum, maximum, largeChange, value);
		}

		private static void SetScrollRange(StyledScrollBar scrollBar, int minimum, int maximum, int largeChange, int value)
		{
			scrollBar.Minimum = minimum;
			scrollBar.Maximum = maximum < minimum ? minimum : maximum;
			scrollBar.LargeChange = largeChange < 1 ? 1 : largeChange;
			scrollBar.Value = value;
		}

		internal bool IsRightToLeft()
		{
			return this.RightToLeft == RightToLeft.Yes;
		}

		// The client area inside the border and the shown scroll bars.
		public new Rectangle ClientRectangle
		{
			get
			{
				if (this.clientArea.IsEmpty)
					this.AdjustLayout();
				return this.clientArea;
			}
		}

		// The width of the border that BorderStyle draws.
		internal int BorderWidth
		{
			get
			{
				switch (this.borderStyle)
				{
					case BorderStyle.None:
						return 0;
					case BorderStyle.Raised:
					case BorderStyle.Sunken:
						return 2;
					default:
						return 1;
				}
			}
		}

		private ControlStyle borderControlStyle;

		// The style whose pens draw the border.
		internal virtual ControlStyle GetBorderControlStyle()
		{
			if (this.borderControlStyle == null)
				this.borderControlStyle = new ControlStyle(this);
			return this.borderControlStyle;
		}

		// Draws the border that BorderStyle asks for around the control.
		internal void DrawBorder(Graphics g)
		{
			if (this.borderStyle != BorderStyle.None)
				Janus.Windows.GridEX.Internal.JNSCK.DrawBorder(g, this.GetBorderControlStyle(), new Rectangle(Point.Empty, this.Size), this.borderStyle);
		}

		// Places the scroll bars and works out the client area; OnClientResize runs when it changes.
		internal void AdjustLayout()
		{
			Rectangle rect = base.ClientRectangle;
			rect.Inflate(-this.BorderWidth, -this.BorderWidth);
			bool vertical = this.scrollBars == ScrollBars.Both || this.scrollBars == ScrollBars.Vertical
				|| (this.scrollBars == ScrollBars.Automatic && this.verticalScrollBarWanted);
			bool horizontal = this.scrollBars == ScrollBars.Both || this.scrollBars == ScrollBars.Horizontal
				|| (this.scrollBars == ScrollBars.Automatic && this.horizontalScrollBarWanted);
			int barWidth = this.ScrollBarWidth;
			int verticalWidth = vertical ? barWidth : 0;
			// The record navigator shares the horizontal scroll bar's row, at its start, and shows the row
			// even when no horizontal scroll bar does.
			bool navigator = this.recordNavigator && this.recordNavigatorControl != null;
			int navigatorWidth = 0;
			if (navigator)
			{
				this.recordNavigatorControl.OnRightToLeftChanged();
				navigatorWidth = Math.Min(this.recordNavigatorControl.Width, Math.Max(0, rect.Width - verticalWidth));
			}
			int horizontalHeight = horizontal ? barWidth : 0;
			if (navigator)
				horizontalHeight = Math.Max(horizontalHeight, this.recordNavigatorControl.Height);
			if (vertical)
			{
				int x = this.IsRightToLeft() ? rect.Left : rect.Right - verticalWidth;
				this.verticalScrollBar.Bounds = new Rectangle(x, rect.Top, verticalWidth, Math.Max(0, rect.Height - horizontalHeight));
			}
			if (horizontal)
			{
				int x = this.IsRightToLeft() ? rect.Left + verticalWidth : rect.Left + navigatorWidth;
				this.horizontalScrollBar.Bounds = new Rectangle(x, rect.Bottom - horizontalHeight, Math.Max(0, rect.Width - verticalWidth - navigatorWidth), horizontalHeight);
			}
			if (navigator && this.recordNavigatorControl.IsHandleCreated)
			{
				int x = this.IsRightToLeft() ? rect.Right - navigatorWidth : rect.Left;
				this.recordNavigatorControl.Location = new Point(x, rect.Bottom - horizontalHeight);
			}
			if (this.recordNavigatorControl != null)
				this.recordNavigatorControl.Visible = navigator;
			this.verticalScrollBar.Visible = vertical;
			this.horizontalScrollBar.Visible = horizontal;
			this.verticalScrollBarShown = vertical;
			rect.Width = Math.Max(0, rect.Width - verticalWidth);
			rect.Height = Math.Max(0, rect.Height - horizontalHeight);
			if (vertical && this.IsRightToLeft())
				rect.X += verticalWidth;
			if (rect != this.clientArea)
			{
				this.clientArea = rect;
				this.OnClientResize();
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.AdjustLayout();
		}

		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			this.AdjustLayout();
		}

		// The wheel scrolls the vertical scroll bar, when it shows, by the system's lines a notch: each line is one step
		// of its down (4) or up (0) arrow, handed on as a scroll of the bar.
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.verticalScrollBar.Visible)
			{
				int lines = e.Delta / SystemInformation.MouseWheelScrollDelta * SystemInformation.MouseWheelScrollLines;
				for (int line = 0; line < Math.Abs(lines); line++)
					this.verticalScrollBar.DoScroll(lines < 0 ? 4 : 0);
			}
			base.OnMouseWheel(e);
		}

		// Runs when the client area changes.
		protected virtual void OnClientResize()
		{
		}

		// A scroll bar's scroll: first OnScrollBarScrollEvent, which may change the new value, then the value
		// is set and OnScrollBarScroll runs with 0 (vertical), 1 (vertical thumb track), 2 (horizontal) or 3
		// (horizontal thumb track).
		private void OnVerticalScrollBarScroll(object sender, ScrollEventArgs e)
		{
			this.OnScrollBarScrollEvent(e);
			this.verticalScrollBar.Value = e.NewValue;
			this.OnScrollBarScroll(e.Type == ScrollEventType.ThumbTrack ? 1 : 0);
		}

		private void OnHorizontalScrollBarScroll(object sender, ScrollEventArgs e)
		{
			this.OnScrollBarScrollEvent(e);
			this.horizontalScrollBar.Value = e.NewValue;
			this.OnScrollBarScroll(e.Type == ScrollEventType.ThumbTrack ? 3 : 2);
		}

		protected internal virtual void OnScrollBarScrollEvent(ScrollEventArgs e)
		{
		}

		protected internal virtual void OnScrollBarScroll(int scrollCode)
		{
		}

		// The record navigator the derived control hands in (SetRecordNavigator), shown while RecordNavigator is
		// set; its buttons and position box hand their actions on to the control.
		internal RecordNavigator recordNavigatorControl;
		private bool recordNavigator;

		[Category("Behavior"), DefaultValue(false), Description("Indicates whether the record navigator should be shown.")]
		public bool RecordNavigator
		{
			get { return this.recordNavigator; }
			set
			{
				if (this.recordNavigator != value)
				{
					this.recordNavigator = value;
					this.AdjustLayout();
					this.Invalidate();
				}
			}
		}

		internal void SetRecordNavigator(RecordNavigator navigator)
		{
			this.recordNavigatorControl = navigator;
			navigator.TabStop = false;
			navigator.Visible = false;
			navigator.Click += new NavigatorButtonEventHandler(this.OnNavigatorClick);
			navigator.MoveToRow += new EventHandler(this.OnNavigatorMoveToRow);
			navigator.Resize += new EventHandler(this.OnNavigatorSizeChanged);
			navigator.HandleCreated += new EventHandler(this.OnNavigatorSizeChanged);
			navigator.LocationChanged += new EventHandler(this.OnNavigatorSizeChanged);
			this.Controls.Add(navigator);
			this.AdjustLayout();
		}

		private void OnNavigatorClick(object sender, NavigatorButtonEventArgs e)
		{
			this.OnNavigatorButtonClick((int)e.Button);
		}

		private void OnNavigatorMoveToRow(object sender, EventArgs e)
		{
			this.OnNavigatorMoveToRow(this.recordNavigatorControl.Item);
		}

		// The navigator sizes itself once it has a handle and whenever its texts, count or buttons change; it is placed
		// once it has a handle, and again when its window is moved from that place (as the window made for it arrives).
		private void OnNavigatorSizeChanged(object sender, EventArgs e)
		{
			this.AdjustLayout();
		}

		protected internal virtual void OnNavigatorButtonClick(int button)
		{
		}

		protected internal virtual void OnNavigatorMoveToRow(int row)
		{
		}

		private bool useCompatibleTextRendering;
		private BorderStyle borderStyle = BorderStyle.SunkenLight3D;

		[DefaultValue(BorderStyle.SunkenLight3D), Description("Represents the border style for the control."), Category("Appearance")]
		public BorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(BorderStyle), value))
					throw new InvalidEnumArgumentException();
				if (this.borderStyle != value)
				{
					this.borderStyle = value;
					this.AdjustLayout();
					this.Invalidate();
				}
			}
		}

		// Whether text is drawn with GDI+ (Graphics.DrawString) instead of GDI (TextRenderer).
		[DefaultValue(false), Category("Behavior")]
		public bool UseCompatibleTextRendering
		{
			get { return this.useCompatibleTextRendering; }
			set
			{
				if (this.useCompatibleTextRendering != value)
				{
					this.useCompatibleTextRendering = value;
					this.OnUseCompatibleTextRenderingChanged();
				}
			}
		}

		private Color flatBorderColor = SystemColors.WindowFrame;
		private ScrollBars scrollBars = ScrollBars.Automatic;
		private int scrollBarWidth = -1;

		// The color of a flat border.
		[Category("Appearance")]
		public Color FlatBorderColor
		{
			get { return this.flatBorderColor; }
			set
			{
				if (this.flatBorderColor != value)
				{
					this.flatBorderColor = value;
					this.Invalidate();
				}
			}
		}

		public bool ShouldSerializeFlatBorderColor()
		{
			return this.flatBorderColor != SystemColors.WindowFrame;
		}

		public void ResetFlatBorderColor()
		{
			this.FlatBorderColor = SystemColors.WindowFrame;
		}

		// Which scroll bars the control shows.
		[DefaultValue(ScrollBars.Automatic), Category("Behavior")]
		public ScrollBars ScrollBars
		{
			get { return this.scrollBars; }
			set
			{
				if (this.scrollBars != value)
				{
					this.scrollBars = value;
					this.AdjustLayout();
					this.Invalidate();
				}
			}
		}

		// The width of the vertical scroll bar and the height of the horizontal one; the system's by default.
		[Category("Appearance")]
		public int ScrollBarWidth
		{
			get { return this.scrollBarWidth < 0 ? SystemInformation.VerticalScrollBarWidth : this.scrollBarWidth; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				if (this.scrollBarWidth != value)
				{
					this.scrollBarWidth = value;
					this.AdjustLayout();
					this.Invalidate();
				}
			}
		}

		public bool ShouldSerializeScrollBarWidth()
		{
			return this.scrollBarWidth >= 0;
		}

		public void ResetScrollBarWidth()
		{
			this.scrollBarWidth = -1;
			this.AdjustLayout();
			this.Invalidate();
		}

		private ThemedArea themedAreas = ThemedArea.All;

		[DefaultValue(ThemedArea.All)]
		[Description("Indicates which areas of the GridEX control should be drawn using Microsoft Windows XP Visual Styles.")]
		[TypeConverter(typeof(Janus.Windows.GridEX.Design.FlagsEnumConverter))]
		[Editor(typeof(Janus.Windows.GridEX.Design.FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ThemedArea ThemedAreas
		{
			get { return this.themedAreas; }
			set
			{
				if (this.themedAreas != value)
				{
					this.themedAreas = value;
					this.OnThemedAreasChanged();
					this.OnVisualStyleAreaChanged();
					this.Invalidate(true);
				}
			}
		}

		// Runs after ThemedAreas changes.
		protected virtual void OnThemedAreasChanged()
		{
			this.Invalidate(true);
		}

		// Runs after the areas drawn with a visual style change.
		protected virtual void OnVisualStyleAreaChanged()
		{
			this.Invalidate();
		}

		// The image list of the control's items; the base control has none.
		protected virtual ImageList GetControlImageList()
		{
			return null;
		}

		protected virtual void OnUseCompatibleTextRenderingChanged()
		{
			this.Invalidate();
		}
	}
}
