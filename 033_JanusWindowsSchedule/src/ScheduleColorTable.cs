/*
 * Holds the colors the schedule control paints with, and the drawing routines that use them. The
 * constructor replaces a Default scheme and an empty custom color with values from
 * VisualStyleManager, stores both, and then calls SetColors. SetColors fills the public color
 * fields in two steps: first a fixed set of highlight and arrow colors, then either one of three
 * fixed palettes or, for Custom, a palette derived from the custom color according to its
 * brightness band. The paint methods read only these fields and their own arguments, so SetColors
 * must run again after colorScheme or officeCustomColor changes for the drawing to follow.
 * Brushes, pens and paths are created on each call and disposed before returning, and several
 * methods save and restore Graphics.SmoothingMode around anti-aliased drawing.
 */
namespace Janus.Windows.Schedule
{
    using Janus.Windows.Common;
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// One instance carries the palette for one scheme. Its Draw and Paint methods let a subclass
    /// replace both the colors (SetColors is virtual) and the look of headers, appointments and
    /// shadows.
    /// </summary>
    internal class ScheduleColorTable
    {
        /// <summary>
        /// Every color field starts as Color.Empty and gets its real value in SetColors. Paint code
        /// reads these fields directly and copies none of them, so a change made by SetColors shows
        /// on the next paint.
        /// </summary>
        public Color weekViewColor = Color.Empty;
        public Color mediumColor = Color.Empty;
        public Color translucentMediumColor = Color.Empty;
        public Color activeRectangleColor = Color.Empty;
        public Color headerColor = Color.Empty;
        public Color headerColorGradient = Color.Empty;
        public Color headerLowerColor = Color.Empty;
        public Color headerLowerColorGradient = Color.Empty;
        public Color baseColor = Color.Empty;
        public Color accentColor = Color.Empty;
        public Color appointmentBackColor = Color.Empty;
        public Color appointmentBackColorGradient = Color.Empty;
        public Color appointmentBorderColor = Color.Empty;
        public Color appointmentBorderColorGradient = Color.Empty;
        public Color headerBorderColor = Color.Empty;
        public Color highlightHeaderBorderColor = Color.Empty;
        public Color hotArrowColor = Color.Empty;
        public Color arrowColor = Color.Empty;
        /// <summary>
        /// The translucent appointment pair is used by PaintAppointmentBackground only when
        /// appControl.bm is true, and then with alpha 0x5f applied over it.
        /// </summary>
        public Color translucentAppointmentBackColor = Color.Empty;
        public Color translucentAppointmentBackColorGradient = Color.Empty;
        public Color lightColor = Color.Empty;
        public Color darkColor = Color.Empty;
        public Color highlightHeaderColor = Color.Empty;
        public Color highlightColor = Color.Empty;
        public Color highlightHeaderLowerColor = Color.Empty;
        public Color highlightHeaderLowerColorGradient = Color.Empty;
        public Color highlightGlowColor = Color.Empty;
        public Color hotTrackButtonColor = Color.Empty;
        public Color hotTrackButtonColorGradient = Color.Empty;
        public Color hotTrackButtonBorderColor = Color.Empty;
        /// <summary>
        /// Input to SetColors. The constructor never stores Default here, but SetColors still
        /// handles Default the same way as Blue.
        /// </summary>
        internal OfficeColorScheme colorScheme;
        /// <summary>
        /// Read only when colorScheme is Custom. Its brightness picks one of the three derivation
        /// methods.
        /// </summary>
        internal Color officeCustomColor;

        /// <summary>
        /// Both arguments may carry "unset" values: Default for the scheme and Color.Empty for the
        /// custom color. Each is resolved before being stored, so SetColors sees concrete inputs.
        /// </summary>
        internal ScheduleColorTable(OfficeColorScheme officeColorScheme, Color officeCustomColor)
        {
            // A Default scheme is replaced with the result of ScheduleHelper.a applied to
            // VisualStyleManager.DefaultOfficeColorScheme.
            if (officeColorScheme == OfficeColorScheme.Default)
            {
                officeColorScheme = ScheduleHelper.a(VisualStyleManager.DefaultOfficeColorScheme);
            }
            // An empty custom color would give the Custom derivation no face color to work from,
            // so the application-wide default custom color is used instead.
            if (officeCustomColor.IsEmpty)
            {
                officeCustomColor = VisualStyleManager.DefaultOfficeCustomColor;
            }
            this.colorScheme = officeColorScheme;
            this.officeCustomColor = officeCustomColor;
            // Runs last because it reads both fields assigned just above.
            this.SetColors();
        }

