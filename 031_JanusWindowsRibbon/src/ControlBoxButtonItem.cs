/*
 * Paints and drives the ribbon's control-box button. In ControlBoxButton mode it draws a pushed,
 * glowing or normal face with the form icon inset on top; in any other mode it draws only the form
 * icon. Changing Hot shows or hides the control box menu's super tip. Invalidate repaints the
 * ribbon region bga and the title bar, and opening the button as a drop-down toggles the control
 * box menu.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
namespace Janus.Windows.Ribbon
{
	internal class ControlBoxButtonItem : LayoutItem, IDropDownCommand
	{
		private bool showPressed;
		// The hot glow's alpha (255: fully hot; below, RibbonFormPainter paints the glow faded over the normal
		// face) and whether the glow shows without the mouse over the button. Nothing animates
		// them: the button paints fully hot or not at all.
		internal byte glowAlpha;
		internal bool glowWithoutMouse;
		public ControlBoxButtonItem(Ribbon ribbon) : base((Control)ribbon)
		{
			Ribbon = ribbon;
			glowAlpha = byte.MaxValue;
		}
		public bool IsShowPressed()
		{
			return showPressed;
		}
		/// <summary>
		/// Repaints only when the value actually changes.
		/// </summary>
		public void SetShowPressed(bool g)
		{
			if (showPressed != g)
			{
				showPressed = g;
				Invalidate();
			}
		}
		public override bool Hot
		{
			get
			{
				return base.Hot;
			}
			set
			{
				if (base.Hot != value)
				{
					// On leaving, the tip is hidden before Hot changes; on entering, it is shown
					// after.
					if (!value)
					{
						this.HideControlBoxSuperTip();
					}
					base.Hot = value;
					if (value)
					{
						ShowControlBoxSuperTip();
					}
					else
					{
						HideControlBoxSuperTip();
					}
				}
			}
		}
		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if (Ribbon.GetEffectiveControlBoxMode() != ControlBoxMode.ControlBoxButton)
			{
				if (Ribbon.GetHookForm() != null)
				{
					RibbonUtilities.DrawImage(g, Ribbon.GetFormIcon(), areaBounds, true, SystemColors.Window, Ribbon.IsCompositionEnabled);
				}
				return;
			}
			// A pushed or show-pressed state wins over the glow; the glow shows for hover,
			// glowWithoutMouse or Active.
			bool flag = base.Hot || glowWithoutMouse || base.Active;
			if (base.Pushed || this.IsShowPressed())
			{
				RibbonFormPainter.b(g, areaBounds, colorScheme);
			}
			else if (flag)
			{
				if (glowAlpha != byte.MaxValue)
				{
					RibbonFormPainter.a(g, areaBounds, colorScheme);
				}
				// The alpha is read through Ribbon.controlBoxButton.
				RibbonFormPainter.DrawApplicationButtonGlow(g, areaBounds, Ribbon.controlBoxButton.glowAlpha, colorScheme);
			}
			else
			{
				RibbonFormPainter.a(g, areaBounds, colorScheme);
			}
			if (Ribbon.GetHookForm() != null)
			{
				// The icon is inset 6 px on every side, then moved 1 px right and down; a 40 px
				// button at (0,0) gives a 28 px icon at (7,7).
				Rectangle b = areaBounds;
				b.Inflate(-6, -6);
				b.X++;
				b.Y++;
				RibbonUtilities.DrawImage(g, Ribbon.GetFormIcon(), b, true, SystemColors.Window, Ribbon.IsCompositionEnabled);
			}
		}
		public override void Invalidate()
		{
			if (Ribbon != null)
			{
				// Update paints the invalidated region at once rather than waiting for the next
				// paint message.
				Ribbon.Invalidate(Ribbon.bga);
				Ribbon.Update();
				if (Ribbon.titleBar != null)
				{
					Ribbon.titleBar.Invalidate(true);
				}
			}
		}
		internal void ShowControlBoxSuperTip()
		{
			if (Ribbon.ShowToolTips && !Ribbon.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				// Shown after 900 ms; a SuperTipDelay of zero or less sets ShowAlways, otherwise
				// that delay becomes the AutoPopDelay.
				Ribbon.superTip.InitialDelay = 900;
				if (Ribbon.SuperTipDelay <= 0)
				{
					Ribbon.superTip.ShowAlways = true;
				}
				else
				{
					Ribbon.superTip.ShowAlways = false;
					Ribbon.superTip.AutoPopDelay = Ribbon.SuperTipDelay;
				}
				Ribbon.superTip.BodyWidth = Ribbon.SuperTipWidth;
				Ribbon.superTip.OfficeColorScheme = RibbonUtilities.ConvertOfficeColorScheme(Ribbon.EffectiveOfficeColorScheme);
				Ribbon.superTip.OfficeCustomColor = Ribbon.EffectiveOfficeCustomColor;
				Ribbon.superTip.Show(Ribbon.ControlBoxMenu.SuperTipSettings, (Control)Ribbon, Cursor.Position, Ribbon.SuperTipDelay);
			}
		}
		internal void HideControlBoxSuperTip()
		{
			// Skipped while the ribbon is being or has been disposed.
			if (Ribbon != null && !Ribbon.Disposing && !Ribbon.IsDisposed && !Ribbon.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				Ribbon.superTip.HideActiveToolTip();
			}
		}
		public override Point GetKeyTipLocation(Graphics g, RibbonTextRenderer textRenderer, Font font, string keyTip)
		{
			// A one-character key tip is measured using a fixed replacement string rather than its
			// own text.
			if (keyTip.Length == 1)
			{
				keyTip = global::a.bpk("ᓀ");
			}
			int val = (int)textRenderer.MeasureText(g, keyTip, font, 0, 0).Width;
			Rectangle bga = Ribbon.bga;
			// Centred horizontally in bga and 8 px above its middle; bga (0,0,40,40) with a 10 px
			// tip gives (15,12).
			int x = bga.X + (bga.Width - val) / 2;
			int y = bga.Y + bga.Height / 2 - 8;
			return new Point(x, y);
		}
		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
			Ribbon.ToggleControlBoxMenu();
		}
	}
}
