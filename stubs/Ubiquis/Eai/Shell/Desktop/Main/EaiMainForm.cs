// Stand-in for the desktop shell's main window Eai.Shell.Desktop.Main.EaiMainForm: the shell itself is not rebuilt,
// RunApplication shows a plain main window titled with the product name and returns when it is closed.
using System.Windows.Forms;

namespace Eai.Shell.Desktop.Main
{
	public class EaiMainForm : Form
	{
		public EaiMainForm()
		{
			Text = Application.ProductName;
			ClientSize = new System.Drawing.Size(800, 600);
		}

		public static void RunApplication(string[] args)
		{
			Application.Run(new EaiMainForm());
		}
	}
}
