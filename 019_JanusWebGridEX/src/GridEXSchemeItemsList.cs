using System;
using System.ComponentModel;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// The CSS classes that replace the grid's own for its scheme items.
	/// </summary>
	public class GridEXSchemeItemsList : BaseSchemeItemsList
	{
		public GridEXSchemeItemsList() : base(Enum.GetValues(typeof(GridEXSchemeItem)).Length)
		{
		}

		/// <summary>
		/// Gets or sets the CSS class of the specified item; null restores its default.
		/// </summary>
		public string this[GridEXSchemeItem itemID]
		{
			get
			{
				if (!Enum.IsDefined(typeof(GridEXSchemeItem), itemID))
				{
					throw new InvalidEnumArgumentException();
				}
				string s = this.itemListStrings[(int)itemID];
				if (s == null)
				{
					return this.defaultStrings[(int)itemID];
				}
				return s;
			}
			set
			{
				if (!Enum.IsDefined(typeof(GridEXSchemeItem), itemID))
				{
					throw new InvalidEnumArgumentException();
				}
				this.itemListStrings[(int)itemID] = value;
			}
		}
	}

	/// <summary>
	/// The customized scheme items of a grid as they are written to its markup.
	/// </summary>
	public class GridEXStoredSchemeItemsList : StoredSchemeItemsList
	{
	}
}
