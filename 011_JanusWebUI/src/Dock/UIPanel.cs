/*
 * Renders a dockable panel as an outer div wrapping a table with an optional caption row and one
 * content row, and generates the client script object that drives the panel in the browser. The
 * content comes from one of four sources chosen by InnerContainerType: a single iframe URL, a set
 * of switchable iframe frames, a markup template, or a user control loaded by path. Templates and
 * user controls are built into a UIInnerContainer during EnsurePanelControlsCore and added to the
 * PanelManager's controls; RenderContainer later writes that container in place. Settings live in
 * ViewState, with default values stored as null; SaveViewState/LoadViewState also carry the frames
 * collection and the selected frame index. SerializeLayout and DeserializeLayout write and read
 * the same property names, so a saved layout can be restored.
 */
using System;
using System.Drawing.Design;
using System.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Resources;
using System.Reflection;
using System.Xml.Serialization;


namespace Janus.Web.UI.Dock
{
	/// <summary>
	/// Defines a panel, the basic element for the docking and customization part of the janus web user interface controls library.
	/// </summary>
	[
    System.Web.UI.PersistChildren(false),
    System.Web.UI.ControlBuilder(typeof(Janus.Web.UI.Design.UIPanelBuilder)),
    System.Web.UI.ParseChildren(false, "InnerContainerTemplate")
	]
	public class UIPanel : UIPanelBase
	{
        /// <summary>
        /// Selected frame; not kept in ViewState itself, so SaveViewState stores its Index and
        /// LoadViewState looks it up again.
        /// </summary>
        private UIInnerContainerFrame _innerContainerFrame;
        /// <summary>
        /// Created lazily by InnerContainerFrames; SerializeLayout, SaveViewState and
        /// SetDirtyViewStateCore check this field so they do not create an empty collection.
        /// </summary>
        private UIInnerContainerFrameCollection _innerContainerFrames;
        /// <summary>
        /// Holds the built template or user control; it is parented to the PanelManager rather than
        /// to the panel, and RenderContainer renders it.
        /// </summary>
        private UIInnerContainer _innerContainer;
        private ITemplate _innerContainerTemplate;
        /// <summary>
        /// Frame index requested from markup, with -1 meaning none; AddParsedSubObject compares it
        /// to the frame count as frames are parsed.
        /// </summary>
        private int _useInnerContainerFrame = - 1;
        /// <summary>
        /// Template markup restored from a saved layout; EnsurePanelControlsCore builds a template
        /// from it when no parsed template exists.
        /// </summary>
        private string _innerContainerTemplateInnerText = String.Empty;
        /// <summary>
        /// Set when the template or user control path changes; the user-control branch of
        /// EnsurePanelControlsCore uses it to throw away and rebuild the existing container.
        /// </summary>
        private bool _processInnerContainerTemplate = false;
        /// <summary>
        /// True only while DeserializeLayout runs, which stops the property setters from asking the
        /// manager to refresh templates for each restored value.
        /// </summary>
        private bool _updateContainerTemplate = false;
		/// <summary>
		/// Initializes a new instance of the UIPanel class.
		/// </summary>
        public UIPanel() : base(HtmlTextWriterTag.Table)
		{
            // The base class is built with the Table tag, so AddAttributesToRender's attributes go
            // on the table that sits inside the div from RenderBeginTag.
            this.panelType = UIPanelType.Panel;
		}
		

        /// <summary>
        /// Generates the definition for the client javascript object that handles the client side operations of this panel.
        /// </summary>
        /// <returns></returns>
        protected internal override string GetScriptDefinition()
        {
            // Placeholder {1}, the manager's ClientID, is used both in the global variable name
            // and in the manager reference. The booleans become 1 or 0, and the two frame
            // arguments are either object literals or the word null. Example: Draggable true and
            // Enabled false give ",1,0," in those positions.
            return string.Format(@"objUIPanel{1} = new UIPanel('{0}',objPanelManager{1}, '{2}', {3},{4}, '{5}',{6},{7},{8},{9});",
                ((Janus.Web.UI.Internal.IScriptObject)this).ObjectID, this.PanelManager.ClientID, this.Key, this.ClientCustomization,
                this.GetInnerContainerFrameCode(),
                this.GetInnerContainerFramesCode(),
                this.Draggable ? 1 : 0,
                this.Enabled ? 1 : 0,
                this.AnimationsEnabled? 1 : 0,
                this.UpdateContentOnCallback ? 1 : 0);
        }

        /// <summary>
        /// Generates the definition for the <see cref="UIInnerContainerFrame">UIInnerContainerFrame</see> that this panel uses to retrieve its content.
        /// </summary>
        /// <returns></returns>
        private string GetInnerContainerFrameCode()
        {
            // A single URL frame is sent to the client only when the URL is loaded on selection;
            // with OnPanelLoad the iframe already has its src from RenderContainer.
            if(this.InnerContainerType != InnerContainerType.UseUrl || this.InnerContainerUrlLoadingMode != InnerContainerUrlLoadingMode.OnPanelSelected)
            {
                return "null";
            }else if(this.InnerContainerUrl.Length == 0)
            {
                return "null";
            }
            // Example: InnerContainerUrl "~/a.aspx" resolved to "a.aspx" gives
            // {Key:'CollapsedUrl',Mode:0,Url:'a.aspx'}.
            return string.Format(@"{{Key:'CollapsedUrl',Mode:0,Url:'{0}'}}",this.InnerContainerUrlForClient);

        }

