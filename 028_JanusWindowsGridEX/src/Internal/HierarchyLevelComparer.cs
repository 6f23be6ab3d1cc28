/*
 * Orders Janusx items by the HierarchyLevel of their ax() result, highest level first.
 */
using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	internal class HierarchyLevelComparer : IComparer
	{
		int IComparer.Compare(object x, object y)
		{
			int hierarchyLevel = ((Janusx)x).ax().HierarchyLevel;
			int hierarchyLevel2 = ((Janusx)y).ax().HierarchyLevel;
			return -hierarchyLevel.CompareTo(hierarchyLevel2);
		}
	}
}
