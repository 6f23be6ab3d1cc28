// The space left around the tabbed MDI groups inside the MDI client (TabbedMdiSettings.WindowPadding),
// read by UIMdiTabGroupManager.PaintBackground.
using System;
using System.ComponentModel;

namespace Janus.Windows.UI.Dock
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class PanelPadding
	{
		[DefaultValue(0)]
		public int Left { get; set; }
		[DefaultValue(0)]
		public int Top { get; set; }
		[DefaultValue(0)]
		public int Right { get; set; }
		[DefaultValue(0)]
		public int Bottom { get; set; }
	}
}
