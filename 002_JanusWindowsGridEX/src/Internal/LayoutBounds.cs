/*
 * Groups left, top, right, bottom, width and height values with an Owner and an index.
 */
namespace Janus.Windows.GridEX.Internal
{
	internal class LayoutBounds
	{
		private int left;

		private int top;

		private int right;

		private int bottom;

		private int width;

		private int height;

		internal Janusag Owner;

		private int index;
	}
}
