/*
 * Edits one designer-selected object at a time: a grid, a table, a drop-down or self-referencing
 * settings. Assigning the selected object fills the property grid and rebuilds the toolbar with
 * buttons suited to that object's type. Each button carries a string tag, and the click handler
 * dispatches on that tag to create, reset or remove tables, retrieve structure from bound data,
 * pick a data source or open the relation dialog. Every edit raises DataChanged, and changes to
 * the table layout also raise RefreshTree through the control's shared Events list so the host can
 * redraw its tree.
 */
namespace Janus.Web.GridEX.Designer.Design.Designer
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Collections.Generic;
    using System.Web.UI;
    using System.Drawing;
    using System.Drawing.Design;
    using Janus.Web.GridEX.Design;
    using System.Windows.Forms;

    /// <summary>
    /// Represents a framework for general designers.
    /// </summary>
    [ToolboxItem(false)]
    internal class JNSAF : System.Windows.Forms.UserControl, IGridEXDesignerItem
    {
        /// <summary>
        /// Identity keys for the two interface events, whose handlers live in the inherited Events
        /// list rather than in delegate fields; being static, one key is shared by all instances.
        /// </summary>
        private static readonly object EventSelectedObjectChanged = new object();
        private static readonly object EventRefreshTree = new object();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Backing delegate for DataChanged, kept as a plain field, unlike the two interface
        /// events.
        /// </summary>
        EventHandler onDataChanged;

        private System.Windows.Forms.ToolBar toolBar;
        private System.Windows.Forms.PropertyGrid propertyGrid;
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// The object shown in the property grid; every toolbar handler casts it to the type whose
        /// buttons carry the clicked tag.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// Never assigned in this class, so it keeps its default unless set elsewhere; Support
        /// tests flags against it.
        /// </summary>
        private ToolbarOptions supportedToolbarOptions;

        #region Constructor And Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="JNSAF"/> class.
        /// </summary>
        internal JNSAF()
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            InitializeComponent();
            // Set CommandsVisibleIfAvailable property to false
            this.propertyGrid.CommandsVisibleIfAvailable = false;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release only unmanaged resources.</param>
        protected override void Dispose( bool disposing )
        {
            // components owns the image list, so disposing it releases the toolbar images.
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Occurs when the data have been changed.
        /// </summary>
        public event EventHandler DataChanged
        {
            add
            {
                onDataChanged += value;
            }
            remove
            {
                onDataChanged -= value;
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Raises the <see cref="DataChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected virtual void OnDataChanged(EventArgs e)
        {
            // Raised after property edits and after most toolbar actions, including retrieve
            // actions the user cancelled in a confirmation box.
            if (onDataChanged != null)
                onDataChanged(this, e);
        }
        #endregion      
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSAF));
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(456, 28);
            this.toolBar.TabIndex = 0;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBarButtonClick);
            //
            // imageList
            //
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("$ImageList1.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "ResetData.bmp");
            //
            // propertyGrid
            //
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.LineColor = System.Drawing.SystemColors.Control;
            this.propertyGrid.Location = new System.Drawing.Point(0, 28);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this.propertyGrid.Size = new System.Drawing.Size(456, 364);
            this.propertyGrid.TabIndex = 1;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PropertyValueChanged);

            // 
            // designerUserControl1
            // 
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.toolBar);
            this.Name = "designerUserControl1";
            this.Size = new System.Drawing.Size(456, 392);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region IToolbarItem Members
        /// <summary>
        /// Setting the object always rebuilds both the property grid and the toolbar, even when the
        /// same object is assigned again.
        /// </summary>
        object IGridEXDesignerItem.SelectedObject
        {
            get { return this.selectedObject; }
            set
            {
                this.selectedObject = value;
                UpdateData();
            }
        }

        private void UpdateData()
        {
            this.propertyGrid.SelectedObject = this.selectedObject;
            // Hidden and cleared first, so an object of any other type leaves the toolbar empty
            // and invisible.
            this.toolBar.Visible = false;

            this.toolBar.Buttons.Clear();
            ToolBarButton[] buttons = null;
            // The first matching type wins, so exactly one button set is built; each tag set here
            // must match a case in ToolBarButtonClick.
            if (this.selectedObject is GridEXDropDown)
            {
                buttons = new ToolBarButton[1];
                buttons[0] = new ToolBarButton("Retrieve Structure");
                buttons[0].Tag = "ChooseDataSource";
                buttons[0].ImageIndex = 1;
                this.toolBar.Buttons.AddRange(buttons);
                this.toolBar.Visible = true;

            }
            else if (this.selectedObject is GridEXSelfReferencingSettings)
            {
                buttons = new ToolBarButton[1];
                buttons[0] = new ToolBarButton("Configure Relation");
                buttons[0].Tag = "GridEXSelfReferencingSettings.ConfigureRelation";
                // Uses the image key named in InitializeComponent rather than an index.
                buttons[0].ImageKey = "ResetData.bmp";
                this.toolBar.Buttons.AddRange(buttons);
                this.toolBar.Visible = true;

            }
            else if (this.selectedObject is GridEX)
            {
                buttons = new ToolBarButton[4];
                buttons[0] = new ToolBarButton("Root Table");
                buttons[0].Tag = "RootTable";
                buttons[0].ImageIndex = 0;
                // A grid that already has a root table cannot get another, so the create button
                // starts disabled.
                if (((GridEX)this.selectedObject).RootTable != null)
                    buttons[0].Enabled = false;

                buttons[1] = new ToolBarButton("Reset Structure");
                buttons[1].Tag = "ResetStructure";
                buttons[1].ImageIndex = 2;

                buttons[2] = new ToolBarButton("Retrieve Structure");
                buttons[2].Tag = "RetrieveStructure";
                buttons[2].ImageIndex = 1;

                buttons[3] = new ToolBarButton("Retrieve Hierarchical Structure");
                buttons[3].Tag = "RetrieveHierarchicalStructure";
                buttons[3].ImageIndex = 1;

                // The two retrieve buttons need bound data that can be enumerated; a null source
                // or, for example, a plain object gives two disabled buttons. PropertyValueChanged
                // may enable them again later.
                if (((GridEX)this.selectedObject).DataSource == null ||
                    !(((GridEX)this.selectedObject).DataSource is IEnumerable))
                {
                    buttons[2].Enabled = false;
                    buttons[3].Enabled = false;
                }
                this.toolBar.Buttons.AddRange(buttons);
                this.toolBar.Visible = true;

            }
            else if (this.selectedObject is GridEXTable)
            {
                GridEXTable t = this.selectedObject as GridEXTable;

                // Only the main table gets a third slot, for removal; slots 0 and 1 are filled
                // below for both kinds of table.
                if (t.IsMainTable)
                {
                    buttons = new ToolBarButton[3];
                    buttons[2] = new ToolBarButton("Remove Root Table");
                    buttons[2].Tag = "RootTableNone";
                    buttons[2].ImageIndex = 3;
                }
                else
                {
                    buttons = new ToolBarButton[2];
                }
                buttons[0] = new ToolBarButton("Retrieve Table Structure");
                buttons[0].Tag = "RetrieveStructureChild";
                buttons[0].ImageIndex = 1;

                buttons[1] = new ToolBarButton("Retrieve Flat Structure");
                buttons[1].Tag = "RetrieveFlatStructureChild";
                buttons[1].ImageIndex = 1;

                // Retrieval is disabled only when the table belongs to a grid whose data source is
                // null or not enumerable; a table with no grid keeps both buttons enabled.
                if ((t.GridEX != null && t.GridEX.DataSource == null) ||
                    (t.GridEX != null && !(t.GridEX.DataSource is IEnumerable)))
                {
                    buttons[0].Enabled = false;
                    buttons[1].Enabled = false;
                }
                this.toolBar.Buttons.AddRange(buttons);
                this.toolBar.Visible = true;
            }
        }

        /// <summary>
        /// Always succeeds because the property grid writes edits straight into the selected
        /// object, leaving nothing buffered to commit.
        /// </summary>
        bool IGridEXDesignerItem.CommitChanges()
        {
            return true;
        }

        /// <summary>
        /// No image is supplied, and any assigned image is ignored.
        /// </summary>
        System.Drawing.Image IGridEXDesignerItem.ItemImage
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

        /// <summary>
        /// True when option shares at least one flag bit with the supported options; for example,
        /// option bit 2 against supported bits 2 and 4 gives a non-zero result.
        /// </summary>
        bool IGridEXDesignerItem.Support(ToolbarOptions option)
        {
            return (this.supportedToolbarOptions & option) != 0;
        }

        #endregion

        #region Event Handlers
        private void ToolBarButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Each case casts selectedObject to the type that UpdateData paired with the tag, so a
            // tag reaching the wrong object type would throw an invalid cast.
            switch ((string)e.Button.Tag)
            {
                // Creating or removing the root table changes the table tree, so these cases also
                // call UpdateControls to raise RefreshTree.
                case "RootTable":
                    ((GridEX)this.selectedObject).RootTable = new GridEXTable();
                    this.OnDataChanged(EventArgs.Empty);
                    UpdateControls();
                    break;
                // No is the default button, so pressing Enter keeps the structure.
                case "ResetStructure":
                    if (MessageBox.Show("This operation will delete all the table structures and will reset the article view.\r\n\r\nDo you want to continue?",
                        "Confirm deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    {
                        ((GridEX)this.selectedObject).Reset();
                        this.OnDataChanged(EventArgs.Empty);
                        UpdateControls();
                    }
                    break;
                // DataChanged is raised even when the user answered No inside RetrieveStructure or
                // an error was shown.
                case "RetrieveStructure":
                    RetrieveStructure((GridEX)this.selectedObject, false);
                    this.OnDataChanged(EventArgs.Empty);
                    break;
                case "RetrieveHierarchicalStructure":
                    RetrieveStructure((GridEX)this.selectedObject, true);
                    this.OnDataChanged(EventArgs.Empty);
                    break;
                case "RetrieveStructureChild":
                    RetrieveStructure((GridEXTable)this.selectedObject);
                    this.OnDataChanged(EventArgs.Empty);
                    break;
                case "RetrieveFlatStructureChild":
                    RetrieveFlatStructure((GridEXTable)this.selectedObject);
                    this.OnDataChanged(EventArgs.Empty);
                    break;
                case "RootTableNone":
                    ((GridEXTable)this.selectedObject).GridEX.RootTable = null;
                    this.OnDataChanged(EventArgs.Empty);
                    UpdateControls();
                    break;
                case "ChooseDataSource":
                    ConfigureDataSource((GridEXDropDown)this.selectedObject);
                    this.OnDataChanged(EventArgs.Empty);
                    break;
                case "GridEXSelfReferencingSettings.ConfigureRelation":
                    // Clearing and then reassigning SelectedObject makes the property grid reread
                    // every value the dialog changed.
                    SelfReferencingSettingsDialog dialog = new SelfReferencingSettingsDialog();
                    if (dialog.display((GridEXSelfReferencingSettings)this.selectedObject) == DialogResult.OK)
                    {
                        ((PropertyGrid)this.propertyGrid).SelectedObject = null;
                        ((PropertyGrid)this.propertyGrid).SelectedObject = this.selectedObject;
                        this.OnDataChanged(EventArgs.Empty);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Errors from the dialog or from structure retrieval are caught and shown in a message box
        /// instead of reaching the designer.
        /// </summary>
        private void ConfigureDataSource(GridEXDropDown dropDown)
        {
            try
            {
                // The prompt appears only when a root table with columns exists; an empty layout
                // is replaced without asking.
                if (dropDown.RootTable != null && dropDown.Columns.Count > 0)
                {
                    if (MessageBox.Show("Changing the data source will cause that the current table structure be deleted.\r\n\r\nAre you sure you want to continue?", "Confirm deletion",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                        return;
                }
                DataSourceDialog dataSourceDialog = new DataSourceDialog();
                dataSourceDialog.Owner = ParentForm;
                // A drop-down with no collection gets no dialog and re-reads the structure from
                // its current DataSource and DataMember.
                if (dropDown.DropDownCollection != null)
                    dataSourceDialog.ShowDialog(dropDown.DropDownCollection.GridEX,
                        dropDown.DataSource, dropDown.DataMember);

                // With a collection, the new source and member are applied and retrieved only when
                // the dialog's DialogResult is OK.
                if (dropDown.DropDownCollection == null || dataSourceDialog.DialogResult == DialogResult.OK)
                {
                    if (dropDown.DropDownCollection != null)
                    {
                        dropDown.DataSource = dataSourceDialog.DataSource;
                        dropDown.DataMember = dataSourceDialog.DataMember;
                    }
                    dropDown.RetrieveStructure(false);
                    // Retrieving replaces the drop-down's columns, so the host tree is refreshed.
                    this.RefreshControlTree(EventArgs.Empty);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The prompt only appears if the table already has columns; answering No leaves the table
        /// untouched.
        /// </summary>
        private void RetrieveStructure(GridEXTable table)
        {
            if (table.Columns.Count > 0 &&
                    MessageBox.Show("Retrieving the table structure will cause that the current table structure be deleted.\r\n\r\nAre you sure you want to continue?", "Confirm deletion",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
            ((IGridEXTableDesigner)table).RetrieveStructure(false);
        }

        private void RetrieveFlatStructure(GridEXTable table)
        {
            // The prompt only appears if the table has child tables.
            if (table.ChildTables.Count > 0 &&
                    MessageBox.Show("Retrieving the table structure flat will cause that the current table structure be deleted including the child tables, if any.\r\n\r\nAre you sure you want to continue?", "Confirm deletion",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                return;
        }

        /// <summary>
        /// The grid is a web control sited in the design host, so its designer is found through the
        /// host's IDesignerHost service.
        /// </summary>
        private void RetrieveStructure(GridEX gridEX, bool hierarchical)
        {
            try
            {

                GridEXDesigner designer = (GridEXDesigner)((IDesignerHost)((System.Web.UI.Control)gridEX).Site.GetService(typeof(IDesignerHost))).GetDesigner(gridEX);
                // The data source comes from the designer and is assigned before the confirmation,
                // so it stays set even if the user then answers No.
                gridEX.DataSource = designer.GetDataSource();

                if (gridEX.RootTable != null &&
                    MessageBox.Show("Retrieving the table structure will cause that the current table structure be deleted.\r\n\r\nAre you sure you want to continue?", "Confirm deletion",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;

                // Hierarchical is stored on the grid before retrieval, so the saved setting
                // matches the structure just built.
                gridEX.Hierarchical = hierarchical;
                gridEX.RetrieveStructure(hierarchical);
                // Refresh the tree first, then tell the change service, so the host persists the
                // new layout.
                UpdateControls();
                UpdateControlHost(gridEX);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Notifies the design host that the grid changed so the new structure is serialized.
        /// </summary>
        private void UpdateControlHost(GridEX gridEX)
        {
            IComponentChangeService service = (IComponentChangeService)((System.Web.UI.Control)gridEX).Site.GetService(typeof(IComponentChangeService));
            if (service != null)
            {
                // DataMember is captured before the notification and restored if it is empty
                // afterwards; for example, "Orders" before and "" after sets it back to "Orders".
                string datamember = gridEX.DataMember;
                service.OnComponentChanged(gridEX, null, null, null);
                if (gridEX.DataMember.Length == 0 && datamember.Length > 0)
                {
                    gridEX.DataMember = datamember;
                }
            }
        }
        #endregion

        /// <summary>
        /// Tree refresh is the only host update the structural actions need.
        /// </summary>
        private void UpdateControls()
        {
            this.RefreshControlTree(EventArgs.Empty);
        }
        #region Private Event Handlers
        /// <summary>
        /// Stored in the shared Events list under its static key; this class never raises it.
        /// </summary>
        event EventHandler IGridEXDesignerItem.SelectedObjectChanged
        {
            add { this.Events.AddHandler(EventSelectedObjectChanged, value); }
            remove { this.Events.RemoveHandler(EventSelectedObjectChanged, value); }
        }

        event EventHandler IGridEXDesignerItem.RefreshTree
        {
            add { this.Events.AddHandler(EventRefreshTree, value); }
            remove { this.Events.RemoveHandler(EventRefreshTree, value); }
        }

        /// <summary>
        /// Raised after the root table is created, reset or removed, after grid and drop-down
        /// structure retrieval, and after choosing a drop-down data source.
        /// </summary>
        private void RefreshControlTree(EventArgs e)
        {
            EventHandler eh = Events[EventRefreshTree] as EventHandler;
            if (eh != null)
                eh(this, e);
        }

        /// <summary>
        /// Changes only the two grid retrieve buttons, matching their tags without regard to case,
        /// and only on a change between empty and non-empty: "" to "ds1" enables them, "ds1" to ""
        /// disables them, and "a" to "b" leaves them as they are.
        /// </summary>
        private void UpdateToolBarButtons(string newValue, string oldValue)
        {
            if (this.toolBar != null)
            {
                for (int i = 0; i < this.toolBar.Buttons.Count; i++)
                {
                    if (string.Compare((string)this.toolBar.Buttons[i].Tag,
                        "RetrieveStructure", true) == 0
                        ||
                        string.Compare((string)this.toolBar.Buttons[i].Tag,
                        "RetrieveHierarchicalStructure", true) == 0)
                    {
                        if (oldValue.Length == 0 && newValue.Length > 0)
                        {
                            this.toolBar.Buttons[i].Enabled = true;
                        }
                        else if (newValue.Length == 0 && oldValue.Length > 0)
                        {
                            this.toolBar.Buttons[i].Enabled = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Every property edit raises DataChanged; only an edit to the property labelled Data
        /// Source, matched without regard to case, can change the toolbar.
        /// </summary>
        private void PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            this.OnDataChanged(EventArgs.Empty);
            if (string.Compare(e.ChangedItem.Label, "Data Source", true) == 0)
                this.UpdateToolBarButtons(e.ChangedItem.Value as string, e.OldValue as string);
        } 
        #endregion
    }
}
