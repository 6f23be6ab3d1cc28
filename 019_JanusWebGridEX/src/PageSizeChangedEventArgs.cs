/*
 * Carries the new page size for a page-size change, fixed at construction.
 */
namespace Janus.Web.GridEX
{
	public class PageSizeChangedEventArgs 
	{
		private int pageSize = -1;

		internal PageSizeChangedEventArgs(int pageSize)
		{
			this.pageSize = pageSize;
		}

		public int PageSize
		{
			get
			{
				return pageSize;
			}
		}
	}
}
