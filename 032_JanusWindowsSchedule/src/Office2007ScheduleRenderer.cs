/*
 * Builds a colour palette for an Office 2007-style schedule and uses it to paint the schedule's
 * pieces: header cells, gutter and body backgrounds, appointment tags with borders, selection
 * handles and shadows, expand arrows, and the find buttons with their rotated labels. The
 * constructor resolves a Default scheme and an empty custom colour, then calls Init. Init sets
 * fixed orange highlight colours for every scheme, then either fixed sets for Blue, Silver and
 * Black, or colours derived from the custom colour according to its brightness. The paint methods
 * only read these colour fields. PaintTag builds the outline with GetTagPath, fills it, draws the
 * colour flag, then hands off to PaintTagBorder, which calls drawTagSelected for a selected tag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.Common;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
    #region Visual
    /// <summary>
    /// Colour fields are public and writable by callers, but Init overwrites every scheme-dependent
    /// one each time it runs, so any edits made from outside are lost when it is called again.
    /// </summary>
    internal class Office2007ScheduleRenderer
    {
        /// <summary>
        /// Body colours: bodyInnerBackground fills the body in PaintBodyBackground and
        /// bodyInnerGutter fills the gutter in PaintGutterBackground; the working-time colour
        /// carries alpha 128 in every scheme.
        /// </summary>
        public Color bodyInnerBackground;
        public Color bodyInnerBorder;
        public Color bodyInnerBackgroundWorkingTime;
        public Color bodyInnerGutter;

        /// <summary>
        /// Simple header gradient pairs: the TopBack pair fills the upper half of a header in
        /// PaintHeader, and the BottomBack pair fills the lower half.
        /// </summary>
        public Color headerSimple_TopBack;
        public Color headerSimple_TopBackGradient;
        public Color headerSimple_BottomBack;
        public Color headerSimple_BottomBackGradient;
        /// <summary>
        /// Outline pen colour for the find buttons in PaintFindButton.
        /// </summary>
        public Color findButton_Border;
        public Color headerSimple_HighlightBottom;
        /// <summary>
        /// Default tag fill pair, used by PaintTag when the format style gives neither a back
        /// colour nor a gradient.
        /// </summary>
        public Color tag_Background;
        public Color tag_BackgroundGradient;
        /// <summary>
        /// Default tag border pair, used as the top and bottom of the vertical border gradient
        /// unless PaintTag derives the border from the format's colours.
        /// </summary>
        public Color tag_Border;
        public Color tag_BorderGradient;
        public Color headerSimple_Border;
        public Color headerHighlight_Border;
        /// <summary>
        /// Fill colours for PaintExpandArrow; both are fixed in Init whatever the scheme.
        /// </summary>
        public Color expandArrow_Enabled;
        public Color expandArrow_Disabled;
        /// <summary>
        /// Fill pair for all-day tags; PaintTag applies it at alpha 95 and ignores the format style
        /// for those tags.
        /// </summary>
        public Color tag_BusyBackground;
        public Color tag_BusyBackgroundGradient;
        public Color bodyInnerBackgroundNormalTime;
        public Color calendarColors_MaxSelectedHighlightBackground;

        /// <summary>
        /// Highlighted-header colours, set in Init before the scheme switch, so every scheme,
        /// including Custom, shares the same orange highlight.
        /// </summary>
        private Color headerHighlight_Top;
        private Color headerHighlight_Back;
        private Color headerHighlight_BottomStart;
        private Color headerHighlight_BottomEnd;
        private Color headerHighlight_Glow;

        /// <summary>
        /// Horizontal gradient pair that fills the find-button path.
        /// </summary>
        public Color findButton_Back;
        public Color findButton_BackGradient;

        /// <summary>
        /// Scheme resolved in the constructor; Init switches on it to pick the colour set.
        /// </summary>
        Office2007ColorScheme officeColorScheme;

		/// <summary>
		/// Base colour for the Custom scheme; ApplyCustomScheme reads it only when the scheme is
		/// Custom.
		/// </summary>
		Color officeCustomColor;
		

        /// <summary>
        /// Resolves its inputs, stores them, then runs Init, so every colour field is filled before
        /// any paint method can read it.
        /// </summary>
        internal Office2007ScheduleRenderer(Office2007ColorScheme officeColorScheme, Color officeCustomColor)
        {
            // Default is mapped through ScheduleUtility.ToScheduleColorScheme before being stored, so the switch in Init
            // normally sees a concrete scheme; the Default case there is still kept together with
            // Blue.
            if (officeColorScheme == Office2007ColorScheme.Default)
                officeColorScheme = ScheduleUtility.ToScheduleColorScheme(VisualStyleManager.DefaultOffice2007ColorScheme);
            // An empty custom colour is replaced even when the scheme is not Custom; the stored
            // value only matters when Init reaches the Custom case.
            if (officeCustomColor.IsEmpty)
                officeCustomColor = VisualStyleManager.DefaultOffice2007CustomColor;

            this.officeColorScheme = officeColorScheme;
            this.officeCustomColor = officeCustomColor;

            // Init must run after both fields are stored, because the switch and ApplyCustomScheme
            // read them.
            Init();
        }

        /// <summary>
        /// Fills the colour fields for the stored scheme. Scheme-independent highlight and arrow
        /// colours come first; the switch then sets the rest. The switch has no default branch, so
        /// a scheme value not listed leaves the scheme-dependent fields as they were, which is
        /// Color.Empty on the first run.
        /// </summary>
        public void Init()
        {
            headerHighlight_Top = Color.FromArgb(247, 207, 113);
            headerHighlight_Back = Color.FromArgb(247, 207, 113);
            headerHighlight_BottomStart = Color.FromArgb(239, 155, 31);
            headerHighlight_BottomEnd = Color.FromArgb(245, 194, 92);
            headerHighlight_Glow = Color.FromArgb(250, 226, 142);

            headerHighlight_Border = Color.FromArgb(238, 147, 17);
            expandArrow_Enabled = Color.FromArgb(247, 190, 87);
            expandArrow_Disabled = Color.FromArgb(190, 190, 190);

		    // Each listed case assigns the same set of fields, so every paint method finds a value
		    // whichever case runs.
		    switch (officeColorScheme)
            {
                case Office2007ColorScheme.Default:
                case Office2007ColorScheme.Blue:

                    bodyInnerBackground = Color.FromArgb(227, 239, 255);
                    bodyInnerBorder = Color.FromArgb(165, 191, 225);
                    // Alpha 128 makes the working-time shading half transparent, so whatever lies
                    // underneath shows through.
                    bodyInnerBackgroundWorkingTime = Color.FromArgb(128, 205, 219, 238);
                    bodyInnerGutter = Color.FromArgb(165, 191, 225);


                    headerSimple_TopBack = Color.FromArgb(229, 236, 246);
                    headerSimple_TopBackGradient = Color.FromArgb(213, 225, 241);
                    headerSimple_BottomBack = Color.FromArgb(193, 211, 235);
                    headerSimple_BottomBackGradient = Color.FromArgb(210, 223, 240);

                    headerSimple_Border = Color.FromArgb(141, 174, 217);

                    findButton_Border = Color.FromArgb(101, 147, 207);
                    headerSimple_HighlightBottom = Color.FromArgb(94, 140, 201);

                    tag_Background = Color.FromArgb(255, 255, 255);
                    tag_BackgroundGradient = Color.FromArgb(190, 209, 234);

                    tag_BusyBackground = Color.FromArgb(255, 255, 255);
                    tag_BusyBackgroundGradient = Color.FromArgb(190, 209, 234);


                    tag_Border = Color.FromArgb(93, 140, 201);

                    tag_BorderGradient = Color.FromArgb(75, 113, 162);

                    bodyInnerBackgroundNormalTime = Color.FromArgb(227, 239, 255);

                    calendarColors_MaxSelectedHighlightBackground = Color.FromArgb(101, 147, 207);

                    findButton_Back = Color.FromArgb(188, 208, 234);
                    findButton_BackGradient = Color.FromArgb(139, 173, 216);

                    break;


                case Office2007ColorScheme.Silver:
                    bodyInnerBackground = Color.FromArgb(240, 241, 242);
                    headerSimple_HighlightBottom = Color.FromArgb(145, 153, 164);
                    bodyInnerBorder = Color.FromArgb(199, 203, 209);
                    bodyInnerBackgroundWorkingTime = Color.FromArgb(128, 210, 214, 218);
                    bodyInnerGutter = Color.FromArgb(199, 203, 209);


                    headerSimple_TopBack = Color.FromArgb(220, 223, 226);
                    headerSimple_TopBackGradient = Color.FromArgb(210, 213, 218);
                    headerSimple_BottomBack = Color.FromArgb(179, 185, 192);
                    headerSimple_BottomBackGradient = Color.FromArgb(206, 209, 214);

                    headerSimple_Border = Color.FromArgb(176, 182, 190);

                    findButton_Border = Color.FromArgb(134, 134, 134);

                    tag_Background = Color.FromArgb(241, 241, 242);

                    tag_BackgroundGradient = Color.FromArgb(195, 198, 208);
                    tag_BusyBackground = Color.FromArgb(255, 255, 255);
                    tag_BusyBackgroundGradient = Color.FromArgb(210, 215, 218);

                    tag_Border = Color.FromArgb(145, 153, 164);
                    tag_BorderGradient = Color.FromArgb(131, 137, 146);

                    bodyInnerBackgroundNormalTime = Color.FromArgb(240, 241, 242);

                    calendarColors_MaxSelectedHighlightBackground = Color.FromArgb(111, 112, 116);

                    findButton_Back = Color.FromArgb(208, 211, 218);
                    findButton_BackGradient = Color.FromArgb(179, 184, 192);

                    break;

                // Black reuses the Silver values except for findButton_Border, tag_BorderGradient
                // and calendarColors_MaxSelectedHighlightBackground.
                case Office2007ColorScheme.Black:

                    bodyInnerBackground = Color.FromArgb(240, 241, 242);
                    headerSimple_HighlightBottom = Color.FromArgb(145, 153, 164);
                    bodyInnerBorder = Color.FromArgb(199, 203, 209);
                    bodyInnerBackgroundWorkingTime = Color.FromArgb(128, 210, 214, 218);
                    bodyInnerGutter = Color.FromArgb(199, 203, 209);


                    headerSimple_TopBack = Color.FromArgb(220, 223, 226);
                    headerSimple_TopBackGradient = Color.FromArgb(210, 213, 218);
                    headerSimple_BottomBack = Color.FromArgb(179, 185, 192);
                    headerSimple_BottomBackGradient = Color.FromArgb(206, 209, 214);

                    headerSimple_Border = Color.FromArgb(176, 182, 190);

                    findButton_Border = Color.FromArgb(137, 137, 137);

                    tag_Background = Color.FromArgb(241, 241, 242);

                    tag_BackgroundGradient = Color.FromArgb(195, 198, 208);
                    tag_BusyBackground = Color.FromArgb(255, 255, 255);
                    tag_BusyBackgroundGradient = Color.FromArgb(210, 215, 218);

                    tag_Border = Color.FromArgb(145, 153, 164);
                    tag_BorderGradient = Color.FromArgb(117, 123, 132);

                    bodyInnerBackgroundNormalTime = Color.FromArgb(240, 241, 242);

                    calendarColors_MaxSelectedHighlightBackground = Color.FromArgb(76, 83, 92);

                    findButton_Back = Color.FromArgb(208, 211, 218);
                    findButton_BackGradient = Color.FromArgb(179, 184, 192);
                    break;

                // Custom derives every scheme-dependent field from the single stored colour
                // instead of using a fixed table.
                case Office2007ColorScheme.Custom:
                    ApplyCustomScheme(officeCustomColor);
                    break;
            }

        }

        /// <summary>
        /// Picks a derivation by Color.GetBrightness, the HSL lightness from 0 to 1. Both limits
        /// are inclusive. For example, (40,40,40) has lightness 40/255 ≈ 0.16, so it goes to
        /// PaintBlack. Pure red (255,0,0) has 0.5, so it goes to PaintBlue. (230,230,230) has ≈
        /// 0.90, so it goes to PaintWhite.
        /// </summary>
        private void ApplyCustomScheme(Color color)
        {
            float brightness = color.GetBrightness();
            if (brightness <= 0.25f)
            {
                PaintBlack(color);
                return;
            }
            if (brightness >= 0.75f)
            {
                PaintWhite(color);
                return;
            }
            PaintBlue(color);
        }

        /// <summary>
        /// Derives every scheme colour by mixing the custom colour toward white with ScheduleUtility.BlendColors. A
        /// larger last argument gives a paler result, so 85 for the header top is lighter than 66
        /// for the header bottom. The unmixed colour is used only for the find-button border and
        /// the max-selected highlight.
        /// </summary>
        private void PaintBlue(Color color)
        {
            // color2 feeds only bodyInnerBackgroundNormalTime; every other derived field starts
            // from the unmixed colour.
            Color color2 = ScheduleUtility.BlendColors(color, Color.White, 25);
            Color baseColor = color;
            findButton_Border = baseColor;
            bodyInnerBackground = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_HighlightBottom = ScheduleUtility.BlendColors(color, Color.White, 40);
            bodyInnerBorder = ScheduleUtility.BlendColors(color, Color.White, 65);
            // The working-time shade is the body border colour at alpha 128, matching the
            // half-transparent values in the fixed schemes.
            bodyInnerBackgroundWorkingTime = Color.FromArgb(128, bodyInnerBorder);
            bodyInnerGutter = ScheduleUtility.BlendColors(color, Color.White, 65);
            headerSimple_TopBack = ScheduleUtility.BlendColors(color, Color.White, 85);
            headerSimple_TopBackGradient = ScheduleUtility.BlendColors(color, Color.White, 75);
            headerSimple_BottomBack = ScheduleUtility.BlendColors(color, Color.White, 66);
            headerSimple_BottomBackGradient = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_Border = ScheduleUtility.BlendColors(color, Color.White, 50);
            bodyInnerBackgroundNormalTime = ScheduleUtility.BlendColors(color2, Color.White, 80);
            calendarColors_MaxSelectedHighlightBackground = baseColor;
            tag_Background = ScheduleUtility.BlendColors(color, Color.White, 90);
            tag_BackgroundGradient = ScheduleUtility.BlendColors(color, Color.White, 75);
            // The busy fill starts from opaque white in every scheme, so only the gradient end
            // takes on the custom hue.
            tag_BusyBackground = Color.FromArgb(255, 255, 255);
            tag_BusyBackgroundGradient = ScheduleUtility.BlendColors(color, Color.White, 40);
            tag_Border = ScheduleUtility.BlendColors(color, Color.White, 35);
            tag_BorderGradient = ScheduleUtility.BlendColors(color, Color.White, 25);
            findButton_Back = ScheduleUtility.BlendColors(color, Color.White, 75);
            findButton_BackGradient = ScheduleUtility.BlendColors(color, Color.White, 56);
        }
        



        /// <summary>
        /// Dark-colour variant. color2 keeps the original colour. color is replaced by
        /// BlendColors(color, White, 40), and the body, header and find-button fields are derived
        /// from that with the same weights as PaintBlue. The tag fills and borders use the original
        /// color2 with their own weights, and color3 sets the find-button border and the
        /// max-selected highlight.
        /// </summary>
        private void PaintBlack(Color color)
        {
            Color color2 = color;
            // The variable is reassigned here, so every later use of color means the blended
            // value, not the caller's argument.
            color = ScheduleUtility.BlendColors(color, Color.White, 40);
            Color color3 = ScheduleUtility.BlendColors(color2, Color.White, 25);
            findButton_Border = color3;
            calendarColors_MaxSelectedHighlightBackground = color3;
            bodyInnerBackground = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_HighlightBottom = ScheduleUtility.BlendColors(color, Color.White, 40);
            bodyInnerBorder = ScheduleUtility.BlendColors(color, Color.White, 65);
            bodyInnerBackgroundWorkingTime = Color.FromArgb(128, bodyInnerBorder);
            bodyInnerGutter = ScheduleUtility.BlendColors(color, Color.White, 65);
            headerSimple_TopBack = ScheduleUtility.BlendColors(color, Color.White, 85);
            headerSimple_TopBackGradient = ScheduleUtility.BlendColors(color, Color.White, 75);
            headerSimple_BottomBack = ScheduleUtility.BlendColors(color, Color.White, 66);
            headerSimple_BottomBackGradient = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_Border = ScheduleUtility.BlendColors(color, Color.White, 50);
            bodyInnerBackgroundNormalTime = ScheduleUtility.BlendColors(color, Color.White, 80);
            tag_BusyBackground = Color.FromArgb(255, 255, 255);
            // Tag colours come from the unblended color2, so tags keep more of the dark colour
            // than the blended header and body areas.
            tag_BusyBackgroundGradient = ScheduleUtility.BlendColors(color2, Color.White, 60);
            tag_Background = ScheduleUtility.BlendColors(color2, Color.White, 90);
            tag_BackgroundGradient = ScheduleUtility.BlendColors(color2, Color.White, 75);
            tag_Border = ScheduleUtility.BlendColors(color2, Color.White, 45);
            tag_BorderGradient = ScheduleUtility.BlendColors(color2, Color.White, 35);
            findButton_Back = ScheduleUtility.BlendColors(color, Color.White, 55);
            findButton_BackGradient = ScheduleUtility.BlendColors(color, Color.White, 46);
        }

        /// <summary>
        /// Light-colour variant. The colour is first blended toward black before the usual white
        /// blends. The weight is 30 when the lightness is above 0.95 and 10 otherwise, so pure
        /// white (lightness 1.0) gets 30 and (230,230,230) (≈ 0.90) gets 10. color3 takes one more
        /// blend toward black and becomes the find-button border and the max-selected highlight.
        /// </summary>
        private void PaintWhite(Color color)
        {
            Color color2 = color;
            if (color.GetBrightness() > 0.95)
                color = ScheduleUtility.BlendColors(color, Color.Black, 30);
            else
                color = ScheduleUtility.BlendColors(color, Color.Black, 10);
            // color3 is blended from the already darkened color, so it has been blended toward
            // black twice.
            Color color3 = ScheduleUtility.BlendColors(color, Color.Black, 10);
            findButton_Border = color3;
            calendarColors_MaxSelectedHighlightBackground = color3;
            bodyInnerBackground = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_HighlightBottom = ScheduleUtility.BlendColors(color, Color.White, 40);
            bodyInnerBorder = ScheduleUtility.BlendColors(color, Color.White, 65);
            bodyInnerBackgroundWorkingTime = Color.FromArgb(128, bodyInnerBorder);
            bodyInnerGutter = ScheduleUtility.BlendColors(color, Color.White, 65);
            headerSimple_TopBack = ScheduleUtility.BlendColors(color, Color.White, 85);
            headerSimple_TopBackGradient = ScheduleUtility.BlendColors(color, Color.White, 75);
            headerSimple_BottomBack = ScheduleUtility.BlendColors(color, Color.White, 66);
            headerSimple_BottomBackGradient = ScheduleUtility.BlendColors(color, Color.White, 80);
            headerSimple_Border = ScheduleUtility.BlendColors(color, Color.White, 50);
            // Only bodyInnerBackgroundNormalTime uses the undarkened original; all other fields
            // use the darkened value.
            bodyInnerBackgroundNormalTime = ScheduleUtility.BlendColors(color2, Color.White, 80);
            tag_Background = ScheduleUtility.BlendColors(color, Color.White, 90);
            tag_BackgroundGradient = ScheduleUtility.BlendColors(color, Color.White, 75);
            tag_BusyBackground = Color.FromArgb(255, 255, 255);
            tag_BusyBackgroundGradient = ScheduleUtility.BlendColors(color, Color.White, 40);
            tag_Border = ScheduleUtility.BlendColors(color, Color.White, 35);
            tag_BorderGradient = ScheduleUtility.BlendColors(color, Color.White, 25);
            findButton_Back = ScheduleUtility.BlendColors(color, Color.White, 75);
            findButton_BackGradient = ScheduleUtility.BlendColors(color, Color.White, 56);
        }
        #region Simple

        /// <summary>
        /// Fills the whole rectangle with the scheme gutter colour; the brush is disposed as soon
        /// as the fill is done.
        /// </summary>
        public void PaintGutterBackground(Graphics g, Rectangle r)
        {
            using (Brush brush = new SolidBrush(bodyInnerGutter))
                g.FillRectangle(brush, r);
        }

        /// <summary>
        /// Fills the whole rectangle with the scheme body colour.
        /// </summary>
        public void PaintBodyBackground(Graphics g, Rectangle r)
        {
            using (Brush brush = new SolidBrush(bodyInnerBackground))
                g.FillRectangle(brush, r);
        }
		/// <summary>
		/// Paints a header cell in two halves and then draws only the sides requested in Borders.
		/// The split truncates, so a height of 21 gives a top of 10 rows and a bottom of 11. The
		/// same rectangle is returned unchanged.
		/// </summary>
		public Rectangle PaintHeader(Graphics g, Rectangle r, bool highlight, bool backgroundIsDark, BorderFlags Borders)
		{
            int midle = (int)(r.Height * 0.50f);
            Rectangle rectTop = new Rectangle(r.X, r.Y, r.Width, midle);
            Rectangle rectBottom = new Rectangle(r.X, r.Y + midle, r.Width, r.Height - midle);
            
            Pen border;
            if (highlight)
            {
                using (Brush brush = new SolidBrush(headerHighlight_Top))
                    g.FillRectangle(brush, rectTop);

                // The highlighted lower half runs vertically from BottomStart to BottomEnd over
                // its own rectangle.
                using (Brush brush = new LinearGradientBrush(rectBottom, headerHighlight_BottomStart, headerHighlight_BottomEnd, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, rectBottom);

                // A horizontal glow over the whole cell; SetSigmaBellShape(0.5f) peaks the glow
                // colour at the middle and fades to transparent at the left and right edges, drawn
                // on top of both halves.
                LinearGradientBrush sigmaBrush = new LinearGradientBrush(r, Color.Transparent,
                    headerHighlight_Glow, LinearGradientMode.Horizontal);


                sigmaBrush.SetSigmaBellShape(0.5f);
                g.FillRectangle(sigmaBrush, r);
                sigmaBrush.Dispose();
                // The border pen is created in each branch and disposed once after the side lines
                // are drawn.
                border = new Pen(headerHighlight_Border);
            }
            else
            {
                using (Brush brush = new LinearGradientBrush(rectTop, headerSimple_TopBack,
                    headerSimple_TopBackGradient, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, rectTop);
                }

                // The brush is built on a rectangle one pixel taller than the area filled, so the
                // gradient is spread over height + 1 while the fill stops at the original height.
                rectBottom.Height += 1;
                using (Brush brush = new LinearGradientBrush(rectBottom,
                    headerSimple_BottomBack, headerSimple_BottomBackGradient, LinearGradientMode.Vertical))
                {
                    rectBottom.Height -= 1;
                    g.FillRectangle(brush, rectBottom);
                }

                // On a dark background a white layer at alpha 75 is laid over the whole cell after
                // both halves are painted.
                if (backgroundIsDark)
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(75, Color.White)))
                    {
                        g.FillRectangle(brush, r);
                    }

                }

                border = new Pen(headerSimple_Border);
            }

			// Each side is tested on its own flag bit, so any combination of sides can be drawn.
			// Right and bottom lines sit at Right - 1 and Bottom - 1 to stay inside r.
			if ((Borders & BorderFlags.Left) != 0)
				g.DrawLine(border, r.Left, r.Top, r.Left, r.Bottom - 1);
			if ((Borders & BorderFlags.Top) != 0)
				g.DrawLine(border, r.Left, r.Top, r.Right - 1, r.Top);
			if ((Borders & BorderFlags.Bottom) != 0)
				g.DrawLine(border, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			if ((Borders & BorderFlags.Right) != 0)
				g.DrawLine(border, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 1);


			border.Dispose();

			return r;
		}
		#endregion
		#region Tags
		/// <summary>
		/// Paints one appointment tag. First it settles the fill pair and border pair, then fills
		/// the outline from GetTagPath. It draws a coloured flag strip for day and work-week views,
		/// then draws the border, and the selection handles when the tag is selected. The path and
		/// the fill brush are disposed on every path out of the method.
		/// </summary>
		public void PaintTag(
			Graphics g, AppointmentDrawer tag, Rectangle r,
			ScheduleFormatStyle Format, Color tagColor, bool selected,
			bool paintBackground, TimeSpan duration, int scrollInterval)
		{
            Color backgroundNormal = Format.BackColor;
            Color backgroundNormalGradient = Format.BackColorGradient;
            Color borderColor = tag_Border;
            Color borderColorGradient = tag_BorderGradient;
            bool isBusyTag = false;

            // All-day tags always use the translucent busy pair, whatever the format style says,
            // and are marked busy so PaintTagBorder skips the inner light line.
            if (tag.AllDay)
            {
                backgroundNormal = Color.FromArgb(95, tag_BusyBackground);
                backgroundNormalGradient = Color.FromArgb(95, tag_BusyBackgroundGradient);
                isBusyTag = true;
            }
            else
            {
                // With no format colours, the scheme tag pair is used; month view gets alpha 186,
                // so the cell behind shows through slightly.
                if (backgroundNormal.IsEmpty && backgroundNormalGradient.IsEmpty)
                {
                    if (tag.View == ScheduleView.MonthView || tag.AllDay)
                    {
                        backgroundNormal = Color.FromArgb(186, tag_Background);
                        backgroundNormalGradient = Color.FromArgb(186, tag_BackgroundGradient);
                    }
                    else
                    {
                        backgroundNormal = tag_Background;
                        backgroundNormalGradient = tag_BackgroundGradient;
                    }
                }
                else if (backgroundNormalGradient.IsEmpty)
                {
                    
                    backgroundNormalGradient = backgroundNormal;
                    borderColorGradient = ControlPaint.Dark(backgroundNormal, .3F); //Border color border
                    borderColor = ScheduleUtility.MixColors(borderColorGradient, Color.White, 0.8F); //Border color Light
                    
                    backgroundNormal = ScheduleUtility.MixColors(backgroundNormal, Color.White, .66f);
                }
                else if (backgroundNormal.IsEmpty)
                {
                    borderColorGradient = ControlPaint.Dark(backgroundNormalGradient);
                    borderColor = ScheduleUtility.MixColors(borderColorGradient, Color.White, 0.8F);
                }
            }
            //Finished Background color and border Color.

		    
			GraphicsPath path = GetTagPath(r, (int) duration.TotalMinutes, scrollInterval, tag.View, tag.SpansMultipleDays);
			Brush brush = null;

		    // Nothing is painted for a zero or negative size, which also keeps the gradient
		    // brushes from being built on an empty rectangle.
		    if (r.Width <= 0 || r.Height <= 0)
		    {
		        path.Dispose();
		        return;
		    }

			// With paintBackground false the outline is filled with plain white instead of the
			// resolved gradient.
			if (paintBackground)
			    brush = new LinearGradientBrush(r, backgroundNormal, backgroundNormalGradient, LinearGradientMode.Vertical);
			else
				brush = new SolidBrush(Color.White);

			if (brush != null)
				g.FillPath(brush, path);

			bool paintedFlag = false;
			// The flag appears only in day and work-week views, for a non-empty colour other than
			// Color.Blue. Color equality also compares how a colour was created, so a blue built
			// from ARGB values is not excluded.
			if (!tagColor.IsEmpty && tagColor!= Color.Blue && (tag.View == ScheduleView.DayView || tag.View == ScheduleView.WorkWeek))
			{
				// A tag shorter than one interval gets a flag scaled to its share of r.Height, at
				// least 5 pixels. For example, 10 minutes at an interval of 30 on a 60-pixel
				// rectangle gives 20, and 1 minute gives 2, which is raised to 5.
				if (duration.TotalMinutes < scrollInterval)
				{
					int height = Math.Max((int) ((double) duration.TotalMinutes/scrollInterval*r.Height), 5);
					using (Brush flagBrush = new SolidBrush(tagColor))
						g.FillRectangle(flagBrush, r.X, r.Y, 5, height);
				}
				else
				{
					// Longer tags clip to the tag outline so the 4-pixel strip, inset one pixel
					// inside the border, follows the rounded corners; the caller's clip is put
					// back afterwards.
					Region tagRegion = new Region(path);
					Region oldRegion = g.Clip;
					g.Clip = tagRegion;

					using (Brush flag = new SolidBrush(tagColor))
						g.FillRectangle(flag, r.X + 1, r.Y + 1, 4, r.Height - 2);

					g.Clip = oldRegion;
					oldRegion.Dispose();
					tagRegion.Dispose();
				}
				paintedFlag = true;
			}

            // alwaysPaintEdge is true only for timed tags in day and work-week views; it chooses
            // the notched outline in PaintTagBorder and the top and bottom handles in
            // drawTagSelected.
            PaintTagBorder(g, r, borderColor, borderColorGradient, paintedFlag, selected, tag.ShowStart, tag.ShowEnd, isBusyTag, (tag.View == ScheduleView.DayView || tag.View == ScheduleView.WorkWeek) && !tag.AllDay, (int)duration.TotalMinutes, scrollInterval, tag.SpansMultipleDays);

            path.Dispose();
            brush.Dispose();
		}

        /// <summary>
        /// Draws a dark outer outline and a light inner outline inset one pixel. The shape depends
        /// on which ends are rounded and on the short-tag notch. Anti-aliasing is switched on and
        /// the caller's smoothing mode is restored before the handles are drawn.
        /// </summary>
        private void PaintTagBorder(Graphics g, Rectangle r, Color borderTop, Color borderBottom,
            bool hasColor, bool selected, bool roundLeft, bool roundRight, bool isBusy,
            bool alwaysPaintEdge, int duration, int scrollInterval, bool isCustomDay)
        {

            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Pen borderPenLight = null;
            Pen borderPenDark = null;
            // A selected tag gets black for both outlines, replacing the gradient border.
            if (selected)
            {
                borderPenDark = new Pen(Color.Black);
                borderPenLight = new Pen(Color.Black);
            }
            else
            {
                // Border Color
                r.Y -= 1;
                if(r.Width>0&& r.Height>0)
                    using (Brush borderBrush = new LinearGradientBrush(r, borderTop, borderBottom, LinearGradientMode.Vertical))
                    {
                        r.Y += 1;
                        borderPenDark = new Pen(borderBrush);
                    }

                // The inner highlight rectangle is one pixel inside r and extended upward by one
                // row, running from white at alpha 100 to transparent.
                Rectangle rectInflate = Rectangle.Inflate(r, -1, -1);
                rectInflate.Y -= 1;
                rectInflate.Height += 1;

                // Busy (all-day) tags and rectangles too small to inset get a transparent inner
                // pen, so only the outer line shows.
                if (!isBusy && rectInflate.Width > 0 && rectInflate.Height > 0)
                {
                    using (Brush backBrush = new LinearGradientBrush(rectInflate, Color.FromArgb(100, Color.White), Color.Transparent, LinearGradientMode.Vertical))
                    {
                        borderPenLight = new Pen(backBrush);
                    }
                }
                else
                {
                    borderPenLight = new Pen(Color.Transparent);
                }
            }

            // roundLeft and roundRight come from the tag's ShowStart and ShowEnd, so a tag that
            // continues past either edge keeps that side square.
            if (roundLeft && roundRight)
            {
                // Short custom-day tags in day or work-week view get the notched outline that
                // matches GetTagPath. The left 5-pixel strip is only the scaled height tall, and
                // the main body starts at X + 5.
                if (duration < scrollInterval && alwaysPaintEdge && isCustomDay)
                {
                    int height = Math.Max((int)((double)duration / (double)scrollInterval * r.Height), 5);
                    g.DrawLine(borderPenDark, r.X, r.Y, r.Right - 3, r.Y);
                    g.DrawArc(borderPenDark, r.Right - 7, r.Y, 6, 6, -90, 90);
                    g.DrawLine(borderPenDark, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 5);
                    g.DrawArc(borderPenDark, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
                    g.DrawLine(borderPenDark, r.Right - 3, r.Bottom - 1, r.X + 9, r.Bottom - 1);
                    g.DrawArc(borderPenDark, r.X + 5, r.Bottom - 7, 6, 6, 90, 90);
                    g.DrawLine(borderPenDark, r.X + 5, r.Bottom - 5, r.X + 5, r.Y + height);
                    g.DrawLine(borderPenDark, r.X + 5, r.Top + height, r.X, r.Top + height);
                    g.DrawLine(borderPenDark, r.X, r.Top + height, r.X, r.Y);
                    // The inner outline repeats the same coordinates on the shrunk rectangle,
                    // including the 6-pixel arcs, so it sits one pixel inside the outer line.
                    r.Inflate(-1, -1);

                    g.DrawLine(borderPenLight, r.X, r.Y, r.Right - 3, r.Y);
                    g.DrawArc(borderPenLight, r.Right - 7, r.Y, 6, 6, -90, 90);
                    g.DrawLine(borderPenLight, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 5);
                    g.DrawArc(borderPenLight, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
                    g.DrawLine(borderPenLight, r.Right - 3, r.Bottom - 1, r.X + 9, r.Bottom - 1);
                    g.DrawArc(borderPenLight, r.X + 5, r.Bottom - 7, 6, 6, 90, 90);
                    g.DrawLine(borderPenLight, r.X + 5, r.Bottom - 5, r.X + 5, r.Y + height);
                    g.DrawLine(borderPenLight, r.X + 5, r.Top + height, r.X, r.Top + height);
                    g.DrawLine(borderPenLight, r.X, r.Top + height, r.X, r.Y);

                    // With a flag painted, a dark line at X + 4 separates the flag from the body
                    // over the notch height only.
                    if (hasColor)
                        g.DrawLine(borderPenDark, r.X + 4, r.Y - 1, r.X + 4, r.Y + height);
                }
                else
                {
                    // Fully rounded outline: the outer arcs are 6 pixels across and the inner ones
                    // 4, so the two curves nest one pixel apart.
                    g.DrawArc(borderPenDark, r.X, r.Y, 6, 6, -180, 90);
                    g.DrawLine(borderPenDark, r.X + 4, r.Y, r.Right - 3, r.Y);
                    g.DrawArc(borderPenDark, r.Right - 7, r.Y, 6, 6, -90, 90);
                    g.DrawLine(borderPenDark, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 5);
                    g.DrawArc(borderPenDark, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
                    g.DrawLine(borderPenDark, r.Right - 3, r.Bottom - 1, r.X + 4, r.Bottom - 1);
                    g.DrawArc(borderPenDark, r.X, r.Bottom - 7, 6, 6, 90, 90);
                    g.DrawLine(borderPenDark, r.X, r.Bottom - 5, r.X, r.Y + 3);
                    r.Inflate(-1, -1);

                    g.DrawArc(borderPenLight, r.X, r.Y, 4, 4, -180, 90);
                    g.DrawLine(borderPenLight, r.X + 3, r.Y, r.Right - 3, r.Y);
                    g.DrawArc(borderPenLight, r.Right - 5, r.Y, 4, 4, -90, 90);
                    g.DrawLine(borderPenLight, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 3);
                    g.DrawArc(borderPenLight, r.Right - 5, r.Bottom - 5, 4, 4, 0, 90);
                    g.DrawLine(borderPenLight, r.Right - 3, r.Bottom - 1, r.X + 3, r.Bottom - 1);
                    g.DrawArc(borderPenLight, r.X, r.Bottom - 5, 4, 4, 90, 90);
                    g.DrawLine(borderPenLight, r.X, r.Bottom - 3, r.X, r.Y + 3);

                    if (hasColor)
                        g.DrawLine(borderPenDark, r.X + 4, r.Y - 1, r.X + 4, r.Bottom);
                }
            }
            else if (roundRight)
            {
                // Only the right end is rounded; the left edge is a straight vertical line because
                // the tag continues past the left side.
                g.DrawLine(borderPenDark, r.X, r.Y, r.Right - 3, r.Y);
                g.DrawArc(borderPenDark, r.Right - 7, r.Y, 6, 6, -90, 90);
                g.DrawLine(borderPenDark, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 5);
                g.DrawArc(borderPenDark, r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
                g.DrawLine(borderPenDark, r.Right - 3, r.Bottom - 1, r.X, r.Bottom - 1);
                g.DrawLine(borderPenDark, r.X, r.Bottom - 1, r.X, r.Y);
                r.Inflate(-1, -1);

                g.DrawLine(borderPenLight, r.X, r.Y, r.Right - 3, r.Y);
                g.DrawArc(borderPenLight, r.Right - 5, r.Y, 4, 4, -90, 90);
                g.DrawLine(borderPenLight, r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 3);
                g.DrawArc(borderPenLight, r.Right - 5, r.Bottom - 5, 4, 4, 0, 90);
                g.DrawLine(borderPenLight, r.Right - 3, r.Bottom - 1, r.X, r.Bottom - 1);
                g.DrawLine(borderPenLight, r.X, r.Bottom - 1, r.X, r.Y);
            }
            else if (roundLeft)
            {
                // Only the left end is rounded; the right edge is square.
                g.DrawArc(borderPenDark, r.X, r.Y, 6, 6, -180, 90);
                g.DrawLine(borderPenDark, r.X + 4, r.Y, r.Right - 1, r.Y);
                g.DrawLine(borderPenDark, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
                g.DrawLine(borderPenDark, r.Right - 1, r.Bottom - 1, r.X + 4, r.Bottom - 1);
                g.DrawArc(borderPenDark, r.X, r.Bottom - 7, 6, 6, 90, 90);
                g.DrawLine(borderPenDark, r.X, r.Bottom - 5, r.X, r.Y + 3);
                r.Inflate(-1, -1);

                g.DrawArc(borderPenLight, r.X, r.Y, 4, 4, -180, 90);
                g.DrawLine(borderPenLight, r.X + 3, r.Y, r.Right - 1, r.Y);
                g.DrawLine(borderPenLight, r.Right - 1, r.Y, r.Right - 1, r.Bottom - 1);
                g.DrawLine(borderPenLight, r.Right - 1, r.Bottom - 1, r.X + 3, r.Bottom - 1);
                g.DrawArc(borderPenLight, r.X, r.Bottom - 5, 4, 4, 90, 90);
                g.DrawLine(borderPenLight, r.X, r.Bottom - 3, r.X, r.Y + 3);
            }
            else
            {
                // Neither side is rounded, so ScheduleUtility.DrawBorder draws plain rectangle outlines.
                ScheduleUtility.DrawBorder(g, borderPenDark, r);
                r.Inflate(-1, -1);
                ScheduleUtility.DrawBorder(g, borderPenLight, r);
            }
            // Smoothing is restored before the handles, so drawTagSelected draws with the caller's
            // mode.
            g.SmoothingMode = smoothingMode;

            if (selected)
            {
                // r was shrunk by one pixel for the inner outline, so it is grown back to place
                // the handles on the outer edge.
                drawTagSelected(g, Rectangle.Inflate(r, 1, 1),
                    roundLeft, roundRight, alwaysPaintEdge);
            }

            // Both pens are set in every branch above and are disposed here.
            borderPenDark.Dispose();
            borderPenLight.Dispose();

        }

        /// <summary>
        /// Draws 5×5 white squares with black outlines as resize handles. Timed day-view tags get
        /// top and bottom handles centred horizontally; for example, width 100 puts them at X + 47.
        /// Other tags get left and right handles, centred vertically, only on the ends that are
        /// rounded.
        /// </summary>
        private void drawTagSelected(Graphics g, Rectangle r, bool leftHandle,
                bool rightHandle, bool alwaysPaintEdge)
        {
           
            if (alwaysPaintEdge)
            {
                int center = r.X + (r.Width - 5) / 2;

                Rectangle topSquare = new Rectangle(center, r.Y - 1, 5, 5);
                Rectangle bottomSquare = new Rectangle(center, r.Bottom - 4, 5, 5);

                g.FillRectangle(Brushes.White, topSquare);
                g.FillRectangle(Brushes.White, bottomSquare);

                ScheduleUtility.DrawBorder(g, Pens.Black, topSquare);
                ScheduleUtility.DrawBorder(g, Pens.Black, bottomSquare);
            }
            else
            {
                if (leftHandle)
                {
                    int center = r.Y + (r.Height - 5) / 2;
                    Rectangle leftSquare = new Rectangle(r.X - 1, center, 5, 5);
                    g.FillRectangle(Brushes.White, leftSquare);
                    ScheduleUtility.DrawBorder(g, Pens.Black, leftSquare);
                }

                if (rightHandle)
                {
                    int center = r.Y + (r.Height - 5) / 2;
                    Rectangle rightSquare = new Rectangle(r.Right - 4, center, 5, 5);

                    g.FillRectangle(Brushes.White, rightSquare);
                    ScheduleUtility.DrawBorder(g, Pens.Black, rightSquare);
                }
            }
        }

        /// <summary>
        /// Returns a new path for the tag outline; callers dispose it. For a short custom-day tag
        /// in day or work-week view, the left strip is cut to the scaled height. For example, 10
        /// minutes at an interval of 30 on a 60-pixel rectangle gives a 20-pixel strip, with the
        /// body starting 5 pixels in. Every other tag gets four 6-pixel rounded corners.
        /// </summary>
        internal GraphicsPath GetTagPath(Rectangle r, int duration, int scrollInterval, ScheduleView view, bool isCustomDay)
		{
			GraphicsPath path = new GraphicsPath();

			if (duration < scrollInterval && (view == ScheduleView.DayView || view == ScheduleView.WorkWeek) && isCustomDay)
			{
				// The same height formula as in PaintTag and PaintTagBorder, so the fill, the flag
				// and the border line up.
				int height = Math.Max((int) ((double) duration/scrollInterval*r.Height), 5);
				path.AddLine(r.X, r.Y, r.Right - 3, r.Y);
				path.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
				path.AddLine(r.Right - 1, r.Y + 3, r.Right - 1, r.Bottom - 5);
				path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
				path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 9, r.Bottom - 1);
				path.AddArc(r.X + 5, r.Bottom - 7, 6, 6, 90, 90);
				path.AddLine(r.X + 5, r.Bottom - 5, r.X + 5, r.Y + height);
				path.AddLine(r.X + 5, r.Top + height, r.X, r.Top + height);
				path.AddLine(r.X, r.Top + height, r.X, r.Y);
			}
			else
			{
				path.AddArc(r.X, r.Y, 6, 6, -180, 90);
				path.AddLine(r.X + 4, r.Y, r.Right - 3, r.Y);
				path.AddArc(r.Right - 7, r.Y, 6, 6, -90, 90);
				path.AddLine(r.Right - 1, r.Y + 4, r.Right - 1, r.Bottom - 5);
				path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0, 90);
				path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 4, r.Bottom - 1);
				path.AddArc(r.X, r.Bottom - 7, 6, 6, 90, 90);
				path.AddLine(r.X, r.Bottom - 5, r.X, r.Y + 3);
			}

			return path;
		}

        #endregion


        #region AppointmentShadows

        /// <summary>
        /// Draws a soft shadow outside r, to the right and below. Each band is five one-pixel
        /// lines, each starting one pixel further in to taper the corner. The bands lie beyond
        /// r.Right and r.Bottom, so that area must be free to paint.
        /// </summary>
        internal void PaintShadow(Graphics g, Rectangle r)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Color fromColor = Color.FromArgb(30, Color.Black);
            Color toColor = Color.FromArgb(23, Color.Black);

            // Brush rectangles for the two bands. A height of 5 or less makes sr empty and skips
            // the right band; a width of 5 or less skips the bottom band.
            Rectangle sr = new Rectangle(r.Right, r.Top + 5, 6, r.Height - 5);
            Rectangle sb = new Rectangle(r.X + 5, r.Bottom, r.Width - 5, 6);
            Pen shadow = null;
            if (sr.Width > 0 && sr.Height > 0)
            {
                using (Brush shadowBrush = new LinearGradientBrush(sr, fromColor, toColor, LinearGradientMode.Horizontal))
                {
                    shadow = new Pen(shadowBrush);
                }
                g.DrawLine(shadow, r.Right, r.Y + 5, r.Right, r.Bottom - 1);
                g.DrawLine(shadow, r.Right + 1, r.Y + 5, r.Right + 1, r.Bottom - 1);
                g.DrawLine(shadow, r.Right + 2, r.Y + 6, r.Right + 2, r.Bottom - 1);
                g.DrawLine(shadow, r.Right + 3, r.Y + 7, r.Right + 3, r.Bottom - 1);
                g.DrawLine(shadow, r.Right + 4, r.Y + 8, r.Right + 4, r.Bottom - 1);
                shadow.Dispose();
            }

            // The bottom band starts slightly darker (alpha 35) than the right band (alpha 30);
            // both end at alpha 23.
            fromColor = Color.FromArgb(35, Color.Black);

            if (sb.Width > 0 && sb.Height > 0)
            {
                using (Brush shadowBrush = new LinearGradientBrush(sb, fromColor, toColor, LinearGradientMode.Vertical))
                {
                    shadow = new Pen(shadowBrush);
                }
                g.DrawLine(shadow, r.X + 5, r.Bottom, r.Right + 4, r.Bottom);
                g.DrawLine(shadow, r.X + 5, r.Bottom + 1, r.Right + 4, r.Bottom + 1);
                g.DrawLine(shadow, r.X + 6, r.Bottom + 2, r.Right + 3, r.Bottom + 2);
                g.DrawLine(shadow, r.X + 7, r.Bottom + 3, r.Right + 2, r.Bottom + 3);
                g.DrawLine(shadow, r.X + 8, r.Bottom + 4, r.Right + 1, r.Bottom + 4);
                shadow.Dispose();
            }
            g.SmoothingMode = smoothingMode;
        }
        #endregion

        /// <summary>
        /// The colour of the text a new, still empty appointment shows: the greyed text colour the
        /// renderer uses for disabled captions.
        /// </summary>
        internal Color NewAppointmentTextColor
        {
            get { return SystemColors.GrayText; }
        }

        #region ExpandScroll
        /// <summary>
        /// Fills a 12-pixel-wide triangle with a white outline. A positive direction puts the base
        /// on top and the tip below, pointing down. A negative one starts from the lower edge and
        /// points up. For example, r.Height 20 and direction 1 give a base at Top + 5 and a tip at
        /// Top + 13.
        /// </summary>
        public void PaintExpandArrow(Graphics g, Rectangle r, int direction, bool enabled)
        {
            const int height = 9;
            int top;

            if (direction > 0)
                top = r.Top + (r.Height - height) / 2;
            else
                top = r.Top + (r.Height - height) / 2 + height - 1;

            int left = r.Left;

            Color color;
            if (enabled)
                color = expandArrow_Enabled;
            else
                color = expandArrow_Disabled;

            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // The tip offset is direction times 9, so the size of direction, not just its sign,
            // sets the triangle's height, and zero gives a flat shape.
            int bottom = top + direction * height;
            if (direction > 0)
                bottom--;

            GraphicsPath path = new GraphicsPath();
            // The tip sits at left + 7 on a 12-pixel base, one pixel right of the exact middle.
            path.AddLine(left, top, left + 12, top);
            path.AddLine(left + 12, top, left + 7, bottom);
            path.AddLine(left + 7, bottom, left, top);
            path.CloseAllFigures();

            using (Brush brush = new SolidBrush(color))
                g.FillPath(brush, path);

            g.DrawPath(Pens.White, path);
            path.Dispose();

            g.SmoothingMode = smoothingMode;
        }
        #endregion

        #region Scroll Buttons

        /// <summary>
        /// Fills a button with two rounded corners: on the right for FindPrevious and on the left
        /// otherwise. Width and height are reduced by one so the border drawn on the path stays
        /// inside the client area. A diagonal white highlight is added when r.Hovered is true. The
        /// arrow is drawn next and then, unless r.isCompact is set, the rotated label.
        /// </summary>
        internal void PaintFindButton(Graphics g, Office2007FindButton r)
        {

            // The pen, the gradient brush and the path are created first and disposed together at
            // the end, after the arrow and the label are drawn.
            Pen borderPen = new Pen(findButton_Border);
            Rectangle buttonRectangle = r.ClientRectangle;

            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            buttonRectangle.Width -= 1;
            buttonRectangle.Height -= 1;

            GraphicsPath path = new GraphicsPath();
            // Corner radius 9, so a button lower than 18 pixels gets overlapping arcs.
            const int radius = 9;
            const int diameter = radius * 2;

            Brush buttonBrush = null;
            buttonBrush = new LinearGradientBrush(buttonRectangle, findButton_Back, findButton_BackGradient, LinearGradientMode.Horizontal);

            if (r.buttonType == FindButtonType.FindPrevious)
            {
                path.AddLine(buttonRectangle.X, buttonRectangle.Y, buttonRectangle.Right - radius, buttonRectangle.Y);
                path.AddArc(buttonRectangle.Right - diameter, buttonRectangle.Y, diameter, diameter, 270, 90);
                path.AddLine(buttonRectangle.Right, buttonRectangle.Y + radius, buttonRectangle.Right, buttonRectangle.Bottom - radius);
                path.AddArc(buttonRectangle.Right - diameter, buttonRectangle.Bottom - diameter, diameter, diameter, 0, 90);
                path.AddLine(buttonRectangle.Right - diameter, buttonRectangle.Bottom, buttonRectangle.X, buttonRectangle.Bottom);
                path.AddLine(buttonRectangle.X, buttonRectangle.Bottom, buttonRectangle.X, buttonRectangle.Y);
            }
            else
            {
                path.AddLine(buttonRectangle.Right, buttonRectangle.Y, buttonRectangle.X + radius, buttonRectangle.Y);
                path.AddArc(buttonRectangle.X, buttonRectangle.Y, diameter, diameter, 270, -90);
                path.AddLine(buttonRectangle.X, buttonRectangle.Y + radius, buttonRectangle.X, buttonRectangle.Bottom - radius);
                path.AddArc(buttonRectangle.X, buttonRectangle.Bottom - diameter, diameter, diameter, 180, -90);
                path.AddLine(buttonRectangle.X + diameter, buttonRectangle.Bottom, buttonRectangle.Right, buttonRectangle.Bottom);
                path.AddLine(buttonRectangle.Right, buttonRectangle.Bottom, buttonRectangle.Right, buttonRectangle.Y);
            }

            g.FillPath(buttonBrush, path);

            Color buttonHighlightColorTopStart;
            Color buttonHighlightColorBottomEnd;

            // The hover highlight uses a diagonal gradient whose Blend factors 0, 1, 0 put the
            // brightest white (alpha 60) at the middle and fade toward both corners, laid over the
            // fill and under the border.
            if (r.Hovered)
            {
                buttonHighlightColorTopStart = Color.FromArgb(60, Color.White);
                buttonHighlightColorBottomEnd = Color.FromArgb(10, Color.White);

                LinearGradientBrush buttonHighlightBrush = new LinearGradientBrush(r.ClientRectangle, buttonHighlightColorTopStart, buttonHighlightColorBottomEnd, LinearGradientMode.ForwardDiagonal);
                Blend buttonHighlightBlend = new Blend();
                buttonHighlightBlend.Factors = new float[] { 0.0f, 1.0f, 0.0f };
                buttonHighlightBlend.Positions = new float[] { 0.0f, 0.5f, 1.0f };
                buttonHighlightBrush.Blend = buttonHighlightBlend;

                g.FillPath(buttonHighlightBrush, path);
                buttonHighlightBrush.Dispose();
            }

            g.DrawPath(borderPen, path);

            g.SmoothingMode = smoothingMode;

            PaintFindButtonArrow(g, r);

            // Compact buttons show only the arrow. Otherwise the label is drawn rotated in
            // innerBounds, black when enabled and GrayText when disabled.
            if (!r.isCompact)
            {
                if (r.Enabled)
                {
                    Brush btnBrush = new SolidBrush(Color.Black);
                    try
                    {
                        DrawVerticalText(g, r.Text, r.schedule.DayFont, btnBrush, r.innerBounds);
                    }
                    finally
                    {
                        if (btnBrush != null) btnBrush.Dispose();
                    }
                }
                else
                {
                    Brush btnBrush = new SolidBrush(SystemColors.GrayText);
                    try
                    {
                        DrawVerticalText(g, r.Text, r.schedule.DayFont, btnBrush, r.innerBounds);
                    }
                    finally
                    {
                        if (btnBrush != null) btnBrush.Dispose();
                    }
                }
            }
            borderPen.Dispose();
            buttonBrush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Draws the arrow icon at a fixed top of 11, horizontally centred from L = (Width - 9) / 2
        /// + 1. FindPrevious gets a vertical bar at L and a left-pointing chevron to its right,
        /// with its tip at L + 2. The other type gets a right-pointing chevron with its tip at L +
        /// 4 and a bar at L + 6. For example, Width 21 gives L = 7.
        /// </summary>
        private void PaintFindButtonArrow(Graphics g, Office2007FindButton r)
        {
            int startLeft = (r.Width - 9) / 2 + 1;
            int startTop = 11;

            
            Pen icoPen = null;
            if (r.Enabled)
                icoPen = new Pen(Color.Black);
            else
            {
                icoPen = new Pen(SystemColors.GrayText);
            }


            if (r.buttonType == FindButtonType.FindPrevious)
            {
                g.DrawLine(icoPen, startLeft, startTop, startLeft, startTop + 8);
                startLeft += 6;
                startTop++;
                // Each pass draws a two-pixel step and moves one row down and one column left,
                // building the upper arm of the chevron.
                for (int i = 0; i < 4; i++)
                {
                    g.DrawLine(icoPen, startLeft, startTop, startLeft - 1, startTop);
                    startTop++;
                    startLeft--;

                }
                // The lower arm starts one column right of where the upper arm ended, so the two
                // arms meet at a single tip.
                startLeft++;
                for (int i = 0; i < 3; i++)
                {
                    g.DrawLine(icoPen, startLeft, startTop, startLeft + 1, startTop);
                    startTop++;
                    startLeft++;

                }
            }

            else
            {
                startTop++;
                for (int i = 0; i < 4; i++)
                {
                    g.DrawLine(icoPen, startLeft, startTop, startLeft + 1, startTop);
                    startTop++;
                    startLeft++;

                }

                startLeft--;
                for (int i = 0; i < 3; i++)
                {
                    g.DrawLine(icoPen, startLeft, startTop, startLeft - 1, startTop);
                    startTop++;
                    startLeft--;

                }

                // The bar is drawn last, after the chevron, at a position computed directly from
                // the width.
                startTop = 11;
                startLeft = (r.Width - 9) / 2 + 7;
                g.DrawLine(icoPen, startLeft, startTop, startLeft, startTop + 8);
            }

            icoPen.Dispose();
        }

        /// <summary>
        /// Draws text turned 90 degrees counter-clockwise, centred in rect. The transform is
        /// rotated about a point one pixel right of and below the centre. The layout rectangle then
        /// swaps width and height around that point, raised 2 pixels. The Graphics transform is
        /// reset before and after, so it is left as the identity, not as whatever the caller had
        /// set.
        /// </summary>
        private void DrawVerticalText(Graphics g, string text, Font font, Brush brush, Rectangle rect)
        {
            Matrix transformMatrix = new Matrix();
            Point centerPt = new Point(rect.X + rect.Width / 2 + 1, rect.Y + rect.Height / 2 + 1);

            g.ResetTransform();
            transformMatrix.RotateAt(-90, centerPt);
            g.Transform = transformMatrix;

            rect = new Rectangle(centerPt.X - rect.Height / 2, centerPt.Y - rect.Width / 2 - 2, rect.Height, rect.Width);

            TextDrawingHelper sf = new TextDrawingHelper(false);
            sf.SetAlignment(StringAlignment.Center);
            sf.SetLineAlignment(StringAlignment.Center);
            sf.SetVertical(true);

            sf.DrawString(g, text, rect, font, brush);

            g.ResetTransform();
            transformMatrix.Dispose();
            transformMatrix = null;
        }
        #endregion

    }
    #endregion
}
