/*
 * Writes CSS settings for grid column header cells into a GridEXFormatStyle: borders and padding
 * chosen by its Appearance, middle vertical alignment, overflow clipping, height and width. The
 * column overload of SetDefaultCustomStyles first applies the appearance borders from the style's
 * own border values and then fills a missing width from the column. GetColumnHeaderStyleAttributes
 * takes its width from GetColumnHeaderWidth and applies fixed system-colour borders. The grid's
 * HasSchemeItems, HasVisualStyleVersion and design-mode flags decide which of these steps run.
 */
using System;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Design;

namespace Janus.Web.GridEX.Internal
{
	#region ColumnHeaderCellStyle

	/// <summary>
	/// Summary description for ColumnHeaderCellStyle.
	/// </summary>
	internal class ColumnHeaderCellStyle : InternalStyleBase
	{
		#region Methods

		#region GetStyleAttributes

		public static void SetDefaultCustomStyles(GridEXFormatStyle theStyle, GridEXColumn column)
		{
			// Applies the appearance borders first, so the width and alignment set below are added
			// on top of them.
			SetDefaultCustomStyles(theStyle);

			Unit colWidth = theStyle.Width;
			// A width already on the style wins, and the column width is copied only when the
			// style has none.
			if (colWidth.IsEmpty)
			{
				if (!column.Width.IsEmpty)
					theStyle.Width = column.Width;
			}

			theStyle.SetStyleAttribute("vertical-align", "middle");
			if (!column.GridEX.HasSchemeItems && !column.GridEX.HasVisualStyleVersion)
			{
				theStyle.SetStyleAttribute("overflow-y", "hidden");
			}

		}

		public static void SetDefaultCustomStyles(GridEXFormatStyle theStyle)
		{
			// A Custom appearance leaves the style untouched. Each other case copies the style's
			// own border values into explicit attributes, and Sunken and Raised share the same
			// settings.
			if(theStyle.Appearance != Appearance.Custom)
			{
				switch(theStyle.Appearance)
				{
					case Appearance.Sunken:
					case Appearance.Raised:
						theStyle.SetStyleAttribute("border-top",			theStyle.BorderTop);
						theStyle.SetStyleAttribute("border-left",			theStyle.BorderLeft);
						theStyle.SetStyleAttribute("border-bottom",		theStyle.BorderBottom);
						theStyle.SetStyleAttribute("border-right",		theStyle.BorderRight);
						theStyle.SetStyleAttribute("padding",				"6px");
						break;

					// SunkenLight sets no bottom border, and its three-value padding gives the
					// left and right sides the same 5px.
					case Appearance.SunkenLight:
						theStyle.SetStyleAttribute("border-top",			theStyle.BorderTop);
						theStyle.SetStyleAttribute("border-left",			theStyle.BorderLeft);
						theStyle.SetStyleAttribute("border-right",		theStyle.BorderRight);
						theStyle.SetStyleAttribute("padding",				"6px 5px 6px");
						break;

					case Appearance.RaisedLight:
						theStyle.SetStyleAttribute("border-right",		theStyle.BorderRight);
						theStyle.SetStyleAttribute("border-top",			theStyle.BorderTop);
						theStyle.SetStyleAttribute("border-left",			theStyle.BorderLeft);
						theStyle.SetStyleAttribute("border-bottom",		theStyle.BorderBottom);
						theStyle.SetStyleAttribute("padding",				"6px");
						break;

					// Any other appearance sets only the top and left borders.
					default:
						theStyle.SetStyleAttribute("border-top",			theStyle.BorderTop);
						theStyle.SetStyleAttribute("border-left",			theStyle.BorderLeft);
						theStyle.SetStyleAttribute("padding",				"6px 5px 6px 6px");
						break;
				}
			}
		}

		#endregion

