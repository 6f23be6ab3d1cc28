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

		private ref Timer aj => ref hoverTimer;
		private ref ButtonBarItem aq => ref pressedItem;
		private ref UnfoldEffect aw => ref inAndOutEffect;
		private ref DragStyle bg => ref dragStyle;
		private ref ImageList bj => ref smallImageList;
		private ref ScrollLocation bk => ref scrollLocation;
		private ref ImageList bl => ref largeImageList;
		private ref SolidBrush bm => ref backBrush;
		internal ref Rectangle bo => ref scrollArea;
		private ref Rectangle itemsArea => ref scrollArea;
		private ref Color bx => ref dropLineColor;
		private ref Brush ce => ref dropLineBrush;
		private ref ToolTip ch => ref toolTip;
		private ref bool cm => ref showToolTips;
		private ref bool? cn => ref customGroupHeaderTransparency;
		private ref Cursor cr => ref dragCursor;
		private ref Point ct => ref mouseDownLocation;
		private ref OwnerDrawnArea cu => ref ownerDrawnArea;
		private ref ThemedArea cv => ref themedAreas;
		private ref ThemedArea useThemes => ref themedAreas;
		internal ref ButtonBarGroupCollection da => ref groups;
		private ref Color dd => ref flatBorderColor;
		private ref ButtonBarItem de => ref itemHit;
		private ref ButtonBarGroup di => ref hotGroup;
		private ref ButtonBarGroup dj => ref dragGroup;
		private ref ButtonBarItem dk => ref selectedItem;
		private ref DragMode dl => ref dragMode;
		private ref AccessibleObject dm => ref accessibilityObject;
		internal ref ButtonBarGroup dp => ref selectedGroup;
		private ref GroupAppearance dq => ref groupAppearance;
		private ref BorderStyle dr => ref borderStyle;
		private ref float dt => ref blendFactor;
		private ref ButtonBarOrientation dv => ref orientation;
		private ref Size dw => ref smallImageSize;
		private ref Size dx => ref largeImageSize;
		private ref ImageDrawMode eo => ref backgroundImageDrawMode;
		private ref SelectionArea ep => ref selectionArea;
		private ref ButtonBarVisualStyleAreas eq => ref visualStyleAreas;
		private ref VisualStyle er => ref visualStyle;
		private ref OfficeColorScheme es => ref officeColorScheme;
		private ref Color et => ref officeCustomColor;
		private ref VisualStyleManager eu => ref visualStyleManager;
		private ref string ev => ref colorScheme;
		private ref JanusColorScheme ew => ref janusColorScheme;
		private ref ItemAppearance ex => ref itemAppearance;
		private ref Color ez => ref blendColor;
		private ref ButtonBarStateStyles fa => ref groupsStateStyles;
		private ref ButtonBarFormatStyle fb => ref groupFormatStyle;
		private ref ButtonBarFormatStyle groupsFormatStyle => ref groupFormatStyle;
		private ref ButtonBarFormatStyle fc => ref groupsBackgroundFormatStyle;
		private ref ButtonBarStateStyles fd => ref itemsStateStyles;
		private ref ButtonBarFormatStyle fe => ref itemFormatStyle;
		private ref ButtonBarFormatStyle itemsFormatStyle => ref itemFormatStyle;
		private ref ButtonBarFormatStyle ff => ref selectedFormatStyle;
		private ref ButtonBarFormatStyle itemsSelectedFormatStyle => ref selectedFormatStyle;
		private ref ButtonBarFormatStyle fg => ref hotFormatStyle;
		private ref ButtonBarFormatStyle itemsHotFormatStyle => ref hotFormatStyle;
		private ref ButtonBarFormatStyle fh => ref groupsHotFormatStyle;
		private ref int fi => ref alpha;
		private ref AlphaMode fj => ref alphaMode;
		private ref TextBox am => ref renameTextBox;
		private ref TextBox editTextBox => ref renameTextBox;
		private ref NavigationPane ak => ref scrollUpPane;
		private ref NavigationPane an => ref scrollDownPane;
		private ref bool bp => ref showGroupHeaders;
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
		private ButtonBarGroup bi;
		private Rectangle bn;
		private bool bq;
		private int br = -1;
		private string bs = "";
		private int bt = -1;
		private string bu = "";
		private int bv = -1;
		private string bw = "";
		private int bz = -1;
		private int ca;
		private int cb;
		private int cc = -1;
		private int cd = -1;
		private bool cf;
		private bool cg;
		private ToolTipWindow ci;
		private bool cj;
		private bool ck;
		private bool cl;
		private bool co = true;
		private int cp = -1;
		private int cq = -1;
		private bool cs = true;
		private Bitmap cw;
		private Bitmap cx;
		private Rectangle cy;
		private bool cz;
		private bool db;
		private bool dc;
		private ButtonBarItem df;
		private ButtonBarItem dg;
		private ItemTextPopup dh;
		private bool dn;
		private bool ds;
		private bool du;
		private SkinShadows dy = new SkinShadows();
		private ButtonBarPainter dz;
		private bool ea;
		private static readonly object eb = new object();
		private static readonly object ec = new object();
		private static readonly object ed = new object();
		private static readonly object ee = new object();
		private static readonly object ef = new object();
		private static readonly object eg = new object();
		private static readonly object eh = new object();
		private static readonly object ei = new object();
		private static readonly object ej = new object();
		private static readonly object ek = new object();
		private static readonly object el = new object();
		private static readonly object em = new object();
		private bool en;
		private Point ey;

		#endregion
	}
}
