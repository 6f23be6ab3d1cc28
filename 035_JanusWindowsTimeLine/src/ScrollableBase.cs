using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Janus.Windows.TimeLine.Design;
using Janus.Windows;
using Janus.Windows.Common;

namespace Janus.Windows.TimeLine
{
	#region Scrollable

	/// <summary>
	/// Represents the base control for all the controls that have scrollable content
	/// </summary>
	[ToolboxItem(false),EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ScrollableBase : Control, ISupportVisualStyles, IVisualStyleManagerListener
	{
		#region Fields

		private ScrollingBar verticalScrollingBar;
		internal System.Windows.Forms.Panel panel;
		private ScrollingBar horizontalScrollingBar;
		private int headerHeight;
		private Rectangle area;
		private bool horizontalScrollbarVisible;
		private bool verticalScrollbarVisible;
		internal int borderSize;
		private int flatBorderSize;
		internal TimeLineVisualStyleAreas themedAreasStyle;
		private OfficeScrollBarStyle officeScrollBarStyle;
		private OfficeColorScheme officeColorScheme;
		private Color officeCustomColor;
		private VisualStyleManager visualStyleManager;
		private string colorScheme;
		private JanusColorScheme colorSchemeText;
		private bool allowVerticalScrollbar;
		private bool allowHorizontalScrollbar;
		private VerticalScrollBar verticalScrollBar;
		private HorizontalScrollBar horizontalScrollBar;
		internal ScrollBarStyle scrollbarStyle;
		internal bool scrollingInsideVerticalScrollbar;
		internal bool validateHorizontalScroll = true;
		internal int horizontalScrollStartValue = -1;
		private BorderStyle borderStyle = Janus.Windows.TimeLine.BorderStyle.SunkenLight3D;
		private VisualStyle visualStyle = Janus.Windows.TimeLine.VisualStyle.Standard;
		private ScrollBars scrollBars = ScrollBars.Automatic;
		private Color flatBorderColor = Color.Empty;
		private MouseWheelBehavior mouseWheelBehavior = Janus.Windows.TimeLine.MouseWheelBehavior.Automatic;

		#endregion

		#region Constructor

		/// <summary>
		/// Create a new instance of the ScrollableBase class.
		/// </summary>
		public ScrollableBase()
		{
			// Set some defaults that are important for us.
			this.SetDefaultProPerties();
			// Create the scroll bars and their container.
			this.InitBorderStyle();

			// Sets the control styles.
			this.SetStyle(
				ControlStyles.UserPaint
				| ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.Selectable, true);

			this.themedAreasStyle = new TimeLineVisualStyleAreas(this);
			this.AdjustLayout();
		}

		#endregion

		#region ISupportVisualStyles Interface

		string ISupportVisualStyles.ColorScheme
		{
			get
			{
				return this.ColorScheme;
			}
			set
			{
				this.ColorScheme = value;
			}
		}

		VisualStyleManager ISupportVisualStyles.VisualStyleManager
		{
			get
			{
				return this.VisualStyleManager;
			}
			set
			{
				this.VisualStyleManager = value;
			}
		}
		#endregion

		#region IVisualStyleManagerListener Interface

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			this.OnColorSchemeChanged();
		}

		#endregion

		#region Protected

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			if (visualStyleManager != null)
			{
				visualStyleManager.ColorSchemeChanged -= this.OnStyleManager_ColorSchemeChanged;
				visualStyleManager = null;
			}
			VisualStyleManager.RemoveListener(this);
			base.Dispose(disposing);
		}
		#endregion

		#region Methods

		internal Rectangle BaseClientRectangle
		{
			get { return base.ClientRectangle; }
		}

		private void SetDefaultProPerties()
		{
			this.BackColor = SystemColors.Window;
		}

		internal void UpdateScrollBarStyle()
		{
			this.panel.BackColor = this.scrollbarStyle.ControlColor;
			Invalidate(true);
		}

		private void InitBorderStyle()
		{
			this.scrollbarStyle = new ScrollBarStyle(this);
			
			this.verticalScrollingBar = new ScrollingBar(ScrollBarType.Vertical);
			this.verticalScrollingBar.DefaultStyle = this.scrollbarStyle;
			this.horizontalScrollingBar = new ScrollingBar(ScrollBarType.Horizontal);
			this.horizontalScrollingBar.DefaultStyle = this.scrollbarStyle;
			this.horizontalScrollingBar.AlwaysDoFindNext = true;
			this.panel = new System.Windows.Forms.Panel();

			this.verticalScrollingBar.Visible = false;
			this.verticalScrollingBar.TabStop = false;
			this.verticalScrollingBar.Scroll += new ScrollEventHandler(this.verticalScroll_Scroll);
			this.verticalScrollingBar.ValueChanged += new EventHandler(this.verticalScroll_ValueChanged);

			this.horizontalScrollingBar.TabStop = false;
			this.horizontalScrollingBar.BeginScroll += new EventHandler(this.horizontalScroll_BeginScroll);
			this.horizontalScrollingBar.Scroll += new ScrollEventHandler(this.horizontalScroll_Scroll);
			this.horizontalScrollingBar.ValueChanged += new EventHandler(this.horizontalScroll_ValueChanged);
			this.horizontalScrollingBar.ScrollFindPrevious += new EventHandler(this.horizontalScroll_ScrollFindPrevious);
			this.horizontalScrollingBar.ScrollFindNext += new EventHandler(this.horizontalScroll_ScrollFindNext);

			this.panel.TabStop = false;
			this.panel.Resize += new EventHandler(this.panel_Resize);
			this.horizontalScrollingBar.VisibleChanged += new EventHandler(this.scrollBarVisibleChanged);
			this.verticalScrollingBar.VisibleChanged += new EventHandler(this.scrollBarVisibleChanged);

			this.panel.BackColor = SystemColors.Control;
			this.panel.Visible = false;

			this.BackColor = SystemColors.Window;

			this.Controls.Add(this.panel);
			this.panel.Controls.Add(this.horizontalScrollingBar);
			this.Controls.Add(this.verticalScrollingBar);

			VisualStyleManager.AddListener(this);
		}
		#region UI RightToLeft methods

