using System.Collections;
using System.Globalization;
using Janus.Windows.Common;

namespace Janus.Windows.UI.StatusBar
{
	/// <summary>
	/// A strongly type collection of <see cref="UIStatusBarPanel"/> objects.
	/// </summary>
	public class UIStatusBarPanelCollection : CollectionBase
    {
        internal UIStatusBar _statusBar;

        internal UIStatusBarPanelCollection(UIStatusBar statusBar)
        {
            this._statusBar = statusBar;
        }

        /// <summary>
        /// Checks if this collection contains a specified <see cref="UIStatusBarPanel"/> object.
        /// </summary>
        /// <param name="panel">A <see cref="UIStatusBarPanel"/> object.</param>
        /// <returns><b>true</b> if the search is successful; otherwise, <b>false</b>.</returns>
        public bool Contains(UIStatusBarPanel panel)
        {
            return this.List.Contains(panel);
        }

        /// <summary>
        /// Checks if this collection contains a <see cref="UIStatusBarPanel"/> object with a specified key.
        /// </summary>
        /// <param name="key">The key of a <see cref="UIStatusBarPanel"/> object.</param>
        /// <returns><b>true</b> if the search is successful; otherwise, <b>false</b>.</returns>
        public bool Contains(string key)
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            foreach (UIStatusBarPanel panel in this)
            {
                if (string.Compare(panel.Key, key, true, culture) == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Searches for a specified <see cref="UIStatusBarPanel"/> object in this collection.
        /// </summary>
        /// <param name="panel">A <see cref="UIStatusBarPanel"/> object.</param>
        public int IndexOf(UIStatusBarPanel panel)
        {
            return this.List.IndexOf(panel);
        }

        /// <summary>
        /// Gets a <see cref="UIStatusBarPanel"/> object by its zero based index.
        /// </summary>
        public UIStatusBarPanel this[int index]
        {
            get
            {
                return ((UIStatusBarPanel)(this.List[index]));
            }
        }

        /// <summary>
        /// Adds multiple <see cref="UIStatusBarPanel"/> objects to this collection.
        /// </summary>
        /// <param name="panels">An array of <see cref="UIStatusBarPanel"/> objects.</param>
        public void AddRange(UIStatusBarPanel[] panels)
        {
            foreach (UIStatusBarPanel panel in panels)
            {
                this.Add(panel);
            }
        }

        /// <summary>
        /// Inserts a <see cref="UIStatusBarPanel"/> object to the collection at a specified index.
        /// </summary>
        public void Insert(int index, UIStatusBarPanel panel)
        {
            this.List.Insert(index, panel);
        }

        /// <summary>
        /// Adds a <see cref="UIStatusBarPanel"/> object to this collection.
        /// </summary>
        public void Add(UIStatusBarPanel panel)
        {
            this.List.Add(panel);
        }

        /// <summary>
        /// Removes a speceified <see cref="UIStatusBarPanel"/> object from this collection.
        /// </summary>
        public void Remove(UIStatusBarPanel panel)
        {
            this.List.Remove(panel);
        }

        /// <summary>
        /// Removes the <see cref="UIStatusBarPanel"/> object at a specified zero based index.
        /// </summary>
        public void RemoveAt(int index)
        {
            this.Remove(this[index]);
        }

        /// <summary>
        /// Returns the <see cref="UIStatusBarPanel"/> object with the specified key.
        /// </summary>
        public UIStatusBarPanel this[string key]
        {
            get
            {
                CultureInfo culture = CultureInfo.InvariantCulture;
                foreach (UIStatusBarPanel panel in List)
                {
                    if (string.Compare(panel.Key, key, true, culture) == 0)
                        return panel;
                }

                throw new System.ArgumentOutOfRangeException("Key '" + key + "' can not be found in the collection.");
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            UIStatusBarPanel panel = (UIStatusBarPanel)value;
            panel.Collection = this;
            this.Changed();
        }

        protected override void OnClear()
        {
            foreach (UIStatusBarPanel panel in this.InnerList)
            {
                if (panel.Control != null)
                {
                    this._statusBar.RemovePanel(panel);
                }

                panel.Collection = null;
            }
        }

        protected override void OnClearComplete()
        {
            this.Changed();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            UIStatusBarPanel panel = (UIStatusBarPanel)value;

            if (panel.Control != null)
            {
                this._statusBar.RemovePanel(panel);
            }

            panel.Collection = null;

            this.Changed();
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public new void Clear()
        {
            while (List.Count > 0)
            {
                UIStatusBarPanel panel = (UIStatusBarPanel)List[0];
                this.Remove(panel);
            } 
        }

        internal void Changed()
        {
            if (this._statusBar != null)
            {
                this._statusBar.DrawStatusBar();
            }
        }
    }
}
