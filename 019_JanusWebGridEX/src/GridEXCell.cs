/*
 * Represents one cell of a grid row. It ties a column to a row and works out the cell's value,
 * text, image, link and tooltip. Each comes from an override in the cell's own state bag, or else
 * from the column settings and the row's data. Edits are tracked with several flags so that Value,
 * DataChanged and the row's dirty state stay consistent. State survives a postback as a Triplet of
 * state bag, attribute collection and value. For rendering, SetStyleClass picks or builds a style
 * class, conditional formatting can replace it between BeginFormatCondition and
 * EndFormatCondition, and the Register methods then append CSS rule text for that class and its
 * child element.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
    #region GridEXCell
    public partial class GridEXCell: IStyleClassOwner
    {
        #region Private Fields

        /// <summary>
        /// The column this cell belongs to. LoadViewState reassigns it by looking up the stored
        /// column index in the row's table.
        /// </summary>
        private GridEXColumn _column;
        private GridEXRow _row;
        private GridEXFormatStyle _formatStyle;
        private GridEXFormatStyle _imageStyle;

        /// <summary>
        /// The style class used to render this cell. SetStyleClass and EndFormatCondition assign
        /// it, and ResetStyleClass and Dispose clear it. Most IStyleClassOwner members dereference
        /// it without a null check, so SetStyleClass must run before them.
        /// </summary>
        private Internal.InternalStyleBase _styleClass;
        /// <summary>
        /// Backing store for the private ViewState property. It holds the per-cell overrides under
        /// the keys "image", "text", "tooltiptext" and "link", and it is created only on first
        /// access.
        /// </summary>
        private StateBag _attributes;
        private bool _isDirty;
        /// <summary>
        /// When true, lazily created state objects (the state bag, Attributes, FormatStyle,
        /// ImageStyle) start tracking view state as soon as they are created.
        /// </summary>
        private bool _isEvaluated;
        private JanusAttributeCollection _cellAttributes;
        internal GridEXCellTemplate template;
        /// <summary>
        /// When true, the Value getter returns _newValue instead of reading the row's data. Value's
        /// setter and SetValue set it, and ResetDirty clears it.
        /// </summary>
        private bool _isvaluemodified;
        /// <summary>
        /// The value that was current before the latest change. SetValue sets it, and so does
        /// Value's setter on new rows.
        /// </summary>
        internal object _oldValue;
        /// <summary>
        /// The column's index in its collection. LoadViewState uses it to find the column again
        /// after state is restored.
        /// </summary>
        private int _ColIndex;
        private object _newValue;
        /// <summary>
        /// Records whether _previousValue has already captured the value from before the first
        /// SetValue change since the last ResetDirty.
        /// </summary>
        private bool _newValueSet;
        /// <summary>
        /// _newValue as it was before the first change. Setting DataChanged to false on an
        /// UnboundFetch column restores _newValue from it.
        /// </summary>
        private object _previousValue;
        /// <summary>
        /// Scratch style that ApplyFormatCondition builds up between BeginFormatCondition and
        /// EndFormatCondition. It is null outside that window.
        /// </summary>
        private GridEXFormatStyle _styleclassFormatStyle;
        /// <summary>
        /// Passed to Column.GetImageUri when the Image getter falls back to the column's image.
        /// </summary>
        private bool _childlink = true;

        #endregion

        #region Constructor
        internal GridEXCell()
        {
        }

        /// <summary>
        /// Makes a cell for another row from an existing cell. The column and the two format styles
        /// are copied by reference, so both cells share the same style objects. The state bag
        /// entries are copied through GridEXHelper.SetStateBagCopy.
        /// </summary>
        internal GridEXCell(GridEXCell cell, GridEXRow row)
        {
            this._childlink = true;
            this._column = cell._column;
            this._row = row;
            this._formatStyle = cell._formatStyle;
            this._imageStyle = cell._imageStyle;
            this._styleClass = cell._styleClass;
            GridEXHelper.SetStateBagCopy(cell.ViewState, this.ViewState);
        }

        /// <summary>
        /// Stores the column's collection index as well as the column itself, so LoadViewState can
        /// look the column up again later.
        /// </summary>
        internal GridEXCell(GridEXRow row, GridEXColumn column)
        {
            this._row = row;
            this.SetColumnIndex(((JanusCollectionElement)column).Index);
            this._column = column;
        }

        #endregion

        #region DTor

        /// <summary>
        /// Disposes the styles this cell holds and drops its references to the column, the row and
        /// the state bag. After this, any member that goes through Row or Column will fail.
        /// </summary>
        internal void Dispose()
        {
            if (_styleclassFormatStyle != null)
                _styleclassFormatStyle.Dispose();            
            _styleclassFormatStyle = null;
            
            if (this._formatStyle != null)
                this._formatStyle.Dispose();
            this._formatStyle = null;

            if (this._imageStyle != null)
                this._imageStyle.Dispose();
            this._imageStyle = null;
            _styleClass = null;
            _column = null;
            _row = null;
            _attributes = null;
        }

        #endregion


        #region Public API

        /// <summary>
        /// Created on first access. If the cell is already tracking view state, the new collection
        /// starts tracking at once, so later changes are saved.
        /// </summary>
        public Janus.Web.Common.JanusAttributeCollection Attributes
        {
            get
            {
                if (this._cellAttributes == null)
                {
                    this._cellAttributes = new Janus.Web.Common.JanusAttributeCollection();
                    if (this._isEvaluated)
                        ((System.Web.UI.IStateManager)this._cellAttributes).TrackViewState();
                }
                return this._cellAttributes;
            }
        }

        public GridEXColumn Column
        {
            get
            {
                return this._column;
            }
        }

        /// <summary>
        /// Setting true marks the row dirty as well. Setting false never clears the row's flag; it
        /// only rolls back the cell. Bound and Unbound columns stop reporting the modified value.
        /// UnboundFetch columns restore _newValue to the value from before the first change, but
        /// only if SetValue recorded one.
        /// </summary>
        public bool DataChanged
        {
            get
            {
                return this._isDirty;
            }
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    if (_row != null)
                    {
                        // The row's flag is only ever raised here. Clearing the cell leaves the
                        // row's IsDirty as it was.
                        if (_isDirty == true)
                            _row.IsDirty = value;
                        else if (_column.BoundMode != ColumnBoundMode.UnboundFetch)
                            _isvaluemodified = false;
                        else if (_newValueSet && _isvaluemodified)
                            _newValue = _previousValue;
                    }
                }
            }
        }

        public GridEXCellTemplate CellTemplate
        {
            get { return template; }
        }

        /// <summary>
        /// The getter never returns null: it creates an empty style on first read. Reading
        /// FormatStyle therefore allocates, which is why the emptiness checks below always have an
        /// instance to test.
        /// </summary>
        public GridEXFormatStyle FormatStyle
        {
            get
            {
                if (this._formatStyle == null)
                {
                    this._formatStyle = new GridEXFormatStyle();
                    if (this._isEvaluated)
                        ((System.Web.UI.IStateManager)this._formatStyle).TrackViewState();
                }
                return this._formatStyle;
            }
            // Assigning a different instance starts view state tracking on it if the cell is
            // tracking and the new style is not already doing so.
            set
            {
                if ((object)this._formatStyle != (object)value)
                {
                    this._formatStyle = value;
                    if (this._isEvaluated && !((System.Web.UI.IStateManager)this._formatStyle).IsTrackingViewState)
                        ((System.Web.UI.IStateManager)this._formatStyle).TrackViewState();
                }
            }
        }

        public GridEXFormatStyle ImageStyle
        {
            get
            {
                if (this._imageStyle == null)
                {
                    this._imageStyle = new GridEXFormatStyle();
                    if (this._isEvaluated)
                        ((System.Web.UI.IStateManager)this._imageStyle).TrackViewState();
                }
                return this._imageStyle;
            }
            set
            {
                if ((object)this._imageStyle != (object)value)
                {
                    this._imageStyle = value;
                    if (this._isEvaluated && ((System.Web.UI.IStateManager)this._imageStyle).IsTrackingViewState)
                        ((System.Web.UI.IStateManager)this._imageStyle).TrackViewState();
                }
            }
        }

        /// <summary>
        /// The Image value passed through the grid's ResolveClientUrl. Any exception from resolving
        /// is swallowed, and the unresolved string is returned instead.
        /// </summary>
        private string ResImage
        {
            get
            {
                string w = Image;
                try
                {
                    w = TheGridEX.ResolveClientUrl(w);
                }
                catch { }
                return w;
            }
        }

        /// <summary>
        /// A non-empty "image" override wins. Otherwise the column works out the image from the
        /// cell's Value, its row and _childlink.
        /// </summary>
        public string Image
        {
            get
            {
                string iconURL = (string)this.ViewState["image"];
                if (iconURL != null && iconURL.Length > 0)
                    return iconURL;
                iconURL = string.Empty;
                iconURL = Column.GetImageUri(Value, Row, _childlink);                
                return iconURL;
            }
            set
            {
                this.ViewState["image"] = value;
            }
        }

        /// <summary>
        /// Falls back through a fixed order. A non-empty "text" override wins. Next comes the
        /// column's formatted value for text-like column types and for Template columns in a filter
        /// row. Filter rows then try again with a non-null Value. After that a Button column uses
        /// ButtonText, and finally the column's NullText. For example, a Button column with no
        /// override and an empty formatted value shows ButtonText, or NullText if ButtonText is
        /// empty too.
        /// </summary>
        public string Text
        {
            get
            {
                string text = (string)this.ViewState["text"];
                if (!string.IsNullOrEmpty(text))
                    return text;
                text = string.Empty;
                if (string.IsNullOrEmpty(text))
                {
                    switch (Column.ColumnType)
                    {
                        case ColumnType.Text:
                        case ColumnType.ImageAndText:
                        case ColumnType.CheckBox:
                        case ColumnType.Link:
                            // Total rows and group footers use the one-argument GetFormattedText.
                            // All other rows pass true as the second argument.
                            if (Row != null && Row.RowType == RowType.TotalRow || Row.RowType == RowType.GroupFooter)
                                text = Column.GetFormattedText(this.Value);
                            else
                                text = Column.GetFormattedText(this.Value, true);
                            break;
                        case ColumnType.Template:
                            if (this._row != null && this._row.RowType == RowType.FilterRow)
                            {
                                text = Column.GetFormattedText(Value, true);
                            }
                            break;
                    }
                }

                // Filter rows get a second attempt. A null-like Value gives an empty string, so
                // the chain carries on to ButtonText and NullText.
                if (string.IsNullOrEmpty(text) && Row != null && Row.RowType == RowType.FilterRow)
                {
                    if (GridEXHelper.IsNothing(Value))
                        text = string.Empty;
                    else
                        text = Column.GetFormattedText(Value, true);
                }
                if (string.IsNullOrEmpty(text) && Column.ColumnType == ColumnType.Button)
                {
                    text = Column.ButtonText;
                }
                if (string.IsNullOrEmpty(text))
                    text = Column.NullText;
                return text;
            }
            set
            {
                this.ViewState["text"] = value;
            }
        }
        /// <summary>
        /// Returns an empty string rather than null when no tooltip has been stored.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                string tt = (string)this.ViewState["tooltiptext"];
                if (tt != null)
                    return tt;
                return string.Empty;
            }
            set
            {
                // Null and empty input are both stored as null, so the getter reports an empty
                // string for either.
                if(value == null || value.Length == 0)
                    this.ViewState["tooltiptext"] = null;
                else
                    this.ViewState["tooltiptext"] = value;
            }
        }
        public object Value
        {
            get
            {
                // Reads from one of three sources. A selector column on a record row reports the
                // row's IsChecked flag. A modified cell, or any UnboundFetch column, reports
                // _newValue. Everything else reads the row's raw data for the column.
                if (_column.ActAsSelector && _row.RowType == RowType.Record)
                    return _row.IsChecked;
                else if (_isvaluemodified || _column.BoundMode == ColumnBoundMode.UnboundFetch)
                    return _newValue;
                else
                    return Row.GetRawData(_column);
            }
            set
            {
                // For a bound column on an existing row that is the grid's current row (the row
                // GetRow returns), the write goes through GridEX.SetValue. The cell's own fields
                // are left alone, so later reads still come from row data.
                if (_column.BoundMode == ColumnBoundMode.Bound
                         && !_row.IsNewRow
                         && _row.GridEX != null
                         && _row.GridEX.GetRow() == _row)
                {
                    _row.GridEX.SetValue(_column, value);
                    return;
                }

                // On a new row backed by a DataRow, the value is written into the DataRow first
                // and then read back, so _newValue holds the stored form. A null-like value for a
                // MultipleValues column becomes an empty object array before it is written.
                if (_row.IsNewRow && _column.BoundMode != ColumnBoundMode.UnboundFetch
                         && _row.DataRow != null)
                {
                    _oldValue = Value;
                    if (_column.MultipleValues && GridEXHelper.IsNothing(value))
                        value = new object[0];
                    _column.SetValue(_row.DataRow, value);
                    value = _row.GetRawData(_column);
                }
                // Every path that reaches here makes the Value getter return this value from now
                // on.
                this._newValue = value;
                _isvaluemodified = true;
            }
        }

        public GridEXRow Row
        {
            get
            {
                return this._row;
            }
        }

        #endregion

        #region Property Accessors     

        internal void SetColumnIndex(int ColumnIndex)
        {
            _ColIndex = ColumnIndex;
        }

        internal int GetColumnIndex()
        {
            return _ColIndex;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Each of these helpers walks through Row, so none of them works on a cell with no row,
        /// such as one that has been disposed.
        /// </summary>
        private GridEX TheGridEX
        {
            get { return Row.GridEX; }
        }

        private GridEXTable Table
        {
            get
            {
                return Row.Table;
            }
        }

        private GridEXTableControl TableStyles
        {
            get
            {
                return Table.TableStyles;
            }
        }

        /// <summary>
        /// The cell's private state bag, created on first use. Its contents are saved in the first
        /// slot of SaveViewState's Triplet.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (this._attributes == null)
                {
                    this._attributes = new StateBag(false);
                    if (this._isEvaluated)
                        ((System.Web.UI.IStateManager)_attributes).TrackViewState();
                }
                return this._attributes;
            }
        }

        /// <summary>
        /// A non-empty "link" override is returned after URL resolution. Otherwise, with both
        /// LinkDataMember and LinkFormatString set, the member's value goes through the format
        /// string. For example, member value 5 and format "item_{0}" give "item_5", which is then
        /// resolved. With only LinkDataMember set, the row property's ToString is returned
        /// unresolved. With neither, Column.Link is returned.
        /// </summary>
        public string Link
        {
            get
            {
                if (!string.IsNullOrEmpty((string)this.ViewState["link"]))
                {
                    string w = (string)this.ViewState["link"];
                    try
                    {
                        w = TheGridEX.ResolveClientUrl(w);
                    }
                    catch { }
                    return w;
                }

                string ldm = Column.LinkDataMember;
                string lfs = Column.LinkFormatString;
                string retVal = string.Empty;
                if (ldm.Length > 0 && lfs.Length > 0)
                {
                    // The row property is tried first. If it yields nothing, a column whose key
                    // equals the member name is tried instead.
                    object val = Row.GetDataRowProp(ldm);
                    if (GridEXHelper.IsNothing(val))
                    {
                        GridEXColumn col = Column.Table.Columns.TryFindByKey(ldm);
                        if (col != null)
                            val = Row.GetRawData(col);
                    }

                    if (!GridEXHelper.IsNothing(val))
                    {
                        retVal = string.Format(lfs, val);
                        // A failure in ResolveClientUrl is swallowed, and the formatted string is
                        // kept as it is.
                        try
                        {
                            retVal = TheGridEX.ResolveClientUrl(retVal);
                        }
                        catch { }
                    }
                    else
                    {
                        retVal = string.Empty;
                    }
                }
                else if (ldm.Length > 0)
                {
                    object val = Row.GetDataRowProp(ldm);
                    if (GridEXHelper.IsNothing(val))
                    {
                        retVal = string.Empty;
                    }
                    else
                        retVal = val.ToString();
                }
                else
                    retVal = Column.Link;
                return retVal;
            }
            set
            {
                this.ViewState["link"] = value;
            }
        }

        /// <summary>
        /// Reading FormatStyle creates an empty style if none exists yet, before Z is called on it.
        /// </summary>
        private bool isteststyleEmpty()
        {
            return this.FormatStyle.Z();
        }
        private bool isFormatStyleEmpty()
        {
            if (FormatStyle.IsEmpty)
                return true;
            return false;
        }

        #endregion

        #region DesignTime

        /// <summary>
        /// Sets border and padding attributes on theStyle from the table's style collection.
        /// Exactly one branch applies: rows followed by a visible or expanded preview row, then
        /// columns in a column set, then all other columns. Each attribute is written only when its
        /// style collection entry is non-null.
        /// </summary>
        internal static void AddDesignViewStyleAttributes(GridEXCell c, GridEXFormatStyle theStyle)
        {
            GridEXColumn Column = c.Column;
            GridEXTable Table = c.Table;
            GridEXTableControl stylecoll = Table.TableStyles;

            GridEXRow row = c.Row;
            GridEX gridEX = Table.GridEX;
            // The first branch takes rows followed by a visible preview row. With
            // ExpandablePreviewRows, a row whose preview is expanded also counts.
            if (Table.PreviewRow && (row.PreviewRowVisible || ( Table.ExpandablePreviewRows && row.PreviewExpanded )))
            {
                // Stop Rendering bottom borders on normal rows that reside right before the PreviewRows
                if (Table.GridLines != GridLines.Horizontal)
                {
                    theStyle.SetStyleAttribute("border-bottom-style", null);
                    theStyle.BorderBottomWidth = Unit.Empty;
                }
                    
                switch (Table.GridLines)
                {
                    case GridLines.Vertical:
                    case GridLines.Both:
                        if (stylecoll.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                        {
                            theStyle.SetStyleAttribute("border-width", stylecoll.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                        }
                        break;
                    default:
                        break;
                }
            }
            else if (Column.ColumnSet != null)
            {

                if (Table.GridLines == GridLines.Outline)
                {
                    // For Outline grid lines, the column-set divider goes only on columns whose
                    // rows reach the last column-set row. For example, ColumnSetRow 1 plus RowSpan
                    // 1 must equal ColumnSetRowCount 2.
                    if (stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && row.IsWritingHeaders() == false && Column.ColumnSetRow + Column.RowSpan == Table.ColumnSetRowCount)
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                    }

                    // The extra border entry goes only on the last column of the last column set.
                    // The check is ColumnSetColumn plus ColSpan against the set's ColumnCount.
                    if (Column.ColumnSet.Position == Table.ColumnSets.Count - 1 && Column.ColumnSetColumn + Column.ColSpan == Column.ColumnSet.ColumnCount && stylecoll.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                    {
                        theStyle.SetStyleAttribute("border-width", stylecoll.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                    }
                }
                if (Table.GridLines == GridLines.Both)
                {
                    if (stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && !row.IsWritingHeaders())
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                    }
                }
                if (Table.GridLines == GridLines.Vertical || Table.GridLines == GridLines.Both)
                {
                    if (stylecoll.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                    {
                        theStyle.SetStyleAttribute("border-width", stylecoll.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                    }
                }
                else if (Table.GridLines == GridLines.Horizontal)
                {
                    if (stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && !row.IsWritingHeaders() && Column.ColumnSetRow + Column.RowSpan == Table.ColumnSetRowCount)
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                    }
                }
            }
            else
            {
                if (stylecoll.StyleCollObject[GridEXObjects.BorderColor] != null)
                {
                    theStyle.SetStyleAttribute("border-color", stylecoll.StyleCollObject[GridEXObjects.BorderColor].ToString());
                }
                if (stylecoll.StyleCollObject[GridEXObjects.ColumnDividerLineColor] != null)
                {
                    theStyle.SetStyleAttribute("border-style", stylecoll.StyleCollObject[GridEXObjects.ColumnDividerLineColor].ToString());
                }
                if (stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle] != null && !row.IsWritingHeaders())
                {
                    theStyle.SetStyleAttribute("border-bottom-style", stylecoll.StyleCollObject[GridEXObjects.ColumnSetRowDividerStyle].ToString());
                }
                if (stylecoll.StyleCollObject[GridEXObjects.DividerLineColor] != null)
                {
                    theStyle.SetStyleAttribute("border-width", stylecoll.StyleCollObject[GridEXObjects.DividerLineColor].ToString());
                }
            }

            // When the table resolves row headers to True, Template columns get padding "2px 3px
            // 2px 3px" and all other column types get "3px 0px 3px 0px", whatever the grid lines
            // are.
            if (Table.ResolveRowHeaders() == InheritableBoolean.True)
            {
                switch (Table.GridLines)
                {
                    case GridLines.Vertical:
                    case GridLines.Both:
                        if (c.Column.ColumnType == ColumnType.Template)
                            theStyle.SetStyleAttribute("padding", "2px 3px 2px 3px");
                        else
                            theStyle.SetStyleAttribute("padding", "3px 0px 3px 0px");
                        break;
                    default:
                        if (c.Column.ColumnType == ColumnType.Template)
                            theStyle.SetStyleAttribute("padding", "2px 3px 2px 3px");
                        else
                            theStyle.SetStyleAttribute("padding", "3px 0px 3px 0px");
                        break;
                }
            }
        }
        /// <summary>
        /// Writes border attributes from the style's own border strings according to its
        /// Appearance. Any other appearance falls back to AddDesignViewStyleAttributes. The style
        /// is then marked IsDynamic, so ApplyDesignStyleSheet and RegisterStyleSheetDefinition skip
        /// this step for it next time.
        /// </summary>
        private void AddCustomAppearanceAttribute(GridEXFormatStyle theStyle)
        {
            switch (theStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.Raised:
                    theStyle.SetStyleAttribute("border-color", theStyle.BorderColors);
                    theStyle.SetStyleAttribute("border-style", theStyle.BorderStyles);
                    theStyle.SetStyleAttribute("border-width", theStyle.BorderWidths);
                    // The bottom-border style is left out while the row is writing headers.
                    if (!Row.IsWritingHeaders())
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", theStyle.BorderBottoms);
                    }
                    theStyle.SetStyleAttribute("padding", "2px 3px");
                    break;
                case Appearance.SunkenLight:
                    theStyle.SetStyleAttribute("border-style", theStyle.BorderStyles);
                    theStyle.SetStyleAttribute("border-width", theStyle.BorderWidths);
                    if (!Row.IsWritingHeaders())
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", theStyle.BorderBottoms);
                    }
                    theStyle.SetStyleAttribute("padding", "2px 3px 2px 5px");
                    break;
                case Appearance.RaisedLight:
                    theStyle.SetStyleAttribute("border-color", theStyle.BorderColors);
                    theStyle.SetStyleAttribute("border-style", theStyle.BorderStyles);
                    theStyle.SetStyleAttribute("border-width", theStyle.BorderWidths);
                    if (!Row.IsWritingHeaders())
                    {
                        theStyle.SetStyleAttribute("border-bottom-style", theStyle.BorderBottoms);
                    }
                    theStyle.SetStyleAttribute("padding", "2px 3px 2px 5px");
                    break;
                default:
                    AddDesignViewStyleAttributes(this, theStyle);
                    break;
            }
            theStyle.IsDynamic = true;
        }

        /// <summary>
        /// Appends a width declaration only when GetColumnWidth is not empty. Under the standard
        /// appearance the width becomes one pixel less than the integer ConvertToType gives; for
        /// example, 100 is written as width:99px.
        /// </summary>
        internal void OuputClassStyle(StringBuilder sb)
        {
            System.Web.UI.WebControls.Unit w = GetColumnWidth();
            if (!w.IsEmpty)
            {
                if (GridEXHelper.IsNotNothing(w) && this.TheGridEX.WantsStandardAppearance())
                    w = System.Web.UI.WebControls.Unit.Pixel(GridEXHelper.ConvertToType<int>(w) - 1);
                sb.AppendFormat(";{0}:{1};", System.Web.UI.HtmlTextWriterStyle.Width, w.ToString());
            }
        }
        /// <summary>
        /// Header-selected rows give the first visible column extra width for the header bar
        /// indent. For example, indent 20 plus column width 80 gives 100px. An indent of -1, or any
        /// other column, returns the column's own Width.
        /// </summary>
        internal Unit GetColumnWidth()
        {
            // Adjust the width a bit to accommodate the borders.
            if (TheGridEX.IsColumnHeaderSelected(this.Row))
            {
                int indent = this.TheGridEX.GetHeaderbarColumnIndent();
                if (indent != -1 && this.TheGridEX.Columns.GetFirstVisibleColumnPosition() == Column.Position)
                {
                    if (!Column.Width.IsEmpty && GridEXHelper.IsNotNothing(Column.Width))
                        indent += (int)Column.Width.Value;
                    return System.Web.UI.WebControls.Unit.Pixel(indent);
                }
                else
                    return Column.Width;
            }
            else
                return Column.Width;
        }

        /// <summary>
        /// Appends a fixed fragment and returns the builder's entire contents, including anything
        /// already in it. RegisterStyleSheetDefinition ignores the return value and reads the
        /// builder itself.
        /// </summary>
        private string OutputScriptTD(StringBuilder sb)
        {
            sb.Append("<td");
            sb.Append(";padding-left:2px;");
            sb.Append("\">");
            return sb.ToString();
        }

        /// <summary>
        /// Builds the style body for the cell's inner element as ';'-separated declarations closed
        /// with "\"&gt;". It covers text overflow, white space, height for selector and checkbox
        /// columns, width, cursor, fixed overflow and positioning, padding by appearance and right
        /// alignment. RegisterStyleSheetDefinition appends the result after the child class name.
        /// </summary>
        internal void OutputIEStyle(StringBuilder sb, GridEXFormatStyle columnStyle)
        {
            sb.Append("<style"); 
            if (this.TheGridEX.IsThemedLayout() || this.TheGridEX.IsXPStyle())
            {
                if (Column.Trimming == Trimming.Ellipsis)
                {
                    sb.Append(";");
                    sb.Append("TEXT-OVERFLOW:ellipsis");
                }
            }

            if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                sb.Append(";WHITE-SPACE:nowrap;");

            // Selector and checkbox columns fill the full cell height unless the column shows its
            // row selector.
            if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
            {
                if (!Column.ShowRowSelector)
                    sb.AppendFormat(";{0}:{1};", System.Web.UI.HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100d).ToString());
            }

            // Themed layouts stretch the element to 100% width. Other layouts write the column
            // width through OuputClassStyle.
            if (this.TheGridEX.IsThemedLayout())
                sb.AppendFormat(";{0}:{1};", System.Web.UI.HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Percentage(100d).ToString());
            else
                this.OuputClassStyle(sb);

            sb.AppendFormat(";{0}:{1};", System.Web.UI.HtmlTextWriterStyle.Cursor, columnStyle.Cursor);

            sb.Append(";OVERFLOW:hidden;POSITION:RELATIVE;");

            {
                if (Column.Trimming == Trimming.Ellipsis && !Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                {
                    sb.Append(";");
                    sb.Append("TEXT-OVERFLOW:ellipsis");                    
                }
                else if (Column.Trimming == Trimming.NoTrimming && 
                    !Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                {
                    sb.Append(";");
                    sb.Append("TEXT-OVERFLOW:clip");
                }
            }

            if (!Column.WordWrap)
                sb.Append("WHITE-SPACE:nowrap;");

            // A Custom appearance writes no borders or padding here. Each other appearance picks
            // borders and padding, with a narrower left padding for selector and checkbox columns.
            if (columnStyle.Appearance != Appearance.Custom)
            {
                switch (columnStyle.Appearance)
                {
                    case Appearance.Raised:
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.BorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.BottomBorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                        if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                            sb.Append(";PADDING:1px 4px 1px 5px;");
                        else
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        break;
                    case Appearance.RaisedLight:
                        if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                            sb.Append(";PADDING:1px 4px 1px 6px;");
                        else
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        break;
                    case Appearance.Sunken:
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.BorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.RightBorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.BottomBorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                        if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                            sb.Append(";PADDING:1px 4px 1px 5px;");
                        else
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        break;
                    case Appearance.SunkenLight:
                        sb.AppendFormat(";{0}:{1};", GridEXObjects.BottomBorderColor, System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                        if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        else
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        break;
                    default:
                        if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        {
                            // Template columns use a tighter padding than other text-like columns
                            // under the default appearance.
                            if (Column.ColumnType == ColumnType.Template)
                            {
                                sb.Append(";PADDING:1px 3px 1px 3px;");
                            }
                            else
                                sb.Append(";PADDING:1px 4px 1px 6px;");
                        }
                        else
                            sb.Append(";PADDING:1px 4px 1px 4px;");
                        break;
                }
            }
            // Right alignment is written only for themed layouts, and the alignment text is
            // compared without regard to case.
            if (this.TheGridEX.IsThemedLayout() && string.Compare(columnStyle.TextAlign, "right", true) == 0)
                sb.Append(";TEXT-ALIGN:right;");

            sb.Append("\">");
        }

        /// <summary>
        /// Compacts the state bag through GridEXHelper, but only when it exists and has at least
        /// one key.
        /// </summary>
        internal void CheckContent()
        {
            if (this._attributes != null && this._attributes.Keys.Count > 0)
            {
                GridEXHelper.CompactStateBag(this._attributes);
            }
        }

        internal void SetText(string newValue)
        {
            this.ViewState["text"] = newValue;
        }

        /// <summary>
        /// Clears every change flag but keeps _newValue. UnboundFetch columns therefore still
        /// report it, while other columns go back to reading row data.
        /// </summary>
        internal void ResetDirty()
        {
            this._isvaluemodified = false;
            this._previousValue = null;
            this._newValueSet = false;
            this._isDirty = false;
        }
        /// <summary>
        /// For selector columns on record rows, only bool values are accepted, and they go to the
        /// row's IsChecked flag. Other values are ignored. For all other cells the new value is
        /// stored, with the old one kept in _oldValue, and modified=true also marks the cell dirty.
        /// </summary>
        internal void SetValue(object newValue, bool modified)
        {
            if (_column.ActAsSelector && _row.RowType == RowType.Record)
            {
                if (newValue is bool)
                {
                    _row.IsChecked = (bool)newValue;
                    DataChanged = true;
                }
                return;
            }

            // The comparison is by reference, so two equal boxed numbers still count as a change.
            // A cell that is not yet modified always accepts the value, even an identical one.
            if (_newValue != newValue || !_isvaluemodified)
            {
                _oldValue = _newValue;
                // Only the first change since ResetDirty records _previousValue. For example,
                // setting "a" and then "b" on a cell whose _newValue was null leaves
                // _previousValue null, _oldValue "a" and _newValue "b".
                if(!_newValueSet)
                {
                    _previousValue = _newValue;
                    _newValueSet = true;
                }
                this._newValue = newValue;
                _isvaluemodified = true;
            }

            if (modified == true)
                DataChanged = true;
        }
       
        internal void ResetStyleClass()
        {
            _styleClass = null;
        }

        /// <summary>
        /// Packs the state bag, the attribute collection and the current Value into a Triplet, or
        /// returns null when all three are null. Value is read through its getter, so a bound cell
        /// saves its row data as well.
        /// </summary>
        internal object SaveViewState()
        {
            object o0 = this._attributes == null?null:((System.Web.UI.IStateManager)this._attributes).SaveViewState();
            object o1 = this._cellAttributes == null?null:((System.Web.UI.IStateManager)this._cellAttributes).SaveViewState();
            object o2 = this.Value;
            Triplet t = new Triplet();
            t.First = o0; 
            t.Second = o1;
            t.Third = o2;
            if(t.First == null && t.Second == null && t.Third == null)
                return null;
            return t;
        }

        /// <summary>
        /// Reverses SaveViewState. The column is looked up again by stored index only when state
        /// bag data was present. The saved value is then applied with modified=false, so the cell
        /// reports that value without becoming dirty.
        /// </summary>
        internal void LoadViewState(object o)
        {
            if (o == null)
                return;
            System.Web.UI.Triplet t = (Triplet) o;
            if (t.First != null)
            {
                ((System.Web.UI.IStateManager)this.ViewState).LoadViewState(t.First);
                this._column = Row.Table.Columns[this.GetColumnIndex()];
            }
            if (t.Second != null)
            {
                ((System.Web.UI.IStateManager)this.Attributes).LoadViewState(t.Second);
            }
            this.SetValue(t.Third, false);
        }

        /// <summary>
        /// Gives null for a missing style, a style that is a registered style class, or an empty
        /// style. Only styles that carry their own settings produce view state.
        /// </summary>
        private object SaveStyleViewState(GridEXFormatStyle style)
        {
            if (style == null)
                return null;
            if (style.isRegisteredStyleClass())
                return null;
            if (style.IsEmpty)
                return null;
            return ((System.Web.UI.IStateManager)style).SaveViewState();
        }

        #endregion

        #region IStyleClassOwner Members

        Janus.Web.GridEX.Internal.InternalStyleBase IStyleClassOwner.StyleClass
        {
            get { return _styleClass; }
        }
        /// <summary>
        /// A cell never supplies its own selected style class.
        /// </summary>
        Janus.Web.GridEX.Internal.InternalStyleBase IStyleClassOwner.SelectedStyleClass
        {
            get { return null; }
        }

        /// <summary>
        /// Inherits the row's Appearance when this class has none, and applies appearance borders
        /// once, since AddCustomAppearanceAttribute marks the style dynamic. It then widens the
        /// first visible column for header-selected rows, as GetColumnWidth does.
        /// </summary>
        void IStyleClassOwner.ApplyDesignStyleSheet()
        {
            if (!_styleClass.StyleAttributes.IsDynamic)
            {
                if (_styleClass.StyleAttributes.Appearance == Appearance.Empty)
                    _styleClass.StyleAttributes.Appearance = ((IStyleClassOwner)Row).StyleClass.StyleAttributes.Appearance;
                this.AddCustomAppearanceAttribute(_styleClass.StyleAttributes);
            }

            if (TheGridEX.IsColumnHeaderSelected(this.Row))
            {
                int indent = this.TheGridEX.GetHeaderbarColumnIndent();
                if (indent != -1 && this.TheGridEX.Columns.GetFirstVisibleColumnPosition() == Column.Position)
                {
                    if (!Column.Width.IsEmpty && GridEXHelper.IsNotNothing(Column.Width))
                        indent += (int)Column.Width.Value;
                    this._styleClass.StyleAttributes.Width = System.Web.UI.WebControls.Unit.Pixel(indent);
                }
            }
        }

        void IStyleClassOwner.AddDesignStyleAttributes(HtmlTextWriter output)
        {
            this._styleClass.StyleAttributes.AddAttributesToRender(output);
        }

        /// <summary>
        /// Writes the inner element's style straight to the HtmlTextWriter. This mirrors
        /// OutputIEStyle, but the padding and border colours follow the cell's own FormatStyle
        /// field, not the class style.
        /// </summary>
        void IStyleClassOwner.AddDesignChildStyleAttributes(HtmlTextWriter output)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");

            if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            }

            if (Column.ActAsSelector || Column.ColumnType == ColumnType.CheckBox)
            {
                if (!Column.ShowRowSelector)
                    output.AddStyleAttribute(HtmlTextWriterStyle.Height, System.Web.UI.WebControls.Unit.Percentage(100d).ToString());
            }


            // Adjust the width a bit to accommodate the borders.
            if (TheGridEX.IsColumnHeaderSelected(this.Row))
            {
                int indent = this.TheGridEX.GetHeaderbarColumnIndent();
                if (indent != -1 && this.TheGridEX.Columns.GetFirstVisibleColumnPosition() == Column.Position)
                {
                    if (!Column.Width.IsEmpty && GridEXHelper.IsNotNothing(Column.Width))
                        indent += (int)Column.Width.Value;
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, System.Web.UI.WebControls.Unit.Pixel(indent).ToString());
                }
                else if (!Column.Width.IsEmpty)
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, Column.Width.ToString());
            }
            else if (!Column.Width.IsEmpty)
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Column.Width.ToString());

            if (Column.Trimming == Trimming.Ellipsis && !Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
            {
                // Ellipsis and clip are written only when neither grid-wide nor column word wrap
                // is wanted.
                if (!TheGridEX.WantsWordWrap() && !this.TheGridEX.WantsColumnWordWrap())
                    output.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "ellipsis");

            }
            else if (Column.Trimming == Trimming.NoTrimming && !Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox
                && !TheGridEX.WantsWordWrap() && !this.TheGridEX.WantsColumnWordWrap())
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.TextOverflow, "clip");
            }

            switch (_formatStyle.Appearance)
            {
                case Appearance.Raised:
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));

                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 5px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.RaisedLight:
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 6px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.Sunken:
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                    output.AddStyleAttribute("border-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.Window));
                    output.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                    output.AddStyleAttribute("border-right-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDarkDark));
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 5px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                case Appearance.SunkenLight:
                    output.AddStyleAttribute("border-bottom-color", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.GrayText));
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
                default:
                    if (!Column.ActAsSelector && Column.ColumnType != ColumnType.CheckBox)
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 6px");
                    else
                        output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "1px 4px 1px 4px");
                    break;
            }
        }

        /// <summary>
        /// True only between BeginFormatCondition and EndFormatCondition. It is reported as
        /// ConditionalFormatting.
        /// </summary>
        private bool _IsProccessing;
        bool IStyleClassOwner.ConditionalFormatting
        {
            get { return _IsProccessing; }
        }

        /// <summary>
        /// Set once RegisterStyleSheetDefinition has written this cell's rules. It is reported as
        /// IsRegistered.
        /// </summary>
        private Boolean _IsCloned;
        bool IStyleClassOwner.IsRegistered
        {
            get { return _IsCloned; }
        }

        /// <summary>
        /// Opens a conditional formatting pass. ApplyFormatCondition calls may follow, and then
        /// EndFormatCondition must run to apply the result and reset the state.
        /// </summary>
        void IStyleClassOwner.BeginFormatCondition()
        {
            _IsProccessing = true;
            _styleclassFormatStyle = null;
        }

        /// <summary>
        /// When conditions produced a style, one of four paths applies depending on the row's and
        /// the cell's register modes. Unless the row is a Row or RowCondition row, a CustomCell
        /// class is looked up or created from the merged style. On a RowCondition row whose cell
        /// class is not CustomCell, the cell class is merged in first. Otherwise a non-CustomCell
        /// class is updated in place. A CustomCell class is looked up or created again.
        /// </summary>
        void IStyleClassOwner.EndFormatCondition()
        {
            if (_styleclassFormatStyle != null)
            {
                Janus.Web.GridEX.Internal.InternalStyleBase row_sc = ((IStyleClassOwner)Row).StyleClass;
                if (row_sc.RegisterMode != StyleType.Row && row_sc.RegisterMode != StyleType.RowCondition)
                {
                    this._styleClass = this.Table.GridEX.ConditionalStyles.CheckContiditionalCellClass(StyleType.CustomCell, _styleclassFormatStyle);
                    if (this._styleClass == null)
                    {
                        // The class name combines the table style index, the row's condition key
                        // for this column and the column's index. For example, index 0, key k and
                        // column 2 give "gridEXConditionalCell_0_k_2".
                        string clsname = string.Format("gridEXConditionalCell_{0}_{1}_{2}", Row.Table.TableStylesIndex.ToString(), Row.conditionColumnKeys[((JanusCollectionElement)Column).Index], ((JanusCollectionElement)Column).Index);
                        this._styleClass = new Internal.InternalStyleBase(this, _styleclassFormatStyle, StyleType.CustomCell, row_sc);
                        this.Table.GridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                        this._styleClass.ClassName = clsname;
                        if (this.TheGridEX.WantsStandardAppearance())
                            this._styleClass.SetRegisterClassName(string.Format("gridEXCommonCell_{0}", this._styleClass.ClassName));
                        this._styleClass.ChildClassName = string.Format("gridEXCommonRow_{0}", this._styleClass.ClassName);
                    }
                }
                else if (row_sc.RegisterMode == StyleType.RowCondition && _styleClass.RegisterMode != StyleType.CustomCell)
                {
                    GridEXFormatStyle tmpfs = new GridEXFormatStyle(_styleClass.StyleAttributes);
                    tmpfs.MergeWith(_styleclassFormatStyle);
                    this._styleClass = this.Table.GridEX.ConditionalStyles.CheckContiditionalCellClass(StyleType.CustomCell, tmpfs);
                    if (this._styleClass == null)
                    {
                        string clsname = string.Format("gridEXConditionalCell_{0}_{1}_{2}", Row.Table.TableStylesIndex.ToString(), Row.conditionColumnKeys[((JanusCollectionElement)Column).Index], ((JanusCollectionElement)Column).Index);
                        this._styleClass = new Internal.InternalStyleBase(this, tmpfs, StyleType.CustomCell, row_sc);
                        this.Table.GridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                        this._styleClass.ClassName = clsname;
                        if (this.TheGridEX.WantsStandardAppearance())
                            this._styleClass.SetRegisterClassName(string.Format("gridEXCommonCell_{0}", this._styleClass.ClassName));
                        this._styleClass.ChildClassName = string.Format("gridEXCommonRow_{0}", this._styleClass.ClassName);
                    }
                }
                else if (_styleClass.RegisterMode != StyleType.CustomCell)
                    _styleClass.StyleAttributes.MergeWith(_styleclassFormatStyle);
                else
                {
                    this._styleClass = this.Table.GridEX.ConditionalStyles.CheckContiditionalCellClass(StyleType.CustomCell, _styleclassFormatStyle);
                    if (this._styleClass == null)
                    {
                        string clsname = string.Format("gridEXConditionalCell_{0}_{1}_{2}", Row.Table.TableStylesIndex.ToString(), Row.conditionColumnKeys[((JanusCollectionElement)Column).Index], ((JanusCollectionElement)Column).Index);
                        this._styleClass = new Internal.InternalStyleBase(this, _styleclassFormatStyle, StyleType.CustomCell, row_sc);
                        this._styleClass.ClassName = clsname;
                        this.Table.GridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                        if (this.TheGridEX.WantsStandardAppearance())
                            this._styleClass.SetRegisterClassName(string.Format("gridEXCommonCell_{0}", this._styleClass.ClassName));
                        this._styleClass.ChildClassName = string.Format("gridEXCommonRow_{0}", this._styleClass.ClassName);
                    }
                }
            }
            _IsProccessing = false;
            _styleclassFormatStyle = null;
        }

        /// <summary>
        /// Has no effect for an empty style or when merging is not allowed. The first call seeds
        /// the scratch style from the current class attributes. A ColumnCellStyle seed drops its
        /// width, and an explicit width in a condition always wins.
        /// </summary>
        void IStyleClassOwner.ApplyFormatCondition(GridEXFormatStyle style, bool allowMerge)
        {
            if (!style.IsEmpty)
            {
                if (allowMerge)
                {
                    if (_styleclassFormatStyle == null)
                    {
                        _styleclassFormatStyle = new GridEXFormatStyle(_styleClass.StyleAttributes);
                        if (_styleClass is Janus.Web.GridEX.Internal.ColumnCellStyle)
                            _styleclassFormatStyle.Width = Unit.Empty;
                    }
                    _styleclassFormatStyle.MergeWith(style);
                    if (!style.Width.IsEmpty)
                    {
                        _styleclassFormatStyle.Width = style.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only for Link columns, and only when the row's class sets a ForeColor and the
        /// cell's class is not CustomCell. It then looks up or registers a SelectedLinkCell class
        /// with the row's ForeColor, reusing the cell's class names. The cell's own _styleClass is
        /// left unchanged.
        /// </summary>
        void IStyleClassOwner.RegenerateStyleClass()
        {   
            Janus.Web.GridEX.Internal.InternalStyleBase row_sc = ((IStyleClassOwner)Row).StyleClass;
            if (!row_sc.StyleAttributes.ForeColor.IsEmpty)
            {
                switch (this.Column.ColumnType)
                {
                    case Janus.Web.GridEX.ColumnType.Image:
                    case Janus.Web.GridEX.ColumnType.ImageAndText:
                    case Janus.Web.GridEX.ColumnType.CheckBox:
                    case Janus.Web.GridEX.ColumnType.Template:
                        break;
                    case Janus.Web.GridEX.ColumnType.Link:
                        if (_styleClass.RegisterMode != StyleType.CustomCell)
                        {
                            GridEXFormatStyle fs = new GridEXFormatStyle(_styleClass.StyleAttributes);
                            fs.ForeColor = row_sc.StyleAttributes.ForeColor;
                            Janus.Web.GridEX.Internal.InternalStyleBase newSc = Table.GridEX.ConditionalStyles.GetStyleClass(StyleType.SelectedLinkCell, fs, row_sc);
                            if (newSc == null)
                            {
                                newSc = new Internal.InternalStyleBase(this, fs, StyleType.SelectedLinkCell, row_sc);
                                newSc.ClassName = _styleClass.ClassName;
                                newSc.ChildClassName = _styleClass.ChildClassName;
                                Table.GridEX.ConditionalStyles.AddStyleClass(newSc);
                            }                           
                        }                        
                        break;
                }
            }            
        }

        /// <summary>
        /// Appends the rules used when the row is selected. Each is scoped as the row's selected
        /// register mode followed by this cell's class name, with _Image and _Link variants for
        /// those column types. A rule is skipped when either style is a registered style class. The
        /// one exception is a RowCell link, which only needs the selected style to be unregistered.
        /// </summary>
        void IStyleClassOwner.RegisterSelectedStyleSheetDefinition(StringBuilder styledefinition)
        {
            try
            {
                Janus.Web.GridEX.Internal.InternalStyleBase sc = ((IStyleClassOwner)Row).SelectedStyleClass;
                Janus.Web.GridEX.Internal.ColumnCellStyle.OutputDefinitionForGridRow(sc.RegisterMode, sc.StyleAttributes, this._styleClass.ClassName, this, styledefinition);
                GridEXFormatStyle ccfs = new GridEXFormatStyle(_styleClass.StyleAttributes);                
                if (!(ccfs.isRegisteredStyleClass() || sc.StyleAttributes.isRegisteredStyleClass()))
                {
                    styledefinition.AppendFormat("\r.{0} .{1}{2}", sc.RegisterMode, this._styleClass.ClassName, sc.StyleAttributes.ToSelectedStyleString());
                }

                if (Column.ColumnType == ColumnType.ImageAndText)
                {
                    ccfs = new GridEXFormatStyle(Column.ImageStyle);
                    ccfs.MergeWith(this.ImageStyle);
                    if (!(ccfs.isRegisteredStyleClass() || sc.StyleAttributes.isRegisteredStyleClass()))
                    {
                        styledefinition.AppendFormat("\r.{0} .{1}_Image{2}", sc.RegisterMode, this._styleClass.ClassName, sc.StyleAttributes.ToSelectedStyleString());
                    }
                }
                if (Column.ColumnType == ColumnType.Link)
                {
                    ccfs = new GridEXFormatStyle(Column.CellStyle);
                    ccfs.MergeWith(_styleClass.StyleAttributes);
                    if (!(ccfs.isRegisteredStyleClass() || sc.StyleAttributes.isRegisteredStyleClass()) ||
                        (this._styleClass.RegisterMode == StyleType.RowCell && !sc.StyleAttributes.isRegisteredStyleClass()))
                    {
                        // Under the standard appearance, IsDynamic is cleared only while this
                        // rule's text is produced, and set again afterwards.
                        if (this.TheGridEX.WantsStandardAppearance())
                            sc.StyleAttributes.IsDynamic = false;
                        styledefinition.AppendFormat("\r.{0} .{1}_Link{2}", sc.RegisterMode, this._styleClass.ClassName, sc.StyleAttributes.ToSelectedStyleString());
                        if (this.TheGridEX.WantsStandardAppearance())
                            sc.StyleAttributes.IsDynamic = true;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Appends this cell's CSS. For non-custom classes, the cell rule is keyed
        /// "gridEXCommonCell_" plus the class name, after appearance and width adjustments. Then
        /// come the child element rule from OutputIEStyle and extra _Image, _Link and _Button rules
        /// for those column types. When the class is custom, Registerprop stays empty, so those
        /// extra rules are written with no prefix.
        /// </summary>
        void IStyleClassOwner.RegisterStyleSheetDefinition(StringBuilder styledefinition)
		{
            string Registerprop = string.Empty;
            if (!this._styleClass.IsCustomClass)
            {
                Registerprop = string.Format("gridEXCommonCell_{0}", this._styleClass.ClassName);
                // Act as SameAsRow mode
                if (!this._styleClass.StyleAttributes.IsDynamic)
                {
                    if (this._styleClass.StyleAttributes.Appearance == Appearance.Empty)
                        this._styleClass.StyleAttributes.Appearance = ((IStyleClassOwner)Row).StyleClass.StyleAttributes.Appearance;
                    this.AddCustomAppearanceAttribute(this._styleClass.StyleAttributes);
                }

                // Adjust the width a bit to accommodate the borders.
                if (TheGridEX.IsColumnHeaderSelected(this.Row))
                {
                    int indent = this.TheGridEX.GetHeaderbarColumnIndent();
                    if (indent != -1 && this.TheGridEX.Columns.GetFirstVisibleColumnPosition() == Column.Position)
                    {
                        if (!Column.Width.IsEmpty && GridEXHelper.IsNotNothing(Column.Width))
                            indent += (int)Column.Width.Value;
                        this._styleClass.StyleAttributes.Width = System.Web.UI.WebControls.Unit.Pixel(indent);
                    }
                }

                // In a self-referencing hierarchy, the expand column gets hidden overflow when it
                // wraps words.
                if (Column.WordWrap && Column.Table.GridEX.Hierarchical == true)
                {
                    if (Column.Table.HierarchicalMode == HierarchicalMode.SelfReferencing ||
                        Column.Table.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
                    {
                        if (Column.Table.SelfReferencingSettings.ExpandColumn == Column)
                        {
                            this._styleClass.StyleAttributes.Overflow = "hidden";
                        }
                    }
                }
                styledefinition.AppendFormat("\r{0} {1}", Registerprop, this._styleClass.StyleAttributes.ToStyleString());
            }

            // Only when column word wrap is wanted does the container class get the fragment from
            // OutputScriptTD.
            if (this.TheGridEX.WantsColumnWordWrap())
            {
                StringBuilder sb = new StringBuilder();
                this.OutputScriptTD(sb);
                styledefinition.AppendFormat("\r.{0} {1}", this._styleClass.ContainerClassName, sb.ToString());
            }

            StringBuilder firstlinestyle = new StringBuilder();
            this.OutputIEStyle(firstlinestyle, this._styleClass.StyleAttributes);
            styledefinition.AppendFormat("\r.{0} {1}", this._styleClass.ChildClassName, firstlinestyle.ToString());

            // Image rules merge the column's ImageStyle with the cell's ImageStyle. Link columns
            // get one only when Image resolves to a non-empty string.
            if ((Column.ColumnType == ColumnType.Image || Column.ColumnType == ColumnType.ImageAndText ||
                    (Column.ColumnType == ColumnType.Link && this.Image.Length > 0)))
            {
                GridEXFormatStyle ccfs = new GridEXFormatStyle(Column.ImageStyle);
                ccfs.MergeWith(this.ImageStyle);

                styledefinition.AppendFormat("\r{0}_Image {1}", Registerprop, ccfs.ToStyleString());

            }

            if (Column.ColumnType == ColumnType.Link)
            {
                GridEXFormatStyle ccfs = new GridEXFormatStyle(Column.CellStyle);
                ccfs.MergeWith(this._styleClass.StyleAttributes);
                styledefinition.AppendFormat("\r{0}_Link {1}", Registerprop, ccfs.ToStyleString());
            }

            if (Column.ColumnType == ColumnType.Button)
            {
                GridEXFormatStyle ccfs = new GridEXFormatStyle(Column.CellStyle);
                ccfs.MergeWith(this._styleClass.StyleAttributes);
                styledefinition.AppendFormat("\r{0}_Button {1}", Registerprop, ccfs.ToStyleString());
            }
            _IsCloned = true;
        }

        void IStyleClassOwner.SetSelectedStyleClass(Janus.Web.GridEX.Internal.InternalStyleBase styleclass)
        {

        }

        void IStyleClassOwner.SetStyleClass(Janus.Web.GridEX.Internal.InternalStyleBase styleclass)
        {

        }

        /// <summary>
        /// Chooses the cell's style class. If FormatStyle.Z() is true, a CustomCell class is looked
        /// up or created from FormatStyle. Otherwise a non-empty FormatStyle merged over the
        /// column's CellStyle gives a per-cell class. If neither applies, record, new, total and
        /// filter rows share a per-column class from the table's primary cache, and group footers
        /// use the secondary cache. For other row types _styleClass stays as it was.
        /// </summary>
        void IStyleClassOwner.SetStyleClass()
        {
            try
            {
                if (isteststyleEmpty())
                {
                    // Register new FormatStyle
                    _styleClass = TheGridEX.ConditionalStyles.GetStyleClass(StyleType.CustomCell, this.FormatStyle);
                    if (_styleClass == null)
                    {
                        this._styleClass = new Janus.Web.GridEX.Internal.InternalStyleBase(this, FormatStyle, StyleType.CustomCell, ((IStyleClassOwner)Row).StyleClass);
                        this._styleClass.ClassName = this._styleClass.StyleAttributes.CssClass;
                        this._styleClass.ChildClassName = string.Format("gridEXCommonRow_{0}_0", this._styleClass.ClassName);
                        TheGridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                    }
                }
                else if (!isFormatStyleEmpty())
                {
                    // Clone a new formatstyle from column.CellStyle
                    GridEXFormatStyle newFsFromCC = new GridEXFormatStyle(Column.CellStyle);
                    // The merged style has its width cleared, so cells that differ only in width
                    // can share one registered class.
                    newFsFromCC.MergeWith(FormatStyle);
                    if (!newFsFromCC.Width.IsEmpty)
                        newFsFromCC.Width = Unit.Empty;
                    _styleClass = TheGridEX.ConditionalStyles.CheckContiditionalCellClass(StyleType.CustomCell, newFsFromCC);
                    if (_styleClass == null)
                    {
                        int RegCounter = TheGridEX.ConditionalStyles.GetStyleTableCounter();
                        _styleClass = new Janus.Web.GridEX.Internal.InternalStyleBase(this, newFsFromCC, StyleType.CustomCell, ((IStyleClassOwner)Row).StyleClass);
                        // The names come from the registration counter and the column's edit
                        // control ID. For example, counter 3 and ID c1 give "gridEXCellStyle3_c1"
                        // and child "gridEXCellStyle3_c1_0". These are escaped for the client
                        // unless the standard appearance is used.
                        _styleClass.ClassName = string.Format("gridEXCellStyle{0}_{1}", RegCounter.ToString(), Column.EditControlID);
                        if (!TheGridEX.WantsStandardAppearance())
                            _styleClass.ClassName = GridEXHelper.EscapeClientName(_styleClass.ClassName);
                        if (this.TheGridEX.WantsStandardAppearance())
                            this._styleClass.SetRegisterClassName(string.Format("gridEXCommonCell_{0}", this._styleClass.ClassName));
                        _styleClass.ChildClassName = string.Format("gridEXCellStyle{0}_{1}_0", RegCounter.ToString(), Column.EditControlID);
                        if (!TheGridEX.WantsStandardAppearance())
                            _styleClass.ChildClassName = GridEXHelper.EscapeClientName(_styleClass.ChildClassName);
                        TheGridEX.ConditionalStyles.AddStyleClass(_styleClass);
                    }
                }
                else if (Row.RowType == RowType.Record || Row.RowType == RowType.NewRecord || Row.RowType == RowType.TotalRow || Row.RowType == RowType.FilterRow)
                {
                    // Each cache entry pairs a column with its shared style class. The first cell
                    // to arrive creates the ColumnCellStyle and stores it in Second. Later cells
                    // reuse it and register it again if ConditionalStyles no longer holds it. A
                    // missing entry leaves _styleClass unchanged.
                    Pair pr = (Pair)this.Table.HI().primaryCache[((JanusCollectionElement)_column).Index];
                    if (pr != null)
                    {
                        if (pr.Second == null)
                        {
                            this._styleClass = new Janus.Web.GridEX.Internal.ColumnCellStyle(this, ((GridEXColumn)pr.First).CellStyle);
                            TheGridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                            pr.Second = this._styleClass;
                        }
                        else
                        {
                            this._styleClass = (Janus.Web.GridEX.Internal.ColumnCellStyle)pr.Second;
                            if (TheGridEX.ConditionalStyles.FindStyleClass(_styleClass) == null)
                                TheGridEX.ConditionalStyles.AddStyleClass(_styleClass);
                        }
                    }
                }
                else if (Row.RowType == RowType.GroupFooter)
                {
                    // Group footer cells share a GroupFooterCellStyle per column in the same way.
                    // A reused class is not checked against ConditionalStyles again.
                    Pair pr = (Pair)this.Table.HI().secondaryCache[((JanusCollectionElement)_column).Index];
                    if (pr != null)
                    {
                        if (pr.Second == null)
                        {
                            this._styleClass = new Janus.Web.GridEX.Internal.GroupFooterCellStyle(this, ((GridEXColumn)pr.First).CellStyle);
                            TheGridEX.ConditionalStyles.AddStyleClass(this._styleClass);
                            pr.Second = this._styleClass;
                        }
                        else
                        {
                            this._styleClass = (Janus.Web.GridEX.Internal.GroupFooterCellStyle)pr.Second;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }            
        }
        #endregion
    }
    #endregion
}
