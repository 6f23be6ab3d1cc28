/*
 * Builds the StringFormat used to draw a column's text. Alignment on both axes comes from the
 * given PaintGridEXFormatStyle through AlignmentConverter, text that does not fit ends in an
 * ellipsis, and only whole lines are laid out.
 */
using System.Drawing;
using System.Drawing.Design;
using Janus.Web.GridEX.Designer;

namespace Janus.Web.GridEX.Designer
{
    /// <summary>
    /// Defines a class used to perform Paint operations over a GridEXColumn.
    /// </summary>
    public partial class PaintGridEXColumn
    {
        /// <summary>
        /// Creates the StringFormat object to print a text.
        /// </summary>
        /// <param name="column">The GridEXColumn to create.</param>
        /// <param name="formatStyle">The column's PaintGridEXFormatStyle object.</param>
        /// <returns>A StringFormat object.</returns>
        internal static StringFormat GetColumnStringFormat( GridEXColumn column, PaintGridEXFormatStyle formatStyle )
        {
            // With ta left at Empty, the first branch is taken, so the horizontal alignment
            // follows formatStyle.TextAlignment.
            TextAlignment ta = TextAlignment.Empty;

            StringFormat sf = new StringFormat();
            if( ta == TextAlignment.Empty )
            {
                sf.Alignment = Janus.Web.GridEX.Designer.Internal.PaintHelper.GetHorizontalAlignment( formatStyle.TextAlignment );
            }
            else
            {
                sf.Alignment = Janus.Web.GridEX.Designer.Internal.PaintHelper.GetHorizontalAlignment( ta );
            }

            Trimming trimming = Trimming.Ellipsis;

            if( trimming == Trimming.Ellipsis )
            {
                sf.Trimming = StringTrimming.EllipsisCharacter;
            }

            // Likewise, ca is Empty, so the vertical alignment follows formatStyle.LineAlignment.
            TextAlignment ca = TextAlignment.Empty;

            if( ca == TextAlignment.Empty )
            {
                sf.LineAlignment = Janus.Web.GridEX.Designer.Internal.PaintHelper.GetLineAlignment( formatStyle.LineAlignment );
            }
            else
            {
                sf.LineAlignment = Janus.Web.GridEX.Designer.Internal.PaintHelper.GetLineAlignment( ca );
            }
            
            // LineLimit lays out only the lines that fit completely in the layout rectangle, and
            // FitBlackBox lets glyphs overhang it. StringFormat is IDisposable, so the caller is
            // responsible for disposing the returned object.
            sf.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
            return sf;
        }
    }

}
