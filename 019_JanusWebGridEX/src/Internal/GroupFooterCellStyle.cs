/*
 * Builds the CSS for a grid group footer cell from a format style, filling an empty appearance and
 * back color from the row's style class. RegisterStyleSheetDefinition names the classes from the
 * table key and column index, then appends the main rule and the child rule to a shared
 * StringBuilder. RegisterSelectedStyleSheetDefinition adds the rules used under a selected class.
 * The design-time methods fill the appearance the same way but render attributes directly.
 */
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Web;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Data;

namespace Janus.Web.GridEX.Internal
{
    /// <summary>
    /// This is an internal System class. Do not work with this API.
    /// </summary>
    internal partial class GroupFooterCellStyle : InternalStyleBase
    {
        /// <summary>
        /// The grid's container class, under which the rules of the classes are nested.
        /// </summary>
        private const string RulePrefix = ".GridEXCnt1 ";

        /// <summary>
        /// The cell becomes the owner, and the passed style is wrapped in a new instance that later
        /// steps change in place.
        /// </summary>
        public GroupFooterCellStyle (GridEXCell cell, GridEXFormatStyle formatStyle)
        {
            owner = (IStyleClassOwner) cell;
            styletype = StyleType.GroupFooterCell;
            this.formatStyle = new GridEXFormatStyle (formatStyle);
        }

        public GridEXCell This { get { return (GridEXCell) owner; } }

        public GridEXColumn Column
        {
            get { return This.Column; }
        }

        private GridEXRow Row { get { return This.Row; } }

        public override void ClearStyleClass() { This.ResetStyleClass(); }
        protected void BeginStyles (StringBuilder sb) { This.OutputIEStyle(sb, formatStyle); }

        /// <summary>
        /// Falls back in order: the style's own back color, then the back color of the row's style
        /// class, then Color.Empty when the row has no class.
        /// </summary>
        private Color GetBackColor (GridEXFormatStyle style)
        {
            if (style.BackColor != Color.Empty) {
                return style.BackColor;
            }

            InternalStyleBase rowstyle = ((IStyleClassOwner) Row).StyleClass;
            if (rowstyle != null) {
                return rowstyle.Style.BackColor;
            }
            return Color.Empty;
        }

        private void ApplyAppearance (GridEXFormatStyle style)
        {
            // Only an empty back color is filled, so GetBackColor's first branch is not reached
            // from here.
            if (style.BackColor.IsEmpty) {
                style.BackColor = GetBackColor (style);
            }
            InternalStyleBase.GetGradientColor (style, false);
        }

        public override void RegisterSelectedStyleSheetDefinition (InternalStyleBase selectedclass, StringBuilder styledefinition)
        {
            GridEXFormatStyle selectedstyle = selectedclass.Style;
            // The selected class's foreground is inherited only when this cell sets none. For
            // selected class S and this class C, this writes ".GridEXCnt1 .S .C {color: ...;}".
            if (formatStyle.ForeColor.IsEmpty && ! selectedstyle.ForeColor.IsEmpty) {
                styledefinition.AppendFormat("{0}.{1} .{2} {{color: {3};}}", RulePrefix, selectedclass.ClassName, ClassName, ColorTranslator.ToHtml (selectedstyle.ForeColor));
            }

            // Column-specific selected rules come from ColumnCellStyle and are appended only when
            // non-empty.
            string selectedstylesheet = ColumnCellStyle.RegisterSelectedStyleSheetDefinition (Column, selectedstyle, selectedclass.ClassName, ClassName);
            if (selectedstylesheet.Length > 0) {
                styledefinition.Append (selectedstylesheet);
            }
        }

        public override void AddDesignStyleAttributes (HtmlTextWriter output)
        {
            formatStyle.AddAttributesToRender (output);
        }

        public override void AddDesignChildStyleAttributes (HtmlTextWriter output)
        {
            ((IStyleClassOwner) This).AddDesignChildStyleAttributes (output);
        }

        public override void ApplyDesignStyleSheet()
        {
            if (! formatStyle.IsDynamic) {
                if (formatStyle.Appearance == Appearance.Empty) {
                    formatStyle.Appearance = ((IStyleClassOwner) Row).StyleClass.Style.Appearance;
                }
                ApplyAppearance (formatStyle);
            }
        }



        public override void RegisterStyleSheetDefinition (StringBuilder styledefinition)
        {
            // For table key "Orders" and column index 2, the class names are
            // "gridEXGroupFooterCell_Orders_2_DGR" and "..._DGRC" before escaping.
            string name = string.Format ("gridEXGroupFooterCell_{0}_{1}", Row.Table.Key, ((JanusCollectionElement) Column).Index);
            ClassName = GridEXHelper.EscapeClientName (name + "_DGR");
            ChildClassName = GridEXHelper.EscapeClientName (name + "_DGRC");

            // Dynamic styles skip the appearance fill, the merge with the row's style and the back
            // color fill.
            if (! formatStyle.IsDynamic) 
            {
                if (formatStyle.Appearance == Appearance.Empty) 
                {
                    formatStyle.Appearance = ((IStyleClassOwner) Row).StyleClass.Style.Appearance;
                }

                formatStyle.MergeWith(((IStyleClassOwner) Row).StyleClass.Style);

                ApplyAppearance(formatStyle);
            }

            styledefinition.AppendFormat("{0}.{1} {2}", RulePrefix, styleClassName, formatStyle.ToStyleString ());

            StringBuilder ss = new StringBuilder ();
            BeginStyles(ss);

            // The child rule carries the IE-specific styles the cell writes for this format style.
            styledefinition.AppendFormat("\r.{0} {1}", childclassName, ss.ToString ());
        }

    }
}
