/*
 * Keeps a grid table's settings for editing, preview rows, tool tips, column and column-set
 * headers, column-set layout, grid lines and grouping. Each simple setting lives in the dictionary
 * returned by GetStateBag, where a missing (null) entry stands for the default; setters clear the
 * entry instead of storing a value equal to the default. Settings that can be Default are resolved
 * by internal Get… methods, which walk ParentTable upward and finally fall back to the GridEX
 * control. Child objects (column sets, group condition, format styles, group totals) are created
 * on first read and begin view-state tracking at once if the table already tracks. Format-style
 * setters keep a one-owner rule: a style is either claimed by this table or accepted only when
 * tied to this table's own grid.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Data;
using Janus.Web.GridEX.Design;
using JNSU = Janus.Web.GridEX.Design.GridEXTableBuilder;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents a table in a JanusGridEX control.
    /// </summary>
    public partial class GridEXTable : JanusTableBase, IFilterConditionOwner, IGridEXOwner, IGridEXTableDesigner,
                                       IJanusXmlLayoutsSupport
    {
                                       	/// <summary>
                                       	/// Returns null for the collection element name that the
                                       	/// IJanusXmlLayoutsSupport interface asks for.
                                       	/// </summary>
                                       	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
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
                // A missing entry reads as Default; this getter does not resolve Default against a
                // parent table or the grid.
                InheritableBoolean result = (GetStateBag()["AllowEdit"] == null)
                                                ? InheritableBoolean.Default
                                                : (InheritableBoolean) GetStateBag()["AllowEdit"];

                return result;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that match no member, e.g.
                // (InheritableBoolean)42, before anything is written.
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != AllowEdit)
                {
                    // Default is stored as a cleared entry, so a table left at Default keeps no
                    // AllowEdit entry and the getter's null fallback supplies the value.
                    if (value == InheritableBoolean.Default)
                        GetStateBag()["AllowEdit"] = null;
                    else
                        GetStateBag()["AllowEdit"] = value;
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
                    GetStateBag()["ExpandablePreviewRows"];
                // A missing entry means false; only true is ever stored, because the setter clears
                // the entry for false.
                return value != null && (bool)value;
            }
            set
            {
                if (value != ExpandablePreviewRows)
                {
                    // Setting false removes the entry rather than storing false, so both "never
                    // set" and "set to false" leave the bag without this key.
                    if (!value)
                        GetStateBag()["ExpandablePreviewRows"] = null;
                    else
                        GetStateBag()["ExpandablePreviewRows"] = value;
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
                    GetStateBag()["PreviewRowExpandableToolTip"] as string;

                // An empty string and a missing entry both come back as string.Empty, so callers
                // never see null here.
                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                // No change check is made, unlike most setters here; null and empty both clear the
                // entry, and any other string is stored as given.
                if (string.IsNullOrEmpty(value))
                    GetStateBag()["PreviewRowExpandableToolTip"] = null;
                else
                    GetStateBag()["PreviewRowExpandableToolTip"] =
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
                object value = GetStateBag()["BrokenGroupInfo"];
                // The default for broken groups is Range, unlike CompleteGroupInfo whose default
                // is None, so a missing entry means a different GroupInfo value in each property.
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
                    // Range is the default here, so choosing it clears the entry; any other
                    // defined GroupInfo value is stored.
                    if (value == GroupInfo.Range)
                        GetStateBag()["BrokenGroupInfo"] = null;
                    else
                        GetStateBag()["BrokenGroupInfo"] = value;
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
            // The caption itself is held by the base table's BaseTableCaption; the state-bag entry
            // is only a copy of it.
            get { return BaseTableCaption; }
            set
            {
                BaseTableCaption = value;
                // The copy stored is read back through the getter after assignment, so the bag
                // mirrors what BaseTableCaption now holds rather than the raw argument; an empty
                // caption clears the entry.
                if (Caption != string.Empty)
                    GetStateBag()["Caption"] = Caption;
                else
                    GetStateBag()["Caption"] = null;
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
                // A missing entry means UseColumns; any other stored layout mode is returned as
                // cast.
                object value = GetStateBag()["CellLayoutMode"];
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
                    // UseColumns is the default, so choosing it clears the entry.
                    if (value == CellLayoutMode.UseColumns)
                        GetStateBag()["CellLayoutMode"] = null;
                    else
                        GetStateBag()["CellLayoutMode"] = value;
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
                // A missing entry reads as Default; GetCellToolTipValue turns Default into a
                // concrete setting by asking the parent table or the grid.
                CellToolTip result =
                    (GetStateBag()["CellToolTip"] == null)
                        ? CellToolTip.Default
                        : (CellToolTip)
                          GetStateBag()["CellToolTip"];

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (CellToolTip), value))
                    throw new InvalidEnumArgumentException();

                if (value != CellToolTip)
                {
                    // Default clears the entry so the table keeps nothing and inherits through
                    // GetCellToolTipValue.
                    if (value == CellToolTip.Default)
                        GetStateBag()["CellToolTip"] = null;
                    else
                        GetStateBag()["CellToolTip"] = value;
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
                object value = GetStateBag()["CompleteGroupInfo"];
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
                        GetStateBag()["CompleteGroupInfo"] = null;
                    else
                        GetStateBag()["CompleteGroupInfo"] = value;
                }
            }
        }

        /// <summary>
        /// Resolves the effective tool-tip mode: an explicit value on this table wins, otherwise
        /// each ancestor is asked in turn and the grid's CellToolTip is used at the root. Example:
        /// a child left at Default under a parent set to UseCellToolTipText returns
        /// UseCellToolTipText. The root branch needs GridEX to be set.
        /// </summary>
        internal CellToolTip GetCellToolTipValue()
        {
            if (CellToolTip == CellToolTip.Default)
            {
                // Recursion climbs one ParentTable per call, so a three-level hierarchy all left
                // at Default makes three calls before reaching the grid.
                if (ParentTable != null)
                    return ParentTable.GetCellToolTipValue();

                return GridEX.CellToolTip;
            }
            return CellToolTip;
        }

        /// <summary>
        /// Resolves the tool-tip text along the same chain as GetCellToolTipValue: a Default table
        /// takes the text of its nearest ancestor, or the grid's CellToolTipText at the root.
        /// </summary>
        internal string GetCellToolTipTextValue()
        {
            if (CellToolTip == CellToolTip.Default)
            {
                if (ParentTable != null)
                    return ParentTable.GetCellToolTipTextValue();
                return GridEX.CellToolTipText;
            }
            // With an explicit mode, text comes from this table only when the mode is
            // UseCellToolTipText; every other explicit mode yields an empty string.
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
                    GetStateBag()["CellToolTipText"] as string;

                // Null and empty entries both read as string.Empty.
                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                // The comparison uses the getter, so setting null when no text is stored counts as
                // no change and writes nothing.
                if (value != CellToolTipText)
                {
                    if (string.IsNullOrEmpty(value))
                        GetStateBag()["CellToolTipText"] = null;
                    else
                        GetStateBag()["CellToolTipText"] =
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
                    GetStateBag()["PreviewRowExpandImage"] as string;

                // A missing or empty entry falls back to the built-in image name
                // "jsprevright.gif".
                if (!string.IsNullOrEmpty(result))
                    return result;
                return "jsprevright.gif";
            }
            set
            {
                if (value != PreviewRowExpandImage)
                {
                    // Null or empty clears the entry, which makes the getter return the built-in
                    // name again.
                    if (string.IsNullOrEmpty(value))
                        GetStateBag()["PreviewRowExpandImage"] = null;
                    else
                        GetStateBag()["PreviewRowExpandImage"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Turns the image setting into the value to render: the built-in name is replaced by the
        /// grid's web-resource URL, and any other value, e.g. "img/open.gif", is returned
        /// unchanged.
        /// </summary>
        internal string GetPreviewRowExpandImage()
        {
            // The comparison ignores case, so "JSPREVRIGHT.GIF" is also treated as the built-in
            // image and mapped through GetWebResourceUrl.
            if (string.Compare(PreviewRowExpandImage, "jsprevright.gif", true) == 0)
                return GridEX.GetWebResourceUrl(PreviewRowExpandImage);

            return PreviewRowExpandImage;
        }

        /// <summary>
        /// Resolves whether column headers show: an explicit True or False on this table is
        /// returned, and Default is passed up through ParentTable to GridEX.ColumnHeaders.
        /// </summary>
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
                // A missing entry reads as Default, which GetColumnHeaders resolves through the
                // parent tables and the grid.
                InheritableBoolean result =
                    (GetStateBag()["ColumnHeaders"] == null)
                        ? InheritableBoolean.Default
                        : (InheritableBoolean)(GetStateBag()["ColumnHeaders"]);

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != ColumnHeaders)
                {
                    // Default clears the entry so the table inherits again.
                    if (value == InheritableBoolean.Default)
                        GetStateBag()["ColumnHeaders"] =
                            null;
                    else
                        GetStateBag()["ColumnHeaders"] =
                            value;
                }
            }
        }

        /// <summary>
        /// Same resolution as GetColumnHeaders, but for column-set headers, ending at
        /// GridEX.ColumnSetHeaders.
        /// </summary>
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
                // A missing entry reads as Default, resolved by GetColumnSetHeaders.
                InheritableBoolean result = (GetStateBag()["ColumnSetHeaders"] == null)
                                                ? InheritableBoolean.Default
                                                : (InheritableBoolean)
                                                  (GetStateBag()["ColumnSetHeaders"]);

                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (InheritableBoolean), value))
                    throw new InvalidEnumArgumentException();

                if (value != ColumnSetHeaders)
                {
                    // Default clears the entry so the table inherits again.
                    if (value == InheritableBoolean.Default)
                        GetStateBag()["ColumnSetHeaders"] =
                            null;
                    else
                        GetStateBag()["ColumnSetHeaders"] =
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
                // A missing entry means two row levels.
                object value = GetStateBag()["ColumnSetRowCount"];
                if (value != null)
                    return (int)value;

                return 2;
            }
            set
            {
                // Counts below one are rejected with ArgumentOutOfRangeException; there is no
                // upper limit here.
                if (value < 1)
                    throw new ArgumentOutOfRangeException();

                if (value != ColumnSetRowCount)
                {
                    // Two is the default, so setting 2 clears the entry; e.g. 3 is stored and read
                    // back as 3.
                    if (value == 2)
                        GetStateBag()["ColumnSetRowCount"] =
                            null;
                    else
                        GetStateBag()["ColumnSetRowCount"] =
                            value;

                    // The field is checked instead of the ColumnSets property so that a row-count
                    // change does not create the collection; only column sets that already exist
                    // are passed to ResetColumnSetInternal.
                    if (this.columnSets != null)
                    {
                        foreach (GridEXColumnSet columnSet in this.columnSets)
                        {
                            columnSet.ResetColumnSetInternal();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row height for column-set layouts; Unit.Empty is the default and is never stored.
        /// </summary>
        [
            DefaultValue(typeof (Unit), "")
        ]
        public Unit ColumnSetRowHeight
        {
            get
            {
                object value = GetStateBag()["ColumnSetRowHeight"];
                if (value != null)
                    return (Unit)value;

                return Unit.Empty;
            }
            set
            {
                // An empty Unit clears the entry, which makes the getter return Unit.Empty again.
                if (value.IsEmpty)
                {
                    GetStateBag()["ColumnSetRowHeight"] =
                        null;
                }
                else
                {
                    GetStateBag()["ColumnSetRowHeight"] =
                        value;
                }
            }
        }

        /// <summary>
        /// Designer-only route to the row count: unlike the public setter it skips the range check
        /// and does not reset existing column sets, and only maps 2 to a cleared entry.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IGridEXTableDesigner.SetColumnSetRowCount(int columnSetRowCount)
        {
            if (columnSetRowCount == 2)
                GetStateBag()["ColumnSetRowCount"] =
                    null;
            else
                GetStateBag()["ColumnSetRowCount"] =
                    columnSetRowCount;
        }

        /// <summary>
        /// Column sets are persisted as inner markup content and hidden from the property grid.
        /// </summary>
        [
            Browsable(false),
            PersistenceMode(PersistenceMode.InnerProperty),
            NotifyParentProperty(true),
        ]
        public GridEXColumnSetCollection ColumnSets
        {
            get
            {
                // The collection is created on first read, with this table as its owner.
                if (this.columnSets == null)
                {
                    this.columnSets = new GridEXColumnSetCollection(this);
                    // A collection created after the table has started tracking must start
                    // tracking too, or changes made to it would not be recorded as view-state
                    // changes.
                    if (this._IsTrackingViewStateTable)
                    {
                        ((IStateManager) this.columnSets).TrackViewState();
                    }
                }
                return this.columnSets;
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
                // A missing entry reads as GridLines.Default.
                GridLines result = (GetStateBag()["GridLines"] == null)
                                       ? GridLines.Default
                                       : (GridLines) GetStateBag()["GridLines"];
                return result;
            }
            set
            {
                if (!Enum.IsDefined(typeof (GridLines), value))
                    throw new InvalidEnumArgumentException();

                if (value != GridLines)
                {
                    // GridLines.Default clears the entry; other defined values are stored.
                    if (value == GridLines.Default)
                        GetStateBag()["GridLines"] = null;
                    else
                        GetStateBag()["GridLines"] = value;
                }
            }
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
                // Created on first read with this table passed to the constructor; the field is
                // read directly elsewhere so that checks do not create it.
                if (this.formatStyle4 == null)
                {
                    this.formatStyle4 = new GridEXFormatStyle(this);
                    if (this._IsTrackingViewStateTable)
                    {
                        ((IStateManager) this.formatStyle4).TrackViewState();
                    }
                }
                return this.formatStyle4;
            }

            set
            {
                // Assigning null releases the current style, clearing its owner only if this table
                // owns it, and drops the reference; the next read of the getter builds a new
                // style.
                if (value == null)
                {
                    if (this.formatStyle4 != null && this.formatStyle4._owner == this)
                    {
                        this.formatStyle4._owner = null;
                    }
                    this.formatStyle4 = null;
                }
                else if (!ReferenceEquals(this.formatStyle4, value))
                {
                    // In this branch the style is not claimed; it is accepted only when this table
                    // has a grid and that grid is the same object that value.R() returns,
                    // otherwise InvalidOperationException is thrown.
                    if (value.y())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.R()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        // A style that already has an owner cannot be taken over; throwing here
                        // leaves both the style and this table unchanged.
                        if (value._owner != null)
                        {
                            throw new InvalidOperationException();
                        }
                        // The new style is claimed before the old one is released, and every check
                        // that can throw comes first, so a failed assignment changes nothing.
                        value._owner = this;
                    }
                    // The previous style gives up its owner only if it belonged to this table; a
                    // style accepted through the first branch is left as it is.
                    if (this.formatStyle4 != null && this.formatStyle4._owner == this)
                    {
                        this.formatStyle4._owner = null;
                    }
                    this.formatStyle4 = value;
                    // The newly held style is handed to TrackFormatStyle after the field is set.
                    TrackFormatStyle(this.formatStyle4);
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
                // Returns -1 when no style is held or when the style is owned by this table;
                // otherwise the style's position in GridEX.FormatStyles is returned.
                if (this.formatStyle4 != null && this.formatStyle4._owner != this)
                {
                    return GridEX.FormatStyles.IndexOf(this.formatStyle4);
                }
                return -1;
            }
            // The setter only records the value in index1; the getter above computes its result
            // from the current style.
            set { this.index1 = value; }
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
                // The condition object is created on first read and starts tracking if the table
                // already tracks, as the other child objects here do.
                if (this.groupCondition == null)
                {
                    this.groupCondition = new GridEXFormatCondition(this);
                    if (this._IsTrackingViewStateTable)
                    {
                        ((IStateManager) this.groupCondition).TrackViewState();
                    }
                }
                return this.groupCondition;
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
                    GetStateBag()["GroupConditionCountTitle"] as string;

                // Null and empty entries both read as string.Empty.
                if (!string.IsNullOrEmpty(result))
                    return result;
                return string.Empty;
            }
            set
            {
                // Any differing value is stored as given, including an empty string; there is no
                // mapping to a cleared entry.
                if (value != GroupConditionCountTitle)
                    GetStateBag()["GroupConditionCountTitle"] =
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
                    GetStateBag()["GroupCountInfoText"] as string;

                // A missing or empty entry falls back to the default pattern "(|Items)".
                if (!string.IsNullOrEmpty(result))
                    return result;
                return "(|Items)";
            }
            set
            {
                if (value != GroupCountInfoText)
                {
                    // Matching the default ignores case, so "(|ITEMS)" clears the entry and the
                    // getter then returns "(|Items)" exactly as written in the default.
                    if (string.Compare(value, "(|Items)", true) == 0)
                        GetStateBag()["GroupCountInfoText"] =
                            null;
                    else
                        GetStateBag()["GroupCountInfoText"] =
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
                    GetStateBag()["GroupRangeInfoText"] as string;

                // A missing or empty entry falls back to the default pattern "(Items:|to|of|)".
                if (!string.IsNullOrEmpty(result))
                    return result;
                return "(Items:|to|of|)";
            }
            set
            {
                if (value != GroupRangeInfoText)
                {
                    // Like GroupCountInfoText, a case-insensitive match with the default clears
                    // the entry, and the getter then returns the default string as written.
                    if (string.Compare(value, "(Items:|to|of|)", true) == 0)
                        GetStateBag()["GroupRangeInfoText"] =
                            null;
                    else
                        GetStateBag()["GroupRangeInfoText"] =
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
            // The cast expects the base collection to be a GridEXGroupHeaderTotalCollection, the
            // type built by CreateGroupTotalCollection.
            get { return (GridEXGroupHeaderTotalCollection) BaseGroupTotals; }
        }

        /// <summary>
        /// Gets the GridEXGroupHeaderTotalCollection used to create the GroupHeaderTotals grouping property value.
        /// </summary>
        protected override JanusGroupTotalCollectionBase CreateGroupTotalCollection()
        {
            // Factory the base table uses for its group-total collection; this override returns
            // the grid's own collection type, owned by this table.
            GridEXGroupHeaderTotalCollection result = new GridEXGroupHeaderTotalCollection(this);
            
            // As with the other child collections, tracking starts at once when the table is
            // already tracking.
            if (this._IsTrackingViewStateTable)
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
            // The group mode is held by the base table as BaseGroupMode and converted to and from
            // the grid's enum by DataEnumConverter.
            get { return DataEnumConverter.ConvertOut(BaseGroupMode); }
            set
            {
                BaseGroupMode = DataEnumConverter.ConvertIn(value);
                // After the base value is set, the converted-back value is copied into the state
                // bag, and the entry is cleared when that value is Default.
                if (GroupMode != GroupMode.Default)
                    GetStateBag()["GroupMode"] = GroupMode;
                else
                    GetStateBag()["GroupMode"] = null;
            }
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
                // Created on first read with this table passed to the constructor, tracking at
                // once if the table already tracks.
                if (this.formatStyle5 == null)
                {
                    this.formatStyle5 = new GridEXFormatStyle(this);
                    if (this._IsTrackingViewStateTable)
                    {
                        ((IStateManager) this.formatStyle5).TrackViewState();
                    }
                }
                return this.formatStyle5;
            }

            set
            {
                // Null releases the style, clearing its owner only when it is this table, and
                // drops the reference so the getter builds a fresh one.
                if (value == null)
                {
                    if (this.formatStyle5 != null && this.formatStyle5._owner== this)
                    {
                        this.formatStyle5._owner = null;
                    }
                    this.formatStyle5 = null;
                }
                else if (!ReferenceEquals(this.formatStyle5, value))
                {
                    // Same ownership rule as GroupByBoxInfoFormatStyle: in this branch the style
                    // must be tied to this table's own grid via value.R(), or
                    // InvalidOperationException is thrown.
                    if (value.y())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.R()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        // An unowned style is claimed by this table; an owned one is rejected
                        // before anything changes.
                        if (value._owner != null)
                        {
                            throw new InvalidOperationException();
                        }
                        value._owner = this;
                    }
                    // Only a previous style owned by this table is released; then the new one is
                    // stored and passed to TrackFormatStyle.
                    if (this.formatStyle5 != null &&this.formatStyle5._owner == this)
                    {
                        this.formatStyle5._owner = null;
                    }
                    this.formatStyle5 = value;
                    TrackFormatStyle(this.formatStyle5);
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
                // Created on first read and set to track if the table already tracks, like the
                // other format styles here.
                if (this.formatStyle6 == null)
                {
                    this.formatStyle6 = new GridEXFormatStyle(this);
                    if (this._IsTrackingViewStateTable)
                    {
                        ((IStateManager) this.formatStyle6).TrackViewState();
                    }
                }
                return this.formatStyle6;
            }

            set
            {
                // Null releases an owned style and drops the reference; the getter will build a
                // new one later.
                if (value == null)
                {
                    if (this.formatStyle6 != null && this.formatStyle6._owner == this)
                    {
                        this.formatStyle6._owner = null;
                    }
                    this.formatStyle6 = null;
                }
                else if (!ReferenceEquals(this.formatStyle6, value))
                {
                    // Same ownership rule as the other format-style setters: this branch needs the
                    // style to be tied to this table's grid through value.R().
                    if (value.y())
                    {
                        if (GridEX == null || !ReferenceEquals(GridEX, value.R()))
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    else
                    {
                        // An unowned style is claimed; one already owned elsewhere raises
                        // InvalidOperationException with no state changed.
                        if (value._owner != null)
                        {
                            throw new InvalidOperationException();
                        }
                        value._owner = this;
                    }
                    // The old style is released only if this table owned it, then the new one is
                    // stored and passed to TrackFormatStyle.
                    if (this.formatStyle6 != null && this.formatStyle6._owner == this)
                    {
                        this.formatStyle6._owner = null;
                    }
                    this.formatStyle6 = value;
                    TrackFormatStyle(this.formatStyle6);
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
                // Returns -1 unless a style is held that this table does not own; such a style is
                // looked up by position in GridEX.FormatStyles.
                if (this.formatStyle6 != null &&
                    this.formatStyle6._owner != this)
                {
                    return GridEX.FormatStyles.IndexOf(this.formatStyle6);
                }
                return -1;
            }
            // The setter only records the value in index2; the getter computes its result from the
            // current style.
            set { this.index2 = value; }
        }
        #endregion
    }
}
