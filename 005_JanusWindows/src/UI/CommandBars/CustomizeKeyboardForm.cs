using System;
using System.Windows.Forms;
using System.Drawing;

using Janus.Windows.EditControls;
using System.ComponentModel;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Represents the dialog box where you can customize the keyboard shortcuts assigned to commands in a command bar or UI Command Manager.
	/// </summary>
	public class CustomizeKeyboardForm : System.Windows.Forms.Form
	{
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIComboBox.
        /// </summary>
        public UIComboBox cboShortcuts;
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIButton.
        /// </summary>
        public UIButton btnAssign;
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIButton.
        /// </summary>
        public UIButton btnRemove;
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIButton.
        /// </summary>
        public UIButton btnReset;
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIButton.
        /// </summary>
        public UIButton btnClose;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblAssigned;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblAssignedTo;
        /// <summary>
        /// Represents a System.Windows.Forms.ListBox.
        /// </summary>
        public System.Windows.Forms.ListBox lbCommands;
        /// <summary>
        /// Represents a System.Windows.Forms.ListBox.
        /// </summary>
        public System.Windows.Forms.ListBox lbCategories;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblInfo1;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblInfo2;
        /// <summary>
        /// Represents a System.Windows.Forms.ListBox.
        /// </summary>
        public System.Windows.Forms.ListBox lbCurrentShortcut;
        /// <summary>
        /// Represents a Janus.Windows.EditControls.UIGroupBox.
        /// </summary>
        public UIGroupBox grpDescription;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblCategories;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblCommands;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblCurrentShortcut;
        /// <summary>
        /// Represents a System.Windows.Forms.Label.
        /// </summary>
        public System.Windows.Forms.Label lblNewShortcut;
		private System.ComponentModel.Container components = null;
        internal UICommandManager commandManager = null;
        private UICommandCollection allCommandsCollection = null; 
        private string _AllCommandsText = "";
        private UICommandCategoryCollection allCommandsCategories = null; 

		/// <summary>
		/// Initializes a new instance of the CustomizeKeyboardForm class.
		/// </summary>
		public CustomizeKeyboardForm()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
        /// <summary>
        /// This method initializes each component in the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblCategories = new System.Windows.Forms.Label();
            this.lblCommands = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblCurrentShortcut = new System.Windows.Forms.Label();
            this.lblNewShortcut = new System.Windows.Forms.Label();
            this.cboShortcuts = new Janus.Windows.EditControls.UIComboBox();
            this.btnAssign = new Janus.Windows.EditControls.UIButton();
            this.btnRemove = new Janus.Windows.EditControls.UIButton();
            this.btnReset = new Janus.Windows.EditControls.UIButton();
            this.btnClose = new Janus.Windows.EditControls.UIButton();
            this.lblAssigned = new System.Windows.Forms.Label();
            this.lblAssignedTo = new System.Windows.Forms.Label();
            this.lbCommands = new System.Windows.Forms.ListBox();
            this.lbCategories = new System.Windows.Forms.ListBox();
            this.lbCurrentShortcut = new System.Windows.Forms.ListBox();
            this.grpDescription = new Janus.Windows.EditControls.UIGroupBox();
            this.lblDescription = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.grpDescription)).BeginInit();
            this.grpDescription.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblInfo1.Location = new System.Drawing.Point(4, 8);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(103, 13);
            this.lblInfo1.TabIndex = 0;
            this.lblInfo1.Text = "To assign a command";
            // 
            // lblCategories
            // 
            this.lblCategories.AutoSize = true;
            this.lblCategories.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCategories.Location = new System.Drawing.Point(12, 28);
            this.lblCategories.Name = "lblCategories";
            this.lblCategories.Size = new System.Drawing.Size(62, 13);
            this.lblCategories.TabIndex = 1;
            this.lblCategories.Text = "Categories:";
            // 
            // lblCommands
            // 
            this.lblCommands.AutoSize = true;
            this.lblCommands.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCommands.Location = new System.Drawing.Point(156, 28);
            this.lblCommands.Name = "lblCommands";
            this.lblCommands.Size = new System.Drawing.Size(65, 13);
            this.lblCommands.TabIndex = 3;
            this.lblCommands.Text = "Commands:";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblInfo2.Location = new System.Drawing.Point(4, 156);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(97, 13);
            this.lblInfo2.TabIndex = 0;
            this.lblInfo2.Text = "To remove a shortcut";
            // 
            // lblCurrentShortcut
            // 
            this.lblCurrentShortcut.AutoSize = true;
            this.lblCurrentShortcut.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblCurrentShortcut.Location = new System.Drawing.Point(12, 180);
            this.lblCurrentShortcut.Name = "lblCurrentShortcut";
            this.lblCurrentShortcut.Size = new System.Drawing.Size(88, 13);
            this.lblCurrentShortcut.TabIndex = 4;
            this.lblCurrentShortcut.Text = "Current Shortcut";
            // 
            // lblNewShortcut
            // 
            this.lblNewShortcut.AutoSize = true;
            this.lblNewShortcut.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblNewShortcut.Location = new System.Drawing.Point(156, 180);
            this.lblNewShortcut.Name = "lblNewShortcut";
            this.lblNewShortcut.Size = new System.Drawing.Size(115, 13);
            this.lblNewShortcut.TabIndex = 4;
            this.lblNewShortcut.Text = "Press the new shortcut";
            // 
            // cboShortcuts
            // 
            this.cboShortcuts.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.cboShortcuts.Location = new System.Drawing.Point(156, 204);
            this.cboShortcuts.Name = "cboShortcuts";
            this.cboShortcuts.Size = new System.Drawing.Size(176, 20);
            this.cboShortcuts.TabIndex = 6;
            this.cboShortcuts.SelectedIndexChanged += new System.EventHandler(this.cboShortcuts_SelectedIndexChanged);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(8, 336);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(74, 23);
            this.btnAssign.TabIndex = 7;
            this.btnAssign.Text = "Assign";
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(88, 336);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(74, 23);
            this.btnRemove.TabIndex = 8;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemoveKey_Click);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(168, 336);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 23);
            this.btnReset.TabIndex = 9;
            this.btnReset.Text = "Reset All";
            this.btnReset.Click += new System.EventHandler(this.btnResetAll_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(256, 336);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(72, 23);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lblAssigned
            // 
            this.lblAssigned.AutoSize = true;
            this.lblAssigned.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblAssigned.Location = new System.Drawing.Point(12, 236);
            this.lblAssigned.Name = "lblAssigned";
            this.lblAssigned.Size = new System.Drawing.Size(109, 13);
            this.lblAssigned.TabIndex = 0;
            this.lblAssigned.Text = "Currently assigned to:";
            this.lblAssigned.Visible = false;
            // 
            // lblAssignedTo
            // 
            this.lblAssignedTo.AutoSize = true;
            this.lblAssignedTo.Location = new System.Drawing.Point(156, 236);
            this.lblAssignedTo.Name = "lblAssignedTo";
            this.lblAssignedTo.Size = new System.Drawing.Size(0, 13);
            this.lblAssignedTo.TabIndex = 0;
            // 
            // lbCommands
            // 
            this.lbCommands.Location = new System.Drawing.Point(156, 48);
            this.lbCommands.Name = "lbCommands";
            this.lbCommands.Size = new System.Drawing.Size(176, 95);
            this.lbCommands.TabIndex = 4;
            this.lbCommands.SelectedIndexChanged += new System.EventHandler(this.lbCommands_SelectedIndexChanged);
            // 
            // lbCategories
            // 
            this.lbCategories.Location = new System.Drawing.Point(12, 48);
            this.lbCategories.Name = "lbCategories";
            this.lbCategories.Size = new System.Drawing.Size(132, 95);
            this.lbCategories.TabIndex = 2;
            this.lbCategories.SelectedIndexChanged += new System.EventHandler(this.lbCategories_SelectedIndexChanged);
            // 
            // lbCurrentShortcut
            // 
            this.lbCurrentShortcut.IntegralHeight = false;
            this.lbCurrentShortcut.Location = new System.Drawing.Point(12, 204);
            this.lbCurrentShortcut.Name = "lbCurrentShortcut";
            this.lbCurrentShortcut.Size = new System.Drawing.Size(132, 21);
            this.lbCurrentShortcut.TabIndex = 5;
            this.lbCurrentShortcut.SelectedIndexChanged += new System.EventHandler(this.lbCurrentShortcut_SelectedIndexChanged);
            // 
            // grpDescription
            // 
            this.grpDescription.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblDescription});
            this.grpDescription.Location = new System.Drawing.Point(12, 264);
            this.grpDescription.Name = "grpDescription";
            this.grpDescription.Size = new System.Drawing.Size(320, 60);
            this.grpDescription.TabStop = false;
            this.grpDescription.Text = "Description";
            // 
            // lblDescription
            // 
            this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDescription.Location = new System.Drawing.Point(8, 16);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(308, 40);
            this.lblDescription.TabIndex = 1;
            // 
            // CustomizeKeyboardForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(337, 368);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.grpDescription,
            this.lbCurrentShortcut,
            this.lbCategories,
            this.lbCommands,
            this.btnAssign,
            this.cboShortcuts,
            this.lblCurrentShortcut,
            this.lblInfo1,
            this.lblCategories,
            this.lblCommands,
            this.lblInfo2,
            this.lblNewShortcut,
            this.lblAssigned,
            this.btnRemove,
            this.btnReset,
            this.btnClose,
            this.lblAssignedTo});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomizeKeyboardForm";
            this.ShowInTaskbar = false;
            this.Text = "Customize Keyboard";
            ((System.ComponentModel.ISupportInitialize)(this.grpDescription)).EndInit();
            this.grpDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }
	
        /// <summary>
        /// Brings the form to the front when the application is activated.
        /// </summary>
        /// <param name="m">a message generated for any event</param>
        protected override void WndProc(ref Message m)
        {
            //When the application is activated the form will be brought to the front
            if (m.Msg == 0x001C && m.WParam != IntPtr.Zero)
                this.BringToFront();
            // The base handler runs for every message, including the activation message that
            // brings the form to the front.
            base.WndProc (ref m);
        }

        /// <summary>
        /// This event is raised when the form is loaded. Initializes each item in the Category 
        /// list box and the Shortcuts combo box and disables the Assign and Remove buttons.
        /// </summary>
        /// <param name="e">Contains event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            //If in design mode nothing else happens
            if (DesignMode)
                return;
            // In design mode the method returns before base.OnLoad, so Load handlers are not
            // raised in the designer.
            base.OnLoad(e);
            Array shortcuts = System.Enum.GetValues(typeof(Shortcut));

            foreach (object item in shortcuts)
            {
                cboShortcuts.Items.Add( item );
            }

            // Shortcut.None is dropped from the choices, so Assign can never set None; clearing a
            // shortcut goes only through the Remove button.
            Janus.Windows.EditControls.UIComboBoxItem shortcutItem = cboShortcuts.Items[(object)Shortcut.None];
            if (shortcutItem != null)
            {
                cboShortcuts.Items.Remove(shortcutItem);
            }
            lbCategories.DisplayMember = "Text";
            lbCategories.ValueMember = "Value";
            string allCmdString = "(All Commands)";
            // An empty AllCommandsText falls back to the built-in "(All Commands)" caption.
            if (this.AllCommandsText.Length > 0)
                allCmdString = this.AllCommandsText;
            // The first category item carries a null object; lbCategories_SelectedIndexChanged
            // passes that null on, and CreateCategoryCommandCollection treats null as "list every
            // command".
            NamedObject i = new NamedObject(null, allCmdString);
            this.lbCategories.Items.Add(i);
            foreach (UICommandCategory category in AllCommandsCategories)
            {
                i = new NamedObject(category, category.CategoryName);
                this.lbCategories.Items.Add(i);
            }

            // Selecting index 0 raises lbCategories_SelectedIndexChanged, which fills lbCommands
            // with every command; the Count check below depends on that fill having already
            // happened.
            this.lbCategories.SelectedIndex = 0;
            if (lbCommands.Items.Count > 0)
                this.lbCommands.SelectedIndex = 0;
                
            // Index 0 is already selected, so setting it again does not raise SelectedIndexChanged
            // and the command list stays as filled above.
            this.lbCategories.SelectedIndex = 0;
            // DisplayMember and ValueMember on lbCommands are set only after the list has been
            // filled and a command selected.
            this.lbCommands.DisplayMember = "Text";
            this.lbCommands.ValueMember = "Value";
            
            this.btnAssign.Enabled = false;
            this.btnRemove.Enabled = false;
            // Reset All stays enabled only while at least one command reports a stored default
            // shortcut.
            buttonResetAllEnabledState();
        }
        private void buttonResetAllEnabledState()
        {
            // Stops at the first command with a non-null default, so the cost is at most one
            // source-shortcut read per command.
            foreach (UICommand command in AllCommandsCollection)
            {
                if (command.SourceShortcut != null)
                {
                    this.btnReset.Enabled = true;
                    return;
                }
            }
            this.btnReset.Enabled = false;
        }
        /// <summary>
        /// Gets the UICommand associated with the Command ListBox SelectItem  
        /// </summary>
        internal UICommand CurrentCommand
        {
            get
            {
                UICommand command = null;
                if (this.lbCommands.SelectedItem != null)
                {
                    command = (UICommand)((NamedObject)this.lbCommands.SelectedItem).Object;
                }
                return command;
            }
        }
        /// <summary>
        /// This event is raised when the Assign button is clicked.  Assigns the shortcut
        /// selected in the combo box to the selected command in the command listbox.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void btnAssign_Click(object sender, EventArgs e)
        {
            //If a shortcut is selected
            if (cboShortcuts.SelectedItem != null)
            {
                //Clears the Current shortcut listbox and gets a new selected Shortcut
                lbCurrentShortcut.Items.Clear();
                // SelectedValue is cast straight to Shortcut, so every combo item must hold a
                // Shortcut value; OnLoad fills it only from Enum.GetValues(typeof(Shortcut)).
                Shortcut newShortcut = (Shortcut)cboShortcuts.SelectedValue;
                //Adds the Shortcut to the current shortcut list box and assigns it to the 
                // selected command
                lbCurrentShortcut.Items.Add(newShortcut);
                lbCurrentShortcut.SelectedIndex = 0;
                if (this.CurrentCommand != null)
                {
                    // The old shortcut is kept as the source shortcut before Shortcut is
                    // overwritten; reversing these two lines would save the new value instead of
                    // the one being replaced.
                    CurrentCommand.SourceShortcut = CurrentCommand.Shortcut;
                    // The value is read back from lbCurrentShortcut rather than newShortcut, so
                    // that list box must still hold the raw Shortcut added above, not a display
                    // string.
                    CurrentCommand.Shortcut = (Shortcut)lbCurrentShortcut.SelectedItem;
                }
                this.buttonResetAllEnabledState();
            }
            btnAssign.Enabled = false;
        }

        /// <summary>
        /// This event is raised when the Reset All button is clicked.  Resets the shortcuts
        /// of all commands to their default values.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void btnResetAll_Click(object sender, EventArgs e)
        {
            //Resets the keyboard mapping of every command
            foreach (UICommand command in AllCommandsCollection)
            {
                // Every command in the merged collection is reset, including commands taken from
                // the parent manager.
                command.RestoreSourcedShortcut();
            }
            //Refreshes the current shortcut ListBox for the selected command
            lbCurrentShortcut.Items.Clear();
            if (this.lbCommands.SelectedItem != null)
            {
                UICommand shortcutCommand = (UICommand)((NamedObject)lbCommands.SelectedItem).Object;
                
                    // A command whose shortcut is None leaves lbCurrentShortcut empty, which keeps
                    // Remove disabled until a selection appears.
                    if (shortcutCommand.Shortcut != Shortcut.None)
                    {
                        this.lbCurrentShortcut.Items.Add(JanusShortcutHandler.GetShortcutString(shortcutCommand.Shortcut));
                    }
            }
        }

        /// <summary>
        /// This event is raised when the Remove button is clicked. Removes the shortcut from the
        /// selected command.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void btnRemoveKey_Click(object sender, EventArgs e)
        {
            //If a shortcut is selected in the current shortcut list box the shortcut is
            // removed from the selected command
            if (lbCurrentShortcut.SelectedItem != null)
            {
                // sets the selected command shortcut to none and clears the command selection
                if (this.CurrentCommand != null)
                {
                    // The shortcut is saved first so it can be restored later, then cleared to
                    // None.
                    CurrentCommand.SourceShortcut = CurrentCommand.Shortcut;
                    CurrentCommand.Shortcut = Shortcut.None;
                }
                // Clearing the command selection raises lbCommands_SelectedIndexChanged, which
                // empties lbCurrentShortcut and the description.
                lbCommands.SelectedItem = null;
                this.buttonResetAllEnabledState();

            }
            btnRemove.Enabled = false;
        }

        /// <summary>
        /// This event is raised when the Close button is clicked and closes the form.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This event occurs when the selected item in the shortcuts combobox is changed and
        /// sets the Currently assigned to text.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void cboShortcuts_SelectedIndexChanged(object sender, EventArgs e)
        {
            //If there is a selected shortcut from the combobox the command
            // it is assigned to is looked up

            UICommand tempCommand = null;
            if (cboShortcuts.SelectedItem != null)
            {
                this.btnAssign.Enabled = true;
                // commandManager is dereferenced here without a null check, so it must be set
                // before the user can pick a shortcut.
                tempCommand = commandManager.GetCommandShortcutAssigned((Shortcut)cboShortcuts.SelectedValue);
            }
            else
            {
                this.btnAssign.Enabled = false;

            }
            if (tempCommand == null)
            {
                this.lblAssigned.Visible = false;
                this.lblAssignedTo.Visible = false;
            }
            else
            {
                this.lblAssigned.Visible = true;
                this.lblAssignedTo.Visible = true;
                // Both labels show only when some command already uses the picked shortcut; Assign
                // stays enabled either way.
                this.lblAssignedTo.Text = tempCommand.AssignedToInfo;
            }
        }

        /// <summary>
        /// This event occurs when the selected item in the commands listbox changes.
        /// Sets the Description and the Assigned Shortcuts.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void lbCommands_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbCurrentShortcut.Items.Clear();
            if (lbCommands.SelectedItem != null)
            {
                UICommand command = (UICommand)((NamedObject)lbCommands.SelectedItem).Object;
                this.lblDescription.Text = command.Description;
                // Clearing the combo selection raises cboShortcuts_SelectedIndexChanged, which
                // disables Assign and hides the "assigned to" labels for the newly selected
                // command.
                cboShortcuts.SelectedItem = null;
                
                if (command.Shortcut != Shortcut.None)
                {
                    // This list box holds a display string, while btnAssign_Click adds a raw
                    // Shortcut; only the raw Shortcut can be cast back to Shortcut.
                    lbCurrentShortcut.Items.Add(JanusShortcutHandler.GetShortcutString(command.Shortcut));
                }
            }
            else
            {
                this.lblDescription.Text = "";
            }
        }

        /// <summary>
        /// This event occurs when the selected item of the current shortcut list box changes
        /// and enables the remove button when the selection is not null.
        /// </summary>
        /// <param name="sender">The object that sets off the event See Remarks.</param>
        /// <param name="e">Contains event data.</param>
        private void lbCurrentShortcut_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbCurrentShortcut.SelectedItem != null)
            {
                this.btnRemove.Enabled = true;
            }
            else
            {
                this.btnRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Gets the UICommandManager associated with the control to customize.
        /// </summary>
        [Browsable(false)]
        public UICommandManager CommandManager
        {
            get
            {
                return commandManager;
            }
        }
        /// <summary>
        /// Built once on first access and then cached. Without a composition source it is the
        /// manager's own Commands collection; with one, it copies the manager's commands and then
        /// adds source commands whose Key is not already present, so local commands take precedence
        /// over source commands with the same key.
        /// </summary>
        internal UICommandCollection AllCommandsCollection
        {
            get
            {
                if (allCommandsCollection != null)
                {
                    return allCommandsCollection;
                }
                // commandManager must be non-null here, because this getter runs during OnLoad.
                if (commandManager.Parent == null)
                {
                    allCommandsCollection = commandManager.Commands;
                }
                else
                {
                    allCommandsCollection = new UICommandCollection(commandManager);
                    foreach (UICommand command in CommandManager.Commands)
                    {
                        allCommandsCollection.Add(command);
                    }
                    foreach (UICommand command2 in CommandManager.Parent.Commands)
                    {
                        if (CommandManager.Commands[command2.Key] == null)
                        {
                            allCommandsCollection.Add(command2);
                        }
                    }
                }
                return allCommandsCollection;
            }
        }
        /// <summary>
        /// Gets or sets the value for the "(All commands)" item text. We recommend that you localize this
        /// value in the localized version of your programs.
        /// </summary>
        [DefaultValue(""), Localizable(true), Description("Represents the text for the All Commands item in the categories list box.")]
        public string AllCommandsText
        {
            get
            {
                return this._AllCommandsText;
            }
            set
            {
                this._AllCommandsText = value;
            }
        }
        /// <summary>
        /// Categories are cached the same way as commands: local categories come first, and a
        /// source category is added only if no local category has the same name.
        /// </summary>
        internal UICommandCategoryCollection AllCommandsCategories
        {
            get
            {
                if (allCommandsCategories != null)
                {
                    return allCommandsCategories;
                }
                if (commandManager.Parent == null)
                {
                    allCommandsCategories = commandManager.Categories;
                }
                else
                {
                    allCommandsCategories = new UICommandCategoryCollection(commandManager);
                    foreach (UICommandCategory category in CommandManager.Categories)
                    {
                        allCommandsCategories.Add(category);
                    }
                    foreach (UICommandCategory category2 in CommandManager.Parent.Categories)
                    {
                        if (!CommandManager.Categories.Contains(category2.CategoryName))
                        {
                            allCommandsCategories.Add(category2);
                        }
                    }
                }
                return allCommandsCategories;
            }
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
        }
        private void CreateCategoryCommandCollection(UICommandCategory commandCategory)
        {
            this.lbCommands.Items.Clear();
            if (commandCategory == null)
            {
                    // System commands are never listed. Ampersand mnemonic markers are stripped
                    // from the text, and a command with no remaining text is shown by its Key. For
                    // example, "&Open" is listed as "Open".
                    foreach (UICommand command in AllCommandsCollection)
                    {
                        if (!command.IsInternal())
                        {
                            string text = command.Text.Replace("&", "");
                            if (text.Length > 0)
                            {
                                this.lbCommands.Items.Add(new NamedObject(command, text));
                            }
                            else
                            {
                                this.lbCommands.Items.Add(new NamedObject(command, command.Key));
                            }
                        }
                    }
            }
            else
            {
                UICommand[] commandsByCategory = AllCommandsCollection.GetCommandsByCategory(commandCategory);
                foreach (UICommand command2 in commandsByCategory)
                {
                    if (!command2.IsInternal())
                    {
                        string str2 = command2.Text.Replace("&", "");
                        if (str2.Length > 0)
                        {
                            this.lbCommands.Items.Add(new NamedObject(command2, str2));
                        }
                        else
                        {
                            this.lbCommands.Items.Add(new NamedObject(command2, command2.Key));
                        }
                    }
                }
            }
            // The list box is repainted after its items are rebuilt.
            this.lbCommands.Invalidate();
        }

    

        /// <summary>
        /// Only NamedObject entries are ever added to lbCategories, so the cast is valid. A null
        /// Object selects the all-commands view.
        /// </summary>
        private void lbCategories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbCategories.SelectedItem != null)
            {
                NamedObject item = (NamedObject)lbCategories.SelectedItem;
                UICommandCategory tag = null;
                if (item.Object != null)
                {
                    tag = (UICommandCategory)item.Object;
                }
                this.CreateCategoryCommandCollection(tag);
            }
        }
    }
}
