using System.Drawing.Design;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using SortOrder=System.Windows.Forms.SortOrder;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents a collection of <see cref="GridEXGroup"/> objects.  
	/// </summary>
	/// <remarks>
	/// This type supports the Visual Basic For Each construct. 
    /// For example:
	/// <code>
	///		Dim group As GridEXGroup
	///		For Each group In grid.RootTable.Groups
	///		Next
	///		
	///		' Also
	///		Dim groups As GridEXGroupCollection
	///		Dim i As Integer
	///		For i = 0 To groups.Count - 1
	///			group = groups(i)
	///		Next
	/// </code>
	/// </remarks>
	public class GridEXGroupCollection: JanusGroupCollectionBase, IJanusXmlLayoutsSupport
    {
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "GridEXGroup"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            int i = 0;
            PropertyValue value = info["GridEXGroup" + i];
            while (value != null) {
                GridEXGroup col = new GridEXGroup();
                col.Table = this.GetTable();
                value.DeserializeObject(col);
                col.Table = null;
                BaseAdd(col);
                i++;
                value = info["GridEXGroup" + i];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
		    foreach (GridEXGroup group in this) {
                info.AddValue("GridEXGroup" + i, group);
                i++;
            }
        }

        internal GridEXGroupCollection(GridEXTable table): base(table)
        {
        }

        internal GridEXTable GetTable()
        {
            return (GridEXTable) BaseTable;
        }

        internal GridEX GetGridEX()
        {
            if (this.GetTable() != null) {
                return this.GetTable().GridEX;
            }
            return null;
        }

        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name='group'>A <see cref="Janus.Windows.GridEX.GridEXGroup"/>.</param>
        /// <returns>The index where the group is added.</returns>
        public int Add(GridEXGroup group)
        {
            return BaseAdd(group);
        }

        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name='column'>
        /// <para>A <see cref="Janus.Windows.GridEX.GridEXColumn"/>.</para>
        /// </param>
        /// <returns>
        /// <para>A new <see cref="Janus.Windows.GridEX.GridEXGroup"/>.</para>
        /// </returns>
        public GridEXGroup Add(GridEXColumn column)
        {
            return Add(column, SortOrder.Ascending);
        }

        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name='column'>
        /// <para>A <see cref="Janus.Windows.GridEX.GridEXColumn"/>.</para>
        /// </param>
        /// <param name='order'>
        /// A <see cref="System.Windows.Forms.SortOrder"/>.
        /// </param>
        /// <returns>
        /// <para>A new <see cref="Janus.Windows.GridEX.GridEXGroup"/>.</para>
        /// </returns>
        public GridEXGroup Add(GridEXColumn column, SortOrder order)
        {
            GridEXGroup group = new GridEXGroup(column, order);
            this.BaseAdd(group);
            return group;
        }

        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name='columnKey'>
        /// <para>The column key.</para>
        /// </param>
        /// <returns>
        /// <para>A new <see cref="Janus.Windows.GridEX.GridEXGroup"/>.</para>
        /// </returns>
        public GridEXGroup Add(string columnKey)
        {
            return Add(columnKey, SortOrder.Ascending);
        }

        /// <summary>
        /// Adds an item to this collection.
        /// </summary>
        /// <param name='columnKey'><para>The column key.</para></param>
        /// <param name='sortOrder'><para>A <see cref="System.Windows.Forms.SortOrder"/>.</para></param>
        /// <returns>
        /// <para>A new <see cref="Janus.Windows.GridEX.GridEXGroup"/>.</para>
        /// </returns>
        public GridEXGroup Add(string columnKey, SortOrder sortOrder)
        {
			GridEXColumn column = this.GetTable().Columns[columnKey];
			if (column == null)
				throw new System.ArgumentOutOfRangeException(
					"The column '" + columnKey + "' was not found.");
			return this.Add(column, sortOrder);
		}
	/// <summary>
	/// Called just before an item is inserted in this collection.
	/// </summary>
	/// <param name="index">The zero based index at which value should be inserted.</param>
	/// <param name="value">The object to insert into the collection.</param>
	/// <returns>True if the action should continue, otherwise False</returns>
	protected override bool OnInsert(int index, object value)
	{
        GridEXGroup addedGroup = (GridEXGroup) value;
		if (this.GetGridEX() != null && this.GetGridEX().View != View.TableView)
			throw new System.InvalidOperationException(
				"Groups cannot be added or removed while the grid is rendering card, preview or filter bar.");
		if (this.GetTable() != null && this.GetTable().GridEX != null && !this.GetTable().GridEX.UpdateData())
			return false;

		bool ret = base.OnInsert(index, value);
        
        return ret;
	}

	/// <summary>
	/// Adds a collection of <see cref="Janus.Windows.GridEX.GridEXGroup"/> objects.
	/// </summary>
	public void AddRange(GridEXGroup[] groups)
	{
		if (groups.Length > 0 && this.GetGridEX() != null && this.GetGridEX().View != View.TableView)
			throw new System.InvalidOperationException(
				"Groups cannot be added or removed while the grid is rendering card, preview or filter bar.");
		if (this.GetTable() != null && this.GetTable().GridEX != null && !this.GetTable().GridEX.UpdateData())
			return;

		for (int i = 0; i < groups.Length; i++)
		{
			GridEXGroup group = groups[i];
			if (group == null)
				throw new System.ArgumentNullException();
			this.BaseAdd(group);
		}
	}

		/// <summary>
		/// Inserts the specified <see cref="Janus.Windows.GridEX.GridEXGroup"/> at the specified position.
		/// </summary>
		/// <param name="index">The zero-based index of the collection where item should be inserted.</param>
		/// <param name="group">The <see cref="Janus.Windows.GridEX.GridEXGroup"/> to insert.</param>
        public void Insert(int index, GridEXGroup group)
		{
			if (index > this.Count) index = this.Count;
            BaseInsert(index, group);
		}
        
        internal void Move(int index, GridEXGroup child)
        {
			if (index == child.Index || index == child.Index + 1)
				return;

			if (index > child.Index)
				index--;

			this.BaseRemove(child);
			this.BaseInsert(index, child);
        }

		/// <summary>
		/// Removes at the specified index a group from this collection.
		/// </summary>
		/// <param name="index">The index where the group to remove is located.</param>
		public void RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		/// <summary>
		/// Removes a group from this collection.
		/// </summary>
		/// <param name="group">The <see cref="GridEXGroup"/> object to remove.</param>
		public void Remove(GridEXGroup group)
		{
			this.BaseRemove(group);
		}

		/// <summary>
		/// Specifies the <see cref="Janus.Windows.GridEX.GridEXGroup"/> at the specified index.
		/// In VB.NET, this property is the indexer for the <b>GridEXGroupCollection</b> class.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="Janus.Windows.GridEX.GridEXGroup"/> to get.</param>
		public GridEXGroup this[int index]
		{
			get
			{
                return (GridEXGroup) this.BaseGet(index);
			}
		}

		/// <summary>
		/// Returns the <see cref="GridEXGroup"/> associated with the specified <see cref="GridEXColumn"/>.
		/// </summary>
		/// <param name="column">The <see cref="GridEXColumn"/> of the group.</param>
		/// <returns>The <see cref="GridEXGroup"/> associated with the specified <see cref="GridEXColumn"/>.</returns>
		public GridEXGroup this[GridEXColumn column]
		{
			get
			{
				foreach (GridEXGroup group in this)
				{
					if (group.Column == column)
						return group;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns the <see cref="GridEXGroup"/> associated with the specified column key.
		/// </summary>
		/// <param name="columnKey">The key of the <see cref="GridEXColumn"/> of the group.</param>
		public GridEXGroup this[string columnKey]
		{
			get
			{
                return (GridEXGroup) this.BaseGet(columnKey);
			}
		}

        private void UpdateGroups()
        {
            if (this.GetGridEX() != null) {
                this.GetGridEX().Refetch();
            }
        }
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            UpdateGroups();
        }
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            UpdateGroups();
        }
        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            UpdateGroups();
        }
	}
}
