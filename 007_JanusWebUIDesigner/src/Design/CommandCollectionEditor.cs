/*
 * JNSB edits a UICommandCollection for an IItemEditorPage host. The host assigns SelectedObject,
 * and InitGUI stores it as Commands and fills lbCommand with NamedItem wrappers whose names stand in for
 * empty command text. Every button handler changes Commands directly, then calls RefreshMenuList
 * to rebuild the list, which ends in RefreshOptions to enable or disable buttons. Each handler
 * also raises RefreshTree. The UICommandManager given to the constructor is passed to JNSH
 * when a new command is created.
 */
namespace Janus.Web.UI.Designer.Design 
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Collections;
	using System.Web.UI; 
	using System.ComponentModel.Design; 
	using System.Resources; 
	using System.Web.UI.WebControls;
    using Janus.Web.UI.CommandBars;
	using System.Drawing.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Web.UI.Design.WebControls;

	/// <summary>
	/// Pairs any object with a display name. ToString returns the name, so a ListBox holding NamedItem
	/// items shows the name.
	/// </summary>
	public class NamedItem
	{
		private object _Object;
		private string _Name;
		internal NamedItem(object obj, string name)
		{
			this._Object = obj;
			this._Name = name;
		}

		public object Object
		{
			get
			{
				return this._Object;
			}
			set
			{
				if (_Object != value)
				{
					this._Object = value;
				}
			}
		}

		public string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				this._Name = value;
			}
		}

		public override string ToString()
		{
			return this.Name;
		}
	}

	#region JNSB
	internal class JNSB : System.Windows.Forms.UserControl, IItemEditorPage
	{        
		#region JNSC
		#region Constructors
        /// <summary>
        /// The manager may be null; OnLoad checks for it before filling cmbType.
        /// </summary>
        public JNSB(UICommandManager manager)
		{
			InitializeComponent();
            this._Manager = manager;
		}

		#endregion

		#region Events
		/// <summary>
		/// Keys into the control's Events list. Each key is a distinct static instance, so handlers
		/// for the two shell events never mix.
		/// </summary>
		private static readonly object EventSelectedObject = new object();
		private static readonly object EventRefreshTree = new object();

		#endregion

		#region Methods
		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region InitializeComponents
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSB));
			this.ok = new System.Windows.Forms.Button();
			this.lbSplits = new System.Windows.Forms.ListBox();
			this.cancel = new System.Windows.Forms.Button();
			this.memberslabel = new System.Windows.Forms.Label();
			this.addButton = new System.Windows.Forms.Button();
			this.removeButton = new System.Windows.Forms.Button();
			this.clearButton = new System.Windows.Forms.Button();
			this.lbCommand = new System.Windows.Forms.ListBox();
			this.downButton = new System.Windows.Forms.Button();
			this.upButton = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.btAddSeparator = new System.Windows.Forms.Button();
			this.cmbType = new System.Windows.Forms.ComboBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ok
			// 
			this.ok.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ok.Location = new System.Drawing.Point(232, 340);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(80, 24);
			this.ok.TabIndex = 10;
			this.ok.Text = "OK";
			this.ok.Visible = false;
			// 
			// lbSplits
			// 
			this.lbSplits.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lbSplits.Location = new System.Drawing.Point(8, 352);
			this.lbSplits.Name = "lbSplits";
			this.lbSplits.Size = new System.Drawing.Size(56, 17);
			this.lbSplits.TabIndex = 0;
			this.lbSplits.Visible = false;
			this.lbSplits.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.Combo_MeasureItem);
			this.lbSplits.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.Combo_DrawItem);
			this.lbSplits.SelectedIndexChanged += new System.EventHandler(this.lbSplits_SelectedIndexChanged);
			// 
			// cancel
			// 
			this.cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancel.Location = new System.Drawing.Point(320, 340);
			this.cancel.Name = "cancel";
			this.cancel.Size = new System.Drawing.Size(80, 24);
			this.cancel.TabIndex = 11;
			this.cancel.Text = "Cancel";
			this.cancel.Visible = false;
			// 
			// memberslabel
			// 
			this.memberslabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.memberslabel.Location = new System.Drawing.Point(11, 280);
			this.memberslabel.Name = "memberslabel";
			this.memberslabel.Size = new System.Drawing.Size(24, 14);
			this.memberslabel.TabIndex = 7;
			this.memberslabel.Text = "&Command";
			this.memberslabel.Visible = false;
			// 
			// addButton
			// 
			this.addButton.Image = ((System.Drawing.Image)(resources.GetObject("addButton.Image")));
			this.addButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addButton.Location = new System.Drawing.Point(8, 304);
			this.addButton.Name = "addButton";
			this.addButton.Size = new System.Drawing.Size(32, 22);
			this.addButton.TabIndex = 1;
			this.addButton.Text = "    Lớp Con";
			this.addButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.addButton.Click += new System.EventHandler(this.EditButton_Click);
			// 
			// removeButton
			// 
			this.removeButton.Image = ((System.Drawing.Image)(resources.GetObject("removeButton.Image")));
			this.removeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.removeButton.Location = new System.Drawing.Point(8, 86);
			this.removeButton.Name = "removeButton";
			this.removeButton.Size = new System.Drawing.Size(112, 22);
			this.removeButton.TabIndex = 3;
			this.removeButton.Text = "    Lớp Xóa";
			this.removeButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
			// 
			// clearButton
			// 
			this.clearButton.Image = ((System.Drawing.Image)(resources.GetObject("clearButton.Image")));
			this.clearButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.clearButton.Location = new System.Drawing.Point(8, 116);
			this.clearButton.Name = "clearButton";
			this.clearButton.Size = new System.Drawing.Size(112, 22);
			this.clearButton.TabIndex = 4;
			this.clearButton.Text = "     Kéo Lên";
			this.clearButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.clearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// lbCommand
			// 
			this.lbCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lbCommand.Location = new System.Drawing.Point(128, 26);
			this.lbCommand.Name = "lbCommand";
			this.lbCommand.Size = new System.Drawing.Size(272, 303);
			this.lbCommand.TabIndex = 7;
			this.lbCommand.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.Panel_MeasureItem);
			this.lbCommand.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.Panel_DrawItem);
			this.lbCommand.SelectedIndexChanged += new System.EventHandler(this.lbCommand_SelectedIndexChanged);
			// 
			// downButton
			// 
			this.downButton.Image = ((System.Drawing.Image)(resources.GetObject("downButton.Image")));
			this.downButton.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.downButton.Location = new System.Drawing.Point(8, 176);
			this.downButton.Name = "downButton";
			this.downButton.Size = new System.Drawing.Size(112, 22);
			this.downButton.TabIndex = 6;
			this.downButton.Text = "     Kéo Xuống";
			this.downButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.downButton.Click += new System.EventHandler(this.DownButton_Click);
			// 
			// upButton
			// 
			this.upButton.Image = ((System.Drawing.Image)(resources.GetObject("upButton.Image")));
			this.upButton.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.upButton.Location = new System.Drawing.Point(8, 146);
			this.upButton.Name = "upButton";
			this.upButton.Size = new System.Drawing.Size(112, 22);
			this.upButton.TabIndex = 5;
			this.upButton.Text = "     Kéo Lên";
			this.upButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.upButton.Click += new System.EventHandler(this.UpButton_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(128, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(71, 14);
			this.label1.TabIndex = 7;
			this.label1.Text = "Lựa Chọn:";
			// 
			// btAddSeparator
			// 
			this.btAddSeparator.Image = ((System.Drawing.Image)(resources.GetObject("btAddSeparator.Image")));
			this.btAddSeparator.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btAddSeparator.Location = new System.Drawing.Point(8, 56);
			this.btAddSeparator.Name = "btAddSeparator";
			this.btAddSeparator.Size = new System.Drawing.Size(112, 22);
			this.btAddSeparator.TabIndex = 2;
			this.btAddSeparator.Text = "    Đường Thẳng";
			this.btAddSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btAddSeparator.Click += new System.EventHandler(this.AddSeparator_Click);
			// 
			// cmbType
			// 
			this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbType.Location = new System.Drawing.Point(8, 328);
			this.cmbType.Name = "cmbType";
			this.cmbType.Size = new System.Drawing.Size(32, 21);
			this.cmbType.TabIndex = 8;
			this.cmbType.Visible = false;
			this.cmbType.SelectedIndexChanged += new System.EventHandler(this.ComboType_SelectedIndexChanged);
			// 
			// btAdd
			// 
			this.btAdd.Image = ((System.Drawing.Image)(resources.GetObject("btAdd.Image")));
			this.btAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btAdd.Location = new System.Drawing.Point(8, 26);
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size(112, 22);
			this.btAdd.TabIndex = 9;
			this.btAdd.Text = "    Thêm Mới";
			this.btAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// JNSB
			// 
			this.Controls.Add(this.cmbType);
			this.Controls.Add(this.clearButton);
			this.Controls.Add(this.lbCommand);
			this.Controls.Add(this.btAdd);
			this.Controls.Add(this.addButton);
			this.Controls.Add(this.memberslabel);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.lbSplits);
			this.Controls.Add(this.cancel);
			this.Controls.Add(this.removeButton);
			this.Controls.Add(this.upButton);
			this.Controls.Add(this.downButton);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btAddSeparator);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "JNSB";
			this.Size = new System.Drawing.Size(456, 372);
			this.Load += new System.EventHandler(this.JNSB_Load);
			this.ResumeLayout(false);

		}

		#endregion
        #region Drawing Functions
        private void Panel_MeasureItem(object sender, MeasureItemEventArgs e)
        {
        }

        private void Combo_MeasureItem(object sender, MeasureItemEventArgs e)
        {
        }
		
		private void Panel_DrawItem(object sender, DrawItemEventArgs e)
		{
		}

		private void Combo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
		}

		#endregion

		#region OnLoad
		/// <summary>
		/// Runs after the control is created. When a manager exists, cmbType gets a single entry
		/// with a null Object. addButton is enabled only when lbSplits has items, and its first
		/// item is then selected.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			lbSplits.BackColor = System.Drawing.SystemColors.Control;
            if (this.Manager != null)
			{
				NamedItem All = new NamedItem(null,"Tất Cả");
				cmbType.Items.Add(All);
				cmbType.SelectedIndex = 0;
				cmbType.DisplayMember = "Name";
				cmbType.ValueMember = "Object";
			}

			if (lbSplits.Items.Count == 0)
			{
				addButton.Enabled = false;
			}
			else
			{
				lbSplits.SelectedIndex = 0;
				addButton.Enabled = true;
			}

			lbSplits.DrawMode = DrawMode.OwnerDrawVariable;
		    RefreshOptions();
		}
		#endregion

		#region RefreshMenuList
		/// <summary>
		/// Rebuilds lbCommand from Commands in collection order, wrapping each command in a NamedItem.
		/// Clearing the items drops the selection, so callers that move an item select it again
		/// afterwards. A separator or command with empty text gets a fixed label. Any other command
		/// type with empty text shows as blank.
		/// </summary>
		private void RefreshMenuList()
		{
			this.lbCommand.Items.Clear();
            for (int i = 0; i < Commands.Count; ++i)
			{
				UICommand menu = this.Commands[i];
				string text = menu.Text;
				if (text.Length == 0 && menu.CommandType == CommandType.Separator)
				{
					text = "Đường Thẳng";
				}
				if (text.Length == 0 && menu.CommandType == CommandType.Command)
				{
					text = "Đối Tượng Mới"; 
				}
				this.lbCommand.Items.Add(new NamedItem(menu,text));
			}
			lbCommand.Refresh();
            RefreshOptions();
		}
	
		private void RefreshMenus()
		{

		}
		#endregion
        public UICommandManager Manager
        {
            get {
                    return _Manager;
                }
        }
		#region RefreshOptions
        /// <summary>
        /// For example, with 3 items and index 2 selected, Down is disabled, Up is enabled and
        /// Remove is enabled. With no selection all three are disabled. Clear also needs
        /// _IsEditable and at least one command.
        /// </summary>
        private void RefreshOptions()
		{
            clearButton.Enabled = this._IsEditable && Commands.Count > 0;
            if (lbCommand.SelectedIndex < 0)
			{
				this.downButton.Enabled = this.upButton.Enabled = this.removeButton.Enabled = false;
				return;
			}
			this.downButton.Enabled = (lbCommand.SelectedIndex < lbCommand.Items.Count - 1);
            this.upButton.Enabled = lbCommand.SelectedIndex > 0;
            this.removeButton.Enabled = (lbCommand.SelectedIndex  != - 1);
        }
		#endregion

        #region IItemEditorPage Members

        /// <summary>
        /// A value that is not an ICollection throws ArgumentException. Assigning the same
        /// reference again skips the rebuild.
        /// </summary>
        object IItemEditorPage.SelectedObject
        {	
            get
            {
                return _object;
            }
            set
            {
				if (!(value is ICollection))
					throw new ArgumentException();
                if (this._object != value)
                {
                    this._object = (ICollection)value;
                    InitGUI();
                }

            }
        }
        /// <summary>
        /// The cast to UICommandCollection throws InvalidCastException for any other ICollection.
        /// </summary>
        private void InitGUI()
        {
            this.Commands = (UICommandCollection)_object;
            RefreshMenus();
            RefreshMenuList(); 
        }

        event EventHandler IItemEditorPage.SelectedObjectChanged
        {
			add
			{
				this.Events.AddHandler(EventSelectedObject, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventSelectedObject, value);
			}
        }

        event EventHandler IItemEditorPage.RefreshTree
        {
			add
			{
				this.Events.AddHandler(EventRefreshTree, value);
			}
			remove
			{
				this.Events.RemoveHandler(EventRefreshTree, value);
			}
        }
		#endregion

		#region OnRefreshTree
		private void OnRefreshTree(EventArgs e)
		{
			// The Events list returns null when no handler is attached, so raising the event is
			// then a no-op.
			EventHandler h = (EventHandler) this.Events[EventRefreshTree];
			if (h != null)
				h(this, e);
		}
		#endregion
		#region OnSelectedObjectChanged
		private void OnSelectedObjectChanged(EventArgs e)
		{
			EventHandler h = (EventHandler) this.Events[EventSelectedObject];
			if (h != null)
				h(this, e);
        }
		#endregion

		public event EventHandler DisableCancel;

		protected virtual void OnDisableCancel(EventArgs e)
		{
			if(DisableCancel != null)
				DisableCancel(this, e);
		}

        /// <summary>
        /// Every edit is applied to Commands the moment its button is clicked, so nothing is
        /// pending to commit.
        /// </summary>
        bool IItemEditorPage.CommitChanges()
        {
            return true;
        }

		System.Drawing.Image IItemEditorPage.ItemImage
		{
			get
			{
				return image;
			}
			set
			{
				image = value;
				// The row height is the font height plus 2, or the image height plus 2 if that is
				// larger. For example, a 13 px font with a 16 px image gives 18.
				int size = (int)lbCommand.Font.GetHeight() + 2;
				if (image != null && image.Height + 2 > size)
				{
					size = image.Height + 2;
				}
				lbCommand.ItemHeight = size;
				lbCommand.Refresh();
			}
		}

        /// <summary>
        /// An option must first be in the _Options mask and is then refused by the current state.
        /// For example, MoveDown on an empty list with no selection compares -1 with -1 and is
        /// refused.
        /// </summary>
        bool IItemEditorPage.Support(ToolbarOptions option)
        {
            bool bMustSupport =  ((option & _Options) != 0);
            if( bMustSupport)
                switch(option)
                {
                    case ToolbarOptions.Remove:
                        if (this.lbCommand.SelectedIndex == -1)
                            bMustSupport = false;
                        break;
                    case ToolbarOptions.Clear:
                        if (this.Commands.Count == 0)
                            bMustSupport = false;
                        break;
                    case ToolbarOptions.MoveDown:
                        if (lbCommand.SelectedIndex < 0 || lbCommand.SelectedIndex == lbCommand.Items.Count - 1)
                            bMustSupport = false;
                        break;
                    case ToolbarOptions.MoveUp:
                        if (this.lbCommand.SelectedIndex < 1)
                            bMustSupport = false;
                        break;
                }

			return bMustSupport;
        }

		public event EventHandler DataChanged;
		
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, e);
		}
		#endregion

		#region Events
		private void lbSplits_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (lbSplits.SelectedIndex < 0)
			{
				addButton.Enabled = false;
				return;
			}
			addButton.Enabled = true;
		}
		
		private void EditButton_Click(object sender, System.EventArgs e)
		{
			if (lbSplits.SelectedItem != null)
			{
				UICommand item = (UICommand) lbSplits.SelectedItem;

				// reinit the list of commands to refresh
				RefreshMenuList();
				// select the correct command again
				lbCommand.SelectedItem = item;

				OnRefreshTree(EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// The new separator gets the fixed key "separator" before the list is rebuilt.
		/// </summary>
		private void AddSeparator_Click(object sender, System.EventArgs e)
		{
			UICommand sep = Commands.AddSeparator();
			sep.Key = "separator";

			// refresh the list of commands
			RefreshMenuList();
			// select the new command
            for (int i = 0; i < lbCommand.Items.Count; ++i)
                if (((NamedItem)lbCommand.Items[i]).Object == sep)
                    lbCommand.SelectedIndex = i;

			OnRefreshTree(EventArgs.Empty);
		}
		
		/// <summary>
		/// List items are NamedItem wrappers, so the command is unwrapped before removal. The rebuild
		/// drops the selection, which disables Remove, Up and Down.
		/// </summary>
		private void RemoveButton_Click(object sender, System.EventArgs e)
		{
			if (lbCommand.SelectedItem != null)
			{
				NamedItem otem = (NamedItem)lbCommand.SelectedItem;
				UICommand sp = (UICommand)otem.Object;
				Commands.Remove(sp);

				RefreshMenuList();
				this.OnRefreshTree(EventArgs.Empty);
			}
		}
		
	
		private void ClearButton_Click(object sender, System.EventArgs e)
		{
            Commands.Clear();
			RefreshMenuList();
            OnRefreshTree(EventArgs.Empty);
		}

		/// <summary>
		/// A null result adds nothing and leaves the list untouched.
		/// </summary>
		private void btAdd_Click(object sender, System.EventArgs e)
		{
			JNSH fm = new JNSH();
            UICommand com = fm.Run(Manager);
            // The form is disposed here, not by the finalizer (under Mono its Dispose there throws and ends the process).
            fm.Dispose();
			if (com != null)
			{
                Commands.Add(com);
				RefreshMenuList();
				OnRefreshTree(EventArgs.Empty);
			}
		}

		private void lbCommand_SelectedIndexChanged(object sender, EventArgs e)
		{
            RefreshOptions();
		}

		private void UpButton_Click(object sender, EventArgs e)
		{
            if (lbCommand.SelectedIndex > 0)
			{
				// The index is saved before RefreshMenuList clears the selection. Selecting index
				// - 1 afterwards follows the moved item, e.g. index 2 becomes 1. Setting
				// SelectedIndex also fires lbCommand_SelectedIndexChanged, which refreshes the
				// buttons.
				int index = lbCommand.SelectedIndex;
				((ICommandCollectionDesign)Commands).MoveUp(index);
				this.RefreshMenuList();
				lbCommand.SelectedIndex = index - 1;

				OnRefreshTree(EventArgs.Empty);
			}
		}

		private void DownButton_Click(object sender, EventArgs e)
		{
			int index = this.lbCommand.SelectedIndex;
			// The bound uses Commands.Count. For example, with 3 commands index 1 moves to 2,
			// while index 2 is rejected.
			if (index >= 0 && index < (this.Commands.Count - 1))
			{
				((ICommandCollectionDesign)Commands).MoveDown(index);
                RefreshMenuList();
                lbCommand.SelectedIndex = index + 1;

				OnRefreshTree(EventArgs.Empty);
			}
		}

		private void ComboType_SelectedIndexChanged(object sender, EventArgs e)
		{

		}
		
		private void JNSB_Load(object sender, System.EventArgs e)
		{

		}
		#endregion

		#region Fields

		#region Variables
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.ListBox lbSplits;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Label memberslabel;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button clearButton;
		private System.Windows.Forms.ListBox lbCommand;
		private System.Windows.Forms.Button downButton;
		private System.Windows.Forms.Button upButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btAddSeparator;
		private System.Windows.Forms.ComboBox cmbType;
		private System.Windows.Forms.Button btAdd;
		/// <summary>
		/// The collection under edit, set by InitGUI. OnLoad and the button handlers read
		/// Commands.Count, so SelectedObject must be assigned before the control loads.
		/// </summary>
		private UICommandCollection Commands;
        internal UICommandManager _Manager;
		private System.ComponentModel.IContainer components;
		private ICollection _object;
		/// <summary>
		/// Together with a non-empty collection, this enables the Clear button.
		/// </summary>
		private bool _IsEditable = true;
		#endregion

		#region Properties
		/// <summary>
		/// The mask of toolbar options Support may report. By default it allows every option.
		/// </summary>
		private ToolbarOptions _Options = ToolbarOptions.All;
		private System.Drawing.Image image;
		#endregion

		#endregion
	}
	#endregion
}
