/*
 * Holds one VisualStyle override for each of six TimeLine areas and saves them through the Janus
 * XML layout interface. Each property setter stores a changed value and calls InvalidateStyle,
 * which passes the matching ThemedArea to the owning ScrollableBase so that only that area is
 * restyled. Serialize and ShouldSerialize both skip fields equal to default(VisualStyle).
 * Deserialize assigns the fields directly and falls back to VisualStyle.Default for absent keys,
 * so loading a layout invalidates nothing.
 */
using System.ComponentModel;
using Janus.Windows.Common.Layouts;
using Janus.Windows.TimeLine;

namespace Janus.Windows.TimeLine
{
    [Localizable(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TimeLineVisualStyleAreas : IJanusXmlLayoutsSupport
    {
        /// <summary>
        /// Receives area invalidations; when it is null, the setters only store the new value.
        /// </summary>
        private ScrollableBase _owner;
        private VisualStyle groupRowsStyle_;
        private VisualStyle rowHeaderStyle_;
        private VisualStyle upperTierScaleStyle_;
        /// <summary>
        /// Backs BottomTierScaleStyle; its layout key uses the same spelling, so changing the key
        /// string would leave layouts written with the current key unread.
        /// </summary>
        private VisualStyle bottomuppertierScaleStyle_;
        private VisualStyle dropDownCalendarStyle_;
        private VisualStyle controlBorderStyle_;

        /// <summary>
        /// Fixed identifier reported to the layout code; IsCollection returning false and a null
        /// CollectionElementName mark this as a single object rather than a list.
        /// </summary>
        string IJanusXmlLayoutsSupport.Identifier
        {
            get { return "tmLineStyleAreas"; }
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
            // Each read falls back to VisualStyle.Default when its key is absent. The fields are
            // set directly rather than through the properties, so no InvalidateStyle call happens
            // while loading.
            bottomuppertierScaleStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "bottomuppertierScaleStyle", typeof(VisualStyle), VisualStyle.Default);
            controlBorderStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "controlBorderStyle", typeof(VisualStyle), VisualStyle.Default);
            dropDownCalendarStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "dropDownCalendarStyle", typeof(VisualStyle), VisualStyle.Default);
            groupRowsStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "groupRowsStyle", typeof(VisualStyle), VisualStyle.Default);
            rowHeaderStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "rowHeaderStyle", typeof(VisualStyle), VisualStyle.Default);
            upperTierScaleStyle_ = (VisualStyle)JanusLayoutReader.GetPropertyValue(info, "upperTierScaleStyle", typeof(VisualStyle), VisualStyle.Default);
        }

        void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
        {
            // Only values that differ from default(VisualStyle) are written, using the same tests
            // as ShouldSerialize, so areas left at the default add no entries.
            if (bottomuppertierScaleStyle_ != default(VisualStyle))
                info.AddValue("bottomuppertierScaleStyle", bottomuppertierScaleStyle_);
            if (controlBorderStyle_ != default(VisualStyle))
                info.AddValue("controlBorderStyle", controlBorderStyle_);
            if (dropDownCalendarStyle_ != default(VisualStyle))
                info.AddValue("dropDownCalendarStyle", dropDownCalendarStyle_);
            if (groupRowsStyle_ != default(VisualStyle))
                info.AddValue("groupRowsStyle", groupRowsStyle_);
            if (rowHeaderStyle_ != default(VisualStyle))
                info.AddValue("rowHeaderStyle", rowHeaderStyle_);
            if (upperTierScaleStyle_ != default(VisualStyle))
                info.AddValue("upperTierScaleStyle", upperTierScaleStyle_);
        }

        /// <summary>
        /// Runs the same six tests as Serialize, so it returns true exactly when Serialize would
        /// write at least one value.
        /// </summary>
        internal bool ShouldSerialize()
        {
            if (bottomuppertierScaleStyle_ != default(VisualStyle)) return true;
            if (controlBorderStyle_ != default(VisualStyle)) return true;
            if (dropDownCalendarStyle_ != default(VisualStyle)) return true;
            if (groupRowsStyle_ != default(VisualStyle)) return true;
            if (rowHeaderStyle_ != default(VisualStyle)) return true;
            if (upperTierScaleStyle_ != default(VisualStyle)) return true;
            return false;
        }

        // Every area follows the control's VisualStyle again.
        internal void Reset()
        {
            // Goes through the setters, so each area that actually changes raises its own
            // InvalidateStyle call; areas already at Default cause no repaint.
            this.GroupRowsStyle = VisualStyle.Default;
            this.RowHeaderStyle = VisualStyle.Default;
            this.UpperTierScaleStyle = VisualStyle.Default;
            this.BottomTierScaleStyle = VisualStyle.Default;
            this.DropDownCalendarStyle = VisualStyle.Default;
            this.ControlBorderStyle = VisualStyle.Default;
        }

        /// <summary>
        /// The owner is assigned only here, so every later invalidation goes to this same object.
        /// </summary>
        internal TimeLineVisualStyleAreas(ScrollableBase owner)
        {
            _owner = owner;
        }

        #region Properties

        [Description("Specifies the style for the group rows in the TimeLine control.")]
        [DefaultValue(VisualStyle.Default)]
        public VisualStyle GroupRowsStyle
        {
            get { return this.groupRowsStyle_; }
            set
            {
                // Equal values are ignored, so assigning the current style never triggers a
                // repaint; the other five properties follow the same pattern, each with its own
                // ThemedArea.
                if (this.groupRowsStyle_ != value)
                {
                    this.groupRowsStyle_ = value;
                    InvalidateStyle(ThemedArea.GroupRows);
                }
            }
        }

        [DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the row headers in the TimeLine control.")]
        public VisualStyle RowHeaderStyle
        {
            get { return this.rowHeaderStyle_; }
            set
            {
                if (this.rowHeaderStyle_ != value)
                {
                    this.rowHeaderStyle_ = value;
                    InvalidateStyle(ThemedArea.RowHeader);
                }
            }
        }

        [DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the upper and middle tiers scale in the TimeLine control.")]
        public VisualStyle UpperTierScaleStyle
        {
            get { return this.upperTierScaleStyle_; }
            set
            {
                if (this.upperTierScaleStyle_ != value)
                {
                    this.upperTierScaleStyle_ = value;
                    InvalidateStyle(ThemedArea.UpperTierScale);
                }
            }
        }

        [Description("Specifies the style for the bottom tier scale in the TimeLine control.")]
        [DefaultValue(VisualStyle.Default)]
        public VisualStyle BottomTierScaleStyle
        {
            get { return this.bottomuppertierScaleStyle_; }
            set
            {
                if (this.bottomuppertierScaleStyle_ != value)
                {
                    // Stored in bottomuppertierScaleStyle_ and reported as
                    // ThemedArea.LowerTierScale.
                    this.bottomuppertierScaleStyle_ = value;
                    InvalidateStyle(ThemedArea.LowerTierScale);
                }
            }
        }

        [Description("Specifies the style for the drop down calendar of the TimeLine control.")]
        [DefaultValue(VisualStyle.Default)]
        public VisualStyle DropDownCalendarStyle
        {
            get { return this.dropDownCalendarStyle_; }
            set
            {
                if (this.dropDownCalendarStyle_ != value)
                {
                    this.dropDownCalendarStyle_ = value;
                    InvalidateStyle(ThemedArea.DropDownCalendar);
                }
            }
        }

        [DefaultValue(VisualStyle.Default)]
        [Description("Specifies the style for the border of the TimeLine control.")]
        public VisualStyle ControlBorderStyle
        {
            get { return this.controlBorderStyle_; }
            set
            {
                if (this.controlBorderStyle_ != value)
                {
                    this.controlBorderStyle_ = value;
                    InvalidateStyle(ThemedArea.Border);
                }
            }
        }

        #endregion

        /// <summary>
        /// Every property change reaches the owner through this method; the null check lets the
        /// object work without an owner.
        /// </summary>
        internal void InvalidateStyle(ThemedArea area)
        {
            if (_owner != null)
                _owner.InvalidateAreasStyle(area);
        }
    }
}
