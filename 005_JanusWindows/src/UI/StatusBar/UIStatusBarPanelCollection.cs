using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace Janus.Windows.UI.StatusBar
{
	/// <summary>
	/// A collection of UIStatusBarPanel.
	/// </summary>
	public class UIStatusBarPanelCollection : CollectionBase
	{
		internal UIStatusBar bar = null;

		internal UIStatusBarPanelCollection(UIStatusBar statusBar)
		{
			bar = statusBar;
		}

		/// <summary>
		/// Determines whether a specified UIStatusBarPanel instance is in this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="panel">The UIStatusBarPanel instance to check for.</param>
		/// <returns><b>true</b> if panel is in the collection; otherwise, <b>false</b>.</returns>
		public bool Contains(UIStatusBarPanel panel)
		{
			return List.Contains(panel);
		}

		/// <summary>
		/// Determines whether a specified UIStatusBarPanel instance is in this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="key">The Key of the UIStatusBarPanel instance to check for.</param>
		/// <returns><b>true</b> if panel is in the collection; otherwise, <b>false</b>.</returns>
		public bool Contains(string key)
		{
			// Key lookups ignore case and use the invariant culture so matches do not depend on
			// the user's locale.
			CultureInfo culture = CultureInfo.InvariantCulture;
			foreach (UIStatusBarPanel panel in this)
			{
				// The first panel whose key matches wins; duplicate keys are not rejected, so
				// later duplicates are unreachable by key.
				if (string.Compare(panel.Key, key, true, culture) == 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Retrieves the index of a UIStatusBarPanel within this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="panel">The UIStatusBarPanel to retrieve the index of.</param>
		/// <returns>The zero-based index, or <b>-1</b> if the panel is not in the collection.</returns>
		public int IndexOf(UIStatusBarPanel panel)
		{
			return List.IndexOf(panel);
		}

		/// <summary>
		/// Gets the UIStatusBarPanel at the specified index in this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="index">The index of the panel to retrieve.</param>
		/// <returns>A reference to the specified UIStatusBarPanel.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException"> <paramref name="index"/> is less than zero. (-or-) <paramref name="index"/> is greater than or equal to <see cref="UIStatusBarPanelCollection.Count"/> parameter.</exception>
		public UIStatusBarPanel this[int index]
		{
			get { return ((UIStatusBarPanel)List[index]); }
		}

		/// <summary>
		/// Copies the elements of an array to the end of this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="panels">An array of type UIStatusBarPanel containing the panels to add to this collection.</param>
		/// <remarks>
		/// <para>This method adds the elments of panels to the end of this UIStatusBarPanelCollection.</para>
		/// </remarks>
		public void AddRange(UIStatusBarPanel[] panels)
		{
			foreach (UIStatusBarPanel panel in panels)
			{
				Add(panel);
			}
		}

		/// <summary>
		/// Inserts a UIStatusBarPanel into this UIStatusBarPanelCollection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the item should be inserted.</param>
		/// <param name="panel">The UIStatusBarPanel to insert.</param>
		public void Insert(int index, UIStatusBarPanel panel)
		{
			List.Insert(index, panel);
		}

		/// <summary>
		/// Adds a UIStatusBarPanel to this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="panel">The UIStatusBarPanel to add.</param>
		public void Add(UIStatusBarPanel panel)
		{
			List.Add(panel);
		}

		/// <summary>
		/// Removes a UIStatusBarPanel from this UIStatusBarPanelCollection.
		/// </summary>
		/// <param name="panel">The UIStatusBarPanel to remove from the collection.</param>
		public void Remove(UIStatusBarPanel panel)
		{
			List.Remove(panel);
		}

		/// <summary>
		/// Removes a UIStatusBarPanel from this UIStatusBarPanelCollection at the specified index.
		/// </summary>
		/// <param name="index">The index of the UIStatusBarPanel to remove from the collection.</param>
		public void RemoveAt(int index)
		{
			// Goes through Remove so the removal hooks detach the control and clear the panel's
			// back reference.
			Remove(this[index]);
		}

		/// <summary>
		/// Gets a customized UIStatusBarPanel using the specified panel key.
		/// </summary>
		/// <param name="key">The panel key to identify the panel.</param>
		/// <returns>An UIStatusBarPanel instance associated with the specified key.</returns>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="key"/> does not exist in the collection.</exception>
		public UIStatusBarPanel this[string key]
		{
			get
			{
				CultureInfo culture = CultureInfo.InvariantCulture;
				foreach (UIStatusBarPanel panel in List)
				{
					if (string.Compare(panel.Key, key, true, culture) == 0)
					{
						return panel;
					}
				}
				// An unknown key throws rather than returning null.
				throw new ArgumentOutOfRangeException("key", "The specified key '" + key + "' does not exist in the collection");
			}
		}

		/// <summary>
		/// Performs additional custom processes after inserting a new element into the UIStatusBarPanelCollection instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete(int index, object value)
		{
			UIStatusBarPanel item = (UIStatusBarPanel)value;
			// The back reference lets the panel trigger layout and repaint on its owning bar.
			item.panels = this;
			InvalidateBounds();
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the UIStatusBarPanelCollection instance.
		/// </summary>
        protected override void OnClear()
        {
            // OnClear runs before the list is emptied, and the base clear skips per-item removal
            // hooks, so panels are detached here.
            foreach (UIStatusBarPanel panel in InnerList)
            {
                if (panel.Control != null)
                {
                    bar.UpdateControl(panel);
                }
                panel.panels = null;
            }
            InvalidateBounds();
        }

		/// <summary>
		/// Performs additional custom processes after removing an element from the UIStatusBarPanelCollection instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
        protected override void OnRemoveComplete(int index, object value)
        {
            UIStatusBarPanel panel = (UIStatusBarPanel)value;

            // A hosted control is removed from the bar along with its panel.
            if (panel.Control != null)
            {
                bar.UpdateControl(panel);
            }

            // Cleared so later property changes on a detached panel no longer reach the bar.
            panel.panels = null;
            InvalidateBounds();
        }

		/// <summary>
		/// Removes all the elements from the UIStatusBarPanelCollection instance.
		/// </summary>
		public void Clear()
		{
			// Each pass removes index 0 and the index stays at 0, so the loop ends when the list
			// is empty and every panel goes through the removal hooks.
			for (int i = 0; i < List.Count; i++, i--)
			{
				UIStatusBarPanel panel = ((UIStatusBarPanel)List[i]);
				Remove(panel);
			}
		}

		internal void InvalidateBounds()
		{
			if (bar != null)
			{
				bar.InvalidatePanel();
			}
		}
	}
}
