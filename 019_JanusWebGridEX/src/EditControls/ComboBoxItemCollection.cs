// The items of a ComboBox: ComboBox.Items (markup items, items made by data binding, lookup by index or by value,
// view state) and ComboBoxItem (its owner combo).
using System.Collections;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls
{
	public class ComboBoxItemCollection : CollectionBase, IStateManager
	{
		internal ComboBox _OwnerCombo;
		private bool isTrackingViewState;

		internal ComboBoxItemCollection(ComboBox owner)
		{
			this._OwnerCombo = owner;
		}

		public ComboBoxItem this[int index]
		{
			get { return (ComboBoxItem)List[index]; }
		}

		/// <summary>
		/// The first item whose Value equals the given value, or null.
		/// </summary>
		public ComboBoxItem this[object value]
		{
			get
			{
				int index = IndexOf(value);
				return index == -1 ? null : this[index];
			}
		}

		public int Add(ComboBoxItem item)
		{
			int index = List.Add(item);
			item._SetOwner(this);
			if (this.isTrackingViewState)
			{
				((IStateManager)item).TrackViewState();
			}
			return index;
		}

		public void Remove(ComboBoxItem item)
		{
			List.Remove(item);
		}

		/// <summary>
		/// The position of the item, or of the first item whose Value equals the given value; -1 if none.
		/// </summary>
		public int IndexOf(object value)
		{
			ComboBoxItem item = value as ComboBoxItem;
			if (item != null)
			{
				return List.IndexOf(item);
			}
			for (int i = 0; i < List.Count; i++)
			{
				if (Janus.Web.GridEX.Internal.JNSBQ.a(this[i].Value, value, null, false) == 0)
				{
					return i;
				}
			}
			return -1;
		}

		public void CopyTo(ComboBoxItem[] array, int index)
		{
			InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Removes the items that data binding made, keeping the ones given in markup or code.
		/// </summary>
		internal void ClearBoundItems()
		{
			for (int i = List.Count - 1; i >= 0; i--)
			{
				if (this[i].force)
				{
					List.RemoveAt(i);
				}
			}
		}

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
					Add(new ComboBoxItem());
				}
				((IStateManager)List[i]).LoadViewState(states[i]);
			}
		}
	}
}
