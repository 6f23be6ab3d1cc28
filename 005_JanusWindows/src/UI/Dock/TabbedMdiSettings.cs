// The settings of a UIPanelManager's tabbed MDI groups.
// (UIMdiTabGroupManager, JNSBE, UISplitterMdi, the panel painters, the designer's style tree).
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class TabbedMdiSettings
	{
		private UIPanelManager _manager;
		private UIStateStyles _tabStateStyles = new UIStateStyles();
		private PanelPadding _windowPadding = new PanelPadding();

		internal TabbedMdiSettings(UIPanelManager manager)
		{
			this._manager = manager;
			this.GroupOrientation = MdiGroupOrientation.Horizontal;
			this.ShowCloseButton = true;
			this.ShowCloseButtonOnSelectedTab = false;
			this.ShowTabToolTips = true;
			this.ScrollButtons = TabScrollButtons.Automatic;
			this.MaxTabSize = 0;
			this.BorderColor = SystemColors.ControlDark;
			this.TabCaptionTrimming = StringTrimming.EllipsisCharacter;
			this.VisualStyle = PanelVisualStyle.Default;
		}

		[DefaultValue(MdiGroupOrientation.Horizontal)]
		public MdiGroupOrientation GroupOrientation { get; set; }
		[DefaultValue(true)]
		public bool ShowCloseButton { get; set; }
		[DefaultValue(false)]
		public bool ShowCloseButtonOnSelectedTab { get; set; }
		[DefaultValue(true)]
		public bool ShowTabToolTips { get; set; }
		[DefaultValue(TabScrollButtons.Automatic)]
		public TabScrollButtons ScrollButtons { get; set; }
		[DefaultValue(0)]
		public int MaxTabSize { get; set; }
		public Color BorderColor { get; set; }
		[DefaultValue(StringTrimming.EllipsisCharacter)]
		public StringTrimming TabCaptionTrimming { get; set; }
		[DefaultValue(PanelVisualStyle.Default)]
		public PanelVisualStyle VisualStyle { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStateStyles TabStateStyles { get { return _tabStateStyles; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public PanelPadding WindowPadding { get { return _windowPadding; } }

		// The style the MDI tabs are drawn in: their own, or the manager's when left at Default.
		// Whether the tabs are drawn slanted, overlapping their neighbours (the VS 2005 and VS 2010 looks).
		internal bool a()
		{
			PanelVisualStyle style = cpw();
			return style == PanelVisualStyle.VS2005 || style == PanelVisualStyle.VS2010;
		}

		internal PanelVisualStyle cpw()
		{
			if (this.VisualStyle == PanelVisualStyle.Default && _manager != null)
				return _manager.VisualStyle;
			return this.VisualStyle;
		}
	}
}
