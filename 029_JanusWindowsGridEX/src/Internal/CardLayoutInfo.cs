// A card of the card and single-card views: its layout items (caption, expand box, selector, headers and cells),
// the grid row it shows, its size and its place on the screen.
using System.Collections;
using System.Drawing;
using Janus.Data;

namespace Janus.Windows.GridEX.Internal
{
	internal class CardLayoutInfo : ILayoutRow
	{
		private readonly LayoutRowType rowType;
		private readonly GridEXTable table;

		// The card's items.
		internal ArrayList itemsValue = new ArrayList();

		// The grid row the card shows.
		internal GridEXRow gridEXRowValue;

		// The selector item of the card, when the card has one.
		internal LayoutItem selectorItem;

		// The height of the caption.
		internal int captionHeight;

		// The size of the card.
		internal Size cardSize;

		// The column of cards the card stands in, and its location.
		internal int cardColumn;
		internal Point location;

		internal CardLayoutInfo(LayoutRowType rowType, GridEXTable table)
		{
			this.rowType = rowType;
			this.table = table;
		}

		public IList Items
		{
			get { return this.itemsValue; }
		}

		public GridEXRow GridEXRow
		{
			get { return this.gridEXRowValue; }
		}

		public GridEXTable Table
		{
			get { return this.table; }
		}

		internal LayoutRowType RowType
		{
			get { return this.rowType; }
		}

		// An item rectangle in the card, moved to the card's location.
		public Rectangle GetItemRect(Rectangle rect)
		{
			rect.Offset(this.location);
			return rect;
		}

		// The position of the card's row.
		internal int GetRowPosition()
		{
			return this.gridEXRowValue == null ? -1 : this.gridEXRowValue.Position;
		}

		// The data row of the card's row.
		internal JanusRow GetDataRow()
		{
			return this.gridEXRowValue == null ? null : this.gridEXRowValue.GetJanusRow();
		}

		internal int c()
		{
			return this.cardSize.Height;
		}

		internal int d()
		{
			return this.cardSize.Width;
		}

		// The bounds of the card.
		internal Rectangle GetBounds()
		{
			return new Rectangle(this.location, this.cardSize);
		}
	}
}
