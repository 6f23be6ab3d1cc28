// Members of the row that its renderers and style classes read: its alternate flag, its style class, the reset of
// that class.
using Janus.Web.GridEX.Internal;

namespace Janus.Web.GridEX
{
	public partial class GridEXRow
	{
		internal bool AlternateRow
		{
			get { return this.isAlternate; }
		}

		internal JNSI StyleClass
		{
			get { return this.styleClass; }
		}

		internal void ResetStyleClass()
		{
			this.ResetStyle();
		}

		internal bool IsNewRow
		{
			get { return this.RowType == RowType.NewRecord; }
		}
	}
}
