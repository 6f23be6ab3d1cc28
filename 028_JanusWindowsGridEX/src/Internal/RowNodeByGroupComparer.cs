/*
 * Orders record nodes by the table's group columns, level by level, so rows that share group
 * values become adjacent before SortForGroup splits them. Each group compares cell text, raw
 * values, or values with the last Compare argument true, depending on its GroupInterval. Bound
 * columns are read directly. For other columns a GridEXRow is fetched from the grid and cached on
 * the node's cachedRow. When every group ties, a secondary comparison and then the node Id settle
 * the order.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	// This is an internal class so we won't set comments!
#pragma warning disable 1591
	internal class RowNodeByGroupComparer : IComparer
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

		internal RowNodeByGroupComparer(GridEXTable table)
		{
			if (table == null)
			{
				throw new ArgumentNullException();
			}
            this.Table = table;
		}

		#endregion

		#region IComparer Members

		/// <summary>
		/// The first group whose primary comparison is non-zero decides the result, negated for
		/// descending groups. BoundImage group columns take no part in the comparison.
		/// </summary>
		public int Compare(object x, object y)
		{
			GridEXRow rowx = ((Node) x).cachedRow;
			GridEXRow rowy = ((Node)y).cachedRow;
			int number = 0;
			int number2 = 0;

			foreach(GridEXGroup item in this.Table.Groups)
			{
				if (item.Column.ColumnType == ColumnType.BoundImage)
				{
					continue;
				}

                if (item.GroupInterval == GroupInterval.Text || 
                    item.GroupInterval == GroupInterval.Alphabetical)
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
                    
                    // Text and Alphabetical intervals compare the displayed cell text, which needs
                    // a GridEXRow even for bound columns.
                    number = item.Column.Compare(item, rowx.Cells[item.Column.ordinal].Text,
                        rowy.Cells[item.Column.ordinal].Text, false);
                }
                else if (item.GroupInterval == GroupInterval.Value)
                {
                    if (item.Column.Bound)
                    {
                        number = item.Column.Compare(item, item.Column.GetBoundValue((Node)x),
                            item.Column.GetBoundValue((Node) y), false);
                    }
                    else
                    {
                        if (rowx == null)
                        {
                            rowx = this.Table.GridEX.GetRow((Node) x);
                            ((Node)x).cachedRow = rowx;
                        }
                        if (rowy == null)
                        {
                            rowy = this.Table.GridEX.GetRow((Node)y);
                            ((Node)y).cachedRow = rowy;
                        }
                        number = item.Column.Compare(item, rowx.Cells[item.Column.ordinal].Value,
                            rowy.Cells[item.Column.ordinal].Value, false);
                    }
                }
                else
                {
                    // Any interval other than Text, Alphabetical or Value compares with the last
                    // argument true.
                    if (item.Column.Bound)
                    {
                        number = item.Column.Compare(item, item.Column.GetBoundValue((Node)x),
                            item.Column.GetBoundValue((Node)y),true);
                    }
                    else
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
                        number = item.Column.Compare(item, rowx.Cells[item.Column.ordinal].Value,
                            rowy.Cells[item.Column.ordinal].Value, true);
                    }

                    // Only the first such group that ties records a second comparison with the
                    // last argument false, negated for descending order. That result counts only
                    // if every group ties.
                    if (number == 0 && number2 == 0)
                    {
                        if (item.Column.Bound)
                        {
                            number2 = item.Column.Compare(item, item.Column.GetBoundValue((Node)x),
                                item.Column.GetBoundValue((Node)y), false);
                        }
                        else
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
                            number2 = item.Column.Compare(item, rowx.Cells[item.Column.ordinal].Value,
                                rowy.Cells[item.Column.ordinal].Value, false);
                        }
                        if (item.SortOrder == SortOrder.Descending)
                        {
                            number2 = -number2;
                        }
                    }
                }

				if (number != 0)
				{
					if (item.SortOrder == SortOrder.Descending)
					{
						return -number;
					}
					return number;
				}
			}

            if (number2 != 0)
			{
                return number2;
			}

			// Final tie-breaker on Id, so two rows never compare equal: Ids 4 and 9 give a
			// negative result.
			object o1 = ((Node)x).Id;
			object o2 = ((Node)y).Id;
			return ((IComparable) o1).CompareTo(o2);
		}

		#endregion
	}
}
