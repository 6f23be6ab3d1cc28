using System;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	#region GridEXSortKeyCollection Class 
	/// <summary>
	/// Represents the collection of the GridEXSortKey objects.
	/// </summary>
	public class GridEXSortKeyCollection : JanusSortFieldCollectionBase, IJanusXmlLayoutsSupport
	{

		#region Properties

        string IJanusXmlLayoutsSupport.Identifier
		{get{ return null;}}

		#endregion

		#region IJanusXmlLayoutsSupport members

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		// Janus-specific constants used to
		// serialize/deserialize collection items
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return "SortKey";
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int itemCounter = 0;
			PropertyValue pv = info["SortKey" + itemCounter];
			while (pv != null)
			{
				GridEXSortKey sortKey = new GridEXSortKey() ;
				sortKey.SortKeyCollection = this.Table ;
				pv.DeserializeObject(sortKey);
				sortKey.SortKeyCollection = null ;
				BaseAdd(sortKey);
				itemCounter++;
				pv = info["SortKey" + itemCounter];
			}
		}

		// Serialization code.
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int itemCounter = 0;
			foreach(GridEXSortKey sortKey in this)
			{
				info.AddValue("SortKey" + itemCounter, sortKey);
				itemCounter++;
			}
		}

		#endregion

		internal GridEXSortKeyCollection(GridEXTable table) : base(table)
		{
		}

		internal GridEXTable Table
		{
			get
			{
				return (GridEXTable)BaseTable;
			}
		}

		internal GridEX GridEX
		{
			get
			{
				if (this.Table != null)
					return this.Table.GridEX;
				return null;
			}
		}

		/// <summary>
		/// Adds a new <see cref="GridEXSortKey"/> object to the collection.
		/// </summary>
		/// <param name="sortKey">The <see cref="GridEXSortKey"/> object to insert.</param>
		/// <returns>A zero-based index value that represents the position in the collection at which the item was added.</returns>
		public int Add(GridEXSortKey sortKey)
		{
			return this.BaseAdd(sortKey);
		}

		/// <summary>
		/// Adds a new <see cref="GridEXSortKey"/> object to the collection.
		/// </summary>
		/// <param name="column">The column to with data is sorted by.</param>
		/// <returns>The new added <see cref="GridEXSortKey"/> object.</returns>
		public GridEXSortKey Add(GridEXColumn column)
		{
			return this.Add(column, SortOrder.Ascending);
		}

		/// <summary>
		/// Adds a new <see cref="GridEXSortKey"/> object to the collection.
		/// </summary>
		/// <param name="column">The column to with data is sorted by.</param>
		/// <param name="sortOrder">The sort order.</param>
		/// <returns>A new created <see cref="GridEXSortKey"/> object.</returns>
		public GridEXSortKey Add(GridEXColumn column, SortOrder sortOrder)
		{
			GridEXSortKey sortKey = new GridEXSortKey(column, sortOrder);
			this.Add(sortKey);
			return sortKey;
		}
		
		/// <summary>
		/// Adds a new <see cref="GridEXSortKey"/> object to the collection. The sort order is by default ascending.
		/// </summary>
		/// <param name="columnKey">The key of the column.</param>
		/// <returns>Returns a <see cref="Janus.Windows.GridEX.GridEXSortKey"/> object.</returns>
		public GridEXSortKey Add(string columnKey)
		{
			return this.Add(columnKey, SortOrder.Ascending);
		}
		
		/// <summary>
		/// Adds a new <see cref="GridEXSortKey"/> object to the collection.
		/// </summary>
		/// <param name="columnKey">The key of the column.</param>
		/// <param name="sortOrder">The sort order.</param>
		/// <returns>The new added <see cref="GridEXSortKey"/> object.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">If no column with the specified key exists in the collection.</exception>
		public GridEXSortKey Add(string columnKey, SortOrder sortOrder)
		{
			GridEXColumn col = this.Table.Columns[columnKey];
			if (col == null) 
			{
				throw new System.ArgumentOutOfRangeException("columnKey", "The key '" + columnKey + "' doesn't match any column in collection.");
			}
			else return this.Add(col, sortOrder);
		}
		
		/// <summary>
		/// Gets a <see cref="GridEXSortKey"/> object located in a certain position.
		/// </summary>
		public GridEXSortKey this[int index]
		{
			get
			{ 
				return (GridEXSortKey) this.BaseGet(index);
			}
		}

		/// <summary>
		/// Adds a range of (GridEXSortKey) objects.
		/// </summary>
		/// <param name="sortKeys">An array of (GridEXSortKey) objects to add.</param>
		public void AddRange(GridEXSortKey[] sortKeys)
		{
			foreach(GridEXSortKey item in sortKeys)
				this.BaseAdd(item);
		}

		/// <summary>
		/// Removes the item with the specified index.
		/// </summary>
		/// <param name="index">Zero-based index of the item to remove.</param>
		public void RemoveAt(int index)
		{
			this.Remove(this[index]); 
		}

		/// <summary>
		/// Removes the <see cref="GridEXSortKey"/> object from the collection.
		/// </summary>
		/// <param name="sortKey">The <see cref="GridEXSortKey"/> object to remove.</param>
		public void Remove(GridEXSortKey sortKey)
		{
			this.BaseRemove(sortKey);
		}

		/// <summary>
		/// Gets the <see cref="GridEXSortKey"/> object from the collection by its column.
		/// </summary>
		/// <returns>The <see cref="GridEXSortKey"/> object from the collection. If the column specified by parameter <i>column</i> is not found the method returns a null reference.</returns>
		public GridEXSortKey this[GridEXColumn column]
		{
			get
			{ 
				foreach(GridEXSortKey sk in this)
					if (sk.Column == column) return sk;
				return null;
			}
		}

		/// <summary>
		/// Gets the <see cref="GridEXSortKey"/> by its key.
		/// </summary>
		public GridEXSortKey this[string columnKey]
		{
			get
			{ 
				foreach(GridEXSortKey sk in this)
				{
					// If here is a column with the specified key return this SortKey.
					if (sk.Column != null && string.Compare(sk.Column.Key, columnKey, true) == 0) return sk;
				}
				// No key found.
				return null;
			}
		}

	}
	#endregion
}
