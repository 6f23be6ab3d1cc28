/*
 * Keeps a grid's tables in one flat list, where adding a table also adds its child tables
 * recursively, so every nested table follows its parent. Lookups by key or by name scan that list
 * in order, ignore case, and throw ArgumentOutOfRangeException when nothing matches.
 */
namespace Janus.Web.GridEX
{
	using System;
	using Janus.Data;
	using Janus.Web.Common;
	using System.Collections;

	/// <summary>
	/// Represents a collection of tables defined in a GridEX component.
	/// </summary>
	public class GridEXTableCollection : CollectionBase
	{
		#region Constructors

		#region Friend Constructors

		/// <summary>
		///	This constructor is meant to be used by GridEX only.
		/// </summary>
		internal GridEXTableCollection()
		{
		}

		#endregion

		#endregion

		#region Properties

		#region public External Indexers

		/// <summary>
		/// Represents the table in a GridEX control located at the specified numeric index.
		/// </summary>
		public GridEXTable this[int index]
		{
			get
			{
				return (GridEXTable)this.InnerList[index];
			}
		}

		/// <summary>
		/// Represents the table in a GridEX control with the specified Key.
		/// </summary>
		public GridEXTable this[string key]
		{
			get
			{
				foreach (GridEXTable table in this.List)
				{
					// With ignoreCase true, keys differing only in case match, and the first match
					// in list order wins when keys repeat.
					if (String.Compare(table.Key, key, true) == 0) return table;
				}

				throw new ArgumentOutOfRangeException();
			}
		}

		#endregion		

		#endregion

		#region Methods

		#region Internal Methods

		internal void Add(GridEXChildTableCollection childTables)
		{
			// A null child collection adds nothing and ends that branch of the recursion.
			if (childTables != null)
			{
				foreach (GridEXTable childTable in childTables)
				{
					this.Add( childTable);
				}
			}
		}

		internal void Add( GridEXTable table)
		{
			this.List.Add( table);
			// Children are added after their parent, depth first: parent P with children A
			// (holding A1) and B yields P, A, A1, B.
			this.Add( table.ChildTables);
		}

		internal GridEXTable GetTable(string key)
		{
			foreach (GridEXTable table in this.List)
			{
				if (String.Compare(table.GetClientKey(), key, true) == 0)
					return table;
			}

			throw new ArgumentOutOfRangeException( "key", key, "Item named \"" + key + "\" does not exist in one of the table collections");
		}

		internal int IndexOf( GridEXTable table)
		{
			for (int index = 0; index < this.Count; index++)
			{
				// Compares by reference, not by key.
				if (this[index] == table)
					return index;
			}

			return -1;
		}				
		
		#endregion

		#endregion
	}
}
