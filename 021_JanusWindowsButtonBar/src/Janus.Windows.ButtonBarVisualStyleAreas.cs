/*
 * Holds the visual style chosen for four areas of a ButtonBar: background, groups, items and
 * border. Each setter stores only a changed value and asks the owning bar to repaint just that
 * area. Serialize writes only values other than Default under fixed names, and Deserialize reads
 * all four back with Default as the fallback, so a round trip restores the same settings.
 * ShouldSerialize makes the same four checks as Serialize.
 */
using Janus.Windows.Common.Layouts;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.ButtonBar
{
	/// <summary>
	/// Defines the visual settings of the controls individual elements.
	/// </summary>
	[Localizable(true)]
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
    public class ButtonBarVisualStyleAreas : IJanusXmlLayoutsSupport
	{
		#region Fields

		/// <summary>
		/// Set by the internal constructor; OnChanged checks it for null before refreshing.
		/// </summary>
		private ButtonBar buttonBar;
        private VisualStyle backgroundStyle;
        private VisualStyle groupsStyle;
        private VisualStyle itemsStyle;
        private VisualStyle borderBackgroundStyle;
      
		#endregion
		
		#region IJanusXmlLayoutsSupport

		string IJanusXmlLayoutsSupport.Identifier
		{
			// An empty identifier, IsCollection false and no element name mark this as a single
			// nested object in the layout.
			get { return ""; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false; }
		}

		string IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null; }
		}

		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
		{
            // Fields are set directly rather than through the properties, so loading a layout does
            // not trigger a refresh per area.
            backgroundStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "BackgroundStyle", typeof(VisualStyle), VisualStyle.Default);
            // The border style is stored under the name "ControlBorderStyle", matching the public
            // property, and Serialize writes it under the same name.
            borderBackgroundStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "ControlBorderStyle", typeof(VisualStyle), VisualStyle.Default);
            groupsStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "GroupsStyle", typeof(VisualStyle), VisualStyle.Default);
            itemsStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "ItemsStyle", typeof(VisualStyle), VisualStyle.Default);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
            // Default values are left out; Deserialize falls back to Default for any name that is
            // missing.
            if( this.backgroundStyle != VisualStyle.Default )
                info.AddValue( "BackgroundStyle", this.backgroundStyle );
            if( this.ControlBorderStyle != VisualStyle.Default)
                info.AddValue( "ControlBorderStyle", this.borderBackgroundStyle );
            if( this.groupsStyle != VisualStyle.Default)
                info.AddValue( "GroupsStyle", this.groupsStyle );
            if( this.itemsStyle != VisualStyle.Default )
                info.AddValue( "ItemsStyle", this.itemsStyle );
		}

		internal bool ShouldSerialize()
		{
            // Returns true as soon as one area differs from Default, the same condition under
            // which Serialize writes a value.
            if (this.backgroundStyle != VisualStyle.Default)
                return true;
            if (this.ControlBorderStyle != VisualStyle.Default)
                return true;
            if (this.groupsStyle != VisualStyle.Default)
                return true;
            if (this.itemsStyle != VisualStyle.Default)
                return true;

            return false;
		}
		#endregion
		
		#region Constructor
		
		internal ButtonBarVisualStyleAreas(ButtonBar buttonBar)
		{
            this.buttonBar = buttonBar;
		}

		#endregion

		#region Properties
		/// <summary>
		/// Defines the style for the background of the bar.
		/// </summary>
		[Description("Specifies the style for the background of the ButtonBar control.")]
        [DefaultValue(VisualStyle.Default)]
        public VisualStyle BackgroundStyle
		{
			get { return this.backgroundStyle; }
			set
			{
				// Assigning the current value does nothing, so no repaint is requested.
				if (this.backgroundStyle != value)
				{
					this.backgroundStyle = value;
                    OnChanged(ThemedArea.Background);
				}
			}
		}

        /// <summary>
        /// Defines the style for the groups of the bar.
        /// </summary>
		[DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the groups items in the ButtonBar control.")]
        public VisualStyle GroupsStyle
		{
			get { return this.groupsStyle; }
			set
			{
				if (this.groupsStyle != value)
				{
					this.groupsStyle = value;
                    OnChanged(ThemedArea.Groups);
				}
			}
		}

        /// <summary>
        /// Defines the style for the items of the bar.
        /// </summary>
        [DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the grid items in the ButtonBar control.")]
        public VisualStyle ItemsStyle
		{
			get { return this.itemsStyle; }
			set
			{
				if (this.itemsStyle != value)
				{
					this.itemsStyle = value;
                    OnChanged(ThemedArea.Items);
				}
			}
		}

        /// <summary>
        /// Defines the style for the border of the bar.
        /// </summary>
		[DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the border of the ButtonBar control.")]
        public VisualStyle ControlBorderStyle
		{
			get { return this.borderBackgroundStyle; }
			set
			{
				if (this.borderBackgroundStyle != value)
				{
					this.borderBackgroundStyle = value;
                    OnChanged(ThemedArea.Border);
				}
			}
		}

        #endregion
		
		#region Methods
        
        /// <summary>
        /// Refreshes the given area of the owning bar.
        /// </summary>
        internal void OnChanged(ThemedArea area)
        {
            // Without an owning bar the change is only stored.
            if (buttonBar != null)
            {
                buttonBar.Refresh(area);
            }
        }
		#endregion
	}
}
