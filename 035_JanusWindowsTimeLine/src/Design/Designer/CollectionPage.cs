/*
 * Lets a designer edit one of several timeline collections (fields, format conditions, groups,
 * group header totals, stored filters, hour ranges, working hour exceptions) through a list of
 * members beside a property grid. Assigning SelectedObject copies the collection's members into a
 * working list, shows them in the list box and selects the first one. The toolbar buttons add,
 * remove, clear and reorder entries in that working list only, and rebuild the list box each time.
 * Nothing reaches the source collection until CommitChanges checks the keys and then refills it
 * from the working list. Selection changes keep the property grid, the toolbar buttons and the
 * SelectedObjectChanged listeners in step.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;

namespace Janus.Windows.TimeLine.Design.Designer
{
	/// <summary>
	/// Hidden from the toolbox; the page is created internally and driven through IObjectDesigner.
	/// </summary>
	[ToolboxItem(false)]
	public class CollectionPage : UserControl , IObjectDesigner
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The source collection being edited; it is written only by CommitChanges.
		/// </summary>
		System.Collections.ICollection collection;
		/// <summary>
		/// Which concrete collection kind is being edited; it selects the commit routine and the
		/// item factory.
		/// </summary>
		private CollectionType collectionType = CollectionType.None;
		private System.Windows.Forms.ToolBar toolBarDataFormatting;
		private System.Windows.Forms.ToolBarButton tbbNew;
		private System.Windows.Forms.ToolBarButton tbbRemove;
		private System.Windows.Forms.ToolBarButton tbbClear;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton tbbMoveUp;
		private System.Windows.Forms.ToolBarButton tbbMoveDown;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.PropertyGrid gridProperties;
		private ToolbarOptions supportedToolbarOptions = ToolbarOptions.All;
		/// <summary>
		/// Working list of the members in their edited order. It holds the same object references
		/// as the source, so property grid edits change the objects at once, while adds, removals
		/// and reordering wait for commit.
		/// </summary>
		private System.Collections.ArrayList items;
		/// <summary>
		/// Optional icon drawn before each list entry; it also sets the row height.
		/// </summary>
		private System.Drawing.Image itemImage = null;

		internal CollectionPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// Overrides the value set in InitializeComponent, so the grid never shows the commands
			// pane.
			gridProperties.CommandsVisibleIfAvailable = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		object IObjectDesigner.SelectedObject
		{
			get { return this.collection; }
			// Null and non-collection values are rejected with ArgumentException, and assigning
			// the same collection again does nothing, so pending list edits are not thrown away.
			set 
			{
				if(!(value is ICollection))
					throw new ArgumentException();
				
				if(collection != value)
				{
					collection = (ICollection)value;
					SetupItems();
				}
			}
		}	
		
		/// <summary>
		/// Finds the collection kind with a chain of type tests; an unrecognised collection stays
		/// at None, so Add does nothing and commit just returns true.
		/// </summary>
		private void SetupItems()
		{
			if(collection == null)
				collectionType = CollectionType.None;
			else if(collection is TimeLineFieldCollection) 
				collectionType = CollectionType.Fields;
			else if(collection is TimeLineFormatConditionCollection) 
				collectionType = CollectionType.FormatConditions;
			else if(collection is TimeLineGroupCollection) 
				collectionType = CollectionType.Groups;
			else if(collection is TimeLineGroupHeaderTotalCollection) 
				collectionType = CollectionType.GroupHeaderTotals;
			else if(collection is TimeLineStoredFilterCollection) 
				collectionType = CollectionType.StoredFilters;
			else if (collection is TimeLineHourRangeCollection)
                collectionType = CollectionType.HourRangeCollection;
            else if (collection is WorkingHourExceptionCollection)
                collectionType = CollectionType.WorkingDaysException;
			
			// Snapshot of the members in their enumeration order; later edits work on this list,
			// not on the source.
			items = new ArrayList(collection.Count);
			
			foreach(object Object in collection)
				items.Add(Object);
			
			PopulateList();
			
			if(lstItems.Items.Count > 0)
				lstItems.SelectedIndex = 0;
			
			// Sets the buttons directly, since choosing index 0 only raises a change event when
			// there is a row to select.
			EnableButtons();
		}
		
		/// <summary>
		/// Rebuilds every list box row from the working list, pairing each object with its display
		/// name. This clears the list box selection, so callers set it again afterwards.
		/// </summary>
		private void PopulateList()
		{
			lstItems.Items.Clear();
			
			for(int i = 0; i < items.Count; i++)
					lstItems.Items.Add(new ObjectName(items[i], CreateNameFromObject(i,items[i])));
		}
		
		/// <summary>
		/// Builds a row label from the position and the Key property, found case-insensitively. For
		/// example, index 2 with Key "Amount" gives "[2] : Amount ". An item whose type has no Key
		/// property, or whose Key is empty, is shown by its type name instead, such as "[0] :
		/// TimeLineGroup ".
		/// </summary>
		private string CreateNameFromObject(int index, object item)
		{
			PropertyDescriptor propertydescriptor = TypeDescriptor.GetProperties(item).Find("Key", true);
			
			string text = "";
			
			if(propertydescriptor != null) 
				text = (string)propertydescriptor.GetValue(item);
			
			if(text.Length > 0)
				return "[" + index + "] : " + text + (" ");
			else
				return "[" + index + "] : " + item.GetType().Name + (" ");
		}
		
		/// <summary>
		/// Returns false when a key check fails, leaving the source collection untouched so the
		/// user can fix the entry; None has nothing to write and reports success.
		/// </summary>
		bool IObjectDesigner.CommitChanges()
		{
			switch(collectionType)
			{
				case CollectionType.Fields :
					return SetFields();
					
				case CollectionType.FormatConditions :
					return SetFormatConditions();
					
				case CollectionType.Groups :
					return SetGroups();
				
				case CollectionType.GroupHeaderTotals :
					return SetGroupHeaderTotals();	
				
				case CollectionType.StoredFilters :
					return SetStoredFilters();
				
				case CollectionType.HourRangeCollection:
					return SetHourRanges();

				case CollectionType.WorkingDaysException:
					return SetWorkingDaysExceptions();

				default:
					return true;
			}
		}
		
		System.Drawing.Image IObjectDesigner.ItemImage
		{
			get {
				return itemImage;
			}
			// The row height is the larger of the font height plus 2 and the image height plus 2.
			// For example, a font about 13 pixels high with a 16-pixel image gives 18.
			set {
				itemImage = value;
				int h = (int)lstItems.Font.GetHeight() + 2;
				if(itemImage != null && itemImage.Height + 2 > h)
					h = itemImage.Height + 2;
				lstItems.ItemHeight = h;
				lstItems.Refresh();
			}
		}
		
		/// <summary>
		/// Each key check stops at the first failing item: it selects that row, explains the
		/// problem in a message box and returns false.
		/// </summary>
		private bool GroupConditionsHaveUniqueKeys()
		{
			for(int i = 0; i < items.Count; i++)
			{
				TimeLineFormatCondition first = (TimeLineFormatCondition)items[i];
				
				if(!first.IsUnqiue(((TimeLineFormatConditionCollection)collection).timeLine))
				{
					lstItems.SelectedIndex = i;	
					MessageBox.Show(@"Key property must be unique." + "\n\n" + 
									@"The collection cannot be written to the source" + "\n" +
									@"until all duplicates keys have been changed.", 
									@"Conditional Format Collection Editor", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation);
					
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Validation runs before anything is cleared, so a failed check never empties the source.
		/// </summary>
		private bool SetFormatConditions()
		{
			if(!GroupConditionsHaveUniqueKeys())
				return false;
			
			TimeLineFormatConditionCollection formatConditions = (TimeLineFormatConditionCollection)collection;
			
			((System.ComponentModel.ISupportInitialize)(formatConditions.timeLine)).BeginInit();
			
			formatConditions.Clear();
			
			TimeLineFormatCondition[] GetPersistableObjects = new TimeLineFormatCondition[items.Count];
			
			items.CopyTo(GetPersistableObjects);
			
			// Items keep the owner given when they were created or loaded, so the owner is cleared
			// before AddRange puts them into the collection.
			foreach(TimeLineFormatCondition fc in GetPersistableObjects)
				fc.SetOwner(null);
			
			formatConditions.AddRange(GetPersistableObjects);
			
			((System.ComponentModel.ISupportInitialize)(formatConditions.timeLine)).EndInit();
			
			return true;
		}
		
		private bool GroupsHaveUniqueKeys()
		{
			TimeLine tag = ((TimeLineGroupCollection)collection).TimeLine;
			
			for(int i = 0; i < items.Count; i++)
			{
				TimeLineGroup first = (TimeLineGroup)items[i];
				
				if(!first.IsUnqiue(tag))
				{
					lstItems.SelectedIndex = i;	
					MessageBox.Show(@"Key property must be unique." + "\n\n" + 
									@"The collection cannot be written to the source" + "\n" +
									@"until all duplicates keys have been changed.", 
									@"Conditional Format Collection Editor", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation);
					
					return false;
				}
			}
			
			return true;
		}
		
		private bool GroupHeaderTotalsHaveUniqueKeys()
		{
			TimeLine timeLine =  ((TimeLineGroupHeaderTotalCollection)collection).TimeLine;
			
			for(int i = 0; i < items.Count; i++)
			{
				TimeLineGroupHeaderTotal ght = (TimeLineGroupHeaderTotal)items[i];
				
				if(!ght.IsUnqiue(timeLine))
				{
					lstItems.SelectedIndex = i;	
					MessageBox.Show(@"Key property must be unique." + "\n\n" + 
									@"The collection cannot be written to the source" + "\n" +
									@"until all duplicates keys have been changed.", 
									@"TimeLine Group Header Totals Collection Editor", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation);
					
					return false;
				}
				
				// A group header total must also refer to a field that belongs to this same
				// timeline; a null Field passes.
				if(ght.Field != null && timeLine != ght.Field.TimeLine)
				{
					lstItems.SelectedIndex = i;	
					MessageBox.Show(@"The group header total colllection field name must exist in the timeline."  + "\n" + 
									@"Please change the field name so that a field with the name exists in the timeline." +
									@"Then click OK.", 
									@"TimeLine Group Header Totals Collection Editor", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation);
					
					return false;
				}
			}
			
			return true;
		}
		
		private bool SetGroups()
		{
			if(!GroupsHaveUniqueKeys())
				return false;
			
			TimeLineGroupCollection groups = (TimeLineGroupCollection)collection;
			
			((System.ComponentModel.ISupportInitialize)(groups.TimeLine)).BeginInit();
			
			groups.Clear();
			
			TimeLineGroup[] GetPersistableObjects = new TimeLineGroup[items.Count];
			
			items.CopyTo(GetPersistableObjects);
			
			foreach(TimeLineGroup group in GetPersistableObjects)
				group.SetParentCollection(null);
			
			groups.AddRange(GetPersistableObjects);
			
			((System.ComponentModel.ISupportInitialize)(groups.TimeLine)).EndInit();
			
			return true;
		}
		
		private bool SetGroupHeaderTotals()
		{
			if(!GroupHeaderTotalsHaveUniqueKeys())
				return false;
			
			TimeLineGroupHeaderTotalCollection ghts = (TimeLineGroupHeaderTotalCollection)collection;
			
			((System.ComponentModel.ISupportInitialize)(ghts.TimeLine)).BeginInit();
			
			ghts.Clear();
			
			TimeLineGroupHeaderTotal[] GetPersistableObjects = new TimeLineGroupHeaderTotal[items.Count];
			
			items.CopyTo(GetPersistableObjects);
			
			foreach(TimeLineGroupHeaderTotal ght in GetPersistableObjects)
				ght.SetParentCollection(null);
			
			ghts.AddRange(GetPersistableObjects);
			
			((System.ComponentModel.ISupportInitialize)(ghts.TimeLine)).EndInit();
			
			return true;
		}
		
		private bool StoreFiltersHaveUniqueKeys()
		{
			TimeLine timeLine =  ((TimeLineStoredFilterCollection)collection).TimeLine;
			
			for(int i = 0; i < items.Count; i++)
			{
				TimeLineStoredFilter storedFilter = (TimeLineStoredFilter)items[i];
				
				// Only stored filters that have a FilterCondition are checked for a unique key.
				if(storedFilter.FilterCondition != null && !storedFilter.FilterCondition.IsUnqiue(timeLine))
				{
					lstItems.SelectedIndex = i;	
					MessageBox.Show(@"If the stored filter filter condition is not null then it must have a unique key." + "\n\n" + 
									@"The collection cannot be written to the source" + "\n" +
									@"until all duplicates keys have been changed.", 
									@"TimeLine Stored Filter Collection Editor", 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Exclamation);
					
					return false;
				}
			}
			
			return true;
		}
			
		private bool SetStoredFilters()
		{
			if(!StoreFiltersHaveUniqueKeys())
				return false;
			
			TimeLineStoredFilterCollection ghts = (TimeLineStoredFilterCollection)collection;
			
			// Remembers the timeline's active filter when it is one of the stored filters, so it
			// can be put back after the refill.
			TimeLineStoredFilter storedFilter = null;
			
			if(ghts.TimeLine.FilterCondition is TimeLineStoredFilter)
				storedFilter = (TimeLineStoredFilter)ghts.TimeLine.FilterCondition;
			
			((System.ComponentModel.ISupportInitialize)(ghts.TimeLine)).BeginInit();
			
			ghts.Clear();
			
			TimeLineStoredFilter[] GetPersistableObjects = new TimeLineStoredFilter[items.Count];
			
			items.CopyTo(GetPersistableObjects);
			
			foreach(TimeLineStoredFilter stored in GetPersistableObjects)
				stored.ParentCollection = null;
			
			ghts.AddRange(GetPersistableObjects);
			
			// The filter is restored only if the refill left the timeline with no filter condition
			// and that stored filter is again a member of this collection.
			if(storedFilter != null && ghts.TimeLine.FilterCondition == null && storedFilter.ParentCollection == ghts)
				ghts.TimeLine.FilterCondition = storedFilter;	
			
			((System.ComponentModel.ISupportInitialize)(ghts.TimeLine)).EndInit();
			
			return true;
		}
		
		/// <summary>
		/// Fields are written without the key check or the BeginInit/EndInit bracket. Only new
		/// fields that are not yet in the collection are detached, and SetObjects then replaces the
		/// whole contents with the edited list.
		/// </summary>
		private bool SetFields()
		{
			TimeLineFieldCollection fields = (TimeLineFieldCollection)collection;
			
			TimeLineField[] GetPersistableObjects = new TimeLineField[items.Count];
			
			items.CopyTo(GetPersistableObjects);
			
			foreach(TimeLineField field in GetPersistableObjects)
			{
				if(!fields.Contains(field))
					field.SetParentCollection(null);
			}
			
			fields.SetObjects(GetPersistableObjects);
			
			return true;
		}
		
		/// <summary>
		/// Clears and refills without an init bracket, resetting each exception's link to its
		/// collection before the add.
		/// </summary>
		private bool SetWorkingDaysExceptions()
		{
			WorkingHourExceptionCollection exceptionCollection = (WorkingHourExceptionCollection)collection;

			exceptionCollection.Clear();

			WorkingHourException[] GetPersistableObjects = new WorkingHourException[items.Count];

			items.CopyTo(GetPersistableObjects);

			foreach (WorkingHourException exception in GetPersistableObjects)
				exception.collection = null;

			exceptionCollection.AddRange(GetPersistableObjects);

			return true;
		}

		/// <summary>
		/// Same pattern for hour ranges: clear, reset each range's container link, then AddRange in
		/// list order.
		/// </summary>
		private bool SetHourRanges()
		{
			TimeLineHourRangeCollection ticks = (TimeLineHourRangeCollection)collection;

			ticks.Clear();

			TimeLineHourRange[] GetPersistableObjects = new TimeLineHourRange[items.Count];

			items.CopyTo(GetPersistableObjects);

			foreach (TimeLineHourRange tick in GetPersistableObjects)
				tick._container = null;

			ticks.AddRange(GetPersistableObjects);

			return true;
		}

		void IObjectDesigner.SetSite(System.ComponentModel.ISite site){}
		
		void IObjectDesigner.Unload(){}
		
		/// <summary>
		/// An option is supported only when its flag is in supportedToolbarOptions and the current
		/// state allows it. Clear needs at least one item, MoveUp needs a selection below index 0,
		/// MoveDown needs a selection other than the last row, and Remove needs any selection.
		/// </summary>
		bool IObjectDesigner.Support(ToolbarOptions option)
		{
			bool b = (option & supportedToolbarOptions) != 0;
			
			if(b) switch(option)
			{
				case ToolbarOptions.Add | ToolbarOptions.Remove:
					break;
				
				case ToolbarOptions.Clear:
					if(items.Count == 0)
						b = false;
					break;
				
				case ToolbarOptions.MoveDown:
					if(lstItems.SelectedIndex == lstItems.Items.Count - 1)
						b = false;
					break;
				
				case ToolbarOptions.MoveUp:
					if(lstItems.SelectedIndex < 1)
						b = false;
					break;
				
				case ToolbarOptions.Remove: 
					if(lstItems.SelectedIndex == -1)
						b = false;
					break;
			}
			
			return b;
		}
		
		/// <summary>
		/// With nothing shown in the grid, every button except Add is disabled. Otherwise each
		/// button follows the selection; for example, with 3 rows and index 2 selected, Move Down
		/// is off and Move Up is on.
		/// </summary>
		private void EnableButtons()
		{
			if(gridProperties.SelectedObject == null)
			{
				tbbClear.Enabled = 
				tbbMoveDown.Enabled = 
				tbbMoveUp.Enabled = 
				tbbRemove.Enabled = false;
				return;
			}

			tbbClear.Enabled = items.Count > 0;
			tbbMoveDown.Enabled = lstItems.SelectedIndex < lstItems.Items.Count - 1;
			tbbMoveUp.Enabled = lstItems.SelectedIndex > 0;
			tbbRemove.Enabled = lstItems.SelectedIndex != -1;
		}
		
		/// <summary>
		/// Adds one new member of the kind being edited; for None no branch runs and nothing is
		/// added.
		/// </summary>
		private void NewItem()
		{
			switch(collectionType)
			{
				case CollectionType.GroupHeaderTotals :
					CreateNewGroupHeaderTotal();
					break;
				case CollectionType.Fields :
					CreateNewField();
					break;
				case CollectionType.FormatConditions :
					CreateNewFormatCondition();
					break;
				case CollectionType.Groups :
					CreateNewGroup();
					break;
				case CollectionType.StoredFilters :
					CreateNewStoredFilter();
					break;
				case CollectionType.HourRangeCollection:
					CreateNewHourRange();
					break;
					case CollectionType.WorkingDaysException :
					CreateNewWorkingDaysException();
					break;
			}
		}
		
		/// <summary>
		/// After a removal the same index stays selected, which is now the next item, or the new
		/// last row if the removed item was last. For example, removing index 2 of 3 selects index
		/// 1. Once the list is empty the grid is cleared and the change is announced here.
		/// </summary>
		private void RemoveItem()
		{
			if(lstItems.SelectedItem != null)
			{
				int index = lstItems.SelectedIndex;
				
				// Removes the first entry equal to the selected object, then rebuilds the rows.
				items.Remove(((ObjectName)lstItems.SelectedItem).Object);
				
				PopulateList();
				
				if(index < lstItems.Items.Count)
					lstItems.SelectedIndex = index;
				else
				{
					lstItems.SelectedIndex = lstItems.Items.Count - 1;
					if(lstItems.SelectedIndex == -1)
					{
						gridProperties.SelectedObject = null;
						OnSelectionChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		/// <summary>
		/// Empties only the working list; the source collection changes only on commit.
		/// </summary>
		private void ClearItems()
		{
			items.Clear();
			PopulateList();
			gridProperties.SelectedObject = null;
			OnSelectionChanged(EventArgs.Empty);			
		}
		
		private void MoveItemUp()
		{
			MoveSelectedItemUp(lstItems.SelectedIndex);
		}
		
		private void MoveItemDown()
		{
			MoveSelectedItemDown(lstItems.SelectedIndex);
		}
		
		/// <summary>
		/// Both events keep their handlers in the control's Events list under the static key
		/// objects declared below.
		/// </summary>
		event EventHandler IObjectDesigner.SelectedObjectChanged 
		{
			add { Events.AddHandler(selectedObjectChangedKey, value);}
			remove { Events.RemoveHandler(selectedObjectChangedKey, value); }
		}
		
		event EventHandler IObjectDesigner.RefreshTree
		{
			add { Events.AddHandler(refreshTreeEvent, value);}
			remove { Events.RemoveHandler(refreshTreeEvent, value); }	
		}
		
		private static object refreshTreeEvent = new object();
		
		private void OnRefreshTree(EventArgs e)
		{
			EventHandler handler = Events[refreshTreeEvent] as EventHandler;
			if(handler != null)
				handler(this, e);
		}
		
		private static object selectedObjectChangedKey = new object();

		/// <summary>
		/// Refreshes the buttons before notifying listeners, so handlers see the buttons already
		/// matching the new selection.
		/// </summary>
		private void OnSelectionChanged(EventArgs e)
		{
			EnableButtons();
			
			EventHandler handler = Events[selectedObjectChangedKey] as EventHandler;
			if(handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Swaps the item with the one above it, rebuilds the rows and selects the moved item. For
		/// example, index 3 becomes index 2. Index 0 or -1 does nothing.
		/// </summary>
		private void MoveSelectedItemUp(int index)
		{
			if(index > 0)
			{
				object tempObject = items[index];

				int newIndex = index - 1;

				items[index] = items[newIndex];
				items[newIndex] = tempObject;

				PopulateList();
				lstItems.SelectedIndex = newIndex;
			}
		}
		
		/// <summary>
		/// Swaps with the next item; the last row and an empty list are left unchanged.
		/// </summary>
		private void MoveSelectedItemDown(int index)
		{
			if(index < items.Count - 1)
			{
				object tempObject = items[index];

				int newIndex = index + 1;
				
				items[index] = items[newIndex];
				items[newIndex] = tempObject;
				
				PopulateList();
				
				lstItems.SelectedIndex = newIndex;
			}
		}
		
		/// <summary>
		/// Matches by reference, so only the exact instance is selected.
		/// </summary>
		private void SelectObject(object item)
		{
			for(int i = 0; i < items.Count; i++)
			{
				if(items[i] == item)
				{
					lstItems.SelectedIndex = i;
					return;
				}
			}
		}
		
		/// <summary>
		/// Appends to the end of the working list and selects the new row, which shows it in the
		/// grid.
		/// </summary>
		private void AddItem(object item)
		{
			items.Add(item);
			
			PopulateList();
			
			SelectObject(item);
		}
		
		private void CreateNewWorkingDaysException()
		{
			WorkingHourException workingDayException = new WorkingHourException();
			// Each new item is linked to the edited collection before it is added, and receives a
			// key that no current item uses.
			workingDayException.collection = 
				(WorkingHourExceptionCollection)collection;

			workingDayException.Key = 
				GetUniqueKey(typeof(WorkingHourException), @"WDE", 1);

			AddItem(workingDayException);
		}

		private void CreateNewHourRange()
		{
			TimeLineHourRange tick = new TimeLineHourRange();

			tick.Key = GetUniqueKey(typeof(TimeLineHourRange), "Mark", 1);

			AddItem(tick);
		}

		private void CreateNewField()
		{
			TimeLineField field = new TimeLineField(); 
			
			field.SetParentCollection((TimeLineFieldCollection)collection);
			
			field.Key = GetUniqueKey(typeof(TimeLineField), "Field", 1);
			
			AddItem(field);
		}
		
		private void CreateNewGroupHeaderTotal()
		{
			TimeLineGroupHeaderTotal ght = new TimeLineGroupHeaderTotal();
			
			ght.SetParentCollection((TimeLineGroupHeaderTotalCollection)collection);
			
			ght.Key = GetUniqueKey(typeof(TimeLineGroupHeaderTotal), "GroupHeaderTotal", 1);
			
			AddItem(ght);
		}
		
		private void CreateNewStoredFilter()
		{
			TimeLineStoredFilter storedFilter = new TimeLineStoredFilter();
			
			storedFilter.Key = GetUniqueKey(typeof(TimeLineStoredFilter), "StoredFilter", 1);
		
			storedFilter.ParentCollection = 
				(TimeLineStoredFilterCollection)collection;
			
			AddItem(storedFilter);
		}
		
		/// <summary>
		/// Tries key plus nextNum and moves to the next number whenever any item already has that
		/// key, ignoring case. For example, with items "Field1" and "field2", a call with "Field"
		/// and 1 returns "Field3". If the type has no Key property, the result is empty.
		/// </summary>
		private string GetUniqueKey(Type itemType, string key, int nextNum)
		{
			string s = "";
			
			PropertyDescriptor pd = TypeDescriptor.GetProperties(itemType).Find("Key", true);
			
			if(pd != null) 
			{
				s = key + nextNum;
			
				foreach(object item in items)
				{
					if(string.Compare((string)pd.GetValue(item), s, true) == 0)
						return GetUniqueKey(itemType, key, nextNum + 1);
				}
			}
			
			return s;
		}
		
		private void CreateNewFormatCondition()
		{
			TimeLineFormatCondition formatCondition = new TimeLineFormatCondition();
			formatCondition.SetOwner((TimeLineFormatConditionCollection)collection);
			formatCondition.Key = GetUniqueKey(typeof(TimeLineFormatCondition), 
				"FormatCondition", 
				1);
			AddItem(formatCondition);
		}
		
		/// <summary>
		/// New groups get only their parent collection; no key is generated for them.
		/// </summary>
		private void CreateNewGroup()
		{
			TimeLineGroup group = new TimeLineGroup();
			group.SetParentCollection((TimeLineGroupCollection)collection);
			AddItem(group);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CollectionPage));
			this.toolBarDataFormatting = new System.Windows.Forms.ToolBar();
			this.tbbNew = new System.Windows.Forms.ToolBarButton();
			this.tbbRemove = new System.Windows.Forms.ToolBarButton();
			this.tbbClear = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.tbbMoveUp = new System.Windows.Forms.ToolBarButton();
			this.tbbMoveDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.lstItems = new System.Windows.Forms.ListBox();
			this.splitter = new System.Windows.Forms.Splitter();
			this.gridProperties = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			// 
			// toolBarDataFormatting
			// 
			this.toolBarDataFormatting.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBarDataFormatting.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																									 this.tbbNew,
																									 this.tbbRemove,
																									 this.tbbClear,
																									 this.toolBarButton2,
																									 this.tbbMoveUp,
																									 this.tbbMoveDown,
																									 this.toolBarButton4});
			this.toolBarDataFormatting.Divider = false;
			this.toolBarDataFormatting.DropDownArrows = true;
			this.toolBarDataFormatting.ImageList = this.imageList;
			this.toolBarDataFormatting.Name = "toolBarDataFormatting";
			this.toolBarDataFormatting.ShowToolTips = true;
			this.toolBarDataFormatting.Size = new System.Drawing.Size(496, 23);
			this.toolBarDataFormatting.TabIndex = 3;
			this.toolBarDataFormatting.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBarDataFormatting.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarDataFormatting_ButtonClick);
			// 
			// tbbNew
			// 
			this.tbbNew.ImageIndex = 0;
			this.tbbNew.Tag = "O:Add";
			this.tbbNew.Text = "Add";
			// 
			// tbbRemove
			// 
			this.tbbRemove.ImageIndex = 1;
			this.tbbRemove.Tag = "O:Remove";
			this.tbbRemove.Text = "Remove";
			// 
			// tbbClear
			// 
			this.tbbClear.ImageIndex = 2;
			this.tbbClear.Tag = "O:Clear";
			this.tbbClear.Text = "Clear";
			// 
			// toolBarButton2
			// 
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbMoveUp
			// 
			this.tbbMoveUp.ImageIndex = 3;
			this.tbbMoveUp.Tag = "O:MoveUp";
			// 
			// tbbMoveDown
			// 
			this.tbbMoveDown.ImageIndex = 4;
			this.tbbMoveDown.Tag = "O:MoveDown";
			// 
			// toolBarButton4
			// 
			this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lstItems
			// 
			this.lstItems.Dock = System.Windows.Forms.DockStyle.Left;
			this.lstItems.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lstItems.IntegralHeight = false;
			this.lstItems.Location = new System.Drawing.Point(0, 23);
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size(168, 385);
			this.lstItems.TabIndex = 4;
			this.lstItems.SelectedIndexChanged += new System.EventHandler(this.lstItems_SelectedIndexChanged);
			this.lstItems.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lstItems_DrawItem);
			this.lstItems.Resize += new System.EventHandler(this.lstItems_Resize);
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(168, 23);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(8, 385);
			this.splitter.TabIndex = 6;
			this.splitter.TabStop = false;
			// 
			// gridProperties
			// 
			this.gridProperties.CommandsVisibleIfAvailable = true;
			this.gridProperties.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridProperties.LargeButtons = false;
			this.gridProperties.LineColor = System.Drawing.SystemColors.Control;
			this.gridProperties.Location = new System.Drawing.Point(176, 23);
			this.gridProperties.Name = "gridProperties";
			this.gridProperties.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
			this.gridProperties.Size = new System.Drawing.Size(320, 385);
			this.gridProperties.TabIndex = 7;
			this.gridProperties.Text = "FormattingCollection";
			this.gridProperties.ToolbarVisible = false;
			this.gridProperties.ViewBackColor = System.Drawing.SystemColors.Window;
			this.gridProperties.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.gridProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.gridProperties_PropertyValueChanged);
			// 
			// CollectionPage
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gridProperties,
																		  this.splitter,
																		  this.lstItems,
																		  this.toolBarDataFormatting});
			this.Name = "CollectionPage";
			this.Size = new System.Drawing.Size(496, 408);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The grid always shows the object of the selected row, or nothing when no row is
		/// selected.
		/// </summary>
		private void lstItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(lstItems.SelectedIndex == -1)
				gridProperties.SelectedObject = null;	
			else
				gridProperties.SelectedObject = ((ObjectName)lstItems.SelectedItem).Object;
			
			OnSelectionChanged(EventArgs.Empty);
		}

		private void gridProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			// A changed Key alters the row label, so the rows are rebuilt and the selection is put
			// back.
			if(e.ChangedItem.Label == "Key")
			{
				int i = lstItems.SelectedIndex;
				PopulateList();
				lstItems.SelectedIndex = i;	
			}
			else if(e.ChangedItem.Label == "HideSelection")
			{
				OnSelectionChanged(EventArgs.Empty);
			}
		}
		
		
		/// <summary>
		/// Dispatches on the Tag strings given to the buttons in InitializeComponent; separators
		/// have no Tag and are ignored.
		/// </summary>
		private void toolBarDataFormatting_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button.Tag == null)
				return;
			
			switch((string)e.Button.Tag)
			{
				case "O:Add": 
					NewItem();
					break;
				
				case "O:Remove": 
					RemoveItem();
					break;
				
				case "O:Clear": 
					ClearItems();
					break;
				
				case "O:MoveUp": 
					MoveItemUp();
					break;
				
				case "O:MoveDown": 
					MoveItemDown();
					break;
			}
		}

		/// <summary>
		/// Owner-drawn rows: the optional image is centred vertically at the left, and the label is
		/// drawn after it on one line, centred vertically. For example, an 18-pixel row with a
		/// 16-pixel image puts the image 1 pixel below the row top.
		/// </summary>
		private void lstItems_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			
			if(e.Index > -1)
			{
				int x = e.Bounds.X + 2;
				
				if(itemImage != null)
				{
					e.Graphics.DrawImageUnscaled(
						itemImage, 
						x, 
						e.Bounds.Top + (e.Bounds.Height - itemImage.Height) / 2);
				
					x += itemImage.Width + 2;
				}
				
				// The text area starts after the image and its 2-pixel gap and runs to the row's
				// right edge.
				Rectangle r = new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
				
				StringFormat sf = new StringFormat();
				
				sf.FormatFlags = sf.FormatFlags | StringFormatFlags.NoWrap;
				sf.LineAlignment = StringAlignment.Center;
					
				Brush b = new SolidBrush(e.ForeColor);
				
				e.Graphics.DrawString(((ObjectName)lstItems.Items[e.Index]).Name, 
					lstItems.Font, 
					b, 
					r, 
					sf);
				
				b.Dispose();
				
				sf.Dispose();
			}
			
			if((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();
		}
		
		/// <summary>
		/// Rows are drawn to the list box width, so a resize repaints them to the new width.
		/// </summary>
		private void lstItems_Resize(object sender, EventArgs e)
		{
			lstItems.Refresh();
		}
		
		/// <summary>
		/// Kinds of collection this page can edit; None means no recognised collection is loaded.
		/// </summary>
		private enum CollectionType
		{
			None			= 0,
			Fields			= 1, 
			FormatConditions= 2, 
			Groups			= 3, 
			GroupHeaderTotals= 4,
			StoredFilters	= 5,
			HourRangeCollection = 6,
			WorkingDaysException = 7
		}
	}

}
