// The command of a key under the name the button (UIButton.AssociatedCommand) calls.
namespace Janus.Windows.UI.CommandBars
{
	public partial class UICommandCollection
	{
		internal UICommand b(string key)
		{
			return GetCommandByKey(key);
		}
	}
}
