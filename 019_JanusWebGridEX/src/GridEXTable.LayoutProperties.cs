/*
 * Saves and restores a GridEXTable's layout through JanusLayoutReader and JanusLayoutWriter.
 * Loading runs in a fixed order: ResetLayout drops the current collections and back-references,
 * XmlProperties reads from the same reader, and DeserializeProperties clears and then reloads the
 * grid-line settings and twelve format styles. SerializeProperties writes a setting only when it
 * differs from a fixed default, so a saved layout holds only the changed values.
 * ResolveFormatStyles turns pending style indexes into style objects through GetFormatStyle and
 * keeps any index whose style is still unset, so it can be called again later.
 */
namespace Janus.Web.GridEX
{
    using System;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;
    using Janus.Data;
    using Janus.Web.GridEX.Design;
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;

    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner, IJanusXmlLayoutsSupport
    {
        #region SYNC with UII_COPY
        /// <summary>
        /// The reset must come first, so collections and conditions from the previous layout are
        /// not kept alongside the loaded ones; DeserializeProperties runs last and starts by
        /// nulling every format style field.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            ResetLayout();
            XmlProperties(info);
            DeserializeProperties(info);
        }


        /// <summary>
        /// Each of the five fields is emptied with Clear and then set to null. The null checks make
        /// a second call harmless, because fields that are already null are skipped.
        /// </summary>
        void BaseResetMembers()
        {
            if (db != null)
                db.Clear();
            db = null;
            if (dd != null)
                dd.Clear();
            dd = null;
            if (de != null)
                de.Clear();
            de = null;
            if (dc != null)
                dc.Clear();
            dc = null;
            if (df != null)
                df.Clear();
            df = null;
        }


        /// <summary>
        /// Resets the base collections first, then this table's own members. It nulls only
        /// formatStyle1 and formatStyle4; the other ten style fields stay set until
        /// ClearFormatStyles runs in DeserializeProperties.
        /// </summary>
        void ResetLayout()
        {
            base.BaseResetCollections();
            BaseResetMembers();

            // The column set collection is emptied and its table reference is detached before the
            // field is dropped, so the old collection no longer points back at this table.
            if (this.columnSets != null)
            {
                this.columnSets.Clear();
                if (this.columnSets.table != null)
                    this.columnSets.table = null;
            }
            this.columnSets = null;
            // As with the column sets, the format conditions are emptied and their _table link is
            // cut before the field is cleared.
            if (this.formatConditions != null)
            {
                this.formatConditions.Clear();
                if (this.formatConditions._table != null)
                    this.formatConditions._table = null;
            }
            this.formatConditions = null;
            // Only the group condition's m_table link is cut; it holds no items, so nothing is
            // cleared.
            if (this.groupCondition != null)
            {
                this.groupCondition.m_table = null;
            }
            this.groupCondition = null;

            // A stored filter that is in effect is marked as not current before FilterCondition is
            // set to null; after that line the reference needed to call SetCurrent(false) is gone.
            if (FilterApplied != null && FilterCondition is GridEXStoredFilter)
                ((GridEXStoredFilter)FilterCondition).SetCurrent(false);

            FilterCondition = null;

            _previewRowTemplate = null;
            this.formatStyle1 = null;
            this.formatStyle4 = null;
        }

