/*
 * Keeps a set of named client-side script handlers for a docking-panel manager and turns them into
 * the forms the page needs. Every handler property reads and writes one key in a lazily created
 * StateBag, so values survive postbacks through the IStateManager members. The same properties are
 * filled from a layout reader and written to a layout writer. The client-definition getter wraps
 * the bag contents in a script array. View-state tracking must be switched on through
 * TrackViewState before later changes are recorded for saving, and the private bag accessor
 * carries that flag over to a bag it creates afterwards.
 */
namespace Janus.Web.UI.Dock
{
    using System;
    using System.ComponentModel;
    using System.Web.UI;
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;

    /// <summary>
    /// Implements three contracts over one store: each public string property is one handler keyed
    /// by its own name in the bag, and the client, layout and view-state members all read or write
    /// that same bag.
    /// </summary>
    public class UIClientEvents : IJanusClient, IJanusXmlLayoutsSupport, IStateManager
    {
        /// <summary>
        /// Created on first use by the bag accessor, so an instance whose handlers are never
        /// touched allocates no StateBag.
        /// </summary>
        private StateBag _bag;
        /// <summary>
        /// Set only by TrackViewState. It lets a bag created later start out tracking, and it is
        /// what IsTrackingViewState reports.
        /// </summary>
        private bool _trackingState;
        /// <summary>
        /// Caches the handler list built by ClientDefinition. An empty value means it has not been
        /// built yet, or that the build produced nothing.
        /// </summary>
        private string _uiObject = string.Empty;

