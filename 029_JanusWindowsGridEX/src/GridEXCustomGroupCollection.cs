namespace Janus.Windows.GridEX
{
	using System;
	using System.ComponentModel;
	using Janus.Data;
	using Janus.Windows.Common.Layouts;
	
	/// <summary>
	/// Represents the collection of <see cref="GridEXCustomGroup"/> objects on a <see cref="GridEXTable"/>.
	/// </summary>
	public class GridEXCustomGroupCollection : JanusCustomGroupCollectionBase, IJanusXmlLayoutsSupport
	{
	    internal GridEXCustomGroupCollection(GridEXTable owner)
	        : base(owner)
		{
		}

		/// <summary>
		/// Gets the <see cref="GridEXTable"/> that owns the collection.
		/// </summary>
		[Browsable(false)]
	    new public GridEXTable Table
		{
			get { return this.owner as GridEXTable ; }
		}

		/// <summary>
		/// Adds a <see cref="GridEXCustomGroup"/> object to the collection.
		/// </summary>
		/// <returns>The zero-based index where the custom group has been added.</returns>
		public int Add(GridEXCustomGroup customGroup)
		{
			return base.BaseAdd(customGroup);
		}

		/// <summary>
		/// Removes a <see cref="GridEXCustomGroup"/> object from the collection.
		/// </summary>
		/// <param name="customGroup">The <see cref="GridEXCustomGroup"/> object to be removed from the collection.</param>
		public void Remove(GridEXCustomGroup customGroup)
		{
			base.BaseRemove(customGroup);
		}

		/// <summary>
		/// Removes the <see cref="GridEXCustomGroup"/> object from the specified position in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the object that must be removed from the collection.</param>
		public void RemoveAt(int index)
		{
			base.BaseRemoveAt(index);
		}

		/// <summary>
		/// Removes a <see cref="GridEXCustomGroup"/> object from the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object to remove.</param>
		public void Remove(string key)
		{
			base.BaseRemove(key);
		}

		/// <summary>
		/// Determines whether a <see cref="GridEXCustomGroup"/> object exists in the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object whose existence in the collection is checked.</param>
		/// <returns><strong>true</strong> if the collection contains an object with the specified key, <strong>false</strong> otherwise.</returns>
		public bool Contains(string key)
		{
			return base.BaseContains(key);
		}

		/// <summary>
		/// Determines whether a <see cref="GridEXCustomGroup"/> object exists in the collection.
		/// </summary>
		/// <param name="customGroup">The <see cref="GridEXCustomGroup"/> object whose existence in the collection is checked.</param>
		/// <returns><strong>true</strong> if the collection contains the specified object, <strong>false</strong> otherwise.</returns>
		public bool Contains(GridEXCustomGroup customGroup)
		{
			return base.BaseContains(customGroup);
		}

		/// <summary>
		/// Gets the <see cref="GridEXCustomGroup"/> object at the specified position in the collection.
		/// </summary>
		/// <param name="index">The zero-based index of the <see cref="GridEXCustomGroup"/> object to get.</param>
		public GridEXCustomGroup this[int index] 
		{
			get { return (GridEXCustomGroup)base.BaseGet(index); }
		}

		/// <summary>
		/// Gets the <see cref="GridEXCustomGroup"/> object with the specified key in the collection.
		/// </summary>
		/// <param name="key">The String that specifies the name of the object to return.</param>
		public GridEXCustomGroup this[string key] 
		{
			get{	return (GridEXCustomGroup)base.BaseGet(key);}
		}

		#region Private methods

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			this.UpdateGrid();
		}

		#endregion

		protected override void OnRemoveComplete(int index, object value)
		{

			base.OnRemoveComplete(index, value);
			UpdateGrid();
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			UpdateGrid();
		}
		
		private void UpdateGrid()
		{
			GridEXTable objTable = this.owner as GridEXTable;

            if (objTable != null && objTable.GridEX != null)
			{
                objTable.GridEX.Refetch();
			}

		}

		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection { get { return true; } }

		string IJanusXmlLayoutsSupport.CollectionElementName { get { return "CustomGroup"; } }

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int i = 0;
			PropertyValue key = info["CustomGroup" + i];
			while (key != null)
			{
				GridEXCustomGroup objCustomGroup = new GridEXCustomGroup();
				objCustomGroup.objTable = Table;
				key.DeserializeObject(objCustomGroup);
				objCustomGroup.objTable = null;
				this.BaseAdd(objCustomGroup);
				i++;
				key = info["CustomGroup" + i];
			}
		}
		
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int i = 0;
			foreach (GridEXCustomGroup objCustomGroup in this)
			{
				info.AddValue("CustomGroup" + i, objCustomGroup );
				i++;
			}
		}
		#endregion
	}
}
