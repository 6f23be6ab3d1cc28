// The identity box the designer's "Mostrar barra de identidad" verb opens (new AboutBoxDialog().Show(bar)):
// it names the control, its type and the assembly version.
using System.Windows.Forms;

namespace Janus.Windows.ExplorerBar.Design
{
	internal class AboutBoxDialog
	{
		internal void Show(ExplorerBar explorerBar)
		{
			System.Reflection.AssemblyName assembly = typeof(ExplorerBar).Assembly.GetName();
			MessageBox.Show(explorerBar.Name + " (" + typeof(ExplorerBar).FullName + ")\n" + assembly.Name + " " + assembly.Version, assembly.Name);
		}
	}
}
