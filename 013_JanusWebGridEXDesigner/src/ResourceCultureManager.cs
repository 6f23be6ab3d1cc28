/*
 * Reads the designer's texts from its string resources (Strings.resx) by name, for the current UI
 * culture.
 */
using System.Globalization;
using System.Resources;

namespace Janus.Web.GridEX.Designer
{
	internal static class ResourceCultureManager
	{
		private static readonly ResourceManager resources = new ResourceManager("Janus.Web.GridEX.Designer.Strings", typeof(ResourceCultureManager).Assembly);

		internal static string get(string name)
		{
			return resources.GetString(name, CultureInfo.CurrentUICulture);
		}
	}
}
