/*
 * Pairs a screen rectangle with state flags and hit-tests points against it.
 */
using System;
using System.Drawing;

namespace Janus.Windows.EditControls
{
	internal struct HitRegion
	{
		public Rectangle Bounds;
		public bool Hidden, IsHot, IsPressed, IsChecked;

		public bool Contains(int x, int y)
		{
			// Excludes right and bottom edges and ignores the flags.
			return Bounds.Contains(x,y);
		}
	}
}
