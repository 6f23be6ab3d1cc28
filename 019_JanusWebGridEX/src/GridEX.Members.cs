// Members of GridEX that its parts use: the licence fields that InitializeLicense (GridEXclass1.cs) fills, fields
// the parts set and read, and the grid's data source manager.
namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		/// <summary>
		/// The licence validated when the grid is created.
		/// </summary>
		private JNSAU aeh;

		/// <summary>
		/// The design-time timer that shows the trial notice.
		/// </summary>
		private System.Timers.Timer age;

		/// <summary>
		/// The key that locks the licence context while the grid validates its licence.
		/// </summary>
		private static readonly object agf = new object();

		/// <summary>
		/// The number of pages, as the page navigator settings hold it (GetPageCount, GridEX.4.cs).
		/// </summary>
		internal int PageCount
		{
			get { return this.GetPageCount(); }
		}

		// Fields that the parts set and read under these names and that no part declares.
		private System.Collections.ArrayList agn;
		private System.Collections.ArrayList ago;
		private System.Collections.ArrayList agt;
		private System.Collections.ArrayList ajs;
		private string adw;
		private string adx;
		private bool adu;
		private bool ajn;
		private Janus.Data.JanusRow[] agq;
		private Janus.Data.JanusRow[] agg;
		private GridEXRow[] agp;

		// Backing fields of the format style properties that GridEX.cs does not declare.
		private GridEXFormatStyle acu;
		private GridEXFormatStyle acy;
		private GridEXFormatStyle acn;
		private GridEXFormatStyle ack;
		private GridEXFormatStyle afu;
		private GridEXFormatStyle acq;
		private GridEXFormatStyle acr;
		private GridEXFormatStyle afn;
		private GridEXFormatStyle afo;

		private Janus.Web.GridEX.Data.DataSourceManager dataSourceManager;
		private JNSCN rowMap;

		/// <summary>
		/// The map between the grid's rows and the bound rows they show, created on first use.
		/// </summary>
		internal JNSCN ahf
		{
			get
			{
				if (this.rowMap == null)
				{
					this.rowMap = new JNSCN(this);
				}
				return this.rowMap;
			}
		}

		/// <summary>
		/// Whether the grid tracks view state, so that the tables, columns and conditions its data source
		/// manager creates track theirs too.
		/// </summary>
		internal bool ViewStateEnabled
		{
			get { return this.IsTrackingViewState; }
		}

		/// <summary>
		/// The manager of the grid's bound rows, created on first use.
		/// </summary>
		internal Janus.Web.GridEX.Data.DataSourceManager aeq
		{
			get
			{
				if (this.dataSourceManager == null)
				{
					this.dataSourceManager = new Janus.Web.GridEX.Data.DataSourceManager(this);
				}
				return this.dataSourceManager;
			}
		}
	}
}
