/*
 * Event data that hands a handler the form a dialog event concerns, fixed at construction and
 * read-only.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>Provides data for a DialogCreated event.</summary>
    public class DialogEventArgs : EventArgs
    {
		private Form dialog = null;

		internal DialogEventArgs(Form dialog)
        {
            this.dialog = dialog;
        }

		public Form Dialog
        {
            get
            {
                return dialog;
            }
        }
    }
}
