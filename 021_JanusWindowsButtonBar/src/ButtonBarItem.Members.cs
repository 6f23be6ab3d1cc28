// The names under which ButtonBar's slices, the collections and the designers reach the item's
// state, index, collection and bounds, passing to the item's own fields; the text bounds are
// those the layout code sets.
using System;
using System.Drawing;

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBarItem
	{
		internal Rectangle textBounds = Rectangle.Empty;
		internal int fullWidth;
		internal int textIndent;

		internal ref ButtonBarItemCollection buttonBarItemCollection => ref collection;
		internal ref ButtonBarItemCollection items => ref collection;
		internal ButtonBarItemCollection parentGroup => collection;
		internal ref int idx => ref _index;
		internal ref int itemIndex => ref _index;
		internal int similarItemIndex => _index;
		internal ref ItemState ItemState => ref itemState;
		internal ref ItemState state => ref itemState;
		internal ref ItemState State => ref itemState;
		internal ItemState _suggestedItemState => itemState;
		internal ref Rectangle itemBounds => ref _fullBounds;
		internal ref Rectangle imageBounds => ref _imageBounds;
		internal ref Rectangle ImageRectangle => ref _imageBounds;
		internal ref Rectangle imageTextBounds => ref textBounds;
		internal ref Rectangle TextRectangle => ref textBounds;
		internal Rectangle TextBounds => textBounds;
		internal Rectangle LabelBounds => textBounds;
		internal int Bottom => this.Bounds.Bottom;

		internal int ItemWidth
		{
			get { return this.fullWidth; }
			set { this.fullWidth = value; }
		}

		/// <summary>
		/// Moves the item's box and its full bounds together.
		/// </summary>
		internal int itemX
		{
			get { return this._fullBounds.X; }
			set { this.MoveBy(value - this._fullBounds.X, 0, false); }
		}

		internal int itemY
		{
			get { return this._fullBounds.Y; }
			set { this.MoveBy(0, value - this._fullBounds.Y, false); }
		}

		internal int imageX
		{
			get { return this._imageBounds.X; }
			set { this.ImageBoundsLeft = value; }
		}

		internal int imageY
		{
			get { return this._imageBounds.Y; }
			set { this.ImageBoundsTop = value; }
		}

		internal int imageTextX
		{
			get { return this.textBounds.X; }
			set { this.textBounds.X = value; }
		}

		internal int imageTextY
		{
			get { return this.textBounds.Y; }
			set { this.textBounds.Y = value; }
		}

		internal int imageTextWidth
		{
			get { return this.textBounds.Width; }
			set { this.textBounds.Width = value; }
		}

		internal void SetBounds(Rectangle bounds)
		{
			this.ButtonBarItemBounds = bounds;
			this.ButtonBarItemFullBounds = bounds;
		}

		internal void SetTextBounds(Rectangle bounds)
		{
			this.textBounds = bounds;
		}

		/// <summary>
		/// Moves the item with its image and text so that its left edge is at x.
		/// </summary>
		internal void SetX(int x)
		{
			this.MoveBy(x - this._fullBounds.X, 0, true);
		}

		internal void SetY(int y)
		{
			this.MoveBy(0, y - this._fullBounds.Y, true);
		}

		internal void SetBottom(int bottom)
		{
			Rectangle bounds = this._fullBounds;
			bounds.Height = bottom - bounds.Top;
			this.ButtonBarItemFullBounds = bounds;
		}

		private void MoveBy(int dx, int dy, bool withImageAndText)
		{
			Rectangle bounds = this._fullBounds;
			bounds.Offset(dx, dy);
			this.ButtonBarItemFullBounds = bounds;
			bounds = this._bounds;
			bounds.Offset(dx, dy);
			this.ButtonBarItemBounds = bounds;
			if (withImageAndText)
			{
				bounds = this._imageBounds;
				bounds.Offset(dx, dy);
				this.ButtonBarItemImageBounds = bounds;
				this.textBounds.Offset(dx, dy);
			}
		}

		internal Rectangle GetDropLineRectangle()
		{
			return this.Bounds;
		}

		internal Rectangle GetRectangle_Large()
		{
			return this.Bounds;
		}

		internal Rectangle GetItemBounds()
		{
			return this.Bounds;
		}

		internal Rectangle GetImageBounds()
		{
			return this._imageBounds;
		}

		internal Rectangle GetTextBounds()
		{
			return this.textBounds;
		}

		internal Rectangle GetBounds()
		{
			return this.Bounds;
		}

		internal void SetIsSelected(bool value)
		{
			this.SetSelectedInternal(value);
		}

		internal void ResetStyles()
		{
			this.ResetStateStyles();
		}
	}
}
