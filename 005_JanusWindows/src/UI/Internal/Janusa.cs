/*
 * Manages the restore, minimize and close Januso objects of one UICommandBar and turns mouse input
 * into bar commands. Mouse moves go through c(e), which hit-tests with a(x, y) and moves the hot
 * button via b(Januso). Mouse down, through a(e), marks the button under the cursor with agl.
 * Mouse up, through b(e), clears agl and calls be, az or bu on the bar only if the release lands
 * inside that button's agp. The drawing method a(graphics, ...) paints each button's background
 * through DrawButton and then its bitmap. It picks between a renderer path and a UIStateStyles
 * path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Represents the caption buttons of a command bar.
    /// </summary>
    internal class Janusa : Janusl
    {
        #region ***** Variables privadas *****
        /// <summary>
        /// Forwarded as the last argument to the renderer when an Office2003 button is drawn hot or
        /// pressed. It is true unless other code changes it.
        /// </summary>
        internal bool ajr = true;
        private Janus.Windows.UI.CommandBars.UICommandBar commandBar = null;
        private Januso minimizeButton = null;
        private Januso closeButton = null;
        private Januso restoreButton = null;
        /// <summary>
        /// Null while the mouse is over none of the buttons. Change it only through b(Januso),
        /// which keeps the e/f calls on the old and new button in step.
        /// </summary>
        private Januso hotButton = null;
        #endregion

        #region ***** Constructores *****
        /// <summary>
        /// All three buttons exist from construction on, and the hit-test, mouse and draw methods
        /// dereference them without null checks. The setters must therefore never be given null.
        /// </summary>
        internal Janusa(Janus.Windows.UI.CommandBars.UICommandBar commandBar) : base()
        {
            this.commandBar = commandBar;
            this.restoreButton = new Januso(this.commandBar);
            this.minimizeButton = new Januso(this.commandBar);
            this.closeButton = new Januso(this.commandBar);
        }
        #endregion

        #region ***** Propiedades *****
        /// <summary>
        /// Returns the command bar that owns the buttons.
        /// </summary>
        public Janus.Windows.UI.CommandBars.UICommandBar b()
        {
            return this.commandBar;
        }
        /// <summary>
        /// Only the field changes here. The three buttons keep the bar they were constructed with.
        /// </summary>
        public void a(Janus.Windows.UI.CommandBars.UICommandBar bar)
        {
            this.commandBar = bar;
        }

        /// <summary>
        /// Returns the minimize button.
        /// </summary>
        public Januso c()
        {
            return this.minimizeButton;
        }
        /// <summary>
        /// Sets the minimize button.
        /// </summary>
        public void d(Januso button)
        {
            this.minimizeButton = button;
        }

        /// <summary>
        /// Returns the close button.
        /// </summary>
        public Januso d()
        {
            return this.closeButton;
        }
        /// <summary>
        /// Sets the close button.
        /// </summary>
        public void a(Januso button)
        {
            this.closeButton = button;
        }

        /// <summary>
        /// Returns the restore button.
        /// </summary>
        public Januso e()
        {
            return this.restoreButton;
        }
        /// <summary>
        /// Sets the restore button.
        /// </summary>
        public void c(Januso button)
        {
            this.restoreButton = button;
        }

        /// <summary>
        /// Returns which button has focus.
        /// </summary>
        public Januso a()
        {
            return this.hotButton;
        }
        /// <summary>
        /// Sets which button has focus.
        /// </summary>
        public void b(Januso button)
        {
            // Nothing happens when the same button is set again, so repeated mouse moves over one
            // button do not repeat the calls. The old button always gets e(false) and f(false).
            // The new one gets f(true) only if its agl is still set, which restores the pressed
            // look when the mouse returns onto a button held down since mouse down.
            if (this.hotButton != button)
            {
                if (this.hotButton != null)
                {
                    this.hotButton.e(false);
                    this.hotButton.f(false);
                }
                this.hotButton = button;
                if (this.hotButton != null)
                {
                    this.hotButton.e(true);
                    if (this.hotButton.agl)
                    {
                        this.hotButton.f(true);
                    }
                }
            }
        }
        #endregion

        #region ***** Metodos Publicos *****
        /// <summary>
        /// Releases the pressed state and runs the action of the button under the mouse.
        /// </summary>
        public void b(System.Windows.Forms.MouseEventArgs e)
        {
            //Restore Button
            if (this.restoreButton.agl)
            {
                // Clearing agl before the hit test means one press produces at most one command. A
                // release outside agp cancels it without side effects. Each button is checked
                // separately, so only the button whose agl is set can act.
                this.restoreButton.agl = false;
                if (this.restoreButton.agp.Contains(e.X, e.Y))
                {
                    this.commandBar.be();
                }
            }

            //Minimize Button
            if (this.minimizeButton.agl)
            {
                this.minimizeButton.agl = false;
                if (this.minimizeButton.agp.Contains(e.X, e.Y))
                {
                    this.commandBar.az();
                }
            }

            //Close Button
            if (this.closeButton.agl)
            {
                this.closeButton.agl = false;
                if (this.closeButton.agp.Contains(e.X, e.Y))
                {
                    this.commandBar.bu();
                }
            }
        }

        /// <summary>
        /// Assigns the pressed state when the mouse is down on the button.
        /// </summary>
        public void a(System.Windows.Forms.MouseEventArgs e)
        {
            // a(x, y) tests an agp grown by one pixel, but the release test in b(e) uses agp
            // itself. A press and release both on that one-pixel margin therefore marks the button
            // and then runs no command.
            Januso button = this.a(e.X, e.Y);
            if (button != null)
            {
                button.f(true);
                button.agl = true;
            }
        }

        /// <summary>
        /// Returns the ToolTip for the current button that has focus.
        /// </summary>
        public string f()
        {
            // Returns "" when no button is hot or no bar is set. Otherwise the hot button is
            // matched by reference against the three buttons, and the matching CommandsBuiltInText
            // key is looked up in the bar's CommandManager.BuiltInTexts.
            if (this.a() == null || this.b() == null)
            {
                return "";
            }
            if (this.a() == this.c())
            {
                return this.b().CommandManager.BuiltInTexts[CommandsBuiltInText.Minimize];
            }
            if (this.a() == this.d())
            {
                return this.b().CommandManager.BuiltInTexts[CommandsBuiltInText.Close];
            }
            if (this.a() == this.e())
            {
                return this.b().CommandManager.BuiltInTexts[CommandsBuiltInText.Restore];
            }
            return "";
        }

        /// <summary>
        /// Updates the button under the mouse and returns whether it changed.
        /// </summary>
        public bool c(System.Windows.Forms.MouseEventArgs e)
        {
            // res compares the new hit with the current hot button, including null on either side.
            // For example, moving from the close button to empty space gives btn = null, which
            // differs from close, so the method returns true and hotButton becomes null.
            bool res = false;
            Januso btn = a(e.X, e.Y);
            if (btn != this.a())
            {
                res = true;
            }
            // b(btn) runs even when nothing changed, and it then returns at once because of its
            // own equality check.
            this.b(btn);
            return res;
        }

        /// <summary>
        /// Returns the button at the given position, if any.
        /// </summary>
        public Januso a(int x, int y)
        {
            // Rectangle is a struct, so Inflate changes only this local copy and agp stays as it
            // is. Inflate(1, 1) grows each side by one pixel: a 16×14 agp at (100, 2) is tested as
            // 18×16 at (99, 1). Buttons are checked in the order restore, close, minimize, so the
            // first match wins where the grown rectangles overlap.
            System.Drawing.Rectangle rect = restoreButton.agp;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y))
            {
                return restoreButton;
            }
            rect = closeButton.agp;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y))
            {
                return closeButton;
            }
            rect = minimizeButton.agp;
            rect.Inflate(1, 1);
            if (rect.Contains(x, y))
            {
                return minimizeButton;
            }
            return null;
        }

        /// <summary>
        /// Draws the buttons.
        /// </summary>
        internal void a(System.Drawing.Graphics graphics, Janust renderer, UIStateStyles styles, VisualStyle visualStyle, Color imageColor)
        {
            // Each button's background is painted before its bitmap so the glyph lands on top. A
            // bitmap that Janusf.a does not return (null) is skipped, leaving just the background.
            // Buttons are drawn in the order minimize, restore, close.
            this.DrawButton(graphics, this.minimizeButton, renderer, styles, visualStyle);
            Image image3 = Janusf.a("Minimize.bmp");
            if (image3 != null)
            {
                Janusf.a(graphics, image3, this.minimizeButton.agp, imageColor);
            }
            this.DrawButton(graphics, this.restoreButton, renderer, styles, visualStyle);
            image3 = Janusf.a("Restore.bmp");
            if (image3 != null)
            {
                Janusf.a(graphics, image3, this.restoreButton.agp, imageColor);
            }
            this.DrawButton(graphics, this.closeButton, renderer, styles, visualStyle);
            image3 = Janusf.a("Close.bmp");
            if (image3 != null)
            {
                Janusf.a(graphics, image3, this.closeButton.agp, imageColor);
            }
        }
        #endregion

        #region ***** Metodos Privadas *****
        /// <summary>
        /// A disabled bar overrides the enabled argument. The checks run in priority order:
        /// disabled, then pushed and hot, then pushed alone, then hot alone. For example, pushed =
        /// true and hot = false selects SelectedFormatStyle. With no flag set, the result is a new
        /// UIFormatStyle built from styles.FormatStyle alone.
        /// </summary>
        internal UIFormatStyle a(UIStateStyles styles, bool hot, bool pushed, bool enabled)
        {
            if (!((Control)this.commandBar).Enabled)
            {
                enabled = false;
            }
            UIFormatStyle uiformatstyle = new UIFormatStyle(styles.FormatStyle);
            if (!enabled)
            {
                uiformatstyle = uiformatstyle.a(styles.DisabledFormatStyle);
            }
            else if (pushed && hot)
            {
                uiformatstyle = uiformatstyle.a(styles.PressedFormatStyle);
            }
            else if (pushed)
            {
                uiformatstyle = uiformatstyle.a(styles.SelectedFormatStyle);
            }
            else if (hot)
            {
                uiformatstyle = uiformatstyle.a(styles.HotFormatStyle);
            }
            return uiformatstyle;
        }

        private void DrawButton(System.Drawing.Graphics graphics, Januso button, Janust renderer, UIStateStyles styles, VisualStyle visualStyle)
        {
            // There are three paths. A renderer with any style but Office2003 always draws, using
            // flags built by Janusf.b. A renderer with Office2003 draws only while m() or l() is
            // true, and draws nothing otherwise. With no renderer, the styles-based branch below
            // runs.
            if (renderer != null && visualStyle != VisualStyle.Office2003)
            {
                int flags = Janusf.b(true, button.m(), button.l());
                renderer.a(graphics, button.agp, flags, false, System.Drawing.Rectangle.Empty);
                return;
            }
            if (renderer != null)
            {
                if (button.m() || button.l())
                {
                    renderer.a(graphics, button.agp, button.m(), button.l(), true, true, this.ajr);
                    return;
                }
            }
            else
            {
                UIFormatStyle uiformatstyle = this.a(styles, button.m(), button.l(), true);
                // this.agp comes from the Janusl base, and button.agp is the button's own
                // rectangle. Both are passed with the merged style.
                Janusf.a(graphics, uiformatstyle, this.agp, button.agp);
                if (visualStyle == VisualStyle.Standard)
                {
                    Color color = uiformatstyle.BackColor;
                    // An empty BackColor from the merged styles falls back to the bar's aqn, so
                    // the 3D border always gets a color.
                    if (color.IsEmpty)
                    {
                        color = this.commandBar.aqn;
                    }
                    // The Standard style draws a Raised border unless l() is true, in which case
                    // it draws a Sunken one.
                    if (!button.l())
                    {
                        Janusf.a(graphics, color, System.Drawing.SystemColors.ControlDark, button.agp, BorderStyle.Raised);
                    }
                    else
                    {
                        Janusf.a(graphics, color, System.Drawing.SystemColors.ControlDark, button.agp, BorderStyle.Sunken);
                    }
                }
                else if (button.m() || button.l())
                {
                    // Other styles without a renderer outline the button only while m() or l() is
                    // true. The pen is disposed right after use because it is created for each
                    // call.
                    System.Drawing.Pen pen = new Pen(uiformatstyle.a(button.m(), button.l()));
                    Janusf.a(graphics, pen, button.agp);
                    pen.Dispose();
                    pen = null;
                }
                uiformatstyle.ab();
            }
        }
        #endregion
    }
}