        /// <summary>
        /// Generates the defintion for the collection of <see cref="UIInnerContainerFrame">UIInnerContainerFrame</see> objects use by this panel to retrieve and show content.
        /// </summary>
        /// <returns></returns>
        private string GetInnerContainerFramesCode()
        {
            // Only frame-based content has a frames list; every other content type sends null.
            if(this.InnerContainerType != InnerContainerType.UseFrames)
            {
                return "null";
            }
            StringBuilder sbFrames = new StringBuilder();
            foreach(UIInnerContainerFrame frame in this.InnerContainerFrames)
            {
                // The comma goes in front of every entry except the first, so the list has no
                // trailing comma.
                if(sbFrames.Length > 0)
                {
                    sbFrames.Append(",");
                }
                sbFrames.AppendFormat(@"{{ID:'{0}',Key:'{1}',Url:'{2}'}}",frame.GetCollectionString(),frame.Key, frame.TheURL);
            }
            // An empty frames collection sends null rather than an empty Frames array.
            if(sbFrames.Length == 0)
            {
                return "null";
            }
            // The default frame name is built from the ClientID. Example: ClientID "P1" gives
            // 'innerP1frame0', and currentFrame always starts as null.
            return string.Format(@"{{Frames:[{0}],defaultFrame : 'inner{1}frame0',currentFrame :null}}" ,sbFrames.ToString(),
                this.ClientID);
        }
        

		
		/// <summary>
		/// Gets or sets a value containing the URL used to retrieve the content of the panel.
		/// </summary>
		[
        DefaultValue(""),
        Category("InnerContainer Settings"),
        Description("Gets or sets a value containing the URL used to retrieve the content of the panel.")
        ]
        public string InnerContainerUrl
        {
            get
            {
                string url = (string)this.ViewState["InnerContainerUrl"];
                // Both a missing key and a stored empty string read as String.Empty, so callers
                // can test Length without a null check.
                if(string.IsNullOrEmpty(url))
                {
                    return string.Empty;
                }
                return url;

            }
            set
            {
                // Empty values remove the ViewState entry instead of storing "", so the default
                // adds nothing to view state.
                if(string.IsNullOrEmpty(value))
                {
                    this.ViewState["InnerContainerUrl"] = null;
                }else
                {
                    this.ViewState["InnerContainerUrl"] = value;
                }
                
            }
        }

        /// <summary>
        /// The URL as the browser should see it, resolved through the page relative to the current
        /// request.
        /// </summary>
        internal string InnerContainerUrlForClient
        {
            get
            {
                string url = this.InnerContainerUrl;
                // If resolving throws, for example because PanelManager or its Page is not
                // available, the unresolved URL is returned.
                try
                {
                    url = this.PanelManager.Page.ResolveClientUrl(url);
                }catch
                {
                   
                }
                return url;
            }
        }

