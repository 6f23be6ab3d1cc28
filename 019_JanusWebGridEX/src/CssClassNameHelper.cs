// Internal helper class CssClassNameHelper: makes CSS class names from generated ones (GridEXHelper.ToClientName keeps letters, digits, '_' and '-').
namespace Janus.Web.GridEX
{
	internal static class CssClassNameHelper
	{
		internal static string CreateClassName(string name)
		{
			return GridEXHelper.ToClientName(name);
		}

		/// <summary>
		/// The class name made from the given one, in lower case when asked.
		/// </summary>
		internal static string NormalizeClassName(string name, bool lowerCase)
		{
			string className = GridEXHelper.ToClientName(name);
			return lowerCase && className != null ? className.ToLowerInvariant() : className;
		}

		internal static string a(string name, bool lowerCase)
		{
			return NormalizeClassName(name, lowerCase);
		}

		internal static string b(string name)
		{
			return GridEXHelper.ToClientName(name);
		}
	}
}
