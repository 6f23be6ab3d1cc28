// Names the value list's layout code and its items read (the value list editors and cell editors show its items).
namespace Janus.Windows.GridEX
{
	public partial class GridEXValueListItemCollection
	{
		// The layout names of the list's settings and items (as 002's value list writes them: "ReplaceValues",
		// "Item0", "Item1", ...).
		private static class Local
		{
			internal const string CollectionItemElementName = "Item";
			internal const string ReplaceValuesPropertyName = "ReplaceValues";
		}

		/// <summary>
		/// The grid of the column whose value list this is (null for a list of no column).
		/// </summary>
		internal GridEX GetGridEX()
		{
			return this.Grid;
		}
	}
}
