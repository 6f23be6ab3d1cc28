using System;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// Gets a value indicating whether [needs paging].
		/// </summary>
		/// <value><c>true</c> if [needs paging]; otherwise, <c>false</c>.</value>
		internal bool NeedsPaging {
			get {
				if (this._ensureClean) {
					this.EnsureClean();
					this.PopulateGrid(false);
				}
				if (this.PagingMode == PagingMode.AllRows) {
					if (this._infinitePagingDataLoaded == null) {
						if (this._gridDataBinder == null)
							return false;
						this._infinitePagingDataLoaded = false;
						int counter = 0;
						foreach (JanusRow row in this.GetPrimaryRowsPresentation()) {
							if (row.Visible)
								counter++;
							if (counter > this.PageCount) {
								_infinitePagingDataLoaded = true;
								break;
							}
						}
					}
					return (bool)this._infinitePagingDataLoaded;
				}
				else {
					if (this._needPageCount == null) {
						if (this._gridDataBinder == null)
							return false;
						this._needPageCount = false;
						int counter = 0;
						foreach (JanusRow row in this.GetPrimaryRowsPresentation()) {
							if (GridEXRow.IsDataRow(row) && row.Visible)
								counter++;
							if (counter > this.PageCount) {
								_needPageCount = true;
								break;
							}
						}
					}
					return (bool)this._needPageCount;
				}
			}
		}
		/// <summary>
		/// Determines if we need page count and the paging is activated.
		/// </summary>
		/// <value>True if must show page count, otherwise false.</value>
		internal bool MustShowPageCount {
			get {
				if (this.AllowPaging == AllowPaging.Never)
					return false;

				if (this.AllowPaging == AllowPaging.Always || this.AllowPaging == AllowPaging.Custom)
					return true;

				return this.NeedsPaging;
			}
		}
	}
}
