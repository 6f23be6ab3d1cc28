namespace Janus.Windows.TimeLine
{
	using System;
	using Janus.Data;
	using Janus.Windows.Common.Layouts;

	/// <summary>
	/// A collection of TimeLine filter conditions.
	/// </summary>
	public class TimeLineFilterConditionCollection : JanusConditionCollectionBase, IJanusXmlLayoutsSupport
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
			get { return "TimeLineFilterCondition"; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			int cont = 0;
			PropertyValue pv = info["TimeLineFilterCondition" + cont];
			while (pv != null)
			{
				TimeLineFilterCondition condition = new TimeLineFilterCondition();
				if (this.owner != null)
				{
					condition.BaseOwner = this.Owner.BaseOwner;
				}
				pv.DeserializeObject(condition);
				base.BaseAdd(condition);
				cont++;
				pv = info["TimeLineFilterCondition" + cont];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int cont = 0;
			foreach (TimeLineFilterCondition fc in this)
			{
				info.AddValue("TimeLineFilterCondition" + cont, fc);
				cont++;
			}
		}

		#endregion

		#region Internal Constructors
		internal TimeLineFilterConditionCollection(TimeLineFilterCondition owner)
			: base(owner)
		{
		}
		#endregion

		internal new TimeLineFilterCondition Owner
		{
			get { return (TimeLineFilterCondition)this.owner; }
			set { this.owner = value; }
		}

		#region Indexers & properties

		public TimeLineFilterCondition this[int index]
		{
			get
			{
				return (TimeLineFilterCondition)base.BaseGet(index);
			}
		}

		/// <summary>
		/// Gets the TimeLineFilterCondition object in the collection with the specified key.
		/// </summary>
		/// <param name="key">the key of the item to retrieve.</param>
		/// <returns>The TimeLineFilterCondition object.</returns>
		public TimeLineFilterCondition this[string key]
		{
			get
			{
				foreach (TimeLineFilterCondition fc in this)
				{
					if (string.Compare(fc.Key, key, true) == 0)
					{
						return fc;
					}
				}
				throw new ArgumentOutOfRangeException("keys", key + " not found in the collection.");
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns the index of the item with the specified value.
		/// </summary>
		/// <param name="condition">The TimeLineFilterCondition to find.</param>
		/// <returns>A zero-based index value of the item; -1 if the item was not found.</returns>
		public int IndexOf(TimeLineFilterCondition condition)
		{
			return ((System.Collections.IList)this).IndexOf(condition);
		}
		#endregion
	}
}
