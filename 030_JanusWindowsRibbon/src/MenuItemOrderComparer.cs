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
			if (!(x is JNSW) || !(y is JNSW))
				throw new InvalidOperationException();
			JNSW jI = (JNSW)x;
			JNSW jI2 =(JNSW)y;
			if (jI.CommandType == CommandType.Gallery && jI2.CommandType != CommandType.Gallery)
			{
				return 1;
			}
			if (jI2.CommandType == CommandType.Gallery && jI.CommandType != CommandType.Gallery)
			{
				return -1;
			}
			return jI.m_Order.CompareTo(jI2.m_Order);
		}
		
		#endregion
	}
}
