/*
 * Extends the grid with members that read and write cell values of the row held in currentGridEXRow, refetch
 * data while restoring filter row entries, measure and auto-size columns, route wheel and
 * double-click input, and build a filter condition for Find. GetValue and SetValue prefer editContainer over
 * the cell whenever currentGridEXColumn is the requested column, so reads and writes for that column go through editContainer.
 * In CellUpdate mode, SetValue starts a row edit before it assigns, and it raises OnFirstChange
 * only on the first change since DataChanged was last false. AutoSizeColumn gathers rows either by
 * walking the row tree with CollectRows or from the laid-out items in bodyLayoutRows. It then measures each
 * row through a width helper for its row type; each helper merges format styles in layers and
 * releases every layer afterward.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Design;
using System.Security.Permissions;
using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.Common;
using System.Configuration;
using Janus.Windows.Common.Layouts;
using System.Runtime.Versioning;

namespace Janus.Windows.GridEX
{
    public partial class GridEX
        : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner,
        IGridEXHost, IJanusContainer, Janus.Data.ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
    {
        #region  Properties

        #region Internal ImageList Stuff

        /// <summary>
        /// Represents the ImageList used when ImageSource is equal to <b>InternalImageList</b>.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
		[Obsolete("InternalImageList is no longer supported. Use ImageList property instead.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Description("Represents the ImageList used when ImageSource is equal to InternalImageList.")]
        public ImageList InternalImageList
        {
            // Returns the same lazily created list as InternalImages, so this property never
            // returns null.
            get
            {
                return InternalImages;
            }
        }

        /// <summary>
        /// Creates aam on first access and keeps it, so every later read returns the same ImageList
        /// instance.
        /// </summary>
        private ImageList InternalImages
        {
            get
            {
                if (aam == null)
                    aam = new ImageList();

                return aam;
            }
        }

        #endregion

        /// <summary>
        /// Indicates whether cards should be centered in single card view.
        /// </summary>
        [DefaultValue(true)]
        [Category("Card View")]
        [Description("Indicates whether cards should be centered in single card view.")]
        public bool CenterSingleCard
        {
            get
            {
                return this.centerSingleCard;
            }
            set
            {
                // Layout is recalculated only when the value actually changes and vf is
                // SingleCard; in any other view the new value is only stored.
                if (value != this.centerSingleCard)
                {
                    this.centerSingleCard = value;
                    if (this.viewMode == View.SingleCard)
                        this.Relayout();
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Forwards the sender's wheel event to this control's OnMouseWheel, so wheel input
        /// arriving from that sender follows the same rules as wheel input on the grid.
        /// </summary>
        private void EditControl_MouseWheel(object sender, MouseEventArgs e)
        {
            OnMouseWheel(e);
        }

        /// <summary>
        /// Called when the mouse wheel moves.
        /// </summary>
        /// <param name="e">Event argument</param>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // When editContainer exists, an open dropdown swallows the wheel entirely, and editContainer.OnMouseWheel
            // returning true also ends handling; in both cases neither card scrolling nor the base
            // class runs.
            if (editContainer != null)
            {
                if (editContainer.IsDroppedDown())
                    return;
                else if (editContainer.OnMouseWheel(e.Delta))
                    return;
            }
            // In CardView the vertical scroll bar moves exactly one SmallChange per event whatever the
            // size of the delta, through its down (4) and up (0) arrows: a negative delta advances and
            // a positive one goes back, and a zero delta does nothing. For example, Value 40 with
            // SmallChange 10 becomes 50 on a delta of -120 and 30 on +120.
            if (viewMode == View.CardView)
            {
                if (base.IsVerticalScrollBarVisible)
                {
                    if (e.Delta < 0)
                        base.VerticalScrollBar.DoScroll(4);
                    else if (e.Delta > 0)
                        base.VerticalScrollBar.DoScroll(0);
                }

                // The base handler still runs after the card scroll, so base wheel handling
                // applies on top of it.
                base.OnMouseWheel(e);
                return;
            }
            // All views other than CardView leave wheel scrolling entirely to the base class.
            base.OnMouseWheel(e);
        }

        #endregion

        #region FilterRow

        /// <summary>
        /// Provides localization. Not intended to be used externally.
        /// </summary>
        [Category("Localization")]
        [Description("The text displayed in an empty filter row.")]
        [DefaultValue("")]
        [Localizable(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("'FilterRowInfoText' will be removed in future versions. Use GridEX.BuiltInTexts(GridEXBuiltInText.FilterRowInfo) instead.", false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public string FilterRowInfoText
        {
            // Both accessors forward to InternalFilterRowInfoText, so the public name and internal
            // callers share one stored text.
            get { return this.InternalFilterRowInfoText; }
            set { this.InternalFilterRowInfoText = value; }
        }

        internal string InternalFilterRowInfoText
        {
            get
            {
                // The text is kept in the builtInTextList table under the FilterRowInfoText key rather than in
                // a field of its own.
                return this.builtInTextList[GridEXBuiltInText.FilterRowInfoText];
            }
            set
            {
                // Writes only on a change, so assigning the same text leaves builtInTextList untouched.
                if (this.InternalFilterRowInfoText != value)
                    this.builtInTextList[GridEXBuiltInText.FilterRowInfoText] = value;
            }
        }

        #endregion

        #region Value Setter and Getter

        /// <summary>
        /// Returns the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="columnIndex">The index of the column which contains the value</param>
        public object GetValue(int columnIndex)
        {
            // Resolves the index against CurrentTable's columns and defers to the column overload,
            // so all overloads share the same lookup order.
            return GetValue(this.CurrentTable.Columns[columnIndex]);
        }

        /// <summary>
        /// Returns the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="column">The column which contains the value</param>
        public object GetValue(GridEXColumn column)
        {
            // A value in yl for this exact column takes priority over everything else, including
            // editContainer and the cell itself.
            if (yl != null && yl.Column == column)
                return yl.Value;

            // With no row in currentGridEXRow there is no cell to read, and the method returns null.
            if (currentGridEXRow != null)
            {
                // When currentGridEXColumn is the requested column and editContainer exists, editContainer.Value is returned instead of
                // the cell value, provided the effective edit type allows editing.
                if (currentGridEXColumn == column && editContainer != null && column != null)
                {
                    EditType editType = column.EditType;

                    // In the filter row, the column's FilterEditType overrides EditType unless it
                    // is SameAsEditType: NoEdit maps to NoEdit and every other filter edit type
                    // counts as TextBox. For example, a TextBox column whose FilterEditType is
                    // NoEdit skips editContainer and reads the cell when currentGridEXRow is the filter row.
                    if (currentGridEXRow.RowType == RowType.FilterRow && column.FilterEditType != FilterEditType.SameAsEditType)
                    {
                        if (column.FilterEditType == FilterEditType.NoEdit)
                            editType = EditType.NoEdit;
                        else
                            editType = EditType.TextBox;
                    }

                    // Only an editable type reads editContainer; a NoEdit column falls through to the cell
                    // value below.
                    if (editType != EditType.NoEdit)
                    {
                        return editContainer.Value;
                    }
                }

                // Reads the value stored in currentGridEXRow's cell for this column.
                object value = this.currentGridEXRow.Cells[column].Value;
                return value;
            }

            return null;
        }

        /// <summary>
        /// Returns the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="columnKey">The Key of the column which contains the value</param>
        public object GetValue(string columnKey)
        {
            return GetValue(this.CurrentTable.Columns[columnKey]);
        }

        /// <summary>
        /// Sets the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="columnIndex">The index of the column to set</param>
        /// <param name="value">The value to set</param>
        /// <exception cref="InvalidOperationException">There is no current row that can be modified</exception>
        public void SetValue(int columnIndex, object value)
        {
            // Resolves the index against CurrentTable's columns and defers to the column overload.
            SetValue(this.CurrentTable.Columns[columnIndex], value);
        }

        /// <summary>
        /// Sets the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="column">The column to set</param>
        /// <param name="value">The value to set</param>
        /// <exception cref="InvalidOperationException">There is no current row that can be modified</exception>
        public void SetValue(GridEXColumn column, object value)
        {
            // Only Record, NewRecord and FilterRow rows accept values; any other row type in currentGridEXRow,
            // or no row at all, ends in InvalidOperationException.
            if (currentGridEXRow != null && (currentGridEXRow.RowType == RowType.Record ||
                currentGridEXRow.RowType == RowType.NewRecord || currentGridEXRow.RowType == RowType.FilterRow))
            {
                // When currentGridEXColumn is this column, editContainer exists and the column is editable, the value goes
                // into editContainer and editContainer.SetValue(true) is called; the method then returns without
                // touching the cell, DataChanged or OnFirstChange.
                if (currentGridEXColumn == column && editContainer != null && column.EditType != EditType.NoEdit)
                {
                    editContainer.Value = value;
                    if (editContainer != null)
                        editContainer.SetValue(true);
                    return;
                }
                else
                {
                    #region From String Support
					// A string aimed at a non-string column is converted to the column's Type
					// first, while UnboundFetch columns keep the string as is. If the conversion
					// throws, the exception is swallowed and the original string continues down
					// the method.
					if (value is System.String && column.Type != typeof(string) && column.BoundMode != ColumnBoundMode.UnboundFetch)
					{
						try
						{
							value = PropertyValue.ConvertValue((string)value, column.Type);
						}
						catch { }
					}
					#endregion

                    // DataChanged is captured before any write, so the check further down can tell
                    // whether this call made the first change.
                    bool dataChanged = DataChanged;
                    // In CellUpdate mode (updateMode) a row other than the filter row is put into edit
                    // first, calling ensureEdit and then currentGridEXRow.BeginEdit in that order, and only
                    // when currentGridEXRow is not already editing. The cell is then assigned here, ahead of the
                    // SetValue call below.
                    if (updateMode == UpdateMode.CellUpdate && currentGridEXRow.RowType != RowType.FilterRow)
                    {
                        if (!this.currentGridEXRow.IsEditing)
                        {
                            if (this.currentGridEXRow.RowType == RowType.Record || this.currentGridEXRow.RowType == RowType.NewRecord)
                            {
                                this.ensureEdit();
                                this.currentGridEXRow.BeginEdit();
                            }
                        }
						GridEXCell cell = currentGridEXRow.Cells[column];
						// BoundImage columns store raw bytes: null clears the cell, an Image is
						// converted to a byte array, and any other value is stored as given.
						if (cell.Column.ColumnType == ColumnType.BoundImage)
						{
							if (value == null)
							{
								cell.Value = null;
							}
							else if (value is Image)
							{
								// The mask colour is removed, the image is saved as BMP into a
								// memory stream, and the stream is copied into a buffer sized to
								// its length; Position is reset to 0 first so that Read starts at
								// the beginning.
								MemoryStream memoryStream = new MemoryStream();
								Image image = (Image)value;
								#region Removing of masked color
								image = Janus.Windows.GridEX.Internal.JNSCK.MakeTransparent(new Bitmap(image), cell.Column.BoundImageMaskColor);
								#endregion
								image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
								// The image returned by RemoveTransparentColor is disposed once
								// saved, so the reference held in image must not be used after
								// this point.
								image.Dispose();
								memoryStream.Flush();
								memoryStream.Position = 0;
								byte[] buffer = new byte[memoryStream.Length];
								memoryStream.Read(buffer, 0, (int)memoryStream.Length);
								memoryStream.Close();
								cell.Value = buffer;
							}
							else
							{
								cell.Value = value;
							}
						}
						else
						{
							cell.Value = value;
						}
                    }

                    // Runs in every update mode, and in CellUpdate mode it runs after the
                    // assignment above.
                    currentGridEXRow.Cells[column].SetValue(value, true);

                    // Follow-up runs only on the first change since DataChanged was last false. A
                    // NewRecord row placed at the bottom gets an extra new row through
                    // AddExtraNewRow, and OnFirstChange fires for any row except the filter row.
                    if (!dataChanged)
                    {
                        if (this.currentGridEXRow.RowType == RowType.NewRecord && currentGridEXRow.Table.GetDefaultOrGridEXNewRowPosition() == NewRowPosition.BottomRow)
                        {
                            // The cast requires a NewRecord row's Janus row to be a
                            // JanusNewDataRow.
                            JanusNewDataRow janusNewDataRow = (JanusNewDataRow)this.currentGridEXRow.GetJanusRow();
                            janusNewDataRow.AddExtraNewRow();
                        }
                        if (this.currentGridEXRow.RowType != RowType.FilterRow)
                            this.OnFirstChange(new RowActionEventArgs(this.currentGridEXRow));
                    }
                    // When editContainer is showing a NoEdit column, it is refreshed with the cell's Text so
                    // that it mirrors the value just written.
                    if (currentGridEXColumn == column && editContainer != null && currentGridEXColumn.EditType == Janus.Windows.GridEX.EditType.NoEdit)
                    {
                        editContainer.Value = currentGridEXRow.Cells[column].Text;
                    }
                    // Repaints the whole control so the new value is shown.
                    Invalidate();
                }
            }
            else
                throw new InvalidOperationException(Res.GetString("NoCurrentRowToSetValueTo"));
        }

        /// <summary>
        /// Sets the value of the cell at the specified column in the current row
        /// </summary>
        /// <param name="columnKey">The Key of the column to set</param>
        /// <param name="value">The value to set</param>
        /// <exception cref="InvalidOperationException">There is no current row that can be modified</exception>
        public void SetValue(string columnKey, object value)
        {
            // Resolves the key against CurrentTable's columns and defers to the column overload.
            SetValue(this.CurrentTable.Columns[columnKey], value);
        }

        #endregion

        /// <summary>
        /// Refreshes the control 
        /// </summary>
        public override void Refresh()
        {
            // Reformats CurrentRow when there is one, then rebuilds the display with its filter row
            // (m), forcing the current row to be fetched again only when DataChanged is false.
            if (CurrentRow != null)
                this.PrepareRow(CurrentRow, true);
            this.m(!DataChanged);
        }

        /// <summary>
        /// Fetches the Data again
        /// </summary>
        public void Refetch()
        {
            // DataChanged is cleared before reloading, so the next SetValue after a refetch counts
            // as a first change again and raises OnFirstChange.
            this.DataChanged = false;

            // Filter entries are captured only when filterRow exists, filtering is not None and RootTable
            // has columns. The array is indexed by RootTable column position and filled from filterRow's
            // cells at the same positions.
            object[] filterValues = null;
            if (filterRow != null && this.FilterMode != Janus.Windows.GridEX.FilterMode.None && RootTable != null
                && RootTable.Columns.Count > 0)
            {
                filterValues = new object[RootTable.Columns.Count];
                for (int i = 0; i < RootTable.Columns.Count; i++)
                    filterValues[i] = filterRow.Cells[i].Value;
            }

            // dataSourceManager is refreshed and the view rebuilt before any filter value is restored; afterwards
            // filterRow is reassigned from GetFilterRow rather than reused.
            this.dataSourceManager.Refresh(true);
            this.m(true);

            try
            {
                // Saved values are written back only in Automatic filter mode (filterModeValue), each through
                // SetValue(value, true) at its original index. Any exception stops the loop and is
                // swallowed, which leaves the later entries unset. For example, with three columns
                // and saved entries {null, "A", null}, cells 0, 1 and 2 receive null, "A" and null
                // in that order.
                if (filterValues != null && filterModeValue == Janus.Windows.GridEX.FilterMode.Automatic)
                {
                    filterRow = GetFilterRow();
                    for (int i = 0; i < filterValues.Length; i++)
                    {
                        GridEXCell cell = filterRow.Cells[i];

                        cell.SetValue(filterValues[i], true);
                    }
                }
            }
            catch
            { }
        }

        #region Header and OwnerDraw support

        /// <summary>
        /// Indicates whether table headers should be displayed.
        /// </summary>
        [System.ComponentModel.DefaultValue(InheritableBoolean.False)]
        [Category("Table View")]
        [Description("Indicates whether table headers should be displayed.")]
        public InheritableBoolean TableHeaders
        {
            get
            {
                return this.tableHeaders;
            }
            set
            {
                // Values outside InheritableBoolean are rejected with InvalidEnumArgumentException
                // before any comparison; only a real change triggers the relayout Relayout().
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                    throw new System.ComponentModel.InvalidEnumArgumentException();

                if (this.tableHeaders != value)
                {
                    this.tableHeaders = value;
                    this.Relayout();
                }
            }
        }

        /// <summary>
        /// Indicates whether headers in table view are visible.
        /// </summary>
        internal bool TableHeadersVisible
        {
            get
            {
                // Only an explicit True counts as visible; any other value, False included,
                // reports the headers as hidden.
                return this.tableHeaders == InheritableBoolean.True;
            }
        }

        /// <summary>
        /// Indicates which areas of the control should be drawn by the developer.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(GridEXOwnerDrawnArea.None)]
        [Editor(typeof(Janus.Windows.GridEX.Design.FlagsEnumEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(Janus.Windows.GridEX.Design.FlagsEnumConverter))]
        [Description("Determines which areas of the control should be drawn by the developer.")]
        public GridEXOwnerDrawnArea OwnerDrawnAreas
        {
            get
            {
                return ownerDrawnAreas;
            }
            set
            {
                // Layout is recalculated only when the flags change.
                if (ownerDrawnAreas != value)
                {
                    ownerDrawnAreas = value;
                    Relayout();
                }
            }
        }

        #endregion

        #region Autosize Columns

        /// <summary>
        /// Measures a cell value rather than its text. When the column's ValueList replaces values,
        /// that list is passed to ListCellPainter.MeasureList; failing that, the DropDown is passed if it
        /// replaces values. Margins are then added, and the result is floored and padded the same
        /// way as in GetTextWidth.
        /// </summary>
        private int GetValueWidth(Graphics graphics, object value, GridEXFormatStyle formatStyle, TextFormat buffer, Image image, GridEXColumn column)
        {
            ILookUpTable list = null;
            if (column.ValueList != null && column.ValueList.ReplaceValues)
                list = column.ValueList;
            else if (column.DropDown != null && column.DropDown.ReplaceValues)
                list = column.DropDown;
			int result = ListCellPainter.MeasureList(graphics, value, list, GetImageList(), formatStyle.GetFont(Font), buffer);
            if (column != null)
                result += column.LeftMargin + column.RightMargin;
            else
                result += 2;

            // The floor of 8 applies before the final +3, so the smallest possible result is 11.
            // For example, a measured 40 with margins 2 and 2 gives 44, which is returned as 47.
            if (result < 8)
                result = 8;

            return result + 3;
        }

        /// <summary>
        /// Returns the pixel width needed for a text and an optional image. Text that fails
        /// GraphicsUtils.Check is first passed through Strip, and the text is measured with the
        /// style's font and the column's WordWrap setting. A null column means 2 pixels replace the
        /// margins and word wrap is off.
        /// </summary>
        private int GetTextWidth(Graphics graphics, string text, GridEXFormatStyle formatStyle, TextFormat buffer,
            Image image, GridEXColumn column)
        {
            if (!Janus.Windows.GridEX.Internal.JNSCK.IsSingleLine(text))
                text = Janus.Windows.GridEX.Internal.JNSCK.ToSingleLine(text);
            int result = 0;
            // Only an image wider than 8 pixels, aligned before or after the text or by default,
            // adds its width plus 2; any other image adds nothing. For example, a 16-pixel image
            // before 50 pixels of text, with margins 3 and 3, gives 16+2+50+6 = 74, which is
            // returned as 77.
            if (image != null && image.Width > 8)
            {
                if (formatStyle.ImageHorizontalAlignment == ImageHorizontalAlignment.AfterText
                    || formatStyle.ImageHorizontalAlignment == ImageHorizontalAlignment.BeforeText
                    || formatStyle.ImageHorizontalAlignment == ImageHorizontalAlignment.Empty
                    )
                    result += image.Width + 2;
            }
            if (text != null && text.Length > 0)
            {
                bool wordWrap = false;
                if (column != null)
                    wordWrap = column.WordWrap;
                int width = (int)buffer.MeasureString(graphics, text, formatStyle.GetFont(Font), 0, wordWrap).Width;
                result += width;
            }
            if (column != null)
                result += column.LeftMargin + column.RightMargin;
            else
                result += 2;

            if (result < 8)
                result = 8;
            return result + 3;
        }

        /// <summary>
        /// Walks a row tree depth-first and appends every non-virtual row whose Table is the given
        /// table, each group row followed directly by its total row. Children are visited only
        /// after they are loaded, and only under expanded rows unless includeAll is set. Total rows
        /// are added only when visible unless includeAll is true.
        /// </summary>
        private void CollectRows(ArrayList groupRowItemsList, GridEXTable table, JanusRow row, bool includeAll)
        {
            // A row of another table is not added itself, but the walk still descends into it, so
            // rows of the target table nested beneath it are still found.
            if (!row.IsVirtualRow() && row.Table == table)
            {
                groupRowItemsList.Add(row);

                var groupRow = row as JanusGroupRow;

                if (groupRow != null && groupRow.TotalRow != null)
                {
                    if (includeAll || groupRow.TotalRow.IsRowVisible())
                        groupRowItemsList.Add(groupRow.TotalRow);
                }
            }

            if (row.ChildrenLoaded)
            {
                // Group rows are always descended, even when collapsed.
                if (row.Expanded || includeAll || row is JanusGroupRow)
                {
                    foreach (JanusRow childRow in row.Rows)
                    {
                        CollectRows(groupRowItemsList, table, childRow, includeAll);
                    }
                }

                // A table row's total row is added after all of its children, and only when those
                // children are loaded.
                JanusTableRow tableRow = row as JanusTableRow;
                if (tableRow != null && tableRow.TotalRow != null)
                {
                    if (includeAll || tableRow.TotalRow.IsRowVisible())
                        groupRowItemsList.Add(tableRow.TotalRow);
                }
            }
        }

        /// <summary>
        /// Automatically resizes columns within range specified by MinColWidth and MaxColWidth based on the values of all rows.
        /// </summary>
        /// <param name="column">column to be adjusted</param>
        /// <param name="adjustingByUI">Indicates if column is currently adjusting By User(UI Operation)</param> 
        internal void AutoSizeColumn(GridEXColumn column, bool adjustingByUI)
        {
            // Returns without measuring when the control is disposed or disposing, has no data
            // source manager (dataSourceManager), is not in Table view, or has no column to size.
            if (this.IsDisposed || this.Disposing || dataSourceManager == null)
                return;

			if (View != View.TableView) //autosize on table only
				return;

			if (column == null)
				return;

            // Rows to measure are gathered into listForAdjust according to the grid's auto-size
            // mode; ColumnHeader mode gathers none.
            ArrayList listForAdjust = new ArrayList();
            Graphics graph = this.CreateGraphics();
            ColumnAutoSizeMode autoSizeMode = this.ColumnAutoSizeMode;
			switch (autoSizeMode)
			{
				case ColumnAutoSizeMode.AllCellsAndHeader:
				case ColumnAutoSizeMode.AllCells:
					// The AllCells modes walk the whole tree from dataSourceManager.RootRow with includeAll
					// false, so only rows under expanded parents (or inside groups) and visible
					// total rows are measured.
					if (dataSourceManager != null && dataSourceManager.RootRow != null)
					{
						if (column.Table.SelfReferencingExpandColumn == column)
						{
							CollectRows(listForAdjust, column.Table, (JanusRow)dataSourceManager.RootRow, false);
						}
						else
						{
							CollectRows(listForAdjust, column.Table, (JanusRow)dataSourceManager.RootRow, false);
						}
					}
					break;
				case ColumnAutoSizeMode.DiaplayedCells:
				case ColumnAutoSizeMode.DisplayedCellsAndHeader:
					// The displayed-cell modes call the layout pass a(graph) repeatedly until layoutCurrent is set,
					// then take the Janus row of every item in bodyLayoutRows that belongs to the column's
					// table and has a GridEXRow.
					while (!layoutCurrent)
						a(graph);
					foreach (LayoutRowInfo item in bodyLayoutRows)
					{
						if (item.Table == column.Table && item.GridEXRow != null && item.GridEXRow.GetJanusRow() != null)
						{
							listForAdjust.Add(item.GridEXRow.GetJanusRow());
						}
					}
					break;
            }

            #region Adjust properly column width
            // length holds the width of the latest measured row, and maxWidth holds the running
            // maximum, which starts at 0 or at the header width.
            int length = 0;
            int maxWidth = 0;
            int someWidth = 0;
            switch (autoSizeMode)
			{
				case ColumnAutoSizeMode.AllCellsAndHeader:
				case ColumnAutoSizeMode.ColumnHeader:
				case ColumnAutoSizeMode.DisplayedCellsAndHeader:
					#region Header Adjust
					// The header modes start maxWidth at the header width. The caption is measured
					// with the table style merged with HeaderStyle, plus a header image taken from
					// HeaderImage, else from HeaderImageKey when the list contains that key, else
					// from an in-range HeaderImageIndex.
					GridEXFormatStyle formatStyle = GetDefaultFormatStyle(column.Table);

					GridEXFormatStyle columnHeaderStyle = formatStyle.Merge(column.HeaderStyle);
					Image image = null;

					if (column.HeaderImage != null)
						image = column.HeaderImage;
					else
					{
						ImageList imageList = GetImageList();
						if (column.HeaderImageKey.Length > 0)
						{
							if (imageList.Images.ContainsKey(column.HeaderImageKey))
								image = imageList.Images[column.HeaderImageKey];
						}
						else if (column.HeaderImageIndex >= 0 && column.HeaderImageIndex < imageList.Images.Count)
							image = imageList.Images[column.HeaderImageIndex];
					}

					TextFormat headerBuffer = column.GetStringFormat(columnHeaderStyle, !UseCompatibleTextRendering);

					// A null column means 2 pixels replace the margins, and 3 more pixels are
					// added on top. For example, a 60-pixel caption with no image gives 62,
					// returned as 65, then 68, and 80 when the column is sorted.
					maxWidth = GetTextWidth(graph, column.Caption, columnHeaderStyle, headerBuffer, image, null) + 3;

					// The header buffer and both merged styles are released once measuring is
					// done, and the local style references are cleared.
					headerBuffer.Dispose();
					if (column.SortOrder != SortOrder.Unsorted)
						maxWidth += 8 + 4;

					columnHeaderStyle.Dispose();
					columnHeaderStyle = null;
					formatStyle.Dispose();
					formatStyle = null;
					#endregion
					break;
			}

            // A BoundImage column with a fixed BoundImageSize, in any mode other than
            // ColumnHeader, skips row measurement. Its header width is compared against
            // BoundImageSize.Width plus the margins plus 2 instead.
            if (
					   autoSizeMode != ColumnAutoSizeMode.ColumnHeader
                    && (column.ColumnType == ColumnType.BoundImage && !column.BoundImageSize.IsEmpty))
            {
				int neededWidth = column.BoundImageSize.Width + column.LeftMargin + column.RightMargin + 2;
                if (maxWidth < neededWidth)
                    maxWidth = neededWidth;
            }
            else
            {
                foreach (JanusRow janusRow in listForAdjust)
                {
                    GridEXRow gridExRow = null;
                    if (janusRow.Table == column.Table)
                    {
                        // Only data, total and group rows of the column's table are measured; each
                        // row type uses its own style and helper, and the widest result wins.
                        if ((janusRow is JanusDataRow || janusRow is JanusTotalRow || janusRow is JanusGroupRow))
                        {
                            gridExRow = GetGridEXRow(janusRow);
                            GridEXFormatStyle themedFormatStyle = null;
                            switch (gridExRow.RowType)
                            {
                                case RowType.Record:
                                    themedFormatStyle = GetRowFormatStyle(gridExRow.Table, gridExRow.Position);
                                    length = GetCellWidth(graph, gridExRow, themedFormatStyle, column);
                                    break;
                                case RowType.GroupFooter:
                                    themedFormatStyle = GetGroupTotalRowFormatStyle(gridExRow.Table);
                                    length = GetGroupFooterCellWidth(graph, gridExRow, themedFormatStyle, column);
                                    break;
                                case RowType.TotalRow:
                                    themedFormatStyle = GetTotalRowFormatStyle(gridExRow.Table);
                                    length = GetTotalRowCellWidth(graph, gridExRow, themedFormatStyle, column);
                                    break;
                                case RowType.GroupHeader:
                                    themedFormatStyle = GetGroupRowFormatStyle(gridExRow.Table);
                                    length = GetGroupHeaderCellWidth(graph, gridExRow, themedFormatStyle, column);
                                    break;
                            }
                            if (length > maxWidth)
                                maxWidth = length;
                            someWidth++;
                        }
                    }
                }

                // A column whose button style is anything other than NoButton or ButtonCell
                // reserves the width of a vertical scroll bar.
                if (column.ButtonStyle != ButtonStyle.NoButton && column.ButtonStyle != ButtonStyle.ButtonCell)
                    maxWidth += SystemInformation.VerticalScrollBarWidth;

                // Measured widths gain 2 pixels here, and every path gains 2 more just below.
                maxWidth += 2;
            }
            maxWidth += 2;
            graph.Dispose();

			// A visible hierarchy column of RootTable with a row span of 1 is widened to at least
			// the client width, minus the row header width when row headers are shown. For
			// example, a 900-pixel client with a 20-pixel row header raises a 150-pixel result to
			// 880.
			if (column.Table == RootTable && column.Table.SelfReferencingExpandColumn == column && column.Visible
				&& column.RowSpan == 1)
            {
                int width2 = ClientRectangle.Width;
				if (column.Table.ShouldDisplayRowHeaders)
                    width2 -= column.Table.RowHeaderWidth;
                if (maxWidth < width2) maxWidth = width2;
            }

            // For sizing started by the user, a SizingColumn handler can cancel, which leaves the
            // width unchanged and raises no ColumnAutoSize, or it can replace the width through
            // ProposedWidth.
            if (adjustingByUI)
            {
                SizingColumnEventArgs e = new SizingColumnEventArgs(column, maxWidth, false);
                OnSizingColumn(e);
                if (e.Cancel)
                    return;

                // Get New width
                maxWidth = e.ProposedWidth;
            }
            // When columnAutoResize is set, AllowSize is switched off while the table's ResizeColumn gives the
            // column its width and the following columns the difference, and then restored; the
            // table is marked as needing layout before the relayout Relayout() runs.
            if (columnAutoResize)
            {
                bool allowSize = column.AllowSize;
                column.AllowSize = false;
                column.Table.ResizeColumn(column, maxWidth);
                column.AllowSize = allowSize;
                column.Table.needsLayout = true;
                Relayout();
            }
            else
                column.Width = maxWidth;

            // ColumnAutoSize is raised only for sizing started by the user, after the new width is
            // in place.
            if (adjustingByUI)
                OnColumnAutoSize(new ColumnActionEventArgs(column));

            #endregion
        }

        #region Column width calc

        /// <summary>
        /// Measures one record cell. CheckBox columns are a fixed 18 pixels. A BoundImage column
        /// without a fixed size uses the cell image's width plus the margins plus 2, or 0 when the
        /// value is null or the cast to Image throws. Other columns build a style and measure
        /// either the value or the text.
        /// </summary>
        private int GetCellWidth(Graphics graphics, GridEXRow row, GridEXFormatStyle formatStyle,
            GridEXColumn column)
        {
			if (column.ColumnType == ColumnType.CheckBox)
			{
				return 18;
			}
			else if (column.ColumnType == ColumnType.BoundImage && column.BoundImageSize.IsEmpty)
			{
				try
				{
					Image dotNetImage = (Image)row.Cells[column.Index].Value;
					if (dotNetImage != null)
						return dotNetImage.Width + column.LeftMargin + column.RightMargin + 2;

					return 0;
				}
				catch
				{
					return 0;
				}
			}
			else if (column.ColumnType == ColumnType.BoundImage && !column.BoundImageSize.IsEmpty)
			{
				return column.BoundImageSize.Width;
			}
			else
			{
				// Styles are layered in this order: row style, row format style, link style linkFormatStyle
				// for Link columns, CellStyle, conditional style, then cell style. The layers are
				// released innermost first at the end, and a layer is skipped when it is the same
				// object as the one below it, so the caller's formatStyle is never released here.
				GridEXFormatStyle rowStyleFormatStyle = formatStyle.Merge(row.RowStyle);
				GridEXFormatStyle themedFormatStyle = rowStyleFormatStyle.Merge(row.ApplyRowFormatStyle());
				GridEXFormatStyle headerStyle = null;
				GridEXFormatStyle columnDefaultFormatStyle = null;
				GridEXFormatStyle cellFormatStyle = null;
				headerStyle = themedFormatStyle;
				if (column.ColumnType == ColumnType.Link)
					headerStyle = themedFormatStyle.Merge(linkFormatStyle);

				columnDefaultFormatStyle = headerStyle.Merge(column.CellStyle);
				cellFormatStyle = columnDefaultFormatStyle.Merge(row.Cells[column.Index].ApplyFormatStyle());
				GridEXFormatStyle cellStyle = cellFormatStyle.Merge(row.Cells[column.Index].FormatStyle);

				Image image = null;
				// Only Image and ImageAndText columns contribute an image, and only Text,
				// ImageAndText, Link or MultipleValues columns contribute text, so a pure Image
				// column is measured with empty text.
				if (column.ColumnType == ColumnType.Image || column.ColumnType == ColumnType.ImageAndText)
					image = row.Cells[column.Index].GetImage(GetImageList());
				string text = "";
				if (column.ColumnType == ColumnType.Text
					|| column.ColumnType == ColumnType.ImageAndText
					|| column.ColumnType == ColumnType.Link || column.MultipleValues)
					text = row.Cells[column.Index].Text;

				TextFormat texBuffer = column.GetStringFormat(cellStyle, !UseCompatibleTextRendering);

				// -1 marks a width not yet measured, so GetTextWidth runs unless a MultipleValues
				// column was already measured by GetValueWidth.
				int maxWidth = -1;

				if (column.MultipleValues)
					maxWidth = GetValueWidth(graphics, row.Cells[column.Index].Value, cellStyle, texBuffer, image, column);

				if (maxWidth == -1)
					maxWidth = GetTextWidth(graphics, text, cellStyle, texBuffer, image, column);

				texBuffer.Dispose();

				// The hierarchy column adds room for indentation: one more than the level returned
				// by JanusRowHelper.GetSelfReferencingLevel, times the table's indent width, minus 4. For example, level 1
				// with an indent of 16 adds 2*16-4 = 28.
				if (column.Table.SelfReferencingExpandColumn == column)
				{
					//Get the level of the row
					int level = JanusRowHelper.GetSelfReferencingLevel(row.GetJanusRow()) + 1;
					level = level*column.Table.GetGroupIndentWidth();
					maxWidth += (level) - 4;
				}

                // A row selector adds 16 pixels.
                if (column.ShowRowSelector)
                    maxWidth += 16;

				if (cellStyle != cellFormatStyle)
					cellStyle.Dispose();

				if (cellFormatStyle != columnDefaultFormatStyle)
					cellFormatStyle.Dispose();

				if (columnDefaultFormatStyle != headerStyle)
					columnDefaultFormatStyle.Dispose();

				if (headerStyle != themedFormatStyle)
					headerStyle.Dispose();

				if (themedFormatStyle != rowStyleFormatStyle)
					themedFormatStyle.Dispose();

				if (rowStyleFormatStyle != formatStyle)
					rowStyleFormatStyle.Dispose();

				return maxWidth;
			}
        }

        /// <summary>
        /// Measures a group footer cell by layering the group's style, the row style and the cell
        /// style on the footer style, then measuring the cell text and image. All three merged
        /// layers are always released afterward.
        /// </summary>
        private int GetGroupFooterCellWidth(Graphics graphics, GridEXRow row, GridEXFormatStyle formatStyle,
            GridEXColumn column)
        {
            GridEXFormatStyle themedFormatStyle = formatStyle.Merge(row.Group.GroupFormatStyle);
            GridEXFormatStyle rowStyleFormatStyle = themedFormatStyle.Merge(row.RowStyle);
            GridEXFormatStyle columnDefFormatStyle =
                rowStyleFormatStyle.Merge(row.Cells[column.Index].FormatStyle);

            Image image = row.Cells[column.Index].GetImage(GetImageList());

            string text = "";

            text = row.Cells[column.Index].Text;
            TextFormat texBuffer = column.GetStringFormat(columnDefFormatStyle, !UseCompatibleTextRendering);
            int maxWidth = GetTextWidth(graphics, text, columnDefFormatStyle, texBuffer, image, column);
            texBuffer.Dispose();
            columnDefFormatStyle.Dispose();
            rowStyleFormatStyle.Dispose();
            themedFormatStyle.Dispose();

            return maxWidth;
        }

        /// <summary>
        /// Works like the footer helper, except that a GridEXGroupHeaderTotal on the cell adds its
        /// FormatStyle as an extra layer before the cell style; that layer is released only when it
        /// was created.
        /// </summary>
        private int GetGroupHeaderCellWidth(Graphics graphics, GridEXRow row, GridEXFormatStyle formatStyle,
            GridEXColumn column)
        {
            GridEXFormatStyle themedFormatStyle = formatStyle.Merge(row.Group.GroupFormatStyle);
            GridEXFormatStyle rowStyleFormatStyle = themedFormatStyle.Merge(row.RowStyle);
            GridEXGroupHeaderTotal groupHeaderTotals =
                row.Cells[column].HeaderTotal as GridEXGroupHeaderTotal;
            GridEXFormatStyle columnDefaultFormatStyle;

            GridEXFormatStyle gridHeaderTotalFormatStyle = null;
            if (groupHeaderTotals != null)
            {
                gridHeaderTotalFormatStyle = rowStyleFormatStyle.Merge(groupHeaderTotals.FormatStyle);
                columnDefaultFormatStyle =
                    gridHeaderTotalFormatStyle.Merge(row.Cells[column.Index].FormatStyle);
            }
            else
            {
                columnDefaultFormatStyle =
                    rowStyleFormatStyle.Merge(row.Cells[column.Index].FormatStyle);
            }
            Image image = row.Cells[column.Index].GetImage(GetImageList());

            string text = "";

            text = row.Cells[column.Index].Text;
            TextFormat texBuffer = column.GetStringFormat(columnDefaultFormatStyle, !UseCompatibleTextRendering);
            int maxWidth = GetTextWidth(graphics, text, columnDefaultFormatStyle, texBuffer, image, column);
            texBuffer.Dispose();
            columnDefaultFormatStyle.Dispose();
            rowStyleFormatStyle.Dispose();
            themedFormatStyle.Dispose();
            if (gridHeaderTotalFormatStyle != null)
                gridHeaderTotalFormatStyle.Dispose();

            return maxWidth;
        }

        /// <summary>
        /// Total row cells layer only the row style and the cell style on the total-row style
        /// before the cell text and image are measured.
        /// </summary>
        private int GetTotalRowCellWidth(Graphics graphics, GridEXRow row, GridEXFormatStyle formatStyle,
            GridEXColumn column)
        {
            GridEXFormatStyle rowStyleFormatStyle = formatStyle.Merge(row.RowStyle);
            GridEXFormatStyle columnDefaultFormatStyle =
                rowStyleFormatStyle.Merge(row.Cells[column.Index].FormatStyle);

            Image image = row.Cells[column.Index].GetImage(GetImageList());

            string text = "";

            text = row.Cells[column.Index].Text;
            TextFormat texBuffer = column.GetStringFormat(columnDefaultFormatStyle, !UseCompatibleTextRendering);
            int maxWidth = GetTextWidth(graphics, text, columnDefaultFormatStyle, texBuffer, image, column);
            texBuffer.Dispose();
            columnDefaultFormatStyle.Dispose();
            rowStyleFormatStyle.Dispose();

            return maxWidth;
        }
        #endregion

        #endregion

        #region Support Events

        /// <summary>
        /// Called when 'MouseDoubleClick' triggered.
        /// </summary>
        /// <param name="e">Event observer</param>
        protected override void OnDoubleClick(System.EventArgs e)
        {
            // Reads the mouse position at the time of the call and converts it to client
            // coordinates for the hit test that finds the double-clicked row.
            System.Drawing.Point clientPt = this.PointToClient(System.Windows.Forms.Control.MousePosition);

            this.vx = false;
            // This handling runs only when wk is the left button. When an expand box lies under the
            // cursor, its row is toggled, as the second press of the double click did not, and the
            // method returns at once, so neither the base handler nor RowDoubleClick runs.
            if (wk == System.Windows.Forms.MouseButtons.Left)
            {
                System.Drawing.Point point = this.PointToClient(System.Windows.Forms.Control.MousePosition);

                int expandPosition = GetExpandBoxRowAt(point.X, point.Y);

                if (expandPosition != -1)
                {
                    ToggleRowExpand(GetRow(expandPosition).GetJanusRow());
                    return;
                }
                else if (currentGridEXRow != null)
                {
                    // Without such an element but with a row in currentGridEXRow, a group-row hit toggles a
                    // group and a card-caption hit toggles a card when expandableCards is set; both act on currentGridEXRow's
                    // row, not on the row under the point.
                    GridArea hitTestArea = HitTest(point.X, point.Y);
                    if (hitTestArea == GridArea.GroupRow)
                        ToggleRowExpand(currentGridEXRow.GetJanusRow());
                    else if (hitTestArea == GridArea.CardCaption && expandableCards)
                    {
                        ToggleCardExpand(currentGridEXRow.GetJanusRow());
                    }
                }
            }

            GridEXRow gridExRow = null;

            // A hit on any area listed below resolves the row under the point, skipping a position
            // of -3; any other area leaves gridExRow null.
            GridArea gridAreaClick = this.HitTest(clientPt.X, clientPt.Y);
            switch (gridAreaClick)
            {
                case GridArea.RowHeader:
                case GridArea.CardCaption:
                case GridArea.CardColumnHeader:
                case GridArea.Cell:
                case GridArea.GroupRow:
                case GridArea.GroupTotalRow:
                case GridArea.TotalRow:
                case GridArea.NewRowCell:
                case GridArea.FilterRow:
                case GridArea.GroupIndent:
                case GridArea.PreviewRow:
                case GridArea.CellButton:
                    int rowPosition = this.RowPositionFromPoint(clientPt.X, clientPt.Y);
                    if (rowPosition != -3)
                        gridExRow = this.GetRow(rowPosition);
                    break;
                default:
                    break;
            }

            // The base DoubleClick event fires before RowDoubleClick, and RowDoubleClick fires
            // only when a row was found.
            base.OnDoubleClick(e);
            if (gridExRow != null)
                OnRowDoubleClick(new RowActionEventArgs(gridExRow));
        }

        #endregion

        #region Auto size methods

        /// <summary>
        /// Automatically resizes all columns within range specified by MinColWidth and MaxColWidth based on the values of all rows.
        /// </summary>
        public void AutoSizeColumns()
        {
            // Sizes the columns of RootTable only; columns of other tables need the table
            // overload.
            AutoSizeColumns(RootTable);
        }

        /// <summary>
        /// Automatically resizes columns of the specified table within range specified by MinColWidth and MaxColWidth based on the values of all rows.
        /// </summary>
        /// <param name="table">The table for which to auto-size columns.</param>
        public void AutoSizeColumns(GridEXTable table)
        {
            // A null table is ignored, and only columns with AllowSize set are sized, each through
            // its own AutoSize call.
            if (table != null)
            {
                foreach (GridEXColumn col in table.Columns)
                {
                    if (col.AllowSize)
                        col.AutoSize();
                }
            }
        }
        #endregion

        #region Find Support

        /// <summary>
        /// Finds and return the row index of the matched row
        /// </summary>
        /// <param name="column">A reference to a GridEXColumnobject from where to get the data for comparison</param>
        /// <param name="conditionOperator">Operator to be used for comparison. Values to be compared are specified by 'value'</param>
        /// <param name="value">The value to be compared</param>
        /// <param name="start">The start position to start search from</param>
        /// <param name="direction">The direction of the search. Values can be either 1 or -1 forward or backward search respectively.</param>
        /// <returns>True if a match is found otherwise false.</returns>
        public bool Find(GridEXColumn column, ConditionOperator conditionOperator, object value,
            int start, int direction)
        {
            // Passes null as the second value, for operators that compare against a single value.
            return Find(column, conditionOperator, value, null, start, direction);
        }

        /// <summary>
        /// Finds and return the row index of the matched row
        /// </summary>
        /// <param name="column">A reference to a GridEXColumnobject from where to get the data for comparison</param>
        /// <param name="conditionOperator">Operator to be used for comparison. Values to be compared are specified by 'value1' and 'value2'</param>
        /// <param name="value1">The first value to be compared</param>
        /// <param name="value2">The second value to be compared</param>
        /// <param name="start">The start position to start search from</param>
        /// <param name="direction">The direction of the search. Values can be either 1 or -1 forward or backward search respectively.</param>
        /// <returns>True if a match is found otherwise false.</returns>
        public bool Find(GridEXColumn column, ConditionOperator conditionOperator, object value1, object value2,
            int start, int direction)
        {
            // The column must belong to this grid; a null or foreign column raises
            // ArgumentException naming the column parameter.
            if (column == null || column.GridEX != this)
            {
                throw new ArgumentException(Res.GetString("InvalidColumnSpecified"), "column");
            }

            // The condition is built from the column, the operator and both values, then searched
            // from start in the given direction by the filter-condition overload of Find.
            GridEXFilterCondition filter = new GridEXFilterCondition(column, conditionOperator, value1, value2);
            return Find(filter, start, direction);
        }

        #endregion
    }
}
