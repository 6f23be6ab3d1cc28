/*
 * Column-header strip for one GridEXTable, painted and hit-tested through a GridEX owner. Changing
 * the owner, table, mHeaderFormatStyle, swap flag or offset relays the layout. Scroll codes 0 and
 * 1 copy the inner control's offset into SetItemOffset, which clamps it and pushes it back to the
 * inner control. Mouse handling tracks one hot and one pressed JNSBR, flips their IsHot and
 * IsPressed flags, and repaints. A press goes to mGridEXDGN when swapping is allowed, and to
 * GridEX otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
  //Internal scrollable column header implementation
  internal class JNSAX : ScrollableBase
  {
    /// <summary>
    /// Subtracted from mTotalWidth to give the largest allowed item offset; changing it relays the
    /// layout.
    /// </summary>
    private int mHeaderFormatStyle = 8;
    private int mTimeout = 16;
    private GridEX mGridEX;
    private JNSK mGridEXDGN;
    private bool allowSwap;
    private GridEXTable mTable;
    private int mTotalWidth;
    /// <summary>
    /// Supplies the JNSBR columns that are iterated for painting and hit tests. OnPaint reads it
    /// without a null check once an owner and a table are set.
    /// </summary>
    private JNSBQ mCollectionHeaderStyle;
    private int mItemOffset;
    private JNSBR mPressedColumn;
    private JNSBR mHotColumn;

    public JNSAX()
    {
      // Double buffering with all painting done in OnPaint keeps the frequent hot and pressed
      // repaints from flickering.
      this.AllowDrop = true;
      this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      this.SetStyle(ControlStyles.DoubleBuffer, true);
      this.SetStyle(ControlStyles.UserPaint, true);
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    }

    internal GridEX GetGridEX()
    {
      return this.mGridEX;
    }

    /// <summary>
    /// The control style follows the owner, and a null owner clears it. The layout is recomputed in
    /// both cases.
    /// </summary>
    internal void SetGridEX(GridEX value)
    {
      if (this.mGridEX == value)
        return;
      this.mGridEX = value;
      if (this.mGridEX != null)
        this.SetControlStyle(this.mGridEX.ControlStyle);
      else
        base.SetControlStyle((ControlStyle) null);
      this.RecalculateLayout();
    }

    internal JNSK GetGridEXDGN()
    {
      return this.mGridEXDGN;
    }

    internal void SetGridEXDGN(JNSK value)
    {
      this.mGridEXDGN = value;
    }

    public int GetHeaderFormatStyle()
    {
      return this.mHeaderFormatStyle;
    }

    public void SetHeaderFormatStyle(int value)
    {
      if (this.mHeaderFormatStyle == value)
        return;
      this.mHeaderFormatStyle = value;
      this.RecalculateLayout();
    }

    internal bool GetAllowSwap()
    {
      return this.allowSwap;
    }

    internal void SetAllowSwap(bool value)
    {
      if (this.allowSwap == value)
        return;
      this.allowSwap = value;
      this.RecalculateLayout();
    }

    public GridEXTable GetTable()
    {
      return this.mTable;
    }

    public void SetTable(GridEXTable value)
    {
      if (this.mTable == value)
        return;
      // A new table resets the horizontal offset to 0 before the layout is recomputed.
      this.mTable = value;
      this.mItemOffset = 0;
      this.RecalculateLayout();
    }

    protected internal override void OnScrollBarScroll(int scrollCode)
    {
      // Only codes 0 and 1 resynchronise the offset; other codes are ignored.
      int num = scrollCode;
      switch (num)
      {
        case 0:
        case 1:
          this.SetItemOffset(this.GetInnerControl().GetOffset());
          break;
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The background is filled first, so the strip is cleared even when there is no owner or
      // table.
      e.Graphics.FillRectangle(PaintBrushes.GetBackgroundBrush(), this.ClientRectangle);
      if (this.mGridEX != null && this.mTable != null)
      {
        // Each column is drawn with the table's header style between BeginHeaderPaint and
        // EndHeaderPaint. The style's font is released before the frame is drawn.
        this.mGridEX.BeginHeaderPaint();
        GridEXFormatStyle gridEXFormatStyle = this.mGridEX.GetColumnHeaderStyle(this.mTable);
        foreach (JNSBR jnsbr in this.mCollectionHeaderStyle.Columns)
          this.mGridEX.DrawColumnHeader(e.Graphics, jnsbr, gridEXFormatStyle, jnsbr.DrawState);
        gridEXFormatStyle.ReleaseFont();
        base.PaintFrame(e.Graphics, (JNSCD) null);
        this.mGridEX.EndHeaderPaint();
      }
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);
      this.RecalculateLayout();
    }

    public int GetItemOffset()
    {
      return this.mItemOffset;
    }

    public void SetItemOffset(int value)
    {
      // The offset is clamped to 0 .. mTotalWidth - mHeaderFormatStyle, and the lower bound wins
      // when that range is empty. Example: with a total of 500 and a header value of 8, a request
      // for 600 gives 492 and a request for -5 gives 0. An unchanged result returns before the
      // relayout.
      if (value > this.mTotalWidth - this.mHeaderFormatStyle)
        value = this.mTotalWidth - this.mHeaderFormatStyle;
      if (value < 0)
        value = 0;
      if (this.mItemOffset == value)
        return;
      this.mItemOffset = value;
      this.RecalculateLayout();
      this.GetInnerControl().SetOffset(this.mItemOffset);
      this.Invalidate();
    }

    /// <summary>
    /// Computes the rounded font height times HeaderLines plus 2, raises it to glyph height plus 2
    /// if that is larger, then adds 2 more. Example: a 13 px font over 2 lines gives 28, a 16 px
    /// glyph gives a floor of 18, so the result is 30. Returns 0 once the control is disposed.
    /// </summary>
    private int GetRequiredHeight()
    {
      if (this.IsDisposed)
        return 0;
      GridEXFormatStyle style = this.mGridEX.GetColumnHeaderStyle(this.mTable);
      using (Graphics graphics = this.CreateGraphics())
      {
        int requiredHeight = JNSBB.Round(style.GetFont(this.mGridEX.Font).GetHeight(graphics)) * this.mTable.HeaderLines + 2;
        if (requiredHeight < this.mGridEX.GetGlyphSize().Height + 2)
          requiredHeight = this.mGridEX.GetGlyphSize().Height + 2;
        return requiredHeight + 2;
      }
    }

    private JNSBR GetPressedColumn()
    {
      return this.mPressedColumn;
    }

    private void SetPressedColumn(JNSBR value)
    {
      // The old column's flag is reset before switching. Pressing a column also clears the hot
      // column, so only one highlight shows.
      if (this.mPressedColumn == value)
        return;
      if (this.mPressedColumn != null)
        this.mPressedColumn.IsPressed = false;
      this.mPressedColumn = value;
      if (this.mPressedColumn != null)
      {
        this.SetHotColumn((JNSBR) null);
        this.mPressedColumn.IsPressed = true;
      }
      this.Invalidate();
    }

    private JNSBR GetHotColumn()
    {
      return this.mHotColumn;
    }

    private void SetHotColumn(JNSBR value)
    {
      if (this.mHotColumn == value)
        return;
      if (this.mHotColumn != null)
        this.mHotColumn.IsHot = false;
      this.mHotColumn = value;
      if (this.mHotColumn != null)
        this.mHotColumn.IsHot = true;
      this.Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      if (this.mCollectionHeaderStyle == null || this.mGridEX == null)
        return;
      // The first column whose bounds contain the point is pressed and repainted immediately
      // through Update. The owner then receives coordinates relative to that header.
      foreach (JNSBR jnsbr in this.mCollectionHeaderStyle.Columns)
      {
        Rectangle rectangle = jnsbr.GetBounds();
        if (rectangle.Contains(e.X, e.Y))
        {
          this.SetPressedColumn(jnsbr);
          this.Update();
          if (this.allowSwap)
          {
            // On this path mGridEXDGN must already be set, because it is called without a null
            // check.
            this.mGridEXDGN.OnColumnHeaderMouseDown(jnsbr, e.X - rectangle.X, e.Y - rectangle.Y);
            break;
          }
          this.mGridEX.OnColumnHeaderMouseDown(jnsbr, e.X - rectangle.X, e.Y - rectangle.Y);
          break;
        }
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      // Stays null when no column is under the pointer, so moving off every column clears the hot
      // state.
      JNSBR jnsbr1 = (JNSBR) null;
      if (this.mCollectionHeaderStyle != null && this.mGridEX != null)
      {
        foreach (JNSBR jnsbr2 in this.mCollectionHeaderStyle.Columns)
        {
          if (jnsbr2.GetBounds().Contains(e.X, e.Y))
          {
            jnsbr1 = jnsbr2;
            break;
          }
        }
      }
      this.SetHotColumn(jnsbr1);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      this.SetPressedColumn((JNSBR) null);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);
      this.SetHotColumn((JNSBR) null);
    }

    /// <summary>
    /// Gives callers outside the mouse handlers a way to clear the pressed column and repaint.
    /// </summary>
    internal void ClearPressedColumn()
    {
      this.SetPressedColumn((JNSBR) null);
    }
  }
}
