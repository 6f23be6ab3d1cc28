// Types of fields that ButtonBar.cs declares (displayedItems, hiddenItems, toolTipInfo, dragHelper,
// metrics, scroller) and that no code reads or writes beyond the declaration; they hold nothing.
namespace Janus.Windows.ButtonBar
{
	internal class ButtonBarItemList
	{
	}

	internal class ButtonBarToolTipInfo
	{
	}

	internal class ItemDragHelper
	{
	}

	internal class ButtonBarMetrics
	{
	}

	internal class GroupScroller
	{
	}
}
