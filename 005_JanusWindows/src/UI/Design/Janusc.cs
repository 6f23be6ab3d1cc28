/*
 * Provides design-time editing UI for docking panels: a property grid with switchable views, a
 * dialog that sets panels' auto-hide or closed flags through a checked tree, and a form for
 * editing tab pages. In PanelPropertiesControl, setting Panel or picking a view command sets View,
 * which wraps the panel in a new PanelTypeDescriptor so the grid shows only that view's properties
 * while edits go to the real panel. PanelStateDialog builds its tree when it becomes visible,
 * keeps parent and child checks consistent under the mlocked guard, and writes checks back to the
 * panels only when closed with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Design
{
	/// <summary>
	/// Hosts a property grid for one panel, a command bar whose command keys act as view names, and
	/// two labels that show the selected property's name and description.
	/// </summary>
	internal class PanelPropertiesControl : UserControl
	{

		#region Variables
		private IContainer components;
		private UICommandBar cmdShow;
		private UIRebar rebarTop;
		private System.Windows.Forms.ImageList imgCommands;
		private UIPanel pnlProperties;
		private UIPanelInnerContainer pnlPropertiesContainer;
		private UIPanelGroup grpPanels;
		private UIPanel pnlDescription;
		private UIPanelInnerContainer pnlDescriptionContainer;
		private System.Windows.Forms.PropertyGrid pgProperties;
		private System.Windows.Forms.Label lblDescription0;
		private System.Windows.Forms.Label lblDescription1;
		/// <summary>
		/// Panel being edited; while null the grid shows nothing.
		/// </summary>
		private UIPanelBase mPanel;
		private UIPanelManager panelManager;
		private UICommandManager commandManager;
		/// <summary>
		/// Current view key, also handed to PanelTypeDescriptor to choose which properties appear.
		/// </summary>
		private string mView;
		#endregion Variables


		#region Metodos
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		//
		// Ejecuta el nuevo modo de visualización

		private void ActivateViewMode(object sender, CommandEventArgs e)
		{
			// The command key is used directly as the view name, so keys must match the names View
			// and PanelTypeDescriptor test for.
			this.SetView(e.Command.Key);
		}

		//
		// Establecer la consideración visual

		private void SetView(string pView)
		{
			// Acts like a radio group: only the command whose key matches is checked. If no key
			// matches, every command is unchecked but the view is still applied.
			foreach (UICommand command in this.cmdShow.Commands)
			{
				if (command.Key == pView)
				{
					command.Checked = InheritableBoolean.True;
					continue;
				}
				command.Checked = InheritableBoolean.False;
			}
			this.View = pView;
		}

		private void OnPropertyGridSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			// Category rows and other non-property items carry no descriptor to show, so the
			// labels are blanked instead.
			if (e.NewSelection.GridItemType == GridItemType.Property)
			{
				this.lblDescription0.Text = e.NewSelection.PropertyDescriptor.Name;
				this.lblDescription1.Text = e.NewSelection.PropertyDescriptor.Description;
				return;
			}
			this.lblDescription0.Text = "";
			this.lblDescription1.Text = "";
		}
		#endregion Metodos
		



		#region Propiedades
		private string View
		{
			get
			{
				return this.mView;
			}
			set
			{
				this.mView = value;
				this.pgProperties.SelectedObject = null;
				// Example: "Appearance" gives a categorized grid that is then collapsed; "All"
				// gives alphabetical order; any other key, such as "Behavior", gives NoSort, so
				// rows keep the order the descriptor added them.
				if (this.mView == "Appearance")
				{
					this.pgProperties.PropertySort = PropertySort.Categorized;
				}
				else if (this.mView == "All")
				{
					this.pgProperties.PropertySort = PropertySort.Alphabetical;
				}
				else
				{
					try
					{
						this.pgProperties.PropertySort = PropertySort.NoSort;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.ToString());
					}
				}
				// Runs last, so the new descriptor is built after mView and PropertySort are both
				// set.
				this.UpdateGridProperties();
			}
		}

		private void UpdateGridProperties()
		{
			if (this.mPanel != null)
			{
				// A new descriptor is made on each call so it carries the current view; the grid
				// reads properties through it rather than from the panel directly.
				this.pgProperties.SelectedObject = new PanelTypeDescriptor(this.mPanel, this.mView);
				if (this.pgProperties.PropertySort == PropertySort.Categorized)
				{
					this.pgProperties.CollapseAllGridItems();
					return;
				}
			}
			else
			{
				this.pgProperties.SelectedObject = null;
			}
		}
		#endregion Property
		

		#region Acceso
		internal UIPanelBase Panel
		{
			get
			{
				return this.mPanel;
			}
			set
			{
				// Reassigning the same panel does nothing; a different panel always resets the
				// view to "Appearance", which rebuilds the grid.
				if (this.mPanel != value)
				{
					this.mPanel = value;
					this.SetView("Appearance");
				}
			}
		}
		#endregion Acceso


	}

















	/// <summary>
	/// Wraps a panel for a property grid. Most queries forward to TypeDescriptor for the panel, but
	/// the class name is reported as "UIPanel", there is no default property, the property list is
	/// filtered by view, and GetPropertyOwner returns the panel so grid edits are applied to it.
	/// </summary>
	internal class PanelTypeDescriptor : ICustomTypeDescriptor
	{
		private UIPanelBase mPanel;
		private string mView;

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this.mPanel);
		}

		String ICustomTypeDescriptor.GetClassName()
		{
			return "UIPanel";
		}
		String ICustomTypeDescriptor.GetComponentName()
		{
			return this.mPanel.Name;
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this.mPanel);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this.mPanel);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}
		Object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this.mPanel, editorBaseType);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this.mPanel, attributes);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this.mPanel);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored; the same view-filtered list is returned.
			return this.GetProperties();
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return this.GetProperties();
		}

		private PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this.mPanel);
			// Starts empty and is filled in the order the views add names, which is the order a
			// NoSort grid shows.
			PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);
			if (this.mView == "Behavior")
			{
				// If adding fails, the error is shown in a message box and the descriptors added
				// so far are returned.
				try
				{
					propertyDescriptorCollection.Add(properties["AllowResize"]);
					propertyDescriptorCollection.Add(properties["AllowPanelDrag"]);
					propertyDescriptorCollection.Add(properties["AllowPanelDrop"]);
					propertyDescriptorCollection.Add(properties["CaptionDoubleClickAction"]);
					propertyDescriptorCollection.Add(properties["UseActiveCaptionStyle"]);
					return propertyDescriptorCollection;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.ToString());
					return propertyDescriptorCollection;
				}
			}
			if (this.mView == "Appearance")
			{
				propertyDescriptorCollection.Add(properties["CaptionVisible"]);
				propertyDescriptorCollection.Add(properties["InfoText"]);
				propertyDescriptorCollection.Add(properties["TextAlignment"]);
				propertyDescriptorCollection.Add(properties["ImageAlignment"]);
				propertyDescriptorCollection.Add(properties["InfoTextAlignment"]);
				propertyDescriptorCollection.Add(properties["CaptionDisplayMode"]);
				propertyDescriptorCollection.Add(properties["CaptionHeight"]);
				propertyDescriptorCollection.Add(properties["AutoHideTabDisplay"]);
				propertyDescriptorCollection.Add(properties["AutoHideButtonVisible"]);
				propertyDescriptorCollection.Add(properties["CloseButtonVisible"]);
				propertyDescriptorCollection.Add(properties["ImageIndex"]);
				propertyDescriptorCollection.Add(properties["Image"]);
				propertyDescriptorCollection.Add(properties["Icon"]);
				propertyDescriptorCollection.Add(properties["LargeImageIndex"]);
				propertyDescriptorCollection.Add(properties["LargeImage"]);
				propertyDescriptorCollection.Add(properties["LargeIcon"]);
				propertyDescriptorCollection.Add(properties["BorderCaption"]);
				propertyDescriptorCollection.Add(properties["BorderCaptionColor"]);
				propertyDescriptorCollection.Add(properties["BorderPanel"]);
				propertyDescriptorCollection.Add(properties["BorderPanelColor"]);
				propertyDescriptorCollection.Add(properties["CaptionStyle"]);
				propertyDescriptorCollection.Add(properties["CaptionFormatStyle"]);
				propertyDescriptorCollection.Add(properties["ActiveCaptionFormatStyle"]);
				propertyDescriptorCollection.Add(properties["InfoTextFormatStyle"]);
				// Only a UIPanel, not a group, gets the inner-area style properties.
				if (this.mPanel is UIPanel)
				{
					propertyDescriptorCollection.Add(properties["InnerAreaStyle"]);
					propertyDescriptorCollection.Add(properties["InnerContainerFormatStyle"]);
				}
				return propertyDescriptorCollection;
			}
			// "All" returns the panel's full collection unfiltered; any unrecognised view returns
			// the empty collection.
			if (this.mView == "All")
			{
				return properties;
			}
			return propertyDescriptorCollection;
		}
		Object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this.mPanel;
		}
	}



















	internal partial class PanelStateDialog : Form
	{	
		private System.Windows.Forms.ImageList imgFloating;
		private System.Windows.Forms.TreeView tvwPanels;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private IContainer components;
		private UIPanelManager manager;
		/// <summary>
		/// Chooses which flag the checkboxes read and write: AutoHide when true, Closed when false.
		/// Set by the two show methods.
		/// </summary>
		private bool mIsAutoHidden;
		/// <summary>
		/// Set while code itself changes Checked, so OnTreeViewAfterCheck does not cascade during
		/// loading or its own propagation.
		/// </summary>
		private bool mlocked;




		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		internal DialogResult ShowDialog(UIPanelManager p)
		{
			this.Text = "Auto Hide Panels";
			// Clearing the nodes makes OnFormVisibleChanged rebuild the tree from the newly
			// supplied manager.
			this.tvwPanels.Nodes.Clear();
			this.manager = p;
			this.mIsAutoHidden = true;
			if (base.ShowDialog() == DialogResult.OK)
			{
				// Flags are written back only on OK; Cancel leaves every panel unchanged.
				this.SavePanelsState(this.tvwPanels.Nodes);
				return DialogResult.OK;
			}
			return DialogResult.Cancel;
		}

		internal DialogResult ShowClosedDialog(UIPanelManager p)
		{
			this.Text = "Closed Panels";
			this.tvwPanels.Nodes.Clear();
			this.manager = p;
			this.mIsAutoHidden = false;
			if (base.ShowDialog() == DialogResult.OK)
			{
				this.SavePanelsState(this.tvwPanels.Nodes);
				return DialogResult.OK;
			}
			return DialogResult.Cancel;
		}
		private void SavePanelsState(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				// Child panels are written before their parent.
				this.SavePanelsState(node.Nodes);
				UIPanelBase uIPanelBase = (UIPanelBase)node.Tag;
				if (this.mIsAutoHidden)
				{
					uIPanelBase.AutoHide = node.Checked;
				}
				else
				{
					uIPanelBase.Closed = node.Checked;
				}
			}
		}

		private void LoadTreeNodes(TreeNodeCollection nodes, UIPanelCollection panels)
		{
			foreach (UIPanelBase uIPanelBase in panels)
			{
				TreeNode treeNode = new TreeNode(this.GetPanelText(uIPanelBase));
				treeNode.Tag = uIPanelBase;
				if (uIPanelBase is UIPanelGroup)
				{
					UIPanelGroup uIPanelGroup = (UIPanelGroup)uIPanelBase;
					// Image index 1 marks a group, 0 a single panel.
					treeNode.ImageIndex = 1;
					// In auto-hide mode a static group's children get no nodes, so they are
					// neither shown nor written back; in closed mode every group is expanded.
					if (!uIPanelGroup.StaticGroup || !this.mIsAutoHidden)
					{
						this.LoadTreeNodes(treeNode.Nodes, uIPanelGroup.Panels);
					}
				}
				else
				{
					treeNode.ImageIndex = 0;
				}
				if (this.mIsAutoHidden)
				{
					treeNode.Checked = uIPanelBase.AutoHide;
				}
				else
				{
					treeNode.Checked = uIPanelBase.Closed;
				}
				treeNode.Expand();
				nodes.Add(treeNode);
			}
		}

		private void OnFormVisibleChanged(object sender, System.EventArgs e)
		{
			if (base.Visible)
			{
				// The tree is built once per show, under the lock so setting Checked during
				// loading does not trigger propagation.
				if (this.tvwPanels.Nodes.Count == 0)
				{
					this.mlocked = true;
					this.LoadTreeNodes(this.tvwPanels.Nodes, this.manager.Panels);
					this.mlocked = false;
				}
			}
		}

		private void CheckUncheckChildrenPanels(TreeNodeCollection nodes, bool value)
		{
			foreach (TreeNode treeNode in nodes)
			{
				treeNode.Checked = value;
				this.CheckUncheckChildrenPanels(treeNode.Nodes, value);
			}
		}

		/// <summary>
		/// A parent is checked only when all its children are, then the rule repeats up to the
		/// root. Example: with two children, unchecking one unchecks the parent and every ancestor
		/// above it.
		/// </summary>
		private void UpdateCheckedStateParentNode(TreeNode n)
		{
			if (n != null)
			{
				bool @checked = true;
				foreach (TreeNode treeNode in n.Nodes)
				{
					if (!treeNode.Checked)
					{
						@checked = false;
						break;
					}
				}
				n.Checked = @checked;
				this.UpdateCheckedStateParentNode(n.Parent);
			}
		}

		private void OnTreeViewAfterCheck(object sender, TreeViewEventArgs e)
		{
			// The lock prevents the AfterCheck events raised by the changes below from re-entering
			// this handler.
			if (!this.mlocked)
			{
				this.mlocked = true;
				// Checking a group checks all its descendants; unchecking it clears them.
				this.CheckUncheckChildrenPanels(e.Node.Nodes, e.Node.Checked);
				this.UpdateCheckedStateParentNode(e.Node.Parent);
				this.mlocked = false;
			}
		}
	}
	/// <summary>
	/// Dialog around a collection page for tab pages; changes are applied only through OK.
	/// </summary>
	internal class TabPagesDesigner : Form
	{
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components;
		private Janusf collectionPage;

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
			this.collectionPage = new Janusf();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			base.SuspendLayout();
			this.collectionPage.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.collectionPage.Font = new System.Drawing.Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.collectionPage.Name = "collectionPage";
			this.collectionPage.Size = new System.Drawing.Size(504, 344);
			this.collectionPage.SetTab(null);
			this.collectionPage.TabIndex = 0;
			this.btnOK.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(328, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.OnOkClick);
			this.btnCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(416, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.OnCancelClick);
			base.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			base.ClientSize = new System.Drawing.Size(504, 381);
			base.Controls.AddRange(new System.Windows.Forms.Control[]
			{
				this.btnCancel,
				this.btnOK,
				this.collectionPage
			});
			base.Name = "TabPagesDesigner";
			this.Text = "TabPagesDesigner";
			base.ResumeLayout(false);
		}

		private void OnOkClick(object sender, System.EventArgs e)
		{
			// Changes are applied before closing; Cancel closes without calling ApplyChanges.
			this.collectionPage.ApplyChanges();
			base.Close();
		}

		private void OnCancelClick(object sender, System.EventArgs e)
		{
			base.Close();
		}
	}
}
