/*
 * Holds card-printing state for a page. Only pageHeight is divided by the scale; left, top and
 * currentTop keep the raw margin values.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCQ
	{
		private int cardSpacing;
		private int cardColumns;
		internal JNSCF cards;
		private int left;
		private int pageHeight;
		private int top;
		private int currentTop;
		private int currentColumn = 0;
		internal JNSCQ(int cardColumns, int cardSpacing, System.Drawing.Rectangle marginBounds, float scale)
		{
			pageHeight = (int) (marginBounds.Height / scale);
			left = marginBounds.Left;
			top = marginBounds.Top;
			currentTop = marginBounds.Top;
			cards = new JNSCF();
			this.cardColumns = cardColumns;
			this.cardSpacing = cardSpacing;
		}
	}
}
