// The HTML attributes rendered on a cell, kept in view state.
using System.Collections;
using System.Web.UI;

namespace Janus.Web.Common
{
	public class JanusAttributeCollection : IStateManager
	{
		private StateBag bag = new StateBag(true);

		public string this[string key]
		{
			get { return (string)bag[key]; }
			set { bag[key] = value; }
		}

		/// <summary>Sets an attribute that the element renders with its value.</summary>
		public void Add(string key, string value)
		{
			bag[key] = value;
		}

		public ICollection Keys
		{
			get { return bag.Keys; }
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return ((IStateManager)bag).IsTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			((IStateManager)bag).LoadViewState(state);
		}

		object IStateManager.SaveViewState()
		{
			return ((IStateManager)bag).SaveViewState();
		}

		void IStateManager.TrackViewState()
		{
			((IStateManager)bag).TrackViewState();
		}
	}
}
