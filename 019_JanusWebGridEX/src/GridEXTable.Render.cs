// Grid-wide settings that the table's renderers read through the table: each is its grid's value.
namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal bool Hierarchical
		{
			get { return this.GridEX.Hierarchical; }
		}

		internal ChildLoadingMode ChildLoadingMode
		{
			get { return this.GridEX.ChildLoadingMode; }
		}

		internal System.Web.UI.WebControls.Unit Indent
		{
			get { return this.GridEX.Indent; }
		}

		internal System.Web.UI.WebControls.Unit GroupIndent
		{
			get { return this.GridEX.GroupIndent; }
		}

		internal GroupRowVisualStyle GroupRowVisualStyle
		{
			get { return this.GridEX.GroupRowVisualStyle; }
		}

		/// <summary>
		/// The control that renders this table and keeps its style classes.
		/// </summary>
		internal JNSAI TableStyles
		{
			get { return this.GetJNSAI(); }
		}

		internal JNSAI HI()
		{
			return this.GetJNSAI();
		}

		internal bool IsEditing()
		{
			return this.GridEX.IsEditing();
		}
	}
}
