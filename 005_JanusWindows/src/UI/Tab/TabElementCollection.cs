// The elements of a UITab's strip: the tabs of its visible pages, in page order.
using System.Collections;

namespace Janus.Windows.UI.Tab
{
	internal class TabElementCollection : IEnumerable
	{
		private UITab _owner;
		private ArrayList _elements = new ArrayList();

		internal TabElementCollection(UITab owner)
		{
			_owner = owner;
		}

		internal int Count
		{
			get { return _elements.Count; }
		}

		internal TabElement this[int index]
		{
			get { return (TabElement)_elements[index]; }
		}

		internal void Add(TabElement element)
		{
			element.Index = _elements.Count;
			_elements.Add(element);
		}

		internal void Clear()
		{
			_elements.Clear();
		}

		/// <summary>
		/// The tab of the page, or null when the page shows no tab.
		/// </summary>
		internal TabElement GetElement(UITabPage page)
		{
			if (page == null)
				return null;
			foreach (TabElement element in _elements)
			{
				if (element.TabPage == page)
					return element;
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return _elements.GetEnumerator();
		}
	}
}
