/*
 * Forwards every WM_MOUSEMOVE seen by the application's message loop to the owning JanusSuperTip's
 * f() method, from construction until a() unregisters the filter and drops the owner reference.
 */
namespace Janus.Windows.Common
{
	using System.Windows.Forms;
        using System.Security;
        using System.Security.Permissions;
	using System.Resources;

	internal class JNSB : IMessageFilter
	{
            private const int WM_MOUSEMOVE = 512;

            private JanusSuperTip owner;

        internal JNSB (JanusSuperTip owner)
        {
            this.owner = owner;
            Application.AddMessageFilter (this);
        }

        internal void a()
        {
            Application.RemoveMessageFilter (this);
            this.owner = null;
        }

            public bool PreFilterMessage (ref Message m)
            {
                if ((m.Msg == WM_MOUSEMOVE) && (this.owner != null)) {
                        this.owner.f();
                    }

                // Returning false lets every message, mouse moves included, continue to its
                // target.
                return false;
            }
        }
}
