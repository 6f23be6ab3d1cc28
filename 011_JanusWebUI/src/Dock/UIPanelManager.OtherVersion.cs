/*
 * Hosts one tree of docking panels in an ASP.NET page, rooted at either a single panel or a panel
 * group, and carries that tree's state across postbacks and callbacks. Simple settings live in
 * ViewState and are stored only when they differ from their defaults; sub-objects are created on
 * first read and join view state tracking at that moment. Layouts pass through WriteProperties and
 * ReadLayout, and setting CurrentLayout resets the panel list and reapplies the chosen layout.
 * During the page cycle, LoadViewState and LoadPostData restore the panels, OnPreRender registers
 * scripts, CSS and the status field, and Render writes the root and its helper markup. Callback
 * requests are answered with XML that carries the rendered panel content.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI.Callback;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// A div-based web control that owns a single root panel. Its child markup is not persisted as
	/// controls, so AddParsedSubObject receives the inner elements and stores each one in its
	/// field.
	/// </summary>
	[Designer(typeof(UIPanelManagerDesigner)), ToolboxBitmap(typeof(Bitmap), "UIPanelManager.bmp"), LicenseProvider(typeof(UIBarsLicenseProvider)), ParseChildren(false), PersistChildren(false), ToolboxData("<{0}:uiPanelManager runat=server></{0}:uiPanelManager>"), ControlBuilderAttribute(typeof(Janus.Web.UI.Design.UIPanelManagerControlBuilder))]
	public class UIPanelManager : WebControl, Janus.Web.UI.Internal.IStyleOwner, Janus.Web.UI.Internal.IPanelContainer, Janus.Web.Common.IJanusControl, Janus.Web.Common.IJanusXmlLayoutsSupport, INamingContainer, System.Web.UI.IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		/// <summary>
		/// Image names for the previous, next and close buttons of a tab scroller, in a normal, a
		/// hot and a pressed form. Render passes them to GetImageUrl, or to GetSchemeImageUrl when
		/// a color scheme is in use.
		/// </summary>
		internal static string ScrollPreviousImage = global::a.lh("ᒹᓛᓎᓟᓒᓘᓞᓜᒷᓘᓛᓖᓊᓕᒗᓐᓒᓏ");
		internal static string ScrollNextImage = global::a.lh("ᒷᓎᓡᓝᒷᓘᓛᓖᓊᓕᒗᓐᓒᓏ");
		internal static string CloseImage = global::a.lh("ᒬᓕᓘᓜᓎᒷᓘᓛᓖᓊᓕᒗᓐᓒᓏ");
		internal static string ScrollPreviousHotImage = global::a.lh("ᒹᓛᓎᓟᓒᓘᓞᓜᒱᓘᓝᒗᓐᓒᓏ");
		internal static string ScrollNextHotImage = global::a.lh("ᒷᓎᓡᓝᒱᓘᓝᒗᓐᓒᓏ");
		internal static string CloseHotImage = global::a.lh("ᒬᓕᓘᓜᓎᒱᓘᓝᒗᓐᓒᓏ");
		internal static string ScrollPreviousPressedImage = global::a.lh("ᒹᓛᓎᓟᓒᓘᓞᓜᒹᓛᓎᓜᓜᓎᓍᒗᓐᓒᓏ");
		internal static string ScrollNextPressedImage = global::a.lh("ᒷᓎᓡᓝᒹᓛᓎᓜᓜᓎᓍᒗᓐᓒᓏ");
		internal static string ClosePressedImage = global::a.lh("ᒬᓕᓘᓜᓎᒹᓛᓎᓜᓜᓎᓍᒗᓐᓒᓏ");
		private UIClientEvents clientEvents;
		private UIPanelLayout currentLayout;
		private DefaultPanelSettings defaultPanelSettings;
		private UIPanelLayoutCollection layouts;
		private PanelPadding panelPadding;
		private UIPanelCollection panels;
		private System.Web.UI.Control parentForm;
		private Janus.Web.UI.Internal.ColorSchemeProvider colorScheme;
		/// <summary>
		/// SaveViewState allocates exactly this many slots (0 to 8), and LoadViewState throws on an
		/// array of any other length. Adding a saved slot means raising this number and editing
		/// both methods.
		/// </summary>
		private int viewStateLength = 9;
		private UIPanelBase rootPanel;
		private TabSettings tabSettings;
		private UIFormatStyle tabStripFormatStyle;
		private static readonly object EventCurrentLayoutChanged = new object();
		private static readonly object EventCurrentLayoutChanging = new object();
		private static readonly object EventSelectedPanelChanged = new object();
		private static readonly object EventSelectedPanelChanging = new object();
		/// <summary>
		/// Set while RestoreCurrentLayout reapplies a saved layout. While it is set, CurrentLayout
		/// skips the cancelable changing event, ApplyCurrentLayout raises no changed event and does
		/// not reset child controls, and CreateChildControls does not build panel controls.
		/// </summary>
		private bool applyingLayout;
		private UIPanelLayout appliedLayout;
		/// <summary>
		/// True for the whole of LoadViewState. EnsureChildControls runs in the middle of it, and
		/// this flag stops CreateChildControls from building panel controls before the root's state
		/// is loaded. LoadViewState builds them itself once loading is done.
		/// </summary>
		private bool loadingViewState;
		/// <summary>
		/// A boxed bool that stays null until IsAjaxCallback first asks JanusCommon, so the lookup
		/// runs at most once per request.
		/// </summary>
		private object isAjaxCallback;
		private object scriptManager;
		private bool preRendered;
		/// <summary>
		/// ApplyCurrentLayout calls EnsureChildControls when this is set and then clears it in
		/// every case. A request to rebuild therefore lasts for a single layout application.
		/// </summary>
		internal bool rebuildControls;
		/// <summary>
		/// A composite format that CallBackLoadingHtml fills with two arguments: the loading image
		/// URL as {0} and the loading text as {1}.
		/// </summary>
		private string loadingPanelTemplate = global::a.lh("ᒥᓝᓊᓋᓕᓎᒉᓜᓝᓢᓕᓎᒦᒋᓑᓎᓒᓐᓑᓝᒣᒚᒙᒙᒎᒤᓠᓒᓍᓝᓑᒣᒚᒙᒙᒎᒤᒋᒉᓌᓎᓕᓕᓙᓊᓍᓍᓒᓗᓐᒦᒋᒙᒋᒉᓌᓎᓕᓕᓜᓙᓊᓌᓒᓗᓐᒦᒋᒙᒋᒧᒥᓝᓛᒧᒥᓝᓍᒉᓜᓝᓢᓕᓎᒦᒋᓟᓎᓛᓝᓒᓌᓊᓕᒖᓊᓕᓒᓐᓗᒣᓖᓒᓍᓍᓕᓎᒤᓝᓎᓡᓝᒖᓊᓕᓒᓐᓗᒣᓌᓎᓗᓝᓎᓛᒋᒧᒥᓒᓖᓐᒉᓜᓛᓌᒦᒋᓤᒙᓦᒋᒉᓜᓝᓢᓕᓎᒦᒋᓖᓊᓛᓐᓒᓗᒣᒛᓙᓡᒉᒛᓙᓡᒋᒉᓊᓕᓒᓐᓗᒦᒋᓊᓋᓜᓖᓒᓍᓍᓕᓎᒋᒉᓋᓘᓛᓍᓎᓛᒦᒋᒙᒋᒉᒘᒧᒏᓗᓋᓜᓙᒤᓤᒚᓦᒥᒘᓝᓍᒧᒥᒘᓝᓛᒧᒥᒘᓝᓊᓋᓕᓎᒧ");
		/// <summary>
		/// The raw posted value of the status field. LoadPostData splits it on '|' into one entry
		/// per panel, and the part of each entry before the first ',' is the panel's client object
		/// ID.
		/// </summary>
		private string mainStatus = string.Empty; 
		/// <summary>
		/// Holds the argument between ICallbackEventHandler.RaiseCallbackEvent and
		/// GetCallbackResult. ASP.NET calls those two in that order on one instance.
		/// </summary>
		private string callbackArgument = string.Empty; 
		/// <summary>
		/// During an AJAX callback, RegisterColorScheme and RegisterCssDefinition store their
		/// results in these two fields instead of registering them. RegisterStartupScripts, which
		/// OnPreRender calls after them, then sends both as script blocks.
		/// </summary>
		private string colorSchemeUrl = string.Empty;
		private string cssDefinition = string.Empty;	
		/// <summary>
		/// When it is not empty, RenderControl writes it both before and after the control's own
		/// markup.
		/// </summary>
		private string wrapperMarkup = string.Empty;
		/// <summary>
		/// The lock object handed to LicenseManager.LockContext and UnlockContext during runtime
		/// validation, together with the license and the one-shot notice timer that ValidateLicense
		/// fills in.
		/// </summary>
		private object licenseLock = new object();
		private System.Timers.Timer licenseTimer;
		private UIBarsLicenseProvider.ControlLicense license;
		
		/// <summary>
		/// Renders as a div. Every sub-object is created lazily by its property getter, so a new
		/// manager carries no state until something is read or set.
		/// </summary>
		public UIPanelManager() : base(System.Web.UI.HtmlTextWriterTag.Div)
		{
		
		}

		/// <summary>
		/// Office2003Blue gets the fixed light blue 196,218,250 and every other visual style gets
		/// the system control color. BackColorSplitter uses this as the default that needs no
		/// ViewState entry.
		/// </summary>
		private Color GetDefaultSplitterColor(PanelVisualStyle visualStyle)
		{
			if(visualStyle == PanelVisualStyle.Office2003Blue)
			{
				return Color.FromArgb(196, 218, 250);
			}
			return SystemColors.Control;
		}

		/// <summary>
		/// The getter falls back to the default for the current visual style whenever nothing is
		/// stored. Because a stored value is the only thing that overrides it, the unset color
		/// follows later changes to VisualStyle.
		/// </summary>
		[Description("The background color of splitter bars."), DefaultValue(typeof(Color), "196,218,250")]
		public Color BackColorSplitter
		{
			get
			{
				object savedColor = ViewState[global::a.lh("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒼᓙᓕᓒᓝᓝᓎᓛ")];
				if(savedColor == null)
				{
					return GetDefaultSplitterColor(VisualStyle);
				}
				else 
				{
					return (Color) savedColor;
				}
			}
			set
			{
				// Setting the value the getter already returns does nothing. Setting Color.Empty,
				// or the current style's default, removes the entry. Example: under
				// Office2003Blue, setting 196,218,250 clears the entry, so after a switch to
				// Standard the getter returns SystemColors.Control.
				if(value != BackColorSplitter)
				{
					if(value.IsEmpty || value == GetDefaultSplitterColor(VisualStyle))
					{
						ViewState[global::a.lh("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒼᓙᓕᓒᓝᓝᓎᓛ")] = null;
					}
					else 
					{
						ViewState[global::a.lh("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒼᓙᓕᓒᓝᓝᓎᓛ")] = value;
					}
				}
			}
		}

		[Description("Gets or sets the text used when the content of the panel is being load in callback mode."), DefaultValue("Loading...")]
		public string CallBackLoadingPanelText
		{
			get
			{
				// A null or empty stored value falls back to the built-in default text, so an
				// empty text can never be shown.
				string text = (string) ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒹᓊᓗᓎᓕᒽᓎᓡᓝ")];
				if (!string.IsNullOrEmpty(text)) 
				{
					return text;
				}
				else
				{			
					return global::a.lh("ᒵᓘᓊᓍᓒᓗᓐᒗᒗᒗ");
				}
			}
			set 
			{
				// The comparison ignores case, so any casing of the default text clears the entry
				// and the getter then returns the default in its own casing. Every other value,
				// null included, is stored as given.
				if(string.Compare(value, global::a.lh("ᒵᓘᓊᓍᓒᓗᓐᒗᒗᒗ"), true) == 0)
				{
					ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒹᓊᓗᓎᓕᒽᓎᓡᓝ")] = null;
				}
				else 
				{
					ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒹᓊᓗᓎᓕᒽᓎᓡᓝ")] = value;
				}	
			}
		}	

		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)), Description("Gets or sets a value containing the image to use as the callback loading indicator."), DefaultValue("jsloading.gif")]
		public string CallBackLoadingImage
		{
			get
			{
				// As with the loading text, a null or empty entry reads as the built-in default
				// image name.
				string image = (string) ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(image))
				{
					return image;
				}
				else
				{			
					return global::a.lh("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ");
				}
			}
			set
			{
				// Any casing of the default image name clears the entry. Other values are kept as
				// given and may be a page-relative URL.
				if(string.Compare(value, global::a.lh("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"), true) == 0)
				{
					ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")] = null;
				}
				else 
				{
					ViewState[global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}	

		/// <summary>
		/// Fills loadingPanelTemplate with the resolved image URL and the loading text, then
		/// HTML-encodes the result. GetInitializationScript passes it only in CallBack mode and
		/// passes an empty string otherwise.
		/// </summary>
		internal string CallBackLoadingHtml
		{
			get
			{
				string html = string.Format(loadingPanelTemplate, CallBackLoadingImageUrl, CallBackLoadingPanelText);
				return System.Web.HttpUtility.HtmlEncode(html);
			}
		}
		
		/// <summary>
		/// Only the built-in default image name, matched without regard to case, is turned into an
		/// embedded web resource URL through GetImageUrl. Any other value is returned unchanged, as
		/// a URL the page supplies.
		/// </summary>
		internal string CallBackLoadingImageUrl
		{
			get
			{
				if (string.Compare(CallBackLoadingImage, global::a.lh("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"), true) == 0)
				{
					return GetImageUrl(CallBackLoadingImage);
				}
				return CallBackLoadingImage;
			}
		}

		/// <summary>
		/// Created on first read. If view state tracking has already begun, the new object starts
		/// tracking too, so changes made to it afterwards are saved. DefaultPanelSettings, Layouts,
		/// PanelPadding, TabSettings and TabStripFormatStyle follow the same pattern.
		/// </summary>
		[Description("Gets a UIClientEvents object to set up client events."), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public UIClientEvents ClientEvents
		{
			get
			{
				if (clientEvents == null)
				{
					clientEvents = new UIClientEvents();
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)clientEvents).TrackViewState();
					}
				}
				return clientEvents;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null), Browsable(false)]
		public UIPanelLayout CurrentLayout
		{
			get
			{
				return currentLayout;
			}
			set
			{
				// Does nothing when the same layout is assigned again. Outside
				// RestoreCurrentLayout a CurrentLayoutChanging handler may cancel, and the old
				// layout then stays in place untouched.
				if(currentLayout != value)
				{
					if (!applyingLayout && RaiseCurrentLayoutChanging())
					{
						return;
					}
					// The order matters. The old layout is detached and deselected, the new one is
					// attached, the flat panel list is dropped, the layout is applied, and only
					// then is its ID saved. Assigning null applies an empty reader, which returns
					// every manager property to its default and clears the root.
					if(currentLayout != null)
					{
						currentLayout.SetManager(null);				
						currentLayout.Selected = false;
					}
					currentLayout = value;
					if(currentLayout != null)
					{
						currentLayout.SetManager(this);
					}
					ResetPanels();
					ApplyCurrentLayout();
					CurrentLayoutID = currentLayout != null ? currentLayout.GetLayoutID() : null;
				}
			}
		}
		
		/// <summary>
		/// The current layout's ID as saved in ViewState, or empty when there is none. On the next
		/// request, MustRestoreLayout and IsLayoutSynchronized compare it with the live layout to
		/// decide whether the layout must be rebuilt.
		/// </summary>
		private string CurrentLayoutID
		{
			get
			{
				string layoutID = (string)ViewState[global::a.lh("ᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝᒲᒭ")];
				if(layoutID != null)
				{
					return layoutID;
				}
				return string.Empty;
			}
			set
			{
				ViewState[global::a.lh("ᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝᒲᒭ")] = value;
			}
		}

		/// <summary>
		/// DataMember and DataSource are placeholders: their getters return fixed values and their
		/// setters discard the input.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue("")]
		public string DataMember
		{
			get
			{
				return string.Empty;
			}
			set
			{
			}
		}

		[DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public object DataSource
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[Description("Contains default settings for panels managed by the control."), NotifyParentProperty(true), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter))]
		public DefaultPanelSettings DefaultPanelSettings
		{
			get
			{
				if (defaultPanelSettings == null)
				{
					defaultPanelSettings = new DefaultPanelSettings(this);
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)defaultPanelSettings).TrackViewState();
					}
				}
				return defaultPanelSettings;
			}		
		}

		[Obsolete("Default images are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string ImagesFolderPath
		{
			get
			{
				string path = (string)ViewState[global::a.lh("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")];
				if(path != null)
				{
					return path;
				}
				return global::a.lh("ᒘᓊᓜᓙᓗᓎᓝᓈᓌᓕᓒᓎᓗᓝᒘᓓᓊᓗᓞᓜᓈᓠᓎᓋᓈᓞᓒᒘᓒᓖᓊᓐᓎᓜ");
			}
			// Only a value that differs, ignoring case, from the built-in default path is stored.
			// The getter returns that default whenever nothing is stored.
			set
			{
				if(string.Compare(value, global::a.lh("ᒘᓊᓜᓙᓗᓎᓝᓈᓌᓕᓒᓎᓗᓝᒘᓓᓊᓗᓞᓜᓈᓠᓎᓋᓈᓞᓒᒘᓒᓖᓊᓐᓎᓜ"), true) == 0)
				{
					ViewState[global::a.lh("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = null;
				}
				else
				{
					ViewState[global::a.lh("ᒲᓖᓊᓐᓎᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = value;
				}
			}
		}
		
		[PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Browsable(false)]
		public UIPanelLayoutCollection Layouts
		{
			get
			{
				if (layouts == null)
				{
					layouts = new UIPanelLayoutCollection(this);
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)layouts).TrackViewState();
					}
				}
				return layouts;
			}
		}

		[Description("Gets or sets the mode that will use the control to operate."), DefaultValue(OperationMode.Server)]
		public OperationMode OperationMode
		{
			get
			{
				object mode = ViewState[global::a.lh("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")];
				if(mode != null)
				{
					return (OperationMode) mode;
				}
				return OperationMode.Server;
			}
			// Values outside the OperationMode enum throw. Server is the default and clears the
			// entry. CallBack additionally brings in the callback script and a callback event
			// reference during pre-render.
			set
			{
				if(!Enum.IsDefined(typeof(OperationMode), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if(value == OperationMode.Server)
				{
					ViewState[global::a.lh("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = null;
				}
				else 
				{
					ViewState[global::a.lh("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ")] = value;
				}		
			}
		}

		[Description("Dock padding settings for all edges of the container control"), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter))]
		public PanelPadding PanelPadding
		{
			get
			{
				if (panelPadding == null)
				{
					panelPadding = new PanelPadding();
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)panelPadding).TrackViewState();
					}
				}
				return panelPadding;
			}
		}

		/// <summary>
		/// Pre-order walk: a group is added before its members, and members are visited in
		/// collection order. Groups whose Panels collection is null contribute only themselves.
		/// </summary>
		private void AddPanelsRecursive(UIPanelCollection collection, UIPanelBase panel)
		{
			collection.AddPanel(panel);
			if (panel is UIPanelGroup)
			{
				UIPanelGroup group = (UIPanelGroup) panel;
				if (group.Panels != null)
				{
					foreach (UIPanelBase child in group.Panels)
					{
						AddPanelsRecursive(collection, child);
					}
				}
			}
		}

		[DefaultValue(null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIPanelCollection Panels
		{
			// A flat list of the root and all its descendants, built on first read and null while
			// there is no root. ResetPanels and SetRootPanel drop it, so the next read rebuilds it
			// from the current tree.
			get
			{
				if (panels == null && rootPanel != null)
				{
					panels = new UIPanelCollection(this);
					AddPanelsRecursive(panels, rootPanel);
				}
				return panels;
			}
		}

		/// <summary>
		/// Collects the Tab-style groups from the flat list without duplicates. Render uses it to
		/// draw one scroller per group.
		/// </summary>
		private ArrayList TabGroups
		{
			get
			{
				ArrayList groups = new ArrayList();
				foreach (UIPanelBase panel in this.Panels)
				{
					if ((panel is UIPanelGroup) && ((UIPanelGroup)panel).GroupStyle == PanelGroupStyle.Tab && !groups.Contains(panel))
					{
						groups.Add(panel);
					}
				}
				return groups;
			}
		}

		[Description("Gets or sets a value specifying if a postback should be raised when a panel is selected. "), DefaultValue(false)]
		public bool PostBackOnSelection
		{
			get
			{
				object postBack = ViewState[global::a.lh("ᒹᓘᓜᓝᒫᓊᓌᓔᒸᓗᒼᓎᓕᓎᓌᓝᓒᓘᓗ")];
				return (postBack != null && (bool) postBack)? true : false;
			}
			set
			{
				if(!value)
				{
					ViewState[global::a.lh("ᒹᓘᓜᓝᒫᓊᓌᓔᒸᓗᒼᓎᓕᓎᓌᓝᓒᓘᓗ")] = null; 
				}
				else 
				{
					ViewState[global::a.lh("ᒹᓘᓜᓝᒫᓊᓌᓔᒸᓗᒼᓎᓕᓎᓌᓝᓒᓘᓗ")] = value;
				}
			}
		}

		/// <summary>
		/// For each panel, in Panels order, formats its client object ID and Key into a pair, joins
		/// the pairs with a fixed separator and wraps the list in an outer format. With no panels
		/// it returns a fixed literal. GetInitializationScript is reached only after a root has
		/// been found, so Panels is not null here.
		/// </summary>
		private string PanelKeys
		{
			get
			{
				StringBuilder keys = new StringBuilder();
				foreach (UIPanelBase panel in Panels)
				{
					if (keys.Length > 0)
					{
						keys.Append(global::a.lh("ᒕ"));
					}
					keys.Append(string.Format(global::a.lh("ᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐ"), ((IClientObject)panel).ObjectID, panel.Key));
				}
				if(keys.Length > 0)
				{
					return string.Format(global::a.lh("ᓄᓤᒙᓦᓆ"), keys.ToString());
				}
				return global::a.lh("ᓗᓞᓕᓕ");
			}
		}

		private HtmlForm ParentForm
		{
			// The looked-up control is cached, but it is returned only when it is an HtmlForm;
			// otherwise the result is null and ParentFormID falls back to an empty string.
			get
			{
				if (parentForm == null) 
				{
					parentForm = JanusCommon.GetParentForm(this);
				}
				return (parentForm as HtmlForm);
			}
		}

		private string ParentFormID
		{
			get
			{
				if (ParentForm != null)
				{
					return ParentForm.ClientID;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Clears and discards the flat panel list, so the next read of Panels walks the tree
		/// again.
		/// </summary>
		internal void ResetPanels()
		{
			if (panels != null)
			{
				panels.Clear();
			}
			panels = null;
		}
		
		[Description("Gets or sets a value specifying the appearance for controls managed by the control."), DefaultValue(PanelVisualStyle.Office2003Blue)]
		public PanelVisualStyle VisualStyle
		{
			get
			{
				object style = ViewState[global::a.lh("ᒹᓊᓗᓎᓕᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")];
				if(style != null)
				{
					return (PanelVisualStyle) style;
				}
				return PanelVisualStyle.Office2003Blue;
			}
			set
			{
				// Undefined values throw. Office2003Blue is the default and clears the entry.
				// UseDefault is stored as Standard, so reading the property after setting
				// UseDefault returns Standard. Any real change also resets the visual style held
				// by DefaultPanelSettings.
				if(!Enum.IsDefined(typeof(PanelVisualStyle), value))
				{
					throw new InvalidEnumArgumentException();
				}
				if(value != VisualStyle)
				{
					if(value == PanelVisualStyle.Office2003Blue)
					{
						ViewState[global::a.lh("ᒹᓊᓗᓎᓕᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")] = null;
					}
					else if(value == PanelVisualStyle.UseDefault)
					{
						ViewState[global::a.lh("ᒹᓊᓗᓎᓕᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")] = PanelVisualStyle.Standard;
					}
					else 
					{
						ViewState[global::a.lh("ᒹᓊᓗᓎᓕᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ")] = value;
					}
					DefaultPanelSettings.ResetVisualStyle();
				}			
			}
		}
		
		/// <summary>
		/// Color schemes apply only at run time and only for styles other than Standard and
		/// UseDefault. UseDesignColorScheme is the same test for design time.
		/// </summary>
		internal bool UseColorScheme
		{
			get
			{
				if(IsDesignMode)
				{
					return false;
				}
				if(VisualStyle == PanelVisualStyle.Standard || VisualStyle == PanelVisualStyle.UseDefault)
				{
					return false;
				}
				return true;
			}
		}

		internal bool IsOffice2007Style
		{
			get
			{
				return VisualStyle == PanelVisualStyle.Office2007Blue;
			}
		}
		
		internal bool UseDesignColorScheme
		{
			get
			{
				if(!IsDesignMode)
				{
					return false;
				}
				if(VisualStyle == PanelVisualStyle.Standard || VisualStyle == PanelVisualStyle.UseDefault)
				{
					return false;
				}
				return true;
			}
		}

		internal Janus.Web.UI.Internal.ColorSchemeProvider ColorScheme
		{
			get
			{
				// Created once, for whatever visual style is current at the moment of that first
				// read.
				if(colorScheme == null)
				{
					colorScheme = new Janus.Web.UI.Internal.ColorSchemeProvider(this, VisualStyle);
				}
				return colorScheme;
			}
		}
		
		[Description("Gets or sets a value indicating wheter the group panels should be rendered using a XHTML strict mode. "), DefaultValue(true)]
		public bool RenderGroupPanelsInStrictMode
		{
			get
			{
				object strictMode = ViewState[global::a.lh("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")];
				return (strictMode == null || (bool) strictMode);
			}
			set
			{
				// The default is true, so only false is stored. A missing entry reads as true.
				if(value)
				{
					ViewState[global::a.lh("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")] = null; 
				}
				else 
				{
					ViewState[global::a.lh("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ")] = value; 
				}
			}
		}
		
		[Browsable(false), DefaultValue(null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UIPanelBase RootPanel
		{
			get
			{
				return rootPanel;
			}
			// Rejects null and any panel that already has a Manager. The GroupPanel and Panel
			// setters route here, so the same checks apply to both.
			set
			{
				if(value == null)
				{
					throw new InvalidOperationException();
				}
				if(value.Manager != null)
				{
					throw new InvalidOperationException();
				}
				SetRootPanel(value);
			}
		}

		/// <summary>
		/// Accepts null, which ReadLayout uses to clear the root. When the manager is already
		/// tracking, the panel first prepares its view state (if it is not yet tracking) and then
		/// starts tracking. The panel then gets this manager, a generated key if its Key is empty,
		/// and 100% for an empty height or width. Finally the flat list is dropped.
		/// </summary>
		internal void SetRootPanel(UIPanelBase panel)
		{
			if(IsTrackingViewState && panel != null)
			{
				if (!((System.Web.UI.IStateManager)panel).IsTrackingViewState)
				{
					panel.PrepareViewState();
				}
				((System.Web.UI.IStateManager)panel).TrackViewState(); 
			}		
			rootPanel = panel;
			if(rootPanel != null)
			{
				rootPanel.Manager = this;
				if (rootPanel.Key.Length == 0)
				{
					rootPanel.Key = Janus.Web.UI.Internal.PanelKeyGenerator.Generate(UniqueID, 0);
				}
				Unit height = rootPanel.Height;
				if(height.IsEmpty)
				{
					rootPanel.Height = Unit.Percentage(100);
				}
				if(rootPanel.Width.IsEmpty)
				{
					rootPanel.Width = Unit.Percentage(100);
				}
			}
			if (panels != null)
			{
				panels.Clear();
			}
			panels = null;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
		public UIPanelGroup GroupPanel
		{
			// A typed view of the root that returns null when the root is a plain panel. Panel,
			// below, does the reverse. AddParsedSubObject uses the setters of both.
			get
			{
				if(rootPanel == null)
				{
					return null;
				}
				if(! (rootPanel is UIPanelGroup))
				{
					return null;
				}
				return (UIPanelGroup) rootPanel;
			}
			set
			{
				RootPanel = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), DefaultValue(null)]
		public UIPanel Panel
		{
			get
			{
				if(rootPanel == null)
				{
					return null;
				}
				if(! (rootPanel is UIPanel))
				{
					return null;
				}
				return (UIPanel) rootPanel;
			}
			set
			{
				RootPanel = value;
			}
		}	

		[Obsolete("Default scripts are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public string ScriptsFolderPath
		{
			get
			{
				string path = (string)ViewState[global::a.lh("ᒼᓌᓛᓒᓙᓝᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")];
				if(path == null || path.Length == 0)
				{
					return string.Empty;
				}
				return path;
			}
			set
			{
				// Null and empty both clear the entry, and the getter maps a missing entry to an
				// empty string.
				if(value == null || value.Length == 0)
				{
					ViewState[global::a.lh("ᒼᓌᓛᓒᓙᓝᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = null;
				}
				else
				{
					ViewState[global::a.lh("ᒼᓌᓛᓒᓙᓝᓜᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = value;
				}
			}
		}

		[Description("Gets or sets a value specifying the width of splitter bars."), DefaultValue(4)]
		public int SplitterSize
		{
			get
			{
				object size = ViewState[global::a.lh("ᒼᓙᓕᓒᓝᓝᓎᓛᒼᓒᓣᓎ")];
				if(size != null)
				{
					return (int) size;
				}
				return 4;
			}
			set
			{
				// Negative sizes throw. The default of 4 clears the entry, and WriteProperties
				// writes the size only when it differs from 4.
				if(value < 0)
				{
					throw new ArgumentOutOfRangeException();
				}
				if(value == 4)
				{
					ViewState[global::a.lh("ᒼᓙᓕᓒᓝᓝᓎᓛᒼᓒᓣᓎ")] = null;
				}
				else
				{
					ViewState[global::a.lh("ᒼᓙᓕᓒᓝᓝᓎᓛᒼᓒᓣᓎ")] = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("Gets a TabSettings object containing the default settings for the tabs managed by the control."), DefaultValue(null), TypeConverter(typeof(ExpandableObjectConverter)), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public TabSettings TabSettings
		{
			get
			{
				if (tabSettings == null)
				{
					tabSettings = new TabSettings();
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)tabSettings).TrackViewState();
					}
				}
				return tabSettings;
			}
		}

		[Description("Gets a UIFormatStyle with the settings used to render the tab strip of Tab panel group."), DefaultValue(null), PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty)]
		public UIFormatStyle TabStripFormatStyle
		{
			get
			{
				if (tabStripFormatStyle == null)
				{
					tabStripFormatStyle = new UIFormatStyle((Janus.Web.UI.Internal.IStyleOwner)this);
					if (IsTrackingViewState)
					{
						((System.Web.UI.IStateManager)tabStripFormatStyle).TrackViewState();
					}
				}
				return tabStripFormatStyle;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Default schemes are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
		public string ColorSchemeFolderPath
		{
			get
			{
				string path = (string) ViewState[global::a.lh("ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")];
				if(!string.IsNullOrEmpty(path))
				{
					return path;
				}
				return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
				{
					ViewState[global::a.lh("ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = null;
				}
				else
				{
					ViewState[global::a.lh("ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ")] = value;
				}
			}
		}
		
		/// <summary>
		/// Builds a new style each call: the visual style's tab strip defaults first, then the
		/// user's TabStripFormatStyle merged over them. The stored style itself is never changed
		/// here.
		/// </summary>
		internal UIFormatStyle GetTabStripFormatStyle()
		{
			UIFormatStyle style = new UIFormatStyle(VisualStyle, (Janus.Web.UI.Internal.IStyleOwner)this);
			style.ApplyTabStripDefaults();
			style.MergeWith(TabStripFormatStyle);
			return style;
		}

		/// <summary>
		/// Returns a fixed cursor name at design time, or when the request's browser name matches
		/// one fixed value without regard to case. Every other browser gets an empty string.
		/// Outside design time it reads Page.Request, so a page and request must be present.
		/// </summary>
		internal string GetHandCursor()
		{
			if(Site != null && Site.DesignMode)
			{
				return global::a.lh("ᓑᓊᓗᓍ");
			}
			string browser = Page.Request.Browser.Browser;
			if (string.Compare(browser, global::a.lh("ᒲᒮ"), true) == 0)
			{
				return global::a.lh("ᓑᓊᓗᓍ");
			}
			return string.Empty;
			
		}

		internal string GetNavigatorResizeCursor()
		{
			return global::a.lh("ᒷᒖᓛᓎᓜᓒᓣᓎ");
		}

		/// <summary>
		/// Chooses between two fixed cursor names depending on SupportsIE6Cursors. The vertical
		/// variant below works the same way with its own pair.
		/// </summary>
		internal string GetHorizontalResizeCursor()
		{
			if (SupportsIE6Cursors)
			{
				return global::a.lh("ᓛᓘᓠᒖᓛᓎᓜᓒᓣᓎ");
			}
			return global::a.lh("ᒷᒖᓛᓎᓜᓒᓣᓎ");
		}

		internal string GetVerticalResizeCursor()
		{
			if (SupportsIE6Cursors)
			{
				return global::a.lh("ᓌᓘᓕᒖᓛᓎᓜᓒᓣᓎ");
			}
			return global::a.lh("ᓎᒖᓛᓎᓜᓒᓣᓎ");
		}
		
		/// <summary>
		/// With no layouts, a restore is needed only when a layout ID was saved. With layouts, a
		/// restore is needed when the live layout's ID differs from the saved one, ignoring case.
		/// Example: saved "B" and current "A" gives true. Saved "B" with no current layout gives
		/// false.
		/// </summary>
		private bool MustRestoreLayout
		{
			get
			{
				if(layouts == null || layouts.Count == 0)
				{
					if(CurrentLayoutID.Length > 0)
					{
						return true;
					}
					return false;			
				}
				if(currentLayout != null && CurrentLayoutID.Length > 0 && string.Compare(currentLayout.GetLayoutID(), CurrentLayoutID, true) != 0)
				{
					return true;
				}
				return false;		
			}
		}
		
		/// <summary>
		/// Out of sync when an ID was saved but there are no layouts, or when the live layout's ID
		/// differs from the saved one in a case-sensitive comparison. No saved ID, or no current
		/// layout, counts as in sync.
		/// </summary>
		private bool IsLayoutSynchronized
		{
			get
			{
				if(layouts == null || layouts.Count == 0)
				{
					if(CurrentLayoutID.Length > 0)
					{
						return false;
					}
					return true;
				}
				if(CurrentLayoutID.Length == 0)
				{
					return true;
				}
				if(currentLayout != null && currentLayout.GetLayoutID() != CurrentLayoutID)
				{
					return false;
				}
				return true;
			}
		}

		internal bool IsRootGroupFloating
		{
			get
			{
				return rootPanel != null && (rootPanel is UIPanelGroup && ((UIPanelGroup)rootPanel).IsFloating());
			}
		}	

		/// <summary>
		/// Depth-first search through nested groups that stops at the first group with the
		/// requested style. Plain panels are skipped because only groups can contain further
		/// panels.
		/// </summary>
		internal bool ContainsGroupStyle(UIPanelCollection collection, PanelGroupStyle groupStyle)
		{	
			foreach(UIPanelBase panel in collection)
			{
				if(panel is UIPanelGroup)
				{
					if(((UIPanelGroup)panel).GroupStyle == groupStyle)
					{
						return true;			
					}
					bool found = ContainsGroupStyle(((UIPanelGroup)panel).Panels, groupStyle);
					if(found)
					{
						return found;		
					}
				}
			}
			return false;
		}	

		/// <summary>
		/// Checks the root itself before its members. The result is false when there is no root or
		/// when the root is a plain panel.
		/// </summary>
		internal bool ContainsGroupStyle(PanelGroupStyle groupStyle)
		{
			if(rootPanel != null && rootPanel is Janus.Web.UI.Dock.UIPanelGroup)
			{
				if(((UIPanelGroup) rootPanel).GroupStyle == groupStyle)
				{
					return true;
				}
				return ContainsGroupStyle(((UIPanelGroup) rootPanel).Panels, groupStyle);
			}
			return false;
			
		}

		/// <summary>
		/// A sited control reports its site's DesignMode. An unsited control with no HttpContext is
		/// also treated as being in the designer.
		/// </summary>
		internal bool IsDesignMode
		{
			get
			{
				if(Site != null)
				{
					return Site.DesignMode;
				}
				if(this.Context == null)
				{
					return true;
				}
				return false;
			}
		}

		internal bool SupportsUpLevelScripts
		{
			get
			{
				return JanusClient.SupportsUpLevelScripts(this);
			}
		}

		internal bool SupportsScripts
		{
			get
			{
				return JanusClient.SupportsScripts(this);
			}
		}

		/// <summary>
		/// False at design time, and false when the browser's TagWriter is Html32TextWriter or
		/// derives from it. Rendering of the color scheme and CSS depends on this.
		/// </summary>
		internal bool SupportsHtml40
		{
			get
			{
				if(Site != null && Site.DesignMode)
				{
					return false;
				}	
				if(typeof(Html32TextWriter).IsAssignableFrom(Page.Request.Browser.TagWriter))
				{
					return false;
				}
				return true;
			}
		}

		internal bool SupportsIE50Up
		{
			get
			{
				return JanusClient.SupportsIE50Up(this);
			}
		}

		internal bool IsOpera
		{
			get
			{
				return JanusClient.SupportsOpera(this);
			}
		}

		/// <summary>
		/// True at design time. Otherwise the browser name must match one fixed value, ignoring
		/// case, and the major version must be at least 6.
		/// </summary>
		internal bool SupportsIE6Cursors
		{
			get
			{
				if(Site != null && Site.DesignMode)
				{
					return true;
				}
				HttpBrowserCapabilities browser = Page.Request.Browser;
				if (string.Compare(browser.Browser, global::a.lh("ᒲᒮ"), true) == 0 && browser.MajorVersion >= 6 && browser.MinorVersion >= 0)
				{
					return true;
				}
				return false;
			}
		}	

		internal bool IsMozilla
		{
			get
			{
				return JanusClient.SupportsMozilla(this);
			}
		}

		internal bool IsChrome
		{
			get
			{
				return JanusClient.SupportsChrome(this);
			}
		}

		WebControl Janus.Web.UI.Internal.IStyleOwner.Control
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Rebuilds a mismatched layout first, so the posted object IDs are looked up in the right
		/// tree. Example: a status of "A,1|B,0" sends "A,1" to panel A and "B,0" to panel B, and an
		/// unknown ID throws. Returning false means ASP.NET never asks for
		/// RaisePostDataChangedEvent.
		/// </summary>
		protected virtual bool LoadPostData(string postDataKey, NameValueCollection values)
		{
			if(MustRestoreLayout)
			{
				RestoreCurrentLayout();
			}
			mainStatus = values[ClientID + global::a.lh("ᓈᓖᓊᓒᓗᓜᓝᓊᓝᓞᓜ")];
			if (mainStatus != null && mainStatus.Length > 0)
			{
				foreach (string panelState in mainStatus.Split(new char[]{'|'}))
				{
					string objectID = panelState.Split(new char[]{','})[0];
					UIPanelBase panel = FindPanel(objectID);
					if (panel == null)
					{
						throw new InvalidOperationException(string.Format(global::a.lh("ᒹᓊᓗᓎᓕᒉᓠᓒᓝᓑᒉᓌᓕᓒᓎᓗᓝᒉᓒᓍᒉᒐᓤᒙᓦᒐᒉᓒᓜᒉᓗᓞᓕᓕᒉᓘᓛᒉᓒᓗᓟᓊᓕᓒᓍ"), objectID));
					}
					panel.LoadClientState(panelState);
				}
				// After the panels take their client state, the live layout records that state, so
				// a later SaveLayoutFile or restore sees it.
				if (CurrentLayout != null)
				{
					CurrentLayout.Update();
				}
			}
			// In a callback under Server mode, registers for postback data again for the
			// callback's page cycle.
			if (Page != null && Page.IsCallback && OperationMode == OperationMode.Server)
			{
				Page.RegisterRequiresPostBack(this);
			}
			return false;
		}
		
		bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
		{
			return LoadPostData(postDataKey, values);
		}

		protected virtual void RaisePostDataChangedEvent()
		{
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
			RaisePostDataChangedEvent();
		}

		/// <summary>
		/// An empty argument is ignored. An argument that begins with the selected-panel prefix
		/// goes to ProcessSelectedPanelChanged. Any non-empty argument then updates the live
		/// layout.
		/// </summary>
		protected virtual void RaisePostBackEvent(string eventArgument)
		{
			if(eventArgument.Length > 0)
			{
				if(eventArgument.IndexOf(global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒹᓊᓗᓎᓕᒬᓑᓊᓗᓐᓎᓍ")) == 0)
				{
					ProcessSelectedPanelChanged(eventArgument);
				}
				if (CurrentLayout != null)
				{
					CurrentLayout.Update();
				}
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
		{
			RaisePostBackEvent(eventArgument);
		}

		/// <summary>
		/// Appends a container element under the document element, which must already exist. Only
		/// UIPanel instances with UpdateContentOnCallback set contribute: each adds an element with
		/// its object ID, its Text and its rendered content as CDATA.
		/// </summary>
		private void AppendPanelsContent(System.Xml.XmlDocument document)
		{
			System.Xml.XmlNode panelsNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒹᒪᒷᒮᒵᒼ"), global::a.lh(""));
			document.DocumentElement.AppendChild(panelsNode);
			foreach (UIPanelBase panel in Panels)
			{
				if ((panel is UIPanel) && ((UIPanel)panel).UpdateContentOnCallback)
				{
					StringBuilder content = new StringBuilder();
					StringWriter stringWriter = new StringWriter(content);
					HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
					((UIPanel)panel).RenderPanelContent(htmlWriter);
					string html = content.ToString();
					System.Xml.XmlNode panelNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒹᒪᒷᒮᒵ"), global::a.lh(""));
					panelsNode.AppendChild(panelNode);
					System.Xml.XmlNode idNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒲᒭ"), global::a.lh(""));
					System.Xml.XmlNode idText = document.CreateNode(XmlNodeType.Text, global::a.lh(""), global::a.lh(""));
					idText.Value = ((IClientObject)panel).ObjectID;
					idNode.AppendChild(idText);
					panelNode.AppendChild(idNode);
					System.Xml.XmlNode textNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒽᒮᓁᒽ"), global::a.lh(""));
					System.Xml.XmlNode textValue = document.CreateNode(XmlNodeType.Text, global::a.lh(""), global::a.lh(""));
					textValue.Value = panel.Text;
					textNode.AppendChild(textValue);
					panelNode.AppendChild(textNode);
					System.Xml.XmlNode contentNode = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
					contentNode.Value = html;
					panelNode.AppendChild(contentNode);	
				}
			}
		}

		/// <summary>
		/// EnsureChildControls runs first so the panels have controls to render. The reply holds
		/// the panel contents, UICallbackManager's nodes, the callback state as CDATA and, only
		/// when one exists, a validation string. The document is then serialized to a string.
		/// </summary>
		private string GetRefreshManagerResult(string argument)
		{
			string result = string.Empty;		
			EnsureChildControls();
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			System.Xml.XmlNode managerNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒶᒪᒷᒪᒰᒮᒻ"), global::a.lh(""));
			document.AppendChild(managerNode);
			AppendPanelsContent(document);
			UICallbackManager.AppendCallbackNodes(document, this);
			string state = UICallbackManager.GetCallbackState(this);
			string validation = UICallbackManager.GetStateValidation(state, this);
			System.Xml.XmlNode stateNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒼᒽᒪᒽᒮ"), global::a.lh(""));
			managerNode.AppendChild(stateNode);				
			System.Xml.XmlNode stateData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
			stateData.Value = state;
			stateNode.AppendChild(stateData);
			if (!string.IsNullOrEmpty(validation))
			{
				System.Xml.XmlNode validationNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒿᒪᒵᒲᒭᒪᒽᒲᒸᒷ"), global::a.lh(""));
				managerNode.AppendChild(validationNode);				
				System.Xml.XmlNode validationData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
				validationData.Value = validation;
				validationNode.AppendChild(validationData);
			}			
			StringWriter stringWriter = new StringWriter();
			System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
			document.WriteTo(xmlWriter);
			result = stringWriter.ToString();				
			return result;
		}

		private string GetRefreshPanelResult(string argument)
		{
			return GetLoadPanelResult(argument);
		}
		
		/// <summary>
		/// The argument is split on ':' and the second part is the panel's object ID. An argument
		/// with no ':' throws here, and ProcessCallback turns that into an error reply. A missing
		/// panel, or a group, yields an empty string. A found UIPanel builds its controls, is
		/// marked loaded, and has its content rendered into the reply.
		/// </summary>
		private string GetLoadPanelResult(string argument)
		{
			string result = string.Empty;		
			string callbackData = argument;
			string[] parts = callbackData.Split(new char[]{':'});
			UIPanelBase panel = FindPanel(parts[1]);
			if(panel != null && panel is UIPanel)
			{
				((UIPanel)panel).CreatePanelControls();
				((UIPanel)panel).SetContentLoaded(true);
				StringBuilder content = new StringBuilder();
				StringWriter stringWriter = new StringWriter(content);
				HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
				((UIPanel)panel).RenderPanelContent(htmlWriter);
				string html = content.ToString();				
				System.Xml.XmlDocument document = new System.Xml.XmlDocument();
				System.Xml.XmlNode managerNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒶᒪᒷᒪᒰᒮᒻ"), global::a.lh(""));
				document.AppendChild(managerNode);
				System.Xml.XmlNode panelNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒹᒪᒷᒮᒵ"), global::a.lh(""));
				managerNode.AppendChild(panelNode);						
				System.Xml.XmlNode panelData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
				panelData.Value = html;
				panelNode.AppendChild(panelData);
				UICallbackManager.AppendCallbackNodes(document, this);
				string state = UICallbackManager.GetCallbackState(this);
				string validation = UICallbackManager.GetStateValidation(state, this);	
				System.Xml.XmlNode stateNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒼᒽᒪᒽᒮ"), global::a.lh(""));
				managerNode.AppendChild(stateNode);				
				System.Xml.XmlNode stateData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
				stateData.Value = state;
				stateNode.AppendChild(stateData);
				if (!string.IsNullOrEmpty(validation))
				{
					System.Xml.XmlNode validationNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒿᒪᒵᒲᒭᒪᒽᒲᒸᒷ"), global::a.lh(""));
					managerNode.AppendChild(validationNode);				
					System.Xml.XmlNode validationData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
					validationData.Value = validation;
					validationNode.AppendChild(validationData);
				}			
				StringWriter resultWriter = new StringWriter();
				System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(resultWriter);
				document.WriteTo(xmlWriter);
				result = resultWriter.ToString();				
			}
			return result;
		}

		/// <summary>
		/// Wraps the exception's stack trace as CDATA in an error element under the given root. The
		/// one-argument form uses the same root element name as the successful replies.
		/// </summary>
		private string GetErrorResult(Exception exception, string rootName)
		{
			System.Xml.XmlDocument document = new System.Xml.XmlDocument();
			System.Xml.XmlNode rootNode = document.CreateNode(XmlNodeType.Element, rootName, global::a.lh(""));
			document.AppendChild(rootNode);
			System.Xml.XmlNode errorNode = document.CreateNode(XmlNodeType.Element, global::a.lh("ᒮᒻᒻᒸᒻ"), global::a.lh(""));
			rootNode.AppendChild(errorNode);
			System.Xml.XmlNode errorData = document.CreateNode(XmlNodeType.CDATA, global::a.lh(""), global::a.lh(""));
			errorData.Value = exception.StackTrace;
			errorNode.AppendChild(errorData);
			StringWriter stringWriter = new StringWriter();
			System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
			document.WriteTo(xmlWriter);
			return stringWriter.ToString();
		}

		private string GetErrorResult(Exception exception)
		{
			return GetErrorResult(exception, global::a.lh("ᒶᒪᒷᒪᒰᒮᒻ"));
		}

		void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			callbackArgument = eventArgument;
		}

		/// <summary>
		/// Dispatches on which of three fixed prefixes the argument starts with. An argument with
		/// no known prefix gives an empty result. Any exception thrown by a handler becomes the
		/// error XML instead of reaching the page.
		/// </summary>
		private string ProcessCallback(string argument)
		{
			string result = string.Empty;
			try
			{
				if (argument.IndexOf(global::a.lh("ᒵᓘᓊᓍᒹᓊᓗᓎᓕ"), 0) == 0)
				{
					result = GetLoadPanelResult(argument);
				}
				else if (argument.IndexOf(global::a.lh("ᒻᓎᓏᓛᓎᓜᓑᒹᓊᓗᓎᓕ"), 0) == 0)
				{
					result = GetRefreshPanelResult(argument);
				}
				else if (argument.IndexOf(global::a.lh("ᒻᓎᓏᓛᓎᓜᓑᒶᓊᓗᓊᓐᓎᓛ"), 0) == 0)
				{
					result = GetRefreshManagerResult(argument);
				}
			}
			catch (Exception exception)
			{
				result = GetErrorResult(exception);
			}
			return result;
		}

		string ICallbackEventHandler.GetCallbackResult()
		{
			return ProcessCallback(callbackArgument);
		}

		IJanusLayout IJanusControl.CreateLayoutFromStream(System.IO.Stream stream)
		{
			return UIPanelLayout.FromStream(stream);
		}

		IJanusLayout IJanusControl.CreateLayoutFromXMLReader(System.Xml.XmlReader xmlReader)
		{
			return UIPanelLayout.FromXMLReader(xmlReader);
		}

		IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString)
		{
			return UIPanelLayout.FromXMLString(xmlString);
		}

		/// <summary>
		/// Only a request for IJanusControl produces a new manager. Every other type throws
		/// NotImplementedException.
		/// </summary>
		object IJanusControl.CreateObject(Type type)
		{
			if (type == typeof(IJanusControl))
			{
				return new UIPanelManager();
			}
			throw new NotImplementedException();
		}

		IJanusLayout IJanusControl.GetLayout()
		{
			return GetLayout();
		}

		string IJanusControl.GetVersion()
		{
			return GetUIVersionString();
		}

		System.Collections.IList IJanusControl.Layouts
		{
			get
			{
				return layouts;
			}
		}

		void IJanusControl.LoadJanusLayout(IJanusLayout layout)
		{
			// Only UIPanelLayout instances are accepted. Anything else throws before LoadLayout
			// runs.
			if(!(layout is UIPanelLayout))
			{
				throw new InvalidOperationException();
			}
			LoadLayout((UIPanelLayout) layout);
		}

		void IJanusControl.LoadLayout(System.IO.Stream stream)
		{
			LoadLayoutFile(stream);
		}

		void IJanusControl.SaveLayout(System.IO.Stream stream)
		{
			SaveLayoutFile(stream);
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}

		void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			ReadLayout(reader);
		}

		/// <summary>
		/// Sets every property through its setter, so a missing entry takes the default and the
		/// setter removes its ViewState key. A missing sub-object entry nulls its field, so the
		/// next read creates a fresh default. ApplyCurrentLayout passes an empty reader here to
		/// reset the whole manager.
		/// </summary>
		private void ReadLayout(Janus.Windows.Common.Layouts.JanusLayoutReader reader)
		{
			BackColorSplitter = (Color) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒼᓙᓕᓒᓝᓝᓎᓛ"), typeof(Color), Color.FromArgb(196, 218, 250)));
			CallBackLoadingImage = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"), typeof(string), global::a.lh("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"));
			CallBackLoadingPanelText = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒹᓊᓗᓎᓕᒽᓎᓡᓝ"), typeof(string), global::a.lh("ᒵᓘᓊᓍᓒᓗᓐᒗᒗᒗ"));
			Janus.Windows.Common.Layouts.PropertyValue property = reader[global::a.lh("ᒬᓕᓒᓎᓗᓝᒮᓟᓎᓗᓝᓜ")];
			if(property != null)
			{
				property.DeserializeObject(ClientEvents);
			}
			else
			{
				clientEvents = null;
			}
			property = reader[global::a.lh("ᒭᓎᓏᓊᓞᓕᓝᒹᓊᓗᓎᓕᒼᓎᓝᓝᓒᓗᓐᓜ")];
			if(property != null)
			{
				property.DeserializeObject(DefaultPanelSettings);
			}
			else
			{
				defaultPanelSettings = null;
			}
			Height = (Unit) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒱᓎᓒᓐᓑᓝ"), typeof(Unit), Unit.Empty));
			OperationMode = (OperationMode) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ"), typeof(OperationMode), OperationMode.Server));
			property = reader[global::a.lh("ᒹᓊᓗᓎᓕᒹᓊᓍᓍᓒᓗᓐ")];
			if(property != null)
			{
				property.DeserializeObject(PanelPadding);
			}
			else
			{
				panelPadding = null;
			}
			PostBackOnSelection = (bool) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒹᓘᓜᓝᒫᓊᓌᓔᒸᓗᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), typeof(bool), false));
			RenderGroupPanelsInStrictMode = (bool) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ"), typeof(bool), true));
			// A root entry without a type name throws. The group marker is checked before the
			// plain-panel marker. If neither matches, panel stays null and the RootPanel setter
			// throws. With no root entry at all, SetRootPanel(null) clears the root and the flat
			// list.
			string rootPanelType = (string) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒻᓘᓘᓝᒹᓊᓗᓎᓕᒽᓢᓙᓎ"), typeof(string), string.Empty));
			property = reader[global::a.lh("ᒻᓘᓘᓝᒹᓊᓗᓎᓕ")];
			if(property != null && rootPanelType == global::a.lh(""))
			{
				throw new InvalidOperationException();
			}
			if(property != null)
			{
				Janus.Web.UI.Dock.UIPanelBase panel = null;
				if (rootPanelType.IndexOf(global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒰᓛᓘᓞᓙ")) >= 0)
				{
					panel = new UIPanelGroup();
				}
				else if(rootPanelType.IndexOf(global::a.lh("ᒾᒲᒹᓊᓗᓎᓕ")) >= 0)
				{
					panel = new UIPanel();
				}
				RootPanel = panel;
				property.DeserializeObject(RootPanel);
			}
			else
			{
				SetRootPanel(null);
			}
			SplitterSize = (int) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒼᓙᓕᓒᓝᓝᓎᓛᒼᓒᓣᓎ"), typeof(int), 4));
			property = reader[global::a.lh("ᒽᓊᓋᒼᓎᓝᓝᓒᓗᓐᓜ")];
			if(property != null)
			{
				property.DeserializeObject(TabSettings);
			}
			else
			{
				tabSettings = null;
			}
			property = reader[global::a.lh("ᒽᓊᓋᒼᓝᓛᓒᓙᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ")];
			if(property != null)
			{
				property.DeserializeObject(TabStripFormatStyle);
			}
			else
			{
				tabStripFormatStyle = null;
			}
			Width = (Unit) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᓀᓒᓍᓝᓑ"), typeof(Unit), Unit.Empty));
			VisualStyle = (PanelVisualStyle) (JanusLayoutReader.GetPropertyValue(reader, global::a.lh("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof(PanelVisualStyle), PanelVisualStyle.Office2003Blue));
		}

		/// <summary>
		/// The full form also writes the layout collection when it holds any layouts. WriteLayout
		/// omits it, so a layout made by GetLayout never contains other layouts.
		/// </summary>
		void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			WriteProperties(writer);
			if (layouts != null && layouts.Count > 0)
			{
				writer.AddValue(global::a.lh("ᒵᓊᓢᓘᓞᓝᓜ"), layouts);
			}		
		}

		private void WriteLayout(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			WriteProperties(writer);
		}

		/// <summary>
		/// Writes only what differs from the defaults that ReadLayout assumes. Sub-objects are
		/// written only when their field exists. The splitter color is compared with 196,218,250
		/// whatever the visual style, so under Standard the SystemColors.Control fallback differs
		/// and is written.
		/// </summary>
		private void WriteProperties(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			if(BackColorSplitter != Color.FromArgb(196, 218, 250))
			{
				writer.AddValue(global::a.lh("ᒫᓊᓌᓔᒬᓘᓕᓘᓛᒼᓙᓕᓒᓝᓝᓎᓛ"), BackColorSplitter);
			}
			if(string.Compare(CallBackLoadingPanelText, global::a.lh("ᒵᓘᓊᓍᓒᓗᓐᒗᒗᒗ"), true) != 0)
			{
				writer.AddValue(global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒹᓊᓗᓎᓕᒽᓎᓡᓝ"), CallBackLoadingPanelText);
			}
			if(string.Compare(CallBackLoadingImage, global::a.lh("ᓓᓜᓕᓘᓊᓍᓒᓗᓐᒗᓐᓒᓏ"), true) != 0)
			{
				writer.AddValue(global::a.lh("ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"), CallBackLoadingImage);
			}
			if(clientEvents != null)
			{
				writer.AddValue(global::a.lh("ᒬᓕᓒᓎᓗᓝᒮᓟᓎᓗᓝᓜ"), ClientEvents);
			}
			if(defaultPanelSettings != null)
			{
				writer.AddValue(global::a.lh("ᒭᓎᓏᓊᓞᓕᓝᒹᓊᓗᓎᓕᒼᓎᓝᓝᓒᓗᓐᓜ"), DefaultPanelSettings);
			}
			Unit height = Height;
			if(!height.IsEmpty)
			{
				writer.AddValue(global::a.lh("ᒱᓎᓒᓐᓑᓝ"), Height);
			}
			if(OperationMode != OperationMode.Server)
			{
				writer.AddValue(global::a.lh("ᒸᓙᓎᓛᓊᓝᓒᓘᓗᒶᓘᓍᓎ"), OperationMode);
			}
			if(panelPadding != null)
			{
				writer.AddValue(global::a.lh("ᒹᓊᓍᓍᓒᓗᓐ"), panelPadding);
			}
			if(PostBackOnSelection)
			{
				writer.AddValue(global::a.lh("ᒹᓘᓜᓝᒫᓊᓌᓔᒸᓗᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), PostBackOnSelection);
			}
			if(!RenderGroupPanelsInStrictMode)
			{
				writer.AddValue(global::a.lh("ᒻᓎᓗᓍᓎᓛᒰᓛᓘᓞᓙᒹᓊᓗᓎᓕᓜᒲᓗᒼᓝᓛᓒᓌᓝᒶᓘᓍᓎ"), RenderGroupPanelsInStrictMode);
			}
			if(rootPanel != null)
			{
				// The root's full type name is written before the root, and ReadLayout picks the
				// class to create from it.
				writer.AddValue(global::a.lh("ᒻᓘᓘᓝᒹᓊᓗᓎᓕᒽᓢᓙᓎ"), rootPanel.GetType().FullName);
				writer.AddValue(global::a.lh("ᒻᓘᓘᓝᒹᓊᓗᓎᓕ"), rootPanel);
			}
			if(SplitterSize != 4)
			{
				writer.AddValue(global::a.lh("ᒼᓙᓕᓒᓝᓝᓎᓛᒼᓒᓣᓎ"), SplitterSize);
			}
			if(tabSettings != null)
			{
				writer.AddValue(global::a.lh("ᒽᓊᓋᒼᓎᓝᓝᓒᓗᓐᓜ"), TabSettings);
			}
			if(tabStripFormatStyle != null)
			{
				writer.AddValue(global::a.lh("ᒽᓊᓋᒼᓝᓛᓒᓙᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), tabStripFormatStyle);
			}
			if(!Width.IsEmpty)
			{
				writer.AddValue(global::a.lh("ᓀᓒᓍᓝᓑ"), Width);
			}
			if(VisualStyle != PanelVisualStyle.Office2003Blue)
			{
				writer.AddValue(global::a.lh("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), VisualStyle);
			}
		}	

		/// <summary>
		/// The events are stored in the control's Events list under static keys, so a page with no
		/// handlers allocates no delegates.
		/// </summary>
		[Description("Occurs after the CurrentLayout property has changed.")]
		public event EventHandler CurrentLayoutChanged
		{
			add
			{
				Events.AddHandler(EventCurrentLayoutChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventCurrentLayoutChanged, value);
			}
		}

		private void RaiseCurrentLayoutChanged()
		{
			EventHandler handler = (EventHandler)Events[EventCurrentLayoutChanged];
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
			
		[Description("Occurs before the CurrentLayout changes.")]
		public event System.ComponentModel.CancelEventHandler CurrentLayoutChanging
		{
			add
			{
				Events.AddHandler(EventCurrentLayoutChanging, value);
			}
			remove
			{
				Events.RemoveHandler(EventCurrentLayoutChanging, value);
			}
		}

		/// <summary>
		/// Returns true only when a handler set Cancel. With no handlers, the change always goes
		/// ahead.
		/// </summary>
		private bool RaiseCurrentLayoutChanging()
		{
			System.ComponentModel.CancelEventHandler handler = (System.ComponentModel.CancelEventHandler)Events[EventCurrentLayoutChanging];
			if (handler != null)
			{
				System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
				handler(this, args);
				return args.Cancel;
			}
			return false;
		}
		
		[Description("Occurs when the SelectedPanel changes.")]
		public event Janus.Web.UI.Dock.PanelActionEventHandler SelectedPanelChanged
		{
			add
			{
				Events.AddHandler(EventSelectedPanelChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedPanelChanged, value);
			}
		}
		
		/// <summary>
		/// The argument must split on ':' into exactly three parts, for example "X:a:b", giving the
		/// previous panel a and the newly selected panel b; any other count throws. An unknown ID
		/// on either side makes the event a silent no-op. A cancelling SelectedPanelChanging
		/// handler stops the change before the selected panel is activated.
		/// </summary>
		internal void ProcessSelectedPanelChanged(string argument)
		{
				string eventData = argument;
				string[] parts = eventData.Split(new char[]{':'});
				if(parts.Length != 3)
				{
					throw new InvalidOperationException();
				}
				UIPanelBase previousPanel = Panels.FindPanel(parts[1]);
				UIPanelBase selectedPanel = Panels.FindPanel(parts[2]);
				if(previousPanel == null || selectedPanel == null)
				{
					return;
				}
				if (RaiseSelectedPanelChanging(selectedPanel))
				{
					return;
				}
				RaiseSelectedPanelChanged(selectedPanel);
		}

		/// <summary>
		/// The panel is activated before the handlers run, so they see it as the active panel.
		/// </summary>
		internal void RaiseSelectedPanelChanged(UIPanelBase panel)
		{
			if(panel != null)
			{
				panel.Activate();
			}
			PanelActionEventHandler handler = (PanelActionEventHandler)Events[EventSelectedPanelChanged];
			if (handler != null)
			{
				handler(this, new PanelActionEventArgs(panel));
			}
		}

		[Description("Occurs when the SelectedPanel is about to be changed.")]
		public event Janus.Web.UI.Dock.PanelActionCancelEventHandler SelectedPanelChanging
		{
			add
			{
				Events.AddHandler(EventSelectedPanelChanging, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedPanelChanging, value);
			}
		}
		
		internal bool RaiseSelectedPanelChanging(UIPanelBase panel)
		{
			bool cancel = false;
			PanelActionCancelEventHandler handler = (PanelActionCancelEventHandler)Events[EventSelectedPanelChanging];
			if (handler != null)
			{
				PanelActionCancelEventArgs args = new PanelActionCancelEventArgs(panel);
				handler(this, args);
				cancel = args.Cancel;
			}
			return cancel;
		}

		/// <summary>
		/// At each child it first tries that child's own FindControl, which searches its naming
		/// container, and then walks down into its children. The first match wins.
		/// </summary>
		private System.Web.UI.Control FindControlRecursive(System.Web.UI.ControlCollection controls, string id)
		{
			foreach(System.Web.UI.Control control in controls)
			{
				System.Web.UI.Control found = control.FindControl(id);
				if(found != null)
				{
					return found;
				}
				found = FindControlRecursive(control.Controls, id);
				if(found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Creates the child controls before searching. Only this control's children are searched,
		/// not the base lookup.
		/// </summary>
		public override System.Web.UI.Control FindControl(string id)
		{
			base.EnsureChildControls();
			return FindControlRecursive(Controls, id);
		}

		/// <summary>
		/// Stores the manager's properties, without the layout collection, under a fixed entry
		/// name. LoadLayout and ApplyCurrentLayout read that same entry name back.
		/// </summary>
		public UIPanelLayout GetLayout()
		{
			UIPanelLayout layout = new UIPanelLayout();
			Janus.Windows.Common.Layouts.JanusLayoutWriter writer = new Janus.Windows.Common.Layouts.JanusLayoutWriter();
			WriteLayout(writer);
			Janus.Windows.Common.Layouts.JanusLayoutWriter.StoreInLayout(global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ"), writer, layout);
			return layout;
		}

		public static string GetUIVersionString()
		{
			return typeof(UIPanelManager).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Reads the file version from the assembly's code base path, which is an escaped URI
		/// converted to a local path, rather than from the assembly name.
		/// </summary>
		internal static string GetFileVersion()
		{
			string path = new System.Uri(typeof(UIPanelManager).Assembly.EscapedCodeBase).LocalPath;
			System.Diagnostics.FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
			return versionInfo.FileVersion;
		}

		internal static string GetMajorVersion()
		{
			return typeof(UIPanelManager).Assembly.GetName().Version.Major.ToString();
		}
		
		/// <summary>
		/// Null, or an empty LayoutString, throws ArgumentNullException. A layout that is not
		/// standalone throws InvalidOperationException. The resolved layout is read into the
		/// manager's properties. CurrentLayout is left as it is, and a layout without the manager
		/// entry changes nothing.
		/// </summary>
		public void LoadLayout(UIPanelLayout layout)
		{
			if(layout == null || layout.LayoutString == global::a.lh(""))
			{
				throw new ArgumentNullException();
			}
			if(! layout.IsStandalone())
			{
				throw new InvalidOperationException(global::a.lh("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
			}
			layout = layout.GetResolvedLayout();
			Janus.Windows.Common.Layouts.JanusLayoutReader reader = Janus.Windows.Common.Layouts.JanusLayoutReader.FromLayout(layout);
			Janus.Windows.Common.Layouts.PropertyValue property = reader[global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ")];
			if(property != null)
			{
				ReadLayout(property.GetLayoutReader());
			}
		}

		/// <summary>
		/// Uses a different entry name from single layouts. The properties are read first, then the
		/// layout collection is replaced, then CurrentLayout is set to the collection's current
		/// layout or to null. That setter reapplies the layout and resets the panels, but only when
		/// the value actually changes. A stream without the entry changes nothing.
		/// </summary>
		public void LoadLayoutFile(System.IO.Stream stream)
		{
			Janus.Windows.Common.Layouts.JanusLayoutReader reader = Janus.Windows.Common.Layouts.JanusLayoutReader.FromStream(stream);
			Janus.Windows.Common.Layouts.PropertyValue property = reader[global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒵᓊᓢᓘᓞᓝᒯᓒᓕᓎ")];
			if(property != null)
			{
				Janus.Windows.Common.Layouts.JanusLayoutReader managerReader = (Janus.Windows.Common.Layouts.JanusLayoutReader) property.GetLayoutReader();
				ReadLayout(managerReader);
				Layouts.Clear();
				property = managerReader[global::a.lh("ᒵᓊᓢᓘᓞᓝᓜ")];
				if(property != null)
				{
					property.DeserializeObject(layouts);
				}
				UIPanelLayout layout = layouts != null ? layouts.GetCurrentLayout() : null;
				if(layout != null)
				{
					CurrentLayout = layout;
				}
				else
				{
					CurrentLayout = null;
				}
			}
		}

		public void SaveLayoutFile(System.IO.Stream stream)
		{
			// The live layout records the panels' present state first, so the file stores it
			// together with the manager and the layout collection under the file entry name.
			if(currentLayout != null)
			{
				currentLayout.Update();
			}
			Janus.Windows.Common.Layouts.PropertyValue property = new Janus.Windows.Common.Layouts.PropertyValue(global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒵᓊᓢᓘᓞᓝᒯᓒᓕᓎ"), this);
			property.LayoutType = global::a.lh("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒗᒭᓘᓌᓔᒗᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛ");
			Janus.Windows.Common.Layouts.JanusLayoutWriter writer = new Janus.Windows.Common.Layouts.JanusLayoutWriter(property, true);
			writer.FillStream(stream);
		}
		
		/// <summary>
		/// Depth-first search by client object ID. The root is checked before its members, and the
		/// result is null when nothing matches or there is no root.
		/// </summary>
		private UIPanelBase FindPanel(string objectID, UIPanelCollection collection)
		{
			foreach (UIPanelBase panel in collection)
			{
				if (((IClientObject)panel).ObjectID == objectID)
				{
					return panel;
				}
				if(panel is UIPanelGroup)
				{
					UIPanelBase found = FindPanel(objectID, ((UIPanelGroup)panel).Panels);
					if(found != null)
					{
						return found;
					}
				}
			}
			return null;
		}

		private UIPanelBase FindPanel(string objectID)
		{
			if(rootPanel != null)
			{
				if (((IClientObject)rootPanel).ObjectID == objectID)
				{
					return rootPanel;
				}
				if(rootPanel is UIPanelGroup)
				{
					return FindPanel(objectID, ((UIPanelGroup)rootPanel).Panels);
				}
			}
			return null;
		}	
		
		internal string GetImageUrl(string imageName)
		{
			// Both URLs come from resources embedded in this assembly. The scheme form also
			// includes the visual style's name in lower case, so each style has its own folder of
			// images, and an empty image name returns an empty string.
			return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), string.Format(global::a.lh("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓒᓖᓊᓐᓎᓜᒗᓤᒙᓦ"), imageName));
		}

		internal string GetSchemeImageUrl(string imageName)
		{
			return GetSchemeImageUrl(VisualStyle, imageName);
		}

		internal string GetSchemeImageUrl(PanelVisualStyle visualStyle, string imageName)
		{
			if (string.IsNullOrEmpty(imageName))
			{
				return string.Empty;
			}
			return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), string.Format(global::a.lh("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓑᓎᓖᓎᓜᒗᓤᒙᓦᒗᓤᒚᓦ"), visualStyle.ToString().ToLower(), imageName));
		}

		internal string GetScriptUrl(string scriptName)
		{
			return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), string.Format(global::a.lh("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓜᓌᓛᓒᓙᓝᓜᒗᓤᒙᓦ"), scriptName));
		}

		/// <summary>
		/// Puts two fixed strings in front of the template markup. Any exception during building
		/// gives an empty source.
		/// </summary>
		private string BuildTemplateSource(string template)
		{
			string source;
			try
			{
				StringBuilder builder = new StringBuilder();
				builder.Append(global::a.lh("ᒥᒎᒩᒉᒬᓘᓗᓝᓛᓘᓕᒉᒎᒧ"));
				builder.Append(global::a.lh("ᑶᑳ"));
				builder.Append(template);
				source = builder.ToString();
			}
			catch
			{
				source = string.Empty;
			}
			return source;
		}

		/// <summary>
		/// Empty input gives null. At design time the template is parsed through the designer host.
		/// At run time the source is written to a file named from the session ID in the application
		/// root, loaded through Page.LoadTemplate and deleted in the finally block. Any exception
		/// gives null.
		/// </summary>
		internal ITemplate ParseTemplate(string template)
		{
			ITemplate result = null;
			try
			{
				if(template == null || template.Length == 0)
				{
					return null;
				}
				System.ComponentModel.Design.IDesignerHost designerHost;
				string fileName, filePath;
				System.IO.StreamWriter writer;
				if(Site != null && Site.DesignMode)
				{
					designerHost = (System.ComponentModel.Design.IDesignerHost) Site.GetService(typeof(System.ComponentModel.Design.IDesignerHost));
					if(designerHost != null)
					{
						result = System.Web.UI.Design.ControlParser.ParseTemplate(designerHost, template);
					}
				}
				else
				{
					fileName = string.Format(global::a.lh("ᓓᓞᓒᓝᓤᒙᓦᒗᓊᓜᓌᓡ"), Page.Session.SessionID);
					filePath = string.Format(global::a.lh("ᓤᒙᓦᓅᓤᒚᓦ"), Page.MapPath(global::a.lh("ᒗ")), fileName);
					writer = new System.IO.StreamWriter(filePath, false);
					try
					{
						writer.Write(BuildTemplateSource(template));
						// The writer is closed before LoadTemplate reads the file and again in
						// finally, so it is also closed when Write throws; closing twice has no
						// further effect.
						writer.Close();
						result = Page.LoadTemplate(TemplateSourceDirectory + global::a.lh("ᒘ") + fileName);
					}
					finally
					{
						writer.Close();
						System.IO.File.Delete(filePath);
					}
				}
			}
			catch
			{
				result = null;
			}
			return result;
		}
			
		/// <summary>
		/// Looks up the layout by the saved ID and assigns it with applyingLayout set, so no
		/// changing event is raised and child controls are not reset. No match, or no layouts,
		/// leaves everything as it is.
		/// </summary>
		private void RestoreCurrentLayout()
		{		
			UIPanelLayout layout = layouts != null ? layouts.FindLayout(CurrentLayoutID) : null;
			if(layout != null)
			{
				applyingLayout = true;
				CurrentLayout = layout;
				applyingLayout = false;
			}
		}

		/// <summary>
		/// A missing layout, or one with an empty LayoutString, resets the manager through an empty
		/// reader. Otherwise the manager is filled from the layout's manager entry. Outside a
		/// restore it then raises CurrentLayoutChanged and discards the child controls so they are
		/// rebuilt for the new tree.
		/// </summary>
		private void ApplyCurrentLayout()
		{
			try
			{
				appliedLayout = currentLayout;
				UIPanelLayout layout = null;
				if(currentLayout != null)
				{
					layout = currentLayout.GetResolvedLayout();
				}
				if(layout == null || layout.LayoutString == global::a.lh(""))
				{
					ReadLayout(new Janus.Windows.Common.Layouts.JanusLayoutReader());
				}
				else
				{
					Janus.Windows.Common.Layouts.JanusLayoutReader reader = Janus.Windows.Common.Layouts.JanusLayoutReader.FromLayout(layout);
					Janus.Windows.Common.Layouts.PropertyValue property = reader[global::a.lh("ᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ")];
					if(property != null)
					{
						property.DeserializeObject(this);
					}
				}
				if(!applyingLayout)
				{
					RaiseCurrentLayoutChanged();
				}
				if(!applyingLayout)
				{
					ResetChildControls();
				}
				if(rebuildControls)
				{
					EnsureChildControls();
				}
				rebuildControls = false;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}	

		/// <summary>
		/// Receives each parsed inner element. Settings objects go to their fields and start
		/// tracking when the manager already tracks. Layouts are added to the collection, and the
		/// one flagged as current becomes currentLayout without an event and without being applied.
		/// </summary>
		protected override void AddParsedSubObject(object obj)
		{
			if(obj is UIClientEvents)
			{
				clientEvents = (UIClientEvents) obj;
				if (IsTrackingViewState)
				{
					((System.Web.UI.IStateManager)clientEvents).TrackViewState();
				}
			}
			else if (obj is DefaultPanelSettings)
			{
				defaultPanelSettings = (DefaultPanelSettings) obj;
				if (IsTrackingViewState)
				{
					((System.Web.UI.IStateManager)defaultPanelSettings).TrackViewState();
				}
				defaultPanelSettings.Manager = this;
			}
			else if (obj is PanelPadding)
			{
				panelPadding = (PanelPadding) obj;
				if (IsTrackingViewState)
				{
					((System.Web.UI.IStateManager)panelPadding).TrackViewState();
				}
			}
			else if (obj is TabSettings)
			{
				tabSettings = (TabSettings) obj;
				if (IsTrackingViewState)
				{
					((System.Web.UI.IStateManager)tabSettings).TrackViewState();
				}
			}
			else if(obj is UIPanelLayout)
			{
				if(layouts == null)
				{
					layouts = new UIPanelLayoutCollection(this);
				}
				UIPanelLayout layout = (UIPanelLayout) obj;
				layouts.Add(layout);
				layout.OnParsed();
				if(layout.IsCurrentLayout)
				{
					currentLayout = layout;
					currentLayout.Manager = this;
				}
			}
			else if(obj is UIFormatStyle)
			{
				// A parsed format style is copied into a new style owned by this manager, so the
				// tab strip style always has the manager as its owner.
				tabStripFormatStyle = new UIFormatStyle((Janus.Web.UI.Internal.IStyleOwner) this);
				if (IsTrackingViewState)
				{
					((System.Web.UI.IStateManager)tabStripFormatStyle).TrackViewState();
				}
				tabStripFormatStyle.MergeWith((UIFormatStyle) obj);
			}
			// This is a separate if, not part of the chain above. A parsed panel becomes the root
			// through the Panel or GroupPanel setter, which throws if the panel is already
			// managed. A later panel element replaces an earlier one.
			if(obj is UIPanelBase)
			{
				if(obj is UIPanel)
				{
					Panel = (UIPanel) obj;
				}
				else if(obj is UIPanelGroup)
				{
					GroupPanel = (UIPanelGroup) obj;
				}
				RootPanel.OnParsed();
			}		
		}

		/// <summary>
		/// For browsers reported as Mozilla, a width or height of 100% drops the padding style.
		/// Every other case gets the CSS padding from PanelPadding before the base attributes are
		/// added.
		/// </summary>
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			bool fullSize = false;
			if (IsMozilla)
			{
				Unit width = Width;
				Unit height = Height;
				if(!width.IsEmpty && width.Type == UnitType.Percentage && width.Value == 100)
				{
					fullSize = true;
				}
				else if(!height.IsEmpty && height.Type == UnitType.Percentage && height.Value == 100)
				{
					fullSize = true;
				}
			}
			if(!fullSize)
			{
				output.AddStyleAttribute(global::a.lh("ᓙᓊᓍᓍᓒᓗᓐ"), PanelPadding.GetCssValue());
			}
			base.AddAttributesToRender(output);		
		}

		/// <summary>
		/// Marks the children as not created and clears both the controls and their child state.
		/// The root then builds its panel controls, except while a layout is being applied, while
		/// view state is loading, or when there is no root.
		/// </summary>
		protected override void CreateChildControls()
		{
			ChildControlsCreated = false;
			Controls.Clear();
			ClearChildState();
			if(!applyingLayout && rootPanel != null && !loadingViewState)
			{			
				rootPanel.CreatePanelControls();
			}
		}

		/// <summary>
		/// Registers an empty hidden field whose name is formatted from ClientID. During an AJAX
		/// callback it goes through the AJAX script manager, and otherwise through ClientScript.
		/// </summary>
		private void RegisterStatusField()
		{
			if (IsAjaxCallback)
			{
				JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, string.Format(global::a.lh("ᓤᒙᓦᓈᓖᓊᓒᓗᓜᓝᓊᓝᓞᓜ"), ClientID), string.Empty);
			}
			else
			{
				Page.ClientScript.RegisterHiddenField(string.Format(global::a.lh("ᓤᒙᓦᓈᓖᓊᓒᓗᓜᓝᓊᓝᓞᓜ"), ClientID), string.Empty);
			}
		}
		
		internal bool IsAjaxCallback
		{
			get
			{
				if(isAjaxCallback == null)
				{
					isAjaxCallback = JanusCommon.IsAJAXCallback(this);
				}
				return (isAjaxCallback != null && (bool) isAjaxCallback);
			}
		}

		/// <summary>
		/// Only a found script manager is cached. While the lookup returns null, it runs again on
		/// each read.
		/// </summary>
		internal object AjaxScriptManager
		{
			get
			{
				if(scriptManager == null)
				{
					scriptManager = JanusCommon.GetScriptManager(this);
				}
				return scriptManager;
			}
		}

		/// <summary>
		/// HTML-encodes the script, then replaces CRLF pairs before lone CR and lone LF, so each
		/// pair becomes one replacement instead of two. Example: "a\r\nb\rc" with "" gives "abc".
		/// </summary>
		internal string EncodeScript(string script, string newLineReplacement)
		{
			script = Page.Server.HtmlEncode(script);
			string newLine;
			newLine = new string(new char[]{'\r', '\n'});
			script = script.Replace(newLine, newLineReplacement);
			newLine = new string(new char[]{'\r'});
			script = script.Replace(newLine, newLineReplacement);
			newLine = new string(new char[]{'\n'});
			script = script.Replace(newLine, newLineReplacement);
			return script;
		}

		/// <summary>
		/// Does nothing for browsers without script support. During an AJAX callback it registers
		/// three script files, or four in CallBack mode, through the AJAX manager. It also
		/// registers a cursor script for each of the navigator, horizontal-tile and vertical-tile
		/// styles found in the tree.
		/// </summary>
		private void RegisterClientScripts()
		{
			if (SupportsScripts)
			{	
				if (IsAjaxCallback)
				{
					StringBuilder scriptFiles = new StringBuilder();
					if (OperationMode == OperationMode.CallBack)
					{
						scriptFiles.AppendFormat(global::a.lh("ᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒕᒐᓤᒛᓦᒐᒕᒐᓤᒜᓦᒐ"), GetScriptUrl(global::a.lh("ᓞᓒᓌᓘᓖᓖᓘᓗᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓊᓙᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓌᓊᓕᓕᓋᓊᓌᓔᒗᓓᓜ")));
					}
					else
					{
						scriptFiles.AppendFormat(global::a.lh("ᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒕᒐᓤᒛᓦᒐ"), GetScriptUrl(global::a.lh("ᓞᓒᓌᓘᓖᓖᓘᓗᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓊᓙᓒᒗᓓᓜ")));
					}
					JanusCommon.RegisterAJAXClientScripts(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), scriptFiles);
				}
				if(ContainsGroupStyle(PanelGroupStyle.OutlookNavigator))
				{
					if (IsAjaxCallback)
					{
						string navigatorScript = string.Format(global::a.lh("ᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒸᓞᓝᓕᓘᓘᓔᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤ"), GetNavigatorResizeCursor());
						JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒻᒸᒬᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(navigatorScript.ToString(), string.Empty));
					}
					else
					{					
						string navigatorBlock = string.Format(global::a.lh("ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᑶᑳᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒸᓞᓝᓕᓘᓘᓔᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), GetNavigatorResizeCursor());
						Page.ClientScript.RegisterClientScriptBlock(GetType(), global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓛᓎᓜᓒᓣᓎᒸᓞᓝᓕᓘᓘᓔᒬᓞᓛᓜᓘᓛ"), navigatorBlock);
					}
				}			
				if(ContainsGroupStyle(PanelGroupStyle.HorizontalTiles))
				{
					if (IsAjaxCallback)
					{
						string horizontalScript = string.Format(global::a.lh("ᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒱᓘᓛᓒᓣᓘᓗᓝᓊᓕᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤ"), GetHorizontalResizeCursor());
						JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒻᒱᒬᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(horizontalScript.ToString(), string.Empty));
					}
					else
					{					
						string horizontalBlock = string.Format(global::a.lh("ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᑶᑳᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒱᓘᓛᓒᓣᓘᓗᓝᓊᓕᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), GetHorizontalResizeCursor());
						Page.ClientScript.RegisterClientScriptBlock(GetType(), global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓛᓎᓜᓒᓣᓎᒱᓘᓛᓒᓣᓘᓗᓝᓊᓕᒬᓞᓛᓜᓘᓛ"), horizontalBlock);
					}
				}
				if (ContainsGroupStyle(PanelGroupStyle.VerticalTiles))
				{
					if (IsAjaxCallback)
					{
						string verticalScript = string.Format(global::a.lh("ᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒿᓎᓛᓝᓒᓌᓊᓕᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤ"), GetVerticalResizeCursor());
						JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒿᒱᒬᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(verticalScript.ToString(), string.Empty));
					}
					else
					{					
						string verticalBlock = string.Format(global::a.lh("ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᑶᑳᓟᓊᓛᒉᓛᓎᓜᓒᓣᓎᒿᓎᓛᓝᓒᓌᓊᓕᒬᓞᓛᓜᓘᓛᒉᒦᒉᒋᓤᒙᓦᒋᒤᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), GetVerticalResizeCursor());
						Page.ClientScript.RegisterClientScriptBlock(GetType(), global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓛᓎᓜᓒᓣᓎᒿᓎᓛᓝᓒᓌᓊᓕᒬᓞᓛᓜᓘᓛ"), verticalBlock);
					}
				}
				// AJAX callbacks stop here, because their script files were already registered
				// above. A normal request instead writes one script tag per URL into a single
				// block registered under one key.
				if (IsAjaxCallback)
				{
					return;
				}
				object[] scriptUrls = null;
				StringBuilder scriptTags = new StringBuilder();
				if(SupportsUpLevelScripts)
				{
					if(OperationMode == OperationMode.CallBack)
					{				
						scriptUrls = new object[]{GetScriptUrl(global::a.lh("ᓞᓒᓌᓘᓖᓖᓘᓗᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓊᓙᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓌᓊᓕᓕᓋᓊᓌᓔᒗᓓᓜ"))};
					}
					else
					{
						scriptUrls = new object[]{GetScriptUrl(global::a.lh("ᓞᓒᓌᓘᓖᓖᓘᓗᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᒗᓓᓜ")), GetScriptUrl(global::a.lh("ᓞᓒᓊᓙᓒᒗᓓᓜ"))};
					}
				}
				if (scriptUrls != null && scriptUrls.Length > 0)
				{
					for (int index = 0; index < scriptUrls.Length; index++)
					{
						scriptTags.AppendFormat(global::a.lh("ᑶᑳᒉᒉᒉᒉᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓜᓛᓌᒦᒋᓤᒙᓦᒋᒧᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), scriptUrls[index]);
					}
					Page.ClientScript.RegisterClientScriptBlock(GetType(), global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓜᓌᓛᓒᓙᓝᓜ"), scriptTags.ToString());
				}
			}
		}

		/// <summary>
		/// The format arguments are, in order: ClientID, UniqueID, PostBackOnSelection as 0 or 1,
		/// OperationMode as an int, the parent form ID, the loading HTML (empty unless in CallBack
		/// mode), PanelKeys, the client events definition, the root's object ID, and a percent
		/// flag. Example: width 100% with an empty height gives 1, and both sizes in pixels give 0.
		/// </summary>
		private string GetInitializationScript()
		{
			StringBuilder script = new StringBuilder();
			script.AppendFormat(global::a.lh("ᑶᑳᓟᓊᓛᒉᓤᒙᓦᒉᒦᒉᓗᓎᓠᒉᒾᒲᒹᓊᓗᓎᓕᒶᓊᓗᓊᓐᓎᓛᒑᓄᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒕᓤᒛᓦᒕᓤᒜᓦᒕᒐᓤᒝᓦᒐᒕᒐᓤᒞᓦᒐᒕᓤᒢᓦᓆᒕᓤᒟᓦᒕᓤᒠᓦᒕᒐᓤᒡᓦᒐᒒᒤ"), ClientID, UniqueID, (PostBackOnSelection ? 1 : 0), (int) OperationMode, ParentFormID, OperationMode == OperationMode.CallBack ? CallBackLoadingHtml : global::a.lh(""), PanelKeys, ((IJanusClient)ClientEvents).ClientDefinition, ((IClientObject)RootPanel).ObjectID, ((!Width.IsEmpty && Width.Type == UnitType.Percentage) || (!Height.IsEmpty && Height.Type == UnitType.Percentage)) ? 1 : 0);
			return script.ToString();
		}

		/// <summary>
		/// Office2007Blue preloads one image list and every other style another. Each image
		/// produces one line formatted from the style name, its index and its scheme URL, and a
		/// line break goes between lines, so three images give two breaks.
		/// </summary>
		private string GetImagePreloadScript()
		{
			StringBuilder script = new StringBuilder();
			string[] images = null;
			if(VisualStyle == PanelVisualStyle.Office2007Blue)
			{
				images = new string[]{global::a.lh("ᓘᓗᓒᓝᓎᓖᓜᓎᓕᓎᓌᓝᓎᓍᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓋᓊᓌᓔᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓑᓘᓝᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓙᓛᓎᓜᓜᓎᓍᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒭᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒮᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒯᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒪᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒫᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒬᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒭᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒮᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒷᓘᓗᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒯᒗᓐᓒᓏ"),global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒪᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒭᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒫᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒮᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒬᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒱᓘᓝᒯᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒪᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒫᒗᓐᓒᓏ"), global::a.lh("ᒫᓕᓞᓎᒼᓎᓕᓎᓌᓝᓎᓍᒬᒗᓐᓒᓏ")};
			}
			else
			{
				images = new string[]{global::a.lh("ᓘᓗᓒᓝᓎᓖᓜᓎᓕᓎᓌᓝᓎᓍᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓋᓊᓌᓔᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓑᓘᓝᒗᓐᓒᓏ"), global::a.lh("ᓘᓗᓒᓝᓎᓖᓙᓛᓎᓜᓜᓎᓍᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒪᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒫᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒬᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒭᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒮᒗᓐᓒᓏ"), global::a.lh("ᒷᓘᓛᓖᓊᓕᒫᓕᓞᓎᒯᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒭᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒮᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒯᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒪᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒫᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒬᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒭᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒮᒗᓐᓒᓏ"), global::a.lh("ᒱᓘᓝᒫᓕᓞᓎᒯᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒪᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒭᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒫᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒮᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒬᒗᓐᓒᓏ"), global::a.lh("ᒼᓎᓕᓎᓌᓝᓎᓍᒫᓕᓞᓎᒯᒗᓐᓒᓏ")};
			}
			for (int index = 0; index < images.Length; index++)
			{
				if (index > 0)
				{
					script.AppendLine();
				}
				script.AppendFormat(global::a.lh("ᓟᓊᓛᒉᓒᓖᓐᓤᒙᓦᓤᒚᓦᒉᒦᒉᓗᓎᓠᒉᒲᓖᓊᓐᓎᒑᒒᒤᒉᑶᑳᓒᓖᓐᓤᒙᓦᓤᒚᓦᒗᓜᓛᓌᒉᒦᒉᒋᓤᒛᓦᒋᒤ"), VisualStyle.ToString(), index, GetSchemeImageUrl(images[index]));
			}
			return script.ToString();
		}

		/// <summary>
		/// Without a root nothing is registered. The AJAX branch passes the root's script
		/// definition before the initialization script, and the page branch passes them the other
		/// way round. The format strings fix their final order.
		/// </summary>
		private void RegisterStartupScripts()
		{
			if (rootPanel == null)
			{
				return;
			}
			string initScript = GetInitializationScript();
			StringBuilder definition = new StringBuilder();
			definition.Append(((IClientObject)rootPanel).GetScriptDefinition());
			if (IsAjaxCallback)
			{
				string ajaxScript = string.Format(global::a.lh("ᓤᒙᓦᒉᓤᒚᓦ"), definition.ToString(), initScript);
				JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒼᓌᓛᓒᓙᓝᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(ajaxScript, string.Empty));
			}
			else
			{
				StringBuilder startupBlock = new StringBuilder();
				startupBlock.AppendFormat(global::a.lh("ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᓤᒙᓦᑶᑳᓤᒚᓦᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), initScript, definition.ToString());
				Page.ClientScript.RegisterStartupScript(GetType(), string.Format(global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓤᒙᓦ"), ID), startupBlock.ToString());
			}
			// Images are preloaded only for styles other than Standard and only for browsers that
			// pass SupportsIE50Up.
			if (VisualStyle != PanelVisualStyle.Standard && SupportsIE50Up)
			{
				if (IsAjaxCallback)
				{
					JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒲᓖᓊᓐᓎᓜᓤᒙᓦ"), VisualStyle.ToString()), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(GetImagePreloadScript(), string.Empty));
				}
				else
				{
					StringBuilder preloadBlock = new StringBuilder();
					preloadBlock.AppendFormat(global::a.lh("ᑶᑳᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᑶᑳᓤᒙᓦᑶᑳᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), GetImagePreloadScript());
					Page.ClientScript.RegisterStartupScript(GetType(), string.Format(global::a.lh("ᓓᓊᓗᓞᓜᒣᓞᓒᒣᓤᒙᓦ"), VisualStyle.ToString()), preloadBlock.ToString());
				}
			}
			// Sends the color scheme URL and the CSS that were held back during an AJAX callback.
			// Both fields are filled earlier in the same OnPreRender.
			if (IsAjaxCallback && !string.IsNullOrEmpty(colorSchemeUrl))
			{
				string schemeScript = string.Format(global::a.lh("ᓊᓙᓙᓕᓢᒾᒲᒼᓌᓑᓎᓖᓎᒑᓄᒐᓤᒙᓦᒐᓆᒒᒤ"), colorSchemeUrl);
				JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒵᒲᒷᒴᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(schemeScript, string.Empty));
			}
			if (IsAjaxCallback && !string.IsNullOrEmpty(cssDefinition))
			{
				string styleScript = string.Format(global::a.lh("ᓊᓙᓙᓕᓢᒾᒲᒼᓝᓢᓕᓎᒼᓑᓎᓎᓝᒑᒐᓤᒙᓦᒐᒕᒐᓤᒚᓦᒐᒒᒤ"), ClientID, EncodeScript(cssDefinition, string.Empty));
				JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(UIPanelManager), string.Format(global::a.lh("ᓞᓒᒼᒽᓂᒵᒮᓤᒙᓦ"), ClientID), string.Format(global::a.lh("ᓞᓒᒪᓓᓊᓡᓤᒙᓦ"), ClientID), EncodeScript(styleScript, string.Empty));
			}
		}

		/// <summary>
		/// Resolves the scheme's embedded stylesheet URL. During an AJAX callback the URL is only
		/// stored, and otherwise it is registered with the page directly.
		/// </summary>
		private void RegisterColorScheme()
		{
			if (ColorScheme != null)
			{
				string schemeUrl = Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), ColorScheme.GetResourceName());
				if (IsAjaxCallback)
				{
					colorSchemeUrl = schemeUrl;
				}
				else
				{
					JanusClient.RegisterColorSchemeFile(this, schemeUrl);
				}
			}
		}

		/// <summary>
		/// Asks the root for its CSS. Nothing happens when there is no root or the CSS is empty.
		/// </summary>
		private void RegisterCssDefinition()
		{
			if(rootPanel == null)
			{
				return;
			}
			StringBuilder css = new StringBuilder();
			css.Append(((ICssDefinitionProvider)rootPanel).GetCssDefinition());
			if(css.Length > 0)
			{
				if (IsAjaxCallback)
				{
					cssDefinition = css.ToString();
				}
				else
				{
					JanusClient.RegisterCSSDefinition(this, css.ToString(), null);
				}
			}
		}

		/// <summary>
		/// The base load runs first, then a saved layout that no longer matches the live one is
		/// reapplied before the page's event handling.
		/// </summary>
		protected override void OnLoad(EventArgs args)
		{
			base.OnLoad(args);
			if(MustRestoreLayout)
			{
				RestoreCurrentLayout();
			}
		}

		/// <summary>
		/// Skips callbacks and empty messages. Every call uses the same registration key for a
		/// given control type, and ClientScript ignores repeated keys, so only the first alert in a
		/// request reaches the page.
		/// </summary>
		internal static void ShowAlert(string message, System.Web.UI.Control control)
		{
			Page page = control.Page;
			if (page.IsCallback)
			{
				return;
			}
			if (string.IsNullOrEmpty(message))
			{
				return;
			}
			StringBuilder script = new StringBuilder();
			script.AppendFormat(global::a.lh("ᒥᓜᓌᓛᓒᓙᓝᒉᓝᓢᓙᓎᒦᒋᓝᓎᓡᓝᒘᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒉᓕᓊᓗᓐᓞᓊᓐᓎᒦᒋᓓᓊᓟᓊᓜᓌᓛᓒᓙᓝᒋᒧᓊᓕᓎᓛᓝᒑᒋᓤᒙᓦᒋᒒᒤᒥᒘᓜᓌᓛᓒᓙᓝᒧ"), message);
			page.ClientScript.RegisterClientScriptBlock(control.GetType(), global::a.lh("ᓜᓌᓛᓒᓙᓝᒾᓗᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍ"), script.ToString());
		}

		private void ShowAlert(string message)
		{
			ShowAlert(message, this);
		}

		/// <summary>
		/// Without a root it returns before base.OnPreRender, leaving preRendered false. Panels
		/// with on-demand content whose direct parent is the root are marked loaded so they render
		/// now, while deeper ones wait for a load callback.
		/// </summary>
		protected override void OnPreRender(EventArgs args)
		{
			if(rootPanel == null)
			{
				return;
			}
			if(!ChildControlsCreated)
			{
				EnsureChildControls();
			}
			foreach(UIPanelBase panel in Panels)
			{
				if ((panel is UIPanel) && ((UIPanel)panel).IsContentOnDemand() && panel.ParentGroup != null && panel.ParentGroup == RootPanel)
				{					
					((UIPanel)panel).SetContentLoaded(true);				
				}
			}
			((IDesignerStyleProvider)rootPanel).GetDesignerStyle();
			if (SupportsHtml40)
			{
				if (UseColorScheme)
				{
					RegisterColorScheme();
				}
				RegisterCssDefinition();
			}
			// Scripts, startup code and the status field are registered only for up-level
			// browsers. The postback and callback references that follow make the page include its
			// postback and callback helper scripts.
			if (SupportsUpLevelScripts)
			{
				RegisterClientScripts();
				RegisterStartupScripts();
				RegisterStatusField();
			}			
			Page.ClientScript.GetPostBackEventReference(this, string.Empty);
			if(OperationMode == OperationMode.CallBack)
			{
				Page.ClientScript.GetCallbackEventReference(this, string.Empty, string.Empty, string.Empty);
			}
			// Registering for postback data and for raise-event ensures LoadPostData and
			// RaisePostBackEvent run on the next request even when no field named after this
			// control is posted.
			Page.RegisterRequiresPostBack(this);
			Page.RegisterRequiresRaiseEvent(this);
			base.OnPreRender(args);
			preRendered = true;
		}
			
		public override void RenderControl(HtmlTextWriter writer)
		{
			if (!string.IsNullOrEmpty(wrapperMarkup))
			{
				writer.Write(wrapperMarkup);
			}
			base.RenderControl(writer);
			if (!string.IsNullOrEmpty(wrapperMarkup))
			{
				writer.Write(wrapperMarkup);
			}
		}

		/// <summary>
		/// VerifyRenderingInServerForm throws when the control sits outside a server form. If
		/// pre-render was skipped, it runs here. The root's markup is written only when a root
		/// exists, and the helper markup after it only at run time for up-level browsers.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			if(Page != null)
			{
				Page.VerifyRenderingInServerForm(this);
			}
			if(!preRendered)
			{
				OnPreRender(EventArgs.Empty);
			}
			if(rootPanel != null)
			{	
				base.Render(output);
			}
			if(Site == null || !Site.DesignMode)
			{
				if(SupportsUpLevelScripts)
				{
					// Each helper element gets its attributes and styles added first, because
					// HtmlTextWriter applies them to the next RenderBeginTag. The tile splitter
					// bars are hidden, absolutely positioned, black and 4 pixels thick, with IDs
					// formatted from ClientID.
					if(ContainsGroupStyle(PanelGroupStyle.HorizontalTiles))
					{
						output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format(global::a.lh("ᓤᒙᓦᓈᓑᓝᓜ"),ClientID));
						output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Position, global::a.lh("ᓊᓋᓜᓘᓕᓞᓝᓎ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, global::a.lh("ᒚᒙᒙᒚ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, GetHorizontalResizeCursor());
						output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(4).ToString());
						if (IsMozilla)
						{
							output.AddStyleAttribute(global::a.lh("ᒖᓖᓘᓣᒖᓞᓜᓎᓛᒖᓜᓎᓕᓎᓌᓝ"), global::a.lh("ᓗᓘᓗᓎ"));
						}
						output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Color.Black));
						output.RenderBeginTag(HtmlTextWriterTag.Div);
						output.RenderEndTag();
					}
					if(ContainsGroupStyle(PanelGroupStyle.VerticalTiles))
					{
						output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format(global::a.lh("ᓤᒙᓦᓈᓟᓝᓜ"),ClientID));
						output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Position, global::a.lh("ᓊᓋᓜᓘᓕᓞᓝᓎ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, global::a.lh("ᒚᒙᒙᒚ"));
						output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, GetVerticalResizeCursor());
						output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(4).ToString());
						if (IsMozilla)
						{
							output.AddStyleAttribute(global::a.lh("ᒖᓖᓘᓣᒖᓞᓜᓎᓛᒖᓜᓎᓕᓎᓌᓝ"), global::a.lh("ᓗᓘᓗᓎ"));
						}
						output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(Color.Black));
						output.RenderBeginTag(HtmlTextWriterTag.Div);
						output.RenderEndTag();
					}
					// Each Tab group whose scroll buttons are not hidden gets a hidden 32-pixel
					// scroller holding a table of 16-pixel cells: previous, next and, when
					// ShowCloseButton is set, close. Cells take the scheme's CSS class, or else
					// Info colors, and images come from the matching URL helper.
					if(ContainsGroupStyle(PanelGroupStyle.Tab))
					{
						ArrayList tabGroups = TabGroups;
						foreach(UIPanelGroup group in tabGroups)
						{
							if (!group.IsTabScrollHidden())
							{						
								string scrollerID = string.Format(global::a.lh("ᓤᒙᓦᓈᓝᓜ"), ((IClientObject)group).ObjectID);
								output.AddAttribute(HtmlTextWriterAttribute.Id, scrollerID);
								output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, global::a.lh("ᓍᓎᓏᓊᓞᓕᓝ"));
								output.AddStyleAttribute(HtmlTextWriterStyle.Position, global::a.lh("ᓊᓋᓜᓘᓕᓞᓝᓎ"));
								output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
								output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, global::a.lh("ᒚᒙᒙᒚ"));
								output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(32).ToString());
								output.RenderBeginTag(HtmlTextWriterTag.Div);
								output.AddStyleAttribute(global::a.lh("ᓟᓒᓜᓒᓋᓒᓕᓒᓝᓢ"), global::a.lh("ᓑᓒᓍᓍᓎᓗ"));
								output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, global::a.lh("ᒛ"));
								output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, global::a.lh("ᒛ"));
								output.RenderBeginTag(HtmlTextWriterTag.Table);
								output.RenderBeginTag(HtmlTextWriterTag.Tr);
								if(UseColorScheme)
								{
									output.AddAttribute(HtmlTextWriterAttribute.Class, ColorScheme.GetCssClass(Janus.Web.UI.Internal.UISchemeElement.TabScroll));
								}
								else
								{
									output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(SystemColors.Info));
									output.AddStyleAttribute(global::a.lh("ᓋᓘᓛᓍᓎᓛ"), string.Format(global::a.lh("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.InfoText)));
								}
								output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
								output.RenderBeginTag(HtmlTextWriterTag.Td);
								output.AddAttribute(HtmlTextWriterAttribute.Border, global::a.lh("ᒙ"));
								if(UseColorScheme)
								{
									output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(ScrollPreviousImage));
								}
								else
								{
									output.AddAttribute(HtmlTextWriterAttribute.Src, GetImageUrl(ScrollPreviousImage));
								}
								output.AddAttribute(global::a.lh("ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), global::a.lh("ᓘᓗ"));
								output.RenderBeginTag(HtmlTextWriterTag.Img);
								output.RenderEndTag();
								output.RenderEndTag();
								if(UseColorScheme)
								{
									output.AddAttribute(HtmlTextWriterAttribute.Class, ColorScheme.GetCssClass(Janus.Web.UI.Internal.UISchemeElement.TabScroll));
								}
								else
								{
									output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(SystemColors.Info));
									output.AddStyleAttribute(global::a.lh("ᓋᓘᓛᓍᓎᓛ"), string.Format(global::a.lh("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.InfoText)));
								}
								output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
								output.RenderBeginTag(HtmlTextWriterTag.Td);
								output.AddAttribute(HtmlTextWriterAttribute.Border, global::a.lh("ᒙ"));
								if(UseColorScheme)
								{
									output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(ScrollNextImage));
								}
								else
								{
									output.AddAttribute(HtmlTextWriterAttribute.Src, GetImageUrl(ScrollNextImage));
								}
								output.AddAttribute(global::a.lh("ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), global::a.lh("ᓘᓗ"));
								output.RenderBeginTag(HtmlTextWriterTag.Img);
								output.RenderEndTag();
								output.RenderEndTag();				
								if(TabSettings.ShowCloseButton)
								{
									if(UseColorScheme)
									{
										output.AddAttribute(HtmlTextWriterAttribute.Class, ColorScheme.GetCssClass(Janus.Web.UI.Internal.UISchemeElement.TabScroll));
									}
									else
									{
										output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(SystemColors.Info));
										output.AddStyleAttribute(global::a.lh("ᓋᓘᓛᓍᓎᓛ"), string.Format(global::a.lh("ᒚᓙᓡᒉᓜᓘᓕᓒᓍᒉᓤᒙᓦ"), System.Drawing.ColorTranslator.ToHtml(SystemColors.InfoText)));
									}							
									output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
									output.RenderBeginTag(HtmlTextWriterTag.Td);
									output.AddAttribute(HtmlTextWriterAttribute.Border, global::a.lh("ᒙ"));
									if(UseColorScheme)
									{
										output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(CloseImage));
									}
									else
									{
										output.AddAttribute(HtmlTextWriterAttribute.Src, GetImageUrl(CloseImage));
									}
									output.AddAttribute(global::a.lh("ᓞᓗᓜᓎᓕᓎᓌᓝᓊᓋᓕᓎ"), global::a.lh("ᓘᓗ"));
									output.RenderBeginTag(HtmlTextWriterTag.Img);
									output.RenderEndTag();
									output.RenderEndTag();						
								}
								output.RenderEndTag();
								output.RenderEndTag();
								output.RenderEndTag();
							}
						}
					}
					// Outlook navigator groups that show a configure menu render it after the
					// scrollers.
					foreach (UIPanelBase panel in Panels)
					{
						if (panel is UIPanelGroup)
						{
							UIPanelGroup group = panel as UIPanelGroup;
							if (group.GroupStyle == PanelGroupStyle.OutlookNavigator && group.ShowOutlookNavigatorConfigureMenu)
							{
								group.RenderConfigureMenu(output);
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Reached only through base.Render, which Render calls only when a root exists.
		/// </summary>
		protected override void RenderContents(HtmlTextWriter output)
		{
			try
			{
				rootPanel.RenderControl(output);
			}
			catch(Exception exception)
			{
				throw exception;
			}
		}

		/// <summary>
		/// Slots hold, in order: base state, default settings, padding, the root, the root's
		/// PanelType, the tab strip style, layouts, client events and tab settings. Null is
		/// returned when every slot is null, so the page stores nothing. Slot 8 reads TabSettings
		/// only when the field exists, so saving creates no object.
		/// </summary>
		protected override object SaveViewState()
		{
			object[] state = new object[viewStateLength];
			state[0] = base.SaveViewState();
			state[1] = defaultPanelSettings != null ? ((System.Web.UI.IStateManager)defaultPanelSettings).SaveViewState() : null;
			state[2] = panelPadding != null ? ((System.Web.UI.IStateManager)panelPadding).SaveViewState() : null;
			state[3] = rootPanel != null ? ((System.Web.UI.IStateManager)rootPanel).SaveViewState() : null;
			if(rootPanel != null)
			{
				state[4] = rootPanel.PanelType;
			}
			else
			{
				state[4] = null;
			}
			state[5] = tabStripFormatStyle != null ? ((System.Web.UI.IStateManager)tabStripFormatStyle).SaveViewState() : null; 		
			state[6] = layouts != null ? ((System.Web.UI.IStateManager)layouts).SaveViewState() : null;
			state[7] = clientEvents != null ? ((System.Web.UI.IStateManager)clientEvents).SaveViewState() : null;
			state[8] = tabSettings != null ? ((System.Web.UI.IStateManager)TabSettings).SaveViewState() : null;
			for(int index = 0; index < state.Length; index++)
			{
				if(state[index] != null)
				{
					return state;
				}
			}
			return null;
		}

		/// <summary>
		/// Existing sub-objects start tracking here. Sub-objects created later start tracking in
		/// their getters.
		/// </summary>
		protected override void TrackViewState()
		{
			base.TrackViewState();
			if(clientEvents != null)
			{
				((System.Web.UI.IStateManager) clientEvents).TrackViewState();
			}
			if(defaultPanelSettings != null)
			{
				((System.Web.UI.IStateManager) defaultPanelSettings).TrackViewState();
			}
			if(panelPadding != null)
			{
				((System.Web.UI.IStateManager) panelPadding).TrackViewState();
			}
			if(rootPanel != null)
			{
				((System.Web.UI.IStateManager) rootPanel).TrackViewState();
			}
			if(tabSettings != null)
			{
				((System.Web.UI.IStateManager) tabSettings).TrackViewState();
			}
			if(tabStripFormatStyle != null)
			{
				((System.Web.UI.IStateManager) tabStripFormatStyle).TrackViewState();
			}
			if(layouts != null)
			{
				((System.Web.UI.IStateManager) layouts).TrackViewState();
			}
		}

		/// <summary>
		/// Null state is ignored, and an array of the wrong length throws. Base state loads first
		/// because CurrentLayoutID lives in it. If the layout is out of sync and must be restored,
		/// the layouts load early and are reapplied. If it is out of sync but no restore applies,
		/// loading stops and the remaining slots are left unread.
		/// </summary>
		protected override void LoadViewState(object savedState)
		{
			if(savedState == null)
			{
				return;
			}
			loadingViewState = true;
			object[] state = (object[]) savedState;		
			if(state.Length != viewStateLength)
			{
				throw new InvalidOperationException();
			}
			bool layoutsLoaded = false;
			base.LoadViewState(state[0]);
			if(!IsLayoutSynchronized)
			{
				if(MustRestoreLayout)
				{
					if(state[6] != null)
					{
						((System.Web.UI.IStateManager) Layouts).LoadViewState(state[6]);
						layoutsLoaded = true;
					}
					applyingLayout = true;
					RestoreCurrentLayout();
					applyingLayout = false;
				}
				else
				{
					loadingViewState = false;
					return;
				}
			}
			// With loadingViewState set, this creates no panel controls. Those are built at the
			// end, once the root's state is in place.
			EnsureChildControls();
			if(state[1] != null)
			{
				((System.Web.UI.IStateManager) DefaultPanelSettings).LoadViewState(state[1]);
			}
			if(state[2] != null)
			{
				((System.Web.UI.IStateManager) PanelPadding).LoadViewState(state[2]);
			}
			if(state[3] != null)
			{
				// When no root exists yet, one is created from the saved PanelType. A type other
				// than Panel or PanelGroup gets a plain UIPanelBase.
				if(rootPanel == null && state[4] != null)
				{
					UIPanelType panelType = (UIPanelType) state[4];
					if(panelType == UIPanelType.Panel)
					{
						RootPanel = new UIPanel();
					}
					else if(panelType == UIPanelType.PanelGroup)
					{
						RootPanel = new UIPanelGroup();
					}
					else
					{
						RootPanel = new UIPanelBase();
					}				
				}			
				((System.Web.UI.IStateManager) RootPanel).LoadViewState(state[3]);
			}
			if(state[5] != null)
			{
				((System.Web.UI.IStateManager) TabStripFormatStyle).LoadViewState(state[5]);
			}
			// Layouts are loaded here only if the restore path above has not already loaded them.
			if(state[6] != null && !layoutsLoaded)
			{
				((System.Web.UI.IStateManager) Layouts).LoadViewState(state[6]);
			}
			if(state[7] != null)
			{
				((System.Web.UI.IStateManager) ClientEvents).LoadViewState(state[7]);
			}
			if(state[8] != null)
			{
				((System.Web.UI.IStateManager) TabSettings).LoadViewState(state[8]);
			}
			if(rootPanel != null)
			{
				rootPanel.CreatePanelControls();
			}
			loadingViewState = false;
		}

		internal void RecreateChildControls()
		{
			CreateChildControls();
		}
		
		/// <summary>
		/// Drops the child controls and their view state, restarts tracking and marks the children
		/// as not created, so the next EnsureChildControls rebuilds them for the new tree.
		/// </summary>
		internal void ResetChildControls()
		{
			Controls.Clear();
			ClearChildViewState();
			TrackViewState();
			ChildControlsCreated = false;
		}

		internal void RefreshDesignerStyle()
		{
			if(rootPanel != null)
			{
				((IDesignerStyleProvider)rootPanel).GetDesignerStyle();
			}
		}
		
		internal UIBarsLicenseProvider.LicenseInfo GetLicenseInfo()
		{
			return license.GetLicenseInfo();
		}
		
		/// <summary>
		/// Runs once, because AutoReset is false. It shows the notice according to the license
		/// info, then disables, disposes and forgets the timer.
		/// </summary>
		private void OnLicenseTimerElapsed(object sender, System.Timers.ElapsedEventArgs args)
		{
			new Janus.Web.UI.Design.LicenseNotice().Show(license.GetLicenseInfo().ShowNotice());
			licenseTimer.Enabled = false;
			licenseTimer.Dispose();
			licenseTimer = null; 	
		}
		
		/// <summary>
		/// At run time, inside a lock on the LicenseManager type, it swaps in a runtime license
		/// context, locks it with licenseLock and validates. On failure it falls back to the
		/// provider's runtime license, or to a newly built one. The finally block unlocks and
		/// restores the previous context whether or not validation threw.
		/// </summary>
		private void ValidateLicense()
		{	
			if (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)
			{
				System.ComponentModel.LicenseContext previousContext;
				lock(typeof(System.ComponentModel.LicenseManager))
				{					
					previousContext = System.ComponentModel.LicenseManager.CurrentContext;
					try
					{
						System.ComponentModel.LicenseManager.CurrentContext = new RuntimeLicenseContext();
						System.ComponentModel.LicenseManager.LockContext(licenseLock);
						license = (UIBarsLicenseProvider.ControlLicense) (System.ComponentModel.LicenseManager.Validate(typeof(UIPanelManager), this));
					}
		 			catch
					{
						license = new UIBarsLicenseProvider().GetRuntimeLicense(typeof(UIPanelManager)) as UIBarsLicenseProvider.ControlLicense;
						if (license == null)
						{
							license = new UIBarsLicenseProvider.ControlLicense(new UIBarsLicenseProvider(), typeof(UIPanelManager), true, false);
						}
					}
					finally
					{
						System.ComponentModel.LicenseManager.UnlockContext(licenseLock);
						System.ComponentModel.LicenseManager.CurrentContext = previousContext;
					}
				}
			}
			else
			{
				// Outside run time the license is validated directly. A trial license whose info
				// asks for a notice starts a one-shot 2000-millisecond timer that shows it.
				license = (UIBarsLicenseProvider.ControlLicense) (System.ComponentModel.LicenseManager.Validate(typeof(UIPanelManager), this));
				if(license != null && license.IsTrial() && license.GetLicenseInfo() != null && license.GetLicenseInfo().ShowNotice())
				{
					licenseTimer = new System.Timers.Timer();
					licenseTimer.AutoReset = false;
					licenseTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnLicenseTimerElapsed);
					licenseTimer.Enabled = true;
					licenseTimer.Interval = 2000;
				}
			}
		}
	}
}
