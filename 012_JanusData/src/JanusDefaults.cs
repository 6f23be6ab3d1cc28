using System.Text;

namespace Janus.Data
{
	// Default names and messages of the data engine.
	internal static class JanusDefaults
	{
		internal const string RootTableName = "";

		internal const string ErrorTableNotInDataSource = "The table does not belong to this data source.";

		internal static string GetNameOfOutlookRange(OutlookDateRange range)
		{
			string name = range.ToString();
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < name.Length; i++)
			{
				if (i > 0 && char.IsUpper(name[i]))
				{
					text.Append(' ');
					text.Append(char.ToLower(name[i]));
				}
				else
				{
					text.Append(name[i]);
				}
			}
			return text.ToString();
		}
	}
}
