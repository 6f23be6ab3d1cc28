/*
 * Orders GridEXValueListItem objects by their Text using string.CompareTo, and throws
 * InvalidOperationException when either argument is not such an item.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX
{
	internal class ValueListItemTextComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			if (!(x is GridEXValueListItem) || !(y is GridEXValueListItem))
			{
				throw new InvalidOperationException();
			}
			string text = ((GridEXValueListItem)x).Text;
			string text2 = ((GridEXValueListItem)y).Text;
			return text.CompareTo(text2);
		}
	}
}
