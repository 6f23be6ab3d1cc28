/*
 * Presents one grid in a tree of its layout, tables, column and group collections, styles,
 * drop-downs and navigator panels, and hosts an editing page for the selected node to the right of
 * a splitter. The host sets the designer and the grid through the IDesignerTabControl interface; setting the grid
 * fills the layout combo and the tree and selects the root node. Tree selection sets
 * SelectedObject, which picks a page type and swaps it in through CurrentPage. Leaving a page
 * first requires its CommitChanges to succeed, and page events are forwarded as DataChanged or
 * trigger a tree rebuild.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;

using System.Drawing;
using System.Windows.Forms;

using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.EditControls;

using Janus.Web.GridEX.Designer.Internal;
using System.Web.UI.Design;

namespace Janus.Web.GridEX.Designer.Design.Designer
{
	/// <summary>
	/// Shows the structure of the grid as a tree and the editing page of the selected item.
	/// </summary>
    [ToolboxItem(false)]
	internal class JNSAP : System.Windows.Forms.UserControl, IDesignerTabControl
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblLayoutSelect;
		private System.Windows.Forms.ComboBox cbLayoutSelect;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Label lblCurrentStructure;
		private System.Windows.Forms.Panel pnlStructure;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Splitter splitter;
		private System.Windows.Forms.TreeView tvStructure;

		/// <summary>
		/// Supplies the data source, data member and design-time HTML refresh used when the layout
		/// changes.
		/// </summary>
		private Janus.Web.GridEX.Design.GridEXDesigner designer;
		private GridEX grid;

		/// <summary>
		/// Tag of the selected tree node; it decides which page type CurrentPage holds.
		/// </summary>
		private object selectedObject = null;
		/// <summary>
		/// Page shown in pnlMain; at most one is subscribed to and hosted at a time.
		/// </summary>
		private IGridEXDesignerItem currentPage = null;

		public event System.EventHandler DataChanged;
		
		internal JNSAP()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		///<summary>
		///Occurs when some data has been changed within the tab
		///</summary> 
		protected virtual void OnDataChanged(EventArgs e)
		{
			if (DataChanged != null)
			{
				DataChanged(this, e);
			}
		}

		#region IDesignerTabControl Members

		Janus.Web.GridEX.Design.GridEXDesigner IDesignerTabControl.GridEXDesigner
		{
			get {return designer;}
			set {designer = value;}
		}


		GridEX IDesignerTabControl.GridEX
		{
			get {return grid;}
			set
			{
				// Rebuilding only on a real change keeps a repeated assignment from discarding the
				// open page and the tree selection.
				if (grid != value)
				{
					grid = value;
					ShowGrid();
				}
			}
		}

		/// <summary>
		/// With no page open there is nothing to commit, so this reports success.
		/// </summary>
		bool IDesignerTabControl.CommitChanges()
		{
			return currentPage == null || currentPage.CommitChanges();
		}
		#endregion

		/// <summary>
		/// Does nothing unless the grid's site offers IComponentChangeService.
		/// </summary>
		private void NotifyLayoutChanged()
		{
			System.ComponentModel.Design.IComponentChangeService service = (System.ComponentModel.Design.IComponentChangeService) ((System.Web.UI.Control) grid).Site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
			
			if (service != null)
			{			
				// Captured before the change notification because OnComponentChanged can clear
				// DataMember; if it ends up empty while it was set before, the old value is
				// written back through the designer.
				string existingGroupDataMember = grid.DataMember;
				service.OnComponentChanged(grid, null, null, null);

				// The DataMember could change upon (re)creating the Layouts.
				if (grid.DataMember.Length == 0 && existingGroupDataMember.Length > 0)
				{
					designer.DataMember = existingGroupDataMember;
				}

				// Update the design-time HTML.
				designer.UpdateDesignTimeHtml(true);
			}		
		}

		/// <summary>
        /// Adds the root layout, and recursively adds the child layouts
		/// </summary>
		private void LoadLayouts()
		{
			ArrayList list = new ArrayList();
			// First entry carries no layout, so choosing it in the combo is ignored by the
			// selection handler.
			list.Add(new ComboItem(null, StringDecoder.Decode("ᒑᓗᓘᓗᓎᒒ")));
			
			// Add Each Layout, and child Layouts recursivly
			object existing = null;
			this.AddLayouts(list, grid.Layouts, 0);			
			
			// Setting DataSource and SelectedItem raise SelectedIndexChanged; the handler ignores
			// the entry without a layout and the entry that already matches CurrentLayout, so
			// filling the combo does not switch layouts.
			cbLayoutSelect.DataSource = list;
			foreach (object item in cbLayoutSelect.Items)
			{
				existing = ((ComboItem) item).Value;
				if (existing != null && existing is GridEXLayout && (GridEXLayout) existing == grid.CurrentLayout)
				{
					cbLayoutSelect.SelectedItem = item;
					break;
				}
			}
		}

		private void AddLayouts(ArrayList list, GridEXLayoutCollection layouts, int depth)
		{
			foreach (GridEXLayout layout in layouts)
			{
				// Indents three spaces per nesting level: a child of a root layout (depth 1)
				// starts with 3 spaces, a grandchild with 6. The index is the position within its
				// own parent collection, not in the flat list.
				list.Add(new ComboItem(layout, new string(' ', depth * 3) + GetLayoutText(layouts.IndexOf(layout), layout)));
				AddLayouts(list, layout.ChildLayouts, depth + 1);				
			}
		}
		
		private string GetLayoutText(int index, GridEXLayout layout)
		{
			// Text is the layout's index and its Key set between fixed decoded pieces.
			return StringDecoder.Decode("ᓄ") + index + StringDecoder.Decode("ᓆᒉᒖᒉᒐ") + layout.Key + StringDecoder.Decode("ᒐ");
		}

		private void ShowGrid()
		{
			// A drop-down grid has no layouts, so the layout selector is hidden and only the tree
			// is reloaded.
			if (grid is GridEXDropDown)
			{
				lblLayoutSelect.Visible = false;
				cbLayoutSelect.Visible = false;
				lblCurrentStructure.Text = StringDecoder.Decode("ᒭᓛᓘᓙᒉᒭᓘᓠᓗᒉᒭᓎᓜᓒᓐᓗᓎᓛ");
			}
			else
			{
				lblLayoutSelect.Visible = true;
				cbLayoutSelect.Visible = true;
				LoadLayouts();
				lblCurrentStructure.Text = StringDecoder.Decode("ᒳᓊᓗᓞᓜᒉᓀᓎᓋᒉᒰᓛᓒᓍᒮᓁᒉᓏᓘᓛᒉᒪᒼᒹᒗᒷᒮᒽᒉᒭᓎᓜᓒᓐᓗᓎᓛ");
			}
			LoadTree();
		}


		private void RefreshStructure(bool updateDesigner)
		{
			LoadTree();

			// Rebinds the designer only when the current layout's design data source differs;
			// DataMember is set before DataSource.
			if (updateDesigner && grid.CurrentLayout != null && designer.DataSource != grid.CurrentLayout.DesignDataSource)
			{
				designer.DataMember = grid.CurrentLayout.DataMember;
				designer.DataSource = grid.CurrentLayout.DesignDataSource;
			}	
		}
		
		#region **** Tree Loading

		private void LoadTree()
		{
			// Clearing the selection first commits and disposes the open page before its nodes are
			// cleared.
			SelectedObject = null;

			BuildTree();

			// Selecting the grid raises AfterSelect, which opens the page for the root node.
			SelectObject(grid);
		}


		private void SelectObject(object selectedObject)
		{
			SelectObject(this.tvStructure.Nodes, selectedObject);
		}

		/// <summary>
		/// Depth-first search by reference equality on Tag; the first match is scrolled into view
		/// and selected, and the result tells the caller to stop searching.
		/// </summary>
		private bool SelectObject(TreeNodeCollection nodes, object selectedObject)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == selectedObject)
				{
					node.EnsureVisible();
					this.tvStructure.SelectedNode = node;
					return true;
				}
				else if (SelectObject(node.Nodes, selectedObject))
				{
					return true;
				}
			}
			return false;		
		}

		private void BuildTree()
		{
			this.tvStructure.Nodes.Clear();
			this.tvStructure.Nodes.Add(CreateNode(grid));

			// In case the horizontal split is visible, the following trick will
			// make it disappear.
			int width = this.tvStructure.Width;
			this.tvStructure.Width = 0;
			this.tvStructure.Width = width;
		}

		private TreeNode CreateNode(object obj)
		{
			TreeNode node = null;			

			// GridEXDropDown is tested before GridEX because a drop-down also passes the GridEX
			// test and would otherwise get the full grid subtree.
			if (obj is GridEXDropDown)
			{
				node = BuildNode((GridEXDropDown) obj);
			}
			else if (obj is GridEX)
			{
				node = BuildNode((GridEX) obj);
			}
			else if (obj is GridEXTable)
			{
				node = BuildNode((GridEXTable) obj);
			}
			else if (obj is GridEXColumnCollection)
			{
				node = BuildNode((GridEXColumnCollection) obj);
			}
			else if (obj is GridEXColumnSetCollection)
			{
				node = BuildNode((GridEXColumnSetCollection) obj);
			}
			else if (obj is GridEXFormatConditionCollection)
			{
				node = BuildNode((GridEXFormatConditionCollection) obj);
			}
			else if (obj is GridEXGroupCollection)
			{
				node = BuildNode((GridEXGroupCollection) obj);
			}
			else if (obj is GridEXSortKeyCollection)
			{
				node = BuildNode((GridEXSortKeyCollection) obj);
			}
			else if (obj is GridEXChildTableCollection)
			{
				node = BuildNode((GridEXChildTableCollection) obj);
			}
			else if (obj is GridEXFormatStyleCollection)
			{
				node = BuildNode((GridEXFormatStyleCollection) obj);
			}
			else if (obj is GridEXDropDownCollection)
			{
				node = BuildNode((GridEXDropDownCollection) obj);
			}
			else if (obj is GridEXFormatStyle)
			{
				node = BuildNode((GridEXFormatStyle) obj);
			}
			else if (obj is GridEXGroupHeaderTotalCollection)
			{
				node = BuildNode((GridEXGroupHeaderTotalCollection) obj);
			}
			else if (obj is GridEXStoredFilterCollection)
			{
				node = BuildNode((GridEXStoredFilterCollection) obj);
            }
            else if (obj is GridEXBuiltInTextList)
            {
                node = BuildNode((GridEXBuiltInTextList)obj);
            }
            else if (obj is GridEXSelfReferencingSettings)
            {
                node = BuildNode((GridEXSelfReferencingSettings)obj);
            }
            else if (obj is GridEXSchemeItemsList)
            {
                node = BuildNode((GridEXSchemeItemsList)obj);
            }
            else if (obj is GridEXCustomGroupCollection)
            {
                node = BuildNode((GridEXCustomGroupCollection)obj);
            }
			// Every node built through this method is tagged with its source object, which
			// SelectedObject later receives.
			node.Tag = obj;
			return node;
		}

		private TreeNode BuildNode(GridEXFormatStyle sCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, sCollection), 7, 7);
			return node;
		}

		private TreeNode BuildNode(GridEXStoredFilterCollection fCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, fCollection), 13, 13);
			return node;
        }

        private TreeNode BuildNode(GridEXBuiltInTextList fCollection)
        {
            TreeNode node = new TreeNode(StringDecoder.Decode("ᒫᓞᓒᓕᓝᒲᓗᒽᓎᓡᓝᓜ"), 18, 18);
            return node;
        }

        private TreeNode BuildNode(GridEXSchemeItemsList fCollection)
        {
            TreeNode node = new TreeNode(StringDecoder.Decode("ᒼᓌᓑᓎᓖᓎᒲᓝᓎᓖᓜ"), 17, 17);
            return node;
        }
        private TreeNode BuildNode(GridEXSelfReferencingSettings fCollection)
        {
            TreeNode node = new TreeNode(StringDecoder.Decode("ᒼᓎᓕᓏᒻᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒼᓎᓝᓝᓒᓗᓐᓜ"), 19, 19);
            return node;
        }

		private TreeNode BuildNode(GridEXGroupHeaderTotalCollection sCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, sCollection), 9, 9);
			return node;
		}

        private TreeNode BuildNode(GridEXDropDown dropDown)
        {
            TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, dropDown), 14, 14);
            node.Nodes.Add(this.CreateNode(dropDown.Columns));
            node.Nodes.Add(this.CreateNode(dropDown.ColumnSets));
            node.Nodes.Add(this.CreateNode(dropDown.FormatConditions));
            node.Nodes.Add(this.CreateNode(dropDown.SortKeys));
            node.Nodes.Add(this.CreateNode(dropDown.Groups));

            return node;
        }

		private TreeNode BuildNode(GridEX rootTable)
		{
			try
			{
				TreeNode node = new TreeNode(PaintHelper.GetObjectReference((GridEX) rootTable, grid), 3, 3);

				// Without a root table a placeholder node with no Tag is added, so selecting it
				// clears the page.
				if (rootTable.RootTable != null)
				{
					node.Nodes.Add(CreateNode(rootTable.RootTable));
				}
				else
				{
					node.Nodes.Add(new TreeNode(StringDecoder.Decode("ᒻᓘᓘᓝᒽᓊᓋᓕᓎᒉᒖᒉᓤᓗᓞᓕᓕᓦ"), 4, 4));
				}	
			
				node.Nodes.Add(CreatePageNavigatorNode(rootTable));				
				node.Nodes.Add(this.CreateNode(rootTable.FormatStyles));
                node.Nodes.Add(this.CreateAppearanceNode(rootTable));
				node.Nodes.Add(this.CreateNode(rootTable.DropDowns));
                node.Nodes.Add(this.CreateNode(rootTable.BuiltInTexts));
                node.Nodes.Add(this.CreateNode(rootTable.SchemeItems));
				node.Expand();
				return node;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
				return null;
			}
		}

        /// <summary>
        /// These nodes are tagged here because they are not built through CreateNode.
        /// </summary>
        private TreeNode CreatePanelsNode(string text, GridEXPageNavigatorPanelCollection panels, int imageIndex)
        {  
            TreeNode node = new TreeNode(text, imageIndex, imageIndex);
            node.Tag = panels;
            return node;
        }

        /// <summary>
        /// Creates page navigators tree node
        /// </summary>
        /// <param name="grid">Grid which contains the page navigator settings</param>
        /// <returns>instance of TreeNode</returns>
        private TreeNode CreatePageNavigatorNode(GridEX grid)
        {
            // The group node gets no Tag, so selecting it closes the page; image 11 lets the
            // expand and collapse handlers switch its icon.
            TreeNode node = new TreeNode(StringDecoder.Decode("ᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒉᒹᓊᓗᓎᓕᓜ"), 11, 11);
            node.Nodes.Add(CreatePanelsNode(StringDecoder.Decode("ᒫᓘᓝᓝᓘᓖᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒹᓊᓗᓎᓕᓜ"), grid.PageNavigatorSettings.BottomPageNavigatorPanels, 15));
            node.Nodes.Add(CreatePanelsNode(StringDecoder.Decode("ᒽᓘᓙᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒹᓊᓗᓎᓕᓜ"), grid.PageNavigatorSettings.TopPageNavigatorPanels, 17));
            return node;
        }

		/// <summary>
		/// Creates appearance tree node
		/// </summary>
		/// <param name="grid">Grid which contains the format styles</param>
		/// <returns>instance of TreeNode</returns>
		private TreeNode CreateAppearanceNode(GridEX grid)
		{
			// Holds one node per grid-level format style, tagged with that style; the group node
			// itself has no Tag.
			TreeNode node = new TreeNode(StringDecoder.Decode("ᒹᓛᓎᓍᓎᓏᓒᓗᓎᓍᒉᒼᓝᓢᓕᓎᓜ"), 11, 11);
			node.Nodes.Add(CreateNode(grid.AlternatingRowFormatStyle));
			node.Nodes.Add(CreateNode(grid.EditorsFormatStyle));
			node.Nodes.Add(CreateNode(grid.FocusCellFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupByBoxFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupByBoxInfoFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupIndentFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupRowFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupRowIndentJunctionFormatStyle));
			node.Nodes.Add(CreateNode(grid.GroupTotalRowFormatStyle));
			node.Nodes.Add(CreateNode(grid.HeaderFormatStyle));
			node.Nodes.Add(CreateNode(grid.NewRowFormatStyle));
			node.Nodes.Add(CreateNode(grid.PreviewRowFormatStyle));
			node.Nodes.Add(CreateNode(grid.RowFormatStyle));
			node.Nodes.Add(CreateNode(grid.SelectedFormatStyle));
			node.Nodes.Add(CreateNode(grid.TableHeaderFormatStyle));
			node.Nodes.Add(CreateNode(grid.TotalRowFormatStyle));
			return node;
		}

		/// <summary>
		/// Recurses through ChildTables, so the tree depth follows the table hierarchy.
		/// </summary>
		private TreeNode BuildNode(GridEXTable rootTable)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, rootTable), 4, 4);
			node.Nodes.Add(this.CreateNode(rootTable.Columns));
			node.Nodes.Add(this.CreateNode(rootTable.ColumnSets));
			node.Nodes.Add(this.CreateNode(rootTable.FormatConditions));
			node.Nodes.Add(this.CreateNode(rootTable.SortKeys));
			node.Nodes.Add(this.CreateNode(rootTable.Groups));
			node.Nodes.Add(this.CreateNode(rootTable.GroupHeaderTotals));
			node.Nodes.Add(this.CreateNode(rootTable.StoredFilters));
			node.Nodes.Add(this.CreateNode(rootTable.CustomGroups));
			node.Nodes.Add(this.CreateNode(rootTable.SelfReferencingSettings));
			node.Nodes.Add(this.CreateNode(rootTable.ChildTables));			
			node.Expand();
			return node;
		}

		private TreeNode BuildNode(GridEXFormatStyleCollection sCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, sCollection), 7, 7);
			return node;
        }

        private TreeNode BuildNode(GridEXDropDownCollection sCollection)
        {
            TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, sCollection), 14, 14);
            // Each entry goes through CreateNode, which gives it the drop-down subtree.
            foreach (object d in sCollection)
                node.Nodes.Add(this.CreateNode(d));                
            return node;
        }

		private TreeNode BuildNode(GridEXColumnCollection cCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, cCollection), 5, 5);
			return node;
		}

		private TreeNode BuildNode(GridEXColumnSetCollection csCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, csCollection), 6, 6);
			return node;
		}

		private TreeNode BuildNode(GridEXFormatConditionCollection fcCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, fcCollection), 13, 13);
			return node;
		}

		private TreeNode BuildNode(GridEXSortKeyCollection srCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, srCollection), 8, 8);
			return node;
		}

        private TreeNode BuildNode(GridEXCustomGroupCollection gCollection)
        {
            TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, gCollection), 9, 9);
            return node;
        }

		private TreeNode BuildNode(GridEXGroupCollection gCollection)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, gCollection), 9, 9);
			return node;
		}

		private TreeNode BuildNode(GridEXChildTableCollection childTables)
		{
			TreeNode node = new TreeNode(PaintHelper.GetObjectReference(grid, childTables), 10, 10);
			// Each child table is built by the GridEXTable overload, which repeats this for its
			// own children.
			foreach (object table in childTables)
			{
				node.Nodes.Add(CreateNode(table));
			}
			return node;
		}

		#endregion

		/// <summary>
		/// Builds the tree, splitter and page panel with docking and wires the tree and combo
		/// events that drive all selection logic.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JNSAP));
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.lblCurrentStructure = new System.Windows.Forms.Label();
			this.pnlStructure = new System.Windows.Forms.Panel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();
			this.tvStructure = new System.Windows.Forms.TreeView();
			this.lblLayoutSelect = new System.Windows.Forms.Label();
			this.cbLayoutSelect = new System.Windows.Forms.ComboBox();
			this.pnlStructure.SuspendLayout();
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringDecoder.Decode("ᓒᓌᓘᓗᓜᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"))));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			this.imageList.Images.SetKeyName(5, "");
			this.imageList.Images.SetKeyName(6, "");
			this.imageList.Images.SetKeyName(7, "");
			this.imageList.Images.SetKeyName(8, "");
			this.imageList.Images.SetKeyName(9, "");
			this.imageList.Images.SetKeyName(10, "");
			this.imageList.Images.SetKeyName(11, "");
			this.imageList.Images.SetKeyName(12, "");
			this.imageList.Images.SetKeyName(13, "");
			this.imageList.Images.SetKeyName(14, "");
			this.imageList.Images.SetKeyName(15, "");
			this.imageList.Images.SetKeyName(16, "");
			this.imageList.Images.SetKeyName(17, "");
			this.imageList.Images.SetKeyName(18, "");
			this.imageList.Images.SetKeyName(19, StringDecoder.Decode("ᓜᓎᓕᓏᓛᓎᓏᓎᓛᓎᓗᓌᓒᓗᓐᒗᓋᓖᓙ"));
			// 
			// lblCurrentStructure
			// 
			this.lblCurrentStructure.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblCurrentStructure.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCurrentStructure.Font = new System.Drawing.Font(StringDecoder.Decode("ᒽᓊᓑᓘᓖᓊ"), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCurrentStructure.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblCurrentStructure.Location = new System.Drawing.Point(0, 0);
			this.lblCurrentStructure.Name = StringDecoder.Decode("ᓕᓋᓕᒷᓊᓖᓎ");
			this.lblCurrentStructure.Size = new System.Drawing.Size(672, 24);
			this.lblCurrentStructure.TabIndex = 3;
			this.lblCurrentStructure.Text = StringDecoder.Decode("ᒉᒳᓊᓗᓞᓜᒉᓀᓎᓋᒉᒰᓛᓒᓍᒮᓁᒉᓏᓘᓛᒉᒪᒼᒹᒗᒷᒮᒽᒉᒭᓎᓜᓒᓐᓗᓎᓛ");
			this.lblCurrentStructure.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pnlStructure
			// 
			this.pnlStructure.Controls.Add(this.pnlMain);
			this.pnlStructure.Controls.Add(this.splitter);
			this.pnlStructure.Controls.Add(this.tvStructure);
			this.pnlStructure.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlStructure.Location = new System.Drawing.Point(0, 24);
			this.pnlStructure.Name = StringDecoder.Decode("ᓋᓘᓍᓢᒹᓊᓗᓎᓕ");
			this.pnlStructure.Padding = new System.Windows.Forms.Padding(4);
			this.pnlStructure.Size = new System.Drawing.Size(672, 392);
			this.pnlStructure.TabIndex = 4;			
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(216, 4);
			this.pnlMain.Name = StringDecoder.Decode("ᓛᓒᓐᓑᓝᒹᓊᓗᓎᓕ");
			this.pnlMain.Size = new System.Drawing.Size(452, 384);
			this.pnlMain.TabIndex = 2;
			// 
			// splitter
			// 
			this.splitter.Location = new System.Drawing.Point(208, 4);
			this.splitter.Name = StringDecoder.Decode("ᓜᓙᓕᓒᓝᓝᓎᓛᒚ");
			this.splitter.Size = new System.Drawing.Size(8, 384);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			// 
			// tvStructure
			// 
			this.tvStructure.Dock = System.Windows.Forms.DockStyle.Left;
			this.tvStructure.HideSelection = false;
			this.tvStructure.ImageIndex = 0;
			this.tvStructure.ImageList = this.imageList;
			this.tvStructure.Location = new System.Drawing.Point(4, 4);
			this.tvStructure.Name = StringDecoder.Decode("ᓝᓛᓎᓎ");
			this.tvStructure.SelectedImageIndex = 0;
			this.tvStructure.Size = new System.Drawing.Size(204, 384);
			this.tvStructure.TabIndex = 0;
			this.tvStructure.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.tvStructure_AfterCollapse);
			this.tvStructure.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvStructure_AfterSelect);
			this.tvStructure.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.tvStructure_BeforeSelect);
			this.tvStructure.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tvStructure_AfterExpand);
			// 
			// lblLayoutSelect
			// 
			this.lblLayoutSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLayoutSelect.AutoSize = true;
			this.lblLayoutSelect.BackColor = System.Drawing.SystemColors.ControlDark;
			this.lblLayoutSelect.Font = new System.Drawing.Font(StringDecoder.Decode("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblLayoutSelect.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.lblLayoutSelect.Location = new System.Drawing.Point(404, 7);
			this.lblLayoutSelect.Name = StringDecoder.Decode("ᓕᓊᓢᓘᓞᓝᒵᓊᓋᓎᓕ");
			this.lblLayoutSelect.Size = new System.Drawing.Size(44, 13);
			this.lblLayoutSelect.TabIndex = 0;
			this.lblLayoutSelect.Text = StringDecoder.Decode("ᒵᓊᓢᓘᓞᓝᒣ");
			// 
			// cbLayoutSelect
			// 
			this.cbLayoutSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbLayoutSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLayoutSelect.Font = new System.Drawing.Font(StringDecoder.Decode("ᒽᓊᓑᓘᓖᓊ"), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cbLayoutSelect.Location = new System.Drawing.Point(446, 1);
			this.cbLayoutSelect.Name = StringDecoder.Decode("ᓌᓋᓘᒵᓊᓢᓘᓞᓝᓜ");
			this.cbLayoutSelect.Size = new System.Drawing.Size(222, 21);
			this.cbLayoutSelect.TabIndex = 0;
			this.cbLayoutSelect.SelectedIndexChanged += new System.EventHandler(cbLayoutSelect_SelectedIndexChanged);			
			// 
			// JNSAP
			// 
			this.Controls.Add(this.cbLayoutSelect);
			this.Controls.Add(this.lblLayoutSelect);
			this.Controls.Add(this.pnlStructure);
			this.Controls.Add(this.lblCurrentStructure);
			this.Name = StringDecoder.Decode("ᒰᓎᓗᓎᓛᓊᓕᒹᓊᓐᓎ");
			this.Size = new System.Drawing.Size(672, 416);
			this.pnlStructure.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void tvStructure_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (this.tvStructure.SelectedNode != null)
			{
				// The node's Tag, which can be null for group and placeholder nodes, becomes the
				// selected object.
				SelectedObject = this.tvStructure.SelectedNode.Tag;
			}
			else
			{
				SelectedObject = null;
			}
		}

		private void tvStructure_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
            // Cancelling keeps the current node selected while the open page refuses to commit, so
            // unsaved edits are not left behind.
            if (this.currentPage != null && !(this.currentPage.CommitChanges()))
            {
                e.Cancel = true;
            }
		}

		private object SelectedObject
		{
			get
			{
				return selectedObject;
			}
			set
			{
	            // Assigning the same object again keeps the current page; a new object stores
	            // first, then picks a page type.
	            if (this.selectedObject != value)
	            {
	                this.selectedObject = value;
	                if (this.selectedObject == null)
	                {
	                    this.CurrentPage = null;
	                }
	                else if (this.selectedObject is GridEXBuiltInTextList)
	                {
	                    // Built-in texts and scheme items are tested before the ICollection check
	                    // so they get their own pages.
	                    this.CurrentPage = new BuiltInTextsPage((GridEXBuiltInTextList)this.selectedObject);
	                }
	                else if (this.selectedObject is GridEXSchemeItemsList)
	                {
	                    this.CurrentPage = new SchemeItemsPage((BaseSchemeItemsList)(GridEXSchemeItemsList)this.selectedObject);
	                }
	                else if (!typeof(System.Collections.ICollection).IsAssignableFrom(this.selectedObject.GetType()))
	                {
	                    this.CurrentPage = new JNSAF();
	                }
	                else
	                {
	                    this.CurrentPage = new CollectionEditorForm();
	                }

	                ShowCurrentPage();
	            }
			}
		}

		/// <summary>
		/// Same depth-first reference search as SelectObject, but returns the node instead of
		/// selecting it.
		/// </summary>
		private TreeNode FindNode(TreeNodeCollection nodes, object obj)
		{
			TreeNode subNode;

			foreach (TreeNode node in nodes)
			{
				if (node.Tag == obj)
				{
					return node;
				}
				else
				{
					subNode = FindNode(node.Nodes, obj);
					if (subNode != null)
					{
						return subNode;
					}
				}
			}
			return null;
		}

		private void RefreshDropDowns()
		{
			// The SelectedObject setter stores the new object before swapping pages, so the object
			// reselected after the rebuild is the one being navigated to.
			object familyMember = this.selectedObject;

            TreeNode node = FindNode(this.tvStructure.Nodes, this.grid.DropDowns);

            if (node != null)
            {
                // Selection is cleared before the child nodes are removed, then the drop-down
                // nodes are rebuilt from the grid's current collection.
                this.tvStructure.SelectedNode = null;

                node.Nodes.Clear();

                foreach (GridEXDropDown dl in this.grid.DropDowns)
                {
                    node.Nodes.Add(CreateNode(dl));
                }

                // Reselect the previously selected object.
                this.tvStructure.SelectedNode = FindNode(this.tvStructure.Nodes, familyMember);
            }
		}

		private IGridEXDesignerItem CurrentPage
		{
			get
			{
				return this.currentPage;
			}
			set
			{
				try
				{
					// Order matters: the old page commits, loses its handlers, may refresh the
					// drop-down nodes and is disposed before the new page is set up.
					if (this.currentPage != value)
					{
						// Refresh object before leaving page.
						if (this.currentPage != null)
						{
							// A failed commit leaves the old page in place and skips the swap.
							if (!this.currentPage.CommitChanges())
							{
								return;
							}
							
							// Remove event handler.
							this.currentPage.SelectedObjectChanged -= new System.EventHandler(this.Page_SelectedObjectChanged);
							this.currentPage.RefreshTree -= new System.EventHandler(this.Page_RefreshTree);
							this.currentPage.DataChanged -= new System.EventHandler(this.Page_DataChanged);


	                        // Drop-downs added or removed on that page are only reflected in the
	                        // tree once the page is left.
	                        if (this.currentPage.SelectedObject is GridEXDropDownCollection)
	                        {
	                            this.RefreshDropDowns();
	                        }
							
							((Control)currentPage).Dispose();
						}

						this.currentPage = value;

						if (this.currentPage != null)
						{
	                        ((Control)currentPage).Dock = DockStyle.Fill;

							try
							{
	                            // Panel collections use image 16 whatever their node image; any
	                            // failure to get an image, such as no selected node, leaves
	                            // ItemImage unset.
	                            if (SelectedObject != null && SelectedObject is GridEXPageNavigatorPanelCollection)
	                            {
	                                currentPage.ItemImage = imageList.Images[16];
	                            }
	                            else
	                            {
	                                currentPage.ItemImage = imageList.Images[this.tvStructure.SelectedNode.ImageIndex];
	                            }
							}
							catch
							{}

							// The page receives its object before the handlers are attached.
							this.currentPage.SelectedObject = SelectedObject;
							this.currentPage.SelectedObjectChanged += new System.EventHandler(this.Page_SelectedObjectChanged);
							this.currentPage.RefreshTree += new System.EventHandler(this.Page_RefreshTree);
							this.currentPage.DataChanged += new System.EventHandler(this.Page_DataChanged);
							
						}
						ShowCurrentPage();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.StackTrace);
				}
			}
		}

		private void ShowCurrentPage()
		{
			if (this.currentPage != null)
			{
                ((Control)currentPage).Dock = DockStyle.Fill;
                // Reassigns the object so the page shows the current selection after it raises
                // SelectedObjectChanged.
                this.currentPage.SelectedObject = this.SelectedObject;

                pnlMain.Controls.Add((Control)currentPage);
            }
		}

		private void Page_SelectedObjectChanged(object sender, System.EventArgs e)
		{
			ShowCurrentPage();
		}

		private void Page_DataChanged(object sender, System.EventArgs e)
		{
            OnDataChanged(e);
		}

		private void Page_RefreshTree(object sender, System.EventArgs e)
		{
			// Rebuilds the tree while keeping the selection: the object is saved, the page closed,
			// and the same object looked up in the new nodes.
			OnDataChanged(EventArgs.Empty);
			object obj = this.selectedObject;
			SelectedObject = null;
			BuildTree();
			SelectObject(obj);
			// SelectObject sets selectedObject only through AfterSelect, so null here means the
			// object is no longer in the tree and the grid root is selected.
			if (selectedObject == null)
			{
				SelectObject(grid);
			}
		}

		private void tvStructure_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Expand and collapse swap group nodes between images 11 and 12; other images are left
			// alone.
			if (e.Node.ImageIndex == 12)
			{
				e.Node.ImageIndex = 11;
				e.Node.SelectedImageIndex = 11;
			}
		}

		private void tvStructure_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node.ImageIndex == 11)
			{
				e.Node.ImageIndex = 12;
				e.Node.SelectedImageIndex = 12;
			}
		}

		private void cbLayoutSelect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (this.cbLayoutSelect.SelectedItem != null)
			{
				object existing = ((ComboItem) this.cbLayoutSelect.SelectedItem).Value;

				// Only entries that carry a layout switch layouts; the first, layout-less entry
				// does nothing.
				if (existing != null && existing is GridEXLayout)
				{
					GridEXLayout newLayout = (GridEXLayout) existing;

					if (this.grid.CurrentLayout != newLayout)
					{
						// Nothing changes if the open page refuses to commit.
						if (this.currentPage != null && !CurrentPage.CommitChanges())
						{
							return;
						}

						// Clean up the current view if we have one
						this.CurrentPage = null;
						if (this.grid.CurrentLayout != null)
						{
							// The outgoing layout is updated before CurrentLayout changes to the
							// new one.
							this.grid.CurrentLayout.Update();
						}
						this.grid.CurrentLayout = newLayout;
						// The tree is rebuilt for the new layout, then the host is told through
						// the change service and DataChanged.
						this.RefreshStructure(true);
						this.NotifyLayoutChanged();
						this.OnDataChanged(EventArgs.Empty);       
					}
				}
			}
		}

		/// <summary>
		/// Handlers are kept in the control's Events list under the SelectTabEvent key.
		/// </summary>
		event EventHandler IDesignerTabControl.SelectTab
		{
			add
			{
				this.Events.AddHandler(SelectTabEvent, value);
			}

			remove
			{
				this.Events.RemoveHandler(SelectTabEvent, value);
			}
		}

        private static readonly object SelectTabEvent = new object();
	}
}
