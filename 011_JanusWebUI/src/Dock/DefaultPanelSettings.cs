/*
 * Keeps the default look shared by the docking panels of a panel manager: scalar settings live in
 * a state bag that stores only non-default values, and child format styles are created on first
 * use. Getters fall back to fixed defaults or, for border colors, to a color chosen from the
 * manager's current visual style. The internal Get...FormatStyle methods build a fresh style on
 * every call by merging, in a fixed order, the visual style, the manager's control style,
 * predefined presets and the user's styles. View state is saved as a seven-slot array whose slot
 * order must match in SaveViewState and LoadViewState. The XML layout methods write only
 * non-default values and read every value back through the property setters.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.ComponentModel;

using Janus.Web.UI.Internal;
using Janus.Web.UI.Design;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.Dock
{
	[ParseChildren(false)]
	[ControlBuilder(typeof(DefaultPaneSettingsBuilder))]
	public class DefaultPanelSettings : IWebControlOwner, IJanusXmlLayoutsSupport, IParserAccessor, IStateManager
	{	
		/// <summary>
		/// Number of slots in the saved view-state array: one for the state bag and one each for
		/// the five format styles and the tab state styles. SaveViewState and LoadViewState both
		/// depend on it, so a new tracked child needs a higher count and a fixed slot of its own.
		/// </summary>
		int stateArraySize = 7;

		/// <summary>
		/// Set once TrackViewState has run. Objects created lazily after that point start tracking
		/// at once, so their later changes are saved.
		/// </summary>
		bool _isTrackingViewState;

		/// <summary>
		/// Supplies VisualStyle and ControlStyle for the default colors and the merged styles. The
		/// parameterless constructor leaves it null, and the members that read VisualStyle or
		/// ControlStyle expect it to be set.
		/// </summary>
		internal UIPanelManager panelManager;

		/// <summary>
		/// Backing store for the scalar settings. It is created on first use by the ViewState
		/// property.
		/// </summary>
		StateBag _stateBag;
		/// <summary>
		/// Each child style is created by its property on first read or replaced from parsed
		/// markup, and each is saved in its own slot of the view-state array.
		/// </summary>
		UIFormatStyle _activeCaptionFormatStyle;
		UIFormatStyle _captionFormatStyle;
		UIFormatStyle _darkCaptionFormatStyle;
		UIFormatStyle _infoTextFormatStyle;
		UIFormatStyle _lightCaptionFormatStyle;
		UIStateStyles _tabStateStyles;

		/// <summary>
		/// Border colors returned for the Blue, Silver and Olive visual styles when no color is
		/// stored. The panel border falls back to the same three values as the caption border.
		/// </summary>
		Color _borderOffice2003BlueTitle = Color.FromArgb(0, 45, 150);
		Color _borderOffice2003SilverTitle = Color.FromArgb(124, 124, 148);
		Color _borderOffice2003OliveTitle = Color.FromArgb(096, 128, 88);
		
		public DefaultPanelSettings()
		{
		}
		/// <summary>
		/// Ties these settings to the manager whose visual style and control style they read.
		/// </summary>
		public DefaultPanelSettings(UIPanelManager panelManager)
		{
			this.panelManager = panelManager;
		}

		/// <summary>
		/// When tracking has already started, the new bag tracks too. Without that, values set
		/// afterwards would not be marked dirty and would not survive a postback.
		/// </summary>
		StateBag ViewState
		{
			get
			{
				if (_stateBag == null)
				{
					_stateBag = new StateBag();
					if (_isTrackingViewState)
						((IStateManager) _stateBag).TrackViewState();
				}
				return _stateBag;
			}
		}

		[
		DefaultValue(null),
		Description("Gets the UIFormatStyle with the settings used to render the caption bar of an active panel."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UIFormatStyle ActiveCaptionFormatStyle
		{
			// Reading the property always creates the style, so callers can set sub-properties
			// without a null check. Once the field is non-null, SaveViewState and Serialize
			// include it.
			get
			{
				if (_activeCaptionFormatStyle == null)
				{
					_activeCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _activeCaptionFormatStyle).TrackViewState();
				}
				return _activeCaptionFormatStyle;
			}
		}
		[
		DefaultValue(true),
		Description("Gets or sets a value indicating whether the caption of a panel is rendered with a border around it."),
		NotifyParentProperty(true)
		]
		public bool BorderCaption
		{
			// A missing entry reads as true.
			get
			{
				object o = ViewState["BorderCaption"];
				return (o == null? true: (bool) o);
			}
			// Only false is stored, and setting true clears the entry. The bag therefore holds
			// only non-default values.
			set
			{
				if (value)
					ViewState["BorderCaption"] = null;
				else
					ViewState["BorderCaption"] = value;
			}
		}
		/// <summary>
		/// Any visual style other than Blue, Silver or Olive gets SystemColors.ControlDark.
		/// </summary>
		private Color GetDefaultBorderCaptionColor(PanelVisualStyle visualStyle)
		{
			if (visualStyle == PanelVisualStyle.Office2003Blue)
				return this._borderOffice2003BlueTitle;
			else if (visualStyle == PanelVisualStyle.Office2003Silver)
				return this._borderOffice2003SilverTitle;
			else if (visualStyle == PanelVisualStyle.Office2003Olive)
				return this._borderOffice2003OliveTitle;
			return SystemColors.ControlDark;
		}
		[
		Description("Gets or sets a value that indicates the border color of the caption bar in a panel."),
		NotifyParentProperty(true)
		]
		public Color BorderCaptionColor
		{
			// With nothing stored, the color follows the manager's current visual style, so
			// changing VisualStyle changes the color without touching the bag.
			get
			{
				object o = ViewState["BorderCaptionColor"];
				if (o == null)
					return GetDefaultBorderCaptionColor(panelManager.VisualStyle);
				return (Color) o;
			}
			// Color.Empty and the current style's default are not stored, so the property keeps
			// following the visual style. For example, under the Blue style, assigning the Blue
			// default clears the entry. When panelManager is null, only Color.Empty clears it.
			set
			{
				if (value.IsEmpty || panelManager != null && value == GetDefaultBorderCaptionColor(panelManager.VisualStyle))
					ViewState["BorderCaptionColor"] = null;
				else
					ViewState["BorderCaptionColor"] = value;
			}
		}
		[DefaultValue(true),
		Description("Gets or sets a value indicating whether the panels are rendered with a border around it."),
		NotifyParentProperty(true)
		]
		public bool BorderPanel
		{
			get
			{
				object o = ViewState["BorderPanel"];
				return (o == null? true: (bool) o);
			}
			// Only false is stored, as with BorderCaption.
			set
			{
				if (value)
					ViewState["BorderPanel"] = null;
				else
					ViewState["BorderPanel"] = value;
			}
		}
		/// <summary>
		/// Returns the same value as GetDefaultBorderCaptionColor for every visual style.
		/// </summary>
		private Color GetDefaultBorderPanelColor(PanelVisualStyle visualStyle)
		{
			if (visualStyle == PanelVisualStyle.Office2003Blue)
				return this._borderOffice2003BlueTitle;
			else if (visualStyle == PanelVisualStyle.Office2003Olive)
				return this._borderOffice2003OliveTitle;
			else if (visualStyle == PanelVisualStyle.Office2003Silver)
				return this._borderOffice2003SilverTitle;
			return SystemColors.ControlDark;
		}
		[
		Description("Indicates the border color of a panel."),
		NotifyParentProperty(true),
		]
		public Color BorderPanelColor
		{
			// Falls back to the visual-style default when nothing is stored.
			get
			{
				object o = ViewState["BorderPanelColor"];
				if (o == null)
					return GetDefaultBorderPanelColor(panelManager.VisualStyle);
				return (Color) o;
			}
			// Same clearing rule as BorderCaptionColor: an empty color or the style's default
			// removes the entry.
			set
			{
				if (value.IsEmpty || panelManager != null && value == GetDefaultBorderPanelColor(panelManager.VisualStyle))
					ViewState["BorderPanelColor"] = null;
				else
					ViewState["BorderPanelColor"] = value;
			}
		}
		[
		DefaultValue(null),
		Description("Settings used to render the caption bar of panels with CaptionStyle 'Standard'."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UIFormatStyle CaptionFormatStyle
		{
			// Created on first read and tracked when tracking is already on.
			get
			{
				if (_captionFormatStyle == null)
				{
					_captionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _captionFormatStyle).TrackViewState();
				}
				return _captionFormatStyle;
			}
		}
		/// <summary>
		/// Builds a new style on each call, merging in order: the visual-style base, the manager's
		/// control style, the Standard caption preset, then the user's CaptionFormatStyle. The
		/// result is not kept, so changing it persists nothing.
		/// </summary>
		internal UIFormatStyle GetCaptionFormatStyle()
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			formatStyle.MergeWith(panelManager.ControlStyle);
			formatStyle.SetCaptionStyle(PanelCaptionStyle.Standard);
			formatStyle.MergeWith(this.CaptionFormatStyle);
			return formatStyle;
		}
		[
		DefaultValue(PanelCaptionDisplayMode.ImageAndText),
		Description("Gets or sets a value that determines what is displayed in the caption bar of a panel."),
		NotifyParentProperty(true)
		]
		public PanelCaptionDisplayMode CaptionDisplayMode
		{
			get
			{
				object o = ViewState["CaptionDisplayMode"];
				if (o != null) 
					return (PanelCaptionDisplayMode) o;
				return PanelCaptionDisplayMode.ImageAndText;
			}
			// Undefined enum values throw. ImageAndText and UseDefault both clear the entry, so
			// UseDefault reads back as ImageAndText.
			set
			{
				if (!Enum.IsDefined(typeof(PanelCaptionDisplayMode), value))
					throw new InvalidEnumArgumentException();
				else if (value == PanelCaptionDisplayMode.ImageAndText || value == PanelCaptionDisplayMode.UseDefault)
					ViewState["CaptionDisplayMode"] = null;
				else
					ViewState["CaptionDisplayMode"] = value;
			}
		}
		[
		DefaultValue(typeof(Unit), ""),
		Description("The default height of the caption bar in a panel or -1 to size the caption automatically."),
		NotifyParentProperty(true)
		]
		public Unit CaptionHeight
		{
			get
			{
				object o = ViewState["CaptionHeight"];
				if (o != null) 
					return (Unit) o;
				return Unit.Empty;
			}
			set
			{
				// Only an empty Unit clears the entry. Every other unit, including zero, is stored
				// as given.
				if (value.IsEmpty)
					ViewState["CaptionHeight"] = null;
				else
					ViewState["CaptionHeight"] = value;
			}
		}
		[
		DefaultValue(PanelCaptionStyle.Standard),
		Description("Gets or sets a value that determines which predefined style will be used to render the background of the caption bar in a panel."),
		NotifyParentProperty(true)
		]
		public PanelCaptionStyle CaptionStyle
		{
			get
			{
				object o = ViewState["CaptionStyle"];
				if (o != null) 
					return (PanelCaptionStyle) o;
				return PanelCaptionStyle.Standard;
			}
			set
			{
				// Standard and UseDefault both clear the entry, so both read back as Standard.
				if (!Enum.IsDefined(typeof(PanelCaptionStyle), value))
					throw new InvalidEnumArgumentException();
				else if (value == PanelCaptionStyle.Standard || value == PanelCaptionStyle.UseDefault)
					ViewState["CaptionStyle"] = null;
				else
					ViewState["CaptionStyle"] = value;
			}
		}
		[
		DefaultValue(true),
		Description("Gets or sets a value indicating whether the caption bar is shown."),
		NotifyParentProperty(true)
		]
		public bool CaptionVisible
		{
			get
			{
				object o = ViewState["CaptionVisible"];
				return (o == null? true: (bool) o);
			}
			// Only false is stored, and true clears the entry.
			set
			{
				if (value)
					ViewState["CaptionVisible"] = null;
				else
					ViewState["CaptionVisible"] = value;
			}
		}
		[
		DefaultValue(null),
		Description("Settings used to render the caption bar of panels with CaptionStyle 'Dark'."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UIFormatStyle DarkCaptionFormatStyle
		{
			get
			{
				if (_darkCaptionFormatStyle == null)
				{
					_darkCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _darkCaptionFormatStyle).TrackViewState();
				}
				return _darkCaptionFormatStyle;
			}
		}
		/// <summary>
		/// Unlike the standard caption, the control style is merged only when IsEmpty still reports
		/// true after the Dark preset and the user's DarkCaptionFormatStyle are applied.
		/// </summary>
		internal UIFormatStyle GetDarkCaptionFormatStyle()
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			formatStyle.SetCaptionStyle(PanelCaptionStyle.Dark);
			formatStyle.MergeWith(this.DarkCaptionFormatStyle);
			if (formatStyle.IsEmpty)
				formatStyle.MergeWith(panelManager.ControlStyle);
			return formatStyle;
		}
		[
		DefaultValue(PanelImageAlignment.Near),
		Description("Gets or sets a value that determines the alignment of the image in the panel caption."),
		NotifyParentProperty(true)
		]
		public PanelImageAlignment ImageAlignment
		{
			get
			{
				object o = ViewState["ImageAlignment"];
				if (o != null) 
					return (PanelImageAlignment) o;
				return PanelImageAlignment.Near;
			}
			set
			{
				// Near and UseDefault clear the entry, and undefined values throw.
				if (!Enum.IsDefined(typeof(PanelImageAlignment), value))
					throw new InvalidEnumArgumentException();
				else if (value == PanelImageAlignment.Near || value == PanelImageAlignment.UseDefault)
					ViewState["ImageAlignment"] = null;
				else
					ViewState["ImageAlignment"] = value;
			}
		}
		[
		DefaultValue(PanelTextAlignment.Far),
		Description("Gets or sets a value that determines the alignment of the InfoText in the panel caption."),
		NotifyParentProperty(true)
		]
		public PanelTextAlignment InfoTextAlignment
		{
			get
			{
				object o = ViewState["InfoTextAlignment"];
				if (o != null) 
					return (PanelTextAlignment) o;
				return PanelTextAlignment.Far;
			}
			set
			{
				// Far and UseDefault clear the entry, so UseDefault reads back as Far.
				if (!Enum.IsDefined(typeof(PanelTextAlignment), value))
					throw new InvalidEnumArgumentException();
				else if (value == PanelTextAlignment.UseDefault || value == PanelTextAlignment.Far)
					ViewState["InfoTextAlignment"] = null;
				else
					ViewState["InfoTextAlignment"] = value;
			}
		}
		[
		DefaultValue(null),
		Description("Gets a UIFormatStyle with the settings used to render the info text in the caption bar of a panel."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UIFormatStyle InfoTextFormatStyle
		{
			get
			{
				if (_infoTextFormatStyle == null)
				{
					_infoTextFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _infoTextFormatStyle).TrackViewState();
				}
				return _infoTextFormatStyle;
			}
		}
		/// <summary>
		/// Unlike the other builders, it does not start from the visual style and never reads
		/// panelManager. It copies InfoTextFormatStyle into a new style owned by this object.
		/// </summary>
		internal UIFormatStyle GetInfoTextFormatStyle()
		{
			UIFormatStyle formatStyle = new UIFormatStyle(this);
			formatStyle.MergeWith(this.InfoTextFormatStyle);
			return formatStyle;
		}
		[
		DefaultValue(null),
		Description("Settings used to render the caption bar of panels with CaptionStyle 'Light'."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UIFormatStyle LightCaptionFormatStyle
		{
			get
			{
				if (_lightCaptionFormatStyle == null)
				{
					_lightCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _lightCaptionFormatStyle).TrackViewState();
				}
				return _lightCaptionFormatStyle;
			}
		}
		/// <summary>
		/// Same layering as GetDarkCaptionFormatStyle, with the Light preset and
		/// LightCaptionFormatStyle.
		/// </summary>
		internal UIFormatStyle GetLightCaptionFormatStyle()
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			formatStyle.SetCaptionStyle(PanelCaptionStyle.Light);
			formatStyle.MergeWith(this.LightCaptionFormatStyle);
			if (formatStyle.IsEmpty)
				formatStyle.MergeWith(panelManager.ControlStyle);
			return formatStyle;
		}
		[
		DefaultValue(null),
		Description("Gets the UIStateStyles that holds the format styles used to render the tabs of a panel group in their different states."),
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		TypeConverter(typeof(ExpandableObjectConverter))
		]
		public UIStateStyles TabStateStyles
		{
			get
			{
				if (_tabStateStyles == null)
				{
					_tabStateStyles = new UIStateStyles(this);
					if (_isTrackingViewState) 
						((IStateManager) _tabStateStyles).TrackViewState();
				}
				return _tabStateStyles;
			}
		}
		/// <summary>
		/// Shared base for the disabled, hot and selected tab styles: the manager's control style,
		/// then the user's general tab FormatStyle.
		/// </summary>
		private void InitNormalFormatStyle(UIFormatStyle formatStyle)
		{
			formatStyle.MergeWith(panelManager.ControlStyle);
			formatStyle.MergeWith(this.TabStateStyles.FormatStyle);
		}
		/// <summary>
		/// Adds the user's SelectedFormatStyle on top of the normal base, so a pressed tab starts
		/// from the selected look.
		/// </summary>
		private void InitSelectedFormatStyle(UIFormatStyle formatStyle)
		{
			formatStyle.MergeWith(panelManager.ControlStyle);
			formatStyle.MergeWith(this.TabStateStyles.FormatStyle);
			formatStyle.MergeWith(this.TabStateStyles.SelectedFormatStyle);
		}
		internal UIFormatStyle GetNormalFormatStyle()
		{
			return GetNormalFormatStyle(false);
		}
		/// <summary>
		/// Merges in order: the visual-style base, the control style, TabStateStyle.FormatStyle
		/// through Merge with the inherit flag, and finally the user's tab FormatStyle. The preset
		/// comes before the user's general style here, whereas the other state builders merge their
		/// preset after it.
		/// </summary>
		internal UIFormatStyle GetNormalFormatStyle(bool inherit)
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			formatStyle.MergeWith(panelManager.ControlStyle);
			formatStyle.SetTabStyle(TabStateStyle.FormatStyle, inherit);
			formatStyle.MergeWith(this.TabStateStyles.FormatStyle);
			return formatStyle;
		}
		internal UIFormatStyle GetDisabledFormatStyle()
		{
			return GetDisabledFormatStyle(false);
		}
		/// <summary>
		/// Trace: visual-style base, control style, the user's tab FormatStyle,
		/// TabStateStyle.DisabledFormatStyle with the inherit flag, then the user's
		/// DisabledFormatStyle.
		/// </summary>
		internal UIFormatStyle GetDisabledFormatStyle(bool inherit)
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			this.InitNormalFormatStyle(formatStyle);
			formatStyle.SetTabStyle(TabStateStyle.DisabledFormatStyle, inherit);
			formatStyle.MergeWith(this.TabStateStyles.DisabledFormatStyle);
			return formatStyle;
		}
		internal UIFormatStyle GetHotFormatStyle()
		{
			return GetHotFormatStyle(false);
		}
		/// <summary>
		/// Same chain as the disabled builder, using the hot presets and user style.
		/// </summary>
		internal UIFormatStyle GetHotFormatStyle(bool inherit)
		{
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			this.InitNormalFormatStyle(formatStyle);
			formatStyle.SetTabStyle(TabStateStyle.HotFormatStyle, inherit);
			formatStyle.MergeWith(this.TabStateStyles.HotFormatStyle);
			return formatStyle;
		}
		internal UIFormatStyle GetPressedFormatStyle()
		{
			return GetPressedFormatStyle(false);
		}
		internal UIFormatStyle GetPressedFormatStyle(bool inherit)
		{
			// Starts from the selected base, which includes the user's SelectedFormatStyle, before
			// the pressed preset and the user's PressedFormatStyle.
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			this.InitSelectedFormatStyle(formatStyle);
			formatStyle.SetTabStyle(TabStateStyle.PressedFormatStyle, inherit);
			formatStyle.MergeWith(this.TabStateStyles.PressedFormatStyle);
			return formatStyle;
		}
		internal UIFormatStyle GetSelectedFormatStyle()
		{
			return GetSelectedFormatStyle(false);
		}
		internal UIFormatStyle GetSelectedFormatStyle(bool inherit)
		{
			// Starts from the normal base, not the selected one; the selected preset and user
			// style are added after it.
			UIFormatStyle formatStyle = new UIFormatStyle(panelManager.VisualStyle, this);
			this.InitNormalFormatStyle(formatStyle);
			formatStyle.SetTabStyle(TabStateStyle.SelectedFormatStyle, inherit);
			formatStyle.MergeWith(this.TabStateStyles.SelectedFormatStyle);
			return formatStyle;
		}
		[
		DefaultValue(PanelTextAlignment.Near),
		Description("Gets or sets a value that determines the alignment of the text in the panel caption."),
		NotifyParentProperty(true),
		]
		public PanelTextAlignment TextAlignment
		{
			get
			{
				object o = ViewState["TextAlignment"];
				if (o != null) 
					return (PanelTextAlignment) o;
				return PanelTextAlignment.Near;
			}
			set
			{
				// Near and UseDefault clear the entry, and undefined values throw.
				if (!Enum.IsDefined(typeof(PanelTextAlignment), value))
					throw new InvalidEnumArgumentException();
				else if (value == PanelTextAlignment.Near || value == PanelTextAlignment.UseDefault)
					ViewState["TextAlignment"] = null;
				else
					ViewState["TextAlignment"] = value;
			}
		}
		/// <summary>
		/// Assigns through the setters, so a color equal to the style's default clears the entry
		/// instead of being stored. For Standard, ControlDark is that default, so both entries are
		/// cleared. A visual style without a case leaves both colors as they are.
		/// </summary>
		internal void SetVisualStyled()
		{
			switch (panelManager.VisualStyle)
			{
				case PanelVisualStyle.Standard:
					this.BorderCaptionColor = SystemColors.ControlDark;
					this.BorderPanelColor = SystemColors.ControlDark;
					break;
				case PanelVisualStyle.Office2003Blue:
					this.BorderCaptionColor = UIFormatStyle.Office2003BorderBlue;
					this.BorderPanelColor = UIFormatStyle.Office2003BorderBlue;
					break;
				case PanelVisualStyle.Office2003Olive:
					this.BorderCaptionColor = UIFormatStyle.Office2003BorderOlive;
					this.BorderPanelColor = UIFormatStyle.Office2003BorderOlive;
					break;
				case PanelVisualStyle.Office2003Silver:
					this.BorderCaptionColor = UIFormatStyle.Office2003BorderSilver;
					this.BorderPanelColor = UIFormatStyle.Office2003BorderSilver;
					break;
			}
		}

		/// <summary>
		/// Replaces the matching child with a fresh style owned by this object, tracking it when
		/// needed, and merges the parsed values into it. Names other than the five listed are
		/// ignored.
		/// </summary>
		private void AddFormatStyle(UIFormatStyle formatStyle)
		{
			switch (formatStyle.FormatStyleName)
			{	
				case "ActiveCaptionFormatStyle":
					_activeCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _activeCaptionFormatStyle).TrackViewState();
					_activeCaptionFormatStyle.MergeWith(formatStyle);
					break;
				case "CaptionFormatStyle":
					_captionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _captionFormatStyle).TrackViewState();
					_captionFormatStyle.MergeWith(formatStyle);
					break;
				case "DarkCaptionFormatStyle":
					_darkCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _darkCaptionFormatStyle).TrackViewState();
					_darkCaptionFormatStyle.MergeWith(formatStyle);
					break;
				case "LightCaptionFormatStyle":
					_lightCaptionFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _lightCaptionFormatStyle).TrackViewState();
					_lightCaptionFormatStyle.MergeWith(formatStyle);
					break;
				case "InfoTextFormatStyle":
					_infoTextFormatStyle = new UIFormatStyle(this);
					if (_isTrackingViewState) 
						((IStateManager) _infoTextFormatStyle).TrackViewState();
					_infoTextFormatStyle.MergeWith(formatStyle);
					break;
			}
		}


		/// <summary>
		/// The page parser passes each child object here. Format styles are routed by their
		/// FormatStyleName, a UIStateStyles object is kept as the tab state styles, and any other
		/// object is ignored.
		/// </summary>
		void System.Web.UI.IParserAccessor.AddParsedSubObject(object obj)
		{
			if (obj is UIFormatStyle) 
				AddFormatStyle((UIFormatStyle) obj);
			if (obj is UIStateStyles) 
				_tabStateStyles = (UIStateStyles) obj;
		}

		bool IStateManager.IsTrackingViewState 
		{
			get 
			{ 
				return _isTrackingViewState; 
			}
		}
	
		/// <summary>
		/// Turns on tracking for this object and every child that already exists. Children created
		/// later start tracking in their lazy getters or in AddFormatStyle.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_isTrackingViewState = true;
			if (_stateBag != null) ((IStateManager) _stateBag).TrackViewState();
			if (_activeCaptionFormatStyle != null) ((IStateManager) _activeCaptionFormatStyle).TrackViewState();
			if (_captionFormatStyle != null) ((IStateManager) _captionFormatStyle).TrackViewState();
			if (_infoTextFormatStyle != null) ((IStateManager) _infoTextFormatStyle).TrackViewState();
			if (_darkCaptionFormatStyle != null) ((IStateManager) _darkCaptionFormatStyle).TrackViewState();
			if (_lightCaptionFormatStyle != null) ((IStateManager) _lightCaptionFormatStyle).TrackViewState();
			if (_tabStateStyles != null) ((IStateManager) _tabStateStyles).TrackViewState();
		}

		/// <summary>
		/// Fixed slot order: 0 state bag, 1 active caption, 2 caption, 3 info text, 4 dark caption,
		/// 5 light caption, 6 tab state styles. Returns null when every slot is null, so an
		/// unchanged object adds nothing to the page's view state.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object [] state = new object[stateArraySize];

			state[0] = (_stateBag == null? null: ((IStateManager) _stateBag).SaveViewState());
			state[1] = (_activeCaptionFormatStyle == null? null: ((IStateManager) _activeCaptionFormatStyle).SaveViewState());
			state[2] = (_captionFormatStyle == null? null: ((IStateManager) _captionFormatStyle).SaveViewState());
			state[3] = (_infoTextFormatStyle == null? null: ((IStateManager) _infoTextFormatStyle).SaveViewState());
			state[4] = (_darkCaptionFormatStyle == null? null: ((IStateManager) _darkCaptionFormatStyle).SaveViewState());
			state[5] = (_lightCaptionFormatStyle == null? null: ((IStateManager) _lightCaptionFormatStyle).SaveViewState());
			state[6] = (_tabStateStyles == null? null: ((IStateManager) _tabStateStyles).SaveViewState());

			for (int i = 0; i < state.Length; i++)
				if (state[i] != null)
					return state;
			return null;
		}

		/// <summary>
		/// Null means nothing was saved, and an array of any other length throws. Non-null slots
		/// load through the properties, which create missing children on demand, so every saved
		/// child exists again afterwards.
		/// </summary>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState == null) 
				return;

			object [] state = (object [])savedState;

			if (state.Length != stateArraySize)
				throw new InvalidOperationException();

			if (state[0] != null) ((IStateManager) this.ViewState).LoadViewState(state[0]);
			if (state[1] != null) ((IStateManager) ActiveCaptionFormatStyle).LoadViewState(state[1]);
			if (state[2] != null) ((IStateManager) CaptionFormatStyle).LoadViewState(state[2]);
			if (state[3] != null) ((IStateManager) InfoTextFormatStyle).LoadViewState(state[3]);
			if (state[4] != null) ((IStateManager) DarkCaptionFormatStyle).LoadViewState(state[4]);
			if (state[5] != null) ((IStateManager) LightCaptionFormatStyle).LoadViewState(state[5]);
			if (state[6] != null) ((IStateManager) TabStateStyles).LoadViewState(state[6]);
		}

		/// <summary>
		/// Reports the panel manager as the control for the IWebControlOwner base.
		/// </summary>
		WebControl IWebControlOwner.Control
		{
			get
			{
				return this.panelManager;
			}
		}

		#region IJanusXmlLayoutsSupport Members
		/// <summary>
		/// No identifier, and the object is not a collection.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		/// <summary>
		/// Writes only values that differ from their defaults. A child style is written whenever
		/// its field exists, even if it holds no settings. The border color getters fall back to a
		/// non-empty visual-style color, so both border colors are written even when nothing is
		/// stored.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			if (this._activeCaptionFormatStyle != null)
				writer.AddValue("ActiveCaptionFormatStyle", this._activeCaptionFormatStyle);

			if (this.BorderCaption != true)
				writer.AddValue("BorderCaption", this.BorderCaption);

			if (this.BorderCaptionColor != Color.Empty)
				writer.AddValue("BorderCaptionColor", this.BorderCaptionColor);
				
			if (this.BorderPanel != true)
				writer.AddValue("BorderPanel", this.BorderPanel);

			if (this.BorderPanelColor != Color.Empty)
				writer.AddValue("BorderPanelColor", this.BorderPanelColor);
	
			if (this.CaptionDisplayMode != PanelCaptionDisplayMode.ImageAndText)
				writer.AddValue("CaptionDisplayMode", CaptionDisplayMode);

			if (this._captionFormatStyle != null)
				writer.AddValue("CaptionFormatStyle", this._captionFormatStyle);

			if (this.CaptionHeight != Unit.Empty)
				writer.AddValue("CaptionHeight", CaptionHeight);

			if (this.CaptionStyle != PanelCaptionStyle.Standard)
				writer.AddValue("CaptionStyle", CaptionStyle);

			if (this.CaptionVisible != true)
				writer.AddValue("CaptionVisible", CaptionVisible);

			if (this._darkCaptionFormatStyle != null)
				writer.AddValue("DarkCaptionFormatStyle", this._darkCaptionFormatStyle);

			if (this.ImageAlignment != PanelImageAlignment.Near)
				writer.AddValue("ImageAlignment", ImageAlignment);

			if (this.InfoTextAlignment != PanelTextAlignment.Far)
				writer.AddValue("InfoTextAlignment", InfoTextAlignment);

			if (this._infoTextFormatStyle != null)
				writer.AddValue("InfoTextFormatStyle", this._infoTextFormatStyle);

			if (this._lightCaptionFormatStyle != null)
				writer.AddValue("LightCaptionFormatStyle", this._lightCaptionFormatStyle);

			if (this._tabStateStyles != null)
				writer.AddValue("TabStateStyles", this._tabStateStyles);

			if (this.TextAlignment != PanelTextAlignment.Near)
				writer.AddValue("TextAlignment", TextAlignment);
		}
		/// <summary>
		/// Every scalar is assigned, using its default when the layout has no value, so settings
		/// missing from the layout are reset rather than kept. The assignments go through the
		/// setters, which validate enums and clear entries that equal a default. A child style
		/// missing from the layout is left unchanged; a present one is read into the existing or
		/// newly created child.
		/// </summary>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			PropertyValue v = reader["ActiveCaptionFormatStyle"];
			if (v != null)
				v.DeserializeObject(this.ActiveCaptionFormatStyle);

			this.BorderCaption = (bool)JanusLayoutReader.GetPropertyValue(reader, "BorderCaption", typeof(bool), true);
			// A missing color loads as Color.Empty, which clears the stored entry, so the color
			// follows the visual style again.
			this.BorderCaptionColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderCaptionColor", typeof(Color), Color.Empty);
			this.BorderPanel = (bool)JanusLayoutReader.GetPropertyValue(reader, "BorderPanel", typeof(bool), true);
			this.BorderPanelColor = (Color)JanusLayoutReader.GetPropertyValue(reader, "BorderPanelColor", typeof(Color), Color.Empty);
			this.CaptionDisplayMode = (PanelCaptionDisplayMode)JanusLayoutReader.GetPropertyValue(reader, "CaptionDisplayMode", typeof(PanelCaptionDisplayMode), PanelCaptionDisplayMode.ImageAndText);
			
			v = reader["CaptionFormatStyle"];
			if (v != null)
				v.DeserializeObject(this.CaptionFormatStyle);
			this.CaptionHeight = (Unit)JanusLayoutReader.GetPropertyValue(reader, "CaptionHeight", typeof(Unit), Unit.Empty);
			this.CaptionStyle = (PanelCaptionStyle)JanusLayoutReader.GetPropertyValue(reader, "CaptionStyle", typeof(PanelCaptionStyle),PanelCaptionStyle.Standard);
			this.CaptionVisible = (bool)JanusLayoutReader.GetPropertyValue(reader, "CaptionVisible", typeof(bool), true);
			
			v = reader["DarkCaptionFormatStyle"];
			if (v != null)
				v.DeserializeObject(this.DarkCaptionFormatStyle);

			this.ImageAlignment = (PanelImageAlignment)JanusLayoutReader.GetPropertyValue(reader, "ImageAlignment", typeof(PanelImageAlignment), PanelImageAlignment.Near);
			this.InfoTextAlignment = (PanelTextAlignment)JanusLayoutReader.GetPropertyValue(reader, "InfoTextAlignment", typeof(PanelTextAlignment), PanelTextAlignment.Far);
			
			v = reader["InfoTextFormatStyle"];
			if (v != null)
				v.DeserializeObject(this.InfoTextFormatStyle);

			v = reader["LightCaptionFormatStyle"];
			if (v != null)
				v.DeserializeObject(this.LightCaptionFormatStyle);

			v = reader["TabStateStyles"];
			if (v != null)
				v.DeserializeObject(this.TabStateStyles);

			this.TextAlignment = (PanelTextAlignment)JanusLayoutReader.GetPropertyValue(reader, "TextAlignment", typeof(PanelTextAlignment), PanelTextAlignment.Near);
		}
		#endregion
	
		// Read by UIPanelGroup's outlook navigator.
		private UIFormatStyle _marginBottomStyle;
		internal UIFormatStyle MarginBottomStyle
		{
			get
			{
				if (_marginBottomStyle == null)
					_marginBottomStyle = new UIFormatStyle(this);
				return _marginBottomStyle;
			}
		}
}
}
