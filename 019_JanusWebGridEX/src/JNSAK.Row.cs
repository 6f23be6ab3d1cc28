// Members of the row control JNSAK that its parts use: the row it renders (held in vb, JNSAK.5.cs) and that row's
// grid.
namespace Janus.Web.GridEX
{
	internal partial class JNSAK
	{
		internal JNSAK(GridEXRow row)
		{
			this.vb = row;
		}

		internal GridEXRow Row
		{
			get { return this.vb; }
		}

		internal GridEX GridEX
		{
			get { return this.vb.GridEX; }
		}
	}
}
