using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// Event arguments for <see cref="UITab"/>.
	/// </summary>
	public class TabEventArgs : System.EventArgs
	{
		private UITabPage previousPage;
		private UITabPage page;

		/// <summary>
		/// Creates an instance of TabEventArgs.
		/// </summary>
		/// <param name="page"></param>
		public TabEventArgs(UITabPage page)
		{
			this.page = page;
		}
		
		internal TabEventArgs(UITabPage prevPage, UITabPage page)
		{
			previousPage = prevPage;
			this.page = page;
		}

		/// <summary>
		/// Gets the previously selected UI Tab page; if no previous tab page
		/// was selected it returns null
		/// </summary>
		public UITabPage PreviousPage
		{
			get { return previousPage; }
		}

		/// <summary>
		/// Gets the current selected tab page.
		/// </summary>
		public UITabPage Page
		{
			get { return page; }
		}
	}
	
	/// <summary>
	/// Event arguments for <see cref="UITab"/> events that can be canceled.
	/// </summary>
	public class TabCancelEventArgs : System.EventArgs
	{
		private UITabPage previousPage;
		private UITabPage page;
		private bool cancel;
		
		internal TabCancelEventArgs(UITabPage prevPage, UITabPage page)
		{
			previousPage = prevPage;
			this.page = page;
		}

		/// <summary>
		/// Gets the previously selected UI Tab page; if no previous tab page
		/// was selected it returns null
		/// </summary>
		public UITabPage PreviousPage
		{
			get { return previousPage; }
		}

		/// <summary>
		/// Gets the current selected tab page.
		/// </summary>
		public UITabPage Page
		{
			get { return page; }
		}
		
		/// <summary>
		/// If you set this property to true within the event handler of a cancelable
		/// event, the event will be canceled and the action that this event would perform is canceled too.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
