// Group-footer cell style class GroupFooterCellStyle: the writers of another version, which read that version's painting context
// (its row header and group-by box styles, colour scheme, column-set borders, design wrapper class) and style
// members this version has not. They are left out of the build (named in the project).
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using Janus.Data;

namespace Janus.Web.GridEX.Internal
{
    internal partial class GroupFooterCellStyle
    {
        private Color GetBackColor (GridEXFormatStyle style)
        {
            if (style.BackColor != Color.Empty) {
                return style.BackColor;
            }

            if (f.Row != null) {
                if (! f.Row.HeaderStyle.BackColor.IsEmpty) {
                    return f.Row.HeaderStyle.BackColor;
                }
            }

            InternalStyleBase rowstyle = f.Row != null ? f.Row.GroupByBox : null;
            if (rowstyle != null) {
                return rowstyle.Style.BackColor;
            }
            return Color.Empty;
        }

        private void ApplyAppearance (GridEXFormatStyle style)
        {
            if (This.GridEX.aw() || This.GridEX.af())
            {
                if (f.Style.UseSkinBackground == InheritableBoolean.True)
                    style.SetStyleAttribute("backgroundImage", "none");

                if (style.Appearance != Appearance.Custom || string.IsNullOrEmpty(style.CssClass))
                    style.Appearance = Appearance.Empty;
            }

            if (style.Appearance != Appearance.Custom)
            {
                switch (style.Appearance)
                {
                    case Appearance.Sunken:
                    case Appearance.Raised:
                        style.SetStyleAttribute("borderTopColor", style.GetBorderTopColor());
                        style.SetStyleAttribute("borderLeftColor", style.GetBorderLeftColor());
                        style.SetStyleAttribute("borderBottomColor", style.GetBorderBottomColor());
                        style.SetStyleAttribute("borderRightColor", style.GetBorderRightColor());
                        style.SetStyleAttribute("borderStyle", "solid");
                        break;

                    case Appearance.SunkenLight:
                        style.SetStyleAttribute("borderTopColor", style.GetBorderTopColor());
                        style.SetStyleAttribute("borderBottomColor", style.GetBorderBottomColor());
                        style.SetStyleAttribute("borderRightColor", style.GetBorderRightColor());
                        style.SetStyleAttribute("borderStyle", "solid solid solid none");
                        break;

                    case Appearance.RaisedLight:
                        style.SetStyleAttribute("borderRightColor", style.GetBorderRightColor());
                        style.SetStyleAttribute("borderTopColor", style.GetBorderTopColor());
                        style.SetStyleAttribute("borderBottomColor", style.GetBorderBottomColor());
                        style.SetStyleAttribute("borderLeftColor", style.GetBorderLeftColor());
                        style.SetStyleAttribute("borderStyle", "solid solid solid none");
                        break;

                    default:
                        {
                            if (Column.ColumnSet != null) {
                                if (Column.ColumnSetRow + Column.RowSpan == Column.Table.ColumnSetRowCount) {
                                    style.SetStyleAttribute("borderBottomColor", f.Style[SR.ColorScheme.BorderLines].ToString ());
                                }

                                if (Column.Table.ColumnSets.srg == Column.ColumnSet.Position) {
                                    if (Column.ColumnSetColumn == Column.ColumnSet.ColumnCount || Column.ColumnSetColumn + Column.ColSpan == Column.ColumnSet.ColumnCount) {
                                        style.SetStyleAttribute("borderRightColor", f.Style[SR.ColorScheme.BorderLines].ToString ());
                                    }
                                }

                                if (Column.ColumnSetRow == 0) {
                                    InternalStyleBase columnsetstyle = Column.Table.TableHeader.Style;
                                    if (columnsetstyle != null && !columnsetstyle.Style.ff () && columnsetstyle.Style.BorderTop.Length > 0) {
                                        style.SetStyleAttribute("borderTop", string.Format ("{0}px {1} {2}", columnsetstyle.Style.a ().ToString (), columnsetstyle.Style.BorderStyle, ColorTranslator.ToHtml (GetBackColor (style))));
                                    }
                                }

                            } else {

                                if (Column.Position == f.Style.Columns.sdc) {
                                    style.SetStyleAttribute("borderRightColor", f.Style[SR.ColorScheme.BorderLines].ToString ());
                                }

                                style.SetStyleAttribute("borderBottomColor", f.Style[SR.ColorScheme.BorderLines].ToString ());
                            }
                            
                            if (f.Style.UseSkinBackground == InheritableBoolean.True)
                                style.SetStyleAttribute("backgroundImage", "none");
                        }
                        break;
                }
            }

            style.FinalizeSelfStyle (true);
        }

