/*
 * Runs a modal editor for a GridEXValueListItemCollection. The grid is bound directly to that
 * collection, so edits, added rows and deletions change it in place. SetValues must be called
 * first: it binds the list, orders the columns and fills the ImageIndex drop-down from the
 * caller's image list. Grid events then convert typed values, load pictures from disk and clear
 * images. The Ok button writes the checkbox back to ReplaceValues and closes the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	public class ValueListDesigner : System.Windows.Forms.Form
	{
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btHelp;
		private System.Windows.Forms.CheckBox cbReplaceValues;
		private System.Windows.Forms.Button button1;
		private Janus.Windows.GridEX.GridEX gridEX1;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// The collection being edited, set by SetValues; it is also the grid's data source, so
        /// changes land here directly.
        /// </summary>
        private GridEXValueListItemCollection _valueList;
        /// <summary>
        /// Target type for cells in the Value column; when null, entered values are stored without
        /// conversion.
        /// </summary>
        private Type _dataType;

		#region CTor

		internal ValueListDesigner()
		{
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		
		}

		#endregion 

		#region Dispose method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null) 
				components.Dispose();
			base.Dispose( disposing );
		}

		#endregion 

        #region Internal Methods

	    /// <summary>
	    /// Does nothing when given the list already shown, so repeated calls do not rebuild the
	    /// columns or add the ImageIndex drop-down entries twice. Any exception is shown in a
	    /// message box instead of reaching the caller.
	    /// </summary>
	    internal void SetValues(GridEXValueListItemCollection list, Type type, System.Windows.Forms.ImageList imageList)
        {
            if (this._valueList != list)
                try
                {
                    _valueList = list;
                    _dataType = type;
                    if (_valueList != null)
                    {
                        this.gridEX1.SetDataBinding(list, "");
                        this.gridEX1.RetrieveStructure();
                        // RetrieveStructure built the columns from the item properties; these
                        // indexers need the keys Value, Text, ImageIndex and Image, which end up
                        // in that order.
                        this.gridEX1.RootTable.Columns["Value"].Position = 0;
                        // The item's text is its Text property (this generation's item has no DisplayText).
                        this.gridEX1.RootTable.Columns["Text"].Position = 1;
                        this.gridEX1.RootTable.Columns["ImageIndex"].Position = 2;
                        this.gridEX1.RootTable.Columns["Image"].Position = 3;

                        GridEXColumn column = this.gridEX1.RootTable.Columns["ImageIndex"];
                        column.HasValueList = true;
                        // Without an image list, an empty one is used, so the drop-down offers
                        // only "None".
                        if (imageList == null)
                            imageList = new System.Windows.Forms.ImageList();
                        gridEX1.ImageSource = ImageSource.ExternalImageList;
                        gridEX1.ExternalImageList = imageList;
                        // With three images the drop-down holds -1 "None", then 0, 1 and 2,
                        // labelled ImageIndex[0] to ImageIndex[2], each showing its own image.
                        column.ValueList.Add(new GridEXValueListItem(-1, "None", -1));
                        for (int i = 0; i < imageList.Images.Count; i++)
                            column.ValueList.Add(new GridEXValueListItem(i, "ImageIndex[" + i + "]", i));
                        
                        column.ColumnType = ColumnType.ImageAndText;
                        column.EditType = EditType.DropDownList;
                        // Clicking the ellipsis raises ColumnButtonClick, which
                        // gridEX1_ButtonClick handles.
                        this.gridEX1.RootTable.Columns["Image"].ButtonStyle = ButtonStyle.Ellipsis;
                        this.gridEX1.RootTable.Columns["Image"].BoundImageSize = new System.Drawing.Size(16, 16);
                        this.gridEX1.RootTable.Columns["Value"].EditType = EditType.TextBox;
                        this.gridEX1.RootTable.Columns["Value"].FormatMode = FormatMode.UseStringFormat;
                        this.gridEX1.RootTable.Columns["Value"].FormatString = @"\""";

                        // The checkbox is only read back in button1_Click.
                        cbReplaceValues.Checked = _valueList.ReplaceValues;
                    }
                    else
                    {
                        this.gridEX1.SetDataBinding(null, "");
                        this.gridEX1.RetrieveStructure();
                    }
                }
                catch(Exception exception)
                {
                    MessageBox.Show(exception.ToString());
                }
        }

        #endregion
      
        #region Private methods

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ValueListDesigner));
            this.gridEX1 = new Janus.Windows.GridEX.GridEX();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.btHelp = new System.Windows.Forms.Button();
            this.cbReplaceValues = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridEX1
            // 
            this.gridEX1.AllowAddNew = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridEX1.AllowDelete = Janus.Windows.GridEX.InheritableBoolean.True;
            this.gridEX1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.gridEX1.ColumnAutoResize = true;
            this.gridEX1.DataMember = null;
            this.gridEX1.EmptyRows = true;
            this.gridEX1.FlatBorderColor = System.Drawing.SystemColors.ControlDark;
            this.gridEX1.GroupByBoxVisible = false;
            this.gridEX1.GroupRowVisualStyle = Janus.Windows.GridEX.GroupRowVisualStyle.Standard;
            this.gridEX1.Location = new System.Drawing.Point(8, 32);
            this.gridEX1.Name = "gridEX1";
            this.gridEX1.Size = new System.Drawing.Size(344, 184);
            this.gridEX1.TabIndex = 0;
            this.gridEX1.UpdatingCell += new Janus.Windows.GridEX.UpdatingCellEventHandler(this.gridEX1_UpdatingCell);
            this.gridEX1.ColumnButtonClick += new Janus.Windows.GridEX.ColumnActionEventHandler(this.gridEX1_ButtonClick);
            this.gridEX1.GetNewRow += new Janus.Windows.GridEX.GetNewRowEventHandler(this.gridEX1_GetNewRow);
            this.gridEX1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridEX1_KeyDown);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.AddExtension = false;
            this.openFileDialog1.Filter = "Images (*.bmp, *.jpg, *.gif, *.ico, *.png)|*.bmp;*.jpg;*.gif;*.ico;*.png|All f" +
                "iles (*.*)|*.*";
            this.openFileDialog1.Title = "Select picture";
            // 
            // btHelp
            // 
            this.btHelp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btHelp.Location = new System.Drawing.Point(232, 4);
            this.btHelp.Name = "btHelp";
            this.btHelp.Size = new System.Drawing.Size(120, 24);
            this.btHelp.TabIndex = 1;
            this.btHelp.Text = "Clear All items";
            this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
            // 
            // cbReplaceValues
            // 
            this.cbReplaceValues.Location = new System.Drawing.Point(12, 8);
            this.cbReplaceValues.Name = "cbReplaceValues";
            this.cbReplaceValues.Size = new System.Drawing.Size(148, 20);
            this.cbReplaceValues.TabIndex = 2;
            this.cbReplaceValues.Text = "Replace Display Values";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(260, 224);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(92, 24);
            this.button1.TabIndex = 3;
            this.button1.Text = "Ok";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ValueListDesigner
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(360, 254);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.button1,
                                                                          this.cbReplaceValues,
                                                                          this.btHelp,
                                                                          this.gridEX1});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ValueListDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Value List Designer";
            this.Load += new System.EventHandler(this.ValueListDesigner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridEX1)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

        /// <summary>
        /// Converts an edited Value before it is stored: with an Int32 data type, "42" becomes 42.
        /// If the conversion throws, the value entered is kept as typed.
        /// </summary>
        private void gridEX1_UpdatingCell(object sender, UpdatingCellEventArgs e)
        {
            if (e.Column.Key == "Value" && _dataType != null)
            {
                try
                {
                    e.Value = Convert.ChangeType(e.Value, _dataType);
                }
                catch { }
            }
        }

		/// <summary>
		/// For the Image column, loads the chosen file into the current cell. If the file cannot be
		/// opened, a warning is shown and the cell stays unchanged.
		/// </summary>
		private void gridEX1_ButtonClick(object sender, ColumnActionEventArgs e)
		{
			if (e.Column.Key == "Image" && openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				System.Drawing.Image image = null;
				try
				{
					image = Image.FromFile(openFileDialog1.FileName);
				}
				catch
				{
					MessageBox.Show("Cannot open file", "File load", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				if (image != null)
					gridEX1.SetValue(e.Column, image);
			}
		}

		/// <summary>
		/// New rows must be of the bound collection's item type.
		/// </summary>
		private void gridEX1_GetNewRow(object sender, GetNewRowEventArgs e)
		{
			e.NewRow = new GridEXValueListItem();
		}

		/// <summary>
		/// Empties the bound collection, then Refetch makes the grid re-read it.
		/// </summary>
		private void btHelp_Click(object sender, System.EventArgs e)
		{
            this._valueList.Clear();
            this.gridEX1.Refetch();
		}

		/// <summary>
		/// Also runs on Enter, as the AcceptButton.
		/// </summary>
		private void button1_Click(object sender, System.EventArgs e)
		{
			if (_valueList != null)
				_valueList.ReplaceValues = cbReplaceValues.Checked;
			Close();
		}

        private void ValueListDesigner_Load(object sender, System.EventArgs e)
        {
        }

		/// <summary>
		/// In the Image column, Delete clears the image, matching the key name case-insensitively.
		/// Handled stops the key from being processed further.
		/// </summary>
		private void gridEX1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && gridEX1.CurrentColumn != null && string.Compare(gridEX1.CurrentColumn.Key, "Image", true) == 0)
			{
				gridEX1.SetValue(gridEX1.CurrentColumn, null);
				e.Handled = true;
			}
		}

        #endregion
	}
}
