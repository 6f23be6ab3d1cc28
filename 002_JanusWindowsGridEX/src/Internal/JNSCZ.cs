/*
 * Message filter that calls its owner's q whenever any mouse button goes down, in a client or
 * non-client area.
 */
using System.Windows.Forms;
using System.Security.Permissions;

namespace Janus.Windows.GridEX.Internal
{
	/// <summary>
	/// Summary description for JNSCZ.
	/// </summary>
	internal class JNSCZ : IMessageFilter
	{
		private JNSCE owner;

		internal JNSCZ(JNSCE tp)
		{
			this.owner = tp;
		}

		#region IMessageFilter Members

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch(m.Msg)
			{	
				case 0xA1 : //WM_NCLBUTTONDOWN   
				case 0xA4 : //WM_NCRBUTTONDOWN   
				case 0xA7 : // WM_NCMBUTTONDOWN   
				case 0x201 :// WM_LBUTTONDOWN   
				case 0x204 :// WM_RBUTTONDOWN   
				case 0x207 :// WM_MBUTTONDOWN   
					this.owner.q();
					break;				
			}
			// Returning false never blocks a message; it still reaches its window.
			return false;
		}

		#endregion
	}
}
