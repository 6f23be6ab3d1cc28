using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Resources;
using System.Globalization;
using System.Reflection;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.GridEX.Design;
using CA = System.ComponentModel.DesignerSerializationVisibility;

namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
        internal int GetFixedHeight()
        {
            int res = 0;
            if (GroupByBoxVisible)
            {
                foreach (GridEXTable table in Tables)
                {
                    if (table.Groups.Count > 0)
                    {
                        res += GridEXHelper.GetUnitValue(table.d().Height);
                    }
                }
                if (res == 0)
                {
                    res += GridEXHelper.GetUnitValue(this.HeaderFormatStyle.Height);
                }
                res += 11;
            }
            if (RootTable.b() == InheritableBoolean.True)
            {
                if (this.RootTable.CellLayoutMode == CellLayoutMode.UseColumnSets && RootTable.ColumnSets.Count > 0)
                {
                    res += GridEXHelper.GetUnitValue(RootTable.d().Height) * RootTable.ColumnSetRowCount;
                }
                else if (this.RootTable.CellLayoutMode == CellLayoutMode.UseColumns)
                {
                    res += GridEXHelper.GetUnitValue(RootTable.d().Height);
                }
            }
            if (RootTable.HasNewRow && RootTable.NewRowPosition == Janus.Web.GridEX.NewRowPosition.TopRow)
            {
                res += GridEXHelper.GetUnitValue(RootTable.VisibleRow.Height);
                res += 5;
            }
            if (RootTable.HasTotalRow && TotalRowPosition == Janus.Web.GridEX.TotalRowPosition.BottomFixed)
            {
                res += GridEXHelper.GetUnitValue(RootTable.TotalRow.Height);
                res += 5;
            }
            //if size filter row
            if (this.FilterMode != Janus.Web.GridEX.FilterMode.None)
            {
                if (this.FilterRowFormatStyle.Height.IsEmpty)
                {
                    res += 20;
                }
                else
                {
                    res += GridEXHelper.GetUnitValue(this.FilterRowFormatStyle.Height);
                }
                res += 5;
            }
            if (y())
            {
                if (PageNavigatorSettings.HasBottomNavigator())
                {
                    res += PageNavigatorSettings.GetPageNavigatorHeight();
                }
                if (PageNavigatorSettings.HasTopNavigator())
                {
                    res += PageNavigatorSettings.GetPageNavigatorHeight();
                }
            }
            if (showCheckedItemsPanel())
            {
                GridEXDropDown gd =  this as GridEXDropDown;
                if (gd.a() != null && gd.a() is Janus.Web.GridEX.EditControls.CheckedComboBox)
                {
                    res += 30;
                }
            }
            
            if (afw && (res - 16 >= 0))
            {
                res -= 16;
            }
            return res;
        }
	}
}
