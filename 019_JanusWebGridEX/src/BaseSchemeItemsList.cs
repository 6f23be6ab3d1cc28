using System;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// The base of the scheme item lists: for each item a default value and the value the page sets, which
	/// replaces the default. The set values are kept in the view state and can be copied to a stored list.
	/// </summary>
	public abstract class BaseSchemeItemsList : IStateManager, IDesignerSchemeItemsList
	{
		/// <summary>
		/// Separates the parts of a value that holds a list (month names, interval names).
		/// </summary>
		protected const string LineSeparator = "\n";

		/// <summary>
		/// The values set for the items; null where the default is used.
		/// </summary>
		protected string[] itemListStrings;

		/// <summary>
		/// The default value of each item.
		/// </summary>
		protected string[] defaultStrings;

		private bool isTrackingViewState;

		protected BaseSchemeItemsList(int count)
		{
			itemListStrings = new string[count];
			defaultStrings = new string[count];
			LoadDefaults();
		}

		/// <summary>
		/// Fills the default values; every item defaults to an empty string.
		/// </summary>
		protected virtual void LoadDefaults()
		{
			for (int i = 0; i < defaultStrings.Length; i++)
				defaultStrings[i] = string.Empty;
		}

		/// <summary>
		/// Gets whether a value was set for any item.
		/// </summary>
		public bool IsDirty()
		{
			foreach (string s in itemListStrings)
			{
				if (s != null)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Adds each item whose value was set to the stored list.
		/// </summary>
		public void CopySchemeItemsTo(StoredSchemeItemsList list)
		{
			for (int i = 0; i < itemListStrings.Length; i++)
			{
				if (itemListStrings[i] != null)
					list.Add(i, itemListStrings[i]);
			}
		}

		string IDesignerSchemeItemsList.GetDefaultValue(int itemID)
		{
			return defaultStrings[itemID];
		}

		string IDesignerSchemeItemsList.GetCustomizedValue(int itemID)
		{
			return itemListStrings[itemID];
		}

		void IDesignerSchemeItemsList.SetCustomizedValue(int itemID, string value)
		{
			itemListStrings[itemID] = value;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
		}

		object IStateManager.SaveViewState()
		{
			return IsDirty() ? (string[])itemListStrings.Clone() : null;
		}

		void IStateManager.LoadViewState(object state)
		{
			string[] values = state as string[];
			if (values != null)
				Array.Copy(values, itemListStrings, Math.Min(values.Length, itemListStrings.Length));
		}
	}
}
