using System.Collections;

namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		// Answers that the table works out once per rendering and keeps (null until worked out).
		private bool? hasRenderedRows;
		private bool? matchingCaptionCells;
		private bool? matchingStrictCells;
		private bool? hasTemplateColumns;
		private bool? hasPreviewRowTemplate;

		// The columns that use each format condition key (GridEXTable.5.cs).
		private Hashtable formatsByKey;

		/// <summary>
		/// The key that names the table in the grid's client names and in its table lookup.
		/// </summary>
		internal string e()
		{
			return this.Key;
		}
	}
}
