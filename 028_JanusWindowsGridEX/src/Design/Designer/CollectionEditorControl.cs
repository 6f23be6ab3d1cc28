/*
 * A design-time editor panel for one grid collection: a list box of its items, a property grid
 * showing the selected item, and a toolbar for adding, removing, clearing, reordering and opening
 * extra editors. Assigning Data copies the collection into a private working list. Every add, move
 * and clear changes that list, and the list box is rebuilt from it each time. The live collection
 * is rewritten from the working list by the save method chosen in Validate. Child tables and
 * drop-downs are also saved right after an add or a clear, and column sets are saved before their
 * dialog opens. Most saves clear the target and re-add the items between BeginInit and EndInit on
 * the owning grid.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design.Designer {
    [ToolboxItem(false)]
    internal partial class CollectionEditorControl : UserControl, Janusi {

        #region Static

        /// <summary>
        /// The kind is set in LoadCollection from the runtime type of the collection. It then picks
        /// which extra toolbar button is visible, which Add method AddItem runs and which save
        /// method Validate runs. With None, AddItem does nothing and Validate returns true.
        /// </summary>
        private enum CollectionKind {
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
            StoredFilters
        }
        /// <summary>
        /// Both keys are used only for their identity, as lookup keys into the control's Events
        /// handler list for the StateChanged and DesignerButtonClick interface events.
        /// </summary>
        private static object stateChangedKey = new object();
        private static object designerButtonClickKey = new object();

        #endregion

        private IContainer components = null;
        /// <summary>
        /// The live collection being edited. It is left unchanged by list edits until one of the
        /// Save methods writes the working list back into it.
        /// </summary>
        private ICollection collection = null;
        private CollectionKind collectionKind = CollectionKind.None;
        private ToolBar toolBar;
        private ToolBarButton addButton;
        private ToolBarButton removeButton;
        private ToolBarButton clearButton;
        private ToolBarButton otherButton;
        private ToolBarButton moveUpButton;
        private ToolBarButton moveDownButton;
        private ToolBarButton separatorButton;
        private ImageList imageList;
        private ListBox itemsListBox;
        private Splitter splitter;
        private PropertyGrid propertyGrid;
        private ToolBarButton valueListButton;
        private ToolBarButton columnSetsButton;
        /// <summary>
        /// The working copy of the collection's items, in display order. After each FillList, list
        /// box index i shows items[i], so list indexes can be used directly on this list.
        /// </summary>
        private ArrayList items;
        /// <summary>
        /// Stored only to size list rows. The setter of the Image interface property uses its
        /// height.
        /// </summary>
        private Image image = null;
        /// <summary>
        /// A bit mask that CanExecute ANDs with the requested option. An option that shares no bit
        /// with it is always refused.
        /// </summary>
        private Janusb allowedOptions;

        public event EventHandler DataChanged;

        /// <summary>
        /// Raised after every toolbar click and every property grid change, whether or not anything
        /// actually changed.
        /// </summary>
        protected virtual void OnDataChanged(EventArgs e) {
            if (DataChanged != null) {
                DataChanged(this, e);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Janus.Windows.GridEX.Design.Designer.Janusi Members

        /// <summary>
        /// Forwards to the public DataChanged event, so handlers added through the interface or
        /// through the class share one invocation list.
        /// </summary>
        event EventHandler Janusi.DataChanged {
            add {
                DataChanged += value;
            }
            remove {
                DataChanged -= value;
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        object Janusi.Data {
            get {
                return collection;
            }
            set {
                // Null is accepted and clears the editor. Any other value that is not an
                // ICollection throws ArgumentException before any state changes.
                if (value != null && !(value is ICollection))
                    throw new ArgumentException();
                // Assigning the same reference again does nothing. This avoids reloading, so
                // unsaved edits in the working list are kept.
                if (collection != value) {
                    collection = (ICollection)value;
                    LoadCollection();
                }
            }
        }

        private void LoadCollection() {
            // The type tests run in order and the first match sets the kind. A null collection
            // gives None.
            if (collection == null)
                collectionKind = CollectionKind.None;
            else if (collection is GridEXColumnCollection)
                collectionKind = CollectionKind.Columns;
            else if (collection is GridEXColumnSetCollection)
                collectionKind = CollectionKind.ColumnSets;
            else if (collection is GridEXChildTableCollection)
                collectionKind = CollectionKind.ChildTables;
            else if (collection is GridEXFormatConditionCollection)
                collectionKind = CollectionKind.FormatConditions;
            else if (collection is GridEXFormatStyleCollection)
                collectionKind = CollectionKind.FormatStyles;
            else if (collection is GridEXSortKeyCollection)
                collectionKind = CollectionKind.SortKeys;
            else if (collection is GridEXGroupCollection)
                collectionKind = CollectionKind.Groups;
            else if (collection is GridEXDropDownCollection)
                collectionKind = CollectionKind.DropDowns;
            else if (collection is GridEXGroupHeaderTotalCollection)
                collectionKind = CollectionKind.GroupHeaderTotals;
            else if (collection is GridEXStoredFilterCollection)
                collectionKind = CollectionKind.StoredFilters;

            // The value-list button only applies to columns and the column-sets button only to
            // column sets, so each is hidden for every other kind.
            valueListButton.Visible = collectionKind == CollectionKind.Columns;
            columnSetsButton.Visible = collectionKind == CollectionKind.ColumnSets;

            if (collection != null) {
                // The items are copied so that list edits stay off the live collection until a
                // save. The capacity is preset to the collection's count.
                items = new ArrayList(collection.Count);
                foreach (object item in collection)
                    items.Add(item);
            } else {
                items = new ArrayList();
            }
            FillList();
            // The first item is selected whenever the list is not empty, so the property grid is
            // not left blank after a load.
            if (itemsListBox.Items.Count > 0)
                itemsListBox.SelectedIndex = 0;
            UpdateButtons();
        }

        /// <summary>
        /// Llena el control de lista con la lista de objetos
        /// </summary>
        private void FillList() {
            // The whole list is rebuilt on each call. Each item is wrapped in a
            // GridEXValueListItem whose Value is read back by the selection handler and
            // EditValueList. Clearing drops the selection, so callers reselect afterwards.
            itemsListBox.Items.Clear();
            for (int i = 0; i < items.Count; i++) {
                itemsListBox.Items.Add(new GridEXValueListItem(items[i], GetItemText(i, items[i])));
            }
        }

        /// <summary>
        /// Obtiene el texto que representa a un objeto
        /// </summary>
        private string GetItemText(int index, object item) {
            // The Key property is looked up by name, ignoring case. For index 2 with key "Column3"
            // the text is "[2] - 'Column3'". An item with no Key property or an empty key shows
            // its type name, for example "[0] - {GridEXSortKey}".
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find("Key", true);
            string str = "";
            if (property != null) {
                str = (string)property.GetValue(item);
            }
            if (str.Length > 0) {
                return "[" + index + "] - '" + str + "'";
            }
            return "[" + index + "] - {" + item.GetType().Name + "}";
        }

        /// <summary>
        /// Writes the working list back into the live collection through the save for the current
        /// kind. It returns false only when that save's validation rejects an item. In that case
        /// the collection is not cleared and that item is selected.
        /// </summary>
        bool Janusi.Validate() {
            switch (collectionKind) {
                case CollectionKind.ChildTables:
                    return SaveChildTables();
                case CollectionKind.Columns:
                    return SaveColumns();
                case CollectionKind.ColumnSets:
                    return SaveColumnSets();
                case CollectionKind.DropDowns:
                    return SaveDropDowns();
                case CollectionKind.FormatConditions:
                    return SaveFormatConditions();
                case CollectionKind.SortKeys:
                    return SaveSortKeys();
                case CollectionKind.FormatStyles:
                    return SaveFormatStyles();
                case CollectionKind.Groups:
                    return SaveGroups();
                case CollectionKind.GroupHeaderTotals:
                    return SaveGroupHeaderTotals();
                case CollectionKind.StoredFilters:
                    return SaveStoredFilters();
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Imagen que representa a la colección
        /// </summary>
        Image Janusi.Image {
            get {
                return image;
            }
            // The row height starts at the font height truncated to an int plus 2, and grows to
            // the image height plus 2 if that is larger. For example, a 13.8 font height gives 15,
            // and a 16-pixel image then raises it to 18.
            set {
                image = value;
                int itemHeight = (int)itemsListBox.Font.GetHeight() + 2;
                if (image != null && image.Height + 2 > itemHeight) {
                    itemHeight = image.Height + 2;
                }
                itemsListBox.ItemHeight = itemHeight;
                // Refresh repaints the rows at the new height without rebuilding the list.
                itemsListBox.Refresh();
            }
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXChildTableCollection" />
        /// </summary>
        private bool SaveChildTables() {
            // There is no validation step for child tables. The collection is cleared and each
            // working item is cast to GridEXTable and re-added between BeginInit and EndInit. It
            // is also called directly by AddChildTable and ClearItems.
            GridEXChildTableCollection gridEXChildTableCollection = (GridEXChildTableCollection)collection;
            gridEXChildTableCollection.GridEX.BeginInit();
            gridEXChildTableCollection.Clear();
            foreach (object item in items)
                gridEXChildTableCollection.Add((GridEXTable)item);
            gridEXChildTableCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// The scan stops at the first item whose check fails. That item is selected in the list so
        /// the property grid shows it, a message box is shown and false is returned. Earlier items
        /// have already passed, and later items are not checked.
        /// </summary>
        private bool ValidateFormatConditions() {
            for (int i = 0; i < items.Count; i++) {
                GridEXFormatCondition item = (GridEXFormatCondition)items[i];
                if (item.a(((GridEXFormatConditionCollection)collection).rf) == false) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more conditions are not valid.\n\rColumn property must be set in the condition to be valid.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Guarda los datos en la coleccion cuando son del tipo <see cref="GridEXFormatConditionCollection" />
        /// </summary>
        private bool SaveFormatConditions() {
            // Validation runs before Clear, so a rejected list leaves the live collection as it
            // was.
            if (!ValidateFormatConditions())
                return false;
            GridEXFormatConditionCollection gridEXFormatConditionCollection = (GridEXFormatConditionCollection)collection;
            gridEXFormatConditionCollection.GridEX.BeginInit();
            gridEXFormatConditionCollection.Clear();
            // The working list is copied into a typed array so AddRange can take it in one call,
            // keeping the displayed order.
            GridEXFormatCondition[] array = new GridEXFormatCondition[items.Count];
            items.CopyTo(array);
            GridEXFormatCondition[] array2 = array;
            foreach (GridEXFormatCondition item in array2) {
                // AddFormatCondition sets each new item's FormatConditions to this collection. It
                // is reset to null here on every item before AddRange re-adds them.
                item.FormatConditions = null;
            }
            gridEXFormatConditionCollection.AddRange(array);
            gridEXFormatConditionCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Same pattern as ValidateFormatConditions. Each sort key is checked against the table
        /// read from the collection's vt member, and the first failure is selected and reported.
        /// </summary>
        private bool ValidateSortKeys() {
            GridEXTable mb = ((GridEXSortKeyCollection)collection).vt;
            for (int i = 0; i < items.Count; i++) {
                GridEXSortKey item = (GridEXSortKey)items[i];
                if (!item.a(mb)) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more SortKeys are not valid.\n\rColumn property must be set in the object to be valid.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXSortKeyCollection" />
        /// </summary>
        private bool SaveSortKeys() {
            // Validation runs before Clear, so rejected sort keys leave the collection untouched.
            // After that, each item's SortKeys is nulled and the array is re-added in list order.
            if (!ValidateSortKeys())
                return false;
            GridEXSortKeyCollection gridEXSortKeyCollection = (GridEXSortKeyCollection)collection;
            gridEXSortKeyCollection.GridEX.BeginInit();
            gridEXSortKeyCollection.Clear();
            GridEXSortKey[] array = new GridEXSortKey[items.Count];
            items.CopyTo(array);
            GridEXSortKey[] array2 = array;
            foreach (GridEXSortKey item in array2) {
                item.SortKeys = null;
            }
            gridEXSortKeyCollection.AddRange(array);
            gridEXSortKeyCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Same pattern for groups. The table comes from the collection's sy member, and the first
        /// failing group is selected and reported.
        /// </summary>
        private bool ValidateGroups() {
            GridEXTable mb = ((GridEXGroupCollection)collection).sy;
            for (int i = 0; i < items.Count; i++) {
                GridEXGroup item = (GridEXGroup)items[i];
                if (!item.a(mb)) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more Groups are not valid.\n\rColumn property must be set in the object to be valid.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Each total goes through two checks in order: first the a check against the collection's
        /// Table, then a table match. For the second, a total whose Column is set must have that
        /// column's Table equal to the collection's Table. A total with no Column passes the second
        /// check.
        /// </summary>
        private bool ValidateGroupHeaderTotals() {
            GridEXTable mb = ((GridEXGroupHeaderTotalCollection)collection).Table;
            for (int i = 0; i < items.Count; i++) {
                GridEXGroupHeaderTotal item = (GridEXGroupHeaderTotal)items[i];
                if (!item.a(mb)) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more group totals are not valid.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (item.Column != null && mb != item.Column.Table) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more group totals are not valid.\n\rThe column asigned to a group header total must belong to the same table.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXGroupCollection" />
        /// </summary>
        private bool SaveGroups() {
            // Validation runs before Clear. Each group's Groups is nulled before the groups are
            // re-added in list order.
            if (!ValidateGroups())
                return false;
            GridEXGroupCollection gridEXGroupCollection = (GridEXGroupCollection)collection;
            gridEXGroupCollection.GridEX.BeginInit();
            gridEXGroupCollection.Clear();
            GridEXGroup[] array = new GridEXGroup[items.Count];
            items.CopyTo(array);
            GridEXGroup[] array2 = array;
            foreach (GridEXGroup item in array2) {
                item.Groups = null;
            }
            gridEXGroupCollection.AddRange(array);
            gridEXGroupCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// This collection is reached through its Table rather than a GridEX property, so BeginInit
        /// and EndInit are called on Table.GridEX. Each total's Owner is nulled before AddRange.
        /// </summary>
        private bool SaveGroupHeaderTotals() {
            if (!ValidateGroupHeaderTotals())
                return false;
            GridEXGroupHeaderTotalCollection gridEXGroupHeaderTotalCollection = (GridEXGroupHeaderTotalCollection)collection;
            gridEXGroupHeaderTotalCollection.Table.GridEX.BeginInit();
            gridEXGroupHeaderTotalCollection.Clear();
            GridEXGroupHeaderTotal[] array = new GridEXGroupHeaderTotal[items.Count];
            items.CopyTo(array);
            GridEXGroupHeaderTotal[] array2 = array;
            foreach (GridEXGroupHeaderTotal item in array2) {
                item.Owner = null;
            }
            gridEXGroupHeaderTotalCollection.AddRange(array);
            gridEXGroupHeaderTotalCollection.Table.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// A stored filter with no FilterCondition passes. Only filters that have a condition are
        /// checked against the collection's Table.
        /// </summary>
        private bool ValidateStoredFilters() {
            GridEXTable mb = ((GridEXStoredFilterCollection)collection).Table;
            for (int i = 0; i < items.Count; i++) {
                GridEXStoredFilter item = (GridEXStoredFilter)items[i];
                if (item.FilterCondition != null && !item.FilterCondition.a(mb)) {
                    itemsListBox.SelectedIndex = i;
                    MessageBox.Show("One or more FilterCondition assigned to the stored filters are not valid.", "Janus GridEX Designer", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            return true;
        }

        private bool SaveStoredFilters() {
            if (!ValidateStoredFilters())
                return false;
            GridEXStoredFilterCollection gridEXStoredFilterCollection = (GridEXStoredFilterCollection)collection;
            // The table's current filter condition is remembered before Clear, but only if it is
            // one of the stored filters.
            GridEXStoredFilter gridEXStoredFilter = (gridEXStoredFilterCollection.Table.FilterCondition is GridEXStoredFilter) ? ((GridEXStoredFilter)gridEXStoredFilterCollection.Table.FilterCondition) : null;
            gridEXStoredFilterCollection.Table.GridEX.BeginInit();
            gridEXStoredFilterCollection.Clear();
            GridEXStoredFilter[] array = new GridEXStoredFilter[items.Count];
            items.CopyTo(array);
            GridEXStoredFilter[] array2 = array;
            foreach (GridEXStoredFilter item in array2) {
                item.StoredFilters = null;
            }
            gridEXStoredFilterCollection.AddRange(array);
            // The remembered filter is put back as the table's condition only if the table's
            // condition is null at this point and that filter belongs to this collection again
            // after AddRange.
            if (gridEXStoredFilter != null && gridEXStoredFilterCollection.Table.FilterCondition == null && gridEXStoredFilter.StoredFilters == gridEXStoredFilterCollection)
                gridEXStoredFilterCollection.Table.FilterCondition = gridEXStoredFilter;
            gridEXStoredFilterCollection.Table.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXDropDownCollection" />
        /// </summary>
        private bool SaveDropDowns() {
            // There is no validation step and no back-reference reset for drop-downs. The list is
            // cleared and re-added as a typed array. It is also called directly by AddDropDown and
            // ClearItems.
            GridEXDropDownCollection gridEXDropDownCollection = (GridEXDropDownCollection)collection;
            gridEXDropDownCollection.GridEX.BeginInit();
            gridEXDropDownCollection.Clear();
            GridEXDropDown[] array = new GridEXDropDown[items.Count];
            items.CopyTo(array);
            gridEXDropDownCollection.AddRange(array);
            gridEXDropDownCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXColumnCollection" />
        /// </summary>
        private bool SaveColumns() {
            // There is no validation step for columns. Each column's Columns reference, which
            // AddColumn set to this collection, is nulled before the array is re-added in list
            // order.
            GridEXColumnCollection gridEXColumnCollection = (GridEXColumnCollection)collection;
            gridEXColumnCollection.GridEX.BeginInit();
            gridEXColumnCollection.Clear();
            GridEXColumn[] array = new GridEXColumn[items.Count];
            items.CopyTo(array);
            GridEXColumn[] array2 = array;
            foreach (GridEXColumn item in array2) {
                item.Columns = null;
            }
            gridEXColumnCollection.AddRange(array);
            gridEXColumnCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXFormatStyleCollection" />
        /// </summary>
        private bool SaveFormatStyles() {
            // There is no validation step. Each style's rg member, which AddFormatStyle set to
            // this collection, is nulled before the array is re-added.
            GridEXFormatStyleCollection gridEXFormatStyleCollection = (GridEXFormatStyleCollection)collection;
            gridEXFormatStyleCollection.GridEX.BeginInit();
            gridEXFormatStyleCollection.Clear();
            GridEXFormatStyle[] array = new GridEXFormatStyle[items.Count];
            items.CopyTo(array);
            GridEXFormatStyle[] array2 = array;
            foreach (GridEXFormatStyle item in array2) {
                item.rg = null;
            }
            gridEXFormatStyleCollection.AddRange(array);
            gridEXFormatStyleCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// Guarda los datos en la colección cuando son del tipo <see cref="GridEXColumnSetCollection" />
        /// </summary>
        private bool SaveColumnSets() {
            // Unlike the other saves, this one does not clear and re-add. The whole working list
            // is passed to the collection's a method between BeginInit and EndInit.
            GridEXColumnSetCollection gridEXColumnSetCollection = (GridEXColumnSetCollection)collection;
            gridEXColumnSetCollection.GridEX.BeginInit();
            gridEXColumnSetCollection.a(items);
            gridEXColumnSetCollection.GridEX.EndInit();
            return true;
        }

        /// <summary>
        /// An option first has to share a bit with allowedOptions. After that, some options also
        /// depend on the list state. Option f is refused when the last row is selected; with an
        /// empty list, SelectedIndex -1 equals Count - 1 = -1, so it is refused too. Option c needs
        /// a selection. Option e needs a selection past row 0. Option d needs at least one working
        /// item. Any other option keeps the mask result.
        /// </summary>
        bool Janusi.CanExecute(Janusb option) {
            bool flag = (option & allowedOptions) != 0;
            if (flag) {
                Janusb janusb = option;
                switch (janusb) {
                    case Janusb.f:
                        if (itemsListBox.SelectedIndex == itemsListBox.Items.Count - 1)
                            flag = false;
                        break;
                    case Janusb.c:
                        if (itemsListBox.SelectedIndex == -1)
                            flag = false;
                        break;
                    case Janusb.e:
                        if (itemsListBox.SelectedIndex < 1)
                            flag = false;
                        break;
                    case Janusb.d:
                        if (items.Count == 0)
                            flag = false;
                        break;
                    default:
                        break;
                }
            }
            return flag;
        }

        private void UpdateButtons() {
            // With nothing in the property grid, all selection-dependent buttons are disabled. The
            // add and other buttons are not touched here.
            if (propertyGrid.SelectedObject == null) {
                clearButton.Enabled = false;
                moveDownButton.Enabled = false;
                moveUpButton.Enabled = false;
                removeButton.Enabled = false;
                valueListButton.Enabled = false;
                return;
            }
            // Clear needs at least one item. Move down is disabled on the last row, move up on row
            // 0, and remove when nothing is selected.
            clearButton.Enabled = items.Count > 0;
            moveDownButton.Enabled = itemsListBox.SelectedIndex < itemsListBox.Items.Count - 1;
            moveUpButton.Enabled = itemsListBox.SelectedIndex > 0;
            removeButton.Enabled = itemsListBox.SelectedIndex != -1;
            // The value-list button is enabled only when the selected object is a column whose
            // HasValueList is true.
            if (propertyGrid.SelectedObject is GridEXColumn && ((GridEXColumn)propertyGrid.SelectedObject).HasValueList)
                valueListButton.Enabled = true;
            else
                valueListButton.Enabled = false;
        }

        /// <summary>
        /// Dispatches to the kind's add method. With None nothing is added, but the toolbar handler
        /// still raises DataChanged.
        /// </summary>
        private void AddItem() {
            switch (collectionKind) {
                case CollectionKind.GroupHeaderTotals:
                    AddGroupHeaderTotal();
                    break;
                case CollectionKind.Columns:
                    AddColumn();
                    break;
                case CollectionKind.ColumnSets:
                    AddColumnSet();
                    break;
                case CollectionKind.ChildTables:
                    AddChildTable();
                    break;
                case CollectionKind.DropDowns:
                    AddDropDown();
                    break;
                case CollectionKind.FormatConditions:
                    AddFormatCondition();
                    break;
                case CollectionKind.FormatStyles:
                    AddFormatStyle();
                    break;
                case CollectionKind.Groups:
                    AddGroup();
                    break;
                case CollectionKind.SortKeys:
                    AddSortKey();
                    break;
                case CollectionKind.StoredFilters:
                    AddStoredFilter();
                    break;
                default:
                    break;
            }
        }

        private void EditValueList() {
            // The selected row's wrapper is read as a column. This relies on a selection, which
            // the value-list button only allows when a column with a value list is selected.
            GridEXColumn col = (GridEXColumn)((GridEXValueListItem)itemsListBox.SelectedItem).Value;
            ValueListDesigner valueListDesigner = new ValueListDesigner();
            valueListDesigner.a(col.ValueList, col.PropertyDescriptor, col.GridEX.br());
            // The dialog is modal and is disposed as soon as it closes. Its changes go to the
            // column's ValueList, not to the working list.
            valueListDesigner.ShowDialog();
            valueListDesigner.Dispose();
        }

        /// <summary>
        /// Only the working list is emptied here, so most kinds keep their old items until Validate
        /// saves.
        /// </summary>
        private void ClearItems() {
            items.Clear();
            FillList();
            propertyGrid.SelectedObject = null;
            // The property grid was set to null just before this, so UpdateButtons disables the
            // selection buttons before StateChanged handlers run.
            OnStateChanged(EventArgs.Empty);
            // Child tables and drop-downs are written to the live collection at once and raise
            // DesignerButtonClick. This matches the immediate save done when one of them is added.
            if (collectionKind == CollectionKind.ChildTables) {
                SaveChildTables();
                OnDesignerButtonClick(EventArgs.Empty);
            } else if (collectionKind == CollectionKind.DropDowns) {
                SaveDropDowns();
                OnDesignerButtonClick(EventArgs.Empty);
            }
        }

        private void MoveSelectedUp() {
            // With no selection the index is -1, which MoveUp ignores.
            MoveUp(itemsListBox.SelectedIndex);
        }

        private void MoveSelectedDown() {
            MoveDown(itemsListBox.SelectedIndex);
        }

        #endregion

        #region StateChanged event

        /// <summary>
        /// Handlers are stored in the control's Events list under the static key and invoked only
        /// through OnStateChanged.
        /// </summary>
        event EventHandler Janusi.StateChanged {
            add {
                base.Events.AddHandler(stateChangedKey, value);
            }
            remove {
                base.Events.RemoveHandler(stateChangedKey, value);
            }
        }

        #endregion

        #region DesignerButtonClick event

        event EventHandler Janusi.DesignerButtonClick {
            add {
                base.Events.AddHandler(designerButtonClickKey, value);
            }
            remove {
                base.Events.RemoveHandler(designerButtonClickKey, value);
            }
        }

        /// <summary>
        /// The handler is looked up at raise time, so it is skipped when nobody has subscribed. It
        /// is raised after an immediate save of child tables or drop-downs, and when the
        /// column-sets dialog is cancelled.
        /// </summary>
        private void OnDesignerButtonClick(EventArgs e) {
            EventHandler eventHandler = (EventHandler)base.Events[designerButtonClickKey];
            if (eventHandler != null) {
                eventHandler(this, e);
            }
        }

        #endregion

        private void OnStateChanged(EventArgs e) {
            // The buttons are refreshed before handlers run, so any handler that reads button or
            // selection state sees current values.
            UpdateButtons();
            EventHandler eventHandler = (EventHandler)base.Events[stateChangedKey];
            if (eventHandler != null) {
                eventHandler(this, e);
            }
        }

        #region Item management

        /// <summary>
        /// Mueve hacia arriba el objeto en la posición indicada
        /// </summary>
        /// <param name="index">Posición del objeto</param>
        private void MoveUp(int index) {
            // Index 0 and -1 are ignored. For index 2, items[2] and items[1] are swapped, the list
            // is rebuilt and row 1 is selected, so the moved item stays selected.
            if (index > 0) {
                object value = items[index];
                int num = index - 1;
                items[index] = items[num];
                items[num] = value;
                FillList();
                itemsListBox.SelectedIndex = num;
            }
        }

        /// <summary>
        /// Mueve hacia abajo el objeto en la posición indicada
        /// </summary>
        /// <param name="index">Posición del objeto</param>
        private void MoveDown(int index) {
            // The last index is ignored. With 3 items and index 1, items[1] and items[2] are
            // swapped, the list is rebuilt and row 2 is selected.
            if (index < items.Count - 1) {
                object value = items[index];
                int num = index + 1;
                items[index] = items[num];
                items[num] = value;
                FillList();
                itemsListBox.SelectedIndex = num;
            }
        }

        /// <summary>
        /// Selecciona el objeto en el control de lista
        /// </summary>
        private void SelectItem(object item) {
            // Matches by reference, not by Equals. If the item is not found, the selection is left
            // as it is; after FillList that means no selection.
            for (int i = 0; i < items.Count; i++)
                if (items[i] == item) {
                    itemsListBox.SelectedIndex = i;
                    return;
                }
        }

        /// <summary>
        /// Agrega un nuevo objeto en la colección
        /// </summary>
        private void AddToList(object item) {
            // New items always go at the end, then the list is rebuilt and the new row selected.
            // That selection updates the property grid and the button states through the selection
            // handler.
            items.Add(item);
            FillList();
            SelectItem(item);
        }

        /// <summary>
        /// Agrega una columna en la colección
        /// </summary>
        private void AddColumn() {
            GridEXColumn gridEXColumn = new GridEXColumn();
            // The back-reference to the collection is set before the key is generated.
            // GetUniqueKey checks only the working list, not the live collection.
            gridEXColumn.Columns = (GridEXColumnCollection)collection;
            gridEXColumn.Key = GetUniqueKey(typeof(GridEXColumn), "Column", 1);
            AddToList(gridEXColumn);
        }

        /// <summary>
        /// Agrega un total en la colección
        /// </summary>
        private void AddGroupHeaderTotal() {
            GridEXGroupHeaderTotal gridEXGroupHeaderTotal = new GridEXGroupHeaderTotal();
            // Owner links the new total to this collection before it is saved.
            // SaveGroupHeaderTotals resets it to null before re-adding.
            gridEXGroupHeaderTotal.Owner = (GridEXGroupHeaderTotalCollection)collection;
            gridEXGroupHeaderTotal.Key = GetUniqueKey(typeof(GridEXGroupHeaderTotal), "GroupHeaderTotal", 1);
            AddToList(gridEXGroupHeaderTotal);
        }

        /// <summary>
        /// Agrega una condición en la colección
        /// </summary>
        private void AddStoredFilter() {
            GridEXStoredFilter gridEXStoredFilter = new GridEXStoredFilter();
            // The key is made unique among the working items, then the back-reference is set, and
            // the filter is appended.
            gridEXStoredFilter.Key = GetUniqueKey(typeof(GridEXStoredFilter), "StoredFilter", 1);
            gridEXStoredFilter.StoredFilters = (GridEXStoredFilterCollection)collection;
            AddToList(gridEXStoredFilter);
        }

        /// <summary>
        /// Tries prefix plus number and compares it with each working item's Key, ignoring case. On
        /// a clash it recurses with number + 1. With keys "Column1" and "COLUMN2" present, this
        /// returns "Column3". If the type has no Key property, it returns an empty string.
        /// </summary>
        private string GetUniqueKey(Type type, string prefix, int number) {
            string text = "";
            PropertyDescriptor property = TypeDescriptor.GetProperties(type).Find("Key", true);
            if (property != null) {
                text = prefix + number.ToString();
                foreach (object item in items) {
                    if (string.Compare((string)property.GetValue(item), text, true) == 0) {
                        return GetUniqueKey(type, prefix, number + 1);
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Agrega una columnset en la colección
        /// </summary>
        private void AddColumnSet() {
            GridEXColumnSet gridEXColumnSet = new GridEXColumnSet();
            // Same pattern as AddColumn. The generated key is ColumnSet1, ColumnSet2 and so on,
            // and is unique only within the working list.
            gridEXColumnSet.ColumnSets = (GridEXColumnSetCollection)collection;
            gridEXColumnSet.Key = GetUniqueKey(typeof(GridEXColumnSet), "ColumnSet", 1);
            AddToList(gridEXColumnSet);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddFormatCondition() {
            GridEXFormatCondition gridEXFormatCondition = new GridEXFormatCondition();
            // Same pattern as AddColumn, with FormatCondition as the key prefix.
            // SaveFormatConditions later nulls the back-reference set here.
            gridEXFormatCondition.FormatConditions = (GridEXFormatConditionCollection)collection;
            gridEXFormatCondition.Key = GetUniqueKey(typeof(GridEXFormatCondition), "FormatCondition", 1);
            AddToList(gridEXFormatCondition);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddFormatStyle() {
            GridEXFormatStyle gridEXFormatStyle = new GridEXFormatStyle();
            // Same pattern, with FormatStyle as the key prefix. The rg member is set here and
            // nulled again in SaveFormatStyles.
            gridEXFormatStyle.rg = (GridEXFormatStyleCollection)collection;
            gridEXFormatStyle.Key = GetUniqueKey(typeof(GridEXFormatStyle), "FormatStyle", 1);
            AddToList(gridEXFormatStyle);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddDropDown() {
            // The drop-down comes from the static d method rather than a constructor, and no
            // back-reference to the collection is set.
            GridEXDropDown gridEXDropDown = GridEXDropDown.d();
            gridEXDropDown.Key = GetUniqueKey(typeof(GridEXDropDown), "DropDown", 1);
            AddToList(gridEXDropDown);
            // Unlike most kinds, a drop-down is written to the live collection right away.
            // DesignerButtonClick and StateChanged are then raised.
            SaveDropDowns();
            OnDesignerButtonClick(EventArgs.Empty);
            OnStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddSortKey() {
            // Sort keys get no generated key, so the list shows them by type name unless they have
            // a non-empty Key.
            GridEXSortKey gridEXSortKey = new GridEXSortKey();
            gridEXSortKey.SortKeys = (GridEXSortKeyCollection)collection;
            AddToList(gridEXSortKey);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddGroup() {
            // Groups, like sort keys, get no generated key. Validation runs only when Validate
            // saves them.
            GridEXGroup gridEXGroup = new GridEXGroup();
            gridEXGroup.Groups = (GridEXGroupCollection)collection;
            AddToList(gridEXGroup);
        }

        /// <summary>
        /// Agrega un elemento en la colección
        /// </summary>
        private void AddChildTable() {
            // The child table gets a unique Table key but no back-reference. It is saved into the
            // live collection at once and DesignerButtonClick is raised.
            GridEXTable gridEXTable = new GridEXTable();
            gridEXTable.Key = GetUniqueKey(typeof(GridEXTable), "Table", 1);
            AddToList(gridEXTable);
            SaveChildTables();
            OnDesignerButtonClick(EventArgs.Empty);
        }

        #endregion

        #region Control events

        /// <summary>
        /// Evento cuando se cambia el ítem seleccionado del control
        /// </summary>
        private void itemsListBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Unwraps the selected row's wrapper into the property grid, or clears the grid when
            // nothing is selected. It then refreshes the buttons and raises StateChanged.
            if (itemsListBox.SelectedIndex == -1)
                propertyGrid.SelectedObject = null;
            else
                propertyGrid.SelectedObject = ((GridEXValueListItem)itemsListBox.SelectedItem).Value;
            OnStateChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Evento cuando cambia el valor de una propieda
        /// </summary>
        private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e) {
            // The list text shows the Key, so a key edit rebuilds the rows. The selected index is
            // restored afterwards because FillList clears it.
            if (e.ChangedItem.Label == "Key") {
                int selectedIndex = itemsListBox.SelectedIndex;
                FillList();
                itemsListBox.SelectedIndex = selectedIndex;
            } else if (e.ChangedItem.Label == "HasValueList") {
                OnStateChanged(EventArgs.Empty);
            }
            OnDataChanged(EventArgs.Empty);
        }

        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e) {
            // Buttons are matched by their string Tag. A null or unknown tag runs no action, yet
            // DataChanged is still raised below. The Remove tag runs q.
            if (e.Button.Tag != null) {
                switch ((string)e.Button.Tag) {
                    case "Add":
                        AddItem();
                        break;
                    case "Remove":
                        q();
                        break;
                    case "Clear":
                        ClearItems();
                        break;
                    case "Up":
                        MoveSelectedUp();
                        break;
                    case "Down":
                        MoveSelectedDown();
                        break;
                    case "ValueList":
                        EditValueList();
                        break;
                    case "ColumnSets":
                        EditColumnSets();
                        break;
                }
            }
            OnDataChanged(EventArgs.Empty);
        }

        private void EditColumnSets() {
            // Nothing happens if the collection has no po table. Otherwise the working list is
            // saved first so the dialog works on the current column sets.
            GridEXTable table = ((GridEXColumnSetCollection)collection).po;
            if (table != null) {
                SaveColumnSets();
                Janusc janusc = new Janusc();
                // If the dialog is cancelled, collection is set to null and reloaded. That leaves
                // the editor empty with kind None, and DesignerButtonClick is raised. Otherwise
                // the working list is reloaded from the collection to pick up the dialog's
                // changes.
                if (janusc.a(table.GridEX, table) == DialogResult.Cancel) {
                    collection = null;
                    LoadCollection();
                    OnDesignerButtonClick(EventArgs.Empty);
                } else
                    LoadCollection();
            }
        }

        /// <summary>
        /// Has an event-handler signature and repaints the list box without rebuilding its rows or
        /// changing the selection.
        /// </summary>
        private void RefreshListBox(object sender, EventArgs e) {
            itemsListBox.Refresh();
        }

        #endregion
    }
}
