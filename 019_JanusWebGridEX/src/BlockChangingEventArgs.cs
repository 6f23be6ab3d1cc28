using System.Web.UI;
using System.Web.UI.WebControls;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Provides data for the BlockChanging event.
	/// </summary>
	public class BlockChangingEventArgs
	{
        bool cancel;
		int _newBlockIndex = -1, _oldBlockIndex = -1;

		internal BlockChangingEventArgs(int oldBlockIndex, int newBlockIndex)
		{
			_oldBlockIndex = oldBlockIndex;
			_newBlockIndex = newBlockIndex;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the block change should be canceled.
		/// </summary>
		public bool Cancel
		{
			get{ return cancel; }
			set{ cancel = value; }
		}

		/// <summary>
		/// Gets the old block index. This property is read-only.
		/// </summary>
        public int OldBlockIndex
		{
			get{ return _oldBlockIndex; }
		}

		/// <summary>
		/// Gets or sets the new block index.
		/// </summary>
        public int NewBlockIndex
		{
			get{ return _newBlockIndex; }
			set{ _newBlockIndex = value; }
		}
	}
}
