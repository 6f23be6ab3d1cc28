using System;
using System.Collections;

namespace Janus.Windows.GridEX.Internal
{
	///<exclude/>
	/// <summary>
	/// Sort rows collection in inverse order, with the inner groups rows first.
	/// </summary>
	internal class HierarchyLevelComparer : IComparer
	{
		#region " Constructors "
		internal HierarchyLevelComparer()
		{
		}
		#endregion
		#region IComparer Members

		int IComparer.Compare(object x, object y)
		{
			int levelX = ((JNSBG) x).a().HierarchyLevel;
			int levelY = ((JNSBG) y).a().HierarchyLevel;
			return -levelX.CompareTo(levelY);
		}
		#endregion
	}
}
