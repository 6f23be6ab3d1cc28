/*
 * Groups a ribbon's visible small commands into one joined strip. CalculateFullItemWidth rebuilds
 * mv with one layout item per visible command and sums their widths. ComputeLayout then places
 * those items left to right inside me, and Paint draws the rounded frame, the children and a
 * divider between neighbours. The JNSL members walk mv for keyboard moves, skipping separators and
 * handing off to ms when the group runs out of items, and they recurse into children that are
 * themselves JNSL for hit tests, key tips, lookups and control removal. CalculateFullItemWidth
 * must run before the others, since they all read mv.
 */
namespace Janus.Windows.Ribbon
{
  #region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
  using System.Collections.Generic;
using Janus.Windows.Ribbon.Design;
#endregion

  internal class JNSBW : JNSK, JNSL
	{
		public JNSBW(CommandBase command, JNSC owner, JNSI layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
		}

		public ButtonGroup ButtonGroup
		{
			get
			{
				return mo as ButtonGroup;
	    }
	  }

		public override CommandType CommandType
		{
			get
			{
				return CommandType.ButtonGroup;
	    }
	  }

		/// <summary>
		/// The group itself never takes focus; the JNSL moves below set ActiveInputItem to one of
		/// its child items instead.
		/// </summary>
		public override bool Focusable
		{
			get
			{
				return false;
			}
		}

    #region Layout

    /// <summary>
    /// Starts from SmallItemHeight, so an empty group still reports one small row, then raises the
    /// result to the tallest child as returned by a(layoutItem, width).
    /// </summary>
    public int GetMaxHeight(int width)
    {
      int maxHeight = ((JNSI)this).a().SmallItemHeight;
      int height;
      foreach (JNSI layoutItem in mv)
      {
        height = a(layoutItem, width);
        if (height > maxHeight)
          maxHeight = height;
      }
      return maxHeight;
    }

    public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
    {
      // Rebuilt from scratch on every call, so items for commands that have become hidden drop
      // out.
      mv = new List<JNSI>();

      JNSI layoutItem = null;
      // Starts at 4 for 2 pixels of padding on each side; each child adds its mj and each gap
      // between neighbours adds 2. Example: three visible buttons 22 wide give 4 + 66 + 2 * 2 =
      // 74.
      int width = 4;
      foreach (CommandBase command in ButtonGroup.Commands)
      {
        if (command.Visible)
        {
          layoutItem = base.a(command);
          layoutItem.CalculateFullItemWidth(g, textRenderer, font);
          width += layoutItem.mj;
          mv.Add(layoutItem);
        }
      }

      if (mv.Count > 0)
        width += (mv.Count - 1) * 2;
      else
        width = ((JNSI)this).a().SmallImageSize.Width + 6;
      mj = width;
      mm = width;
    }

    public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int height)
    {
      me = new Rectangle(left, top, width, height);

      // Children are packed from Left + 2 at their own widths with 2-pixel gaps; the width
      // argument is stored in me but does not spread them out.
      int lx = me.Left + 2;
      int ly = me.Top;

      int item_rows;
      foreach (JNSI layoutItem in mv)
      {
        // Despite its name, item_rows is passed as the child's height, limited by SmallItemHeight
        // times MaxItemRows; every child starts at the group's top, so shorter children stay
        // top-aligned.
        item_rows = a(layoutItem, ((JNSI)this).a().SmallItemHeight * ((JNSI)this).a().MaxItemRows);
        // Copied before the child lays itself out, so the child has this item's f value during its
        // own ComputeLayout.
        layoutItem.f = f;
        layoutItem.ComputeLayout(g, textRenderer, lx, ly, layoutItem.mm, item_rows);

        lx += layoutItem.mj + 2;
      }
    }

    #endregion Layout

    #region JNSL Members

