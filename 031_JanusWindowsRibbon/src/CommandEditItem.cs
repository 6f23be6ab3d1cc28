/*
 * Lays out and paints a ribbon item that holds a text box instead of drawn text. The width pass
 * reserves room for a small-image margin, a 100-pixel box and 20 more pixels. The layout pass
 * places a full-height image strip at the left and centres the box vertically after it, then puts
 * the box on the owner's parent control. Paint only fills that strip and draws its right border,
 * reading the imageArea that ComputeLayout sets. The box is created on first use of TextBox, is
 * disposed with the item, and RemoveTextBox takes it off the parent again.
 */
using Janus.Windows.UI.CommandBars;

using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class CommandEditItem : LayoutItem
    {
        #region Fields

        /// <summary>
        /// Representa el cuadro de texto.
        /// </summary>
        private System.Windows.Forms.TextBox textBox;

        /// <summary>
        /// Where ComputeLayout puts the text box, in the same coordinates as the left and top it
        /// was given; AdjustTextBox copies it onto the box.
        /// </summary>
        private Rectangle boundsTextBox;

        /// <summary>
        /// Chosen at construction; it only changes imageWidth in CalculateFullItemWidth, since both
        /// branches give the same Width.
        /// </summary>
        private CommandSizeStyle SizeStyle;

        /// <summary>
        /// Set by CalculateFullItemWidth: the large image width plus 12 for the Large style,
        /// otherwise the owner's SmallItemHeight.
        /// </summary>
        internal int imageWidth;

        #endregion

        #region Constructors

        /// <summary>
        /// Construye un nuevo objeto de elemento de comando.
        /// </summary>
        /// <param name="command">Comando referenciado por el <see cref="LayoutItem"/>.</param>
        /// <param name="owner">Propietario del <see cref="CommandEditItem"/>.</param>
        /// <param name="sizeStyle">Estilo del tamaño.</param>
        public CommandEditItem(CommandBase command, ICommandHost owner, CommandSizeStyle sizeStyle)
            : base(command, owner, null)
        {
            // The base gets no owning layout item.
            this.SizeStyle = sizeStyle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Obtiene el texto de la caja de texto.
        /// </summary>
        public string TextBoxText
        {
            get
            {
                // Any command that is not a ButtonCommand gives an empty string, so its new text
                // box starts blank.
                if (this.Command is ButtonCommand )
                {
                    return (this.Command as ButtonCommand ).Text;
                }

                return "";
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
        /// Obtiene el control <see cref="System.Windows.Forms.TextBox"/> del comando.
        /// </summary>
        public System.Windows.Forms.TextBox TextBox
        {
            get
            {
                // Created once, on first access; the command's text is copied in only then, and
                // later reads return the same box.
                if (this.textBox == null)
                {
                    this.textBox = new System.Windows.Forms.TextBox();
                    this.textBox.BorderStyle = BorderStyle.FixedSingle;
                    // The 100 here matches the 100 used for the width in CalculateFullItemWidth
                    // and ComputeLayout.
                    this.textBox.Width = 100;
                    this.textBox.Text = this.TextBoxText;
                }

                return this.textBox;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Libera los recursos utilizados por el control.
        /// </summary>
        public override void Dispose()
        {
            // The text box is disposed only if some earlier access created it; a box that was
            // never created is not made just to be disposed.
            base.Dispose();
            if (this.textBox != null)
                this.textBox.Dispose();
        }

        /// <summary>
        /// Calcula el ancho total del elemento cuando son los elementos completos que se muestran.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // TextBox creates the box on demand, so this test always passes.
            if (this.TextBox != null)
            {
                // The base draws neither image nor text for this item; only the strip and the box
                // show.
                this.drawsImage = false;
                this.drawsText = false;
                int textBoxWidth = 100;

                int iImageAndMargin;
                // Example: with a 16-pixel small image, iImageAndMargin is 24, and Width is 24 +
                // 100 + 20 = 144 in either branch.
                iImageAndMargin = this.Owner.SmallImageSize.Width + 8;

                // small and large have the same behavior
                if (this.SizeStyle == CommandSizeStyle.Large)
                {
                    this.imageWidth = this.Owner.LargeImageSize.Width + 12;
                    this.Width = iImageAndMargin + textBoxWidth + 20;
                }
                else
                {
                    this.imageWidth = this.Owner.SmallItemHeight;
                    this.Width = iImageAndMargin + textBoxWidth + 20 ;
                }
            }

            // Called outside the test, so the base is always handed the current Width.
            base.AssignItemWidth(this.Width);
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            if (this.TextBox != null)
            {
                int iImageAndMargin;

                // calcula uns margen considenado una imagen
                iImageAndMargin = this.Owner.SmallImageSize.Width + 8;

                // The strip is iImageAndMargin wide and as tall as the item; Paint fills it and
                // draws its right border.
                this.imageArea = new Rectangle(left, top, iImageAndMargin, itemHeight);

                // The box starts 10 pixels past the strip; with a 16-pixel image and left 0, that
                // is x = 34.
                int right = left + iImageAndMargin + 10;
                // No text area, because the command text sits in the box instead of being drawn.
                this.textAreaBounds = Rectangle.Empty;

                // Integer division rounds the gap down, so an odd gap leaves the extra pixel below
                // the box; itemHeight 23 with a 20-pixel box gives top + 1.
                this.boundsTextBox = new Rectangle(right, top + (itemHeight - this.TextBox.Height) / 2,
                    100, this.TextBox.Height );

                this.areaBounds = new Rectangle(left, top, width, itemHeight);

                // Moves the box into place and adds it to the parent if it is not already there.
                this.AdjustTextBox();
            }
        }

        internal void RemoveTextBox()
        {
            // Reading TextBox here creates the box if it was never made; it is removed only when
            // it is a child of the owner's parent.
            if (this.Owner != null && this.Owner.ParentControl != null && this.Owner.ParentControl.Controls.Contains(this.TextBox))
            {
                this.Owner.ParentControl.Controls.Remove(this.TextBox);
            }
        }

        internal void AdjustTextBox()
        {
            // Bounds are set before the box is added, so it appears already in place.
            this.TextBox.Bounds = this.boundsTextBox;
            if (this.Owner != null && this.Owner.ParentControl != null && !this.Owner.ParentControl.Controls.Contains(this.TextBox))
            {
                    // Focus is given only when the box is first added, not on later layout passes.
                    this.Owner.ParentControl.Controls.Add(this.TextBox);
                    this.TextBox.Focus();
            }
        }

        /// <summary>
        /// Dibuja el <see cref="CommandEditItem"/>.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme,
            Font font, Color foreColor, Rectangle clipRect)
        {
                // Dibuja el rectángulo de imagen.            
                using (System.Drawing.Brush brush = new SolidBrush(colorScheme.q ))
                {
                    // Fills the image strip with the scheme's q colour.
                    g.FillRectangle(brush, this.imageArea);
                }
            
                // Dibuja el borde de imagen.
                Pen pen = new Pen(colorScheme.r);

                // A single vertical line on the strip's right edge; the pen is disposed right
                // after drawing.
                g.DrawLine(pen, this.imageArea.Right, this.imageArea.Y, this.imageArea.Right, this.imageArea.Bottom);
                pen.Dispose();
        }
        #endregion
    }
}
