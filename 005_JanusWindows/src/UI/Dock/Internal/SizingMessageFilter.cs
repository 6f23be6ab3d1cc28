/*
 * Watches application messages for an ISizingFilterOwner. It cancels sizing through the owner when
 * another window or application is activated, when Escape is pressed or when the owner's parent
 * form is deactivated, and it asks the owner to erase the sizing bar on each paint message.
 * Non-client button releases and the right, middle and extra button releases are swallowed.
 * Dispose unhooks the Deactivate handler.
 */
using System;
using System.Windows.Forms;

using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class SizingMessageFilter : IMessageFilter
	{
		private const int WM_ACTIVATE		= 0x0006;
		private const int WM_PAINT			= 0x000F;
		private const int WM_ACTIVATEAPP	= 0x001C;
		private const int WM_NCLBUTTONUP	= 0x00A2;
		private const int WM_NCRBUTTONUP	= 0x00A5;
		private const int WM_NCMBUTTONUP	= 0x00A8;
		private const int WM_NCXBUTTONUP	= 0x00AC;
		private const int WM_KEYDOWN		= 0x0100;
		private const int WM_RBUTTONUP		= 0x0205;
		private const int WM_MBUTTONUP		= 0x0208;
		private const int WM_XBUTTONUP		= 0x020C;

		private ISizingFilterOwner	owner;
		private Form				parentForm;

		public SizingMessageFilter(ISizingFilterOwner owner)
		{
			this.owner = owner;

			// The parent form is hooked only when the owner is a Control and a parent form is
			// found.
			if (owner is Control)
			{
				this.parentForm = DrawingHelper.GetParentForm((Control) owner);
				if (this.parentForm != null)
					this.parentForm.Deactivate += this.HandleParentFormDeactivate;
			}
		}

		private void HandleParentFormDeactivate(object sender, EventArgs e)
		{
			this.owner.CancelSizing();
		}

		public void Dispose()
		{
			if (this.parentForm != null)
			{
				this.parentForm.Deactivate -= this.HandleParentFormDeactivate;
				this.parentForm = null;
			}
		}

		#region IMessageFilter Members

		/// <summary>
		/// Returning true stops the message from being dispatched; all other messages, including
		/// the cancelling ones, go on as usual by returning false.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				// Some other window has been activated, cancel dragging
				case WM_ACTIVATE:
				case WM_ACTIVATEAPP:
					this.owner.CancelSizing();
					break;

				// Check for ESC key
				case WM_KEYDOWN:
					// For WM_KEYDOWN, WParam holds the virtual key code.
					if ((int) m.WParam == (int) Keys.Escape)
						this.owner.CancelSizing();
					break;

				case WM_PAINT:
					this.owner.EraseSizingBar();
					break;

				// Swallow mouse button releases so they have no effect while sizing
				case WM_NCLBUTTONUP:
				case WM_NCRBUTTONUP:
				case WM_NCMBUTTONUP:
				case WM_NCXBUTTONUP:
				case WM_RBUTTONUP:
				case WM_MBUTTONUP:
				case WM_XBUTTONUP:
					return true;
			}

			return false;
		}

		#endregion
	}
}
