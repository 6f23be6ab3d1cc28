/*
 * Binds a list data source to a tree of Janus tables and rows and keeps the tree in step with the
 * source. Setting RootList or BindableRootList builds jnsm from the list, and setting RootTable
 * attaches the table; either one triggers Refresh, which rebuilds jnsa and then calls RebuildIRows
 * to create the grouped root row and, optionally, a non-grouped root row, each with its own
 * JanusRowManager. Expand, collapse, group, sort and filter calls run on rootRow between
 * SuspendIndex and ResumeIndex on rm. Table and field structure is derived from property
 * descriptors, where list-typed properties become child tables and all others become fields.
 * Protected virtual hooks let a subclass supply tables, fields, row caches and new data objects,
 * and be told of row changes. Row trees can be saved to flat lists of JanusRowCache and rebuilt
 * from them by level.
 */
namespace Janus.Web.Data {
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;
	using System.Reflection;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	using Janus.Web.Data.Internal;

	public partial class DataSourceManager {
		/// <summary>
		/// Handed to every cache made by GetRowCache through SetSaveFieldValues; Initialize sets it
		/// to true.
		/// </summary>
		private bool saveFieldValuesInCacheRow;
		private CheckedBehavior checkedBehavior;

		private GroupMode groupMode;
		/// <summary>
		/// Rebuilt by Refresh from either the sample list or the bindable root list; RebuildIRows
		/// builds row trees only when this and rootTable are both non-null.
		/// </summary>
		private JNSA jnsa;
		/// <summary>
		/// Grouped row tree. RebuildIRows disposes and replaces it, and SuspendDataBinding drops
		/// it; most public operations do nothing while it is null.
		/// </summary>
		private JanusRootRow rootRow;
		/// <summary>
		/// Second tree, built with the true flag, that exists only while hasNonGroupedView is set;
		/// AddRow and RefreshFilter update it alongside rootRow.
		/// </summary>
		private JanusRootRow nonGroupedRootRow;
		private IJanusTable rootTable;
		private BindableList bindableRootList;
		/// <summary>
		/// Recreated from RootList whenever the list changes and null when there is no list, in
		/// which case GetProperty and GetAllProperties return null.
		/// </summary>
		private JNSM jnsm;
		/// <summary>
		/// Relation name to JNSQ, filled lazily by FindListManager; a full Refresh notifies every
		/// entry and then discards the table.
		/// </summary>
		private Hashtable listManagerCache;
		private bool dynamicFiltering;

		/// <summary>
		/// Row manager over rootRow, present only while hasRowManager is set.
		/// </summary>
		private JanusRowManager rm;
		private JanusRowManager nonGroupedRm;

		private NewRowPosition newRowPosition;

		private GroupTotals groupTotals;
		private bool allowAddNew;
		private bool tableTotalRows;
		private bool allowChildTableGroups;
		private bool hasRowManager;
		private bool useSampleRows;
		private bool hasNonGroupedView;
		private BoundMode boundMode;
		private bool supportsSave;
		/// <summary>
		/// Backing list installed as RootList when BoundMode switches to Unbound.
		/// </summary>
		private List<JanusUnboundDataRow> unboundItems;
		private bool hierarchical;

		/// <summary>
		/// Initialize is virtual, so an override runs during construction, before the mode defaults
		/// below are assigned; at that point rootRow is still null, so the row manager created
		/// there wraps no tree.
		/// </summary>
		public DataSourceManager() {
			Initialize();
			this.boundMode = Janus.Web.Data.BoundMode.Bound;
			this.newRowPosition = NewRowPosition.TopRow;
			this.groupTotals = GroupTotals.Never;
			this.groupMode = GroupMode.Expanded;
		}

		/// <summary>
		/// Only raises the OnBeforeReset hook; no state is cleared here.
		/// </summary>
		internal void Reset() {
			OnBeforeReset();
		}
		protected virtual void OnBeforeReset() {
		}

		public bool UseSampleRows {
			get { return this.useSampleRows; }
			// A change runs a full Refresh; while on, Refresh and GetSubList feed the tree JNSV
			// items instead of the real source.
			set {
				if (this.useSampleRows == value)
					return;
				this.useSampleRows = value;
				this.Refresh(true);
			}
		}

		public BoundMode BoundMode {
			get { return this.boundMode; }
			// Undefined enum values throw. Each switch to Unbound installs a new, empty list, so
			// earlier unbound items are discarded; switching to Bound clears RootList. Both paths
			// go through the RootList setter and so refresh the tree.
			set {
				if (!Enum.IsDefined(typeof(BoundMode), value))
					throw new InvalidEnumArgumentException();

				if (this.boundMode == value)
					return;

				this.boundMode = value;

				if (this.boundMode == BoundMode.Bound) {
					this.RootList = null;
				} else {
					this.unboundItems = new List<JanusUnboundDataRow>();
					this.RootList = this.unboundItems;
				}
			}
		}

		public CheckedBehavior CheckedBehavior {
			get { return this.checkedBehavior; }
			set { this.checkedBehavior = value; }
		}

		public bool HasNonGroupedView {
			get {
				return this.hasNonGroupedView;
			}
			// Any existing non-grouped tree is disposed on every change. When enabled, the tree is
			// rebuilt only if a root table is set, while a new nonGroupedRm is created either way.
			set {
				if (this.hasNonGroupedView == value)
					return;

				if (this.nonGroupedRootRow != null) {
					this.nonGroupedRootRow.Dispose();
					this.nonGroupedRootRow = null;
				}

				this.hasNonGroupedView = value;

				if (this.hasNonGroupedView) {
					if (this.rootTable != null)
						this.nonGroupedRootRow = new JanusRootRow(this, true);
					this.nonGroupedRm = new JanusRowManager(this.nonGroupedRootRow, this, 0);
				}
			}
		}

		public virtual bool InvokeRequired {
			get { return false; }
		}

		/// <summary>
		/// A row is added to the grouped tree only after the root's children have loaded. If the
		/// row's factory has a hierarchical parent table, it goes to the parent of its own parent
		/// row, which must be a DataHolderRow; otherwise it goes into the root's Rows. The
		/// non-grouped tree, when present, always receives it.
		/// </summary>
		internal void AddRow(DataHolderRow rowToAdd) {
			if (this.rootRow != null && this.rootRow.ChildrenLoaded) {
				if (((JanusRow) rowToAdd).Factory != null && ((JanusRow) rowToAdd).Factory.ParentTable != null && ((JanusTableBase) ((JanusRow) rowToAdd).Factory.ParentTable).IsHierarchical()) {
					DataHolderRow parent = rowToAdd.ParentRow.ParentRow as DataHolderRow;
					parent.AddRow(rowToAdd);
				} else
					this.rootRow.Rows.AddRow(rowToAdd);
			}

			if (this.nonGroupedRootRow != null)
				this.nonGroupedRootRow.Rows.AddRow(rowToAdd);
		}

