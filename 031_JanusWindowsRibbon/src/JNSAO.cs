using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.Dock;
namespace Janus.Windows.Ribbon
{
	internal class JNSAO : JNSW, IDropDownCommand
	{
		private bool showPressed;
		public JNSAO(Ribbon ribbon) : base((Control)ribbon)
		{
			nf = ribbon;
			na = byte.MaxValue;
		}
		public bool a()
		{
			return showPressed;
		}
		public void a(bool g)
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
					if (!value)
					{
						((JNSW)this).b();
					}
					base.Hot = value;
					if (value)
					{
						bpr();
					}
					else
					{
						b();
					}
				}
			}
		}
		public override void Paint(Graphics g, JNSDL textRenderer, JNSDF colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			if (nf.o() != ControlBoxMode.ControlBoxButton)
			{
				if (nf.w() != null)
				{
					JNSDJ.a(g, nf.r(), ml, true, SystemColors.Window, nf.t());
				}
				return;
			}
			bool flag = base.Hot || my || base.Active;
			if (base.Pushed || this.a())
			{
				JNSBY.b(g, ml, colorScheme);
			}
			else if (flag)
			{
				if (na != byte.MaxValue)
				{
					JNSBY.a(g, ml, colorScheme);
				}
				JNSBY.a(g, ml, nf.bgo.na, colorScheme);
			}
			else
			{
				JNSBY.a(g, ml, colorScheme);
			}
			if (nf.w() != null)
			{
				Rectangle b = ml;
				b.Inflate(-6, -6);
				b.X++;
				b.Y++;
				JNSDJ.a(g, nf.r(), b, true, SystemColors.Window, nf.t());
			}
		}
		public override void Invalidate()
		{
			if (nf != null)
			{
				nf.Invalidate(nf.bga);
				nf.Update();
				if (nf.bfz != null)
				{
					nf.bfz.a(true);
				}
			}
		}
		internal void bpr()
		{
			if (nf.ShowToolTips && !nf.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				nf.bff.InitialDelay = 900;
				if (nf.SuperTipDelay <= 0)
				{
					nf.bff.ShowAlways = true;
				}
				else
				{
					nf.bff.ShowAlways = false;
					nf.bff.AutoPopDelay = nf.SuperTipDelay;
				}
				nf.bff.BodyWidth = nf.SuperTipWidth;
				nf.bff.OfficeColorScheme = JNSDJ.brb(nf.C());
				nf.bff.OfficeCustomColor = nf.D();
				nf.bff.Show(nf.ControlBoxMenu.SuperTipSettings, (Control)nf, Cursor.Position, nf.SuperTipDelay);
			}
		}
		internal void b()
		{
			if (nf != null && !nf.Disposing && !nf.IsDisposed && !nf.ControlBoxMenu.SuperTipSettings.IsEmpty)
			{
				nf.bff.HideActiveToolTip();
			}
		}
		public override Point GetKeyTipLocation(Graphics g, JNSDL textRenderer, Font font, string keyTip)
		{
			if (keyTip.Length == 1)
			{
				keyTip = global::a.bpk("ᓀ");
			}
			int val = (int)textRenderer.a(g, keyTip, font, 0, 0).Width;
			Rectangle bga = nf.bga;
			int x = bga.X + (bga.Width - val) / 2;
			int y = bga.Y + bga.Height / 2 - 8;
			return new Point(x, y);
		}
		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
			nf.ax();
		}
	}
}
