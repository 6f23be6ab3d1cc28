/*
 * ButtonItem (030's JNSBL) is the ribbon layout item for a button command, in large style with the image above the
 * text or small style with the image beside it. Callers first run CalculateFullItemWidth, which
 * sets drawsImage from RibbonUtilities.ButtonCommandImageAvailable and drawsText from whether text is shown, and stores the
 * width in Width and the item width. ComputeLayout then fills imageArea with the image rectangle, textAreaBounds with
 * the text rectangle and areaBounds with the item bounds. Paint and GetKeyTipLocation read these results, so they depend on the two earlier
 * calls having run. ArrowWidth, UseBitmap and SmallItemSize are virtual and return fixed or base
 * values here.
 */
namespace Janus.Windows.Ribbon {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    internal class ButtonItem : LayoutItem {
        private CommandSizeStyle sizeStyle;
        private bool showText;
        /// <summary>
        /// True when the text has no newline after its first character; IndexOf &gt; 0 means a
        /// newline at index 0 also counts as none. In large style, true selects plain single-line
        /// measurement and false selects measurement through RibbonUtilities.countChars.
        /// </summary>
        internal bool forceParseNewLines;
        private bool combine;

        public ButtonItem(CommandBase command, ICommandHost owner, LayoutItem layoutItemOwner) : base(command, owner, layoutItemOwner) {
            ButtonCommand button = command as ButtonCommand;
            if (button == null) {
                this.sizeStyle = CommandSizeStyle.Small;
                return;
            }
            this.sizeStyle = button.GetSizeStyle();
            // Text is shown for every CommandStyle except Image.
            this.showText = !(button.Style == CommandStyle.Image);
            this.forceParseNewLines = !(button.Text.IndexOf("\n") > 0);
        }

        public ButtonCommand Button {
            get {
                return base.Command as ButtonCommand;
            }
        }

        public virtual bool UseBitmap {
            get {
                return false;
            }
        }

