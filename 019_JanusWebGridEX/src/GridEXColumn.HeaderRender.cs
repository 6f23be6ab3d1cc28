namespace Janus.Web.GridEX {
    using System;
    using System.Drawing.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Janus.Web.GridEX.Data;
    using Janus.Web.GridEX.StyleLayout;
    using Janus.Web.GridEX.Design;
    using System.Globalization;
    using System.Drawing.Drawing2D;
    using Janus.Data;
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;

    public partial class GridEXColumn {
        #region helpers
        private void RenderHeaderSelector(HtmlTextWriter writer) {
          writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
          if (!GridEX.IsXPStyle()) {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "13px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "13px");
          }
          else {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "16px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "16px");
          }
          if (!GridEX.AllowRegisterOnClick()) {
            writer.AddAttribute(HtmlTextWriterAttribute.Onclick, GetHeaderPostBackScript("SelectUnselectAllRows"));
          }
          else {
            bool isPostBack = GridEX.R;
            if (isPostBack) {
              writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
                String.Format("e(0,1,2);__doPostBack('{2}','SelectUnselectAllRows');", 
                GetClientName(), Table.GetClientKey(), GridEX.ClientID));
            }
            else {
              writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
                String.Format("e(0,1,2);__doPostBack('{2}','SelectUnselectAllRows');", 
                GetClientName(), Table.GetClientKey(), GridEX.ClientID));
            }
          }

          if (Table.ParentTable == null) {
            if (GridEX.HeaderSelectorMode == HeaderSelectorMode.SelectAllRows && Table.AreAllPageRecordsChecked() ||
                (GridEX.HeaderSelectorMode == HeaderSelectorMode.SelectPage && Table.AreAllPageRecordsChecked())) {
              writer.AddAttribute(HtmlTextWriterAttribute.Checked, String.Empty);
            }
          }
          else {
            if (GridEX.HeaderSelectorMode == HeaderSelectorMode.SelectAllRows) {
              if (Table.headersBeforeRow != null) {
                JanusTableRow row = BoundRowHelper.GetChildTableRow(Table.headersBeforeRow.a(), Table);
                if (row != null && row.IsChecked) {
                  writer.AddAttribute(HtmlTextWriterAttribute.Checked, String.Empty);
                }
              }
            }
            else {
              if (Table.headersBeforeRow != null) {
                JanusTableRow row = BoundRowHelper.GetChildTableRow(Table.headersBeforeRow.a(), Table);
                if (row != null) {
                  int countChecked = GridEX.GetCheckedChildRowsOfTable(row, Table).Length;
                  int count = GridEX.GetChildRowsOfTable(row, Table).Length;
                  if (countChecked == count) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Checked, String.Empty);
                  }
                }
              }
            }
          }
          writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
          writer.RenderBeginTag(HtmlTextWriterTag.Input);
          writer.RenderEndTag();
        }

        internal void Render(HtmlTextWriter writer, GridEXFormatStyle offHeaderStyle, int level, int columnCount, 
            bool renderHighlightStyle) {
            
            try {
                // style provided at table level
                GridEXFormatStyle headerStyle = new GridEXFormatStyle(offHeaderStyle);
                // style provided at desing time
                headerStyle.MergeWith((Style)this.HeaderStyle);

                int process = Visible && (IsGrouped || IsSorted) ? 1 : 0;
                Boolean useImage = process != 0;
                if (Visible && ActAsSelector && !ShowRowSelector && UseHeaderSelector) {
                  writer.AddAttribute(HtmlTextWriterAttribute.Align, "center");
                }
                else if (String.Compare(HeaderAlignment, "Left", true, CultureInfo.InvariantCulture) != 0) {
                  writer.AddAttribute(HtmlTextWriterAttribute.Align, HeaderAlignment);
                }

                if (useImage ||
                    this.SortIndicator != Janus.Web.GridEX.SortIndicator.None) {
                    if (this.SortIndicator != Janus.Web.GridEX.SortIndicator.Automatic ||
                        useImage) {
                        writer.AddStyleAttribute("filter", " ");
                    }
                }

                // add column logical id
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.GetClientName());
                // add column index attribute
                writer.AddAttribute("index", this.Position.ToString());

                if (columnCount != -1) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "TD");
                    if (Table.GridEX.Hierarchical && Table.ResolveRowHeaders() ==
                        InheritableBoolean.False && Table.CellLayoutMode == CellLayoutMode.UseColumns) {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.PaddingLeft, "0px");
                    }
                }

                if (Visible) {
                    if (renderHighlightStyle) {
                        writer.AddAttribute(HtmlTextWriterAttribute.Class, "headerhover");
                    }
                }

                this.AddHeaderAttributes(writer, level);
                ((IStyleLayout)this.HeaderStyleLayout).ApplyStyle(writer);

                if (!this.GridEX.AllowRegisterOnClick() && Visible && AllowSort) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, 
                        this.GetHeaderPostBackScript("GridEX_PopupMenu"));
                }                

                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (this.GridEX.HasSchemeItems) {
                  if (this.GridEX.HasVisualStyleVersion) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, ((IStyleLayout)this.HeaderStyleLayout).StyleOwner.CssNameMZ);
                  }
                  this.AddHeaderStyleAttributes(writer, columnCount, renderHighlightStyle);
                  writer.RenderBeginTag(HtmlTextWriterTag.Div);
                }

                bool tmp = this.kv;

                if (this.GridEX.IsCustom && IsSorted)
                    this.kv = true;

                this.AddHeaderStyleAttributes(writer, columnCount, renderHighlightStyle);

                ((IStyleLayout)this.HeaderStyleLayout).ApplyChildStyle(writer);

                if (UseHeaderSelector && !ActAsSelector) {
                    writer.AddStyleAttribute("filter", " ");
                }

                if (this.GridEX.IsCustom || this.GridEX.HasSchemeItems) {
                    this.kv = tmp;
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Span);

                if (!this.GridEX.AllowRegisterOnClick() && Visible && AllowGroup) {
                    writer.AddStyleAttribute("width", Unit.Pixel(12).ToString());
                    writer.AddAttribute(HtmlTextWriterAttribute.Onclick, 
                        this.GetHeaderPostBackScript("Group"));
                    writer.RenderBeginTag(HtmlTextWriterTag.A);

                    if (ColumnSet != null && RowSpan > 1) {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(11).ToString());
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(11).ToString());
                    }

                    writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, groupImageUrl);
                    writer.RenderBeginTag(HtmlTextWriterTag.Img);   
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                }

                if (Visible && UseHeaderSelector && ShowRowSelector) {
                    // renders checkbox header
                    this.RenderHeaderSelector(writer);
                    writer.Write("No");
                }
                if (Visible && (!UseHeaderSelector || (UseHeaderSelector && !ActAsSelector))) {
                    // renders the header image
                    string strHeaderImageURL = this.ResolvedHeaderImage;
                    if (!String.IsNullOrEmpty(strHeaderImageURL)) {
                        writer.AddAttribute(HtmlTextWriterAttribute.Src, strHeaderImageURL);
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, HeaderImageAlignment);
                        writer.RenderBeginTag(HtmlTextWriterTag.Img);
                        writer.RenderEndTag();
                        writer.Write(' ');
                    }
                    // renders the header text
                    if (Caption.Length > 0) {
                        writer.Write(Caption);
                    }
                    else {
                        if (columnSet != null && this.GridEX.HasSchemeItems) {
                            writer.Write("No");
                        }
                    }
                }
                else if (Visible && ActAsSelector && UseHeaderSelector) {
                    this.RenderHeaderSelector(writer);
                }
                writer.RenderEndTag();

                if (process != 0 || 
                    this.SortIndicator != Janus.Web.GridEX.SortIndicator.None) {
                    if (this.SortIndicator != Janus.Web.GridEX.SortIndicator.Automatic ||
                        process != 0) {
                        SortOrder csh = this.SortOrder;
                        
                        if (!this.GridEX.IsCustom)
                        {
                            writer.AddStyleAttribute("vertical-align", "middle");
                        }
                        if (!this.GridEX.IsIE) {
                            if (this.GridEX.IsCustom || this.GridEX.HasSchemeItems) {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
                            }
                            else {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline-block");
                            }                            
                        }
                        writer.AddStyleAttribute(HtmlTextWriterStyle.WhiteSpace, " ");
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(13).ToString());
                        writer.RenderBeginTag(HtmlTextWriterTag.Span);

                        writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                        writer.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
                        writer.AddAttribute("galleryImg", "no");

                        if (ColumnSet != null) {
                            writer.AddAttribute(HtmlTextWriterAttribute.Height, "13px");
                            if (RowSpan > 1 && ColSpan == 1) {
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
                                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(15).ToString());
                            }
                        }
                        writer.AddAttribute(HtmlTextWriterAttribute.Width, "12");

                        string imageURL = String.Empty;
                        if (this.SortIndicator == Janus.Web.GridEX.SortIndicator.Automatic)
                        {
                            if (csh == Janus.Web.GridEX.SortOrder.Ascending)
                            {
                                imageURL = this.GridEX.GetAscendingSortImageUrl();
                            }
                            else if (csh == Janus.Web.GridEX.SortOrder.Descending)
                            {
                                imageURL = this.GridEX.GetDescendingSortImageUrl();
                            }
                        }
                        else if (this.SortIndicator == Janus.Web.GridEX.SortIndicator.Ascending)
                        {
                            imageURL = this.GridEX.GetAscendingSortImageUrl();
                        }
                        else if (this.SortIndicator == Janus.Web.GridEX.SortIndicator.Descending)
                        {
                            imageURL = this.GridEX.GetDescendingSortImageUrl();
                        }

                        writer.AddAttribute(HtmlTextWriterAttribute.Src, imageURL);

                        writer.RenderBeginTag(HtmlTextWriterTag.Img);
                        writer.RenderEndTag();
                        writer.RenderEndTag();
                    }
                }

                if (this.GridEX.HasSchemeItems) {
                  writer.RenderEndTag();
                }

                writer.RenderEndTag();
            }
            catch (Exception ex) {
                throw ex;
            }
        }
        #endregion
    }
}
