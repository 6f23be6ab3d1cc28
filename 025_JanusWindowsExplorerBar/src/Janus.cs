/*
 * Declares shared enums and interfaces for an explorer-bar control, two small dialog forms and a
 * designer control that edits the bar's stored layouts as a tree. The host assigns a bar to the
 * editor through IExplorerBarEditor, which rebuilds the tree from the bar's current layout and its
 * Layouts collection. Each tree or toolbar action changes those collections, rebuilds the tree and
 * reselects a node. Selection then drives the property grid and which buttons are enabled.
 * Choosing a layout, or a draft, raises CloseRequested through the control's event list so the
 * host can close the editor.
 */
#region Imports

using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Runtime;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using Janus.Windows.ExplorerBar;

#endregion

namespace Janus.Windows.ExplorerBar
{
	#region enums

	internal enum ToggleState
	{
		Off,
		On
	}

	internal enum ScrollDirection
	{
		Up,
		Down
	}

	internal enum HitTestArea
	{
		None,
		Header,
		Item,
		Container,
		ScrollButton
	}

	internal enum PaintPart
	{
		Background,
		Header,
		HeaderText,
		Item,
		ItemText,
		Image,
		Border
	}

	internal enum AnimationStage
	{
		None,
		Expanding,
		Collapsing,
		Done
	}
	#endregion

	internal interface IExplorerBarProvider
	{
		ExplorerBar ExplorerBar { get; }
	}
}

namespace Janus.Windows.ExplorerBar.Design
{
	internal interface IExplorerBarEditor
	{
		ExplorerBar ExplorerBar { get; set; }

		/// <summary>
		/// A true result means the editor's changes were accepted; the layouts editor always
		/// returns true because its actions change the bar at once.
		/// </summary>
		bool ApplyChanges();

		event EventHandler CloseRequested;
	}

    [Flags]
	internal enum DesignerButtons
	{
		None = 0,
		Refresh = 1,
		Cancel = 2,
		Ok = 4,
		Apply = 8,
		New = 16,
		All = 63
	}

	internal interface IDesignerPage
	{
		object SelectedObject { set; }

		bool IsButtonVisible(DesignerButtons A_0);

		Image Image { set; }

		event EventHandler ContentChanged;
	}

	internal class AboutForm : Form
	{
		private Panel panel1;
		private Label label1;
		private Label label2;
		private PictureBox logoPictureBox;
		private Label licenseLabel;
		private Label label3;
		private Label userNameLabel;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label companyLabel;
		private Label productKeyLabel;
		private Label label7;
		private Button closeButton;
		private Label label8;
		private Label label9;
		private Label versionLabel;
		private Panel licensePanel;
		private Panel registrationPanel;
		private Panel panel2;
		private Container components;

		protected override void Dispose(bool A_0)
		{
			if (A_0 && components != null)
			{
				components.Dispose();
			}
			base.Dispose(A_0);
		}

		[STAThread]
		private static void Main()
		{
			// Lets the about form run as a standalone application.
			Application.Run(new AboutForm());
		}

		protected override void OnLoad(EventArgs A_0)
		{
			base.OnLoad(A_0);
			// The version text is filled on load, so it is set for both ShowAbout overloads.
			versionLabel.Text = ExplorerBar.GetExplorerBarVersion();
		}

		internal void ShowAbout(ExplorerBar A_0)
		{
			RegistryKey key;
			// Any failure while reading the registry is swallowed, and the labels keep their
			// previous text. If the key is missing, OpenSubKey returns null and the first GetValue
			// throws.
			try
			{
				key = Registry.LocalMachine.OpenSubKey("Software\\Janus Systems\\Windows Forms Controls For .Net\\Janus Bars");
				userNameLabel.Text = (string) key.GetValue("UserName", "");
				companyLabel.Text = (string) key.GetValue("Company", "");
				productKeyLabel.Text = (string) key.GetValue("ProductKey", "");
			}
			catch
			{
			}
			ExplorerBarLicenseProvider.br license = A_0.ai();
			// Only one of the two panels stays visible, and the client height shrinks by the
			// hidden panel's height so no blank band is left.
			if (license == null)
			{
				licensePanel.Visible = false;
				registrationPanel.Visible = true;
				Size clientSize = ClientSize;
				clientSize.Height -= licensePanel.Height;
				ClientSize = clientSize;
			}
			else
			{
				licensePanel.Visible = true;
				licenseLabel.Text = license.j();
				registrationPanel.Visible = false;
				Size clientSize = ClientSize;
				clientSize.Height -= registrationPanel.Height;
				ClientSize = clientSize;
			}
			ShowDialog();
		}

