/*
 * The fields the partial files .2 to .5 and v3 use under their short names, declared nowhere in the parts,
 * each with the one meaning all its uses give it, and the owner interface's member.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.ExplorerBar.Design;

namespace Janus.Windows.ExplorerBar
{
	public partial class ExplorerBar
	{
		/// <summary>
		/// The control's own vertical scroll bar.
		/// </summary>
		internal ExplorerBarScrollBar jr;

		/// <summary>
		/// The client area left inside the border, where groups are laid out.
		/// </summary>
		internal Rectangle lf;

		/// <summary>
		/// The border control kept over the client area, and its border width.
		/// </summary>
		private ItemsContainerControl jx;
		private int jy;

		/// <summary>
		/// The painter of the standard look, created on demand and released after painting.
		/// </summary>
		internal JNSQ mn;

		/// <summary>
		/// The colour set of the current visual style and Office 2007 scheme.
		/// </summary>
		internal JNSP jw;

		/// <summary>
		/// mh blocks reentry into the layout pass; ln, mo and me are the flags the pass clears and sets.
		/// </summary>
		private bool mh;
		private bool ln;
		private bool mo;
		private bool me;

		#region Short names of the fields in ExplorerBar.cs
		// The slices .2 to .5 and v3 read and write these fields of ExplorerBar.cs under short names.

		private Form mf { get { return this.parentForm; } set { this.parentForm = value; } }
		private ExplorerBarItem nf { get { return this.activeItem; } set { this.activeItem = value; } }
		private ExplorerBarGroup ng { get { return this.activeGroup; } set { this.activeGroup = value; } }
		private ExplorerBarItem nh { get { return this.hotItem; } set { this.hotItem = value; } }
		private ExplorerBarGroupCollection lh { get { return this.groups; } }
		private int mt { get { return this.defaultItemImageIndex; } set { this.defaultItemImageIndex = value; } }
		private string mu { get { return this.defaultItemImageKey; } set { this.defaultItemImageKey = value; } }
		private int mv { get { return this.defaultGroupImageIndex; } set { this.defaultGroupImageIndex = value; } }
		private string mw { get { return this.defaultGroupImageKey; } set { this.defaultGroupImageKey = value; } }
		private ThemedArea mz { get { return this.themedAreas; } set { this.themedAreas = value; } }
		private bool mr { get { return this.showGroupBorder; } set { this.showGroupBorder = value; } }
		private BackgroundThemeStyle mm { get { return this.backgroundThemeStyle; } set { this.backgroundThemeStyle = value; } }
		private ForegroundThemeStyle mx { get { return this.foregroundThemeStyle; } set { this.foregroundThemeStyle = value; } }
		private VerticalScrollBar mk { get { return this.verticalScrollBar; } set { this.verticalScrollBar = value; } }
		private int mi { get { return this.columns; } set { this.columns = value; } }
		private Effect ms { get { return this.backEffect; } set { this.backEffect = value; } }
		private HeaderRoundCorners kv { get { return this.groupHeaderRoundCorners; } set { this.groupHeaderRoundCorners = value; } }
		private bool mb { get { return this.useMnemonic; } set { this.useMnemonic = value; } }
		private int lw { get { return this.columnSeparation; } set { this.columnSeparation = value; } }

		#endregion

		/// <summary>
		/// The hot group header (ne), the flags of UseDescriptionColor (na), InternalFlag (mj), the height of
		/// the laid-out groups (mg) and the left offset of the layout (lm).
		/// </summary>
		private ExplorerBarGroup ne;
		private bool na;
		private bool mj;
		private int mg;
		private int lm;

		/// <summary>
		/// The state styles of items (kl), group headers (km) and special group headers (kn), and the
		/// background style (kd): the fields of ExplorerBar.cs that WriteLayout writes under the keys the
		/// layout reader in ExplorerBar.2.cs reads them from. The other short names are their states.
		/// </summary>
		internal ExplorerBarStateStyles kl { get { return this.itemStateStyles; } }
		internal ExplorerBarStateStyles km { get { return this.itemCustomGroupStateStyles; } }
		internal ExplorerBarStateStyles kn { get { return this.itemSubItemStateStyles; } }
		private ExplorerBarFormatStyle kd { get { return this.backgroundItemStyle; } }
		private ExplorerBarFormatStyle ke { get { return this.km.FormatStyle; } }
		private ExplorerBarFormatStyle kf { get { return this.kn.FormatStyle; } }
		private ExplorerBarFormatStyle kg { get { return this.kl.FormatStyle; } }
		private ExplorerBarFormatStyle ki { get { return this.kl.HotFormatStyle; } }
		private ExplorerBarFormatStyle kj { get { return this.km.HotFormatStyle; } }
		private ExplorerBarFormatStyle kk { get { return this.kn.HotFormatStyle; } }
		private ExplorerBarStateStyles stateStyles { get { return this.kl; } }
		private ExplorerBarStateStyles stateStylesForGroupsHeader { get { return this.km; } }
		private ExplorerBarStateStyles stateStylesForSpecialGroupsHeader { get { return this.kn; } }
		private ExplorerBarFormatStyle backgroundFormatStyle { get { return this.kd; } }
		private ExplorerBarFormatStyle itemsFormatStyle { get { return this.kl.FormatStyle; } }
		private ExplorerBarFormatStyle selectedItemStyle { get { return this.kl.SelectedFormatStyle; } }
		private ExplorerBarFormatStyle hoverItemStyle { get { return this.kl.HotFormatStyle; } }
		private ExplorerBarFormatStyle groupsFormatStyle { get { return this.km.FormatStyle; } }
		private ExplorerBarFormatStyle hoverFormatStyle { get { return this.km.HotFormatStyle; } }
		private ExplorerBarFormatStyle specialFormatStyle { get { return this.kn.FormatStyle; } }
		private ExplorerBarFormatStyle hoverSpecialGroupFormatStyle { get { return this.kn.HotFormatStyle; } }

		/// <summary>
		/// The image list under the short name the painting code uses.
		/// </summary>
		private ImageList lr
		{
			get { return this.images; }
		}

		/// <summary>
		/// Represents the collection of the ExplorerBarGroup objects contained in this ExplorerBar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Data")]
		[Editor(typeof(GroupEditor), typeof(UITypeEditor))]
		public ExplorerBarGroupCollection Groups
		{
			get { return this.groups; }
		}

		/// <summary>
		/// The ImageList that provides the images of groups and items.
		/// </summary>
		[DefaultValue(null)]
		[Category("Appearance")]
		public ImageList ImageList
		{
			get { return this.images; }
			set
			{
				if (this.images != value)
				{
					this.images = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Raises ItemClick for an item that was clicked or whose click was invoked.
		/// </summary>
		internal void InvokeItemClick(ExplorerBarItem item)
		{
			this.OnItemClick(new ItemEventArgs(item));
		}

		/// <summary>
		/// The colour sets of the areas, each updated from the colour scheme when the system colours change.
		/// </summary>
		private JNSP jt;
		private JNSP ju;
		private JNSP jv;

		private Color office2007CustomColor = Color.Empty;
		private string colorScheme;

		/// <summary>
		/// Specifies the appearance of the control. Default is stored as Standard.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(VisualStyle.Standard)]
		public VisualStyle VisualStyle
		{
			get { return this.visualStyle; }
			set
			{
				if (value == VisualStyle.Default)
				{
					value = VisualStyle.Standard;
				}
				if (this.visualStyle != value)
				{
					this.visualStyle = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The colour scheme used when VisualStyle is Office2007.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(Office2007ColorScheme.Default)]
		public Office2007ColorScheme Office2007ColorScheme
		{
			get { return this.office2007ColorScheme; }
			set
			{
				if (this.office2007ColorScheme != value)
				{
					this.office2007ColorScheme = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The base colour of the Custom Office 2007 colour scheme.
		/// </summary>
		[Category("Appearance")]
		public Color Office2007CustomColor
		{
			get { return this.office2007CustomColor; }
			set
			{
				if (this.office2007CustomColor != value)
				{
					this.office2007CustomColor = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The VisualStyleManager whose colour scheme defines the appearance of the control.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		public VisualStyleManager VisualStyleManager
		{
			get { return this.visualStyleManager; }
			set
			{
				if (this.visualStyleManager != value)
				{
					if (this.visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged -= new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					this.visualStyleManager = value;
					if (this.visualStyleManager != null)
					{
						this.visualStyleManager.ColorSchemeChanged += new ColorSchemeChangedEventHandler(this.VisualStyleManager_ColorSchemeChanged);
					}
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// The name of the colour scheme in the VisualStyleManager; null takes the manager's default scheme.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(null)]
		[Editor(typeof(ColorSchemeEditor), typeof(UITypeEditor))]
		[TypeConverter(typeof(ColorSchemeConverter))]
		public string ColorScheme
		{
			get { return this.colorScheme; }
			set
			{
				if (this.colorScheme != value)
				{
					this.colorScheme = value;
					this.RefreshVisualStyle();
					this.Invalidate(true);
				}
			}
		}

		private void VisualStyleManager_ColorSchemeChanged(object sender, ColorSchemeChangedEventArgs e)
		{
			if (e.ColorScheme == null || e.ColorScheme == this.i())
			{
				this.RefreshVisualStyle();
				this.Invalidate(true);
			}
		}

		/// <summary>
		/// The colour scheme of the VisualStyleManager that applies to this control, or null without a manager.
		/// </summary>
		internal JanusColorScheme i()
		{
			if (this.visualStyleManager == null)
			{
				return null;
			}
			string name = string.IsNullOrEmpty(this.colorScheme) ? this.visualStyleManager.DefaultColorScheme : this.colorScheme;
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}
			return this.visualStyleManager.ColorSchemes[name];
		}

		void IVisualStyleManagerListener.OnDefaultSettingsChanged()
		{
			this.RefreshVisualStyle();
			this.Invalidate(true);
		}

		ExplorerBar IExplorerBarOwner.ExplorerBar
		{
			get { return this; }
		}
	}
}