        public override void RegisterSelectedStyleSheetDefinition (InternalStyleBase selectedclass, StringBuilder styledefinition)
        {
            GridEXFormatStyle selectedstyle = selectedclass.Style;
            if (! f.Style.HasForeColor() && ! selectedclass.Style.HasForeColor()) {
                styledefinition.AppendFormat("{0}.{1}, {0}.{2} {{color: {3};}}", (object)GridEXStyleSheet.grs, (object)selectedclass.ClassName, (object)ClassName, (object)selectedclass.Style.ForeColor);
            }

            string selectedstylesheet = ColumnCellStyle.RegisterSelectedStyleSheetDefinition (Column, selectedstyle, selectedclass.ClassName, ClassName);
            if (selectedstylesheet.Length > 0) {
                styledefinition.Append (selectedstylesheet);
            }
        }

        public override void ApplyDesignStyleSheet()
        {
            if (! formatStyle.fc()) {
                if (formatStyle.Appearance == Appearance.Empty) {
                    formatStyle.Appearance = ((IStyleClassOwner) This).StyleClass.Style.Appearance;
                }
                ApplyAppearance (formatStyle);
            }
        }

        protected string BuildWrapperStyle()
        {
            StringBuilder sb = new StringBuilder ();

            sb.Append("{");
            sb.Append("border-top-color:silver;border-left-color:silver;border-bottom-color:silver;border-right-color:silver;border-style:solid;");
            sb.Append("background-image:none;");

            if (This.Column.ColumnType == ColumnType.Image) {
                sb.Append("vertical-align:top;text-align:left;");
            }

            This.BeginStyles(sb);

            sb.Append("}");

            return sb.ToString();
        }

        public override void RegisterStyleSheetDefinition (StringBuilder styledefinition)
        {
            ClassName = This.UniqueID + "_DGR";
            if (! f.Design) {
                ClassName = GridEXHelper.ToClientName(styleClassName);
            }

            if (f.@as ())
            {
                fr = This.UniqueID + "_DSRDGR";
                if (!f.Design)
                {
                    fr = GridEXHelper.ToClientName(fr);
                }
            }

            ChildClassName = This.UniqueID + "_DGRC";

            if (! f.Design) {
                ChildClassName = GridEXHelper.ToClientName(childclassName);
            }

            if (! formatStyle.fc()) 
            {
                if (formatStyle.Appearance == Appearance.Empty) 
                {
                    formatStyle.Appearance = ((IStyleClassOwner) This).StyleClass.Style.Appearance;
                }

                formatStyle.CopyUnsetPropertiesFrom(((IStyleClassOwner) This).StyleClass.Style);

                ApplyAppearance(formatStyle);
            }

            if (f.Design && This.AllowSize) {
                formatStyle.Width = Unit.Empty;
            }

            styledefinition.AppendFormat("{0}.{1} {2}", new object[] {GridEXStyleSheet.grs, styleClassName, formatStyle.AY ()});

            if (f.@as ())
            {
                styledefinition.AppendFormat("{0}.{1} {2}", new object[] {GridEXStyleSheet.grs, fr, BuildWrapperStyle() });
            }

            StringBuilder ss = new StringBuilder ();
            BeginStyles(ss);

            styledefinition.AppendFormat("{0}.{1} {2}", new object[] {GridEXStyleSheet.grs, childclassName, ss.ToString () });

            This.ClearLayoutStylesForeColorAlignment ();
        }
    }
}
