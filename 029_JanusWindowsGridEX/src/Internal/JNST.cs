/*
 * Stacks layout rows one below another inside a page's margin area, in units divided by the print
 * scale, and records the largest table value among the rows placed.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// For print layout
    /// </summary>    
    internal class JNST
    {
        private int usedHeight;
        private int left;
        /// <summary>
        /// This is the available height: a margin 1000 high at scale 2 gives 500.
        /// </summary>
        private int rc;
        private int top;
        internal LayoutRowInfoCollection ot;
        private int maxTableValue = 1;

        internal JNST(Rectangle marginBounds, float scale)
        {
            this.rc = (int) (marginBounds.Height / scale);
            this.left = (int) (marginBounds.Left / scale);
            this.top = (int) (marginBounds.Top / scale);
            this.ot = new LayoutRowInfoCollection();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int a()
        {
            return this.maxTableValue;
        }

        internal bool a(LayoutRowInfo pageElement, bool force)
        {
            // Unless forced, a row is refused only when the page already has a row and the new one
            // would fill or overflow the page, so the first row always fits. For example, with 450
            // used, a row 50 high reaches 500 and is refused.
            if (!force && (this.ot.Count != 0) && (this.usedHeight + pageElement.Height >= this.rc))
            {
                return false;
            }
            this.ot.Add(pageElement);
            pageElement.Location = new Point(this.left, this.top);
            this.top += (int) pageElement.Height;
            this.usedHeight += (int) pageElement.Height;
            if (pageElement.Table.f() > this.maxTableValue)
            {
                this.maxTableValue = pageElement.Table.f();
            }
            return true;

        }
    }
}
