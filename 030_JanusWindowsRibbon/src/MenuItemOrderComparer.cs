/*
 * Orders layout items for a menu, putting gallery items after all other items and otherwise
 * sorting by m_Order ascending.
 */
using System;
using System.Collections.Generic;
using System.Collections;
namespace Janus.Windows.Ribbon
{
	///<exclude/>
	internal class MenuItemOrderComparer : IComparer
	{
		internal MenuItemOrderComparer()
		{
		}
		#region IComparer Members
		
		public int Compare(object x, object y)
		{
			// A null or non-LayoutItem argument throws.
			if (!(x is LayoutItem) || !(y is LayoutItem))
				throw new InvalidOperationException();
			LayoutItem jI = (LayoutItem)x;
			LayoutItem jI2 =(LayoutItem)y;
			if (jI.CommandType == CommandType.Gallery && jI2.CommandType != CommandType.Gallery)
			{
				return 1;
			}
			if (jI2.CommandType == CommandType.Gallery && jI.CommandType != CommandType.Gallery)
			{
				return -1;
			}
			// Reached when both or neither are galleries, e.g. orders 3 and 5 give a negative
			// result, so 3 comes first.
			return jI.m_Order.CompareTo(jI2.m_Order);
		}
		
		#endregion
	}
}
