/*
 * Keeps the JavaScript for four command bar client events (click, mouse over, mouse out, load) in
 * a StateBag that is created on first use, so the values survive postbacks through view state. The
 * same values are written to and read from XML layouts: empty ones are skipped on write, and
 * missing ones default to empty on read. For the client definition, the stored attributes are
 * turned once into an events array text and wrapped as a ClientEvents entry. The setters store
 * null for empty input, so only events that have a value reach view state, layouts and the client
 * definition.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using Janus.Windows.Common.Layouts;
using Janus.Web.Common;

namespace Janus.Web.UI.CommandBars
{
    /// <summary>
    /// Encapsulates the client events exposed by the UICommandManager control.
    /// </summary>
    public class UICommandBarClientEvents : IJanusClient, IJanusXmlLayoutsSupport, System.Web.UI.IStateManager
    {
        /// <summary>
        /// Created by the Attributes property on first access, which includes any event getter.
        /// While it is null, SaveViewState returns null.
        /// </summary>
        private System.Web.UI.StateBag attributes;
        /// <summary>
        /// Set by TrackViewState so that a bag created later starts tracking as soon as it is made.
        /// </summary>
        private bool isTrackingViewState;
        /// <summary>
        /// Events array text cached by ClientDefinition; once it is non-empty, later reads return
        /// it as is.
        /// </summary>
        private string clientEventsArray = string.Empty;

        public UICommandBarClientEvents()
        {
        }

        #region IJanusClient Implementation

        /// <summary>
        /// The text is recomputed only while the cache is empty, so an instance with no events asks
        /// again on every read. Example: if the array text is X, the result is ClientEvents:{X},
        /// because the doubled braces in the format string produce literal braces.
        /// </summary>
        string IJanusClient.ClientDefinition
        {
            get
            {
                if (clientEventsArray.Length == 0)
                {
                    clientEventsArray = JanusClient.GetClientEventsArray(this.Attributes);
                }
                if (clientEventsArray.Length == 0)
                {
                    // With no events set, an empty string is returned rather than ClientEvents:{}.
                    return String.Empty;
                }
                return string.Format("ClientEvents:{{{0}}}", clientEventsArray);
            }
        }

        #endregion

        #region IJanusComponent Implementation

        bool System.Web.UI.IStateManager.IsTrackingViewState
        {
            get { return isTrackingViewState; }
        }

        /// <summary>
        /// If tracking has already started, the new bag must track too. Otherwise values set now
        /// would not be marked dirty and would be missing from saved view state.
        /// </summary>
        private System.Web.UI.StateBag Attributes
        {
            get
            {
                if (attributes == null)
                {
                    attributes = new System.Web.UI.StateBag();
                    if (isTrackingViewState)
                    {
                        ((System.Web.UI.IStateManager)attributes).TrackViewState();
                    }
                }
                return attributes;
            }
        }

        /// <summary>
        /// The flag is stored for a bag created later, and a bag that already exists starts
        /// tracking at once.
        /// </summary>
        void System.Web.UI.IStateManager.TrackViewState()
        {
            isTrackingViewState = true;
            if (attributes != null)
                ((System.Web.UI.IStateManager)attributes).TrackViewState();
        }

        /// <summary>
        /// A null state means nothing was saved; otherwise the bag is created if needed and then
        /// loaded.
        /// </summary>
        void System.Web.UI.IStateManager.LoadViewState(object state)
        {
            if (state == null)
                return;

            ((System.Web.UI.IStateManager)this.Attributes).LoadViewState(state);
        }

        /// <summary>
        /// Returns null when no bag was ever created, which matches the null check in
        /// LoadViewState. Otherwise the StateBag saves only its dirty items.
        /// </summary>
        object System.Web.UI.IStateManager.SaveViewState()
        {
            if (attributes == null)
                return null;
            else
                return ((System.Web.UI.IStateManager)attributes).SaveViewState();
        }

        #endregion

        #region Serialization Implementation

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
            get { return false; }
        }

        /// <summary>
        /// Writes only events that have a value, in the order click, mouse out, mouse over, load.
        /// The getters never return null, so the comparison with an empty string covers unset
        /// events.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {

            if (CommandClick != "")
            {
                writer.AddValue("CommandClick", CommandClick);
            }

            if (CommandMouseOut != "")
            {
                writer.AddValue("CommandMouseOut", CommandMouseOut);
            }

            if (CommandMouseOver != "")
            {
                writer.AddValue("CommandMouseOver", CommandMouseOver);
            }

            if (Load != "")
            {
                writer.AddValue("Load", Load);
            }
        }

        /// <summary>
        /// All four events are assigned, each set to empty when absent from the layout, so loading
        /// replaces every value. An empty value clears the entry through the setter.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            CommandClick = (string)JanusLayoutReader.GetPropertyValue(reader, "CommandClick", typeof(string), string.Empty);
            CommandMouseOut = (string)JanusLayoutReader.GetPropertyValue(reader, "CommandMouseOut", typeof(string), string.Empty);
            CommandMouseOver = (string)JanusLayoutReader.GetPropertyValue(reader, "CommandMouseOver", typeof(string), string.Empty);
            Load = (string)JanusLayoutReader.GetPropertyValue(reader, "Load", typeof(string), string.Empty);
        }
        #endregion

        #region Client-Side Events

        /// <summary>
        /// Occurs while the user clicks a command item of the UICommandManager component.
        /// </summary>
        [DefaultValue(""),
         NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired after the user clicks in a UICommand")]
        public string CommandClick
        {
            get
            {
                // The bag holds null for unset events, and the getter turns null or empty into an
                // empty string.
                string s = (string)Attributes["CommandClick"];
                if (!String.IsNullOrEmpty(s))
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                // Empty input is stored as null rather than as an empty string, so the getter and
                // Serialize both treat the event as unset.
                if (String.IsNullOrEmpty(value))
                {
                    Attributes["CommandClick"] = null;
                }
                else
                {
                    Attributes["CommandClick"] = value;
                }
            }
        }

        [DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired when the mouse pointer over one of the commands.")]
        public string CommandMouseOver
        {
            get
            {
                // Same null-to-empty rule as CommandClick, under its own bag key.
                string s = (string)Attributes["CommandMouseOver"];
                if (!String.IsNullOrEmpty(s))
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    Attributes["CommandMouseOver"] = null;
                }
                else
                {
                    Attributes["CommandMouseOver"] = value;
                }
            }
        }

        [NotifyParentProperty(true),
        DefaultValue(""),
        Description("Gets or sets the javascript event fired when the mouse pointer out one of the commands.")]
        public string CommandMouseOut
        {
            get
            {
                // Same null-to-empty rule as CommandClick, under its own bag key.
                string s = (string)Attributes["CommandMouseOut"];
                if (!String.IsNullOrEmpty(s))
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    Attributes["CommandMouseOut"] = null;
                }
                else
                {
                    Attributes["CommandMouseOut"] = value;
                }
            }
        }

        /// <summary>
        /// Occurs after the UICommandManagerit is completely loaded.
        /// </summary>
        [DefaultValue(""),
        NotifyParentProperty(true),
        Description("Gets or sets the javascript event fired after the PanelManager is completely loaded in client side")]
        public string Load
        {
            // The bag key and the layout name used in Serialize and Deserialize are separate
            // literals that match; changing one does not change the others.
            get
            {
                string s = (string)Attributes["Load"];
                if (!String.IsNullOrEmpty(s))
                {
                    return s;
                }
                return string.Empty;
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    Attributes["Load"] = null;
                }
                else
                {
                    Attributes["Load"] = value;
                }
            }
        }

        #endregion
    }

}
