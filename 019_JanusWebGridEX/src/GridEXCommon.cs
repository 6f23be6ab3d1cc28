// Stand-in for the missing GridEXCommon class: its cache-script constants are the client scripts' format texts,
// which are not in the repository, so each constant holds its own name unchanged.
namespace Janus.Web.GridEX
{
	internal static class GridEXCommon
	{
		internal static class CacheScripts
		{
			internal const string C_CACHEDATA = "C_CACHEDATA";
			internal const string C_CACHEDATA_TABLET = "C_CACHEDATA_TABLET";
			internal const string C_INITCALENDARTEMPLATE = "C_INITCALENDARTEMPLATE";
			internal const string C_INITCLIENTSIDE = "C_INITCLIENTSIDE";
			internal const string C_INITCLIENTSIDE_TABLET = "C_INITCLIENTSIDE_TABLET";
			internal const string C_INITCOLUMNLISTEDIT = "C_INITCOLUMNLISTEDIT";
			internal const string C_INITCOLUMNSCOLLECTION = "C_INITCOLUMNSCOLLECTION";
			internal const string C_INITCOLUMNSCOLLECTION_TABLET = "C_INITCOLUMNSCOLLECTION_TABLET";
			internal const string C_INITEMPTYEVENTS = "C_INITEMPTYEVENTS";
			internal const string C_INITEMPTYEVENTS_TABLET = "C_INITEMPTYEVENTS_TABLET";
			internal const string C_INITEMPTYHIDDENCOLUMN = "C_INITEMPTYHIDDENCOLUMN";
			internal const string C_INITEMPTYHIDDENCOLUMN_TABLET = "C_INITEMPTYHIDDENCOLUMN_TABLET";
			internal const string C_LOADDATACACHE = "C_LOADDATACACHE";
		}
	}
}
