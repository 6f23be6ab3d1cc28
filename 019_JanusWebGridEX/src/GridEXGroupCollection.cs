/*
 * Keeps a table's groupings in order, adds them by column, column key or ready group, and carries
 * them through view state and saved layouts. Inserting a group hides its column when the table has
 * no auto-size mode and passes the column's escaped properties through GridEXHelper.ToClientName; removing or
 * clearing passes them through GridEXHelper.SetBagDirty, and clearing also informs the grid. While the list keeps
 * its shape only changed groups are saved by position; inserts at a position, removals and clears
 * switch to a full save, and an emptied list with nothing to save is sent as true so the next
 * request clears too.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// A strongly-typed <see cref="Janus.Web.GridEX.GridEXGroup"/>
	/// object collection.
	/// </summary>
	public class GridEXGroupCollection : JanusGroupCollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		#region Private and Protected Members

		/// <summary>
		/// Set by TrackViewState; groups inserted afterwards are tracked by OnInsertComplete.
		/// </summary>
		private bool _isTrackingViewState;
		/// <summary>
		/// When true, SaveViewState writes one state per group so LoadViewState rebuilds the list;
		/// set by Insert, removal and clear while tracking.
		/// </summary>
		private bool _viewStateTrashed;
		/// <summary>
		/// Set with _viewStateTrashed by removal and clear while tracking; lets SaveViewState send
		/// true when the full form has no group state, so the emptied list survives the round trip.
		/// </summary>
		internal bool _loadingViewState;
		#endregion

		internal GridEXGroupCollection(GridEXTable table) : base (table)
		{
		}

		#region Public Properties
		/// <summary>
		/// Gets a <see cref="Janus.Web.GridEX.GridEXGroup"/> by the specified index.
		/// </summary>
		public GridEXGroup this[int index]
		{
			get
			{
				return (GridEXGroup) BaseGet(index);
			}
		}

		/// <summary>
		/// Gets the <see cref="Janus.Web.GridEX.GridEXGroup"/> for which the <see cref="Janus.Web.GridEX.GridEXGroup.Column"/> property
        /// value matches the specified column.
		/// </summary>
		public GridEXGroup this[GridEXColumn column]
		{
			get 
			{
				// Compares columns by reference and returns the first group on that column, or
				// null if none.
				foreach (GridEXGroup group in List)
				{
					if (group.Column == column)
					{
						return group;
					}
				}

				return null;
			}
		}


		/// <summary>
		/// Gets a <see cref="Janus.Web.GridEX.GridEXGroup"/> by the specified key.
		/// </summary>
		/// <value>The key that identifies the <see cref="Janus.Web.GridEX.GridEXGroup"/> to get.</value>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public GridEXGroup this[string key]
		{
			get 
			{
				return (GridEXGroup) BaseGet(key);
			}
		}

		/// <summary>
		/// Gets the <see cref="Janus.Web.GridEX.GridEXTable"/> that owns this collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public GridEXTable Table
		{
			get
			{
				// The table passed to the constructor and kept by the base class.
				return (GridEXTable) base.BaseTable;
			}
		}

        #endregion

		#region Private Members

		internal GridEX GetGridEX()
		{
			// OnClearComplete checks this result for null before informing the grid.
			return this.Table.GridEX;
		}

		#endregion

		#region Public Members

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.Add(GridEXColumn)" and @target="web" and @lang="cs"]/doc/*' />
		public GridEXGroup Add(GridEXColumn column)
		{
			// Ascending is the default order for a grouping added by column alone.
			return Add(column, SortOrder.Ascending);
		}

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.Add(GridEXColumn, SortOrder)" and @target="web" and @lang="cs"]/doc/*' />
        public GridEXGroup Add(GridEXColumn column, SortOrder order)
        {
			GridEXGroup group = new GridEXGroup(column, order);
			base.BaseAdd(group);
			return group;
		}

        /// <summary>
        /// Adds a <see cref="Janus.Web.GridEX.GridEXGroup"/> to this collection. 
        /// </summary>
        /// <param name="columnKey">The key of the column to be grouped</param>
        /// <param name="sortOrder">The sort order of the group.</param>
        /// <returns>A <see cref="Janus.Web.GridEX.GridEXGroup"/> defining the grouping.</returns>
        /// <remarks>The method requieres that columnKey references a valid <see cref="Janus.Web.GridEX.GridEXColumn"/>.</remarks>
        public GridEXGroup Add(string columnKey, SortOrder sortOrder)
        {
			// The key must name a column of this table; an unknown key throws
			// ArgumentOutOfRangeException carrying the key.
			GridEXColumn column = Table.Columns[columnKey];
			if (column == null)
			{
				throw new ArgumentOutOfRangeException("The supplied GridEXColumn key '" + columnKey + "' is invalid/does not belong to this DataTable");
			}

			return Add(column, sortOrder);
		}
		
		/// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.Add(GridEXGroup)" and @target="web" and @lang="cs"]/doc/*' />
		public void Add(GridEXGroup group)
		{
			base.BaseAdd(group);
		}

        /// <summary>
        /// Adds a <see cref="Janus.Web.GridEX.GridEXGroup"/> to this collection.
        /// </summary>
        /// <param name="columnKey">The key of the column to be grouped</param>
        /// <returns>A <see cref="Janus.Web.GridEX.GridEXGroup"/> defining the grouping.</returns>
        /// <remarks>The method requieres that columnKey references a valid <see cref="Janus.Web.GridEX.GridEXColumn"/>.</remarks>
		public GridEXGroup Add(string columnKey)
		{
			return Add(columnKey, SortOrder.Ascending);
		}

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.AddRange(GridEXGroup[])" and @target="web" and @lang="cs"]/doc/*' />
		public void AddRange(GridEXGroup[] groups)
		{
			// A null element throws ArgumentNullException after the elements before it were added.
			for (int i = 0; i < groups.Length; i++)
			{
				GridEXGroup group = groups[i];
				if (group == null)
				{
					throw new ArgumentNullException();
				}
				base.BaseAdd(group);
			}
		}

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.Insert(Int32, GridEXGroup)" and @target="web" and @lang="cs"]/doc/*' />
		public void Insert(int index, GridEXGroup group)
		{
			// An index past the end is clamped so the group is appended; for example with two
			// groups, index 5 becomes 2. Negative indexes reach BaseInsert unchanged.
			if (index > base.Count)
			{
				index = base.Count;
			}

			base.BaseInsert(index, group);
			// Inserting shifts the positions after index, so while tracking the list switches to
			// the full save form.
			if (_isTrackingViewState)
			{
				_viewStateTrashed = true;
			}
		}

		internal void InternalInsert(int index, GridEXGroup group)
		{
			// -1 or any index at or past the end appends through Add; other indexes go to Insert,
			// which also switches to the full save form.
			if (index >= this.Count || index == -1)
			{
				this.Add(group);
			}
			else
			{
				this.Insert(index, group);
			}
		}

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.Remove(GridEXGroup)" and @target="web" and @lang="cs"]/doc/*' />
		public void Remove(GridEXGroup group)
		{
			base.BaseRemove(group);
		}

        /// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.RemoveAt(Int32)" and @target="web" and @lang="cs"]/doc/*' />
		public void RemoveAt(int index)
		{
			base.BaseRemoveAt(index);
		}
		
		internal void InternalMoveGroupTo(int destinationIndex, GridEXGroup group)
		{
			// destinationIndex is a gap: the group lands before the group now at that index. The
			// gaps on either side of the group leave the order unchanged.
			if (destinationIndex == group.Index || destinationIndex == group.Index + 1) return;
			// Moving down, removal shifts later groups up one, so the gap moves back one; for
			// example with A, B, C, D, moving A to 3 gives 2, and remove then insert yields B, C,
			// A, D.
			if (destinationIndex > group.Index)
			{
				destinationIndex--;
			}
			base.BaseRemove(group);
			base.BaseInsert(destinationIndex, group);
		}

		#endregion

		#region IJanusXmlLayoutsSupport Members
		
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

	
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			// Each group goes under DefaultPropertyName plus its position, the names Deserialize
			// reads back.
			int i = 0;
			foreach (GridEXGroup group in this)
			{
				writer.AddValue(JanusLayoutWriter.DefaultPropertyName + i, group);

				i++;
			}
		}


		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Existing groups are cleared first, which runs the clear hooks and informs the grid;
			// entries are read from number 0 until the first missing one.
			base.Clear();

			int i = 0;
			PropertyValue pi = null;
			do
			{
				pi = info[JanusLayoutWriter.DefaultPropertyName + i];
				if (pi != null)
				{
					GridEXGroup group = new GridEXGroup();
					// The group has the table only while it reads its values and is detached
					// before being added.
					group.tableTemp = Table;
					pi.DeserializeObject(group);
					group.tableTemp = null;

					base.BaseAdd(group);
					i++;
				}
			} while (pi != null);
		}

		#endregion

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _isTrackingViewState;
			}
		}

		object IStateManager.SaveViewState()
		{
			// Full form: one state per group in list order, null for groups without changes.
			if (_viewStateTrashed)
			{
				bool needToSerialize = false;

				object[] states = new object[base.Count];
				for (int i = 0; i < base.Count; i++)
				{
					states[i] = ((IStateManager)this[i]).SaveViewState();
					if (states[i] != null)
					{
						needToSerialize = true;
					}
				}

				if (needToSerialize)
				{
					return states;
				}
				else if (_loadingViewState)
				{
					// No group has state, but groups were removed or cleared while tracking: true
					// tells LoadViewState to clear the list.
					return true;//Just an signal to set ViewState
				}
			}
			else
			{
				// Differential form: positions and states of changed groups only; for example with
				// groups 0 to 2 where only 2 changed, the result is Pair([2], [state]).
				bool needToSerialize = false;

				ArrayList indexes = new ArrayList();
				ArrayList savedStates = new ArrayList();
				object childState;
				for (int i = 0; i < base.Count; i++)
				{
					childState = ((IStateManager)this[i]).SaveViewState();
					if (childState != null)
					{
						indexes.Add(i);
						savedStates.Add(childState);
						needToSerialize = true;
					}
				}
				if (needToSerialize)
				{
					return new Pair(indexes, savedStates);
				}
			}
			
			return null;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
			{
				return;
			}

			 // true is the signal SaveViewState sends for an emptied list, so the groups from
			 // markup are cleared.
			 if (savedState is bool && ((bool)savedState))
			 {
				 this.Clear();
				 return;
			 }
			else if (savedState is object[])
			{
				// A full-form array replaces the list; Clear runs the clear hooks and, while
				// tracking, keeps the full save form.
				this.Clear();
				object[] states = (object[])savedState;

				for (int i = 0; i < states.Length; i++)
				{
					GridEXGroup tableGroup = new GridEXGroup();
					// As in Deserialize, the table is set only while the group reads its state.
					tableGroup.tableTemp = Table;
					((IStateManager)tableGroup).LoadViewState(states[i]);
					tableGroup.tableTemp = null;
					
					base.BaseAdd(tableGroup);
				}

			}
			else
			{
				ArrayList indexes = (ArrayList)((Pair)savedState).First;
				ArrayList savedStates = (ArrayList)((Pair)savedState).Second;
				
				int index = -1;
				for (int i = 0; i < indexes.Count; i++)
				{
					index = (int)indexes[i];
					// A position inside the list updates that group; a position past the end
					// creates a new group, tracked first when the collection tracks, and appends
					// it.
					if (index < base.Count)
					{
						GridEXGroup group = this[index];
						group.tableTemp = Table;
						((IStateManager)group).LoadViewState(savedStates[i]);
						group.tableTemp = null;
					}
					else
					{
						GridEXGroup group = new GridEXGroup();
						if (_isTrackingViewState)
						{
							((IStateManager)group).TrackViewState();
						}
						
						group.tableTemp = Table;
						((IStateManager)group).LoadViewState(savedStates[i]);
						group.tableTemp = null;

						base.BaseAdd(group);
					}
				}
			}
		}

		void IStateManager.TrackViewState()
		{
			// Cascades only to the groups present now.
			_isTrackingViewState = true;
			foreach (GridEXGroup group in List)
			{
				((IStateManager)group).TrackViewState();
			}
		}

		#endregion

		#region Protected Overrides

		/// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.OnInsert(Int32, Object)" and @target="web" and @lang="cs"]/doc/*' />
		protected override bool OnInsert(int index, object value)
		{
			return base.OnInsert(index, value);
		}

		/// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.OnInsertComplete(Int32, Object)" and @target="web" and @lang="cs"]/doc/*' />
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);

			GridEXGroup group = (GridEXGroup)value;

			// A group without a column skips the column steps but is still tracked.
			if (group.Column != null)
			{
				// The grouped column is hidden only when the table has no auto-size mode.
				if (!Table.GridEX.ColumnAutoResize)
				{
					group.Column.Visible = false;
				}

			}
				
			if (_isTrackingViewState)
			{
				// A group not yet tracking is marked dirty (SetDirty) before TrackViewState.
				if (!((IStateManager)group).IsTrackingViewState)
				{
					group.SetDirty();
				}
				((IStateManager)group).TrackViewState();
			}
		}
		
		/// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.OnClear()" and @target="web" and @lang="cs"]/doc/*' />
		protected override bool OnClear()
		{
			bool baseReturn = base.OnClear();

			// The columns the groups hid show again when the groups go.
			if (baseReturn)
			{
				foreach (GridEXGroup group in this.List)
				{
					this.ShowGroupColumn(group);
				}
			}
			return baseReturn;
		}

		// Shows again the column a group hid when it was added (OnInsertComplete).
		private void ShowGroupColumn(GridEXGroup group)
		{
			if (group != null && group.Column != null && Table != null && Table.GridEX != null && !Table.GridEX.ColumnAutoResize)
			{
				group.Column.Visible = true;
			}
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			// While tracking, a clear switches to the full save form and arms the true signal, so
			// the next request starts from an empty list too.
			if (_isTrackingViewState)
			{
				_viewStateTrashed = true;
				_loadingViewState = true;
			}

			// The grid is informed with the owning table once the clear completes.
			if (GetGridEX() != null)
			{
				GetGridEX().RaiseGroupsChanged(Table);
			}
		}

		/// <include file='IntelliDocs.xml' path='Janus/intelliDocs/descendantMethod[@name="GridEXGroupCollection.OnRemoveComplete(Int32, Object)" and @target="web" and @lang="cs"]/doc/*' />
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.ShowGroupColumn(value as GridEXGroup);

			// Removal shifts positions, so while tracking the same full-form flags as for a clear
			// are set.
			if (_isTrackingViewState)
			{
				_viewStateTrashed = true;
				_loadingViewState = true;
			}
		}

		#endregion
	}
}
