namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Defines the way (TimeLine) Groups are expanded.
	/// </summary>
	/// <remarks>
	/// This behavior is controlled by the (TimeLine) <see cref="Group"/> object. However, if you want to affect
	/// the (TimeLine's) <b>Group</b> all at once, use the <b>RootGroups.Mode</b> property.
	/// </remarks>
	public enum GroupMode
	{
		/// <summary>
		/// Use it to specify that groups should be displayed using default value.
		/// </summary>
		Default,
		/// <summary>
		/// Use it to specify that the groups should expanded alwasy.
		/// </summary>
		Expanded,
		/// <summary>
		/// Use it to specify that the groups should be displayed collapsed.
		/// </summary>
		Collapsed
	}
}
