using System.Resources;

namespace Janus.Windows.GridEX
{
	/// <summary>
	/// Reads the grid's message texts by their keys from the Res.resx beside this file, embedded as
	/// Janus.Windows.GridEX.Res.resources.
	/// </summary>
	internal static class Res
	{
		private static ResourceManager resourceManager;

		internal static string GetString(string name)
		{
			if (resourceManager == null)
				resourceManager = new ResourceManager("Janus.Windows.GridEX.Res", typeof(Res).Assembly);
			return resourceManager.GetString(name);
		}
	}
}
