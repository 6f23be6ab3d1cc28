namespace Janus.Web.GridEX
{
	/// <summary>
	/// The event names that the page navigator panels hand to their grid for the page and block changes.
	/// </summary>
	internal static class GridEXPageNavigatorDefaultBehaviors
	{
		internal const string NextPage = "_sNextPageToolTip";
		internal const string PreviousPage = "_sPreviousPageToolTip";
		internal const string NextPageBlock = "NextBlockToolTip";
		internal const string PreviousPageBlock = "PreviousBlockToolTip";
	}

	/// <summary>
	/// The post-back arguments that change the grid's page and page block; {0} takes the page or block number.
	/// </summary>
	internal static class GridEXPageNavigatorCustomCallBacks
	{
		internal static readonly string SetPageIndex = global::a.asl("ᒼᓑᓘᓠᒹᓊᓐᓎ") + ":{0}";
		internal static readonly string SetPageBlock = global::a.asl("ᒼᓑᓘᓠᒫᓕᓘᓌᓔ") + ":{0}";
	}
}
