/*
 * Holds start, end, offset, extent and position values for an Owner; only Position is public.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class LayoutSlot
	{
		public int Position
		{
			get
			{
				return this.position;
			}
		}

		private int start;

		private int end;

		private int offset;

		internal Janusf Owner;

		private int extent;

		private int position;
	}
}
