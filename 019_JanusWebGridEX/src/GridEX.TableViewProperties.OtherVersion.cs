using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using Janus.Web.GridEX.Data;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.UI.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private int RenderedRowCount {
			get {
				int ah = 0;
				GridEXRow[] ai = GetRowsInPage();
				foreach (GridEXRow @as in ai) {
					ah += @as.bgl(ai);
				}
				if (this.y() && this.NavigatorPageIndex > 1) {
					if (this.FilterMode != FilterMode.None) {
						ah++;
					}
					if (this.NewRowPosition == NewRowPosition.TopRow) {
						foreach (GridEXTable by in this.Tables) {
							if (by.g()) {
								ah++;
								break;
							}
						}
					}
				}
				return ah;
			}
		}
	}
}
