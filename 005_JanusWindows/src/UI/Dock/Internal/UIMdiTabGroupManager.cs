/*
 * Arranges a form's MDI child windows into tab groups that split the MdiClient area, stacked or
 * side by side, with splitters between them. It follows the form to find its MdiClient, and the
 * client's events drive the work. A new child is moved off-screen. Activation puts the child into
 * a group. Removal drops the child and disposes any group left empty. Moves and resizes rerun
 * RecalcLayout. The field manager is the current group, where new children go. Each group's
 * splitPercent is normalised by FixSplitter and turned into TabArea and splitter bounds by
 * RecalcLayout. Saved layouts store groups as numbered TabGroup entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class UIMdiTabGroupManager : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// The current group; new children are added here, and it is null when no MDI child is
        /// active.
        /// </summary>
        UIMdiTabGroup manager;

        /// <summary>
        /// Ordered list of UIMdiTabGroup; the order is the on-screen order and the serialized
        /// order, and every group except the last has a splitter.
        /// </summary>
        ArrayList groups;
        UIPanelManager panelManager;
        Form panelParent;
        System.Windows.Forms.MdiClient mdiClient;
        UIMdiClientSubclass mdiClientSubclass;
        /// <summary>
        /// True while a layout is loading, so the activation and Enter handlers do nothing.
        /// </summary>
        bool deserializing;

        // Hooks the MDI form and its client area (Dispose undoes each step).
        internal UIMdiTabGroupManager(UIPanelManager panelManager, Form form)
        {
            this.groups = new ArrayList();
            this.panelManager = panelManager;
            this.panelParent = form;
            this.panelParent.ControlAdded += new ControlEventHandler(mdiClient_ControlAdded);
            this.panelParent.ControlRemoved += new ControlEventHandler(mdiClient_ControlRemoved);
            this.panelParent.MdiChildActivate += new EventHandler(mdiClient_MdiChildActivate);
            // If no MdiClient exists yet, mdiClient_ControlAdded attaches it later.
            foreach (Control c in form.Controls)
            {
                if (c is MdiClient)
                {
                    this.SetMdiClient((MdiClient)c);
                    break;
                }
            }
        }

        internal ArrayList Groups
        {
            get { return this.groups; }
        }

        void AddMdiChild()
        {
            if (this.Form.ActiveMdiChild != null)
            {
                foreach (UIMdiTabGroup child in this.groups)
                {
                    if (child.ContainsForm(this.Form.ActiveMdiChild))
                    {
                        child.Remove(this.Form.ActiveMdiChild, false);
                        break;
                    }
                }

                UIMdiTabGroup guiGroup = new UIMdiTabGroup(this);
                this.groups.Add(guiGroup);
                this.manager = guiGroup;
                this.manager.Parent = panelParent;
                FixSplitter();
            }
        }

        internal void AddMdiChild(Form mdiChildForm)
        {
            AddMdiChild(this.groups.Count, mdiChildForm);
        }

        /// <summary>
        /// Moves the form into a new group inserted at index; index equal to Count appends it. If
        /// the form was already in a group, its existing tab object is reused, and a source group
        /// left empty is removed by RecalcLayout's sweep.
        /// </summary>
        internal void AddMdiChild(int index, Form mdiChildForm)
        {
            if (mdiChildForm != null)
            {
                UIMdiChildTab tabPage = null;
                foreach (UIMdiTabGroup child in this.groups)
                {
                    if (child.ContainsForm(mdiChildForm))
                    {
                        tabPage = child.Remove(mdiChildForm, false);
                        break;
                    }
                }

                UIMdiTabGroup guiGroup = new UIMdiTabGroup(this);
                this.groups.Insert(index, guiGroup);
                this.manager = guiGroup;
                this.manager.Parent = panelParent;
                // Called after the insert so the new group is counted when shares are spread and
                // splitters assigned.
                FixSplitter();

                if (tabPage == null)
                {
                    this.manager.AddMdiChild(mdiChildForm);
                }
                else
                {
                    this.manager.AddMdiChild(tabPage);
                }

                // The new group becomes current and shows the form.
                this.manager.SelectedForm = mdiChildForm;
                RecalcLayout();
            }
        }

        /// <summary>
        /// Moves or adds the form into dest and makes dest current; dest is not created or added to
        /// groups here.
        /// </summary>
        internal void AddMdiChild(UIMdiTabGroup dest, Form mdiChildForm)
        {
            if (mdiChildForm != null)
            {
                UIMdiChildTab tabPage = null;
                foreach (UIMdiTabGroup child in this.groups)
                {
                    if (child.ContainsForm(mdiChildForm))
                    {
                        tabPage = child.Remove(mdiChildForm, false);
                        break;
                    }
                }

                this.manager = dest;

                if (tabPage != null)
                    dest.AddMdiChild(tabPage);
                else
                    dest.AddMdiChild(mdiChildForm);

                this.manager.SelectedForm = mdiChildForm;

                RecalcLayout();
            }
        }

        internal Form Form
        {
            get { return this.panelParent; }
        }

        internal MdiClient MdiClient
        {
            get { return this.mdiClient; }
        }

        internal UIPanelManager PanelManager
        {
            get { return this.panelManager; }
        }

        ///<summary>
        ///Disposes the manager.
        ///</summary>
        ///<remarks>
        ///Removes references to MdiClient to aid in garbage collection.
        ///</remarks>
        internal void Dispose()
        {
            // Detaching first disposes every group and tab and restores the client's styles,
            // before the form's handlers are removed.
            this.SetMdiClient(null);
            this.panelParent.ControlAdded -= new ControlEventHandler(mdiClient_ControlAdded);
            this.panelParent.ControlRemoved -= new ControlEventHandler(mdiClient_ControlRemoved);
            this.panelParent.MdiChildActivate -= new EventHandler(mdiClient_MdiChildActivate);
            // Rearranges any remaining MDI children in cascade.
            this.panelParent.LayoutMdi(MdiLayout.Cascade);
            panelManager = null;
        }

        internal UIMdiTabGroup Manager
        {
            get { return manager; }
        }

        private MdiClient GetMdiClient()
        {
            return this.mdiClient;
        }

        /// <summary>
        /// Does nothing when the client is unchanged. For the old client it disposes all tabs and
        /// groups, clears the current group, disposes the subclass and unhooks events; a non-null
        /// new client gets a fresh subclass and the same six handlers. Passing null leaves the
        /// manager with no client.
        /// </summary>
        private void SetMdiClient(MdiClient mdiClient)
        {
            if (this.mdiClient != mdiClient)
            {
                if (this.mdiClient != null)
                {
                    foreach (UIMdiTabGroup child in groups)
                    {
                        UIMdiChildTab[] childForms= child.MdiTabs;

                        foreach (UIMdiChildTab form in childForms)
                            form.Dispose();

                        child.HasSplitter = false;
                        child.Dispose();
                    }

                    this.manager = null;

                    this.groups.Clear();

                    if(this.mdiClientSubclass != null)
                    {
                        this.mdiClientSubclass.Dispose();
                        this.mdiClientSubclass = null;
                    }

                    this.mdiClient.ControlAdded -= new ControlEventHandler(OnControlAdded);
                    this.mdiClient.ControlRemoved -= new ControlEventHandler(OnControlRemoved);
                    this.mdiClient.Move -= new EventHandler(OnMdiClientChanged);
                    this.mdiClient.Resize -= new EventHandler(OnMdiClientChanged);
                    this.mdiClient.Enter -= new EventHandler(mdiClient_Enter);
                    this.mdiClient.Disposed -= new EventHandler(OnMdiClientDisposed);
                }

                this.mdiClient = mdiClient;

                if (this.mdiClient != null)
                {
                    this.mdiClientSubclass = new UIMdiClientSubclass(this,mdiClient);
                    this.mdiClient.ControlAdded += new ControlEventHandler(OnControlAdded);
                    this.mdiClient.ControlRemoved += new ControlEventHandler(OnControlRemoved);
                    this.mdiClient.Move += new EventHandler(OnMdiClientChanged);
                    this.mdiClient.Resize += new EventHandler(OnMdiClientChanged);
                    this.mdiClient.Enter += new EventHandler(mdiClient_Enter);
                    this.mdiClient.Disposed += new EventHandler(OnMdiClientDisposed);
                }
            }
        }

        void SetupNewForm(Control c)
        {
            if (c is Form)
            {
                if (this.manager == null)
                    AddMdiChild((Form)c);
                else
                    this.manager.AddMdiChild((Form)c);

                RecalcLayout();
            }
        }

        void RemoveMdiChild(Control c)
        {
            if (c is Form)
            {
                foreach (UIMdiTabGroup child in groups)
                {
                    if (child.ContainsForm((Form)c))
                    {
                        // The true flag is used here, where the form left the client; moves
                        // between groups pass false.
                        child.Remove((Form)c, true);
                        if (child.TabCount == 0)
                        {
                            child.HasSplitter = false;
                            child.Dispose();
                            this.groups.Remove(child);

                            this.mdiClient.Invalidate();
                            FixSplitter();
                        }
                        // Leaving the loop right after groups may have changed keeps the ArrayList
                        // enumerator from failing.
                        break;
                    }
                }
                RecalcLayout();
            }
        }

        /// <summary>
        /// Marks splitters on all but the last group and scales splitPercent so the values add up
        /// to 1. If any group is -1, each -1 becomes 1, the others are multiplied by Count-1 and
        /// all are divided by Count: [0.3, 0.7, -1] becomes about [0.2, 0.467, 0.333]. Otherwise
        /// each is divided by the sum: [0.25, 0.25] becomes [0.5, 0.5].
        /// </summary>
        void FixSplitter()
        {
            float total = 0f;
            int total2 = 0;

            for (int i = 0; i < this.groups.Count; i++)
            {
                UIMdiTabGroup g = (UIMdiTabGroup)this.groups[i];

                g.HasSplitter = i < groups.Count - 1;

                if (g.splitPercent == -1f)
                    total2++;
                else
                    total += g.splitPercent;
            }

            if (total2 > 0)
            {
                total = this.groups.Count;

                foreach (UIMdiTabGroup g in this.groups)
                {
                    if (g.splitPercent == -1f)
                        g.splitPercent = 1f;
                    else
                        g.splitPercent *= this.groups.Count - 1;
                }
            }

            foreach (UIMdiTabGroup g in this.groups)
            {
                g.splitPercent /= total;
            }
        }

        /// <summary>
        /// Skipped with no client. Empty groups are removed first, then the client area minus the
        /// splitters is split by splitPercent, and each group then lays out its own tabs.
        /// </summary>
        internal void RecalcLayout()
        {
            if (this.mdiClient == null)
                return;

            // Walks backwards so RemoveAt does not skip the next group.
            for (int i = this.groups.Count - 1; i >= 0; i--)
            {
                UIMdiTabGroup group = (UIMdiTabGroup)this.groups[i];
                if (group.TabCount == 0)
                {
                    group.HasSplitter = false;
                    group.Dispose();
                    this.groups.RemoveAt(i);
                    FixSplitter();
                }
            }

            Rectangle parentArea = this.mdiClient.ClientRectangle;

            int tabGroupCount = this.groups.Count;

            if (tabGroupCount > 0)
            {
                if (this.panelManager.TabbedMdiSettings.GroupOrientation == MdiGroupOrientation.Horizontal)
                {
                    int totalHeight = parentArea.Height;
                    if (this.groups.Count > 1)
                        totalHeight -= (tabGroupCount - 1) * (panelManager.SplitterSize + 2);

                    int top = parentArea.Top;

                    int calcHeight = 0;
                    for (int i = 0; i < tabGroupCount; i++)
                    {
                        UIMdiTabGroup group = (UIMdiTabGroup)this.groups[i];

                        Rectangle groupArea;

                        int groupHeight = (int)(totalHeight * group.splitPercent);
                        groupArea =
                                new Rectangle(parentArea.X, top, parentArea.Width, groupHeight);

                        calcHeight += groupHeight;
                        top += groupArea.Height;

                        group.TabArea = groupArea;
                        if (group.HasSplitter)
                        {
                            // The splitter extends one pixel past each side of the client.
                            groupArea =
                                new Rectangle(
                                    parentArea.X - 1,
                                    top,
                                    parentArea.Width + 2,
                                    panelManager.SplitterSize + 2);

                            // Splitter bounds are in the form's client coordinates, so the point
                            // is converted from MdiClient coordinates through the screen.
                            Point desktopPoint = mdiClient.PointToScreen(groupArea.Location);
                            groupArea.Location = this.Form.PointToClient(desktopPoint);
                            group.Splitter.Bounds = groupArea;
                            top += groupArea.Height;
                        }
                    }

                    if (tabGroupCount > 0)
                    {
                        UIMdiTabGroup group = (UIMdiTabGroup)this.groups[groups.Count - 1];

                        // Truncating each share can leave pixels unused; the last group takes
                        // them.
                        Rectangle r = group.TabArea;
                        r.Height += (totalHeight - calcHeight);

                        group.TabArea = r;
                    }
                }
                else
                {
                    // The same calculation as above, dividing width instead of height.
                    int totalWidth = parentArea.Width;
                    if (this.groups.Count > 1)
                        totalWidth -= (tabGroupCount - 1) * (panelManager.SplitterSize + 2);

                    int left = parentArea.X;

                    int calcWidth = 0;
                    for (int i = 0; i < tabGroupCount; i++)
                    {
                        UIMdiTabGroup group = (UIMdiTabGroup)this.groups[i];

                        Rectangle groupArea;

                        int groupWidth = (int)(totalWidth * group.splitPercent);
                        groupArea =
                            new Rectangle(left, parentArea.Y, groupWidth, parentArea.Height);


                        calcWidth += groupWidth;
                        left += groupArea.Width;

                        group.TabArea = groupArea;
                        if (group.HasSplitter)
                        {
                            groupArea =
                                new Rectangle(left,
                                    parentArea.Y - 1,
                                    panelManager.SplitterSize + 2,
                                    parentArea.Height + 2);

                            Point desktopPoint = mdiClient.PointToScreen(groupArea.Location);
                            groupArea.Location = this.Form.PointToClient(desktopPoint);
                            group.Splitter.Bounds = groupArea;
                            left += groupArea.Width;
                        }
                    }

                    if (tabGroupCount > 0)
                    {
                        UIMdiTabGroup group = (UIMdiTabGroup)this.groups[groups.Count - 1];

                        Rectangle r = group.TabArea;
                        r.Width += (totalWidth - calcWidth);

                        group.TabArea = r;
                    }
                }
            }

            this.mdiClient.Invalidate();

            foreach (UIMdiTabGroup group in groups)
            {
                group.RecalcLayout(true);
            }
        }

        /// <summary>
        /// With no groups the whole area is painted as AppWorkspace. With groups, something is
        /// painted only when WindowPadding is non-zero on any side. Then the part of each group's
        /// TabArea below its own control height is filled in the style of its selected tab, with
        /// the Active colour for the current group.
        /// </summary>
        internal void PaintBackground(Graphics graph, Rectangle clipRect)
        {
            UIPanelOuterGroupControl control = panelManager.CreateUIPanelOuterGroupControl();

            if (this.groups.Count == 0)
            {
                control.PaintInnerOuterTabs(graph, clipRect, PanelInnerAreaStyle.AppWorkspace);
                return;
            }

            bool fillBackground = false;
            PanelPadding windowPadding = panelManager.TabbedMdiSettings.WindowPadding;
            fillBackground = windowPadding.Left != 0 || windowPadding.Top != 0 || windowPadding.Right != 0 || windowPadding.Bottom != 0;

            if (fillBackground)
            {
                foreach (UIMdiTabGroup child in this.groups)
                {
                    Rectangle rect = child.TabArea;

                    // The control height less one pixel is skipped, so the fill starts just under
                    // the group control.
                    rect.Y += child.Height - 1;
                    rect.Height -= child.Height - 1;

                    Office2003TabColor tabColor =
                        Office2003TabColor.Inactive;
                    if (child == this.manager)
                        tabColor = Office2003TabColor.Active;

                    UIFormatStyle s = child.GetStyle(child.SelectedTab, tabColor, false);
                    control.FillBackground(graph, rect, s);
                }
            }
        }

        /// <summary>
        /// Syncs the current group with the form's active child; with none active, no group is
        /// current.
        /// </summary>
        private void mdiClient_MdiChildActivate(object sender, EventArgs e)
        {
            if (deserializing)
                return;

            this.mdiClient.Invalidate();

            if (this.Form.ActiveMdiChild == null)
            {
                this.manager = null;
                return;
            }

            OnTabChanged(this.Form.ActiveMdiChild, true);
        }

        /// <summary>
        /// Finds the group holding f. If there is none, f is added to a new group when nothing is
        /// current, or else to the current group. The group then selects f and every group is
        /// repainted. Passing false for changeCurrentGroup keeps the current group unless f was
        /// added.
        /// </summary>
        private void OnTabChanged(Form f, bool changeCurrentGroup)
        {
            UIMdiTabGroup g = null;

            foreach (UIMdiTabGroup child in this.groups)
            {
                if (child.ContainsForm(f))
                {
                    g = child;
                    break;
                }
            }

            if (g != null)
            {
                if (changeCurrentGroup)
                    this.manager = g;
            }
            else
            {
                if (this.manager == null)
                    AddMdiChild(f);
                else
                    this.manager.AddMdiChild(f);

                g = this.manager;
            }

            g.SelectedForm = f;

            foreach (UIMdiTabGroup child in this.groups)
            {
                child.Invalidate();
            }
        }

        /// <summary>
        /// Attaches an MdiClient when it is added to the form later.
        /// </summary>
        private void mdiClient_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is MdiClient)
            {
                SetMdiClient((MdiClient)e.Control);
            }
        }

        private void mdiClient_ControlRemoved(object sender, ControlEventArgs e)
        {
            if (e.Control == this.mdiClient)
            {
                SetMdiClient(null);
            }
        }

        /// <summary>
        /// Focus entering the client also syncs the current group with the active child.
        /// </summary>
        private void mdiClient_Enter(object sender, EventArgs e)
        {
            if (this.Form.ActiveMdiChild != null && !deserializing)
                OnTabChanged(this.Form.ActiveMdiChild, true);
        }

        /// <summary>
        /// Each child of an MdiClient is a Form. Manual start position keeps it where it is put,
        /// one form width left of the client, so it stays hidden. The form joins a group once it
        /// becomes the active child, through OnTabChanged.
        /// </summary>
        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            Form f = (Form)e.Control;
            f.StartPosition = FormStartPosition.Manual;
            e.Control.Left = -e.Control.Width;;
        }

        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            RemoveMdiChild(e.Control);
        }

        private void OnMdiClientChanged(object sender, EventArgs e)
        {
            RecalcLayout();
        }

        private void OnMdiClientDisposed(object sender, EventArgs e)
        {
           SetMdiClient(null);
        }

        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        /// <summary>
        /// Closes all current children, rebuilds the groups from TabGroup0, TabGroup1 and so on
        /// until an index is missing, then lays them out and activates the saved active group, or
        /// the first group if none was saved as active.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            MdiClient client = this.mdiClient;
            // Detaching first unhooks the client's events, so closing the children below does not
            // go through RemoveMdiChild.
            this.SetMdiClient(null);
            if (client != null)
            {
                // A copy is enumerated because closing a form removes it from client.Controls.
                foreach (Form f in new ArrayList(client.Controls))
                {
                    f.Close();
                }
            }

            // Reattaching gives a fresh subclass and handlers on the same client.
            this.SetMdiClient(client);

            // Keeps activation events raised while the groups are filled from changing the current
            // group.
            this.deserializing = true;

            UIMdiTabGroup active = null;

            int i = 0;

            PropertyValue pv = reader[string.Concat("TabGroup", i)];
            while (pv != null)
            {
                UIMdiTabGroup g = new UIMdiTabGroup(this);

                pv.DeserializeObject(g);

                //Ignore empty group
                if (g.MdiTabs.Length > 0)
                {
                    g.Parent = this.Form;
                    this.groups.Add(g);

                    // If more than one group is marked active, the last one read wins.
                    if (g.IsActiveGroup)
                        active = g;
                }

                i++;

                pv = reader[string.Concat("TabGroup", i)];
            }

            FixSplitter();
            RecalcLayout();

            foreach (UIMdiTabGroup g in groups)
            {
                g.RecalcLayout(true);
            }

            deserializing = false;

            if (active == null)
            {
                if (this.groups.Count > 0)
                {
                    active = (UIMdiTabGroup)this.groups[0];
                }
            }

            if (active != null)
            {
                // Activation runs after deserializing is cleared, so the handlers work again, and
                // OnTabChanged then makes this group current.
                active.SelectedForm.Activate();
                OnTabChanged(active.SelectedForm, true);
            }
        }

        /// <summary>
        /// Writes groups in list order under consecutive indices, which is the order Deserialize
        /// reads back until the first missing index.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int i = 0;
            foreach (UIMdiTabGroup child in this.groups)
            {
                info.AddValue(string.Concat("TabGroup", i), child);
                i++;
            }
        }

        #endregion
    }
}
