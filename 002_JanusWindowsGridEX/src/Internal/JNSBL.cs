/*
 * Foreground painter that never draws the item's image, because aka is cleared. Unlike the base,
 * it removes NoClip from the item's string format instead of adding right-to-left, so text is
 * clipped to its rectangle.
 */
using System.Windows.Forms;
using System.Drawing;


namespace Janus.Windows.GridEX.Internal
{
    internal class JNSBL : JNSBJ
    {
        #region Constructors
        /// <summary>
        /// Initializes a new row paint manager.
        /// </summary>
        internal JNSBL(JNSBI owner, JNSBH drawingStyle)
            : base(owner, drawingStyle)
        {
            this.aka = false;
        }
        #endregion
        #region Methods
        internal override StringFormat GetStringFormat(JNSCK item, GridEXFormatStyle style)
        {
            StringFormat format = item.a(style);
            if ((format.FormatFlags & StringFormatFlags.NoClip) != 0)
                format.FormatFlags ^= StringFormatFlags.NoClip;
            return format;
        }
        #endregion
    }
}
