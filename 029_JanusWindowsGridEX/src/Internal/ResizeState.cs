// The state of a column, column set or card resize: the index of the card column pressed (a, -1 for none),
// the near and far limits of the resize line (b, c) and where the line was last drawn (d, -1 before the first).
namespace Janus.Windows.GridEX.Internal
{
	internal class ResizeState
	{
		internal int a = -1;
		internal int b;
		internal int c;
		internal int d = -1;
	}
}
