/*
 * Holds the client-side script handlers that run before and after callback actions and on load.
 * They are kept in a StateBag that is created on first use and takes part in page state through
 * IStateManager. JanusClient.GetClientEventsArray reads the same bag to build the client
 * definition. That result is wrapped in braces, or replaced by the literal null when it is empty.
 */
namespace Janus.Web.UI.Callback
{
    using Janus.Web.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Web.UI;

    public class UICallbackClientEvents : IJanusClient, IStateManager
    {
        private bool _isTrackingViewState;
        private StateBag _viewState;
        /// <summary>
        /// Caches the generated definition. An empty value means it has not been built yet or the
        /// build produced nothing.
        /// </summary>
        private string _clientDefinition = string.Empty;

        #region ClientEvents Object - Constructor
        public UICallbackClientEvents()
        {
        }
        #endregion

        /// <summary>
        /// Created on demand, and set to track immediately if TrackViewState was already called, so
        /// handlers assigned later are saved.
        /// </summary>
        private StateBag ViewState {
            get {
                if (this._viewState == null) {
                    this._viewState = new StateBag();
                    if (this._isTrackingViewState) {
                        ((IStateManager) this._viewState).TrackViewState();
                    }
                }
                return this._viewState;
            }
        }

        #region ClientEvents Implementation - Interface
        /// <summary>
        /// Rebuilds while the cached text is empty, so an empty result is retried on every read.
        /// Once the text is non-empty, later reads return it as is. A built definition x becomes
        /// {x}, and with no content the script literal null is returned.
        /// </summary>
        string IJanusClient.ClientDefinition {
            get {
                if (this._clientDefinition.Length == 0) {
                    this._clientDefinition = JanusClient.GetClientEventsArray(this.ViewState);
                }
                if (this._clientDefinition.Length == 0) {
                    return "null";
                }
                return string.Format("{{{0}}}", this._clientDefinition);
            }
        }
        #endregion

        #region ClientEvents Properties - Public
        [NotifyParentProperty(true), Description("Gets or sets the javascript event fired after the CallbackManager completes a callback action."), DefaultValue("")]
        public string AfterCallback {
            get {
                // Null and empty both read as string.Empty, so callers never receive null.
                string str = (string) this.ViewState["AfterCallback"];
                if (!string.IsNullOrEmpty(str)) {
                    return str;
                }
                return string.Empty;
            }
            set {
                // Null or empty removes the key instead of storing it, which keeps unset handlers
                // out of saved state.
                if (string.IsNullOrEmpty(value)) {
                    this.ViewState["AfterCallback"] = null;
                }
                else {
                    this.ViewState["AfterCallback"] = value;
                }
            }
        }

        [Description("Gets or sets the javascript event fired before the CallbackManager initiates a callback action."), DefaultValue(""), NotifyParentProperty(true)]
        public string BeforeCallback {
            get {
                string str = (string) this.ViewState["BeforeCallback"];
                if (!string.IsNullOrEmpty(str)) {
                    return str;
                }
                return string.Empty;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    this.ViewState["BeforeCallback"] = null;
                }
                else {
                    this.ViewState["BeforeCallback"] = value;
                }
            }
        }

        [DefaultValue(""), NotifyParentProperty(true), Description("Gets or sets the javascript event fired after the PanelManager is completely loaded in client side.")]
        public string Load {
            get {
                string str = (string) this.ViewState["Load"];
                if (!string.IsNullOrEmpty(str)) {
                    return str;
                }
                return string.Empty;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    this.ViewState["Load"] = null;
                }
                else {
                    this.ViewState["Load"] = value;
                }
            }
        }
        #endregion

        #region IStateManager - Interface 
        /// <summary>
        /// Forwards tracking to an existing bag. Otherwise the flag applies when the ViewState
        /// getter creates one.
        /// </summary>
        void IStateManager.TrackViewState() {
            this._isTrackingViewState = true;
            if (this._viewState != null) {
                ((IStateManager) this._viewState).TrackViewState();
            }
        }

        bool IStateManager.IsTrackingViewState {
            get {
                return this._isTrackingViewState;
            }
        }

        /// <summary>
        /// A null state is ignored. Otherwise the bag is created if needed, following the tracking
        /// flag, and then loaded.
        /// </summary>
        void IStateManager.LoadViewState(object state) {
            if (state != null) {
                ((IStateManager) this.ViewState).LoadViewState(state);
            }
        }

        /// <summary>
        /// Returns null when the bag was never created.
        /// </summary>
        object IStateManager.SaveViewState() {
            object obj2 = null;
            if (this._viewState != null) {
                obj2 = ((IStateManager) this._viewState).SaveViewState();
            }
            return obj2;
        }
        #endregion
    }
}
