/*
 * Pairs a rectangle with four boolean flags and hit-tests points against that rectangle.
 */
using System;
using System.Drawing;


namespace Janus.Windows.GridEX.Internal
{
	internal struct GridRegion
	{
		public Rectangle Bounds;
		public bool Flag1;
		public bool Flag2;
		public bool Flag3;
		public bool Flag4;
		public bool Contains(int x, int y)
		{
			// Left and top edges count as inside; right and bottom edges do not.
			return Bounds.Contains(x, y);
		}
	}
}
