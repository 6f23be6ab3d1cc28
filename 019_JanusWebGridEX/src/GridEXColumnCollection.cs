using System;
using System.Collections;
using System.Web.UI;
using System.ComponentModel;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Summary description for GridEXColumnCollection.
	/// </summary>
	public partial class GridEXColumnCollection : JanusFieldCollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{		
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		#region Private members

		private bool tracking;		
        private bool trackingCollection;

		internal Array _SortedColumns;
		
		/// <summary>
		/// Cached positions of the first and last visible columns.
		/// </summary>
		internal object ColumnNotFoundValue;
		internal object LastColumnNotFoundValue;

        private bool enableAdd = true;
        #endregion

		public GridEXColumnCollection() : base(null)
		{
		}

		///<exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public GridEXColumnCollection(GridEXTable table) : base(table)
		{
		}


		/// <summary>
		/// The GridEXTable object owner of this collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridEXTable Table
		{
			get
			{
				return (GridEXTable) BaseTable;
			}
		}

		/// <summary>
		/// Returns a GridEXColumn at the specified index.
		/// </summary>
		public GridEXColumn this[int index]
		{
			get
			{
				return (GridEXColumn) BaseGet(index);
			}
		}
		
		/// <summary>
		/// Gets a GridEXColumn given its key.
		/// </summary>
		public GridEXColumn this[string key]
		{
			get
			{
				return (GridEXColumn)BaseGet(key);
			}
		}
		
		/// <summary>
		/// The GridEX control who owns this collection.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEX GridEX
		{
			get
			{
				GridEXTable table = this.Table;
				return table.GridEX;
			}
		}

		internal Array SortedColumns
        {
			get
			{
                if (_SortedColumns == null)
                {
                    ColumnSortOnPosition comparer = new ColumnSortOnPosition();
                    _SortedColumns = Array.CreateInstance(typeof(GridEXColumn), List.Count);
                    List.CopyTo(_SortedColumns, 0);
                    Array.Sort(_SortedColumns, comparer);
				}
                return _SortedColumns;
			}
		}

		internal bool ContainsColumnWithDefaultValue
		{
			get
			{
				foreach (GridEXColumn column in this.List)
				{
					if (column.DefaultValue != null)
					{
						return true;
					}
				}
				
				return false;
			}
		}

        internal int InvisibleColumnCount
        {
            get
            {
                int count = 0;
                foreach (GridEXColumn column in this.List)
                {
                    if (!column.Visible)
                    {
						count++;
                    }
                }
                return count;
            }
        }

        internal int VisibleColumnCount
        {
            get
            {
                int count = 0;
                foreach (GridEXColumn column in this.List)
                {
                    if (column.Visible)
                    {
                        count++;
                    }
                }
                return count;
            }
        }
		
		/// <summary>
		/// The position of the first column in the collection.
		/// Searches for the visible column with the smallest position value
		/// and returns its position.
		/// If there's not a visible column, or there aren't any column in the collection,
		/// returns -1. The value is cached.
		/// </summary>
		internal int FirstColumn
		{
			get
			{
				if (ColumnNotFoundValue == null)
				{
					Array list = SortedColumns;
					GridEXColumn column = null;
					int count = list.Length;
					for (int i = 0; i < count; i ++)
					{
						column = (GridEXColumn) list.GetValue(i);
						if (column.Visible && column.Position != -1)
						{
							ColumnNotFoundValue = column.Position;
							return (int) ColumnNotFoundValue;
						}
					}
					ColumnNotFoundValue = -1;							
				}
				return (int) ColumnNotFoundValue;
			}
		}

		/// <summary>
		/// The position of the last column in the collection.
		/// Searches for the visible column with the greatest position value
		/// and returns its position.
		/// If there's not a visible column, or there aren't any column in the collection,
		/// returns -1. The value is cached.
		/// </summary>
		internal int LastColumn
		{
			get
			{
				if (LastColumnNotFoundValue == null)
				{
					Array list = SortedColumns;
					GridEXColumn column = null;
					int count = list.Length;
					for (int i = count - 1; i >= 0; i--)
					{
						column = (GridEXColumn) list.GetValue(i);
						if (column.Visible && column.Position != -1)
						{
							LastColumnNotFoundValue = column.Position;
							return (int) LastColumnNotFoundValue;
						}
					}
					LastColumnNotFoundValue = -1;							
				}
				return (int) LastColumnNotFoundValue;				
			}
		}

		internal void Swap(int fromPosition, int toPosition)
		{
			int dir = 0;
			
			if (fromPosition > toPosition)
			{
				dir = -1;
			}
			else if (fromPosition < toPosition)
			{
				dir = 1;
			}
			
			if (dir == 0)
			{
				return;
			}
			
			foreach (GridEXColumn column in List)
			{
				if (column.Position != -1 && column.Position != fromPosition)
				{
					if (dir == -1)
					{
						if (column.Position < fromPosition && column.Position >= toPosition)
						{
							column.SetPosition(column.Position + 1);
						}
					}
					else
					{
						if (column.Position > fromPosition && column.Position <= toPosition)
						{
							column.SetPosition(column.Position - 1);
						}
					}
				}
			}
		}				
		
		internal void InsertColumnAt(int fromPosition, int toPosition)
		{
			int dir = 0;
			
			if (fromPosition > toPosition)
			{
				dir = -1;
			}
			else if (fromPosition < toPosition)
			{
				dir = 1;
			}
			
			if (dir == 0)
			{
				return;
			}
			
			GridEXColumn col = GetColumnInPosition(fromPosition);
			foreach (GridEXColumn column in List)
			{
				if (dir == 1)
				{
					//Decrease the position of the columns between fromPosition and toPosition
					if (column.Position > fromPosition && column.Position <= toPosition)
					{
						column.SetPosition(column.Position - 1);
					}
				}
				else if (dir == -1)
				{
					//Increase the position of the columns between toPosition and fromPosition
					if (column.Position < fromPosition && column.Position >= toPosition)
					{
						column.SetPosition(column.Position + 1);
					}					
				}
			}
			col.SetPosition(toPosition);
		}				

		/// <summary>
		/// Appends a new GridEXColumn using an empty key. You must explicitly define a key
		/// (or data member) for the column before adding it to the collection.
		/// </summary>
		public GridEXColumn Add()
		{
			return Add(string.Empty);
		}

		/// <summary>
		/// Appends a new GridEXColumn given a dataMember, and column type.
		/// The Editable property is automatically set according with the columnType parameter,
		/// and the Caption simply takes the same value as the DataMember.
		/// The key is set to the dataMember.
		/// </summary>
		public GridEXColumn Add(string dataMember, ColumnType columnType)
		{
			GridEXColumn col = new GridEXColumn ();
			col.Key = dataMember;
			col.Caption = dataMember;
			col.DataMember = dataMember;
			col.ColumnType = columnType;
			
			switch (columnType)
			{
				case ColumnType.Image:
				case ColumnType.Link:
					col.EditType = EditType.NoEdit;
					break;
				case ColumnType.CheckBox:
					col.EditType = EditType.CheckBox;
					break;
				default:
					col.EditType = EditType.TextBox;
					break;
			}
				 
			
			BaseAdd(col);

			return col;
		}

		/// <summary>
		/// Appends a new GridEXColumn given a dataMember, type and an edit type.
		/// The Caption simply takes the same value as the DataMember.
		/// The key is set to the dataMember.
		/// </summary>
		public GridEXColumn Add(string dataMember, ColumnType columnType, EditType editType)
		{
			GridEXColumn col = new GridEXColumn ();
			col.Key = dataMember;
			col.Caption = dataMember;
			col.DataMember = dataMember;
			col.ColumnType = columnType;
			col.EditType = editType;

			BaseAdd(col);
			return col;
		}
		
		/// <summary>
		/// Appends a new GridEXColumn given an instance from it.
		/// </summary>
		public void Add(GridEXColumn column)
		{
			if (column == null)
			{
				throw new ArgumentNullException();
			}
			
			if (column.Container != null)
			{
				throw new InvalidOperationException();
			}
			
			BaseAdd(column);
		}

		internal void AddInternal(GridEXColumn column)
		{
			if (column == null)
			{
				throw new ArgumentNullException();
			}

			if (column.Container != null)
			{
				throw new InvalidOperationException();
			}
			if ((column.Table) == null)
				column.SetColumnsCollectionParentTable(Table);
			BaseAdd(column);
		}


		/// <summary>
		/// Appends a new GridEXColumn given a key where the data member, and the
		/// caption of the column is set to the same key value.
		/// </summary>
		public GridEXColumn Add(string key)
		{
			GridEXColumn col = new GridEXColumn ();
			col.Key = col.DataMember = col.Caption = key;
			BaseAdd(col);
			return col;
		}
		
		public void AddRange(GridEXColumn[] columns)
		{
			this.enableAdd = false;
			for (int i = 0; i < columns.Length; i++)
			{
				BaseAdd(columns[i]);
			}
			this.enableAdd = true;
			
			if (Table != null)
			{
				Table.EnsureVisibilityOfColumns();
			}
		}
		
		/// <summary>
		/// Inserts a column at the given index.
		/// </summary>
		public void Insert(int index, GridEXColumn column)
		{
			BaseInsert(index, column);
			if (tracking)
			{
				trackingCollection = true;
				TrackCollectionViewState();
			}
		}
		
		/// <summary>
		/// Gets the column located in the specified position.
		/// </summary>
		public GridEXColumn GetColumnInPosition(int position)
		{
			foreach (GridEXColumn col in this)
			{
				if (col.Position == position)
				{
					return col;
				}
			}
			
			return null;
		}

		internal GridEXColumn GetColumnByKey(string key)
		{
			foreach (GridEXColumn colCol in List)
			{
				if (String.Compare(colCol.Key, key, true) == 0)
				{
					return colCol;
				}
			}
			
			throw new ArgumentOutOfRangeException();
		}

		internal GridEXColumn GetColumnByDataMember(string memberName)
		{
			foreach (GridEXColumn colCol in List)
			{
				if (String.Compare(colCol.DataMember, memberName, true) == 0)
				{
					return colCol;
				}
			}
			
			return null;
		}
				
		/// <summary>
		/// Removes a GridEXcolumn from the collection.
		/// </summary>
		public void Remove(GridEXColumn column)
		{
			BaseRemove(column);
		}
		
		/// <summary>
		/// Removes a GridEXColumn from the collection given its key.
		/// </summary>
		public void Remove(string key)
		{
			BaseRemove(key);
		}

		/// <summary>
		/// Removes a GridEXcolumn at the given index.
		/// </summary>
		public void RemoveAt(int index)
		{
			BaseRemoveAt(index);
		}
			
		/// <summary>
		/// Determines whether the collection contains a GridEXColumn with the given key.
		/// </summary>
		public bool Contains(string key)
		{
			return BaseContains(key);
		}

		/// <summary>
		/// Returns true if the collection contains the given GridEXcolumn instance.
		/// </summary>
		public bool Contains(GridEXColumn column)
		{
			return BaseContains(column);
		}
		
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ReplaceColumns(GridEXColumn[] columns)
		{
			BaseReplaceElements(columns);
			for (int i = 0; i < this.Count; i ++)
			{
				GridEXColumn column = this[i];
				column.SetPosition(i);
			}			
		}

		internal void IncrementPositions(int position)
		{
			if (position < 0)
			{
				return;
			}

			foreach (GridEXColumn column in this)
			{
				if (column.Position >= position)
				{
					column.SetPosition(column.Position + 1);
				}
			}
		}

		// Makes room for a column moving from one position to another: the columns between the two positions shift
		// one place towards the old position. The moving column takes its new position itself.
		internal void MoveTo(int oldPosition, int newPosition)
		{
			foreach (GridEXColumn column in this)
			{
				int position = column.Position;
				if (newPosition < oldPosition && position >= newPosition && position < oldPosition)
				{
					column.SetPosition(position + 1);
				}
				else if (newPosition > oldPosition && position > oldPosition && position <= newPosition)
				{
					column.SetPosition(position - 1);
				}
			}

			if (_SortedColumns != null)
			{
				Array.Clear(_SortedColumns, 0, _SortedColumns.Length);
			}
			_SortedColumns = null;
		}

		internal void OffsetPositions(int position, int offset)
		{
			foreach (GridEXColumn column in List)
			{
				if (column.Position >= position)
				{
					column.SetPosition(column.Position + offset);
				}
			}

			if (_SortedColumns != null)
			{
				Array.Clear(_SortedColumns, 0, _SortedColumns.Length);
			}
			_SortedColumns = null;
			ColumnNotFoundValue = null;
			LastColumnNotFoundValue = null;
		}

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            int index = 0;
            foreach(GridEXColumn col in this)
            {
                writer.AddValue("CE_" + index, col);
                index++;
            }
        }
        
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            if (_SortedColumns != null)
            {
					Array.Clear(_SortedColumns, 0, _SortedColumns.Length);
			}
                
            _SortedColumns = null;        
            
            if (this.GridEX == null || !this.GridEX.isSelectableFields)
            {
                this.Clear();
                int index = 0;
                PropertyValue p = null;
                do
                {
                    p = info["CE_" + index];
                    if (p != null)
                    {
                        GridEXColumn gridExColumn = new GridEXColumn();
                        BaseAdd(gridExColumn);
                        index++;
                    }
                } while (p != null);
                                    
                p = null;
                
                index = 0;
                do
                {
                    p = info["CE_" + index];
                    if (p != null)
                    {
                        p.DeserializeObject(this[index]);
                        index++;
                    }
                }
                while (p != null);
            }
            else 
            {
                for (int i = 0; i < this.Count; i++)
                {
                    PropertyValue p = info["CE_" + i];
                    if (p != null)
                    {
                        p.DeserializeObject(this[i]);
                    }
                }
            }
        }

        /// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual GridEXColumn CreateGridEXColumn(GridEXTable table)
		{
			return new GridEXColumn(table);
		}		
		
		#region IStateManager interface

        private bool HasSavedState(object obj)
        {
            if (obj is object[])
            {
                object[] os = (object[]) obj;
                if (os != null)
                {
                    for(int i=0; i< os.Length; i++)
                    {
                        if (os[i] != null)
                        {
                            return false;
                        }
                    }
                    
                }
            }
            else if (obj != null)
            {
                return false;
            }

            return true;
        }

		bool IStateManager.IsTrackingViewState
		{
			get { return tracking;}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
            
            this.enableAdd = false;
			if (savedState is Pair)
			{
				GridEXColumn column = null;
				Pair statePair = (Pair) savedState;
				ArrayList indexes = (ArrayList) statePair.First;
				ArrayList savedStates = (ArrayList) statePair.Second;

				for (int i = 0; i < indexes.Count; i ++)
				{
					if ((int) indexes[i] < base.Count)
					{
						column = (GridEXColumn) List[(int)indexes[i]];
						((IStateManager)column).LoadViewState(savedStates[i]);
					}
					else
					{
						column = new GridEXColumn(this.Table);
						if(this.tracking)
						{
							((IStateManager)column).TrackViewState();
						}
						BaseAdd(column);
						((IStateManager)column).LoadViewState(savedStates[i]);
					}
				}
			}
			else if (savedState is ArrayList)
			{
				Clear();
				ArrayList savedStates = (ArrayList) savedState;
			
				for (int i = 0; i < savedStates.Count; i ++)
				{
					GridEXColumn column = CreateGridEXColumn(this.Table);
					
					if(this.tracking)
					{
						((IStateManager)column).TrackViewState();
					}

					BaseAdd(column);
					((IStateManager)column).LoadViewState(savedStates[i]);
                    Table.columnsLoadedFromViewState = true;
				}
			}
            this.enableAdd = true;
		}

		object IStateManager.SaveViewState()
		{
			if (trackingCollection)
			{
				ArrayList columns = new ArrayList(Count);		
				for (int i = 0; i < Count; i ++)
				{
					GridEXColumn column = (GridEXColumn) List[i];
					columns.Add(((IStateManager)column).SaveViewState());
				}
				return (columns.Count > 0 ? columns : null);
			}
			else
			{
				ArrayList indexes = new ArrayList();
				ArrayList savedStates = new ArrayList();
				
				for (int i = 0; i < Count; i ++)
				{
					GridEXColumn column = (GridEXColumn) List[i];
					object state = ((IStateManager)column).SaveViewState();
					if(!HasSavedState(state))
					{
						indexes.Add(column.Index);
						savedStates.Add(state);
					}
				}

				return (indexes.Count > 0 ? new Pair(indexes, savedStates) : null);
			}
		}

		void IStateManager.TrackViewState()
		{
			tracking = true;
			GridEXColumn column = null;
			
			for (int i = 0; i < base.Count; i ++)
			{
				column = (GridEXColumn) List[i];
				((IStateManager)column).TrackViewState();
			}
		}
        
		internal void TrackCollectionViewState()
		{
			for (int i = 0; i < Count; i++)
			{
				GridEXColumn column = (GridEXColumn) List[i];
				column.CleanCaches();
			}
		}

		#endregion		

		#region List events
		
		/// <summary>
		/// Clears the collection.
		/// </summary>
		protected override bool OnClear()
		{
			bool accept = base.OnClear();			
			
			if (accept)
			{
				foreach (GridEXColumn c in this)
				{
					((IGridEXColumnDesigner)c).SetColumns(null);
				}
			}			
			
			return accept;
			
		}
		
		/// <summary>
		/// Handles the OnClearComplete notification.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			if (tracking)
			{
				trackingCollection = true;
			}
            
            Table.GetTableControl().Reset();
		}
		
		/// <summary>
		/// Inserts an object in the given position.
		/// </summary>
		protected override bool OnInsert(int index, object value)
		{
			if (!(value is GridEXColumn))
			{
				return false;
			}

			if (base.OnInsert(index, value))
			{	
				// Move all columns after this one
				if (index >= 0 && index < base.Count)
				{
					this.IncrementPositions(index);
				}
				
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Handles the OnInsertComplete notification.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			
			GridEXColumn column = (GridEXColumn) value;
			if((column.Table) == null)
				column.SetColumnsCollectionParentTable(this.Table);
			((IGridEXColumnDesigner)column).SetColumns(this);
			column.SetPosition(index);
			if(tracking)
			{
				// If _trackingCollection the entire collection will be saved
				if (!(((IStateManager)column).IsTrackingViewState))
				{
					column.CleanCaches();
				}
				((IStateManager)column).TrackViewState();
				column.SetDirty();
				trackingCollection = true;
				TrackCollectionViewState();
			}

			if(this.GridEX != null && this.GridEX.IsDataBound)
            {
                if (this.enableAdd)
                {
                    Table.EnsureVisibilityOfColumns();
                }
            }
            
            Table.GetTableControl().Reset();
		}

		/// <summary>
		/// Removes an object from the collection.
		/// </summary>
		protected override bool OnRemove(int index, object value)
		{
			if (base.OnRemove(index, value))
			{	
				GridEXColumn column = (GridEXColumn) value;
				this.OffsetPositions(column.Position + 1, -1);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Handles the OnRemoveComplete notification.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			_ = (GridEXColumn)value;
			if (tracking)
			{
				trackingCollection = true;
			}
            Table.GetTableControl().Reset();
		}
		
		#endregion
	}

}