		private bool IsRightToLeft()
		{
			return this.RightToLeft == RightToLeft.Yes;
		}

		private void panel_Resize(object sender, System.EventArgs e)
		{
			this.AdjustsScrollingPanel();
		}

		private void AdjustsScrollingPanel()
		{
			if (this.IsRightToLeft() && this.verticalScrollbarVisible)
				this.horizontalScrollingBar.Location = new Point(this.panel.ClientRectangle.Left + VScrollWidth, this.panel.ClientRectangle.Top);
			else
				this.horizontalScrollingBar.Location = new Point(this.panel.ClientRectangle.X, this.panel.ClientRectangle.Top);

			if (this.verticalScrollbarVisible)
				this.horizontalScrollingBar.Size = new Size(this.panel.ClientRectangle.Width - VScrollWidth, this.panel.ClientRectangle.Height);
			else
				this.horizontalScrollingBar.Size = this.panel.ClientRectangle.Size;
		}

		#endregion

		#region ScrollingBar methods / events

		/// <summary>
		/// Handles the ValueChanged event for the vertical scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void verticalScroll_ValueChanged(object sender, EventArgs e)
		{
			this.OnScrollBarScroll(0);
		}

		///<summary>
		///Executes when the vertical scroll bar is moved.
		///</summary>
		protected internal virtual void OnVerticalScroll(ScrollEventType eventType)
		{
		}

		///<summary>
		///Executes when the horizontal scroll bar is moved.
		///</summary>
		protected internal virtual void OnHorizontalScroll(ScrollEventType eventType)
		{		
		}

		///<summary>
		///Executes when NextButton is clicked.
		///</summary>
		protected internal virtual void OnScrollFindNext(System.EventArgs e)
		{
		}

		///<summary>
		///Executes when PrevButton is clicked.
		///</summary>
		protected internal virtual void OnScrollFindPrevious(System.EventArgs e)
		{
		}

		/// <summary>
		/// Handles the Scroll event for the vertical scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void verticalScroll_Scroll(object sender, ScrollEventArgs e)
		{
			if (e.Type == ScrollEventType.ThumbTrack)
				this.OnScrollBarScroll(1);

			this.OnVerticalScroll(e.Type);
		}

		/// <summary>
		/// Stores the value of the horizontal scrollbar when it starts scrolling.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		internal void horizontalScroll_BeginScroll(object sender, EventArgs e)
		{
			this.horizontalScrollStartValue = this.horizontalScrollingBar.Value;
		}

		/// <summary>
		/// Handles the ValueChanged event for the horizontal scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void horizontalScroll_ValueChanged(object sender, EventArgs e)
		{
			this.OnScrollBarScroll(7);
		}

		/// <summary>
		/// Handles the Scroll event for the horizontal scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void horizontalScroll_Scroll(object sender, ScrollEventArgs e)
		{
			if (e.Type == ScrollEventType.ThumbTrack)
				this.OnScrollBarScroll(8);

			this.OnHorizontalScroll(e.Type);
		}

		private void scrollBarVisibleChanged(object sender, EventArgs e)
		{
			this.Invalidate(true);
		}

		/// <summary>
		/// Handles the Next Tab click event for the horizontal scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void horizontalScroll_ScrollFindNext(object sender, EventArgs e)
		{
			OnScrollFindNext(e);
		}

		/// <summary>
		/// Handles the Previous Tab click event for the horizontal scrollbar.
		/// </summary>
		/// <param name="sender">the event sender.</param>
		/// <param name="e">The event args.</param>
		protected void horizontalScroll_ScrollFindPrevious(object sender, EventArgs e)
		{
			OnScrollFindPrevious(e);
		}

		#endregion

		#region Common properties

