/*
 * Minimize, restore and close buttons shown on the ribbon for a maximized MDI child. Layout places
 * three square buttons in a row and sets which can be clicked from the child form's settings.
 * Mouse move marks one hot button, mouse down pushes a clickable button under the pointer, and
 * mouse up runs a pushed button's action only if released over it. bounds, set by Layout, limits
 * the handled points and the area repainted.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Ribbon
{
	internal class MdiChildControlBox
	{
		private Janus.Windows.Ribbon.ButtonArea maximizeButton;
		private Janus.Windows.Ribbon.ButtonArea minimizeButton;
		private Janus.Windows.Ribbon.ButtonArea closeButton;
		/// <summary>
		/// At most one button is hot; SetHotButton keeps each button's Hot flag in step with this
		/// field.
		/// </summary>
		private Janus.Windows.Ribbon.ButtonArea hotButton;

		private Ribbon ribbon;
		private Rectangle bounds;

		public MdiChildControlBox(Ribbon ribbon)
		{
			this.ribbon = ribbon;
			this.maximizeButton = new ButtonArea(ribbon);
			this.minimizeButton = new ButtonArea(ribbon);
			this.closeButton = new ButtonArea(ribbon);
		}

		internal AccessibleObject GetMaximizeAccessibilityObject()
		{
			if (this.maximizeButton != null)
			{
				return this.maximizeButton.AccessibilityObject;
			}
			return null;
		}

		internal AccessibleObject GetMinimizeAccessibilityObject()
		{
			if (this.minimizeButton != null)
			{
				return this.minimizeButton.AccessibilityObject;
			}
			return null;
		}

		internal AccessibleObject GetCloseAccessibilityObject()
		{
			if (this.closeButton != null)
			{
				return this.closeButton.AccessibilityObject;
			}
			return null;
		}

		public Janus.Windows.Ribbon.ButtonArea GetHotButton()
		{
			return this.hotButton;
		}

		public void SetHotButton(Janus.Windows.Ribbon.ButtonArea value)
		{
			if (this.hotButton != value)
			{
				if (this.hotButton != null)
				{
					this.hotButton.Hot = false;
				}
				this.hotButton = value;
				if (this.hotButton != null)
				{
					this.hotButton.Hot = true;
				}
				// Any change repaints the box; with composition on, the title bar is invalidated
				// too.
				this.ribbon.Invalidate(this.bounds);
				if (this.ribbon.IsCompositionEnabled)
				{
					this.ribbon.InvalidateTitleBar(true);
				}
			}
		}

		public bool ProcessMouseUp(MouseEventArgs e)
		{
			// Every pushed button is released; its action runs only if the pointer is still on it,
			// so releasing elsewhere cancels. The maximize button restores the child. true means
			// the release was handled.
			if (this.maximizeButton.Pushed)
			{
				this.maximizeButton.Pushed = false;
				if (this.maximizeButton.areaBounds.Contains(e.X, e.Y))
				{
					this.ribbon.RestoreMdiChild();
					return true;
				}
			}
			if (this.minimizeButton.Pushed)
			{
				this.minimizeButton.Pushed = false;
				if (this.minimizeButton.areaBounds.Contains(e.X, e.Y))
				{
					this.ribbon.MinimizeMdiChild();
					return true;
				}
			}
			if (this.closeButton.Pushed)
			{
				this.closeButton.Pushed = false;
				if (this.closeButton.areaBounds.Contains(e.X, e.Y))
				{
					this.ribbon.CloseMdiChild();
					return true;
				}
			}
			return false;
		}

		public bool ProcessMouseDown(MouseEventArgs e)
		{
			// Only a left press inside the box on a clickable button is taken.
			if (this.bounds.Contains(e.X, e.Y) && e.Button == MouseButtons.Left)
			{
				ButtonArea rbButton = this.HitTest(e.X, e.Y);
				if (rbButton != null && rbButton.clickable)
				{
					rbButton.Pushed = true;
					this.ribbon.Invalidate(this.bounds);
					return true;
				}
			}
			return false;
		}

		public string GetToolTipText()
		{
			// No hot button gives the empty-argument text; the maximize button shows the Restore
			// text.
			if (this.GetHotButton() == null)
			{
				return (global::a.bpk(""));
			}
            if (this.GetHotButton() == this.minimizeButton)
            {
                return ribbon.BuiltInTexts[RibbonBuiltInText.Minimize];
            }
            else if (this.GetHotButton() == this.closeButton)
            {
                return ribbon.BuiltInTexts[RibbonBuiltInText.Close];
            }
            else if (this.GetHotButton() == this.maximizeButton)
            {
                return ribbon.BuiltInTexts[RibbonBuiltInText.Restore];
            }
            return (global::a.bpk(""));
		}

		public bool ProcessMouseMove(Point location)
		{
			if (this.bounds.Contains(location.X, location.Y))
			{
				Janus.Windows.Ribbon.ButtonArea btn = this.HitTest(location.X, location.Y);
				// A button that can't be clicked counts as none, so it never turns hot and the
				// return is false.
				if (btn != null && !btn.clickable)
				{
					btn = null;
				}

				this.SetHotButton(btn);
				return btn != null;
			}

			this.SetHotButton(null);

			return false;
		}

		public Janus.Windows.Ribbon.ButtonArea HitTest(int x, int y)
		{
			// Each button is tested one pixel larger on every side, maximize, close, then
			// minimize, so adjacent edges overlap: with 16 px buttons from x 100, x 115 belongs to
			// minimize but is returned as maximize.
			Rectangle r = this.maximizeButton.areaBounds;
			r.Inflate(1, 1);
			if (r.Contains(x, y))
			{
				return this.maximizeButton;
			}
			r = this.closeButton.areaBounds;
			r.Inflate(1, 1);
			if (r.Contains(x, y))
			{
				return this.closeButton;
			}
			r = this.minimizeButton.areaBounds;
			r.Inflate(1, 1);
			if (r.Contains(x, y))
			{
				return this.minimizeButton;
			}

			return null;
		}

		public void Layout(Rectangle location, int minXToStartAt)
		{
			int y = location.Y;
			int x = location.X;
			// Buttons are squares a third of the width wide: width 50 gives 16 px buttons, left to
			// right minimize, maximize, close, with 2 px spare. x is clamped to minXToStartAt.
			int buttonWidth = location.Width / 3;
			if (x < minXToStartAt)
			{
				x = minXToStartAt;
			}
			this.bounds = new Rectangle(x, y, location.Width, location.Height);
			this.minimizeButton.areaBounds = new Rectangle(x, y, buttonWidth, buttonWidth);
			x += buttonWidth;
			this.maximizeButton.areaBounds = new Rectangle(x, y, buttonWidth, buttonWidth);
			x += buttonWidth;
			this.closeButton.areaBounds = new Rectangle(x, y, buttonWidth, buttonWidth);
			// Clickability changes only while a child is maximized; without one the previous
			// values stay. A child with no ControlBox disables all three.
			if (this.ribbon.GetMaximizedMdiChild() != null)
			{
				if (!this.ribbon.GetMaximizedMdiChild().ControlBox)
				{
					this.closeButton.clickable = false;
					this.maximizeButton.clickable = false;
					this.minimizeButton.clickable = false;
				}
				else
				{
					this.closeButton.clickable = true;
					if (!this.ribbon.GetMaximizedMdiChild().MinimizeBox)
					{
						this.minimizeButton.clickable = false;
					}
					else
					{
						this.minimizeButton.clickable = true;
					}
					if (!this.ribbon.GetMaximizedMdiChild().MaximizeBox)
					{
						this.maximizeButton.clickable = false;
					}
					else
					{
						this.maximizeButton.clickable = true;
					}
				}
			}
		}

		internal void Paint(Graphics g)
		{
			// Minimize.
			PaintButtonBackground(g, this.minimizeButton);
			// Each button paints its hot background, then calls the painter with its hot, pushed
			// state; only minimize passes clickable.
			RibbonFormPainter.b(g, this.minimizeButton.areaBounds, this.ribbon.bes, true, this.minimizeButton.Hot, this.minimizeButton.Pushed, this.minimizeButton.clickable);
			// Maximize\restore.
			PaintButtonBackground(g, this.maximizeButton);
			RibbonFormPainter.b(g, this.maximizeButton.areaBounds, this.ribbon.bes, true, this.maximizeButton.Hot, this.maximizeButton.Pushed);
			// Close.
			PaintButtonBackground(g, this.closeButton);
			RibbonFormPainter.f(g, this.closeButton.areaBounds, this.ribbon.bes, true, this.closeButton.Hot, this.closeButton.Pushed);
		}

		internal void PaintButtonGlyphs(Graphics g)
		{
			// Minimize.
			PaintButtonBackground(g, this.minimizeButton);
			// Same order, with the area shrunk two pixels per side and the hot and pushed
			// arguments false.
			RibbonFormPainter.a(g, Rectangle.Inflate(this.minimizeButton.areaBounds, -2, -2), this.ribbon.bes, true, false, false, this.minimizeButton.clickable);
			// Maximize\restore.
			PaintButtonBackground(g, this.maximizeButton);
			RibbonFormPainter.a(g, Rectangle.Inflate(this.maximizeButton.areaBounds, -2, -2), this.ribbon.bes, true, false, false);
			// Close.
			PaintButtonBackground(g, this.closeButton);
			RibbonFormPainter.e(g, Rectangle.Inflate(this.closeButton.areaBounds, -2, -2), this.ribbon.bes, true, false, false);
		}

		private void PaintButtonBackground(Graphics g, ButtonArea btn)
		{
			// A background is drawn only while hot, in one variant when also pushed; a pushed
			// button off the pointer gets none.
			if (btn.Hot)
			{
				if (btn.Pushed)
				{
					RibbonFormPainter.a(g, btn.areaBounds, this.ribbon.bes, true);
				}
				else
				{
					RibbonFormPainter.e(g, btn.areaBounds, this.ribbon.bes, true);
				}
			}
		}
	}
}
