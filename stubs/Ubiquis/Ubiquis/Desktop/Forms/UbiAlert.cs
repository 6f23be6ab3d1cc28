// Stand-in for the shell framework's message boxes Ubiquis.Desktop.Forms.UbiAlert (called members only).
using System.Windows.Forms;

namespace Ubiquis.Desktop.Forms
{
	public static class UbiAlert
	{
		public static void Error(string message)
		{
			Error(Application.ProductName, message);
		}

		public static void Error(string title, string message)
		{
			MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>Asks Yes/No; defaultYes picks the button that Enter presses. True when the answer is Yes.</summary>
		public static bool Confirm(string title, string message, bool defaultYes)
		{
			return MessageBox.Show(message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
				defaultYes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2) == DialogResult.Yes;
		}
	}
}
