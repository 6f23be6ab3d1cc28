/*
 * Declares the events, layout persistence, check-state helpers, row expand and collapse notices,
 * tooltip options and incremental search settings of the GridEX control. Every event keeps its
 * handlers in the component's Events list under its own key, and a protected virtual On method
 * raises it. The internal expand and collapse helpers turn internal row data into GridEXRow
 * objects before raising those events, and they return the cancel result to the caller. Layouts
 * pass through JanusLayoutWriter and JanusLayoutReader under the NGridEXSerializerOptions key, so
 * streams from SaveLayoutFile can be read by LoadLayoutFile. Checking, unchecking and listing of
 * records all go through Currentop.
 */
namespace Janus.Windows.GridEX
{
    #region Using

    using System;
    using System.IO;
    using System.Data.Common;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.Drawing.Drawing2D;
    using System.Drawing.Design;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using Resources = Janus.Windows.GridEX.Resources.ResourceManager;

    using Microsoft.Win32;

    using Janus.Windows.Common.Layouts;
    using Janus.Windows.GridEX.Internal;
    using Janus.Windows.GridEX.Internal.FormatConditions;
    using Janus.Windows.GridEX.Internal.Printing;
    using Janus.Windows.GridEX.Internal.Export;
    using Janus.Windows.GridEX.Internal.EditControls;
    using Janus.Windows.GridEX.Internal.Layouts;
    using Janus.Windows.GridEX.ConditionalFormatting;
    using Janus.Windows.GridEX.Design;

