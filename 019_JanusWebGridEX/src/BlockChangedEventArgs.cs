/*
 * Carries the old and new block indexes of a block change as read-only values that are set once by
 * an internal constructor.
 */
namespace Janus.Web.GridEX
{
	public class BlockChangedEventArgs 
	{
		private int oldBlockIndex = -1;
		private int newBlockIndex = -1;

		internal BlockChangedEventArgs(int oldBlockIndex, int newBlockIndex)
		{
			this.oldBlockIndex = oldBlockIndex;
			this.newBlockIndex = newBlockIndex;
		}

		public int OldBlockIndex
		{
			get
			{
				return oldBlockIndex;
			}
		}

		public int NewBlockIndex
		{
			get
			{
				return newBlockIndex;
			}
		}

	}
}
