// Internal helper class JNSCB: makes CSS class names from generated ones (JNSAW.b keeps letters, digits, '_' and '-').
namespace Janus.Web.GridEX
{
	internal static class JNSCB
	{
		internal static string CreateClassName(string name)
		{
			return JNSAW.b(name);
		}

		/// <summary>
		/// The class name made from the given one, in lower case when asked.
		/// </summary>
		internal static string NormalizeClassName(string name, bool lowerCase)
		{
			string className = JNSAW.b(name);
			return lowerCase && className != null ? className.ToLowerInvariant() : className;
		}

		internal static string a(string name, bool lowerCase)
		{
			return NormalizeClassName(name, lowerCase);
		}

		internal static string b(string name)
		{
			return JNSAW.b(name);
		}
	}
}
