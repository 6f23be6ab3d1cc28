namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Indicates the data source of a comparison target field.
	/// </summary>
	public enum FieldCompareTarget
	{
		/// <summary>
		/// The value of the field is used.
		/// </summary>
		Value,
		/// <summary>
		/// The text of the field is used.
		/// </summary>
		Text
	}
}
