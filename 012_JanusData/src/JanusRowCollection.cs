/*
 * Holds the child rows of one JanusRow in an ArrayList, optionally kept in sorted order, plus a
 * lazily built Hashtable from each row's RowKey to the row for fast lookup. Insert, RemoveAt and
 * Clear go through the protected On* hooks, which attach or detach each row, record its index and
 * raise row change events. ReSynchronizeRows and SynchronizeRowsFromValues take a separate path
 * for each RowCollectionType (data rows, table rows, group rows, custom group rows): they find or
 * create the child rows for a DataHolderRow or cached record and recurse into those children's own
 * collections. BeginLoad and EndLoad bracket bulk work: while loading, Add events are not raised,
 * and EndLoad sorts the index and recurses into expanded rows.
 */
namespace Janus.Data
{
	#region Using directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Janus.Data.Internal;

	#endregion

	public class JanusRowCollection: IList
	{
		#region Fields

		/// <summary>
		/// Set from the group's field only when the group has no custom group; when true,
		/// GetRowByHashCode upper-cases string keys before looking them up.
		/// </summary>
		private bool ignoreCase;
		private JanusRow _parentRow;
		private IJanusGroup _group = null;
		/// <summary>
		/// Backing list of rows; InternalSetRows replaces it wholesale, and SortIndex sorts it in
		/// place when auto-sort is on.
		/// </summary>
		private ArrayList _arr = new ArrayList();
		/// <summary>
		/// Created by the first AddToHashTable and dropped by Clear; while it is null,
		/// GetRowByHashCode returns null for every key.
		/// </summary>
		private Hashtable hashCodes = null;
		private RowCollectionType _RowCollectionType;
		/// <summary>
		/// When true, Add and ReSynchronizeRows(JanusRow) place rows by binary search so the list
		/// stays in the rows' own comparison order, and IndexOf tries a binary search first.
		/// </summary>
		private bool _indexAutoSort;
		/// <summary>
		/// While set, OnInsertComplete raises no Add event; IsLoading also reports it to
		/// collections further down.
		/// </summary>
		private bool _isLoading;

		#endregion

		/// <summary>
		/// Chains to the protected constructor, which allocates the backing list.
		/// </summary>
		internal JanusRowCollection(JanusRow parentRow, RowCollectionType collectionType): this()
		{
			_parentRow = parentRow;
			_RowCollectionType = collectionType;
		}

		internal RowCollectionType RowCollectionType
		{
			get { return _RowCollectionType; }
		}

