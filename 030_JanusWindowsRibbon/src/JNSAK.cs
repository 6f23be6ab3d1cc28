/*
 * Lays out, positions and paints a ribbon item that hosts a WinForms control from a
 * ContainerControlCommand, with an optional image and text to the control's left.
 * CalculateFullItemWidth has to run before ComputeLayout and Paint, because it sets the mk and ml
 * flags and the textWidth field that those later steps read. ComputeLayout puts the image and text
 * rectangles at the item's left edge and the hosted control right-aligned in the given width,
 * adding the control to the parent's Controls if it is missing. MoveY then shifts all of these
 * together on the Y axis.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Represents a <see cref="ContainerControlCommand"/> instance in the Ribbon.
    /// </summary>
    internal class JNSAK : JNSI
    {
        /// <summary>
        /// False only when the command's style equals CommandStyle.Image. In that case the text is
        /// never measured, laid out or drawn.
        /// </summary>
        bool showText;
        /// <summary>
        /// Holds the measured text width plus one pixel, stored by CalculateFullItemWidth and read
        /// again by ComputeLayout to size the text rectangle. It is zero when no text is shown.
        /// </summary>
        private int textWidth;

        /// <summary>
        /// Creates a new instance of the <see cref="JNSAK"/>.
        /// </summary>
        /// <param name="command"></param>
        /// <param name="owner"></param>
        /// <param name="layoutItemOwner"></param>
        public JNSAK(ContainerControlCommand command, JNSC owner, JNSI layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
            showText = ((command as ButtonCommand).a() != CommandStyle.Image);
        }

        /// <summary>
        /// Gets the <see cref="ContainerControlCommand"/> the ribbon item holds.
        /// </summary>
        public ContainerControlCommand ContainerCommand
        {
            get { return mo as ContainerControlCommand; }
        }

        /// <summary>
        /// Gets the <see cref="ContainerControlCommand.Control"/> object owned by the ribbon item.
        /// </summary>
        public Control HostedControl
        {
            get
            {
                if (mo is ContainerControlCommand)
                {
                    return (mo as ContainerControlCommand).Control;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the ribbon item <see cref="CommandType"/>.
        /// </summary>
        public override CommandType CommandType
        {
            get { return CommandType.ContainerControl; }
        }

        /// <summary>
        /// Gets or sets whether the item text is visible.
        /// </summary>
        public bool ShowText
        {
            get { return showText; }
            set { showText = value; }
        }

        /// <summary>
        /// Calculates the with of the ribbon item once docked.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
        {
            if ((this as JNSI).a() != null)
            {
                // The result of JNSBH.a is stored in mk. When mk is true, this method reserves
                // room for a small image, and ComputeLayout and Paint place and draw that image.
                mk = JNSBH.a(mo as ButtonCommand, CommandSizeStyle.Small, (this as JNSI).a().GetImageList((this as JNSI).a()), (this as JNSI).a().GetLargeImageList((this as JNSI).a()));

                textRenderer.a(false);

                // Reset first so an earlier measurement does not carry over when the text is now
                // hidden or empty. ml records whether any text will be laid out and painted.
                this.textWidth = 0;
                if (this.ShowText && this.ContainerCommand.Text.Length > 0)
                {
                    this.textWidth = (int)textRenderer.a(g, this.ContainerCommand.Text, this.ContainerCommand.ForegroundStyle, font, 0, 0).Width + 1;
                    ml = true;
                }
                else
                    ml = false;

                int imageWidth = 0;
                if (mk)
                {
                    imageWidth = (this as JNSI).a().SmallImageSize.Width + 4;
                }

                int controlWidth = 0;
                // The control's width is reserved in design mode even when no control instance
                // exists. A gap is added after the text: 2 pixels when both image and text come
                // before the control, 4 when only text does, and none otherwise.
                if (this.HostedControl != null || (this as JNSI).a().IsInDesignMode)
                {
                    controlWidth = this.ContainerCommand.ControlWidth;
                    if (mk && ml)
                        controlWidth += 2;
                    else if (ml)
                        controlWidth += 4;
                }
                // Example: small image 16 wide, text measured at 39 (textWidth 40), ControlWidth
                // 100, with image and text both shown, gives 20 + 40 + 102 = 162. With text only
                // it gives 0 + 40 + 104 = 144.
                mj = imageWidth + this.textWidth + controlWidth;
            }

            // mm is copied from mj even when a() returns null, in which case mj keeps its earlier
            // value.
            mm = mj;
        }

        /// <summary>
        /// Computes the layout of the ribbon item once docked or resized.
        /// </summary>
        public override void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
        {
            if ((this as JNSI).a() != null)
            {
                int tmpLeft = left;
                int imageWidth;

                // The image sits 2 pixels in from the top-left corner. The text rectangle starts 2
                // pixels after the image ends and spans the full item height.
                if (mk)
                {
                    Size size = (this as JNSI).a().SmallImageSize;
                    imageWidth = size.Width;

                    ((JNSH)this).c = new Rectangle(left + 2, top + 2, imageWidth, (this as JNSI).a().SmallImageSize.Height);
                    ((JNSH)this).b = new Rectangle(left + imageWidth + 4, top, this.textWidth, itemHeight);
                    tmpLeft += imageWidth + 4 + this.textWidth;
                }
                else if (ml)
                {
                    ((JNSH)this).b = new Rectangle(left + 2, top, this.textWidth, itemHeight);
                    tmpLeft += this.textWidth + 4;
                }

                if (this.HostedControl != null && !this.HostedControl.IsDisposed)
                {
                    // The control is right-aligned: its left edge is width minus ControlWidth from
                    // the item's left, wherever the text happened to end.
                    tmpLeft = left + width - this.ContainerCommand.ControlWidth;

                    Rectangle controlBounds = new Rectangle(tmpLeft,
                        top + (itemHeight - this.HostedControl.Height) / 2,
                        this.ContainerCommand.ControlWidth,
                        this.HostedControl.Height);
                    // Integer halving drops an odd leftover pixel, so that pixel is added to Y.
                    // Example: top 10, itemHeight 22 and control height 21 give 10 + 1/2 = 10; the
                    // leftover is 1, so Y becomes 11.
                    if ((itemHeight - this.HostedControl.Height) % 2 != 0)
                        controlBounds.Y += 1;

                    // A visible control without focus is hidden while its bounds change, then
                    // shown according to the command's Visible. A control that holds focus stays
                    // visible throughout, so it keeps its focus.
                    if (!this.HostedControl.ContainsFocus && this.HostedControl.Visible)
                    {
                        this.HostedControl.Visible = false;
                    }
                    this.HostedControl.Bounds = controlBounds;
                    EnsureControlAdded(this.HostedControl);
                    this.HostedControl.Visible = this.ContainerCommand.Visible;
                }

                // me covers the whole slot passed in. MoveY and GetKeyTipLocation read it.
                me = new Rectangle(left, top, width, itemHeight);
            }
        }

        /// <summary>
        /// Adds the control to the parent's Controls only when the parent exists and does not
        /// already contain it. Nothing is added while the parent is a minimized Ribbon.
        /// </summary>
        private void EnsureControlAdded(Control control)
        {
            if ((this as JNSI).a() != null && (this as JNSI).a().ParentControl != null && !(this as JNSI).a().ParentControl.Controls.Contains(control))
            {
                if ((this as JNSI).a().ParentControl is Ribbon
                    && ((this as JNSI).a().ParentControl as Ribbon).Minimized)
                    return;

                (this as JNSI).a().ParentControl.Controls.Add(control);
            }
        }

        /// <summary>
        /// Moves the ribbon item on the Y axis.
        /// </summary>
        public override void MoveY(int y)
        {
            // A positive offset moves the item up. Example: moving me.Y from 50 to 30 gives an
            // offset of 20, so a text rectangle at Y 52 moves to 32.
            int offset = me.Y - y;
            me.Y = y;

            // Empty rectangles are skipped, because shifting one would give it a nonzero Y and it
            // would no longer report IsEmpty.
            if (!((JNSH)this).b.IsEmpty)
                ((JNSH)this).b.Y -= offset;

            if (!((JNSH)this).c.IsEmpty)
                ((JNSH)this).c.Y -= offset;

            // The hosted control moves by the same offset, so it stays level with the text and
            // image.
            if (this.HostedControl != null)
            {
                Rectangle bounds = this.HostedControl.Bounds;
                bounds.Y -= offset;
                this.HostedControl.Bounds = bounds;
            }
        }

        /// <summary>
        /// Draws the ribbon item.
        /// </summary>
        public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            this.ContainerCommand.a();

            // Text and image are drawn only if CalculateFullItemWidth turned them on. They are
            // drawn into the rectangles ComputeLayout set, and the text's enabled look comes from
            // a().IsEnabled.
            if (ml)
            {
                textRenderer.b(StringAlignment.Center);
                textRenderer.a(StringAlignment.Near);
                textRenderer.a(g, this.ContainerCommand.Text, ((JNSH)this).b, this.ContainerCommand.ForegroundStyle, font, foreColor, colorScheme.ei, (this as JNSI).a().IsEnabled);
            }

            if (mk)
                JNSBH.a(g, (ButtonCommand)this.ContainerCommand, (this as JNSI).a().GetLargeImageList((this as JNSI).a()), (this as JNSI).a().GetImageList((this as JNSI).a()),
                    ((JNSH)this).c, this.ContainerCommand.SizeStyle, false);
        }

        /// <summary>
        /// Returns the position of the key tip.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
        {
            int x = 0, y = 0;
            Rectangle bounds = ((JNSH)this).c;

            // The key tip is anchored on the image rectangle when one was laid out, then on the
            // hosted control's bounds, and otherwise on the whole item rectangle.
            if (bounds.IsEmpty)
            {
                if (this.HostedControl != null)
                    bounds = this.HostedControl.Bounds;
                else
                    bounds = me;
            }

            int tipTextWidth = 0;
            int rowPosition = mr;

            // mr values of 3 or more wrap into 0 to 2, while negative values fall through to the
            // default case. Example: mr 4 gives row 1.
            if (mr >= 3)
                rowPosition = mr % 3;

            tipTextWidth = (int)textRenderer.a(g, keyTip, font, 0, 0).Width;
            // The tip is centered horizontally. Example: bounds X 100, width 16 and a tip 8 wide
            // give x = 104.
            x = bounds.X + (bounds.Width - tipTextWidth) / 2;

            // Row 0 puts the tip 8 pixels above the anchor's top. Row 1 centers a box one pixel
            // taller than the font on the anchor. Any other row puts the tip 6 pixels above the
            // anchor's bottom.
            switch (rowPosition)
            {
                case 0:
                    y = bounds.Y - 8;
                    break;
                case 1:
                    y = bounds.Y + (bounds.Height - (font.Height + 1)) / 2;
                    break;
                default:
                    y = bounds.Bottom - 6;
                    break;
            }

            return new Point(x, y);
        }
    }
}
