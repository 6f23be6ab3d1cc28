/*
 * Lays out, hit-tests and draws the minimize, restore and close buttons that a UICommandBar shows
 * as a group. The three child ButtonItems are built with the command bar as their host, so their
 * state changes go to it and their ParentControl is the bar's control. LayoutButtons has to run
 * before hit testing or drawing, because it places the three squares relative to this item's
 * bounds and sets their enabled and visible flags from the form returned by aG. A click takes two
 * steps: OnMouseDown marks the button under the pointer, and OnMouseUp calls the bar action only
 * if the pointer is still inside it. UpdateHotButton tracks hovering in between, and Draw renders
 * each visible button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    internal class CaptionButtonsItem : CommandButtonItem
    {
        private UICommandBar m_commandBar;

        private ButtonItem m_buttonClose;

        private ButtonItem m_buttonRestore;

        private ButtonItem m_buttonMinimizeBox;

        /// <summary>
        /// Despite its name, this holds the hovered button exposed by HotButton.
        /// </summary>
        private ButtonItem m_captionButtonPressed;

        /// <summary>
        /// Passed to the theme renderer in DrawButton for hot or pressed buttons in styles other
        /// than VS2010.
        /// </summary>
        internal bool m_drawHighlights = true;

        internal CaptionButtonsItem(UICommandBar commandBar)
        {
            this.m_commandBar = commandBar;
            m_buttonMinimizeBox = new ButtonItem(m_commandBar);
            m_buttonClose = new ButtonItem(m_commandBar);
            m_buttonRestore = new ButtonItem(m_commandBar);
        }

        internal bool ShowMinimizeRestore
        {
            get
            {
                // With no form this returns true. Otherwise it returns false when the form has no
                // control box, has neither a minimize nor a maximize box, or uses the None or a
                // tool-window border style.
                if (m_commandBar.aG() != null)
                {
                    if (!this.m_commandBar.aG().ControlBox)
                    {
                        return false;
                    }
                    if (!this.m_commandBar.aG().MinimizeBox && !this.m_commandBar.aG().MaximizeBox)
                    {
                        return false;
                    }
                    switch (this.m_commandBar.aG().FormBorderStyle)
                    {
                        case FormBorderStyle.None:
                        case FormBorderStyle.FixedToolWindow:
                        case FormBorderStyle.SizableToolWindow:
                            return false;
                    }
                }
                return true;
            }
        }

        public UICommandBar CommandBar
        {
            get
            {
                return m_commandBar;
            }
            set
            {
                m_commandBar = value;
            }
        }

        public ButtonItem MinimizeButton
        {
            get
            {
                return m_buttonMinimizeBox;
            }
            set
            {
                m_buttonMinimizeBox = value;
            }
        }

        public ButtonItem CloseButton
        {
            get
            {
                return m_buttonClose;
            }
            set
            {
                m_buttonClose = value;
            }
        }

        public ButtonItem RestoreButton
        {
            get
            {
                return m_buttonRestore;
            }
            set
            {
                m_buttonRestore = value;
            }
        }

        public ButtonItem HotButton
        {
            get
            {
                return m_captionButtonPressed;
            }
            set
            {
                // Acts only on a change. The old button loses both hot and pressed. The new one
                // becomes hot, and pressed only if the mouse is still held on it, so dragging off
                // a held button and back shows it pressed again.
                if (this.m_captionButtonPressed != value)
                {
                    if (m_captionButtonPressed != null)
                    {
                        m_captionButtonPressed.Hot = false;
                        m_captionButtonPressed.Pressed = false;
                    }
                    m_captionButtonPressed = value;
                    if (m_captionButtonPressed != null)
                    {
                        m_captionButtonPressed.Hot = true;
                        if (m_captionButtonPressed.MouseDown)
                        {
                            m_captionButtonPressed.Pressed = true;
                        }
                    }
                }
            }
        }

        public void OnMouseUp(MouseEventArgs e)
        {
            // Each button is checked on its own. Its mouse-down flag is always cleared, but the
            // bar action runs only when the release point lies inside the exact bounds, not the 1
            // px grown area that HitTest uses.
            if (this.m_buttonRestore.MouseDown)
            {
                this.m_buttonRestore.MouseDown = false;
                if (m_buttonRestore.m_bounds.Contains(e.X, e.Y))
                {
                    m_commandBar.aJ();
                }
            }
            if (this.m_buttonMinimizeBox.MouseDown)
            {
                this.m_buttonMinimizeBox.MouseDown = false;
                if (this.m_buttonMinimizeBox.m_bounds.Contains(e.X, e.Y))
                {
                    m_commandBar.aK();
                }
            }
            if (this.m_buttonClose.MouseDown)
            {
                this.m_buttonClose.MouseDown = false;
                if (m_buttonClose.m_bounds.Contains(e.X, e.Y))
                {
                    this.m_commandBar.aI();
                }
            }

        }

        public void OnMouseDown(MouseEventArgs e)
        {
            ButtonItem newPressed = this.HitTest(e.X, e.Y);
            // Disabled buttons ignore the press.
            if (newPressed != null && newPressed.IsEnabled)
            {
                newPressed.Pressed = true;
                newPressed.MouseDown = true;
            }
        }

        public string CaptionButtonToolTipText
        {
            get
            {
                if (HotButton == null || CommandBar == null)
                {
                    return "";
                }
                // These are reference comparisons against the three child buttons.
                if ((object)HotButton == (object)MinimizeButton)
                {
                    return this.m_commandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Minimize];
                }
                if ((object)HotButton == (object)CloseButton)
                {
                    return this.m_commandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Close];
                }
                if ((object)HotButton == (object)RestoreButton)
                {
                    return m_commandBar.CommandManager.BuiltInTexts[CommandsBuiltInText.Restore];
                }
                return "";
            }
        }

        public bool UpdateHotButton(MouseEventArgs e)
        {
            bool changed = false;
            ButtonItem button = this.HitTest(e.X, e.Y);
            // Disabled buttons never become hot. The result is true only when the hovered button
            // changed, so the caller can tell whether the hover target moved.
            if (button != null && !button.IsEnabled)
            {
                button = null;
            }
            if ((object)HotButton != (object)button)
            {
                changed = true;
            }
            HotButton = button;
            return changed;
        }

        public ButtonItem HitTest(int x, int y)
        {
            // Each test rectangle is grown by 1 px per side and invisible buttons are skipped. The
            // order restore, close, minimize decides which button wins where grown rectangles
            // overlap.
            Rectangle rect = m_buttonRestore.m_bounds;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y) && this.m_buttonRestore.IsVisible)
            {
                return m_buttonRestore;
            }
            rect = m_buttonClose.m_bounds;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y) && this.m_buttonClose.IsVisible)
            {
                return m_buttonClose;
            }
            rect = m_buttonMinimizeBox.m_bounds;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y) && m_buttonMinimizeBox.IsVisible)
            {
                return m_buttonMinimizeBox;
            }
            return null;
        }

        public void LayoutButtons(Rectangle rect, bool horizontal, int minX)
        {
            // Squares are 16 px, or 22 px under Office2010.
            int squareSize = 16;
            if (this.m_commandBar != null && this.m_commandBar.D() == VisualStyle.Office2010)
            {
                squareSize = 22;
            }

            if (horizontal)
            {
                // Horizontal layout: the item is right-aligned in rect, the buttons run left to
                // right from its X, clamped at minX, and are centered vertically. Example:
                // rect.Right 200 and width 50 give X=150. A height of 24 with 16 px squares gives
                // y = Y+4, and the buttons start at x = 150, 167 and 184.
                m_bounds.X = rect.Right - this.m_bounds.Width;
                int y = m_bounds.Y + (m_bounds.Height - squareSize) / 2;
                int x = m_bounds.X;
                if (x < minX)
                {
                    x = minX;
                }
                m_buttonMinimizeBox.m_bounds = new Rectangle(x, y, squareSize, squareSize);
                x += squareSize + 1;
                m_buttonRestore.m_bounds = new Rectangle(x, y, squareSize, squareSize);
                x += squareSize + 1;
                m_buttonClose.m_bounds = new Rectangle(x, y, squareSize, squareSize);
            }
            else
            {
                // Vertical layout: the item is bottom-aligned, the buttons are stacked top to
                // bottom and centered horizontally, and minX is the lower limit for y here.
                m_bounds.Y = rect.Bottom - m_bounds.Height;
                int y = m_bounds.Y;
                int x = m_bounds.X + (m_bounds.Width - squareSize) / 2;
                if (y < minX)
                {
                    y = minX;
                }
                m_buttonMinimizeBox.m_bounds = new Rectangle(x, y, squareSize, squareSize);
                y += squareSize + 1;
                m_buttonRestore.m_bounds = new Rectangle(x, y, squareSize, squareSize);
                y += squareSize + 1;
                m_buttonClose.m_bounds = new Rectangle(x, y, squareSize, squareSize);
            }
            // With no control box all three buttons are disabled. Otherwise close and restore are
            // enabled and minimize follows MinimizeBox. Minimize and restore are hidden when
            // ShowMinimizeRestore is false, and no button is made visible again here.
            if (m_commandBar.aG() != null)
            {
                Form form = this.CommandBar.aG();
                if (!form.ControlBox)
                {
                    this.m_buttonClose.IsEnabled = false;
                    this.m_buttonRestore.IsEnabled = false;
                    this.m_buttonMinimizeBox.IsEnabled = false;
                }
                else
                {
                    m_buttonClose.IsEnabled = true;
                    if (!form.MinimizeBox)
                    {
                        this.m_buttonMinimizeBox.IsEnabled = false;
                    }
                    else
                    {
                        this.m_buttonMinimizeBox.IsEnabled = true;
                    }
                    m_buttonRestore.IsEnabled = true;
                    if (!this.ShowMinimizeRestore)
                    {
                        m_buttonMinimizeBox.IsVisible = false;
                        m_buttonRestore.IsVisible = false;
                    }
                }
            }
        }

        internal void Draw(Graphics g, JNSCM themeRender, UIStateStyles stateStyles, VisualStyle style, Color borderColor)
        {
            Image image = null;
            if (this.m_buttonMinimizeBox.IsVisible)
            {
                // With Office2010 and a renderer, each button is drawn by a single renderer call.
                // Otherwise DrawButton paints the background and then the glyph image from JNSCB
                // is drawn over it, with borderColor passed along.
                if (style == VisualStyle.Office2010 && themeRender != null)
                {
                    themeRender.c(g, this.m_buttonMinimizeBox.m_bounds, m_buttonMinimizeBox.Hot, this.m_buttonMinimizeBox.Pressed);
                }
                else
                {
                    this.DrawButton(g, m_buttonMinimizeBox, themeRender, stateStyles, style);
                    image = JNSCB.a(PanelGlyphs.H());
                    if (image != null)
                    {
                        JNSCB.a(g, image, m_buttonMinimizeBox.m_bounds, borderColor);
                    }
                }
            }
            if (m_buttonRestore.IsVisible)
            {
                if (style == VisualStyle.Office2010 && themeRender != null)
                {
                    themeRender.d(g, this.m_buttonRestore.m_bounds, m_buttonRestore.Hot, this.m_buttonRestore.Pressed);
                }
                else
                {
                    this.DrawButton(g, m_buttonRestore, themeRender, stateStyles, style);
                    image = JNSCB.a(PanelGlyphs.L());
                    if (image != null)
                    {
                        JNSCB.a(g, image, m_buttonRestore.m_bounds, borderColor);
                    }
                }
            }
            if (this.m_buttonClose.IsVisible)
            {
                if (style == VisualStyle.Office2010 && themeRender != null)
                {
                    themeRender.e(g, this.m_buttonClose.m_bounds, m_buttonClose.Hot, this.m_buttonClose.Pressed);
                    // Close is drawn last, so returning here ends drawing.
                    return;
                }
                else
                {
                    this.DrawButton(g, m_buttonClose, themeRender, stateStyles, style);
                    image = JNSCB.a(PanelGlyphs.i());
                    if (image != null)
                    {
                        JNSCB.a(g, image, m_buttonClose.m_bounds, borderColor);
                    }
                    return;
                }
            }
        }

        internal UIFormatStyle GetFormatStyle(UIStateStyles stateStyles, bool hot, bool pressed, bool enabled)
        {
            // A disabled command bar forces the disabled look on every button.
            if (!m_commandBar.Enabled)
            {
                enabled = false;
            }

            // Starts from a new UIFormatStyle built from the base style. At most one state style
            // is then passed to a and the result is kept, chosen in the order disabled, pressed
            // and hot, pressed, hot. Example: pressed but not hot (pointer dragged off) uses
            // SelectedFormatStyle.
            UIFormatStyle formatStyle = new UIFormatStyle(stateStyles.FormatStyle);
            if (!enabled)
            {
                formatStyle = formatStyle.a(stateStyles.DisabledFormatStyle);
            }
            else if (pressed && hot)
            {
                formatStyle = formatStyle.a(stateStyles.PressedFormatStyle);
            }
            else if (pressed)
            {
                formatStyle = formatStyle.a(stateStyles.SelectedFormatStyle);
            }
            else if (hot)
            {
                formatStyle = formatStyle.a(stateStyles.HotFormatStyle);
            }
            return formatStyle;
        }

        private void DrawButton(Graphics g, ButtonItem button, JNSCM themeRender, UIStateStyles stateStyles, VisualStyle style)
        {
            // Theme path: when JNSCB.a(style) is false the renderer draws every state. When it is
            // true, only hot or pressed buttons get a background.
            if (themeRender != null && !JNSCB.a(style))
            {
                themeRender.b(g, button.m_bounds, button.IsEnabled, button.Hot, button.Pressed, false);
            }

            else if (themeRender != null)
            {
                if (button.Hot || button.Pressed)
                {
                    if (style == VisualStyle.VS2010)
                    {
                        themeRender.a(g, button.m_bounds, button.Hot, button.Pressed, button.IsEnabled, true, false);
                    }
                    else
                    {
                        themeRender.c(g, button.m_bounds, button.Hot, button.Pressed, button.IsEnabled, true, m_drawHighlights);
                    }
                }
            }
            else
            {
                // With no renderer, the background is painted from a computed format style.
                // Standard gets a raised or sunken border in the style's back color, falling back
                // to the bar's lq. Other styles outline only hot or pressed buttons.
                UIFormatStyle formatStyle = GetFormatStyle(stateStyles, button.Hot, button.Pressed, button.IsEnabled);
                JNSCB.a(g, formatStyle, m_bounds, button.m_bounds);
                if (style == VisualStyle.Standard)
                {
                    Color borderColor = formatStyle.BackColor;
                    if (borderColor.IsEmpty)
                    {
                        borderColor = m_commandBar.lq;
                    }
                    if (!button.Pressed)
                    {
                        JNSCB.a(g, borderColor, button.m_bounds, BorderStyle.Raised);
                    }
                    else
                    {
                        JNSCB.a(g, borderColor, button.m_bounds, BorderStyle.Sunken);
                    }
                }
                else if (button.Hot || button.Pressed)
                {
                    Pen pen = new Pen(formatStyle.a(button.Hot, button.Pressed, this.m_commandBar.z()));
                    JNSCB.a(g, pen, button.m_bounds);
                    pen.Dispose();
                    pen = null;
                }
                // This format style is built anew on every call, so it is released here.
                formatStyle.DisposeInternal();
            }
        }

    }
}
