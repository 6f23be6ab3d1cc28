// Members of the row control JNSAK that its parts use: the row it renders (held in vb, JNSAK.5.cs), that row's grid,
// the control that renders the row's table (a(), whose current row, row headers and widths the parts use), and the
// class the row renders with while selected (b()).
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

		internal JNSAI a()
		{
			return this.vb.Table.GetJNSAI();
		}

		internal Janus.Web.GridEX.Internal.JNSI b()
		{
			return ((JNSS)this.vb).SelectedStyleClass;
		}
	}
}
