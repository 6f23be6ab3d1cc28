/*
 * Draws the docking UI's panel chrome: captions, caption buttons, bar group buttons, auto-hide
 * strips, resize bars, splitters, tabs, tab strips and borders. Each override picks colors from
 * the PanelColors palette according to the button state, caption style or dock side. Most then
 * pass a UIFormatStyle holding those colors to the base renderer, while the rest fill or outline
 * directly with GDI+ brushes, pens and paths. Methods share no state beyond bx, set once in the
 * constructor, and the palette reached through the JNSB cast.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace Janus.Windows.UI.Dock
{
internal class JNSD : JNSC
{
    internal JNSD(UIPanelManager manager)
      : base(manager, false)
    {
      // DrawAutoHideStripBackground reads its colors from bx; every other method goes through the
      // JNSB cast.
      this.bx = new JNSCE(PanelVisualStyle.Office2003, true, this.ca, manager.Office2007ColorScheme, manager.Office2007CustomColor);
    }

    public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
    {
      // The caller's captionFormatStyle is not forwarded, so the base call sees only the two
      // colors set here.
      UIFormatStyle captionFormatStyle1 = new UIFormatStyle();
      // When panel.h() is true, the ActiveCaption pair is used whatever captionStyle says.
      if (panel.h())
      {
        captionFormatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.ActiveCaption);
        captionFormatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.ActiveCaptionGradient);
      }
      else
      {
        // Any captionStyle other than Dark or Light falls back to the Caption/CaptionGradient
        // pair.
        switch (captionStyle)
        {
          case PanelCaptionStyle.Dark:
            captionFormatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.DarkCaption);
            captionFormatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.DarkCaptionGradient);
            break;
          case PanelCaptionStyle.Light:
            captionFormatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.LightCaption);
            captionFormatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.LightCaptionGradient);
            break;
          default:
            captionFormatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.Caption);
            captionFormatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.CaptionGradient);
            break;
        }
      }
      base.DrawPanelCaptionBackground(g, captionStyle, panel, captionBounds, captionFormatStyle1);
    }

    public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
    {
      UIFormatStyle formatStyle = new UIFormatStyle();
      // ButtonState is tested flag by flag, so combined states are possible.
      bool pressed = (state & ButtonState.Pressed) == ButtonState.Pressed;
      bool hot = (state & ButtonState.Hot) == ButtonState.Hot;
      bool disabled = (state & ButtonState.Disabled) == ButtonState.Disabled;
      // Pressed wins over hot, and hot over disabled: Pressed|Hot gets pressed colors. Disabled
      // sets only ForeColor, and with no flags formatStyle stays empty.
      if (pressed)
      {
        formatStyle.ForeColor = ((JNSB)this).a().a(PanelColors.PressedElementText);
        formatStyle.BackColor = ((JNSB)this).a().a(PanelColors.PressedElement);
        formatStyle.BackColorGradient = ((JNSB)this).a().a(PanelColors.PressedElementGradient);
      }
      else if (hot)
      {
        formatStyle.ForeColor = ((JNSB)this).a().a(PanelColors.HotElementText);
        formatStyle.BackColor = ((JNSB)this).a().a(PanelColors.HotElement);
        formatStyle.BackColorGradient = ((JNSB)this).a().a(PanelColors.HotElementGradient);
      }
      else if (disabled)
        formatStyle.ForeColor = ((JNSB)this).a().a(PanelColors.DisabledText);
      // The base draws with the result of captionFormatStyle.a(formatStyle), not with the caller's
      // style as passed.
      UIFormatStyle captionFormatStyle1 = captionFormatStyle.a(formatStyle);
      base.DrawPanelButton(g, titleStyle, panel, buttonType, buttonBounds, state, font, captionFormatStyle1, buttonImage);
    }

    public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
    {
      bool isSelected = false;
      bool isHot = false;
      bool isPressed = false;
      UIFormatStyle formatStyle1 = new UIFormatStyle();
      // Selected together with Hot is drawn as pressed, and Selected alone as selected. Hot
      // without Selected is hot. Pressed counts only when neither Selected nor Hot is set.
      if ((state & ButtonState.Selected) != 0)
      {
        if ((state & ButtonState.Hot) != 0)
          isPressed = true;
        else
          isSelected = true;
      }
      else if ((state & ButtonState.Hot) != 0)
        isHot = true;
      else if ((state & ButtonState.Pressed) != 0)
        isPressed = true;
      if (isPressed)
      {
        formatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.PressedElement);
        formatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.PressedElementGradient);
      }
      else if (isSelected)
      {
        formatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.SelectedElement);
        formatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.SelectedElementGradient);
      }
      else if (isHot)
      {
        formatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.HotElement);
        formatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.HotElementGradient);
      }
      else
      {
        // With no relevant flags the OutlookButton pair is used. The incoming formatStyle is
        // ignored throughout.
        formatStyle1.BackColor = ((JNSB)this).a().a(PanelColors.OutlookButton);
        formatStyle1.BackColorGradient = ((JNSB)this).a().a(PanelColors.OutlookButtonGradient);
      }
      base.DrawBarGroupButtonBackground(g, panel, bounds, state, formatStyle1);
    }

    internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
    {
      Color color1 = this.bx.a(PanelColors.AutoHideStrip);
      Color color2 = this.bx.a(PanelColors.AutoHideStripGradient);
      // Top and Bottom share helper a, Left and any other side share helper b, and each pair swaps
      // the color order: Top passes AutoHideStrip first, Bottom passes it second.
      if (stripDock == AutoHideStripDock.Top)
        this.a(g, bounds, color1, color2);
      else if (stripDock == AutoHideStripDock.Bottom)
        this.a(g, bounds, color2, color1);
      else if (stripDock == AutoHideStripDock.Left)
        this.b(g, bounds, color1, color2);
      else
        this.b(g, bounds, color2, color1);
    }

    public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
    {
      this.a(g, bounds, ((JNSB)this).a().a(PanelColors.OutlookResizeBar), ((JNSB)this).a().a(PanelColors.OutlookResizeBarGradient));
    }

    public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
    {
      // A flat, single-color fill with no gradient. The brush is disposed right after use.
      Brush brush = new SolidBrush(((JNSB)this).a().a(PanelColors.Splitter));
      g.FillRectangle(brush, rect);
      brush.Dispose();
    }

    public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
    {
      // Zero or negative width or height draws nothing.
      if (bounds.Width <= 0 || bounds.Height <= 0)
        return;
      // Exact equality is used, so only a state of exactly Selected or exactly Pressed, with a
      // non-null panel, gets the filled tab. A value such as Selected|Hot falls to the separator
      // branch.
      if (panel != null && (state == ButtonState.Selected || state == ButtonState.Pressed))
      {
        // The path is built from bounds widened one pixel on each side and one pixel shorter, then
        // bounds is restored. For example, 100x20 at x=10 gives a path from 102x19 at x=9.
        bounds.Inflate(1, 0);
        --bounds.Height;
        GraphicsPath a = this.a(bounds, alignment);
        ++bounds.Height;
        bounds.Inflate(-1, 0);
        // The gradient runs from CaptionGradient to Caption over the restored bounds, inflated one
        // pixel each way.
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(Rectangle.Inflate(bounds, 1, 1), ((JNSB)this).a().a(PanelColors.CaptionGradient), ((JNSB)this).a().a(PanelColors.Caption), LinearGradientMode.Vertical);
        g.FillPath(linearGradientBrush, a);
        linearGradientBrush.Dispose();
        Pen pen = new Pen(((JNSB)this).a().a(PanelColors.Border));
        SmoothingMode smoothingMode = g.SmoothingMode;
        // Antialiasing is switched on only for the outline, and the caller's mode is put back
        // afterwards.
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.DrawPath(pen, a);
        g.SmoothingMode = smoothingMode;
        pen.Dispose();
        a.Dispose();
        // Only this branch calls DisposeInternal on the caller's formatStyle. The separator branch
        // leaves it untouched.
        formatStyle.DisposeInternal();
      }
      else
      {
        // For tabs that are not drawn filled, the separator is shifted one pixel up for Top
        // alignment and one pixel down for any other alignment.
        if (alignment == TabAlignment.Top)
          --bounds.Y;
        else
          ++bounds.Y;
        DrawSeparator(g, Color.Empty, bounds);
      }
    }

    public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
    {
      Color color = ((JNSB)this).a().a(PanelColors.Border);
      JNSB.a(g, captionBounds, color);
    }

    public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
    {
      // A border color supplied by the caller is kept, and the palette Border color is used only
      // when it is empty.
      if (borderColor.IsEmpty)
        borderColor = ((JNSB)this).a().a(PanelColors.Border);
      // This mutates the caller's formatStyle: the gradient mode is always forced to vertical, but
      // colors are filled in only where empty. A Top dock gets TabStripGradient into TabStrip, and
      // other docks get the reverse.
      formatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
      Color color1 = formatStyle.BackColor;
      if (color1.IsEmpty)
      {
        if (dockStyle == PanelDockStyle.Top)
          formatStyle.BackColor = ((JNSB)this).a().a(PanelColors.TabStripGradient);
        else
          formatStyle.BackColor = ((JNSB)this).a().a(PanelColors.TabStrip);
      }
      if (formatStyle.BackColorGradient.IsEmpty)
      {
        if (dockStyle == PanelDockStyle.Top)
          formatStyle.BackColorGradient = ((JNSB)this).a().a(PanelColors.TabStrip);
        else
          formatStyle.BackColorGradient = ((JNSB)this).a().a(PanelColors.TabStripGradient);
      }
      base.DrawTabStrip(g, sender, bounds, formatStyle, borderColor, dockStyle);
    }

    public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
    {
      // The state argument is ignored, so every bar group button gets the same Border outline.
      Color color = ((JNSB)this).a().a(PanelColors.Border);
      Pen pen = new Pen(color);
      // The pen is disposed after JNSCB.a returns.
      JNSCB.a(g, pen, bounds);
      pen.Dispose();
    }

    public override void DrawPanelBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
    {
      // Panel borders use the palette Border color passed to the static JNSB.b.
      JNSB.b(g, borderRect, ((JNSB)this).a().a(PanelColors.Border));
    }
  }
}
