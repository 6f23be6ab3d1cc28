/*
 * Carries the UICommand that a command event refers to; only code in the same assembly can create
 * one, and the command is read-only.
 */
namespace Janus.Web.UI.CommandBars {
	using System;
	using System.Windows.Forms;
	using System.Security.Permissions;

	public class CommandEventArgs : EventArgs {
		private UICommand _Command;

		internal CommandEventArgs(UICommand command) {
			this._Command = command;
		}

		public UICommand Command {
			get { return _Command; }
		}
	}
}
