/*
 * A design-time page edits one of six schedule collection kinds through a working copy held in an
 * ArrayList, shown in an owner-drawn list box beside a PropertyGrid. Assigning SelectedObject
 * copies the collection into that list and records its kind; the toolbar then adds, removes,
 * clears and reorders entries in the copy only. CommitChanges writes the copy back by clearing the
 * real collection, dropping each item's owner link and calling AddRange, with some kinds wrapped
 * in BeginInit/EndInit on the schedule. Selection changes move the chosen item into the grid and
 * raise SelectedObjectChanged, which also refreshes the toolbar buttons.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.Schedule.Design
{
	[ToolboxItem(false)]
	internal class JNSAL : System.Windows.Forms.UserControl, IDesignerItemPage
	{
		/// <summary>
		/// Keys for the control's Events handler list; static so that every instance shares the
		/// same two keys.
		/// </summary>
		private static readonly object SelectedObjectChangedEvent = new object();
		private static readonly object RefreshTreeEvent = new object();
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// The live collection handed in by the host. Until CommitChanges runs, it is left
		/// untouched while the user works on the items copy.
		/// </summary>
		private System.Collections.ICollection editedCollection;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton addButton;
		private System.Windows.Forms.ToolBarButton removeButton;
		private System.Windows.Forms.ToolBarButton clearButton;
		private System.Windows.Forms.ToolBarButton separatorButton;
		private System.Windows.Forms.ToolBarButton moveUpButton;
		private System.Windows.Forms.ToolBarButton moveDownButton;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ListBox itemsList;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		/// <summary>
		/// Decides which Add and Commit routine runs. It is set only in LoadCollection.
		/// </summary>
		private JNSAL.CollectionType collectionType;

		/// <summary>
		/// Working copy of editedCollection in display order. Add, remove, clear and move all
		/// change this list, never the real collection.
		/// </summary>
		private System.Collections.ArrayList items;
		private Image itemImage;
		/// <summary>
		/// Bit flags checked by Support. The default is All, so every toolbar action is allowed
		/// unless this value changes.
		/// </summary>
		private ToolbarOptions toolbarOptions = ToolbarOptions.All;

		internal JNSAL()
		{
			this.InitializeComponent();
			// Overrides the true value that InitializeComponent assigns just before, so the grid
			// shows no command links.
			this.propertyGrid.CommandsVisibleIfAvailable = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private enum CollectionType
		{
			None,
			Fields,
			FormatConditions,
			AppointmentOwners,
			StoredFilters,
			HourRangeCollection,
			WorkingDaysException
		}

		object IDesignerItemPage.SelectedObject
		{
			get
			{
				return editedCollection;
			}
			set
			{
				// Null also fails this test, so a null value throws instead of reaching
				// LoadCollection.
				if(!(value is System.Collections.ICollection))
				{
					throw new System.ArgumentException();
				}
				// A reference comparison: assigning the same collection again keeps the current
				// copy and any unsaved edits.
				if(editedCollection != value)
				{
					editedCollection = (System.Collections.ICollection)value;
          this.LoadCollection();
				}
			}
		}

    /// <summary>
    /// Maps the collection's runtime type to a CollectionType, copies its items into the working
    /// list, rebuilds the list box and selects the first entry. That selection fires
    /// itemsList_SelectedIndexChanged, which puts the item into the grid. A type that matches none
    /// of the tests leaves collectionType as it was.
    /// </summary>
    private void LoadCollection()
		{
			if(editedCollection == null)
			{
				collectionType = CollectionType.None;
			}
			else if(editedCollection is ScheduleFieldCollection)
			{
				collectionType = CollectionType.Fields;
			}
			else if(editedCollection is ScheduleAppointmentOwnerCollection)
			{
				collectionType = CollectionType.AppointmentOwners;
			}
			else if(editedCollection is ScheduleFormatConditionCollection)
			{
				collectionType = CollectionType.FormatConditions;
			}
			else if(editedCollection is ScheduleStoredFilterCollection)
			{
				collectionType = CollectionType.StoredFilters;
			}
			else if(editedCollection is ScheduleHourRangeCollection)
			{
				collectionType = CollectionType.HourRangeCollection;
			}
			else if(editedCollection is WorkingHourExceptionCollection)
			{
				collectionType = CollectionType.WorkingDaysException;
			}

			items = new System.Collections.ArrayList(editedCollection.Count);
			foreach(object item in editedCollection)
			{
				items.Add(item);
			}
			this.FillList();

			// With an empty collection nothing is selected, so the grid stays empty and
			// UpdateButtons disables everything except Add.
			if(itemsList.Items.Count > 0)
			{
				itemsList.SelectedIndex = 0;
			}
			this.UpdateButtons();
		}

		/// <summary>
		/// Rebuilds every row from items, pairing each object with a display name. Clearing the
		/// list drops the selection, so callers that want to keep one reselect afterwards.
		/// </summary>
		private void FillList()
		{
			itemsList.Items.Clear();
			for(int i = 0; i < items.Count; i++)
			{
				itemsList.Items.Add(new NamedObject(items[i], this.GetItemName(i, items[i])));
			}
		}

		/// <summary>
		/// Reads the item's "Key" property, ignoring case, through TypeDescriptor. For example,
		/// index 0 with Key "A" gives [0] "A", and an empty key gives [0] ScheduleField. The index
		/// is the position in items, so names change after a move or a removal.
		/// </summary>
		private string GetItemName(int index, object item)
		{
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(item).Find("Key", true);
			string text = "";
			if(propertyDescriptor != null)
			{
				text = (string)propertyDescriptor.GetValue(item);
			}
			if(text.Length > 0)
			{
				return "[" + index + "] \"" + text + "\"";
			}
			else
			{
				return "[" + index + "] " + item.GetType().Name;
			}
		}

		/// <summary>
		/// Called by the host to save. It dispatches on collectionType, and a false result means
		/// validation failed and the real collection was not changed. For None it does nothing and
		/// reports success.
		/// </summary>
		bool IDesignerItemPage.CommitChanges()
		{
			switch(collectionType)
			{
			case CollectionType.Fields:
				return this.CommitFields();
			case CollectionType.FormatConditions:
				return this.CommitFormatConditions();
			case CollectionType.AppointmentOwners:
				return this.CommitAppointmentOwners();
			case CollectionType.StoredFilters:
				return this.CommitStoredFilters();
			case CollectionType.HourRangeCollection:
				return this.CommitHourRanges();
			case CollectionType.WorkingDaysException:
				return this.CommitWorkingHourExceptions();
			}
			return true;
		}

		Image IDesignerItemPage.ItemImage
		{
			get
			{
				return itemImage;
			}
			set
			{
				itemImage = value;
				// Row height is the larger of font height and image height, each plus 2 px. For
				// example, a font 13 px high with a 16 px image gives rows of 18 px.
				int num = (int)itemsList.Font.GetHeight() + 2;
				if(itemImage != null && itemImage.Height + 2 > num)
				{
					num = itemImage.Height + 2;
				}
				itemsList.ItemHeight = num;
				itemsList.Refresh();
			}
		}

		void IDesignerItemPage.SetSite(System.ComponentModel.ISite site)
		{
		}

		void IDesignerItemPage.Unload()
		{
		}

		/// <summary>
		/// Stops at the first format condition that CanApply rejects for the owning schedule. It
		/// selects that row so the grid shows it, warns the user and returns false.
		/// </summary>
		private bool ValidateFormatConditions()
		{
			for(int i = 0; i < items.Count; i++)
			{
				ScheduleFormatCondition scheduleFormatCondition = (ScheduleFormatCondition)items[i];
				if(!scheduleFormatCondition.CanApply(((ScheduleFormatConditionCollection)editedCollection).schedule))
				{
					itemsList.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show("Se ha asignado a una o más condiciones de formato, un campo que ha sido eliminado de la programación.\r\n\r\nEsto no puede suceder.", "Editor de la condiciones de formato", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs validation first, so a failed check leaves the real collection unchanged. Clear
		/// followed by AddRange rebuilds the collection in list order, which is how reordering and
		/// removals are saved; BeginInit/EndInit on the schedule groups the rebuild into one
		/// change.
		/// </summary>
		private bool CommitFormatConditions()
		{
			if(!this.ValidateFormatConditions())
			{
				return false;
			}
			ScheduleFormatConditionCollection conditions = (ScheduleFormatConditionCollection)editedCollection;
			((System.ComponentModel.ISupportInitialize)conditions.schedule).BeginInit();
			conditions.Clear();
			ScheduleFormatCondition[] array = new ScheduleFormatCondition[items.Count];
			items.CopyTo(array);
			ScheduleFormatCondition[] array2 = array;
			for(int i = 0; i < array2.Length; i++)
			{
				ScheduleFormatCondition scheduleFormatCondition = array2[i];
				// The owner link set by AddFormatCondition, or held from the earlier collection,
				// is cleared before AddRange hands the items back.
				scheduleFormatCondition.owner = null;
			}
			conditions.AddRange(array);
			((System.ComponentModel.ISupportInitialize)conditions.schedule).EndInit();
			return true;
		}

		/// <summary>
		/// Checks each stored filter's condition against the collection's schedule. A null
		/// condition passes, and the first mismatch is selected and reported.
		/// </summary>
		private bool ValidateStoredFilters()
		{
			Schedule schedule = ((ScheduleStoredFilterCollection)editedCollection).Schedule;
			for(int i = 0; i < items.Count; i++)
			{
				ScheduleStoredFilter scheduleStoredFilter = (ScheduleStoredFilter)items[i];
				if(scheduleStoredFilter.FilterCondition != null && !scheduleStoredFilter.FilterCondition.IsFromSchedule(schedule))
				{
					itemsList.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show("Se han asignado a uno o más filtros almacenados, un campo que ha sido eliminado de la programación.\r\n\r\nEsto no puede suceder.", "Editor de filtros almacenados", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
					return false;
				}
			}
			return true;
		}

		private bool CommitStoredFilters()
		{
			if(!this.ValidateStoredFilters())
			{
				return false;
			}
			ScheduleStoredFilterCollection scheduleStoredFilterCollection = (ScheduleStoredFilterCollection)editedCollection;
			// The schedule's active filter, remembered only when it is one of the stored filters.
			// Clearing the collection may reset the schedule's FilterCondition, and this copy lets
			// it be restored afterwards.
			ScheduleStoredFilter scheduleStoredFilter = null;
			if(scheduleStoredFilterCollection.Schedule.FilterCondition is ScheduleStoredFilter)
			{
				scheduleStoredFilter = (ScheduleStoredFilter)scheduleStoredFilterCollection.Schedule.FilterCondition;
			}
			((System.ComponentModel.ISupportInitialize)scheduleStoredFilterCollection.Schedule).BeginInit();
			scheduleStoredFilterCollection.Clear();
			ScheduleStoredFilter[] array = new ScheduleStoredFilter[items.Count];
			items.CopyTo(array);
			ScheduleStoredFilter[] array2 = array;
			for(int i = 0; i < array2.Length; i++)
			{
				ScheduleStoredFilter scheduleStoredFilter2 = array2[i];
				scheduleStoredFilter2.SetStoredFilterCollection(null);
			}
			scheduleStoredFilterCollection.AddRange(array);
			// Restores the active filter only if the schedule lost it during the rebuild and the
			// filter is again owned by this collection. A stored filter removed in the editor
			// therefore stays inactive.
			if(scheduleStoredFilter != null && scheduleStoredFilterCollection.Schedule.FilterCondition == null && scheduleStoredFilter.GetStoreFilterCollection() == scheduleStoredFilterCollection)
			{
				scheduleStoredFilterCollection.Schedule.FilterCondition = scheduleStoredFilter;
			}
			((System.ComponentModel.ISupportInitialize)scheduleStoredFilterCollection.Schedule).EndInit();
			return true;
		}

		/// <summary>
		/// Same clear, detach and AddRange sequence as the other commits, inside BeginInit/EndInit
		/// on the schedule. Fields are not validated here.
		/// </summary>
		private bool CommitFields()
		{
			ScheduleFieldCollection scheduleFieldCollection = (ScheduleFieldCollection)editedCollection;
			((System.ComponentModel.ISupportInitialize)scheduleFieldCollection.Schedule).BeginInit();
			scheduleFieldCollection.Clear();
			ScheduleField[] fields = new ScheduleField[items.Count];
			items.CopyTo(fields);
			ScheduleField[] array = fields;
			for(int i = 0; i < array.Length; i++)
			{
				ScheduleField scheduleField = array[i];
				scheduleField.collection = null;
			}
			scheduleFieldCollection.AddRange(fields);
			((System.ComponentModel.ISupportInitialize)scheduleFieldCollection.Schedule).EndInit();
			return true;
		}

		/// <summary>
		/// Rebuilds the exception collection from the working list without BeginInit/EndInit, since
		/// no schedule is reached from here.
		/// </summary>
		private bool CommitWorkingHourExceptions()
		{
			WorkingHourExceptionCollection workingHourExceptionCollection = (WorkingHourExceptionCollection)editedCollection;
			workingHourExceptionCollection.Clear();
			WorkingHourException[] array = new WorkingHourException[items.Count];
			items.CopyTo(array);
			WorkingHourException[] array2 = array;
			for(int i = 0; i < array2.Length; i++)
			{
				WorkingHourException workingHourException = array2[i];
				workingHourException.collection = null;
			}
			workingHourExceptionCollection.AddRange(array);
			return true;
		}

		/// <summary>
		/// Hour ranges are detached through the Owner property, not a field, before being re-added
		/// in list order.
		/// </summary>
		private bool CommitHourRanges()
		{
			ScheduleHourRangeCollection scheduleHourRangeCollection = (ScheduleHourRangeCollection)editedCollection;
			scheduleHourRangeCollection.Clear();
			ScheduleHourRange[] array = new ScheduleHourRange[items.Count];
			items.CopyTo(array);
			ScheduleHourRange[] array2 = array;
			for(int i = 0; i < array2.Length; i++)
			{
				ScheduleHourRange scheduleHourRange = array2[i];
				scheduleHourRange.Owner = null;
			}
			scheduleHourRangeCollection.AddRange(array);
			return true;
		}

		/// <summary>
		/// Owners are rebuilt in list order with no schedule init wrapping and no validation.
		/// </summary>
		private bool CommitAppointmentOwners()
		{
			ScheduleAppointmentOwnerCollection scheduleAppointmentOwnerCollection = (ScheduleAppointmentOwnerCollection)editedCollection;
			scheduleAppointmentOwnerCollection.Clear();
			ScheduleAppointmentOwner[] array = new ScheduleAppointmentOwner[items.Count];
			items.CopyTo(array);
			ScheduleAppointmentOwner[] array2 = array;
			for(int i = 0; i < array2.Length; i++)
			{
				ScheduleAppointmentOwner scheduleAppointmentOwner = array2[i];
				scheduleAppointmentOwner.collection = null;
			}
			scheduleAppointmentOwnerCollection.AddRange(array);
			return true;
		}

    /// <summary>
    /// Answers whether a toolbar action is available. It requires the option's bit in
    /// toolbarOptions and then checks the current state. For example, Clear is refused on an empty
    /// list, MoveUp at index 0 or with no selection (-1), and MoveDown on the last row, which also
    /// covers an empty list where -1 equals Count - 1.
    /// </summary>
    bool IDesignerItemPage.Support(ToolbarOptions option)
    {
      bool result = (option & this.toolbarOptions) != 0;
      if(result)
      {
        switch(option)
        {
        case ToolbarOptions.Clear:
          if(this.items.Count == 0)
          {
            result = false;
          }
          break;
        case ToolbarOptions.MoveDown:
          if(this.itemsList.SelectedIndex == this.itemsList.Items.Count - 1)
          {
            result = false;
          }
          break;
        case ToolbarOptions.MoveUp:
          if(this.itemsList.SelectedIndex < 1)
          {
            result = false;
          }
          break;
        case ToolbarOptions.Remove:
          if(this.itemsList.SelectedIndex == -1)
          {
            result = false;
          }
          break;
        default:
          break;
        }
      }
      return result;
    }

		private void UpdateButtons()
		{
			// With nothing in the grid, every button except Add is disabled, even if items still
			// exist.
			if(propertyGrid.SelectedObject == null)
			{
				clearButton.Enabled = false;
				moveDownButton.Enabled = false;
				moveUpButton.Enabled = false;
				removeButton.Enabled = false;
				return;
			}
			clearButton.Enabled = (items.Count > 0);
			moveDownButton.Enabled = (itemsList.SelectedIndex < itemsList.Items.Count - 1);
			moveUpButton.Enabled = (itemsList.SelectedIndex > 0);
			removeButton.Enabled = (itemsList.SelectedIndex != -1);
		}
		/// <summary>
		/// Creates an item of the kind matching collectionType. With None nothing is added.
		/// </summary>
		private void AddItem()
		{
			switch(collectionType)
			{
			case CollectionType.Fields:
				this.AddField();
				return;
			case CollectionType.FormatConditions:
				this.AddFormatCondition();
				return;
			case CollectionType.AppointmentOwners:
				this.AddAppointmentOwner();
				return;
			case CollectionType.StoredFilters:
				this.AddStoredFilter();
				return;
			case CollectionType.HourRangeCollection:
				this.AddHourRange();
				return;
			case CollectionType.WorkingDaysException:
				this.AddWorkingHourException();
				return;
			default:
				return;
			}
		}
		/// <summary>
		/// Removes the selected object from items and keeps the same position selected when
		/// possible. For example, removing index 2 of 3 leaves 2 rows, so index 1 is selected;
		/// removing the last remaining row gives -1. In that case the grid is cleared and the
		/// change is raised directly, so listeners and buttons update.
		/// </summary>
		private void RemoveSelectedItem()
		{
			if(itemsList.SelectedItem != null)
			{
				int index = itemsList.SelectedIndex;
				// ArrayList.Remove deletes the first entry equal to the object, found through
				// Equals.
				items.Remove(((NamedObject)itemsList.SelectedItem).Object);
				this.FillList();
				if(index < itemsList.Items.Count)
				{
					itemsList.SelectedIndex = index;
					return;
				}
				itemsList.SelectedIndex = itemsList.Items.Count - 1;
				if(itemsList.SelectedIndex == -1)
				{
					propertyGrid.SelectedObject = null;
					this.OnSelectedObjectChanged(System.EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Empties only the working copy. The real collection is emptied when CommitChanges runs.
		/// </summary>
		private void ClearItems()
		{
			items.Clear();
			this.FillList();
			propertyGrid.SelectedObject = null;
			this.OnSelectedObjectChanged(System.EventArgs.Empty);
		}
		private void MoveSelectedUp()
		{
			this.MoveUp(itemsList.SelectedIndex);
		}

		private void MoveSelectedDown()
		{
			this.MoveDown(itemsList.SelectedIndex);
		}

		/// <summary>
		/// Handlers live in the component's Events list under the static keys, so the class needs
		/// no delegate fields.
		/// </summary>
		event EventHandler IDesignerItemPage.SelectedObjectChanged
		{
			add
			{
				this.Events.AddHandler(SelectedObjectChangedEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(SelectedObjectChangedEvent, value);
			}
		}

		event EventHandler IDesignerItemPage.RefreshTree
		{
			add
			{
				this.Events.AddHandler(RefreshTreeEvent, value);
			}
			remove
			{
				this.Events.RemoveHandler(RefreshTreeEvent, value);
			}
		}

    private void OnRefreshTree(System.EventArgs e)
		{
			EventHandler eventHandler = this.Events[RefreshTreeEvent] as EventHandler;
			if(eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

    /// <summary>
    /// Refreshes the button states before notifying listeners, so the toolbar matches the new
    /// selection.
    /// </summary>
    private void OnSelectedObjectChanged(System.EventArgs e)
		{
			this.UpdateButtons();
			EventHandler eventHandler = this.Events[SelectedObjectChangedEvent] as EventHandler;
			if(eventHandler != null)
			{
				eventHandler(this, e);
			}
		}

    /// <summary>
    /// Swaps the entry with its upper neighbour, rebuilds the names and selects the moved entry.
    /// For example, index 2 swaps with 1, and 1 becomes selected. Index 0 or -1 does nothing.
    /// </summary>
    private void MoveUp(int index)
		{
			if(index > 0)
			{
				object obj = items[index];
				int num = index - 1;
				items[index] = items[num];
				items[num] = obj;
				this.FillList();
				itemsList.SelectedIndex = num;
			}
		}

    /// <summary>
    /// Mirror of MoveUp. The last index, and an empty list, fail the bound test; an index of -1
    /// with items present would swap entries 0 and 1 as stored.
    /// </summary>
    private void MoveDown(int index)
		{
			if(index < items.Count - 1)
			{
				object obj = items[index];
				int num = index + 1;
				items[index] = items[num];
				items[num] = obj;
				this.FillList();
				itemsList.SelectedIndex = num;
			}
		}

    /// <summary>
    /// Matches by reference, and the first match wins.
    /// </summary>
    private void SelectItem(object item)
		{
			for(int i = 0; i < items.Count; i++)
			{
				if(items[i] == item)
				{
					itemsList.SelectedIndex = i;
					break;
				}
			}
		}

    /// <summary>
    /// Appends to the working copy and selects the new entry, which shows it in the grid.
    /// </summary>
    private void AddNewItem(object item)
		{
			items.Add(item);
			this.FillList();
			this.SelectItem(item);
		}

    /// <summary>
    /// The new field points at the edited collection before its key is chosen. It reaches the real
    /// collection only through CommitFields.
    /// </summary>
    private void AddField()
		{
			ScheduleField scheduleField = new ScheduleField();
			scheduleField.collection = (ScheduleFieldCollection)editedCollection;
			scheduleField.Key = this.GetUniqueKey(typeof(ScheduleField), "Nuevo campo", 1);
			this.AddNewItem(scheduleField);
		}

    private void AddAppointmentOwner()
		{
			ScheduleAppointmentOwner scheduleAppointmentOwner = new ScheduleAppointmentOwner();
			scheduleAppointmentOwner.collection = (ScheduleAppointmentOwnerCollection)editedCollection;
			scheduleAppointmentOwner.Key = this.GetUniqueKey(typeof(ScheduleAppointmentOwner), "Nueva propietario", 1);
			this.AddNewItem(scheduleAppointmentOwner);
		}

    private void AddWorkingHourException()
		{
			WorkingHourException workingHourException = new WorkingHourException();
			workingHourException.collection = (WorkingHourExceptionCollection)editedCollection;
			workingHourException.Key = this.GetUniqueKey(typeof(WorkingHourException), "NuevaExcepcionHorario", 1);
			this.AddNewItem(workingHourException);
		}

    /// <summary>
    /// Hour ranges get no owner link here. CommitHourRanges sets Owner to null anyway before
    /// re-adding.
    /// </summary>
    private void AddHourRange()
		{
			ScheduleHourRange scheduleHourRange = new ScheduleHourRange();
			scheduleHourRange.Key = this.GetUniqueKey(typeof(ScheduleHourRange), "NuevaPalabraClave", 1);
			this.AddNewItem(scheduleHourRange);
		}

    /// <summary>
    /// The key is assigned before the stored filter collection is attached, the reverse of the
    /// other Add methods.
    /// </summary>
    private void AddStoredFilter()
		{
			ScheduleStoredFilter scheduleStoredFilter = new ScheduleStoredFilter();
			scheduleStoredFilter.Key = this.GetUniqueKey(typeof(ScheduleStoredFilter), "NuevoFiltroAlmacenado", 1);
			scheduleStoredFilter.SetStoredFilterCollection((ScheduleStoredFilterCollection)editedCollection);
			this.AddNewItem(scheduleStoredFilter);
		}

    /// <summary>
    /// Tries baseName followed by number and recurses with number + 1 while any existing item's Key
    /// matches, ignoring case. For example, with keys "Nuevo campo1" and "nuevo campo2" present,
    /// the result is "Nuevo campo3". It returns an empty string if the type has no Key property.
    /// </summary>
    private string GetUniqueKey(System.Type type, string baseName, int number)
		{
			string result = "";
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(type).Find("Key", true);
			if(propertyDescriptor != null)
			{
				result = baseName + number;
				foreach(object current in this.items)
				{
					if(string.Compare((string)propertyDescriptor.GetValue(current), result, true) == 0)
					{
						return this.GetUniqueKey(type, baseName, number + 1);
					}
				}
			}
			return result;
		}

    private void AddFormatCondition()
		{
			ScheduleFormatCondition scheduleFormatCondition = new ScheduleFormatCondition();
			scheduleFormatCondition.owner = (ScheduleFormatConditionCollection)editedCollection;
			scheduleFormatCondition.Key = this.GetUniqueKey(typeof(ScheduleFormatCondition), "NuevaCondicionFormato", 1);
			this.AddNewItem(scheduleFormatCondition);
		}

    /// <summary>
    /// Builds the toolbar, image list, list box, splitter and property grid and wires their events.
    /// The toolbar dispatches on each button's Tag, so the Tag strings must match those tested in
    /// toolBar_ButtonClick. The list box is owner-drawn, so itemsList_DrawItem paints every row.
    /// </summary>
    private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager(typeof(JNSAL));
			toolBar = new System.Windows.Forms.ToolBar();
			addButton = new System.Windows.Forms.ToolBarButton();
			removeButton = new System.Windows.Forms.ToolBarButton();
			clearButton = new System.Windows.Forms.ToolBarButton();
			separatorButton = new System.Windows.Forms.ToolBarButton();
			moveUpButton = new System.Windows.Forms.ToolBarButton();
			moveDownButton = new System.Windows.Forms.ToolBarButton();
			imageList = new System.Windows.Forms.ImageList(components);
			itemsList = new System.Windows.Forms.ListBox();
			splitter = new System.Windows.Forms.Splitter();
			propertyGrid = new System.Windows.Forms.PropertyGrid();
			base.SuspendLayout();
			toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[]
			{
				addButton,
				removeButton,
				clearButton,
				separatorButton,
				moveUpButton,
				moveDownButton
			});
			toolBar.Divider = false;
			toolBar.DropDownArrows = true;
			toolBar.ImageList = imageList;
			toolBar.Name = "barra de herramientas";
			toolBar.ShowToolTips = true;
			toolBar.Size = new System.Drawing.Size(496, 23);
			toolBar.TabIndex = 3;
			toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			addButton.ImageIndex = 0;
			addButton.Tag = "Añadir";
			addButton.Text = "Añadir";
			removeButton.ImageIndex = 1;
			removeButton.Tag = "Quitar";
			removeButton.Text = "Quitar";
			clearButton.ImageIndex = 2;
			clearButton.Tag = "Borrar";
			clearButton.Text = "Borrar";
			separatorButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			moveUpButton.ImageIndex = 3;
			moveUpButton.Tag = "Arriba";
			moveDownButton.ImageIndex = 4;
			moveDownButton.Tag = "Abajo";
			imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			imageList.ImageSize = new System.Drawing.Size(16, 16);
			imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resourceManager.GetObject("bar.ImageStream");
			imageList.TransparentColor = System.Drawing.Color.Transparent;
			itemsList.Dock = System.Windows.Forms.DockStyle.Left;
			itemsList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			itemsList.IntegralHeight = false;
			itemsList.Location = new System.Drawing.Point(0, 23);
			itemsList.Name = "list";
			itemsList.Size = new System.Drawing.Size(168, 385);
			itemsList.TabIndex = 4;
			itemsList.Resize += new System.EventHandler(this.itemsList_Resize);
			itemsList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.itemsList_DrawItem);
			itemsList.SelectedIndexChanged += new System.EventHandler(this.itemsList_SelectedIndexChanged);
			splitter.Location = new System.Drawing.Point(168, 23);
			splitter.Name = "spli";
			splitter.Size = new System.Drawing.Size(8, 385);
			splitter.TabIndex = 6;
			splitter.TabStop = false;
			propertyGrid.CommandsVisibleIfAvailable = true;
			propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			propertyGrid.LargeButtons = false;
			propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			propertyGrid.Location = new System.Drawing.Point(176, 23);
			propertyGrid.Name = "property";
			propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			propertyGrid.Size = new System.Drawing.Size(320, 385);
			propertyGrid.TabIndex = 7;
			propertyGrid.Text = "Página de propiedades";
			propertyGrid.ToolbarVisible = false;
			propertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			propertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			base.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				propertyGrid,
				splitter,
				itemsList,
				toolBar
			});
			base.Name = "CollectionEditorControl";
			base.Size = new System.Drawing.Size(496, 408);
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Keeps the grid in step with the list: -1 clears it, otherwise the wrapped object is
		/// shown.
		/// </summary>
		private void itemsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(itemsList.SelectedIndex == -1)
			{
				propertyGrid.SelectedObject = null;
			}
			else
			{
				propertyGrid.SelectedObject = ((NamedObject)itemsList.SelectedItem).Object;
			}
			this.OnSelectedObjectChanged(System.EventArgs.Empty);
		}
		private void propertyGrid_PropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			// A changed Key alters the row names, so the list is rebuilt and the previous
			// selection restored, because FillList drops it.
			if(e.ChangedItem.Label == "Key")
			{
				int index = itemsList.SelectedIndex;
				this.FillList();
				itemsList.SelectedIndex = index;
				return;
			}
			// A change to this property is reported as a selection change so that listeners
			// refresh.
			if(e.ChangedItem.Label == "Buscar nodo")
			{
				this.OnSelectedObjectChanged(System.EventArgs.Empty);
			}
		}
		/// <summary>
		/// Tags, not Text, select the action, because the move buttons have a Tag but no Text. A
		/// click on "Quitar" falls through the nested tests to RemoveSelectedItem.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag != null)
			{
				string text = (string)e.Button.Tag;
				if(text != null)
				{
					if(!(text == "Añadir"))
					{
						if(!(text == "Quitar"))
						{
							if(text == "Borrar")
							{
								this.ClearItems();
								return;
							}
							if(text == "Arriba")
							{
								this.MoveSelectedUp();
								return;
							}
							if(text == "Abajo")
							{
								this.MoveSelectedDown();
							}
							return;
						}
					}
					else
					{
						this.AddItem();
						return;
					}
					this.RemoveSelectedItem();
				}
			}
		}
		/// <summary>
		/// Paints the background, then the optional image centred vertically, then the name. The
		/// text starts 2 px after the image and does not wrap. The focus rectangle is drawn last,
		/// only when the row has focus.
		/// </summary>
		private void itemsList_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index > -1)
			{
				int num = e.Bounds.X + 2;
				if(itemImage != null)
				{
					e.Graphics.DrawImageUnscaled(itemImage, num, e.Bounds.Top + (e.Bounds.Height - itemImage.Height) / 2);
					num += itemImage.Width + 2;
				}
				System.Drawing.StringFormat stringFormat = new System.Drawing.StringFormat();
				stringFormat.FormatFlags = System.Drawing.StringFormatFlags.NoWrap;
				stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;
				System.Drawing.Rectangle layoutRectangle = new System.Drawing.Rectangle(num, e.Bounds.Y, e.Bounds.Right - num, e.Bounds.Height);
				System.Drawing.Brush brush = new System.Drawing.SolidBrush(e.ForeColor);
				e.Graphics.DrawString(((NamedObject)itemsList.Items[e.Index]).Name, itemsList.Font, brush, layoutRectangle, stringFormat);
				brush.Dispose();
				stringFormat.Dispose();
			}
			if((e.State & System.Windows.Forms.DrawItemState.Focus) != System.Windows.Forms.DrawItemState.None)
			{
				e.DrawFocusRectangle();
			}
		}

    /// <summary>
    /// Repaints on resize, since owner-drawn rows clip their text to the row width.
    /// </summary>
    private void itemsList_Resize(object sender, System.EventArgs e)
    {
      this.itemsList.Refresh();
    }
	}
}
