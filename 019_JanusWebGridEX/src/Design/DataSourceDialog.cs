/*
 * Lets a user pick a data source and a nested data member at design time. A ShowDialog overload
 * scans a container's components for IListSource and IList objects. It fills the sources combo box
 * with EditorListItem entries and a final "(none)" entry, then preselects the entry whose value is the
 * current source. Choosing a source rebuilds the members tree through BuildPath from the list's
 * typed item properties. Selecting a node rebuilds the dotted member path, and DataSource and
 * DataMember expose the last values these handlers stored.
 */
namespace Janus.Web.GridEX.Design {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections;
    
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class DataSourceDialog : Form {
        
        private Label label1;
        
        private ComboBox sources;

        private Label label2;
        
        private TreeView members;
        
        private ImageList imageList1;
        
        private Button buttonOk;
        
        private Button buttonCancel;
        
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Set only when the combo box selection changes, so it stays null if no entry was
        /// preselected and the user picks nothing.
        /// </summary>
        private object dataSourceValue;
        
        /// <summary>
        /// Rebuilt on every tree selection; choosing a source selects the "(None)" node, which
        /// resets this to an empty string.
        /// </summary>
        private string dataMemberValue = "";

        internal DataSourceDialog() {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// components owns imageList1, so disposing it also releases the tree's images.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// The buttons' DialogResult values make the modal ShowDialog end with OK or Cancel, and
        /// AcceptButton and CancelButton map Enter and Escape to them.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataSourceDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.sources = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.members = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 14);
            this.label1.TabIndex = 0;
            this.label1.Text = "Data source";
            // 
            // sources
            // 
            this.sources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sources.Location = new System.Drawing.Point(92, 4);
            this.sources.Name = "sources";
            this.sources.Size = new System.Drawing.Size(224, 21);
            this.sources.TabIndex = 1;
            this.sources.SelectedIndexChanged += new System.EventHandler(this.dataSource_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 14);
            this.label2.TabIndex = 2;
            this.label2.Text = "Data member";
            // 
            // members
            // 
            this.members.HideSelection = false;
            this.members.ImageList = this.imageList1;
            this.members.Location = new System.Drawing.Point(92, 32);
            this.members.Name = "members";
            this.members.PathSeparator = ".";
            this.members.Size = new System.Drawing.Size(224, 152);
            this.members.TabIndex = 3;
            this.members.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.members_AfterSelect);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(144, 196);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(80, 24);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);

            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(232, 196);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(80, 24);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // DataSourceDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 14F);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(320, 233);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.buttonCancel,
                                                                          this.buttonOk,
                                                                          this.members,
                                                                          this.label2,
                                                                          this.label1,
                                                                          this.sources});
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DataSourceDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GridEX DataSource and DataMember";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Needs a sited component; for example, site "dataSet1" and member "Customers" give
        /// "dataSet1.Customers".
        /// </summary>
        private string SiteString(IComponent component, string member) {
            return component.Site.Name + "." + member;
        }

        /// <summary>
        /// Candidates come from the container that holds the grid's own site.
        /// </summary>
        internal void ShowDialog(GridEX grid, object dataSource, string dataMember) {
            if (grid.Site.Container != null) {
                foreach (IComponent component in grid.Site.Container.Components) {
                    if (component is IListSource) {
                        // For a DataSet, each DataTable-typed property is listed first, sorted by
                        // property name, and the DataSet itself follows under its bare site name.
                        if (typeof(DataSet).IsAssignableFrom(component.GetType())) {
                            PropertyDescriptorCollection subPropertyDescriptors = TypeDescriptor.GetProperties(component);
                            subPropertyDescriptors.Sort();
                            foreach (PropertyDescriptor subPropertyDescriptor in subPropertyDescriptors) {
                                if (typeof(DataTable).IsAssignableFrom(subPropertyDescriptor.PropertyType)) {
                                    this.sources.Items.Add(new EditorListItem(subPropertyDescriptor.GetValue(component), this.SiteString(component, subPropertyDescriptor.Name)));
                                }
                            }
                        }
                        this.sources.Items.Add(new EditorListItem(component, component.Site.Name));
                        // Skipping the IList test keeps an object that is both IListSource and
                        // IList from being listed twice.
                        continue;
                    }
                    if (component is IList) {
                        this.sources.Items.Add(new EditorListItem(component, component.Site.Name));
                    }
                }
                // Always added last, so its null value is the match when the current data source
                // is null.
                this.sources.Items.Add(new EditorListItem(null, "(none)"));
                foreach (EditorListItem item in this.sources.Items) {
                    // Reference comparison; the first equal entry wins. Setting SelectedItem
                    // raises SelectedIndexChanged, which builds the members tree before the form
                    // shows.
                    if (item.Object == dataSource) {
                        this.sources.SelectedItem = item;
                        break;
                    }
                }
                this.ShowDialog();
            }
            else {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Same scan as the other overload, but over the container of the given control rather than
        /// the grid's site.
        /// </summary>
        internal void ShowDialog(System.Windows.Forms.Control sender, GridEX grid, object dataSource, string dataMember) {
            if (sender.Container != null) {
                foreach (IComponent component in sender.Container.Components) {
                    if (component is IListSource) {
                        if (typeof(DataSet).IsAssignableFrom(component.GetType())) {
                            PropertyDescriptorCollection subPropertyDescriptors = TypeDescriptor.GetProperties(component);
                            subPropertyDescriptors.Sort();
                            foreach (PropertyDescriptor subPropertyDescriptor in subPropertyDescriptors) {
                                if (typeof(DataTable).IsAssignableFrom(subPropertyDescriptor.PropertyType)) {
                                    this.sources.Items.Add(new EditorListItem(subPropertyDescriptor.GetValue(component), this.SiteString(component, subPropertyDescriptor.Name)));
                                }
                            }
                        }
                        this.sources.Items.Add(new EditorListItem(component, component.Site.Name));
                        continue;
                    }
                    if (component is IList) {
                        this.sources.Items.Add(new EditorListItem(component, component.Site.Name));
                    }
                }
                this.sources.Items.Add(new EditorListItem(null, "(none)"));
                foreach (EditorListItem item in this.sources.Items) {
                    if (item.Object == dataSource) {
                        this.sources.SelectedItem = item;
                        break;
                    }
                }
                this.ShowDialog();
            }
            else {
                throw new InvalidOperationException();
            }
        }
        
        /// <summary>
        /// The Tag holds the property name that members_AfterSelect joins into the path; the text
        /// is only what the tree shows.
        /// </summary>
        private TreeNode CreateNode(string member, string text, int imageIndex) {
            TreeNode res;
            res = new TreeNode(text, imageIndex, imageIndex);
            res.Tag = member;
            return res;
        }
        
        private void dataSource_SelectedIndexChanged(object sender, EventArgs e) {
            // The old tree is cleared first so nodes from a previously chosen source never remain.
            this.members.Nodes.Clear();
            if (this.sources.SelectedItem != null) {
                object value = ((EditorListItem)this.sources.SelectedItem).Object;
                this.dataSourceValue = value;
                if (value != null) {
                    this.BuildPath(this.members.Nodes, value);
                }
                TreeNode noneNode;
                // Its empty Tag makes "(None)" yield an empty member. Selecting it raises
                // AfterSelect, which resets dataMemberValue.
                noneNode = this.CreateNode("", "(None)", 1);
                this.members.Nodes.Add(noneNode);
                this.members.SelectedNode = noneNode;
            }
        }
        
        /// <summary>
        /// Builds the top level of the tree. A list source such as a DataSet is first turned into
        /// its list through GetList, and only lists that are also ITypedList can describe their
        /// item properties.
        /// </summary>
        private void BuildPath(TreeNodeCollection nodes, object obj) {
            IList list;
            if (obj is IListSource) {
                IListSource listSource;
                listSource = (IListSource)obj;
                list = listSource.GetList();
            }
            else {
                if (obj is IList) {
                    list = (IList)obj;
                }
                else {
                    list = null;
                }
            }
            if (list != null && list is ITypedList) {
                ITypedList typedList;
                typedList = (ITypedList)list;
                PropertyDescriptorCollection properties;
                // A null accessor path asks for the properties of the list's own items.
                properties = typedList.GetItemProperties(null);
                foreach (PropertyDescriptor property in properties) {
                    // Only properties whose type is itself a list or list source become nodes,
                    // since only those can serve as a data member.
                    if (typeof(IList).IsAssignableFrom(property.PropertyType) || typeof(IListSource).IsAssignableFrom(property.PropertyType)) {
                        TreeNode node;
                        node = this.CreateNode(property.Name, property.Name, 0);
                        nodes.Add(node);
                        this.BuildPath(node.Nodes, typedList, new PropertyDescriptor[] {
                                    property});
                    }
                }
            }
        }
        
        /// <summary>
        /// pathIndex is the chain of list properties from the root down to the current node. Each
        /// child gets a fresh array one longer than the parent's; for example, [Orders] becomes
        /// [Orders, Details] while the parent's array stays unchanged.
        /// </summary>
        private void BuildPath(TreeNodeCollection nodes, ITypedList typedList, PropertyDescriptor[] pathIndex) {
            PropertyDescriptorCollection properties;
            properties = typedList.GetItemProperties(pathIndex);
            foreach (PropertyDescriptor property in properties) {
                if (typeof(IList).IsAssignableFrom(property.PropertyType) || typeof(IListSource).IsAssignableFrom(property.PropertyType)) {
                    TreeNode node;
                    node = this.CreateNode(property.Name, property.Name, 0);
                    nodes.Add(node);
                    PropertyDescriptor[] path;
                    path = new PropertyDescriptor[pathIndex.Length + 1];
                    pathIndex.CopyTo(path, 0);
                    path[path.Length - 1] = property;
                    if (!this.InPath(pathIndex, property)) {
                        this.BuildPath(node.Nodes, typedList, path);
                    }
                }
            }
        }

        private bool InPath(PropertyDescriptor[] pathIndex, PropertyDescriptor property) {
            foreach (PropertyDescriptor p in pathIndex) {
                if (p.Name == property.Name) {
                    return true;
                }
            }
            return false;
        }

        internal object DataSource {
            get {
                return this.dataSourceValue;
            }
        }

        internal string DataMember {
            get {
                return this.dataMemberValue;
            }
        }

        /// <summary>
        /// Walks from the selected node up to the root, putting each Tag in front of the path. For
        /// example, selecting Details under Orders gives "Orders.Details".
        /// </summary>
        private void members_AfterSelect(object sender, TreeViewEventArgs e) {
            if (this.members.SelectedNode == null) {
                this.dataMemberValue = "";
                return;
            }
            string res = "";
            for (TreeNode node = this.members.SelectedNode; node != null; node = node.Parent) {
                if (res.Length == 0) {
                    res = (string)node.Tag;
                    continue;
                }
                res = (string)node.Tag + "." + res;
            }
            this.dataMemberValue = res;
        }
        
        /// <summary>
        /// The button's DialogResult already ends the modal dialog; DataSource and DataMember keep
        /// the last selection whichever button closed it.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e) {
            this.Close();
        }
        
        private void buttonCancel_Click(object sender, EventArgs e) {
            this.Close();
        }
    }
}
