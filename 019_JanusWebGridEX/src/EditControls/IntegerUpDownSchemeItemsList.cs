using System;
using System.ComponentModel;

namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// Represents a list used to get or set the CSS classes of the <see cref="IntegerUpDown"/> control's scheme items.
	/// </summary>
	public class IntegerUpDownSchemeItemsList : BaseSchemeItemsList
	{
		public IntegerUpDownSchemeItemsList() : base(typeof(IntegerUpDownSchemeItem).GetEnumValues().Length) {}

		/// <summary>
		/// Gets or sets the CSS class of the specified item; a <c>null</c> value restores its default.
		/// </summary>
		public string this[IntegerUpDownSchemeItem itemID]
		{
			get
			{
				if (! Enum.IsDefined(typeof(IntegerUpDownSchemeItem), itemID))
					throw new InvalidEnumArgumentException();
				string s = itemListStrings[(int)itemID];
				return s == null ? defaultStrings[(int)itemID] : s;
			}
			set
			{
				if (! Enum.IsDefined(typeof(IntegerUpDownSchemeItem), itemID))
					throw new InvalidEnumArgumentException();
				itemListStrings[(int)itemID] = value;
			}
		}
	}
}
