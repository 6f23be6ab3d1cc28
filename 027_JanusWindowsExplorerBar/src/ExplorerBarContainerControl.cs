/*
 * A Windows Forms panel that is placed inside an explorer bar group or item, paints its own
 * background and reports its height back to the owning bar. The internal constructors set the
 * owner and either a group or an item; Group resolves through the item when one is set. OnResize
 * copies the panel's height into the group's or item's ContainerHeight and then calls the owner's
 * o(). OnPaint first lets the owner raise an owner-draw event and, if that is not handled, fills
 * the background from a format style that the owner can read through b and replace through a.
 * Dispose detaches the group and clears the owner reference.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Represents a <see cref="Panel"/> attached to a ExplorerBarGroup.
    /// </summary>
    [ToolboxItem(false)]
    [Designer("Janus.Windows.ExplorerBar.Design.ContainerDesigner, Janus.Windows.ExplorerBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    [Serializable()]
    public class ExplorerBarContainerControl : Panel
    {
        /// <summary>
        /// Designer component container, created in InitializeComponent and disposed only when
        /// disposing is true.
        /// </summary>
        private Container components;
        internal ExplorerBar lg;
        internal ExplorerBarGroup lh;
        internal ExplorerBarItem li;
        /// <summary>
        /// Starts true; OnResize copies the height to the group or item only while this stays true.
        /// </summary>
        internal bool lj = true;
        /// <summary>
        /// Format style used by OnPaint, which fills in its Default theme, opacity and empty back
        /// color before drawing.
        /// </summary>
        private ExplorerBarFormatStyle formatStyle;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExplorerBarContainerControl"/> class.
        /// </summary>
        public ExplorerBarContainerControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer routes all drawing
            // through OnPaint into a buffer, and ResizeRedraw repaints the whole panel after any
            // size change.
            this.SetStyle(ControlStyles.ContainerControl, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        /// <summary>
        /// Group container: lh is set and li stays null, so OnPaint and OnResize take their group
        /// branches.
        /// </summary>
        internal ExplorerBarContainerControl(ExplorerBar owner, ExplorerBarGroup group)
            : this()
        {
            this.lg = owner;
            this.lh = group;
        }

        /// <summary>
        /// Item container: li is set and lh stays null, so Group resolves through the item.
        /// </summary>
        internal ExplorerBarContainerControl(ExplorerBar owner, ExplorerBarItem item)
            : this()
        {
            this.lg = owner;
            this.li = item;
        }

        /// <summary>
        /// Gets the <see cref="ExplorerBar"/> that owns this control.
        /// </summary>
        [Browsable(false)]
        public ExplorerBar ExplorerBar
        {
            get { return this.lg; }
        }

        /// <summary>
        /// If this panel's BackColor still equals the owner's BackColor, the owner's C() color is
        /// returned instead; any other BackColor, or no owner, returns BackColor itself.
        /// </summary>
        internal System.Drawing.Color a()
        {
            if (this.ExplorerBar != null && this.BackColor == this.ExplorerBar.BackColor)
            {
                return this.ExplorerBar.C();
            }

            return this.BackColor;
        }

        /// <summary>
        /// Gets the <see cref="ExplorerBarGroup"/> that this container is referring to.
        /// </summary>
        [Browsable(false)]
        public ExplorerBarGroup Group
        {
            // An item container has no lh, so it reports its item's group; this lets OnPaint use
            // Group in the item branch.
            get { return this.li != null ? this.li.Group : this.lh; }
        }

        /// <summary>
        /// Gets the <see cref="ExplorerBarItem"/> that this container is referring to.
        /// </summary>
        [Browsable(false)]
        public ExplorerBarItem Item
        {
            get { return this.li; }
        }

        /// <summary>
        /// Called when the <see cref="Control.Size"/> property changes.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this.lj && this.lg != null)
            {
                // Only a visible group whose og flag is set takes the new height.
                if (this.lh != null && this.lh.og && this.lh.Visible)
                {
                    // When lg.d(lh) is true the stored height is one larger: a panel 120 pixels
                    // high gives a ContainerHeight of 121.
                    if (!lg.d(this.lh))
                    {
                        this.lh.ContainerHeight = this.Height;
                    }
                    else
                    {
                        this.lh.ContainerHeight = this.Height + 1;
                    }
                    this.lg.o();
                }
                else if (this.li != null && this.li.Visible && this.li.Group != null && this.li.Group.og)
                {
                    this.li.ContainerHeight = this.Height;
                    this.lg.o();
                }
            }
            // Runs whether or not a height was copied, and also invalidates child controls.
            this.Invalidate(true);
        }

        /// <summary>
        /// Paints the background of the control.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Reemplazado por OnPaint.
        }

        internal ExplorerBarFormatStyle b()
        {
            return this.formatStyle;
        }
        
        internal void a(ExplorerBarFormatStyle d)
        {
            this.formatStyle = d;
        }

        /// <summary>
        /// Raises the Paint event.
        /// </summary>
        /// <param name="e">A PaintEventArgs that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Becomes true when an owner-draw handler reports Handled; the default background is
            // then skipped.
            bool flag = false;
            if (this.lg != null && (this.Group != null || this.Item != null))
            {
                // lg.a(e.Graphics) runs only while the owner's il flag is false; the flag is set
                // first, so later paints skip it.
                if (!this.lg.il)
                {
                    this.lg.il = true;
                    this.lg.a(e.Graphics);
                }

                this.lg.a(this, this.Group, this.li);

                if (this.lh != null)
                {
                    if (this.lg.a(OwnerDrawnArea.Item))
                    {
                        DrawExplorerBarAreaEventArgs drawExplorerBarAreaEventArgs = new DrawExplorerBarAreaEventArgs(e.Graphics, this.lg, ExplorerBarArea.Items, this.lh.d(), this.lh);
                        this.lg.a(drawExplorerBarAreaEventArgs);
                        flag = drawExplorerBarAreaEventArgs.Handled;
                    }
                    if (!flag)
                    {
                        bool enabled = this.lg.Enabled && this.lh.Enabled;
                        bool flag3 = this.lg.a(ThemedArea.Items) && this.formatStyle.BackgroundThemeStyle != BackgroundThemeStyle.None;
                        VisualStyle visualStyle = this.lg.b(ExplorerArea.Items);
                        if (this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Default)
                        {
                            this.formatStyle.BackgroundThemeStyle = this.lg.BackgroundThemeStyle;
                        }

                        // For themed VS2005 and VS2010 styles, the ControlBackground theme is
                        // drawn whatever style the format style names.
                        bool flag5 = flag3 && (visualStyle == VisualStyle.VS2005 || visualStyle == VisualStyle.VS2010);

                        if (flag5)
                        {
                            this.lg.a(e.Graphics, BackgroundThemeStyle.ControlBackground, this.ClientRectangle, this.ClientRectangle, ExplorerArea.Items, false, false, false, false);
                        }
                        else if (!flag3)
                        {
                            // The unthemed path forces an opaque back color.
                            this.formatStyle.BackColorAlphaMode = AlphaMode.Opaque;
                            if (this.formatStyle.BackColor.IsEmpty)
                            {
                                // An empty back color is rebuilt from the owner's y() style
                                // combined through a with BackgroundFormatStyle; if BackColor is
                                // still empty, this panel's a() color is used.
                                ExplorerBarFormatStyle formatStyle2 = this.lg.y();
                                formatStyle2 = formatStyle2.a(this.lg.BackgroundFormatStyle);
                                this.formatStyle = this.formatStyle.a(formatStyle2);
                                if (this.formatStyle.BackColor.IsEmpty)
                                {
                                    this.formatStyle.BackColor = this.a();
                                }
                            }

                            this.lg.a(e.Graphics, this.lh, this.ClientRectangle, this.formatStyle.b(this.ClientRectangle), e.ClipRectangle);
                        }
                        else
                        {
                            this.lg.a(e.Graphics, this.formatStyle.BackgroundThemeStyle, this.ClientRectangle, this.ClientRectangle, ExplorerArea.Items, false, false, enabled, false);
                        }
                        // The group watermark is drawn after the background so it stays on top.
                        this.lh.WatermarkImage.a(e.Graphics, this.ClientRectangle);
                    }
                }
                else if (this.li != null)
                {
                    if (this.lg.a(OwnerDrawnArea.Item))
                    {
                        DrawExplorerBarAreaEventArgs drawExplorerBarAreaEventArgs = new DrawExplorerBarAreaEventArgs(e.Graphics, this.lg, ExplorerBarArea.Items, this.Item.c(), this.Group);
                        this.lg.a(drawExplorerBarAreaEventArgs);
                        flag = drawExplorerBarAreaEventArgs.Handled;
                    }
                    if (!flag)
                    {
                        // Item drawing is enabled only when the bar, the item and its group are
                        // all enabled.
                        bool flag7 = this.lg.Enabled && this.li.Enabled && this.Group.Enabled;
                        // The group rectangle is shifted by the item's Y and given X -1: group Y
                        // 40 with item Y 100 gives Y -60, so the group's background is painted
                        // relative to this panel.
                        Rectangle rectangle = this.Group.d();
                        rectangle.Y -= this.li.Bounds.Y;
                        rectangle.X = -1;
                        if (this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Default)
                        {
                            this.formatStyle.BackgroundThemeStyle = this.lg.BackgroundThemeStyle;
                        }

                        // Unlike the group branch, this test runs after Default has been replaced
                        // by the owner's theme style.
                        if (!this.lg.a(ThemedArea.Items) || this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.None)
                        {
                            this.formatStyle.BackColorAlphaMode = AlphaMode.Opaque;
                            if (this.formatStyle.BackColor.IsEmpty)
                            {
                                this.formatStyle.BackColor = this.a();
                            }
                            this.lg.a(e.Graphics, this.Group, rectangle, this.formatStyle.b(rectangle), e.ClipRectangle);
                        }
                        else
                        {
                            VisualStyle visualStyle2 = this.lg.b(ExplorerArea.Items);
                            // Items is swapped for ControlBackground under VS2005 and VS2010,
                            // matching the themed group path.
                            if (this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Items && (visualStyle2 == VisualStyle.VS2005 || visualStyle2 == VisualStyle.VS2010))
                            {
                                this.formatStyle.BackgroundThemeStyle = BackgroundThemeStyle.ControlBackground;
                            }
                            this.lg.a(e.Graphics, this.formatStyle.BackgroundThemeStyle, rectangle, this.ClientRectangle, ExplorerArea.Items, false, false, flag7, false);
                        }
                        this.Group.WatermarkImage.a(e.Graphics, rectangle);
                    }
                }

                // un() runs after every painting path of an owned container.
                if (this.formatStyle != null)
                {
                    this.formatStyle.un();
                }

                // The owner's pending jp gets vm() once and is then cleared, so the next paint
                // does not repeat it.
                if (this.lg.jp != null)
                {
                    this.lg.jp.vm();
                    this.lg.jp = null;
                }
            }

            // Raises Paint for subscribers after the custom drawing, including for panels without
            // an owner or target.
            base.OnPaint(e);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if disposing.</param>
        protected override void Dispose(bool disposing)
        {
            // Only a group still flagged as Container is detached; lh is cleared afterwards so a
            // second Dispose skips this block.
            if (this.lh != null && this.lh.Container)
            {
                this.lh.mw = null;
                this.lh.Container = false;
                this.lg.c(this.lh);
                this.lg.Update();
                this.lh = null;
            }

            // Runs before lg is cleared below, because JNSV.a needs the owner while focus is
            // inside this panel.
            if (this.ContainsFocus && this.lg != null)
            {
                JNSV.a(this.lg);
            }

            // After this, ExplorerBar returns null and OnPaint and OnResize skip their owner
            // logic.
            this.lg = null;

            if (disposing && this.components != null)
                this.components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
        }
        #endregion
    }
}
