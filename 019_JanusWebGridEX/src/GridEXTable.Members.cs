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

		// The custom groups, stored filters, groups, group header totals and other child objects that the
		// table's markup gives (GridEXTable.9.cs), kept until the table resolves them.
		private ArrayList db;
		private ArrayList dc;
		private ArrayList dd;
		private ArrayList de;
		private ArrayList df;

		/// <summary>
		/// The template of the preview row.
		/// </summary>
		private System.Web.UI.ITemplate bu;

		/// <summary>
		/// Whether the user can add rows to the table (its setting, else its parent's, else the grid's).
		/// </summary>
		internal bool g()
		{
			return this.AllowAddNewValue();
		}

		/// <summary>
		/// Whether the user can edit the table's rows.
		/// </summary>
		internal bool h()
		{
			return this.allowEditValue();
		}

		/// <summary>
		/// Whether the user can delete the table's rows.
		/// </summary>
		internal bool j()
		{
			return this.allowDeleteValue();
		}

		/// <summary>
		/// The key that names the table in the grid's client names and in its table lookup.
		/// </summary>
		internal string e()
		{
			return this.Key;
		}
	}
}
