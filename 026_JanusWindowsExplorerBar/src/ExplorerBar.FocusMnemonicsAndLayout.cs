/*
 * Keeps the bar tied to its hosting form, routes keyboard mnemonics and focus to groups and items,
 * and computes the bounds of every group, item and hosted container control. Layout runs through
 * AdjustSize, which sizes the control behind borderControl and the scroll bar scrollBar and then either does a
 * single-column pass itself or hands off to AdjustSizeColumns when Columns is not 1. Both passes
 * stack captions, item rows and container heights in steps of Spacing, then turn the total height
 * into 8-pixel scroll lines for UpdateScrolBars. Showing or hiding scrollBar changes the usable width, so
 * the passes call AdjustSize again after such a change. The inLayout flag blocks reentry while a pass is
 * running, and layoutDone and contentHeight record that a layout has run and the content height it produced.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar.Design;
using Janus.Windows.Common;
using System.Security.Permissions;
using Janus.Windows.Common.Layouts;
#pragma warning disable 67
namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar : Control, JNSD, ISupportInitialize, IVisualStyleManagerListener, IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, System.Configuration.IPersistComponentSettings
	{
	    /// <summary>
	    /// Every group receives Rectangle.Empty through c before the relayout, so no group keeps
	    /// bounds from the previous reading direction.
	    /// </summary>
	    protected override void OnRightToLeftChanged(EventArgs e)
		{
		    foreach (ExplorerBarGroup group in this.groups) {
		        group.SetHeaderBounds(Rectangle.Empty);
		    }
		    this.AdjustSize();
			base.OnRightToLeftChanged(e);
		}
		/// <summary>
		/// Repaints when a group or item is already active. Otherwise it makes the first group
		/// active only if nd is already set. This method sets nd itself at the end, so the fallback
		/// depends on an earlier call having run.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			if (this.ActiveGroup != null || this.ActiveItem != null)
				this.Invalidate();
			else if (this.nd && this.ShowFocusRectangle && this.Groups.Count > 0)
			{
				this.ActiveGroup = this.groups[0];
				this.Invalidate();
			}
			this.nd = true;
		}
		/// <summary>
		/// A directed selection, such as tabbing in, always makes the first group active when focus
		/// rectangles are shown and groups exist, and it also sets kt.
		/// </summary>
		protected override void Select(bool directed, bool forward)
		{
			base.Select(directed, forward);
            if (this.ShowFocusRectangle && this.Groups.Count > 0) { this.ActiveGroup = this.Groups[0]; this.kt = true; }
        }
	    /// <summary>
	    /// Rebinds the watched form whenever the control moves to another parent. The UIPermission
	    /// assert stops the stack walk, so FindForm can run for callers that lack window
	    /// permission.
	    /// </summary>
	    protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			UIPermission up = new UIPermission(UIPermissionWindow.AllWindows);
			up.Assert();
			try
			{
				this.FormListening = FindForm();
			}
			finally
			{
				UIPermission.RevertAssert();
			}
		}
		/// <summary>
		/// Looks up the form again only when one can already be found. The getter calls FindForm
		/// itself whenever parentForm is null.
		/// </summary>
		protected override void OnParentVisibleChanged(EventArgs e)
		{
			base.OnParentVisibleChanged(e);
			if (this.FormListening != null)
			{
				UIPermission up = new UIPermission(UIPermissionWindow.AllWindows);
				up.Assert();
				try
				{
					this.FormListening = FindForm();
				}
				finally
				{
					UIPermission.RevertAssert();
				}
			}
		}
        /// <summary>
        /// Without a bound form the getter returns FindForm's result without storing it, so only
        /// the setter ever hooks events or the message filter.
        /// </summary>
        private Form FormListening
		{
			get
			{
				if (parentForm == null)
				{
					UIPermission up = new UIPermission(UIPermissionWindow.AllWindows);
					up.Assert();
					try
					{
						return FindForm();
					}
					finally
					{
						UIPermission.RevertAssert();
					}
				}
				else
					return parentForm;
			}
			set
			{
				// Assigning the same form again does nothing, so handlers and the message filter
				// are never added twice. Activated and Deactivate share one handler, because
				// either change calls for a repaint of the active group.
				if (parentForm != value)
				{

					if (parentForm != null)
					{
						parentForm.Activated -= FormListening_Activated;
						parentForm.Deactivate -= FormListening_Activated;
						SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
						sp.Assert();
						try
						{
							// Any exception from removing the filter is swallowed, so the new form
							// is still bound.
							Application.RemoveMessageFilter(this);
						}
						catch { ;}
						finally
						{
							SecurityPermission.RevertAssert();
						}
					}
					parentForm = value;
					if (parentForm != null)
					{
						parentForm.Activated += FormListening_Activated;
						parentForm.Deactivate += FormListening_Activated;
					    SecurityPermission sp1 = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
						sp1.Assert();
						try
						{
							Application.AddMessageFilter(this);
						}
						finally
						{
							SecurityPermission.RevertAssert();
						}
					}
				}
			}
		}
        /// <summary>
        /// Repaints on window activation changes only when a group is active.
        /// </summary>
        void FormListening_Activated(object sender, EventArgs e)
		{
			if (ActiveGroup != null)
				Invalidate();
		}
		/// <summary>
		/// The exact-type comparison means subclasses of ExplorerBarContainerControl are not linked
		/// to the bar here and get no Enter or Leave handlers.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if (e.Control.GetType() == typeof(ExplorerBarContainerControl))
			{
				ExplorerBarContainerControl container = (ExplorerBarContainerControl)e.Control;
				container.explorerBar = this;
				container.Enter += ContainerControl_Enter;
				container.Leave += ContainerControl_Leave;
			}
		}
        /// <summary>
        /// Any ampersand counts, including a doubled one.
        /// </summary>
        bool HasMnemonic(string T)
		{
			int hotCharPos = T.IndexOf('&');

			if (hotCharPos != -1)
				return true;
			return false;
		}
        /// <summary>
        /// Returns the character after the first '&amp;'. For "A&amp;&amp;B" that is '&amp;'. When
        /// '&amp;' is the last character, the default '0' is returned.
        /// </summary>
        char GetMnemonicChar(string T)
		{
			int hotCharPos = T.IndexOf('&');
			char hotChar = '0';

			if (hotCharPos != -1 && hotCharPos < (T.Length - 1))
				hotChar = T[hotCharPos + 1];

			return hotChar;
		}
		[UIPermission(SecurityAction.LinkDemand, Window=UIPermissionWindow.AllWindows)]
		protected override bool ProcessMnemonic(char charCode)
		{
			if (Enabled && Visible)
			{
				foreach (ExplorerBarGroup group in this.Groups)
				{
					if (group.Visible && group.Enabled && group.ShowGroupCaption)
					{
						if (this.HasMnemonic(group.Text))
						{
							char hotChar = char.ToLower(this.GetMnemonicChar(group.Text));
							if (char.ToLower(charCode) == hotChar)
							{
								GroupEventArgs args = new GroupEventArgs(group);
								if (group.Expandable)
									group.Expanded = !group.Expanded;
								this.OnGroupClick(args);
								return true;
							}
						}

						foreach (ExplorerBarItem item in group.Items)
							if (item.Enabled && item.Group.Enabled && item.Visible && this.HasMnemonic(item.Text))
							{
								char hotChar = char.ToLower(this.GetMnemonicChar(item.Text));
								if (char.ToLower(charCode) == hotChar)
								{
									item.InvokeOnClick();
									return true;
								}
							}
					}
				}
			}
			return base.ProcessMnemonic(charCode);
		}
        /// <summary>
        /// Lays out groups left to right in up to Columns columns. Each column keeps its own
        /// running height, and each group lands below the tallest of the columns it spans.
        /// </summary>
        void AdjustSizeColumns(Graphics g, int width)
		{
			int columns = this.columns;

			int descColumns = 0;
		    foreach (ExplorerBarGroup group1 in this.groups) {
		        if (group1.Visible)
		            descColumns += group1.ColumnSpan;
		    }
		    // Visible ColumnSpan values are summed, and the column count is capped at that sum.
		    // Spans of 0 add nothing, so three visible groups with span 0 give a sum of 0, and the
		    // count falls back to 1.
		    if (descColumns < columns) columns = descColumns;
			if (columns == 0) columns = 1;

			int gapWidth = this.columnSeparation; // horisontal gap width
			// Example: width 502, 3 columns, gap 10 gives (502 - 20) / 3 = 160 per column, and
			// colDiff = 502 - 20 - 480 = 2. The leftover 2 pixels are added to a group's width
			// when it starts in the last column.
			int widthPerColumn = ((width - (columns - 1) * gapWidth) / columns);
			if (widthPerColumn < 0) widthPerColumn = 0;
			ExplorerBarFormatStyle standarGstyle = new ExplorerBarFormatStyle(groupsFormatStyle);
			ExplorerBarFormatStyle itemsGstyle = new ExplorerBarFormatStyle(itemsFormatStyle);

		    this.me = false;

			int[] columnHeigts = new int[columns];
			// Every column starts at the same top, shifted up by scrollLine * 8. The same shift is added
			// back at the end, so contentHeight does not depend on scrollLine.
			int h = this.layoutArea.Top + GetTopMargin() - scrollLine * 8;
			for (int ww = 0; ww < columns; ww++)
				columnHeigts.SetValue(h, ww);
			int maxH = h;
			int top = h;
            int col = 1;
            int colY = this.layoutArea.Left + GetLeftMargin();
            int colDiff = width - (columns - 1) * gapWidth - (widthPerColumn * columns);
            int colSpan = 1;
            int colWidth = widthPerColumn;
	        foreach (ExplorerBarGroup group in this.groups) {
	            {
	                colWidth = widthPerColumn;
	                if (group.Visible) {
	                    bool added = false;
	                    int descWidthDelta = 0;
	                    int itemXIndent = 0;
	                    int itemYIndent = 0;
	                    int itemYEndIndent = 0;
	                    // After the last column the next group wraps back to column 1 and starts a
	                    // new row.
	                    if (col > columns) {
	                        col = 1;
	                        colWidth -= colDiff;

	                    }
	                    else if (col == columns) colWidth += colDiff;

	                    // Advances from the previous group's position by its span. Example:
	                    // previous span 1, width 160, gap 10 gives colY += 170 - 1 = 169.
	                    if (col == 1) colY = this.layoutArea.Left + GetLeftMargin();
	                    else colY += (colWidth + gapWidth)*colSpan - colSpan;


	                    ExplorerBarFormatStyle groupStyle = standarGstyle.GetUpdatedStyle(group.StateStyles.FormatStyle);
	                    // A span of 0, or a span wider than what remains of the row, fills the
	                    // rest of the row. Example: starting in column 2 of 3 gives a span of 2.
	                    if (group.ColumnSpan == 0) colSpan = columns - (col - 1);
	                    else if (group.ColumnSpan > columns - (col - 1)) colSpan = columns - (col - 1);
	                    else colSpan = group.ColumnSpan;
	                    if (colSpan > 1) mo = true;
	                    // The group's top is the largest running height among its spanned columns,
	                    // never less than the initial top, so it clears every group above it.
	                    maxH = top;
	                    for (int i = 0; i < colSpan; i++) {
	                        h = columnHeigts[(col + i) - 1];
	                        if (h > maxH) maxH = h;
	                    }

	                    group.ColumnIndex = col;
	                    h = maxH;
	                    // A spanning group covers the gaps between its columns. Example: span 2,
	                    // width 160, gap 10 gives 330.
	                    colWidth = (widthPerColumn*colSpan);
	                    if (colSpan > 1) colWidth += (colSpan - 1)*gapWidth;

	                    var captionHeight = group.HeaderHeight;
	                    if (!group.ShowGroupCaption) captionHeight = 0;
	                    // A negative HeaderHeight means the caption is measured with
	                    // DesignTimeHeight. A hidden caption is forced to 0 first, so it is never
	                    // measured.
	                    if (captionHeight < 0)
	                        captionHeight = DesignTimeHeight(g, group, groupStyle);
	                    if (groupStyle != standarGstyle)
	                        groupStyle.Dispose();

	                    var rectangle = new Rectangle(colY,h, colWidth, captionHeight);
	                    group.SetHeaderBounds(rectangle);
	                    h += captionHeight;

	                    // A container group hides every item container, since only the group's own
	                    // control is shown. A negative ContainerHeight is replaced by 100 and
	                    // written back to the group.
	                    if (group.Container) {
	                        me = true;
	                        added = true;
	                        if (group.ContainerControl == null)
	                            UpdateContainerControl(group);

	                        ExplorerBarContainerControl cont = group.ContainerControl;
	                        if (cont.ExplorerBar == null) {
	                            cont.explorerBar = this;
	                            cont.explorerBarGroup = group;
	                        }
	                        if (group.Expanded) {
	                            int contHeight = group.ContainerHeight;
	                            cont.Visible = true;
	                            if (contHeight < 0) {
	                                contHeight = 100;
	                                group.ContainerHeight = 100;
	                            }
	                            var containerRectangle = new Rectangle(colY, h, colWidth, contHeight);
	                            group.SetItemsAreaBounds(containerRectangle);
	                            if (!cont.Visible) cont.Visible = true;
	                            cont.Enabled = group.Enabled;
	                            h += contHeight;
	                        }
	                        else {
	                            cont.Visible = false;
	                            if (!DesignMode) group.SetItemsAreaBounds(Rectangle.Empty);
	                        }


	                        foreach (ExplorerBarItem item in group.Items) {
	                            if (item.Container) {
	                                item.SetActualBounds(Rectangle.Empty);
	                                if (item.ContainerControl != null) {
	                                    item.ContainerControl.Visible = false;
	                                }
	                            }
	                        }
	                        h += Spacing;
	                        for (int i = 0; i < colSpan; i++) {
	                            columnHeigts.SetValue(h, (col + i) - 1);
	                        }
	                    }
	                    else {
                            // Framed groups indent items by 1 pixel on the left and shrink them by
                            // 2. Office2003 and Office2007 also add 1 pixel above and 2 below,
                            // while other styles add 1 below.
                            if (ShowGroupFrame(group)) {
                                VisualStyle style = GetStyle(ExplorerArea.Items);
                                if (style == Janus.Windows.ExplorerBar.VisualStyle.Office2003 || style == Janus.Windows.ExplorerBar.VisualStyle.Office2007) {
                                    itemYIndent = 1; itemYEndIndent = 2; itemXIndent = 1; descWidthDelta = 2;
                                }
                                else {
                                    itemYIndent = 0; itemYEndIndent = 1; itemXIndent = 1; descWidthDelta = 2;
                                }
                            }
	                        // Collapsed groups and hidden items receive Rectangle.Empty through c,
	                        // and their container controls are hidden. Visible item containers
	                        // with a negative ContainerHeight get 24, written back to the item.
	                        foreach (ExplorerBarItem item in group.Items) {
	                            if (group.Expanded && item.Visible) {
	                                added = true;
	                                if (item.Container) {
	                                    me = true;
	                                    if (item.ContainerControl == null) UpdateContainerControl(item);
	                                    ExplorerBarContainerControl cont = item.ContainerControl;
	                                    if (cont.ExplorerBar == null) {
	                                        cont.explorerBar = this;
	                                        cont.explorerBarItem = item;
	                                    }
	                                    int contHeight = item.ContainerHeight;
	                                    cont.Visible = true;
	                                    if (contHeight < 0) {
	                                        contHeight = 24;
	                                        item.ContainerHeight = 24;
	                                    }
	                                    var contRectangle = new Rectangle(colY + itemXIndent, h + itemYIndent,
	                                        colWidth - descWidthDelta, contHeight);
	                                    item.SetActualBounds(contRectangle);
	                                    if (!cont.Visible) cont.Visible = true;
	                                    cont.Enabled = item.Enabled;
	                                    h += contHeight;
	                                }
	                                else {
	                                    ExplorerBarFormatStyle tempGstyle = itemsGstyle.GetUpdatedStyle(group.ItemsStateStyles.FormatStyle);
	                                    ExplorerBarFormatStyle thisGstyle = tempGstyle.GetUpdatedStyle(item.StateStyles.FormatStyle);

	                                    // A negative item Height is measured against the column
	                                    // width, with the frame flag passed on.
	                                    int itemheight = item.Height;
	                                    if (itemheight < 0) itemheight = DesignTimeHeight(g, item, thisGstyle, colWidth, ShowGroupFrame(group));
	                                    var itemRectangle = new Rectangle(colY + itemXIndent, h + itemYIndent,
	                                        colWidth - descWidthDelta, itemheight);
	                                    item.SetActualBounds(itemRectangle);
	                                    h += itemheight;
	                                    if (thisGstyle != tempGstyle) thisGstyle.Dispose();
	                                    tempGstyle.Dispose();
	                                }
	                            }
	                            else {
	                                item.SetActualBounds(System.Drawing.Rectangle.Empty);
	                                if (item.ContainerControl != null) {
	                                    item.ContainerControl.Visible = false;
	                                    me = true;
	                                }
	                            }
	                        }
	                        h += itemYEndIndent;
	                        // The group body runs from the caption's bottom to the current height.
	                        // Spacing is added only when the body is taller than 1 pixel or the
	                        // caption has height, and the body becomes empty when nothing was
	                        // placed.
	                        group.SetItemsAreaBounds(new Rectangle(colY, group.GetHeaderBounds().Bottom, colWidth,
	                            h - group.GetHeaderBounds().Bottom));
	                        if (group.GetItemsAreaBounds().Height > 1 || group.GetHeaderBounds().Height != 0) h += Spacing;
	                        if (!added) group.SetItemsAreaBounds(Rectangle.Empty);
	                        // All spanned columns share the new bottom, so the next group in any
	                        // of them starts below this one.
	                        for (int i = 0; i < colSpan; i++) {
	                            columnHeigts.SetValue(h, (col + i) - 1);
	                        }
	                    }

	                    col = col + colSpan;
	                }
	                else {
	                    // Hidden groups clear the rectangles of the group and all its items and
	                    // hide every container control, so no stale control stays on screen.
	                    group.SetHeaderBounds(Rectangle.Empty);
	                    group.SetItemsAreaBounds(Rectangle.Empty);
	                    if (group.ContainerControl != null) {
	                        group.ContainerControl.Visible = false;
	                    }
	                    foreach (ExplorerBarItem item in group.Items) {
	                        item.SetActualBounds(System.Drawing.Rectangle.Empty);
	                        if (item.ContainerControl != null) {
	                            item.ContainerControl.Visible = false;
	                        }
	                    }
	                }
	            }
	        }
            // The content height is the tallest column.
            maxH = columnHeigts[0];
            for (int ww = 0; ww < columns; ww++)
			{
				h = columnHeigts[ww];
				if (h > maxH) maxH = h;
			}
			lm = 30;
			h = maxH;
			standarGstyle.Dispose();
			itemsGstyle.Dispose();
			layoutDone = true;

			// Removes the Spacing added after the last group and undoes the scrollLine * 8 shift.
			h = h - Spacing;
			h = h + scrollLine * 8;
			contentHeight = h;
			if (h < this.layoutArea.Bottom) h = this.layoutArea.Bottom;
			// Heights are counted in 8-pixel lines. Example: a viewport 400 high with top 0 and
			// content 650 high gives 50 visible lines and 650 / 8 - 1 = 80 total, so scrollBar is
			// enabled.
			inLayout = false;
			int visibleYLines = this.layoutArea.Height / 8;
			int totalYLines = h / 8 - 1;
			// Example: bottom 400 and content 408 gives 51 - 1 = 50 lines, which equals the 50
			// visible lines. The extra line lets the last 8 pixels scroll into view.
			if (totalYLines == visibleYLines && h > this.layoutArea.Bottom) totalYLines++;				
			this.UpdateScrolBars(0, totalYLines, visibleYLines, scrollLine);
			if (visibleYLines >= totalYLines)
				scrollBar.Enabled = false;
			else
				scrollBar.Enabled = true;

			// With VerticalScrollBar set to Never, scrollBar is always hidden, and the layout is rerun
			// only if it was visible.
			if (this.VerticalScrollBar == VerticalScrollBar.Never)
			{
				if (scrollBar.Visible)
				{
					scrollBar.Visible = false;
					this.AdjustSize();
					return;
				}
				else
					scrollBar.Visible = false;
				return;
			}

			// Under Automatic, scrollBar is hidden when nothing can scroll and shown otherwise. A change
			// in its visibility changes the usable width, so AdjustSize is called again when animationRunning is
			// not set.
			if (! scrollBar.Enabled && this.VerticalScrollBar == VerticalScrollBar.Automatic)
			{
				scrollLine = 0;
					if (scrollBar.Visible)
					{
						scrollBar.Visible = false;
						if (!animationRunning && (!scrollBar.Visible)) 
						{ 
							if (ln) lm = 30 + scrollBar.Width + 1;							
							AdjustSize(g);
							return;
						}
					}
					else
					{
						scrollBar.Visible = false;
						return;
					}
			}
			else if (scrollBar.Visible == false) 
			{
				scrollBar.Visible = true;
				if (!animationRunning && (scrollBar.Visible)) 
				{ 
					if (ln) lm = 30;							
					AdjustSize(g);
					return;
				}
			}
			else
				scrollBar.Visible = true;
			
		}

	    /// <summary>
	    /// Returns 0 at design time. Otherwise it runs a layout with a temporary Graphics if none
	    /// has run yet, so the returned contentHeight is current.
	    /// </summary>
	    [Browsable(false)]
		[DefaultValue(0)]
		public int InnerHeight
		{
			get
			{
				if (this.DesignMode) return 0;

				if (!this.layoutDone)
				{
					using(Graphics Grp = this.CreateGraphics())
						AdjustSize(Grp);
				}				
				return contentHeight;
			}
		}

	    /// <summary>
	    /// Single-column layout, and the entry point for every relayout.
	    /// </summary>
	    internal void AdjustSize(Graphics g)
		{
			// inLayout blocks reentry while a pass runs. It is cleared before the scroll bar step at the
			// end, so the nested calls made there run a full pass.
			if (inLayout) return;
			inLayout = true;
			ln = false;
			mo = false;
			this.me = false;
			this.SetVerticalOffSets();
			// The groups are laid out in the area OnPaint paints them in (layoutArea = ClientRectangle), which
			// the border step of the last paint may have left narrower or stale after a resize.
			this.layoutArea = this.ClientRectangle;

			// borderControl is created once, added to Controls if missing, sized to the client area, and
			// shown only while borderWidth is not 0.
			if (borderControl == null) borderControl = new ItemsContainerControl(this);
			if (!Controls.Contains(borderControl)) Controls.Add(borderControl);

		    borderControl.BorderWidth = borderWidth;
			borderControl.Bounds = ClientRectangle;
			borderControl.Visible = (borderWidth != 0);

			// benchmark test...
			long x = DateTime.Now.Ticks;
			// scrollBar takes the right edge of the viewport, or the left edge when RightToLeft is Yes.
			// Its width is the system's vertical scroll arrow height.
			int scrollBarWidth = SystemInformation.VerticalScrollBarArrowHeight;
            if (this.RightToLeft == RightToLeft.No)
                scrollBar.SetBounds(this.layoutArea.Right - scrollBarWidth, this.layoutArea.Top, scrollBarWidth, this.layoutArea.Height);
            else
                scrollBar.SetBounds(this.layoutArea.Left, this.layoutArea.Top, scrollBarWidth, this.layoutArea.Height);
            int h = this.layoutArea.Top + GetTopMargin() - scrollLine * 8;
            int colY = this.layoutArea.Left + GetLeftMargin();
            int width = 0;
            
			// When scrollBar is visible its width is removed from the layout width, and right-to-left
			// layouts also move the start past it.
			if (scrollBar.Visible)
			{
				width = (this.layoutArea.Width - GetLeftMargin() - GetRightMargin() - scrollBarWidth);
				if (RightToLeft == RightToLeft.Yes)
					colY += scrollBarWidth;

			}
			else
				width = this.layoutArea.Width - GetLeftMargin() - GetRightMargin();

			// Any value of Columns other than 1 hands the layout to AdjustSizeColumns, provided
			// groups exist. That path returns early and skips borderControl.BringToFront.
			if (this.columns != 1 && this.groups.Count > 0)
			{
				this.AdjustSizeColumns(g, width);
				inLayout = false;
				return;
			}
			int descWidthDelta = 0;
			int itemXIndent = 0;
			int itemYIndent = 0;
			int itemYEndIndent = 0;
			// The cascade starts from the base group and item styles. Every derived style is
			// released with th once it has been used.
			ExplorerBarFormatStyle standarGstyle = new ExplorerBarFormatStyle(itemCustomGroupStateStyles.FormatStyle);
			ExplorerBarFormatStyle itemsGstyle = new ExplorerBarFormatStyle(itemStateStyles.FormatStyle);

		    bool added = false;

			foreach (ExplorerBarGroup group in groups)
			{
				if (group.Visible)
				{
				    added = false;
				    ExplorerBarFormatStyle groupStyle = standarGstyle.GetUpdatedStyle(group.StateStyles.FormatStyle);

                    int captionHeight = group.HeaderHeight;
                    if (!group.ShowGroupCaption) captionHeight = 0;
                    if (captionHeight < 0)
						captionHeight = DesignTimeHeight(g, group, groupStyle);
					if (groupStyle != standarGstyle)
						groupStyle.Dispose();

                    var rectangle = new Rectangle(colY,h, width, captionHeight);
                    group.SetHeaderBounds(rectangle);
					h += captionHeight;
					descWidthDelta = 0;
					itemXIndent = 0;
					itemYIndent = 0;
					itemYEndIndent = 0;
                    // A container group shows only its own control and hides every item container.
                    // A negative ContainerHeight is replaced by 100 and written back to the group.
                    if (@group.Container)
					{
						me = true;
                        added = true;
                        if (group.ContainerControl == null)
                            UpdateContainerControl(group);

						ExplorerBarContainerControl cont = group.ContainerControl;
						if (cont.ExplorerBar == null)
						{
							cont.explorerBar = this;
							cont.explorerBarGroup = group;
						}
						if (group.Expanded)
						{
							int contHeight = group.ContainerHeight;
							cont.Visible = true;
							if (contHeight < 0)
							{
								contHeight = 100;
								group.ContainerHeight = 100;
							}
                            var containerRectangle = new Rectangle(colY, h, width, contHeight);
                            group.SetItemsAreaBounds(containerRectangle);
                            if (!cont.Visible) cont.Visible = true;
                            cont.Enabled = group.Enabled;
                            h += contHeight;
						}
						else
						{
							cont.Visible = false;
							if (!DesignMode) group.SetItemsAreaBounds(Rectangle.Empty);
						}
			
				
						foreach (ExplorerBarItem item in group.Items)
						{
							if (item.Container)
							{
                                item.SetActualBounds(Rectangle.Empty);
								if (item.ContainerControl != null) 
								{ 
									item.ContainerControl.Visible = false; 	
								}
							}
						}
                        h += Spacing;

					}
					else
					{
                        // Only Office2003, Office2007 and Standard frames indent items here.
                        // Standard adds 1 more pixel above and below when the caption is hidden or
                        // HeaderHeight is 0.
                        if (ShowGroupFrame(group)) {
                            VisualStyle style = this.GetStyle(ExplorerArea.Items);
                            if (style == Janus.Windows.ExplorerBar.VisualStyle.Office2003 || style == Janus.Windows.ExplorerBar.VisualStyle.Office2007) {
                                itemYIndent = 1; itemYEndIndent = 2; itemXIndent = 1; descWidthDelta = 2;
                            }
                            else if (style == Janus.Windows.ExplorerBar.VisualStyle.Standard) {
                                itemYIndent = 0; itemYEndIndent = 1; itemXIndent = 1; descWidthDelta = 2;
                                if (!group.ShowGroupCaption || group.HeaderHeight == 0) { itemYIndent++; itemYEndIndent++; }
                            }
                        }
						foreach (ExplorerBarItem item in group.Items)
						{
							if (group.Expanded && item.Visible)
							{
                                added = true;
                                if (item.Container)
								{
									me = true;
									if (item.ContainerControl == null)
										UpdateContainerControl(item);
									ExplorerBarContainerControl cont = item.ContainerControl;
									if (cont.ExplorerBar == null)
									{
										cont.explorerBar = this;
										cont.explorerBarItem = item;
									}
									int contHeight = item.ContainerHeight;
									cont.Visible = true;
									if (contHeight < 0)
									{
										contHeight = 24;
										item.ContainerHeight = 24;
									}
                                    // Item containers with a negative ContainerHeight get 24,
                                    // written back to the item, and follow the item's Enabled
                                    // state.
                                    var contRectangle = new Rectangle(colY + itemXIndent,h + itemYIndent, width - descWidthDelta, contHeight);
                                    item.SetActualBounds(contRectangle);
                                    if (!cont.Visible) cont.Visible = true;
									cont.Enabled = item.Enabled;
									h += contHeight;
								}
								else
								{
									ExplorerBarFormatStyle tempGstyle = itemsGstyle.GetUpdatedStyle(group.ItemsStateStyles.FormatStyle);
									ExplorerBarFormatStyle thisGstyle = tempGstyle.GetUpdatedStyle(item.StateStyles.FormatStyle);

									int itemheight = item.Height;
                                    if (itemheight < 0)
                                        itemheight = DesignTimeHeight(g, item, thisGstyle, width, this.ShowGroupFrame(group));
                                    var itemRectangle = new Rectangle(colY + itemXIndent, h + itemYIndent, width - descWidthDelta, itemheight);
                                    item.SetActualBounds(itemRectangle);
									h += itemheight;
									if (thisGstyle != tempGstyle) thisGstyle.Dispose();
									tempGstyle.Dispose();
								}
							}
							else
							{
                                item.SetActualBounds(Rectangle.Empty);
								if (item.ContainerControl != null) {
									item.ContainerControl.Visible = false;
									me = true;
								}
							}
						}
                        h += itemYEndIndent;
					    // The body spans from the caption's bottom to the current height. Spacing
					    // follows when the body is taller than 1 pixel or the caption has height,
					    // and groups with nothing placed get an empty body.
					    group.SetItemsAreaBounds(new Rectangle(colY, group.GetHeaderBounds().Bottom, width, h - group.GetHeaderBounds().Bottom));
                        if (group.GetItemsAreaBounds().Height > 1 || @group.GetHeaderBounds().Height != 0) h += Spacing;
					    if (!added) group.SetItemsAreaBounds(Rectangle.Empty);
					}
				}
				else
				{
                    group.SetHeaderBounds(Rectangle.Empty);
                    group.SetItemsAreaBounds(Rectangle.Empty);
					foreach (ExplorerBarItem item in group.Items)
					{
                        item.SetActualBounds(Rectangle.Empty);
						if (item.ContainerControl != null) {
							item.ContainerControl.Visible = false;
						}
					}
					if (group.ContainerControl != null) {
						group.ContainerControl.Visible = false;
					}
				}
			}

			// The same 8-pixel line arithmetic as the column layout follows. Here the extra line
			// is added whenever the total is within scrollLine of the visible count and the content runs
			// past the bottom.
			lm = 30;
			standarGstyle.Dispose();
			itemsGstyle.Dispose();
			layoutDone = true;
			h = h - Spacing;
			h = h + scrollLine * 8;
            contentHeight = h;
			if (h < this.layoutArea.Bottom) h = this.layoutArea.Bottom;
			int visibleYLines = this.layoutArea.Height/8;
			int totalYLines = h/8-1;
			inLayout = false; 
            
            if (totalYLines <= visibleYLines + scrollLine && h > this.layoutArea.Bottom) totalYLines++;

		    this.UpdateScrolBars(0, totalYLines, visibleYLines, scrollLine);
		    if (visibleYLines >= totalYLines)
		        scrollBar.Enabled = false;
		    else
		        scrollBar.Enabled = true;
            // A change in scrollBar's visibility changes the usable width, so AdjustSize runs again with
            // the new width.
            if (this.VerticalScrollBar == VerticalScrollBar.Never)
			{
				if (scrollBar.Visible)
				{
					scrollBar.Visible = false;
					this.AdjustSize();
				}
				else
					scrollBar.Visible = false;
			}
			else if (scrollBar.Enabled == false && this.VerticalScrollBar == VerticalScrollBar.Automatic)
			{
                    // Under Automatic with nothing to scroll, scrollLine is reset to 0 before scrollBar is
                    // hidden.
                    scrollLine = 0;
					if (scrollBar.Visible)
					{
						scrollBar.Visible = false;
						if (!scrollBar.Visible) 
						{ 
							if (ln) lm = 30 + scrollBar.Width;							
							AdjustSize(g);
						}
					}
					else
						scrollBar.Visible = false;
			}
			else if (scrollBar.Visible == false) 
			{
				scrollBar.Visible = true;
				if (scrollBar.Visible) 
				{ 
					if (ln) lm = 30;							
					AdjustSize(g);
				}
			}
			else
				scrollBar.Visible = true;
			// Keeps borderControl above the hosted container controls added during the pass.
			borderControl.BringToFront();
			x = DateTime.Now.Ticks - x;
		}

        /// <summary>
        /// Values below 1 throw InvalidOperationException. Any other change relays the bar out.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(1)]
        [Description("Indicates the number of groups displayed horizontally across the ExplorerBar control.")]
        public int Columns {
            get { return columns; }
            set {
                if (columns != value) {
                    if (value < 1) {
                        throw new InvalidOperationException();
                    }
                    else {
                        columns = value;
                        this.AdjustSize();
                    }
                }
            }
        }
		internal bool InternalFlag
		{
			get { return internalFlag; }
			set
			{
				if (internalFlag != value)
				{
					internalFlag = value;
				}
			}
		}

		/// <summary>
		/// Values outside the enum throw InvalidEnumArgumentException. Switching to Never resets scrollLine
		/// to 0 before the relayout.
		/// </summary>
		[DefaultValue(VerticalScrollBar.Automatic)]
		[Category("Behavior")]
		[Description("Specifies when the vertical scroll bar will be visible.")]
		public VerticalScrollBar VerticalScrollBar {get {return verticalScrollBar;} set { if (!Enum.IsDefined(typeof(VerticalScrollBar), value)) throw new InvalidEnumArgumentException();
			if (verticalScrollBar != value) { verticalScrollBar = value; if (value == VerticalScrollBar.Never) scrollLine = 0; this.AdjustSize();} } }
	}
}
