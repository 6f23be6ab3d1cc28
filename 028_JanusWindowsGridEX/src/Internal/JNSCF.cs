/*
 * Draws themed visuals onto a System.Drawing.Graphics through JNSCP calls and reports with a bool
 * whether anything was drawn. Every drawing method follows the same sequence. It gets a handle
 * from JNSCP.a using a fixed looked-up name and gives up with false (or Rectangle.Empty) when that
 * handle is zero. Otherwise it takes the Graphics HDC, converts the Rectangle with JNSCP.bh.a,
 * picks a part and state number from its boolean flags and passes them to JNSCP. It then releases
 * the HDC and hands the handle back to JNSCP.a by ref. Several single-letter overloads only
 * compute a state and forward to the partId/stateId overload, the text-drawing overloads share
 * GetDrawTextFlags, and the parameterless a() is a separate check combining an OS feature test
 * with JNSCP results.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System;
    using System.Drawing;
    /// <exclude />
    internal class JNSCF
    {
        /// <summary>
        /// Returns true only when the OS reports the themes feature and IsThemeActive agrees; any
        /// exception from the feature query, the permission assert or the JNSCP calls becomes false
        /// instead of propagating.
        /// </summary>
        public static bool a()
        {
            try
            {
                if (!((System.Windows.Forms.FeatureSupport) System.Windows.Forms.OSFeature.Feature).IsPresent(System.Windows.Forms.OSFeature.Themes))
                {
                    return false;
                }
                // The UnmanagedCode assert is made before IsThemeActive runs and stays in effect
                // until this method returns.
                System.Security.Permissions.SecurityPermission permission = new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode);
                permission.Assert();
                return JNSCF.IsThemeActive();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Tests bit 1 of the JNSCP.bxi result first; because &amp;&amp; short-circuits, JNSCP.b()
        /// is only called when that bit is set. For example a result of 3 goes on to JNSCP.b(),
        /// while 2 returns false at once.
        /// </summary>
        private static bool IsThemeActive()
        {
            int properties = JNSCP.bxi();
            bool controlsThemed = (properties & 1) != 0;
            return (controlsThemed && JNSCP.b());
        }

        /// <summary>
        /// Builds a flag word by adding to a base of 262144: 32 when mnemonics are off, 1 for
        /// Center or 2 for Far in textAlign, and 4 for Empty or Center or 8 for Far in
        /// textAlignLast; any other alignment value adds nothing. Example: Center, Far and
        /// useMnemonic false give 262144 + 32 + 1 + 8 = 262185.
        /// </summary>
        private static int GetDrawTextFlags(TextAlignment textAlign, TextAlignment textAlignLast, bool useMnemonic, bool reserved)
        {
            int flags = 262144;
            if (!useMnemonic)
            {
                flags += 32;
            }
            switch (textAlign)
            {
                case TextAlignment.Center:
                    flags++;
                    break;

                case TextAlignment.Far:
                    flags += 2;
                    break;
            }
            switch (textAlignLast)
            {
                // Empty is grouped with Center here, so a textAlignLast of Empty adds the same 4.
                case TextAlignment.Empty:
                case TextAlignment.Center:
                    flags += 4;
                    break;

                case TextAlignment.Far:
                    flags += 8;
                    break;
            }
            return flags;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, Font font, string text, bool enabled, bool selected, TextAlignment textAlign, TextAlignment textAlignLast, bool useMnemonic)
        {
            // Draws part 1 in the state chosen from selected and enabled, then, when text is
            // non-empty, draws the text into the same bounds with the given font.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            System.IntPtr fontHandle;
            System.IntPtr oldFont;
            int flags;
            // A zero handle from JNSCP.a means the method returns false without taking the HDC or
            // drawing anything.
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            // Selected wins over enabled: selected gives 3, enabled but not selected gives 2, and
            // neither gives 1.
            state = 1;
            if (selected)
            {
                state = 3;
            }
            else if (enabled)
            {
                state = 2;
            }
            JNSCP.a(theme, hdc, 1, state, bounds, bounds);
            // Null and empty text both skip the font work, so no HFONT is created for them.
            if ((text != null) && (text.Length > 0))
            {
                // Font.ToHfont creates a new GDI handle owned by the caller. The handle JNSCP.b
                // returns here is handed back to it with the same hdc before fontHandle itself is
                // passed to JNSCP.b.
                fontHandle = font.ToHfont();
                oldFont = JNSCP.b(hdc, fontHandle);
                flags = JNSCF.GetDrawTextFlags(textAlign, textAlignLast, useMnemonic, false);
                JNSCP.a(theme, hdc, 1, state, text, text.Length, flags, 0, bounds);
                JNSCP.b(hdc, oldFont);
                JNSCP.b(fontHandle);
            }
            // The HDC is released before the Graphics can be used again, and the handle goes back
            // to JNSCP.a by ref only after all drawing with it is done.
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, Font font, string text, bool enabled, bool selected, TextAlignment textAlign, TextAlignment textAlignLast, bool useMnemonic, SortOrder sortOrder, System.Windows.Forms.ImageList imgList, int imgIndex)
        {
            // Paints a cell in layers: a GDI+ gradient fill, hand-drawn edge lines when disabled,
            // then through the HDC a JNSCP.b call, an optional image and the text placed in
            // contentBounds. The numbers 3822, 3805 and 3806 are passed to JNSCP.a with a ref int
            // whose value is then read with ColorTranslator.FromOle.
            System.IntPtr theme;
            JNSCP.bh bounds;
            int state;
            int colorRef;
            System.Drawing.Color baseColor;
            System.Drawing.Color lineColor;
            System.Drawing.Color gradientColor;
            System.Drawing.Brush brush;
            System.Drawing.Pen pen;
            int shadowColorRef;
            System.IntPtr hdc;
            JNSCP.bh contentBounds;
            System.Drawing.Image image;
            System.Drawing.Region clipRegion;
            System.Drawing.Region oldClip;
            System.IntPtr fontHandle;
            System.IntPtr oldFont;
            int flags;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            bounds = JNSCP.bh.a(rectangle);
            // Same rule as the plain overload: selected 3, else enabled 2, else 1.
            state = 1;
            if (selected)
            {
                state = 3;
            }
            else if (enabled)
            {
                state = 2;
            }
            colorRef = 0;
            colorRef = JNSCP.a(theme, 15);
            baseColor = JNSBB.a(System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.Control, 0.25f);
            baseColor = System.Drawing.ColorTranslator.FromOle(colorRef);
            JNSCP.a(theme, 1, state, 3822, ref colorRef);
            lineColor = System.Drawing.ColorTranslator.FromOle(colorRef);
            JNSBB.a(System.Drawing.Color.White, baseColor, 0.85f);
            gradientColor = JNSBB.a(System.Drawing.SystemColors.ControlDark, baseColor, 0.3f);
            gradientColor = baseColor;
            // A brush angle of 90 runs the gradient from the top to the bottom of rectangle, from
            // ControlLightLight to gradientColor. The fill is done before GetHdc because GDI+
            // drawing on this Graphics fails while its HDC is held.
            brush = new System.Drawing.Drawing2D.LinearGradientBrush(rectangle, System.Drawing.SystemColors.ControlLightLight, gradientColor, 90);
            graphics.FillRectangle(brush, rectangle);
            brush.Dispose();
            // Only a disabled cell gets the hand-drawn edges. bounds.c and bounds.d grow by one
            // first, and those enlarged bounds are later passed to JNSCP.b and copied into
            // contentBounds.
            if (!enabled)
            {
                bounds.c++;
                bounds.d++;
                JNSCP.a(theme, 1, state, 3805, ref colorRef);
                lineColor = System.Drawing.ColorTranslator.FromOle(colorRef);
                // Two lines at alpha 100, then two inner lines at alpha 50, are drawn in the 3805
                // color along the bpu and b edges of bounds.
                pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(100, lineColor));
                graphics.DrawLine(pen, bounds.bpu, bounds.d - 2, bounds.bpu, bounds.b + 1);
                graphics.DrawLine(pen, bounds.bpu, bounds.b + 1, bounds.c - 1, bounds.b + 1);
                pen.Dispose();
                pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(50, lineColor));
                graphics.DrawLine(pen, bounds.bpu + 1, bounds.d - 2, bounds.bpu + 1, bounds.b + 1);
                graphics.DrawLine(pen, bounds.bpu + 1, bounds.b + 2, bounds.c - 1, bounds.b + 2);
                pen.Dispose();
                // colorRef is filled from 3806 here but read only later for the alpha-50 inner
                // lines, while shadowColorRef from 3822 gives the alpha-150 lines along the d and
                // c edges.
                JNSCP.a(theme, 1, state, 3806, ref colorRef);
                shadowColorRef = 0;
                JNSCP.a(theme, 1, state, 3822, ref shadowColorRef);
                lineColor = System.Drawing.ColorTranslator.FromOle(shadowColorRef);
                pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(150, lineColor));
                graphics.DrawLine(pen, bounds.bpu, bounds.d - 2, bounds.c - 2, bounds.d - 2);
                graphics.DrawLine(pen, bounds.c - 2, bounds.b + 1, bounds.c - 2, bounds.d - 2);
                pen.Dispose();
                lineColor = System.Drawing.ColorTranslator.FromOle(colorRef);
                pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(50, lineColor));
                graphics.DrawLine(pen, bounds.bpu + 2, bounds.d - 3, bounds.c - 3, bounds.d - 3);
                graphics.DrawLine(pen, bounds.c - 3, bounds.b + 2, bounds.c - 3, bounds.d - 3);
                pen.Dispose();
            }
            // GDI+ drawing is finished for now, so the HDC is taken. contentBounds starts as a
            // copy of bounds and is passed with it to JNSCP.b.
            hdc = graphics.GetHdc();
            contentBounds = bounds;
            JNSCP.b(theme, hdc, 1, state, bounds, contentBounds);
            // A null list or an imgIndex of -1 means no image, and the text keeps the full content
            // width.
            if ((imgList != null) && (imgIndex != -1))
            {
                image = null;
                // An index the ImageList cannot resolve throws from the indexer; the empty catch
                // leaves image null, so the cell is drawn without it.
                try
                {
                    image = imgList.Images[imgIndex];
                }
                catch
                {
                }
                if (image != null)
                {
                    // The HDC is released before DrawImage because GDI+ calls on this Graphics
                    // fail while it is held; it is taken again afterwards for the text.
                    graphics.ReleaseHdc(hdc);
                    // The clip is the content area, built here with bpu and b as origin and c -
                    // bpu and d - b as size, so an image larger than the cell is cut off. The
                    // previous clip is restored after drawing.
                    clipRegion = new System.Drawing.Region(new System.Drawing.Rectangle(contentBounds.bpu, contentBounds.b, contentBounds.c - contentBounds.bpu, contentBounds.d - contentBounds.b));
                    oldClip = graphics.Clip;
                    graphics.Clip = clipRegion;
                    // The image is centred vertically: with b = 0, d = 19 and 16-pixel images, the
                    // top is 0 + (19 + 1 - 16) / 2 = 2.
                    graphics.DrawImage(image, contentBounds.bpu, contentBounds.b + ((contentBounds.d - contentBounds.b) + 1 - imgList.ImageSize.Height) / 2, imgList.ImageSize.Width, imgList.ImageSize.Height);
                    graphics.Clip = oldClip;
                    clipRegion.Dispose();
                    clipRegion = null;
                    // Moving bpu right by the image width plus a 2-pixel gap keeps the text from
                    // overlapping the image.
                    contentBounds.bpu += imgList.ImageSize.Width + 2;
                    rectangle.Width -= imgList.ImageSize.Width + 2;
                    hdc = graphics.GetHdc();
                }
            }
            if ((text != null) && (text.Length > 0))
            {
                // Pulls the right edge in by 2 pixels before the text is drawn.
                contentBounds.c -= 2;
                fontHandle = font.ToHfont();
                oldFont = JNSCP.b(hdc, fontHandle);
                flags = JNSCF.GetDrawTextFlags(textAlign, textAlignLast, useMnemonic, false);
                JNSCP.a(theme, hdc, 1, state, text, text.Length, flags, 0, contentBounds);
                JNSCP.b(hdc, oldFont);
                JNSCP.b(fontHandle);
            }
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        public static Rectangle a(System.Drawing.Graphics graphics, Rectangle rectangle)
        {
            // Returns a Rectangle built from contentBounds after it and bounds are passed to
            // JNSCP.b with part 3 and state 1. It returns Rectangle.Empty when JNSCP.a gives a
            // zero handle.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            JNSCP.bh contentBounds;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return Rectangle.Empty;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            state = 1;
            contentBounds = bounds;
            JNSCP.b(theme, hdc, 3, state, bounds, contentBounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            // Width and height add 1 to the edge differences: contentBounds with bpu 2, b 3, c 50
            // and d 20 becomes Rectangle(2, 3, 49, 18).
            return new Rectangle(contentBounds.bpu, contentBounds.b, contentBounds.c - contentBounds.bpu + 1, contentBounds.d - contentBounds.b + 1);
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, Font font, string text, bool enabled, TextAlignment textAlign, TextAlignment textAlignLast, bool useMnemonic, System.Windows.Forms.ImageList imgList, int imgIndex)
        {
            // Draws part 12 when enabled and part 8 when disabled, always with state 1. It then
            // draws an optional list image and the text inside contentBounds, which starts 4
            // pixels right of the left edge.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            JNSCP.bh contentBounds;
            int state;
            int part;
            System.IntPtr fontHandle;
            System.IntPtr oldFont;
            int flags;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            state = 1;
            if (enabled)
            {
                part = 12;
            }
            else
            {
                part = 8;
            }
            JNSCP.a(theme, hdc, part, state, bounds, bounds);
            contentBounds = bounds;
            contentBounds.bpu += 4;
            if ((imgList != null) && (imgIndex != -1))
            {
                // The image is passed to JNSCP.a through the ImageList's native handle. The text
                // is moved right by the image width plus 2 only when that call returns zero.
                if (JNSCP.a(theme, hdc, part, state, contentBounds, imgList.Handle, imgIndex) == System.IntPtr.Zero)
                {
                    contentBounds.bpu += imgList.ImageSize.Width + 2;
                }
            }
            if ((text != null) && (text.Length > 0))
            {
                contentBounds.c -= 2;
                fontHandle = font.ToHfont();
                oldFont = JNSCP.b(hdc, fontHandle);
                flags = JNSCF.GetDrawTextFlags(textAlign, textAlignLast, useMnemonic, false);
                JNSCP.a(theme, hdc, part, state, text, text.Length, flags, 0, contentBounds);
                JNSCP.b(hdc, oldFont);
                JNSCP.b(fontHandle);
            }
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, bool enabled, bool selected, bool isGrouped, bool isColumnSeparator)
        {
            // Forwards unchanged to b, which also wraps the work in a try block.
            return JNSCF.b(graphics, rectangle, enabled, selected, isGrouped, isColumnSeparator);
        }

        /// <exclude />
        public static bool b(System.Drawing.Graphics graphics, Rectangle rectangle, bool enabled, bool selected, bool isGrouped, bool isColumnSeparator)
        {
            // State numbers come in three bands of three: grouped gives 9 to 11, column separator
            // 5 to 7 and plain 1 to 3, each ordered neither flag, enabled, selected. isGrouped is
            // checked first, so it wins when both are set. Example: isGrouped false,
            // isColumnSeparator true, selected false and enabled true give 6. Any exception
            // returns false.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            try
            {
                theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
                if (theme == System.IntPtr.Zero)
                {
                    return false;
                }
                hdc = graphics.GetHdc();
                bounds = JNSCP.bh.a(rectangle);
                if (isGrouped)
                {
                    if (selected)
                    {
                        state = 11;
                    }
                    else if (enabled)
                    {
                        state = 10;
                    }
                    else
                    {
                        state = 9;
                    }
                }
                else if (isColumnSeparator)
                {
                    if (selected)
                    {
                        state = 7;
                    }
                    else if (enabled)
                    {
                        state = 6;
                    }
                    else
                    {
                        state = 5;
                    }
                }
                else if (selected)
                {
                    state = 3;
                }
                else if (enabled)
                {
                    state = 2;
                }
                else
                {
                    state = 1;
                }
                // Part 3 is used for every band; only the state changes.
                JNSCP.a(theme, hdc, 3, state, bounds, bounds);
                graphics.ReleaseHdc(hdc);
                JNSCP.a(ref theme);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, int partId, int stateId)
        {
            // General form used by most of the state-mapping overloads below: draws the caller's
            // part and state with no text. It returns false only when JNSCP.a gives a zero handle.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            JNSCP.a(theme, hdc, partId, stateId, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, bool hot, bool selected, bool enabled)
        {
            // Disabled wins over everything: not enabled gives 4, then selected 3, then hot 2,
            // else 1, all drawn as part 1.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            state = 1;
            if (!enabled)
            {
                state = 4;
            }
            else if (selected)
            {
                state = 3;
            }
            else if (hot)
            {
                state = 2;
            }
            JNSCP.a(theme, hdc, 1, state, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, bool flat)
        {
            // Part 2, with state 2 when flat and 1 otherwise.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            if (flat)
            {
                state = 2;
            }
            else
            {
                state = 1;
            }
            JNSCP.a(theme, hdc, 2, state, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool a(System.Drawing.Graphics graphics, Rectangle rectangle, bool flat, bool enabled)
        {
            // Maps flat the same way as the overload above, to state 2 or 1 on part 2.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            if (flat)
            {
                state = 2;
            }
            else
            {
                state = 1;
            }
            JNSCP.a(theme, hdc, 2, state, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool b(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Checks hot first, then enabled, then selected. An enabled item that is not hot
            // therefore gets 3 whether or not it is selected. Only an item that is neither hot nor
            // enabled can reach 2, and 1 remains when all three are false. Draws part 1.
            int state;
            state = 1;
            if (hot)
            {
                state = 4;
            }
            else if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            return JNSCF.a(graphics, rectangle, 1, state);
        }

        /// <exclude />
        public static bool c(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same precedence as the previous overload with states shifted by 4, giving 5 to 8 on
            // part 1; for example, enabled and not hot gives 7.
            int state;
            state = 5;
            if (hot)
            {
                state = 8;
            }
            else if (enabled)
            {
                state = 7;
            }
            else if (selected)
            {
                state = 6;
            }
            return JNSCF.a(graphics, rectangle, 1, state);
        }

        /// <exclude />
        public static bool b(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled)
        {
            // enabled gives 3 before selected is looked at, then selected gives 2, else 1.
            int state;
            if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            else
            {
                state = 1;
            }
            bool drawn;
            // Part 9 is drawn over part 3 with the same state, only if the first draw succeeded;
            // the result is that of the second draw.
            drawn = JNSCF.a(graphics, rectangle, 3, state);
            if (!drawn)
            {
                return false;
            }
            return JNSCF.a(graphics, rectangle, 9, state);
        }

        /// <exclude />
        public static bool d(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same hot, enabled, selected precedence giving 1 to 4, drawn as part 6.
            int state;
            state = 1;
            if (hot)
            {
                state = 4;
            }
            else if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            return JNSCF.a(graphics, rectangle, 6, state);
        }

        /// <exclude />
        public static bool e(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same hot, enabled, selected precedence giving 1 to 4, drawn as part 7.
            int state;
            state = 1;
            if (hot)
            {
                state = 4;
            }
            else if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            return JNSCF.a(graphics, rectangle, 7, state);
        }

        /// <exclude />
        public static bool f(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same precedence with states offset by 8, giving 9 to 12 on part 1.
            int state;
            state = 9;
            if (hot)
            {
                state = 12;
            }
            else if (enabled)
            {
                state = 11;
            }
            else if (selected)
            {
                state = 10;
            }
            return JNSCF.a(graphics, rectangle, 1, state);
        }

        /// <exclude />
        public static bool g(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same precedence with states offset by 12, giving 13 to 16 on part 1.
            int state;
            state = 13;
            if (hot)
            {
                state = 16;
            }
            else if (enabled)
            {
                state = 15;
            }
            else if (selected)
            {
                state = 14;
            }
            return JNSCF.a(graphics, rectangle, 1, state);
        }

        /// <exclude />
        public static bool c(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled)
        {
            // Same state rule as the two-flag b, but draws part 2 and then part 8, again returning
            // false if the first draw fails.
            int state;
            if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            else
            {
                state = 1;
            }
            bool drawn;
            drawn = JNSCF.a(graphics, rectangle, 2, state);
            if (!drawn)
            {
                return false;
            }
            return JNSCF.a(graphics, rectangle, 8, state);
        }

        /// <exclude />
        public static bool h(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same hot, enabled, selected precedence giving 1 to 4, drawn as part 4.
            int state;
            state = 1;
            if (hot)
            {
                state = 4;
            }
            else if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            return JNSCF.a(graphics, rectangle, 4, state);
        }

        /// <exclude />
        public static bool i(System.Drawing.Graphics graphics, Rectangle rectangle, bool selected, bool enabled, bool hot)
        {
            // Same hot, enabled, selected precedence giving 1 to 4, drawn as part 5.
            int state;
            state = 1;
            if (hot)
            {
                state = 4;
            }
            else if (enabled)
            {
                state = 3;
            }
            else if (selected)
            {
                state = 2;
            }
            return JNSCF.a(graphics, rectangle, 5, state);
        }

        /// <exclude />
        public static bool j(System.Drawing.Graphics graphics, Rectangle rectangle, bool hot, bool selected, bool enabled)
        {
            // Same disabled, selected, hot precedence as the three-flag a overload, giving 4, 3, 2
            // or 1 on part 1.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            state = 1;
            if (!enabled)
            {
                state = 4;
            }
            else if (selected)
            {
                state = 3;
            }
            else if (hot)
            {
                state = 2;
            }
            JNSCP.a(theme, hdc, 1, state, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }

        /// <exclude />
        public static bool k(System.Drawing.Graphics graphics, Rectangle rectangle, bool hot, bool selected, bool enabled)
        {
            // Same mapping as j, but drawn as part 2.
            System.IntPtr theme;
            System.IntPtr hdc;
            JNSCP.bh bounds;
            int state;
            theme = JNSCP.a(System.IntPtr.Zero, global::b.a("ÿÿáÿ"));
            if (theme == System.IntPtr.Zero)
            {
                return false;
            }
            hdc = graphics.GetHdc();
            bounds = JNSCP.bh.a(rectangle);
            state = 1;
            if (!enabled)
            {
                state = 4;
            }
            else if (selected)
            {
                state = 3;
            }
            else if (hot)
            {
                state = 2;
            }
            JNSCP.a(theme, hdc, 2, state, bounds, bounds);
            graphics.ReleaseHdc(hdc);
            JNSCP.a(ref theme);
            return true;
        }
    }
}