		internal void ShowAbout(string A_0)
		{
			// Shows the given text in place of the license lookup and always hides the
			// registration panel.
			licensePanel.Visible = true;
			licenseLabel.Text = A_0;
			registrationPanel.Visible = false;
			Size clientSize = ClientSize;
			clientSize.Height -= registrationPanel.Height;
			ClientSize = clientSize;
			ShowDialog();
		}

		private void OnCloseClick(object A_0, EventArgs A_1)
		{
			Close();
		}
	}

	internal class LayoutNameForm : Form
	{
		private TextBox nameTextBox;
		private Label nameLabel;
		private Button okButton;
		private Button cancelButton;

		public string LayoutName
		{
			get
			{
				return nameTextBox.Text;
			}
			set
			{
				nameTextBox.Text = value;
			}
		}

		/// <summary>
		/// Both buttons only close the form; callers read ShowDialog's result to tell OK from
		/// Cancel.
		/// </summary>
		private void OnOkClick(object A_0, EventArgs A_1)
		{
			Close();
		}

		private void OnCancelClick(object A_0, EventArgs A_1)
		{
			Close();
		}
	}
}

namespace Janus.Windows.ExplorerBar.Design
{
	internal class LayoutsEditorControl : System.Windows.Forms.UserControl, IExplorerBarEditor
	{
        private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton openButton;
		private System.Windows.Forms.ToolBarButton saveButton;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		private System.Windows.Forms.TreeView layoutTree;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Windows.Forms.Button addChildButton;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Button copyButton;
		private System.Windows.Forms.Button saveCurrentButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button newButton;
		private System.Windows.Forms.Button selectButton;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private ExplorerBar explorerBar;

		/// <summary>
		/// Static key object under which CloseRequested handlers are stored in the control's Events
		/// list.
		/// </summary>
		private static object CloseRequestedEvent = new object();

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		ExplorerBar IExplorerBarEditor.ExplorerBar
		{
			get
			{
				return explorerBar;
			}
			set
			{
				// The tree is rebuilt only when a different bar is assigned; reassigning the same
				// bar does nothing.
				if (value != explorerBar)
				{
					explorerBar = value;
					RefreshTree();
				}
			}
		}

		bool IExplorerBarEditor.ApplyChanges()
		{
			return true;
		}

		private void RefreshTree()
		{
			// When the bar has no current layout, a snapshot from GetLayout is shown as the first,
			// preselected node. Save Current is enabled only in that case, so the unsaved settings
			// can be stored.
			layoutTree.Nodes.Clear();
			ExplorerBarLayout currentLayout = explorerBar.CurrentLayout;
			if (currentLayout == null)
			{
				currentLayout = explorerBar.GetLayout();
				System.Windows.Forms.TreeNode tn = CreateNode(currentLayout);
				tn.ImageIndex = 3;
				tn.SelectedImageIndex = 3;
				layoutTree.Nodes.Add(tn);
				saveCurrentButton.Enabled = true;
				layoutTree.SelectedNode = tn;
			}
			else
			{
				saveCurrentButton.Enabled = false;
			}
			// Top-level layouts are appended in collection order; CreateNode adds their children
			// recursively.
			foreach (ExplorerBarLayout layout in explorerBar.Layouts)
			{
				layoutTree.Nodes.Add(CreateNode(layout));
			}
			// Reselects the current layout after a rebuild, because clearing the nodes drops the
			// previous selection.
			if (explorerBar.CurrentLayout != null)
			{
				SelectLayout(explorerBar.CurrentLayout);
			}
			layoutTree.Focus();
			UpdateButtons();
		}

		private System.Windows.Forms.TreeNode CreateNode(ExplorerBarLayout A_0)
		{
			// A layout not in any collection is labelled "Draft"; otherwise the label shows its
			// index and key, e.g. index 0 with key "Main" gives "[0] - 'Main'".
			string str = "";
			if (A_0.LayoutCollection == null)
			{
				str = "Draft";
			}
			else
			{
				object[] value = new object[] { "[", A_0.LayoutCollection.IndexOf(A_0), "] - '", A_0.Key, "'" };
				str = string.Concat(value);
			}
			// Image index 2 is the default, and 3 is used when hz is true. Every node is expanded,
			// so the whole hierarchy is visible after a refresh.
			System.Windows.Forms.TreeNode tn = new System.Windows.Forms.TreeNode(str, 2, 2);
			if (A_0.hz)
			{
				tn.SelectedImageIndex = 3;
				tn.ImageIndex = 3;
			}
			tn.Tag = A_0;
			foreach (ExplorerBarLayout layout in A_0.ChildLayouts)
			{
				tn.Nodes.Add(CreateNode(layout));
			}
			tn.Expand();
			return tn;
		}

