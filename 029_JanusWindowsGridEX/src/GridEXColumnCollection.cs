// The columns of a grid table: its Janus.Data fields, by index, key or position.
using System.Collections.Generic;
using Janus.Data;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public class GridEXColumnCollection : JanusFieldCollectionBase, IJanusXmlLayoutsSupport
	{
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
			get { return "Column"; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			for (int i = 0; i < this.Count; i++)
				info.AddValue("Column" + i, this[i]);
		}

		// A column of the layout takes the table's column of the same key, or joins the table; the positions the
		// layout gives are set once all are read.
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
			Dictionary<GridEXColumn, int> positions = new Dictionary<GridEXColumn, int>();
			for (int i = 0; info["Column" + i] != null; i++)
			{
				PropertyValue pv = info["Column" + i];
				JanusLayoutReader columnReader = pv.GetLayoutReader();
				string key = (string)JanusLayoutReader.GetPropertyValue(columnReader, "Key", typeof(string), "");
				GridEXColumn column = key.Length > 0 && this.Contains(key) ? this[key] : null;
				if (column == null)
				{
					column = new GridEXColumn();
					pv.DeserializeObject(column);
					this.Add(column);
				}
				else
				{
					pv.DeserializeObject(column);
				}
				positions[column] = column.LayoutPosition(columnReader);
			}
			foreach (KeyValuePair<GridEXColumn, int> position in positions)
			{
				if (position.Value >= 0 && position.Value < this.Count)
					position.Key.Position = position.Value;
			}
		}

		internal GridEXColumnCollection(GridEXTable table) : base(table)
		{
		}

		public GridEXTable Table
		{
			get { return (GridEXTable)this.BaseTable; }
		}

		public GridEXColumn this[int index]
		{
			get { return (GridEXColumn)this.BaseGet(index); }
		}

		public GridEXColumn this[string key]
		{
			get { return (GridEXColumn)this.BaseGet(key); }
		}

		public GridEXColumn Add(GridEXColumn column)
		{
			this.BaseAdd(column);
			return column;
		}

		public GridEXColumn Add(string key)
		{
			GridEXColumn column = new GridEXColumn(key);
			column.Key = key;
			column.Caption = key;
			return this.Add(column);
		}

		public void Insert(int index, GridEXColumn column)
		{
			this.BaseInsert(index, column);
		}

		public void Remove(GridEXColumn column)
		{
			this.BaseRemove(column);
		}

		public void RemoveAt(int index)
		{
			this.BaseRemoveAt(index);
		}

		public bool Contains(string key)
		{
			return this.BaseContains(key);
		}

		public bool Contains(GridEXColumn column)
		{
			return this.BaseContains(column);
		}

		public int IndexOf(GridEXColumn column)
		{
			return this.BaseIndexOf(column);
		}

		public int IndexOf(string key)
		{
			return this.BaseIndexOf(key);
		}

		// The first visible column in position order; null when no column shows.
		internal GridEXColumn GetFirstVisibleColumn()
		{
			GridEXColumn first = null;
			foreach (GridEXColumn column in this)
			{
				if (column.Visible && (first == null || column.Position < first.Position))
					first = column;
			}
			return first;
		}

		// The column whose cell captions the cards, after the grid's CardCaptionPrefix, and gives the caption its image:
		// the first visible column in position order that is no row selector; null when none shows.
		internal GridEXColumn CardCaptionColumn
		{
			get
			{
				GridEXColumn first = null;
				foreach (GridEXColumn column in this)
				{
					if (column.Visible && !column.ActAsSelector && (first == null || column.Position < first.Position))
						first = column;
				}
				return first;
			}
		}

		// The visible column shown at the given position (columns ordered by Position).
		public GridEXColumn GetColumnInPosition(int position)
		{
			foreach (GridEXColumn column in this)
			{
				if (column.Visible && column.Position == position)
				{
					return column;
				}
			}
			return null;
		}
	}
}
