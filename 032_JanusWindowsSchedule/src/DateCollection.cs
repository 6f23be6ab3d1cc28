// The dates a Schedule shows (its Dates property); kept in layouts as Date0, Date1, ...
using System;
using System.Collections;

using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
	public class DateCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		internal Schedule schedule;

		internal DateCollection(Schedule schedule)
		{
			this.schedule = schedule;
		}

		public void Add(DateTime date)
		{
			List.Add(date);
		}

		public bool Contains(DateTime date)
		{
			return List.Contains(date);
		}

		public DateTime this[int index]
		{
			get
			{
				return (DateTime)List[index];
			}
		}

		/// <summary>
		/// Makes the date the only one in the collection.
		/// </summary>
		internal void SetDate(DateTime date)
		{
			InnerList.Clear();
			InnerList.Add(date);
		}

		internal void ClearDates()
		{
			InnerList.Clear();
		}

		/// <summary>
		/// Appends a date without the checks of Add (used for the dates of a printed page).
		/// </summary>
		internal void AppendDate(DateTime date)
		{
			InnerList.Add(date);
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is DateTime))
				throw new ArgumentException();
		}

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
			get { return "Date"; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int count = 0;
			object value = JanusLayoutReader.GetPropertyValue(info, "Date" + count.ToString(), typeof(DateTime), null);
			while (value != null)
			{
				InnerList.Add((DateTime)value);
				count++;
				value = JanusLayoutReader.GetPropertyValue(info, "Date" + count.ToString(), typeof(DateTime), null);
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int count = 0;
			foreach (DateTime date in InnerList)
			{
				info.AddValue("Date" + count.ToString(), date);
				count++;
			}
		}

		#endregion
	}
}