		private void OnRemoveClick(object A_0, EventArgs A_1)
		{
			if (layoutTree.SelectedNode != null)
			{
				System.Windows.Forms.TreeNode node = layoutTree.SelectedNode;
				ExplorerBarLayout layout = (ExplorerBarLayout) node.Tag;
				// A layout without a collection, such as the draft, cannot be removed; the tree is
				// still rebuilt.
				if (layout.LayoutCollection != null)
				{
					layout.LayoutCollection.Remove(layout);
				}
				RefreshTree();
				UpdateButtons();
			}
		}

		private void OnSaveCurrentClick(object A_0, EventArgs A_1)
		{
			LayoutNameForm nameForm = new LayoutNameForm();
			nameForm.LayoutName = "";
			// Continues only when the name dialog returns OK.
			if (nameForm.ShowDialog() == DialogResult.OK)
			{
				// The snapshot is added to the collection before its key is set.
				ExplorerBarLayout layout = explorerBar.GetLayout();
				explorerBar.Layouts.Add(layout);
				try
				{
					layout.Key = nameForm.LayoutName;
				}
				catch
				{
					// If the typed name is rejected, the first free "LayoutN" key is used instead.
					// With Layout1 and Layout2 taken, the loop stops at 3 and gives "Layout3".
					int i = 1;
					for (; explorerBar.Layouts.Contains("Layout" + i); i++)
					{
					}
					layout.Key = "Layout" + i;
				}
				explorerBar.CurrentLayout = layout;
				RefreshTree();
			}
			nameForm.Dispose();
		}

		private void OnTreeKeyDown(object A_0, KeyEventArgs A_1)
		{
			if (A_1.KeyCode == Keys.Delete)
			{
				// Delete in the tree acts like the Remove button.
				OnRemoveClick(null, EventArgs.Empty);
			}
		}

		private void OnCopyClick(object A_0, EventArgs A_1)
		{
			try
			{
				System.Windows.Forms.TreeNode node = layoutTree.SelectedNode;
				if (node != null)
				{
					ExplorerBarLayout layout = (ExplorerBarLayout) node.Tag;
					// The current layout is updated first so the copy is taken from its latest
					// state.
					if (layout == explorerBar.CurrentLayout)
					{
						layout.Update();
					}
					ExplorerBarLayout layout2 = layout.CloneLayout(true);
					layout2.Key = "CopyOf" + layout.Key;
					// A taken copy name gets the first free number appended. If "CopyOfMain" and
					// "CopyOfMain1" exist, the result is "CopyOfMain2".
					if (layout.LayoutCollection.Contains(layout2.Key))
					{
						int i = 1;
						for (; layout.LayoutCollection.Contains(layout2.Key + i); i++)
						{
						}
						layout2.Key += i;
					}
					layout.LayoutCollection.Add(layout2);
					// The copy becomes the current layout before the tree is rebuilt, so
					// RefreshTree selects it.
					explorerBar.CurrentLayout = layout2;
					RefreshTree();
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.ToString());
			}
		}

