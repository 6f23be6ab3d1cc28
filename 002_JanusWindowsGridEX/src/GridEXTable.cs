/*
 * Holds the settings of one table level in a hierarchical grid: its columns, groups, sort keys,
 * column sets, format conditions, filters, child tables and format styles, together with scalar
 * display options. Tables form a tree through parentTable. Only the root keeps the grid reference,
 * and the GridEX property walks up the chain to reach it, so many Default-valued options resolve
 * first through parent tables and then through the grid. Reset rebuilds the owned collections and
 * runs before Deserialize fills them, while UpdateBinding refreshes column and child-table
 * descriptors from bound data. The remaining code computes margins, indent and connector layout
 * items, auto-sized column widths and header text, and applies filters along the hierarchy.
 */
namespace Janus.Windows.GridEX
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Text;
    using Janus.Windows.Common;
    using Janus.Windows.Common.Layouts;
	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.GridEX.EditControls;

	public partial class GridEXTable : IFormatStyleOwner, IJanusXmlLayoutsSupport, JNSDC, IJanusFieldOwner
 {
    #region Private members
  /// <summary>
  /// Parent table in a hierarchy.
  /// </summary>
  private GridEXTable parentTable;
  /// <summary>
  /// Columns of the table.
  /// </summary>
  private GridEXColumnCollection columns;
  /// <summary>
  /// Underlying GridEX control.
  /// </summary>
  private GridEX gridEX;
  /// <summary>
  /// True if this is the root table of the GridEX.
  /// </summary>
  private bool isRoot;
  /// <summary>
  /// ChildTables of this table.
  /// </summary>
  private GridEXChildTableCollection childTables;
  /// <summary>
  /// Sort keys, groups and column sets are owned collections. Reset detaches each old instance,
  /// clears it and replaces it with a new one bound to this table, so references obtained before a
  /// Reset no longer reflect the table.
  /// </summary>
  private GridEXSortKeyCollection sortKeys;
  private GridEXGroupCollection groups;
  private GridEXColumnSetCollection columnSets;
  /// <summary>
  /// Empty by default; Serialize omits Caption while it is empty, and Deserialize restores the
  /// empty string when the entry is missing.
  /// </summary>
  private string caption = "";
  /// <summary>
  /// Name of the datasource for which to display data.
  /// </summary>
  private string dataMember = "";
  /// <summary>
  /// Filled by UpdateBinding from PreviewRowMember, using a case-insensitive lookup; it is null
  /// when the member is empty or no matching property exists.
  /// </summary>
  PropertyDescriptor previewRowPropertyDescriptor;
  /// <summary>
  /// Picks between the column path and the column-set path in GetColumnsWidth, AppendHeaders,
  /// AutoSizeColumns and GetHeaderHeight.
  /// </summary>
  private CellLayoutMode cellLayoutMode = CellLayoutMode.UseColumns;
  private InheritableBoolean columnSetHeaders = InheritableBoolean.Default;
  /// <summary>
  /// The setter requires at least 1. The value 2 matches the default used by both Serialize and
  /// Deserialize, so 2 is never written to a layout.
  /// </summary>
  private int columnSetRowCount = 2;
  /// <summary>
  /// Default 16. Serialize writes it only when it differs from 16, and the setter accepts any value
  /// without range checks.
  /// </summary>
  private int previewRowLeftMargin = 16;
  private bool previewRow = false;
  private string previewRowMember = "";
  /// <summary>
  /// Zero is accepted and makes PreviewRowVisible false even when PreviewRow is on. Negative values
  /// are rejected by the setter.
  /// </summary>
  private int previewRowLines = 3;
  /// <summary>
  /// At least 1. GetHeaderHeight multiplies the rounded-up font height by this count.
  /// </summary>
  private int headerLines = 1;
  private InheritableBoolean columnHeaders = InheritableBoolean.Default;
  private int columnSetHeaderLines = 1;
  private InheritableBoolean rowHeaders = InheritableBoolean.Default;
  /// <summary>
  /// Added to row widths and to the auto-size reserve only while RowHeadersVisible resolves to
  /// true.
  /// </summary>
  private int rowHeaderWidth = 18;
  /// <summary>
  /// Describes the list property, in the parent's items, that supplies this table's rows. The
  /// constructor sets it, the parent's UpdateBinding refreshes it by DataMember, and GetChildList
  /// and GetItemProperties use it as a list accessor.
  /// </summary>
  private PropertyDescriptor propertyDescriptor;
  /// <summary>
  /// Color.Empty means inherit. GetGridLineColor then falls back to the grid's aF() value or, when
  /// detached, to SystemColors.ControlDark.
  /// </summary>
  private Color gridLineColor = Color.Empty;
  private GridLines gridLines = GridLines.Default;
  private GridLineStyle gridLineStyle = GridLineStyle.Default;
  /// <summary>
  /// Created lazily by GridLinePen and kept until DisposeGridLinePens disposes it, so later line
  /// color or style changes reach drawing only after that call.
  /// </summary>
  private Pen gridLinePen;
  /// <summary>
  /// Used as the layout Identifier for non-root tables. The internal constructor seeds it with the
  /// descriptor name.
  /// </summary>
  private string key = "";
  private InheritableBoolean allowAddNew = InheritableBoolean.Default;
  private InheritableBoolean allowEdit = InheritableBoolean.Default;
  private InheritableBoolean allowDelete = InheritableBoolean.Default;
  private NewRowPosition newRowPosition = NewRowPosition.Default;
  private InheritableBoolean repeatHeaders = InheritableBoolean.Default;
  private GridEXFormatConditionCollection formatConditions;
  private GroupTotals groupTotals = GroupTotals.Default;
  private InheritableBoolean totalRow = InheritableBoolean.Default;
  private GridEXFormatCondition groupCondition;
  /// <summary>
  /// -1 means no explicit height. The setter accepts -1 or a positive value and rejects 0 and other
  /// negatives.
  /// </summary>
  private int rowHeight = -1;
  /// <summary>
  /// The public getter also requires groupCondition.Enabled, so reading UseGroupCondition can
  /// return false while this field is true.
  /// </summary>
  private bool useGroupCondition = false;
  private bool showGroupConditionCount = false;
  private string groupConditionCountTitle = "";
  /// <summary>
  /// Holds either a GridEXFilterCondition linked back through its bnv field or a GridEXStoredFilter
  /// flagged through a(true). The FilterCondition setter and Reset keep that link consistent when
  /// the value changes.
  /// </summary>
  private IFilterCondition filterCondition;
  private bool filterParentRows = true;
  /// <summary>
  /// Set by the CellLayoutMode setter, and by the RowHeaders setter when ColumnAutoResize is on.
  /// Both auto-size methods clear it before recalculating widths.
  /// </summary>
  internal bool columnsLayoutDirty = false;
  /// <summary>
  /// Built once by InitializePrintLayout. PrintLayoutHeight returns 0 while it is null.
  /// </summary>
  internal JNSCO printLayout;
  private InheritableBoolean hideColumnsWhenGrouped = InheritableBoolean.Default;
  private InheritableBoolean allowRemoveColumns = InheritableBoolean.Default;
  private GroupMode groupMode = GroupMode.Default;
  private InheritableBoolean expandableGroups = InheritableBoolean.Default;
  private string newRowInfoText = "";
  private InheritableBoolean tableHeader = InheritableBoolean.Default;
  private int imageIndex = -1;
  private GridEXGroupHeaderTotalCollection groupHeaderTotals;
  private GridEXStoredFilterCollection storedFilters;
  private bool allowGroup = true;
  /// <summary>
  /// Filled by PrepareDropDownReplacements so that ReleaseDropDownReplacements can call g() on the
  /// same drop-downs later.
  /// </summary>
  private ArrayList replacedDropDowns;
  /// <summary>
  /// Null means inherit from the grid. An empty string is a real value and stops that inheritance,
  /// as ResolvedCellToolTipText shows.
  /// </summary>
  private string cellToolTipText = null;
  private CellToolTip cellToolTip = CellToolTip.Default;
  private InheritableBoolean dynamicFiltering = InheritableBoolean.Default;
  /// <summary>
  /// The format style fields stay null until a getter lazily creates a style owned by this table or
  /// a setter assigns one. Serialize skips null styles entirely.
  /// </summary>
  private GridEXFormatStyle groupByBoxInfoFormatStyle;
  private GridEXFormatStyle rowFormatStyle;
  private GridEXFormatStyle headerFormatStyle;
  private GridEXFormatStyle tableHeaderFormatStyle;
  private GridEXFormatStyle alternatingRowFormatStyle;
  private GridEXFormatStyle groupRowFormatStyle;
  private GridEXFormatStyle groupTotalRowFormatStyle;
  private GridEXFormatStyle totalRowFormatStyle;
  private GridEXFormatStyle newRowFormatStyle;
  private GridEXFormatStyle previewRowFormatStyle = null;
  #endregion

  /// <summary>
  /// Reset creates every owned collection and the group condition. Without it Columns, Groups and
  /// the other collection properties would return null.
  /// </summary>
  public GridEXTable()
  {
   this.Reset();
  }

  /// <summary>
  /// The descriptor's Name seeds DataMember, Caption and Key. A null descriptor leaves all three as
  /// empty strings.
  /// </summary>
  internal GridEXTable(PropertyDescriptor propertyDescriptor)
  {
   this.propertyDescriptor = propertyDescriptor;
   if (propertyDescriptor != null)
   {
    this.dataMember = propertyDescriptor.Name;
    this.caption = propertyDescriptor.Name;
    this.key = propertyDescriptor.Name;
   }
   // Reset runs after the name fields are assigned. It leaves dataMember, caption and key
   // untouched, so these values survive.
   this.Reset();
  }

  /// <summary>
  /// Explicit JNSDC implementation that hands back this table itself.
  /// </summary>
  GridEXTable JNSDC.Table
  {
   get { return this; }
  }

  #region IJanusXmlLayoutsSupport Members

  string IJanusXmlLayoutsSupport.Identifier
  {
   // The root returns null, so it is matched without a key, while child tables are identified by
   // Key and must carry one to round-trip.
   get { return !this.isRoot ? this.Key : null; }
  }

  bool IJanusXmlLayoutsSupport.IsCollection
  {
   get { return false; }
  }

  void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
  {
    // Reset first gives fresh, empty collections and drops any filter link, so DeserializeObject
    // calls fill new collections and stale items cannot mix with loaded ones. Each scalar below
    // falls back to the same default that Serialize treats as omitted.
    this.Reset();

    this.dynamicFiltering = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "DynamicFiltering", typeof(InheritableBoolean), InheritableBoolean.Default);
    allowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "AllowAddNew", typeof(InheritableBoolean), InheritableBoolean.Default);
    allowRemoveColumns = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "AllowRemoveColumns", typeof(InheritableBoolean), InheritableBoolean.Default);
    allowDelete = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "AllowDelete", typeof(InheritableBoolean), InheritableBoolean.Default);
    allowEdit = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "AllowEdit", typeof(InheritableBoolean), InheritableBoolean.Default);
    // Each default passed here must match the value that Serialize skips. Otherwise a value left
    // at its default would come back different after a save and load.
    allowGroup = (bool)JanusLayoutReader.GetPropertyValue(info, "AllowGroup", typeof(bool), true);
    caption = (string)JanusLayoutReader.GetPropertyValue(info, "Caption", typeof(string), string.Empty);
    cellLayoutMode = (CellLayoutMode)JanusLayoutReader.GetPropertyValue(info, "CellLayoutMode", typeof(CellLayoutMode), Janus.Windows.GridEX.CellLayoutMode.UseColumns);
   this.cellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue(info, "CellToolTip", typeof(CellToolTip), Janus.Windows.GridEX.CellToolTip.Default);
   this.cellToolTipText = (string)JanusLayoutReader.GetPropertyValue(info, "CellToolTipText", typeof(string), null);
    // Child tables and columns are read into the collections Reset just created, so any table
    // reference held beforehand now points to detached collections.
    info.DeserializeObject("ChildTables", childTables);
    columnHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "ColumnHeaders", typeof(InheritableBoolean), InheritableBoolean.Default);
    info.DeserializeObject("Columns", columns);
    columnSetHeaderLines = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnSetHeaderLines", typeof(int), 1);
    columnSetHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "ColumnSetHeaders", typeof(InheritableBoolean), InheritableBoolean.Default);
    columnSetRowCount = (int)JanusLayoutReader.GetPropertyValue(info, "ColumnSetRowCount", typeof(int), 2);
    info.DeserializeObject("ColumnSets", columnSets);
    dataMember = (string)JanusLayoutReader.GetPropertyValue(info, "DataMember", typeof(string), string.Empty);
    filterParentRows = (bool)JanusLayoutReader.GetPropertyValue(info, "FilterParentRows", typeof(bool), true);
    info.DeserializeObject("FormatConditions", formatConditions);
    gridLineColor = (Color)JanusLayoutReader.GetPropertyValue(info, "GridLineColor", typeof(Color), Color.Empty);
    gridLines = (GridLines)JanusLayoutReader.GetPropertyValue(info, "GridLines", typeof(GridLines), Janus.Windows.GridEX.GridLines.Default);
    gridLineStyle = (GridLineStyle)JanusLayoutReader.GetPropertyValue(info, "GridLineStyle", typeof(GridLineStyle), Janus.Windows.GridEX.GridLineStyle.Default);
    // Reads into the group condition that Reset created with boj set to this table, rather than
    // replacing that object.
    info.DeserializeObject("GroupCondition", groupCondition);
    groupConditionCountTitle = (string)JanusLayoutReader.GetPropertyValue(info, "GroupConditionCountTitle", typeof(string), string.Empty);
    groupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(info, "GroupMode", typeof(GroupMode), GroupMode.Default);
    info.DeserializeObject("Groups", groups);
    info.DeserializeObject("GroupHeaderTotals", groupHeaderTotals);
    // StoredFilters must be loaded before the FilterCondition block below, because the fallback
    // branch there searches this collection for the active filter.
    info.DeserializeObject("StoredFilters", storedFilters);
    groupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(info, "GroupTotals", typeof(GroupTotals), Janus.Windows.GridEX.GroupTotals.Default);
    headerLines = (int)JanusLayoutReader.GetPropertyValue(info, "HeaderLines", typeof(int), 1);
    key = (string)JanusLayoutReader.GetPropertyValue(info, "Key", typeof(string), string.Empty);
    newRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(info, "NewRowPosition", typeof(NewRowPosition), Janus.Windows.GridEX.NewRowPosition.Default);
    newRowInfoText = (string)JanusLayoutReader.GetPropertyValue(info, "NewRowInfoText", typeof(string), string.Empty);
    previewRow = (bool)JanusLayoutReader.GetPropertyValue(info, "PreviewRow", typeof(bool), false);
    previewRowLeftMargin = (int)JanusLayoutReader.GetPropertyValue(info, "PreviewRowLeftMargin", typeof(int), 16);
    previewRowLines = (int)JanusLayoutReader.GetPropertyValue(info, "PreviewRowLines", typeof(int), 3);
    previewRowMember = (string)JanusLayoutReader.GetPropertyValue(info, "PreviewRowMember", typeof(string), string.Empty);
    repeatHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "RepeatHeaders", typeof(InheritableBoolean), InheritableBoolean.Default);
    rowHeaders = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "RowHeaders", typeof(InheritableBoolean), InheritableBoolean.Default);
    rowHeaderWidth = (int)JanusLayoutReader.GetPropertyValue(info, "RowHeaderWidth", typeof(int), 18);
    rowHeight = (int)JanusLayoutReader.GetPropertyValue(info, "RowHeight", typeof(int), -1);
    showGroupConditionCount = (bool)JanusLayoutReader.GetPropertyValue(info, "ShowGroupConditionCount", typeof(bool), false);
    info.DeserializeObject("SortKeys", sortKeys);
    tableHeader = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "TableHeader", typeof(InheritableBoolean), InheritableBoolean.Default);
    imageIndex = (int)JanusLayoutReader.GetPropertyValue(info, "ImageIndex", typeof(int), -1);
    totalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(info, "TotalRow", typeof(InheritableBoolean), InheritableBoolean.Default);
    useGroupCondition = (bool)JanusLayoutReader.GetPropertyValue(info, "UseGroupCondition", typeof(bool), false);

    // An inline FilterCondition entry wins. It is linked to this table through bnv before its
    // content is read. Without that entry, the first stored filter whose a() returns true becomes
    // the active filter.
    PropertyValue p = info["FilterCondition"];
    if (p != null)
    {
      filterCondition = new GridEXFilterCondition();
      ((GridEXFilterCondition)filterCondition).bnv = this;
      p.DeserializeObject((GridEXFilterCondition)filterCondition);
    }
    else
    {
      foreach (GridEXStoredFilter filter in storedFilters)
      {
        if (filter.a())
        {
          filterCondition = filter;
          break;
        }
      }
    }
    // Each format style is read the same way. An inline entry fills the style returned by the
    // getter, which creates a table-owned style if needed. Otherwise an index entry selects a
    // shared style from GridEX.FormatStyles.
    p = null;
    p = info["TableHeaderFormatStyle"];
    if (p == null)
        TableHeaderFormatStyle = DeserializeFormatStyle(info, "TableHeaderFormatStyleIndex");
    else p.DeserializeObject(this.TableHeaderFormatStyle);

      p = info["AlternatingRowFormatStyle"];
      if (p == null)
          this.AlternatingRowFormatStyle = DeserializeFormatStyle(info, "AlternatingRowFormatStyleIndex");
      else
          p.DeserializeObject(this.AlternatingRowFormatStyle);

      p = info["GroupByBoxInfoFormatStyle"];
      if (p == null)
          this.GroupByBoxInfoFormatStyle = DeserializeFormatStyle(info, "GroupByBoxInfoFormatStyleIndex");
      else
          p.DeserializeObject(this.GroupByBoxInfoFormatStyle);

      p = info["RowFormatStyle"];
      if (p == null)
          this.RowFormatStyle = DeserializeFormatStyle(info, "RowFormatStyleIndex");
      else
          p.DeserializeObject(this.RowFormatStyle);

    p = info["HeaderFormatStyle"];
      if (p == null)
          this.HeaderFormatStyle = DeserializeFormatStyle(info, "HeaderFormatStyleIndex");
      else
          p.DeserializeObject(this.HeaderFormatStyle);

    p = info["GroupRowFormatStyle"];
      if (p == null)
          this.GroupRowFormatStyle = DeserializeFormatStyle(info, "GroupRowFormatStyleIndex");
      else
          p.DeserializeObject(this.GroupRowFormatStyle);

    p = info["TotalRowFormatStyle"];
      if (p == null)
          this.TotalRowFormatStyle = DeserializeFormatStyle(info, "TotalRowFormatStyleIndex");
      else
          p.DeserializeObject(this.TotalRowFormatStyle);

    p = info["GroupTotalRowFormatStyle"];
      if (p == null)
          this.GroupTotalRowFormatStyle = DeserializeFormatStyle(info, "GroupTotalRowFormatStyleIndex");
      else
          p.DeserializeObject(this.GroupTotalRowFormatStyle);

    p = info["NewRowFormatStyle"];
      if (p == null)
          this.NewRowFormatStyle = DeserializeFormatStyle(info, "NewRowFormatStyleIndex");
      else
          p.DeserializeObject(this.NewRowFormatStyle);

    p = info["PreviewRowFormatStyle"];
    if (p == null)
        this.PreviewRowFormatStyle = DeserializeFormatStyle(info, "PreviewRowFormatStyleIndex");
    else
       p.DeserializeObject(this.PreviewRowFormatStyle);
  }

    /// <summary>
    /// Missing entries read as -1. An index outside 0..Count-1, or a detached table, yields null.
    /// For example, index 3 with two styles in the grid returns null.
    /// </summary>
    private GridEXFormatStyle DeserializeFormatStyle(JanusLayoutReader reader, string propertyName)
    {
        GridEX grid = GridEX;
        if (grid != null)
        {
            Int32 formatIndex = (Int32)JanusLayoutReader.GetPropertyValue(reader, propertyName, typeof(Int32), -1);
            if (formatIndex >= 0 && formatIndex < GridEX.FormatStyles.Count)
                return grid.FormatStyles[formatIndex];
        }
        return null;
    }

    void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
   {
    // Writes only values that differ from their defaults. The compared defaults must stay equal to
    // the fallbacks in Deserialize so that both sides agree.
    if (allowAddNew != InheritableBoolean.Default)
    info.AddValue("AllowAddNew", allowAddNew);
    if (allowDelete != InheritableBoolean.Default)
    info.AddValue("AllowDelete", allowDelete);
    if (allowEdit != InheritableBoolean.Default)
    info.AddValue("AllowEdit", allowEdit);
    if (allowGroup != true)
    info.AddValue("AllowGroup", allowGroup);
    if (allowRemoveColumns != InheritableBoolean.Default)
    info.AddValue("AllowRemoveColumns", allowRemoveColumns);
    if (caption != string.Empty)
    info.AddValue("Caption", caption);
    if (cellLayoutMode != Janus.Windows.GridEX.CellLayoutMode.UseColumns)
    info.AddValue("CellLayoutMode", cellLayoutMode);
    if (cellToolTip != Janus.Windows.GridEX.CellToolTip.Default)
    info.AddValue("CellToolTip", cellToolTip);
    if (cellToolTipText != null)
    info.AddValue("CellToolTipText", cellToolTipText);
    // Collections are written only when non-empty. On load a missing entry leaves the empty
    // collection created by Reset.
    if (childTables != null && childTables.Count > 0)
    info.AddValue("ChildTables", childTables);
    if (columnHeaders != InheritableBoolean.Default)
    info.AddValue("ColumnHeaders", columnHeaders);
    if (columnSets != null && columnSets.Count > 0)
    info.AddValue("ColumnSets", columnSets);
    if (columns != null && columns.Count > 0)
    info.AddValue("Columns", columns);
    if (columnSetHeaderLines != 1)
    info.AddValue("ColumnSetHeaderLines", columnSetHeaderLines);
    if (columnSetHeaders != InheritableBoolean.Default)
    info.AddValue("ColumnSetHeaders", columnSetHeaders);
    if (columnSetRowCount != 2)
    info.AddValue("ColumnSetRowCount", columnSetRowCount);
    if (dataMember != string.Empty)
    info.AddValue("DataMember", dataMember);
    if (filterParentRows != true)
    info.AddValue("FilterParentRows", filterParentRows);
    if (formatConditions != null && formatConditions.Count > 0)
    info.AddValue("FormatConditions", formatConditions);
    if (!gridLineColor.Equals(Color.Empty))
    info.AddValue("GridLineColor", gridLineColor);
    if (gridLines != Janus.Windows.GridEX.GridLines.Default)
    info.AddValue("GridLines", gridLines);
    if (gridLineStyle != Janus.Windows.GridEX.GridLineStyle.Default)
    info.AddValue("GridLineStyle", gridLineStyle);
    if (groupCondition != null)
    info.AddValue("GroupCondition", groupCondition);
    if (groupConditionCountTitle != "")
    info.AddValue("GroupConditionCountTitle", groupConditionCountTitle);
    if (groupMode != Janus.Windows.GridEX.GroupMode.Default)
    info.AddValue("GroupMode", groupMode);
    if (groups != null && groups.Count > 0)
    info.AddValue("Groups", groups);
    if (groupHeaderTotals != null && groupHeaderTotals.Count > 0)
    info.AddValue("GroupHeaderTotals", groupHeaderTotals);
    if (groupTotals != Janus.Windows.GridEX.GroupTotals.Default)
    info.AddValue("GroupTotals", groupTotals);
    if (headerLines != 1)
    info.AddValue("HeaderLines", headerLines);
    if (key != string.Empty)
    info.AddValue("Key", key);
    if (newRowPosition != Janus.Windows.GridEX.NewRowPosition.Default)
    info.AddValue("NewRowPosition", newRowPosition);
    if (newRowInfoText != "")
    info.AddValue("NewRowInfoText", newRowInfoText);
    if (previewRow)
    info.AddValue("PreviewRow", previewRow);
    if (previewRowLeftMargin != 16)
    info.AddValue("PreviewRowLeftMargin", previewRowLeftMargin);
    if (previewRowLines != 3)
    info.AddValue("PreviewRowLines", previewRowLines);
    if (previewRowMember != string.Empty)
    info.AddValue("PreviewRowMember", previewRowMember);
    if (repeatHeaders != InheritableBoolean.Default)
    info.AddValue("RepeatHeaders", repeatHeaders);
    if (rowHeaders != InheritableBoolean.Default)
    info.AddValue("RowHeaders", rowHeaders);
    if (rowHeaderWidth != 18)
    info.AddValue("RowHeaderWidth", rowHeaderWidth);
    if (rowHeight != -1)
    info.AddValue("RowHeight", rowHeight);
    if (showGroupConditionCount)
    info.AddValue("ShowGroupConditionCount", showGroupConditionCount);
    if (sortKeys != null && sortKeys.Count > 0)
    info.AddValue("SortKeys", sortKeys);
    if (totalRow != InheritableBoolean.Default)
    info.AddValue("TotalRow", totalRow);
    if (useGroupCondition != false)
    info.AddValue("UseGroupCondition", useGroupCondition);
    if (tableHeader != InheritableBoolean.Default)
    info.AddValue("TableHeader", tableHeader);
    if (imageIndex != -1)
    info.AddValue("ImageIndex", imageIndex);
    if (dynamicFiltering != InheritableBoolean.Default)
    info.AddValue("DynamicFiltering", dynamicFiltering);
      // Stored filters are written as a collection. An active stored filter is not written as
      // FilterCondition; Deserialize finds it again through a().
      if (this.storedFilters.Count > 0)
        info.AddValue("StoredFilters", this.storedFilters);
    // Only an inline GridEXFilterCondition is saved under FilterCondition. A stored filter held in
    // filterCondition fails this type test.
    if (filterCondition is GridEXFilterCondition)
      info.AddValue("FilterCondition", filterCondition);
    if (tableHeaderFormatStyle != null)
    {
      // A style whose boz is this table is written inline, unless b() returns true for it. Any
      // other style is written as its index in the grid's FormatStyles when the table is attached.
      if (tableHeaderFormatStyle.boz == this)
      {
        if (!tableHeaderFormatStyle.b())
        {
          info.AddValue("TableHeaderFormatStyle", this.tableHeaderFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(tableHeaderFormatStyle);
        // For the table header style an index of -1 is not written. The other styles below write
        // IndexOf's result as is, and a -1 read back falls outside DeserializeFormatStyle's range
        // and gives null.
        if (index != -1)
          info.AddValue("TableHeaderFormatStyleIndex", index);
      }
    }
    if (alternatingRowFormatStyle != null)
    {
      // Same inline-or-index rule as the table header style. The same pattern repeats for each
      // remaining style below.
      if (alternatingRowFormatStyle.boz == this)
      {
        if (!alternatingRowFormatStyle.b())
        {
          info.AddValue("AlternatingRowFormatStyle", this.alternatingRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(alternatingRowFormatStyle);
        info.AddValue("AlternatingRowFormatStyleIndex", index);
      }
    }
    if (groupByBoxInfoFormatStyle != null)
    {
      if (groupByBoxInfoFormatStyle.boz == this)
      {
        if (!groupByBoxInfoFormatStyle.b())
        {
          info.AddValue("GroupByBoxInfoFormatStyle", this.groupByBoxInfoFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(groupByBoxInfoFormatStyle);
        info.AddValue("GroupByBoxInfoFormatStyleIndex", index);
      }
    }
    if (rowFormatStyle != null)
    {
      if (rowFormatStyle.boz == this)
      {
        if (!rowFormatStyle.b())
        {
          info.AddValue("RowFormatStyle", this.rowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(rowFormatStyle);
        info.AddValue("RowFormatStyleIndex", index);
      }
    }
    if (headerFormatStyle != null)
    {
      if (headerFormatStyle.boz == this)
      {
        if (!headerFormatStyle.b())
        {
          info.AddValue("HeaderFormatStyle", this.headerFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(headerFormatStyle);
        info.AddValue("HeaderFormatStyleIndex", index);
      }
    }
    if (groupRowFormatStyle != null)
    {
      if (groupRowFormatStyle.boz == this)
      {
        if (!groupRowFormatStyle.b())
        {
          info.AddValue("GroupRowFormatStyle", this.groupRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(groupRowFormatStyle);
        info.AddValue("GroupRowFormatStyleIndex", index);
      }
    }
    if (totalRowFormatStyle != null)
    {
      if (totalRowFormatStyle.boz == this)
      {
        if (!totalRowFormatStyle.b())
        {
          info.AddValue("TotalRowFormatStyle", this.totalRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(totalRowFormatStyle);
        info.AddValue("TotalRowFormatStyleIndex", index);
      }
    }
    if (groupTotalRowFormatStyle != null)
    {
      if (groupTotalRowFormatStyle.boz == this)
      {
        if (!groupTotalRowFormatStyle.b())
        {
          info.AddValue("GroupTotalRowFormatStyle", this.groupTotalRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(groupTotalRowFormatStyle);
        info.AddValue("GroupTotalRowFormatStyleIndex", index);
      }
    }
    if (newRowFormatStyle != null)
    {
      if (newRowFormatStyle.boz == this)
      {
        if (!newRowFormatStyle.b())
        {
          info.AddValue("NewRowFormatStyle", this.newRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(newRowFormatStyle);
        info.AddValue("NewRowFormatStyleIndex", index);
      }
    }
    if (previewRowFormatStyle != null)
    {
      if (previewRowFormatStyle.boz == this)
      {
        if (!previewRowFormatStyle.b())
        {
          info.AddValue("PreviewRowFormatStyle", this.previewRowFormatStyle);
        }
      }
      else if (GridEX != null)
      {
       int index = GridEX.FormatStyles.IndexOf(previewRowFormatStyle);
        info.AddValue("PreviewRowFormatStyleIndex", index);
      }
    }
   }
  #endregion

  /// <summary>
  /// Full path of the data member of the table through the hierarchy.
  /// </summary>
  internal string FullDataMember
  {
   get
   {
    // Joins data member names from the root down with dots. For example, root "Customers" with
    // child "Orders" gives "Customers.Orders". A root with an empty DataMember yields a leading
    // dot in its children's paths.
    if (this.isRoot)
     return this.dataMember;
   
    return this.parentTable.FullDataMember + "." + this.dataMember;
   }
  }

  /// <summary>
  /// Updates the binding information in columns and other components
  /// </summary>
  /// <param name="bm"></param>
  internal void UpdateBinding(CurrencyManager bm)
  {
   // The root takes the manager's item properties directly. A child table asks the ITypedList list
   // for the properties reached through its own descriptor. Nothing happens for a child without a
   // DataMember, without a grid, or whose list is not an ITypedList.
   if (this.isRoot)
    this.UpdateBinding(bm.GetItemProperties());
   else if (this.dataMember != string.Empty && this.GridEX != null && bm.List is ITypedList)
   {
    PropertyDescriptorCollection pdc;
    ITypedList itl = (ITypedList) bm.List;
    // Only this table's descriptor is passed as the accessor, so the result describes one level
    // below the manager's list.
    pdc = itl.GetItemProperties(new PropertyDescriptor[]{this.propertyDescriptor});
    this.UpdateBinding(pdc);
   }
  }

  /// <summary>
  /// Updates the binding information in columns and other components
  /// </summary>
  /// <param name="pdc"></param>
  internal void UpdateBinding(PropertyDescriptorCollection pdc)
  {
   // Columns are matched to properties by DataMember, ignoring case. Unbound columns and columns
   // without a member get null, which clears any descriptor they held before.
   foreach (GridEXColumn col in this.columns)
   {
    if (col.DataMember != string.Empty && col.Bound)
    {
     col.a(pdc.Find(col.DataMember, true));
    }
    else
    {
     col.a(null);
    }
   }
   if (this.PreviewRowMember != string.Empty)
   {
    this.previewRowPropertyDescriptor = pdc.Find(this.previewRowMember, true);
   }
   else
   {
    this.previewRowPropertyDescriptor = null;
   }
   // Format conditions, group header totals, the group condition, stored filters and the active
   // filter are refreshed next so that they pick up the new column descriptors.
   foreach (GridEXFormatCondition fc in this.formatConditions)
   {
    fc.cfq();
   }
    foreach (GridEXGroupHeaderTotal headerTotal in this.groupHeaderTotals)
    {
        if (headerTotal.FilterCondition != null)
            headerTotal.FilterCondition.cfm();
    }
    if (this.groupCondition != null)
    {
        this.groupCondition.cfq();
    }
    foreach (GridEXStoredFilter storedFilter in this.storedFilters)
    {
        if (storedFilter.FilterCondition != null)
            storedFilter.FilterCondition.cfm();
    } 
      if (filterCondition != null && filterCondition.FilterCondition != null)
        filterCondition.FilterCondition.cfm();
    // Child descriptors are refreshed last, by the same case-insensitive name lookup, so a child's
    // own UpdateBinding can then use the new descriptor as its accessor. Children without a
    // DataMember keep their previous descriptor.
    foreach (GridEXTable childTable in this.childTables)
    {
        if (childTable.dataMember != string.Empty)
            childTable.propertyDescriptor = pdc.Find(childTable.dataMember, true);
    }
  }

  /// <summary>
  /// Invoke it to reset the table
  /// </summary>
  private void Reset()
  {
      
    // Each existing collection has its owner reference cleared and is emptied before a replacement
    // bound to this table is created. Scalar settings such as Caption or RowHeight are not touched
    // here.
    if (this.groupHeaderTotals != null)
    {
        this.groupHeaderTotals.brc = null;
        this.groupHeaderTotals.Clear();
    }
    this.groupHeaderTotals = new GridEXGroupHeaderTotalCollection(this);

    if (this.storedFilters != null)
    {
        this.storedFilters.a(null);
        this.storedFilters.Clear();
    }
    this.storedFilters = new GridEXStoredFilterCollection(this);

    if (this.columnSets != null)
    {
        this.columnSets.bnb = null;
        this.columnSets.Clear();
    }
    this.columnSets = new GridEXColumnSetCollection(this);

    if (this.sortKeys != null)
    {
        sortKeys.bup = null;
        sortKeys.Clear();
    }
    this.sortKeys = new GridEXSortKeyCollection(this);

    if (this.groups != null)
    {
        this.groups.bqu = null;
        this.groups.Clear();
    }
    this.groups = new GridEXGroupCollection(this);

    if (this.formatConditions != null)
    {
        this.formatConditions.box = null;
        this.formatConditions.Clear();
    }
    this.formatConditions = new GridEXFormatConditionCollection(this);

    if (this.groupCondition != null)
    {
        this.groupCondition.boj = null;
    }
    // A new group condition is created and tied back to this table through boj, and bon is set to
    // true. The previous condition only has its boj cleared.
    this.groupCondition = new GridEXFormatCondition();
    this.groupCondition.boj = this;
    this.groupCondition.bon = true;

    if (columns != null)
    {
      // The columns are cleared before a(null) runs on the collection, which is the reverse of the
      // order used for the other collections.
      columns.Clear();
      columns.a(null);
    }
    columns = new GridEXColumnCollection(this);

    if (childTables != null)
    {
        childTables.bhv = null;
        childTables.Clear();
    }
    childTables = new GridEXChildTableCollection(this);

      // The active filter is unlinked the same way the FilterCondition setter does it, and then
      // dropped, so a stored filter is no longer flagged through a(true).
      if (this.filterCondition != null)
      {
          if (this.filterCondition is GridEXFilterCondition)
              ((GridEXFilterCondition)(this.filterCondition)).bnv = null;
          else
              ((GridEXStoredFilter)(this.filterCondition)).a(false);
          this.filterCondition = null;
      }
  }

  /// <summary>
  /// The caption that will shown in the table header.
  /// </summary>
  [
   Description("The text displayed in the table header."),
    DefaultValue("")
  ]
  public string Caption
  {
   get { return this.caption; }
   set 
   {
    // Only a real change triggers a layout invalidation, so assigning the same caption costs
    // nothing.
    if (this.caption != value)
    {
     this.caption = value;
     this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// DataMember
  /// </summary>
    [Description("The name of a list in the data source for which the table displays its data."),
    DefaultValue(""),
    Editor(typeof(Design.DataMemberEditor), typeof(System.Drawing.Design.UITypeEditor))]
  public string DataMember
  {
   get { return this.dataMember; }
   set
   {
    // On a change, an attached table calls the grid's g() and then aq(). A detached table only
    // stores the name.
    if (value != this.dataMember)
    {
    this.dataMember = value;
     if (this.GridEX != null)
     {
      this.GridEX.g();
      this.GridEX.aq();
     }
    }
   }
  }
   /// <summary>
   /// Returns the parent table.
   /// </summary>
   [Browsable(false)]
   public GridEXTable ParentTable { get { return this.parentTable; } }
  internal void SetParentTable(GridEXTable parent)
  {
    // Only assigns the parent. GridEX, HierarchyLevel, FullDataMember and every resolution that
    // walks up the parent chain depend on this link.
    this.parentTable = parent;
  }

  /// <summary>
  /// Collection of columns of the table.
  /// </summary>
  [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Localizable(true)]
  public GridEXColumnCollection Columns
  {
   get { return this.columns; }
  }
  /// <summary>
  /// Gets the reference to parent GridEX component.
  /// </summary>
  [Browsable(false)]
  public GridEX GridEX
  {
   get 
   {
    // Only the root returns its own gridEX field. Every other table walks up through its parents,
    // and a non-root table without a parent reports null, which makes grid-dependent members use
    // their detached fallbacks.
    if (this.isRoot)
     return this.gridEX;
    
    if (this.parentTable != null)
     return this.parentTable.GridEX;
    
    return null;
   }
  }
  internal GridEX OwnerGridEX
  {
   get
   {
    // The getter resolves through the hierarchy, but the setter writes the field that only the
    // root's getter ever reads.
    return GridEX;
   }
   set
   {
    if (value != this.gridEX)
    {
     this.gridEX = value;
    }
   }
  }

  // Remove invalid references from structures
  internal void RemoveInvalidDropDowns()
  {
   // A column keeps its DropDown unless that drop-down's bnd is null. Child tables are then
   // processed recursively.
   foreach (GridEXColumn col in columns)
   {
    if (col.DropDown != null && col.DropDown.bnd == null)
    {
     col.DropDown = null;
    }
   }
   foreach (GridEXTable child in childTables)
   {
    child.RemoveInvalidDropDowns();
   }
  }
  internal void RemoveInvalidReferences()
  {
   // Items to drop are gathered first and removed afterwards, because removing from a collection
   // while enumerating it with foreach would break the enumeration.
   ArrayList deleted = new ArrayList();
   foreach (GridEXSortKey sk in sortKeys)
   {
    // A sort key or group is dropped when it has no column or its column's a() returns null.
    if (sk.Column == null || sk.Column.a() == null)
     deleted.Add(sk);
   }
   foreach (GridEXSortKey sk in deleted)
   {
    sortKeys.Remove(sk);
   }

   deleted.Clear();
   foreach (GridEXGroup group in groups)
   {
    if (group.Column == null || group.Column.a() == null)
     deleted.Add(group);
   }
   foreach (GridEXGroup group in deleted)
   {
    groups.Remove(group);
   }
   deleted.Clear();
   foreach (GridEXFormatCondition fc in formatConditions)
   {
    // A format condition's invalid target column is cleared rather than removing the condition.
    // The condition itself is removed only when its Column is invalid and it has no
    // FilterCondition for which a(this) holds.
    if (fc.TargetColumn != null && fc.TargetColumn.a() == null)
     fc.TargetColumn = null;
    if (fc.Column == null || fc.Column.a() == null)
    {
     if (fc.FilterCondition == null || !fc.a(this))
      deleted.Add(fc);
    }
   }
   foreach (GridEXFormatCondition fc in deleted)
   {
    formatConditions.Remove(fc);
   }

   foreach (GridEXTable child in childTables)
   {
    child.RemoveInvalidReferences();
   }
  }

  /// <summary>
  /// True if this table is the root of the GridEX
  /// </summary>
  internal bool IsRoot
  {
   get
   {
    return isRoot;
   }
   set
   {
    if (value != isRoot)
    {
     this.isRoot = value;
    }
   }
  }

  /// <summary>
  /// Returns collection of child tables.
  /// </summary>
  [Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
  public GridEXChildTableCollection ChildTables
  {
   get { return childTables; }
  }

  /// <summary>
  /// Returns collection of sort keys.
  /// </summary>
  [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public GridEXSortKeyCollection SortKeys
  {
   get { return sortKeys; }
  }

  /// <summary>
  /// Returns collection of groups.
  /// </summary>
  [Localizable(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
  public GridEXGroupCollection Groups
  {
   get { return groups; }
  }

  /// <summary>
  /// Returns collection of column sets.
  /// </summary>
  [Localizable(true), Browsable(false)]
  public GridEXColumnSetCollection ColumnSets
  {
   get { return columnSets; }
  }

    /// <summary>
    /// Specifies that contents of the table should be ivalidated.
    /// </summary>
    internal void InvalidateLayout()
    {
      // A detached table has nothing to redraw, so the call does nothing.
      GridEX grid = GridEX;
      if (grid != null) 
        grid.o();
    }

  /// <summary>
  /// Layout mode for columns.
  /// </summary>
  [
   Description("Indicates how coluwns will be rendered."),
   DefaultValue(CellLayoutMode.UseColumns)
  ]
  public CellLayoutMode CellLayoutMode
  {
   get { return cellLayoutMode; }
   set 
   {
    // Values outside the enum are rejected with InvalidEnumArgumentException, before any state
    // changes.
    if (!Enum.IsDefined(typeof(CellLayoutMode), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if(value != cellLayoutMode)
    {
     cellLayoutMode = value;
     // Entering column-set mode calls d() and b() on the column sets before the layout is marked
     // dirty, so sizing sees them in the state those calls leave.
     if (cellLayoutMode == CellLayoutMode.UseColumnSets)
     {
      this.columnSets.d();
      this.ColumnSets.b();
     }
     this.columnsLayoutDirty = true;
     this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// Indicates whether column set headers will be displayd.
  /// </summary>
  [
   Description("Indicates whether column set headers will be displayed."),
    DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean ColumnSetHeaders
  {
   get { return columnSetHeaders; }
   set 
   {
    // Rejects undefined enum values. The layout is invalidated only in column-set mode, since
    // these headers appear only there.
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();

    if (value != columnSetHeaders)
    {
     columnSetHeaders = value;
     if (this.cellLayoutMode == CellLayoutMode.UseColumnSets)
      this.InvalidateLayout();
    }
   }
  }
  internal bool ColumnSetHeadersVisible
  {
   get
   {
    // Explicit True or False wins. Default defers to the parent table, and then at the root to the
    // grid's aE(). A detached root reports true.
    switch (columnSetHeaders)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      if (parentTable != null)
       return parentTable.ColumnSetHeadersVisible;
      return this.GridEX == null || this.GridEX.aE();
    }
   }
  }

  /// <summary>
  /// Specifies the number of rows to use when rendering headers in a column set layout.
  /// </summary>
  [
   Description("Specifies how many row levels will the table have in a column set layout."),
   DefaultValue(2),
  ]
  public int ColumnSetRowCount
  {
   get { return columnSetRowCount; }
   set 
   {
    // Values below 1 throw. After a change every column set's e() runs, and the layout is
    // invalidated only in column-set mode.
    if (value < 1)
     throw new System.ArgumentOutOfRangeException();
    
    if (value != columnSetRowCount)
    {
     columnSetRowCount = value;
     foreach (GridEXColumnSet cs in this.columnSets)
     {
      cs.e();
     }
     if (this.cellLayoutMode == CellLayoutMode.UseColumnSets)
      this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// Specifies the left margin to use in the preview rows.
  /// </summary>
  [
   Description("Indicates the distance to indent the text in the preview row."),
   DefaultValue(16),
  ]
  public int PreviewRowLeftMargin
  {
   get { return previewRowLeftMargin; }
   set
   {
    // Changes always invalidate, whether or not preview rows are on, and any integer is accepted.
    if (previewRowLeftMargin != value)
    {
     previewRowLeftMargin = value;
     this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// PropertyDescriptor of the property field that is used in Previe Row.
  /// </summary>
  internal PropertyDescriptor PreviewRowPropertyDescriptor
  {
   get
   {
    return this.previewRowPropertyDescriptor;
   }
   // Plain assignment; UpdateBinding normally overwrites this value whenever binding is refreshed.
   set
   {
    this.previewRowPropertyDescriptor = value;
   }
  }

  /// <summary>
  /// Specifies whether to use preview rows or not.
  /// </summary>
  [
   DefaultValue(false),
   Description("Indicates whether preview rows should be displayed.")
  ]
  public bool PreviewRow
  {
   get { return previewRow; }
   set
   {
    // Turning preview rows on or off changes the layout and also asks the grid to rebind through
    // aq().
    if (value != previewRow)
    {
     previewRow = value;
     this.InvalidateLayout();
     this.RebindData();
    }
   }
  }
  /// <summary>
  /// Calls the grid's aq() when attached. PreviewRow, PreviewRowMember and the DataMember setter
  /// all reach this same call.
  /// </summary>
  private void RebindData()
  {
    if (this.GridEX != null)
      this.GridEX.aq();
  }

  /// <summary>
  /// Property of the data source data that will be used in preview rows.
  /// </summary>
  [
    Editor(typeof(Design.DataMemberEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Specifies the property of the data source whose contents you want to display in the preview row."),
   DefaultValue("")
  ]
  public string PreviewRowMember
  {
   get { return previewRowMember; }
   set
   {
    // A new member rebinds even while preview rows are off, but the layout is invalidated only
    // when they are on. Attached tables also call the grid's g() first.
    if (value != previewRowMember)
    {
     previewRowMember = value;
     if (previewRow)
      this.InvalidateLayout();
     if (this.GridEX != null)
      this.GridEX.g();
     this.RebindData();
    }
   }
  }

  /// <summary>
  /// Number of lines for Preview Row.
  /// </summary>
  [
   DefaultValue(3),
   Description("Specifies the number of lines to be displayed in preview rows.")
  ]
  public int PreviewRowLines
  {
   get { return previewRowLines; }
   set
   {
    // Zero is allowed and hides preview rows through PreviewRowVisible. Only negative counts
    // throw.
    if (value < 0)
     throw new System.ArgumentOutOfRangeException();
    
    if (value != previewRowLines)
    {
     previewRowLines = value;
     if (previewRow)
      this.InvalidateLayout();
    }
   }
  }
  internal bool PreviewRowVisible
  {
   get
   {
    // Both the flag and a positive line count are needed. For example, PreviewRow true with 0
    // lines gives false.
    return previewRow && previewRowLines > 0;
   }
  }

  /// <summary>
  /// Indicates the number of lines to be displayed in column headers.
  /// </summary>
  [
   DefaultValue(1),
   Description("Indicates how many lines tall will be the column headers.")
  ]
  public int HeaderLines
  {
   get { return headerLines; }
   set 
   {
    // Values below 1 throw ArgumentOutOfRangeException, so headers keep at least one line.
    if (value < 1)
     throw new System.ArgumentOutOfRangeException();
    
    if (value != headerLines)
    {
     headerLines = value;
     this.InvalidateLayout();
    }
   }
  }
  /// <summary>
  /// Specifies whether Column Headers should be shown.
  /// </summary>
  [
   Description("Indicates whether coluwn headers should be displayed."),
   DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean ColumnHeaders
  {
   get { return columnHeaders; }
   set
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if (value != columnHeaders)
    {
      columnHeaders = value;
      this.InvalidateLayout();
    }
   }
  }

  internal bool ColumnHeadersVisible
  {
   get
   {
    // Explicit values win. Default defers up the parent chain and then to the grid's aD(). A
    // detached root reports true.
    switch (columnHeaders)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      if (parentTable != null)
       return parentTable.ColumnHeadersVisible;
      return this.GridEX == null || this.GridEX.aD();
    }
   }
  }

  /// <summary>
  /// Specifies the number of rwos to use when rendering column set headers.
  /// </summary>
  [
   Description("Specifies how many lines tall will be the column set headers."),
    DefaultValue(1)
  ]
  public int ColumnSetHeaderLines
  {
   get { return columnSetHeaderLines; }
   set 
   {
    // Below 1 throws. Layout is invalidated only in column-set mode, where these headers are
    // drawn.
    if (value < 1)
     throw new System.ArgumentOutOfRangeException();
    
    if (value != columnSetHeaderLines)
    {
     columnSetHeaderLines = value;
     if (this.CellLayoutMode == CellLayoutMode.UseColumnSets)
      this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// Specifies whether row headers (left most border of each row) should be shown in the table.
  /// </summary>
  [
   DefaultValue(InheritableBoolean.Default),
   Description("Indicates whether row headers should be shown in rows that belong to the table.")
  ]
  public InheritableBoolean RowHeaders
  {
   get { return rowHeaders; }
   set 
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if (value != rowHeaders)
    {
     rowHeaders = value;
     // Column widths are re-fitted only when the grid auto-resizes columns, because the row header
     // width is reserved from the space available to them.
     if (this.GridEX != null && this.GridEX.ColumnAutoResize)
      this.columnsLayoutDirty = true;
     this.InvalidateLayout();
    }
   }
  }
  internal bool RowHeadersVisible
  {
   get
   {
    // Same resolution order as the other header flags, but a detached root reports false here
    // rather than true.
    switch (rowHeaders)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      if (parentTable != null)
       return parentTable.RowHeadersVisible;
      return this.GridEX != null && this.GridEX.aA();
    }
   }
  }

  /// <summary>
  /// Specifies the width of the row headers section, when visible.
  /// </summary>
  [
   DefaultValue(18),
   Description("Specifies the width of the row headers that belongs to the table.")
  ]
  public int RowHeaderWidth
  {
   get { return this.rowHeaderWidth; }
   set
   { 
    // Zero is accepted, giving a row header of no width. Negative widths throw.
    if (value < 0)
     throw new System.ArgumentOutOfRangeException();
    if (value != rowHeaderWidth)
    {
     rowHeaderWidth = value;
     this.InvalidateLayout();
    }
   }
  }

  // Indicates the width of columns/column sets
  internal int GetColumnsWidth()
  {
   // Sums the widths of visible columns, or of visible column sets in column-set mode. For
   // example, visible columns of 100 and 50 plus a hidden one of 80 give 150.
   int cw = 0;
   if (cellLayoutMode == CellLayoutMode.UseColumns)
   {
    foreach (GridEXColumn col in columns)
    {
     if (col.Visible)
      cw += col.Width;
    }
   }
   else
   {
    foreach (GridEXColumnSet cs in columnSets)
    {
     if (cs.Visible)
      cw += cs.Width;
    }
   }
   return cw;
  }


  internal int GetRowWidth()
  {
    // Row header width plus the full left margin plus the columns. For example, 18 + 34 + 150 =
    // 202.
    int width = 0;
    if (RowHeadersVisible)
      width += rowHeaderWidth;
    width += GetLeftMargin(true);
    width += GetColumnsWidth();
    return width;
  }
  internal int GetMaxRowWidth(bool parentOnly)
  {
    // With parentOnly, the margin is added only for the root. Otherwise the margin is included and
    // the widest descendant row, which already carries its ancestors' margins, replaces the width
    // when it is larger.
    int width = 0;
    if (RowHeadersVisible) width += this.rowHeaderWidth;
    width += this.GetColumnsWidth();
    if (parentOnly)
    {
      if (this.isRoot)
        return width + GetLeftMargin(true);
      return width;
    }
    width += GetLeftMargin(true);

    // Recursion reaches every level because each child call passes false. For example, a root row
    // of 200 with a child row of 260 gives 260.
    if (HasVisibleChildTables)
    {
      int tmp;
      foreach (GridEXTable table in childTables)
      {
        tmp = table.GetMaxRowWidth(false);      
        if (tmp > width) width = tmp;
      }
    }
    return width;
  }

  private int GetIndent()
  {
   // Fallback indent of 18 when no grid is attached.
   if (this.GridEX == null)
    return 18;
   
   return this.GridEX.Indent;
  }
    private int GetGroupIndent()
    {
        // Fallback group indent of 16 when no grid is attached.
        if (GridEX == null)
        return 16;
        else
            return GridEX.GroupIndent;
    }
  internal int GetLeftMargin(bool includeLeft)
  {
   // Starts from the parent's margin and adds one indent for a child table, or for a table with
   // visible children when includeLeft is true, plus one group indent per group. For example, a
   // root with children and two groups, Indent 18 and GroupIndent 16, gives 18 + 32 = 50. A
   // childless child with one group gives 50 + 18 + 16 = 84.
   int margin = 0;
   if (this.ParentTable != null)
   {
    margin = this.ParentTable.GetLeftMargin(includeLeft);
   }
   if ((includeLeft && this.HasVisibleChildTables) || this.ParentTable != null)
   {
    margin += GetIndent();
   }
   int count = this.groups.Count;
   // In the Outlook2003 group row style the last group gets no indent, which matches
   // HasGroupIndent. Two groups then add only 16.
   if (this.GridEX != null && this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003 && count > 0)
    --count;
   margin += count * GetGroupIndent();
   // A grouped child table with visible children of its own gets one more indent, but only when
   // includeLeft is true.
   if (this.groups.Count > 0 && this.ParentTable != null && this.HasVisibleChildTables)
   {
    if (includeLeft)
    {
     margin += GetIndent();
    }
   }
   return margin;
  }
  internal void AddIndentItems(JNSCJ layout, JNSBF row)
  {
   // Uses both the connector and indicator options, and throws away the returned cell offset.
   this.AddIndentItems(layout, row, true, true);
  }
    /// <summary>
  /// Adds the indent, connector and row header items of a row to the layout and returns the offset of its cells.
  /// </summary>
  internal int AddIndentItems(JNSCJ target, JNSBF row, bool Connector, bool Indicator)
  {
   // A null row returns -1 and adds nothing to the layout.
   if (row == null)
    return -1;

   // The loop emits items for each row in row.caz(). Each item starts at target.amh, spans the row
   // height target.amg, and then advances target.amh by its width, so items line up left to right.
   ArrayList parents = row.caz();
   JNSBF parentRow = row.i();
   for (int i = 0; i < parents.Count; i++)
   {
    JNSBF parent = (JNSBF) parents[i];
    // Group header entries may first get a connector of indent width, when the group's bqp is 0
    // and its table is not the root, and then a group cell of group indent width.
    if (parent.a() == InternalRowType.GroupHeaderRow)
    {
     // Indent mark.
     if (parent.a().bqp == 0 && !parent.a().isRoot)
     {
      Rectangle rect = new Rectangle(target.amh, target.c, this.GetIndent(), target.amg);
      JNSCK item = new JNSCK(LayoutItemType.Connector, target, null, rect);

      // Vertical or full grid lines give the connector a right border.
      if (parent.a().ResolvedGridLines == GridLines.Both ||
       parent.a().ResolvedGridLines == GridLines.Vertical)
      {
       item.amx = BorderFlags.Right;
      }
      // The row's own entry outside column header layouts adds top and right connector marks. A
      // bottom mark follows in the branches below, and group total layouts take the inner else
      // path, which marks top and bottom only.
      if (
       target.ami != LayoutRowType.ColumnHeader &&
       parent == row)
      {
       if (target.ami != LayoutRowType.GroupTotalRow)
       {
        item.amx |= BorderFlags.ConnectorTop  | BorderFlags.ConnectorRight;
        if ((!parent.j() && parent.i() != null) || 
         target.ami == LayoutRowType.EmptyRow)
        {
         item.amx |= BorderFlags.ConnectorBottom;
        }
        else if (parent.j() != null)
        {
         item.amx |= BorderFlags.ConnectorBottom;
        }
       }
       else
       {
        if (
         (!parent.j() && parent.i() != null) ||
         target.ami == LayoutRowType.EmptyRow
         )
        {
         item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
        } 
        else if (parent.j() != null)
        {
         item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
        }
                   }
      }
      else
      {
       // For other entries, the && binds tighter than the ||, so an empty-row layout alone is
       // enough to draw the vertical connector through.
       if ((!parent.j() && parent.i() != null) && // A child or sibling
        parent.i().a() != InternalRowType.GroupTotalRow || 
        target.ami == LayoutRowType.EmptyRow)
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
       else if (target.ami == LayoutRowType.ColumnHeader && parent == row)
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
       else if (parent.j() != null) // A group row
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
      }
      target.amh += rect.Width;
      target.amd.Add(item);
     }
     // Group indent
     {
      Rectangle rect = new Rectangle(target.amh, target.c, this.GetGroupIndent(), target.amg);
      // The row's own group header becomes an expand box that is one unit narrower than the group
      // indent. When groups cannot expand, continue skips the item and the width advance for this
      // entry.
      if (parent == row && target.ami == LayoutRowType.GroupHeaderRow)
      {
       if (CanExpandGroups)
       {
        rect.Width--;

        JNSCK item = new JNSCK(LayoutItemType.GroupExpandBox, target, null, rect);
        item.amv = parent.a();
        item.a(parent);
        // The bottom border is drawn when c() is false and the next row is missing or is not a
        // group total row, so a trailing group total keeps its own top edge.
        if (!parent.c())
        {
         if (parent.i() == null)
          // Group header might be the only row on the page
          item.amx |=  BorderFlags.Bottom;
         else if (parent.i().a() != InternalRowType.GroupTotalRow)
          item.amx |= BorderFlags.Bottom;
        }
        target.amh += rect.Width;
        target.amd.Add(item);
       }
       else
       {
        continue;
       }
      }
      else
      {
       // Column header layouts skip the header's own group level, and for a non-root table any
       // level from the row's table, so headers line up with their cells.
       if (target.ami == LayoutRowType.ColumnHeader && 
        (parent == row || (!IsRoot && parent.a() == row.a())))
       {
        continue;
       }

       // Levels without a group indent, which means the last group in the Outlook2003 style, add
       // no cell and no width.
       if (!this.HasGroupIndent(parent.a()))
        continue;
       JNSCK item = new JNSCK(LayoutItemType.GroupIndent, target, null, rect);
       item.amv = parent.a();
       item.a(parent);
       item.amx = BorderFlags.Right;
       // Group total rows get a bottom border only at their own level, and column headers get
       // none. Other rows get one when there is no parentRow, or when parentRow.ccf(parent) is
       // false and either the tables match or TableSpacing is not positive.
       switch (target.ami)
       {
        case LayoutRowType.GroupTotalRow:
         if (parent == row)
         {
          item.amx |= BorderFlags.Bottom;
         }
         break;

        case LayoutRowType.ColumnHeader:
         break;

        default:
         if (parentRow == null)
         {
          item.amx |= BorderFlags.Bottom;
         }
         else
         {
          if (!parentRow.ccf(parent))
          {
           if (parentRow.a() == row.a() || GridEX.TableSpacing <= 0)
            item.amx |= BorderFlags.Bottom;
          }
         }
         break;
       }
       target.amh += rect.Width;
       target.amd.Add(item);
      }
     }
    }
    else if (parent.a().HasVisibleChildTables && parent.a() != InternalRowType.TotalRow || parent.a().ParentTable != null)
    {
     // Indent mark.
     {
      Rectangle rect = new Rectangle(target.amh, target.c, this.GetIndent(), target.amg);
      JNSCK item = null;
      // An expand box is considered only for the row's own entry, when its a() flag is true, and
      // outside column header and group total layouts. New-record rows keep a connector unless
      // they are the bottom new row.
      if (parent == row && parent.a() && 
       target.ami != LayoutRowType.ColumnHeader && 
       target.ami != LayoutRowType.GroupTotalRow)
      {
       // Show expand box
       if (
        parent.a() == InternalRowType.NewRecord && 
        !(parent.e() && parent.a().ResolvedNewRowPosition == NewRowPosition.BottomRow)
        )
       {
        item = new JNSCK(LayoutItemType.Connector, target, null, rect);
       }
       else
       {
        if (target.ami != LayoutRowType.TotalRow)
        {
         // When b() holds, an expand box is drawn. If the Indicator argument is false, continue
         // skips the entry entirely and adds no width.
         if (parent.b())
         {
          if (!Indicator)
           continue;

          item = new JNSCK(LayoutItemType.ExpandBox, target, null, rect);
          // An expand box directly under a group header or group total of the same table gets a
          // bottom border.
          if (parentRow != null && parentRow.a() == row.a() &&
           (parentRow.a() == InternalRowType.GroupHeaderRow || parentRow.a() == InternalRowType.GroupTotalRow))
           item.amx = BorderFlags.Bottom;
         }
         else
         {
          item = new JNSCK(LayoutItemType.Connector, target, null, rect);
         }
        }
        else
        {
         item = new JNSCK(LayoutItemType.Connector, target, null, rect);
        }
       }
      }
      else
      {
       item = new JNSCK(LayoutItemType.Connector, target, null, rect);
      }

      // The row's own entry gets top, right and bottom connector marks in data layouts, and top
      // and bottom marks in header or group total layouts. Ancestor entries are reset to a plain
      // top and bottom pass-through.
      if (parent == row && parent.a() != InternalRowType.TotalRow)
      {
       if (target.ami != LayoutRowType.ColumnHeader &&
        target.ami != LayoutRowType.GroupTotalRow)
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorRight;
        if (!parent.j() ||
         target.ami == LayoutRowType.EmptyRow)
        {
         item.amx |= BorderFlags.ConnectorBottom;
        }
        else if (parent.j() != null)
        {
         item.amx |= BorderFlags.ConnectorBottom;
        }
       }
       else
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
      }
      else
      {
       if (!parent.j())
       {
        item.amx = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
       else if (parent.j() != null)
       {
        item.amx = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
      }

      target.amh += rect.Width;
      
      // With vertical lines and no row header, the row's own connector draws the right edge that a
      // row header would otherwise draw.
      if (parent == row)
      {
       if (parent.a().ResolvedGridLines == GridLines.Both || parent.a().ResolvedGridLines == GridLines.Vertical)
       {
        if (!RowHeadersVisible)
         item.amx |= BorderFlags.Right;
       }
      }

      target.amd.Add(item);
     }
    }
   }
   // The row header is skipped in group header and group total layouts, and is added only when the
   // Connector argument is true.
   if (RowHeadersVisible && 
    target.ami != LayoutRowType.GroupTotalRow && 
    target.ami != LayoutRowType.GroupHeaderRow)
   {
    if (Connector)
    {
     JNSCK item = new JNSCK(LayoutItemType.RowHeader, target, null, new Rectangle(target.amh, target.c, this.rowHeaderWidth, target.amg));
     item.amy = BorderFlags.Right | BorderFlags.Bottom | BorderFlags.ConnectorTop;
     target.amh += item.anb.Width;
     target.amd.Add(item);
    }
   }
   // ofs is the offset of the first cell relative to the items just added. For example, a record
   // row in a table with two groups and GroupIndent 16 gets 32.
   int ofs = 0;
   int gc = -1;
   if (row != null)
   {
    // In column header layouts for group rows, every group with an indent is counted. For other
    // rows this happens only when the table shows no child tables or the row is a new or total
    // row.
    if (target.ami == LayoutRowType.ColumnHeader)
    {
     if (row.a() == InternalRowType.GroupHeaderRow || row.a() == InternalRowType.GroupTotalRow)
     {
      gc = row.a().Index;
      for (int i = this.groups.Count - 1; i >= 0; i--)
      {
       if (this.HasGroupIndent(groups[i]))
       {
        ofs += this.GetGroupIndent();
       }
      }
     }
     else if (!HasVisibleChildTables || row.a() == InternalRowType.NewRecord || row.a() == InternalRowType.TotalRow)
     {
      gc = row.a().groups.Count;

      foreach (GridEXGroup group in this.groups)
      {
       if (this.HasGroupIndent(group))
       {
        ofs += this.GetGroupIndent();
       }
      }
     }
    }
    else
    {
     if (row.a() == InternalRowType.TotalRow || row.a() == InternalRowType.Record || row.a() == InternalRowType.NewRecord)
     {
      foreach (GridEXGroup group in this.groups)
      {
       if (this.HasGroupIndent(group))
        ofs += this.GetGroupIndent();
      }
     }
     else if (row.a() != null)
     {
      // A group row counts indents for the groups at levels bqp down to 0. For example, bqp 1 with
      // two indented groups gives 32.
      gc = row.a().bqp;
      for (int i = gc; i >= 0; i--)
      {
       if (this.HasGroupIndent(this.groups[i]))
        ofs += this.GetGroupIndent();
      }
     }
    }
    // Grouped tables with visible children add one indent for group, new and total rows, since
    // those rows do not draw the expand or connector column themselves.
    if (row.a().groups.Count > 0 && row.a().HasVisibleChildTables)
    {
     
     if (row.a() == InternalRowType.GroupHeaderRow ||
      row.a() == InternalRowType.GroupTotalRow ||
      row.a() == InternalRowType.NewRecord ||
      row.a() == InternalRowType.TotalRow
      )
     {
      ofs += this.GetIndent();
     }
    }
    else
    {
     // A root total row in a table with visible children also skips past the indent column.
     if (row.a().IsRoot && row.a().HasVisibleChildTables && row.a() == InternalRowType.TotalRow)
     {
      ofs += this.GetIndent();
     }
    }
   }
   parents.Clear();
   parents = null;

   // Scans from the last item back. An expand box stops the scan unchanged, while the last
   // connector before it has its anf reset to 0.
   for (int i = target.amd.Count - 1; i >= 0; i--)
   {
    JNSCK item = (JNSCK) target.amd[i];
    if (item.ank == LayoutItemType.ExpandBox)
     break;
    if (item.ank == LayoutItemType.Connector)
    {
     item.anf = 0;
     break;
    }
   }

   return ofs;
  }
  private bool HasGroupIndent(GridEXGroup group)
  {
   // In the Outlook2003 style the last group of the group's own table has no indent cell. Every
   // other case gets one.
   if (this.GridEX != null && this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003 && 
    group.Index == group.Table.Groups.Count - 1)
    return false;
   return true;
  }

  /// <summary>
  /// Indicates whether a header row should be shown.
  /// </summary>
  internal bool HeaderRowVisible
  {
   get
   {
    // Any of table header, column headers, or column set headers in column-set mode is enough to
    // need a header row.
    if (this.ColumnHeadersVisible)
     return true;

    if (this.TableHeaderVisible)
     return true;

    if (this.ColumnSetHeadersVisible && this.cellLayoutMode == CellLayoutMode.UseColumnSets)
     return true;

    return false;
   }
  }
  internal JNSCJ CreateHeaderLayout(Graphics g, GridEXFormatStyle format)
  {
   // Forces column set headers on while a() builds the layout, then restores the previous value.
   // Anything read during a() sees True for this table.
   InheritableBoolean ec = this.columnSetHeaders;
   this.columnSetHeaders = InheritableBoolean.True;

   JNSCJ layout = a(g, null, null, format);
   this.columnSetHeaders = ec;
   return layout;
  }

  /// <summary>
  /// Creates the layout of the space drawn between two rows.
  /// </summary>
  internal JNSCJ CreateSpaceLayout(Graphics g, JNSBF previousRow, JNSBF nextRow, int height, bool suppressBottomBorder)
  {
   // The space layout spans the given height. Items are built from the ancestors of whichever row
   // sits deeper: previousRow when its table's level is greater, otherwise nextRow.
   JNSCJ layout = new JNSCJ(LayoutRowType.Space, this);
   layout.ame = this;
   layout.amg = height;
   JNSCK item;
   Rectangle rect;
   ArrayList parents;
   if (previousRow.a().HierarchyLevel > nextRow.a().HierarchyLevel)
   {
    parents = previousRow.caz();
    for (int i = 0; i < parents.Count; i++)
    {
     JNSBF parent = (JNSBF) parents[i];
     if (parent.a() == InternalRowType.GroupHeaderRow)
     {
      // Same connector rule as in AddIndentItems. The right border is dropped for the previous
      // row's own table, so the gap under it stays open.
      if (parent.a().bqp == 0 && !parent.a().isRoot)
      {
       rect = new Rectangle(layout.amh, layout.c, this.GetIndent(), layout.amg);
       item = new JNSCK(LayoutItemType.Connector, layout, null, rect);
       if (parent.a().ResolvedGridLines == GridLines.Both || parent.a().ResolvedGridLines == GridLines.Vertical)
       {
        if (parent.a() != previousRow.a())
         item.amx = BorderFlags.Right;
       }
       if (!parent.j() || parent == previousRow || parent.j() != null)
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
       layout.amh += rect.Width;
       layout.amd.Add(item);
      }
      // Group indents are drawn for groups of other tables than the previous row's. A bottom
      // border is added when c() is false and the caller does not suppress it.
      if (parent.a() != previousRow.a())
      {
       rect = new Rectangle(layout.amh, layout.c, this.GetGroupIndent(), layout.amg);
       if (this.HasGroupIndent(parent.a()))
       {
        item = new JNSCK(LayoutItemType.GroupIndent, layout, null, rect);
        item.amv = parent.a();
        item.a(parent);
        item.amx = BorderFlags.Right;
        if (!parent.c() && !suppressBottomBorder)
         item.amx |= BorderFlags.Bottom;
        layout.amh += rect.Width;
        layout.amd.Add(item);
       }
      }
     }
     else if (parent.a().HasVisibleChildTables || parent.a().ParentTable != null)
     {
      rect = new Rectangle(layout.amh, layout.c, this.GetIndent(), layout.amg);
      item = new JNSCK(LayoutItemType.Connector, layout, null, rect);
      if (!parent.j() || parent == previousRow || parent.j() != null)
      {
       item.amx = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
      }
      layout.amh += rect.Width;
      layout.amd.Add(item);
     }
    }
   }
   else
   {
    parents = nextRow.caz();
    for (int i = 0; i < parents.Count; i++)
    {
     JNSBF parent = (JNSBF) parents[i];
     if (parent.a() == InternalRowType.GroupHeaderRow)
     {
      if (parent.a().bqp == 0 && !parent.a().isRoot)
      {
       rect = new Rectangle(layout.amh, layout.c, this.GetIndent(), layout.amg);
       item = new JNSCK(LayoutItemType.Connector, layout, null, rect);
       // On the nextRow side, the right border and the group indent cells apply only to groups
       // whose table level is not deeper than the previous row's.
       if (parent.a().HierarchyLevel <= previousRow.a().HierarchyLevel)
       {
        item.amx = BorderFlags.Right;
       }
       if (!parent.j() || parent == previousRow || parent.j() != null)
       {
        item.amx |= BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
       }
       layout.amh += rect.Width;
       layout.amd.Add(item);
      }
      if (parent.a().HierarchyLevel <= previousRow.a().HierarchyLevel)
      {
       rect = new Rectangle(layout.amh, layout.c, this.GetGroupIndent(), layout.amg);
       if (this.HasGroupIndent(parent.a()))
       {
        item = new JNSCK(LayoutItemType.GroupIndent, layout, null, rect);
        item.amv = parent.a();
        item.a(parent);
        item.amx = BorderFlags.Right;
        if (!parent.c() && !suppressBottomBorder)
         item.amx |= BorderFlags.Bottom;
        layout.amh += rect.Width;
        layout.amd.Add(item);
       }
      }
     }
     else if (parent.a().HasVisibleChildTables || parent.a().ParentTable != null)
     {
      rect = new Rectangle(layout.amh, layout.c, this.GetIndent(), layout.amg);
      item = new JNSCK(LayoutItemType.Connector, layout, null, rect);
      if (!parent.j() || parent == previousRow || parent.j() != null)
      {
       item.amx = BorderFlags.ConnectorTop | BorderFlags.ConnectorBottom;
      }
      layout.amh += rect.Width;
      layout.amd.Add(item);
     }
    }
   }
   return layout;
  }

  /// <summary>
  /// Indicates whether child tables are shown in a hierarchical GridEX.
  /// </summary>
  internal bool HasVisibleChildTables
  {
   get
   {
    // Needs both child tables and an attached grid in hierarchical mode. HasChildTables below
    // ignores the grid and the mode.
    if (childTables == null || this.GridEX == null)
     return false;
    return childTables.Count != 0 && this.GridEX.Hierarchical;
   }
  }

  internal bool HasChildTables
  {
   get
   {
    if (childTables == null)
     return false;
    return childTables.Count != 0;
   }
  }

  internal PropertyDescriptor TablePropertyDescriptor
  {
   get { return propertyDescriptor; }
  }

  /// <summary>
  /// Returns the list of this table that belongs to the data of a parent row.
  /// </summary>
  internal object GetChildList(JNSBF row)
  {
   // Asks the parent row's a() for the descriptor matching this table's descriptor and DataMember,
   // then reads the list from row.b(). Null when no descriptor is found.
   PropertyDescriptor pd = row.a().a(this.TablePropertyDescriptor, dataMember);
   if (pd != null)
    return pd.GetValue(row.b());
   return null;
  }

  [
   Description("Indicates the color used to draw grid lines in the cells that belongs to the table.")
  ]
  public Color GridLineColor
  {
   get { return gridLineColor; }
   set
   {
    // Only a changed color invalidates. The cached GridLinePen is not rebuilt here.
    if (value != gridLineColor)
    {
     gridLineColor = value;
     this.InvalidateLayout();
    }
   }
  }
  /// <summary>
  /// Named by the WinForms designer Reset and ShouldSerialize convention, standing in for a
  /// DefaultValue attribute, because Color.Empty cannot be given as a constant attribute argument.
  /// </summary>
  public void ResetGridLineColor()
  {
   GridLineColor = Color.Empty;
  }
  public bool ShouldSerializeGridLineColor()
  {
   return !gridLineColor.Equals(Color.Empty);
  }

  [
   Description("Indicates how lines between cells will be drawn."),
   DefaultValue(GridLines.Default)
  ]
  public GridLines GridLines
  {
   get { return gridLines; }
   set
   {
    if (value != gridLines)
    {
     gridLines = value;
     this.InvalidateLayout();
    }
   }
  }
  internal GridLines ResolvedGridLines
  {
   get
   {
    // Default climbs the parent chain, then asks the grid's aG(), and a detached root falls back
    // to Both.
    if (gridLines == GridLines.Default)
    {
     if (parentTable != null)
      return parentTable.ResolvedGridLines;
     if (this.GridEX != null)
      return this.GridEX.aG();
     return Janus.Windows.GridEX.GridLines.Both;
    }
    return gridLines;
   }
  }

  [
   Description("Specifies the style of the grid lines."),
   DefaultValue(GridLineStyle.Default)
  ]
  public GridLineStyle GridLineStyle
  {
   get { return gridLineStyle; }
   set
   {
    if (value != gridLineStyle)
    {
     gridLineStyle = value;
     this.InvalidateLayout();
    }
   }
  }
  private Color GetGridLineColor()
  {
   // An empty color inherits the grid's aF() value, or SystemColors.ControlDark when detached.
   if (gridLineColor.Equals(Color.Empty))
   {
    if (this.GridEX != null)
     return this.GridEX.aF();
    return SystemColors.ControlDark;
   }
   return gridLineColor;
  }
  internal Pen GridLinePen
  {
   get
   {
    if (gridLinePen == null)
    {
     // Default style takes the grid's GridLineStyle. Solid gives a plain one-unit pen. Other
     // styles are built by JNSBA.a from the line color and a background color, taken from the
     // grid's style for this table when attached, or SystemColors.Window when detached.
     GridLineStyle style = gridLineStyle;
     if (style == Janus.Windows.GridEX.GridLineStyle.Default && this.GridEX != null)
      style = this.GridEX.GridLineStyle;
     if (style == Janus.Windows.GridEX.GridLineStyle.Solid)
     {
      gridLinePen = new Pen(GetGridLineColor(), 1f);
     }
     else if (this.GridEX != null)
     {
      GridEXFormatStyle fs = this.GridEX.e(this);
      gridLinePen = JNSBA.a(GetGridLineColor(), fs.i());
     }
     else
     {
      gridLinePen = JNSBA.a(GetGridLineColor(), SystemColors.Window);
     }
    }
    return gridLinePen;
   }
  }
  internal void DisposeGridLinePens()
  {
   // Disposes this table's cached pen and then recurses into the child tables, so the next
   // GridLinePen read builds a fresh pen.
   if (gridLinePen != null)
   {
    gridLinePen.Dispose();
    gridLinePen = null;
   }
   if (childTables != null)
   {
    foreach (GridEXTable table in childTables)
    {
     table.DisposeGridLinePens();
    }
   }
  }

    /// <summary>
    /// Indicates whether the table has groups.
    /// </summary>
    internal bool HasGroups
  {
   get
   {
    if (groups.Count > 0)
    {
     return true;
    }
    else
    {
     return false;
    }
   }
  }

  /// <summary>
  /// Indicates whether any of the descendant tables has groups.
  /// </summary>
  internal bool ChildTablesHaveGroups
  {
   get
   {
    // Depth-first search through the descendants. It stops at the first grouped table.
    foreach (GridEXTable child in childTables)
    {
     if (child.HasGroups || child.ChildTablesHaveGroups)
      return true;
    }
    return false;
   }
  }

  /// <summary>
  /// Returns this table or the nearest parent table that has groups.
  /// </summary>
  /// <returns></returns>
  internal GridEXTable GroupedTable
  {
   get
   {
    // Returns the nearest grouped table in the chain, starting with this one, or null when no
    // table up to the root has groups.
    if (groups.Count > 0)
     return this;
    if (this.parentTable != null)
     return parentTable.GroupedTable;
    else return null;
   }
  }

  /// <summary>
  /// Appends the header texts of the table to the string builder.
  /// </summary>
  /// <returns></returns>
  internal bool AppendHeaders(StringBuilder sb, char columnSpearatorChar, char rowSeparatorChar)
  {
   // Returns false when nothing was appended, so callers can tell whether headers were written.
   if (cellLayoutMode == CellLayoutMode.UseColumns)
    return this.AppendColumnHeaders(sb, columnSpearatorChar, rowSeparatorChar);
   else
    return this.AppendColumnSetHeaders(sb, columnSpearatorChar, rowSeparatorChar);

  }

  private bool AppendColumnHeaders(StringBuilder sb, char columnSpearatorChar, char rowSeparatorChar)
  {
   // With column headers and table header both hidden, nothing is written and false is returned.
   if (!ColumnHeadersVisible && !TableHeaderVisible)
    return false;
   if (TableHeaderVisible)
   {
    sb.Append(Caption);
    sb.Append(rowSeparatorChar);
   }
   if (ColumnHeadersVisible)
   {
    // Columns are placed by Position, which assumes positions run from 0 to Count-1 without gaps
    // or duplicates. For example, caption "Orders" with visible Id and Name gives Orders, the row
    // separator, then "Id", the column separator, and "Name".
    GridEXColumn[] cols = new GridEXColumn[columns.Count];
    foreach (GridEXColumn col in columns)
    {
     cols[col.Position] = col;
    }
    bool first = true;
    for (int i = 0; i < cols.Length; i++)
    {
     if (cols[i].Visible)
     {
      if (!first) sb.Append(columnSpearatorChar);
      else first = false;
      sb.Append('\"');
      sb.Append(cols[i].Caption);
      sb.Append('\"');
     }
    }
   }
   return true;
  }

  private bool AppendColumnSetHeaders(StringBuilder sb, char columnSpearatorChar, char rowSeparatorChar)
  {
   if (!TableHeaderVisible && !ColumnHeadersVisible && !ColumnSetHeadersVisible)
    return false;
   // first tracks whether something was already written, so a row separator is emitted before each
   // later line but not before the first.
   bool first = true;
   if (TableHeaderVisible)
   {
    sb.Append(Caption);
    first = false;
   }

   // Sets are placed by bml, which must run from 0 to Count-1 like column positions.
   GridEXColumnSet[] cs = new GridEXColumnSet[this.columnSets.Count];
   foreach (GridEXColumnSet set in columnSets)
   {
    cs[set.bml] = set;
   }
   if (ColumnSetHeadersVisible)
   {
    if (!first)
     sb.Append(rowSeparatorChar);
    first = false;
    // Each set caption is preceded by as many separators as the previous visible set had columns,
    // so it sits above its own first column. For example, sets A with 2 columns and B with 3 give
    // "A", two separators, then "B".
    int increment = 0;
    for (int i = 0; i < cs.Length; i++)
    {
     if (cs[i].Visible)
     {
      for (int j = 0; j < increment; j++)
       sb.Append(columnSpearatorChar);
      sb.Append('\"');
      sb.Append(cs[i].Caption);
      sb.Append('\"');
      increment = cs[i].ColumnCount;
     }
    }
   }
   if (ColumnHeadersVisible)
   {
    bool first1 = true;
    // One text line per set row. Every grid cell gets a separator slot, but a caption is written
    // only at the column's own top-left cell, so spanning columns appear once. These captions are
    // not quoted.
    for (int i = 0; i < this.ColumnSetRowCount; i++)
    {
     if (!first) sb.Append(rowSeparatorChar);
     else first = false;
     first1 = true;
     for (int k = 0; k < cs.Length; k++)
     {
      if (cs[k].Visible)
      {
       for (int j = 0; j < cs[k].ColumnCount; j++)
       {
        if (!first1)
         sb.Append(columnSpearatorChar);
        else
         first1 = false;
        GridEXColumn col = cs[k][i, j];
        if (col != null && col.Visible && col.ColumnSetRow == i && col.ColumnSetColumn == j)
        {
         sb.Append(col.Caption);
        }
       }
      }
     }
    }
   }
   return true;
  }
  internal void ClearEmptyFormatStyles()
  {
   // Styles for which JNSBA.cau returns false are dropped back to null. Columns, column sets,
   // format conditions and child tables then get the same treatment.
   if (!JNSBA.cau(alternatingRowFormatStyle))
    alternatingRowFormatStyle = null;
   if (!JNSBA.cau(groupByBoxInfoFormatStyle))
    groupByBoxInfoFormatStyle = null;
   if (!JNSBA.cau(rowFormatStyle))
    rowFormatStyle = null;
   if (!JNSBA.cau(headerFormatStyle))
    headerFormatStyle = null;
   if (!JNSBA.cau(groupRowFormatStyle))
    groupRowFormatStyle = null;
   if (!JNSBA.cau(totalRowFormatStyle))
    totalRowFormatStyle = null;
   if (!JNSBA.cau(groupTotalRowFormatStyle))
    groupTotalRowFormatStyle = null;
   foreach (GridEXColumn col in columns)
   {
    col.h();
   }
   foreach (GridEXColumnSet set in columnSets)
   {
    set.h();
   }
   foreach (GridEXFormatCondition fc in formatConditions)
   {
    fc.d();
   }
   foreach (GridEXTable table in childTables)
   {
    table.ClearEmptyFormatStyles();
   }
  }
  [Browsable(false)]
  public GridEXGroupHeaderTotalCollection GroupHeaderTotals
  {
   get { return groupHeaderTotals; }
  }
  [Browsable(false)]
  public GridEXStoredFilterCollection StoredFilters
  {
      get { return storedFilters; }
  }

  /// <summary>
  /// Tool tip for the table.
  /// </summary>
  [
   DefaultValue(null),
   Description("The text to display in tool tips for cells that belong to the table.")
  ]
  public string CellToolTipText
  {
   get { return cellToolTipText; }
   set { cellToolTipText = value; }
  }
  internal string ResolvedCellToolTipText
  {
   get
   {
      // Null inherits the grid's text, or "" when detached. Any non-null value, including "", is
      // returned as is.
      if (cellToolTipText == null)
      {
        if (this.GridEX != null)
          return this.GridEX.CellToolTipText;
        return "";
      }
      return cellToolTipText;
   }
  }
  /// <summary>
  /// Which tool tip to use.
  /// </summary>
  [
   DefaultValue(CellToolTip.Default),
   Description("Indicates which tool tip to use in cells that belong to this table.")
  ]
  public CellToolTip CellToolTip
  {
   get { return cellToolTip; }
   set { cellToolTip = value; }
  }
  internal CellToolTip ResolvedCellToolTip
  {
   get
   {
    // Default inherits from the grid, or falls back to UseCellToolTipText when detached. The
    // parent table is not consulted here.
    if (cellToolTip == CellToolTip.Default)
    {
     if (this.GridEX != null)
      return this.GridEX.CellToolTip;
     return CellToolTip.UseCellToolTipText;
    }
    return cellToolTip;
   }
  }
  internal bool IsInDataMemberPath(string dataMember)
  {
   // Exact, case-sensitive match against this table's DataMember or any ancestor's.
   if (this.dataMember == dataMember)
    return true;
   return this.parentTable != null && this.parentTable.IsInDataMemberPath(dataMember);
  }

  internal GridEXFormatStyle GetGroupRowFormatStyle(bool grout)
  {
   // With grout, a copy is built from the predefined group row style, layered with the grid's
   // alpha and blend settings, the grid's group row style and then this table's style, later
   // layers applied over earlier ones.
   if (grout)
   {
    GridEXFormatStyle fs = new GridEXFormatStyle(null, PredefinedStyle.GroupRowFormatStyle);
    // Reads the gridEX field, not the GridEX property, so the grid layers apply only where that
    // field was set through OwnerGridEX.
    if (this.gridEX != null)
    {
     fs = fs.a(gridEX.DefaultAlphaLevel, gridEX.aX(), gridEX.aY(), gridEX.BlendColor);
     fs = fs.a(gridEX.GroupRowFormatStyle, false, false);
    }
    if (this.groupRowFormatStyle != null)
    {
     fs = fs.a(groupRowFormatStyle);
    }
    return fs;
   }
   else
   {
    // Without grout the grid's g(this) result is returned, or this table's own style, which may be
    // null, when the field is unset.
    if (this.gridEX != null)
    {
     return gridEX.g(this);
    }
    return this.groupRowFormatStyle;
   }
  }

  internal void PrepareDropDownReplacements()
  {
   // Rebuilds the list each call. Drop-downs with ReplaceValues, used by a Text-interval group or
   // by a sort key comparing Text, get f() called and are remembered for
   // ReleaseDropDownReplacements.
   replacedDropDowns = new ArrayList();
   foreach (GridEXGroup grp in Groups)
   {
    if (grp.Column.DropDown != null && grp.Column.DropDown.ReplaceValues && 
     grp.GroupInterval == GroupInterval.Text)
    {
     replacedDropDowns.Add(grp.Column.DropDown);
     grp.Column.DropDown.f();
    }
   }
   foreach (GridEXSortKey sk in SortKeys)
   {
    if (sk.Column.DropDown != null && sk.Column.DropDown.ReplaceValues && 
     sk.Column.CompareTarget == ColumnCompareTarget.Text)
    {
     replacedDropDowns.Add(sk.Column.DropDown);
     sk.Column.DropDown.f();
    }
   }
  }

  internal void ReleaseDropDownReplacements()
  {
   // Calls g() on each drop-down that the last Prepare call recorded. Nothing happens if Prepare
   // never ran.
   if (replacedDropDowns != null)
   {
    foreach (GridEXDropDown dd in replacedDropDowns)
    {
     dd.g();
    }
   }
  }

  [
   DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean DynamicFiltering
  {
   get { return this.dynamicFiltering; }
   set
   {
    // Validates the enum but neither invalidates nor notifies the grid on change.
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();

    this.dynamicFiltering = value;
   }
  }


  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw the caption of the table in the 'Group By Box'.")
  ]
  public GridEXFormatStyle GroupByBoxInfoFormatStyle
  {
   get
   {
    // Lazily creates a style owned by this table, so the getter never returns null.
    if (groupByBoxInfoFormatStyle == null)
    {
     groupByBoxInfoFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return groupByBoxInfoFormatStyle;
   }
   set
   {
    // Null becomes a fresh unowned style. A style for which a() holds must come from this same
    // grid, otherwise it must have no boz owner yet and is claimed by this table. Any violation
    // throws before anything changes.
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (groupByBoxInfoFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     // The previous style is released only when this table owned it, so a shared style from the
     // grid's collection keeps its owner.
     if (groupByBoxInfoFormatStyle != null && groupByBoxInfoFormatStyle.boz == this)
      groupByBoxInfoFormatStyle.boz = null;
     groupByBoxInfoFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw cells in rows that belong to the table. ")
  ]
  public GridEXFormatStyle RowFormatStyle
  {
   get
   {
    if (rowFormatStyle == null)
    {
     rowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return rowFormatStyle;
   }
   // Same ownership rules as GroupByBoxInfoFormatStyle; this repeats for every format style
   // property below.
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (rowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (rowFormatStyle != null && rowFormatStyle.boz == this)
      rowFormatStyle.boz = null;
     rowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }
  
  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw column and row headers that belongs to the table.")
  ]
  public GridEXFormatStyle HeaderFormatStyle
  {
   get
   {
    if (headerFormatStyle == null)
    {
     headerFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return headerFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (headerFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || value.GridEX != this.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (headerFormatStyle != null && headerFormatStyle.boz == this)
      headerFormatStyle.boz = null;
     headerFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }
  
  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw table headers.")
  ]
  public GridEXFormatStyle TableHeaderFormatStyle
  {
   get
   {
    if (tableHeaderFormatStyle == null)
    {
     tableHeaderFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return tableHeaderFormatStyle;
   }
   // Deserialize can pass null here when neither an inline nor an index entry exists, which
   // installs a new empty style owned by this table.
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (tableHeaderFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || value.GridEX != this.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (tableHeaderFormatStyle != null && tableHeaderFormatStyle.boz == this)
      tableHeaderFormatStyle.boz = null;
     tableHeaderFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }
  
  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw alternating rows in the table.")
  ]
  public GridEXFormatStyle AlternatingRowFormatStyle
  {
   get
   {
    if (alternatingRowFormatStyle == null)
    {
     alternatingRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return alternatingRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (alternatingRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (alternatingRowFormatStyle != null && alternatingRowFormatStyle.boz == this)
      alternatingRowFormatStyle.boz = null;
     alternatingRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw group header rows that belong to the table.")
  ]
  public GridEXFormatStyle GroupRowFormatStyle
  {
   get
   {
    if (this.groupRowFormatStyle == null)
    {
     this.groupRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return this.groupRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (groupRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (groupRowFormatStyle != null && groupRowFormatStyle.boz == this)
      groupRowFormatStyle.boz = null;
     groupRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }
  
  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw group total rows that belongs to the table.")
  ]
  public GridEXFormatStyle GroupTotalRowFormatStyle
  {
   get
   {
    if (groupTotalRowFormatStyle == null)
    {
     groupTotalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return groupTotalRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (groupTotalRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (groupTotalRowFormatStyle != null && groupTotalRowFormatStyle.boz == this)
      groupTotalRowFormatStyle.boz = null;
     groupTotalRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw cells in the total row for the table.")
  ]
  public GridEXFormatStyle TotalRowFormatStyle
  {
   get
   {
    if (totalRowFormatStyle == null)
    {
     totalRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return totalRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (totalRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (totalRowFormatStyle != null && totalRowFormatStyle.boz == this)
      totalRowFormatStyle.boz = null;
     totalRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw cells in the new row(s) that belong to the table.")
  ]
  public GridEXFormatStyle NewRowFormatStyle
  {
   get
   {
    if (newRowFormatStyle == null)
    {
     newRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return newRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (newRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (newRowFormatStyle != null && newRowFormatStyle.boz == this)
      newRowFormatStyle.boz = null;
     newRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  [
   Category("Format Styles"),
   Editor(typeof(Design.FormatStylePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)),
   Description("Format settings used to draw previews rows under the rows that belongs to the table.")
  ]
  public GridEXFormatStyle PreviewRowFormatStyle
  {
   get
   {
    if (previewRowFormatStyle == null)
    {
     previewRowFormatStyle = new GridEXFormatStyle(this, PredefinedStyle.None);
    }
    return previewRowFormatStyle;
   }
   set
   {
    if (value == null)
    {
     value = new GridEXFormatStyle();
    }
    if (previewRowFormatStyle != value)
    {
     if (value.a())
     {
      if (this.GridEX == null || this.GridEX != value.GridEX)
       throw new InvalidOperationException();
     }
     else
     {
      if (value.boz != null)
       throw new InvalidOperationException();
      value.boz = this;
     }
     if (previewRowFormatStyle != null && previewRowFormatStyle.boz == this)
      previewRowFormatStyle.boz = null;
     previewRowFormatStyle = value;
     this.InvalidateLayout();
    }
   }
  }

  /// <summary>
  /// Key of the table.
  /// </summary>
  [
   Description("The key used to identify an object in a collection.")
  ]
  public string Key
  {
   get { return key; }
   // Plain assignment with no notification. Changing it alters how layouts identify a child table.
   set { key = value; }
  }
  /// <summary>
  /// Specifies whether the users can add new rows.
  /// </summary>
  [
   Description("Indicates whether the user can add rows."),
   DefaultValue(InheritableBoolean.Default) 
  ]
  public InheritableBoolean AllowAddNew
  {
   get { return allowAddNew; }
   set 
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    if (value != allowAddNew)
    {
     // The new value is applied tentatively and checked with the grid's q(this). When that check
     // fails, the old value is restored before InvalidOperationException is thrown.
     InheritableBoolean old = allowAddNew;
     allowAddNew = value;
     if (this.GridEX != null && !this.GridEX.q(this))
     {
      allowAddNew = old;
      throw new InvalidOperationException();
     }
     this.InvalidateRows();
    }
   }
  }
  internal bool CanAddNew
  {
   get
   {
    switch (allowAddNew)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      // Default asks the grid's az() directly, skipping parent tables, and is false when detached.
      return this.GridEX != null && this.GridEX.az();
    }
   }
  }
  /// <summary>
  /// Specifies whether the users can edit existing rows.
  /// </summary>
  [
   Description("Indicates whether the user can edit rows."),
   DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean AllowEdit
  {
   get { return allowEdit; }
   set 
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if (allowEdit != value)
    {
     if (this.GridEX != null)
     {
      // When the new value is False, or Default while the grid's aC() is true, UpdateData runs
      // first. If it fails, InvalidOperationException is thrown and the old value stays.
      bool span = false;
      if (value == InheritableBoolean.False)
       span = true;
      else if (value == InheritableBoolean.Default && this.GridEX.aC())
       span = true;
      if (span && !this.GridEX.UpdateData())
      {
       throw new InvalidOperationException();
      }
     }
     allowEdit = value;
    }
   }
  }
  internal bool CanEdit
  {
   get
   {
    switch (allowEdit)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      // Default asks the grid's aC(). A detached table reports true here, unlike CanAddNew and
      // CanDelete.
      return this.GridEX == null || this.GridEX.aC();
    }
   }
  }

  /// <summary>
  /// Specifies whether the users can delete existing rows.
  /// </summary>
  [
   Description("Indicates whether the user can delete rows."),
   DefaultValue(InheritableBoolean.Default) 
  ]
  public InheritableBoolean AllowDelete
  {
   get { return allowDelete; }
   set 
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    // Stored without a change check or any invalidation.
    allowDelete = value;
   }
  }
  internal bool CanDelete
  {
   get
   {
    switch (allowDelete)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      // Default asks the grid's aB() and is false when detached.
      return this.GridEX != null && this.GridEX.aB();
    }
   }
  }

  /// <summary>
  /// Specifies whether the new row appears in the bottom or top of data.
  /// </summary>
  [
   Description("Indicates whether the new row should appear as the last row or in top rows."),
   DefaultValue(NewRowPosition.Default)
  ]
  public NewRowPosition NewRowPosition
  {
   get { return this.newRowPosition; }
   set 
   {
    if (!Enum.IsDefined(typeof(NewRowPosition), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if (value != newRowPosition)
    {
     // Changing the position rebuilds rows through InvalidateRows, not just the layout.
     newRowPosition = value;
     this.InvalidateRows();
    }
   }
  }
  internal NewRowPosition ResolvedNewRowPosition
  {
   get
   {
    // Default skips parent tables and asks the grid's aI(). A detached table gets TopRow.
    if (newRowPosition == NewRowPosition.Default)
    {
     if (this.GridEX != null)
      return this.GridEX.aI();
     return Janus.Windows.GridEX.NewRowPosition.TopRow;
    }
    return newRowPosition;
   }
  }

  /// <summary>
  /// Indicates whether the header row should be repeated each time a row from a different
  /// table or a row that has groups will be displayed.
  /// </summary>
  [
   Description("Indicates whether column headers should be drawn again when the previous record is from another table."),
   DefaultValue(InheritableBoolean.Default)
  ]
  public InheritableBoolean RepeatHeaders
  {
   get { return this.repeatHeaders; }
   set
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    if (value != repeatHeaders)
    {
     repeatHeaders = value;
     this.InvalidateLayout();
    }
   }
  }
  internal bool ShouldRepeatHeaders
  {
   get
   {
    // Explicit values win. Default climbs parents and then asks the grid's aJ(), and a detached
    // root reports true.
    switch (repeatHeaders)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      if (parentTable != null)
       return parentTable.ShouldRepeatHeaders;
      return this.GridEX == null || this.GridEX.aJ();
    }
   }
  }

  /// <summary>
  /// Format conditions collection.
  /// </summary>
  [
   Browsable(false),
   DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
  ]
  public GridEXFormatConditionCollection FormatConditions
  {
   get { return this.formatConditions; }
  }

  /// <summary>
  /// Specifies calculation of group totals. 
  /// </summary>
  [
   Description("Determines when group total rows should be shown."),
   DefaultValue(GroupTotals.Default)
  ]
  public GroupTotals GroupTotals
  {
   get { return this.groupTotals; }
   set 
   {
    // An undefined value throws ArgumentOutOfRangeException here, unlike the
    // InvalidEnumArgumentException used by the other enum setters. A change notifies the grid
    // through Q().
    if (!Enum.IsDefined(typeof(GroupTotals), value))
     throw new System.ArgumentOutOfRangeException();
    if (value != groupTotals)
    {
     this.groupTotals = value;
     GridEX grid = this.GridEX;
     if (grid != null)
      grid.Q();
    }
   }
  }
  internal GroupTotals ResolvedGroupTotals
  {
   get
   {
    // Default climbs parents, then asks the grid's aH(), and a detached root resolves to Never.
    if (this.groupTotals == GroupTotals.Default)
    {
     if (this.parentTable != null)
     {
      return parentTable.ResolvedGroupTotals;
     }
     if (this.GridEX != null)
     {
      return this.GridEX.aH();
     }
     return Janus.Windows.GridEX.GroupTotals.Never;
    }
    return groupTotals;
   }
  }

  internal void NotifyAdded()
  {
   // Notifies the grid through n(this) when attached. NotifyRemoved below uses o(this).
   GridEX grid = GridEX;
   if (grid != null)
    grid.n(this);
  }
  internal void NotifyRemoved()
  {
   GridEX grid = this.GridEX;
   if (grid != null)
    grid.o(this);
  }

  internal bool ContainsTable(GridEXTable t)
  {
   // Walks up from t and is true when t is this table or one of its descendants.
   GridEXTable parentTable = t;
   while (parentTable != null && parentTable != this)
   {
    parentTable = parentTable.ParentTable;
   }
   if (parentTable == this)
    return true;
   return false;
  }
  internal GridEXTable FindDirectChild(GridEXTable rt)
  {
   // Returns the ancestor of rt, or rt itself, whose parent is this table. For a table outside
   // this subtree the walk stops at its topmost ancestor. Null in gives null out.
   if (rt != null)
   {
    if (rt == this)
     return this;
    
    while (rt.ParentTable != null && rt.ParentTable != this)
    {
     rt = rt.ParentTable;
    }
   }
   return rt;
  }

  /// <summary>
  /// Level of hierarchy this table is. The root table has hierarchy level 0.
  /// </summary>
  [
    Browsable(false)
  ]
  public int HierarchyLevel
  {
   get 
   {
    // Counts parent links. The root and any parentless table are 0, and a grandchild of the root
    // is 2.
    if (this.isRoot)
     return 0;
    if (this.parentTable == null)
     return 0;
    return ParentTable.HierarchyLevel + 1;
   }
  }

  private void InvalidateRows()
  {
   // Asks the grid to rebuild rows through ab(), which is heavier than InvalidateLayout.
   GridEX grid = this.GridEX;
   if (grid != null)
    grid.ab();
  }
  /// <summary>
  /// Bolean value indicating whether to use a TotalRow or not.
  /// </summary>
  [
   DefaultValue(InheritableBoolean.Default),
   Description("Indicates whether total rows should be displayed for the table.")
  ]
  public InheritableBoolean TotalRow
  {
   get { return totalRow; }
   set
   {
    if (!Enum.IsDefined(typeof(InheritableBoolean), value))
     throw new System.ComponentModel.InvalidEnumArgumentException();
    
    if (value != totalRow)
    {
     totalRow = value;
     this.InvalidateRows();
    }
   }
  }
  internal bool TotalRowVisible
  {
   get
   {
    // Default climbs parents, then asks the grid's aK(), and a detached root reports false.
    switch (totalRow)
    {
     case InheritableBoolean.False:
      return false;
     case InheritableBoolean.True:
      return true;
     default:
      if (parentTable != null)
       return parentTable.TotalRowVisible;
      return this.GridEX != null && this.GridEX.aK();
    }
   }
  }
  internal int GetDescendantTableCount()
  {
   // Adds the descendants of each child plus the children themselves. For example, a root with two
   // children, one of which has three children, gives 3 + 2 = 5.
   int cc = 0;

   foreach (GridEXTable table in childTables)
   {
    cc += table.GetDescendantTableCount();
   }

   cc += childTables.Count;

   return cc;
  }

    internal int GetHeaderHeight(Graphics graphics, GridEXFormatStyle format)
    {
        if (cellLayoutMode == CellLayoutMode.UseColumns)
        {
            if (!this.ColumnHeadersVisible && !this.TableHeaderVisible)
                return 0;

            // Font height rounded up, times header lines, plus 2, with a floor of the grid's P()
            // height plus 2. For example, a 13.2 height and 2 lines give 14 * 2 + 2 = 30.
            int height = (int)Math.Ceiling(format.cfu(GridEX.Font).GetHeight(graphics)) * this.headerLines + 2;
            if (height < GridEX.P().Height + 2) height = GridEX.P().Height + 2;

            if (this.ColumnHeadersVisible)
            {
                // A column with its own header style can raise the height to its font height times
                // lines plus 5. The merged style's cfw() runs after each measurement.
                foreach (GridEXColumn col in this.columns)
                {
                    if (col.HeaderStyle != null)
                    {
                        GridEXFormatStyle fs = format.a(col.HeaderStyle);
                        int ch = (int)Math.Ceiling(fs.cfu(GridEX.Font).GetHeight(graphics)) * headerLines + 5;
                        if (ch > height) height = ch;
                        fs.cfw();
                    }
                }
            }

            // Two more are added after the maximum is found. For example, a column style of 15.1
            // with 2 lines gives 37 and a result of 39.
            height += 2;

            return height;
        }
        else
        {
            if (!ColumnHeadersVisible && !ColumnSetHeadersVisible && !TableHeaderVisible)
                return 0;

            // Column-set mode builds the whole header layout just to read its amg height, which
            // makes it costlier than the column path.
            JNSCJ layout = a(graphics, null, null, format);

            return layout.amg;
        }
    }

  /// <summary>
  /// Indicates the height of the table header row.
  /// </summary>
  internal int GetTableHeaderHeight(Graphics g)
  {
   if (!this.TableHeaderVisible)
    return 0;

   // Needs an attached grid whenever the table header is visible, since the grid is dereferenced
   // without a null check.
   GridEXFormatStyle fs = this.GridEX.d(this);
   
   // Same measure as the column header: rounded-up font height plus 5, at least P() height plus 2,
   // then plus 2.
   int height = (int) Math.Ceiling(fs.cfu(GridEX.Font).GetHeight(g)) + 5;
   if (height < GridEX.P().Height + 2)
       height = GridEX.P().Height + 2;

   height += 2;

   return height;
  }
  /// <summary>
  /// Updates the sort order of the columns of this table and all the child tables from the sort keys and groups.
  /// </summary>
  internal void UpdateColumnSortOrders()
  {
   // Children are updated first. Every column is then reset to Unsorted before sort keys and then
   // groups apply their orders, so a column in both takes the group's order.
   for (int i = 0; i < this.ChildTables.Count; i++)
   {
    this.ChildTables[i].UpdateColumnSortOrders();
   }

   foreach (GridEXColumn col in this.Columns)
   {
    col.a(SortOrder.Unsorted);
   }
   foreach (GridEXSortKey sk in this.SortKeys)
   {
    sk.Column.a(sk.SortOrder);
   }
   foreach (GridEXGroup grp in this.Groups)
   {
    grp.Column.a(grp.SortOrder);
   }
  }
  


  internal bool OwnsColumn(GridEXColumn column)
  {
   // Null gives false; otherwise true only when the column's Table is this instance.
   if (column == null)
    return false;
   if (column.Table == this)
    return true;
   return false;
  }

  internal GridEXGroup FindGroup(GridEXColumn col)
  {
   // Returns the first group on the column, or null.
   foreach (GridEXGroup grp in groups)
   {
    if (grp.Column == col)
    {
     return grp;
    }
   }
   return null;
  }
  /// <summary>
  /// Value indicating the height of the Rows that belong to the table.
  /// </summary>
  [
   Description("Indicates the height of the rows that belong to the table."),
   DefaultValue(-1)
  ]
  public int RowHeight
  {
   get { return rowHeight; }
   set 
   {
    // Accepts -1 to clear, or a positive height. For example, 0 or -5 throw.
    if (value <= 0 && value != -1)
     throw new System.ArgumentOutOfRangeException();
    if (value != rowHeight)
    {
     this.rowHeight = value;
     this.InvalidateLayout();
    }
   }
  }

    /// <summary>
    /// Format condition used to format the group rows.
    /// </summary>
    [
     Description("Represents the format condition that is applied in the group rows that belongs to the table."),
     DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
    ]
    public GridEXFormatCondition GroupCondition
    {
        get { return this.groupCondition; }
    }
    /// <summary>
    /// Value indicating whether to use the group condition to format the group row.
    /// </summary>
    [
     Description("Indicates whether the group condition should be used or not to format group rows."),
     DefaultValue(false)
    ]
    public bool UseGroupCondition
    {
        // Reports true only when the flag is set and the group condition is enabled.
        get { return this.useGroupCondition && this.groupCondition.Enabled; }
        set
        {
            if (value != useGroupCondition)
            {
                this.useGroupCondition = value;
                InvalidateLayout();
            }
        }
    }
    /// <summary>
    /// Value indicating whether to show the Group Condition Count in the Group Rows.
    /// </summary>
    [
     Description("Specifies whether the count of rows that meet the criteria in the GroupCondition settings, will be displayed in group rows."),
     DefaultValue(false)
    ]
    public bool ShowGroupConditionCount
    {
        get { return showGroupConditionCount; }
        set
        {
            if (value != showGroupConditionCount)
            {
                this.showGroupConditionCount = value;
                this.InvalidateLayout();
            }
        }
    }
    /// <summary>
    /// Text shown in group rows with the count of rows that meet the group condition.
    /// </summary>
    [
     Localizable(true),
     DefaultValue(""),
     Description("The text displayed in a group row when one or more rows in the group meet the criteria specified in the GroupCondition object's properties.")
    ]
    public string GroupConditionCountTitle
    {
        get { return groupConditionCountTitle; }
        set
        {
            if (value != groupConditionCountTitle)
            {
                this.groupConditionCountTitle = value;
                InvalidateLayout();
            }
        }
    }
    /// <summary>
    /// Filter condition of Table.
    /// </summary>
    [
      TypeConverter(typeof(Design.TableFilterConverter)),
      DefaultValue(null),
      Description("Represents the GridEXFilterCondition or GridEXStoredFilter applied to the rows that belongs to the table."),
      Editor(typeof(Design.TableFilterConditionEditor), typeof(System.Drawing.Design.UITypeEditor))
    ]
    public IFilterCondition FilterCondition
    {
      get { return this.filterCondition; }
      set
      {
        // A condition whose owner check a(this) fails, or a stored filter from another table,
        // throws before any state changes.
        if (value != null)
        {
          if (value.FilterCondition != null && !value.FilterCondition.a(this))
            throw new InvalidOperationException("The owner of the filter condition does not belong to the RowFilterCondition's table");
          if (value is GridEXStoredFilter && ((GridEXStoredFilter)value).Table != this)
            throw new InvalidOperationException("GridEXStoredFilter's Table does not belong to the table of the FilterCondition");
        }

        if (filterCondition != value)
        {
          // The old filter is unlinked, by clearing its bnv or by a(false), before the new one is
          // linked with bnv or a(true). The grid then refilters through ar().
          if (filterCondition != null)
          {
            if (filterCondition is GridEXFilterCondition)
              ((GridEXFilterCondition)(filterCondition)).bnv = null;
            else
              ((GridEXStoredFilter)(filterCondition)).a(false);
          }
          
          filterCondition = value;

          if (filterCondition != null)
          {
            if (filterCondition is GridEXFilterCondition)
              ((GridEXFilterCondition)filterCondition).bnv = this;
            else
              ((GridEXStoredFilter)filterCondition).a(true);
          }

          if (this.GridEX != null)
            this.GridEX.ar();
        }
      }
    }

    [
     Browsable(false)
    ]
    public GridEXFilterCondition FilterApplied
    {
        get
        {
            // For a stored filter this returns the condition it wraps, so callers see the same
            // type for either kind.
            if (this.filterCondition != null)
                return filterCondition.FilterCondition;
            return null;
        }
    }

    /// <summary>
    /// Boolean determining if parent rows should be filtered when applying a filter this.
    /// </summary>
    [
      Description("Indicates whether parent rows should be filtered when applying a filter condition to the table."),
      DefaultValue(true)
    ]
    public bool FilterParentRows
    {
      get { return this.filterParentRows; }
      set
      {
        if (value != this.filterParentRows)
        {
        this.filterParentRows = value;
          // Refilters only when attached and a filter is active, because the flag affects nothing
          // otherwise.
          if (this.GridEX != null && filterCondition != null)
            this.GridEX.ar();
        }
      }
    }

    /// <summary>
    /// Applies a filter condition to this table.
    /// </summary>
    /// <param name="condition">Condition to apply.</param>
    public void ApplyFilter(GridEXFilterCondition condition)
    {
        // Goes through the FilterCondition setter, so its validation and linking apply. Passing
        // null removes the filter.
        this.FilterCondition = condition;
    }

    /// <summary>
    /// Removes any filter condition that might be applied to this table.
    /// </summary>
    public void RemoveFilter()
    {
        if (this.filterCondition != null)
        {
            this.FilterCondition = null;
        }
    }

    internal void ClearFilters()
    {
        // Clears the field directly through the subtree, with no unlinking and no grid
        // notification.
        filterCondition = null;
        foreach (GridEXTable table in childTables)
        {
            table.ClearFilters();
        }
    }

    internal void ApplyFilters()
    {
        // Detached tables do nothing. Each filtered table is applied through the grid's p(this),
        // then its ancestors are filtered by it when filterParentRows is on. Children are
        // processed even when this table has no filter.
        if (GridEX != null)
        {
            if (filterCondition != null)
            {
                GridEX.p(this);
                
                if (this.filterParentRows && this.parentTable != null)
                {
                    parentTable.FilterByChildTable(this);
                }
            }
            foreach (GridEXTable table in childTables)
            {
                table.ApplyFilters();
            }
        }
    }

    internal void FilterByChildTable(GridEXTable table)
    {
        // Each ancestor up to the root is filtered by its child through the grid's a(this, table),
        // so one child filter narrows every level above it.
        this.GridEX.a(this, table);
        if (this.parentTable != null)
        {
            parentTable.FilterByChildTable(this);
        }
    }

    #region Layout
    internal void AutoSizeColumns(int width)
    {
        // Dispatches on the layout mode. Both paths clear columnsLayoutDirty and invalidate the
        // layout when they change widths.
        if (cellLayoutMode == CellLayoutMode.UseColumns)
            this.AutoSizeColumnsInRow(width);
        else
            this.AutoSizeColumnSets(width);
    }
    internal void ResizeColumn(GridEXColumn column, int width)
    {
        // Only works when attached and in column mode. Widths are read and written through bkg,
        // and cols is indexed by bja.
        if (GridEX == null) return;
        if (cellLayoutMode != CellLayoutMode.UseColumns) return;

        int pw = 0;
        int hw = 0;
        int ch = 0;

        GridEXColumn[] cols = new GridEXColumn[columns.Count];
        GridEXColumn maxCol = null;
        int vcc = 0;

        // ch totals visible widths. maxCol ends as the visible column with the highest bja. With
        // no visible width, the method returns without change.
        foreach (GridEXColumn col in columns)
        {
            cols[col.bja] = col;
            if (col.Visible)
            {
                vcc++;
                if (maxCol == null || maxCol.bja < col.bja)
                    maxCol = col;
                ch += col.bkg;
            }
        }

        if (ch == 0) return;

        // Only columns after the resized one absorb the change. When it is the last visible
        // column, every other column does.
        int start = column.Position + 1;
        if (column == maxCol)
            start = 0;

        for (int i = start; i < cols.Length; i++)
        {
            GridEXColumn col = cols[i];
            // pw sums the absorbing widths. hw reserves the full width of fixed columns and 8 for
            // each sizable one, setting how far the column may grow.
            if (col.Visible && col != column)
            {
                pw += cols[i].bkg;
                if (!col.AllowSize)
                {
                    hw += col.bkg;
                }
                else
                {
                    hw += 8;
                }
            }
        }

        // A single visible column simply takes the whole visible width, which is already its own.
        if (vcc == 1)
        {
            column.Width = ch;
            return;
        }

        // Growth is capped so the others keep their reserve. For example, A 100, B 100 and C 50
        // give a cap of 150 + 100 - 16 = 234.
        if (width > (pw + column.bkg - hw))
            width = pw + column.bkg - hw;

        // The change is spread in proportion to width, truncated, with a floor of 8. For example,
        // resizing A to 140 gives dw = -40, B gets -26 to 74 and C gets -13 to 37, leaving sw =
        // -39.
        int dw = column.bkg - width;
        int sw = 0;

        for (int i = start; i < cols.Length; i++)
        {
            GridEXColumn col = cols[i];
            if (col.Visible && col.AllowSize && col != column)
            {
                int nw = (int)(dw * (col.bkg / (float)pw));
                if (col.bkg + nw >= 8)
                {
                    col.bkg += nw;
                    sw += nw;
                }
                else
                {
                    sw += 8 - col.bkg;
                    col.bkg = 8;
                }
            }
        }
        // Rounding is settled one unit at a time. In the example B drops to 73 and the total stays
        // at 250. The loop stops when no column can move.
        while (sw != dw)
        {
            int lc = 0;
            for (int i = start; i < cols.Length; i++)
            {
                GridEXColumn col = cols[i];
                if (sw == dw) break;
                if (col.Visible && col.AllowSize && col != column)
                {
                    int fw = 1;
                    if (dw < 0)
                        fw = -1;

                    if (col.bkg + fw >= 8)
                    {
                        lc++;
                        col.bkg += fw;
                        sw += fw;
                    }
                }
            }
            if (lc == 0)
                break;
        }
        column.bkg = width;
        this.InvalidateLayout();
    }

    /// <summary>
    /// Calculate layout where the columns are drawn based in their position and the width 
    /// they are allocated.
    /// </summary>
    private void AutoSizeColumnsInRow(int maxWidth)
    {
        // Reserves the left margin and row header. Sizable columns can shrink to 8, while fixed
        // columns keep their width.
        columnsLayoutDirty = false;
        // Obtain total width of rows.
        int rh = this.GetLeftMargin(true);
        if (this.RowHeadersVisible)
            rh += this.rowHeaderWidth;
        int minimumColumnsSize = 0;
        int pw = 0;
        int cw = 0;
        foreach (GridEXColumn column in columns)
        {
            if (column.Visible)
            {
                cw += column.bkg;
                if (column.AllowSize)
                {
                    minimumColumnsSize += 8;
                    pw += column.bkg;
                }
                else
                    minimumColumnsSize += column.bkg;
            }
        }
        // Nothing to do when no column is visible or the row already fills the width exactly.
        if (cw == 0 || (cw + rh) == maxWidth)
            return;

        minimumColumnsSize += rh;

        // When even the minimum reserve does not fit, every visible sizable column drops to 8 and
        // the row overflows.
        if (minimumColumnsSize >= maxWidth)
        {
            foreach (GridEXColumn column in columns)
            {
                if (column.Visible && column.AllowSize)
                {
                    column.bkg = 8;
                }
            }
        }
        else
        {
            cw += rh;
            // Distributes the gap in proportion to width. For example, maxWidth 500, row header
            // 18, A 100, B 200 and fixed C 50 give dw = 132, A becomes 144 and B becomes 288, and
            // the total is 500.
            int dw = maxWidth - cw;
            int sw = 0;

            foreach (GridEXColumn column in columns)
            {
                if (column.Visible && column.AllowSize)
                {
                    int nw = (int)(dw * (column.bkg / (float)pw));
                    if (column.bkg + nw >= 8)
                    {
                        column.bkg += nw;
                        sw += nw;
                    }
                    else
                    {
                        sw += 8 - column.bkg;
                        column.bkg = 8;
                    }
                }
            }
            GridEXColumn[] cols = new GridEXColumn[columns.Count];
            foreach (GridEXColumn column in columns)
            {
                cols[column.bja] = column;
            }
            // Leftover rounding is spread one unit at a time from the highest bja down. The loop
            // ends when no column can move, so the 8 floor can leave a small gap.
            while (sw != dw)
            {
                int lc = 0;
                for (int i = columns.Count - 1; i >= 0; i--)
                {
                    GridEXColumn col = cols[i];
                    if (sw == dw) break;
                    if (col.Visible && col.AllowSize)
                    {
                        int fw = 1;
                        if (dw < 0)
                            fw = -1;

                        if (col.bkg + fw >= 8)
                        {
                            lc++;
                            col.bkg += fw;
                            sw += fw;
                        }
                    }
                }
                if (lc == 0)
                    break;
            }
        }
        this.InvalidateLayout();
    }


    /// <summary>
    /// Calculate layout where the column sets are drawn based in their position and the width 
    /// they are allocated.
    /// </summary>
    private void AutoSizeColumnSets(int availableWidth)
    {
        // Same algorithm as AutoSizeColumnsInRow, applied to column sets, with each sizable set
        // floored at 8 per column it contains.
        columnsLayoutDirty = false;
        
        // Obtain total width of rows.
        int parentTablesWidth = this.GetLeftMargin(true);
        if (RowHeadersVisible)
            parentTablesWidth += rowHeaderWidth;
        
        int minimumColumnsSetsSize = 0;
        int originalColumnSetsWidth = 0;
        int totalColumnSetsSize = 0;

        foreach (GridEXColumnSet set in columnSets)
        {
            if (set.Visible)
            {
                if (set.AllowSize)
                {
                    totalColumnSetsSize += set.Width;
                    minimumColumnsSetsSize += set.ColumnCount * 8;
                    originalColumnSetsWidth += set.Width;
                }
                else
                {
                    totalColumnSetsSize += set.Width;
                    minimumColumnsSetsSize += set.Width;
                }
            }
        }

        if (totalColumnSetsSize == 0 || (totalColumnSetsSize + parentTablesWidth) == availableWidth)
            return;

        minimumColumnsSetsSize += parentTablesWidth;

        if (minimumColumnsSetsSize >= availableWidth)
        {
            foreach (GridEXColumnSet set in columnSets)
            {
                if (set.Visible && set.AllowSize)
                {
                    set.Width = set.ColumnCount*8;
                }
            }
        }
        else
        { 
            totalColumnSetsSize += parentTablesWidth;
            int sizeGain = availableWidth - totalColumnSetsSize;
            int sw = 0;
            foreach (GridEXColumnSet set in columnSets)
            {
                if (set.Visible && set.AllowSize)
                {
                    // For example, a gain of 90 over sets of 120 and 60 gives them 60 and 30, and
                    // the proportional share uses the original total width.
                    int num3 = (int) (sizeGain*(set.Width/((float) originalColumnSetsWidth)));
                    if ((set.Width + num3) >= (set.ColumnCount*8))
                    {
                        set.Width += num3;
                        sw += num3;
                    }
                    else
                    {
                        sw += (set.ColumnCount*8) - set.Width;
                        set.Width = set.ColumnCount*8;
                    }
                }
            }
            GridEXColumnSet[] sets = new GridEXColumnSet[columnSets.Count];
            foreach (GridEXColumnSet set in columnSets)
            {
                sets[set.bml] = set;
            }
            // sets is ordered by bml, and leftover units are handed out from the last set
            // backwards.
            while (sw != sizeGain)
            {
                int num4 = 0;
                for (int j = this.columnSets.Count - 1; j >= 0; j--)
                {
                    GridEXColumnSet set = sets[j];
                    if (!(sw != sizeGain || !set.Visible || !set.AllowSize))
                    {
                        int num5 = 1;
                        if (sizeGain < 0)
                        {
                            num5 = -1;
                        }
                        if ((set.Width + num5) >= (set.ColumnCount*8))
                        {
                            num4++;
                            set.Width += num5;
                            sw += num5;
                        }
                    }
                }
                if (num4 == 0)
                {
                    break;
                }
            }
        }
        this.InvalidateLayout();
    }

    #endregion
    #region Printing
    /// <summary>
    /// Retrieves the height of the layout of entire table.
    /// </summary>
    internal int PrintLayoutHeight
    {
     get
     {
      // Returns the layout's c value, or 0 until InitializePrintLayout has built the layout.
      if (this.printLayout != null)
       return this.printLayout.c;
      return 0;
     }
    }
    /// <summary>
    /// Initializes the layout system to use when printing the GridEX
    /// </summary>
    internal void InitializePrintLayout(GridEXPrintDocument printDocument, Rectangle requestedSize)
    {
     // The layout is built once. Later calls with another size or document have no effect while
     // printLayout is set.
     if (printLayout == null)
     {
      printLayout = new JNSCO(this);
      // The hierarchical print flag decides whether the left margin includes the indents for
      // visible child tables.
      int lmargin = GetLeftMargin(printDocument.PrintHierarchical);
      if (RowHeadersVisible)
       lmargin += rowHeaderWidth;

      if (printDocument.FitColumns == FitColumnsMode.SizingColumns)
      {
       // SizingColumns passes the requested width so that columns are fitted to it. Otherwise the
       // layout keeps natural widths.
       printLayout.a(lmargin, requestedSize.Width, printDocument.ExpandFarColumn);
      }
      else
      {
       printLayout.a(lmargin, printDocument.ExpandFarColumn);
       if (printDocument.FitColumns == FitColumnsMode.SizingColumns)
       {
        printLayout.aow[0].cdb(requestedSize.Width);
       }
      }
     }
    }
    #endregion
    #region Filtering
    [
    Description("Indicates whether columns that belongs to the table should be hidden when groupping by them."),
    DefaultValue(InheritableBoolean.Default)
  ]
    public InheritableBoolean HideColumnsWhenGrouped
    {
        get { return hideColumnsWhenGrouped; }
        set
        {
            // Stored without enum validation, unlike most InheritableBoolean setters here.
            if (hideColumnsWhenGrouped != value)
            {
                hideColumnsWhenGrouped = value;
                InvalidateLayout();
            }
        }
    }

    internal bool ShouldHideColumnsWhenGrouped
    {
        get
        {
            switch (hideColumnsWhenGrouped)
            {
                case InheritableBoolean.False:
                    return false;
                case InheritableBoolean.True:
                    return true;
                default:
                    // A detached root reports false. Default climbs parents, and the root needs
                    // its gridEX field set and the grid's ax() to be true.
                    if (this.ParentTable == null && this.GridEX == null)
                        return false;
                    if (this.parentTable != null)
                        return parentTable.ShouldHideColumnsWhenGrouped;
                    return gridEX != null && this.GridEX.ax();
            }
        }
    }
    #endregion
    #region Deleting
    [
    Description("Indicates whether columns should be hidden when the user drops them out of the control."),
    DefaultValue(InheritableBoolean.Default)
  ]
    public InheritableBoolean AllowRemoveColumns
    {
        get { return allowRemoveColumns; }
        set
        {
            if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                throw new System.ComponentModel.InvalidEnumArgumentException();
            allowRemoveColumns = value;
        }
    }

    internal bool CanRemoveColumns
    {
        get
        {
            // Default asks the grid's ay(), skipping parents, and is false when detached.
            switch (allowRemoveColumns)
            {
                case InheritableBoolean.True:
                    return true;
                case InheritableBoolean.False:
                    return false;
                default:
                    return this.GridEX != null && this.GridEX.ay();
            }
        }
    }
    #endregion
    #region Grouping
    [
    Description("Indicates whether groups should be collapsed or expanded when groups are calculated."),
    DefaultValue(GroupMode.Default)
  ]
    public GroupMode GroupMode
    {
        get { return groupMode; }
        // Stored without validation or invalidation. GroupsExpanded reads it.
        set { groupMode = value; }
    }

    internal bool GroupsExpanded
    {
        get
        {
            // Default skips parents and asks the grid's aM(). A detached table reports expanded.
            switch (groupMode)
            {
                case GroupMode.Expanded:
                    return true;
                case GroupMode.Collapsed:
                    return false;
                default:
                    return this.GridEX == null || this.GridEX.aM();
            }
        }
    }
    [
    Description("Indicates whether groups can be expanded and collapsed."),
    DefaultValue(InheritableBoolean.Default)
  ]
    public InheritableBoolean ExpandableGroups
    {
        get { return expandableGroups; }
        set
        {
            if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                throw new System.ComponentModel.InvalidEnumArgumentException();
            if (expandableGroups != value)
            {
                expandableGroups = value;
                this.InvalidateLayout();
            }
        }
    }
    /// <summary>
    /// Indicates whether a group can be expanded or collapsed.
    /// </summary>
    internal bool CanExpandGroups
    {
        get
        {
            // Default climbs parents and then asks the grid's aP(). A detached root reports true.
            if (expandableGroups == InheritableBoolean.False)
                return false;
            if (expandableGroups == InheritableBoolean.True)
                return true;
            if (parentTable != null)
                return parentTable.CanExpandGroups;
            return this.GridEX == null || this.GridEX.aP();
        }
    }
    #endregion
    #region New row
    /// <summary>
    /// Represents the text used in the new row in a table without data.
    /// </summary>
    [
    DefaultValue(""),
    Description("The text displayed in an empty new row."),
    Localizable(true),
  ]
    public string NewRowInfoText
    {
        get { return newRowInfoText; }
        set
        {
            // Any change, including to or from empty, invalidates the layout.
            if (newRowInfoText != value)
            {
                newRowInfoText = value;
                this.InvalidateLayout();
            }
        }
    }
    #endregion
    #region Table header
    internal PropertyDescriptor[] GetItemProperties(bool getBrowsableProperties)
    {
        // Delegates to the grid, which passes this table as the caller. A detached table gets an
        // empty array.
        if (this.GridEX != null)
        {
          return this.GridEX.a(this, getBrowsableProperties);
        }
        return new PropertyDescriptor[0];
    }
    internal PropertyDescriptor[] GetItemProperties(GridEXTable callingTable, CurrencyManager bm1, bool getBrowsableProperties)
    {
      // Starts at the root and descends through the direct child on the path to callingTable,
      // until the call reaches that table itself.
      if (callingTable == this)
      {
        if (isRoot)
        {
          return this.FilterProperties(bm1.GetItemProperties(), getBrowsableProperties);
        }
        else if (propertyDescriptor != null)
        {
          if (bm1.List is ITypedList)
          {
            PropertyDescriptorCollection pdc;
            // Builds the accessor chain from the top child down. For example, a level-2 table gets
            // its parent's descriptor at index 0 and its own at index 1.
            PropertyDescriptor[] pds = new PropertyDescriptor[this.HierarchyLevel];
            ITypedList list = (ITypedList)bm1.List;
            GridEXTable cTable = this;
            for (int i = HierarchyLevel - 1; i >= 0; i--)
            {
              pds[i] = cTable.propertyDescriptor;
              cTable = cTable.ParentTable;
            }
            pdc = list.GetItemProperties(pds);
            return this.FilterProperties(pdc, getBrowsableProperties);
          }
          // An empty array results when the list is not an ITypedList or the table lacks a
          // descriptor.
          return new PropertyDescriptor[0];
        }
        else return new PropertyDescriptor[0];
      }
      else
      {
        GridEXTable rt = this.FindDirectChild(callingTable);

        return rt.GetItemProperties(callingTable, bm1, getBrowsableProperties);
      }
    }
    private PropertyDescriptor[] FilterProperties(PropertyDescriptorCollection propCol, bool includeHidden)
    {
        ArrayList list = new ArrayList();
        // The flag picks one of two disjoint sets. True keeps only properties for which JNSDG.a
        // holds, and false keeps only the others.
        foreach (PropertyDescriptor property in propCol)
        {
            if (JNSDG.a(property))
            {
                if (includeHidden)
                    list.Add(property);
            }
            else if (!includeHidden)
            {
                list.Add(property);
            }
        }
        PropertyDescriptor[] array = new PropertyDescriptor[list.Count];
        list.CopyTo(array);
        return array;
    }
    /// <summary>
    /// Indicates whether to use a Table Header or not.
    /// </summary>
    [
    DefaultValue(InheritableBoolean.Default),
    Description("Indicates whether a table header should be displayed.")
  ]
    public InheritableBoolean TableHeader
    {
        get
        {
            return tableHeader;
        }
        set
        {
            if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                throw new System.ComponentModel.InvalidEnumArgumentException();
            if (value != tableHeader)
            {
                tableHeader = value;
                this.InvalidateLayout();
            }
        }
    }

    internal bool TableHeaderVisible
    {
        get
        {
            // Default climbs parents, then asks the grid's aR(), and a detached root reports
            // false.
            switch (tableHeader)
            {
                case InheritableBoolean.False:
                    return false;
                case InheritableBoolean.True:
                    return true;
                default:
                    if (parentTable != null)
                        return parentTable.TableHeaderVisible;
                    return this.GridEX != null && this.GridEX.aR();
            }
        }
    }

    [
    TypeConverter(typeof(Design.ImageIndexConverter)),
    Editor(typeof(Design.ImageIndexEditor), typeof(System.Drawing.Design.UITypeEditor)),
    DefaultValue(-1),
    Description("The image list index value of the image displayed on the table header.")
  ]
    public int ImageIndex
    {
        get { return imageIndex; }
        set
        {
            // Any integer is stored. -1 is the default that Serialize omits.
            if (value != imageIndex)
            {
                imageIndex = value;
                this.InvalidateLayout();
            }
        }
    }
    #endregion

    #region Grouping
    [
    Description("Indicates whether the user can group records in the table."),
    DefaultValue(true)
  ]
    public bool AllowGroup
    {
        get { return allowGroup; }
        set
        {
            // Stored without validation or any invalidation.
            allowGroup = value;
        }
    }

    #region IFormatStyleOwner Members

    GridEX Janus.Windows.GridEX.Internal.IFormatStyleOwner.GridEX
    {
        get { return GridEX; }
    }

    /// <summary>
    /// Format style changes use the same invalidation as the table's own property setters.
    /// </summary>
    void IFormatStyleOwner.InvalidateFormatStyleLayout()
    {
        this.InvalidateLayout();
    }
    #endregion
    #endregion

    #region IFieldOwner Members

    bool IJanusFieldOwner.Supports(FieldOwnerSupportedFeature feature)
    {
        // Seven features are reported as supported and every other feature as unsupported.
        switch (feature)
        {
            case FieldOwnerSupportedFeature.DataMember:
            case FieldOwnerSupportedFeature.FormatConditions:
            case FieldOwnerSupportedFeature.FilterCondition:
            case FieldOwnerSupportedFeature.Fields:
            case FieldOwnerSupportedFeature.Group:
            case FieldOwnerSupportedFeature.HeaderStyle:
            case FieldOwnerSupportedFeature.SortKeys:
                return true;
            default:
                return false;
        }
    }

    IJanusControl IJanusFieldOwner.Owner
    {
        get { return GridEX; }
    }

    IList IJanusFieldOwner.Fields
    {
        get { return columns; }
    }

    IJanusFilterCondition IJanusFieldOwner.FilterCondition
    {
        // The getter casts the stored filter. The setter goes through FilterCondition, so
        // validation, linking and grid notification apply.
        get { return (IJanusFilterCondition)filterCondition; }
        set { FilterCondition = (IFilterCondition)value; }
    }

    IList IJanusFieldOwner.FormatConditions
    {
        get { return formatConditions; }
    }

    IList IJanusFieldOwner.GroupHeaderTotals
    {
        get { return groupHeaderTotals; }
    }

    IList IJanusFieldOwner.Groups
    {
        get { return groups; }
    }

    IList IJanusFieldOwner.SortKeys
    {
        get { return sortKeys; }
    }

    IList IJanusFieldOwner.StoredFilterConditions
    {
        get { return storedFilters; }
    }

    bool IJanusFieldOwner.HasChildren
    {
        // Counts child tables regardless of whether the grid is hierarchical, unlike
        // HasVisibleChildTables.
        get { return childTables.Count > 0; }
    }

    IList IJanusFieldOwner.Children
    {
        get { return childTables; }
    }

    #endregion
 }
}
