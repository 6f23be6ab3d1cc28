using System;
using System.Collections;
using System.Windows.Forms;

using Janus.Windows.Common.Layouts;
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// ScheduleAppointmentOwnerCollection collection.
	/// </summary>
	/// <remarks>
	/// ScheduleAppointmentOwnerCollection contains a collection of ScheduleAppointmentOwners.
	/// </remarks>
	/// <seealso cref="ScheduleAppointmentOwner">ScheduleAppointmentOwner Structure</seealso>
	public class ScheduleAppointmentOwnerCollection : CollectionBase, IJanusXmlLayoutsSupport
	{

		internal Schedule schedule;

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
		{
			get
			{
				return "ScheduleAppointmentOwner";
			}
		}

		/// <summary>
		/// Runs in two passes: all owners are created and indexed first, then each is filled from
		/// its stored value, so owners exist before any of their properties are read.
		/// </summary>
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader info)
		{
			// Clear resets each existing owner's collection link and index through OnClear.
			this.Clear();
			int index = 0;
			// Entries are named ScheduleAppointmentOwner0, 1, 2 and so on; reading stops at the
			// first missing number.
			PropertyValue propertyValue = info["ScheduleAppointmentOwner" + index];
			while (propertyValue != null)
			{
				ScheduleAppointmentOwner item = new ScheduleAppointmentOwner();
				// InnerList is used so that per-item insert hooks, which would invalidate the
				// schedule, do not fire during loading.
				this.InnerList.Add(item);
				item.collection = this;
				item.index = index;
				index++;
				propertyValue = info["ScheduleAppointmentOwner" + index];
			}
			index = 0;
			propertyValue = info["ScheduleAppointmentOwner" + index];
			while (propertyValue != null)
			{
				propertyValue.DeserializeObject(this[index]);
				index++;
				propertyValue = info["ScheduleAppointmentOwner" + index];
			}
		}

		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter info)
		{
			int index = 0;
			foreach (ScheduleAppointmentOwner value in this)
			{
				// Names are numbered in list order, matching what Deserialize reads back.
				info.AddValue("ScheduleAppointmentOwner" + index, value);
				index++;
			}
		}

		internal ScheduleAppointmentOwnerCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public Schedule Schedule
		{
			get
			{
				return this.schedule;
			}
		}

		/// <summary>
		/// Adds the specified value.
		/// </summary>
		/// <param name="Value">The value.</param>
		/// <param name="text">The text.</param>
		public void Add(object Value, string text)
		{
			ScheduleAppointmentOwner owner = new ScheduleAppointmentOwner(Value, text);
			this.Add(owner);
		}

		/// <summary>
		/// Adds the specified value.
		/// </summary>
		/// <param name="Value">The value.</param>
		/// <param name="text">The text.</param>
		/// <param name="imageIndex">Index of the image.</param>
		public void Add(object Value, string text, int imageIndex)
		{
			ScheduleAppointmentOwner owner = new ScheduleAppointmentOwner(Value, text, imageIndex);
			this.Add(owner);
		}

		/// <summary>
		/// Adds the specified owner.
		/// </summary>
		/// <param name="owner">The owner.</param>
		public void Add(ScheduleAppointmentOwner owner)
		{
			if (owner.collection != null)
			{
				string message = "";
				if (owner.collection == this)
				{
					message = "This object is already in this collection.";
				}
				else
				{
					message = "This object belongs to another collection. Objects within the Value members of ScheduleAppointmentOwner are shared between schedule instances. There might be multiple ScheduleAppointmentOwner objects representing the Value object in differenct schedule instances. Use IndexOf method to find the ScheduleAppointmentOwner object bound to this Value.";
				}
				throw new InvalidOperationException(message);
			}
			this.EnsureUniqueValue(owner.Value);
			owner.collection = this;
			// wx stores the owner's position; it is taken before the add, so it equals the new
			// index.
			owner.index = this.List.Count;
			// InnerList skips the CollectionBase hooks, so the schedule is invalidated explicitly
			// on the next line.
			this.InnerList.Add(owner);
			this.InvalidateSchedule();
		}
		/// <summary>
		/// Uses the Insert method to insert items into the collection in the correct order. (Calls OnInsert for this class.)
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="owner">The owner.</param>
		public void Insert(int index, ScheduleAppointmentOwner owner)
		{
			// Indexes past the end are clamped to an append; negative indexes are not clamped.
			if (index > this.List.Count)
			{
				index = this.List.Count;
			}
			if (owner.collection != null)
			{
				string message = "";
				if (owner.collection == this)
				{
					message = "This object is already in this collection.";
				}
				else
				{
					message = "This object belongs to another collection. Objects within the Value members of ScheduleAppointmentOwner are shared between schedule instances. There might be multiple ScheduleAppointmentOwner objects representing the Value object in differenct schedule instances. Use IndexOf method to find the ScheduleAppointmentOwner object bound to this Value.";
				}
				throw new InvalidOperationException(message);
			}
			this.EnsureUniqueValue(owner.Value);
			owner.collection = this;
			owner.index = index;
			// Going through List fires OnInsertComplete, which invalidates the schedule and
			// renumbers the positions of the later items.
			this.List.Insert(index, owner);
		}
		/// <summary>
		/// Adds the specified owners.
		/// </summary>
		/// <param name="owners">The owners.</param>
		public void AddRange(ScheduleAppointmentOwner[] owners)
		{
			for (int i = 0; i < owners.Length; i++)
			{
				ScheduleAppointmentOwner scheduleAppointmentOwner = owners[i];
				if (scheduleAppointmentOwner.collection != null)
				{
					string message = "";
					if (scheduleAppointmentOwner.collection == this)
					{
						message = "This object is already in this collection.";
					}
					else
					{
						message = "This object belongs to another collection. Objects within the Value members of ScheduleAppointmentOwner are shared between schedule instances. There might be multiple ScheduleAppointmentOwner objects representing the Value object in differenct schedule instances. Use IndexOf method to find the ScheduleAppointmentOwner object bound to this Value.";
					}
					throw new InvalidOperationException(message);
				}
				this.EnsureUniqueValue(scheduleAppointmentOwner.Value);
				scheduleAppointmentOwner.collection = this;
				scheduleAppointmentOwner.index = this.List.Count;
				this.InnerList.Add(scheduleAppointmentOwner);
			}
			this.InvalidateSchedule();
		}

		private void InvalidateSchedule()
		{
			this.schedule.ResetViews(true);
		}
		/// <summary>
		/// Gets the owner at the specified index.
		/// </summary>
		/// <value></value>
		public ScheduleAppointmentOwner this[int index]
		{
			get
			{
				return (ScheduleAppointmentOwner)this.List[index];
			}
		}

		/// <summary>
		/// Determines whether the collection contains the specified owner.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns>
		/// 	<c>true</c> if the specified owner contains owner; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(ScheduleAppointmentOwner owner)
		{
			return this.List.Contains(owner);
		}

		/// <summary>
		/// Gets the index of.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <returns>The index</returns>
		public int IndexOf(ScheduleAppointmentOwner owner)
		{
			return this.List.IndexOf(owner);
		}

		/// <summary>
		/// Determines whether the collection contains the specified owner key.
		/// </summary>
		/// <param name="ownerKey">The owner key.</param>
		/// <returns>True if contained, false otherwise.</returns>
		public bool Contains(string ownerKey)
		{
			foreach (ScheduleAppointmentOwner current in this)
			{
				// Key matching here ignores case, while the string indexer below compares
				// case-sensitively.
				if (string.Compare(current.Key, ownerKey, true) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the <see cref="ScheduleAppointmentOwner"/> with the specified key.
		/// </summary>
		public ScheduleAppointmentOwner this[string key]
		{
			get
			{
				foreach (ScheduleAppointmentOwner scheduleAppointmentOwner in this.List)
				{
					if (scheduleAppointmentOwner.Key == key)
					{
						return scheduleAppointmentOwner;
					}
				}
				// Throws instead of returning null; check with Contains(string) first, or use
				// FindByValue for Value lookups.
				throw new ArgumentOutOfRangeException("Item with key " + key + " was not found in collection.");
			}
		}
		/// <summary>
		/// Gets the <see cref="ScheduleAppointmentOwner"/> with the specified value.
		/// </summary>
		public ScheduleAppointmentOwner this[object value]
		{
			get
			{
				foreach (ScheduleAppointmentOwner scheduleAppointmentOwner in this.List)
				{
					if (scheduleAppointmentOwner.IsOwnerValue(value))
					{
						return scheduleAppointmentOwner;
					}
				}
				throw new ArgumentOutOfRangeException("Item with the specified value was not found in collection.");
			}
		}

		/// <summary>
		/// Same lookup as the object indexer but returns null when there is no match.
		/// </summary>
		internal ScheduleAppointmentOwner FindByValue(object o)
		{
			foreach (ScheduleAppointmentOwner current in this.List)
			{
				if (current.IsOwnerValue(o))
				{
					return current;
				}
			}
			return null;
		}
		/// <summary>
		/// Performs additional actions after inserting the specified item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			this.InvalidateSchedule();
			this.UpdateIndexes();
		}
		/// <summary>
		/// Performs additional actions after removing the specified item.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="value">The value.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			ScheduleAppointmentOwner scheduleAppointmentOwner = (ScheduleAppointmentOwner)value;
			scheduleAppointmentOwner.collection = null;
			scheduleAppointmentOwner.index = -1;
			this.InvalidateSchedule();
			// Positions are renumbered after each removal so that every wx again matches the
			// owner's list position.
			this.UpdateIndexes();
		}
		/// <summary>
		/// Performs additional actions after clearing the collection.
		/// </summary>
		protected override void OnClearComplete()
		{
			this.InvalidateSchedule();
		}
		/// <summary>
		/// Performs an action when clearing.
		/// </summary>
		protected override void OnClear()
		{
			// Runs before the list is emptied, so every owner can still be reached and detached.
			foreach (ScheduleAppointmentOwner scheduleAppointmentOwner in this.List)
			{
				scheduleAppointmentOwner.collection = null;
				scheduleAppointmentOwner.index = -1;
			}
			base.OnClear();
		}
		/// <summary>
		/// Removes the specified owner.
		/// </summary>
		public void Remove(ScheduleAppointmentOwner owner)
		{
			// Detaches the owner even if it is not in this collection; in that case List.Remove
			// does nothing.
			owner.collection = null;
			owner.index = -1;
			this.List.Remove(owner);
		}
		private void UpdateIndexes()
		{
			for (int i = 0; i < this.Count; i++)
			{
				this[i].index = i;
			}
		}
		/// <summary>
		/// Null values are never considered duplicates, so any number of owners may have a null
		/// Value.
		/// </summary>
		internal void EnsureUniqueValue(object value)
		{
			foreach (ScheduleAppointmentOwner current in this.List)
			{
				if (current.Value != null && value != null && current.Value.Equals(value))
				{
					string message = "Value must be unique. This one is already used within the OwnerCollection.";
					// Falls back to the plain message if the value's ToString throws.
					try
					{
						message = string.Format("Value {0} must be unique. This one is already used within the OwnerCollection.", value.ToString());
					}
					catch
					{
					}
					throw new InvalidOperationException(message);
				}
			}
		}
	}
}
