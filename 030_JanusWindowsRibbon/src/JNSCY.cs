/*
 * Popup window that shows a single horizontal row of ribbon items, taking ownership of the items
 * passed in and sizing itself from their widths and the source item's height. ComputeMenuBounds
 * measures the items and positions the window, then calls ComputeLayout, which places the items
 * left to right and clips the window to a rounded outline. OnPaint reruns either step when
 * recomputeFlag or relayoutFlag is set. Mouse movement drives the FocusItem setter, which moves
 * the hot state, raises mouse enter and leave on JNSF items and closes other popups. The arrow
 * keys step through the row.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;

namespace Janus.Windows.Ribbon
{
	internal class JNSCY : PopupMenuWindow
	{
		/// <summary>
		/// Row height, taken once from the source item's layout height at construction and used for
		/// every item and for the window height.
		/// </summary>
		private int rh;

		public JNSCY(Ribbon ribbon, JNSC owner, ArrayList layoutItems, JNSI item)
			: base(owner, null, item, null)
		{
			this.ribbon = ribbon;
			this.layoutItems = layoutItems;
			// Each item gets this window as its owner before any layout runs.
			foreach (JNSI _item in this.layoutItems)
			{
				_item.SetOwner(this);
			}

			this.rh = item.Layout.Height;
		}
		
		/// <summary>
		/// Gets or sets the new <see cref="FocusItem"/> which is null by default.
		/// </summary>
		internal override JNSI FocusItem
		{
			get
			{
				return this.focusItem;
			}
			set
			{
				if (this.focusItem != value)
				{
					if (this.focusItem != null)
					{
						// Clearing focus is ignored while the focused item is the one PopupItem
						// last selected, so that item stays hot.
						if (value == null)
						{
							if (PopupItem != null && focusItem == PopupItem.LastItemSelected)
							{
								return;
							}
						}
						focusItem.Hot = false;
						if (!(focusItem.ItemToPaint is IBufferedPopupContainer))
						{
							if (focusItem.ItemToPaint is JNSF)
							{
								((JNSF)focusItem.ItemToPaint).InvokeMouseLeave();
							}
						}
					}

					if (value != null)
					{
						//activate mouse enter event
						if (value.ItemToPaint is JNSF)
						{
							((JNSF)value.ItemToPaint).InvokeMouseEnter();
						}

						// A non-focusable item still gets the mouse-enter call above, but the
						// popup is left with no focused item.
						if (!value.Focusable)
						{
							value = null;
						}
					}
					
					focusItem = value;
					
					if (focusItem != null)
					{
						if (this.LastPopupContainer is IBufferedPopupContainer)
						{
							((IBufferedPopupContainer)this.LastPopupContainer).FocusItem = null;
						}
						// When an item other than popupItem takes focus, UIPopupDestroy is passed
						// that item if it is PopupItem's last selection, otherwise null.
						if (focusItem != popupItem)
						{
							if (PopupItem != null && PopupItem.LastItemSelected == focusItem)
							{
								UIPopupDestroy(focusItem);
							}
							else
							{
								UIPopupDestroy(null);
							}
						}
						focusItem.Hot = true;
					}
					
					OnLargeIconsChange(focusItem);
					this.Invalidate();
				}
			}
		}
		
		public override void ComputeMenuBounds(Graphics g)
		{
			JNST textRenderer = new JNST(!owner.UseCompatibleTextRendering);

			// Width is 4 plus each item's full width, and height is 4 plus rh; for items 50 and 30
			// wide with rh 22, the window is 84 by 26.
			int menuWidth = 4, menuHeight = 4;
			
			foreach (JNSI item in this.layoutItems)
			{
				item.CalculateFullItemWidth(g, textRenderer, this.ribbon.Font);
				menuWidth += item.FullItemWidth;
			}

			menuHeight += this.rh;

			Size s = new Size(menuWidth, menuHeight);
			Point p = this.GetPosition(s);
			this.Bounds = new Rectangle(p, s);
			// Layout follows the Bounds assignment because ComputeLayout reads ClientRectangle for
			// the clipping region.
			ComputeLayout(g, textRenderer);
		}

		public override void ComputeLayout(Graphics g, JNST textRenderer)
		{
			this.layoutRectangle = this.ClientRectangle;
			this.layoutRectangle.Inflate(-3, -3);

			int width = this.layoutRectangle.Width;
			int height = this.layoutRectangle.Height;
			
			// Items sit in one row starting at (2,2), each getting its own full width and the
			// shared height rh.
			int x = 2, y = 2;
			foreach (JNSI item in this.layoutItems)
			{
				item.ComputeLayout(g, null, x, y, item.FullItemWidth, this.rh);

				x += item.Layout.Width;
			}

			// On the first layout with nothing focused, the first item gets focus; the flag is
			// then cleared so later layouts keep whatever focus the mouse or keys set.
			if (FocusItem == null && firstItemSelection && this.layoutItems.Count > 0)
			{
				FocusItem = (JNSI)this.layoutItems[0];
				firstItemSelection = false;
			}
			Rectangle r = this.ClientRectangle;
			// Outline with 4-pixel corner arcs traced clockwise from the top-left; PaintComponents
			// draws the same shape.
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.AddArc(r.X, r.Y, 4, 4, -180, 90);
			path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
			path.AddArc(r.Right - 5, r.Y, 4, 4, -90, 90);
			path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
			path.AddArc(r.Right - 5, r.Bottom - 5, 4, 4, 0, 90);
			path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
			path.AddArc(r.X, r.Bottom - 5, 4, 4, 90, 90);
			path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);
			
			// The previous region is disposed only after the new one is in place.
			Region oldRegion = this.Region;
			this.Region = new Region(path);
			path.Dispose();
			if (oldRegion != null)
			{
				oldRegion.Dispose();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			JNSI item = this.HitTest(e.X, e.Y);
			// While a button is held, only a NewCommandDesignerItem receives moves, and the
			// hovered item goes to FillClosePopupsQueue instead of taking focus.
			if (mouseIsDown)
			{
				if (item is NewCommandDesignerItem)
				{
					item.OnMouseMove(e);
				}
				this.FillClosePopupsQueue(item);
			}
			else
			{
				if (item != null)
				{
					item.OnMouseMove(e);
				}
				if (item != FocusItem)
				{
					fillClosePopupsQueueFlag = true;
					FocusItem = item;
					fillClosePopupsQueueFlag = false;
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			JNSI item = this.HitTest(e.X, e.Y);

			// MouseDownItem is recorded even when the press misses every item, replacing any
			// earlier item with null.
			this.owner.MouseDownItem = item;

			// Only the left button marks the item pushed, but every button is still forwarded to
			// it.
			if (item != null && e.Button == MouseButtons.Left)
			{
				item.Pushed = true;
			}

			if (item != null)
			{
				item.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			JNSI item = this.HitTest(e.X, e.Y);
			if (item != null)
			{
				item.OnMouseUp(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			this.PaintComponents(e.Graphics, ribbon.Style);
			if (this.layoutItems != null && this.layoutItems.Count > 0)
			{
				JNST textRenderer = new JNST(!this.owner.UseCompatibleTextRendering);
				// Pending bounds or layout work is done here with the paint Graphics, before any
				// item is drawn.
				if (recomputeFlag)
				{
					this.ComputeMenuBounds(e.Graphics);
				}
				if(relayoutFlag)
				{
					this.ComputeLayout(e.Graphics, textRenderer);
				}
				Color c = this.ForeColor;
				// Items use PopupItem's ForeColorDark when a popup item exists, otherwise this
				// window's ForeColor.
				if (this.PopupItem != null)
				{
					c = this.PopupItem.ForeColorDark;
				}
				foreach (JNSI item in this.layoutItems)
				{
					item.Paint(e.Graphics, textRenderer, this.owner.ColorScheme, this.Font, c, e.ClipRectangle);
				}
			}
		}

		private void PaintComponents(Graphics g, JNSAT style)
		{
			System.Drawing.Drawing2D.SmoothingMode oldMode = g.SmoothingMode;
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			Color penColor = style.BorderColor;
			Pen pen = new Pen(penColor);
			
			Rectangle r = this.ClientRectangle;
			r.Height -= 1;
			r.Width -= 1;
			// NOTE: r.X += 1 and r.Y += 1 omitted 
			// because of GraphicsPath bounds calculations
			
			System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
			path.AddArc(r.X, r.Y, 4, 4, -180, 90);
			path.AddLine(r.X + 2, r.Y, r.Right - 3, r.Y);
			path.AddArc(r.Right - 5, r.Y, 4, 4, -90, 90);
			path.AddLine(r.Right - 1, r.Y + 2, r.Right - 1, r.Bottom - 3);
			path.AddArc(r.Right - 5, r.Bottom - 5, 4, 4, 0, 90);
			path.AddLine(r.Right - 3, r.Bottom - 1, r.X + 2, r.Bottom - 1);
			path.AddArc(r.X, r.Bottom - 5, 4, 4, 90, 90);
			path.AddLine(r.X, r.Bottom - 3, r.X, r.Y + 2);
			
			using (Brush brush = new SolidBrush(style.BackColor))
			{
				g.FillPath(brush, path);
			}
			
			g.DrawPath(pen, path);
			
			path.Dispose();
			pen.Dispose();
			g.SmoothingMode = oldMode;	
		}

		internal override IList<JNSAG> GetKeyTips(Graphics g, JNST textRenderer)
		{
			if (PopupItem != null)
				return PopupItem.GetKeyTips(g, textRenderer);
			IList<JNSAG> keyTips = new List<JNSAG>();
			int tipCount = 1;
			string baseString = "";
			bool topLevelFinished = false;
			string topLevelString = "123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			string tipString;
			JNSAF tipButton;
			JNSAG keyTip;
			// tipCount advances for every popup item of the ribbon, including ones not in this
			// row, so tips follow ribbon order: 1 to 9, then 09 down to 01, then 0A, 0B and onward
			// until the index reaches the end of topLevelString.
			foreach (JNSI item in ribbon.PopupItems)
			{
				if (topLevelFinished && tipCount >= topLevelString.Length)
					break;
				if (layoutItems.Contains(item))
				{
					if (!topLevelFinished)
					{
						tipString = baseString + tipCount.ToString();
					}
					else
					{
						tipString = baseString + topLevelString.Substring(tipCount, 1);
					}

					tipButton = new JNSAF(ribbon.Font, ribbon.UseCompatibleTextRendering, tipString, owner);
					tipButton.SetIsKeyTipButton(true);
					tipButton.IsEnabled = item.Command.IsEnabled;
					// The tip location is converted from this window's client space, through the
					// screen, into ribbon client coordinates.
					tipButton.Location = ribbon.PointToClient(PointToScreen(item.GetKeyTipLocation(g, textRenderer, ribbon.Font, tipString)));
					keyTip = new JNSAG(tipString, item.Command, item, tipButton, tipButton.IsEnabled);
					keyTips.Add(keyTip);
				}
				if (!topLevelFinished && baseString.Length > 0)
				{
					tipCount--;
					if (tipCount <= 0)
					{
						topLevelFinished = true;
						tipCount = 9;
					}
				}
				else
				{
					tipCount++;
				}
				if (!topLevelFinished && tipCount > 9)
				{
					baseString = "0";
					tipCount = 9;
				}
			}
			return keyTips;
		}

		/// <summary>
		/// Up and down only pick a first item when nothing is focused, while left and right move
		/// along the row.
		/// </summary>
		public override void HandleKeyUp()
		{
			if (FocusItem == null)
				SelectNext();
		}

		public override void HandleKeyDown()
		{
			if (FocusItem == null)
				SelectNext();
		}

		public override void HandleKeyLeft()
		{
			this.SelectPrevious();
		}

		public override bool HandleKeyRight(RibbonRebar.KeyMSG msg)
		{
			this.SelectNext();
			return false;
		}
	}
}
