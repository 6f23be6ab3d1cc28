// The design-time strings DesignHelper reads: the name of the design-time assembly that the
// ButtonBar's Designer attribute names, and the message shown when it cannot be loaded.
namespace Janus.Windows.ButtonBar.Design.Properties
{
	internal static class Resources
	{
		internal static string MessageSecretDesignerClassName
		{
			get { return "Janus.Windows.ButtonBar.Design"; }
		}

		internal static string ErrorUplDesignerMissing_Part1
		{
			get { return "The design-time assembly Janus.Windows.ButtonBar.Design could not be loaded. "; }
		}

		internal static string ErrorUplDesignerMissing_Part2
		{
			get { return "Install it beside Janus.Windows.ButtonBar to design ButtonBar controls."; }
		}
	}
}