		public static Unit GetColumnHeaderWidth(GridEXColumn column)
		{
			Unit theWidth = Unit.Empty;

			// Only grouped or sorted pixel columns in a grid with scheme items or a visual style
			// version are narrowed by 17px. Every other case starts from the column width
			// unchanged.
			if (column.IsGrouped || column.IsSorted)
			{
				if (column.Width.IsPixel())
				{
					if (column.GridEX.HasSchemeItems || column.GridEX.HasVisualStyleVersion)
					{
						if (column.ColumnSet != null)
						{
							// A column inside a column set is sized from ColumnSetWidth rather
							// than its own width. A negative result here is clamped to 0 in the
							// final step.
							theWidth = Unit.Pixel((int)(column.ColumnSetWidth - 16 - 1));
						}
						else
						{
							// A 100px column becomes 83px here and 82px after the final step. A
							// 10px column would drop below zero, so it keeps 10px and ends at 9px.
							theWidth = (column.Width.GetPixelValue() - 16 - 1 < 0) ? Unit.Pixel((int)column.Width.GetPixelValue()) : Unit.Pixel((int)(column.Width.GetPixelValue() - 16 - 1)) ;
						}
					}
					else
					{
						theWidth = column.Width;
					}
				}
				else
				{
					theWidth = column.Width;
				}
			}
			else
			{
				theWidth = column.Width;
			}
			// Non-empty pixel widths lose 1px, and zero or negative widths become 0. Percent and
			// other units pass through unchanged.
			if (!theWidth.IsEmpty) { if (theWidth.IsPixel()) { if (theWidth.GetPixelValue() > 0) { theWidth = Unit.Pixel((int)(theWidth.GetPixelValue() - 1)); } else {theWidth = Unit.Pixel(0); } } }

			return theWidth;
		}
		public static void GetColumnHeaderStyleAttributes(GridEXFormatStyle theStyle, GridEXColumn column, bool shouldSetWidth, bool performCustomSettings)
		{
			// The width is set only when requested, the column exists and both the column width
			// and the computed width are non-empty.
			if (shouldSetWidth && column != null)
			{
				if (!column.Width.IsEmpty)
				{
					Unit Width = GetColumnHeaderWidth(column);
					if (!Width.IsEmpty)
					{
						theStyle.Width = Width;
					}
				}
			}
			if (column != null && !column.GridEX.HasSchemeItems)
			{
				theStyle.SetStyleAttribute("overflow-x", "hidden");
			}
			// A null column is treated like a grid with neither scheme items nor a visual style
			// version.
			if (column == null || (!column.GridEX.HasSchemeItems && !column.GridEX.HasVisualStyleVersion))
			{
				theStyle.SetStyleAttribute("overflow-y", "hidden");
			}

			theStyle.SetStyleAttribute("vertical-align", "middle");
			if (column != null && column.ColumnSet != null && column.GridEX.HasSchemeItems)
			{
				theStyle.Height = System.Web.UI.WebControls.Unit.Empty;
			}
			else
			{
				// The height is cleared when the style has no vertical alignment or aligns to the
				// bottom.
				if(theStyle.VerticalAlign == "" || theStyle.VerticalAlign == "bottom")
				{
					if (column != null && (column.GridEX.HasSchemeItems || column.GridEX.HasVisualStyleVersion))
					{
						theStyle.Height = System.Web.UI.WebControls.Unit.Empty;
					}
					else
					{
						theStyle.Height = System.Web.UI.WebControls.Unit.Empty;
					}
				}
			}

			// These borders are skipped in design mode and when performCustomSettings is true.
			// SystemColors values are turned into HTML colour strings with ColorTranslator.ToHtml.
			if (column == null || !column.GridEX.IsDesignMode())
			{
				if (!performCustomSettings)
				{
					if(theStyle.Appearance != Appearance.Custom)
					{
						switch(theStyle.Appearance)
						{
							case Appearance.Sunken:
								theStyle.SetStyleAttribute("border-top",			string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.Window)));
								theStyle.SetStyleAttribute("border-left",			string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.Window)));
								theStyle.SetStyleAttribute("border-bottom",		string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
								theStyle.SetStyleAttribute("border-right",		string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
								break;

							case Appearance.SunkenLight:
								theStyle.SetStyleAttribute("border-right",		string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.GrayText)));
								break;

							case Appearance.Raised:
								theStyle.SetStyleAttribute("border-top",			string.Format("solid 2px {0} ", System.Drawing.ColorTranslator.ToHtml(SystemColors.GrayText)));
								theStyle.SetStyleAttribute(HtmlTextWriterStyle.Padding, "6px 6px 6px 6px");
								break;

							case Appearance.RaisedLight:
								theStyle.SetStyleAttribute(HtmlTextWriterStyle.Padding, "6px 6px 6px 6px");
								break;

							default:
								theStyle.SetStyleAttribute(HtmlTextWriterStyle.Padding, "6px 5px 6px 6px");
								break;
						}
					}
				}
			}
		}

		#endregion
	}

	#endregion
}