        /// <summary>
        /// Every handler property below follows this pattern: the getter returns an empty string
        /// for a missing or empty entry, and the setter stores null for null or empty input, so
        /// callers never see null.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired after the CallbackManager completes a callback action.")]
        public string AfterCallback
        {
            get
            {
                // The cast assumes the bag entry under this key holds a string. Only the setter
                // and LoadViewState put values into the bag.
                string str = (string) this.bag["AfterCallback"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                // An empty assignment is stored as null rather than as an empty string. Reading it
                // back still gives an empty string through the getter.
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["AfterCallback"] = null;
                }
                else
                {
                    this.bag["AfterCallback"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key BeforeCallback.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired before the CallbackManager initiates a callback action.")]
        public string BeforeCallback
        {
            get
            {
                string str = (string) this.bag["BeforeCallback"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["BeforeCallback"] = null;
                }
                else
                {
                    this.bag["BeforeCallback"] = value;
                }
            }
        }

        /// <summary>
        /// Builds the script text for the client object. For example, when GetClientEventsArray
        /// returns x, the result is "new Array(x)"; when it returns an empty string, the result is
        /// "new Array()".
        /// </summary>
        string IJanusClient.ClientDefinition
        {
            get
            {
                // Builds the list only while the cache is empty. Once it holds text, that text is
                // returned on every later read, and handler changes made after that read are not
                // included.
                if (this._uiObject.Length == 0)
                {
                    this._uiObject = JanusClient.GetClientEventsArray(this.bag);
                }
                // A second check is needed because the build itself can return an empty string
                // when no handler is stored.
                if (this._uiObject.Length == 0)
                {
                    return "new Array()";
                }
                return string.Format("new Array({0})", this._uiObject);
            }
        }

        /// <summary>
        /// Returns no identifier, so the layout machinery has no key to tell this object apart.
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

        /// <summary>
        /// Reports that this is a single object, not a collection of items.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key Load.
        /// </summary>
        [System.ComponentModel.Description("Gets or sets the javascript event fired after the PanelManager is completely loaded in client side"), System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true)]
        public string Load
        {
            get
            {
                string str = (string) this.bag["Load"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["Load"] = null;
                }
                else
                {
                    this.bag["Load"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key MouseOutCaption.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired when the mouse is out the panel caption.")]
        public string MouseOutCaption
        {
            get
            {
                string str = (string) this.bag["MouseOutCaption"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["MouseOutCaption"] = null;
                }
                else
                {
                    this.bag["MouseOutCaption"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key MouseOutTab.
        /// </summary>
        [System.ComponentModel.Description("Gets or sets the javascript event fired after the mouse is out a tab strip."), System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue("")]
        public string MouseOutTab
        {
            get
            {
                string str = (string) this.bag["MouseOutTab"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["MouseOutTab"] = null;
                }
                else
                {
                    this.bag["MouseOutTab"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key MouseOverCaption.
        /// </summary>
        [System.ComponentModel.Description("Gets or sets the javascript event fired when the mouse is over the panel caption. "), System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true)]
        public string MouseOverCaption
        {
            get
            {
                string str = (string) this.bag["MouseOverCaption"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["MouseOverCaption"] = null;
                }
                else
                {
                    this.bag["MouseOverCaption"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key MouseOverTab.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired when the mouse is over a tab strip")]
        public string MouseOverTab
        {
            get
            {
                string str = (string) this.bag["MouseOverTab"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["MouseOverTab"] = null;
                }
                else
                {
                    this.bag["MouseOverTab"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key OutlookBarEndResize.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("")]
        public string OutlookBarEndResize
        {
            get
            {
                string str = (string) this.bag["OutlookBarEndResize"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["OutlookBarEndResize"] = null;
                }
                else
                {
                    this.bag["OutlookBarEndResize"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key OutlookBarChanged.
        /// </summary>
        [System.ComponentModel.Description("Gets or sets the javascript event fired after the buttons of the outlook bar are shown or hidden."), System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue("")]
        public string OutlookBarChanged
        {
            get
            {
                string str = (string) this.bag["OutlookBarChanged"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["OutlookBarChanged"] = null;
                }
                else
                {
                    this.bag["OutlookBarChanged"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key OutlookBarStartResize.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("")]
        public string OutlookBarStartResize
        {
            get
            {
                string str = (string) this.bag["OutlookBarStartResize"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["OutlookBarStartResize"] = null;
                }
                else
                {
                    this.bag["OutlookBarStartResize"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key ResizeManager.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired after the manager is resized"), System.ComponentModel.NotifyParentProperty(true)]
        public string ResizeManager
        {
            get
            {
                string str = (string) this.bag["ResizeManager"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["ResizeManager"] = null;
                }
                else
                {
                    this.bag["ResizeManager"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key ResizePanel.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.DefaultValue(""), System.ComponentModel.Description("Gets or sets the javascript event fired after a panel is resized")]
        public string ResizePanel
        {
            get
            {
                string str = (string) this.bag["ResizePanel"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["ResizePanel"] = null;
                }
                else
                {
                    this.bag["ResizePanel"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key SelectedPanelChanged.
        /// </summary>
        [System.ComponentModel.DefaultValue(""), System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.Description("Gets or sets the javascript event fired after SelectedPanel changes in a group panel.")]
        public string SelectedPanelChanged
        {
            get
            {
                string str = (string) this.bag["SelectedPanelChanged"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["SelectedPanelChanged"] = null;
                }
                else
                {
                    this.bag["SelectedPanelChanged"] = value;
                }
            }
        }

        /// <summary>
        /// Same storage pattern as AfterCallback, under the key SelectedPanelChanging.
        /// </summary>
        [System.ComponentModel.NotifyParentProperty(true), System.ComponentModel.Description("Gets or sets the javascript event fired before the SelectedPanel changes in a group panel."), System.ComponentModel.DefaultValue("")]
        public string SelectedPanelChanging
        {
            get
            {
                string str = (string) this.bag["SelectedPanelChanging"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.bag["SelectedPanelChanging"] = null;
                }
                else
                {
                    this.bag["SelectedPanelChanging"] = value;
                }
            }
        }

        /// <summary>
        /// Every member reaches the store through this accessor. Even SaveViewState and
        /// LoadViewState create an empty bag when none exists yet.
        /// </summary>
        private StateBag bag
        {
            get
            {
                if (this._bag == null)
                {
                    this._bag = new StateBag();
                    // When TrackViewState ran before the bag existed, the new bag has to track
                    // from the start. Otherwise values set after creation would be left out of
                    // SaveViewState.
                    if (this._trackingState)
                    {
                        ((IStateManager) this._bag).TrackViewState();
                    }
                }
                return this._bag;
            }
        }

        /// <summary>
        /// Reads each handler by its property name and falls back to an empty string when the
        /// layout has none. That fallback goes through the setter as null, so a handler missing
        /// from the layout is cleared rather than kept.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // The cast assumes GetPropertyValue returns a string or null for the requested string
            // type. The keys are independent, so the order of these assignments does not matter.
            this.AfterCallback = (string)JanusLayoutReader.GetPropertyValue(reader, "AfterCallback", typeof (string), string.Empty);
            this.BeforeCallback = (string)JanusLayoutReader.GetPropertyValue(reader, "BeforeCallback", typeof (string), string.Empty);
            this.Load = (string)JanusLayoutReader.GetPropertyValue(reader, "Load", typeof (string), string.Empty);
            this.MouseOutCaption = (string)JanusLayoutReader.GetPropertyValue(reader, "MouseOutCaption", typeof (string), string.Empty);
            this.MouseOutTab = (string)JanusLayoutReader.GetPropertyValue(reader, "MouseOutTab", typeof (string), string.Empty);
            this.MouseOverCaption = (string)JanusLayoutReader.GetPropertyValue(reader, "MouseOverCaption", typeof (string), string.Empty);
            this.MouseOverTab = (string)JanusLayoutReader.GetPropertyValue(reader, "MouseOverTab", typeof (string), string.Empty);
            this.OutlookBarStartResize = (string)JanusLayoutReader.GetPropertyValue(reader, "OutlookBarStartResize", typeof (string), string.Empty);
            this.OutlookBarChanged = (string)JanusLayoutReader.GetPropertyValue(reader, "OutlookBarChanged", typeof (string), string.Empty);
            this.OutlookBarEndResize = (string)JanusLayoutReader.GetPropertyValue(reader, "OutlookBarEndResize", typeof (string), string.Empty);
            this.ResizeManager = (string)JanusLayoutReader.GetPropertyValue(reader, "ResizeManager", typeof (string), string.Empty);
            this.ResizePanel = (string)JanusLayoutReader.GetPropertyValue(reader, "ResizePanel", typeof (string), string.Empty);
            this.SelectedPanelChanged = (string)JanusLayoutReader.GetPropertyValue(reader, "SelectedPanelChanged", typeof (string), string.Empty);
            this.SelectedPanelChanging = (string)JanusLayoutReader.GetPropertyValue(reader, "SelectedPanelChanging", typeof (string), string.Empty);
        }

        /// <summary>
        /// Writes each non-empty handler under its property name, which is the same name
        /// Deserialize looks up. Empty handlers are left out, and reading the layout back gives
        /// them the empty default.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            // Each getter already turns a missing value into an empty string, so this check only
            // skips handlers that have no value.
            if (!string.IsNullOrEmpty(this.AfterCallback))
            {
                writer.AddValue("AfterCallback", this.AfterCallback);
            }
            if (!string.IsNullOrEmpty(this.BeforeCallback))
            {
                writer.AddValue("BeforeCallback", this.BeforeCallback);
            }
            if (!string.IsNullOrEmpty(this.Load))
            {
                writer.AddValue("Load", this.Load);
            }
            if (!string.IsNullOrEmpty(this.MouseOutCaption))
            {
                writer.AddValue("MouseOutCaption", this.MouseOutCaption);
            }
            if (!string.IsNullOrEmpty(this.MouseOverCaption))
            {
                writer.AddValue("MouseOverCaption", this.MouseOverCaption);
            }
            if (!string.IsNullOrEmpty(this.MouseOutTab))
            {
                writer.AddValue("MouseOutTab", this.MouseOutTab);
            }
            if (!string.IsNullOrEmpty(this.MouseOverTab))
            {
                writer.AddValue("MouseOverTab", this.MouseOverTab);
            }
            if (!string.IsNullOrEmpty(this.OutlookBarChanged))
            {
                writer.AddValue("OutlookBarChanged", this.OutlookBarChanged);
            }
            if (!string.IsNullOrEmpty(this.OutlookBarStartResize))
            {
                writer.AddValue("OutlookBarStartResize", this.OutlookBarStartResize);
            }
            if (!string.IsNullOrEmpty(this.OutlookBarEndResize))
            {
                writer.AddValue("OutlookBarEndResize", this.OutlookBarEndResize);
            }
            if (!string.IsNullOrEmpty(this.ResizeManager))
            {
                writer.AddValue("ResizeManager", this.ResizeManager);
            }
            if (!string.IsNullOrEmpty(this.ResizePanel))
            {
                writer.AddValue("ResizePanel", this.ResizePanel);
            }
            if (!string.IsNullOrEmpty(this.SelectedPanelChanged))
            {
                writer.AddValue("SelectedPanelChanged", this.SelectedPanelChanged);
            }
            if (!string.IsNullOrEmpty(this.SelectedPanelChanging))
            {
                writer.AddValue("SelectedPanelChanging", this.SelectedPanelChanging);
            }
        }

        /// <summary>
        /// Reflects only calls to this object's TrackViewState; the bag's own tracking state is not
        /// consulted.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this._trackingState;
            }
        }

        /// <summary>
        /// Hands back whatever the StateBag saves. Reading the bag here may create an empty one
        /// first.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            return ((IStateManager) this.bag).SaveViewState();
        }

        /// <summary>
        /// Restores into the bag, creating it if needed. The client cache is not reset here, so a
        /// cache already built keeps its earlier text.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            ((IStateManager) this.bag).LoadViewState(state);
        }

        /// <summary>
        /// Turns on change tracking for this object and its bag, so later assignments are recorded
        /// for saving.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            // The flag is set before the bag is touched. A bag the accessor creates now is then
            // already tracking, and the next call covers a bag that existed before.
            this._trackingState = true;
            ((IStateManager) this.bag).TrackViewState();
        }
    }
}
