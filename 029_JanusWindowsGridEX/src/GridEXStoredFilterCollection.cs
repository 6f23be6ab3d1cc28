using System;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// StoredFilters collection.
	/// </summary>
	public class GridEXStoredFilterCollection : Janus.Data.JanusStoredFilterCollectionBase, IJanusXmlLayoutsSupport
	{
		#region IJanusXmlLayoutsSupport Members

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return "StoredFilter";
			}
		}
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int index = 0;
			PropertyValue pv = info["StoredFilter" + index];
			while (pv != null)
			{
				GridEXStoredFilter sf = new GridEXStoredFilter();
				this.List.Add(sf);
				index++;
				pv.DeserializeObject(sf);
				pv = info["StoredFilter" + index];
			}
		}
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int index = 0;
			foreach (GridEXStoredFilter sf in this)
			{
				info.AddValue("StoredFilter" + index, sf);
				index++;
			}
		}

		#endregion
		internal GridEXStoredFilterCollection(GridEXTable table) : base(table)
		{
		}

		

		internal GridEXTable Table
		{
			get
			{
				return (GridEXTable)base.BaseTable;
			}
		}

		/// <summary>
		/// Searches for the specified source GridEXStoredFilter object and returns the index of the first occurrence within the entire collection.
		/// </summary>
		/// <param name="storedFilter"></param>
		/// <returns></returns>
		public int IndexOf(GridEXStoredFilter storedFilter)
		{
			return this.BaseIndexOf(storedFilter);
		}

		/// <summary>
		/// Searches for the specified source GridEXStoredFilter object and returns the index of the first occurrence within the entire collection.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public int IndexOf(string key)
		{
			return this.BaseIndexOf(key);
		}
		
		/// <summary>
		/// Removes a collection element with specified key of the saved GridEXStoredFilter.
		/// </summary>
		/// <param name="key"></param>
		public void Remove(string key)
		{
			this.BaseRemove(key);
		}

		/// <summary>
		/// Removes the element at the specified index.
		/// </summary>
		/// <param name="index">Specifies the element to remove.</param>
		public void RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}
		
		/// <summary>
		/// Adds an object to the end of the System.Collections.CollectionBase.
		/// </summary>
		/// <param name="storedFilter">Is the System.Object to be added to the end of the System.Collections.CollectionBase. The value can be null.</param>
		public void Add(GridEXStoredFilter storedFilter)
		{
			this.BaseAdd(storedFilter);
		}

		/// <summary>
		/// Adds an array of GridEXStoredFilter objects to the collection.
		/// </summary>
		/// <param name="storedFilters"></param>
		public void AddRange(GridEXStoredFilter[] storedFilters)
		{
			foreach (GridEXStoredFilter storedFilter in storedFilters)
	BaseAdd(storedFilter);
		}

		/// <summary>
		/// Removes the first occurrence of a specific object from System.Collections.CollectionBase.
		/// </summary>
		/// <param name="storedFilter"></param>
		public void Remove(GridEXStoredFilter storedFilter)
		{
			this.BaseRemove(storedFilter);
		}
		/// <summary>
		/// Gets the System.Object of the specified index in the collection.
		/// </summary>
		/// <param name="index"></param>
		public new GridEXStoredFilter this[int index]
		{
			get
			{
				return (GridEXStoredFilter)BaseGet(index);
			}
		}
		/// <summary>
		/// Gets the System.Object with key of the specified index in the collection.
		/// </summary>
		/// <param name="key"></param>
		public new GridEXStoredFilter this[string key]
		{
			get
			{
				return (GridEXStoredFilter)BaseGet(key);
			}
		}
	}
}
