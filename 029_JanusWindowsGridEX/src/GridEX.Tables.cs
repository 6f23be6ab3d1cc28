// The print document printing the grid, the styles the grid prints a table's items with, the size of a line of
// its font, how it draws the expand boxes of its hierarchical rows, its relayout when a table's filter changes, and
// the drawing state it makes again when colours or settings change.
namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		// The print document printing the grid, from its BeginPrint to its EndPrint; null otherwise.
		internal GridEXPrintDocument vb;

		// A table's row headers and row separators: the grid's row header style with the table's.
		internal GridEXFormatStyle GetRowHeaderFormatStyle(GridEXTable table)
		{
			if (table == null)
				return new GridEXFormatStyle(this.RowHeaderFormatStyle);
			return this.RowHeaderFormatStyle.Merge(table.RowHeaderFormatStyle);
		}

		// The size of a line of text in the grid's font: its height is the least height of a row's cells.
		internal System.Drawing.Size GetDefaultFontSize()
		{
			return System.Windows.Forms.TextRenderer.MeasureText("Wg", this.Font);
		}

		private ExpandBoxStyle hierarchicalExpandBoxStyle = ExpandBoxStyle.UseVisualStyle;
		private System.Drawing.Image treeExpandGlyph;
		private System.Drawing.Image treeCollapseGlyph;

		/// <summary>
		/// Gets or sets how the expand boxes of hierarchical and self-referencing rows are drawn.
		/// </summary>
		[System.ComponentModel.DefaultValue(ExpandBoxStyle.UseVisualStyle)]
		public ExpandBoxStyle HierarchicalExpandBoxStyle
		{
			get { return this.hierarchicalExpandBoxStyle; }
			set
			{
				if (this.hierarchicalExpandBoxStyle != value)
				{
					this.hierarchicalExpandBoxStyle = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the glyphs of the expand boxes when HierarchicalExpandBoxStyle is UseCustomGlyph.
		/// </summary>
		[System.ComponentModel.DefaultValue(null)]
		public System.Drawing.Image TreeExpandGlyph
		{
			get { return this.treeExpandGlyph; }
			set
			{
				this.treeExpandGlyph = value;
				this.Invalidate();
			}
		}

		[System.ComponentModel.DefaultValue(null)]
		public System.Drawing.Image TreeCollapseGlyph
		{
			get { return this.treeCollapseGlyph; }
			set
			{
				this.treeCollapseGlyph = value;
				this.Invalidate();
			}
		}

		// A table's filter condition changed: the grid lays its rows out again.
		internal void FilterApply(GridEXTable table)
		{
			this.n();
		}

		// Drops the drawing state made from colours and settings (the style's drawing styles and painters, the tables'
		// grid-line pens), which is made again as the grid paints; the grid is repainted.
		internal void W()
		{
			if (this.ControlStyle != null)
				this.ControlStyle.RefreshStyles();
			if (this.RootTable != null)
				this.RootTable.DisposeResources();
			this.Invalidate();
		}

		// The cell editor's focus moving in or out: the grid shows its focused or unfocused state as its own focus does.
		private void OnEditorFocusChange(object sender, System.EventArgs e)
		{
			if (this.ContainsFocus)
				this.BrowseStateForward();
			else
				this.BrowseStateBackward();
		}

		// The cell editor's wheel turns are raised as the grid's own, in the grid's coordinates.
		private void OnEditorMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseWheel(Janus.Windows.GridEX.Internal.JNSCK.ChangeEventArgs((System.Windows.Forms.Control)sender, this, e));
		}
	}
}
