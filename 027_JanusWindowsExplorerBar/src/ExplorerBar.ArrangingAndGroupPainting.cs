/*
 * Lays out and paints the panel's groups, their item areas, hosted container controls, borders and
 * close buttons. ArrangeGroups moves a vertical cursor down the visible groups and gives each
 * header, items area and container a rectangle. It then turns the total height into 8-pixel scroll
 * rows and shows or hides the scroll bar. When that visibility change alters the usable width, it
 * runs itself once more. ArrangeAndDrawGroups runs that layout only while il is false, then
 * DrawGroups paints each group from merged state styles. The image helpers pick a group image from
 * it by key first, then by index, then by control-wide defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Configuration;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Represents a ExplorerBar.
	/// </summary>
	public partial class ExplorerBar : Control, JNST, System.ComponentModel.ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
	{
		/// <summary>
		/// Calculates the bounds of groups, items and containers and updates the vertical scroll bar.
		/// </summary>
		/// <param name="g">A Graphics object.</param>
		internal void ArrangeGroups(Graphics g)
		{
			// Prevent recursion.
			if (this.jj == true)
			{
				return;
			}
			// Set before any work and cleared before the recursive re-layout calls below, so those
			// calls can pass this guard. The multi-column path clears it itself before returning.
			this.jj = true;

			// These flags are reset for each pass; jf is set again whenever any group or item with
			// a container control is reached.
			this.io = false;
			this.jq = false;
			this.jf = false;
			this.p();
			if (this.gt == null)
			{
				this.gt = new JNSA(this);
			}
			if (!this.Controls.Contains(this.gt))
			{
				this.Controls.Add(this.gt);
			}
			this.gt.ai = this.gu;
			this.gt.Bounds = this.ClientRectangle;
			this.gt.Visible = (this.gu != 0);
			// The scroll bar's thickness comes from SystemInformation.VerticalScrollBarArrowHeight
			// and is also what gets subtracted from the content width.
			int scrollBarWidth = SystemInformation.VerticalScrollBarArrowHeight;
			// Left-to-right puts the bar against the right edge of ie; right-to-left puts it
			// against the left edge.
			if (this.RightToLeft == RightToLeft.No)
			{
				this.gl.SetBounds(this.ie.Right - scrollBarWidth, this.ie.Top, scrollBarWidth, this.ie.Height);
			}
			else
			{
				this.gl.SetBounds(this.ie.Left, this.ie.Top, scrollBarWidth, this.ie.Height);
			}
			// jn is the scroll position in 8-pixel rows and is passed as the bar's value later, so
			// scrolling by 3 rows moves every group 24 pixels up.
			int top = this.ie.Top + this.v() - this.jn * 8;
			int x = this.ie.Left + this.t();
			int width = 0;
			if (this.gl.Visible)
			{
				// Example: ie.Width 200, t() and u() of 8 each and a 17-pixel bar leave 167
				// pixels; in right-to-left x also moves past the bar on the left.
				width = this.ie.Width - this.t() - this.u() - scrollBarWidth;
				if (this.RightToLeft == RightToLeft.Yes)
				{
					x += scrollBarWidth;
				}
			}
			else
			{
				width = this.ie.Width - this.t() - this.u();
			}
			// A Columns value other than 1 hands the whole layout to a(g, width), and this method
			// then neither sizes the scroll bar nor sets il.
			if (this.jk != 1 && this.ih.Count > 0)
			{
				this.a(g, width);
				this.jj = false;
				return;
			}
			// Both are copies of the control-level styles; both are released by un()
			// after the loop, and each merged header style is released once measured.
			ExplorerBarFormatStyle groupFormatStyle = new ExplorerBarFormatStyle(this.hi.FormatStyle);
			ExplorerBarFormatStyle groupHidenFormatStyle = new ExplorerBarFormatStyle(this.hh.FormatStyle);
			bool hasContent = false;
			foreach (ExplorerBarGroup group in this.ih)
			{
				if (group.Visible)
				{
					hasContent = false;
					ExplorerBarFormatStyle headerFormatStyle = groupFormatStyle.a(group.StateStyles.FormatStyle);
					int headerHeight = group.HeaderHeight;
					// A hidden caption forces height 0 before the negative check, so a caption
					// that isn't shown is never measured.
					if (!group.ShowGroupCaption)
					{
						headerHeight = 0;
					}
					// A negative HeaderHeight means the header height is measured from the merged
					// header style.
					if (headerHeight < 0)
					{
						headerHeight = this.a(g, group, headerFormatStyle);
					}
					if (headerFormatStyle != groupFormatStyle)
					{
						headerFormatStyle.un();
					}
					// The header rectangle; the items area below is measured from
					// group.c().Bottom.
					Rectangle bounds = new Rectangle(x, top, width, headerHeight);
					group.c(bounds);
					top += headerHeight;
					int itemsTopOffset = 0;
					int itemsLeftOffset = 0;
					int itemsBottomPadding = 0;
					int itemsWidthReduction = 0;
					// A container group hosts a single control below its header in place of item
					// rows, so item-level containers inside it are hidden and given empty bounds.
					if (group.Container)
					{
						this.jf = true;
						hasContent = true;
						if (group.ContainerControl == null)
						{
							this.c(group);
						}
						ExplorerBarContainerControl containerControl = group.ContainerControl;
						if (containerControl.lg == null)
						{
							containerControl.lg = this;
							containerControl.lh = group;
						}
						if (group.Expanded)
						{
							int containerHeight = group.ContainerHeight;
							containerControl.Visible = true;
							// A negative ContainerHeight becomes 100 and is written back to the
							// group, so later passes read 100.
							if (containerHeight < 0)
							{
								containerHeight = 100;
								group.ContainerHeight = 100;
							}
							Rectangle containerBounds = new Rectangle(x, top, width, containerHeight);
							group.d(containerBounds);
							if (!containerControl.Visible)
							{
								containerControl.Visible = true;
							}
							containerControl.Enabled = group.Enabled;
							top += containerHeight;
						}
						else
						{
							containerControl.Visible = false;
							// In design mode a collapsed container group keeps its previous bounds
							// rather than being cleared.
							if (!this.DesignMode)
							{
								group.d(Rectangle.Empty);
							}
						}
						foreach (ExplorerBarItem item in group.Items)
						{
							if (item.Container)
							{
								item.c(Rectangle.Empty);
								if (item.ContainerControl != null)
								{
									item.ContainerControl.Visible = false;
								}
							}
						}
						top += this.s();
					}
					else
					{
						// The insets keep item rows inside the border lines. Office styles inset 1
						// pixel at the top and left, narrow by 2 and add 2 at the bottom. Standard
						// adds no top inset unless the caption is hidden or HeaderHeight is 0; in
						// that case top becomes 1 and bottom 2. Every other style leaves all four
						// at 0.
						if (this.IsGroupBorderVisible(group))
						{
							switch (this.b(ExplorerArea.Items))
							{
								case VisualStyle.Office2003:
								case VisualStyle.Office2010:
								case VisualStyle.Office2007:
									itemsTopOffset = 1;
									itemsLeftOffset = 1;
									itemsBottomPadding = 2;
									itemsWidthReduction = 2;
									break;
								case VisualStyle.Standard:
									itemsTopOffset = 0;
									itemsLeftOffset = 1;
									itemsBottomPadding = 1;
									itemsWidthReduction = 2;
									if (group.ShowGroupCaption && group.HeaderHeight != 0)
									{
										break;
									}
									itemsTopOffset++;
									itemsBottomPadding++;
									break;
							}
						}
						foreach (ExplorerBarItem item in group.Items)
						{
							// Only visible items of an expanded group take space; hasContent
							// records whether any did.
							if (group.Expanded && item.Visible)
							{
								hasContent = true;
								if (item.Container)
								{
									this.jf = true;
									if (item.ContainerControl == null)
									{
										this.d(item);
									}
									ExplorerBarContainerControl itemContainer = item.ContainerControl;
									if (itemContainer.lg == null)
									{
										itemContainer.lg = this;
										itemContainer.li = item;
									}
									int containerHeight = item.ContainerHeight;
									itemContainer.Visible = true;
									// Item containers with a negative height default to 24 pixels,
									// and that value is written back to the item.
									if (containerHeight < 0)
									{
										containerHeight = 24;
										item.ContainerHeight = 24;
									}
									Rectangle containerBounds = new Rectangle(x + itemsLeftOffset, top + itemsTopOffset, width - itemsWidthReduction, containerHeight);
									item.c(containerBounds);
									if (!itemContainer.Visible)
									{
										itemContainer.Visible = true;
									}
									itemContainer.Enabled = item.Enabled;
									top += containerHeight;
								}
								else
								{
									// Item style merges the control's item style, the group's
									// items style and the item's own style. It is used to measure
									// a negative item Height.
									ExplorerBarFormatStyle groupItemsFormatStyle = groupHidenFormatStyle.a(group.ItemsStateStyles.FormatStyle);
									ExplorerBarFormatStyle itemFormatStyle = groupItemsFormatStyle.a(item.StateStyles.FormatStyle);
									int itemHeight = item.Height;
									if (itemHeight < 0)
									{
										itemHeight = this.a(g, item, itemFormatStyle, width, this.IsGroupBorderVisible(group));
									}
									Rectangle itemBounds = new Rectangle(x + itemsLeftOffset, top + itemsTopOffset, width - itemsWidthReduction, itemHeight);
									item.c(itemBounds);
									top += itemHeight;
									if (itemFormatStyle != groupItemsFormatStyle)
									{
										itemFormatStyle.un();
									}
									groupItemsFormatStyle.un();
								}
							}
							else
							{
								// Hidden items, and all items of a collapsed group, get empty
								// bounds and their container is hidden.
								item.c(Rectangle.Empty);
								if (item.ContainerControl != null)
								{
									item.ContainerControl.Visible = false;
									this.jf = true;
								}
							}
						}
						top += itemsBottomPadding;
						// The items area runs from the header's bottom to the cursor, bottom
						// padding included.
						group.d(new Rectangle(x, group.c().Bottom, width, top - group.c().Bottom));
						// Group spacing from s() is added only when the group took space. Example:
						// a collapsed group with a hidden caption gives an items height of 0 and a
						// header of 0, so no gap is added.
						if (group.d().Height > 1 || group.c().Height != 0)
						{
							top += this.s();
						}
						// With nothing shown, an empty items area makes DrawGroups skip its
						// background and border.
						if (!hasContent)
						{
							group.d(Rectangle.Empty);
						}
					}
				}
				else
				{
					// Invisible groups get cleared rectangles and hidden containers so nothing
					// stale is painted or clicked.
					group.c(Rectangle.Empty);
					group.d(Rectangle.Empty);
					foreach (ExplorerBarItem item in group.Items)
					{
						item.c(Rectangle.Empty);
						if (item.ContainerControl != null)
						{
							item.ContainerControl.Visible = false;
						}
					}
					if (group.ContainerControl != null)
					{
						group.ContainerControl.Visible = false;
					}
				}
			}
			this.im = 30;
			groupFormatStyle.un();
			groupHidenFormatStyle.un();
			this.il = true;
			// Removing the last group's trailing gap and adding back the scroll offset gives the
			// content's bottom as if unscrolled; ji keeps it.
			top -= this.s();
			top += this.jn * 8;
			this.ji = top;
			// Short content is clamped to one full page, so the row count never falls below the
			// visible rows.
			if (top < this.ie.Bottom)
			{
				top = this.ie.Bottom;
			}
			// Example: ie.Top 0 and ie.Height 400 give 50 visible rows; a content bottom of 1000
			// gives 124 total rows.
			int visibleRows = this.ie.Height / 8;
			int totalRows = top / 8 - 1;
			this.jj = false;
			// Content that overhangs by less than a row would otherwise not enable the bar.
			// Example: ie.Bottom 400 and top 408 give 50 and 50, so totalRows becomes 51 and
			// scrolling becomes possible.
			if (totalRows <= visibleRows + this.jn && top > this.ie.Bottom)
			{
				totalRows++;
			}
			this.SetScrollBarValues(0, totalRows, visibleRows, this.jn);
			if (visibleRows >= totalRows)
			{
				this.gl.Enabled = false;
			}
			else
			{
				this.gl.Enabled = true;
			}
			// Never always hides the bar. Automatic hides it when nothing needs scrolling, resets
			// the position and re-lays out at the wider width. Any other case shows it and re-lays
			// out at the narrower width. The second pass finds the visibility already matching, so
			// the recursion stops after one extra pass.
			if (this.jm == VerticalScrollBar.Never)
			{
				if (this.gl.Visible)
				{
					this.gl.Visible = false;
					this.o();
				}
				else
				{
					this.gl.Visible = false;
				}
			}
			else if (!this.gl.Enabled && this.jm == VerticalScrollBar.Automatic)
			{
				this.jn = 0;
				if (this.gl.Visible)
				{
					this.gl.Visible = false;
					if (!this.gl.Visible)
					{
						if (this.io)
						{
							this.im = 30 + this.gl.Width;
						}
						this.ArrangeGroups(g);
					}
				}
				else
				{
					this.gl.Visible = false;
				}
			}
			else if (!this.gl.Visible)
			{
				this.gl.Visible = true;
				if (this.gl.Visible)
				{
					if (this.io)
					{
						this.im = 30;
					}
					this.ArrangeGroups(g);
				}
			}
			else
			{
				this.gl.Visible = true;
			}
			// gt covers the client area and is raised above the hosted container controls after
			// they are shown.
			this.gt.BringToFront();
		}

		/// <summary>
		/// Gets or sets the number of groups displayed horizontally.
		/// </summary>
		[Category("Behavior"), DefaultValue(1), Description("Indicates the number of groups displayed horizontally across the ExplorerBar control.")]
		public int Columns
		{
			get
			{
				return this.jk;
			}
			set
			{
				if (this.jk != value)
				{
					// Values below 1 throw InvalidOperationException; any value other than 1
					// routes layout through the multi-column path.
					if (value < 1)
					{
						throw new InvalidOperationException();
					}
					this.jk = value;
					this.o();
				}
			}
		}

		internal bool GetLayoutFlag()
		{
			return this.jl;
		}

		internal void SetLayoutFlag(bool value)
		{
			if (this.jl != value)
			{
				this.jl = value;
			}
		}

		/// <summary>
		/// Gets or sets when the vertical scroll bar is visible.
		/// </summary>
		[Category("Behavior"), DefaultValue(VerticalScrollBar.Automatic), Description("Specifies when the vertical scroll bar will be visible.")]
		public VerticalScrollBar VerticalScrollBar
		{
			get
			{
				return this.jm;
			}
			set
			{
				// Undefined enum values throw InvalidEnumArgumentException; Never also resets the
				// scroll position to 0.
				if (!Enum.IsDefined(typeof(VerticalScrollBar), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if (this.jm != value)
				{
					this.jm = value;
					if (value == VerticalScrollBar.Never)
					{
						this.jn = 0;
					}
					this.o();
				}
			}
		}

		/// <summary>
		/// Applies the range, page size and position to the vertical scroll bar.
		/// </summary>
		internal void SetScrollBarValues(int minimum, int maximum, int largeChange, int value)
		{
			// The range is set before the page size and the value, and a non-positive page size
			// becomes 1. Example: ie.Height under 8 gives 0 visible rows. Any exception is
			// swallowed, so the bar can keep its earlier values.
			try
			{
				this.gl.e(minimum);
				this.gl.f(maximum);
				if (largeChange > 0)
				{
					this.gl.d(largeChange);
				}
				else
				{
					this.gl.d(1);
				}
				this.gl.g(value);
			}
			catch
			{
				// Do nothing.
			}
		}

		internal ExplorerBarFormatStyle GetControlFormatStyle()
		{
			// The back color falls back to C() only when the merged style leaves it empty, while
			// the fore color is always replaced by B().
			ExplorerBarFormatStyle explorerBarFormatStyle = new ExplorerBarFormatStyle();
			explorerBarFormatStyle.a(this.kp, this.H(), this.I());
			if (explorerBarFormatStyle.BackColor.IsEmpty)
			{
				explorerBarFormatStyle.BackColor = this.C();
			}
			explorerBarFormatStyle.ForeColor = this.B();
			return explorerBarFormatStyle;
		}

		/// <summary>
		/// Resize, font and visibility changes all call o() after the base handler.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.o();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.o();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			this.o();
		}

		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
			// The six objects receive k() before the visual style settings are rebuilt.
			this.gn.a(this.k());
			this.gp.a(this.k());
			this.gq.a(this.k());
			this.go.a(this.k());
			this.gr.a(this.k());
			this.gs.a(this.k());
			this.RefreshVisualStyleSettings();
		}

		private void RefreshVisualStyleSettings()
		{
			// hy and ia are cleared; gl receives the current style and colors only once it exists,
			// and gr and gs are rebuilt for the current VisualStyle.
			this.hy = null;
			this.ia = null;
			if (this.gl != null)
			{
				this.gl.a(this.VisualStyle);
				this.gl.a(this.OfficeColorScheme);
				this.gl.a(this.OfficeCustomColor);
				this.gl.a(this.hx);
			}
			this.gr = new JNSB(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
			this.gs = new JNSB(this.VisualStyle, this.OfficeColorScheme, this.OfficeCustomColor);
			this.a(this.gz);
			this.a(this.hi.FormatStyle);
			this.a(this.hi.DisabledFormatStyle);
			this.a(this.hh.FormatStyle);
			this.a(this.hh.HotFormatStyle);
			this.a(this.hh.SelectedFormatStyle);
			this.a(this.hh.PressedFormatStyle);
			this.a(this.hh.DisabledFormatStyle);
			this.a(this.hj.FormatStyle);
			this.a(this.hj.DisabledFormatStyle);
		}

		private void ArrangeAndDrawGroups(Graphics g, Rectangle invalidRectangle)
		{
			// il is set true by ArrangeGroups, so repainting reuses the stored rectangles until il
			// is cleared.
			if (!this.il)
			{
				this.ArrangeGroups(g);
			}
			this.DrawGroups(g, invalidRectangle);
		}

		internal void ApplyContainerStyle(ExplorerBarContainerControl container, ExplorerBarGroup group, ExplorerBarItem item)
		{
			// The container's style merges the control's item style, then the group's items style,
			// then the item's style when an item is given. jp is created on first need, when
			// theming is on and a background theme style is set.
			this.E();
			bool themed = this.a(Janus.Windows.ExplorerBar.ThemedArea.Items);
			ExplorerBarFormatStyle explorerBarFormatStyle = new ExplorerBarFormatStyle(this.hh.FormatStyle);
			explorerBarFormatStyle = explorerBarFormatStyle.a(group.ItemsStateStyles.FormatStyle);
			if (item != null)
			{
				explorerBarFormatStyle = explorerBarFormatStyle.a(item.StateStyles.FormatStyle);
			}
			container.a(explorerBarFormatStyle);
			if (themed && explorerBarFormatStyle.BackgroundThemeStyle != Janus.Windows.ExplorerBar.BackgroundThemeStyle.None && this.jp == null)
			{
				this.jp = new JNSW();
			}
		}

		internal bool IsGroupBorderVisible(ExplorerBarGroup group)
		{
			// VS2005 and VS2010 never show group borders; otherwise Default defers to jt and only
			// TriState.True shows one.
			VisualStyle visualStyle = this.b(ExplorerArea.Items);
			if (visualStyle == VisualStyle.VS2005 || visualStyle == VisualStyle.VS2010)
			{
				return false;
			}
			if (group.ShowGroupBorder == TriState.Default)
			{
				return this.jt;
			}
			return group.ShowGroupBorder == TriState.True;
		}

		private ExplorerBarFormatStyle GetItemFormatStyle(ExplorerBarItem item, ExplorerBarStateStyles groupHidenStyles)
		{
			// After merging, the item's own back color, gradient color and gradient mode replace
			// the merged ones as they stand, so group background settings do not reach the item.
			ExplorerBarStateStyles explorerBarStateStyles = groupHidenStyles.a(item.StateStyles);
			explorerBarStateStyles.FormatStyle.BackColor = item.StateStyles.FormatStyle.BackColor;
			explorerBarStateStyles.FormatStyle.BackColorGradient = item.StateStyles.FormatStyle.BackColorGradient;
			explorerBarStateStyles.FormatStyle.BackgroundGradientMode = item.StateStyles.FormatStyle.BackgroundGradientMode;
			ExplorerBarFormatStyle explorerBarFormatStyle = new ExplorerBarFormatStyle(explorerBarStateStyles.FormatStyle);
			// Disabled wins when the item, its group or the control is disabled. Otherwise
			// selected plus focus gives Pressed, focus alone gives Hot, and selected alone gives
			// Selected. An item that is both iu and focused counts as selected, so it gets
			// Pressed.
			if (item.Enabled && this.Enabled && item.Group.Enabled)
			{
				bool isSelected = false;
				if ((this.ix && item == this.iw) || (item == this.iu && item.qg == ItemState.Focus))
				{
					isSelected = true;
				}
				if (isSelected && item.qg == ItemState.Focus)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.PressedFormatStyle);
				}
				if (item.qg == ItemState.Focus)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.HotFormatStyle);
				}
				if (isSelected)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.SelectedFormatStyle);
				}
			}
			else
			{
				return explorerBarFormatStyle.a(explorerBarStateStyles.DisabledFormatStyle);
			}
			return explorerBarFormatStyle;
		}

		private ExplorerBarFormatStyle GetGroupFormatStyle(ExplorerBarGroup group)
		{
			ExplorerBarStateStyles explorerBarStateStyles;
			// Groups with SpecialGroup start from hj, others from hi; group.a() then picks Pressed
			// for SelectedFocus, Hot for Focus and Selected for Selected.
			if (group.SpecialGroup)
			{
				explorerBarStateStyles = new ExplorerBarStateStyles(this.hj);
			}
			else
			{
				explorerBarStateStyles = new ExplorerBarStateStyles(this.hi);
			}
			explorerBarStateStyles = explorerBarStateStyles.a(group.StateStyles);
			ExplorerBarFormatStyle explorerBarFormatStyle = new ExplorerBarFormatStyle(explorerBarStateStyles.FormatStyle);
			if (group.Enabled && this.Enabled)
			{
				if (group.a() == ItemState.SelectedFocus)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.PressedFormatStyle);
				}
				if (group.a() == ItemState.Focus)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.HotFormatStyle);
				}
				if (group.a() == ItemState.Selected)
				{
					return explorerBarFormatStyle.a(explorerBarStateStyles.SelectedFormatStyle);
				}
			}
			else
			{
				return explorerBarFormatStyle.a(explorerBarStateStyles.DisabledFormatStyle);
			}
			return explorerBarFormatStyle;
		}

		private void DrawGroups(Graphics g, Rectangle invalidRectangle)
		{
			bool themed = this.a(Janus.Windows.ExplorerBar.ThemedArea.Items);
			Color color = Color.Empty;
			bool ownerDrawHeader = this.a(Janus.Windows.ExplorerBar.OwnerDrawnArea.GroupHeader);
			this.a(Janus.Windows.ExplorerBar.OwnerDrawnArea.Item);
			bool handled = false;
			// jp is created on first paint when kc is set, before any themed drawing reads it.
			if (this.jp == null && this.kc)
			{
				this.jp = new JNSW();
			}
			foreach (ExplorerBarGroup group in this.ih)
			{
				if (group.Visible)
				{
					// Only headers that overlap the invalid rectangle are painted.
					Rectangle intersection = Rectangle.Intersect(invalidRectangle, group.c());
					ExplorerBarFormatStyle groupFormatStyle = this.GetGroupFormatStyle(group);
					color = groupFormatStyle.BackColor;
					// A non-opaque alpha is folded into the header back color, which is also used
					// for the items and the border below.
					int alpha = groupFormatStyle.a(groupFormatStyle.Alpha, groupFormatStyle.BackColorAlphaMode);
					if (alpha != 255)
					{
						color = Color.FromArgb(alpha, color);
					}
					if (!intersection.IsEmpty)
					{
						// The same ownerDrawHeader flag decides whether the GroupHeader and Items
						// draw events are raised; a handled event skips the built-in painting.
						if (ownerDrawHeader)
						{
							DrawExplorerBarAreaEventArgs drawExplorerBarAreaEventArgs = new DrawExplorerBarAreaEventArgs(g, this, ExplorerBarArea.GroupHeader, group.c(), group);
							this.OnDrawExplorerBarArea(drawExplorerBarAreaEventArgs);
							handled = drawExplorerBarAreaEventArgs.Handled;
						}
						if (!handled)
						{
							this.a(g, group, group.c(), groupFormatStyle, true);
						}
						// A collapsed VS2005 group gets a line one pixel below its header. It is a
						// themed blend of jp colors when the header is themed, otherwise a pen
						// from the header style's brush.
						if (this.VisualStyle == VisualStyle.VS2005 && !group.Expanded)
						{
							bool headerThemed = this.a(Janus.Windows.ExplorerBar.ThemedArea.GroupHeader);
							Pen pen = null;
							if (headerThemed)
							{
								pen = new Pen(JNSV.a(this.jp.m, this.jp.n, 0.83f));
							}
							else
							{
								Brush brush = groupFormatStyle.b(group.c());
								if (brush != null)
								{
									pen = new Pen(brush);
								}
							}
							if (pen != null)
							{
								g.DrawLine(pen, group.c().X, group.c().Bottom + 1, group.c().Right - 1, group.c().Bottom + 1);
								pen.Dispose();
								pen = null;
							}
						}
					}
					groupFormatStyle.un();
					// Item areas are painted only for expanded groups with items and without
					// group.mt.
					if (group.Expanded && group.Items.Count > 0 && !group.mt)
					{
						intersection = Rectangle.Intersect(invalidRectangle, group.d());
						if (!intersection.IsEmpty)
						{
							ExplorerBarStateStyles explorerBarStateStyles = new ExplorerBarStateStyles(this.hh);
							explorerBarStateStyles = explorerBarStateStyles.a(group.ItemsStateStyles);
							if (ownerDrawHeader)
							{
								DrawExplorerBarAreaEventArgs drawExplorerBarAreaEventArgs = new DrawExplorerBarAreaEventArgs(g, this, ExplorerBarArea.Items, group.d(), group);
								this.OnDrawExplorerBarArea(drawExplorerBarAreaEventArgs);
								handled = drawExplorerBarAreaEventArgs.Handled;
							}
							if (!handled)
							{
								// The plain fill is used when theming is off or no background
								// theme style is set, and also when the themed painter returns
								// false.
								if (!themed || explorerBarStateStyles.FormatStyle.BackgroundThemeStyle == Janus.Windows.ExplorerBar.BackgroundThemeStyle.None)
								{
									this.a(g, group, group.d(), explorerBarStateStyles.FormatStyle.b(group.d()), invalidRectangle);
								}
								else if (!this.a(g, explorerBarStateStyles.FormatStyle.BackgroundThemeStyle, group.d(), group.d(), ExplorerArea.Items, false, false, group.Enabled, false))
								{
									this.a(g, group, group.d(), explorerBarStateStyles.FormatStyle.b(group.d()), invalidRectangle);
								}
							}
							// Under theming the color passed on for items and border is white
							// rather than the header color.
							if (themed)
							{
								color = Color.White;
							}
							this.a(g, group, invalidRectangle, explorerBarStateStyles, color);
							group.WatermarkImage.a(g, group.d());
							explorerBarStateStyles.a();
						}
					}
					// The border is drawn whenever an expanded group has a nonempty items area,
					// including container groups.
					if (group.Expanded && group.d() != Rectangle.Empty)
					{
						if (themed)
						{
							color = Color.White;
						}
						this.DrawGroupBorder(g, group, group.d(), color);
					}
				}
			}
		}

		internal void DrawGroupBorder(Graphics g, ExplorerBarGroup group, Rectangle bounds, Color borderColor)
		{
			// Nothing is drawn unless IsGroupBorderVisible agrees and group.og is set.
			if (this.IsGroupBorderVisible(group) && group.og)
			{
				bool themed = this.a(Janus.Windows.ExplorerBar.ThemedArea.Items);
				VisualStyle visualStyle = this.b(ExplorerArea.Items);
				// Themed or a(visualStyle) cases take the border color from the Office 2007 or
				// 2010 renderer, or white; the caller's color is then ignored.
				if (themed || this.a(visualStyle))
				{
					if (visualStyle == VisualStyle.Office2007)
					{
						borderColor = this.h().k;
					}
					else
					{
						if (visualStyle == VisualStyle.Office2010)
						{
							borderColor = ((JNSI)this.j()).k;
						}
						else
						{
							borderColor = Color.White;
						}
					}
				}
				else
				{
					if (visualStyle != VisualStyle.Standard)
					{
						// Non-Standard styles widen the rectangle by one pixel before drawing.
						bounds.Width++;
					}
					if (visualStyle == VisualStyle.VS2010)
					{
						if (group.SpecialGroup)
						{
							borderColor = this.i().e;
						}
						else
						{
							borderColor = this.i().d;
						}
					}
				}
				Pen pen = new Pen(borderColor);
				// Without a caption the whole rectangle is outlined; container groups start it one
				// pixel higher and one taller.
				if (!group.ShowGroupCaption || group.HeaderHeight == 0)
				{
					if (group.Container)
					{
						bounds.Y--;
						bounds.Height++;
					}
					JNSV.a(g, pen, bounds);
				}
				else
				{
					// With a caption, Office2003 outlines all four sides, while other styles skip
					// the top edge so the border meets the header.
					if (visualStyle == VisualStyle.Office2003)
					{
						g.DrawRectangle(pen, bounds.Left, bounds.Top, bounds.Width - 1, bounds.Height - 1);
					}
					else
					{
						g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Top + bounds.Height - 1);
						g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Top + bounds.Height - 1);
						g.DrawLine(pen, bounds.Left, bounds.Top + bounds.Height - 1, bounds.Right - 1, bounds.Top + bounds.Height - 1);
					}
				}
				pen.Dispose();
				pen = null;
			}
		}

		private int GetImageKeyIndex(ExplorerBarGroup group)
		{
			// Images from the list are used only when the group has neither Image nor Icon.
			if (group.Image == null && group.Icon == null)
			{
				try
				{
					if (this.ImageList != null)
					{
						// A disabled group, or a disabled control, tries DisabledImageKey first. A
						// focused group tries FocusImageKey first. If that key is missing, both
						// fall back to ImageKey, and -1 means nothing matched or an exception
						// occurred.
						if (!group.Enabled || !this.Enabled)
						{
							if (group.DisabledImageKey.Length > 0 && this.it.Images.ContainsKey(group.DisabledImageKey))
							{
								return this.it.Images.IndexOfKey(group.DisabledImageKey);
							}
						}
						else
						{
							if (group.a() == ItemState.Focus || group.a() == ItemState.SelectedFocus)
							{
								if (group.FocusImageKey.Length > 0 && this.it.Images.ContainsKey(group.FocusImageKey))
								{
									return this.it.Images.IndexOfKey(group.FocusImageKey);
								}
							}
						}
						if (group.ImageKey.Length > 0 && this.it.Images.ContainsKey(group.ImageKey))
						{
							return this.it.Images.IndexOfKey(group.ImageKey);
						}
					}
				}
				catch
				{
					return -1;
				}
			}
			return -1;
		}

		private int GetImageIndex(ExplorerBarGroup group)
		{
			if (group.Image == null && group.Icon == null)
			{
				try
				{
					if (this.it != null)
					{
						if (!group.Enabled || !this.Enabled)
						{
							// Indices are range-checked against the list. Example: ImageIndex 5
							// with 3 images is skipped and the control-wide jy key and then jx
							// index are tried.
							if (group.DisabledImageIndex >= 0 && group.DisabledImageIndex < this.it.Images.Count)
							{
								return group.DisabledImageIndex;
							}
						}
						else
						{
							if (group.a() == ItemState.Focus || group.a() == ItemState.SelectedFocus)
							{
								if (group.FocusImageIndex >= 0 && group.FocusImageIndex < this.it.Images.Count)
								{
									return group.FocusImageIndex;
								}
							}
						}
						if (group.ImageIndex >= 0 && group.ImageIndex < this.it.Images.Count)
						{
							return group.ImageIndex;
						}
						if (this.jy.Length > 0 && this.it.Images.ContainsKey(this.jy))
						{
							return this.it.Images.IndexOfKey(this.jy);
						}
						if (this.jx >= 0 && this.jx < this.it.Images.Count)
						{
							return this.jx;
						}
					}
				}
				catch
				{
					return -1;
				}
			}
			return -1;
		}

		private Image GetGroupImage(ExplorerBarGroup group)
		{
			// Image always wins. If the group has an Icon, both index lookups return -1 and the
			// result is null.
			if (group.Image != null)
			{
				return group.Image;
			}
			try
			{
				if (this.it != null)
				{
					int index = this.GetImageKeyIndex(group);
					if (index == -1)
					{
						index = this.GetImageIndex(group);
					}
					if (index >= 0 && index < this.it.Images.Count)
					{
						return this.it.Images[index];
					}
				}
			}
			catch
			{
				return null;
			}
			return null;
		}

		private void DrawRecoloredImage(Graphics g, Image image, Rectangle bounds, Color color)
		{
			// Pixels of exactly Color.Black are remapped to the given color, and the image is
			// drawn at its own size, centered. Example: a 16x16 image in 20x18 bounds lands at
			// offset (2, 1).
			ImageAttributes imageAttributes = new ImageAttributes();
			ColorMap colorMap = new ColorMap();
			colorMap.NewColor = color;
			colorMap.OldColor = Color.Black;
			ColorMap[] remapTable = new ColorMap[1];
			remapTable[0] = colorMap;
			imageAttributes.SetRemapTable(remapTable);
			Rectangle destination = new Rectangle(bounds.Left + (bounds.Width - image.Width) / 2, bounds.Top + (bounds.Height - image.Height) / 2, image.Width, image.Height);
			g.DrawImage(image, destination, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttributes);
			imageAttributes.Dispose();
		}

		private void DrawCloseButton(Graphics g, ExplorerBarGroup group, ExplorerBarFormatStyle formatStyle)
		{
			// Hot needs the group and the control enabled as well as group.b().
			bool enabled = group.Enabled && this.Enabled;
			bool hot = enabled && group.b();
			// The button is drawn only when ShowCloseButton is set and group.a() gives a nonempty
			// rectangle.
			if (group.ShowCloseButton && group.a() != Rectangle.Empty)
			{
				bool themed = this.a(Janus.Windows.ExplorerBar.ThemedArea.GroupHeader);
				VisualStyle visualStyle = this.b(ExplorerArea.GroupHeader);
				switch (visualStyle)
				{
					case VisualStyle.Office2007:
						this.h().PaintButton(g, group.a(), hot, enabled);
						break;
					case VisualStyle.Office2010:
						this.j().PaintButton(g, group.a(), hot, enabled);
						break;
					// Office2003 without theming, like VS2005, paints only while hot: a blended
					// fill and a highlight-colored outline.
					case VisualStyle.Office2003:
						if (themed)
						{
							this.jp.a(g, group.a(), hot, enabled);
						}
						else if (hot)
						{
							Brush brush = new SolidBrush(this.GetCloseButtonHotColor());
							if (brush != null)
							{
								g.FillRectangle(brush, group.a());
							}
							Color borderColor = SystemColors.Highlight;
							if (this.k() != null)
							{
								borderColor = this.k().HighlightColor;
							}
							using (Pen pen = new Pen(borderColor))
							{
								JNSV.a(g, pen, group.a());
							}
							brush.Dispose();
							brush = null;
						}
						break;
					case VisualStyle.VS2010:
						this.i().a(g, group.a(), hot, enabled);
						break;
					case VisualStyle.VS2005:
						if (hot)
						{
							Brush brush = new SolidBrush(this.GetCloseButtonHotColor());
							if (brush != null)
							{
								g.FillRectangle(brush, group.a());
							}
							Color borderColor = SystemColors.Highlight;
							if (this.k() != null)
							{
								borderColor = this.k().HighlightColor;
							}
							using (Pen pen = new Pen(borderColor))
							{
								JNSV.a(g, pen, group.a());
							}
							brush.Dispose();
							brush = null;
						}
						break;
					default:
						// The themed default path paints the button and returns early, so the
						// recolored glyph below is not drawn over it.
						if (themed)
						{
							this.jp.a(g, group.a(), group.a(), hot, enabled);
							return;
						}
						JNSV.a(g, group.a(), hot, formatStyle, group.a());
						break;
				}
				Image closeImage = JNSV.a(JNSN.c());
				Rectangle closeBounds = group.a();
				if (closeImage != null)
				{
					Color glyphColor;
					// A disabled button uses gray text. A hot special group outside the VS styles
					// uses control text. All other cases use the style's fore color. The colors
					// come from k() when it exists, otherwise from system colors.
					if (enabled)
					{
						if (group.SpecialGroup && visualStyle != VisualStyle.VS2005 && visualStyle != VisualStyle.VS2010 && hot)
						{
							if (this.k() != null)
							{
								glyphColor = this.k().ControlTextColor;
							}
							else
							{
								glyphColor = SystemColors.ControlText;
							}
						}
						else
						{
							glyphColor = formatStyle.ForeColor;
						}
					}
					else if (this.k() != null)
					{
						glyphColor = this.k().GrayTextColor;
					}
					else
					{
						glyphColor = SystemColors.GrayText;
					}
					this.DrawRecoloredImage(g, closeImage, closeBounds, glyphColor);
				}
			}
		}

		private Color GetCloseButtonHotColor()
		{
			Color controlColor;
			Color highlightColor;
			Color windowColor;
			if (this.k() != null)
			{
				controlColor = this.k().ControlColor;
				highlightColor = this.k().HighlightColor;
				windowColor = this.k().WindowColor;
			}
			else
			{
				controlColor = SystemColors.Control;
				windowColor = SystemColors.Window;
				highlightColor = SystemColors.Highlight;
			}
			// Control color is blended with highlight at 0.1, then with window at 0.33. If the
			// average channel brightness is 0.85 or more, the first blend is mixed with black
			// before the window blend. Example: brightness 0.9 gives factor 0.45, so the black
			// weight passed is 0.55.
			Color blended = JNSV.a(controlColor, highlightColor, 0.1f);
			Color result = JNSV.a(blended, windowColor, 0.33f);
			float brightness = (result.R + result.G + result.B) / 3f / 255f;
			if (brightness >= 0.85f)
			{
				float factor = brightness - 0.45f;
				return JNSV.a(JNSV.a(blended, Color.Black, 1f - factor), windowColor, 0.33f);
			}
			return result;
		}
	}
}
