/*
 * Builds the inline CSS and HTML attributes for a grid's row header cell and queues them on an
 * HtmlTextWriter, which applies queued attributes to the next tag it opens. Each helper must
 * therefore run before the cell's begin tag is rendered. The helpers read shared settings from the
 * GridEX and Group members: design mode, theming, themed area and column-set layout. Together they
 * cover border padding by appearance and row type, the theming attributes, rowspans and alignment,
 * and the base width, cursor and format style.
 */
using System.Web.UI;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Janus.Web.GridEX
{
	/// <summary>
	/// Encapsulates the Painting of the row header area cell.
	/// </summary>
	internal partial class RowHeaderCellRenderer : WebControl, INamingContainer
	{
		/// <summary>
		/// Adds the padding and border style attributes of the row header cell.
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="formatStyle"></param>
		/// <param name="IsFrozen"></param>
		/// <param name="rowHeaderType"></param>
		/// <param name="row"></param>
		/// <param name="rowEvenOdd"></param>
		private void AddBorderStyleAttributes(System.Web.UI.HtmlTextWriter writer, GridEXFormatStyle formatStyle,
		                                      bool IsFrozen, RowHeaderType rowHeaderType, GridEXRow row, bool rowEvenOdd)
		{
			// In design mode or with themes off, the even/odd row styling from
			// PrepareRowStyleAttributes is added only when rowEvenOdd is true. The appearance
			// switch below runs in every case.
			if (GridEX.IsDesignMode || !GridEX.ThemesEnabled)
			{
				if (rowEvenOdd)
				{
					this.PrepareRowStyleAttributes(writer, rowHeaderType, row);
				}
			}
			// Every matched row type gets the same "8 7 8 7" padding, and the border-left entries
			// differ by appearance and row type. Appearance values not listed here add nothing,
			// and row types not listed under SunkenLight, Sunken or Raised add nothing either.
			switch (formatStyle.Appearance)
			{
				case Appearance.SunkenLight:
					switch (rowHeaderType)
					{
						case RowHeaderType.Row:
						case RowHeaderType.ColumnHeader:
						case RowHeaderType.RowWithPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-style", string.Format("solid", ColorTranslator.ToHtml(SystemColors.GrayText)));
							break;
						case RowHeaderType.TotalRow:
						case RowHeaderType.FilterRow:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							// FilterRow shares the padding with TotalRow, but only TotalRow adds
							// the left border entry.
							if (rowHeaderType == RowHeaderType.TotalRow)
							{
								writer.AddStyleAttribute("border-left-style", string.Format("solid", ColorTranslator.ToHtml(SystemColors.GrayText)));
							}
							break;
						case RowHeaderType.RowPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							break;
					}
					break;
				case Appearance.Sunken:
					switch (rowHeaderType)
					{
						case RowHeaderType.Row:
						case RowHeaderType.ColumnHeader:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-style", string.Format("solid", ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
							// The left border colour is the system Window colour, so the edge
							// matches the window background.
							writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.Window));
							break;
						case RowHeaderType.TotalRow:
						case RowHeaderType.FilterRow:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							if (rowHeaderType == RowHeaderType.TotalRow)
							{
								writer.AddStyleAttribute("border-left-style", string.Format("solid", ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
								writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.Window));
							}
							break;
						case RowHeaderType.RowWithPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-style", string.Format("solid", ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
							break;
						case RowHeaderType.RowPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.Window));
							break;
					}
					break;
				// RaisedLight adds only padding, and the padding is identical for every row type.
				case Appearance.RaisedLight:
					switch (rowHeaderType)
					{
						case RowHeaderType.TotalRow:
						case RowHeaderType.FilterRow:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							break;
						default:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							break;
					}
					break;
				case Appearance.Raised:
					switch (rowHeaderType)
					{
						case RowHeaderType.Row:
						case RowHeaderType.ColumnHeader:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.GrayText));
							break;
						case RowHeaderType.TotalRow:
						case RowHeaderType.FilterRow:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							if (rowHeaderType == RowHeaderType.TotalRow)
							{
								writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.GrayText));
							}
							break;
						case RowHeaderType.RowWithPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							break;
						case RowHeaderType.RowPreview:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "8 7 8 7");
							writer.AddStyleAttribute("border-left-color", ColorTranslator.ToHtml(SystemColors.GrayText));
							break;
					}
					break;
			}
		}

		private void PrepareAdditionalRowHeaderAttributes(System.Web.UI.HtmlTextWriter writer, RowHeaderType rowHeaderType)
		{
			// The theming attributes are written only when the group's themed area covers headers,
			// either All or Headers.
			if (Group.ThemedArea == ThemedArea.All ||
				Group.ThemedArea == ThemedArea.Headers)
			{
				// Both attributes carry the same pipe-separated string of the design-mode flag and
				// the group ID. For example, group "G1" outside design mode gives
				// "char|False|G1||HEADERS||HeaderCell".
				writer.AddAttribute("pos", string.Format("char|{0}|{1}||HEADERS||HeaderCell", GridEX.IsDesignMode, Group.ID));
				writer.AddAttribute("size", string.Format("char|{0}|{1}||HEADERS||HeaderCell", GridEX.IsDesignMode, Group.ID));
			}
		}

		private void AddRowHeaderAttributes(System.Web.UI.HtmlTextWriter writer, RowHeaderType rowHeaderType)
		{
			// Rowspans apply only with hierarchical column-set headers in column-set layout. The
			// column-set header spans one row more than a data row header. With ColumnSetRowCount
			// 2, the header gets rowspan 3 and the row header gets rowspan 2.
			if (Group.HierarchicalColumnSetHeaders == InheritableBoolean.True &&
				Group.CellLayoutMode == CellLayoutMode.UseColumnSets)
			{
				if (rowHeaderType == RowHeaderType.ColumnSetHeader)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Height, "1px");
					writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, (Group.ColumnSetRowCount + 1).ToString());
				}

				if (rowHeaderType == RowHeaderType.Row)
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, Group.ColumnSetRowCount.ToString());
				}
			}

			// New-record headers are centred whatever the layout.
			if (rowHeaderType == RowHeaderType.NewRecord)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
			}
		}

		/// <summary>
		/// Adds the style sheet attributes of the row header cell.
		/// </summary>
		/// <param name="writer">HtmlTextWriter</param>
		/// <param name="formatStyle">the format style of the row header.</param>
		private void PrepareRowHeaderStyleSheet(System.Web.UI.HtmlTextWriter writer, GridEXFormatStyle formatStyle)
		{
            // Width and cursor are queued for every row header cell before any format style is
            // applied.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "1px");
			writer.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "pointer"); 
			// A non-default style is written inline through AddAttributesToRender. A default style
			// contributes only its CssClass, so the cell's look then comes from the stylesheet.
			if (!formatStyle.IsDefault())
			{
				formatStyle.AddAttributesToRender(writer);
			}
			else
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Class, formatStyle.CssClass); 
			}
		}
	}
}
