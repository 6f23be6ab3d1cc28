using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Internal;
using Janus.Web.GridEX.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Data;

namespace Janus.Web.GridEX
{
	public partial class GridEXColumn
	{
		private void AddHeaderAttributes(HtmlTextWriter writer, int colIndex)
		{
			// write headerStyle attributes
			if (columnSet != null)
			{				
				// Span and height attributes apply only when columnSet is set; HtmlTextWriter queues them
				// for the next tag the caller opens, so this must run before RenderBeginTag.
				if (RowSpan > 1)
				{
                    writer.AddAttribute(HtmlTextWriterAttribute.Rowspan, RowSpan.ToString());
                    writer.AddAttribute(HtmlTextWriterAttribute.Height, "100%");
				}
				if (ColSpan > 1)
				{
                    writer.AddAttribute(HtmlTextWriterAttribute.Colspan, ColSpan.ToString());
				}
				// A column at the set's last column-set position gets full height unless that
				// position is the set's final column, for example position 1 in a set of three
				// columns.
				if ((ColumnSet.LastColumnSetPosition == ColumnSetColumn) &&
					(ColumnSet.LastColumnSetPosition != ColumnSet.ColumnCount - 1)
					)
				{
					writer.AddAttribute("style", "height:100%");
				}
			}
			if (colIndex >= 0)
			{
                // A negative colIndex leaves out the c attribute.
                writer.AddAttribute("c", colIndex.ToString());
			}
			// Hidden columns, non-sizable columns, and columns that columnSet reports as not resizable
			// are marked with colStyle cantuser.
			if (!Visible || !AllowSize || (columnSet != null && !columnSet.AllowSize))
			{
                writer.AddAttribute("colStyle", "cantuser");
			}
			if (HeaderToolTip.Length > 0)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Title, HeaderToolTip);
            }

            // GridEX is dereferenced here, so the column must be attached to a table with a grid
            // before rendering.
            if (this.GridEX.IsDesignMode())
            {
                writer.AddStyleAttribute(System.Web.UI.HtmlTextWriterStyle.BackgroundColor, "lightyellow");
            }
		}

        /// <summary>
        /// Renders the style attribute "width"
        /// </summary>
		private void AddHeaderStyleAttributes(HtmlTextWriter writer, int currentWidth, bool colRowAlignOffset)
		{
            int value;
            // A width is written when a running width is given or kv is set; the base is
            // currentWidth (or 0) plus either the fixed Width or the column set's width for this
            // column's set column.
            if (currentWidth != -1 || kv)
			{
                value = 0;

				if (currentWidth != -1)
					value = currentWidth;

				if ((ColumnSet == null) &&  Width.IsPixel())
				{
					value += (int ) Width.Value;
				}
				else if (ColumnSet != null)
				{
					value += ColumnSet.GetColumnWidth(ColumnSetColumn);
				}

				// Columns that show a sort or group indicator lose 16 pixels, and 2 or 3 more when
				// they are the first visible column; for example, kv set, no running width, a
				// fixed 100, sorted and first visible gives 100 - 16 - 2 = 82.
				if ( IsGrouped || IsSorted || this.SortIndicator != SortIndicator.None )
				{
					value -= 16;
                    if (ColumnSet != null && this.ParentColumns.GetFirstVisibleColumnPosition() == Position)
					{
						value -= 2;
					} 
					else if (this.ParentColumns.GetFirstVisibleColumnPosition() == Position)
					{
						if (kv)
						{
							value -= 2;
						}
						else
						{
							value -= 3;
						}
					}
				}

				// ku is cleared whenever a width is written.
				ku = false;
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(value).ToString());
			}
			else if (colRowAlignOffset && !this.GridEX.IsDesignMode() && Width.IsPixel())
			{
				Unit w = Width;
                // Without a running width, a fixed-width column in a table whose DesignHeaderMode
                // is False gets 18 extra pixels when colRowAlignOffset is true, so 100 becomes
                // 118.
                int intWidth = (int) w.Value + 18;

				ku = false;
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(intWidth).ToString());
			}
			// kv is cleared on every call, so it affects only a single header write.
			kv = false;
		}
	}
}
