/*
 * Paints gradient scroll bar parts with GDI+. The constructor picks one of five palettes from an
 * OfficeColorScheme value. For Custom it picks by the brightness of a custom color, filling twenty
 * public color fields that every drawing call reads at paint time. A caller paints the track with
 * DrawScrollBackground, then each arrow, thumb or page region with DrawScrollButton, passing a
 * part constant and the hot, pressed and enabled state. DrawScrollButton turns the part into an
 * orientation flag and a flat or raised style. It hands a raised body to the normal, hot or
 * pressed painter, which share an outline helper and light and shade helpers, then draws an arrow
 * triangle or a thumb grip on top.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
namespace Janus.Windows.Common
{
  /// <summary>
  /// Instances are created only inside this assembly through the internal constructor; outside code
  /// uses the public color fields and the two public draw methods.
  /// </summary>
  public class Office2007ScrollBarRenderer
  {
    /// <summary>
    /// Size in pixels that a thumb must exceed before DrawScrollThumb adds its grip; at 12 or less
    /// the thumb stays plain.
    /// </summary>
    private const int forceSquareWidth = 12;
    /// <summary>
    /// Part codes passed as scrollPart to DrawScrollButton. An unlisted value is treated as a
    /// raised horizontal-bar part and gets no marker.
    /// </summary>
    public const int VArrowUp = 0;
    public const int VArrowDown = 1;
    public const int HArrowLeft = 2;
    public const int HArrowRight = 3;
    public const int VThumb = 4;
    public const int HThumb = 5;
    public const int VPageUp = 6;
    public const int VPageDown = 7;
    public const int HPageLeft = 8;
    public const int HPageRight = 9;
    /// <summary>
    /// Colors read on every draw call. A recognized scheme assigns all twenty, and as public fields
    /// any of them can be overwritten after construction. Each state has one border color and four
    /// gradient stops.
    /// </summary>
    public Color ScrollBorderColorNormal;
    public Color ScrollColorNormal1;
    public Color ScrollColorNormal2;
    public Color ScrollColorNormal3;
    public Color ScrollColorNormal4;
    public Color ScrollBorderColorHot;
    public Color ScrollColorHot1;
    public Color ScrollColorHot2;
    public Color ScrollColorHot3;
    public Color ScrollColorHot4;
    public Color ScrollBorderColorPressed;
    public Color ScrollColorPressed1;
    public Color ScrollColorPressed2;
    public Color ScrollColorPressed3;
    public Color ScrollColorPressed4;
    public Color ArrowForeColor;
    public Color ArrowForeColorGradient;
    public Color ArrowDisabledForeColor;
    public Color BackgroundColor;
    public Color BackgroundColorGradient;
    /// <summary>
    /// Inputs to UpdateColorScheme; customColor is only read when colorScheme is Custom.
    /// </summary>
    private OfficeColorScheme colorScheme;
    private Color customColor;
    internal Office2007ScrollBarRenderer(OfficeColorScheme colorScheme, Color customColor)
    {
      this.colorScheme = colorScheme;
      this.customColor = customColor;
      // Fills the color fields at once so the renderer can draw straight after construction.
      UpdateColorScheme();
    }
    private void UpdateColorScheme()
    {
      // An OfficeColorScheme value not listed here assigns nothing, leaving every color field at
      // its default value.
      switch (colorScheme)
      {
        case OfficeColorScheme.Blue:
          BlueScheme();
          break;
        case OfficeColorScheme.Black:
        // Black and Silver share one palette.
        case OfficeColorScheme.Silver:
          GraphiteScheme();
          break;
        case OfficeColorScheme.Custom:
          // GetBrightness is the HSL lightness from 0 to 1. Pure red gives 0.5 and so
          // NormalScheme. Exactly 0.25 counts as dark and exactly 0.75 as bright.
          float Brightness = customColor.GetBrightness();

          if (Brightness <= 0.25f)
          {
            DarkScheme();
          }
          else
          if (Brightness >= 0.75f)
          {
            BrightScheme();
          }
          else
          {
            NormalScheme();
          }
          break;
      }
    }
    /// <summary>
    /// Paints one part into r. The states are checked as pressed, then hot, then normal; if none is
    /// set, a raised part gets no body but still gets its marker. A disabled part gets no body and
    /// no grip, only a marker in ArrowDisabledForeColor.
    /// </summary>
    public void DrawScrollButton(Graphics g, Rectangle r, bool normal, bool hot, bool pressed, bool enabled, int scrollPart)
    {
      // True for the vertical-bar parts (VArrow, VThumb, VPage) and false for the horizontal ones.
      // True makes the gradients and the one pixel inset run across the width.
      bool IsHorizontalScroll = false;
      bool FlatScroll = false;
      switch (scrollPart)
      {
        case VArrowUp:
        case VArrowDown:
          IsHorizontalScroll = true;
          break;
        case VThumb:
          IsHorizontalScroll = true;
          // An enabled thumb always gets a body, whatever the caller passed for normal.
          normal = true;
          break;
        case HThumb:
          normal = true;
          break;
        case VPageUp:
        case VPageDown:
          // Page regions are flat: they paint nothing except a dark overlay while pressed.
          FlatScroll = true;
          IsHorizontalScroll = true;
          break;
        case HPageLeft:
        case HPageRight:
          FlatScroll = true;
          break;
      }
      Color foreGC, foreC;
      if (enabled)
      {
        if (FlatScroll)
        {
          //flat
          if (pressed)
          {
            DrawScrollFlatButtonPressed(g, r, IsHorizontalScroll);
          }
        }
        else
        {
          //non-flat
          if (!IsHorizontalScroll)
          {
            // Shrinks the raised body by one pixel on each side across the bar. A 17 pixel wide
            // vertical-bar button is painted 15 wide, and the marker below is centered in this
            // reduced rectangle.
            r.Inflate(0, -1);
          }
          else
          {
            r.Inflate(-1, 0);
          }

          if (pressed)
          {
            DrawScrollButtonPressed(g, r, IsHorizontalScroll);
          }
          else if (hot)
          {
            DrawScrollButtonHot(g, r, IsHorizontalScroll);
          }
          else if (normal)
          {
            DrawScrollButtonNormal(g, r, IsHorizontalScroll);
          }
        }
        // The arrow gradient runs from ArrowForeColorGradient at the marker's top or left to
        // ArrowForeColor at the far side.
        foreGC = ArrowForeColorGradient;
        foreC = ArrowForeColor;
      }
      else
      {
        foreGC = ArrowDisabledForeColor;
        foreC = ArrowDisabledForeColor;
      }

      // Page parts match no case here and get no marker.
      switch (scrollPart)
      {
        case VArrowUp:
          DrawScrollMarker(g, r, -1, foreGC, foreC);
          break;
        case VArrowDown:
          DrawScrollMarker(g, r, 1, foreGC, foreC);
          break;
        case HArrowLeft:
          DrawScrollMarkerH(g, r, -1, foreGC, foreC);
          break;
        case HArrowRight:
          DrawScrollMarkerH(g, r, 1, foreGC, foreC);
          break;
        case VThumb:
        case HThumb:
          if (enabled)
          {
            DrawScrollThumb(g, r, IsHorizontalScroll);
          }

          break;
      }
    }
    /// <summary>
    /// Paints the track. The gradient runs across the bar, then a one pixel line in
    /// BackgroundColorGradient is drawn along the left edge of a vertical track or the top edge of
    /// a horizontal one, reaching one pixel past the far end.
    /// </summary>
    public void DrawScrollBackground(Graphics g, Rectangle r, bool vertical)
    {

      LinearGradientBrush lgb;
      if (vertical)
      {
        // The brush rectangle is one pixel larger than r on every side, so the end colors fall
        // just outside the filled area.
        lgb = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), BackgroundColor, BackgroundColorGradient, LinearGradientMode.Horizontal);
      }
      else
      {
        lgb = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), BackgroundColor, BackgroundColorGradient, LinearGradientMode.Vertical);
      }
      g.FillRectangle(lgb, r);
      lgb.Dispose();
      Pen p = new Pen(BackgroundColorGradient);
      if (vertical)
      {
        g.DrawLine(p, r.X, r.Y, r.X, r.Bottom + 1);
      }
      else
      {
        g.DrawLine(p, r.X, r.Y, r.Right + 1, r.Y);
      }
      p.Dispose();
    }
    /// <summary>
    /// Darkens a pressed page region with translucent black, alpha 48 fading to 32 across the bar.
    /// Nothing opaque is painted, so the track shows through.
    /// </summary>
    private void DrawScrollFlatButtonPressed(Graphics g, Rectangle r, bool isHorizontalScroll)
    {
      LinearGradientBrush brush;
      if (isHorizontalScroll)
        brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(48, Color.Black), Color.FromArgb(32, Color.Black), LinearGradientMode.Horizontal);
      else
        brush = new LinearGradientBrush(Rectangle.Inflate(r, 1, 1), Color.FromArgb(48, Color.Black), Color.FromArgb(32, Color.Black), LinearGradientMode.Vertical);
      g.FillRectangle(brush, r);
      brush.Dispose();
    }
    /// <summary>
    /// Draws a centered 8 by 8 grip: four dark lines, each with a light line one pixel below,
    /// spaced two pixels apart. On a vertical-bar thumb the lines run horizontally and appear only
    /// when the thumb is taller than forceSquareWidth. On a horizontal-bar thumb they run
    /// vertically and need the width to exceed it.
    /// </summary>
    private void DrawScrollThumb(Graphics g, Rectangle r, bool isHorizontalScroll)
    {
      if (isHorizontalScroll)
      {
        if (r.Height > forceSquareWidth)
        {
          // A thumb at X 0 and 15 wide gives x = 0 + 3 + 1 = 4, so the grip lines span pixels 4 to
          // 11.
          int x = r.X + (r.Width - 8) / 2 + 1;
          int y = r.Y + (r.Height - 8) / 2 + 1;
          Pen p1 = new Pen(Color.FromArgb(102, Color.Black));
          Pen p2 = new Pen(Color.FromArgb(76, Color.White));
          for (int i = 0; i < 4; i++)
          {
            int n = y + i * 2;
            g.DrawLine(p1, x, n, x + 7, n);
            g.DrawLine(p2, x, n + 1, x + 7, n + 1);
          }
          p1.Dispose();
          p2.Dispose();
        }
      }
      else
      {
        if (r.Width > forceSquareWidth)
        {
          int x = r.X + (r.Width - 8) / 2 + 1;
          int y = r.Y + (r.Height - 8) / 2 + 1;
          Pen p1 = new Pen(Color.FromArgb(102, Color.Black));
          Pen p2 = new Pen(Color.FromArgb(76, Color.White));
          for (int i = 0; i < 4; i++)
          {
            int n = x + i * 2;
            g.DrawLine(p1, n, y, n, y + 7);
            g.DrawLine(p2, n + 1, y, n + 1, y + 7);
          }
          p1.Dispose();
          p2.Dispose();
        }
      }
    }
    /// <summary>
    /// Draws a triangle pointing down for dir 1 and up for -1, as rows of shrinking odd width. For
    /// a 16 by 16 rectangle: w = 10, made odd = 9; h = 5; x = Left + 3; and for dir 1, y starts at
    /// Top + 5. Rows of 9, 7, 5, 3 and 1 pixels then step one pixel inward and one row down each
    /// time.
    /// </summary>
    private static void DrawScrollMarker(Graphics g, Rectangle r, int dir, Color foreGC, Color foreC)
    {
      // An odd width lets each row lose one pixel per side and end at a single-pixel tip.
      int w = r.Width / 2 + 2; if ((w % 2) == 0) w--;
      int h = (w / 2) + 1;

      int y;
      // Pointing up starts at the lowest row, h - 1 below the down-pointing start, and climbs from
      // there.
      if (dir > 0) y = r.Top + (r.Height - h) / 2;
      else y = r.Top + (r.Height - h) / 2 + h - 1;
      int x = r.Left + (r.Width - w) / 2;

      Rectangle rf;
      // The gradient rectangle spans all rows plus a pixel of margin so the brush covers the whole
      // triangle.
      if (dir > 0) rf = new Rectangle(x, y - 1, w, h + 1);
      else rf = new Rectangle(x, y - h - 1, w, h + 2);

      Brush foreb = new LinearGradientBrush(rf, foreGC, foreC, LinearGradientMode.Vertical);
      Pen p = new Pen(foreb);
      // w stays odd, so the loop ends after the width-1 row, when w becomes -1.
      while (w >= 0)
      {
        if (w == 1)
        {
          // The tip row is drawn as a two pixel segment joined to the previous row rather than as
          // a single point.
          g.DrawLine(p, x, y - dir, x, y);
        }
        else
        {
          g.DrawLine(p, x, y, x + w - 1, y);
        }
        x++;

        w = w - 2;
        y = y + dir;
      }

      foreb.Dispose();
      p.Dispose();

    }
    /// <summary>
    /// Horizontal counterpart of DrawScrollMarker. For a 16 pixel tall rectangle it draws columns
    /// 9, 7, 5, 3 and 1 pixels tall, each one pixel shorter at top and bottom. The columns step
    /// right for dir 1 and left for -1.
    /// </summary>
    private static void DrawScrollMarkerH(Graphics g, Rectangle r, int dir, Color foreGC, Color foreC)
    {
      int h = r.Height / 2 + 2; if ((h % 2) == 0) h--;
      int w = (h / 2) + 1;

      int x;
      int y;
      // Pointing left starts at the rightmost column, w - 1 past the right-pointing start, and
      // moves left.
      if (dir > 0)
        x = r.Left + (r.Width - w) / 2;
      else
        x = r.Left + (r.Width - w) / 2 + w - 1;
      y = r.Top + (r.Height - h) / 2;

      Rectangle rf;
      if (dir > 0)
        rf = new Rectangle(x - 1, y, w + 1, h);
      else
        rf = new Rectangle(x - w, y, w, h);

      Brush foreb = new LinearGradientBrush(rf, foreGC, foreC, LinearGradientMode.Horizontal);
      Pen p = new Pen(foreb);
      while (h >= 0)
      {
        if (h == 1)
        {
          g.DrawLine(p, x - dir, y, x, y);
        }
        else
        {
          g.DrawLine(p, x, y, x, y + h - 1);
        }
        x = x + dir;

        h = h - 2;
        y++;
      }

      foreb.Dispose();
      p.Dispose();

    }
    /// <summary>
    /// Paints a raised body in its normal state, with antialiasing: a four-stop gradient fill, a
    /// faint white inner rim, light and shade, then the border. The caller's SmoothingMode is
    /// restored at the end, so the Graphics is handed back as it came.
    /// </summary>
    private void DrawScrollButtonNormal(Graphics g, Rectangle r, bool isHorizontalScroll)
    {
      Pen p;

      SmoothingMode sm = g.SmoothingMode;
      g.SmoothingMode = SmoothingMode.AntiAlias;

      LinearGradientMode gradientDir;
      if (isHorizontalScroll)
      {
        gradientDir = LinearGradientMode.Horizontal;
      }
      else
      {
        gradientDir = LinearGradientMode.Vertical;
      }

      Rectangle ir = r;
      ir.Inflate(-1, -1);
      // The White and Black here are placeholders that InterpolationColors replaces below; the
      // brush rectangle is r inset by one pixel.
      LinearGradientBrush lgb = new LinearGradientBrush(ir, Color.White, Color.Black
                                                      , gradientDir);
      ColorBlend cblend = new ColorBlend();
      cblend.Colors = new Color[] {
					ScrollColorNormal1,
					ScrollColorNormal2,
					ScrollColorNormal3,
					ScrollColorNormal3,
					ScrollColorNormal4};
      // Two stops at 0.43 make a hard edge. Normal1 blends to Normal2 over the first 43 percent,
      // jumps to Normal3, holds it to 65 percent, then blends to Normal4. The Colors and Positions
      // arrays must have the same length.
      cblend.Positions = new float[] { 0.0f, 0.43f, 0.43f, 0.65f, 1.0f };
      lgb.InterpolationColors = cblend;
      // Width and height minus one keep the fill within the outline, whose right and bottom edges
      // lie on r.Right - 1 and r.Bottom - 1.
      g.FillRectangle(lgb, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
      lgb.Dispose();

      // Alpha 64 white rim one pixel inside the border; the hot state uses 224 for a stronger rim.
      p = new Pen(Color.FromArgb(64, Color.White));
      Rectangle rl = new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
      g.DrawRectangle(p, rl);
      p.Dispose();

      // Vertical-bar parts get the glow along the top edge and a shade in the bottom right corner.
      // Horizontal-bar parts get light on the left edge and shade on the right edge.
      if (isHorizontalScroll)
      {
        DrawBottomLight(g, r);
        DrawRightShadow(g, r, ScrollBorderColorNormal, 5, 64);
      }
      else
      {
        DrawRightShadow(g, r, ScrollBorderColorNormal);
        DrawLeftShadow(g, r, ScrollBorderColorNormal);
      }

      // The border is drawn last so it sits over the fill, rim, light and shade.
      GraphicsPath gp = GetRoundedPath(r);

      p = new Pen(ScrollBorderColorNormal);
      g.DrawPath(p, gp);
      p.Dispose();

      gp.Dispose();

      g.SmoothingMode = sm;
    }

    /// <summary>
    /// Outline along the edges of r with one pixel diagonal cuts where consecutive lines meet. The
    /// right and bottom edges sit on r.Right - 1 and r.Bottom - 1. The caller disposes the returned
    /// path.
    /// </summary>
    private static GraphicsPath GetRoundedPath(Rectangle r)
    {
      GraphicsPath FGP = new GraphicsPath();
      FGP.AddLine(r.X + 1, r.Y, r.Right - 2, r.Y);
      FGP.AddLine(r.Right - 1, r.Y + 1, r.Right - 1, r.Bottom - 2);
      FGP.AddLine(r.Right - 2, r.Bottom - 1, r.X + 1, r.Bottom - 1);
      FGP.AddLine(r.X, r.Bottom - 2, r.X, r.Y + 1);
      return FGP;
    }

    /// <summary>
    /// Adds a white glow along the top edge of r. The path is that edge plus the lower half of an 8
    /// pixel tall ellipse centered on it, so the glow reaches 4 pixels down. The brush runs from
    /// alpha 128 at the middle of the top edge to alpha 16 at the outline.
    /// </summary>
    private void DrawBottomLight(Graphics g, Rectangle r)
    {
      GraphicsPath GP1 = new GraphicsPath();

      GP1.AddLine(r.X, r.Y, r.Right, r.Y);
      // r is a copy of the caller's rectangle, so reshaping it here changes nothing outside.
      r.Height = 8;
      r.Y -= r.Height / 2;
      GP1.AddArc(r, 0, 180);
      PathGradientBrush lgbalpha = new PathGradientBrush(GP1);
      // After the shift, r.Y + 4 is the original top edge, so the center lands at the middle of
      // that edge.
      lgbalpha.CenterPoint = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
      lgbalpha.CenterColor = Color.FromArgb(128, Color.White);
      lgbalpha.SurroundColors = new Color[] { Color.FromArgb(16, Color.White) };
      g.FillPath(lgbalpha, GP1);
      lgbalpha.Dispose();

      GP1.Dispose();
    }

    /// <summary>
    /// Lights the left edge with white. A 6 pixel wide ellipse is centered on r.X, and its right
    /// half bulges 3 pixels inward over the full height. The fill goes from alpha 128 at its left
    /// to 64 at its right.
    /// </summary>
    private static void DrawRightShadow(Graphics g, Rectangle r, Color color)
    {
      color = Color.White;
      GraphicsPath GP1 = new GraphicsPath();

      GP1.AddLine(r.X, r.Bottom, r.X, r.Y);
      r.Width = 6;
      r.X -= r.Width / 2;
      // Starting at 270 and sweeping 180 traces the ellipse's right half from top to bottom.
      GP1.AddArc(r, 270, 180);
      r.Width += 1;
      LinearGradientBrush lgbalpha = new LinearGradientBrush(r,
      Color.FromArgb(128, color), Color.FromArgb(64, color),
                        LinearGradientMode.Horizontal);
      g.FillPath(lgbalpha, GP1);
      lgbalpha.Dispose();
      GP1.Dispose();
    }

    /// <summary>
    /// Shades the right edge of r inset by one pixel. An 8 pixel wide ellipse is centered on that
    /// edge, and its left half bulges 4 pixels inward. The fill goes from alpha 16 on the inner
    /// side to alpha 128 at the edge, in the given color.
    /// </summary>
    private static void DrawLeftShadow(Graphics g, Rectangle r, Color color)
    {
      r.Inflate(-1, -1);
      GraphicsPath gp1 = new GraphicsPath();

      gp1.AddLine(r.Right - 1, r.Y, r.Right, r.Bottom);
      r.X = r.Right - 4;
      r.Width = 8;
      // Starting at 90 and sweeping 180 traces the ellipse's left half from bottom to top.
      gp1.AddArc(r, 90, 180);
      LinearGradientBrush lgbalpha = new LinearGradientBrush(r,
      Color.FromArgb(16, color), Color.FromArgb(128, color),
                        LinearGradientMode.Horizontal);
      g.FillPath(lgbalpha, gp1);
      lgbalpha.Dispose();
      gp1.Dispose();
    }

    private static void DrawRightShadow(Graphics g, Rectangle r, Color color, int radius, int alpha2)
    {
      r.Inflate(-1, -1);
      r.Width -= 1;
      GraphicsPath gp1 = new GraphicsPath();

      gp1.AddLine(r.X + r.Width / 2, r.Bottom, r.Right, r.Bottom);
      r.Y = r.Bottom - radius;
      r.Height = radius * 2;
      // A sweep of -90 from 0 goes counterclockwise to 270, the top of the ellipse.
      gp1.AddArc(r, 0, -90);
      // Closes the shape down the center line back to the bottom edge where the first line began.
      gp1.AddLine(r.X + r.Width / 2, r.Top, r.X + r.Width / 2, r.Y + r.Height / 2);
      LinearGradientBrush lgbalpha = new LinearGradientBrush(r,
      Color.FromArgb(16, color), Color.FromArgb(alpha2, color),
                        LinearGradientMode.Vertical);
      g.FillPath(lgbalpha, gp1);
      lgbalpha.Dispose();
      gp1.Dispose();
    }

    /// <summary>
    /// Hot counterpart of DrawScrollButtonNormal. It uses the Hot colors and a brighter inner rim,
    /// with the same steps in the same order.
    /// </summary>
    private void DrawScrollButtonHot(Graphics g, Rectangle r, bool isHorizontalScroll)
    {
      Pen p;

      SmoothingMode sm = g.SmoothingMode;
      g.SmoothingMode = SmoothingMode.AntiAlias;

      LinearGradientMode gradientDir;
      if (isHorizontalScroll)
      {
        gradientDir = LinearGradientMode.Horizontal;
      }
      else
      {
        gradientDir = LinearGradientMode.Vertical;
      }

      Rectangle ir = r;
      ir.Inflate(-1, -1);
      LinearGradientBrush lgb = new LinearGradientBrush(ir, Color.White, Color.Black
                                                      , gradientDir);
      ColorBlend cblend = new ColorBlend();
      cblend.Colors = new Color[] {
			ScrollColorHot1,
			ScrollColorHot2,
			ScrollColorHot3,
			ScrollColorHot3,
			ScrollColorHot4};
      cblend.Positions = new float[] { 0.0f, 0.43f, 0.43f, 0.65f, 1.0f };
      lgb.InterpolationColors = cblend;
      g.FillRectangle(lgb, new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1));
      lgb.Dispose();

      p = new Pen(Color.FromArgb(224, Color.White));
      Rectangle rl = new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3);
      g.DrawRectangle(p, rl);
      p.Dispose();

      if (isHorizontalScroll)
      {
        DrawBottomLight(g, r);
        DrawRightShadow(g, r, ScrollBorderColorHot, 5, 64);
      }
      else
      {
        DrawRightShadow(g, r, ScrollBorderColorHot);
        DrawLeftShadow(g, r, ScrollBorderColorHot);
      }

      GraphicsPath gp = GetRoundedPath(r);
      p = new Pen(ScrollBorderColorHot);
      g.DrawPath(p, gp);
      p.Dispose();
      gp.Dispose();

      g.SmoothingMode = sm;
    }

    /// <summary>
    /// Pressed body. The fill is inset one pixel on every side with no white rim, and the corner
    /// shade on vertical-bar parts uses alpha 128 instead of 64.
    /// </summary>
    private void DrawScrollButtonPressed(Graphics g, Rectangle r, bool isHorizontalScroll)
    {
      SmoothingMode sm = g.SmoothingMode;
      g.SmoothingMode = SmoothingMode.AntiAlias;

      LinearGradientMode gradientDir;
      if (isHorizontalScroll)
      {
        gradientDir = LinearGradientMode.Horizontal;
      }
      else
      {
        gradientDir = LinearGradientMode.Vertical;
      }

      Rectangle ir = r;
      ir.Inflate(-1, -1);
      LinearGradientBrush lgb = new LinearGradientBrush(ir, Color.White, Color.Black
                                                      , gradientDir);
      ColorBlend cblend = new ColorBlend();
      cblend.Colors = new Color[] {
			ScrollColorPressed1,
			ScrollColorPressed2,
			ScrollColorPressed3,
			ScrollColorPressed3,
			ScrollColorPressed4};
      cblend.Positions = new float[] { 0.0f, 0.43f, 0.43f, 0.65f, 1.0f };
      lgb.InterpolationColors = cblend;
      g.FillRectangle(lgb, new Rectangle(r.X + 1, r.Y + 1, r.Width - 3, r.Height - 3));
      lgb.Dispose();

      if (isHorizontalScroll)
      {
        DrawBottomLight(g, r);
        DrawRightShadow(g, r, ScrollBorderColorPressed, 5, 128);
      }
      else
      {
        DrawRightShadow(g, r, ScrollBorderColorPressed);
        DrawLeftShadow(g, r, ScrollBorderColorPressed);
      }

      GraphicsPath gp = GetRoundedPath(r);
      Pen p = new Pen(ScrollBorderColorPressed);
      g.DrawPath(p, gp);
      p.Dispose();
      gp.Dispose();

      g.SmoothingMode = sm;
    }

    /// <summary>
    /// Fixed palette: gray normal state, blue hot and pressed states. Used for both Black and
    /// Silver.
    /// </summary>
    private void GraphiteScheme()
    {
      ScrollBorderColorNormal = Color.FromArgb(157, 157, 157);
      ScrollColorNormal1 = Color.FromArgb(246, 246, 247);
      ScrollColorNormal2 = Color.FromArgb(234, 234, 236);
      ScrollColorNormal3 = Color.FromArgb(218, 219, 221);
      ScrollColorNormal4 = Color.FromArgb(187, 187, 191);

      ScrollBorderColorHot = Color.FromArgb(60, 127, 167);
      ScrollColorHot1 = Color.FromArgb(223, 242, 252);
      ScrollColorHot2 = Color.FromArgb(206, 234, 250);
      ScrollColorHot3 = Color.FromArgb(169, 219, 246);
      ScrollColorHot4 = Color.FromArgb(148, 192, 216);

      ScrollBorderColorPressed = Color.FromArgb(24, 89, 138);
      ScrollColorPressed1 = Color.FromArgb(196, 233, 249);
      ScrollColorPressed2 = Color.FromArgb(165, 222, 246);
      ScrollColorPressed3 = Color.FromArgb(111, 202, 240);
      ScrollColorPressed4 = Color.FromArgb(85, 160, 190);


      ArrowForeColor = Color.FromArgb(66, 75, 99);
      ArrowForeColorGradient = Color.FromArgb(110, 126, 166);
      ArrowDisabledForeColor = Color.FromArgb(153, 166, 198);

      BackgroundColor = Color.FromArgb(252, 252, 252);
      BackgroundColorGradient = Color.FromArgb(240, 240, 240);
    }

    /// <summary>
    /// Fixed blue palette. The fourth hot and pressed stops are lighter than the third, so those
    /// gradients brighten again toward the far edge.
    /// </summary>
    private void BlueScheme()
    {
      ScrollBorderColorNormal = Color.FromArgb(87, 104, 144);
      ScrollColorNormal1 = Color.FromArgb(227, 229, 231);
      ScrollColorNormal2 = Color.FromArgb(231, 239, 245);
      ScrollColorNormal3 = Color.FromArgb(209, 218, 228);
      ScrollColorNormal4 = Color.FromArgb(190, 202, 219);

      ScrollBorderColorHot = Color.FromArgb(60, 110, 176);
      ScrollColorHot1 = Color.FromArgb(190, 208, 232);
      ScrollColorHot2 = Color.FromArgb(202, 223, 250);
      ScrollColorHot3 = Color.FromArgb(170, 203, 246);
      ScrollColorHot4 = Color.FromArgb(233, 241, 253);

      ScrollBorderColorPressed = Color.FromArgb(23, 73, 138);
      ScrollColorPressed1 = Color.FromArgb(156, 187, 229);
      ScrollColorPressed2 = Color.FromArgb(164, 199, 246);
      ScrollColorPressed3 = Color.FromArgb(110, 166, 240);
      ScrollColorPressed4 = Color.FromArgb(202, 222, 249);


      ArrowForeColor = Color.FromArgb(66, 75, 99);
      ArrowForeColorGradient = Color.FromArgb(110, 126, 166);
      ArrowDisabledForeColor = Color.FromArgb(153, 166, 198);

      BackgroundColor = Color.FromArgb(252, 252, 252);
      BackgroundColorGradient = Color.FromArgb(235, 237, 239);
    }

    /// <summary>
    /// Palette for custom colors of medium lightness, built from customColor by
    /// VisualStyleControlRenderer.GetShaded with a target color and a percentage. The borders step
    /// one shade per state: the normal border takes the Black 25 shade, hot takes the 35 shade and
    /// pressed the 50 shade.
    /// </summary>
    private void NormalScheme()
    {
      Color customColor = this.customColor;
      Color normal = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      Color borderHot = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 25);
      Color borderPressed = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 35);
      Color borderDisabled = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 50);

      Color hot = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      Color pressed = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 75);
      Color disabled = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 90);

      ScrollBorderColorNormal = borderHot;
      ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 90);
      ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 80);
      ScrollColorNormal3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 65);
      ScrollColorNormal4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 40);

      ScrollBorderColorHot = borderPressed;
      ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 75);
      ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
      ScrollColorHot3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      ScrollColorHot4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);

      ScrollBorderColorPressed = borderDisabled;
      ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
      ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 60);
      ScrollColorPressed3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 40);
      ScrollColorPressed4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 25);

      ArrowForeColor = borderPressed;
      ArrowForeColorGradient = borderHot;
      // The disabled arrow comes from the White 50 shade mixed with a fixed gray.
      ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(normal, Color.FromArgb(183, 183, 183), 80);

      BackgroundColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 98);
      BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 93);
    }

    /// <summary>
    /// Palette for bright custom colors, lightness 0.75 or more. Its normal, hot and pressed
    /// borders use Black shades 20, 30 and 40.
    /// </summary>
    private void BrightScheme()
    {
      Color customColor = this.customColor;
      Color normal = customColor;
      Color borderNormal = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 20);
      Color borderHot = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 30);
      Color borderPressed = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 40);

      ScrollBorderColorNormal = borderNormal;
      ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
      ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 60);
      ScrollColorNormal3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 45);
      ScrollColorNormal4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 20);

      ScrollBorderColorHot = borderHot;
      ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 55);
      ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      ScrollColorHot3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 30);
      ScrollColorHot4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 15);

      ScrollBorderColorPressed = borderPressed;
      ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 40);
      ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
      ScrollColorPressed3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 15);
      ScrollColorPressed4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 5);

      // Arrows use the hot border as the end color and the normal border as the starting color.
      ArrowForeColor = borderHot;
      ArrowForeColorGradient = borderNormal;
      ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(normal, Color.FromArgb(183, 183, 183), 80);

      BackgroundColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 98);
      BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 93);
    }

    /// <summary>
    /// Palette for dark custom colors, lightness 0.25 or less. Its borders use White shades. The
    /// track background is shaded from the White 50 color rather than straight from customColor.
    /// </summary>
    private void DarkScheme()
    {
      Color customColor = this.customColor;
      Color normal = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      Color normalGC = normal;
      Color borderHot = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);
      Color borderPressed = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 20);
      Color borderDisabled = VisualStyleControlRenderer.GetShaded(customColor, Color.Black, 10);

      Color hot = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
      Color pressed = VisualStyleControlRenderer.GetShaded(normal, Color.White, 80);
      Color disabled = VisualStyleControlRenderer.GetShaded(normal, Color.White, 95);

      // The normal border reuses the White 50 shade that also seeds the disabled arrow and the
      // background.
      ScrollBorderColorNormal = normalGC;
      ScrollColorNormal1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 98);
      ScrollColorNormal2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 88);
      ScrollColorNormal3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 80);
      ScrollColorNormal4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 60);

      ScrollBorderColorHot = borderHot;
      ScrollColorHot1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 85);
      ScrollColorHot2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 80);
      ScrollColorHot3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 70);
      ScrollColorHot4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 55);

      ScrollBorderColorPressed = borderPressed;
      ScrollColorPressed1 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 75);
      ScrollColorPressed2 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 65);
      ScrollColorPressed3 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 50);
      ScrollColorPressed4 = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 35);

      ArrowForeColor = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 20);
      ArrowForeColorGradient = VisualStyleControlRenderer.GetShaded(customColor, Color.White, 0);
      ArrowDisabledForeColor = VisualStyleControlRenderer.GetShaded(normal, Color.FromArgb(183, 183, 183), 80);

      BackgroundColor = VisualStyleControlRenderer.GetShaded(normal, Color.White, 98);
      BackgroundColorGradient = VisualStyleControlRenderer.GetShaded(normal, Color.White, 93);
    }
  }
}
