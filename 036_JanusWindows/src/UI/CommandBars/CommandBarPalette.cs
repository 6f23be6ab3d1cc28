/*
 * Holds the colors that command bars paint with, derived from four base colors of an optional
 * color scheme and chosen per visual style. A caller calls one of the UpdateColors overloads; the
 * single-argument overload forwards with a null scheme. Each call first resets every color field
 * to Color.Empty, so a field that the chosen style does not set reads as Empty instead of keeping
 * a value from an earlier call. The checked-button colors are then filled in for every style
 * except Standard.
 */
namespace Janus.Windows.UI.CommandBars
{
    internal class CommandBarPalette
    {
        /// <summary>
        /// Every color starts as Color.Empty and stays so until UpdateColors assigns it for the
        /// chosen style.
        /// </summary>
        public System.Drawing.Color SelectedBackColor = System.Drawing.Color.Empty;
        public System.Drawing.Color InnerBackColor = System.Drawing.Color.Empty;
        public System.Drawing.Color GroupBoxColor = System.Drawing.Color.Empty;
        public System.Drawing.Color BaseColor = System.Drawing.Color.Empty;
        public System.Drawing.Color CheckedBackColor = System.Drawing.Color.Empty;
        public System.Drawing.Color CheckedGradientColor = System.Drawing.Color.Empty;
        public System.Drawing.Color BorderColor = System.Drawing.Color.Empty;
        public System.Drawing.Color ShadeColor = System.Drawing.Color.Empty;
        public System.Drawing.Color ButtonBackColor = System.Drawing.Color.Empty;
        public System.Drawing.Color ButtonGradientColor = System.Drawing.Color.Empty;        
        public System.Drawing.Color ControlLightColor = System.Drawing.Color.Empty;  
        public System.Drawing.Color HotLightColor = System.Drawing.Color.Empty; 
        public System.Drawing.Color CheckedShadowColor = System.Drawing.Color.Empty;
        public System.Drawing.Color CheckedBorderColor = System.Drawing.Color.Empty;
        public System.Drawing.Color CheckedSurfaceColor = System.Drawing.Color.Empty;
        
        internal CommandBarPalette()
        {
        }

        #region Color Methods
        /// <summary>
        /// Sets up the palette for painting.
        /// </summary>
        public void UpdateColors(VisualStyle visualStyle)
        {
            
            // The null scheme is passed on to each JNSCB.a lookup in the two-argument overload.
            this.UpdateColors(visualStyle, null);
        }

