// Stand-in for the missing string resources class `Strings`: it holds no texts, and each member
// returns its own name.
namespace Janus.Windows.TimeLine
{
	internal static class Strings
	{
		internal static string FilterConditonEditorFormMessageText { get { return "FilterConditonEditorFormMessageText"; } }
		internal static string IAmAlreadyInACollection { get { return "IAmAlreadyInACollection"; } }
		internal static string IAmOwnedByAnotherControl { get { return "IAmOwnedByAnotherControl"; } }
		internal static string InvalidTimescaleTier { get { return "InvalidTimescaleTier"; } }
		internal static string IsNotInTheCollection { get { return "IsNotInTheCollection"; } }
		internal static string TheKey { get { return "TheKey"; } }
	}
}
