// A new tab control: the licence check first, then its pages, elements, styles and layouts, and the settings
// its properties name as their defaults.
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.UI.Tab
{
	public partial class UITab
	{
		public UITab()
		{
			InitComponents();
			SetDefaultValues();
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			pageBorder = PageBorder.All;
			alignment = TabStripAlignment.Top;
			tabDisplay = TabDisplay.ImageAndText;
			textOrientation = TextOrientation.Default;
			showToolTips = true;
			tabOffset = 2;
			controlOffset = 2;
			showTabs = true;
			selectedIndex = -1;
			imageSize = new Size(16, 16);
			useThemes = true;
			sizeMode = TabSizeMode.Normal;
			tabVisualStyle = TabVisualStyle.Light3D;
			showFocusRectangle = true;
			focusOnClick = true;
			flatBorderColor = SystemColors.ControlDark;
			isTabDirty = true;
		}
	}
}
