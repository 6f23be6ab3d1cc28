// Stand-in for the missing string-table decoder JNSD.jnse that JNSK calls with a number: it returns
// that argument unchanged, as text, and decodes nothing.
namespace Janus.Web.UI.Designer.Design
{
	internal partial class JNSD
	{
		internal static string jnse(int id)
		{
			return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
