/*
 * Edits one grid collection through a list box of its items beside a property grid, with a toolbar
 * to add, remove, clear and reorder items. Assigning SelectedObject sets a CollectionType tag from
 * the collection's runtime type and copies the items into itemsCollection. Every toolbar action
 * then works on that list, and the live collection is not touched until CommitChanges.
 * CommitChanges runs a per-type validation pass, which can refuse, and then replaces the
 * collection's contents from the list. Child tables and drop-downs are different: adding, removing
 * or clearing them commits at once and raises RefreshTree. Selecting a list item loads it into the
 * property grid and raises SelectedObjectChanged, which also refreshes the toolbar button states.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using Janus.Data;
using Janus.Windows.GridEX.Internal;
using Microsoft.Win32;

namespace Janus.Windows.GridEX.Design.Designer
{
	/// <summary>
	/// A page whose state is three fields: the live collection, its type tag and the working item
	/// list. SetCollectionType rebuilds all three together, so change them through it rather than
	/// one at a time.
	/// </summary>
	[ToolboxItem(false)]
	internal class JNSFC : UserControl, IDesignerPage
	{
		/// <summary>
		/// Raised at the end of every property-grid edit and every toolbar click, whether or not
		/// anything actually changed.
		/// </summary>
		public event EventHandler DataChanged;
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null) DataChanged(this, e);
		}

		#region Private Fields

		/// <summary>
		/// Keys into the inherited Events list. The two IDesignerPage events are stored there
		/// instead of in delegate fields.
		/// </summary>
		private static readonly object EventSelectedObjectChanged = new object();
		private static readonly object EventRefreshTree = new object();
		/// <summary>
		/// Set by SetCollectionType from the collection's runtime type. It picks which Add and
		/// Commit helper runs, and None is set only when there is no collection.
		/// </summary>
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
			CustomGroups,
			CustomGroupRows
		}
		private IContainer components;
		private ToolBar toolBar;
		private ToolBarButton btAdd;
		private ToolBarButton btRemove;
		private ToolBarButton btClear;
		private ToolBarButton toolBarButton2;
		private ToolBarButton btMoveUp;
		private ToolBarButton btMoveDown;
		private ToolBarButton toolBarButton3;
		private ImageList imageList;
		private ListBox listBox;
		private Splitter splitter;
		private PropertyGrid propertyGrid;
		private ToolBarButton btEditValueList;
		private ToolBarButton btRulesVisual;
		private ToolBarButton tbUseAlphabeticalSort;
		private ToolBarButton toolBarButton1;
		/// <summary>
		/// The live collection. Only the commit helpers write to it, except AddDropDown, which adds
		/// and removes its new element directly.
		/// </summary>
		private ICollection collection;
		/// <summary>
		/// The working copy of the items. Its order is the list box order and, for most types, the
		/// committed order.
		/// </summary>
		private ArrayList itemsCollection;
		private CollectionType collectionType = CollectionType.None;
		private Image itemImage;
		/// <summary>
		/// The mask that Support tests each option against before it checks the selection state.
		/// </summary>
		private ToolbarOptions toolbarOptions = ToolbarOptions.All;

		#endregion

		public JNSFC()
		{
			InitializeComponent();
			this.propertyGrid.CommandsVisibleIfAvailable = false;
			// Gives the list box its own BindingContext instead of the one it would take from its
			// parent.
			this.listBox.BindingContext = new BindingContext();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region IDesignerPage Implementation

		/// <summary>
		/// Accepts only null or an ICollection. Assigning the same reference again does nothing, so
		/// the working list is not rebuilt and uncommitted edits stay.
		/// </summary>
		object IDesignerPage.SelectedObject
		{
			get { return this.collection; }
			set
			{
				if (value != null && !(value is ICollection))
					throw new ArgumentException();

				if ((object)this.collection != value)
				{
					this.collection = (ICollection)value;
					SetCollectionType();
				}
			}
		}

		#region SelectedObject Helpers

		/// <summary>
		/// Resets all per-collection state in order: the type tag, button visibility, property
		/// sort, the working copy, the list box, the first selection and button enablement.
		/// SetVisualStyles also calls it to reload after its dialog closes.
		/// </summary>
		private void SetCollectionType()
		{
			if (this.collection == null)
			{
				this.collectionType = CollectionType.None;
			}
			else if (this.collection is GridEXColumnCollection)
			{
				this.collectionType = CollectionType.Columns;
			}
			else if (this.collection is GridEXColumnSetCollection)
			{
				this.collectionType = CollectionType.ColumnSets;
			}
			else if (this.collection is GridEXChildTableCollection)
			{
				this.collectionType = CollectionType.ChildTables;
			}
			else if (this.collection is GridEXFormatConditionCollection)
			{
				this.collectionType = CollectionType.FormatConditions;
			}
			else if (this.collection is GridEXFormatStyleCollection)
			{
				this.collectionType = CollectionType.FormatStyles;
			}
			else if (this.collection is GridEXSortKeyCollection)
			{
				this.collectionType = CollectionType.SortKeys;
			}
			else if (this.collection is GridEXGroupCollection)
			{
				this.collectionType = CollectionType.Groups;
			}
			else if (this.collection is GridEXDropDownCollection)
			{
				this.collectionType = CollectionType.DropDowns;
			}
			else if (this.collection is GridEXGroupHeaderTotalCollection)
			{
				this.collectionType = CollectionType.GroupHeaderTotals;
			}
			else if (this.collection is GridEXStoredFilterCollection)
			{
				this.collectionType = CollectionType.StoredFilters;
			}
			else if (this.collection is GridEXCustomGroupCollection)
			{
				this.collectionType = CollectionType.CustomGroups;
			}
			else if (this.collection is GridEXCustomGroupRowCollection)
			{
				this.collectionType = CollectionType.CustomGroupRows;
			}

			// Value-list editing is offered for columns unless their table belongs to a
			// GridEXDropDown. The sort toggle is shown only for columns.
			if (this.collectionType == CollectionType.Columns)
			{
				if (((GridEXColumnCollection)this.collection).Table != null && ((GridEXColumnCollection)this.collection).Table.GridEX is GridEXDropDown)
				{
					this.btEditValueList.Visible = false;
				}
				else
				{
					this.btEditValueList.Visible = true;
				}
				this.tbUseAlphabeticalSort.Visible = true;
			}
			else
			{
				this.tbUseAlphabeticalSort.Visible = false;
				this.btEditValueList.Visible = false;
			}
			// Only columns read the stored preference. For every other type the property returns
			// false, so the grid sorts alphabetically and the hidden toggle is left unpushed.
			if (OlderUseAlphabeticSortForColumns)
			{
				this.propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
				this.tbUseAlphabeticalSort.Pushed = true;
			}
			else
			{
				this.propertyGrid.PropertySort = PropertySort.Alphabetical;
				this.tbUseAlphabeticalSort.Pushed = false;
			}
			this.btRulesVisual.Visible = collectionType == CollectionType.ColumnSets;

			// Items are copied so that edits leave the live collection alone until commit. The
			// list's capacity is preset to the collection's Count.
			if (this.collection != null)
			{
				this.itemsCollection = new ArrayList(this.collection.Count);
				foreach (object item in this.collection)
				{
					this.itemsCollection.Add(item);
				}
			}
            else
			    this.itemsCollection = new ArrayList();

			RefreshListBox();

			// Selecting the first item goes through listBox_SelectedIndexChanged, which loads that
			// item into the property grid.
			if (this.listBox.Items.Count > 0)
				this.listBox.SelectedIndex = 0;

			UpdateToolBarButtons();
		}

		#region OlderUseAlphabeticSortForColumns

		/// <summary>
		/// Stored as the string "True" or "False" under a per-user registry key. Only Columns reads
		/// or writes it: other types read false and their writes are ignored. A missing value reads
		/// as "True", any exception (including a non-string value failing the cast) gives true, and
		/// any other string gives false.
		/// </summary>
		private bool OlderUseAlphabeticSortForColumns
		{
			get
			{
				if (this.collectionType == CollectionType.Columns)
				{
					try
					{
						// CreateSubKey opens the key or creates it, so even a first read leaves
						// the key in place.
						RegistryKey rkUserRoot = Registry.CurrentUser.CreateSubKey(@"Janus.Win\GridEx");
						string value = (string) rkUserRoot.GetValue("CategorizedAlphabetical", "True");
						rkUserRoot.Close();

						if (value == "True")
							return true;
						else
							return false;
					}
					catch
					{
						return true; // The default is true.
					}
				}
				else
					return false;
			}
			// Failures are swallowed; the preference is just not saved.
			set
			{
				if (this.collectionType == CollectionType.Columns)
				{
					try
					{
						RegistryKey rkUserRoot = Registry.CurrentUser.CreateSubKey(@"Janus.Win\GridEx");
						string thruth;
						if (value)
							thruth = "True";
						else
							thruth = "False";

						rkUserRoot.SetValue("CategorizedAlphabetical", thruth);
						rkUserRoot.Close();
					}
					catch{}
				}
			}
		}

		#endregion

		/// <summary>
		/// Rebuilds every entry from the working list, each one wrapped with its display text.
		/// Clearing the items drops the selection, so callers that need to keep a selection set
		/// SelectedIndex again afterwards.
		/// </summary>
		private void RefreshListBox()
		{
			this.listBox.DisplayMember = "Text";
			this.listBox.Items.Clear();
			for (int i = 0; i < itemsCollection.Count; i++)
				this.listBox.Items.Add(new GridEXValueListItem(itemsCollection[i], GetItemText(i, itemsCollection[i])));
		}
		/// <summary>
		/// Custom group rows show their group caption. Any other item shows its Key property, found
		/// through TypeDescriptor. For example, index 2 with key "Column3" gives "[2] Column3", and
		/// an empty key or no Key property gives "[2] &lt;GridEXSortKey&gt;".
		/// </summary>
		private string GetItemText(int index, object item)
		{
			GridEXCustomGroupRow row = item as GridEXCustomGroupRow;
			if (row != null)
			{
				string caption = ((IJanusCustomGroupRow)row).GroupCaption;
				if (string.IsNullOrEmpty(caption))
					return "[" + index + "] <" + row.GetType().Name + ">";
				else
					return "[" + index + "] " + caption;
			}

			PropertyDescriptor key = TypeDescriptor.GetProperties(item).Find("Key", true);
			string text = string.Empty;
			if (key != null)
				text = (string) key.GetValue(item);


			if (text.Length > 0)
				return "[" + index + "] " + text;

			return "[" + index + "] <" + item.GetType().Name + ">";
		}

		#endregion

		#region IDesignerPage members

		/// <summary>
		/// A false return means a validation helper found a bad item, selected it and warned; the
		/// live collection has not been changed in that case. With no collection (None) the call
		/// returns true and does nothing.
		/// </summary>
		bool IDesignerPage.CommitChanges()
		{
			switch (this.collectionType)
			{
				case CollectionType.ChildTables:
					return CommitChangesToChildTables();
				case CollectionType.Columns:
					return CommitChangesToColumns();
				case CollectionType.ColumnSets:
					return CommitChangesToColumnSets();
				case CollectionType.DropDowns:
					return CommitChangesToDropDowns();
				case CollectionType.FormatConditions:
					return CommitChangesToFormatConditions();
				case CollectionType.SortKeys:
					return CommitChangesToSortKeys();
				case CollectionType.FormatStyles:
					return CommitChangesToFormatStyles();
				case CollectionType.Groups:
					return CommitChangesToGroups();
				case CollectionType.GroupHeaderTotals:
					return CommitChangesToGroupHeaderTotals();
				case CollectionType.StoredFilters:
					return CommitChangesToStoredFilters();
				case CollectionType.CustomGroups:
					return CommitChangesToCustomGroups();
				case CollectionType.CustomGroupRows:
					return CommitChangesToCustomGroupRows();
				default:
					return true;
			}
		}
		/// <summary>
		/// The site is ignored; the page needs no designer services.
		/// </summary>
		void IDesignerPage.SetSite(ISite site)
		{
		}
		/// <summary>
		/// The row height is the font height plus 2, or the image height plus 2 if the image is
		/// taller. For example, a 13px font gives 15, and a 16px image raises it to 18.
		/// </summary>
		Image IDesignerPage.ItemImage
		{
			get
			{
				return this.itemImage;
			}
			set
			{
				this.itemImage = value;

				int height = (int)this.listBox.Font.GetHeight() + 2;
				if (this.itemImage != null && this.itemImage.Height + 2 > height)
					height = itemImage.Height + 2;

				this.listBox.ItemHeight = height;
				this.listBox.Refresh();
			}
		}

		#endregion

		#region CommitChanges helpers

		/// <summary>
		/// Replaces the contents in list order between BeginInit and EndInit on the owning grid.
		/// Nothing is validated first. Remove, Clear and AddChildTable also call this directly.
		/// </summary>
		private bool CommitChangesToChildTables()
		{
			GridEXChildTableCollection gx = (GridEXChildTableCollection)this.collection;
			((ISupportInitialize)gx.GridEX).BeginInit();
			((JanusCollectionBase)gx).Clear();

			foreach (GridEXTable table in this.itemsCollection)
			{
				gx.Add(table);
			}

			((ISupportInitialize)gx.GridEX).EndInit();

			return true;
		}
		/// <summary>
		/// Stops at the first condition that does not belong to the collection's table: it selects
		/// that condition and shows a warning.
		/// </summary>
		private bool CanCommitFormatConditionsChanges()
		{
			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXFormatCondition cond = (GridEXFormatCondition) this.itemsCollection[i];
				if (!cond.BelongsToTable(((GridEXFormatConditionCollection)this.collection).Table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(Strings.FormatConditionIsInvalid, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}
		private bool CommitChangesToFormatConditions()
		{
			if (!CanCommitFormatConditionsChanges())
				return false;

			// The table is put into BeginInit so that the Clear and AddRange are applied as one
			// batch.
			GridEXFormatConditionCollection gx = (GridEXFormatConditionCollection)this.collection;

			((ISupportInitialize)gx.Table).BeginInit();
			gx.Clear();

			// Copies the list into an array, then clears the collection reference that each
			// condition was given when an Add helper created it, and only then calls AddRange.
			GridEXFormatCondition[] items = new GridEXFormatCondition[itemsCollection.Count];
			itemsCollection.CopyTo(items);

			foreach (GridEXFormatCondition item in items)
			{
				item.SetCollection(null);
			}

			gx.AddRange(items);

			((ISupportInitialize)gx.Table).EndInit();

			return true;
		}

		/// <summary>
		/// Each key needs a column of this table. A key with no column fails as well, because
		/// IsColumnOf rejects null.
		/// </summary>
		private bool CanCommitSortKeysChanges()
		{
			GridEXTable table = ((GridEXSortKeyCollection)collection).Table;

			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXSortKey sortKey = (GridEXSortKey) this.itemsCollection[i];
				if (!IsColumnOf(sortKey.Column, table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(Strings.SortKeyIsInvalid, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}

			return true;
		}
		private bool CommitChangesToSortKeys()
		{
			if (!CanCommitSortKeysChanges())
				return false;

			GridEXSortKeyCollection gx = (GridEXSortKeyCollection)this.collection;

			((ISupportInitialize)gx.Table).BeginInit();
			((JanusCollectionBase)gx).Clear();

			GridEXSortKey[] items = new GridEXSortKey[itemsCollection.Count];
			itemsCollection.CopyTo(items);

			foreach (GridEXSortKey item in items)
			{
				item.SetCollection(null);
			}

			gx.AddRange(items);

			((ISupportInitialize)gx.Table).EndInit();

			return true;
		}

		/// <summary>
		/// Groups built on a custom group skip the column check. The table comes from GetTable()
		/// rather than a Table property.
		/// </summary>
		private bool CanCommitGroupsChanges()
		{
			GridEXTable table = ((GridEXGroupCollection)collection).GetTable();

			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXGroup group = (GridEXGroup) this.itemsCollection[i];
				if (group.CustomGroup == null && !IsColumnOf(group.Column, table))
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(Strings.GroupIsInvalid, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// ValidateFields throws with a message naming the stray column. That message is shown with
		/// the item's list text as the caption.
		/// </summary>
		private bool CanCommitGroupHeaderTotalsChanges()
		{
			GridEXTable table = ((GridEXGroupHeaderTotalCollection)collection).Table;

			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXGroupHeaderTotal groupHeaderTotal = (GridEXGroupHeaderTotal) this.itemsCollection[i];
				try
				{
					ValidateFields(((IJanusGroupTotal)groupHeaderTotal).Field, ((IJanusGroupTotal)groupHeaderTotal).Condition, table);
				}
				catch (Exception ex)
				{
					this.listBox.SelectedIndex = i;
					MessageBox.Show(ex.Message, GetItemText(i, groupHeaderTotal), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
			}

			return true;
		}
		private bool CommitChangesToGroups()
		{
			if (!CanCommitGroupsChanges())
				return false;

			GridEXGroupCollection gx = (GridEXGroupCollection)this.collection;

			((ISupportInitialize)gx.GetTable()).BeginInit();
			((JanusCollectionBase)gx).Clear();

			GridEXGroup[] items = new GridEXGroup[itemsCollection.Count];
			itemsCollection.CopyTo(items);

			foreach (GridEXGroup item in items)
			{
				item.SetCollection(null);
			}

			gx.AddRange(items);

			((ISupportInitialize)gx.GetTable()).EndInit();

			return true;
		}
		private bool CommitChangesToGroupHeaderTotals()
		{
			if (!CanCommitGroupHeaderTotalsChanges())
				return false;

			GridEXGroupHeaderTotalCollection gx = (GridEXGroupHeaderTotalCollection)this.collection;

			((ISupportInitialize)gx.Table.GridEX).BeginInit();
			((JanusCollectionBase)gx).Clear();

			// Unlike the other array-based commits, each total is detached and added one at a time
			// rather than through AddRange.
			GridEXGroupHeaderTotal[] items = new GridEXGroupHeaderTotal[itemsCollection.Count];
			itemsCollection.CopyTo(items);

			foreach (GridEXGroupHeaderTotal item in items)
			{
				item.SetCollection(null);
				gx.Add(item);
			}

			((ISupportInitialize)gx.Table.GridEX).EndInit();

			return true;
		}

		/// <summary>
		/// Only CompositeColumns groups are checked. Null CompositeFields is rejected with the
		/// group selected, and every field must pass table.CanGroupBy. A field that fails warns
		/// without changing the selection.
		/// </summary>
		private bool CanCommitCustomGroupsChanges()
		{
			GridEXTable table = ((GridEXCustomGroupCollection)collection).Table;
			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXCustomGroup customGroup = (GridEXCustomGroup) this.itemsCollection[i];
				IJanusCustomGroup janusCustomGroup = customGroup;
				if (janusCustomGroup.CustomGroupType == CustomGroupType.CompositeColumns)
				{
					if (janusCustomGroup.CompositeFields == null)
					{
						MessageBox.Show(Strings.CompositeColumnsHaveNoColumns, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						this.listBox.SelectedIndex = i;
						return false;
					}
					foreach (IJanusField field in janusCustomGroup.CompositeFields)
					{
						GridEXColumn column = field as GridEXColumn;
						if (!table.CanGroupBy(column))
						{
							// The message joins a localized prefix, the column's list text at the
							// column's own index, and a localized suffix.
							MessageBox.Show(Strings.ColumnInCompositeCantBeGrouped + this.GetItemText(((JanusCollectionElement)column).Index, column) + Strings.CantBeGroupedInComposite, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}
					}
				}
			}
			return true;
		}
		private bool CanCommitCustomGroupRowsChanges()
		{
			GridEXTable table = ((GridEXCustomGroupRowCollection)collection).GetTable();

			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXCustomGroupRow customGroupRow = (GridEXCustomGroupRow) this.itemsCollection[i];
				IJanusCondition condition = ((IJanusCustomGroupRow)customGroupRow).Condition;
				if (condition != null)
				{
					try
					{
						ValidateFields(null, condition, table);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						this.listBox.SelectedIndex = i;
						return false;
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Not wrapped in BeginInit. After the replace, table.Groups is scanned from the end so
		/// that RemoveAt does not shift indexes still to be visited. For example, with groups [A on
		/// cg1, B on a column, C on cg2] and cg2 deleted, j=2 removes C, and B and A stay.
		/// </summary>
		private bool CommitChangesToCustomGroups()
		{
			if (!CanCommitCustomGroupsChanges())
				return false;

			GridEXCustomGroupCollection gx = (GridEXCustomGroupCollection)this.collection;

			((JanusCollectionBase)gx).Clear();

			foreach (GridEXCustomGroup item in this.itemsCollection)
			{
				gx.Add(item);
			}

			GridEXTable table = gx.Table;
			{
				// Remove the groups that where referencing deleted custom groups.
				for (int j = ((JanusCollectionBase)table.Groups).Count - 1; j >= 0; j--)
				{
					GridEXGroup group = table.Groups[j];
					if (group.CustomGroup != null && !table.CustomGroups.Contains(group.CustomGroup))
						table.Groups.RemoveAt(j);
				}
			}
			return true;
		}
		/// <summary>
		/// No BeginInit here either. Each row is detached and then re-added in list order.
		/// </summary>
		private bool CommitChangesToCustomGroupRows()
		{
			if (!CanCommitCustomGroupRowsChanges())
				return false;

			GridEXCustomGroupRowCollection gx = (GridEXCustomGroupRowCollection)this.collection;

			((JanusCollectionBase)gx).Clear();

			foreach (GridEXCustomGroupRow item in this.itemsCollection)
			{
				item.SetCollection(null);
				gx.Add(item);
			}

			return true;
		}

		/// <summary>
		/// Only filters that have a condition are checked. The fields read by each condition must
		/// be columns of this table.
		/// </summary>
		private bool CanCommitStoredFiltersChanges()
		{
			GridEXTable table = ((GridEXStoredFilterCollection)collection).Table;

			for (int i = 0; i < this.itemsCollection.Count; i++)
			{
				GridEXStoredFilter storedFilter = (GridEXStoredFilter) this.itemsCollection[i];
				IJanusCondition filterCondition = ((Janus.Data.IFilterCondition)storedFilter).FilterCondition;
				if (filterCondition != null)
				{
					try
					{
						ValidateFields(null, filterCondition, table);
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message, Strings.Columns, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						this.listBox.SelectedIndex = i;
						return false;
					}
				}
			}

			return true;
		}
		/// <summary>
		/// Remembers the stored filter currently applied as the table's FilterCondition. If the
		/// table's filter is null after AddRange and that same filter is still in the list, it is
		/// applied again. For example, if F was applied and kept, F is reapplied; if F was removed,
		/// the filter stays null.
		/// </summary>
		private bool CommitChangesToStoredFilters()
		{
			if (!CanCommitStoredFiltersChanges())
				return false;

			GridEXStoredFilterCollection gx = (GridEXStoredFilterCollection)this.collection;
			GridEXStoredFilter oldAppliedStoredFilter = null;
			if (gx.Table.FilterCondition is GridEXStoredFilter)
				oldAppliedStoredFilter = (GridEXStoredFilter) gx.Table.FilterCondition;

			((ISupportInitialize)gx.Table.GridEX).BeginInit();
			((JanusCollectionBase)gx).Clear();

			GridEXStoredFilter[] items = new GridEXStoredFilter[itemsCollection.Count];
			itemsCollection.CopyTo(items);
			foreach (GridEXStoredFilter item in items)
			{
				item.SetCollection(null);
			}

			gx.AddRange(items);

			if (oldAppliedStoredFilter != null)
				if (gx.Table.FilterCondition == null)
					if (gx.IndexOf(oldAppliedStoredFilter) >= 0)
						gx.Table.FilterCondition = oldAppliedStoredFilter as IFilterCondition;

			((ISupportInitialize)gx.Table.GridEX).EndInit();

			return true;
		}
		private bool CommitChangesToDropDowns()
		{
			GridEXDropDownCollection gx = (GridEXDropDownCollection)this.collection;

			((ISupportInitialize)gx.GridEX).BeginInit();
			// Empties the collection by removing from the end instead of calling Clear.
			for (int i = gx.Count - 1; i >= 0; i--)
			{
				gx.RemoveAt(i);
			}

			foreach (GridEXDropDown item in itemsCollection)
			{
				gx.Add(item);
			}

			((ISupportInitialize)gx.GridEX).EndInit();

			return true;
		}
		/// <summary>
		/// This commit does not clear the collection. It removes only the columns that are missing
		/// from the working list and then adds the ones the collection lacks.
		/// </summary>
		private bool CommitChangesToColumns()
		{
			GridEXColumnCollection gx = (GridEXColumnCollection)this.collection;

			// the columns taken off the list leave the table; the new ones (attached while edited) join it
			for (int i = gx.Count - 1; i >= 0; i--)
			{
				if (!itemsCollection.Contains(gx[i]))
					gx.RemoveAt(i);
			}
			// Columns already in the table keep their place; new columns are appended in list
			// order after their collection reference is cleared.
			foreach (GridEXColumn item in itemsCollection)
			{
				if (!gx.Contains(item))
				{
					item.SetCollection(null);
					gx.Add(item);
				}
			}

			return true;
		}
		/// <summary>
		/// Clears the styles and re-adds them in list order under the grid's BeginInit, with no
		/// validation.
		/// </summary>
		private bool CommitChangesToFormatStyles()
		{
			GridEXFormatStyleCollection gx = (GridEXFormatStyleCollection)this.collection;
			((ISupportInitialize)gx.GridEX).BeginInit();

			gx.Clear();
			foreach (GridEXFormatStyle item in itemsCollection)
			{
				gx.Add(item);
			}
			((ISupportInitialize)gx.GridEX).EndInit();

			return true;
		}
		/// <summary>
		/// Clears the column sets and re-adds them in list order under BeginInit on the table's
		/// grid.
		/// </summary>
		private bool CommitChangesToColumnSets()
		{
			GridEXColumnSetCollection gx = (GridEXColumnSetCollection)this.collection;

			((ISupportInitialize)gx.Table.GridEX).BeginInit();
			gx.Clear();
			foreach (GridEXColumnSet item in this.itemsCollection)
			{
				gx.Add(item);
			}
			((ISupportInitialize)gx.Table.GridEX).EndInit();

			return true;
		}

		#endregion

		#endregion

		#region ToolBar Implementation

		/// <summary>
		/// The option must first be in the toolbarOptions mask, and then the state decides. Clear
		/// needs items and Remove needs a selection. MoveUp needs an index of at least 1, and
		/// MoveDown is refused on the last index; with an empty list that index is -1, which equals
		/// Count-1, so MoveDown is refused. Any other option depends on the mask alone.
		/// </summary>
		bool IDesignerPage.Support(ToolbarOptions option)
		{
			bool supports = ((option & toolbarOptions) != 0);
			if (supports)
				switch (option)
				{
					case ToolbarOptions.Clear:
						if (this.itemsCollection.Count == 0) supports = false;
						break;
					case ToolbarOptions.MoveDown:
						if (this.listBox.SelectedIndex == this.listBox.Items.Count - 1) supports = false;
						break;
					case ToolbarOptions.MoveUp:
						if (this.listBox.SelectedIndex < 1) supports = false;
						break;
					case ToolbarOptions.Remove:
						if (this.listBox.SelectedIndex == -1) supports = false;
						break;
				}

			return supports;
		}

		#region UpdateToolBarButtons

		/// <summary>
		/// With nothing in the property grid, every button except Add is disabled. For example,
		/// with 3 items and index 1 selected, Up, Down, Remove and Clear are all enabled. Edit
		/// Value List also requires that the selected column HasValueList.
		/// </summary>
		private void UpdateToolBarButtons()
		{
			if (this.propertyGrid.SelectedObject == null)
			{
				this.btClear.Enabled = false;
				this.btMoveDown.Enabled = false;
				this.btMoveUp.Enabled = false;
				this.btRemove.Enabled = false;
				this.btEditValueList.Enabled = false;
			}
			else
			{
				this.btClear.Enabled = (this.itemsCollection.Count > 0);
				this.btMoveDown.Enabled = (this.listBox.SelectedIndex < this.listBox.Items.Count - 1);
				this.btMoveUp.Enabled = (this.listBox.SelectedIndex > 0);
				this.btRemove.Enabled = (this.listBox.SelectedIndex != -1);
				this.btEditValueList.Enabled = this.propertyGrid.SelectedObject is GridEXColumn &&
					((GridEXColumn) this.propertyGrid.SelectedObject).HasValueList;
			}
		}

		#endregion

		#region ToolBarClick

		/// <summary>
		/// Runs for the Add button and dispatches on the type tag. With None, nothing is added.
		/// </summary>
		private void ToolBarClick()
		{
			switch (this.collectionType)
			{
				case CollectionType.GroupHeaderTotals:
					AddGroupHeaderTotal();
					break;
				case CollectionType.Columns:
					AddColumn();
					break;
				case CollectionType.ColumnSets:
					AddColumnSet();
					break;
				case CollectionType.ChildTables:
					AddChildTable();
					break;
				case CollectionType.DropDowns:
					AddDropDown();
					break;
				case CollectionType.FormatConditions:
					AddFormatCondition();
					break;
				case CollectionType.FormatStyles:
					AddFormatStyle();
					break;
				case CollectionType.Groups:
					AddGroup();
					break;
				case CollectionType.SortKeys:
					AddSortKey();
					break;
				case CollectionType.StoredFilters:
					AddStoredFilter();
					break;
				case CollectionType.CustomGroups:
					AddCustomGroup();
					break;
				case CollectionType.CustomGroupRows:
					AddCustomGroupRow();
					break;
			}
		}
		/// <summary>
		/// Removes the item by reference and keeps the same index, so the next item becomes
		/// selected; if the last item was removed, the new last one is selected. For example,
		/// removing index 2 of 3 selects index 1. When the list becomes empty, the property grid is
		/// cleared and SelectedObjectChanged is raised by hand.
		/// </summary>
		private void InternalRemoveClick()
		{
			if (this.listBox.SelectedItem != null)
			{
				int index = this.listBox.SelectedIndex;
				this.itemsCollection.Remove(((GridEXValueListItem)this.listBox.SelectedItem).Value);
				RefreshListBox();

				if (index < this.listBox.Items.Count)
					this.listBox.SelectedIndex = index;
				else
				{
					this.listBox.SelectedIndex = this.listBox.Items.Count - 1;
					if (this.listBox.SelectedIndex == -1)
					{
						this.propertyGrid.SelectedObject = null;
						OnSelectedObjectChanged(EventArgs.Empty);
					}
				}

				// Child tables and drop-downs are committed at once, and RefreshTree is raised so
				// the outer tree matches.
				if (this.collectionType == CollectionType.ChildTables)
				{
					CommitChangesToChildTables();
					OnRefreshTree(EventArgs.Empty);
				}
				else if (this.collectionType == CollectionType.DropDowns)
				{
					CommitChangesToDropDowns();
					OnRefreshTree(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Opens the value-list dialog on the selected column's value list, data type and grid
		/// image list. The dialog's result is not read here.
		/// </summary>
		private void EditValueListClick()
		{
			GridEXColumn column = (GridEXColumn)((GridEXValueListItem)this.listBox.SelectedItem).Value;
			using ValueListDesigner dlg = new ValueListDesigner();
			dlg.SetValues(column.ValueList, column.Type, column.GridEX.ImageList);
			dlg.ShowDialog();
		}
		/// <summary>
		/// Empties the working list and clears the property grid directly, because after Clear the
		/// list box has no selection left to report.
		/// </summary>
		private void ClearClick()
		{
			this.itemsCollection.Clear();
			RefreshListBox();
			this.propertyGrid.SelectedObject = null;
			OnSelectedObjectChanged(EventArgs.Empty);

			if (this.collectionType == CollectionType.ChildTables)
			{
				CommitChangesToChildTables();
				OnRefreshTree(EventArgs.Empty);
			}
			else if (this.collectionType == CollectionType.DropDowns)
			{
				CommitChangesToDropDowns();
				OnRefreshTree(EventArgs.Empty);
			}
		}
		private void MoveUpClick()
		{
			MoveUp(this.listBox.SelectedIndex);
		}
		private void MoveDownClick()
		{
			MoveDown(this.listBox.SelectedIndex);
		}

		#endregion

		#endregion

		#region Public methods and events

		/// <summary>
		/// The handlers live in the inherited Events list, keyed by the static objects declared
		/// above.
		/// </summary>
		event EventHandler IDesignerPage.SelectedObjectChanged
		{
			add {this.Events.AddHandler(EventSelectedObjectChanged, value);}
			remove {this.Events.RemoveHandler(EventSelectedObjectChanged, value);}
		}
		event EventHandler IDesignerPage.RefreshTree
		{
			add {this.Events.AddHandler(EventRefreshTree, value);}
			remove {this.Events.RemoveHandler(EventRefreshTree, value);}
		}

		#endregion

		#region Event OnMethods

		private void OnRefreshTree(EventArgs e)
		{
			EventHandler handler = this.Events[EventRefreshTree] as EventHandler;
			if (handler != null)
				handler(this, e);
		}
		/// <summary>
		/// Button states are refreshed before the handlers run, so the handlers see the toolbar in
		/// its current state.
		/// </summary>
		private void OnSelectedObjectChanged(EventArgs e)
		{
			UpdateToolBarButtons();
			EventHandler handler = this.Events[EventSelectedObjectChanged] as EventHandler;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Swaps the item with the one before it and keeps it selected. For example, index 2 swaps
		/// items 1 and 2 and selects 1; index 0 or -1 does nothing.
		/// </summary>
		private void MoveUp(int index)
		{
			if (index > 0)
			{
				object item = this.itemsCollection[index];
				int ind = index - 1;

				this.itemsCollection[index] = this.itemsCollection[ind];
				this.itemsCollection[ind] = item;

				RefreshListBox();
				this.listBox.SelectedIndex = ind;
			}
		}
		/// <summary>
		/// Swaps the item with the one after it and selects its new index. The last index does
		/// nothing.
		/// </summary>
		private void MoveDown(int index)
		{
			if (index < itemsCollection.Count - 1)
			{
				object item = this.itemsCollection[index];
				int ind = index + 1;

				this.itemsCollection[index] = this.itemsCollection[ind];
				this.itemsCollection[ind] = item;

				RefreshListBox();
				this.listBox.SelectedIndex = ind;
			}
		}
		/// <summary>
		/// Matches by reference. If no item matches, the current selection is left as it was.
		/// </summary>
		private void SelectItem(object item)
		{
			for (int i = 0; i < itemsCollection.Count; i++)
			{
				if (this.itemsCollection[i] == item)
				{
					this.listBox.SelectedIndex = i;
					return;
				}
			}
		}
		/// <summary>
		/// Appends the item, rebuilds the list and selects the new item, which loads it into the
		/// property grid.
		/// </summary>
		private void AddItem(object item)
		{
			this.itemsCollection.Add(item);
			RefreshListBox();
			SelectItem(item);
		}

		#endregion

		#region Validation helpers

		// Whether a sort key's or group's column belongs to the table the collection is committed to.
		private static bool IsColumnOf(GridEXColumn column, GridEXTable table)
		{
			// A null column always fails. A null table accepts any non-null column.
			return column != null && (table == null || column.Table == table);
		}

		// Throws when a total's field, or a field a condition reads, is a column of another table.
		private static void ValidateFields(IJanusField field, IJanusCondition condition, GridEXTable table)
		{
			// A null field, or one that is not a column, passes. For a condition, its Field,
			// ValueField1 and ValueField2 are each checked as a plain field, one level deep.
			GridEXColumn column = field as GridEXColumn;
			if (column != null && table != null && column.Table != table)
			{
				throw new ArgumentException("The column '" + column.Key + "' is not in this table.");
			}
			if (condition != null)
			{
				ValidateFields(condition.Field, null, table);
				ValidateFields(condition.ValueField1, null, table);
				ValidateFields(condition.ValueField2, null, table);
			}
		}

		#endregion

		#region Add Methods

		/// <summary>
		/// The wizard returns null when cancelled. The default key starts at "Column1" and counts
		/// up past keys already in the list, and the page's form is passed as the dialog owner.
		/// </summary>
		private void AddColumn()
		{
			using ColumnWizardForm dlg = new ColumnWizardForm();
			GridEXTable table = ((GridEXColumnCollection)collection).Table;
			GridEXColumn element = dlg.ShowWizard(table, CreateDefaultKey(typeof(GridEXColumn), "Column", 1), FindForm());

			if (element != null)
				AddItem(element);
		}
		private void AddGroupHeaderTotal()
		{
			GridEXGroupHeaderTotal element = new GridEXGroupHeaderTotal();
			// The new total is attached to the live collection before its key is made, but it
			// joins the collection only at commit.
			element.SetCollection((GridEXGroupHeaderTotalCollection)this.collection);
			((IJanusGroupTotal)element).Key = CreateDefaultKey(typeof(GridEXGroupHeaderTotal), "Total", 1);
			AddItem(element);
		}
		private void AddStoredFilter()
		{
			GridEXStoredFilter element = new GridEXStoredFilter();
			((IJanusStoredFilter)element).Key = CreateDefaultKey(typeof(GridEXStoredFilter), "StoredFilter", 1);
			element.SetCollection((GridEXStoredFilterCollection)this.collection);
			AddItem(element);
		}
		/// <summary>
		/// Returns an empty string if the type has no Key property. Otherwise it tries
		/// defaultString plus the index, compares it without case against every working item's Key,
		/// and recurses with the next index on a clash. For example, with items "column1" and
		/// "Column2", "Column1" clashes, then "Column2", and the result is "Column3".
		/// </summary>
		private string CreateDefaultKey(Type columnType, string defaultString, int defaultIndex)
		{
			string strKey = string.Empty;
			PropertyDescriptor keyProp = TypeDescriptor.GetProperties(columnType).Find("Key", true);
			if (keyProp != null)
			{
				strKey = defaultString + defaultIndex;
				foreach (object column in this.itemsCollection)
				{
					if (string.Compare((string)keyProp.GetValue(column), strKey, true) == 0)
						return CreateDefaultKey(columnType, defaultString, defaultIndex + 1);
				}
			}
			return strKey;
		}
		private void AddColumnSet()
		{
			GridEXColumnSet element = new GridEXColumnSet();
			// A column set is tied to the table here instead of being given a collection
			// reference.
			element.Table = ((GridEXColumnSetCollection)this.collection).Table;
			element.Key = CreateDefaultKey(typeof(GridEXColumnSet), "ColumnSet", 1);

			AddItem(element);
		}
		private void AddFormatCondition()
		{
			GridEXFormatCondition element = new GridEXFormatCondition();
			element.SetCollection((GridEXFormatConditionCollection)this.collection);
			element.Key = CreateDefaultKey(typeof(GridEXFormatCondition), "FormatCondition", 1);

			AddItem(element);
		}
		private void AddFormatStyle()
		{
			GridEXFormatStyle element = new GridEXFormatStyle();
			element.GridEX = ((GridEXFormatStyleCollection)this.collection).GridEX;
			element.Key = CreateDefaultKey(typeof(GridEXFormatStyle), "FormatStyle", 1);

			AddItem(element);
		}
		/// <summary>
		/// The new drop-down is put into the live collection before the editor opens. On OK it also
		/// joins the working list and is committed, and a bound column that is not yet multi-column
		/// is switched to MultiColumnCombo with text comparison and grouping. On Cancel it is taken
		/// out again. Any exception is shown in full in a message box.
		/// </summary>
		private void AddDropDown()
		{
			try
			{
				GridEXDropDown element = new GridEXDropDown();
				element.Key = CreateDefaultKey(typeof(GridEXDropDown), "DropDown", 1);
				((IList)this.collection).Add(element);

				using DropDownDesigner dlg = new DropDownDesigner();

				GridEX gridEX = ((GridEXDropDownCollection)this.collection).GridEX;

				dlg._GridEXPreview = gridEX;
				if (dlg.ShowEditor(element, gridEX.Container) == DialogResult.OK)
				{
					AddItem(element);
					if (dlg._BoundColumn != null && dlg._BoundColumn.EditType != EditType.MultiColumnCombo && dlg._BoundColumn.EditType != EditType.MultiColumnDropDown)
					{
						dlg._BoundColumn.EditType = EditType.MultiColumnCombo;
						dlg._BoundColumn.CompareTarget = ColumnCompareTarget.Text;
						((IJanusField)dlg._BoundColumn).GroupInterval = Janus.Data.GroupInterval.Text;
						dlg._BoundColumn.DropDown = element;
					}

					// The commit empties the live collection and re-adds the working list, which
					// now includes the new element, so the element ends up in the collection once.
					CommitChangesToDropDowns();
					OnRefreshTree(EventArgs.Empty);
					OnSelectedObjectChanged(EventArgs.Empty);
				}
				else
				{
					((IList)this.collection).Remove(element);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}
		private void AddSortKey()
		{
			GridEXSortKey element = new GridEXSortKey();
			element.SetCollection((GridEXSortKeyCollection)this.collection);
			AddItem(element);
		}
		private void AddGroup()
		{
			GridEXGroup element = new GridEXGroup();
			element.SetCollection((GridEXGroupCollection)this.collection);
			AddItem(element);
		}
		private void AddCustomGroup()
		{
			GridEXCustomGroup element = new GridEXCustomGroup();
			((IJanusCustomGroup)element).Key = CreateDefaultKey(typeof(GridEXCustomGroup), "CustomGroup", 1);
			AddItem(element);
		}
		private void AddCustomGroupRow()
		{
			GridEXCustomGroupRow element = new GridEXCustomGroupRow();
			element.SetCollection((GridEXCustomGroupRowCollection)this.collection);
			AddItem(element);
		}
		/// <summary>
		/// Child tables are committed as soon as they are added, and the tree is refreshed to show
		/// the new table.
		/// </summary>
		private void AddChildTable()
		{
			GridEXTable element = new GridEXTable();
			element.Key = CreateDefaultKey(typeof(GridEXTable), "Child", 1);
			AddItem(element);
			CommitChangesToChildTables();
			OnRefreshTree(EventArgs.Empty);
		}
		#endregion

		#region Event handlers

		/// <summary>
		/// A Key change, or for custom group rows a change to the localized Text label, renames the
		/// list entry; the index is restored because RefreshListBox drops the selection. Because
		/// &amp;&amp; binds tighter than ||, the Text check applies only to custom group rows. A
		/// ValueList change only refreshes the button states.
		/// </summary>
		private void propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			if (e.ChangedItem.Label == "Key"
				|| e.ChangedItem.Label == Strings.Text && this.collection is GridEXCustomGroupRowCollection)
			{
				int index = this.listBox.SelectedIndex;
				RefreshListBox();
				this.listBox.SelectedIndex = index;
			}
			else if (e.ChangedItem.Label == Strings.ValueList)
			{
				OnSelectedObjectChanged(EventArgs.Empty);
			}

			OnDataChanged(EventArgs.Empty);
		}
		private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Separators have no Tag and dispatch nothing, but DataChanged is still raised below
			// for every click.
			if (e.Button.Tag != null)
			{
				switch((string)e.Button.Tag)
				{
					case "UseAlphabeticalSort":
						// The button's pushed state chooses categorized or plain alphabetical
						// sorting and saves the choice.
						if (e.Button.Pushed)
						{
							propertyGrid.PropertySort = PropertySort.CategorizedAlphabetical;
							this.OlderUseAlphabeticSortForColumns = true;
						}
						else
						{
							propertyGrid.PropertySort = PropertySort.Alphabetical;
							this.OlderUseAlphabeticSortForColumns = false;
						}
						break;
					case "Add":
						ToolBarClick();
						break;
					case "Remove":
						InternalRemoveClick();
						break;
					case "Clear":
						ClearClick();
						break;
					case "MoveUp":
						MoveUpClick();
						break;
					case "MoveDown":
						MoveDownClick();
						break;
					case "EditValueList":
						EditValueListClick();
						break;
					case "VisualStyleDesigner":
						SetVisualStyles();
						break;
				}
			}
			OnDataChanged(EventArgs.Empty);
		}
		/// <summary>
		/// Runs only for column sets, since the collection is cast to that type. The working list
		/// is committed first so that the dialog lays out the current sets.
		/// </summary>
		private void SetVisualStyles()
		{
			GridEXTable t = ((GridEXColumnSetCollection)this.collection).Table;
			if (t != null)
			{
				CommitChangesToColumnSets();
				// the column sets designer: lays the table's columns out in sets, and restores the layout on Cancel
				DialogResult result;
				using (DlgCellLayout dialog = new DlgCellLayout())
				{
					result = dialog.SetSource(t.GridEX, t);
				}
				// On Cancel the collection reference is dropped, which leaves the page empty with
				// type None, and the tree is refreshed. On OK the working list is reloaded from
				// the live collection.
				if (result == DialogResult.Cancel)
				{
					collection = null;
					SetCollectionType();
					OnRefreshTree(EventArgs.Empty);
				}
				else
					SetCollectionType();
			}
		}

		/// <summary>
		/// The image is centred vertically; for example, a bounds height of 18 and a 16px image
		/// gives a top offset of 1. The text starts 2px after the image. An index of -1 paints only
		/// the background and the focus rectangle.
		/// </summary>
		private void listBox_DrawItem(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index > -1)
			{
				const int shift = 2;

				Rectangle rect = e.Bounds;
				int indent = rect.X + shift;
				if (this.itemImage != null)
				{
					e.Graphics.DrawImageUnscaled(this.itemImage, indent, e.Bounds.Top + (e.Bounds.Height - itemImage.Height) / 2);
					indent += this.itemImage.Width + shift;
				}

				TextFormat uiComboBoxDrawString = new TextFormat(true);
				// The text box runs from the indent to the right edge of the item, so its width
				// changes when the list is resized.
				Rectangle textBounds = new Rectangle(indent, e.Bounds.Y, e.Bounds.Right - indent, e.Bounds.Height);
				string itemText = ((GridEXValueListItem)this.listBox.Items[e.Index]).Text;
				
				// an item is drawn on one line
				itemText = itemText.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');
				uiComboBoxDrawString.DrawText(e.Graphics, itemText, textBounds, this.listBox.Font, e.ForeColor);
				uiComboBoxDrawString.Dispose();
			}
			
			if ((e.State & DrawItemState.Focus) != 0)
				e.DrawFocusRectangle();
		}
		private void listBox_Resize(object sender, EventArgs e)
		{
			// Repaints every item because each item's text bounds depend on the list's width.
			this.listBox.Refresh();
		}
		/// <summary>
		/// Loads the selected item into the property grid, or clears the grid when nothing is
		/// selected, and then refreshes the buttons and notifies listeners.
		/// </summary>
		private void listBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.listBox.SelectedIndex == -1)
				this.propertyGrid.SelectedObject = null;
			else
				this.propertyGrid.SelectedObject = ((GridEXValueListItem)this.listBox.SelectedItem).Value;

			OnSelectedObjectChanged(EventArgs.Empty);
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Each button's Tag is the string that toolBar_ButtonClick switches on, and ImageIndex
		/// picks from imageList. The list box is owner-drawn with a fixed item height, so
		/// listBox_DrawItem paints every row.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSFC));
			this.toolBar = new System.Windows.Forms.ToolBar();
			this.tbUseAlphabeticalSort = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.btAdd = new System.Windows.Forms.ToolBarButton();
			this.btRemove = new System.Windows.Forms.ToolBarButton();
			this.btClear = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
			this.btMoveUp = new System.Windows.Forms.ToolBarButton();
			this.btMoveDown = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
			this.btEditValueList = new System.Windows.Forms.ToolBarButton();
			this.btRulesVisual = new System.Windows.Forms.ToolBarButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.listBox = new System.Windows.Forms.ListBox();
			this.splitter = new System.Windows.Forms.Splitter();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.SuspendLayout();
			//
			// toolBar
			//
			this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {this.tbUseAlphabeticalSort,
																						this.toolBarButton1,
																						this.btAdd,
																						this.btRemove,
																						this.btClear,
																						this.toolBarButton2,
																						this.btMoveUp,
																						this.btMoveDown,
																						this.toolBarButton3,
																						this.btEditValueList,
																						this.btRulesVisual});
			this.toolBar.Divider = false;
			this.toolBar.DropDownArrows = true;
			this.toolBar.ImageList = this.imageList;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.ShowToolTips = true;
			this.toolBar.Size = new System.Drawing.Size(634, 26);
			this.toolBar.TabIndex = 3;
			this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
			//
			// tbUseAlphabeticalSort
			//
			this.tbUseAlphabeticalSort.ImageIndex = 7;
			this.tbUseAlphabeticalSort.Name = "tbUseAlphabeticalSort";
			this.tbUseAlphabeticalSort.Pushed = true;
			this.tbUseAlphabeticalSort.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbUseAlphabeticalSort.Tag = "UseAlphabeticalSort";
			//
			// toolBarButton1
			//
			this.toolBarButton1.Name = "toolBarButton1";
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// btAdd
			//
			this.btAdd.ImageIndex = 0;
			this.btAdd.Name = "btAdd";
			this.btAdd.Tag = "Add";
			this.btAdd.Text = "Add";
			//
			// btRemove
			//
			this.btRemove.ImageIndex = 1;
			this.btRemove.Name = "btRemove";
			this.btRemove.Tag = "Remove";
			this.btRemove.Text = "Remove";
			//
			// btClear
			//
			this.btClear.ImageIndex = 2;
			this.btClear.Name = "btClear";
			this.btClear.Tag = "Clear";
			this.btClear.Text = "Clear";
			//
			// toolBarButton2
			//
			this.toolBarButton2.Name = "toolBarButton2";
			this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// btMoveUp
			//
			this.btMoveUp.ImageIndex = 3;
			this.btMoveUp.Name = "btMoveUp";
			this.btMoveUp.Tag = "MoveUp";
			//
			// btMoveDown
			//
			this.btMoveDown.ImageIndex = 4;
			this.btMoveDown.Name = "btMoveDown";
			this.btMoveDown.Tag = "MoveDown";
			//
			// toolBarButton3
			//
			this.toolBarButton3.Name = "toolBarButton3";
			this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			//
			// btEditValueList
			//
			this.btEditValueList.Enabled = false;
			this.btEditValueList.ImageIndex = 5;
			this.btEditValueList.Name = "btEditValueList";
			this.btEditValueList.Tag = "EditValueList";
			this.btEditValueList.Text = "Edit Value List...";
			//
			// btRulesVisual
			//
			this.btRulesVisual.ImageIndex = 6;
			this.btRulesVisual.Name = "btRulesVisual";
			this.btRulesVisual.Tag = "VisualStyleDesigner";
			this.btRulesVisual.Text = "Visual Style Designer...";
			//
			// imageList
			//
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			//
			// listBox
			//
			this.listBox.Dock = System.Windows.Forms.DockStyle.Left;
			this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBox.FormattingEnabled = true;
			this.listBox.IntegralHeight = false;
			this.listBox.Location = new System.Drawing.Point(0, 26);
			this.listBox.Name = "listBox";
			this.listBox.Size = new System.Drawing.Size(175, 382);
			this.listBox.TabIndex = 4;
			this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
			this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
			this.listBox.Resize += new System.EventHandler(this.listBox_Resize);
			//
			// splitter
			//
			this.splitter.BackColor = System.Drawing.SystemColors.Control;
			this.splitter.Location = new System.Drawing.Point(175, 26);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(8, 382);
			this.splitter.TabIndex = 6;
			this.splitter.TabStop = false;
			//
			// propertyGrid
			//
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
			this.propertyGrid.Location = new System.Drawing.Point(183, 26);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(451, 382);
			this.propertyGrid.TabIndex = 7;
			this.propertyGrid.ToolbarVisible = false;
			this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
			//
			// JNSFC
			//
			this.Controls.Add(this.propertyGrid);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.listBox);
			this.Controls.Add(this.toolBar);
			this.Name = "JNSFC";
			this.Size = new System.Drawing.Size(634, 408);
			this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
