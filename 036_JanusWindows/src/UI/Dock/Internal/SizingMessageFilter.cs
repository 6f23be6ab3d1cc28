/*
 * Passes a sizing owner's input to it while installed as a message filter: Escape or deactivation
 * of the owner's form cancels sizing, one message erases the sizing bar, and several button
 * messages are swallowed.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class SizingMessageFilter : IMessageFilter
	{
		private JNSAZ owner;

		private Form parentForm;

		internal SizingMessageFilter(JNSAZ owner)
		{
			this.owner = owner;
			if (owner is Control)
			{
				this.parentForm = JNSCB.a((Control)(object)owner);
				if (this.parentForm != null)
				{
					// Detach removes this handler; until then the form keeps a reference to the
					// filter.
					this.parentForm.Deactivate += this.OnParentFormDeactivate;
				}
			}
		}

		private void OnParentFormDeactivate(object sender, EventArgs e)
		{
			// Deactivation cancels only when the owner allows it, whereas Escape always cancels.
			if (this.owner.AllowCancelDrag)
			{
				this.owner.CancelSizing();
			}
		}

		internal void Detach()
		{
			if (this.parentForm != null)
			{
				this.parentForm.Deactivate -= this.OnParentFormDeactivate;
				this.parentForm = null;
			}
		}

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
			case 256:
				if ((int)m.WParam == (int)Keys.Escape)
				{
					this.owner.CancelSizing();
				}
				break;
			case 15:
				this.owner.EraseSizingBar();
				break;
			// Returning true keeps these messages from being dispatched; all others, including the
			// two handled above, go on.
			case 162:
			case 165:
			case 168:
			case 172:
			case 517:
			case 520:
			case 524:
				return true;
			}
			return false;
		}
	}
}
