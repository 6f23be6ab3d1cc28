/*
 * Lists a grid's saved layouts as a tree and lets the user create, copy, delete, load, save and
 * activate them, editing the selected layout in a property grid. Assigning a different grid
 * through Janusc.Grid rebuilds the tree via UpdateControl, which each command that alters the
 * layout collections calls again afterwards, so nodes, whose Tag holds their GridEXLayout, stay in
 * step with the collections. When the grid has no current layout, an extra node built from
 * GetLayout is shown first. Changes raise DataChanged, and activating a layout raises
 * SelectedObjectChanged through the control's Events list.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX;

namespace Janus.Windows.GridEX.Design.Designer
{
	internal class Janusf : System.Windows.Forms.UserControl, Janusc
	{		
		//-----------------------------------------------------------------------------------------	
	
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton tbbOpen;
		private System.Windows.Forms.ToolBarButton tbbSaveAs;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.TreeView treeView1;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnNewLayout;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button btnDeleteLayout;
		private System.Windows.Forms.Button btnCreateChild;
		private System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnDefault;
		private System.Windows.Forms.Button btnSave;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		//-----------------------------------------------------------------------------------------	
		private GridEX grid;
		
		public event EventHandler DataChanged;
		
		//-----------------------------------------------------------------------------------------	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		//-----------------------------------------------------------------------------------------
		GridEX Janusc.Grid
		{
			get
			{
				return this.grid;
			}
			set
			{
				// Reassigning the same grid does nothing; a different one rebuilds the tree.
				if (this.grid != value)
				{
					this.grid = value;
					UpdateControl();
				}
			}
		}
		
		//-----------------------------------------------------------------------------------------
		bool Janusc.a()
		{
			// Always returns true.
			return true;
		}
		
		//-----------------------------------------------------------------------------------------
		private void UpdateControl()
		{
			// Rebuilds the whole tree from scratch; when there is no current layout, a node for
			// the grid's present settings comes first and is selected, and only then is Save
			// enabled.
			treeView1.Nodes.Clear();
			
			if (grid.CurrentLayout == null)
			{
				GridEXLayout l = grid.GetLayout();
				TreeNode t = this.CreateTreeNode(l);
				t.ImageIndex = 3;
				t.SelectedImageIndex = 3;
				treeView1.Nodes.Add(t);
				btnSave.Enabled = true;
				treeView1.SelectedNode = t;
			}
			else
			{
				btnSave.Enabled = false;
			}
			
			foreach (GridEXLayout l in grid.Layouts)
			{
				treeView1.Nodes.Add(CreateTreeNode(l));
			}
			// Otherwise the current layout's node is found and selected; UpdateMenuStatus then
			// matches the buttons to whatever ended up selected.
			if (grid.CurrentLayout != null) SelectTreeNode(grid.CurrentLayout);
			treeView1.Focus();
			
			UpdateMenuStatus();
		}
		
		/// <summary>
		/// Labels a layout by its position and key, e.g. the third layout with key Layout3 becomes
		/// "[2] - 'Layout3'"; a layout with no collection is labelled Draft. Children are added
		/// recursively and every node is left expanded.
		/// </summary>
		private TreeNode CreateTreeNode(GridEXLayout l)
		{
		
			string nodeKey = "";
			
			if (l.LayoutCollection == null)
			{
				nodeKey = "Draft";
			}
			else
			{
				nodeKey = "[" + l.LayoutCollection.IndexOf(l) + "] - '" + l.Key + "'";
			}
			
			TreeNode tn = new TreeNode(nodeKey, 2, 2);
			// Image 3 replaces the default image 2 when tp is set.
			if (l.tp)
			{
				tn.SelectedImageIndex = 3;
				tn.ImageIndex = 3;
			}
			tn.Tag = l;
			foreach (GridEXLayout l2 in l.ChildLayouts)
			{
				tn.Nodes.Add(CreateTreeNode(l2));
			}
			tn.Expand();
			return tn;
		}
		
		/// <summary>
		/// Adds a snapshot from GetLayout to the grid's Layouts and makes it current. If assigning
		/// the entered key throws, the first unused LayoutN is taken instead: with Layout1 and
		/// Layout2 present it becomes Layout3.
		/// </summary>
		private void SaveCurrentLayout_Click(object sender, System.EventArgs e)
		{
			Janus.Windows.GridEX.Design.Janusb dialog = new Janus.Windows.GridEX.Design.Janusb();
			dialog.a("");
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				GridEXLayout l = grid.GetLayout();
				grid.Layouts.Add(l);
				try
				{
					l.Key = dialog.b();
				}
				catch
				{
					int count = 1;
					while (grid.Layouts.Contains("Layout" + count))
					{
						count ++;
					}
					l.Key = "Layout" + count;
				}
				grid.CurrentLayout = l;
				UpdateControl();
				OnDataChanged(EventArgs.Empty);
			}
			// The dialog is disposed whether or not OK was chosen.
			dialog.Dispose();
		}
		
		private void CopyLayout_Click(object sender, System.EventArgs e)
		{
		 
			try
			{
				TreeNode tn = treeView1.SelectedNode;
				if (tn != null)
				{
					GridEXLayout layout = (GridEXLayout) tn.Tag;
					// The current layout is updated before it is cloned, as UseThis_Click also
					// does before switching.
					if (layout == grid.CurrentLayout)
					{
						layout.Update();
					}
					GridEXLayout newLayout = layout.CloneLayout(true);
					newLayout.Key = "CopyOf" + layout.Key;
					// A taken name gets the first free number appended: if CopyOfLayout1 exists,
					// it tries CopyOfLayout11, then CopyOfLayout12, and so on.
					if (layout.LayoutCollection.Contains(newLayout.Key))
					{
						int count = 1;
						while (layout.LayoutCollection.Contains(newLayout.Key + count)) 
                                   		{
                                        		count++;
                                		}
                                		newLayout.Key = newLayout.Key + count;
					}
					// The copy joins the source's own collection, so the copy of a child layout
					// stays a sibling under the same parent. The Copy button is disabled for a
					// node whose layout has no collection.
					layout.LayoutCollection.Add(newLayout);
					this.grid.CurrentLayout = newLayout;
					UpdateControl();
					OnDataChanged(EventArgs.Empty);
				}
			}
			catch (Exception exc)
			{
				// Any failure is shown in full in a message box rather than propagated.
				MessageBox.Show(exc.ToString());
			}
		}
		
		private void UseThis_Click(object sender, System.EventArgs e)
		{
			try
			{
				TreeNode tn = treeView1.SelectedNode;
				if (tn != null)
				{ 
					GridEXLayout l = (GridEXLayout) tn.Tag;
					// Choosing a layout with no collection changes nothing on the grid and only
					// raises SelectedObjectChanged.
					if (l.LayoutCollection == null)
					{
						this.OnSelectedObjectChanged(EventArgs.Empty);
					}
					else
					{
						// With no current layout the user is warned that the grid's settings will
						// be overwritten and may cancel; otherwise the current layout is updated
						// before it is replaced.
						if (grid.CurrentLayout == null)
						{
							if (MessageBox.Show("You are about to select a layout that will overwrite all the settings that you may have set in the control.\n\rTo save the current layout in the Layouts Collection of the control, cancel this operation and click in the 'Save Current Layout' button.\n\rDo you want to continue?",
								"GridEX Control", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
							{
								return;
							}
							OnDataChanged(EventArgs.Empty);
		
						}
						else
						{
							grid.CurrentLayout.Update();
						}
						
						// DataChanged is raised here only when a different layout becomes current.
						if (grid.CurrentLayout != l)
						{
							OnDataChanged(EventArgs.Empty);
						}
						grid.CurrentLayout= l;
						OnSelectedObjectChanged(EventArgs.Empty);
					}
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.ToString());
			}
		}
		
		private void treeView1_DoubleClick(object sender, System.EventArgs e)
		{
			// Double-click works only when a node is selected, the same rule that enables the
			// button.
			if (btnDefault.Enabled == true)
			{
				UseThis_Click(btnDefault, EventArgs.Empty);
			}
		}
		
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
		    
			// Both file streams are closed in finally blocks even if loading or saving throws;
			// only a load rebuilds the tree.
			if (e.Button == tbbOpen)
			{
				if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					Stream file = this.openFileDialog1.OpenFile();
					try
					{
						grid.LoadLayoutFile(file);
					}
					finally
					{
						file.Close();
					}
					UpdateControl();
					OnDataChanged(EventArgs.Empty);
				}
			}
			else if (e.Button == tbbSaveAs)
			{
				if (this.saveFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					Stream file = this.saveFileDialog1.OpenFile();
					try
					{
						grid.SaveLayoutFile(file);
					}
					finally
					{
						file.Close();
					}
					OnDataChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Picks the first unused LayoutN among root layouts: with Layout1 and Layout3 present,
		/// count stops at 2 and the key is Layout2.
		/// </summary>
		private void NewLayout_Click(object sender, System.EventArgs e)
		{
			GridEXLayout l = new GridEXLayout();
			int count = 1;
			while (grid.Layouts.Contains("Layout" + count))
			{
				count ++;
			}
			l.Key = "Layout" + count;
			grid.Layouts.Add(l);
			UpdateControl();	
			// Selects the new node after the rebuild, overriding the selection UpdateControl made.
			SelectTreeNode(l);
			OnDataChanged(EventArgs.Empty);
		}
		
		event EventHandler Janusc.SelectedObjectChanged
		{
			add
			{
				base.Events.AddHandler(Janusf.EventSelectedObjectChanged, value);
			}

			remove
			{
				base.Events.RemoveHandler(Janusf.EventSelectedObjectChanged, value);
			}
		}
		
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null) DataChanged(this, e);
		}
			
		private void OnSelectedObjectChanged(EventArgs e)
		{
			EventHandler eventHandler = (EventHandler) base.Events[EventSelectedObjectChanged];
			if (eventHandler != null) eventHandler(this, e);
		}
		//-----------------------------------------------------------------------------------------

		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// No selection, or a layout without a collection, clears the property grid, so only
			// stored layouts are edited there.
			if (treeView1.SelectedNode == null || ((GridEXLayout)treeView1.SelectedNode.Tag).LayoutCollection == null)
			{
				this.propertyGrid1.SelectedObject = null;
			}
			else
			{
				this.propertyGrid1.SelectedObject = treeView1.SelectedNode.Tag;
			}
			UpdateMenuStatus();
		}
		
		private void UpdateMenuStatus()
		{
			bool enabled = !(treeView1.SelectedNode == null);
			
			btnCreateChild.Enabled = enabled;
			btnDefault.Enabled = enabled;
			// The short-circuit keeps the Tag cast from running when nothing is selected; Copy
			// additionally needs a layout that belongs to a collection.
			btnCopy.Enabled = (enabled == true && ((GridEXLayout) treeView1.SelectedNode.Tag).LayoutCollection != null);
			btnDeleteLayout.Enabled = enabled;
		}
		
		private void CreateChild_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				GridEXLayout parent = (GridEXLayout) treeView1.SelectedNode.Tag;
				GridEXLayout child = new GridEXLayout();
				// The child starts with the parent's DataSource and DataMember, and its key is
				// unique only among that parent's children, so Layout1 can recur under different
				// parents.
				child.DataSource = parent.DataSource;
				child.DataMember = parent.DataMember;
				int count = 1;
				while (parent.ChildLayouts.Contains("Layout" + count))
				{
					++count;
				}
				child.Key = "Layout" + count;
				parent.ChildLayouts.Add(child);
				UpdateControl();
				SelectTreeNode(child);
				OnDataChanged(EventArgs.Empty);
			}
		}
		
		private void SelectTreeNode(GridEXLayout l)
		{
			treeView1.SelectedNode = FindTreeNode(treeView1.Nodes, l);
		}
		
		/// <summary>
		/// Depth-first search comparing each node's Tag by reference, descending into children;
		/// returns null if the layout is absent, leaving nothing selected.
		/// </summary>
		private TreeNode FindTreeNode(TreeNodeCollection coll, GridEXLayout l)
		{
			foreach (TreeNode tn in coll)
			{
				if ((GridEXLayout) tn.Tag == l)
				{
					return tn;
				}
				else
				{
					TreeNode res = FindTreeNode(tn.Nodes, l);
					if (res != null)
					{
						return res;
					}
				}
			}
			return null;
		}
		
		private void propertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			OnDataChanged(EventArgs.Empty);
		}
		
		private void DeleteLayout_Click(object sender, System.EventArgs e)
		{
			if (treeView1.SelectedNode != null)
			{
				TreeNode tn = treeView1.SelectedNode;
				GridEXLayout l = (GridEXLayout) tn.Tag;
				// A layout without a collection is not removed; the tree is only rebuilt.
				if (l.LayoutCollection != null)
				{
					l.LayoutCollection.Remove(l);
				}
				UpdateControl();
				UpdateMenuStatus();
				OnDataChanged(EventArgs.Empty);
			}
		}
		
		private void treeView1_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Delete key acts as the Delete button; the handler itself checks for a selection.
			if (e.KeyCode == Keys.Delete)
			{
				DeleteLayout_Click(null, EventArgs.Empty);
			}
		}
		
		/// <summary>
		/// Key under which SelectedObjectChanged handlers are stored in the Events list.
		/// </summary>
		private static object EventSelectedObjectChanged = new object();
	}
}
