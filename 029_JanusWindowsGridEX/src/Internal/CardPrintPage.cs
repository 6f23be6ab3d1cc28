using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
    /// <summary>
    /// for page layout
    /// </summary>
    internal class CardPrintPage
    {
        private int cardSpace;
        private int left;
        private int rc;
        private int depth;
        private int baseTop;
        private int startTop;
        private int numCols;
        internal CardLayoutInfoCollection ov;

        internal CardPrintPage(int cardColumns, int cardSpacing, Rectangle marginBounds, float scale)
        {
            this.rc = (int)((float)marginBounds.Height / scale);
            this.left = marginBounds.Left;
            this.baseTop = marginBounds.Top;
            this.startTop = marginBounds.Top;
            this.ov = new CardLayoutInfoCollection();
            this.numCols = cardColumns;
            this.cardSpace = cardSpacing;
        }

        internal bool a(CardLayoutInfo card)
        {
            if (this.startTop > this.baseTop &&
                (this.startTop + card.c() > this.rc))
            {
                this.depth++;
                this.left += card.d() + this.cardSpace;
                this.startTop = this.baseTop;
            }

            if (this.depth >= this.numCols)
            {
                return false;
            }
            this.ov.a(card);
            card.location = new Point(this.left, this.startTop);
            this.startTop += card.c() + this.cardSpace;
            return true;
        }
    }
}
