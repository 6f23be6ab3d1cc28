/*
 * Runs a docking panel's caption bar: the caption bounds, the grab, close, auto-hide and caption
 * buttons, and which button is hot or pressed. The mouse handlers hit-test the buttons, update
 * hover and the panel's tool tip, and track a press. A release inside the pressed button is
 * forwarded to the panel through DoButtonClick. DrawCaption paints the background, text, border
 * and each existing button through the panel manager's renderer. Setup at construction goes
 * through Initialize, which calls cqt.
 */
#pragma warning disable 1591

namespace Janus.Windows.UI.Dock.Internal
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Janus.Windows.UI;
	using Janus.Windows.UI.Dock;
	using Janus.Windows.UI.CommandBars;
	using Janus.Windows.UI.Internal;

	/// <exclude/>
	internal partial class JNSBG
	{

		/// <summary>
		/// Refreshed from panel.Style at the start of each DrawCaption and passed to every renderer
		/// call.
		/// </summary>
		internal PanelCaptionStyle captionStyle;
		
		private UIPanelBase panel;
		
		private System.Drawing.Rectangle captionBounds;
		
		private JNSBG.PanelButton grabButton;
		
		private JNSBG.PanelButton closeButton;
		
		private JNSBG.PanelButton autoHideButton;
		
		private JNSBG.PanelButton captionButton;
		
		private JNSBG.PanelButton pressedButton;
		
		private JNSBG.PanelButton hotButton;
		
		internal JNSBG(UIPanelBase panel)
		{
			this.panel = panel;
			this.Initialize();
		}
		
		internal JNSBG.PanelButton PressedButton
		{
			get
			{
				return this.pressedButton;
			}
			set
			{
				// The caption button never becomes the pressed button: assigning it clears the
				// pressed button instead. Otherwise the Pressed flag moves from the old button to
				// the new one.
				if ((value == this.captionButton))
				{
					value = null;
				}
				if ((this.pressedButton != value))
				{
					if ((this.pressedButton != null))
					{
						this.pressedButton.Pressed = false;
					}
					this.pressedButton = value;
					if ((this.pressedButton != null))
					{
						this.pressedButton.Pressed = true;
					}
				}
			}
		}
		
		internal JNSBG.PanelButton HotButton
		{
			get
			{
				return this.hotButton;
			}
			set
			{
				// A new hot button also sets the panel's tool tip from the manager's built-in
				// texts for the close, auto-hide and caption buttons. Other types, such as the
				// grab button, leave the tool tip as it was. Clearing the hot button empties it.
				if ((this.hotButton != value))
				{
					if ((this.hotButton != null))
					{
						this.hotButton.Hot = false;
					}
					this.hotButton = value;
					if ((this.hotButton != null))
					{
						switch (this.hotButton.buttonType)
						{
							case Janus.Windows.UI.Dock.PanelButtonType.CloseButton:
								this.panel.ToolTipText = this.panel.PanelManager.BuiltInTexts[Janus.Windows.UI.Dock.PanelsBuiltInText.ClosePanelToolTip];
								break;

							case Janus.Windows.UI.Dock.PanelButtonType.AutoHideButton:
								this.panel.ToolTipText = this.panel.PanelManager.BuiltInTexts[Janus.Windows.UI.Dock.PanelsBuiltInText.AutoHidePanelToolTip];
								break;

							case Janus.Windows.UI.Dock.PanelButtonType.CaptionButton:
								this.panel.ToolTipText = this.panel.PanelManager.BuiltInTexts[Janus.Windows.UI.Dock.PanelsBuiltInText.TaskPaneSelectorToolTip];
								break;
						}
						this.hotButton.Hot = true;
						return ;
					}
					this.panel.ToolTipText = "";
				}
			}
		}
		
		internal JNSBG.PanelButton GrabButton
		{
			get
			{
				return this.grabButton;
			}
		}
		
		/// <summary>
		/// Checks the buttons in the order close, auto-hide, caption, grab. It returns null when
		/// none contains the point.
		/// </summary>
		private JNSBG.PanelButton HitTest(int x, int y)
		{
			if (((this.closeButton != null) 
						&& this.closeButton.Contains(x, y)))
			{
				return this.closeButton;
			}
			if (((this.autoHideButton != null) 
						&& this.autoHideButton.Contains(x, y)))
			{
				return this.autoHideButton;
			}
			if (((this.captionButton != null) 
						&& this.captionButton.Contains(x, y)))
			{
				return this.captionButton;
			}
			if (((this.grabButton != null) 
						&& this.grabButton.Contains(x, y)))
			{
				return this.grabButton;
			}
			return null;
		}
		
		/// <summary>
		/// A disabled panel wins over pressed, and pressed wins over hot. Any non-Normal state uses
		/// the manager's Standard caption format adjusted by cpR for that state, while Normal
		/// reuses the caption's own format. Nothing is drawn when the panel has no PanelManager.
		/// </summary>
		private void DrawButton(System.Drawing.Graphics graphics, Janus.Windows.UI.UIFormatStyle captionFormat, System.Drawing.Font font, JNSBG.PanelButton button, System.Drawing.Image image)
		{
			if ((this.panel.PanelManager != null))
			{
				Janus.Windows.UI.Dock.ButtonState state = Janus.Windows.UI.Dock.ButtonState.Normal;
				if (!this.panel.Enabled)
				{
					state = Janus.Windows.UI.Dock.ButtonState.Disabled;
				}
				else if (button.Pressed)
				{
					state = Janus.Windows.UI.Dock.ButtonState.Pressed;
				}
				else
				{
					if (button.Hot)
					{
						state = Janus.Windows.UI.Dock.ButtonState.Hot;
					}
				}
				Janus.Windows.UI.UIFormatStyle buttonFormat;
				if (state != Janus.Windows.UI.Dock.ButtonState.Normal)
				{
					buttonFormat = this.panel.PanelManager.cqt(Janus.Windows.UI.Dock.PanelCaptionStyle.Standard, false);
					buttonFormat = this.panel.cpR(buttonFormat, state);
				}
				else
				{
					buttonFormat = captionFormat;
				}
				this.panel.PanelManager.GetPanelRenderer().DrawPanelButton(graphics, this.captionStyle, this.panel, button.buttonType, button.bounds, state, font, buttonFormat, image);
			}
		}
		
		/// <summary>
		/// With no mouse button down, movement only updates the hot button. While a button is held,
		/// the pressed button's look follows whether the pointer is still over it, and the event is
		/// reported as handled.
		/// </summary>
		internal bool OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == System.Windows.Forms.MouseButtons.None))
			{
				this.HotButton = this.HitTest(e.X, e.Y);
			}
			else
			{
				if ((this.PressedButton != null))
				{
					this.PressedButton.Pressed = this.PressedButton.Contains(e.X, e.Y);
					return true;
				}
			}
			return false;
		}
		
		
		/// <summary>
		/// The click fires only if the release is still inside the pressed button. In either case
		/// press and hover are cleared and true is returned.
		/// </summary>
		internal bool OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			if ((this.PressedButton != null))
			{
				if (this.PressedButton.Contains(e.X, e.Y))
				{
					this.ClickButton(this.PressedButton);
				}
				this.PressedButton = null;
				this.HotButton = null;
				return true;
			}
			return false;
		}
		
		internal void OnMouseLeave()
		{
			this.HotButton = null;
		}
		
		/// <summary>
		/// A left press on any button except the grab button is first forwarded to the panel
		/// through DoButtonPress, then marked pressed. For the caption button the press is still
		/// forwarded, but PressedButton stays null, so no click follows on release.
		/// </summary>
		internal bool OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			if ((e.Button == System.Windows.Forms.MouseButtons.Left))
			{
				JNSBG.PanelButton button = this.HitTest(e.X, e.Y);
				if (((button != null) 
							&& (button != this.grabButton)))
				{
					this.PressButton(button);
					this.PressedButton = button;
					return true;
				}
			}
			return false;
		}
		
		private void ClickButton(JNSBG.PanelButton button)
		{
			if ((this.panel != null))
			{
				this.panel.DoButtonClick(button.buttonType);
			}
		}
		
		private void PressButton(JNSBG.PanelButton button)
		{
			if ((this.panel != null))
			{
				this.panel.DoButtonPress(button.bounds, button.buttonType);
			}
		}
		
		private void Initialize()
		{
			this.cqt();
		}
		
		internal System.Drawing.Rectangle CaptionBounds
		{
			get
			{
				return this.captionBounds;
			}
			set
			{
				this.captionBounds = value;
			}
		}
		
		internal void DrawCaption(System.Drawing.Graphics graphics, bool drawCaptionButtonBorder)
		{
			this.captionStyle = this.panel.Style;
			Janus.Windows.UI.UIFormatStyle captionFormat = this.panel.cpP(this.panel.ContainsFocus, this.panel.axA, this.panel.Enabled);
			Font font = this.panel.cpQ(captionFormat);
			JNSBY renderer = this.panel.PanelManager.GetPanelRenderer();
			// Without a caption button, the text runs from 4 pixels in from the left edge to 2
			// pixels left of the auto-hide button. When there is no auto-hide button, it runs to 2
			// pixels left of the close button. The info-text format is built only when InfoText is
			// non-empty. With a caption button, only the background is painted here.
			if ((this.captionButton == null))
			{
				int right = this.captionBounds.Right;
				if ((this.closeButton != null))
				{
					right = this.closeButton.bounds.X - 2;
				}
				if ((this.autoHideButton != null))
				{
					right = this.autoHideButton.bounds.X - 2;
				}
				Rectangle textBounds = System.Drawing.Rectangle.FromLTRB(this.captionBounds.X + 4, this.captionBounds.Y, right, this.captionBounds.Bottom);
				renderer.DrawPanelCaptionBackground(graphics, this.captionStyle, this.panel, this.captionBounds, captionFormat);
				Janus.Windows.UI.UIFormatStyle infoTextFormat = null;
				if ((this.panel.InfoText.Length > 0))
				{
					infoTextFormat = this.panel.cpP(this.panel.ContainsFocus, this.panel.axA);
				}
				renderer.DrawPanelCaptionForeground(graphics, this.captionStyle, this.panel, textBounds, font, captionFormat, infoTextFormat);
			}
			else
			{
				renderer.DrawPanelCaptionBackground(graphics, this.captionStyle, this.panel, this.captionBounds, captionFormat);
			}
			if (this.panel.GetCaptionBorderVisible())
			{
				renderer.DrawCaptionBorder(graphics, this.panel, this.captionBounds);
			}
			if ((this.closeButton != null))
			{
				this.DrawButton(graphics, captionFormat, font, this.closeButton, Janus.Windows.UI.Dock.UIPanelManager.GetImageFromPanelButtonType(Janus.Windows.UI.Dock.PanelButtonType.CloseButton, this.panel.PanelManager.DefaultPanelSettings));
			}
			
			if ((this.autoHideButton != null))
			{
				
				int autoHideButtonType;
				// The auto-hide image depends on the dock side: cqD when docked Left or Right, cqB
				// otherwise.
				if ((this.panel.cqE
							== Janus.Windows.UI.Dock.PanelDockStyle.Left) || (this.panel.cqE == Janus.Windows.UI.Dock.PanelDockStyle.Right))
				{
					autoHideButtonType = this.panel.cqD;
				}
				else
				{
					autoHideButtonType = this.panel.cqB;
				}				
				this.DrawButton(graphics, captionFormat, font, this.autoHideButton, Janus.Windows.UI.Dock.UIPanelManager.GetImageFromPanelButtonType(autoHideButtonType, this.panel.PanelManager.DefaultPanelSettings));
			}
			
			if ((this.captionButton != null))
			{
				this.DrawButton(graphics, captionFormat, font, this.captionButton, Janus.Windows.UI.Dock.UIPanelManager.GetImageFromPanelButtonType(Janus.Windows.UI.Dock.PanelButtonType.ExpandButton, this.panel.PanelManager.DefaultPanelSettings));

				if ((drawCaptionButtonBorder == true))
				{
					System.Drawing.Rectangle buttonBounds = this.captionButton.bounds;
					renderer.DrawCaptionBorder(graphics, this.panel, buttonBounds);
				}
			}

			if ((this.grabButton != null))
			{
				renderer.DrawGrabItem(graphics, this.grabButton.bounds);
			}
		}

		/// <summary>
		/// One caption button: its type, its bounds and the control that repaints it. A change to
		/// Hot or Pressed invalidates only the button's own bounds, and does nothing when there is
		/// no owner.
		/// </summary>
		internal class PanelButton
		{
			
			internal Janus.Windows.UI.Dock.PanelButtonType buttonType;
			
			internal System.Drawing.Rectangle bounds;
			
			internal System.Windows.Forms.Control owner;
			
			private bool hot;
			
			private bool pressed;
			
			internal bool Hot
			{
				get
				{
					return this.hot;
				}
				set
				{
					if ((this.hot != value))
					{
						this.hot = value;
						this.Invalidate();
					}
				}
			}
			
			internal bool Pressed
			{
				get
				{
					return this.pressed;
				}
				set
				{
					if ((this.pressed != value))
					{
						this.pressed = value;
						this.Invalidate();
					}
				}
			}
			
			internal bool Contains(int x, int y)
			{
				return this.bounds.Contains(x, y);
			}
			
			private void Invalidate()
			{
				if ((this.owner != null))
				{
					this.owner.Invalidate(this.bounds);
				}
			}
		}
	}
}
