using System.Globalization;
using System.Resources;

namespace Janus.Windows.Common
{
	/// <summary>
	/// Gives the controls' messages by name from the string table embedded in this assembly.
	/// </summary>
	public static class SR
	{
		private static ResourceManager resources;

		private static ResourceManager Resources
		{
			get
			{
				if (resources == null)
					resources = new ResourceManager("Janus.Windows.Common.SR", typeof(SR).Assembly);
				return resources;
			}
		}

		/// <summary>
		/// Gets the message stored under a name in the current UI culture.
		/// </summary>
		public static string GetString(string name)
		{
			return Resources.GetString(name, CultureInfo.CurrentUICulture);
		}
	}
}
