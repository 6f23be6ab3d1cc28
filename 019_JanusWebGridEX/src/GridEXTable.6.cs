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
    /// <summary>
    /// Represents a table in a <see cref="GridEX">GridEX</see> control.
    /// </summary>
    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
    {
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

        internal void a(StringBuilder sb, int index, string className)
        {
            if (sb.Length > 0)
            {
                sb.Append("/");
            }
            sb.AppendFormat("{0},{1}", index, className);
        }

        internal bool a(ref string format)
        {
            if (format == "ShortDate")
            {
                format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            }
            else if (format == string.Empty)
            {
                format = DateTimeFormatInfo.CurrentInfo.GetAllDateTimePatterns('G')[0];
            }
            return true;
        }

        private string GetDateFormatString(GridEXColumn column)
        {
            string format = column.FormatString;
            if (this.a(ref format))
            {
                return string.Format("{0}", format);
            }
            DateTimeFormatInfo formatInfo = CultureInfo.CurrentCulture.DateTimeFormat;
            return string.Format("{0}", formatInfo.ShortDatePattern);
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

        private void b(object savedState)
        {
            if (savedState == null)
            {
                return;
            }
            GridEXFilterCondition condition = new GridEXFilterCondition();
            if (this._IsTrackingViewStateTable)
                ((IStateManager)condition).TrackViewState();
            condition.wb = this;
            ((IStateManager)condition).LoadViewState(savedState);
            condition.wb = null;
            if (GridEX != null && GridEX.RowStateMode == RowStateMode.Lite)
            {
                cz = condition;
                return;
            }
            FilterCondition = condition;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        PropertyDescriptor[] IGridEXTableDesigner.GetFields(bool includeFields, bool includeChildLists)
        {
            if (GridEX != null && GridEX.G())
            {
                return new PropertyDescriptor[0];
            }
            PropertyDescriptor[] result = new PropertyDescriptor[0];
            try
            {
                result = BaseGetProperties(includeFields, includeChildLists);
            }
            catch
            {
            }
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.RetrieveFields()
        {
            BaseRetrieveFields();
        }

        internal void a(IDataSourceViewSchema schema)
        {
            Columns.Clear();
            Groups.Clear();
            FormatConditions.Clear();
            ColumnSets.Clear();
            SortKeys.Clear();
            ChildTables.Clear();
            CellLayoutMode = CellLayoutMode.UseColumns;
            PreviewRowTemplate.Controls.Clear();
            IDataSourceFieldSchema[] list = schema.GetFields();
            this.AddColumns(list);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.RetrieveStructure(bool retrieveChildTables)
        {
            Columns.Clear();
            Groups.Clear();
            FormatConditions.Clear();
            ColumnSets.Clear();
            SortKeys.Clear();
            ChildTables.Clear();
            CellLayoutMode = CellLayoutMode.UseColumns;
            PreviewRowTemplate.Controls.Clear();
            object dataSource = GridEX.GetDataSourceData(GetDataMember());
            if (dataSource is ITypedList)
            {
                if (DataMember.Length == 0)
                {
                    DataMember = ((ITypedList)dataSource).GetListName(null);
                }
                if (Key.Length == 0)
                {
                    Key = DataMember;
                }
                this.AddColumns(((ITypedList)dataSource).GetItemProperties(null));
                if (GridEX.Hierarchical)
                {
                    if (retrieveChildTables)
                    {
                        this.AddChildTables(dataSource, null);
                    }
                }
            }
            else if (dataSource is IDataReader)
            {
                IDataReader dataReader = (IDataReader)dataSource;
                DataTable schemaTable = dataReader.GetSchemaTable();
                AddColumns(schemaTable);
                if (GridEX.Hierarchical)
                {
                    if (retrieveChildTables)
                    {
                        IEnumerator enumerator = ((IEnumerable)dataSource).GetEnumerator();
                        if (enumerator.MoveNext())
                        {
                            this.AddChildTables(enumerator.Current, null);
                        }
                    }
                }
            }
            else if (dataSource is IEnumerable)
            {
                IEnumerator enumerator2 = ((IEnumerable)dataSource).GetEnumerator();
                if (enumerator2.MoveNext())
                {
                    this.AddColumns(TypeDescriptor.GetProperties(enumerator2.Current));
                    if (GridEX.Hierarchical)
                    {
                        if (retrieveChildTables)
                        {
                            this.AddChildTables(enumerator2.Current, null);
                        }
                    }
                }
            }
        }
        internal void asy(GridEXGroup group)
        {
            for (int i = 0; i < Groups.Count; i++)
            {
                if (Groups[i].Column == group.Column)
                    group.c();
            }
        }
    }
}
