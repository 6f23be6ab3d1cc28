using System;
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// The layouts of an ExplorerBar, or the child layouts of an ExplorerBarLayout.
	/// </summary>
	public class ExplorerBarLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		#region Fields

		private ExplorerBarLayout parentLayout;
		private ExplorerBar explorerBar;

		#endregion

		#region IJanusXmlLayoutsSupport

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
			int i = 0;
			PropertyValue propertyValue = info["Layout" + i];
			while (propertyValue != null)
			{
				ExplorerBarLayout layout = new ExplorerBarLayout();
				propertyValue.DeserializeObject(layout);
				this.Add(layout);
				i++;
				propertyValue = info["Layout" + i];
			}
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			int i = 0;
			foreach (ExplorerBarLayout layout in this)
			{
				info.AddValue("Layout" + i, layout);
				i++;
			}
		}

		#endregion

		#region Constructors

		internal ExplorerBarLayoutCollection(ExplorerBar explorerBar)
		{
			this.explorerBar = explorerBar;
		}

		internal ExplorerBarLayoutCollection(ExplorerBarLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		#endregion

		#region Methods

		internal ExplorerBarLayout ParentLayout
		{
			get { return this.parentLayout; }
		}

		/// <summary>
		/// The bar at the root of the layout tree this collection belongs to.
		/// </summary>
		internal ExplorerBar GetExplorerBar()
		{
			if (this.parentLayout != null)
			{
				return this.parentLayout.GetOwner();
			}
			return this.explorerBar;
		}

		/// <summary>
		/// The layout in this tree marked as current, or null.
		/// </summary>
		internal ExplorerBarLayout GetDefaultLayout()
		{
			foreach (ExplorerBarLayout layout in this)
			{
				ExplorerBarLayout currentLayout = layout.GetCurrentLayout();
				if (currentLayout != null)
				{
					return currentLayout;
				}
			}
			return null;
		}

		public int Add(ExplorerBarLayout layout)
		{
			return this.List.Add(layout);
		}

		public void Remove(ExplorerBarLayout layout)
		{
			this.List.Remove(layout);
		}

		public bool Contains(ExplorerBarLayout layout)
		{
			return this.List.Contains(layout);
		}

		/// <summary>
		/// Whether a layout with this key (compared without case) is in the collection.
		/// </summary>
		public bool Contains(string key)
		{
			return this[key] != null;
		}

		public int IndexOf(ExplorerBarLayout layout)
		{
			return this.List.IndexOf(layout);
		}

		protected override void OnInsert(int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException();
			}
			if (((ExplorerBarLayout)value).ParentCollection != null)
			{
				throw new InvalidOperationException();
			}
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((ExplorerBarLayout)value).ParentCollection = this;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			ExplorerBar bar = this.GetExplorerBar();
			if (bar != null && bar.CurrentLayout == value)
			{
				bar.CurrentLayout = null;
			}
			((ExplorerBarLayout)value).ParentCollection = null;
		}

		protected override void OnClear()
		{
			foreach (ExplorerBarLayout layout in this)
			{
				layout.ParentCollection = null;
			}
		}

		public ExplorerBarLayout this[int index]
		{
			get { return (ExplorerBarLayout)this.List[index]; }
		}

		public ExplorerBarLayout this[string key]
		{
			get
			{
				foreach (ExplorerBarLayout layout in this)
				{
					if (string.Compare(layout.Key, key, true) == 0)
					{
						return layout;
					}
				}
				return null;
			}
		}

		#endregion
	}
}
