/*
 * Holds the state of a column being dragged: the header index, the header style, the column,
 * several bitmaps and the drag location. Move derives the location from the cursor position.
 * ShowArrows switches the cursor between the arrow and the no-drop cursor, and resets HeaderIndex
 * when the arrows are turned off. Dispose frees whichever bitmaps exist.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
  //Extended active column behavior. Used for column drag and drop
  internal partial class JNSAZ
  {
    /// <summary>
    /// Is -1 when no drop position is marked; turning ShowArrows off resets it to -1.
    /// </summary>
    internal int HeaderIndex = -1;
    internal JNSBQ HeaderStyle;
    internal JNSBR Column;
    private Rectangle RowRect;
    private Bitmap SourceImage;
    private Bitmap ImageToDrag;
    private Point dragLocation;
    private Bitmap DragImage;
    /// <summary>
    /// Move subtracts this from the cursor's screen position. Example: a cursor at (500, 120) with
    /// an offset of (30, 8) gives a location of (470, 112).
    /// </summary>
    internal Point initialDragLocation;
    private bool drawArrows;

    public JNSAZ()
    {
    }

    internal JNSAZ(Graphics g, JNSBR item, int width, int height)
    {
      this.Initialize(g, item, width, height);
    }

    internal virtual void Move()
    {
      int x = Cursor.Position.X;
      int y = Cursor.Position.Y;
      Point point = new Point(x - this.initialDragLocation.X, y - this.initialDragLocation.Y);
      this.dragLocation = point;
    }

    public virtual Graphics GetGraphics()
    {
      // The caller owns the returned Graphics and must dispose it. It draws onto SourceImage,
      // which must already exist.
      return Graphics.FromImage((Image) this.SourceImage);
    }

    public virtual void EraseHeader()
    {
    }

    public virtual void EraseArrows()
    {
    }

    /// <summary>
    /// Draws in red a downward arrow at the top of rect and its mirror image pointing up at the
    /// bottom. Each arrow has a 4-pixel stem on x 3..6, then rows narrowing from x 0..9 to x 4..5.
    /// Only rect.Height is used, to place the bottom arrow.
    /// </summary>
    private void DrawGridArrows(Graphics g, Rectangle rect)
    {
      Pen pen = new Pen(Color.Red);
      for (int index = 0; index < 4; ++index)
        g.DrawLine(pen, 3, index, 6, index);
      g.DrawLine(pen, 0, 4, 9, 4);
      g.DrawLine(pen, 1, 5, 8, 5);
      g.DrawLine(pen, 2, 6, 7, 6);
      g.DrawLine(pen, 3, 7, 6, 7);
      g.DrawLine(pen, 4, 8, 5, 8);
      for (int num = 1; num <= 4; ++num)
        g.DrawLine(pen, 3, rect.Height - num, 6, rect.Height - num);
      g.DrawLine(pen, 0, rect.Height - 5, 9, rect.Height - 5);
      g.DrawLine(pen, 1, rect.Height - 6, 8, rect.Height - 6);
      g.DrawLine(pen, 2, rect.Height - 7, 7, rect.Height - 7);
      g.DrawLine(pen, 3, rect.Height - 8, 6, rect.Height - 8);
      g.DrawLine(pen, 4, rect.Height - 9, 5, rect.Height - 9);
      pen.Dispose();
    }

    public virtual void DrawArrows(Rectangle rect)
    {
    }

    private Bitmap CreateMemoryDcBitmap(IntPtr ptr, int iX, int iY, int dX, int dY)
    {
      return (Bitmap) null;
    }

    /// <summary>
    /// Each bitmap is disposed and set to null, so a second call does nothing.
    /// </summary>
    public virtual void Dispose()
    {
      if (this.SourceImage != null)
      {
        this.SourceImage.Dispose();
        this.SourceImage = (Bitmap) null;
      }
      if (this.ImageToDrag != null)
      {
        this.ImageToDrag.Dispose();
        this.ImageToDrag = (Bitmap) null;
      }
      if (this.DragImage == null)
        return;
      this.DragImage.Dispose();
      this.DragImage = (Bitmap) null;
    }

    public bool ShowArrows
    {
      get
      {
        return this.drawArrows;
      }
      set
      {
        // Setting the current value does nothing. Turning the arrows off erases them, sets
        // HeaderIndex to -1 and shows the no-drop cursor; turning them on shows the arrow cursor.
        if (this.drawArrows == value)
          return;
        this.drawArrows = value;
        if (this.drawArrows)
        {
          Cursor.Current = Cursors.Arrow;
        }
        else
        {
          this.EraseArrows();
          this.HeaderIndex = -1;
          Cursor.Current = Cursors.No;
        }
      }
    }
  }
}
