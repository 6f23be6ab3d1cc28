/*
 * Supplies the colours and painting routines that draw schedule appointments and view headers in
 * an Office-style scheme. SetColors fills the inherited colour fields, either from a fixed table
 * chosen by the OfficeColorScheme value or by deriving them from a custom colour through
 * CalculateColorsFromCustomColor. The painting methods only read those fields, so they use
 * whatever the most recent SetColors call assigned. PaintAppointmentBackground chooses fill and
 * border colours, fills the appointment path, optionally adds a coloured strip on the left, and
 * then hands off to DrawAppointmentBorder. DrawHeaderBackground paints headers either as a plain
 * gradient or as a highlighted fill with a glow from DrawHighlightGlow.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents an Office color scheme.
    /// </summary>
    internal class OfficeScheduleColorTable : ScheduleColorTable
    {
        /// <summary>
        /// Hands the scheme and the custom colour to the base class; the switch in SetColors
        /// compares ya with OfficeColorScheme values, and the Custom case reads E.
        /// </summary>
        internal OfficeScheduleColorTable(OfficeColorScheme officeColorScheme, Color officeCustomColor)
            : base(officeColorScheme, officeCustomColor)
        {
        }

        /// <summary>
        /// Sets the colors used in this color scheme.
        /// </summary>
        public override void SetColors()
        {
            // These assignments run before the switch, so every scheme, including Custom, shares
            // them; f and h start Empty and only the Blue/Default branch assigns them again.
            this.w = Color.FromArgb(255, 217, 108);
            this.x = Color.Empty;
            this.y = Color.Empty;
            this.z = Color.Empty;
            this.A = Color.FromArgb(255, 244, 128);
            this.p = Color.FromArgb(235, 137, 0);
            this.q = Color.FromArgb(247, 190, 87);
            this.r = Color.FromArgb(190, 190, 190);
            this.f = Color.Empty;
            this.h = Color.Empty;


            // Default and Blue fall through to the same table. A scheme value with no case here
            // leaves the per-scheme fields as they were before this call.
            switch (this.ya)
            {
                case OfficeColorScheme.Default:
                case OfficeColorScheme.Blue:
                    this.xw = Color.FromArgb(207, 221, 238);
                    this.xx = Color.FromArgb(132, 157, 189);
                    this.xy = Color.FromArgb(128, 205, 219, 238);
                    this.xz = Color.FromArgb(165, 191, 225);
                    this.f = Color.Empty;
                    this.h = Color.Empty;
                    this.e = Color.FromArgb(225, 237, 250);
                    this.g = Color.FromArgb(208, 223, 238);
                    this.o = Color.FromArgb(159, 178, 199);
                    this.i = Color.FromArgb(139, 160, 188);
                    this.j = Color.FromArgb(159, 178, 199);
                    this.k = Color.FromArgb(224, 233, 246);
                    this.l = Color.FromArgb(179, 201, 230);
                    this.s = Color.FromArgb(224, 233, 246);
                    this.t = Color.FromArgb(179, 201, 230);
                    this.m = Color.FromArgb(141, 174, 217);
                    this.n = Color.FromArgb(141, 174, 217);
                    this.u = Color.FromArgb(255, 255, 255);
                    this.v = Color.FromArgb(30, 57, 91);
                    this.B = Color.FromArgb(176, 199, 229);
                    this.C = Color.FromArgb(141, 174, 217);
                    break;
                case OfficeColorScheme.Silver:
                    this.xw = Color.FromArgb(233, 237, 241);
                    this.xx = Color.FromArgb(169, 176, 184);
                    this.xy = Color.FromArgb(128, 210, 214, 218);
                    this.xz = Color.FromArgb(204, 210, 217);
                    this.g = Color.FromArgb(233, 237, 241);
                    this.e = Color.FromArgb(241, 243, 244);
                    this.o = Color.FromArgb(177, 181, 186);
                    this.i = Color.FromArgb(157, 159, 161);
                    this.j = Color.FromArgb(177, 181, 186);
                    this.k = Color.FromArgb(247, 250, 252);
                    this.l = Color.FromArgb(195, 198, 208);
                    this.m = Color.FromArgb(177, 181, 186);
                    this.n = this.m;
                    this.s = Color.FromArgb(247, 250, 252);
                    this.t = Color.FromArgb(231, 234, 238);
                    this.u = Color.FromArgb(255, 255, 255);
                    this.v = Color.FromArgb(59, 59, 59);
                    this.B = Color.FromArgb(195, 198, 208);
                    this.C = Color.FromArgb(177, 181, 186);
                    break;
                case OfficeColorScheme.Black:
                    this.xw = Color.FromArgb(191, 191, 191);
                    this.xx = Color.FromArgb(184, 184, 184);
                    this.xy = Color.FromArgb(128, 202, 202, 202);
                    this.xz = Color.FromArgb(139, 139, 139);
                    this.e = Color.FromArgb(179, 179, 179);
                    this.g = Color.FromArgb(161, 161, 161);
                    this.o = Color.FromArgb(106, 106, 106);
                    this.i = Color.FromArgb(78, 78, 78);
                    this.j = Color.FromArgb(106, 106, 106);
                    this.k = Color.FromArgb(212, 212, 212);
                    this.l = Color.FromArgb(161, 161, 161);
                    this.s = this.k;
                    this.t = this.l;
                    this.m = Color.FromArgb(144, 144, 144);
                    this.n = this.m;
                    this.u = Color.FromArgb(255, 255, 255);
                    this.v = Color.FromArgb(226, 226, 226);
                    this.B = Color.FromArgb(196, 201, 208);
                    this.C = Color.FromArgb(176, 182, 190);

                    this.B = Color.FromArgb(179, 179, 179);
                    this.C = Color.FromArgb(161, 161, 161);
                    break;
                case OfficeColorScheme.Custom:
                    // Each per-scheme field except f and h is derived from E by
                    // CalculateColorsFromCustomColor, so those two keep the Empty values set above
                    // the switch.
                    this.CalculateColorsFromCustomColor(this.E);
                    break;
            }

            // D is copied after the switch so that it follows whichever branch ran, Custom
            // included.
            this.D = this.j;
        }

        /// <summary>
        /// Splits on Color.GetBrightness, the HSL lightness from 0 to 1. Colours below 0.35 use one
        /// set of ScheduleHelper.a calls against white; all others use a second set against white
        /// plus a darker base computed from black. Example: RGB (0, 0, 128) has lightness (128/255
        /// + 0) / 2 ≈ 0.25, so it takes the first branch.
        /// </summary>
        private void CalculateColorsFromCustomColor(Color color)
        {
            float brightness = color.GetBrightness();
            if (brightness < 0.35)
            {
                // In this dark branch every field except u is a ScheduleHelper.a result of the
                // custom colour and white, each with its own integer. s, t and n copy k, l and m
                // instead of being computed.
                this.xw = ScheduleHelper.a(color, Color.White, 75);
                this.xx = ScheduleHelper.a(color, Color.White, 72);
                this.xy = Color.FromArgb(128, ScheduleHelper.a(color, Color.White, 79));
                this.xz = ScheduleHelper.a(color, Color.White, 55);
                this.e = ScheduleHelper.a(color, Color.White, 65);
                this.g = ScheduleHelper.a(color, Color.White, 55);
                this.o = ScheduleHelper.a(color, Color.White, 25);
                this.i = ScheduleHelper.a(color, Color.White, 18);
                this.j = ScheduleHelper.a(color, Color.White, 25);
                this.k = ScheduleHelper.a(color, Color.White, 83);
                this.l = ScheduleHelper.a(color, Color.White, 63);
                this.s = this.k;
                this.t = this.l;
                this.m = ScheduleHelper.a(color, Color.White, 57);
                this.n = this.m;
                this.u = Color.FromArgb(255, 255, 255);
                this.v = ScheduleHelper.a(color, Color.White, 89);
                this.B = ScheduleHelper.a(color, Color.White, 70);
                this.C = ScheduleHelper.a(color, Color.White, 63);
            }
            else
            {
                // black is computed from the colour as passed in, before the adjustment below. o,
                // xx, xy, i and m therefore come from the unadjusted colour, even when a very
                // light input is replaced.
                Color black = ScheduleHelper.a(color, Color.Black, 15);
                // Very light inputs are replaced before the remaining fields are derived. Example:
                // white has brightness 1.0, so it becomes ScheduleHelper.a(white, Black, 25), and
                // xw, xz, e, g, k, l, B, C and v all come from that replacement.
                if (brightness >= 0.85f)
                {
                    color = ScheduleHelper.a(color, Color.Black, 25);
                }

                this.xw = ScheduleHelper.a(color, Color.White, 60);
                this.xz = ScheduleHelper.a(color, Color.White, 26);
                this.e = ScheduleHelper.a(color, Color.White, 78);
                this.g = ScheduleHelper.a(color, Color.White, 60);
                this.k = ScheduleHelper.a(color, Color.White, 76);
                this.l = ScheduleHelper.a(color, Color.White, 37);

                this.B = ScheduleHelper.a(color, Color.White, 35);
                this.C = ScheduleHelper.a(color, Color.White, 10);

                this.o = ScheduleHelper.a(black, Color.White, 30);
                this.xx = ScheduleHelper.a(black, Color.White, 12);
                this.xy = Color.FromArgb(128, ScheduleHelper.a(black, Color.White, 65));
                this.i = ScheduleHelper.a(black, Color.White, 15);
                this.m = ScheduleHelper.a(black, Color.White, 20);

                // These fields reuse earlier results rather than computing their own, which keeps
                // each pair identical for any custom colour.
                this.j = this.o;
                this.s = this.k;
                this.t = this.l;
                this.n = this.m;
                this.u = Color.FromArgb(255, 255, 255);
                this.v = ScheduleHelper.a(color, Color.Black, 66);
            }
        }

        /// <summary>
        /// Paints the background of an appointment.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics used to paint.</param>
        /// <param name="appControl">The appointment control hosting the appointment.</param>
        /// <param name="rect">The System.Drawing.Rectangle structure that specifies the bounds of the item that is being painted.</param>
        /// <param name="fStyle">The format style with the item information.</param>
        /// <param name="appBorderColor">The System.Drawing.Color structure that represents the appointment border color.</param>
        /// <param name="selected">Indicates whether the appointment control is selected.</param>
        /// <param name="fillBackground">Indicates whether the background of the appointment is filled.</param>
        /// <param name="duration">Specifies the duration of the appointment.</param>
        /// <param name="minuteInterval">The time interval measured in minutes.</param>
        public override void PaintAppointmentBackground(Graphics g,
            JNSB appControl,
            Rectangle rect,
            ScheduleFormatStyle fStyle,
            Color appBorderColor,
            bool selected,
            bool fillBackground,
            TimeSpan duration,
            int minuteInterval)
        {
            // Fill colours start from the format style and border colours from m and n. The chain
            // below may replace either pair depending on OutsideLimits and on which style colours
            // are Empty.
            Color color = fStyle.BackColor;
            Color color2 = fStyle.BackColorGradient;

            Color color3 = this.m;
            Color color4 = this.n;

            bool isFormActive = false;
            // An appointment counts as day-view only when it is undocked and not IsAdvanced. Its
            // rectangle then grows by one pixel before the path is built.
            bool isDayViewAppointment = appControl.Dock == DockStyle.None && !appControl.IsAdvanced;

            if (isDayViewAppointment)
            {
                rect.Height += 1;
            }
            // Priority order: OutsideLimits always wins with s and t. Otherwise, both style
            // colours Empty falls back to k and l. Only the gradient Empty derives everything from
            // BackColor. Only BackColor Empty keeps the gradient colour and derives just the
            // border pair from it.
            if (appControl.OutsideLimits)
            {
                color = this.s;
                color2 = this.t;
                isFormActive = true;
            }
            else if (color.IsEmpty && color2.IsEmpty)
            {
                color = this.k;
                color2 = this.l;
            }
            else if (color2.IsEmpty)
            {
                // The gradient end takes the original BackColor, the start becomes
                // ScheduleHelper.a(BackColor, White, 0.66f), and the border colours come from
                // ControlPaint.Dark(BackColor, 0.3f).
                color2 = color;
                color4 = ControlPaint.Dark(color, 0.3f);
                color3 = ScheduleHelper.a(color4, Color.White, 0.8f);
                color = ScheduleHelper.a(color, Color.White, 0.66f);
            }
            else if (color.IsEmpty)
            {
                color4 = ControlPaint.Dark(color2);
                color3 = ScheduleHelper.a(color4, Color.White, 0.8f);
            }

            // The path is built from the possibly enlarged rectangle, the whole minutes of the
            // duration, the interval, the dock style and DrawOfficce2007Path. It is built before
            // the size check, so the early return below must dispose it.
            GraphicsPath path = this.a(rect, (int)duration.TotalMinutes, minuteInterval, appControl.Dock, appControl.DrawOfficce2007Path);

            Brush barFillBrush = null;
            // A zero or negative width or height paints nothing: no fill, strip or border.
            if (rect.Width <= 0 || rect.Height <= 0)
            {
                path.Dispose();
                return;
            }

            // Without fillBackground the path is filled solid white rather than with the chosen
            // gradient colours.
            if (fillBackground)
                barFillBrush = new LinearGradientBrush(rect, color, color2, LinearGradientMode.Vertical);
            else
                barFillBrush = new SolidBrush(Color.White);

            if (barFillBrush != null)
                g.FillPath(barFillBrush, path);

            bool drawLeftBorder = false;
            // The coloured strip is drawn only for undocked appointments whose border colour is
            // neither Empty nor Color.Blue. Docked controls never get it.
            if (!appBorderColor.IsEmpty && appBorderColor != Color.Blue && appControl.Dock == DockStyle.None)
            {
                // For an appointment shorter than one interval, the strip covers only the matching
                // share of the height, at least 5 pixels, and is not clipped to the path.
                if (duration.TotalMinutes < minuteInterval)
                {
                    // Example: 15 minutes in a 30-minute interval with a 40-pixel rectangle gives
                    // 0.5 × 40 = 20 pixels; 2 minutes gives about 2.67, which is raised to 5.
                    int height = (int)Math.Max(((double)duration.TotalMinutes / (double)minuteInterval) * (double)rect.Height, 5);
                    using(Brush brush = new SolidBrush(appBorderColor))
                    g.FillRectangle(brush,
                        rect.X, rect.Y, 5, height);
                }
                else
                {
                    // Longer appointments get a 4-pixel strip inset one pixel from the top, left
                    // and bottom. It is clipped to the path so it follows the path's outline, and
                    // the previous clip is restored afterwards.
                    Region r = new Region(path);
                    Region oldClip = g.Clip;
                    g.Clip = r;
                    using(Brush brush = new SolidBrush(appBorderColor))
                    g.FillRectangle(brush,
                        rect.X + 1, rect.Y + 1, 4, rect.Height - 2);
                    g.Clip = oldClip;
                    r.Dispose();
                }

                // This flag reaches DrawAppointmentBorder as drawTabBorder, which adds a vertical
                // line four pixels in from the left edge.
                drawLeftBorder = true;
            }

            // Parameter mapping: the local drawLeftBorder goes to drawTabBorder, the control's
            // DrawLeftBorder and DrawRightBorder go to drawLeftBorder and drawRightBorder, and
            // isFormActive is passed as singleBorder.
            this.DrawAppointmentBorder(
                g,
                rect,
                color3,
                color4,                
                drawLeftBorder,
                selected,
                appControl.DrawLeftBorder, appControl.DrawRightBorder, isFormActive, isDayViewAppointment, (int)duration.TotalMinutes, minuteInterval, appControl.DrawOfficce2007Path);

            path.Dispose();
            barFillBrush.Dispose();
        }

        /// <summary>
        /// Draws the shadow of an appointment.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics used to paint the shadow of the appointment.</param>
        /// <param name="rect">The System.Drawing.Rectangle structure that specifies the bounds of the item whose shadow is being painted.</param>
        public override void DrawAppointmentShadow(Graphics g, Rectangle rect)
        {
        }

        /// <summary>
        /// Draws the border of an appointment.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics used to paint.</param>
        /// <param name="rect">The System.Drawing.Rectangle structure that specifies the bounds of the item whose border is being painted.</param>
        /// <param name="borderColor">The appointment border color.</param>
        /// <param name="borderColorGradient">The appointment border color when in "gradient" mode.</param>
        /// <param name="drawTabBorder">Determines whether the tab border must be drawn.</param>
        /// <param name="selected">Determines whether the item is drawn as selected.</param>
        /// <param name="drawLeftBorder">Determines whether the left border must be drawn.</param>
        /// <param name="drawRightBorder">Determines whether the right border must be drawn.</param>
        /// <param name="singleBorder">Determines whether the border is drawn in normal state or the single border must be drawm.</param>
        public override void DrawAppointmentBorder(Graphics g,
            Rectangle rect,
            Color borderColor,
            Color borderColorGradient,
            bool drawTabBorder,
            bool selected,
            bool drawLeftBorder,
            bool drawRightBorder,
            bool singleBorder, bool dayViewAppointment, int appMinutes, int intervalMinutes, bool canDrawOfficce2007Path)
        {
            // Antialiasing applies only to the outline lines. The previous mode is restored before
            // the selection frame is drawn.
            SmoothingMode oldMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Pen pen = null, selectionPen = null;
            // A selected appointment is outlined in black regardless of borderColor; otherwise the
            // pen takes borderColor when the rectangle has area.
            if (selected)
            {
                pen = new Pen(Color.Black);
                selectionPen = new Pen(Color.Black);
            }
            else if (rect.Width > 0 && rect.Height > 0)
            {
                using(Brush gradientBrush = new SolidBrush(borderColor))
                pen = new Pen(gradientBrush);
            }

            // When both sides are requested, a day-view appointment shorter than one interval with
            // the 2007 path enabled gets a notched outline; every other case gets a plain
            // rectangle.
            if (drawLeftBorder && drawRightBorder != false)
            {
                if(appMinutes < intervalMinutes && dayViewAppointment!=false &&canDrawOfficce2007Path != false)
                {
                    // Uses the same proportional height as the strip in
                    // PaintAppointmentBackground, at least 5 pixels, so the notch lines up with
                    // the strip.
                    int height = (int)Math.Max(((double)appMinutes / (double)intervalMinutes) * (double)rect.Height, 5);

                    // The six segments trace the top edge, then the right edge, then the bottom
                    // edge as far as X+5, up to Y+height, left to X, and back up to the top.
                    // Example: with height 20, the left edge drops only 20 pixels and the rest of
                    // the left side runs at X+5.
                    g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                    g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                    g.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.X + 5, rect.Bottom - 1);
                    g.DrawLine(pen, rect.X + 5, rect.Bottom - 1, rect.X + 5, rect.Y + height);
                    g.DrawLine(pen, rect.X + 5, rect.Top + height, rect.X, rect.Top + height);
                    g.DrawLine(pen, rect.X, rect.Top + height, rect.X, rect.Y);

                    // The tab line starts one pixel above the rectangle and stops at the notch
                    // height, matching the short strip.
                    if (drawTabBorder)
                        g.DrawLine(pen, rect.X + 4, rect.Y - 1, rect.X + 4, rect.Y + height);
                }
                else
                {
                    g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                    g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                    g.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.X, rect.Bottom - 1);
                    g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.X, rect.Y);

                    if (drawTabBorder)
                        g.DrawLine(pen, rect.X + 4, rect.Y - 1, rect.X + 4, rect.Bottom);
                }
            }
            else if (drawRightBorder)
            {
                // With only one side requested, the same four-line rectangle as the plain case is
                // drawn, without the tab line.
                g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.X, rect.Bottom - 1);
                g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.X, rect.Y);
            }
            else if (drawLeftBorder)
            {
                g.DrawLine(pen, rect.X, rect.Y, rect.Right - 1, rect.Y);
                g.DrawLine(pen, rect.Right - 1, rect.Y, rect.Right - 1, rect.Bottom - 1);
                g.DrawLine(pen, rect.Right - 1, rect.Bottom - 1, rect.X, rect.Bottom - 1);
                g.DrawLine(pen, rect.X, rect.Bottom - 1, rect.X, rect.Y);
            }
            else
                ScheduleHelper.a(g, pen, rect);

            g.SmoothingMode = oldMode;

            // The selection frame is drawn on the rectangle grown by one pixel on every side,
            // after the caller's smoothing mode has been restored.
            if (selected)
                this.a(g, Rectangle.Inflate(rect, 1, 1), drawLeftBorder, drawRightBorder, dayViewAppointment);

            pen.Dispose();

            if (selectionPen != null)
            {
                selectionPen.Dispose();
            }
        }

        /// <summary>
        /// Draws the background of the header of a day, week, work week or month view.
        /// </summary>
        /// <param name="g">The System.Drawing.Graphics used to paint.</param>
        /// <param name="bounds">The System.Drawing.Rectangle structure that specifies the bounds of the items whose header is being painted.</param>
        /// <param name="highLight">Determines whether the item is highlihted.</param>
        /// <param name="hot">Determines whether the item is hot.</param>
        /// <param name="borderFlags">Determines which borders will be drawn.</param>
        /// <returns>The drawn rectangle.</returns>
        public override Rectangle DrawHeaderBackground(Graphics g, Rectangle bounds, bool highLight, bool hot, BorderFlags borderFlags)
        {
            // A highlighted header uses the w fill, the A glow and the p pen. A normal header uses
            // a vertical e-to-g gradient and the o pen.
            Pen pen;
            if (highLight)
            {
                // r works out to (X+1, Y, Width-2, Height-1) and serves only as a size check.
                // Example: a header 1 pixel tall gives r.Height 0 and returns bounds without
                // painting anything.
                Rectangle r = Rectangle.Inflate(bounds, -1, -1);
                r.Y -= 1;
                r.Height += 1;

                if (r.Height <= 0)
                    return bounds;

                // The fill and the glow cover the full bounds, not the reduced r.
                Rectangle r1 = bounds;
                Brush brush1 = new SolidBrush(this.w);
                g.FillRectangle(brush1, r1);
                brush1.Dispose();
                DrawHighlightGlow(g, r1, this.A);

                pen = new Pen(this.p);
            }
            else
            {
                using(Brush brush1 = new LinearGradientBrush(bounds, this.e, this.g, LinearGradientMode.Vertical))
                    g.FillRectangle(brush1, bounds);

                pen = new Pen(this.o);
            }

            // Each BorderFlags bit draws one edge. Right and bottom edges sit at Right-1 and
            // Bottom-1 so they stay inside the bounds.
            if ((borderFlags & BorderFlags.Left) != 0)
            {
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 1);
            }

            if ((borderFlags & BorderFlags.Top) != 0)
            {
                g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right - 1, bounds.Top);
            }
            if ((borderFlags & BorderFlags.Bottom) != 0)
            {
                g.DrawLine(pen, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
            }
            if ((borderFlags & BorderFlags.Right) != 0)
            {
                g.DrawLine(pen, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
            }

            pen.Dispose();
            // Every path returns bounds unchanged, including the early return for a highlight that
            // is too short.
            return bounds;
        }

        /// <summary>
        /// Paints two elliptical glows clipped to bounds, each 22 pixels tall and half as wide
        /// again as bounds. The first is centred on the bottom edge, the second on the top edge.
        /// Example: bounds (0, 0, 100, 20) gives a bottom ellipse at (-25, 9, 150, 22).
        /// </summary>
        internal static void DrawHighlightGlow(Graphics graphics, Rectangle bounds, Color color)
        {
            Rectangle glowBounds = Rectangle.Empty;
            glowBounds = bounds;
            if (glowBounds.Width <= 0 || glowBounds.Height <= 0)
                return;

            Region oldClip = graphics.Clip;
            Region clip = new Region(bounds);
            // The clip keeps the oversized ellipses from drawing outside the header. The old clip
            // and smoothing mode are restored at the end.
            graphics.Clip = clip;

            SmoothingMode oldSM = graphics.SmoothingMode;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            glowBounds = new Rectangle(bounds.X - bounds.Width / 4,
                bounds.Top + bounds.Height - 11, bounds.Width + bounds.Width / 2, 22);

            if (glowBounds.Width <= 0 || glowBounds.Height <= 0)
                return;

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(glowBounds);

            // The bottom glow is filled twice from the same path, first with a fully opaque centre
            // and then with alpha 55. Both passes fade to alpha 8 at the edge, with the centre
            // point four pixels below the middle of the ellipse.
            PathGradientBrush brush = new PathGradientBrush(path);
            brush.CenterColor = color;
            brush.SurroundColors = new Color[] { Color.FromArgb(8, color) };
            brush.CenterPoint = new Point(glowBounds.X + glowBounds.Width / 2, glowBounds.Y + glowBounds.Height / 2 + 4);
            brush.SetSigmaBellShape(0.5f);
            graphics.FillPath(brush, path);

            brush.CenterColor = Color.FromArgb(55, color);
            graphics.FillPath(brush, path);
            path.Dispose();
            brush.Dispose();

            // The top glow is fainter: its centre has alpha 35 and it fades to fully transparent.
            glowBounds = new Rectangle(bounds.X - bounds.Width / 4,
                bounds.Top - 11, bounds.Width + bounds.Width / 2, 22);
            path = new GraphicsPath();
            path.AddEllipse(glowBounds);

            brush = new PathGradientBrush(path);
            brush.CenterColor = Color.FromArgb(35, color);
            brush.SurroundColors = new Color[] { Color.Transparent };
            brush.CenterPoint = new Point(glowBounds.X + glowBounds.Width / 2, glowBounds.Y + glowBounds.Height / 2 + 4);
            brush.SetSigmaBellShape(0.5f);
            graphics.FillPath(brush, path);

            brush.Dispose();
            graphics.Clip = oldClip;
            clip.Dispose();

            graphics.SmoothingMode = oldSM;
        }
    }
}
