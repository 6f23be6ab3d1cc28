namespace Janus.Windows.GridEX.Internal
{
    using System.Windows.Forms;

    // Hides the tooltip window when a mouse button goes down anywhere, in a window's client or
    // non-client area, while the tooltip shows.
    internal class ToolTipMouseDownFilter : IMessageFilter
    {
        private ToolTipWindow owner;

        internal ToolTipMouseDownFilter(ToolTipWindow owner)
        {
            this.owner = owner;
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x201:
                case 0x204:
                case 0x207:
                case 0xa1:
                case 0xa4:
                case 0xa7:
                    this.owner.Hide();
                    break;
            }
            return false;
        }
    }
}
