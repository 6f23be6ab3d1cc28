using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Summary description for JNSBE.
    /// </summary>
    internal class JNSBE : JNSW, IDropDownCommand
    {
        #region Private Members

        private JNSBI qaBarOwner;

        #endregion

        #region Constructor

        public JNSBE(Ribbon ribbon, JNSBI qaBarOwner)
            : base(null, ribbon, null)
        {
            this.Ribbon = ribbon;
            this.qaBarOwner = qaBarOwner;

            this.defaultAccessibleName = "Customize Quick Access Toolbar";
        }

        #endregion

        #region Public Members

        public override AccessibleRole AccessibleRole
        {
            get
            {
                if (this.ButtonStyle != null && this.ButtonStyle.AccessibleRole != AccessibleRole.Default)
                {
                    return this.ButtonStyle.AccessibleRole;
                }
                return AccessibleRole.ButtonDropDown;
            }
        }

        public override void Invalidate()
        {
            if (qaBarOwner != null)
            {
                qaBarOwner.Invalidate(true);
            }
        }

        public override void CalculateFullItemWidth(Graphics g, JNSDL textRenderer, Font font)
        {
            Width = 13;
        }

        public override void ComputeLayout(Graphics g, JNSDL textRenderer, int left, int top, int width, int itemHeight)
        {
            this.ml = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, JNSDL textRenderer, JNSDF colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (Hot || Active)
            {
                if (Selected || Pushed)
                {
                    JNSBY.DrawButton_Toolbar_Pushed(g, this.ml, colorScheme, true);
                }
                else
                {
                    JNSBY.DrawButton_Toolbar_Hot(g, this.ml, colorScheme, true);
                }
            }
            else if (Selected)
            {
                JNSBY.DrawButton_Toolbar_Selected(g, this.ml, colorScheme, true);
            }
            Color focusColorLight = Color.FromArgb(130, Color.White);
            Rectangle rcDots = ml;
            Rectangle rcDotsShadow = ml;
            if (this.CommandSizeStyle == CommandSizeStyle.Small)
            {
                rcDots.Inflate(-1, -1);
                rcDotsShadow.Inflate(-1, -1);
            }
            else
            {
                focusColorLight = Color.FromArgb(170, 210, 210, 210);
                rcDotsShadow.X += 1;
            }

            Pen focusPenLight = new Pen(focusColorLight);
            Pen focusPenDark = new Pen(colorScheme.commandTextColor);

            rcDots.Offset(-2, 1);
            rcDotsShadow.Offset(-2, 1);
            JNSDJ.DrawDottedLine(g, rcDotsShadow.Width, rcDotsShadow, 1, focusPenLight);
            JNSDJ.DrawDottedLine(g, rcDots.Width - 1, rcDots, 1, focusPenDark);

            rcDots.Offset(4, 0);
            rcDotsShadow.Offset(4, 0);
            JNSDJ.DrawDottedLine(g, rcDotsShadow.Width, rcDotsShadow, 1, focusPenLight);
            JNSDJ.DrawDottedLine(g, rcDots.Width - 1, rcDots, 1, focusPenDark);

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
            ArrayList items = qaBarOwner.GetManageQAToolBarCommandItems();

            // Show Manage QA toolbar menu.            
            JNSBH popup = new JNSBH(this.Ribbon, this.Owner, items, this);
            this.Active = true;

            popup.ShowMenuInternal(qaBarOwner.PointToScreen(this, new Point(ml.X, ml.Top)));

            this.Active = false;
        }

        public override Point GetKeyTipLocation(Graphics g, JNSDL textRenderer, Font font, string keyTip)
        {
            if (keyTip.Length == 1)
            {
                keyTip = "" + keyTip;
            }

            int textWidth = (int)textRenderer.GetTextSize(g, keyTip, font, 0, 0).Width;

            int xCenter = ml.X + ((ml.Width - textWidth) / 2);

            int ybase = ml.Bottom - 10;

            return qaBarOwner.PointToScreen(this, new Point(xCenter, ybase));
        }

        void IDropDownCommand.DropDown(bool selectFirstItem)
        {
            this.DropDown();
        }

        #endregion
    }


}
