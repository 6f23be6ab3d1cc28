using System.Collections;

namespace Janus.Data
{
	/// <summary>
	/// Compares two <see cref="JanusDataRow"/>s.
	/// </summary>
	/// <remarks>
	/// It takes into account fields in <see cref="IJanusTable.SortFields"/>.
	/// </remarks>
	public class JanusDataRowComparer : IComparer
	{
		internal long compareCount;
		IJanusTable tableSortKey;
		JanusSortFieldBase[] fieldSortKeys;

		/// <summary>
		/// Initializes a new instance of the <see cref="JanusDataRowComparer" /> class.
		/// </summary>
		/// <param name="table">Table which contains the fields and sort instructions.</param>
		public JanusDataRowComparer(IJanusTable table)
		{
			this.tableSortKey = table;
			fieldSortKeys = new JanusSortFieldBase[table.SortFields.Count];
			for(int i = 0; i < table.SortFields.Count; i++)
				fieldSortKeys[i] = (JanusSortFieldBase)table.SortFields[i];
		}

		internal bool IsSorted(ArrayList rows)
		{
			for(int i = rows.Count-1; i > 0; i--)
			{
				JanusDataRow jdr = rows[i] as JanusDataRow;
				JanusDataRow beforejdr = rows[i-1] as JanusDataRow;
				if(Compare(jdr, beforejdr) < 0)
					return false;
			}
			return true;
		}


		/// <summary>
		/// Compare two <see cref="JanusDataRow"/>s
		/// </summary>
		/// <returns>1 if row1 is greater row2. -1 if row1 is less than row2. 0 if row1 and row2 are equals.</returns>
		public int Compare(JanusDataRow drx, JanusDataRow dry)
		{
			this.compareCount++;
			int result = 0;
			
			for(int i = 0; i < this.fieldSortKeys.Length; i++)
			{
				result = fieldSortKeys[i]._Compare(drx.sortValues[i], dry.sortValues[i]);
				if(result != 0)
					return result;
			}

			return drx.Table.CompareRows(drx, dry);
		}
		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
			return Compare((JanusDataRow)x, (JanusDataRow)y);
		}
		#endregion
	}
}
