// The state of a panel button (caption, tab, auto-hide, scroll),
// which test single states and also combine them as flags (a selected tab that is also hot).
using System;

namespace Janus.Windows.UI.Dock
{
	[Flags]
	internal enum ButtonState
	{
		None = 0,
		Normal = 1,
		Hot = 2,
		Pressed = 4,
		Selected = 8,
		Disabled = 16
	}
}
