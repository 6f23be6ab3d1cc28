/*
 * Edits one grid collection through a working copy. Assigning SelectedObject works out which kind
 * of collection it is and copies its items into _objects. The toolbar buttons and the
 * page-navigator menu items then add, remove, clear and reorder only that copy, while the list box
 * shows it and the PropertyGrid edits the selected item. CommitChanges validates the copy by kind
 * and writes it back, usually by clearing and refilling the live collection, and returns false
 * when validation fails. Child tables and drop-downs are written back as soon as they are added,
 * removed or cleared, followed by RefreshTree. DataChanged follows every toolbar click and
 * property edit.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Microsoft.Win32;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Data;
using Janus.Web.GridEX.Designer.Design;
using Janus.Web.GridEX.Designer.Internal;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	/// <summary>
	/// Hidden from the toolbox; a host reaches it only through the explicit ICollectionEditorForm
	/// members to set the collection, commit, and listen for selection and tree-refresh events.
	/// </summary>
	[ToolboxItem(false)]
	internal class CollectionEditorForm : UserControl, IGridEXDesignerItem
	{
		private global::System.ComponentModel.IContainer components;
		/// <summary>
		/// The live collection being edited. It is replaced only through SelectedObject or by
		/// EditColumnSetLayout, and is written to at commit time or right after child-table and
		/// drop-down changes.
		/// </summary>
		private System.Collections.ICollection _collection;
		/// <summary>
		/// Set only by OnCollectionChanged; the add, commit and registry code all switch on this
		/// value, not on _collection's type.
		/// </summary>
		private CollectionType _selectedCollection;
		private System.Windows.Forms.ToolBar tlbBarObjects;
		private System.Windows.Forms.ToolBarButton tbBtnAddObject;
		private System.Windows.Forms.ToolBarButton tbBtnRemove;
		private System.Windows.Forms.ToolBarButton tbBtnClear;
		private System.Windows.Forms.ToolBarButton tbBtnSeparator1;
		private System.Windows.Forms.ToolBarButton tbBtnUp;
		private System.Windows.Forms.ToolBarButton tbBtnDown;
		private System.Windows.Forms.ToolBarButton tbBtnSeparator2;
		private System.Windows.Forms.ImageList imgListObjects;
		private System.Windows.Forms.ListBox listViewObjects;
		private System.Windows.Forms.Splitter splitterListViewGrid;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.ToolBarButton tbBtnValuesList;
		private System.Windows.Forms.ToolBarButton tbBtnEditColumnSetLayout;
		private System.Windows.Forms.ContextMenu menuPageNavigatorPanels;
		private System.Windows.Forms.MenuItem menuItemNewItemCountPanel;
		private System.Windows.Forms.MenuItem menuItemNewEmptyPanel;
		private System.Windows.Forms.MenuItem menuItemNewNextBlockPanel;
		private System.Windows.Forms.MenuItem menuItemNewNextPagePanel;
		private System.Windows.Forms.MenuItem menuItemNewPageSelectorDropDownPanel;
		private System.Windows.Forms.MenuItem menuItemNewPageSizeSelectorDropDownPanel;
		private System.Windows.Forms.MenuItem menuItemNewPreviousBlockPanel;
		private System.Windows.Forms.MenuItem menuItemNewPreviousPagePanel;
		private System.Windows.Forms.MenuItem menuItemNewTemplatePanel;
		private System.Windows.Forms.ToolBarButton tbBtnCategorizedView;
		private System.Windows.Forms.ToolBarButton tbBtnSeparatorView;
		/// <summary>
		/// Working copy in display order: list box item i always wraps _objects[i], because
		/// UpdateListView rebuilds the list from this array.
		/// </summary>
		private System.Collections.ArrayList _objects;
		/// <summary>
		/// Support masks each requested option against this value before applying its per-option
		/// rules.
		/// </summary>
		private ToolbarOptions supportedOptions = ToolbarOptions.All;
		
		public CollectionEditorForm()
		{
			InitializeComponent();
			// Hides the PropertyGrid's command links pane, so only properties are shown.
			propertyGrid.CommandsVisibleIfAvailable = false;
		}

		/// <summary>
		/// Keys into the Component.Events list, where the explicit interface events store their
		/// handlers.
		/// </summary>
		private static readonly object EventSelectedObjectChanged = new object();
		private static readonly object EventRefreshTree = new object();

		public event System.EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region ICollectionEditorForm Members

		/// <summary>
		/// Null is accepted and yields an empty list with kind None; any other non-ICollection
		/// throws. Assigning the same reference again does nothing, so pending edits in _objects
		/// are not discarded.
		/// </summary>
		object IGridEXDesignerItem.SelectedObject
		{
			get { return _collection; }
			set
			{
				if (value != null && !(value is System.Collections.ICollection))
					throw new ArgumentException ();
				if (!object.ReferenceEquals (_collection, value))
				{
					_collection = (System.Collections.ICollection)value;
					OnCollectionChanged ();
				}
			}
		}

		private enum CollectionType
		{
			None,
			Columns,
			ColumnSets,
			FormatConditions,
			FormatStyles,
			Groups,
			SortKeys,
			ChildTables,
			DropDowns,
			GroupHeaderTotals,
			StoredFilters,
			PageNavigatorPanels,
			CustomGroups,
			CustomGroupRows
		};

		private void OnCollectionChanged()
		{
			// The type tests run in order and the first match wins.
			if (_collection == null)
				_selectedCollection = CollectionType.None;
			else if (_collection is GridEXColumnCollection)
				_selectedCollection = CollectionType.Columns;
			else if (_collection is GridEXColumnSetCollection)
				_selectedCollection = CollectionType.ColumnSets;
			else if (_collection is GridEXChildTableCollection)
				_selectedCollection = CollectionType.ChildTables;
			else if (_collection is GridEXFormatConditionCollection)
				_selectedCollection = CollectionType.FormatConditions;
			else if (_collection is GridEXFormatStyleCollection)
				_selectedCollection = CollectionType.FormatStyles;
			else if (_collection is GridEXSortKeyCollection)
				_selectedCollection = CollectionType.SortKeys;
			else if (_collection is GridEXGroupCollection)
				_selectedCollection = CollectionType.Groups;
			else if (_collection is GridEXDropDownCollection)
				_selectedCollection = CollectionType.DropDowns;
			else if (_collection is GridEXGroupHeaderTotalCollection)
				_selectedCollection = CollectionType.GroupHeaderTotals;
			else if (_collection is GridEXStoredFilterCollection)
				_selectedCollection = CollectionType.StoredFilters;
			else if (_collection is GridEXCustomGroupCollection)
				_selectedCollection = CollectionType.CustomGroups;
			else if (_collection is GridEXCustomGroupRowCollection)
				_selectedCollection = CollectionType.CustomGroupRows;
			else if (_collection is GridEXPageNavigatorPanelCollection)
				_selectedCollection = CollectionType.PageNavigatorPanels;

			// The Values List button shows only for columns whose owning grid is not a
			// GridEXDropDown; for every other kind it is hidden.
			if (_selectedCollection == CollectionType.Columns)
			{
				if (((GridEXColumnCollection)_collection).GridEX is GridEXDropDown)
					tbBtnValuesList.Visible = false;
				else
					tbBtnValuesList.Visible = true;
			}
			else
				tbBtnValuesList.Visible = false;

			// For non-column collections useCategorizedMode always returns false, so they open
			// alphabetical.
			if (useCategorizedMode)
			{
				this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
				this.tbBtnCategorizedView.Pushed = true;
			}
			else
			{
				this.propertyGrid.PropertySort = PropertySort.Alphabetical;
				this.tbBtnCategorizedView.Pushed = false;
			}

			tbBtnEditColumnSetLayout.Visible = _selectedCollection == CollectionType.ColumnSets;
			
			// A shallow snapshot: items are the same instances as in the live collection, so
			// property edits take effect on them at once, while add, remove and reorder stay
			// pending until commit.
			if (_collection != null)
			{
				_objects = new System.Collections.ArrayList(_collection.Count);
				foreach (object item in _collection)
					_objects.Add(item);
			}
			else
			{
				_objects = new System.Collections.ArrayList();
			}

			// Selecting index 0 raises SelectedIndexChanged, which loads the property grid.
			// EnableSupportedOption runs last so the buttons match the new list even when it is
			// empty.
			UpdateListView ();
			if (listViewObjects.Items.Count > 0)
				listViewObjects.SelectedIndex = 0;
			EnableSupportedOption();
		}

		/// <summary>
		/// Reads the saved view mode only for column collections. CreateSubKey creates the folder
		/// if it is missing, and a missing value defaults to "Categorized". Any registry exception
		/// also yields true, and other kinds always get false.
		/// </summary>
		private bool useCategorizedMode
		{
			get
			{
				if (_selectedCollection == CollectionType.Columns)
				{
					try
					{
						RegistryKey key = Registry.CurrentUser.CreateSubKey(
							Janus.Windows.GridEX.GridEXRegistryKeys.RegistryFolder);
						string categorized = 
							(string) key.GetValue(Janus.Windows.GridEX.GridEXRegistryKeys.PropertyViewMode, "Categorized");
						key.Close();
						return (categorized == "Categorized");
					}
					catch {
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Persists the toggle only for column collections; registry failures are silently ignored.
		/// </summary>
		private void useCategorizedMode_set(bool set)
		{
			if (_selectedCollection == CollectionType.Columns)
			{
				try
				{
					RegistryKey key = Registry.CurrentUser.CreateSubKey(
						Janus.Windows.GridEX.GridEXRegistryKeys.RegistryFolder);
					key.SetValue(Janus.Windows.GridEX.GridEXRegistryKeys.PropertyViewMode, 
						set? "Categorized" : "Alphabetical");
					key.Close();
				}
				catch {}
			}
		}

		/// <summary>
		/// Rebuilds every item, which drops the list box selection, so callers that need it restore
		/// SelectedIndex afterwards.
		/// </summary>
		private void UpdateListView()
		{
			listViewObjects.Items.Clear();

			for (int i = 0; i < _objects.Count; i++)
			{
				listViewObjects.Items.Add(new ComboItem(_objects[i],
					GetDescription(i, _objects[i])));
			}
		}

		/// <summary>
		/// Builds "index (label)". The label is the Key property if the type has one (found
		/// case-insensitively) and it is non-empty, otherwise a page-navigator panel's caption,
		/// otherwise the runtime type name. For example, index 2 with Key "Price" gives "2
		/// (Price)", and a keyless sort key at 0 gives "0 (GridEXSortKey)".
		/// </summary>
		private string GetDescription (int index, object value)
		{
			PropertyDescriptor key = TypeDescriptor.GetProperties (value).Find("Key", true);
			string keyProp = "";
			if (key != null)
			{
				keyProp = (string)key.GetValue (value);
			}

			if (keyProp.Length > 0)
				return index + " (" + keyProp + ")";
			else if (value is GridEXPageNavigatorPanel)
				return index + " (" + Janus.Web.GridEX.Designer.Internal.TypeNameUtilities.GetCaption((GridEX)null, value) + ")";
			else
				return index + " (" + value.GetType().Name + ")";
		}

		/// <summary>
		/// Dispatches the write-back for the current kind. With kind None nothing is written and
		/// true is returned. A false result means a validator rejected an item and the live
		/// collection was left as it was.
		/// </summary>
		bool IGridEXDesignerItem.CommitChanges()
		{
			bool ok = true;

			switch (_selectedCollection)
			{
				case CollectionType.ChildTables:
					ok = OnChildTablesSelected();
					break;
				case CollectionType.Columns:
					ok = OnColumnsSelected();
					break;
				case CollectionType.ColumnSets:
					ok = OnColumnSetsSelected();
					break;
				case CollectionType.DropDowns:
					ok = OnDropDownsSelected();
					break;
				case CollectionType.FormatConditions:
					ok = OnFormatConditionsSelected();
					break;
				case CollectionType.SortKeys:
					ok = OnFormatSortKeysSelected();
					break;
				case CollectionType.FormatStyles:
					ok = OnFormatStylesSelected();
					break;
				case CollectionType.Groups:
					ok = OnGroupsSelected();
					break;
				case CollectionType.GroupHeaderTotals:
					ok = OnGroupHeaderTotalsSelected();
					break;
				case CollectionType.StoredFilters:
					ok = OnStoredFiltersSelected();
					break;
				case CollectionType.CustomGroups:
					ok = OnCustomGroupsSelected();
					break;
				case CollectionType.CustomGroupRows:
					ok = OnCustomGroupRowsSelected();
					break;
				case CollectionType.PageNavigatorPanels:
					ok = OnPageNavigatorPanelsSelected();
					break;
			}

			return ok;
		}

		private System.Drawing.Image _ItemImage = null;

		/// <summary>
		/// The row height is the font height plus 2, raised to the image height plus 2 when the
		/// image is taller. For example, a 13-pixel font with a 16-pixel image gives 18.
		/// </summary>
		System.Drawing.Image IGridEXDesignerItem.ItemImage
		{
			get
			{
				return this._ItemImage;
			}
			set
			{
				this._ItemImage = value;
				int itemHeight = (int) listViewObjects.Font.GetHeight() + 2;
				if (this._ItemImage != null && this._ItemImage.Height + 2 > itemHeight)
					itemHeight = this._ItemImage.Height + 2;
				listViewObjects.ItemHeight = itemHeight;
				listViewObjects.Refresh();
			}
		}

		/// <summary>
		/// No validation: the live child-table collection is cleared and refilled in working-copy
		/// order. Add, remove and clear also call this immediately, not only CommitChanges.
		/// </summary>
		private bool OnChildTablesSelected()
		{
			GridEXChildTableCollection childTables = (GridEXChildTableCollection)_collection;
			childTables.Clear ();

			foreach (GridEXTable table in _objects)
				childTables.Add (table);

			return true;
		}

		#region FormatConditions

		/// <summary>
		/// Stops at the first failing condition, selects it so the property grid shows it, and
		/// warns with a fixed message.
		/// </summary>
		private bool ValidateFormatConditions()
		{
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXFormatCondition formatCondition = (GridEXFormatCondition) _objects[i];
				if (!((IJanusValidate) formatCondition).Validate(
					((GridEXFormatConditionCollection) _collection).Table))
				{
					listViewObjects.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show(
						"There are some Format Conditions referencing a non Grouped Total Column. " +
						"This is not supported.",
						"Janus GridEX", 
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validation runs before Clear, so a rejected commit leaves the live collection untouched.
		/// The FormatConditions back-reference that AddFormatCondition sets on new items is nulled
		/// on every item before AddRange re-adds them.
		/// </summary>
		private bool OnFormatConditionsSelected()
		{			
			if (!ValidateFormatConditions ())
				return false;

			GridEXFormatConditionCollection formatConditionsColl =
				(GridEXFormatConditionCollection) _collection;
			formatConditionsColl.Clear();

			GridEXFormatCondition[] formatConds = new GridEXFormatCondition[_objects.Count];
			_objects.CopyTo(formatConds);

			foreach (GridEXFormatCondition condition in formatConds)
				condition.FormatConditions = null;

			formatConditionsColl.AddRange(formatConds);

			return true;
		}

		#endregion
		
		#region SortKeys

		/// <summary>
		/// Same pattern as the format-condition check: the first failing key is selected and a
		/// fixed warning is shown.
		/// </summary>
		private bool ValidateSortKeys ()
		{
			GridEXTable table = ((GridEXSortKeyCollection) _collection).Table;
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXSortKey sortKey = (GridEXSortKey) _objects[i];
				if (!((IJanusValidate) sortKey).Validate(table))
				{
					listViewObjects.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show(
						"There are some Sort Keys referencing a non Grouped Total Column. " +
						"This is not supported.",
						"Janus GridEX",
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// SetSortKeysTemp(null) undoes the temporary link AddSortKey gives new keys; it is applied
		/// to all keys before AddRange.
		/// </summary>
		private bool OnFormatSortKeysSelected()
		{
			if (!ValidateSortKeys())
				return false;

			GridEXSortKeyCollection sortsColl = (GridEXSortKeyCollection) _collection;
			sortsColl.Clear();

			GridEXSortKey[] sorts = new GridEXSortKey[_objects.Count];
			_objects.CopyTo(sorts);

			foreach (GridEXSortKey sort in sorts)
				sort.SetSortKeysTemp(null);

			sortsColl.AddRange(sorts);

			return true;
		}

		#endregion

		#region Groups

		/// <summary>
		/// Uses GridEXGroup.Validate's boolean result; the first failure is selected and reported.
		/// </summary>
		private bool ValidateGroups ()
		{
			GridEXTable table = ((GridEXGroupCollection)_collection).Table;
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXGroup group = (GridEXGroup) _objects[i];
				if (!group.Validate(table))
				{
					listViewObjects.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show(
						"There are some Groups referencing a non Grouped Total Column. " +
						"This is not supported.",
						"Janus GridEX", 
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Here failure is signalled by an exception. The exception text becomes the message and
		/// the item's description becomes the caption.
		/// </summary>
		private bool ValidateGroupHeaderTotals()
		{
			GridEXTable table = ((GridEXGroupHeaderTotalCollection)_collection).Table;
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXGroupHeaderTotal groupHeaderTotal = (GridEXGroupHeaderTotal) _objects[i];
				try 
				{
					groupHeaderTotal.Validate(table);
				}
				catch (Exception ex)
				{
					listViewObjects.SelectedIndex = i;
					System.Windows.Forms.MessageBox.Show(ex.Message,
						GetDescription(i, groupHeaderTotal), 
						System.Windows.Forms.MessageBoxButtons.OK,
						System.Windows.Forms.MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Validate first, then clear, detach every group's temporary table link and re-add them in
		/// list order.
		/// </summary>
		private bool OnGroupsSelected()
		{
			if (!ValidateGroups ())
				return false;

			GridEXGroupCollection groupsColl = (GridEXGroupCollection) _collection;
			groupsColl.Clear();

			GridEXGroup[] groups = new GridEXGroup[_objects.Count];
			_objects.CopyTo(groups);

			foreach (GridEXGroup group in groups)
				group.SetTableTemp(null);

			groupsColl.AddRange(groups);

			return true;
		}

		/// <summary>
		/// SetTable(null) clears the table link AddGroupHeaderTotal assigns, before the totals are
		/// re-added.
		/// </summary>
		private bool OnGroupHeaderTotalsSelected()
		{
			if (!ValidateGroupHeaderTotals())
				return false;

			GridEXGroupHeaderTotalCollection gheadersTotalsColl =
				(GridEXGroupHeaderTotalCollection) _collection;
			gheadersTotalsColl.Clear();

			GridEXGroupHeaderTotal[] gheadersTotals = new GridEXGroupHeaderTotal[_objects.Count];
			_objects.CopyTo(gheadersTotals);

			foreach (GridEXGroupHeaderTotal groupHeaderTotal in gheadersTotals)
				groupHeaderTotal.SetTable(null);

			foreach (GridEXGroupHeaderTotal groupHeaderTotal in gheadersTotals) gheadersTotalsColl.Add(groupHeaderTotal);

			return true;
		}

		#endregion
		#region Custom Groups

		/// <summary>
		/// Only Composite custom groups are checked: they must have CompositeColumns, and each
		/// column must pass table.CanGroupBy. The column message describes the column by its own
		/// Index, not its list position.
		/// </summary>
		private bool ValidateCustomGroups ()
		{
			GridEXTable table = ((GridEXCustomGroupCollection) _collection).Table;
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXCustomGroup group = (GridEXCustomGroup) _objects[i];
				if (group.CustomGroupType == CustomGroupType.CompositeColumns)
				{
					if (group.CompositeColumns == null)
					{
						System.Windows.Forms.MessageBox.Show(
							"Composite Custom Group doesn't have any Columns to Group By.",
							"Janus GridEX",
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning);
						listViewObjects.SelectedIndex = i;
						return false;
					}
					foreach (GridEXColumn column in group.CompositeColumns)
					{
						if (!table.CanGroupBy(column))
						{
							System.Windows.Forms.MessageBox.Show(
								"Column " + GetDescription(column.Index, column) + 
								" can't be used to Group By. " + 
								"Remove this column from the Composite Custom Group to fix this issue.",
								"Janus GridEX", 
								System.Windows.Forms.MessageBoxButtons.OK,
								System.Windows.Forms.MessageBoxIcon.Warning);
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Rows with no Condition always pass. The table comes from GetTable() on this collection
		/// type, and a throwing Validate is reported with the exception text.
		/// </summary>
		private bool ValidateCustomGroupRows()
		{
			GridEXTable table = ((GridEXCustomGroupRowCollection) _collection).GetTable();
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXCustomGroupRow customGroupRow = (GridEXCustomGroupRow) _objects[i];
				if (customGroupRow.Condition != null)
				{
					try
					{
						customGroupRow.Condition.Validate(table);
					}
					catch (Exception ex)
					{
						System.Windows.Forms.MessageBox.Show(ex.Message,
							"Janus GridEX", 
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning);
						listViewObjects.SelectedIndex = i;
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// After re-adding, table.Groups is walked backwards and groups whose CustomGroup is no
		/// longer in table.CustomGroups are removed. Going backwards keeps RemoveAt from shifting
		/// the unvisited indices. For example, with groups [A, B] and B's custom group deleted, i=1
		/// is removed and i=0 is kept.
		/// </summary>
		private bool OnCustomGroupsSelected()
		{
			if (!ValidateCustomGroups ())
				return false;

			GridEXCustomGroupCollection customGroupsColl = (GridEXCustomGroupCollection) _collection;
			customGroupsColl.Clear();

			foreach (GridEXCustomGroup cg in _objects)
			{
				cg.SetTable(null);
				customGroupsColl.Add(cg);
			}

			GridEXTable table = customGroupsColl.Table;
			{
				for (int i = table.Groups.Count - 1; i >= 0; i--)
				{
					GridEXGroup newGroup = table.Groups[i];
					if (newGroup.CustomGroup != null && !((System.Collections.IList)table.CustomGroups).Contains(newGroup.CustomGroup))
						table.Groups.RemoveAt(i);
				}
			}

			return true;
		}

		/// <summary>
		/// Validate, then clear and re-add each row after dropping its table link.
		/// </summary>
		private bool OnCustomGroupRowsSelected()
		{
			if (!ValidateCustomGroupRows ())
				return false;

			GridEXCustomGroupRowCollection customGroupRowsColl = (GridEXCustomGroupRowCollection) _collection;
			customGroupRowsColl.Clear();

			foreach (GridEXCustomGroupRow customGroupRow in _objects)
			{
				customGroupRow.SetTable(null);
				customGroupRowsColl.Add(customGroupRow);
			}

			return true;
		}
		#endregion

		#region StoredFilters

		/// <summary>
		/// Filters without a FilterCondition pass; any exception from Validate is turned into one
		/// fixed warning for the selected item.
		/// </summary>
		private bool ValidateStoredFilters()
		{
			GridEXTable table = ((GridEXStoredFilterCollection) _collection).Table;
			for (int i = 0; i < _objects.Count; i++)
			{
				GridEXStoredFilter storedFilter = (GridEXStoredFilter) _objects[i];
				if (storedFilter.FilterCondition != null)
				{
					try 
					{
						storedFilter.FilterCondition.Validate(table);
					}
					catch 
					{
						listViewObjects.SelectedIndex = i;
						System.Windows.Forms.MessageBox.Show(
							"There are some Stored Filters referencing a non Grouped Total Column. " +
							"This is not supported.",
							"Janus GridEX", 
							System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Warning);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// If the table's active FilterCondition is a stored filter, it is captured before Clear.
		/// After the re-add it is restored only if the table's FilterCondition is now null and the
		/// captured filter still reports this collection as its StoredFilters. Only a validation
		/// failure returns false; exceptions during the write-back are caught and true is still
		/// returned.
		/// </summary>
		private bool OnStoredFiltersSelected()
		{
			bool returnValue = true; 
			try
			{
				if (!ValidateStoredFilters())
					return false;

				GridEXStoredFilterCollection storedFiltersColl =(GridEXStoredFilterCollection) _collection;

				GridEXStoredFilter filter = null;
				if (storedFiltersColl.Table.FilterCondition is GridEXStoredFilter)
					filter = (GridEXStoredFilter) storedFiltersColl.Table.FilterCondition;
				
				storedFiltersColl.Clear();

				GridEXStoredFilter[] storedFilters = new GridEXStoredFilter[_objects.Count];
				_objects.CopyTo(storedFilters);

				foreach (GridEXStoredFilter sf in storedFilters)
					((IGridEXStoredFilterDesigner)sf).StoredFilters = null;

				storedFiltersColl.AddRange(storedFilters);

				if (filter != null && 
					storedFiltersColl.Table.FilterCondition == null &&
					((IGridEXStoredFilterDesigner) filter).StoredFilters == storedFiltersColl)
					storedFiltersColl.Table.FilterCondition = filter;
			}
			catch 
			{
			}

			return returnValue;
		}
		#endregion

		/// <summary>
		/// Plain clear and refill with no validation; also called straight after drop-down add,
		/// remove and clear.
		/// </summary>
		private bool OnDropDownsSelected()
		{
			GridEXDropDownCollection dropDownsColl = (GridEXDropDownCollection) _collection;
			dropDownsColl.Clear();

			GridEXDropDown[] dropDowns = new GridEXDropDown[_objects.Count];
			_objects.CopyTo(dropDowns);

			foreach (GridEXDropDown dropDown in dropDowns) dropDownsColl.Add(dropDown);

			return true;
		}

		/// <summary>
		/// Columns not yet in the live collection, such as ones from AddColumn, get
		/// SetColumns(null) before ReplaceColumns; existing columns keep their link. ReplaceColumns
		/// is used rather than Clear and AddRange.
		/// </summary>
		private bool OnColumnsSelected()
		{
			GridEXColumnCollection columns = (GridEXColumnCollection) _collection;
			GridEXColumn[] cols = new GridEXColumn[_objects.Count];
			_objects.CopyTo(cols);

			foreach (GridEXColumn column in cols)
				if (!columns.Contains(column))
					((IGridEXColumnDesigner)column).SetColumns(null);

			columns.ReplaceColumns(cols);
			return true;
		}

		/// <summary>
		/// Every style's owner is set to null before the styles are re-added.
		/// </summary>
		private bool OnFormatStylesSelected()
		{
			GridEXFormatStyleCollection formatStylesColl = (GridEXFormatStyleCollection) _collection;
			formatStylesColl.Clear();

			GridEXFormatStyle[] formatStyles = new GridEXFormatStyle[_objects.Count];
			_objects.CopyTo(formatStyles);

			foreach (GridEXFormatStyle fs in formatStyles)
				((IGridEXFormatStyleDesigner)fs).SetOwner(null);

			formatStylesColl.AddRange(formatStyles);

			return true;
		}

		/// <summary>
		/// Hands the whole working list to the collection's designer interface in one ResetArray
		/// call.
		/// </summary>
		private bool OnColumnSetsSelected()
		{
			GridEXColumnSetCollection columnSetsColl = (GridEXColumnSetCollection) _collection;
			((IGridEXColumnSetCollectionDesigner) columnSetsColl).ResetArray (_objects);
			return true;
		}

		private bool OnPageNavigatorPanelsSelected()
		{
			GridEXPageNavigatorPanelCollection panelsColl = (GridEXPageNavigatorPanelCollection) _collection;
			panelsColl.Clear();

			GridEXPageNavigatorPanel[] panels = new GridEXPageNavigatorPanel[_objects.Count];
			_objects.CopyTo(panels);

			panelsColl.AddRange(panels);

			return true;
		}

		/// <summary>
		/// An option must first be in supportedOptions. Clear then needs items and Remove needs a
		/// selection. MoveUp needs index 1 or more, and MoveDown needs the selection not to be
		/// last: with an empty list both values are -1, so it is false. Add keeps the masked
		/// result.
		/// </summary>
		bool IGridEXDesignerItem.Support(ToolbarOptions option)
		{
			bool supported = (option & supportedOptions) != 0;

			if (supported)
			{
				switch (option)
				{
					case ToolbarOptions.Clear:
						supported = _objects.Count != 0;
						break;

					case ToolbarOptions.MoveDown:
						supported = (listViewObjects.SelectedIndex != listViewObjects.Items.Count - 1);
						break;

					case ToolbarOptions.MoveUp:
						supported = (listViewObjects.SelectedIndex >= 1);
						break;

					case ToolbarOptions.Add | ToolbarOptions.Remove:
						break;

					case ToolbarOptions.Remove:
						if (listViewObjects.SelectedIndex == -1)
							supported = false;
						break;
				}
			}

			return supported;
		}

		#endregion

		/// <summary>
		/// With nothing in the property grid, every action button except Add is disabled and Add
		/// reverts to a plain push button. Otherwise the states follow the selection. For
		/// page-navigator panels Add is always a drop-down using menuPageNavigatorPanels, empty
		/// list included, because AddTotals has no panel case and panels are created only from
		/// that menu.
		/// </summary>
		private void EnableSupportedOption ()
		{
			if (this.propertyGrid.SelectedObject == null)
			{
				this.tbBtnClear.Enabled = false;
				this.tbBtnDown.Enabled = false;
				this.tbBtnUp.Enabled = false;
				this.tbBtnRemove.Enabled = false;
				this.tbBtnValuesList.Enabled = false;
				if (this._collection is GridEXPageNavigatorPanelCollection)
				{
					this.tbBtnAddObject.Style = ToolBarButtonStyle.DropDownButton;
					this.tbBtnAddObject.DropDownMenu = this.menuPageNavigatorPanels;
				}
				else
				{
					this.tbBtnAddObject.Style = ToolBarButtonStyle.PushButton;
					// Mono's ToolBarButton takes no null menu: a menu is cleared only when one is set.
					if (this.tbBtnAddObject.DropDownMenu != null)
						this.tbBtnAddObject.DropDownMenu = null;
				}
			}
			else
			{
				this.tbBtnClear.Enabled = _objects.Count > 0;
				this.tbBtnDown.Enabled = this.listViewObjects.SelectedIndex < this.listViewObjects.Items.Count - 1;
				this.tbBtnUp.Enabled = this.listViewObjects.SelectedIndex > 0;
				this.tbBtnRemove.Enabled = !(this.listViewObjects.SelectedIndex == -1);

				if (this.propertyGrid.SelectedObject is GridEXColumn && 
					((GridEXColumn) this.propertyGrid.SelectedObject).HasValueList)
					this.tbBtnValuesList.Enabled = true;
				else
					this.tbBtnValuesList.Enabled = false;

				if (this._collection is GridEXPageNavigatorPanelCollection)
				{
					this.tbBtnAddObject.Style = ToolBarButtonStyle.DropDownButton;
					this.tbBtnAddObject.DropDownMenu = this.menuPageNavigatorPanels;
				}
				else if (this.tbBtnAddObject.Style != ToolBarButtonStyle.PushButton)
				{
					this.tbBtnAddObject.Style = ToolBarButtonStyle.PushButton;
					if (this.tbBtnAddObject.DropDownMenu != null)
						this.tbBtnAddObject.DropDownMenu = null;
				}
				
			}
		}

		/// <summary>
		/// Routes the Add button to the creator for the current kind; kinds without a case,
		/// including PageNavigatorPanels and None, do nothing.
		/// </summary>
		private void AddTotals ()
		{
			switch (_selectedCollection)
			{
				case CollectionType.GroupHeaderTotals:
					AddGroupHeaderTotal ();
					return;
				case CollectionType.Columns:
					AddColumn();
					return;
				case CollectionType.ColumnSets:
					AddColumnSet();
					return;
				case CollectionType.ChildTables:
					AddChildTable ();
					return;
				case CollectionType.DropDowns:
					AddDropDown();
					return;
				case CollectionType.FormatConditions:
					AddFormatCondition();
					return;
				case CollectionType.FormatStyles:
					AddFormatStyle();
					return;
				case CollectionType.Groups:
					AddGroup();
					return;
				case CollectionType.SortKeys:
					AddSortKey();
					return;
				case CollectionType.StoredFilters:
					AddStoredFilter ();
					return;
				case CollectionType.CustomGroups:
					AddCustomGroup();
					return;
				case CollectionType.CustomGroupRows:
					AddCustomGroupRow();
					return;
			}
		}

		/// <summary>
		/// Keeps the selection at the same position, or the new last item if the removed one was
		/// last. For example, removing index 2 of 3 selects 1. When the list becomes empty the
		/// property grid is cleared explicitly. Child tables and drop-downs are written back at
		/// once and the tree is refreshed.
		/// </summary>
		private void RemoveTotals ()
		{
			if (listViewObjects.SelectedItem != null)
			{
				int index = listViewObjects.SelectedIndex;
				_objects.Remove (((ComboItem) listViewObjects.SelectedItem).Value);
				UpdateListView();
				if (index < listViewObjects.Items.Count)
				{
					listViewObjects.SelectedIndex = index;
				}
				else
				{
					listViewObjects.SelectedIndex = listViewObjects.Items.Count - 1;
					if (listViewObjects.SelectedIndex == -1)
					{
						this.propertyGrid.SelectedObject = null;
						OnSelectedObjectChanged (EventArgs.Empty);
					}
				}

				if (_selectedCollection == CollectionType.ChildTables)
				{
					OnChildTablesSelected ();
					OnRefreshTree (EventArgs.Empty);
				}
				else if (_selectedCollection == CollectionType.DropDowns)
				{
					OnDropDownsSelected();
					OnRefreshTree (EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Empties the working copy and the property grid. As with remove, child tables and
		/// drop-downs are written to the live collection immediately.
		/// </summary>
		private void ClearTotals ()
		{
			_objects.Clear();
			UpdateListView();
			this.propertyGrid.SelectedObject = null;
			OnSelectedObjectChanged (EventArgs.Empty);

			if (_selectedCollection == CollectionType.ChildTables)
			{
				OnChildTablesSelected ();
				OnRefreshTree (EventArgs.Empty);
			}
			else if (_selectedCollection == CollectionType.DropDowns)
			{
				OnDropDownsSelected();
				OnRefreshTree (EventArgs.Empty);
			}
		}

		/// <summary>
		/// Opens a modal value-list editor on the selected column's ValueList and its Type; the
		/// dialog result is not inspected.
		/// </summary>
		private void CreateAndEditSelectedObjectValueList ()
		{
			GridEXColumn column = (GridEXColumn) ((ComboItem) listViewObjects.SelectedItem).Value;
			ValueListDesigner valueListDesigner = new ValueListDesigner();
			valueListDesigner.SetValueList(column.ValueList, column.Type);
			valueListDesigner.ShowDialog();
		}

		private void MoveSelectedObjectUp ()
		{
			MoveObjectUp (listViewObjects.SelectedIndex);
		}

		private void MoveSelectedObjectDown ()
		{
			MoveObjectDown (listViewObjects.SelectedIndex);
		}

		/// <summary>
		/// The handlers live in the Component.Events list under the static keys rather than in
		/// delegate fields.
		/// </summary>
		event EventHandler IGridEXDesignerItem.SelectedObjectChanged
		{
			add { Events.AddHandler(CollectionEditorForm.EventSelectedObjectChanged, value); }
			remove { Events.RemoveHandler( CollectionEditorForm.EventSelectedObjectChanged, value); }
		}

		event EventHandler IGridEXDesignerItem.RefreshTree
		{
			add { Events.AddHandler(CollectionEditorForm.EventRefreshTree, value); }
			remove { Events.RemoveHandler( CollectionEditorForm.EventRefreshTree, value); }
		}

		private void OnRefreshTree (EventArgs e)
		{
			EventHandler eh = (EventHandler) Events[CollectionEditorForm.EventRefreshTree];
			if (eh != null)
				eh (this, e);
		}

		/// <summary>
		/// Button states are refreshed before subscribers are notified, so they see consistent
		/// enablement.
		/// </summary>
		private void OnSelectedObjectChanged (EventArgs e)
		{
			EnableSupportedOption ();
			EventHandler eh = (EventHandler) Events[CollectionEditorForm.EventSelectedObjectChanged];
			if (eh != null)
				eh (this, e);
		}

		/// <summary>
		/// Swaps with the previous item and moves the selection along; index 0 or -1 does nothing.
		/// For example, index 2 swaps with 1 and 1 is selected.
		/// </summary>
		private void MoveObjectUp (int index)
		{
			if (index > 0)
			{
				object temp = _objects[index];
				int prevIndex = index - 1;
				_objects[index] = _objects[prevIndex];
				_objects[prevIndex] = temp;
				UpdateListView();
				listViewObjects.SelectedIndex = prevIndex;
			}
		}

		/// <summary>
		/// Swaps with the next item and selects its new position; the last index does nothing.
		/// </summary>
		private void MoveObjectDown (int index)
		{
			if (index < _objects.Count - 1)
			{
				object temp = _objects[index];
				int nextPos = index + 1;
				_objects[index] = _objects[nextPos];
				_objects[nextPos] = temp;
				UpdateListView();
				listViewObjects.SelectedIndex = nextPos;
			}
		}

		/// <summary>
		/// Appending, rebuilding and then selecting shows the new object in the property grid
		/// through SelectedIndexChanged.
		/// </summary>
		private void AddObject (object obj)
		{
			this._objects.Add(obj);
			UpdateListView();
			SelectObject(obj);
		}

		/// <summary>
		/// Matches by reference, so two equal-valued items are never confused.
		/// </summary>
		private void SelectObject (object obj)
		{
			for (int i = 0; i < _objects.Count; i++)
			{
				if (_objects[i] == obj)
				{
					listViewObjects.SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// AddColumnForm gets a suggested unique key and the parent form as owner. A null result
		/// means nothing is created.
		/// </summary>
		private void AddColumn()
		{
			GridEXColumnForm frm = new GridEXColumnForm();
			GridEXTable table = ((GridEXColumnCollection)_collection).Table;

			GridEXColumn column = frm.AddColumn(table, GenerateUniqueKey(typeof(GridEXColumn), "Column", 1), this.FindForm());
			if (column != null)
			{
				AddObject (column);
			}
		}

		/// <summary>
		/// New totals are linked to the collection's table before being keyed, so the property grid
		/// can work against it.
		/// </summary>
		private void AddGroupHeaderTotal ()
		{
			GridEXGroupHeaderTotal gtotal = new GridEXGroupHeaderTotal();
			gtotal.SetTable(((GridEXGroupHeaderTotalCollection) _collection).Table);
			gtotal.Key = GenerateUniqueKey (typeof (GridEXGroupHeaderTotal), "GroupHeaderTotal", 1);
			AddObject (gtotal);
		}

		private void AddStoredFilter()
		{
			GridEXStoredFilter storedFilter = new GridEXStoredFilter ();
			storedFilter.Key = GenerateUniqueKey(typeof(GridEXStoredFilter), "StoredFilter", 1);
			((IGridEXStoredFilterDesigner)storedFilter).StoredFilters = (GridEXStoredFilterCollection) _collection;
			AddObject (storedFilter);
		}

		/// <summary>
		/// Returns keyBase plus the first index from the starting value whose text matches no Key
		/// in _objects, case-insensitively, recursing with the next index on each clash. For
		/// example, with "Column1" and "column2" present it returns "Column3". Only the working
		/// copy is checked, and a type with no Key property gets an empty string.
		/// </summary>
		private string GenerateUniqueKey (Type type, string keyBase, int index)
		{
			string key = "";
			PropertyDescriptor keyProp = TypeDescriptor.GetProperties (type).Find("Key", true);
			if (keyProp != null)
			{
				key = keyBase + index.ToString();
				foreach (object obj in _objects)
				{
					if (string.Compare ((string) keyProp.GetValue (obj), key, true) == 0)
						return GenerateUniqueKey (type, keyBase, ++index);
				}
			}

			return key;
		}

		/// <summary>
		/// The set gets its ColumnSets back-reference before keying, unlike format styles, which
		/// get no owner link.
		/// </summary>
		private void AddColumnSet ()
		{
			GridEXColumnSet columnSet = new GridEXColumnSet();
			((IGridEXColumnSetDesigner)columnSet).ColumnSets = (GridEXColumnSetCollection) _collection;
			columnSet.Key = GenerateUniqueKey(typeof(GridEXColumnSet), "ColumnSet", 1);
			AddObject (columnSet);
		}

		private void AddFormatCondition()
		{
			GridEXFormatCondition formatCondition = new GridEXFormatCondition();
			formatCondition.FormatConditions = (GridEXFormatConditionCollection) _collection;
			formatCondition.Key = GenerateUniqueKey(typeof(GridEXFormatCondition), "FormatCondition", 1);
			AddObject (formatCondition);
		}

		private void AddFormatStyle()
		{
			GridEXFormatStyle formatStyle = new GridEXFormatStyle();
			formatStyle.Key = GenerateUniqueKey(typeof(GridEXFormatStyle), "FormatStyle", 1);
			AddObject (formatStyle);
		}

		/// <summary>
		/// The new drop-down is put into the live collection before the wizard runs. On OK it joins
		/// the working copy, is assigned to the column the wizard chose if any, and is written back
		/// with a tree refresh. Any exception is caught and ignored.
		/// </summary>
		private void AddDropDown ()
		{
			try
			{
				GridEXDropDown dropDown = new GridEXDropDown ();
				dropDown.Key = GenerateUniqueKey (typeof (GridEXDropDown), "DropDown", 1);
				((System.Collections.IList) _collection).Add (dropDown);

				DropDownWizard wizard = new DropDownWizard();
				GridEX grid = ((GridEXDropDownCollection) _collection).GridEX;
				wizard.grid = grid;
				if (wizard.ShowWizard (dropDown, grid.Site.Container) == DialogResult.OK)
				{
					AddObject(dropDown);
					if (wizard.column != null)
						wizard.column.DropDown = dropDown;
					OnDropDownsSelected();
					OnRefreshTree(EventArgs.Empty);
					OnSelectedObjectChanged(EventArgs.Empty);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sort keys and groups get no generated key; their list label falls back to the type name.
		/// </summary>
		private void AddSortKey()
		{
			GridEXSortKey sortKey = new GridEXSortKey();
			sortKey.SetSortKeysTemp((GridEXSortKeyCollection) _collection);
			AddObject (sortKey);
		}

		private void AddGroup()
		{
			GridEXGroup group = new GridEXGroup();
			group.SetTableTemp(((GridEXGroupCollection) _collection).Table);
			AddObject (group);
		}

		private void AddCustomGroup()
		{
			GridEXCustomGroup customGroup = new GridEXCustomGroup();
			customGroup.Key = GenerateUniqueKey (typeof (GridEXCustomGroup), "CustomGroup", 1);
			customGroup.SetTable(((GridEXCustomGroupCollection) _collection).Table);
			AddObject (customGroup);
		}

		private void AddCustomGroupRow()
		{
			GridEXCustomGroupRow customGroupRow = new GridEXCustomGroupRow ();
			customGroupRow.SetTable(((GridEXCustomGroupRowCollection) _collection).GetTable());
			AddObject (customGroupRow);
		}

		/// <summary>
		/// A child table is written back and the tree refreshed as soon as it is added.
		/// </summary>
		private void AddChildTable()
		{
			GridEXTable childTable = new GridEXTable();
			childTable.Key = GenerateUniqueKey (typeof (GridEXTable), "Table", 1);
			AddObject (childTable);
			OnChildTablesSelected();
			OnRefreshTree (EventArgs.Empty);
		}

		#region Component Designer generated code

		/// <summary>
		/// Button Tag strings set here are the values tlbBarObjects_ButtonClick switches on, and
		/// image 7 is the categorized-view icon.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollectionEditorForm));
			this.tlbBarObjects = new System.Windows.Forms.ToolBar();
			this.tbBtnCategorizedView = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSeparatorView = new System.Windows.Forms.ToolBarButton();
			this.tbBtnAddObject = new System.Windows.Forms.ToolBarButton();
			this.tbBtnRemove = new System.Windows.Forms.ToolBarButton();
			this.tbBtnClear = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSeparator1 = new System.Windows.Forms.ToolBarButton();
			this.tbBtnUp = new System.Windows.Forms.ToolBarButton();
			this.tbBtnDown = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSeparator2 = new System.Windows.Forms.ToolBarButton();
			this.tbBtnValuesList = new System.Windows.Forms.ToolBarButton();
			this.tbBtnEditColumnSetLayout = new System.Windows.Forms.ToolBarButton();
			this.imgListObjects = new System.Windows.Forms.ImageList(this.components);
			this.listViewObjects = new System.Windows.Forms.ListBox();
			this.splitterListViewGrid = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.menuPageNavigatorPanels = new System.Windows.Forms.ContextMenu();
			this.menuItemNewEmptyPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewItemCountPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewNextBlockPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewNextPagePanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewPageSelectorDropDownPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewPageSizeSelectorDropDownPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewPreviousBlockPanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewPreviousPagePanel = new System.Windows.Forms.MenuItem();
			this.menuItemNewTemplatePanel = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// tlbBarObjects
			// 
			this.tlbBarObjects.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.tlbBarObjects.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																							 this.tbBtnCategorizedView,
																							 this.tbBtnSeparatorView,
																							 this.tbBtnAddObject,
																							 this.tbBtnRemove,
																							 this.tbBtnClear,
																							 this.tbBtnSeparator1,
																							 this.tbBtnUp,
																							 this.tbBtnDown,
																							 this.tbBtnSeparator2,
																							 this.tbBtnValuesList,
																							 this.tbBtnEditColumnSetLayout});
			this.tlbBarObjects.Divider = false;
			this.tlbBarObjects.DropDownArrows = true;
			this.tlbBarObjects.ImageList = this.imgListObjects;
			this.tlbBarObjects.Location = new System.Drawing.Point(0, 0);
			this.tlbBarObjects.Name = "tlbBarObjects";
			this.tlbBarObjects.ShowToolTips = true;
			this.tlbBarObjects.Size = new System.Drawing.Size(496, 26);
			this.tlbBarObjects.TabIndex = 3;
			this.tlbBarObjects.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.tlbBarObjects.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.tlbBarObjects_ButtonClick);
			// 
			// tbBtnCategorizedView
			// 
			this.tbBtnCategorizedView.ImageIndex = 7;
			this.tbBtnCategorizedView.Name = "tbBtnCategorizedView";
			this.tbBtnCategorizedView.Pushed = true;
			this.tbBtnCategorizedView.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbBtnCategorizedView.Tag = "Categorized";
			// 
			// tbBtnSeparatorView
			// 
			this.tbBtnSeparatorView.Name = "tbBtnSeparatorView";
			this.tbBtnSeparatorView.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbBtnAddObject
			// 
			this.tbBtnAddObject.ImageIndex = 0;
			this.tbBtnAddObject.Name = "tbBtnAddObject";
			this.tbBtnAddObject.Tag = "Add";
			this.tbBtnAddObject.Text = "Add";
			// 
			// tbBtnRemove
			// 
			this.tbBtnRemove.ImageIndex = 1;
			this.tbBtnRemove.Name = "tbBtnRemove";
			this.tbBtnRemove.Tag = "Remove";
			this.tbBtnRemove.Text = "Remove";
			// 
			// tbBtnClear
			// 
			this.tbBtnClear.ImageIndex = 2;
			this.tbBtnClear.Name = "tbBtnClear";
			this.tbBtnClear.Tag = "Clear";
			this.tbBtnClear.Text = "Clear";
			// 
			// tbBtnSeparator1
			// 
			this.tbBtnSeparator1.Name = "tbBtnSeparator1";
			this.tbBtnSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbBtnUp
			// 
			this.tbBtnUp.ImageIndex = 3;
			this.tbBtnUp.Name = "tbBtnUp";
			this.tbBtnUp.Tag = "Up";
			// 
			// tbBtnDown
			// 
			this.tbBtnDown.ImageIndex = 4;
			this.tbBtnDown.Name = "tbBtnDown";
			this.tbBtnDown.Tag = "Down";
			// 
			// tbBtnSeparator2
			// 
			this.tbBtnSeparator2.Name = "tbBtnSeparator2";
			this.tbBtnSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbBtnValuesList
			// 
			this.tbBtnValuesList.Enabled = false;
			this.tbBtnValuesList.ImageIndex = 5;
			this.tbBtnValuesList.Name = "tbBtnValuesList";
			this.tbBtnValuesList.Tag = "ValueList";
			this.tbBtnValuesList.Text = "Values List...";
			this.tbBtnValuesList.Visible = false;
			// 
			// tbBtnEditColumnSetLayout
			// 
			this.tbBtnEditColumnSetLayout.ImageIndex = 6;
			this.tbBtnEditColumnSetLayout.Name = "tbBtnEditColumnSetLayout";
			this.tbBtnEditColumnSetLayout.Tag = "EditColumnSetLayout";
			this.tbBtnEditColumnSetLayout.Text = "Edit ColumnSet Layout..";
			// 
			// imgListObjects
			// 
			this.imgListObjects.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListObjects.ImageStream")));
			this.imgListObjects.TransparentColor = System.Drawing.Color.Transparent;
			this.imgListObjects.Images.SetKeyName(0, "");
			this.imgListObjects.Images.SetKeyName(1, "");
			this.imgListObjects.Images.SetKeyName(2, "");
			this.imgListObjects.Images.SetKeyName(3, "");
			this.imgListObjects.Images.SetKeyName(4, "");
			this.imgListObjects.Images.SetKeyName(5, "");
			this.imgListObjects.Images.SetKeyName(6, "");
			this.imgListObjects.Images.SetKeyName(7, "Categorized");
			// 
			// listViewObjects
			// 
			this.listViewObjects.Dock = System.Windows.Forms.DockStyle.Left;
			this.listViewObjects.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listViewObjects.IntegralHeight = false;
			this.listViewObjects.Location = new System.Drawing.Point(0, 26);
			this.listViewObjects.Name = "listViewObjects";
			this.listViewObjects.Size = new System.Drawing.Size(168, 382);
			this.listViewObjects.TabIndex = 4;
			this.listViewObjects.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listViewObjects_DrawItem);
			this.listViewObjects.SelectedIndexChanged += new System.EventHandler(this.OnSelectedObjectsChanged);
			// 
			// splitterListViewGrid
			// 
			this.splitterListViewGrid.Location = new System.Drawing.Point(168, 26);
			this.splitterListViewGrid.Name = "splitterListViewGrid";
			this.splitterListViewGrid.Size = new System.Drawing.Size(8, 382);
			this.splitterListViewGrid.TabIndex = 6;
			this.splitterListViewGrid.TabStop = false;
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.Location = new System.Drawing.Point(176, 26);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(320, 382);
			this.propertyGrid.TabIndex = 7;
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyValueChanged);
			// 
			// menuPageNavigatorPanels
			// 
			this.menuPageNavigatorPanels.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																									this.menuItemNewEmptyPanel,
																									this.menuItemNewItemCountPanel,
																									this.menuItemNewNextBlockPanel,
																									this.menuItemNewNextPagePanel,
																									this.menuItemNewPageSelectorDropDownPanel,
																									this.menuItemNewPageSizeSelectorDropDownPanel,
																									this.menuItemNewPreviousBlockPanel,
																									this.menuItemNewPreviousPagePanel,
																									this.menuItemNewTemplatePanel});
			// 
			// menuItemNewEmptyPanel
			// 
			this.menuItemNewEmptyPanel.Index = 0;
			this.menuItemNewEmptyPanel.Text = "New Empty Panel";
			this.menuItemNewEmptyPanel.Click += new System.EventHandler(this.menuItemNewEmptyPanel_Click);
			// 
			// menuItemNewItemCountPanel
			// 
			this.menuItemNewItemCountPanel.Index = 1;
			this.menuItemNewItemCountPanel.Text = "New Item Count Panel";
			this.menuItemNewItemCountPanel.Click += new System.EventHandler(this.menuItemNewItemCountPanel_Click);
			// 
			// menuItemNewNextBlockPanel
			// 
			this.menuItemNewNextBlockPanel.Index = 2;
			this.menuItemNewNextBlockPanel.Text = "New Next Block Panel";
			this.menuItemNewNextBlockPanel.Click += new System.EventHandler(this.menuItemNewNextBlockPanel_Click);
			// 
			// menuItemNewNextPagePanel
			// 
			this.menuItemNewNextPagePanel.Index = 3;
			this.menuItemNewNextPagePanel.Text = "New Next Page Panel";
			this.menuItemNewNextPagePanel.Click += new System.EventHandler(this.menuItemNewNextPagePanel_Click);
			// 
			// menuItemNewPageSelectorDropDownPanel
			// 
			this.menuItemNewPageSelectorDropDownPanel.Index = 4;
			this.menuItemNewPageSelectorDropDownPanel.Text = "New Page Selector DropDown Panel";
			this.menuItemNewPageSelectorDropDownPanel.Click += new System.EventHandler(this.menuItemNewPageSelectorDropDownPanel_Click);
			// 
			// menuItemNewPageSizeSelectorDropDownPanel
			// 
			this.menuItemNewPageSizeSelectorDropDownPanel.Index = 5;
			this.menuItemNewPageSizeSelectorDropDownPanel.Text = "New Page Size Selector DropDown Panel";
			this.menuItemNewPageSizeSelectorDropDownPanel.Click += new System.EventHandler(this.menuItemNewPageSizeSelectorDropDownPanel_Click);
			// 
			// menuItemNewPreviousBlockPanel
			// 
			this.menuItemNewPreviousBlockPanel.Index = 6;
			this.menuItemNewPreviousBlockPanel.Text = "New Previous Block Panel";
			this.menuItemNewPreviousBlockPanel.Click += new System.EventHandler(this.menuItemNewPreviousBlockPanel_Click);
			// 
			// menuItemNewPreviousPagePanel
			// 
			this.menuItemNewPreviousPagePanel.Index = 7;
			this.menuItemNewPreviousPagePanel.Text = "New Previous Page Panel";
			this.menuItemNewPreviousPagePanel.Click += new System.EventHandler(this.menuItemNewPreviousPagePanel_Click);
			// 
			// menuItemNewTemplatePanel
			// 
			this.menuItemNewTemplatePanel.Index = 8;
			this.menuItemNewTemplatePanel.Text = "New Template Text Panel";
			this.menuItemNewTemplatePanel.Click += new System.EventHandler(this.menuItemNewTemplatePanel_Click);
			// 
			// CollectionEditorForm
			// 
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.splitterListViewGrid);
			this.Controls.Add(this.listViewObjects);
			this.Controls.Add(this.tlbBarObjects);
			this.Name = "CollectionEditorForm";
			this.Size = new System.Drawing.Size(496, 408);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region User Actions

		/// <summary>
		/// Loads the selected wrapper's object into the property grid, or clears it when nothing is
		/// selected, then refreshes the buttons and notifies listeners.
		/// </summary>
		private void OnSelectedObjectsChanged(object sender, EventArgs e)
		{
			if (listViewObjects.SelectedIndex == -1)
				this.propertyGrid.SelectedObject = null;
			else
				this.propertyGrid.SelectedObject = ((ComboItem) listViewObjects.SelectedItem).Value;
			
			OnSelectedObjectChanged (EventArgs.Empty);			
		}

		/// <summary>
		/// Editing Key changes the list text, so the list is rebuilt and the index restored. A
		/// SourceControl change may change what the selected column offers, so the buttons are
		/// re-evaluated.
		/// </summary>
		private void OnPropertyValueChanged(object sender, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem.Label == "Key")
			{
				int index = listViewObjects.SelectedIndex;
				UpdateListView();
				listViewObjects.SelectedIndex = index;
			}
			else if (e.ChangedItem.Label == "SourceControl")
				OnSelectedObjectChanged (EventArgs.Empty);

			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// When the click arrives, the toggle button's Pushed already holds its new state.
		/// DataChanged is raised after every click, including separators and actions that changed
		/// nothing.
		/// </summary>
		private void tlbBarObjects_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag != null)
			{
				switch ((string) e.Button.Tag) 
				{
					case "Categorized":
						if (e.Button.Pushed) 
						{
							this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
							useCategorizedMode_set(true);
						}
						else
						{
							this.propertyGrid.PropertySort = PropertySort.Alphabetical;
							useCategorizedMode_set(false);
						}
						break;

					case "Add":
						AddTotals ();
						break;

					case "Remove":
						RemoveTotals ();
						break;

					case "Clear":
						ClearTotals ();
						break;

					case "Up":
						MoveSelectedObjectUp ();
						break;

					case "Down":
						MoveSelectedObjectDown ();
						break;

					case "ValueList":
						CreateAndEditSelectedObjectValueList ();
						break;

					case "EditColumnSetLayout":
						EditColumnSetLayout ();
						break;
				}
			}
			
			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Column sets are written back first so the designer sees the current list. On Cancel the
		/// editor detaches (_collection becomes null, giving an empty list and kind None) and asks
		/// for a tree refresh. On OK it reloads from the live collection.
		/// </summary>
		private void EditColumnSetLayout ()
		{
			GridEXTable table = ((GridEXColumnSetCollection)_collection).Table;
			if (table != null)
			{
				OnColumnSetsSelected();
				ColumnSetDesignerForm frm = new ColumnSetDesignerForm();
				if (frm.ShowDesigner (table.GridEX, table, this) == DialogResult.Cancel)
				{
					_collection = null;
					OnCollectionChanged();
					OnRefreshTree (EventArgs.Empty);
				}
				else
				{
					OnCollectionChanged();
				}
			}
		}

		/// <summary>
		/// Owner-drawn rows: the optional image is centred vertically at 2 pixels in, and the text
		/// fills the rest of the row without wrapping. Index -1 draws only the background and
		/// focus.
		/// </summary>
		private void listViewObjects_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index > -1)
			{
				int x = e.Bounds.X + 2;
				if (_ItemImage != null)
				{
					e.Graphics.DrawImageUnscaled(_ItemImage, x,
						e.Bounds.Top + (e.Bounds.Height - _ItemImage.Height) / 2);
					x += this._ItemImage.Width + 2;
				}

				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap;
				format.LineAlignment = StringAlignment.Center;

				Rectangle box = new Rectangle (x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height);
				Brush brush = new SolidBrush(e.ForeColor);

				e.Graphics.DrawString(((ComboItem) listViewObjects.Items[e.Index]).Display,
					listViewObjects.Font, brush, box, format);

				brush.Dispose();
				format.Dispose();
			}
			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();
		}

		#endregion

		#region Page Navigator Panels dropdown items event handlers
		/// <summary>
		/// Panels are created without a key, so their list label comes from the panel caption.
		/// </summary>
		private void menuItemNewEmptyPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorEmptyPanel panel = new GridEXPageNavigatorEmptyPanel();
			AddObject(panel);
		}

		private void menuItemNewItemCountPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorItemCountPanel panel = new GridEXPageNavigatorItemCountPanel();
			AddObject(panel);
		}

		private void menuItemNewNextBlockPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorNextBlockPanel panel = new GridEXPageNavigatorNextBlockPanel();
			AddObject(panel);
		}

		private void menuItemNewNextPagePanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorNextPagePanel panel = new GridEXPageNavigatorNextPagePanel();
			AddObject(panel);
		}

		private void menuItemNewPageSelectorDropDownPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorPageSelectorDropDownPanel panel = new GridEXPageNavigatorPageSelectorDropDownPanel();
			AddObject(panel);
		}

		private void menuItemNewPageSizeSelectorDropDownPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorPageSizeSelectorDropDownPanel panel = new GridEXPageNavigatorPageSizeSelectorDropDownPanel();
			AddObject(panel);
		}

		private void menuItemNewPreviousBlockPanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorPreviousBlockPanel panel = new GridEXPageNavigatorPreviousBlockPanel();
			AddObject(panel);
		}

		private void menuItemNewPreviousPagePanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorPreviousPagePanel panel = new GridEXPageNavigatorPreviousPagePanel();
			AddObject(panel);
		}

		private void menuItemNewTemplatePanel_Click(object sender, System.EventArgs e)
		{
			GridEXPageNavigatorTemplatePanel panel = new GridEXPageNavigatorTemplatePanel();
			AddObject(panel);
		}
		#endregion
	}
}
