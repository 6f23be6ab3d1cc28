/*
 * Message filter that calls owner.r() whenever one of six listed message ids passes through the
 * application's message loop, without stopping any message.
 */
namespace Janus.Windows.GridEX.Internal
{
    using System.Windows.Forms;
    /// <exclude />
    internal class JNSCG : IMessageFilter
    {
        /// <summary>
        /// Receives the r() calls; set once in the constructor.
        /// </summary>
        private JNSBJ owner;

        internal JNSCG(JNSBJ owner)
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
                    this.owner.r();
                    break;
            }
            // Returning false lets every message, the six listed ones included, reach its window
            // as usual.
            return false;
        }
    }
}