        public virtual Size SmallItemSize {
            get {
                return base.Owner.SmallImageSize;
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

        public override string Text {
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
        /// from 3 on: mr 3 and 6 give 0, mr 4 gives 1.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip) {
            int x = 0;
            int y = 0;
            if (this.SizeStyle == CommandSizeStyle.Large) {
                int w = (int) textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
                x = base.areaBounds.X + (base.areaBounds.Width - w) / 2;
                y = base.areaBounds.Bottom - 6;
            } else {
                int keyTipPosition = base.rowIndex;
                if (base.rowIndex >= 3) {
                    keyTipPosition = base.rowIndex % 3;
                }
                x = base.areaBounds.X + 11;
                switch (keyTipPosition) {
                    case 0:
                        y = base.areaBounds.Y - 8;
                        break;
                    case 1:
                        // Vertically centers one text line. For example, me.Y 10, Height 22 and
                        // font.Height 13 give y = 10 + (22 - 14) / 2 = 14.
                        y = base.areaBounds.Y + ((base.areaBounds.Height - (font.Height + 1)) / 2);
                        break;
                    default:
                        y = base.areaBounds.Bottom - 6;
                        break;
                }
            }
            return new Point(x, y);
        }

        /// <summary>
        /// Must run before ComputeLayout and Paint, because it sets mk, areaBounds and the width those
        /// methods rely on.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font) {
            if (base.Owner != null && this.Button != null) {
                base.drawsImage = RibbonUtilities.ButtonCommandImageAvailable(this.Button, this.SizeStyle, base.Owner.GetImageList(base.Command), base.Owner.GetLargeImageList(base.Command));
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    int textWidth = 0;
                    if (this.ShowText && (this.Button.Style != CommandStyle.Image) && (this.Text.Length > 0)) {
                        if (!this.forceParseNewLines) {
                            // Multi-line text is measured through RibbonUtilities.countChars with room for
                            // ArrowWidth, plus 4 px of padding.
                            textWidth = RibbonUtilities.countChars(g, textRenderer, this.Text, this.Button.ForegroundStyle, font, 0, this.ArrowWidth) + 4;
                            if (this.ArrowWidth > 0) {
                                Font tempFont = this.Button.ForegroundStyle.GetFont(font);
                                // When an arrow exists and the measured text reaches into the last
                                // 4 px of the width, the arrow's width is added. The
                                // ForegroundStyle.a call is paired with ForegroundStyle.b
                                // afterwards.
                                RectangleF stringRectangle = RibbonUtilities.MeasureStringCharRanges(g, this.Button.Text, new Rectangle(0, 0, textWidth, font.Height * 2), tempFont);
                                if (stringRectangle.Right > (textWidth - 4)) {
                                    textWidth += this.ArrowWidth;
                                }
                                this.Button.ForegroundStyle.ResetFont();
                            }
                        }
                        else {
                            SizeF sizeWithoutWrapping = textRenderer.MeasureText(g, this.Button.Text, this.Button.ForegroundStyle, font, 0, 0);
                            textWidth = (int) sizeWithoutWrapping.Width;
                            textWidth++;
                        }
                        base.drawsText = true;
                    }
                    else {
                        base.drawsText = false;
                    }
                    // The large item width is the larger of image width + 10 and text width. For
                    // example, a 32 px image gives 42, and text measuring 50 widens it to 50.
                    int itemWidth = base.Owner.LargeImageSize.Width + 10;
                    if (textWidth > itemWidth) {
                        itemWidth = textWidth;
                    }
                    base.Width = itemWidth;
                }
                else {
                    // Sets the same renderer state that Paint restores with a(false) after drawing
                    // text, so measurement matches painting.
                    textRenderer.WordWrap = false;
                    int textSize = 0;
                    if (this.ShowText && (this.Text.Length > 0)) {
                        textSize = (int) textRenderer.MeasureText(g, this.Text, this.Button.ForegroundStyle, font, 0, 0).Width;
                        base.drawsText = true;
                        // 4 px of padding is added only when there is neither an image nor an
                        // arrow; an arrow instead trims 2 px.
                        if (!base.drawsImage && (this.ArrowWidth == 0)) {
                            textSize += 4;
                        }
                        else if (this.ArrowWidth > 0) {
                            textSize -= 2;
                        }
                    }
                    else {
                        base.drawsText = false;
                    }
                    int imageSize = 0;
                    if (base.drawsImage) {
                        imageSize = this.SmallItemSize.Width + 6;
                    }
                    // Width is image slot + text + arrow, with a floor of one image slot. For
                    // example, a 16 px image and 40 px of text give 22 + 40 = 62; no image and no
                    // text give 0, raised to 22.
                    base.Width = (imageSize + textSize) + this.ArrowWidth;
                    if (base.Width < (this.SmallItemSize.Width + 6)) {
                        base.Width = this.SmallItemSize.Width + 6;
                    }
                }
                // textAreaBounds is kept equal to the computed width.
                base.AssignItemWidth(base.Width);
            }
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight) {
            if (base.Owner != null && this.Button != null) {
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    // The large image is centered horizontally, 4 px below the top, so the text,
                    // which starts at top + image height + 4, begins at the image's bottom edge.
                    if (base.drawsImage) {
                        int x = left + ((width - base.Owner.LargeImageSize.Width) / 2);
                        base.imageArea = new Rectangle(x, top + 4, base.Owner.LargeImageSize.Width, base.Owner.LargeImageSize.Height);
                    }
                    else {
                        base.imageArea = Rectangle.Empty;
                    }
                    if (base.drawsText) {
                        int textTop = (top + base.Owner.LargeImageSize.Height) + 4;
                        base.textAreaBounds = new Rectangle(left, textTop, width, (itemHeight + top) - textTop);
                        if (base.textAreaBounds.Bottom > (top + itemHeight)) {
                            base.textAreaBounds = new Rectangle(left, top + base.Owner.LargeImageSize.Height, width, itemHeight - base.Owner.LargeImageSize.Height);
                        }
                    }
                    else {
                        base.textAreaBounds = Rectangle.Empty;
                    }
                }
                else if (base.drawsImage) {
                    Size smallImageSize = this.SmallItemSize;
                    int imageWidth = smallImageSize.Width;
                    int imageHeight = this.SmallItemSize.Height;
                    if (!base.drawsText) {
                        // The small image is vertically centered and inset 3 px without text or 2
                        // px with text.
                        base.imageArea = new Rectangle(left + 3, top + ((itemHeight - imageHeight) / 2), imageWidth, imageHeight);
                    }
                    else {
                        base.imageArea = new Rectangle(left + 2, top + ((itemHeight - imageHeight) / 2), imageWidth, imageHeight);
                    }
                    // Text starts 4 px after the image and leaves room for the arrow. For example,
                    // left 0, width 62 and a 16 px image give text at x 20 with width 42.
                    base.textAreaBounds = new Rectangle((left + imageWidth) + 4, top, (width - imageWidth) - 4 - this.ArrowWidth, itemHeight);
                }
                else {
                    base.textAreaBounds = new Rectangle(left + 2, top, width - 4, itemHeight);
                }
                base.areaBounds = new Rectangle(left, top, width, itemHeight);
            }
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect) {
            // Returns without drawing when the item is not attached to a command and its owner.
            if ((this.Button == null) || (base.Owner == null)) {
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
            if (base.Command.IsEnabled || base.Active) {
                if (hot || check || pushed) {
                    base.DrawButtonBackground(g, base.areaBounds, colorScheme, this.SizeStyle, hot, check, pushed);
                }
            }
            if (base.drawsText) {
                Rectangle textRect = base.textAreaBounds;
                // Large text uses different alignment from small text and is moved 2 px down;
                // a(false) afterwards restores the state used for measuring.
                if (this.SizeStyle == CommandSizeStyle.Large) {
                    textRenderer.WordWrap = true;
                    textRenderer.LineAlignment = StringAlignment.Near;
                    textRenderer.Alignment = StringAlignment.Center;
                    textRect.Y += 2;
                }
                else {
                    textRenderer.LineAlignment = StringAlignment.Center;
                    textRenderer.Alignment = StringAlignment.Near;
                }
                textRenderer.DrawText(g, this.Text, textRect, this.Button.ForegroundStyle, font, foreColor, colorScheme.ei, base.Command.IsEnabled);
                textRenderer.WordWrap = false;
            }
            // The image is drawn last, after the background and text, into the rectangle imageArea chosen
            // by ComputeLayout.
            if (base.drawsImage) {
                RibbonUtilities.CommandButtonDrawImage(g, this.Button, base.Owner.GetLargeImageList(base.Command), base.Owner.GetImageList(base.Command), base.imageArea, this.SizeStyle, this.UseBitmap, colorScheme);
            }
        }
    }
}
