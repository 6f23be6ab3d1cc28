using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	// The customise dialogs: the customise form (open beside the form while the user changes the bars,
	// which puts the bars and menus in customise mode), the keyboard form and the new or rename bar form.
	// Each dialog is announced through DialogCreating, where the handler may cancel it or hand in its
	// own form, and through DialogCreated once it exists. A right click on the bars opens the quick customise menu.
	public partial class UICommandManager
	{
		private static readonly object EventDialogCreating = new object();
		private static readonly object EventDialogCreated = new object();
		private bool _customizing;

		public event CancelDialogEventHandler DialogCreating
		{
			add { base.Events.AddHandler(EventDialogCreating, value); }
			remove { base.Events.RemoveHandler(EventDialogCreating, value); }
		}

		public event DialogEventHandler DialogCreated
		{
			add { base.Events.AddHandler(EventDialogCreated, value); }
			remove { base.Events.RemoveHandler(EventDialogCreated, value); }
		}

		// Raised when the selected command or hosted control changes, which the customise form follows.
		internal event EventHandler UICommandChanged;

		private void OnUICommandChanged()
		{
			EventHandler handler = UICommandChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		// True while the customise form is open.
		internal bool IsCustomizing
		{
			get { return _customizing; }
		}

		private Form CreateDialog(DialogType type)
		{
			CancelDialogEventArgs e = new CancelDialogEventArgs(this, type);
			CancelDialogEventHandler creating = (CancelDialogEventHandler)base.Events[EventDialogCreating];
			if (creating != null)
				creating(this, e);
			if (e.Cancel)
				return null;
			Form dialog = e.Dialog;
			DialogEventHandler created = (DialogEventHandler)base.Events[EventDialogCreated];
			if (created != null && dialog != null)
				created(this, new DialogEventArgs(dialog));
			return dialog;
		}

		public void ShowCustomizeDialog()
		{
			if (_customizing)
				return;
			Form dialog = CreateDialog(DialogType.Customize);
			if (dialog == null)
				return;
			_customizing = true;
			InvalidateCommandBars();
			dialog.Closed += delegate
			{
				_customizing = false;
				InvalidateCommandBars();
			};
			dialog.Show();
		}

		public void ShowKeyboardCustomizationDialog()
		{
			Form dialog = CreateDialog(DialogType.Keyboard);
			if (dialog != null)
				using (dialog)
					dialog.ShowDialog(Form);
		}

		// Opens the name form for a new bar (bar null) or to rename the bar.
		internal void EditToolBar(UICommandBar bar)
		{
			Form dialog = CreateDialog(bar == null ? DialogType.NewCommandBar : DialogType.RenameCommandBar);
			NameCommandBarForm nameForm = dialog as NameCommandBarForm;
			if (nameForm != null)
				nameForm.CommandBar = bar;
			if (dialog != null)
				using (dialog)
					dialog.ShowDialog(Form);
		}

		// A bar's name (its key) must be set and taken by no other bar.
		internal bool AllowCommandBarRename(UICommandBar bar, string name)
		{
			if (name == null || name.Length == 0)
				return false;
			foreach (UICommandBar other in _commandBars)
			{
				if (other != bar && string.Compare(other.Key, name, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
					return false;
			}
			return true;
		}

		// A key for a new bar that no bar has yet: the key given, else the key with 1, 2, ... after it.
		internal string a(string key)
		{
			string candidate = key;
			for (int n = 1; !AllowCommandBarRename(null, candidate); n++)
				candidate = key + n;
			return candidate;
		}

		public void ResetUsageData()
		{
			foreach (UICommand command in _commands)
				command.ResetUsageData();
		}
	
		// The quick customise menu that a right click on a rebar, a bar or a floating bar opens: a checked
		// entry per bar (a click shows or hides the bar) and Customize..., which opens the customise form.
		internal void ShowCustomizeMenu(Control control)
		{
			UIContextMenu menu = new UIContextMenu();
			foreach (UICommandBar bar in _commandBars)
			{
				UICommand command = new UICommand(bar.Key, bar.Text.Length > 0 ? bar.Text : bar.Key);
				command.IsChecked = !bar.IsClosed;
				command.Tag = bar;
				menu.Commands.Add(command);
			}
			menu.Commands.AddSeparator();
			UICommand customize = new UICommand("Customize", _builtInTexts[CommandsBuiltInText.Customize]);
			menu.Commands.Add(customize);
			menu.CommandClick += delegate(object sender, CommandEventArgs e)
			{
				UICommandBar bar = e.Command.Tag as UICommandBar;
				if (bar != null)
					bar.SetClose(!bar.IsClosed);
				else if (e.Command == customize)
					ShowCustomizeDialog();
			};
			menu.Show(control, control.PointToClient(Cursor.Position));
		}
}
}
