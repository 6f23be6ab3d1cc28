using System;
using System.Collections;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// The <b>UICommandBarsLayoutCollection</b> is a collection of <see cref="UICommandBarsLayout">UICommandBarsLayout</see> objects.
	/// </summary>	
	public class UICommandBarsLayoutCollection : CollectionBase, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport
	{
		private UICommandBarsLayout parentLayout = null;
		internal UICommandManager manager = null;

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
			this.Clear();
			int index = 0;
			PropertyValue p = info["Layout" + index];
			while (p != null)
			{
				UICommandBarsLayout layout = new UICommandBarsLayout();
				p.DeserializeObject(layout);
				this.Add(layout);

				index++;
				p = info["Layout" + index];
			}

			foreach (UICommandBarsLayout layout in this)
			{
				if (layout.IsCurrentLayout)
					if (this.CommandManager != null)
						this.CommandManager.CurrentLayout = layout;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int index = 0;
			foreach (UICommandBarsLayout layout in this)
			{
				info.AddValue("Layout" + index, layout);
				index++;
			}
		}

		#endregion

		internal UICommandBarsLayoutCollection(UICommandManager manager)
		{
			this.manager = manager;
		}
		internal UICommandBarsLayoutCollection(UICommandBarsLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		internal UICommandBarsLayout ParentLayout
		{
			get { return this.parentLayout; }
		}

		/// <summary>
		/// Returns the <see cref="UICommandManager">UICommandManager</see> instance associated with this instance.
		/// </summary>
		public UICommandManager CommandManager
		{
			get { return this.manager; }
		}

		internal UICommandManager GetCommandManager()
		{
			if (this.parentLayout == null)
				return this.manager;
			return this.parentLayout.CommandManager;
		}

		/// <summary>
		/// Adds the specified <see cref="UICommandBarsLayout">UICommandBarsLayout</see> object to the collection.
		/// </summary>
		/// <param name="layout">The <see cref="UICommandBarsLayout">UICommandBarsLayout</see> object to add.</param>
		public void Add(UICommandBarsLayout layout)
		{
			this.List.Add(layout);
		}
		/// <summary>
		/// Adds a range of <see cref="UICommandBarsLayout">UICommandBarsLayout</see> objects to the collection.
		/// </summary>
		/// <param name="layouts">An array of <see cref="UICommandBarsLayout">UICommandBarsLayout</see> to add to the collection.</param>
		public void AddRange(UICommandBarsLayout[] layouts)
		{
			foreach (UICommandBarsLayout layout in layouts)
				this.Add(layout);
		}

		protected override void OnInsert(int index, object value)
		{
			if (value == null)
				throw new ArgumentNullException();
			if (value.GetType() != typeof(UICommandBarsLayout))
				throw new InvalidCastException();
			UICommandBarsLayout layout = (UICommandBarsLayout)value;
			if (layout.Layouts != null)
				throw new InvalidOperationException();
			if (this.parentLayout == null && !layout.StandAlone)
				throw new InvalidOperationException("The new layouts must be StandAlone or they are not allowed to \r\ndefine a collection of layouts. Only the StandAlone layouts are allowed to do this.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UICommandBarsLayout layout = (UICommandBarsLayout)value;
			layout.SetLayoutsRecursive(this);
			layout.OnLayoutsSetRecursive();
		}

		/// <summary>
		/// Removes the specified <see cref="UICommandBarsLayout">UICommandBarsLayout</see> object from the collection.
		/// </summary>
		/// <param name="layout">The <see cref="UICommandBarsLayout">UICommandBarsLayout</see> object to remove.</param>
		public void Remove(UICommandBarsLayout layout)
		{
			this.List.Remove(layout);
		}		
		protected override void OnRemoveComplete(int index, object value)
		{
			UICommandManager manager = this.GetCommandManager();
			if (manager != null && manager.CurrentLayout == (UICommandBarsLayout)value)
				manager.CurrentLayout = null;
			((UICommandBarsLayout)value).SetLayoutsRecursive(null);
		}

		protected override void OnClear()
		{
			foreach (UICommandBarsLayout layout in this)
				layout.SetLayoutsRecursive(null);
		}

		/// <summary>
		/// Returns the index of a <see cref="UICommandBarsLayout">UICommandBarsLayout</see>  object in the collection.
		/// </summary>
		/// <param name="layout">The <see cref="UICommandBarsLayout">UICommandBarsLayout</see>  for which the index is returned.</param>
		/// <returns>The index of the specified <see cref="UICommandBarsLayout">UICommandBarsLayout</see>.</returns>
		public int IndexOf(UICommandBarsLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		/// <summary>
		/// Gets the <see cref="UICommandBarsLayout">UICommandBarsLayout</see> at a specified index.
		/// </summary>
		public UICommandBarsLayout this[int index]
		{
			get { return (UICommandBarsLayout)this.List[index]; }
		}

		/// <summary>
		/// Gets the <see cref="UICommandBarsLayout">UICommandBarsLayout</see> in the collection, using its key.
		/// </summary>
		public UICommandBarsLayout this[string key]
		{
			get
			{
				CultureInfo invariantCulture = CultureInfo.InvariantCulture;
				foreach (UICommandBarsLayout layout in this)
				{
					if (string.Compare(layout.Key, key, true, invariantCulture) == 0)
						return layout;
				}
				throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Determines whether a specified <see cref="UICommandBarsLayout">UICommandBarsLayout</see> is in the collection.
		/// </summary>
		/// <param name="layout">UICommandBarsLayout to locate in collection.</param>
		/// <returns><b>true</b> if layout is found; otherwise <b>false</b>.</returns>
		public bool Contains(UICommandBarsLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// Determines whether a layout is in the collection using its layout key.
		/// </summary>
		/// <param name="layoutKey">String key of the layout to locate in the collection.</param>
		/// <returns><b>true</b> if the layout is found; otherwise <b>false</b>.</returns>
		public bool Contains(string layoutKey)
		{
			CultureInfo invariantCulture = CultureInfo.InvariantCulture;
			foreach (UICommandBarsLayout layout in this)
			{
				if (string.Compare(layout.Key, layoutKey, true, invariantCulture) == 0)
					return true;
			}
			return false;
		}

		internal UICommandBarsLayout GetCurrentLayout()
		{
			foreach (UICommandBarsLayout layout in this)
			{
				UICommandBarsLayout currentLayout = layout.GetCurrentLayout();
				if (currentLayout != null)
					return currentLayout;
			}
			return null;
		}
	}
}
