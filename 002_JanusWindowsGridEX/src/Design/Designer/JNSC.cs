/*
 * Edits one GridEX collection at design time through a working copy: a toolbar, a list of the
 * copy's items and a property grid for the selected item. Setting SelectedObject works out the
 * collection's kind, copies its items into itemList and fills the list box. Toolbar buttons add,
 * remove, reorder and clear entries in itemList only. CommitChanges then clears the real
 * collection and refills it from itemList, after a per-kind check for some kinds. Child tables and
 * drop-downs are committed at once when added or removed, followed by RefreshTree.
 */
namespace Janus.Windows.GridEX.Design.Designer
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;

	using Janus.Windows.GridEX.Internal;
	using Janus.Windows.GridEX.Design.Designer.Properties;
	using Microsoft.Win32;

	/// <summary>
	/// Kept out of the toolbox; the control is created and hosted as an IGridEXDesigner.
	/// </summary>
	[ToolboxItem(false)]
	internal class JNSC : UserControl,
		IGridEXDesigner
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The live collection being edited; it is only changed by the Commit methods, except that
		/// Rebuild sets it to null.
		/// </summary>
		private ICollection selectedCollection;
		/// <summary>
		/// Set from the runtime type of selectedCollection; it drives button visibility, New and
		/// CommitChanges.
		/// </summary>
		private JNSC.CollectionType collectionType;
		private ToolBar toolBar;
		private ToolBarButton newButton;
		private ToolBarButton removeButton;
		private ToolBarButton clearButton;
		private ToolBarButton separator2;
		private ToolBarButton upButton;
		private ToolBarButton downButton;
		private ToolBarButton separator3;
		private ImageList imageList;
		private ListBox listBox;
		private Splitter splitter;
		private PropertyGrid propertyGrid;
		private ToolBarButton editValueListButton;
		private ToolBarButton rebuildButton;
		private ToolBarButton toggleButton;
		private ToolBarButton separator1;
		/// <summary>
		/// Working copy of the collection's items; position i here is always position i in the list
		/// box, because FillItem rebuilds the list box from it.
		/// </summary>
		private ArrayList itemList;
		/// <summary>
		/// Image drawn before each list entry; it also sets the minimum row height.
		/// </summary>
		private Image itemImage;
		/// <summary>
		/// Mask tested by Support; with All, only the per-state checks in Support can turn an
		/// option off.
		/// </summary>
		private ToolbarOptions toolbarOptions = ToolbarOptions.All;
		/// <summary>
		/// Keys into the control's Events list, where the handlers of the two explicit interface
		/// events are stored.
		/// </summary>
		private static object selectedObjectChangedKey = new object();
		private static object refreshTreeKey = new object();

		public JNSC()
		{
			this.InitializeComponent();
			// InitializeComponent sets CommandsVisibleIfAvailable to true, so it must be turned
			// back off after that call.
			this.propertyGrid.CommandsVisibleIfAvailable = false;
		}

		/// <summary>
		/// Raised after every toolbar click and every property grid edit, including clicks that
		/// changed nothing.
		/// </summary>
		public event EventHandler DataChanged;

		protected virtual void OnDataChanged(EventArgs e)
		{
			if (this.DataChanged != null)
				this.DataChanged(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
				this.components.Dispose();

			base.Dispose(disposing);
		}

		// IGridEXDesigner Members

		object IGridEXDesigner.SelectedObject
		{
            get { return this.selectedCollection; }
            set
            {
				// Only null or an ICollection is accepted; any other value throws
				// ArgumentException.
				if (value != null && !(value is ICollection))
					throw new ArgumentException();
				// Reference comparison: assigning the same collection again does not reload, so
				// uncommitted edits in itemList are kept.
				if (this.selectedCollection != value)
				{
					this.selectedCollection = (ICollection)value;

					this.UpdateCollectionProperties();
				}
            }
		}

        /// <summary>
        /// Rebuilds all state from selectedCollection: kind, button visibility, sort mode, working
        /// copy and list box. Any uncommitted edits in itemList are discarded.
        /// </summary>
        private void UpdateCollectionProperties()
        {
            if (selectedCollection == null)
            {
                collectionType = CollectionType.None;
            }
            else
            {
                // The chain stops at the first match; a collection of a type not listed here
                // leaves collectionType at its previous value.
                if (selectedCollection is GridEXColumnCollection)
                    collectionType = CollectionType.Columns;
                else if (selectedCollection is GridEXColumnSetCollection)
                    collectionType = CollectionType.ColumnSets;
                else if (selectedCollection is GridEXChildTableCollection)
                    collectionType = CollectionType.ChildTables;
                else if (selectedCollection is GridEXFormatConditionCollection)
                    collectionType = CollectionType.FormatConditions;
                else if (selectedCollection is GridEXFormatStyleCollection)
                    collectionType = CollectionType.FormatStyles;
                else if (selectedCollection is GridEXSortKeyCollection)
                    collectionType = CollectionType.SortKeys;
                else if (selectedCollection is GridEXGroupCollection)
                    collectionType = CollectionType.Groups;
                else if (selectedCollection is GridEXDropDownCollection)
                    collectionType = CollectionType.DropDowns;
                else if (selectedCollection is GridEXGroupHeaderTotalCollection)
                    collectionType = CollectionType.GroupHeaderTotals;
                else if (selectedCollection is GridEXStoredFilterCollection)
                    collectionType = CollectionType.StoredFilters;
            }

            if (collectionType == CollectionType.Columns)
            {
                GridEXColumnCollection collection = (GridEXColumnCollection)selectedCollection;

                // Value list editing is offered only for columns that do not belong to a
                // GridEXDropDown.
                if (collection.GridEX is GridEXDropDown)
                    this.editValueListButton.Visible = false;
                else
                    this.editValueListButton.Visible = true;

                this.toggleButton.Visible = true;
            }

            else
            {
                this.toggleButton.Visible = false;
                this.editValueListButton.Visible = false;
            }

            // For any kind other than Columns the getter returns false, so those collections are
            // always shown alphabetically.
            if (IsCategorizedProperties)
            {
                propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
                toggleButton.Pushed = true;
            }
            else
            {
                propertyGrid.PropertySort = PropertySort.Alphabetical;
                toggleButton.Pushed = false;
            }

            // Rebuilding from columns is only offered for column sets.
            rebuildButton.Visible = (collectionType == CollectionType.ColumnSets);

            if (selectedCollection != null)
            {
                // Items are copied in enumeration order, so the list shows the collection's
                // current order.
                itemList = new ArrayList(selectedCollection.Count);

                foreach (object item in selectedCollection)
                    itemList.Add(item);
            }

            else
            {
                itemList = new ArrayList();
            }
            // Selecting index 0 raises SelectedIndexChanged, which puts the first item into the
            // property grid.
            FillItem();

            if (listBox.Items.Count > 0)
                listBox.SelectedIndex = 0;

            UpdateControlsState();
        }

        /// <summary>
        /// A per-user setting under HKEY_CURRENT_USER, used only for Columns. The getter returns
        /// true when the stored value equals the setting GridEXDesignerPropertyValueAlphabetical,
        /// which is also the default when nothing is stored. Any error also gives true. The setter
        /// writes that same string for true and GridEXDesignerStypeValueCategory for false, so a
        /// write followed by a read returns the written value.
        /// </summary>
        private bool IsCategorizedProperties
        {
            get
            {
                if (collectionType == CollectionType.Columns)
                {
                    try
                    {
                        // CreateSubKey opens the key, creating it if missing, so even a read can
                        // leave the key behind.
                        RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(Settings.Default.GridEXDesignerRegistryPath);
                        string valueString = ((string)registryKey.GetValue(Settings.Default.GridEXDesignerProperyNameAlphabetical, Settings.Default.GridEXDesignerPropertyValueAlphabetical));
                        registryKey.Close();

                        if (valueString == Settings.Default.GridEXDesignerPropertyValueAlphabetical)
                            return true;

                        else
                            return false;
                    }
                    catch
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                if (collectionType == CollectionType.Columns)
                {
                    try
                    {
                        // Errors while writing are swallowed; the sort mode then just isn't
                        // remembered.
                        RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(Settings.Default.GridEXDesignerRegistryPath);
                        string valueString;

                        if (value)
                            valueString = Settings.Default.GridEXDesignerPropertyValueAlphabetical;
                        else
                            valueString = Settings.Default.GridEXDesignerStypeValueCategory;

                        registryKey.SetValue(Settings.Default.GridEXDesignerProperyNameAlphabetical, valueString);
                        registryKey.Close();
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Clearing the list box also clears its selection, so every caller that needs a selection
        /// sets it again afterwards. The index shown in each description is the item's position, so
        /// the list must be refilled after any move or removal.
        /// </summary>
        private void FillItem()
        {
            listBox.Items.Clear();

            for (int i = 0; i < itemList.Count; ++i)
                listBox.Items.Add(new GridEXValueListItem(
                    itemList[i],
                    this.GetItemDescription(i, itemList[i])
                    ));
        }

        /// <summary>
        /// Looks up a "Key" property through TypeDescriptor, ignoring case. Example: index 2 with
        /// key "C3" gives "[2] " + KeyString + "C3]". With no Key property or an empty key, the
        /// type name is used instead, e.g. "[0] " + TypeString + "GridEXGroup]".
        /// </summary>
        private string GetItemDescription(int index, object value)
        {
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(value).Find("Key", true);
            string keyValue = "";

            if (propertyDescriptor != null)
                keyValue = (string)propertyDescriptor.GetValue(value);

            string itemDescription;

            if (keyValue.Length > 0)
            {
                itemDescription = "[" + index + "] " + Resources.KeyString + keyValue + "]";
            }

            else
            {
                itemDescription = "[" + index + "] " + Resources.TypeString + value.GetType().Name + "]";
            }
            return itemDescription;
        }

        /// <summary>
        /// Returns false only when a Verify method rejects an item; in that case the live
        /// collection is left untouched. With no collection (None) nothing is written and true is
        /// returned.
        /// </summary>
        bool IGridEXDesigner.CommitChanges()
        {
            switch (collectionType)
            {
                case CollectionType.ChildTables:
                    return CommitChildTables();
                case CollectionType.Columns:
                    return CommitColumns();
                case CollectionType.ColumnSets:
                    return CommitColumnSets();
                case CollectionType.DropDowns:
                    return CommitDropDowns();
                case CollectionType.FormatConditions:
                    return CommitFormatConditions();
                case CollectionType.SortKeys:
                    return CommitSortKeys();
                case CollectionType.FormatStyles:
                    return CommitFormatStyles();
                case CollectionType.Groups:
                    return CommitGroups();
                case CollectionType.GroupHeaderTotals:
                    return CommitGroupHeaderTotals();
                case CollectionType.StoredFilters:
                    return CommitStoredFilters();
            }

            return true;
        }

        void IGridEXDesigner.SetSite(ISite site)
        { }

		/// <summary>
		/// Row height is the larger of the font height + 2 and the image height + 2. Example: a
		/// 13-pixel font gives 15, and a 16-pixel image raises it to 18.
		/// </summary>
		Image IGridEXDesigner.ItemImage
		{
			get { return this.itemImage; }
			set
			{
				this.itemImage = value;

				int height = (int)this.listBox.Font.GetHeight() + 2;
				if (this.itemImage != null)
				{
					if (this.itemImage.Height + 2 > height)
						height = this.itemImage.Height + 2;
				}
				this.listBox.ItemHeight = height;
				this.listBox.Refresh();
			}
		}

		/// <summary>
		/// The collection is cleared and refilled between BeginInit and EndInit on the grid. Unlike
		/// most other Commit methods, items are added one by one and their collection link is not
		/// reset first.
		/// </summary>
		private bool CommitChildTables()
		{
            GridEXChildTableCollection list = (GridEXChildTableCollection)selectedCollection;

            list.GridEX.BeginInit();
            list.Clear();
            foreach (GridEXTable item in itemList)
            {
                list.Add(item);
            }
            list.GridEX.EndInit();

            return true;
		}

		/// <summary>
		/// Stops at the first condition that does not fit the collection's table: that item is
		/// selected so its properties show, a warning is shown and false is returned.
		/// </summary>
		private bool VerifyFormatConditions()
		{
			for (int i = 0; i < itemList.Count; ++i)
			{
                GridEXFormatCondition condition = (GridEXFormatCondition)itemList[i];

                if (!condition.VerifyFilterTable(((GridEXFormatConditionCollection)selectedCollection).Box))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}
			}
			return true;
		}

		private bool CommitFormatConditions()
		{
			if (!VerifyFormatConditions())
				return false;

            // Nothing is written until every item has passed verification.
            GridEXFormatConditionCollection list = (GridEXFormatConditionCollection)selectedCollection;

            list.Box.BeginInit();
			list.Clear();
			// ArrayList.CopyTo into a typed array throws InvalidCastException if an entry is not
			// of that type.
			GridEXFormatCondition[] items = new GridEXFormatCondition[itemList.Count];
			itemList.CopyTo(items);
			// Each item's collection link is cleared before AddRange re-adds the whole batch to
			// this list.
			foreach (GridEXFormatCondition condition in items)
				condition.SetCollection(null);

			list.AddRange(items);

            list.Box.EndInit();
			return true;
		}

		/// <summary>
		/// Same pattern as VerifyFormatConditions, checking each sort key against the collection's
		/// table.
		/// </summary>
		private bool VerifySortKeys()
		{
            GridEXTable table = ((GridEXSortKeyCollection)(this.selectedCollection)).Box;
			for (int i = 0; i < itemList.Count; ++i)
			{
                GridEXSortKey countSortKey = (GridEXSortKey)itemList[i];

                if (!countSortKey.VerifyTable(table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Verify first, then clear and refill inside BeginInit and EndInit on the owning table.
		/// </summary>
		private bool CommitSortKeys()
		{
			if (!VerifySortKeys())
				return false;
            GridEXSortKeyCollection list = (GridEXSortKeyCollection)selectedCollection;
            list.Box.BeginInit();
            list.Clear();
			GridEXSortKey[] items = new GridEXSortKey[itemList.Count];
			itemList.CopyTo(items);
			foreach (GridEXSortKey sortKey in items)
				sortKey.SetCollection( null );

			list.AddRange(items);
            list.Box.EndInit();
			return true;
		}

		/// <summary>
		/// Checks each group against the table the group collection belongs to; the first failure
		/// is selected and reported.
		/// </summary>
		private bool VerifyGroups()
		{
            GridEXTable table = ((GridEXGroupCollection)(this.selectedCollection)).Table;
			for (int i = 0; i < this.itemList.Count; ++i)
			{
                GridEXGroup countSortKey = (GridEXGroup)itemList[i];

                if (!countSortKey.VerifyTable(table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Two checks per total: the total must verify against the collection's table, and a total
		/// with a column must use a column of that same table. Either failure selects the item,
		/// warns and returns false.
		/// </summary>
		private bool VerifyGroupHeaderTotals()
		{
            GridEXTable table = ((GridEXGroupHeaderTotalCollection)(selectedCollection)).Table;
			for (int i = 0; i < itemList.Count; ++i)
			{
                GridEXGroupHeaderTotal summaryFunction = (GridEXGroupHeaderTotal)itemList[i];
                if (!summaryFunction.VerifyTable(table))
				{
					listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}

				else if (summaryFunction.Column != null && table != summaryFunction.Column.Table)
				{
					listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}
			}
			return true;
		}

		private bool CommitGroups()
		{
			if (!VerifyGroups())
				return false;
            GridEXGroupCollection list = (GridEXGroupCollection)selectedCollection;
            list.Box.BeginInit();
            list.Clear();
			GridEXGroup[] items = new GridEXGroup[itemList.Count];
			itemList.CopyTo(items);
			foreach (GridEXGroup countSortKey in items)
				countSortKey.SetCollection( null );
			
			list.AddRange(items);
            list.Box.EndInit();
			return true;
		}

		private bool CommitGroupHeaderTotals()
		{
			if (!this.VerifyGroupHeaderTotals())
				return false;
            GridEXGroupHeaderTotalCollection list = (GridEXGroupHeaderTotalCollection)selectedCollection;
            // BeginInit and EndInit here go through the table's grid rather than the table.
            list.Table.GridEX.BeginInit();
            list.Clear();
			GridEXGroupHeaderTotal[] items = new GridEXGroupHeaderTotal[itemList.Count];
			itemList.CopyTo(items);
			foreach (GridEXGroupHeaderTotal summaryFunction in items)
				summaryFunction.SetCollection(null);

			list.AddRange(items);
            list.Table.GridEX.EndInit();
			return true;
		}

		/// <summary>
		/// Stored filters without a filter condition always pass; others must verify against the
		/// collection's table.
		/// </summary>
		private bool VerifyStoredFilters()
		{
            GridEXTable table = ((GridEXStoredFilterCollection)(this.selectedCollection)).Table;
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				GridEXStoredFilter storedFilter = (GridEXStoredFilter)itemList[i];
				if (storedFilter.FilterCondition != null && !storedFilter.FilterCondition.VerifyFilterTable(table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(
						Resources.DesignerInvalidColumnInvariantMessage +
						Resources.DesignerColumnIdInThisContextMessage,
						Resources.DesignerErrorMessage,
						MessageBoxButtons.OK,
						MessageBoxIcon.Warning
						);
					return false;
				}
			}
			return true;
		}

		private bool CommitStoredFilters()
		{
			if (!VerifyStoredFilters())
				return false;
            GridEXStoredFilterCollection list = (GridEXStoredFilterCollection)(selectedCollection);

            // Remembers the table's active filter if it is a stored filter, so it can be put back
            // after the list is rebuilt.
            GridEXStoredFilter filter = null;
            if (list.Table.FilterCondition is GridEXStoredFilter)
				filter = (GridEXStoredFilter) list.Table.FilterCondition;

            list.Table.GridEX.BeginInit();

			list.Clear();

			GridEXStoredFilter[] items = new GridEXStoredFilter[itemList.Count];
			itemList.CopyTo(items);
			foreach (GridEXStoredFilter storedFilter in items)
				storedFilter.SetCollection(null);

			list.AddRange(items);

			// The filter is restored only when the table has no filter after AddRange and the
			// remembered filter again belongs to this list.
			if (filter != null && list.Table.FilterCondition == null && filter.Collection == list)
				list.Table.FilterCondition = filter;

            list.Table.GridEX.EndInit();
			return true;
		}

		/// <summary>
		/// No verification, and items are added without resetting their collection link first.
		/// </summary>
		private bool CommitDropDowns()
		{
            GridEXDropDownCollection list = (GridEXDropDownCollection)selectedCollection;
            list.GridEX.BeginInit();
			list.Clear();
			GridEXDropDown[] items = new GridEXDropDown[itemList.Count];
			itemList.CopyTo(items);

			list.AddRange(items);
            list.GridEX.EndInit();
			return true;
		}

		/// <summary>
		/// The value list button's visibility for columns depends on the grid type, but the commit
		/// is the same clear, detach and AddRange pattern.
		/// </summary>
		private bool CommitColumns()
		{
            GridEXColumnCollection list = (GridEXColumnCollection)selectedCollection;
            list.GridEX.BeginInit();
			list.Clear();
			GridEXColumn[] items = new GridEXColumn[itemList.Count];
			itemList.CopyTo(items);
			foreach (GridEXColumn column in items)
				column.SetCollection( null );

			list.AddRange(items);
			list.GridEX.EndInit();
			return true;
		}

		/// <summary>
		/// Format styles are detached through their Collection property rather than SetCollection.
		/// </summary>
		private bool CommitFormatStyles()
		{
            GridEXFormatStyleCollection list = (GridEXFormatStyleCollection)selectedCollection;
            list.Box.BeginInit();
			list.Clear();
			GridEXFormatStyle[] items = new GridEXFormatStyle[itemList.Count];
			itemList.CopyTo(items);

			foreach (GridEXFormatStyle style in items)
				style.Collection = null;

			list.AddRange(items);
            list.Box.EndInit();
			return true;
		}

		/// <summary>
		/// Column sets are handed to the collection's Rebuild with the whole working copy instead
		/// of being cleared and re-added here.
		/// </summary>
		private bool CommitColumnSets()
		{
            GridEXColumnSetCollection list = (GridEXColumnSetCollection)selectedCollection;
            list.Box.BeginInit();
			list.Rebuild(itemList);
            list.Box.EndInit();
			return true;
		}

		/// <summary>
		/// The option must first be within toolbarOptions; then the current state may turn it off.
		/// Example with 3 items and index 2 selected: Clear true, MoveDown false (last row), MoveUp
		/// true, Remove true. Add is never turned off here.
		/// </summary>
		bool IGridEXDesigner.Support(ToolbarOptions option)
		{
			bool result = (option & toolbarOptions) != ToolbarOptions.None;
			if (result)
			{
				switch (option)
				{
					case ToolbarOptions.Add:
						break;
					case ToolbarOptions.Clear:
						if (itemList.Count == 0)
							result = false;
						break;
					case ToolbarOptions.MoveDown:
						if (this.listBox.SelectedIndex == this.listBox.Items.Count - 1)
							result = false;
						break;
					case ToolbarOptions.MoveUp:
						if (this.listBox.SelectedIndex < 1)
							result = false;
						break;
					case ToolbarOptions.Remove:
						if (this.listBox.SelectedIndex == -1)
							result = false;
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// With nothing in the property grid, every button except New is disabled, even Clear when
		/// items remain. Otherwise each button follows the selection and item count.
		/// </summary>
		private void UpdateControlsState()
		{
			if (this.propertyGrid.SelectedObject == null)
			{
				this.clearButton.Enabled = false;
				this.downButton.Enabled = false;
				this.upButton.Enabled = false;
				this.removeButton.Enabled = false;
				this.editValueListButton.Enabled = false;
			}
			else
			{
				this.clearButton.Enabled = this.itemList.Count > 0;
				this.downButton.Enabled = this.listBox.SelectedIndex < this.listBox.Items.Count-1;
				this.upButton.Enabled = this.listBox.SelectedIndex > 0;
				this.removeButton.Enabled = this.listBox.SelectedIndex != -1;

                // Value list editing needs a selected column whose HasValueList is true.
                if (propertyGrid.SelectedObject is GridEXColumn && ((GridEXColumn)propertyGrid.SelectedObject).HasValueList)
                    this.editValueListButton.Enabled = true;
                else
                    this.editValueListButton.Enabled = false;
			}
		}

		/// <summary>
		/// Creates a new item of the current kind; with no collection (None) nothing happens.
		/// </summary>
		private void New()
		{
			switch (collectionType)
			{
				default:
					break;
				case CollectionType.GroupHeaderTotals:
					NewGroupHeaderTotal();
					break;
				case CollectionType.Columns:
					NewColumn();
					break;
				case CollectionType.ColumnSets:
					NewColumnSet();
					break;
				case CollectionType.ChildTables:
					NewChildTable();
					break;
				case CollectionType.DropDowns:
					NewDropDown();
					break;
				case CollectionType.FormatConditions:
					NewFormatCondition();
					break;
				case CollectionType.FormatStyles:
					NewFormatStyle();
					break;
				case CollectionType.Groups:
					NewGroup();
					break;
				case CollectionType.SortKeys:
					NewSortKey();
					break;
				case CollectionType.StoredFilters:
					NewStoredFilter();
					break;
			}
		}

		/// <summary>
		/// Removes the selected item from the working copy and keeps the same row selected, or the
		/// new last row. Example: removing row 2 of 3 leaves 2 rows, 2 is not below 2, so row 1 is
		/// selected.
		/// </summary>
		private void Remove()
		{
			if (this.listBox.SelectedItem != null)
			{
				int index = listBox.SelectedIndex;
				// ArrayList.Remove removes the first entry equal to the selected value.
				itemList.Remove(((GridEXValueListItem)listBox.SelectedItem).Value);
				FillItem();
				if (index < listBox.Items.Count)
					listBox.SelectedIndex = index;
				else
				{
					listBox.SelectedIndex = listBox.Items.Count - 1;
					// When no row is left, the grid is cleared and the change raised here, since
					// no selection change is left to trigger it.
					if (listBox.SelectedIndex == -1)
					{
						propertyGrid.SelectedObject = null;
						OnSelectedObjectChanged(EventArgs.Empty);
					}
				}
				// Child tables and drop-downs are written to the live collection at once and the
				// host's tree refreshed.
				if (this.collectionType == CollectionType.ChildTables)
				{
					this.CommitChildTables();
					OnRefreshTree(EventArgs.Empty);
				}
				else if (this.collectionType == CollectionType.DropDowns)
				{
					this.CommitDropDowns();
					OnRefreshTree(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Assumes the selected item is a column; the button is only enabled when the property grid
		/// shows a column with a value list.
		/// </summary>
		private void EditValueList()
		{
			GridEXColumn column = (GridEXColumn)((GridEXValueListItem)listBox.SelectedItem).Value;
			using (ValueListDesigner editor = new ValueListDesigner())
			{
				editor.SetObjects(
					column.ValueList,
					column.Type,
					column.GridEX.HasNames());
				editor.ShowDialog();
			}
		}

		/// <summary>
		/// Empties the working copy and the property grid; like Remove, child tables and drop-downs
		/// are committed at once.
		/// </summary>
		private void RemoveAll()
		{
			itemList.Clear();
			FillItem();
			this.propertyGrid.SelectedObject = null;
			this.OnSelectedObjectChanged(EventArgs.Empty);
			if (this.collectionType == CollectionType.ChildTables)
			{
				this.CommitChildTables();
				OnRefreshTree(EventArgs.Empty);
			}
			else if (this.collectionType == CollectionType.DropDowns)
			{
				this.CommitDropDowns();
				OnRefreshTree(EventArgs.Empty);
			}
		}

		private void MoveUp()
		{
			MoveUp(this.listBox.SelectedIndex);
		}

		private void MoveDown()
		{
			MoveDown(this.listBox.SelectedIndex);
		}

		/// <summary>
		/// Handlers are kept in the control's Events list under a static key rather than in a
		/// delegate field.
		/// </summary>
		event EventHandler IGridEXDesigner.SelectedObjectChanged
		{
			add	{ Events.AddHandler(selectedObjectChangedKey, value); }
			remove { Events.RemoveHandler(selectedObjectChangedKey, value); }
		}

		event EventHandler IGridEXDesigner.RefreshTree
		{
			add { Events.AddHandler(refreshTreeKey, value); }
			remove { Events.RemoveHandler(refreshTreeKey, value); }
		}

		private void OnRefreshTree( EventArgs e )
		{
			if( Events[refreshTreeKey] as EventHandler != null )
				((EventHandler)Events[refreshTreeKey])( this, e );
		}

		/// <summary>
		/// Button states are refreshed before handlers run, so handlers see current toolbar state.
		/// </summary>
		private void OnSelectedObjectChanged(EventArgs e)
		{
			UpdateControlsState();
			if (Events[selectedObjectChangedKey] as EventHandler != null)
				((EventHandler)Events[selectedObjectChangedKey])(this, e);
		}

		/// <summary>
		/// Swaps the item with the one above it and keeps it selected. Example: index 3 swaps with
		/// 2 and row 2 is selected; index 0 or -1 does nothing.
		/// </summary>
		private void MoveUp(int index)
		{
			if (index > 0)
			{
				object value	= itemList[index];
				int lowerIndex	= index - 1;
				itemList[index]		= itemList[lowerIndex];
				itemList[lowerIndex]	= value;
				FillItem();
				listBox.SelectedIndex = lowerIndex;
			}
		}

		/// <summary>
		/// Swaps the item with the one below it; the last index does nothing. Example: index 1 of 3
		/// swaps with 2 and row 2 is selected.
		/// </summary>
		private void MoveDown(int index)
		{
			if (index < itemList.Count - 1)
			{
				object value	= itemList[index];
				int upperIndex	= index + 1;
				itemList[index]		= itemList[upperIndex];
				itemList[upperIndex]	= value;
				FillItem();
				listBox.SelectedIndex = upperIndex;
			}
		}

		/// <summary>
		/// Matches by reference, so only the exact object is selected; if it is not found, the
		/// selection is left as FillItem left it.
		/// </summary>
		private void Select(object item)
		{
			for (int i = 0; i < this.itemList.Count; ++i)
			{
				if (itemList[i] == item)
				{
					listBox.SelectedIndex = i;
					break;
				}
			}
		}

        /// <summary>
        /// Appends to the working copy, rebuilds the list and selects the new entry, which shows it
        /// in the property grid.
        /// </summary>
        private void Add(object item)
        {
            itemList.Add(item);
            FillItem();
            Select(item);
        }

        /// <summary>
        /// Asks the user for a column of the collection's table, suggesting a key like C1, C2 and
        /// so on; if the dialog returns null nothing is added.
        /// </summary>
        private void NewColumn()
		{
			GridEXColumnDesigner designer = new GridEXColumnDesigner();
			GridEXTable  gridEXTable = ((GridEXColumnCollection)(selectedCollection)).Table;
			GridEXColumn column = designer.SelectColumn(
				gridEXTable,
				this.GetUniqueName( typeof( GridEXColumn ), "C", 1 ),
				this.FindForm()
			);
			if( column != null )
				this.Add( column );
		}

		/// <summary>
		/// The total is linked to the live collection before its key is set, but it is only put in
		/// itemList here.
		/// </summary>
		private void NewGroupHeaderTotal()
		{
			GridEXGroupHeaderTotal item = new GridEXGroupHeaderTotal();
			item.SetCollection(((GridEXGroupHeaderTotalCollection)(selectedCollection)));
			item.Key = this.GetUniqueName( typeof( GridEXGroupHeaderTotal ), "GroupHeaderTotal", 1 );
			this.Add(item);
		}

		private void NewStoredFilter()
		{
			GridEXStoredFilter item = new GridEXStoredFilter();
			item.Key = this.GetUniqueName( typeof( GridEXStoredFilter ), "StoredFilter", 1 );
			item.SetCollection(((GridEXStoredFilterCollection)(selectedCollection)));
			this.Add(item);
		}

		/// <summary>
		/// Tries modelName + index and recurses with index + 1 while any item already has that key,
		/// ignoring case. Example: existing keys "C1" and "c2" give "C3". If the type has no Key
		/// property, the empty string is returned.
		/// </summary>
		private string GetUniqueName( Type type, string modelName, int index )
		{
			string name = "";
			PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(type).Find("Key", true);

			if (propertyDescriptor != null)
			{
				name = modelName + index;

				foreach (object o in this.itemList)
				{
					if (String.Compare((string)propertyDescriptor.GetValue(o), name, true) == 0)
						return GetUniqueName(type, modelName, index + 1);
				}
			}
			return name;
		}

		/// <summary>
		/// New column sets, format conditions and styles are linked to the live collection and
		/// given a unique key before being added to the working copy.
		/// </summary>
		private void NewColumnSet()
		{
			GridEXColumnSet item = new GridEXColumnSet();
			item.SetCollection(((GridEXColumnSetCollection)(selectedCollection)));
			item.Key = this.GetUniqueName( typeof( GridEXColumnSet ), "ColumnSet", 1 );
			this.Add(item);
		}

		private void NewFormatCondition()
		{
			GridEXFormatCondition item = new GridEXFormatCondition();
			item.SetCollection(((GridEXFormatConditionCollection)(selectedCollection)));
			item.Key = this.GetUniqueName( typeof( GridEXFormatCondition ), "FormatCondition", 1 );
			this.Add(item);
		}

		private void NewFormatStyle()
		{
			GridEXFormatStyle item = new GridEXFormatStyle();
			item.Collection = ((GridEXFormatStyleCollection)(selectedCollection));
			item.Key = this.GetUniqueName( typeof( GridEXFormatStyle ), "FormatStyle", 1 );
			this.Add(item);
		}

		/// <summary>
		/// The new drop-down is added to the live collection before the dialog opens and taken out
		/// again on cancel. On OK it joins the working copy and the list is committed at once.
		/// </summary>
		private void NewDropDown()
		{
			GridEXDropDown item = new GridEXDropDown();
			item.Key = this.GetUniqueName( typeof( GridEXDropDown ), "NormalDropDown", 1 );
			
			IList list = ( (IList)selectedCollection );
			list.Add( item );
			
			GridEXDropDownDesigner designer = new GridEXDropDownDesigner();
			GridEX grid = ((GridEXDropDownCollection)(selectedCollection)).GridEX;
			designer.grid = grid;
			if(designer.Form( item, grid.Container ) == DialogResult.OK)
			{
				this.Add(item);
				// If the dialog returned an object in dropDown whose edit type is not already
				// multi-column, it is switched to MultiColumnCombo, compared and grouped by text,
				// and bound to the new drop-down.
				if( designer.dropDown != null &&
					designer.dropDown.EditType != EditType.MultiColumnCombo &&
					designer.dropDown.EditType != EditType.MultiColumnDropDown )
				{
					designer.dropDown.EditType = EditType.MultiColumnCombo;
					designer.dropDown.CompareTarget = ColumnCompareTarget.Text;
					designer.dropDown.DefaultGroupInterval = GroupInterval.Text;
					designer.dropDown.DropDown = item;
				}
				CommitDropDowns();
				OnRefreshTree(EventArgs.Empty);
				OnSelectedObjectChanged(EventArgs.Empty);
			}
			else
			{
				list.Remove( item );
			}
		}

		/// <summary>
		/// Sort keys and groups get no key; they are linked to the live collection and added to the
		/// working copy.
		/// </summary>
		private void NewSortKey()
		{
			GridEXSortKey item = new GridEXSortKey();
			item.SetCollection(((GridEXSortKeyCollection)(selectedCollection)));
			this.Add(item);
		}

		private void NewGroup()
		{
			GridEXGroup item = new GridEXGroup();
			item.SetCollection(((GridEXGroupCollection)(selectedCollection)));
			this.Add(item);
		}

		/// <summary>
		/// The new table is committed to the live collection at once and the tree refreshed.
		/// </summary>
		private void NewChildTable()
		{
			GridEXTable item = new GridEXTable();
			item.Key = this.GetUniqueName( typeof( GridEXTable ), "Table", 1 );
			this.Add(item);
			CommitChildTables();
			OnRefreshTree(EventArgs.Empty);
		}

		#region Initialize Component

		/// <summary>
		/// Builds the toolbar, list box, splitter and property grid. The Tag strings set here are
		/// the ones OnToolBarButtonClick switches on. Controls are added fill-first so the docked
		/// toolbar and list take their space before the property grid fills the rest.
		/// </summary>
		private void InitializeComponent()
		{
            components							= new System.ComponentModel.Container();
            System.Resources.ResourceManager	resources	= new System.Resources.ResourceManager(typeof(JNSC));
			this.toolBar						= new System.Windows.Forms.ToolBar();
			this.toggleButton					= new System.Windows.Forms.ToolBarButton();
			this.separator1						= new System.Windows.Forms.ToolBarButton();
			this.newButton						= new System.Windows.Forms.ToolBarButton();
			this.removeButton					= new System.Windows.Forms.ToolBarButton();
			this.clearButton					= new System.Windows.Forms.ToolBarButton();
			this.separator2						= new System.Windows.Forms.ToolBarButton();
			this.upButton						= new System.Windows.Forms.ToolBarButton();
			this.downButton						= new System.Windows.Forms.ToolBarButton();
			this.separator3						= new System.Windows.Forms.ToolBarButton();
			this.editValueListButton			= new System.Windows.Forms.ToolBarButton();
			this.rebuildButton					= new System.Windows.Forms.ToolBarButton();
			this.imageList						= new System.Windows.Forms.ImageList(components);
			this.listBox						= new System.Windows.Forms.ListBox();
			this.splitter						= new System.Windows.Forms.Splitter();
			this.propertyGrid					= new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();

			// 
			// toolBar
			// 
			this.toolBar.Appearance		= System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																				   this.toggleButton,
																				   this.separator1,
																				   this.newButton,
																				   this.removeButton,
																				   this.clearButton,
																				   this.separator2,
																				   this.upButton,
																				   this.downButton,
																				   this.separator3,
																				   this.editValueListButton,
																				   this.rebuildButton
																			   });
			this.toolBar.Divider			= false;
			this.toolBar.DropDownArrows	= true;
			this.toolBar.ImageList		= this.imageList;
			this.toolBar.Name			= "toolBar";
			this.toolBar.ShowToolTips	= true;
			this.toolBar.Size			= new System.Drawing.Size(496, 67);
			this.toolBar.TabIndex		= 3;
			this.toolBar.TextAlign		= System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick		+= new System.Windows.Forms.ToolBarButtonClickEventHandler(this.OnToolBarButtonClick);
			// 
			// toggleButton
			// 
			this.toggleButton.ImageIndex	= 7;
			this.toggleButton.Pushed		= true;
			this.toggleButton.Style		= System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.toggleButton.Tag			= "Toggle";
			// 
			// separator1
			// 
			this.separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// newButton
			// 
			this.newButton.ImageIndex	= 0;
			this.newButton.Tag			= "New";
			this.newButton.Text		= "New";
			// 
			// removeButton
			// 
			this.removeButton.ImageIndex	= 1;
			this.removeButton.Tag			= "Remove";
			this.removeButton.Text		= "Remove";
			// 
			// clearButton
			// 
			this.clearButton.ImageIndex	= 2;
			this.clearButton.Tag			= "Clear";
			this.clearButton.Text		= "Clear";
			// 
			// separator2
			// 
			this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// upButton
			// 
			this.upButton.ImageIndex	= 3;
			this.upButton.Tag			= "Up";
			// 
			// downButton
			// 
			this.downButton.ImageIndex	= 4;
			this.downButton.Tag			= "Down";
			// 
			// separator3
			// 
			this.separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// editValueListButton
			// 
			this.editValueListButton.Enabled		= false;
			this.editValueListButton.ImageIndex	= 5;
			this.editValueListButton.Tag			= "EditValueList";
			this.editValueListButton.Text		= "Edit ValueList...";
			// 
			// rebuildButton
			// 
			this.rebuildButton.ImageIndex	= 6;
			this.rebuildButton.Tag			= "Rebuild";
			this.rebuildButton.Text		= "Rebuild From Columns...";
			// 
			// imageList
			// 
			this.imageList.ColorDepth		= System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList.ImageSize		= new System.Drawing.Size(16, 16);
			this.imageList.ImageStream		= ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// listBox
			// 
			this.listBox.Dock		= System.Windows.Forms.DockStyle.Left;
			this.listBox.DrawMode	= System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBox.IntegralHeight = false;
			this.listBox.Location	= new System.Drawing.Point(0, 67);
			this.listBox.Name		= "list";
			this.listBox.Size		= new System.Drawing.Size(168, 341);
			this.listBox.TabIndex	= 4;
			this.listBox.Resize		+= new System.EventHandler(this.OnCheckedListBoxResize);
			this.listBox.DrawItem	+= new System.Windows.Forms.DrawItemEventHandler(this.OnListBoxDrawItem);
			this.listBox.SelectedIndexChanged	+= new System.EventHandler(this.OnListBoxSelectedIndexChanged);
			// 
			// splitter
			// 
			this.splitter.Location	= new System.Drawing.Point(168, 67);
			this.splitter.Name		= "splitter";
			this.splitter.Size		= new System.Drawing.Size(8, 341);
			this.splitter.TabIndex	= 6;
			this.splitter.TabStop		= false;
			// 
			// propertyGrid
			// 
			this.propertyGrid.CommandsVisibleIfAvailable	= true;
			this.propertyGrid.Dock						= System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LargeButtons				= false;
			this.propertyGrid.LineColor					= System.Drawing.SystemColors.Control;
			this.propertyGrid.Location					= new System.Drawing.Point(176, 67);
			this.propertyGrid.Name						= "designerPropertyProvider";
			this.propertyGrid.Size						= new System.Drawing.Size(320, 341);
			this.propertyGrid.TabIndex					= 7;
			this.propertyGrid.Text						= "designerPropertyProvider";
			this.propertyGrid.ToolbarVisible				= false;
			this.propertyGrid.ViewBackColor				= System.Drawing.SystemColors.Window;
			this.propertyGrid.ViewForeColor				= System.Drawing.SystemColors.WindowText;
			this.propertyGrid.PropertyValueChanged		+= new System.Windows.Forms.PropertyValueChangedEventHandler(this.OnPropertyGridPropertyValueChanged);
			// 
			// ListDesignerCApplication
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.propertyGrid,
																		  this.splitter,
																		  this.listBox,
																		  this.toolBar
																	  });
			this.Name = "ListDesignerCApplication";
			this.Size = new System.Drawing.Size(496, 408);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// A Key edit changes the list text, so the list is rebuilt and the row reselected, since
		/// FillItem clears the selection. A ValueList edit re-runs the button state check for value
		/// list editing.
		/// </summary>
		private void OnPropertyGridPropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{

			if (e.ChangedItem.Label == "Key")
			{
				int index = listBox.SelectedIndex;
				FillItem();
				listBox.SelectedIndex = index;
			}
			else if (e.ChangedItem.Label == "ValueList")
			{
				OnSelectedObjectChanged(EventArgs.Empty);
			}
			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Dispatches on the button's Tag string; DataChanged is raised after every click, even for
		/// buttons without a Tag.
		/// </summary>
		private void OnToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if (e.Button.Tag != null)
			{
				const string editValueListTag = "EditValueList";
				const string newTag = "New";
				const string removeTag = "Remove";
				const string removeAllTag = "Clear";
				const string upTag = "Up";
				const string downTag = "Down";
				const string toggleTag = "Toggle";
				const string rebuilTag = "Rebuild";

				switch ((string)e.Button.Tag)
				{
					case toggleTag:

						// The button's pushed state is applied to the grid and saved as the user's
						// setting.
						if (e.Button.Pushed)
						{
							this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
							this.IsCategorizedProperties = true;
						}
						else
						{
							this.propertyGrid.PropertySort = PropertySort.Alphabetical;
							this.IsCategorizedProperties = false;
						}

						break;
					case newTag:
						New();
						break;
					case removeTag:
						Remove();
						break;
					case removeAllTag:
						RemoveAll();
						break;
					case upTag:
						MoveUp();
						break;
					case downTag:
						MoveDown();
						break;
					case editValueListTag:
						EditValueList();
						break;
					case rebuilTag:
						Rebuild();
						break;
				}
			}
			OnDataChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Commits the current column sets first so the builder starts from them. On Cancel the
		/// editor is detached from the collection (empty list, kind None) and the tree refreshed;
		/// otherwise the working copy is reloaded from the collection.
		/// </summary>
		private void Rebuild()
		{
            GridEXTable table = ((GridEXColumnSetCollection)(selectedCollection)).Box;
			if (table != null)
			{
				this.CommitColumnSets();
				GridEXColumnSetBuilder builder = new GridEXColumnSetBuilder();
				if (builder.Builder(table.GridEX, table) == DialogResult.Cancel)
				{
					selectedCollection = null;
                    UpdateCollectionProperties();
					OnRefreshTree(EventArgs.Empty);
				}
				else
					UpdateCollectionProperties();
			}
		}

		/// <summary>
		/// Owner-draw for each row: background, optional image, text, then the focus rectangle.
		/// </summary>
		private void OnListBoxDrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index > -1)
			{
				int x = e.Bounds.X + 2;
				if (this.itemImage != null)
				{
					// The image is centred vertically. Example: bounds height 18 and image height
					// 16 place it 1 pixel below the row top.
					e.Graphics.DrawImageUnscaled(
						this.itemImage,
						x,
						e.Bounds.Top + (e.Bounds.Height - this.itemImage.Height) / 2);
					x += this.itemImage.Width + 2;
				}
				StringFormat format = new StringFormat();
				format.FormatFlags = StringFormatFlags.NoWrap;
				format.LineAlignment = StringAlignment.Center;
				// The text fills the rest of the row to the right of the image, on one line and
				// centred vertically.
				System.Drawing.Rectangle rect = new Rectangle( x , e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height );
				Brush brush = new SolidBrush(e.ForeColor);
				string str = ((GridEXValueListItem)(listBox.Items[e.Index])).Text;
				string str2 = str;
				// Text not already localized is replaced by its resource string before drawing.
				if (!GridEXResourceService.IsLocalized(str2))
				{
					str2 = GridEXResourceService.GetResourceString(str);
				}
				e.Graphics.DrawString(str2, this.listBox.Font, brush, rect, format);
				brush.Dispose();
				format.Dispose();
			}
			if (((e.State & DrawItemState.Focus) != DrawItemState.None))
				e.DrawFocusRectangle();
		}

		/// <summary>
		/// Puts the selected item, or nothing, into the property grid and then raises
		/// SelectedObjectChanged.
		/// </summary>
		private void OnListBoxSelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.listBox.SelectedIndex == -1)
			{
				this.propertyGrid.SelectedObject = null;
			}
			else
			{
				this.propertyGrid.SelectedObject = ((GridEXValueListItem)(listBox.SelectedItem)).Value;
			}
			this.OnSelectedObjectChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Repaints the owner-drawn rows after a size change.
		/// </summary>
		private void OnCheckedListBoxResize(object sender, EventArgs e)
		{
			this.listBox.Refresh();
		}

		/// <summary>
		/// None means no collection is selected; the other values match the collection types tested
		/// in UpdateCollectionProperties.
		/// </summary>
		private enum CollectionType
		{
			None = 0,
			Columns,
			ColumnSets,
			FormatConditions,
			FormatStyles,
			Groups,
			SortKeys,
			ChildTables,
			DropDowns,
			GroupHeaderTotals,
			StoredFilters
		}
	}
}
