// Members of the grid that its renderers read: the table settings, each its root table's; the registry of the
// cells' style classes; the look and edit state the cells render by.
namespace Janus.Web.GridEX
{
	public partial class GridEX
	{
		internal GridEXTable ParentTable
		{
			get { return this.RootTable.ParentTable; }
		}

		internal GridEXColumnCollection Columns
		{
			get { return this.RootTable.Columns; }
		}

		internal GridEXChildTableCollection ChildTables
		{
			get { return this.RootTable.ChildTables; }
		}

		internal GridEXSelfReferencingSettings SelfReferencingSettings
		{
			get { return this.RootTable.SelfReferencingSettings; }
		}

		internal HierarchicalMode HierarchicalMode
		{
			get { return this.RootTable.HierarchicalMode; }
		}

		internal GridEXGroupCollection Groups
		{
			get { return this.RootTable.Groups; }
		}

		internal CellLayoutMode CellLayoutMode
		{
			get { return this.RootTable.CellLayoutMode; }
		}

		internal bool ExpandablePreviewRows
		{
			get { return this.RootTable.ExpandablePreviewRows; }
		}

		internal bool PreviewRow
		{
			get { return this.RootTable.PreviewRow; }
		}

		internal System.Web.UI.WebControls.Unit RowHeaderWidth
		{
			get { return this.RootTable.RowHeaderWidth; }
		}

		internal GridEXColumnSetCollection ColumnSets
		{
			get { return this.RootTable.ColumnSets; }
		}

		internal int ColumnSetRowCount
		{
			get { return this.RootTable.ColumnSetRowCount; }
		}

		private Janus.Web.GridEX.Internal.StyleClassList conditionalStyles;

		internal Janus.Web.GridEX.Internal.StyleClassList ConditionalStyles
		{
			get
			{
				if (this.conditionalStyles == null)
				{
					this.conditionalStyles = new Janus.Web.GridEX.Internal.StyleClassList();
				}
				return this.conditionalStyles;
			}
		}

		/// <summary>
		/// The grid takes edits in its records.
		/// </summary>
		internal bool IsEditing()
		{
			return this.AllowEdit == InheritableBoolean.True;
		}

		/// <summary>
		/// The grid draws with one of its built-in colour schemes.
		/// </summary>
		internal bool IsThemedLayout()
		{
			return this.VisualStyle == VisualStyle.Office2003Blue || this.VisualStyle == VisualStyle.Office2003Olive || this.VisualStyle == VisualStyle.Office2003Silver;
		}

		/// <summary>
		/// Whether the grid's header style sets a border colour, which then frames the grid in place of the visual
		/// style's header colour.
		/// </summary>
		internal bool IsHeaderStyleHeader()
		{
			return !this.HeaderFormatStyle.BorderColor.IsEmpty;
		}

		internal bool WantsStandardAppearance()
		{
			return this.VisualStyle == VisualStyle.Standard;
		}

		/// <summary>
		/// The grid's elements carry the client handlers of its script: the grid uses client script and the
		/// browser takes up-level scripts. Else clicks post back, and elements need no ids for the script.
		/// </summary>
		internal bool AllowRegisterOnClick()
		{
			return this.useClientScript && !this.DownLevel;
		}

		/// <summary>
		/// The page handles a click on the grid on the server (selection change, double click, column button or
		/// link click), so the grid's elements post their clicks back.
		/// </summary>
		internal bool AllowRegisterServerOnClick()
		{
			return this.Q || this.O || this.N || this.P;
		}

		/// <summary>
		/// A visible column of the grid's root table wraps its text (GridEXTable.HasWordWrapColumns).
		/// </summary>
		internal bool WantsWordWrap()
		{
			return this.RootTable != null && this.RootTable.HasWordWrapColumns();
		}

		/// <summary>
		/// A visible column of one of the grid's tables wraps its text, so the cells nest their content in a
		/// wrapping block and no cell cuts its text with an ellipsis.
		/// </summary>
		internal bool WantsColumnWordWrap()
		{
			foreach (GridEXTable table in this.Tables)
			{
				foreach (GridEXColumn column in table.Columns)
				{
					if (column.Visible && column.WordWrap)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The name the grid's element carries in the page and by which its client script finds it.
		/// </summary>
		internal string Name
		{
			get { return this.ClientID; }
		}

		/// <summary>
		/// Whether the focused cell's class (focusCellClassName) and the focused row's class (focusRowClassName) have been registered for this
		/// rendering; the grid's tables register them once.
		/// </summary>
		internal bool focusClassesRegistered;

		internal bool aft;

		/// <summary>
		/// The start of the names of the classes the grid writes for its own parts: its client id.
		/// </summary>
		internal string BasePath
		{
			get { return this.ClientID; }
		}

		/// <summary>
		/// The helper of the grid's colour scheme (ResourceManager).
		/// </summary>
		internal Janus.Web.GridEX.Internal.GridEXScheme Utilities
		{
			get { return this.ResourceManager(); }
		}

		/// <summary>
		/// Writes the space the grid leaves before the rows of another table: an empty row as high as TableSpacing,
		/// in the grid's back colour.
		/// </summary>
		internal void RenderTableSpacing(System.Web.UI.HtmlTextWriter writer, GridEXTableControl table)
		{
			writer.AddAttribute(System.Web.UI.HtmlTextWriterAttribute.Type, ((int)InternalGridEXObjectType.RowSeparator).ToString());
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Height, this.TableSpacing.ToString());
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Tr);
			writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.Padding, "0px");
			if (!this.BackColor.IsEmpty)
			{
				writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(this.BackColor));
			}
			writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Td);
			writer.RenderEndTag();
			writer.RenderEndTag();
		}
	}
}
