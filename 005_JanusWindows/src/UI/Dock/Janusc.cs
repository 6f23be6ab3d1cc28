/*
 * Lays out a panel group so that all its panels share one rectangle and only the current one is
 * brought to the front, with a drop-down menu for switching between them. b places the panels, a
 * and c combine their size limits, and the a, b and c overloads that take a panel handle the
 * caption buttons by acting on the whole group (vp) rather than on that panel. The menuShowing
 * flag links the menu button handler to the painting override, so the button looks pressed while
 * the menu is open.
 */
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock.Internal;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
    internal partial class Janusc : Janusd
    {
        /// <summary>
        /// True only while ShowPanelMenu runs from the menu button handler; the painting override
        /// reads it.
        /// </summary>
        private bool menuShowing;
        internal Janusc(UIPanelGroup group) : base(group)
        {
        }

        /// <summary>
        /// If there is no current panel or it is closed, the first panel is selected, then every
        /// panel is given the same bounds from v(), so the front one covers the rest; with no
        /// current panel it returns before any bounds are set.
        /// </summary>
        internal override void b()
        {
            if (t().Count > 0)
            {
                if (x() == null || x().Closed)
                {
                    j((UIPanelBase)t()[0]);
                }
            }
            if (x() != null)
            {
                x().BringToFront();
            }
            else
            {
                return;
            }
            Rectangle bounds = v();
            foreach (UIPanelBase panel in t())
            {
                panel.Bounds = bounds;
            }
        }
        /// <summary>
        /// Takes the largest minimum in each direction, so every panel fits: minimums (100,50) and
        /// (80,70) give (100,70). With no panels the result is (-1,-1).
        /// </summary>
        internal override Size a()
        {
            int w = -1, h = -1;
            foreach (UIPanelBase p in t())
            {
                Size ms = p.GetMinimumSize();
                if (h < ms.Height)
                {
                    h = ms.Height;
                }
                if (w < ms.Width)
                {
                    w = ms.Width;
                }
            }
            return new Size(w, h);
        }
        /// <summary>
        /// Takes the smallest maximum in each direction, using 0 as "not yet set": maximums
        /// (300,200) and (250,400) give (250,200). With no panels the result is (0,0).
        /// </summary>
        internal override Size c()
        {
            int w = 0, h = 0;
            foreach (UIPanelBase p in t())
            {
                Size ms = p.GetMaximumSize();
                if (h > ms.Height || h == 0)
                {
                    h = ms.Height;
                }
                if (w > ms.Width || w == 0)
                {
                    w = ms.Width;
                }
            }
            return new Size(w, h);
        }

        internal override void d()
        {
            if (x() != null)
            {
                x().aa();
                x().BringToFront();
            }
            vp.Invalidate();
            base.d();
        }

        internal override bool e()
        {
            return true;
        }

        /// <summary>
        /// The close button closes the whole group, not only the given panel.
        /// </summary>
        internal override bool a(UIPanelBase panel)
        {
            vp.Closed = true;
            return true;
        }

        /// <summary>
        /// The flag is set and the panel repainted at once, so the button is drawn pressed during
        /// the ShowPanelMenu call. Clearing it afterwards and repainting again restores the normal
        /// look.
        /// </summary>
        internal override bool a(UIPanelBase panel, Rectangle buttonBounds)
        {
            menuShowing = true;
            panel.Invalidate();
            panel.Update();
            ShowPanelMenu(buttonBounds);
            menuShowing = false;
            panel.Invalidate();
            panel.Update();
            return true;
        }

        /// <summary>
        /// Switches the whole group between floating and docked.
        /// </summary>
        internal override bool c(UIPanelBase panel)
        {
            if (vp.IsFloating)
            {
                vp.DockPanel();
            }
            else
            {
                vp.UndockPanel();
            }
            return true;
        }

        /// <summary>
        /// A new command manager and menu are built on each call, with one command per panel. Each
        /// command holds its panel in Tag, so the CommandClick handler a can tell which panel was
        /// chosen.
        /// </summary>
        private void ShowPanelMenu(Rectangle buttonBounds)
        {
            Janus.Windows.UI.CommandBars.UICommandManager manager = new UICommandManager();
            Janus.Windows.UI.CommandBars.UIContextMenu menu = new UIContextMenu();
            manager.ContextMenus.Add(menu);

            manager.SmallImageSize = vp.PanelManager.a9();

            if (vp.PanelManager.UseThemes)
            {
                menu.UseThemes = InheritableBoolean.True;
            }
            else
            {
                menu.UseThemes = InheritableBoolean.False;
            }

            if (vp.PanelManager.VisualStyle == PanelVisualStyle.Standard)
            {
                menu.VisualStyle = VisualStyle.OfficeXP;
            }
            else
            {
                menu.VisualStyle = VisualStyle.Office2003;
            }

            menu.CommandClick += new Janus.Windows.UI.CommandBars.CommandEventHandler(a);

            // Counter that gives each command a unique key: Panel0, Panel1 and so on.
            int i = 0;
            foreach (UIPanelBase p in t())
            {
                Janus.Windows.UI.CommandBars.UICommand command = new UICommand(string.Concat("Panel", i));
                i++;
                command.Text = p.Text;
                command.Tag = p;
                Janus.Windows.UI.Internal.Janush imageInfo = p.am();
                // An icon wins over an image, and an image wins over an image-list entry. The
                // manager has a single ImageList, so the last panel that uses a list sets it for
                // every command.
                if (imageInfo.d != null)
                {
                    command.Icon = p.Icon;
                }
                else if (imageInfo.c != null)
                {
                    command.Image = p.Image;
                }
                else
                {
                    manager.ImageList = imageInfo.agg;
                    command.ImageIndex = imageInfo.agh;
                }
                // A check mark shows which panel is current.
                if (p == x())
                {
                    command.Checked = InheritableBoolean.True;
                }

                menu.Commands.Add(command);
            }
            // Opens the menu one pixel below the button that was clicked.
            menu.Show(x(), new Point(buttonBounds.X, buttonBounds.Bottom + 1));
        }

        /// <summary>
        /// Returns true after drawing the pressed state while the menu is open. Returning false
        /// leaves the button to the default painting.
        /// </summary>
        internal override bool a(Graphics graphics, Janusn painter)
        {
            if (menuShowing)
            {
                painter.a(graphics, menuShowing);
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the panel and the group have the same auto-hide setting, the group is switched.
        /// Otherwise only the panel is switched, which brings it back into line with the group.
        /// </summary>
        internal override bool b(UIPanelBase panel)
        {
            if (vp.AutoHide == panel.AutoHide)
            {
                vp.AutoHide = !vp.AutoHide;
            }
            else
            {
                panel.AutoHide = !panel.AutoHide;
            }
            if (vp.PanelManager != null)
            {
                vp.PanelManager.av();
            }
            vp.SelectedPanel = panel;
            vp.aa();
            // A panel that is now auto-hidden is not activated.
            if (!panel.AutoHide)
            {
                panel.Activate();
            }
            return true;
        }

        internal override bool k()
        {
            return true;
        }
    }
}
