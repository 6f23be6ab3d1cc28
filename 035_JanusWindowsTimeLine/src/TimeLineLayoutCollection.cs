using System;
using System.Collections;
using System.Collections.Generic;
using Janus.Windows.Common.Layouts;


namespace Janus.Windows.TimeLine
{
    /// <summary>
    /// Represents a collection of <see cref="TimeLineLayout"/> objects.
    /// </summary>
    public class TimeLineLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
    {
        #region IJanusXmlLayoutsSupport Members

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
            get { return "Layout"; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
        {
            Clear();
            for (int i = 0; info["Layout" + i.ToString()] != null; i++)
            {
                TimeLineLayout obj = new TimeLineLayout();
                Add(obj);
                info["Layout" + i.ToString()].DeserializeObject(obj);
            }

            foreach (TimeLineLayout obj in this)
            {
                if (obj.isCurrent)
                {
                    OwnerTimeLine.CurrentLayout = obj;
                }
            }       
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (TimeLineLayout layout in this)
            {
                info.AddValue("Layout" + i.ToString(), layout);
                i++;
            }
        }
        #endregion

		#region Constructors and internal interface

		/// <summary>
		/// Initialize a new instance of the <see cref="TimeLineLayoutCollection"/> class.
		/// </summary>
		/// <param name="timeLine">The <b>TimeLine</b> owner of this layout collection.</param>
		internal TimeLineLayoutCollection(TimeLine timeLine)
		{
			this.timeLine = timeLine;			
		}

		/// <summary>
		/// Initialize a new instance of the <see cref="TimeLineLayoutCollection"/> class.
		/// </summary>
		/// <param name="parentLayout">The parent layout.</param>
		internal TimeLineLayoutCollection(TimeLineLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		internal TimeLineLayout ParentLayout
		{
			get { return parentLayout; }
		}

		internal TimeLine GetTimeLine()
		{
            if (parentLayout == null)
            {
                return timeLine;
            }
            else
            {
                return parentLayout.GetTimeLine();
            }
		}

        internal TimeLine OwnerTimeLine
        {
            get
            {
                if (timeLine != null)
                    return timeLine;

                if (parentLayout != null)
                    return parentLayout.GetTimeLine();

                return null;
            }
        }

		/// <summary>
		/// Adds a <see cref="TimeLineLayout"/> object to the collection.
		/// </summary>
		/// <param name="layout">The <see cref="TimeLineLayout"/> object to add to the collection.</param>
		public void Add(TimeLineLayout layout)
		{
			this.List.Add(layout);
		}

		/// <summary>
		/// Adds a list of <see cref="TimeLineLayout"/> objects to the collection.
		/// </summary>
		/// <param name="layouts">Array of <see cref="TimeLineLayout"/> objects that you want to add to the collection.</param>
		public void AddRange(TimeLineLayout[] layouts)
		{
			foreach(TimeLineLayout lay in layouts)
			{
				this.Add(lay);
			}
		}

		/// <summary>
		/// Validates a layout before it is inserted into the collection.
		/// </summary>
		/// <param name="index">The position of the insertion.</param>
		/// <param name="value">The layout to insert.</param>
		protected override void OnInsert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}

			if ( value.GetType() != typeof(TimeLineLayout) )
			{
				throw new ArgumentException();
			}

			TimeLineLayout layout = (TimeLineLayout)value;

			if (layout.ParentCollection != null)
			{
				throw new InvalidOperationException();
			}

            if (parentLayout == null && !layout.StandAlone)
            {
                throw new InvalidOperationException("Only stand-alone TimeLineLayout objects can be contained in root TimeLineLayoutCollection.");
            }            
		}

		/// <summary>
		/// Attaches an inserted layout to this collection.
		/// </summary>
		/// <param name="index">The position of the insertion.</param>
		/// <param name="value">The inserted layout.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			((TimeLineLayout)value).ParentCollection = this;
			((TimeLineLayout)value).EnsureIncrementalLayout();
		}

		/// <summary>
		/// Removes a <see cref="TimeLineLayout"/> from the collection.
		/// </summary>
		/// <param name="layout"><see cref="TimeLineLayout"/> that you want to remove from the collection.</param>
		public void Remove(TimeLineLayout layout)
		{
			this.List.Remove(layout);
		}

		/// <summary>
		/// Detaches a removed layout and clears it as the current layout.
		/// </summary>
		/// <param name="index">The position of the removed layout.</param>
		/// <param name="value">The removed layout.</param>
		protected override void OnRemoveComplete(int index, object value)
		{
			TimeLine grid = this.GetTimeLine();

            if (grid != null && grid.CurrentLayout == (TimeLineLayout)value)
            {
                grid.CurrentLayout = null;
            }

            ((TimeLineLayout)value).ParentCollection = null;
		}

		internal TimeLineLayout FindLayout()
		{
			foreach(TimeLineLayout lay in this)
			{
				TimeLineLayout el = lay.FindCurrentLayout();
				if (el != null)
				{
					return el;
				}
			}

			return null;
		}

		/// <summary>
		/// Detaches all layouts before the collection is cleared.
		/// </summary>
		protected override void OnClear()
		{
			foreach(TimeLineLayout lay in this)
			{
				lay.ParentCollection = null;
			}
		}

		#endregion

		#region Public methods and properties
		/// <summary>
		/// Determines the index of a specific item in the <see cref="TimeLineLayoutCollection"/>.
		/// </summary>
		/// <param name="layout">The object to locate in the collection.</param>
		/// <returns>The index of the <paramref name="layout"/> if found in the list, otherwise -1.</returns>
		public int IndexOf(TimeLineLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		/// <summary>
		/// Gets the <see cref="TimeLineLayout"/> at the specified index.
		/// </summary>
		public TimeLineLayout this[int index]
		{
			get
			{
				return (TimeLineLayout)this.List[index];
			}
		}

		/// <summary>
		/// Gets the <see cref="TimeLineLayout"/> with the specified key.
		/// </summary>
		public TimeLineLayout this[string key]
		{
			get
			{
				foreach(TimeLineLayout lay in this)
				{
					if (string.Compare(lay.Key, key, true) == 0)
					{
						return lay;
					}
				}

				throw new System.ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Determines whether a specific <see cref="TimeLineLayout"/> object is in this <see cref="TimeLineLayoutCollection"/>.
		/// </summary>
		/// <param name="layout">The object to locate in the collection.</param>
		/// <returns><b>true</b> if <paramref name="layout"/> is found in the <see cref="TimeLineLayoutCollection"/> otherwise, <b>false</b>.</returns>
		public bool Contains(TimeLineLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// Determines whether layout with a specific key is in this <see cref="TimeLineLayoutCollection"/>.
		/// </summary>
		/// <param name="layoutKey">The key to locate in the collection.</param>
		/// <returns><b>true</b> if <paramref name="layoutKey"/> is found in the <see cref="TimeLineLayoutCollection"/> otherwise, <b>false</b>.</returns>
		public bool Contains(string layoutKey)
		{
			foreach(TimeLineLayout lay in this)
			{
				if (string.Compare(lay.Key, layoutKey, true) == 0)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
		
		private TimeLineLayout parentLayout;
        private TimeLine timeLine;
    }
}
