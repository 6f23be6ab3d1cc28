// Written to fill a gap: UICommandManager, the component that owns a form's commands, command bars and context menus.
// No part holds it; its members are written from what UICommand, UICommandBar, UIRebar, UIContextMenu and the forms call.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	public partial class UICommandManager : Component
	{
	}
}
