/*
 * Paints docking panels in the VS2005PanelPainter layout using colors from the manager's
 * Office2007ColorScheme. The constructor installs a color table built from that scheme. The
 * overrides then pick a color pair for each element and button state, set it on a new or the
 * passed UIFormatStyle, and hand drawing to the base painter. Selected tab shapes, separators,
 * borders and plain backgrounds are drawn without the base painter. Button overrides turn
 * ButtonState flag combinations into pressed, hot, selected or disabled palettes, testing flags in
 * a fixed order so the first match wins.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
    internal class JNSAN : VS2005PanelPainter
    {
        #region Constructor

        internal JNSAN(UIPanelManager manager)
            : base(manager, false)
        {
            // Every colorsVS lookup in this class, in the auto-hide tab and tab strip overrides,
            // reads this table, built from the painter's font and the manager's
            // Office2007ColorScheme and Office2007CustomColor.
            this.colorsVS = new JNSCE(PanelVisualStyle.VS2005, true, this.font,
                                          manager.Office2007ColorScheme, manager.Office2007CustomColor);
        }

        #endregion

        #region Public overrides

        public override void DrawPanelCaptionBackground(Graphics g, PanelCaptionStyle captionStyle, UIPanelBase panel, Rectangle captionBounds, UIFormatStyle captionFormatStyle)
        {
            UIFormatStyle format = new UIFormatStyle();
            // An active panel takes the active caption pair whatever captionStyle is; otherwise
            // Dark and Light have their own pairs and any other style gets the plain caption pair.
            if (panel.IsActive)
            {
                format.BackColor = GetColor(PanelColors.ActiveCaption);
                format.BackColorGradient = GetColor(PanelColors.ActiveCaptionGradient);

            }
            else
            {
                switch (captionStyle)
                {
                    case PanelCaptionStyle.Dark:
                        format.BackColor = GetColor(PanelColors.DarkCaption);
                        format.BackColorGradient = GetColor(PanelColors.DarkCaptionGradient);
                        break;

                    case PanelCaptionStyle.Light:
                        format.BackColor = GetColor(PanelColors.LightCaption);
                        format.BackColorGradient = GetColor(PanelColors.LightCaptionGradient);
                        break;

                    default:
                        format.BackColor = GetColor(PanelColors.Caption);
                        format.BackColorGradient = GetColor(PanelColors.CaptionGradient);
                        break;
                }
            }

            // The fresh format, not the captionFormatStyle parameter, reaches the base painter, so
            // only these two gradient colors come from here.
            base.DrawPanelCaptionBackground(g, captionStyle, panel, captionBounds, format);            
        }

        public override void DrawBackground(Graphics g, Control sender, Rectangle rect)
        {
            // The whole background gets the Splitter gradient pair through the same
            // DrawMyBackground overload the auto-hide strip and its corners use.
            this.DrawMyBackground(g, sender, rect, GetColor(PanelColors.Splitter), GetColor(PanelColors.SplitterGradient));
        }

        internal override void DrawAutoHideStripBackground(Graphics g, Control sender, Rectangle bounds, AutoHideStripDock stripDock)
        {
            this.DrawMyBackground(g, sender, bounds, GetColor(PanelColors.AutoHideStrip), GetColor(PanelColors.AutoHideStripGradient));
        }

        internal override void DrawAutoHideStripCorner(Graphics g, Control sender, Rectangle bounds, ContentAlignment cornerAlignment)
        {
            // Corners reuse the strip pair, so a corner is painted like the strips beside it.
            this.DrawMyBackground(g, sender, bounds, GetColor(PanelColors.AutoHideStrip), GetColor(PanelColors.AutoHideStripGradient));
        }

        public override void DrawPanelButton(Graphics g, PanelCaptionStyle titleStyle, UIPanelBase panel, PanelButtonType buttonType, Rectangle buttonBounds, ButtonState state, Font font, UIFormatStyle captionFormatStyle, Image buttonImage)
        {
            UIFormatStyle format = new UIFormatStyle();

            bool isPressed = (state & ButtonState.Pressed) == ButtonState.Pressed;
            // isChecked comes from the Hot flag; the chain tests Pressed first, so Pressed plus
            // Hot gets the pressed palette, and Disabled alone only sets the text color, leaving
            // back colors unset.
            bool isChecked = (state & ButtonState.Hot) == ButtonState.Hot;
            bool isDisabled = (state & ButtonState.Disabled) == ButtonState.Disabled;

            if (isPressed)
            {
                format.ForeColor = GetColor(PanelColors.PressedElementText);
                format.BackColor = GetColor(PanelColors.PressedElement);
                format.BackColorGradient = GetColor(PanelColors.PressedElementGradient);
            }
            else if (isChecked)
            {
                format.ForeColor = GetColor(PanelColors.HotElementText);
                format.BackColor = GetColor(PanelColors.HotElement);
                format.BackColorGradient = GetColor(PanelColors.HotElementGradient);
            }
            else if (isDisabled)
                format.ForeColor = GetColor(PanelColors.DisabledText);


            // The state colors are combined with the caption format style before drawing; with no
            // flag set, an empty format goes into Combine.
            format = captionFormatStyle.Combine(format);

            base.DrawPanelButton(g, titleStyle, panel, buttonType, buttonBounds, state, font, format, buttonImage);
        }


        public override void DrawTabHorizontalBackground(Graphics g, UIPanelBase panel, TabAlignment alignment, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds)
        {
            // Empty or inverted bounds draw nothing; a non-null panel paints a selected tab, while
            // a null panel means the call only draws a separator line.
            if (bounds.Width > 0 && bounds.Height > 0)
            {
                if (panel != null)
                {
                    // This is an equality test, so only a state exactly Selected or exactly
                    // Pressed is filled; Selected combined with Hot, or any other state, draws
                    // nothing here.
                    if (state == ButtonState.Selected || state == ButtonState.Pressed)
                    {
                        // The path is built on bounds one pixel wider each side: a tab at X=10,
                        // Width=50 gives a path from X=9 with Width 52.
                        bounds.Inflate(1, 0);

                        //We need to show the tab selected
                        System.Drawing.Drawing2D.GraphicsPath p;

                        // Only Top alignment gets the top-strip shape; Bottom, Left and Right all
                        // get the bottom shape.
                        if (alignment == TabAlignment.Top)
                            p = GetMyTabPath(bounds, Tab.TabStripAlignment.Top);
                        else
                            p = GetMyTabPath(bounds, Tab.TabStripAlignment.Bottom);

                        bounds.Inflate(-1, 0);

                        SolidBrush b = new SolidBrush(this.GetColor(PanelColors.SelectedTab));
                        g.FillPath(b, p);
                        b.Dispose();

                        // The outline uses the Border color shared with captions, panel borders
                        // and bar group button borders.
                        Pen pSelected = new Pen(this.GetColor(PanelColors.Border));
                        g.DrawPath(pSelected, p);
                        pSelected.Dispose();

                        p.Dispose();

                        //We need to remove the back image, if there's any
                        formatStyle.ResetBackground();
                    }
                }
                else
                {
                    //Draw a line to show the separation
                    if (alignment == TabAlignment.Top)
                        bounds.Y++;
                    else
                        bounds.Y--;

                    // Bounds was moved one pixel down for a top strip or up otherwise, e.g. Y=20
                    // becomes 21 at the top.
                    DrawSeparator(g, this.GetColor(PanelColors.TabSeparator), bounds);
                    
                }
            }
        }

        internal override void DrawAutoHideTabHorizontalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isTopStrip)
        {

            // These assignments change the caller's formatStyle object, so it keeps the
            // AutoHideTab pair after the call; the base painter then draws with it.
            formatStyle.BackColor = colorsVS.GetColor(PanelColors.AutoHideTab);
            formatStyle.BackColorGradient = colorsVS.GetColor(PanelColors.AutoHideTabGradient);

            base.DrawAutoHideTabHorizontalBackground(g, panel, formatStyle, state, bounds, isTopStrip);           
        }

        internal override void DrawAutoHideTabVerticalBackground(Graphics g, UIPanelBase panel, UIFormatStyle formatStyle, ButtonState state, Rectangle bounds, bool isLeftStrip)
        {
            // Vertical strips get the same pair as horizontal ones, written the same way into the
            // caller's style.
            formatStyle.BackColor = colorsVS.GetColor(PanelColors.AutoHideTab);
            formatStyle.BackColorGradient = colorsVS.GetColor(PanelColors.AutoHideTabGradient);

            base.DrawAutoHideTabVerticalBackground(g, panel, formatStyle, state, bounds, isLeftStrip);
        }

        public override void DrawBarGroupButtonBorder(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state)
        {
            // The state parameter is not read, so every button gets the same Border-colored
            // outline.
            Color color = this.GetColor(PanelColors.Border);
            
            Pen p = new Pen(color);
            JNSCB.DrawRectangle(g, p, bounds);
            p.Dispose();


        }
        public override void DrawBarGroupButtonBackground(Graphics g, UIPanelBase panel, Rectangle bounds, ButtonState state, UIFormatStyle formatStyle)
        {
            // Flags map in this order: Selected with Hot is pressed, Selected alone is selected,
            // Hot is hot, Pressed alone is pressed, anything else uses the OutlookButton pair.
            bool isSelected = false;
            bool isChecked = false;
            bool isPressed = false;

            UIFormatStyle format = new UIFormatStyle();

            //Determine if the item is Selected / Hot / Checked / Pressed
            if ((state & ButtonState.Selected) != 0)
            {
                // Selected is tested before Pressed, so Selected plus Pressed without Hot gets the
                // selected palette, not the pressed one.
                if ((state & ButtonState.Hot) != 0)
                    isPressed = true;
                else
                    isSelected = true;
            }
            else if ((state & ButtonState.Hot) != 0)
                isChecked = true;
            else if ((state & ButtonState.Pressed) != 0)
                isPressed = true;

            //Get Item's Colors
            if (isPressed)
            {

                format.BackColor = GetColor(PanelColors.PressedElement);
                format.BackColorGradient = GetColor(PanelColors.PressedElementGradient);
            }
            else if (isSelected)
            {
                format.BackColor = GetColor(PanelColors.SelectedElement);
                format.BackColorGradient = GetColor(PanelColors.SelectedElementGradient);

            }
            else if (isChecked)
            {
                format.BackColor = GetColor(PanelColors.HotElement);
                format.BackColorGradient = GetColor(PanelColors.HotElementGradient);
            }
            else
            {
                // Reached when none of Selected, Hot or Pressed is set, e.g. Normal or Disabled
                // alone.
                format.BackColor = GetColor(PanelColors.OutlookButton);
                format.BackColorGradient = GetColor(PanelColors.OutlookButtonGradient);                
            }

            // As with captions, the new format replaces the formatStyle parameter for the base
            // call.
            base.DrawBarGroupButtonBackground(g, panel, bounds, state, format);
        }

        public override void DrawTabStrip(Graphics g, Control sender, Rectangle bounds, UIFormatStyle formatStyle, Color borderColor, PanelDockStyle dockStyle)
        {
            // The caller's formatStyle is overwritten with the TabStrip pair before the base draws
            // it.
            formatStyle.BackColor = colorsVS.GetColor(PanelColors.TabStrip);
            formatStyle.BackColorGradient = colorsVS.GetColor(PanelColors.TabStripGradient);

            base.DrawTabStrip(g, sender, bounds, formatStyle, borderColor, dockStyle);                        
        }

        public override void DrawCaptionBorder(Graphics g, UIPanelBase panel, Rectangle captionBounds)
        {
            Color color = this.GetColor(PanelColors.Border);

            JNSB.DrawRectangle(g, captionBounds, color);
        }
        public override void DrawPanelBorder(Graphics g, UIPanelBase panel, Rectangle borderRect)
        {
            JNSB.DrawRectangle3D(g, borderRect, GetColor(PanelColors.Border));
        }

        public override void DrawResizeBarBackground(Graphics g, UIPanelBase panel, Rectangle bounds)
        {            
            // The resize bar uses the OutlookResizeBar pair through the DrawMyBackground overload
            // that takes no control.
            this.DrawMyBackground(g, bounds, GetColor(PanelColors.OutlookResizeBar), GetColor(PanelColors.OutlookResizeBarGradient));
        }
        #endregion
    }
}
