/*
 * Design-time editor that shows the layouts of a command manager or a panel manager as a tree, and
 * lets the user create, copy, remove, apply and edit them, or load and save them as files. Every
 * handler checks commandManager first and falls back to panelManager, so the manager that is set
 * decides whether node Tags are UICommandBarsLayout or UIPanelLayout. Assigning a manager through
 * ILayoutSupport rebuilds the tree with LoadLayouts, and each handler that changes layouts
 * rebuilds it again and raises DataChanged. When the manager has no current layout, a "Draft" node
 * taken from GetLayout is listed; it has no parent collection, so the grid and most buttons treat
 * it as read-only. Applying a layout goes through _SelectLayout, which can ask for confirmation
 * and raise LayoutLoaded for the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using System.Collections;

namespace Janus.Windows.UI.Design
{
    internal class UILayoutViewer : UserControl, ILayoutSupport
    {
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton tbnOpenFromFile;
        private System.Windows.Forms.ToolBarButton tbnSaveToFile;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.TreeView treeLayouts;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnCreateNewLayout;
        private System.Windows.Forms.PropertyGrid propertyGrid1;
        private System.Windows.Forms.Button btnCopyLayout;
        private System.Windows.Forms.Button btnSaveCurrentLayout;
        private System.Windows.Forms.Button btnCreateChildLayout;
        private System.Windows.Forms.Button btnRemoveLayout;
        private System.Windows.Forms.Button btnSelectLayout;
        /// <summary>
        /// Container for designer-created components; Dispose releases it when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// When non-null this manager takes precedence over panelManager in every branch below, and
        /// node Tags are cast to UICommandBarsLayout.
        /// </summary>
        private UICommandManager commandManager;
        /// <summary>
        /// Used only while commandManager is null. Those branches dereference it without a check,
        /// so one of the two managers must be set before any handler or LoadLayouts runs.
        /// </summary>
        private UIPanelManager panelManager;

        /// <summary>
        /// Key object for the LayoutLoaded handler in the inherited Events list; being static, one
        /// key serves all instances.
        /// </summary>
        private static object EVENT_LayoutLoaded = new object();

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region ILayoutSupport Members

        /// <summary>
        /// Assigning a different manager rebuilds the tree immediately. Assigning the same instance
        /// again does nothing.
        /// </summary>
        UIPanelManager ILayoutSupport.UIPanelManager
        {
            get { return panelManager; }
            set
            {
                if (value != panelManager)
                {
                    panelManager = value;
                    LoadLayouts();
                }
            }
        }

        UICommandManager ILayoutSupport.UICommandManager
        {
            get { return commandManager; }
            set
            {
                if (value != commandManager)
                {
                    commandManager = value;
                    LoadLayouts();
                }
            }
        }

        /// <summary>
        /// Always true, so the host may offer a cancel option for this viewer.
        /// </summary>
        bool ILayoutSupport.AllowCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Rebuilds the whole tree from the active manager. The draft node, when present, comes
        /// first and is selected; the stored layouts follow in collection order. The current
        /// layout's node is then selected by reference match, and the edit buttons are re-evaluated
        /// for the new selection.
        /// </summary>
        private void LoadLayouts()
        {
            treeLayouts.Nodes.Clear();

            if (commandManager != null)
            {
                UICommandBarsLayout layout = this.commandManager.CurrentLayout;
                // No current layout means the control's settings are not stored in any layout yet.
                // A draft snapshot from GetLayout is shown with the root image, and "Save Current
                // Layout" is enabled so it can be stored.
                if (layout == null)
                {
                    layout = commandManager.GetLayout();
                    TreeNode tn = this.GetNodeLayout2(layout);
                    tn.ImageIndex = 3;
                    tn.SelectedImageIndex = 3;
                    treeLayouts.Nodes.Add(tn);
                    btnSaveCurrentLayout.Enabled = true;

                    treeLayouts.SelectedNode = tn;

                }
                else
                {
                    // With a current layout already set there is nothing unsaved to store, so the
                    // save button is disabled.
                    btnSaveCurrentLayout.Enabled = false;
                }
                foreach (UICommandBarsLayout cb in commandManager.Layouts)
                {
                    treeLayouts.Nodes.Add(this.GetNodeLayout2(cb));
                }

                // Selection is applied after all nodes are added, because GetNodeByLayout searches
                // only nodes already in the tree.
                if (commandManager.CurrentLayout != null)
                {
                    this.SelectNodeByLayout(commandManager.CurrentLayout);
                }
            }
            else
            {
                UIPanelLayout layout = this.panelManager.CurrentLayout;
                if (layout == null)
                {
                    layout = this.panelManager.GetLayout();
                    TreeNode tn = this.GetNodeLayout(layout);
                    tn.ImageIndex = 3;
                    tn.SelectedImageIndex = 3;
                    this.treeLayouts.Nodes.Add(tn);
                    this.btnSaveCurrentLayout.Enabled = true;

                    this.treeLayouts.SelectedNode = tn;

                }
                else
                {
                    this.btnSaveCurrentLayout.Enabled = false;
                }
                foreach (UIPanelLayout pl in this.panelManager.Layouts)
                {
                    this.treeLayouts.Nodes.Add(this.GetNodeLayout(pl));
                }
                if (this.panelManager.CurrentLayout != null)
                {
                    this.SelectNodeByLayout(panelManager.CurrentLayout);
                }
            }

            this.treeLayouts.Focus();
            EnableEditOptions();
        }

        /// <summary>
        /// Builds a node for a panel layout and, recursively, for all its child layouts, with each
        /// node's Tag holding the layout itself. A layout in a collection is labelled with its
        /// position and key, for example index 0 and key Main give "[0] - 'Main'". A layout in no
        /// collection is labelled "Draft".
        /// </summary>
        private TreeNode GetNodeLayout(UIPanelLayout layout)
        {
            string text = "";
            if (layout.LayoutCollection == null) {
                text = "Draft";
            } else {
                text = "[" + layout.LayoutCollection.IndexOf(layout) + "] - '" + layout.Key + "'";
            }
            TreeNode tn = new TreeNode(text, 2, 2);

            // Root layouts use image 3 and other layouts image 2, both selected and unselected.
            if (layout.IsRoot)
            {
                tn.SelectedImageIndex = 3;
                tn.ImageIndex = 3;
            }

            tn.Tag = layout;
            foreach (UIPanelLayout cLayout in layout.ChildLayouts)
            {
                tn.Nodes.Add(this.GetNodeLayout(cLayout));
            }
            // Each node is expanded as it is built, so the whole hierarchy is visible after a
            // reload.
            tn.Expand();
            return tn;
        }

        /// <summary>
        /// Same as GetNodeLayout for command bar layouts, except that a layout counts as root when
        /// it has no ParentLayout, and its collection comes from GetParentCollection.
        /// </summary>
        private TreeNode GetNodeLayout2(UICommandBarsLayout layout)
        {
            string text = "";
            if (layout.GetParentCollection() == null) {
                text = "Draft";
            } else {
                text = "[" + layout.GetParentCollection().IndexOf(layout) + "] - '" + layout.Key + "'";
            }
            TreeNode tn = new TreeNode(text, 2, 2);

            if ((layout.ParentLayout == null))
            {
                tn.SelectedImageIndex = 3;
                tn.ImageIndex = 3;
            }

            tn.Tag = layout;
            foreach (UICommandBarsLayout cLayout in layout.ChildLayouts)
            {
                tn.Nodes.Add(this.GetNodeLayout2(cLayout));
            }
            tn.Expand();
            return tn;
        }
        #endregion
        /// <summary>
        /// Removes the selected layout from whatever collection holds it, which may be a child
        /// collection. A draft node has no collection, so nothing is removed, but the tree is still
        /// rebuilt and DataChanged still fires.
        /// </summary>
        private void _RemoveLayout(object sender, EventArgs e)
        {
            if (treeLayouts.SelectedNode != null)
            {
                TreeNode tn = treeLayouts.SelectedNode;
                if (commandManager != null)
                {
                    // The Tag type follows the mode, so this cast relies on commandManager being
                    // the manager that built the tree.
                    UICommandBarsLayout layout = (UICommandBarsLayout)tn.Tag;

                    if (layout.GetParentCollection() != null) {
                        layout.GetParentCollection().Remove(layout);
                    }
                }
                else
                {
                    UIPanelLayout layout = (UIPanelLayout)tn.Tag;

                    if (layout.LayoutCollection != null) {
                        layout.LayoutCollection.Remove(layout);
                    }
                }

                LoadLayouts();
                EnableEditOptions();
                OnDataChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Asks for a key and, on OK, adds a layout taken from the manager's GetLayout to the
        /// top-level Layouts and makes it current. The dialog is disposed whether it returned OK or
        /// not.
        /// </summary>
        private void _CreateLayout(object sender, EventArgs e)
        {
            FormLayoutKey f = new FormLayoutKey();
            f.LayoutKey = "";
            if (f.ShowDialog() == DialogResult.OK)
            {
                if (commandManager != null)
                {
                    UICommandBarsLayout layout = commandManager.GetLayout();
                    // The layout is added before its key is assigned, so the fallback below can
                    // search the collection it now belongs to.
                    commandManager.Layouts.Add(layout);

                    try {
                        layout.Key = f.LayoutKey;
                    } catch {
                        int index = 1;
                        while (commandManager.Layouts.Contains("Layout" + index)) {
                            index++;
                        }
                        layout.Key = "Layout" + index;
                    }

                    commandManager.CurrentLayout = layout;
                }
                else
                {
                    UIPanelLayout layout = this.panelManager.GetLayout();
                    this.panelManager.Layouts.Add(layout);

                    try {
                        layout.Key = f.LayoutKey;
                    } catch {
                        int index = 1;
                        while (panelManager.Layouts.Contains("Layout" + index)) {
                            index++;
                        }
                        layout.Key = "Layout" + index;
                    }

                    this.panelManager.CurrentLayout = layout;
                }

                LoadLayouts();
                OnDataChanged(EventArgs.Empty);
            }
            f.Dispose();
        }

        /// <summary>
        /// The Delete key runs the same path as the remove button, including a rebuild even when
        /// nothing was selected.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                _RemoveLayout(null, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Clones the selected layout and its children into the same collection as the source, so a
        /// child layout's copy becomes its sibling. The copy then becomes the manager's current
        /// layout. Any exception is shown in a message box instead of propagating.
        /// </summary>
        private void _CopyLayout(object sender, EventArgs e)
        {
            try
            {
                TreeNode tn = treeLayouts.SelectedNode;
                if (tn != null)
                {
                    if (commandManager != null)
                    {
                        UICommandBarsLayout oldLayout = (UICommandBarsLayout)tn.Tag;
                        // Update is called only when the source is the current layout, and it runs
                        // before CloneLayout, so the clone is taken from the layout after that
                        // call.
                        if (oldLayout == commandManager.CurrentLayout)
                        {
                            oldLayout.Update();
                        }
                        UICommandBarsLayout layout = oldLayout.CloneLayout(true);
                        layout.Key = "CopyOf" + oldLayout.Key;

                        if (oldLayout.GetParentCollection() != null)
                        {
                            // The copy's key is "CopyOf" plus the source key, with a number added
                            // on a clash. Copying Main when CopyOfMain and CopyOfMain1 already
                            // exist gives counter 2, so the key is CopyOfMain2.
                            if (oldLayout.GetParentCollection().Contains(layout.Key))
                            {
                                int counter = 1;
                                while (oldLayout.GetParentCollection().Contains(layout.Key + counter))
                                {
                                    counter++;
                                }
                                layout.Key += counter;
                            }
                            oldLayout.GetParentCollection().Add(layout);
                        }

                        // When the source has no collection, the copy is not added anywhere but
                        // still becomes current. The copy button is disabled for such nodes by
                        // EnableEditOptions.
                        this.commandManager.CurrentLayout = layout;
                    }
                    else
                    {
                        UIPanelLayout oldLayout = (UIPanelLayout)tn.Tag;
                        if (oldLayout == this.panelManager.CurrentLayout)
                        {
                            oldLayout.Update();
                        }
                        UIPanelLayout layout = oldLayout.CloneLayout(true);
                        layout.Key = "CopyOf" + oldLayout.Key;
                        if (oldLayout.LayoutCollection != null)
                        {
                            if (oldLayout.LayoutCollection.Contains(layout.Key))
                            {
                                int counter = 1;
                                while (oldLayout.LayoutCollection.Contains(layout.Key + counter))
                                {
                                    counter++;
                                }
                                layout.Key += counter;
                            }
                            oldLayout.LayoutCollection.Add(layout);
                        }

                        this.panelManager.CurrentLayout = layout;
                    }
                    LoadLayouts();
                    OnDataChanged(EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// Applies the selected layout to the control. Choosing the draft node only raises
        /// LayoutLoaded and returns, leaving the current layout as it is. Any exception is shown in
        /// a message box.
        /// </summary>
        private void _SelectLayout(object sender, EventArgs e)
        {
            try
            {
                TreeNode tn = treeLayouts.SelectedNode;
                if (tn != null)
                {
                    if (commandManager != null)
                    {
                        UICommandBarsLayout layout = (UICommandBarsLayout)tn.Tag;
                        if (layout.GetParentCollection() == null) {
                            OnLayoutLoaded(EventArgs.Empty);
                            return;
                        }

                        // With no current layout, applying a stored one would replace settings
                        // that are not saved anywhere, so the user must confirm. Cancel aborts
                        // with no change. OK marks the data as changed.
                        if (commandManager.CurrentLayout == null)
                        {
                            if (MessageBox.Show("You are about to select a layout that will overwrite all the settings that you may have set in the control.\n\r"
                                + "To save the current layout in the Layouts Collection of the control, cancel this operation and click in the 'Save Current Layout' button.\n\r"
                                + "Do you want to continue?", "CommandManager", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) {
                                return;
                            }
                            OnDataChanged(EventArgs.Empty);
                        }
                        else
                        {
                            // Otherwise the outgoing current layout is updated before the switch.
                            commandManager.CurrentLayout.Update();
                        }


                        if (commandManager.CurrentLayout != layout)
                        {
                            OnDataChanged(EventArgs.Empty);
                        }

                        // In this branch LayoutLoaded is raised only for the draft node above;
                        // after the switch the method ends without raising it.
                        commandManager.CurrentLayout = layout;
                    }
                    else
                    {
                        UIPanelLayout layout = (UIPanelLayout)tn.Tag;
                        if (layout.LayoutCollection == null) {
                            OnLayoutLoaded(EventArgs.Empty);
                            return;
                        }
                        else
                        {
                            if (this.panelManager.CurrentLayout == null)
                            {
                                if (MessageBox.Show("You are about to select a layout that will overwrite all the settings that you may have set in the control.\n\r"
                                    + "To save the current layout in the Layouts Collection of the control, cancel this operation and click in the 'Save Current Layout' button.\n\r"
                                    + "Do you want to continue?", "PanelManager", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel) {
                                    return;
                                }
                                OnDataChanged(EventArgs.Empty);
                            }
                            else 
                            {
                                this.panelManager.CurrentLayout.Update();
                            }

                            // When the layout changes, the panel branch also checks for panels
                            // with child controls that the new layout lacks. Its Yes/No prompt
                            // defaults to No, and No aborts before CurrentLayout is set. If the
                            // user already confirmed the first prompt, DataChanged is raised once
                            // for each prompt.
                            if (this.panelManager.CurrentLayout != layout)
                            {
                                if (HasUIPanelWithControls(panelManager, layout) && MessageBox.Show("You are about to select a layout that contains a different set of panels.\n\r" +
                                    "If the layout is applied controls contained by the panels not present in the new layout will be disposed.\n\n" +
                                    "Do you want to load the layout and lose the child controls?", "PanelManager", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                                {
                                    return;
                                }
                                OnDataChanged(EventArgs.Empty);
                            }

                            this.panelManager.CurrentLayout = layout;
                        }

                        // Raised after every panel layout switch, and also when the selected
                        // layout was already current.
                        OnLayoutLoaded(EventArgs.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

        }

        /// <summary>
        /// Tells whether applying the given layout would leave out a panel that now has child
        /// controls. With a null layout, any panel holding controls counts. Otherwise panels are
        /// matched by Id against a temporary manager that has loaded the layout. For example, if
        /// current panel A holds a grid, panel B is empty and the layout has only B, the result is
        /// true.
        /// </summary>
        private bool HasUIPanelWithControls(UIPanelManager currentManager, UIPanelLayout layout)
        {
            if (layout == null) {
                ArrayList panels = currentManager.AllPanels;
                foreach (UIPanelBase panel in panels) {
                    if (this.HasChildControls(panel)) {
                        return true;
                    }
                }
                return false;
            }
            
            // A separate manager is used so the layout can be inspected without being applied to
            // the live one. The finally block disposes it even if LoadLayout throws.
            UIPanelManager tempManager = new UIPanelManager();
            try {
                tempManager.LoadLayout(layout);
                ArrayList tempPanels = tempManager.AllPanels;
                ArrayList currentPanels = currentManager.AllPanels;

                //Check if the control has the same UIPanels as the layout.
                foreach (UIPanelBase panel in currentPanels) {
                    if (this.HasChildControls(panel) && GetByID(tempPanels, panel.Id) == null) {
                        return true;
                    }
                }
                return false;
            } finally {
                tempManager.Dispose();
            }
        }

        /// <summary>
        /// Only UIPanel instances can count as having controls, based on the number of controls in
        /// InnerContainer. Any other UIPanelBase type gives false.
        /// </summary>
        private bool HasChildControls(UIPanelBase panel) {
            
            if (panel is UIPanel)
            {
                UIPanel innerPanel = (UIPanel)panel;
                if (innerPanel.InnerContainer.Controls.Count > 0)
                {
                    return true;
                }
                
                return false;
            }
             
            return false;
        }

        /// <summary>
        /// Searches the UIPanelBase with the specified Id in the in the byIDList.
        /// </summary>
        /// <param name="byIDList">UIPanelBase collection where to look for the reference</param>
        /// <param name="id">id of the UIPanelBase that is being searched</param>
        /// <returns>Found element, otherwise null.</returns>
        private UIPanelBase GetByID(ArrayList byIDList, Guid id) {
            // Linear scan that returns the first match. An empty list gives null.
            foreach (UIPanelBase pBase in byIDList) {
                if (pBase.Id == id) {
                    return pBase;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the apply path, but only when the select button is enabled, which EnableEditOptions
        /// ties to a tree node being selected.
        /// </summary>
        private void _SaveLayout(object sender, EventArgs e)
        {
            if (btnSelectLayout.Enabled) {
                _SelectLayout(btnSelectLayout, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// One handler serves both toolbar buttons and tells them apart by comparing references.
        /// </summary>
        private void _LoadSaveLayout(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == tbnOpenFromFile)
            {
                if (this.openFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    Stream streamOne = this.openFileDialog1.OpenFile();
                    try
                    {
                        if (commandManager != null)
                        {
                            commandManager.LoadLayoutFile(streamOne);
                        }
                        else
                        {
                            // For panel layouts, loading a file needs confirmation whenever the
                            // manager has any panels. No returns early; the finally block still
                            // closes the stream, but the tree is not rebuilt and DataChanged is
                            // not raised.
                            if (this.panelManager.Panels.Count > 0 && MessageBox.Show("When the layout is loaded, controls contained by the panels will be disposed.\n\n" +
                                    "Do you want to load the layout and lose the child controls?", "PanelManager", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                            {
                                return;
                            }
                            this.panelManager.LoadLayoutFile(streamOne);
                        }
                    }
                    finally
                    {
                        streamOne.Close();
                    }

                    LoadLayouts();
                    OnDataChanged(EventArgs.Empty);
                }
            }
            else if (e.Button == tbnSaveToFile)
            {
                if (this.saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    // Saving writes the active manager's layouts to the chosen file and closes the
                    // stream, then raises DataChanged even though no layout changed.
                    Stream streamOne = this.saveFileDialog1.OpenFile();
                    if (commandManager != null)
                    {
                        commandManager.SaveLayoutFile(streamOne);
                    }
                    else
                    {
                        this.panelManager.SaveLayoutFile(streamOne);
                    }

                    streamOne.Flush();
                    streamOne.Position = 0;
                    streamOne.Close();
                    OnDataChanged(EventArgs.Empty);
                }
            }
        }
        #region Events
        /// <summary>
        /// Stores the control's current state as a new top-level layout with the first free
        /// "LayoutN" key. The command branch checks the command manager's Layouts and the panel
        /// branch checks the panel manager's Layouts.
        /// </summary>
        private void _SaveCurrentLayout(object sender, EventArgs e)
        {
            int index = 1;
            if (commandManager != null)
            {
                UICommandBarsLayout layout = new UICommandBarsLayout();

                while (commandManager.Layouts.Contains("Layout" + index)) {
                    index++;
                }
                layout.Key = "Layout" + index;
                commandManager.Layouts.Add(layout);

                // LoadLayouts selects the current or draft node, so SelectNodeByLayout must run
                // after it to move the selection to the layout just added.
                LoadLayouts();
                SelectNodeByLayout(layout);
            }
            else
            {
                UIPanelLayout layout = new UIPanelLayout();

                while (panelManager.Layouts.Contains("Layout" + index)) {
                    index++;
                }
                layout.Key = "Layout" + index;
                this.panelManager.Layouts.Add(layout);

                LoadLayouts();
                SelectNodeByLayout(layout);
            }

            OnDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds an empty child under the selected layout. Numbering is scoped to that parent's
        /// ChildLayouts, so Layout1 can occur under different parents. A parent that already has
        /// Layout1 gets Layout2.
        /// </summary>
        private void _CreateChildLayout(object sender, EventArgs e)
        {
            if (treeLayouts.SelectedNode != null)
            {
                int index = 1;
                if (commandManager != null)
                {
                    UICommandBarsLayout layout = (UICommandBarsLayout)treeLayouts.SelectedNode.Tag;
                    UICommandBarsLayout cLayout = new UICommandBarsLayout();

                    while (layout.ChildLayouts.Contains("Layout" + index)) {
                        index++;
                    }

                    cLayout.Key = "Layout" + index;
                    layout.ChildLayouts.Add(cLayout);

                    LoadLayouts();
                    SelectNodeByLayout(cLayout);
                }
                else 
                {
                    UIPanelLayout layout = (UIPanelLayout)treeLayouts.SelectedNode.Tag;
                    UIPanelLayout cLayout = new UIPanelLayout();

                    while (layout.ChildLayouts.Contains("Layout" + index)) {
                        index++;
                    }

                    cLayout.Key = "Layout" + index;
                    layout.ChildLayouts.Add(cLayout);

                    LoadLayouts();
                    SelectNodeByLayout(cLayout);
                }
                
                OnDataChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Private Functionalities

        /// <summary>
        /// Sets SelectedNode to null when no node's Tag is the given layout, which clears the
        /// selection.
        /// </summary>
        private void SelectNodeByLayout(object layout)
        {
            treeLayouts.SelectedNode = this.GetNodeByLayout(treeLayouts.Nodes, layout);
        }

        /// <summary>
        /// Depth-first search in which each node is tested before its subtree. Tags are compared as
        /// object, so this is reference equality and a clone or an equal-keyed layout does not
        /// match.
        /// </summary>
        private TreeNode GetNodeByLayout(TreeNodeCollection treeNodeCollection, object layout)
        {
            TreeNode tn;
            foreach (TreeNode childTn in treeNodeCollection) {
                if (childTn.Tag == layout) {
                    return childTn;
                }

                tn = GetNodeByLayout(childTn.Nodes, layout);
                if (tn != null) {
                    return tn;
                }
            }
            return null;
        }

        /// <summary>
        /// Any property edited in the grid marks the data as changed, whatever the property is.
        /// </summary>
        private void _resizableCheckedChanged(object sender, PropertyValueChangedEventArgs e)
        {
            OnDataChanged(EventArgs.Empty);
        }
        
        /// <summary>
        /// Overload run with tree event arguments; it only refreshes the property grid and buttons
        /// and does not rebuild the tree. The draft node (no collection) is kept out of the grid by
        /// showing nothing, so only stored layouts can be edited there.
        /// </summary>
        private void LoadLayouts(object sender, TreeViewEventArgs e)
        {
            if (treeLayouts.SelectedNode != null)
            {
                if (commandManager != null && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() == null) {
                    propertyGrid1.SelectedObject = null;
                }
                else if (this.panelManager != null && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).LayoutCollection == null) {
                    propertyGrid1.SelectedObject = null;
                } else {
                    propertyGrid1.SelectedObject = treeLayouts.SelectedNode.Tag;
                }
            }
            else
            {
                propertyGrid1.SelectedObject = null;
            }

            EnableEditOptions();
        }

        /// <summary>
        /// Select is enabled for any selected node. Create child, copy and create new need a
        /// selected layout that belongs to a collection, so all three stay disabled for the draft.
        /// </summary>
        private void EnableEditOptions()
        {
            bool enable = treeLayouts.SelectedNode != null;
            this.btnSelectLayout.Enabled = enable;

            if (this.commandManager != null)
            {
                // The enable && short-circuit keeps the Tag cast from running when no node is
                // selected.
                this.btnCreateChildLayout.Enabled = enable && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
                this.btnCopyLayout.Enabled = enable && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
                this.btnCreateNewLayout.Enabled = enable && ((UICommandBarsLayout)treeLayouts.SelectedNode.Tag).GetParentCollection() != null;
            }
            else
            {
                this.btnCreateChildLayout.Enabled = enable && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).LayoutCollection != null;
                this.btnCopyLayout.Enabled = enable && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).LayoutCollection != null;
                this.btnCreateNewLayout.Enabled = enable && ((UIPanelLayout)treeLayouts.SelectedNode.Tag).LayoutCollection != null;
            }
        }
        #endregion

        #region Event Designer

        /// <summary>
        /// Handlers are kept in the inherited Events list under EVENT_LayoutLoaded instead of in a
        /// delegate field, and the event is reachable only through ILayoutSupport.
        /// </summary>
        event EventHandler ILayoutSupport.LayoutLoaded
        {
            add { base.Events.AddHandler(UILayoutViewer.EVENT_LayoutLoaded, value); }
            remove { base.Events.RemoveHandler(UILayoutViewer.EVENT_LayoutLoaded, value); }
        }

        private void OnLayoutLoaded(EventArgs e) {
            // Reads the combined delegate stored under the key. It is null when no handler is
            // attached, and then nothing is invoked.
            EventHandler handler = base.Events[UILayoutViewer.EVENT_LayoutLoaded] as EventHandler;
            if (handler != null) {
                handler(this, e);
            }
        }

        /// <summary>
        /// Raised after any change the host should treat as modifying the managers' layout data:
        /// creating, copying, removing, switching, editing properties, or loading and saving files.
        /// </summary>
        public event EventHandler DataChanged;

        protected virtual void OnDataChanged(EventArgs e) {
            if (DataChanged != null) {
                DataChanged(this, e);
            }
        }

        public event EventHandler DisableCancel;

        protected virtual void OnDisableCancel(EventArgs e) {
            if (DisableCancel != null) {
                DisableCancel(this, e);
            }
        }
        #endregion
    }
}
