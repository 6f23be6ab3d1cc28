/*
 * Represents a button that is not itself a control and is painted on an owner control. It stores
 * bounds, hot, pressed and enabled state, and an arrow direction. Changes to Hot or Pressed
 * repaint only the button's rectangle on the owner. Drawing goes through a ScrollBarStyle, either
 * as an arrow button or as centered text. A button with zero width is neither invalidated nor hit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.TimeLine
{
  internal class ScrollButton
  {
    public Rectangle Bounds;
    private int arrowDirection;
    private Control owner;
    private bool pressed;
    private bool hot;
    private bool enabled = true;
    internal int ArrowHeight;
    
    public ScrollButton(Control owner, int arrowDirection)
    {
      if (owner == null)
        throw new ArgumentNullException();
      this.owner = owner;
      this.arrowDirection = arrowDirection;
    }
    
    private void Invalidate()
    {
      if (this.owner == null || this.Bounds.Width <= 0)
        return;
      this.owner.Invalidate(this.Bounds);
    }
    
    public bool Pressed
    {
      get
      {
        return this.pressed;
      }
      set
      {
        // Setting the same value again skips the repaint. Unlike Pressed and Hot, setting Enabled
        // triggers no repaint.
        if (this.pressed == value)
          return;
        this.pressed = value;
        this.Invalidate();
      }
    }
    
    public bool Hot
    {
      get
      {
        return this.hot;
      }
      set
      {
        if (this.hot == value)
          return;
        this.hot = value;
        this.Invalidate();
      }
    }
    
    public bool Enabled
    {
      get
      {
        return this.enabled;
      }
      set
      {
        this.enabled = value;
      }
    }
    
    public void Draw(Graphics g, ScrollBarStyle style, bool centerArrow)
    {
      style.PaintHover(g, this.Bounds, this.hot, this.pressed);
      // A direction of 0 paints only the hover background, with no arrow.
      if (this.arrowDirection == 0)
        return;
      Rectangle bounds = this.Bounds;
      // A nonzero ArrowHeight keeps the top edge and limits the arrow to that height. For example,
      // with a Bounds height of 40 and an ArrowHeight of 16, the arrow is painted in the top 16
      // pixels.
      if (this.ArrowHeight != 0)
        bounds.Height = this.ArrowHeight;
      style.PaintArrowButton(g, bounds, this.arrowDirection, this.enabled, this.pressed, true);
    }
    
    public void Draw(Graphics g, string text, Font font, ScrollBarStyle style, bool rtl)
    {
      // The text is centered in the rectangle PaintHover returns. NoClip lets longer text extend
      // past that rectangle.
      Rectangle client = style.PaintHover(g, this.Bounds, this.hot, this.pressed);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;
      format.FormatFlags = StringFormatFlags.NoClip;
      if (rtl)
        format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
      g.DrawString(text, font, style.ForeBrush, (RectangleF) client, format);
    }
    
    public bool HitTest(int x, int y)
    {
      // A zero-width button never reports a hit, even at its own X coordinate.
      if (this.Bounds.Width == 0)
        return false;
      return this.Bounds.Contains(x, y);
    }
  }
}
