/*
 * Event argument whose NewRow object a handler can set. It stays null until a handler assigns it.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;

namespace Janus.Windows.GridEX
{
	public class GetNewRowEventArgs : EventArgs
	{
		private object newRowCreated;

		internal GetNewRowEventArgs()
		{
		}

		public object NewRow
		{
			get
			{
				return newRowCreated;
			}
			set
			{
				newRowCreated = value;
			}
		}
	}
}
