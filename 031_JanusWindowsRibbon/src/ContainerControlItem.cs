/*
 * Sizes, places and paints a ribbon item that hosts the Windows Forms control of a
 * ContainerControlCommand, with an optional small image and caption to its left.
 * CalculateFullItemWidth decides drawsImage and drawsText and adds up the image, text and control
 * widths. ComputeLayout lays out image and text from the left edge and right-aligns the control,
 * adding it to the owner's parent control unless that parent is a minimized Ribbon. Paint brings
 * the control to the front and draws the caption and image. MoveY shifts every rectangle and the
 * control's bounds together, and GetKeyTipLocation puts the key tip over the image or the control
 * according to KeyTipAttempt.
 */
using Janus.Windows.UI.CommandBars;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class ContainerControlItem : LayoutItem
    {
        #region Fields

        /// <summary>
        /// Indica si se muestra o no la imagen.
        /// </summary>
        private bool showImage;
        /// <summary>
        /// Caption width from CalculateFullItemWidth, 0 when no caption is drawn; ComputeLayout
        /// reuses it to place the image and text areas.
        /// </summary>
        private int textWidth;
        #endregion

        #region Constructors

        /// <summary>
        /// Construye un nuevo objeto de elemento de comando.
        /// </summary>
        /// <param name="command">Comando referenciado por el <see cref="ContainerControlItem"/>.</param>
        /// <param name="owner">Propietario del <see cref="ContainerControlItem"/>.</param>
        /// <param name="layoutItemOwner">Elemento propietario.</param>
        public ContainerControlItem(ContainerControlCommand command, ICommandHost owner, LayoutItem layoutItemOwner)
            : base(command, owner, layoutItemOwner)
        {
            // True for every style except Image; CalculateFullItemWidth reads it to decide whether
            // the caption is measured and drawn.
            this.showImage = !(command.Style == CommandStyle.Image);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtiene el command del elemento.
        /// </summary>
        public ContainerControlCommand Command
        {
            get
            {
                // Null when the base command is of any other type.
                return base.Command as ContainerControlCommand;
            }
        }

        /// <summary>
        /// Obtiene el control del elemento.
        /// </summary>
        public Control Control
        {
            get
            {
                // Control is null whenever Command is, and every layout method skips its work
                // then.
                if (this.Command is ContainerControlCommand)
                {
                    return ((ContainerControlCommand)this.Command).Control;
                }

                return null;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.ContainerControl;
            }
        }

        /// <summary>
        /// Obtiene o establece si se muestra o no la imagen.
        /// </summary>
        internal bool ShowImage
        {
            get
            {
                return this.showImage;
            }
            set
            {
                this.showImage = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Calcula el ancho total del commando cuando son los elementos completos que se muestran.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            if (this.Control != null)
            {

                // Decided here and reused by ComputeLayout and Paint; the command is checked for
                // an available small image.
                this.drawsImage = RibbonUtilities.ButtonCommandImageAvailable(this.Command as ButtonCommand,CommandSizeStyle.Small, this.Owner.GetImageList(this.Command), this.Owner.GetLargeImageList(this.Command));
                // The caption is measured on a single line.
                textRenderer.WordWrap = false;
                this.textWidth = 0;
                if (this.ShowImage && this.Command.Text.Length > 0)
                {
                    // One pixel is added to the measured caption width.
                    this.textWidth = (int)textRenderer.MeasureText(g, this.Command.Text, this.Command.ForegroundStyle, font, 0, 0).Width + 1;
                    this.drawsText = true;
                }
                else
                {
                    this.drawsText = false;
                }

                // su a la imagen
                int imageWidth = 0;
                if (this.drawsImage)
                {
                    // The image is followed by a 4-pixel gap.
                    imageWidth = this.Owner.SmallImageSize.Width + 4;
                }

                int textBoxWidth = 0;
                // The control width gets 2 more pixels when both image and caption show, and 4
                // when only the caption shows. Example: a 16-pixel image, a 40-pixel caption and
                // ControlWidth 100 give Width = 20 + 40 + 102 = 162.
                if (this.Command != null || this.Owner.IsInDesignMode)
                {
                    textBoxWidth = this.Command.ControlWidth;
                    if (this.drawsImage && this.drawsText)
                        textBoxWidth += 2;// for next column
                    else if (this.drawsText)
                        textBoxWidth += 4;//number of pixels for no image and text
                }
                this.Width = imageWidth + this.textWidth + textBoxWidth;
            }

            // Runs even when Control is null, so the base always gets a width.
            base.AssignItemWidth(this.Width);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (this.Control != null)
            {
                int right = left;
                int iWidth;
                // With an image, the text area follows it after a 4-pixel gap whether or not a
                // caption is drawn; textWidth is 0 when there is no caption, so the text area is
                // empty.
                if (this.drawsImage)
                {
                    Size sz = this.Owner.SmallImageSize;
                    iWidth = sz.Width;
                    
                    // si se muestra
                    this.imageArea = new Rectangle(left + 2, top + 2, iWidth, this.Owner.SmallImageSize.Height);

                    this.textAreaBounds = new Rectangle(left + iWidth + 4, top, this.textWidth, itemHeight);
                    right += iWidth + 4 + this.textWidth;
                }
                else if (this.drawsText)
                {
                    this.textAreaBounds = new Rectangle(left + 2, top, this.textWidth, itemHeight);
                    right += this.textWidth + 4;
                }

                // right is set again here, so the control does not depend on the image and caption
                // branches: it is right-aligned at left + width - ControlWidth.
                if (this.Control != null && !this.Control.IsDisposed)
                {
                    right = left + width - this.Command.ControlWidth;
                    Rectangle boundsTextBox = new Rectangle(right, top + (itemHeight - this.Control.Height) / 2, this.Command.ControlWidth, this.Control.Height);
                    
                    // Control arriba pq sino no comboboxs se muestran bien
                    if ((itemHeight - this.Control.Height) % 2 != 0)
                    {
                        boundsTextBox.Y = boundsTextBox.Y + 1;
                    }

                    // A visible control without focus is hidden while it moves, then shown again
                    // according to the command's Visible. A control that holds the focus stays
                    // visible during the move.
                    if (!this.Control.ContainsFocus && this.Control.Visible)
                    {
                        this.Control.Visible = false;
                    }
                     this.Control.Bounds = boundsTextBox;
                    this.AdjustControl(this.Control);
                    this.Control.Visible = this.Command.Visible;
                }
                // The whole item area is recorded last; MoveY and GetKeyTipLocation read it.
                this.areaBounds = new Rectangle(left, top, width, itemHeight);
            }
        }

        /// <summary>
        /// Adjust the control position on its parent control.
        /// </summary>
        /// <param name="control">Control a ajustar</param>
        private void AdjustControl(System.Windows.Forms.Control control)
        {
            if (this.Owner != null && this.Owner.ParentControl != null && !this.Owner.ParentControl.Controls.Contains(control))
            {
                // When the parent is a minimized Ribbon, the control is not added; a control that
                // is already a child stays there.
                if (this.Owner.ParentControl is Ribbon && ((Ribbon)this.Owner.ParentControl).Minimized)
                    return;// Do not add
                this.Owner.ParentControl.Controls.Add(control);
            }
        }

        public override void MoveY(int y)
        {
            // offsetY is old minus new, so subtracting it moves every part by the same amount.
            // Moving areaBounds.Y from 10 to 30 gives offsetY = -20, and each Y grows by 20.
            int offsetY = this.areaBounds.Y - y;

            this.areaBounds.Y = y;

            // Empty rectangles are skipped so that unset areas stay empty.
            if (!this.textAreaBounds.IsEmpty)
            {
                this.textAreaBounds.Y -= offsetY;
            }

            if (!this.imageArea.IsEmpty)
            {
                this.imageArea.Y -= offsetY;
            }

            // The control is moved directly, keeping its own height and X.
            if (this.Control != null)
            {
                Rectangle ctrlBounds = this.Control.Bounds;
                ctrlBounds.Y -= offsetY;
                this.Control.Bounds = ctrlBounds;
            }
        }

        /// <summary>
        /// Dibuja el <see cref="ContainerControlItem"/>.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme,
            Font font, Color foreColor, Rectangle clipRectangle)
        {
            // Raises the control above the parent's other children on every paint.
            this.Control.BringToFront();

            if (this.drawsText)
            {
                textRenderer.LineAlignment = StringAlignment.Center;
                textRenderer.Alignment = StringAlignment.Near;
                textRenderer.DrawText(g, this.Command.Text, this.textAreaBounds, this.Command.ForegroundStyle, font, 
                    foreColor, colorScheme.en, this.Command.IsEnabled);
            }

            if (this.drawsImage)
            {
                RibbonUtilities.CommandButtonDrawImage(g, (ButtonCommand)this.Command, this.Owner.GetLargeImageList(this.Command), this.Owner.GetImageList(this.Command), this.imageArea, this.Command.SizeStyle, false, colorScheme);
            }
        }

        // Where the key tip goes on the item: 0 above it, 1 in its middle, otherwise below it
        // (counted modulo 3 from 3 on).
        internal int KeyTipAttempt { get; set; }

        /// <summary>
        /// The key tip is anchored on the image area; without one it uses the control's bounds, and
        /// failing that the whole item.
        /// </summary>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {
            int x = 0;
            int y = 0;
            Rectangle r = this.imageArea;
            if (r.IsEmpty)
            {
                if (this.Control != null)
                {
                    r = this.Control.Bounds;
                }
                else
                {
                    r = this.areaBounds;
                }
            }

            int iAttempt = this.KeyTipAttempt;

            // Example: KeyTipAttempt 4 gives 1, the middle, and 5 gives 2, below.
            if (this.KeyTipAttempt >= 3)
            {
                iAttempt = this.KeyTipAttempt % 3;
            }

            // one letter keytip
            if (keyTip.Length == 1)
            {
                // A one-letter tip is measured as an empty string, so x centres on its measured
                // width; longer tips centre on their own width.
                keyTip = "";
            }

            //keytip width
            int modKeyTip = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;

            // x is the same
            x = r.X + (r.Width - modKeyTip) / 2;


            // Top is 8 pixels above the anchor, middle centres a line of font.Height + 1, and
            // bottom is 6 pixels above the anchor's bottom edge.
            switch (iAttempt)
            {
                case 0:

                    // set to top
                    y = r.Y - 8;

                    break;
                case 1:

                    // set to middle
                    y = r.Y + (r.Height - (font.Height + 1)) / 2;

                    break;
                default:

                    // set to bottom
                    y = r.Bottom - 6;
                    break;
            }

            // return the location
            return new Point(x, y);
        }
        #endregion
    }
}
