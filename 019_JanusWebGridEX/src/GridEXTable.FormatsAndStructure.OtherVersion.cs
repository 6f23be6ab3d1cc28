using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Data;
using System.Reflection;
using System.Security.Permissions;
using System.Globalization;
using System.Text;
using Janus.Web.GridEX.Design;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.Configuration;
using System.ComponentModel.Design;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
        internal void atd()
        {
            try
            {
                string text = string.Empty;
                object obj = null;
                StringBuilder stringBuilder = new StringBuilder();
                foreach (GridEXColumn gridEXColumn in Columns)
                {
                    if (stringBuilder.Length > 0)
                    {
                        stringBuilder.Append("/");
                    }
                    if (bt == null)
                    {
                        text = "0,0";
                    }
                    else
                    {
                        obj = bt[gridEXColumn.e()];
                        if (obj == null)
                        {
                            text = "0,0";
                        }
                        else
                        {
                            text = string.Empty;
                            foreach (string value in (ArrayList)obj)
                            {
                                if (text.Length > 0)
                                {
                                    text += ",";
                                }
                                text += value;
                            }
                            text = "0," + text + "0";
                        }
                    }
                    string clientID = string.Empty;
                    try
                    {
                        clientID = GridEX.Page.Server.HtmlEncode(gridEXColumn.Key);
                    }
                    catch
                    {
                    }
                    bool flag = h();
                    bool flag2 = ParentTable == null && GridEX.FilterMode != FilterMode.None;
                    stringBuilder.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24},{25},{26},{27},{28},{29},{30},{31},{32},{33}", gridEXColumn.e(), // 0
                        clientID, // 1
                        gridEXColumn.ActAsSelector || gridEXColumn.ShowRowSelector ? 1 : 0, // 2
                        gridEXColumn.Visible && gridEXColumn.AllowDrag && GridEX.AllowColumnDrag ? 1 : 0, // 3
                        gridEXColumn.Visible && gridEXColumn.AllowGroup ? 1 : 0, // 4
                        gridEXColumn.Visible && gridEXColumn.AllowSize ? 1 : 0, // 5
                        gridEXColumn.Visible && gridEXColumn.AllowSort ? 1 : 0, // 6
                        gridEXColumn.Position, // 7
                        gridEXColumn.Visible && gridEXColumn.Selectable ? 1 : 0, // 8
                        (!o() && gridEXColumn.Visible) || (o() && gridEXColumn.ColumnSet != null && gridEXColumn.ColumnSet.Visible && gridEXColumn.Visible) ? 1 : 0, // 9
                        o() && gridEXColumn.ColumnSet != null && gridEXColumn.Visible ? gridEXColumn.ColumnSetColumn : -1, // 10
                        GridEX.Hierarchical && (HierarchicalMode == HierarchicalMode.SelfReferencing || HierarchicalMode == HierarchicalMode.SelfReferencingChildList) && SelfReferencingSettings.a() && SelfReferencingSettings.ExpandColumn == gridEXColumn && !SelfReferencingSettings.AllowExpandColumnSwapping ? 1 : 0, // 11
                        text, // 12
                        (int)gridEXColumn.ColumnType, // 13
                        (flag || flag2) && gridEXColumn.EditType != EditType.NoEdit && !gridEXColumn.ReadOnly ? (int)gridEXColumn.EditType : -1, // 14
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox ? gridEXColumn.d() : null, // 15
                        flag || flag2 ? (int)gridEXColumn.EditTarget : -1, // 16
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox || (flag2 && gridEXColumn.FilterEditType == FilterEditType.TextBox) ? gridEXColumn.MaxLength : -1, // 17
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox ? (int)gridEXColumn.ScrollBars : -1, // 18
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox && ((gridEXColumn.ColumnSet != null && (gridEXColumn.RowSpan > 1 || gridEXColumn.WordWrap)) || (gridEXColumn.ColumnSet == null && gridEXColumn.WordWrap)) ? 1 : 0, // 19
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox || (flag2 && gridEXColumn.FilterEditType == FilterEditType.TextBox) ? (int)gridEXColumn.CharacterCasing : -1, // 20
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox ? (int)gridEXColumn.InvalidValueAction : -1, // 21
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox ? gridEXColumn.InvalidValueMessage : null, // 22
                        (flag || flag2) && gridEXColumn.EditType == EditType.TextBox || flag2 ? (gridEXColumn.PasswordChar == 0 ? null : gridEXColumn.PasswordChar.ToString()) : null, // 23
                        (flag || (flag2 && (gridEXColumn.FilterEditType == FilterEditType.MultiColumnComboList || gridEXColumn.FilterEditType == FilterEditType.MultiColumnDropDownList))) && (gridEXColumn.EditType == EditType.MultiColumnCombo || gridEXColumn.EditType == EditType.MultiColumnDropDown) && gridEXColumn.DropDown != null ? gridEXColumn.DropDown.ClientID : null, // 24
                        flag2 ? (int)gridEXColumn.FilterEditType : -1, // 25
                        flag2 ? ((gridEXColumn.FilterEditType == FilterEditType.TextBox || gridEXColumn.FilterEditType == FilterEditType.TextBoxWithError) ? gridEXColumn.auo() : string.Empty) : string.Empty, // 26
                        gridEXColumn.IsGrouped ? 1 : -1, // 27
                        gridEXColumn.LimitToList ? 1 : -1, // 28
                        (flag && (gridEXColumn.EditType == EditType.CalendarCombo || gridEXColumn.EditType == EditType.CalendarDropDown)) || (flag2 && (gridEXColumn.FilterEditType == FilterEditType.CalendarCombo || gridEXColumn.FilterEditType == FilterEditType.CalendarDropDown)) ? GetDateFormatString(gridEXColumn) : "0,0", // 29
                        gridEXColumn.MultipleValues ? 1 : 0, // 30
                        gridEXColumn.ShowRowSelector ? 1 : 0, // 31
                        (int)gridEXColumn.aum(), // 32
                        (int)gridEXColumn.FilterRowComparison // 33
                        );
                }
                if (GridEX.T)
                {
                    GridEX.ahr.AppendFormat("Columns_{0}:[{1}],", e(), stringBuilder.ToString());
                }
                else
                {
                    GridEX.ahr.AppendFormat("\"Columns_{0}\":[{1}],", e(), stringBuilder.ToString());
                }
                if (t())
                {
                    StringBuilder stringBuilder2 = new StringBuilder();
                    if (GridEXStyles != null && GridEXStyles.Column != null)
                    {
                        a(stringBuilder2, 0, GridEXStyles.Column.ClassName);
                    }
                    if (GridEXStyles != null && GridEXStyles.PreviewRow != null)
                    {
                        a(stringBuilder2, 1, GridEXStyles.PreviewRow.ClassName);
                    }
                    if (bo.a() != null && GridEXStyles.GroupRow != null)
                    {
                        a(stringBuilder2, 36, GridEXStyles.GroupRow.ClassName);
                    }
                    if (GridEXStyles != null && GridEXStyles.TotalRow != null)
                    {
                        a(stringBuilder2, 37, GridEXStyles.TotalRow.ClassName);
                    }
                    if (GridEX.AlternatingColors)
                    {
                        if (GridEXStyles != null && GridEXStyles.AlternatingRow != null)
                        {
                            a(stringBuilder2, 2, GridEXStyles.AlternatingRow.ClassName);
                        }
                        if (GridEXStyles != null && GridEXStyles.AlternatingPreviewRow != null)
                        {
                            a(stringBuilder2, 3, GridEXStyles.AlternatingPreviewRow.ClassName);
                        }
                    }
                    if (PreviewRow)
                    {
                        a(stringBuilder2, 5, GridEXStyles.PreviewRowSelector.ClassName);
                        a(stringBuilder2, 6, GridEXStyles.PreviewRowEvenRow.ClassName);
                        if (GridEX.AlternatingColors)
                        {
                            a(stringBuilder2, 4, GridEXStyles.PreviewRowOddRow.ClassName);
                        }
                    }
                    if (Groups != null && Groups.Count > 0)
                    {
                        a(stringBuilder2, 14, GridEXStyles.GroupHeaderRow.ClassName);
                        a(stringBuilder2, 30, GridEXStyles.GroupHeaderTotalRow.ClassName);
                        if (GetGroupTotalRow() != GroupTotals.Never)
                            a(stringBuilder2, 28, GridEXStyles.GroupTotalRow.ClassName);
                    }
                    if (n() && GridEXStyles.ColumnSetRow != null)
                    {
                        a(stringBuilder2, 7, GridEXStyles.ColumnSetRow.ClassName);
                    }
                    if (g())
                        a(stringBuilder2, 20, GridEXStyles.ErrorMessage.ClassName);
                    if (ParentTable == null && GridEX.FilterMode != FilterMode.None)
                        a(stringBuilder2, 26, GridEXStyles.Filter.ClassName);
                    if (o() && q())
                    {
                        a(stringBuilder2, 33, String.Format("{0},{0}_BottomRight,{0}_Right,{0}_TopRight", GridEXStyles.Column.ClassName));
                        a(stringBuilder2, 34, String.Format("{0},{0}_BottomRight,{0}_Right,{0}_TopRight", GridEXStyles.PreviewRow.ClassName));
                    }
                    if (GridEX.T)
                        GridEX.ahr.AppendFormat("ClassNames_{0}:[{1}],", e(), stringBuilder2.ToString());
                    else
                        GridEX.ahr.AppendFormat("\"ClassNames_{0}\":[{1}],", e(), stringBuilder2.ToString());
                }
                else
                {
                    if (GridEX.T)
                        GridEX.ahr.AppendFormat("ClassNames_{0}:[0,0],", e());
                    else
                        GridEX.ahr.AppendFormat("\"ClassNames_{0}\":[0,0],", e());
                }
                if (ChildTables != null)
                {
                    for (int i = 0; i < ChildTables.Count; i++)
                        ChildTables[i].atd();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        internal void ate()
        {
            if (GridEX != null && !GridEX.IsDesignMode())
            {
                GridEX.DiscardShownRows();
                GridEX.c(false);
                GridEX.activeRows = null;
            }
        }

        private void b(GridEXFormatStyle style)
        {
            switch (style.apg)
            {
                case "ParentItemStyle":
                    if (this.formatStyle1 == null)
                    {
                        this.formatStyle1 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle1.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle1).TrackViewState();
                    break;
                case "ParentItemAlternatingStyle":
                    if (this.formatStyle4 == null)
                    {
                        this.formatStyle4 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle4.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle4).TrackViewState();
                    break;
                case "GroupStyle":
                    if (this.formatStyle5 == null)
                    {
                        this.formatStyle5 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle5.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle5).TrackViewState();
                    break;
                case "TotalsRowStyle":
                    if (this.formatStyle3 == null)
                    {
                        this.formatStyle3 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle3.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle3).TrackViewState();
                    break;
                case "PreviewRowStyle":
                    if (this.formatStyle9 == null)
                    {
                        this.formatStyle9 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle9.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle9).TrackViewState();
                    break;
                case "PreviewRowSelectorStyle":
                    if (this.formatStyle10 == null)
                    {
                        this.formatStyle10 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle10.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle10).TrackViewState();
                    break;
                case "PreviewRowAlternatingStyle":
                    if (this.formatStyle11 == null)
                    {
                        this.formatStyle11 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle11.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle11).TrackViewState();
                    break;
                case "my":
                    if (this.formatStyle12 == null)
                    {
                        this.formatStyle12 = new GridEXFormatStyle(GridEX);
                    }
                    this.formatStyle12.MergeWith(style);
                    if (this._IsTrackingViewStateTable)
                        ((IStateManager)this.formatStyle12).TrackViewState();
                    break;
            }
        }


        internal void a(StringBuilder sb)
        {
            if (GridEX.x() == false || GridEX.a())
            {
                if (sb.Length > 0)
                {
                    sb.Append("/");
                }
                sb.AppendFormat("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15},{16},{17},{18},{19},{20},{21},{22},{23},{24}", this.e(), // 0
                    Key.Trim(), // 1
                    GridEX.Hierarchical ? (int)HierarchicalMode : -1, // 2
                    ChildTables != null && ChildTables.Count > 0 || (SelfReferencingSettings != null && SelfReferencingSettings.a()) ? 1 : 0, // 3
                    ChildTables != null && ChildTables.Count > 0 ? l : null, // 4
                    f() == InheritableBoolean.True ? 1 : 0, // 5
                    b() == InheritableBoolean.True ? 1 : 0, // 6
                    ((int)CellLayoutMode).ToString(), // 7
                    c() == InheritableBoolean.True && CellLayoutMode == Janus.Web.GridEX.CellLayoutMode.UseColumnSets ? 0 : 1, // 8
                    aqm(), // 9
                    g() ? 1 : 0, // 10
                    g() ? (int)this.a() : -1, // 11
                    h() ? 1 : 0, // 12
                    j() ? 1 : 0, // 13
                    PreviewRow ? 1 : 0,
                    PreviewRow && ExpandablePreviewRows ? this.a() : (bool?)null, // 15
                    PreviewRow && ExpandablePreviewRows ? g() : (bool?)null, // 16
                    v() ? 1 : 0, // 17
                    k(),
                    u(),
                    (int)this.a(),
                    b(),
                    i() ? 1 : 0, // 22
                    this.BaseGroups == null || this.BaseGroups.Count == 0 ? 0 : f() ? 1 : 0, // 23
                    GridEX.a(this).Length
                    );

            }
            if (ChildTables != null)
            {
                for (int i = 0; i < ChildTables.Count; i++)
                    ChildTables[i].a(sb);
            }
        }

	}
}
