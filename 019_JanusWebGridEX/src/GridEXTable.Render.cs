// Grid-wide settings that the table's renderers read through the table: each is its grid's value.
namespace Janus.Web.GridEX
{
	public partial class GridEXTable
	{
		internal bool Hierarchical
		{
			get { return this.GridEX.Hierarchical; }
		}

		internal System.Web.UI.WebControls.Unit GroupIndent
		{
			get { return this.GridEX.GroupIndent; }
		}

		internal GridEXBuiltInTextList BuiltInTexts
		{
			get { return this.GridEX.BuiltInTexts; }
		}

		internal GridEXSchemeItemsList SchemeItems
		{
			get { return this.GridEX.SchemeItems; }
		}

		internal ChildLoadingMode ChildLoadingMode
		{
			get { return this.GridEX.ChildLoadingMode; }
		}

		internal System.Web.UI.WebControls.Unit Indent
		{
			get { return this.GridEX.Indent; }
		}

		internal GroupRowVisualStyle GroupRowVisualStyle
		{
			get { return this.GridEX.GroupRowVisualStyle; }
		}

		internal FilterRowButtonStyle FilterRowButtonStyle
		{
			get { return this.GridEX.FilterRowButtonStyle; }
		}

		internal TotalRowPosition TotalRowPosition
		{
			get { return this.GridEX.TotalRowPosition; }
		}

		internal GridEXTable RootTable
		{
			get { return this.GridEX.RootTable; }
		}

		internal bool RightToLeft
		{
			get { return this.GridEX.RightToLeft; }
		}

		internal FilterMode FilterMode
		{
			get { return this.GridEX.FilterMode; }
		}

		internal bool ColumnAutoResize
		{
			get { return this.GridEX.ColumnAutoResize; }
		}

		internal System.Web.UI.WebControls.Unit TableSpacing
		{
			get { return this.GridEX.TableSpacing; }
		}

		internal GridEXFormatStyleCollection FormatStyles
		{
			get { return this.GridEX.FormatStyles; }
		}

		internal bool AllowColumnDrag
		{
			get { return this.GridEX.AllowColumnDrag; }
		}

		internal GridEXScrollBarFormatStyle ScrollBarFormatStyle
		{
			get { return this.GridEX.ScrollBarFormatStyle; }
		}

		internal GridEXFormatStyle FocusCellFormatStyle
		{
			get { return this.GridEX.FocusCellFormatStyle; }
		}

		internal GridEXRow FilterRow
		{
			get { return this.GridEX.FilterRow; }
		}

		internal GridEXFormatStyle EditorsFormatStyle
		{
			get { return this.GridEX.EditorsFormatStyle; }
		}

		internal string DropDownButtonImage
		{
			get { return this.GridEX.DropDownButtonImage; }
		}

		internal string DropDownButtonHotImage
		{
			get { return this.GridEX.DropDownButtonHotImage; }
		}

		internal bool AlternatingColors
		{
			get { return this.GridEX.AlternatingColors; }
		}

		internal SelectionMode SelectionMode
		{
			get { return this.GridEX.SelectionMode; }
		}

		internal bool RepeatBrokenHierarchy
		{
			get { return this.GridEX.RepeatBrokenHierarchy; }
		}

		internal OperationMode OperationMode
		{
			get { return this.GridEX.OperationMode; }
		}

		internal System.Web.UI.WebControls.FontInfo Font
		{
			get { return this.GridEX.Font; }
		}

		internal System.Web.UI.WebControls.Unit Height
		{
			get { return this.GridEX.Height; }
		}

		internal System.Web.UI.WebControls.Unit Width
		{
			get { return this.GridEX.Width; }
		}

		internal System.Drawing.Color BackColor
		{
			get { return this.GridEX.BackColor; }
		}

		internal System.Drawing.Color ForeColor
		{
			get { return this.GridEX.ForeColor; }
		}

		internal System.Web.UI.Page Page
		{
			get { return this.GridEX.Page; }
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
	}
}
