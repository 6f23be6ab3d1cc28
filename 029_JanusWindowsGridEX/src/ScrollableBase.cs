// The scrolling base control of the grid and the field chooser list. No part of this generation holds it
// (002 and 028 have older versions built on their own private classes); written from its callers.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX
{
	[ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Advanced)]
	public class ScrollableBase : Control
	{
		internal ScrollableBase()
		{
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.Selectable, true);
		}
	}
}
