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
    using Janus.Web.Data;
    using Janus.Web.GridEX.Design;
    using Janus.Web.Common;
    using Janus.Web.Common.Layouts;

    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner, IJanusXmlLayoutsSupport
    {
        #region SYNC with UII_COPY
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            ResetLayout();
            b(info);
            DeserializeProperties(info);
        }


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


        void ResetLayout()
        {
            base.BaseResetCollections();
            BaseResetMembers();

            if (this.bb != null)
            {
                bb.Clear();
                if (bb.dv != null)
                    bb.dv = null;
            }
            bb = null;
            if (at != null)
            {
                at.Clear();
                if (at.mc != null)
                    at.mc = null;
            }
            at = null;
            if (av != null)
            {
                av.art = null;
            }
            av = null;

            if (FilterApplied != null && FilterCondition is GridEXStoredFilter)
                ((GridEXStoredFilter)FilterCondition).a(false);

            FilterCondition = null;

            bu = null;
            bc = null;
            bf = null;
        }

        internal void ResolveFormatStyles(bool includeChildTables)
        {
            if (this.GridEX != null)
            {
                if (co != -1)
                {
                    AlternatingRowFormatStyle = atn(co);
                    if (bc != null)
                        co = -1;
                }
                if (ca != -1)
                {
                    GroupByBoxInfoFormatStyle = atn(ca);
                    if (bf != null)
                        ca = -1;
                }
                if (cd != -1)
                {
                    GroupRowFormatStyle = atn(cd);
                    if (bg != null)
                        cd = -1;
                }
                if (cb != -1)
                {
                    GroupIndentFormatStyle = atn(cb);
                    if (bh != null)
                        cb = -1;
                }
                if (cc != -1)
                {
                    GroupRowIndentJunctionFormatStyle = atn(cc);
                    if (bi != null)
                        cc = -1;
                }
                if (ce != -1)
                {
                    GroupTotalRowFormatStyle = atn(ce);
                    if (bj != null)
                        ce = -1;
                }
                if (cf != -1)
                {
                    HeaderFormatStyle = atn(cf);
                    if (be != null)
                        cf = -1;
                }
                if (cg != -1)
                {
                    NewRowFormatStyle = atn(cg);
                    if (bk != null)
                        cg = -1;
                }
                if (ch != -1)
                {
                    PreviewRowFormatStyle = atn(ch);
                    if (bl != null)
                        ch = -1;
                }
                if (cj != -1)
                {
                    RowFormatStyle = atn(cj);
                    if (bd != null)
                        cj = -1;
                }
                if (cp != -1)
                {
                    TableHeaderFormatStyle = atn(cp);
                    if (bm != null)
                    {
                        cp = -1;
                    }
                }
                if (cq != -1)
                {
                    TotalRowFormatStyle = atn(cq);
                    if (bn != null)
                    {
                        cq = -1;
                    }
                }
            }
            if (includeChildTables && ChildTables != null && ChildTables.Count > 0)
            {
                foreach (GridEXTable child in ChildTables)
                {
                    child.ResolveFormatStyles(includeChildTables);
                }
            }
        }

        internal void ResolveFormatStyles()
        {
            ResolveFormatStyles(false);
        }

        void ClearFormatStyles()
        {
            bc = null;
            bf = null;
            bg = null;
            bh = null;
            bi = null;
            bj = null;
            be = null;
            bk = null;
            bl = null;
            bd = null;
            bm = null;
            bn = null;
        }

        void DeserializeProperties(JanusLayoutReader info)
        {
            ClearFormatStyles();
            GridLineColor = (Color)JanusLayoutReader.GetPropertyValue(info, "GridLineColor", typeof(Color), Color.Empty);
            GridLines = (GridLines)JanusLayoutReader.GetPropertyValue(info, "GridLines", typeof(GridLines), GridLines.Default);
            GridLineStyle = (GridLineStyle)JanusLayoutReader.GetPropertyValue(info, "GridLineStyle", typeof(GridLineStyle), GridLineStyle.Default);
            PreviewRowLeftMargin = (Unit)JanusLayoutReader.GetPropertyValue(info, "PreviewRowLeftMargin", typeof(Unit), Unit.Pixel(17));
            RowHeaderWidth = (Unit)JanusLayoutReader.GetPropertyValue(info, "RowHeaderWidth", typeof(Unit), Unit.Pixel(18));
            PropertyValue ownerProxy = null;
            ownerProxy = info["AlternatingRowFormatStyle"];
            if (ownerProxy == null)
            {
                AlternatingRowFormatStyle = a(info, "AlternatingRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(AlternatingRowFormatStyle);
            }

            ownerProxy = info["GroupByBoxInfoFormatStyle"];
            if (ownerProxy == null)
            {
                GroupByBoxInfoFormatStyle = a(info, "GroupByBoxInfoFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupByBoxInfoFormatStyle);
            }

            ownerProxy = info["GroupRowFormatStyle"];
            if (ownerProxy == null)
            {
                GroupRowFormatStyle = a(info, "GroupRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupRowFormatStyle);
            }

            ownerProxy = info["GroupIndentFormatStyle"];
            if (ownerProxy == null)
            {
                GroupIndentFormatStyle = a(info, "GroupIndentFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupIndentFormatStyle);
            }

            ownerProxy = info["GroupRowIndentJunctionFormatStyle"];
            if (ownerProxy == null)
            {
                GroupRowIndentJunctionFormatStyle = a(info, "GroupRowIndentJunctionFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupRowIndentJunctionFormatStyle);
            }

            ownerProxy = info["GroupTotalRowFormatStyle"];
            if (ownerProxy == null)
            {
                GroupTotalRowFormatStyle = a(info, "GroupTotalRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(GroupTotalRowFormatStyle);
            }

            ownerProxy = info["HeaderFormatStyle"];
            if (ownerProxy == null)
            {
                HeaderFormatStyle = a(info, "HeaderFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(HeaderFormatStyle);
            }

            ownerProxy = info["NewRowFormatStyle"];
            if (ownerProxy == null)
            {
                NewRowFormatStyle = a(info, "NewRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(NewRowFormatStyle);
            }

            ownerProxy = info["PreviewRowFormatStyle"];
            if (ownerProxy == null)
            {
                PreviewRowFormatStyle = a(info, "PreviewRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(PreviewRowFormatStyle);
            }

            ownerProxy = info["RowFormatStyle"];
            if (ownerProxy == null)
            {
                RowFormatStyle = a(info, "RowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(RowFormatStyle);
            }

            ownerProxy = info["TableHeaderFormatStyle"];
            if (ownerProxy == null)
            {
                TableHeaderFormatStyle = a(info, "TableHeaderFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(TableHeaderFormatStyle);
            }

            ownerProxy = info["TotalRowFormatStyle"];
            if (ownerProxy == null)
            {
                TotalRowFormatStyle = a(info, "TotalRowFormatStyle");
            }
            else
            {
                ownerProxy.DeserializeObject(TotalRowFormatStyle);
            }
        }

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

            if (ColumnSetRowCount != 2)
                info.AddValue("ColumnSetRowCount", ColumnSetRowCount);

            if (this.bb != null && this.bb.Count > 0)
                info.AddValue("ColumnSets", ColumnSets);

            if (DataKeyMember != "")
            {
                info.AddValue("DataKeyMember", DataKeyMember);
            }
            else
                if (au != null && au.Count > 0)
                info.AddValue("DataKeyMemberCollection", au);


            if (DataMember != "")
                info.AddValue("DataMember", DataMember);

            if (ExpandableGroups != InheritableBoolean.Default)

                info.AddValue("ExpandableGroups", ExpandableGroups);

            if (PreviewRowCollapseImage != Images.DefaultExpandButtonImage)

                info.AddValue("PreviewRowCollapseImage", PreviewRowCollapseImage);

            if (PreviewRowExpandImage != Images.DefaultExpandButtonImage)

                info.AddValue("PreviewRowExpandImage", PreviewRowExpandImage);

            if (!String.IsNullOrEmpty(PreviewRowExpandableToolTip))
                info.AddValue("PreviewRowExpandableToolTip", PreviewRowExpandableToolTip);

            if (FilterApplied != null && FilterCondition is GridEXFilterCondition)
            {
                info.AddValue("FilterApplied", FilterApplied);
            }

            if (!FilterParentRows)
                info.AddValue("FilterParentRows", FilterParentRows);

            if (at != null && at.Count > 0)
            {
                info.AddValue("FormatConditions", at);
            }

            if (av != null)
            {
                info.AddValue("FilterCondition", av);
            }

            if (GroupConditionCountTitle != "")

                info.AddValue("GroupConditionCountTitle", GroupConditionCountTitle);

            if (GroupHeaderTotals != null && GroupHeaderTotals.Count > 0)

                info.AddValue("GroupHeaderTotals", GroupHeaderTotals);

            if (string.Compare(GroupCountInfoText, "[count]", true) != 0)

                info.AddValue("GroupCountInfoText", GroupCountInfoText);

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

                info.AddValue("ParentColumn", "");

            if (PreviewRow)

                info.AddValue("PreviewRow", PreviewRow);

            if (PreviewRowMember != "")

                info.AddValue("PreviewRowMember", PreviewRowMember);

            if (bu != null)
            {
                if (typeof(TemplateBuilder).IsAssignableFrom(PreviewRowTemplate.GetType()))
                {
                    ci = HttpUtility.UrlEncode(((TemplateBuilder)PreviewRowTemplate).Text);
                }
                if (ci != "")
                    info.AddValue("PreviewRowTemplateSource", ci);
            }
            if (RepeatHeaders != InheritableBoolean.Default)

                info.AddValue("RepeatHeaders", RepeatHeaders);

            if (RowHeaderContent != RowHeaderContent.Default)

                info.AddValue("RowHeaderContent", RowHeaderContent);

            if (RowHeaders != InheritableBoolean.Default)

                info.AddValue("RowHeaders", RowHeaders);

            if (ShowGroupConditionCount)

                info.AddValue("ShowGroupConditionCount", ShowGroupConditionCount);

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

            if (TotalRow != InheritableBoolean.Default)

                info.AddValue("TotalRow", TotalRow);
        }


        #endregion
    }
}
