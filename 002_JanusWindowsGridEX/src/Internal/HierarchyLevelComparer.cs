/*
 * Orders items by descending HierarchyLevel of aw() on each Janusa8, negating the ascending
 * comparison.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal class HierarchyLevelComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			int hierarchyLevel = ((Janusa8)x).aw().HierarchyLevel;
			int hierarchyLevel2 = ((Janusa8)y).aw().HierarchyLevel;
			return -hierarchyLevel.CompareTo(hierarchyLevel2);
		}
	}
}
