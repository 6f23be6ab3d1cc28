// The layouts of a UIPanelManager, or the child layouts of a UIPanelLayout.
using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock
{
	public class UIPanelLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private UIPanelManager _manager;
		private UIPanelLayout _parentLayout;

		internal UIPanelLayoutCollection(UIPanelManager manager)
		{
			_manager = manager;
		}

		internal UIPanelLayoutCollection(UIPanelLayout parentLayout)
		{
			_parentLayout = parentLayout;
		}

		/// <summary>
		/// The layout whose children these are, or null for the manager's own layouts.
		/// </summary>
		public UIPanelLayout ParentLayout
		{
			get { return _parentLayout; }
		}

		internal UIPanelManager GetOwner()
		{
			if (_parentLayout == null)
				return _manager;
			return _parentLayout.PanelManager;
		}

		public UIPanelLayout this[int index]
		{
			get { return (UIPanelLayout)List[index]; }
		}

		/// <summary>
		/// The layout with the key (whatever the case), or null.
		/// </summary>
		public UIPanelLayout this[string key]
		{
			get
			{
				foreach (UIPanelLayout layout in List)
				{
					if (string.Compare(layout.Key, key, true) == 0)
						return layout;
				}
				return null;
			}
		}

		public void Add(UIPanelLayout layout)
		{
			List.Add(layout);
		}

		public void Remove(UIPanelLayout layout)
		{
			List.Remove(layout);
		}

		public int IndexOf(UIPanelLayout layout)
		{
			return List.IndexOf(layout);
		}

		public bool Contains(UIPanelLayout layout)
		{
			return List.Contains(layout);
		}

		public bool Contains(string key)
		{
			return this[key] != null;
		}

		protected override void OnInsert(int index, object value)
		{
			UIPanelLayout layout = value as UIPanelLayout;
			if (layout == null)
				throw new ArgumentNullException("value");
			if (layout.LayoutCollection != null)
				throw new InvalidOperationException("The layout already belongs to a collection.");
			if (layout.Key.Length > 0 && Contains(layout.Key))
				throw new InvalidOperationException("The key is already used by another layout in the collection.");
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((UIPanelLayout)value).SetLayoutCollection(this);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			UIPanelManager manager = GetOwner();
			if (manager != null && manager.CurrentLayout == value)
				manager.CurrentLayout = null;
			((UIPanelLayout)value).SetLayoutCollection(null);
		}

		protected override void OnClear()
		{
			foreach (UIPanelLayout layout in List)
				layout.SetLayoutCollection(null);
		}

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

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < Count; i++)
				writer.AddValue("Layout" + i, this[i]);
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			Clear();
			for (int i = 0; ; i++)
			{
				PropertyValue pv = reader["Layout" + i];
				if (pv == null)
					break;
				UIPanelLayout layout = new UIPanelLayout();
				pv.DeserializeObject(layout);
				Add(layout);
			}
		}
	}
}
