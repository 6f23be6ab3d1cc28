// The grid's error messages, by name.
namespace Janus.Web.GridEX.Internal
{
	internal static class Error
	{
		/// <summary>
		/// The message of the given name: a format that takes the offending value as {0}; the name itself for a
		/// name the grid has no message for.
		/// </summary>
		internal static string GetMessage(string name)
		{
			switch (name)
			{
				case "ConditionOperatorNotSupportedColumn":
					return "The condition operator {0} is not supported as the filter row comparison of a column.";
				default:
					return name;
			}
		}
	}
}
