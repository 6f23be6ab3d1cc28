using System;
using System.ComponentModel;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Represents the collection of <see cref="GridEXTable"/> objects on a <see cref="GridEXTable"/>.
	/// </summary>
	public class GridEXChildTableCollection : JanusChildTableCollectionBase, IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection { get { return true; } }

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return "ChildTable"; } }

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
            this.Clear();

			int i = 0;
			PropertyValue key = info["ChildTable" + i];
			while (key != null)
			{
				GridEXTable objTable = new GridEXTable();
                this.BaseAdd(objTable);
				i++;
				key.DeserializeObject(objTable);
				key = info["ChildTable" + i];
			}
			UpdateGrid();
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int i = 0;
			foreach (GridEXTable objTable in this)
			{
				info.AddValue("ChildTable" + i, objTable );
				i++;
			}
		}
		#endregion
		internal GridEXChildTableCollection(GridEXTable table)
			: base(table)
		{}

		#region Private methods

		private void UpdateGrid()
		{
			GridEX objGrid = this.GridEX;
			if (objGrid != null)
			{
				// A pending row edit is committed before the tables change and the data is fetched again.
				objGrid.UpdateData();
				// The grid's list of all its tables takes the child tables as they now are.
				objGrid.ResetTables();
                objGrid.Refetch();
			}
		}

		#endregion

		/// <summary>
		/// Adds a <see cref="GridEXTable"/> object to the collection.
		/// </summary>
		/// <param name="table">The <see cref="GridEXTable"/> object to be added to the collection.</param>
		public void Add(GridEXTable table)
		{
			base.BaseAdd(table);
			UpdateGrid();
		}

		/// <summary>
		/// Gets the <see cref="GridEXTable"/> object at the specified position in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="GridEXTable"/> object to get.
		/// </param>
		public GridEXTable this[int index]
		{ 
			get{	return (GridEXTable)BaseGet(index);}
		}

		/// <summary>
		/// Gets the <see cref="GridEXTable"/> object with the specified key in the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object to return.</param>
		public GridEXTable this[string key]
		{
			get{	return (GridEXTable)BaseGet(key);}
		}

		/// <inheritdoc/>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.UpdateGrid();
		}

		/// <summary>
		/// Removes a <see cref="GridEXTable"/> object from the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the object that must be removed from the collection.</param>
		public void RemoveAt(int index)
		{
			base.BaseRemoveAt( index );
			UpdateGrid();
		}

		/// <summary>
		/// Removes a <see cref="GridEXTable"/> object from the collection.
		/// </summary>
		/// <param name="table">The <see cref="GridEXTable"/> object to remove. The value can't be null.</param>
		public void Remove(GridEXTable table)
		{
			if ( table == null )
				throw new ArgumentNullException();

			base.BaseRemove(table);
			UpdateGrid();
		}

		/// <summary>
		/// Removes a <see cref="GridEXTable"/> object from the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object to remove.</param>
		public void Remove( string key )
		{
			base.BaseRemove(key);
			UpdateGrid();
		}

		/// <summary>
		/// Gets the parent <see cref="GridEXTable"/> object of the collection.
		/// </summary>
		[Browsable(false)]
		new public GridEXTable ParentTable { get { return (GridEXTable)base.BaseTable; } }

		/// <summary>
		/// Gets the <see cref="GridEX"/> control attached to the table.
		/// </summary>
		[Browsable(false)]
		new public GridEX GridEX
		{
			get 
			{ 
				if (ParentTable == null)
					return null;
				
				return ParentTable.GridEX;
			}
		}

		/// <summary>
		/// Gets the index of the specified <see cref="GridEXTable"/> object from the collection.
		/// </summary>
		/// <param name="table">The <see cref="GridEXTable"/> object to locate.
		/// </param>
		/// <returns>The index of the table in the collection, if found; otherwise, -1.</returns>
		public int IndexOf(GridEXTable table)
		{
			return base.BaseIndexOf(table);
		}

		/// <summary>
		/// Gets the index of the specified <see cref="GridEXTable"/> object from the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object to locate.</param>
		/// <returns>The index of the table given it's key, if found; otherwise, -1.</returns>
		public int IndexOf(string key)
		{
			return base.BaseIndexOf(key);
		}

		/// <summary>
		/// Determines whether the collection contains the specified <see cref="GridEXTable"/> object.
		/// </summary>
		/// <param name="table">The object to locate in the collection.</param>
		/// <returns><strong>true</strong> if the collection contains the specified object; otherwise, <strong>false</strong>.</returns>
		public bool Contains(GridEXTable table)
		{
			return base.BaseContains(table);
		}

		/// <summary>
		/// Determines whether the collection contains a <see cref="GridEXTable"/> with the specified key.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object whose existance in the collection is checked.</param>
		/// <returns><strong>true</strong> if collection contains an object with the specified key; otherwise, <strong>false</strong>.</returns>
		public bool Contains(string key)
		{
			return base.BaseContains(key);
		}
		
	}

}
