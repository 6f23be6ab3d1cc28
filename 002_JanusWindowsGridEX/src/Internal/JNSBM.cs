/*
 * Paints a check box in a cell. It skips empty rows, unselected new rows, and filter rows whose
 * column acts as a selector. It maps the cell value to a TriState through the column's true and
 * false values and may draw the cell's image first. It then calls one of three JNSAF.a overloads
 * depending on the visual style and ajx.ajv.
 */
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.GridEX.EditControls;


namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBM : JNSBJ
    {
        #region Fields
        /// <summary>
        /// Defaults to Center; it is read and written through the two a overloads below. Only
        /// Center and Near change how the box is painted.
        /// </summary>
        private TextAlignment checkBoxAlignment;
        #endregion
        #region Constructors
        /// <summary>
        /// Creates a new instance of a check box manager.
        /// </summary>
        internal JNSBM(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
            this.checkBoxAlignment = TextAlignment.Center;
        }
        #endregion
        #region Method
        [System.Runtime.CompilerServices.SpecialName]
        internal TextAlignment a()
        {
            return this.checkBoxAlignment;
        }
        [System.Runtime.CompilerServices.SpecialName]
        internal void a(TextAlignment value)
        {
            this.checkBoxAlignment = value;
        }
        internal override void PaintForeground(Graphics g, JNSCK item, GridEXFormatStyle style, Rectangle rect, bool selected, bool focused)
        {
            if (base.a(rect))
                return;

            // These row-type checks run only when item.amz is a JNSCJ.
            if (item.amz is JNSCJ)
            {
                if ((item.amz as JNSCJ).ami == LayoutRowType.EmptyRow)
                    return;
                if ((item.amz as JNSCJ).ami == LayoutRowType.NewRow && selected == false)
                    return;
                if ((item.amz as JNSCJ).ami == LayoutRowType.FilterRow &&
                    item.ana != null && item.ana.ActAsSelector)
                    return;
            }

            object val = item.a();

            // The state stays Empty when there is no column, or when the value matches neither
            // configured value. The true value is tested first, so it wins if both would match.
            TriState state = TriState.Empty;
            if (item.ana != null)
            {
                if (JNSAF.a(item.ana.CheckBoxTrueValue, val))
                    state = TriState.True;
                else if (JNSAF.a(item.ana.CheckBoxFalseValue, val))
                    state = TriState.False;
            }

            if (item.amz.GridEXRow != null &&
                item.amz.GridEXRow.Cells[item.ana].b().Length > 0)
            {
                Image image = null;
                if (item.amz.GridEXRow.Cells[item.ana].b())
                    image = item.amz.GridEXRow.Cells[item.ana].Image;
                if (image != null)
                {
                    JNSBA.a(g, (Brush)null, global::b.a(""), image, rect, ImageHorizontalAlignment.Near,
                        ImageVerticalAlignment.Center, (StringFormat)null, (Font)null, item.b(ajy.RightToLeft), -1, (ImageList)null, ajy.IsPrinting());
                    // With Near alignment, the box moves past the image plus a 4-pixel gap: a
                    // 16-pixel image moves rect 20 pixels right and narrows it by 20. With other
                    // alignments the box may overlap the image.
                    if (this.checkBoxAlignment == TextAlignment.Near)
                    {
                        rect.X += image.Width + 4;
                        rect.Width -= (image.Width + 4);
                    }
                }
            }

            // The last argument of each call says whether the box is centered.
            // VisualStyle.Office2003 also passes the color table from ajx.a(), and the ajv path
            // passes item.ams and item.amt.
            if (this.ajx.aju == VisualStyle.Office2003)
            {
                JNSAF.a(g, rect, item.ana, this.ajx.a(), state, this.checkBoxAlignment == TextAlignment.Center,
                    item.ams, item.amt);
            }
            else
                if (this.ajx.ajv)
                {
                    JNSAF.a(g, rect, item.ana, state, item.ams, item.amt, this.checkBoxAlignment == TextAlignment.Center);
                }
                else
                    JNSAF.a(g, rect, item.ana, state, this.checkBoxAlignment == TextAlignment.Center);
        }

        #endregion
    }
}
