/*
 * Modal dialog for choosing a data source and a data member at design time. ShowDataSources fills
 * the combo box from list components in the same container. For each DataSet it adds one entry per
 * DataTable property, named "site.property", then the DataSet itself, and at the end "(none)". It
 * then preselects the current source and shows the dialog. Changing the source rebuilds a tree of
 * nested list members, and selecting a node stores its dot-joined path. After the dialog closes,
 * callers read DataSource and DataMember.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[Browsable(false)]
	public class DataSourceDialog : Form
	{
		private Label labelSource;

		private ComboBox comboBoxSource;

		private Label labelDataMember;

		private TreeView treeViewMembers;

		private ImageList imageListMembers;

		private Button buttonOK;

		private Button buttonCancel;

		private IContainer components;

		/// <summary>
		/// Follows every combo selection change, whichever button later closes the dialog;
		/// DialogResult is what tells OK from Cancel.
		/// </summary>
		private object dataSource;

		/// <summary>
		/// Dot-joined path of node Tags, or "" when the "(none)" node is selected.
		/// </summary>
		private string dataMember = "";

		internal DataSourceDialog()
		{
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ResourceManager resourceManager = new ResourceManager(typeof(DataSourceDialog));
			this.labelSource = new Label();
			this.comboBoxSource = new ComboBox();
			this.labelDataMember = new Label();
			this.treeViewMembers = new TreeView();
			this.imageListMembers = new ImageList(this.components);
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			base.SuspendLayout();
			this.labelSource.AutoSize = true;
			this.labelSource.Location = new Point(8, 8);
			this.labelSource.Name = "labelSource";
			this.labelSource.Size = new System.Drawing.Size(66, 14);
			this.labelSource.TabIndex = 0;
			this.labelSource.Text = "Data so&urce:";
			this.comboBoxSource.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBoxSource.Location = new Point(92, 4);
			this.comboBoxSource.Name = "comboBoxSource";
			this.comboBoxSource.Size = new System.Drawing.Size(224, 21);
			this.comboBoxSource.TabIndex = 1;
			this.comboBoxSource.SelectedIndexChanged += new EventHandler(this.comboBoxSource_SelectedIndexChanged);
			this.labelDataMember.AutoSize = true;
			this.labelDataMember.Location = new Point(8, 36);
			this.labelDataMember.Name = "labelDataMember";
			this.labelDataMember.Size = new System.Drawing.Size(72, 14);
			this.labelDataMember.TabIndex = 2;
			this.labelDataMember.Text = "Data member:";
			this.treeViewMembers.HideSelection = false;
			this.treeViewMembers.ImageList = this.imageListMembers;
			this.treeViewMembers.Location = new Point(92, 32);
			this.treeViewMembers.Name = "treeViewMembers";
			this.treeViewMembers.PathSeparator = ".";
			this.treeViewMembers.Size = new System.Drawing.Size(224, 152);
			this.treeViewMembers.TabIndex = 3;
			this.treeViewMembers.AfterSelect += new TreeViewEventHandler(this.treeViewMembers_AfterSelect);
			this.imageListMembers.ColorDepth = ColorDepth.Depth8Bit;
			this.imageListMembers.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListMembers.ImageStream = (ImageListStreamer)resourceManager.GetObject("imageListMembers.ImageStream");
			this.imageListMembers.TransparentColor = Color.Empty;
			this.buttonOK.DialogResult = DialogResult.OK;
			this.buttonOK.Location = new Point(144, 196);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(80, 24);
			this.buttonOK.TabIndex = 4;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(232, 196);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(80, 24);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = "&Cancel";
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			base.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new System.Drawing.Size(320, 233);
			base.Controls.AddRange(new Control[] { this.buttonCancel, this.buttonOK, this.treeViewMembers, this.labelDataMember, this.labelSource, this.comboBoxSource });
			this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			base.Icon = (Icon)resourceManager.GetObject("$this.Icon");
			base.Name = "DropDownDataSourceDialog";
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "DataSource Dialog";
			base.ResumeLayout(false);
		}

		/// <summary>
		/// Requires a sited component; for example, site "dataSet1" and property "Orders" give
		/// "dataSet1.Orders".
		/// </summary>
		private string GetQualifiedName(IComponent component, string memberName)
		{
			return component.Site.Name + "." + memberName;
		}

		internal void ShowDataSources(GridEX grid, object currentDataSource, string currentDataMember)
		{
			// A grid with no container has nothing to list, so an InvalidOperationException is
			// thrown instead of showing the dialog.
			if (grid.Container != null)
			{
				this.comboBoxSource.DisplayMember = "Text";
				foreach (IComponent component in grid.Container.Components)
				{
					if (component is IListSource)
					{
						// Properties are sorted by name first, so a DataSet's tables appear
						// alphabetically before the DataSet entry itself.
						if (typeof(DataSet).IsAssignableFrom(component.GetType()))
						{
							PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
							properties.Sort();
							foreach (PropertyDescriptor propertyDescriptor in properties)
							{
								if (!typeof(DataTable).IsAssignableFrom(propertyDescriptor.PropertyType))
								{
									continue;
								}
								this.comboBoxSource.Items.Add(new GridEXValueListItem(propertyDescriptor.GetValue(component), this.GetQualifiedName(component, propertyDescriptor.Name)));
							}
						}
						this.comboBoxSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
					}
					else if (component is IList)
					{
						this.comboBoxSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
					}
				}
				// The null-valued "(none)" entry comes last, so a null current source selects it.
				this.comboBoxSource.Items.Add(new GridEXValueListItem(null, "(none)"));
				foreach (GridEXValueListItem item in this.comboBoxSource.Items)
				{
					// If no item matches, nothing is selected, and the tree stays empty until the
					// user picks a source.
					if (item.Value != currentDataSource)
					{
						continue;
					}
					this.comboBoxSource.SelectedItem = item;
					break;
				}
				// Setting SelectedItem above has already raised SelectedIndexChanged, so the tree
				// is built before the dialog opens.
				base.ShowDialog();
				return;
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Same procedure as the other overload, but the components come from the container of the
		/// given control.
		/// </summary>
		internal void ShowDataSources(Control control, GridEX grid, object currentDataSource, string currentDataMember)
		{
			if (control.Container != null)
			{
				foreach (IComponent component in control.Container.Components)
				{
					if (component is IListSource)
					{
						if (typeof(DataSet).IsAssignableFrom(component.GetType()))
						{
							PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(component);
							properties.Sort();
							foreach (PropertyDescriptor propertyDescriptor in properties)
							{
								if (!typeof(DataTable).IsAssignableFrom(propertyDescriptor.PropertyType))
								{
									continue;
								}
								this.comboBoxSource.Items.Add(new GridEXValueListItem(propertyDescriptor.GetValue(component), this.GetQualifiedName(component, propertyDescriptor.Name)));
							}
						}
						this.comboBoxSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
					}
					else if (component is IList)
					{
						this.comboBoxSource.Items.Add(new GridEXValueListItem(component, component.Site.Name));
					}
				}
				this.comboBoxSource.Items.Add(new GridEXValueListItem(null, "(none)"));
				foreach (GridEXValueListItem item in this.comboBoxSource.Items)
				{
					if (item.Value != currentDataSource)
					{
						continue;
					}
					this.comboBoxSource.SelectedItem = item;
					break;
				}
				base.ShowDialog();
				return;
			}
			else
			{
				throw new InvalidOperationException();
			}
		}

		private TreeNode CreateNode(string tag, string text, int imageIndex)
		{
			TreeNode treeNode = new TreeNode(text, imageIndex, imageIndex);
			treeNode.Tag = tag;
			return treeNode;
		}

		/// <summary>
		/// The tree is rebuilt from scratch each time. The "(none)" node is added last and
		/// selected, and its empty Tag resets dataMember to "" through AfterSelect.
		/// </summary>
		private void comboBoxSource_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.treeViewMembers.Nodes.Clear();
			if (this.comboBoxSource.SelectedItem != null)
			{
				object value = ((GridEXValueListItem)this.comboBoxSource.SelectedItem).Value;
				this.dataSource = value;
				if (value != null)
				{
					this.AddListMembers(this.treeViewMembers.Nodes, value);
				}
				TreeNode treeNode = this.CreateNode("", "(none)", 1);
				this.treeViewMembers.Nodes.Add(treeNode);
				this.treeViewMembers.SelectedNode = treeNode;
			}
		}

		/// <summary>
		/// Only lists that implement ITypedList expose members. At the top level, only properties
		/// whose type is IList or IListSource become nodes, and each one is then expanded
		/// recursively.
		/// </summary>
		private void AddListMembers(TreeNodeCollection nodes, object source)
		{
			IList list = null;
			if (source is IListSource)
			{
				IListSource listSource = (IListSource)source;
				list = listSource.GetList();
			}
			else if (source is IList)
			{
				list = (IList)source;
			}
			if (list != null && list is ITypedList)
			{
				ITypedList typedList = (ITypedList)list;
				PropertyDescriptorCollection itemProperties = typedList.GetItemProperties(null);
				foreach (PropertyDescriptor itemProperty in itemProperties)
				{
					if (!typeof(IList).IsAssignableFrom(itemProperty.PropertyType) && !typeof(IListSource).IsAssignableFrom(itemProperty.PropertyType))
					{
						continue;
					}
					TreeNode treeNode = this.CreateNode(itemProperty.Name, itemProperty.Name, 0);
					nodes.Add(treeNode);
					this.AddChildMembers(treeNode, typedList, new PropertyDescriptor[] { itemProperty });
				}
			}
		}

		/// <summary>
		/// listAccessors is the property path from the top-level list down to parentNode. A
		/// property with the same name as its parent node is skipped.
		/// </summary>
		private void AddChildMembers(TreeNode parentNode, ITypedList typedList, PropertyDescriptor[] listAccessors)
		{
			PropertyDescriptorCollection itemProperties = typedList.GetItemProperties(listAccessors);
			foreach (PropertyDescriptor itemProperty in itemProperties)
			{
				if (!typeof(IList).IsAssignableFrom(itemProperty.PropertyType) && !typeof(IListSource).IsAssignableFrom(itemProperty.PropertyType))
				{
					continue;
				}
				if (parentNode.Text == itemProperty.Name)
				{
					continue;
				}
				TreeNode treeNode = this.CreateNode(itemProperty.Name, itemProperty.Name, 0);
				parentNode.Nodes.Add(treeNode);
				// Extends the path by one property; for example, [Orders] plus OrderDetails
				// becomes [Orders, OrderDetails].
				PropertyDescriptor[] childAccessors = new PropertyDescriptor[checked(listAccessors.Length + 1)];
				listAccessors.CopyTo(childAccessors, 0);
				childAccessors[childAccessors.Length - 1] = itemProperty;
				this.AddChildMembers(treeNode, typedList, childAccessors);
			}
		}

		internal object DataSource
		{
			get
			{
				return this.dataSource;
			}
		}

		internal string DataMember
		{
			get
			{
				return this.dataMember;
			}
		}

		/// <summary>
		/// Walks from the selected node up to the root and prepends each Tag. Selecting
		/// OrderDetails under Orders yields "Orders.OrderDetails".
		/// </summary>
		private void treeViewMembers_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (this.treeViewMembers.SelectedNode == null)
			{
				this.dataMember = "";
				return;
			}
			string path = "";
			for (TreeNode node = this.treeViewMembers.SelectedNode; node != null; node = node.Parent)
			{
				if (path.Length != 0)
				{
					path = string.Concat((string)node.Tag, ".", path);
				}
				else
				{
					path = (string)node.Tag;
				}
			}
			this.dataMember = path;
		}

		/// <summary>
		/// Both buttons only close the form; the dialog result comes from each button's
		/// DialogResult property.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}
	}
}
