/*
 * Shows a modal form that suggests a free key for a new command, lets the user set its key, text
 * and command type, and returns the new UICommand or null. Run stores the manager in _Bars and
 * then calls ShowDialog, so OnLoad can fill the lists and ask getCommandKey for the first unused
 * key. The Ok handler checks the key against the manager's bar commands and keeps the dialog open
 * when the check fails. Only the key, text and command type are copied onto the returned command;
 * the image, align, icon and shortcut controls are hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Data;
using Janus.Web.UI;
using Janus.Web.UI.CommandBars;
using CommandType = Janus.Web.UI.CommandBars.CommandType;
using Janus.Web.UI.Designer.Internal;

namespace Janus.Web.UI.Designer.Design
{
	internal class JNSH : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ImageList imgIcons;
		private System.Windows.Forms.ImageList imgButtonsStrip;
		/// <summary>
		/// Manager set by Run before the dialog shows; OnLoad and the key checks read its
		/// CommandBars.
		/// </summary>
		private Janus.Web.UI.CommandBars.UICommandManager _Bars;
		private System.Windows.Forms.ComboBox cmbCommandType;
		private System.Windows.Forms.Label labelCommandType;
		private System.Windows.Forms.Label labelKey;
		private System.Windows.Forms.Label labelToolTipText;
		private System.Windows.Forms.ComboBox cmbNormalIcon;
		private System.Windows.Forms.TextBox txtText;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.ComboBox cmbImageAlign;
		private System.Windows.Forms.Label labelImageAlign;
		private System.Windows.Forms.Label labelImageIndex;
		private System.Windows.Forms.Label labelNormalIcon;
		private System.Windows.Forms.ComboBox cmbImageIndex;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label labelShortkey;
		private System.Windows.Forms.ComboBox cmbShortkey;

		private System.ComponentModel.Container components = null;

        public JNSH()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSH));
            this.cmbCommandType = new System.Windows.Forms.ComboBox();
            this.labelCommandType = new System.Windows.Forms.Label();
            this.labelToolTipText = new System.Windows.Forms.Label();
            this.txtText = new System.Windows.Forms.TextBox();
            this.labelKey = new System.Windows.Forms.Label();
            this.txtKey = new System.Windows.Forms.TextBox();
            this.labelImageIndex = new System.Windows.Forms.Label();
            this.cmbImageIndex = new System.Windows.Forms.ComboBox();
            this.cmbImageAlign = new System.Windows.Forms.ComboBox();
            this.labelImageAlign = new System.Windows.Forms.Label();
            this.labelNormalIcon = new System.Windows.Forms.Label();
            this.cmbNormalIcon = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.labelShortkey = new System.Windows.Forms.Label();
            this.cmbShortkey = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbCommandType
            // 
            this.cmbCommandType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCommandType.Location = new System.Drawing.Point(104, 86);
            this.cmbCommandType.Name = "cmbCommandType";
            this.cmbCommandType.Size = new System.Drawing.Size(180, 21);
            this.cmbCommandType.TabIndex = 2;
            // 
            // labelCommandType
            // 
            this.labelCommandType.AutoSize = true;
            this.labelCommandType.Location = new System.Drawing.Point(8, 90);
            this.labelCommandType.Name = "labelCommandType";
            this.labelCommandType.Size = new System.Drawing.Size(87, 14);
            this.labelCommandType.TabIndex = 1;
            this.labelCommandType.Text = "CommandType:";
            // 
            // labelToolTipText
            // 
            this.labelToolTipText.AutoSize = true;
            this.labelToolTipText.Location = new System.Drawing.Point(8, 53);
            this.labelToolTipText.Name = "labelToolTipText";
            this.labelToolTipText.Size = new System.Drawing.Size(30, 14);
            this.labelToolTipText.TabIndex = 2;
            this.labelToolTipText.Text = "Text:";
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(48, 49);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(236, 21);
            this.txtText.TabIndex = 1;
            this.txtText.Text = "";
            // 
            // labelKey
            // 
            this.labelKey.AutoSize = true;
            this.labelKey.Location = new System.Drawing.Point(8, 16);
            this.labelKey.Name = "labelKey";
            this.labelKey.Size = new System.Drawing.Size(26, 14);
            this.labelKey.TabIndex = 4;
            this.labelKey.Text = "Key:";
            // 
            // txtKey
            // 
            this.txtKey.Location = new System.Drawing.Point(48, 12);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new System.Drawing.Size(236, 21);
            this.txtKey.TabIndex = 0;
            this.txtKey.Text = "";
            // 
            // labelImageIndex
            // 
            this.labelImageIndex.AutoSize = true;
            this.labelImageIndex.Location = new System.Drawing.Point(8, 158);
            this.labelImageIndex.Name = "labelImageIndex";
            this.labelImageIndex.Size = new System.Drawing.Size(53, 14);
            this.labelImageIndex.TabIndex = 6;
            this.labelImageIndex.Text = "Image:";
            this.labelImageIndex.Visible = false;
            // 
            // cmbImageIndex
            // 
            this.cmbImageIndex.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImageIndex.Location = new System.Drawing.Point(76, 154);
            this.cmbImageIndex.Name = "cmbImageIndex";
            this.cmbImageIndex.Size = new System.Drawing.Size(208, 21);
            this.cmbImageIndex.TabIndex = 3;
            this.cmbImageIndex.Visible = false;
            // 
            // cmbImageAlign
            // 
            this.cmbImageAlign.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbImageAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImageAlign.Location = new System.Drawing.Point(112, 222);
            this.cmbImageAlign.Name = "cmbImageAlign";
            this.cmbImageAlign.Size = new System.Drawing.Size(172, 22);
            this.cmbImageAlign.TabIndex = 5;
            this.cmbImageAlign.Visible = false;
            this.cmbImageAlign.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbImageAlign_DrawItem);
            // 
            // labelImageAlign
            // 
            this.labelImageAlign.AutoSize = true;
            this.labelImageAlign.Location = new System.Drawing.Point(8, 226);
            this.labelImageAlign.Name = "labelImageAlign";
            this.labelImageAlign.Size = new System.Drawing.Size(95, 14);
            this.labelImageAlign.TabIndex = 11;
            this.labelImageAlign.Text = "Image Align:";
            this.labelImageAlign.Visible = false;
            // 
            // labelNormalIcon
            // 
            this.labelNormalIcon.AutoSize = true;
            this.labelNormalIcon.Location = new System.Drawing.Point(8, 262);
            this.labelNormalIcon.Name = "labelNormalIcon";
            this.labelNormalIcon.Size = new System.Drawing.Size(96, 14);
            this.labelNormalIcon.TabIndex = 11;
            this.labelNormalIcon.Text = "Normal Icon:";
            this.labelNormalIcon.Visible = false;
            // 
            // cmbNormalIcon
            // 
            this.cmbNormalIcon.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbNormalIcon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNormalIcon.Location = new System.Drawing.Point(112, 258);
            this.cmbNormalIcon.Name = "cmbNormalIcon";
            this.cmbNormalIcon.Size = new System.Drawing.Size(172, 22);
            this.cmbNormalIcon.TabIndex = 6;
            this.cmbNormalIcon.Visible = false;
            this.cmbNormalIcon.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cmbNormalIcon_DrawItem);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(208, 121);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(76, 24);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(124, 121);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(76, 24);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "Ok";
            this.btnOk.Click += new System.EventHandler(this.button1_Click);
            // 
            // labelShortkey
            // 
            this.labelShortkey.AutoSize = true;
            this.labelShortkey.Location = new System.Drawing.Point(8, 190);
            this.labelShortkey.Name = "labelShortkey";
            this.labelShortkey.Size = new System.Drawing.Size(50, 14);
            this.labelShortkey.TabIndex = 11;
            this.labelShortkey.Text = "Shortkey:";
            this.labelShortkey.Visible = false;
            // 
            // cmbShortkey
            // 
            this.cmbShortkey.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShortkey.Location = new System.Drawing.Point(76, 186);
            this.cmbShortkey.Name = "cmbShortkey";
            this.cmbShortkey.Size = new System.Drawing.Size(208, 21);
            this.cmbShortkey.TabIndex = 4;
            this.cmbShortkey.Visible = false;
            // 
            // JNSH
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(294, 152);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnCancel, this.labelImageAlign, this.labelImageIndex, this.labelKey, this.labelToolTipText, this.labelCommandType, this.labelNormalIcon, this.labelShortkey, this.cmbImageAlign, this.cmbImageIndex, this.txtKey, this.txtText, this.cmbCommandType, this.cmbNormalIcon, this.btnOk, this.cmbShortkey});
            this.Font = new System.Drawing.Font("Tahoma", (float)8.25, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmToolbarAddButton";
            this.Text = "Add Button";
            this.ResumeLayout(false);
        }
		#endregion

		/// <summary>
		/// Searches commands, and recursively every nested Commands collection, for a key equal to
		/// "Command" plus count, ignoring case. Returns false on the first match and true when none
		/// is found, which includes an empty collection.
		/// </summary>
		bool CheckCommandsKey(int count, UICommandCollection commands)
		{
			string Key = "Command" + count;
			foreach (UICommand _office2KCommand in commands)
			{
				if (string.Compare(_office2KCommand.Key, Key, true) == 0)
					return false;

				if(!CheckCommandsKey(count, _office2KCommand.Commands))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Finds the lowest free "Command" plus n key at or above count. Whenever a bar command, or
		/// any command nested under it, already uses the candidate, it recurses with count+1.
		/// Example: with Command0 on one bar and command1 nested under another command,
		/// getCommandKey(0) tries Command0, then Command1, and returns Command2. With no bars it
		/// returns Command0 at once.
		/// </summary>
		string getCommandKey(int count)
		{
			string Key = "Command" + count;
			foreach (UICommandBar bar in _Bars.CommandBars)
			{
				foreach (UICommand _command in bar.Commands)
				{					
					if (string.Compare(_command.Key, Key, true) == 0)
					{
						return getCommandKey(count+1);						
					}

					if(!CheckCommandsKey(count, _command.Commands))
					{
						return getCommandKey(count+1);						
					}
				}
			}

			return Key;
		}
		
		/// <summary>
		/// Call this rather than ShowDialog directly, so that _Bars is set before OnLoad runs. On
		/// OK it returns a new UICommand built from the key, the text and the selected command
		/// type; otherwise it returns null.
		/// </summary>
		internal UICommand Run(UICommandManager _actBars)
		{
			_Bars = _actBars;		

            this.ShowDialog();
			if (this.DialogResult == DialogResult.OK)
			{			
                UICommand Item = new UICommand(txtKey.Text);
				Item.Text = txtText.Text;
				// The combo holds boxed CommandType values added in OnLoad, so this cast matches.
				// SelectedIndex 0 set there means an item is always selected.
				Item.CommandType = (CommandType)cmbCommandType.SelectedItem;			
				NamedItem onItemImageAlign = (NamedItem)cmbImageAlign.SelectedItem;
				NamedItem onNormalIcon = (NamedItem)cmbNormalIcon.SelectedItem;

				return Item;
			}
			return null;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The four command types are listed in this fixed order, and the first one becomes the
			// default selection.
			cmbCommandType.Items.Add((CommandType)2);
			cmbCommandType.Items.Add((CommandType)5);
			cmbCommandType.Items.Add((CommandType)4);
			cmbCommandType.Items.Add((CommandType)3);
			cmbCommandType.SelectedIndex = 0;

			// Every Shortcut enum value is offered, with None preselected.
			System.Array shortcuts = System.Enum.GetValues(typeof(System.Windows.Forms.Shortcut));
			foreach(object shortcut in shortcuts)
			{
				cmbShortkey.Items.Add(shortcut);
			}
			cmbShortkey.SelectedItem= System.Windows.Forms.Shortcut.None;

			
			fillImageIconList();
			fillStripImagesList();
			
			// When the form is shown without Run, _Bars is null and no key is suggested.
			if (_Bars != null)
			{
				txtKey.Text = getCommandKey(0);				
				cmbImageIndex.DisplayMember = "name";
				cmbImageIndex.ValueMember = "val";				
			}

			
		}
		/// <summary>
		/// Adds a Default entry valued -1, then one entry per image when imgIcons is set. It then
		/// selects Default, so the cast of SelectedItem in Run always gets a NamedItem.
		/// </summary>
		void fillImageIconList()
		{
			cmbImageAlign.Items.Add(new NamedItem(-1, "Default"));
			if(imgIcons != null)
			{
				for (int i=0; i<imgIcons.Images.Count; i++)
				{
					cmbImageAlign.Items.Add(new NamedItem(i, "Image " + i + ">"));
				}
			}
			cmbImageAlign.DisplayMember = "name";
			cmbImageAlign.ValueMember = "val";
			cmbImageAlign.SelectedIndex = 0;
		}

		void fillStripImagesList()
		{
			cmbNormalIcon.Items.Add(new NamedItem(-1, "Default"));
			if(imgButtonsStrip != null)
			{
				for (int i=0; i<imgButtonsStrip.Images.Count; i++)
				{
					cmbNormalIcon.Items.Add(new NamedItem(i, "Image " + i + ">"));
				}
			}
			cmbNormalIcon.DisplayMember = "name";
			cmbNormalIcon.ValueMember = "val";
			cmbNormalIcon.SelectedIndex = 0;
		}

		private void cmbImageAlign_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
		}

		private void cmbNormalIcon_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{		
		}

		/// <summary>
		/// Returns false when any command on a bar or nested under one, other than cmd, has a key
		/// equal to command under an invariant, case-insensitive comparison; it returns true
		/// otherwise, so true means the key is free.
		/// </summary>
		bool IsCommandKeyExist(UICommand cmd, string command)
		{
			System.Globalization.CultureInfo ConvInvariant = System.Globalization.CultureInfo.InvariantCulture;

			foreach (UICommandBar bar in _Bars.CommandBars)
			{
				foreach (UICommand _command in bar.Commands)
				{
					if (_command != cmd && string.Compare(_command.Key,command,true,ConvInvariant)==0)
						return false;
					if (!IsNestedKeyFree(cmd, command, _command.Commands, ConvInvariant))
						return false;
				}
			}
			return true;
		}

		private bool IsNestedKeyFree(UICommand cmd, string command, UICommandCollection commands, System.Globalization.CultureInfo culture)
		{
			foreach (UICommand _command in commands)
			{
				if (_command != cmd && string.Compare(_command.Key,command,true,culture)==0)
					return false;
				if (!IsNestedKeyFree(cmd, command, _command.Commands, culture))
					return false;
			}
			return true;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// An empty key is rejected before the duplicate check runs.
			if (txtKey.Text.Length<=0)
			{
				MessageBox.Show(this,"Command key can not be empty","Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);		
				txtKey.Focus();
				// A result of None keeps the modal dialog open so the user can correct the key.
				DialogResult = DialogResult.None;
			} 
			else
			{
				// Passing null as cmd compares the key against every bar command, since none of
				// them is null.
				if (!IsCommandKeyExist(null,txtKey.Text))
				{
					string message = string.Format("Commands collection already contains a command named {0}.", txtKey.Text);
					MessageBox.Show(this,message, "Error",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
					txtKey.Focus();
					DialogResult = DialogResult.None;

				}
				else
				{
					DialogResult = DialogResult.OK;
					Close();
				}
			}
		}	
	}
}
