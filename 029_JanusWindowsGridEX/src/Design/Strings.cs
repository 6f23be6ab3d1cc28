using System.Resources;

namespace Janus.Windows.GridEX.Design
{
	/// <summary>
	/// Reads the designer's message texts from the Strings.resx beside this file, embedded as
	/// Janus.Windows.GridEX.Design.Strings.resources.
	/// </summary>
	internal static class Strings
	{
		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new ResourceManager("Janus.Windows.GridEX.Design.Strings", typeof(Strings).Assembly);
				return resourceManager;
			}
		}

		internal static string CantBeGroupedInComposite { get { return ResourceManager.GetString("CantBeGroupedInComposite"); } }
		internal static string ColumnInCompositeCantBeGrouped { get { return ResourceManager.GetString("ColumnInCompositeCantBeGrouped"); } }
		internal static string Columns { get { return ResourceManager.GetString("Columns"); } }
		internal static string CompositeColumnsHaveNoColumns { get { return ResourceManager.GetString("CompositeColumnsHaveNoColumns"); } }
		internal static string FormatConditionIsInvalid { get { return ResourceManager.GetString("FormatConditionIsInvalid"); } }
		internal static string GroupIsInvalid { get { return ResourceManager.GetString("GroupIsInvalid"); } }
		internal static string SortKeyIsInvalid { get { return ResourceManager.GetString("SortKeyIsInvalid"); } }
		internal static string Text { get { return ResourceManager.GetString("Text"); } }
		internal static string ValueList { get { return ResourceManager.GetString("ValueList"); } }
	}
}
