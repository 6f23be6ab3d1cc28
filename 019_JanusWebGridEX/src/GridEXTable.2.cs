using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Web.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using JNSU = Janus.Web.GridEX.Design.JNSU;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a table in a JanusGridEX control.
    /// </summary>
    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, JNSA, IGridEXTableDesigner,
                                       IJanusXmlLayoutsSupport
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the user can edit rows.
        /// </summary>
        [
            Description("Gets or sets a value indicating whether the user can edit rows."),
            DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean AllowEdit
        {
            get
            {
                InheritableBoolean result = (GetLayoutObject()["AllowEdit"] == null)
                                                ? InheritableBoolean.Default
                                                : (InheritableBoolean) GetLayoutObject()["AllowEdit"];

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != AllowEdit)
                {
                    if (value == InheritableBoolean.Default)
                        GetLayoutObject()["AllowEdit"] = null;
                    else
                        GetLayoutObject()["AllowEdit"] = value;

                    if (GridEX != null)
                        GridEX.EditorsNotLoaded = true;
                }
            }
        }

        /// <summary>
        ///  Gets or sets a value indicating if the preview row could be expanded or collapsed by the user in the browser client. 
        /// </summary>
        [Description(" Gets or sets a value indicating if the preview row could be expanded or collapsed by the user in the browser client."),
         DefaultValue(false)]
        public bool ExpandablePreviewRows
        {
            get
            {
                object value =
                    GetLayoutObject()["ExpandablePreviewRows"];
                return value != null && (bool)value;
            }
            set
            {
                if (value != ExpandablePreviewRows)
                {
                    if (!value)
                        GetLayoutObject()["ExpandablePreviewRows"] = null;
                    else
                        GetLayoutObject()["ExpandablePreviewRows"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates the tool tip to use in the expandable preview rows indicator.
        /// </summary>
        [Description("Gets or sets a value that indicates the tool tip to use in the expandable preview rows indicator."),
         DefaultValue("")]
        public string PreviewRowExpandableToolTip
        {
            get
            {
                string result =
                    GetLayoutObject()["PreviewRowExpandableToolTip"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    GetLayoutObject()["PreviewRowExpandableToolTip"] = null;
                else
                    GetLayoutObject()["PreviewRowExpandableToolTip"] =
                        value;
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the information displayed in broken group header row.
        /// </summary>
        [
            Description("Gets or sets a value that specifies the information displayed in broken group header row."),
            DefaultValue(GroupInfo.Range)]
        public GroupInfo BrokenGroupInfo
        {
            get
            {
                object value = GetLayoutObject()["BrokenGroupInfo"];
                if (value == null)
                    return GroupInfo.Range;
                return (GroupInfo) value;
            }

            set
            {
                if (!Enum.IsDefined(typeof (GroupInfo), value))
                    throw new InvalidEnumArgumentException();

                if (value != BrokenGroupInfo)
                {
                    if (value == GroupInfo.Range)
                        GetLayoutObject()["BrokenGroupInfo"] = null;
                    else
                        GetLayoutObject()["BrokenGroupInfo"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in the table header.
        /// </summary>
        [
            Description("Gets or sets the text displayed in the table header."),
            DefaultValue("")
           ]
        public string Caption
        {
            get { return BaseTableCaption; }
            set
            {
                BaseTableCaption = value;
                if (Caption != string.Empty)
                    GetLayoutObject()["Caption"] = Caption;
                else
                    GetLayoutObject()["Caption"] = null;
            }
        }

        /// <summary>
        /// Specifies whether column sets or plain columns should be used to render a row.
        /// </summary>
        [
            Description("Specifies whether column sets or plain columns should be used to render a row."),
            DefaultValue(CellLayoutMode.UseColumns)]
        public CellLayoutMode CellLayoutMode
        {
            get
            {
                object value = GetLayoutObject()["CellLayoutMode"];
                if (value != null)
                    return (CellLayoutMode) value;
                return CellLayoutMode.UseColumns;
            }
            set
            {
                if (!Enum.IsDefined(typeof (CellLayoutMode), value))
                    throw new InvalidEnumArgumentException();

                if (value != CellLayoutMode)
                {
                    if (value == CellLayoutMode.UseColumns)
                        GetLayoutObject()["CellLayoutMode"] = null;
                    else
                        GetLayoutObject()["CellLayoutMode"] = value;

                    if ((this.GridEX != null &&
                        this.GridEX.MinimumAutoResizeColumnSet != -1) && this.GridEX.ColumnAutoResize)
                    {
                        this.GridEX.MinimumAutoResizeColumnSet = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates which tool tip to use in cells that belong to this table.
        /// </summary>
        [Description("Gets or sets a value that indicates which tool tip to use in cells that belong to this table."),
         DefaultValue(CellToolTip.Default)]
        public CellToolTip CellToolTip
        {
            get
            {
                CellToolTip result =
                    (GetLayoutObject()["CellToolTip"] == null)
                        ? CellToolTip.Default
                        : (CellToolTip)
                          GetLayoutObject()["CellToolTip"];

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (CellToolTip), value))
                    throw new InvalidEnumArgumentException();

                if (value != CellToolTip)
                {
                    if (value == CellToolTip.Default)
                        GetLayoutObject()["CellToolTip"] = null;
                    else
                        GetLayoutObject()["CellToolTip"] = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the information displayed in a complete group header row.
        /// </summary>
        [
            DefaultValue(GroupInfo.None),
            Description("Gets or sets a value that specified the information displayed in a complete group header row.")]
        public GroupInfo CompleteGroupInfo
        {
            get
            {
                object value = GetLayoutObject()["CompleteGroupInfo"];
                if (value == null)
                    return GroupInfo.None;
                return (GroupInfo) value;
            }

            set
            {
                if (!Enum.IsDefined(typeof (GroupInfo), value))
                    throw new InvalidEnumArgumentException();

                if (value != CompleteGroupInfo)
                {
                    if (value == GroupInfo.None)
                        GetLayoutObject()["CompleteGroupInfo"] = null;
                    else
                        GetLayoutObject()["CompleteGroupInfo"] = value;
                }
            }
        }

        internal CellToolTip GetCellToolTipValue()
        {
            if (CellToolTip == CellToolTip.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetCellToolTipValue();

                return GridEX.CellToolTip;
            }
            return CellToolTip;
        }

        internal string GetCellToolTipTextValue()
        {
            if (CellToolTip == CellToolTip.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetCellToolTipTextValue();
                return GridEX.CellToolTipText;
            }
            if (CellToolTip == CellToolTip.UseCellToolTipText)
                return CellToolTipText;

            return String.Empty;
        }
        /// <summary>
        /// Get or sets the text to display in tool tips for cells.
        /// </summary>
        [DefaultValue(""),
        Description("Get or sets the text to display in tool tips for cells.")]
        public string CellToolTipText
        {
            get
            {
                string result =
                    GetLayoutObject()["CellToolTipText"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                if (value != CellToolTipText)
                {
                    if (string.IsNullOrEmpty(value))
                        GetLayoutObject()["CellToolTipText"] = null;
                    else
                        GetLayoutObject()["CellToolTipText"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value containing the image to use as preview row collapse image.
        /// </summary>
        [DefaultValue("jsprevright.gif"),
        Description("Gets or sets a value containing the image to use as preview row collapse image.")]
        public string PreviewRowExpandImage
        {
            get
            {
                string result =
                    GetLayoutObject()["PreviewRowExpandImage"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return "jsprevright.gif";
            }
            set
            {
                if (value != PreviewRowExpandImage)
                {
                    if (string.IsNullOrEmpty(value))
                        GetLayoutObject()["PreviewRowExpandImage"] = null;
                    else
                        GetLayoutObject()["PreviewRowExpandImage"] =
                            value;
                }
            }
        }

        internal string GetPreviewRowExpandImage()
        {
            if (string.Compare(PreviewRowExpandImage, "jsprevright.gif", true) == 0)
                return GridEX.GetWebResourceUrl(PreviewRowExpandImage);

            return PreviewRowExpandImage;
        }

        internal InheritableBoolean GetColumnHeaders()
        {
            InheritableBoolean result = ColumnHeaders;
            if (result == InheritableBoolean.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetColumnHeaders();
                return GridEX.ColumnHeaders;
            }
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether coluwn headers should be displayed.
        /// </summary>
        [Description("Gets or sets a value indicating whether coluwn headers should be displayed."),
         DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ColumnHeaders
        {
            get
            {
                InheritableBoolean result =
                    (GetLayoutObject()["ColumnHeaders"] == null)
                        ? InheritableBoolean.Default
                        : (InheritableBoolean)(GetLayoutObject()["ColumnHeaders"]);

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != ColumnHeaders)
                {
                    if (value == InheritableBoolean.Default)
                        GetLayoutObject()["ColumnHeaders"] =
                            null;
                    else
                        GetLayoutObject()["ColumnHeaders"] =
                            value;
                }
            }
        }

        internal InheritableBoolean GetColumnSetHeaders()
        {
            InheritableBoolean result = ColumnSetHeaders;
            if (result == InheritableBoolean.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetColumnSetHeaders();
                return GridEX.ColumnSetHeaders;
            }
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether column set headers will be displayed.
        /// </summary>
        [
            Description("Gets or sets a value indicating whether column set headers will be displayed."),
            DefaultValue(InheritableBoolean.Default)]
        public InheritableBoolean ColumnSetHeaders
        {
            get
            {
                InheritableBoolean result = (GetLayoutObject()["ColumnSetHeaders"] == null)
                                                ? InheritableBoolean.Default
                                                : (InheritableBoolean)
                                                  (GetLayoutObject()["ColumnSetHeaders"]);

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != ColumnSetHeaders)
                {
                    if (value == InheritableBoolean.Default)
                        GetLayoutObject()["ColumnSetHeaders"] =
                            null;
                    else
                        GetLayoutObject()["ColumnSetHeaders"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Gets or sets how many row levels will the table have in a column set layout.
        /// </summary>
        [
            Description("Gets or sets how many row levels will the table have in a column set layout."),
            DefaultValue(2)]
        public int ColumnSetRowCount
        {
            get
            {
                object value = GetLayoutObject()["ColumnSetRowCount"];
                if (value != null)
                    return (int)value;

                return 2;
            }
            set
            {
                if (value < 1)
                    throw new ArgumentOutOfRangeException();

                if (value != ColumnSetRowCount)
                {
                    if (value == 2)
                        GetLayoutObject()["ColumnSetRowCount"] =
                            null;
                    else
                        GetLayoutObject()["ColumnSetRowCount"] =
                            value;

                    if (bb != null)
                    {
                        foreach (GridEXColumnSet columnSet in bb)
                        {
                            columnSet.RowSetsUpdated();
                        }
                    }
                }
            }
        }

        [
            DefaultValue(typeof (Unit), "")
        ]
        public Unit ColumnSetRowHeight
        {
            get
            {
                object value = GetLayoutObject()["ColumnSetRowHeight"];
                if (value != null)
                    return (Unit)value;

                return Unit.Empty;
            }
            set
            {
                if (value.IsEmpty)
                {
                    GetLayoutObject()["ColumnSetRowHeight"] =
                        null;
                }
                else
                {
                    GetLayoutObject()["ColumnSetRowHeight"] =
                        value;
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.SetColumnSetRowCount(int columnSetRowCount)
        {
            if (columnSetRowCount == 2)
                GetLayoutObject()["ColumnSetRowCount"] =
                    null;
            else
                GetLayoutObject()["ColumnSetRowCount"] =
                    columnSetRowCount;
        }

        [
            Browsable(false),
            PersistenceMode(PersistenceMode.InnerProperty),
            NotifyParentProperty(true),
        ]
        public GridEXColumnSetCollection ColumnSets
        {
            get
            {
                if (bb == null)
                {
                    bb = new GridEXColumnSetCollection(this);
                    if (aw)
                    {
                        ((IStateManager) bb).TrackViewState();
                    }
                }
                return bb;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating how lines between cells will be drawn.
        /// </summary>
        [
            Description("Gets or sets a value indicating how lines between cells will be drawn."),
            DefaultValue(GridLines.Default)]
        public GridLines GridLines
        {
            get
            {
                GridLines result = (GetLayoutObject()["GridLines"] == null)
                                       ? GridLines.Default
                                       : (GridLines) GetLayoutObject()["GridLines"];
                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (GridLines), value))
                    throw new InvalidEnumArgumentException();

                if (value != GridLines)
                {
                    if (value == GridLines.Default)
                        GetLayoutObject()["GridLines"] = null;
                    else
                        GetLayoutObject()["GridLines"] = value;
                }
            }
        }

        internal Janus.Web.GridEX.GridLines GetGridLines()
        {
            Janus.Web.GridEX.GridLines result = GridLines;
            if (result == Janus.Web.GridEX.GridLines.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetGridLines();
                return az.GridLines;
            }
            return result;
        }

        /// <summary>
        /// Gets the GridEXFormatStyle used to draw the caption of the table in the 'Group By Box'.
        /// </summary>
        [
            Description(
                "Gets the GridEXFormatStyle used to draw the caption of the table in the 'Group By Box'."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content), NotifyParentProperty(true),
            Editor(typeof (FormatStylePropertyEditor), typeof (UITypeEditor)),
            PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public GridEXFormatStyle GroupByBoxInfoFormatStyle
        {
            get
            {
                if (bf == null)
                {
                    bf = new GridEXFormatStyle(this);
                    if (aw)
                    {
                        ((IStateManager) bf).TrackViewState();
                    }
                }
                return bf;
            }

            set
            {
                if (value == null)
                {
                    if (bf != null && bf.ParentObject == this)
                    {
                        bf.ParentObject = null;
                    }
                    bf = null;
                }
                else if (!ReferenceEquals(bf, value))
                {
                    if (value.HasBeenAssigned())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.GetGrid()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        if (value.ParentObject != null)
                        {
                            throw new InvalidOperationException();
                        }
                        value.ParentObject = this;
                    }
                    if (bf != null && bf.ParentObject == this)
                    {
                        bf.ParentObject = null;
                    }
                    bf = value;
                    SubscribeFormatStyle(bf);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the GridEXFormatStyle defining the appearance of the group by box info for the Group object.
        /// </summary>
        [
            DefaultValue(-1), EditorBrowsable(EditorBrowsableState.Advanced),
            Browsable(false)
        ]
        public int GroupByBoxInfoFormatStyleIndex
        {
            get {
                if (bf != null && bf.ParentObject != this)
                {
                    return GridEX.FormatStyles.IndexOf(bf);
                }
                return -1;
            }
            set { this.ca = value; }
        }

        /// <summary>
        /// Gets the GridEXFormatCondition specifying the values of the groups to format in the JanusGridEX.
        /// </summary>
        [
            DefaultValue(null), TypeConverter(typeof (ExpandableObjectConverter)), PersistenceMode(PersistenceMode.InnerProperty),
            NotifyParentProperty(true),
            Bindable(false)
        ]
        public GridEXFormatCondition GroupCondition
        {
            get
            {
                if (av == null)
                {
                    av = new GridEXFormatCondition(this);
                    if (aw)
                    {
                        ((IStateManager) av).TrackViewState();
                    }
                }
                return av;
            }
        }

        /// <summary>
        /// Gets or sets the text displayed in a group row when one or more rows in the group meet the criteria specified in the GroupCondition object's properties.
        /// </summary>
        [
        Description("Gets or sets the text displayed in a group row when one or more rows in the group meet the criteria specified in the GroupCondition object's properties."),
        DefaultValue("")]
        public string GroupConditionCountTitle
        {
            get
            {
                string result =
                    GetLayoutObject()["GroupConditionCountTitle"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                if (value != GroupConditionCountTitle)
                    GetLayoutObject()["GroupConditionCountTitle"] =
                        value;
            }
        }

        /// <summary>
        /// Gets or sets a value containing the text pattern to use in group info count.
        /// </summary>
        [
        Description("Gets or sets a value containing the text pattern to use in group info count."),
        DefaultValue("(|Items)")]
        public string GroupCountInfoText
        {
            get
            {
                string result =
                    GetLayoutObject()["GroupCountInfoText"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return "(|Items)";
            }
            set
            {
                if (value != GroupCountInfoText)
                {
                    if (string.Compare(value, "(|Items)", true) == 0)
                        GetLayoutObject()["GroupCountInfoText"] =
                            null;
                    else
                        GetLayoutObject()["GroupCountInfoText"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value containing the text pattern to use in group info range.
        /// </summary>
        [
        Description("Gets or sets a value containing the text pattern to use in group info range."),
        DefaultValue("(Items:|to|of|)")]
        public string GroupRangeInfoText
        {
            get
            {
                string result =
                    GetLayoutObject()["GroupRangeInfoText"] as string;

                if (!string.IsNullOrEmpty(result))
                    return result;
                return "(Items:|to|of|)";
            }
            set
            {
                if (value != GroupRangeInfoText)
                {
                    if (string.Compare(value, "(Items:|to|of|)", true) == 0)
                        GetLayoutObject()["GroupRangeInfoText"] =
                            null;
                    else
                        GetLayoutObject()["GroupRangeInfoText"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Gets the GridEXGroupHeaderTotal objects used to calculate total for the group header rows in the JanusGridEX.
        /// </summary>
        [
            NotifyParentProperty(true),
            PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public GridEXGroupHeaderTotalCollection GroupHeaderTotals
        {
            get { return (GridEXGroupHeaderTotalCollection) BaseGroupTotals; }
        }

        /// <summary>
        /// Gets the GridEXGroupHeaderTotalCollection used to create the GroupHeaderTotals grouping property value.
        /// </summary>
        protected override JanusGroupTotalCollectionBase CreateGroupTotalCollection()
        {
            GridEXGroupHeaderTotalCollection result = new GridEXGroupHeaderTotalCollection(this);
            
            if (aw)
            {
                ((IStateManager) result).TrackViewState();
            }
            return result;
        }

        /// <summary>
        /// Gets or sets a value indicating whether groups should be collapsed or expanded when groups are calculated.
        /// </summary>
        [
            Description("Gets or sets a value indicating whether groups should be collapsed or expanded when groups are calculated."),
            DefaultValue(GroupMode.Default)]
        public GroupMode GroupMode
        {
            get { return JNSV.ConvertGroupMode(BaseGroupMode); }
            set
            {
                BaseGroupMode = JNSV.ConvertGroupMode(value);
                if (GroupMode != GroupMode.Default)
                    GetLayoutObject()["GroupMode"] = GroupMode;
                else
                    GetLayoutObject()["GroupMode"] = null;
            }
        }

        internal GroupMode GetGroupMode()
        {
            GroupMode result = GroupMode;
            if (result == GroupMode.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetGroupMode();

                return az.GroupMode;
            }
            return result;
        }

        /// <summary>
        /// Gets the GridEXFormatStyle object used to draw group header rows that belong to the table.
        /// </summary>
        [
            PersistenceMode(PersistenceMode.InnerProperty),
            Editor(typeof (FormatStylePropertyEditor), typeof (UITypeEditor)),
            Description(
                "Gets the GridEXFormatStyle object used to draw group header rows that belong to the table."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public GridEXFormatStyle GroupRowFormatStyle
        {
            get
            {
                if (bg == null)
                {
                    bg = new GridEXFormatStyle(this);
                    if (aw)
                    {
                        ((IStateManager) bg).TrackViewState();
                    }
                }
                return bg;
            }

            set
            {
                if (value == null)
                {
                    if (bg != null && bg.ParentObject== this)
                    {
                        bg.ParentObject = null;
                    }
                    bg = null;
                }
                else if (!ReferenceEquals(bg, value))
                {
                    if (value.HasBeenAssigned())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.GetGrid()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        if (value.ParentObject != null)
                        {
                            throw new InvalidOperationException();
                        }
                        value.ParentObject = this;
                    }
                    if (bg != null &&bg.ParentObject == this)
                    {
                        bg.ParentObject = null;
                    }
                    bg = value;
                    SubscribeFormatStyle(bg);
                }
            }
        }

        /// <summary>
        /// Gets the GridEXFormatStyle object used to draw the indent section of the group header rows that belong to the table.
        /// </summary>
        [
            PersistenceMode(PersistenceMode.InnerProperty),
            Editor(typeof (FormatStylePropertyEditor), typeof (UITypeEditor)),
            Description(
                "Gets the GridEXFormatStyle object used to draw the indent section of the group header rows that belong to the table."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public GridEXFormatStyle GroupIndentFormatStyle
        {
            get
            {
                if (bh == null)
                {
                    bh = new GridEXFormatStyle(this);
                    if (aw)
                    {
                        ((IStateManager) bh).TrackViewState();
                    }
                }
                return bh;
            }

            set
            {
                if (value == null)
                {
                    if (bh != null && bh.ParentObject == this)
                    {
                        bh.ParentObject = null;
                    }
                    bh = null;
                }
                else if (!ReferenceEquals(bh, value))
                {
                    if (value.HasBeenAssigned())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.GetGrid()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        if (value.ParentObject != null)
                        {
                            throw new InvalidOperationException();
                        }
                        value.ParentObject = this;
                    }
                    if (bh != null && bh.ParentObject == this)
                    {
                        bh.ParentObject = null;
                    }
                    bh = value;
                    SubscribeFormatStyle(bh);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index into the FormatStyles collection of the GridEXFormatStyle setting used to draw indent part of group row.
        /// </summary>
        [Browsable(false),EditorBrowsable(EditorBrowsableState.Never),
        DefaultValue(-1)]
        public int GroupIndentFormatStyleIndex
        {
            get {
                if (bh != null &&
                    bh.ParentObject != this)
                {
                    return GridEX.FormatStyles.IndexOf(bh);
                }
                return -1;
            }
            set { this.cb = value; }
        }
        #endregion
    }
}
