using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Represents an collection of <see cref="WorkingHourException"/> objects.
	/// </summary>
    public class WorkingHourExceptionCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private TimeLine timeLine;

		internal WorkingHourExceptionCollection(TimeLine timeLine)
		{
			this.timeLine = timeLine;
		}

		/// <summary>
		/// Gets the TimeLine used by this collection.
		/// </summary>
		public TimeLine TimeLine { get { return this.timeLine; } }

		/// <summary>
		/// Adds the specified collection of WorkingHourException objects to the WorkingHourExceptionCollection.
		/// </summary>
		/// <param name="exceptions">The collection of WorkingHourException objects to add the collection.</param>
		public void AddRange(WorkingHourException[] exceptions)
		{
			for (int i=0;i<exceptions.Length;i++)
				this.Add(exceptions[i]);
		}

		/// <summary>
		/// Adds a WorkingHourException to the WorkingHourExceptionCollection.
		/// </summary>
		public void Add(WorkingHourException exception)
		{
			if (exception == null) throw new ArgumentNullException();
			if (exception.collection!=null)
			{
                if (!ReferenceEquals(exception.TimeLine, this.timeLine))
					throw new InvalidOperationException(Strings.IAmOwnedByAnotherControl);
				throw new InvalidOperationException(Strings.IAmAlreadyInACollection);
			}		
			List.Add(exception);
		}

		/// <summary>
		/// Determines whether a WorkingHourException is in the collection.
		/// </summary>
		/// <param name="exception">The WorkingHourException to locate in the collection.</param>
		/// <returns>true if exception is found in the WorkingHourExceptionCollection; otherwise, false.</returns>
		public bool Contains(WorkingHourException exception)
		{
			return List.Contains(exception);
		}

		/// <summary>
		/// Removes a WorkingHourException from the collection.
		/// </summary>
		public void Remove(WorkingHourException exception)
		{
			List.Remove(exception);
		}

		/// <summary>
		/// Removes all the WorkingHourExceptions from the collection.
		/// </summary>
		public new void Clear()
		{
			for (int i= 0;i<this.List.Count;i++)
			{
				WorkingHourException exception = (WorkingHourException)this[i];
				this.Remove(exception);
				i--;
			}
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			WorkingHourException removedException = (WorkingHourException)value;
			removedException.collection = null;
			InvalidateTimeLine();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			WorkingHourException addedException = (WorkingHourException)value;
			addedException.collection = this;
			InvalidateTimeLine();
			
		}

		/// <summary>
		/// Gets the WorkingHourException object stored at the specified position in the collection.
		/// </summary>
		public WorkingHourException this[int index]
		{
			get 
			{
				return (WorkingHourException)List[index];
			}
		}

		/// <summary>
		/// Gets the WorkingHourException object with the specified key in the collection.
		/// </summary>
		public WorkingHourException this[string key]
		{
			get
			{
				foreach (WorkingHourException exception in this.List)
				{
					if (exception.Key == key)
						return exception;
				}
				throw new ArgumentOutOfRangeException(
					Strings.TheKey + key + Strings.IsNotInTheCollection);
			}
		}

		internal void InvalidateTimeLine()
		{
			if(this.timeLine != null)
				((IHourRangeContainer)this.TimeLine).InvalidateWorkingTime();
		}

        #region Serialization
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "WorkingHourException"; }
        }


        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            this.Clear();
            int i = 0;
            PropertyValue property = info["WorkingHourException" + i];
            while (property != null)
            {
                WorkingHourException exception = new WorkingHourException();
                this.InnerList.Add(exception);
                exception.collection = this;
                i++;
                property = info["WorkingHourException" + i];
            }
            i = 0;
            property = info["WorkingHourException" + i];
            while (property != null)
            {
                property.DeserializeObject(this[i]);
                i++;
                property = info["WorkingHourException" + i];
            }
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (WorkingHourException exception in this)
            {
                info.AddValue("WorkingHourException" + i, exception);
                i++;
            }
        }

        #endregion
    }
}
