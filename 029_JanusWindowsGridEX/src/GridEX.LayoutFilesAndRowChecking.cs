/*
 * Extends the grid control with layout persistence, row checking, type-ahead search, error images,
 * frozen columns, cursor selection, theme colours and row expand/collapse notifications. Layouts
 * are written and read under a "GridEX" key, so a stream from SaveLayoutFile can be read back by
 * LoadLayoutFile or through the LayoutStream setter. Typed characters build a search prefix that a
 * timer clears after five seconds of inactivity. ErrorImageIndex and ErrorImageKey exclude each
 * other, and GetErrorImage picks the image from whichever one is in force. Most property setters call Relayout()
 * only when the value really changes.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Collections;
using System.Diagnostics;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, Janus.Windows.GridEX.Internal.IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner         {
        /// <summary>
        /// Builds a layout snapshot of the control's current state and attaches the data binding to
        /// it.
        /// </summary>
        public GridEXLayout GetLayout()
        {
            GridEXLayout layout = new GridEXLayout();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            // A drop-down grid serializes itself through its IJanusXmlLayoutsSupport
            // implementation; every other grid writes the parts its layout type names.
            if (this is GridEXDropDown)
            {
                ((IJanusXmlLayoutsSupport)this).Serialize(writer);
            }
            else
            {
                this.WriteXmlLayout(writer, layout.LayoutType);
            }
            // Stores the writer under the same "GridEX" key that LoadLayoutFile looks up, then
            // copies DataMember and DataSource onto the layout.
            JanusLayoutWriter.StoreInLayout("GridEX", writer, layout);
            layout.DataMember = this.DataMember;
            layout.DataSource = this.DataSource;
            return layout;
        }
        /// <summary>
        /// Reads a layout stream written by SaveLayoutFile and applies it, including the
        /// highlighted rows and the layout that becomes CurrentLayout.
        /// </summary>
        public void LoadLayoutFile(Stream stream)
        {
            // Commits any pending edit first. If the commit fails, DataChanged is cleared so the
            // edit is dropped rather than left to conflict with the layout being loaded.
            if (!this.UpdateData())
            {
                this.DataChanged = false;
            }
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue pv = reader["GridEX"];
            // A stream without a "GridEX" entry is ignored; only the commit above has any effect.
            if (pv != null)
            {
                this.currentGridEXRow = null;
                JanusLayoutReader layoutReader = pv.GetLayoutReader();
                this.ReadXmlLayout(layoutReader, 0);
                // Clears the Layouts before deserializing, so entries from the previous layout never carry
                // over into the loaded set.
                this.Layouts.Clear();
                pv = layoutReader["HilightedRows"];
                if (pv != null)
                {
                    pv.DeserializeObject(this.Layouts);
                }
                // Layouts.GetStoredCurrentLayout() yields the layout stored as current or null, and that choice picks one of
                // the two branches below.
                GridEXLayout layout = this.Layouts.GetStoredCurrentLayout();
                if (layout != null)
                {
                    // Assigns the data source and member onto the layout before it becomes
                    // CurrentLayout, so the new layout carries them from the start.
                    layout.DataSourceV = this.dataSource;
                    layout.DataMemberV = this.dataMm;
                    this.CurrentLayout = layout;
                    // Applies the filter row's cell values only after CurrentLayout has been replaced.
                    this.InternalLoadCellFormats(layoutReader);
                }
                else
                {
                    // With no layout there is nothing further to apply, so OnLayoutLoad is raised
                    // here directly.
                    this.CurrentLayout = null;
                    this.OnLayoutLoad(EventArgs.Empty);
                }
                this.Relayout();
            }
        }
        /// <summary>
        /// Writes the whole control into the stream under the "GridEX" key, with a LayoutType
        /// string identifying this type.
        /// </summary>
        public void SaveLayoutFile(Stream stream)
        {
            // Calls Update() on the current layout when there is one, before the control is captured, so
            // the saved state includes it.
            if (this.currentLayout != null)
            {
                this.currentLayout.Update();
            }
            PropertyValue pv = new PropertyValue("GridEX", this);
            pv.LayoutType = "Janus.Windows.GridEX.GridEX, Janus.Windows.GridEX";
            JanusLayoutWriter writer = new JanusLayoutWriter(pv, true);
            writer.FillStream(stream);
        }
        /// <summary>
        /// Lets format styles owned by this grid trigger the same refresh, Relayout(), that property
        /// setters use.
        /// </summary>
        void Janus.Windows.GridEX.Internal.IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            this.Relayout();
        }
        Janus.Windows.GridEX.GridEX Janus.Windows.GridEX.Internal.IFormatStyleOwner.GridEX
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Plain stored flag; nothing in this code reads updateOnLeave.
        /// </summary>
        [DefaultValue(true), Description("Indicates whether the control should update the current row when users moves to another control."), Category("Behavior")]        public bool UpdateOnLeave
        {
            get
            { 
                return this.updateOnLeave;
            }
            set
            { 
                this.updateOnLeave = value;
            }
        }
        /// <summary>
        /// Plain stored flag kept in delayEditionOnClick.
        /// </summary>
        [Category("Behavior"), Description("Indicates whether the should should wait for presenting the edit control in a cell when the user clicks in it."), DefaultValue(false)]        public bool DelayEditionOnClick
        {
            get
            { 
                return this.delayEditionOnClick;
            }
            set
            { 
                this.delayEditionOnClick = value;
            }
        }
        /// <summary>
        /// Runs W() after the base handler so colour-dependent state is rebuilt whenever system
        /// colours change.
        /// </summary>
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged(e);
            this.W();
        }
        /// <summary>
        /// Called after a row's check state changes: it mirrors the new state into editContainer when needed,
        /// then redraws.
        /// </summary>
        internal void j(GridEXRow row)
        {
            // The state is pushed to editContainer only when row.GetJanusRow() and currentGridEXRow.GetJanusRow() are the same object by
            // reference, currentGridEXColumn acts as a selector and editContainer exists.
            if (this.currentGridEXRow != null && (object)row.GetJanusRow() == (object)this.currentGridEXRow.GetJanusRow() && this.currentGridEXColumn != null && this.currentGridEXColumn.ActAsSelector && this.editContainer != null)
            {
                // With CheckStateDependsOnChild the tri-state CheckState is passed on, so a partly
                // checked parent keeps its indeterminate look; otherwise only the boolean
                // IsChecked is passed.
                if (this.RowCheckStateBehavior == RowCheckStateBehavior.CheckStateDependsOnChild)
                {
                    this.editContainer.ShowRowCheckState(row.CheckState);
                }
                else
                {
                    this.editContainer.a(row.IsChecked);
                }
            }
            this.PrepareRow(row, true);
            this.Invalidate();
        }
        /// <summary>
        /// Checks every row by setting IsChecked on the root row. It does nothing unless tryEndEdit() is
        /// true and a root row exists.
        /// </summary>
        public void CheckAllRecords()
        {
            if (this.tryEndEdit() && this.dataSourceManager.RootRow != null)
            {
                // Saves CheckedBehavior and puts CheckChildRows in force (checking the root checks every row) while the root is checked,
                // then restores it. The caller's setting is therefore the same after the call.
                CheckedBehavior behavior = this.dataSourceManager.CheckedBehavior;
                this.dataSourceManager.CheckedBehavior = CheckedBehavior.CheckChildRows;
                this.dataSourceManager.RootRow.IsChecked = true;
                this.dataSourceManager.CheckedBehavior = behavior;
                this.Relayout();
            }
        }
        /// <summary>
        /// The exact mirror of CheckAllRecords, clearing IsChecked on the root row under
        /// CheckChildRows and then restoring the previous behavior.
        /// </summary>
        public void UnCheckAllRecords()
        {
            if (this.tryEndEdit() && this.dataSourceManager.RootRow != null)
            {
                CheckedBehavior behavior = this.dataSourceManager.CheckedBehavior;
                this.dataSourceManager.CheckedBehavior = CheckedBehavior.CheckChildRows;
                this.dataSourceManager.RootRow.IsChecked = false;
                this.dataSourceManager.CheckedBehavior = behavior;
                this.Relayout();
            }
        }
        /// <summary>
        /// True for any state other than Unchecked, so a partly checked root also counts as having
        /// checked rows. Without a root row the result is false.
        /// </summary>
        public bool HasCheckedRows
        {
            get
            {
                return this.dataSourceManager.RootRow != null && this.dataSourceManager.RootRow.CheckedState != CheckedState.Unchecked;
            }
        }
        /// <summary>
        /// Converts the data rows from dataSourceManager.GetCheckedRows() into grid rows through g, in the list's order. An
        /// empty list gives an empty array, never null.
        /// </summary>
        public GridEXRow[] GetCheckedRows()
        {
            ArrayList list = this.dataSourceManager.GetCheckedRows();
            GridEXRow[] rs = new GridEXRow[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                rs[i] = this.GetGridEXRow((Janus.Data.JanusRow)list[i]);
            }
            return rs;
        }
        /// <summary>
        /// Same conversion as GetCheckedRows, applied to the list from dataSourceManager.GetUncheckedRows().
        /// </summary>
        public GridEXRow[] GetUncheckedRows()
        {
            ArrayList list = this.dataSourceManager.GetUncheckedRows();
            GridEXRow[] rs = new GridEXRow[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                rs[i] = this.GetGridEXRow((Janus.Data.JanusRow)list[i]);
            }
            return rs;
        }
        /// <summary>
        /// Asks listeners whether a data row may expand. The root row is always allowed and raises
        /// no event; any other row raises ExpandingRow and is refused only when a handler sets
        /// Cancel.
        /// </summary>
        internal bool CanExpandRow(Janus.Data.JanusRow row)
        {
            if (row is JanusRootRow)
            {
                return true;
            }
            GridEXRow gridRow = this.GetGridEXRow(row);
            RowActionCancelEventArgs args = new RowActionCancelEventArgs(gridRow);
            this.OnExpandingRow(args);
            return !args.Cancel;
        }
        /// <summary>
        /// Collapse counterpart of the method above: the root row always passes, and other rows
        /// raise CollapsingRow and honour Cancel.
        /// </summary>
        internal bool CanCollapseRow(Janus.Data.JanusRow row)
        {
            if (row is JanusRootRow)
            {
                return true;
            }
            GridEXRow gridRow = this.GetGridEXRow(row);
            RowActionCancelEventArgs args = new RowActionCancelEventArgs(gridRow);
            this.OnCollapsingRow(args);
            return !args.Cancel;
        }
        /// <summary>
        /// Raises RowExpanded for any row other than the root and then calls Relayout(). The refresh runs
        /// only for non-root rows.
        /// </summary>
        internal void NotifyRowExpanded(Janus.Data.JanusRow row)
        {
            if (!(row is JanusRootRow))
            {
                GridEXRow gridRow = this.GetGridEXRow(row);
                RowActionEventArgs args = new RowActionEventArgs(gridRow);
                this.OnRowExpanded(args);
                this.Relayout();
            }
        }
        /// <summary>
        /// Raises RowCollapsed for any row other than the root. Unlike the expand notification, it
        /// calls no Relayout() afterwards.
        /// </summary>
        internal void NotifyRowCollapsed(Janus.Data.JanusRow row)
        {
            if (!(row is JanusRootRow))
            {
                GridEXRow gridRow = this.GetGridEXRow(row);
                RowActionEventArgs args = new RowActionEventArgs(gridRow);
                this.OnRowCollapsed(args);
            }
        }
        /// <summary>
        /// Redraws fieldChooser together with its children and tells editContainer whether the EditControls area is
        /// currently themed.
        /// </summary>
        protected override void OnThemedAreasChanged()
        {
            base.OnThemedAreasChanged();
            if (this.fieldChooser != null)
                this.fieldChooser.Invalidate(true);
            if (this.editContainer != null)
                this.editContainer.UseThemes = (this.ThemedAreas & ThemedArea.EditControls) != ThemedArea.None;
        }
        [Description("Text used as tool tip for cells"), DefaultValue("")]        public string CellToolTipText
        {
            get
            { 
                return this.cellToolTipText;
            }
            // Null is rejected with ArgumentNullException; use an empty string to clear the text.
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                this.cellToolTipText = value;
            }
        }
        [Description("Indicates which tool tip text is used in cells."), Category("Behavior"), DefaultValue(CellToolTip.UseCellToolTipText)]        public CellToolTip CellToolTip
        {
            get
            { 
                return this.cellToolTip;
            }
            // Rejects undefined enum values. Default is stored as UseCellToolTipText, so the property
            // never reads back as Default; None turns the cells' tooltips off.
            set
            {
                if (!Enum.IsDefined(typeof(CellToolTip), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == CellToolTip.Default)
                {
                    value = CellToolTip.UseCellToolTipText;
                }
                this.cellToolTip = value;
            }
        }
        /// <summary>
        /// None, the default, turns type-ahead searching off: GetSearchColumn then returns null, and IncrementalSearch(char)
        /// does nothing and returns false.
        /// </summary>
        [Description("Specifies how the control will search records when the user types the control"), DefaultValue(IncrementalSearchMode.None)]        public IncrementalSearchMode IncrementalSearchMode
        {
            get
            { 
                return this.incrementalSearchMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(IncrementalSearchMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                this.incrementalSearchMode = value;
            }
        }
        [Description("Represents the column in the RootTable the control should search for values when it is in incremental search mode."), TypeConverter(typeof(ColumnConverter)), Editor(typeof(ColumnEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue((String)null)]        public GridEXColumn SearchColumn
        {
            get
            { 
                return this.searchColumn;
            }
            // Null is accepted and makes GetSearchColumn fall back to the first sort key. Any other column must
            // belong to RootTable, or ArgumentException is thrown.
            set
            {
                if (value != null && value.Table != this.RootTable)
                {
                    throw new ArgumentException("Only columns from root table can be set to SearchColumn property.");
                }
                this.searchColumn = value;
            }
        }
        /// <summary>
        /// Picks the column that type-ahead searches. It returns SearchColumn when set, otherwise
        /// the first sort key's column, otherwise null. It also returns null when RootTable is null
        /// or the mode is None.
        /// </summary>
        private GridEXColumn GetSearchColumn()
        {
            if (this.RootTable != null && this.IncrementalSearchMode != IncrementalSearchMode.None)
            {
                if (this.searchColumn == null)
                {
                    if (this.RootTable.SortKeys.Count > 0)
                    {
                        return this.RootTable.SortKeys[0].Column;
                    }
                }
                else
                {
                    return this.searchColumn;
                }
            }
            return null;
        }
        /// <summary>
        /// Handles one typed character for the incremental search. It returns false only when there
        /// is no search column or no rows, and true even when nothing matches.
        /// </summary>
        private bool IncrementalSearch(char c)
        {
            GridEXColumn column = this.GetSearchColumn();
            if (column == null || this.RowCount == 0)
            {
                return false;
            }
            // FirstCharacter mode replaces the prefix with the single character on every
            // keystroke, so typing "a" twice searches "a" twice and moves on from the current row
            // each time.
            if (this.IncrementalSearchMode == IncrementalSearchMode.FirstCharacter)
            {
                this.searchText = string.Concat(c);
                int pos = this.Row;
                if (pos < 0)
                {
                    pos = -1;
                }
                // If nothing matches from the current position, it searches again with a start of
                // -1, the same value any negative current row is clamped to.
                if (!this.Find(column, ConditionOperator.BeginsWith, this.searchText, pos, 1))
                {
                    this.Find(column, ConditionOperator.BeginsWith, this.searchText, -1, 1);
                }
            }
            else
            {
                // Stops a running timer so the five-second window restarts from this keystroke, or
                // creates the timer on the first keystroke.
                if (this.searchTimer != null)
                {
                    this.searchTimer.Stop();
                }
                if (this.searchTimer == null)
                {
                    this.searchTimer = new Timer();
                    this.searchTimer.Interval = 5000;
                    this.searchTimer.Tick += new EventHandler(SearchTimer_Tick);
                }
                // Other modes add the character to the prefix: typing "b" then "o" searches "b"
                // and then "bo".
                this.searchText = this.searchText + c;
                bool sortedBySearchColumn = false;
                // Looks for the case where there are no groups and the first sort key is the
                // search column.
                if (this.RootTable.Groups.Count == 0 && this.RootTable.SortKeys.Count > 0 && this.RootTable.SortKeys[0].Column == column)
                {
                    sortedBySearchColumn = true;
                }
                else
                {
                    sortedBySearchColumn = false;
                }
                // In that case every search starts at -1 rather than at the current row, and a
                // miss clears the prefix so the next keystroke starts a fresh word.
                if (sortedBySearchColumn)
                {
                    if (!this.Find(column, ConditionOperator.BeginsWith, this.searchText, -1, 1))
                    {
                        this.searchText = "";
                    }
                }
                else
                {
                    // Otherwise it searches from the current row first and retries from -1. The
                    // prefix is cleared only when both searches fail.
                    int pos = this.Row;
                    if (pos < 0)
                    {
                        pos = -1;
                    }
                    if (!this.Find(column, ConditionOperator.BeginsWith, this.searchText, pos, 1))
                    {
                        if (!this.Find(column, ConditionOperator.BeginsWith, this.searchText, -1, 1))
                        {
                            this.searchText = "";
                        }
                    }
                }
                if (this.searchTimer != null)
                {
                    // An empty prefix disposes the timer and sets it to null, so the next
                    // keystroke creates a new one. A non-empty prefix restarts the countdown.
                    if (this.searchText.Length == 0)
                    {
                        this.searchTimer.Dispose();
                        this.searchTimer = null;
                    }
                    else
                    {
                        this.searchTimer.Start();
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Fires after 5000 ms without a keystroke. It clears the prefix and releases the timer, so
        /// the next character begins a new search.
        /// </summary>
        private void SearchTimer_Tick(object sender, EventArgs e)
        {
            this.searchText = "";
            this.searchTimer.Stop();
            this.searchTimer.Dispose();
            this.searchTimer = null;
        }
        /// <summary>
        /// Same as the three-argument overload with no filter condition.
        /// </summary>
        public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction)
        {
            return this.GetTotal(column, aggregateFunction, null);
        }
        /// <summary>
        /// Asks the root row for the aggregate, after converting the function through JNSEB.a.
        /// Returns null when there is no root row.
        /// </summary>
        public object GetTotal(GridEXColumn column, AggregateFunction aggregateFunction, GridEXFilterCondition filterCondition)
        {
            if (this.dataSourceManager.RootRow != null)
            {
                return this.dataSourceManager.RootRow.GetTotal(column, Janus.Windows.GridEX.Data.DataEnumConverter.Convert(aggregateFunction), filterCondition);
            }
            return null;
        }
        /// <summary>
        /// Reads the file version of the assembly's file, found by turning its escaped code base
        /// URI into a local path.
        /// </summary>
        public static string GetGridEXVersionString()
        {
            string path = new Uri(typeof(GridEX).Assembly.EscapedCodeBase).LocalPath;
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
            return info.FileVersion;
        }
        [Description("Determines when the control updates the data source."), DefaultValue(UpdateMode.RowUpdate)]        public UpdateMode UpdateMode
        {
            get
            { 
                return this.updateMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(UpdateMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Setting the same mode again does nothing. When the mode changes away from
                // CellUpdate, UpdateData runs first so pending cell changes are committed under
                // the old mode.
                if (this.updateMode != value)
                {
                    if (this.updateMode == UpdateMode.CellUpdate)
                    {
                        this.UpdateData();
                    }
                    this.updateMode = value;
                    // Entering CellUpdate converts the two Continue actions that the
                    // InvalidValueAction setter refuses in this mode. Continue becomes
                    // DiscardChanges, and ContinueAndShowErrorMessage becomes
                    // DiscardChangesAndShowErrorMessage.
                    if (this.updateMode == UpdateMode.CellUpdate)
                    {
                        if (this.invalidValueAction == InvalidValueAction.Continue)
                        {
                            this.invalidValueAction = InvalidValueAction.DiscardChanges;
                        }
                        else
                        {
                            if (this.invalidValueAction == InvalidValueAction.ContinueAndShowErrorMessage)
                            {
                                this.invalidValueAction = InvalidValueAction.DiscardChangesAndShowErrorMessage;
                            }
                        }
                    }
                }
            }
        }
        [Description("Indicates whether the error image is shown in cells with errors."), DefaultValue(true)]        public bool ShowErrors
        {
            get
            { 
                return this.showErrors;
            }
            set
            {
                // Relayout() runs only on a real change.
                if (value != this.showErrors)
                {
                    this.showErrors = value;
                    this.Relayout();
                }
            }
        }
        /// <summary>
        /// Chooses the error image. A non-empty ErrorImageKey wins. Otherwise an index of -2 gives
        /// the bitmap from GridImageResources.Image09 with magenta made transparent, and any other index goes to
        /// i(errorImageIndex).
        /// </summary>
        internal Image GetErrorImage()
        {
            if (this.errorImageKey.Length > 0)
            {
                return this.GetImage(this.errorImageKey);
            }
            if (this.errorImageIndex == -2)
            {
                Bitmap bp = GridImageResources.Image09;
                bp.MakeTransparent(Color.Magenta);
                return bp;
            }
            return this.GetImage(this.errorImageIndex);
        }
        [Description("The image list index value of the image displayed in rows and cells with errors."), DefaultValue(-2), Editor(typeof(ImageIndexEditor), typeof(UITypeEditor)), TypeConverter(typeof(Janus.Windows.GridEX.Design.ImageIndexConverter))]        public int ErrorImageIndex
        {
            get
            { 
                return this.errorImageIndex;
            }
            // Values below -2 throw. Any value other than -1 clears ErrorImageKey, so
            // ErrorImageKey "err" followed by ErrorImageIndex 3 makes GetErrorImage use index 3.
            set
            {
                if (value < -2)
                {
                    throw new ArgumentException();
                }
                if (this.errorImageIndex != value)
                {
                    this.errorImageIndex = value;
                    if (this.errorImageIndex != -1)
                    {
                        this.errorImageKey = "";
                    }
                    this.Relayout();
                }
            }
        }
        [Description("The key accessor for the error image in the ImageList."), TypeConverter(typeof(Janus.Windows.GridEX.Design.ImageIndexConverter)), Editor(typeof(ImageIndexEditor), typeof(UITypeEditor)), DefaultValue("")]        public string ErrorImageKey
        {
            get
            { 
                return this.errorImageKey;
            }
            // Null is stored as an empty string. A non-empty key sets the index to -1, which ties
            // the pair back to the image key in GetErrorImage.
            set
            {
                if (value == null)
                {
                    value = "";
                }
                if (this.errorImageKey != value)
                {
                    this.errorImageKey = value;
                    if (this.errorImageKey.Length > 0)
                    {
                        this.errorImageIndex = -1;
                    }
                    this.Relayout();
                }
            }
        }
        /// <summary>
        /// Returns the bounds of the card showing the given row position. It first calls t()
        /// repeatedly until layoutCurrent is true.
        /// </summary>
        public Rectangle GetCardBounds(int rowPosition)
        {
            while (!this.layoutCurrent)
            {
                this.t();
            }
            // When vf is 0, or no card in cardLayouts has the requested position, the result is
            // Rectangle.Empty.
            if (this.viewMode != 0)
            {
                foreach (CardLayoutInfo card in this.cardLayouts)
                {
                    if (card.gridEXRowValue.Position == rowPosition)
                    {
                        return AdjustCalcRectangle(card.GetBounds(), true);
                    }
                }
            }
            return Rectangle.Empty;
        }
        /// <summary>
        /// Selects all text in the current editor. When endingEditContainer exists, its t() editor is used, and
        /// nothing happens if t() is null.
        /// </summary>
        public void SelectCurrentCellText()
        {
            if (this.endingEditContainer != null)
            {
                if (this.endingEditContainer.EditTextBox != null)
                {
                    this.endingEditContainer.EditTextBox.SelectAll();
                }
            }
            else
            {
                // Otherwise, when editing is allowed, a(false, '\0', false) is called first, and
                // the edit text box is selected only when editContainer and EditTextBox both exist.
                if (this.EditMode != EditMode.EditOff)
                {
                    this.StartCellEdit(false, '\0', false);
                }
                if (this.editContainer != null && this.EditTextBox != null)
                {
                    this.EditTextBox.SelectAll();
                }
            }
        }
        [Description("Determines the behavior of the control when an invalid value has been entered by the user in a cell."), DefaultValue(InvalidValueAction.DiscardChanges)]        public InvalidValueAction InvalidValueAction
        {
            get
            { 
                return this.invalidValueAction;
            }
            // Rejects undefined values. In CellUpdate mode the two Continue actions throw unless
            // ul is set, matching the conversion done by the UpdateMode setter.
            set
            {
                if (!Enum.IsDefined(typeof(InvalidValueAction), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (this.updateMode == UpdateMode.CellUpdate && !this.ul)
                {
                    if (value == InvalidValueAction.Continue || value == InvalidValueAction.ContinueAndShowErrorMessage)
                    {
                        throw new InvalidOperationException("InvalidValueAction.Continue and InvalidValueAction.ContinueAndShowErrorMessage are not a valid value for InvalidValueAction property when UpdateMode property in set to UpdateMode.CellUpdate");
                    }
                }
                // Default is stored as DiscardChanges, so the property never reads back as Default.
                if (value == InvalidValueAction.Default)
                {
                    value = InvalidValueAction.DiscardChanges;
                }
                this.invalidValueAction = value;
            }
        }
        /// <summary>
        /// Treats letters and digits as input characters, so Windows Forms delivers them to this
        /// control instead of processing them as mnemonics.
        /// </summary>
        [UIPermission(SecurityAction.Assert, Window = UIPermissionWindow.AllWindows)]        protected override bool IsInputChar(char charCode)
        {
            if (char.IsLetterOrDigit(charCode))
            {
                return true;
            }
            return base.IsInputChar(charCode);
        }
        [Description("Specifies the number of columns at the left that are fixed in the control.\n\r Setting this property to -1 will make just the row header fixed."), DefaultValue(0)]        public int FrozenColumns
        {
            get
            { 
                return this.frozenColumns;
            }
            // -1 is the lowest accepted value; anything lower throws ArgumentOutOfRangeException.
            // Relayout() runs only when the value changes.
            set
            {
                if (value < -1)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (value != this.frozenColumns)
                {
                    this.frozenColumns = value;
                    this.Relayout();
                }
            }
        }
        /// <summary>
        /// Frozen column count actually in effect. It is 0 when vf is nonzero, or when xm is set
        /// and tablesValue holds more than one entry, and FrozenColumns otherwise.
        /// </summary>
        private int GetFrozenColumnCount()
        {
            if (this.viewMode != 0)
            {
                return 0;
            }
            if (this.xm && this.tablesValue.Count > 1)
            {
                return 0;
            }
            return this.frozenColumns;
        }
        /// <summary>
        /// True for layout items that are not baq and are neither preview rows nor table headers.
        /// </summary>
        private static bool i(LayoutItem item)
        {
            if (!item.Scrollable && item.ItemType != LayoutItemType.PreviewRow && item.ItemType != LayoutItemType.TableHeader)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Width of the frozen area for a row: the largest Right among its items that are not baq.
        /// For example, items ending at 80 and 140 give 140.
        /// </summary>
        private int GetFrozenWidth(LayoutRowInfo row)
        {
            if (this.viewMode == 0 && this.GetFrozenColumnCount() != 0)
            {
                // Rows whose table does not lay out plain columns (UseColumns) get 0. So do all rows when vf is
                // nonzero or no columns are frozen.
                if (row.Table.CellLayoutMode != CellLayoutMode.UseColumns)
                {
                    return 0;
                }
                int right = 0;
                Rectangle bounds;
                foreach (LayoutItem item in row.items)
                {
                    if (!item.Scrollable)
                    {
                        bounds = item.GetBounds();
                        if (bounds.Right > right)
                        {
                            right = bounds.Right;
                        }
                    }
                }
                return right;
            }
            return 0;
        }
        [DefaultValue(false), Browsable(false)]        public bool CurrentCellDroppedDown
        {
            get
            {
                return this.editContainer != null && this.editContainer.DroppedDown;
            }
            // Acts only on a change. It scrolls the current row into view and calls a(false, '\0',
            // false) before telling editContainer the new dropped state.
            set
            {
                if (this.CurrentCellDroppedDown != value)
                {
                    this.EnsureVisible();
                    this.StartCellEdit(false, '\0', false);
                    if (this.editContainer != null)
                    {
                        this.editContainer.DroppedDown = value;
                        // When opening with no mouse button held, the drop-down button from editContainer.DropControl
                        // is passed to JNSCK.a with true, unless it already has capture.
                        if (Control.MouseButtons == MouseButtons.None)
                        {
                            if (value)
                            {
                                Control btn = this.editContainer.DropControl;
                                if (btn != null && !btn.Capture)
                                {
                                    JNSCK.SetCapture(btn, true);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Picks a cursor for the current mouse position, or returns null so the Cursor getter
        /// falls back to the base cursor.
        /// </summary>
        internal Cursor GetCursorAtMouse()
        {
            Cursor cursor = null;
            System.Drawing.Point p = this.PointToClient(Cursor.Position);
            if (this.viewMode == 0)
            {
                // When vf is 0, a hit in the row-select area gives the cursor from JNSCK.GetCursor(). A column edge from GetColumnEdgeAt,
                // or an item with a non-empty Text or a non-null GetImage(GetImageList()), then overrides it.
                if (this.IsRowSelectArea(p.X, p.Y))
                {
                    cursor = JNSCK.GetCursor();
                }
                LayoutItem splitter = this.GetColumnEdgeAt(p.X, p.Y);
                if (splitter != null)
                {
                    cursor = Cursors.VSplit;
                }
                else
                {
                    LayoutItem item = this.GetLinkItemAt(p.X, p.Y);
                    if (item != null && (item.Text.Length > 0 || item.GetImage(this.GetImageList()) != null))
                    {
                        cursor = Cursors.Hand;
                    }
                }
            }
            else
            {
                // Otherwise a hit on i, anything other than -1, gives SizeWE. Failing that, an
                // item with a non-empty Text or a non-null GetImage(GetImageList()) gives the hand cursor.
                int column = this.GetCardColumnSeparatorAt(p.X, p.Y);
                if (column != -1)
                {
                    cursor = Cursors.SizeWE;
                }
                else
                {
                    LayoutItem item = this.GetLinkItemAt(p.X, p.Y);
                    if (item != null)
                    {
                        if (item.Text.Length > 0 || item.GetImage(this.GetImageList()) != null)
                        {
                            cursor = Cursors.Hand;
                        }
                    }
                }
            }
            return cursor;
        }
        public override Cursor Cursor
        {
            get
            {
                // Until layoutCurrent is true the base cursor is returned and no hit testing runs.
                if (!this.layoutCurrent)
                    return base.Cursor;
                Cursor cursor = this.GetCursorAtMouse();
                if (cursor == null)
                {
                    return base.Cursor;
                }
                return cursor;
            }
            set
            {
                base.Cursor = value;
            }
        }
        [Obsolete("LayoutStream property will be removed in future versions. Use DesignTimeLayout property instead."), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue((String)null), Browsable(false)]        public Stream LayoutStream
        {
            // Reading always returns null. Setting a non-null stream loads it through
            // LoadLayoutFile, and setting null does nothing.
            get
            { 
                return null;
            }
            set
            {
                if (value != null)
                {
                    this.LoadLayoutFile(value);
                }
            }
        }
        /// <summary>
        /// Calls cjn on every stored format-style field, then runs Relayout() once after all of them.
        /// </summary>
        protected override void OnVisualStyleAreaChanged()
        {
            base.OnVisualStyleAreaChanged();
            this.tableHeaderFormatStyle.ClearCache();
            this.rowWithErrorsFormatStyle.ClearCache();
            this.linkFormatStyle.ClearCache();
            this.alternatingRowFormatStyle.ClearCache();
            this.cardCaptionFormatStyle.ClearCache();
            this.cardColumnHeaderFormatStyle.ClearCache();
            this.filterRowFormatStyle.ClearCache();
            this.groupByBoxFormatStyle.ClearCache();
            this.groupByBoxInfoFormatStyle.ClearCache();
            this.groupRowFormatStyle.ClearCache();
            this.groupTotalRowFormatStyle.ClearCache();
            this.headerFormatStyleValue.ClearCache();
            this.rowHeaderFormatStyle.ClearCache();
            this.previewRowFormatStyle.ClearCache();
            this.rowFormatStyleValue.ClearCache();
            this.selectedFormatStyleValue.ClearCache();
            this.selectedInactiveFormatStyle.ClearCache();
            this.totalRowFormatStyle.ClearCache();
            this.focusCellFormatStyle.ClearCache();
            this.Relayout();
        }
        /// <summary>
        /// Background colour for a predefined style, read from the controlStyle colour table under the
        /// matching GridColors entry. Styles without an entry, such as NewRowFormatStyle, give
        /// Color.Empty.
        /// </summary>
        internal Color GetPredefinedBackColor(PredefinedStyle i)
        {
            switch (i)
            {
                case PredefinedStyle.GroupByBoxFormatStyle:
                    return this.controlStyle.Stylers.GroupByBox.ColorTable.GetColor(GridColors.GroupByBox);
                case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return this.controlStyle.Stylers.GroupByBox.ColorTable.GetColor(GridColors.GroupByBoxInfo);
                case PredefinedStyle.HeaderFormatStyle:
                case PredefinedStyle.RowHeaderFormatStyle:
                    return this.controlStyle.Stylers.Headers.ColorTable.GetColor(GridColors.Header);
                case PredefinedStyle.GroupRowFormatStyle:
                    return this.controlStyle.Stylers.GroupRows.ColorTable.GetColor(GridColors.GroupRow);
                case PredefinedStyle.AlternatingRowFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.AlternatingRow);
                case PredefinedStyle.CardCaptionFormatStyle:
                    return this.controlStyle.Stylers.Cards.ColorTable.GetColor(GridColors.CardCaption);
                case PredefinedStyle.SelectedInactiveFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.SelectedInactive);
                case PredefinedStyle.RowFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.WindowColor);
                case PredefinedStyle.SelectedFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.HighlightColor);
                case PredefinedStyle.NewRowFormatStyle:
                case PredefinedStyle.GroupTotalRowFormatStyle:
                case PredefinedStyle.TotalRowFormatStyle:
                case PredefinedStyle.PreviewRowFormatStyle:
                case PredefinedStyle.FilterRowFormatStyle:
                case PredefinedStyle.CardColumnHeaderFormatStyle:
                case PredefinedStyle.LinkFormatStyle:
                case PredefinedStyle.RowWithErrorsFormatStyle:
                case PredefinedStyle.TableHeaderFormatStyle:
                case PredefinedStyle.FocusCellFormatStyle:
                    return Color.Empty;
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Gradient colour for a style. Only the styles listed have one; all others give
        /// Color.Empty.
        /// </summary>
        internal Color GetPredefinedGradientColor(PredefinedStyle i)
        {
            switch (i)
            {
                case PredefinedStyle.SelectedFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.HighlightColor);
                case PredefinedStyle.GroupByBoxFormatStyle:
                    return this.controlStyle.Stylers.GroupByBox.ColorTable.GetColor(GridColors.GroupByBoxGradient);
                case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return this.controlStyle.Stylers.GroupByBox.ColorTable.GetColor(GridColors.GroupByBoxInfoGradient);
                case PredefinedStyle.HeaderFormatStyle:
                case PredefinedStyle.RowHeaderFormatStyle:
                    return this.controlStyle.Stylers.Headers.ColorTable.GetColor(GridColors.HeaderGradient);
                case PredefinedStyle.GroupRowFormatStyle:
                    return this.controlStyle.Stylers.GroupRows.ColorTable.GetColor(GridColors.GroupRowGradient);
                case PredefinedStyle.CardCaptionFormatStyle:
                    return this.controlStyle.Stylers.Cards.ColorTable.GetColor(GridColors.CardCaptionGradient);
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Text colour for a style, read from the same controlStyle chains as the background colours.
        /// </summary>
        internal Color GetPredefinedForeColor(PredefinedStyle i)
        {
            switch (i)
            {
                case PredefinedStyle.RowFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.WindowTextColor);
                case PredefinedStyle.GroupByBoxInfoFormatStyle:
                    return this.controlStyle.Stylers.GroupByBox.ColorTable.GetColor(GridColors.GroupByBoxInfoText);
                case PredefinedStyle.HeaderFormatStyle:
                case PredefinedStyle.RowHeaderFormatStyle:
                    return this.controlStyle.Stylers.Headers.ColorTable.GetColor(GridColors.HeaderText);
                case PredefinedStyle.GroupRowFormatStyle:
                    // Outlook2003 group rows use GlyphColor when c().a() is not null. Otherwise
                    // they use Highlight when bmo is set and ControlDark when it is not. Other
                    // group row styles use GroupRowText.
                    if (this.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
                    {
                        if (this.controlStyle.Stylers.GroupRows.GetOffice2007Renderer() != null)
                        {
                            return this.controlStyle.Stylers.GroupRows.GetOffice2007Renderer().GlyphColor;
                        }
                        if (this.controlStyle.Stylers.GroupRows.UseThemes)
                        {
                            return SystemColors.Highlight;
                        }
                        return SystemColors.ControlDark;
                    }
                    return this.controlStyle.Stylers.GroupRows.ColorTable.GetColor(GridColors.GroupRowText);
                case PredefinedStyle.CardCaptionFormatStyle:
                    return this.controlStyle.Stylers.Cards.ColorTable.GetColor(GridColors.CardCaptionText);
                case PredefinedStyle.SelectedFormatStyle:
                    return this.controlStyle.Stylers.GridLines.ColorTable.GetColor(GridColors.HighlightTextColor);
                default:
                    return Color.Empty;
            }
        }
        /// <summary>
        /// Discards the pending edit by clearing DataChanged, without writing anything to the data
        /// source.
        /// </summary>
        public void CancelCurrentEdit()
        {
            this.DataChanged = false;
        }
        /// <summary>
        /// Sets aey to true while the control holds focus. Without focus, aey is true unless hideSelection is
        /// HideSelection.HideSelection.
        /// </summary>
        private void by()
        {
            if (this.ContainsFocus)
            {
                this.aey = true;
            }
            else
            {
                this.aey = this.hideSelection != HideSelection.HideSelection;
            }
        }
        /// <summary>
        /// Reports whether a layout item belongs to a selected row. Items with no bat or no row are
        /// never selected.
        /// </summary>
        private static bool IsItemOfSelectedRow(LayoutItem item)
        {
            switch (item.ItemType)
            {
                case LayoutItemType.Cell:
                case LayoutItemType.GroupHeaderRow:
                case LayoutItemType.GroupExpandBox:
                case LayoutItemType.GroupTotalCell:
                    {
                        if (item.LayoutRow == null || item.LayoutRow.GridEXRow == null)
                        {
                            return false;
                        }
                        return item.LayoutRow.GridEXRow.Selected;
                    }
                case LayoutItemType.CardCaption:
                case LayoutItemType.CardExpandBox:
                    {
                        if (item.LayoutRow == null || item.LayoutRow.GridEXRow == null)
                        {
                            return false;
                        }
                        return item.LayoutRow.GridEXRow.Selected;
                    }
                // An empty cell counts as selected only when its row is a selected GroupFooter.
                case LayoutItemType.EmptyCell:
                    {
                        return item.LayoutRow != null && item.LayoutRow.GridEXRow != null && item.LayoutRow.GridEXRow.RowType == RowType.GroupFooter && item.LayoutRow.GridEXRow.Selected;
                    }
                default:
                    return false;
            }
        }
    }
}
