/*
 * Lays out, draws and hit-tests the caption bar of a dock panel: a close button, an auto-hide
 * button, a caption list button and a drag handle. CalculateButtons places the buttons right to
 * left from the caption's right edge in panel coordinates. Paint temporarily shifts every
 * rectangle by a given offset, draws, then shifts them back. The mouse handlers use HitTest to
 * track a hovered button, which sets the panel tooltip, and a captured button, which fires the
 * panel's button click when released inside it. Each CaptionButton invalidates its own rectangle
 * whenever its hover or capture flag changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock.Internal
{
	internal class PanelCaption
	{
		private UIPanelBase m_parentPanel;

		Rectangle m_captionBounds;

		CaptionButton m_closeButton;
		CaptionButton m_autoHideButton;
		CaptionButton m_captionListButton;
		CaptionButton m_sizeHandle;

		int captionHeight;

		CaptionButton m_mouseCapture;
		CaptionButton m_mouseHover;

		internal PanelCaptionStyle captionStyle;

		internal PanelCaption(UIPanelBase panel)
		{
			m_parentPanel = panel;
			Initialize();
		}

		/// <summary>
		/// The caption list button is never held as the captured button: assigning it stores null
		/// instead. A change clears the old button's Captured flag before setting the new one's,
		/// and each flag change makes that button redraw.
		/// </summary>
		internal CaptionButton MouseCapture
		{
			get { return this.m_mouseCapture; }
			set
			{
				if (value == this.m_captionListButton)
					value = null;
				
				if (this.m_mouseCapture != value)
				{
					if (this.m_mouseCapture != null)
						this.m_mouseCapture.Captured = false;
					this.m_mouseCapture = value;
					if (this.m_mouseCapture != null)
						this.m_mouseCapture.Captured = true;
				}
			}
		}
		
		internal CaptionButton MouseHover
		{
			get { return m_mouseHover; }
			set
			{
				// Only a change of hover updates the tooltip, and moving to no button clears it
				// with an empty string. Hovering the drag handle matches no case, so the previous
				// tooltip text stays.
				if (m_mouseHover != value)
				{
					if (m_mouseHover != null)
					{
						m_mouseHover.Focused = false;
					}
					m_mouseHover = value;
					if (m_mouseHover != null)
					{
						switch (m_mouseHover.ButtonType)
						{
							case PanelButtonType.CloseButton:
								m_parentPanel.SetToolTipString(m_parentPanel.PanelManager.BuiltInTexts[PanelsBuiltInText.ClosePanelToolTip]);
								break;

							case PanelButtonType.AutoHideButton:
								m_parentPanel.SetToolTipString(m_parentPanel.PanelManager.BuiltInTexts[PanelsBuiltInText.AutoHidePanelToolTip]);
								break;

							case PanelButtonType.CaptionButton:
								m_parentPanel.SetToolTipString(m_parentPanel.PanelManager.BuiltInTexts[PanelsBuiltInText.TaskPaneSelectorToolTip]);
								break;
						}
						m_mouseHover.Focused = true;
					}
					else
					{
						m_parentPanel.SetToolTipString("");
					}
				}
			}
		}

		/// <summary>
		/// Buttons are tested in a fixed order: close, auto-hide, caption list, then drag handle.
		/// The first hit wins, and buttons that are not shown are null and skipped.
		/// </summary>
		private CaptionButton HitTest(int x, int y)
		{
			if (m_closeButton != null && m_closeButton.HitTest(x, y))
			{
				return m_closeButton;
			}

			if (m_autoHideButton != null && m_autoHideButton.HitTest(x, y))
			{
				return m_autoHideButton;
			}

			if (m_captionListButton != null && m_captionListButton.HitTest(x, y))
			{
				return m_captionListButton;
			}

			if (m_sizeHandle != null && m_sizeHandle.HitTest(x, y))
			{
				return m_sizeHandle;
			}

			return null;
		}

		private void DrawButton(Graphics g, UIFormatStyle captionStyle, Font captionFont, CaptionButton button, Image icon)
		{
			if (m_parentPanel.PanelManager != null)
			{
				// The state priority is disabled panel first, then pressed (captured), then hot
				// (hovered), otherwise normal.
				ButtonState buttonState = ButtonState.Normal;

				if (!m_parentPanel.Enabled)
					buttonState = ButtonState.Disabled;
				else if (button.Captured)
					buttonState = ButtonState.Pressed;
				else if (button.Focused)
					buttonState = ButtonState.Hot;

				UIFormatStyle buttonStyle;

				// For any non-normal state, a new style is built from the standard panel style
				// with the state style appended, and it is disposed after drawing. The normal
				// state reuses the caller's caption style, which is left undisposed.
				if (buttonState != ButtonState.Normal)
				{
					buttonStyle = m_parentPanel.PanelManager.GetPanelStyle(PanelCaptionStyle.Standard, false);
					buttonStyle = buttonStyle.Append(m_parentPanel.GetFormatStyle(buttonState));
				}
				else
				{
					buttonStyle = captionStyle;
				}
				m_parentPanel.PanelManager.Renderer.DrawPanelButton(g, this.captionStyle, m_parentPanel, button.ButtonType, button.ButtonRectangle, buttonState, captionFont, buttonStyle, icon);
				if (buttonStyle != captionStyle)
					buttonStyle.Dispose();
			}
		}

		/// <summary>
		/// With no mouse button down, movement only updates hover. While a button is captured, it
		/// shows as pressed only while the pointer is inside it, and true tells the caller the
		/// event was handled.
		/// </summary>
		internal bool OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.None)
				this.MouseHover = this.HitTest(e.X, e.Y);
			else if (this.MouseCapture != null)
			{
			    this.MouseCapture.Captured = this.MouseCapture.HitTest(e.X, e.Y);

				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Releasing inside the captured button fires its click, and releasing outside fires
		/// nothing. Either way, capture and hover are cleared and the event is reported as handled.
		/// </summary>
		internal bool OnMouseUp(MouseEventArgs e)
		{
			if (this.MouseCapture != null)
			{
				if (this.MouseCapture.HitTest(e.X, e.Y))
					this.FireEvent(this.MouseCapture);

				this.MouseCapture = null;
				this.MouseHover = null;

				return true;
			}

			return false;
		}

		internal void OnMouseLeave()
		{
		    this.MouseHover = null;
		}

		internal bool OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				CaptionButton pressedButton = this.HitTest(e.X, e.Y);
			
				// A press on the drag handle returns false so the caller can handle it. Any other
				// button starts the panel's caption button action and is captured, except the
				// caption list button, which MouseCapture turns into null while true is still
				// returned.
				if (pressedButton != null && pressedButton != m_sizeHandle)
				{
					this.BeginDragDropSession(pressedButton);
					this.MouseCapture = pressedButton;

					return true;
				}
			}

			return false;
		}

		internal void CalculateButtons()
		{
			// The bounds start as the display rectangle and grow by one pixel on each side when
			// the panel is in a locked group that shows a group border.
			m_captionBounds = m_parentPanel.DisplayRectangle;
			if (m_parentPanel.GroupedPanelsShowGroupBorder && m_parentPanel.IsInLockedGroup)
				m_captionBounds.Inflate(1, 1);
			m_captionBounds.Height = m_parentPanel.GetCaptionBarHeight();

			if (m_parentPanel.ParentGroup != null)
			{
				// On each edge where the parent group reports no border, the caption is pushed out
				// by one pixel on that side.
				BorderEdges borderEdges = m_parentPanel.ParentGroup.GetBorderEdges(m_parentPanel);

				if ((borderEdges & BorderEdges.Top) == 0)
					m_captionBounds.Y -= 1;

				if ((borderEdges & BorderEdges.Left) == 0)
				{
					m_captionBounds.X -= 1;
					m_captionBounds.Width += 1;
				}

				if ((borderEdges & BorderEdges.Right) == 0)
					m_captionBounds.Width += 1;

				if ((borderEdges & BorderEdges.Bottom) == 0)
					m_captionBounds.Height += 1;
			}

			// Buttons are square, sized to the bounds height minus 2 but capped at 18; for
			// example, a 22 pixel caption gives 18 and a 16 pixel caption gives 14. x starts 2
			// pixels inside the right edge and moves left by the button width plus 2 for each
			// button placed.
			int x = m_captionBounds.Right - 2;
			int buttonWidth = m_captionBounds.Height - 2;
			if (m_captionBounds.Height > 18)
				buttonWidth = 18;

			captionHeight = m_parentPanel.GetCaptionBarHeight();

			// Close button
			if (m_parentPanel.IsCloseButtonVisible())
			{
				m_closeButton = new CaptionButton();
				m_closeButton.ButtonType = PanelButtonType.CloseButton;
				m_closeButton.ButtonRectangle = new Rectangle(x - buttonWidth - 1, m_captionBounds.Y + 1, buttonWidth, buttonWidth);
				x -= (buttonWidth + 2);

				// Vertical centring uses the panel's caption bar height, not the possibly extended
				// bounds height; for example, height 20 with width 18 shifts the button by
				// (20-18)/2-1 = 0 pixels.
				m_closeButton.ButtonRectangle.Y += (captionHeight - m_closeButton.ButtonRectangle.Height) / 2 - 1;
				m_closeButton.Container = m_parentPanel;
			}
			else
			{
				m_closeButton = null;
			}

			// Auto hide button
			if (m_parentPanel.IsAutoHide())
			{
				m_autoHideButton = new CaptionButton();
				m_autoHideButton.ButtonType = PanelButtonType.AutoHideButton;
				m_autoHideButton.ButtonRectangle = new Rectangle(x - buttonWidth - 1, m_captionBounds.Y + 1, buttonWidth, buttonWidth);
				x -= (buttonWidth + 2);

				m_autoHideButton.ButtonRectangle.Y += (captionHeight - m_autoHideButton.ButtonRectangle.Height) / 2 - 1;
				m_autoHideButton.Container = m_parentPanel;
			}
			else
			{
				m_autoHideButton = null;
			}


			// Size handle
			int captionTextX;
			if (m_parentPanel.ShowDragHandle)
			{
				m_sizeHandle = new CaptionButton();
				m_sizeHandle.ButtonType = PanelButtonType.DragHandle;
				
				// The drag handle is an 8 pixel strip at the left, one pixel taller than the
				// bounds at top and bottom. The text start is 8 whether or not the handle is
				// shown.
				m_sizeHandle.ButtonRectangle = new Rectangle(m_captionBounds.X, m_captionBounds.Y - 1, 8, m_captionBounds.Height + 2);
				captionTextX = 8;
			}
			else
			{
				m_sizeHandle = null;
				captionTextX = 8;
			}

			// Caption list button
			if (m_parentPanel.ShowTabsList)
			{
				buttonWidth++;
				m_captionListButton = new CaptionButton();
				m_captionListButton.ButtonType = PanelButtonType.CaptionButton;
				// The caption list button is one pixel taller than the other buttons and runs from
				// the text start to 2 pixels left of the last placed button, filling the title
				// area. Unlike the others, it is centred on the bounds height.
				m_captionListButton.ButtonRectangle = Rectangle.FromLTRB(m_captionBounds.Left + captionTextX, m_captionBounds.Y + 1, x - 2, m_captionBounds.Top + 1 + buttonWidth);

				
				// Now calculate the caption list button.
				m_captionListButton.ButtonRectangle.Y += (m_captionBounds.Height - m_captionListButton.ButtonRectangle.Height) / 2 - 1;
				m_captionListButton.Container = m_parentPanel;
			}
			else
			{
				m_captionListButton = null;
			}

		}

		private void FireEvent(CaptionButton button)
		{
			if (m_parentPanel != null)
				m_parentPanel.DoPanelButtonClick(button.ButtonType);
		}

		private void BeginDragDropSession(CaptionButton button)
		{
			if (m_parentPanel != null)
				m_parentPanel.DoCaptionButtonClick(button.ButtonRectangle, button.ButtonType);
		}

		private void Initialize()
		{
			CalculateButtons();
		}
		
		internal Rectangle CaptionBounds
		{
            get { return m_captionBounds; }
			set { m_captionBounds = value; }
		}
		
	    /// <summary>
	    /// All rectangles are stored relative to the panel and are offset by (x, y) only for this
	    /// paint. They are shifted back at the end so that hit tests keep using unshifted
	    /// coordinates.
	    /// </summary>
	    internal void Paint(Graphics g, bool hotTrack, int x, int y)
		{
			captionStyle = m_parentPanel.CaptionStyle;
			UIFormatStyle frmCaption = m_parentPanel.GetCaptionFormatStyle(m_parentPanel.ContainsFocus, m_parentPanel.IsFloating(), m_parentPanel.Enabled);
			Font captionFont = m_parentPanel.GetCaptionFont(frmCaption);

			UIPanelManager panelManager = m_parentPanel.PanelManager;

			// Offset by x and y
			m_captionBounds.Offset(x, y);
			if (m_closeButton != null)
				m_closeButton.ButtonRectangle.Offset(x, y);
			if (m_autoHideButton != null)
				m_autoHideButton.ButtonRectangle.Offset(x, y);
			if (m_captionListButton != null)
				m_captionListButton.ButtonRectangle.Offset(x, y);
			if (m_sizeHandle != null)
				m_sizeHandle.ButtonRectangle.Offset(x, y);

			// Without a caption list button, the title is drawn from 4 pixels in to 2 pixels left
			// of the leftmost button; auto-hide is checked last because it sits left of close.
			// With a caption list button, only the background is drawn, since that button covers
			// the title area.
			if (m_captionListButton == null)
			{
				int closeX = m_captionBounds.Right;
				if (m_closeButton != null)
					closeX = m_closeButton.ButtonRectangle.X - 2;
				if (m_autoHideButton != null)
					closeX = m_autoHideButton.ButtonRectangle.X - 2;

				Rectangle r = Rectangle.FromLTRB(m_captionBounds.X + 4, m_captionBounds.Y, closeX, m_captionBounds.Y + captionHeight);

				panelManager.Renderer.DrawPanelCaptionBackground(g, this.captionStyle, m_parentPanel, m_captionBounds, frmCaption);

				UIFormatStyle infoStyle = null;
				// The info text style is fetched only when there is info text; otherwise null is
				// passed to the renderer.
				if (m_parentPanel.InfoText.Length > 0)
					infoStyle = m_parentPanel.GetInfoTextFormatStyle(m_parentPanel.ContainsFocus, m_parentPanel.IsFloating());
				panelManager.Renderer.DrawPanelCaptionForeground(g, this.captionStyle, m_parentPanel, r, captionFont, frmCaption, infoStyle);
			}
			else
			{
				panelManager.Renderer.DrawPanelCaptionBackground(g, this.captionStyle, m_parentPanel, m_captionBounds, frmCaption);
			}

			if (m_parentPanel.IsInLockedGroup)
			{
				panelManager.Renderer.DrawCaptionBorder(g, m_parentPanel, m_captionBounds);
			}

			if (m_closeButton != null)
				this.DrawButton(g, frmCaption, captionFont, m_closeButton, UIPanelManager.GetIcon(0, panelManager.DefaultPanelSettings));

			if (m_autoHideButton != null)
			{
				int imageIndex;
				// The icon index depends on whether the panel is currently auto-hidden.
				if (m_parentPanel.AutoHide)
				{
					imageIndex = m_parentPanel.AutoHideOpenIcon;
				}
				else
				{
					imageIndex = m_parentPanel.AutoHideCloseIcon;
				}

				this.DrawButton(g, frmCaption, captionFont, m_autoHideButton, UIPanelManager.GetIcon(imageIndex, panelManager.DefaultPanelSettings));
			}

			if (m_captionListButton != null)
			{
				this.DrawButton(g, frmCaption, captionFont, m_captionListButton, UIPanelManager.GetIcon(5, panelManager.DefaultPanelSettings));

				// When hot tracking is requested, a border is also drawn around the caption list
				// button.
				if (hotTrack)
				{
					Rectangle captionListButton = m_captionListButton.ButtonRectangle;
					
					panelManager.Renderer.DrawCaptionBorder(g, m_parentPanel, captionListButton);
				}
			}

			if (m_sizeHandle != null)
				panelManager.Renderer.DrawGrabItem(g, m_sizeHandle.ButtonRectangle);

			m_captionBounds.Offset(-x, -y);
			if (m_closeButton != null)
				m_closeButton.ButtonRectangle.Offset(-x, -y);
			if (m_autoHideButton != null)
				m_autoHideButton.ButtonRectangle.Offset(-x, -y);
			if (m_captionListButton != null)
				m_captionListButton.ButtonRectangle.Offset(-x, -y);
			if (m_sizeHandle != null)
				m_sizeHandle.ButtonRectangle.Offset(-x, -y);

		}


		internal CaptionButton SizeHandle
		{
			get { return this.m_sizeHandle; }
		}
		
		/// <summary>
		/// Holds one caption button's type, rectangle and owning control. Its Focused (hovered) and
		/// Captured flags trigger a redraw only when the value actually changes.
		/// </summary>
		internal class CaptionButton
		{
			internal PanelButtonType ButtonType;
			internal Rectangle ButtonRectangle;
			internal Control Container;

			private bool focused;
			internal bool Focused
			{
				get { return focused; }
				set
				{
					if (focused != value)
					{
						focused = value;
						Redraw();
					}
				}
			}

			private bool captured;
			internal bool Captured
			{
				get { return captured; }
				set
				{
					if (captured != value)
					{
						captured = value;
						Redraw();
					}
				}
			}

			internal bool HitTest(int x, int y)
			{
				return ButtonRectangle.Contains(x, y);
			}

			/// <summary>
			/// When the container is a panel with a separate caption control, that whole control is
			/// invalidated too. The button's rectangle on the container is invalidated in every
			/// case.
			/// </summary>
			private void Redraw()
			{
				if (Container != null)
				{
					if (Container is UIPanelBase)
					{
						UIPanelBase panel = Container as UIPanelBase;
						if (panel.ContainerCaptionControl != null)
						{
							panel.ContainerCaptionControl.Invalidate();
						}
					}
					Container.Invalidate(ButtonRectangle);		
				}
			}
		}
	}
}
