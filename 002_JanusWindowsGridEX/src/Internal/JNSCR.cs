/*
 * Orders JNSBF items by the HierarchyLevel of a(), deepest first, and breaks ties by ajk in
 * ascending order.
 */
using System;
using System.Collections;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Internal
{
	internal class JNSCR : IComparer
	{
		internal JNSCR()
		{
		}

		#region IComparer Members

		int IComparer.Compare(object x, object y) 
		{
			int a = ((JNSBF) x).a().HierarchyLevel;
			int b = ((JNSBF) y).a().HierarchyLevel;
			int c = -a.CompareTo(b);
			if (c == 0)
			{
                a = ((JNSBF) x).ajk;
                b = ((JNSBF) y).ajk;
				return a.CompareTo(b);
			}
			return c;
		}

		#endregion
	}
}
