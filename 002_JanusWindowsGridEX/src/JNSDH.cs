/*
 * Orders value list items by their Text using culture-sensitive string comparison, and throws for
 * any object that is not a value list item.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX
{
	internal class JNSDH : IComparer
	{
		internal JNSDH()
		{
		}
		#region IComparer Members

		public int Compare(object x, object y)
		{
			if (!(x is GridEXValueListItem) || !(y is GridEXValueListItem))
				throw new InvalidOperationException();
			string text1 = ((GridEXValueListItem)x).Text;
			string text2 = ((GridEXValueListItem)y).Text;
			return text1.CompareTo(text2);
		}
		#endregion
	}
}
