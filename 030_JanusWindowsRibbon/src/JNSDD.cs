/*
 * Draws a ribbon button whose tooltip comes from the ribbon's ControlBoxMenu super tip settings.
 * Paint chooses a background from the pushed, dropped or hot state and draws ribbon.j() inset
 * inside it. Becoming hot shows the super tip and losing hot hides it. Repaints target the
 * ribbon.ha area and are flushed at once, and a keyboard drop-down request calls ribbon.ai().
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class JNSDD : JNSI, JNSR
	{
		private Ribbon ribbon;

		private bool droppedDown;

		public JNSDD(Ribbon ribbon)
		{
			this.ribbon = ribbon;
			// mp starts at 255. Paint adds the plain background under the hot layer only once mp
			// differs from 255.
			mp = 255;
		}

		public bool IsDroppedDown
		{
			get
			{
				return droppedDown;
			}
			set
			{
				if (droppedDown != value)
				{
					droppedDown = value;
					Invalidate();
				}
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
					// When hot turns off, base.b() runs before the flag changes. The super tip is
					// shown or hidden only after the new state is stored.
					if (!value)
					{
						base.b();
					}
					base.Hot = value;
					if (value)
					{
						bnk();
					}
					else
					{
						b();
					}
				}
			}
		}

		public override void Paint(Graphics g, JNST textRenderer, JNSAT colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// Pushed or dropped wins over hot; hot here is any of Hot, mn or Active.
			bool hot = Hot || mn || Active;
			if (Pushed || IsDroppedDown)
			{
				JNSAH.b(g, me, colorScheme);
			}
			else if (hot)
			{
				if (mp != 255)
				{
					JNSAH.a(g, me, colorScheme);
				}
				JNSAH.a(g, me, ribbon.ho.mp, colorScheme);
			}
			else
			{
				JNSAH.a(g, me, colorScheme);
			}
			if (ribbon.o() != null)
			{
				Rectangle imageBounds = me;
				// The image area shrinks 6 pixels per side, then shifts 1 pixel right and down.
				// For me at (0,0) sized 40x40, it becomes (7,7) sized 28x28.
				imageBounds.Inflate(-6, -6);
				imageBounds.X++;
				imageBounds.Y++;
				JNSBH.a(g, ribbon.j(), imageBounds, true, SystemColors.Window, ribbon.l());
			}
		}

		public override void Invalidate()
		{
			if (ribbon != null)
			{
				ribbon.Invalidate(ribbon.ha);
				// Update paints the invalidated area right away instead of waiting for the next
				// paint cycle.
				ribbon.Update();
				if (ribbon.gz != null)
				{
					ribbon.gz.bky();
				}
			}
		}

		internal void bnk()
		{
			// No super tip when tooltips are off or the control box menu has none, and b() checks
			// the same emptiness before hiding.
			if (ribbon.ShowToolTips && !ribbon.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				ribbon.gf.InitialDelay = 900;
				// A SuperTipDelay of zero or less sets ShowAlways instead of an AutoPopDelay. The
				// initial delay is always 900 ms.
				if (ribbon.SuperTipDelay <= 0)
				{
					ribbon.gf.ShowAlways = true;
				}
				else
				{
					ribbon.gf.ShowAlways = false;
					ribbon.gf.AutoPopDelay = ribbon.SuperTipDelay;
				}
				ribbon.gf.BodyWidth = ribbon.SuperTipWidth;
				ribbon.gf.Office2007ColorScheme = JNSBH.blw(ribbon.Office2007ColorScheme);
				ribbon.gf.Office2007CustomColor = ribbon.Office2007CustomColor;
				ribbon.gf.Show(ribbon.ControlBoxMenu.SuperTipSettings, ribbon, Cursor.Position, ribbon.SuperTipDelay);
			}
		}

		internal void b()
		{
			if (!ribbon.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				ribbon.gf.HideActiveToolTip();
			}
		}

		public override Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
		{
			int textWidth = (int)textRenderer.a(g, keyTip, font, 0, 0).Width;
			Rectangle bounds = ribbon.ha;
			int x = bounds.X + (bounds.Width - textWidth) / 2;
			// The key tip is centred horizontally in ribbon.ha, 8 pixels above its vertical
			// middle.
			int y = bounds.Y + bounds.Height / 2 - 8;
			return new Point(x, y);
		}

		void JNSR.DropDown(bool selectFirstItem)
		{
			ribbon.ai();
		}
	}
}
