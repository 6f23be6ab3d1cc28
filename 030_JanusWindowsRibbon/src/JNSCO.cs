/*
 * Lays out, paints and routes input for the Ribbon's quick access toolbar. bmy builds one layout
 * item per visible quick access command, plus an optional customize button. ComputeLayout measures
 * the items and positions them inside bounds baz, and each Shrink call hides a trailing item
 * behind an overflow item. Each item's mf flag is set by ComputeLayout and cleared by Shrink, and
 * it decides whether painting, hit testing, key tips and keyboard moves see that item. The mouse
 * handlers share the hot item and a capture flag, so a button-up is only handled after a matching
 * button-down here.
 */
namespace Janus.Windows.Ribbon
{
    using Janus.Windows.Ribbon.Internal;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    internal class JNSCO : JNSL
    {
        /// <summary>
        /// Owning ribbon; it supplies commands, fonts and rendering flags, and receives hot,
        /// pressed and selected item notifications.
        /// </summary>
        protected Ribbon bba;
        /// <summary>
        /// Item currently under the mouse; it changes only through a(JNSI), which keeps leave and
        /// enter notifications paired.
        /// </summary>
        private JNSI hotItem;
        /// <summary>
        /// Overflow item; Shrink creates it when first needed and this class's ComputeLayout sets
        /// it back to null, so it exists only while something is hidden.
        /// </summary>
        protected internal JNSAN bbf;
        /// <summary>
        /// Total width in pixels of the shown content, recomputed by ComputeLayout and Shrink.
        /// </summary>
        internal int bbg;
        /// <summary>
        /// Set by a mouse-down inside the bar; b(Point, MouseButtons) handles a mouse-up only while
        /// it is set, then clears it.
        /// </summary>
        private bool mouseCaptured;
        /// <summary>
        /// Layout items for the visible quick access commands, in command order; bmy rebuilds the
        /// list, and it is null until the first build.
        /// </summary>
        public IList<JNSI> bbb;
        /// <summary>
        /// Dirty flag, true after construction and after b(); it makes the next ComputeLayout
        /// rebuild the items through bmy.
        /// </summary>
        protected bool bbc;
        /// <summary>
        /// Customize button, present only when the ribbon's ShowCustomizeButton was true at the
        /// last rebuild.
        /// </summary>
        protected internal JNSDJ bbe;
        /// <summary>
        /// Bounds of the whole bar in ribbon client coordinates; Rectangle.Empty when there is
        /// nothing to show.
        /// </summary>
        public Rectangle baz;

        public JNSCO(Ribbon ribbon)
        {
            this.bba = ribbon;
            this.bbc = true;
        }

        internal JNSI a()
        {
            return this.hotItem;
        }

        /// <summary>
        /// Moves hot tracking to item, or clears it when item is null. The old item is reset
        /// through b() and un-highlighted, and gets a mouse-leave if its command is a JNSF, before
        /// the new item gets a mouse-enter. The ribbon is then told through d. Passing the current
        /// item only sets Hot again if something cleared it, and fires no events.
        /// </summary>
        internal void a(JNSI item)
        {
            if(this.hotItem != item)
            {
                if(this.hotItem != null)
                {
                    this.hotItem.b();
                    this.hotItem.Hot = false;
                    if(this.hotItem.a() is JNSF)
                    {
                        ((JNSF)this.hotItem.a()).InvokeMouseLeave();
                    }
                }
                if((item != null) && (item.a() is JNSF))
                {
                    ((JNSF)item.a()).InvokeMouseEnter();
                }
                this.hotItem = item;
                if(this.hotItem != null)
                {
                    this.hotItem.Hot = true;
                }
                if(this.bba != null)
                {
                    this.bba.d(this.hotItem);
                }
            }
            else if((this.hotItem != null) && !this.hotItem.Hot)
            {
                this.hotItem.Hot = true;
            }
        }

        /// <summary>
        /// True when item belongs to this bar: it is the customize button, the overflow item, or an
        /// entry of bbb.
        /// </summary>
        internal bool bnc(JNSI item)
        {
            return ((item == this.bbe) || ((item == this.bbf) || ((this.bbb != null) && this.bbb.Contains(item))));
        }

        /// <summary>
        /// Picks the layout item class by command type; any command that is not a drop-down, a
        /// group or a separator is built as a button item. Separators get null as their third
        /// argument instead of this bar.
        /// </summary>
        private JNSI CreateLayoutItem(CommandBase command)
        {
            if(command is DropDownCommand)
            {
                return new JNSBP(command as DropDownCommand, this.bba, this);
            }
            if(command is RibbonGroup)
            {
                return new JNSDB(command as RibbonGroup, this.bba, this);
            }
            if(command is SeparatorCommand)
            {
                return new JNSDI(command, this.bba, null);
            }
            return new JNSCF(command as ButtonCommand, this.bba, this);
        }

        /// <summary>
        /// Marks the item list stale and repaints, so the next ComputeLayout rebuilds the items
        /// from the ribbon's current commands.
        /// </summary>
        internal void b()
        {
            this.bbc = true;
            this.Invalidate();
        }

        /// <summary>
        /// Repaints only the bar's bounds in the ribbon; JNSCP overrides this.
        /// </summary>
        internal virtual void Invalidate()
        {
            if(this.bba != null)
            {
                this.bba.Invalidate(this.baz);
            }
        }

        /// <summary>
        /// Commands whose Visible is false get no layout item at all. Items hidden later by Shrink
        /// stay in bbb with mf set to false.
        /// </summary>
        internal void bmy()
        {
            this.bbb = new List<JNSI>();
            foreach(CommandBase command in this.bba.QuickAccessCommands)
            {
                if(command.Visible)
                {
                    JNSI item = this.CreateLayoutItem(command);
                    this.bbb.Add(item);
                }
            }
            if(this.bba.ShowCustomizeButton)
            {
                this.bbe = new JNSDJ(this.bba, this);
            }
            else
            {
                this.bbe = null;
            }
            this.bbc = false;
        }

        /// <summary>
        /// True when the customize button or any item is currently shown. The loop walks bbb, so
        /// bmy must have run before this is called.
        /// </summary>
        public bool bmz()
        {
            bool flag = false;
            if(this.bbe != null && this.bbe.mf)
            {
                flag = true;
            }
            if(!flag)
            {
                using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
                {
                    while(enumerator.MoveNext())
                    {
                        if(enumerator.Current.mf)
                        {
                            flag = true;
                            break;
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Hides content so the bar takes less width. Each call hides the customize button and the
        /// last shown item, then measures again and places the overflow item after what remains.
        /// </summary>
        public virtual void Shrink(Graphics g)
        {
            if(this.bbe != null && this.bbe.mf)
            {
                this.bbe.mf = false;
            }
            if(this.bbf == null)
            {
                this.bbf = new JNSAN(this.bba, this);
            }
            // Only the last shown item is hidden, and ComputeLayout shows every item again, so
            // hidden items form a tail of bbb.
            for(int i = this.bbb.Count - 1; i >= 0; i--)
            {
                JNSI item = this.bbb[i];
                if(item.mf)
                {
                    item.mf = false;
                    break;
                }
            }
            // Example: shown widths 30 and 40 sum to 70; adding 2 pixels of padding gives 72. An
            // overflow item 13 wide is then placed at baz.X + 72, which makes bbg 85.
            this.bbg = 0;
            new JNST(!this.bba.UseCompatibleTextRendering);
            using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
            {
                while(enumerator.MoveNext())
                {
                    JNSI current = enumerator.Current;
                    if(current.mf)
                    {
                        this.bbg += current.mj;
                    }
                }
            }
            if(this.bbg > 0)
            {
                this.bbg += 2;
            }
            // The overflow item is measured without a renderer or font and laid out right after
            // the remaining items, at the full bar height.
            if(this.bbf != null)
            {
                this.bbf.CalculateFullItemWidth(g, null, null);
                this.bbf.ComputeLayout(g, null, this.baz.X + this.bbg, this.baz.Y, this.bbf.mj, this.baz.Height);
                this.bbg += this.bbf.mj;
            }
        }

        /// <summary>
        /// Lays out the bar starting at (x, y). The bar reaches the ribbon's client bottom and
        /// spans the client width minus 2. Items sit 2 pixels in from the top-left corner and are 4
        /// pixels shorter than the bar. Every item is marked shown again, which undoes earlier
        /// Shrink calls.
        /// </summary>
        public virtual void ComputeLayout(Graphics g, int x, int y)
        {
            if(this.bbc)
            {
                this.bmy();
            }
            // With the overflow item cleared, a fresh layout hides nothing; Shrink has to run
            // again after this for anything to be hidden.
            this.bbf = null;
            if((this.bbb.Count > 0) || this.bba.ShowCustomizeButton)
            {
                int height;
                int num4;
                int num = 0;
                this.bbg = 0;
                Rectangle clientRectangle = this.bba.ClientRectangle;
                // Example: y = 10 and a client bottom of 36 give a bar 26 high, with items 22
                // high.
                height = clientRectangle.Bottom - y;
                num4 = height - 4;
                JNST jnst = new JNST(!this.bba.UseCompatibleTextRendering);
                using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
                {
                    while(enumerator.MoveNext())
                    {
                        JNSI current = enumerator.Current;
                        current.CalculateFullItemWidth(g, jnst, this.bba.Font);
                        num += current.mj;
                    }
                }
                // Widths are summed before placement, so bbg holds the full width the content
                // wants; the 2 pixels of padding are added only when there are items.
                if(num > 0)
                {
                    num += 2;
                }
                if(this.bbe != null)
                {
                    this.bbe.CalculateFullItemWidth(g, jnst, this.bba.Font);
                    num += this.bbe.mj;
                }
                this.bbg = num;
                this.baz = new Rectangle(x, y, this.bba.ClientRectangle.Width - 2, height);
                x += 2;
                y += 2;
                using(IEnumerator<JNSI> enumerator2 = this.bbb.GetEnumerator())
                {
                    while(enumerator2.MoveNext())
                    {
                        JNSI j = enumerator2.Current;
                        j.ComputeLayout(g, null, x, y, j.mj, num4);
                        j.mf = true;
                        x += j.me.Width;
                    }
                }
                // A 2-pixel gap separates the last item from the customize button.
                x += 2;
                if(this.bbe != null)
                {
                    this.bbe.ComputeLayout(g, null, x, y, this.bbe.mj, num4);
                    this.bbe.mf = true;
                }
            }
            else
            {
                // With no items and no customize button, the empty bounds make OnPaint draw
                // nothing.
                this.baz = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Collects the items hidden by Shrink, in order, then adds the customize button if it
        /// exists, whether or not it is shown.
        /// </summary>
        internal ArrayList bna()
        {
            ArrayList list = new ArrayList();
            foreach(JNSI i in this.bbb)
            {
                if(!i.mf)
                {
                    list.Add(i);
                }
            }
            if(this.bbe != null)
            {
                list.Add(this.bbe);
            }
            return list;
        }

        /// <summary>
        /// Hit-test order is the customize button (only when shown), then the overflow item, then
        /// the shown items; returns null when the point hits none of them.
        /// </summary>
        internal virtual JNSI GetItemAt(Point pt)
        {
            if(((this.bbe != null) && this.bbe.mf) && this.bbe.me.Contains(pt))
            {
                return this.bbe;
            }
            if((this.bbf != null) && this.bbf.me.Contains(pt))
            {
                return this.bbf;
            }
            if(this.bbb != null)
            {
                foreach(JNSI i in this.bbb)
                {
                    if(i.mf && i.me.Contains(pt))
                    {
                        return i;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Draws nothing when baz is empty. Otherwise it fills a vertical gradient and draws the
        /// rounded frame with anti-aliasing, restoring the earlier smoothing mode. It then paints
        /// each shown item that intersects the clip rectangle, followed by the customize and
        /// overflow items.
        /// </summary>
        public virtual void OnPaint(Graphics g, JNSAT colorScheme, Rectangle clipRectangle)
        {
            if((this.baz.Width > 0) && (this.baz.Height > 0))
            {
                Brush brush = new LinearGradientBrush(this.baz, colorScheme.ai, colorScheme.aj, LinearGradientMode.Vertical);
                g.FillRectangle(brush, this.baz);
                brush.Dispose();
                SmoothingMode smoothingMode = g.SmoothingMode;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                this.DrawFrame(g, colorScheme);
                g.SmoothingMode = smoothingMode;
                JNST jnst = new JNST(!this.bba.UseCompatibleTextRendering);
                using(IEnumerator<JNSI> enumerator = this.bbb.GetEnumerator())
                {
                    while(enumerator.MoveNext())
                    {
                        JNSI current = enumerator.Current;
                        if(current.mf)
                        {
                            Rectangle rectangle = Rectangle.Intersect(clipRectangle, current.me);
                            if((rectangle.Width > 0) && (rectangle.Height > 0))
                            {
                                current.Paint(g, jnst, this.bba.ft, null, this.bba.ForeColorDark, clipRectangle);
                            }
                        }
                    }
                }
                if((this.bbe != null) && this.bbe.mf)
                {
                    this.bbe.Paint(g, jnst, this.bba.ft, null, this.bba.ForeColorDark, clipRectangle);
                }
                if(this.bbf != null)
                {
                    this.bbf.Paint(g, jnst, this.bba.ft, null, this.bba.ForeColorDark, clipRectangle);
                }
            }
        }

        /// <summary>
        /// Mouse move: hot-tracks whatever lies under pt and forwards the move to it; returns true
        /// only when an item is under the point.
        /// </summary>
        public bool a(Point pt)
        {
            JNSI itemAt = this.GetItemAt(pt);
            this.a(itemAt);
            if(itemAt != null)
            {
                itemAt.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse down: clears the ribbon's hot item, reports the item under pt (possibly null) to
        /// the ribbon through b, and marks the item pushed for the left button. Returns true when
        /// the press lands on an item or anywhere inside the bar.
        /// </summary>
        public bool a(Point pt, MouseButtons button)
        {
            this.bba.d((JNSI)null);
            JNSI itemAt = this.GetItemAt(pt);
            this.bba.b(itemAt);
            if((itemAt != null) && (button == MouseButtons.Left))
            {
                itemAt.Pushed = true;
            }
            if(itemAt != null)
            {
                itemAt.OnMouseDown(new MouseEventArgs(button, 1, pt.X, pt.Y, 0));
                // Control.MouseButtons reads the live button state, so capture is taken only if a
                // button is still down after the item has handled the press.
                if(Control.MouseButtons != MouseButtons.None)
                {
                    this.mouseCaptured = true;
                }
                return true;
            }
            if(this.baz.Contains(pt))
            {
                this.mouseCaptured = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Mouse up: ignored unless a press was captured here. A right-click on empty bar space
        /// calls the ribbon's a with a null command and false. The ribbon's ia flag is true only
        /// while the item's OnMouseUp runs, and the pressed item is cleared in every captured path.
        /// </summary>
        public bool b(Point pt, MouseButtons button)
        {
            if(this.mouseCaptured && (this.bba != null))
            {
                this.mouseCaptured = false;
                JNSI itemAt = this.GetItemAt(pt);
                if((button == MouseButtons.Right) && (itemAt == null))
                {
                    this.bba.a((CommandBase)null, false);
                }
                if(itemAt != null)
                {
                    this.bba.ia = true;
                    itemAt.OnMouseUp(new MouseEventArgs(button, 1, pt.X, pt.Y, 0));
                    this.bba.ia = false;
                    this.bba.b((JNSI)null);
                    return true;
                }
                this.bba.b((JNSI)null);
            }
            return false;
        }

        /// <summary>
        /// Items hosted in a popup menu convert through that window; all others convert through the
        /// ribbon.
        /// </summary>
        internal virtual Point PointToScreen(JNSI item, Point clientPt)
        {
            if(item.a() is PopupMenuWindow)
            {
                return item.a().PointToScreen(clientPt);
            }
            return this.bba.PointToScreen(clientPt);
        }

        /// <summary>
        /// Draws two rounded rectangles with 6-pixel corner arcs. The first sits one pixel down and
        /// right and uses a translucent white gradient pen; the second sits at the bar's own
        /// position in the scheme's ah colour. Height is reduced by one so the bottom edge stays
        /// inside baz.
        /// </summary>
        private void DrawFrame(Graphics g, JNSAT colorScheme)
        {
            Color ah = colorScheme.ah;
            Rectangle bounds = this.baz;
            LinearGradientBrush brush = new LinearGradientBrush(bounds, Color.FromArgb(150, Color.White), Color.FromArgb(130, Color.White), LinearGradientMode.Vertical);
            Pen pen = new Pen(ah);
            Pen pen2 = new Pen(brush);
            Rectangle r = this.baz;
            SmoothingMode smoothingMode = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            r.Offset(1, 1);
            r.Height--;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(r.X, r.Y, 6, 6, -180f, 90f);
            path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            path.AddArc(r.Right - 7, r.Y, 6, 6, -90f, 90f);
            path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0f, 90f);
            path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            path.AddArc(r.X, r.Bottom - 7, 6, 6, 90f, 90f);
            path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);
            g.DrawPath(pen2, path);
            path.Dispose();
            r.Offset(-1, -1);
            path = new GraphicsPath();
            path.AddArc(r.X, r.Y, 6, 6, -180f, 90f);
            path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
            path.AddArc(r.Right - 7, r.Y, 6, 6, -90f, 90f);
            path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
            path.AddArc(r.Right - 7, r.Bottom - 7, 6, 6, 0f, 90f);
            path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
            path.AddArc(r.X, r.Bottom - 7, 6, 6, 90f, 90f);
            path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);
            g.DrawPath(pen, path);
            path.Dispose();
            g.SmoothingMode = smoothingMode;
            brush.Dispose();
            pen2.Dispose();
            pen.Dispose();
        }

        /// <summary>
        /// Enters the bar from horizontal position x. It selects the item at x on the row 2 pixels
        /// below the top; if there is none, it picks the first item when x lies left of the bar and
        /// the last one otherwise.
        /// </summary>
        public bool a(int x)
        {
            JNSI itemAt = this.GetItemAt(new Point(x, this.baz.Y + 2));
            if(itemAt != null)
            {
                this.bba.a(itemAt);
                return true;
            }
            if(x < this.baz.X)
            {
                return ((JNSL)this).SelectFirstItem();
            }
            return ((JNSL)this).SelectLastItem();
        }

        /// <summary>
        /// Index of the last shown item, or 0 when no item is shown or the list is empty.
        /// </summary>
        private int LastVisibleIndex()
        {
            for(int i = this.bbb.Count - 1; i >= 0; i--)
            {
                if(this.bbb[i].mf)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Tab-order move; example with three shown items. From index 0 it selects index 1. From
        /// index 2 the index passes the last shown one and becomes Count, so it selects the
        /// customize button if shown, else the overflow item. From either of those the index
        /// becomes Count+1, which matches nothing, so selection goes to the ribbon's tab item for
        /// the selected tab.
        /// </summary>
        bool JNSL.MoveNext(JNSI selectedItem)
        {
            if(selectedItem == null)
            {
                return ((JNSL)this).SelectFirstItem();
            }
            int index = -1;
            if((selectedItem == this.bbe) || (selectedItem == this.bbf))
            {
                index = this.bbb.Count + 1;
            }
            else
            {
                index = this.bbb.IndexOf(selectedItem) + 1;
                // Hidden items form a tail, so any index past the last shown one is hidden, and
                // the move skips to the buttons after the items.
                if(index > this.LastVisibleIndex())
                {
                    index = this.bbb.Count;
                }
            }
            JNSI jnsi2 = null;
            if(index < this.bbb.Count)
            {
                jnsi2 = this.bbb[index];
            }
            else if(this.bbb.Count == index)
            {
                if((this.bbe != null) || (this.bbf != null))
                {
                    if((this.bbe != null) && this.bbe.mf)
                    {
                        jnsi2 = this.bbe;
                    }
                    else
                    {
                        jnsi2 = this.bbf;
                    }
                }
            }
            if(jnsi2 != null)
            {
                this.bba.a(jnsi2);
                return true;
            }
            // Returns false when neither a next item nor a tab item is found.
            if(this.bba != null)
            {
                JNSCA ca = this.bba.fl.a(this.bba.SelectedTab);
                if(ca != null)
                {
                    this.bba.a((JNSI)ca);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moving back uses the same logic as MoveLeft.
        /// </summary>
        bool JNSL.MovePrevious(JNSI selectedItem)
        {
            return ((JNSL)this).MoveLeft(selectedItem);
        }

        /// <summary>
        /// Like MoveNext, but leaving the customize or overflow item wraps around. It goes to the
        /// ribbon's ho item when the bar is above the ribbon and ho exists, otherwise to the first
        /// item.
        /// </summary>
        bool JNSL.MoveRight(JNSI selectedItem)
        {
            if(selectedItem == null)
            {
                return ((JNSL)this).SelectFirstItem();
            }
            int index = -1;
            if((selectedItem == this.bbe) || (selectedItem == this.bbf))
            {
                index = this.bbb.Count + 1;
            }
            else
            {
                index = this.bbb.IndexOf(selectedItem) + 1;
                if(index > this.LastVisibleIndex())
                {
                    index = this.bbb.Count;
                }
            }
            JNSI jnsi2 = null;
            if(index < this.bbb.Count)
            {
                jnsi2 = this.bbb[index];
            }
            else if((this.bbb.Count == index) && ((this.bbe != null) || (this.bbf != null)))
            {
                if((this.bbe != null) && this.bbe.mf)
                {
                    jnsi2 = this.bbe;
                }
                else
                {
                    jnsi2 = this.bbf;
                }
            }
            else if((this.bba.QuickAccessPosition == QuickAccessPosition.AboveRibbon) && (this.bba.ho != null))
            {
                jnsi2 = this.bba.ho;
            }
            else if(this.bbb.Count > 0)
            {
                jnsi2 = this.bbb[0];
            }
            if(jnsi2 != null)
            {
                this.bba.a(jnsi2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// From the customize or overflow item, selection goes to the last entry of bbb. Before the
        /// first item it wraps, in this order: to ho when the bar is above the ribbon, then to the
        /// shown customize button, then to the overflow item, then to the last entry.
        /// </summary>
        bool JNSL.MoveLeft(JNSI selectedItem)
        {
            if(selectedItem == null)
            {
                return ((JNSL)this).SelectLastItem();
            }
            int index = -1;
            if((selectedItem == this.bbe) || (selectedItem == this.bbf))
            {
                index = this.bbb.Count - 1;
            }
            else
            {
                index = this.bbb.IndexOf(selectedItem) - 1;
            }
            JNSI jnsi2 = null;
            if(index >= 0)
            {
                jnsi2 = this.bbb[index];
            }
            else if((this.bba.QuickAccessPosition == QuickAccessPosition.AboveRibbon) && (this.bba.ho != null))
            {
                jnsi2 = this.bba.ho;
            }
            else if((this.bbe != null) && this.bbe.mf)
            {
                jnsi2 = this.bbe;
            }
            else if(this.bbf != null)
            {
                jnsi2 = this.bbf;
            }
            else if(this.bbb.Count > 0)
            {
                jnsi2 = this.bbb[this.bbb.Count - 1];
            }
            if(jnsi2 != null)
            {
                this.bba.a(jnsi2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works only when the bar is above the ribbon. It finds the tab whose header lies under
        /// the selected item's horizontal centre, 6 pixels below the tab strip top, then selects
        /// and focuses that tab. If no tab is there, it calls the strip's bkd and returns false.
        /// selectedItem must not be null here.
        /// </summary>
        bool JNSL.MoveDown(JNSI selectedItem)
        {
            if(this.bba.QuickAccessPosition == QuickAccessPosition.AboveRibbon)
            {
                int num = selectedItem.me.X + (selectedItem.me.Width / 2);
                JNSCA ca = this.bba.fl.a(num, this.bba.fl.ur.Top + 6);
                if(ca != null)
                {
                    this.bba.SelectedTab = ca.a();
                    this.bba.a((JNSI)ca);
                    return true;
                }
                this.bba.fl.bkd();
            }
            return false;
        }

        /// <summary>
        /// Works only when the bar is below the ribbon. With the ribbon minimized it jumps to the
        /// tab under the item's centre, as MoveDown does. Otherwise it calls bll on the ribbon's fm
        /// with null and returns false.
        /// </summary>
        bool JNSL.MoveUp(JNSI selectedItem)
        {
            if(this.bba.QuickAccessPosition == QuickAccessPosition.BelowRibbon)
            {
                if(this.bba.Minimized)
                {
                    int num = selectedItem.me.X + (selectedItem.me.Width / 2);
                    JNSCA ca = this.bba.fl.a(num, this.bba.fl.ur.Top + 6);
                    if(ca != null)
                    {
                        this.bba.SelectedTab = ca.a();
                        this.bba.a((JNSI)ca);
                        return true;
                    }
                    this.bba.fl.bkd();
                }
                else if(this.bba.fm != null)
                {
                    this.bba.fm.bll((JNSI)null);
                }
            }
            return false;
        }

        /// <summary>
        /// Prefers the shown customize button, then the overflow item, then the last entry of bbb.
        /// </summary>
        bool JNSL.SelectLastItem()
        {
            if((this.bbe != null) && this.bbe.mf)
            {
                this.bba.a((JNSI)this.bbe);
                return true;
            }
            if(this.bbf != null)
            {
                this.bba.a((JNSI)this.bbf);
                return true;
            }
            if(this.bbb.Count > 0)
            {
                this.bba.a(this.bbb[this.bbb.Count - 1]);
                return true;
            }
            return false;
        }

        bool JNSL.SelectFirstItem()
        {
            if(this.bbb.Count > 0)
            {
                this.bba.a(this.bbb[0]);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds one key tip per shown item, then one for the overflow item. The first shown item
        /// gets prefix str plus "1"; that step counts num down to 0 and sets flag. Each later item
        /// gets str plus one character of str2, starting at index 0 and advancing one character per
        /// item. Enabled state comes from the item's command. Tip locations are set only when
        /// showToolTip is true, except for the overflow tip, which always gets one.
        /// </summary>
        void JNSL.AddKeyTips(Graphics g, JNST textRenderer, Font font, IList<JNSAG> keyTips, bool showToolTip)
        {
            int num = 1;
            string str = "א";
            bool flag = false;
            string str2 = "אbcdefghijklmnopqrstuvwxyz";

            foreach(JNSI enumerator in this.bbb)
            {
                if(enumerator.mf)
                {
                    string key;
                    if(!flag)
                    {
                        key = str + num.ToString();
                    }
                    else
                    {
                        key = str + str2.Substring(num, 1);
                    }
                    JNSAF jnsaf = new JNSAF(font, this.bba.UseCompatibleTextRendering, key, this.bba.ft);
                    jnsaf.b(true);
                    jnsaf.vy = enumerator.a().IsEnabled;
                    if(showToolTip)
                    {
                        jnsaf.a(this.bba, enumerator.GetKeyTipLocation(g, textRenderer, font, key));
                    }
                    JNSAG item = new JNSAG(key, enumerator.a(), enumerator, jnsaf, jnsaf.vy);
                    keyTips.Add(item);
                    if(!flag && (str.Length > 0))
                    {
                        num--;
                        if(num <= 0)
                        {
                            flag = true;
                        }
                    }
                    else
                    {
                        num++;
                    }
                    if(!flag && (num > 9))
                    {
                        str = "_";
                        num = 9;
                    }
                }
            }
            if(this.bbf != null)
            {
                // The overflow key tip carries no command, only the overflow layout item.
                JNSAF jnsaf3 = new JNSAF(font, this.bba.UseCompatibleTextRendering, "ב/", this.bba.ft);
                jnsaf3.b(true);
                jnsaf3.a(this.bba, this.bbf.GetKeyTipLocation(g, textRenderer, font, "ב/"));
                JNSAG jnsag2 = new JNSAG("ב/", null, this.bbf, jnsaf3, jnsaf3.vy);
                keyTips.Add(jnsag2);
            }
        }

        /// <summary>
        /// Returns the command of the shown item at (x, y), or null outside the bar; the customize
        /// and overflow items are not checked.
        /// </summary>
        CommandBase JNSL.GetCommandAt(int x, int y)
        {
            if(this.baz.Contains(x, y))
            {
                foreach(JNSI enumerator in this.bbb)
                {
                    if(enumerator.mf && enumerator.me.Contains(x, y))
                    {
                        return enumerator.a();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches every entry, shown or hidden; returns null when the command has no item here.
        /// </summary>
        JNSI JNSL.GetCommandLayoutItem(CommandBase command)
        {
            foreach(JNSI enumerator in this.bbb)
            {
                if(enumerator.a() == command)
                {
                    return enumerator;
                }
            }
            return null;
        }

        void JNSL.RemoveControls()
        {
        }
    }
}
