/*
 * Holds start, end, offset, count and size values with an owner; only size is exposed, through
 * GetSize.
 */
using System.Runtime.CompilerServices;

namespace Janus.Windows.GridEX.Internal
{
	internal class LayoutPosition
	{
		private int start;

		private int end;

		private int offset;

		internal Janusr owner;

		private int count;

		private int size;

		[SpecialName]
		public int GetSize()
		{
			return this.size;
		}
	}
}
