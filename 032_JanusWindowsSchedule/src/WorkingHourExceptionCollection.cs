/*
 * Collection of working hour exceptions for a calendar owner. It keeps each exception's collection
 * back-reference set and notifies the Schedule whenever its contents change. Single adds and
 * removes go through List, so OnInsertComplete and OnRemoveComplete set or clear the
 * back-reference and call CollectionChanged for each item. AddRange, Clear and deserialization
 * work on InnerList, bypassing those hooks, and call CollectionChanged at most once themselves.
 * CollectionChanged marks working hours changed and refreshes them on the Schedule, or asks the
 * owner to invalidate when no Schedule is reachable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    public class WorkingHourExceptionCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        #region Internal Members

        /// <summary>
        /// The owner supplies the Schedule; it may be null, in which case Schedule returns null.
        /// </summary>
        private ICalendarOwner owner;

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return true; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "WorkingHourExceptions"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {         
            // Deserialization runs in two passes. The first creates one empty exception per
            // numbered entry, WorkingHourExceptions0, 1 and so on until a number is missing, and
            // attaches each through InnerList. The second reads values into them. Clear is the
            // only step here that calls CollectionChanged, and it runs before any values are
            // loaded.
            this.Clear();
            int i = 0;                    
            PropertyValue pv = info["WorkingHourExceptions" + i];
            while (pv != null)
            {
                WorkingHourException exception = new WorkingHourException();
                this.InnerList.Add(exception);
                exception.collection = this;
                i++;
                pv = info["WorkingHourExceptions" + i];
            }
            i = 0;
            pv = info["WorkingHourExceptions" + i];
            while (pv != null)
            {
                pv.DeserializeObject(this[i]);
                i++;
                pv = info["WorkingHourExceptions" + i];
            }                   
        }

        /// <summary>
        /// Writes the numbered names that Deserialize reads back, in collection order.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {            
            int i = 0;
            foreach (WorkingHourException exception in this)
            {
                info.AddValue("WorkingHourExceptions" + i, exception);
                i++;
            }            
        }

        internal WorkingHourExceptionCollection(ICalendarOwner owner)
        {
            this.owner = owner;
        }

        public Schedule Schedule
        {
            get
            {
                if (this.owner != null)
                    return this.owner.Schedule;
                return null;
            }
        }
        #endregion

        #region Collection methods

        /// <summary>
        /// Adds the specified working hour exceptions to the collection.
        /// </summary>
        public void AddRange(WorkingHourException[] exceptions)
        {
            for (int i = 0; i < exceptions.Length; i++)
            {
                WorkingHourException selection = exceptions[i];
                if (selection == null)
                    throw new ArgumentNullException();
                // An exception already attached anywhere is rejected, and the message tells
                // whether it belongs to another Schedule or to this one.
                if (selection.collection != null)
                {
                    if (selection.Schedule != this.Schedule)
                        throw new InvalidOperationException("An ItemSelection item cannot be added to more than one ItemSelectionCollection");
                    else
                        throw new InvalidOperationException("An ItemSelection item cannot be added to the same ItemSelectionCollection more than one time");
                }
                // Items go into InnerList so the per-item hook does not fire. One
                // CollectionChanged covers the whole range, and an empty array still triggers it.
                InnerList.Add(selection);
			    selection.collection = this;
            }
            this.CollectionChanged();
        }

        /// <summary>
        /// Adds a working hour exception to the collection.
        /// </summary>        
        public void Add(WorkingHourException exception)
        {
            if (exception == null)
                throw new ArgumentNullException();
            if (exception.collection != null)
            {
                if (exception.Schedule != this.Schedule)
                    throw new InvalidOperationException("An ItemSelection item cannot be added to more than one ItemSelectionCollection");
                else
                    throw new InvalidOperationException("An ItemSelection item cannot be added to the same ItemSelectionCollection more than one time");
            }
            // Going through List runs OnInsertComplete, which attaches the exception and raises
            // CollectionChanged.
            List.Add(exception);
        }

        /// <summary>
        /// Returns true if <b>exception</b> exists in the collection, false otherwise.
        /// </summary>        
        public bool Contains(WorkingHourException exception)
        {
            return List.Contains(exception);
        }

        /// <summary>
        /// Removes <b>exception</b> from the collection.
        /// </summary>
        public void Remove(WorkingHourException exception)
        {
            // CollectionBase's List.Remove throws ArgumentException for an item that is not in the
            // collection; otherwise OnRemoveComplete detaches it and notifies.
            List.Remove(exception);
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public new void Clear()
        {
            // Removing from the end through InnerList detaches each item without a notification
            // per item. A single CollectionChanged follows, even when the collection was already
            // empty.
            for (int i = List.Count - 1; i >= 0; i--)
            {
                WorkingHourException selection = this[i];
                InnerList.Remove(selection);
                selection.collection = null;                
            }
            CollectionChanged();
        }

        /// <summary>
        /// Detaches a removed exception from the collection.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            WorkingHourException selection = (WorkingHourException)value;            
            selection.collection = null;
            CollectionChanged();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            WorkingHourException selection = (WorkingHourException)value;            
            selection.collection = this;
            CollectionChanged();
        }

        /// <summary>
        /// Returns the <see cref="WorkingHourException"/> at the specified index.
        /// </summary>
        public WorkingHourException this[int index]
        {
            get
            {
                return (WorkingHourException)List[index];
            }
        }

        /// <summary>
        /// Returns the <see cref="WorkingHourException"/> with the specified key or throws an exception if none is found.
        /// </summary>
        public WorkingHourException this[string key]
        {
            get
            {                
                foreach (WorkingHourException list in this.List)
                {
                    // Keys are compared with ==, an ordinal, case-sensitive match.
                    if (list.Key == key)
                        return list;
                }
                throw new ArgumentOutOfRangeException("Unable to find selection item with key " + key + ". Please note that the Key property is case-sensitive.");
            }
        }
        #endregion

        #region Property values changed callbacks

        internal void CollectionChanged()
        {
            if (this.Schedule != null)
            {
                // The flag is set before RefreshWorkingHours so that the refresh sees the working
                // hours as changed.
                this.Schedule.workingHoursChanged = true;

                this.Schedule.RefreshWorkingHours();
            }
            else
                if (this.owner != null)
                    this.owner.InvalidateHour();
        }
        #endregion
    }    
}
