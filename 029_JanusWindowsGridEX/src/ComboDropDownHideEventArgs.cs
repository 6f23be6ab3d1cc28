using System;
using System.ComponentModel;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Encapsulates the event data for the <see cref="M:Janus.Windows.GridEX.GridEX.DropDownHide">DropDown</see> event.
	/// </summary>
	public class ComboDropDownHideEventArgs : EventArgs
	{
		private readonly bool valueSelected;

		internal ComboDropDownHideEventArgs(bool valueSelected)
		{
			this.valueSelected = valueSelected;
		}

		/// <summary>
		/// Gets whether a value has been selected from the drop down list. 
		/// </summary>
		[Description("Gets a value indicating if a value is selected from the drop down list.")]
		public bool ValueSelected
		{
			get { return valueSelected; }
		}
	}

	/// <summary>
	/// Handles the DropDownHide event of a combo.
	/// </summary>
	public delegate void ComboDropDownHideEventHandler(object sender, ComboDropDownHideEventArgs e);

	/// <summary>
	/// Specifies whether a combo's text can be typed (Combo) or only chosen from its list (DropDownList).
	/// </summary>
	public enum ComboStyle
	{
		Combo,
		DropDownList
	}

	/// <summary>
	/// Specifies which parts of a combo are drawn with the system themes.
	/// </summary>
	public enum ComboThemedArea
	{
		None,
		Border,
		DropDownButton,
		All
	}
}
