using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Shows a control as a drop-down popup window (closed by a click outside it) and closes it again; the
	/// drop-down lists of the edit controls open through it.
	/// </summary>
	internal static class DropDownPopup
	{
		/// <summary>
		/// Opens a popup that holds the control at a point of the screen; closed is called when the popup
		/// closes by itself.
		/// </summary>
		internal static ToolStripDropDown Show(Control content, Point screenLocation, ToolStripDropDownClosedEventHandler closed)
		{
			ToolStripDropDown popup = new Popup();
			popup.AutoSize = false;
			popup.Padding = Padding.Empty;
			ToolStripControlHost host = new ToolStripControlHost(content);
			host.AutoSize = false;
			host.Margin = Padding.Empty;
			host.Padding = Padding.Empty;
			host.Size = content.Size;
			popup.Items.Add(host);
			popup.Size = content.Size;
			popup.Closed += closed;
			popup.Show(screenLocation);
			return popup;
		}

		/// <summary>
		/// Closes a popup opened by Show without calling its closed handler, and frees it; the control it
		/// held is kept.
		/// </summary>
		internal static void Close(ToolStripDropDown popup, ToolStripDropDownClosedEventHandler closed)
		{
			if (popup == null)
				return;
			popup.Closed -= closed;
			((Popup)popup).Dismiss();
			ToolStripItem host = popup.Items.Count > 0 ? popup.Items[0] : null;
			popup.Items.Clear();
			popup.Dispose();
			// A control host left to the finalizer disposes the control it held, there on the finalizer's thread.
			if (host != null)
				System.GC.SuppressFinalize(host);
		}

		// A drop-down that hands the keyboard back as it closes: under Mono a shown drop-down takes the
		// application's keys until it is dismissed (as by Escape), which Close alone does not do.
		private sealed class Popup : ToolStripDropDown
		{
			internal void Dismiss()
			{
				if (!base.ProcessDialogKey(Keys.Escape))
					Close();
			}

			// While it is shown the popup takes the keys first; the arrow keys go on to the list it holds rather
			// than moving between the popup's items.
			protected override bool ProcessDialogKey(Keys keyData)
			{
				switch (keyData)
				{
					case Keys.Up:
					case Keys.Down:
					case Keys.Left:
					case Keys.Right:
						return false;
				}
				return base.ProcessDialogKey(keyData);
			}
		}
	}
}
