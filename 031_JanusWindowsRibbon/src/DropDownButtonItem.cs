/*
 * Lays out, paints and handles the mouse for a ribbon button that opens a popup menu of its
 * command's child commands, either from anywhere on the button (DropDown style) or only from its
 * arrow part (SplitButton style). CalculateFullItemWidth sets arrowWidth; ComputeLayout then
 * places arrowGlyphBounds, where the arrow is drawn, and arrowBounds, the part that reacts to the
 * mouse, which MoveY, the mouse handlers and the painters all read. The hover, pressed and
 * dropped-down flags invalidate the item only when they change, so painting follows the state.
 * DropDown sets its flags before showing the menu and clears them once ShowMenuInternal returns.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

namespace Janus.Windows.Ribbon
{
	internal class DropDownButtonItem : ButtonItem, IDropDownCommand
	{
		/// <summary>
		/// Rectangle the arrow glyph is painted in; set by ComputeLayout and shifted by MoveY.
		/// </summary>
		private Rectangle arrowGlyphBounds;
		/// <summary>
		/// Hit and paint area of the arrow part of a split button, tested by the mouse handlers.
		/// </summary>
		private Rectangle arrowBounds;
		/// <summary>
		/// Measured arrow width, never below 12; ComputeLayout reads it.
		/// </summary>
		private int arrowWidth;
		private bool arrowHovering;
		private bool arrowPressed;
		/// <summary>
		/// Cleared while a menu is open so a nested DropDown call returns at once;
		/// QuickAccessDropDownItem reads it too.
		/// </summary>
		protected bool canDropDown;
		private bool droppedDown;

		// Whether the item's menu is open; the item draws pressed while it is.
		internal bool DroppedDown
		{
			get { return this.droppedDown; }
			set
			{
				if (this.droppedDown != value)
				{
					this.droppedDown = value;
					this.Invalidate();
				}
			}
		}

		public DropDownButtonItem(DropDownCommand command, ICommandHost owner, LayoutItem layoutItemOwner)
			: base(command, owner, layoutItemOwner)
		{
			this.canDropDown = true;
		}

		public DropDownCommand Command()
		{
			return this.Component as DropDownCommand;
		}

		public override string DefaultAcction
		{
			get
			{
				return (global::a.bpk("ᒸᓙᓎᓗ"));
			}
		}

		public override void DoDefaultAction()
		{
			this.DropDown(true);
		}

		public override string Text
		{
			get
			{
				// Only large items without forced line parsing append to the command text the same
				// suffix CalculateFullItemWidth measures to size the arrow.
				if (base.forceParseNewLines || this.SizeStyle != Janus.Windows.Ribbon.CommandSizeStyle.Large)
				{
					return base.Text;
				}
				return this.Command().Text + global::a.bpk("ᒉᒉ");
			}
		}

		public bool GetArrowHovering()
		{
			return this.arrowHovering;
		}

		public void SetArrowHovering(bool value)
		{
			if (this.arrowHovering != value)
			{
				this.arrowHovering = value;
				this.Invalidate();
			}
		}

		public bool GetArrowPressed()
		{
			return this.arrowPressed;
		}

		public void SetArrowPressed(bool value)
		{
			if (this.arrowPressed != value)
			{
				this.arrowPressed = value;
				this.Invalidate();
			}
		}

		public override bool HasChildren
		{
			get
			{
				return true;
			}
		}

		public override int ArrowWidth
		{
			get
			{
				return this.arrowWidth;
			}
		}

		public override void MoveY(int y)
		{
			// dy is old Y minus new Y, and every set sub-rectangle moves by it to stay aligned:
			// moving an area from Y 40 to 30 gives dy 10, so text at 45 goes to 35. Empty
			// rectangles stay empty.
			int dy = this.areaBounds.Y - y;
			this.areaBounds.Y = y;
			if (!this.textAreaBounds.IsEmpty)
			{
				this.textAreaBounds.Y -= dy;
			}
			if (!((ButtonArea)this).imageArea.IsEmpty)
			{
				((ButtonArea)this).imageArea.Y -= dy;
			}
			if (!this.arrowGlyphBounds.IsEmpty)
			{
				this.arrowGlyphBounds.Y -= dy;
			}
			if (!this.arrowBounds.IsEmpty)
			{
				this.arrowBounds.Y -= dy;
			}
		}

		public override void CalculateFullItemWidth(Graphics g, RibbonTextRenderer textRenderer, Font font)
		{
			// The suffix width less one pixel, raised to at least 12: a 9 px measurement gives 8,
			// then 12. It is set before the base width calculation runs.
			this.arrowWidth = (int)textRenderer.MeasureText(g, global::a.bpk("ᒉᒉ"), this.Command().ForegroundStyle, font, 0, 0).Width - 1;
			if (this.arrowWidth < 12)
			{
				this.arrowWidth = 12;
			}
			base.CalculateFullItemWidth(g, textRenderer, font);
		}

		public override void ComputeLayout(Graphics g, RibbonTextRenderer textRenderer, int left, int top, int width, int itemHeight)
		{
			base.ComputeLayout(g, textRenderer, left, top, width, itemHeight);
			// Small buttons keep the arrow at the right edge of the area. The glyph uses the
			// arrowWidth field but the hit area uses the virtual ArrowWidth plus one pixel,
			// spanning the text area's height.
			if (this.CommandType == Janus.Windows.Ribbon.CommandType.SmallButton)
			{
				this.arrowGlyphBounds = new Rectangle(this.areaBounds.Right - this.arrowWidth, this.areaBounds.Top, this.arrowWidth, this.areaBounds.Height);
				this.arrowBounds = new Rectangle(this.areaBounds.Right - this.ArrowWidth - 1, this.textAreaBounds.Y, this.ArrowWidth + 1, this.textAreaBounds.Height);
			}
			else
			{
				// Large buttons place the glyph on the text baseline; ResetFont follows GetFont.
				// The hit area runs from the text top to the area bottom, trimmed one pixel at
				// each end.
				Font font = this.Command().ForegroundStyle.GetFont(((LayoutItem)this).Owner.Font);
				this.arrowGlyphBounds = RibbonUtilities.CalculateBaseLineRectangle(g, textRenderer, this.Command().Text, this.textAreaBounds, font, this.arrowWidth, base.forceParseNewLines);
				this.Command().ForegroundStyle.ResetFont();
				this.arrowBounds = new Rectangle(this.textAreaBounds.X, this.textAreaBounds.Y, this.textAreaBounds.Width, this.areaBounds.Bottom - this.textAreaBounds.Y);
				this.arrowBounds.Inflate(0, -1);
			}
		}

		public override void Paint(Graphics g, RibbonTextRenderer textRenderer, RibbonColors colorScheme, Font font, Color foreColor, Rectangle clipRect)
		{
			base.Paint(g, textRenderer, colorScheme, font, foreColor, clipRect);
			Rectangle rect = this.arrowGlyphBounds;
			// Office2010 draws one arrow, passing clickable and ca; other styles draw a
			// translucent white arrow one pixel lower, then the arrow itself in bZ, or ca when the
			// command is disabled.
			if (((LayoutItem)this).VisualStyle == VisualStyle.Office2010)
			{
				RibbonFormPainter.DrawVerticalArrow(g, rect, 1, this.clickable, colorScheme.ca);
				return;
			}
			rect.Offset(0, 1);
			using (Pen pen1 = new Pen(Color.FromArgb(130, Color.White)))
			{
				RibbonUtilities.DrawVerticalArrow(g, rect.Width, rect, 1, pen1);
			}
			Color color = colorScheme.bZ;
			if (!((LayoutItem)this).Command.IsEnabled)
			{
				color = colorScheme.ca;
			}
			using (Pen pen2 = new Pen(color))
			{
				RibbonUtilities.DrawVerticalArrow(g, this.arrowGlyphBounds.Width, this.arrowGlyphBounds, 1, pen2);
			}
		}

		public override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Hover follows arrowBounds only, whatever the base handler tracked.
			if (this.arrowBounds.Contains(e.X, e.Y))
			{
				this.SetArrowHovering(true);
				return;
			}
			this.SetArrowHovering(false);
		}

		public override void OnMouseDown(MouseEventArgs e)
		{
			((IMouseEventTarget)((LayoutItem)this).Command).InvokeMouseDown(e);
			if (e.Button == MouseButtons.Left && this.Command().Enabled)
			{
				if (this.Command().DropDownStyle == DropDownButtonStyle.DropDown)
				{
					if (!this.DroppedDown)
					{
						this.DropDown(false);
					}
				}
				else if (this.arrowBounds.Contains(e.X, e.Y) && !this.DroppedDown)
				{
					this.SetArrowPressed(true);
					this.DropDown(false);
					this.SetArrowPressed(false);
				}
			}
		}

		public override void OnMouseUp(MouseEventArgs e)
		{
			// Releasing the left button outside the arrow of a split button runs the command's
			// click; a right release opens the quick customize menu. The command gets
			// InvokeMouseUp only while enabled.
			this.SetArrowPressed(false);
			if (((LayoutItem)this).Command.Enabled)
			{
				if (e.Button == MouseButtons.Left && this.Command().DropDownStyle == DropDownButtonStyle.SplitButton)
				{
					if (!this.arrowPressed && !this.arrowBounds.Contains(e.X, e.Y))
					{
						((ButtonCommand)((LayoutItem)this).Command).InvokeOnClick();
					}
				}
				else if (e.Button == MouseButtons.Right)
				{
					((LayoutItem)this).Owner.ShowQuickCustomizeMenu(((LayoutItem)this).Command);
				}
				((IMouseEventTarget)((LayoutItem)this).Command).InvokeMouseUp(e);
			}
		}

		public virtual void DropDown(bool selectFirstItem)
		{
			// canDropDown is false while this item's menu is open, so a second open request is
			// ignored.
			if (!this.canDropDown)
			{
				return;
			}
			DropDownCommand dropDown = ((LayoutItem)this).Command as DropDownCommand;
			if (dropDown.MayOpenDropDown())
			{
				// The menu's host is the parent control if it is an ICommandHost, otherwise the
				// Ribbon; the menu opens at the item's top-left corner in screen coordinates.
				ICommandHost owner = ((LayoutItem)this).Owner.ParentControl as ICommandHost;
				if (owner == null && ((LayoutItem)this).Ribbon is Ribbon)
				{
					owner = (Ribbon)((LayoutItem)this).Ribbon;
				}
				PopupMenuWindow pop = new PopupMenuWindow(owner, dropDown.Commands, this, dropDown);
				pop.selectFirstAvailable = selectFirstItem;
				this.DroppedDown = true;
				this.canDropDown = false;
				if (owner != null)
				{
					pop.ShowMenuInternal(owner.PointToScreen(new Point(this.areaBounds.X, this.areaBounds.Y)));
				}
				else
				{
					pop.ShowMenuInternal(((LayoutItem)this).Owner.PointToScreen(new Point(this.areaBounds.X, this.areaBounds.Y)));
				}
				this.canDropDown = true;
				this.DroppedDown = false;
			}
		}

		internal override void DrawButtonBackground(Graphics g, Rectangle rect, RibbonColors colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
		{
			// Split buttons paint their two parts separately, chosen by visual style and then
			// size; plain drop-downs use the base background.
			if (this.Command().DropDownStyle == DropDownButtonStyle.SplitButton)
			{
				if (((LayoutItem)this).VisualStyle == VisualStyle.Office2010)
				{
					this.DrawOffice2010SplitButton(g, colorScheme, hot, selected, pushed);
				}
				else if (this.SizeStyle == CommandSizeStyle.Large)
				{
					this.DrawSplitDropDownLargeButton(g, colorScheme, hot, selected, pushed);
				}
				else
				{
					this.DrawSplitDropDownSmallButton(g, colorScheme, hot, selected, pushed);
				}
			}
			else
			{
				base.DrawButtonBackground(g, rect, colorScheme, this.SizeStyle, hot, selected, pushed);
			}
		}

		private void DrawSplitDropDownLargeButton(Graphics g, RibbonColors colorScheme, bool hot, bool selected, bool pushed)
		{
			// arrowRectangle is the arrow part inset two pixels at each side and two shorter; rect
			// is the main part above it, inset two pixels, one lower, and shorter by the arrow
			// height.
			Rectangle arrowRectangle = this.arrowBounds;
			arrowRectangle.Inflate(-2, 0);
			arrowRectangle.Height -= 2;
			Rectangle rect = this.areaBounds;
			rect.Inflate(-2, 0);
			rect.Y += 1;
			rect.Height -= this.arrowBounds.Height;
			// With the menu open or the arrow pressed, the upper part is clipped and drawn hot,
			// never pushed, and selected only while the menu is closed; the lower part gets the
			// real state.
			if (this.DroppedDown || this.GetArrowPressed())
			{
				Region clip = new Region(new Rectangle(this.areaBounds.X, this.areaBounds.Y, this.areaBounds.Width, arrowRectangle.Y - this.areaBounds.Y));
				Region oldClip = g.Clip;
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, true, selected && !this.DroppedDown, false);
				g.Clip = oldClip;
				clip.Dispose();
				clip = new Region(new Rectangle(this.areaBounds.X, arrowRectangle.Y, this.areaBounds.Width, arrowRectangle.Height + 2));
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed);
				g.Clip = oldClip;
				clip.Dispose();
				oldClip.Dispose();
			}
			else if (hot)
			{
				Region clip = new Region(new Rectangle(this.areaBounds.X, this.areaBounds.Y, this.areaBounds.Width, arrowRectangle.Y - this.areaBounds.Y));
				Region oldClip = g.Clip;
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed && !this.GetArrowHovering());
				g.Clip = oldClip;
				clip.Dispose();
				clip = new Region(new Rectangle(this.areaBounds.X, arrowRectangle.Y, this.areaBounds.Width, arrowRectangle.Height + 2));
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, true, false, false);
				g.Clip = oldClip;
				clip.Dispose();
				oldClip.Dispose();
			}
			else
			{
				// Pushed without hot or selected draws nothing at all, returning before the wash
				// and divider.
				if (!hot && !selected)
				{
					if (pushed)
					{
						return;
					}
				}
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed);
			}
			// A white wash covers the part not under the pointer: the main part when the arrow is
			// hovered (unless checked with the menu closed), otherwise the arrow part.
			using (Brush brush1 = new SolidBrush(Color.FromArgb(160, Color.White)))
			{
				if (this.GetArrowHovering())
				{
					if (!this.Command().Checked || this.DroppedDown)
					{
						g.FillRectangle(brush1, rect);
					}
				}
				else if (hot || pushed)
				{
					g.FillRectangle(brush1, arrowRectangle);
				}
			}
			// Divider colour by state: aV while dropped down or idle, aU when pressed, aW when
			// selected, aT when hot. Hovering off the arrow while it is pressed leaves
			// Color.Empty, which has zero alpha.
			Color borderColor = Color.Empty;
			if (this.DroppedDown || this.GetArrowHovering() || this.GetArrowPressed())
			{
				if (this.DroppedDown)
				{
					borderColor = colorScheme.aV;
				}
				else if (this.GetArrowHovering())
				{
					if (this.GetArrowPressed())
					{
						borderColor = colorScheme.aU;
					}
					else
					{
						borderColor = colorScheme.aT;
					}
				}
			}
			else if (hot)
			{
				if (pushed)
				{
					borderColor = colorScheme.aU;
				}
				else if (selected)
				{
					borderColor = colorScheme.aW;
				}
				else
				{
					borderColor = colorScheme.aT;
				}
			}
			else
			{
				borderColor = colorScheme.aV;
			}
			using (Pen pen1 = new Pen(borderColor))
			{
				g.DrawLine(pen1, arrowRectangle.X - 1, arrowRectangle.Y, arrowRectangle.Right, arrowRectangle.Y);
			}
			// Hovering the arrow adds a white outline fading top to bottom, one pixel inside the
			// divider.
			if (this.GetArrowHovering())
			{
				using (LinearGradientBrush brush2 = new LinearGradientBrush(arrowRectangle
					, Color.FromArgb(200, Color.White), Color.FromArgb(50, Color.White), LinearGradientMode.Vertical))
				using (Pen pen1 = new Pen(brush2))
				{
					g.DrawLine(pen1, arrowRectangle.X - 1, arrowRectangle.Y + 1, arrowRectangle.Right, arrowRectangle.Y + 1);
					g.DrawLine(pen1, arrowRectangle.X - 1, arrowRectangle.Y + 1, arrowRectangle.X - 1, arrowRectangle.Bottom);
					g.DrawLine(pen1, arrowRectangle.X - 1, arrowRectangle.Bottom, arrowRectangle.Right, arrowRectangle.Bottom);
					g.DrawLine(pen1, arrowRectangle.Right, arrowRectangle.Y + 1, arrowRectangle.Right, arrowRectangle.Bottom);
				}
			}
		}

		private void DrawOffice2010SplitButton(Graphics g, RibbonColors colorScheme, bool hot, bool selected, bool pushed)
		{
			// wholeRect is the main part: shorter by the arrow height for large buttons, narrower
			// by the arrow width less one for small ones.
			Rectangle wholeRect = this.areaBounds;
			if (this.SizeStyle == CommandSizeStyle.Large)
			{
				wholeRect.Height -= this.arrowBounds.Height;
			}
			else
			{
				wholeRect.Width -= this.arrowBounds.Width - 1;
			}
			// A pressed arrow forces the selected argument true; a button neither pushed, selected
			// nor hot gets no background.
			if (pushed || selected)
			{
				RibbonFormPainter.a(g, this.areaBounds, wholeRect, this.arrowBounds, colorScheme
					, this.GetArrowPressed() ? true : selected, this.SizeStyle == CommandSizeStyle.Large);
			}
			else if (hot)
			{
				RibbonFormPainter.b(g, this.areaBounds, wholeRect, this.arrowBounds, colorScheme
					, this.GetArrowHovering(), this.SizeStyle == CommandSizeStyle.Large);
			}
		}

		private void DrawSplitDropDownSmallButton(Graphics g, RibbonColors colorScheme, bool hot, bool selected, bool pushed)
		{
			// Small split buttons split sideways: the main part is the area minus the arrow
			// column, and rect is it inset two pixels vertically.
			Rectangle arrowRectangle = this.arrowBounds;
			Rectangle rect = this.areaBounds;
			rect.Inflate(0, -2);
			rect.Width -= this.arrowBounds.Width;
			if (this.DroppedDown || this.GetArrowPressed())
			{
				Region clip = new Region(new Rectangle(this.areaBounds.X, this.areaBounds.Y, this.areaBounds.Width - this.arrowBounds.Width, this.areaBounds.Height));
				Region oldClip = g.Clip;
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, true, selected && !this.DroppedDown, false);
				clip.Dispose();
				clip = new Region(new Rectangle(arrowRectangle.X, this.areaBounds.Y, arrowRectangle.Width, this.areaBounds.Height));
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed);
				g.Clip = oldClip;
				clip.Dispose();
				oldClip.Dispose();
			}
			else if (hot)
			{
				Region clip = new Region(new Rectangle(this.areaBounds.X, this.areaBounds.Y, this.areaBounds.Width - this.arrowBounds.Width, this.areaBounds.Height));
				Region oldClip = g.Clip;
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed && !this.GetArrowHovering());
				clip.Dispose();
				clip = new Region(new Rectangle(arrowRectangle.X, this.areaBounds.Y, arrowRectangle.Width, this.areaBounds.Height));
				g.Clip = clip;
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, true, false, false);
				g.Clip = oldClip;
				clip.Dispose();
				oldClip.Dispose();
			}
			else
			{
				if (!hot && !selected)
				{
					if (pushed)
					{
						return;
					}
				}
				base.DrawButtonBackground(g, this.areaBounds, colorScheme, this.SizeStyle, hot, selected, pushed);
			}
			// The same wash as the large button at alpha 150; the arrow fill is one pixel shorter
			// at each end and one pixel narrower.
			using (Brush brush1 = new SolidBrush(Color.FromArgb(150, Color.White)))
			{
				if (this.GetArrowHovering())
				{
					if (!this.Command().Checked || this.DroppedDown)
					{
						g.FillRectangle(brush1, rect);
					}
				}
				else if (hot || pushed)
				{
					Rectangle fill = arrowRectangle;
					fill.Inflate(0, -1);
					fill.Width -= 1;
					g.FillRectangle(brush1, fill);
				}
			}
			Color borderColor = Color.Empty;
			if (this.DroppedDown || this.GetArrowHovering() || this.GetArrowPressed())
			{
				if (this.DroppedDown)
				{
					borderColor = colorScheme.aV;
				}
				else if (this.GetArrowHovering())
				{
					if (this.GetArrowPressed())
					{
						borderColor = colorScheme.aU;
					}
					else
					{
						borderColor = colorScheme.aT;
					}
				}
			}
			else if (hot)
			{
				if (pushed)
				{
					borderColor = colorScheme.aU;
				}
				else if (selected)
				{
					borderColor = colorScheme.aW;
				}
				else
				{
					borderColor = colorScheme.aT;
				}
			}
			else
			{
				borderColor = colorScheme.aV;
			}
			// Vertical divider on the arrow's left edge, from one pixel below its top to two above
			// its bottom.
			using (Pen pen1 = new Pen(borderColor))
			{
				g.DrawLine(pen1, arrowRectangle.X, arrowRectangle.Y + 1, arrowRectangle.X, arrowRectangle.Bottom - 2);
			}
		}

		void IDropDownCommand.DropDown(bool selectFirstItem)
		{
            // Routes the interface call through the virtual DropDown so a subclass override
            // applies.
            this.DropDown(selectFirstItem);
		}
	}
}
