/*
 * Carries the data for an event raised before a customization dialog opens, so a handler can
 * cancel it or inspect or replace the form to be shown. The form is built lazily from the dialog
 * type on the first read of Dialog. Each read hands the command manager to the form, so a handler
 * that assigns its own form of a known type still gets it wired up.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>Provides data for a DialogOpening event.</summary>
    public class CancelDialogEventArgs : EventArgs
    {
		internal UICommandManager commandManager = null;
		private bool cancel = false;
		private DialogType dialogType = DialogType.Customize;
		private Form dialog = null;

        internal CancelDialogEventArgs(UICommandManager commandManager, DialogType dialogType)
        {
            this.commandManager = commandManager;
            this.dialogType = dialogType;
        }

		///<summary>Set or gets a value indicating whether the dialog creation is being canceled.</summary>
		public bool Cancel
		{
			get { return cancel; }
			set {  cancel = value; }
		}

		public DialogType DialogType
		{
			get { return dialogType; }
		}

		public Form Dialog
		{
			get 
			{
				// The form is created once and cached. A type not listed in the switch leaves the
				// dialog null, and a form assigned through the setter is kept instead.
				if (dialog == null)
				{
                    switch (dialogType)
                    {
                        case DialogType.Customize:
                            dialog = new CustomizeForm();
                            break;

                        case DialogType.Keyboard:
                            dialog = new CustomizeKeyboardForm();
                            break;

                        case DialogType.NewCommandBar:
                            dialog = new NameCommandBarForm();
                            break;

                        // Rename reuses the new-toolbar form and replaces its caption.
                        case DialogType.RenameCommandBar:

                            dialog = new NameCommandBarForm();
                            dialog.Text = "RenameComCommandBar";
                            break;
                    }
				}
                // This runs on every read, so the manager is set again each time, including on a
                // form supplied through the setter.
                if (dialog is CustomizeForm)
                {
                    ((CustomizeForm)dialog).CommandManager = this.commandManager;
                }
                else if (dialog is CustomizeKeyboardForm)
                {
                    ((CustomizeKeyboardForm)dialog).commandManager = this.commandManager;
                }
                else if (dialog is NameCommandBarForm)
                {
                    ((NameCommandBarForm)dialog).commandManager = this.commandManager;
                }
				return dialog; 
			}
			set { dialog = value; }
		}

    }
}
