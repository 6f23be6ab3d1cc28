// The layouts of a grid, or the child layouts of a layout; stored in a layout file as GridEXLayout0,
// GridEXLayout1 and so on.
using System.Collections;
using System.Globalization;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public class GridEXLayoutCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		private GridEX gridEX;
		private GridEXLayout parentLayout;

		internal GridEXLayoutCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		internal GridEXLayoutCollection(GridEXLayout parentLayout)
		{
			this.parentLayout = parentLayout;
		}

		public GridEX GridEX
		{
			get { return this.gridEX != null ? this.gridEX : (this.parentLayout == null ? null : this.parentLayout.GridEX); }
		}

		internal GridEXLayout ParentLayout
		{
			get { return this.parentLayout; }
		}

		public GridEXLayout this[int index]
		{
			get { return (GridEXLayout)this.InnerList[index]; }
		}

		public GridEXLayout this[string key]
		{
			get
			{
				foreach (GridEXLayout layout in this.InnerList)
				{
					if (string.Compare(layout.Key, key, true, CultureInfo.InvariantCulture) == 0)
						return layout;
				}
				return null;
			}
		}

		public void Add(GridEXLayout layout)
		{
			this.List.Add(layout);
		}

		public void AddRange(GridEXLayout[] layouts)
		{
			foreach (GridEXLayout layout in layouts)
			{
				this.Add(layout);
			}
		}

		public void Remove(GridEXLayout layout)
		{
			this.List.Remove(layout);
		}

		public int IndexOf(GridEXLayout layout)
		{
			return this.InnerList.IndexOf(layout);
		}

		public bool Contains(GridEXLayout layout)
		{
			return this.InnerList.Contains(layout);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((GridEXLayout)value).Collection = this;
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			GridEXLayout layout = (GridEXLayout)value;
			if (this.GridEX != null && this.GridEX.CurrentLayout == layout)
			{
				this.GridEX.CurrentLayout = null;
			}
			layout.Collection = null;
		}

		protected override void OnClear()
		{
			if (this.GridEX != null && this.GridEX.CurrentLayout != null && this.Contains(this.GridEX.CurrentLayout))
			{
				this.GridEX.CurrentLayout = null;
			}
			foreach (GridEXLayout layout in this.InnerList)
			{
				layout.Collection = null;
			}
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
			get { return typeof(GridEXLayout).Name; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			int index = 0;
			foreach (GridEXLayout layout in this.InnerList)
			{
				writer.AddValue(typeof(GridEXLayout).Name + index, layout);
				index++;
			}
		}

		// Reads the layouts back in order; GetStoredCurrentLayout() then gives the one stored as current.
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.Clear();
			int index = 0;
			PropertyValue pv = reader[typeof(GridEXLayout).Name + index];
			while (pv != null)
			{
				GridEXLayout layout = new GridEXLayout();
				pv.DeserializeObject(layout);
				this.Add(layout);
				index++;
				pv = reader[typeof(GridEXLayout).Name + index];
			}
		}

		// The layout that a layout file stored as the grid's current one; null when none was.
		internal GridEXLayout GetStoredCurrentLayout()
		{
			foreach (GridEXLayout layout in this.InnerList)
			{
				if (layout.ReadCurrentFlag())
					return layout;
			}
			return null;
		}
	}
}
