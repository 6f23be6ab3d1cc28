/*
 * A layout item that acts as the quick access toolbar's small drop-down button. It takes a fixed
 * width and fills whatever rectangle layout gives it. It paints a short bar above a down arrow,
 * with a hot or selected background when it can be clicked. A left click, the default action or an
 * IDropDownCommand drop-down opens the customize menu through the Ribbon, placed just below the
 * item. Repaint requests go to the owning toolbar.
 */
using Janus.Windows.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using Janus.Windows.UI.Dock;

namespace Janus.Windows.Ribbon
{
	internal class QuickAccessCustomizeItem : LayoutItem, IDropDownCommand
	{
		/// <summary>
		/// Owning toolbar; it repaints this item and converts its coordinates to screen coordinates
		/// for the menu. When it is null, Invalidate does nothing.
		/// </summary>
		private QuickAccessToolbar qaBarOwner;

		public QuickAccessCustomizeItem(Ribbon ribbon, QuickAccessToolbar qaBarOwner) : base(null, ribbon, null)
		{
            this.Ribbon = ribbon;
			this.qaBarOwner = qaBarOwner;
            this.AccessibleName = "EmptyItem";
		}

		public override void Invalidate()
		{
			if (this.qaBarOwner != null)
			{
				this.qaBarOwner.Invalidate(true);
			}
		}

		#region Private Members

		#endregion

		#region Public Members

		#region Properties

		#region Overridden Properties

		public override string DefaultAcction
		{
			get
			{
                return "QAMenu";
			}
		}

		#endregion

		#endregion

		#region DoDefaultAction

		public override void DoDefaultAction()
		{
			this.ShowQuickAccessMenu();
		}

		#endregion

		#region Size calculation methods

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			// The width is fixed at 13, whatever the text renderer or font.
			this.Width = 13;
		}

		#endregion

		#region ComputeLayout

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
            // The item fills the entire slot it is given and has no inner layout.
            this.areaBounds = new Rectangle(left, top, width, itemHeight); ;
		}

		#region Painting

		#region OnPaint

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
			// The background is painted only when the item is clickable; otherwise only the glyph
			// is drawn, in the dimmer colors chosen below.
			if (this.clickable)
			{
				if (Hot || Active)
				{
					if (Selected || Pushed)
					{
                        RibbonFormPainter.c(g, this.areaBounds, colorScheme, true);
					}
					else
					{
                        RibbonFormPainter.e(g, this.areaBounds, colorScheme, true);
						}
				}
				else if (Selected)
				{
					RibbonFormPainter.d(g, this.areaBounds, colorScheme, true);
				}
			}

            Color penColorBlack = clickable ? Color.FromArgb(80, Color.White) : Color.FromArgb(80, colorScheme.ca);
            Color penColorWhite = clickable ? colorScheme.bZ : colorScheme.ca;

            Pen penWhite = new Pen(penColorBlack);
            Pen penBlack = new Pen(penColorWhite);            
            Rectangle itemRect = this.areaBounds;
            itemRect.Offset(0, 1);
            itemRect.Inflate(-1, -1);
            Rectangle penRectWhite = itemRect;

            // Worked example: an area 13 wide shrinks to 11 after Inflate, so penWidth is 5
            // (already odd) and penHeightHalf is 3. The bar then starts at X + 3.
            int penWidth = itemRect.Width / 2;
            if (penWidth % 2 == 0) 
                --penWidth;
            int penHeightHalf = penWidth / 2 + 1;

            int penTop = itemRect.Top + (itemRect.Height - penHeightHalf - 2) / 2;
            int penBottomLeft = itemRect.X + (itemRect.Width - penWidth) / 2;

            // In the Office2010 style the two-pixel bar reaches one pixel further on each side.
            if (this.VisualStyle == VisualStyle.Office2010)
            {
                g.DrawLine(penBlack, penBottomLeft - 1, penTop, penBottomLeft + penWidth, penTop);

                using (Pen penBlack2 = new Pen(penColorBlack))
                    g.DrawLine(penBlack2, penBottomLeft - 1, penTop + 1, penBottomLeft + penWidth, penTop + 1);
            }
            else
            {
                g.DrawLine(penBlack, penBottomLeft, penTop, penBottomLeft + penWidth - 1, penTop);

                using (Pen penBlack2 = new Pen(penColorBlack))
                    g.DrawLine(penBlack2, penBottomLeft, penTop + 1, penBottomLeft + penWidth - 1, penTop + 1);
            }

            // The arrow is drawn twice: the translucent pen one pixel lower, then the solid pen,
            // which gives a shadowed glyph.
            penRectWhite.Offset(0, 3);
            itemRect.Offset(0, 2);

            RibbonUtilities.DrawVerticalArrow(g, penRectWhite.Width, penRectWhite, 1, penWhite);
            RibbonUtilities.DrawVerticalArrow(g, itemRect.Width, itemRect, 1, penBlack);

            penWhite.Dispose();
            penBlack.Dispose();
        }

        #endregion

        #endregion

		#endregion //ComputeLayout
		#region QuickAccess implementation

		public override void OnMouseDown(MouseEventArgs e)
		{
			if (this.clickable)
			{
				if (e.Button == MouseButtons.Left)
				{
					this.ShowQuickAccessMenu();
				}
			}
		}

		public void ShowQuickAccessMenu()
		{
			if (Ribbon != null)
			{
				// Active is set for the duration of the menu call and cleared after it, and this
				// check skips the call while Active is already set.
				if (!Active)
				{
					this.Active = true;
                    // The bottom-left corner of the item is converted to screen coordinates so the
                    // menu opens directly beneath the button.
                    Ribbon.ShowQuickAccessCustomizeMenu(this.qaBarOwner.PointToScreen(this, new Point(this.areaBounds.X, this.areaBounds.Bottom)), this.areaBounds.Size);
					this.Hot = false;
					this.Active = false;
				}
			}
		}

		#endregion
		#endregion
		#region Explicit Interface Implmentations

		/// <summary>
		/// A drop-down request opens the same menu as a click.
		/// </summary>
		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
			this.ShowQuickAccessMenu();
		}
		#endregion
	}
}
