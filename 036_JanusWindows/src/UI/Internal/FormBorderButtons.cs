/*
 * Lays out, hit-tests, tracks state for and draws three 16x16 window buttons (minimize, restore,
 * close) inside a command bar, reading the owner bar's MdiChild form when there is one. Layout
 * places the buttons and sets their Enabled and Visible flags from that form. OnMouseMove and
 * OnMouseDown find the button under the pointer through HitTest, while HotButton and each button's
 * Pushed and MouseDown flags carry state between events. OnMouseUp calls into the owner bar only
 * when the release lands inside the same button that was pressed. Draw chooses among three paint
 * paths depending on the renderer and visual style.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Internal
{
	internal class FormBorderButtons : CommandButtonElement
	{
		/// <summary>
		/// Owner <see cref="UICommandBar"/>.
		/// </summary>
		private UICommandBar ownerCommandBar;
		/// <summary>
		/// Used only on the renderer path, as the last argument to renderer.a.
		/// </summary>
		internal bool drawButtonBorder = true;
		
		/// <summary>
		/// Minimize button.
		/// </summary>
		private ButtonElement minimizeButton;
		/// <summary>
		/// Close button.
		/// </summary>
		private ButtonElement closeButton;
		/// <summary>
		/// Restore button.
		/// </summary>
		private ButtonElement restoreButton;

		/// <summary>
		/// Button that is currently hot.
		/// </summary>
		private ButtonElement hotButton;
		
		/// <summary>
		/// Each child button gets the bar as ParentControl but no OwnerCollection, so Hot and
		/// Pushed changes invalidate the bar directly, while Enabled changes cause no repaint by
		/// themselves.
		/// </summary>
		internal FormBorderButtons(UICommandBar commandBar)
		{
			this.ownerCommandBar = commandBar;
			this.restoreButton = new ButtonElement(ownerCommandBar);
			minimizeButton = new ButtonElement(this.ownerCommandBar);
			closeButton =  new ButtonElement(this.ownerCommandBar);
		}

		/// <exclude/>
		internal bool ShowSizeButtons
		{
			get
			{
				// With no MdiChild the size buttons always count as shown.
				if(ownerCommandBar.MdiChild != null)
				{
					if(!this.ownerCommandBar.MdiChild.ControlBox)
						return false;
					if(!this.ownerCommandBar.MdiChild.MinimizeBox && !this.ownerCommandBar.MdiChild.MaximizeBox)
						return false;
					// Tool-window and borderless forms get no size buttons even when MinimizeBox
					// or MaximizeBox is set.
					switch(this.ownerCommandBar.MdiChild.FormBorderStyle)
					{
						case FormBorderStyle.None:
						case FormBorderStyle.FixedToolWindow:
						case FormBorderStyle.SizableToolWindow:
							return false;
					}
					return true;
				}
				else
					return true;
			}
		}

		/// <exclude/>
		public UICommandBar OwnerCommandBar
		{
			get{return this.ownerCommandBar;}
			set{this.ownerCommandBar = value;}
		}

		/// <exclude/>
		public ButtonElement MinimizeButton
		{
			get{return this.minimizeButton;}
			set{this.minimizeButton = value;}
		}

		/// <exclude/>
		public ButtonElement CloseButton
		{
			get{return this.closeButton;}
			set{this.closeButton = value;}
		}

		/// <exclude/>
		public ButtonElement RestoreButton
		{
			get{return this.restoreButton;}
			set{this.restoreButton = value;}
		}
			
		/// <exclude/>
		public ButtonElement HotButton
		{
			get{return this.hotButton;}
			set
			{
				// The old button loses both Hot and Pushed. MouseDown stays set, so pressing
				// minimize, moving off and moving back shows it pushed again.
				if(this.hotButton != value)
				{
					if(this.hotButton != null)
					{
						this.hotButton.Hot = false;
						this.hotButton.Pushed = false;
					}
					this.hotButton = value;
					if(this.hotButton != null)
					{
						this.hotButton.Hot = true;
						if(this.hotButton.MouseDown)
							this.hotButton.Pushed = true;
					}
				}
			}
		}
			
		/// <summary>
		/// Occurs when the left mouse button on a Form is released.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		public void OnMouseUp(MouseEventArgs e)
		{
			// Each pressed button has its press cleared wherever the release happens. The action
			// runs only if the point is inside the plain Bounds, not the 1-pixel-inflated area
			// HitTest accepts, so a press on the extra margin pixel never fires.
			if(this.restoreButton.MouseDown)
			{
				this.restoreButton.MouseDown = false;
				this.restoreButton.Pushed = false;
				if(this.restoreButton.Bounds.Contains(e.X,e.Y))
					ownerCommandBar.aI();
			}
			if(this.minimizeButton.MouseDown)
			{
				this.minimizeButton.MouseDown = false;
				this.minimizeButton.Pushed = false;
				if(this.minimizeButton.Bounds.Contains(e.X,e.Y))
					ownerCommandBar.aJ();
			}
			if(this.closeButton.MouseDown)
			{
				this.closeButton.MouseDown = false;
				this.closeButton.Pushed = false;
				if(this.closeButton.Bounds.Contains(e.X,e.Y))
					ownerCommandBar.aH();
			}
		}
		
		/// <summary>
		/// Occurs when the left mouse button on a Form is pressed.
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		public void OnMouseDown(MouseEventArgs e)
		{
			// Pushed is set before MouseDown so the press repaints at once; MouseDown then
			// persists until OnMouseUp.
			ButtonElement button = this.HitTest(e.X,e.Y);
			if(button != null && button.Enabled)
			{
				button.Pushed = true;
				button.MouseDown = true;
			}
		}

		/// <summary>
		/// Gets the tooltip text for the currently hot button.
		/// </summary>
		/// <value>The tooltip text.</value>
		public string ToolTipText
		{
			get
			{
				if(this.HotButton == null || this.OwnerCommandBar == null)
					return "";
				if(this.HotButton == this.MinimizeButton)
					return this.OwnerCommandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Minimize];
				else if(this.HotButton == this.CloseButton)
					return this.OwnerCommandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Close];
				else if(this.HotButton == this.RestoreButton)
					return this.OwnerCommandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Restore];
				else
					return "";
			}
		}
		
		/// <summary>
		/// Occurs when the mouse is moved over boarder buttons area
		/// </summary>
		/// <param name="e">The <see cref="MouseEventArgs"/> instance containing the event data.</param>
		/// <returns><see langword="true"/> if the hot button changed.</returns>
		public bool OnMouseMove(MouseEventArgs e)
		{
			bool flag=false;
			ButtonElement button = this.HitTest(e.X,e.Y);
			// A disabled button is treated as empty space, so it never becomes hot.
			if(button != null && !button.Enabled)
				button = null;
			// True when the hot button changes. For example, moving from minimize onto empty space
			// returns true and clears minimize's Hot.
			if(button != this.HotButton)
				flag=true;
			this.HotButton = button;
			return flag;
			
		}

		/// <summary>
		/// Returns Form standard button.
		/// </summary>
		/// <param name="x">Mouse X position.</param>
		/// <param name="y">Mouse Y position.</param>
		/// <returns>The <see cref="ButtonElement"/> instance that contains given point or <see langword="null"/> if there is no such button.</returns>
		public ButtonElement HitTest(int x, int y)
		{
			// Hidden buttons are skipped, and restore is tested before close and minimize. With
			// 16-pixel buttons on a 17-pixel step, minimize at x=10 and restore at x=27 both claim
			// x=26 once inflated, and restore wins.
			System.Drawing.Rectangle irect = this.restoreButton.Bounds;
			irect.Inflate(1,1);
			if(irect.Contains(x,y) && this.restoreButton.Visible)
			{
				return this.restoreButton;
			}
			irect = this.closeButton.Bounds;
			irect.Inflate(1,1);
			if(irect.Contains(x,y) && this.closeButton.Visible)
			{
				return this.closeButton;
			}
			irect = this.minimizeButton.Bounds;
			irect.Inflate(1,1);
			if(irect.Contains(x,y) && this.minimizeButton.Visible)
			{
				return this.minimizeButton;
			}
			return null;
		}
		
		/// <summary>
		/// Positions standard Form buttons
		/// </summary>
		/// <param name="rec">Border rectangle.</param>
		/// <param name="top">Indicates whether to position buttons at the top.</param>
		/// <param name="min">Minimum coordinate of the first button.</param>
		public void Layout(System.Drawing.Rectangle rec, bool top, int min)
		{
			if(top)
			{
				// The element's right edge is aligned to rec.Right. Buttons are centred
				// vertically, so a height of 22 at Y=0 gives y=3, and they run rightward from
				// Bounds.X, raised to min, spanning 50 pixels.
				this.Bounds.X = rec.Right - this.Bounds.Width;
				int y = (this.Bounds.Height - 16)/2 + this.Bounds.Y;
				int x = this.Bounds.X;
				if(x < min)
					x = min;
				this.minimizeButton.Bounds = new Rectangle(x,y,16,16);
				x += 17;
				this.restoreButton.Bounds = new Rectangle(x,y,16,16);
				x += 17;
				this.closeButton.Bounds = new Rectangle(x,y,16,16);
			}
			else
			{
				// Vertical case: buttons stack downward from Bounds.Y, raised to min, and are
				// centred across the element's width.
				this.Bounds.Y = rec.Bottom - this.Bounds.Height;
				int y = this.Bounds.Y;
				int x = (this.Bounds.Width - 16)/2 + this.Bounds.X;
				if(y < min)
					y = min;
				this.minimizeButton.Bounds = new Rectangle(x,y,16,16);
				y += 17;
				this.restoreButton.Bounds = new Rectangle(x,y,16,16);
				y += 17;
				this.closeButton.Bounds = new Rectangle(x,y,16,16);
			}
			// Without an MdiChild, Enabled and Visible keep their previous values.
			if(this.ownerCommandBar.MdiChild != null)
			{
				Form f = this.OwnerCommandBar.MdiChild;
				// The early return also leaves Visible unchanged from the previous layout.
				if(!f.ControlBox)
				{
					this.closeButton.Enabled = false;
					this.restoreButton.Enabled = false;
					this.minimizeButton.Enabled = false;
					return ;
				}
				else
					this.closeButton.Enabled = true;
				if(!f.MinimizeBox)
					this.minimizeButton.Enabled = false;
				else
					this.minimizeButton.Enabled = true;
				// Restore stays enabled whenever a ControlBox exists, even if MaximizeBox is
				// false.
				this.restoreButton.Enabled = true;
				
				if(!this.ShowSizeButtons)
				{
					this.minimizeButton.Visible = false;
					this.restoreButton.Visible = false;
				}
				else
				{
					this.minimizeButton.Visible = true;
					this.restoreButton.Visible = true;
				}
			}
		}

		internal void Draw(Graphics g,Office2007Renderer style,UIStateStyles buttonStyles,VisualStyle visualStyle,Color backColor)
		{
			// For each visible button the background is drawn first and then its picture over the
			// same Bounds, using backColor.
			Image image = null;
			if(this.minimizeButton.Visible == true)
			{
				this.DrawButton(g,this.minimizeButton,style,buttonStyles,visualStyle);
				image = JNSCB.a(BuiltInPictures.y());
				if(image != null)
					JNSCB.a(g,image,this.minimizeButton.Bounds,backColor);
			}
			if(this.restoreButton.Visible == true)
			{
				this.DrawButton(g,this.restoreButton,style,buttonStyles,visualStyle);
				image = JNSCB.a(BuiltInPictures.C());
				if(image != null)
					JNSCB.a(g,image,this.restoreButton.Bounds,backColor);
			}
			if(this.closeButton.Visible == true)
			{
				this.DrawButton(g,this.closeButton,style,buttonStyles,visualStyle);
				image = JNSCB.a(BuiltInPictures.i());
				if(image != null)
					JNSCB.a(g,image,this.closeButton.Bounds,backColor);
			}
		}
	
		internal UIFormatStyle GetFormatStyle(UIStateStyles styles,bool hot,bool pushed,bool enabled)
		{
			// A disabled bar forces the disabled look for every button.
			if(!ownerCommandBar.Enabled)
				enabled = false;
			// A fresh copy of the base style is merged with at most one state style: disabled
			// first, then pushed with hot as Pressed, pushed alone as Selected, and hot alone as
			// Hot. DrawButton disposes it after use.
			UIFormatStyle formatStyle = new UIFormatStyle(styles.FormatStyle);
			if(!enabled)
			{
				formatStyle = formatStyle.a(styles.DisabledFormatStyle);
			}
			else if(pushed && hot)
			{
				formatStyle = formatStyle.a(styles.PressedFormatStyle);
			}
			else if(pushed)
			{
				formatStyle = formatStyle.a(styles.SelectedFormatStyle);
			}
			else if(hot)
			{
				formatStyle = formatStyle.a(styles.HotFormatStyle);
			}
			return formatStyle;
		}

		private void DrawButton(Graphics g,ButtonElement button,Office2007Renderer renderer,UIStateStyles styles,VisualStyle visualStyle)
		{
			// The first renderer branch draws every button in every state, the second only hot or
			// pushed ones, and without a renderer the format style is used.
			if(renderer != null && !JNSCB.a(visualStyle))
				renderer.c(g,button.Bounds,button.Enabled,button.Hot,button.Pushed,false);
			else if(renderer != null)
			{
				if(button.Hot || button.Pushed)
					renderer.a(g,button.Bounds,button.Hot,button.Pushed,button.Enabled,true,this.drawButtonBorder);
			}
			else
			{
				UIFormatStyle formatStyle = this.GetFormatStyle(styles,button.Hot,button.Pushed,button.Enabled);
				// Background is painted using both this element's Bounds and the button's Bounds.
				JNSCB.a(g,formatStyle,this.Bounds,button.Bounds);
				if(visualStyle == VisualStyle.Standard)
				{
					Color color = formatStyle.BackColor;
					// An empty style back colour falls back to the owner bar's abp.
					if(color.IsEmpty)
						color = ownerCommandBar.abp;
					if(!button.Pushed)
						JNSCB.a(g,color,button.Bounds,BorderStyle.Raised);
					else 
						JNSCB.a(g,color,button.Bounds,BorderStyle.Sunken);
				}
				else if(button.Hot || button.Pushed)
				{
					// Non-Standard styles draw only a frame, and only for hot or pushed buttons;
					// the pen is disposed right after.
					Pen pen = new Pen(formatStyle.a(button.Hot,button.Pushed,ownerCommandBar.z()));
					JNSCB.a(g,pen,button.Bounds);
					pen.Dispose();
					pen = null;
				}
				formatStyle.DisposeInternal();
			}
		}
	}
}
