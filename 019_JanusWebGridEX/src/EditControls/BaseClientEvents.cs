/*
 * Keeps the names of client-side JavaScript event handlers for an edit control in a StateBag that
 * takes part in page view state. It then renders them as a client definition object. The bag is
 * created on first use. A bag created after TrackViewState has been called starts tracking at
 * once, so later changes are saved. ClientDefinition builds the handler text through
 * JanusClient.GetClientEventsArray. It returns "null" when that text is empty and otherwise wraps
 * the text in braces. ComboBoxClientEvents adds the combo box's events as string properties stored
 * in that bag.
 */
using System;
using System.Web.UI;
using Janus.Web.Common;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Web.GridEX.EditControls
{
    #region Client Event
    public class BaseClientEvents : IStateManager, IJanusClient
    {
        /// <summary>
        /// Stays null until ViewState or LoadViewState with non-null state first needs it. Until
        /// then, nothing is saved.
        /// </summary>
        protected StateBag mViewState;
        /// <summary>
        /// Caches the generated handler text once it is non-empty.
        /// </summary>
        private String mClientEventArray = String.Empty;
        /// <summary>
        /// Set by TrackViewState. It is kept separately so that a bag created later can be put into
        /// tracking mode.
        /// </summary>
        private bool mIsTrackingViewState;

        public BaseClientEvents()
        {
        }

        protected StateBag ViewState
        {
            get
            {
                if (mViewState == null)
                {
                    mViewState = new StateBag();
                    // Without this, values set after tracking began on a late-created bag would
                    // not be marked dirty and would be lost from saved state.
                    if (mIsTrackingViewState)
                    {
                        ((IStateManager)mViewState).TrackViewState();
                    }
                }

                return mViewState;
            }
        }
        #region IStateManager Members

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return mIsTrackingViewState;
            }
        }

        void IStateManager.TrackViewState()
        {
            mIsTrackingViewState = true;
            if (mViewState != null)
            {
                ((IStateManager)mViewState).TrackViewState();
            }
        }

        /// <summary>
        /// Returns null when no bag exists, so an unused event set adds nothing to view state.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            if (mViewState == null)
            {
                return null;
            }

            return ((IStateManager)mViewState).SaveViewState();
        }

        void IStateManager.LoadViewState(object state)
        {
            // A null state returns early so that no empty bag is created.
            if (state == null)
            {
                return;
            }

            ((IStateManager)ViewState).LoadViewState(state);
        }
        #endregion

        #region IJanusClient Members
        string IJanusClient.ClientDefinition
        {
            get {
                // An empty result is not cached, so it is rebuilt on each read until some handler
                // produces text.
                if (mClientEventArray.Length == 0)
                {
                    mClientEventArray = JanusClient.GetClientEventsArray(ViewState);
                }

                if (mClientEventArray.Length == 0)
                {
                    return "null";
                }
                else
                {                     
                    // The doubled braces are literal braces in String.Format, so text X becomes "{
                    // X }".
                    return String.Format("{{ {0} }}", mClientEventArray);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds the combo box's client event handlers: Closed, DroppingDown, Load,
    /// SelectedIndexChanged and SelectedValueChanged.
    /// </summary>
    public class ComboBoxClientEvents : BaseClientEvents
    {
        public ComboBoxClientEvents()
        {
        }

        /// <summary>
        /// Each property stores its handler under a ViewState key equal to the property name. The
        /// getter turns both null and empty into String.Empty, so callers never see null.
        /// </summary>
        [
        DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired when the drop down list is closed.")
        ]
        public string Closed
        {
            get
            {
                String value = (String)ViewState["Closed"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }

                return String.Empty;
            }
            set
            {
                // Empty or null input stores null rather than an empty string, so an unset handler
                // and a cleared one look the same to the getter.
                if (String.IsNullOrEmpty(value))
                {
                    ViewState["Closed"] = null;
                    return;
                }

                ViewState["Closed"] = value;
            }
        }        

        [
        DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired when the drop down list is about to be displayed.")
        ]
        public string DroppingDown
        {
            get
            {
                String value = (String)ViewState["DroppingDown"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }

                return String.Empty;
            }
            set
            {
                // Same rule as Closed: empty input clears the entry.
                if (String.IsNullOrEmpty(value))
                {
                    ViewState["DroppingDown"] = null;
                    return;
                }

                ViewState["DroppingDown"] = value;
            }
        }        

        [
        DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired after the ComboBox is completely loaded in client side.")
        ]
        public string Load
        {
            get
            {
                String value = (String)ViewState["Load"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }

                return String.Empty;
            }
            set
            {
                // Same clearing rule as the other handlers.
                if (String.IsNullOrEmpty(value))
                {
                    ViewState["Load"] = null;
                    return;
                }

                ViewState["Load"] = value;
            }
        }        
                
        [
        DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired after the SelectedIndex is changed.")
        ]
        public string SelectedIndexChanged
        {
            get
            {
                String value = (String)ViewState["SelectedIndexChanged"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }

                return String.Empty;
            }
            set
            {
                // Same clearing rule, under the key "SelectedIndexChanged".
                if (String.IsNullOrEmpty(value))
                {
                    ViewState["SelectedIndexChanged"] = null;
                    return;
                }

                ViewState["SelectedIndexChanged"] = value;
            }
        }        

        [
        DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired after the SelectedValue is changed.")
        ]
        public string SelectedValueChanged
        {
            get
            {
                String value = (String)ViewState["SelectedValueChanged"];
                if (!String.IsNullOrEmpty(value))
                {
                    return value;
                }

                return String.Empty;
            }
            set
            {
                // Same clearing rule, under the key "SelectedValueChanged".
                if (String.IsNullOrEmpty(value))
                {
                    ViewState["SelectedValueChanged"] = null;
                    return;
                }

                ViewState["SelectedValueChanged"] = value;
            }
        }        
    }

    #endregion
}
