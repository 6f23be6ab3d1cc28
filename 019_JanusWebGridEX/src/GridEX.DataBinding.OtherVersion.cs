using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		internal void SyncCurrentRowWithPage()
		{
			if (AllowPaging == AllowPaging.Custom)
				return;
			if (KeepSelectionOnSort && y())
			{
				if (this._currentRow == null)
					c(this.SelectedItems.a());

				if (this._currentRow != null && this._currentRow.IsVisible)
				{
					int pageIndex = this.bbc(this._currentRow);
					if (this.b() != pageIndex && !agk && pageIndex > 0 && pageIndex <= g())
					{
						agl = true;
						this.bcl(b(), pageIndex);
						agl = false;
					}
				}
				else
					this.SelectFirstRowInPage();
			}
			else if (y())
			{
				if (this.SelectedItems.Count == 0)
					this.SelectFirstRowInPage();
				else if (this.SelectedItems.Count > 0 && this.SelectionMode != SelectionMode.NoSelection)
				{
					try
					{
						if (this.b() != this.bbc(this.SelectedItems[0].GetRow()))
							this.SelectFirstRowInPage();
					}
					catch
					{
					}
				}
			}
			else
			{
				if (this._currentRow == null)
					c(this.SelectedItems.a());
				if (this._currentRow != null)
				{
					if ((this.RowStateMode != RowStateMode.Lite && !this._currentRow.IsVisible) || !this._currentRow.p())
					{
						c((GridEXRow)null);
						this.SelectedItems.Clear();
					}
				}
			}
		}
	}
}
