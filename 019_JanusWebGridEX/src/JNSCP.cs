/*
 * Orders grid rows by the value each row yields for a group, comparing with the group column's own
 * comparison and reversing the order when the group sorts descending.
 */
using System.Collections.Generic;
using System.Web.UI;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Data;
using System.Collections;
namespace Janus.Web.GridEX
{
    internal class JNSCP : IComparer
	{
        public JNSCP(GridEXGroup group)
        {
            this.group = group;
        }
        private GridEXGroup group;
		int IComparer.Compare(object x, object y)
		{
            GridEXRow row1 = (GridEXRow)x;
            GridEXRow row2 = (GridEXRow)y;
            object valueToCompare = group.GetCellValue(row1);
            object valueToCompare2 = group.GetCellValue(row2);
            int result = group.Column.Compare(valueToCompare, valueToCompare2);
            // Descending groups invert the column result: 1 becomes -1 and -1 becomes 1, while
            // zero stays zero so rows with equal group values remain tied.
            if (group.SortOrder == SortOrder.Descending)
            {
                if (result == 1)
                    result = -1;
                else if (result != 0)
                    result = 1;
            }
			return result;
		}
	}
}