        /// <summary>
        /// The order of work matters here. Scheme-independent colors go first, the switch then sets
        /// the scheme colors, and the hot-track border is copied from baseColor only at the end. A
        /// scheme value outside the four cases leaves the scheme fields unchanged, which on the
        /// first call means Color.Empty.
        /// </summary>
        public virtual void SetColors()
        {
            // These highlight, glow, highlight-border and arrow colors are identical for every
            // scheme, Custom included, so highlighted headers and arrows look the same under any
            // palette.
            this.highlightHeaderColor = Color.FromArgb(0xf7, 0xcf, 0x71);
            this.highlightColor = Color.FromArgb(0xf7, 0xcf, 0x71);
            this.highlightHeaderLowerColor = Color.FromArgb(0xef, 0x9b, 0x1f);
            this.highlightHeaderLowerColorGradient = Color.FromArgb(0xf5, 0xc2, 0x5c);
            this.highlightGlowColor = Color.FromArgb(0xfa, 0xe2, 0x8e);
            this.highlightHeaderBorderColor = Color.FromArgb(0xee, 0x93, 0x11);
            this.hotArrowColor = Color.FromArgb(0xf7, 190, 0x57);
            this.arrowColor = Color.FromArgb(190, 190, 190);
            // Each case assigns the same set of scheme-dependent fields, so switching schemes
            // overwrites every one of them.
            switch (this.colorScheme)
            {
                // Default falls through to Blue, so a Default value that reaches this switch still
                // gets a complete palette.
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    this.weekViewColor = Color.FromArgb(227, 239, 255);
                    this.mediumColor = Color.FromArgb(165, 191, 225);
                    this.translucentMediumColor = Color.FromArgb(128, 205, 219, 238);
                    this.activeRectangleColor = Color.FromArgb(165, 191, 225);
                    this.headerColor = Color.FromArgb(229, 236, 246);
                    this.headerColorGradient = Color.FromArgb(213, 225, 241);
                    this.headerLowerColor = Color.FromArgb(193, 211, 235);
                    this.headerLowerColorGradient = Color.FromArgb(210, 223, 240);
                    this.headerBorderColor = Color.FromArgb(141, 174, 217);
                    this.baseColor = Color.FromArgb(101, 147, 207);
                    this.accentColor = Color.FromArgb(94, 140, 201);
                    this.appointmentBackColor = Color.FromArgb(255, 255, 255);
                    this.appointmentBackColorGradient = Color.FromArgb(190, 209, 234);
                    this.translucentAppointmentBackColor = Color.FromArgb(255, 255, 255);
                    this.translucentAppointmentBackColorGradient = Color.FromArgb(190, 209, 234);
                    this.appointmentBorderColor = Color.FromArgb(93, 140, 201);
                    this.appointmentBorderColorGradient = Color.FromArgb(75, 113, 162);
                    this.lightColor = Color.FromArgb(227, 239, 255);
                    this.darkColor = Color.FromArgb(101, 147, 207);
                    this.hotTrackButtonColor = Color.FromArgb(188, 208, 234);
                    this.hotTrackButtonColorGradient = Color.FromArgb(139, 173, 216);
                    break;

                // Fixed palette for Silver. Black below reuses most of these values.
                case OfficeColorScheme.Silver:
                    this.weekViewColor = Color.FromArgb(240, 241, 242);
                    this.accentColor = Color.FromArgb(145, 153, 164);
                    this.mediumColor = Color.FromArgb(199, 203, 209);
                    this.translucentMediumColor = Color.FromArgb(128, 210, 214, 218);
                    this.activeRectangleColor = Color.FromArgb(199, 203, 209);
                    this.headerColor = Color.FromArgb(220, 223, 226);
                    this.headerColorGradient = Color.FromArgb(210, 213, 218);
                    this.headerLowerColor = Color.FromArgb(179, 185, 192);
                    this.headerLowerColorGradient = Color.FromArgb(206, 209, 214);
                    this.headerBorderColor = Color.FromArgb(176, 182, 190);
                    this.baseColor = Color.FromArgb(134, 134, 134);
                    this.appointmentBackColor = Color.FromArgb(241, 241, 242);
                    this.appointmentBackColorGradient = Color.FromArgb(195, 198, 208);
                    this.translucentAppointmentBackColor = Color.FromArgb(255, 255, 255);
                    this.translucentAppointmentBackColorGradient = Color.FromArgb(210, 215, 218);
                    this.appointmentBorderColor = Color.FromArgb(145, 153, 164);
                    this.appointmentBorderColorGradient = Color.FromArgb(131, 137, 146);
                    this.lightColor = Color.FromArgb(240, 241, 242);
                    this.darkColor = Color.FromArgb(111, 112, 116);
                    this.hotTrackButtonColor = Color.FromArgb(208, 211, 218);
                    this.hotTrackButtonColorGradient = Color.FromArgb(179, 184, 192);
                    break;

                // Black differs from Silver in only three fields: baseColor,
                // appointmentBorderColorGradient and darkColor. The header, appointment background
                // and hot-track colors are the same as Silver.
                case OfficeColorScheme.Black:
                    this.weekViewColor = Color.FromArgb(240, 241, 242);
                    this.accentColor = Color.FromArgb(145, 153, 164);
                    this.mediumColor = Color.FromArgb(199, 203, 209);
                    this.translucentMediumColor = Color.FromArgb(128, 210, 214, 218);
                    this.activeRectangleColor = Color.FromArgb(199, 203, 209);
                    this.headerColor = Color.FromArgb(220, 223, 226);
                    this.headerColorGradient = Color.FromArgb(210, 213, 218);
                    this.headerLowerColor = Color.FromArgb(179, 185, 192);
                    this.headerLowerColorGradient = Color.FromArgb(206, 209, 214);
                    this.headerBorderColor = Color.FromArgb(176, 182, 190);
                    this.baseColor = Color.FromArgb(137, 137, 137);
                    this.appointmentBackColor = Color.FromArgb(241, 241, 242);
                    this.appointmentBackColorGradient = Color.FromArgb(195, 198, 208);
                    this.translucentAppointmentBackColor = Color.FromArgb(255, 255, 255);
                    this.translucentAppointmentBackColorGradient = Color.FromArgb(210, 215, 218);
                    this.appointmentBorderColor = Color.FromArgb(145, 153, 164);
                    this.appointmentBorderColorGradient = Color.FromArgb(117, 123, 132);
                    this.lightColor = Color.FromArgb(240, 241, 242);
                    this.darkColor = Color.FromArgb(76, 83, 92);
                    this.hotTrackButtonColor = Color.FromArgb(208, 211, 218);
                    this.hotTrackButtonColorGradient = Color.FromArgb(179, 184, 192);
                    break;

                // Custom has no fixed table. Every scheme field is computed from officeCustomColor
                // by one of three methods chosen by brightness.
                case OfficeColorScheme.Custom:
                    this.SetCustomColors(this.officeCustomColor);
                    break;
            }
            // Must follow the switch so that it picks up the baseColor the chosen branch set. For
            // Custom that is the face color itself or a shade derived from it.
            this.hotTrackButtonBorderColor = this.baseColor;
        }

        /// <summary>
        /// Color.GetBrightness returns the HSL lightness from 0 to 1. Very dark and very light
        /// colors get their own derivations; everything else uses the general one.
        /// </summary>
        private void SetCustomColors(Color faceColor)
        {
            // Example: a mid gray (128,128,128) has brightness 128/255 ≈ 0.50 and takes the
            // general branch. Color.Black (0) takes the dark branch, and Color.White (1.0) takes
            // the light branch.
            float brightness = faceColor.GetBrightness();
            if (brightness <= 0.25)
            {
                this.SetColorsForDarkFaceColor(faceColor);
            }
            else if (brightness >= 0.75)
            {
                this.SetColorsForLightFaceColor(faceColor);
            }
            else
            {
                this.SetColorsForCustomFaceColor(faceColor);
            }
        }

