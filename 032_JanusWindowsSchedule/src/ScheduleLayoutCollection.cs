/*
 * Holds ScheduleLayout objects either at the top level of a Schedule or as the children of a
 * parent layout, so the layouts form a tree. The insert hooks admit only unattached layouts of the
 * exact type, and at the top level only stand-alone ones, then attach and announce them. Removal
 * and clearing detach layouts. The layout-file hooks write each layout under an indexed element
 * name and read the layouts back in the same order.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Defines a collection of ScheduleLayout objects.
	/// </summary>
	public partial class ScheduleLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private ScheduleLayout parentLayout;
		private Schedule schedule;
		// The element name each layout is written under, followed by its index (as DateCollection uses "Date").
		private const string CollectionElementName = "Layout";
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
				return CollectionElementName;
			}
		}
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Existing layouts are detached and dropped first, so loading replaces the collection
			// rather than merging into it.
			this.Clear();
			int i = 0;
			// Reads CollectionElementName0, CollectionElementName1 and so on, stopping at the
			// first missing index. A file holding entries 0, 1 and 3 loads only two layouts.
			PropertyValue pv = info[CollectionElementName + i];
			while (pv != null)
			{
				ScheduleLayout layout = new ScheduleLayout();
				pv.DeserializeObject(layout);
				// Add runs OnInsert, so a top-level layout read with StandAlone false makes the
				// load throw.
				Add(layout);
				i++;
				pv = info[CollectionElementName + i];
			}
			// Runs only after every layout is added, and only over direct members. If several
			// layouts are flagged Current, the last one in list order wins. A collection whose
			// schedule is not reached yet (the children of a layout being read) keeps the flags.
			foreach (ScheduleLayout layout in this)
			{
				if (layout.IsCurrentLayout && this.getSchedule() != null)
				{
					this.getSchedule().CurrentLayout = layout;
				}
			}
		}
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			// Indices restart at zero on each write and follow list order, which is the sequence
			// Deserialize expects.
			int i = 0;
			foreach (ScheduleLayout layout in this)
			{
				info.AddValue(CollectionElementName + i, layout);
				i++;
			}
		}
		#endregion

		internal ScheduleLayoutCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		internal ScheduleLayoutCollection(ScheduleLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		internal ScheduleLayout ParentLayout
		{
			get { return parentLayout; }
		}

		public Schedule Schedule
		{
			get
			{
				return this.schedule;
			}
		}

		/// <summary>
		/// A nested collection has no schedule field of its own, so it defers to its parent layout
		/// until a top-level collection returns its field. The result may be null.
		/// </summary>
		internal Schedule getSchedule()
		{
			if (this.parentLayout == null)
			{
				return this.schedule;
			}
			return this.parentLayout.Schedule;
		}

		/// <summary>
		/// Adds a new ScheduleLayout object to the collection.
		/// </summary>
		/// <param name="layout">The layout to add.</param>
		public void Add(ScheduleLayout layout)
		{
			this.List.Add(layout);
		}

		/// <summary>
		/// Add a range of new ScheduleLayout objects to the collection.
		/// </summary>
		/// <param name="layouts">An array of ScheduleLayout objects to add.</param>
		public void AddRange(ScheduleLayout[] layouts)
		{
			foreach (ScheduleLayout layout in layouts)
			{
				this.Add(layout);
			}
		}

		protected override void OnInsert(int index, object value)
		{
			if (value == null)
			{
				throw new System.ArgumentNullException();
			}
			// The check is for the exact type, so subclasses of ScheduleLayout are rejected too.
			if (value.GetType() != typeof(ScheduleLayout))
			{
				throw new System.InvalidCastException();
			}
			ScheduleLayout layout = (ScheduleLayout)value;
			// A layout belongs to at most one collection; remove it from its current one before
			// adding it elsewhere.
			if (layout.ParentCollection != null)
			{
				throw new System.InvalidOperationException();
			}
			// Only a collection with no parent layout requires StandAlone; child collections
			// accept any layout.
			if ((this.parentLayout == null) && (layout.StandAlone == false))
			{
				throw new System.InvalidOperationException("Only layouts marked as stand along can be added to this collection.");
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			// Runs only after the list insert succeeds, so a rejected layout is never attached or
			// announced.
			ScheduleLayout layout = (ScheduleLayout)value;
			layout.ParentCollection = this;
			layout.CreateRelativeLayoutIfNeeded();
		}

		/// <summary>
		/// Removes a ScheduleLayout from the collection.
		/// </summary>
		/// <param name="layout">The layout to remove.</param>
		public void Remove(ScheduleLayout layout)
		{
			this.List.Remove(layout);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Schedule schedule = this.getSchedule();
			// Removing the schedule's current layout resets CurrentLayout to null before the
			// layout is detached.
			if ((schedule != null) && (schedule.CurrentLayout == (ScheduleLayout)value))
			{
				schedule.CurrentLayout = null;
			}
			((ScheduleLayout)value).ParentCollection = null;
		}

		protected override void OnClear()
		{
			// CollectionBase calls this before emptying the list, so the layouts can still be
			// enumerated and detached.
			foreach (ScheduleLayout layout in this)
			{
				layout.ParentCollection = null;
			}
		}

		/// <summary>
		/// Returns the index of a ScheduleLayout object in the collection. If the schedule is not in the 
		/// collection, returns -1.
		/// </summary>
		/// <param name="layout">The ScheduleLayout to locate in the LayoutsCollection.</param>
		/// <returns>The index of layout in the SchduleLayoutCollection, if found; otherwise, -1.</returns>
		public int IndexOf(ScheduleLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		/// <summary>
		/// Indexer. Gets the ScheduleLayout object at the specified index.
		/// </summary>
		public ScheduleLayout this[int index]
		{
			get
			{
				//This is done this way, because we already override
				//OnInsert() and remove() to make sure that only
				//ScheduleLayout objects can be added to the collection,
				//so there's no need for another check.
				return (ScheduleLayout)this.List[index];
			}
		}

		/// <summary>
		/// Indexer. Gets the ScheduleLayout object with the specified key.
		/// </summary>
		/// <exception cref="System.ArgumentOutOfRangeException">Using System.ArgumentOutOfRangeException.</exception>
		public ScheduleLayout this[string key]
		{
			get
			{
				//This is done this way, because we already override
				//OnInsert() and remove() to make sure that only
				//ScheduleLayout objects can be added to the collection,
				//so there's no need for another check.
				foreach (ScheduleLayout layout in this)
				{
					// The match ignores case, so "Day" finds "day". The first match in list order
					// is returned, and no match throws instead of returning null.
					if (String.Compare(layout.Key, key, true) == 0)
					{
						return layout;
					}
				}
				throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Determines whether a ScheduleLayout object is in the collection.
		/// </summary>
		/// <param name="layout">The ScheduleLayout object to locate in the collection.</param>
		/// <returns>true if layout is found in the collection; otherwise, false.</returns>
		public Boolean Contains(ScheduleLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// Determines whether a ScheduleLayout object is in the collection.
		/// </summary>
		/// <param name="layoutKey">The key of ScheduleLayout object to locate in the collection.</param>
		/// <returns>true if layout is found in the collection; otherwise, false.</returns>
		public Boolean Contains(String layoutKey)
		{
			foreach (ScheduleLayout layout in this)
			{
				// Uses the same case-insensitive match as the string indexer but returns false on
				// absence, which lets callers check a key before indexing.
				if (String.Compare(layout.Key, layoutKey, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		internal ScheduleLayout GetCurrentLayout()
		{
			foreach (ScheduleLayout layout in this)
			{
				// The first non-null answer in list order wins; null means no layout reported a
				// current one.
				ScheduleLayout current = layout.GetParentLayoutTopoLayout();
				if (current != null)
				{
					return current;
				}
			}
			return null;
		}
	}
}
