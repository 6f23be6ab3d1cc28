/*
 * Holds the popup appearance settings of a command owner: three format styles, a set of state
 * styles, a sidebar flag and width, and a visual style. The format and state styles are created
 * lazily on first read and receive this object as their owner, so a change inside them reaches the
 * command owner through IFormatStyleOwner.PropertyChange. Setters, Reset and that callback all go
 * through UpdateForSettingChange. Only non-default values are written to an XML layout, and the
 * defaults used when reading mirror those omission checks. Clone and Combine build detached
 * copies, and Combine layers another object's non-default values over this one's.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.UI.Internal;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
    /// <summary>
    /// Represents the configuration for popups.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UIPopupSettings : IFormatStyleOwner, IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Stays true unless a constructor or a loaded layout clears it; Serialize writes it only
        /// when false.
        /// </summary>
        private bool empty = true;
        /// <summary>
        /// The command owner told to invalidate on any change; it is null for objects made by the
        /// public constructor or by copying, and then changes notify nobody.
        /// </summary>
        internal ICommandOwner _settings;
        private InheritableBoolean sidebarVisible = InheritableBoolean.Default;
        private UIFormatStyle sidebarFormatStyle;
        private UIFormatStyle imageAreaFormatStyle;
        private UIFormatStyle infrequentItemsFormatStyle;
        /// <summary>
        /// The default of 24 is repeated in the DefaultValue attribute, Serialize, Deserialize,
        /// Combine, Reset and ShouldSerialize, and all of them must change together.
        /// </summary>
        private int sidebarWidth = 24;
        private UIStateStyles stateStyles;
        private VisualStyle visualStyle = VisualStyle.Default;

        #region IJanusXmlLayoutsSupport Members
        /// <summary>
        /// Returns no identifier or collection element name and reports no collection, so the
        /// layout system treats these settings as a single nested object.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return null; }
        }

        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get { return null; }
        }

        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
        {
            // Each key missing from the layout falls back to the same default Serialize uses to
            // decide whether to omit it, so a round trip restores the values that were written.
            this.empty = (bool)JanusLayoutReader.GetPropertyValue(reader, "Empty", typeof(bool), true);
            this.imageAreaFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader,
                "ImageAreaFormatStyle", typeof(UIFormatStyle), null);
            this.infrequentItemsFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader,
                "InfrequentItemsFormatStyle", typeof(UIFormatStyle), null);
            this.sidebarFormatStyle = (UIFormatStyle)JanusLayoutReader.GetPropertyValue(reader,
                "SidebarFormatStyle", typeof(UIFormatStyle), null);
            this.sidebarVisible = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader,
                "SidebarVisible", typeof(InheritableBoolean), InheritableBoolean.Default);
            this.sidebarWidth = (int)JanusLayoutReader.GetPropertyValue(reader,
                "SidebarWidth", typeof(int), 24);
            // Clearing the field first makes the StateStyles getter build a fresh UIStateStyles,
            // so a loaded layout fills a new object and keeps no earlier state styles.
            this.stateStyles = null;
            PropertyValue pv = reader["StateStyles"];
            if (pv != null)
                pv.DeserializeObject(this.StateStyles);
            this.visualStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(reader,
                "VisualStyle", typeof(VisualStyle), VisualStyle.Default);
        }

        /// <summary>
        /// Writes only values that differ from their defaults; format styles that were never
        /// created, or are still default, are skipped.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            if (this.imageAreaFormatStyle != null && !this.imageAreaFormatStyle.IsDefault)
                info.AddValue("ImageAreaFormatStyle", this.imageAreaFormatStyle);
            if (this.infrequentItemsFormatStyle != null && !this.infrequentItemsFormatStyle.IsDefault)
                info.AddValue("InfrequentItemsFormatStyle", this.infrequentItemsFormatStyle);
            if (this.sidebarFormatStyle != null && !this.sidebarFormatStyle.IsDefault)
                info.AddValue("SidebarFormatStyle", this.sidebarFormatStyle);
            if (sidebarVisible != InheritableBoolean.Default)
                info.AddValue("SidebarVisible", this.sidebarVisible);
            if (sidebarWidth != 24)
                info.AddValue("SidebarWidth", this.sidebarWidth);
            if (this.stateStyles != null && this.stateStyles.ShouldSerialize())
                info.AddValue("StateStyles", this.StateStyles);
            if (visualStyle != VisualStyle.Default)
                info.AddValue("VisualStyle", this.visualStyle);
            if (!empty)
                info.AddValue("Empty", this.empty);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="UIPopupSettings"/> class.
        /// </summary>
        public UIPopupSettings()
        {
        }

        internal UIPopupSettings(ICommandOwner owner)
            : this(owner, VisualStyle.Default, true)
        {
        }
        /// <summary>
        /// The empty flag and visual style are set only here or by a loaded layout; the public
        /// constructor keeps true and VisualStyle.Default.
        /// </summary>
        internal UIPopupSettings(ICommandOwner owner, VisualStyle style, bool empty)
        {
            this._settings = owner;
            this.empty = empty;
            this.visualStyle = style;
        }

        /// <summary>
        /// Builds a copy with no owner, so changes to the copy notify nothing, and the empty flag
        /// is not copied and stays true.
        /// </summary>
        internal UIPopupSettings(UIPopupSettings baseSettings)
        {
            this._settings = null;
            // Reading these properties on the source creates any styles it had not yet created, so
            // copying can add objects to the source as well.
            this.imageAreaFormatStyle = new UIFormatStyle(baseSettings.ImageAreaFormatStyle);
            this.infrequentItemsFormatStyle = new UIFormatStyle(baseSettings.InfrequentItemsFormatStyle);
            this.sidebarFormatStyle = new UIFormatStyle(baseSettings.SidebarFormatStyle);
            this.sidebarVisible = baseSettings.sidebarVisible;
            this.sidebarWidth = baseSettings.sidebarWidth;
            this.stateStyles = new UIStateStyles(baseSettings.StateStyles);
            this.visualStyle = baseSettings.visualStyle;
        }

        /// <summary>
        /// Returns a detached copy made by the copy constructor.
        /// </summary>
        internal UIPopupSettings Clone()
        {
            UIPopupSettings g = new UIPopupSettings(this);
            return g;
        }

        /// <summary>
        /// Starts from a copy of this object and overrides each field where the other object holds
        /// a non-default value. For example, if this width is 30, another width of 24 leaves 30,
        /// while 40 replaces it. A width of exactly 24 in the other object can never override.
        /// </summary>
        internal UIPopupSettings Combine(UIPopupSettings other, UIStateStyles styles)
        {

            UIPopupSettings g = new UIPopupSettings(this);
            // Reading the other object's format style creates it there if it was null; ApplyTo
            // decides how the two styles combine.
            if (!other.ImageAreaFormatStyle.IsDefault)
                g.imageAreaFormatStyle = g.ImageAreaFormatStyle.ApplyTo(other.ImageAreaFormatStyle);

            if (!other.InfrequentItemsFormatStyle.IsDefault)
                g.infrequentItemsFormatStyle = g.InfrequentItemsFormatStyle.ApplyTo(other.InfrequentItemsFormatStyle);

            if (!other.SidebarFormatStyle.IsDefault)
                g.sidebarFormatStyle = g.sidebarFormatStyle.ApplyTo(other.SidebarFormatStyle);

            // The field is tested but CurrentVisualStyle is assigned; both hold the same value.
            if (other.visualStyle != VisualStyle.Default)
                g.visualStyle = other.CurrentVisualStyle;

            if (other.SidebarVisible != InheritableBoolean.Default)
                g.sidebarVisible = other.SidebarVisible;

            if (other.sidebarWidth != 24)
                g.sidebarWidth = other.sidebarWidth;

            // The merge is applied to the copy's state styles, not to this object's.
            if (styles != null)
                g.stateStyles = g.StateStyles.Merge(styles);
            // The copy constructor has already created this field, and the other object's state
            // styles are merged after the styles argument, so this order is kept.
            g.stateStyles = g.stateStyles.Merge(other.StateStyles);

            return g;
        }


        /// <summary>
        /// Raises an invalidation only when the value actually changes, so assigning the same value
        /// does no redraw work.
        /// </summary>
        [
        DefaultValue(InheritableBoolean.Default),
        Description("Specifies whether a custom bar is displayed on the left side of the popup window.")
        ]
        public InheritableBoolean SidebarVisible
        {
            get { return sidebarVisible; }
            set
            {
                if (sidebarVisible != value)
                {
                    sidebarVisible = value;
                    UpdateForSettingChange();
                }
            }
        }

        /// <summary>
        /// The getter is the only way to reach this style, and the designer serializes its contents
        /// instead of replacing the object.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("The format style properties used to draw the custom bar on the left side.")]
        public UIFormatStyle SidebarFormatStyle
        {
            get
            {
                if (sidebarFormatStyle == null)
                    sidebarFormatStyle = new UIFormatStyle(this);
                return sidebarFormatStyle;
            }
        }

        /// <summary>
        /// Represents the format style properties used to draw the background of the area where the images and checkboxes are displayed.
        /// </summary>
        [
        Description("Represents the format style properties used to draw the background of the area where the images and checkboxes are displayed."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public UIFormatStyle ImageAreaFormatStyle
        {
            get
            {
                if (imageAreaFormatStyle == null)
                    imageAreaFormatStyle = new UIFormatStyle(this);
                return imageAreaFormatStyle;
            }
        }

        [Description("The format style properties used to draw the commands that are not frequently used.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public UIFormatStyle InfrequentItemsFormatStyle
        {
            get
            {
                if (infrequentItemsFormatStyle == null)
                    infrequentItemsFormatStyle = new UIFormatStyle(this);
                return infrequentItemsFormatStyle;
            }
            // Unlike the other two format styles, this one can be replaced. The new style is not
            // given this object as owner here, and a null value makes the next read create a fresh
            // default style.
            set
            {
                if (infrequentItemsFormatStyle != value)
                {
                    infrequentItemsFormatStyle = value;
                    UpdateForSettingChange();
                }
            }
        }

        [
        Description("The width of the custom bar that will be displayed on the left of the popup window."),
        DefaultValue(24)
        ]
        public int SidebarWidth
        {
            get { return sidebarWidth; }
            set
            {
                if (sidebarWidth != value)
                {
                    sidebarWidth = value;
                    UpdateForSettingChange();
                }
            }
        }

        /// <summary>
        /// Represents the object that holds the format styles used to draw the commands in their different states.
        /// </summary>
        [
        Description("Represents the object that holds the format styles used to draw the commands in their different states."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public UIStateStyles StateStyles
        {
            // Created with this object as owner the first time it is read, so its changes reach
            // PropertyChange.
            get
            {
                if (stateStyles == null)
                    stateStyles = new UIStateStyles(this);
                return stateStyles;
            }
        }

        internal VisualStyle CurrentVisualStyle
        {
            get { return this.visualStyle; }
            set { this.visualStyle = value; }
        }

        // The popup menu frees the brushes its paint pass made from these styles (cqh), as ctw does for one style.
        internal void cqh()
        {
            // Only styles that were already created are released; going through the properties
            // here would create new objects just to dispose them.
            if (this.imageAreaFormatStyle != null)
                this.imageAreaFormatStyle.DisposeInternal();
            if (this.infrequentItemsFormatStyle != null)
                this.infrequentItemsFormatStyle.DisposeInternal();
            if (this.sidebarFormatStyle != null)
                this.sidebarFormatStyle.DisposeInternal();
            if (this.stateStyles != null)
                this.stateStyles.Dispose();
        }

        /// <summary>
        /// Resets the properties to their defaults values.
        /// </summary>
        public void Reset()
        {
            // Clearing the lazy fields makes the next read create fresh default styles. The visual
            // style and the empty flag are left unchanged, and one invalidation covers all the
            // resets.
            imageAreaFormatStyle = null;
            infrequentItemsFormatStyle = null;
            sidebarFormatStyle = null;
            sidebarVisible = InheritableBoolean.Default;
            sidebarWidth = 24;
            stateStyles = null;

            UpdateForSettingChange();
        }

        /// <summary>
        /// Resets the properties to their defaults for the visual style given.
        /// </summary>
        internal void Reset(VisualStyle style)
        {
            // The visual style is set before the reset, so the invalidation raised inside Reset
            // already sees the new style.
            this.visualStyle = style;
            Reset();
        }

        /// <summary>
        /// Tells whether any of the properties has a different value than the default.
        /// </summary>
        /// <returns>True if at least one property has a different value than the default.</returns>
        public bool ShouldSerialize()
        {
            // Checks the same conditions Serialize uses to write values, except that the visual
            // style and the empty flag are not considered.
            if (this.imageAreaFormatStyle != null && !this.imageAreaFormatStyle.IsDefault)
                return true;
            if (this.infrequentItemsFormatStyle != null && !this.infrequentItemsFormatStyle.IsDefault)
                return true;
            if (this.sidebarFormatStyle != null && !this.sidebarFormatStyle.IsDefault)
                return true;
            if (sidebarVisible != InheritableBoolean.Default)
                return true;
            if (sidebarWidth != 24)
                return true;
            if (this.stateStyles != null && this.stateStyles.ShouldSerialize())
                return true;
            return false;
        }

        /// <summary>
        /// This is the single path from any setting change to the owner; with no owner it does
        /// nothing.
        /// </summary>
        private void UpdateForSettingChange()
        {
            if (_settings != null)
                _settings.OnInvalidateCommand();
        }

        #region IFormatStyleOwner Members
        /// <summary>
        /// Provides no control as owner to the styles that belong to this object.
        /// </summary>
        Control IFormatStyleOwner.Owner
        {
            get { return null; }
        }

        /// <summary>
        /// Changes inside owned format or state styles arrive here and are passed on to the command
        /// owner as an invalidation.
        /// </summary>
        void IFormatStyleOwner.PropertyChange()
        {
            UpdateForSettingChange();
        }

        #endregion
    }
}
