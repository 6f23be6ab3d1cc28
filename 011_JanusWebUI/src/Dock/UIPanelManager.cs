/*
 * Hosts a tree of dockable panels under one root panel and carries it through the Web Forms page
 * life cycle. Parsed child objects or a saved layout set the root; view state and the posted
 * hidden field restore its state; OnPreRender and Render emit the markup, client scripts, styles
 * and color scheme. Assigning CurrentLayout drops the flattened Panels cache, reads that layout's
 * properties into the control and stores the layout key in view state, so LoadViewState,
 * LoadPostData and OnLoad can see when the key no longer matches and re-apply it. Panel selection
 * arrives as a postback event argument, and client callbacks get back XML holding re-rendered
 * panel content and scripts. Layout strings and layout files share the ReadProperties and
 * WriteProperties pair, which writes only values that differ from their defaults.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Timers;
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
    /// ParseChildren(false) makes the page parser hand inner markup elements to AddParsedSubObject
    /// as objects instead of setting properties, and AddParsedSubObject routes them by type to the
    /// panel tree, layouts and settings fields. INamingContainer prefixes the IDs of the rendered
    /// panels with this control's ID, and the LicenseProvider attribute is what
    /// LicenseManager.Validate consults in ValidateLicense.
    /// </summary>
    [ToolboxData("<{0}:uiPanelManager runat=server></{0}:uiPanelManager>")]
    [ToolboxBitmap(typeof(Bitmap), "UIPanelManager.bmp")]
    [Designer(typeof(UIPanelManagerDesigner))]
    [ParseChildren(false)]
    [PersistChildren(false)]
    [LicenseProvider(typeof(UIBarsLicenseProvider))]
    [ControlBuilder(typeof(UIPanelManagerPropertiesFilter))]
    public class UIPanelManager : WebControl,
                                  IWebControlOwner,
                                  IPanelContainer,
                                  IJanusControl,
                                  IJanusXmlLayoutsSupport,
                                  INamingContainer,
                                  IPostBackDataHandler,
                                  IPostBackEventHandler,
                                  ICallbackEventHandler
    {

        #region Constructors

        /// <summary>
        /// The element renders as a div. The license check runs in the constructor, so every
        /// instance has the license field set before OnPreRender passes it on, including instances
        /// made through IJanusControl.CreateObject.
        /// </summary>
        public UIPanelManager() :
            base(HtmlTextWriterTag.Div)
        {
            ValidateLicense();
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Handlers are kept in the control's shared Events list under a static key object, so the
        /// control needs no delegate field per event.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(EventCurrentLayoutChanged, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanged, value); }
        }

        /// <summary>
        /// Raised only from ApplyCurrentLayout when loadingLayout is false, so a layout restored
        /// from view state or posted data changes silently and handlers see only changes made by
        /// code.
        /// </summary>
        private void OnCurrentLayoutChanged() {
            EventHandler en = (EventHandler)Events[EventCurrentLayoutChanged];
            if (en != null)
                en(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised by the CurrentLayout setter before anything is detached, so a handler that
        /// cancels leaves the old layout, the panel tree and the stored key untouched.
        /// </summary>
        [Description("Occurs before the CurrentLayout changes.")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(EventCurrentLayoutChanging, value); }
            remove { Events.RemoveHandler(EventCurrentLayoutChanging, value); }
        }

        /// <summary>
        /// Returns the Cancel flag left by the handlers; with no handler attached it returns false
        /// and the change goes ahead.
        /// </summary>
        private bool OnCurrentLayoutChanging() {
            CancelEventHandler en = (CancelEventHandler)Events[EventCurrentLayoutChanging];
            if (en != null) {
                CancelEventArgs args = new CancelEventArgs();
                en(this, args);
                return args.Cancel;
            }
            return false;
        }

        /// <summary>
        /// Raised after SelectedPanelChanging, from a postback whose argument starts with
        /// "SelectedPanelChanged", and only when no handler cancelled.
        /// </summary>
        [Description("Occurs when the SelectedPanel changes.")]
        public event PanelActionEventHandler SelectedPanelChanged
        {
            add { Events.AddHandler(EventSelectedPanelChanged, value); }
            remove { Events.RemoveHandler(EventSelectedPanelChanged, value); }
        }

        /// <summary>
        /// Expects exactly three colon-separated parts: the event name, then two parts that are
        /// each passed to Panels.a. For "SelectedPanelChanged:g1:p2", key[1] is "g1" and key[2] is
        /// "p2". Any other part count throws InvalidOperationException.
        /// </summary>
        internal void HandleSelectedPanelChanged(String eventArgument)
        {
            String[] key = eventArgument.Split(':');
            if (key.Length != 3)
                throw new InvalidOperationException();

            UIPanelBase groupPanel = Panels.GetPanel(key[1]);
            UIPanelBase panel = Panels.GetPanel(key[2]);

            // When either lookup returns null, the event is dropped without raising Changing or
            // Changed, so stale client data cannot raise events for panels that are no longer in
            // the tree.
            if (groupPanel == null || panel == null)
                return;

            // A handler that sets Cancel stops here, so SelectInParentGroup is not called and SelectedPanelChanged
            // is not raised.
            if (OnSelectedPanelChanging(panel)) 
                return;

            OnSelectedPanelChanged(panel);
        }

        /// <summary>
        /// SelectInParentGroup is called on the panel before any handler runs. A null panel skips that call but
        /// still raises the event, with null in the event arguments.
        /// </summary>
        internal void OnSelectedPanelChanged(UIPanelBase panel)
        {
            if (panel != null) {
                panel.SelectInParentGroup();
            }

            PanelActionEventHandler en = (PanelActionEventHandler)Events[EventSelectedPanelChanged];
            if (en != null)
                en(this, new PanelActionEventArgs(panel));
        }

        /// <summary>
        /// Raised before SelectedPanelChanged with the panel about to become selected, so a handler
        /// can veto the selection.
        /// </summary>
        [Description("Occurs when the SelectedPanel is about to be changed.")]
        public event PanelActionCancelEventHandler SelectedPanelChanging
        {
            add { Events.AddHandler(EventSelectedPanelChanging, value); }
            remove { Events.RemoveHandler(EventSelectedPanelChanging, value); }
        }

        /// <summary>
        /// Returns true only when a handler set Cancel; it returns false when no handler is
        /// attached.
        /// </summary>
        internal bool OnSelectedPanelChanging(UIPanelBase panel) {
            bool result = false;
            PanelActionCancelEventHandler en = (PanelActionCancelEventHandler)Events[EventSelectedPanelChanging];
            if (en != null) {
                PanelActionCancelEventArgs args = new PanelActionCancelEventArgs(panel);
                en(this, args);
                result = args.Cancel;
            }
            return result;
        }

        #endregion

        #region Find

        /// <summary>
        /// Depth-first search. Each child's own FindControl is tried before the child's subtree is
        /// walked, so the first match in control order wins. An empty collection or no match
        /// returns null.
        /// </summary>
        private Control FindControlRecursive(ControlCollection controls, string id)
        {
            foreach (Control c in controls)
            {
                Control resCtl = c.FindControl(id);
                if (resCtl != null)
                    return resCtl;
                resCtl = FindControlRecursive(c.Controls, id);

                if (resCtl != null)
                    return resCtl;
            }
            return null;
        }

        /// <summary>
        /// Replaces the naming-container lookup of the base class, so id is matched at any depth
        /// below this control rather than only among direct naming children.
        /// </summary>
        public override Control FindControl(String id)
        {
            // Child controls are created first, so panels built in CreateChildControls can already
            // be searched.
            EnsureChildControls();

            return FindControlRecursive(Controls, id);
        }

        #endregion

        #region Layouts Manage

        /// <summary>
        /// Captures the current property values, but not the Layouts collection, because
        /// WriteLayout writes properties only. They are stored under the "UIPanelManager" entry,
        /// the same entry LoadLayout and ApplyCurrentLayout read back.
        /// </summary>
        public UIPanelLayout GetLayout()
        {
            UIPanelLayout layout = new UIPanelLayout();
            JanusLayoutWriter writer = new JanusLayoutWriter();
            WriteLayout(writer);
            JanusLayoutWriter.StoreInLayout("UIPanelManager", writer, layout);
            return layout;
        }

        public static String GetUIVersionString()
        {
            return typeof(UIPanelManager).Assembly.GetName().Version.ToString();
        }
        
        /// <summary>
        /// Reads the Win32 file version from the assembly file on disk, which can differ from the
        /// assembly version returned by GetUIVersionString.
        /// </summary>
        internal static String GetFileVersion()
        {
            // EscapedCodeBase is a URI, so it is turned into a local file path before
            // FileVersionInfo opens the file.
            String sFilePath = new Uri(typeof(UIPanelManager).Assembly.EscapedCodeBase).LocalPath;
            FileVersionInfo VI = FileVersionInfo.GetVersionInfo(sFilePath);
            return VI.FileVersion;
        }

        /// <summary>
        /// Only the major part of the assembly version, for example "3" for 3.0.0.0.
        /// </summary>
        internal static String GetMajorVersion()
        {
            return typeof(UIPanelManager).Assembly.GetName().Version.Major.ToString();
        }

        /// <summary>
        /// Applies one layout's properties directly, without touching CurrentLayout, Layouts or the
        /// stored layout key, and without raising the layout events.
        /// </summary>
        public void LoadLayout(UIPanelLayout layout)
        {
            // Null and an empty LayoutString are both reported as ArgumentNullException.
            if (layout == null || layout.LayoutString == String.Empty)
                throw new ArgumentNullException();

            // layout.StandAlone must be true; otherwise the exception says that a layout has to be
            // retrieved and loaded separately for each control.
            if (!layout.StandAlone)
                throw new InvalidOperationException(
                                "A layout object cannot be used between controls windowing " +
                                "control. It must be retrived and loaded independently for " +
                                "every controls windowing control.");

            // The reader is built from the layout returned by GetMergedLayout, not from the argument itself.
            layout = layout.GetMergedLayout();
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue prop = reader["UIPanelManager"];

            // A layout without a "UIPanelManager" entry leaves every property as it was.
            if (prop != null)
            {
                ReadProperties(prop.GetLayoutReader());
            }
        }

        /// <summary>
        /// Reads a file written by SaveLayoutFile. Properties come from the
        /// "UIPanelManager.LoadXmlLayoutsControl" entry, then Layouts is rebuilt from its "Layouts"
        /// sub-entry and CurrentLayout is set from layouts.FindCurrentLayout(), or to null. A stream without that
        /// top entry changes nothing.
        /// </summary>
        public void LoadLayoutFile(Stream stream)
        {
            JanusLayoutReader reader = JanusLayoutReader.FromStream(stream);
            PropertyValue prop = reader["UIPanelManager.LoadXmlLayoutsControl"];
            if (prop != null)
            {
                JanusLayoutReader objState = prop.GetLayoutReader();          
                ReadProperties(objState);

                // Reading Layouts here creates the collection when it is missing, which is why the
                // field can be passed directly to DeserializeObject below.
                Layouts.Clear();
                prop = objState["Layouts"];
                if (prop != null)
                    prop.DeserializeObject(layouts);

                // Assigning CurrentLayout raises CurrentLayoutChanging, unless a restore is under
                // way, and a handler may cancel it. Otherwise the panel tree is rebuilt from the
                // chosen layout and its key is saved.
                UIPanelLayout layout = layouts != null ? layouts.FindCurrentLayout() : null;
                if (layout != null)
                {
                    CurrentLayout = layout;
                }
                else
                    CurrentLayout = null;
            }
        }

        /// <summary>
        /// Writes all properties and the Layouts collection under the entry name that
        /// LoadLayoutFile looks for.
        /// </summary>
        public void SaveLayoutFile(Stream stream) {
            if (currentLayout != null) {
                // Update is called on the current layout first, so the file stores its latest
                // state rather than the state it held when it was last applied.
                currentLayout.Update();
            }
            PropertyValue prop = new PropertyValue("UIPanelManager.LoadXmlLayoutsControl", this);
            prop.LayoutType = "DevComponents.Web.UI.Dock.UIPanelManager.UIPanelManager";
            JanusLayoutWriter writer = new JanusLayoutWriter(prop, true);
            writer.FillStream(stream);
        }

        #endregion

        #region Panels Manage

        /// <summary>
        /// Depth-first match on ObjectID through nested groups. Returns the first panel whose
        /// ObjectID matches, or null.
        /// </summary>
        private UIPanelBase FindPanel(String objectId, UIPanelCollection collection)
        {
            foreach (UIPanelBase p in collection)
            {
                if (((IScriptObject)p).ObjectID == objectId)
                    return p;
                else if (p is UIPanelGroup) {
                    UIPanelBase result = FindPanel(objectId, (p as UIPanelGroup).Panels);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Starts at the root panel. It returns null when there is no root, or when the root is a
        /// plain panel whose ObjectID differs. LoadPostData and the callback handlers resolve
        /// client ObjectIDs through this method.
        /// </summary>
        private UIPanelBase FindPanel(string objectId) 
        {
            if (rootPanel != null)
            {
                if (((IScriptObject)rootPanel).ObjectID == objectId)
                    return rootPanel;
                else if (rootPanel is UIPanelGroup) {
                    return FindPanel(objectId, (rootPanel as UIPanelGroup).Panels);
                }
            }

            return null;
        }

        #endregion

        #region Resources Access

        /// <summary>
        /// Builds the web-resource URL of an embedded resource named "resources." plus name in this
        /// assembly; for example "jsloading.gif" is looked up as "resources.jsloading.gif".
        /// </summary>
        internal String GetResourceUrl(String name)
        {
            return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), String.Format("resources.{0}", name));
        }

        // The URL of an image embedded in the assembly: the panels ask for it.
        internal string GetImageUrl(string imageName)
        {
            return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), string.Format(global::a.lh("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒾᒲᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓒᓖᓊᓐᓎᓜᒗᓤᒙᓦ"), imageName));
        }

        internal String GetSchemeImageUrl(String name)
        {
            return GetSchemeImageUrl(VisualStyle, name);
        }

        /// <summary>
        /// A null or empty name returns an empty string rather than a URL. The style name is
        /// lower-cased into the path, so Office2007Blue with "x.png" resolves
        /// "resources.office2007.office2007blue.images.x.png".
        /// </summary>
        internal String GetSchemeImageUrl(PanelVisualStyle style, String name)
        {
            if (String.IsNullOrEmpty(name))
                return String.Empty;

            return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), String.Format("resources.office2007.{0}.images.{1}", style.ToString().ToLower(), name));
        }

        /// <summary>
        /// Resolves a web-resource URL under "resources.standard.images.". RegisterClientScripts
        /// puts these results directly into the generated script text.
        /// </summary>
        internal String GetScriptUrl(String name)
        {
            return Page.ClientScript.GetWebResourceUrl(typeof(UIPanelManager), string.Format("resources.standard.images.{0}", name));
        }

        #endregion

        #region HTML Layout

        /// <summary>
        /// Puts an XML declaration and an opening root element in front of the template text. Any
        /// exception leaves an empty string.
        /// </summary>
        private string WrapTemplate(string s) 
        {
            string result;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("<?xml version=\"1.0\" encoding=\"utf-16\"?>");
                sb.Append("<root>");
                sb.Append(s);

                result = sb.ToString();
            }
            catch
            {
                result = String.Empty;
            }

            return result;
        }

        /// <summary>
        /// Null or empty text returns null. In the designer the designer host parses the text. At
        /// run time the wrapped text is written to a file, loaded through Page.LoadTemplate and
        /// then deleted. Any exception, including file access errors or missing session state,
        /// returns null.
        /// </summary>
        internal ITemplate ParseTemplate(string s) 
        {
            ITemplate t = null;
            try
            {
                if (s == null || s.Length == 0)
                    return null;

                // When there is no IDesignerHost service in design mode, t stays null and null is
                // returned.
                if (Site != null && Site.DesignMode)
                {
                    IDesignerHost host = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
                    if (host != null)
                    {
                        t = ControlParser.ParseTemplate(host, s);
                    }
                }
                else 
                {
                    // The session id in the file name keeps two sessions that parse templates at
                    // the same time from writing to the same file.
                    string fileName =
                        String.Format("jman_tl_{0}.ascx", Page.Session.SessionID);
                    string tmpFile =
                        String.Format(@"{0}\{1}", Page.MapPath(TemplateSourceDirectory), fileName);

                    // The file goes into the control's TemplateSourceDirectory, and is
                    // overwritten if it already exists.
                    StreamWriter sw = new StreamWriter(tmpFile, false);
                    try
                    {
                        sw.Write(WrapTemplate(s));
                        sw.Close();                    
                    
                        // The template is loaded from TemplateSourceDirectory with the same file name
                        // that was written above.
                        t = Page.LoadTemplate(TemplateSourceDirectory + @"/" + fileName);
                    }
                    finally
                    {
                        // The file is removed after LoadTemplate, also when writing or loading
                        // throws; the catch below then returns null.
                        sw.Close();
                        File.Delete(tmpFile);
                    }
                }
            }
            catch
            {
                t = null;
            }

            return t;
        }

        #endregion

        #region Load Current Layout

        /// <summary>
        /// Passes the key saved in view state to layouts.FindLayout and applies the returned layout with
        /// loadingLayout set. This skips the Changing and Changed events and the child reset in
        /// ApplyCurrentLayout. Nothing happens when layouts.FindLayout returns null.
        /// </summary>
        private void RestoreCurrentLayout() {
            UIPanelLayout layout = layouts != null ? layouts.FindLayout(GetCurrentLayoutKey()) : null;
            if (layout != null) {
                loadingLayout = true;
                CurrentLayout = layout;
                loadingLayout = false;
            }
        }

        #endregion

        #region Load Layout Data

        /// <summary>
        /// Called only from the CurrentLayout setter, after currentLayout already holds the new
        /// layout and the Panels cache has been cleared.
        /// </summary>
        private void ApplyCurrentLayout()
        {
            try
            {
                // currentLayout is already the incoming layout at this point, because the setter
                // assigned it before calling this method.
                previousLayout = currentLayout;

                UIPanelLayout layout = null;
                if (currentLayout != null)
                    layout = currentLayout.GetMergedLayout();

                // A null layout or an empty layout string resets every property to its default.
                // ReadProperties with an empty reader falls back to defaults, sets the sub-object
                // fields to null and removes the root through SetRootPanel(null).
                if (layout == null || layout.LayoutString == String.Empty)
                    ReadProperties(new JanusLayoutReader());
                else
                {
                    // Otherwise the "UIPanelManager" entry is deserialized into this control. A
                    // layout without that entry leaves the properties as they were.
                    JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
                    PropertyValue prop = reader["UIPanelManager"];
                    if (prop != null)
                    {
                        prop.DeserializeObject(this);
                    }
                }

                // Outside a restore, handlers hear about the change and the child controls are
                // cleared, so they are rebuilt from the new root the next time they are needed.
                if (!loadingLayout)
                {
                    OnCurrentLayoutChanged();
                }
                if (!loadingLayout)
                    ResetChildControls();
                // When requiresChildControls is set, the child controls are created right away;
                // the flag is always cleared afterwards.
                if (requiresChildControls) {
                    EnsureChildControls();
                }
                requiresChildControls = false;
            }
            catch (Exception e) {
                throw e;
            }
        }

        #endregion

        #region Properties

        #region BackColorSplitter

        /// <summary>
        /// The default splitter color depends on the visual style: 196,218,250 for Office2003Blue
        /// and SystemColors.Control for every other style. The same color can therefore count as
        /// the default under one style and as an explicit value under another.
        /// </summary>
        private System.Drawing.Color GetDefaultSplitterColor(PanelVisualStyle vs)
        {
            if (vs == PanelVisualStyle.Office2003Blue)
                return Color.FromArgb(196, 218, 250);
            return SystemColors.Control;
        }

        /// <summary>
        /// Nothing is kept in view state while the value equals the default for the current style.
        /// A control that never set this property therefore follows VisualStyle, for example
        /// switching from 196,218,250 to SystemColors.Control when the style becomes Standard.
        /// </summary>
        [DefaultValue(typeof(Color), "196,218,250")]
        [Description("The background color of splitter bars.")]
        public Color BackColorSplitter
        {
            get
            {
                object val = ViewState["BackColorSplitter"];
                if (val == null)
                {
                    return GetDefaultSplitterColor(VisualStyle);
                }
                else
                    return (Color)val;
            }
            set
            {
                // Compared with the effective value, so assigning the color the getter already
                // returns changes nothing.
                if (value != BackColorSplitter)
                {
                    // Both an empty color and the style default clear the stored value, so either
                    // one makes the getter return the style default.
                    if (value.IsEmpty || value == GetDefaultSplitterColor(VisualStyle))
                    {
                        ViewState["BackColorSplitter"] = null;
                    }
                    else
                    {
                        ViewState["BackColorSplitter"] = value;
                    }
                }
            }
        }

        #endregion

        #region CallBackLoadingPanelText

        /// <summary>
        /// Null or empty stored text reads back as "Loading...". Assigning "Loading..." in any
        /// letter case clears view state, so only custom text is saved.
        /// </summary>
        [DefaultValue("Loading...")]
        [Description(
            "Gets or sets the text used when the content of the panel is being load in callback mode.")]
        public string CallBackLoadingPanelText
        {
            get
            {
                string s = (string)ViewState["CallBackLoadingPanelText"];
                return !string.IsNullOrEmpty(s) ? s : "Loading...";
            }
            set
            {
                // Null and empty values are stored as they are, but the getter still reads them as
                // "Loading...".
                if (string.Compare(value, "Loading...", true) == 0)
                    ViewState["CallBackLoadingPanelText"] = null;
                else
                    ViewState["CallBackLoadingPanelText"] = value;
            }
        }

        #endregion

        #region CallBackLoadingImage

        /// <summary>
        /// Works the same way as CallBackLoadingPanelText: the built-in name "jsloading.gif", in
        /// any letter case, is not saved. GetCallBackLoadingImageUrl maps that name to an embedded
        /// resource.
        /// </summary>
        [DefaultValue("jsloading.gif")]
        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        [Description(
            "Gets or sets a value containing the image to use as the callback loading indicator.")]
        public string CallBackLoadingImage
        {
            get
            {
                string s = (string)ViewState["CallBackLoadingImage"];
                return !string.IsNullOrEmpty(s) ? s : "jsloading.gif";
            }
            set
            {
                if (string.Compare(value, "jsloading.gif", true) == 0)
                    ViewState["CallBackLoadingImage"] = null;
                else
                    ViewState["CallBackLoadingImage"] = value;
            }
        }

        /// <summary>
        /// Fills callBackLoadingTemplate with the image URL as {0} and the text as {1}, then
        /// HTML-encodes the whole result. For example the "&lt;div&gt;" tags come out as
        /// "&amp;lt;div&amp;gt;" in the string that GetClientDefinition embeds in CallBack mode.
        /// </summary>
        internal string GetCallBackLoadingHtml() {
            string html = String.Format(callBackLoadingTemplate, GetCallBackLoadingImageUrl(),
                                          CallBackLoadingPanelText);
            return HttpUtility.HtmlEncode(html);
        }

        /// <summary>
        /// The built-in image name, compared without regard to case, maps to the embedded resource
        /// "resources.jsloading.gif". Any other value is returned unchanged and used as the URL.
        /// </summary>
        internal string GetCallBackLoadingImageUrl() {
            if (string.Compare(CallBackLoadingImage, "jsloading.gif", true) == 0)
                return GetResourceUrl(CallBackLoadingImage);
            else
                return CallBackLoadingImage;
        }

        #endregion

        #region ClientEvents

        /// <summary>
        /// Created on first read, and it starts view-state tracking at once if this control is
        /// already tracking, so later changes are saved. WriteProperties and SaveViewState test the
        /// field rather than this getter, so they never create an unused object just to save it.
        /// </summary>
        [DefaultValue((string)null)]
        [Description("Gets a UIClientEvents object to set up client events.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIClientEvents ClientEvents
        {
            get
            {
                if (clientEvents == null) {
                    clientEvents = new UIClientEvents();
                    if (IsTrackingViewState) {
                        ((IStateManager)clientEvents).TrackViewState();
                    }
                }

                return clientEvents;
            }
        }

        #endregion
    
        #region CurrentLayout

        /// <summary>
        /// The setter's steps run in a fixed order. CurrentLayoutChanging may cancel, except during
        /// a restore. The old layout gets PanelManager null and its isCurrentLayoutField flag cleared, and the new one gets
        /// PanelManager this. The Panels cache is dropped, the layout's properties are applied, and
        /// currentLayout.FullKeyPath is stored as the key. Assigning the same instance does nothing.
        /// Assigning null resets all properties to defaults and clears the stored key.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((String)null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelLayout CurrentLayout
        {
            get { return currentLayout; }
            set 
            {
                if (currentLayout != value) {
                    // loadingLayout is set only by RestoreCurrentLayout and LoadViewState, so
                    // layouts restored from saved state cannot be vetoed.
                    if (!loadingLayout && OnCurrentLayoutChanging())
                        return;

                    if (currentLayout != null) {
                        currentLayout.PanelManager = null;
                        currentLayout.isCurrentLayoutField = false;
                    }
                    currentLayout = value;
                    if (currentLayout != null) {
                        currentLayout.PanelManager = this;
                    }
                    // The flattened list must be dropped before ApplyCurrentLayout replaces the
                    // root; otherwise Panels would still list the previous tree.
                    ClearPanels();
                    ApplyCurrentLayout();
                    // The key is saved last, after the properties have been applied, so an
                    // exception while applying leaves the previous key in view state.
                    SetCurrentLayoutKey(currentLayout != null ? currentLayout.FullKeyPath : null); 
                }
            } 
        }

        /// <summary>
        /// A null value in view state reads as an empty string, so callers test Length rather than
        /// null to see whether a key exists.
        /// </summary>
        private string GetCurrentLayoutKey()
        {
            string s = (string)ViewState["CurrentLayout"];
            if (s != null)
                return s;
            return String.Empty;
        }

        /// <summary>
        /// Storing null removes the entry from view state, and GetCurrentLayoutKey then returns an
        /// empty string.
        /// </summary>
        private void SetCurrentLayoutKey(string value) {
            ViewState["CurrentLayout"] = value;
        }

        #endregion

        #region DataMember

        /// <summary>
        /// Always reads as empty and ignores assignment. It is hidden from the property grid and
        /// from code completion.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DataMember
        {
            get { return string.Empty; }
            set { }
        }

        #endregion

        #region DataSource

        /// <summary>
        /// Always reads as null and ignores assignment, so this control never binds to data.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue((string)null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object DataSource
        {
            get { return null; }
            set { }
        }

        #endregion

        #region DefaultPanelSettings

        /// <summary>
        /// Created on first read with a reference to this control, and tracked at once if this
        /// control is already tracking view state. VisualStyle calls SetVisualStyled on it whenever the style
        /// changes.
        /// </summary>
        [DefaultValue((String)null)]
        [Description("Contains default settings for panels managed by the control.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [NotifyParentProperty(true)]
        public DefaultPanelSettings DefaultPanelSettings
        {
            get
            {
                if (defaultPanelSettings == null)
                {
                    defaultPanelSettings = new DefaultPanelSettings(this);
                    if (IsTrackingViewState)
                        ((IStateManager)defaultPanelSettings).TrackViewState();
                }
                return defaultPanelSettings;
            }
        }
        
        #endregion

        #region ImagesFolderPath

        /// <summary>
        /// This API is obsolete as defaults images are not longer retrieved from a virtual path instead
        /// they are retrieved from the embedded resources of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Default images are not longer retrieved from a virtual path instead " +
                  "they are retrieved from the embedded resources of the control")]
        public string ImagesFolderPath {
            get {
                string s = (string)ViewState["ImagesFolderPath"];
                if (s != null)
                    return s;
                return "DevComponents.Web.UI.Resources.Standard.Images";
            }
            set
            {
                // Assigning the built-in path in any letter case clears view state, so only a
                // custom path is stored.
                if (string.Compare(value,
                                    "DevComponents.Web.UI.Resources.Standard.Images",
                                    true) == 0)
                    ViewState["ImagesFolderPath"] = null;
                else
                    ViewState["ImagesFolderPath"] = value;
            }
        }

        #endregion

        #region Layouts

        /// <summary>
        /// Created on first read with this control as owner. AddParsedSubObject creates it when
        /// markup holds layouts, and LoadViewState fills it from slot 6.
        /// </summary>
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIPanelLayoutCollection Layouts
        {
            get
            {
                if (layouts == null)
                {
                    layouts = new UIPanelLayoutCollection(this);
                    if (IsTrackingViewState)
                        ((IStateManager)layouts).TrackViewState();
                }
                return layouts;
            }
        }

        #endregion

        #region OperationMode

        /// <summary>
        /// Undefined enum values throw. Server is the default and is stored as null, so only other
        /// modes are saved. CallBack mode adds the callback script reference, the loading HTML and
        /// the extra client script object.
        /// </summary>
        [DefaultValue(OperationMode.Server)]
        [Description("Gets or sets the mode that will use the control to operate.")]
        public OperationMode OperationMode 
        {
            get 
            {
                object val = ViewState["OperationMode"];
                if (val != null)
                    return (OperationMode)val;
                return OperationMode.Server;
            }
            set 
            {
                // A cast integer that has no enum member is rejected here, before it can reach
                // view state.
                if (!Enum.IsDefined(typeof(OperationMode), value))
                    throw new InvalidEnumArgumentException();

                if (value == OperationMode.Server)
                    ViewState["OperationMode"] = null;
                else
                    ViewState["OperationMode"] = value;
            }
        }

        #endregion

        #region PanelPadding

        /// <summary>
        /// Created on first read and tracked at once if this control is already tracking.
        /// AddAttributesToRender writes PanelPadding.ToCssValue() as the padding of the outer div.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Description("Dock padding settings for all edges of the container control")]
        [DefaultValue((string)null)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public PanelPadding PanelPadding
        {
            get {
                if (panelPadding == null)
                {
                    panelPadding = new PanelPadding();
                    if (IsTrackingViewState)
                        ((IStateManager)panelPadding).TrackViewState();
                }
                return panelPadding;
            }
        }

        #endregion

        #region Panels

        /// <summary>
        /// Walks the tree in pre-order and hands each panel to col.a. A group comes before its
        /// children, and each child's subtree comes before the next sibling. For root G holding P1
        /// and group H with P2, the calls are made for G, P1, H, P2.
        /// </summary>
        private void AddPanels(UIPanelCollection col, UIPanelBase p)
        {
            col.AddInternal(p);
            if (p is UIPanelGroup)
            {
                UIPanelGroup g = (UIPanelGroup)p;
                if (g.Panels != null)
                {
                    foreach (UIPanelBase gp in g.Panels)
                    {
                        AddPanels(col, gp);
                    }
                }
            }
        }

        /// <summary>
        /// Built from the root panel on first read and cached. It stays null while there is no
        /// root, so code that iterates it runs only after a root exists. ClearPanels and
        /// SetRootPanel drop the cache, and the next read rebuilds it from the current tree.
        /// </summary>
        [DefaultValue((string)null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelCollection Panels
        {
            get 
            {
                if (panels == null) {
                    if (rootPanel != null) {
                        panels = new UIPanelCollection(this);
                        AddPanels(panels, rootPanel);
                    }
                }
                return panels;
            }
        }

        /// <summary>
        /// Collects the Tab-style groups in the order of Panels; the Contains check keeps a group
        /// that appears twice from being added twice.
        /// </summary>
        private ArrayList GetTabGroups() {
            ArrayList list = new ArrayList();
            foreach (UIPanelBase p in Panels)
            {
                if (p is UIPanelGroup && (p as UIPanelGroup).GroupStyle == PanelGroupStyle.Tab
                    && !list.Contains(p))
                    list.Add(p);
            }
            return list;
        }

        #endregion

        #region PostBackOnSelection

        [Description(
            "Gets or sets a value specifying if a postback should be raised when a panel is selected. ")]
        [DefaultValue(false)]
        public bool PostBackOnSelection
        {
            get
            {
                object val = ViewState["PostBackOnSelection"];
                return val != null && (bool)val;
            }
            set
            {
                if (!value)
                    ViewState["PostBackOnSelection"] = null;
                else
                    ViewState["PostBackOnSelection"] = value;
            }
        }

        #endregion

        #region PostDataEvents

        /// <summary>
        /// Builds a script array literal of ObjectID and Key pairs in the order of Panels. For
        /// panels o1/k1 and o2/k2 the result is " new Array( {'o1','k1'}, {'o2','k2'}) ". With no
        /// panels it is the literal null.
        /// </summary>
        private string GetPanelsDefinition()
        {
            StringBuilder result = new StringBuilder();
            foreach (UIPanelBase p in Panels)
            {
                if (result.Length > 0)
                    result.Append(",");
                // The separator is added before every pair except the first, so the list never
                // starts or ends with a comma.
                result.Append(string.Format(" {{'{0}','{1}'}}", ((IScriptObject)p).ObjectID, p.Key));
            }
            if (result.Length > 0)
                return string.Format(" new Array({0}) ", result.ToString());
            else
                return "null";
        }

        #endregion

        #region Page

        /// <summary>
        /// The parent form is looked up once and cached. If the control found is not an HtmlForm,
        /// the method returns null on every call.
        /// </summary>
        private HtmlForm GetParentForm() {
            if (parentForm == null) {
                parentForm = JanusCommon.GetParentForm(this);
            }

            return parentForm as HtmlForm;
        }

        /// <summary>
        /// An empty string when there is no parent form. GetClientDefinition places this value in
        /// the client constructor call.
        /// </summary>
        private string GetFormClientID() {
            if (GetParentForm() != null)
                return GetParentForm().ClientID;
            return String.Empty;
        }

        #endregion

        #region Panels

        /// <summary>
        /// The cached collection is emptied before it is dropped, so anything still holding the old
        /// collection sees it empty as well.
        /// </summary>
        internal void ClearPanels() {
            if (panels != null)
                panels.Clear();
            panels = null;
        }

        #endregion

        #region VisualSyle

        /// <summary>
        /// Undefined values throw. Office2003Blue is the default and is stored as null. UseDefault
        /// is stored as Standard, so after assigning UseDefault the getter returns Standard.
        /// </summary>
        [Description("Gets or sets a value specifying the appearance for controls managed by the control.")]
        [DefaultValue(PanelVisualStyle.Office2003Blue)]
        public PanelVisualStyle VisualStyle
        {
            get
            {
                object val = ViewState["VisualStyle"];
                if (val != null)
                {
                    return (PanelVisualStyle)val;
                }
                else
                    return PanelVisualStyle.Office2003Blue;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PanelVisualStyle), value))
                    throw new InvalidEnumArgumentException();
                // Only a real change reaches DefaultPanelSettings.SetVisualStyled, so assigning the current
                // style again has no side effects.
                if (value != VisualStyle)
                {
                    if (value == PanelVisualStyle.Office2003Blue)
                    {
                        ViewState["VisualStyle"] = null;
                    }
                    else if (value == PanelVisualStyle.UseDefault)
                    {
                        // UseDefault is never stored itself, so other code sees Standard in its
                        // place.
                        ViewState["VisualStyle"] = PanelVisualStyle.Standard;
                    }
                    else
                    {
                        ViewState["VisualStyle"] = value;
                    }

                    // Called on every actual style change, including a change back to the default.
                    DefaultPanelSettings.SetVisualStyled();
                }
            }
        }

        /// <summary>
        /// True at run time for every style except Standard and UseDefault. Always false in the
        /// designer, where UseDesignColorScheme makes the same style test instead.
        /// </summary>
        internal bool UseColorScheme() {
            if (IsDesignMode())
                return false;
            if (VisualStyle == PanelVisualStyle.Standard ||
                 VisualStyle == PanelVisualStyle.UseDefault)
                return false;

            return true;
        }

        internal bool IsOffice2007() {
            return VisualStyle == PanelVisualStyle.Office2007Blue;
        }

        // Named by the panels: the Office 2003 styles, the Office styles,
        // a Width set on the manager, and any style drawn from a colour scheme (every style but
        // Standard and UseDefault, at run or design time).
        internal bool IsOffice2003Style {
            get {
                return VisualStyle == PanelVisualStyle.Office2003Blue ||
                    VisualStyle == PanelVisualStyle.Office2003Olive ||
                    VisualStyle == PanelVisualStyle.Office2003Silver;
            }
        }

        internal bool IsOfficeStyle {
            get {
                return IsOffice2003Style || IsOffice2007();
            }
        }

        internal bool HasExplicitWidth {
            get {
                return !Width.IsEmpty;
            }
        }

        internal bool IsAdvancedVisualStyle {
            get {
                return UseColorScheme() || UseDesignColorScheme();
            }
        }

        /// <summary>
        /// The design-time counterpart of UseColorScheme: true only in the designer, and only for
        /// styles other than Standard and UseDefault.
        /// </summary>
        internal bool UseDesignColorScheme() {
            if (!IsDesignMode())
                return false;
            if (VisualStyle == PanelVisualStyle.Standard ||
                 VisualStyle == PanelVisualStyle.UseDefault)
                return false;

            return true;
        }

        /// <summary>
        /// Created once with the style in force at the first call, and reused for the rest of this
        /// control's lifetime.
        /// </summary>
        internal PanelSchemeProvider GetSchemeProvider() {
            if (schemeProvider == null) {
                schemeProvider = new PanelSchemeProvider(this, VisualStyle);
            }
            return schemeProvider;
        }

        #endregion

        #region RenderGroupPanelsInStrictMode

        /// <summary>
        /// The default, true, is stored as null, so only false is saved and written by
        /// WriteProperties.
        /// </summary>
        [DefaultValue(true)]
        [Description(
            "Gets or sets a value indicating wheter the group panels" +
            " should be rendered using a XHTML strict mode. ")]
        public bool RenderGroupPanelsInStrictMode
        {
            get
            {
                object val = ViewState["RenderGroupPanelsInStrictMode"];
                return val == null || (bool)val;
            }
            set
            {
                if (value)
                    ViewState["RenderGroupPanelsInStrictMode"] = null;
                else
                    ViewState["RenderGroupPanelsInStrictMode"] = value;
            }
        }

        #endregion

        #region RootPanel

        /// <summary>
        /// Null throws. A panel whose panelMgr is already set also throws, and SetRootPanel sets panelMgr to
        /// this control. A panel therefore cannot be assigned through this property a second time,
        /// not even to the same manager.
        /// </summary>
        [DefaultValue((String)null)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public UIPanelBase RootPanel
        {
            get { return rootPanel; }
            set 
            {
                if (value == null) {
                    throw new InvalidOperationException();
                }

                // The incoming panel must have no manager (panelMgr); SetRootPanel sets it to this control
                // below.
                if (value.panelMgr != null) {
                    throw new InvalidOperationException();
                }

                SetRootPanel(value);
            }
        }

        /// <summary>
        /// Skips RootPanel's checks, so it also accepts null, which ReadProperties uses to remove
        /// the root. The Panels cache is dropped in every case, so the next read lists the new
        /// tree.
        /// </summary>
        internal void SetRootPanel(UIPanelBase value) {
            // When this control is already tracking view state, the new root starts tracking too.
            // SetDirtyViewState is called first when the panel was not yet tracking, so panels attached late
            // still save their later changes.
            if (IsTrackingViewState && value != null) {
                if (!((IStateManager)value).IsTrackingViewState)
                    value.SetDirtyViewState();
                ((IStateManager)value).TrackViewState();
            }
            rootPanel = value;

            if (rootPanel != null) {
                rootPanel.panelMgr = this;
                // A root without a Key gets one from Utility.IndexedName(UniqueID, 0), so the key is tied to
                // this control's UniqueID.
                if (rootPanel.Key.Length == 0)
                    rootPanel.Key = Utility.IndexedName(UniqueID, 0);

                // An empty Height or Width defaults to 100%, so an unsized root fills the
                // manager's div; sizes that are already set are kept.
                Unit res = rootPanel.Height;
                if (res.IsEmpty)
                    rootPanel.Height = Unit.Percentage(100);
                if (rootPanel.Width.IsEmpty)
                    rootPanel.Width = Unit.Percentage(100);
            }

            if (panels != null)
                panels.Clear();
            panels = null;
        }

        #endregion

        #region Group

        /// <summary>
        /// Returns the root only when it is a group, otherwise null. Markup parsing assigns through
        /// this property or Panel, and both go through RootPanel and its checks.
        /// </summary>
        [Browsable(false)]
        [DefaultValue((String)null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UIPanelGroup GroupPanel
        {
            get {
                if (rootPanel == null)
                    return null;
                if (!(rootPanel is UIPanelGroup))
                    return null;
                return (rootPanel as UIPanelGroup);
            }
            set {
                RootPanel = value;
            }
        }

        #endregion

        #region Panel

        /// <summary>
        /// Returns the root only when it is a plain UIPanel, otherwise null. Assigning goes through
        /// RootPanel.
        /// </summary>
        [DefaultValue((String)null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UIPanel Panel
        {
            get {
                if (rootPanel == null)
                    return null;
                if (!(rootPanel is UIPanel))
                    return null;
                return (rootPanel as UIPanel);
            }
            set {
                RootPanel = value;
            }
        }

        #endregion

        #region ScriptsFolderPath

        /// <summary>
        ///  This API is obsolete as defaults scripts are not longer retrieved from a virtual path instead
        ///  they are retrieved from the embedded resources of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Default scripts are not longer retrieved from a virtual path instead " +
                  "they are retrieved from the embedded resources of the control")]
        public string ScriptsFolderPath
        {
            get {
                string s = (string)ViewState["ScriptsFolderPath"];
                if (s == null || s.Length == 0)
                    return string.Empty;
                else
                    return s;
            }
            // Null and empty both clear the stored value, and the getter then returns an empty
            // string.
            set
            {
                if (value == null || value.Length == 0)
                    ViewState["ScriptsFolderPath"] = null;
                else
                    ViewState["ScriptsFolderPath"] = value;
            }
        }

        #endregion

        #region SplitterSize

        /// <summary>
        /// The default width, 4, is stored as null. WriteProperties writes only other values, and
        /// ReadProperties falls back to 4.
        /// </summary>
        [Description("Gets or sets a value specifying the width of splitter bars.")]
        [DefaultValue(4)]
        public int SplitterSize
        {
            get
            {
                object val = ViewState["SplitterSize"];
                if (val != null)
                {
                    return (int)val;
                }
                else
                    return 4;
            }
            set
            {
                // Negative widths throw; 0 is accepted.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

                if (value == 4)
                {
                    ViewState["SplitterSize"] = null;
                }
                else
                {
                    ViewState["SplitterSize"] = value;
                }
            }
        }

        #endregion

        #region TabSettings

        /// <summary>
        /// Created on first read and tracked at once if this control is already tracking. Render
        /// reads ShowCloseButton from it to decide whether the tab strip gets a close cell.
        /// </summary>
        [DefaultValue((String)null)]
        [Description("Gets a TabSettings object containing the default settings for the tabs" +
                     " managed by the control.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public TabSettings TabSettings
        {
            get
            {
                if (tabSettings == null)
                {
                    tabSettings = new TabSettings();
                    if (IsTrackingViewState)
                        ((IStateManager)tabSettings).TrackViewState();
                }
                return tabSettings;
            }
        }

        #endregion

        #region TabStripFormatStyle

        /// <summary>
        /// The style set by the user, created on first read with this control as its owner.
        /// GetTabStripFormatStyle merges it into a fresh style for the current VisualStyle.
        /// </summary>
        [DefaultValue((string)null)]
        [Description(
            "Gets a UIFormatStyle with the settings used to render the tab strip of Tab panel group.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public UIFormatStyle TabStripFormatStyle
        {
            get
            {
                if (tabStripFormatStyle == null)
                {
                    tabStripFormatStyle = new UIFormatStyle(this);
                    if (IsTrackingViewState)
                        ((IStateManager)tabStripFormatStyle).TrackViewState();
                }
                return tabStripFormatStyle;
            }
        }

        /// <summary>
        /// Builds a new style on every call: first constructed for the current VisualStyle, then
        /// passed through SetDockWindowsStyle(), then merged with the user's TabStripFormatStyle. Reading
        /// TabStripFormatStyle here creates it if it did not exist yet.
        /// </summary>
        internal UIFormatStyle GetTabStripFormatStyle() {
            UIFormatStyle f = new UIFormatStyle(VisualStyle, this);
            f.SetDockWindowsStyle();
            f.MergeWith(TabStripFormatStyle);
            return f;
        }

        #endregion

        #region ColorSchemeFolderPath

        /// <summary>
        /// This API is obsolete as defaults schemes are not longer retrieved from a virtual path instead
        /// they are retrieved from the embedded resources of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Default schemes are not longer retrieved from a virtual path instead " +
                  "they are retrieved from the embedded resources of the control")]
        public string ColorSchemeFolderPath
        {
            get
            {
                string s = (string)ViewState["ColorSchemeFolderPath"];
                if (!string.IsNullOrEmpty(s))
                    return s;
                else
                    return string.Empty;
            }
            // Null and empty both clear the stored value, and the getter then returns an empty
            // string.
            set
            {
                if (string.IsNullOrEmpty(value))
                    ViewState["ColorSchemeFolderPath"] = null;
                else
                    ViewState["ColorSchemeFolderPath"] = value;
            }
        }

        #endregion

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns "cur:default" in the designer or when the browser name equals "IE" in any letter
        /// case, and an empty string for every other browser.
        /// </summary>
        internal string GetDefaultCursor() {
            if (Site != null && Site.DesignMode)
                return "cur:default";

            HttpBrowserCapabilities b = Page.Request.Browser;
            if (string.Compare(b.Browser, "IE", true) == 0)
                return "cur:default"; 
            else {
                return String.Empty;
            }
        }

        /// <summary>
        /// RegisterClientScripts passes this value as the src of the script that the client JMG
        /// function loads for OutlookNavigator groups.
        /// </summary>
        internal string GetOutlookCursor()  {
            return "/Outlook";
        }

        /// <summary>
        /// Returns a cursor name where SupportsResizeCursors holds, otherwise a path. Render uses
        /// the value as the CSS cursor of the H_ splitter div, and RegisterClientScripts uses it as
        /// the script src loaded through JSRG.
        /// </summary>
        internal string GetHorizontalResizeCursor() {
            if (SupportsResizeCursors())
                return "Horizontal-Resize";
            return "/Horizontal";
        }

        /// <summary>
        /// Works the same way as GetHorizontalResizeCursor, for the V_ splitter div and the JSCG
        /// script loader.
        /// </summary>
        internal string GetVerticalResizeCursor() {
            if (SupportsResizeCursors())
                return "Vertical-Resize";
            return "/Vertical";
        }

        /// <summary>
        /// True when the key saved in view state points to a different layout from the one held
        /// now. With no layouts, any non-empty key counts as a change.
        /// </summary>
        private bool IsCurrentLayoutChanged() {
            if (layouts == null || layouts.Count == 0) {
                if (GetCurrentLayoutKey().Length > 0)
                    return true;
                else
                    return false;
            }

            // Otherwise it is a change only when a current layout exists, the key is non-empty and
            // currentLayout.FullKeyPath differs from the key, ignoring case; key "Main" against "main" is
            // not a change. A null current layout never counts as a change here.
            if (currentLayout != null &&
                GetCurrentLayoutKey().Length > 0 && String.Compare(currentLayout.FullKeyPath, GetCurrentLayoutKey(), true) != 0) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Used by LoadViewState to decide whether the saved slots belong to the layout now in
        /// force. It returns false when a key is saved but no layouts exist, or when a current
        /// layout exists whose FullKeyPath differs from the non-empty key.
        /// </summary>
        private bool IsCurrentLayoutLoaded() {
            if (layouts == null || layouts.Count == 0) {
                if (GetCurrentLayoutKey().Length > 0)
                    return false;
                else
                    return true;
            }

            if (GetCurrentLayoutKey().Length == 0)
                return true;
            // This comparison is case-sensitive, unlike the one in IsCurrentLayoutChanged.
            if (currentLayout != null && currentLayout.FullKeyPath != GetCurrentLayoutKey())
                return false;

            return true;
        }

        /// <summary>
        /// True only when the root is a UIPanelGroup and its HasSelectedPanel() returns true.
        /// </summary>
        internal bool IsRootGroupActive() {
            return rootPanel != null && rootPanel is UIPanelGroup && (rootPanel as UIPanelGroup).HasSelectedPanel();
        }

        /// <summary>
        /// Depth-first search through nested groups. A group is tested before its children, and
        /// plain panels are skipped, since only groups have a GroupStyle.
        /// </summary>
        internal bool ContainsGroupStyle(UIPanelCollection collection, PanelGroupStyle groupStyle) {
            foreach (UIPanelBase p in collection) {
                if (p is UIPanelGroup) {
                    if ((p as UIPanelGroup).GroupStyle == groupStyle)
                        return true;
                    bool res = ContainsGroupStyle((p as UIPanelGroup).Panels, groupStyle);
                    if (res)
                        return res;
                }
            }
            return false;
        }

        /// <summary>
        /// The root itself is checked first. No root, or a plain-panel root, gives false.
        /// </summary>
        internal bool ContainsGroupStyle(PanelGroupStyle groupStyle) {
            if (rootPanel != null && rootPanel is UIPanelGroup) {
                if ((rootPanel as UIPanelGroup).GroupStyle == groupStyle)
                    return true;
                return ContainsGroupStyle((rootPanel as UIPanelGroup).Panels, groupStyle);
            }
            return false;
        }

        /// <summary>
        /// When the control is sited, the site's DesignMode decides. Without a site, a missing
        /// HttpContext is taken as design time, so code running outside a request reports design
        /// mode.
        /// </summary>
        internal bool IsDesignMode() {
            if (Site != null)
                return Site.DesignMode;
            // Context is null outside a request, for example when a designer builds the control
            // without a site.
            if (Context == null)
                return true;
            return false;
        }

        /// <summary>
        /// Script support is decided by JanusClient for this control. OnPreRender and Render emit
        /// the client definition, helper elements and hidden field only when it holds.
        /// </summary>
        internal bool SupportsUpLevelScripts() {
            return JanusClient.SupportsUpLevelScripts(this);
        }

        internal bool SupportsScripts() {
            return JanusClient.SupportsScripts(this);
        }

        /// <summary>
        /// False in the designer, and false when the browser's TagWriter is Html32TextWriter or a
        /// type derived from it. OnPreRender then registers neither the color scheme nor the CSS
        /// definition.
        /// </summary>
        internal bool SupportsStyles() {
            if (Site != null && Site.DesignMode)
                return false;
            if (typeof(Html32TextWriter).IsAssignableFrom(Page.Request.Browser.TagWriter))
                return false;
            return true;
        }

        internal bool SupportsIE50() {
            return JanusClient.SupportsIE50(this);
        }

        internal bool SupportsOpera() {
            return JanusClient.SupportsOpera(this);
        }

        /// <summary>
        /// True in the designer, or when the browser name is "IE" with major version 6 or higher.
        /// </summary>
        internal bool SupportsResizeCursors() {
            if (Site != null && Site.DesignMode)
                return true;
            HttpBrowserCapabilities b = Page.Request.Browser;
            // A reported minor version is never negative, so the MinorVersion test passes for
            // every browser and the major version decides.
            if (string.Compare(b.Browser, "IE", true) == 0 &&
                        b.MajorVersion >= 6 && b.MinorVersion >= 0) {
                return true;
            }
            return false;
        }

        internal bool SupportsMozilla() {
            return JanusClient.SupportsMozilla(this);
        }

        #endregion

        #region IPostBackDataHandler Members

        WebControl IWebControlOwner.Control
        {
            get { return this; }
        }

        #region LoadPostData

        /// <summary>
        /// Runs during the postback data phase. It first re-applies the layout named by the saved
        /// key if that no longer matches, then replays the client-side panel changes from the
        /// hidden field that RegisterEventParamsField rendered. It always returns false, so the
        /// page never calls RaisePostDataChangedEvent for this control.
        /// </summary>
        protected virtual bool LoadPostData(String postDataKey, NameValueCollection values)
        {
            // The layout must be restored before the posted entries are replayed, because they
            // refer to ObjectIDs in that layout's panel tree.
            if (IsCurrentLayoutChanged()) {
                RestoreCurrentLayout();
            }

            // The field name is ClientID plus "_EventParams", the same name
            // RegisterEventParamsField registers. When nothing was posted or the field is empty,
            // no panel is touched.
            eventParams = values[ClientID + "_EventParams"];
            if (eventParams != null && eventParams.Length > 0) {
                // Entries are separated by '|', and the first comma-separated part of each entry
                // is a panel ObjectID; the whole entry goes to that panel's ApplyClientStatus. For "p1,a,b|p2,c",
                // panel p1 gets "p1,a,b" and p2 gets "p2,c".
                string[] e = eventParams.Split('|');
                foreach (string en in e) {
                    string ev = en.Split(',')[0];

                    UIPanelBase p = FindPanel(ev);
                    // An ObjectID that is not in the current tree throws InvalidOperationException
                    // and fails the request; later entries are not applied.
                    if (p == null)
                        throw new InvalidOperationException(
                            String.Format(
                                "This control doesn't container panel with id={0}.",
                                ev));
                    p.ApplyClientStatus(en);
                }
                // After replaying, the current layout is updated so it holds the state the client
                // reported.
                if (CurrentLayout != null) {
                    CurrentLayout.Update();
                }
            }

            // During a callback request in Server mode, the control registers for post data once
            // more.
            if (Page != null && Page.IsCallback && OperationMode == OperationMode.Server) {
                Page.RegisterRequiresPostBack(this);
            }

            // False tells the page that no change event needs raising.
            return false;
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection values)
        {
            return LoadPostData(postDataKey, values);
        }

        #endregion

        #region RaisePostDataChangedEvent

        /// <summary>
        /// Empty, because LoadPostData never reports a change, so the page has no reason to call
        /// it.
        /// </summary>
        protected virtual void RaisePostDataChangedEvent()
        {
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            RaisePostDataChangedEvent();
        }

        #endregion

        #endregion

        #region IPostBackEventHandler Members

        /// <summary>
        /// Only arguments starting with "SelectedPanelChanged" are dispatched. Any non-empty
        /// argument, recognized or not, still updates the current layout. An empty argument does
        /// nothing.
        /// </summary>
        protected virtual void RaisePostBackEvent(String eventArgument) {
            if (eventArgument.Length > 0) {
                if (eventArgument.IndexOf("SelectedPanelChanged") == 0) {
                    HandleSelectedPanelChanged(eventArgument);
                }
                // Update runs after the selection events, so it holds whatever the handlers
                // changed.
                if (CurrentLayout != null) {
                    CurrentLayout.Update();
                }
            }
        }

        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument) {
            RaisePostBackEvent(eventArgument);
        }

        #endregion

        #region ICallbackEventHandler Members

        /// <summary>
        /// Adds a Panels element under the document root. For each UIPanel with
        /// UpdateContentOnCallback set, it adds a Panel element with ObjectID and Text children,
        /// followed by the panel's markup from b. Groups and unflagged panels are skipped, and with
        /// none flagged the Panels element stays empty.
        /// </summary>
        private void AppendPanelsContent(XmlDocument doc) 
        {
            XmlNode nodePanels = doc.CreateNode(XmlNodeType.Element, "Panels", String.Empty);
            doc.DocumentElement.AppendChild(nodePanels);

            foreach (UIPanelBase p in Panels) {
                // Panels are visited in the pre-order of Panels, so the client receives them in
                // tree order.
                if (p is UIPanel && (p as UIPanel).UpdateContentOnCallback) {
                    StringBuilder sb = new StringBuilder();
                    StringWriter sw = new StringWriter(sb);
                    HtmlTextWriter w = new HtmlTextWriter(sw);
                    (p as UIPanel).RenderContainer(w);

                    String content = sb.ToString();

                    XmlNode nodePanel = doc.CreateNode(XmlNodeType.Element, "Panel", String.Empty);
                    nodePanels.AppendChild(nodePanel);

                    XmlNode nodeObjectID = doc.CreateNode(XmlNodeType.Element, "ObjectID", String.Empty);
                    XmlNode nodeObjectIDText = doc.CreateNode(XmlNodeType.Text, String.Empty, String.Empty);
                    nodeObjectIDText.Value = ((IScriptObject)p).ObjectID;
                    nodeObjectID.AppendChild(nodeObjectIDText);
                    nodePanel.AppendChild(nodeObjectID);

                    XmlNode nodeText = doc.CreateNode(XmlNodeType.Element, "Text", String.Empty);
                    XmlNode nodeTextText = doc.CreateNode(XmlNodeType.Text, String.Empty, String.Empty);
                    nodeTextText.Value = p.Text;
                    nodeText.AppendChild(nodeTextText);
                    nodePanel.AppendChild(nodeText);

                    // The markup goes into a CDATA section, so its tags reach the client as they
                    // are instead of being parsed as part of the response XML.
                    XmlNode nodeContent = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
                    nodeContent.Value = content;
                    nodePanel.AppendChild(nodeContent);
                }
            }
        }

        /// <summary>
        /// Answers the "ValidateWantedSize" callback; the argument itself is not read. The response
        /// is a UIPanelManager document holding the flagged panels' content, plus the callback
        /// scripts.
        /// </summary>
        private string GetPanelsCallbackResult(string eventArgument) 
        {
            string result = String.Empty;

            // Child controls must exist before the panels render their content.
            EnsureChildControls();

            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateNode(XmlNodeType.Element, "UIPanelManager", String.Empty);
            doc.AppendChild(root);

            AppendPanelsContent(doc);

            // The document is passed to UICallbackManager._RegisterClientStartupScriptString(doc, this) after the panel content has
            // been added. The script string from UICallbackManager._GetClientMessage(this) then fills
            // CallBackScripts, and the string from UICallbackManager._GetClientMessage(script, this) fills
            // CallBackNoCacheScripts.
            UICallbackManager._RegisterClientStartupScriptString(doc, this);
            String script = UICallbackManager._GetClientMessage(this);
            String noCache = UICallbackManager._GetClientMessage(script, this);

            XmlNode nodeCallBackScripts = doc.CreateNode(XmlNodeType.Element, "CallBackScripts", String.Empty);
            root.AppendChild(nodeCallBackScripts);

            XmlNode nodeCallbackScriptText = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
            nodeCallbackScriptText.Value = script;
            nodeCallBackScripts.AppendChild(nodeCallbackScriptText);

            // The CallBackNoCacheScripts element is added only when its string is non-empty, while
            // CallBackScripts is always present, even when empty.
            if (!String.IsNullOrEmpty(noCache)) {
                XmlNode nodeCallbackNoCacheScriptsText = doc.CreateNode(XmlNodeType.Element, "CallBackNoCacheScripts", String.Empty);
                root.AppendChild(nodeCallbackNoCacheScriptsText);

                XmlNode nodeCallbackNoCacheScriptText = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
                nodeCallbackNoCacheScriptText.Value = noCache;
                nodeCallbackNoCacheScriptsText.AppendChild(nodeCallbackNoCacheScriptText);
            }

            // The document has no declaration node, so the returned string starts with the root
            // element.
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            doc.WriteTo(xw);
            result = sw.ToString();

            return result;
        }

        /// <summary>
        /// A collapse request gets the same response as an update request: the panel's content
        /// rendered again.
        /// </summary>
        private string GetCollapsePanelResult(string eventArgument) 
        {
            return GetUpdatePanelResult(eventArgument);
        }

        /// <summary>
        /// Expects "UpdatePanel:" or "CollapsePanel:" followed by an ObjectID. A group, an unknown
        /// id or no matching panel returns an empty string.
        /// </summary>
        private string GetUpdatePanelResult(string eventArgument) {
            string result = String.Empty;

            // An argument without ':' has no key[1] and throws IndexOutOfRangeException, which
            // GetCallbackResult turns into an error document.
            string[] key = eventArgument.Split(':');
            UIPanelBase panel = FindPanel(key[1]);
            // Only a plain UIPanel is rendered. EnsurePanelControls is called and IsContentLoaded set before
            // RenderContainer writes its markup, and the response holds that markup in a CDATA section, followed
            // by the same script elements as GetPanelsCallbackResult.
            if (panel != null && panel is UIPanel) {
                (panel as UIPanel).EnsurePanelControls();
                (panel as UIPanel).IsContentLoaded = true;

                StringBuilder sb = new StringBuilder();
                StringWriter sw = new StringWriter(sb);
                HtmlTextWriter w = new HtmlTextWriter(sw);
                (panel as UIPanel).RenderContainer(w);

                String content = sb.ToString();

                XmlDocument doc = new XmlDocument();
                XmlNode root = doc.CreateNode(XmlNodeType.Element, "UIPanelManager", String.Empty);
                doc.AppendChild(root);

                XmlNode nodePanel = doc.CreateNode(XmlNodeType.Element, "Panel", String.Empty);
                root.AppendChild(nodePanel);
                
                XmlNode nodeContent = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
                nodeContent.Value = content;
                nodePanel.AppendChild(nodeContent);

                UICallbackManager._RegisterClientStartupScriptString(doc, this);
                string script = UICallbackManager._GetClientMessage(this);
                String noCache = UICallbackManager._GetClientMessage(script, this);

                XmlNode nodeCallBackScripts = doc.CreateNode(XmlNodeType.Element, "CallBackScripts", String.Empty);
                root.AppendChild(nodeCallBackScripts);

                XmlNode nodeCallbackScriptText = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
                nodeCallbackScriptText.Value = script;
                nodeCallBackScripts.AppendChild(nodeCallbackScriptText);

                if (!String.IsNullOrEmpty(noCache)) {
                    XmlNode nodeCallbackNoCacheScriptsText = doc.CreateNode(XmlNodeType.Element, "CallBackNoCacheScripts", String.Empty);
                    root.AppendChild(nodeCallbackNoCacheScriptsText);

                    XmlNode nodeCallbackNoCacheScriptText = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
                    nodeCallbackNoCacheScriptText.Value = noCache;
                    nodeCallbackNoCacheScriptsText.AppendChild(nodeCallbackNoCacheScriptText);
                }

                StringWriter w1 = new StringWriter();
                XmlTextWriter xw = new XmlTextWriter(w1);
                doc.WriteTo(xw);
                result = w1.ToString();
            }
            return result;
        }

        /// <summary>
        /// The root element is named by nodeName. Only the exception's stack trace is reported, in
        /// a CDATA Exception element; the message and type are left out.
        /// </summary>
        private string GetErrorResult(Exception e, string nodeName) 
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateNode(XmlNodeType.Element, nodeName, String.Empty);
            doc.AppendChild(root);

            XmlNode nodeException = doc.CreateNode(XmlNodeType.Element, "Exception", String.Empty);
            root.AppendChild(nodeException);

            XmlNode nodeExceptionText = doc.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
            // The exceptions passed in here have been thrown, so StackTrace holds the frames
            // between the throw and the catch in GetCallbackResult.
            nodeExceptionText.Value = e.StackTrace;
            nodeException.AppendChild(nodeExceptionText);

            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);

            doc.WriteTo(xw);
            return sw.ToString();
        }

        private string GetErrorResult(Exception e) 
        {
            return GetErrorResult(e, "UIPanelManager");
        }

        #region RaiseCallbackEvent

        /// <summary>
        /// Only stores the argument. The page calls GetCallbackResult afterwards, and that call
        /// reads it back from callbackArgument.
        /// </summary>
        void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
        {
            callbackArgument = eventArgument;
        }

        /// <summary>
        /// Chooses the handler by the argument's prefix: "UpdatePanel", "CollapsePanel" or
        /// "ValidateWantedSize". Any other argument gives an empty string.
        /// </summary>
        private string GetCallbackResult(string eventArgument) 
        {
            string result = String.Empty;
            
            try
            {
                if (eventArgument.IndexOf("UpdatePanel") == 0)
                {
                    result = GetUpdatePanelResult(eventArgument);
                }
                else if (eventArgument.IndexOf("CollapsePanel") == 0)
                {
                    result = GetCollapsePanelResult(eventArgument);
                }
                else if (eventArgument.IndexOf("ValidateWantedSize") == 0)
                {
                    result = GetPanelsCallbackResult(eventArgument);
                }
            }
            catch (Exception e)
            {
                // Any exception from a handler becomes an error document instead of failing the
                // callback, so the client always gets XML back, or an empty string.
                result = GetErrorResult(e);
            }

            return result;
        }
        
        #endregion

        /// <summary>
        /// Uses the argument saved by RaiseCallbackEvent, because ICallbackEventHandler passes it
        /// only to that method.
        /// </summary>
        string ICallbackEventHandler.GetCallbackResult()
        {
            return GetCallbackResult(callbackArgument);
        }

        #endregion

        #region IJanusControl Members

        /// <summary>
        /// Builds a layout from a stream through UIPanelLayout without touching this control.
        /// </summary>
        IJanusLayout IJanusControl.CreateLayoutFromStream(Stream stream)
        {
            return UIPanelLayout.FromStream(stream);
        }

        IJanusLayout IJanusControl.CreateLayoutFromXMLReader(XmlReader xmlReader)
        {
            return UIPanelLayout.FromXMLReader(xmlReader);
        }

        IJanusLayout IJanusControl.CreateLayoutFromXMLString(string xmlString)
        {
            return UIPanelLayout.FromXMLString(xmlString);
        }

        /// <summary>
        /// Only typeof(IJanusControl) is supported, and it returns a new manager that runs the
        /// license check in the constructor. Any other type throws NotSupportedException.
        /// </summary>
        object IJanusControl.CreateObject(Type type)
        {
            if(type == typeof(IJanusControl))
                return new UIPanelManager();

            throw new NotSupportedException();
        }

        IJanusLayout IJanusControl.GetLayout()
        {
            return GetLayout();
        }

        string IJanusControl.GetVersion()
        {
            return GetUIVersionString();
        }

        /// <summary>
        /// Returns the field rather than the Layouts getter, so the value is null until Layouts has
        /// been read or a layout was parsed from markup.
        /// </summary>
        IList IJanusControl.Layouts
        {
            get { return layouts; }
        }

        /// <summary>
        /// Only a UIPanelLayout is accepted; any other IJanusLayout throws
        /// InvalidOperationException before LoadLayout runs.
        /// </summary>
        void IJanusControl.LoadJanusLayout(IJanusLayout layout)
        {
            if(!(layout is UIPanelLayout))
                throw new InvalidOperationException();

            LoadLayout((UIPanelLayout)layout);
        }

        void IJanusControl.LoadLayout(Stream stream)
        {
            LoadLayoutFile(stream);
        }

        void IJanusControl.SaveLayout(Stream stream)
        {
            SaveLayoutFile(stream);
        }
        #endregion

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// No identifier and no collection semantics: the control is written as a single object.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        // Written through the Windows layout classes: no element name is set for collections.
        string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        /// <summary>
        /// Reads properties only. A Layouts entry written by Serialize is not read here;
        /// LoadLayoutFile reads it separately.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            ReadProperties(reader);
        }

        /// <summary>
        /// Sets every saved property from the reader. A missing entry falls back to the same
        /// default that WriteProperties leaves out, so any property absent from the reader is
        /// reset. Sub-objects present in the reader are deserialized into the instance from their
        /// getter. Absent ones have their field set to null, so the getters later recreate them
        /// blank.
        /// </summary>
        private void ReadProperties(JanusLayoutReader reader) 
        {
            // The fallback is the fixed color 196,218,250 for every style. The color is assigned
            // before VisualStyle, so the setter compares it with the default of the style in force
            // before this read.
            BackColorSplitter = (Color)(JanusLayoutReader.GetPropertyValue(reader, "BackColorSplitter", typeof(Color), Color.FromArgb(196, 218, 250)));
            CallBackLoadingImage = (String)(JanusLayoutReader.GetPropertyValue(reader, "CallBackLoadingImage", typeof(String), "jsloading.gif"));
            CallBackLoadingPanelText = (String)(JanusLayoutReader.GetPropertyValue(reader, "CallBackLoadingPanelText", typeof(String), "Loading..."));

            // Reading ClientEvents in the getter creates the object when the entry exists; when
            // the entry is missing, the field is dropped instead of being cleared item by item.
            PropertyValue prop = reader["ClientEvents"];
            if (prop != null)
                prop.DeserializeObject(ClientEvents);
            else
                clientEvents = null;
            
            prop = reader["DefaultPanelSettings"];
            if (prop != null)
                prop.DeserializeObject(DefaultPanelSettings);
            else
                defaultPanelSettings = null;
            
            // Height and Width are read from the layout too, so loading a layout can resize the
            // control; an absent entry leaves them empty.
            Height = (Unit)(JanusLayoutReader.GetPropertyValue(reader, "Height", typeof(Unit), Unit.Empty));
            OperationMode = (OperationMode)(JanusLayoutReader.GetPropertyValue(reader, "OperationMode", typeof(OperationMode), OperationMode.Server));
            
            prop = reader["PanelPadding"];
            if (prop != null)
                prop.DeserializeObject(PanelPadding);
            else 
                panelPadding = null;
            
            PostBackOnSelection = (Boolean)(JanusLayoutReader.GetPropertyValue(reader, "PostBackOnSelection", typeof(Boolean), false));
            RenderGroupPanelsInStrictMode = (Boolean)(JanusLayoutReader.GetPropertyValue(reader, "RenderGroupPanelsInStrictMode", typeof(Boolean), true));

            // RootPanelType holds the full type name that WriteProperties saved. A RootPanel entry
            // without a type throws InvalidOperationException.
            String type = (String)(JanusLayoutReader.GetPropertyValue(reader, "RootPanelType", typeof(String), String.Empty));

            prop = reader["RootPanel"];
            if (prop != null && type == String.Empty)
                throw new InvalidOperationException();

            if (prop != null)
            {
                UIPanelBase root = null;
                // "UIPanelGroup" is tested first because a group's type name also contains
                // "UIPanel"; testing in the other order would create a plain panel for a group.
                if (type.IndexOf("UIPanelGroup") >= 0)
                    root = new UIPanelGroup();
                else if (type.IndexOf("UIPanel") >= 0)
                    root = new UIPanel();
                    
                // A type name matching neither test leaves root null, and RootPanel throws on
                // null. The panel is assigned before deserialization, so the generated Key and the
                // 100% sizes act as defaults that the stored values may overwrite.
                RootPanel = root;
                prop.DeserializeObject(RootPanel);
            }
            else {
                // No RootPanel entry removes the root, bypassing the null check in RootPanel.
                SetRootPanel(null);
            }

            // An absent entry gives 4, which the SplitterSize setter stores as null.
            SplitterSize = (Int32)(JanusLayoutReader.GetPropertyValue(reader, "SplitterSize", typeof(Int32), 4));
            
            prop = reader["TabSettings"];
            if (prop != null)
                prop.DeserializeObject(TabSettings);
            else
                tabSettings = null;
            
            prop = reader["TabStripFormatStyle"];
            if (prop != null)
                prop.DeserializeObject(TabStripFormatStyle);
            else
                tabStripFormatStyle = null;
            
            Width = (Unit)(JanusLayoutReader.GetPropertyValue(reader, "Width", typeof(Unit), Unit.Empty));
            // VisualStyle is read last; its setter calls DefaultPanelSettings.SetVisualStyled only when the
            // style actually changes.
            VisualStyle = (PanelVisualStyle)(JanusLayoutReader.GetPropertyValue(reader, "VisualStyle", typeof(PanelVisualStyle), PanelVisualStyle.Office2003Blue));
        }
        
        /// <summary>
        /// Writes the properties plus the Layouts collection when it has entries, so a file from
        /// SaveLayoutFile carries every named layout.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer) 
        {
            WriteProperties(writer);
            if (layouts != null && layouts.Count > 0) {
                writer.AddValue("Layouts", layouts);
            }
        }

        /// <summary>
        /// Writes the properties alone, so a layout from GetLayout never holds other layouts inside
        /// it.
        /// </summary>
        private void WriteLayout(JanusLayoutWriter writer) {
            WriteProperties(writer);
        }

        /// <summary>
        /// Writes only values that differ from their defaults, and sub-objects only when their
        /// field exists. ReadProperties treats a missing entry as the default, so the two methods
        /// give back the same values.
        /// </summary>
        private void WriteProperties(JanusLayoutWriter writer) {
            if (BackColorSplitter != Color.FromArgb(196, 218, 250))
                writer.AddValue("BackColorSplitter", BackColorSplitter);
            if (string.Compare(CallBackLoadingPanelText, "Loading...", true) != 0)
                writer.AddValue("CallBackLoadingPanelText", CallBackLoadingPanelText);
            if (string.Compare(CallBackLoadingImage, "jsloading.gif", true) != 0)
                writer.AddValue("CallBackLoadingImage", CallBackLoadingImage);
            if (clientEvents != null)
                writer.AddValue("ClientEvents", ClientEvents);
            if (defaultPanelSettings != null)
                writer.AddValue("DefaultPanelSettings", DefaultPanelSettings);
            
            // Height is written only when set; ReadProperties gives an empty Unit when it is
            // absent.
            Unit u = Height;
            if (!u.IsEmpty)
                writer.AddValue("Height", Height);
            
            if(OperationMode != OperationMode.Server)
                writer.AddValue("OperationMode", OperationMode);
            
            if (panelPadding != null)
                writer.AddValue("PanelPadding", PanelPadding);
            if (PostBackOnSelection)
                writer.AddValue("PostBackOnSelection", PostBackOnSelection);
            
            if (!RenderGroupPanelsInStrictMode)
                writer.AddValue("RenderGroupPanelsInStrictMode", RenderGroupPanelsInStrictMode);
            // RootPanelType is written along with RootPanel because ReadProperties needs the type
            // name to create the right kind of root before deserializing into it.
            if (rootPanel != null) {
                writer.AddValue("RootPanelType", rootPanel.GetType().FullName);
                writer.AddValue("RootPanel", rootPanel);
            }
            
            if (SplitterSize != 4)
                writer.AddValue("SplitterSize", SplitterSize);

            if (tabSettings != null)
                writer.AddValue("TabSettings", TabSettings);
            
            if (tabStripFormatStyle != null)
                writer.AddValue("TabStripFormatStyle", TabStripFormatStyle);
            
            if (!Width.IsEmpty)
                writer.AddValue("Width", Width);

            if (VisualStyle != PanelVisualStyle.Office2003Blue)
                writer.AddValue("VisualStyle", VisualStyle);
        }

        #endregion

        #region OnInit/OnLoad/Pre-Render

        /// <summary>
        /// Receives the inner objects parsed from markup and routes each one by type to its field.
        /// Each starts view-state tracking at once when this control is already tracking, so later
        /// changes are saved.
        /// </summary>
        protected override void AddParsedSubObject(object obj)
        {
            if (obj is UIClientEvents) {
                clientEvents = (UIClientEvents)obj;
                if (IsTrackingViewState) {
                    ((IStateManager)clientEvents).TrackViewState();
                }
            }
            else if (obj is DefaultPanelSettings)
            {
                defaultPanelSettings = (DefaultPanelSettings)obj;
                if (IsTrackingViewState)
                    ((IStateManager)defaultPanelSettings).TrackViewState();
                defaultPanelSettings.panelManager = this;
            }
            else if(obj is PanelPadding)
            {
                panelPadding = (PanelPadding)obj;
                if (IsTrackingViewState)
                    ((IStateManager)panelPadding).TrackViewState();
            }
            else if (obj is TabSettings)
            {
                tabSettings = (TabSettings)obj;
                if (IsTrackingViewState)
                    ((IStateManager)tabSettings).TrackViewState();
            }
            else if (obj is UIPanelLayout)
            {
                // Layouts from markup are collected in parse order, and FixupAfterDeserialization is called on each one
                // after it has been added.
                if (layouts == null)
                {
                    layouts = new UIPanelLayoutCollection(this);
                }

                // A layout with CurrentLayout set in markup becomes current directly, bypassing the CurrentLayout
                // setter. No events fire and no properties are applied here; the saved key and the
                // panel tree come from later steps.
                UIPanelLayout layout = (UIPanelLayout)obj;
                layouts.Add(layout);
                layout.FixupAfterDeserialization();

                // If several parsed layouts have it set, the last one parsed is kept as current.
                if (layout.isCurrentLayoutField) {
                    currentLayout = layout;
                    currentLayout.PanelManager = this;
                }
            }
            else if (obj is UIFormatStyle)
            {
                // The parsed style is merged into a new UIFormatStyle owned by this control
                // instead of being stored, so any earlier tab strip style is replaced.
                tabStripFormatStyle = new UIFormatStyle(this);
                if (IsTrackingViewState)
                    ((IStateManager)tabStripFormatStyle).TrackViewState();
                
                tabStripFormatStyle.MergeWith((UIFormatStyle)obj);
            }

            // Any parsed panel or group becomes the root through Panel or GroupPanel, which go
            // through RootPanel's checks, and InitializePanelObject is then called on it.
            if (obj is UIPanelBase)
            {
                if (obj is UIPanel)
                    Panel = (UIPanel)obj;
                else if (obj is UIPanelGroup)
                    GroupPanel = (UIPanelGroup)obj;
                RootPanel.InitializePanelObject();
            }
        }

        /// <summary>
        /// Padding from PanelPadding.ToCssValue() is written as an inline style. The exception is when
        /// SupportsMozilla holds and Width or Height is exactly 100%: Width 100% there skips the
        /// padding, while Width 99% keeps it.
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter output)
        {
            bool fullSize = false;
            // Only percentage units count: a Width of 100 pixels still gets padding.
            if (SupportsMozilla())
            {
                if (!Width.IsEmpty &&
                    Width.Type == UnitType.Percentage && Width.Value == 100)
                {
                    fullSize = true;
                }
                else if (!Height.IsEmpty &&
                    Height.Type == UnitType.Percentage && Height.Value == 100)
                {
                    fullSize = true;
                }
            }
            // Padding is added before the base attributes, so it comes ahead of the style entries
            // that base.AddAttributesToRender adds.
            if (!fullSize) {
                output.AddStyleAttribute("padding", PanelPadding.ToCssValue());
            }

            base.AddAttributesToRender(output);
        }

        /// <summary>
        /// Clears the existing children and their state every time it runs. Reached through
        /// EnsureChildControls, ChildControlsCreated is set to true after this method returns.
        /// </summary>
        protected override void CreateChildControls()
        {
            ChildControlsCreated = false;
            Controls.Clear();
            ClearChildState();

            // EnsurePanelControls is called on the root only when neither a layout nor view state is being
            // loaded; LoadViewState calls it itself once all slots are loaded.
            if (loadingLayout == false) {
                if (rootPanel != null && !loadingViewState) {
                    rootPanel.EnsurePanelControls();
                }
            }
        }

        /// <summary>
        /// Registers the empty hidden field named ClientID plus "_EventParams", which LoadPostData
        /// reads back. During a partial AJAX request it goes through JanusCommon with the script
        /// manager instead of Page.ClientScript.
        /// </summary>
        private void RegisterEventParamsField() {
            if (IsAjaxCallback()) {
                JanusCommon.RegisterAJAXHiddenField(
                    GetScriptManager(), this, String.Format("{0}_EventParams", ClientID), String.Empty);
            }
            else
                Page.ClientScript.RegisterHiddenField(
                            String.Format("{0}_EventParams", ClientID), String.Empty);
        }

        /// <summary>
        /// Asks JanusCommon once and keeps the boxed answer. A null answer reads as false and is
        /// asked again on the next call.
        /// </summary>
        internal bool IsAjaxCallback() {
            if (ajaxCallback == null)
                ajaxCallback = JanusCommon.IsAJAXCallback(this);
            return ajaxCallback != null && (bool)ajaxCallback;
        }

        /// <summary>
        /// Cached like ajaxCallback; a null result is looked up again on the next call.
        /// </summary>
        internal object GetScriptManager() {
            if (scriptManager == null)
                scriptManager = JanusCommon.GetScriptManager(this);
            return scriptManager;
        }

        /// <summary>
        /// HTML-encodes the value, then replaces line breaks with newLine. For example
        /// "a&lt;b\r\nc" with an empty newLine becomes "a&amp;lt;bc".
        /// </summary>
        internal String EncodeText(string value, string newLine) 
        {
            value = Page.Server.HtmlEncode(value);
            string str;

            // "\r\n" is replaced before a lone "\r" or "\n", so a CRLF pair turns into one newLine
            // rather than two.
            str = new String(new char[] { '\r', '\n' });
            value = value.Replace(str, newLine);
            str = new String(new char[] { '\r' });
            value = value.Replace(str, newLine);
            str = new String(new char[] { '\n' });
            value = value.Replace(str, newLine);

            return value;
        }

        /// <summary>
        /// Does nothing without script support. In a partial AJAX request it registers a
        /// constructor startup script and the loader blocks for each group style through the script
        /// manager, then returns. In a full request it registers the loader blocks with
        /// Page.ClientScript and adds one "Executor" block.
        /// </summary>
        private void RegisterClientScripts() {
            if (SupportsScripts()) {
                // In CallBack mode the constructor call gets a fourth argument from
                // GetScriptUrl("UCHB"), matching the extra entry in the full-request list below.
                if (IsAjaxCallback()) {
                    StringBuilder startupScript = new StringBuilder();
                    if (OperationMode == OperationMode.CallBack)
                        startupScript.AppendFormat(
                            "window.{0}=new {1}('{0}',{2},{3});",
                                GetScriptUrl("UIB"), GetScriptUrl("UICB"),
                                GetScriptUrl("UWHB"), GetScriptUrl("UCHB"));
                    else
                        startupScript.AppendFormat(
                            "window.{0}=new {1}('{0}',{2});",
                                GetScriptUrl("UIB"), GetScriptUrl("UICB"), GetScriptUrl("UWHB"));
                    JanusCommon.RegisterAJAXClientScripts(GetScriptManager(), this, typeof(UIPanelManager), String.Format("window.{0}", ClientID), startupScript);
                }

                // Each group style present adds a small block. On first use it defines a loader
                // function that adds a script element with the given src to the head, and it then
                // calls that function; later blocks reuse the existing function. JMG loads
                // GetOutlookCursor(), JSRG the horizontal value and JSCG the vertical one.
                if (ContainsGroupStyle(PanelGroupStyle.OutlookNavigator)) {
                    if (IsAjaxCallback()) {
                        string startupScript = String.Format(
                                "if(window.JMG){{window.JMG(\"{0}\");}}else{{window.JMG=function(v){{var s=document.createElement(\"script\");s.setAttribute(\"src\", v);s.setAttribute(\"type\", \"text/javascript\");document.getElementsByTagName(\"head\")[0].appendChild(s);}};window.JMG(\"{0}\");}}",
                                    GetOutlookCursor());
                        JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("JMG-{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(startupScript.ToString(), String.Empty));
                    }
                    else {
                        string script = String.Format(
                                "if(window.JMG){{window.JMG(\"{0}\");}}else{{window.JMG=function(v){{var s=document.createElement(\"script\");s.setAttribute(\"src\", v);s.setAttribute(\"type\", \"text/javascript\");document.getElementsByTagName(\"head\")[0].appendChild(s);}};window.JMG(\"{0}\");}}",
                                    GetOutlookCursor());
                        // Full requests key the block by type and a fixed name, so several
                        // managers on one page register it only once; the AJAX registrations
                        // include ClientID in their keys.
                        Page.ClientScript.RegisterClientScriptBlock(GetType(), "JMG", script);
                    }
                }

                if (ContainsGroupStyle(PanelGroupStyle.HorizontalTiles)) {
                    if (IsAjaxCallback()) {
                        StringBuilder startupScript = new StringBuilder(
                                string.Format(
                                    "if(window.JSRG){{window.JSRG(\"{0}\");}}else{{window.JSRG=function(v){{var s=document.createElement(\"script\");s.setAttribute(\"src\", v);s.setAttribute(\"type\", \"text/javascript\");document.getElementsByTagName(\"head\")[0].appendChild(s);}};window.JSRG(\"{0}\");}}",
                                    GetHorizontalResizeCursor()));

                        JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("JSRG-{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(startupScript.ToString(), String.Empty));
                    }
                    else {
                        string script = string.Format(@"if(window.JSRG){{window.JSRG(""{0}"");}}else{{window.JSRG=function(v){{var s=document.createElement(""script"");s.setAttribute(""src"", v);s.setAttribute(""type"", ""text/javascript"");document.getElementsByTagName(""head"")[0].appendChild(s);}};window.JSRG(""{0}"");}}",
                                                    GetHorizontalResizeCursor());

                        Page.ClientScript.RegisterClientScriptBlock(GetType(), "JSRG", script);
                    }
                }
                
                if (ContainsGroupStyle(PanelGroupStyle.VerticalTiles)) {
                    if (IsAjaxCallback()) {
                        StringBuilder startupScript = new StringBuilder(
                                String.Format(
                                    "if(window.JSCG){{window.JSCG(\"{0}\");}}else{{window.JSCG=function(v){{var s=document.createElement(\"script\");s.setAttribute(\"src\", v);s.setAttribute(\"type\", \"text/javascript\");document.getElementsByTagName(\"head\")[0].appendChild(s);}};window.JSCG(\"{0}\");}}",
                                    GetVerticalResizeCursor()));

                        JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("JSCG-{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(startupScript.ToString(), String.Empty));
                    }
                    else {
                        string script = String.Format(@"if(window.JSCG){{window.JSCG(""{0}"");}}else{{window.JSCG=function(v){{var s=document.createElement(""script"");s.setAttribute(""src"", v);s.setAttribute(""type"", ""text/javascript"");document.getElementsByTagName(""head"")[0].appendChild(s);}};window.JSCG(""{0}"");}}",
                                    GetVerticalResizeCursor());

                        Page.ClientScript.RegisterClientScriptBlock(GetType(), "JSCG", script);
                    }
                }

                // The Executor block is registered only for full page requests.
                if(IsAjaxCallback())
                    return;

                object[] scripts = null;

                StringBuilder sb = new StringBuilder();
                // Without up-level script support the list stays null and no Executor block is
                // registered.
                if (SupportsUpLevelScripts()) {
                    if (OperationMode == OperationMode.CallBack)
                        scripts = new object[] {
                            GetScriptUrl("UIB"), GetScriptUrl("UICB"), GetScriptUrl("UWHB"), GetScriptUrl("UCHB")
                        };
                    else
                        scripts = new object[] {
                            GetScriptUrl("UIB"), GetScriptUrl("UICB"), GetScriptUrl("UWHB")
                        };
                }

                // For each entry the block calls the window function with that name, if one
                // exists: "if(window.X)window.X();".
                if (scripts != null && scripts.Length > 0) {
                    for (int i = 0; i < scripts.Length; i++) {
                        sb.AppendFormat("if(window.{0})window.{0}();", scripts[i]);
                    }
                    Page.ClientScript.RegisterClientScriptBlock(GetType(), "Executor",
                                                                sb.ToString());
                }
            }
        }

        /// <summary>
        /// Produces the script that creates window.&lt;ClientID&gt; as a client UIPanelManager. The
        /// constructor gets eight arguments, from ClientID to the client events definition. b is
        /// then set to the root's ObjectID, and c to 1 when Width or Height is a percentage; for
        /// example Width 100% with Height 300px gives c=1. Called only when a root exists, because
        /// the root's ObjectID is read.
        /// </summary>
        private string GetClientDefinition() {
            StringBuilder sbClientManager = new StringBuilder();
            sbClientManager.AppendFormat(
                "window.{0}=new UIPanelManager('{0}','{1}',{2},{3},{4},{5},{6},{7});window.{0}.b={8};window.{0}.c={9};",
                    ClientID, UniqueID, PostBackOnSelection==true ? 1 : 0,
                    (int)OperationMode, GetFormClientID(),
                    OperationMode == OperationMode.CallBack ? GetCallBackLoadingHtml() : String.Empty, 
                    GetPanelsDefinition(), ((IJanusClient)ClientEvents).ClientDefinition, ((IScriptObject)RootPanel).ObjectID,
                    !(Width.IsEmpty || Width.Type != UnitType.Percentage)
                    || !(Height.IsEmpty || Height.Type != UnitType.Percentage) ?
                    1 : 0
                );
            return sbClientManager.ToString();
        }

        /// <summary>
        /// Emits one assignment per image name,
        /// window.&lt;VisualStyle&gt;_&lt;index&gt;="&lt;url&gt;", each on its own line. The URLs
        /// come from GetSchemeImageUrl for the current style. For example the first line for
        /// Office2007Blue is window.Office2007Blue_0="&lt;url of entry 0&gt;";.
        /// </summary>
        private string GetImagesScript() {
            StringBuilder sb = new StringBuilder();
            string[] options = null;

            if (VisualStyle == PanelVisualStyle.Office2007Blue) {
                // The numeric suffix of each emitted variable comes from the entry's position in
                // this array, so inserting or reordering entries renames every later variable.
                // Office2007Blue produces indices 0 to 21, and every other style 0 to 24.
                options = new String[22] {
                    /*0*/"office2007bluee_dockframemouteover",
                    /*1*/"office2007bluee_dockframemouteoverright",
                    /*2*/"office2007bluee_dockframemouteoverbottom",
                    /*3*/"office2007bluee_dockframemouteoverbottomright",
                    /*4*/"wc_office2007blue_dockoutlookgrouppanel_praise_left_image_mouseover",
                    /*5*/"wc_office2007blue_dockoutlookgrouppanel_praise_up_image_mouseover",
                    /*6*/"wc_office2007blue_dockoutlookgrouppanel_praise_right_image_mouseover",
                    /*7*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_top_image_normal",
                    /*8*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_middle_image_normal",
                    /*9*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_bottom_image_normal",
                    /*10*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_middle_image_mouseover",
                    /*11*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_up_image_mouseover",
                    /*12*/"wc_office2007blue_dockoutlookgrouppanel_fastconfigure_down_image_mouseover",
                    /*13*/"wc_office2007blue_dockoutlookgrouppanel_left_image_mouseover",
                    /*14*/"wc_office2007blue_dockoutlookgrouppanel_leftright_image_mouseover",
                    /*15*/"wc_office2007blue_dockoutlookgrouppanel_right_image_mouseover",
                    /*16*/"wc_office2007blue_dockoutlookgrouppanel_down_image_mouseover",
                    /*17*/"wc_office2007blue_dockoutlookgrouppanel_updown_image_mouseover",
                    /*18*/"wc_office2007blue_dockoutlookgrouppanel_up_image_mouseover",
                    /*19*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_normal",
                    /*20*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_mouseover",
                    /*21*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_mousedown"
                };
            }
            else {
                options = new String[25] {
                    /*0*/"office2007bluee_dockframemouteover",
                    /*1*/"office2007bluee_dockframemouteoverright",
                    /*2*/"office2007bluee_dockframemouteoverbottom",
                    /*3*/"office2007bluee_dockframemouteoverbottomright",
                    /*4*/"office2007bluee_dockoutlookgrouppanel_praise_left_image_mouseover",
                    /*5*/"office2007bluee_dockoutlookgrouppanel_praise_up_image_mouseover",
                    /*6*/"office2007bluee_dockoutlookgrouppanel_praise_right_image_mouseover",
                    /*7*/"office2007bluee_dockoutlookgrouppanel_fastconfigure_top_image_normal",
                    /*8*/"office2007bluee_dockoutlookgrouppanel_fastconfigure_middle_image_normal",
                    /*9*/"office2007bluee_dockoutlookgrouppanel_fastconfigure_bottom_image_normal",
                    /*10*/"office2003bluee_dockoutlookgrouppanel_praise_middle_image_mouseover",
                    /*11*/"office2003bluee_dockoutlookgrouppanel_praise_up_image_mouseover",
                    /*12*/"office2003bluee_dockoutlookgrouppanel_praise_down_image_mouseover",
                    /*13*/"office2003bluee_dockoutlookgrouppanel_fastconfigure_middle_image_mouseover",
                    /*14*/"office2003bluee_dockoutlookgrouppanel_fastconfigure_up_image_mouseover",
                    /*15*/"office2003bluee_dockoutlookgrouppanel_fastconfigure_downimage_mouseover",
                    /*16*/"office2007bluee_dockoutlookgrouppanel_left_image_mouseover",
                    /*17*/"office2007bluee_dockoutlookgrouppanel_leftright_image_mouseover",
                    /*18*/"office2007bluee_dockoutlookgrouppanel_right_image_mouseover",
                    /*19*/"office2007bluee_dockoutlookgrouppanel_down_image_mouseover",
                    /*20*/"office2007bluee_dockoutlookgrouppanel_updown_image_mouseover",
                    /*21*/"office2007bluee_dockoutlookgrouppanel_up_image_mouseover",
                    /*22*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_normal",
                    /*23*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_mouseover",
                    /*24*/"wc_office2007blue_dockoutlookgrouppanel_title_close_image_mousedown"
                };
            }

            // AppendLine comes before every entry except the first, so the script has no trailing
            // line break.
            for (int i = 0; i < options.Length; i++) {
                if (i > 0)
                    sb.AppendLine();

                sb.AppendFormat("window.{0}_{1}=\"{2}\";",
                    VisualStyle.ToString(), i, GetSchemeImageUrl(options[i]));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Needs a root panel. Combines the client definition with the root's GetScriptDefinition
        /// and registers the result, then the image variables, and during AJAX requests the color
        /// scheme and CSS that were held back earlier.
        /// </summary>
        private void RegisterStartupScripts() {
            if (rootPanel == null)
                return;

            string ss = GetClientDefinition();

            StringBuilder sbStartupScript = new StringBuilder();
            sbStartupScript.Append((rootPanel as IScriptObject).GetScriptDefinition());
            // A partial AJAX request registers the root script before the client definition, as a
            // block keyed by ClientID; a full request registers the client definition first.
            if (IsAjaxCallback()) {
                string s =
                            String.Format("{0}{1}",
                                          sbStartupScript.ToString(), ss);
                JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("pm{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(s, String.Empty));
            }
            else {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat(
                        "{0}{1}",
                        ss, sbStartupScript.ToString());

                // Full requests register a startup script keyed "pm" plus ID.
                Page.ClientScript.RegisterStartupScript(GetType(), String.Format("pm{0}", ID), sb.ToString());
            }

            // Image variables are emitted for every style except Standard when SupportsIE50 holds,
            // keyed by style, so several managers with the same style share one registration. The
            // full-request version first sets window.office002003bluematchallflag to false.
            if (VisualStyle != PanelVisualStyle.Standard && SupportsIE50()) {
                if (IsAjaxCallback()) {
                    JanusCommon.RegisterAJAXStartupScriptEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("s{0}", VisualStyle.ToString()), String.Format("window.{0}", ClientID), EncodeText(GetImagesScript(), String.Empty));
                }
                else {
                    StringBuilder script = new StringBuilder();
                    script.AppendFormat(
                        "window.office002003bluematchallflag=false;{0}",
                        GetImagesScript());

                    Page.ClientScript.RegisterStartupScript(GetType(), String.Format("s{0}", VisualStyle.ToString()), script.ToString());
                }
            }

            // In AJAX requests RegisterColorScheme and RegisterCssDefinition only keep their
            // results in fields. OnPreRender calls them before this method, so the values are
            // delivered here as script.
            if (IsAjaxCallback() && !String.IsNullOrEmpty(colorSchemeUrl)) {
                string script =
                                String.Format(
                                    @"document.styleSheets[0].cssText+=""{0}"";",
                                        colorSchemeUrl);
                JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("f{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(script, String.Empty));
            }

            // The CSS text is passed to a client function named by ClientID, but only when that
            // function is defined.
            if (IsAjaxCallback() && !String.IsNullOrEmpty(cssDefinition)) {
                string script =
                                String.Format(
                                    @"if(typeof({0})!=""undefined""){{({0})(""{1}"");}}",
                                        ClientID,
                                        EncodeText(cssDefinition, String.Empty));
                JanusCommon.RegisterAJAXClientScriptBlockEx(GetScriptManager(), this, typeof(UIPanelManager), String.Format("cc{0}", ClientID), String.Format("window.{0}", ClientID), EncodeText(script, String.Empty));
            }
        }

        /// <summary>
        /// Resolves the web-resource URL named by the text of the scheme provider's GetGlobalSkinScript().
        /// Full requests register it through JanusClient at once, while AJAX requests keep it in
        /// colorSchemeUrl for RegisterStartupScripts.
        /// </summary>
        private void RegisterColorScheme() {
            if (GetSchemeProvider() != null) {
                String url = Page.ClientScript.GetWebResourceUrl(
                        typeof(UIPanelManager), GetSchemeProvider().GetGlobalSkinScript());
                if (IsAjaxCallback())
                    colorSchemeUrl = url;
                else
                    JanusClient.RegisterColorSchemeFile(this, url);
            }
        }

        /// <summary>
        /// Takes the root's CSS from GetCssDefinition, and registers nothing when it is empty. AJAX
        /// requests keep it in cssDefinition for RegisterStartupScripts.
        /// </summary>
        private void RegisterCssDefinition() {
            if (rootPanel == null)
                return;

            StringBuilder defs = new StringBuilder();
            defs.Append((rootPanel as ICssDefinitionProvider).GetCssDefinition());
            if (defs.Length > 0) {
                if (IsAjaxCallback()) {
                    cssDefinition = defs.ToString();
                }
                else
                    JanusClient.RegisterCSSDefinition(this,
                                                        defs.ToString(),
                                                        null);
            }
        }

        /// <summary>
        /// The check runs again here because the page calls LoadPostData only on postbacks. When
        /// LoadPostData already restored the layout, the check is false and nothing happens.
        /// </summary>
        protected override void OnLoad(EventArgs args)
        {
            base.OnLoad(args);

            if (IsCurrentLayoutChanged()) {
                RestoreCurrentLayout();
            }
        }

        /// <summary>
        /// Skipped during callbacks and for an empty script. The block is keyed by the caller's
        /// type and a fixed name, so it is emitted once per page for each control type. It is
        /// preceded by a guard that defines window.onerror when none is defined.
        /// </summary>
        internal static void RegisterGlobalStartupScript(string startupScript, Control c) {
            Page page = c.Page;

            if (page.IsCallback)
                return;

            if (String.IsNullOrEmpty(startupScript))
                return;

            // The guard comes before the startup script in the same block, so it runs first.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(
                @"if(typeof(window.onerror)==""undefined""){{function window.onerror(msg){{return msg;}}}}{0}",
                startupScript);

            // Later calls with the same type and key are ignored by ClientScriptManager, so the
            // first script registered for a type is the one that is kept.
            page.ClientScript.RegisterClientScriptBlock(
                c.GetType(), "xGlobalClassCommonStartup", sb.ToString());
        }

        private void RegisterGlobalStartupScript(string startupScript) {
            RegisterGlobalStartupScript(startupScript, this);
        }

        /// <summary>
        /// Without a root panel the method returns at once, without even calling base.OnPreRender.
        /// Otherwise it ensures the child controls exist, prepares the panels directly under the
        /// root, then registers styles, scripts, the hidden event field and the postback and
        /// callback references.
        /// </summary>
        protected override void OnPreRender(EventArgs args) {
            if (rootPanel == null)
                return;

            if (ChildControlsCreated == false)
                EnsureChildControls(); 

            // IsContentLoaded is set on each UIPanel whose ShouldRenderContent is true and whose ParentGroup is the
            // root; deeper panels are not touched here.
            foreach (UIPanelBase p in Panels) 
            {
                if (p is UIPanel && 
                    (p as UIPanel).ShouldRenderContent && p.ParentGroup != null && p.ParentGroup == RootPanel)
                {
                    (p as UIPanel).IsContentLoaded = true;
                }
            }
            
            (rootPanel as IDesignerStyleProvider).GetDesignerStyle();
            // The startup script is built from this control and its license, and is registered
            // below through RegisterGlobalStartupScript.
            globalStartupScript = JNSA.a(this, "UBPBO", license);

            // The color scheme is registered only for styles that use one, while the CSS
            // definition is registered whenever styles are supported.
            if (SupportsStyles()) {
                if (UseColorScheme()) {
                    RegisterColorScheme();
                }
                RegisterCssDefinition();
            }

            // RegisterStartupScripts must follow RegisterColorScheme and RegisterCssDefinition,
            // because in AJAX requests it sends the values they stored.
            if (SupportsUpLevelScripts()) { 
                RegisterClientScripts();
                RegisterStartupScripts();
                RegisterEventParamsField();
            }

            //Startup Script
            RegisterGlobalStartupScript(globalStartupScript);

            // The returned references are not used. Requesting them makes ASP.NET render the
            // postback script and, in CallBack mode, the client callback script for the page.
            Page.ClientScript.GetPostBackEventReference(this, string.Empty);
            if (OperationMode == OperationMode.CallBack) {
                Page.ClientScript.GetCallbackEventReference(
                    this, String.Empty, String.Empty, String.Empty);
            }

            // Registering for post data on every request makes the page call LoadPostData on the
            // next postback, even though no form field is named with this control's UniqueID.
            Page.RegisterRequiresPostBack(this);
            Page.RegisterRequiresRaiseEvent(this);

            base.OnPreRender(args);

            // Lets Render know the pre-render work has already been done, so it is not repeated.
            preRendered = true;
        }

        #endregion

        #region Render

        public override void RenderControl(HtmlTextWriter writer)
        {
            base.RenderControl(writer);
        }

        /// <summary>
        /// Runs OnPreRender itself when it has not run for this instance yet. The control's div is
        /// rendered only when a root exists. Outside the designer and with up-level scripts,
        /// hidden, absolutely positioned helper elements are appended after the div.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            if (Page != null)
                Page.VerifyRenderingInServerForm(this);

            // When there is no root, OnPreRender returns before setting preRendered, so it is
            // called again here and returns again.
            if (preRendered == false)
                OnPreRender(EventArgs.Empty);

            // Without a root, no div is rendered at all, but the helper elements below are still
            // considered.
            if (rootPanel != null) {
                base.Render(output);
            }

            // The helpers are rendered after the closing tag of the div, as siblings of it, not
            // inside it.
            if (Site == null || !Site.DesignMode) {
                if (SupportsUpLevelScripts()) {
                    // Tile groups get one hidden black bar each direction: H_ plus ClientID is 4
                    // pixels high, V_ plus ClientID is 4 pixels wide. Both use the resize cursors
                    // and z-index 2560, and get font-size 1px when SupportsMozilla holds.
                    if (ContainsGroupStyle(PanelGroupStyle.HorizontalTiles)) {
                        output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("H_{0}", ClientID));
                        output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                        output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2560");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, GetHorizontalResizeCursor());
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Pixel(4).ToString());
                        if (SupportsMozilla()) {
                            output.AddStyleAttribute("font-size", "1px");
                        }
                        output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
                        output.RenderBeginTag(HtmlTextWriterTag.Div);
                        output.RenderEndTag();
                    }
                    if (ContainsGroupStyle(PanelGroupStyle.VerticalTiles)) {
                        output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("V_{0}", ClientID));
                        output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                        output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2560");
                        output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, GetVerticalResizeCursor());
                        output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(4).ToString());
                        if (SupportsMozilla()) {
                            output.AddStyleAttribute("font-size", "1px");
                        }
                        output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(Color.Black));
                        output.RenderBeginTag(HtmlTextWriterTag.Div);
                        output.RenderEndTag();
                    }
                    // Each Tab group whose HasMultiLineTabs() is false gets a hidden 32-pixel div, TWR_ plus its
                    // ObjectID, holding a one-row table of 16-pixel cells: scroll left, scroll
                    // right, and a close cell only when TabSettings.ShowCloseButton is set.
                    if (ContainsGroupStyle(PanelGroupStyle.Tab)) {
                        ArrayList tabPanels = GetTabGroups();
                        foreach (UIPanelGroup p in tabPanels) {
                            // Groups whose HasMultiLineTabs() is true get no strip.
                            if (!p.HasMultiLineTabs()) {
                                string strID = String.Format("TWR_{0}", ((IScriptObject)p).ObjectID);
                                output.AddAttribute(HtmlTextWriterAttribute.Id, strID);
                                output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
                                output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                                output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                                output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "2560");
                                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(32).ToString());
                                output.RenderBeginTag(HtmlTextWriterTag.Div);

                                output.AddStyleAttribute("table-layout", "fixed");
                                output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
                                output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
                                output.RenderBeginTag(HtmlTextWriterTag.Table);
                                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                                // With a color scheme, each cell takes the TabScroll class and
                                // images from the scheme folder. Otherwise it gets a
                                // SystemColors.Info background, a border in SystemColors.InfoText,
                                // and the embedded resource images.
                                if (UseColorScheme()) {
                                    output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeProvider().GetSchemeValue(UISchemeElement.TabScroll));
                                }
                                else {
                                    output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(SystemColors.Info));
                                    output.AddStyleAttribute("borderStyle", String.Format("solid dotted solid solid;border-color:{0}", ColorTranslator.ToHtml(SystemColors.InfoText)));
                                }
                                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
                                output.RenderBeginTag(HtmlTextWriterTag.Td);
                                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                                // Both branches use the same file name; only the resource folder
                                // differs, either the current style's image folder or the resource
                                // root.
                                if (UseColorScheme())
                                    output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(ScrollLeftNormalImage));
                                else
                                    output.AddAttribute(HtmlTextWriterAttribute.Src, GetResourceUrl(ScrollLeftNormalImage));
                                output.AddAttribute("dir", "ltr");
                                output.RenderBeginTag(HtmlTextWriterTag.Img);
                                output.RenderEndTag();
                                output.RenderEndTag();
                                if (UseColorScheme()) {
                                    output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeProvider().GetSchemeValue(UISchemeElement.TabScroll));
                                }
                                else {
                                    output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(SystemColors.Info));
                                    output.AddStyleAttribute("borderStyle", String.Format("solid solid solid dotted;border-color:{0}", ColorTranslator.ToHtml(SystemColors.InfoText)));
                                }
                                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
                                output.RenderBeginTag(HtmlTextWriterTag.Td);
                                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                                if (UseColorScheme())
                                    output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(ScrollRightNormalImage));
                                else
                                    output.AddAttribute(HtmlTextWriterAttribute.Src, GetResourceUrl(ScrollRightNormalImage));
                                output.AddAttribute("dir", "ltr");
                                output.RenderBeginTag(HtmlTextWriterTag.Img);
                                output.RenderEndTag();
                                output.RenderEndTag();
                                // The close cell is left out entirely when the close button is
                                // off, so the strip has only two cells.
                                if (TabSettings.ShowCloseButton) {
                                    if (UseColorScheme()) {
                                        output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeProvider().GetSchemeValue(UISchemeElement.TabScroll));
                                    }
                                    else {
                                        output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(SystemColors.Info));
                                        output.AddStyleAttribute("borderStyle", String.Format("solid solid solid solid;border-color:{0}", ColorTranslator.ToHtml(SystemColors.InfoText)));
                                    }

                                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(16).ToString());
                                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                                    output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                                    if (UseColorScheme())
                                        output.AddAttribute(HtmlTextWriterAttribute.Src, GetSchemeImageUrl(CloseNormalImage));
                                    else
                                        output.AddAttribute(HtmlTextWriterAttribute.Src, GetResourceUrl(CloseNormalImage));
                                    output.AddAttribute("dir", "ltr");
                                    output.RenderBeginTag(HtmlTextWriterTag.Img);
                                    output.RenderEndTag();
                                    output.RenderEndTag();
                                }
                                // These three calls close the row, the table and the outer div, in
                                // that order.
                                output.RenderEndTag();
                                output.RenderEndTag();
                                output.RenderEndTag();
                            }
                        }
                    }

                    // Each OutlookNavigator group with ShowOutlookNavigatorConfigureMenu set
                    // renders its configure menu through RenderAdvancedMenuGroup(output), also after the div.
                    foreach (UIPanelBase p in Panels) {
                        if (p as UIPanelGroup != null) {
                            UIPanelGroup gPanel = p as UIPanelGroup;
                            if (gPanel.GroupStyle == PanelGroupStyle.OutlookNavigator
                                    && gPanel.ShowOutlookNavigatorConfigureMenu) {
                                gPanel.RenderAdvancedMenuGroup(output);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// base.Render calls this only when Render found a root panel, so rootPanel is not null
        /// here. The panel tree renders inside the manager's div.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter output)
        {
            try
            {
                rootPanel.RenderControl(output);
            }
            catch (Exception e) {
                throw e;
            }
        }
        #endregion

        #region ViewState
        /// <summary>
        /// Packs nine slots: base state, default panel settings, padding, root panel state, the
        /// root's panelType, tab strip style, layouts, client events and tab settings. LoadViewState
        /// relies on this order and on the array length viewStateSize.
        /// </summary>
        protected override object SaveViewState()
        {
            object[] state = new object[viewStateSize];

            state[0] = base.SaveViewState();

            state[1] = defaultPanelSettings != null ?
                                ((IStateManager)defaultPanelSettings).SaveViewState() : null;
            state[2] = panelPadding != null ?
                                ((IStateManager)panelPadding).SaveViewState() : null;

            state[3] = rootPanel != null ?
                                ((IStateManager)rootPanel).SaveViewState() : null;
            // The root's panelType is saved next to the root state so LoadViewState can create a root of the right
            // kind before loading into it when none exists yet.
            if (rootPanel != null)
                state[4] = rootPanel.panelType;
            else
                state[4] = null;

            state[5] = tabStripFormatStyle != null ?
                                ((IStateManager)tabStripFormatStyle).SaveViewState() : null;

            state[6] = layouts != null ?
                                ((IStateManager)layouts).SaveViewState() : null;

            state[7] = clientEvents != null ?
                                ((IStateManager)clientEvents).SaveViewState() : null;
            state[8] = tabSettings != null ?
                                ((IStateManager)TabSettings).SaveViewState() : null;

            // Returns null when every slot is null, which LoadViewState treats as nothing to load.
            for (int i = 0; i < state.Length; i++)
            {
                if (state[i] != null)
                    return state;
            }
            return null;
        }

        /// <summary>
        /// Starts tracking on every sub-object that already exists; objects created later by the
        /// getters start tracking themselves when IsTrackingViewState is true.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();

            if (clientEvents != null)
                ((IStateManager)clientEvents).TrackViewState();

            if (defaultPanelSettings != null)
                ((IStateManager)defaultPanelSettings).TrackViewState();

            if (panelPadding != null)
                ((IStateManager)panelPadding).TrackViewState();

            if (rootPanel != null)
                ((IStateManager)rootPanel).TrackViewState();

            if (tabSettings != null)
                ((IStateManager)tabSettings).TrackViewState();

            if (tabStripFormatStyle != null)
                ((IStateManager)tabStripFormatStyle).TrackViewState();

            if (layouts != null)
                ((IStateManager)layouts).TrackViewState();
        }

        /// <summary>
        /// Loads base state first because it holds the current layout key. If the layout in force
        /// does not match that key and the key names a different layout, the layouts from slot 6
        /// are loaded and the layout is restored silently. If it does not match for any other
        /// reason, the remaining slots are skipped. Then the remaining slots are loaded into their
        /// objects, and EnsurePanelControls is called on the root last.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            // While this flag is set, CreateChildControls does not call the root's EnsurePanelControls(), so the root is
            // prepared only once, at the end of this method.
            loadingViewState = true;
            object[] state = (object[])savedState;
            // State saved with a different slot count throws InvalidOperationException.
            if (state.Length != viewStateSize)
                throw new InvalidOperationException();

            bool loadedLayouts = false;
            base.LoadViewState(state[0]);

            // Slot 6 must be loaded before RestoreCurrentLayout, because the layout named by the
            // key is looked up among those layouts.
            if (!IsCurrentLayoutLoaded()) {
                if (IsCurrentLayoutChanged()) {
                    if (state[6] != null) {
                        ((IStateManager)Layouts).LoadViewState(state[6]);
                        loadedLayouts = true;
                    }

                    loadingLayout = true;
                    RestoreCurrentLayout();
                    loadingLayout = false;
                }
                else {
                    loadingViewState = false;
                    return;
                }
            }

            // Child controls are created before the remaining slots are loaded into the panel
            // tree.
            EnsureChildControls();

            if (state[1] != null)
            {
                ((IStateManager)DefaultPanelSettings).LoadViewState(state[1]);
            }
            if (state[2] != null)
            {
                ((IStateManager)PanelPadding).LoadViewState(state[2]);
            }
            if (state[3] != null)
            {
                // A root is created from the saved type only when none exists. Panel and
                // PanelGroup map to UIPanel and UIPanelGroup, and any other type creates a plain
                // UIPanelBase.
                if (rootPanel == null && state[4] != null)
                {
                    UIPanelType type = (UIPanelType)state[4];
                    if (type == UIPanelType.Panel)
                        RootPanel = new UIPanel();
                    else if (type == UIPanelType.PanelGroup)
                        RootPanel = new UIPanelGroup();
                    else
                        RootPanel = new UIPanelBase();
                }

                
                ((IStateManager)RootPanel).LoadViewState(state[3]);
            }
            if (state[5] != null)
            {
                ((IStateManager)TabStripFormatStyle).LoadViewState(state[5]);
            }

            // Skipped when slot 6 was already loaded above, so the layouts are never loaded twice.
            if (state[6] != null && !loadedLayouts)
            {
                ((IStateManager)Layouts).LoadViewState(state[6]);
            }

            if (state[7] != null) {
                ((IStateManager)ClientEvents).LoadViewState(state[7]);
            }

            if (state[8] != null)
            {
                ((IStateManager)TabSettings).LoadViewState(state[8]);
            }

            // Runs after every slot has been loaded, so EnsurePanelControls sees the root's restored state.
            if (rootPanel != null) {
                rootPanel.EnsurePanelControls();
            }

            loadingViewState = false;
        }

        /// <summary>
        /// Calls CreateChildControls directly. ChildControlsCreated stays false afterwards, so a
        /// later EnsureChildControls builds the children again.
        /// </summary>
        internal void RecreateChildControls() {
            CreateChildControls();
        }

        /// <summary>
        /// Removes child controls and their view state, restarts tracking on this control and its
        /// sub-objects, and marks the children as not created, so the next EnsureChildControls
        /// rebuilds them from the current root.
        /// </summary>
        internal void ResetChildControls() {
            Controls.Clear();
            ClearChildViewState();
            TrackViewState();
            ChildControlsCreated = false;
        }
        #endregion

        #region Design Time

        /// <summary>
        /// Calls GetDesignerStyle on the root; does nothing without a root.
        /// </summary>
        internal void ApplyDesignerStyle() {
            if (rootPanel != null) {
                (rootPanel as IDesignerStyleProvider).GetDesignerStyle();
            }
        }

        /// <summary>
        /// Reads from the license set in the constructor.
        /// </summary>
        internal UIBarsLicenseProvider.TrialInfo GetLicenseInfo() {
            return license.TrialLicense;
        }

        #endregion

        #region Licensing

        /// <summary>
        /// Fires once: the trial message is shown in a LicenseNotice, then the timer is
        /// disabled, disposed and cleared. It runs on a thread-pool thread, not on the request
        /// thread.
        /// </summary>
        private void OnLicenseTimerElapsed(object sender, ElapsedEventArgs args)
        {
            new LicenseNotice().ShowUIDlg(license.TrialLicense.Message);

            licenseTimer.Enabled = false;
            licenseTimer.Dispose();
            licenseTimer = null;
        }

        /// <summary>
        /// At run time, Validate runs with LicenseManager's context temporarily replaced by a WebLicenseContext
        /// and locked with licenseContextKey. All of this happens inside a lock on
        /// typeof(LicenseManager), so concurrent constructions never see each other's context. In
        /// the designer, Validate is called directly and may start a timer.
        /// </summary>
        private void ValidateLicense() {
            if (LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime)
            {
                System.Threading.Monitor.Enter(typeof(LicenseManager));
                try
                {
                    LicenseContext currentContext = LicenseManager.CurrentContext;
                    try
                    {
                        try
                        {
                            LicenseManager.CurrentContext = new WebLicenseContext();
                            LicenseManager.LockContext(licenseContextKey);
                            // Validate uses the LicenseProvider attribute on this class together
                            // with the replaced context.
                            license = (UIBarsLicenseProvider.UIBarsLicense)LicenseManager.Validate(typeof(UIPanelManager), this);
                        }
                        catch
                        {
                            // A failed Validate falls back to the license from FindLicense; when that
                            // is not a UIBarsLicense either, a trial one is built with fixed flags, so license is
                            // never left null on this path.
                            license = new UIBarsLicenseProvider().FindLicense(typeof(UIPanelManager)) as UIBarsLicenseProvider.UIBarsLicense;
                            if (license == null)
                                license = new UIBarsLicenseProvider.UIBarsLicense(new UIBarsLicenseProvider(), typeof(UIPanelManager), true, false);
                        }
                    }
                    finally
                    {
                        LicenseManager.UnlockContext(licenseContextKey);
                        LicenseManager.CurrentContext = currentContext;
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(typeof(LicenseManager));
                }
            }
            else
            {
                // Outside run time no fallback applies, so an exception from Validate propagates
                // out of the constructor.
                license = (UIBarsLicenseProvider.UIBarsLicense)LicenseManager.Validate(typeof(UIPanelManager), this);

                if (license != null && license.IsTrial)
                {
                    if (license.TrialLicense != null && license.TrialLicense.DesignTime)
                    {
                        // The timer starts only for a trial licence whose trial data was made
                        // for design time.
                        licenseTimer = new System.Timers.Timer();
                        licenseTimer.AutoReset = false;
                        licenseTimer.Elapsed += new ElapsedEventHandler(OnLicenseTimerElapsed);
                        licenseTimer.Enabled = true;
                        // With AutoReset false the timer fires once. Setting Interval on an
                        // enabled timer restarts the countdown, so it fires about 2000 ms after
                        // this line.
                        licenseTimer.Interval = 2000;
                    }
                }
            }
        }

        #endregion

        #region LayoutSupport

        #region CurrentLayoutChanged

        /// <summary>
        /// Identity keys into Events, shared by all instances, since only reference identity
        /// matters for the lookup.
        /// </summary>
        private static readonly object EventCurrentLayoutChanged = new object();
        private static readonly object EventCurrentLayoutChanging = new object();
        private static readonly object EventSelectedPanelChanged = new object();
        private static readonly object EventSelectedPanelChanging = new object();

        #endregion

        #endregion

        #region Private Members

        /// <summary>
        /// Backing fields for the getters; null means the object was never created or was dropped
        /// by ReadProperties. SaveViewState, TrackViewState and WriteProperties test these fields
        /// so they never create objects just to save them.
        /// </summary>
        private UIClientEvents clientEvents;
        private UIPanelLayout currentLayout;
        private DefaultPanelSettings defaultPanelSettings;
        private UIPanelLayoutCollection layouts;
        private PanelPadding panelPadding;
        private UIPanelCollection panels;
        /// <summary>
        /// Cached by GetParentForm.
        /// </summary>
        private Control parentForm;
        private PanelSchemeProvider schemeProvider;
        private UIPanelBase rootPanel;
        private TabSettings tabSettings;
        private UIFormatStyle tabStripFormatStyle;
        /// <summary>
        /// True while a saved layout is restored. It suppresses the layout events, the child reset
        /// in ApplyCurrentLayout, and the EnsurePanelControls() call in CreateChildControls.
        /// </summary>
        private bool loadingLayout;
        private UIPanelLayout previousLayout;
        /// <summary>
        /// True while LoadViewState runs, so CreateChildControls leaves EnsurePanelControls() to the end of
        /// LoadViewState.
        /// </summary>
        private bool loadingViewState;
        /// <summary>
        /// Boxed bool from JanusCommon; null means not yet known.
        /// </summary>
        private object ajaxCallback;
        private object scriptManager;
        /// <summary>
        /// Set at the end of OnPreRender; Render calls OnPreRender itself while it is false.
        /// </summary>
        private bool preRendered;
        /// <summary>
        /// When set, ApplyCurrentLayout creates the child controls right away and then clears it.
        /// </summary>
        internal bool requiresChildControls;
        private System.Timers.Timer licenseTimer;
        private UIBarsLicenseProvider.UIBarsLicense license;

        /// <summary>
        /// Slot count of the array from SaveViewState; LoadViewState rejects any other length.
        /// </summary>
        private int viewStateSize = 9;
        /// <summary>
        /// The last value read from the hidden EventParams field by LoadPostData.
        /// </summary>
        private String eventParams = String.Empty;
        /// <summary>
        /// {0} is the image URL and {1} the text; GetCallBackLoadingHtml fills in both and
        /// HTML-encodes the result.
        /// </summary>
        private string callBackLoadingTemplate =
            @"<?xml version=""1.0"" encoding=""utf-16""?>
                <div>
                    <div><img src=""{0}"" /></div>
                    <div>{1}</div>
                </div>";

        /// <summary>
        /// Set by RaiseCallbackEvent and read by GetCallbackResult within the same callback.
        /// </summary>
        private String callbackArgument = String.Empty;

        /// <summary>
        /// File names Render uses for the tab scroll strip, resolved either in the scheme image
        /// folder or at the resource root.
        /// </summary>
        internal static String ScrollLeftNormalImage =
            "office2007Blue-WindowBar-Leftarrow-normal.png";
        internal static String ScrollRightNormalImage =
            "office2007Blue-WindowBar-Rightarrow-normal.png";
        internal static String CloseNormalImage =
            "office2007Blue-WindowBar-Close-normal.png";

        /// <summary>
        /// Companion names for the disabled and mouse-over states of the same strip buttons.
        /// </summary>
        internal static String ScrollLeftDisabledImage =
                "office2007Blue-WindowBar-Leftarrow-disabled.png";
        internal static String ScrollRightDisabledImage =
            "office2007Blue-WindowBar-Rightarrow-disabled.png";
        internal static String CloseDisabledImage =
            "office2007Blue-WindowBar-Close-disabled.png";

        internal static String ScrollLeftMouseOverImage =
            "office2007Blue-WindowBar-Leftarrow-mouseover.png";
        internal static String ScrollRightMouseOverImage =
            "office2007Blue-WindowBar-Rightarrow-mouseover.png";
        internal static String CloseMouseOverImage =
            "office2007Blue-WindowBar-Close-mouseover.png";

        /// <summary>
        /// Used only in AJAX requests: filled by RegisterColorScheme and RegisterCssDefinition,
        /// then sent by RegisterStartupScripts.
        /// </summary>
        private String colorSchemeUrl = String.Empty;
        private String cssDefinition = String.Empty;
        /// <summary>
        /// Built in OnPreRender and registered through RegisterGlobalStartupScript.
        /// </summary>
        private String globalStartupScript = string.Empty;
        /// <summary>
        /// A key for this instance passed to both LockContext and UnlockContext, because
        /// LicenseManager unlocks a context only with the object that locked it.
        /// </summary>
        private Object licenseContextKey = new Object();

        #endregion

    
        #region Members the panels, groups and designer call

        // Image names that UIPanelGroup passes to GetImageUrl for the Office 2007 outlook buttons.
        internal const string alphaglow_color = "alphaglow_color.gif";
        internal const string alphaglow_bgcolor = "alphaglow_bgcolor.gif";
        internal const string shadow_color = "shadow_color.gif";
        internal const string color_selected = "color_selected.gif";
        internal const string color_selected_pressed = "color_selected_pressed.gif";
        internal const string color_selected_selected = "color_selected_selected.gif";
        internal const string color_highlighted = "color_highlighted.gif";
        internal const string color_highlighted_pressed = "color_highlighted_pressed.gif";
        internal const string color_highlighted_selected = "color_highlighted_selected.gif";

        // Set by UIPanel.LoadLayout when a panel uses a template or user control.
        internal bool _enabledTemplates;
        // Set by UIPanel when it renders a URL iframe outside expando mode.
        internal bool HasInnerContainerCollapsedUrlApplied;
        // True while the manager re-renders panel contents (read by UIPanel.RenderContents).
        internal bool UpdatesContent;
        // Expando mode and preloaded styles: read by the panels; nothing in the repo turns them on.
        internal bool IsExpandoMode;
        internal bool IsStylePreLoaded;

        internal bool IsExpandoCallback {
            get {
                return IsExpandoMode && Page != null && Page.IsCallback;
            }
        }

        // A client that can change the page in place (up-level scripts).
        internal bool MutuableClient {
            get {
                return JanusClient.SupportsUpLevelScripts(this);
            }
        }

        internal bool HasImagesPath {
            get {
                return ViewState["ImagesFolderPath"] != null;
            }
        }

        internal bool DynamicPopulate {
            get {
                object v = ViewState["DynamicPopulate"];
                return v != null && (bool)v;
            }
            set {
                ViewState["DynamicPopulate"] = value;
            }
        }

        internal bool ShowHyperlinkUnderline {
            get {
                object v = ViewState["ShowHyperlinkUnderline"];
                return v != null && (bool)v;
            }
            set {
                ViewState["ShowHyperlinkUnderline"] = value;
            }
        }

        internal bool ShowWinTabs {
            get {
                object v = ViewState["ShowWinTabs"];
                return v != null && (bool)v;
            }
            set {
                ViewState["ShowWinTabs"] = value;
            }
        }

        internal bool ShowPlaceholderCommands {
            get {
                object v = ViewState["ShowPlaceholderCommands"];
                return v != null && (bool)v;
            }
            set {
                ViewState["ShowPlaceholderCommands"] = value;
            }
        }

        // The panel tree changed: the child controls are built again before rendering.
        internal void NotifyPanelCollectionChanged() {
            if (!loadingLayout && !loadingViewState)
                ChildControlsCreated = false;
        }

        internal void InvalidateUnloadedViewState() {
            if (rootPanel != null)
                rootPanel.SetDirtyViewStateCore();
        }

        internal void RefreshTemplates() {
            _enabledTemplates = true;
            ChildControlsCreated = false;
        }

        // Theme image of a format style element: the last part of the element name is the image,
        // e.g. "...PaneCaptionDark.BackgroundImage" gives "PaneCaptionDark.gif" of the style's scheme.
        internal string GetThemeFormatStyleElement(PanelVisualStyle style, string element) {
            if (Page == null || String.IsNullOrEmpty(element))
                return String.Empty;
            string[] parts = element.Split('.');
            string name = parts.Length > 1 ? parts[parts.Length - 2] : element;
            return GetSchemeImageUrl(style, name + ".gif");
        }

        // Registry subkey name used by the designer to find its dialogs' assembly.
        internal static string GetDesignerAssemblyName() {
            return "Janus.Web.UI.Designer";
        }

        // Design time, before rendering: the child controls, then the designer styles.
        internal void EnsureDesignerChildControls() {
            EnsureChildControls();
        }

        internal void EnsureDesignerStyles() {
            if (rootPanel != null)
                (rootPanel as IDesignerStyleProvider).GetDesignerStyle();
        }

        #endregion
}
}
