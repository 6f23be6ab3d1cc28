/*
 * JNSBL is the ribbon layout item for a button command, in large style with the image above the
 * text or small style with the image beside it. Callers first run CalculateFullItemWidth, which
 * sets mk from JNSBH.a and ml from whether text is shown, and stores the width in mj and mm.
 * ComputeLayout then fills c with the image rectangle, b with the text rectangle and me with the
 * item bounds. Paint and GetKeyTipLocation read these results, so they depend on the two earlier
 * calls having run. ArrowWidth, UseBitmap and SmallItemSize are virtual and return fixed or base
 * values here.
 */
namespace Janus.Windows.Ribbon {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class JNSBL : JNSI {
        private CommandSizeStyle sizeStyle;
        private bool showText;
        /// <summary>
        /// True when the text has no newline after its first character; IndexOf &gt; 0 means a
        /// newline at index 0 also counts as none. In large style, true selects plain single-line
        /// measurement and false selects measurement through JNSBH.a.
        /// </summary>
        internal bool forceParseNewLines;
        private bool combine;

        public JNSBL(ButtonCommand command, JNSC owner, JNSI layoutItemOwner) : base(command, owner, layoutItemOwner) {
            this.sizeStyle = command.GetSizeStyle();
            // Text is shown for every CommandStyle except Image.
            this.showText = !(command.CommandStyle == CommandStyle.Image);
            this.forceParseNewLines = !(command.Text.IndexOf("\n") > 0);
        }

        public ButtonCommand Button {
            get {
                return base.mo as ButtonCommand;
            }
        }

        public virtual bool UseBitmap {
            get {
                return false;
            }
        }

        public virtual Size SmallItemSize {
            get {
                return base.mb.SmallImageSize;
            }
        }

        public virtual bool ShowText {
            get {
                return this.showText;
            }
            set {
                this.showText = value;
            }
        }

        public bool Combine {
            get {
                return this.combine;
            }
            set {
                // Invalidates only on a real change, so setting the same value causes no repaint.
                if (this.combine != value) {
                    this.combine = value;
                    this.Invalidate();
                }
            }
        }

        public override CommandType CommandType {
            get {
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    return CommandType.LargeButton;
                }
                return CommandType.SmallButton;
            }
        }

        public virtual CommandSizeStyle SizeStyle {
            get {
                return this.sizeStyle;
            }
            set {
                this.sizeStyle = value;
            }
        }

        public virtual string Text {
            get {
                return this.Button.Text;
            }
        }

        public virtual int ArrowWidth {
            get {
                return 0;
            }
        }

