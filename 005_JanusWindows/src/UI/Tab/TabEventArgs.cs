using System;

namespace Janus.Windows.UI.Tab
{
	/// <summary>
	/// Event arguments for events which raise and the page has been changed.
	/// </summary>
	public class TabEventArgs : EventArgs
	{
		UITabPage previousPage = null;
		UITabPage page = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="TabEventArgs"/> class.
		/// </summary>
		/// <param name="page">Page associated to the event.</param>
		public TabEventArgs(UITabPage page)
		{
			this.page = page;
		}

		/// <summary>
		/// Used when the bar raises a change with both pages known; the public constructor leaves
		/// PreviousPage null.
		/// </summary>
		internal TabEventArgs(UITabPage prevPage, UITabPage page)
		{
			this.previousPage = prevPage;
			this.page = page;
		}

		/// <summary>
		/// The value that was previously selected.
		/// </summary>
		public UITabPage PreviousPage
		{
			get { return previousPage; }
		}

		/// <summary>
		/// The new value that is takes the place of the previous value.
		/// </summary>
		public UITabPage Page
		{
			get { return page; }
		}
	}

	/// <summary>
	/// Event arguments for events which raise while the page is been changed.
	/// </summary>
	public class TabCancelEventArgs : EventArgs
	{
		UITabPage previousPage = null;
		UITabPage page = null;
		/// <summary>
		/// Starts false, so the change proceeds unless a handler sets Cancel to true.
		/// </summary>
		bool cancel = false;

		/// <summary>
		/// Only created internally, so handlers receive but never construct these arguments.
		/// </summary>
		internal TabCancelEventArgs(UITabPage prevPage, UITabPage page)
		{
			this.previousPage = prevPage;
			this.page = page;
		}

		/// <summary>
		/// The value that was previously selected.
		/// </summary>
		public UITabPage PreviousPage
		{
			get { return previousPage; }
		}

		/// <summary>
		/// The new value that is takes the place of the previous value.
		/// </summary>
		public UITabPage Page
		{
			get { return page; }
		}

		/// <summary>
		/// Specifies if cancel the process.
		/// </summary>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
