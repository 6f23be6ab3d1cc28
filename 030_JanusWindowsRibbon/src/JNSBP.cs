/*
 * Shows a drop-down command as a compact button inside the _qaBarOwner control. It always reports
 * small size, no text, a 16x16 item size and a 12-pixel arrow. Repainting and screen-coordinate
 * conversion go through that owner. DropDown opens a PopupMenuWindow of the command's child
 * commands at the item's top-left corner. Key tips are centred horizontally just above the item's
 * bottom edge.
 */
using System.Windows.Forms;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Janus.Windows.Ribbon.Design;
using Janus.Windows.UI;
using Janus.Windows.Ribbon.Internal;
using Janus.Windows.Ribbon.Internal.KeyTips;
namespace Janus.Windows.Ribbon
{
    internal class JNSBP : JNSBO
    {
        /// <summary>
        /// Owner control that repaints this item and converts its rectangle to screen coordinates.
        /// </summary>
        private JNSCO _qaBarOwner;
        public JNSBP(DropDownCommand command, JNSC owner, JNSCO qaBarOwner)
            : base(command, owner, null)
        {
            this._qaBarOwner = qaBarOwner;
        }
        public override bool UseBitmap
        {
            get
            {
                // When qo.mk() holds and qo.a() is non-null, the result comes from a().a().l().
                // Otherwise it comes from the ribbon's l(), and is false when there is no ribbon.
                if ((qo.mk()) && (qo.a() != null))
                {
                    return ((JNSI)this).a().a().l();
                }
                return ((((JNSI)this).a().Ribbon != null)) && ((JNSI)this).a().Ribbon.l();
            }
        }

        public override void Invalidate()
        {
            if ((_qaBarOwner != null))
            {
                // The whole owner is repainted, not just this item's rectangle; with no owner this
                // does nothing.
                _qaBarOwner.Invalidate();
            }
        }

        public override int ArrowWidth
        {
            get
            {
                return 12;
            }
        }

        public override CommandSizeStyle SizeStyle
        {
            get
            {
                // The setter still stores the value in the base, but this getter ignores it and
                // always reports Small; ShowText below behaves the same way.
                return CommandSizeStyle.Small;
            }
            set
            {
                base.SizeStyle = value;
            }
        }

        public override bool ShowText
        {
            get
            {
                return false;
            }
            set
            {
                base.ShowText = value;
            }
        }

        public override Size SmallItemSize
        {
            get
            {
                return new Size(16, 16);
            }
        }

        public override void DropDown(bool selectFirstItem)
        {
            // akm is cleared while pcPanel.a runs, so a DropDown call made during that call
            // returns here at once.
            if ((akm == false))
            {
                return;
            }
            DropDownCommand dd = ((JNSI)this).a() as DropDownCommand;
            if ((dd.mq() == true))
            {
                JNSC parent = ((JNSI)this).a().ParentControl as JNSC;
                // Falls back to the owning object itself when it is a Ribbon and its ParentControl
                // is not a JNSC.
                if ((parent == null) && (((JNSI)this).a() is Ribbon))
                {
                    parent = (Ribbon)((JNSI)this).a();
                }

                PopupMenuWindow pcPanel = new PopupMenuWindow(parent, dd.Commands, this, dd);
                pcPanel.ns = selectFirstItem;
                ((ButtonItem)this).a(true);
                akm = false;
                // The popup is anchored at the item rectangle's top-left, converted to screen
                // coordinates by the owner.
                pcPanel.a(this._qaBarOwner.PointToScreen(this, new Point(_rectangle.X, _rectangle.Y)));
                akm = true;
                ((ButtonItem)this).a(false);
            }
        }

        public override System.Drawing.Point GetKeyTipLocation(System.Drawing.Graphics g, Janus.Windows.Ribbon.Internal.JNST textRenderer, System.Drawing.Font font, string keyTip)
        {
            System.Drawing.SizeF keyTipSize = textRenderer.a(g, keyTip, font, 0, 0);
            // For a rectangle at X 100, width 16, and a key tip 10 wide, x is 100 + (16 - 10) / 2
            // = 103. y sits 10 pixels above the bottom.
            int x = _rectangle.X + (_rectangle.Width - (int)keyTipSize.Width) / 2;
            int y = _rectangle.Bottom - 10;

            return this._qaBarOwner.PointToScreen(this, new Point(x, y));
        }
    }
}