		/// <summary>
		/// Gets or sets the border style.
		/// </summary>
		[
		DefaultValue(BorderStyle.SunkenLight3D),
		Category("Appearance"),
		Description("Gets or sets the TimeLine's border style")
		]
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				if (!Enum.IsDefined(typeof(BorderStyle), value)) throw new InvalidEnumArgumentException();
				if (borderStyle != value)
				{
					borderStyle = value;
					this.AdjustLayout();
					Invalidate(true);
				}
			}
		}

		///<summary>
		///Gets or sets the client size in logical units.
		///</summary>
		///<returns>The size object that represents the size of the client area of the window.</returns>
		public new Size ClientSize
		{
			get
			{
				return ClientRectangle.Size;
			}
			set
			{
				this.CalculateBorderSize();
				var size = new Size(value.Width + borderSize * 2, value.Height + borderSize * 2);
				if (horizontalScrollbarVisible)
					size.Height +=  panel.Height;
				if (verticalScrollbarVisible)
					size.Width +=  verticalScrollingBar.Width;
				base.ClientSize = size;
			}
		}

		internal Size GetSizeFromClientSize(Size size)
		{
			this.CalculateBorderSize();
			size.Width += borderSize * 2;
			size.Height += borderSize * 2;
			if (horizontalScrollbarVisible)
				size.Height +=  panel.Height;
			if (verticalScrollbarVisible)
				size.Width +=  verticalScrollingBar.Width;
			return size;
		}

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		/// <param name="e">EventArgs that contains event data.</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.AdjustLayout();
		}

		/// <summary>
		/// Calculates the border size and related values.
		/// </summary>
		private void CalculateBorderSize()
		{

			if (this.IsOffice2010Version() || (this.ThemedAreas & ThemedArea.Border) != ThemedArea.None && VisualStyleHelper.IsThemeActive(this.IsCurrentVersion()))
			{
				if (this.borderStyle != Janus.Windows.TimeLine.BorderStyle.None)
				{
					VisualStyle visualStyle = this.VisualStyleAreas.ControlBorderStyle;
					if (visualStyle == VisualStyle.Default)
						visualStyle = this.VisualStyle;
					if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
						this.borderSize = 1;
					else
						this.borderSize = 2;
					return;
				}
			}

			// all other cases.
			switch (this.EffectiveBorderStyle)
			{
				case Janus.Windows.TimeLine.BorderStyle.Flat:
				case Janus.Windows.TimeLine.BorderStyle.RaisedLight3D:
				case Janus.Windows.TimeLine.BorderStyle.SunkenLight3D:
					this.borderSize = 1;
					return;
				case Janus.Windows.TimeLine.BorderStyle.Raised:
				case Janus.Windows.TimeLine.BorderStyle.Sunken:
					this.borderSize = 2;
					return;
				default:
					this.borderSize = 0;
					return;
			}
		}

		/// <summary>
		/// Paints the border of the control.
		/// </summary>
		internal void PaintBorder(System.Drawing.Graphics dc, System.Drawing.Rectangle rect, JanusColorScheme borderColors, Janus.Windows.TimeLine.BorderStyle borderStyle)
		{			
			if (borderStyle == Janus.Windows.TimeLine.BorderStyle.None)
				return;

			if (this.IsOffice2010Version() || ((this.ThemedAreas & ThemedArea.Border) != ThemedArea.None))
			{
				if (borderColors != null)
				{
					VisualStyle visualStyle = this.VisualStyleAreas.ControlBorderStyle;
					if (visualStyle == VisualStyle.Default)
						visualStyle = this.VisualStyle;

					if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
					{
						Pen pen = new Pen(borderColors.ControlDarkColor);
						// border.
						rect = TimeLineHelper.DrawBorder(dc, pen, rect);
						pen.Dispose(); pen = null;
					}
					else
					{
						// frame border
						using (Pen framePen = new Pen(borderColors.ControlDarkColor))
							rect = TimeLineHelper.DrawBorder(dc, framePen, rect);
						// 3d border
						TimeLineHelper.DrawBorder(dc, System.Drawing.SystemPens.ControlLightLight, rect);
					}
					
					return;
				}
			}

			// paint with default
			TimeLineHelper.DrawBorder(dc, this.scrollbarStyle, rect, borderStyle);
		}

		/// <summary>
		/// Applies a changed visual style to the scroll bars and lays the control out again.
		/// </summary>
		internal void ApplyVisualStyleChange()
		{
			this.UpdateScrollBarStyle();
			this.AdjustLayout();
			this.Invalidate(true);
		}

		/// <summary>
		/// True when the control draws itself in the Office or VS2010 styles.
		/// </summary>
		internal bool UsesOfficeStyle()
		{
			VisualStyle style = this.VisualStyle;
			return style == VisualStyle.Office2007 || style == VisualStyle.Office2010 || style == VisualStyle.VS2010;
		}

		internal bool IsFreeStyling()
		{
			return this.UsesOfficeStyle();
		}

		/// <summary>
		/// The visual style the themed areas are drawn with.
		/// </summary>
		internal VisualStyle GetThemedVisualStyle()
		{
			return this.VisualStyle;
		}

		/// <summary>
		/// The rectangle the border is drawn on: the whole control.
		/// </summary>
		internal Rectangle GetBorderBounds()
		{
			return new Rectangle(0, 0, this.Width, this.Height);
		}

		/// <summary>
		/// The border style in force.
		/// </summary>
		internal Janus.Windows.TimeLine.BorderStyle GetBorderStyle()
		{
			return this.EffectiveBorderStyle;
		}

		// The colour scheme that the control's colours come from.
		internal JanusColorScheme ColorTable
		{
			get { return this.ColorSchemeText; }
		}

		// The colour the background is filled with.
		internal Color GetBackgroundColor()
		{
			return this.BackColor.IsEmpty ? SystemColors.Window : this.BackColor;
		}

		// Fills the area with the colour and draws the image over it when there is one.
		internal void PaintBackground(Graphics graphics, Rectangle bounds, Image image, Color color)
		{
			using (Brush brush = new SolidBrush(color))
				graphics.FillRectangle(brush, bounds);
			if (image != null)
				graphics.DrawImage(image, bounds);
		}

		internal void ShowHorizontalScrollBar(bool value)
		{
			this.AllowHorizontalScroll = value;
		}

		internal void ShowVerticalScrollBar(bool value)
		{
			this.AllowVerticalScroll = value;
		}

		internal void SetHorizontalScrollRange(int minimum, int maximum, int largeChange, int value)
		{
			this.InitHorizontalScroll(minimum, maximum, largeChange, value);
		}

		internal void SetVerticalScrollRange(int minimum, int maximum, int largeChange, int value)
		{
			this.InitVerticalScroll(minimum, maximum, largeChange, value);
		}

		internal int FlatBorderSize
		{
			get { return flatBorderSize; }
			set
			{
				if (flatBorderSize != value)
				{
					flatBorderSize = value;
					this.AdjustLayout();
				}	
			}
		}

		internal int ScrollBarSize
		{
			get
			{
				int res = SystemInformation.HorizontalScrollBarHeight;
				if (this.VisualStyle == VisualStyle.Office2010)
					res -= SystemInformation.HorizontalScrollBarHeight % 2;

				return res;
			}
		}

		internal int VScrollWidth
		{
			get
			{
				int res = SystemInformation.VerticalScrollBarWidth;
				if (this.VisualStyle == VisualStyle.Office2010)
					res -= SystemInformation.VerticalScrollBarWidth % 2;

				return res;
			}
		}

		internal void AdjustLayout()
		{
			if (panel == null)
				return;
			this.SuspendLayout();
			CalculateBorderSize();

			int defVertScrollWID = 0;
			int horzScrollHT = 0;
			int bottomScrollHT = 0;
			Rectangle rect = base.ClientRectangle;

			rect.Inflate(-this.borderSize, -this.borderSize);	//Margins

			switch (this.VerticalScrollBar)
			{
				case VerticalScrollBar.Automatic:
					this.verticalScrollbarVisible = this.allowVerticalScrollbar;
					break;
				case VerticalScrollBar.Never:
					this.verticalScrollbarVisible = false;
					break;
				default:
				case VerticalScrollBar.Always:
					this.verticalScrollbarVisible = true;
					break;
			}

			switch (this.HorizontalScrollBar)
			{
				case HorizontalScrollBar.Automatic:
					this.horizontalScrollbarVisible = this.allowHorizontalScrollbar;
					break;
				case HorizontalScrollBar.Never:
					this.horizontalScrollbarVisible = false;
					break;
				default:
				case HorizontalScrollBar.Always:
					this.horizontalScrollbarVisible = true;
					break;
			}

			this.verticalScrollingBar.Enabled = (!this.verticalScrollbarVisible || this.allowVerticalScrollbar);
			this.horizontalScrollingBar.Enabled = (!this.horizontalScrollbarVisible || this.allowHorizontalScrollbar);

			if (this.verticalScrollbarVisible)
			{
				// we have to include a vertical scrollbar.
				defVertScrollWID = this.VScrollWidth;
			}

			if (this.horizontalScrollbarVisible)
			{
				// measure the height of a horizontal scrollbar bar.
				bottomScrollHT = this.ScrollBarSize;
			}

			horzScrollHT = rect.Height - bottomScrollHT;

			if (IsRightToLeft())
				this.verticalScrollingBar.Location = rect.Location;
			else
				this.verticalScrollingBar.Location = new Point(rect.Right - defVertScrollWID, rect.Top);
			this.verticalScrollingBar.Size = new Size(defVertScrollWID, horzScrollHT);

			if (this.horizontalScrollbarVisible)
			{
				this.panel.Location = new Point(rect.Left, rect.Bottom - bottomScrollHT);
				this.panel.Size = new Size(rect.Width, bottomScrollHT);
			}
			this.panel.Visible = this.horizontalScrollbarVisible;
			
			if (this.horizontalScrollbarVisible)
			{
				rect.Height = rect.Height - this.ScrollBarSize;
			}

			if (this.scrollBars == ScrollBars.None)
			{
				this.horizontalScrollbarVisible = false;
			}
			else if (this.allowHorizontalScrollbar || this.HorizontalScrollBar == HorizontalScrollBar.Always)
			{
				this.horizontalScrollbarVisible = true;				
			}
			else
			{
				this.horizontalScrollbarVisible = false;
			}
			
			this.horizontalScrollingBar.Visible = this.horizontalScrollbarVisible;
			// we may need to lay out again to adjust size for the horizontal scrollbar not being there.
			this.panel_Resize(this.panel, new EventArgs());

			this.verticalScrollingBar.Visible = this.verticalScrollbarVisible;
			if (this.verticalScrollbarVisible)
			{
				if (IsRightToLeft())
				{
					rect.X = this.verticalScrollingBar.Bounds.Right;
					rect.Width = rect.Width - this.VScrollWidth;
				}
				else
					rect.Width = rect.Width - this.VScrollWidth;
			}

			this.ResumeLayout(true);
			if (!rect.Equals(area))
			{
				area = rect;
				this.OnClientResize();
			}
		}

		internal virtual void InvalidateAreasStyle(ThemedArea invalidArea)
		{
			if (invalidArea == ThemedArea.Border)
			{
				this.AdjustLayout();
			}
		}


		internal virtual void OnAreaStyleChanged(EventArgs e)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Indiciates the actual border style being used (tackes into account the VisualStyle).
		/// </summary>
		internal Janus.Windows.TimeLine.BorderStyle EffectiveBorderStyle
		{
			get
			{
				if (this.BorderStyle == Janus.Windows.TimeLine.BorderStyle.None)
					return this.BorderStyle;

				VisualStyle visualStyle = this.VisualStyleAreas.ControlBorderStyle;
				if (visualStyle == VisualStyle.Default)
					visualStyle = this.VisualStyle;

				if (TimeLineHelper.IsOfficeVisualStyle(visualStyle))
					return Janus.Windows.TimeLine.BorderStyle.Flat;
				else
					return this.BorderStyle;
			}
		}

		/// <summary>
		/// Gets the themed appearance setting for the control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Returns the TimeLineAreasStyle object used to specify the Style for the areas in the TimeLine control.")]
		[Category("Appearance")]
		public TimeLineVisualStyleAreas VisualStyleAreas
		{
			get { return this.themedAreasStyle; }
		}

		
		internal bool IsCurrentVersion()
		{
			switch (this.VisualStyle)
			{
				case VisualStyle.Office2003:
				case VisualStyle.VS2005:
				case VisualStyle.Office2007:
				case VisualStyle.Office2010:
				case VisualStyle.VS2010:
					return true;
				default:
					return false;
			}
		}

		internal bool IsOffice2010Version()
		{
			if (this.VisualStyle == VisualStyle.Office2010 ||
					this.VisualStyle == VisualStyle.Office2007 ||
					this.VisualStyle == VisualStyle.VS2010)
				return true;
			return false;
		}

		/// <summary>
		/// Gets or sets the <see cref="VisualStyle"/> that represents the user interface style for the control.
		/// </summary>
		[ Category("Appearance"), Description("Specifies the the appearance for the TimeLine control.")]
		public VisualStyle VisualStyle
		{
			get
			{
				if (this.ColorSchemeText != null)
				{
					switch (this.ColorSchemeText.VisualStyle)
					{
						case Janus.Windows.Common.VisualStyle.Standard:
							return VisualStyle.Standard;
						case Janus.Windows.Common.VisualStyle.VS2005:
							return VisualStyle.VS2005;
						case Janus.Windows.Common.VisualStyle.VS2010:
							return VisualStyle.VS2010;
						case Janus.Windows.Common.VisualStyle.Office2007:
							return VisualStyle.Office2007;
						case Janus.Windows.Common.VisualStyle.Office2010:
							return VisualStyle.Office2010;
						default:
							return VisualStyle.Office2003;
					}
				}
				return visualStyle;
			}
			set
			{
				if (!Enum.IsDefined(typeof(VisualStyle), value)) throw new InvalidEnumArgumentException();
				if (value == VisualStyle.Default) value = VisualStyle.Standard;
				if (visualStyle != value)
				{
					visualStyle = value;
					this.AdjustLayout();

					this.OnAreaStyleChanged(EventArgs.Empty);
					Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="OfficeScrollBarStyle"/> that represents the appearance of the scrollbar when the VisualStyle of the contorl is Office2010.
		/// </summary>
		[DefaultValue(OfficeScrollBarStyle.Dark)]
		[Description("Represents the style of the scrollbar when the VisualStyle of the control is Office2010")]
		public OfficeScrollBarStyle OfficeScrollBarStyle
		{
			get { return officeScrollBarStyle; }
			set
			{
				if (officeScrollBarStyle != value)
				{
					officeScrollBarStyle = value;
					this.AdjustLayout();
					OnAreaStyleChanged(EventArgs.Empty);
					Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gest a value indicating if the <see href="VisualStyle"/> property should be serialzied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVisualStyle()
		{
			return visualStyle != Janus.Windows.TimeLine.VisualStyle.Standard;
		}

		/// <summary>
		/// Resets the <see cref="VisualStyle"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisualStyle()
		{
			VisualStyle = VisualStyle.Standard;
		}


		/// <summary>
		/// Gets or sets the color scheme used for the Office2007 UI style.
		/// </summary>
		[Localizable(false)]
		[DefaultValue(OfficeColorScheme.Default)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007 or Office2010.")]
		public OfficeColorScheme OfficeColorScheme
		{
			get
			{
				if (colorSchemeText != null)
				{
					return TimeLineHelper.ToOfficeColorScheme(colorSchemeText.OfficeColorScheme);
				}
				return officeColorScheme;
			}
			set
			{
				if (!Enum.IsDefined(typeof(OfficeColorScheme), value))
					throw new InvalidEnumArgumentException();
				if (value != officeColorScheme)
				{
					officeColorScheme = value;
					this.OnColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom base color used if the <see cref="OfficeColorScheme"/> property is set to Custom.
		/// </summary>
		/// <remarks>
		/// Only this color is used to generate the color scheme used by the tabs.
		/// </remarks>
		[Description("Represents the base color used to paint the control when the OfficeColorScheme property is set to Custom.")]
		public Color OfficeCustomColor
		{
			get
			{
				if (this.ColorSchemeText != null)
				{
					return this.ColorSchemeText.OfficeCustomColor;
				}
				return officeCustomColor;
			}
			set
			{
				if (officeCustomColor != value)
				{
					officeCustomColor = value;
					this.OnColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the value for the "Office2007ColorScheme" property. Obsolete. This property was replaced by OfficeColorScheme
		/// </summary>
		[Localizable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Description("Specifies the color scheme used when VisualStyle of the control is Office2007.")]
		[Browsable(false)]
		[Obsolete("Office2007ColorScheme was replaced by OfficeColorScheme")]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get
			{
				return TimeLineHelper.ToOffice2007ColorScheme(this.OfficeColorScheme);
			}
			set
			{
				this.OfficeColorScheme = TimeLineHelper.ToOfficeColorScheme(value);
			}
		}

		/// <summary>
		/// Gest a value indicating if the <see href="Office2007ColorScheme"/> property should be serialzied.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOffice2007ColorScheme()
		{
			return false;
		}

		/// <summary>
		/// Resets the <see cref="Office2007ColorScheme"/> property to its default value.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007ColorScheme()
		{
			this.OfficeColorScheme = OfficeColorScheme.Default;
		}

		/// <summary>
		/// Gets or sets the base color used when the VisualStyle is Office2007 and the Office2007ColorScheme property is set to Custom.
		/// </summary>
		/// <remarks>
		/// Only this color is used to generate the color scheme used by the tabs.
		/// </remarks>
		[Description("Represents the base color used to paint the control when the Office2007ColorScheme property is set to Custom.")]
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Office2007CustomColor was replaced by OfficeCustomColor")]
		public Color Office2007CustomColor
		{
			get
			{
				return this.OfficeCustomColor;
			}
			set
			{
				this.OfficeCustomColor = value;
			}
		}

		/// <summary>
		/// Gest a value indicating if the <see href="Office2007CustomColor"/> property should be serialzied.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOffice2007CustomColor()
		{
			return false;
		}
		/// <summary>
		/// Resets the <see cref="Office2007CustomColor"/> property to its default value.
		/// </summary>
		[Obsolete]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOffice2007CustomColor()
		{
			this.ResetOfficeCustomColor();
		}

		/// <summary>
		/// Gest a value indicating if the <see href="OfficeCustomColor"/> property should be serialzied.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeOfficeCustomColor()
		{
			return !this.officeCustomColor.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="OfficeCustomColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetOfficeCustomColor()
		{
			this.OfficeCustomColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets a value indicating the <see cref="VisualStyleManager"/> used to define the appearance for the control.
		/// </summary>
		[Description("Represents the VisualStyleManager that defines the appearance of the control.")]
		[Category("Appearance")]
		[DefaultValue(null)]
		public VisualStyleManager VisualStyleManager
		{
			get
			{
				return visualStyleManager;
			}
			set
			{
				if (visualStyleManager != value)
				{
					if (visualStyleManager != null)
					{
						visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(OnStyleManager_ColorSchemeChanged);
					}
					visualStyleManager = value;
					if (visualStyleManager != null)
					{
						visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(OnStyleManager_ColorSchemeChanged);
					}
					this.OnColorSchemeChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color scheme ("regular") used to render the control.
		/// </summary>
		/// <remarks>
		/// A "regular" color scheme deals almost exclusively with color properties non having to do with Active or Pressed state.
		/// </remarks>
		[DefaultValue(null)]
		[TypeConverter(typeof(Janus.Windows.Common.Design.ColorSchemeConverter))]
		[Editor(typeof(Janus.Windows.Common.Design.ColorSchemeEditor), typeof(UITypeEditor))]
		[Category("Appearance"), Description("Indicates the name of the ColorScheme in the VisualStyleManager that defines the appearance of the control.")]
		public string ColorScheme
		{
			get
			{
				return colorScheme;
			}
			set
			{
				if (colorScheme != value)
				{
					colorScheme = value;
					this.OnColorSchemeChanged();
				}
			}
		}

		internal JanusColorScheme ColorSchemeText
		{
			get
			{
				return this.colorSchemeText;
			}
		}

		internal void SetColorSchemeText(JanusColorScheme text)
		{
			this.colorSchemeText = text;
		}

		private void OnColorSchemeChanged()
		{
			this.SetColorSchemeText(this.ColorSchemeTextGet);
			this.AdjustLayout();
			this.ScrollBarStyle.SetColorScheme(this.ColorSchemeText);
			this.OnAreaStyleChanged(EventArgs.Empty);
			Invalidate(true);
		}

		internal JanusColorScheme ColorSchemeTextGet
		{
			get
			{
				if (visualStyleManager != null)
					return visualStyleManager.ColorSchemes[colorScheme];
				return null;
			}
		}

		private void OnStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if ((e.ColorScheme == null) || (e.ColorScheme == ColorSchemeTextGet))
			{
				this.OnColorSchemeChanged();
			}
		}

		/// <summary>
		/// Gets a <see cref="Rectangle"/> that specifies the client rectangle of the control.
		/// </summary>
		public new Rectangle ClientRectangle
		{
			get
			{
				return area;
			}
		}

		/// <summary>
		/// Gets or sets whether the control should display in right-to-left mode.
		/// </summary>
		public override RightToLeft RightToLeft
		{
			get
			{
				return base.RightToLeft;
			}
			set
			{
				base.RightToLeft = value;
				this.AdjustLayout();
			}
		}
		#region Client area methods

		/// <summary>
		/// Executes when the client area of the <see cref="ScrollableBase"/> changes.
		/// </summary>
		protected virtual void OnClientResize() { }

		/// <summary>
		/// Gets or sets a value indicating whether the TimeLine control displays a vertical scrollbar
		/// </summary>
		internal bool AllowVerticalScroll
		{
			get
			{
				return this.allowVerticalScrollbar;
			}
			set
			{
				if (this.allowVerticalScrollbar != value)
				{
					this.allowVerticalScrollbar = value;
					this.AdjustLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the TimeLine control displays a horizontal scrollbar
		/// </summary>
		internal bool AllowHorizontalScroll
		{
			get
			{
				return this.allowHorizontalScrollbar;
			}
			set
			{
				if (this.allowHorizontalScrollbar == value)
					return;

				this.allowHorizontalScrollbar = value;
				AdjustLayout();
				OnClientResize();
			}
		}

		///<summary>
		///Initializes the range, small change and value of the horizontal scroll bar.
		///</summary>
		internal void InitHorizontalScroll(int minV, int maxV, int smallChange, int value)
		{
			InitHorizontalScroll(minV, maxV, smallChange, value, true);
		}

		///<summary>
		///Initializes the range, small change and value of the horizontal scroll bar.
		///</summary>
		internal void InitHorizontalScroll(int minV, int maxV, int smallChange, int value, bool validate)
		{
			try
			{
				this.validateHorizontalScroll = validate;
				this.HorizontalScrollingBar.UseKeyDown = validate;
				this.horizontalScrollingBar.Min = minV;
				this.horizontalScrollingBar.Max = maxV;
				if (smallChange > 0)
					this.horizontalScrollingBar.SmallChange = smallChange;
				this.horizontalScrollingBar.Value = value;
			}
			catch
			{
			}
		}

		internal ScrollingBar HorizontalScrollingBar {
			get { return this.horizontalScrollingBar; }
		}

		///<summary>
		///Initializes the range, small change and value of the vertical scroll bar.
		///</summary>
		internal void InitVerticalScroll(int minV, int maxV, int smallChange, int value)
		{
			try
			{
				this.verticalScrollingBar.Min = minV;
				this.verticalScrollingBar.Max = maxV;
				if (smallChange > 0)
					this.verticalScrollingBar.SmallChange = smallChange;
				else
					this.verticalScrollingBar.SmallChange = 1;//to make sure no divid by zero
				this.verticalScrollingBar.Value = value;
			}
			catch
			{
			}
		}

		internal ScrollingBar VerticalScrollingBar {
			get { return this.verticalScrollingBar; }
		}

		///<summary>
		///Height of the header band at the top of the client area, which the derived control sets
		///from its own header layout.
		///</summary>
		internal int GetHeaderHeight()
		{
			return this.headerHeight;
		}

		internal void SetHeaderHeight(int value)
		{
			this.headerHeight = value;
		}

		#endregion
		#region Scrollbar Properties

		ScrollBars ScrollBars
		{
			get { return this.scrollBars; }
			set
			{
				if (this.scrollBars == value)
					return;

				this.scrollBars = value;
				this.AdjustLayout();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the scroll bar will be visible.
		/// </summary>
		[Category("Behavior")]
		[Description("Specifies when the vertical scroll bar will be visible.")]
		[DefaultValue(VerticalScrollBar.Automatic)]
		public VerticalScrollBar VerticalScrollBar
		{
			get { return this.verticalScrollBar; }
			set
			{
				if (!Enum.IsDefined(typeof(VerticalScrollBar), value)) throw new InvalidEnumArgumentException();
				if (this.verticalScrollBar == value)
					return;

				this.verticalScrollBar = value;
				switch (this.verticalScrollBar)
				{
					case VerticalScrollBar.Always: this.ScrollBars = ScrollBars.Vertical; break;
					case VerticalScrollBar.Automatic: this.ScrollBars = ScrollBars.Automatic; break;
					case VerticalScrollBar.Never: this.ScrollBars = ScrollBars.Automatic; break;
				}

				this.AdjustLayout();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the horizontal scroll bar will be visible.
		/// </summary>
		[DefaultValue(HorizontalScrollBar.Automatic)]
		[Description("Specifies when the horizontal scroll bar will be visible.")]
		[Category("Behavior")]
		public HorizontalScrollBar HorizontalScrollBar
		{
			get { return this.horizontalScrollBar; }
			set
			{
				if (!Enum.IsDefined(typeof(HorizontalScrollBar), value)) throw new InvalidEnumArgumentException();
				if (this.horizontalScrollBar == value)
					return;

				this.horizontalScrollBar = value;

				this.AdjustLayout();
			}
		}

		/// <summary>
		/// Executes when the end-user scrolls.
		/// </summary>
		/// <param name="ScrollCode">ScrollCode is an integer value that represents the scroll type.</param>
		protected virtual void OnScrollBarScroll(int ScrollCode) { }
		#endregion

		#region ScrollBarStyle Properties
		/// <summary>
		/// Gets the style of the scroll bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance"), Description("Representes the style used to draw the vertical scroll bar.")]
		public ScrollBarStyle ScrollBarStyle
		{
			get { return this.scrollbarStyle; }
		}

		/// <summary>
		/// Gets a value indicating whether the ScrollBarStyle property should be persisted.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeScrollBarStyle()
		{
			return this.scrollbarStyle.ShouldSerialize();
		}

		/// <summary>
		/// Resets the ScrollBarStyle property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetScrollBarStyle()
		{
			if (this.scrollbarStyle.ShouldSerialize())
				this.SetScrollBarStyle(new ScrollBarStyle(this));
		}

		internal void SetScrollBarStyle(ScrollBarStyle style)
		{
			this.scrollbarStyle = style;
			try
			{
				this.panel.BackColor = this.scrollbarStyle.ControlColor;
				this.verticalScrollingBar.DefaultStyle = style;
				this.horizontalScrollingBar.DefaultStyle = style;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Raises the Windows SystemColorsChanged event.
		/// </summary>
		/// <param name="e">EventArgs that contains event data.</param>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
		}
		#endregion

		#region Flat Border Properties

		/// <summary>
		/// Gets or sets the color of the flat border.
		/// </summary>
		[Description("The color of the border of the headers and the control when its border is Flat.")]
		[Category("Appearance")]
		public Color FlatBorderColor
		{
			get
			{
				if (flatBorderColor.IsEmpty)
				{
					if (this.ColorSchemeText != null)
						return this.ColorSchemeText.ControlDarkColor;
					else
						return System.Drawing.SystemColors.ControlDark;
				}
				else
					return flatBorderColor;
			}
			set
			{
				if (!flatBorderColor.Equals(value))
				{
					flatBorderColor = value;
					Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating if the <see cref="FlatBorderColor"/> property should be serialized.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFlatBorderColor()
		{
			return this.flatBorderColor.IsEmpty == false;
		}

		/// <summary>
		/// Resets the <see cref="FlatBorderColor"/> property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFlatBorderColor()
		{
			this.FlatBorderColor = Color.Empty;
		}

		#endregion

		#region MouseWheel Behavior

		/// <summary>
		/// Raises the <c>OnMouseWheel</c> event.
		/// </summary>
		/// <param name="e">A <c>MouseEventArgs</c> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			ProcessMouseWheel(e.Delta);
		}

		/// <summary>
		/// Indiciates which ScrollBar will recive the action when the mouse wheel is rotating.
		/// </summary>
		[Description("Indicates which scroll bar will recive the action when the mouse wheel is rotated.")]
		[Category("Behavior")]
		[DefaultValue(MouseWheelBehavior.Automatic)]
		public MouseWheelBehavior MouseWheelBehavior
		{
			get { return mouseWheelBehavior; }
			set
			{
				mouseWheelBehavior = value;
			}
		}

		internal void ProcessMouseWheel(int delta)
		{
			if (delta < 0)
			{
				if ((this.MouseWheelBehavior != MouseWheelBehavior.Horizontal) && this.AllowVerticalScroll)
				{
					this.VerticalScrollingBar.Value = this.VerticalScrollingBar.Value + this.VerticalScrollingBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
					scrollingInsideVerticalScrollbar = false;
				}
				else if (this.AllowHorizontalScroll && this.MouseWheelBehavior != MouseWheelBehavior.Vertical)
				{
					this.HorizontalScrollingBar.Value = this.HorizontalScrollingBar.Value + this.HorizontalScrollingBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
					scrollingInsideVerticalScrollbar = true;
				}
			}
			else if (delta > 0)
			{
				if ((this.MouseWheelBehavior != MouseWheelBehavior.Horizontal) && this.AllowVerticalScroll)
				{
					this.VerticalScrollingBar.Value = this.VerticalScrollingBar.Value - this.VerticalScrollingBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
					scrollingInsideVerticalScrollbar = false;
				}
				else if (this.AllowHorizontalScroll && this.MouseWheelBehavior != MouseWheelBehavior.Vertical)
				{
					this.HorizontalScrollingBar.Value = this.HorizontalScrollingBar.Value - this.HorizontalScrollingBar.SmallChange * System.Windows.Forms.SystemInformation.MouseWheelScrollLines;
					scrollingInsideVerticalScrollbar = true;
				}
			}
		}

		#endregion

		#region ThemedAreas
		private ThemedArea areaStyles = ThemedArea.All;

		/// <summary>
		/// Gets or sets which parts of the TimeLine are drawn using Windows XP visual styles.
		/// </summary>
		[Description("Specifies which parts of the TimeLine will be draw using Windows XP visual styles.")]
		[Category("Appearance")]
		[Editor(typeof(FlagsEnumEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(FlagsEnumConverter))]
		public ThemedArea ThemedAreas
		{
			get
			{
				if (this.ColorSchemeText != null)
				{
					if (this.ColorSchemeText.UseThemes)
						return ThemedArea.All;
					else
						return ThemedArea.None;
				}

				return areaStyles;
			}
			set
			{
				if (areaStyles != value)
				{
					areaStyles = value;
					this.AdjustLayout();
					Invalidate(true);
				}
			}
		}

		/// <summary>
		///  Indicates whether the property <see cref="ThemedAreas"/> should be serialized at run time.
		/// </summary>
		/// <returns>Returns false if it is the same as default.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeThemedAreas()
		{
			return areaStyles != ThemedArea.All;
		}

		/// <summary>
		/// Returns the default value of <see cref="ThemedAreas"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetThemedAreas()
		{
			this.ThemedAreas = ThemedArea.All;
		}

		#endregion

		#endregion

		#endregion
	}
	#endregion
}
