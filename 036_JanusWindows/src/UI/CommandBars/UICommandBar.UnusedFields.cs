// Fields of 036 UICommandBar.cs as the first commit holds them: nothing reads or writes them, and their types
// (a layout engine, bar state, dock info, tooltip and drag helpers, keyboard navigator, menu loop) stand in no part.
// The project leaves this file out of the build.
namespace Janus.Windows.UI.CommandBars
{
    public partial class UICommandBar
    {
        private CommandBarLayoutEngine layoutEngine;
        private CommandBarState barState;
        private CommandBarDockInfo dockInfo;
        private ToolTipHelper toolTipHelper;
        private DragDropHelper dragHelper;
        internal KeyboardNavigator keyboardNavigator;
        private MenuLoopHandler menuLoopHandler;
    }
}