        /// <summary>
        /// Gets or sets the selected <see cref="UIInnerContainerFrame">UIInnerContainerFrame</see> object of the panel.
        /// </summary>
        [
        Browsable(true),
        System.ComponentModel.DefaultValue(null),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Editor(typeof(Janus.Web.UI.Design.ContainerFrameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(Janus.Web.UI.Design.ContainerFrameConverter)),
        Description("Gets or sets the selected UIInnerContainerFrame object of the panel.")
        ]
        public UIInnerContainerFrame InnerContainerFrame
        {
            get
            {
                return this._innerContainerFrame;
            }
            // Assigning a frame does not check that it belongs to InnerContainerFrames;
            // UseInnerContainerFrame returns -1 for a frame that is not in the collection.
            set
            {
               
                    this._innerContainerFrame = value;
              
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the content of the panel is updated on callbacks.
        /// </summary>
        [DefaultValue(true)]
        public bool UpdateContentOnCallback
        {
            get
            {
                object result = this.ViewState ["UpdateContentOnCallback"];
                // A missing entry means true, which matches the DefaultValue(true) attribute.
                return (result == null || (bool) result);
            }
            set
            {
                // Both values are stored explicitly, so once set, even true stays in view state.
                if(value)
                {
                    this.ViewState ["UpdateContentOnCallback"] = true;
                }else
                {
                    this.ViewState ["UpdateContentOnCallback"] = false;
                }
               
            }
        }

        /// <summary>
        /// Internal use.
        /// </summary>
        [Browsable(false),
        DefaultValue(-1),
        EditorBrowsable(EditorBrowsableState.Never)]
        public int UseInnerContainerFrame
        {
            // Read from the current selection, not from the value last set. The setter only
            // records a request that AddParsedSubObject uses while frames are parsed from markup.
            get
            {
                if(this._innerContainerFrame != null)
                {
                    // IndexOf gives -1 when the selected frame is not in the collection.
                    return this.InnerContainerFrames.IndexOf(this._innerContainerFrame);
                }
                return - 1;
            }
            set
            {
               this._useInnerContainerFrame = value;
            }
        }

        /// <summary>
        /// Gets the collection of <see cref="UIInnerContainerFrame">UIInnerContainerFrame</see> objects used by the panel to render its content.
        /// </summary>
        [
        Browsable(true),
        System.ComponentModel.DefaultValue(null),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
        Description("Gets the collection of UIInnerContainerFrame objects used by the panel to render its content.")
        ]
        public UIInnerContainerFrameCollection InnerContainerFrames
        {
            get
            {
                // Lazy creation. If view state tracking has already started, the new collection
                // must start tracking too, or its changes would not reach SaveViewState.
                if (this._innerContainerFrames == null)
                {
                    this._innerContainerFrames = new UIInnerContainerFrameCollection(this);
                    if (this.isTrackingViewState)
                    {
                        ((IStateManager) this._innerContainerFrames).TrackViewState();
                    }
                }
                return this._innerContainerFrames;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating how to retrieve the content's URL of the panel
        /// </summary>
        [
        System.ComponentModel.DefaultValue(InnerContainerUrlLoadingMode.OnPanelLoad),
        Category("InnerContainer Settings"),
        Description("Gets or sets a value indicating how to retrieve the content's URL of the panel")
        ]
        public InnerContainerUrlLoadingMode InnerContainerUrlLoadingMode
        {
            get
            {
                 object result = this.ViewState ["InnerContainerUrlLoadingMode"];
                // A missing entry reads as OnPanelLoad, the default that the setter stores as
                // null.
                return (result==null?InnerContainerUrlLoadingMode.OnPanelLoad:(InnerContainerUrlLoadingMode)result);
            }
            set
            {
              
                // Rejects numeric values that are not named members of the enum, for example a
                // value cast from an arbitrary int.
                if(!Enum.IsDefined(typeof(InnerContainerUrlLoadingMode),value)){
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                if(value != InnerContainerUrlLoadingMode.OnPanelLoad)
                {
                    this.ViewState["InnerContainerUrlLoadingMode"] = value;
                }
                else
                {
                    this.ViewState["InnerContainerUrlLoadingMode"] = null;
                }
                
            }
        }
        /// <summary>
        /// Gets or sets the ITemplate assigned to the panel to render its content.
        /// </summary>
        [
        Browsable(false),
        System.Web.UI.TemplateContainer(typeof(UIInnerContainer)),
        System.ComponentModel.DefaultValue(null),
        Category("InnerContainer Settings"),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public ITemplate InnerContainerTemplate
        {
            get
            {
                return this._innerContainerTemplate;
            }
            // Null assignments are ignored, so the template cannot be cleared through this
            // property once set.
            set
            {
                if(value != null)
                {
                    this._innerContainerTemplate = value;
                    // The change notification runs before the flag is set. The notification may
                    // ask the manager to refresh templates using the template just stored.
                    this.OnInnerContainerTemplateUIPanelPropertyChanged();
                    this._processInnerContainerTemplate = true;
                }
            } 
        }
        /// <summary>
        /// Gets or sets a value containing the URL that should be used to retrieve the content for the panel.
        /// </summary>
        [
        DefaultValue(""),
        Description("Gets or sets a value containing the URL that should be used to retrieve the content for the panel.")
        ]
        public string InnerContainerUserControlUrl
        {
            get
            {
                string url = (string)this.ViewState ["InnerContainerUserControlUrl"];
                // Null and empty both read as String.Empty.
                if (url != null && url.Length>0)
                {
                    return url;
                }
                return string.Empty;

            }
            set
            {
                // Setting the same path again does nothing, so the existing loaded control is
                // kept.
                if(value != InnerContainerUserControlUrl)
                {
                    // Marks the container for rebuilding: the next EnsurePanelControlsCore
                    // discards the old container and loads the new path.
                    this._processInnerContainerTemplate = true;
                    if(string.IsNullOrEmpty(value))
                    {
                        this.ViewState ["InnerContainerUserControlUrl"] = null;
                    }else
                    {
                         this.ViewState ["InnerContainerUserControlUrl"] =  value;
                    }
                  
                    this.OnInnerContainerTemplateUIPanelPropertyChanged();
                }
              
            }
        }

        /// <summary>
        /// Resolved with the PanelManager control's ResolveClientUrl and then passed to
        /// Page.LoadControl; if resolving throws, the raw path is used.
        /// </summary>
        internal string InnerContainerUserControlUrlForClient
        {
            get
            {
                string url = this.InnerContainerUserControlUrl;
                try
                {
                    url = this.PanelManager.ResolveClientUrl(url);
                }catch
                {
                   
                }
                return url;
            }
        }

        /// <summary>
        /// Gets a reference to the <see cref="UIInnerContainer">UIInnerContainer</see> object that represents the panel' content when it is used as a control.
        /// </summary>
        [
        Browsable(false),
        System.ComponentModel.DefaultValue(null), 
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public UIInnerContainer UIInnerContainer
        {
            get
            {
                return this._innerContainer;
            }
        }
        /// <summary>
        /// Gets or sets a value that determines the type of content that is going to be present in the panel
        /// </summary>
        [
        Category("InnerContainer Settings"),
        DefaultValue(InnerContainerType.UseUrl),
        Description("Gets or sets a value that determines the type of content that is going to be present in the panel")
        ]
        public InnerContainerType InnerContainerType
        {
            get
            {
                object result = this.ViewState ["InnerContainerType"];
                // A missing entry reads as UseUrl, the default.
                return (result==null?InnerContainerType.UseUrl:((InnerContainerType)result));
            }
            set
            {
                if(!Enum.IsDefined(typeof(InnerContainerType),value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }

                // Only a real change is stored and announced, so assigning the current type never
                // triggers a template refresh.
                if(value != this.InnerContainerType)
                {
                    if(value != InnerContainerType.UseUrl)
                    {
                        this.ViewState["InnerContainerType"] = value;
                    }else
                    {
                        this.ViewState["InnerContainerType"] = null;
                    }
                    
                    // The manager is notified only if the new type is a template or user control
                    // that has something to build.
                    this.OnInnerContainerTemplateUIPanelPropertyChanged();
                }
                    
            }
        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.WebControl.AddAttributesToRender">AddAttributesToRender</see> method.
        /// </summary>
        /// <param name="output"></param>
        protected internal override void AddAttributesToRender(HtmlTextWriter output)
        {
            // Clears any display setting when visible. When the manager supports resizing, the
            // table is also given visibility:hidden, so it keeps its layout space but is not
            // shown.
            if (this._visible)
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Display, "");
                if (this.PanelManager != null && this.PanelManager.SupportsResizeCursors())
                {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
                }
            }
            output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
            output.AddAttribute(HtmlTextWriterAttribute.Id, ((Janus.Web.UI.Internal.IScriptObject)this).ObjectID);
            output.AddAttribute(HtmlTextWriterAttribute.Type, "panel");
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            // Full width and height unless the parent group is in expando mode, where the panel
            // keeps its natural size.
            if ((this.ParentGroup == null || !this.ParentGroup.IsExpandoMode)) 
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
                // Border collapse is skipped only for a tab group when styles are preloaded; in
                // every other case it is applied.
                if ((!this.PanelManager.IsStylePreLoaded || (this.ParentGroup == null || this.ParentGroup.GroupStyle != PanelGroupStyle.Tab)))
                {
                    output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
                }
            }
            // The base attributes are added after these, so it writes its own attributes onto the
            // same table tag.
            base.AddAttributesToRender(output);
        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.UIPanelBase">UIPanelBase</see> class.
        /// </summary>
        /// <param name="info"></param>
        protected internal override void DeserializeLayout(JanusLayoutReader info)
        {
            base.DeserializeLayout(info);
            // Suppresses the template refresh that the InnerContainerType and
            // InnerContainerUserControlUrl setters would otherwise request during the restore
            // below.
            this._updateContainerTemplate = true;
            PropertyValue objProp = info ["InnerContainerTemplateInnerText"];
            if (objProp != null)
            {
                try
                {
                    // SerializeLayout stores the template markup HTML-encoded, so it is decoded
                    // here. If reading or decoding fails, no template text is kept.
                    this._innerContainerTemplateInnerText = (string)JanusLayoutReader.GetPropertyValue(info, "InnerContainerTemplateInnerText", typeof(string), string.Empty);
                    this._innerContainerTemplateInnerText = HttpUtility.HtmlDecode(this._innerContainerTemplateInnerText);
                }catch
                {
                   this._innerContainerTemplateInnerText = string.Empty;
                }
            }
            else
            {
                this._innerContainerTemplateInnerText = String.Empty;
            }
            // Saved frames are read into the existing collection; the getter creates it if needed.
            objProp = info ["InnerContainerFrames"];
            if (objProp != null)
            {
                objProp.DeserializeObject(this.InnerContainerFrames);
            }
            this.InnerContainerUrl = (string)JanusLayoutReader.GetPropertyValue(info, "InnerContainerUrl", typeof(string), string.Empty);
            this.InnerContainerType = (InnerContainerType)JanusLayoutReader.GetPropertyValue(info, "InnerContainerType", typeof(InnerContainerType), InnerContainerType.UseUrl);
            this.InnerContainerUserControlUrl = (string)JanusLayoutReader.GetPropertyValue(info, "InnerContainerUserControlUrl", typeof(string), string.Empty);
            // A restored template or user-control layout needs built controls, so the manager is
            // told that templates are in use. Example: UseTemplate with empty template text does
            // not set the flag.
            if((this.InnerContainerType == InnerContainerType.UseTemplate && this._innerContainerTemplateInnerText.Length > 0) ||
                (this.InnerContainerType == InnerContainerType.UseUserControlUrl && InnerContainerUserControlUrl.Length > 0))
            {
                this.PanelManager._enabledTemplates = true;
            }
            this.UpdateContentOnCallback = (bool)JanusLayoutReader.GetPropertyValue(info, "UpdateContentOnCallback", typeof(bool), true);
            // Property changes after this point notify the manager again.
            this._updateContainerTemplate = false;
        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.UIPanelBase">UIPanelBase</see>.
        /// </summary>
        /// <param name="writer"></param>
        protected internal override void SerializeLayout(JanusLayoutWriter writer)
        {
            base.SerializeLayout(writer);
            // Only non-default values are written. DeserializeLayout supplies the same defaults
            // when a name is missing, so the round trip gives back the same settings.
            if (this._innerContainerFrames != null)
            {
                writer.AddValue("InnerContainerFrames", this._innerContainerFrames);
            }
            if (this._innerContainerTemplate != null)
            {
                string inner = String.Empty;
                // Only a template parsed from markup (a TemplateBuilder) has text that can be
                // saved. Other ITemplate implementations leave the text empty, and nothing is
                // written for them.
                if(typeof(System.Web.UI.TemplateBuilder).IsAssignableFrom(this._innerContainerTemplate.GetType()))
                {
                    inner = HttpUtility.HtmlEncode(((TemplateBuilder)this._innerContainerTemplate).Text);
                }
               
                if (inner.Length > 0)
                {
                    writer.AddValue("InnerContainerTemplateInnerText", inner);
                }
            }
            if (this.InnerContainerUrl.Length > 0)
            {
                writer.AddValue("InnerContainerUrl", this.InnerContainerUrl);
            }

            if (this.InnerContainerType != InnerContainerType.UseUrl)
            {
                writer.AddValue("InnerContainerType", this.InnerContainerType);
            }
            if(this.InnerContainerUserControlUrl.Length > 0)
            {
                writer.AddValue("InnerContainerUserControlUrl", this.InnerContainerUserControlUrl);
            }
            // Only false is written, because true is the default that DeserializeLayout supplies.
            if(!this.UpdateContentOnCallback)
            {
                writer.AddValue("UpdateContentOnCallback", this.UpdateContentOnCallback);
            }


        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.InnerContainer">InnerContainer</see>.
        /// </summary>
        /// <returns></returns>
        protected internal override int GetCoreContainerHeight()
        {
            // The value -1 means not yet computed. Once a real height is stored, it is returned as
            // is until SetCoreContainerHeight replaces it.
            if (this.containerHeight == - 1)
            {
                int containerHeight = - 1;
                if (this.ParentGroup != null)
                {
                    // The panel's content height comes from its parent group. Without a parent
                    // group it stays -1 and is worked out again on the next call.
                    containerHeight = this.ParentGroup.GetCoreContainerHeight();
                    // When the caption is shown and the height is automatic, the caption height is
                    // taken off. An explicit CaptionHeight is used if it is not 0, otherwise the
                    // default. Example: group 300 and CaptionHeight 24 give 276.
                    if (containerHeight != - 1 && (this.ConsolidateCaptionVisibleValueFromHierarchy() && (this.IsAutoContainerHeight)))
                    {
                        if(Janus.Web.UI.Internal.Utility.PixelValue(this.CaptionHeight)!=0)
                        {
                            containerHeight -= Janus.Web.UI.Internal.Utility.PixelValue(this.CaptionHeight);
                        }else
                        {
                            containerHeight -= Janus.Web.UI.Internal.Utility.PixelValue(this.defaultCaptionHeight);
                        }
                        
                    }
                    this.containerHeight = containerHeight;
                }
            }
            return this.containerHeight;
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="height"></param>
        protected internal override void SetCoreContainerHeight(int height)
        {
            // Same caption subtraction as GetCoreContainerHeight. Example: height 300 with a
            // default caption height of 20 stores 280.
            if((this.ConsolidateCaptionVisibleValueFromHierarchy() && (this.IsAutoContainerHeight)))
            {
                if (Janus.Web.UI.Internal.Utility.PixelValue(this.CaptionHeight) != 0)
                {
                    height -= Janus.Web.UI.Internal.Utility.PixelValue(this.CaptionHeight);
                }else
                {
                    height -= Janus.Web.UI.Internal.Utility.PixelValue(this.defaultCaptionHeight);
                }
            }
            this.containerHeight = height;
        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.UIPanelBase">UIPanelBase</see>.
        /// </summary>
        protected internal override void OnPanelClosed()
        {
            // Only a built template or user-control container has to follow the closed state.
            // Iframe content is chosen again at render time.
            if (this._innerContainer != null)
            {
                if (this.Closed)
                {
                    this._innerContainer.Visible = false;
                }
                else
                {
                    this._innerContainer.Visible = true;
                }
            }
        }

        /// <summary>
        /// Renders the begin tag.
        /// </summary>
        /// <param name="writer">Output stream to write HTML content.</param>
        protected internal override void RenderBeginTag(HtmlTextWriter writer)
        {
            // These styles apply to the wrapping div opened below, not to the table that
            // base.RenderBeginTag opens inside it.
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
            if(this.PanelManager != null)
            {
                if (!this.PanelManager.IsExpandoMode) 
                {
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                    if (this.PanelManager.IsStylePreLoaded)
                    {
                        // With preloaded styles, a panel in a tab group starts hidden (display
                        // none) and stacked at z-index -9999. An outlook-navigator panel clips its
                        // overflow instead.
                        if (this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.Tab)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                            writer.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "-9999");
                        }
                        else if (this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.OutlookNavigator)
                        {
                            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        }
                    }
                    else if (this.PanelManager.IsDesignMode() && this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.OutlookNavigator)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                    }
                }
                else if (this.PanelManager.IsStylePreLoaded || this.PanelManager.IsExpandoCallback)
                {
                    string strHeight = Unit.Percentage(100.0).ToString();
                    if (this.ParentGroup != null)
                    {
                        if (this.ParentGroup.IsExpandoMode)
                        {
                            strHeight = "0px";
                        }
                    }else
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                    }
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Height, strHeight);
                    bool bolApply = true;
                    if (this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.Tab)
                    {
                        bolApply = false;
                    }else if (this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.OutlookNavigator)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
                        bolApply = false;
                    }
                    if(bolApply)
                    {
                        writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
                    }
                }   
            }
            // Opens the outer div; the table itself is opened by the base call that follows.
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.RenderBeginTag(writer);
        }

        /// <summary>
        /// Renders the contents.
        /// </summary>
        /// <param name="output">Output stream to write HTML content.</param>
        protected internal override void RenderContents(HtmlTextWriter output)
        {
            if(this.ConsolidateCaptionVisibleValueFromHierarchy())
            {
                this.RenderPanelCaption(output);
            }
            this.RenderInnerContainer(output);
        }

        /// <summary>
        /// See <see cref="Janus.Web.UI.WebControl.RenderEndTag">RenderEndTag</see> method.
        /// </summary>
        /// <param name="output"></param>
        protected internal override void RenderEndTag(HtmlTextWriter output)
        {
            // Closes the table through the base first, then the outer div, the reverse of
            // RenderBeginTag.
            base.RenderEndTag(output);
            output.RenderEndTag();
        }

        /// <summary>
        /// See <see cref="Janus.Web.Dock.Caption">Caption</see> class.
        /// </summary>
        /// <param name="output"></param>
        protected internal override void RenderBorderPanelCaption(HtmlTextWriter output)
        {
            string rgb = String.Format("rgb(173,173,173)");
            // The top border gets the gray color only in the listed cases: no parent group, a tab
            // or outlook-navigator group, a horizontal-tiles group after the first panel (Index
            // above 0) once auto-sizing has changed its size, or a vertical-tiles group in the
            // same state. The other three sides always get it.
            if ((this.ParentGroup == null && this.PanelManager!=null) || (this.ParentGroup!=null && (
                this.ParentGroup.GroupStyle == PanelGroupStyle.Tab || this.ParentGroup.GroupStyle == PanelGroupStyle.OutlookNavigator))||
                (this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.HorizontalTiles && this.ParentGroup.IsAutoSizable && this.ParentGroup.IsAutoDimensionChanged && this.Index > 0) ||
                (this.ParentGroup !=null && this.ParentGroup.GroupStyle == PanelGroupStyle.VerticalTiles && (this.ParentGroup.IsAutoSizable 
                && this.ParentGroup.IsAutoDimensionChanged)))
            {
                output.AddStyleAttribute("border-top-color", rgb);
            }
            output.AddStyleAttribute("border-bottom-color",rgb);
            output.AddStyleAttribute("border-left-color",rgb);
            output.AddStyleAttribute("border-right-color",rgb);

           
        }

        /// <summary>
        /// Placeholder written instead of the real content: a full-size table with one centered
        /// cell that shows the manager's loading image, a space, and CallBackLoadingPanelText.
        /// </summary>
        internal void RenderLoading(HtmlTextWriter output)
        {
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.RenderBeginTag(HtmlTextWriterTag.Table);
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                    output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
                    output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
                    output.RenderBeginTag(HtmlTextWriterTag.Td);
                        output.AddStyleAttribute(HtmlTextWriterStyle.Margin, "0px");
                        output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
                        output.AddAttribute(HtmlTextWriterAttribute.Src, this.PanelManager.GetCallBackLoadingImageUrl());
                        output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                        output.RenderBeginTag(HtmlTextWriterTag.Img);
                        output.RenderEndTag();
                        output.Write("&#160;");
                        output.Write(this.PanelManager.CallBackLoadingPanelText);
                    output.RenderEndTag();
                output.RenderEndTag();
            output.RenderEndTag();
        }
        internal void RenderContainer(HtmlTextWriter output)
        {
            // Single URL: the iframe gets a src only when it loads with the page, when there is no
            // parent group, or when this panel is the group's selected panel. Otherwise the iframe
            // is written empty.
            if (this.InnerContainerType == InnerContainerType.UseUrl)
            {
                if (this.InnerContainerUrlLoadingMode == InnerContainerUrlLoadingMode.OnPanelLoad ||
                    this.parentPanelGroup == null || (this.parentPanelGroup!= null && this.parentPanelGroup.SelectedPanel == this))
                {
                    string strUrl = this.InnerContainerUrlForClient;
                    if (!String.IsNullOrEmpty(strUrl))
                    {
                        output.AddAttribute(HtmlTextWriterAttribute.Src,strUrl);
                    }
                }
                output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                output.AddAttribute("allowtransparency", "0");
                output.AddAttribute("marginheight", "0");
                output.AddAttribute("marginwidth", "0");
                // Outside expando mode the manager records that this URL iframe has been rendered.
                if (!this.PanelManager.IsExpandoMode)
                {
                    this.PanelManager.HasInnerContainerCollapsedUrlApplied = true;
                }
                output.RenderBeginTag(HtmlTextWriterTag.Iframe);
                output.RenderEndTag();
            }else if (this.InnerContainerType == InnerContainerType.UseFrames)
            {
                foreach(UIInnerContainerFrame frame in this.InnerContainerFrames)
                {
                    // Every frame gets its own iframe. Only the selected frame is visible, and
                    // with OnPanelSelected loading only the selected frame gets a src. Example:
                    // three frames with the second selected give two hidden iframes without src
                    // and one visible iframe with src.
                    if(this.InnerContainerFrame != frame)
                    {
                        output.AddAttribute(HtmlTextWriterAttribute.Style, "display:none");
                    }
                    if(this.InnerContainerUrlLoadingMode == InnerContainerUrlLoadingMode.OnPanelLoad || this.InnerContainerFrame == frame)
                    {
                        output.AddAttribute(HtmlTextWriterAttribute.Src,frame.TheURL);
                    }
                    output.AddAttribute(HtmlTextWriterAttribute.Id,frame.GetCollectionString());
                    output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
                    // Clients for which SupportsMozilla is true get the panel's fixed Height when
                    // it is set and not automatic; all others get 100%.
                    if (JanusClient.SupportsMozilla(this.PanelManager))
                    {
                        if (!this.IsAutoContainerHeight && !this.Height.IsEmpty)
                        {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
                        }else
                        {
                            output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                        }
                    }else
                    {
                        output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                    }
                    
                    output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
                    output.AddAttribute("allowtransparency", "0");
                    output.AddAttribute("marginheight", "0");
                    output.AddAttribute("marginwidth", "0");
                    output.RenderBeginTag(HtmlTextWriterTag.Iframe);
                    output.RenderEndTag();
                   
                }
            }else if(this.InnerContainerType == InnerContainerType.UseTemplate && (this._innerContainerTemplate != null)  ||
                 this.InnerContainerType == InnerContainerType.UseUserControlUrl && (this.InnerContainerUserControlUrl .Length > 0))
            {
                if(this._innerContainer != null)
                {
                    this._innerContainer.RenderControl(output);
                }
            }else
            {
                // A non-breaking space keeps the cell from being empty when there is no content to
                // show.
                output.Write("&#160;");
            }
        }

        internal bool IsContentLoaded
        {
            get
            {
                object result = this.ViewState ["ContentLoaded"];
                return (result != null && (bool) result);
            }
            set
            {
                // False is stored as null, so only true takes up view state.
                if(!value)
                {
                    this.ViewState ["ContentLoaded"] = null;
                }else
                {
                    this.ViewState ["ContentLoaded"] = value;
                }
            }
        }

        internal bool ShouldRenderContent
        {
            get
            {
                // Content is always rendered when it is being updated or the manager works in
                // server mode. In other cases panels in a tab group do not render it.
                if(this.UpdateContentOnCallback || this.PanelManager.OperationMode == OperationMode.Server)
                {
                    return true;
                }
                if(this.ParentGroup != null && this.ParentGroup.GroupStyle == PanelGroupStyle.Tab)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="output"></param>
        private void RenderInnerContainer(HtmlTextWriter output)
        {
            // One row and one cell hold the content. The cell height follows the same
            // fixed-or-100% rule as the frames for SupportsMozilla clients. Other clients get 100%
            // unless the parent group is in expando mode.
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0px");
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
            if (JanusClient.SupportsMozilla(this.PanelManager))
            {
                if (!this.IsAutoContainerHeight && !this.Height.IsEmpty)
                {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Height, this.Height.ToString());
                }
                else
                {
                    output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
                }
            }
            else if((this.ParentGroup == null || !this.ParentGroup.IsExpandoMode)) 
            {
                output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100.0).ToString());
            }
            if (this.IsCustomizationEnabled)
            {
                // Border colors come from CaptionColor. Example: R=10, G=20, B=30 gives
                // "rgb(10,20,30)". An open panel with a caption colors its sides, and its bottom
                // unless the group is in expando mode.
                if (!this.Closed && this.ConsolidateCaptionVisibleValueFromHierarchy())
                {
                    String strRGB = String.Format("rgb({0},{1},{2})", this.ConsolidateBorderCaptionColorValueFromHierarchy().R , this.ConsolidateBorderCaptionColorValueFromHierarchy().G , this.ConsolidateBorderCaptionColorValueFromHierarchy().B);
                    output.AddStyleAttribute("border-left-color", strRGB);
                    output.AddStyleAttribute("border-right-color", strRGB);
                    if(this.ParentGroup == null || (this.ParentGroup != null && !this.ParentGroup.IsExpandoMode))
                    {
                        output.AddStyleAttribute("border-bottom-color", strRGB);
                    }
                }
                else
                {
                    // A closed or captionless panel gets the whole border colored outside expando
                    // mode. With a caption and a fixed height, the bottom border is removed.
                    if(this.parentPanelGroup == null || (this.parentPanelGroup!=null 
                        && !this.ParentGroup.IsExpandoMode))
                    {
                        output.AddStyleAttribute("border-color", String.Format("rgb({0},{1},{2})", this.ConsolidateBorderCaptionColorValueFromHierarchy().R, this.ConsolidateBorderCaptionColorValueFromHierarchy().G, this.ConsolidateBorderCaptionColorValueFromHierarchy().B));
                        if(this.ConsolidateCaptionVisibleValueFromHierarchy() && !this.IsAutoContainerHeight)
                        {
                            output.AddStyleAttribute("border-bottom", "0px");
                        }
                        
                    }
                    
                }
               
            }
            output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "top");
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            // The real content is written when the panel is closed, in expando mode without a
            // group update, when the manager updates content or runs in server mode, or for a
            // group doing a global operation or one that is not a tab group. Otherwise, for
            // example an ordinary tab panel, the loading placeholder is written.
            if (this.Closed || (this.PanelManager.IsExpandoMode && 
                (this.ParentGroup == null || !this.ParentGroup.UpdatesContent)) || this.PanelManager.UpdatesContent || 
                this.PanelManager.OperationMode == OperationMode.Server || (this.ParentGroup !=null && (this.ParentGroup.IsGlobalOperation || 
                this.ParentGroup.GroupStyle != PanelGroupStyle.Tab)))
            {
                this.RenderContainer(output);
            }
            else
            {
                this.RenderLoading(output);
            }
            output.RenderEndTag();
            output.RenderEndTag();
                
        }

        /// <summary>
        /// For internal use.
        /// </summary>
        /// <param name="obj"></param>
        protected override void AddParsedSubObject(object obj)
        {
            base.AddParsedSubObject(obj);
            if (obj is UIInnerContainerFrame)
            {
                // Frames are added in markup order. The one whose position equals the requested
                // UseInnerContainerFrame becomes selected. Example: a request of 1 selects the
                // second frame when Count reaches 2.
                this.InnerContainerFrames.Add((UIInnerContainerFrame) obj);
                if(this._useInnerContainerFrame != -1 && this._useInnerContainerFrame + 1 == this.InnerContainerFrames.Count)
                {
                    this.InnerContainerFrame = (UIInnerContainerFrame)obj;
                }
            }
            // An explicit container element supplies the template; the method returns so no other
            // template check runs.
            if(obj is UIInnerContainer)
            {
                this._innerContainerTemplate = ((UIInnerContainer)obj).InnerContainerTemplate;
                return;
            }else if (obj is ITemplate && !(obj is UICaptionContainer))
            {
                if (obj is TemplateBuilder)
                {
                    if(String.Compare(((TemplateBuilder)obj).TagName,"innercontainertemplateinnertext",true)==0)
                    {
                        this._innerContainerTemplate = ((ITemplate)obj);
                        return;
                    }
                }else
                {
                    this._innerContainerTemplate = ((ITemplate)obj);
                }
            }
            
        }

        /// <summary>
        /// See <see cref="PanelBase.EnsurePanelControlsCore">EnsurePanelControlsCore</see>
        /// </summary>
        protected internal override void  EnsurePanelControlsCore()
        {
            base.EnsurePanelControlsCore ();
            // Template content: builds the template from layout text if nothing was parsed, then
            // builds the container once. Any exception leaves the container unbuilt, so
            // RenderContainer writes nothing for it.
            if (this.InnerContainerType == InnerContainerType.UseTemplate)
            {
                try
                {
                    if (this._innerContainerTemplate == null && this._innerContainerTemplateInnerText.Length > 0)
                    {
                        this._innerContainerTemplate = this.PanelManager.ParseTemplate(this._innerContainerTemplateInnerText);
                    }

                    if (this._innerContainer == null)
                    {
                        this._innerContainer = new UIInnerContainer(this);

                        this._innerContainerTemplate.InstantiateIn(this._innerContainer);
                        if (this.Closed)
                        {
                            this._innerContainer.Visible = false;
                        }
                        // The container is a child of the PanelManager, not of this panel, and is
                        // rendered through RenderContainer.
                        this.PanelManager.Controls.Add(this._innerContainer);
                    }
                }
                catch
                {

                }
            }
            else if(this.InnerContainerType == InnerContainerType.UseUserControlUrl && this.InnerContainerUserControlUrl.Length > 0)
            {
                try
                {
                    // A path change recorded by the setter discards the old container and its
                    // control before a new one is loaded.
                    if(this._innerContainer != null && this._processInnerContainerTemplate)
                    {
                        this._innerContainer.Controls.Clear();
                        this.PanelManager.Controls.Remove(this._innerContainer);
                        this._innerContainer = null;
                        this._processInnerContainerTemplate = false;
                    }
                    
                    if (this._innerContainer == null)
                     {
                        
                        this._innerContainer = new UIInnerContainer(this);
                        // The ID comes from the manager's current control count. Example: 3
                        // controls give "innercontainer4", and the loaded control becomes
                        // "innercontainer4innercontainerusercontrol". Building containers in the
                        // same order on each request therefore gives the same IDs.
                        this._innerContainer.ID = string.Format("innercontainer{0}", this.PanelManager.Controls.Count + 1);
                        // Loads the control from the resolved path. If loading fails, the
                        // exception is swallowed and _innerContainer is cleared, so a later call
                        // tries again.
                        Control ctl = this.PanelManager.Page.LoadControl(this.InnerContainerUserControlUrlForClient);
                        ctl.ID = string.Format("{0}innercontainerusercontrol", this._innerContainer.ID);//Need to set this to allow view-state..
                        
                        this._innerContainer.Controls.Add(ctl);
                        this.PanelManager.Controls.Add(this._innerContainer);
                        // Visibility follows the closed state, the same way as in OnPanelClosed.
                        if (this.Closed)
                        {
                            this._innerContainer.Visible = false;
                        }else
                        {
                            this._innerContainer.Visible = true;
                        }
                     }
                    
                }catch
                {
                    this._innerContainer = null;
                }
                
            }
        }


        /// <summary>
        /// Asks the manager to rebuild templates after a content setting changes. This is skipped
        /// during DeserializeLayout, when there is no manager, or when the chosen type has nothing
        /// to build.
        /// </summary>
        void OnInnerContainerTemplateUIPanelPropertyChanged()
        {
            if(!this._updateContainerTemplate && this.PanelManager != null)
            {
                if (this.InnerContainerType == InnerContainerType.UseUserControlUrl && this.InnerContainerUserControlUrl.Length > 0)
                {
                    this.PanelManager.RefreshTemplates();
                }
                else if (this.InnerContainerType == InnerContainerType.UseTemplate && this._innerContainerTemplate != null)
                {
                    this.PanelManager.RefreshTemplates();
                }
            }
                
        }
    #region State Management
        
        /// <summary>
        /// Triggers the track view state of this control.
        /// </summary>
        protected internal override void TrackViewState()
        {
            // The frames collection tracks view state only if it exists now; otherwise the
            // InnerContainerFrames getter starts tracking when it creates the collection.
            base.TrackViewState();
            if (this._innerContainerFrames != null)
            {
                ((IStateManager) this._innerContainerFrames).TrackViewState();
            }
            
        }
        /// <summary>
        /// Loads the view state
        /// </summary>
        /// <param name="state"></param>
        protected internal override void LoadViewState(object state)
        {
            // A null state means SaveViewState found nothing to save.
            if (state == null)
            {
                return;
            }
            // The Pair holds the base state first and the frames state second, the same layout
            // SaveViewState writes.
            Pair pair = (Pair) state;
            base.LoadViewState(pair.First);
            if (pair.Second != null)
            {
                ((IStateManager) this.InnerContainerFrames).LoadViewState(pair.Second);
            }
            // Restores the selected frame from the index saved by SaveViewState. If the lookup or
            // conversion fails, no frame is selected.
            if (this.ViewState ["CurrentInnerContainerFrame"] != null)
            {
                try
                {
                    this._innerContainerFrame = this._innerContainerFrames [Convert.ToInt32(this.ViewState["CurrentInnerContainerFrame"])];
                }
                catch
                {
                    this._innerContainerFrame = null;
                }
            }
        }
        /// <summary>
        /// Saves the view state
        /// </summary>
        /// <returns></returns>
        protected internal override object SaveViewState()
        {
            // The selection index is written into ViewState before base.SaveViewState, so it is
            // saved with the other settings.
            if (this._innerContainerFrame == null)
            {
                this.ViewState ["CurrentInnerContainerFrame"] = null;
            }else
            {
                this.ViewState ["CurrentInnerContainerFrame"] = this._innerContainerFrame.Index;
            }
            
            Pair pair = new Pair();
            pair.First = base.SaveViewState();
            pair.Second = this._innerContainerFrames == null? null : ((IStateManager) this._innerContainerFrames).SaveViewState();

            // Returning null when neither part has data keeps an empty Pair out of the page's view
            // state.
            if (pair.First == null && pair.Second == null)
            {
                return null;
            }
            return pair;
        }
        /// <summary>
        /// Set dirty the control's view state
        /// </summary>
        protected internal override void SetDirtyViewStateCore()
        {
            // Marks the frames collection dirty as well, so it is saved in full on the next
            // SaveViewState.
            base.SetDirtyViewStateCore();
            if (this._innerContainerFrames != null)
            {
                this._innerContainerFrames.SetDirty();
            }
        }
        #endregion
    
        #region Members its own code calls

        // Read by AddAttributesToRender; the panel starts visible.
        internal bool _visible = true;

        internal string ClientID
        {
            get { return ((Janus.Web.UI.Internal.IScriptObject)this).ObjectID; }
        }

        public bool Draggable
        {
            get
            {
                object v = this.ViewState["Draggable"];
                return v == null || (bool)v;
            }
            set { this.ViewState["Draggable"] = value; }
        }

        public bool AnimationsEnabled
        {
            get
            {
                object v = this.ViewState["AnimationsEnabled"];
                return v == null || (bool)v;
            }
            set { this.ViewState["AnimationsEnabled"] = value; }
        }

        // A panel with its own caption colour colours its borders itself.
        internal bool IsCustomizationEnabled
        {
            get { return !this.BorderCaptionColor.IsEmpty; }
        }

        // The client script's customization argument: 1 or 0.
        internal string ClientCustomization
        {
            get { return this.IsCustomizationEnabled ? "1" : "0"; }
        }

        // Without an explicit height the container takes the space left by the caption.
        internal bool IsAutoContainerHeight
        {
            get { return this.Height.IsEmpty; }
        }

        #endregion
}
}
