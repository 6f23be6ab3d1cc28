/*
 * Shows a borderless, non-activating popup that draws one docking guide image, or a translucent
 * highlight fill for DropTargetType.Preview. It turns a screen point over the guide into a
 * PanelDropInfo through the UIPanelManager. The constructor picks the image and opacity from the
 * target type and the manager's visual style, and OnPaint draws over magenta, which
 * TransparencyKey makes see-through. GetDropInfo is the hit-test entry point: edge guides ask the
 * manager directly, while the All guide uses GetCenterDropInfo's three-by-three grid. WndProc,
 * CreateParams and ShowInactive together keep the window from taking focus.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI;

#endregion

namespace Janus.Windows.UI.Dock.Internal
{
	internal class DockGuideWindow : Form
	{
		/// <summary>
		/// Win32 message, result and style values used by WndProc, CreateParams and ShowInactive.
		/// </summary>
		private const int WM_MOUSEACTIVATE = 0x21;
		private const int MA_NOACTIVATE = 3;
		private const int WS_POPUP = unchecked((int) 0x80000000);
		private const int WS_EX_NOACTIVATE = 0x08000000;
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWNOACTIVATE = 4;

		private UIPanelManager manager;
		private DropTargetType targetType;
		private Image guideImage;
		private bool tabAllowed;
		/// <summary>
		/// A shape in client coordinates that OnPaint fills for a Preview window; when it is null,
		/// the whole client area is filled.
		/// </summary>
		private GraphicsPath previewPath;

		internal DockGuideWindow(UIPanelManager panelManager, DropTargetType windowType, bool allowTab)
		{
			// Magenta is both the background and the transparency key, so every magenta pixel,
			// including any area the guide image leaves uncovered, shows through.
			TransparencyKey = Color.Magenta;
			BackColor = Color.Magenta;
			// InitializeComponent sets TopMost to true, so it must run before the switch, which
			// turns TopMost off again for Preview.
			InitializeComponent();
			tabAllowed = allowTab;
			// With UserPaint and AllPaintingInWmPaint set, OnPaint does all the drawing, and the
			// empty OnPaintBackground keeps anything from painting beneath it.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, true);
			manager = panelManager;
			targetType = windowType;
			switch (targetType)
			{
				case DropTargetType.Bottom:
					// The VS2010 and Office2010 styles use the _Over images at 85% opacity, while
					// other styles use the plain images fully opaque.
					if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
					{							
						guideImage = JNSCB.a(ImageResources.DockPanelWindowLeftBlueOver);
						Opacity = 0.85;
					}
					else
						guideImage = JNSCB.a(ImageResources.DockPanelWindowLeftBlue);
					break;
				case DropTargetType.Left:
					if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
					{
						guideImage = JNSCB.a(ImageResources.DockPanelWindowRightBlueOver);
						Opacity = 0.85;
					}
					else
						guideImage = JNSCB.a(ImageResources.DockPanelWindowRightBlue);
					break;
				case DropTargetType.Right:
					if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
					{
						guideImage = JNSCB.a(ImageResources.DockPanelWindowTopBlueOver);
						Opacity = 0.85;
					}
					else
						guideImage = JNSCB.a(ImageResources.DockPanelWindowTopBlue);
					break;
				case DropTargetType.Top:
					if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
					{						
						guideImage = JNSCB.a(ImageResources.DockPanelWindowLeftBlueOver);
						Opacity = 0.85;
					}
					else
						guideImage = JNSCB.a(ImageResources.DockPanelWindowLeftBlue);
					
					break;
				case DropTargetType.All:
					// allowTab chooses between the Docked image and the BottomBlue image for the
					// center guide.
					if (allowTab)
					{
						if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
						{
							guideImage = JNSCB.a(ImageResources.DockPanelWindowDockedOver);
							Opacity = 0.85;
						}
						else
							guideImage = JNSCB.a(ImageResources.DockPanelWindowDocked);
					}
					else
					{
						if (panelManager.VisualStyle == PanelVisualStyle.VS2010 || panelManager.VisualStyle == PanelVisualStyle.Office2010)
						{					
							guideImage = JNSCB.a(ImageResources.DockPanelWindowBottomBlueOver);
							Opacity = 0.85;
						}
						else
							guideImage = JNSCB.a(ImageResources.DockPanelWindowBottomBlue);
					}
					break;
				// No image is loaded for Preview; OnPaint fills it with the highlight color
				// instead, shown at 39% opacity and not topmost.
				case DropTargetType.Preview:
					TopMost = false;
					Opacity = 0.39;
					break;
			}
		}

		internal DockGuideWindow(UIPanelManager panelManager, DropTargetType windowType)
			: this(panelManager, windowType, true)
		{
		}

		public bool AllowTab
		{
			get
			{
				return tabAllowed;
			}
			set
			{
				// Reloads the image and repaints only when the value changes, choosing the plain
				// Docked or BottomBlue image as the constructor does for styles other than VS2010
				// and Office2010. The value also decides whether GetCenterDropInfo accepts the
				// center cell.
				if (tabAllowed != value)
				{
					tabAllowed = value;
					if (tabAllowed)
					{
						guideImage = JNSCB.a(ImageResources.DockPanelWindowDocked);
					}
					else
					{
						guideImage = JNSCB.a(ImageResources.DockPanelWindowBottomBlue);
					}
					Invalidate();
				}
			}
		}

		public GraphicsPath PreviewPath
		{
			get
			{
				return previewPath;
			}
			set
			{
				previewPath = value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
		}

		/// <summary>
		/// Splits the window into a 3x3 grid of Width/3 by Height/3 cells and tests the top, left,
		/// bottom and right cells, then the center; corners return null. Integer division can leave
		/// gaps. With Width 100, cells are 33 wide: the left column covers x 0–32, the middle 33–65
		/// and the right 67–99, so x 66 matches no cell.
		/// </summary>
		internal PanelDropInfo GetCenterDropInfo(UIPanelBase draggedPanel, Point screenPoint)
		{
			// The cells are in client coordinates, so the screen point is converted first.
			Point pt = PointToClient(screenPoint);
			Rectangle rect = new Rectangle(Width/3, 0, Width/3, Height/3);
			if (rect.Contains(pt))
			{
				return manager.b(draggedPanel, PanelDockStyle.Top);
			}
			Rectangle rect2 = new Rectangle(0, Height/3, Width/3, Height/3);
			if (rect2.Contains(pt))
			{
				return manager.b(draggedPanel, PanelDockStyle.Left);
			}
			Rectangle rect3 = new Rectangle(Width/3, ClientRectangle.Bottom - Height/3, Width/3, Height/3);
			if (rect3.Contains(pt))
			{
				return manager.b(draggedPanel, PanelDockStyle.Bottom);
			}
			Rectangle rect4 = new Rectangle(ClientRectangle.Right - Width/3, Height/3, Width/3, Height/3);
			if (rect4.Contains(pt))
			{
				return manager.b(draggedPanel, PanelDockStyle.Right);
			}
			Rectangle rect5 = new Rectangle(Width/3, Height/3, Width/3, Height/3);
			// The center cell counts only when tabs are allowed; otherwise a point there falls
			// through to null.
			if (tabAllowed && rect5.Contains(pt))
			{
				// When manager.F() returns a panel, its ag() result is returned. If info.go is one
				// of the panels in the parent group, that group's apy first receives the result
				// through ProcessChildDropInfo.
				if (manager.F() != null)
				{
					UIPanelBase panel = manager.F();
					PanelDropInfo info = panel.ag();
					if (manager.F().ParentGroup != null)
					{
						UIPanelGroup group = manager.F().ParentGroup;
						if (group.Panels.Contains(info.go))
						{
							group.apy.ProcessChildDropInfo(info);
						}
					}
					return info;
				}
				// With no such panel, a new PanelDropInfo is returned with gt false, gq Fill, and
				// gp set to manager.C()'s rectangle converted from the container's client
				// coordinates to screen coordinates.
				Rectangle downloadedPanelsRectangle = manager.ContainerControl.RectangleToScreen(manager.C());
				PanelDropInfo info2 = new PanelDropInfo();
				info2.gt = false;
				info2.gq = PanelDockStyle.Fill;
				info2.gp = downloadedPanelsRectangle;
				return info2;
			}
			return null;
		}

		/// <summary>
		/// The window is a parentless popup, so Bounds is in screen coordinates and the screen
		/// point is tested directly. Points outside, and any Preview window, yield null. Edge
		/// guides call manager.a, while the center grid calls manager.b.
		/// </summary>
		internal PanelDropInfo GetDropInfo(UIPanelBase draggedPanel, Point screenPoint)
		{
			if (Bounds.Contains(screenPoint))
			{
				switch (targetType)
				{
					case DropTargetType.All:
						return GetCenterDropInfo(draggedPanel, screenPoint);
					case DropTargetType.Left:
						return manager.a(draggedPanel, PanelDockStyle.Left);
					case DropTargetType.Top:
						return manager.a(draggedPanel, PanelDockStyle.Top);
					case DropTargetType.Right:
						return manager.a(draggedPanel, PanelDockStyle.Right);
					case DropTargetType.Bottom:
						return manager.a(draggedPanel, PanelDockStyle.Bottom);
				}
			}
			return null;
		}

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void WndProc(ref Message m)
		{
			// Answering WM_MOUSEACTIVATE with MA_NOACTIVATE lets the guide be clicked without
			// becoming the active window.
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				m.Result = (IntPtr) MA_NOACTIVATE;
				return;
			}
			base.WndProc(ref m);
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(Brushes.Magenta, ClientRectangle);

			// Only the five guide types draw an image, unscaled at the origin, so any part larger
			// than the client area is clipped. Any other non-Preview type leaves only the
			// transparent magenta fill.
			if (targetType != DropTargetType.Preview)
			{
				if (targetType != DropTargetType.All && targetType != DropTargetType.Bottom && targetType != DropTargetType.Left && targetType != DropTargetType.Right &&
				    targetType != DropTargetType.Top)
				{
					return;
				}
				e.Graphics.DrawImageUnscaled(guideImage, 0, 0);
				return;
			}
			Brush brush = new SolidBrush(SystemColors.Highlight);
			if (previewPath == null)
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
			else
			{
				e.Graphics.FillPath(brush, previewPath);
			}
			brush.Dispose();
			return;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// A zero parent plus WS_POPUP, which replaces the base style bits rather than
				// adding to them, makes this a top-level popup with no caption or border.
				createParams.Parent = IntPtr.Zero;
				createParams.Style = WS_POPUP;
        
				// WS_EX_NOACTIVATE keeps the window from being activated. It is added on non-NT
				// platforms and on NT above major version 4, so an NT platform reporting 4 or
				// lower goes without it.
				if (Environment.OSVersion.Platform != PlatformID.Win32NT)
				{
					createParams.ExStyle |= WS_EX_NOACTIVATE;
				}
				else if (Environment.OSVersion.Version.Major > 4)
				{
					createParams.ExStyle |= WS_EX_NOACTIVATE;
				}
				return createParams;
			}
		}

		internal void ShowInactive()
		{
			// SW_SHOWNOACTIVATE shows the window without taking focus. SW_SHOWNORMAL and then
			// Form.Show are used only while Visible is still false, and Update paints the window
			// at once.
			BRARORA.ShowWindow(Handle, SW_SHOWNOACTIVATE);
			if (!Visible)
			{
				BRARORA.ShowWindow(Handle, SW_SHOWNORMAL);
			}
			if (!Visible)
			{
				Show();
			}
			Update();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets the default size to 173 by 128, borderless and out of the taskbar, with
		/// StartPosition Manual so the Location that callers set is used as is.
		/// </summary>
		private void InitializeComponent()
		{
			// HiddenWindow
            SuspendLayout();
			ClientSize = new Size(173, 128);
			ControlBox = false;
			FormBorderStyle = FormBorderStyle.None;
			Name = "HiddenWindow";
			StartPosition = FormStartPosition.Manual;
			ShowInTaskbar = false;
			Text = "HiddenWindow";
			TopMost = true;
			ResumeLayout(false);

		}

		private IContainer components;
	}
}
