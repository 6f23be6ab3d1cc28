// The drop-downs of a grid: GridEX.DropDowns, the markup parser (GridEX.ChildControlsAndLayouts.cs), column layouts that store a drop-down
// by its index, and the grid layout ("DropDowns").
using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.GridEX
{
	public class GridEXDropDownCollection : CollectionBase, IJanusXmlLayoutsSupport
	{
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
		private GridEX gridEX;

		/// <summary>
		/// Set while the grid loads a layout: the drop-downs it held are replaced by the layout's.
		/// </summary>
		internal bool clearCollection;

		internal GridEXDropDownCollection(GridEX gridEX)
		{
			this.gridEX = gridEX;
		}

		public GridEX GridEX
		{
			get { return this.gridEX; }
		}

		public GridEXDropDown this[int index]
		{
			get { return (GridEXDropDown)List[index]; }
		}

		public GridEXDropDown this[string id]
		{
			get
			{
				foreach (GridEXDropDown dropDown in List)
				{
					if (dropDown.ID == id)
					{
						return dropDown;
					}
				}
				return null;
			}
		}

		public int Add(GridEXDropDown dropDown)
		{
			return List.Add(dropDown);
		}

		internal int Add(GridEXDropDown dropDown, bool replaceSameID)
		{
			if (replaceSameID && dropDown.ID != null && this[dropDown.ID] != null)
			{
				List.Remove(this[dropDown.ID]);
			}
			return List.Add(dropDown);
		}

		public int IndexOf(GridEXDropDown dropDown)
		{
			return List.IndexOf(dropDown);
		}

		public void Remove(GridEXDropDown dropDown)
		{
			List.Remove(dropDown);
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return true; }
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			for (int i = 0; i < List.Count; i++)
			{
				writer.AddValue("DropDown" + i, List[i]);
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			if (this.clearCollection)
			{
				Clear();
				this.clearCollection = false;
			}
			for (int i = 0; ; i++)
			{
				PropertyValue item = reader["DropDown" + i];
				if (item == null)
				{
					break;
				}
				GridEXDropDown dropDown = i < List.Count ? this[i] : new GridEXDropDown();
				if (i >= List.Count)
				{
					List.Add(dropDown);
				}
				item.DeserializeObject(dropDown);
			}
		}
	}
}
