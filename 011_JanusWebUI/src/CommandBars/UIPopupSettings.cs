/*
 * Holds the popup styling for a command manager or a single command: three lazily created style
 * objects that are saved both to page view state and to XML layouts. The internal builder methods
 * combine the manager-wide popup style, the control style and this instance's own style into a new
 * object for rendering. View state tracking is switched on once and passed down to every
 * sub-style, including any created later by the property getters.
 */
namespace Janus.Web.UI.CommandBars
{
    using Janus.Web.Common;
    using Janus.Windows.Common.Layouts;
    using Janus.Web.UI;
    using Janus.Web.UI.Internal;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class UIPopupSettings : ICommandManagerProvider, IJanusXmlLayoutsSupport, IWebControlOwner, IStateManager
    {
        /// <summary>
        /// Owner set by the internal constructor and null after the public one. Only a
        /// UICommandManager or UICommand owner resolves to a manager; any other owner, or none,
        /// makes both resolvers return null.
        /// </summary>
        internal ICommandManagerProvider owner;
        private UIFormatStyle imageAreaFormatStyle;
        private UIFormatStyle popupFormatStyle;
        private UIStateStyles stateStyles;
        private bool isTrackingViewState;

        /// <summary>
        /// Leaves the owner null. The style builders below dereference the resolved manager without
        /// a null check, so they need an owner that resolves.
        /// </summary>
        public UIPopupSettings()
        {
        }

        internal UIPopupSettings(ICommandManagerProvider owner)
        {
            this.owner = owner;
        }

        [Description("Gets the UIFormatStyle used to render the background of the area that where the images and checkboxes are displayed."), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle ImageAreaFormatStyle
        {
            get
            {
                if (this.imageAreaFormatStyle == null)
                {
                    this.imageAreaFormatStyle = new UIFormatStyle(this);
                    // If tracking has already begun, the new style must start tracking as well, or
                    // changes made to it from now on would be missing from saved view state.
                    if (this.isTrackingViewState)
                    {
                        ((IStateManager) this.imageAreaFormatStyle).TrackViewState();
                    }
                }
                return this.imageAreaFormatStyle;
            }
        }

        /// <summary>
        /// Builds the effective image area style in a fixed order. It copies the manager's
        /// PopupSettings style, applies the manager's ControlStyle font through CopyFontFrom, then merges this
        /// instance's own style last. Reading the properties creates empty sub-styles where none
        /// exist. When this object is the manager's own PopupSettings, the copied style and the
        /// merged style are the same object.
        /// </summary>
        internal UIFormatStyle GetMergedImageAreaFormatStyle()
        {
            UIFormatStyle style = new UIFormatStyle(this.GetOwnerCommandManager().PopupSettings.ImageAreaFormatStyle);
            style.CopyFontFrom(this.GetOwnerCommandManager().ControlStyle);
            style.MergeWith(this.ImageAreaFormatStyle);
            return style;
        }

        [Description("Gets the UIFormatStyle used to render the background of the popup area."), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle PopupFormatStyle
        {
            get
            {
                if (this.popupFormatStyle == null)
                {
                    this.popupFormatStyle = new UIFormatStyle(this);
                    if (this.isTrackingViewState)
                    {
                        ((IStateManager) this.popupFormatStyle).TrackViewState();
                    }
                }
                return this.popupFormatStyle;
            }
        }

        /// <summary>
        /// Same three steps as GetMergedImageAreaFormatStyle, but for the popup area style.
        /// </summary>
        internal UIFormatStyle GetMergedPopupFormatStyle()
        {
            UIFormatStyle style = new UIFormatStyle(this.GetOwnerCommandManager().PopupSettings.PopupFormatStyle);
            style.CopyFontFrom(this.GetOwnerCommandManager().ControlStyle);
            style.MergeWith(this.PopupFormatStyle);
            return style;
        }

        [Description("Gets the UIStateStyles that holds the format styles used to render the commands in their different states."), TypeConverter(typeof(ExpandableObjectConverter)), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIStateStyles StateStyles
        {
            get
            {
                if (this.stateStyles == null)
                {
                    this.stateStyles = new UIStateStyles(this);
                    if (this.isTrackingViewState)
                    {
                        ((IStateManager) this.stateStyles).TrackViewState();
                    }
                }
                return this.stateStyles;
            }
        }

        /// <summary>
        /// Same composition for the normal command state, taken from StateStyles.FormatStyle on
        /// both sides.
        /// </summary>
        internal UIFormatStyle GetMergedFormatStyle()
        {
            UIFormatStyle style = new UIFormatStyle(this.GetOwnerCommandManager().PopupSettings.StateStyles.FormatStyle);
            style.CopyFontFrom(this.GetOwnerCommandManager().ControlStyle);
            style.MergeWith(this.StateStyles.FormatStyle);
            return style;
        }

        /// <summary>
        /// Same composition for the hot command state, taken from StateStyles.HotFormatStyle.
        /// </summary>
        internal UIFormatStyle GetMergedHotFormatStyle()
        {
            UIFormatStyle style = new UIFormatStyle(this.GetOwnerCommandManager().PopupSettings.StateStyles.HotFormatStyle);
            style.CopyFontFrom(this.GetOwnerCommandManager().ControlStyle);
            style.MergeWith(this.StateStyles.HotFormatStyle);
            return style;
        }

        /// <summary>
        /// Resolves the owning manager. A manager owner is returned as is, and a command owner is
        /// asked through GetCommandManagerFromCommand.
        /// </summary>
        [SpecialName]
        internal UICommandManager GetOwnerCommandManager()
        {
            if (this.owner == null)
            {
                return null;
            }
            if (this.owner is UICommandManager)
            {
                return (this.owner as UICommandManager);
            }
            if (this.owner is UICommand)
            {
                return (this.owner as UICommand).GetCommandManagerFromCommand();
            }
            return null;
        }

        /// <summary>
        /// Forwards only to sub-styles that already exist and never creates one, so untouched
        /// styles stay null.
        /// </summary>
        internal void SetDirtyViewState()
        {
            if (this.imageAreaFormatStyle != null)
            {
                this.imageAreaFormatStyle.SetDirtyViewStateCore();
            }
            if (this.popupFormatStyle != null)
            {
                this.popupFormatStyle.SetDirtyViewStateCore();
            }
            if (this.stateStyles != null)
            {
                this.stateStyles.SetDirtyViewState();
            }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes only the sub-styles that were created, so an instance whose properties were never
        /// read writes no values.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
        {
            if (this.imageAreaFormatStyle != null)
            {
                writer.AddValue("ImageAreaFormatStyle", this.imageAreaFormatStyle);
            }
            if (this.popupFormatStyle != null)
            {
                writer.AddValue("PopupFormatStyle", this.popupFormatStyle);
            }
            if (this.stateStyles != null)
            {
                writer.AddValue("StateStyles", this.stateStyles);
            }
        }

        /// <summary>
        /// Each key is read on its own. A present value loads into the sub-style, which the
        /// property creates if needed. A missing key sets the field back to null, so styles absent
        /// from the layout return to unset instead of keeping earlier values.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            PropertyValue propertyValue = reader["ImageAreaFormatStyle"];
            if (propertyValue != null)
            {
                propertyValue.DeserializeObject(this.ImageAreaFormatStyle);
            }
            else
            {
                this.imageAreaFormatStyle = null;
            }
            propertyValue = reader["PopupFormatStyle"];
            if (propertyValue != null)
            {
                propertyValue.DeserializeObject(this.PopupFormatStyle);
            }
            else
            {
                this.popupFormatStyle = null;
            }
            propertyValue = reader["StateStyles"];
            if (propertyValue != null)
            {
                propertyValue.DeserializeObject(this.StateStyles);
            }
            else
            {
                this.stateStyles = null;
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

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.isTrackingViewState;
            }
        }

        /// <summary>
        /// Sets the flag before cascading, so sub-styles created later by the getters also start
        /// tracking.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            this.isTrackingViewState = true;
            if (this.imageAreaFormatStyle != null)
            {
                ((IStateManager) this.imageAreaFormatStyle).TrackViewState();
            }
            if (this.popupFormatStyle != null)
            {
                ((IStateManager) this.popupFormatStyle).TrackViewState();
            }
            if (this.stateStyles != null)
            {
                ((IStateManager) this.stateStyles).TrackViewState();
            }
        }

        /// <summary>
        /// Slot order must match SaveViewState: First is the image area style, Second the state
        /// styles and Third the popup style. Empty slots are skipped, and filled slots go through
        /// the properties so the sub-object exists before loading. A null state leaves everything
        /// untouched.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
            {
                Triplet triplet = (Triplet) state;
                if (triplet.First != null)
                {
                    ((IStateManager) this.ImageAreaFormatStyle).LoadViewState(triplet.First);
                }
                if (triplet.Second != null)
                {
                    ((IStateManager) this.StateStyles).LoadViewState(triplet.Second);
                }
                if (triplet.Third != null)
                {
                    ((IStateManager) this.PopupFormatStyle).LoadViewState(triplet.Third);
                }
            }
        }

        /// <summary>
        /// Only created sub-styles contribute. When none of them has anything to save, null is
        /// returned, so the page stores nothing for this object.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            Triplet triplet = new Triplet();
            if (this.imageAreaFormatStyle != null)
            {
                triplet.First = ((IStateManager) this.imageAreaFormatStyle).SaveViewState();
            }
            if (this.stateStyles != null)
            {
                triplet.Second = ((IStateManager) this.stateStyles).SaveViewState();
            }
            if (this.popupFormatStyle != null)
            {
                triplet.Third = ((IStateManager) this.popupFormatStyle).SaveViewState();
            }
            if (((triplet.First == null) && (triplet.Second == null)) && (triplet.Third == null))
            {
                return null;
            }
            return triplet;
        }

        /// <summary>
        /// Resolver behind both explicit interface members. For a command owner it goes through
        /// GetCommandManagerFromCommand, as GetOwnerCommandManager does. A null owner fails both type tests and gives null.
        /// </summary>
        private UICommandManager ResolveCommandManager()
        {
            if (this.owner is UICommandManager)
            {
                return (this.owner as UICommandManager);
            }
            if (this.owner is UICommand)
            {
                return (this.owner as UICommand).GetCommandManagerFromCommand();
            }
            return null;
        }

        UICommandManager ICommandManagerProvider.GetCommandManager()
        {
            return this.ResolveCommandManager();
        }

        /// <summary>
        /// Returns the resolved manager as the control, which is null when the owner does not
        /// resolve.
        /// </summary>
        WebControl IWebControlOwner.Control
        {
            get
            {
                return this.ResolveCommandManager();
            }
        }
    
        // Read by UICommandManager's popup classes.
        private UIFormatStyle popupOverImageFormatStyle;
        private UIFormatStyle popupBackgroundImageFormatStyle;
        private UIFormatStyle popupLabelFormatStyle;

        internal UIFormatStyle PopupOverImageFormatStyle
        {
            get
            {
                if (this.popupOverImageFormatStyle == null)
                {
                    this.popupOverImageFormatStyle = new UIFormatStyle(this);
                }
                return this.popupOverImageFormatStyle;
            }
        }

        internal UIFormatStyle PopupBackgroundImageFormatStyle
        {
            get
            {
                if (this.popupBackgroundImageFormatStyle == null)
                {
                    this.popupBackgroundImageFormatStyle = new UIFormatStyle(this);
                }
                return this.popupBackgroundImageFormatStyle;
            }
        }

        internal UIFormatStyle PopupLabelFormatStyle
        {
            get
            {
                if (this.popupLabelFormatStyle == null)
                {
                    this.popupLabelFormatStyle = new UIFormatStyle(this);
                }
                return this.popupLabelFormatStyle;
            }
        }
}
}
