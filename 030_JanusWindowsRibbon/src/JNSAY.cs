/*
 * Lays out, paints and routes input for the groups of the ribbon's selected tab inside one strip.
 * bld builds the list aea from the tab's visible RibbonGroup objects. a(Graphics, Rectangle) then
 * measures each group and, while the total is wider than the strip, shrinks or collapses groups
 * starting from the right end. It places the groups left to right with a 2-pixel gap, shifted by
 * the non-positive ScrollOffset. When shrinking is not enough, scroll buttons appear at the
 * strip's edges and a Windows Forms timer moves the offset 10 pixels per tick. Painting, hit
 * testing, mouse handling and keyboard movement all read the same aea list and the rectangles the
 * last layout left in each group's me.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable IDE1006, IDE0044, IDE0059, IDE0060

namespace Janus.Windows.Ribbon;

/// <summary>
/// Keeps the state for one strip: the group list, the two layout rectangles, the hot and captured
/// mouse state, and the scroll offset with its timer. It serves one Ribbon and one JNSC, and the
/// Controls of that JNSC's ParentControl are cleared whenever the groups are rebuilt.
/// </summary>
internal class JNSAY
{
    private Ribbon ribbon;

    /// <summary>
    /// Groups of the selected tab in left-to-right order, recreated by bld. It is null until the
    /// first build, and several methods test for that.
    /// </summary>
    public IList<JNSAP> aea;

    /// <summary>
    /// Set by the constructor and by blb. The next layout pass sees it and calls bld before
    /// measuring.
    /// </summary>
    private bool needsRebuild;

    private JNSAP hotGroup;

    private JNSH hotScrollButton;

    /// <summary>
    /// Full strip rectangle as last passed to the layout method. Hit tests, scroll button placement
    /// and painting all use it.
    /// </summary>
    public Rectangle aee;

    /// <summary>
    /// Set by a mouse down that lands on a scroll button or a group, and cleared by the next mouse
    /// up, so moves made with a button held are still handled.
    /// </summary>
    private bool mouseCaptured;

    private JNSH scrollLeftButton;

    private JNSH scrollRightButton;

    /// <summary>
    /// Horizontal shift of all groups in pixels, kept at zero or below. A value of -40 moves every
    /// group 40 pixels to the left.
    /// </summary>
    private int scrollOffset;

    /// <summary>
    /// After LayoutGroups, this runs from aek.Left to just past the gap after the last group.
    /// Scrolling limits and the scroll buttons use it.
    /// </summary>
    private int contentWidth;

    /// <summary>
    /// aee shrunk by 3 pixels on each side and by 2 more at the bottom; groups are laid out inside
    /// it. For aee 0,0,500,100 it becomes 3,3,494,92.
    /// </summary>
    public Rectangle aek;

    /// <summary>
    /// Timer period in milliseconds. Each scroll start resets it to 50, and each tick lowers it by
    /// 20 down to a floor of 10.
    /// </summary>
    private int scrollInterval = 30;

    private Timer scrollTimer;

    /// <summary>
    /// Direction of the running scroll: true moves the offset toward zero, false moves it toward
    /// aek.Width - contentWidth.
    /// </summary>
    private bool scrollingLeft;

    /// <summary>
    /// True from a scroll button press until a timer tick reaches the end. While it is set, scroll
    /// buttons are not recreated and mouse moves are swallowed.
    /// </summary>
    private bool isScrolling;

    private JNSC itemOwner;

    public JNSAY(Ribbon ribbon, JNSC itemOwner)
    {

        this.ribbon = ribbon;
        this.itemOwner = itemOwner;
        // Forces bld on the first layout pass, since aea starts out null.
        needsRebuild = true;
    }

    internal int ScrollOffset
    {
        get => scrollOffset;
        set
        {

            // Positive values are clamped to 0, so groups can only move left of their resting
            // place; setting 25 stores 0.
            if (value > 0)
                value = 0;
            if (scrollOffset != value)
            {

                // The new offset is copied into the selected tab's zc, and the groups are laid out
                // again at once and repainted. An unchanged value skips all of this.
                scrollOffset = value;
                if (ribbon.SelectedTab != null)
                    ribbon.SelectedTab.zc = scrollOffset;
                UpdateLayout();
                ribbon.Invalidate();
            }
        }
    }

    /// <summary>
    /// Returns the width from the last layout, including aek.Left and the gaps between groups.
    /// </summary>
    public int b() => contentWidth;

    /// <summary>
    /// True while either scroll button exists. Layout creates them only when the content still
    /// overflows after shrinking and collapsing.
    /// </summary>
    public bool HasScrollButtons
    {
        get
        {
            if (scrollLeftButton != null)
                return true;
            if (scrollRightButton != null)
                return true;
            return false;
        }
    }

    internal JNSH HotScrollButton
    {
        get => hotScrollButton;
        set
        {

            // Compares by reference. The old button is cleared and its rectangle invalidated, then
            // the new one is marked and invalidated, so both repaint.
            if ((object)hotScrollButton != (object)value)
            {
                if (hotScrollButton != null)
                {

                    hotScrollButton.Hot = false;
                    a(hotScrollButton.me);
                }
                hotScrollButton = value;
                if (hotScrollButton != null)
                {
                    // A hot scroll button clears HotGroup, so at most one hot target exists. That
                    // call does not come back here, because HotGroup only touches HotScrollButton
                    // when it is given a group.
                    HotGroup = null;
                    hotScrollButton.Hot = true;
                    a(hotScrollButton.me);
                }
            }
        }
    }

    internal JNSAP HotGroup
    {
        get => hotGroup;
        set
        {

            // The old group is unmarked and its own a is called with null before the swap. The new
            // group is marked hot only when its a() is non-null and Enabled. A disabled group is
            // still stored but is not marked and does not clear the hot scroll button. The ribbon
            // is told of the new value through d, including null.
            if ((object)hotGroup != (object)value)
            {
                if (hotGroup != null)
                {

                    hotGroup.Hot = false;
                    ((JNSK)hotGroup).a((JNSI)null);
                }
                hotGroup = value;
                if (hotGroup != null && hotGroup.a() != null && hotGroup.a().Enabled)
                {

                    hotGroup.Hot = true;
                    HotScrollButton = null;
                }
                if (ribbon != null)
                    ribbon.d((JNSI)hotGroup);
            }
        }
    }

    /// <summary>
    /// Invalidates only the given area of the ribbon; used to repaint a scroll button whose hot
    /// state changed.
    /// </summary>
    internal void a(Rectangle bounds)
    {

        if (ribbon != null)
            ribbon.Invalidate(bounds);
    }

    /// <summary>
    /// Only flags the groups for rebuilding. The list is recreated on the next layout pass, not
    /// here.
    /// </summary>
    internal void blb()
    {

        needsRebuild = true;
    }

    /// <summary>
    /// Looks for a layout item whose CommandType is Gallery and whose a() is the given gallery,
    /// then hands the gallery item to that item's bnf. Nothing happens when aea is null, when no
    /// item matches, or when the match is not a JNSCQ.
    /// </summary>
    internal void a(Gallery gallery, GalleryItem galleryItem)
    {

        if (aea == null)
            return;
        JNSCQ galleryLayoutItem = null;
        foreach (JNSAP group in aea)
        {

            foreach (JNSI layoutItem in group.mv)
            {

                if (layoutItem.CommandType == CommandType.Gallery && (object)layoutItem.a() == (object)gallery)
                {

                    galleryLayoutItem = layoutItem as JNSCQ;
                    break;
                }
            }
        }
        if (galleryLayoutItem != null)
            galleryLayoutItem.bnf(galleryItem);
    }

    /// <summary>
    /// Checks the scroll buttons before the groups because the buttons sit over the strip's edges,
    /// where groups may also lie. A point inside aee but on no group is background; anything
    /// outside aee is None.
    /// </summary>
    public HitTest a(int x, int y)
    {

        if (aee.Contains(x, y))
        {

            if (scrollLeftButton != null && scrollLeftButton.me.Contains(x, y))
                return HitTest.RibbonScrollButton;
            if (scrollRightButton != null && scrollRightButton.me.Contains(x, y))
                return HitTest.RibbonScrollButton;
            JNSAP group = blf(x, y);
            if (group != null)
                return HitTest.Command;
            return HitTest.RibbonBackground;
        }
        return HitTest.None;
    }

    /// <summary>
    /// Resolves the command under a point. A scroll button gives null. Inside a group, a command
    /// from GetCommandAt wins; if there is none but group.a(x, y) finds something, the result is
    /// null; otherwise the group's own a() is returned.
    /// </summary>
    internal CommandBase ble(int x, int y)
    {

        if (aee.Contains(x, y))
        {

            if (scrollLeftButton != null && scrollLeftButton.me.Contains(x, y))
                return null;
            if (scrollRightButton != null && scrollRightButton.me.Contains(x, y))
                return null;
            JNSAP group = blf(x, y);
            if (group != null)
            {

                CommandBase commandAt = ((JNSL)group).GetCommandAt(x, y);
                if (commandAt != null)
                    return commandAt;
                if (group.a(x, y) != null)
                    return null;
                return group.a();
            }
        }
        return null;
    }

    /// <summary>
    /// Searches groups left to right and stops at the first match. The command is compared with the
    /// group's own a() first, which returns the group itself, and then with the group's contents
    /// through GetCommandLayoutItem.
    /// </summary>
    internal JNSI a(CommandBase command)
    {

        if (aea != null)
        {

            foreach (JNSAP group in aea)
            {

                if ((object)((JNSI)group).a() == (object)command)
                    return group;
                JNSI commandLayoutItem = ((JNSL)group).GetCommandLayoutItem(command);
                if (commandLayoutItem != null)
                    return commandLayoutItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Walks the ms chain upward starting from the item's ms, so the item itself is never returned
    /// even when it is a JNSAP. Returns null when no ancestor is a JNSAP.
    /// </summary>
    private JNSAP FindOwnerGroup(JNSI item)
    {

        for (JNSI parent = item.ms; parent != null; parent = parent.ms)
        {

            if (parent is JNSAP)
                return parent as JNSAP;
        }
        return null;
    }

    /// <summary>
    /// Offers MoveDown(null) to each group from left to right and stops at the first that accepts.
    /// Returns false when aea is null or empty or when no group accepts.
    /// </summary>
    public bool blc()
    {

        if (aea != null)
        {

            foreach (JNSL group in aea)
            {

                if (group.MoveDown(null))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Scans from the last group backward. A group with aab set hands aab to ribbon.a; otherwise
    /// the group is asked to SelectLastItem. The first group that does either ends the scan with
    /// true.
    /// </summary>
    public bool c()
    {

        if (aea != null)
        {

            for (int index = aea.Count - 1; index >= 0; index--)
            {

                JNSAP group = aea[index];
                if (group.aab != null)
                {

                    ribbon.a((JNSI)group.aab);
                    return true;
                }
                if (((JNSL)group).SelectLastItem())
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves focus leftward from the item, wrapping around at the left end. Null is ignored. For a
    /// JNSAO, its ms is cast to JNSAP, and the nearest earlier group with aab set passes that aab
    /// to ribbon.a. If no earlier group has one, the scan restarts from the last group, which can
    /// land on the item's own group.
    /// </summary>
    public void blh(JNSI item)
    {

        if (item == null)
            return;
        if (item is JNSAO)
        {
            JNSAP group = (JNSAP)item.ms;
            int groupIndex = aea.IndexOf(group);
            for (int index = groupIndex - 1; index >= 0; index--)
            {

                JNSAP previousGroup = aea[index];
                if (previousGroup.aab != null)
                {

                    ribbon.a((JNSI)previousGroup.aab);
                    return;
                }
            }
            for (int index = aea.Count - 1; index >= 0; index--)
            {

                JNSAP lastGroup = aea[index];
                if (lastGroup.aab != null)
                {

                    ribbon.a((JNSI)lastGroup.aab);
                    return;
                }
            }
        }
        else if (item.ms is JNSL)
        {
            // For an item inside a JNSL, the container's MoveLeft is tried first. If that fails,
            // earlier groups are offered MoveLeft(null), nearest first, and then every group from
            // the last one back.
            bool moved = ((JNSL)item.ms).MoveLeft(item);
            if (!moved)
            {
                JNSAP ownerGroup = FindOwnerGroup(item);
                int groupIndex = aea.IndexOf(ownerGroup);
                for (int index = groupIndex - 1; index >= 0; index--)
                {

                    JNSAP previousGroup = aea[index];
                    if (((JNSL)previousGroup).MoveLeft(null))
                        return;
                }
                for (int index = aea.Count - 1; index >= 0; index--)
                {

                    JNSAP lastGroup = aea[index];
                    if (((JNSL)lastGroup).MoveLeft(null))
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Moves focus backward without wrapping; false means nothing earlier accepted it. For a JNSAO,
    /// its own group's SelectLastItem is tried first. After that, each earlier group, nearest
    /// first, either passes its aab to ribbon.a or tries MovePrevious(null).
    /// </summary>
    public bool bli(JNSI item)
    {

        if (item != null)
        {

            if (item is JNSAO)
            {

                JNSAP group = (JNSAP)item.ms;
                if (!((JNSL)group).SelectLastItem())
                {

                    int groupIndex = aea.IndexOf(group);
                    for (int index = groupIndex - 1; index >= 0; index--)
                    {

                        JNSAP previousGroup = aea[index];
                        if (previousGroup.aab != null)
                        {

                            ribbon.a((JNSI)previousGroup.aab);
                            return true;
                        }
                        if (((JNSL)previousGroup).MovePrevious(null))
                            return true;
                    }
                }
                else
                {

                    return true;
                }
            }
            else if (item.ms is JNSL)
            {

                // For other items, MovePrevious inside the parent JNSL comes first. If it fails,
                // earlier groups are offered MovePrevious(null), nearest first.
                bool moved = ((JNSL)item.ms).MovePrevious(item);
                if (!moved)
                {

                    JNSAP ownerGroup = FindOwnerGroup(item);
                    int groupIndex = aea.IndexOf(ownerGroup);
                    for (int index = groupIndex - 1; index >= 0; index--)
                    {

                        JNSAP previousGroup = aea[index];
                        if (((JNSL)previousGroup).MovePrevious(null))
                            return true;
                    }
                }
                else
                {

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Moves focus forward without wrapping. For a JNSAO, later groups are offered MoveNext(null)
    /// in order.
    /// </summary>
    public bool b(JNSI item)
    {

        if (item != null)
        {

            if (item is JNSAO)
            {

                JNSAP group = (JNSAP)item.ms;
                int groupIndex = aea.IndexOf(group);
                for (int index = groupIndex + 1; index < aea.Count; index++)
                {

                    JNSAP nextGroup = aea[index];
                    if (((JNSL)nextGroup).MoveNext(null))
                        return true;
                }
            }
            else if (item.ms is JNSL)
            {

                // For other items, MoveNext inside the parent comes first. When that fails and the
                // owning group has aab set, ribbon.a receives that aab before any later group is
                // tried.
                bool moved = ((JNSL)item.ms).MoveNext(item);
                if (!moved)
                {

                    JNSAP ownerGroup = FindOwnerGroup(item);
                    if (ownerGroup.aab != null)
                    {

                        ribbon.a((JNSI)ownerGroup.aab);
                        return true;
                    }
                    int groupIndex = aea.IndexOf(ownerGroup);
                    for (int index = groupIndex + 1; index < aea.Count; index++)
                    {

                        JNSAP nextGroup = aea[index];
                        if (((JNSL)nextGroup).MoveNext(null))
                            return true;
                    }
                }
                else
                {

                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of blh for moving right. Null is ignored. For a JNSAO, the next group with aab set
    /// gets ribbon.a, wrapping to the first such group. For other items, MoveRight in the parent
    /// comes first, then MoveRight(null) on later groups and then on every group from the first.
    /// </summary>
    public void blk(JNSI item)
    {

        if (item == null)
            return;
        if (item is JNSAO)
        {
            JNSAP group = (JNSAP)item.ms;
            int groupIndex = aea.IndexOf(group);
            for (int index = groupIndex + 1; index < aea.Count; index++)
            {

                JNSAP nextGroup = aea[index];
                if (nextGroup.aab != null)
                {

                    ribbon.a((JNSI)nextGroup.aab);
                    return;
                }
            }
            for (int index = 0; index < aea.Count; index++)
            {

                JNSAP firstGroup = aea[index];
                if (firstGroup.aab != null)
                {

                    ribbon.a((JNSI)firstGroup.aab);
                    return;
                }
            }
        }
        else if (item.ms is JNSL)
        {
            bool moved = ((JNSL)item.ms).MoveRight(item);
            if (!moved)
            {
                JNSAP ownerGroup = FindOwnerGroup(item);
                int groupIndex = aea.IndexOf(ownerGroup);
                for (int index = groupIndex + 1; index < aea.Count; index++)
                {

                    JNSAP nextGroup = aea[index];
                    if (((JNSL)nextGroup).MoveRight(null))
                        return;
                }
                for (int index = 0; index < aea.Count; index++)
                {

                    JNSAP firstGroup = aea[index];
                    if (((JNSL)firstGroup).MoveRight(null))
                        return;
                }
            }
        }
    }

    /// <summary>
    /// A JNSCA item is treated as no item, so the first group that accepts MoveDown(null) takes the
    /// focus. Any other item is offered to each group in order until one accepts.
    /// </summary>
    public void c(JNSI item)
    {

        if (item is JNSCA)
            item = null;
        if (aea != null)
        {

            foreach (JNSL group in aea)
            {

                if (group.MoveDown(item))
                    break;
            }
        }
    }

    /// <summary>
    /// Same as c(JNSI) but moving up, and it reports whether any group accepted.
    /// </summary>
    public bool bll(JNSI item)
    {

        if (item is JNSCA)
            item = null;
        if (aea != null)
        {

            foreach (JNSL group in aea)
            {

                if (group.MoveUp(item))
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the ParentControl's controls only when a previous list exists. It then creates one
    /// JNSAP per visible RibbonGroup of the selected tab, in tab order. When ribbon.h() and the
    /// tab's m() are both true, a JNSAQ is appended last, so it is laid out at the right end. With
    /// no selected tab, aea ends up empty, not null.
    /// </summary>
    public void bld()
    {

        needsRebuild = false;
        if (aea != null)
            itemOwner.ParentControl.Controls.Clear();
        aea = new List<JNSAP>();
        if (ribbon.SelectedTab != null)
        {

            foreach (RibbonGroup ribbonGroup in ribbon.SelectedTab.Groups)
            {

                if (ribbonGroup.Visible)
                {

                    JNSAP group = new JNSAP(ribbonGroup, ribbon, itemOwner);
                    aea.Add(group);
                }
            }
            if (ribbon.h() && ribbon.SelectedTab.m())
            {

                JNSAQ extraGroup = new JNSAQ(ribbon, itemOwner);
                aea.Add(extraGroup);
            }
        }
    }

    /// <summary>
    /// Layout entry point. Empty bounds, with no rebuild pending and the quick access position at
    /// ABOVERIBBON, clears the child controls and marks a rebuild without measuring anything.
    /// </summary>
    public void a(Graphics graphics, Rectangle bounds)
    {

        if (!needsRebuild && (bounds.Width == 0 || bounds.Height == 0) && ribbon.QuickAccessPosition == QuickAccessPosition.ABOVERIBBON)
        {

            itemOwner.ParentControl.Controls.Clear();
            needsRebuild = true;
            return;
        }
        if (needsRebuild)
            bld();
        // aee keeps the full rectangle, while aek receives the inner area used for the groups.
        aee = bounds;
        bounds.Inflate(-3, -3);
        bounds.Height -= 2;
        aek = bounds;
        // Each group measures its full width, and contentWidth sums the widths plus a 2-pixel gap
        // between neighbours. Widths 100, 120 and 80 give 300 + 2 * 2 = 304. Layout then starts
        // from the current ScrollOffset.
        if (aek.Height > 0)
        {
            JNST textFormat = new JNST(!ribbon.UseCompatibleTextRendering);
            contentWidth = 0;
            foreach (JNSAP group in aea)
            {

                group.CalculateFullItemWidth(graphics, textFormat, ribbon.Font);
                contentWidth += group.mj;
            }
            contentWidth += (aea.Count - 1) * 2;
            LayoutGroups(graphics, textFormat, ScrollOffset);
        }
    }

    /// <summary>
    /// Lays the groups out again at the current offset without remeasuring full widths, using a
    /// temporary Graphics from the ribbon that is disposed afterwards.
    /// </summary>
    private void UpdateLayout()
    {

        Graphics graphics = ribbon.CreateGraphics();
        JNST textFormat = new JNST(!ribbon.UseCompatibleTextRendering);
        LayoutGroups(graphics, textFormat, ScrollOffset);
        graphics.Dispose();
    }

    /// <summary>
    /// Applies one reduction step. It scans groups from the right and each group's zr list from its
    /// end, and applies the first step whose blv(false) is true through blu. The group is then
    /// remeasured through a, and contentWidth is corrected by the change in mj. It returns after a
    /// single step so the caller checks the fit again; false means no step is left.
    /// </summary>
    public bool a(Graphics graphics, JNST textFormat)
    {

        for (int groupIndex = aea.Count - 1; groupIndex >= 0; groupIndex--)
        {

            JNSAP group = aea[groupIndex];
            if (group.zr != null && group.zr.Count > 0)
            {

                for (int index = group.zr.Count - 1; index >= 0; index--)
                {

                    JNSBG sizeStep = group.zr[index];
                    if (sizeStep.blv(false))
                    {

                        contentWidth -= group.mj;
                        sizeStep.blu();
                        group.a(graphics, textFormat, ribbon.Font);
                        contentWidth += group.mj;
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Fits the groups into aek in stages, each tried only while the content is still wider than
    /// aek. First come reduction steps, then width trimming with a(Graphics, int, int), then
    /// collapsing groups, and finally scroll buttons. After that the groups are placed.
    /// </summary>
    private void LayoutGroups(Graphics graphics, JNST textFormat, int offset)
    {

        if (contentWidth > aek.Width)
        {
            // Each successful step restarts the whole layout, so steps repeat until the content
            // fits or none are left.
            if (a(graphics, textFormat))
            {

                LayoutGroups(graphics, textFormat, offset);
                return;
            }
            // When any width was trimmed, contentWidth is summed again including the gaps.
            if (a(graphics, contentWidth, aek.Width))
            {

                contentWidth = 0;
                foreach (JNSAP group in aea)
                {

                    contentWidth += group.mj;
                }
                contentWidth += (aea.Count - 1) * 2;
            }
        }
        if (contentWidth > aek.Width)
        {

            // When collapsing cannot make the content fit, UpdateScrollButtons decides which
            // buttons to show. When it succeeds, both buttons are removed.
            if (!CollapseGroups(graphics, textFormat, aek.Width, false))
            {

                UpdateScrollButtons();
            }
            else
            {

                contentWidth = 0;
                foreach (JNSAP group in aea)
                {

                    contentWidth += group.mj;
                }
                scrollLeftButton = null;
                scrollRightButton = null;
            }
        }
        else
        {

            scrollLeftButton = null;
            scrollRightButton = null;
        }
        // Groups are placed from aek.Left shifted by offset, each at its mj width and the full aek
        // height. x advances by the width ComputeLayout gave the group plus a 2-pixel gap.
        int x = aek.Left + offset;
        int top = aek.Top;
        foreach (JNSAP group in aea)
        {

            group.ComputeLayout(graphics, textFormat, x, top, group.mj, aek.Height);
            x += group.me.Width + 2;
        }
        // contentWidth now measures from an unshifted origin: aek.Left plus every group width and
        // gap, including the gap after the last group.
        contentWidth = x - offset;
        // If the content is scrolled so far that it ends before aee.Right - 2, a smaller shift is
        // computed and layout runs again with it. With offset -100 and contentWidth 400 on a strip
        // ending at 500, the content ends at 300. The new offset 498 - 400 = 98 is then clamped to
        // 0.
        if (offset < 0 && offset + contentWidth < aee.Right - 2)
        {

            int newOffset = aee.Right - 2 - contentWidth;
            if (newOffset > 0)
                newOffset = 0;
            LayoutGroups(graphics, textFormat, newOffset);
        }
    }

    /// <summary>
    /// Leaves the buttons as they are while a scroll runs. Otherwise the left button appears only
    /// when the offset is below 0, and the right button only when contentWidth + offset passes
    /// aee.Right - 2. Both are 13 pixels wide and 2 pixels shorter than aee. The left one starts 1
    /// pixel left of aee, and the right one spans 488 to 501 on a strip ending at 500.
    /// </summary>
    private void UpdateScrollButtons()
    {

        if (!isScrolling)
        {

            if (ScrollOffset < 0)
            {

                scrollLeftButton = new JNSH();
                scrollLeftButton.me = new Rectangle(aee.X - 1, aee.Y, 13, aee.Height - 2);
            }
            else
            {

                scrollLeftButton = null;
            }
            if (contentWidth + ScrollOffset > aee.Right - 2)
            {

                scrollRightButton = new JNSH();
                scrollRightButton.me = new Rectangle(aee.Right - 12, aee.Y, 13, aee.Height - 2);
            }
            else
            {

                scrollRightButton = null;
            }
        }
    }

    /// <summary>
    /// Trims widths from the right end. A group qualifies when zt is larger than both zw and zv.
    /// Its zt drops by at most zt - zw, capped by the remaining excess width - targetWidth, and
    /// never goes below zv. Example: zt 120, zw 90, zv 100, excess 50. The reduction of 30 takes zt
    /// to 90; zt is raised back to 100, so the reduction becomes 20, and mm and mj become 100.
    /// Returns whether any group changed.
    /// </summary>
    public bool a(Graphics graphics, int width, int targetWidth)
    {

        bool result = false;
        for (int index = aea.Count - 1; index >= 0; index--)
        {

            JNSAP group = aea[index];
            if (group.zt > group.zw && group.zt > group.zv)
            {

                result = true;
                int reduction = group.zt - group.zw;
                if (reduction > width - targetWidth)
                    reduction = width - targetWidth;
                group.zt -= reduction;
                if (group.zt < group.zv)
                {

                    int excess = group.zv - group.zt;
                    group.zt = group.zv;
                    reduction -= excess;
                }
                group.mm = group.zt;
                group.mj = group.zt;
                width -= reduction;
                if (width == targetWidth)
                    break;
            }
        }
        return result;
    }

    /// <summary>
    /// Returns false at once when ribbon.r() is true. Otherwise it collapses one group per call:
    /// the rightmost for which bko(true) holds, or in force mode also one whose zs is false. It
    /// recomputes the total width with gaps and recurses until that fits. A normal pass that finds
    /// nothing to collapse retries once in force mode; a forced pass that finds nothing returns
    /// false.
    /// </summary>
    private bool CollapseGroups(Graphics graphics, JNST textFormat, int availableWidth, bool force)
    {

        bool collapsed = false;
        if (ribbon.r())
            return false;
        for (int index = aea.Count - 1; index >= 0; index--)
        {

            JNSAP group = aea[index];
            if (group.bko(true) || (force && !group.zs))
            {

                group.a(graphics, textFormat, force, ribbon.Font);
                collapsed = true;
                break;
            }
        }
        if (collapsed)
        {

            int totalWidth = 0;
            foreach (JNSAP group in aea)
            {

                totalWidth += group.mj;
            }
            totalWidth += (aea.Count - 1) * 2;
            return totalWidth <= availableWidth || CollapseGroups(graphics, textFormat, availableWidth, force);
        }
        return !force && CollapseGroups(graphics, textFormat, availableWidth, true);
    }

    /// <summary>
    /// Starts a leftward scroll with the interval reset to 50. The left button is removed until a
    /// layout after the scroll recreates it. The timer is created on first use, and StopScrolling
    /// stops and disposes it.
    /// </summary>
    private void StartScrollLeft()
    {

        scrollInterval = 50;
        scrollingLeft = true;
        isScrolling = true;
        scrollLeftButton = null;
        if (scrollTimer == null)
        {

            scrollTimer = new Timer();
            scrollTimer.Interval = scrollInterval;
            scrollTimer.Tick += new EventHandler(ScrollTimer_Tick);
        }
        scrollTimer.Start();
    }

    /// <summary>
    /// Same as StartScrollLeft but moving right and removing the right button.
    /// </summary>
    private void StartScrollRight()
    {

        scrollInterval = 50;
        scrollingLeft = false;
        isScrolling = true;
        scrollRightButton = null;
        if (scrollTimer == null)
        {

            scrollTimer = new Timer();
            scrollTimer.Interval = scrollInterval;
            scrollTimer.Tick += new EventHandler(ScrollTimer_Tick);
        }
        scrollTimer.Start();
    }

    /// <summary>
    /// Paints the background and border through DrawBorder, then clips to aee inset by 1 pixel so
    /// groups cannot draw over the border. Only groups whose me intersects the clip rectangle are
    /// painted, with centred text.
    /// </summary>
    public void b(Graphics graphics, Rectangle clipRectangle)
    {

        if (aee.Width <= 0 || aee.Height <= 0)
            return;
        System.Drawing.Drawing2D.GraphicsPath borderPath = DrawBorder(graphics);
        Region region = new Region(borderPath);
        Rectangle contentBounds = aee;
        contentBounds.Inflate(-1, -1);
        region.Dispose();
        borderPath.Dispose();
        region = new Region(contentBounds);
        Region clip = graphics.Clip;
        graphics.Clip = region;
        if (aea != null)
        {

            JNST textFormat = new JNST(!ribbon.UseCompatibleTextRendering);
            textFormat.b(StringAlignment.Center);
            foreach (JNSAP group in aea)
            {

                Rectangle rectangle = Rectangle.Intersect(group.me, clipRectangle);
                if (rectangle.Width > 0 && rectangle.Height > 0)
                    group.Paint(graphics, textFormat, ribbon.ft, ribbon.Font, ribbon.ForeColorLight, clipRectangle);
            }
        }
        // The previous clip is restored before the scroll buttons are drawn, because each button
        // reaches 1 pixel beyond aee.
        graphics.Clip = clip;
        region.Dispose();
        if (scrollLeftButton != null)
            DrawScrollLeftButton(graphics, ribbon.ft, scrollLeftButton);
        if (scrollRightButton != null)
            DrawScrollRightButton(graphics, ribbon.ft, scrollRightButton);
    }

    /// <summary>
    /// Shrinks the button rectangle by a pixel in each direction and shifts it 1 pixel right, and
    /// builds a clip shape with 6-pixel rounded corners on the left. It fills with JNSAH.a when the
    /// button is pushed and hot, with JNSAH.e when it is only hot, and with a two-band gradient
    /// otherwise.
    /// </summary>
    private void DrawScrollLeftButton(Graphics graphics, JNSAT colors, JNSH button)
    {

        Rectangle bounds = button.me;
        bounds.Height--;
        bounds.Width--;
        bounds.X++;
        System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath();
        clipPath.AddLine(bounds.Right - 1, bounds.Y, bounds.X + 3, bounds.Y);
        clipPath.AddArc(bounds.X, bounds.Y, 6, 6, -180f, 90f);
        clipPath.AddLine(bounds.X, bounds.Y + 3, bounds.X, bounds.Bottom - 4);
        clipPath.AddArc(bounds.X, bounds.Bottom - 7, 6, 6, 180f, -90f);
        clipPath.AddLine(bounds.X + 3, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
        clipPath.AddLine(bounds.Right - 1, bounds.Bottom - 1, bounds.Right - 1, bounds.Y);
        Region clip = graphics.Clip;
        Region region = new Region(clipPath);
        clipPath.Dispose();
        graphics.Clip = region;
        Rectangle topRect = bounds;
        // The top band is the upper 20 percent, truncated: a height of 58 gives 11. The lower band
        // takes the rest.
        topRect.Height = (int)(bounds.Height * 0.2);
        Rectangle bottomRect = new Rectangle(bounds.X, topRect.Bottom, bounds.Width, bounds.Height - topRect.Height);
        System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
        if (button.Pushed && button.Hot)
        {

            JNSAH.a(graphics, bounds, colors, true);
        }
        else if (button.Hot)
        {

            JNSAH.e(graphics, bounds, colors, true);
        }
        else
        {

            using (Brush topBrush = new System.Drawing.Drawing2D.LinearGradientBrush(topRect, colors.dy, colors.dz, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                graphics.FillRectangle(topBrush, topRect);
            // The brush rectangle is built one pixel higher than the area it fills and then moved
            // back, which offsets the gradient by a pixel against the fill.
            bottomRect.Y--;
            using (Brush bottomBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bottomRect, colors.dA, colors.dB, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                bottomRect.Y++;
                graphics.FillRectangle(bottomBrush, bottomRect);
            }
        }
        graphics.Clip = clip;
        region.Dispose();
        Rectangle borderRect = bounds;
        // The border gradient spans the height of ribbon.u() rather than the button's. It falls
        // back to 69 when that height is zero, because a LinearGradientBrush cannot be built on a
        // zero-height rectangle.
        borderRect.Height = ribbon.u().Height;
        if (borderRect.Height == 0)
            borderRect.Height = 69;
        Brush highlightBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.FromArgb(10, Color.White), colors.E, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen highlightPen = new Pen(highlightBrush);
        // Inner highlight on the top, left and bottom. The white line on the right is drawn only
        // when the button is not hot.
        graphics.DrawLine(highlightPen, bounds.X + 3, bounds.Y + 1, bounds.Right - 1, bounds.Y + 1);
        graphics.DrawLine(highlightPen, bounds.X + 1, bounds.Y + 3, bounds.X + 1, bounds.Bottom - 3);
        graphics.DrawLine(highlightPen, bounds.X + 3, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
        if (!button.Hot)
            graphics.DrawLine(Pens.White, bounds.Right - 2, bounds.Bottom - 2, bounds.Right - 2, bounds.Y + 1);
        Brush borderBrush = new System.Drawing.Drawing2D.LinearGradientBrush(borderRect, colors.du, colors.dv, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen borderPen = new Pen(borderBrush);
        // Outer border along the top and the rounded left side; antialiasing is turned on only for
        // the arcs and the left line.
        graphics.DrawLine(borderPen, bounds.X + 3, bounds.Y, bounds.Right - 1, bounds.Y);
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        graphics.DrawArc(borderPen, bounds.X, bounds.Y, 6, 6, -180, 90);
        graphics.DrawLine(borderPen, bounds.X, bounds.Y + 2, bounds.X, bounds.Bottom - 4);
        graphics.DrawArc(borderPen, bounds.X, bounds.Bottom - 7, 6, 6, 180, -90);
        graphics.SmoothingMode = smoothingMode;
        Brush bottomBorderBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, colors.S, colors.dv, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen bottomBorderPen = new Pen(bottomBorderBrush);
        graphics.DrawLine(bottomBorderPen, bounds.X + 2, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
        graphics.DrawLine(bottomBorderPen, bounds.Right - 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Y + 1);
        // Two translucent lines below the button, at alpha 130 and then 50, followed by a gradient
        // line along its left side.
        Pen shadowPen = new Pen(Color.FromArgb(130, colors.dv));
        graphics.DrawLine(shadowPen, bounds.X + 4, bounds.Bottom, bounds.Right - 1, bounds.Bottom);
        graphics.DrawArc(shadowPen, bounds.X, bounds.Bottom - 6, 6, 6, 180, -90);
        shadowPen.Dispose();
        shadowPen = new Pen(Color.FromArgb(50, colors.dv));
        graphics.DrawLine(shadowPen, bounds.X + 3, bounds.Bottom + 1, bounds.Right - 1, bounds.Bottom + 1);
        graphics.DrawArc(shadowPen, bounds.X - 1, bounds.Bottom - 6, 6, 6, 180, -90);
        Brush shadowBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(bounds.X - 1, bounds.Y + 4), new Point(bounds.X - 1, bounds.Bottom - 3), Color.FromArgb(50, colors.dv), Color.FromArgb(80, colors.dv));
        shadowPen.Dispose();
        shadowPen = new Pen(shadowBrush);
        graphics.DrawLine(shadowPen, bounds.X - 1, bounds.Y + 4, bounds.X - 1, bounds.Bottom - 4);
        graphics.SmoothingMode = smoothingMode;
        // The arrow is a 3 by 5 box centred in the unshrunk rectangle. It is drawn as vertical
        // lines of 5, 3 and 1 pixels from right to left, forming a left-pointing triangle with a
        // horizontal gradient from dw to dx.
        Rectangle arrowRect = new Rectangle(button.me.X + (button.me.Width - 3) / 2, button.me.Y + (button.me.Height - 5) / 2, 3, 5);
        Color color = colors.dw;
        Color color2 = colors.dx;
        arrowRect.X--;
        Brush arrowBrush = new System.Drawing.Drawing2D.LinearGradientBrush(arrowRect, color, color2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
        arrowRect.X++;
        Pen arrowPen = new Pen(arrowBrush);
        graphics.DrawLine(arrowPen, arrowRect.X + 2, arrowRect.Y, arrowRect.X + 2, arrowRect.Y + 4);
        graphics.DrawLine(arrowPen, arrowRect.X + 1, arrowRect.Y + 1, arrowRect.X + 1, arrowRect.Y + 3);
        graphics.DrawLine(arrowPen, (float)arrowRect.X, (float)(arrowRect.Y + 2), (float)arrowRect.X, arrowRect.Y + 2.5f);
        shadowPen.Dispose();
        shadowBrush.Dispose();
        arrowBrush.Dispose();
        arrowPen.Dispose();
        highlightPen.Dispose();
        borderPen.Dispose();
        bottomBorderPen.Dispose();
        highlightBrush.Dispose();
        borderBrush.Dispose();
        bottomBorderBrush.Dispose();
    }

    /// <summary>
    /// Mirror of DrawScrollLeftButton. The rounded corners and border are on the right, there is no
    /// 1-pixel shift, and the lower band is not offset. The arrow's columns and gradient are
    /// reversed so it points right.
    /// </summary>
    private void DrawScrollRightButton(Graphics graphics, JNSAT colors, JNSH button)
    {

        Rectangle bounds = button.me;
        bounds.Height--;
        bounds.Width--;
        System.Drawing.Drawing2D.GraphicsPath clipPath = new System.Drawing.Drawing2D.GraphicsPath();
        clipPath.AddLine(bounds.X, bounds.Y, bounds.Right - 4, bounds.Y);
        clipPath.AddArc(bounds.Right - 7, bounds.Y, 6, 6, -90f, 90f);
        clipPath.AddLine(bounds.Right - 1, bounds.Y + 4, bounds.Right - 1, bounds.Bottom - 4);
        clipPath.AddArc(bounds.Right - 7, bounds.Bottom - 7, 6, 6, 90f, -90f);
        clipPath.AddLine(bounds.Right - 4, bounds.Bottom - 1, bounds.X, bounds.Bottom - 1);
        clipPath.AddLine(bounds.X, bounds.Bottom - 1, bounds.X, bounds.Y);
        Region clip = graphics.Clip;
        Region region = new Region(clipPath);
        clipPath.Dispose();
        graphics.Clip = region;
        Rectangle topRect = bounds;
        topRect.Height = (int)(bounds.Height * 0.2);
        Rectangle bottomRect = new Rectangle(bounds.X, topRect.Bottom, bounds.Width, bounds.Height - topRect.Height);
        System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
        if (button.Pushed && button.Hot)
        {

            JNSAH.a(graphics, bounds, colors, true);
        }
        else if (button.Hot)
        {

            JNSAH.e(graphics, bounds, colors, true);
        }
        else
        {

            using (Brush topBrush = new System.Drawing.Drawing2D.LinearGradientBrush(topRect, colors.dy, colors.dz, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                graphics.FillRectangle(topBrush, topRect);
            using (Brush bottomBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bottomRect, colors.dA, colors.dB, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                graphics.FillRectangle(bottomBrush, bottomRect);
        }
        graphics.Clip = clip;
        region.Dispose();
        Rectangle borderRect = bounds;
        borderRect.Height = ribbon.u().Height;
        if (borderRect.Height == 0)
            borderRect.Height = 69;
        Brush highlightBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, Color.FromArgb(10, Color.White), colors.E, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen highlightPen = new Pen(highlightBrush);
        graphics.DrawLine(highlightPen, bounds.X + 1, bounds.Y + 1, bounds.Right - 3, bounds.Y + 1);
        graphics.DrawLine(highlightPen, bounds.Right - 2, bounds.Y + 3, bounds.Right - 2, bounds.Bottom - 3);
        graphics.DrawLine(highlightPen, bounds.Right - 3, bounds.Bottom - 2, bounds.X + 1, bounds.Bottom - 2);
        if (!button.Hot)
            graphics.DrawLine(Pens.White, bounds.X + 1, bounds.Bottom - 2, bounds.X + 1, bounds.Y + 1);
        Brush borderBrush = new System.Drawing.Drawing2D.LinearGradientBrush(borderRect, colors.du, colors.dv, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen borderPen = new Pen(borderBrush);
        graphics.DrawLine(borderPen, bounds.X, bounds.Y, bounds.Right - 4, bounds.Y);
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        graphics.DrawArc(borderPen, bounds.Right - 7, bounds.Y, 6, 6, -90, 90);
        graphics.DrawLine(borderPen, bounds.Right - 1, bounds.Y + 2, bounds.Right - 1, bounds.Bottom - 4);
        graphics.DrawArc(borderPen, bounds.Right - 7, bounds.Bottom - 7, 6, 6, 90, -90);
        graphics.SmoothingMode = smoothingMode;
        Brush bottomBorderBrush = new System.Drawing.Drawing2D.LinearGradientBrush(bounds, colors.S, colors.dv, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen bottomBorderPen = new Pen(bottomBorderBrush);
        graphics.DrawLine(bottomBorderPen, bounds.Right - 3, bounds.Bottom - 1, bounds.X, bounds.Bottom - 1);
        graphics.DrawLine(bottomBorderPen, bounds.X, bounds.Bottom - 2, bounds.X, bounds.Y + 1);
        Pen shadowPen = new Pen(Color.FromArgb(130, colors.dv));
        graphics.DrawLine(shadowPen, bounds.X, bounds.Bottom, bounds.Right - 5, bounds.Bottom);
        graphics.DrawArc(shadowPen, bounds.Right - 7, bounds.Bottom - 6, 6, 6, 90, -90);
        shadowPen.Dispose();
        shadowPen = new Pen(Color.FromArgb(50, colors.dv));
        graphics.DrawLine(shadowPen, bounds.X, bounds.Bottom + 1, bounds.Right - 5, bounds.Bottom + 1);
        graphics.DrawArc(shadowPen, bounds.Right - 7, bounds.Bottom - 5, 6, 6, 90, -90);
        Brush shadowBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(bounds.Right, bounds.Y + 4), new Point(bounds.Right, bounds.Bottom - 3), Color.FromArgb(50, colors.dv), Color.FromArgb(80, colors.dv));
        shadowPen.Dispose();
        shadowPen = new Pen(shadowBrush);
        graphics.DrawLine(shadowPen, bounds.Right, bounds.Y + 4, bounds.Right, bounds.Bottom - 3);
        graphics.SmoothingMode = smoothingMode;
        Rectangle arrowRect = new Rectangle(button.me.X + (button.me.Width - 3) / 2, button.me.Y + (button.me.Height - 5) / 2, 3, 5);
        Color color = colors.dw;
        Color color2 = colors.dx;
        arrowRect.X--;
        Brush arrowBrush = new System.Drawing.Drawing2D.LinearGradientBrush(arrowRect, color2, color, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
        arrowRect.X++;
        Pen arrowPen = new Pen(arrowBrush);
        graphics.DrawLine(arrowPen, arrowRect.X, arrowRect.Y, arrowRect.X, arrowRect.Y + 4);
        graphics.DrawLine(arrowPen, arrowRect.X + 1, arrowRect.Y + 1, arrowRect.X + 1, arrowRect.Y + 3);
        graphics.DrawLine(arrowPen, (float)(arrowRect.X + 2), (float)(arrowRect.Y + 2), (float)(arrowRect.X + 2), arrowRect.Y + 2.5f);
        highlightPen.Dispose();
        borderPen.Dispose();
        bottomBorderPen.Dispose();
        highlightBrush.Dispose();
        borderBrush.Dispose();
        bottomBorderBrush.Dispose();
        shadowPen.Dispose();
        shadowBrush.Dispose();
        arrowPen.Dispose();
        arrowBrush.Dispose();
    }

    /// <summary>
    /// Draws the strip's rounded outer border with 6-pixel corners, using a vertical gradient from
    /// B down to F, or from z to F for a RibbonContextualTab. It adds an inner line in C that fades
    /// in from the top, plus soft shadows below and on the right. The returned rounded outline path
    /// belongs to the caller, which disposes it.
    /// </summary>
    private System.Drawing.Drawing2D.GraphicsPath DrawBorder(Graphics graphics)
    {
        Rectangle outer = aee;
        // outer leaves 2 pixels at the bottom of aee for the shadow lines drawn at outer.Bottom
        // and outer.Bottom + 1.
        outer.Height -= 2;
        Rectangle inner = outer;
        inner.Inflate(-1, -1);
        JNSCA tabItem = null;
        // When the ribbon is not minimized, the selected tab's item is looked up so the top edge
        // can leave a gap under the rectangle bkb returns. A zero-width rectangle or no item draws
        // the top edge whole.
        if (!ribbon.Minimized)
            tabItem = ribbon.fl.a(ribbon.SelectedTab);
        // The background goes in first so the border lines are drawn over it.
        PaintBackground(graphics, inner);
        Color borderTopColor = ribbon.ft.B;
        if (ribbon.SelectedTab != null && ribbon.SelectedTab.f() is RibbonContextualTab)
            borderTopColor = ribbon.ft.z;
        Color innerColor = ribbon.ft.C;
        Color borderBottomColor = ribbon.ft.F;
        Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(outer, borderTopColor, borderBottomColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen pen = new Pen(brush);
        Brush brush2 = new System.Drawing.Drawing2D.LinearGradientBrush(outer, Color.FromArgb(10, innerColor), Color.FromArgb(255, innerColor), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        Pen pen2 = new Pen(brush2);
        System.Drawing.Drawing2D.SmoothingMode smoothingMode = graphics.SmoothingMode;
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
        graphicsPath.AddArc(outer.X, outer.Y, 6, 6, -180f, 90f);
        graphicsPath.AddLine(outer.X + 2, outer.Y, outer.Right - 3, outer.Y);
        graphicsPath.AddArc(outer.Right - 7, outer.Y, 6, 6, -90f, 90f);
        graphicsPath.AddLine(outer.Right - 1, outer.Y + 2, outer.Right - 1, outer.Bottom - 3);
        graphicsPath.AddArc(outer.Right - 7, outer.Bottom - 7, 6, 6, 90f, -90f);
        graphicsPath.AddLine(outer.Right - 3, outer.Bottom - 1, outer.X + 2, outer.Bottom - 1);
        graphicsPath.AddArc(outer.X, outer.Bottom - 7, 6, 6, 180f, -90f);
        graphicsPath.AddLine(outer.X, outer.Bottom - 3, outer.X, outer.Y + 2);
        graphics.DrawArc(pen, outer.X, outer.Y, 6, 6, -180, 90);
        if (tabItem != null)
        {
            Rectangle rectangle = ribbon.fl.bkb(tabItem);
            if (rectangle.Width > 0)
            {
                graphics.DrawLine(pen, outer.X + 2, outer.Y, rectangle.X - 1, outer.Y);
                graphics.DrawLine(pen, rectangle.Right + 1, outer.Y, outer.Right - 3, outer.Y);
            }
            else
            {
                graphics.DrawLine(pen, outer.X + 2, outer.Y, outer.Right - 3, outer.Y);
            }
        }
        else
        {

            graphics.DrawLine(pen, outer.X + 2, outer.Y, outer.Right - 3, outer.Y);
        }
        graphics.DrawArc(pen, outer.Right - 7, outer.Y, 6, 6, -90, 90);
        graphics.DrawLine(pen, outer.Right - 1, outer.Y + 2, outer.Right - 1, outer.Bottom - 3);
        graphics.DrawArc(pen, outer.Right - 7, outer.Bottom - 7, 6, 6, 90, -90);
        graphics.DrawLine(pen, outer.Right - 3, outer.Bottom - 1, outer.X + 2, outer.Bottom - 1);
        graphics.DrawArc(pen, outer.X, outer.Bottom - 7, 6, 6, 180, -90);
        graphics.DrawLine(pen, outer.X, outer.Bottom - 3, outer.X, outer.Y + 2);
        graphics.DrawLine(pen2, inner.X + 2, inner.Y, inner.Right - 3, inner.Y);
        graphics.DrawLine(pen2, inner.Right - 1, inner.Y + 2, inner.Right - 1, inner.Bottom - 3);
        graphics.DrawLine(pen2, inner.Right - 3, inner.Bottom - 1, inner.X + 2, inner.Bottom - 1);
        graphics.DrawLine(pen2, inner.X, inner.Bottom - 3, inner.X, inner.Y + 2);
        graphics.DrawArc(pen2, inner.X, inner.Y, 4, 4, -180, 90);
        graphics.DrawArc(pen2, inner.Right - 5, inner.Y, 4, 4, -90, 90);
        graphics.DrawArc(pen2, inner.Right - 5, inner.Bottom - 5, 4, 4, 90, -90);
        graphics.DrawArc(pen2, inner.X, inner.Bottom - 5, 4, 4, 180, -90);
        // Shadows: lines at alpha 130 and 50 under the border, and a right-edge line whose alpha
        // rises from 25 to 180 going down.
        Pen pen3 = new Pen(Color.FromArgb(130, borderBottomColor));
        graphics.DrawLine(pen3, outer.X + 3, outer.Bottom, outer.Right - 4, outer.Bottom);
        graphics.DrawArc(pen3, outer.X, outer.Bottom - 6, 6, 6, 190, -90);
        graphics.DrawArc(pen3, outer.Right - 7, outer.Bottom - 6, 6, 6, 90, -90);
        pen3.Dispose();
        pen3 = new Pen(Color.FromArgb(50, borderBottomColor));
        graphics.DrawLine(pen3, outer.X + 4, outer.Bottom + 1, outer.Right - 5, outer.Bottom + 1);
        graphics.DrawArc(pen3, outer.X, outer.Bottom - 5, 6, 6, 190, -90);
        graphics.DrawArc(pen3, outer.Right - 7, outer.Bottom - 5, 6, 6, 90, -90);
        Brush brush3 = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(outer.Right, outer.Y + 4), new Point(outer.Right, outer.Bottom - 3), Color.FromArgb(25, borderBottomColor), Color.FromArgb(180, borderBottomColor));
        pen3.Dispose();
        pen3 = new Pen(brush3);
        graphics.DrawLine(pen3, outer.Right, outer.Y + 5, outer.Right, outer.Bottom - 3);
        graphics.SmoothingMode = smoothingMode;
        brush.Dispose();
        pen.Dispose();
        brush2.Dispose();
        pen2.Dispose();
        pen3.Dispose();
        brush3.Dispose();
        return graphicsPath;
    }

    private void PaintBackground(Graphics graphics, Rectangle bounds)
    {

        // Does nothing for an empty rectangle or when no tab is selected.
        if (bounds.Width <= 0 || bounds.Height <= 0 || ribbon.SelectedTab == null)
            return;
        // Contextual tab: a vertical gradient from a fixed color to white fills the area 4 pixels
        // in from top and bottom. A 5-pixel band at the top is whitened and tinted with the tab's
        // BackColor, fading from alpha 90 to 10. A 5-pixel band near the bottom gets a faint black
        // tint over white.
        if (ribbon.SelectedTab.f() is RibbonContextualTab)
        {

            Color color = Color.FromArgb(249, 238, 238);
            Rectangle rect = bounds;
            rect.Inflate(0, -4);
            rect.Y--;
            using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, color, Color.White, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                rect.Y++;
                graphics.FillRectangle(brush, rect);
            }
            Rectangle rect2 = new Rectangle(bounds.X, bounds.Y - 1, bounds.Width, 5);
            Color backColor = ((RibbonContextualTab)ribbon.SelectedTab.f()).BackColor;
            graphics.FillRectangle(Brushes.White, rect2);
            using (System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, Color.FromArgb(90, backColor), Color.FromArgb(10, backColor), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                graphics.FillRectangle(linearGradientBrush, rect2);
            rect2 = new Rectangle(bounds.X, bounds.Bottom - 6, bounds.Width, 5);
            graphics.FillRectangle(Brushes.White, rect2);
            using (System.Drawing.Drawing2D.LinearGradientBrush brush2 = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, Color.FromArgb(10, Color.Black), Color.FromArgb(5, Color.Black), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                graphics.FillRectangle(brush2, rect2);
            return;
        }
        int topHeight = (int)(bounds.Height * 0.2f);
        Rectangle rect3 = new Rectangle(bounds.X, bounds.Y, bounds.Width, topHeight);
        System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect3, ribbon.ft.G, ribbon.ft.H, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        graphics.FillRectangle(gradientBrush, rect3);
        gradientBrush.Dispose();
        Rectangle rect4 = new Rectangle(bounds.X, bounds.Y + topHeight, bounds.Width, bounds.Height - topHeight);
        rect4.Y--;
        gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(rect4, ribbon.ft.I, ribbon.ft.J, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        rect4.Y++;
        // Blend positions 0, 0.5 and 1 with factors 0, 0.3 and 1 keep the lower band near I, so
        // halfway down it is only 30 percent of the way to J.
        System.Drawing.Drawing2D.Blend blend = new System.Drawing.Drawing2D.Blend(3);
        float[] positions = new float[3];
        positions[1] = 0.5f;
        positions[2] = 1f;
        blend.Positions = positions;
        float[] factors = new float[3];
        factors[1] = 0.3f;
        factors[2] = 1f;
        blend.Factors = factors;
        gradientBrush.Blend = blend;
        graphics.FillRectangle(gradientBrush, rect4);
        gradientBrush.Dispose();
    }

    /// <summary>
    /// Drops all hot state. The hot group's own a receives null, HotGroup and HotScrollButton are
    /// cleared through their setters, and ribbon.c is given null.
    /// </summary>
    public void g()
    {
        if (HotGroup != null)
        {
            ((JNSK)HotGroup).a((JNSI)null);
            HotGroup = null;
        }
        HotScrollButton = null;
        ribbon.c((JNSI)null);
    }

    /// <summary>
    /// Mouse up is consumed only after a captured mouse down. Capture is released and the event
    /// goes to whichever group is under the pointer now, which need not be the group that got the
    /// mouse down.
    /// </summary>
    public bool a(MouseEventArgs e)
    {

        if (mouseCaptured)
        {
            mouseCaptured = false;
            JNSAP group = blf(e.X, e.Y);
            group?.OnMouseUp(e);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Scroll buttons are tested before groups. A press on either one starts the timed scroll,
    /// captures the mouse and clears the hot group. A press on a group captures the mouse and
    /// forwards the event. False means the point hit neither.
    /// </summary>
    public bool b(MouseEventArgs e)
    {

        if (scrollLeftButton != null && scrollLeftButton.me.Contains(e.X, e.Y))
        {
            StartScrollLeft();
            mouseCaptured = true;
            HotGroup = null;
            return true;
        }
        if (scrollRightButton != null && scrollRightButton.me.Contains(e.X, e.Y))
        {
            StartScrollRight();
            mouseCaptured = true;
            HotGroup = null;
            return true;
        }
        JNSAP group = blf(e.X, e.Y);
        if (group != null)
        {
            mouseCaptured = true;
            group.OnMouseDown(e);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Moves with a button held are ignored unless the press was captured here, and every move is
    /// swallowed during a scroll. Otherwise the scroll button under the pointer becomes hot.
    /// Failing that, the hot button is cleared, the group under the pointer (or null) becomes
    /// HotGroup, and a found group receives the move.
    /// </summary>
    public bool c(MouseEventArgs e)
    {

        if (e.Button != MouseButtons.None && !mouseCaptured)
            return false;
        if (isScrolling)
            return true;
        if (scrollLeftButton != null && scrollLeftButton.me.Contains(e.X, e.Y))
        {
            HotScrollButton = scrollLeftButton;
            return true;
        }
        if (scrollRightButton != null && scrollRightButton.me.Contains(e.X, e.Y))
        {
            HotScrollButton = scrollRightButton;
            return true;
        }
        HotScrollButton = null;
        JNSAP group = blf(e.X, e.Y);
        HotGroup = group;
        if (group != null)
        {
            group.OnMouseMove(e);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the first group, left to right, whose a().Commands contains the command, or null
    /// when none does.
    /// </summary>
    public JNSAP blg(CommandBase command)
    {

        foreach (JNSAP group in aea)
        {

            if (group.a().Commands.Contains(command))
                return group;
        }
        return null;
    }

    /// <summary>
    /// Matches by reference against each group's a() and returns the first match.
    /// </summary>
    public JNSAP a(RibbonGroup ribbonGroup)
    {

        foreach (JNSAP group in aea)
        {

            if ((object)group.a() == (object)ribbonGroup)
                return group;
        }
        return null;
    }

    /// <summary>
    /// Returns the first group in left-to-right order whose me contains the point. Returns null
    /// when aea is null or no group contains it.
    /// </summary>
    internal JNSAP blf(int x, int y)
    {

        if (aea != null)
        {

            foreach (JNSAP group in aea)
            {

                if (group.me.Contains(x, y))
                    return group;
            }
        }
        return null;
    }

    private void ScrollTimer_Tick(object sender, EventArgs e)
    {

        // Speeds the scroll up: the interval drops from 50 to 30 on the first tick, then to 10,
        // and stays there. Each tick moves 10 pixels.
        scrollInterval -= 20;
        if (scrollInterval < 10)
            scrollInterval = 10;
        scrollTimer.Interval = scrollInterval;
        if (scrollingLeft)
        {

            // A left scroll raises the offset toward 0. Reaching or passing 0 stops the timer and
            // sets exactly 0, so -15 goes to -5 and then to 0.
            int newOffset = scrollOffset + 10;
            if (newOffset >= 0)
            {

                StopScrolling();
                newOffset = 0;
            }
            ScrollOffset = newOffset;
        }
        else
        {

            // A right scroll lowers the offset down to aek.Width - contentWidth; for example 494 -
            // 800 = -306. Reaching that limit stops the timer. Assigning ScrollOffset lays the
            // groups out again and repaints.
            int minOffset = aek.Width - contentWidth;
            int newOffset = scrollOffset - 10;
            if (newOffset <= minOffset)
            {

                StopScrolling();
                newOffset = minOffset;
            }
            ScrollOffset = newOffset;
        }
    }

    private void StopScrolling()
    {

        // Clearing isScrolling lets later layouts recreate the scroll buttons. The timer is
        // stopped, unhooked and disposed, so the next scroll start builds a new one.
        isScrolling = false;
        if (scrollTimer != null)
        {

            scrollTimer.Stop();
            scrollTimer.Tick -= new EventHandler(ScrollTimer_Tick);
            scrollTimer.Dispose();
            scrollTimer = null;
        }
    }

    /// <summary>
    /// Scrolls just enough to show a group. The visible area is aek minus the width of any scroll
    /// button whose mf is set. A group starting left of that area raises the offset by the
    /// difference: group X -40 against area X 3 adds 43. A group ending past the right side lowers
    /// the offset by the overshoot. The right check reads the group rectangle after any layout
    /// triggered by the first change.
    /// </summary>
    internal void b(JNSAP group)
    {

        Rectangle visibleArea = aek;
        if (scrollLeftButton != null && scrollLeftButton.mf)
        {

            visibleArea.X += scrollLeftButton.me.Width;
            visibleArea.Width -= scrollLeftButton.me.Width;
        }
        if (scrollRightButton != null && scrollRightButton.mf)
        {

            visibleArea.Width -= scrollRightButton.me.Width;
        }
        if (group.me.X < visibleArea.X)
        {

            ScrollOffset = ScrollOffset - (group.me.X - visibleArea.X);
        }
        if (group.me.Right > visibleArea.Right)
        {

            ScrollOffset = ScrollOffset - (group.me.Right - visibleArea.Right);
        }
    }
}
