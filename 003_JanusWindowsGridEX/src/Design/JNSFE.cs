/*
 * Modal dialog that hosts a FilterEditorPanel above OK and Cancel buttons. FilterCondition reads
 * and writes the condition directly through the panel. Table stores the table and passes it on to
 * the panel. IDesignDialog.Value hands back whatever condition the panel builds at the moment it
 * is read. Both buttons carry a DialogResult, so closing through either one reports OK or Cancel
 * to the code that showed the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.GridEX.EditControls;

namespace Janus.Windows.GridEX.Design
{
    /// <exclude />
    internal class JNSFE : Form, IDesignDialog
	{
		private FilterEditorPanel jsonCtlFilterEditor;
		private Button _btnOK;
		private Button _btnCancel;
		private Container _components = null;
		private GridEXTable _table;

		/// <summary>
		/// Initializes a new instance of the <see cref="JNSFE"/> class.
		/// </summary>
		internal JNSFE()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            // InitializeComponent does not set a start position, so this line alone makes the
            // dialog open centred on the screen.
            StartPosition = FormStartPosition.CenterScreen;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_components != null)
				{
					_components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Gets or sets the filter condition.
		/// </summary>
		/// <value>The filter condition.</value>
		public GridEXFilterCondition FilterCondition
		{
			get
			{
				// Nothing is cached here: each read asks the panel to build the condition from its
				// current contents.
				return this.jsonCtlFilterEditor.GetCondition();
			}
			set
			{
				this.jsonCtlFilterEditor.SetCondition(value);
			}
		}

		internal GridEXTable Table
		{
			get
			{
				return _table;
			}
			set
			{
				this._table = value;
				// The field and the panel are updated together, so the getter returns the table
				// the panel is working with.
				this.jsonCtlFilterEditor.SetTable(this._table);
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(JNSFE));
			this.jsonCtlFilterEditor = new FilterEditorPanel();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// jsonCtlFilterEditor
			this.jsonCtlFilterEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.jsonCtlFilterEditor.DockPadding.All = 1;
			this.jsonCtlFilterEditor.SetCondition((GridEXFilterCondition)null);
			this.jsonCtlFilterEditor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.jsonCtlFilterEditor.Location = new System.Drawing.Point(0, 2);
			this.jsonCtlFilterEditor.Name = "jnsctlFilterEditor";
			this.jsonCtlFilterEditor.Size = new System.Drawing.Size(559, 293);
			this.jsonCtlFilterEditor.TabIndex = 0;
			this.jsonCtlFilterEditor.SetTable((GridEXTable)null);
			// _btnOK
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(388, 297);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(80, 24);
			this._btnOK.TabIndex = 1;
			this._btnOK.Text = "OK";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// _btnCancel
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(473, 297);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(80, 24);
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// JNSFE
			this.AcceptButton = this._btnOK;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(560, 326);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this._btnCancel,
																		  this._btnOK,
																		  this.jsonCtlFilterEditor});
			this.DockPadding.Top = 4;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FilterEditorDialog";
			this.Text = "FilterEditorDialog";
			this.ResumeLayout(false);
        }
		
		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult is already Cancel, so closing here makes a modal caller
			// receive Cancel.
			Close();
		}

		private void _btnOK_Click(object sender, System.EventArgs e)
		{
			// (the editor panel has written its edits into the condition already)
			Close();
		}

		#region IDesignDialog Members

		object IDesignDialog.Value
		{
			get
			{
				// Reading Value builds the condition from the panel's current state, the same as
				// the FilterCondition getter.
				return this.FilterCondition;
			}
		}

		#endregion
	}
}
