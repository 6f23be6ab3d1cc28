/*
 * Holds one UIPanelBase together with a rectangle. Location, Height and Bounds all read and write
 * the same _bounds field, so setting Location or Height changes only that part of the rectangle
 * and leaves the rest as it was.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using Janus.Windows.UI.Internal;

namespace Janus.Windows.UI.Dock
{
	internal class DockPanelItem
	{
		private UIPanelBase _panel;
		private Rectangle _bounds;

		internal DockPanelItem(UIPanelBase panel)
		{
			_panel = panel;
			Initialize();
		}

		private void Initialize()
		{}

		internal UIPanelBase Panel
		{
			get { return _panel; }
		}

		internal Point Location
		{
			get { return _bounds.Location; }
			set { _bounds.Location = value; }
		}
		internal int Height
		{
			get { return _bounds.Height; }
			set { _bounds.Height = value; }
		}
		internal Rectangle Bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}
		
		internal void Draw(Graphics g, Rectangle rectangle)
		{}
	}
}
