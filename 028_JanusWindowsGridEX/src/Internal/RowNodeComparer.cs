/*
 * Orders nodes by the table's sort keys for RowList.Sort and the ordered RowList.Insert. With no
 * sort keys, rows order by Id. Otherwise keys are compared in turn, and the first non-zero result
 * decides, negated for a descending key. Any exception makes the pair compare as equal.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	// This is an internal class so we won't set comments!
#pragma warning disable 1591
	internal class RowNodeComparer : IComparer
#pragma warning restore 1591
	{
		#region Members

		/// <summary>
		/// Strores a reference to the <see cref="GridEXTable">GridEXTable</see>
		/// object associated to the Node rows to compare.
		/// </summary>
		internal GridEXTable Table;

		#endregion

		#region Constructor

		internal RowNodeComparer(GridEXTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException();
			}
            this.Table = table;
		}

		#endregion

		int IComparer.Compare(object x, object y)
		{
			try
			{
				object x1,y1;
				if (this.Table.SortKeys.Count == 0)
				{
                    x1 = ((Node)x).Id;
                    y1 = ((Node)y).Id;
					return ((IComparable)x1).CompareTo(y1);
				}

				GridEXRow rowx = ((Node)x).cachedRow;
				GridEXRow rowy = ((Node)y).cachedRow;
				int result = 0;
				GridEXColumn column;

				foreach (GridEXSortKey item in this.Table.SortKeys)
				{
					column = item.Column;
					// BoundImage columns count as equal, so the next key decides.
					if (column.ColumnType == ColumnType.BoundImage)
					{
						result = 0;
					}
					else if (column.CompareTarget == CompareTarget.Value)
					{
						// For a Value target, bound columns read the value straight from the node.
						// Unbound columns go through a GridEXRow, fetched once and cached on the
						// node.
						if (!column.Bound)
						{
							if (rowx == null)
							{
								rowx = this.Table.GridEX.GetRow((Node)x);
								((Node)x).cachedRow = rowx;
							}
							if (rowy == null)
							{
								rowy = this.Table.GridEX.GetRow((Node)y);
								((Node)y).cachedRow = rowy;
							}
							result = column.Compare(rowx.Cells[column.ordinal].Value,
								rowy.Cells[column.ordinal].Value);
						}
						else
						{
							result = column.Compare(column.GetBoundValue((Node)x), column.GetBoundValue((Node)y));
						}
					}
					else
					{
						// Any other compare target uses the displayed cell text.
						if (rowx == null)
						{
							rowx = this.Table.GridEX.GetRow((Node)x);
							((Node)x).cachedRow = rowx;
						}
						if (rowy == null)
						{
							rowy = this.Table.GridEX.GetRow((Node)y);
							((Node)y).cachedRow = rowy;
						}
						result = column.Compare((object)rowx.Cells[column.ordinal].Text, (object)rowy.Cells[column.ordinal].Text);
					}

					if (result != 0)
					{
						if (item.SortOrder == SortOrder.Descending)
						{
							return -result;
						}
						return result;
					}
				}
				// When every key ties this returns 0, with no Id fallback, unlike
				// RowNodeByGroupComparer.
				return result;
			}
			catch 
			{
				// A failure anywhere in the comparison reports the two rows as equal.
				return 0;
			}
		}
	}
}
