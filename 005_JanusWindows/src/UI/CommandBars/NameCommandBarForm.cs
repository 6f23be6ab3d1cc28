/*
 * Dialog that asks for a command bar name, used both to create a new bar and to rename an existing
 * one. On load it shows the existing bar's key, or proposes a free name built from "Toolbar" and a
 * counter. The OK handler checks the text with the manager, then creates the bar if needed,
 * applies the name to its Key, Text and Name, and adds it to the manager. Loading and OK both read
 * commandManager, so the manager must be assigned through the internal field before the form is
 * shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.Common;
using Janus.Windows.UI;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Represents the form used for New and Rename toolbars
	/// </summary>
    public class NameCommandBarForm : System.Windows.Forms.Form
    {
        #region Private members
        public Janus.Windows.EditControls.UIButton btnOK;
        public Janus.Windows.EditControls.UIButton btnCancel;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox txtName;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The bar being renamed. Null means a new bar, which the OK handler creates and stores
		/// here.
		/// </summary>
		private UICommandBar commandBar = null;
		/// <summary>
		/// Set by the code that builds the dialog; the read-only CommandManager property exposes
		/// it.
		/// </summary>
		internal UICommandManager commandManager = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Create a new instance of the NameCommandBarForm
        /// </summary>
		public NameCommandBarForm()
		{
            Initialize();
		}
        #endregion

        #region Public operations
        /// <summary>
        /// Destroys the Form.
        /// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on explicit disposal; the base call always runs.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Private operations
        /// <summary>
        /// Initialize the form.
        /// </summary>
        void Initialize()
        {
            // Lays out a fixed 264x76 dialog: a label and text box on top, with OK and Cancel
            // below.
            this.btnOK = new Janus.Windows.EditControls.UIButton();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.Location = new System.Drawing.Point(100, 48);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            // The click handler validates the name before closing, since OK's DialogResult is
            // None.
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(184, 48);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label1.Location = new System.Drawing.Point(4, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Toolbar Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(4, 20);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(256, 20);
            this.txtName.TabIndex = 1;
            this.txtName.Text = "";
            // 
            // NameCommandBar
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            // Together with AcceptButton above, Enter runs the OK validation, and Escape closes
            // the form through Cancel's DialogResult without any check.
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(264, 76);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.txtName,
                                                                          this.label1,
                                                                          this.btnOK,
                                                                          this.btnCancel});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameCommandBarForm";
            this.ShowInTaskbar = false;
            this.Text = "New Toolbar";
            this.ResumeLayout(false);

        }

        #endregion

        #region Public Properties
        /// <summary>
        /// The name of the command bar.
        /// </summary>
        [LocalizableAttribute(true)]
        public string ToolbarName
		{
			// Reads and writes the text box directly, so a value set before the form is shown is
			// kept by OnLoad when no bar is assigned.
			get { return txtName.Text; }
			set { txtName.Text = value; }
		}
        #endregion

        #region Internal Properties
        internal UICommandBar CommandBar
        {
            get { return commandBar; }
            set { commandBar = value; }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The command manager that owns the command bars.
        /// </summary>
		public UICommandManager CommandManager
		{
			get { return commandManager; }
		}
        #endregion

        #region Internal properties
        /// <summary>
        /// Taken from the manager's built-in texts when a manager is set, otherwise an English
        /// default. The text may hold a {0} placeholder for the name.
        /// </summary>
        internal string DuplicatedNameErrorMessage
        {
            get
            {
                if (CommandManager != null)
                {
                    return CommandManager.BuiltInTexts[CommandsBuiltInText.DuplicatedNameErrorMessage];
                }
                return "A toolbar or menu with the name \"{0}\" already exists.\n \nPlease rename your new toolbar or menu before saving it.";
            }
        }
        #endregion

        #region Overriden
        /// <summary>
        /// Processes Windows messages
        /// </summary>
        /// <param name="m">The Windows Message to process.</param>
		protected override void WndProc(ref Message m)
		{
			// A nonzero wParam means the form is being activated rather than deactivated, and it
			// is then raised above other windows.
			if (m.Msg == NativeMethods.WM_ACTIVATE && m.WParam != IntPtr.Zero)
			{
				base.BringToFront();
			}
			base.WndProc (ref m);
		}

        /// <summary>
        /// Overridden to load the form.
        /// </summary>
        /// <param name="e">The Arguments.</param>
        protected override void OnLoad(EventArgs e)
        {
            // In the designer the base call is skipped as well, so the Load event is not raised.
            if (DesignMode)
                return;

            base.OnLoad (e);

            // Renaming starts from the bar's current key.
            if (commandBar != null)
            {
                this.txtName.Text = commandBar.Key;
            }
            else if (this.ToolbarName.Length <= 0)
            {
                // Calc a good next name for the toolbar.				
                string key = "Toolbar";
                // Tries Toolbar, Toolbar1, Toolbar2 and so on until the manager accepts the name
                // for a new bar (null). With Toolbar and Toolbar1 taken, the form proposes
                // Toolbar2.
                int counter = 0;
                while (!commandManager.AllowCommandBarRename(null, key))
                {
                    counter++;
                    key = "Toolbar" + counter;
                }
                this.txtName.Text = key;
            }
        }

        #endregion

        #region Internal Properties
        /// <summary>
        /// Same lookup as the duplicate-name message, with its own default.
        /// </summary>
        internal string EmptyNameErrorMessage
        {
            get
            {
                if (CommandManager != null)
                {
                    return CommandManager.BuiltInTexts[CommandsBuiltInText.EmptyNameErrorMessage];
                }
                return "A new toolbar or menu can not have an empty name.";
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Validates the name, then creates or renames the bar. On any failure it shows an error,
        /// refocuses the text box and leaves the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
		{
			// The message box title comes from the manager's active bar and is empty when there is
			// none.
			string title = "";
            if (commandManager.ActiveBar != null)
            {
                title = commandManager.ActiveBar.Text;
            }
            if (txtName.Text.Length == 0)
			{
				MessageBox.Show(this, this.EmptyNameErrorMessage, title, MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				BasicHelpers.SetFocusOnControl(txtName);
				return;
			}
			
            // The manager decides whether the name is allowed, given the bar being renamed, or
            // null for a new bar.
            if (!commandManager.AllowCommandBarRename(this.commandBar, txtName.Text))
			{
				// The name is formatted in only when the message contains {0}, so a custom text
				// without a placeholder is shown as is.
				if (DuplicatedNameErrorMessage.IndexOf("{0}") >= 0)
				{
					MessageBox.Show(this, string.Format(DuplicatedNameErrorMessage, txtName.Text), title, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				else
				{
					MessageBox.Show(this, DuplicatedNameErrorMessage, title, MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				BasicHelpers.SetFocusOnControl(txtName);
				txtName.SelectAll();
				return;
			}

			// A new bar gets delete and rename rights at run time only; at design time its
			// defaults are left.
			if (this.commandBar == null)
			{
				this.commandBar = new UICommandBar();
                if (!commandManager.IsDesignMode)
                {
                    commandBar.AllowDelete = true;
                    commandBar.AllowRename = true;
                }
			}
            
			// The one entered string becomes the key, the caption and the name.
			commandBar.Key = txtName.Text;
			commandBar.Text = txtName.Text;
			commandBar.Name = txtName.Text;
            // Only a bar without a manager is added, so a bar that already has one is not added
            // again.
            if (commandBar.CommandManager == null)
            {
                this.CommandManager.CommandBars.Add(commandBar);
            }
           
            // Setting DialogResult closes the modal form with OK.
            DialogResult = DialogResult.OK;
		}

        #endregion
    }
}
