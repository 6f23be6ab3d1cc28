/*
 * A non-selectable, double-buffered child control whose region is only a frame BorderWidth pixels
 * wide around its client area, where the owning ExplorerBar paints its border. Each resize
 * rebuilds the region, and painting is handed to ExplorerBar.DrawBorder.
 */
namespace Janus.Windows.ExplorerBar
{
	using System.Security.Permissions;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System;

	[ToolboxItem(false)]
	internal class ItemsContainerControl : Control
	{
        private System.ComponentModel.Container components;
		private ExplorerBar explorerBar;
		internal int BorderWidth;

		internal ItemsContainerControl(ExplorerBar explorerBar)
		{
			this.InitializeComponent();
			SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
			SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
			SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);
			SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
			this.TabStop = false;
			this.explorerBar = explorerBar;
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.UpdateRegion();
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.explorerBar != null)
				this.explorerBar.DrawBorder(e.Graphics);
		}

		private void UpdateRegion()
		{
			Rectangle rect = this.ClientRectangle;
			// The region is the client rectangle minus that rectangle shrunk by BorderWidth on
			// each side: a 100×50 control with BorderWidth 2 keeps only a 2-pixel ring around the
			// inner 96×46 area. BorderWidth is read only here, so a new value applies at the next
			// resize.
			Region region = new Region(rect);
			rect.Inflate(-this.BorderWidth, -this.BorderWidth);
			region.Exclude(rect);
			this.Region = region;
		}
	}
}
