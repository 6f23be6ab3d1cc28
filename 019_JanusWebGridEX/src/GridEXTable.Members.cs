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
	}
}
