/*
 * Gives each column the same kind of paint style, built from PaintDefaults.StyleOwner with
 * PredefinedStyle.None, for use when drawing the column's text.
 */
using System.ComponentModel;

namespace Janus.Web.GridEX.Designer
{
	/// <summary>
	/// Defines a class used to perform Paint operations over a GridEXColumn.
	/// </summary>
    public partial class PaintGridEXColumn
    {

        /// <summary>
        /// Gets the final PaintGridEXFormatStyle object for a column.
        /// </summary>
        /// <param name="column">The GridEXColumn to create.</param>
        /// <returns>A PaintGridEXFormatStyle object.</returns>
        internal static PaintGridEXFormatStyle GetColumnFormatStyle( GridEXColumn column )
        {
            return new PaintGridEXFormatStyle( GridEXPreview.LastCreated, PredefinedStyle.None );
        }
    }
}
