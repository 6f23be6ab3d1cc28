// The command of a key under the name the button (UIButton.AssociatedCommand) calls, and the renumbering the MDI
// tabs' open-forms menu calls after adding a command.
namespace Janus.Windows.UI.CommandBars
{
	public partial class UICommandCollection
	{
		internal UICommand b(string key)
		{
			return GetCommandByKey(key);
		}

		internal void b()
		{
			RecalcIndex();
		}
	}
}
