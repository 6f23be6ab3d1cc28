namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Specifies how a TimeLineItem is bound to a field of a data source.
	/// </summary>
	public enum DataMemberMapping
	{
		StartTimeMember,
		EndTimeMember,
		DescriptionMember,
		Custom,
		EstimatedStartTimeMember,
		EstimatedEndTimeMember
	}
}
