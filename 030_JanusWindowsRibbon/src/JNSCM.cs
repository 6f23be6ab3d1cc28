/*
 * Lays out and drives a ribbon control-box popup menu. It builds up to three JNSDF panels from the
 * ControlBoxMenu's left, right and bottom command collections, then sizes the window, places the
 * panels, paints them and moves keyboard focus among their items. ComputeMenuBounds must run
 * before the rest: it creates the panels, fills the flat items list that selection, key tips and
 * design-time selection all walk, and then calls ComputeLayout. OnPaint reruns both steps when
 * IsDirty or IsLayoutDirty is set. At design time, drag-drop reorders commands in the collections
 * or moves them between collections.
 */
namespace Janus.Windows.Ribbon
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;

    using System.Collections;
    using System.ComponentModel.Design;
    using Janus.Windows.UI;
    using Janus.Windows.UI.CommandBars;

    internal class JNSCM : PopupMenuWindow
    {
        /// <summary>
        /// Source of the three command collections and of the configured LeftPanelWidth and
        /// RightPanelWidth; cleared in Dispose.
        /// </summary>
        ControlBoxMenu controlBoxMenu;
        /// <summary>
        /// Each panel field is null when its collection is empty outside design mode, or when the
        /// panel's width d comes out as zero or less in ComputeMenuBounds.
        /// </summary>
        JNSDF leftPanel;
        JNSDF rightPanel;
        JNSDF bottomPanel;
        /// <summary>
        /// Bottom panel height plus one pixel, or 0 without a bottom panel; ComputeLayout subtracts
        /// it from the content area and DrawBorder uses it to size the bottom band.
        /// </summary>
        int bottomHeight;

        /// <summary>
        /// Flat list of the panel items, rebuilt only by BuildItemList from ComputeMenuBounds and
        /// set to null by Dispose.
        /// </summary>
        IList<JNSI> items;
        /// <summary>
        /// cq and co are fixed here and used for padding later: ComputeLayout splits cq.Width
        /// evenly between the two sides, adds cq.Height to the menu height and offsets the top by
        /// co. For example, cq.Width 12 gives 6 pixels on each side.
        /// </summary>
        public JNSCM(ControlBoxMenu controlBoxMenu) :base(controlBoxMenu.Ribbon, null, null,null)
        {
            this.controlBoxMenu = controlBoxMenu;
            this.cb = controlBoxMenu.Ribbon;
            cq = new Size (12, 24);
            co = 18;

        }

        /// <summary>
        /// Calls i() on each existing panel before dropping the references, then clears the owner
        /// and the list before the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.cb = null;
            if (leftPanel != null)
                leftPanel.i();
            if (rightPanel != null)
                rightPanel.i();
            if (bottomPanel != null)
                bottomPanel.i();
            leftPanel = null;
            rightPanel = null;
            bottomPanel = null;
            controlBoxMenu = null;
            items = null;
            base.Dispose(disposing);
        }
        /// <summary>
        /// Items follow the order left panel, then right panel, then the bottom panel read
        /// backwards. For example, a bottom panel whose c holds [A, B] adds B and then A.
        /// SelectNext and SelectPrevious move through this order.
        /// </summary>
        private void BuildItemList()
        {
            this.items = new List<JNSI>();
            if (this.leftPanel != null)
            {
                foreach (JNSI item in leftPanel.c)
                    this.items.Add(item);
            }

            if (this.rightPanel != null)
            {
                foreach (JNSI item in this.rightPanel.c)
                    this.items.Add(item);
            }
            if (this.bottomPanel != null)
            {
                for (int i = bottomPanel.c.Count - 1; i >= 0; i--)
                    this.items.Add(bottomPanel.c[i]);
            }

        }
        /// <summary>
        /// When cmd's parent is a DropDownCommand other than this menu's Source, the method first
        /// recurses on that parent and then forwards cmd to Parent, if there is one. Otherwise it
        /// looks for an item with this command that has children, both inside panels (through c)
        /// and among direct controls, and opens that item's child menu with its first item
        /// selected.
        /// </summary>
        public override void DropCommand(DropDownCommand cmd)
        {
            if (cmd.Parent is DropDownCommand && cmd.Parent != ((DropDownCommand)this.Source))
            {
                this.DropCommand(cmd.Parent as DropDownCommand);
                if (this.Parent != null)
                    Parent.DropCommand(cmd);
                return;
            }
            foreach (JNSI item in Controls)
            {
                if (item is JNSDF)
                {
                    JNSDF p = (JNSDF)item;
                    foreach (JNSI item2 in p.c)
                    {
                        if (item2.Command == cmd && item2.HasChildren)
                        {
                            this.ShowChildMenu(item2, true);
                            return;
                        }
                    }
                }
                else
                {
                    if (item.Command == cmd && item.HasChildren)
                    {
                        this.ShowChildMenu(item, true);
                        return;
                    }
                }
            }
            
        }
        /// <summary>
        /// Width is the sum of the left and right panel widths, or the bottom panel width if that
        /// is larger, plus cq.Width. Height is cq.Height plus the taller of the left and right
        /// panels plus bottomHeight. For example, left 200×150, right 300×180 and bottom 400×30
        /// give width max(500, 400) + 12 = 512 and height 24 + 180 + 31 = 235.
        /// </summary>
        public override void ComputeMenuBounds(Graphics g)
        {
            int width = 0;
            // Controls is replaced on every pass, so panels from an earlier pass are not kept.
            this.Controls = new ArrayList();
            JNST textRenderer = new JNST(!this.Document.UseCompatibleTextRendering);
            textRenderer.DisableUnderline(true);
            int hh = cq.Height;

            b_ = 0;
            int h = 0;
            int h2 = 0;
            bottomHeight = 0;
            // In design mode a panel is built even for an empty collection, but it is still
            // discarded below if its width d is not positive.
            if (this.controlBoxMenu.LeftCommands.Count>0 || IsDesigning)
            {
                this.leftPanel = new JNSDF(this.controlBoxMenu.LeftCommands, this, this, this.Document.SmallItemHeight, ControlBoxPanelType.Left);

                leftPanel.CalculateFullItemWidth(g, textRenderer, this.Font);
                // The configured width overrides the measured width d only when the panel actually
                // holds items.
                if (this.controlBoxMenu.LeftPanelWidth > 0 && leftPanel.c.Count>0)
                    leftPanel.d = this.controlBoxMenu.LeftPanelWidth;
                if (leftPanel.d > 0)
                {
                    Controls.Add(leftPanel);
                    width += leftPanel.d;
                    // h keeps the left panel's height for the column-height comparison below.
                    h = leftPanel.a(Document.SmallItemHeight); 
                }
                else
                    this.leftPanel = null;
            }
            else
                this.leftPanel = null;

            if (this.controlBoxMenu.RightCommands.Count > 0 || IsDesigning)
            {
                this.rightPanel = new JNSDF(this.controlBoxMenu.RightCommands, this, this, this.Document.SmallItemHeight, ControlBoxPanelType.Right);

                rightPanel.CalculateFullItemWidth(g, textRenderer, this.Font);
                // Same override rule as for the left panel, using RightPanelWidth.
                if (this.controlBoxMenu.RightPanelWidth > 0  && rightPanel.c.Count>0)
                    rightPanel.d = this.controlBoxMenu.RightPanelWidth ;
                if (rightPanel.d > 0)
                {
                    Controls.Add(rightPanel);
                    width += rightPanel.d;
                    h2 = rightPanel.a(this.Document.SmallItemHeight);
                }
                else
                    this.rightPanel = null;
            }
            else
                this.rightPanel = null;
            if (controlBoxMenu.BottomCommands.Count > 0 || IsDesigning)
            {

                this.bottomPanel = new JNSDF(controlBoxMenu.BottomCommands, this, this, Document.SmallItemHeight, ControlBoxPanelType.Bottom);
                this.bottomPanel.CalculateFullItemWidth(g, textRenderer, this.Font);
                // The bottom panel has no configured width, so its measured d decides whether it
                // is kept and whether it widens the menu.
                if (bottomPanel.d > 0)
                {
                    Controls.Add(bottomPanel);
                    bottomHeight = bottomPanel.a(Document.SmallItemHeight) + 1;
                    if (bottomPanel.d > width)
                        width = bottomPanel.d;
                }
                else
                    bottomPanel = null;
            }
            else
                bottomPanel = null;
            // The left and right panels sit side by side, so only the taller one adds to the
            // height.
            if (h2 > h)
                hh += h2;
            else
                hh += h;
            // The list is built after all three panels are settled, so it matches the panels just
            // created.
            this.BuildItemList();
            hh += bottomHeight;
            width += cq.Width;
            // fh still holds the previous pass's result. If the menu was already clamped and is
            // still too tall, the scrollbar width is added here, and the check at the clamp below
            // skips adding it a second time.
            if (fh && hh > ff)
                width += SystemInformation.VerticalScrollBarWidth;
            Size s = new Size(width, hh);
            // The position is first computed for the unclamped size and is recomputed after any
            // clamp to ff.
            Point p = GetPosition(s);
            // A height above ff is cut to ff and fh is set; otherwise fh is cleared, which also
            // turns off the ComputeLayout call that uses it.
            if (s.Height > ff)
            {
                s.Height = ff;
                if (!this.fh)
                    s.Width += SystemInformation.VerticalScrollBarWidth;
                p = GetPosition(s);
                this.fh = true;
            }
            else
                this.fh = false;
            // b_ takes the taller side column's height, which ComputeLayout passes on when fh is
            // set.
            this.b_ = Math.Max(h, h2);
            Bounds = new Rectangle(p, s);
            this.ComputeLayout(g, textRenderer);
            this.IsDirty = false;
        }
        /// <summary>
        /// The content area is the client area narrowed by cq.Width/2 on each side, shortened by
        /// cq.Height + bottomHeight and moved down by co. For example, a 512×235 client with cq
        /// (12, 24), co 18 and bottomHeight 31 gives X+6, width 500, Y+18 and height 180.
        /// </summary>
        public override void ComputeLayout(Graphics g, JNST textRenderer)
        {
            this.SuspendLayout();
            this.ClientRectangle_ = this.ClientRectangle;
            this.ClientRectangle_.Inflate(-cq.Width / 2, 0);
            ClientRectangle_.Height -= cq.Height + bottomHeight;
            this.ClientRectangle_.Y += co;
            int left = this.ClientRectangle_.Left;
            int top = this.ClientRectangle_.Top;
            int height = this.ClientRectangle_.Height;
            int hw = left;
            // ai is clamped to be non-negative. The side panels start ai pixels above the content
            // top and get height + ai.
            if (this.ai < 0)
                this.ai = 0;
            top -= this.ai;
            if (this.leftPanel != null)
            {
                leftPanel.a(g, textRenderer, hw, top, leftPanel.d, height + ai);
                // The right panel starts right after the left panel, or at the content's left edge
                // when there is no left panel.
                hw += leftPanel.d;
            }
            if (this.rightPanel != null)
                rightPanel.a(g, textRenderer, hw, top, rightPanel.d, height + ai);
            if (this.bottomPanel != null)
                bottomPanel.a(g, textRenderer, left, ClientRectangle_.Bottom + 4 , ClientRectangle_.Width, Document.SmallItemHeight);
            // When no item has focus and av is set, focus goes to the first enabled non-separator
            // item in items order. A gallery qualifies only when p() is true. av is then cleared
            // so this runs once per request; SelectNext sets av again when it runs off the end.
            if (focusItem == null && this.av)
            {
                foreach (JNSI item in this.items)
                {
                    if (item.Enabled && item.CommandType != CommandType.Separator)
                    {
                        if (item.CommandType != CommandType.Gallery || ((JNSBM)item).p())
                        {
                            focusItem = item;
                            break;
                        }
                    }
                }
                this.av = false;
            }
            int height_ = Document.SmallItemHeight;
            // A selected drop-down with Large command size uses LargeImageSize.Height + 12 instead
            // of the small item height.
            if (selectedItem != null && selectedItem.Command is DropDownCommand && ((DropDownCommand)selectedItem.Command).CommandsSizeStyle == CommandSizeStyle.Large)
                height_ = this.Document.LargeImageSize.Height + 12;
            if (this.fh)
                this.a(ClientRectangle_, 0, b_ - 1, ClientRectangle_.Height, ai, height_);
 
            
            ResumeLayout();
            this.IsDirty = false;
        }
        internal override void ShowChildMenu(JNSI item,bool selectItem)
        {
            // Does nothing when Parent's Source is already this item's command. It also stops when
            // base.m refuses with CommandFocused.
            if (this.Parent == null || ((PopupMenuWindow)(this.Parent)).Source != item.Command)
            {
                if (!base.m(CommandCloseReason.CommandFocused))
                    return;
                DropDownCommand dropDownCommand = item.Command as DropDownCommand;
                if ((dropDownCommand != null) && dropDownCommand.Enabled)
                {
                    PopupMenuWindow popup = new PopupMenuWindow(this,dropDownCommand.Commands,item , item.Command as DropDownCommand);
                    // A drop-down from the left panel opens beside that panel with the right
                    // panel's width minus 4 and the content height. If there is no right panel it
                    // uses RightPanelWidth minus 4, if that is positive. Either way the popup uses
                    // the Large size style.
                    if (leftPanel != null && leftPanel.c.Contains(item))
                    {
                        if (rightPanel != null)
                        {
                            popup.Size_ = new Size(rightPanel.Bounds.Width - 4, ClientRectangle_.Height);
                            popup.Location = this.PointToScreen (new Point(leftPanel.Bounds.Right, leftPanel.Bounds.Top));
                        }
                        else
                        if (controlBoxMenu.RightPanelWidth > 0)
                        {
                            popup.Size_ = new Size(controlBoxMenu.RightPanelWidth - 4, ClientRectangle_.Height);
                            popup.Location = this.PointToScreen (new Point(leftPanel.Bounds.Right, leftPanel.Bounds.Top));
                        }
                        popup.selectedItemSizeStyle = CommandSizeStyle.Large;
                    }


                    popup.DesignModeUp = false;
                    popup.IsDesignMode = false;
                    popup.ms = selectItem;
                    // The popup is opened at the screen position of the item's top-left corner.
                    popup.a(this.PointToScreen(item.Bounds.Location));
                }
            }
        }
        /// <summary>
        /// The outer edge is drawn with pen a1 and then a0, each call taking the rectangle the
        /// previous one returned. The side strips are (cq.Width - 8) / 2 wide, so cq.Width 12 gives
        /// 2 pixels, and are filled with Y. The 14-pixel caption is two vertical gradients: am to
        /// an on the upper 7 pixels, ao to ap on the rest.
        /// </summary>
        protected override void DrawBorder(Graphics g)
        {
            Rectangle borderRect = this.ClientRectangle;
            using (Pen p = new Pen(this.i.a1))
                borderRect = JNSBH.a(g, p, borderRect);
            using (Pen p = new Pen(this.i.a0))
                borderRect = JNSBH.a(g, p, borderRect);
            int w = (this.cq.Width - 8) / 2;
            int h = 14;
            // bm is 2 + bottomHeight, so without a bottom panel bm is 2 and the band below is
            // filled solid. With bottomHeight 31, bm is 33, ww is 16 and the upper gradient is 15
            // pixels high.
            int bm = 2 + this.bottomHeight;
            Rectangle captionRect = new Rectangle(borderRect.Left, borderRect.Top, borderRect.Width, h);
            Rectangle leftRect = new Rectangle(borderRect.Left, h, w, borderRect.Height - h - this.bottomHeight);
            Rectangle rightRect = new Rectangle(borderRect.Right - w, h, w, borderRect.Height - h - this.bottomHeight);
            Rectangle bottomRect = new Rectangle(borderRect.Left, borderRect.Bottom - bm, borderRect.Width, bm);
            using (Brush p = new SolidBrush(this.i.Y))
            {
                g.FillRectangle(p, leftRect);
                g.FillRectangle(p, rightRect);
            }

            int ww = captionRect.Height / 2;
            Rectangle captionUpperRect = new Rectangle(captionRect.X, captionRect.Y, captionRect.Width, ww);
            Rectangle captionLowerRect = new Rectangle(captionRect.X, captionUpperRect.Bottom, captionRect.Width, captionRect.Bottom - captionUpperRect.Bottom);
            using (Brush p = new System.Drawing.Drawing2D.LinearGradientBrush(captionUpperRect, this.i.am, this.i.an, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                g.FillRectangle(p, captionUpperRect);
            }
            using (Brush p = new System.Drawing.Drawing2D.LinearGradientBrush(captionLowerRect, this.i.ao, this.i.ap, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                g.FillRectangle(p, captionLowerRect);
            }
            if (bm >= 4)
            {
                ww = bm / 2;
                captionUpperRect = new Rectangle( bottomRect.X, bottomRect.Y, bottomRect.Width, ww-1);
                captionLowerRect = new Rectangle( bottomRect.X, captionUpperRect.Bottom, bottomRect.Width, bottomRect.Bottom - captionUpperRect.Bottom);
                using (Brush p = new System.Drawing.Drawing2D.LinearGradientBrush(captionUpperRect, this.i.aq, this.i.ar, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(p, captionUpperRect);
                }
                // The lower rectangle is moved up one pixel only while its brush is created and is
                // put back before filling, so its gradient starts one pixel above the filled area.
                captionLowerRect.Y -= 1;
                using (Brush p = new System.Drawing.Drawing2D.LinearGradientBrush(captionLowerRect, this.i.as_, this.i.ay, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    captionLowerRect.Y += 1;
                    g.FillRectangle(p, captionLowerRect);
                }
            }
            else
                using (Brush p = new SolidBrush(this.i.Y))
                {
                    g.FillRectangle(p, bottomRect);
                }

            // The inner frame runs between the side strips and between the caption and the bottom
            // band, drawn with a0 and then a1, the reverse of the outer edge.
            Rectangle topRect = new Rectangle(leftRect.Right, captionRect.Bottom, rightRect.X - leftRect.Right, bottomRect.Top - captionRect.Bottom);
            using (Pen p = new Pen(this.i.a0))
                topRect = JNSBH.a(g, p, topRect);
            using (Pen p = new Pen(this.i.a1))
                topRect = JNSBH.a(g, p, topRect);

            // The title bar is drawn last, over the caption gradient.
            this.DrawTitleBar(g);
        }

        protected override void OnDragDrop(System.Windows.Forms.DragEventArgs e)
        {

            // Focus is cleared before any drop handling.
            this.focusItem = null;
            if (e.Data.GetDataPresent(typeof(JNSCZ)))
            {
                JNSCZ z = (JNSCZ)e.Data.GetData(typeof(JNSCZ));
                Point pp = this.PointToClient(new Point(e.X, e.Y));
                JNSI i = this.a(pp.X, pp.Y);
                // A drop onto empty space or onto the dragged item itself changes nothing here.
                if (i != null && i != z.Item)
                {
                    int j = 0;

                    // j is the target's index in the panel's c list. A command already in that
                    // panel's collection is moved to j. Otherwise controlBoxMenu.a is called on
                    // the command first and the command is then inserted at j. Each panel follows
                    // the same pattern with its own collection.
                    if (this.leftPanel != null && this.leftPanel.c.Contains(i))
                    {
                        j = this.leftPanel.c.IndexOf(i);
                        if (controlBoxMenu.LeftCommands.Contains(z.Item.Command))
                            controlBoxMenu.LeftCommands.MoveTo(j, z.Item.Command);
                        else
                        {
                            this.controlBoxMenu.a(z.Item.Command);
                            this.controlBoxMenu.LeftCommands.Insert(j, z.Item.Command);
                        }
                    }
                    else
                        if (this.rightPanel != null && this.rightPanel.c.Contains(i))
                        {
                            j = this.rightPanel.c.IndexOf(i);
                            if (controlBoxMenu.RightCommands.Contains(z.Item.Command))
                                controlBoxMenu.RightCommands.MoveTo(j, z.Item.Command);
                            else
                            {
                                this.controlBoxMenu.a(z.Item.Command);
                                this.controlBoxMenu.RightCommands.Insert(j, z.Item.Command);
                            }
                        }
                        else
                            if (this.bottomPanel != null && this.bottomPanel.c.Contains(i))
                            {
                                j = this.bottomPanel.c.IndexOf(i);
                                if (controlBoxMenu.BottomCommands.Contains(z.Item.Command))
                                    controlBoxMenu.BottomCommands.MoveTo(j, z.Item.Command);
                                else
                                {
                                    controlBoxMenu.a(z.Item.Command);
                                    controlBoxMenu.BottomCommands.Insert(j, z.Item.Command);
                                }
                            }
                    // Runs only when some target item was found, whether or not it belonged to a
                    // panel.
                    this.x();
                }
            }

            base.OnDragDrop(e);
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            
            Rectangle cl = ClientRectangle;
            // A client area with zero or negative width or height paints nothing.
            if (cl.Width <= 0 || ClientRectangle.Height <= 0)
                return;
            
            using (Brush fill = new SolidBrush(i.V))
                e.Graphics.FillRectangle(fill, ClientRectangle);

            if (Controls != null && Controls.Count > 0)
            {
                JNST textRenderer = new JNST(!Document.UseCompatibleTextRendering);
                textRenderer.DisableUnderline(true);
                // Bounds and layout are recomputed here when marked dirty, before any item is
                // painted.
                if (this.IsDirty)
                    this.ComputeMenuBounds(e.Graphics);
                if (this.IsLayoutDirty)
                    this.ComputeLayout(e.Graphics, textRenderer);

                Color textColor = this.ForeColor;
                // The text color comes from Root.ForeColorDark when Root is set, and otherwise
                // from ForeColor.
                if (this.Root != null)
                    textColor = this.Root.ForeColorDark;

                foreach (JNSI p in Controls)
                {
                    // The bottom panel is skipped here and painted after DrawBorder, so it lies
                    // above the bottom band the border draws.
                    if (p != bottomPanel)
                    {
                        // Controls that do not meet the clip rectangle are not painted.
                        Rectangle r2 = Rectangle.Intersect(e.ClipRectangle, p.Bounds);
                        if (r2.Width > 0 && r2.Height > 0)
                        {
                            p.Paint(e.Graphics, textRenderer, Document.ColorScheme, Font, textColor, e.ClipRectangle);
                        }
                    }

                }
                this.DrawBorder(e.Graphics);
                if (this.bottomPanel != null)
                    bottomPanel.Paint(e.Graphics, textRenderer, Document.ColorScheme, Font, textColor, e.ClipRectangle);
            }
            else
                this.DrawBorder(e.Graphics);
           
            if (leftPanel != null )
            {
                // The divider line at the left panel's right edge is drawn only when both side
                // panels exist.
                if ( rightPanel!= null)
                using (Pen p = new Pen(this.i.a2))
                    e.Graphics.DrawLine(p, leftPanel.Bounds.Right, leftPanel.Bounds.Top, leftPanel.Bounds.Right, leftPanel.Bounds.Bottom - 1);

            }

            if (this.IsDesigning)
                base.a(e.Graphics);
        }
        private void DrawTitleBar(Graphics g)
        {
            // Nothing is drawn when cb.bd is null. The rectangle is dq, moved up by er when dw()
            // is true.
            if (this.cb.bd != null)
            {
                Rectangle captionBar = this.cb.dq;
                if (this.cb.dw())
                {
                    captionBar.Y -= this.cb.er;
                }
                // Pushed or Checked uses JNSAH.b. Hot, Active or a5 draws with a4, and first draws
                // the plain state underneath when a4 is not 255. Any other state draws only the
                // plain state.
                if (this.cb.bd.Pushed || this.cb.bd.Checked)
                {
                    JNSAH.b(g, captionBar, this.i);
                }
                else if (this.cb.bd.Hot || this.cb.bd.Active || this.cb.bd.a5)
                {
                    if (this.cb.bd.a4 != 255)
                        JNSAH.a(g, captionBar, this.i);
                    JNSAH.a(g, captionBar, this.cb.bd.a4, this.i);
                }
                else
                {
                    JNSAH.a(g, captionBar, this.i);
                }
                // When br is set, du is drawn in the rectangle shrunk by 6 on every side and
                // shifted one pixel right and down.
                if (this.cb.br != null)
                {
                    Rectangle r = captionBar;
                    r.Inflate(-6, -6);
                    r.X += 1;
                    r.Y += 1;
                    JNSBH.a(g, this.cb.du, r, true, SystemColors.Window, this.cb.dt);
                }
            }
        }
        /// <summary>
        /// Applies only to a top-level menu (Parent null) that has a focused item. Focus in either
        /// side panel jumps to the other one: that panel is hit-tested at bb.X + 4 and at the
        /// vertical middle of the focused item, falling back to f() when nothing is hit. For
        /// example, a focused item with Top 40 and Height 22 is tested at y 51.
        /// </summary>
        public override void HandleKeyLeft()
        {
            if (this.focusItem != null && this.Parent == null)
            {
                if (this.rightPanel != null && this.rightPanel.Controls.Contains(focusItem))
                {
                    if (this.leftPanel != null)
                    {
                        int hw = this.leftPanel.bb.X + 4;
                        int xx = focusItem.bb.Top + focusItem.bb.Height / 2;
                        JNSI i = this.leftPanel.a(hw, xx);
                        if (i == null)
                            this.focusItem = this.leftPanel.f();
                        if (i != null)
                            focusItem = i;
                    }
                    return;
                }
                else
                    if (leftPanel != null && leftPanel.Controls.Contains(focusItem))
                    {
                        if (this.rightPanel != null)
                        {
                            int hw = this.rightPanel.bb.X + 4;
                            int xx = focusItem.bb.Top + focusItem.bb.Height / 2;
                            JNSI i = this.rightPanel.a(hw, xx);
                            if (i == null)
                                this.focusItem = this.rightPanel.f();
                            if (i != null)
                                focusItem = i;
                        }
                        return;
                    }
                    else
                        if (bottomPanel != null && bottomPanel.Controls.Contains(focusItem))
                        {
                            // Focus moves to the nearest earlier bottom item whose t is true,
                            // wrapping to the last such item.
                            int x = bottomPanel.Controls.IndexOf(focusItem);
                            for (int i = x - 1; i >= 0; i--)
                            {
                                if (bottomPanel.Controls[i].t)
                                {
                                    focusItem = bottomPanel.Controls[i];
                                    return;
                                }
                            }
                            for (int i = bottomPanel.Controls.Count - 1; i >= 0; i--)
                            {
                                if (bottomPanel.Controls[i].t)
                                {
                                    focusItem = bottomPanel.Controls[i];
                                    return;
                                }
                            }

                        }
            }
            // Reached when no panel case returned, including a bottom panel with no item whose t
            // is true; the menu is then closed with the Keyboard reason if Document is a
            // PopupMenuWindow.
            if (Document is PopupMenuWindow)
                base.n(CommandCloseReason.Keyboard);
            
        }
        public override bool HandleKeyRight(JNSCN.k msg)
        {
            if (this.focusItem != null && this.Parent == null)
            {
                // An enabled focused item with children opens its child menu with selection, and
                // this is the only case that returns true.
                if (focusItem.Enabled && focusItem.HasChildren)
                {
                    JNSCN.k mm = new JNSCN.k();
                    JNSCN.a(ref mm, IntPtr.Zero, 0, 0);
                    this.ShowChildMenu(focusItem, true);
                    return true;
                }
                else
                    if (rightPanel != null && rightPanel.Controls.Contains(focusItem))
                    {
                        if (this.leftPanel != null)
                        {
                            int hw = this.leftPanel.bb.X + 4;
                            int xx = focusItem.bb.Top + focusItem.bb.Height / 2;
                            JNSI i = this.leftPanel.a(hw, xx);
                            if (i == null)
                                this.focusItem = this.leftPanel.f();
                            if (i != null)
                                focusItem = i;
                        }
                        return false;
                    }
                    else
                        if (leftPanel != null && leftPanel.Controls.Contains(focusItem))
                        {
                            if (this.rightPanel != null)
                            {
                                int hw = this.rightPanel.bb.X + 4;
                                int xx = focusItem.bb.Top + focusItem.bb.Height / 2;
                                JNSI i = this.rightPanel.a(hw, xx);
                                if (i == null)
                                    this.focusItem = this.rightPanel.f();
                                if (i != null)
                                    focusItem = i;
                            }
                            return false;
                        }
                        else
                            if (this.bottomPanel != null && this.bottomPanel.Controls.Contains(this.focusItem))
                            {
                                // Focus moves to the next bottom item whose t is true, wrapping to
                                // the first such item.
                                int x = bottomPanel.Controls.IndexOf(focusItem);
                                for (int i = x + 1; i < bottomPanel.Controls.Count; i++)
                                {
                                    if (bottomPanel.Controls[i].t)
                                    {
                                        focusItem = bottomPanel.Controls[i];
                                        return false;
                                    }
                                }
                                for (int i=0;i<bottomPanel.Controls.Count;i++)
                                {
                                    if (bottomPanel.Controls[i].t)
                                    {
                                        focusItem = bottomPanel.Controls[i];
                                        return false;
                                    }
                                }
                                
                                }

                    }

            return false;
        }
        public override void SelectPrevious()
        {
            // The starting index is the one before the focused item. Without focus, or from the
            // first item, it wraps to the last item.
            int index = -1;
            if (this.focusItem != null)
                index = this.items.IndexOf(focusItem) - 1;
            int count = this.items.Count;
            if (count <= 0)
                return;
            if (index < 0)
                index = this.items.Count - 1;
            for (int i = index; i >= 0; i--)
            {
                JNSI temp = items[i];
                if (temp.CommandType == CommandType.Separator)
                {
                    // A separator is skipped unless the walk started at index 0. In that case
                    // focus jumps to the last non-separator item, and nothing happens if there is
                    // none.
                    if (index != 0)
                        continue;
                    temp = this.GetLastNonSeparatorItem();
                    if (temp == null)
                        return;
                }
                else
                    if (temp.CommandType == CommandType.Gallery)
                    {
                        // A gallery item is taken only when o() is true.
                        if (!((JNSBM)temp).o())
                            continue;
                    }
                this.focusItem = temp;
                // Bottom-panel items and items without a command stop here without scrolling.
                if (controlBoxMenu ==null ||  temp.Command == 
                    null || controlBoxMenu.BottomCommands.Contains(temp.Command))
                    break;
                // An item below the content area scrolls down by the overshoot: Bottom 520 against
                // a content bottom of 500 calls h(q() + 20). An item above the top scrolls up by
                // the gap.
                if (temp.Bounds.Bottom > ClientRectangle_.Bottom)
                {
                    this.h(this.q() + (temp.Bounds.Bottom - ClientRectangle_.Bottom));
                    break;
                }
                else
                if (temp.Bounds.Top < ClientRectangle_.Top)
                {
                    this.h(this.q() - (this.ClientRectangle_.Top - temp.Bounds.Top));
                    break;
                }
               

               
            }
        }
        public override void SelectNext()
        {
            // Starts after the focused item, or at 0 without focus. A trailing separator is
            // excluded from count so it can never take focus.
            int index = 0;
            if (focusItem != null)
                index = this.items.IndexOf(focusItem) + 1;
            int count = this.items.Count;
            if (count <= 0)
                return;
            JNSI x = items[count - 1];
            if (x.CommandType == CommandType.Separator)
                count--;
            
            // Past the end, focus is cleared, av is set so the next ComputeLayout focuses the
            // first item again, scrolling is reset with h(0), and w() is called.
            if (index > count-1)
            {
                this.focusItem = null;
                this.av = true;
                this.h(0);
                this.w();
                return;

            }
            for (int i = index; i < count; i++)
            {
                JNSI temp = items[i];
                if (temp.CommandType == CommandType.Separator)
                {
                    // Compares the starting index, not i, so the end-of-list reset here fires only
                    // when the walk starts on the last counted item.
                    if (index == count - 1)
                    {
                        // we reach the end
                        focusItem = null;
                        this.av = true; 
                        this.h(0);
                        this.w();
                    }
                    continue;
                }
                if (temp.CommandType == CommandType.Gallery)
                {
                    // A gallery item is taken only when j() is true.
                    if (!((JNSBM)temp).j())
                        continue;
                }
                focusItem = temp;
                // Bottom items, items without a command and items already inside the content area
                // take focus without scrolling. Any other item scrolls down by its overshoot past
                // the bottom.
                if (controlBoxMenu == null || temp.Command == null || controlBoxMenu.BottomCommands.Contains(temp.Command) || temp.Bounds.Bottom<= ClientRectangle_.Bottom )
                    break;
                this.h(this.q() + (temp.Bounds.Bottom - ClientRectangle_.Bottom));
                break;


            }

        }
        /// <summary>
        /// Returns null when the list is empty or holds only separators.
        /// </summary>
        private JNSI GetLastNonSeparatorItem()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                JNSI item = items[i];
                if (item.CommandType != CommandType.Separator )
                    return item;
            }
            return null;
        }

        #region Design time code
        /// <summary>
        /// When Parent is set, the key tips come from Parent. Otherwise, and only with Root set, a
        /// tip popup is created and shown for each item whose command implements JNSE with
        /// HasKeyTip, if the tip location falls within the client area's top and bottom. Each popup
        /// carries the command's Enabled state.
        /// </summary>
        internal override IList<JNSAG> GetKeyTips(Graphics g, JNST textRenderer)
        {
            if (this.Parent != null)
                return this.Parent.GetKeyTips(g, textRenderer);
            IList<JNSAG> list = new List<JNSAG>();
            if (Root != null)
            {
                foreach (JNSI item in this.items)
                {
                    if (item.Command is JNSE)
                    {
                        JNSE command = (JNSE)item.Command;
                        if (command.HasKeyTip)
                        {
                            Point location = item.GetKeyTipLocation(g, textRenderer, this.Font, command.KeyTip);
                            if (location.Y < this.ClientRectangle.Bottom)
                            {
                                if (location.Y >= this.ClientRectangle.Top)
                                {
                                    JNSAF popup = new JNSAF(this.Font, this.Document.UseCompatibleTextRendering, command.KeyTip, this.i);
                                    popup.w = item.Command.Enabled;
                                    popup.DisableUnderline(true);
                                    popup.a(this.Document.ParentControl, this.PointToScreen(location));
                                    JNSAG tip = new JNSAG(command.KeyTip, item.Command, item, popup, popup.w);
                                    list.Add(tip);
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }


        /// <summary>
        /// The current selection is cleared first. A selected command that is this menu's Source
        /// selects nothing and returns true. A GalleryItem returns true when some item holds its
        /// parent command, and a matching item is selected and returns true.
        /// </summary>
        internal override bool OnComponentSelected(ISelectionService selectionService)
        {
            
            this.OnItemSelected(null, false);
            if (selectionService != null && selectionService.SelectionCount > 0)
            {
                foreach (Component component in selectionService.GetSelectedComponents())
                {
                    CommandBase cb = component as CommandBase;
                    if (cb != null)
                    {
                        if (Source == component)
                        {
                            base.OnItemSelected(null, true);
                            return true; 
                        }
                        bool isGalleryItem = cb is GalleryItem;
                        foreach (JNSI bb in this.items)
                        {
                            if ( isGalleryItem)
                            {
                                if (bb.Command != cb.Parent)
                                    continue;
                                base.OnItemSelected(null, true);
                                return true; 
                            }
                            if (bb.Command == cb)
                            {
                                this.OnItemSelected(bb , true);
                                 return true; 
                            }
                         }

                    }
                }
                // When nothing matched, Parent gets a chance to handle the selection and this menu
                // closes if it declines; a top-level menu always closes.
                base.OnItemSelected(null, true);
                if (Parent != null)
                {
                    if (!this.Parent.OnComponentSelected(selectionService))
                        CloseMenu();
                    return false;
                }
                else
                    CloseMenu();

            }
            else
            {
                // With an empty selection, the request is still forwarded to Parent, and this
                // method returns false.
                base.OnItemSelected(null, true);
                if (this.Parent != null)
                {
                    this.Parent.OnComponentSelected(selectionService);
                    return false;
                }
            }
            return false; 
        }
        #endregion build time code

    }
}
