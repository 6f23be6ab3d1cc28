using System;
using System.Collections;

using Janus.Windows.Common.Layouts;


namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a collection of StoredFilter.
	/// </summary>
	public class ScheduleStoredFilterCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		internal Schedule	schedule;

		internal ScheduleStoredFilterCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		/// <summary>
		/// Gets the schedule object which holds this ScheduleStoredFilterCollection
		/// </summary>
		public Schedule Schedule 
		{ 
			get {return schedule;}
		}


		/// <summary>
		/// Returns the index for a specified stored filter  object. 
		/// </summary>
		/// <param name="storedFilter">The stored filter  object whose index is to be returned.</param>
		/// <returns>An integer specifying an index, or -1 if the stored  filter object does not exist.</returns>
		public int IndexOf(ScheduleStoredFilter  storedFilter )
		{
			return List.IndexOf(storedFilter );
		}


		/// <summary>
		/// Adds an stored filter object to this collection.
		/// </summary>
		/// <param name="storedFilter">The stored filter object to add.</param>
		public void Add(ScheduleStoredFilter storedFilter )
		{
			List.Add(storedFilter );
		}


		/// <summary>
		/// Adds an array of stored filter  object to this collection.
		/// </summary>
		/// <param name="storedFilters">An array of stored filter object to add.</param>
		public void AddRange(ScheduleStoredFilter[] storedFilters)
		{
			foreach (ScheduleStoredFilter storedFilter in storedFilters)
			{
				List.Add( storedFilter);
			}
		}


		/// <summary>
		/// Removes a member from the collection. 
		/// </summary>
		/// <param name="storedFilter">The stored filter object to be removed from the collection.</param>
		public void Remove(ScheduleStoredFilter  storedFilter)
		{
			List.Remove(storedFilter);
		}


		/// <summary>
		/// Gets the stored filter object at the specified index. 
		/// </summary>
		/// <param name="index">The zero-based index of the stored filter  object to get.</param>
		public ScheduleStoredFilter this[int index]
		{
			get
			{
				return (ScheduleStoredFilter) List[index];
			}
		}


		/// <summary>
		/// Checks whether an stored filter object exists in this collection.
		/// </summary>
		/// <param name="storedFilter">The stored filter object to check for.</param>
		/// <returns><B>True</B> if the object is part of this collection, otherwise <B>false</B>.</returns>
		public bool Contains(ScheduleStoredFilter  storedFilter )
		{
			return List.Contains(storedFilter);
		}




		/// <summary>
		/// Checks whether an stored filter object exists in this collection based on its key.
		/// </summary>
		/// <param name="storedFilterKey">The key of the stored filter object. </param>
		/// <returns><B>True</B> if the object is part of this collection, otherwise <B>false</B>.</returns>
		public bool Contains(string storedFilterKey)
		{
			foreach (ScheduleStoredFilter storedFilter in this)
			{
				if (string.Compare(storedFilter.Key , storedFilterKey , true) == 0)
					return true;
			}
			return false;
		}


		/// <summary>
		/// Gets the stored filter object with the specified key.
		/// </summary>
		/// <param name="key">The key of the stored filter object. </param>
		public ScheduleStoredFilter this[string key]
		{
			get
			{
				foreach (ScheduleStoredFilter storedFilter in this)
				{
					if (string.Compare(storedFilter.Key , key , true) == 0)
						return storedFilter;
				}
				throw new ArgumentOutOfRangeException("The " + key + " stored filter does not exists in this collection.");
			}
		}

		#region Overrides

		/// <summary>
		/// Performs additional custom processes before inserting a new element into the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsert(int index, Object value)
		{
			if (!(value is ScheduleStoredFilter))
				throw new ArgumentException();

			if ((value as ScheduleStoredFilter).GetStoreFilterCollection() != null)
				throw new InvalidOperationException("This stored filter is already contained into another stored filter collection.");
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			(value as ScheduleStoredFilter).SetStoredFilterCollection(this);
			(value as ScheduleStoredFilter).index = this.List.Count - 1;
			updateIndexes();
			
		}
		
		/// <summary>
		/// Performs additional custom processes when clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClear()
		{
			bool selFilterRemoved = false;
			foreach (ScheduleStoredFilter storedFilter in this)
			{
				if (storedFilter.GetIsDeleted() && schedule.FilterCondition == storedFilter)
					selFilterRemoved = true;

				storedFilter.SetStoredFilterCollection(null);
				storedFilter.index= -1;
			}
			if (selFilterRemoved)
				schedule.FilterCondition = null;
		}

		/// <summary>
		/// Performs additional custom processes when removing an element from the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found. </param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			ScheduleStoredFilter storedFilter = (value as ScheduleStoredFilter);
			if (storedFilter.GetIsDeleted() && schedule.FilterCondition == storedFilter)
				schedule.FilterCondition = null;

			storedFilter.SetStoredFilterCollection(null);
			storedFilter.index= -1;
			updateIndexes();
		}


		private void updateIndexes()
		{
			for (int i = 0;  i < this.Count; i ++)
				this[i].index = i;
		}
		#endregion

		#region IJanusXmlLayoutsSupport Members

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "Filter"; }
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize( Janus.Windows.Common.Layouts.JanusLayoutReader info )
		{
			int count = 0;
			Janus.Windows.Common.Layouts.PropertyValue propValue = info[ "Filter" + count.ToString() ];
			while( propValue != null )
			{
				ScheduleStoredFilter storedFilter = new ScheduleStoredFilter();
				this.List.Add( storedFilter );
				count ++;
				propValue.DeserializeObject( storedFilter );
				propValue = info[ "Filter" + count.ToString() ];
			}
		}

		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize( Janus.Windows.Common.Layouts.JanusLayoutWriter info )
		{
			int count = 0;
			foreach( ScheduleStoredFilter storedFilter in this )
			{
				info.AddValue( "Filter" + count.ToString(), storedFilter );
				count ++;
			}
		}

		#endregion
	}
}
