using System;
using System.Web.UI;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// The base of the lists that give the CSS class or text of a control's scheme items: each item has a default
	/// and may be customized; only customized items are stored.
	/// </summary>
	public abstract class BaseSchemeItemsList : IDesignerSchemeItemsList, IStateManager
	{
		/// <summary>
		/// Separates the lines of an item that holds several (the month names of a calendar, for example).
		/// </summary>
		protected static readonly string LineSeparator = Environment.NewLine;

		/// <summary>
		/// The customized value of each item, or null where the default applies.
		/// </summary>
		protected string[] itemListStrings;

		/// <summary>
		/// The default value of each item.
		/// </summary>
		protected string[] defaultStrings;

		private bool isTrackingViewState;

		protected BaseSchemeItemsList(int itemCount)
		{
			this.itemListStrings = new string[itemCount];
			this.defaultStrings = new string[itemCount];
			this.LoadDefaults();
		}

		/// <summary>
		/// Fills the default values; the base gives every item an empty default.
		/// </summary>
		protected virtual void LoadDefaults()
		{
			for (int i = 0; i < this.defaultStrings.Length; i++)
			{
				this.defaultStrings[i] = string.Empty;
			}
		}

		/// <summary>
		/// Whether any item is customized.
		/// </summary>
		public bool IsDirty()
		{
			foreach (string s in this.itemListStrings)
			{
				if (s != null)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds each customized item, with its value, to the given stored list.
		/// </summary>
		public void CopySchemeItemsTo(StoredSchemeItemsList list)
		{
			for (int i = 0; i < this.itemListStrings.Length; i++)
			{
				if (this.itemListStrings[i] != null)
				{
					list.Add(i, this.itemListStrings[i]);
				}
			}
		}

		string IDesignerSchemeItemsList.GetDefaultValue(int itemID)
		{
			return this.defaultStrings[itemID];
		}

		string IDesignerSchemeItemsList.GetCustomizedValue(int itemID)
		{
			return this.itemListStrings[itemID];
		}

		void IDesignerSchemeItemsList.SetCustomizedValue(int itemID, string value)
		{
			this.itemListStrings[itemID] = value;
		}

		bool IStateManager.IsTrackingViewState
		{
			get { return this.isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state)
		{
			string[] saved = state as string[];
			if (saved != null)
			{
				Array.Copy(saved, this.itemListStrings, Math.Min(saved.Length, this.itemListStrings.Length));
			}
		}

		object IStateManager.SaveViewState()
		{
			return this.IsDirty() ? (string[])this.itemListStrings.Clone() : null;
		}

		void IStateManager.TrackViewState()
		{
			this.isTrackingViewState = true;
		}
	}
}
