/*
 * Holds the display settings of a grid preview and paints its layout items with GDI+. The paired
 * accessors read and validate fields, and the three format styles are built once at construction
 * with this instance as their owner. Painting enters through d(), which sends each item to the
 * themed header painter, to DrawRowHeader, or to the general a() routine. a() draws borders or
 * grid lines, fills the background and then calls DrawContent for text, images and sort arrows.
 * Themed drawing depends on E() having created the theme painter, and B() releases it afterwards,
 * so these two calls must surround any painting pass.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Internal;
namespace Janus.Web.GridEX.Designer
{
	/// <summary>
	/// Settings are kept in private fields behind short-named getter and setter pairs, and most
	/// setters write only when the value actually changes.
	/// </summary>
	internal class GridEXPreview : BorderedScrollControl, Janus.Web.GridEX.Designer.Internal.IPreviewStyleOwner
	{
		/// <summary>
		/// Every constructor overwrites this, so it always refers to the most recently created
		/// instance.
		/// </summary>
		internal static GridEXPreview LastCreated = null;
		private GridEX gridEX;
		private Janus.Web.GridEX.Designer.Internal.IGridEXRow currentRow;
		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer dragBuffer;
		/// <summary>
		/// Starts at gb (-1) and is passed into every style resolution; nothing in this class
		/// changes it.
		/// </summary>
		private int formatState = GridEXPreview.gb;
		private AlphaMode alphaMode = AlphaMode.Opaque;
		/// <summary>
		/// When this or foreAlphaMode holds Inherit, GetBackAlphaMode and GetForeAlphaMode fall
		/// back to alphaMode.
		/// </summary>
		private AlphaMode backAlphaMode;
		private AlphaMode foreAlphaMode;
		private float opacity;
		private Color backColor = SystemColors.Window;
		private bool optionEnabled;
		/// <summary>
		/// The setters store Inherit as True, so after any set these two fields hold only True or
		/// False.
		/// </summary>
		private InheritableBoolean columnHeaders = InheritableBoolean.True;
		private InheritableBoolean tableHeaders = InheritableBoolean.True;
		private PaintGridEXFormatStyle headerFormatStyle;
		private int headerHeight = 18;
		private PaintGridEXFormatStyle tableHeaderFormatStyle;
		private View view;
		private GridEXTable rootTable;
		private PaintGridEXFormatStyle rowFormatStyle;
		private InheritableBoolean primarySetting = InheritableBoolean.False;
		private InheritableBoolean secondarySetting = InheritableBoolean.Default;
		/// <summary>
		/// Subtracted from the X of scrolling items in Table view by AdjustForScroll.
		/// </summary>
		private int horizontalScroll;
		private bool drawGridBorder = true;
		private Color gridLineColor = SystemColors.ControlDark;
		private GridLineStyle gridLineStyle = GridLineStyle.SmallDots;
		private int rowHeight = 16;
		/// <summary>
		/// Set together with themePainter by E() and cleared together with it by B(); the themed
		/// paths read the painter whenever this is true.
		/// </summary>
		private bool themed;
		private Janus.Web.GridEX.Designer.Internal.JanusGridEXUIRenderer themePainter;
		public static readonly int gb = -1;
		/// <summary>
		/// Builds the format styles before publishing the instance through LastCreated, so a reader of LastCreated
		/// never sees null styles.
		/// </summary>
		internal GridEXPreview()
		{
			this.Initialize();
			GridEXPreview.LastCreated = this;
		}
		/// <summary>
		/// Chains to the parameterless constructor, so the styles already exist when gridEX is
		/// assigned.
		/// </summary>
		internal GridEXPreview(GridEX gridex) : this()
		{
			this.gridEX = gridex;
		}
		/// <summary>
		/// Resolves Inherit against the grid-wide mode: with foreAlphaMode Inherit and alphaMode
		/// Opaque, the result is Opaque.
		/// </summary>
		private AlphaMode GetForeAlphaMode()
		{
			if (this.foreAlphaMode == AlphaMode.Inherit)
			{
				return this.alphaMode;
			}
			return this.foreAlphaMode;
		}
		public float b()
		{
			return this.opacity;
		}
		/// <summary>
		/// The range is inclusive: 0 and 1 are accepted, -0.1 or 1.5 throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void a(float value)
		{
			if ((double)value < 0.0 || (double)value > 1.0)
			{
				throw new ArgumentOutOfRangeException();
			}
			if (this.opacity != value)
			{
				this.opacity = value;
			}
		}
		public Color c()
		{
			return this.backColor;
		}
		/// <summary>
		/// Only Color.Empty is rejected, so unlike the grid line setter this accepts partly
		/// transparent colors.
		/// </summary>
		public void a(Color value)
		{
			if (value.IsEmpty)
			{
				throw new ArgumentException();
			}
			if (!this.backColor.Equals(value))
			{
				this.backColor = value;
			}
		}
		private Image GetBackgroundImage()
		{
			return null;
		}
		private AlphaMode GetBackAlphaMode()
		{
			if (this.backAlphaMode == AlphaMode.Inherit)
			{
				return this.alphaMode;
			}
			return this.backAlphaMode;
		}
		internal Size f()
		{
			return new Size(0, 0);
		}
		public bool g()
		{
			return this.optionEnabled;
		}
		public void a(bool value)
		{
			if (this.optionEnabled != value)
			{
				this.optionEnabled = value;
			}
		}
		public InheritableBoolean h()
		{
			return this.columnHeaders;
		}
		/// <summary>
		/// Undefined enum values throw; Inherit is turned into True, so h() never returns Inherit
		/// after a set.
		/// </summary>
		public void a(InheritableBoolean value)
		{
			if (!Enum.IsDefined(typeof(InheritableBoolean), value))
			{
				throw new InvalidEnumArgumentException();
			}
			if (value == InheritableBoolean.Default)
			{
				value = InheritableBoolean.True;
			}
			if (this.columnHeaders != value)
			{
				this.columnHeaders = value;
			}
		}
		public InheritableBoolean i()
		{
			return this.tableHeaders;
		}
		/// <summary>
		/// Same rules as the column header setter, but the field is assigned even when the value is
		/// unchanged.
		/// </summary>
		public void b(InheritableBoolean value)
		{
			if (!Enum.IsDefined(typeof(InheritableBoolean), value))
			{
				throw new InvalidEnumArgumentException();
			}
			if (value == InheritableBoolean.Default)
			{
				value = InheritableBoolean.True;
			}
			this.tableHeaders = value;
		}
		public PaintGridEXFormatStyle j()
		{
			return this.headerFormatStyle;
		}
		public int k()
		{
			return this.headerHeight;
		}
		public PaintGridEXFormatStyle l()
		{
			return this.tableHeaderFormatStyle;
		}
		public View m()
		{
			return this.view;
		}
		/// <summary>
		/// Treats every value except False as shown; Inherit would also count as shown.
		/// </summary>
		internal bool n()
		{
			InheritableBoolean inheritableBoolean = this.columnHeaders;
			if (inheritableBoolean == InheritableBoolean.False)
			{
				return false;
			}
			return true;
		}
		internal bool o()
		{
			InheritableBoolean inheritableBoolean = this.tableHeaders;
			if (inheritableBoolean == InheritableBoolean.False)
			{
				return false;
			}
			return true;
		}
		public GridEXTable p()
		{
			return this.rootTable;
		}
		public PaintGridEXFormatStyle q()
		{
			return this.rowFormatStyle;
		}
		public InheritableBoolean r()
		{
			return this.primarySetting;
		}
		/// <summary>
		/// Unlike the header setters, Inherit is stored as given, and s() then reads it as false.
		/// </summary>
		public void c(InheritableBoolean value)
		{
			if (!Enum.IsDefined(typeof(InheritableBoolean), value))
			{
				throw new InvalidEnumArgumentException();
			}
			if (this.primarySetting != value)
			{
				this.primarySetting = value;
			}
		}
		/// <summary>
		/// Only an explicit True gives true; False and Inherit both give false.
		/// </summary>
		internal bool s()
		{
			InheritableBoolean inheritableBoolean = this.primarySetting;
			if (inheritableBoolean == InheritableBoolean.True)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Same rule as s(): Inherit, the field's default, reads as false.
		/// </summary>
		internal bool t()
		{
			if (this.secondarySetting == InheritableBoolean.True)
			{
				return true;
			}
			return false;
		}
		public InheritableBoolean u()
		{
			return this.secondarySetting;
		}
		public void d(InheritableBoolean value)
		{
			if (!Enum.IsDefined(typeof(InheritableBoolean), value))
			{
				throw new InvalidEnumArgumentException();
			}
			if (this.secondarySetting != value)
			{
				this.secondarySetting = value;
			}
		}
		public bool v()
		{
			return this.drawGridBorder;
		}
		public void b(bool value)
		{
			if (value != this.drawGridBorder)
			{
				this.drawGridBorder = value;
			}
		}
		public Color w()
		{
			return this.gridLineColor;
		}
		/// <summary>
		/// Only fully opaque colors pass: Color.FromArgb(128, 0, 0, 0) throws, while Color.Black is
		/// accepted.
		/// </summary>
		public void b(Color value)
		{
			if (value.A != 255)
			{
				throw new ArgumentException();
			}
			if (!this.gridLineColor.Equals(value))
			{
				this.gridLineColor = value;
			}
		}
		public GridLineStyle x()
		{
			return this.gridLineStyle;
		}
		public void a(GridLineStyle value)
		{
			if (!Enum.IsDefined(typeof(GridLineStyle), value))
			{
				throw new InvalidEnumArgumentException();
			}
			if (this.gridLineStyle != value)
			{
				this.gridLineStyle = value;
			}
		}
		public int y()
		{
			return this.rowHeight;
		}
		private void Initialize()
		{
			this.CreateFormatStyles();
		}
		/// <summary>
		/// Each style gets this instance as owner plus its predefined role; the resolvers later
		/// derive per-draw copies from these.
		/// </summary>
		private void CreateFormatStyles()
		{
			this.headerFormatStyle = new PaintGridEXFormatStyle(this, PredefinedStyle.HeaderFormatStyle);
			this.tableHeaderFormatStyle = new PaintGridEXFormatStyle(this, PredefinedStyle.TableHeaderFormatStyle);
			this.rowFormatStyle = new PaintGridEXFormatStyle(this, PredefinedStyle.RowFormatStyle);
		}
		/// <summary>
		/// Demand throws SecurityException when unmanaged code permission is not granted. In that
		/// case the plain FeedbackDrawer buffer is built instead of the TranslucentFeedbackDrawer one, so a caller always gets a
		/// buffer of the requested size.
		/// </summary>
		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer CreateDragBuffer(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, int width, int height)
		{
			SecurityPermission securityPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
			try
			{
				securityPermission.Demand();
				return this.CreateNativeDragBuffer(graphics, item, width, height);
			}
			catch (SecurityException)
			{
				return new Janus.Web.GridEX.Designer.Internal.FeedbackDrawer(graphics, item, width, height);
			}
		}
		private Janus.Web.GridEX.Designer.Internal.FeedbackDrawer CreateNativeDragBuffer(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, int width, int height)
		{
			return new Janus.Web.GridEX.Designer.Internal.TranslucentFeedbackDrawer(graphics, item, width, height);
		}
		/// <summary>
		/// Renders one item into an off-screen buffer that is anchored at the point (x, y). The
		/// temporary Graphics is needed only to create the buffer, so it is disposed right away.
		/// Update() flushes any pending repaint of the control before the buffer takes over. While
		/// dragBuffer is non-null, DrawSortArrow draws nothing, so the captured image has no sort
		/// arrow. Setting Capture keeps later mouse messages coming to this control.
		/// </summary>
		internal void a(Janus.Web.GridEX.Designer.Internal.LayoutItem item, int x, int y)
		{
			Rectangle bounds = item.RenderRectangle;
			PaintGridEXFormatStyle style = this.a(item.TableHeader);
			Graphics graphics = base.CreateGraphics();
			this.dragBuffer = this.CreateDragBuffer(graphics, item, bounds.Width, bounds.Height);
			graphics.Dispose();
			graphics = null;
			base.Update();
			this.dragBuffer.SetCanDrop(true);
			graphics = this.dragBuffer.GetGraphics();
			this.dragBuffer.cursorOffset = new Point(x, y);
			// Moves the item to the buffer origin: bounds (40, 20, 100, 18) become (0, 0, 100,
			// 18), which matches the buffer size.
			bounds.Offset(-bounds.X, -bounds.Y);
			// Theming is switched on just for this draw and released by B() right after it, so the
			// painter does not outlive the capture.
			this.E();
			// yc is false only while the buffer image is drawn and is set back to true afterwards;
			// the themed painters receive it as a state argument.
			item.yc = false;
			this.d(graphics, item, style, bounds);
			item.yc = true;
			this.B();
			// Releases the header style resolved at the start, as the other callers of
			// a(GridEXTable) also do.
			style.DisposeResources();
			base.Capture = true;
		}
		/// <summary>
		/// Releases the painter through aep() and drops the reference; a second call only clears
		/// themed again.
		/// </summary>
		internal void B()
		{
			if (this.themePainter != null)
			{
				this.themePainter.Dispose();
				this.themePainter = null;
			}
			this.themed = false;
		}
		private Image GetImage(int index)
		{
			return null;
		}
		internal ImageList C()
		{
			return null;
		}
		/// <summary>
		/// Derives a header style for the current formatState and the effective fore and back alpha
		/// modes; callers release the result with aeu() when they are done.
		/// </summary>
		internal PaintGridEXFormatStyle a(GridEXTable table)
		{
			PaintGridEXFormatStyle result = null;
			result = this.headerFormatStyle.ApplyDefaults(this.formatState, this.GetBackAlphaMode(), this.GetForeAlphaMode());
			return result;
		}
		internal PaintGridEXFormatStyle b(GridEXTable table)
		{
			PaintGridEXFormatStyle result = null;
			result = this.rowFormatStyle.ApplyDefaults(this.formatState, this.GetBackAlphaMode(), this.GetForeAlphaMode());
			return result;
		}
		/// <summary>
		/// Merges the table header style over the resolved header style. When the merge returns a
		/// different object, the intermediate header style is released here; when it returns the
		/// same object, that object is the result and must stay alive.
		/// </summary>
		internal PaintGridEXFormatStyle c(GridEXTable table)
		{
			PaintGridEXFormatStyle paintGridEXFormatStyle = this.a(table);
			PaintGridEXFormatStyle paintGridEXFormatStyle2 = paintGridEXFormatStyle.Merge(this.tableHeaderFormatStyle);
			if (paintGridEXFormatStyle2 != paintGridEXFormatStyle)
			{
				paintGridEXFormatStyle.DisposeResources();
			}
			return paintGridEXFormatStyle2;
		}
		private bool IsHighlighted(Janus.Web.GridEX.Designer.Internal.LayoutItem item)
		{
			return false;
		}
		private bool ShouldFillBackground()
		{
			return true;
		}
		/// <summary>
		/// Returns true only when it drew the item. Without a painter, when the Headers area is not
		/// themed, or when anything throws, it returns false so d() falls back to classic drawing.
		/// Group-by box and column set headers are forced onto one line. Only column and group-by
		/// headers take the column's sort order, so a column set header never shows an arrow here.
		/// </summary>
		private bool DrawThemedHeader(Graphics graphics, Rectangle bounds, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style)
		{
			try
			{
				if (this.themePainter != null && base.IsThemed(ThemedArea.Headers))
				{
					SortOrder sortOrder = SortOrder.Unsorted;
					StringFormat format = item.StringFormat(style);
					switch (item.Type)
					{
						case Janus.Web.GridEX.Designer.Internal.LayoutItemType.GroupByBoxHeader:
							format.FormatFlags |= StringFormatFlags.NoWrap;
							sortOrder = item.Column.SortOrder;
							break;
						case Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnSetHeader:
							format.FormatFlags |= StringFormatFlags.NoWrap;
							break;
						case Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader:
							sortOrder = item.Column.SortOrder;
							break;
					}
					this.themePainter.PaintHeader(graphics, bounds, item, style.GetFont(this.Font), item.Caption, item.yb, item.yc, sortOrder, item.GetImage(this.C()), style, format, style.ForeBrush);
					// Selector columns get a check box drawn over the themed header, and it is
					// always passed as unchecked.
					if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader && item.Column != null && item.Column.ActAsSelector && item.Column.UseHeaderSelector)
					{
						bool on = false;
						Janus.Web.GridEX.Designer.Internal.ThemePainter.a(graphics, bounds, item.yb, item.yc, false, on);
					}
					if (format != null)
					{
						format.Dispose();
					}
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Returns bounds unchanged when the border is off. Otherwise the rectangle grows one pixel
		/// left or up, unless it already sits at 0 on that axis and base.c() is zero, so its edge
		/// overlaps the neighbour's line. For example, (10, 0, 50, 16) with base.c() zero becomes
		/// (9, 0, 51, 16) before JNSAC.a draws it and returns the rectangle used from then on.
		/// </summary>
		private Rectangle DrawGridBorder(Graphics graphics, Rectangle bounds)
		{
			if (!this.drawGridBorder)
			{
				return bounds;
			}
			Pen pen = base.GetBorderPen();
			int num = bounds.Left;
			int num2 = bounds.Top;
			int num3 = bounds.Width;
			int num4 = bounds.Height;
			if (num > 0 || base.borderWidth != 0)
			{
				num--;
				num3++;
			}
			if (num2 > 0 || base.borderWidth != 0)
			{
				num2--;
				num4++;
			}
			bounds = Janus.Web.GridEX.Designer.Internal.PaintHelper.DrawFlatBorder(graphics, pen, new Rectangle(num, num2, num3, num4));
			return bounds;
		}
		/// <summary>
		/// Draws light edges on the left and top and dark edges on the bottom and right; Raised and
		/// Sunken add a second, inner ring. Each drawn edge shrinks the returned rectangle by one
		/// pixel. For example, Raised with all borders on (0, 0, 20, 10) gives (1, 1, 18, 8) after
		/// the outer ring and (2, 2, 16, 6) after the inner one.
		/// </summary>
		private Rectangle DrawAppearanceBorder(Graphics graphics, Rectangle bounds, Appearance appearance, BorderFlags borders, Janus.Web.GridEX.Designer.Internal.LayoutItem item)
		{
			int num = bounds.X;
			int num2 = bounds.Y;
			int num3 = bounds.Width;
			int num4 = bounds.Height;
			Pen pen = null;
			// An Appearance of 0 is handled like Flat: nothing is drawn and the bounds come back
			// unchanged.
			if (appearance == Appearance.Flat || appearance == 0)
			{
				return bounds;
			}
			switch (appearance)
			{
				case Appearance.Raised:
				case Appearance.RaisedLight:
					pen = SystemPens.ControlLightLight;
					break;
				case Appearance.SunkenLight:
					pen = SystemPens.ControlDark;
					break;
				case Appearance.Sunken:
					pen = SystemPens.ControlDark;
					break;
			}
			if ((borders & BorderFlags.Left) != 0)
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
				num++;
				num3--;
			}
			if ((borders & BorderFlags.Top) != 0)
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
				num2++;
				num4--;
			}
			switch (appearance)
			{
				case Appearance.Raised:
					pen = SystemPens.WindowFrame;
					break;
				case Appearance.RaisedLight:
					pen = SystemPens.ControlDark;
					break;
				case Appearance.SunkenLight:
				case Appearance.Sunken:
					pen = SystemPens.ControlLightLight;
					break;
			}
			if ((borders & BorderFlags.Bottom) != 0)
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
				num4--;
			}
			if ((borders & BorderFlags.Right) != 0)
			{
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
				num3--;
			}
			// The inner ring is drawn against the already shrunk rectangle, so it sits one pixel
			// inside the outer ring.
			if (appearance == Appearance.Raised || appearance == Appearance.Sunken)
			{
				bounds = new Rectangle(num, num2, num3, num4);
				if (appearance == Appearance.Raised)
				{
					pen = SystemPens.ControlLight;
				}
				else
				{
					pen = SystemPens.ControlDarkDark;
				}
				if ((borders & BorderFlags.Left) != 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Left, bounds.Top);
					num++;
					num3--;
				}
				if ((borders & BorderFlags.Top) != 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
					num2++;
					num4--;
				}
				if (appearance == Appearance.Raised)
				{
					pen = SystemPens.ControlDark;
				}
				else
				{
					pen = SystemPens.ControlLight;
				}
				if ((borders & BorderFlags.Bottom) != 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
					num4--;
				}
				if ((borders & BorderFlags.Right) != 0)
				{
					graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					num3--;
				}
			}
			bounds = new Rectangle(num, num2, num3, num4);
			return bounds;
		}
		/// <summary>
		/// Draws with a pen of gridLineColor that is created here and disposed before returning.
		/// The rectangle shrinks once for each drawn line: Bottom|Right on (0, 0, 50, 16) left to
		/// right gives (0, 0, 49, 15).
		/// </summary>
		private Rectangle DrawGridLines(Graphics graphics, Rectangle bounds, BorderFlags borders, Pen pen)
		{
			bool disposePen = true;
			pen = new Pen(this.gridLineColor);
			int num = bounds.Left;
			int num2 = bounds.Top;
			int num3 = bounds.Width;
			int num4 = bounds.Height;
			if ((borders & BorderFlags.Top) != 0)
			{
				graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
				num2++;
				num4--;
			}
			if ((borders & BorderFlags.Bottom) != 0)
			{
				graphics.DrawLine(pen, bounds.Right - 1, bounds.Bottom - 1, bounds.Left, bounds.Bottom - 1);
				num4--;
			}
			// In right-to-left layout the Left flag draws the physical right edge and only narrows
			// the rectangle, while the Right flag draws the physical left edge and also moves X.
			if (RightToLeft == RightToLeft.Yes)
			{
				if ((borders & BorderFlags.Left) != 0)
				{
					graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					num3--;
				}
				if ((borders & BorderFlags.Right) != 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
					num++;
					num3--;
				}
			}
			else
			{
				if ((borders & BorderFlags.Left) != 0)
				{
					graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
					num++;
					num3--;
				}
				if ((borders & BorderFlags.Right) != 0)
				{
					graphics.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
					num3--;
				}
			}
			if (disposePen)
			{
				pen.Dispose();
			}
			return new Rectangle(num, num2, num3, num4);
		}
		internal void a(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style, Rectangle bounds)
		{
			this.a(graphics, item, style, bounds, true, false);
		}
		/// <summary>
		/// Each step shrinks bounds, so the fill and the content stay inside the lines already
		/// drawn. Flat items take the grid border when item.b() is true; otherwise they take grid
		/// lines for the sides in yd, and none when yd is zero. Other appearances get a border on
		/// all four sides. A null brush from the style skips the fill. Group header rows never get
		/// content, whatever drawContent says.
		/// </summary>
		internal void a(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style, Rectangle bounds, bool drawContent, bool unused)
		{
			if (!this.DrawThemedRowHeader(graphics, item, style, bounds))
			{
				if (style.Appearance == 0 || style.Appearance == Appearance.Flat)
				{
					if (item.IsHeader)
					{
						bounds = this.DrawGridBorder(graphics, bounds);
					}
					else if (item.headerBordersMask != 0)
					{
						bounds = this.DrawGridLines(graphics, bounds, item.headerBordersMask, PaintGridEXTable.GetGridLinePen(item.TableHeader));
					}
				}
				if (style.Appearance != 0 && style.Appearance != Appearance.Flat)
				{
					bounds = this.DrawAppearanceBorder(graphics, bounds, style.Appearance, BorderFlags.All, item);
				}
				if (this.ShouldFillBackground())
				{
					Brush brush = style.GetBackgroundBrush(bounds);
					if (brush != null)
					{
						graphics.FillRectangle(brush, bounds);
					}
				}
			}
			if (item.Type != Janus.Web.GridEX.Designer.Internal.LayoutItemType.GroupHeaderRow)
			{
				if (drawContent)
				{
					this.DrawContent(graphics, item, style, bounds);
				}
			}
		}
		/// <summary>
		/// Picks a column type first. LayoutItemType value 0 and card cells use the column's own
		/// type, selector headers count as CheckBox, and other items count as ImageAndText when
		/// they have an image, or Text otherwise.
		/// </summary>
		private void DrawContent(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style, Rectangle bounds)
		{
			ColumnType columnType;
			Image image = item.GetImage((ImageList)null);
			if (item.Type == 0 || item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.CardCell)
			{
				columnType = item.Column.ColumnType;
			}
			else if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader && item.Column.ActAsSelector && item.Column.UseHeaderSelector)
			{
				columnType = ColumnType.CheckBox;
			}
			else if (image != null)
			{
				columnType = ColumnType.ImageAndText;
			}
			else
			{
				columnType = ColumnType.Text;
			}
			bounds = item.GetRenderRectangle(bounds);
			if (bounds.IsEmpty)
			{
				return;
			}
			// Rectangle.IsEmpty is true only when all four values are zero, so a rectangle with a
			// negative width is turned into Empty here to make the check below return.
			if (bounds.Width <= 0)
			{
				bounds = Rectangle.Empty;
			}
			bool drawText;
			// Only text-like types draw here; any other type draws text only on a preview row, so
			// a selector header draws nothing in this method.
			switch (columnType)
			{
				case ColumnType.Text:
				case ColumnType.Image:
				case ColumnType.ImageAndText:
				case ColumnType.Link:
					drawText = true;
					break;
				default:
					drawText = item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.PreviewRow;
					break;
			}
			if (!drawText || bounds.IsEmpty)
			{
				return;
			}
			string text = item.Caption;
			// Image cells keep their image but draw with empty text.
			if (text == null || columnType == ColumnType.Image)
			{
				text = string.Empty;
			}
			StringFormat formatInfo = item.StringFormat(style);
			if (this.RightToLeft == RightToLeft.Yes)
			{
				formatInfo.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
			}
			// Reserves room for the arrow at the right edge: 12 pixels for column headers and 24
			// for group-by headers. With a content width of 80, a column header's arrow starts at
			// Right - 12 and the text gets 68 pixels.
			if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader || item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.GroupByBoxHeader)
			{
				if (item.Column.SortOrder != SortOrder.Unsorted)
				{
					if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.ColumnHeader)
					{
						this.DrawSortArrow(graphics, bounds, bounds.Right - 12, item.Column.SortOrder, style.Appearance == Appearance.Flat);
						bounds.Width -= 12;
					}
					else
					{
						this.DrawSortArrow(graphics, bounds, bounds.Right - 24, item.Column.SortOrder, style.Appearance == Appearance.Flat);
						bounds.Width -= 24;
					}
				}
			}
			// Preview rows always wrap and total cells never wrap; the XOR clears NoWrap only
			// because the check guarantees it is set.
			if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.PreviewRow && (formatInfo.FormatFlags & StringFormatFlags.NoWrap) != 0)
			{
				formatInfo.FormatFlags ^= StringFormatFlags.NoWrap;
			}
			if ((item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.GroupTotalCell || item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.TotalRowCell) && (formatInfo.FormatFlags & StringFormatFlags.NoWrap) == 0)
			{
				formatInfo.FormatFlags |= StringFormatFlags.NoWrap;
			}
			Janus.Web.GridEX.Designer.Internal.PaintHelper.DrawImageAndText(graphics, style.ForeBrush, text, image, bounds, style.ImageHorizontalAlignment, style.ImageVerticalAlignment, formatInfo, style.GetFont(this.Font), this.RightToLeft == RightToLeft.Yes);
		}
		/// <summary>
		/// Zero-sized items are skipped before any style is resolved, so no aeu() is needed on that
		/// path. The style argument given to d() is ignored here: the header style is resolved per
		/// table and released at the end.
		/// </summary>
		private void DrawRowHeader(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, Rectangle bounds)
		{
			if (bounds.Width == 0 || bounds.Height == 0)
			{
				return;
			}
			PaintGridEXFormatStyle paintGridEXFormatStyle = this.a(item.Row.Table);
			this.a(graphics, item, paintGridEXFormatStyle, bounds);
			if (item.Type == Janus.Web.GridEX.Designer.Internal.LayoutItemType.RowHeader)
			{
				// The indicator box is 16 pixels wide and starts 18 pixels in from the right edge:
				// with Right at 20, it spans x 2 to 18.
				Rectangle rectangle = new Rectangle(bounds.Right - 18, bounds.Top, 16, bounds.Height);
				if (this.themed)
				{
					// Themed drawing compares the objects returned by a() on the two rows, while
					// classic drawing compares the row objects themselves.
					if (item.Row.GridEXRow != null && item.Row.GridEXRow.a() != null && this.currentRow != null && item.Row.GridEXRow.a() == this.currentRow.a())
					{
						Janus.Web.GridEX.Designer.Internal.JanusGridEXUIRenderer.PaintRemapImage(graphics, this.GetImage(12), rectangle, this.themePainter.ShadowControlDark);
					}
				}
				else if (item.Row.GridEXRow != null && item.Row.GridEXRow == this.currentRow)
				{
					Janus.Web.GridEX.Designer.Internal.JanusGridEXUIRenderer.PaintRemapImage(graphics, this.GetImage(16), rectangle, paintGridEXFormatStyle.ForeColor);
				}
			}
			paintGridEXFormatStyle.DisposeResources();
		}
		/// <summary>
		/// Draws nothing when there is no sort order, when the area is narrower than 9 pixels, or
		/// while a drag buffer exists. Classic arrows are 8 pixels wide, from x + 2 to x + 9, with
		/// a dark left side and a light right side for a bevel. For Top 0 and Height 18, an
		/// ascending arrow has its base at y 12 and its tip at y 6, and a descending arrow has its
		/// base at y 5 and its tip at y 11.
		/// </summary>
		private void DrawSortArrow(Graphics graphics, Rectangle bounds, int x, SortOrder sortOrder, bool flat)
		{
			if (sortOrder == SortOrder.Unsorted || bounds.Width < 9 || this.dragBuffer != null)
			{
				return;
			}
			x += 2;
			int num = x + 7;
			if (!flat)
			{
				int num2;
				if (sortOrder != SortOrder.Descending)
				{
					if (sortOrder != SortOrder.Ascending)
					{
						return;
					}
					num2 = bounds.Top + 7 + (bounds.Height - 8) / 2;
					graphics.DrawLine(SystemPens.ControlLightLight, x, num2, num, num2);
					graphics.DrawLine(SystemPens.ControlDark, x, num2, x, num2 - 1);
					graphics.DrawLine(SystemPens.ControlDark, x + 1, num2 - 1, x + 1, num2 - 3);
					graphics.DrawLine(SystemPens.ControlDark, x + 2, num2 - 3, x + 2, num2 - 5);
					graphics.DrawLine(SystemPens.ControlDark, x + 3, num2 - 5, x + 3, num2 - 6);
					graphics.DrawLine(SystemPens.ControlLightLight, x + 4, num2 - 5, x + 4, num2 - 6);
					graphics.DrawLine(SystemPens.ControlLightLight, x + 5, num2 - 3, x + 5, num2 - 5);
					graphics.DrawLine(SystemPens.ControlLightLight, x + 6, num2 - 1, x + 6, num2 - 3);
					graphics.DrawLine(SystemPens.ControlLightLight, x + 7, num2, x + 7, num2 - 1);
					return;
				}
				num2 = bounds.Top + (bounds.Height - 8) / 2;
				graphics.DrawLine(SystemPens.ControlDark, x, num2, num, num2);
				graphics.DrawLine(SystemPens.ControlDark, x, num2, x, num2 + 1);
				graphics.DrawLine(SystemPens.ControlDark, x + 1, num2 + 1, x + 1, num2 + 3);
				graphics.DrawLine(SystemPens.ControlDark, x + 2, num2 + 3, x + 2, num2 + 5);
				graphics.DrawLine(SystemPens.ControlDark, x + 3, num2 + 5, x + 3, num2 + 6);
				graphics.DrawLine(SystemPens.ControlLightLight, x + 4, num2 + 5, x + 4, num2 + 6);
				graphics.DrawLine(SystemPens.ControlLightLight, x + 5, num2 + 3, x + 5, num2 + 5);
				graphics.DrawLine(SystemPens.ControlLightLight, x + 6, num2 + 1, x + 6, num2 + 3);
				graphics.DrawLine(SystemPens.ControlLightLight, x + 7, num2, x + 7, num2 + 1);
				return;
			}
			// Flat headers hand drawing to the painters shown, in a 7-pixel-wide box: -1 for
			// ascending and 1 for descending. Nothing is drawn when cm is null.
			if (this.controlStyle != null)
			{
				Rectangle arrowBounds = new Rectangle(x, bounds.Top, 7, bounds.Height + 1);
				if (sortOrder == SortOrder.Ascending)
				{
					this.controlStyle.DrawVerticalArrow(graphics, arrowBounds, -1);
					return;
				}
				base.GetControlStyle().DrawVerticalArrow(graphics, arrowBounds, 1);
			}
		}
		/// <summary>
		/// Only RowHeader items are painted here, with empty text, no sort order, no image and no
		/// format; every other case returns false so the classic path runs.
		/// </summary>
		private bool DrawThemedRowHeader(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style, Rectangle bounds)
		{
			if (this.themed)
			{
				Janus.Web.GridEX.Designer.Internal.LayoutItemType itemType = item.Type;
				if (itemType == Janus.Web.GridEX.Designer.Internal.LayoutItemType.RowHeader)
				{
					if (base.IsThemed(ThemedArea.Headers))
					{
						this.themePainter.PaintHeader(graphics, bounds, item, null, "", item.yb, item.yc, SortOrder.Unsorted, null, style, null, null);
						return true;
					}
					return false;
				}
				return false;
			}
			return false;
		}
		/// <summary>
		/// Scroll adjustment happens only on this path; a(item, x, y) passes its own zero-based
		/// bounds straight to d().
		/// </summary>
		private void DrawItem(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style)
		{
			this.d(graphics, item, style, this.AdjustForScroll(item.RenderRectangle, item.xz));
		}
		/// <summary>
		/// Themed header items other than row headers try DrawThemedHeader first and fall through
		/// to classic drawing if it returns false. Row headers and the new-row and total-row
		/// separators go to DrawRowHeader; everything else, including group header rows, goes
		/// through a().
		/// </summary>
		internal void d(Graphics graphics, Janus.Web.GridEX.Designer.Internal.LayoutItem item, PaintGridEXFormatStyle style, Rectangle bounds)
		{
			if (this.themed)
			{
				if (item.IsHeader)
				{
					if (item.Type != Janus.Web.GridEX.Designer.Internal.LayoutItemType.RowHeader)
					{
						if (this.DrawThemedHeader(graphics, bounds, item, style))
						{
							return;
						}
					}
				}
			}
			switch (item.Type)
			{
				case Janus.Web.GridEX.Designer.Internal.LayoutItemType.GroupHeaderRow:
					this.a(graphics, item, style, bounds);
					return;
				case Janus.Web.GridEX.Designer.Internal.LayoutItemType.RowHeader:
				case Janus.Web.GridEX.Designer.Internal.LayoutItemType.NewRowSeparator:
				case Janus.Web.GridEX.Designer.Internal.LayoutItemType.TotalRowSeparator:
					this.DrawRowHeader(graphics, item, bounds);
					return;
			}
			this.a(graphics, item, style, bounds);
		}
		/// <summary>
		/// Creates the painter only when theming turns on; a later call keeps the existing painter.
		/// When the condition fails, only the flag is cleared, and B() is what releases the
		/// painter.
		/// </summary>
		internal void E()
		{
			if (this.controlStyle != null && base.IsThemed(ThemedArea.All))
			{
				if (!this.themed)
				{
					this.themed = true;
					this.themePainter = new Janus.Web.GridEX.Designer.Internal.JanusGridEXUIRenderer(this.GetImage(3), this.GetImage(4), this.GetImage(10), this.GetImage(11));
					return;
				}
			}
			else
			{
				this.themed = false;
			}
		}
		/// <summary>
		/// Only Table view scrolls, and only items flagged to scroll: with horizontalScroll 30, X
		/// 100 becomes 70.
		/// </summary>
		private Rectangle AdjustForScroll(Rectangle bounds, bool scrolls)
		{
			if (this.view == View.Table)
			{
				if (scrolls)
				{
					bounds.Offset(-this.horizontalScroll, 0);
				}
			}
			return bounds;
		}
		void Janus.Web.GridEX.Designer.Internal.IPreviewStyleOwner.InvalidateFormatStyleLayout()
		{
		}
		/// <summary>
		/// Returns this instance itself, not the gridEX field.
		/// </summary>
		GridEXPreview Janus.Web.GridEX.Designer.Internal.IPreviewStyleOwner.GridEX
		{
			get
			{
				return this;
			}
		}
	}
}
