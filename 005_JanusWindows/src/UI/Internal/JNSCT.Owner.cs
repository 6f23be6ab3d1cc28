using System.Drawing;
using Janus.Windows.Common;
using Janus.Windows.UI.CommandBars;

namespace Janus.Windows.UI.Internal
{
	// The menu's colours come from its owner; as a drop target of dragged commands it answers through its
	// own drag-handle test (c), end of feedback (c) and item lookup (d).
	internal partial class JNSCT
	{
		OfficeColorScheme JNSK.OfficeColorScheme
		{
			get { return cao.OfficeColorScheme; }
		}

		Color JNSK.OfficeCustomColor
		{
			get { return cao.OfficeCustomColor; }
		}

		bool JNSY.b(int x, int y) { return c(x, y); }

		void JNSY.f(Point screen) { c(screen); }

		JNSCK JNSY.g(Point screen) { return d(screen); }
	}
}