    /// <summary>
    /// With no selection it starts at the first item; otherwise it scans forward for the next
    /// non-separator and makes it ActiveInputItem. If selectedItem is not in mv, IndexOf gives -1
    /// and the scan starts at index 0. When nothing follows, the move passes to ms with this group
    /// as the selected item; it returns false if ms is not a JNSL.
    /// </summary>
    bool JNSL.MoveNext(JNSI selectedItem)
    {
      if (selectedItem == null)
        return ((JNSL)this).SelectFirstItem();
      int itemIndex = mv.IndexOf(selectedItem);
      for (int index = itemIndex + 1; index < mv.Count; index++)
      {
        JNSI item = mv[index];
        if (!(item.a() is SeparatorCommand))
        {
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return ms is JNSL && ((JNSL)ms).MoveNext(this);
    }

    /// <summary>
    /// Mirror of MoveNext scanning backward. An item missing from mv gives IndexOf -1, so the loop
    /// starts at -2, ends at once and falls through to ms.
    /// </summary>
    bool JNSL.MovePrevious(JNSI selectedItem)
    {
      if (selectedItem == null)
        return ((JNSL)this).SelectLastItem();
      int itemIndex = mv.IndexOf(selectedItem);
      for (int index = itemIndex - 1; index >= 0; index--)
      {
        JNSI item = mv[index];
        if (!(item.a() is SeparatorCommand))
        {
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return ms is JNSL && ((JNSL)ms).MovePrevious(this);
    }

    /// <summary>
    /// The group is one row in list order, so right behaves exactly like MoveNext.
    /// </summary>
    bool JNSL.MoveRight(JNSI selectedItem)
    {
      if (selectedItem == null)
        return ((JNSL)this).SelectFirstItem();
      int itemIndex = mv.IndexOf(selectedItem);
      for (int index = itemIndex + 1; index < mv.Count; index++)
      {
        JNSI item = mv[index];
        if (!(item.a() is SeparatorCommand))
        {
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return ms is JNSL && ((JNSL)ms).MoveRight(this);
    }

    /// <summary>
    /// Same backward scan and hand-off as MovePrevious.
    /// </summary>
    bool JNSL.MoveLeft(JNSI selectedItem)
    {
      if (selectedItem == null)
        return ((JNSL)this).SelectLastItem();
      int itemIndex = mv.IndexOf(selectedItem);
      for (int index = itemIndex - 1; index >= 0; index--)
      {
        JNSI item = mv[index];
        if (!(item.a() is SeparatorCommand))
        {
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return ms is JNSL && ((JNSL)ms).MoveLeft(this);
    }

    /// <summary>
    /// Children sit in one row, so up and down always leave the group through ms and ignore
    /// selectedItem.
    /// </summary>
    bool JNSL.MoveDown(JNSI selectedItem)
    {
      return ms is JNSL && ((JNSL)ms).MoveDown(this);
    }

    bool JNSL.MoveUp(JNSI selectedItem)
    {
      return ms is JNSL && ((JNSL)ms).MoveUp(this);
    }

    /// <summary>
    /// Takes the last non-separator child. When that child is a JNSL that can select its own last
    /// item, the selection goes deeper instead. Returns false only when mv is empty or holds
    /// nothing but separators.
    /// </summary>
    bool JNSL.SelectLastItem()
    {
      for (int index = mv.Count - 1; index >= 0; index--)
      {
        JNSI item = mv[index];
        if (!(item.a() is SeparatorCommand))
        {
          if (item is JNSL && ((JNSL)item).SelectLastItem())
            return true;
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Forward counterpart of SelectLastItem, descending into the first non-separator child when it
    /// is a JNSL.
    /// </summary>
    bool JNSL.SelectFirstItem()
    {
      foreach (JNSI item in mv)
      {
        if (!(item.a() is SeparatorCommand))
        {
          if (item is JNSL && ((JNSL)item).SelectFirstItem())
            return true;
          ((JNSI)this).a().ActiveInputItem = item;
          return true;
        }
      }

      return false;
    }
    
    /// <summary>
    /// Children that implement JNSL add their own tips recursively. Other children get a tip only
    /// when a() is a JNSE with HasKeyTip, and each tip's vy flag follows that child's IsEnabled.
    /// </summary>
    void JNSL.AddKeyTips(Graphics g, JNST textRenderer, Font font, IList<JNSAG> keyTips, bool showToolTip)
    {
      JNSAF keyTip;
      bool useCompatibleRendering = ((JNSI)this).a().UseCompatibleTextRendering;
      JNSE decoratorItem;
      JNSAG keyTipLocation;
      foreach (JNSI layoutItem in mv)
      {
        if (layoutItem is JNSL)
          ((JNSL)layoutItem).AddKeyTips(g, textRenderer, font, keyTips, showToolTip);
        else if (layoutItem.a() is JNSE)
        {
          decoratorItem = (JNSE)layoutItem.a();
          if (decoratorItem.HasKeyTip)
          {
            keyTip = new JNSAF(font, useCompatibleRendering, decoratorItem.KeyTip, ((JNSI)this).a().Ribbon.ft);
            keyTip.b(true);
            keyTip.vy = layoutItem.a().IsEnabled;
            // Only when showToolTip is set does the tip get placed, at the child's key-tip point
            // converted to screen coordinates through ParentControl.
            if (showToolTip)
              keyTip.a(((JNSI)this).a().ParentControl, ((JNSI)this).a().ParentControl.PointToScreen(layoutItem.GetKeyTipLocation(g, textRenderer, font, decoratorItem.KeyTip)));
            keyTipLocation = new JNSAG(decoratorItem.KeyTip, layoutItem.a(), layoutItem, keyTip, keyTip.vy);
            keyTips.Add(keyTipLocation);
          }
        }
      }
    }

    /// <summary>
    /// Returns null outside me. Inside it, the first child whose rectangle holds the point wins,
    /// and JNSL children resolve further. A point on the padding or in a gap between buttons
    /// returns this group's own a().
    /// </summary>
    CommandBase JNSL.GetCommandAt(int x, int y)
    {
      if (me.Contains(x, y))
      {
        foreach (JNSI layoutItem in this.mv)
        {
          if (layoutItem.me.Contains(x, y))
          {
            if (layoutItem is JNSL)
              return ((JNSL)layoutItem).GetCommandAt(x, y);
            else
              return layoutItem.a();
          }
        }

        return ((JNSI)this).a();
      }

      return null;
    }

    /// <summary>
    /// Depth-first: a direct match returns before any nested items are searched, and the result is
    /// null when no item at any level matches.
    /// </summary>
    JNSI JNSL.GetCommandLayoutItem(CommandBase command)
    {
      JNSI subItem;
      foreach (JNSI layoutItem in mv)
      {
        if (layoutItem.a() == command)
          return layoutItem;
        else if (layoutItem is JNSL)
        {
          subItem = ((JNSL)layoutItem).GetCommandLayoutItem(command);
          if (subItem != null)
            return subItem;
        }
      }

      return null;
    }

    /// <summary>
    /// Does nothing when a() or its ParentControl is null. A JNSAK child's control is removed only
    /// while ParentControl still contains it, and JNSL children clear their own children.
    /// </summary>
    void JNSL.RemoveControls()
    {
      if (((JNSI)this).a() != null && ((JNSI)this).a().ParentControl != null)
      {
        Control control;
        foreach (JNSI item in mv)
        {
          if (item is JNSAK)
          {
            control = ((JNSAK)item).a();
            if (((JNSI)this).a().ParentControl.Controls.Contains(control))
              ((JNSI)this).a().ParentControl.Controls.Remove(control);
          }
          else if (item is JNSL)
            ((JNSL)item).RemoveControls();
        }
      }
    }

    #endregion JNSL Members

    #region Painting

    public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
    {
      // Frame and background go first so the children draw over them.
      PaintButtonGroup(g, colorScheme);

      for (int i = 0; i < mv.Count; i++)
      {
        JNSI item = mv[i];
        Rectangle intersection = Rectangle.Intersect(clipRectangle, item.me);
        // Children outside clipRectangle are skipped, but the divider after each child is drawn
        // regardless of the clip; n children get n - 1 dividers.
        if (intersection.Width > 0 && intersection.Height > 0)
          item.Paint(g, textRenderer, colorScheme, font, foreColor, clipRectangle);

        // Separator
        if (i < mv.Count - 1)
          PaintSeparator(g, item.me.Right, colorScheme.D);
      }
    }

    /// <summary>
    /// Draws a faint line in color at x and a faint white line at x + 1, 1 pixel below the top of
    /// me and 2 above its bottom. For a child whose mm equals its mj, the two lines exactly fill
    /// the 2-pixel gap ComputeLayout leaves after it.
    /// </summary>
    private void PaintSeparator(Graphics g, int x, Color color)
    {
      int top = me.Top + 1;
      Pen pen1 = new Pen(Color.FromArgb(30, color));

      g.DrawLine(pen1, x, top, x, me.Bottom - 2);
      x++;

      pen1.Dispose();
      pen1 = new Pen(Color.FromArgb(50, Color.White));
      g.DrawLine(pen1, x, top, x, me.Bottom - 2);
      pen1.Dispose();
    }

    /// <summary>
    /// Fills the area 1 pixel inside me, then strokes two outlines with 2-pixel corner radii: an
    /// outer one fading from D toward its dark shade and an inner white highlight. Returns the
    /// inner outline's rectangle, which Paint ignores.
    /// </summary>
    private Rectangle PaintButtonGroup(Graphics g, JNSAT colorScheme)
    {
      Rectangle borderRect = me;
      Rectangle fillRect = borderRect;
      fillRect.Inflate(-1, -1);

      PaintBackground(g, fillRect, colorScheme);

      Color shineColor = colorScheme.D;
      Color darkColor = ControlPaint.Dark(shineColor);

      // The shift lasts only while the brush is made, so the gradient begins a pixel above the
      // border; the path itself uses the restored rectangle.
      borderRect.Y -= 1;
      LinearGradientBrush brush1 = new LinearGradientBrush(borderRect, Color.FromArgb(145, shineColor), Color.FromArgb(50, darkColor), LinearGradientMode.Vertical);
      borderRect.Y += 1;
      Pen pen1 = new Pen(brush1);

      LinearGradientBrush brush2 = new LinearGradientBrush(fillRect, Color.FromArgb(60, Color.White), Color.FromArgb(110, Color.White), LinearGradientMode.Vertical);
      Pen pen2 = new Pen(brush2);

      // The previous mode is saved and restored after both outlines, so anti-aliasing applies only
      // to them.
      SmoothingMode sm = g.SmoothingMode;
      g.SmoothingMode = SmoothingMode.AntiAlias;

      GraphicsPath path = new GraphicsPath();
      path.AddArc(borderRect.X, borderRect.Y, 4, 4, -180, 90);
      path.AddLine(borderRect.X + 2, borderRect.Y, borderRect.Right - 3, borderRect.Y);
      path.AddArc(borderRect.Right - 5, borderRect.Y, 4, 4, -90, 90);
      // Right - 1 and Bottom - 1 are used because a Rectangle's Right and Bottom lie one pixel
      // outside its area.
      path.AddLine(borderRect.Right - 1, borderRect.Y + 2, borderRect.Right - 1, borderRect.Bottom - 3);
      path.AddArc(borderRect.Right - 5, borderRect.Bottom - 5, 4, 4, 0, 90);
      path.AddLine(borderRect.Right - 3, borderRect.Bottom - 1, borderRect.X + 2, borderRect.Bottom - 1);
      path.AddArc(borderRect.X, borderRect.Bottom - 5, 4, 4, 90, 90);
      path.AddLine(borderRect.X, borderRect.Bottom - 3, borderRect.X, borderRect.Y + 2);

      g.DrawPath(pen1, path);

      // Shrinking by 1 on each side puts the highlight outline just inside the outer one, with the
      // same shape rebuilt.
      borderRect.Inflate(-1, -1);
      path.Dispose();
      path = new GraphicsPath();
      path.AddArc(borderRect.X, borderRect.Y, 4, 4, -180, 90);
      path.AddLine(borderRect.X + 2, borderRect.Y, borderRect.Right - 3, borderRect.Y);
      path.AddArc(borderRect.Right - 5, borderRect.Y, 4, 4, -90, 90);
      path.AddLine(borderRect.Right - 1, borderRect.Y + 2, borderRect.Right - 1, borderRect.Bottom - 3);
      path.AddArc(borderRect.Right - 5, borderRect.Bottom - 5, 4, 4, 0, 90);
      path.AddLine(borderRect.Right - 3, borderRect.Bottom - 1, borderRect.X + 2, borderRect.Bottom - 1);
      path.AddArc(borderRect.X, borderRect.Bottom - 5, 4, 4, 90, 90);
      path.AddLine(borderRect.X, borderRect.Bottom - 3, borderRect.X, borderRect.Y + 2);

      g.DrawPath(pen2, path);
      g.SmoothingMode = sm;

      brush1.Dispose();
      pen1.Dispose();
      brush2.Dispose();
      pen2.Dispose();
      path.Dispose();

      return borderRect;
    }

    private void PaintBackground(Graphics g, Rectangle rect, JNSAT colorScheme)
    {
      // LinearGradientBrush rejects an empty rectangle, so painting is skipped when the inset
      // leaves no area, as for a me of 2 pixels or less in either dimension.
      if (rect.Width > 0 && rect.Height > 0)
      {
        // The top band gets 40% of the height, rounded, and the bottom band gets the rest.
        // Example: a height of 21 gives Round(8.4) = 8 and a 13-pixel bottom band.
        int shineH = (int)Math.Round(rect.Height * 0.4);

        Rectangle shineRect = new Rectangle(rect.X, rect.Y, rect.Width, shineH);
        LinearGradientBrush brush = new LinearGradientBrush(shineRect, colorScheme.an, colorScheme.ao, LinearGradientMode.Vertical);
        g.FillRectangle(brush, shineRect);
        brush.Dispose();

        Rectangle bottomRect = new Rectangle(rect.X, rect.Y + shineH, rect.Width, rect.Height - shineH);
        // Same one-pixel shift as the border brush, so the lower gradient starts just above its
        // band.
        bottomRect.Y -= 1;
        brush = new LinearGradientBrush(bottomRect, colorScheme.ap, colorScheme.aq, LinearGradientMode.Vertical);
        bottomRect.Y += 1;
        g.FillRectangle(brush, bottomRect);
        brush.Dispose();
      }
    }

    #endregion Painting

    #region Positioning

    public override void MoveY(int y)
    {
      base.MoveY(y);
      foreach (JNSI layoutItem in mv)
      {
        // Each child receives the same y as the group.
        layoutItem.MoveY(y);
      }
    }

    #endregion Positioning

    #region Drag'n'drop

    internal override JNSBA GetDropInfo(Point pt, CommandBase command)
    {
      // Only an empty group offers a drop target, covering all of me with a set to 0; once it
      // holds buttons it returns null.
      if (mv.Count == 0)
      {
        JNSBA dropInfo = new JNSBA();
        dropInfo.a = 0;
        dropInfo.afg = me;
        return dropInfo;
      }

      return null;
    }

    #endregion Drag'n'drop
  }
}
