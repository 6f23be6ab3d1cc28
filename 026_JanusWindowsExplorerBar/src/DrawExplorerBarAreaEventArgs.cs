using System;
using System.Drawing;

namespace Janus.Windows.ExplorerBar
{
	/// <summary>
	/// Passed in the DrawExplorerBarArea event: the area of the control being painted, its bounds and the graphics
	/// to paint it with. Set Handled to skip the control's own painting of the area.
	/// </summary>
	public class DrawExplorerBarAreaEventArgs : EventArgs
	{
		private Graphics graphics;
		private ExplorerBar explorerBar;
		private ExplorerBarArea area;
		private Rectangle bounds;
		private object element;
		private bool handled;

		internal DrawExplorerBarAreaEventArgs(Graphics graphics, ExplorerBar explorerBar, ExplorerBarArea area, Rectangle bounds, object element)
		{
			this.graphics = graphics;
			this.explorerBar = explorerBar;
			this.area = area;
			this.bounds = bounds;
			this.element = element;
		}

		public Graphics Graphics
		{
			get { return this.graphics; }
		}

		public ExplorerBar ExplorerBar
		{
			get { return this.explorerBar; }
		}

		public ExplorerBarArea Area
		{
			get { return this.area; }
		}

		public Rectangle Bounds
		{
			get { return this.bounds; }
		}

		/// <summary>
		/// The group painted, or the group of the item painted; null for the background and the border.
		/// </summary>
		public ExplorerBarGroup Group
		{
			get
			{
				ExplorerBarItem item = this.element as ExplorerBarItem;
				if (item != null)
				{
					return item.Group;
				}
				return this.element as ExplorerBarGroup;
			}
		}

		public ExplorerBarItem Item
		{
			get { return this.element as ExplorerBarItem; }
		}

		public bool Handled
		{
			get { return this.handled; }
			set { this.handled = value; }
		}
	}
}
