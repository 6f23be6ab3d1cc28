/*
 * Renders a page's command bars as one full-width, fixed-layout table with one row per visible
 * bar, followed by a hidden div that holds the popups of every command that has child commands.
 * During prerender it first builds a table of CSS class names paired with merged styles. It then
 * registers the visual style sheet, the scripts, a begin-init call and a hidden state field. On an
 * AJAX callback it uses callback registrations instead, and holds the style sheet URL and the raw
 * CSS in fields until they can be sent as injection scripts. On postback, LoadPostData may switch
 * to the layout named in view state and restores toggle states from the "<ClientID>_UIVSState"
 * field, while RaisePostBackEvent sends command clicks to CommandClick handlers. Layouts save and
 * load the control's settings under fixed keys, and every CurrentLayout change runs through
 * cancelable changing and changed events.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.UI;
using Janus.Web.UI.Design;
using Janus.Web.UI.Internal;

#region Used Namespaces
using System.Resources;
using System.Reflection;
using System.Timers;
#endregion

namespace Janus.Web.UI.CommandBars
{
	/// <summary>
	/// Represents the UI Command Manager control.
	/// </summary>
	[
		ToolboxData("<{0}:uiCommandManager runat=server></{0}:uiCommandManager>"),
		System.ComponentModel.LicenseProvider(typeof(UIBarsLicenseProvider)),
		ControlBuilder(typeof(Janus.Web.UI.Design.UICommandManagerBuilder)),
		System.Drawing.ToolboxBitmap(typeof(System.Drawing.Bitmap), "UICommandManager.bmp"),
		ParseChildren(false),
		Designer(typeof(Janus.Web.UI.Design.UICommandManagerDesigner)),
		PersistChildren(false),
	]
    public partial class UICommandManager : System.Web.UI.WebControls.WebControl, ICommandManagerOwnerProvider, ICommandManagerProvider, Janus.Web.Common.IJanusControl, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, IWebControlOwner, IPostBackDataHandler, IPostBackEventHandler
	{
	
		#region Private fields
		/// <summary>
		/// One-shot timer, created only outside runtime usage when the validated license reports
		/// evaluation; __Timer__Tick disposes it and sets this field back to null.
		/// </summary>
		private System.Timers.Timer mTimer;
		/// <summary>
		/// Filled by CreateLicenseProviderInfo during construction; later read by
		/// GetLicenseProvider, the timer tick and OnPreRender, which passes it to
		/// JNSA.a, whose notice text CreateUIStyleSheetManager registers.
		/// </summary>
		private UIBarsLicenseProvider.UIBarsLicense m_LicenseProviderInfo;
		/// <summary>
		/// Private key passed to LicenseManager.LockContext and UnlockContext, so that only this
		/// class can unlock the license context it swapped in.
		/// </summary>
		private static readonly object mInitializingKey = new object();
		private UICommandBarClientEvents m_ClientEvents;
		private UICommandBarCollection m_CommandBars;
		private UIFormatStyle m_FormatStyles;
		
		private UIStateStyles m_StateStyles;
		private UICommandBarsLayout m_CurrentLayout;
		/// <summary>
		/// Boxed bool that caches the result of IsCallback; null means the check has not run yet in
		/// this request.
		/// </summary>
		private object m_isAJAXCallback = null;
		/// <summary>
		/// Filled on first use by the ScriptManager property and reused for every callback
		/// registration in the request.
		/// </summary>
		private object m_ScriptManager = null;

		private UICommandBarsLayoutCollection m_Layouts;
		private UIPopupSettings m_PopupSettings;
		/// <summary>
		/// Holds the layout that LoadCurrentLayout is applying at the moment.
		/// </summary>
		private UICommandBarsLayout m_InLayoutUpdate;

		/// <summary>
		/// Url of the color scheme style sheet that is added by a script during an AJAX callback.
		/// </summary>
		private string mExternalColorSchemeDefinition = String.Empty;
		/// <summary>
		/// Style definitions that are added by a script during an AJAX callback.
		/// </summary>
		private string mRawStylesString = String.Empty;
		/// <summary>
		/// Computed in OnPreRender from the license information and passed to
		/// CreateUIStyleSheetManager in the same pass.
		/// </summary>
		private string m_dynamicStyleSheetManagerName = String.Empty;

		/// <summary>
		/// Event key for <see cref="CommandClick"/>
		/// </summary>
		private static readonly object mCommandClickKey = new object();
		
		/// <summary>
		/// Fires after the CurrentLayout property has changed.
		/// </summary>
		/// <seealso cref="CurrentLayout" />
		/// <seealso cref="CurrentLayoutChanging" />
		private static readonly object mOnCurrentLayoutChangedKey = new object();
		/// <summary>
		/// Fires before the CurrentLayout property changes.
		/// </summary>
		/// <seealso cref="CurrentLayout" />
		/// <seealso cref="CurrentLayoutChanged" />
		private static readonly object mOnCurrentLayoutChangingKey = new object();
		
		/// <summary>
		/// Returns an array of the UICommand objects that have children in the CommandBars collection.
		/// </summary>
		internal System.Collections.ArrayList m_commandsWithPopup;
		/// <summary>
		/// Returns a Hashtable object that holds the classes pairs to be rendered.
		/// </summary>
		internal Hashtable m_CommandClasseIDPairs;
		/// <summary>
		/// True only while ApplyCommandsLayout assigns CurrentLayout. During that time the changing
		/// and changed events are not raised, RemoveControls is skipped and CreateChildControls
		/// registers nothing.
		/// </summary>
		private bool programaticLayout;
		#endregion			
		#region Initialization
		
		/// <summary>
		/// Initializes a new instance of the UICommandManager class.
		/// </summary>
		public UICommandManager():
			base(HtmlTextWriterTag.Div)
		{
			this.m_LicenseProviderInfo = null;
			// Runs before any property is touched, so the license information exists by the time
			// OnPreRender or GetLicenseProvider reads it.
			this.CreateLicenseProviderInfo();
		}

		private void CreateLicenseProviderInfo()
		{
			// At runtime a WebLicenseContext is swapped in temporarily for validation. If validation
			// throws, a license is made from the provider, or as a last resort built directly, so
			// this path always leaves the field non-null.
			if(LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
			{
				// LicenseManager.CurrentContext is process-wide, so locking on its type stops two
				// instances built at once from overwriting each other's swapped context.
				lock(typeof(LicenseManager))
				{
					LicenseContext savedContext = LicenseManager.CurrentContext;	
					try
					{
						LicenseManager.CurrentContext = new WebLicenseContext();
						// While locked with this key, LicenseManager refuses context changes from
						// other code until UnlockContext is called with the same key.
						LicenseManager.LockContext(mInitializingKey);
						this.m_LicenseProviderInfo = (UIBarsLicenseProvider.UIBarsLicense)LicenseManager.Validate(typeof(UICommandManager), this);
					}
					catch
					{
						// A FindLicense result that is not a UIBarsLicense becomes null through the
						// 'as' cast, which leads to the constructor fallback below.
						this.m_LicenseProviderInfo = (new UIBarsLicenseProvider().FindLicense(typeof(UICommandManager)) as UIBarsLicenseProvider.UIBarsLicense);
						if(this.m_LicenseProviderInfo == null)
						{
							this.m_LicenseProviderInfo = new UIBarsLicenseProvider.UIBarsLicense(new UIBarsLicenseProvider(), typeof(UICommandManager), true, false);
						}
					}
					finally
					{
						// Runs even after a failed validation, so the global license context is
						// always unlocked and restored to its saved value.
						LicenseManager.UnlockContext(mInitializingKey);
						LicenseManager.CurrentContext = savedContext;
					}
				}

			}
			else
			{
				// Outside runtime usage the license is validated directly. An evaluation license
				// schedules the timer, which fires once about 2000 ms later because AutoReset is
				// false.
				this.m_LicenseProviderInfo = (UIBarsLicenseProvider.UIBarsLicense)LicenseManager.Validate(typeof(UICommandManager), this);
				if((this.m_LicenseProviderInfo != null) && 
					this.m_LicenseProviderInfo.IsTrial &&
					(this.m_LicenseProviderInfo.TrialLicense != null) && 
					( this.m_LicenseProviderInfo.TrialLicense.DesignTime))
				{
					this.mTimer = new System.Timers.Timer();
					this.mTimer.AutoReset = false;
					this.mTimer.Elapsed += new ElapsedEventHandler(this.__Timer__Tick);
					this.mTimer.Enabled = true;
					this.mTimer.Interval = 2000;
				}
			}
		}

		internal UIBarsLicenseProvider.TrialInfo GetLicenseProvider()
		{
			return this.m_LicenseProviderInfo.TrialLicense;
		}

		/// <summary>
		/// Runs on a System.Timers thread-pool thread, not on the request thread. After showing the
		/// dialog it disables and disposes the timer and clears the field, so the tick fires only
		/// once.
		/// </summary>
		private void __Timer__Tick(object sender, System.Timers.ElapsedEventArgs e)
		{
			LicenseNotice ui = new LicenseNotice();
			ui.ShowUIDlg(this.m_LicenseProviderInfo.TrialLicense.Message);

			this.mTimer.Enabled = false;
			this.mTimer.Dispose();
			this.mTimer = null;
		}
		
		#endregion
		#region Public properties				

		/// <summary>
		/// Gets a <see cref="UICommandBarClientEvents"/> object to set up client events.		
		/// </summary>
		[
			DefaultValue(null),
			PersistenceMode(PersistenceMode.InnerProperty),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
			TypeConverter(typeof(ExpandableObjectConverter)),
			Description("Gets a UICommandBarClientEvents object to set up client events.")
		]
		public UICommandBarClientEvents ClientEvents
		{
			get
			{
				// Created on first read. If view state tracking has already started, it starts on
				// the new object too, so values set later are saved. The other lazily created
				// members below follow the same pattern.
				if(m_ClientEvents == null)
				{
					m_ClientEvents = new UICommandBarClientEvents();
					if (this.IsTrackingViewState) ((IStateManager)m_ClientEvents).TrackViewState();
				}
				return m_ClientEvents;
			}		
		}		
		
		/// <summary>
		/// Gets the command bars in the collection.
		/// </summary>
		[
			PersistenceMode(PersistenceMode.InnerProperty),
			Browsable(false)
		]
		public UICommandBarCollection CommandBars
		{
			get
			{
				if(m_CommandBars == null)
				{
					// The collection receives this manager as its owner when it is created.
					m_CommandBars = new UICommandBarCollection(this);
					if (this.IsTrackingViewState) ((IStateManager)m_CommandBars).TrackViewState();
				}
				return m_CommandBars;
			}
		}


		private string StyleDefnition
		{
			get
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				foreach(UICommandBar cb  in this.CommandBars)
				{
					if(sb.Length > 0)
					{
						sb.Append("\n");
					}

					sb.Append(cb.StyleDefinition);
				}
				if(sb.Length == 0)
				{
					return "\r\n/*UICommandBars style definition*/\r\n.UICommandBar.uiDesigner\r\n{\r\n}\r\n\r\n";
				}
				else
				{
					return string.Format("\r\n/*UICommandBars style definition*/\r\n{0}\r\n",sb.ToString());
				}
			}
		}


		/// <summary>
		/// Gets the <see cref="UIFormatStyle"/> used to render the <see cref="UICommandBar"/> objects in the <c>CommandBars</c>
		/// collection.
		/// </summary>
		/// <value>
		/// A <see cref="UIFormatStyle"/> object that holds the format styles used to draw the command bar object.
		/// </value>
		[
			PersistenceMode(PersistenceMode.InnerProperty),
			DefaultValue(null),
			Description("Gets the UIFormatStyle used to render the UICommandBar objects in the CommandBars collection.")
		]
		public UIFormatStyle CommandsBarFormatStyle
		{
			get
			{
				if(m_FormatStyles == null)
				{
					m_FormatStyles = new UIFormatStyle(this);
					if (this.IsTrackingViewState) ((IStateManager)m_FormatStyles).TrackViewState();
				}
				return m_FormatStyles;
			}			
		}		

		/// <summary>
		/// Gets the <see cref="UIStateStyles"/> that holds the format styles used to draw the commands in their 
		/// different states.
		/// </summary>
		[
			DefaultValue(null),
			PersistenceMode(PersistenceMode.InnerProperty),
			TypeConverter(typeof(ExpandableObjectConverter)),
			Description("Gets the UIStateStyles that holds the format styles used to draw the commands in their different states.")
		]
		public UIStateStyles CommandsStateStyles
		{
			get
			{
				if (m_StateStyles == null)
				{
					m_StateStyles = new UIStateStyles(this);
					if (this.IsTrackingViewState) ((IStateManager)m_StateStyles).TrackViewState();
				}
				return m_StateStyles;
			}
		}

		/// <summary>
		/// Gets or sets the command bars layout that is currently used.
		/// </summary>
		[
			Browsable(false),
			DefaultValue(null),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public UICommandBarsLayout CurrentLayout
		{
			get
			{
				return m_CurrentLayout;
			}
			set
			{ 
				// Layouts are compared by reference, so assigning the layout that is already
				// current does nothing and raises no events.
				if (m_CurrentLayout != value)
				{
					// A handler of CurrentLayoutChanging can cancel the change, but only when the
					// change is not made internally by ApplyCommandsLayout.
					if (!this.programaticLayout)
					{
						if (this.OnCurrentLayoutChanging())
							return;
					}
					// The old layout is detached from this manager and its inherit flag is cleared
					// before the new one is attached.
					if (m_CurrentLayout != null)
					{
						m_CurrentLayout.SetOwner(null);
						m_CurrentLayout.currentLayout = false;
					}
					m_CurrentLayout = value; 
					if (m_CurrentLayout != null)
						m_CurrentLayout.SetOwner(this);
					// Applies the new layout's settings, or an empty reader when there is no
					// layout or its layout string is empty.
					this.LoadCurrentLayout();
					// Stores the name in view state, so a later postback can restore this layout
					// through CanLoadDynamicLayout and ApplyCommandsLayout.
					this.SetCurrentLayoutName(m_CurrentLayout != null ? m_CurrentLayout.GetReferenceCommandBarKey() : null);
				}
			}
		}
		/// <summary>
		/// True when a layout name is stored and either the Layouts collection is missing or empty,
		/// or a current layout exists whose name differs from the stored one, ignoring case. For
		/// example, current "Main" with stored "main" gives false, and a null current layout with
		/// layouts present also gives false.
		/// </summary>
		private bool CanLoadDynamicLayout
		{
			get
			{
				if(this.m_Layouts == null || this.m_Layouts.Count == 0)
				{
					if(CurrentLayoutName.Length > 0)
						return true;
					return false;
				}
				if(this.m_CurrentLayout != null && CurrentLayoutName.Length > 0 && string.Compare(this.m_CurrentLayout.GetReferenceCommandBarKey(),CurrentLayoutName,true) != 0)
					return true;
				return false;
			}
		}

		private string CurrentLayoutName
		{
			get
			{
				// A null view state entry reads as an empty string, so callers only need to test
				// Length.
				string colorScheme = ((string)this.ViewState["CurrentLayoutName"]);
				if(colorScheme != null)
					return colorScheme;
				return string.Empty;
			}
		}

		private void SetCurrentLayoutName(string layoutName)
		{
			this.ViewState["CurrentLayoutName"] = layoutName;
		}

		/// <summary>
		/// This member is not longer used at runtime, 
		/// instead the styles are taken from the dll.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Obsolete("Default schemes are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"),
			Browsable(false)
		]
		public string ColorSchemeFolderPath
		{
			get 
			{
				// An empty or null value is stored as null so it adds nothing to view state, and
				// it reads back as an empty string. ScriptsFolderPath uses the same rule.
				string colorScheme = ((string)this.ViewState["ColorSchemeFolderPath"]);
				if(colorScheme == null || colorScheme.Length == 0)
					return String.Empty;
				return colorScheme;
			}
			set
			{
				if(value == null || value.Length == 0)
					this.ViewState["ColorSchemeFolderPath"] = null;
				else
					this.ViewState["ColorSchemeFolderPath"] = value;
			}
		}

		/// <summary>
		/// Not used by this control.
		/// </summary>
		[
			Browsable(false),
			DefaultValue(""),
			EditorBrowsable(EditorBrowsableState.Never),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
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

		/// <summary>
		/// Not used by this control.
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
			EditorBrowsable(EditorBrowsableState.Never),
			DefaultValue(null),
			Browsable(false)
		]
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

		// The default images folder, empty as the layout reader's default.
		internal const string DefaultCoreImageFolderPath = "";

		/// <summary>
		/// This member is not longer used at runtime,
		/// instead the images are taken from the dll.
		/// </summary>
		[
			Browsable(false),
            Obsolete("Default images are not longer retrieved from a virtual path, now they are retrieved from the embedded resources of the control"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string ImagesFolderPath
		{
			get
			{
				// Returns DefaultCoreImageFolderPath when nothing is stored. The setter stores
				// null for any value equal to that default, ignoring case, so the default never
				// takes up view state.
				string currentValue = ((string)this.ViewState["ImagesFolderPath"]);
				if(currentValue != null)
					return currentValue;
				return DefaultCoreImageFolderPath;
			}
			set
			{
				if(String.Compare(value, DefaultCoreImageFolderPath, true) == 0)
					this.ViewState["ImagesFolderPath"] = null;
				else
					this.ViewState["ImagesFolderPath"] = value;
			}
		}

		/// <summary>
		/// Turns a file name into a web resource URL from this assembly by adding the CommandBars
		/// Resources namespace in front of it. For example, "UICommandBarImageContainerLeft.gif" is
		/// looked up as "...CommandBars.Resources.UICommandBarImageContainerLeft.gif". Needs Page,
		/// so it only works once the control is on a page.
		/// </summary>
		internal string GetResUrl(string url)
		{
			return this.Page.ClientScript.GetWebResourceUrl(typeof(UICommandManager), string.Format("Janus.Web.UI.CommandBars.Resources.{0}", url));
		}

		/// <summary>
		/// Gets the layouts collection.
		/// </summary>
		[
			Browsable(false),
			PersistenceMode(PersistenceMode.InnerProperty)
		]
		public UICommandBarsLayoutCollection Layouts
		{
			get
			{
				if(m_Layouts == null)
				{
					m_Layouts = new UICommandBarsLayoutCollection(this);
					if (this.IsTrackingViewState) ((IStateManager)m_Layouts).TrackViewState();
				}
				return m_Layouts;
			}
		}

		/// <summary>
		/// Gets the UIPopupSettings instance that is used to render the popup window that contains
		/// the child commands.
		/// </summary>
		[
			DefaultValue(null),
			PersistenceMode(PersistenceMode.InnerProperty),
			TypeConverter(typeof(ExpandableObjectConverter)),
			Description("Gets the UIPopupSettings used to render the popup window that contains the child commands.")
		]
		public UIPopupSettings PopupSettings
		{
			get
			{
				if(m_PopupSettings == null)
				{
					m_PopupSettings = new UIPopupSettings();
					if (this.IsTrackingViewState) ((IStateManager)m_PopupSettings).TrackViewState();
				}
				return m_PopupSettings;
			}
		}
		/// <summary>
		/// Gets or set a value specifying if a postback
		/// should be raised when a command is clicked.
		/// </summary>
		[
			DefaultValue(false),
			Description("Gets or sets a value specifying if a postback should be raised when a command is clicked. ")
		]
		public bool PostBackOnClick
		{
			get
			{
				// Only true is stored; a missing entry reads as false.
				object o = ViewState["PostBackOnClick"];
				return ((o!=null)&&((bool)o));
			}
			set
			{
				if (!value)
					this.ViewState["PostBackOnClick"] = null;
				else
					ViewState["PostBackOnClick"] = value;
			}
		}

		/// <summary>
		/// This member is not longer used at runtime, instead the scripts are taken from the dll.		
		/// </summary>
		[
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
            Obsolete("Default scripts are not longer retrieved from a virtual path, now they are retrieved from the embedded resources of the control."),
			Browsable(false)
		]
		public string ScriptsFolderPath
		{
			get 
			{
				string colorScheme = ((string)this.ViewState["ScriptsFolderPath"]);
				if(colorScheme == null || colorScheme.Length == 0)
					return String.Empty;
				return colorScheme;
			}
			set
			{
				if(value == null || value.Length == 0)
					this.ViewState["ScriptsFolderPath"] = null;
				else
					this.ViewState["ScriptsFolderPath"] = value;
			}
		}

		internal string GetScriptUrl(string url)
		{
			return this.Page.ClientScript.GetWebResourceUrl(typeof(UICommandManager), string.Format("Janus.Web.UI.CommandBars.Resources.{0}", url));
		}

		/// <summary>
		/// Gets or sets a value indicating whether a ToolTip is shown when the mouse passes over a command.
		/// </summary>
		[
			DefaultValue(true),
			Description("Gets or sets a value indicating whether a ToolTip is shown when the mouse passes over a command.")
		]
		public bool ShowToolTips
		{
			get
			{
				// The inverse of PostBackOnClick: only false is stored, and a missing entry reads
				// as true.
				object o = ViewState["ShowToolTips"];
				return (o==null)||((bool)o);
			}
			set
			{
				if (value)
					this.ViewState["ShowToolTips"] = null;
				else
					ViewState["ShowToolTips"] = value;
			}
		}


		internal bool SupportsOpera()
		{
			return Janus.Web.Common.JanusClient.SupportsOpera(this);
		}
		/// <summary>
		/// Gets or sets a value specifying the default appearance style for the objects assigned to the
		/// UICommandManager.
		/// </summary>
		[
			DefaultValue(VisualStyle.Default),
			Description("Gets or sets a value specifying the default appearance style for the objects assigned to this UICommandManager.")
		]
		public VisualStyle VisualStyle
		{
			get
			{
				// A missing entry reads as a fixed non-Default style, so VisualStyle.Default is
				// never returned.
				object o = this.ViewState["VisualStyle"];
				return o != null ? (VisualStyle)o : VisualStyle.Office2003Blue;
			}
			set
			{
				// Rejects values that are not defined in the VisualStyle enum with
				// InvalidEnumArgumentException.
				if(!Enum.IsDefined(typeof(VisualStyle),value))
					throw new System.ComponentModel.InvalidEnumArgumentException();
				// Compares against the value the getter returns, so assigning the fallback style
				// when nothing is stored changes nothing.
				if(value != this.VisualStyle)
				{
					// Default is stored as null, so after this assignment the getter returns the
					// fallback style, not Default.
					if(value == VisualStyle.Default)
						this.ViewState["VisualStyle"] = null;
					else
						this.ViewState["VisualStyle"] = value; 
					// Drops the cached scheme manager, so the next GetSchemeManager call builds
					// one for the new style.
					this.m_SchemeManager = null;
					// Switching to Standard empties any existing state styles.
					if(this.VisualStyle == VisualStyle.Standard)
					{
						if(this.m_StateStyles != null)
							this.m_StateStyles.Clear();
					}
				}
			}
		}

		private CommandBarSchemeManager m_SchemeManager;

		/// <summary>
		/// Built on first use from the current VisualStyle and cached until VisualStyle changes.
		/// </summary>
		internal CommandBarSchemeManager GetSchemeManager()
		{
			if(m_SchemeManager == null)
				m_SchemeManager = new CommandBarSchemeManager(this,this.VisualStyle);
			return m_SchemeManager;
		}

		internal bool IsCallback()
		{
			// The check runs once per request and its result is cached, because IsCallback is
			// called many times during prerender.
			if(this.m_isAJAXCallback == null)
				this.m_isAJAXCallback = JanusCommon.IsAJAXCallback(this);
			// A null result from the helper counts as "not a callback".
			return ((this.m_isAJAXCallback != null) ? (bool) this.m_isAJAXCallback : false);
		}

		internal object ScriptManager
		{
			get 
			{
				if(this.m_ScriptManager == null)
					this.m_ScriptManager = JanusCommon.GetScriptManager(this);
				return m_ScriptManager;
			}
		}

		internal bool IsDesignMode()
		{
			// A site decides design mode. Without a site, a missing HttpContext also counts as
			// design mode.
			if(this.Site != null)
				return this.Site.DesignMode;
			if(this.Context == null)
				return true;
			return false;
		}

		/// <summary>
		/// True only in design mode with a non-Standard style. IsStandard covers the same style at
		/// runtime, so the two never return true together.
		/// </summary>
		internal bool IsColorSchemeApplied()
		{
			if(this.IsDesignMode() && this.VisualStyle != VisualStyle.Standard)
				return true;
			return false;
		}

		/// <summary>
		/// Despite its name, true only at runtime when the style is not Standard. This is the case
		/// where the scheme's CSS classes and style sheet are used.
		/// </summary>
		internal bool IsStandard()
		{
			if(!this.IsDesignMode() && this.VisualStyle != VisualStyle.Standard)
				return true;
			return false;
		}

		// Named by the commands: the Office 2007 style.
		internal bool IsOffice2k7()
		{
			return this.VisualStyle == VisualStyle.Office2007Blue;
		}
		#endregion
		#region Private methods		
		internal void ReCreateControls()
		{
			this.CreateChildControls();
		}

		/// <summary>
		/// Clears the children and their view state and resets ChildControlsCreated, so the next
		/// EnsureChildControls rebuilds them through CreateChildControls.
		/// </summary>
		internal void RemoveControls()
		{
			this.Controls.Clear();
			ClearChildViewState();
			TrackViewState();
			base.ChildControlsCreated = false;
		}

		private void RegisterColorScheme()
		{
			if(this.GetSchemeManager() != null)
			{
				// The URL comes from the scheme manager's resource file name, resolved against
				// this assembly.
				string styleUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(Janus.Web.UI.CommandBars.UICommandManager), this.GetSchemeManager().GetVisualStyleResourceFileName());				
				// On a normal request the style sheet is registered right away. On a callback the
				// URL is held for InitClientScriptInfo, which injects a link element for it.
				if(!this.IsCallback())
				{
					Janus.Web.Common.JanusClient.RegisterColorSchemeFile(this, styleUrl);
				}
				else
				{
					//This is a callback,
					//the style sheet will be added in the callback manually
					this.mExternalColorSchemeDefinition = styleUrl; 					
				}
			}
		}

		private void RegisterGlobalResources()
		{	
			// Typed as object[] so AppendFormat below takes it as its format arguments and fills
			// {0} to {2} with the three URLs.
			object[] resources = {
									this.GetScriptUrl("UIStandardScripts.js"),
									this.GetScriptUrl("UICollectionScripts.js"),
									this.GetScriptUrl("UICommandBarScripts.js"),
								};

			System.Text.StringBuilder script;
			// On a callback one __init__ call carries the three script URLs under the
			// "__UIStartupScript<ClientID>" key. The other callback blocks of this manager are
			// registered against that same key.
			if(this.IsCallback())
			{
				script = new System.Text.StringBuilder();
				script.AppendFormat("__init__(document.getElementById(\"__CMScripts\"), this, {0}, {1}, {2})",resources);
				Janus.Web.Common.JanusCommon.RegisterAJAXClientScripts(this.ScriptManager,this,typeof(UICommandManager),string.Format("__UIStartupScript{0}",this.ClientID),script);
			}
			else
			{
				System.Text.StringBuilder resString = new System.Text.StringBuilder();
				
				foreach(string currentUrl in resources)
				{
					resString.AppendFormat("<script type=\"text/javascript\" language=\"javascript\" src=\"{0}\"></script>\r\n",currentUrl);
				}
				// The key depends only on the control type, so the script tags are emitted once
				// per page even when several managers are present.
				this.Page.ClientScript.RegisterClientScriptBlock(this.GetType(),"__GlobalResources",resString.ToString());
			}		
		}
		
		private string GetBeginInitScript()
		{
			System.Text.StringBuilder script = new System.Text.StringBuilder();
			// Builds $("<ClientID>").__BeginInit(...) with the scheme manager's string form, the
			// client event definition, "1" or "0" for PostBackOnClick, and the element found by
			// UniqueID. For example, with PostBackOnClick true the third argument is "1".
			script.AppendFormat(
				"$(\"{0}\").__BeginInit(\"{1}\",{2},\"{3}\",document.getElementById(\"{4}\"));"
				,this.ClientID
				,this.GetSchemeManager()
				,((Janus.Web.Common.IJanusClient)ClientEvents).ClientDefinition
				,this.PostBackOnClick ? "1" :"0"
				,this.UniqueID
				);
			
			return script.ToString();
		}

		internal string GetResourceUrl(string resource)
		{
			return this.GetResourceUrl(this.VisualStyle,resource);
		}
		/// <summary>
		/// Resolves a per-style resource whose name is the style's enum name in lower case followed
		/// by the file name. For example, VisualStyle.Standard with "x.gif" becomes
		/// "...Resources.standard.x.gif", resolved against UIPanelManager's assembly. A null or
		/// empty name gives an empty string.
		/// </summary>
		internal string GetResourceUrl(VisualStyle scheme,string resource)
		{
			if(string.IsNullOrEmpty(resource))
				return string.Empty;
			return this.Page.ClientScript.GetWebResourceUrl(typeof(Janus.Web.UI.Dock.UIPanelManager), string.Format("Janus.Web.UI.CommandBars.Resources.{0}.{1}",scheme.ToString().ToLower(),resource));
		}

		private string GetVisualStyleResourceDefinition()
		{
			System.Text.StringBuilder resList = new System.Text.StringBuilder();
			// The order matters: each image's index becomes part of the client variable name that
			// holds its URL.
			string[] resources = {
								"UIMenuBarUpImage.gif",
								"UIMenuBarOverImage.gif",
								"UIMenuCommandOverImage.gif",
								"UIMenuCommandCheckedImage.gif",
								"UIMenuCommandChecked_OverImage.gif",
								"UIMenuCommandSplitterImage.gif"};
			for(int i =0; i < resources.Length;i++)
			{
				if(i>0) resList.AppendLine();
				// Writes one assignment per line, named after the style plus the index. For
				// example, the first line for a style S is S0="<url of UIMenuBarUpImage.gif>".
				resList.AppendFormat("{0}{1}=\"{2}\"",this.VisualStyle.ToString(),i,this.GetResourceUrl(resources[i]));
			}
			return resList.ToString();
		}

		/// <summary>
		/// Replaces LF or/and CR with &lt;br /&gt; HTML tag.
		/// </summary>
		/// <param name="aString">Original string.</param>
		/// <param name="aBreak">HTML break tag.</param>
		/// <returns>An string with replaced characters.</returns>
		internal string ReplaceLFCRwithBR(string aString, string aBreak)
		{
			// The text is HTML-encoded first. Then CR LF pairs are replaced before lone CR and
			// lone LF, so a pair becomes one break, not two. For example, "a\r\nb\nc" with "<br/>"
			// gives "a<br/>b<br/>c". Callers that pass an empty break use this to strip line
			// breaks.
			aString = this.Page.Server.HtmlEncode(aString);
			
			string chars = "";
			chars = new string(new char[]{(char)13,(char)10});
			aString = aString.Replace(chars, aBreak);
			chars = new string(new char[]{(char)13});
			aString = aString.Replace(chars, aBreak);
			chars = new string(new char[]{(char)10});
			aString = aString.Replace(chars, aBreak);

			return aString;
		}
		
		private void InitClientScriptInfo()
		{
			// The begin-init call is always registered. Style resources, the deferred style sheet
			// link and the deferred raw CSS follow only when they apply.
			string beginInitScript = this.GetBeginInitScript();
			if(this.IsCallback())
			{
				// On a callback the block is stripped of line breaks and attached to the manager's
				// startup key, next to the script URLs registered by RegisterGlobalResources.
				JanusCommon.RegisterAJAXClientScriptBlockEx(
					this.ScriptManager,
					this,
					typeof(Janus.Web.UI.CommandBars.UICommandManager),
					string.Format("__BeginInitScript{0}",this.ClientID),
					string.Format("__UIStartupScript{0}",this.ClientID),
					ReplaceLFCRwithBR(beginInitScript,string.Empty)
					);
			}
			else
			{
				System.Text.StringBuilder script = new System.Text.StringBuilder("<script language=\"javascript\">\r\n");
				
				script.AppendFormat("<!--\r\n{0}\r\n-->\r\n</",beginInitScript);
				script.Append("script>\r\n");
				
				// The key includes ClientID, so every manager on the page gets its own begin-init
				// call.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), string.Format("__BeginInitScript{0}",this.ClientID),script.ToString());
			}

			// Standard uses no image set, so the resource assignments are emitted only for the
			// other styles.
			if(this.VisualStyle != VisualStyle.Standard)
			{
				string resourceScript = GetVisualStyleResourceDefinition();
				if(!this.IsCallback())
				{
					System.Text.StringBuilder resList = new System.Text.StringBuilder();
					resList.AppendFormat("<script language=\"javascript\">\r\n<!--\r\n{0}\r\n-->\r\n</",resourceScript);
					resList.Append("script>\r\n");
					// The key depends only on the style name, so managers that share a style emit
					// its resource assignments once.
					this.Page.ClientScript.RegisterStartupScript(this.GetType(),string.Format("__{0}ColorSchemeResoures",this.VisualStyle.ToString()),resList.ToString());
				}
				else
				{
					JanusCommon.RegisterAJAXClientScriptBlockEx(
						this.ScriptManager,
						this,
						typeof(Janus.Web.UI.CommandBars.UICommandManager),
						string.Format("__colorSchemeRes{0}",this.ClientID),
						string.Format("__UIStartupScript{0}",this.ClientID),
						ReplaceLFCRwithBR(resourceScript,string.Empty)
						);
				}
			}

			// Set by RegisterColorScheme only on callbacks, so this adds a link element to the
			// head to load the style sheet there.
			if (this.IsCallback() && !string.IsNullOrEmpty(mExternalColorSchemeDefinition))
			{
				string js = string.Format("(function(){{var l=document.createElement(\"link\");l.rel=\"stylesheet\";l.type=\"text/css\";l.href=\"{0}\";document.getElementsByTagName(\"head\")[0].appendChild(l);}})()",mExternalColorSchemeDefinition) ;
				JanusCommon.RegisterAJAXClientScriptBlockEx(
					this.ScriptManager,
					this,
					typeof(Janus.Web.UI.CommandBars.UICommandManager),
					string.Format("__extStyle{0}",this.ClientID),
					string.Format("__UIStartupScript{0}",this.ClientID),
					ReplaceLFCRwithBR(js,string.Empty)
					);
			}

			// Set by RegisterClientCSSDefinition only on callbacks; this wraps the raw CSS in a
			// script so it reaches the page.
			if (this.IsCallback() && !string.IsNullOrEmpty(mRawStylesString))
			{
				string js =string.Format("(function(){{var d=document;var c=d.createElement(\"style\");c.setAttribute(\"id\",\"__{0}\");var r=d.styleSheets;if(r.length>0){{r[0].cssText=\"{1}\";}}else{{var stl=d.getElementsByTagName(\"head\")[0];var Y = d.createElement(\"style\");Y.setAttribute(\"type\",\"text/css\");if(Y.styleSheet){{Y.styleSheet.cssText=\"{1}\";}}}}}})()",
					this.ClientID,
					ReplaceLFCRwithBR(mRawStylesString,string.Empty)
					);
				JanusCommon.RegisterAJAXClientScriptBlockEx(
					this.ScriptManager,
					this,
					typeof(Janus.Web.UI.CommandBars.UICommandManager),
					string.Format("__{0}CSSDefinition",this.ClientID),
					string.Format("__UIStartupScript{0}",this.ClientID),
					ReplaceLFCRwithBR(js,string.Empty)
					);
			}
		}

		private void RegisterPostBackScript()
		{
			if(this.IsCallback())
			{
				// The empty hidden field "<ClientID>_UIVSState" is where the client writes toggle
				// states. LoadPostData parses it on the next postback.
				JanusCommon.RegisterAJAXHiddenField(this.ScriptManager,this,string.Format("{0}_UIVSState",this.ClientID),string.Empty);
			}
			else
				this.Page.ClientScript.RegisterHiddenField(string.Format("{0}_UIVSState",this.ClientID),string.Empty);
		}

		#endregion		
		#region Stuff to make the designer work flawlessly
		
		/// <summary>
		/// Adds a child object to the UICommandBarManager.
		/// </summary>
		/// <param name="obj">The child to add.</param>
		protected override void AddParsedSubObject(Object obj)
		{
			// Parsed children are sorted by type. Client events, popup settings and layouts are
			// taken as they are, while the two style objects are copied into new owned instances.
			// Any other type is ignored.
			if(obj is UICommandBarClientEvents)
			{
				m_ClientEvents = (UICommandBarClientEvents)obj;
				if (this.IsTrackingViewState) ((IStateManager)m_ClientEvents).TrackViewState();
				return;
			}
			if(obj is UICommandBar)
			{
				CommandBars.Add((UICommandBar) obj);
				return;
			}

			// Layouts from markup are added without starting view state tracking. The one flagged
			// current becomes m_CurrentLayout directly, with no events, no LoadCurrentLayout and
			// no stored name.
			if(obj as UICommandBarsLayout != null)
			{
				if(m_Layouts == null)
					m_Layouts = new UICommandBarsLayoutCollection(this);

				UICommandBarsLayout layout = obj as UICommandBarsLayout;
				m_Layouts.Add(layout);
				layout.CreateLayout();
				if(layout.currentLayout)
				{
					m_CurrentLayout = layout;
					m_CurrentLayout.cmdManager = this;
				}
			}
			else if(obj is UIFormatStyle)
			{
				// A new style owned by this manager is created and the parsed values are merged
				// into it, so the owner reference points to the manager.
				m_FormatStyles = new UIFormatStyle(this);
				if (this.IsTrackingViewState) ((IStateManager)m_FormatStyles).TrackViewState();
				m_FormatStyles.MergeWith(((UIFormatStyle)obj));
				return;
			}
			else if(obj is UIStateStyles)
			{
				m_StateStyles = new UIStateStyles(this);
				if (this.IsTrackingViewState) ((IStateManager)m_StateStyles).TrackViewState();
				m_StateStyles.MergeWith(((UIStateStyles) obj));
				return;
			}
            else if(obj is UIPopupSettings)
            {
                m_PopupSettings = (UIPopupSettings) obj;
                // The adopted popup settings get this manager as their root.
                m_PopupSettings.owner = this;
                if (this.IsTrackingViewState) ((IStateManager)m_PopupSettings).TrackViewState();
            }
		}
		
		/// <summary>
		/// Walks depth first and collects only commands that have children; it recurses only into
		/// those commands. The order of the list is the order in which RenderEndTag renders the
		/// popups.
		/// </summary>
		internal void GetUICommandWithPopup(UICommandCollection commands)
		{
			foreach(UICommand uiC in commands)
			{
				if(uiC.HasCommands())
				{
					this.m_commandsWithPopup.Add(uiC);
					this.GetUICommandWithPopup(uiC.Commands);
				}
			}
		}
		
		internal void FillUICommandWithPopup()
		{
			// The list is rebuilt from scratch, so calling this again does not add duplicates.
			this.m_commandsWithPopup = new System.Collections.ArrayList();
			foreach(UICommandBar cb in this.CommandBars)
			{
				this.GetUICommandWithPopup(cb.Commands);
			}
		}

		internal void AddCellClassStyleInfo(UICommand inCommand)
		{
			// Each non-empty popup style is stored under its letter and the command Identifier,
			// paired with a class name. For example, Identifier "cut" and ClientID "cm" give key
			// "ocut" with class "cm_o". A later command with the same Identifier overwrites the
			// entry.
			System.Web.UI.Pair cid = null;
			UIFormatStyle cs = null;
			string cp = string.Empty;

			cs = inCommand.PopupSettings.PopupFormatStyle;
			if(cs.HasStyle())
			{
				cp = string.Format("p{0}",inCommand.Key);
				cid = new System.Web.UI.Pair(string.Format("{0}",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;
			}
			cs = inCommand.PopupSettings.PopupOverImageFormatStyle;
			if(cs.HasStyle())
			{
				cp = string.Format("o{0}",inCommand.Key);
				cid = new System.Web.UI.Pair(string.Format("{0}_o",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;
			}
			cs = inCommand.PopupSettings.PopupBackgroundImageFormatStyle;
			if(cs.HasStyle())
			{
				cp = string.Format("i{0}",inCommand.Key);
				cid = new System.Web.UI.Pair(string.Format("{0}_i",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;
			}
			cs = inCommand.PopupSettings.PopupLabelFormatStyle;
			if(cs.HasStyle())
			{
				cp = string.Format("l{0}",inCommand.Key);
				cid = new System.Web.UI.Pair(string.Format("{0}_l",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;
			}
			// Recurses into child commands, so popups at every depth add their styles.
			if(inCommand.HasCommands())
			{
				foreach(UICommand childCommand in inCommand.Commands)
				{
					this.AddCellClassStyleInfo(childCommand);
				}
			}			
		}
		internal UICommand FindCommand(string value,UICommandCollection commands)
		{
			// Depth-first search that compares identifiers ordinally and returns the first match.
			// It reads mCommands and recurses only when that collection exists and is not empty.
			foreach(UICommand uiC in commands)
			{				
				if(uiC.Key == value)
				{
					return uiC;
				}
				if(uiC.mCommands != null && uiC.mCommands.Count > 0)		
				{
					UICommand cCommand = this.FindCommand(value,uiC.mCommands);						
					if(cCommand != null)
					{
						return cCommand;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Searches the bars in collection order and returns the first command found, or null when
		/// no bar has one with this identifier.
		/// </summary>
		internal UICommand PFindCommand(string value)
		{
			foreach(UICommandBar currentBar in this.CommandBars)
			{
				UICommand currentCommand = FindCommand(value,currentBar.Commands);
				if(currentCommand != null)
				{
					return currentCommand;
				}
			}
			return null;
		}
		
		internal void FillCommandClasses()
		{
			// Rebuilt on every call. RegisterClientCSSDefinition turns each Pair into one
			// ".First{Second}" rule.
			this.m_CommandClasseIDPairs = new Hashtable();
			foreach(UICommandBar cb in this.CommandBars)
			{
				System.Web.UI.Pair cid = null;
				UIFormatStyle cs = null;
				string cp = string.Empty;

				// Every bar adds five entries keyed by a letter and its Index: b, o, i, l and x.
				// The class names are the same for every bar: ClientID, ClientID_o, _i, _l and _x.
				cs = cb.CommandBarLeftImageContainerFormatStyle;
				cp = string.Format("b{0}",cb.Index);
				cid = new System.Web.UI.Pair(string.Format("{0}",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;	

				cs = cb.CommandOverImageFormatStyle;	
				cp = string.Format("o{0}",cb.Index);
				cid = new System.Web.UI.Pair(string.Format("{0}_o",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;

				cs = cb.CommandImageFormatStyle;	
				cp = string.Format("i{0}",cb.Index);
				cid = new System.Web.UI.Pair(string.Format("{0}_i",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;

				cs = cb.CommandLabelFormatStyle;	
				cp = string.Format("l{0}",cb.Index);
				cid = new System.Web.UI.Pair(string.Format("{0}_l",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;

				cs = cb.CommandLeftImageContainerFormatStyle;	
				cp = string.Format("x{0}",cb.Index);
				cid = new System.Web.UI.Pair(string.Format("{0}_x",this.ClientID),cs);
				m_CommandClasseIDPairs[cp] = cid;

				// Each non-empty command-level style is merged over a copy of one of the bar
				// entries added above and gets a class that names both indexes. For example,
				// ClientID "cm", bar 2 and command 3 give for the over-image style a copy of entry
				// "b2", class "cm_o2_o3" and key "b2.o3".
				foreach(UICommand uiC in cb.Commands)
				{
					cs = uiC.CommandOverImageFormatStyle;	
					if(cs.HasStyle())
					{
						cp = string.Format("b{0}",cb.Index);
						cid = new System.Web.UI.Pair(string.Format("{0}_o{1}_o{2}",this.ClientID,cb.Index,uiC.Index),new UIFormatStyle((UIFormatStyle)((System.Web.UI.Pair)m_CommandClasseIDPairs[cp]).Second));	
						((UIFormatStyle)cid.Second).MergeWith(uiC.CommandOverImageFormatStyle);
						cp = string.Format("{0}.o{1}",cp,uiC.Index);
						m_CommandClasseIDPairs[cp] = cid;
					}
					cs = uiC.CommandImageFormatStyle;	
					if(cs.HasStyle())
					{
						cp = string.Format("o{0}",cb.Index);
						cid = new System.Web.UI.Pair(string.Format("{0}_i{1}_i{2}",this.ClientID,cb.Index,uiC.Index),new UIFormatStyle((UIFormatStyle)((System.Web.UI.Pair)m_CommandClasseIDPairs[cp]).Second));	
						((UIFormatStyle)cid.Second).MergeWith(uiC.CommandImageFormatStyle);
						cp = string.Format("{0}.i{1}",cp,uiC.Index);
						m_CommandClasseIDPairs[cp] = cid;
					}
					cs = uiC.CommandLabelFormatStyle;	
					if(cs.HasStyle())
					{
						cp = string.Format("i{0}",cb.Index);
						cid = new System.Web.UI.Pair(string.Format("{0}_l{1}_l{2}",this.ClientID,cb.Index,uiC.Index),new UIFormatStyle((UIFormatStyle)((System.Web.UI.Pair)m_CommandClasseIDPairs[cp]).Second));	
						((UIFormatStyle)cid.Second).MergeWith(uiC.CommandLabelFormatStyle);
						cp = string.Format("{0}.l{1}",cp,uiC.Index);
						m_CommandClasseIDPairs[cp] = cid;
					}
					cs = uiC.CommandLeftImageContainerFormatStyle;	
					if(cs.HasStyle())
					{
						cp = string.Format("l{0}",cb.Index);
						cid = new System.Web.UI.Pair(string.Format("{0}_x{1}_x{2}",this.ClientID,cb.Index,uiC.Index),new UIFormatStyle((UIFormatStyle)((System.Web.UI.Pair)m_CommandClasseIDPairs[cp]).Second));	
						((UIFormatStyle)cid.Second).MergeWith(uiC.CommandLeftImageContainerFormatStyle);
						cp = string.Format("{0}.x{1}",cp,uiC.Index);
						m_CommandClasseIDPairs[cp] = cid;
					}
					cs = uiC.CommandLeftSpaceFormatStyle;	
					if(cs.HasStyle())
					{
						cp = string.Format("x{0}",cb.Index);
						cid = new System.Web.UI.Pair(string.Format("{0}_n{1}_n{2}",this.ClientID,cb.Index,uiC.Index),new UIFormatStyle((UIFormatStyle)((System.Web.UI.Pair)m_CommandClasseIDPairs[cp]).Second));	
						((UIFormatStyle)cid.Second).MergeWith(uiC.CommandLeftSpaceFormatStyle);
						cp = string.Format("{0}.n{1}",cp,uiC.Index);
						m_CommandClasseIDPairs[cp] = cid;
					}

					// Only the bar's top-level commands are visited here. AddCellClassStyleInfo
					// covers the popups and their nested commands.
					if(uiC.HasCommands())
					{
						this.AddCellClassStyleInfo(uiC);
					}
				}
			}
		}

		
		private string GetTemplateContent(string temp)
		{
			string templateContent;
			try
			{
				System.Text.StringBuilder sb = new System.Text.StringBuilder();

				sb.Append("<root xmlns:asp=\"remove\">");
				sb.Append("<asp:Content ID=\"Content1\">");
				sb.Append(temp);
				templateContent = sb.ToString();
			}
			catch
			{
				templateContent = string.Empty;
			}
			return templateContent;
		}

		internal ITemplate CreateTemplate(string temp)
		{
			ITemplate template = null;
			try
			{
				// Null or empty markup gives null with no parsing.
				if((temp == null) || (temp.Length == 0))
					return null; 
				if((this.Site != null) && this.Site.DesignMode)
				{
					IDesignerHost host = (IDesignerHost)this.Site.GetService(typeof(IDesignerHost));
					if(host != null)
					{
						// In the designer the markup is parsed through the designer host. Without
						// an IDesignerHost service the result stays null.
						template = ControlParser.ParseTemplate(host,temp);
					}
				}
				else
				{
					string tempFile = String.Format("temp_{0}.ascx",this.Page.Session.SessionID);
					string physicalFile = String.Format("{0}/{1}",this.Page.MapPath(this.TemplateSourceDirectory),tempFile);

					StreamWriter sw = new System.IO.StreamWriter(physicalFile,false);
					try
					{
						sw.Write(this.GetTemplateContent(temp));
						sw.Close();

						template = this.Page.LoadTemplate(this.TemplateSourceDirectory + "/" + tempFile);
					}
					finally
					{
						sw.Close();
						System.IO.File.Delete(physicalFile);
					}
				}
			}
			catch
			{
				// Any failure while building the template gives null, not an exception.
				template = null;
			}
			return template;
		}
		#endregion
		#region Overriden Methods

		private void RegisterClientCSSDefinition()
		{
			// Nothing is emitted when the table is missing or empty, for example when
			// FillCommandClasses has not run.
			if(this.m_CommandClasseIDPairs != null && this.m_CommandClasseIDPairs.Count > 0)
			{
				System.Text.StringBuilder sbStyle = new System.Text.StringBuilder();
				System.Web.UI.Pair currentStyle;
				// Hashtable keys come out in no set order, so the order of the emitted rules is
				// not fixed between requests.
				foreach(string styleID in this.m_CommandClasseIDPairs.Keys)
				{
					currentStyle = (System.Web.UI.Pair)this.m_CommandClasseIDPairs[styleID];
					// Outside the IsStandard case, ToStandardString is used; in that case
					// ToStyleString is used. Each entry gives one rule, for example ".cm_o{...}".
					if(!this.IsStandard())
						sbStyle.AppendFormat(".{0}{{{1}}}",currentStyle.First,((UIFormatStyle)currentStyle.Second).ToStyleString());
					else
					{
						sbStyle.AppendFormat(".{0}{{{1}}}",currentStyle.First,((UIFormatStyle)currentStyle.Second).ToStyleString());
						if(styleID.IndexOf("ximagecontainer")!= -1 || styleID.IndexOf("xspacecontainer")!=-1)
						{
							sbStyle.AppendFormat(".{0}_b, .{0}_xb,.{0}_xbb, .{0}_b{{{1}}}",currentStyle.First,((UIFormatStyle)currentStyle.Second).ToStyleString());
						}
					}
					
				}
				if(sbStyle.Length > 0)
				{
					// On a callback the CSS is held for InitClientScriptInfo to inject. Otherwise
					// it is registered directly with the page.
					if(this.IsCallback())
						this.mRawStylesString = sbStyle.ToString();
					else
						Janus.Web.Common.JanusClient.RegisterCSSDefinition(this,sbStyle.ToString(),null);
				}
			}
		}

		/// <summary>
		/// Process the children controls.
		/// </summary>
		protected override void CreateChildControls()
		{
			// The manager has no children of its own; each bar registers its commands' controls.
			// This is skipped while a layout is applied internally.
			if(!this.programaticLayout)
			{// the commandbarmanager doesn't have child controls, but the commandbars and the comands do				
				if (m_CommandBars != null)
				{
					foreach(UICommandBar cB in m_CommandBars)
					{
						cB.RegisterChildrenControls();
					}
				}
			}
		}

		private void CreateUIStyleSheetManager(string name)
		{
			// The notice text computed in OnPreRender goes into the page through the UIPanelManager
			// static helper that registers its own notice.
			Janus.Web.UI.Dock.UIPanelManager.RegisterGlobalStartupScript(name,this);
		}

		/// <summary>
		/// Sets up the control for prerendering.
		/// </summary>
		protected override void OnPreRender(EventArgs args)
		{
			//Register the scripts to make the control work correctly in the client.

			this.FillCommandClasses();
			//Register the css styles
			this.m_dynamicStyleSheetManagerName = Janus.Web.UI.Internal.JNSA.a(this, "UICommandManager", this.m_LicenseProviderInfo);
			// FillCommandClasses must already have run here, because RegisterClientCSSDefinition
			// reads the table it builds.
			if(JanusClient.SupportsCss(this))
			{
				if(this.IsStandard())
				{
					// The scheme style sheet is registered only at runtime with a non-Standard
					// style.
					this.RegisterColorScheme();
				}
				this.RegisterClientCSSDefinition();
			}

			//Register client scripts
			if(JanusClient.SupportsUpLevelScripts(this))
			{
				// The script URLs go first, then the begin-init and resource blocks, then the
				// hidden state field that LoadPostData reads.
				this.RegisterGlobalResources();
				this.InitClientScriptInfo();
				this.RegisterPostBackScript();
			}

			this.CreateUIStyleSheetManager(m_dynamicStyleSheetManagerName);
			// Asking for a postback reference makes ASP.NET emit its client postback script, which
			// command clicks need.
			this.Page.ClientScript.GetPostBackEventReference(this,string.Empty);
			// Makes ASP.NET call LoadPostData on every postback, even though no form field is
			// named after this control's UniqueID.
			this.Page.RegisterRequiresPostBack(this);
			// Makes this control the one that receives RaisePostBackEvent for the postback.
			this.Page.RegisterRequiresRaiseEvent(this);

			base.OnPreRender(args);
		}


		/// <summary>
		/// Calls the base class implementation.
		/// </summary>
		public override void RenderControl(HtmlTextWriter writer)
		{
			base.RenderControl(writer);
		}


		/// <summary>
		/// Renders the control.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{			
			// Fills the tables here when OnPreRender has not run first. FillUICommandWithPopup
			// runs only here, so the popup list is built at render time.
			if(this.m_CommandClasseIDPairs == null)
			{
				this.FillCommandClasses();
			}
			if(m_commandsWithPopup == null)
			{
				this.FillUICommandWithPopup();
			}
			base.Render(output);
		}


		/// <summary>
		/// Renders the end tag.
		/// </summary>
		public override void RenderEndTag(HtmlTextWriter writer)
		{
			// Once the main div is closed, the popups of the collected commands are rendered in a
			// sibling div that is hidden but still laid out as a block, so they keep their size
			// while unseen. This is done only at runtime.
			base.RenderEndTag(writer);
			//Renders the DIVs to hold the commands with popup.
			if(!this.IsDesignMode())
				if(this.m_commandsWithPopup != null)
					if(this.m_commandsWithPopup.Count > 0)
					{
						writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
						writer.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
						writer.RenderBeginTag(HtmlTextWriterTag.Div);
						
						for(int i=0;i< this.m_commandsWithPopup.Count;i++)
						{
							UICommand currentUICommand = this.m_commandsWithPopup[i] as UICommand;
							currentUICommand.RenderPopupMenu(writer);
						}
						writer.RenderEndTag();
					}
		}

		
		/// <summary>
		/// Renders the control contents.
		/// </summary>
		/// <param name="output">Output text writer.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
					
			// A table with no padding or spacing and a fixed layout at 100 percent width; each
			// visible bar adds one row.
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding,"0");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing,"0");
			output.AddStyleAttribute(HtmlTextWriterStyle.Width,Unit.Percentage(100).ToString());
			output.AddStyleAttribute("table-layout","fixed");
			output.RenderBeginTag(HtmlTextWriterTag.Table);

			foreach(UICommandBar cb in this.CommandBars)
			{				
				if(!cb.Visible)
					continue;
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				// Toolbars get a left edge cell. In the IsStandard case it gets the scheme's CSS
				// class, and in design mode with a non-Standard style the scheme style is written
				// inline.
				if(cb.CommandBarType == CommandBarType.ToolBar)
				{
					if(this.IsStandard() || this.IsColorSchemeApplied())
					{
						UIFormatStyle inherited = new UIFormatStyle();
						if(this.IsColorSchemeApplied())
						{
							this.GetSchemeManager().ApplySchemeStyle(inherited,CommandsBarSchemeElement.ToolBarLeftSeparator);
							inherited.AddAttributesToRender(output);
						}
						else
						{
							output.AddAttribute(HtmlTextWriterAttribute.Class,this.GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarLeftSeparator));
						}
						output.RenderBeginTag(HtmlTextWriterTag.Td);
						output.RenderEndTag();
					}
					else
					{
						// With the Standard style these image, repeat and 8-pixel width values are
						// written into the bar's own left-container style object, not into a copy.
						UIFormatStyle imageContainer = cb.CommandBarLeftImageContainerFormatStyle;
						
						imageContainer.BackgroundImage = this.GetResUrl("UICommandBarImageContainerLeft.gif");
						imageContainer.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
						imageContainer.BackgroundRepeat = "repeat-y";
						imageContainer.Width = Unit.Pixel(8);
						
						// A dynamic style is rendered as an inline copy of the image settings and
						// height, plus its CSS class. Otherwise the style renders its own
						// attributes.
						if(imageContainer.IsDynamic())
						{
							UIFormatStyle inherited = new UIFormatStyle();
							inherited.BackgroundImage = this.GetResUrl("UICommandBarImageContainerLeft.gif");
							inherited.BackgroundImageDrawMode = BackgroundImageDrawMode.UseBackgroundRepeat;
							inherited.BackgroundRepeat = "repeat-y";
							inherited.Width = Unit.Pixel(8);
							inherited.Height = imageContainer.Height;

							inherited.AddAttributesToRender(output);
							output.AddAttribute(HtmlTextWriterAttribute.Class,imageContainer.CssClass);
						}
						else
						{
							imageContainer.AddAttributesToRender(output);
						}
						output.RenderBeginTag(HtmlTextWriterTag.Td);
						output.RenderEndTag();
					}
				}
				// The bar writes its own cells between the left and right edge cells.
				cb.RenderCommandBar(output);	
				if(cb.CommandBarType == CommandBarType.ToolBar)
				{
					// The right edge cell is added only for non-Standard styles, using the same
					// two cases as the left cell.
					if(this.IsStandard() || this.IsColorSchemeApplied())
					{
						UIFormatStyle inherited = new UIFormatStyle();
						if(this.IsColorSchemeApplied())
						{
							this.GetSchemeManager().ApplySchemeStyle(inherited,CommandsBarSchemeElement.ToolBarRightSeparator);
							inherited.AddAttributesToRender(output);
						}
						else
						{
							output.AddAttribute(HtmlTextWriterAttribute.Class,this.GetSchemeManager().GetSchemeValue(CommandsBarSchemeElement.ToolBarRightSeparator));
						}
						output.RenderBeginTag(HtmlTextWriterTag.Td);
						output.RenderEndTag();
					}
				}

				output.RenderEndTag();				
			}
			output.RenderEndTag();
		
		}

		#endregion
		#region Layout settings
		private void ApplyCommandsLayout()
		{
			// Looks up the layout named in view state. Without layouts, or when none matches, nothing changes.
			UICommandBarsLayout newLayout = this.m_Layouts != null ? this.m_Layouts.InnerFindLayout(CurrentLayoutName) : null;
			if(newLayout != null)
			{
				// The flag stays set only around the assignment, so no changing or changed event
				// is raised, the child controls are kept, and CreateChildControls registers
				// nothing while the layout loads.
				this.programaticLayout = true;
				this.CurrentLayout = newLayout;
				this.programaticLayout = false;
			}                
		}

		void LoadCurrentLayout()
		{
			try
			{
				// Records the layout being applied before reading it.
				m_InLayoutUpdate = m_CurrentLayout;
				UICommandBarsLayout layout = null;
				if(m_CurrentLayout != null)
				{
					layout = m_CurrentLayout.CreateNewLayoutFromParent();
				}
				// Without a layout or its data, an empty reader is applied instead of the layout's
				// settings.
				if(layout == null || layout.LayoutString == String.Empty)
				{
					this.LoadLayout(new JanusLayoutReader());
				}
				else
				{
					JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);

					// "uiCommandManager1" is the key GetLayout uses to write the settings, so this
					// reads back what GetLayout stored.
					PropertyValue pv = reader["uiCommandManager1"];

					if (pv != null)
						pv.DeserializeObject(this);
				
				}
				// Only a change made by user code raises CurrentLayoutChanged and clears the child
				// controls so they are rebuilt for the new settings.
				if(!this.programaticLayout) 
				{
					this.OnCurrentLayoutChanged();
				}
				if(!this.programaticLayout)
				{
					this.RemoveControls();
				}
			}
			catch(System.Exception exc)
			{	
				throw exc;
			}
		}

		/// <summary>
		/// Returns a layout that holds the current settings of the control.
		/// </summary>
		public UICommandBarsLayout GetLayout()
		{
			// Only the manager's settings are written under "uiCommandManager1", not the Layouts
			// collection.
			UICommandBarsLayout layout = new UICommandBarsLayout();
			JanusLayoutWriter writer = new JanusLayoutWriter();
			this.SaveCommonProperties(writer);
			JanusLayoutWriter.StoreInLayout("uiCommandManager1", writer, layout);
			return layout;
		}

		/// <summary>
		/// Returns the assembly version.
		/// </summary>
		public static string GetUIVersionString()
		{
			return typeof(UICommandManager).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Each child's own FindControl runs first, then the search goes down into its children.
		/// The first control found is returned; null means none was found.
		/// </summary>
		private Control FindControlRecursive(ControlCollection controls, string id)
		{
			foreach(Control current in controls)
			{
				Control found = current.FindControl(id);
				if(found != null)
					return found;
				found = this.FindControlRecursive(current.Controls, id);
				if(found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Searches the child controls for a control with the specified id.
		/// </summary>
		public override Control FindControl(string id)
		{
			// Child controls are created first, so controls that the commands register can be
			// found.
			base.EnsureChildControls();
			return this.FindControlRecursive(this.Controls, id);
		}

		/// <summary>
		/// Applies the settings stored in the specified layout.
		/// </summary>
		public void LoadLayout(UICommandBarsLayout layout)
		{
			// A null layout and a layout with an empty string both throw ArgumentNullException.
			if(layout == null || layout.LayoutString == String.Empty)
				throw new ArgumentNullException();
			if(!layout.StandAlone)
				throw new InvalidOperationException("The layout cannot be loaded by this UICommandManager.");
			// Applies the settings only. CurrentLayout, the stored layout name and the layout
			// events stay as they are.
			layout = layout.CreateNewLayoutFromParent();
			JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
			PropertyValue pv = reader["uiCommandManager1"];
			if(pv != null)
				this.LoadLayout(pv.GetLayoutReader());
		}

		/// <summary>
		/// Loads the settings and the layouts of the control from a stream.
		/// </summary>
		public void LoadLayoutFile(Stream stream)
		{
			JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
			// "uiCommandManagerFile" is the key SaveLayoutFile writes. A stream without it changes
			// nothing.
			PropertyValue pv = reader["uiCommandManagerFile"];
			if(pv != null)
			{
				JanusLayoutReader managerReader = pv.GetLayoutReader();
				this.LoadLayout(managerReader);
				// Settings are applied first; then the Layouts collection is emptied and refilled
				// from the file, and Clear makes sure the collection exists.
				this.Layouts.Clear();
				pv = managerReader["Layouts"];
				if(pv != null)
					pv.DeserializeObject(this.m_Layouts);
				// The layout flagged current goes through the CurrentLayout setter, so the
				// changing and changed events fire. Without such a layout the current layout is
				// set to null.
				UICommandBarsLayout current = this.m_Layouts != null ? this.m_Layouts.FindCurrentLayout() : null;
				if(current != null)
				{
					this.CurrentLayout = current;
					return;
				}
				this.CurrentLayout = null;
			}
		}

		/// <summary>
		/// Saves the settings and the layouts of the control to a stream.
		/// </summary>
		public void SaveLayoutFile(Stream stream)
		{
			// The current layout is updated first, so the saved data matches the present settings.
			if(this.m_CurrentLayout != null)
				this.m_CurrentLayout.Update();
			PropertyValue pv = new PropertyValue("uiCommandManagerFile", this);
			pv.LayoutType = typeof(UICommandManager).FullName;
			JanusLayoutWriter writer = new JanusLayoutWriter(pv, true);
			writer.FillStream(stream);
		}
		#endregion

		#region Events
		#region CommandClick
		/// <summary>
		/// Adds an event handler when the user clicks on a <see cref="UICommand"/>
		/// </summary>
		[Description("Occurs when the user clicks on a UICommand.")]
		public event CommandEventHandler CommandClick
		{
			add
			{
				this.Events.AddHandler(mCommandClickKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(mCommandClickKey, value);
			}
		}

		private void GetCommandClick(string arguments)
		{
			try
			{
				//make arguments
				string[] aKeys = arguments.Split(':');
				//key[1] = UICommand identifier
				CommandEventHandler OnCommandClick = (CommandEventHandler)this.Events[mCommandClickKey];
				// When no handler is attached the argument is not parsed further. When a handler
				// is attached and no command matches, the handler gets a null command.
				if(OnCommandClick != null)
				{
					OnCommandClick(this,new CommandEventArgs(PFindCommand(aKeys[1])));
				}
			}
			catch(System.Exception exc)
			{
				throw exc;
			}
		}

		/// <summary>
		/// Triggers the click method in the <see cref="CommandClick"/> event.
		/// </summary>
		internal void __RaiseOnClick(UICommand c)
		{
			try
			{
				// Raises the same CommandClick event for callers that already hold the command
				// object.
				CommandEventHandler OnCommandClick = (CommandEventHandler)this.Events[mCommandClickKey];
				if(OnCommandClick != null)
				{
					OnCommandClick(this,new CommandEventArgs(c));
				}
			}
			catch(System.Exception exc)
			{
				throw exc;
			}
		}
		#endregion
		#region OnCurrentLayoutChanged
		/// <summary>
		/// Fires after the <see cref="CurrentLayout"/> property has changed.
		/// </summary>
		/// <seealso cref="CurrentLayout" />
		/// <seealso cref="OnCurrentLayoutChanging" />
		[Description("Occurs after the CurrentLayout property has changed.")]
		public event EventHandler CurrentLayoutChanged
		{
			add
			{
				this.Events.AddHandler(mOnCurrentLayoutChangedKey, value);
			}
			remove
			{
				this.Events.RemoveHandler(mOnCurrentLayoutChangedKey, value);
			}
		}
		private void OnCurrentLayoutChanged ()
		{
			EventHandler OnCurrentLayoutChanged = (EventHandler)this.Events[mOnCurrentLayoutChangedKey];
			if (OnCurrentLayoutChanged != null)
			{
				OnCurrentLayoutChanged(this, EventArgs.Empty);
			}
		}
		#endregion	
		#region OnCurrentLayoutChanging
		/// <summary>
		/// Fires before the CurrentLayout property changes.
		/// </summary>
		/// <seealso cref="CurrentLayout" />
		/// <seealso cref="OnCurrentLayoutChanged" />
		[Description("Occurs before the CurrentLayout changes.")]
        public event System.ComponentModel.CancelEventHandler CurrentLayoutChanging
		{
			add
			{
                this.Events.AddHandler(mOnCurrentLayoutChangingKey, value);
			}
			remove
			{
                this.Events.RemoveHandler(mOnCurrentLayoutChangingKey, value);
			}
		}
		private bool OnCurrentLayoutChanging()
		{
            // All handlers share one CancelEventArgs, so each sees the Cancel value left by the
            // one before it, and the value after the last handler decides.
            System.ComponentModel.CancelEventHandler OnCurrentLayoutChanging = (System.ComponentModel.CancelEventHandler)this.Events[mOnCurrentLayoutChangingKey];
			if (OnCurrentLayoutChanging != null)
			{
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				OnCurrentLayoutChanging(this, e);
				return e.Cancel;
			}
			return false;
		}
		#endregion
		#endregion
		#region IPostBackDataHandler Members
		/// <summary>
		/// Loads the post state of the control.
		/// </summary>
		protected virtual bool LoadPostData(
			string postDataKey,
			NameValueCollection postCollection) 
		{
			// Child controls must exist before a layout is applied or toggle states are restored.
			if(!this.ChildControlsCreated)
				this.EnsureChildControls();
            if (this.CanLoadDynamicLayout)
                    this.ApplyCommandsLayout();
			// The field holds entries separated by '|', each with a command identifier and a flag.
			// For example, "bold,1|italic,0" checks bold and unchecks italic. A missing field or
			// an empty one changes nothing.
			string rd = postCollection[System.String.Concat(this.ClientID,"_UIVSState")];
			if(rd != null)
			{
				if( rd.Length > 0)
				{
					string[] commands = rd.Split('|');
					foreach(string command in commands)
					{
						string[] details = command.Split(',');
						UICommand uiC = this.PFindCommand(details[0]);
						if(uiC != null)
						{
							bool isChecked = details[1] == "1";
							// Only toggle buttons take the flag. The programatic flag is set
							// around the assignment and cleared right after.
							if(uiC.CommandType == CommandType.ToggleButton)
							{
								uiC.programatic = true;
								uiC.Checked = isChecked;
								uiC.programatic = false;
							}
						}
					}
					// The current layout is updated so it keeps the restored toggle states.
					if(this.CurrentLayout != null)
						this.CurrentLayout.Update();
				}
			}
			// Always false, so ASP.NET never calls RaisePostDataChangedEvent for this control.
			return false;
		}
		
		bool IPostBackDataHandler.LoadPostData(
			string postDataKey, 
			NameValueCollection postCollection) 
		{
			return LoadPostData(postDataKey,postCollection);
		}

		/// <summary>
		/// Raises the post data changed event.
		/// </summary>
		protected virtual void RaisePostDataChangedEvent() {
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent() {
			RaisePostDataChangedEvent();
		}
		#endregion
		#region IPostBackEventHandler Members
		/// <summary>
		/// Handles the server postback event.		
		/// </summary>
		/// <param name="eventArgument">Arguments sent to the server.</param>
		protected virtual void RaisePostBackEvent(string eventArgument) {
			// Any argument that contains "CommandClick" is treated as a click; all others are
			// ignored.
			if((eventArgument.Length > 0) && (eventArgument.IndexOf("CommandClick")>=0))
			{
				this.GetCommandClick(eventArgument);
				return;
			}
		}

		void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) {
			RaisePostBackEvent(eventArgument);
		}
		#endregion
		#region IUICommandBarmanager Members

		UICommandManager ICommandManagerProvider.GetCommandManager()
		{
			return this;
		}
		#endregion

		#region IWebControlOwner Members

		UICommandManager ICommandManagerOwnerProvider.GetCommandManagerOwner()
		{
			return this;
		}

		#endregion

		#region IJanusXmlLayoutsSupport Members

		/// <summary>
		/// Gets the System.Web.UI.WebControls.WebControl that implements the IJanusControl
		/// </summary>
		/// <value></value>
		System.Web.UI.WebControls.WebControl IWebControlOwner.Control
		{
			get 
			{
				return this;
			}
		}

		string IJanusXmlLayoutsSupport.Identifier
		{
			get { return null; }
		}

		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		/// <summary>
		/// Returns false
		/// </summary>
		/// <value></value>
		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		/// <summary>
		/// Invokes <see cref="UICommandManager.LoadLayout"/>
		/// </summary>
		/// <param name="reader"></param>
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			this.LoadLayout(reader);
		}

		private void LoadLayout(JanusLayoutReader reader)
		{
			
			// Each composite setting that is present is read into its lazily created object. When
			// it is absent the field is set to null, so the next access creates a fresh empty
			// object.
			PropertyValue pv = reader["ClientEvents"];

			if (pv != null)
			{
                pv.DeserializeObject(ClientEvents);
			}
			else
				m_ClientEvents = null;
			
			this.ColorSchemeFolderPath = (string)JanusLayoutReader.GetPropertyValue(reader, "ColorSchemeFolderPath", typeof(string), string.Empty);

			pv = reader["CommandBars"];
			if (pv != null)
			{
				pv.DeserializeObject(this.CommandBars);
			}
			else
				m_CommandBars = null;

			pv = reader["CommandsBarFormatStyle"];
			if(pv!=null)
			{
				pv.DeserializeObject(this.CommandsBarFormatStyle);
			}
			else
				m_FormatStyles = null;

			pv = reader["CommandsStateStyles"];
			if(pv != null)
			{
				pv.DeserializeObject(this.CommandsStateStyles);
			}
			else
				m_StateStyles = null;

			// The fallback values match the defaults that SaveLayout leaves out, so a save
			// followed by a load returns the same values.
			this.Height = (Unit)JanusLayoutReader.GetPropertyValue(reader, "Height", typeof(Unit), Unit.Empty);
			this.ImagesFolderPath = (string)JanusLayoutReader.GetPropertyValue(reader, "ImagesFolderPath", typeof(string), String.Empty);
			this.PostBackOnClick = (bool)JanusLayoutReader.GetPropertyValue(reader, "PostBackOnClick", typeof(bool), false);
			this.ScriptsFolderPath = (string)JanusLayoutReader.GetPropertyValue(reader, "ScriptsFolderPath", typeof(string), String.Empty);
			this.ShowToolTips = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowToolTips", typeof(bool), true);

			// Goes through the VisualStyle setter, so an undefined value throws and a changed
			// value drops the cached scheme manager.
			this.VisualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(reader, "VisualStyle", typeof(VisualStyle), VisualStyle.Office2003Blue);
			this.Width = (Unit)JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(Unit), Unit.Empty);
		}

		/// <summary>
		/// Invokes <see cref="UICommandManager.SaveLayout"/>
		/// </summary>
		/// <param name="writer"></param>
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			this.SaveLayout(writer);
			// The saved layouts are added only for file serialization and only when there are
			// some; GetLayout writes settings only.
			if(this.m_Layouts != null && this.m_Layouts.Count > 0)
				writer.AddValue("Layouts",m_Layouts);
		}

		private void SaveLayout(JanusLayoutWriter writer)
		{
			// Members that were never created are not written, and scalar values are written only
			// when they differ from their defaults. For example, ShowToolTips true is left out.
			if(m_ClientEvents != null)
				writer.AddValue("ClientEvents", m_ClientEvents);
			if(m_CommandBars != null)
				writer.AddValue("CommandBars", m_CommandBars);
			if(m_FormatStyles != null)
				writer.AddValue("CommandsBarFormatStyle", m_FormatStyles);
			if(m_StateStyles != null)
				writer.AddValue("CommandsStateStyles", m_StateStyles);

			Unit unit;
			unit = Height;
			if(!unit.IsEmpty)
				writer.AddValue("Height", Height);
			if(PostBackOnClick)
				writer.AddValue("PostBackOnClick", PostBackOnClick);
			if(!ShowToolTips)
				writer.AddValue("ShowToolTips", ShowToolTips);
			if(this.VisualStyle != VisualStyle.Office2003Blue)
				writer.AddValue("VisualStyle", VisualStyle);
			if(!Width.IsEmpty)
				writer.AddValue("Width", Width);
		}
		private void SaveCommonProperties(JanusLayoutWriter writer)
		{
			this.SaveLayout(writer);
		}

		#endregion

		#region IJanusControl Members

		/// <summary>
		/// Invokes <see cref="UICommandBarsLayout.FromStream"/>
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		IJanusLayout IJanusControl.CreateLayoutFromStream(Stream stream)
		{
			return UICommandBarsLayout.FromStream(stream);
		}

		/// <summary>
		/// Invokes <see cref="UICommandBarsLayout.FromXMLReader"/>
		/// </summary>
		/// <param name="xmlReader"></param>
		/// <returns></returns>
		IJanusLayout IJanusControl.CreateLayoutFromXMLReader(System.Xml.XmlReader xmlReader)
		{
			return UICommandBarsLayout.FromXMLReader(xmlReader);
		}

		/// <summary>
		/// Invokes <see cref="UICommandBarsLayout.FromXMLString"/>
		/// </summary>
		/// <param name="xmlString"></param>
		/// <returns></returns>
		IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString)
		{
			return UICommandBarsLayout.FromXMLString(xmlString);
		}

		/// <summary>
		/// Inkoves the default constructor for the Janus.Web.UI.CommandBars.UICommandManager class
		/// </summary>
		/// <param name="type">The default constructor will be called for all types</param>
		/// <returns>UICommandManager instance</returns>
		object IJanusControl.CreateObject(Type type)
		{
			// Only typeof(IJanusControl) creates a new manager; every other type throws
			// NotSupportedException.
			if(type == typeof(IJanusControl))
				return new UICommandManager();
			throw new NotSupportedException();
		}

		/// <summary>
		/// Invokes <see cref="UICommandManager.GetLayout"/>
		/// </summary>
		/// <returns></returns>
		IJanusLayout IJanusControl.GetLayout()
		{
			return this.GetLayout();
		}

		/// <summary>
		/// Returns the assembly version
		/// </summary>
		/// <returns></returns>
		string IJanusControl.GetVersion()
		{
			return UICommandManager.GetUIVersionString();
		}

		/// <summary>
		/// The collection of <see cref="Janus.Web.UI.CommandBars.UICommandBarsLayoutCollection"/> associated with
		/// the control instance
		/// </summary>
		/// <value></value>
		IList IJanusControl.Layouts
		{
			get { return this.m_Layouts; }
		}
		
		/// <summary>
		/// Set a <see cref="Janus.Web.UI.CommandBars.UICommandBarsLayout"/> as the current layout
		/// for the control instance
		/// </summary>
		/// <param name="layout"></param>
		void IJanusControl.LoadJanusLayout(IJanusLayout layout)
		{
			// Any layout of another type is rejected with InvalidOperationException before
			// loading.
			if(!(layout is UICommandBarsLayout))
				throw new InvalidOperationException();
			LoadLayout((UICommandBarsLayout)layout);
		}

      	/// <summary>
		/// Loads the root UICommandManager layout instructions
		/// </summary>
		/// <param name="stream">The stream that contains the compiled layout</param>
		void IJanusControl.LoadLayout(Stream stream)
		{
			LoadLayoutFile(stream);
		}

		/// <summary>
		/// Saves the root UICommandManager layout instructions
		/// </summary>
		/// <param name="stream">The stream used to compile the layout</param>
		void IJanusControl.SaveLayout(Stream stream)
		{
			SaveLayoutFile(stream);			
		}
        
		#endregion

        #region ViewState

        /// <summary>
        /// Causes tracking of view state changes for the UICommandManager control.
        /// </summary>
        /// <seealso cref="LoadViewState" />
        /// <seealso cref="SaveViewState" />
        protected override void TrackViewState()
        {
            // Starts tracking on the child objects that already exist; objects created later start
            // tracking in their property getters.
            base.TrackViewState();
            if (m_CommandBars != null) ((IStateManager)m_CommandBars).TrackViewState();
            if (m_ClientEvents != null) ((IStateManager)m_ClientEvents).TrackViewState();
            if (m_FormatStyles != null) ((IStateManager)m_FormatStyles).TrackViewState();
        }

      
        /// <summary>
        /// Restores view-state information from a previous request that was saved with the SaveViewState method.
        /// </summary>
        /// <param name="state"></param>
        /// <seealso cref="Control.TrackViewState" />
        /// <seealso cref="Control.SaveViewState" />
		protected override void LoadViewState(object state)
        {
            // The slot order base, CommandBars, ClientEvents and CommandsBarFormatStyle must match
            // SaveViewState. Reading through the properties creates any missing object before its
            // slot is loaded.
            if (state == null) return;
            object[] savedState = (object[])state;
            base.LoadViewState(savedState[0]);
            ((IStateManager)CommandBars).LoadViewState(savedState[1]);
            ((IStateManager)ClientEvents).LoadViewState(savedState[2]);
            ((IStateManager)CommandsBarFormatStyle).LoadViewState(savedState[3]);
        }

        /// <summary>
        /// Saves any server control view-state changes that have occurred since the time the page was posted back to the server.
        /// </summary>
        /// <returns>Returns the server control's current view state. If there is no view state associated with the control, this method returns null.</returns>
        /// <seealso cref="Control.TrackViewState" />
        /// <seealso cref="Control.LoadViewState" />
		protected override object SaveViewState()
        {
            // Always returns a four-slot array, with null in the slot of any object that was never
            // created.
            object[] baseState = new object[4];
            baseState[0] = base.SaveViewState();
            baseState[1] = m_CommandBars == null ? null : ((IStateManager)m_CommandBars).SaveViewState();
            baseState[2] = m_ClientEvents == null ? null : ((IStateManager)m_ClientEvents).SaveViewState();
            baseState[3] = m_FormatStyles == null ? null : ((IStateManager)m_FormatStyles).SaveViewState();
            return baseState;
        }

        #endregion



    
		#region Members the commands and designer call

		// A command was added or removed: the child controls are built again before rendering.
		internal void OnCommandsCollectionChanged(UICommand command)
		{
			this.ChildControlsCreated = false;
		}

		internal void FormatControls()
		{
			this.ApplyCommandsLayout();
		}

		internal void RecreateCommands(bool raiseEvents, bool designMode)
		{
			this.ChildControlsCreated = false;
			this.EnsureChildControls();
		}

		// Popup menus keep an image area unless the image area style is hidden.
		internal bool UseImageArea()
		{
			return this.PopupSettings.ImageAreaFormatStyle.Width != Unit.Pixel(0);
		}

		// Inline style attributes in place of the table class name; off unless set.
		internal bool UsesDBRInheritableClass()
		{
			object v = this.ViewState["UsesDBRInheritableClass"];
			return v != null && (bool)v;
		}

		#endregion
}
}
