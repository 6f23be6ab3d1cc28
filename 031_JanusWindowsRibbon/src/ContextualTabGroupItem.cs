/*
 * Sizes, lays out and paints the title-bar header of a ribbon contextual tab group: its caption,
 * an optional icon, and the coloured band and gradient that mark the group. CalculateFullItemWidth
 * measures the caption, in bold under Office2010, plus room for the icon. ComputeLayout works out
 * drawsImage again and places the icon and a text area below a 5-pixel band. Paint draws the icon,
 * caption and band. It uses glowing text under composition on a form in Office2007, a separate
 * renderer under composition otherwise, and the given renderer when there is no composition. Two
 * PaintContextual overloads draw the band: one from a RibbonColors scheme, with side lines and
 * white highlights, and one from a plain shadow colour, with a grey top gradient.
 */
using Janus.Windows.UI.CommandBars;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class ContextualTabGroupItem : LayoutItem
    {
        #region Fields

        /// <summary>
        /// Representa el rectángulo para el texto del comando.
        /// </summary>
        internal Rectangle textBounds;

        // The span of the group's tabs in the title bar (tabsSpan), and whether its left edge shows
        // (leftEdgeShown), which the title bar sets and the tab row draws the group's edge lines from.
        internal Rectangle tabsSpan;
        internal bool leftEdgeShown;

        /// <summary>
        /// The tab this header stands for; the base item gets no command, so text, colours and
        /// images all come from here.
        /// </summary>
        private RibbonContextualTab contextualTab;

        /// <summary>
        /// Indica si la fila está o no marcada.
        /// </summary>
        internal bool Checked = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Construye un nuevo objeto de elemento de comando.
        /// </summary>
        /// <param name="tab">Comando referenciado.</param>
        /// <param name="owner">Propietario del <see cref="ContextualTabGroupItem"/>.</param>
        public ContextualTabGroupItem(RibbonContextualTab tab,ICommandHost owner)
            : base(null, owner,null)
        {
            // Ribbon is taken from the owner; Paint reads its Minimized and IsCompositionEnabled.
            this.contextualTab = tab;
            this.Ribbon = owner.Ribbon;
        }

        #endregion

        #region Propiedades
      
        /// <summary>
        /// Obtiene la pestaña contextual.
        /// </summary>
        public RibbonContextualTab ContextualTab
        {
            get
            {
                return this.contextualTab;
            }
        }
        public override AccessibleStates AccessibleState
        {
            get
            {
                return AccessibleStates.None;
            }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Calcula el ancho total de la parte relacionada con la pestaña de ficha contextual del elemento cuando son los elementos completos que se muestran.
        /// </summary>
        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRender, Font font)
        {
            Font textFont = font;
            bool setbold = false;
            // Under Office2010 a non-bold font is swapped for a bold copy, as Paint also does.
            // Only that copy is disposed at the end, never the caller's font.
            if (this.VisualStyle == VisualStyle.Office2010 && !textFont.Bold)
            {
                
                textFont = new Font(font, FontStyle.Bold);
                setbold = true;
            }
            this.drawsImage = RibbonUtilities.PreviewAvailable(this.ContextualTab.Icon, this.ContextualTab.Image,Owner.GetImageList (this.Command),this.ContextualTab.ImageIndex,this.ContextualTab.ImageKey);
            // Width is the caption width plus 1, plus the small image width and 4 when there is an
            // icon, plus 6. A 60-pixel caption with a 16-pixel icon gives 61 + 20 + 6 = 87.
            this.Width = (int)textRender.MeasureText(g,this.ContextualTab.Text, this.ContextualTab.ForegroundStyle, textFont, 0, 0).Width + 1;
            if (this.drawsImage)
            {
                this.Width += Owner.SmallImageSize.Width + 4;
            }
            //añadimos de manera provisional unos pixeles
            this.Width += 6;
            this.AssignItemWidth(Width);
            if (setbold==true)
            {
                textFont.Dispose();
            }
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            this.areaBounds = new Rectangle(left, top, width, itemHeight);

            int iconWidth = 0;
            // drawsImage is worked out again here, so the layout follows the tab's current images
            // even if they changed after the width pass.
            this.drawsImage = RibbonUtilities.PreviewAvailable(this.ContextualTab.Icon, this.ContextualTab.Image, Owner.GetImageList(this.Command), this.ContextualTab.ImageIndex, this.ContextualTab.ImageKey);

            if (this.drawsImage)
            {
                // The icon sits 4 pixels in and is centred in the height below the 5-pixel band.
                // itemHeight 25 with a 16-pixel icon gives top + (25 - 5 - 16) / 2 + 5 = top + 7.
                this.imageArea = new Rectangle(left + 4, top + (itemHeight - 5 - Owner.SmallImageSize.Height) / 2 + 5, Owner.SmallImageSize.Width, Owner.SmallImageSize.Height);
                iconWidth += Owner.SmallImageSize.Width + 4;
            }
            else
            {
                // An empty image area keeps no room for an icon.
                this.imageArea = Rectangle.Empty;
            }

            // The text takes the rest of the width after the icon, starting under the band; Paint
            // centres the caption in it.
            this.textBounds = new Rectangle(left + iconWidth, top + 5, this.areaBounds.Width - iconWidth, itemHeight - 5);
        }

        /// <summary>
        /// Dibuja el <see cref="ContextualTabGroupItem"/>.
        /// </summary>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            Font textFont = font;
            bool setbold = false;
            if (this.VisualStyle == VisualStyle.Office2010 && !textFont.Bold)
            {

                setbold = true;
                textFont = new Font(font, FontStyle.Bold);
            }
            textRenderer.Alignment = StringAlignment.Center;
            // The icon is drawn first only when the ribbon is not minimized; in the minimized case
            // it is drawn after the text and band.
            if (this.drawsImage && !this.Ribbon.Minimized)
            {
                RibbonUtilities.DrawButtonImage(g, (this.ContextualTab.Icon), this.ContextualTab.Image, this.ContextualTab.ImageIndex, this.ContextualTab.ImageKey, Owner.GetImageList(this.Command), this.imageArea,this.ContextualTab.IsRibbonVisible(), false, colorScheme);
            }
                // Composition, form and maximized state come from the topmost parent ribbon when
                // the tab comes from a merged ribbon.
                Ribbon ActTab = this.ContextualTab.Ribbon;
                if (this.ContextualTab.IsFromMergedRibbon())
                {
                    ActTab = this.ContextualTab.GetTopMostParentRibbon();
                }
                // In this branch the style is Office2007, so the band uses the shadow-colour
                // overload with the scheme's aB; the glow uses a size of 10 and the form's
                // maximized state.
                if (ActTab != null && ActTab.IsCompositionEnabled && ActTab.IsOnForm() && this.VisualStyle == VisualStyle.Office2007)
                {
                    RibbonUtilities.DrawTextGlow(g, this.ContextualTab.Text, textFont, this.textBounds, 10, ActTab.IsFormMaximized());
                    if (this.VisualStyle == VisualStyle.Office2007)
                        PaintContextual(g, this.areaBounds, this.ContextualTab.BackColor, colorScheme.aB);
                    else
                        PaintContextual(g, this.areaBounds, this.ContextualTab.BackColor, colorScheme);
                }
                else
                {
                    // Office2007 uses the shadow-colour overload with dH, and other styles use the
                    // scheme overload.
                    if (this.VisualStyle == VisualStyle.Office2007)
                        PaintContextual(g, this.areaBounds, this.ContextualTab.BackColor, colorScheme.dH);
                    else
                        PaintContextual(g, this.areaBounds, this.ContextualTab.BackColor, colorScheme);
                    // Under composition the caption is drawn by a new renderer built with false
                    // and set to ellipsis trimming; otherwise the given renderer is set to
                    // ellipsis trimming and used.
                    if (this.Ribbon.IsCompositionEnabled)
                    {
                        RibbonTextRenderer traslucent_holoPen_VistaGlass_Softkey_Mask = new RibbonTextRenderer(false);
                        traslucent_holoPen_VistaGlass_Softkey_Mask.Trimming = StringTrimming.EllipsisCharacter;
                        traslucent_holoPen_VistaGlass_Softkey_Mask.DrawText(g, this.ContextualTab.Text, this.textBounds, textFont, foreColor);
                    }
                    else
                    {
                        textRenderer.Trimming = StringTrimming.EllipsisCharacter;
                        textRenderer.DrawText(g, this.ContextualTab.Text, textBounds, textFont, foreColor);
                    }
                }
                if (this.drawsImage && this.Ribbon.Minimized)
                {
                    //la ribbon está minimizada o la ficha contextual no se muestra
                    // (minimized: the icon is drawn over the band, not under it)
                    Image im = this.ContextualTab.Image;
                    // An Icon takes the place of Image and is turned into a new bitmap; only that
                    // bitmap is disposed after drawing, never the tab's own Image.
                    if (this.ContextualTab.Icon != null)
                        im = this.ContextualTab.Icon.ToBitmap();


                    RibbonUtilities.DrawButtonImage(g,null, im, this.ContextualTab.ImageIndex, this.ContextualTab.ImageKey , Owner.GetImageList(this.Command), this.imageArea,this.ContextualTab.IsRibbonVisible(), false, colorScheme);
                    if (im != this.ContextualTab.Image)
                        im.Dispose();

                }
                // Only the bold copy made above is disposed.
                if(setbold==true)
                    textFont.Dispose();
            
        }

        // How far the header's band reaches below the header: nothing, since the tab row paints the
        // band over the contextual tabs themselves (RibbonTabStrip.PaintContextualTabGroups).
        private const int BandOffset = 0;

        /// <summary>
        /// Scheme overload. Under composition the colour's alpha is set to 254. It draws a 4-pixel
        /// solid strip one pixel below the top, then a fading fill under it, then gradient side
        /// lines with white lines just outside them.
        /// </summary>
        private void PaintContextual(Graphics g, Rectangle visibleBounds, Color themeColor, RibbonColors colorScheme)
        {
            if (this.Ribbon.IsCompositionEnabled)
                themeColor = Color.FromArgb(254, themeColor);
            // The solid strip is 4 pixels high and as wide as the header.
            Rectangle colorTabArea = new Rectangle(visibleBounds.X, visibleBounds.Y + 1, visibleBounds.Width, 4);
            using (System.Drawing.Brush brush = new SolidBrush(themeColor))
            {
                g.FillRectangle(brush, colorTabArea);
            }
            // The fill is inset 1 pixel on each side and starts below the strip, with a height of
            // Height - 10 since BandOffset is 0. A 25-pixel header gives 15; at 10 pixels or less
            // only the strip is drawn before the method returns.
            Rectangle fillRectangle = new Rectangle(visibleBounds.X +1, visibleBounds.Y +1 + 4,
                visibleBounds.Width - 2, visibleBounds.Height - 5 + BandOffset - 5);
            if (fillRectangle.Width <= 0 || fillRectangle.Height <= 0) return;
            {
                // The fill colour is the theme colour mixed with white by BlendColors at 0.75.
                Color colorTab = RibbonUtilities.BlendColors(themeColor, Color.White, 0.75F);
                // Alpha runs from 170 at the top to 5 at the bottom of the fill.
                using (LinearGradientBrush linearBrush = new LinearGradientBrush(fillRectangle,
                    System.Drawing.Color.FromArgb(170, colorTab),
                    System.Drawing.Color.FromArgb(5, colorTab),
                    LinearGradientMode.Vertical))
                {
                    // The factor reaches only 0.36 at the middle but 0.9 at 80%, so most of the
                    // fade happens in the lower half.
                    Blend blend = new Blend(5);
                    blend.Positions = new float[] { 0f, 0.5F, 0.51F, 0.8f, 1f };
                    blend.Factors = new float[] { 0f, 0.33F, 0.36F, 0.9f, 1f };
                    linearBrush.Blend = blend;
                    g.FillRectangle(linearBrush, fillRectangle);
                    linearBrush.Dispose();
                    //BORDES LATERALES
                    fillRectangle = new Rectangle(visibleBounds.X , visibleBounds.Y ,
                visibleBounds.Width , visibleBounds.Height + BandOffset);
                    // The side lines run from the full theme colour at the top to alpha 20 at the
                    // bottom, across the whole header height.
                    using (LinearGradientBrush linearBrush2 = new LinearGradientBrush(fillRectangle,
                        themeColor,
                        System.Drawing.Color.FromArgb(20, themeColor),
                        LinearGradientMode.Vertical))
                    {
                        blend = new Blend(5);
                        blend.Positions = new float[] { 0f, 0.5F, 0.51F, 0.8f, 1f };
                        blend.Factors = new float[] { 0f, 0.15F, 0.2f, 0.8f, 1f };
                        linearBrush2.Blend = blend;
                        using (Pen pen = new Pen(linearBrush2))
                        {
                                // Coloured lines sit at the left edge and at Right - 1, from one
                                // pixel below the top to one above the bottom.
                                g.DrawLine(pen, fillRectangle.X, visibleBounds.Y + 1, fillRectangle.X, visibleBounds.Bottom - 1);
                                g.DrawLine(pen, fillRectangle.Right - 1, visibleBounds.Y + 1, fillRectangle.Right - 1, visibleBounds.Bottom - 1);
                            pen.Dispose();
                        }
                        linearBrush2.Dispose();

                        // White lines go one pixel outside each coloured line, fading from alpha
                        // 200 to 10.
                        Brush whitener = new LinearGradientBrush(fillRectangle,
                    Color.FromArgb(200, Color.White),
                    Color.FromArgb(10, Color.White),
                    LinearGradientMode.Vertical);
                        Pen whitenerPen = new Pen(whitener);
                            g.DrawLine(whitenerPen, fillRectangle.X - 1, visibleBounds.Y + 1, fillRectangle.X - 1, visibleBounds.Bottom - 1);
                            g.DrawLine(whitenerPen, fillRectangle.Right, visibleBounds.Y + 1, fillRectangle.Right, visibleBounds.Bottom - 1);
                        whitenerPen.Dispose();
                        whitener.Dispose();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Shadow-colour overload. It returns at once for an empty rectangle. Otherwise it fills a
        /// top-to-bottom gradient from transparent to a grey of the theme colour at alpha 192. It
        /// then draws a bottom line that is strongest in the middle, where SetSigmaBellShape(0.5)
        /// puts the full colour, and two side borders that fade in from transparent to the shadow
        /// colour at alpha 127.
        /// </summary>
        private void PaintContextual(Graphics g, Rectangle visibleBounds, Color themeColor, Color shadowColor)
        {
            if (visibleBounds.Width <= 0 || visibleBounds.Height <= 0)
                return;
            LinearGradientBrush topGrad = new LinearGradientBrush(visibleBounds, Color.Transparent, Color.FromArgb(192, RibbonUtilities.GetGrayColor(themeColor, 1f)), LinearGradientMode.Vertical);
            Blend blend = new Blend();
            // The factor is still 0.3 at three quarters of the height, so the grey mostly shows in
            // the bottom quarter.
            blend.Positions = new float[] { 0f, 0.25F, 0.75F, 1f };
            blend.Factors = new float[] { 0f, 0.1F, 0.3F, 1f };
            topGrad.Blend = blend;
            g.FillRectangle(topGrad, visibleBounds);
            topGrad.Dispose();
 
            // The brush rectangle for the bottom line is one pixel wider on each side than the
            // header.
            LinearGradientBrush bottomGrad = new LinearGradientBrush(Rectangle.Inflate(visibleBounds, 1, 0),
               Color.FromArgb(62, themeColor),
               Color.FromArgb(255, themeColor),
               LinearGradientMode.Horizontal);
            bottomGrad.SetSigmaBellShape(0.5F);
            Pen pen = new Pen(bottomGrad);
            g.DrawLine(pen,
                visibleBounds.X, visibleBounds.Bottom - 1, visibleBounds.Right - 1, visibleBounds.Bottom - 1);
            pen.Dispose();
            bottomGrad.Dispose();
 
            //borders
            LinearGradientBrush borderGrad = new LinearGradientBrush(visibleBounds, Color.Transparent, Color.FromArgb(127, shadowColor), LinearGradientMode.Vertical);
            pen = new Pen(borderGrad);
            // The borders run the full height at X and at Right - 1.
            g.DrawLine(pen, visibleBounds.X, visibleBounds.Y, visibleBounds.X, visibleBounds.Bottom);
            g.DrawLine(pen, visibleBounds.Right - 1, visibleBounds.Y, visibleBounds.Right - 1, visibleBounds.Bottom);
            pen.Dispose();
            borderGrad.Dispose();
 
        }
        #endregion
    }
}
