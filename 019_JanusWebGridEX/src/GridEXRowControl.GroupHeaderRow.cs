/*
 * Writes the HTML for one group header row of the grid as a set of nested tables. The outermost
 * row and cell hold a table whose colgroup sets the overall width. Inside it, one row carries the
 * parent row's indent cells, an optional tree-line cell, and a cell with a styled table. That
 * table's inner two-column table holds the expand/collapse image cell and the caption cell. Every
 * choice of class, image, width and script is driven by the grid's browser flags, visual-style
 * flags, child loading mode and click-registration settings. HtmlTextWriter queues attributes
 * until the next RenderBeginTag, so each AddAttribute call must come right before the tag it
 * targets, and all tags opened here are closed in reverse order at the end.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.Internal;
using Janus.Data;
using Janus.Web.Common;


namespace Janus.Web.GridEX
{
	#region Rows

	/// <summary>
	/// Represents a group header row in the 
	/// <see cref="Janus.Web.GridEX.GridEX">GridEX</see> control.
	/// </summary>
    internal partial class GridEXRowControl : WebControl, INamingContainer, IPostBackEventHandler
    {
		/// <summary>
		/// Renders the whole group header into the writer in one pass. Widths come from the table
		/// control (GetRowWidth, GetGroupTableWidth, GetGroupHeaderOffset) and from the parent
		/// row's control, which writes the matching indent columns and cells.
		/// </summary>
		private void RenderGroupHeaderRow(HtmlTextWriter writer)
		{
			// Without a table control there are no styles or widths to read, so nothing is written
			// at all, not even the outer row.
			if (this.GetTableControl() == null)
				return;

			// The -1 starting values are all overwritten before they are read.
			int innerRowsMarginLef = -1;
			int childWidth = -1;
			int indent = -1;

			// When either visual-style flag is set, the expand/collapse cell is styled from scheme
			// items or resources instead of from the table's group header style classes.
			bool blockedChildren = this.GridEX.HasVisualStyleVersion || this.GridEX.HasDownLevelVisualStyle;
			// Group header style taken from the first GroupRowHeader entry among the table's style
			// classes. It is used only when neither visual-style flag is set.
			GroupRowHeaderStyle groupStyles = (GroupRowHeaderStyle) this.GetTableControl().GetTable().StyleClasses.GetFirst(StyleType.GroupRowHeader);
			GridEXFormatStyle baseStyle = this.RowStyle;

			AddAttributesToRender(writer);

			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			writer.RenderBeginTag(HtmlTextWriterTag.Td);

			// The row and cell tags are already open, so this queued padding, together with the
			// cellpadding, cellspacing, margin and width queued below, lands on the table opened
			// further down.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");

			if (!this.GridEX.AllowRegisterOnClick())
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			}
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");

            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

            if (this.GridEX.AllowRegisterOnClick())
            {
                // With client-side click handling, nested group levels and groups of child tables
                // are shifted one pixel left, likely so their borders overlap the enclosing ones.
                if ((this.Row.Group.Index > 0) || ((this.Row.Table.ParentTable != null)))
                {
                    writer.AddStyleAttribute("MARGIN-LEFT", "-1px");
                }
            }

			// Used only as a switch: the outer table gets an explicit width only when this is
			// positive.
			childWidth = GetGroupTableWidth();

			// Despite its name, this holds the row width reported by the table control; it is the
			// base of every width computed below.
			indent = this.GetTableControl().GetRowWidth();

			// Left margin for the inner rows, one GroupIndent per grouping level, less one level
			// for Outlook2003. For example, with 3 groups and a 16px indent it is 48 in the
			// standard style and 32 in Outlook2003.
			if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
				innerRowsMarginLef = (((JanusCollectionBase) this.Row.Table.Groups).Count - 1) * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
			else
				innerRowsMarginLef = ((JanusCollectionBase) this.Row.Table.Groups).Count * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);

			// Deeper groups start further right, so their share is removed. Continuing the
			// example, group index 1 drops 48 to 32.
			if (this.Row.Group.Index != 0)
				innerRowsMarginLef -= this.Row.Group.Index * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);

			// The explicit pixel width, row width plus margin, is written for every browser except
			// IE before IE8.
			if (!this.GridEX.IsIE || this.GridEX.IsIE8)
			{
				if (childWidth > 0)
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(indent + innerRowsMarginLef).ToString());
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			// The colgroup is emitted only when client clicks are registered and the browser is
			// not an IE older than 8. It holds the parent's indent columns, an Indent-wide column
			// when the parent is a record row, and one column as wide as the outer table.
			if (this.GridEX.AllowRegisterOnClick())
			{
				if (!this.GridEX.IsIE || this.GridEX.IsIE8)
				{
					writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
					if (row.ParentRow != null)
					{
						row.ParentRow.RowControl.WriteChildIndentColumns(writer);
					}

					if ((row.ParentRow != null) && (row.ParentRow.RowType == RowType.Record))
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Width, this.GridEX.Indent.ToString());
						writer.RenderBeginTag(HtmlTextWriterTag.Col);
						writer.RenderEndTag();
					}

					writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(indent + innerRowsMarginLef).ToString());
					writer.RenderBeginTag(HtmlTextWriterTag.Col);
					writer.RenderEndTag();
					writer.RenderEndTag();
				}
			}

			int width;
			int groupOffset;
			GridEXFormatStyle groupHeaderActionStyle;
			GridEXFormatStyle groupHeaderActionJunctionStyle;
            string srcImage, srcImgClientFilter, srcImageAndDesigner, strAlign, strBorder, srcImgClientFilter2;
            GridEXFormatStyle groupHeaderActionStyle2;
			int count;
			string[] infoProperties;
			string[] infoRangeProperties;
			string[] infoPropertiesImags;
			string[] infoRangePropertiesImgs;

			GridEXFormatStyle groupHeaderChildStyle;

			// A nested group copies the row style's font size onto the row that holds the indent
			// cells, but only when a size is set.
			if (row.ParentRow != null)
			{
				FontUnit valSource = baseStyle.Font.Size;
				if (!valSource.IsEmpty) { writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, baseStyle.Font.Size.ToString()); }
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			if (row.ParentRow != null)
			{
				// RowBeingRendered is set to this row only while the parent writes its indent
				// cells, then cleared. Code reading it during that call sees this row, and code
				// running later sees null.
				this.GetTableControl().RowBeingRendered = this.row;
				row.ParentRow.RowControl.WriteChildIndentCells(writer);
				this.GetTableControl().RowBeingRendered = null;
			}

			// When the parent is a record row, a tree-line cell fills the extra Indent column
			// declared in the colgroup above.
			if ((row.ParentRow != null) && (row.ParentRow.RowType == RowType.Record))
            {
				besideOwnRow = true;
				WriteTreeLineCell(writer);
				besideOwnRow = true;
            }

			// The first padding goes on the cell opened next. The second is queued for the styled
			// table inside it, along with the alignment, cellpadding, cellspacing and id added
			// below.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");

			if (!((this.GridEX.HasVisualStyleVersion || this.GridEX.HasDownLevelVisualStyle)))
			{
				writer.AddStyleAttribute("HORIZONTAL-ALIGN", "center");
			}

			if (!this.GridEX.AllowRegisterOnClick())
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
			}
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");

			writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");

			// With client clicks, the table gets the id "G" plus the table's client key, so client
			// script can find it.
			if (this.GridEX.AllowRegisterOnClick())
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("G{0}", this.Row.Table.GetClientKey()));
			}

			writer.RenderBeginTag(HtmlTextWriterTag.Table);

			// The styled table's class follows a precedence: a selected row uses the selected
			// style class. In design mode, or when neither client nor server click registration is
			// allowed, the row style is written inline. Otherwise the row style's class name is
			// used.
			if (this.Row.Selected)
				writer.AddAttribute(HtmlTextWriterAttribute.Class, GetSelectedStyleClass().ClassName);
			else if ((this.GridEX.IsDesignMode()) || ((!this.GridEX.AllowRegisterOnClick()) && (!this.GridEX.AllowRegisterServerOnClick())))
				this.row.StyleClass.AddDesignStyleAttributes(writer);
			else
				writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);

			// The row tag gets the numeric value of RowType.GroupHeader as its type attribute,
			// along with any attributes from AddRowTableAttributes.
			writer.AddAttribute(HtmlTextWriterAttribute.Type, ((int) RowType.GroupHeader).ToString());
			AddRowTableAttributes(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Tr);

			// This pattern repeats for the inner table: padding on the cell, then padding,
			// spacing, an optional -1px left margin and, with the down-level style, a 100% height
			// on the table.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
			writer.RenderBeginTag(HtmlTextWriterTag.Td);
			writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");

            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");

			if (this.GridEX.AllowRegisterOnClick())
			{
				writer.AddStyleAttribute("MARGIN", "0px 0px 0px -1px");
			}

			if (this.GridEX.HasDownLevelVisualStyle)
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());

			writer.RenderBeginTag(HtmlTextWriterTag.Table);
			// The inner table has two columns: a GroupIndent-wide one for the expand/collapse cell
			// and one for the caption.
			writer.RenderBeginTag(HtmlTextWriterTag.Colgroup);
			writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(GridEXHelper.GetUnitValue(this.GridEX.GroupIndent)).ToString());
			writer.RenderBeginTag(HtmlTextWriterTag.Col);
			writer.RenderEndTag();

			// Caption column width is row width plus inner margin minus one indent, plus the
			// header offset when strict group rendering is on. For example, 500 + 32 - 16 gives
			// 516px.
			width = (innerRowsMarginLef + indent) - GridEXHelper.GetUnitValue(this.GridEX.GroupIndent) + (this.GridEX.RenderGroupRowsInStrictMode ? this.GetTableControl().GetGroupHeaderOffset(this.Row.Group.Index) : 0);
			writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(width).ToString());

			// The first group level needs no offset. Deeper levels are offset by index times
			// GroupIndent, so index 2 with a 16px indent gives 32, plus the strict-mode header
			// offset under IE.
			if (this.Row.Group.Index != 0)
			{
				groupOffset = this.Row.Group.Index * GridEXHelper.GetUnitValue(this.GridEX.GroupIndent);
				if (this.GridEX.IsIE)
					groupOffset += this.GridEX.RenderGroupRowsInStrictMode ? this.GetTableControl().GetGroupHeaderOffset(this.Row.Group.Index) : 0;
				writer.AddAttribute("MARGIN-LEFT", groupOffset.ToString());
			}
			writer.RenderBeginTag(HtmlTextWriterTag.Col);
			writer.RenderEndTag();

			writer.RenderEndTag();

			{
				// The row style's font size, and outside IE its height, go on the row that holds
				// the two cells, only when each is set.
				FontUnit valSource = baseStyle.Font.Size;
				if (!valSource.IsEmpty) { writer.AddStyleAttribute(HtmlTextWriterStyle.FontSize, baseStyle.Font.Size.ToString()); }
				if (!this.GridEX.IsIE)
				{
					Unit valSource0 = baseStyle.Height;
					if (!valSource0.IsEmpty) { writer.AddStyleAttribute(HtmlTextWriterStyle.Height, baseStyle.Height.ToString()); }
				}
				writer.RenderBeginTag(HtmlTextWriterTag.Tr);

				// With children loaded together with the page, the expand cell gets the name "GR".
				// This attribute and those queued up to the Td below all land on that cell.
				if (this.GridEX.ChildLoadingMode == ChildLoadingMode.OnPageLoad)
					writer.AddAttribute(HtmlTextWriterAttribute.Name, "GR");


				// With a visual style, the expand cell is GroupIndent wide. Its look comes from
				// the down-level resource style, from scheme item classes, or from resource class
				// names, with a separate choice for Outlook2003.
				if (blockedChildren)
				{
					srcImage = string.Empty;
					writer.AddStyleAttribute(HtmlTextWriterStyle.Width, this.GridEX.GroupIndent.ToString());

					if (this.GridEX.HasDownLevelVisualStyle)
					{
						groupHeaderActionStyle = new GridEXFormatStyle();
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							this.GridEX.ResourceManager().a(groupHeaderActionStyle, GridEXSchemeElement.GroupHeaderActionOutlook2003);
						else
							this.GridEX.ResourceManager().a(groupHeaderActionStyle, GridEXSchemeElement.GroupHeaderAction);
						groupHeaderActionStyle.AddAttributesToRender(writer);
					}
					else if (this.GridEX.HasSchemeItems)
					{
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							srcImage = this.GridEX.SchemeItems[GridEXSchemeItem.GroupHeaderActionOutlook2003];
						else
							srcImage = this.GridEX.SchemeItems[GridEXSchemeItem.GroupHeaderAction];
					}
					else
					{
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
							srcImage = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupHeaderActionOutlook2003);
						else
							srcImage = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupHeaderAction);
					}

					// A collapsed group in a style other than Outlook2003 also gets the junction
					// look: the junction class is appended to the class list, or else the junction
					// style's bottom border is used as a right border.
					if ((this.Row.Expanded == false) && (this.GridEX.GroupRowVisualStyle != GroupRowVisualStyle.Outlook2003))
					{
						if (this.GridEX.HasSchemeItems)
							srcImage += " " + this.GridEX.SchemeItems[GridEXSchemeItem.GroupHeaderActionJunction];
						else
						{
							groupHeaderActionJunctionStyle = new GridEXFormatStyle();
							this.GridEX.ResourceManager().a(groupHeaderActionJunctionStyle, GridEXSchemeElement.GroupHeaderActionJunction);
							if (groupHeaderActionJunctionStyle.BorderBottom != "")
								writer.AddStyleAttribute("BORDER-RIGHT", groupHeaderActionJunctionStyle.BorderBottom);
						}
					}

					// The class attribute is skipped when no class name was gathered, as in the
					// down-level branch for expanded rows.
					if (srcImage != "")
						writer.AddAttribute(HtmlTextWriterAttribute.Class, srcImage);

				}
				else if ((this.GridEX.IsDesignMode()) || ((!this.GridEX.AllowRegisterOnClick()) && (!this.GridEX.AllowRegisterServerOnClick())))
					groupStyles.AddControlStyleAttributes(writer);
				else
				{
					if (this.Row.Expanded)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, groupStyles.ClassNameControl);
						// For an expanded group whose control style's Z() is true, the cell width
						// is the group style indent minus one pixel, so 16 gives 15px. A
						// non-positive indent gives 0px.
						if (groupStyles.controlStyle.Z())
						{
							if (GridEXHelper.GetUnitValue(groupStyles.indent) > 0)
							{
								writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(GridEXHelper.GetUnitValue(groupStyles.indent) - (1)).ToString());
							}
							else
							{
								writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel((0)).ToString());
							}
						}
					}
					else
						writer.AddAttribute(HtmlTextWriterAttribute.Class, groupStyles.ClassAltNameExpandandShowTree);
				}

				// The whole expand cell toggles the group on click when groups are expandable and
				// client clicks are registered. The script asks for the opposite of the current
				// state.
				if ((this.GridEX.ExpandableGroups == InheritableBoolean.True) && (this.GridEX.AllowRegisterOnClick()))
				{
					if (this.Row.Expanded)
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.GetExpandCollapseScript("COLLAPSE"));
					else
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.GetExpandCollapseScript("EXPAND"));
				}

				writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				// Loading children on demand, or having no client click registration, takes this
				// path: the image sits in a block span. Otherwise the image is rendered by the
				// later branch, which always shows the collapse image only when loaded with the
				// page and expanded.
				if ((this.GridEX.ChildLoadingMode == ChildLoadingMode.OnDemand) || (!this.GridEX.AllowRegisterOnClick()))
				{
					switch (this.GridEX.GroupRowVisualStyle)
					{
						default:
							writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
							break;

					}

					writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
					// Without a visual style, an expanded group's span gets the class from d()
					// unless the control style's Z() is true.
					if ((!((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))) && (this.Row.Expanded == true))
					{
						if (!groupStyles.controlStyle.Z())
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, groupStyles.d());
						}
					}
					writer.RenderBeginTag(HtmlTextWriterTag.Span);

					if (this.GridEX.IsIE)
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");

						if (this.GridEX.GroupRowVisualStyle != GroupRowVisualStyle.Outlook2003)
							writer.AddAttribute(HtmlTextWriterAttribute.Align, "bottom");

						// The image source follows a fallback order: GroupCollapseImage if set. If
						// not, Outlook2003 uses CollapseImageUrl, a visual style without scheme
						// items uses the resource collapse image, and anything else uses
						// OpenedImageUrl. The expand case mirrors this with the expand and closed
						// images.
						if (this.Row.Expanded)
						{
							if ((this.GridEX.GroupCollapseImage.Length == 0) && (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003))
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.CollapseImageUrl);
							else
							{
								srcImgClientFilter = this.GridEX.GroupCollapseImage;
								if (srcImgClientFilter.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImgClientFilter = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupCollapseFilterImage);
										else
											srcImgClientFilter = this.GridEX.OpenedImageUrl;
									}
									else
										srcImgClientFilter = this.GridEX.OpenedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImgClientFilter);
							}
						}
						else
						{
							if ((this.GridEX.GroupExpandImage.Length == 0) && (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003))
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ExpandImageUrl);
							else
							{
								srcImgClientFilter2 = this.GridEX.GroupExpandImage;
								if (srcImgClientFilter2.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImgClientFilter2 = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupExpandFilterImage);
										else
											srcImgClientFilter2 = this.GridEX.ClosedImageUrl;
									}
									else
										srcImgClientFilter2 = this.GridEX.ClosedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImgClientFilter2);
							}
						}

						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
					}
					else
					{
						// Without client click registration the cell has no onclick, so the image
						// is wrapped in an anchor carrying the toggle script and a cursor style.
						// The anchor is closed below under the same condition to keep the tags
						// balanced.
						if (!this.GridEX.AllowRegisterOnClick())
						{
							if (this.Row.Expanded)
								writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.GetExpandCollapseScript("COLLAPSE"));
							else
								writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.GetExpandCollapseScript("EXPAND"));

							writer.AddStyleAttribute("CURSOR", this.GridEX.BrowserSpecificValue);
							writer.RenderBeginTag(HtmlTextWriterTag.A);
						}

						writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
						writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");

						// Outside IE the fallback is shorter: Outlook2003 always uses the collapse
						// or expand URL, ignoring custom images, and the other styles use the
						// custom image or else the opened or closed URL.
						if (this.Row.Expanded)
						{
							if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.CollapseImageUrl);
							else
							{
								if (this.GridEX.GroupCollapseImage.Length == 0)
									writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.OpenedImageUrl);
								else
									writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.GroupCollapseImage);
							}
						}
						else
						{
							if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ExpandImageUrl);
							else
							{
								if (this.GridEX.GroupExpandImage.Length == 0)
									writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ClosedImageUrl);
								else
									writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.GroupExpandImage);
							}
						}

						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
						if (!this.GridEX.AllowRegisterOnClick())
						{
							writer.RenderEndTag();	// A
						}
					}

					writer.RenderEndTag();	// Span
				}
				else
				{
					if (this.GridEX.IsIE)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
						writer.RenderBeginTag(HtmlTextWriterTag.Span);
						writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
						writer.AddAttribute(HtmlTextWriterAttribute.Align, "bottom");

						// Here the collapse image is used only when children load with the page
						// and the row is expanded. Any other loading mode shows the expand image
						// even for an expanded row.
						if ((this.GridEX.ChildLoadingMode == ChildLoadingMode.OnPageLoad) && (this.Row.Expanded))
						{
							if ((this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003) && (this.GridEX.GroupCollapseImage.Length == 0))
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.CollapseImageUrl);
							else
							{
								srcImage = this.GridEX.GroupCollapseImage;
								if (srcImage.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImage = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupCollapseFilterImage);
										else
											srcImage = this.GridEX.OpenedImageUrl;
									}
									else
										srcImage = this.GridEX.OpenedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImage);
							}
						}
						else
						{
							if ((this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003) && (this.GridEX.GroupExpandImage.Length == 0))
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ExpandImageUrl);
							else
							{
								srcImgClientFilter = this.GridEX.GroupExpandImage;
								if (srcImgClientFilter.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImgClientFilter = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupExpandFilterImage);
										else
											srcImgClientFilter = this.GridEX.ClosedImageUrl;
									}
									else
										srcImgClientFilter = this.GridEX.ClosedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImgClientFilter);
							}
						}

						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();

						writer.RenderEndTag();	// Span
					}
					else
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px 0px 0px 0px");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
						writer.RenderBeginTag(HtmlTextWriterTag.Span);
						writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
						writer.AddAttribute(HtmlTextWriterAttribute.Align, "bottom");

						// Outside IE the choice depends only on expansion, with the same resource
						// fallback as the IE path.
						if (this.Row.Expanded)
						{
							if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.CollapseImageUrl);
							else
							{
								srcImgClientFilter2 = this.GridEX.GroupCollapseImage;
								if (srcImgClientFilter2.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImgClientFilter2 = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupCollapseFilterImage);
										else
											srcImgClientFilter2 = this.GridEX.OpenedImageUrl;
									}
									else
										srcImgClientFilter2 = this.GridEX.OpenedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImgClientFilter2);
							}
						}
						else
						{
							if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Outlook2003)
								writer.AddAttribute(HtmlTextWriterAttribute.Src, this.GridEX.ExpandImageUrl);
							else
							{
								srcImageAndDesigner = this.GridEX.GroupExpandImage;
								if (srcImageAndDesigner.Length == 0)
								{
									if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
									{
										if (!(this.GridEX.HasSchemeItems))
											srcImageAndDesigner = this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupExpandFilterImage);
										else
											srcImageAndDesigner = this.GridEX.ClosedImageUrl;
									}
									else
										srcImageAndDesigner = this.GridEX.ClosedImageUrl;
								}

								writer.AddAttribute(HtmlTextWriterAttribute.Src, srcImageAndDesigner);
							}
						}

						writer.RenderBeginTag(HtmlTextWriterTag.Img);
						writer.RenderEndTag();
						writer.RenderEndTag();	// Span
					}
				}

				writer.RenderEndTag();	// Td
				
				// Caption cell styling: a visual style picks the standard or Outlook2003 child
				// style from the down-level resources, scheme items or resource class names, and
				// aligns text right for right-to-left grids.
				if ((this.GridEX.HasVisualStyleVersion) || (this.GridEX.HasDownLevelVisualStyle))
				{
					if (this.GridEX.RightToLeft)
						writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "right");

					if (this.GridEX.HasDownLevelVisualStyle)
					{
						groupHeaderActionStyle2 = new GridEXFormatStyle();
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
							this.GridEX.ResourceManager().a(groupHeaderActionStyle2, GridEXSchemeElement.GroupHeaderChild);
						else
							this.GridEX.ResourceManager().a(groupHeaderActionStyle2, GridEXSchemeElement.GroupHeaderChildOutlook2003);
						groupHeaderActionStyle2.AddAttributesToRender(writer);
					}
					else if (this.GridEX.HasSchemeItems)
					{
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.SchemeItems[GridEXSchemeItem.GroupHeaderChild]);
						else
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.SchemeItems[GridEXSchemeItem.GroupHeaderChildOutlook2003]);
					}
					else
					{
						if (this.GridEX.GroupRowVisualStyle == GroupRowVisualStyle.Standard)
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupHeaderChild));
						else
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.GridEX.ResourceManager().a(GridEXSchemeElement.GroupHeaderChildOutlook2003));
					}
				}
				else
				{
					// Without a visual style, a row style whose Z() is false uses the child class
					// name at run time. In design mode it gets the gradient color and center or
					// right alignment written inline, and the row's class name is used otherwise.
					if (!this.RowStyle.Z())
					{
						if (this.GridEX.IsDesignMode() == false)
						{
							writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ChildClassName);
						}
						else
						{
							groupHeaderChildStyle = this.RowStyle;
							Janus.Web.GridEX.Internal.InternalStyleBase.GetGradientColor(groupHeaderChildStyle, this.GridEX.RightToLeft);
							if (this.GridEX.RightToLeft == false)
							{
								groupHeaderChildStyle.SetStyleAttribute("TEXT-ALIGN", "center");
							}
							else
							{
								groupHeaderChildStyle.SetStyleAttribute("TEXT-ALIGN", "right");
							}
							groupHeaderChildStyle.AddAttributesToRender(writer);
						}
					}
					else
					{
						writer.AddAttribute(HtmlTextWriterAttribute.Class, this.row.StyleClass.ClassName);
					}
				}

				writer.RenderBeginTag(HtmlTextWriterTag.Td);
				// The group row selector is written inside the caption cell, before the block span
				// that holds the caption text.
				WriteGroupRowSelector(writer, this.GetTableControl().GetTable());
				writer.AddStyleAttribute("DISPLAY", "block");
				writer.RenderBeginTag(HtmlTextWriterTag.Span);

				// The checkbox is rendered only when both IsIE and IsIE8 are true. Its click posts
				// back through __doPostBack only when the table control supports up-level scripts.
				if ((this.GridEX.IsIE) && (this.GridEX.IsIE8))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");

					writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
					if (this.Row.IsChecked)
						writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");

					if (JanusClient.SupportsUpLevelScripts(this.GetTableControl()))
						writer.AddAttribute(HtmlTextWriterAttribute.Onclick, string.Format("javascript:__doPostBack(\'{0}{1}\',\'SCHECK{1}\'+document.getElementById(\'{2}\').__COUNT + document.getElementById(\'{3}\').checked);", this.GetTableControl().GetGroupedRowWidth(), this.Row.Table.GetClientKey(), this.GridEX.ClientID, this.Row.GetRecordCount()));

					writer.RenderBeginTag(HtmlTextWriterTag.Input);
					writer.RenderEndTag();
				}

				// Caption text order: the nested spacer if non-empty, the group prefix, the
				// resolved group image if any, the caption, and then optional counts, separated by
				// non-breaking spaces.
				strAlign = this.GetNestedGroupCaptionSpacer(this.GridEX.GroupIndent);
				if (strAlign.Length > 0)
					writer.Write(strAlign);

				writer.Write(this.Row.Group.GroupPrefix);
				writer.Write("&nbsp;");

				strBorder = this.Row.ResolvedGroupImage;

				if (!String.IsNullOrEmpty(strBorder))
				{
					writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
					writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");

					writer.AddAttribute(HtmlTextWriterAttribute.Src, strBorder);
					writer.RenderBeginTag(HtmlTextWriterTag.Img);
					writer.RenderEndTag();
					writer.Write("&nbsp;");
				}

				writer.Write(this.Row.GroupCaption);
				writer.Write("&nbsp;");

				// The condition count appears only when enabled and positive, as the number
				// directly followed by the title, for example "3" plus the title.
				if (this.Row.Table.ShowGroupConditionCount)
				{
					count = this.Row.GroupConditionCount;
					if (count > 0)
					{
						writer.Write(String.Format("{0}{1}", count, this.Row.Table.GroupConditionCountTitle));
						writer.Write("&nbsp;");
					}
				}

				// Complete group info is used only when every child record is on this page. Broken
				// info is used otherwise, and only under IE. Template texts split on '|' must have
				// exactly 2 (count) or 4 (range) parts, or nothing is written.
				if (this.Row.Table.CompleteGroupInfo != GroupInfo.None || this.Row.Table.BrokenGroupInfo != GroupInfo.None)
				{
					if ((this.Row.Table.CompleteGroupInfo != GroupInfo.None) && (this.Row.AllChildRecordsInPage))
					{
						if (this.Row.Table.CompleteGroupInfo == GroupInfo.Count)
						{
							// The record count goes between the two parts, so "(|)" with 7 records
							// writes "(7)".
							infoProperties = this.Row.Table.GroupCountInfoText.Split('|');
							if (infoProperties.Length == 2)
							{
								writer.Write(String.Format("{0}{1}{2}", infoProperties[0], this.Row.GetRecordCount(), infoProperties[1]));
							}
						}
						else
						{
							infoRangeProperties = this.Row.Table.GroupRangeInfoText.Split('|');
							if (infoRangeProperties.Length == 4)
							{
								writer.Write(String.Format("{0}{1}{2}{1}{3}{4}", infoRangeProperties[0], infoRangeProperties[1], this.Row.GetRecordCount(), infoRangeProperties[2], infoRangeProperties[3]));
							}
						}
					}
					else if ((this.Row.Table.BrokenGroupInfo != GroupInfo.None) && (this.GridEX.IsIE))
					{
						if (this.Row.Table.BrokenGroupInfo == GroupInfo.Count)
						{
							infoPropertiesImags = this.Row.Table.GroupCountInfoText.Split('|');
							if (infoPropertiesImags.Length == 2)
							{
								writer.Write(String.Format("{0}{1}{2}", infoPropertiesImags[0], this.Row.GetRecordCount(), infoPropertiesImags[1]));
							}
						}
						else
						{
							// A broken range spans pages: the parts wrap the first and last record
							// numbers on this page and the table's total, so "|-| of |" with 11,
							// 20 and 35 writes "11-20 of 35".
							infoRangePropertiesImgs = this.Row.Table.GroupRangeInfoText.Split('|');
							if (infoRangePropertiesImgs.Length == 4)
							{
								writer.Write(String.Format("{0}{1}{2}{3}{4}{5}{6}", infoRangePropertiesImgs[0], this.GetFirstRecordNumberInPage(), infoRangePropertiesImgs[1], this.GetLastRecordNumberInPage(), infoRangePropertiesImgs[2], this.Row.GetRecordCount(this.GetTableControl().GetTable()), infoRangePropertiesImgs[3]));
							}
						}
					}
				}

				// Tags close in reverse of opening: the caption span and cell, the inner row and
				// table, then the styled table's cell, row and table, and finally the outer
				// table's cell, row and the outermost cell and row.
				writer.RenderEndTag();		// Span

				writer.RenderEndTag();		// Td
				writer.RenderEndTag();		// Tr
				writer.RenderEndTag();		// Table
				writer.RenderEndTag();		// Td

				writer.RenderEndTag();		// Tr
				writer.RenderEndTag();		// Table
				writer.RenderEndTag();		// Td
				writer.RenderEndTag();		// Tr

				writer.RenderEndTag();		// Table
				writer.RenderEndTag();		// Td
				writer.RenderEndTag();		// Tr
			}
        }

    }


	#endregion



}
