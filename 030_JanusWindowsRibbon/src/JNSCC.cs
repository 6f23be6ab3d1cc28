using System;
using System.Collections.Generic;
using System.Collections;
namespace Janus.Windows.Ribbon
{
	///<exclude/>
	internal class JNSCC : IComparer
	{
		internal JNSCC()
		{
		}
		#region IComparer Members
		
		public int Compare(object x, object y)
		{
			if (!(x is JNSI) || !(y is JNSI))
				throw new InvalidOperationException();
			JNSI jI = (JNSI)x;
			JNSI jI2 =(JNSI)y;
			if (jI.CommandType == CommandType.Gallery && jI2.CommandType != CommandType.Gallery)
			{
				return 1;
			}
			if (jI2.CommandType == CommandType.Gallery && jI.CommandType != CommandType.Gallery)
			{
				return -1;
			}
			return ((JNSH)jI).a().CompareTo(((JNSH)jI2).a());
		}
		
		#endregion
	}
}