        /// <summary>
        /// An index of -1 means no style is pending. Each non-negative index is passed to
        /// GetFormatStyle and the result is assigned to its style property. The index is reset to
        /// -1 only if the paired backing field is non-null afterwards. For example, index12 = 3
        /// assigns AlternatingRowFormatStyle from GetFormatStyle(3); if formatStyle1 is then set,
        /// index12 becomes -1, and otherwise it stays 3 so a later call retries. Nothing is
        /// resolved while GridEX is null.
        /// </summary>
        internal void ResolveFormatStyles(bool includeChildTables)
        {
            if (this.GridEX != null)
            {
                if (this.index12 != -1)
                {
                    AlternatingRowFormatStyle = GetFormatStyle(this.index12);
                    if (this.formatStyle1 != null)
                        this.index12 = -1;
                }
                if (this.index1 != -1)
                {
                    GroupByBoxInfoFormatStyle = GetFormatStyle(this.index1);
                    if (this.formatStyle4 != null)
                        this.index1 = -1;
                }
                if (this.index4 != -1)
                {
                    GroupRowFormatStyle = GetFormatStyle(this.index4);
                    if (this.formatStyle5 != null)
                        this.index4 = -1;
                }
                if (this.index2 != -1)
                {
                    GroupIndentFormatStyle = GetFormatStyle(this.index2);
                    if (this.formatStyle6 != null)
                        this.index2 = -1;
                }
                if (this.index3 != -1)
                {
                    GroupRowIndentJunctionFormatStyle = GetFormatStyle(this.index3);
                    if (this.formatStyle7 != null)
                        this.index3 = -1;
                }
                if (this.index5 != -1)
                {
                    GroupTotalRowFormatStyle = GetFormatStyle(this.index5);
                    if (this.formatStyle8 != null)
                        this.index5 = -1;
                }
                if (this.index6 != -1)
                {
                    HeaderFormatStyle = GetFormatStyle(this.index6);
                    if (this.formatStyle3 != null)
                        this.index6 = -1;
                }
                if (this.index7 != -1)
                {
                    NewRowFormatStyle = GetFormatStyle(this.index7);
                    if (this.formatStyle9 != null)
                        this.index7 = -1;
                }
                if (this.index8 != -1)
                {
                    PreviewRowFormatStyle = GetFormatStyle(this.index8);
                    if (this.formatStyle10 != null)
                        this.index8 = -1;
                }
                if (this.index9 != -1)
                {
                    RowFormatStyle = GetFormatStyle(this.index9);
                    if (this.formatStyle2 != null)
                        this.index9 = -1;
                }
                if (this.index13 != -1)
                {
                    TableHeaderFormatStyle = GetFormatStyle(this.index13);
                    if (this.formatStyle11 != null)
                    {
                        this.index13 = -1;
                    }
                }
                if (this.index14 != -1)
                {
                    TotalRowFormatStyle = GetFormatStyle(this.index14);
                    if (this.formatStyle12 != null)
                    {
                        this.index14 = -1;
                    }
                }
            }
            // The recursion sits outside the GridEX check, so child tables are resolved even when
            // this table has no GridEX. Each child passes the same flag down, so the whole subtree
            // is walked.
            if (includeChildTables && ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable child in ChildTables)
                {
                    child.ResolveFormatStyles(includeChildTables);
                }
            }
        }

        /// <summary>
        /// Resolves only this table's styles and leaves the child tables alone.
        /// </summary>
        internal void ResolveFormatStyles()
        {
            ResolveFormatStyles(false);
        }

        /// <summary>
        /// Nulls all twelve style backing fields, so each style is read again from the layout
        /// rather than kept from an earlier one.
        /// </summary>
        void ClearFormatStyles()
        {
            this.formatStyle1 = null;
            this.formatStyle4 = null;
            this.formatStyle5 = null;
            this.formatStyle6 = null;
            this.formatStyle7 = null;
            this.formatStyle8 = null;
            this.formatStyle3 = null;
            this.formatStyle9 = null;
            this.formatStyle10 = null;
            this.formatStyle2 = null;
            this.formatStyle11 = null;
            this.formatStyle12 = null;
        }

        /// <summary>
        /// Reads the grid-line settings first. Missing values fall back to Color.Empty,
        /// GridLines.Default, GridLineStyle.Default, a 17-pixel preview margin and an 18-pixel row
        /// header width.
        /// </summary>
        void DeserializeProperties(JanusLayoutReader info)
        {
            ClearFormatStyles();
            GridLineColor = (Color)JanusLayoutReader.GetPropertyValue(info, "GridLineColor", typeof(Color), Color.Empty);
            GridLines = (GridLines)JanusLayoutReader.GetPropertyValue(info, "GridLines", typeof(GridLines), GridLines.Default);
            GridLineStyle = (GridLineStyle)JanusLayoutReader.GetPropertyValue(info, "GridLineStyle", typeof(GridLineStyle), GridLineStyle.Default);
            PreviewRowLeftMargin = (Unit)JanusLayoutReader.GetPropertyValue(info, "PreviewRowLeftMargin", typeof(Unit), Unit.Pixel(17));
            RowHeaderWidth = (Unit)JanusLayoutReader.GetPropertyValue(info, "RowHeaderWidth", typeof(Unit), Unit.Pixel(18));
            PropertyValue ownerProxy = null;
            // Each style follows the same two-way pattern. When info has no entry for the name,
            // the property is assigned the result of ReadFormatStyle; when it has one, that
            // PropertyValue deserializes into the object the property getter returns.
            ownerProxy = info["AlternatingRowFormatStyle"];
            if (ownerProxy == null)
            {
                AlternatingRowFormatStyle = ReadFormatStyle(info, "AlternatingRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(AlternatingRowFormatStyle);
            }

            // Each style below repeats this lookup with its own property name as the key.
            ownerProxy = info["GroupByBoxInfoFormatStyle"];
            if (ownerProxy == null)
            {
                GroupByBoxInfoFormatStyle = ReadFormatStyle(info, "GroupByBoxInfoFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupByBoxInfoFormatStyle);
            }

            ownerProxy = info["GroupRowFormatStyle"];
            if (ownerProxy == null)
            {
                GroupRowFormatStyle = ReadFormatStyle(info, "GroupRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupRowFormatStyle);
            }

            ownerProxy = info["GroupIndentFormatStyle"];
            if (ownerProxy == null)
            {
                GroupIndentFormatStyle = ReadFormatStyle(info, "GroupIndentFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupIndentFormatStyle);
            }

            ownerProxy = info["GroupRowIndentJunctionFormatStyle"];
            if (ownerProxy == null)
            {
                GroupRowIndentJunctionFormatStyle = ReadFormatStyle(info, "GroupRowIndentJunctionFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupRowIndentJunctionFormatStyle);
            }

            ownerProxy = info["GroupTotalRowFormatStyle"];
            if (ownerProxy == null)
            {
                GroupTotalRowFormatStyle = ReadFormatStyle(info, "GroupTotalRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupTotalRowFormatStyle);
            }

            ownerProxy = info["HeaderFormatStyle"];
            if (ownerProxy == null)
            {
                HeaderFormatStyle = ReadFormatStyle(info, "HeaderFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(HeaderFormatStyle);
            }

            ownerProxy = info["NewRowFormatStyle"];
            if (ownerProxy == null)
            {
                NewRowFormatStyle = ReadFormatStyle(info, "NewRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(NewRowFormatStyle);
            }

            ownerProxy = info["PreviewRowFormatStyle"];
            if (ownerProxy == null)
            {
                PreviewRowFormatStyle = ReadFormatStyle(info, "PreviewRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(PreviewRowFormatStyle);
            }

            ownerProxy = info["RowFormatStyle"];
            if (ownerProxy == null)
            {
                RowFormatStyle = ReadFormatStyle(info, "RowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(RowFormatStyle);
            }

            ownerProxy = info["TableHeaderFormatStyle"];
            if (ownerProxy == null)
            {
                TableHeaderFormatStyle = ReadFormatStyle(info, "TableHeaderFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(TableHeaderFormatStyle);
            }

            ownerProxy = info["TotalRowFormatStyle"];
            if (ownerProxy == null)
            {
                TotalRowFormatStyle = ReadFormatStyle(info, "TotalRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(TotalRowFormatStyle);
            }
        }

        /// <summary>
        /// Values equal to their defaults are left out. A reader must therefore apply the same
        /// defaults for missing keys, or an unchanged setting would read back differently.
        /// </summary>
        void SerializeProperties(JanusLayoutWriter info)
        {
            if (AllowAddNew != InheritableBoolean.Default)

                info.AddValue("AllowAddNew", AllowAddNew);

            if (AllowChildTableGroups != InheritableBoolean.Default)

                info.AddValue("AllowChildTableGroups", AllowChildTableGroups);

            if (AllowDelete != InheritableBoolean.Default)

                info.AddValue("AllowDelete", AllowDelete);

            if (AllowEdit != InheritableBoolean.Default)

                info.AddValue("AllowEdit", AllowEdit);

            // ExpandablePreviewRows is written only when true.
            if (ExpandablePreviewRows != false)

                info.AddValue("ExpandablePreviewRows", ExpandablePreviewRows);

            if (BrokenGroupInfo != GroupInfo.Range)

                info.AddValue("BrokenGroupInfo", BrokenGroupInfo);

            if (Caption != "")

                info.AddValue("Caption", Caption);

            if (CellLayoutMode != CellLayoutMode.UseColumns)

                info.AddValue("CellLayoutMode", CellLayoutMode);

            if (CellToolTip != CellToolTip.Default)

                info.AddValue("CellToolTip", CellToolTip);

            if (CellToolTipText != "")

                info.AddValue("CellToolTipText", CellToolTipText);

            if (ChildColumn != "")

                info.AddValue("ChildColumn", ChildColumn);

            if (CompleteGroupInfo != GroupInfo.None)

                info.AddValue("CompleteGroupInfo", CompleteGroupInfo);

            if (ChildTables != null && ChildTables.Count > 0)

                info.AddValue("ChildTables", ChildTables);

            if (ColumnHeaders != InheritableBoolean.Default)

                info.AddValue("ColumnHeaders", ColumnHeaders);

            if (Columns != null && Columns.Count > 0)

                info.AddValue("Columns", Columns);

            if (ColumnSetHeaders != InheritableBoolean.Default)

                info.AddValue("ColumnSetHeaders", ColumnSetHeaders);

            // The default row count is 2, so 2 is omitted and a value such as 3 is written.
            if (ColumnSetRowCount != 2)
                info.AddValue("ColumnSetRowCount", ColumnSetRowCount);

            if (this.columnSets != null && this.columnSets.Count > 0)
                info.AddValue("ColumnSets", ColumnSets);

            // A non-empty DataKeyMember wins. The composite key collection is written only when
            // DataKeyMember is empty, so at most one of the two keys appears.
            if (DataKeyMember != "")
            {
                info.AddValue("DataKeyMember", DataKeyMember);
            }
            else
                if (this.compositeDataKeyMembers != null && this.compositeDataKeyMembers.Count > 0)
                info.AddValue("DataKeyMemberCollection", this.compositeDataKeyMembers);


            if (DataMember != "")
                info.AddValue("DataMember", DataMember);

            if (ExpandableGroups != InheritableBoolean.Default)

                info.AddValue("ExpandableGroups", ExpandableGroups);

            if (PreviewRowCollapseImage != JanusGridEX.Images.CollapseButton)

                info.AddValue("PreviewRowCollapseImage", PreviewRowCollapseImage);

            if (PreviewRowExpandImage != JanusGridEX.Images.ExpandButton)

                info.AddValue("PreviewRowExpandImage", PreviewRowExpandImage);

            if (!String.IsNullOrEmpty(PreviewRowExpandableToolTip))
                info.AddValue("PreviewRowExpandableToolTip", PreviewRowExpandableToolTip);

            // FilterApplied is written only when it is set and FilterCondition is a
            // GridEXFilterCondition; with any other kind of condition it is left out.
            if (FilterApplied != null && FilterCondition is GridEXFilterCondition)
            {
                info.AddValue("FilterApplied", FilterApplied);
            }

            // Only false is written, so a missing FilterParentRows key stands for true.
            if (!FilterParentRows)
                info.AddValue("FilterParentRows", FilterParentRows);

            if (this.formatConditions != null && this.formatConditions.Count > 0)
            {
                info.AddValue("FormatConditions", this.formatConditions);
            }

            // The group condition is stored under the key "FilterCondition".
            if (this.groupCondition != null)
            {
                info.AddValue("FilterCondition", this.groupCondition);
            }

            if (GroupConditionCountTitle != "")

                info.AddValue("GroupConditionCountTitle", GroupConditionCountTitle);

            if (GroupHeaderTotals != null && GroupHeaderTotals.Count > 0)

                info.AddValue("GroupHeaderTotals", GroupHeaderTotals);

            // The comparison ignores case, so "[COUNT]" is omitted while "[count] items" is
            // written.
            if (string.Compare(GroupCountInfoText, "[count]", true) != 0)

                info.AddValue("GroupCountInfoText", GroupCountInfoText);

            // As above, but the default is "[range]".
            if (string.Compare(GroupRangeInfoText, "[range]", true) != 0)
                info.AddValue("GroupRangeInfoText", GroupRangeInfoText);

            if (GroupMode != GroupMode.Default)

                info.AddValue("GroupMode", GroupMode);

            if (Groups != null && Groups.Count > 0)

                info.AddValue("Groups", Groups);

            if (GroupTotals != GroupTotals.Default)

                info.AddValue("GroupTotals", GroupTotals);

            if (CustomGroups != null && CustomGroups.Count > 0)

                info.AddValue("CustomGroups", CustomGroups);

            if (!String.IsNullOrEmpty(Image))
                info.AddValue("Image", Image);

            if (HideColumnsWhenGrouped != InheritableBoolean.Default)

                info.AddValue("HideColumnsWhenGrouped", HideColumnsWhenGrouped);

            if (HierarchicalMode != HierarchicalMode.UseChildTables)

                info.AddValue("HierarchicalMode", HierarchicalMode);

            if (Key != "")

                info.AddValue("Key", Key);

            if (NewRowPosition != NewRowPosition.Default)

                info.AddValue("NewRowPosition", NewRowPosition);

            if (ParentColumn != "")

                info.AddValue("ParentColumn", ParentColumn);

            if (PreviewRow)

                info.AddValue("PreviewRow", PreviewRow);

            if (PreviewRowMember != "")

                info.AddValue("PreviewRowMember", PreviewRowMember);

            // The field is tested, but the PreviewRowTemplate property is what gets read. When the
            // template is a TemplateBuilder, its markup is URL-encoded into text1; for example
            // "<b>x</b>" becomes "%3cb%3ex%3c%2fb%3e" and spaces become "+". For any other
            // template type, the value already in text1 is written instead.
            if (_previewRowTemplate != null)
            {
                if (typeof(TemplateBuilder).IsAssignableFrom(PreviewRowTemplate.GetType()))
                {
                    this.text1 = HttpUtility.UrlEncode(((TemplateBuilder)PreviewRowTemplate).Text);
                }
                if (this.text1 != "")
                    info.AddValue("PreviewRowTemplateSource", this.text1);
            }
            if (RepeatHeaders != InheritableBoolean.Default)

                info.AddValue("RepeatHeaders", RepeatHeaders);

            if (RowHeaderContent != RowHeaderContent.Default)

                info.AddValue("RowHeaderContent", RowHeaderContent);

            if (RowHeaders != InheritableBoolean.Default)

                info.AddValue("RowHeaders", RowHeaders);

            // ShowGroupConditionCount is written only when true.
            if (ShowGroupConditionCount)

                info.AddValue("ShowGroupConditionCount", ShowGroupConditionCount);

            // SelfReferencingSettings has no default to compare against, so it is written whenever
            // it is non-null.
            if (SelfReferencingSettings != null)
                info.AddValue("SelfReferencingSettings", SelfReferencingSettings);

            if (SortKeys != null && SortKeys.Count > 0)
                info.AddValue("SortKeys", SortKeys);

            if (StoredFilters != null && StoredFilters.Count > 0)
                info.AddValue("StoredFilters", StoredFilters);

            if (TableHeader != InheritableBoolean.Default)

                info.AddValue("TableHeader", TableHeader);

            if (!String.IsNullOrEmpty(TotalImage))

                info.AddValue("TotalImage", TotalImage);

            // TotalRow is the last setting written. Like the other InheritableBoolean settings
            // here, it is omitted when it equals Default.
            if (TotalRow != InheritableBoolean.Default)

                info.AddValue("TotalRow", TotalRow);
        }


        #endregion
    }
}
