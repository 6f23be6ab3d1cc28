/*
 * Produces the styling for a grid table's preview rows in two ways: as inline attributes queued on
 * an HtmlTextWriter for design-time rendering, and as two stylesheet rules appended to a shared
 * StringBuilder. Each path branches on the Appearance of the GridEXFormatStyle given to the
 * constructor. An outer element style comes from the format style's borders, and a child element
 * style combines system colors with the table's PreviewRowLeftMargin. RegisterStyleSheetDefinition
 * can overwrite that Appearance when the grid uses a column set layout, so calling it first
 * changes which branch the design-time methods take afterwards.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing;

namespace Janus.Web.GridEX.Internal
{
    internal class PreviewRowStyle : InternalStyleBase
    {
        /// <summary>
        /// Stores the style whose Appearance drives every switch in this class and tags the
        /// instance as the preview row content style.
        /// </summary>
        public PreviewRowStyle(GridEXFormatStyle formatStyle)
        {
            this.formatStyle = formatStyle;
            styletype = StyleType.PreviewRowContent;
        }

        /// <summary>
        /// Queues inline style attributes for the outer preview element. HtmlTextWriter applies
        /// queued style attributes to the next tag it opens, so this must run before that tag is
        /// begun. Width and height are written for every appearance.
        /// </summary>
        public override void AddDesignStyleAttributes(HtmlTextWriter output)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, global::a.asl("ᒚᒙᒙᒎ"));
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
            // Sunken and Raised share one branch that writes four border values from the format
            // style. RaisedLight writes the same four in a different order, with a different
            // second value. SunkenLight leaves out BorderTop.
            switch (formatStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.Raised:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), formatStyle.BorderBottom);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.BorderLeft);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.BorderRight);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), formatStyle.BorderTop);
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡ"));
                    break;
                case Appearance.RaisedLight:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), formatStyle.BorderTop);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.BorderLeft);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), formatStyle.BorderBottom);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.BorderRight);
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡ"));
                    break;
                case Appearance.SunkenLight:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), formatStyle.BorderBottom);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), formatStyle.BorderLeft);
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), formatStyle.BorderRight);
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), global::a.asl("ᒙᓙᓡᒉᒙᓙᓡᒉᒝᓙᓡᒉᒙᓙᓡ"));
                    break;
                // Other appearances fall back to an entry in the grid's StyleCollObject and write
                // it under the same key that carries BorderBottom above. When that entry is null,
                // only width and height are written.
                default:
                    if (this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓋᓘᓝᓝᓘᓖ")] != null)
                    {
                        output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓋᓘᓝᓝᓘᓖ")].ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Queues inline attributes for the inner element. Its values come from system colors
        /// converted with ColorTranslator.ToHtml and from the table's PreviewRowLeftMargin, each
        /// inserted into a format pattern. They therefore follow the current system colors, not the
        /// format style's border properties.
        /// </summary>
        public override void AddDesignChildStyleAttributes(HtmlTextWriter output)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, global::a.asl("ᒚᒙᒙᒎ"));
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, global::a.asl("ᒚᒙᒙᒎ"));
            output.AddStyleAttribute(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗ"), global::a.asl("ᓛᓎᓕᓊᓝᓒᓟᓎ"));
            // RaisedLight and the default case set only the margin-based entry. Raised adds two
            // GrayText entries, Sunken adds two Window and two ControlDarkDark entries, and
            // SunkenLight adds one GrayText entry, each alongside its own margin pattern.
            switch (formatStyle.Appearance)
            {
                case Appearance.Raised:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.GrayText)));
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.GrayText)));
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), string.Format(global::a.asl("ᒝᓙᓡᒉᒝᓙᓡᒉᒝᓙᓡᒉᓤᒙᓦ"), this.Table.PreviewRowLeftMargin.ToString()));
                    break;
                case Appearance.RaisedLight:
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), string.Format(global::a.asl("ᒞᓙᓡᒉᒜᓙᓡᒉᒞᓙᓡᒉᓤᒙᓦ"), this.Table.PreviewRowLeftMargin.ToString()));
                    break;
                case Appearance.Sunken:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.Window)));
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.Window)));
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.ControlDarkDark)));
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), string.Format(global::a.asl("ᒙᓙᓡᒉᒜᓙᓡᒉᒛᓙᓡᒉᓤᒙᓦ"), this.Table.PreviewRowLeftMargin.ToString()));
                    break;
                case Appearance.SunkenLight:
                    output.AddStyleAttribute(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙ"), string.Format(global::a.asl("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), ColorTranslator.ToHtml(SystemColors.GrayText)));
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), string.Format(global::a.asl("ᒜᓙᓡᒉᒜᓙᓡᒉᒞᓙᓡᒉᓤᒙᓦ"), this.Table.PreviewRowLeftMargin.ToString()));
                    break;
                default:
                    output.AddStyleAttribute(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐ"), string.Format(global::a.asl("ᒟᓙᓡᒉᒙᓙᓡᒉᒟᓙᓡᒉᓤᒙᓦ"), this.Table.PreviewRowLeftMargin.ToString()));
                    break;
            }
        }

        /// <summary>
        /// Appends two rules to styledefinition, the first for the outer element and the second for
        /// the child element. Both class names are built from Table.GetClientKey.
        /// </summary>
        public override void RegisterStyleSheetDefinition(StringBuilder styledefinition)
        {
            // One builder holds both rule bodies in turn; it is emptied after the first rule is
            // appended.
            StringBuilder props = new StringBuilder();

            props.Append(global::a.asl("ᓤ"));
            // With ColumnAutoResize on, a fixed width literal is used and column widths are
            // ignored.
            if (this.Control.ColumnAutoResize)
            {
                props.Append(global::a.asl("ᓠᓒᓍᓝᓑᒣᒚᒙᒙᒎᒤ"));
            }
            else
            {
                // Sums only visible columns whose width is in pixel units. For example, visible
                // widths of 120px and 80px plus a percentage-width column give 200, written as
                // Unit.Pixel(200). Hidden or non-pixel columns add nothing, and a sum of 0 writes
                // no width at all.
                int width = 0;
                foreach (GridEXColumn col in this.Table.Columns)
                {
                    if (col.Visible && GridEXHelper.IsPixelUnit(col.Width))
                    {
                        width += GridEXHelper.GetUnitValue(col.Width);
                    }
                }

                if (width > 0)
                {
                    props.AppendFormat(global::a.asl("ᓠᓒᓍᓝᓑᒣᓤᒚᓦᒤ"), HtmlTextWriterAttribute.Width, Unit.Pixel(width).ToString());
                }
            }

            // With a column set layout, Appearance is forced to Empty unless it is Custom with a
            // non-empty CssClass. This writes back to the format style, so both switches below,
            // and any later design-time call, take their default branch.
            if (this.GridClass.HasColumnSetLayout())
            {
                if (formatStyle.Appearance != Appearance.Custom || string.IsNullOrEmpty(formatStyle.CssClass))
                {
                    formatStyle.Appearance = Appearance.Empty;
                }
            }

            props.Append(global::a.asl("ᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤ"));
            // Follows the same Appearance cases as AddDesignStyleAttributes, but as rule text
            // built with AppendFormat. The default case here also reads a second StyleCollObject
            // entry and always appends a fixed literal.
            switch (formatStyle.Appearance)
            {
                case Appearance.Sunken:
                case Appearance.Raised:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᓤᒙᓦᒤ"), formatStyle.BorderBottom);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderLeft);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderRight);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙᒣᓤᒙᓦᒤ"), formatStyle.BorderTop);
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
                    break;
                case Appearance.RaisedLight:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙᒣᓤᒙᓦᒤ"), formatStyle.BorderTop);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderLeft);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᓤᒙᓦᒤ"), formatStyle.BorderBottom);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderRight);
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒉᒛᓙᓡᒉᒙᓙᓡᒤ"));
                    break;
                case Appearance.SunkenLight:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᓤᒙᓦᒤ"), formatStyle.BorderBottom);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderLeft);
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), formatStyle.BorderRight);
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒉᒝᓙᓡᒉᒙᓙᓡᒤ"));
                    break;
                default:
                    if (this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓋᓘᓝᓝᓘᓖ")] != null)
                    {
                        props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᓤᒙᓦᒤ"), this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓋᓘᓝᓝᓘᓖ")].ToString());
                    }

                    if (this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓛᓒᓐᓑᓝ")] != null)
                    {
                        props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᓤᒙᓦᒤ"), this.GridClass.StyleCollObject[global::a.asl("ᓐᓛᓒᓍᓕᓒᓗᓎᓛᓒᓐᓑᓝ")].ToString());
                    }

                    props.Append(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒙᓙᓡᒤ"));
                    break;
            }
            props.Append(global::a.asl("ᓦ"));

            // The outer class name is the table's client key inserted into a fixed pattern.
            ClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓙᓛᓌ"), this.Table.GetClientKey());
            styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), styleClassName, props.ToString());
            // Clears the builder so the child rule does not start with the outer rule's text.
            props.Remove(0, props.Length);

            props.Append(global::a.asl("ᓤ"));
            props.Append(global::a.asl("ᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤ"));
            // This reduces to: add the entry unless the grid has a column set layout and the
            // table's preview rows are expandable.
            if (!this.GridClass.HasColumnSetLayout() || (this.GridClass.HasColumnSetLayout() && !this.Table.ExpandablePreviewRows))
            {
                props.Append(global::a.asl("ᓙᓘᓜᓒᓝᓒᓘᓗᒣᓛᓎᓕᓊᓝᓒᓟᓎᒤ"));
            }
            props.Append(global::a.asl("ᓠᓘᓛᓍᒖᓠᓛᓊᓙᒣᓋᓛᓎᓊᓔᒖᓠᓘᓛᓍᒤ"));

            // Uses the same Appearance mapping as AddDesignChildStyleAttributes, with system
            // colors and PreviewRowLeftMargin filled into rule text.
            switch (formatStyle.Appearance)
            {
                case Appearance.Raised:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.GrayText));
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.GrayText));
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒝᓙᓡᒉᒝᓙᓡᒉᒝᓙᓡᒉᓤᒙᓦᒤ"), this.Table.PreviewRowLeftMargin.ToString());
                    break;
                case Appearance.RaisedLight:
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒞᓙᓡᒉᒜᓙᓡᒉᒞᓙᓡᒉᓤᒙᓦᒤ"), this.Table.PreviewRowLeftMargin.ToString());
                    break;
                case Appearance.Sunken:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓋᓘᓝᓝᓘᓖᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.Window));
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓛᓒᓐᓑᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.Window));
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓕᓎᓏᓝᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.ControlDarkDark));
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒙᓙᓡᒉᒜᓙᓡᒉᒛᓙᓡᒉᓤᒙᓦᒤ"), this.Table.PreviewRowLeftMargin.ToString());
                    break;
                case Appearance.SunkenLight:
                    props.AppendFormat(global::a.asl("ᓋᓘᓛᓍᓎᓛᒖᓝᓘᓙᒣᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦᒤ"), ColorTranslator.ToHtml(SystemColors.GrayText));
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒜᓙᓡᒉᒜᓙᓡᒉᒞᓙᓡᒉᓤᒙᓦᒤ"), this.Table.PreviewRowLeftMargin.ToString());
                    break;
                default:
                    props.AppendFormat(global::a.asl("ᓙᓊᓍᓍᓒᓗᓐᒣᒟᓙᓡᒉᒙᓙᓡᒉᒟᓙᓡᒉᓤᒙᓦᒤ"), this.Table.PreviewRowLeftMargin.ToString());
                    break;
            }

            props.Append(global::a.asl("ᓦ"));
            // The child class name uses the same client key with a longer pattern, so it differs
            // from the outer class name.
            ChildClassName = string.Format(global::a.asl("ᓤᒙᓦᓈᓙᓛᓌᓌ"), this.Table.GetClientKey());
            styledefinition.AppendFormat(global::a.asl("ᑶᑳᒗᓤᒙᓦᒉᓤᒚᓦ"), childclassName, props.ToString());
        }
    }
}
