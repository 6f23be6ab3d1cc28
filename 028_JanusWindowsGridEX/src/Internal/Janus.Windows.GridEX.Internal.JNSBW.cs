/*
 * Records the card-printing layout: the printable height divided by the scale factor, the unscaled
 * left and top margins, the card column count and spacing, and a position starting at column zero
 * and the top margin.
 */
using System.Drawing;

namespace Janus.Windows.GridEX.Internal
{
	///<exclude/>
	/// <summary>
	/// Keeps track of the drawing progress when printing cards.
	/// </summary>
	internal class CardPrintState
	{
		internal JNSBM printData;
		private int cardSpacing;
		private int cardColumns;
		private int left;
		private int height;
		private int top;
		/// <summary>
		/// Starts equal to top; the constructor sets both from marginBounds.Top.
		/// </summary>
		private int currentTop;
		private int currentColumn = 0;

		internal CardPrintState(int cardColumns, int cardSpacing, Rectangle marginBounds, float scale)
		{
			height = (int)(marginBounds.Height / scale);
			left = marginBounds.Left;
			top = marginBounds.Top;
			currentTop = marginBounds.Top;
			printData = new JNSBM();
			this.cardColumns = cardColumns;
			this.cardSpacing = cardSpacing;
		}
	}
}