		/// <summary>
		/// Internal entry points such as this one forward to protected virtual hooks, so subclasses
		/// can react without the hook being callable from outside the assembly.
		/// </summary>
		internal void BeforeUpdateDataRow(object dataRow) {
			BeforeUpdateDataRowOverride(dataRow);
		}
		protected virtual void BeforeUpdateDataRowOverride(object dataRow) {
		}
		internal void ReinsertDataRow(object dataRow) {
			OnReinsertDataRowOverride(dataRow);
		}
		protected virtual void OnReinsertDataRowOverride(object dataRow) {
		}

		/// <summary>
		/// Goes through the HasRowManager property so that rm is actually created, and not just the
		/// flag set.
		/// </summary>
		protected virtual void Initialize() {
			this.HasRowManager = true;
			this.saveFieldValuesInCacheRow = true;
		}

		public bool SaveFieldValuesInCacheRow {
			get { return this.saveFieldValuesInCacheRow; }
			set { this.saveFieldValuesInCacheRow = value; }
		}

		public bool HasRowManager {
			get { return this.hasRowManager; }
			// Turning it on creates rm over the current rootRow at row index 0. RebuildIRows
			// recreates rm only when one already exists, so turning it off stops later rebuilds
			// from making a manager.
			set {
				if (this.hasRowManager == value)
					return;

				this.hasRowManager = value;
				if (this.hasRowManager) {
					this.rm = new JanusRowManager(this.rootRow, this, 0);
				} else {
					this.rm = null;
				}
			}
		}

		public bool AllowChildTableGroups {
			get { return this.allowChildTableGroups; }
			set { this.allowChildTableGroups = value; }
		}

		public JanusRowManager RowManager {
			get { return this.rm; }
		}

		public JanusRowManager NonGroupedRowManager {
			get { return this.nonGroupedRm; }
		}

		public bool DynamicFiltering {
			get { return this.dynamicFiltering; }
			set { this.dynamicFiltering = value; }
		}

		public GroupMode GroupMode {
			get { return this.groupMode; }
			set {
				// Undefined values throw, and Default is stored as Expanded, so the getter never
				// returns Default.
				if (!Enum.IsDefined(typeof(GroupMode), value))
					throw new InvalidEnumArgumentException();
				if (value == GroupMode.Default)
					value = GroupMode.Expanded;
				this.groupMode = value;
			}
		}

		public IJanusTable RootTable {
			get { return this.rootTable; }
			// Assigning the same instance does nothing. The old table's back reference is cleared
			// before the new table is pointed at this manager, and a full refresh then rebuilds
			// jnsa and the row trees for the new table.
			set {
				if (this.rootTable == value)
					return;

				if (this.rootTable != null) {
					this.rootTable.DataSourceManager = null;
				}

				this.rootTable = value;

				if (this.rootTable != null)
					this.rootTable.DataSourceManager = this;

				this.RootTableChanged();
			}
		}

		internal void SourceFieldChanged(IJanusField field, IJanusValueItemCollection valueList) {
			// Forwarded only while the grouped tree exists; the non-grouped tree is not told.
			if (this.rootRow != null) {
				this.rootRow.SourceFieldChanged(field, valueList);
			}
		}

		private void RootTableChanged() {
			this.Refresh(true);
		}

		/// <summary>
		/// Drops only the grouped tree; rm, jnsa and the non-grouped tree stay in place until
		/// ResumeDataBinding rebuilds the trees from the existing jnsa.
		/// </summary>
		public void SuspendDataBinding() {
			if (this.rootRow != null) {
				this.rootRow.Dispose();
				this.rootRow = null;
			}
		}

		public void ResumeDataBinding() {
			this.RebuildIRows();
		}

		public JanusDataRow AddItem() {
			return this.AddItem(-1);
		}

		/// <summary>
		/// Allowed only in Unbound mode. The underlying object is captured right after BeginEdit,
		/// so that once SetDefaultValues and Add have run, FindDataRow can locate the JanusDataRow
		/// that wraps it. An index of -1, as passed by the parameterless overload, is handed
		/// unchanged to Add. Returns null when there is no tree.
		/// </summary>
		public JanusDataRow AddItem(int index) {
			if (this.boundMode != Janus.Web.Data.BoundMode.Unbound)
				throw new InvalidOperationException();

			if (this.rootRow != null)
			{
				JanusNewDataRow row = this.rootRow.NewRow;
				row.BeginEdit();
				object dataRow = row.InternalDataRow;

				this.SetDefaultValues(row);

				row.Add(index);
				JanusDataRow result = (JanusDataRow) this.FindDataRow(dataRow);
				return result;
			}
			
			return null;
		}

		protected virtual void SetDefaultValues(JanusNewDataRow dataRow) {
		}

		public JanusDataRow AddItem(JanusDataRow parentRow, JanusTableBase table) {
			return this.AddItem(-1, parentRow, table);
		}

