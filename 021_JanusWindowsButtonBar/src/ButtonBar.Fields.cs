// The fields that the other ButtonBar.*.cs pieces use under their own names. A name that means a
// field ButtonBar.cs declares is a reference to that field; the others are declared here, one meaning each.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.ButtonBar.Internal;
using Janus.Windows.Common;
using Timer = System.Windows.Forms.Timer;

namespace Janus.Windows.ButtonBar
{
	public partial class ButtonBar
	{
		#region Other names of the fields of ButtonBar.cs

		private ref Rectangle itemsArea => ref scrollArea;
		private ref ThemedArea useThemes => ref themedAreas;
		private ref ButtonBarFormatStyle groupsFormatStyle => ref groupFormatStyle;
		private ref ButtonBarFormatStyle itemsFormatStyle => ref itemFormatStyle;
		private ref ButtonBarFormatStyle itemsSelectedFormatStyle => ref selectedFormatStyle;
		private ref ButtonBarFormatStyle itemsHotFormatStyle => ref hotFormatStyle;
		private ref TextBox editTextBox => ref renameTextBox;
		private ref ButtonBarGroup hoverGroup => ref hotGroup;
		private ref ButtonBarStateStyles itemsStateStyles => ref floatingFormatStyle;
		private ref ButtonBarStateStyles groupsStateStyles => ref groupsBackgroundStates;

		#endregion

		#region Fields of the slices

		private static readonly object ax = new object();
		private NavigationPane scrollUpPane;
		private NavigationPane scrollDownPane;
		private ButtonBarFormatStyle groupsHotFormatStyle;
		private AlphaMode fk;
		private AlphaMode fl;
		private bool showGroupHeaders = true;
		private bool ap;
		private bool bc;
		private bool bd;
		private bool be;
		private bool bf;
		private bool bh = true;
		private ButtonBarGroup dragHoverGroup;
		private Rectangle bn;
		private bool bq;
		private int defaultGroupImageIndex = -1;
		private string defaultGroupImageKey = "";
		private int defaultItemSmallImageIndex = -1;
		private string defaultItemSmallImageKey = "";
		private int defaultItemLargeImageIndex = -1;
		private string defaultItemLargeImageKey = "";
		private int dropLinePosition = -1;
		private int ca;
		private int cb;
		private int highlightedItemIndex = -1;
		private int highlightedGroupIndex = -1;
		private bool cf;
		private bool cg;
		private ToolTipWindow toolTipWindow;
		private bool cj;
		private bool scrollUpPaneState;
		private bool scrollDownPaneState;
		private bool co = true;
		private int tipItemIndex = -1;
		private int tipGroupIndex = -1;
		private bool cs = true;
		private Bitmap currentLayoutBitmap;
		private Bitmap newLayoutBitmap;
		private Rectangle cy;
		private bool cz;
		private bool itemsMeasured;
		private bool groupsMeasured;
		private ButtonBarItem anchorItem;
		private ButtonBarItem focusedItem;
		private ItemTextPopup itemTextPopup;
		private bool dn;
		private bool ds;
		private bool du;
		private SkinShadows skinShadows = new SkinShadows();
		private ButtonBarPainter painter;
		private bool ea;
		private static readonly object EventSelectingGroup = new object();
		private static readonly object EventGroupSelected = new object();
		private static readonly object EventSelectingItem = new object();
		private static readonly object EventItemSelected = new object();
		private static readonly object EventGroupRenamed = new object();
		private static readonly object EventItemRenamed = new object();
		private static readonly object EventDrawButtonBarArea = new object();
		private static readonly object EventLayoutLoad = new object();
		private static readonly object EventCurrentLayoutChanged = new object();
		private static readonly object EventCurrentLayoutChanging = new object();
		private bool en;
		private Point ey;

		#endregion
	}
}
