/*
 * Designer page that shows built-in texts in a grid, with read-only ID and default value columns
 * and an editable proposed value, and writes proposed values back to a command-bar or panel text
 * list when applied. The grid's table style is mapped to a table named BuiltInTexts. On each
 * resize the column widths keep their share of the grid width. Apply walks every row of dt and
 * updates the command-bar list if one is set, otherwise the panel list.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.UI.Design
{
    internal class BuiltInTextsPage : System.Windows.Forms.UserControl, IDesignerPage
    {
        private System.Windows.Forms.DataGridTableStyle dataGridTableStyle1;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnID;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnDefaultValue;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumnIDValue;
        private Janus.Windows.UI.Dock.BuiltInTextList _ConfigBtPanels;
        private System.Windows.Forms.DataGrid dataGrid1;
        private object _Data;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components = null;
        private Janus.Windows.UI.CommandBars.BuiltInTextList _ConfigBt;
        private DataTable dt;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            this.dataGridTableStyle1 = new System.Windows.Forms.DataGridTableStyle();
            this.dataGridTextBoxColumnID = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnDefaultValue = new System.Windows.Forms.DataGridTextBoxColumn();
            this.dataGridTextBoxColumnIDValue = new System.Windows.Forms.DataGridTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGrid1.CaptionBackColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.Size = new System.Drawing.Size(432, 360);
            this.dataGrid1.TabIndex = 0;
            this.dataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
                                                                                                  this.dataGridTableStyle1});
            this.dataGrid1.Resize += new System.EventHandler(this.TextEditorPage_Resize);
            // 
            // dataGridTableStyle1
            // 
            this.dataGridTableStyle1.DataGrid = this.dataGrid1;
            this.dataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
                                                                                                                  this.dataGridTextBoxColumnID,
                                                                                                                  this.dataGridTextBoxColumnDefaultValue,
                                                                                                                  this.dataGridTextBoxColumnIDValue});
            this.dataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridTableStyle1.MappingName = "BuiltInTexts";
            this.dataGridTableStyle1.RowHeadersVisible = false;
            // 
            // dataGridTextBoxColumnID
            // 
            this.dataGridTextBoxColumnID.Format = "";
            this.dataGridTextBoxColumnID.FormatInfo = null;
            this.dataGridTextBoxColumnID.HeaderText = "ID";
            this.dataGridTextBoxColumnID.MappingName = "ID";
            this.dataGridTextBoxColumnID.ReadOnly = true;
            this.dataGridTextBoxColumnID.Width = 0;
            // 
            // dataGridTextBoxColumnDefaultValue
            // 
            this.dataGridTextBoxColumnDefaultValue.Format = "";
            this.dataGridTextBoxColumnDefaultValue.FormatInfo = null;
            this.dataGridTextBoxColumnDefaultValue.HeaderText = "Default Value";
            this.dataGridTextBoxColumnDefaultValue.MappingName = "DefaultValue";
            this.dataGridTextBoxColumnDefaultValue.ReadOnly = true;
            this.dataGridTextBoxColumnDefaultValue.Width = 0;
            // 
            // dataGridTextBoxColumnIDValue
            // 
            this.dataGridTextBoxColumnIDValue.Format = "";
            this.dataGridTextBoxColumnIDValue.FormatInfo = null;
            this.dataGridTextBoxColumnIDValue.HeaderText = "Proposed Value";
            this.dataGridTextBoxColumnIDValue.MappingName = "ProposedValue";
            this.dataGridTextBoxColumnIDValue.NullText = "";
            this.dataGridTextBoxColumnIDValue.Width = 0;
            // 
            // BuiltInTextsPage
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.dataGrid1});
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "BuiltInTextsPage";
            this.Size = new System.Drawing.Size(432, 360);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Grid width at the previous resize; 0 means none has happened yet, which selects the
        /// initial 20% and 40% split.
        /// </summary>
        private int _LastWidth;
        /// <summary>
        /// The first time, ID gets 20% and default value 40%; after that each column keeps its
        /// share of the old width, e.g. an ID width of 86 on a 432 grid becomes 107 when the grid
        /// grows to 540.
        /// </summary>
        private void TextEditorPage_Resize(object sender, System.EventArgs e)
        {
            int newWidth = 0;
            float ratio;
            if (_LastWidth == 0)
            {
                newWidth = (int)((this.dataGrid1.Width) * .20);
            }
            else
            {
                ratio = (float)this.dataGridTextBoxColumnID.Width / _LastWidth;
                newWidth = (int)(this.dataGrid1.Width * ratio);
            }
            this.dataGridTextBoxColumnID.Width = newWidth;

            int newWidthDefault = 0;
            if (_LastWidth == 0)
            {
                newWidthDefault = (int)((this.dataGrid1.Width) * .40);
            }
            else
            {
                ratio = (float)this.dataGridTextBoxColumnDefaultValue.Width / _LastWidth;
                newWidthDefault = (int)(this.dataGrid1.Width * ratio);
            }
            this.dataGridTextBoxColumnDefaultValue.Width = newWidthDefault;

            // Proposed value takes whatever is left after the other two columns, less one vertical
            // scroll bar width for the grid's own scroll bar.
            this.dataGridTextBoxColumnIDValue.Width = this.dataGrid1.Width - newWidth - newWidthDefault - SystemInformation.VerticalScrollBarWidth;
            _LastWidth = this.dataGrid1.Width;
        }

        #region IDesignerPage interface implementation
        /// <summary>
        /// Setting the data also calls BindData.
        /// </summary>
        object IDesignerPage.Data
        {
            get { return _Data; }
            set
            {
                this._Data = value;
                BindData();
            }
        }

        private void BindData()
        {
        }

        public event EventHandler DataChanged;

        protected virtual void OnDataChanged(EventArgs e)
        {
            EventHandler handler = DataChanged;

            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// The IDValue cell is cast to the command-bar or panel enum depending on which list is
        /// set; the method returns true in every case.
        /// </summary>
        bool IDesignerPage.Apply()
        {
            foreach (DataRow row in dt.Rows)
            {
                if (_ConfigBt != null)
                {
                    CommandsBuiltInText bt = (CommandsBuiltInText)row["IDValue"];
                    object value = row["ProposedValue"];
                    // A null or DBNull proposed value stores null for that entry; any other value
                    // is cast to string.
                    if (value == null || value == DBNull.Value)
                        _ConfigBt[bt] = null;
                    else
                        _ConfigBt[bt] = (string)value;
                }
                else
                {
                    Janus.Windows.UI.Dock.PanelsBuiltInText bt = (Janus.Windows.UI.Dock.PanelsBuiltInText)row["IDValue"];
                    object value = row["ProposedValue"];
                    if (value == null || value == DBNull.Value)
                        _ConfigBtPanels[bt] = null;
                    else
                        _ConfigBtPanels[bt] = (string)value;
                }
            }
            return true;
        }

        System.Drawing.Image IDesignerPage.PageIcon
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Handlers are kept in the component's Events list under static key objects, so this page
        /// needs no delegate field for them.
        /// </summary>
        event System.EventHandler IDesignerPage.CopyUnlockCode
        {
            add { base.Events.AddHandler(MsgCopyUnlockCode, value); }
            remove { base.Events.RemoveHandler(MsgCopyUnlockCode, value); }
        }

        event System.EventHandler IDesignerPage.RecreateKey
        {
            add { base.Events.AddHandler(MsgRecreateKey, value); }
            remove { base.Events.RemoveHandler(MsgRecreateKey, value); }
        }

        private void OnRecreateKey(EventArgs e)
        {
            EventHandler handler = Events[MsgRecreateKey] as EventHandler;

            if (handler != null) handler(this, e);
        }

        public event EventHandler DisableCancel;

        protected virtual void OnDisableCancel(EventArgs e)
        {
            if (DisableCancel != null)
                DisableCancel(this, e);
        }

        /// <summary>
        /// Reports no optional designer feature as supported, whatever option is asked for.
        /// </summary>
        bool IDesignerPage.SupportsOption(DesignerPageOption option)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Creates the event keys once per type, before any instance can add a handler under them.
        /// </summary>
        static BuiltInTextsPage()
        {
            MsgCopyUnlockCode = new object();
            MsgRecreateKey = new object();
        }

        private static object MsgCopyUnlockCode;
        private static object MsgRecreateKey;

    }
}
