using System;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies the behavior of the TimeLine control when formatting the values displayed at the group header.
	/// </summary>
	/// <remarks>
	/// If the FormatInfo is specified, the TimeLine will try to access the ToString(string) method of the cell value. If the you do not want use the ToString(string) 
	/// method you can use this enumeration to control the behavior of the TimeLine control.
	/// </remarks>
	public enum FormatMode
	{
		/// <summary>
		/// Indicates that the TimeLine will use its default behavior for formating. This mode will be automatically changed
		/// to UseIFormattable if the Type of the group value implements IFormattable, or to UseStringFormat if the group value is a type of System.DateTime.
		/// </summary>
		UseDefault,
		/// <summary>
		/// Indicates that the TimeLine control will use the IFormattable.ToString() method when applying the <see cref="IGroup.FormatString"/> to group value.
		/// </summary>
		UseIFormattable,
		/// <summary>
		/// Indicates that the TimeLine control will use the String.Format() method when applying the <see cref="IGroup.FormatString"/> to group value.
		/// </summary>
		UseStringFormat
	}
}
