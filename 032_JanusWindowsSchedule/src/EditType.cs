namespace Janus.Windows.Schedule
{
	/// <summary>
	/// What happened to an item of a collection (appointments, fields).
	/// </summary>
	internal enum EditType
	{
		Add,
		Remove,
		Change,
		Clear,
		None
	}
}
