using System.Drawing;
using System.Windows.Forms;
namespace Janus.Windows.Ribbon
{
    /// <summary>
    /// Special item, which is an extended <see cref="T:Janus.Windows.Ribbon.LayoutItem"/> that used only internally to display the dialog button to 
    /// add an element on the group to support Dialog Button SuperTip.
    /// </summary>
    internal class GroupDialogButtonItem : LayoutItem
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GroupDialogButtonItem"/> class.
        /// </summary>   
        /// <param name="owner">The owner.</param>
        /// <param name="layoutItemOwner"></param>
        public GroupDialogButtonItem(ICommandHost owner, LayoutItem layoutItemOwner)
            : base(null, owner, layoutItemOwner)
        {
        }

        #endregion
        
        /// <summary>
        /// Gets string value containing the text associated with this Control.
        /// </summary>
        public override string AccessibleName
        {
            get
            {
                string text = "";
                // The dialog button belongs to its group element (RibbonGroupItem), whose group holds the
                // button's super tip, as Ribbon.ShowSuperTip reads it.
                RibbonGroupItem groupElement = LayoutItemOwner as RibbonGroupItem;
                if (groupElement != null && groupElement.Group != null)
                    text = groupElement.Group.DialogButtonSuperTipSettings.HeaderText;
                if (text != null && text.Length > 0)
                    return text;
                return base.AccessibleName;
            }
        }

        /// <summary>
        /// Invalidates the item area.
        /// </summary>
        public override void Invalidate()
        {
            if (Owner != null && Owner.ParentControl != null)
                Owner.ParentControl.Invalidate(areaBounds);
        }

        /// <summary>
        /// Paints the item
        /// </summary>
        /// <param name="g">The graphics object to paint with</param>
        /// <param name="clipRectangle">The clipping rectangle.</param>
        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
        {
            if (Hot || Active)
            {
                if (Pushed)
                    RibbonFormPainter.a(g, this.areaBounds, colorScheme, true);
                else
                    RibbonFormPainter.e(g, this.areaBounds, colorScheme, true);
            }

            Image image = RibbonUtilities.ObtainBitmap(RibbonGlyphs.GetDialogLauncher());
            if (image != null)
            {
                Rectangle imageBounds = new Rectangle(areaBounds.X + (areaBounds.Width - image.Size.Width) / 2 + 1,
                                                   areaBounds.Y + (areaBounds.Height - image.Size.Height) / 2,
                                                   image.Size.Width, image.Size.Height);
                RibbonUtilities.DrawInternalImage(g, image, imageBounds, colorScheme.em);
            }
        }

        /// <summary>
        /// Gets the location of the key tip in the current layout coordinates.
        /// </summary>
        /// <param name="g">The graphics object used to paint.</param>
        /// <param name="font">The font of this item</param>
        /// <param name="keyTip">The key tip text</param>
        /// <returns></returns>
        public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
        {
            if (keyTip.Length == 1)
                keyTip = "Z";
            int width = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
            int x = areaBounds.X + (areaBounds.Width - width) / 2;
            int y = areaBounds.Bottom + 2;

            return new Point(x, y);
        }
        /// <summary>
        /// Sets or gets the hot state of this item
        /// </summary>
        public override bool Hot
        {
            get
            {
                return base.Hot;
            }
            set
            {
                if (value != base.Hot)
                {
                    base.Hot = value;
                    // The ribbon shows the group's dialog button super tip while the button is hot.
                    RibbonGroupItem groupElement = LayoutItemOwner as RibbonGroupItem;
                    if (groupElement != null && groupElement.Group != null && groupElement.Group.Ribbon != null)
                    {
                        if (value)
                        {
                            groupElement.Group.Ribbon.ShowSuperTip(null);
                            groupElement.Group.Ribbon.ShowSuperTip(this);
                        }
                        else
                        {
                            groupElement.Group.Ribbon.ShowSuperTip(null);
                        }
                    }
                }
            }
        }
    }
}
