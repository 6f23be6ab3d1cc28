using System.Resources;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// Reads the control's message texts from the Strings.resx beside this file, embedded as
	/// Janus.Windows.TimeLine.Strings.resources.
	/// </summary>
	internal static class Strings
	{
		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new ResourceManager("Janus.Windows.TimeLine.Strings", typeof(Strings).Assembly);
				return resourceManager;
			}
		}

		internal static string FilterConditonEditorFormMessageText { get { return ResourceManager.GetString("FilterConditonEditorFormMessageText"); } }
		internal static string IAmAlreadyInACollection { get { return ResourceManager.GetString("IAmAlreadyInACollection"); } }
		internal static string IAmOwnedByAnotherControl { get { return ResourceManager.GetString("IAmOwnedByAnotherControl"); } }
		internal static string InvalidTimescaleTier { get { return ResourceManager.GetString("InvalidTimescaleTier"); } }
		internal static string IsNotInTheCollection { get { return ResourceManager.GetString("IsNotInTheCollection"); } }
		internal static string TheKey { get { return ResourceManager.GetString("TheKey"); } }
	}
}
