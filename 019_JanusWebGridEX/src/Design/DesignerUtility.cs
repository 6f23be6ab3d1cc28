using System.Reflection;

namespace Janus.Web.GridEX.Design
{
	/// <summary>
	/// Helpers of the grid's designer: the names its template groups show and the designer assembly's name.
	/// </summary>
	internal static class DesignerUtility
	{
		/// <summary>
		/// The path of a table in the grid's hierarchy: the keys of its parent tables and its own, separated by '/'.
		/// </summary>
		internal static string GetHierarchyTabPath(GridEX grid, GridEXTable table)
		{
			string path = table.Key;
			for (GridEXTable parent = table.ParentTable; parent != null; parent = parent.ParentTable)
				path = parent.Key + "/" + path;
			return path;
		}

		/// <summary>
		/// The path of a column: its table's path and its key.
		/// </summary>
		internal static string GetHierarchyTabPath(GridEX grid, GridEXColumn column)
		{
			return GetHierarchyTabPath(grid, column.Table) + "/" + column.Key;
		}

		/// <summary>
		/// The name of the designer assembly: the assembly file's name when the path names a file, else the path as
		/// an assembly's display name.
		/// </summary>
		internal static AssemblyName GetDesignerAssemblyName(string path)
		{
			return GridEXHelper.GetAssemblyName(path);
		}
	}
}
