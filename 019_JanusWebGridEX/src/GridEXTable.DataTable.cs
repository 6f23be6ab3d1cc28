// The names the data source manager gives the table (its key, data member and caption when it builds the table
// from the data source) go through the table's own properties, which keep them in the table's view state.
namespace Janus.Web.GridEX
{
	public partial class GridEXTable : Janus.Data.IJanusTable
	{
		string Janus.Data.IJanusTable.Key
		{
			get { return this.Key; }
			set { this.Key = value; }
		}

		string Janus.Data.IJanusTable.DataMember
		{
			get { return this.DataMember; }
			set { this.DataMember = value; }
		}

		string Janus.Data.IJanusTable.TableCaption
		{
			get { return this.Caption; }
			set { this.Caption = value; }
		}
	}
}