		/// <summary>
		/// A null parent is accepted only for the root table or a null table, and becomes a root
		/// add. With no table given, a self-referencing child list reuses the parent's own table;
		/// otherwise the first child table is used, and a parent without child tables throws.
		/// Returns null when the parent has no table row for that table, or when that row has no
		/// Rows.
		/// </summary>
		public JanusDataRow AddItem(int index, JanusDataRow parentRow, JanusTableBase table) {
			if (parentRow == null) {
				if (table == null || table == this.rootTable)
					return this.AddItem(index);

				throw new InvalidOperationException();
			}

			if (table == null) {
				if (((JanusRow) parentRow).Factory.HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
					table = parentRow.Table;
				else {
					if (((JanusRow) parentRow).Factory.ChildTables.Count == 0)
						throw new InvalidOperationException();
					table = ((JanusRow) parentRow).Factory.ChildTables[0] as JanusTableBase;
				}
			}

			JanusTableRow tableRow = null;
			foreach(JanusTableRow childRow in parentRow.Rows) {
				if (childRow.Table == table) {
					tableRow = childRow;
					break;
				}
			}

			if (tableRow != null && tableRow.Rows != null)
				return (JanusDataRow) tableRow.Add(index);

			return null;
		}

		public void ClearItems() {
			// Unbound mode only; the list is cleared first and then the tree is rebuilt from it.
			if (this.boundMode == Janus.Web.Data.BoundMode.Unbound) {
				this.RootList.Clear();
				this.Refresh(true);
			}
			else
				throw new InvalidOperationException();
		}

		public BindableList BindableRootList {
			get { return this.bindableRootList; }
			// jnsm is rebuilt from the new list before the refresh, because Refresh and the
			// structure methods read from it.
			set {
				if (this.bindableRootList == value)
					return;

				this.bindableRootList = value;
				if (this.RootList != null) {
					this.jnsm = new JNSM(this.RootList, this);
				} else {
					this.jnsm = null;
				}
				this.Refresh(true);
			}
		}

		public IList RootList {
			get {
				if (this.bindableRootList != null)
					return this.bindableRootList.List;
				return null;
			}
			// Compared against the current inner list, not against the wrapper; any other value is
			// wrapped in a new BindableList.
			set {
				if (this.RootList == value)
					return;

				this.bindableRootList = new BindableList(value);

				if (this.RootList != null) {
					this.jnsm = new JNSM(this.RootList, this);
				} else {
					this.jnsm = null;
				}

				this.Refresh(true);
			}
		}

		/// <summary>
		/// Looks up the item properties at the relation path and finds the name ignoring case; null
		/// when there is no jnsm.
		/// </summary>
		internal PropertyDescriptor GetProperty(string name, PropertyDescriptor[] relations) {
			if (this.jnsm != null) {
				PropertyDescriptorCollection descriptors = this.jnsm.GetItemProperties(relations);
				return descriptors.Find(name, true);
			}
			return null;
		}
		internal PropertyDescriptorCollection GetAllProperties(PropertyDescriptor[] relations) {
			if (this.jnsm != null) {
				PropertyDescriptorCollection descriptors = this.jnsm.GetItemProperties(relations);
				return descriptors;
			}
			return null;
		}

		/// <summary>
		/// With refreshAll, the root table is notified, the old jnsa is disposed and rebuilt (from
		/// three JNSV items in sample mode, otherwise from the bindable list), and every cached
		/// list manager is notified and dropped. Without a root table, jnsa stays null and
		/// RebuildIRows builds no tree. Both paths end by rebuilding the row trees.
		/// </summary>
		public void Refresh(bool refreshAll) {
			if (refreshAll) {
				if (this.rootTable != null)
					((JanusTableBase) this.rootTable).RootTableChanged();

				if (this.jnsa != null) {
					this.jnsa.Dispose();
					this.jnsa = null;
				}

				if (this.rootTable != null) {
					if (this.useSampleRows) {
						ArrayList sampleTable = new ArrayList();
						sampleTable.Add(new JNSV());
						sampleTable.Add(new JNSV());
						sampleTable.Add(new JNSV());
						this.jnsa = new JNSA(this, this.rootTable);
						this.jnsa.SetLm(new BindableList(sampleTable));
					} else if (this.bindableRootList != null) {
						this.jnsa = new JNSA(this, this.rootTable);
						this.jnsa.SetLm(this.bindableRootList);
					}
				}

				if (this.listManagerCache != null) {
					foreach(JNSQ listManager in this.listManagerCache.Values) {
						listManager.listChanged();
					}
					this.listManagerCache.Clear();
					this.listManagerCache = null;
				}
			}

			this.RebuildIRows();
		}

		/// <summary>
		/// Old trees are disposed before new ones are built. rm is recreated from its own
		/// CurrentRowIndex so that the position carries over: a manager at row 7 is replaced by one
		/// starting at 7. Listeners receive ChildRowReset on the new root only when a tree was
		/// built.
		/// </summary>
		private void RebuildIRows() {
			if (this.rootRow != null) {
				this.rootRow.Dispose();
				this.rootRow = null;
			}
			if (this.nonGroupedRootRow != null) {
				this.nonGroupedRootRow.Dispose();
				this.nonGroupedRootRow = null;
			}
			if (this.jnsa != null && this.rootTable != null) {
				this.rootRow = new JanusRootRow(this, false);
				this.rootRow.LoadChildRows();
				if (this.hasNonGroupedView) {
					this.nonGroupedRootRow = new JanusRootRow(this, true);
					this.nonGroupedRm = new JanusRowManager(this.nonGroupedRootRow, this, 0);
					this.OnNonGroupRowManagerChange();
				}
			}
			if (this.hasRowManager) {
				int firstRow = 0;
				if (this.rm != null) {
					firstRow = this.rm.CurrentRowIndex;
					this.rm = new JanusRowManager(this.rootRow, this, firstRow);
				}
			}
			if (this.rootRow != null)
				OnRowChange(this.rootRow, RowChangeType.ChildRowReset);
		}

		/// <summary>
		/// Exposes jnsa to the rest of the assembly.
		/// </summary>
		[SpecialName]
		internal JNSA LM() {
			return this.jnsa;
		}

		public JanusRootRow RootRow {
			get { return this.rootRow; }
		}

		public JanusRow NonGroupedRootRow {
			get { return this.nonGroupedRootRow; }
		}

		/// <summary>
		/// In Unbound mode, a parent without an external child list gets a fresh
		/// JanusUnboundDataRow. Otherwise the CreateNewRow hook is asked for one, and a null answer
		/// lets parentRow.SetDataRow fill the new row instead. A non-null object becomes
		/// InternalDataRow and marks the row as holding data.
		/// </summary>
		internal void LoadExternalList(JanusNewDataRow dataRow, TableListHolderRow parentRow) {

			object dataObject = null;

			if (this.boundMode == BoundMode.Unbound && !parentRow.HasExternalChildList) {
				dataObject = new JanusUnboundDataRow(null);
			} else {
				dataObject = this.CreateNewRow(dataRow);
			}

			if (dataObject == null)
				parentRow.SetDataRow(dataRow);
			else {
				dataRow.InternalDataRow = dataObject;
				dataRow.HasData = true;
			}
		}

		protected virtual object CreateNewRow(JanusNewDataRow row) {
			return null;
		}

		internal string GetOutlookRangeName(OutlookDateRange range) {
			return this.GetNameOfOutlookRange(range);
		}

		protected virtual string GetNameOfOutlookRange(OutlookDateRange range) {
			return string.Empty;
		}

		/// <summary>
		/// rm indexing is suspended around the change to the tree and resumed afterward; the
		/// expand, group, sort and filter methods below use the same pattern.
		/// </summary>
		public void CollapseDataRows(JanusTableBase table) {
			if (this.rootRow != null) {
				if (this.rm != null) this.rm.SuspendIndex();
				this.rootRow.CollapseDataRows(table);
				if (this.rm != null) this.rm.ResumeIndex();
			}
		}

		public void ExpandDataRows(JanusTableBase table) {
			if (this.rootRow != null) {
				if (this.rm != null) this.rm.SuspendIndex();
				this.rootRow.ExpandDataRows(table);
				if (this.rm != null) this.rm.ResumeIndex();
			}
		}

		/// <summary>
		/// jnsa is passed as the top JanusRow, and the private overload walks the Rows collection
		/// of every row below it recursively.
		/// </summary>
		public void LoadAllDataRows() {
			if (this.jnsa != null) {
				if (this.rm != null) this.rm.SuspendIndex();
				this.LoadAllDataRows(this.jnsa);
				if (this.rm != null) this.rm.ResumeIndex();
			}
		}

		private void LoadAllDataRows(JanusRow row) {
			if (row.Rows != null) {
				foreach (JanusRow childRow in row.Rows) {
					this.LoadAllDataRows(childRow);
				}
			}
		}

		protected virtual void GroupComputeStart() {
		}

		protected virtual void GroupComputeEnd() {
		}

		/// <summary>
		/// The hooks bracket the work in this order: start hook, suspend index, group, resume
		/// index, end hook.
		/// </summary>
		internal void GroupMe(JanusTableBase table) {
			if (this.rootRow == null) return;
			this.GroupComputeStart();
			if (this.rm != null) this.rm.SuspendIndex();
			this.rootRow.GroupMe(table);
			if (this.rm != null) this.rm.ResumeIndex();
			this.GroupComputeEnd();
		}

		internal void SortMe(JanusTableBase tableToBeSorted) {
			// Unlike the other wrappers, this suspends and resumes the index even when there is no
			// tree.
			if (this.rm != null) this.rm.SuspendIndex();
			if (this.rootRow != null) this.rootRow.RefreshSort(tableToBeSorted);
			if (this.rm != null) this.rm.ResumeIndex();
		}

		/// <summary>
		/// Each manager that exists is refreshed and then its own change hook is raised.
		/// </summary>
		internal void RowManagerNotifyChange() {
			if (this.rm != null) {
				this.rm.Refresh();
				this.OnRowManagerChange();
			}
			if (this.nonGroupedRm != null) {
				this.nonGroupedRm.Refresh();
				this.OnNonGroupRowManagerChange();
			}
		}

		public void ExpandGroups() {
			if (this.rootRow != null) {
				if (this.RowManager != null) this.RowManager.SuspendIndex();
				// Expand receives null here, whereas ExpandGroup passes one specific group.
				this.rootRow.Expand(null);
				if (this.RowManager != null) this.RowManager.ResumeIndex();
			}
		}

		public void CollapseGroups() {
			if (this.rootRow != null) {
				if (this.RowManager != null) this.RowManager.SuspendIndex();
				this.rootRow.Collapse(null);
				if (this.RowManager != null) this.RowManager.ResumeIndex();
			}
		}

		public void ExpandGroup(JanusGroupBase group) {
			if (this.rootRow != null) {
				if (this.rm != null) this.rm.SuspendIndex();
				this.rootRow.Expand(group);
				if (this.rm != null) this.rm.ResumeIndex();
			}
		}

		public void CollapseGroup(JanusGroupBase group) {
			if (this.rootRow != null) {
				if (this.rm != null) this.RowManager.SuspendIndex();
				this.rootRow.Collapse(group);
				if (this.rm != null) this.RowManager.ResumeIndex();
			}
		}

		public void Dispose() {
		}

		public void CreateTableStructure() {
			this.CreateTableStructure(false);
		}

		/// <summary>
		/// Builds the root table from jnsm with no parent and no relation path, keys it by the list
		/// name, and assigns it through RootTable so that the tree refreshes. Nothing happens when
		/// there is no source list or CreateTable returns null.
		/// </summary>
		public void CreateTableStructure(bool hierarchical) {
			if (this.bindableRootList != null) {
				JanusTableBase table = this.CreateTable(null, this.jnsm, hierarchical, string.Empty, null);
				if (table != null) {
					((IJanusTable) table).Key = this.jnsm.GetListName(null);
					this.RootTable = table;
				}
			}
		}

		/// <summary>
		/// Collects the table chain with the root first, then resolves each level's DataMember,
		/// ignoring case, to a list property of the level above. For the chain Root, Orders, Lines,
		/// relationsPD holds the Orders and Lines descriptors. Of the properties at the full path,
		/// list properties are kept only for internal calls, and the others only when
		/// includeCollections is set.
		/// </summary>
		internal PropertyDescriptor[] GetKeyPD(IJanusTable table, bool includeCollections, bool internalCall) {
			if (table.DataSourceManager != this)
				throw new InvalidOperationException("CreateTableStructure is called for an IJanusTable object that does not belong to the current datasourcemanager");

			if (this.RootList != null) {
				JNSM jnsmLocal = new JNSM(this.RootList, this);

				ArrayList relations = new ArrayList();
				IJanusTable parentTable = table;
				while (parentTable != null) {
					relations.Insert(0, parentTable);
					parentTable = parentTable.ParentTable;
				}
				PropertyDescriptorCollection temp = null;
				PropertyDescriptor[] relationsPD = new PropertyDescriptor[relations.Count - 1];
				PropertyDescriptor[] currentPds = null;

				if (relations.Count <= 1) {
					temp = jnsmLocal.GetItemProperties(null);
				} else {
					for (int i = 1; i < relations.Count; i++) {
						temp = jnsmLocal.GetItemProperties(currentPds);
						foreach (PropertyDescriptor pd in temp) {
							if (IsTableProperty(pd)) {
								if (String.Compare(pd.Name, ((IJanusTable)relations[i]).DataMember, true) == 0) {
									relationsPD[i - 1] = pd;
									currentPds = new PropertyDescriptor[i];
									for (int j = 0; j < i; j++) {
										currentPds[j] = relationsPD[j];
									}
								}
							}
						}
					}
					temp = jnsmLocal.GetItemProperties(relationsPD);
				}

				if (temp != null)
				{
					ArrayList al = new ArrayList();

					foreach (PropertyDescriptor pd in temp)
					{
						if (IsTableProperty(pd))
						{
							if (internalCall)
								al.Add(pd);
						}
						else if (includeCollections)
							al.Add(pd);
					}

					PropertyDescriptor[] results = new PropertyDescriptor[al.Count];
					for (int i = 0; i < al.Count; i++)
						results[i] = (PropertyDescriptor)al[i];
					return results;
				}
			}

			return null;
		}

		/// <summary>
		/// List properties are skipped because they become child tables. Every other descriptor
		/// yields one field from the CreateJanusField hook, initialized from the descriptor, given
		/// jnsm's source for the table, and added to the table's Fields.
		/// </summary>
		internal void CreateFields(JNSM jnsm, IJanusTable tableToBeBuilt, IList list) {
			List<JanusFieldBase> fields = new List<JanusFieldBase>();
			foreach (PropertyDescriptor pd in list) {
				if (IsTableProperty(pd))
					continue;

				JanusFieldBase field = this.CreateJanusField();

				field.Initialize(pd);
				if (jnsm != null) field.SetSource(jnsm.SourceField(tableToBeBuilt));

				fields.Add(field);
				tableToBeBuilt.Fields.Add(field);
			}
		}

		internal DataTable GetDataTable(IList list) {
			return GetDataTableCore(list);
		}

		protected virtual DataTable GetDataTableCore(IList list) {
			return null;
		}


		/// <summary>
		/// Resolves the path as GetKeyPD does, but ignores array-typed lists, and sizes relationsPD
		/// to the full chain so that its last slot can hold each child list. For the chain Root,
		/// Orders, it reads the properties of the Orders items, and each non-array list property P
		/// there becomes a child table of localTable with the path Orders, P.
		/// </summary>
		internal void RebuildTableStructure(IJanusTable localTable) {
			if (localTable.DataSourceManager != this)
				throw new InvalidOperationException("CreateTableStructure is called for an IJanusTable object that does not belong to the current datasourcemanager");

			if (this.RootList != null) {
				JNSM jnsmLocal = new JNSM(this.RootList, this);

				ArrayList relations = new ArrayList();
				IJanusTable parentTable = localTable;
				while (parentTable != null) {
					relations.Insert(0, parentTable);
					parentTable = parentTable.ParentTable;
				}
				PropertyDescriptor[] relationsPD = new PropertyDescriptor[relations.Count];
				PropertyDescriptorCollection temp = null;

				if (relations.Count <= 1) {
					temp = jnsmLocal.GetItemProperties(null);
				} else {
					PropertyDescriptorCollection pdc = null;
					PropertyDescriptor[] currentPds = null;
					for (int i = 1; i < relations.Count; i++) {
						pdc = jnsmLocal.GetItemProperties(currentPds);
						foreach (PropertyDescriptor pd in pdc) {
							if (IsTableProperty(pd)
								&& pd.PropertyType.IsArray == false
								&& String.Compare(pd.Name, ((IJanusTable)relations[i]).DataMember, true) == 0) {
								relationsPD[i - 1] = pd;
								currentPds = new PropertyDescriptor[i];
								for (int j = 0; j < i; j++) {
									currentPds[j] = relationsPD[j];
								}
							}
						}
					}
					// We must keep the relations above the local level. If the relations include the local
					// level's collection, we must take the parent relations of local level.
					currentPds = new PropertyDescriptor[relationsPD.Length - 1];		// We get the parent collection here
					for (int i = 0; i < currentPds.Length; i++)
						currentPds[i] = relationsPD[i];
					temp = jnsmLocal.GetItemProperties(currentPds);	// And get it
				}

				if (temp != null) {
					foreach (PropertyDescriptor pd in temp) {
						if (IsTableProperty(pd)
							&& pd.PropertyType.IsArray == false
							) {
							relationsPD[relationsPD.Length - 1] = pd;
							this.CreateTable(localTable, jnsmLocal, true, pd.Name, relationsPD);
						}
					}
				}
			}
		}

		/// <summary>
		/// The table is added to its parent before Initialize. Fields come from the properties at
		/// the relation path. When hierarchical, each non-array list property other than the
		/// table's Key recurses with the path extended by that property. A property equal to, or
		/// named like, one already on the path returns null for this table, which stops endless
		/// nesting such as Orders exposing Customers again. Any exception, or a null property list,
		/// also yields null.
		/// </summary>
		private JanusTableBase CreateTable(IJanusTable parentTable, JNSM jnsmLocal, bool hierarchical, string propertyName, PropertyDescriptor[] relations) {

			IJanusTable newTable;
			PropertyDescriptorCollection temp;

			try {
				newTable = this.CreateJanusTable();
				if (parentTable != null)
					parentTable.ChildTables.Add(newTable);

				newTable.Initialize(propertyName);
				newTable.TableCaption = jnsmLocal.GetListName(relations);

				temp = jnsmLocal.GetItemProperties(relations);

				if (temp != null) {
					this.CreateFields(jnsmLocal, newTable, temp);

					foreach (PropertyDescriptor propertyDescriptor in temp) {
						if (IsTableProperty(propertyDescriptor)
							&& propertyDescriptor.PropertyType.IsArray == false
							) {
							if (!hierarchical || propertyDescriptor.Name == newTable.Key)
								continue;

							PropertyDescriptor[] newRelations;
							if (relations == null) {
								newRelations = new PropertyDescriptor[1];
								newRelations[0] = propertyDescriptor;
							} else {
								foreach(PropertyDescriptor relation in relations) {
									if (relation.Equals(propertyDescriptor))
										return null;
									if (relation.Name == propertyDescriptor.Name)
										return null;
								}

								newRelations = new PropertyDescriptor[relations.Length + 1];
								relations.CopyTo(newRelations, 0);
								newRelations[relations.Length] = propertyDescriptor;
							}

							this.CreateTable(newTable, jnsmLocal, hierarchical, propertyDescriptor.Name, newRelations);
						}
					}
					return (JanusTableBase) newTable;
				}
			} catch {
				return null;
			}
			return null;
		}

		/// <summary>
		/// Culture handed to JNST when GetNonDuplicatedList collects field values.
		/// </summary>
		public virtual CultureInfo CurrentCulture {
			get { return CultureInfo.CurrentCulture; }
		}

		/// <summary>
		/// Types assignable to IList or IListSource count as child lists: a List of orders is a
		/// table, a string is not. byte[] is an IList but is kept as a field.
		/// </summary>
		private static bool IsTableProperty(PropertyDescriptor propertyDescriptor) {
			if (typeof(IList).IsAssignableFrom(propertyDescriptor.PropertyType) ||
				typeof(IListSource).IsAssignableFrom(propertyDescriptor.PropertyType)) {
				if (propertyDescriptor.PropertyType == typeof(byte[]))
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Hits are served from the cache keyed by relation name. On a miss, the child relations of
		/// the row's DataTable are scanned, ignoring case, and a matching JNSQ is created and
		/// cached. No match returns null and is not cached, so the same miss is scanned again on
		/// the next call.
		/// </summary>
		private JNSQ FindListManager(DataRowView dataRow, string relation) {
			if (this.listManagerCache == null)
				this.listManagerCache = new Hashtable();
			JNSQ listManager = (JNSQ) this.listManagerCache[relation];
			if (listManager == null) {
				DataTable childTable = dataRow.Row.Table;
				foreach (DataRelation childRelation in childTable.ChildRelations) {
					if (String.Compare(childRelation.RelationName, relation, true) == 0) {
						listManager = new JNSQ(this, childRelation);
						listManager.DataSourceManager = this;
						this.listManagerCache.Add(relation, listManager);
					}
				}
			}
			return listManager;
		}

		/// <summary>
		/// Sources are tried in order. Sample mode gives three JNSV items at the root, one for each
		/// non-hierarchical child table, and none otherwise. A null row gives the root list.
		/// Unbound mode gives an empty list or the factory's list. Next come the GetCustomChildList
		/// hook, the row's own child list for a row of the same table, and a DataRelation for
		/// DataRowView rows. Last come the factory list, the DataHolderRow list and the table's
		/// child list.
		/// </summary>
		internal BindableList GetSubList(JanusRow row, JanusTableBase table) {
			ArrayList temp;

			if (this.useSampleRows) {
				temp = new ArrayList();
				if (row == null) {
					temp.Add(new JNSV());
					temp.Add(new JNSV());
					temp.Add(new JNSV());
				}
				else if (!table.IsHierarchical())
					temp.Add(new JNSV());

				return new BindableList(temp);
			}

			if (row == null) {
				return this.bindableRootList;
			}

			if (this.boundMode == Janus.Web.Data.BoundMode.Unbound) {
				if (table.HasExternalData() == false)
					return new BindableList(new List<JanusUnboundDataRow>());
				return new BindableList(table.Factory.GetList(row) as IList);
			}

			IList listObject = null;
			if (table.HasExternalData() == false && ((IJanusTable) table).HierarchicalMode != Janus.Web.Data.HierarchicalMode.SelfReferencing) {
				listObject = this.GetCustomChildList(row, table);
				if (listObject != null)
					return new BindableList(listObject);
			}

			object dataRow = row.DataRow;
			string relation = string.Empty;
			if (row.Table == table) {
				DataHolderRow datarow = row as DataHolderRow;
				if (datarow != null)
					return new BindableList(datarow.GetChildList());
				return null;
			}
			relation = ((IJanusTable) table).DataMember;

			DataRowView firstRow = dataRow as DataRowView;
			if (firstRow != null) {
				JNSQ jnsq = this.FindListManager(firstRow, relation);
				if (jnsq != null)
					listObject = jnsq.GetItemList(firstRow);
			}

			if (listObject == null) {

				if (table.HasExternalData() && table.Factory != null)
					listObject = JNSP.UnWrap(table.Factory.GetList(row.DataRow));
				else if (row is DataHolderRow)
					listObject = ((DataHolderRow)row).GetChildList((IJanusTable) table);
				else
					listObject = table.GetChildList(dataRow);
			}

			if (listObject != null)
				return new BindableList(listObject);

			return null;
		}

		/// <summary>
		/// Consulted only for tables without external data that are not SelfReferencing; null falls
		/// through to the built-in lookups.
		/// </summary>
		protected virtual IList GetCustomChildList(JanusRow row, JanusTableBase childTable) {
			return null;
		}

		internal void RefreshFilter(JanusTableBase table) {
			if (this.rootRow != null) {
				if (this.rm != null) this.rm.SuspendIndex();
				this.rootRow.RefreshFilter(table);
				if (this.rm != null) this.rm.ResumeIndex();
			}
			// The non-grouped tree is refreshed outside the index suspension.
			if (this.nonGroupedRootRow != null)
				this.nonGroupedRootRow.RefreshFilter(table);
		}

		public bool Hierarchical {
			get { return this.hierarchical; }
			set { this.hierarchical = value; }
		}

		protected virtual JanusTableBase CreateJanusTable() {
			return new JanusTableBase();
		}

		protected virtual JanusFieldBase CreateJanusField() {
			return new JanusFieldBase();
		}

		protected virtual void OnRowChanged(JanusRow row) {
		}

		/// <summary>
		/// Matched by reference, so a manager that belongs to neither view raises nothing.
		/// </summary>
		internal void RowManagerChanged(JanusRowManager rm) {
			if (rm == this.rm)
				this.OnRowManagerChange();
			else if (rm == this.nonGroupedRm)
				this.OnNonGroupRowManagerChange();
		}

		protected virtual void OnRowManagerChange() {
		}

		protected virtual void OnNonGroupRowManagerChange() {
		}

		public GroupTotals GroupTotalRows {
			get { return this.groupTotals; }
			set {
				// Undefined values throw and Default is stored as Never. A real change refreshes
				// only rm, not the non-grouped manager.
				if (!Enum.IsDefined(typeof(GroupTotals), value))
					throw new InvalidEnumArgumentException();
				if (value == GroupTotals.Default)
					value = GroupTotals.Never;

				if (value == this.groupTotals)
					return;

				this.groupTotals = value;
				if (this.rm != null) {
					this.rm.Refresh();
					this.OnRowManagerChange();
				}
			}
		}

		/// <summary>
		/// Virtual rows always return true. Otherwise an expanded row asks OnCollapsingRow and a
		/// collapsed row asks OnExpandingRow, and that hook's answer is returned.
		/// </summary>
		internal bool ExpandingRow(JanusRow row) {
			if (!row.IsVirtualRow())
				if (row.Expanded) {
					return this.OnCollapsingRow(row);
				} else {
					return this.OnExpandingRow(row);
				}
			return true;
		}

		protected virtual bool OnCollapsingRow(JanusRow row) {
			return true;
		}

		protected virtual bool OnExpandingRow(JanusRow row) {
			return true;
		}

		protected virtual void OnRowExpanded(JanusRow row) {
		}

		protected virtual void OnRowCollapsed(JanusRow row) {
		}

		/// <summary>
		/// Virtual rows raise nothing; other rows raise OnRowExpanded or OnRowCollapsed according
		/// to their current Expanded value.
		/// </summary>
		internal void RowExpChanged(JanusRow row) {
			if (!row.IsVirtualRow())
				if (row.Expanded) {
					this.OnRowExpanded(row);
				} else {
					this.OnRowCollapsed(row);
				}
		}

		public NewRowPosition NewRowPosition {
			get { return this.newRowPosition; }
			set {
				// Undefined values throw and Default is stored as TopRow; a real change notifies
				// both row managers.
				if (!Enum.IsDefined(typeof(NewRowPosition), value))
					throw new InvalidEnumArgumentException();

				if (value == NewRowPosition.Default)
					value = NewRowPosition.TopRow;

				if (newRowPosition == value)
					return;

				this.newRowPosition = value;
				this.RowManagerNotifyChange();
			}
		}

		public bool AllowAddNew {
			get { return this.allowAddNew; }
			set {
				if (this.allowAddNew == value)
					return;
				this.allowAddNew = value;
				this.RowManagerNotifyChange();
			}
		}

		/// <summary>
		/// isVirtual is the root row the change came from. It is matched by reference to pick the
		/// grouped or the non-grouped manager, and changes from any other root are ignored.
		/// </summary>
		internal void HandleRowChanged(JanusRow row, RowChangeType change, JanusRootRow isVirtual) {
			if (isVirtual == this.RootRow) {
				if (this.rm != null)
					this.rm.HandleRowChanged(row, change);
				this.OnRowChange(row, change);
			} else if (isVirtual == this.NonGroupedRootRow) {
				if (this.nonGroupedRm != null)
					this.nonGroupedRm.HandleRowChanged(row, change);
				this.OnRowChange(row, change);
			}
		}

		/// <summary>
		/// Re-sorts the table in the grouped tree; the parentDataRow argument is not used here.
		/// </summary>
		public virtual void SourceListReset(object parentDataRow, JanusTableBase table) {
			this.rootRow.RefreshSort(table);
		}

		internal bool IncludeTotalRow() {
			return this.IncludeTotalRowInRowManager();
		}

		protected virtual bool IncludeTotalRowInRowManager() {
			return true;
		}

		protected virtual void OnRowChange(JanusRow row, RowChangeType change) {
		}

		public bool TableTotalRows {
			get { return this.tableTotalRows; }
			set {
				if (this.tableTotalRows == value)
					return;
				this.tableTotalRows = value;
				this.RowManagerNotifyChange();
			}
		}

		internal void FillExternalData(JanusRow row) {
			this.OnFetchExternalData(row);
		}

		protected virtual void OnFetchExternalData(JanusRow row) {
		}

		internal void ReleaseExternalData(JanusRow row) {
			this.OnReleaseExternalData(row);
		}

		protected virtual void OnReleaseExternalData(JanusRow row) {
		}
		/// <summary>
		/// Searches depth-first through the table tree. The root table is searched in rootRow
		/// first, then each child table in order, and the first match wins.
		/// </summary>
		public JanusRow FindDataRow(object dataRow) {
			return this.FindDataRow(dataRow, (JanusTableBase) this.rootTable);
		}

		private JanusRow FindDataRow(object dataRow, JanusTableBase rootTable) {
			if (rootTable == null || this.rootRow == null || dataRow == null) return null;
			JanusRow result = null;
			result = this.rootRow.FindDataRowInTable(dataRow, (IJanusTable) rootTable);
			if (result == null) {
				foreach (JanusTableBase childTable in ((IJanusTable) rootTable).ChildTables) {
					JanusRow temp = this.FindDataRow(dataRow, childTable);
					if (temp != null)
						return temp;
				}
			}
			return result;
		}

		/// <summary>
		/// Each search restarts from the previous hit until NextRow returns null, so results come
		/// back in tree order.
		/// </summary>
		public JanusRow[] FindAll(JanusConditionBase condition) {
			ArrayList temp = new ArrayList();
			JanusRow temp2 = null;
			while (true) {
				temp2 = this.NextRow(condition, temp2);
				if (temp2 == null) break;
				temp.Add(temp2);
			}
			JanusRow[] result = new JanusRow[temp.Count];
			temp.CopyTo(result);
			return result;
		}


		public JanusRow FindRow(JanusConditionBase condition, JanusRow start, int direction) {
			return this.FindRow(condition, start, direction, true);
		}

		/// <summary>
		/// Grouping and sorting are applied to the enumeration when the condition's table is
		/// hierarchical or has a parent. A direction of 1 scans forward and any other value scans
		/// backward. A non-null start is itself skipped: with rows A, B, C and start B, forward
		/// checks only C and backward checks only A. A start that is not in the enumeration gives
		/// null.
		/// </summary>
		public JanusRow FindRow(JanusConditionBase condition, JanusRow start, int direction, bool includeFilteredRows) {
			if (this.rootRow == null)
				return null;

			JanusTableBase rootTable = condition.GetTable();
			bool doGroupSortForTheTable = false;
			if (rootTable != null && rootTable.IsHierarchical())
				doGroupSortForTheTable = true;
			if (rootTable != null && ((IJanusTable) rootTable).ParentTable != null)
				doGroupSortForTheTable = true;
			JanusRow[] allRows = this.rootRow.CreateRowEnumerator(rootTable, doGroupSortForTheTable, includeFilteredRows, true);

			bool startRow = (start == null);
			if (direction == 1) {
				for (int i = 0; i < allRows.Length; i++) {
					JanusRow currentRow = allRows[i];
					if (startRow) {
						if (condition.Check(currentRow))
							return currentRow;
					} else {
						startRow = (currentRow == start);
					}
				}
				return null;
			}

			for (int i = allRows.Length - 1; i >= 0; i--) {
				JanusRow currentRow = allRows[i];
				if (startRow) {
					if (condition.Check(currentRow))
						return currentRow;
				} else {
					startRow = (currentRow == start);
				}
			}

			return null;
		}

		/// <summary>
		/// Rows of tables related to the condition's table, by IsAnyMemberOf, are advanced with
		/// NextRow and others with NextRowLoaded; rows that are not data rows always use NextRow.
		/// Only rows of exactly the condition's table that pass Check are returned, and a data row
		/// without a table ends the search.
		/// </summary>
		private JanusRow NextRow(JanusConditionBase condition, JanusRow start) {
			JanusRow result;

			JanusTableBase rt = condition.GetTable();
			if (start == null) {
				if (this.rootRow == null)
					return null;
				result = this.rootRow.FirstChild;
			} else {
				if (start is JanusDataRow) {
					if (start.Table.IsAnyMemberOf(rt))
						result = start.NextRow;
					else
						result = start.NextRowLoaded;
				} else
					result = start.NextRow;
			}

			while (result != null) {
				if (result is JanusDataRow) {
					if (result.Table != null) {
						if (result.Table == rt && condition.Check(result))
							return result;
						if (result.Table.IsAnyMemberOf(rt))
							result = result.NextRow;
						else
							result = result.NextRowLoaded;
					} else
						return null;
				} else {
					result = result.NextRow;
				}
			}

			return null;
		}

		public JanusDataRow[] GetRowsOfDataRow(object dataRow) {
			return this.jnsa.GetRowsOfDataRow(dataRow);
		}

		internal void SuspendRowManagerIndex() {
			this.OnSuspendRowManagerIndex();
		}

		internal void ResumeRowManagerIndex() {
			this.OnResumeRowManagerIndex();
		}

		protected virtual void OnSuspendRowManagerIndex() {
		}

		protected virtual void OnResumeRowManagerIndex() {
		}

		public virtual IJanusCondition CreateJanusCondition() {
			return new JanusConditionBase();
		}

		internal void ReadData(DataHolderRow row) {
			this.OnDataRowRead(row);
		}

		internal void DeleteData(DataHolderRow aFrame) {
			this.OnDataRowDelete(aFrame);
		}
		protected virtual void OnDataRowDelete(DataHolderRow row) {
		}
		protected virtual void OnDataRowRead(DataHolderRow row) {
		}

		/// <summary>
		/// jnsa fills a flat list, and every entry is then closed against the complete list.
		/// </summary>
		public List<JanusRowCache> GetDataSourceCache() {
			List<JanusRowCache> temp = new List<JanusRowCache>();
			this.jnsa.GetCache(this, temp);
			foreach (JanusRowCache cr in temp) {
				cr.Close(temp);
			}
			return temp;
		}

		public List<JanusRowCache> GetRowTreeCache() {
			List<JanusRowCache> temp = new List<JanusRowCache>();
			this.rootRow.GetCache(this, temp);
			return temp;
		}

		/// <summary>
		/// The cache type comes from the CreateRowCache hook. A null row gives a cache that carries
		/// the save flag but has not been opened.
		/// </summary>
		internal JanusRowCache GetRowCache(JanusRow row) {
			JanusRowCache result = this.CreateRowCache();
			result.SetSaveFieldValues(this.saveFieldValuesInCacheRow);
			if (row != null) {
				result.OpenCache(row);
			}
			return result;
		}

		protected virtual JanusRowCache CreateRowCache() {
			return new JanusRowCache();
		}

		/// <summary>
		/// treeRows[0] is the root entry, and the rest are nested under it by level before a new
		/// root row and a row manager at index 0 are built from it. The list must hold at least one
		/// entry.
		/// </summary>
		public void LoadCacheLight(IList treeRows) {
			if (this.rm != null) {
				this.rm.Dispose(true);
				this.rm = null;
			}

			JanusRowCache rootRow = (JanusRowCache) treeRows[0];

			LoadCacheLight(treeRows, rootRow, 1, 0);

			// Create the Root Row
			this.rootRow = new JanusRootRow(this, false);
			this.rootRow.LoadCacheLight(this, rootRow);	// Create the TableRows
			this.rm = new JanusRowManager(this.rootRow, this, 0);
		}

		/// <summary>
		/// Does nothing when dataRows is empty. Both flat lists are nested into trees, then the old
		/// manager, tree and jnsa are disposed. The rootRowObjects array, one slot for each data
		/// entry, is passed to the new jnsa and then to the new root row, so both work on the same
		/// array.
		/// </summary>
		public void LoadRowCache(IList dataRows, IList treeRows) {
			if (dataRows.Count > 0) {
				JanusRowCache rootRow = (JanusRowCache) dataRows[0];

				LoadCacheLight(dataRows, rootRow, 1, 0);

				JanusRowCache rootRow2 = (JanusRowCache) treeRows[0];

				LoadCacheLight(treeRows, rootRow2, 1, 0);

				if (this.rm != null)
					this.rm.Dispose(true);
				if (this.rootRow != null)
					this.rootRow.Dispose();
				if (this.jnsa != null)
					this.jnsa.Dispose();

				this.jnsa = new JNSA(this, this.rootTable);

				object[] rootRowObjects = new object[dataRows.Count];

				this.jnsa.SetCachedItems(rootRow, rootRowObjects);

				// Create the Root Row
				this.rootRow = new JanusRootRow(this, false);
				this.rootRow.SetCachedItems(this, rootRow2, rootRowObjects);	// Create the TableRows
				this.rm = new JanusRowManager(this.rootRow, this, 0);
			}
		}

		/// <summary>
		/// Consumes consecutive entries whose row level equals currentLevel and stops at the first
		/// that differs, returning its index. Type 5 entries join Groups without descending. Other
		/// entries join ChildRows, have their own ChildRows reset, and collect the following
		/// entries at their tree row level: if entry 1 reports tree level 1 and entries 2 and 3
		/// have row level 1, those two nest under entry 1.
		/// </summary>
		private int LoadCacheLight(IList rows, JanusRowCache treeRoot, int startIndex, int currentLevel) {
			int index = startIndex;
			while (index < rows.Count) {
				JanusRowCache row = rows[index] as JanusRowCache;
				if (row.GetRowLevel() != currentLevel) break;
				if (row.RowType == 5) {		// GROUP
					if (treeRoot.Groups == null)
						treeRoot.Groups = new List<JanusRowCache>();
					treeRoot.Groups.Add(row);
					index++;
				} else {
					if (treeRoot.ChildRows == null)
						treeRoot.ChildRows = new List<JanusRowCache>();
					treeRoot.ChildRows.Add(row);
					row.ChildRows = null;
					index = LoadCacheLight(rows, row, index + 1, row.GetTreeRowLevel());
				}
			}
			return index;
		}

		#region Unbound
		public IJanusValueItemCollection GetNonDuplicatedList(JanusTableBase table, JanusFieldBase field) {
			return this.GetNonDuplicatedList(table, field, false);
		}

		/// <summary>
		/// Gathers the field's values over the table's data rows, including hidden ones unless
		/// excludeNonVisible is set. DateTime values are cut to their date, so two times on the
		/// same day give the same value. Values are collected in a JNST built with CurrentCulture;
		/// nulls are skipped, each remaining value is added with its value-list conversion, and the
		/// list is sorted when the field compares as text. With no tree, the list comes back empty.
		/// </summary>
		public IJanusValueItemCollection GetNonDuplicatedList(JanusTableBase table, JanusFieldBase field, bool excludeNonVisible) {
			IJanusValueItemCollection result;

			result = this.CreateValueList();

			if (this.RootRow != null && result != null) {
				JanusRow[] rows = this.RootRow.GetDataRows(table, !excludeNonVisible);

				JNST hashList = new JNST(this.CurrentCulture);
				if (((IJanusField) field).DataTypeCode == TypeCode.DateTime) {
					object obj;
					foreach (JanusRow row in rows) {
						obj = field.GetValue(row);
						if (obj is DateTime)
							obj = ((DateTime) obj).Date;
						hashList.Add(obj);
					}
				} else {
					foreach (JanusRow row in rows) {
						hashList.Add(field.GetValue(row));
					}
				}

				foreach (object value in hashList) {
					if (value == null)
						continue;
					result.Add(value, field.ConvertForValueList(value));
				}

				if (((IJanusField) field).CompareTarget == CompareTarget.Text)
					result.Sort();
			}

			return result;
		}
		#endregion
	}
}
