/*
 * Part of the GridEX grid control. It commits or cancels the edit of the row held in currentGridEXRow, and turns
 * filter-row cells into one AND-joined filter on the root table. It also stores card-view and
 * appearance settings that relayout through Relayout() or repaint, moves between root-table records for
 * the record navigator, and keeps a single field chooser window. Most paths share the row in currentGridEXRow,
 * the filter row in filterRow and the data source object dataSourceManager. They end with Relayout(), and moves end with SelectCurrentRowOnly(),
 * so the display follows every change. Edits are committed through aL before a new record is
 * started, because MoveToNewRecord calls UpdateData first.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Data;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using DictionaryEntry = System.Collections.DictionaryEntry;
using System.Security.Permissions;
using Janus.Windows.Common.Layouts;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Janus.Windows.GridEX
{
    public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, Janus.Data.ISupportFilterEditor, System.Configuration.IPersistComponentSettings, IDropListOwner
    {
        /// <summary>
        /// Returns false when tryEndEdit() fails, when the filter row declines to filter, when i(tmp)
        /// rejects the row, or when any exception is caught. Returns true after a commit, after a
        /// cancel, or when nothing changed. A filter row is not committed as data; it goes to
        /// ApplyFilterRow(false), which returns false in WhenReturnKeyIsPressed mode because that call is not
        /// forced.
        /// </summary>
        private bool aL()
        {
            try
            {
                if (!tryEndEdit())
                    return false;
                if (currentGridEXRow.RowType == RowType.FilterRow)
                {
                    return ApplyFilterRow(false);
                }
                if (currentGridEXRow.DataChanged)
                {
                    // Only rows whose GetJanusRow() result is a JanusDataRow or JanusNewDataRow are
                    // committed; any other result skips straight to the final return true.
                    if (currentGridEXRow.GetJanusRow() is Janus.Data.JanusDataRow || currentGridEXRow.GetJanusRow() is Janus.Data.JanusNewDataRow)
                    {
                        // ensureEdit() may replace currentGridEXRow, so the row is saved in tmp and put back before it
                        // is validated and written.
                        GridEXRow tmp = currentGridEXRow;
                        ensureEdit();
                        currentGridEXRow = tmp;
                        // When AddingRecord or UpdatingRecord refuses the row (canUpdateRow), InvalidateRow(currentGridEXRow) is
                        // called and the edit stays open, so the caller sees false and the row is not ended.
                        if (!canUpdateRow(tmp))
                        {
                            InvalidateRow(currentGridEXRow);
                            return false;
                        }
                        // A row that was entered but not changed counts as a commit that
                        // succeeded, with no EndEdit and no Added or Updated event.
                        if (!DataChanged)
                            return true;
                        // xr and movingCurrencyManager stay true from here until EndEdit returns; the catch block
                        // resets xr and movingCurrencyManager (and suspendEnsureVisible) so the flags are never left set after a failure.
                        xr = true;
                        object dataRow = currentGridEXRow.DataRow;
                        // A DataRowView is unwrapped to its underlying DataRow, because that is
                        // the object later handed to dataSourceManager.FindDataRow to find the row again after
                        // EndEdit.
                        if (dataRow is System.Data.DataRowView)
                            dataRow = ((System.Data.DataRowView)dataRow).Row;
                        movingCurrencyManager = true;
                        // A cell's value is written to the data row as it changes, so only the
                        // unchanged cells of a new record get the column DefaultValue here.
                        // UnboundFetch columns are never written.
                        {
                            //fill with default value in a new row
                            if (currentGridEXRow.RowType == RowType.NewRecord)
                            {
                                // In the other update modes only the default values of a new
                                // record are filled here. A cell the user changed keeps its value,
                                // because defaults apply only where DataChanged is false.
                                foreach (GridEXCell tempCell in currentGridEXRow.Cells)
                                {
                                    if (tempCell.Column.BoundMode != ColumnBoundMode.UnboundFetch)
                                    {
                                        if (tempCell.Column.DefaultValue != null && !tempCell.DataChanged)
                                            tempCell.Column.SetRowValue(currentGridEXRow.GetJanusRow(), tempCell.Column.DefaultValue);
                                    }
                                }
                            }
                        }
                        // The row is kept in tempRow because currentGridEXRow is replaced below; its RowType
                        // decides whether RecordAdded or RecordUpdated is raised.
                        GridEXRow tempRow = currentGridEXRow;
                        currentGridEXRow.EndEdit();
                        xr = false;
                        movingCurrencyManager = false;
                        // After EndEdit the grid row is looked up again from the data row. If the
                        // data row is not found, or GetGridEXRow(dr, true) gives null, the old currentGridEXRow is kept.
                        JanusRow dr = dataSourceManager.FindDataRow(dataRow);
                        GridEXRow newRow = dr == null ? null : this.GetGridEXRow(dr, true);
                        if (newRow == null)
                            newRow = currentGridEXRow;
                        currentGridEXRow = newRow;
                        // SelectCurrentRowOnly() is called only when the row is not already selected, so a committed
                        // row ends up selected.
                        if (currentGridEXRow != null && !currentGridEXRow.Selected)
                            SelectCurrentRowOnly();
                        // afl holds the committed row only while the Added or Updated event runs;
                        // the finally block clears it even if a handler throws.
                        afl = newRow;
                        try
                        {
                            if (tempRow.RowType == RowType.NewRecord)
                            {
                                OnRecordAdded(EventArgs.Empty);
                            }
                            else
                            {
                                OnRecordUpdated(EventArgs.Empty);
                            }
                        }
                        finally
                        {
                            afl = null;
                        }
                    }
                }
                else
                {
                    // When currentGridEXRow.DataChanged is false the pending edit is cancelled instead, with movingCurrencyManager set for
                    // the duration of CancelEdit.
                    movingCurrencyManager = true;
                    currentGridEXRow.CancelEdit();
                    movingCurrencyManager = false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the commit resets suspendEnsureVisible, xr and movingCurrencyManager, is passed to a(ex, true), and
                // makes the method return false instead of propagating.
                suspendEnsureVisible = false;
                xr = false;
                movingCurrencyManager = false;
                HandleAnError(ex, true);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Raises GetNewRow and returns whatever object the handler stored in NewRow; the argument
        /// e is not read by this method.
        /// </summary>
        internal object GetNewRowObject(JanusNewDataRow e)
        {
            GetNewRowEventArgs args = new GetNewRowEventArgs();
            OnGetNewRow(args);
            return args.NewRow;
        }
        #region Card View
        /// <summary>
        /// The width of a card.
        /// </summary>
        /// <remarks>
        /// This property is not relevant when <see cref="GridEX.View">View</see> property is set to SingleCard.
        /// In such a case, the width of the card covers all the visible card area.
        /// If you want to change the width of a Single Card view, set <see cref="GridEX.CardSpacing">CardSpacing</see>.
        /// </remarks>
        [DefaultValue(250)]
        [Category("Card View")]
        [Description("The width, in pixels, of cards.")]
        public int CardWidth
        {
            // In SingleCard view the stored width is ignored and the card fills the client width
            // minus spacing on both sides. For example, a 500 pixel client area with CardSpacing
            // 12 gives 500 - 24 = 476.
            get
            {
                return viewMode == View.SingleCard ? ClientRectangle.Width - CardSpacing * 2 : cardWidthValue;
            }
            set
            {
                // The new width is always stored in cardWidthValue, but layout is redone only in CardView; in
                // SingleCard the getter computes the width instead.
                if (value != cardWidthValue)
                {
                    cardWidthValue = value;
                    if (View == View.CardView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Text used as prefix in card captions.
        /// </summary>
        [DefaultValue("")]
        [Description("Text used as prefix in card captions.")]
        [Localizable(true)]
        [Category("Card View")]
        public string CardCaptionPrefix
        {
            get
            {
                return cardCaptionPrefix;
            }
            set
            {
                // The prefix changes card captions only in CardView, so relayout happens only
                // there.
                if (value != cardCaptionPrefix)
                {
                    cardCaptionPrefix = value;
                    if (viewMode == View.CardView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// The space, in pixels, between cards.
        /// </summary>
        [DefaultValue(12)]
        [Category("Card View")]
        [Description("The space, in pixels, between cards.")]
        public int CardSpacing
        {
            get
            {
                return cardSpacingValue;
            }
            set
            {
                // Spacing affects both card views, so any view other than TableView is laid out
                // again.
                if (value != cardSpacingValue)
                {
                    cardSpacingValue = value;
                    if (viewMode != View.TableView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Specifies the space between fields inside a card.
        /// </summary>
        [DefaultValue(0)]
        [Description("Specifies the space between fields inside a card.")]
        public int CardInnerSpacing
        {
            get
            {
                return cardInnerSpacing;
            }
            set
            {
                // Negative spacing throws ArgumentOutOfRangeException; zero is allowed and is the
                // default.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                if (cardInnerSpacing != value)
                {
                    cardInnerSpacing = value;
                    if (viewMode != View.TableView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether cards have borders.
        /// </summary>
        [Category("Card View")]
        [DefaultValue(true)]
        [Description("Indicates whether cards have borders.")]
        public bool CardBorders
        {
            get
            {
                return cardBorders;
            }
            set
            {
                // Borders only change how cards are painted, so a repaint is enough and no
                // relayout is done.
                if (value != cardBorders)
                {
                    cardBorders = value;
                    if (viewMode != View.TableView)
                    {
                        Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Specfies how grid lines are drawn inside a card.
        /// </summary>
        [Category("Card View")]
        [Description("Specfies how grid lines are drawn inside a card.")]
        [DefaultValue(CardViewGridlines.None)]
        public CardViewGridlines CardViewGridlines
        {
            get
            {
                return cardViewGridlines;
            }
            set
            {
                // Values outside the enum, such as a cast integer with no named member, throw
                // InvalidEnumArgumentException before anything is stored.
                if (!Enum.IsDefined(typeof(CardViewGridlines), value))
                    throw new InvalidEnumArgumentException();
                if (cardViewGridlines != value)
                {
                    cardViewGridlines = value;
                    if (viewMode != View.TableView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether empty fields should be shown in a card.
        /// </summary>
        [Category("Card View")]
        [DefaultValue(true)]
        [Description("Indicates whether empty fields should be shown in a card.")]
        public bool ShowEmptyFields
        {
            get
            {
                return showEmptyFields;
            }
            set
            {
                if (value != showEmptyFields)
                {
                    showEmptyFields = value;
                    if (viewMode == View.CardView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether the control should sort rows when user clicks in a column header.
        /// </summary>
        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Indicates whether the control should sort rows when user clicks in a column header.")]
        public bool AutomaticSort
        {
            // The flag is only stored here; nothing is redrawn when it changes.
            get
            {
                return yv;
            }
            set
            {
                if (value != yv)
                {
                    yv = value;
                }
            }
        }
        /// <summary>
        /// Indicates whether the user can resize cards.
        /// </summary>
        [Category("Card View")]
        [DefaultValue(true)]
        [Description("Indicates whether the user can resize cards.")]
        public bool AllowCardSizing
        {
            get
            {
                return allowCardSizing;
            }
            set
            {
                if (value != allowCardSizing)
                {
                    allowCardSizing = value;
                    if (viewMode == View.CardView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether cards can be expanded and collapsed
        /// </summary>
        [Category("Card View")]
        [DefaultValue(true)]
        [Description("Indicates whether cards can be expanded and collapsed")]
        public bool ExpandableCards
        {
            get
            {
                return expandableCards;
            }
            set
            {
                // Turning the option off first calls ExpandCards, so no card is left collapsed
                // once cards can no longer be expanded or collapsed.
                if (value != expandableCards)
                {
                    expandableCards = value;
                    if (!expandableCards)
                    {
                        ExpandCards();
                    }
                    if (viewMode != View.TableView)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Indicates whether caption bars are shown in a card caption.
        /// </summary>

        [Category("Card View")]
        [DefaultValue(true)]
        [Description("Indicates whether card caption bars are shown.")]
        public bool CardHeaders
        {
            get
            {
                return cardHeaders;
            }
            set
            {
                // Caption bars matter in CardView and also in TableView here, so relayout is
                // skipped only for SingleCard.
                if (value != cardHeaders)
                {
                    cardHeaders = value;
                    if (viewMode != View.SingleCard)
                    {
                        Relayout();
                    }
                }
            }
        }
        /// <summary>
        /// Collapses all cards in a card view.
        /// </summary>
        public void CollapseCards()
        {
            // Rows are collapsed only outside TableView and when a row manager exists, but Relayout()
            // runs in every case. Each row is changed through JanusRowHelper.GetRowState(row).SetCardExpanded(false).
            if (viewMode != View.TableView && aR() != null)
            {
                for (int i = 0; i < aR().Count; i++)
                {
                    JanusRow row = aR()[i];
                    JanusRowHelper.GetRowState(row).SetCardExpanded(false);
                }
            }
            Relayout();
        }
        /// <summary>
        /// Expands all cards in a card view.
        /// </summary>
        public void ExpandCards()
        {
            // aR() returns null only when dataSourceManager is null, so this check also guards the aR() calls in
            // the loop. Unlike CollapseCards, this runs in any view, which lets the
            // ExpandableCards setter call it freely.
            if (dataSourceManager != null)
            {
                for (int i = 0; i < aR().Count; i++)
                {
                    JanusRow row = aR()[i];
                    JanusRowHelper.GetRowState(row).SetCardExpanded(true);
                }
            }
            Relayout();
        }
        #endregion
        #region Highlighted Row Behavior
        /// <summary>
        /// Indicates how selected items will be displayed when the GridEX control is not focused.
        /// </summary>
        [DefaultValue(HideSelection.HideSelection)]
        [Category("Appearance")]
        [Description("Indicates how selected items will be displayed when the GridEX control is not focused.")]
        public HideSelection HideSelection
        {
            get { return hideSelection; }
            set
            {
                // Undefined enum values are rejected. When the control does not contain focus,
                // InvalidateSelectedRows() is called so the new setting shows at once. While focused, the setting only
                // takes effect once focus leaves.
                if (!Enum.IsDefined(typeof(HideSelection), value))
                    throw new InvalidEnumArgumentException();
                if (value != hideSelection)
                {
                    hideSelection = value;
                    if (!this.ContainsFocus)
                    {
                        InvalidateSelectedRows();
                    }
                }

            }
        }
        #endregion

        #region Background image.
        [DefaultValue(BackgroundImageDrawMode.Center)]
        [Category("Appearance")]
        [Description("Indicates how the background image should be drawn.")]
        public BackgroundImageDrawMode BackgroundImageDrawMode
        {
            get { return backgroundImageDrawMode; }
            set
            {
                // Invalid modes throw InvalidEnumArgumentException; a valid change repaints so the
                // image is drawn in the new mode.
                if (!Enum.IsDefined(typeof (BackgroundImageDrawMode), value))
                    throw new InvalidEnumArgumentException();
                if (value != backgroundImageDrawMode)
                {
                    backgroundImageDrawMode = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Hidden from the designer and editor; the getter returns the base value and assignments
        /// are ignored, so drawing is controlled only through BackgroundImageDrawMode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public new ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { }
        }
        #endregion

        /// <summary>
        /// Text size affects row heights and card sizes, so layout is redone after the base class
        /// handles the change.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Relayout();
        }

        #region Alternating Format
        /// <summary>
        /// Indicates whether the control should paint every other row using the AlternatingRowFormatStyle settings
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("Indicates whether the control should paint every other row using the AlternatingRowFormatStyle settings")]
        public bool AlternatingColors
        {
            get
            {
                return alternatingColors;
            }
            set
            {
                if (value != alternatingColors)
                {
                    alternatingColors = value;
                    Relayout();
                }
            }
        }
        #endregion

        #region Hierarchical grid design
        /// <summary>
        /// The distance, in pixels, between tables in hierarchical mode.
        /// </summary>
        [Category("Table View")]
        [DefaultValue(4)]
        [Description("The distance, in pixels, between tables in hierarchical mode.")]
        public int TableSpacing
        {
            // Negative values throw. The new value is stored without a relayout or repaint, so it
            // shows only at the next layout pass.
            get
            {
                return tableSpacing;
            }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException();
                if (value != TableSpacing)
                {
                    tableSpacing = value;
                }
            }
        }
        #endregion

        #region Internal Miscellaneous Methods
        /// <summary>
        /// Does nothing unless currentGridEXRow's row exists, a row manager exists and its index is not
        /// suspended. When the row belongs to dataSourceManager and forceChanged is true, the row at the same Row
        /// position is fetched again and its selection rebuilt. When the row belongs to another
        /// data source manager, the grid repositions from currencyManager.Current instead. If the row belongs to
        /// dataSourceManager and forceChanged is false, nothing happens.
        /// </summary>
        internal void l(bool forceChanged)
        {
            if (currentGridEXRow != null && currentGridEXRow.GetJanusRow() != null && aR() != null && !aR().IsIndexSuspend)
            {
                if (currentGridEXRow.GetJanusRow().DataSourceManager == dataSourceManager)
                {
                    if (forceChanged)
                    {
                        GridEXSelectedItem item = null;
                        // The selected item at the row position is found first, before the row
                        // object is replaced.
                        for (int i = 0; i < selectedItems.Count; i++)
                        {
                            GridEXSelectedItem tmp = selectedItems[i];
                            if (tmp.Position == Row)
                            {
                                item = tmp;
                                break;
                            }
                        }
                        int oldRow = Row;
                        currentGridEXRow = null;
                        // If IsValidRowPosition(oldRow) fails, the grid calls SetRowAndSelect(-3) and stops, so currentGridEXRow stays null and
                        // the selection is not rebuilt.
                        if (!IsValidRowPosition(oldRow))
                        {
                            SetRowAndSelect(-3);
                            return;
                        }
                        currentGridEXRow = GetRow(oldRow);
                        // The selection list is cleared with selectedItems.Clear(). Only a fresh item for the
                        // refetched row is added back, when that row is selected (as it was before the clear
                        // unselected the rows), and the list is then sorted again.
                        bool keepSelected = currentGridEXRow != null && currentGridEXRow.Selected;
                        selectedItems.Clear();
                        if (keepSelected)
                        {
                            JanusRowHelper.GetRowState(currentGridEXRow.GetJanusRow()).SetSelected(true);
                            selectedItems.Add(new GridEXSelectedItem(this, currentGridEXRow.GetJanusRow()));
                            selectedItems.Sort();
                        }
                        Relayout();
                        return;
                    }
                }
                else
                {
                    // The old row came from another data source manager, so currentGridEXRow is dropped and the
                    // row is found again from currencyManager.Current.
                    currentGridEXRow = null;
                    if (currencyManager != null)
                    {
                        if (currencyManager != null && currencyManager.Position >= 0)
                        {
                            JanusRow data = dataSourceManager.FindDataRow(currencyManager.Current);
                            if (data != null)
                            {
                                // A data row with RowManagerPosition -1 has no displayed position.
                                // The loop walks up ParentRow until it finds an ancestor that has
                                // one, and moves there; with none, it falls back to SetRowAndSelect(0).
                                if (data.RowManagerPosition != -1)
                                {
                                    SetRowAndSelect(data.RowManagerPosition);
                                    return;
                                }
                                else
                                {
                                    while ((data = data.ParentRow) != null && data.RowManagerPosition == -1) ;
                                    if (data != null && data.RowManagerPosition != -1)
                                    {
                                        SetRowAndSelect(data.RowManagerPosition);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    SetRowAndSelect(0);
                }
            }
        }
        /// <summary>
        /// For a table row only its total row is passed to c. For a group row both the group row
        /// and its total row are passed to c. Any other row kind has no total row, so nothing is
        /// done.
        /// </summary>
        internal void i(JanusRow row)
        {
            JanusRow totalRow = null;
            if (row is JanusTableRow)
            {
                totalRow = ((JanusTableRow)row).TotalRow;
            }
            else if (row is JanusGroupRow)
            {
                c(row);
                totalRow = ((JanusGroupRow)row).TotalRow;
            }
            if (totalRow != null)
                c(totalRow);
        }
        /// <summary>
        /// Rebuilds the display after a data change. A row that has no data row, or that belongs to
        /// a manager other than dataSourceManager, always forces the full re-fetch in l. A filter row is kept as
        /// is and not re-fetched.
        /// </summary>
        internal void m(bool forceChanged)
        {
            if (currentGridEXRow != null)
            {
                if (currentGridEXRow.GetJanusRow() == null || currentGridEXRow.GetJanusRow().DataSourceManager != dataSourceManager)
                    forceChanged = true;
            }
            rowMap.b();
            Relayout();
            if (currentGridEXRow != null)
                if (currentGridEXRow.RowType != RowType.FilterRow)
                    l(forceChanged);
            Hashtable ht = null;
            if (filterRow != null && FilterMode != FilterMode.None)
            {
                // The old filter cell values are saved in a Hashtable keyed by column object.
                // After GetFilterRow() builds a new filter row, a column keeps its typed value only if the
                // same column object is still in RootTable.Columns.
                if (RootTable != null && RootTable.Columns.Count > 0)
                {
                    ht = new Hashtable();
                    for (int i = 0; i < filterRow.Cells.Count; i++)
                    {
                        ht.Add(filterRow.Cells[i].Column, filterRow.Cells[i].Value);
                    }
                }
                filterRow = null;
                filterRow = GetFilterRow();
                for (int i = 0; i < RootTable.Columns.Count; i++)
                {
                    GridEXCell dataCell = filterRow.Cells[i];
                    // Saved values are put back with a(value, false). A column that is new since
                    // the last build finds no key and its cell stays empty.
                    if (ht.ContainsKey(dataCell.Column))
                        dataCell.SetValue(ht[dataCell.Column], false);
                }
            }
            Relayout();
        }
        /// <summary>
        /// Handlers are added and removed without a lock. The delegate is read, combined or
        /// removed, and swapped in with CompareExchange. If another thread changed ze in between,
        /// the swap fails and the loop tries again with the newer value.
        /// </summary>
        internal event EventHandler ResetDataSource
        {
            add
            {
                EventHandler handler2;
                EventHandler ze = this.ze;
                do
                {
                    handler2 = ze;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    ze = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.ze, handler3, handler2);
                }
                while (ze != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler ze = this.ze;
                do
                {
                    handler2 = ze;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    ze = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.ze, handler3, handler2);
                }
                while (ze != handler2);
            }
        }

        /// <summary>
        /// Raises ResetDataSource with this grid as sender, only when at least one handler is
        /// attached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnResetDataSource(EventArgs e)
        {
            if (ze != null)
            {
                ze(this, e);
            }
        }
        #endregion
        #region Filtering stuff
        /// <summary>
        /// Clears the filter row reference and asks the root table, through ClearFilters(), to drop its
        /// filter. With no RootTable only the filter row is cleared.
        /// </summary>
        public void RemoveFilters()
        {
            filterRow = null;
            if (RootTable != null)
            {
                RootTable.ClearFilters();
            }
        }
        /// <summary>
        /// Applies the filter row's contents. It returns false when the user-facing ApplyingFilter
        /// event is cancelled. It also returns false when the mode waits for the Return key and
        /// force is false. Otherwise it returns true, including when nothing was applied.
        /// </summary>
        bool ApplyFilterRow(bool force)
        {
            // zf is true while ApplyingFilter handlers run, so a nested call from a handler skips
            // the event and does not raise it again.
            if (!zf && currentGridEXRow != null && currentGridEXRow.RowType == RowType.FilterRow && currentGridEXRow.DataChanged)
            {
                if (FilterRowUpdateMode == FilterRowUpdateMode.WhenReturnKeyIsPressed && !force)
                    return false;
                zf = true;
                CancelEventArgs args = new CancelEventArgs(false);
                OnApplyingFilter(args);
                zf = false;
                if (args.Cancel)
                    return false;
            }
            // Conditions are built only in Automatic mode and only while currentGridEXRow is a filter row whose
            // a() is true; Manual mode goes to the else branch at the end.
            if (filterModeValue == FilterMode.Automatic && currentGridEXRow != null && currentGridEXRow.RowType == RowType.FilterRow && currentGridEXRow.DataChanged)
            {
                GridEXFilterCondition cond = new GridEXFilterCondition();
                GridEXFilterCondition c;
                foreach (GridEXCell cell in filterRow.Cells)
                {
                    object value = GetValue(cell.Column);
                    string cellText;
                    // For the column being edited, the live text box text is used, because the
                    // cell has not yet received it. Without a text box, a Value-compare column
                    // uses the formatted value and other columns use the cell text.
                    if (cell.Column == CurrentColumn)
                    {
                        if (EditTextBox != null)
                            cellText = EditTextBox.Text;
                        else
                            if (cell.Column.CompareTarget == ColumnCompareTarget.Value)
                            cellText = System.Convert.ToString(Janus.Windows.GridEX.EditControls.CellEditorContainer.FormatFilterValue(cell.Column, value));
                        else
                            cellText = cell.Text;
                    }
                    else
                        cellText = cell.Text;
                    // A cell adds a condition when JNSCK.IsNull(value) is false and its text is not
                    // empty. IsEmpty and NotIsEmpty columns always add one, since they need no
                    // operand.
                    if (!Janus.Windows.GridEX.Internal.JNSCK.IsNull(value) && !string.IsNullOrEmpty(cellText) || cell.Column.FilterRowComparison == ConditionOperator.NotIsEmpty || cell.Column.FilterRowComparison == ConditionOperator.IsEmpty)
                    {
                        bool forceArray = false;
                        if (value is Array)
                            forceArray = true;
                        else if (cell.Column.CompareTarget == ColumnCompareTarget.Text)
                            value = cellText;
                        string s = value as string;
                        // Array values become one In condition. For Text-compare columns the list
                        // is taken from the cell text split on commas and trimmed, so "a, b ,c"
                        // becomes "a", "b", "c".
                        if (forceArray)
                        {
                            if (cell.Column.CompareTarget == ColumnCompareTarget.Text)
                            {
                                string[] strs = cell.Text.Split(',');
                                for (int i = 0; i < strs.Length; i++)
                                {
                                    strs[i] = strs[i].Trim();
                                }
                                value = strs;
                            }
                            c = new GridEXFilterCondition(cell.Column, ConditionOperator.In, value);
                            cond.AddCondition(LogicalOperator.And, c);
                        }
                        else if (s != null)
                        {
                            // A lone "*" both starts and ends with "*", and Substring(1, -1) would
                            // throw. Turning it into "**" gives a Contains condition with an empty
                            // string.
                            if (s == "*")
                                s = "**";
                            // Wildcards pick the operator: "*abc*" gives Contains "abc", "abc*"
                            // gives BeginsWith "abc", and "*abc" gives EndsWith "abc". A string
                            // without wildcards uses the column's FilterRowComparison.
                            if (s.StartsWith("*") && s.EndsWith("*"))
                            {
                                s = s.Substring(1, s.Length - 2);
                                c = new GridEXFilterCondition(cell.Column, ConditionOperator.Contains, s);
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                            else if (s.EndsWith("*"))
                            {
                                c = new GridEXFilterCondition(cell.Column, ConditionOperator.BeginsWith, s.Substring(0, s.Length - 1));
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                            else if (s.StartsWith("*"))
                            {
                                s = s.Substring(1);
                                c = new GridEXFilterCondition(cell.Column, ConditionOperator.EndsWith, s);
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                            else
                            {
                                c = new GridEXFilterCondition(cell.Column, cell.Column.FilterRowComparison, s);
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                        }
                        else if (value is DateTime && ((DateTime)value).TimeOfDay.TotalMilliseconds == 0)
                        {
                            if (cell.Column.FilterRowComparison == ConditionOperator.Equal)
                            {
                                c = new GridEXFilterCondition(cell.Column, ConditionOperator.Between, value, ((DateTime)value).AddDays(1).AddTicks(-1));
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                            else if (cell.Column.FilterRowComparison == ConditionOperator.NotEqual)
                            {
                                c = new GridEXFilterCondition(cell.Column, ConditionOperator.NotBetween, value, ((DateTime)value).AddDays(1).AddTicks(-1));
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                            else
                            {
                                c = new GridEXFilterCondition(cell.Column, cell.Column.FilterRowComparison, value);
                                cond.AddCondition(LogicalOperator.And, c);
                            }
                        }
                        else
                        {
                            c = new GridEXFilterCondition(cell.Column, cell.Column.FilterRowComparison, value);
                            cond.AddCondition(LogicalOperator.And, c);
                        }
                    }
                }
                // The DataChanged flags of the filter cells and the filter row are cleared, so the
                // typed values are no longer treated as pending edits.
                if (filterRow != null)
                {
                    foreach (GridEXCell cell in filterRow.Cells)
                    {
                        if (cell.DataChanged)
                            cell.DataChanged = false;
                    }
                    filterRow.DataChanged = false;
                }
                // The selected column is saved before the filter is applied and restored
                // afterwards, so filtering does not change which column is active. zh is true
                // while the filter is applied.
                GridEXColumn currentColumn = this.currentGridEXColumn;
                zh = true;
                // With conditions, the filter is applied, b(filterRow, true) is called, the view scrolls
                // to the top and Row is set to -2 before t(). With none, the filter is removed and
                // zg records that no filter is active.
                if (cond.Conditions.Count > 0)
                {
                    zg = false;
                    RootTable.ApplyFilter(cond);
                    ChangeCurrentRow(filterRow, true);
                    FirstRow = 0;
                    Row = -2;
                    t();
                }
                else
                {
                    zg = true;
                    RootTable.RemoveFilter();
                    FirstRow = 0;
                }
                zh = false;
                this.CurrentColumn = currentColumn;
                OnFilterApplied(EventArgs.Empty);
            }
            else
            {
                // In Manual mode nothing is filtered here; only the change flags of the filter row
                // are reset, the same way as after an automatic filter.
                if (FilterMode == FilterMode.Manual)
                {
                    if (filterRow != null && filterRow.DataChanged && filterRow != null)
                    {
                        foreach (GridEXCell cell in filterRow.Cells)
                        {
                            if (cell.DataChanged)
                                cell.DataChanged = false;
                        }
                        filterRow.DataChanged = false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Determines if a filter row should be displayed and whether it filters row automatically.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(FilterMode.None)]
        [Description("Determines if a filter row should be displayed and whether it filters row automatically.")]
        public FilterMode FilterMode
        {
            get
            {
                return filterModeValue;
            }
            set
            {
                if (value != filterModeValue)
                {
                    // If currentGridEXRow is the filter row, tryEndEdit() is called before the mode changes. Switching
                    // to None also removes any filter, so hidden rows come back.
                    if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.FilterRow)
                    {
                        tryEndEdit();
                    }
                    filterModeValue = value;
                    if (filterModeValue == FilterMode.None)
                    {
                        RemoveFilters();
                    }
                    Relayout();
                }
            }
        }
        #endregion
        #region Move Rows Logic
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void OnNavigatorButtonClick(int button)
        {
            // Button indexes 0 to 4 map to first, previous, next, last and new record; any other
            // index only gives the focus back.
            switch (button)
            {
                case 0:
                    MoveFirst();
                    break;
                case 1:
                    MovePrevious();
                    break;
                case 2:
                    MoveNext();
                    break;
                case 3:
                    MoveLast();
                    break;
                case 4:
                    MoveToNewRecord();
                    break;
            }
            FocusGridOrEditor();
        }
        protected internal override void OnNavigatorMoveToRow(int row)
        {
            // Any exception from MoveTo, such as ArgumentOutOfRangeException for a position past
            // the last record, is not rethrown. The navigator is reset through aN() and the
            // built-in RecordNavigatorError text is reported through HandleAnError.
            try
            {
                MoveTo(row);
            }
            catch
            {
                aN();
                HandleAnError(new Exception(BuiltInTexts[GridEXBuiltInText.RecordNavigatorError]), true);
            }
            ActiveControl = null;
            FocusGridOrEditor();
        }
        /// <summary>
        /// Syncs recordNavigatorControl with currentGridEXRow, only when recordNavigatorControl is set. A root-table row passes its RecordPosition and
        /// whether it is the new record (the navigator then shows the position button). A child-table
        /// row passes the RecordPosition of the JanusRow given by JanusRowHelper.GetRootDataRow and false. With no row, -1 is passed.
        /// </summary>
        void aN()
        {
            if (recordNavigatorControl != null)
            {
                if (currentGridEXRow != null && currentGridEXRow.Table != null)
                {
                    if (currentGridEXRow.Table == RootTable)
                    {
                        recordNavigatorControl.Item = currentGridEXRow.GetJanusRow().RecordPosition;
                        recordNavigatorControl.ShowPositionButton = currentGridEXRow.RowType == RowType.NewRecord;
                    }
                    else
                    {
                        recordNavigatorControl.ShowPositionButton = false;
                        recordNavigatorControl.Item = ((JanusRow)JanusRowHelper.GetRootDataRow(currentGridEXRow.GetJanusRow())).RecordPosition;
                    }
                }
                else
                    recordNavigatorControl.Item = -1;
            }
        }
        /// <summary>
        /// Setting Position to the value it already has would change nothing, so in that case the
        /// handler CurrencyManager_PositionChanged is called directly to sync the grid anyway.
        /// </summary>
        public void MoveToRowIndex(int rowIndex)
        {
            if (currencyManager.Position != rowIndex)
                currencyManager.Position = rowIndex;
            else
                this.CurrencyManager_PositionChanged(currencyManager, EventArgs.Empty);
        }
        /// <summary>
        /// Position 0 goes through MoveFirst, which also scrolls to the top. Other positions must
        /// lie within the root table's data rows: with 5 rows, 1 to 4 are valid and 5 or -1 throw.
        /// Nothing happens, not even the range check, when RootTable or the root row is missing.
        /// </summary>
        public void MoveTo(int recordPosition)
        {
            if (recordPosition == 0)
            {
                MoveFirst();
                return;
            }
            if (RootTable != null && dataSourceManager.RootRow != null)
            {
                JanusRow[] drs = ((JanusRow)dataSourceManager.RootRow).GetDataRows(RootTable);
                if (recordPosition < 0 || recordPosition >= drs.Length)
                    throw new ArgumentOutOfRangeException();
                JanusRow dr = drs[recordPosition];
                if (dr != null)
                {
                    MoveTo(this.GetGridEXRow(dr));
                }
            }
        }
        /// <summary>
        /// A row from this grid is looked up again by its DataRow, so an outdated row object is
        /// replaced before it is scrolled into view, made current through SetCurrentRow and selected through
        /// SelectCurrentRowOnly. A row from another grid throws InvalidOperationException. A row with no GridEX is
        /// ignored. A null row sets Row to -3.
        /// </summary>
        public void MoveTo(GridEXRow row)
        {
            if (row != null)
            {
                if (row.GridEX == this)
                {
                    if (row.GetJanusRow() != null)
                    {
                        if (row.GetJanusRow().DataRow != null)
                        {
                            row = GetRow(row.GetJanusRow().DataRow);
                        }
                        row.GetJanusRow().EnsureVisible();
                        SetCurrentRow(row.Position);
                        SelectCurrentRowOnly();
                    }
                }
                else
                {
                    if (row.GridEX != null)
                        throw new InvalidOperationException();
                }
            }
            else
                Row = -3;
        }
        /// <summary>
        /// Scrolls to the top through FirstRow = 0 before moving, even when the root table has no
        /// data rows.
        /// </summary>
        public void MoveFirst()
        {
            if (RootTable != null && dataSourceManager.RootRow != null)
            {
                FirstRow = 0;
                JanusRow[] drs = ((JanusRow)dataSourceManager.RootRow).GetDataRows(RootTable);
                if (drs.Length > 0)
                {
                    JanusRow dr = drs[0];
                    if (dr != null)
                    {
                        MoveTo(this.GetGridEXRow(dr));
                    }
                }
            }
        }
        /// <summary>
        /// Walks back through loaded rows, skipping invisible rows, rows that are neither data nor
        /// new-data rows, and rows of child tables. If no such row exists, the position is kept.
        /// Nothing happens while Row is negative.
        /// </summary>
        public void MovePrevious()
        {
            if (RootTable != null)
            {
                if (Row >= 0 && currentGridEXRow != null)
                {
                    JanusRow row = currentGridEXRow.GetJanusRow();
                    while (row != null)
                    {
                        row = row.PreviousRowLoaded;
                        if (row != null)
                            if (row.Visible)
                                if ((row is JanusDataRow || row is JanusNewDataRow) && row.Table == RootTable)
                                    break;
                    }
                    if (row != null)
                        MoveTo(this.GetGridEXRow(row));
                }
            }
        }
        /// <summary>
        /// Same walk as MovePrevious but forward through NextRowLoaded. When Row is negative, the
        /// grid moves to the first record instead.
        /// </summary>
        public void MoveNext()
        {
            if (RootTable != null)
            {
                if (Row >= 0)
                {
                    if (currentGridEXRow != null)
                    {
                        JanusRow row = currentGridEXRow.GetJanusRow();
                        while (row != null)
                        {
                            row = row.NextRowLoaded;
                            if (row != null)
                            {
                                if (row.Visible)
                                {
                                    if ((row is JanusDataRow || row is JanusNewDataRow) && row.Table == RootTable)
                                        break;
                                }
                            }
                        }
                        if (row != null)
                        {
                            MoveTo(this.GetGridEXRow(row));
                        }
                    }
                }
                else
                {
                    MoveFirst();
                }
            }
        }
        /// <summary>
        /// Moves to the last entry of the root table's data rows; nothing happens when there are
        /// none.
        /// </summary>
        public void MoveLast()
        {
            if (RootTable != null && aS() != null)
            {
                JanusRow[] drs = ((JanusRow)dataSourceManager.RootRow).GetDataRows(RootTable);
                if (drs.Length > 0)
                {
                    JanusRow dr = drs[drs.Length - 1];
                    if (dr != null)
                    {
                        MoveTo(this.GetGridEXRow(dr));
                    }
                }
            }
        }
        /// <summary>
        /// If currentGridEXRow is already the root table's new record, the method returns at once, so
        /// the pending new record is not committed or recreated.
        /// </summary>
        public void MoveToNewRecord()
        {
            if (currentGridEXRow != null && currentGridEXRow.Table != null && currentGridEXRow.Table._IsRoot() && currentGridEXRow.RowType == RowType.NewRecord)
            {
                return;
            }
            // The pending edit is committed first; if UpdateData fails, the grid stays on the row
            // being edited.
            if (UpdateData())
            {
                if (RootTable != null)
                {
                    if (RootTable.GetDefaultOrGridEXAllowAddNew())
                    {
                        int parentPos;
                        // With the new row at the top, the parent position is -1. Otherwise it is
                        // dataSourceManager.a()'s RowManagerPosition, and the move is given up when that row is
                        // missing or has no displayed position.
                        if (RootTable.GetDefaultOrGridEXNewRowPosition() == Janus.Windows.GridEX.NewRowPosition.TopRow)
                        {
                            parentPos = -1;
                        }
                        else
                        {
                            if (dataSourceManager.NewRow != null)
                            {
                                parentPos = ((JanusRow)dataSourceManager.NewRow).RowManagerPosition;
                            }
                            else
                                parentPos = -1;
                            if (parentPos == -1)
                                return;
                        }
                        // The row is selected only when SetCurrentCell(parentPos, currentGridEXColumn) reports that the new
                        // record was entered.
                        if (this.SetCurrentCell(parentPos, currentGridEXColumn))
                            SelectCurrentRowOnly();
                    }
                }
            }
        }
        #endregion
        #region Field chooser
        /// <summary>
        /// Works only in TableView. The single chooser instance from aO is reused, so this overload
        /// keeps any Owner and caption set by an earlier call.
        /// </summary>
        public GridEXFieldChooser ShowFieldChooser()
        {
            if (viewMode != View.TableView)
                throw new InvalidOperationException();
            aO();
            fieldChooser.ShowFor(this, RootTable,true);
            return fieldChooser;
        }
        public GridEXFieldChooser ShowFieldChooser(Form owner)
        {
            if (viewMode != View.TableView)
                throw new InvalidOperationException();
            aO();
            fieldChooser.Owner = owner;
            fieldChooser.ShowFor(this, RootTable,true);
            return fieldChooser;
        }
        public GridEXFieldChooser ShowFieldChooser(Form owner, string caption)
        {
            if (viewMode != View.TableView)
                throw new InvalidOperationException();
            aO();
            fieldChooser.Owner = owner;
            fieldChooser.Text = caption;
            fieldChooser.ShowFor(this, RootTable,true);
            return fieldChooser;
        }
        /// <summary>
        /// A table from another grid throws ArgumentException. A null table passes the view check
        /// and is handed on as null. The other overloads always show the root table with the table
        /// list.
        /// </summary>
        public GridEXFieldChooser ShowFieldChooser(Form owner, string caption, GridEXTable table, bool showTableList)
        {
            if (table != null)
                if (table.GridEX != this)
                    throw new ArgumentException();
            if (viewMode != View.TableView)
                throw new InvalidOperationException();
            aO();
            fieldChooser.Owner = owner;
            fieldChooser.Text = caption;
            fieldChooser.ShowFor(this, table, showTableList);
            return fieldChooser;
        }
        /// <summary>
        /// Closes the chooser if one exists; calling it with no chooser does nothing.
        /// </summary>
        public void HideFieldChooser()
        {
            if (fieldChooser != null)
                fieldChooser.Close();
        }
        /// <summary>
        /// Creates the chooser once, kept out of the taskbar; later calls reuse it until aP
        /// disposes it.
        /// </summary>
        void aO()
        {
            if (fieldChooser == null)
            {
                fieldChooser = new GridEXFieldChooser();
                fieldChooser.ShowInTaskbar = false;
            }
        }
        public bool IsFieldChooserVisible()
        {
            if (fieldChooser != null && fieldChooser.Visible)
                return true;
            return false;
        }
        /// <summary>
        /// Raises FieldChooserClosed, then disposes the chooser and clears fieldChooser, so the next Show
        /// call builds a new window.
        /// </summary>
        internal void aP()
        {
            OnFieldChooserClosed(EventArgs.Empty);
            if (fieldChooser != null)
                fieldChooser.Dispose();
            fieldChooser = null;
        }
        #endregion

        [Category("Table View")]
        [Description("Indicates whether columns are automatically sized to fit on the client width.")]
        [DefaultValue(false)]
        public bool ColumnAutoResize
        {
            get
            {
                return columnAutoResize;
            }
            set
            {
                if (columnAutoResize != value)
                {
                    columnAutoResize = value;
                    // aQ acts only when the option is on; turning it off leaves current column
                    // widths as they are.
                    aQ();
                }
            }
        }
        /// <summary>
        /// Marks every table in tablesValue with needsLayout and relays out, only in TableView with auto resize on;
        /// in card views nothing happens.
        /// </summary>
        void aQ()
        {
            if (viewMode == View.TableView && columnAutoResize)
            {
                foreach (GridEXTable t in tablesValue)
                {
                    t.needsLayout = true;
                }
                Relayout();
            }
        }
        
        /// <summary>
        /// Hidden from the designer and editor; it only passes the value through to the base
        /// property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        #region Private Methods

		/// <summary>
		/// Returns null when dataSourceManager is not set, so callers must check before indexing rows.
		/// </summary>
		internal JanusRowManager aR() 
        {
            if (dataSourceManager == null)
                return null;
            return dataSourceManager.RowManager;
        }
		internal Janus.Windows.GridEX.Data.GridEXDataSourceManager aS()
        {
            return dataSourceManager;
        }
		#endregion
    }
}
