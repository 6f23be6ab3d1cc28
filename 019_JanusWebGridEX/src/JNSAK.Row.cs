// Members of the row control JNSAK that its parts use: the row it renders (held in vb, JNSAK.5.cs), that row's grid,
// the control that renders the row's table (a(), whose current row, row headers and widths the parts use), the
// class the row renders with while selected (b()), and the width of the row's own table (d()).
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

		/// <summary>
		/// The width in pixels of the table that holds the row's cells: the row width its table control works out.
		/// </summary>
		internal int d()
		{
			return this.a().RowWidth;
		}
	}
}
