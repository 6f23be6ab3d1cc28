// The area of a UIPanel below its caption that holds the panel's controls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Dock
{
	[ToolboxItem(false)]
	public class UIPanelInnerContainer : Panel
	{
		public UIPanelInnerContainer()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// The panel that holds the container, or null.
		/// </summary>
		[Browsable(false)]
		public UIPanel Panel
		{
			get { return this.Parent as UIPanel; }
		}

		/// <summary>
		/// Shows the container while its panel is the selected page of a tab group, and hides it
		/// otherwise.
		/// </summary>
		internal void a(bool visible)
		{
			this.Visible = visible;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			UIPanel panel = this.Panel;
			if (panel == null || panel.PanelManager == null || panel.InnerAreaStyle == PanelInnerAreaStyle.UseFormatStyle)
			{
				base.OnPaintBackground(e);
				return;
			}
			PanelInnerAreaStyle style = panel.InnerAreaStyle;
			if (style == PanelInnerAreaStyle.UseDefault)
				style = PanelInnerAreaStyle.ContainerPanel;
			if (style == PanelInnerAreaStyle.Window)
			{
				using (Brush brush = new SolidBrush(SystemColors.Window))
					e.Graphics.FillRectangle(brush, this.ClientRectangle);
				return;
			}
			e.Graphics.FillRectangle(SystemBrushes.Control, this.ClientRectangle);
			panel.PanelManager.PanelLayoutStyle.DrawInnerAreaBackground(e.Graphics, this, this.ClientRectangle, style);
		}
	}
}
