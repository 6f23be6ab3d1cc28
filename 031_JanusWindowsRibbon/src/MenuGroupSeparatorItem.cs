/*
 * A separator row in a ribbon menu. It takes the whole row as its area and paints one horizontal
 * line along the top in the scheme's r colour. It is built from a parent control rather than a
 * command and reports itself as a separator.
 */
using Janus.Windows.UI.CommandBars;

using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
    internal class MenuGroupSeparatorItem : LayoutItem
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of <see cref="MenuGroupSeparatorItem"/>.
        /// </summary>
        /// <param name="parentControl"></param>
        public MenuGroupSeparatorItem(Control parentControl)
            : base(parentControl)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Represents the role of the <see cref="Control"/>.
        /// </summary>
        public override AccessibleRole AccessibleRole
        {
            get
            {
                // A command's own role wins only when there is a command and its role is not
                // Default.
                if (this.Command != null && this.Command.AccessibleRole != AccessibleRole.Default)
                {
                    return this.Command.AccessibleRole;
                }
                return AccessibleRole.Separator;
            }
        }

        public override CommandType CommandType
        {
            get
            {
                return CommandType.Separator;
            }
        }
        #endregion

        #region Methods

        public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
        {
            // The row keeps its full height even though only its top pixel row is painted.
            this.areaBounds = new Rectangle(left, top, width, itemHeight);
        }

        public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme,
            Font font, Color foreColor, Rectangle clipRect)
        {
            using (Pen pen = new Pen(colorScheme.r))
            {
                // The line runs from X to Right - 1, the last pixel inside the area.
                g.DrawLine(pen, this.areaBounds.X, this.areaBounds.Top,
                    this.areaBounds.Right - 1, this.areaBounds.Top);
            }
        }
        #endregion
    }
}
