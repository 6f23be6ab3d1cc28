/*
 * Two IComparer implementations that order UICommandBar objects for sorting. The position comparer
 * can compare merge order first, then row index, then original position along one axis, then
 * current location. The dock comparer compares apx before the same position tie-breaks. Horizontal
 * picks the X axis and otherwise Y, and both comparers throw InvalidOperationException for any
 * argument that is not a UICommandBar.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	#region CommandBarPositionComparer

	internal class CommandBarPositionComparer : System.Collections.IComparer
	{
		/// <summary>
		/// These settings are read on every Compare, so they must be set before a sort starts.
		/// </summary>
		public bool UseMergeOrder;

		public bool CompareRows;

		public bool Horizontal;

		public int Compare(object x, object y)
		{
			// Identical references return 0 before the type check, so comparing any object with
			// itself never throws.
			if (x == y)
			{
				return 0;
			}
			if (!(x is UICommandBar) || !(y is UICommandBar))
			{
				throw new InvalidOperationException();
			}
			int mergeResult;
			if (this.UseMergeOrder)
			{
				// A nonzero merge result decides the order. A tie falls through to the row and
				// position comparison.
				mergeResult = this.CompareMerged(x, y);
				if (mergeResult != 0)
				{
					return mergeResult;
				}
			}
			int result = 0;
			if (this.CompareRows)
			{
				int rowX = ((UICommandBar)x).RowIndex;
				int rowY = ((UICommandBar)y).RowIndex;
				result = rowX.CompareTo(rowY);
				if (result != 0)
				{
					return result;
				}
			}
			if (this.Horizontal)
			{
				int posX = ((UICommandBar)x).OriginalPos.X;
				int posY = ((UICommandBar)y).OriginalPos.X;
				result = posX.CompareTo(posY);
				if (result == 0)
				{
					posX = ((UICommandBar)x).Location.X;
					posY = ((UICommandBar)y).Location.X;
					result = posX.CompareTo(posY);
				}
			}
			else
			{
				int posX = ((UICommandBar)x).OriginalPos.Y;
				int posY = ((UICommandBar)y).OriginalPos.Y;
				result = posX.CompareTo(posY);
				if (result == 0)
				{
					posX = ((UICommandBar)x).Location.Y;
					posY = ((UICommandBar)y).Location.Y;
					result = posX.CompareTo(posY);
				}
			}
			return result;
		}

		public int CompareMerged(object first, object second)
		{
			UICommandBar barX = (UICommandBar)first;
			UICommandBar barY = (UICommandBar)second;
			int result = 0;
			if (this.CompareRows)
			{
				int mergeRowOrderX = barX.MergeRowOrder;
				int mergeRowOrderY = barY.MergeRowOrder;
				// Merge row orders count only when both are non-negative. A negative on either
				// side skips to MergedLocation.
				if (mergeRowOrderX >= 0 && mergeRowOrderY >= 0)
				{
					result = mergeRowOrderX.CompareTo(mergeRowOrderY);
					if (result != 0)
					{
						return result;
					}
				}
			}
			if (this.Horizontal)
			{
				int locationX = barX.MergedLocation.X;
				int locationY = barY.MergedLocation.X;
				result = locationX.CompareTo(locationY);
			}
			else
			{
				int locationX = barX.MergedLocation.Y;
				int locationY = barY.MergedLocation.Y;
				result = locationX.CompareTo(locationY);
			}
			if (result == 0)
			{
				// On a full tie the non-merged bar sorts first, since false compares below true.
				bool mergedX = barX.IsMergedCommandBar;
				bool mergedY = barY.IsMergedCommandBar;
				result = mergedX.CompareTo(mergedY);
			}
			return result;
		}
	}

	#endregion

	#region CommandBarDockComparer
	internal class CommandBarDockComparer : System.Collections.IComparer
	{
		public bool Horizontal;

		public int Compare(object x, object y)
		{
			if (!(x is UICommandBar) || !(y is UICommandBar))
			{
				throw new InvalidOperationException();
			}
			// apx decides first, so a bar with apx 1 precedes one with apx 2 whatever their
			// positions.
			int orderX = ((UICommandBar)x).apx;
			int orderY = ((UICommandBar)y).apx;
			int result = orderX.CompareTo(orderY);
			if (result != 0)
			{
				return result;
			}
			if (this.Horizontal)
			{
				int posX = ((UICommandBar)x).OriginalPos.X;
				int posY = ((UICommandBar)y).OriginalPos.X;
				result = posX.CompareTo(posY);
				if (result == 0)
				{
					posX = ((UICommandBar)x).Location.X;
					posY = ((UICommandBar)y).Location.X;
					result = posX.CompareTo(posY);
				}
			}
			else
			{
				int posX = ((UICommandBar)x).OriginalPos.Y;
				int posY = ((UICommandBar)y).OriginalPos.Y;
				result = posX.CompareTo(posY);
				if (result == 0)
				{
					posX = ((UICommandBar)x).Location.Y;
					posY = ((UICommandBar)y).Location.Y;
					result = posX.CompareTo(posY);
				}
			}
			return result;
		}
	}
	#endregion
}
