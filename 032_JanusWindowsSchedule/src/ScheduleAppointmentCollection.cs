using System;
using System.Data;
using System.Collections;
using System.ComponentModel;
using Janus.Windows.Common.Layouts;
namespace Janus.Windows.Schedule
{
	/// <summary>
	/// The <see cref="ScheduleAppointmentCollection"/> encapsulates a collection
	/// of instances of the <see cref="ScheduleAppointment"/> class.
	/// </summary>
	/// <remarks>
	/// This class has quite reduced functionality by itself. Many methods and 
	/// properties probably needed to work on this class are present in
	/// other areas of the Computer Sciense world:
	/// 
	///		o	<see cref="ScheduleEditor" />		the editor has a <see cref="Schedule"/> 
	///												property that will return the 
	///												<see cref="Schedule">associated Schedule object</see>. 
	///												The schedule has the methods for adding, removing 
	///												and searching <see cref="ScheduleAppointment">appointments</see>. 
	///												
	///		o   <see cref="ScheduleView"/>          The appointment schedule also has an
	///                                             associated <see cref="ScheduleView"/> 
	///                                             that you use to determine how the 
	///                                             appointments will be displayed.			
	/// </remarks>
	public class ScheduleAppointmentCollection : IList, IJanusXmlLayoutsSupport
	{
		#region IJanusXmlSupport
		
		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			// Loading replaces both lists outright. Entries are read as Appointment0, Appointment1
			// and so on until the first missing number, so a gap in the numbering ends the load.
			this.collection = new ArrayList();
			this.dateSorted = new ArrayList();
				
			int i = 0;
			PropertyValue pv = info["Appointment" + i.ToString()];
			while(pv != null)
			{
				ScheduleAppointment sc = null;
				if (this.Schedule == null)
				{
					sc = new ScheduleAppointment();
				}
				else
				{
					// A placeholder created for today; the stored values read below overwrite its
					// fields.
					sc = this.Schedule.CreateAppointment(DateTime.Today, DateTime.Today, "");
				}
				sc.owningCollection = this;
				// privateIndex is set here whatever isPublic is, and publicIndex is not set.
				sc.privateIndex = this.collection.Count;
				this.collection.Add(sc);
				i ++;
				schedule.OnAppointmentChange(this,sc, EditType.Add);
				
				pv.DeserializeObject(sc);
				schedule.OnAppointmentRead(sc, pv.GetLayoutReader());
				// The item is placed in dateSorted only after DeserializeObject has set its times,
				// because its sorted position depends on them.
				this.dateSorted.Insert(FindIndex(sc,0,dateSorted.Count -1,dateSortingComparer,0),sc);

				pv = info["Appointment"+ i.ToString()];
			
				AppointmentEventArgs ae = new AppointmentEventArgs(sc);
				schedule.OnAppointmentAdded(ae.Appointment);
			}
		}

		int IList.IndexOf(object obj)
		{
			return collection.IndexOf((object) obj);
		}

