/*
 * Holds per-area visual style overrides for an explorer bar: background, border, group headers,
 * items, hover item and selected item. Each setter compares the new value with the stored one and,
 * only on a change, tells the owning bar which area changed through OnAreaStyleChanged. Layout
 * persistence writes only values other than VisualStyle.Default, and reading falls back to Default
 * for any missing key, so all six values survive a round trip. ShouldSerialize reports whether any
 * of the six differs from Default. The expandable type converter lets a property grid show them as
 * nested properties.
 */
using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using Janus.Windows.Common;

namespace Janus.Windows.ExplorerBar
{
    /// <summary>
    /// Specifies the ExplorerBar Visual Style by area.
    /// </summary>
    [ TypeConverter( "System.ComponentModel.ExpandableObjectConverter" ) ]
    [ Localizable( true ) ]
    public class ExplorerBarVisualStyleAreas : IJanusXmlLayoutsSupport
    {
        #region Serialization Implementation

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Gets if the object is a collection.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get
            {
                // Serialized as a single object, which is why CollectionElementName returns null.
                return false;
            }
        }

        /// <summary>
        /// Gets the element name for the collection.
        /// </summary>
        string IJanusXmlLayoutsSupport.CollectionElementName
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Assigns the fields directly rather than through the setters, so loading a layout sends
        /// no OnAreaStyleChanged notifications to the bar. Every missing key becomes Default.
        /// </summary>
        void IJanusXmlLayoutsSupport.Deserialize( JanusLayoutReader info )
        {
            this.backgroundStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "BackgroundStyle", typeof( VisualStyle ), VisualStyle.Default );
            this.borderStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "BorderStyle", typeof( VisualStyle ), VisualStyle.Default );

            this.groupHeaderStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "GroupHeaderStyle", typeof( VisualStyle ), VisualStyle.Default );
            this.itemsStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "ItemsStyle", typeof( VisualStyle ), VisualStyle.Default );
            this.hoverItemStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "HoverItemStyle", typeof( VisualStyle ), VisualStyle.Default );
            this.selectedItemStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "SelectedItemStyle", typeof( VisualStyle ), VisualStyle.Default );
        }

        void IJanusXmlLayoutsSupport.Serialize( JanusLayoutWriter info )
        {
            // Each value equal to Default is omitted, matching the Default fallback in
            // Deserialize; an object with all defaults writes nothing.
            if ( this.backgroundStyle != VisualStyle.Default )
                info.AddValue( "BackgroundStyle", this.backgroundStyle );
            if ( this.borderStyle != VisualStyle.Default )
                info.AddValue( "BorderStyle", this.borderStyle );
            if (this.groupHeaderStyle != VisualStyle.Default)
                info.AddValue("GroupHeaderStyle", this.groupHeaderStyle);
            if (this.itemsStyle != VisualStyle.Default)
                info.AddValue("ItemsStyle", this.itemsStyle);
            if (this.hoverItemStyle != VisualStyle.Default)
                info.AddValue("HoverItemStyle", this.hoverItemStyle);
            if (this.selectedItemStyle != VisualStyle.Default)
                info.AddValue("SelectedItemStyle", this.selectedItemStyle);
        }

        #endregion

        /// <summary>
        /// True when any of the six styles differs from Default, which is the same test Serialize
        /// applies to each value.
        /// </summary>
        internal bool ShouldSerialize
        {
            get
            {
                if ( this.backgroundStyle != VisualStyle.Default )
                    return true;
                if ( this.borderStyle != VisualStyle.Default )
                    return true;
                if ( this.groupHeaderStyle != VisualStyle.Default )
                    return true;
                if ( this.itemsStyle != VisualStyle.Default )
                    return true;
                if ( this.hoverItemStyle != VisualStyle.Default )
                    return true;
                if ( this.selectedItemStyle != VisualStyle.Default )
                    return true;
                return false;
            }
        }

        #endregion


        /// <summary>
        /// Owner that receives change notifications; it may be null, and OnAreaStyleChanged checks
        /// for that.
        /// </summary>
        private ExplorerBar explorerBar;
        /// <summary>
        /// Serialization and the DefaultValue attributes treat VisualStyle.Default as the unchanged
        /// state for each of these six fields.
        /// </summary>
        private VisualStyle backgroundStyle;
        private VisualStyle borderStyle;
        private VisualStyle hoverItemStyle;
        private VisualStyle selectedItemStyle;

        private VisualStyle groupHeaderStyle;
        private VisualStyle itemsStyle;
        
        /// <summary>
        /// Created with its owning bar, which is then notified of every effective style change.
        /// </summary>
        internal ExplorerBarVisualStyleAreas( ExplorerBar explorerBar )
        {
            this.explorerBar = explorerBar;
        }

        /// <summary>
        /// Specifies the style for the background of the ExplorerBar control.
        /// </summary>
        [ Description( "Specifies the style for the background of the ExplorerBar control." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle BackgroundStyle
        {
            get
            {
                return this.backgroundStyle;
            }
            set
            {
                // Assigning the current value does nothing, so it triggers no notification and no
                // repaint by the bar.
                if ( this.backgroundStyle != value )
                {
                    this.backgroundStyle = value;
                    // Only the Background area is reported, so the bar can limit its response to
                    // that area.
                    this.OnAreaStyleChanged( ExplorerArea.Background );
                }
            }
        }

        /// <summary>
        /// Specifies the style for the border of the ExplorerBar control.
        /// </summary>
        [ Description( "Specifies the style for the border of the ExplorerBar control." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle BorderStyle
        {
            get
            {
                return this.borderStyle;
            }
            set
            {
                if ( this.borderStyle != value )
                {
                    this.borderStyle = value;
                    // Reports the Border area; the other setters follow the same
                    // compare-then-notify pattern, each with its own area.
                    this.OnAreaStyleChanged( ExplorerArea.Border );
                }
            }
        }

        /// <summary>
        /// Specifies the style for the items in the ExplorerBar control when the mouse is over them.
        /// </summary>
        [ Description( "Specifies the style for the items in the ExplorerBar control when the mouse is over them." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle HoverItemStyle
        {
            get
            {
                return this.hoverItemStyle;
            }
            set
            {
                if ( this.hoverItemStyle != value )
                {
                    this.hoverItemStyle = value;
                    // A hover style change is reported as the HoverItem area, separate from the
                    // plain Items area.
                    this.OnAreaStyleChanged( ExplorerArea.HoverItem );
                }
            }
        }

        /// <summary>
        /// Specifies the style for the selected item in the ExplorerBar control.
        /// </summary>
        [ Description( "Specifies the style for the selected item in the ExplorerBar control." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle SelectedItemStyle
        {
            get
            {
                return this.selectedItemStyle;
            }
            set
            {
                if ( this.selectedItemStyle != value )
                {
                    this.selectedItemStyle = value;
                    // A selected style change is reported as the SelectedItem area.
                    this.OnAreaStyleChanged( ExplorerArea.SelectedItem );
                }
            }
        }
        
        /// <summary>
        /// Specifies the style for the group headers in the ExplorerBar control.
        /// </summary>
        [ Description( "Specifies the style for the group headers in the ExplorerBar control." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle GroupHeaderStyle
        {
            get
            {
                return this.groupHeaderStyle;
            }
            set
            {
                if ( this.groupHeaderStyle != value )
                {
                    this.groupHeaderStyle = value;
                    // A header style change is reported as the GroupHeader area.
                    this.OnAreaStyleChanged( ExplorerArea.GroupHeader );
                }
            }
        }

        /// <summary>
        /// Specifies the style for the items in the ExplorerBar control.
        /// </summary>
        [ Description( "Specifies the style for the items in the ExplorerBar control." ) ]
        [ DefaultValue( VisualStyle.Default ) ]
        public VisualStyle ItemsStyle
        {
            get
            {
                return this.itemsStyle;
            }
            set
            {
                if ( this.itemsStyle != value )
                {
                    this.itemsStyle = value;
                    // An items style change is reported as the Items area, which the container
                    // panels query when choosing a VS2005 background.
                    this.OnAreaStyleChanged( ExplorerArea.Items );
                }
            }
        }
        
        /// <summary>
        /// Forwards the changed area to the bar; without a bar, the new value is only stored.
        /// </summary>
        internal void OnAreaStyleChanged( ExplorerArea area )
        {
            if ( this.explorerBar != null )
                this.explorerBar.OnAreaStyleChanged( area );
        }
    }
}
