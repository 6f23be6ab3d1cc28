/*
 * Defines a ribbon layout item that pairs a CommandBase with its on-screen rectangle (Renderer)
 * and hit boxes, repaints its owner's parent control when its state changes, and drives a short
 * fade after hover or press. Mouse events arrive through OnMouseDown, OnMouseMove and OnMouseUp,
 * which forward them to the command and fire its click when a pushed left button is released.
 * DrawButtonBackground chooses a background for the current hot, selected and pushed state. Items
 * whose parent layout item is a JNSBW go through DrawButtonGroupBackground, which also draws a
 * divider between neighbouring buttons.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Janus.Windows.Common.Configuration;

namespace Janus.Windows.Ribbon
{
	internal class JNSI : JNSH
	{
		public int m_Column;

		public bool m_IsFirst;

		public bool m_IsLast;

		public int m_Row;

		public bool m_HotDisplayed;

		public bool m_HoverDisplayed;

		public CommandBase m_Command;

		/// <summary>
		/// Alpha for the fade overlay: set to 200 when a fade starts, lowered by 100 per tick, and
		/// reset to 255 when the fade stops.
		/// </summary>
		public int m_FadeAlpha;

		private Timer m_FadeTimer;

		internal int m_Order;

		internal int m_MinWidth;

		public int m_MaxWidth;

		/// <summary>
		/// Parent layout item passed to the constructor. Drawing reads it to detect a button group
		/// and to find the group's right edge, so it must be set before painting a grouped item.
		/// </summary>
		public JNSI uiLayoutItem;

		private bool m_Active;

		private JNSC m_Owner;

		/// <summary>
		/// New items are sizable and selectable. The parameterless constructor leaves the command,
		/// owner and parent item null.
		/// </summary>
		public JNSI(CommandBase command, JNSC owner, JNSI layoutItemOwner)
        {
            this.m_Command = command;
            this.IsSizable = true;
		    this.IsSelectable = true;
		    this.uiLayoutItem = layoutItemOwner;
            this.m_Owner = owner;
        }

        public JNSI()
        {
        }

		public virtual CommandType CommandType
		{
			get { return CommandType.SmallButton; }
		}

    	public CommandBase Command
        {
            get { return this.m_Command; }
        }

		public virtual bool HasChildren
		{
			get { return false; }
		}

        public JNSC OwnerLayout
        {
            get { return this.m_Owner; }
            set { this.m_Owner = value; }
        }
		

		public virtual bool Active
		{
			get
            {
                return this.m_Active;
            }
		    set
			{
                if (this.m_Active != value)
                {
                    this.m_Active = value;
				    this.Invalidate();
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
                // Unlike the other state setters, a change of Hot repaints only when the item is
                // sizable.
                if (this.Hot != value)
                {
                    base.Hot = value;
                    if (this.IsSizable)
                    {
                        this.Invalidate();
                    }
                }
            }
        }

		public override bool Pushed
		{
			get
			{
				return base.Pushed;
			}
			set
			{
				if (this.Pushed != value)
				{
					base.Pushed = value;
					this.Invalidate();
				}
			}
		}

		public override bool Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				if (base.Selected != value)
				{
					base.Selected = value;
					this.Invalidate();
				}
			}
		}

		public virtual bool Focusable
		{
			get { return true; }
		}

		/// <summary>
		/// Moves the item to a new Y and shifts non-empty hit boxes by the same amount, e.g. Y 10
		/// to 30 gives delta -20, so ItemHitbox.Y grows by 20. Empty hit boxes stay empty.
		/// </summary>
		public virtual void MoveY(int y)
		{
		    int delta = this.Renderer.Y - y;
		    this.Renderer.Y = y;
		    if (!this.ItemHitbox.IsEmpty)
		    {
		        this.ItemHitbox.Y -= delta;
		    }
		    if (!base.PopupHitbox.IsEmpty)
		    {
		        base.PopupHitbox.Y -= delta;
		    }
    	}

		public void MoveX(int x)
		{
		    int delta = this.Renderer.X - x;
		    this.Renderer.X = x;
		    if (!this.ItemHitbox.IsEmpty)
		    {
		        this.ItemHitbox.X -= delta;
		    }
		    if (!base.PopupHitbox.IsEmpty)
		    {
		        base.PopupHitbox.X -= delta;
		    }
    	}

		/// <summary>
		/// Repaints the whole parent control, not just this item. Nothing happens when there is no
		/// owner or parent control, as after Dispose.
		/// </summary>
		public virtual void Invalidate()
		{
            if (this.m_Owner != null && this.m_Owner.ParentControl != null)
            {
                this.m_Owner.ParentControl.Invalidate();
            }
		}

    	public void StopFade()
		{
            this.m_FadeAlpha = 255;
			this.m_HotDisplayed = false;
            this.m_HoverDisplayed = false;
			this.DisposeFadeTimer();
		}
		
		/// <summary>
		/// Starts a new timer only when none is running, so a repeat call during a fade keeps the
		/// current alpha and only re-records which states are shown.
		/// </summary>
		public void StartFade()
		{
            if (this.m_FadeTimer == null)
			{
                this.m_FadeAlpha = 200;
                this.m_FadeTimer = new Timer();
                this.m_FadeTimer.Interval = 70;
                this.m_FadeTimer.Tick += this.OnFadeTimerTick;
                this.m_FadeTimer.Start();
            }
			// Records the hot and pushed states at the moment the fade starts.
			this.m_HotDisplayed = this.Hot;
            this.m_HoverDisplayed = this.Pushed;
		}

		/// <summary>
		/// Stops the fade and drops the owner and parent item, so later Invalidate calls do
		/// nothing.
		/// </summary>
		public virtual void Dispose()
		{
			this.DisposeFadeTimer();
            this.m_Owner = null;
            this.uiLayoutItem = null;
		}

		public void DisposeFadeTimer()
		{
            if (this.m_FadeTimer != null)
			{
                this.m_FadeTimer.Stop();
                this.m_FadeTimer.Tick -= this.OnFadeTimerTick;
                this.m_FadeTimer.Dispose();
                this.m_FadeTimer = null;
            }
		}
		
		/// <summary>
		/// With a start alpha of 200 and 70 ms ticks, the first tick gives 100 and the second gives
		/// 0, which is below 55, so the fade ends after about 140 ms with alpha back at 255.
		/// </summary>
		private void OnFadeTimerTick(object sender, EventArgs e)
		{
            this.m_FadeAlpha -= 100;
            if (this.m_FadeAlpha < 55)
			{
                this.StopFade();
            }

            this.Invalidate();
        }
		

		/// <summary>
		/// Centre of the item's rectangle using integer division, e.g. Left 10 and Width 41 give X
		/// 30.
		/// </summary>
		public virtual Point GetKeyTipLocation(Graphics g, JNST textRenderer, Font font, string keyTip)
		{
		    return new Point(this.Renderer.Left + this.Renderer.Width/2, this.Renderer.Top + this.Renderer.Height/2);
		}

		public virtual void CalculateFullItemWidth(Graphics g, JNST textRenderer, Font font)
		{
		}

		public virtual void ComputeLayout(Graphics g, JNST textRenderer, int left, int top, int width, int itemHeight)
		{
		}

		public virtual void Paint(Graphics g, JNST textRenderer, ColorScheme colorScheme, Font font, Color foreColor, Rectangle clipRectangle)
		{
		}
		
		/// <summary>
		/// Forwarded only for an enabled UICommand, while OnMouseMove below forwards regardless of
		/// the enabled state.
		/// </summary>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
            if (this.Command is UICommand && (this.Command as UICommand).Enabled)
            {
                (this.Command as UICommand).InvokeMouseDown(e);
			}
		}

		public virtual void OnMouseMove(MouseEventArgs e)
		{
            if (this.Command is UICommand)
			{
                (this.Command as UICommand).InvokeMouseMove(e);
            }
		}

		public virtual void OnMouseUp(MouseEventArgs e)
		{
            if (this.Command is UICommand && this.Command.IsEnabled)
			{
			    if (e.Button == MouseButtons.Left)
				{
					// A click counts only if the item is still pushed at release. The ribbon's
					// method_15 result is told, via method_0 with CommandClicked, before the click
					// handler runs.
					if (this.Pushed)
					{
                        if (this.m_Owner.Ribbon != null && this.m_Owner.Ribbon.method_15() != null)
                        {
                            this.m_Owner.Ribbon.method_15().method_0(CommandCloseReason.CommandClicked);
                        }
                        this.Command.InvokeOnClick();
					}
                }
                else if (this.Command != null && this.Command.MouseDownItem == this && e.Button == MouseButtons.Right)
				{
                    this.Command.ShowQuickCustomizeMenu(this.Command);
                }
                (this.Command as UICommand).InvokeMouseUp(e);

                return;
            }
		    // Reached for commands that are not UICommand or are disabled: a right-click still
		    // opens the customize menu unless the command is a separator.
		    if (e.Button == MouseButtons.Right && this.Command != null && this.Command.MouseDownItem == this && this.Command.CommandType != CommandType.Separator)
		    {
		        this.Command.ShowQuickCustomizeMenu(this.Command);
		    }
		}
		
		/// <summary>
		/// The last argument is true for every size style except Large. Pushed without hot, with no
		/// selection, draws nothing here.
		/// </summary>
		internal virtual void DrawButtonBackground(Graphics g, ColorScheme colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
		{

            if (this.uiLayoutItem is JNSBW)
			{
                this.DrawButtonGroupBackground(g, colorScheme, sizeStyle, hot, selected, pushed);
                return;
            }
			if (pushed && hot)
			{
			    JNSAH.a(g, Renderer, colorScheme, sizeStyle != CommandSizeStyle.Large);
                return;
            }
		    if (selected && hot)
		    {
		        JNSAH.c(g, Renderer, colorScheme, sizeStyle != CommandSizeStyle.Large);
		    }
		    else if (selected)
		    {
		        Rectangle rectangle = Renderer;
		        JNSAH.d(g, rectangle, colorScheme, sizeStyle != CommandSizeStyle.Large);
		    }
		    else if (hot)
		    {
		        JNSAH.e(g, Renderer, colorScheme, sizeStyle != CommandSizeStyle.Large);
		    }
		}

		/// <summary>
		/// In the pushed and selected states the rectangle widens by one pixel on each side and
		/// then loses a pixel of width and height, e.g. (10,0,40,22) becomes (9,0,41,21).
		/// </summary>
		internal virtual void DrawButtonGroupBackground(Graphics g, ColorScheme colorScheme, CommandSizeStyle sizeStyle, bool hot, bool selected, bool pushed)
		{
            if (pushed && hot != false)
			{
                Rectangle rectangle = Rectangle.Inflate(this.Renderer, 1, 0);
                rectangle.Height -= 1;
                rectangle.Width -= 1;
                JNSAH.a(g, rectangle, colorScheme, false, true);
            }
            else if (selected)
			{
                Rectangle rectangle = Rectangle.Inflate(this.Renderer, 1, 0);
                rectangle.Height -= 1;
                rectangle.Width -= 1;
				if (hot)
				{
                    JNSAH.a(g, rectangle, colorScheme, true, false);
                }
                else
				{
                    JNSAH.a(g, rectangle, colorScheme, false, false);
                }
            }
            else if (hot)
			{
			    // The hover rectangle starts one pixel left and one pixel lower than the item and
			    // is two pixels shorter.
			    Rectangle rectangle = new Rectangle(this.Renderer.X - 1, this.Renderer.Y + 1, this.Renderer.Width + 1, this.Renderer.Height - 2);

				// if this is the rightmost item in the button group, make it actual width because there's no border drawn on the right.
                if (rectangle.Right >= this.uiLayoutItem.Renderer.Right - 2)
                {
                    rectangle.Width += 1;
                }

                // The top 40% gets the upper gradient, e.g. height 20 gives 8 rows on top and 12
                // below.
                int topHeight = (int) (rectangle.Height*0.4f);
			    Rectangle rectangle2 = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, topHeight);
			    Rectangle rectangle3 = new Rectangle(rectangle.X, rectangle2.Bottom, rectangle.Width,
			                                         rectangle.Height - topHeight);
                
				using (Brush brush = new LinearGradientBrush(rectangle2, colorScheme.HoverBackColorStart, colorScheme.HoverBackColorEnd, LinearGradientMode.Vertical))
				{
					g.FillRectangle(brush, rectangle2);
				}

				// The brush rectangle is raised one pixel while the brush is built, then restored,
				// so the lower gradient is offset one row above the area it fills.
				rectangle3.Y -= 1;
				using (Brush brush = new LinearGradientBrush(rectangle3, colorScheme.HoverBackColor, colorScheme.HoverBackColorBorderDark, LinearGradientMode.Vertical))
				{
				    rectangle3.Y += 1;
				    g.FillRectangle(brush, rectangle3);
				}

				Rectangle rectCircu = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);

				// Outlines the hover area with a translucent white pen whose alpha runs from 80 to
				// 125 top to bottom.
				using (Brush brush = new LinearGradientBrush(rectCircu, Color.FromArgb(80, Color.White), Color.FromArgb(125, Color.White), LinearGradientMode.Vertical))
				{
					using(Pen pen =new Pen(brush))
                        JNSBH.smethod_1(g, pen, rectCircu);
				}
			}
            // The divider is drawn in every state, including none, unless the item's right edge is
            // within 2 pixels of the group's right edge. Its colour comes from JNSBH.smethod_0
            // using ButtonBorderColorDark, white and 0.7.
            if (this.Renderer.Right < this.uiLayoutItem.Renderer.Right - 2)
			{
				// Second pass for the separator.
				using (Pen pen = new Pen(JNSBH.smethod_0(colorScheme.ButtonBorderColorDark, Color.White, 0.7f)))
				{
					g.DrawLine(pen, this.Renderer.Right, this.Renderer.Y+1, this.Renderer.Right, this.Renderer.Bottom-2);
				}
			}
		}

	}
}
