// Stand-in for the missing ResourcesNames class: its numbered constants are hidden strings (resource names, script
// keys and formats), which stay hidden, so each constant holds its own name unchanged.
namespace Janus.Web.GridEX.EditControls
{
	internal static class ResourcesNames
	{
		internal const string STR_3037 = "STR_3037";
		internal const string STR_3459 = "STR_3459";
		internal const string STR_3460 = "STR_3460";
		internal const string STR_3464 = "STR_3464";
		internal const string STR_3465 = "STR_3465";
		internal const string STR_3466 = "STR_3466";
		internal const string STR_3482 = "STR_3482";
		internal const string STR_3484 = "STR_3484";
		internal const string STR_3485 = "STR_3485";
		internal const string STR_3486 = "STR_3486";
		internal const string STR_3487 = "STR_3487";
		internal const string STR_3488 = "STR_3488";
		internal const string STR_3489 = "STR_3489";
		internal const string STR_3490 = "STR_3490";
		internal const string STR_3491 = "STR_3491";
		internal const string STR_3492 = "STR_3492";
		internal const string STR_3493 = "STR_3493";
		internal const string STR_3494 = "STR_3494";
	}
}
