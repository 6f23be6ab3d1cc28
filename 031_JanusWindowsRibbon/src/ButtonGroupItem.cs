/*
 * Lays out, paints and keyboard-navigates a ribbon button group as one container of child layout
 * items. CalculateFullItemWidth builds one child per visible command and sums their widths into
 * the group's width. ComputeLayout then places the children left to right, and painting, hit
 * testing and navigation all read that list and the areaBounds it sets. So CalculateFullItemWidth
 * must run before the others. Navigation skips separator children and hands off to the parent
 * navigator when the group has nothing further in the requested direction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Janus.Windows.Ribbon
{
	#region Internal classes for command layout engine
	
	#region Command group LayoutItem command

	internal class ButtonGroupItem : ContainerItem, ILayoutNavigator
	{
		public ButtonGroupItem(CommandBase command, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
		}

        /// <summary>
        /// Defaults to true. In the Office2010 style it adds 6 pixels to the computed width and
        /// makes PaintItems draw the three-line border at the right edge.
        /// </summary>
        private bool drawBorder = true;

		public bool DrawBorder
		{
			get { return drawBorder; }
			set { drawBorder = value; }
		}

		/// <summary>
		/// Uses the group command's own role when it sets one other than Default, otherwise reports
		/// Grouping.
		/// </summary>
		public override AccessibleRole AccessibleRole
		{
			get
			{
				if (CommandBase != null && CommandBase.AccessibleRole != AccessibleRole.Default)
				{
					return CommandBase.AccessibleRole;
				}

				return AccessibleRole.Grouping;
			}
		}

		/// <summary>
		/// Null when Command is not a ButtonGroup; AccessibleRole checks for that case.
		/// </summary>
		public ButtonGroup CommandBase
		{
            get
			{
				return Command as ButtonGroup;
			}
		}

		public override CommandType CommandType
		{
			get { return CommandType.ButtonGroup; }
		}

		/// <summary>
		/// The group itself never takes focus; navigation makes one of its children the active
		/// input item instead.
		/// </summary>
		public override bool Focusable
		{
			get
			{
				return false;
			}
		}

        // The space between the group's buttons.
        private int ButtonGroupDistance
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Starts from Owner.SmallItemHeight as a floor and raises it to the tallest adjusted child
		/// height. With no children it returns SmallItemHeight.
		/// </summary>
		public int GetFullItemHeight(int maximumHeight)
		{
			int maxHeight = Owner.SmallItemHeight;
			int num;

			foreach (LayoutItem layoutItemBase in CommandLayoutItems)
			{
				num = GetAdjustedHeight(layoutItemBase, maximumHeight);

				if (num > maxHeight)
				{
					maxHeight = num;
				}
			}

			return maxHeight;
		}

		/// <summary>
		/// Example, non-Office2010 style with visible children 20 and 30 wide: 4 + 20 + 30 + 1 * 0
		/// = 54. In Office2010 the base is 3, or 9 with the border.
		/// </summary>
		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			// The child list is rebuilt on every call, so children made by an earlier call are
			// dropped along with any layout they held.
			this.CommandLayoutItems = new List<LayoutItem>();
			LayoutItem layoutItem = null;
			int minWidth = 4;

			if (VisualStyle == VisualStyle.Office2010)
			{
				minWidth = 3;

				if (drawBorder)
				{
					minWidth += 6;
				}
			}

			foreach (CommandBase command in CommandBase.Commands)
			{
				if (command.Visible)
				{
					layoutItem = CreateLayoutItem(command);
					layoutItem.CalculateFullItemWidth(g, textRenderer, font);
					minWidth += layoutItem.Width;

					CommandLayoutItems.Add(layoutItem);
				}
			}

			if (CommandLayoutItems.Count > 0)
			{
				// ButtonGroupDistance is 0, so gaps add nothing here; ComputeLayout steps by the
				// same value, which keeps the two in agreement.
				minWidth += (CommandLayoutItems.Count - 1)*ButtonGroupDistance;
			}
			else
			{
				// An empty group still reserves one small image width, so it never collapses to
				// only the frame padding.
				minWidth += Owner.SmallImageSize.Width;
			}

			Width = minWidth;

			base.AssignItemWidth(minWidth);
		}

       	/// <summary>
       	/// The width argument is only stored in areaBounds. Each child keeps its own precomputed
       	/// width, and its height comes from GetAdjustedHeight capped at SmallItemHeight *
       	/// MaxItemRows.
       	/// </summary>
       	public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int height)
		{
			areaBounds = new Rectangle(left, top, width, height);

			int currentLeft = areaBounds.Left;

			// Children start 3 pixels in from the left edge. GetCommandAt returns the group's own
			// command for points in this margin.
			currentLeft += 3;

			int currentTop = areaBounds.Top;
            
			int mw;
			foreach (LayoutItem layoutItem in CommandLayoutItems)
			{
				mw = GetAdjustedHeight(layoutItem, Owner.SmallItemHeight * Owner.MaxItemRows);
				layoutItem.ComputeFrom = ComputeFrom;
				layoutItem.ComputeLayout(g, textRenderer, currentLeft, currentTop, layoutItem.Width, mw);
				currentLeft += layoutItem.Width + ButtonGroupDistance;
			}
		}

	    /// <summary>
	    /// A null selection means focus is entering the group, so the first item is chosen. If
	    /// selectedItem is not a child, IndexOf gives -1 and the scan starts at index 0.
	    /// </summary>
	    bool ILayoutNavigator.MoveNext(LayoutItem selectedItem)
		{
			if (selectedItem == null)
			{
				return ((ILayoutNavigator)this).SelectFirstItem();
			}

			int selectedIndex = CommandLayoutItems.IndexOf(selectedItem) + 1;

			for (int i = selectedIndex; i < CommandLayoutItems.Count; i++)
			{
				LayoutItem layoutItem = (LayoutItem)CommandLayoutItems[i];

				if (!(layoutItem.Command is SeparatorCommand))
				{
					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			// Passes this, not the child, so the parent moves past the whole group.
			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MoveNext(this);
			}

			return false;
		}       	
        
	    /// <summary>
	    /// A selection that is not a child gives an index of -2, so the loop is skipped and the
	    /// move goes straight to the parent.
	    /// </summary>
	    bool ILayoutNavigator.MovePrevious(LayoutItem selectedItem)
		{
			if (selectedItem == null)
			{
				return ((ILayoutNavigator)this).SelectLastItem();
			}

			int selectedIndex = CommandLayoutItems.IndexOf(selectedItem) - 1;

			for (int i = selectedIndex; i >= 0; i--)
			{
				LayoutItem layoutItem = (LayoutItem)CommandLayoutItems[i];

				if (!(layoutItem.Command is SeparatorCommand))
				{
					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MovePrevious(this);
			}

			return false;
		}

	    /// <summary>
	    /// Same scan as MoveNext, but when the group runs out of items it forwards MoveRight to the
	    /// parent.
	    /// </summary>
	    bool ILayoutNavigator.MoveRight(LayoutItem selectedItem)
		{
			if (selectedItem == null)
			{
				return ((ILayoutNavigator)this).SelectFirstItem();
			}

			int selectedIndex = CommandLayoutItems.IndexOf(selectedItem) + 1;

			for (int i = selectedIndex; i < CommandLayoutItems.Count; i++)
			{
				LayoutItem layoutItem = (LayoutItem)CommandLayoutItems[i];

				if (!(layoutItem.Command is SeparatorCommand))
				{
					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MoveRight(this);
			}

			return false;
		}

	    /// <summary>
	    /// Mirror of MoveRight; when the group runs out of items it forwards MoveLeft to the
	    /// parent.
	    /// </summary>
	    bool ILayoutNavigator.MoveLeft(LayoutItem selectedItem)
		{
			if (selectedItem == null)
			{
				return ((ILayoutNavigator)this).SelectLastItem();
			}

			int selectedIndex = CommandLayoutItems.IndexOf(selectedItem) - 1;

			for (int i = selectedIndex; i >= 0; i--)
			{
				LayoutItem layoutItem = (LayoutItem)CommandLayoutItems[i];

				if (!(layoutItem.Command is SeparatorCommand))
				{
					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MoveLeft(this);
			}

			return false;
		}

	    /// <summary>
	    /// Items in a group sit on one row, so vertical moves are always left to the parent. The
	    /// result is false when there is none.
	    /// </summary>
	    bool ILayoutNavigator.MoveDown(LayoutItem selectedItem)
		{
			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MoveDown(this);
			}

			return false;
		}

	    bool ILayoutNavigator.MoveUp(LayoutItem selectedItem)
		{
			if (LayoutItemOwner is ILayoutNavigator)
			{
				return ((ILayoutNavigator)LayoutItemOwner).MoveUp(this);
			}

			return false;
		}

	    /// <summary>
	    /// Picks the last non-separator child. If that child is a navigator that can select its own
	    /// last item, that selection stands; otherwise the child itself becomes active. Returns
	    /// false only when the list is empty or holds only separators.
	    /// </summary>
	    bool ILayoutNavigator.SelectLastItem()
		{
			for (int i = CommandLayoutItems.Count - 1; i >= 0; i--)
			{
				LayoutItem layoutItem = (LayoutItem)CommandLayoutItems[i];

				if (!(layoutItem.Command is SeparatorCommand))
				{
					if (layoutItem is ILayoutNavigator && (((ILayoutNavigator)layoutItem).SelectLastItem()))
					{
						return true;
					}

					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			return false;
		}
	
		/// <summary>
		/// Mirror of SelectLastItem, scanning from the front and descending into a nested
		/// navigator's first item.
		/// </summary>
		bool ILayoutNavigator.SelectFirstItem()
		{
			foreach (LayoutItem layoutItem in CommandLayoutItems)
			{
				if (!(layoutItem.Command is SeparatorCommand))
				{
					if (layoutItem is ILayoutNavigator && (((ILayoutNavigator)layoutItem).SelectFirstItem()))
					{
						return true;
					}

					Owner.ActiveInputItem = layoutItem;
					return true;
				}
			}

			return false;
		}

	    /// <summary>
	    /// Nested navigators add their own key tips. Other children get a tip only when their
	    /// command implements IKeyTipProvider and has a key tip.
	    /// </summary>
	    void ILayoutNavigator.AddKeyTips(Graphics g, RibbonTextRenderer textRenderer, Font font, IList<KeyTipItem> keyTips, bool showToolTip)
		{
			bool useCompatibleTextRendering = Owner.UseCompatibleTextRendering;
			
			foreach (LayoutItem layoutItem in CommandLayoutItems)
			{
				if (layoutItem is ILayoutNavigator)
				{
					((ILayoutNavigator)layoutItem).AddKeyTips(g, textRenderer, font, keyTips, showToolTip);
				}
				else if (layoutItem.Command is IKeyTipProvider)
				{
					IKeyTipProvider command = (IKeyTipProvider)layoutItem.Command;
					
					if (command.HasKeyTip)
					{
						KeyTipWindow keyTipTooltip = new KeyTipWindow(font, useCompatibleTextRendering, command.KeyTip, CommandBase.Ribbon.VisualStyle, CommandBase.Ribbon.ColorScheme);
						keyTipTooltip.CenterText = true;
						keyTipTooltip.Persistent = true;
						keyTipTooltip.IsEnabled = layoutItem.Command.IsEnabled;

						// The tip window is created and listed even when not shown. It is placed
						// at the child's key tip point, converted from parent-control to screen
						// coordinates.
						if (showToolTip)
						{
							keyTipTooltip.Show(Owner.ParentControl, Owner.ParentControl.PointToScreen(
								layoutItem.GetKeyTipLocation(g, textRenderer, font, command.KeyTip)));
						}

						KeyTipItem ki = new KeyTipItem(command.KeyTip, layoutItem.Command, layoutItem, keyTipTooltip, keyTipTooltip.IsEnabled);
						keyTips.Add(ki);
					}
				}
			}
		}

	    /// <summary>
	    /// Returns null outside the group. Over a child it returns that child's command, or asks a
	    /// nested navigator. Over the group but between children it returns the group's own
	    /// command.
	    /// </summary>
	    CommandBase ILayoutNavigator.GetCommandAt(int x, int y)
		{
			if (areaBounds.Contains(x, y))
			{
				foreach (LayoutItem layoutItem in CommandLayoutItems)
				{
					if (layoutItem.areaBounds.Contains(x, y))
					{
						if (layoutItem is ILayoutNavigator)
						{
							return ((ILayoutNavigator)layoutItem).GetCommandAt(x, y);
						}
						
						return layoutItem.Command;
					}
				}

				return CommandBase;
			}

			return null;
		}

	    /// <summary>
	    /// Searches depth first in child order, checking each child's own command before looking
	    /// inside it.
	    /// </summary>
	    LayoutItem ILayoutNavigator.GetCommandLayoutItem(CommandBase command)
		{
			foreach (LayoutItem layoutItem in CommandLayoutItems)
			{
				if (layoutItem.Command == command)
				{
					return layoutItem;
				}

				if (layoutItem is ILayoutNavigator)
				{
					LayoutItem layout = ((ILayoutNavigator)layoutItem).GetCommandLayoutItem(command);

					if (layout != null)
					{
						return layout;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Does nothing without an owner and parent control. Hosted controls are removed only if
		/// the parent currently contains them, and nested navigators clear their own.
		/// </summary>
		void ILayoutNavigator.RemoveControls()
		{
			if (Owner != null && Owner.ParentControl != null)
			{
				foreach (LayoutItem layoutItem in CommandLayoutItems)
				{
					if (layoutItem is ContainerControlItem)
					{
						Control control = ((ContainerControlItem)layoutItem).Control;

						if (Owner.ParentControl.Controls.Contains(control))
						{
							Owner.ParentControl.Controls.Remove(control);
						}
					}
					else if (layoutItem is ILayoutNavigator)
					{
						((ILayoutNavigator)layoutItem).RemoveControls();
					}
				}
			}
		}

	    /// <summary>
	    /// Children are painted only if they overlap the clip rectangle.
	    /// </summary>
	    private void PaintItems(Graphics g, RibbonTextRenderer textRenderer, RibbonColors scheme, Font font, Color foreColor, Rectangle clip)
		{
			for (int i = 0; i < CommandLayoutItems.Count; i++)
			{
				LayoutItem item = CommandLayoutItems[i];
				Rectangle intersect = Rectangle.Intersect(clip, item.areaBounds);
				if (intersect.Width > 0 && intersect.Height > 0)
				{
					item.Paint(g, textRenderer, scheme, font, foreColor, clip);
				}
			}

			if(DrawBorder)
			{
                // The gradient rectangle is grown one pixel upward so the blend spans slightly
                // beyond the drawn lines.
                Rectangle orig = areaBounds;
				Rectangle border = orig;
				border.Y -= 1;
				border.Height += 1;

				Blend blend = new Blend(3);
				blend.Positions = new float[] { 0, 0.5f, 1 };
				// Factors 0,1,0 give the dark line its end color at mid-height, fading back to the
				// start color at top and bottom.
				blend.Factors = new float[] { 0, 1, 0 };
				LinearGradientBrush brush = new LinearGradientBrush(border, scheme.SeparatorDarkStart, scheme.SeparatorDarkEnd, LinearGradientMode.Vertical);
				brush.Blend = blend;
				Pen pen = new Pen(brush);
				g.DrawLine(pen, orig.Right - 2, orig.Y, orig.Right - 2, orig.Bottom - 1);
               
				
				LinearGradientBrush brush2 = new LinearGradientBrush(border, scheme.SeparatorLightStart, scheme.SeparatorLightEnd, LinearGradientMode.Vertical);
				blend = new Blend(3);
				blend.Positions = new float[] { 0, 0.5f, 1 };
				// Factors 0,0.1,1 keep the light lines near their start color until the middle,
				// then reach the end color at the bottom.
				blend.Factors = new float[] { 0, 0.1f, 1 };
				brush2.Blend = blend;
				Pen pen2 = new Pen(brush2);
				// The dark line at Right-2 is flanked by light lines at Right-1 and Right-3. This
				// uses the border width that CalculateFullItemWidth reserves.
				g.DrawLine(pen2, orig.Right - 1, orig.Y, orig.Right - 1, orig.Bottom - 1);
				g.DrawLine(pen2, orig.Right - 3, orig.Y, orig.Right - 3, orig.Bottom - 1);

				pen2.Dispose();
				pen.Dispose();
				brush.Dispose();
				brush2.Dispose();
			}
		}

		/// <summary>
		/// In the non-Office2010 branch the outline is drawn first, so children paint over it. A
		/// separator follows each child except the last.
		/// </summary>
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if(VisualStyle == VisualStyle.Office2010)
			{
				PaintItems(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
			}
			else
			{
				DrawOutlineOffice(g, colorScheme);

				for (int i = 0; i < CommandLayoutItems.Count; i++)
				{
					LayoutItem layoutItem = CommandLayoutItems[i];

					Rectangle intersect = Rectangle.Intersect(clipRectangle, layoutItem.areaBounds);
					if (intersect.Width > 0 && intersect.Height > 0)
					{
						layoutItem.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);
					}

					if (i + 1 < CommandLayoutItems.Count)
					{
						DrawCommandSeparator(g, layoutItem.areaBounds.Right, colorScheme.ButtonGroupBorder);
					}
				}
			}
		}

		/// <summary>
		/// Draws two 1-pixel vertical lines, inset 1 from the top and 2 from the bottom. The first
		/// is the given color at alpha 30 at left, and the second is white at alpha 50 at left+1.
		/// </summary>
		private void DrawCommandSeparator(Graphics g, int left, Color c)
		{
			int top = areaBounds.Top + 1;

			Pen pen = new Pen(Color.FromArgb(30, c));
			g.DrawLine(pen, left, top, left, areaBounds.Bottom - 2);
			left++;
			pen.Dispose();

			pen = new Pen(Color.FromArgb(50, Color.White));
			g.DrawLine(pen, left, top, left, areaBounds.Bottom - 2);
			pen.Dispose();
		}

		/// <summary>
		/// Fills the interior inset by 1, then strokes two rounded rectangles with 4×4 corner arcs:
		/// an outer one in a border-to-dark gradient and an inner one, inset 1, as a white
		/// highlight. The returned rectangle, areaBounds inset by 1, is not used by Paint.
		/// </summary>
		private Rectangle DrawOutlineOffice(Graphics g, RibbonColors scheme)
		{
			Rectangle region = areaBounds;
			Rectangle region2 = region;
			region2.Inflate(-1, -1);

			DrawSubBackgroundOffice(g, region2, scheme);

			Color color = scheme.ButtonGroupBorder;
			Color darkColor = ControlPaint.Dark(color);

			// The brush rectangle starts one pixel higher than the outline, then is restored
			// before the path is built.
			region.Y -= 1;
			LinearGradientBrush brush = new LinearGradientBrush(region, Color.FromArgb(145, color), Color.FromArgb(50, darkColor), LinearGradientMode.Vertical);
			region.Y += 1;
			
			Pen pen = new Pen(brush);
			LinearGradientBrush brushS = new LinearGradientBrush(region2, Color.FromArgb(60, Color.White), Color.FromArgb(110, Color.White), LinearGradientMode.Vertical);		
			Pen penS = new Pen(brushS);

			// The caller's smoothing mode is saved and restored once both outlines are drawn.
			SmoothingMode mode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			GraphicsPath path = new GraphicsPath();
			path.AddArc(region.X, region.Y, 4, 4, -180, 90);
			path.AddLine(region.X + 2, region.Y, region.Right - 3, region.Y);
			path.AddArc(region.Right - 5, region.Y, 4, 4, -90, 90);
			path.AddLine(region.Right - 1, region.Y + 2, region.Right - 1, region.Bottom - 3);
			path.AddArc(region.Right - 5, region.Bottom - 5, 4, 4, 0, 90);
			path.AddLine(region.Right - 3, region.Bottom - 1, region.X + 2, region.Bottom - 1);
			path.AddArc(region.X, region.Bottom - 5, 4, 4, 90, 90);
			path.AddLine(region.X, region.Bottom - 3, region.X, region.Y + 2);
			g.DrawPath(pen, path);
			path.Dispose();

			region.Inflate(-1, -1);
			path = new GraphicsPath();
			path.AddArc(region.X, region.Y, 4, 4, -180, 90);
			path.AddLine(region.X + 2, region.Y, region.Right - 3, region.Y);
			path.AddArc(region.Right - 5, region.Y, 4, 4, -90, 90);
			path.AddLine(region.Right - 1, region.Y + 2, region.Right - 1, region.Bottom - 3);
			path.AddArc(region.Right - 5, region.Bottom - 5, 4, 4, 0, 90);
			path.AddLine(region.Right - 3, region.Bottom - 1, region.X + 2, region.Bottom - 1);
			path.AddArc(region.X, region.Bottom - 5, 4, 4, 90, 90);
			path.AddLine(region.X, region.Bottom - 3, region.X, region.Y + 2);
			g.DrawPath(penS, path);
			path.Dispose();

			g.SmoothingMode = mode;
			brush.Dispose();
			pen.Dispose();
			
			brushS.Dispose();
			penS.Dispose();

			return region;
		}
		
		/// <summary>
		/// Fills the top 40 percent and the rest with separate gradients. Example: a height of 20
		/// gives an 8-pixel top band and a 12-pixel bottom band. Empty rectangles are skipped.
		/// </summary>
		private void DrawSubBackgroundOffice(Graphics g, Rectangle rect, RibbonColors scheme)
		{
			if (rect.Width > 0 && rect.Height > 0)
			{
				int subH = (int)Math.Round(rect.Height*.4);
				Rectangle subR = new Rectangle(rect.X, rect.Y, rect.Width, subH);

				LinearGradientBrush subBrush = new LinearGradientBrush(subR, scheme.ButtonGroupTopStart, scheme.ButtonGroupTopEnd, LinearGradientMode.Vertical);
				g.FillRectangle(subBrush, subR);

				subBrush.Dispose();

				Rectangle mainR = new Rectangle(rect.X, rect.Y + subH, rect.Width, rect.Height - subH);
				// As with the outline, the bottom gradient is built one pixel higher than the area
				// it fills.
				mainR.Y -= 1;
				subBrush = new LinearGradientBrush(mainR, scheme.ButtonGroupBottomStart, scheme.ButtonGroupBottomEnd, LinearGradientMode.Vertical);
				mainR.Y += 1;
				g.FillRectangle(subBrush, mainR);

				subBrush.Dispose();
			}
		}

		/// <summary>
		/// Passes the same y to the base and to every child so the children stay aligned with the
		/// group.
		/// </summary>
		public override void MoveY(int y)
		{
			base.MoveY(y);
			
			foreach (LayoutItem layoutItem in CommandLayoutItems)
			{
				layoutItem.MoveY(y);
			}
		}

        /// <summary>
        /// Only an empty group offers a designer drop target: index 0 covering the whole group.
        /// Otherwise it returns null.
        /// </summary>
        internal override Janus.Windows.Ribbon.Design.DesignerDropInfo GetDropInfo(Point point, CommandBase command)
		{
			if (CommandLayoutItems.Count == 0)
			{
				Janus.Windows.Ribbon.Design.DesignerDropInfo d = new Janus.Windows.Ribbon.Design.DesignerDropInfo();
				d.Index = 0;
				d.Bounds = areaBounds;

				return d;
			}

			return null;
		}
	}
	
	#endregion
	
	#endregion
}
