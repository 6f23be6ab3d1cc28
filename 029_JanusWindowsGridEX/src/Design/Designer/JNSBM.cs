/*
 * Hosts a designer page that pairs a property grid with a context toolbar for editing a grid, one
 * of its tables, a drop-down or self-referencing settings. Setting SelectedObject through
 * IDesignerPage binds the object to the property grid and rebuilds the toolbar buttons for that
 * object's type. Each button carries a string tag, and the click handler dispatches on that tag to
 * binding, structure or dialog actions. Afterwards it raises DataChanged, and RefreshTree when the
 * structure changed, so the host can mark the design dirty and rebuild its tree. Property edits
 * also raise DataChanged and re-evaluate which grid buttons are enabled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Design.Designer
{
    [ToolboxItem(false)]
    internal class JNSBM : UserControl, IDesignerPage
    {
        /// <summary>
        /// Static key objects identify the two interface events in the inherited Events list;
        /// lookup is by object identity, so each key only has to be a distinct instance.
        /// </summary>
        private static object selectedObjectChangedKey = new object();
        private static object refreshTreeKey = new object();

        /// <summary>
        /// Owns the image list created with it, so disposing this container releases the toolbar
        /// images.
        /// </summary>
        private IContainer components;
        private EventHandler dataChanged;
        private ToolBar toolBar1;
        private PropertyGrid propertyGrid1;
        private ImageList tbImages;
        private object selectedObject;
        private ToolbarOptions toolbarOptions;

        internal JNSBM()
        {
            InitializeComponent();

            // Hides the property grid's designer command links.
            propertyGrid1.CommandsVisibleIfAvailable = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public event EventHandler DataChanged
        {
            add
            {
                // Lock-free add: builds a combined delegate from a snapshot and swaps it in only
                // if the field still holds that snapshot; otherwise it retries with the newer
                // value, so concurrent subscriptions are not lost.
                EventHandler @event;
                EventHandler oldHandler = this.dataChanged;
                do
                {
                    @event = oldHandler;
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref this.dataChanged, (EventHandler)System.Delegate.Combine(@event, value), oldHandler);
                } while (oldHandler != @event);
            }
            remove
            {
                // Same compare-and-swap retry loop as add, using Delegate.Remove so a concurrent
                // change between read and write forces another attempt.
                EventHandler @event;
                EventHandler oldHandler = this.dataChanged;
                do
                {
                    @event = oldHandler;
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref this.dataChanged, (EventHandler)System.Delegate.Remove(@event, value), oldHandler);
                } while (oldHandler != @event);
            }
        }

        protected virtual void OnDataChanged(EventArgs e)
        {
            if (dataChanged != null)
            {
                dataChanged(this, e);
            }
        }

        /// <summary>
        /// Image indexes used by the buttons are 0 for initializing the root table, 1 for binding,
        /// 2 for refresh and 3 for self-referencing; the fifth image is addressed by its key
        /// "bindingEditIndex.PNG". The property grid fills the area below the 26-pixel toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JNSBM));
            toolBar1 = new ToolBar();
            tbImages = new ImageList(components);
            propertyGrid1 = new PropertyGrid();
            SuspendLayout();

            toolBar1.Appearance = ToolBarAppearance.Flat;
            toolBar1.Divider = false;
            toolBar1.DropDownArrows = true;
            toolBar1.ImageList = this.tbImages;
            toolBar1.Location = new Point(0, 0);
            toolBar1.Name = "toolBar1";
            toolBar1.ShowToolTips = true;
            toolBar1.Size = new Size(456, 26);
            toolBar1.TabIndex = 0;
            toolBar1.TextAlign = ToolBarTextAlign.Right;
            toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(toolBar1_ButtonClick);

            tbImages.ImageStream = (ImageListStreamer)resources.GetObject("tbImages.ImageStream");
            tbImages.TransparentColor = System.Drawing.Color.Magenta;
            tbImages.Images.SetKeyName(0, "");
            tbImages.Images.SetKeyName(1, "");
            tbImages.Images.SetKeyName(2, "");
            tbImages.Images.SetKeyName(3, "");
            tbImages.Images.SetKeyName(4, "bindingEditIndex.PNG");

            propertyGrid1.Dock = DockStyle.Fill;
            propertyGrid1.LineColor = SystemColors.Control;
            propertyGrid1.Location = new Point(0, 26);
            propertyGrid1.Name = "propertyGrid1";
            propertyGrid1.PropertySort = PropertySort.Alphabetical;
            propertyGrid1.Size = new Size(456, 366);
            propertyGrid1.TabIndex = 1;
            propertyGrid1.ToolbarVisible = false;
            propertyGrid1.PropertyValueChanged += new PropertyValueChangedEventHandler(propertyGrid1_PropertyValueChanged);

            this.Controls.Add(propertyGrid1);

            this.Controls.Add(toolBar1);

            this.Name = "JNSBM";
            this.Size = new Size(456, 392);
            ResumeLayout(false);
            PerformLayout();
        }

        #region IDesignerPage Members

        /// <summary>
        /// Every assignment rebuilds both the property grid and the toolbar, even if the same
        /// object is assigned again.
        /// </summary>
        object IDesignerPage.SelectedObject
        {
            get
            {
                return (this.selectedObject);
            }
            set
            {
                this.selectedObject = value;
                FillButtons();
            }
        }

        /// <summary>
        /// Does nothing; the page does not use the site.
        /// </summary>
        void IDesignerPage.SetSite(ISite site)
        {
        }

        /// <summary>
        /// Branches are tested in order and the first match wins, which matters if one selected
        /// type derives from another checked later. The toolbar is hidden and emptied first, so any
        /// other object type leaves it hidden.
        /// </summary>
        private void FillButtons()
        {
            this.propertyGrid1.SelectedObject = (this.selectedObject);

            this.toolBar1.Visible = false;
            this.toolBar1.Buttons.Clear();

            ToolBarButton[] buttons = null;
            if (this.selectedObject is GridEXDropDown)
            {
                buttons = new ToolBarButton[1];
                buttons[0] = new ToolBarButton("Binding");
                buttons[0].Tag = "Binding";
                buttons[0].ImageIndex = 1;
                this.toolBar1.Buttons.AddRange(buttons);
                this.toolBar1.Visible = true;
            }
            else if (this.selectedObject is GridEXSelfReferencingSettings)
            {
                buttons = new ToolBarButton[1];
                buttons[0] = new ToolBarButton("Binding...");
                buttons[0].Tag = "SelfReferencingBindingDialog";
                buttons[0].ImageKey = "bindingEditIndex.PNG";
                this.toolBar1.Buttons.AddRange(buttons);
                this.toolBar1.Visible = true;
            }
            else if (this.selectedObject is GridEX)
            {
                // Grid toolbar layout is fixed at four buttons; propertyGrid1_PropertyValueChanged
                // reaches the binding buttons by positions 2 and 3, so the order here must be
                // kept. Initialize RootTable is disabled once a root table exists, and both
                // binding buttons are disabled while DataSource is null.
                buttons = new ToolBarButton[4];
                buttons[0] = new ToolBarButton("Initialize RootTable");
                buttons[0].Tag = "InitializeRootTable";
                buttons[0].ImageIndex = 0;
                if (((GridEX)this.selectedObject).RootTable != null)
                    buttons[0].Enabled = false;
                buttons[1] = new ToolBarButton("Refresh Layout");
                buttons[1].Tag = "RefreshLayout";
                buttons[1].ImageIndex = 2;
                buttons[2] = new ToolBarButton("Binding");
                buttons[2].Tag = "RootDataSourceBinding";
                buttons[2].ImageIndex = 1;
                buttons[3] = new ToolBarButton("Specify Data Source");
                buttons[3].Tag = "DataSourceBinding";
                buttons[3].ImageIndex = 1;
                if (((GridEX)this.selectedObject).DataSource == null)
                {
                    buttons[2].Enabled = false;
                    buttons[3].Enabled = false;
                }
                this.toolBar1.Buttons.AddRange(buttons);
                this.toolBar1.Visible = true;
            }
            else if (this.selectedObject is GridEXTable)
            {
                // A self-referencing table gets a three-slot array; slot 2 is filled first and
                // slots 0 and 1 below, so AddRange always receives fully populated arrays. Its tag
                // opens the hierarchical settings dialog for the table.
                if (((GridEXTable)(this.selectedObject)).IsSelfReferencingTableInternal)
                {
                    buttons = new ToolBarButton[3];
                    buttons[2] = new ToolBarButton("Self-Referencing Binding...");
                    buttons[2].Tag = "RemoveDataSourceBinding";
                    buttons[2].ImageIndex = 3;
                }
                else
                    buttons = new ToolBarButton[2];

                buttons[0] = new ToolBarButton("Binding");
                buttons[0].Tag = "TableDataSourceBinding";
                buttons[0].ImageIndex = 1;

                buttons[1] = new ToolBarButton("Child Binding");
                buttons[1].Tag = "ChildDataSourceBinding";
                buttons[1].ImageIndex = 1;

                // Table binding buttons depend on the owning grid's DataSource, not on the table.
                if (((GridEXTable)(this.selectedObject)).GridEX.DataSource == null)
                {
                    buttons[0].Enabled = false;
                    buttons[1].Enabled = false;
                }

                this.toolBar1.Buttons.AddRange(buttons);
                this.toolBar1.Visible = true;

            }
        }

        /// <summary>
        /// Reports success without work; property grid and toolbar changes are applied to the
        /// object as they happen.
        /// </summary>
        bool IDesignerPage.CommitChanges()
        {
            return true;
        }

        Image IDesignerPage.ItemImage
        {
            get
            {
                return null;
            }
            set { }
        }

        /// <summary>
        /// Tests flags: true when option shares at least one bit with toolbarOptions, e.g. if
        /// toolbarOptions has bits 1 and 4 set, asking for 4 gives true and asking for 2 gives
        /// false.
        /// </summary>
        bool IDesignerPage.Support(ToolbarOptions option)
        {
            return ((this.toolbarOptions & option) != 0);
        }

        /// <summary>
        /// Buttons without a string tag are ignored, and unknown tags fall through the switch. The
        /// GetGrid, GetTable and GetDropDown casts depend on each tag being created only in the
        /// matching FillButtons branch.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            string tag = (string)e.Button.Tag;

            if (tag != null)
            {
                switch (tag)
                {
                    case "InitializeRootTable":
                        this.GetGrid().RootTable = new GridEXTable();
                        this.OnDataChanged(EventArgs.Empty);
                        this.RaiseRefreshTree();
                        break;

                    case "RefreshLayout":
                        // Default button is No, so pressing Enter cancels the reset.
                        if (MessageBox.Show("Refreshing the layout will erase all grid's definitions.\nAre you sure you want to continue?", "Refresh layout", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            this.GetGrid().Reset();
                            this.OnDataChanged(EventArgs.Empty);
                            this.RaiseRefreshTree();
                        }
                        break;

                    // Both root binding buttons call SelfReferencingBinding; false here and true
                    // for DataSourceBinding choose the init argument. DataChanged is raised even
                    // when the user declines the confirmation.
                    case "RootDataSourceBinding":
                        this.SelfReferencingBinding(this.GetGrid(), false);
                        this.OnDataChanged(EventArgs.Empty);
                        break;

                    case "DataSourceBinding":
                        this.SelfReferencingBinding(this.GetGrid(), true);
                        this.OnDataChanged(EventArgs.Empty);
                        break;

                    case "TableDataSourceBinding":
                        this.DataSourceBinding2(GetTable());
                        this.OnDataChanged(EventArgs.Empty);
                        break;

                    case "ChildDataSourceBinding":
                        this.CleanChildTables(GetTable());
                        this.OnDataChanged(EventArgs.Empty);
                        break;

                    case "RemoveDataSourceBinding":
                        using (GridEXHierarchicalSettingsDialog tableSettingsDialog = new GridEXHierarchicalSettingsDialog())
                        {
                            // Data and tree notifications are raised only when the dialog returns
                            // OK.
                            if (tableSettingsDialog.EditSettings(this.GetTable().SelfReferencingSettings) == DialogResult.OK)
                            {
                                this.OnDataChanged(EventArgs.Empty);
                                this.RaiseRefreshTree();
                            }
                        }
                        break;

                    case "Binding":
                        this.RootBinding(GetDropDown());
                        this.OnDataChanged(EventArgs.Empty);
                        break;

                    case "SelfReferencingBindingDialog":
                        GridEXHierarchicalSettingsDialog hierarchicalSettingsDialog = new GridEXHierarchicalSettingsDialog();
                        if (hierarchicalSettingsDialog.EditSettings((GridEXSelfReferencingSettings)(this.selectedObject)) == DialogResult.OK)
                        {
                            // Clearing and reassigning the selection makes the property grid
                            // re-read values the dialog changed in place.
                            this.propertyGrid1.SelectedObject = null;
                            this.propertyGrid1.SelectedObject = (this.selectedObject);
                            this.OnDataChanged(EventArgs.Empty);
                        }
                        hierarchicalSettingsDialog.Dispose();
                        break;
                }
            }
        }

        private GridEX GetGrid()
        {
            return (GridEX)this.selectedObject;
        }

        private GridEXTable GetTable()
        {
            return (GridEXTable)this.selectedObject;
        }

        private GridEXDropDown GetDropDown()
        {
            return (GridEXDropDown)this.selectedObject;
        }

        /// <summary>
        /// When the drop-down already has columns, the user must confirm before its structure is
        /// replaced. With a drop-down collection, the result is read from the dialog after
        /// ShowDataSources and the binding is applied only on OK; with no collection, no source is
        /// shown and the structure is retrieved from the existing binding.
        /// </summary>
        private void RootBinding(GridEXDropDown dropDown)
        {
            if (dropDown.Columns.Count > 0 &&
                MessageBox.Show("Assigning a new binding source will delete all table structures definitions.\nAre you sure you want to continue?", "New DataSource", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }
            using DataSourceDialog dataSourceDialog = new DataSourceDialog();
            dataSourceDialog.Owner = this.ParentForm;

            if (dropDown.DropDownCollection != null)
            {
                dataSourceDialog.ShowDataSources(dropDown.DropDownCollection.GridEX, dropDown.DataSource, dropDown.DataMember);
            }

            if (dropDown.DropDownCollection == null || dataSourceDialog.DialogResult == DialogResult.OK)
            {
                if (dropDown.DropDownCollection != null)
                {
                    dropDown.SetDataBinding(dataSourceDialog.DataSource, dataSourceDialog.DataMember);
                }
                dropDown.RetrieveStructure(false);

                // Calls OnRefreshTree directly instead of RaiseRefreshTree; both raise the same
                // event.
                this.OnRefreshTree(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asks for confirmation only when the table already defines columns, then rebuilds its
        /// fields and refreshes the tree.
        /// </summary>
        private void DataSourceBinding2(GridEXTable table)
        {
            if (table.Columns.Count > 0 &&
                MessageBox.Show("Assigning a new binding source will delete all table structures definitions.\nAre you sure you want to continue?", "New DataSource", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            table.RetrieveFields();
            this.RaiseRefreshTree();
        }

        /// <summary>
        /// Asks for confirmation only when child tables exist; the cast gives access to Clear on
        /// the collection base type before the tree is refreshed.
        /// </summary>
        private void CleanChildTables(GridEXTable table)
        {
            if (table.ChildTables.Count > 0 &&
                MessageBox.Show("Assigning a new data source will delete all table structures definitions.\nAre you sure you want to continue?", "New DataSource", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            ((Janus.Data.JanusCollectionBase)table.ChildTables).Clear();
            this.RaiseRefreshTree();
        }

        /// <summary>
        /// The confirmation is shown only when a root table exists. init is passed both to
        /// RetrieveStructure and as the new Hierarchical value, so the same call switches the grid
        /// between flat and hierarchical structure.
        /// </summary>
        private void SelfReferencingBinding(GridEX grid, bool init)
        {
            if (grid.RootTable != null &&
                   MessageBox.Show("Assigning a new self-referencing binding source will delete all table structures definitions.\nAre you sure you want to continue?", "New DataSource", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
            {
                return;
            }

            grid.RetrieveStructure(init);
            grid.Hierarchical = init;
            this.RaiseRefreshTree();
        }

        private void RaiseRefreshTree()
        {
            this.OnRefreshTree(EventArgs.Empty);
        }

        event EventHandler IDesignerPage.SelectedObjectChanged
        {
            add
            {
                Events.AddHandler(selectedObjectChangedKey, value);
            }
            remove
            {
                Events.RemoveHandler(selectedObjectChangedKey, value);
            }
        }

        event EventHandler IDesignerPage.RefreshTree
        {
            add
            {
                Events.AddHandler(refreshTreeKey, value);
            }
            remove
            {
                Events.RemoveHandler(refreshTreeKey, value);
            }
        }

        private void OnRefreshTree(EventArgs e)
        {
            // Reads the handler list stored under the key by the interface event's add accessor;
            // nothing runs if no handler is registered.
            EventHandler handler = Events[refreshTreeKey] as EventHandler;
            if (handler != null) handler(this, e);
        }

        #endregion

        /// <summary>
        /// For a grid, other than a drop-down, the binding buttons at positions 2 and 3 follow
        /// whether DataSource is set after every property edit. DataChanged is raised for every
        /// selected object type.
        /// </summary>
        private void propertyGrid1_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            if (this.selectedObject is GridEX && !(this.selectedObject is GridEXDropDown))
            {
                if (((GridEX)this.selectedObject).DataSource == null)
                {
                    this.toolBar1.Buttons[2].Enabled = false;
                    this.toolBar1.Buttons[3].Enabled = false;
                }
                else
                {
                    this.toolBar1.Buttons[2].Enabled = true;
                    this.toolBar1.Buttons[3].Enabled = true;
                }
            }
            this.OnDataChanged(EventArgs.Empty);
        }
    }
}
