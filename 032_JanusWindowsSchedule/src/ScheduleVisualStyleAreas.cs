/*
 * Holds one VisualStyle for each of six schedule areas, each starting as VisualStyle.Default. A
 * setter that changes its value asks the owning ScrollableBase to refresh that area through
 * SetAreaStyleDirty; assigning the current value does nothing. The XML layout support writes only
 * values that differ from Default and reads any missing value back as Default, so a save followed
 * by a load restores the same six settings. ShouldSerialize tells whether anything would be
 * written.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Shown as an expandable group of sub-properties in a property grid, and marked localizable.
    /// </summary>
    [TypeConverter("System.ComponentModel.ExpandableObjectConverter")]
        [Localizable(true)]
        public class ScheduleVisualStyleAreas : IJanusXmlLayoutsSupport
        {
            #region IJanusXmlLayoutsSupport Members
            /// <summary>
            /// Serialized as a single element with an empty identifier; it is not a collection, so
            /// it has no collection element name.
            /// </summary>
            string IJanusXmlLayoutsSupport.Identifier
            {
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
            /// <summary>
            /// Each property falls back to Default when the layout has no entry for it. The names
            /// read here are the ones Serialize writes, so a mismatch would silently load Default.
            /// Fields are assigned directly, bypassing the setters, so loading asks the owner to
            /// refresh no area.
            /// </summary>
            void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader info)
            {
                allDayAreaStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "AllDayAreaStyle", typeof(VisualStyle), VisualStyle.Default);
                appointmentsBorder = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "AppointmentsBorder", typeof(VisualStyle), VisualStyle.Default);
                controlBorderStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "ControlBorderStyle", typeof(VisualStyle), VisualStyle.Default);
                gridLineStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "GridLineStyle", typeof(VisualStyle), VisualStyle.Default);
                headersStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "HeadersStyle", typeof(VisualStyle), VisualStyle.Default);
                timeNavigatorStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "TimeNavigatorStyle", typeof(VisualStyle), VisualStyle.Default);
            }
            /// <summary>
            /// Default values are skipped, which pairs with the fallback in Deserialize. A layout
            /// where all six are Default writes no values.
            /// </summary>
            void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
            {
                if (allDayAreaStyle != VisualStyle.Default)
                    info.AddValue("AllDayAreaStyle", allDayAreaStyle);
                if (appointmentsBorder != VisualStyle.Default)
                    info.AddValue("AppointmentsBorder", appointmentsBorder);
                if (controlBorderStyle != VisualStyle.Default)
                    info.AddValue("ControlBorderStyle", controlBorderStyle);
                if (gridLineStyle != VisualStyle.Default)
                    info.AddValue("GridLineStyle", gridLineStyle);
                if (headersStyle != VisualStyle.Default)
                    info.AddValue("HeadersStyle", headersStyle);
                if (timeNavigatorStyle != VisualStyle.Default)
                    info.AddValue("TimeNavigatorStyle", timeNavigatorStyle);
            }
            #endregion

            #region Private data

            // The owner of the control.
            private ScrollableBase owner;

            // Area styles.
            private VisualStyle headersStyle = VisualStyle.Default;
            /// <summary>
            /// Backing fields for the six public properties; all start at Default, the value that
            /// Serialize leaves out.
            /// </summary>
            private VisualStyle timeNavigatorStyle = VisualStyle.Default;
            private VisualStyle allDayAreaStyle = VisualStyle.Default;

            private VisualStyle gridLineStyle = VisualStyle.Default;
            private VisualStyle controlBorderStyle = VisualStyle.Default;
            private VisualStyle appointmentsBorder = VisualStyle.Default;

            #endregion

            #region Constructor

            /// <summary>
            /// owner may be null; the values are still stored, but SetAreaStyleDirty then asks
            /// nothing to refresh.
            /// </summary>
            internal ScheduleVisualStyleAreas(ScrollableBase owner)
            {
                this.owner = owner;
            }

            #endregion

            #region Methods

            /// <summary>
            /// Returns true as soon as any of the six styles is not Default. This matches exactly
            /// the set of values Serialize would write.
            /// </summary>
            internal bool ShouldSerialize()
            {
                if(allDayAreaStyle != VisualStyle.Default)
                    return true;
                if(appointmentsBorder != VisualStyle.Default)
                    return true;
                if(controlBorderStyle != VisualStyle.Default)
                    return true;
                if(gridLineStyle != VisualStyle.Default)
                    return true;
                if(headersStyle != VisualStyle.Default)
                    return true;
                if(timeNavigatorStyle != VisualStyle.Default)
                    return true;

                return false;
            }

            #endregion

            #region Public properties

            // Headers area style.
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the style for the headers in the Schedule control.")]
            public VisualStyle HeadersStyle
            {
              get { return headersStyle; }
              set
              {
                  // Only a real change invalidates ScheduleArea.Headers. The other five properties
                  // follow the same pattern, each with its own ScheduleArea value.
                  if (headersStyle != value)
                  {
                      headersStyle = value;
                      SetAreaStyleDirty(ScheduleArea.Headers);
                  }
              }
            }


            // Time Navigator area style.
            [Description("Specifies the style for the time bar in the Schedule control.")]
            [DefaultValue(VisualStyle.Default)]
            public VisualStyle TimeNavigatorStyle
            {
              get { return timeNavigatorStyle; }
              set
              {
                  if (timeNavigatorStyle != value)
                  {
                      timeNavigatorStyle = value;
                      SetAreaStyleDirty(ScheduleArea.TimeNavigator);
                  }
              }
            }


            // All Day area style.
            [Description("Specifies the style for the all-day area in the Schedule control.")]
            [DefaultValue(VisualStyle.Default)]
            public VisualStyle AllDayAreaStyle
            {
              get { return allDayAreaStyle; }
              set
              {
                  if (allDayAreaStyle != value)
                  {
                      allDayAreaStyle = value;
                      SetAreaStyleDirty(ScheduleArea.AllDayArea);
                  }
              }
            }


            // Grid Line style.
            [DefaultValue(VisualStyle.Default)]
            [Description("Specifies the style for the grid lines in the Schedule control.")]
            public VisualStyle GridLineStyle
            {
              get { return gridLineStyle; }
              set
              {
                  if (gridLineStyle != value)
                  {
                      gridLineStyle = value;
                      SetAreaStyleDirty(ScheduleArea.GridLine);
                  }
              }
            }


            // Control Border style.
            [Description("Specifies the style for the border of the Schedule control.")]
            [DefaultValue(VisualStyle.Default)]
            public VisualStyle ControlBorderStyle
            {
              get { return controlBorderStyle; }
              set
              {
                  if (controlBorderStyle != value)
                  {
                      controlBorderStyle = value;
                      SetAreaStyleDirty(ScheduleArea.ControlBorder);
                  }
              }
            }


            // Appointments border style.
            [Description("Specifies the style for the border of the appointments in the Schedule control.")]
            [DefaultValue(VisualStyle.Default)]
            public VisualStyle AppointmentsBorder
            {
              get { return appointmentsBorder; }
              set
              {
                  if (appointmentsBorder != value)
                  {
                      appointmentsBorder = value;
                      SetAreaStyleDirty(ScheduleArea.AppointmetsBorder);
                  }
              }
            }

            #endregion


            #region Private methods

            // Asks the owner to refresh the style of the given area.
            internal void SetAreaStyleDirty(ScheduleArea area)
            {
              // Without an owner the new value is kept, but no area refresh is requested.
              if (owner != null)
              {
                  owner.InvalidateAreasStyle(area);
              }
            }

            #endregion
        }
}
