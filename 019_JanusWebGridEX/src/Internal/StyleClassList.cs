// The style classes registered while a grid renders (by its cells, for conditional and custom cell styles, and by
// each table, for its rows): each class is kept once, and a style equal to a registered one of the same kind reuses
// that class.
using System.Collections;
using System.Text;

namespace Janus.Web.GridEX.Internal
{
	internal class StyleClassList
	{
		private readonly ArrayList styleClasses = new ArrayList();

		internal void AddStyleClass(InternalStyleBase styleClass)
		{
			if (!this.styleClasses.Contains(styleClass))
			{
				this.styleClasses.Add(styleClass);
			}
		}

		internal InternalStyleBase FindStyleClass(InternalStyleBase styleClass)
		{
			return this.styleClasses.Contains(styleClass) ? styleClass : null;
		}

		/// <summary>
		/// The registered class of the given kind and parent class whose style equals the given one, or null.
		/// </summary>
		internal InternalStyleBase GetStyleClass(StyleType styleType, GridEXFormatStyle formatStyle, InternalStyleBase parent)
		{
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				if (styleClass.StyleType == styleType && styleClass.Parent == parent && styleClass.StyleSheet != null && styleClass.StyleSheet.IsEqualTo(formatStyle))
				{
					return styleClass;
				}
			}
			return null;
		}

		/// <summary>
		/// The registered class of the given kind whose style equals the given one, whatever its parent, or null.
		/// </summary>
		internal InternalStyleBase GetStyleClass(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				if (styleClass.StyleType == styleType && styleClass.StyleSheet != null && styleClass.StyleSheet.IsEqualTo(formatStyle))
				{
					return styleClass;
				}
			}
			return null;
		}

		internal InternalStyleBase CheckContiditionalCellClass(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			return this.GetStyleClass(styleType, formatStyle);
		}

		/// <summary>
		/// The number of classes registered so far, which numbers the next generated class name.
		/// </summary>
		internal int GetStyleTableCounter()
		{
			return this.styleClasses.Count;
		}

		/// <summary>
		/// Appends the CSS rules of every registered class.
		/// </summary>
		internal void RegisterStyleSheetDefinition(StringBuilder styleDefinition)
		{
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				styleClass.RegisterStyleSheetDefinition(styleDefinition);
			}
		}

		/// <summary>
		/// Every registered class of the given kind whose style equals the given one.
		/// </summary>
		internal InternalStyleBase[] GetStyleClasses(StyleType styleType, GridEXFormatStyle formatStyle)
		{
			ArrayList found = new ArrayList();
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				if (styleClass.StyleType == styleType && styleClass.StyleSheet != null && styleClass.StyleSheet.IsEqualTo(formatStyle))
				{
					found.Add(styleClass);
				}
			}
			return (InternalStyleBase[])found.ToArray(typeof(InternalStyleBase));
		}

		/// <summary>
		/// The registered classes whose parent class is the given one.
		/// </summary>
		internal InternalStyleBase[] GetChildren(InternalStyleBase parent)
		{
			ArrayList found = new ArrayList();
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				if (styleClass.Parent == parent)
				{
					found.Add(styleClass);
				}
			}
			return (InternalStyleBase[])found.ToArray(typeof(InternalStyleBase));
		}

		/// <summary>
		/// The first registered class of the given kind, or null.
		/// </summary>
		internal InternalStyleBase GetFirst(StyleType styleType)
		{
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				if (styleClass.StyleType == styleType)
				{
					return styleClass;
				}
			}
			return null;
		}

		/// <summary>
		/// The registered class of the given kind, owned by a row of the given kind, whose style equals the given one,
		/// or null.
		/// </summary>
		internal InternalStyleBase GetStyleClass(StyleType styleType, GridEXFormatStyle formatStyle, RowType rowType)
		{
			foreach (InternalStyleBase styleClass in this.styleClasses)
			{
				GridEXRow row = styleClass.Owner as GridEXRow;
				if (styleClass.StyleType == styleType && row != null && row.RowType == rowType && styleClass.StyleSheet != null && styleClass.StyleSheet.IsEqualTo(formatStyle))
				{
					return styleClass;
				}
			}
			return null;
		}

		private readonly Hashtable holders = new Hashtable();

		/// <summary>
		/// A row takes a registered class as its own; the class stays registered while a row holds it.
		/// </summary>
		internal void Take(InternalStyleBase styleClass)
		{
			object count = this.holders[styleClass];
			this.holders[styleClass] = count == null ? 1 : (int)count + 1;
		}

		/// <summary>
		/// A row gives up a class it held. A class that no row holds any more is forgotten, so its rule is not
		/// written; classes no row took (the table's default classes) stay.
		/// </summary>
		internal void Release(InternalStyleBase styleClass)
		{
			object count = this.holders[styleClass];
			if (count == null)
			{
				return;
			}
			if ((int)count > 1)
			{
				this.holders[styleClass] = (int)count - 1;
				return;
			}
			this.holders.Remove(styleClass);
			this.styleClasses.Remove(styleClass);
		}

		internal int IndexOf(InternalStyleBase styleClass)
		{
			return this.styleClasses.IndexOf(styleClass);
		}

		/// <summary>
		/// Forgets every registered class.
		/// </summary>
		internal void Clear()
		{
			this.styleClasses.Clear();
			this.holders.Clear();
		}
	}
}
