/*
 * Drives keyboard navigation, access keys, focus repainting and column layout for the explorer bar
 * control. Tab, Shift+Tab and the arrow keys go from ProcessDialogKey to MoveFocusForward or
 * a(...). These move ActiveItem and ActiveGroup, but first let a hosted
 * ExplorerBarContainerControl move focus among its own children. The bar binds its owning Form
 * through SetOwnerForm, which subscribes to the form's activation events and registers the bar as
 * an application message filter; until a form is bound, GetOwnerForm falls back to FindForm.
 * LayoutGroups places visible groups into columns, sets header, body and item bounds, shows or
 * hides hosted container controls, and stores the height figure that InnerHeight returns.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents an explorer bar.
    /// </summary>
    public partial class ExplorerBar : Control, JNST, ISupportInitialize, IVisualStyleManagerListener,
        IJanusXmlLayoutsSupport, IMessageFilter, ISupportVisualStyles, IPersistComponentSettings
    {
        /// <summary>
        /// Moves keyboard focus one step forward and returns true when focus landed somewhere
        /// inside the bar. It tries, in order: the next control inside the focused item's or
        /// group's hosted container, then the next eligible item after kh in the same expanded
        /// group (or from the first item when only ki is set), then the next visible enabled group
        /// from position group.nc + 1 onwards. Only when wrap is true does it then try the first
        /// visible enabled group before the current one. It returns false when neither kh nor ki is
        /// set or nothing qualifies, so the caller can pass the key on.
        /// </summary>
        bool MoveFocusForward(bool wrap)
        {
            int startIndex = 0;
            ExplorerBarGroup group = null;
            // hp is set before any branch runs, so it is true even when the method returns false.
            hp = true;
            if (kh != null)
            {
                // When the active item hosts a container control, focus first moves within it,
                // starting from the owner form's innermost focused control. SelectNextControl is
                // called with wrap false, so it fails at the last child and the search continues
                // with the items after kh.
                if (ActiveItem.ContainerControl != null && GetOwnerForm() != null)
                {
                    Control activeControl = GetInnermostActiveControl(GetOwnerForm().ActiveControl);
                    if (ActiveItem.ContainerControl.SelectNextControl(activeControl, true, true, true, false))
                    {
                        return true;
                    }
                }
                // The item scan starts right after kh in kh's own group; for example, kh.Index 2
                // starts the scan at index 3.
                group = kh.Group;
                startIndex = kh.Index + 1;
            }
            else if (ki != null)
            {
                // With only ki set, ki itself is the starting group and the item scan starts at
                // index 0, after ki's hosted container (if any) has had its chance to move focus.
                group = ki;
                if (ActiveGroup.ContainerControl != null && GetOwnerForm() != null)
                {
                    Control activeControl = GetInnermostActiveControl(GetOwnerForm().ActiveControl);
                    if (ActiveGroup.ContainerControl.SelectNextControl(activeControl, true, true, true, false))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return false;
            }
            if (group != null)
            {
                // Items in a collapsed group are skipped entirely. Eligible items are hosted
                // containers or Item-type entries that are both enabled and visible, and the first
                // match becomes ActiveItem.
                if (group.Expanded)
                {
                    for (int i = startIndex; i < group.Items.Count; i++)
                    {
                        ExplorerBarItem item = group.Items[i];
                        if (item.Container || item.ItemType == ExplorerBarItemType.Item)
                        {
                            if (item.Enabled && item.Visible)
                            {
                                ActiveItem = item;
                                return true;
                            }
                        }
                    }
                }
                // No item follows, so the next visible, enabled group becomes ActiveGroup and the
                // bar itself takes focus, which pulls focus out of any hosted container control.
                for (int i = group.nc + 1; i < Groups.Count; i++)
                {
                    ExplorerBarGroup nextGroup = Groups[i];
                    if (nextGroup.Visible && nextGroup.Enabled)
                    {
                        ActiveGroup = nextGroup;
                        Focus();
                        return true;
                    }
                }
                // Wrapping scans groups from the start up to, but not including, the current
                // group's Index. With wrap false, as Tab passes it, the method returns false after
                // the last group.
                if (wrap)
                {
                    for (int i = 0; i < group.Index; i++)
                    {
                        ExplorerBarGroup firstGroup = Groups[i];
                        if (firstGroup.Visible && firstGroup.Enabled)
                        {
                            ActiveGroup = firstGroup;
                            Focus();
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Determines if the key is an input key.
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool IsInputKey(Keys keyData)
        {
            // While a group is active, arrow keys are reported as non-input keys so they reach
            // ProcessDialogKey, where Up and Down move focus; Left and Right reach it too but are
            // handed to the base class there.
            if (ActiveGroup != null)
            {
                Keys key = keyData;
                switch (key)
                {
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                        {
                            return false;
                        }
                }
            }
            return base.IsInputKey(keyData);
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Handlers of the KeyDown event run first, and if any of them marks the key handled,
            // nothing else happens here.
            base.OnKeyDown(e);
            if (e.Handled)
            {
                return;
            }
            switch (e.KeyData)
            {
                // PageUp and PageDown act only while gl exists and is visible: gl.g receives
                // gl.f() minus (or plus) gl.c(). When gl is absent or hidden, the key reaches the
                // break and does nothing.
                case Keys.PageUp:
                    {
                        if (gl == null || !gl.Visible)
                        {
                            break;
                        }
                        gl.g(gl.f() - gl.c());
                        return;
                    }
                case Keys.PageDown:
                    {
                        if (gl == null || !gl.Visible)
                        {
                            break;
                        }

                        gl.g(gl.f() + gl.c());
                        return;
                    }
                // Enter and Space click the focused item through InvokeOnClick, and toggle ki's
                // expansion when ki is expandable, enabled and shows its caption. Both actions run
                // for the same key press when kh and ki are both set.
                case Keys.Return:
                case Keys.Space:
                    {
                        if (kh != null)
                        {
                            kh.InvokeOnClick();
                        }
                        if (ki != null && ki.Expandable && ki.Enabled && ki.ShowGroupCaption)
                        {
                            ki.Expanded = !ki.Expanded;
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// Follows nested IContainerControl.ActiveControl links down to the control that actually
        /// holds focus, stopping where ActiveControl is null. A null input comes back as null,
        /// since null is not an IContainerControl. MoveFocusForward passes the result to
        /// SelectNextControl as the control to move on from.
        /// </summary>
        Control GetInnermostActiveControl(Control control)
        {
            Control current = control;
            while (current is IContainerControl)
            { 
                if ((current as IContainerControl).ActiveControl == null)
                {
                    break;
                }
                current = (current as IContainerControl).ActiveControl;
            }
            return current;
        }
        /// <summary>
        /// The accessibility object is created on the first request, and the same jg instance is
        /// returned every time after that.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            if (jg == null)
            {
                jg = new JNSC(this);
            }
            return jg;
        }
        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Navigation keys are handled only while the bar or one of its children holds focus;
            // otherwise every key goes straight to the base class.
            if (ContainsFocus)
            {
                GroupEventArgs args;
                Keys key = keyData;
                switch (key)
                {
                    // Tab moves forward without wrapping, so after the last group MoveFocusForward
                    // returns false and the base class handles the key.
                    case Keys.Tab:
                        {
                            if (MoveFocusForward(false))
                            {
                                return true;
                            }
                            break;
                        }
                    // Enter and Space toggle the active group here only when the bar itself (not a
                    // child control) has focus, no item is focused, and the group is enabled and
                    // expandable. GroupClick is raised before the expansion changes, and returning
                    // true consumes the key.
                    case Keys.Return:
                    case Keys.Space:
                        {
                            if (ki == null || kh != null || !Focused || !ki.Enabled || !ki.Expandable)
                            {
                                break;
                            }
                            args = new GroupEventArgs(ki);
                            OnGroupClick(args);
                            ki.Expanded = !ki.Expanded;
                            return true;
                        }
                    // Shift+Tab and Up call a(...) with false and true respectively, matching the
                    // wrap argument that Tab and Down pass to MoveFocusForward.
                    case Keys.Shift | Keys.Tab:
                        {
                            if (a(false))
                            {
                                return true;
                            }
                            break;
                        }
                    case Keys.Down:
                        {
                            if (MoveFocusForward(true))
                            {
                                return true;
                            }
                            break;
                        }
                    case Keys.Up:
                        {
                            if (a(true))
                            {
                                return true;
                            }
                            break;
                        }
                }
            }
            return base.ProcessDialogKey(keyData);
        }
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            // The exact type is compared, so subclasses of ExplorerBarContainerControl are not
            // handled here. OnControlAdded uses the same test, which keeps the Enter and Leave
            // subscriptions paired.
            if (e.Control.GetType() == typeof(ExplorerBarContainerControl))
            {
                ExplorerBarContainerControl containerControl = (ExplorerBarContainerControl)e.Control;
                containerControl.Enter -= c;
                containerControl.Leave -= d;
                // When the removed control was attached through lh and lh is still a container,
                // that flag is cleared and o() is called. The return stops the li branch from also
                // running for the same control.
                if (containerControl.lh != null && containerControl.lh.Container)
                {
                    containerControl.lh.Container = false;
                    o();
                    return;
                }
                if (containerControl.li != null && containerControl.li.pz)
                {
                    containerControl.li.Container = false;
                    o();
                }
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.LostFocus"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // hp is cleared, and the control is repainted to reflect the lost focus, but only if a
            // group or item is active.
            hp = false;
            if (ActiveGroup != null || ActiveItem != null)
            {
                Invalidate();
            }
        }
        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.RightToLeftChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // Every group's bounds set through c are reset to empty and o() runs before the base
            // event is raised, so RightToLeftChanged handlers see the state after the reset.
            foreach (ExplorerBarGroup group in ih)
            {
                group.c(Rectangle.Empty);
            }
            o();
            base.OnRightToLeftChanged(e);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // If a group or item is already active, it is only repainted. Otherwise the first
            // group is made active only when kf is already true. kf is set at the end of this
            // method, so a GotFocus that finds kf false activates nothing, while later ones with
            // ShowFocusRectangle on and at least one group start at the first group.
            if (ActiveGroup != null || ActiveItem != null)
            {
                Invalidate();
            }
            else
            {
                if (kf && ShowFocusRectangle && Groups.Count > 0)
                {
                    ActiveGroup = ih[0];
                    Invalidate();
                }
            }
            kf = true;
        }
        protected override void Select(bool directed, bool forward)
        {
            // After the base selection, the first group becomes active whenever ShowFocusRectangle
            // is on, whatever the direction, and hp is set.
            base.Select(directed, forward);
            if (ShowFocusRectangle && Groups.Count > 0)
            {
                ActiveGroup = Groups[0];
                hp = true;
            }
        }
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // FindForm runs under an asserted UIPermission for all windows, and RevertAssert in
            // the finally block ends the assertion even if the call throws. Every parent change
            // rebinds the owner form, which unhooks the previous form when the two differ.
            UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
            permission.Assert();
            try
            {
                SetOwnerForm(FindForm());
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);
            // A parent visibility change rebinds the owner form only when GetOwnerForm yields a
            // form, either the bound one or one found by FindForm.
            if (GetOwnerForm() != null)
            {
                UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
                permission.Assert();
                try
                {
                    SetOwnerForm(FindForm());
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
        }
        /// <summary>
        /// Returns the bound form when there is one. Otherwise it looks the form up through
        /// FindForm on every call and does not store the result, so binding happens only through
        /// SetOwnerForm.
        /// </summary>
        Form GetOwnerForm()
        {
            if (jh == null)
            {
                UIPermission permission = new UIPermission(UIPermissionWindow.AllWindows);
                permission.Assert();
                try
                {
                    return FindForm();
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
            }
            return jh;
        }
        void SetOwnerForm(Form form)
        {
            // Passing the form that is already bound does nothing, so repeated calls never
            // subscribe the handler or add the message filter twice. The previous form's Activated
            // and Deactivate handlers are detached and the bar is removed as a message filter; any
            // exception from that removal is swallowed, so the new form can still be attached.
            if (jh != form)
            {
                if (jh != null)
                {
                    jh.Activated -= OnOwnerFormActivationChanged;
                    jh.Deactivate -= OnOwnerFormActivationChanged;
                    SecurityPermission removePermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    removePermission.Assert();
                    try
                    {
                        Application.RemoveMessageFilter(this);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }
                }
                jh = form;
                // A null form leaves the bar unbound with no filter registered. A non-null form
                // gets one handler for both Activated and Deactivate, and the bar is added as an
                // application message filter under an asserted UnmanagedCode permission.
                if (jh != null)
                {
                    jh.Activated += OnOwnerFormActivationChanged;
                    jh.Deactivate += OnOwnerFormActivationChanged;
                    SecurityPermission addPermission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                    addPermission.Assert();
                    try
                    {
                        Application.AddMessageFilter(this);
                    }
                    finally
                    {
                        CodeAccessPermission.RevertAssert();
                    }
                }
            }
        }
        void OnOwnerFormActivationChanged(object sender, EventArgs e)
        {
            // Activation and deactivation both repaint the bar, but only while a group is active.
            if (ActiveGroup != null)
            {
                Invalidate();
            }
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Each ExplorerBarContainerControl added as a child gets this bar as lg and has its
            // Enter and Leave events routed to c and d; OnControlRemoved detaches these handlers.
            base.OnControlAdded(e);
            if (e.Control.GetType() == typeof(ExplorerBarContainerControl))
            {
                ExplorerBarContainerControl containerControl = (ExplorerBarContainerControl)e.Control;
                containerControl.lg = this;
                containerControl.Enter += c;
                containerControl.Leave += d;
            }
        }
        /// <summary>
        /// Any '&amp;' counts, including one at the very end of the text or a doubled '&amp;&amp;'.
        /// </summary>
        bool HasMnemonic(string text)
        {
            int index = text.IndexOf('&');
            if (index != -1)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Returns the character after the first '&amp;', for example 'F' for "&amp;File". When the
        /// text has no '&amp;', or the '&amp;' is its last character, the character '0' is
        /// returned.
        /// </summary>
        char GetMnemonic(string text)
        {
            int index = text.IndexOf('&');
            char mnemonic = '0';
            if (index != -1 && index < text.Length - 1)
            {
                mnemonic = text[index + 1];
            }
            return mnemonic;
        }
        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessMnemonic(char charCode)
        {
            // Access keys are ignored unless the bar is enabled and visible. Groups are scanned in
            // order and the first match wins. A group's own caption is checked before its items,
            // and only groups that are visible, enabled and show a caption are considered at all.
            if (Enabled && Visible)
            {
                foreach (ExplorerBarGroup group in Groups)
                {
                    if (group.Visible && group.Enabled && group.ShowGroupCaption)
                    {
                        if (HasMnemonic(group.Text))
                        {
                            // The access character from the text is lowered before it is compared
                            // with charCode. A matching group toggles its expansion when
                            // expandable and then raises GroupClick, the reverse of the order in
                            // ProcessDialogKey's Enter/Space path.
                            char groupMnemonic = char.ToLower(GetMnemonic(group.Text));
                            if (charCode == groupMnemonic)
                            {
                                GroupEventArgs args = new GroupEventArgs(group);
                                if (group.Expandable)
                                {
                                    group.Expanded = !group.Expanded;
                                }
                                OnGroupClick(args);
                                bool handled = true;
                                return handled;
                            }
                        }
                        // Items are searched whether or not their group is expanded; an enabled,
                        // visible item whose access character matches is clicked through
                        // InvokeOnClick.
                        foreach (ExplorerBarItem item in group.Items)
                        {
                            if (item.Enabled && item.Group.Enabled && item.Visible && HasMnemonic(item.Text))
                            {
                                char itemMnemonic = char.ToLower(GetMnemonic(item.Text));
                                if (charCode == itemMnemonic)
                                {
                                    item.InvokeOnClick();
                                    bool handled = true;
                                    return handled;
                                }
                            }
                        }
                    }
                }
            }
            return base.ProcessMnemonic(charCode);
        }
        /// <summary>
        /// Positions every group and item for the given width in a column grid. It keeps one
        /// running bottom per column, so each group starts below the deepest column it covers. It
        /// then derives scroll figures from the total height and decides whether gl is shown, which
        /// can lead to a further call to a(graphics).
        /// </summary>
        void LayoutGroups(Graphics graphics, int width)
        {
            // The column count from jk is cut down to the sum of the visible groups' ColumnSpan
            // values and never drops below 1. For example, jk 3 with two visible groups of span 1
            // gives 2 columns, and no visible groups gives 1.
            int columnCount = jk;
            int totalSpan = 0;
            foreach (ExplorerBarGroup group in ih)
            {
                if (group.Visible)
                {
                    totalSpan += group.ColumnSpan;
                }
            }
            if (totalSpan < columnCount)
            {
                columnCount = totalSpan;
            }
            if (columnCount == 0)
            {
                columnCount = 1;
            }
            // Each column gets an equal share of the width left after the iy gaps between columns;
            // for example, width 300, 2 columns and iy 10 give (300 - 10) / 2 = 145. A negative
            // share, which comes from a width smaller than the gaps, is clamped to 0.
            int columnWidth = (width - (columnCount - 1) * iy) / columnCount;
            if (columnWidth < 0)
            {
                columnWidth = 0;
            }
            ExplorerBarFormatStyle groupStyle = new ExplorerBarFormatStyle(ha);
            ExplorerBarFormatStyle itemStyle = new ExplorerBarFormatStyle(hc);
            // jf is cleared here and set again below whenever a container control is laid out or
            // hidden.
            jf = false;
            ExplorerBarFormatStyle headerStyle, itemFormatStyle;
            int[] columnBottoms = new int[columnCount];
            // All columns start at the same top, shifted up by jn * 8 pixels. The same amount is
            // added back after the loop, and 8 pixels is also the row unit used for the scroll
            // figures.
            int y = ie.Top + v() - jn * 8;
            for (int i = 0; i < columnCount; i++)
            {
                columnBottoms.SetValue(y, i);
            }
            int maxBottom = y;
            int top = y;
            int column = 1;
            int x = ie.Left + t();
            int extraWidth = width - (columnCount - 1) * iy - columnWidth * columnCount;
            extraWidth = 0;
            int span = 1;
            int baseColumnWidth = columnWidth;
            bool hasContent = false;
            // Visible groups are placed one by one and move the column forward by their span;
            // hidden groups and their items get empty bounds and their container controls are
            // hidden.
            foreach (ExplorerBarGroup group in ih)
            {
                columnWidth = baseColumnWidth;
                if (group.Visible)
                {
                    hasContent = false;
                    int paddingTop = 0;
                    int paddingLeft = 0;
                    int paddingHorizontal = 0;
                    int paddingBottom = 0;
                    // Once earlier groups have filled the row, placement starts again at column 1.
                    if (column > columnCount)
                    {
                        column = 1;
                        columnWidth -= extraWidth;
                    }
                    else if (column == columnCount)
                    {
                        columnWidth += extraWidth;
                    }
                    if (column == 1)
                    {
                        x = ie.Left + t();
                    }
                    else
                    {
                        // x advances by the previous group's span, because span is only recomputed
                        // further down. For example, a base width of 145, iy 10 and a previous
                        // span of 2 move x by (145 + 10) * 2 - 2 = 308.
                        int widthAdjust = 0;
                        if (column == columnCount)
                        {
                            widthAdjust += extraWidth;
                        }
                        x += (columnWidth + iy - widthAdjust) * span - span;
                    }
                    headerStyle = groupStyle.a(group.StateStyles.FormatStyle);
                    // ColumnSpan 0 takes all remaining columns of the row, and a span larger than
                    // the remaining columns is clamped to them; for example, 3 columns, placement
                    // at column 2 and ColumnSpan 5 give span 2.
                    if (group.ColumnSpan == 0)
                    {
                        span = columnCount - (column - 1);
                    }
                    else if (group.ColumnSpan > columnCount - (column - 1))
                    {
                        span = columnCount - (column - 1);
                    }
                    else
                    {
                        span = group.ColumnSpan;
                    }
                    // jq is only ever set to true in this method, never cleared.
                    if (span > 1)
                    {
                        jq = true;
                    }
                    // The group's top is the deepest running bottom among the columns it covers,
                    // but never above top, the common starting position.
                    maxBottom = top;
                    for (int k = 0; k < span; k++)
                    {
                        y = columnBottoms[column + k - 1];
                        if (y > maxBottom)
                        {
                            maxBottom = y;
                        }
                    }
                    group.oi = column;
                    y = maxBottom;
                    // A spanned group is as wide as its columns plus the gaps between them, for
                    // example 145 * 2 + 10 = 300 for span 2.
                    columnWidth = baseColumnWidth * span;
                    if (span > 1)
                    {
                        columnWidth += (span - 1) * iy;
                    }
                    // A hidden caption gives a zero-height header; a negative HeaderHeight means
                    // the height is measured through a(graphics, group, headerStyle).
                    int headerHeight = group.HeaderHeight;
                    if (!group.ShowGroupCaption)
                    {
                        headerHeight = 0;
                    }
                    if (headerHeight < 0)
                    {
                        headerHeight = a(graphics, group, headerStyle);
                    }
                    // headerStyle is released with un() only when it is a different object from
                    // groupStyle, which is released once after the loop.
                    if (!ReferenceEquals(headerStyle, groupStyle))
                    {
                        headerStyle.un();
                    }
                    Rectangle headerBounds = new Rectangle(x, y, columnWidth, headerHeight);
                    group.c(headerBounds);
                    y += headerHeight;
                    // For a container group, the body is the hosted control. It is created through
                    // c(group) when missing, and it is bound to this group the first time it is
                    // found without lg.
                    if (group.Container)
                    {
                        jf = true;
                        hasContent = true;
                        if (group.ContainerControl == null)
                        {
                            c(group);
                        }
                        ExplorerBarContainerControl containerControl = group.ContainerControl;
                        if (containerControl.lg == null)
                        {
                            containerControl.lg = this;
                            containerControl.lh = group;
                        }
                        if (group.Expanded)
                        {
                            // A negative ContainerHeight is replaced by 100 and written back to
                            // the group, so later layouts use the stored value.
                            int containerHeight = group.ContainerHeight;
                            containerControl.Visible = true;
                            if (containerHeight < 0)
                            {
                                containerHeight = 100;
                                group.ContainerHeight = 100;
                            }
                            Rectangle containerBounds = new Rectangle(x, y, columnWidth, containerHeight);
                            group.d(containerBounds);
                            containerControl.Visible = true;
                            containerControl.Enabled = group.Enabled;
                            y += containerHeight;
                        }
                        else
                        {
                            // A collapsed container group hides its control, and outside design
                            // mode its body bounds are also emptied.
                            containerControl.Visible = false;
                            if (!DesignMode)
                            {
                                group.d(Rectangle.Empty);
                            }
                        }
                        // Item-level container controls are never shown inside a container group;
                        // their bounds are emptied and their controls hidden.
                        foreach (ExplorerBarItem item in group.Items)
                        {
                            if (item.Container)
                            {
                                item.c(Rectangle.Empty);
                                if (item.ContainerControl != null)
                                {
                                    item.ContainerControl.Visible = false;
                                }
                            }
                        }
                        // The s() spacing is added below the group before the bottoms of the
                        // covered columns are updated.
                        y += s();
                        for (int k = 0; k < span; k++)
                        {
                            columnBottoms.SetValue(y, column + k - 1);
                        }
                    }
                    else
                    {
                        // When d(group) holds, items get insets that depend on the Items visual
                        // style: Office2003, 2007 and 2010 use 1 top, 1 left, 2 horizontal and 2
                        // bottom, and all others use 0, 1, 2 and 1. When d(group) does not hold,
                        // all insets stay 0.
                        if (d(group))
                        {
                            switch (b(ExplorerArea.Items))
                            {
                                case VisualStyle.Office2003:
                                case VisualStyle.Office2010:
                                case VisualStyle.Office2007:
                                    {
                                        paddingTop = 1;
                                        paddingLeft = 1;
                                        paddingHorizontal = 2;
                                        paddingBottom = 2;
                                        break;
                                    }
                                default:
                                    {
                                        paddingTop = 0;
                                        paddingLeft = 1;
                                        paddingHorizontal = 2;
                                        paddingBottom = 1;
                                        break;
                                    }
                            }
                        }
                        foreach (ExplorerBarItem item in group.Items)
                        {
                            // Only visible items of an expanded group are stacked downwards, and
                            // each takes the column width minus the horizontal inset.
                            if (group.Expanded && item.Visible)
                            {
                                hasContent = true;
                                if (item.Container)
                                {
                                    jf = true;
                                    if (item.ContainerControl == null)
                                    {
                                        d(item);
                                    }
                                    ExplorerBarContainerControl itemContainer = item.ContainerControl;
                                    if (itemContainer.lg == null)
                                    {
                                        itemContainer.lg = this;
                                        itemContainer.li = item;
                                    }
                                    int itemContainerHeight = item.ContainerHeight;
                                    itemContainer.Visible = true;
                                    // A negative item ContainerHeight is replaced by 24 and stored
                                    // on the item.
                                    if (itemContainerHeight < 0)
                                    {
                                        itemContainerHeight = 24;
                                        item.ContainerHeight = 24;
                                    }
                                    Rectangle itemContainerBounds = new Rectangle(x + paddingLeft, y + paddingTop, columnWidth - paddingHorizontal, itemContainerHeight);
                                    item.c(itemContainerBounds);
                                    if (!itemContainer.Visible)
                                    {
                                        itemContainer.Visible = true;
                                    }
                                    itemContainer.Enabled = item.Enabled;
                                    y += itemContainerHeight;
                                }
                                else
                                {
                                    // The item style layers the group's items style and then the
                                    // item's own state style over the base item style; a negative
                                    // Height is measured with that style and the group's column
                                    // width.
                                    ExplorerBarFormatStyle groupItemStyle = itemStyle.a(group.ItemsStateStyles.FormatStyle);
                                    itemFormatStyle = groupItemStyle.a(item.StateStyles.FormatStyle);
                                    int itemHeight = item.Height;
                                    if (itemHeight < 0)
                                    {
                                        itemHeight = a(graphics, item, itemFormatStyle, columnWidth, d(group));
                                    }
                                    Rectangle itemBounds = new Rectangle(x + paddingLeft, y + paddingTop, columnWidth - paddingHorizontal, itemHeight);
                                    item.c(itemBounds);
                                    y += itemHeight;
                                    if (!ReferenceEquals(itemFormatStyle, groupItemStyle))
                                    {
                                        itemFormatStyle.un();
                                    }
                                    groupItemStyle.un();
                                }
                            }
                            else
                            {
                                // Items that are collapsed or hidden get empty bounds, and any
                                // hosted control they have is hidden.
                                item.c(System.Drawing.Rectangle.Empty);
                                if (item.ContainerControl != null)
                                {
                                    item.ContainerControl.Visible = false;
                                    jf = true;
                                }
                            }
                        }
                        y += paddingBottom;
                        // The body runs from the header's bottom down to the current y, including
                        // the bottom inset. Spacing s() is added only if the body is taller than 1
                        // pixel or the header has height, so a group with neither takes no space.
                        // A group without visible items gets empty body bounds.
                        group.d(new Rectangle(x, group.c().Bottom, columnWidth, y - group.c().Bottom));
                        if (group.d().Height > 1 || group.c().Height != 0)
                        {
                            y += s();
                        }
                        if (!hasContent)
                        {
                            group.d(Rectangle.Empty);
                        }
                        for (int k = 0; k < span; k++)
                        {
                            columnBottoms.SetValue(y, column + k - 1);
                        }
                    }
                    column += span;
                }
                else
                {
                    group.c(Rectangle.Empty);
                    group.d(Rectangle.Empty);
                    if (group.ContainerControl != null)
                    {
                        group.ContainerControl.Visible = false;
                    }
                    foreach (ExplorerBarItem item in group.Items)
                    {
                        item.c(Rectangle.Empty);
                        if (item.ContainerControl != null)
                        {
                            item.ContainerControl.Visible = false;
                        }
                    }
                }
            }
            // The overall bottom is the bottom of the deepest column. The trailing s() after the
            // last group is removed and the jn * 8 shift is undone. The result is stored in ji,
            // which InnerHeight returns, and il marks the figure as computed.
            maxBottom = columnBottoms[0];
            for (int k = 0; k < columnCount; k++)
            {
                y = columnBottoms[k];
                if (y > maxBottom)
                {
                    maxBottom = y;
                }
            }
            im = 30;
            y = maxBottom;
            groupStyle.un();
            itemStyle.un();
            il = true;
            y -= s();
            y += jn * 8;
            ji = y;
            // For the scroll figures, the height is raised to at least ie.Bottom and counted in
            // 8-pixel rows; for example, ie.Height 400 gives 50 visible rows, and y 640 gives 640
            // / 8 - 1 = 79 total rows. If rounding makes the two counts equal even though content
            // reaches past ie.Bottom, one row is added so that gl stays enabled.
            if (y < ie.Bottom)
            {
                y = ie.Bottom;
            }
            int visibleRows = ie.Height / 8;
            int totalRows = y / 8 - 1;
            if (totalRows == visibleRows && y > ie.Bottom)
            {
                totalRows++;
            }
            a(0, totalRows, visibleRows, jn);
            // gl is enabled exactly when there are more total rows than visible ones.
            if (visibleRows >= totalRows)
            {
                gl.Enabled = false;
            }
            else
            {
                gl.Enabled = true;
            }
            // With VerticalScrollBar.Never the bar is always hidden, and o() is called only when
            // this hides a bar that was visible.
            if (jm == VerticalScrollBar.Never)
            {
                if (gl.Visible)
                {
                    gl.Visible = false;
                    o();
                    return;
                }
                gl.Visible = false;
                return;
            }
            // In Automatic mode, a disabled bar that is visible gets hidden. Unless jr is set, im
            // is then widened by gl.Width + 1 when io holds, and a(graphics) is called. In the
            // remaining cases, a hidden bar is shown and, under the same jr and io conditions, im
            // goes back to 30 before a(graphics) is called.
            if (!gl.Enabled && jm == VerticalScrollBar.Automatic)
            {
                if (gl.Visible)
                {
                    gl.Visible = false;
                    if (!jr && !gl.Visible)
                    {
                        if (io)
                        {
                            im = 30 + gl.Width + 1;
                        }
                        a(graphics);
                        return;
                    }
                }
                else
                {
                    gl.Visible = false;
                    return;
                }
            }
            else if (!gl.Visible)
            {
                gl.Visible = true;
                if (!jr && gl.Visible)
                {
                    if (io)
                    {
                        im = 30;
                    }
                    a(graphics);
                    return;
                }
            }
            else
            {
                gl.Visible = true;
            }
        }
        
        /// <summary>
        /// Gets the total internal height.
        /// </summary>
        /// <remarks>
        /// Use this to determine the height of the internal controls of an ExplorerBar.
        /// </remarks>
        [DefaultValue(0), Browsable(false)]
        public int InnerHeight
        {
            // In design mode the getter returns 0. Otherwise, if no figure has been computed yet
            // (il false), a(graphics) runs with a temporary Graphics that the using block
            // disposes, and ji is returned.
            get
            {
                if (DesignMode)
                {
                    return 0;
                }
                if (!il)
                {
                    using (Graphics graphics = CreateGraphics())
                    {
                        a(graphics);
                    }
                }
                return ji;
            }
        }
    }
}
