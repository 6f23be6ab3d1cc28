using System.Drawing.Design;
using System.Security;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Janus.Web.GridEX.Internal;
#if ENTERPRISE
#endif

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Contains data to handle the retrieval of relation data using the 
	/// GridEX.RetrieveRelationData event.
	/// </summary>
	public class RetrieveActionEventArgs
	{
		private GridEXRow gridEXRow;
		private GridEXTable childGridEXTable;
		private object childDataSource;

        /// <summary>
        /// Initializes a new instance of the RetrieveActionEventArgs class.
        /// </summary>
		internal RetrieveActionEventArgs(GridEXRow row, GridEXTable childTable, object childDataSource)
		{
			this.gridEXRow = row;
			this.childGridEXTable = childTable;
			this.childDataSource= childDataSource;
		}

		#region Properties

		/// <summary>
		/// Returns the child GridEXTable.
		/// </summary>
		public GridEXTable ChildTable
		{
			get {return this.childGridEXTable;}
		}

        /// <summary>
        /// Gets the child data source.
        /// </summary>
        /// <value>The child data source.</value>
		public object ChildDataSource
		{
			get	{return this.childDataSource;}
		}

		/// <summary>
		/// Gets the parent row for the child GridEXTable.
		/// </summary>
		public GridEXRow Row
		{
			get	{return this.gridEXRow;}
		}
		#endregion      
	   
	}
}
