/*
 * The ribbon designer's page for a single tab, group or command: its properties in a property
 * grid, under a header with the element's image. A changed property refreshes the element's
 * tree node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon.Design
{
    internal class PropertiesEditorPage : UserControl, ICommandEditorPage
    {
        private readonly PropertyGrid propertyGrid;
        private readonly Label header;

        public event EventHandler DisableCancel;
        public event EventHandler SelectedObjectChanged;
        public event EventHandler RefreshTree;
        public event EventHandler DataChanged;

        public PropertiesEditorPage()
        {
            this.propertyGrid = new PropertyGrid();
            this.header = new Label();
            this.header.Dock = DockStyle.Top;
            this.header.Height = 24;
            this.header.ImageAlign = ContentAlignment.MiddleLeft;
            this.header.TextAlign = ContentAlignment.MiddleLeft;
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.PropertyGrid_PropertyValueChanged);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.header);
        }

        public object SelectedObject
        {
            get { return this.propertyGrid.SelectedObject; }
            set
            {
                if (this.propertyGrid.SelectedObject != value)
                {
                    this.propertyGrid.SelectedObject = value;
                    this.header.Text = "      " + (value != null ? TypeDescriptor.GetComponentName(value) ?? value.GetType().Name : "");
                    if (this.SelectedObjectChanged != null)
                    {
                        this.SelectedObjectChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public Image ItemImage
        {
            get { return this.header.Image; }
            set { this.header.Image = value; }
        }

        // The properties are set on the element as they are edited, so there is nothing left to
        // commit.
        public bool CommitChanges()
        {
            return true;
        }

        // A single element has no list to add to, remove from or reorder.
        public bool Support(ToolbarOptions option)
        {
            return option == ToolbarOptions.None;
        }

        public void SetSite(ISite site)
        {
            this.propertyGrid.Site = site;
        }

        private void PropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (this.DataChanged != null)
            {
                this.DataChanged(this, EventArgs.Empty);
            }
            if (this.RefreshTree != null)
            {
                this.RefreshTree(this, EventArgs.Empty);
            }
        }
    }
}
