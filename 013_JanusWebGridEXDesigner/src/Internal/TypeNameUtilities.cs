/*
 * Names a designer object that has no key by its type.
 */
namespace Janus.Web.GridEX.Designer.Internal
{
	internal static class TypeNameUtilities
	{
		internal static string GetCaption(GridEX grid, object value)
		{
			return value == null ? "" : value.GetType().Name;
		}
	}
}