		private void OnSelectClick(object A_0, EventArgs A_1)
		{
			try
			{
				System.Windows.Forms.TreeNode node = layoutTree.SelectedNode;
				if (node != null)
				{
					ExplorerBarLayout layout = (ExplorerBarLayout) node.Tag;
					// Choosing the draft keeps the bar as it is and only asks the host to close.
					if (layout.LayoutCollection == null)
					{
						OnCloseRequested(EventArgs.Empty);
					}
					else
					{
						// With no current layout, switching overwrites settings that were never
						// saved, so the user must confirm. Otherwise the outgoing layout is
						// updated before it is replaced.
						if (explorerBar.CurrentLayout == null)
						{
							if (MessageBox.Show("You are about to select a layout that will overwrite all the settings that you may have set in the control.\n\rTo save the current layout in the Layouts Collection of the control, cancel this operation and click in the 'Save Current Layout' button.\n\rDo you want to continue?", "ExplorerBar Control", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
							{
								return;
							}
						}
						else
						{
							explorerBar.CurrentLayout.Update();
						}
						explorerBar.CurrentLayout = layout;
						OnCloseRequested(EventArgs.Empty);
					}
				}
			}
			catch (Exception exception)
			{
				MessageBox.Show(exception.ToString());
			}
		}

		private void OnTreeDoubleClick(object A_0, EventArgs A_1)
		{
			// A double-click selects only when selection is allowed, which mirrors the button's
			// enabled state.
			if (selectButton.Enabled)
			{
				OnSelectClick(selectButton, EventArgs.Empty);
			}
		}

		private void OnToolBarButtonClick(object A_0, ToolBarButtonClickEventArgs A_1)
		{
			if (A_1.Button == openButton)
			{
				if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
					using (Stream stream = openFileDialog.OpenFile())
					{
						// Loading a file can replace the bar's layouts, so the tree is rebuilt
						// afterwards.
						explorerBar.LoadLayoutFile(stream);
						stream.Close();
					}
					RefreshTree();
				}
			}
			else if (A_1.Button == saveButton && saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				// Writes the bar's layouts to the stream picked in the save dialog.
				Stream stream2 = saveFileDialog.OpenFile();
				explorerBar.SaveLayoutFile(stream2);
				stream2.Close();
			}
		}

		private void OnNewClick(object A_0, EventArgs A_1)
		{
			ExplorerBarLayout layout = new ExplorerBarLayout();
			// Picks the first "LayoutN" key not yet used among the top-level layouts.
			int i = 1;
			for (; explorerBar.Layouts.Contains("Layout" + i); i++)
			{
			}
			layout.Key = "Layout" + i;
			explorerBar.Layouts.Add(layout);
			RefreshTree();
			SelectLayout(layout);
		}

		event EventHandler IExplorerBarEditor.CloseRequested
		{
			add
			{
				base.Events.AddHandler(CloseRequestedEvent, value);
			}
			remove
			{
				base.Events.RemoveHandler(CloseRequestedEvent, value);
			}
		}

		private void OnCloseRequested(EventArgs A_0)
		{
			// Looks up the handlers stored under the static key and invokes them with this control
			// as sender, if any exist.
			EventHandler eventHandler = Events[CloseRequestedEvent] as EventHandler;
			if (eventHandler != null)
			{
				eventHandler(this, A_0);
			}
		}

		private void OnTreeAfterSelect(object A_0, TreeViewEventArgs A_1)
		{
			// Draft nodes, or no selection, clear the property grid, so only layouts held in a
			// collection can be edited there.
			if (layoutTree.SelectedNode == null || ((ExplorerBarLayout) layoutTree.SelectedNode.Tag).LayoutCollection == null)
			{
				propertyGrid.SelectedObject = null; 
			}
			else
			{
				propertyGrid.SelectedObject = layoutTree.SelectedNode.Tag;
			}
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			bool flag = layoutTree.SelectedNode != null;
			removeButton.Enabled = flag;
			selectButton.Enabled = flag;
			// The && keeps the Tag cast from running without a selection. Copy needs a collection
			// because the clone is added to the source's collection.
			copyButton.Enabled = flag && ((ExplorerBarLayout) layoutTree.SelectedNode.Tag).LayoutCollection != null;
			addChildButton.Enabled = flag;
		}

		private void OnAddChildClick(object A_0, EventArgs A_1)
		{
			if (layoutTree.SelectedNode != null)
			{
				ExplorerBarLayout layout = (ExplorerBarLayout) layoutTree.SelectedNode.Tag;
				ExplorerBarLayout layout2 = new ExplorerBarLayout();
				int i = 1;
				// Child keys only have to be unique within the selected layout's ChildLayouts, so
				// the numbering starts again at Layout1 under each parent.
				for (; layout.ChildLayouts.Contains("Layout" + i); i++)
				{
				}
				layout2.Key = "Layout" + i;
				layout.ChildLayouts.Add(layout2);
				RefreshTree();
				SelectLayout(layout2);
			}
		}

		private void SelectLayout(ExplorerBarLayout A_0)
		{
			// If no node holds the layout, the selection is cleared.
			layoutTree.SelectedNode = FindNode(layoutTree.Nodes, A_0);
		}

		private System.Windows.Forms.TreeNode FindNode(System.Windows.Forms.TreeNodeCollection A_0, ExplorerBarLayout A_1)
		{
			// Depth-first search that compares Tags by reference and returns the first match,
			// checking each node before its children.
			foreach (System.Windows.Forms.TreeNode node in A_0)
			{
				if ((ExplorerBarLayout) node.Tag == A_1)
				{
					return node;
				}
				System.Windows.Forms.TreeNode node2 = FindNode(node.Nodes, A_1);
				if (node2 != null)
				{
					return node2;
				}
			}
			return null;
		}
	}
}
