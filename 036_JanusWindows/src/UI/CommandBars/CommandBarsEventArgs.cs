using System;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.CommandClosing">CommandClosing</see> event.
	/// </summary>
	public class CommandClosingEventArgs : EventArgs
	{
		private UICommand _command;
		private bool _cancel;
		private CommandCloseReason _closeReason;
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandClosingEventArgs"/> class.
		/// </summary>
		/// <param name="command">The command that has been clicked.</param>
		/// <param name="closeReason">The command close reason</param>
		public CommandClosingEventArgs(UICommand command, CommandCloseReason closeReason)
		{
			_command = command;
			this._closeReason = closeReason;
		}
		/// <summary>
		/// Gets or sets whether the event has been canceled.
		/// </summary>
		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}
		/// <summary>
		/// Gets the command that would be clicked.
		/// </summary>
		public UICommand Command
		{
			get { return this._command; }
		}
		/// <summary>
		/// Gets the 'CommandCloseReason' value
		/// </summary>
		public CommandCloseReason CloseReason
		{
			get { return this._closeReason; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.CommandClick">CommandClick</see> event.
	/// </summary>
	public class CommandEventArgs : EventArgs
	{
		private UICommand _command;
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandEventArgs"/> class.
		/// </summary>
		/// <param name="command">The command that has been clicked.</param>
		public CommandEventArgs(UICommand command)
		{
			this._command = command;
		}
		/// <summary>
		/// Gets the command that has been clicked.
		/// </summary>
		public UICommand Command
		{
			get { return this._command; }
		}

	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.DockStyleChanging"/>
	/// </summary>
	public class DockStyleCancelEventArgs : EventArgs
	{
		private BarsDockStyle _prevDockStyle;
		private BarsDockStyle _dockStyle;
		private bool _cancel;
		internal DockStyleCancelEventArgs(BarsDockStyle prevDockStyle, BarsDockStyle dockStyle)
		{
			_prevDockStyle = prevDockStyle;
			_dockStyle = dockStyle;
		}
		public BarsDockStyle PreviousDockStyle
		{
			get { return _prevDockStyle; }
		}
		public BarsDockStyle DockStyle
		{
			get { return _dockStyle; }
		}
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.DockStyleChanged"/>
	/// </summary>
	public class DockStyleEventArgs : EventArgs
	{
		private BarsDockStyle _prevDockStyle;
		private BarsDockStyle _dockStyle;

		internal DockStyleEventArgs(BarsDockStyle prevDockStyle, BarsDockStyle dockStyle)
		{
			_prevDockStyle = prevDockStyle;
			_dockStyle = dockStyle;
		}
		public BarsDockStyle PreviousDockStyle
		{
			get { return _prevDockStyle; }
		}
		public BarsDockStyle DockStyle
		{
			get { return _dockStyle; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.CommandBarOpening"/> and <see cref="UICommandManager.CommandBarClosing" /> events.
	/// </summary>
	public class CancelCommandBarEventArgs : EventArgs
	{
		private UICommandBar _commandBar;
		private bool _cancel;
		internal CancelCommandBarEventArgs(UICommandBar commandBar)
		{
			_commandBar = commandBar;
		}
		/// <summary>
		/// Gets the command bar that is about to open or close.
		/// This value can be null if the command bar has not yet been created.
		/// </summary>
		public UICommandBar CommandBar
		{
			get { return _commandBar; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the event should be canceled.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.CommandBarOpened"/> and <see cref="UICommandManager.CommandBarClosed" /> events.
	/// </summary>
	public class CommandBarEventArgs : EventArgs
	{
		private UICommandBar _commandBar;
		internal CommandBarEventArgs(UICommandBar commandBar)
		{
			_commandBar = commandBar;
		}
		/// <summary>
		/// Gets the command bar that is about to open or close.
		/// This value can be null if the command bar has not yet been created.
		/// </summary>
		public UICommandBar CommandBar
		{
			get { return _commandBar; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.DialogCreating"/> and <see cref="UICommandManager.DialogCreated"/> events.
	/// </summary>
	public class DialogEventArgs : EventArgs
	{
		private Form _dialog;
		internal DialogEventArgs(Form dialog)
		{
			_dialog = dialog;
		}
		/// <summary>
		/// Gets the custom dialog that is about to be created.
		/// This value can be null if the dialog has not yet been created.
		/// </summary>
		public Form Dialog
		{
			get { return _dialog; }
		}
	}
	/// <summary>
	/// Provides data for the <see cref="UICommandManager.DialogCreating"/> event.
	/// </summary>
	public class CancelDialogEventArgs : EventArgs
	{
		private bool _cancel;
		internal UICommandManager _commandManager;
		private DialogType _dialogType;
		private Form _dialog;
		internal CancelDialogEventArgs(UICommandManager commandManager, DialogType dialogType)
		{
			_commandManager = commandManager;
			_dialogType = dialogType;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Dialog should be canceled.  
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
		/// <summary>
		/// Gets the dialog type that is about to be created and shown.
		/// </summary>
		public DialogType DialogType
		{
			get { return _dialogType; }
		}
		/// <summary>
		/// Gets or sets the Form that should be used for the Dialog.
		/// </summary>
		public Form Dialog
		{
			get { 
					if (_dialog == null)
					{
						switch (_dialogType)
						{
							case DialogType.Customize:
								_dialog = new CustomizeForm();
								break;
							case DialogType.Keyboard:
								_dialog = new CustomizeKeyboardForm();
								break;
							case DialogType.NewCommandBar:
								_dialog = new NameCommandBarForm();
								break;
							case DialogType.RenameCommandBar:
								_dialog = new NameCommandBarForm();
								_dialog.Text = Res.GetString("CommandBar_RenameDialog_Title");
								break;
						}
					}

					// Initialize the dialog
					if (_dialog is CustomizeForm)
						((CustomizeForm)_dialog).Bind(_commandManager);
					else if (_dialog is CustomizeKeyboardForm)
						((CustomizeKeyboardForm)_dialog).commandManager = _commandManager;
					else if (_dialog is NameCommandBarForm)
						((NameCommandBarForm)_dialog).commandManager = _commandManager;

					return _dialog; 
			}
			set { _dialog = value; }
		}
	}
}
