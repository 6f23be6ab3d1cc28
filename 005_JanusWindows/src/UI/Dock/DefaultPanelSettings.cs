// The settings a UIPanelManager hands to its panels when a panel leaves a setting at its default.
using System;
using System.ComponentModel;
using System.Drawing;

namespace Janus.Windows.UI.Dock
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DefaultPanelSettings
	{
		private UIFormatStyle _activeCaptionFormatStyle = new UIFormatStyle();
		private UIFormatStyle _captionFormatStyle = new UIFormatStyle();
		private UIFormatStyle _darkCaptionFormatStyle = new UIFormatStyle();
		private UIFormatStyle _lightCaptionFormatStyle = new UIFormatStyle();
		private UIFormatStyle _innerContainerFormatStyle = new UIFormatStyle();
		private UIFormatStyle _infoTextFormatStyle = new UIFormatStyle();
		private UIStateStyles _tabStateStyles = new UIStateStyles();

		public DefaultPanelSettings()
		{
			this.UseActiveCaptionStyle = true;
			this.CaptionStyle = PanelCaptionStyle.Standard;
			this.CaptionDoubleClickAction = CaptionDoubleClickAction.ToggleDockState;
			this.AutoHideTabDisplay = TabDisplayMode.ImageAndText;
			this.BorderCaption = false;
			this.BorderCaptionColor = SystemColors.ControlDark;
			this.AutoHideButtonVisible = true;
			this.CloseButtonVisible = true;
			this.CaptionHeight = -1;
			this.TextAlignment = PanelTextAlignment.Near;
			this.ImageAlignment = PanelImageAlignment.Near;
			this.InfoTextAlignment = PanelTextAlignment.Near;
			this.CaptionVisible = true;
			this.BorderPanel = true;
			this.BorderPanelColor = SystemColors.ControlDark;
			this.CaptionDisplayMode = PanelCaptionDisplayMode.ImageAndText;
		}

		[DefaultValue(true)]
		public bool UseActiveCaptionStyle { get; set; }
		[DefaultValue(PanelCaptionStyle.Standard)]
		public PanelCaptionStyle CaptionStyle { get; set; }
		[DefaultValue(CaptionDoubleClickAction.ToggleDockState)]
		public CaptionDoubleClickAction CaptionDoubleClickAction { get; set; }
		[DefaultValue(TabDisplayMode.ImageAndText)]
		public TabDisplayMode AutoHideTabDisplay { get; set; }
		[DefaultValue(false)]
		public bool BorderCaption { get; set; }
		public Color BorderCaptionColor { get; set; }
		[DefaultValue(true)]
		public bool AutoHideButtonVisible { get; set; }
		[DefaultValue(true)]
		public bool CloseButtonVisible { get; set; }
		[DefaultValue(-1)]
		public int CaptionHeight { get; set; }
		[DefaultValue(PanelTextAlignment.Near)]
		public PanelTextAlignment TextAlignment { get; set; }
		[DefaultValue(PanelImageAlignment.Near)]
		public PanelImageAlignment ImageAlignment { get; set; }
		[DefaultValue(PanelTextAlignment.Near)]
		public PanelTextAlignment InfoTextAlignment { get; set; }
		[DefaultValue(true)]
		public bool CaptionVisible { get; set; }
		[DefaultValue(true)]
		public bool BorderPanel { get; set; }
		public Color BorderPanelColor { get; set; }
		[DefaultValue(PanelCaptionDisplayMode.ImageAndText)]
		public PanelCaptionDisplayMode CaptionDisplayMode { get; set; }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle ActiveCaptionFormatStyle { get { return _activeCaptionFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle CaptionFormatStyle { get { return _captionFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle DarkCaptionFormatStyle { get { return _darkCaptionFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle LightCaptionFormatStyle { get { return _lightCaptionFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle InnerContainerFormatStyle { get { return _innerContainerFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIFormatStyle InfoTextFormatStyle { get { return _infoTextFormatStyle; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public UIStateStyles TabStateStyles { get { return _tabStateStyles; } }
	}
}
