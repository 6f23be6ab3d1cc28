using System;
using System.Windows.Forms;

namespace Janus.Web.Designer.Example
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
