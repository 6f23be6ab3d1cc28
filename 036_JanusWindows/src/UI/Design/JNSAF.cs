/*
 * Contract for a designer page that takes a panel or command manager, commits or unloads edits,
 * and exposes SelectTab.
 */
namespace Janus.Windows.UI.Design
{
	internal interface JNSAF
	{
		event System.EventHandler SelectTab;
		Janus.Windows.UI.Dock.UIPanelManager PanelManager {get; set;}
		Janus.Windows.UI.CommandBars.UICommandManager CommandManager {get; set;}
		void Unload();
		bool CommitChanges();
	}
}
