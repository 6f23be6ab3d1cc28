/*
 * Paints the chrome of an MDI tab group's selector and drop-down area: hover and pressed
 * gradients, one-pixel outlines with cut corners, a drop-down arrow and a themed push button. The
 * constructor sets a fixed palette, which the drawing methods combine with gradient brushes and
 * the DrawStrip outline helper. Each public drawing method returns whether it painted. Only
 * DrawTabAreaUpDownAero can return false, when the current visual style lacks the chosen
 * push-button part, which leaves the fallback painting to the caller.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Janus.Windows.EditControls;

namespace Janus.Windows.UI.Internal
{
    internal class MdiTabGroupStyleDeferent
    {
        #region " Colors "

        /// <summary>
        /// Palette read by the drawing methods. The Style0MouseDown colors build the pressed fill,
        /// its outline and its inner highlight.
        /// </summary>
        private Color LightColor;
        private Color TabPanelBackground;
        private Color DisabledColor;
        private Color Style0MouseDownBorderColor;
        private Color Style0MouseDownColor1;
        private Color Style0MouseDownColor2;
        private Color Style0MouseDownColor3;
        private Color Style0MouseDownColor4;
        private Color Style0MouseDownColor5;
        private Color Style0MouseDownColor6;
        private Color Style0MouseDownColor7;

        #endregion

        public MdiTabGroupStyleDeferent()
        {
            LightColor = Color.FromArgb(171, 173, 179);
            TabPanelBackground = Color.FromArgb(227, 233, 239);
            DisabledColor = Color.FromArgb(175, 175, 175);
            Style0MouseDownBorderColor = Color.FromArgb(60, 127, 177);
            Style0MouseDownColor5 = Color.FromArgb(250, 255, 255, 255);
            Style0MouseDownColor6 = Color.FromArgb(133, 255, 255, 255);
            Style0MouseDownColor7 = Color.FromArgb(255, 250, 253, 254);
            Style0MouseDownColor1 = Color.FromArgb(255, 234, 246, 253);
            Style0MouseDownColor2 = Color.FromArgb(255, 217, 240, 252);
            Style0MouseDownColor3 = Color.FromArgb(255, 190, 230, 253);
            Style0MouseDownColor4 = Color.FromArgb(255, 167, 217, 245);
        }

        #region " Base Drawing Methods "

        /// <summary>
        /// The pen follows the enabled flag and is disposed after drawing. The arrow is two pixels
        /// narrower than the area, so a 12-pixel area gives a 10-pixel arrow.
        /// </summary>
        public void DrawRunDownArrow(Graphics graphics, Rectangle area, bool enabled)
        {
            Pen pen = enabled ? new Pen(SystemColors.ControlText) : new Pen(DisabledColor);
            int arrowWidth = area.Width - 2;
            JNSCB.DrawDropDownArrow(graphics, arrowWidth, area, 1, pen);
            pen.Dispose();
        }

        /// <summary>
        /// For the fill, hover wins over pressed. When both flags are set, the pressed inner
        /// outline is still drawn over the hover look, and with neither set only the arrow is
        /// drawn. The outline rounds the left corners when vertical and the right ones otherwise.
        /// The method always returns true.
        /// </summary>
        public bool DrawSelectorSymbols(Graphics graphics, Rectangle area, bool vertical, bool isFormActive, bool mouseOver, bool mouseDown)
        {
            Color colorStrip = Color.FromArgb(171, 173, 179);
            if (mouseOver || mouseDown)
            {
                if (mouseOver)
                {
                    colorStrip = Color.FromArgb(44, 98, 139);
                    Rectangle fillRect = area;
                    fillRect.Inflate(-1, -1);
                    LinearGradientBrush gh = new LinearGradientBrush(fillRect, Color.FromArgb(235, 247, 254),
                        Color.FromArgb(152, 209, 239), LinearGradientMode.Vertical);
                    ColorBlend clrBend = new ColorBlend();
                    // The repeated 0.5 stop makes a hard split between the top and bottom halves
                    // instead of a smooth blend.
                    clrBend.Positions = new float[] { 0.0F, 0.5F, 0.5F, 1.0F };
                    clrBend.Colors = new Color[] { Color.FromArgb(235, 247, 254),
                        Color.FromArgb(196, 229, 246), Color.FromArgb(152, 209, 239),
                        Color.FromArgb(100, 172, 212) };
                    gh.InterpolationColors = clrBend;
                    graphics.FillRectangle(gh, fillRect);
                    gh.Dispose();

                    // Edge shading needs more than 4 pixels each way, or the 3-pixel bands would
                    // overlap.
                    if (area.Width > 4 && area.Height > 4)
                    {
                        Rectangle left = new Rectangle(area.X, area.Y + 1, 3, area.Height - 2);
                        Rectangle top = new Rectangle(area.X, area.Y, area.Width - 1, 3);
                        Rectangle right = new Rectangle(area.Right - 3, area.Y + 1, 2, area.Height - 2);
                        // Each brush spans a rectangle one pixel larger than its band so the fade
                        // fits around it. The bands are then trimmed by a pixel before filling.
                        LinearGradientBrush gb1 = new LinearGradientBrush(
                            Rectangle.Inflate(left, 1, 1), Color.FromArgb(90, 51, 51, 51), 
                            Color.Transparent, LinearGradientMode.Horizontal);
                        LinearGradientBrush gb2 = new LinearGradientBrush(
                            Rectangle.Inflate(right, 1, 1), Color.FromArgb(90, 51, 51, 51),
                            Color.Transparent, LinearGradientMode.Horizontal);
                        LinearGradientBrush gb3 = new LinearGradientBrush(
                            Rectangle.Inflate(top, 1, 1), Color.FromArgb(150, 51, 51, 51),
                            Color.Transparent, LinearGradientMode.Vertical);
                        left.Width -= 1; top.Height -= 1; right.X += 1;
                        graphics.FillRectangle(gb3, top);
                        graphics.FillRectangle(gb1, left);
                        graphics.FillRectangle(gb2, right);
                        gb3.Dispose();
                        gb1.Dispose();
                        gb2.Dispose();
                    }
                }
                else if (mouseDown)
                {
                    colorStrip = Style0MouseDownBorderColor;
                    LinearGradientBrush gh = new LinearGradientBrush(area, Style0MouseDownColor1,
                        Style0MouseDownColor4, LinearGradientMode.Vertical);
                    ColorBlend clrBend = new ColorBlend();
                    clrBend.Positions = new float[] { 0.0F, 0.5F, 0.5F, 1.0F };
                    clrBend.Colors = new Color[] { Style0MouseDownColor1, Style0MouseDownColor2,
                        Style0MouseDownColor3, Style0MouseDownColor4 };
                    gh.InterpolationColors = clrBend;
                    // The pressed fill is inset one pixel only left and right, so it still meets
                    // the top and bottom outline.
                    graphics.FillRectangle(gh, Rectangle.Inflate(area, -1, 0));
                    gh.Dispose();
                }

                using (Pen p = new Pen(colorStrip))
                    this.DrawStrip(graphics, area, p, vertical, !vertical);

                // A second outline one pixel inside the outer one gives the pressed look its inner
                // highlight edge.
                if (mouseDown)
                {
                    Rectangle fillRect = Rectangle.Inflate(area, -1, -1);
                    using (Brush b = new LinearGradientBrush(fillRect, Style0MouseDownColor5, Style0MouseDownColor6, LinearGradientMode.Vertical))
                    using (Pen p = new Pen(Style0MouseDownColor7))
                        this.DrawStrip(graphics, fillRect, p, vertical, !vertical);
                }
            }
            // The arrow is drawn in every state and is greyed when the form is not active.
            DrawRunDownArrow(graphics, area, isFormActive);
            return true;
        }

        /// <summary>
        /// For DropDownList the area grows by one pixel, and a push-button theme part is picked by
        /// priority: disabled, pressed, hover, then normal. If the theme lacks that part, the
        /// method returns false without painting. Other combo styles are filled with the window
        /// background.
        /// </summary>
        public bool DrawTabAreaUpDownAero(Graphics graphics, Rectangle area, ComboStyle comboStyle, bool enabled, bool mouseOver, bool mouseDown)
        {
            if (comboStyle == ComboStyle.DropDownList)
            {
                area.Inflate(1, 1);
                VisualStyleElement vse = VisualStyleElement.Button.PushButton.Normal;

                if (!enabled)
                    vse = VisualStyleElement.Button.PushButton.Disabled;
                else
                    if (mouseDown)
                    vse = VisualStyleElement.Button.PushButton.Pressed;
                else
                        if (mouseOver)
                    vse = VisualStyleElement.Button.PushButton.Hot;

                if (!VisualStyleRenderer.IsElementDefined(vse))
                    return false;
                VisualStyleRenderer vsr = new VisualStyleRenderer(vse);
                vsr.DrawBackground(graphics, area);
                return true;
            }
            graphics.FillRectangle(SystemBrushes.Window, area);
            return true;
        }

        public bool DrawSelectorAeroFront(Graphics graphics, Rectangle area, ComboStyle comboStyle, bool enabled, bool mouseOver)
        {
            // DropDownList selectors get no front strip here, yet still report success.
            if (comboStyle == ComboStyle.DropDownList)
            {
                return true;
            }
            else
            {
                Brush lbr;

                if (!enabled)
                {
                    lbr = new SolidBrush(DisabledColor);
                }
                else if (mouseOver)
                {
                    Color crl1 = Color.FromArgb(255, 61, 123, 173);
                    Color crl2 = Color.FromArgb(255, 183, 217, 237);

                    // The hover blend reaches 95% of the second colour within the first 7% of the
                    // height, leaving a narrow band of the first colour at the top.
                    lbr = new LinearGradientBrush(area, crl1, crl2, LinearGradientMode.Vertical);

                    Blend bnd = new Blend(3);
                    bnd.Positions = new float[] { 0f, 0.07f, 1.0f };
                    bnd.Factors = new float[] { 0f, 0.95f, 1.0f };
                    ((LinearGradientBrush)lbr).Blend = bnd;
                }
                else
                {
                    // The normal state holds 90% of the panel colour from 5% to 95% of the height,
                    // leaving thin transitions at the top and bottom.
                    lbr = new LinearGradientBrush(area, LightColor, TabPanelBackground, LinearGradientMode.Vertical);

                    Blend bnd = new Blend(4);
                    bnd.Positions = new float[] { 0.0f, 0.05f, 0.95f, 1.0f };
                    bnd.Factors = new float[] { 0f, 0.9f, 0.9f, 1.0f };
                    ((LinearGradientBrush)lbr).Blend = bnd;
                }

                // The pen takes the brush, so the outline follows the gradient. A translucent
                // white strip one pixel inside adds a highlight. The brush is disposed only after
                // both strips are drawn.
                using (Pen p = new Pen(lbr))
                    this.DrawStrip(graphics, area, p, true, true);

                area.Inflate(-1, -1);
                using (Pen p = new Pen(Color.FromArgb(190, Color.White)))
                    this.DrawStrip(graphics, area, p, true, true);

                lbr.Dispose();

                return true;
            }
        }

        #endregion

        #region "     Tools       (Helper Functions)    "

        /// <summary>
        /// Draws a one-pixel outline inside area that steps diagonally across the corner pixel on
        /// each rounded side. The right and bottom edges sit at Right-1 and Bottom-1 so the outline
        /// stays within area. Example: area (0,0,10,6) rounded on both sides runs from (1,0) to
        /// (8,0), steps to (9,1), goes down x=9 to y 4, crosses y=5 from x 8 to 1, and climbs x=0
        /// from y 4 to 1. All four corner pixels stay empty.
        /// </summary>
        private void DrawStrip(Graphics graphics, Rectangle area, Pen pen, bool roundLeftSide, bool roundRightSide)
        {
            int roundOffset0 = (roundLeftSide) ? 1 : 0;
            int roundOffset1 = (roundRightSide) ? 1 : 0;
            // The bottom corners use copies of the same 0 or 1 offsets, so a rounded side is cut
            // at both its top and its bottom.
            int whereToRoundLeft = roundOffset0;
            int whereToRoundRight = roundOffset1;
            GraphicsPath gPath = new GraphicsPath();
            gPath.AddLine(area.X + roundOffset0, area.Top, area.Right - 1 - roundOffset1, area.Top);
            gPath.AddLine(area.Right - 1 - roundOffset1, area.Top, area.Right - 1 - roundOffset1, area.Top + roundOffset1);
            gPath.AddLine(area.Right - 1, area.Top + roundOffset1, area.Right - 1, area.Bottom - 1 - whereToRoundRight);
            gPath.AddLine(area.Right - 1, area.Bottom - 1 - whereToRoundRight, area.Right - 1 - whereToRoundRight, area.Bottom - 1 - whereToRoundRight);
            gPath.AddLine(area.Right - 1 - whereToRoundRight, area.Bottom - 1, area.X + whereToRoundLeft, area.Bottom - 1);
            gPath.AddLine(area.X + whereToRoundLeft, area.Bottom - 1, area.X + whereToRoundLeft, area.Bottom - 1 - whereToRoundLeft);
            gPath.AddLine(area.X, area.Bottom - 1 - whereToRoundLeft, area.X, area.Y + roundOffset0);
            gPath.AddLine(area.X, area.Top + roundOffset0, area.X + roundOffset0, area.Top + roundOffset0);
            graphics.DrawPath(pen, gPath);
            gPath.Dispose();
        }

        #endregion

    }
}
