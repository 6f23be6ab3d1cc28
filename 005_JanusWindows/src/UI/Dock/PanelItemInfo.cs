/*
 * Pairs a panel with a bounds rectangle, exposing Location and Height as parts of that rectangle.
 */
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
    internal class PanelItemInfo
    {
        private UIPanelBase panel;
        private Rectangle bounds;

        internal UIPanelBase Panel
        {
            get { return panel; }
        }

        internal Point Location
        {
            get { return bounds.Location; }
            // Because bounds is a field, this changes the stored rectangle in place; Height's
            // setter likewise leaves X, Y and Width untouched.
            set { bounds.Location = value; }
        }

        internal int Height
        {
            get { return bounds.Height; }
            set { bounds.Height = value; }
        }

        internal Rectangle Bounds
        {
            get { return bounds; }
            set { bounds = value; }
        }

        internal void Draw(Graphics graphics, Rectangle clipBounds)
        {
        }
    }
}
