/*
 * The quick access toolbar's overflow button. It is a fixed 13 px wide and paints a state
 * background plus a double-arrow glyph. A left click or a keyboard drop-down opens a
 * QuickAccessOverflowWindow listing the toolbar items that qaBarOwner reports as not visible.
 * Repaint requests go to the whole toolbar rather than only this item's area.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Summary description for QuickAccessOverflowItem.
    /// </summary>
    internal class QuickAccessOverflowItem : LayoutItem, IDropDownCommand
    {
        #region Private Members

        /// <summary>
        /// Supplies the hidden items and screen coordinates, and receives invalidation.
        /// </summary>
        private QuickAccessToolbar qaBarOwner;

        #endregion

        #region Constructor

        /// <summary>
        /// The base gets no command; the ribbon serves as both the command host and the Ribbon
        /// property.
        /// </summary>
        public QuickAccessOverflowItem(Ribbon ribbon, QuickAccessToolbar qaBarOwner)
            : base(null, ribbon, null)
        {
            this.Ribbon = ribbon;
            this.qaBarOwner = qaBarOwner;

            this.AccessibleName = "Customize Quick Access Toolbar";
        }

        #endregion

        #region Public Members

        public override AccessibleRole AccessibleRole
        {
            get
            {
                if (this.Command != null && this.Command.AccessibleRole != AccessibleRole.Default)
                {
                    return this.Command.AccessibleRole;
                }
                return AccessibleRole.ButtonDropDown;
            }
        }

        public override void Invalidate()
        {
            if (qaBarOwner != null)
            {
                // Invalidates the toolbar together with its children.
                qaBarOwner.Invalidate(true);
            }
        }

        public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
        {
            // Fixed whatever the font; ComputeLayout then uses whichever width the toolbar passes.
            Width = 13;
        }

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            this.areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            // Three background cases: hot or active combined with selected or pushed, hot or
            // active alone, and selected alone; otherwise no background is drawn.
            if (Hot || Active)
            {
                if (Selected || Pushed)
                {
                    RibbonFormPainter.c(g, this.areaBounds, colorScheme, true);
                }
                else
                {
                    RibbonFormPainter.e(g, this.areaBounds, colorScheme, true);
                }
            }
            else if (Selected)
            {
                RibbonFormPainter.d(g, this.areaBounds, colorScheme, true);
            }
            // Hot, pushed and selected backgrounds as the quick access menu button (QuickAccessCustomizeItem) draws them.
            // The glyph: two right-pointing arrows 4 pixels apart, each over a lighter shadow copy
            // (the overflow chevron of the items Shrink hid).
            Color focusColorLight = Color.FromArgb(130, Color.White);
            Rectangle rcDots = areaBounds;
            Rectangle rcDotsShadow = areaBounds;
            // The quick access bar holds small buttons only (QuickAccessGroupItem: small image + 6; this one 13 wide).
            rcDots.Inflate(-1, -1);
            rcDotsShadow.Inflate(-1, -1);

            // The pens are created on every paint and disposed at the end.
            Pen focusPenLight = new Pen(focusColorLight);
            Pen focusPenDark = new Pen(colorScheme.commandTextColor);

            // The first arrow pair is shifted 2 px left and 1 px down; each lighter shadow is
            // drawn first at full width, and the dark arrow goes over it 1 px narrower.
            rcDots.Offset(-2, 1);
            rcDotsShadow.Offset(-2, 1);
            RibbonUtilities.DrawHorzArrow(g, rcDotsShadow.Width, rcDotsShadow, 1, focusPenLight);
            RibbonUtilities.DrawHorzArrow(g, rcDots.Width - 1, rcDots, 1, focusPenDark);

            // The second pair sits 4 px to the right of the first.
            rcDots.Offset(4, 0);
            rcDotsShadow.Offset(4, 0);
            RibbonUtilities.DrawHorzArrow(g, rcDotsShadow.Width, rcDotsShadow, 1, focusPenLight);
            RibbonUtilities.DrawHorzArrow(g, rcDots.Width - 1, rcDots, 1, focusPenDark);

            focusPenDark.Dispose();
            focusPenLight.Dispose();
        }

        public override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Show controls under Customize Quick Access Toolbar.
                DropDown();
            }
        }

        public void DropDown()
        {
            // Fetched at each drop-down, so the list reflects what is hidden right now.
            ArrayList items = qaBarOwner.GetNonVisibleChildItems();

            // Show Manage QA toolbar menu.            
            QuickAccessOverflowWindow popup = new QuickAccessOverflowWindow(this.Ribbon, this.Owner, items, this);
            // Active is set around the ShowMenuInternal call and cleared once it returns, so the
            // button paints as active meanwhile.
            this.Active = true;

            // The popup is anchored at the item's top-left corner, converted to screen coordinates
            // through the toolbar.
            popup.ShowMenuInternal(qaBarOwner.PointToScreen(this, new Point(areaBounds.X, areaBounds.Top)));

            this.Active = false;
        }

        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {
            if (keyTip.Length == 1)
            {
                keyTip = "" + keyTip;
            }

            int textWidth = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;

            // Centered horizontally, 10 px above the bottom; for example, a width of 13 and a text
            // width of 7 give X + 3.
            int xCenter = areaBounds.X + ((areaBounds.Width - textWidth) / 2);

            int ybase = areaBounds.Bottom - 10;

            return qaBarOwner.PointToScreen(this, new Point(xCenter, ybase));
        }

        /// <summary>
        /// selectFirstItem is not used.
        /// </summary>
        void IDropDownCommand.DropDown(bool selectFirstItem)
        {
            this.DropDown();
        }

        #endregion
    }


}