    #endregion

	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Windows.Common.IJanusControl, Janus.Windows.Common.ITextBoxOwner
	{
		#region Events

		/// <summary>
		/// Handlers are stored in the EventHandlerList inherited from Component instead of a
		/// delegate field per event, so an event with no subscribers costs no storage. Every event
		/// below follows this add/remove pattern with its own key.
		/// </summary>
		[Description("Occurs after one or more records have been deleted")]
		public event EventHandler RecordsDeleted
		{
			add { Events.AddHandler(EventKeyFor_OnRecordsDeleted, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnRecordsDeleted, value); }
		}
		/// <summary>
		/// The combined delegate is fetched by key. The 'as' cast yields null when no handler was
		/// ever added or all were removed, and the null check then skips the call. Derived classes
		/// can override this method to act before or instead of the subscribers.
		/// </summary>
		protected virtual void OnRecordsDeleted(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnRecordsDeleted] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised before the groups collection changes. The GroupsChangingEventArgs instance is
		/// shared by all handlers, so each handler sees what earlier handlers left in it.
		/// </summary>
		[Description("Occurs before changes in the groups collection are applied.")]
		public event GroupsChangingEventHandler GroupsChanging
		{
			add { Events.AddHandler(EventKeyFor_OnGroupsChanging, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnGroupsChanging, value); }
		}
		protected virtual void OnGroupsChanging(GroupsChangingEventArgs e)
		{
			GroupsChangingEventHandler eh = Events[EventKeyFor_OnGroupsChanging] as GroupsChangingEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs after a change in the groups collection has been commited.")]
		public event GroupsChangedEventHandler GroupsChanged
		{
			add { Events.AddHandler(EventKeyFor_OnGroupsChanged, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnGroupsChanged, value); }
		}
		protected virtual void OnGroupsChanged(GroupsChangedEventArgs e)
		{
			GroupsChangedEventHandler eh = Events[EventKeyFor_OnGroupsChanged] as GroupsChangedEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs after a change in the SortKeys collection has been commited.")]
		public event EventHandler SortKeysChanged
		{
			add { Events.AddHandler(EventKeyFor_OnSortKeysChanged, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnSortKeysChanged, value); }
		}

		protected virtual void OnSortKeysChanged(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnSortKeysChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// The base call runs first so the control repaints with the new system colours. Then the
		/// in-cell text box helper, if it has been created, resets its own colours.
		/// </summary>
		protected override void OnSystemColorsChanged(EventArgs e)
		{
			base.OnSystemColorsChanged(e);
            if (textBoxHelper != null)
                textBoxHelper.ResetColors();
		}

		[Description("Occurs after a record changes in a record have been passed to the datasource.")]
		public event EventHandler RecordUpdated
		{
			add { Events.AddHandler(EventKeyFor_OnRecordUpdated, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnRecordUpdated, value); }
		}
		protected virtual void OnRecordUpdated(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnRecordUpdated] as EventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs after a new record has been added to the datasource.")]
        public event EventHandler RecordAdded
		{
			add { Events.AddHandler(EventKeyFor_OnRecordAdded, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnRecordAdded, value); }
		}
		protected virtual void OnRecordAdded(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnRecordAdded] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Handlers set Cancel on the shared CancelEventArgs. With several handlers, the value left
		/// by the last one is what the caller reads after OnUpdatingRecord returns.
		/// </summary>
		[Description("Occurs before the changes made by the user are committed to the datasource.")]
		public event CancelEventHandler UpdatingRecord
		{
			add { Events.AddHandler(EventKeyFor_OnUpdatingRecord, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnUpdatingRecord, value); }
		}
		protected virtual void OnUpdatingRecord(CancelEventArgs e)
		{
			CancelEventHandler eh = Events[EventKeyFor_OnUpdatingRecord] as CancelEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Follows the same cancel protocol as UpdatingRecord. The code that raises this event
		/// reads e.Cancel afterwards to decide whether to add the record.
		/// </summary>
		[Description("Occurs before adding a new record to the data source.")]
		public event CancelEventHandler AddingRecord
		{
			add { Events.AddHandler(EventKeyFor_OnAddingRecord, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnAddingRecord, value); }
		}
		protected virtual void OnAddingRecord(CancelEventArgs e)
		{
			CancelEventHandler eh = Events[EventKeyFor_OnAddingRecord] as CancelEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Cancelable column drag notice. The args carry the column and a Cancel flag that handlers
		/// can set to stop the drag.
		/// </summary>
		[Description("Occurs before a column header drag operation begins.")]
		public event ColumnActionCancelEventHandler DraggingColumn
		{
			add { Events.AddHandler(EventKeyFor_OnDraggingColumn, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDraggingColumn, value); }
		}
		protected virtual void OnDraggingColumn(ColumnActionCancelEventArgs e)
		{
			ColumnActionCancelEventHandler eh = Events[EventKeyFor_OnDraggingColumn] as ColumnActionCancelEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs before a group header drag operation begins.")]
		public event GroupActionCancelEventHandler DraggingGroup
		{
			add { Events.AddHandler(EventKeyFor_OnDraggingGroup, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDraggingGroup, value); }
		}
		protected virtual void OnDraggingGroup(GroupActionCancelEventArgs e)
		{
			GroupActionCancelEventHandler eh = Events[EventKeyFor_OnDraggingGroup] as GroupActionCancelEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs before a column set header drag operation begins.")]
		public event ColumnSetActionCancelEventHandler DraggingColumnSet
		{
			add { Events.AddHandler(EventKeyFor_OnDraggingColumnSet, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDraggingColumnSet, value); }
		}
		protected virtual void OnDraggingColumnSet(ColumnSetActionCancelEventArgs e)
		{
			ColumnSetActionCancelEventHandler eh = Events[EventKeyFor_OnDraggingColumnSet] as ColumnSetActionCancelEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised while cards are being resized. Handlers receive SizingCardsEventArgs, whose
		/// contents are defined by that type.
		/// </summary>
		[Description("Occurs when the user resizes cards.")]
		public event SizingCardsEventHandler SizingCards
		{
			add { Events.AddHandler(EventKeyFor_OnSizingCards, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnSizingCards, value); }
		}
		protected virtual void OnSizingCards(SizingCardsEventArgs e)
		{
			SizingCardsEventHandler eh = Events[EventKeyFor_OnSizingCards] as SizingCardsEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when user clicks in a button on a cell.")]
		public event ColumnActionEventHandler ColumnButtonClick
		{
			add { Events.AddHandler(EventKeyFor_OnColumnButtonClick, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnColumnButtonClick, value); }
		}
		protected virtual void OnColumnButtonClick(ColumnActionEventArgs e)
		{
			ColumnActionEventHandler eh = Events[EventKeyFor_OnColumnButtonClick] as ColumnActionEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the user sizes a column.")]
		public event SizingColumnEventHandler SizingColumn
		{
			add { Events.AddHandler(EventKeyFor_OnSizingColumn, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnSizingColumn, value); }
		}
		protected virtual void OnSizingColumn(SizingColumnEventArgs e)
		{
			SizingColumnEventHandler eh = Events[EventKeyFor_OnSizingColumn] as SizingColumnEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the user sizes a ColumnSet.")]
		public event SizingColumnSetEventHandler SizingColumnSet
		{
			add { Events.AddHandler(EventKeyFor_OnSizingColumnSet, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnSizingColumnSet, value); }
		}
		protected virtual void OnSizingColumnSet(SizingColumnSetEventArgs e)
		{
			SizingColumnSetEventHandler eh = Events[EventKeyFor_OnSizingColumnSet] as SizingColumnSetEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the user clicks in a column header.")]
		public event ColumnActionEventHandler ColumnHeaderClick
		{
			add { Events.AddHandler(EventKeyFor_OnColumnHeaderClick, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnColumnHeaderClick, value); }
		}
		protected virtual void OnColumnHeaderClick(ColumnActionEventArgs e)
		{
			ColumnActionEventHandler eh = Events[EventKeyFor_OnColumnHeaderClick] as ColumnActionEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the user clicks in a group by box header.")]
		public event GroupActionEventHandler GroupByBoxHeaderClick
		{
			add { Events.AddHandler(EventKeyFor_OnGroupByBoxHeaderClick, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnGroupByBoxHeaderClick, value); }
		}
		protected virtual void OnGroupByBoxHeaderClick(GroupActionEventArgs e)
		{
			GroupActionEventHandler eh = Events[EventKeyFor_OnGroupByBoxHeaderClick] as GroupActionEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs before a dropdown list or calendar dropdown is shown.")]
		public event ColumnActionEventHandler DropDown
		{
			add { Events.AddHandler(EventKeyFor_OnDropDown, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDropDown, value); }
		}
		protected virtual void OnDropDown(ColumnActionEventArgs e)
		{
			ColumnActionEventHandler eh = Events[EventKeyFor_OnDropDown] as ColumnActionEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the user scroll the GridEX control.")]
		public event EventHandler Scroll
		{
			add { Events.AddHandler(EventKeyFor_OnScroll, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnScroll, value); }
		}
		protected virtual void OnScroll(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnScroll] as EventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when a dropdown list or calendar dropdown is hidden.")]
		public event DropDownHideEventHandler DropDownHide
		{
			add { Events.AddHandler(EventKeyFor_OnDropDownHide, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDropDownHide, value); }
		}
		protected virtual void OnDropDownHide(DropDownHideEventArgs e)
		{
			DropDownHideEventHandler eh = Events[EventKeyFor_OnDropDownHide] as DropDownHideEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised when typed text matches no entry in the column's value list or dropdown. Handlers
		/// get the details through NotInListEventArgs.
		/// </summary>
		[Description("Occurs when a value typed by the user is not present in the ValueList or DropDown associated with a column.")]
		public event NotInListEventHandler NotInList
		{
			add { Events.AddHandler(EventKeyFor_OnNotInList, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnNotInList, value); }
		}
		protected virtual void OnNotInList(NotInListEventArgs e)
		{
			NotInListEventHandler eh = Events[EventKeyFor_OnNotInList] as NotInListEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs after a cell is selected.")]
		public event EventHandler CurrentCellChanged
		{
			add { Events.AddHandler(EventKeyFor_OnCurrentCellChanged, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnCurrentCellChanged, value); }
		}
		protected virtual void OnCurrentCellChanged(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnCurrentCellChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised before the current cell moves, paired with CurrentCellChanged after the move. The
		/// changing args are a separate type, so the caller can read back any values handlers set
		/// on them.
		/// </summary>
		[Description("Occurs before a cell is selected.")]
		public event CurrentCellChangingEventHandler CurrentCellChanging
		{
			add { Events.AddHandler(EventKeyFor_OnCurrentCellChanging, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnCurrentCellChanging, value); }
		}
		protected virtual void OnCurrentCellChanging(CurrentCellChangingEventArgs e)
		{
			CurrentCellChangingEventHandler eh = Events[EventKeyFor_OnCurrentCellChanging] as CurrentCellChangingEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when the selected row(s) change.")]
		public event EventHandler SelectionChanged
		{
			add { Events.AddHandler(EventKeyFor_OnSelectionChanged, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnSelectionChanged, value); }
		}
		protected virtual void OnSelectionChanged(EventArgs e)
		{
			EventHandler eh = Events[EventKeyFor_OnSelectionChanged] as EventHandler;
			if (eh != null) eh(this, e);
		}

        /// <summary>
        /// ApplyingFilter and FilterApplied form a before/after pair. Only the first one can be
        /// cancelled, through CancelEventArgs.
        /// </summary>
        [Description("Occurs before the rows in the control are filtered.")]
        public event CancelEventHandler ApplyingFilter
        {
            add { Events.AddHandler(EventKeyFor_OnApplyingFilter, value); }
            remove { Events.RemoveHandler(EventKeyFor_OnApplyingFilter, value); }
        }

        protected virtual void OnApplyingFilter(CancelEventArgs e)
        {
            CancelEventHandler eh = Events[EventKeyFor_OnApplyingFilter] as CancelEventHandler;
            if (eh != null) eh(this, e);
        }

        [Description("Occurs after filter has been applied.")]
        public event EventHandler FilterApplied
        {
            add { Events.AddHandler(EventKeyFor_OnFilterApplied, value); }
            remove { Events.RemoveHandler(EventKeyFor_OnFilterApplied, value); }
        }

        protected virtual void OnFilterApplied(EventArgs e)
        {
            EventHandler eh = Events[EventKeyFor_OnFilterApplied] as EventHandler;
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// In LoadLayoutFile below, this event is raised directly only when the stream holds no
        /// active layout.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { Events.AddHandler(EventKeyFor_OnLayoutLoad, value); }
            remove { Events.RemoveHandler(EventKeyFor_OnLayoutLoad, value); }
        }

        protected virtual void OnLayoutLoad(EventArgs e)
        {
            EventHandler eh = Events[EventKeyFor_OnLayoutLoad] as EventHandler;
            if (eh != null) eh(this, e);
        }

        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(EventKeyFor_OnCurrentLayoutChanged, value); }
            remove { Events.RemoveHandler(EventKeyFor_OnCurrentLayoutChanged, value); }
        }

        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler eh = Events[EventKeyFor_OnCurrentLayoutChanged] as EventHandler;
            if (eh != null) eh(this, e);
        }

        /// <summary>
        /// Cancelable notice raised before CurrentLayout is replaced. CurrentLayoutChanged follows
        /// once the change has been made.
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(EventKeyFor_OnCurrentLayoutChanging, value); }
            remove { Events.RemoveHandler(EventKeyFor_OnCurrentLayoutChanging, value); }
        }

        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            CancelEventHandler eh = Events[EventKeyFor_OnCurrentLayoutChanging] as CancelEventHandler;
            if (eh != null) eh(this, e);
        }

		[Description("Occurs when a link column is clicked.")]
		public event ColumnActionEventHandler LinkClicked
		{
			add { Events.AddHandler(EventKeyFor_OnLinkClicked, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnLinkClicked, value); }
		}
		protected virtual void OnLinkClicked(ColumnActionEventArgs e)
		{
			ColumnActionEventHandler eh = Events[EventKeyFor_OnLinkClicked] as ColumnActionEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised for areas the control asks its owner to paint. The graphics and bounds come in
		/// DrawGridAreaEventArgs.
		/// </summary>
		[Description("Occurs when an owner drawn area needs to be painted.")]
		public event DrawGridAreaEventHandler DrawGridArea
		{
			add { Events.AddHandler(EventKeyFor_OnDrawGridArea, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnDrawGridArea, value); }
		}
		protected virtual void OnDrawGridArea(DrawGridAreaEventArgs e)
		{
			DrawGridAreaEventHandler eh = Events[EventKeyFor_OnDrawGridArea] as DrawGridAreaEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// InitCustomEdit and EndCustomEdit bracket the editing of a custom edit column.
		/// </summary>
		[Description("Occurs when a custom edit column is about to be edited.")]
		public event InitCustomEditEventHandler InitCustomEdit
		{
			add { Events.AddHandler(EventKeyFor_OnInitCustomEdit, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnInitCustomEdit, value); }
		}
		protected virtual void OnInitCustomEdit(InitCustomEditEventArgs e)
		{
			InitCustomEditEventHandler eh = Events[EventKeyFor_OnInitCustomEdit] as InitCustomEditEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs when edition in a custom edit column ends.")]
		public event EndCustomEditEventHandler EndCustomEdit
		{
			add { Events.AddHandler(EventKeyFor_OnEndCustomEdit, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnEndCustomEdit, value); }
		}
		protected virtual void OnEndCustomEdit(EndCustomEditEventArgs e)
		{
			EndCustomEditEventHandler eh = Events[EventKeyFor_OnEndCustomEdit] as EndCustomEditEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised by the internal OnExpandingRow(JNSBF) helper further down. That helper never
		/// raises it for the root row.
		/// </summary>
		[Description("Occurs before a row is expanded.")]
		public event RowActionCancelEventHandler ExpandingRow
		{
			add { Events.AddHandler(EventKeyFor_OnExpandingRow, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnExpandingRow, value); }
		}
		protected virtual void OnExpandingRow(RowActionCancelEventArgs e)
		{
			RowActionCancelEventHandler eh = Events[EventKeyFor_OnExpandingRow] as RowActionCancelEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs before a row is collapsed.")]
		public event RowActionCancelEventHandler CollapsingRow
		{
			add { Events.AddHandler(EventKeyFor_OnCollapsingRow, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnCollapsingRow, value); }
		}
		protected virtual void OnCollapsingRow(RowActionCancelEventArgs e)
		{
			RowActionCancelEventHandler eh = Events[EventKeyFor_OnCollapsingRow] as RowActionCancelEventHandler;
			if (eh != null) eh(this, e);
		}

		/// <summary>
		/// Raised by the internal OnRowExpanded(JNSBF) helper. That helper also rebuilds the layout
		/// cache after the event unless the row is a filter internal row.
		/// </summary>
		[Description("Occurs after a row is expanded.")]
		public event RowActionEventHandler RowExpanded
		{
			add { Events.AddHandler(EventKeyFor_OnRowExpanded, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnRowExpanded, value); }
		}
		protected virtual void OnRowExpanded(RowActionEventArgs e)
		{
			RowActionEventHandler eh = Events[EventKeyFor_OnRowExpanded] as RowActionEventHandler;
			if (eh != null) eh(this, e);
		}

		[Description("Occurs after a row is collapsed.")]
		public event RowActionEventHandler RowCollapsed
		{
			add { Events.AddHandler(EventKeyFor_OnRowCollapsed, value); }
			remove { Events.RemoveHandler(EventKeyFor_OnRowCollapsed, value); }
		}
		protected virtual void OnRowCollapsed(RowActionEventArgs e)
		{
			RowActionEventHandler eh = Events[EventKeyFor_OnRowCollapsed] as RowActionEventHandler;
			if (eh != null) eh(this, e);
		}

        /// <summary>
        /// The control's current settings are written into a fresh JanusLayoutWriter, using the new
        /// layout's own options to choose what is saved. The writer's content is stored in the
        /// layout under NGridEXSerializerOptions, the same key LoadLayoutFile looks up. DataSource
        /// and DataMember are copied onto the layout separately, because they are set directly
        /// rather than through the writer. The result is a new GridEXLayout object.
        /// </summary>
        public GridEXLayout GetLayout()
        {
            GridEXLayout l = new GridEXLayout();
            JanusLayoutWriter lw = new JanusLayoutWriter();

            SaveLayout(lw, l.GetOptions());

            JanusLayoutWriter.StoreInLayout(JanusLayoutSchema.NGridEXSerializerOptions, lw, l);

            l.DataMember = this.DataMember;
            l.DataSource = this.DataSource;

            return l;
        }

        public void LoadLayoutFile(Stream stream)
        {
            // Tries to commit pending edits before the layout is replaced. When UpdateData reports
            // failure, DataChanged is set to false, so loading goes on instead of stopping at the
            // failed record.
            if (!UpdateData()) DataChanged = false;
            JanusLayoutReader root = JanusLayoutReader.FromStream(stream);
            // If the stream has no entry under NGridEXSerializerOptions, members is null and
            // nothing else happens. In that case layouts, images and the layout cache are all left
            // as they were.
            PropertyValue members = root[JanusLayoutSchema.NGridEXSerializerOptions];

            if (members != null)
            {
                JanusLayoutReader reader = members.GetLayoutReader();
                // Control-wide settings are read first, in Xml persistence mode, before the
                // layouts collection is rebuilt.
                LoadLayout(reader, PersistenceMode.Xml);

                // recreate layouts
                this.layoutArray.Clear();
                // The collection was cleared just above, so layouts from earlier loads never mix
                // with the ones read here. If the stream has no layouts entry, the collection
                // stays empty.
                members = reader[JanusLayoutSchema.LayoutsCollection];

                if (members != null)
                    members.DeserializeObject(this.layoutArray);

            	// The layout flagged as active in the stream becomes the current one. If none is
            	// flagged, l is null and the else branch runs.
            	GridEXLayout l = this.layoutArray.GetActiveLayout ();

                if (l != null)
                {
                    // The style schema settings come from the control's direct settings rather
                    // than from the stream. They are copied before the CurrentLayout assignment,
                    // so the layout is applied with them.
                    l.IncludeStyleSchema = this.direct.IncludeStyleSchema;
					l.BaseStyle = this.direct.BaseStyle;

                    this.CurrentLayout = l;

					// Reads the XML view state after CurrentLayout has been assigned, so the state
					// from the stream is applied on top of the newly current layout.
					this.SetXMLViewState(reader);

                    if (this.RowCount > 0)
                    {
                        // The bSelectionChanging flag is raised only for the duration of the clear
                        // and lowered right after. Other code in the control can test it while the
                        // selection is being emptied.
                        this.bSelectionChanging = true;
                        this.SelectedItems.Clear();
                        this.bSelectionChanging = false;

                        // Runs only when RowCount is above zero. Selection is emptied and the
                        // first row becomes current. For example, with 5 rows Row becomes 0; with
                        // 0 rows both steps are skipped.
                        this.Row = 0;
                    }
                }
                else
                {
                    // With no active layout the current layout is cleared, and LayoutLoad is
                    // raised here explicitly so subscribers still hear that a load happened.
                    this.CurrentLayout = null;
                    this.OnLayoutLoad(EventArgs.Empty);
                }

                // Both branches end here. Uploaded images no longer used by any loaded layout are
                // dropped, then the layout cache is rebuilt for the new settings.
                ImageManager.Instance.ClearNotUsedUploadedImages();
                RebuildLayoutCache();
            }
        }

        public void SaveLayoutFile(Stream stream)
        {
            // Before serializing, any pending state is pushed into the current layout through
            // updateCurrentLayout, when that helper exists, so the saved layout matches what is on
            // screen.
            if (updateCurrentLayout != null)
                updateCurrentLayout.Update();

            // The whole control is wrapped under NGridEXSerializerOptions, the key LoadLayoutFile
            // reads. LayoutType tags the entry with the layout schema before the writer fills the
            // caller's stream.
            PropertyValue p = new PropertyValue(JanusLayoutSchema.NGridEXSerializerOptions, this);
            p.LayoutType = JanusLayoutSchema.LayoutSchema;
            JanusLayoutWriter writer = new JanusLayoutWriter(p, true);
            writer.FillStream(stream);
        }

        /// <summary>
        /// Explicit interface implementation. A format style change reported through
        /// IFormatStyleOwner rebuilds the layout cache, so conditional formatting is measured and
        /// drawn again.
        /// </summary>
        void IFormatStyleOwner.InvalidateFormatStyleLayout()
        {
            RebuildLayoutCache();
        }
        GridEX IFormatStyleOwner.GridEX
        {
            get
            {
                return this;
            }
        }
		#endregion

        #region Public

        /// <summary>
        /// Plain field-backed flag. The DefaultValue attribute only tells the designer what not to
        /// serialize; the initial value itself is set on the updateOnLeave field.
        /// </summary>
        [DefaultValue(true)]
        [Description("Indicates whether the control should update the current row when users moves to another control.")]
        [Category("Behavior")]
        public bool UpdateOnLeave
        {
            get { return this.updateOnLeave; }
            set { this.updateOnLeave = value; }
        }

        /// <summary>
        /// Field-backed flag with no side effects on set. Code elsewhere reads delayEditionOnClick
        /// when a cell is clicked.
        /// </summary>
        [DefaultValue(false)]
        [Description("Indicates whether the should should wait for presenting the edit control in a cell when the user clicks in it.")]
        [Category("Behavior")]
        public bool DelayEditionOnClick
        {
            get { return this.delayEditionOnClick; }
            set { this.delayEditionOnClick = value; }
        }
        #endregion

        #region Themed area

        /// <summary>
        /// After the base handling, the cell text box is invalidated. The dropdown control is told
        /// whether edit controls are themed. For example, if ThemedAreas contains EditControls, the
        /// masked value is non-zero and ApplyThemedArea receives true.
        /// </summary>
        protected override void OnThemedAreasChanged()
        {
            base.OnThemedAreasChanged();
            if (textBoxHelper != null)
                textBoxHelper.Invalidate(true);

            if (dropDownControl != null)
                dropDownControl.ApplyThemedArea(!((ThemedAreas & ThemedArea.EditControls) == 0));
        }

        #endregion

        #region RefreshRowCheckState

        /// <summary>
        /// Syncs a row whose check state has changed. If it is the current row (compared by
        /// RowData, so a different GridEXRow wrapper for the same data still matches) and the
        /// current column is a selector with its editor open, the editor value is set to
        /// row.IsChecked so it does not show the old state.
        /// </summary>
        internal void RefreshRowCheckState(GridEXRow row)
        {
            if (currentRow != null && row.RowData == currentRow.RowData && currentColumn != null && currentColumn.ActAsSelector && dropDownControl != null)
                dropDownControl.SetValue(row.IsChecked);

            // The stored check state is updated before the row is formatted, so Format sees the
            // new state. Invalidate then schedules a repaint rather than painting at once.
            this.UpdateRowCheckedState(row, true);
            row.Format();
            Invalidate();
        }
        #endregion

        #region CheckAllRecords

        /// <summary>
        /// Does nothing when AllowCheckingRecords returns false. Otherwise every record in
        /// Currentop's checked-rows state is checked, and Refresh repaints at once, since the state
        /// of many rows may have changed.
        /// </summary>
        public void CheckAllRecords()
        {
            if (!AllowCheckingRecords())
                return;

            Currentop.CheckedRowsState.CheckAll(null);

            Refresh();
        }
        #endregion

        #region UnCheckAllRecords

        /// <summary>
        /// Mirror of CheckAllRecords, with the same guard and a synchronous Refresh, but calling
        /// UncheckAll.
        /// </summary>
        public void UnCheckAllRecords()
        {
            if (!AllowCheckingRecords())
                return;

            Currentop.CheckedRowsState.UncheckAll(null);
            Refresh();
        }
        #endregion

        #region GetCheckedRows

        /// <summary>
        /// Currentop supplies the checked rows as JNSBF entries. Each one is wrapped through
        /// GetRow, keeping the list's order. With no checked rows the result is an empty array, not
        /// null.
        /// </summary>
        public GridEXRow[] GetCheckedRows()
        {
            ArrayList list = Currentop.GetCheckedRowsAsArrayList();
            GridEXRow[] rows = new GridEXRow[list.Count];

            for (int i = 0; i < list.Count; i++)
                rows[i] = this.GetRow((JNSBF)list[i]);

            return rows;
        }
        #endregion

        #region GetUncheckedRows

        /// <summary>
        /// Same conversion as GetCheckedRows, applied to the unchecked list from Currentop. An
        /// empty list gives a zero-length array.
        /// </summary>
        public GridEXRow[] GetUncheckedRows()
        {
            ArrayList arrayOfRows = Currentop.GetUncheckedRowsAsArrayList();
            GridEXRow[] rows = new GridEXRow[arrayOfRows.Count];

            for (int i = 0; i < arrayOfRows.Count; i++)
                rows[i] = this.GetRow((JNSBF)arrayOfRows[i]);

            return rows;
        }
        #endregion

        #region OnExpandingRow

        /// <summary>
        /// Overloads the protected OnExpandingRow by parameter type. For the root row no event is
        /// raised and true is returned, so the root can always expand. Otherwise it returns the
        /// negation of Cancel: if a handler sets Cancel to true, false tells the caller not to
        /// expand.
        /// </summary>
        internal bool OnExpandingRow(JNSBF rowData)
        {
            if (rowData.InternalRowType == InternalRowType.Root)
                return true;

            GridEXRow row = this.GetRow(rowData);
            RowActionCancelEventArgs args = new RowActionCancelEventArgs(row);
            OnExpandingRow(args);

            return !args.Cancel;
        }
        #endregion

        #region OnCollapsingRow

        /// <summary>
        /// Same protocol as the expanding helper. The root row always returns true with no event,
        /// and any other row can be vetoed by a handler setting Cancel.
        /// </summary>
        internal bool OnCollapsingRow(JNSBF rowData)
        {
            if (rowData.InternalRowType == InternalRowType.Root)
                return true;

            GridEXRow row = this.GetRow(rowData);
            RowActionCancelEventArgs args = new RowActionCancelEventArgs(row);
            OnCollapsingRow(args);

            return !args.Cancel;
        }
        #endregion

        #region OnRowExpanded

        /// <summary>
        /// The root row raises no RowExpanded. For other rows the event fires first, then the
        /// layout cache is rebuilt, because the newly visible children change the layout. Filter
        /// internal rows skip the rebuild.
        /// </summary>
        internal void OnRowExpanded(JNSBF rowData)
        {
            if (rowData.InternalRowType == InternalRowType.Root)
                return;

            GridEXRow row = this.GetRow(rowData);
            RowActionEventArgs args = new RowActionEventArgs(row);
            OnRowExpanded(args);

            if (!rowData.IsFilterInternalRow)
                RebuildLayoutCache();
        }
        #endregion

        #region OnRowCollapsed

        /// <summary>
        /// Raises RowCollapsed for every row except the root, then rebuilds the layout cache as the
        /// expanded helper does, because the hidden children change the layout.
        /// </summary>
        internal void OnRowCollapsed(JNSBF rowData)
        {
            if (rowData.InternalRowType == InternalRowType.Root)
                return;

            GridEXRow row = this.GetRow(rowData);
            RowActionEventArgs args = new RowActionEventArgs(row);
            OnRowCollapsed(args);

            if (!rowData.IsFilterInternalRow)
                RebuildLayoutCache();
        }
        #endregion

        #region Cell Tool tip

        /// <summary>
        /// Null is rejected with ArgumentNullException, so the getter never returns null. Any other
        /// string is stored as given.
        /// </summary>
        [Description("Text used as tool tip for cells"), DefaultValue("")]
        public string CellToolTipText
        {
            get
            {
                return this.cellToolTipText;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();
                cellToolTipText = value;
            }
        }

        [DefaultValue(CellToolTip.UseCellToolTipText),
        Description("Indicates which tool tip text is used in cells."),
        Category("Behavior")]
        public CellToolTip CellToolTip
        {
            get
            {
                return this.cellToolTip;
            }
            set
            {
                // Enum.IsDefined rejects any value that is not a declared member, including
                // numeric casts, with InvalidEnumArgumentException.
                if (! Enum.IsDefined(typeof (CellToolTip), value))
                    throw new InvalidEnumArgumentException();
                // Default is never stored: setting Default stores UseCellToolTipText, so a get after
                // setting Default returns UseCellToolTipText. None turns the cells' tooltips off.
                if (value == CellToolTip.Default)
                    value = CellToolTip.UseCellToolTipText;
                this.cellToolTip = value;
            }
        }

        #endregion

        #region Incremental Search Properties

        [Description("Specifies how the control will search records when the user types the control")]
        [DefaultValue(IncrementalSearchMode.None)]
        public IncrementalSearchMode IncrementalSearchMode
        {
            get { return this.incrementalSearchMode; }
            set
            {
                // Undefined values are rejected the same way as in CellToolTip. Every declared
                // mode, None included, is stored unchanged.
                if (!Enum.IsDefined(typeof(IncrementalSearchMode), value))
                    throw new InvalidEnumArgumentException();

                this.incrementalSearchMode = value;
            }
        }


        /// <summary>
        /// Hidden from designer code serialization, so this column is not written into the form's
        /// generated code.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [TypeConverter(typeof(ColumnConverter))]
        [DefaultValue(null)]
        [Description("Represents the column in the RootTable the control should search for values when it is in incremental search mode.")]
        [EditorAttribute(typeof(ColumnEditor), typeof(UITypeEditor))]
        public Janus.Windows.GridEX.GridEXColumn SearchColumn
        {
            get { return this.incrementalSearchColumn; }
            set
            {
                // Null is accepted and clears the search column. A non-null column must belong to
                // the root table, otherwise an ArgumentException is thrown and the previous column
                // is kept.
                if ((value != null) && (value.Table != this.root))
                    throw new ArgumentException(ConstantStrings.ColumnDoesNotBelongToGridEXRoot);

                this.incrementalSearchColumn = value;
            }
        }

        #endregion
    }
}
