/*
 * A panel that shows one group's content inside a ButtonBar and hands all of its painting to the
 * bar that owns it. The internal constructor ties the panel to its owning bar and group. OnPaint
 * lets the bar prepare drawing once, then offers the group background to an owner-draw handler,
 * and otherwise has the bar draw it. Disposal clears the group's container flag, refreshes the
 * bar's group layout and moves any focus back to the bar.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Janus.Windows.ButtonBar
{
    /// <summary>
    /// Represents a ButtonBar container control.
    /// </summary>
    [ToolboxItem(false), Designer("Janus.Windows.ButtonBar.Design.ContainerDesigner, Janus.Windows.ButtonBar.Design, Version=4.0.52.0, Culture=neutral, PublicKeyToken=21d5517571b185bf")]
    public partial class ButtonBarContainerControl : Panel
    {
        /// <summary>
        /// Created in InitializeComponent and disposed only when Dispose runs with disposing set to
        /// true.
        /// </summary>
        private IContainer components = null;
        #region Fields

        /// <summary>
        /// Owning bar. It stays null when the public constructor is used, and then OnPaint draws
        /// nothing.
        /// </summary>
        internal ButtonBar buttonBar;
        /// <summary>
        /// Group whose content this panel hosts. Dispose reads its Container flag to decide whether
        /// the bar's layout needs a refresh.
        /// </summary>
        internal ButtonBarGroup buttonBarGroup = null;
        internal Brush backgroundBrush;
        internal bool onPaint;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ButtonBarContainerControl()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint into the
            // double buffer. ResizeRedraw repaints the whole client area on every resize.
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
        }

        /// <summary>
        /// Used by the bar to bind the panel to its owner and group. It sets the same styles as the
        /// public constructor.
        /// </summary>
        internal ButtonBarContainerControl(ButtonBar owner, ButtonBarGroup group)
        {
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            this.buttonBar = owner;
            this.buttonBarGroup = group;
        }

        /// <summary>
        /// Container button bar.
        /// </summary>
        public ButtonBar ButtonBar
        {
            get
            {
                return this.buttonBar;
            }
        }

        /// <summary>
        /// Container button bar group.
        /// </summary>
        public ButtonBarGroup Group
        {
            get { return buttonBarGroup; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Handles the OnPaintBackground.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> instance.</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Handles the OnPaint.
        /// </summary>
        /// <param name="e">A <see cref="PaintEventArgs"/> instance.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Becomes true only if an owner-draw handler reports that it drew the group background
            // itself.
            bool handled = false;
            if(buttonBar != null)
            {
                // The flag lives on the bar, so PrepareDrawing runs at most once while it stays
                // set, even when several containers paint.
                if (!buttonBar.onPaint)
                {
                    this.buttonBar.PrepareDrawing(e.Graphics);
                    buttonBar.onPaint = true;
                }
                // The event carries the GroupBackground area, the bar's theme and this group.
                // Setting Handled skips the default drawing below.
                if (buttonBar.IsElementOwnerDrawn(OwnerDrawnArea.GroupBackground))
                {
                    DrawButtonBarAreaEventArgs drawButtonBarAreaEventArgs = new DrawButtonBarAreaEventArgs
                                      (e.Graphics, buttonBar, ButtonBarArea.GroupBackground, buttonBar.theme, buttonBarGroup);
                    this.buttonBar.OnDrawButtonBarAreaInternal(drawButtonBarAreaEventArgs);
                    handled = drawButtonBarAreaEventArgs.Handled;
                }
                // Default path: the bar draws into this panel's client rectangle, limited to the
                // region being repainted.
                if(!handled)
                    this.buttonBar.DrawForeground(e.Graphics, this.ClientRectangle, e.ClipRectangle);
            }
        }

        /// <summary>
        /// Handles the OnVisibleChanged.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> instance.</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Passing true also invalidates child controls, so they repaint along with the panel.
            this.Invalidate(true);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the flag before refreshing lets the bar lay out its groups as no longer
            // having this container.
            if(this.buttonBarGroup !=null && this.buttonBarGroup.Container)
            {
                this.buttonBarGroup.Container = false;
                this.buttonBar.RefreshLayoutGroups(true);
                
            }
            // Focus is handed to the bar before the base disposal, so it doesn't stay inside a
            // control that is being destroyed.
            if (this.ContainsFocus)
                HelperFunctions.ControlFocus(this.buttonBar);
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Private members.
        /// <summary>
        /// Creates the components container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion Private members.
    }
}