        /// <summary>
        /// Sets up the palette for painting.
        /// </summary>
        public void UpdateColors(VisualStyle visualStyle, Janus.Windows.Common.JanusColorScheme colorScheme)
        {
            System.Drawing.Color controlColor = JNSCB.a(ColorName.Control, colorScheme);
            System.Drawing.Color windowColor = JNSCB.a(ColorName.Window, colorScheme);
            System.Drawing.Color highlightColor = JNSCB.a(ColorName.Highlight, colorScheme);
            System.Drawing.Color controlDarkColor = JNSCB.a(ColorName.ControlDark, colorScheme);
            // Unlike the three colors above, this one comes from ControlPaint.DarkDark applied to
            // the control color, not from the scheme lookup.
            System.Drawing.Color controlDarkDarkColor = System.Windows.Forms.ControlPaint.DarkDark(controlColor);
            // Resetting every field matters when the palette is reused: switching from Office2003
            // to Standard would otherwise keep HotLightColor and ShadeColor from the earlier
            // style.
            this.SelectedBackColor = System.Drawing.Color.Empty;
            this.InnerBackColor = System.Drawing.Color.Empty;
            this.GroupBoxColor = System.Drawing.Color.Empty;

            this.BaseColor = System.Drawing.Color.Empty;
            this.CheckedBackColor = System.Drawing.Color.Empty;
            this.CheckedGradientColor = System.Drawing.Color.Empty;
            this.BorderColor = System.Drawing.Color.Empty;
            this.ShadeColor = System.Drawing.Color.Empty;
            this.ButtonBackColor = System.Drawing.Color.Empty;
            this.ButtonGradientColor = System.Drawing.Color.Empty;
            
            this.ControlLightColor = System.Drawing.Color.Empty;
            this.HotLightColor = System.Drawing.Color.Empty;
            this.CheckedShadowColor = System.Drawing.Color.Empty;
            this.CheckedBorderColor = System.Drawing.Color.Empty;
            this.CheckedSurfaceColor = System.Drawing.Color.Empty;
            // A style not listed here leaves the switch with every field still Empty, so only the
            // block after the switch can assign colors for it.
            switch (visualStyle)
            {
                case VisualStyle.OfficeXP:
                    {
                        this.ControlLightColor = controlColor;
                        this.ButtonBackColor = JNSCB.a(controlColor, windowColor, 0.15f);
                        this.BorderColor = JNSCB.a(controlColor, controlDarkDarkColor, 0.95f);
                        this.CheckedBackColor = JNSCB.a(controlColor, windowColor, 0.85f);
                        // Selected and checked backgrounds receive the same inputs in this style,
                        // so they come out identical.
                        this.SelectedBackColor = JNSCB.a(controlColor, windowColor, 0.85f);
                        break;
                    }

                // VS2005 falls through and gets exactly the Office2003 colors.
                case VisualStyle.VS2005:
                case VisualStyle.Office2003:
                    {
                        this.ControlLightColor = controlColor;
                        this.HotLightColor = JNSCB.a(controlColor, windowColor, 0.2f);
                        this.SelectedBackColor = JNSCB.a(controlColor, windowColor, 0.25f);
                        this.InnerBackColor = controlColor;
                        
                        this.ButtonBackColor = JNSCB.a(controlColor, windowColor, 0.23f);
                        this.CheckedBackColor = JNSCB.a(controlColor, windowColor, 0.15f);
                        this.CheckedGradientColor = JNSCB.a(controlColor, windowColor, 0.95f);
                        this.BorderColor = JNSCB.a(controlColor, windowColor, 0.6f);
                        this.ShadeColor = JNSCB.a(controlColor, controlDarkColor, 0.94f);
                        break;
                    }
           
                 // Standard uses the plain control color for most surfaces and keeps the
                 // checked-button colors Empty, because the block below is skipped for it.
                 case VisualStyle.Standard:
                    {
                        this.BorderColor = JNSCB.a(controlColor, windowColor, 0.6f);
                        this.SelectedBackColor = controlColor;
                        this.ButtonBackColor = controlColor;
                        this.ControlLightColor = controlColor;
                        this.CheckedBackColor = controlColor;
                        break;
                    }
            }
            
            if (visualStyle != VisualStyle.Standard)
            {
                System.Drawing.Color tempColor = JNSCB.a(controlColor, highlightColor, 0.1f);
                System.Drawing.Color checkBtnSurfaceColor = JNSCB.a(tempColor, windowColor, 0.33f);

                // Averaging the three channels and dividing by 255 gives a brightness from 0 to 1,
                // and the f suffixes keep the division in float. For example, (240, 240, 240)
                // gives 720 / 3 / 255 ≈ 0.94, while (200, 200, 200) gives about 0.78.
                float colorBightness = (checkBtnSurfaceColor.R + checkBtnSurfaceColor.G + checkBtnSurfaceColor.B) / 3f / 255f;
                if (colorBightness >= 0.85f)
                {
                    // In the 0.94 example, hoverPercetage is about 0.49, so about 0.51 is the
                    // factor passed with Black. A brighter surface gives a smaller factor.
                    float hoverPercetage = colorBightness - .45f;
                    this.CheckedShadowColor = JNSCB.a(JNSCB.a(tempColor, System.Drawing.Color.Black, 1f - hoverPercetage), windowColor, 0.33f);
                }
                else
                {
                    // Below the 0.85 threshold, which is an average channel under about 217, the
                    // shadow reuses the surface color.
                    this.CheckedShadowColor = checkBtnSurfaceColor;
                }

                this.CheckedSurfaceColor = JNSCB.a(JNSCB.a(controlColor, highlightColor, 0.8f), windowColor, .53f); // pressedSurfaceColor

                this.CheckedBorderColor = JNSCB.a(highlightColor, windowColor, 0.5f);
            }
        }
        #endregion
    }
}