        /// <summary>
        /// Mid-brightness face color. baseColor and darkColor are the face color unchanged. Every
        /// other field except lightColor and the fixed translucent back color is
        /// ScheduleHelper.a(faceColor, Color.White, n) with a per-field n. Fields built from the
        /// same arguments end up with equal values: for example, mediumColor and
        /// activeRectangleColor both use 0x41, and weekViewColor and headerLowerColorGradient both
        /// use 80.
        /// </summary>
        private void SetColorsForCustomFaceColor(Color faceColor)
        {
            // lighterColor is an intermediate value used only as the starting point for
            // lightColor.
            Color lighterColor = ScheduleHelper.a(faceColor, Color.White, 0x19);
            Color originalColor = faceColor;
            this.baseColor = originalColor;
            this.weekViewColor = ScheduleHelper.a(faceColor, Color.White, 80);
            this.accentColor = ScheduleHelper.a(faceColor, Color.White, 40);
            this.mediumColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            // FromArgb(alpha, Color) keeps the RGB of mediumColor and replaces only its alpha, so
            // this line must come after mediumColor is assigned.
            this.translucentMediumColor = Color.FromArgb(0x80, this.mediumColor);
            this.activeRectangleColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            this.headerColor = ScheduleHelper.a(faceColor, Color.White, 85);
            this.headerColorGradient = ScheduleHelper.a(faceColor, Color.White, 75);
            this.headerLowerColor = ScheduleHelper.a(faceColor, Color.White, 66);
            this.headerLowerColorGradient = ScheduleHelper.a(faceColor, Color.White, 80);
            this.headerBorderColor = ScheduleHelper.a(faceColor, Color.White, 50);
            // lightColor is the only field derived in two steps, starting from lighterColor rather
            // than from the face color.
            this.lightColor = ScheduleHelper.a(lighterColor, Color.White, 80);
            this.darkColor = originalColor;
            this.appointmentBackColor = ScheduleHelper.a(faceColor, Color.White, 90);
            this.appointmentBackColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x4b);
            // The translucent appointment back color is the same fixed RGB whatever the face color
            // is. Only its gradient partner follows the face color.
            this.translucentAppointmentBackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.translucentAppointmentBackColorGradient = ScheduleHelper.a(faceColor, Color.White, 40);
            this.appointmentBorderColor = ScheduleHelper.a(faceColor, Color.White, 0x23);
            this.appointmentBorderColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x19);
            this.hotTrackButtonColor = ScheduleHelper.a(faceColor, Color.White, 0x4b);
            this.hotTrackButtonColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x38);
        }

        /// <summary>
        /// Dark face color (brightness ≤ 0.25). Header, week-view, medium and hot-track colors are
        /// built from a lifted face color (ScheduleHelper.a with White and 40). Appointment colors
        /// and the base/dark shade are built from the untouched original. The weights for hot-track
        /// and appointment borders differ from the general method.
        /// </summary>
        private void SetColorsForDarkFaceColor(Color faceColor)
        {
            Color originalColor = faceColor;
            // The original is captured first because faceColor is overwritten here. Every later
            // line that needs the unmodified color uses originalColor.
            faceColor = ScheduleHelper.a(faceColor, Color.White, 40);
            Color lightenedColor = faceColor;
            Color shadeColor = ScheduleHelper.a(originalColor, Color.White, 0x19);
            this.baseColor = shadeColor;
            this.darkColor = shadeColor;
            // From this line through headerBorderColor, faceColor means the lifted value, so these
            // fields use the same weights as the general method but start from a lighter color.
            this.weekViewColor = ScheduleHelper.a(faceColor, Color.White, 80);
            this.accentColor = ScheduleHelper.a(faceColor, Color.White, 40);
            this.mediumColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            this.translucentMediumColor = Color.FromArgb(0x80, this.mediumColor);
            this.activeRectangleColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            this.headerColor = ScheduleHelper.a(faceColor, Color.White, 85);
            this.headerColorGradient = ScheduleHelper.a(faceColor, Color.White, 75);
            this.headerLowerColor = ScheduleHelper.a(faceColor, Color.White, 66);
            this.headerLowerColorGradient = ScheduleHelper.a(faceColor, Color.White, 80);
            this.headerBorderColor = ScheduleHelper.a(faceColor, Color.White, 50);
            this.lightColor = ScheduleHelper.a(lightenedColor, Color.White, 80);
            this.translucentAppointmentBackColor = Color.FromArgb(0xff, 0xff, 0xff);
            // The appointment fields switch back to originalColor, so appointments follow the
            // user's actual dark color rather than the lifted one.
            this.translucentAppointmentBackColorGradient = ScheduleHelper.a(originalColor, Color.White, 60);
            this.appointmentBackColor = ScheduleHelper.a(originalColor, Color.White, 90);
            this.appointmentBackColorGradient = ScheduleHelper.a(originalColor, Color.White, 0x4b);
            this.appointmentBorderColor = ScheduleHelper.a(originalColor, Color.White, 0x2d);
            this.appointmentBorderColorGradient = ScheduleHelper.a(originalColor, Color.White, 0x23);
            this.hotTrackButtonColor = ScheduleHelper.a(faceColor, Color.White, 0x37);
            this.hotTrackButtonColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x2e);
        }

        /// <summary>
        /// Light face color (brightness ≥ 0.75). The face color is first passed through
        /// ScheduleHelper.a with Color.Black, and all fields except lightColor are derived from
        /// that adjusted value. baseColor and darkColor get a second pass with Black and 10.
        /// </summary>
        private void SetColorsForLightFaceColor(Color faceColor)
        {
            Color originalColor = faceColor;
            // Near-white colors take the stronger weight. Example: Color.White (brightness 1.0)
            // uses 30, while a color with brightness 0.80 uses 10.
            if (faceColor.GetBrightness() > 0.95)
            {
                faceColor = ScheduleHelper.a(faceColor, Color.Black, 30);
            }
            else
            {
                faceColor = ScheduleHelper.a(faceColor, Color.Black, 10);
            }
            // shadeColor starts from the already adjusted faceColor, not the original, so it has
            // been through ScheduleHelper.a with Black twice.
            Color shadeColor = ScheduleHelper.a(faceColor, Color.Black, 10);
            this.baseColor = shadeColor;
            this.darkColor = shadeColor;
            this.weekViewColor = ScheduleHelper.a(faceColor, Color.White, 80);
            this.accentColor = ScheduleHelper.a(faceColor, Color.White, 40);
            this.mediumColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            this.translucentMediumColor = Color.FromArgb(0x80, this.mediumColor);
            this.activeRectangleColor = ScheduleHelper.a(faceColor, Color.White, 0x41);
            this.headerColor = ScheduleHelper.a(faceColor, Color.White, 85);
            this.headerColorGradient = ScheduleHelper.a(faceColor, Color.White, 75);
            this.headerLowerColor = ScheduleHelper.a(faceColor, Color.White, 66);
            this.headerLowerColorGradient = ScheduleHelper.a(faceColor, Color.White, 80);
            this.headerBorderColor = ScheduleHelper.a(faceColor, Color.White, 50);
            // lightColor alone is built from the unadjusted original color.
            this.lightColor = ScheduleHelper.a(originalColor, Color.White, 80);
            this.appointmentBackColor = ScheduleHelper.a(faceColor, Color.White, 90);
            this.appointmentBackColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x4b);
            this.translucentAppointmentBackColor = Color.FromArgb(0xff, 0xff, 0xff);
            this.translucentAppointmentBackColorGradient = ScheduleHelper.a(faceColor, Color.White, 40);
            this.appointmentBorderColor = ScheduleHelper.a(faceColor, Color.White, 0x23);
            this.appointmentBorderColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x19);
            this.hotTrackButtonColor = ScheduleHelper.a(faceColor, Color.White, 0x4b);
            this.hotTrackButtonColorGradient = ScheduleHelper.a(faceColor, Color.White, 0x38);
        }

        /// <summary>
        /// Fills with activeRectangleColor. The try/finally disposes the brush even if
        /// FillRectangle throws.
        /// </summary>
        public void paintActiveRectangle(Graphics g, Rectangle rectangle)
        {
            Brush brush = new SolidBrush(this.activeRectangleColor);
            try
            {
                g.FillRectangle(brush, rectangle);
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// Same pattern as paintActiveRectangle, but with weekViewColor.
        /// </summary>
        public void PaintWeekViewRectangle(Graphics g, Rectangle rectangle)
        {
            Brush brush = new SolidBrush(this.weekViewColor);
            try
            {
                g.FillRectangle(brush, rectangle);
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
            }
        }

        /// <summary>
        /// A separate virtual hook so a subclass can give week headers their own look. By default
        /// it draws exactly what DrawHeaderBackground draws and returns the same rectangle.
        /// </summary>
        public virtual Rectangle DrawWeekHeaderBackground(Graphics g, Rectangle rect, bool highLight, bool hot, BorderFlags borderFlags)
        {
            return this.DrawHeaderBackground(g, rect, highLight, hot, borderFlags);
        }

        /// <summary>
        /// Splits rect into an upper half and a lower remainder and fills them differently
        /// depending on highLight and hot. It then draws the borders requested in borderFlags with
        /// a pen matching the state. It returns rect unchanged.
        /// </summary>
        public virtual Rectangle DrawHeaderBackground(Graphics g, Rectangle rect, bool highLight, bool hot, BorderFlags borderFlags)
        {
            // The cast truncates, so any odd row goes to the lower part. Example: Height 21 gives
            // 10 upper rows and 11 lower rows.
            int num = (int)(((float)rect.Height) * 0.5f);
            Rectangle rect2 = new Rectangle(rect.X, rect.Y, rect.Width, num);
            Rectangle rectangle2 = new Rectangle(rect.X, rect.Y + num, rect.Width, rect.Height - num);
            Pen pen;
            // Highlighted headers ignore hot. They get a solid upper half, a vertical gradient in
            // the lower half, and a glow layered over the whole rect.
            if (highLight)
            {
                Brush brush = new SolidBrush(this.highlightHeaderColor);
                try
                {
                    g.FillRectangle(brush, rect2);
                }
                finally
                {
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }
                // The gradient is bounded by the lower rectangle, so it runs from
                // highlightHeaderLowerColor at the split line to the gradient color at the bottom.
                Brush brush2 = new LinearGradientBrush(rectangle2, this.highlightHeaderLowerColor, this.highlightHeaderLowerColorGradient, LinearGradientMode.Vertical);
                try
                {
                    g.FillRectangle(brush2, rectangle2);
                }
                finally
                {
                    if (brush2 != null)
                    {
                        brush2.Dispose();
                    }
                }
                // SetSigmaBellShape(0.5f) puts the glow color at full strength in the horizontal
                // middle and fades it to Transparent toward both sides. Because it is drawn after
                // both halves, it tints them.
                LinearGradientBrush brush3 = new LinearGradientBrush(rect, Color.Transparent, this.highlightGlowColor, LinearGradientMode.Horizontal);
                brush3.SetSigmaBellShape(0.5f);
                g.FillRectangle(brush3, rect);
                brush3.Dispose();
                // The border pen is created here for the highlighted state and disposed after the
                // border lines, which are shared with the normal state.
                pen = new Pen(this.highlightHeaderBorderColor);
            }
            else
            {
                Brush brush4 = new LinearGradientBrush(rect2, this.headerColor, this.headerColorGradient, LinearGradientMode.Vertical);
                try
                {
                    g.FillRectangle(brush4, rect2);
                }
                finally
                {
                    if (brush4 != null)
                    {
                        brush4.Dispose();
                    }
                }
                // The brush bounds are made one row taller than the area filled, and the height is
                // restored before FillRectangle. This keeps the painted rows inside the gradient's
                // extent, so the last row does not wrap back to the start color.
                rectangle2.Height++;
                Brush brush5 = new LinearGradientBrush(rectangle2, this.headerLowerColor, this.headerLowerColorGradient, LinearGradientMode.Vertical);
                try
                {
                    rectangle2.Height--;
                    g.FillRectangle(brush5, rectangle2);
                }
                finally
                {
                    if (brush5 != null)
                    {
                        brush5.Dispose();
                    }
                }
                // The hot overlay is white at alpha 0x4b, drawn over both halves. It applies only
                // to headers that are not highlighted.
                if (hot)
                {
                    Brush brush6 = new SolidBrush(Color.FromArgb(0x4b, Color.White));
                    try
                    {
                        g.FillRectangle(brush6, rect);
                    }
                    finally
                    {
                        if (brush6 != null)
                        {
                            brush6.Dispose();
                        }
                    }
                }
                pen = new Pen(this.headerBorderColor);
            }
            // Each requested side is drawn separately. Right and Bottom are exclusive in
            // Rectangle, so these lines use Right - 1 and Bottom - 1 to stay on the rect's last
            // pixel column and row.
            if ((borderFlags & BorderFlags.Left) != BorderFlags.None)
            {
                g.DrawLine(pen, rect.Left, rect.Top, rect.Left, rect.Bottom - 1);
            }
            if ((borderFlags & BorderFlags.Top) != BorderFlags.None)
            {
                g.DrawLine(pen, rect.Left, rect.Top, rect.Right - 1, rect.Top);
            }
            if ((borderFlags & BorderFlags.Bottom) != BorderFlags.None)
            {
                g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right - 1, rect.Bottom - 1);
            }
            if ((borderFlags & BorderFlags.Right) != BorderFlags.None)
            {
                g.DrawLine(pen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 1);
            }
            pen.Dispose();
            return rect;
        }

        /// <summary>
        /// Resolves fill and border colors, fills the rounded or notched appointment shape from
        /// CreateAppointmentPath, and optionally draws a colored tab strip on the left in DayView.
        /// It then hands the outline to DrawAppointmentBorder. Colors in fStyle take part only when
        /// appControl.bm is false.
        /// </summary>
        public virtual void PaintAppointmentBackground(Graphics g, JNSB appControl, Rectangle rect, ScheduleFormatStyle fStyle, Color appBorderColor, bool selected, bool fillBackground, TimeSpan duration, int minuteInterval)
        {
            // Starts from the style colors and the table's border pair. Each branch below
            // overrides only the values it needs.
            Color backColor = fStyle.BackColor;
            Color backColorGradient = fStyle.BackColorGradient;
            Color borderColor = this.appointmentBorderColor;
            Color borderColorGradient = this.appointmentBorderColorGradient;
            bool singleBorder = false;
            // When appControl.bm is true, the style colors are ignored entirely: the translucent
            // pair at alpha 0x5f is used, and singleBorder stops the inner highlight line from
            // being drawn.
            if (appControl.bm)
            {
                backColor = Color.FromArgb(0x5f, this.translucentAppointmentBackColor);
                backColorGradient = Color.FromArgb(0x5f, this.translucentAppointmentBackColorGradient);
                singleBorder = true;
            }
            else if (backColor.IsEmpty && backColorGradient.IsEmpty)
            {
                // With no style colors at all, the table's appointment colors are used, at alpha
                // 0xba in MonthView and fully opaque in other views.
                if ((appControl.a() == ScheduleView.MonthView) || appControl.bm)
                {
                    backColor = Color.FromArgb(0xba, this.appointmentBackColor);
                    backColorGradient = Color.FromArgb(0xba, this.appointmentBackColorGradient);
                }
                else
                {
                    backColor = this.appointmentBackColor;
                    backColorGradient = this.appointmentBackColorGradient;
                }
            }
            else if (backColorGradient.IsEmpty)
            {
                // Only a back color is set. The gradient takes the original back color, both
                // border colors are derived from a darkened copy of it, and only after that is
                // backColor replaced, so every derivation sees the user's color. Example: an
                // appointment styled with a single color gets a gradient ending in that color,
                // with borders darker than it.
                backColorGradient = backColor;
                borderColorGradient = ControlPaint.Dark(backColor, 0.3f);
                borderColor = ScheduleHelper.a(borderColorGradient, Color.White, 0.8f);
                backColor = ScheduleHelper.a(backColor, Color.White, 0.66f);
            }
            else if (backColor.IsEmpty)
            {
                // Only a gradient color is set. The border pair is derived from the gradient
                // through ControlPaint.Dark with its default amount.
                borderColorGradient = ControlPaint.Dark(backColorGradient);
                borderColor = ScheduleHelper.a(borderColorGradient, Color.White, 0.8f);
            }
            // The path is built before the size check, which is why the early return below
            // disposes it.
            GraphicsPath path = this.CreateAppointmentPath(rect, (int)duration.TotalMinutes, minuteInterval, appControl.a(), appControl.bv);
            Brush brush = null;
            // A zero or negative width or height would make the LinearGradientBrush constructor
            // throw, so nothing is drawn for an empty rectangle.
            if ((rect.Width <= 0) || (rect.Height <= 0))
            {
                path.Dispose();
                return;
            }
            // LinearGradientBrush at 90 degrees runs from backColor at the top of rect to
            // backColorGradient at the bottom. When fillBackground is false, the shape is filled
            // solid with white instead.
            if (fillBackground)
            {
                brush = new LinearGradientBrush(rect, backColor, backColorGradient, 90f);
            }
            else
            {
                brush = new SolidBrush(Color.White);
            }
            if (brush != null)
            {
                g.FillPath(brush, path);
            }
            ScheduleView view = appControl.a();
            bool tabBorderDrawn = false;
            // The tab strip appears only in DayView, and only when appBorderColor is non-empty and
            // not Color.Blue. Color equality also compares known-color identity, so a blue built
            // with FromArgb does not count as Color.Blue here.
            if (!appBorderColor.IsEmpty && (appBorderColor != Color.Blue) && (view == ScheduleView.DayView))
            {
                // Appointments shorter than one interval get a 5-pixel-wide strip whose height
                // matches the appointment's share of the slot, drawn without clipping. This is the
                // area the notched path leaves open on the left.
                if (duration.TotalMinutes < minuteInterval)
                {
                    // Example: 10 minutes in a 30-minute interval with rect.Height 21 gives
                    // (10/30)·21 = 7 rows. A 2-minute appointment gives 1.4, which truncates to 1
                    // and is raised to the 5-row minimum.
                    int height = Math.Max((int)((((double)duration.TotalMinutes) / ((double)minuteInterval)) * rect.Height), 5);
                    Brush brush2 = new SolidBrush(appBorderColor);
                    try
                    {
                        g.FillRectangle(brush2, rect.X, rect.Y, 5, height);
                    }
                    finally
                    {
                        if (brush2 != null)
                        {
                            brush2.Dispose();
                        }
                    }
                }
                else
                {
                    // Longer appointments get a 4-pixel strip inside the border, clipped to the
                    // appointment path so it follows the rounded corners. The caller's clip is
                    // saved first and restored in finally, even if FillRectangle fails.
                    Region region = new Region(path);
                    Region clip = g.Clip;
                    g.Clip = region;
                    Brush brush3 = new SolidBrush(appBorderColor);
                    try
                    {
                        g.FillRectangle(brush3, rect.X + 1, rect.Y + 1, 4, rect.Height - 2);
                    }
                    finally
                    {
                        g.Clip = clip;
                        region.Dispose();
                        if (brush3 != null)
                        {
                            brush3.Dispose();
                        }
                    }
                }
                // Tells DrawAppointmentBorder to add the vertical separator line between the strip
                // and the body.
                tabBorderDrawn = true;
            }
            // The border receives the resolved border pair, the side flags from appControl, and
            // whether this is a DayView appointment. Its short-appointment shape depends on the
            // same minutes, interval and bv flag that were used for the path, so outline and fill
            // match.
            this.DrawAppointmentBorder(g, rect, borderColor, borderColorGradient, tabBorderDrawn, selected, appControl.d(), appControl.g(), singleBorder, (view == ScheduleView.DayView) && !appControl.a(), (int)duration.TotalMinutes, minuteInterval, appControl.bv);
            path.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Strokes the appointment outline twice: an outer pen with the border gradient (black when
        /// selected), and an inner pen one pixel inside it (a fading white sheen, or transparent).
        /// The drawLeftBorder/drawRightBorder flags pick one of four shapes, rounding only the
        /// sides that are drawn. Selection handles are added last.
        /// </summary>
        public virtual void DrawAppointmentBorder(Graphics g, Rectangle rect, Color borderColor, Color borderColorGradient, bool drawTabBorder, bool selected, bool drawLeftBorder, bool drawRightBorder, bool singleBorder, bool dayViewAppointment, int appMinutes, int intervalMinutes, bool canDrawOfficce2007Path)
        {
            // The caller's smoothing mode is restored before the selection handles are drawn, so
            // anti-aliasing covers only the outline strokes.
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = null;
            Pen pen3 = null;
            // Selected appointments replace both gradient pens with plain black, so the inner line
            // is black too.
            if (selected)
            {
                pen = new Pen(Color.Black);
                pen3 = new Pen(Color.Black);
            }
            else
            {
                Brush brush;
                // The outer gradient brush is built over rect moved up one row, and rect is moved
                // back before the pen is created. The gradient therefore starts one row above the
                // outline's top line.
                rect.Y--;
                if ((rect.Width > 0) && (rect.Height > 0))
                {
                    brush = new LinearGradientBrush(rect, borderColor, borderColorGradient, LinearGradientMode.Vertical);
                    try
                    {
                        rect.Y++;
                        pen = new Pen(brush);
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }
                // The inner rectangle is inset by one pixel and extended one row upward, so its
                // white-to-transparent fade starts just above the inner top line.
                Rectangle rectangle = Rectangle.Inflate(rect, -1, -1);
                rectangle.Y--;
                rectangle.Height++;
                // With singleBorder, or an inner rectangle too small for a gradient brush, pen3
                // becomes transparent, and every inner stroke below draws nothing.
                if ((!singleBorder && (rectangle.Width > 0)) && (rectangle.Height > 0))
                {
                    brush = new LinearGradientBrush(rectangle, Color.FromArgb(100, Color.White), Color.Transparent, LinearGradientMode.Vertical);
                    try
                    {
                        pen3 = new Pen(brush);
                    }
                    finally
                    {
                        if (brush != null)
                        {
                            brush.Dispose();
                        }
                    }
                }
                else
                {
                    // A transparent pen keeps the shape code below free of null checks on pen3.
                    pen3 = new Pen(Color.Transparent);
                }
            }
            // Both sides drawn: either the notched short-appointment outline or a rectangle with
            // four rounded corners, whose arcs use 6x6 bounds outside and 4x4 inside.
            if (drawLeftBorder && drawRightBorder)
            {
                // This shape follows the notched figure in CreateAppointmentPath. The right
                // corners are rounded, the lower left part is inset to X+5, and a step at the
                // proportional height returns the edge to X.
                if ((appMinutes < intervalMinutes) && (dayViewAppointment && canDrawOfficce2007Path))
                {
                    // Same proportional height as the tab strip and the path. Example: 10 of 30
                    // minutes on a 21-row rect gives 7, and the minimum is 5.
                    int height = Math.Max((int)((((double)appMinutes) / ((double)intervalMinutes)) * rect.Height), 5);
                    g.DrawLine(pen, rect.X, rect.Y, rect.Right - 3, rect.Y);
                    g.DrawArc(pen, (rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                    g.DrawLine(pen, rect.Right - 1, (rect.Y + 4) - 1, rect.Right - 1, (rect.Bottom - 4) - 1);
                    g.DrawArc(pen, (rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                    g.DrawLine(pen, rect.Right - 3, rect.Bottom - 1, (rect.X + 5) + 4, rect.Bottom - 1);
                    g.DrawArc(pen, (rect.X + 4) + 1, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                    g.DrawLine(pen, (rect.X + 4) + 1, (rect.Bottom - 4) - 1, (rect.X + 4) + 1, rect.Y + height);
                    g.DrawLine(pen, (rect.X + 4) + 1, rect.Top + height, rect.X, rect.Top + height);
                    g.DrawLine(pen, rect.X, rect.Top + height, rect.X, rect.Y);
                    // Insetting by one makes the inner stroke reuse the same formulas one pixel
                    // inside the outer one. All four branches do this, which the selection step
                    // relies on.
                    rect.Inflate(-1, -1);
                    g.DrawLine(pen3, rect.X, rect.Y, rect.Right - 3, rect.Y);
                    g.DrawArc(pen3, (rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                    g.DrawLine(pen3, rect.Right - 1, (rect.Y + 4) - 1, rect.Right - 1, (rect.Bottom - 4) - 1);
                    g.DrawArc(pen3, (rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                    g.DrawLine(pen3, rect.Right - 3, rect.Bottom - 1, (rect.X + 5) + 4, rect.Bottom - 1);
                    g.DrawArc(pen3, (rect.X + 4) + 1, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                    g.DrawLine(pen3, (rect.X + 4) + 1, (rect.Bottom - 4) - 1, (rect.X + 4) + 1, rect.Y + height);
                    g.DrawLine(pen3, (rect.X + 4) + 1, rect.Top + height, rect.X, rect.Top + height);
                    g.DrawLine(pen3, rect.X, rect.Top + height, rect.X, rect.Y);
                    // The separator is drawn with the outer pen at X+4 of the inset rect, running
                    // from the outer top line down to the step height.
                    if (drawTabBorder)
                    {
                        g.DrawLine(pen, rect.X + 4, rect.Y - 1, rect.X + 4, rect.Y + height);
                    }
                }
                else
                {
                    // Full rounded rectangle. The edges end at Right - 1 and Bottom - 1 so the
                    // stroke stays inside rect.
                    g.DrawArc(pen, rect.X, rect.Y, 6, 6, -180f, 90f);
                    g.DrawLine(pen, rect.X + 4, rect.Y, rect.Right - 3, rect.Y);
                    g.DrawArc(pen, (rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                    g.DrawLine(pen, rect.Right - 1, (rect.Y + 4) - 1, rect.Right - 1, (rect.Bottom - 4) - 1);
                    g.DrawArc(pen, (rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                    g.DrawLine(pen, rect.Right - 3, rect.Bottom - 1, rect.X + 4, rect.Bottom - 1);
                    g.DrawArc(pen, rect.X, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                    g.DrawLine(pen, rect.X, (rect.Bottom - 4) - 1, rect.X, (rect.Y + 4) - 1);
                    // The inner outline uses smaller 4x4 arcs so that its corners nest inside the
                    // outer ones.
                    rect.Inflate(-1, -1);
                    g.DrawArc(pen3, rect.X, rect.Y, 4, 4, -180f, 90f);
                    g.DrawLine(pen3, rect.X + 3, rect.Y, rect.Right - 3, rect.Y);
                    g.DrawArc(pen3, (rect.Right - 4) - 1, rect.Y, 4, 4, -90f, 90f);
                    g.DrawLine(pen3, rect.Right - 1, rect.Y + 3, rect.Right - 1, rect.Bottom - 3);
                    g.DrawArc(pen3, (rect.Right - 4) - 1, (rect.Bottom - 4) - 1, 4, 4, 0f, 90f);
                    g.DrawLine(pen3, rect.Right - 3, rect.Bottom - 1, rect.X + 3, rect.Bottom - 1);
                    g.DrawArc(pen3, rect.X, (rect.Bottom - 4) - 1, 4, 4, 90f, 90f);
                    g.DrawLine(pen3, rect.X, rect.Bottom - 3, rect.X, (rect.Y + 4) - 1);
                    if (drawTabBorder)
                    {
                        g.DrawLine(pen, rect.X + 4, rect.Y - 1, rect.X + 4, rect.Bottom);
                    }
                }
            }
            else if (drawRightBorder)
            {
                // Only the right side is drawn: the left corners are square and the left edge is a
                // straight line at rect.X.
                g.DrawLine(pen, rect.X, rect.Y, rect.Right - 3, rect.Y);
                g.DrawArc(pen, (rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                g.DrawLine(pen, rect.Right - 1, (rect.Y + 4) - 1, rect.Right - 1, (rect.Bottom - 4) - 1);
                g.DrawArc(pen, (rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                g.DrawLine(pen, rect.Right - 3, rect.Bottom - 1, rect.X, rect.Bottom - 1);
                g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.X, rect.Y);
                rect.Inflate(-1, -1);
                g.DrawLine(pen3, rect.X, rect.Y, rect.Right - 3, rect.Y);
                g.DrawArc(pen3, (rect.Right - 4) - 1, rect.Y, 4, 4, -90f, 90f);
                g.DrawLine(pen3, rect.Right - 1, rect.Y + 3, rect.Right - 1, rect.Bottom - 3);
                g.DrawArc(pen3, (rect.Right - 4) - 1, (rect.Bottom - 4) - 1, 4, 4, 0f, 90f);
                g.DrawLine(pen3, rect.Right - 3, rect.Bottom - 1, rect.X, rect.Bottom - 1);
                g.DrawLine(pen3, rect.X, rect.Bottom - 1, rect.X, rect.Y);
            }
            else if (drawLeftBorder)
            {
                // Only the left side is drawn: the left corners are rounded and the right side is
                // a straight edge at Right - 1.
                g.DrawArc(pen, rect.X, rect.Y, 6, 6, -180f, 90f);
                g.DrawLine(pen, rect.X + 4, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.X + 4, rect.Bottom - 1);
                g.DrawArc(pen, rect.X, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                g.DrawLine(pen, rect.X, (rect.Bottom - 4) - 1, rect.X, (rect.Y + 4) - 1);
                rect.Inflate(-1, -1);
                g.DrawArc(pen3, rect.X, rect.Y, 4, 4, -180f, 90f);
                g.DrawLine(pen3, rect.X + 3, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(pen3, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen3, rect.Right - 1, rect.Bottom - 1, (rect.X + 4) - 1, rect.Bottom - 1);
                g.DrawArc(pen3, rect.X, (rect.Bottom - 4) - 1, 4, 4, 90f, 90f);
                g.DrawLine(pen3, rect.X, rect.Bottom - 3, rect.X, (rect.Y + 4) - 1);
            }
            else
            {
                // Neither side: both outlines go through ScheduleHelper.a, first at rect and then
                // one pixel inside it.
                ScheduleHelper.a(g, pen, rect);
                rect.Inflate(-1, -1);
                ScheduleHelper.a(g, pen3, rect);
            }
            // Restored before the handles, so they are drawn with the caller's smoothing mode.
            g.SmoothingMode = smoothingMode;
            if (selected)
            {
                // Every shape branch has already inset rect by one, so inflating it by one hands
                // the handle code the outer outline rectangle.
                this.DrawAppointmentSelectedBorder(g, Rectangle.Inflate(rect, 1, 1), drawLeftBorder, drawRightBorder, dayViewAppointment);
            }
            pen.Dispose();
            pen3.Dispose();
        }

        /// <summary>
        /// Draws 5x5 white squares outlined through ScheduleHelper.a with black. Brushes.White and
        /// Pens.Black are shared system objects and are not disposed here.
        /// </summary>
        public void DrawAppointmentSelectedBorder(Graphics g, Rectangle rect, bool appointmentLeftBorder, bool appointmentRightBorder, bool dayViewAppointment)
        {
            // DayView appointments get one handle centered on the top edge and one on the bottom
            // edge. Other views get handles on the left and right edges, each only where that side
            // is drawn.
            if (dayViewAppointment)
            {
                // Example: rect.X 10 and Width 45 give x = 10 + 20 = 30. The top handle starts one
                // row above rect, and the bottom one extends one row below it.
                int x = rect.X + ((rect.Width - 5) / 2);
                Rectangle rectangle = new Rectangle(x, rect.Y - 1, 5, 5);
                Rectangle rectangle2 = new Rectangle(x, rect.Bottom - 4, 5, 5);
                g.FillRectangle(Brushes.White, rectangle);
                g.FillRectangle(Brushes.White, rectangle2);
                ScheduleHelper.a(g, Pens.Black, rectangle);
                ScheduleHelper.a(g, Pens.Black, rectangle2);
            }
            else
            {
                // The vertical centering is the same for both side handles. The left handle starts
                // one pixel left of rect, and the right handle ends one pixel past Right - 1.
                if (appointmentLeftBorder)
                {
                    int leftY = rect.Y + ((rect.Height - 5) / 2);
                    Rectangle leftHandle = new Rectangle(rect.X - 1, leftY, 5, 5);
                    g.FillRectangle(Brushes.White, leftHandle);
                    ScheduleHelper.a(g, Pens.Black, leftHandle);
                }
                if (appointmentRightBorder)
                {
                    int rightY = rect.Y + ((rect.Height - 5) / 2);
                    Rectangle rightHandle = new Rectangle(rect.Right - 4, rightY, 5, 5);
                    g.FillRectangle(Brushes.White, rightHandle);
                    ScheduleHelper.a(g, Pens.Black, rightHandle);
                }
            }
        }

        /// <summary>
        /// Builds the fill shape matching DrawAppointmentBorder's outer outline. The figure is left
        /// open, which FillPath and Region treat as closed. The caller owns the returned path and
        /// must dispose it.
        /// </summary>
        internal GraphicsPath CreateAppointmentPath(Rectangle rect, int appMinutes, int intervalMinutes, ScheduleView view, bool canDrawOfficce2007Path)
        {
            GraphicsPath path = new GraphicsPath();
            // The notched shape is used only for DayView appointments shorter than one interval,
            // and only when the caller's flag allows it. Otherwise a rounded rectangle is built.
            if (((appMinutes < intervalMinutes) && (view == ScheduleView.DayView)) && canDrawOfficce2007Path)
            {
                // Height of the step at the left. Below it the left edge moves in to X+5, leaving
                // room for the 5-pixel tab strip. Example: 15 of 30 minutes on a 40-row rect puts
                // the step 20 rows down.
                int num = Math.Max((int)((((double)appMinutes) / ((double)intervalMinutes)) * rect.Height), 5);
                path.AddLine(rect.X, rect.Y, rect.Right - 3, rect.Y);
                path.AddArc((rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                path.AddLine(rect.Right - 1, rect.Y + 3, rect.Right - 1, (rect.Bottom - 4) - 1);
                path.AddArc((rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                path.AddLine(rect.Right - 3, rect.Bottom - 1, (rect.X + 4) + 5, rect.Bottom - 1);
                path.AddArc((rect.X + 4) + 1, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                path.AddLine((rect.X + 4) + 1, (rect.Bottom - 4) - 1, (rect.X + 4) + 1, rect.Y + num);
                path.AddLine((rect.X + 4) + 1, rect.Top + num, rect.X, rect.Top + num);
                path.AddLine(rect.X, rect.Top + num, rect.X, rect.Y);
            }
            else
            {
                // Rounded rectangle with 6x6 arc bounds at each corner. The right and bottom edges
                // sit at Right - 1 and Bottom - 1, so the shape stays within rect.
                path.AddArc(rect.X, rect.Y, 6, 6, -180f, 90f);
                path.AddLine(rect.X + 4, rect.Y, rect.Right - 3, rect.Y);
                path.AddArc((rect.Right - 4) - 3, rect.Y, 6, 6, -90f, 90f);
                path.AddLine(rect.Right - 1, rect.Y + 4, rect.Right - 1, (rect.Bottom - 4) - 1);
                path.AddArc((rect.Right - 4) - 3, (rect.Bottom - 4) - 3, 6, 6, 0f, 90f);
                path.AddLine(rect.Right - 3, rect.Bottom - 1, rect.X + 4, rect.Bottom - 1);
                path.AddArc(rect.X, (rect.Bottom - 4) - 3, 6, 6, 90f, 90f);
                path.AddLine(rect.X, (rect.Bottom - 4) - 1, rect.X, (rect.Y + 4) - 1);
            }
            return path;
        }

        /// <summary>
        /// Paints a soft drop shadow outside rect: a 5-pixel band to the right and one below it.
        /// Callers must leave that space free. Each band is skipped when rect is too small to give
        /// it a positive size.
        /// </summary>
        public virtual void DrawAppointmentShadow(Graphics g, Rectangle rect)
        {
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The right band fades from black at alpha 30 to alpha 0x17. The bottom band uses
            // alpha 0x23 as its start (set below).
            Color endColor = Color.FromArgb(30, Color.Black);
            Color color2 = Color.FromArgb(0x17, Color.Black);
            // The bands start 5 pixels in from the top and left corners, so the shadow appears
            // offset rather than surrounding the appointment.
            Rectangle rectangle = new Rectangle(rect.Right, rect.Top + 5, 6, rect.Height - 5);
            Rectangle rectangle2 = new Rectangle(rect.X + 5, rect.Bottom, rect.Width - 5, 6);
            Pen pen = null;
            // A LinearGradientBrush needs a non-empty rectangle. This skips the band when
            // rect.Height ≤ 5.
            if ((rectangle.Width > 0) && (rectangle.Height > 0))
            {
                Brush brush = new LinearGradientBrush(rectangle, endColor, color2, LinearGradientMode.Horizontal);
                try
                {
                    pen = new Pen(brush);
                }
                finally
                {
                    if (brush != null)
                    {
                        brush.Dispose();
                    }
                }
                // Five vertical lines. Each one past the second starts a row lower (Y+5, 5, 6, 7,
                // 8), which rounds off the top of the band.
                g.DrawLine(pen, rect.Right, rect.Y + 5, rect.Right, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right + 1, rect.Y + 5, rect.Right + 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right + 2, rect.Y + 6, rect.Right + 2, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right + 3, rect.Y + 7, rect.Right + 3, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right + 4, rect.Y + 8, rect.Right + 4, rect.Bottom - 1);
                pen.Dispose();
            }
            // Reassigned only after the right band is done, giving the bottom band a slightly
            // stronger start alpha.
            endColor = Color.FromArgb(0x23, Color.Black);
            if ((rectangle2.Width > 0) && (rectangle2.Height > 0))
            {
                Brush brush2 = new LinearGradientBrush(rectangle2, endColor, color2, LinearGradientMode.Vertical);
                try
                {
                    pen = new Pen(brush2);
                }
                finally
                {
                    if (brush2 != null)
                    {
                        brush2.Dispose();
                    }
                }
                // Mirrors the right band: each lower line starts further right and ends further
                // left, tapering both ends.
                g.DrawLine(pen, rect.X + 5, rect.Bottom, rect.Right + 4, rect.Bottom);
                g.DrawLine(pen, rect.X + 5, rect.Bottom + 1, rect.Right + 4, rect.Bottom + 1);
                g.DrawLine(pen, rect.X + 6, rect.Bottom + 2, rect.Right + 3, rect.Bottom + 2);
                g.DrawLine(pen, rect.X + 7, rect.Bottom + 3, rect.Right + 2, rect.Bottom + 3);
                g.DrawLine(pen, rect.X + 8, rect.Bottom + 4, rect.Right + 1, rect.Bottom + 4);
                pen.Dispose();
            }
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Fills a 12-pixel-wide, 9-row triangle at rect.Left, vertically centered in rect, with
        /// hotArrowColor or arrowColor, and outlines it in white. The sign of direction decides
        /// which row is the base; its magnitude multiplies the height.
        /// </summary>
        public void DrawArrow(Graphics g, Rectangle rect, int direction, bool hot)
        {
            // Example for rect.Top 0 and Height 21: the centered start is (21 − 9)/2 = 6.
            int size = 9;
            int top;
            // Pointing down, the base is at the top row (6 in the example). Pointing up, the base
            // is moved to the bottom row, 6 + 9 − 1 = 14.
            if (direction > 0)
            {
                top = rect.Top + ((rect.Height - size) / 2);
            }
            else
            {
                top = ((rect.Top + ((rect.Height - size) / 2)) + size) - 1;
            }
            int left = rect.Left;
            Color color;
            if (hot)
            {
                color = this.hotArrowColor;
            }
            else
            {
                color = this.arrowColor;
            }
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // With direction 1, tip = 6 + 9 − 1 = 14, below the base. With direction −1, tip = 14
            // − 9 = 5, above the base. Direction 0 gives a flat, empty triangle.
            int tip = top + (direction * size);
            if (direction > 0)
            {
                tip--;
            }
            // The apex is at left + 7 on the tip row, and the base spans left to left + 12.
            GraphicsPath path = new GraphicsPath();
            path.AddLine(left, top, left + 12, top);
            path.AddLine(left + 12, top, left + 7, tip);
            path.AddLine(left + 7, tip, left, top);
            path.CloseAllFigures();
            Brush brush = new SolidBrush(color);
            try
            {
                g.FillPath(brush, path);
            }
            finally
            {
                if (brush != null)
                {
                    brush.Dispose();
                }
            }
            // Pens.White is a shared system pen and is not disposed. Only the path is.
            g.DrawPath(Pens.White, path);
            path.Dispose();
            g.SmoothingMode = smoothingMode;
        }

        /// <summary>
        /// Paints a find button that is half of a rounded pill, with the rounded side chosen by
        /// button.vp. It adds a diagonal sheen when button.a() is true, then draws the border, the
        /// arrow glyph and, unless button.vq is set, the rotated caption.
        /// </summary>
        internal void OnPaintHotTrackButton(Graphics g, JNSAE button)
        {
            // The border color is the hot-track border field, which SetColors copies from
            // baseColor.
            Pen pen = new Pen(this.hotTrackButtonBorderColor);
            Rectangle clientRectangle = button.ClientRectangle;
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Width and Height are reduced by one so the outline drawn at Right and Bottom lands
            // on the last visible pixel.
            clientRectangle.Width--;
            clientRectangle.Height--;
            GraphicsPath path = new GraphicsPath();
            int num = 9;
            int num2 = num * 2;
            Brush brush = new LinearGradientBrush(clientRectangle, this.hotTrackButtonColor, this.hotTrackButtonColorGradient, LinearGradientMode.Horizontal);
            // FindPrevious rounds the right side with 18x18 arc bounds (radius 9) and keeps the
            // left side square. The other branch mirrors this, sweeping negative angles down the
            // left side.
            if (button.vp == FindButtonType.FindPrevious)
            {
                path.AddLine(clientRectangle.X, clientRectangle.Y, clientRectangle.Right - num, clientRectangle.Y);
                path.AddArc(clientRectangle.Right - num2, clientRectangle.Y, num2, num2, 270f, 90f);
                path.AddLine(clientRectangle.Right, clientRectangle.Y + num, clientRectangle.Right, clientRectangle.Bottom - num);
                path.AddArc(clientRectangle.Right - num2, clientRectangle.Bottom - num2, num2, num2, 0f, 90f);
                path.AddLine(clientRectangle.Right - num2, clientRectangle.Bottom, clientRectangle.X, clientRectangle.Bottom);
                path.AddLine(clientRectangle.X, clientRectangle.Bottom, clientRectangle.X, clientRectangle.Y);
            }
            else
            {
                // Starts at the top-right and runs counterclockwise, so negative sweep angles keep
                // the arcs on the left corners.
                path.AddLine(clientRectangle.Right, clientRectangle.Y, clientRectangle.X + num, clientRectangle.Y);
                path.AddArc(clientRectangle.X, clientRectangle.Y, num2, num2, 270f, -90f);
                path.AddLine(clientRectangle.X, clientRectangle.Y + num, clientRectangle.X, clientRectangle.Bottom - num);
                path.AddArc(clientRectangle.X, clientRectangle.Bottom - num2, num2, num2, 180f, -90f);
                path.AddLine(clientRectangle.X + num2, clientRectangle.Bottom, clientRectangle.Right, clientRectangle.Bottom);
                path.AddLine(clientRectangle.Right, clientRectangle.Bottom, clientRectangle.Right, clientRectangle.Y);
            }
            g.FillPath(brush, path);
            // The sheen overlay uses the unshrunk ClientRectangle for its gradient but is clipped
            // to the same path as the fill.
            if (button.a())
            {
                Color itemBackColor = Color.FromArgb(60, Color.White);
                Color color2 = Color.FromArgb(10, Color.White);
                LinearGradientBrush brush2 = new LinearGradientBrush(button.ClientRectangle, itemBackColor, color2, LinearGradientMode.ForwardDiagonal);
                // A blend factor is the share of the end color: 0 at both ends and 1 at the middle
                // gives alpha 60 at the two diagonal corners and alpha 10 through the center.
                Blend blend = new Blend();
                blend.Factors = new float[] { 0f, 1f, 0f };
                blend.Positions = new float[] { 0f, 0.5f, 1f };
                brush2.Blend = blend;
                g.FillPath(brush2, path);
                brush2.Dispose();
            }
            // The border is drawn after the fill and sheen so that it stays on top.
            g.DrawPath(pen, path);
            g.SmoothingMode = smoothingMode;
            // Smoothing is restored before the arrow, so its one-pixel lines are not anti-aliased.
            this.DrawButtonArrow(g, button);
            // Disabled buttons draw the caption in SystemColors.GrayText and enabled ones in
            // black. The font comes from button.vo.DayFont and the layout rectangle from
            // button.vr.
            if (!button.vq)
            {
                if (button.Enabled)
                {
                    Brush brush3 = new SolidBrush(Color.Black);
                    try
                    {
                        this.DrawRotatedText(g, button.Text, button.vo.DayFont, brush3, button.vr);
                    }
                    finally
                    {
                        if (brush3 != null)
                        {
                            brush3.Dispose();
                        }
                    }
                }
                else
                {
                    Brush brush4 = new SolidBrush(SystemColors.GrayText);
                    try
                    {
                        this.DrawRotatedText(g, button.Text, button.vo.DayFont, brush4, button.vr);
                    }
                    finally
                    {
                        if (brush4 != null)
                        {
                            brush4.Dispose();
                        }
                    }
                }
            }
            pen.Dispose();
            brush.Dispose();
            path.Dispose();
        }

        /// <summary>
        /// Draws a bar-and-chevron glyph from one-pixel line segments, starting at row 11 and
        /// horizontally centered. FindPrevious gets the bar on the left of a left-pointing chevron;
        /// the other type gets a right-pointing chevron followed by the bar. Disabled buttons use
        /// GrayText.
        /// </summary>
        private void DrawButtonArrow(Graphics graphics, JNSAE button)
        {
            // Example: Width 25 gives x = (25 − 9)/2 + 1 = 9.
            int x = (button.Width - 9) / 2;
            x++;
            int y = 11;
            Pen pen = null;
            if (button.Enabled)
            {
                pen = new Pen(Color.Black);
            }
            else
            {
                pen = new Pen(SystemColors.GrayText);
            }
            // The bar runs at x from row 11 to row 19. The chevron then starts 6 columns to the
            // right on row 12.
            if (button.vp == FindButtonType.FindPrevious)
            {
                graphics.DrawLine(pen, x, y, x, y + 8);
                x += 6;
                y++;
                // Four rows move down and left, then x is stepped back one column and three rows
                // move down and right. This forms a point at rows 15–16 that spans rows 12 to 18,
                // matching the bar's height.
                for (int i = 0; i < 4; i++)
                {
                    graphics.DrawLine(pen, x, y, x - 1, y);
                    y++;
                    x--;
                }
                // The step back right stops the two strokes from overlapping on the turning row.
                x++;
                for (int j = 0; j < 3; j++)
                {
                    graphics.DrawLine(pen, x, y, x + 1, y);
                    y++;
                    x++;
                }
            }
            else
            {
                // The chevron starts at the centered x on row 12. It moves right for four rows,
                // then back left for three, pointing right.
                y++;
                for (int k = 0; k < 4; k++)
                {
                    graphics.DrawLine(pen, x, y, x + 1, y);
                    y++;
                    x++;
                }
                x--;
                for (int m = 0; m < 3; m++)
                {
                    graphics.DrawLine(pen, x, y, x - 1, y);
                    y++;
                    x--;
                }
                // The position is recomputed from scratch, so the bar lands at the centered x + 7,
                // one column past the chevron's point.
                y = 11;
                x = (button.Width - 9) / 2;
                x += 6;
                x++;
                graphics.DrawLine(pen, x, y, x, y + 8);
            }
            pen.Dispose();
        }

        /// <summary>
        /// Draws the caption turned 90 degrees counterclockwise around the center of bounds, so the
        /// text reads from bottom to top. The rectangle is swapped to the rotated frame before
        /// layout.
        /// </summary>
        private void DrawRotatedText(Graphics graphics, string text, Font font, Brush brush, Rectangle bounds)
        {
            Matrix transform = new Matrix();
            // The pivot is the center of bounds shifted one pixel right and down. Example: bounds
            // (0,0,20,100) gives the pivot (11,51).
            Point point = new Point((bounds.X + (bounds.Width / 2)) + 1, (bounds.Y + (bounds.Height / 2)) + 1);
            // Any transform set on graphics before this call is discarded here, and the second
            // reset leaves graphics with the identity transform.
            graphics.ResetTransform();
            transform.RotateAt(-90f, point);
            graphics.Transform = transform;
            // Width and height are swapped around the pivot, and the result is moved two rows up.
            // For bounds (0,0,20,100) this gives (−39, 39, 100, 20) in the rotated frame.
            bounds = new Rectangle(point.X - (bounds.Height / 2), (point.Y - (bounds.Width / 2)) - 2, bounds.Height, bounds.Width);
            JNSAK jnsak = new JNSAK(false);
            jnsak.a(StringAlignment.Center);
            jnsak.b(StringAlignment.Center);
            jnsak.b(true);
            jnsak.a(graphics, text, bounds, font, brush);
            // The reset comes before the matrix is disposed, so graphics is left holding no
            // transform that refers to the disposed matrix.
            graphics.ResetTransform();
            transform.Dispose();
            transform = null;
        }
    }
}
