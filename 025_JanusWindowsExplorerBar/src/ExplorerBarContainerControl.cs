using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Janus.Windows.ExplorerBar.Design;
using Janus.Windows.ExplorerBar.Collections;
using Janus.Windows.ExplorerBar.DrawExplorerBarEvents;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// ExplorerBarContainerControl represents a <see cref="Panel"/> that can be associated with an <see cref="ExplorerBarGroup"/>.
    /// </summary>
    [Serializable, ToolboxItem(false), Designer(typeof(ContainerDesigner))]
	public class ExplorerBarContainerControl : Panel
	{
		private Container components = null;
		internal ExplorerBar explorerBar = null;
        internal ExplorerBarGroup group = null;
        internal bool handleUpdate = true;
        private ExplorerBarFormatStyle formatStyle = null;

        /// <summary>
        /// Creates a new instance of the <see cref="ExplorerBarContainerControl"/> class.
        /// </summary>
        public ExplorerBarContainerControl()
        {
			SetStyle(
				ControlStyles.ContainerControl |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint |
				ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint, true);
            InitClass();
        }

        /// <summary>
        /// Creates a new instance of the <see cref="ExplorerBarContainerControl"/> class.
        /// </summary>
        /// <param name="owner">The <see cref="ExplorerBar"/> associated with this instance.</param>
        /// <param name="group">The <see cref="ExplorerBarGroup"/> associated with this instance.</param>
        internal ExplorerBarContainerControl(ExplorerBar owner,ExplorerBarGroup group)
        {
			SetStyle(
				ControlStyles.ContainerControl |
				ControlStyles.ResizeRedraw |
				ControlStyles.UserPaint |
				ControlStyles.DoubleBuffer |
				ControlStyles.AllPaintingInWmPaint, true);
            InitClass();
            explorerBar = owner;
            this.group = group;
        }

        /// <summary>
        /// Gets the <see cref="ExplorerBar"/> associated with this instance.
        /// </summary>
        public ExplorerBar ExplorerBar
        {
            get { return explorerBar; }
        }

        /// <summary>
        /// Gets the <see cref="ExplorerBarGroup"/> associated with this instance.
        /// </summary>
        public ExplorerBarGroup Group
        {
            get { return group; }
        }

        /// <summary>
        /// Overrides.
        /// Adjusts the HeaderHeight if the <see cref="ExplorerBarContainerControl"/> size has changed.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (handleUpdate &&
                group != null &&
                group.IsVisualUpdateRequired &&
                group.Visible)
            {
                if (!explorerBar.IsBestFit(group))
                {
                    group.ContainerHeight = Height;
                }
                else
                {
                    group.ContainerHeight = Height + 1;
                }
                explorerBar.EnsureArrange();
            }

            Invalidate();
        }
		
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Background needs to be drawn in the Paint event, otherwise the separator line area will not be properly repainted.
			// Therefore nothing should be done here.
		}

        internal ExplorerBarFormatStyle BorderFormatStyle
        {
            get { return this.formatStyle; }
            set { this.formatStyle = value; }
        }

        /// <summary>
        /// Repaints the background of the control
        /// </summary>
        /// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
            bool handled = false;

            // Without an owning explorer bar there is nothing to paint.
            if (explorerBar == null)
            {
                return;
            }

            explorerBar.PrepareDrawContainerArea(this, group);
            if (explorerBar.IsOwnerDrawn(OwnerDrawnArea.GroupBackground))
            {
                DrawExplorerBarAreaEventArgs args = new DrawExplorerBarAreaEventArgs(e.Graphics, explorerBar, ExplorerBarArea.GroupBackground, group.DrawGroupRectangle, group);
                explorerBar.OnDrawGroupBackground(args);
                handled = args.Handled;
            }

            if (handled == false)
            {
                bool enabled = explorerBar.Enabled && group.Enabled;
                if (this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.Default)
                {
                    this.formatStyle.BackgroundThemeStyle = explorerBar.BackgroundThemeStyle;
                }

                if (!explorerBar.IsThemed(ThemedArea.GroupBackground) ||
                    this.formatStyle.BackgroundThemeStyle == BackgroundThemeStyle.None)
                {
                    this.formatStyle.BackColorAlphaMode = AlphaMode.Opaque;
                    explorerBar.DrawGradientBackground(e.Graphics, group, this.ClientRectangle,
                                                       this.formatStyle.FormatClientRectangle(this.ClientRectangle),
                                                       e.ClipRectangle);
                }
                else
                {
                    explorerBar.DrawBackground(e.Graphics, this.formatStyle.BackgroundThemeStyle,
                                               this.ClientRectangle, this.ClientRectangle, false, enabled, false);
                }

                // Draw the watermark image
                group.WatermarkImage.Draw(e.Graphics, ClientRectangle);
            }

            if (this.formatStyle != null)
            {
                this.formatStyle.UpdateAppearances(); // Call this method in case appearances have been changed.
            }

            if (explorerBar.bestFit != null)
            {
                explorerBar.bestFit.ResetAppearances();
                explorerBar.bestFit = null;
            }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (group != null && group.Container)
            {
                group.Container = false;
                explorerBar.RemoveGroup(group);
                explorerBar.Update();
            }

            if (this.ContainsFocus && explorerBar != null)
            {
                explorerBar.Focus();
            }

			if(disposing && components != null)
                components.Dispose();
            
            base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitClass()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
