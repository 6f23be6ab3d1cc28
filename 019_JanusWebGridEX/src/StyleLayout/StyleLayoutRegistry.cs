using System;
using System.Collections;

namespace Janus.Web.GridEX.StyleLayout
{
	/// <summary>
	/// Keeps the style layouts a table registers while it prepares its styles, in a table keyed by layout type:
	/// each type holds its layouts in the order they were added.
	/// </summary>
	internal static class StyleLayoutRegistry
	{
		/// <summary>
		/// The layouts registered under the given type, or null when there are none.
		/// </summary>
		internal static IStyleLayout[] GetLayouts(Hashtable layouts, Type layoutType)
		{
			ArrayList list = layouts[layoutType] as ArrayList;
			if (list == null || list.Count == 0)
			{
				return null;
			}
			return (IStyleLayout[])list.ToArray(typeof(IStyleLayout));
		}

		/// <summary>
		/// Adds a layout under the given type.
		/// </summary>
		internal static void AddLayout(Hashtable layouts, Type layoutType, IStyleLayout layout)
		{
			ArrayList list = layouts[layoutType] as ArrayList;
			if (list == null)
			{
				list = new ArrayList();
				layouts[layoutType] = list;
			}
			list.Add(layout);
		}
	}
}
