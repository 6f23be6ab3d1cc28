using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// Shortcut keys: while a window of the manager's form has the keyboard, a key pressed with its modifiers is offered to the
	// bars and then the context menus, whose ProcessShortcut clicks the command with that shortcut. A bar looks
	// through the manager's commands, which hold the commands of every menu level.
	public partial class UICommandManager : IMessageFilter
	{
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;
		private bool _shortcutFilterAttached;

		private void AttachShortcutFilter()
		{
			if (_shortcutFilterAttached || IsDesignMode)
				return;
			Application.AddMessageFilter(this);
			_shortcutFilterAttached = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				disposingRebars = true;
			if (disposing && _shortcutFilterAttached)
			{
				Application.RemoveMessageFilter(this);
				_shortcutFilterAttached = false;
			}
			base.Dispose(disposing);
		}

		bool IMessageFilter.PreFilterMessage(ref Message m)
		{
			if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN)
				return false;
			// The key must go to a window of the manager's form (Form.ActiveForm stays empty where no window
			// manager activates forms).
			Form form = this.Form;
			Control sender = Control.FromHandle(m.HWnd);
			if (form == null || form.IsDisposed || sender == null || sender.FindForm() != form)
				return false;
			Keys key = ((Keys)(int)(long)m.WParam & Keys.KeyCode) | Control.ModifierKeys;
			Shortcut shortcut = (Shortcut)key;
			if (!Enum.IsDefined(typeof(Shortcut), shortcut))
				return false;
			foreach (UICommandBar bar in _commandBars)
			{
				if (bar.ProcessShortcut(shortcut, _commands, sender, m))
					return true;
			}
			foreach (UIContextMenu menu in _contextMenus)
			{
				if (menu.ProcessShortcut(shortcut, menu.Commands))
					return true;
			}
			return false;
		}
	}
}
