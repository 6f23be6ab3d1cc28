using System.Drawing;
using System.Drawing.Design;
using System.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Web.GridEX.Internal;
#if ENTERPRISE
#endif

namespace Janus.Web.GridEX
{
	/// <summary>
    /// Contains data about the GridEX.PageSizeChanging event that occurs when 
    /// users attempt to change the page size.
	/// </summary>
	public class PageSizeChangingEventArgs
	{
		private bool cancel;
		private int oldPageSize =-1;
        private int newPageSize =-1;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageSizeChangingEventArgs"/> class.
        /// </summary>
        /// <param name="oldPageSize">Size of the old page.</param>
        /// <param name="newPageSize">Size of the new page.</param>
		internal PageSizeChangingEventArgs(int oldPageSize, int newPageSize)
		{
			this.oldPageSize = oldPageSize;
            this.newPageSize = newPageSize;
		}

		#region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the event should be cancelled. 
        /// True to cancel the event otherwise, False.
        /// </summary>
        /// <value><c>true</c> if cancel; otherwise, <c>false</c>.</value>
		public bool Cancel
		{
			get	{return this.cancel;}
			set {this.cancel = value;}
		}

		/// <summary>
		/// Gets the old PageSize of the GridEX
		/// </summary>
		public int OldPageSize
		{
			get	{return this.oldPageSize;}
		}

		/// <summary>
		/// Gets or sets the new PageSize for the GridEX
		/// </summary>
		public int NewPageSize
		{
			get	{return this.newPageSize;}
			set	{this.newPageSize = value;}
		}
		#endregion
	}
}
