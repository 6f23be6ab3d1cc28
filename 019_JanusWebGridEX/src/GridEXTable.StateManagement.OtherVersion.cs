using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal void ResetViewState()
		{
			if (this.viewState != null)
			{
				GridEXHelper.SetBagDirty(this.viewState);
			}
			if ((object)Columns != null)
			{
				Columns.axs();
			}
			if ((object)CustomGroups != null)
			{
				CustomGroups.TrackItemsViewState();
			}
			if ((object)Groups != null)
			{
				Groups.b();
			}
			if ((object)GroupHeaderTotals != null)
			{
				GroupHeaderTotals.TrackItemsViewState();
			}
			if (this.compositeDataKeyMembers != null)
			{
				this.compositeDataKeyMembers.a();
			}
			if ((object)SelfReferencingSettings != null)
			{
				SelfReferencingSettings.b();
			}
			if (this.formatConditions != null)
			{
				this.formatConditions.avh();
			}
			if (this.columnSets != null)
			{
				this.columnSets.e();
			}
			if ((object)SortKeys != null)
			{
				SortKeys.atp();
			}
			if ((object)StoredFilters != null)
			{
				StoredFilters.a();
			}
			if ((object)FilterApplied != null)
			{
				FilterApplied.aya();
			}
			if ((object)ChildTables != null)
			{
				for (int i = 0; i < ChildTables.Count; i++)
				{
					ChildTables[i].ResetViewState();
				}
			}
			if (this.formatStyle1 != null)
			{
				this.formatStyle1.r();
			}
			if (this.formatStyle2 != null)
			{
				this.formatStyle2.r();
			}
			if (this.formatStyle5 != null)
			{
				this.formatStyle5.r();
			}
			if (this.formatStyle6 != null)
			{
				this.formatStyle6.r();
			}
			if (this.formatStyle7 != null)
			{
				this.formatStyle7.r();
			}
			if (this.formatStyle8 != null)
			{
				this.formatStyle8.r();
			}
			if (this.formatStyle3 != null)
			{
				this.formatStyle3.r();
			}
			if (this.formatStyle10 != null)
			{
				this.formatStyle10.r();
			}
			if (this.formatStyle11 != null)
			{
				this.formatStyle11.r();
			}
			if (this.formatStyle12 != null)
			{
				this.formatStyle12.r();
			}
			if ((object)this.groupCondition != null)
			{
				this.groupCondition.d();
			}
		}
	}
}
