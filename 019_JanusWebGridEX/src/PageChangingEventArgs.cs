namespace Janus.Web.GridEX
{
	/// <summary>
	/// Provides data for the GridEX.PageChanging event.
	/// </summary>
	public class PageChangingEventArgs
	{
		private bool cancel;
		private int newPageIndex = -1;
		private int oldPageIndex = -1;

		internal PageChangingEventArgs(int oldPageIndex , int newPageIndex )
		{
			this.newPageIndex = newPageIndex;
			this.oldPageIndex = oldPageIndex;
		}

		/// <summary>
		/// Indicates whether the operation should be canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
		/// <summary>
		/// Represents the index of the new page that the GridEX control is about to navigate to.
		/// </summary>
		public int NewPageIndex
		{
			get
			{
				return this.newPageIndex;
			}
		}
		/// <summary>
		/// Represents the current page index.
		/// </summary>
		public int OldPageIndex
		{
			get
			{
				return this.oldPageIndex;
			}
		}
	}
}
