/*
 * Raises the control's events and applies the layout and edit results behind them. Every event
 * stores its handlers in the control's shared Events list, and each has a protected virtual
 * raiser. The internal wrappers skip raising while isInitializing is set, and they turn cancelable
 * arguments into a bool that callers act on. Edited items are written back into their bound rows
 * while ignoreChangeEvents holds the item. Expand, collapse, prefix and text-rendering changes
 * all end in BuildLayoutRows(), which lays the rows out again, or UpdateView, and Reset restores every default
 * at once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;
using System.Runtime;
using Janus.Data;
using Janus.Windows;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine;
using Janus.Windows.TimeLine.Data;
using Janus.Windows.TimeLine.Internal;

namespace Janus.Windows.TimeLine
{
	public partial class TimeLine
	{
        #region Public events
        /// <summary>
        /// Event fired when when the Text of the item is being changed by the user.
        /// </summary>
        [Description("Event fired when when the Text of the item is being changed by the user.")]
        public event ValidatingItemTextEventHandler ValidatingItemText
        {
            // Handlers are combined in the Events list under the EventValidatingItemText key, so
            // no delegate field is needed. Adding the same handler twice means it is called twice.
            add { Events.AddHandler(EventValidatingItemText, value); }
            remove { Events.RemoveHandler(EventValidatingItemText, value); }
        }
        /// <summary>
        /// Reads the combined delegate for the key. A null delegate means no handler is attached
        /// and nothing is raised. An override that does not call the base method stops the event
        /// from reaching handlers.
        /// </summary>
        protected virtual void OnValidatingItemText(ValidatingItemTextEventArgs e)
        {
            ValidatingItemTextEventHandler val =
              (ValidatingItemTextEventHandler)Events[EventValidatingItemText];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when a TimeLineItem was dropped
        /// </summary>
        [Description("Event fired when a TimeLineItem was dropped")]
        public event ItemEventHandler ItemDropped
        {
            add { Events.AddHandler(EventItemDropped, value); }
            remove { Events.RemoveHandler(EventItemDropped, value); }
        }
        /// <summary>
        /// All handlers receive the same ItemEventArgs, one after another, in the order they were
        /// attached.
        /// </summary>
        protected virtual void OnItemDropped(ItemEventArgs e)
        {
            ItemEventHandler h = (ItemEventHandler)Events[EventItemDropped];
            if (h != null)
            {
                h(this, e);
            }
        }
        /// <summary>
        /// Event fired when the item is about to be dropped.
        /// </summary>
		[Description("Event fired when the item is about to be dropped.")]
        public event DroppingItemEventHandler DroppingItem
        {
            add { Events.AddHandler(EventDroppingItem, value); }
            remove { Events.RemoveHandler(EventDroppingItem, value); }
        }
        /// <summary>
        /// Handlers may change the shared args, and the code that raised the event reads the result
        /// after this call returns.
        /// </summary>
        protected virtual void OnDroppingItem(DroppingItemEventArgs e)
        {
            DroppingItemEventHandler val =
                (DroppingItemEventHandler)Events[EventDroppingItem];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when an item is about to be dragged in the TimeLine control.
        /// </summary>
        [Description("Event fired when an item is about to be dragged in the TimeLine control.")]
        public event ItemDragEventHandler ItemDrag
        {
            add { Events.AddHandler(EventItemDrag, value); }
            remove { Events.RemoveHandler(EventItemDrag, value); }
        }
        protected virtual void OnItemDrag(ItemDragEventArgs e)
        {
            ItemDragEventHandler val =
                (ItemDragEventHandler)Events[EventItemDrag];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when an item is been dragged in the TimeLine control.
        /// </summary>
        [Description("Event fired when an item is been dragged in the TimeLine control.")]
        public event DraggingItemEventHandler DraggingItem
        {
            // DraggingItem adds, removes and raises its handlers under the EventDraggingItem key. The
            // accessors and OnDraggingItem must keep using that same key, or attached handlers are
            // never called.
            add { Events.AddHandler(EventDraggingItem, value); }
            remove { Events.RemoveHandler(EventDraggingItem, value); }
        }
        protected virtual void OnDraggingItem(DraggingItemEventArgs e)
        {
            DraggingItemEventHandler val =
                (DraggingItemEventHandler)Events[EventDraggingItem];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when the TimeLine control is about to add a new item
        /// </summary>
        [Description("Event fired when the TimeLine control is about to add a new item")]
        public event GetNewObjectEventHandler GetNewObject
        {
            add { Events.AddHandler(EventGetNewObject, value); }
            remove { Events.RemoveHandler(EventGetNewObject, value); }
        }
        protected virtual void OnGetNewObject(GetNewObjectEventArgs e)
        {
            GetNewObjectEventHandler val =
                (GetNewObjectEventHandler)Events[EventGetNewObject];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when a TimeLineItem is about to be added to the Items collection
        /// </summary>
        [Description("Event fired when a TimeLineItem is about to be added to the Items collection")]
        public event ItemCancelEventHandler AddingItem
        {
            add { Events.AddHandler(EventAddingItem, value); }
            remove { Events.RemoveHandler(EventAddingItem, value); }
        }
		
		/// <summary>
		/// During initialization this returns true without raising AddingItem, so items loaded then
		/// are always accepted. Otherwise it returns false when Cancel ends up true. Every handler
		/// shares one args object, so the last handler to write Cancel decides the result.
		/// </summary>
		internal bool OnAddingItem(TimeLineItem item)
		{
			if (isInitializing) return true;

			ItemCancelEventArgs args = new ItemCancelEventArgs(item);
			OnAddingItem(args);
			
			return !args.Cancel;
		}
        protected virtual void OnAddingItem(ItemCancelEventArgs e)
        {
            ItemCancelEventHandler val =
                (ItemCancelEventHandler)Events[EventAddingItem];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when one of the TimeLineItem objects in the Items collection is changing in one its properties
        /// </summary>
        [Description("Event fired when one of the TimeLineItem objects in the Items collection is changing in one its properties")]
        public event ItemChangeCancelEventHandler ItemChanging
        {
            add { Events.AddHandler(EventItemChanging, value); }
            remove { Events.RemoveHandler(EventItemChanging, value); }
        }
		/// <summary>
		/// The caller owns the args and reads e.Cancel after this call. During initialization
		/// nothing is raised, so Cancel keeps whatever value the caller gave it.
		/// </summary>
		internal void RaiseItemChanging(ItemChangeCancelEventArgs e)
		{
			if (isInitializing) return;
			OnItemChanging(e);
		}
		/// <summary>
		/// Private and not virtual, so derived classes cannot intercept it. It is raised only as
		/// the last notification step of Reset, before the repaint.
		/// </summary>
		private void OnReset(System.EventArgs e)
		{
			EventHandler h = (EventHandler)Events[EventReset];
			if (h != null)
				h(this, e);
		}

        protected virtual void OnItemChanging(ItemChangeCancelEventArgs e)
        {
            ItemChangeCancelEventHandler val =
                (ItemChangeCancelEventHandler)Events[EventItemChanging];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when one of the TimeLineItem objects in the Items collection has changed in one its properties
        /// </summary>
        [Description("Event fired when one of the TimeLineItem objects in the Items collection has changed in one its properties")]
        public event ItemChangeEventHandler ItemChanged
        {
            add { Events.AddHandler(EventItemChanged, value); }
            remove { Events.RemoveHandler(EventItemChanged, value); }
        }
		/// <summary>
		/// Builds the args from the item and the kind of change, and is suppressed entirely during
		/// initialization.
		/// </summary>
		internal void OnItemChanged(TimeLineItem item, ItemChange change)
		{
			if (isInitializing) return;
			ItemChangeEventArgs e = new ItemChangeEventArgs(item, change);
			OnItemChanged(e);
		}
        protected virtual void OnItemChanged(ItemChangeEventArgs e)
        {
            ItemChangeEventHandler val =
                (ItemChangeEventHandler)Events[EventItemChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when a TimeLineItem was added to the Items collection
        /// </summary>
        [Description("Event fired when a TimeLineItem was added to the Items collection")]
        public event ItemEventHandler ItemAdded
        {
            add { Events.AddHandler(EventItemAdded, value); }
            remove { Events.RemoveHandler(EventItemAdded, value); }
        }
        protected virtual void OnItemAdded(ItemEventArgs e)
        {
            ItemEventHandler val =
                (ItemEventHandler)Events[EventItemAdded];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when a TimeLineItem was removed from the Items collection
        /// </summary>
        [Description("Event fired when a TimeLineItem was removed from the Items collection")]
        public event ItemEventHandler ItemRemoved
        {
            add { Events.AddHandler(EventItemRemoved, value); }
            remove { Events.RemoveHandler(EventItemRemoved, value); }
        }
		/// <summary>
		/// Suppressed during initialization, like the other internal item wrappers.
		/// </summary>
		internal void OnItemRemoved(TimeLineItem item)
		{
			if (isInitializing) return;
			ItemEventArgs e = new ItemEventArgs(item);
			OnItemRemoved(e);
		}
		/// <summary>
		/// In bound mode this returns null without raising GetNewObject. Otherwise it returns
		/// whatever a handler put in NewObject, which is null when no handler is attached or none
		/// sets it.
		/// </summary>
		internal object OnGetNewObject(JanusNewDataRow newRow)
		{
			if (boundMode)
				return null;
			GetNewObjectEventArgs e = new GetNewObjectEventArgs();
			OnGetNewObject(e);
		
			return e.NewObject;
		}
		/// <summary>
		/// Clears every reference the control holds to the removed row's item: selection, current
		/// item and drop target. A row that carries no item is ignored.
		/// </summary>
		internal void OnRowRemoved(JanusRow row)
		{
			TimeLineItem item = Janus.Windows.TimeLine.Data.TimeLineDataProvider.GetTimeLineItem(row);
			if (item != null)
			{
				// Contains is checked first, so Remove runs only for an item that is actually
				// selected.
				if (this.SelectedItems.Contains(item))
					this.SelectedItems.Remove(item);
				if (item == this.CurrentItem)
					this.CurrentItem = null;
				if (item == this.DropTarget)
					this.DropTarget = null;
			}
		}
		/// <summary>
		/// Empties the selection and also clears CurrentItem, so no item keeps focus.
		/// </summary>
		internal void ClearSelection()
		{
			this.SelectedItems.Clear();
			this.CurrentItem = null;
		}
		/// <summary>
		/// Copies the item's estimated times, actual times and text into its bound row and commits
		/// them with EndEdit. Nothing happens when no list is bound.
		/// </summary>
		internal void RefreshItem(TimeLineItem item)
		{
			if (dataManager.BindableRootList != null)
			{
				// ignoreChangeEvents holds this item only while its row is being written, and is
				// set back to null afterwards.
				ignoreChangeEvents = item;
				// The row is kept in a local because item.Row is cleared before the values are
				// written. All the writes go through this local; a row that the list does not read
				// again is given back to the item.
				JanusRow row = item.dataRow;
				item.dataRow = null;
				
				if (!string.IsNullOrEmpty(GetEndDateMemberField))
					row.SetValue(GetEndDateMemberField, item.EstimatedEndTime);
				if (!string.IsNullOrEmpty(GetStartDateMemberField))
					row.SetValue(GetStartDateMemberField, item.EstimatedStartTime);
				row.SetValue(GetStartTimeMemberField, item.StartTime);
				row.SetValue(GetEndTimeMemberField, item.EndTime);
				row.SetValue(GetTitleMemberField, item.Text);
				row.EndEdit();
				if (item.dataRow == null)
					item.dataRow = row;

				ignoreChangeEvents = null;
			}
		}

		/// <summary>
		/// Writes the item's times and text into its row between BeginEdit and EndEdit, then fills
		/// the custom fields from the layout reader. Nothing happens when no list is bound.
		/// </summary>
		internal void ReadLayout(TimeLineItem item, JanusLayoutReader layoutReader)
		{
			if (dataManager.BindableRootList != null)
			{
				ignoreChangeEvents = item;
				JanusRow row = item.dataRow;
				row.BeginEdit();
				row.SetValue(GetStartTimeMemberField, item.StartTime);
                row.SetValue(GetEndTimeMemberField, item.EndTime);
                row.SetValue(GetTitleMemberField, item.Text);
				row.SetValue(GetStartDateMemberField, item.EstimatedStartTime);
				row.SetValue(GetEndDateMemberField, item.EstimatedEndTime);
				// Each field is read from the layout property "Field" plus its position in Fields.
				// With three fields, the properties read are Field0, Field1 and Field2, in that
				// order.
				int columnNumber = 0;
				foreach (TimeLineField field in Fields)
				{
					object val = JanusLayoutReader.GetPropertyValue(layoutReader, "Field" + columnNumber, field.Type, null);
					// A null value leaves that field's current row value as it is. The counter
					// still advances, so the following fields keep their positions.
					if (val != null)
					{
						row.SetValue(field, val);
					}
					columnNumber++;
				}
				row.EndEdit();
				ignoreChangeEvents = null;
			}
		}
		/// <summary>
		/// Raises ItemAdded with the item, except during initialization.
		/// </summary>
		internal void OnItemAdding(TimeLineItem item)
		{
			if (isInitializing) return;
			ItemEventArgs e = new ItemEventArgs(item);
			OnItemAdded(e);
		}
        protected virtual void OnItemRemoved(ItemEventArgs e)
        {
            ItemEventHandler val =
                (ItemEventHandler)Events[EventItemRemoved];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when a TimeLineItem is about to be removed from the Items collection.
        /// </summary>
        [Description("Event fired when a TimeLineItem is about to be removed from the Items collection.")]
        public event ItemCancelEventHandler RemovingItem
        {
            add { Events.AddHandler(EventRemovingItem, value); }
            remove { Events.RemoveHandler(EventRemovingItem, value); }
        }
		/// <summary>
		/// Same pattern as OnAddingItem: it returns true during initialization, and otherwise
		/// returns false when a handler leaves Cancel set.
		/// </summary>
		internal bool OnRemovingItem(TimeLineItem item)
		{
			if (isInitializing) return true;

			ItemCancelEventArgs args = new ItemCancelEventArgs(item);
			OnRemovingItem(args);
			
			return !args.Cancel;
		}
        protected virtual void OnRemovingItem(ItemCancelEventArgs e)
        {
            ItemCancelEventHandler val =
                (ItemCancelEventHandler)Events[EventRemovingItem];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { Events.AddHandler(EventLayoutLoad, value); }
            remove { Events.RemoveHandler(EventLayoutLoad, value); }
        }
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventLayoutLoad];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(EventCurrentLayoutChanged, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanged, value); }
        }

        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventCurrentLayoutChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when SelectedRange property of the TimeLine changes.
        /// </summary>
        [Description("Event fired when SelectedRange property of the TimeLine changes.")]
        public event EventHandler SelectedRangeChanged
        {
            add { Events.AddHandler(EventSelectedRangeChanged, value); }
            remove { Events.RemoveHandler(EventSelectedRangeChanged, value); }
        }
        protected virtual void OnSelectedRangeChanged(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventSelectedRangeChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when LastDate property of the TimeLine changes.
        /// </summary>
        [Description("Event fired when LastDate property of the TimeLine changes.")]
        public event EventHandler LastDateChanged
        {
            add { Events.AddHandler(EventLastDateChanged, value); }
            remove { Events.RemoveHandler(EventLastDateChanged, value); }
        }
        protected virtual void OnLastDateChanged(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventLastDateChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Occurs when the user scrolls the Timeline control.
        /// </summary>
        [Description("Occurs when the user scrolls the Timeline control.")]
        public event EventHandler VerticalScrollPositionChanged
        {
            add { Events.AddHandler(EventVerticalScrollPositionChanged, value); }
            remove { Events.RemoveHandler(EventVerticalScrollPositionChanged, value); }
        }
        protected virtual void OnVerticalScrollPositionChanged(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventVerticalScrollPositionChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when FirstDate property of the TimeLine changes.
        /// </summary>
        [Description("Event fired when FirstDate property of the TimeLine changes.")]
        public event EventHandler FirstDateChanged
        {
            add { Events.AddHandler(EventFirstDateChanged, value); }
            remove { Events.RemoveHandler(EventFirstDateChanged, value); }
        }
        protected virtual void OnFirstDateChanged(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventFirstDateChanged];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Occurs before the CurrentLayout property changes
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(EventCurrentLayoutChanging, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanging, value); }
        }
        /// <summary>
        /// The caller checks e.Cancel after this returns, to decide whether CurrentLayout goes on
        /// to change.
        /// </summary>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            CancelEventHandler val =
                (CancelEventHandler)Events[EventCurrentLayoutChanging];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired when the edit operation of a TimeLineItem in the TimeLine is ended
        /// </summary>
        [Description("Event fired when the edit operation of a TimeLineItem in the TimeLine is ended")]
        public event ItemEventHandler ItemEdited
        {
            add { Events.AddHandler(EventItemEdited, value); }
            remove { Events.RemoveHandler(EventItemEdited, value); }
        }
        protected virtual void OnItemEdited(ItemEventArgs e)
        {
            ItemEventHandler val =
                (ItemEventHandler)Events[EventItemEdited];
            if (val != null)
            {
                val(this, e);
            }
        }
        /// <summary>
        /// Event fired after the items collection is loaded using the LoadItems methos.
        /// </summary>
        [Description("Event fired after the items collection is loaded using the LoadItems methos.")]
        public event EventHandler ItemsLoaded
        {
            add { Events.AddHandler(EventItemsLoaded, value); }
            remove { Events.RemoveHandler(EventItemsLoaded, value); }
        }
        protected virtual void OnItemsLoaded(EventArgs e)
        {
            EventHandler val =
                (EventHandler)Events[EventItemsLoaded];
            if (val != null)
            {
                val(this, e);
            }
        }
        #endregion

		/// <summary>
		/// Ends the pending edit of the data row behind an item.
		/// </summary>
		/// <param name="item">The item to refetch</param>
		public void Refetch(TimeLineItem item)
		{
			// A null item is ignored. Otherwise only EndEdit is called on the item's row, which
			// ends its pending edit.
			if (item == null)
				return;
			item.dataRow.EndEdit();
		}

		/// <summary>
		/// Returns the group rows at the top level of the TimeLine control.
		/// </summary>
		public TimeLineGroupRow[] GetGroupRows()
		{
			// Only rows directly under the root are examined, so nested groups are not included.
			// With no groups defined, the result is an empty array, never null.
			ArrayList groupRows = new ArrayList();
			if (Groups.Count > 0)
			{
				foreach (JanusRow row in dataManager.RootRow.Rows)
				{
					// Top-level rows that are not group rows, such as records, are skipped.
					JanusGroupRow groupRow = row as JanusGroupRow;
					if (groupRow != null)
						groupRows.Add(dataManager.GetTimeLineGroupRow(groupRow));
				}
			}
			// The ArrayList is copied into a typed array of exactly the matched count.
			TimeLineGroupRow[] result = new TimeLineGroupRow[groupRows.Count];
			for (int i = 0; i < groupRows.Count; i++)
			{
				result[i] = (TimeLineGroupRow)groupRows[i];
			}
			return result;
		}

		internal void OnFormattingGroupRow(TimeLineGroupRow groupRow)
		{
			// Unlike the item wrappers, this is raised even during initialization.
			FormattingGroupRowEventArgs e = new FormattingGroupRowEventArgs(groupRow);
			OnFormattingGroupRow(e);
		}

		/// <summary>
		/// Restores the default settings of the TimeLine control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Reset()
		{
			// Every format style is reset in place, so existing references to these style objects
			// remain valid.
			itemFormatStyle.Reset();
			selectedFormatStyle.Reset();
			groupRowFormatStyle.Reset();
			headerFormatStyle.Reset();
			lowerScaleTierFormatStyle.Reset();
			upperScaleTiersFormatStyle.Reset();
			inactiveFormatStyle.Reset();
			itemsBarFormatStyle.Reset();
			itemsEstimatedBarFormatStyle.Reset();
			BackgroundImage = null;
			backgroundImageDrawMode = Janus.Windows.TimeLine.BackgroundImageDrawMode.Stretch;
			// BorderStyle, BackColor, FlatBorderColor, ThemedAreas, MouseWheelBehavior and
			// VerticalScrollBar are assigned through their properties, so their setters run. The
			// other settings are written straight to fields, without any per-setting notification.
			this.BorderStyle = Janus.Windows.TimeLine.BorderStyle.SunkenLight3D;
			alphaLevel = 255;
			itemAlphaMode = AlphaMode.Opaque;
			imageAlphaMode = AlphaMode.Empty;
			gradientAngle = 0f;
			backgroundAlphaMode = AlphaMode.Empty;
			lineIndent = -1;
			theme = "";
			indentWidth = 20;
			appearance = Appearance.Light3D;
			itemsLineStyle = Janus.Windows.TimeLine.ItemsLineStyle.None;
			itemsLineWidth = -1;
			BackColor = SystemColors.Window;
			shadowColor = Color.Empty;
			flatBorderInResizableControl = true;
			drawFlatBorder = true;
			FlatBorderColor = SystemColors.ControlDark;
			flatBorderInThemedControl = true;
			ThemedAreas = ThemedArea.All;
			this.VisualStyleAreas.Reset();
			showTooltips = true;
			allowItemDrag = AllowItemDrag.All;
			firstDayOfWeek = DayOfWeek.Sunday;
			hideSelection = Janus.Windows.TimeLine.HideSelection.HighlightInactive;
			imageSource = Janus.Windows.TimeLine.ImageSource.ExternalImageList;
			itemsPrefix = string.Empty;
			itemsSuffix = string.Empty;
			// minDate sits one month above DateTime.MinValue and maxDate one year below
			// DateTime.MaxValue. Stepping back a month from minDate, or forward a year from
			// maxDate, therefore stays within DateTime's range.
			minDate = DateTime.MinValue.AddMonths(1);
			maxDate = DateTime.MaxValue.AddYears(-1);
			this.MouseWheelBehavior = Janus.Windows.TimeLine.MouseWheelBehavior.Automatic;
			this.VerticalScrollBar = Janus.Windows.TimeLine.VerticalScrollBar.Automatic;
			calendarWeekRule = CalendarWeekRule.FirstDay;
			headerDateFormat = "";
			externalImageList = null;
			imageIndexMember = null;
			// A new, empty items collection and a new root table replace the old ones. References
			// held to the old collection no longer reflect the control.
			items = new TimeLineItemCollection(this);
			dataManager.RootTable = new TimeLineTable(this);
			// Raised with a null field and EditType.Clear, so code listening for field changes
			// sees the field list as cleared.
			this.ApplyFieldEdit((TimeLineField)null, EditType.Clear);
			// Measurements are dropped before Reset is raised and the control repaints, so the
			// next paint measures again with the default styles.
			ResetMeasurements();
			OnReset(EventArgs.Empty);
			Invalidate();
		}

		/// <summary>
		/// Represents the string displayed before the text of the items.
		/// </summary>
		[Description("Represents the string displayed before the text of the items.")]
		[Category("Timeline Items")]
        [DefaultValue("")]
		public string ItemsPrefix
		{
			get { return itemsPrefix; }
			// Assigning the current value does nothing. A different value re-measures the rows
			// through BuildLayoutRows().
			set
			{
				if (itemsPrefix != value)
				{
					itemsPrefix = value;

					BuildLayoutRows();
				}
			}
		}
		/// <summary>
		/// Represents the string displayed after the text of the items.
		/// </summary>
		[Description("Represents the string displayed after the text of the items.")]
		[Category("Timeline Items")]
        [DefaultValue("")]
		public string ItemsSuffix
		{
			get { return itemsSuffix; }
			set
			{
				if (itemsSuffix != value)
				{
					itemsSuffix = value;
					BuildLayoutRows();
				}
			}
		}
		/// <summary>
		/// Specifies what will be the text for the tooltip of the items
		/// </summary>
		[Category("Timeline Items")]
		[Description("Specifies what will be the text for the tooltip of the items")]
		[DefaultValue(ItemToolTip.UseToolTipText)]
		public ItemToolTip ItemToolTip
		{
            get { return itemToolTip; }
            // Only the field is stored. No repaint or re-measure follows, so the change shows the
            // next time a tooltip is produced.
            set { itemToolTip = value; }
		}		

		/// <summary>
		/// Expands all the groups in the TimeLine control
		/// </summary>
        public void ExpandGroups()
        {
            // Every group row of the data is expanded, then the rows are laid out once and
            // repainted.
            dataManager.ExpandGroups();
            BuildLayoutRows();
        }
		/// <summary>
		/// Collapses all the groups in the TimeLine control
		/// </summary>
        public void CollapseGroups()
        {
            dataManager.CollapseGroups();
            BuildLayoutRows();
        }

		/// <summary>
		/// Collapses a group of the TimeLine control.
		/// </summary>
		/// <param name="group">The group to be collapsed</param>
		public void CollapseGroup(TimeLineGroup group)
		{
			// While a layout is pending, only a repaint is requested and the pending pass applies
			// the collapse. ExpandGroup needs no such check, because BuildLayoutRows() lays the rows out
			// itself.
			dataManager.CollapseGroup(group);

            if (layoutUpdating)
            {
                Invalidate();
                return;
            }
            BuildLayoutRows();
			Invalidate();
		}
		/// <summary>
		/// Expands a group of the TimeLine control.
		/// </summary>
		/// <param name="group">The group to be expanded</param>
		public void ExpandGroup(TimeLineGroup group)
		{
			dataManager.ExpandGroup(group);

            BuildLayoutRows();

			Invalidate();
		}

		/// <summary>
		/// Specifies whether the text rendering should be compatible with previous release of Windows Forms.
		/// </summary>
		[Description("Specifies whether the text rendering should be compatible with previous release of Windows Forms.")]
        public bool UseCompatibleTextRendering
        {
            get
            {
                // A null backing value means no explicit setting, so the getter returns
                // VisualStyleManager's default.
                var value = this.useCompatibleTextRendering;
                return value == null
                    ? VisualStyleManager.DefaultUseCompatibleTextRendering
                    : value.GetValueOrDefault();
            }
            set
            {
                var useCompTextRendering = this.useCompatibleTextRendering;
                // The value is stored when it differs or when nothing has been stored yet.
                // Explicitly setting a value equal to the default therefore still pins it, and
                // ShouldSerializeUseCompatibleTextRendering then returns true.
                if (useCompTextRendering != value || !useCompTextRendering.HasValue)
                {
                    this.useCompatibleTextRendering = value;
                    // Text metrics may change, so measurements are dropped, the view is rebuilt
                    // and the drop-down calendar is told to lay out again.
                    ResetMeasurements();
                    UpdateView();

                    if (this.DropDownCalendar != null)
                    {
                        this.DropDownCalendar.PropertyChanged();
                    }
                }
            }
        }
        /// <summary>
        /// Sets TooltipFont to null through its property. This is the designer's Reset method for
        /// that property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetTooltipFont()
        {
            this.TooltipFont = null;
        }
        /// <summary>
        /// Clears the explicit setting so the getter follows the default again. If nothing was set,
        /// nothing is recalculated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetUseCompatibleTextRendering()
        {
            if (this.useCompatibleTextRendering != null)
            {
                this.useCompatibleTextRendering = null;

                ResetMeasurements();
                UpdateView();

                if (this.DropDownCalendar != null)
                {
                    this.DropDownCalendar.PropertyChanged();
                }
            }
        }

        /// <summary>
        /// The Windows Forms designer calls this to decide whether to persist the property. It
        /// persists it only when an explicit value is stored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCompatibleTextRendering()
        {
            return this.useCompatibleTextRendering != null;
        }

        /// <summary>
        /// The getter returns boundMode. Assigning the same value does nothing.
        /// </summary>
        internal bool UpdateListMode
        {
            get { return boundMode; }
            set
            {
                if (boundMode != value)
                {
                    // UnbindList runs while boundMode is still true, and BindList runs only after
                    // boundMode has become true, so each always sees bound mode.
                    if (boundMode)
                        this.UnbindList();
                    boundMode = value;
                    if (boundMode)
                        this.BindList();
                }
            }
        }
	}
}
