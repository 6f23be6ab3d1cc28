/*
 * Keeps the MDI child forms of a parent form arranged in an ordered list of UIMdiTabGroup objects
 * that split the MdiClient area along one axis, and saves or restores that arrangement through
 * IJanusXmlLayoutsSupport. The constructor and the Client setter hook events on the parent form,
 * the MdiClient and each child form. Those handlers feed AttachChild, DetachChild, ActivateForm
 * and LayoutTabGroups, which put forms into groups, drop groups that have become empty and
 * recompute bounds. Each group's bvs is rescaled by NormalizeGroupSizes before layout uses it as a
 * share of the free space. activeTabGroup receives forms that are not yet in any group, and
 * suspendActivation mutes MDI activation events while the constructor or Deserialize rebuild
 * state.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Dock.Internal
{
    internal class JNSBY : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Group that receives newly shown forms and that DrawBackground paints as selected; it is
        /// null when there are no groups or when the parent has no active MDI child.
        /// </summary>
        private UIMdiTabGroup activeTabGroup = null;
        /// <summary>
        /// List order is layout order (first group at the top or left) and also the TabGroupN
        /// numbering used by Serialize and Deserialize.
        /// </summary>
        private ArrayList tabGroups = null;
        private UIPanelManager manager = null;
        private Form parentForm = null;
        private MdiClient mdiClient = null;
        /// <summary>
        /// While true, OnFormVisibleChanged ignores show and hide changes, so code that toggles a
        /// child's visibility can do so without the form being added to or removed from a group.
        /// </summary>
        internal bool suspendVisibleTracking = false;
        /// <summary>
        /// Cleared by DetachChild when that form leaves its group, so it never refers to a form
        /// that has been detached.
        /// </summary>
        private Form lastActivatedForm = null;
        /// <summary>
        /// While true, OnMdiChildActivate returns at once and OnClientEnter does nothing, so
        /// activations raised by the constructor or by Deserialize don't move forms between groups
        /// halfway through a rebuild.
        /// </summary>
        private bool suspendActivation = false;
        #region IJanusXmlLayoutsSupport Members

        string IJanusXmlLayoutsSupport.Identifier
        {
            // Returns null, so the layout writer is given no identifier for this object.
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Clearing Client first disposes every current group and unhooks the MdiClient events, so
        /// the children closed next don't go through OnClientControlRemoved. The children are
        /// copied into an array first because closing a form changes temp.Controls during the loop.
        /// Reattaching the client hooks the events again before new groups are read.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            MdiClient temp = this.mdiClient;
            this.Client = null;
            if (temp != null)
			{
                Control[] children = new Control[temp.Controls.Count];
                temp.Controls.CopyTo(children, 0);
                foreach (Form child in children)
                {
                    child.Close();
                }
            }
            this.Client = temp;
            
            // Suppresses OnMdiChildActivate while groups are being rebuilt; it is reset after
            // layout, just before the chosen group is activated.
            this.suspendActivation = true;
            
            UIMdiTabGroup firstTabGroup = null;

            // Groups are read as TabGroup0, TabGroup1, … until the first missing key, which
            // matches how Serialize numbers them; a gap in the numbering ends the read.
            int groupIndex = 0;
            PropertyValue groupValue = reader["TabGroup" + groupIndex];
            while (groupValue != null)
            {
                UIMdiTabGroup g = new UIMdiTabGroup(this);
                
                // Set before DeserializeObject, so the group being read is the active group while
                // its contents are restored.
                this.activeTabGroup = g;
                groupValue.DeserializeObject(g);
                // A group that comes back with no tabs is disposed rather than kept, so an empty
                // group never reaches the list.
                if (g.MdiTabs.Length > 0)
                {
                    // Asserts the AllWindows UI permission only around the Parent assignment, and
                    // reverts it in finally so the assert does not outlive the call.
                    new UIPermission(UIPermissionWindow.AllWindows).Assert();
                    try
                    {
                        g.Parent = this.ParentForm;
                    }
                    finally{
                        CodeAccessPermission.RevertAssert();
                    }

                    tabGroups.Add(g);

                    // When more than one group has bws set, the last one read wins; firstTabGroup
                    // is the group that is activated at the end.
                    if(g.bws)
                        firstTabGroup = g;
                }
                else
                {
                    if (this.activeTabGroup == g) this.activeTabGroup = firstTabGroup;
                     
                    g.Dispose();
                }
                groupIndex++;
                groupValue = reader["TabGroup" + groupIndex];
            }
            // Sizes are normalized once, after all groups are known, so their bvs shares are
            // scaled against the final group count.
            this.NormalizeGroupSizes();
            this.LayoutTabGroups();
            foreach (UIMdiTabGroup g in this.tabGroups)
            {
                g.a(true);
            }
            this.suspendActivation = false;
            // If no restored group had bws set, the first group in the list is activated instead;
            // when no groups were restored, nothing is activated.
            if (firstTabGroup == null && this.tabGroups.Count > 0)
                firstTabGroup = (UIMdiTabGroup) this.tabGroups[0];

            if (firstTabGroup != null)
                firstTabGroup.d().Activate();
        }

        /// <summary>
        /// Writes the groups in list order as TabGroup0 to TabGroupN-1, which is the order
        /// Deserialize restores and lays them out in.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            int groupIndex = 0;
            foreach (UIMdiTabGroup g in this.tabGroups)
            {
                info.AddValue("TabGroup" + groupIndex, g);
                groupIndex++;
            }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return "TabGroup"; }
        }

        #endregion

        /// <summary>
        /// tabGroups is created before Client is set, and Client is taken from the first MdiClient
        /// among the form's controls. If there is none, OnParentControlAdded picks it up when one
        /// is added later.
        /// </summary>
        internal JNSBY(UIPanelManager manager, Form form)
        {
            this.tabGroups = new ArrayList();

            this.manager = manager;
            this.parentForm = form;
            
            foreach (Control control in this.parentForm.Controls)
            {
                if (control is MdiClient)
                {
                    this.Client = (MdiClient) control;
                    break;
                }
            }

			UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            // Activation events are muted for the whole constructor, because
            // activeChild.Activate() below raises MdiChildActivate and ActivateForm is called
            // explicitly instead.
            this.suspendActivation = true;
            this.parentForm.ControlAdded += new ControlEventHandler(this.OnParentControlAdded);
            this.parentForm.ControlRemoved += new ControlEventHandler(this.OnParentControlRemoved);
            this.parentForm.MdiChildActivate += new EventHandler(this.OnMdiChildActivate);
            this.parentForm.Load += new EventHandler(this.OnLayoutChanged);
            permission.Assert();
            // ActiveMdiChild is read before the loop because ActivateForm on each visible child
            // can change which form is active; the value is read under the asserted AllWindows
            // permission.
            Form activeChild = null;
            try
            {
                activeChild = this.parentForm.ActiveMdiChild;
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
            
            // Visible children go into groups without changing the active group; every child,
            // hidden or not, gets a VisibleChanged handler, so forms shown later are attached
            // then.
            foreach (Form child in this.parentForm.MdiChildren)
            {
                if (child.Visible)
                {
                    this.ActivateForm(child, false);
                }
                child.VisibleChanged += new EventHandler(this.OnFormVisibleChanged);
            }
            
            // Reactivates the child that was active before and then calls ActivateForm with
            // selectGroup true, so the group holding it becomes activeTabGroup.
            if (activeChild != null)
            {
                permission.Assert();
                try
                {
                    activeChild.Activate();
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                this.ActivateForm(activeChild, true);
            }
            this.suspendActivation = false;
        }

        /// <summary>
        /// A form that becomes visible is attached to a group and a hidden one is detached, unless
        /// suspendVisibleTracking is set.
        /// </summary>
        private void OnFormVisibleChanged(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            if(!this.suspendVisibleTracking)
            {
                if(form.Visible)
                    this.AttachChild(form);
                else
                    this.DetachChild(form);
            }
        }

        internal ArrayList TabGroups
        {
            get { return this.tabGroups; }
        }

        /// <summary>
        /// Appends the new group after all existing groups, so it is laid out last (bottom or
        /// right).
        /// </summary>
        internal void CreateTabGroup(Form form)
        {
            this.CreateTabGroup(this.tabGroups.Count, form);
        }

        /// <summary>
        /// index must lie between 0 and tabGroups.Count, or ArrayList.Insert throws. If the form
        /// already sits in a group, its existing tab is taken out of that group with a(form, false)
        /// and moved into the new group; otherwise a new tab is made with b(form). The group that
        /// is left behind is not removed here, and LayoutTabGroups at the end drops it if it is now
        /// empty.
        /// </summary>
        internal void CreateTabGroup(int index, Form form)
        {
            if (form != null)
            {
                UIMdiChildTab tab = null;
                foreach (UIMdiTabGroup g in tabGroups)
                {
                    if (g.ContainsForm(form))
                    {
                        tab = g.a(form, false);
                        break;
                    }
                }

                UIMdiTabGroup group = new UIMdiTabGroup(this);
                this.tabGroups.Insert(index, group);
                this.activeTabGroup = group;
                if (tab == null)
                {
                    tab = this.activeTabGroup.b(form);
                }
                else
                {
                    this.activeTabGroup.a(tab);
                }
                // Asserts the AllWindows UI permission only for the Parent assignment and reverts
                // it in finally.
                new UIPermission(UIPermissionWindow.AllWindows).Assert();
                try
                {
                    this.activeTabGroup.Parent = this.parentForm;
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                // Normalizing happens after the insert, so the new group's bvs is rescaled
                // together with the others before LayoutTabGroups uses it.
                this.NormalizeGroupSizes();
                this.manager.a(this.activeTabGroup, tab);
                this.activeTabGroup.a(form);
                this.LayoutTabGroups();
            }
        }

        /// <summary>
        /// group must not be null, because it is used without a check. The form's existing tab is
        /// moved out of whichever group holds it, or a new tab is made. Sizes are not normalized
        /// here, and a source group that is left empty is removed by the LayoutTabGroups call at
        /// the end.
        /// </summary>
        internal void MoveToTabGroup(UIMdiTabGroup group, Form form)
        {
            if (form != null)
            {
                UIMdiChildTab tab = null;
                foreach (UIMdiTabGroup t in tabGroups)
                {
                    if (t.ContainsForm(form))
                    {
                        tab = t.a(form, false);
                        break;
                    }
                }
                this.activeTabGroup = group;
                if (tab != null)
                {
                    group.a(tab);
                }
                else
                {
                    group.b(form);
                }
                this.activeTabGroup.a(form);
                this.LayoutTabGroups();
            } 
        }

        internal Form ParentForm
        {
            get { return this.parentForm; }
            set { this.parentForm = value; }
        }

	    internal UIPanelManager Manager
	    {
		    get { return this.manager; }
	    }

        /// <summary>
        /// Clearing Client first disposes all groups and unhooks the MdiClient events. The parent's
        /// events are then unhooked and its children cascaded. Afterwards the instance holds no
        /// form or manager, so methods that use either must not be called after Detach.
        /// </summary>
        internal void Detach()
        {
            this.Client = null;
            this.parentForm.ControlAdded -= new ControlEventHandler(this.OnParentControlAdded);
            this.parentForm.ControlRemoved -= new ControlEventHandler(this.OnParentControlRemoved);
            this.parentForm.MdiChildActivate -= new EventHandler(this.OnMdiChildActivate);
            this.parentForm.Load -= new EventHandler(this.OnLayoutChanged);
            this.parentForm.LayoutMdi(MdiLayout.Cascade);
            this.parentForm = null;
            this.manager = null;
        }


        internal UIMdiTabGroup ActiveTabGroup
        {
            get { return this.activeTabGroup; }
        }

        /// <summary>
        /// Setting the same client again does nothing. Replacing a client unhooks VisibleChanged on
        /// the forms in its Controls, disposes every group after calling b() on each tab, clears
        /// the list and unhooks the client events. Only then is the new client stored and hooked.
        /// Setting null therefore tears everything down.
        /// </summary>
        internal MdiClient Client
        {
            get { return this.mdiClient; }
            private set
            {
                if(this.mdiClient != value)
                {
                    if(this.mdiClient != null)
                    {
                        foreach (Control control in this.mdiClient.Controls)
                        {
                            if (control is Form)
                            {
                                control.VisibleChanged -= new EventHandler(this.OnFormVisibleChanged);
                            }
                        }

                        foreach (UIMdiTabGroup group in this.tabGroups)
                        {
                            UIMdiChildTab[] tabs = group.MdiTabs;
                            foreach (UIMdiChildTab tab in tabs)
                            {
                                tab.b();
                            }
                            group.c(false);
                            group.Dispose();
                        }
                        this.activeTabGroup = null;
                        this.tabGroups.Clear();
                        JNST.c(this.mdiClient);
                        this.mdiClient.ControlAdded -= new ControlEventHandler(this.OnClientControlAdded);
                        this.mdiClient.ControlRemoved -= new ControlEventHandler(this.OnClientControlRemoved);
                        this.mdiClient.Move -= new EventHandler(this.OnLayoutChanged);
                        this.mdiClient.Resize -= new EventHandler(this.OnLayoutChanged);
                        this.mdiClient.Enter -= new EventHandler(this.OnClientEnter);
                        this.mdiClient.Disposed -= new EventHandler(this.OnClientDisposed);
                    }
                    this.mdiClient = value;
                    if(this.mdiClient != null)
                    {
                        this.mdiClient.ControlAdded += new ControlEventHandler(this.OnClientControlAdded);
                        this.mdiClient.ControlRemoved += new ControlEventHandler(this.OnClientControlRemoved);
                        this.mdiClient.Move += new EventHandler(this.OnLayoutChanged);
                        this.mdiClient.Resize += new EventHandler(this.OnLayoutChanged);
                        this.mdiClient.Enter += new EventHandler(this.OnClientEnter);
                        this.mdiClient.Disposed += new EventHandler(this.OnClientDisposed);
                        JNST.a(this, this.mdiClient);
                        this.mdiClient.Invalidate();
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for a visible Form. It returns early when any group already has a tab for the
        /// form, so a form raising VisibleChanged and ControlAdded is never added twice. Otherwise
        /// the form joins activeTabGroup, or a first group is created.
        /// </summary>
        private void AttachChild(Control control)
        {
            if(control is Form && control.Visible)
            {
                foreach (UIMdiTabGroup group in this.tabGroups)
                {
                    foreach (UIMdiChildTab tab in group.MdiTabs)
                    {
                        if(tab.Form == (Form) control)
                        {
                            return;
                        }
                    }
                }
                if(this.activeTabGroup == null)
                {
                    this.CreateTabGroup((Form) control);
                }
                else
                {
                    this.activeTabGroup.b((Form) control);
                }
                this.LayoutTabGroups();
            }
        }

        /// <summary>
        /// Only the first group that contains the form is changed. If that group still has tabs,
        /// the loop stops there. Otherwise the group is disposed and removed, and the loop must
        /// break immediately, because the ArrayList was changed during foreach and the next
        /// MoveNext would throw.
        /// </summary>
        private void DetachChild(Control control)
        {
            if(control is Form)
            {
                foreach (UIMdiTabGroup group in this.tabGroups)
                {
                    if (group.ContainsForm((Form) control))
                    {
                        group.a((Form) control, true);
                        if(((Form) control) == this.lastActivatedForm)
                        {
                            this.lastActivatedForm = null;
                        }
                        if(group.TabCount != 0)
                        {
                            break;
                        }
                        group.c(false);
                        group.Dispose();
                        this.tabGroups.Remove(group);
                        if(this.tabGroups.Count == 0)
                        {
                            this.activeTabGroup = null;
                        }
                        this.mdiClient.Invalidate();
                        this.NormalizeGroupSizes();
                        if (this.Manager != null)
                            this.Manager.a(group);
                        break;
                    }
                }
                this.LayoutTabGroups();
            }
        }

        /// <summary>
        /// When any group has bvs == -1, each -1 becomes 1 and each other value is multiplied by
        /// Count-1, with Count as the divisor. For example, 0.6, 0.4 and a new -1 become 1.2, 0.8
        /// and 1, which divide by 3 to 0.4, 0.267 and 0.333. Without any -1, values are divided by
        /// their sum, so 2, 1, 1 become 0.5, 0.25, 0.25. For an empty list, nothing changes.
        /// </summary>
        private void NormalizeGroupSizes()
        {
            float totalWidth = 0;
            int unlimitedWidthTimes = 0;
            for (int index = 0; index < this.tabGroups.Count; index++)
            {
                UIMdiTabGroup group = (UIMdiTabGroup)this.tabGroups[index];
                // Passes true for every group but the last.
                group.c(index < this.tabGroups.Count - 1);
                if (group.bvs == -1)
                    unlimitedWidthTimes += 1;
                else
                    totalWidth = totalWidth + group.bvs;
            }
            
            if(unlimitedWidthTimes > 0)
            {
                totalWidth = tabGroups.Count;                
                foreach (UIMdiTabGroup group in this.tabGroups)
                {
                    if(group.bvs == -1) 
                        group.bvs = 1.0f;
                    else
                        group.bvs = group.bvs * (tabGroups.Count - 1);
                }
            }
            foreach (UIMdiTabGroup group in this.tabGroups)
            {
                group.bvs = group.bvs / totalWidth;
            }            
        }

        /// <summary>
        /// Returns quietly if the list was never created; groups are invalidated from last to
        /// first.
        /// </summary>
        internal void InvalidateTabGroups()
        {
            if(this.tabGroups != null)
            {
                for(int i = this.tabGroups.Count - 1; i >= 0; i--)
                {
                    UIMdiTabGroup group = (UIMdiTabGroup)this.tabGroups[i];
                    group.Invalidate();
                }
            }
        }

        /// <summary>
        /// Does nothing until an MdiClient is attached. Every call first removes groups that have
        /// no tabs, then splits the client area among the remaining groups.
        /// </summary>
        internal void LayoutTabGroups()
        {
            if (this.mdiClient == null)
            {
                return;
            }

            //remove empty tab-group

            int index;
            UIMdiTabGroup tabGroup;
            
            // Walks backwards so RemoveAt does not shift the indices still to be visited; sizes
            // are renormalized after each removal so the remaining shares are rescaled over the
            // smaller count.
            for (index = this.tabGroups.Count - 1; index >= 0; index--)
            {
                tabGroup = (UIMdiTabGroup)this.tabGroups[index];
                if (tabGroup.TabCount == 0)
                {
                    tabGroup.c(false);
                    tabGroup.Dispose();
                    this.tabGroups.RemoveAt(index);

                    this.NormalizeGroupSizes();

                    if (this.Manager != null)
                        this.Manager.a(tabGroup);
                }
            }

            Rectangle clientRectangle = this.mdiClient.ClientRectangle;
            int count = this.tabGroups.Count;
            if(count > 0)
            {
                // Horizontal orientation stacks groups top to bottom and splits the height; any
                // other orientation places them left to right and splits the width.
                if(this.manager.TabbedMdiSettings.GroupOrientation == TabGroupOrientation.Horizontal)
                {
                    int available = clientRectangle.Height;
                    if(this.tabGroups.Count > 1)
                    {
                        // Reserves SplitterSize + 2 pixels between each pair of groups. With a
                        // height of 599, SplitterSize 4 and three groups, available is 599 - 2 × 6
                        // = 587.
                        available = available - (count - 1) * (this.manager.SplitterSize + 2);
                    }
                    int top = clientRectangle.Top;
                    int used = 0;
                    for(index = 0; index < count; index++)
                    {
                        tabGroup = (UIMdiTabGroup)this.tabGroups[index];
                        // The cast truncates, so the shares 0.5, 0.25 and 0.25 of 587 give 293,
                        // 146 and 146, which leaves 2 pixels unused.
                        int height = (int)(available * tabGroup.bvs);
                        Rectangle rectangle = new Rectangle(clientRectangle.X, top, clientRectangle.Width, height);
                        used += height;
                        top += rectangle.Height;
                        tabGroup.a(rectangle);
                        // When l() is true, the SplitterSize + 2 strip after the group goes to the
                        // bounds of m(). Its location is converted from MdiClient coordinates to
                        // ParentForm coordinates, and top moves past the strip.
                        if(tabGroup.l())
                        {
                            rectangle = new Rectangle(clientRectangle.X - 1, top, clientRectangle.Width + 2, this.manager.SplitterSize + 2);
                            Point point = this.mdiClient.PointToScreen(rectangle.Location);
                            rectangle.Location = this.ParentForm.PointToClient(point);
                            tabGroup.m().Bounds = rectangle;
                            top += rectangle.Height;
                        }
                    }
                    // The pixels lost to truncation (2 in the example above) are added to the last
                    // group's height, so the groups fill the client exactly.
                    if(this.tabGroups.Count > 0)
                    {
                        tabGroup = (UIMdiTabGroup)this.tabGroups[this.tabGroups.Count - 1];
                        Rectangle bounds = tabGroup.c();
                        bounds.Height = bounds.Height + (available - used);
                        tabGroup.a(bounds);
                    }
                }
                else
                {
                    int available = clientRectangle.Width;
                    if(this.tabGroups.Count > 1)
                    {
                        // Same reservation as in the horizontal case, applied to the width.
                        available = available - (count - 1) * (this.manager.SplitterSize + 2);
                    }
                    int left = clientRectangle.X;
                    int used = 0;
                    for(index = 0; index < count; index++)
                    {
                        tabGroup = (UIMdiTabGroup)this.tabGroups[index];
                        int width = (int)(available * tabGroup.bvs);
                        Rectangle rectangle = new Rectangle(left, clientRectangle.Y, width, clientRectangle.Height);
                        used += width;
                        left += rectangle.Width;
                        tabGroup.a(rectangle);
                        if(tabGroup.l())
                        {
                            rectangle = new Rectangle(left, clientRectangle.Y - 1, this.manager.SplitterSize + 2, clientRectangle.Height + 2);
                            Point point = this.mdiClient.PointToScreen(rectangle.Location);
                            rectangle.Location = this.ParentForm.PointToClient(point);
                            tabGroup.m().Bounds = rectangle;
                            left += rectangle.Width;
                        }
                    }
                    // The width lost to truncation is added to the last group, so the groups reach
                    // the right edge.
                    if(this.tabGroups.Count > 0)
                    {
                        tabGroup = (UIMdiTabGroup)this.tabGroups[this.tabGroups.Count - 1];
                        Rectangle bounds = tabGroup.c();
                        bounds.Width = bounds.Width + (available - used);
                        tabGroup.a(bounds);
                    }
                }
            }
            this.mdiClient.Invalidate();
            foreach (UIMdiTabGroup group in this.tabGroups)
            {
                group.a(true);
                if(group.l())
                {
                    group.m().Invalidate();
                }
            }
        }

        /// <summary>
        /// With no groups, the whole rectangle is filled as an AppWorkspace background. Otherwise
        /// something is painted only when any WindowPadding side is nonzero, and the rectangle
        /// parameter is then not used.
        /// </summary>
        internal void DrawBackground(Graphics graphics, Rectangle rectangle)
        {
            JNSB painter = this.manager.k();
            if(this.tabGroups.Count == 0)
            {
                painter.DrawInnerAreaBackground(graphics, rectangle, PanelInnerAreaStyle.AppWorkspace);
                return;
            }
            bool flag = false;
            PanelPadding padding = this.manager.TabbedMdiSettings.WindowPadding;
            flag = padding.Left != 0 || padding.Top != 0 || padding.Right != 0 || padding.Bottom != 0;
            if(flag)
            {
                foreach (UIMdiTabGroup group in this.tabGroups)
                {
                    // The painted area starts one pixel above the group's bottom edge. For
                    // example, c() = (0, 0, 400, 300) with a group Height of 24 gives (0, 23, 400,
                    // 277).
                    Rectangle tabPanelBounds = group.c();
                    tabPanelBounds.Y = tabPanelBounds.Y + (group.Height - 1);
                    tabPanelBounds.Height = tabPanelBounds.Height - (group.Height - 1);
                    ButtonState buttonState = ButtonState.Normal;
                    // The active group's background uses the style for ButtonState.Selected, and
                    // the other groups use Normal.
                    if (group == this.activeTabGroup)
                    {
                        buttonState = ButtonState.Selected;
                    }
                    UIFormatStyle style = group.a(group.SelectedTab, buttonState, false);
                    painter.DrawMdiBackground(graphics, tabPanelBounds, style);
                }
            }
        }

        /// <summary>
        /// A null ActiveMdiChild clears activeTabGroup, so the next form shown starts in a new
        /// group; otherwise the active child's group becomes active.
        /// </summary>
        private void OnMdiChildActivate(object sender, EventArgs e)
        {
            if(this.suspendActivation)
            {
                return;
            }
            if(this.mdiClient != null)
            {
                this.mdiClient.Invalidate();
            }
            if (this.ParentForm.ActiveMdiChild == null)
            {
                this.activeTabGroup = null;
            }
            else
            {
                this.ActivateForm(this.ParentForm.ActiveMdiChild, true);
            }
        }

        /// <summary>
        /// Finds the first group that holds the form. An owner group becomes active only when
        /// selectGroup is true. A form in no group is added to activeTabGroup, or to a newly
        /// created group, and that group becomes the owner. Every group is then invalidated.
        /// </summary>
        private void ActivateForm(Form form, bool selectGroup)
        {
            this.lastActivatedForm = form;
            UIMdiTabGroup ownerGroup = null;
            foreach (UIMdiTabGroup group in tabGroups)
            {
                if (group.ContainsForm(form))
                {
                    ownerGroup = group;
                    break;
                }
            }
            if (ownerGroup != null)
            {
                if(selectGroup)
                {
                    this.activeTabGroup = ownerGroup;
                }
            }
            else
            {
                if(this.activeTabGroup == null)
                {
                    this.CreateTabGroup(form);
                }
                else
                {
                    this.activeTabGroup.b(form);
                }
                ownerGroup = this.activeTabGroup;
            }
            ownerGroup.a(form);
            foreach (UIMdiTabGroup group in this.tabGroups)
            {
                group.Invalidate();
            }
        }

        /// <summary>
        /// Adopts an MdiClient added to the parent after construction.
        /// </summary>
        private void OnParentControlAdded(object sender, ControlEventArgs e)
        {
            if(e.Control is MdiClient)
            {
                this.Client = (MdiClient) e.Control;
            }
        }

        /// <summary>
        /// Setting Client to null here disposes all groups once the parent loses the MdiClient.
        /// </summary>
        private void OnParentControlRemoved(object sender, ControlEventArgs e)
        {
            if(e.Control == this.mdiClient)
            {
                this.Client = null;
            }
        }

        /// <summary>
        /// When the MdiClient gets focus, activeTabGroup is brought back in line with the parent's
        /// active child.
        /// </summary>
        private void OnClientEnter(object sender, EventArgs e)
        {
            if(this.ParentForm.ActiveMdiChild!= null && !this.suspendActivation)
            {
                this.ActivateForm(this.ParentForm.ActiveMdiChild, true);
            }
        }

        /// <summary>
        /// Every control added to the MdiClient is treated as a Form. Manual start position keeps
        /// Windows Forms from repositioning it, so the Left set next, 2000 pixels past the client's
        /// right edge, stays in effect before the form is attached to a group.
        /// </summary>
        private void OnClientControlAdded(object sender, ControlEventArgs e)
        {
            Control control = e.Control;
            Form form = (Form) control;
            control.VisibleChanged += new EventHandler(this.OnFormVisibleChanged);
            form.StartPosition = FormStartPosition.Manual;
            control.Left = mdiClient.ClientRectangle.Right + 2000;
            this.AttachChild(e.Control);
        }

        /// <summary>
        /// Detaches first and then removes the VisibleChanged handler, so later visibility changes
        /// of the removed form are not tracked.
        /// </summary>
        private void OnClientControlRemoved(object sender, ControlEventArgs e)
        {
            this.DetachChild(e.Control);
            e.Control.VisibleChanged -= new EventHandler(this.OnFormVisibleChanged);
        }

        /// <summary>
        /// Shared by the parent form's Load and the MdiClient's Move and Resize, so groups are laid
        /// out again whenever the client area changes.
        /// </summary>
        private void OnLayoutChanged(object sender, EventArgs e)
        {
            this.LayoutTabGroups();
        }

        /// <summary>
        /// A disposed MdiClient is released through the Client setter, which disposes all groups
        /// and unhooks its events.
        /// </summary>
        private void OnClientDisposed(object sender, EventArgs e)
        {
            this.Client = null;
        }
    }
}