		/// <summary>
		/// Counts visible rows, but a visible virtual row adds the visible count of its own
		/// children instead of itself, and only when its table is not the root table or is
		/// self-referencing. Example: three visible rows, one of them virtual on a child table with
		/// two visible children, gives 1 + 1 + 2 = 4.
		/// </summary>
		public int VisibleCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < Count; i++)
				{
					JanusRow row = this[i];
					if (row.Visible)
					{
						if (row.IsVirtualRow())
						{
							if (row.Table != null && (!row.Table.IsRootTable() || row.Table.IsSelfReferencingTable))
								count += row.Rows.VisibleCount;
						}
						else
							count++;
					}
				}
				return count;
			}
		}

		public JanusGroupBase Group
		{
			get
			{
				return (JanusGroupBase)_group;
			}

			// Assigning a different group resets the case setting and, for a conditional custom
			// group, rebuilds the collection as one group row per custom group row.
			set
			{
				
				// Compared as objects, so assigning the same instance again does nothing at all.
				if ((object)_group != (object)value)
				{
					this._group = value;
					ignoreCase = false;
					if (_group != null && _group.Field != null
						&& _group.CustomGroup == null )
						ignoreCase = _group.Field.CompareIgnoreCase;
					if (_group != null && _group.CustomGroup != null
						&& _group.CustomGroup.CustomGroupType == CustomGroupType.ConditionalGroupRows)
					{
						bool otherGroupFilter = false;
						bool expandRows = true;
						// New group rows start collapsed when the parent table's group mode is
						// Collapsed, and expanded otherwise.
						if (this.ParentRow != null && this.ParentRow.Table != null)
						{
							if (this.ParentRow.Table.GetGroupMode() == GroupMode.Collapsed)
								expandRows = false;
						}
						// Switching the type sends later ReSynchronizeRows calls down the custom
						// group path.
						this._RowCollectionType = RowCollectionType.CustomGroupRows;
						this.Clear();
						// Loading suppresses the Add events of the following Add calls; EndLoad
						// then sorts and recurses.
						this.BeginLoad();
						// Cycle the manual groups and create the rows
						foreach (IJanusCustomGroupRow groupRow in _group.CustomGroup.GroupRows)
						{
							JanusRow row = new JanusGroupRow(groupRow, groupRow);
							row.Expanded = expandRows;
							// Each custom group row starts hidden unless it is set to show when
							// empty.
							row.Visible = groupRow.ShowWhenEmpty;
							if (groupRow.ShowRemainingRows)
								otherGroupFilter = true;
							this.Add(row);
						}
						// Create the other group if necessary
						if (!otherGroupFilter)
						{
							IJanusCustomGroupRow otherGroup = JanusCustomGroupRowBase.CreateRemainingRowsRow(null);
							otherGroup.Visible=expandRows;
							otherGroup.ShowRemainingRows = true;
							otherGroup.ShowWhenEmpty = false;
							JanusRow row = new JanusGroupRow(otherGroup, otherGroup);
							row.TempRow = true;
							row.Visible = false;
							Add(row);
						}
						this.EndLoad();
					}
				}
				
			}
		}

		/// <summary>
		/// For group rows whose group key comparer also implements IEqualityComparer, that comparer
		/// decides key equality; otherwise default hashing applies. Hashtable.Add throws
		/// ArgumentException when the RowKey is already present and ArgumentNullException for a
		/// null key.
		/// </summary>
		internal void AddToHashTable(JanusRow row)
		{
			if (hashCodes == null)
			{
				if(RowCollectionType == RowCollectionType.GroupRows && Group != null 
					&& Group.GetKeyComparer() is IEqualityComparer )
					hashCodes = new Hashtable( Group.GetKeyComparer() as IEqualityComparer);
				else
					hashCodes = new Hashtable();
			}
			hashCodes.Add(row.RowKey, row);
		}

		/// <summary>
		/// Removing a key that is not present leaves the table unchanged.
		/// </summary>
		internal void RemoveFromHashTable(JanusRow row)
		{
			if (hashCodes != null)
				hashCodes.Remove(row.RowKey);
		}

		protected JanusRowCollection()
		{
			this._arr = new ArrayList();
		}

		#region ICollection implementation

		public JanusRow ParentRow
		{
			get
			{
				return _parentRow;
			}
		}

		public int Count
		{
			get
			{
				return this._arr.Count;
			}
		}

		/// <summary>
		/// With auto-sort off, appends at the end. With auto-sort on, a data row first gets its
		/// data row created and is marked to use the fake key comparer, then BinarySearch finds the
		/// slot. Returns the position used.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public int Add(JanusRow row)
		{
			int insertPosition = this.Count;
			if (_indexAutoSort)
			{
				if (row is JanusDataRow)
				{
					((JanusDataRow)row).CreateDataRow();
					((JanusDataRow)row)._fakeKeyComparer = true;
				}
				insertPosition = this._arr.BinarySearch(row);
				if (insertPosition < 0)
				{
					// A negative BinarySearch result is the complement of the insertion point, so
					// negating and subtracting one recovers it: -3 gives 3 - 1 = 2.
					insertPosition = -insertPosition;
					insertPosition--;
				}
			}
			this.Insert(insertPosition, row);
			return insertPosition;
		}

		/// <summary>
		/// Detaches every row before emptying the list and drops the key table, so the next
		/// AddToHashTable rebuilds it; the base hooks raise no Delete events.
		/// </summary>
		public void Clear()
		{
			this.OnClear();
			this._arr.Clear();
			this.hashCodes = null;
			this.OnClearComplete();
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public bool Contains(JanusRow row)
		{
			return this._arr.Contains(row);
		}

		/// <summary>
		/// In auto-sort mode a binary search hit counts only if the slot holds this exact instance,
		/// because another row can compare equal; otherwise it falls back to a linear scan.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public int IndexOf(JanusRow row)
		{
			if (_indexAutoSort)
			{
				int index = this._arr.BinarySearch(row);
				if (index >= 0 && index < _arr.Count && _arr[index] == row)
					return index;
			}
			return this._arr.IndexOf(row);
		}

		/// <summary>
		/// Inserts exactly at the given index without sorting; OnInsertComplete records an index
		/// only on the inserted row.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public void Insert(int index, JanusRow row)
		{
			this.OnInsert(index, row);
			this._arr.Insert(index, row);
			this.OnInsertComplete(index, row);
		}

		/// <summary>
		/// Replaces the backing list outright; its rows get no parent collection or index here, and
		/// the key table is left as it is.
		/// </summary>
		internal void InternalSetRows(ArrayList value)
		{
			this._arr = value;
		}

		/// <summary>
		/// A row that is not in the collection is ignored.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		public void Remove(JanusRow row)
		{
			int index = this.IndexOf(row);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Unlike Remove, this passes the index on even when the row is not found, and RemoveAt(-1)
		/// then throws ArgumentOutOfRangeException from the indexer.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters")]
		internal void InternalRemove(JanusRow row)
		{
			int index = -1;
			if (_indexAutoSort)
				index = this.IndexOf(row);
			else
				index = this.IndexOf(row);
			this.RemoveAt(index);
		}

		public void RemoveAt(int index)
		{
			// The row is read before removal so both hooks receive it; the key table keeps the
			// row's entry, since RemoveFromHashTable is a separate call.
			JanusRow row = this[index];
			this.OnRemove(index, row);
			this._arr.RemoveAt(index);
			this.OnRemoveComplete(index, row);

		}

		public JanusRow this[int index]
		{
			get
			{
				return (JanusRow)this._arr[index];
			}
		}

		#endregion

		#region Events

		protected virtual void OnRemove(int index, JanusRow row)
		{
		}

		/// <summary>
		/// BeforeDelete is raised when the row is already out of the list but still points at this
		/// collection; Delete follows once the row is detached.
		/// </summary>
		protected virtual void OnRemoveComplete(int index, JanusRow row)
		{
			JanusRow parentRow = this.ParentRow;
			if (parentRow != null)
			{
				parentRow.RaiseRowChange(row, RowChangeType.BeforeDelete);
			}

			row.SetParentCollection(null);

			if (parentRow != null)
			{
				parentRow.RaiseRowChange(row, RowChangeType.Delete);
			}
		}

		protected virtual void OnInsert(int index, JanusRow row)
		{
		}

		/// <summary>
		/// Attaches the row and records its index, then raises Add on the row itself unless this
		/// collection is loading.
		/// </summary>
		protected virtual void OnInsertComplete(int index, JanusRow row)
		{
			row.SetParentCollection(this);
			row.SetIndexInParent(index);
			if (!_isLoading)
				row.RaiseRowChange(row, RowChangeType.Add);
		}

		protected virtual void OnClear()
		{
			foreach (JanusRow row in this._arr)
			{
				row.SetParentCollection(null);
			}
		}

		protected virtual void OnClearComplete()
		{
		}

		#endregion

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		internal bool IndexAutoSort()
		{
			return _indexAutoSort;
		}

		/// <summary>
		/// Any change calls SortIndex; turning auto-sort on sorts the list at once, while turning
		/// it off leaves the current order, because SortIndex does nothing then.
		/// </summary>
		internal void IndexAutoSort(bool value)
		{
			if (_indexAutoSort != value)
			{
				_indexAutoSort = value;
				SortIndex();
			}
		}

		#region Index Logic

		/// <summary>
		/// Acts only with auto-sort on. In a data-row collection, any data row without a DataHolder
		/// gets one created and is marked with the fake key comparer; if any was, the table's
		/// JanusDataRowComparer sorts the list unless it is already sorted, otherwise the rows' own
		/// comparison is used. Other collection types use the rows' own comparison.
		/// </summary>
		internal void SortIndex()
		{
			if (_indexAutoSort)
			{
				if (_RowCollectionType == RowCollectionType.DataRows)
				{
					// Soportar llaves
					bool noKeySupport = false;
					foreach (JanusRow row in this._arr)
						if (row is JanusDataRow)
						{
							if (((JanusDataRow)row).DataHolder == null)
							{
								((JanusDataRow)row).CreateDataRow();
								((JanusDataRow)row)._fakeKeyComparer = true;
								noKeySupport = true;
							}
						}
					if (noKeySupport)
					{
						JanusDataRowComparer rc = new JanusDataRowComparer(this._parentRow.Table);
						if (!rc.IsSorted(this._arr))
							this._arr.Sort(rc);
					}
					else
					{
						this._arr.Sort();
					}
				}
				else
					this._arr.Sort();
			}
		}

		internal JanusRow GetRowByHashCode(object hashCode)
		{
			if (hashCodes != null)
			{
				// A null key becomes DBNull.Value, the same substitution
				// InternalSynchronizeParentWithGroups makes for group values; a missing key yields
				// null from the Hashtable indexer.
				if (hashCode == null)
					hashCode = System.DBNull.Value;
				if (ignoreCase && hashCode is string) hashCode = ((string)hashCode).ToUpper();
				return (JanusRow)hashCodes[hashCode];
			}
			return null;
		}

		/// <summary>
		/// Brings this collection in line with rootData, a data holder row somewhere below this
		/// parent. A table-row collection recurses into the child whose table is rootData's table,
		/// or into a child whose table IsParentTableOf it; for a grouped table the second case
		/// skips the recursion when the parent data row's holder is rootData's grandparent.
		/// </summary>
		internal void ReSynchronizeRows(DataHolderRow rootData )
		{
			switch (this.RowCollectionType)
			{
				case RowCollectionType.DataRows:
					InternalReSynchronizeRows(rootData );
					break;
				case RowCollectionType.TableRows:
					foreach (JanusRow childRow in this)
					{
						if (childRow.Table == rootData.Table)
						{
							// The DataHolder is the same
							childRow.LoadChildRows();
							childRow.Rows.ReSynchronizeRows(rootData );
							childRow.EvaluateVisibility();
						}
						else if (childRow.Table.IsParentTableOf(rootData.Table))
						{
							if (childRow.Table.IsGrouped)
							{
								// In this branch the parent row is cast to JanusDataRow, so it
								// must be one.
								JanusDataRow parentDataRow = (JanusDataRow)this.ParentRow;
								if (parentDataRow.DataHolder != rootData.ParentRow.ParentRow)
								{
									childRow.LoadChildRows();
									childRow.Rows.ReSynchronizeRows(rootData );
								}
							}
							else
							{
								childRow.LoadChildRows();
								childRow.Rows.ReSynchronizeRows(rootData );
							}
						}
					}
					break;
				case RowCollectionType.GroupRows:
					InternalSynchronizeParentWithGroups(rootData );
					break;
				case RowCollectionType.CustomGroupRows:
					InternalSynchronizeCustomGroupRows(rootData );
					break;
			}
		}


		/// <summary>
		/// Matches each cached record to an existing child row and loads it lightly from the cache;
		/// a record with no matching row is skipped. Group rows match on the cache's first field
		/// value, and data rows match only when the table has key members.
		/// </summary>
		internal void SynchronizeRowsFromValues(DataSourceManager manager, List<JanusRowCache> records)
		{
			if (records != null)
			{
				switch (this.RowCollectionType)
				{
					case RowCollectionType.GroupRows:
						foreach (JanusRowCache cache in records)
						{
							JanusRow g = this.InternalFindGroupRow(cache.GetFieldValue(0));
							if (g != null)
							{
								g.LoadTreeCacheLight(manager, cache);
							}
						}
						break;
					case RowCollectionType.DataRows:
						if (this.ParentRow.Table.DataKeyMembers != null
							&& this.ParentRow.Table.DataKeyMembers.Length > 0)
						{
							// A sorted copy is searched so the collection's own order is
							// untouched; the same comparer must sort and search, or BinarySearch
							// results are meaningless.
							ArrayList keys = new ArrayList();
							foreach (JanusDataRow row in this)
							{
								keys.Add(row);
							}
							Internal.DataRowKeyComparer janusDataComparer = new Internal.DataRowKeyComparer(ParentRow.DataSourceManager.CurrentCulture);
							keys.Sort(janusDataComparer);
							foreach (JanusRowCache cache in records)
							{
								int index = keys.BinarySearch(cache.DataRowKeys, janusDataComparer);
								if (index >= 0)
								{
									JanusRow g = (JanusRow)keys[index];
									g.LoadTreeCacheLight(manager, cache);
								}
							}
						}
						break;
					case RowCollectionType.TableRows:
						foreach (JanusRowCache cache in records)
						{
							JanusRow g = null;
							// The cache's hash code picks the child. Zero or more means the row
							// whose table is the parent's own table. Between short.MinValue and
							// -1, excluding short.MinValue, it means child table -hashCode - 1, so
							// -1 is child table 0 and -3 is child table 2. short.MinValue or lower
							// means field -(hashCode - short.MinValue), so short.MinValue is field
							// 0 and short.MinValue - 2 is field 2.
							int hashCode = cache.GetHashCode();
							if (hashCode >= 0)
							{
								//datarow with holder
								foreach (JanusTableRow childRow in this)
								{
									if (childRow.Table == ParentRow.Table)
									{
										// The DataHolder is the same
										g = childRow;
										break;
									}
								}
							}
							else if (hashCode > short.MinValue) // ChildTabls
							{
								int index = -hashCode - 1;
								JanusTableBase tableBase = (JanusTableBase)ParentRow.Table.ChildTables[index];
								foreach (JanusRow childRow in this)
								{
									if (childRow.Table == tableBase)
									{
										// The DataHolder is the same
										g = childRow;
										break;
									}
								}
							}
							else if (hashCode <= short.MinValue) // Fields with many sub tables
							{
								int index = -(hashCode - short.MinValue);
								JanusFieldBase field = (JanusFieldBase)ParentRow.Table.Fields[index];
								JanusTableBase tableBase = (JanusTableBase)field._getMultipleValuesTable();
								foreach (JanusRow childRow in this)
								{
									if (childRow.Table == tableBase)
									{
										// The DataHolder is the same
										g = childRow;
										break;
									}
								}
							}
							if (g != null)
								g.LoadTreeCacheLight(manager, cache);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Builds new child rows from cached records and appends them straight to the list,
		/// bypassing the insert hooks, so no Add events are raised. Each row is attached, loaded
		/// from the cache and datasource, and added to the key table. For data rows the cache's
		/// hash code is the index into datasource; group and custom group rows start with null
		/// values.
		/// </summary>
		internal void SynchronizeRowsFromValues(DataSourceManager manager, List<JanusRowCache> records, object[] datasource)
		{
			if (records != null)
			{
				foreach (JanusRowCache cache in records)
				{
					JanusRow newRow = null;
					switch (this.RowCollectionType)
					{
						case RowCollectionType.DataRows:
							JanusDataRow newDataRow = new JanusDataRow((DataHolderRow)datasource[cache.GetHashCode()]);
							newRow = newDataRow;
							break;
						case RowCollectionType.TableRows:
							{
								int hashCode = cache.GetHashCode();
								if (hashCode >= 0)
								{
									TableListHolderRow dr = (TableListHolderRow)datasource[hashCode];
									JanusTableRow dgRow = new JanusTableRow(dr.Table, false);
									newRow = dgRow;
								}
								else if (hashCode > short.MinValue) // ChildTabls
								{
									int index = -hashCode - 1;
									JanusTableBase tableBase = (JanusTableBase)ParentRow.Table.ChildTables[index];
									JanusTableRow dgRow = new JanusTableRow(tableBase, false);
									newRow = dgRow;
								}
								else if (hashCode <= short.MinValue) // Fields with many sub tables
								{
									int index = -(hashCode - short.MinValue);
									JanusFieldBase field = (JanusFieldBase)ParentRow.Table.Fields[index];
									JanusTableBase tableBase = (JanusTableBase)field._getMultipleValuesTable();
									JanusTableRow dgRow = new JanusTableRow(tableBase, false);
									newRow = dgRow;
								}

							}
							break;
						case RowCollectionType.GroupRows:
						case RowCollectionType.CustomGroupRows:
							JanusGroupRow newGroupRow = new JanusGroupRow(null, null);
							newRow = newGroupRow;
							break;
					}
					if (newRow != null)
					{
						this._arr.Add(newRow);
						newRow.SetParentCollection(this);
						newRow.LoadTreeCacheRows(manager, cache, datasource);
						AddToHashTable(newRow);
					}
				}
				// Set directly rather than through IndexAutoSort(true), so SortIndex does not run
				// and the appended order is kept.
				this._indexAutoSort = true;
			}
		}

		/// <summary>
		/// Refreshes one row's place after its values changed. If its key changed, the old key is
		/// removed and the refreshed key is added unless it is already taken; otherwise the key is
		/// added only when missing. Neither step creates a key table that does not exist yet.
		/// </summary>
		internal void ReSynchronizeRows(JanusRow newRow)
		{
			object hashCode = newRow.RowKey;
			if (hashCode != null)
			{
				// last Index position had the old hashcode
				if (newRow.IsRowKeyChanged())
				{
					RemoveFromHashTable(newRow);
					newRow.RefreshRowKey();
					if (hashCodes != null && !hashCodes.ContainsKey(newRow.RowKey))
						AddToHashTable(newRow);
				}
				else
				{
					// Only add in not exists case
					if (hashCodes != null && !hashCodes.ContainsKey(hashCode))
						hashCodes.Add(hashCode, newRow);
				}
			}
			if (_indexAutoSort)
			{
				{
					// Sort here
					int oldIndex = newRow.IndexInParent;
					// The row's stored index is taken as its slot; an out-of-range value skips the
					// removal.
					if (oldIndex >= 0 && oldIndex < _arr.Count)
						_arr.RemoveAt(oldIndex);

					if (newRow is JanusDataRow && ((JanusDataRow)newRow).DataHolder == null)
					{
						((JanusDataRow)newRow).CreateDataRow();
						((JanusDataRow)newRow)._fakeKeyComparer = true;
					}
					// The row is reinserted at its binary-search slot, found the same way as in
					// Add.
					int index = this._arr.BinarySearch(newRow);
					if (index < 0)
					{
						index = -index;
						index--;
					}
					this._arr.Insert(index, newRow);
					// Now Hash is done
					// Support Keys
					if (newRow is JanusDataRow)
						((JanusDataRow)newRow).CreateDataRow();

					// Move is raised only when the row ended up at a different position than
					// before.
					if (index != oldIndex)
						newRow.RaiseRowChange(newRow, RowChangeType.Move);
				}
			}
		}

		#endregion

		#region Synchronize helper methods

		/// <summary>
		/// For a grouped table that is rootData's own table, hands off to the self-referencing
		/// path. Otherwise it looks up rootData's ancestor holder at this parent's table, or
		/// creates, keys and appends a row for it, then recurses into that row's children when
		/// rootData lies deeper.
		/// </summary>
		private void InternalReSynchronizeRows(DataHolderRow rootData )
		{
			if (this.ParentRow.Table.IsGrouped && rootData.Table == this.ParentRow.Table)
			{
				InternalReSynchronizeGroupTableRows(rootData );
			}
			else
			{
				DataHolderRow newRoot = rootData.GetAncestorHolder(this.ParentRow.Table);
				JanusDataRow oldRow = (JanusDataRow)GetRowByHashCode(newRoot.RowKey);
				if (oldRow == null)
				{
					oldRow = new JanusDataRow(newRoot);
					AddToHashTable(oldRow);
					this.Add(oldRow);
					if (oldRow.Table != null
						&& oldRow.DataHolder == rootData )
					{
						// A new row is built right away only when it holds rootData itself and
						// on-demand synchronization is enabled or this collection is loading.
						if (oldRow.Table.EnableSynchronizeOnDemand() || _isLoading)
						{
							oldRow.BuildRow();
						}
					}
				}
				if (oldRow.DataHolder != rootData
					&& oldRow.DataHolder.Table.IsParentTableOf(rootData .Table))
				{
					oldRow.Rows.ReSynchronizeRows(rootData );
					if (this.ParentRow.Table.EnableSynchronizeOnDemand())
						oldRow.BuildRow();
				}
			}
		}

		/// <summary>
		/// Picks which holder on rootData's self-referencing path belongs at this level: under a
		/// table row, the entry at that row's IndexInParent (index 1 of a three-entry path picks
		/// the second); under a group row in block-break mode, the first entry; otherwise rootData
		/// itself. The matching data row is found or created and built, and the search continues in
		/// its children while its holder is not rootData.
		/// </summary>
		private void InternalReSynchronizeGroupTableRows(DataHolderRow rootData )
		{
			// Search for the parent group that have the value
			int i = 0;
			DataHolderRow thisRow = null;
			if (this.ParentRow is JanusTableRow)
			{
				ArrayList pn = rootData.GetSelfReferencingPath();
				i = ((JanusTableRow)this.ParentRow).IndexInParent;
				if (i < pn.Count)
					thisRow = (DataHolderRow)pn[i];
			}
			else if (this.ParentRow is JanusGroupRow)
			{
				if (this.ParentRow.Table.SelfReferencingSettings.HierarchicalGroupMode == HierarchicalGroupMode.BlockBreak )
				{
					ArrayList pn = rootData.GetSelfReferencingPath();
					i = 0;
					if (i < pn.Count)
						thisRow = (DataHolderRow)pn[i];
				}
				else
					thisRow = rootData;
			}
			// Now find child in this parent
			if (thisRow != null)
			{
				JanusDataRow oldRow = (JanusDataRow)GetRowByHashCode(thisRow.RowKey);
				if (oldRow == null)
				{
					oldRow = new JanusDataRow(thisRow);
					this.Add(oldRow);
					AddToHashTable(oldRow);
					oldRow.BuildRow();
				}
				if (oldRow.DataHolder != rootData)
					oldRow.Rows.ReSynchronizeRows(rootData );
			}
		}

		/// <summary>
		/// Collects rootData's ancestor rows at this parent's table, passing whether the group's
		/// Index is 0, and places each one into the custom groups.
		/// </summary>
		private void InternalSynchronizeCustomGroupRows(DataHolderRow rootData )
		{
			System.Collections.IList parentPath;
			parentPath = rootData.GetAncestorRows(
				this.ParentRow.Table, Group.Index == 0, true
				);
			foreach (DataHolderRow parent in parentPath)
			{
				InternalSynchronizeParentWithCustomGroups(parent);
			}
		}

		/// <summary>
		/// Every group whose condition rootData meets receives it, so one row can land in several
		/// groups; only when none matches does the remaining-rows group get it. If several groups
		/// take remaining rows, the last one in the list is used.
		/// </summary>
		private void InternalSynchronizeParentWithCustomGroups(DataHolderRow rootData )
		{
			// Search for the parent group that have the value
			bool hasCondition = false;
			JanusGroupRow otherGroup = null;
			foreach (JanusGroupRow grow in this)
			{
				IJanusCustomGroupRow condition = (IJanusCustomGroupRow)grow.GroupValue;
				// Allways search for the 'others' group if exists for lazy synchrozinations
				if (condition.ShowRemainingRows)
				{
					otherGroup = grow;
				}// Search for a group that meets the condition
				else if (condition.Condition != null
						&& ((JanusConditionBase)condition.Condition)._Evaluate(rootData) )
				{
					hasCondition = true;
					grow.LoadChildRows();
					grow.Rows.ReSynchronizeRows(rootData );
					grow.BuildGroupRow();
				}
			}
			if (!hasCondition && otherGroup != null)
			{
				otherGroup.Rows.ReSynchronizeRows(rootData );
				otherGroup.BuildGroupRow();
			}
		}

		/// <summary>
		/// For each ancestor of rootData at the group's key table, computes the row value and the
		/// group value, finds or creates the group row and recurses into it. A new group row copies
		/// the case setting, starts expanded in Expanded group mode, and takes its text from the
		/// group value for Text intervals, from the date text of the group value for OutlookDates,
		/// and from the date text of the row value otherwise.
		/// </summary>
		private void InternalSynchronizeParentWithGroups(DataHolderRow rootData )
		{
			JanusGroupBase rg = (JanusGroupBase)_group;
			JanusTableBase tableKeys = rg.GetRowKeysTable();
			System.Collections.IList tabValues = rootData.GetAncestorRows(
				tableKeys, rg.Index == 0, true
				);
			foreach (DataHolderRow parent2 in tabValues)
			{
				object thisObjectValue = rg.GetRowValue(parent2);
				object thisGroupValue = rg.GetRowGValue(parent2);
				if (thisGroupValue == null)
					thisGroupValue = System.DBNull.Value;
				JanusGroupRow group = InternalFindGroupRow(thisGroupValue);
				if (group == null)
				{
					group = new JanusGroupRow(thisObjectValue, thisGroupValue);
					group.IgnoreStringCasing = ignoreCase;
					if (_parentRow.Table.GetGroupMode() == GroupMode.Expanded)
						group.Expanded = true;
					if (_group.GroupInterval == GroupInterval.Text)
						group.GroupText = "" + group.GroupValue;
					else if (_group.GroupInterval == GroupInterval.OutlookDates)
						group.GroupText = rg.GetDateGroupText(thisGroupValue);
					else
						group.GroupText = rg.GetDateGroupText(thisObjectValue);
					this.Add(group);
					AddToHashTable(group);
					// Auto-sort is on before the first child arrives, so every child goes in by
					// binary search.
					group.Rows.IndexAutoSort(true);
				}
				group.Rows.ReSynchronizeRows(parent2 );
				group.BuildGroupRow();
			}
		}

		/// <summary>
		/// Only groups on a field or a field set can match. With no comparer, or one that is also
		/// an equality comparer, the key table answers; otherwise a linear scan compares each
		/// GroupValue with the key.
		/// </summary>
		private JanusGroupRow InternalFindGroupRow(object key)
		{
			if (_group.Field != null || _group.Fields != null)
			{
				System.Collections.IComparer rc = Group.GetKeyComparer();
				if (rc == null || rc is IEqualityComparer)
				{
					return (JanusGroupRow)this.GetRowByHashCode(key);
				}
				foreach (JanusGroupRow childRow in this)
				{
					if (rc.Compare(childRow.GroupValue, key) == 0)
					{
						return childRow;
					}
				}
				return null;
			}
			return null;
		}

		#endregion

		#region IsLoading methods and support

		/// <summary>
		/// Checks if a Row or its childs are in a Loading state
		/// </summary>
		/// <returns></returns>
		public bool IsLoading()
		{
			// Walks upward: true if this collection, or the collection holding its parent row,
			// recursively, is loading.
			if (_isLoading)
				return _isLoading;
			return (this.ParentRow.ParentCollection != null 
				&& this.ParentRow.ParentCollection.IsLoading());
		}

		internal void BeginLoad()
		{
			this._isLoading = true;
		}

		/// <summary>
		/// Clears the flag before sorting, then ends loading only in the children of expanded rows;
		/// collapsed rows' child collections keep their flag.
		/// </summary>
		internal void EndLoad()
		{
			this._isLoading = false;
			this.SortIndex();
			foreach (JanusRow row in this)
			{
				if (row.Expanded)
					row.Rows.EndLoad();
			}
		}

		#endregion

		#region ICollection Members

		void System.Collections.ICollection.CopyTo(System.Array array, int index)
		{
			// Deactivated
		}

		bool System.Collections.ICollection.IsSynchronized
		{
			get { return true; }
		}

		object System.Collections.ICollection.SyncRoot
		{
			get { return this; }
		}

		#endregion


		#region IList

		/// <summary>
		/// Enumerates the backing list directly, so changing the collection during a foreach makes
		/// the ArrayList enumerator throw InvalidOperationException.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _arr.GetEnumerator();
		}

		/// <summary>
		/// A value that is not a JanusRow throws InvalidCastException here and in the other object
		/// overloads.
		/// </summary>
		int System.Collections.IList.Add(object value)
		{
			return Add((JanusRow)value);
		}
		bool System.Collections.IList.Contains(object value)
		{
			return Contains((JanusRow)value);
		}

        int System.Collections.IList.IndexOf(object value)
        {
            return IndexOf((JanusRow)value);
        }
        void System.Collections.IList.Insert(int index, object value)
        {
            Insert(index, (JanusRow)value);
        }
        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }
        bool System.Collections.IList.IsReadOnly
        {
            get { return false; }
        }
        void System.Collections.IList.Remove(object value)
        {
            Remove((JanusRow)value);
        }

        object IList.this[int index] {
			get { return _arr[index]; }
			set { throw new NotImplementedException(); }
		}

		#endregion 

		/// <summary>
		/// Returns the first table row whose table is the same instance as the argument, or null;
		/// the object casts force a reference comparison.
		/// </summary>
		internal JanusRow FindTableRow(IJanusTable table)
		{
			foreach (JanusRow row in this._arr)
			{
				if (row is JanusTableRow && (object)row.Table == (object)table)
					return row;
			}
			return null;
		}
	}
}
