/*
 * The panel layouts owned by a panel manager or by a parent layout, as
 * UICommandBarsLayoutCollection: it attaches each added
 * layout, finds a layout by its full key path or the one marked current, and goes through view
 * state and the XML layout.
 */
using System;
using System.Collections;
using System.Web.UI;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock
{
	public class UIPanelLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport, IStateManager
	{
		private UIPanelManager mgr;
		private UIPanelLayout owner;
		private bool marked;

		internal UIPanelLayoutCollection(UIPanelManager manager)
		{
			mgr = manager;
		}

		internal UIPanelLayoutCollection(UIPanelLayout parentLayout)
		{
			owner = parentLayout;
		}

		public UIPanelLayout this[string key]
		{
			get
			{
				for (int i = 0; i < this.Count; i++)
				{
					UIPanelLayout layout = (UIPanelLayout)this.InnerList[i];
					if (String.Compare(layout.Key, key, true) == 0)
						return layout;
				}
				return null;
			}
		}

		public UIPanelLayout this[int index]
		{
			get
			{
				return (UIPanelLayout)this.InnerList[index];
			}
		}

		internal UIPanelLayout ParentLayout
		{
			get
			{
				return owner;
			}
		}

		internal UIPanelManager GetLayoutsManager()
		{
			if (mgr != null)
				return mgr;
			return owner == null ? null : owner.GetManager();
		}

		/// <summary>
		/// The layout whose full key path (see UIPanelLayout.FullKeyPath) matches, ignoring case,
		/// searched through the child layouts too; null when none does.
		/// </summary>
		internal UIPanelLayout FindLayout(string fullKey)
		{
			foreach (UIPanelLayout layout in this)
			{
				UIPanelLayout found = layout.GetLayout(fullKey);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The first layout, depth first, whose stored current flag is set.
		/// </summary>
		internal UIPanelLayout FindCurrentLayout()
		{
			foreach (UIPanelLayout layout in this)
			{
				UIPanelLayout found = layout.FindCurrentLayout();
				if (found != null)
					return found;
			}
			return null;
		}

		public void Add(UIPanelLayout layout)
		{
			this.List.Add(layout);
		}

		public bool Contains(UIPanelLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// True when a layout with the key, ignoring case, is in this collection.
		/// </summary>
		public bool Contains(string key)
		{
			return this[key] != null;
		}

		public int IndexOf(UIPanelLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		public void Remove(UIPanelLayout layout)
		{
			this.List.Remove(layout);
		}

		protected override void OnInsert(int index, object value)
		{
			if (value == null)
				throw new ArgumentNullException();
			if (!(value is UIPanelLayout))
				throw new InvalidCastException();
			if (((UIPanelLayout)value).LayoutCollection != null)
				throw new InvalidOperationException();
			base.OnInsert(index, value);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			UIPanelLayout layout = (UIPanelLayout)value;
			layout.LayoutCollection = this;
			if (marked)
				((IStateManager)layout).TrackViewState();
			base.OnInsertComplete(index, value);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			UIPanelLayout layout = (UIPanelLayout)value;
			UIPanelManager manager = GetLayoutsManager();
			if (manager != null && manager.CurrentLayout == layout)
				manager.CurrentLayout = null;
			layout.LayoutCollection = null;
			base.OnRemoveComplete(index, value);
		}

		protected override void OnClear()
		{
			foreach (UIPanelLayout layout in this)
				layout.LayoutCollection = null;
			base.OnClear();
		}

		#region IJanusXmlLayoutsSupport Members
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			int i = 0;
			PropertyValue propValue;
			while ((propValue = reader["PanelLayout" + i]) != null)
			{
				UIPanelLayout layout = new UIPanelLayout();
				propValue.DeserializeObject(layout);
				this.Add(layout);
				i++;
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < this.Count; i++)
				writer.AddValue("PanelLayout" + i, this[i]);
		}
		#endregion

		#region IStateManager Members
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return marked;
			}
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] items = savedState as object[];
			if (items == null)
				return;
			this.Clear();
			for (int i = 0; i < items.Length; i++)
			{
				UIPanelLayout layout = new UIPanelLayout();
				this.Add(layout);
				((IStateManager)layout).LoadViewState(items[i]);
			}
		}

		/// <summary>
		/// Every layout's state by position, so LoadViewState can rebuild the list; null when no
		/// layout has state.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object[] items = new object[this.Count];
			bool any = false;
			for (int i = 0; i < this.Count; i++)
			{
				items[i] = ((IStateManager)this[i]).SaveViewState();
				any |= items[i] != null;
			}
			return any ? items : null;
		}

		void IStateManager.TrackViewState()
		{
			marked = true;
			foreach (UIPanelLayout layout in this)
				((IStateManager)layout).TrackViewState();
		}
		#endregion
	}
}
