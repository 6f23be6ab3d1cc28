/*
 * A MaskEdit whose native edit, when single-line and left-aligned, is created with ES_AUTOHSCROLL
 * and ES_MULTILINE, and without ES_AUTOVSCROLL.
 */
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
    internal class JanusMaskedTextBox : MaskEdit
	{
        private const int ES_MULTILINE = 0x4;
        private const int ES_AUTOVSCROLL = 0x40;
        private const int ES_AUTOHSCROLL = 0x80;

		#region Constructor and Destructor

		internal JanusMaskedTextBox() : base(false)
		{	
		}
		#endregion

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (!Multiline && (TextAlign == HorizontalAlignment.Left))
                {
                    // The XOR runs only after the bit is tested, so it always clears
                    // ES_AUTOVSCROLL and never sets it.
                    if ((cp.Style & ES_AUTOVSCROLL) != 0)
                        cp.Style = cp.Style ^ ES_AUTOVSCROLL;
                    cp.Style = cp.Style | ES_AUTOHSCROLL
                        | ES_MULTILINE;
                }

                return cp;
            }
        }
	}
}
