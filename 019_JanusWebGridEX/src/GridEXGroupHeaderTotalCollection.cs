// The group header totals of a table: GridEXTable (GroupHeaderTotals, its view state and its layout) and
// GridEXGroupHeaderTotal. Items keep their own view state; the collection saves the state of each.
using System.Web.UI;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public class GridEXGroupHeaderTotalCollection : JanusGroupTotalCollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		private bool isTrackingViewState;

		internal GridEXGroupHeaderTotalCollection(GridEXTable table) : base(table)
		{
		}

		public GridEXTable Table
		{
			get { return (GridEXTable)BaseTable; }
		}

		public GridEXGroupHeaderTotal this[int index]
		{
			get { return (GridEXGroupHeaderTotal)List[index]; }
		}

		public int Add(GridEXGroupHeaderTotal item)
		{
			int index = BaseAdd(item);
			if (this.isTrackingViewState)
			{
				((IStateManager)item).TrackViewState();
			}
			return index;
		}

		/// <summary>
		/// Marks the items' state to be saved in full (GridEXTable.ResetViewState).
		/// </summary>
		internal void TrackItemsViewState()
		{
			foreach (IStateManager item in List)
			{
				if (!item.IsTrackingViewState)
				{
					item.TrackViewState();
				}
			}
		}

		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < List.Count; i++)
			{
				writer.AddValue("GroupHeaderTotal" + i, List[i]);
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			Clear();
			for (int i = 0; ; i++)
			{
				PropertyValue value = reader["GroupHeaderTotal" + i];
				if (value == null)
				{
					break;
				}
				GridEXGroupHeaderTotal item = new GridEXGroupHeaderTotal();
				BaseAdd(item);
				value.DeserializeObject(item);
			}
		}

		#endregion

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
			foreach (IStateManager item in List)
			{
				item.TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			if (List.Count == 0)
			{
				return null;
			}
			object[] states = new object[List.Count];
			for (int i = 0; i < List.Count; i++)
			{
				states[i] = ((IStateManager)List[i]).SaveViewState();
			}
			return states;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] states = savedState as object[];
			if (states == null)
			{
				return;
			}
			for (int i = 0; i < states.Length; i++)
			{
				if (i >= List.Count)
				{
					BaseAdd(new GridEXGroupHeaderTotal());
				}
				((IStateManager)List[i]).LoadViewState(states[i]);
			}
		}

		#endregion
	}
}