		bool IList.IsFixedSize
		{
			get { return collection.IsFixedSize; }
		}
		object IList.this[int index]
		{
			get { return collection[index];}
			set { throw new InvalidOperationException(); }
		}
		void IList.Remove(object obj)
		{
			if (collection.Contains(obj))
				this.Remove((ScheduleAppointment) obj);
		}
		void IList.Insert(int index, object obj)
		{
			if (obj == null)
				throw new ArgumentNullException();
			if (obj.GetType() != typeof(ScheduleAppointment))
				throw new InvalidCastException();
			this.Insert(index,(ScheduleAppointment) obj);
		}
	
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int i = 0;
			foreach(ScheduleAppointment a in collection)
			{
				// Exception occurrences are skipped, while the counter still runs without gaps, so
				// the stored names always read back in sequence.
				if (a.RecurrenceState != RecurrenceState.Exception)
				{
					info.AddValue("Appointment" + i.ToString(),a);
					i++;
				}
			}
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return "Appointment"; }
		}
		#endregion

		internal ArrayList dateSorted = new ArrayList();
		private AppointmentComparer dateSortingComparer = new AppointmentComparer();
		internal bool isPublic = true;

		internal ScheduleAppointmentCollection(Schedule schedule, int minutes, bool isPublic)
		{
			this.collection = new ArrayList();
			this.dateSorted = new ArrayList();
			this.DefaultDuration = new TimeSpan(0,minutes,0);
			this.schedule = schedule;
			this.schedule.AppointmentChanged += new AppointmentChangeEventHandler(this.AppointmentChanged);
			this.isPublic = isPublic;
		}		
		
		internal void FastRemove(ScheduleAppointment app)
		{
			if (this.collection.Contains(app))
			{
				// A public collection tracks each item's position in publicIndex and a private one
				// in privateIndex; every later item shifts down by one so the stored index keeps
				// matching its position in the list.
				int index = app.publicIndex;
				if (!isPublic)
				{
					index = app.privateIndex;
				}
				for (int i = index+1;i<this.collection.Count;i++)
				{
					if (isPublic)
					{
						((ScheduleAppointment)this.collection[i]).publicIndex --;
					}
					else
					{
						((ScheduleAppointment)this.collection[i]).privateIndex --;
					}
				}
				app.owningCollection = null;
				app.editList = null;
				this.collection.Remove(app);
				this.dateSorted.Remove(app);
				if (isPublic)
				{
					app.publicIndex = -1;
				}
				else
				{
					app.privateIndex = -1;
				}
			}
		}

		internal void FastClear()
		{
			// i stays at 0 because each Remove shifts the next item to the front; the loop ends
			// when the list is empty.
			for (int i = 0; i<this.collection.Count;)
			{
				ScheduleAppointment a = (ScheduleAppointment) this.collection[i];
				a.owningCollection = null;
				a.editList = null;
				if (isPublic)
				{
					a.publicIndex = -1;
				}
				else
				{
					a.privateIndex = -1;
				}
				this.collection.Remove(a);
			}
			this.dateSorted.Clear();

		}
		/// <summary>
		///  Contains will return true if the specified key is in the collection
		/// </summary>
		/// <param name="key">The key string.</param>
		/// <returns></returns>
		public bool Contains(string key)
		{
			foreach(ScheduleAppointment matchAppointment in this)
													  {
				// do a check on the ID
				if (string.Compare(matchAppointment.Key, key, true) == 0)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Determines if this <see cref="ScheduleAppointment"/> object
		/// is in the collection.
		/// </summary>
		/// <param name="appointment">
		/// The <see cref="ScheduleAppointment"/> object used to search.  This object
		/// identifies an appointment with a <see cref="ScheduleAppointment.Key"/> 
		/// </param>
		/// <returns>True if the specified appointment is in this collections, false if it is not.</returns>
		/// <remarks>
		/// The scheduling component uses a <see cref="ScheduleAppointment.Key"/> property 
		/// to uniquely identify appointments.  As each appointment is added to the collection,
		/// the Key property will be assigned a unique identifier.  If the caller needs
		/// to search for an <see cref="ScheduleAppointment"/> in the collection, the
		/// unique Key property will be used for the search.  
		/// </remarks>
		public bool Contains(ScheduleAppointment appointment)
		{
			return collection.Contains(appointment);
		}

		bool IList.Contains(object obj)
		{
			return collection.Contains(obj);
		}

		/// <summary>
		/// Allows a <see cref="ScheduleAppointment"/> to be removed from this collection.
		/// </summary>
		/// <param name="appointment">The <see cref="ScheduleAppointment"/> that you want removed.</param>
		public void Remove(ScheduleAppointment appointment)
		{
			// A private collection removes without asking the schedule. A public one removes only
			// when NotifyDelete agrees and the item is present.
			if ((!isPublic)||(this.schedule.NotifyDelete(appointment) && this.collection.Contains(appointment)))
			{
				int index = appointment.publicIndex;
				if (!isPublic)
				{
					index = appointment.privateIndex;
				}
				for (int i = index+1;i<this.collection.Count;i++)
				{
					if (isPublic)
					{
						((ScheduleAppointment)this.collection[i]).publicIndex --;
					}
					else
					{
						((ScheduleAppointment)this.collection[i]).privateIndex --;
					}
				}
				this.collection.Remove(appointment);
				this.dateSorted.Remove(appointment);
				appointment.owningCollection = null;
				appointment.editList = null;
				// Only publicIndex is reset here; in a private collection privateIndex keeps its
				// old value after removal.
				if (isPublic)
				{
					appointment.publicIndex = -1;
				}
				Invalidate();
				OnAppointmentChanged(appointment, EditType.Remove);
				if (isPublic)
				{
					this.schedule.ProcessAppointmentRemove(appointment);
				}
			}
		}

		/// <summary>
		/// The index of the <see cref="ScheduleAppointment"/> that you wish to remove
		/// </summary>
		/// <param name="index">The index of the <see cref="ScheduleAppointment"/> in the collection</param>
		public void RemoveAt(int index)
		{
			ScheduleAppointment Appointment = (ScheduleAppointment) this.collection[index];
			this.Remove(Appointment);
		}

		/// <summary>
		/// Only the insertion order changes; the stored public or private indexes and dateSorted
		/// stay as they were.
		/// </summary>
		internal void ChangeIndex(int oldIndex, int newIndex)
		{
			// first get appoint
			ScheduleAppointment sc = (ScheduleAppointment) this.collection[oldIndex];
			// remove it
			this.collection.RemoveAt(oldIndex);
			// reinsert it
			this.collection.Insert(newIndex,sc);
		}

		/// <summary>
		/// <para>Gets/sets the "DefaultDuration" of all <see cref="ScheduleAppointment">appointments</see> added.
		/// </para>
		/// </summary>		
		/// <remarks>
		/// <para>This property is queried when a <see cref="ScheduleAppointment"/> is added and
		/// the <see cref="ScheduleAppointment.Duration"/> of the newly added <see cref="ScheduleAppointment"/>
		/// is zero.
		/// </para>
		/// <para>Note. This property does not affect appointments that already exist in the collection.  Only
		/// appointments that are added after the property is changed are affected.
		/// </para>
		/// </remarks>
		public TimeSpan DefaultDuration
		{
			get
			{
				return defaultDuration;
			}

			set
			{	
				defaultDuration = value;
			}
		}

		/// <summary>
		/// Returns the <see cref="ScheduleAppointmentCollection">Schedule</see> 
		/// that the appointment collection is made available from.
		/// </summary>
		public Schedule Schedule
		{
			get{return schedule;}
		}

		/// <summary>
		/// Gets the number of <see cref="ScheduleAppointment"/> items in the collection.
		/// </summary>
		/// <remarks>
		/// This property gets the number of an <see cref="ScheduleAppointment"/> items in the collection.
		/// <para>Note. This property does not indicate the number of days for which the were
		/// appointments scheduled.</para>	
		/// </remarks>
		public int Count
		{
			get	{return this.collection.Count;}
		}

	
		/// <summary>
		/// Enables an <see cref="ScheduleAppointment"/> to be added into a specified index in the collection.
		/// </summary>
		/// <param name="index">
		/// The index in the collection where the <see cref="ScheduleAppointment"/> should be added.
		/// The <see cref="ScheduleAppointment"/> will be added in front of an existing item in the index.
		/// </param>
		/// <param name="appointment">
		/// The <see cref="ScheduleAppointment"/> that you want to add. The appointment
		/// cannont overlap/conflict with any other appointment in the collection.
		/// </param>
		public void Insert(int index, ScheduleAppointment appointment)
		{
			if (this.schedule.OnAddingAppointment(appointment))
			{
				appointment.owningCollection = this;
				// Items at index and after move up by one to make room, before the new item is
				// inserted at index.
				for (int i = index; i<this.collection.Count; i++)
				{
					if (this.isPublic)
					{
						((ScheduleAppointment) this.collection[i]).publicIndex++;
					}
					else
					{
						((ScheduleAppointment) this.collection[i]).privateIndex++;
					}
				}
				// A zero duration takes DefaultDuration before the item is sorted by date.
				if (appointment.Duration == TimeSpan.Zero)
					appointment.Duration = this.defaultDuration;
				this.collection.Insert(index, appointment);
				if (this.isPublic)
					appointment.publicIndex = index;
				else
					appointment.privateIndex = index;
				AppointmentComparer dsc = new AppointmentComparer();
				this.dateSorted.Insert(FindIndex(appointment,0,this.dateSorted.Count-1,dsc,0),appointment);
				Invalidate();
				OnAppointmentChanged(appointment, EditType.Add);
				if (isPublic)
					this.schedule.ProcessAppointmentAdd(appointment);
			}
		}

		internal void FastInsert(int index, ScheduleAppointment appointment)
		{
			appointment.owningCollection = this;
			for (int i = index; i<this.collection.Count; i++)
			{
				if (this.isPublic)
				{
					((ScheduleAppointment) this.collection[i]).publicIndex++;
				}
				else
				{
					((ScheduleAppointment) this.collection[i]).privateIndex++;
				}
			}
			this.collection.Insert(index, appointment);
			if (this.isPublic)
				appointment.publicIndex = index;
			else
				appointment.privateIndex = index;
			AppointmentComparer dsc = new AppointmentComparer();
			this.dateSorted.Insert(FindIndex(appointment,0,this.dateSorted.Count-1,dsc,0),appointment);
		}
		

		#region Collection Interface Implementation
		/// <summary>
		/// <para>A private member that represents the <see cref="ArrayList"/>
		/// that stores the ScheduleAppointmentCollection. </para>
		/// </summary>
		private ArrayList collection;

		/// <summary>
		/// The stored list itself, for callers that sort it in place.
		/// </summary>
		internal ArrayList InnerItems
		{
			get { return this.collection; }
		}

		private TimeSpan defaultDuration;

		private Schedule schedule;

		
		/// <summary>
		/// <para>Gets an object that can be used to synchronize access to the collection.</para>
		/// </summary>
		public object SyncRoot
		{
			get
			{
			
				return  this.collection.SyncRoot;
			}
		}

	
		/// <summary>
		/// <para>Copies the entire CollectionItemCollection to a compatible one-dimensional Array, 
		/// starting at the specified index of the target array.</para>
		/// </summary>
		/// <param name="array"><para>The one-dimensional Array that is the destination of the elements copied 
		/// from CollectionItemCollection . The Array must have zero-based indexing.</para></param>
		/// <param name="index"><para>The index in array at which copying begins.</para></param>
		public void CopyTo(Array array, int index)
		{
			this.collection.CopyTo(array,index);
		}


		/// <summary>
		/// <para>Returns an enumerator that can iterate through the CollectionItemCollection.</para>
		/// </summary>	
		public IEnumerator GetEnumerator()
		{
			return this.collection.GetEnumerator();
		}

	
		/// <summary>
		/// <para>Gets a value indicating whether the CollectionItemCollection is read-only.</para>
		/// </summary>
		public bool IsReadOnly
		{
			get{return this.collection.IsReadOnly;}
		}

	
		/// <summary>
		/// <para>Gets a value indicating whether access to the CollectionItemCollection is synchronized.</para>
		/// </summary>
		/// 
		public bool IsSynchronized
		{
			get{return this.collection.IsSynchronized;}
		}		
		#endregion Collection Interface Implementation

		/// <summary>
		/// <para>Gets the <see cref="ScheduleAppointment"/> within the collection
		/// at the specified index.
		/// </para>
		/// </summary>
		public ScheduleAppointment this[int index]
		{
			get
			{
				return (ScheduleAppointment) this.collection[index];
			}
		}

		/// <summary>
		/// <para>Gets the <see cref="ScheduleAppointment"/> item within a collection
		/// associated with a particular Key.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Every physical <see cref="ScheduleAppointment"/> is given a Key property that uniquely identifies
		/// it for manipulation within a collection.  This property can be used to retrieve a
		/// appointment for manipulation.
		/// </remarks>
		public ScheduleAppointment this[string key]
		{
			get
			{
				foreach(ScheduleAppointment Appointment in collection)
				{
					if (string.Compare(Appointment.Key, key, true) == 0)
						return Appointment;
				}

				throw new ArgumentOutOfRangeException("Key '" + key + "' was not found in the list.");
			}
		}

		internal ArrayList GetAppointmentsByDateRange(DateRange period,bool timeOrdered)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			ScheduleAppointmentOwner sao = null;
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.Visible)
				{
					DateTime st = app.StartTime;
					if (st.Date <= period.End)
					{
						// An item ending exactly at period.Start is kept only when it has zero
						// duration, so a zero-length entry at the start still shows.
						if (app.EndTime > period.Start || (app.EndTime == period.Start && app.Duration == TimeSpan.Zero))
						{
							if (schedule.flagDisplayUnassignedAppointments)
							{
								sao = schedule.GetOwner(app.Owner);
								if (sao == null || sao.Visible)
									alist.Add(app);
							}
							else
							{
								// Only show appointments that are not recurring
								alist.Add(app);
							}
						}
					}
				}
			}
			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				// Occurrences are asked for up to one day past period.End, so those starting on
				// the last day are included; the date checks below then trim them to the period.
				ScheduleAppointment[] apps = app.RecurrencePattern.GetOccurrences(new DateRange(period.Start, period.End.AddDays(1.0)));
				if (apps != null)
				{
					foreach (ScheduleAppointment app2 in apps)
					{
						if (app2.EndTime >= period.Start)
						{
							if (app2.StartTime.Date <= period.End)
							{
								if (schedule.flagDisplayUnassignedAppointments)
								{
									sao = schedule.GetOwner(app2.Owner);
									if ((sao == null || sao.Visible)&& this.Schedule.AppointmentInRange(app2))
										alist.Add(app2);
								}
								else
								{
									if (schedule != null && this.Schedule.AppointmentInRange(app2))
										alist.Add(app2);
								}
							}
						}
					}
				}
			}	
			if (timeOrdered)
			{
				ScheduleAppointmentComparer tsc = new ScheduleAppointmentComparer();
				alist.Sort(tsc);
			}
			else
			{
				AppointmentComparer dsc = new AppointmentComparer();
				alist.Sort(dsc);
			}
			return alist;
		}

		internal ArrayList GetAppointmentsByDateRangeAndOwner(DateRange period,bool timeOrdered, ScheduleAppointmentOwner owner)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.Visible)
				{
					DateTime st = app.StartTime;
					if (st.Date <= period.End)
					{
						if (app.EndTime > period.Start || (app.EndTime == period.Start && app.Duration == TimeSpan.Zero))
						{
							// The first test matches when both owners are null or the same
							// reference, and Equals covers owners that are equal but not the same
							// object.
							if (app.Owner == owner.Value ||
								(owner.Value != null && owner.Value.Equals(app.Owner)))
							{
								alist.Add(app);
							}
						}
					}
				}
			}
			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				ScheduleAppointment[] apps = app.RecurrencePattern.GetOccurrences(new DateRange(period.Start, period.End.AddDays(1.0)));
				if (apps != null)
				{
					foreach (ScheduleAppointment app2 in apps)
					{
						if (app2.EndTime >= period.Start)
						{
							if (app2.StartTime <= period.End.AddDays(1.0))
							{
								if (app2.Owner == owner.Value ||
									(owner.Value != null && owner.Value.Equals(app2.Owner)))
								{
									if (schedule != null && this.Schedule.AppointmentInRange(app2))
										alist.Add(app2);
								}	
							}
						}
					}
				}
			}	
			if (timeOrdered)
			{
				ScheduleAppointmentComparer tsc = new ScheduleAppointmentComparer();
				alist.Sort(tsc);
			}
			else
			{
				AppointmentComparer dsc = new AppointmentComparer();
				alist.Sort(dsc);
			}
			return alist;
		}

		/// <summary>
		/// Gets the appointments that lie between the two specified appointments
		/// in date order, both included
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns>List of the appointments</returns>
		internal ArrayList GetAppointmentsByTimeRange(ScheduleAppointment start, ScheduleAppointment end)
		{
			ArrayList alist = new ArrayList();
			
			if (start == end)
			{
				alist.Add(start);
				return alist;
			}
			int counter = 0;
			foreach(ScheduleAppointment app in this.dateSorted)
			{
				if (counter >= 2)
					break;

				if (start == app || end == app)
				{
					counter ++;
				}
				if (counter > 0)
				{
					alist.Add(app);
				}
			}
			return alist;
		}

		internal ArrayList GetAppointmentsByTimeRangeAndOwner(ScheduleAppointment start, ScheduleAppointment end, object owner)
		{
			ArrayList alist = new ArrayList();
			
			int counter = 0;
			if (start == end)
			{
				alist.Add(start);
				return alist;
			}
			foreach(ScheduleAppointment app in this.dateSorted)
			{
				if (counter >= 2)
					break;

				if (start == app || end == app)
				{
					counter ++;
				}
				if (counter > 0)
				{
					if (app.Owner == owner ||
						(app.Owner != null && app.Owner.Equals(owner)))
					{
						alist.Add(app);
					}
				}
			}
			return alist;
		}


		internal ArrayList GetAppointmentsByDateRange(DateRange period, object owner)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			ScheduleAppointmentOwner sao = null;
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.EndTime >= period.Start && app.StartTime <= period.End)
				{
					sao = schedule.GetOwner(app.Owner);
					if (sao != null && sao.IsOwnerValue(owner))
					{
						alist.Add(app);
					}
				}
			}
			ScheduleAppointment[] apps;
			bool hasRecur = false;

			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				apps = app.RecurrencePattern.GetOccurrences(period);
				if (apps != null)
				{
					foreach (ScheduleAppointment app2 in apps)
					{
						if (this.schedule.flagDisplayUnassignedAppointments &&
							app2.EndTime >= period.Start && app2.StartTime <= period.End)
						{
							sao = schedule.GetOwner(app2.Owner);
							if (sao != null && sao.IsOwnerValue(owner))
							{
								hasRecur = true;
								if (schedule != null && this.Schedule.AppointmentInRange(app2))
									alist.Add(app2);
							}
						}
					}
				}
			}	
			// Results are sorted only when some recurring occurrence was found; otherwise they
			// keep the dateSorted order.
			if (hasRecur)
			{
				if (schedule.View == ScheduleView.DayView || schedule.View == ScheduleView.WorkWeek)
				{
					AppointmentComparer dsc = new AppointmentComparer();
					alist.Sort(dsc);
				}
				else
				{
					ScheduleAppointmentComparer tsc = new ScheduleAppointmentComparer();
					alist.Sort(tsc);
				}
			}
			return alist;
		}


		internal ArrayList GetAppointmentsByDateRange(DateRange period)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.EndTime >= period.Start && app.StartTime <= period.End)
				{
					alist.Add(app);
				}
			}
			ScheduleAppointment[] apps;
			bool hasRecur = false;
			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				apps = app.RecurrencePattern.GetOccurrences(period);
				if (apps != null)
				{
					hasRecur = true;
					foreach (ScheduleAppointment app2 in apps)
					{
						if (app2.EndTime >= period.Start && app2.StartTime <= period.End)
						{
							if (schedule != null && this.Schedule.AppointmentInRange(app2))
								alist.Add(app2);
						}
					}
				}
			}
			if (hasRecur)
			{
				if (schedule.View == ScheduleView.DayView || schedule.View == ScheduleView.WorkWeek)
				{
					AppointmentComparer dsc = new AppointmentComparer();
					alist.Sort(dsc);
				}
				else
				{
					ScheduleAppointmentComparer tsc = new ScheduleAppointmentComparer();
					alist.Sort(tsc);
				}
			}
			return alist;
		}

		internal ArrayList GetAppointmentsByTimeRange(DateRange period)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			ScheduleAppointmentOwner sao = null;
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.Visible && app.EndTime >= period.Start)
				{
					DateTime st = app.StartTime;
					if (st.Date <= period.End)
					{
						if (schedule.flagDisplayUnassignedAppointments)
						{
							sao = schedule.GetOwner(app.Owner);
							if (sao == null || sao.Visible)
								alist.Add(app);
						}
						else
						{
							// Only show appointments that are not recurring
							alist.Add(app);
						}
					}
				}
			}
			ScheduleAppointment[] apps;
			bool hasRecur = false;
			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				apps = app.RecurrencePattern.GetOccurrences(new DateRange(period.Start, period.End.AddDays(1.0)));
				if (apps != null)
				{
					foreach (ScheduleAppointment app2 in apps)
					{
						if (app2.EndTime < period.Start || app2.StartTime.Date > period.End)
							continue;
						if (app2.EndTime >= period.Start)
						{
							if (app2.StartTime.Date <= period.End)
							{
								if (schedule.flagDisplayUnassignedAppointments)
								{
									sao = schedule.GetOwner(app2.Owner);
									if (sao != null && !sao.Visible)
										continue;
								}
								else
								{
									hasRecur = true;
									if (this.Schedule.AppointmentInRange(app2))
										alist.Add(app2);
									continue;
								}
							}
						}
						hasRecur = true;
						if (schedule != null && this.Schedule.AppointmentInRange(app2))
							alist.Add(app2);
					}
				}
			}	
			if (hasRecur)
			{
				if (schedule.View == ScheduleView.DayView || schedule.View  == ScheduleView.WorkWeek)
				{
					AppointmentComparer dsc = new AppointmentComparer();
					alist.Sort(dsc);
				}
				else
				{
					ScheduleAppointmentComparer tsc = new ScheduleAppointmentComparer();
					alist.Sort(tsc);
				}
			}

			return alist;
		}

		private void AppointmentChanged(object sender, AppointmentChangeEventArgs e)
		{
			// When an appointment is edited, it is taken out and put back so dateSorted stays in
			// date order.
			if (this.dateSorted.Contains(e.Appointment))
			{
				this.dateSorted.Remove(e.Appointment);
				AppointmentComparer dsc = new AppointmentComparer();
				this.dateSorted.Insert(FindIndex(e.Appointment,0,this.dateSorted.Count -1, dsc,0),e.Appointment);
			}
		}
	
		internal void OnAppointmentChanged(ScheduleAppointment appointment, EditType appointmentChangeType)
		{
			this.schedule.OnAppointmentChange(this, appointment, appointmentChangeType);
		}

		internal void OnCleared()
		{
			this.schedule.NormalClear();
		}

		internal void OnAdded(ScheduleAppointment app)
		{
			this.schedule.NormalAdd(app);
		}
		public void Clear()
		{
			this.schedule.fireDeleteProtect = false;
			// Items are removed from the end, so RemoveAt never has to shift later items.
			// fireDeleteProtect is off during the loop and turned back on afterwards.
			for (int i = collection.Count-1; i>=0; i--)
			{
				RemoveAt(i);
			}
			this.schedule.fireDeleteProtect = true;
			this.schedule.ClearSelection();
			this.dateSorted.Clear();
			this.Invalidate();
			OnAppointmentChanged(null, EditType.Clear);
		}

		internal void IntAdd(ScheduleAppointment app)
		{
			if ((!isPublic)||(this.schedule.OnAddingAppointment(app)))
			{
				app.owningCollection = this;
				if (isPublic)
					app.publicIndex = this.collection.Count;
				else if (app.privateIndex < 0)
					app.privateIndex = this.collection.Count;
				AppointmentComparer dsc = new AppointmentComparer();
				this.collection.Add(app);
				if (isPublic)
					this.schedule.ProcessAppointmentAdd(app);
				this.dateSorted.Insert(FindIndex(app,0,this.dateSorted.Count -1, dsc,0),app);
			}
		}

		internal void FastAppend(ScheduleAppointment app)
		{
			app.owningCollection = this;
			if (isPublic)
				app.publicIndex = this.collection.Count;
			else if (app.privateIndex < 0)
				app.privateIndex = this.collection.Count;
			AppointmentComparer dsc = new AppointmentComparer();
			this.collection.Add(app);
			this.dateSorted.Insert(FindIndex(app,0,this.dateSorted.Count -1, dsc,0),app);
		}

		/// <summary>
		/// <para>Adds a <see cref="ScheduleAppointment"/> to the collection.
		/// </para>
		/// </summary>
		/// <param name="appointment">
		/// <para>The <see cref="ScheduleAppointment"/> that will be added to the collection.</para>
		/// </param>
		public void Add(ScheduleAppointment appointment)
		{
			// An appointment may belong to only one collection at a time; adding it twice throws.
			if (appointment.owningCollection != null)
			{
				string message;
				if (appointment.owningCollection == this)
				{
					message = "The appointment is already in this collection";
				}
				else
				{
					message = "The appointment is already in another collection";
				}
				throw new InvalidOperationException(message);
			}
			if ((!isPublic)||(this.schedule.OnAddingAppointment(appointment)))
			{
				// An appointment still in edit mode has its edit committed when it is accepted, or
				// cancelled when the add is refused, and in both cases its edit list and data row
				// are detached.
				if (appointment.EditMode)
				{
					if (appointment.DataRow is IEditableObject)
						((IEditableObject)appointment.DataRow).EndEdit();
					appointment.editList.ignoreAll = true;
					appointment.TakeOffEdit(false);
					appointment.editList = null;
					appointment.DataRow = null;
				}
				// DefaultDuration applies only when neither a duration nor an end time has been
				// set.
				if (appointment.Duration == TimeSpan.Zero && appointment.EndTime == DateTime.MinValue)
					appointment.Duration = this.defaultDuration;
				appointment.owningCollection = this;
				if (isPublic)
					appointment.publicIndex = this.collection.Count;
				else
					appointment.privateIndex = this.collection.Count;
				AppointmentComparer dsc = new AppointmentComparer();
				this.collection.Add(appointment);
				this.dateSorted.Insert(FindIndex(appointment,0,this.dateSorted.Count -1, dsc,0),appointment);
				Invalidate();
				OnAppointmentChanged(appointment, EditType.Add);
				if (isPublic)
				{
					this.schedule.ProcessAppointmentAdd(appointment);
				}
			}
			else
			{
				if (appointment.EditMode)
				{
					if (appointment.DataRow is IEditableObject)
						((IEditableObject)appointment.DataRow).CancelEdit();
					appointment.editList.ignoreAll = true;
					appointment.TakeOffEdit(false);
					appointment.editList = null;
					appointment.DataRow = null;
				}
			}
		}
		internal void Invalidate()
		{
			// Marks the layout as changed so it is stored again, then repaints.
			this.schedule.layoutSerStore = true;
			this.schedule.Invalidate();
		}

		int IList.Add(object obj)
		{
			if (!(obj is ScheduleAppointment))
				throw new ArgumentException();
			this.Add((ScheduleAppointment)obj);
			// Add appends, so the new item is the last one; if the add is refused, this still
			// returns Count-1.
			return this.Count-1;
		}

		/// <summary>
		/// Binary search over dateSorted that returns the position at which app keeps the list
		/// ordered by AppointmentComparer. On an empty list, end is -1 and it returns 0; on a tie
		/// it returns the index of the equal item, so the new entry goes in front of it. The value
		/// parameter is overwritten before it is read.
		/// </summary>
		private int FindIndex(ScheduleAppointment app, int start, int end, AppointmentComparer dsc, int value)
		{
			if (start > end)
				return start;
			value = (end+start)/2;
			ScheduleAppointment curApp = (ScheduleAppointment) this.dateSorted[value];
			int i = dsc.Compare(curApp,app);
			if (i == 0)
				return value;
			else if (i > 0)
				return FindIndex(app, start, value-1, dsc,value);
			else 
				return FindIndex(app, value+1, end, dsc, value);
		}

		/// <summary>
		/// <para>Adds a <see cref="ScheduleAppointment"/> to the collection.
		/// </para>
		/// </summary>
		/// <param name="appointmentStart">the start date and time of the appointment</param>
		public void Add(DateTime appointmentStart)
		{
			ScheduleAppointment app = new ScheduleAppointment (appointmentStart);
			this.Add(app);
		}

		/// <summary>
		/// <para>Adds a <see cref="ScheduleAppointment"/> to the collection.
		/// </para>
		/// </summary>
		/// <param name="appointmentStart">the start date and time of the appointment</param>
		/// <param name="appointmentEnd">the end date and time of teh appointment</param>
		public void Add(DateTime appointmentStart, DateTime appointmentEnd)
		{
			ScheduleAppointment app = new ScheduleAppointment (appointmentStart, appointmentEnd);
			this.Add(app);
		}

		/// <summary>
		/// <para>Adds a <see cref="ScheduleAppointment"/> to the collection.
		/// </para>
		/// </summary>
		/// <param name="appointmentStart">the start date and time of the appointment</param>
		/// <param name="appointmentEnd">the end date and time of teh appointment</param>
		/// <param name="text">the text of the appointment</param>
		public void Add(DateTime appointmentStart, DateTime appointmentEnd, string text)
		{
			ScheduleAppointment app = new ScheduleAppointment (appointmentStart, appointmentEnd, text);
			this.Add(app);
		}

		/// <summary>
		/// <para>Adds a <see cref="ScheduleAppointment"/> to the collection.
		/// </para>
		/// </summary>
		/// <param name="appointmentStart">the start date and time of the appointment</param>
		/// <param name="text">the text of the appointment</param>
		public void Add(DateTime appointmentStart, string text)
		{
			ScheduleAppointment app = new ScheduleAppointment (appointmentStart, text);
			this.Add(app);
		}


		/// <summary>
		/// Returns the first match in date order. For a recurring entry, its occurrences inside the
		/// range are tested instead of the entry itself. A null key matches any owner.
		/// </summary>
		internal ScheduleAppointment GetAppointmentForCalendar(DateTime startTime, DateTime endTime, object key)
		{
			foreach(ScheduleAppointment app in this.dateSorted)
			{
				if (app.IsRecurring)
				{
					ScheduleAppointment[] apps = app.RecurrencePattern.GetOccurrences(new DateRange(startTime, endTime));
					if (apps != null)
					{
						foreach (ScheduleAppointment appoint in apps)
						{
							if (appoint.EndTime > startTime && appoint.StartTime <= endTime)
							{
								if (key == null || appoint.Owner != null && (appoint.Owner == key || appoint.Owner.Equals(key)))
								{
									if (this.schedule != null && this.Schedule.AppointmentInRange(appoint))
										return appoint;
								}
							}
						}
					}
				}
				else
				{
					if (app.EndTime > startTime && app.StartTime <= endTime)
					{
						if (key == null || app.Owner != null && (app.Owner == key || app.Owner.Equals(key)))
						{
							return app;
						}
					}
				}
			}
			return null;
		}

		internal ArrayList GetAppointmentsPerDay(DateTime start, object key)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (!app.IsRecurring && app.Visible)
				{
					DateTime st = app.StartTime;
					if (st.Date <= start && app.EndTime >= start)
					{
						if (app.Owner == key ||
							(app.Owner != null && app.Owner.Equals(key)))
						{
							// Skips an entry whose startDT equals the day while its EndTime
							// differs from endDT.
							if (!(app.startTime == start && app.EndTime != app.endTime))
								alist.Add(app);
						}
					}
				}
			}
			DateRange period = new DateRange(start.Date, start.Date.AddDays(1.0));
			foreach(ScheduleAppointment app in this.schedule.RecurrenceAppointments)
			{
				ScheduleAppointment[] apps = app.RecurrencePattern.GetOccurrences(period);
				if (apps != null)
				{
					foreach (ScheduleAppointment app2 in apps)
					{
						if (!(app2.StartTime.Date <= start &&
							app2.EndTime >= start &&
							app2.startTime == start &&
							app2.EndTime != app2.endTime))
						{
							if (app2.Owner == key ||
								(app2.Owner != null && app2.Owner.Equals(key)))
							{
								if (!(app2.startTime == start &&
									app2.EndTime != app2.endTime))
								{
									if (this.schedule != null && this.schedule.AppointmentInRange(app2))
										alist.Add(app2);

								}
							}
						}
					}
				}
			}	

			AppointmentComparer dsc = new AppointmentComparer();
			alist.Sort(dsc);
			return alist;
		}

		internal ScheduleAppointment GetNextAppointmentInDay(DateTime time)
		{
			return GetNextAppointmentInDay(time, 0, dateSorted.Count - 1, null);
		}

		internal ScheduleAppointment GetPrevAppointmentInDay(DateTime time)
		{
			return GetPrevAppointmentInDay(time, 0, dateSorted.Count - 1, null);
		}

		/// <summary>
		/// Will return the next appointment in the day,  if there are no remaining
		/// appointments returned, it will return null.
		/// </summary>
		/// <param name="time">the time that the appointment must start at or before</param>
		/// <param name="start">the start of hte search set</param>
		/// <param name="end">the end index</param>
		/// <param name="lastControl"></param>
		/// <returns></returns>
		private ScheduleAppointment GetNextAppointmentInDay(DateTime time, int start, int end, ScheduleAppointment lastControl)
		{
			if (start > end)
			{
				if ((start) < dateSorted.Count)
				{
					ScheduleAppointment temp = (ScheduleAppointment) dateSorted[start];
					if (lastControl == null || temp.StartTime > lastControl.StartTime)
					{
						if (temp.StartTime.Date < time)
						{

							return temp;
						}
					}
				}
				return lastControl;
			}
			int mid = (end + start) / 2;

			ScheduleAppointment curAppNode = (ScheduleAppointment) dateSorted[mid];
			if (curAppNode.StartTime < time)
			{
				if (lastControl == null || curAppNode.StartTime > lastControl.StartTime)
				{
					lastControl = curAppNode;
				}
			}
			if (curAppNode.StartTime == time)
			{
				if (mid < dateSorted.Count)
				{
					return (ScheduleAppointment) dateSorted[mid];
				}
				return null;
			}
			else if (curAppNode.StartTime > time)
			{
				return GetNextAppointmentInDay(time, start, mid-1, lastControl);
			}
			else
			{
				return GetNextAppointmentInDay(time, mid + 1, end, lastControl);
			}
		}

		/// <summary>
		/// Will return the next appointment in the day,  if there are no remaining
		/// appointments returned, it will return null.
		/// </summary>
		/// <param name="time">the time that the appointment must start at or before</param>
		/// <param name="start">the start of hte search set</param>
		/// <param name="end">the end index</param>
		/// <param name="lastControl"></param>
		/// <returns></returns>
		private ScheduleAppointment GetPrevAppointmentInDay(DateTime time, int start, int end, ScheduleAppointment lastControl)
		{
			if (start > end)
			{
				if ((start) < dateSorted.Count)
				{
					ScheduleAppointment temp = (ScheduleAppointment) dateSorted[start];
					if (lastControl == null || temp.StartTime < lastControl.StartTime)
					{
						if (temp.StartTime.Date > time)
						{

							return temp;
						}
					}
				}
				return lastControl;
			}
			int mid = (end + start) / 2;

			ScheduleAppointment curAppNode = (ScheduleAppointment) dateSorted[mid];
			if (curAppNode.StartTime > time)
			{
				if (lastControl == null || curAppNode.StartTime < lastControl.StartTime)
				{
					lastControl = curAppNode;
				}
			}
			// Unlike the search above, this compares the start date rather than the full start
			// time.
			if (curAppNode.StartTime.Date == time)
			{
				if (mid < dateSorted.Count)
				{
					return (ScheduleAppointment) dateSorted[mid];
				}
				return null;
			}
			else if (curAppNode.StartTime > time)
			{
				return GetPrevAppointmentInDay(time, start, mid-1, lastControl);
			}
			else
			{
				return GetPrevAppointmentInDay(time, mid + 1, end, lastControl);
			}
		}

		internal ArrayList GetVisibleAppointmentsForDay(DateTime day)
		{
			return CollectAppointmentsForDay(day, true);
		}

		internal ArrayList GetAppointmentsForDay(DateTime day)
		{
			return CollectAppointmentsForDay(day, false);
		}

		private ArrayList CollectAppointmentsForDay(DateTime day, bool visibleOnly)
		{
			if (!this.schedule.Created)
				this.schedule.CreateControl();

			ArrayList alist = new ArrayList();
			ScheduleAppointmentOwner sao = null;
			foreach(ScheduleAppointment app in dateSorted)
			{
				if (app.IsRecurring || (visibleOnly && !app.Visible))
					continue;
				if (app.StartTime.Date > day || app.EndTime < day)
					continue;
				if (app.startTime == day && app.EndTime != app.endTime)
					continue;
				if (schedule.flagDisplayUnassignedAppointments)
				{
					sao = schedule.GetOwner(app.Owner);
					if (sao == null || sao.Visible)
						alist.Add(app);
				}
				else
				{
					alist.Add(app);
				}
			}
			DateRange period = new DateRange(day.Date, day.Date.AddDays(1.0));
			foreach(ScheduleAppointment app in this.Schedule.RecurrenceAppointments)
			{
				ScheduleAppointment[] apps = app.RecurrencePattern.GetOccurrences(period);
				if (apps == null)
					continue;
				foreach (ScheduleAppointment app2 in apps)
				{
					// The same test as for single entries: an occurrence whose startDT equals the
					// day and whose end differs from endDT is left out.
					bool cutOff = app2.StartTime.Date <= day &&
						app2.EndTime >= day &&
						app2.startTime == day &&
						app2.EndTime != app2.endTime;
					if (cutOff)
						continue;
					if (schedule.flagDisplayUnassignedAppointments)
					{
						sao = schedule.GetOwner(app2.Owner);
						if ((sao == null || sao.Visible) && this.Schedule.AppointmentInRange(app2))
							alist.Add(app2);
					}
					else if (this.schedule != null && this.schedule.AppointmentInRange(app2))
					{
						alist.Add(app2);
					}
				}
			}

			AppointmentComparer dsc = new AppointmentComparer();
			alist.Sort(dsc);
			return alist;
		}
	}
}