        /// <summary>
        /// Large style centers the key tip horizontally in me and places it 6 px above the bottom.
        /// Small style puts it 11 px from me.X and picks a row from mr, which is reduced modulo 3
        /// when above 3: mr 4 gives 1, mr 6 gives 0, and mr 3 stays 3 and falls to the default
        /// bottom row.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip) {
            int x = 0;
            int y = 0;
            if (this.SizeStyle == CommandSizeStyle.Large) {
                int w = (int) textRenderer.a(g, keyTip, font, 0, 0).Width;
                x = base.me.X + (base.me.Width - w) / 2;
                y = base.me.Bottom - 6;
            } else {
                int keyTipPosition = base.mr;
                if (base.mr > 3) {
                    keyTipPosition = base.mr % 3;
                }
                x = base.me.X + 11;
                switch (keyTipPosition) {
                    case 0:
                        y = base.me.Y - 8;
                        break;
                    case 1:
                        // Vertically centers one text line. For example, me.Y 10, Height 22 and
                        // font.Height 13 give y = 10 + (22 - 14) / 2 = 14.
                        y = base.me.Y + ((base.me.Height - (font.Height + 1)) / 2);
                        break;
                    default:
                        y = base.me.Bottom - 6;
                        break;
                }
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Must run before ComputeLayout and Paint, because it sets mk, ml and the width those
        /// methods rely on.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font) {
            if (base.mo != null) {
                base.mk = JNSBH.a(this.Button, this.SizeStyle, base.mo.GetImageList(base.mb), base.mo.GetLargeImageList(base.mb));
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    int textWidth = 0;
                    if (this.ShowText && (this.Button.CommandStyle != CommandStyle.Image) && (this.Text.Length > 0)) {
                        if (!this.forceParseNewLines) {
                            // Multi-line text is measured through JNSBH.a with room for
                            // ArrowWidth, plus 4 px of padding.
                            textWidth = JNSBH.a(g, textRenderer, this.Text, this.Button.ForegroundStyle, font, 0, this.ArrowWidth) + 4;
                            if (this.ArrowWidth > 0) {
                                Font tempFont = this.Button.ForegroundStyle.a(font);
                                // When an arrow exists and the measured text reaches into the last
                                // 4 px of the width, the arrow's width is added. The
                                // ForegroundStyle.a call is paired with ForegroundStyle.b
                                // afterwards.
                                RectangleF stringRectangle = JNSBH.a(g, this.Button.Text, new Rectangle(0, 0, textWidth, font.Height * 2), tempFont);
                                if (stringRectangle.Right > (textWidth - 4)) {
                                    textWidth += this.ArrowWidth;
                                }
                                this.Button.ForegroundStyle.b();
                            }
                        }
                        else {
                            SizeF sizeWithoutWrapping = textRenderer.a(g, this.Button.Text, this.Button.ForegroundStyle, font, 0, 0);
                            textWidth = (int) sizeWithoutWrapping.Width;
                            textWidth++;
                        }
                        base.ml = true;
                    }
                    else {
                        base.ml = false;
                    }
                    // The large item width is the larger of image width + 10 and text width. For
                    // example, a 32 px image gives 42, and text measuring 50 widens it to 50.
                    int itemWidth = base.mo.LargeImageSize.Width + 10;
                    if (textWidth > itemWidth) {
                        itemWidth = textWidth;
                    }
                    base.mj = itemWidth;
                }
                else {
                    // Sets the same renderer state that Paint restores with a(false) after drawing
                    // text, so measurement matches painting.
                    textRenderer.a(false);
                    int textSize = 0;
                    if (this.ShowText && (this.Text.Length > 0)) {
                        textSize = (int) textRenderer.a(g, this.Text, this.Button.ForegroundStyle, font, 0, 0).Width;
                        base.ml = true;
                        // 4 px of padding is added only when there is neither an image nor an
                        // arrow; an arrow instead trims 2 px.
                        if (!base.mk && (this.ArrowWidth == 0)) {
                            textSize += 4;
                        }
                        else if (this.ArrowWidth > 0) {
                            textSize -= 2;
                        }
                    }
                    else {
                        base.ml = false;
                    }
                    int imageSize = 0;
                    if (base.mk) {
                        imageSize = this.SmallItemSize.Width + 6;
                    }
                    // Width is image slot + text + arrow, with a floor of one image slot. For
                    // example, a 16 px image and 40 px of text give 22 + 40 = 62; no image and no
                    // text give 0, raised to 22.
                    base.mj = (imageSize + textSize) + this.ArrowWidth;
                    if (base.mj < (this.SmallItemSize.Width + 6)) {
                        base.mj = this.SmallItemSize.Width + 6;
                    }
                }
                // mm is kept equal to the computed width.
                base.mm = base.mj;
            }
        }

        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight) {
            if (base.mo != null) {
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    // The large image is centered horizontally, 4 px below the top, so the text,
                    // which starts at top + image height + 4, begins at the image's bottom edge.
                    if (base.mk) {
                        int x = left + ((width - base.mo.LargeImageSize.Width) / 2);
                        base.c = new Rectangle(x, top + 4, base.mo.LargeImageSize.Width, base.mo.LargeImageSize.Height);
                    }
                    else {
                        base.c = Rectangle.Empty;
                    }
                    if (base.ml) {
                        int textTop = (top + base.mo.LargeImageSize.Height) + 4;
                        base.b = new Rectangle(left, textTop, width, (itemHeight + top) - textTop);
                        if (base.b.Bottom > (top + itemHeight)) {
                            base.b = new Rectangle(left, top + base.mo.LargeImageSize.Height, width, itemHeight - base.mo.LargeImageSize.Height);
                        }
                    }
                    else {
                        base.b = Rectangle.Empty;
                    }
                }
                else if (base.mk) {
                    Size smallImageSize = this.SmallItemSize;
                    int imageWidth = smallImageSize.Width;
                    int imageHeight = this.SmallItemSize.Height;
                    if (!base.ml) {
                        // The small image is vertically centered and inset 3 px without text or 2
                        // px with text.
                        base.c = new Rectangle(left + 3, top + ((itemHeight - imageHeight) / 2), imageWidth, imageHeight);
                    }
                    else {
                        base.c = new Rectangle(left + 2, top + ((itemHeight - imageHeight) / 2), imageWidth, imageHeight);
                    }
                    // Text starts 4 px after the image and leaves room for the arrow. For example,
                    // left 0, width 62 and a 16 px image give text at x 20 with width 42.
                    base.b = new Rectangle((left + imageWidth) + 4, top, (width - imageWidth) - 4 - this.ArrowWidth, itemHeight);
                }
                else {
                    base.b = new Rectangle(left + 2, top, width - 4, itemHeight);
                }
                base.me = new Rectangle(left, top, width, itemHeight);
            }
        }

        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRect) {
            // Returns without drawing when the item is not attached to a command and its owner.
            if (((this.Button == null) || (base.mo == null)) || (base.mb == null)) {
                return;
            }
            // Active counts as hot, so an active button is highlighted like a hovered one.
            bool hot = (base.Hot || base.Active) ? true : false;
            bool pushed = base.Pushed;
            bool check = this.Button.Checked ? true : false;
            // A combined button is always drawn as checked, never as hot or pushed.
            if (this.Combine) {
                pushed = false;
                check = true;
                hot = false;
            }
            // The background is drawn only for an enabled or active item that is hot, checked or
            // pushed; an idle button shows only its text and image.
            if (base.mo.IsEnabled || base.Active) {
                if (hot || check || pushed) {
                    base.DrawButtonBackground(g, colorScheme, this.SizeStyle, hot, check, pushed);
                }
            }
            if (base.ml) {
                Rectangle textRect = base.b;
                // Large text uses different alignment from small text and is moved 2 px down;
                // a(false) afterwards restores the state used for measuring.
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    textRenderer.a(true);
                    textRenderer.b(StringAlignment.Near);
                    textRenderer.a(StringAlignment.Center);
                    textRect.Y += 2;
                }
                else {
                    textRenderer.b(StringAlignment.Center);
                    textRenderer.a(StringAlignment.Near);
                }
                textRenderer.a(g, this.Text, textRect, this.Button.ForegroundStyle, font, foreColor, colorScheme.ei, base.mo.IsEnabled);
                textRenderer.a(false);
            }
            // The image is drawn last, after the background and text, into the rectangle c chosen
            // by ComputeLayout.
            if (base.mk) {
                JNSBH.a(g, this.Button, base.mo.GetLargeImageList(base.mb), base.mo.GetImageList(base.mb), base.c, this.SizeStyle, this.UseBitmap);
            }
        }
    }
}
