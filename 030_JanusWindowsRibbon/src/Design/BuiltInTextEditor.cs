/*
 * Shows each RibbonBuiltInText name in a grid beside its default text and its current text from a
 * BuiltInTextList, and writes edited texts back to that list when changes are committed. The
 * constructor creates the designer controls, stores the list, then Init builds a DataTable from
 * the list and binds it to the grid. CommitChanges walks the same table and copies each row's
 * Value back by its ID. The grid's Resize handler keeps the three visible columns filling the grid
 * width.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Ribbon.Design
{
    internal class BuiltInTextEditor : UserControl, ICommandEditorPage
    {
        #region Events

        public event EventHandler DataChanged;

        protected virtual void OnDataChanged(EventArgs e)
        {
            if (DataChanged != null)
            {
                DataChanged(this, e);
            }
        }

        #endregion

        #region Constructors

        public BuiltInTextEditor(BuiltInTextList textList)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            this.textList = textList;

            // Init must run after InitializeComponent, because it binds dataGridView, and after
            // textList is set, because it reads from the list.
            Init();
        }

        private void Init()
        {
            dataTable = new DataTable("Items");
            // The ID column holds the integer enum value; it is hidden in the grid, but
            // CommitChanges uses it to map each row back to its RibbonBuiltInText.
            DataColumn parameterIdColumn = new DataColumn("ID", typeof(int));
            dataTable.Columns.Add(parameterIdColumn);
            DataColumn nameColumn = new DataColumn("Name", typeof(string));
            // Name and Description are read-only, so Value is the only column the user can edit.
            nameColumn.ReadOnly = true;
            dataTable.Columns.Add(nameColumn);
            DataColumn descriptionColumn = new DataColumn("Description", typeof(string));
            descriptionColumn.ReadOnly = true;
            dataTable.Columns.Add(descriptionColumn);
            DataColumn valueColumn = new DataColumn("Value", typeof(string));
            dataTable.Columns.Add(valueColumn);
            // Each index from 0 to the name count minus one is cast to the enum; with three names,
            // the rows get IDs 0, 1 and 2.
            int itemCount = Enum.GetNames(typeof(RibbonBuiltInText)).Length;
            for (int i = 0; i < itemCount; i++)
            {
                RibbonBuiltInText builtInText = (RibbonBuiltInText)i;
                DataRow row = dataTable.NewRow();
                row[parameterIdColumn] = i;
                row[nameColumn] = builtInText.ToString();
                row[descriptionColumn] = textList.GetDefaultText(builtInText);
                row[valueColumn] = textList.GetRibbonText(builtInText);
                dataTable.Rows.Add(row);
            }
            // AllowNew false stops the grid from offering a blank new row. Sorting by Name only
            // orders the view; dataTable.Rows keeps its insertion order.
            dataTable.DefaultView.AllowNew = false;
            dataTable.DefaultView.Sort = "Name";
            dataGridView.DataSource = dataTable;
            // The ID grid column only exists once DataSource has generated the columns, so it is
            // hidden after binding.
            dataGridView.Columns["ID"].Visible = false;
        }

        #endregion

        #region Overrides

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Implementation of ICommandEditorPage

        object ICommandEditorPage.SelectedObject
        {
            get { return this.selectedObject; }
            set
            {
                this.selectedObject = value;
                UpdateData();
            }
        }
        private object selectedObject;

        private void UpdateData()
        {
        }

        #endregion

        #region Private members

        private System.ComponentModel.IContainer components;
        private BuiltInTextList textList;
        private ImageList imageList;
        private DataTable dataTable;
        private DataGridView dataGridView;

        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.Size = new System.Drawing.Size(432, 360);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.Resize += new System.EventHandler(this.dataGridView_Resize);
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BuiltInTextEditor
            // 
            this.Controls.Add(this.dataGridView);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "BuiltInTextEditor";
            this.Size = new System.Drawing.Size(432, 360);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Event handlers

        private int lastWidth;

        /// <summary>
        /// On the first resize, Name gets 20% of the grid width. Later resizes keep Name's share of
        /// the previous width, so a width the user dragged is scaled rather than reset. Description
        /// always gets 40%, and Value gets the rest minus the vertical scroll bar width. With a
        /// 500-pixel grid and a 17-pixel scroll bar, the widths are 100, 200 and 183. A later
        /// resize to 600 keeps the ratio 100/500, giving 120, 240 and 223.
        /// </summary>
        private void dataGridView_Resize(object sender, EventArgs e)
        {
            DataGridViewColumn nameColumn = dataGridView.Columns["Name"];
            DataGridViewColumn defaultValueColumn = dataGridView.Columns["Description"];
            DataGridViewColumn dataTypeColumn = dataGridView.Columns["Value"];
            int nameWidth = 0;
            if (lastWidth == 0)
            {
                nameWidth = (int)(dataGridView.Width * 0.2);
            }
            else
            {
                float percentage = (float)nameColumn.Width / (float)lastWidth;
                nameWidth = (int)(dataGridView.Width * percentage);
            }
            nameColumn.Width = nameWidth;
            int defaultValueWidth = 0;
            if (lastWidth == 0)
            {
                defaultValueWidth = (int)(dataGridView.Width * 0.4);
            }
            else
            {
                defaultValueWidth = (int)(dataGridView.Width * 0.4);
            }
            defaultValueColumn.Width = defaultValueWidth;
            dataTypeColumn.Width =
                dataGridView.Width -
                nameWidth -
                defaultValueWidth -
                SystemInformation.VerticalScrollBarWidth;
            // The width is stored so the next resize can derive Name's proportion from it.
            lastWidth = dataGridView.Width;
        }

        #endregion

        #region ICommandEditorPage Members

        /// <summary>
        /// This page supplies no image and ignores any image assigned to it.
        /// </summary>
        Image ICommandEditorPage.ItemImage
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Handlers are stored in the control's Events list under a static key object, so no
        /// delegate field is needed.
        /// </summary>
        event EventHandler ICommandEditorPage.SelectedObjectChanged
        {
            add { this.Events.AddHandler(SelectedObjectChangedEvent, value); }
            remove { this.Events.RemoveHandler(SelectedObjectChangedEvent, value); }
        }
        private static readonly object SelectedObjectChangedEvent = new object();

        event EventHandler ICommandEditorPage.RefreshTree
        {
            add { this.Events.AddHandler(RefreshTreeEvent, value); }
            remove { this.Events.RemoveHandler(RefreshTreeEvent, value); }
        }
        private static readonly object RefreshTreeEvent = new object();

        private void OnRefreshTree(EventArgs e)
        {
            // Looks up the handlers stored under RefreshTreeEvent and invokes them if any are
            // registered.
            EventHandler handler = (this.Events[RefreshTreeEvent] as EventHandler);
            if (handler != null) { handler(this, e); }
        }

        bool ICommandEditorPage.CommitChanges()
        {
            // Rows are matched by ID rather than by position, so the sorted view order does not
            // matter here.
            foreach (DataRow row in dataTable.Rows)
            {
                RibbonBuiltInText builtInText = (RibbonBuiltInText)row["ID"];
                object value = row["Value"];
                // An emptied cell comes back as DBNull, which is stored in the list as a null text
                // for that item.
                if (value == null || value == System.DBNull.Value)
                {
                    textList[builtInText] = null;
                }
                else
                {
                    textList[builtInText] = (string)value;
                }
            }
            return true;
        }

        #endregion

        #region ICommandEditorPage Members

        void ICommandEditorPage.SetSite(ISite site)
        {
        }
        #endregion

        #region DisableCancel event
        public event System.EventHandler DisableCancel;
        protected virtual void OnDisableCancel(System.EventArgs e)
        {
            if (DisableCancel != null)
            {
                DisableCancel(this, e);
            }
        }
        #endregion

        #region ICommandEditorPage Members


        /// <summary>
        /// Reports that this page supports none of the toolbar options.
        /// </summary>
        bool ICommandEditorPage.Support(ToolbarOptions option)
        {
            return false;
        }

        #endregion
    }
}
