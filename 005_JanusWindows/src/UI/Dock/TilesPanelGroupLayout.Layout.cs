// The tile layout's pass: the visible panels lie side by side (HorizontalTiles) or one under the other
// (VerticalTiles) over the group's display area, each taking its share of the panels' TileSize, with a
// splitter (wg) between neighbours that the user drags.
using System;
using System.Collections;
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
    internal partial class TilesPanelGroupLayout
    {
        internal override void RefreshGroupLayout()
        {
            if (panelGroup == null)
                return;
            ArrayList panels = VisiblePanels;
            if (panels.Count == 0)
            {
                wg = null;
                panelGroup.Invalidate();
                return;
            }
            // With no display area yet there is nothing to measure; the panels keep their sizes.
            Rectangle area = DisplayRectangle;
            if (area.Width <= 0 || area.Height <= 0)
                return;
            int splitterSize = panelGroup.SizingBarSize;
            int available = Math.Max(0, (IsHorizontal() ? area.Width : area.Height) - splitterSize * (panels.Count - 1));
            long total = 0;
            foreach (UIPanelBase panel in panels)
            {
                if (panel.TileSize <= 0)
                    panel.TileSize = Math.Max(1, IsHorizontal() ? panel.Width : panel.Height);
                total += panel.TileSize;
            }

            DetachPanelEvents();
            TilesPanelGroupLayout.TileSplitter[] splitters = new TilesPanelGroupLayout.TileSplitter[panels.Count - 1];
            int position = IsHorizontal() ? area.Left : area.Top;
            int used = 0;
            for (int i = 0; i < panels.Count; i++)
            {
                UIPanelBase panel = (UIPanelBase)panels[i];
                int length = i == panels.Count - 1 ? available - used : (int)(available * panel.TileSize / total);
                used += length;
                panel.Bounds = IsHorizontal()
                    ? new Rectangle(position, area.Top, length, area.Height)
                    : new Rectangle(area.Left, position, area.Width, length);
                position += length;
                if (i < panels.Count - 1)
                {
                    Rectangle bar = IsHorizontal()
                        ? new Rectangle(position, area.Top, splitterSize, area.Height)
                        : new Rectangle(area.Left, position, area.Width, splitterSize);
                    splitters[i] = new TilesPanelGroupLayout.TileSplitter(bar, panel, (UIPanelBase)panels[i + 1]);
                    position += splitterSize;
                }
            }
            wg = splitters;
            AttachPanelEvents();
            panelGroup.Invalidate();
        }
    }
}
