using System;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Common = Janus.Web.Common;
using Localization = Janus.Web.Localization;
using Data = Janus.Data;
using Design = Janus.Web.GridEX.Design;
using System.Security;
using System.Resources;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		private void CreateInsertRowTemplate()
		{
			if (this.newRowPosition != null && this.insertRowTemplateData != null)
			{
				for (int i = 0; i < this.newRowPosition.Count; i++)
				{
					this.PerformingModeFlag = true;
					GridEXRow insertRow = this.insertRowTemplateData.GetRowAt((int)this.newRowPosition[i]);
					if (insertRow != null)
					{
						GridEXRowData rowData = this.insertRowTemplateData.Rows[this.newRowPosition[i]];
						string newIDCell = null;
						newIDCell = String.Format(Localization.Translate("kotfsuUfncmbufJotfsuSpxObnfp"), (int)this.newRowPosition[i]);
						if (!String.Equals(insertRow.Cells.ID, newIDCell, StringComparison.InvariantCultureIgnoreCase))
						{
							insertRow.Cells.ClearChildViewStateMemberCollections();
							insertRow.Cells.ID = newIDCell;
						}
						insertRow.BindInsertRow();
						this.Controls.Add(insertRow.Cells);
						if (this.RowStateMode != Janus.Web.GridEX.RowStateMode.Lite)
						{
							insertRow.RowStateHandle();
						}
						RowLoadEventArgs raiseEvent = new RowLoadEventArgs(insertRow);
						this.OnLoadingRow(raiseEvent);
					}
					this.PerformingModeFlag = false;
				}
			}
		}


		internal JNSAV GetJNSAV()
		{
			return (jnsavProvider.a());		
		}

        private void CreateCalendarCombos(bool isBinding)
        {
            this.calCombo = null;
            this.calendarComboEditor = null;
            if (RootTable != null)
            {
                if (this.HasCalendarDropDown || this.HasCalendarCombo)
                {
                    this.CreateTableCalendarCombos(isBinding);
                }
            }
        }
        private void CreateTableCalendarCombos(bool isBinding)
        {
            foreach (GridEXTable table in this.Tables)
            {
                if (table.IsTemplateHierarchyTable || table.ParentTable == null && this.FilterMode != Janus.Web.GridEX.FilterMode.None)
                {
                    foreach (GridEXColumn column in table.Columns)
                    {
                        if (column.Visible && column.EditType == Janus.Web.GridEX.EditType.CalendarDropDown || column.EditTypeInternal == 13 && column.Table.ParentTable == null)
                        {
                            if (this.calCombo == null)
                            {
                                this.calCombo = new CalendarPicker(this);
                                this.calCombo.Visible = false;
                            }
                        }
                        else if (column.Visible && column.EditType == Janus.Web.GridEX.EditType.CalendarCombo || column.EditTypeInternal == 14 && column.Table.ParentTable == null)
                        {
                            if (this.calendarComboEditor == null)
                            {
                                this.calendarComboEditor = new CalendarPicker(this, true);
                                this.calendarComboEditor.Visible = false;
                            }
                        }
                    }
                }
            }
        }
	}
}
