/*
 * Restores and stores the timeline's display settings inside a named layout. LoadLayoutProperties
 * reads each setting by key from a JanusLayoutReader and falls back to a built-in default when the
 * key is absent. Along the way it passes the date range into dropDownCalendar. SaveLayoutProperties writes a key
 * to a JanusLayoutWriter only when the current value differs from that same default, so a layout
 * holds just the changes. SaveCalendarLayout separately writes the dropDownCalendar object under its own key
 * whenever it is called.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.TimeLine
{
    public partial class TimeLine : ScrollableBase, IFormatStyleOwner, IHourRangeContainer, DropDownOwner, ISupportInitialize, IJanusXmlLayoutsSupport, ITextBoxOwner, ISupportFilterEditor, IPersistComponentSettings
    {
        /// <summary>
        /// Most settings go straight into backing fields; MouseWheelBehavior, VerticalScrollBar and
        /// TimescaleTiers are the only ones assigned through their public properties.
        /// </summary>
        private void LoadLayoutProperties(JanusLayoutReader reader)
        {
            // rowBuildEnabled is cleared before any setting is read and set back to true only on the last
            // line, so it stays false for the whole load and also stays false if a read throws
            // partway through.
            rowBuildEnabled = false;
            acceptsTab = (bool)JanusLayoutReader.GetPropertyValue(reader, "AcceptsTab", typeof(bool), true);
            allowEdit = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowEdit", typeof(bool), true);
            allowItemDrag = (AllowItemDrag)JanusLayoutReader.GetPropertyValue(reader, "AllowItemDrag", typeof(AllowItemDrag), AllowItemDrag.All);
            dropDownNavigator = (bool)JanusLayoutReader.GetPropertyValue(reader, "DropDownNavigator", typeof(bool), true);
            firstDayOfWeek = (DayOfWeek)JanusLayoutReader.GetPropertyValue(reader, "FirstDayOfWeek", typeof(DayOfWeek), DayOfWeek.Sunday);
            hideSelection = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), HideSelection.HighlightInactive);
            imageSource = (ImageSource)JanusLayoutReader.GetPropertyValue(reader, "ImageSource", typeof(ImageSource), ImageSource.ExternalImageList);
            aci = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageKey", typeof(string), string.Empty);
            acj = (string)JanusLayoutReader.GetPropertyValue(reader, "ImageIndex", typeof(string), string.Empty);
            // Default is one month after DateTime.MinValue. The min date is handed to dropDownCalendar before
            // MaxDate is even read, and only when dropDownCalendar is not null.
            minDate = (DateTime)JanusLayoutReader.GetPropertyValue(reader, "MinDate", typeof(DateTime), DateTime.MinValue.AddMonths(1));
            if (dropDownCalendar != null)
            {
                dropDownCalendar.MinDate = minDate;
            }
            // Default is one year before DateTime.MaxValue; the calendar's maximum is reset between this read and the
            // assignment that receives the max date, and that call order is kept.
            maxDate = (DateTime)JanusLayoutReader.GetPropertyValue(reader, "MaxDate", typeof(DateTime), DateTime.MaxValue.AddYears(-1));
            dropDownCalendar.ResetMaxDate();
            dropDownCalendar.MaxDate = maxDate;
            forceDropOnIntervals = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowScrollButtonForVerticalBar", typeof(bool), true);
            MouseWheelBehavior = (MouseWheelBehavior)JanusLayoutReader.GetPropertyValue(reader, "MouseWheelBehavior", typeof(MouseWheelBehavior), MouseWheelBehavior.Automatic);
            VerticalScrollBar = (VerticalScrollBar)JanusLayoutReader.GetPropertyValue(reader, "VerticalScrollBarVisibility", typeof(VerticalScrollBar), VerticalScrollBar.Automatic);
            calendarWeekRule = (CalendarWeekRule)JanusLayoutReader.GetPropertyValue(reader, "WeekRange", typeof(CalendarWeekRule), CalendarWeekRule.FirstDay);
            // Read with a null default, so an absent key leaves showHorizontalGridLines untouched instead of forcing a
            // value; the save side mirrors this by writing showHorizontalGridLines whenever it has a value.
            object propertyValue = JanusLayoutReader.GetPropertyValue(reader, "ShowHorizontalGridLines", typeof(bool), null);
            if (propertyValue != null)
            {
                showHorizontalGridLines = (bool)propertyValue;
            }
            // Both layout-name keys fall back to the literal Current, the same string the save
            // method compares against before writing.
            yearText = (string)JanusLayoutReader.GetPropertyValue(reader, "LayoutName", typeof(string), "Current");
            weekText = (string)JanusLayoutReader.GetPropertyValue(reader, "DefaultLayout", typeof(string), "Current");
            showWeekNumbers = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoSaveDefaultLayout", typeof(bool), false);
            itemLayoutMode = (ItemLayoutMode)JanusLayoutReader.GetPropertyValue(reader, "ItemLayoutMode", typeof(ItemLayoutMode), ItemLayoutMode.NewRowOnOverlap);
            // The numeric defaults read here and below (7, 5000, 120, -1, 20) are the exact
            // literals the save method compares against.
            itemsDurationBarHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemsDurationBarHeight", typeof(int), 7);
            highlightCurrentTime = (bool)JanusLayoutReader.GetPropertyValue(reader, "ItemsAutoSize", typeof(bool), false);
            itemToolTip = (ItemToolTip)JanusLayoutReader.GetPropertyValue(reader, "ItemToolTip", typeof(ItemToolTip), ItemToolTip.UseToolTipText);
            toolTipDelay = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemToolTipDuration", typeof(int), 5000);
            itemSizeMode = (ItemSizeMode)JanusLayoutReader.GetPropertyValue(reader, "ItemSizeMode", typeof(ItemSizeMode), ItemSizeMode.TextBased);
            TimescaleTiers = (TimescaleTiers)JanusLayoutReader.GetPropertyValue(reader, "TimescaleTiers", typeof(TimescaleTiers), TimescaleTiers.TwoTiers);
            // Each tier is rebuilt with a Tahoma 8 font and its own interval (Day, Week and Month
            // for tiers 1 to 3) before any stored data is applied. A layout without a TimescaleN
            // key therefore gets that fresh default tier rather than keeping the previous one.
            bottomTier = new Timescale(this, new Font("Tahoma", 8f), TimeLineInterval.Day);
            PropertyValue tierValue1;
            // The indexer yields null for a missing key; when the key is present, the stored value
            // is deserialized onto the newly built Timescale object.
            if ((tierValue1 = reader["Timescale1"]) != null)
            {
                tierValue1.DeserializeObject(bottomTier);
            }
            middleTier = new Timescale(this, new Font("Tahoma", 8f), TimeLineInterval.Week);
            PropertyValue tierValue2;
            if ((tierValue2 = reader["Timescale2"]) != null)
            {
                tierValue2.DeserializeObject(middleTier);
            }
            topTier = new Timescale(this, new Font("Tahoma", 8f), TimeLineInterval.Month);
            PropertyValue tierValue3;
            if ((tierValue3 = reader["Timescale3"]) != null)
            {
                tierValue3.DeserializeObject(topTier);
            }
            // InvalidateTimescale runs only after all three tiers have been rebuilt and before the work-time
            // settings are read.
            InvalidateTimescale();
            workStartTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(reader, "WorkStartTime", typeof(TimeSpan), new TimeSpan(8, 0, 0));
            workEndTime = (TimeSpan)JanusLayoutReader.GetPropertyValue(reader, "WorkEndTime", typeof(TimeSpan), new TimeSpan(17, 0, 0));
            // Combined with bitwise OR; the save method builds the identical expression, so the
            // load default and the save comparison agree.
            DayOfWeek workWeek = DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday;
            this.workWeek = (DayOfWeek)JanusLayoutReader.GetPropertyValue(reader, "WeekDays", typeof(DayOfWeek), workWeek);
            showNonWorkingHours = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowNonWorkingHours", typeof(bool), true);
            abb = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Default);
            groupHeaderWidth = (int)JanusLayoutReader.GetPropertyValue(reader, "GroupNameWidth", typeof(int), 120);
            autoStretchCalendarToGroupNameWidth = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoStretchCalendarToGroupNameWidth", typeof(bool), false);
            multiSelect = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowSaveWeeklyData", typeof(bool), true);
            ownerDrawnArea = (OwnerDrawnArea)JanusLayoutReader.GetPropertyValue(reader, "OwnerDrawnArea", typeof(OwnerDrawnArea), OwnerDrawnArea.None);
            explicitRowHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "WorkingHourOpacity", typeof(int), -1);
            itemDurationBarOpacity = (int)JanusLayoutReader.GetPropertyValue(reader, "ItemDurationBarOpacity", typeof(int), 20);
            timeFormat = (TimeFormat)JanusLayoutReader.GetPropertyValue(reader, "TimeFormat", typeof(TimeFormat), TimeFormat.TwelveHours);
            rowBuildEnabled = true;
        }

        /// <summary>
        /// Each setting is written only when it differs from the default used by
        /// LoadLayoutProperties, and an absent key reloads as that default. For example, a
        /// GroupNameWidth of 150 is written and restored as 150, while 120 is omitted and comes
        /// back as 120 on load. A changed default must be changed in both methods. Otherwise a
        /// value equal to the save-side default is skipped and reloads as something else.
        /// </summary>
        private void SaveLayoutProperties(JanusLayoutWriter writer)
        {
            // Several conditions test a public property while the written value comes from its
            // backing field, as with AcceptsTab and acceptsTab here.
            if (!AcceptsTab)
            {
                writer.AddValue("AcceptsTab", acceptsTab);
            }
            if (AllowItemDrag != AllowItemDrag.All)
            {
                writer.AddValue("AllowItemDrag", allowItemDrag);
            }
            if (!DropDownNavigator)
            {
                writer.AddValue("DropDownNavigator", dropDownNavigator);
            }
            if (!AllowEdit)
            {
                writer.AddValue("AllowEdit", allowEdit);
            }
            if (firstDayOfWeek != DayOfWeek.Sunday)
            {
                writer.AddValue("FirstDayOfWeek", firstDayOfWeek);
            }
            if (hideSelection != HideSelection.HighlightInactive)
            {
                writer.AddValue("HideSelection", hideSelection);
            }
            if (imageSource != ImageSource.ExternalImageList)
            {
                writer.AddValue("ImageSource", imageSource);
            }
            if (aci != string.Empty)
            {
                writer.AddValue("ImageKey", aci);
            }
            if (acj != string.Empty)
            {
                writer.AddValue("ImageIndex", acj);
            }
            // Min and max dates defer to ShouldSerializeMinDate and ShouldSerializeMaxDate rather
            // than comparing inline with the load defaults.
            if (ShouldSerializeMinDate())
            {
                writer.AddValue("MinDate", minDate);
            }
            if (ShouldSerializeMaxDate())
            {
                writer.AddValue("MaxDate", maxDate);
            }
            if (MouseWheelBehavior != MouseWheelBehavior.Automatic)
            {
                writer.AddValue("MouseWheelBehavior", MouseWheelBehavior);
            }
            if (VerticalScrollBar != VerticalScrollBar.Automatic)
            {
                writer.AddValue("VerticalScrollBarVisibility", VerticalScrollBar);
            }
            if (calendarWeekRule != CalendarWeekRule.FirstDay)
            {
                writer.AddValue("WeekRange", calendarWeekRule);
            }
            if (yearText != "Current")
            {
                writer.AddValue("LayoutName", yearText);
            }
            if (weekText != "Current")
            {
                writer.AddValue("DefaultLayout", weekText);
            }
            // Booleans defaulting to false are written only when true, and those defaulting to
            // true only when false.
            if (showWeekNumbers)
            {
                writer.AddValue("AutoSaveDefaultLayout", showWeekNumbers);
            }
            if (!forceDropOnIntervals)
            {
                writer.AddValue("ShowScrollButtonForVerticalBar", forceDropOnIntervals);
            }
            if (timescaleTiers != TimescaleTiers.TwoTiers)
            {
                writer.AddValue("TimescaleTiers", timescaleTiers);
            }
            // Each tier decides through ShouldSerialize whether it is stored; a skipped tier is rebuilt from
            // its Tahoma 8 default on the next load.
            if (bottomTier.ShouldSerialize())
            {
                writer.AddValue("Timescale1", bottomTier);
            }
            if (middleTier.ShouldSerialize())
            {
                writer.AddValue("Timescale2", middleTier);
            }
            if (topTier.ShouldSerialize())
            {
                writer.AddValue("Timescale3", topTier);
            }
            if (toolTipDelay != 5000)
            {
                writer.AddValue("ItemToolTipDuration", toolTipDelay);
            }
            if (highlightCurrentTime)
            {
                writer.AddValue("ItemsAutoSize", highlightCurrentTime);
            }
            if (ItemToolTip != ItemToolTip.UseToolTipText)
            {
                writer.AddValue("ItemToolTip", itemToolTip);
            }
            // Work times use ShouldSerialize methods; on load their fallbacks are 8:00 and 17:00.
            if (ShouldSerializeWorkStartTime())
            {
                writer.AddValue("WorkStartTime", workStartTime);
            }
            if (ShouldSerializeWorkEndTime())
            {
                writer.AddValue("WorkEndTime", workEndTime);
            }
            DayOfWeek workWeek = DayOfWeek.Monday | DayOfWeek.Tuesday | DayOfWeek.Wednesday | DayOfWeek.Thursday | DayOfWeek.Friday;
            if (this.workWeek != workWeek)
            {
                writer.AddValue("WeekDays", this.workWeek);
            }
            if (!showNonWorkingHours)
            {
                writer.AddValue("ShowNonWorkingHours", showNonWorkingHours);
            }
            if (abb != GroupMode.Default)
            {
                writer.AddValue("GroupMode", abb);
            }
            if (groupHeaderWidth != 120)
            {
                writer.AddValue("GroupNameWidth", groupHeaderWidth);
            }
            if (autoStretchCalendarToGroupNameWidth)
            {
                writer.AddValue("AutoStretchCalendarToGroupNameWidth", autoStretchCalendarToGroupNameWidth);
            }
            if (!multiSelect)
            {
                writer.AddValue("AllowSaveWeeklyData", multiSelect);
            }
            // The conditions test the fields itemLayoutMode and itemsDurationBarHeight, while the written values come from the
            // ItemLayoutMode and ItemsDurationBarHeight properties.
            if (itemLayoutMode != ItemLayoutMode.NewRowOnOverlap)
            {
                writer.AddValue("ItemLayoutMode", ItemLayoutMode);
            }
            if (itemsDurationBarHeight != 7)
            {
                writer.AddValue("ItemsDurationBarHeight", ItemsDurationBarHeight);
            }
            if (ownerDrawnArea != OwnerDrawnArea.None)
            {
                writer.AddValue("OwnerDrawnArea", ownerDrawnArea);
            }
            if (itemSizeMode != ItemSizeMode.TextBased)
            {
                writer.AddValue("ItemSizeMode", itemSizeMode);
            }
            // showHorizontalGridLines is nullable. Any set value is written, whether true or false, and null writes
            // nothing, so the next load leaves the field as it already is.
            if (showHorizontalGridLines.HasValue)
            {
                writer.AddValue("ShowHorizontalGridLines", showHorizontalGridLines);
            }
            // Default -1 matches the load fallback for WorkingHourOpacity, and 20 below does the
            // same for ItemDurationBarOpacity.
            if (explicitRowHeight != -1)
            {
                writer.AddValue("WorkingHourOpacity", explicitRowHeight);
            }
            if (itemDurationBarOpacity != 20)
            {
                writer.AddValue("ItemDurationBarOpacity", itemDurationBarOpacity);
            }
            if (timeFormat != TimeFormat.TwelveHours)
            {
                writer.AddValue("TimeFormat", timeFormat);
            }
        }

        /// <summary>
        /// Writes dropDownCalendar under the drop-down calendar key that ReadLayout reads, on every call, with no
        /// default check and apart from the property keys above; LoadLayoutProperties does not read this key.
        /// </summary>
        private void SaveCalendarLayout(JanusLayoutWriter writer)
        {
            writer.AddValue(global::a.apr("ᒭᓛᓘᓙᒭᓘᓠᓗᒬᓊᓕᓎᓗᓍᓊᓛ"), dropDownCalendar);
        }
    }
}
