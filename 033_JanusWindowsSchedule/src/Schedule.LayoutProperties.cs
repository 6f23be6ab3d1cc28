/*
 * Saves and restores the Schedule control's layout settings through the Janus layout reader and
 * writer, and swaps in and applies whole ScheduleLayout objects. ReadLayoutProperties pulls every
 * setting from a JanusLayoutReader and falls back to a fixed value for each one.
 * WriteLayoutProperties sends a setting to a JanusLayoutWriter only when its guard holds. The
 * CurrentLayout setter checks the new layout, raises a cancellable changing event, moves ownership
 * from the old layout to the new one and, outside initialization, calls ApplyCurrentLayout.
 * ApplyCurrentLayout either resets the control or loads the layout's stored data into it, rebinds
 * the data connection and raises the changed event.
 */
namespace Janus.Windows.Schedule
{
    using Janus.Windows;
    using Janus.Windows.Common;
    using Janus.Windows.Common.Layouts;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Configuration;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, ITextBoxOwner, IPersistComponentSettings
    {
        /// <summary>
        /// Each call passes a key, the expected type and a fallback, then unboxes the returned
        /// object straight to the field's type. Unboxing needs the exact boxed type, so the
        /// fallback must have that type: an int field with a long fallback would throw
        /// InvalidCastException. Most targets are backing fields, which bypass any setter logic.
        /// Interval, VerticalScrollBar, Weeks, HighlightCurrentTime, MultiOwner, FirstVisibleTime,
        /// Date and RowHeight are assigned through their properties, so their setters run during
        /// the read.
        /// </summary>
        private void ReadLayoutProperties(JanusLayoutReader reader)
        {
            this.allDayEventsAlignment = (System.Drawing.StringAlignment) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᒭᓊᓢᒮᓟᓎᓗᓝᓜᒪᓕᓒᓐᓗᓖᓎᓗᓝ"), typeof(System.Drawing.StringAlignment), System.Drawing.StringAlignment.Center);
            this.ags = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓌᓌᓎᓙᓝᓜᒽᓊᓋ"), typeof(bool), true);
            this.addNewMode = (AddNewMode) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓍᓍᒷᓎᓠᒶᓘᓍᓎ"), typeof(AddNewMode), Janus.Windows.Schedule.AddNewMode.Automatic);
            this.ajb = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᓘᓠᒭᓊᓢᒻᓎᓜᓒᓣᓎ"), typeof(bool), true);
            this.aix = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᓘᓠᒭᓛᓊᓐᒲᓗᒷᓘᓗᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), typeof(bool), true);
            this.ahx = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), typeof(bool), true);
            this.allowAppointmentDrag = (AllowAppointmentDrag) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᓘᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓛᓊᓐ"), typeof(AllowAppointmentDrag), Janus.Windows.Schedule.AllowAppointmentDrag.All);
            this.allowEdit = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), typeof(bool), true);
            this.alt = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒬᓘᓖᓙᓛᓎᓜᓜᓀᓎᓎᓔᒮᓗᓍᓜ"), typeof(bool), false);
            this.amh = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), typeof(bool), true);
            this.rg = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒭᓊᓢᒬᓘᓕᓞᓖᓗᓜ"), typeof(int), -1);
            this.ahf = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒭᓊᓢᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᓜ"), typeof(bool), false);
            this.firstDayOfWeek = (ScheduleDayOfWeek) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒯᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), typeof(ScheduleDayOfWeek), Janus.Windows.Schedule.ScheduleDayOfWeek.Sunday);
            this.hiddenAppointmentMode = (HiddenAppointmentMode) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒱᓒᓍᓍᓎᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒶᓘᓍᓎ"), typeof(HiddenAppointmentMode), Janus.Windows.Schedule.HiddenAppointmentMode.Automatic);
            this.hideSelection = (HideSelection) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), typeof(HideSelection), Janus.Windows.Schedule.HideSelection.HideSelection);
            this.hourEvenOdd = (HourEvenOdd) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒱᓘᓞᓛᒮᓟᓎᓗᒸᓍᓍ"), typeof(HourEvenOdd), Janus.Windows.Schedule.HourEvenOdd.None);
            this.imageSource = (ImageSource) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒲᓖᓊᓐᓎᒼᓘᓞᓛᓌᓎ"), typeof(ImageSource), Janus.Windows.Schedule.ImageSource.ExternalImageList);
            this.Interval = (Interval) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒲᓗᓝᓎᓛᓟᓊᓕ"), typeof(Interval), Janus.Windows.Schedule.Interval.ThirtyMinutes);
            // The fallback is the latest whole day DateTime can hold, moved back one year with its
            // time part dropped. The fallback on the next line is the earliest DateTime moved
            // forward one month. Both keep clear of the DateTime limits.
            this.maxDate = (DateTime) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒶᓊᓡᒭᓊᓝᓎ"), typeof(DateTime), DateTime.MaxValue.Date.AddYears(-1));
            this.minDate = (DateTime) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒶᓒᓗᒭᓊᓝᓎ"), typeof(DateTime), DateTime.MinValue.AddMonths(1));
            this.ail = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒶᓞᓕᓝᓒᒼᓎᓕᓎᓌᓝ"), typeof(bool), true);
            this.timeFormat = (TimeFormat) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝ"), typeof(TimeFormat), Janus.Windows.Schedule.TimeFormat.TwelveHours);
            this.VerticalScrollBar = (VerticalScrollBar) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), typeof(VerticalScrollBar), Janus.Windows.Schedule.VerticalScrollBar.Automatic);
            this.Weeks = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᓀᓎᓎᓔᓜ"), typeof(int), 5);
            // 0x11 is 17, so with the next line the fallback working hours run from 08:00 to
            // 17:00, a nine-hour span.
            this.workEndTime = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᓀᓘᓛᓔᒮᓗᓍᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(0x11, 0, 0));
            this.workStartTime = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᓀᓘᓛᓔᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(8, 0, 0));
            this.HighlightCurrentTime = (TriState) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒱᓒᓐᓑᓕᓒᓐᓑᓝᒬᓞᓛᓛᓎᓗᓝᒽᓒᓖᓎ"), typeof(TriState), TriState.Empty);
            this.aeo = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒼᓑᓘᓠᒶᓒᓗᓞᓝᓎᓜᒲᓗᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛ"), typeof(bool), false);
            this.showAllDayAreaScrollBar = (TriState) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), typeof(TriState), TriState.Empty);
            this.aep = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒼᓑᓘᓠᒯᓒᓗᓍᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒫᓞᓝᓝᓘᓗᓜ"), typeof(bool), true);
            this.aev = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒹᓛᓎᓏᓒᓡ"), typeof(string), global::a.bcu(""));
            // The fallback here is null, so a null result means the reader had no value for this
            // key. In that case nullableFlag keeps whatever it held before this method ran. A
            // stored value is unboxed to bool and wrapped in a bool?.
            object optionalValue = JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), typeof(bool), null);
            if (optionalValue != null)
            {
                this.nullableFlag = new bool?((bool) optionalValue);
            }
            this.maxAllDayRows = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒶᓊᓡᒪᓕᓕᒭᓊᓢᒻᓘᓠᓜ"), typeof(int), -1);
            // ScheduleDayOfWeek values are combined with bitwise OR, so the fallback work week is
            // the flag set Monday through Friday. WriteLayoutProperties builds the same mask to
            // decide whether to write the setting.
            ScheduleDayOfWeek week = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            this.workWeek = (ScheduleDayOfWeek) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᓀᓘᓛᓔᓀᓎᓎᓔ"), typeof(ScheduleDayOfWeek), week);
            this.MultiOwner = (bool) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒶᓞᓕᓝᓒᒸᓠᓗᓎᓛ"), typeof(bool), false);
            this.timeHintOnAppointments = (TimeHintOnAppointments) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒼᓑᓘᓠᒽᓒᓖᓎᒱᓒᓗᓝᒸᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ"), typeof(TimeHintOnAppointments), Janus.Windows.Schedule.TimeHintOnAppointments.Automatic);
            this.FirstVisibleTime = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒯᓒᓛᓜᓝᒿᓒᓜᓒᓋᓕᓎᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(8, 0, 0));
            // 0x18 is 24, so with the next line the fallback day runs from hour 0 to hour 24,
            // which is the whole day.
            this.dayEndHour = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒭᓊᓢᒮᓗᓍᒱᓘᓞᓛ"), typeof(int), 0x18);
            this.dayStartHour = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒭᓊᓢᒼᓝᓊᓛᓝᒱᓘᓞᓛ"), typeof(int), 0);
            this.Date = (DateTime) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒭᓊᓝᓎ"), typeof(DateTime), DateTime.Today);
            // Both the key and the fallback text come from the same decoding helper as the keys.
            // WriteLayoutProperties compares the field against that same decoded fallback.
            this.agk = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒷᓎᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), global::a.bcu("ᒬᓕᓒᓌᓔᒉᓝᓘᒉᓊᓍᓍᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agi = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒷᓎᓡᓝᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), global::a.bcu("ᒷᓎᓡᓝᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agj = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), global::a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agm = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒽᓘ"), typeof(string), global::a.bcu("ᒽᓘ"));
            this.agl = (string) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒯᓛᓘᓖ"), typeof(string), global::a.bcu("ᒯᓛᓘᓖ"));
            this.ownerDrawnArea = (OwnerDrawnArea) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), typeof(OwnerDrawnArea), Janus.Windows.Schedule.OwnerDrawnArea.None);
            this.RowHeight = (int) JanusLayoutReader.GetPropertyValue(reader, global::a.bcu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), typeof(int), -1);
        }

        /// <summary>
        /// Each setting is written only when the condition before it holds. Usually that means the
        /// value differs from the one it is compared with, so the writer receives just the settings
        /// that differ. A bool whose read fallback is true is written only when false, and the
        /// reverse for one whose fallback is false. Writes follow a different order from the reads,
        /// and each uses the key of its own call.
        /// </summary>
        private void WriteLayoutProperties(JanusLayoutWriter writer)
        {
            if (!this.ags)
            {
                writer.AddValue(global::a.bcu("ᒪᓌᓌᓎᓙᓝᓜᒽᓊᓋ"), this.ags);
            }
            if (this.addNewMode != AddNewMode.None)
            {
                // The value written comes from the AddNewMode property getter, while the guard
                // tests the addNewMode field.
                writer.AddValue(global::a.bcu("ᒪᓍᓍᒷᓎᓠᒶᓘᓍᓎ"), this.AddNewMode);
            }
            if (this.allDayEventsAlignment != System.Drawing.StringAlignment.Center)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᒭᓊᓢᒮᓟᓎᓗᓝᓜᒪᓕᓒᓐᓗᓖᓎᓗᓝ"), this.allDayEventsAlignment);
            }
            if (!this.ajb)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᓘᓠᒭᓊᓢᒻᓎᓜᓒᓣᓎ"), this.ajb);
            }
            if (!this.ahx)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), this.ahx);
            }
            if (!this.aix)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᓘᓠᒭᓛᓊᓐᒲᓗᒷᓘᓗᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), this.aix);
            }
            if (this.allowAppointmentDrag != Janus.Windows.Schedule.AllowAppointmentDrag.All)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᓘᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓛᓊᓐ"), this.allowAppointmentDrag);
            }
            if (!this.allowEdit)
            {
                writer.AddValue(global::a.bcu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), this.allowEdit);
            }
            // The comparison value is the same decoded string used as the read fallback for this
            // key.
            if (this.aev != global::a.bcu(""))
            {
                writer.AddValue(global::a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒹᓛᓎᓏᓒᓡ"), this.aev);
            }
            if (this.alt)
            {
                writer.AddValue(global::a.bcu("ᒬᓘᓖᓙᓛᓎᓜᓜᓀᓎᓎᓔᒮᓗᓍᓜ"), this.alt);
            }
            if (!this.amh)
            {
                writer.AddValue(global::a.bcu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), this.amh);
            }
            // This is the only setting written with no guard, so every written layout has a value
            // for this key. The value comes from _displayDate.
            writer.AddValue(global::a.bcu("ᒭᓊᓝᓎ"), this._displayDate);
            if (this.rg != -1)
            {
                writer.AddValue(global::a.bcu("ᒭᓊᓢᒬᓘᓕᓞᓖᓗᓜ"), this.rg);
            }
            if (this.ahf)
            {
                writer.AddValue(global::a.bcu("ᒭᓊᓢᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᓜ"), this.ahf);
            }
            if (this.firstDayOfWeek != ScheduleDayOfWeek.Sunday)
            {
                writer.AddValue(global::a.bcu("ᒯᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), this.firstDayOfWeek);
            }
            if (this.hiddenAppointmentMode != Janus.Windows.Schedule.HiddenAppointmentMode.Off)
            {
                writer.AddValue(global::a.bcu("ᒱᓒᓍᓍᓎᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒶᓘᓍᓎ"), this.hiddenAppointmentMode);
            }
            if (this.hideSelection != Janus.Windows.Schedule.HideSelection.HideSelection)
            {
                writer.AddValue(global::a.bcu("ᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), this.hideSelection);
            }
            if (this.hourEvenOdd != Janus.Windows.Schedule.HourEvenOdd.None)
            {
                writer.AddValue(global::a.bcu("ᒱᓘᓞᓛᒮᓟᓎᓗᒸᓍᓍ"), this.hourEvenOdd);
            }
            if (this.imageSource != Janus.Windows.Schedule.ImageSource.ExternalImageList)
            {
                writer.AddValue(global::a.bcu("ᒲᓖᓊᓐᓎᒼᓘᓞᓛᓌᓎ"), this.imageSource);
            }
            if (this.interval != Janus.Windows.Schedule.Interval.ThirtyMinutes)
            {
                writer.AddValue(global::a.bcu("ᒲᓗᓝᓎᓛᓟᓊᓕ"), this.interval);
            }
            // Whether the date bounds go out is decided by ShouldSerializeMaxDate and
            // ShouldSerializeMinDate. Those follow the WinForms ShouldSerialize naming convention,
            // rather than an inline comparison.
            if (this.ShouldSerializeMaxDate())
            {
                writer.AddValue(global::a.bcu("ᒶᓊᓡᒭᓊᓝᓎ"), this.maxDate);
            }
            if (this.ShouldSerializeMinDate())
            {
                writer.AddValue(global::a.bcu("ᒶᓒᓗᒭᓊᓝᓎ"), this.minDate);
            }
            if (!this.ail)
            {
                writer.AddValue(global::a.bcu("ᒶᓞᓕᓝᓒᒼᓎᓕᓎᓌᓝ"), this.ail);
            }
            if (this.timeFormat != Janus.Windows.Schedule.TimeFormat.TwelveHours)
            {
                writer.AddValue(global::a.bcu("ᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝ"), this.timeFormat);
            }
            if (this.VerticalScrollBar != Janus.Windows.Schedule.VerticalScrollBar.Automatic)
            {
                writer.AddValue(global::a.bcu("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), this.VerticalScrollBar);
            }
            // The value 5 matches the fallback used when Weeks is read back.
            if (this.monthWeeks != 5)
            {
                writer.AddValue(global::a.bcu("ᓀᓎᓎᓔᓜ"), this.monthWeeks);
            }
            // The working-hours bounds are guarded by their ShouldSerialize methods, not by a
            // comparison with the 08:00 and 17:00 read fallbacks.
            if (this.ShouldSerializeWorkEndTime())
            {
                writer.AddValue(global::a.bcu("ᓀᓘᓛᓔᒮᓗᓍᒽᓒᓖᓎ"), this.workEndTime);
            }
            if (this.ShouldSerializeWorkStartTime())
            {
                writer.AddValue(global::a.bcu("ᓀᓘᓛᓔᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), this.workStartTime);
            }
            if (this.aeo)
            {
                writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒶᓒᓗᓞᓝᓎᓜᒲᓗᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛ"), this.aeo);
            }
            if (!this.aep)
            {
                writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒯᓒᓗᓍᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒫᓞᓝᓝᓘᓗᓜ"), this.aep);
            }
            if (this.showAllDayAreaScrollBar != TriState.Empty)
            {
                writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), this.showAllDayAreaScrollBar);
            }
            if (this.highlightCurrentTime != TriState.Empty)
            {
                writer.AddValue(global::a.bcu("ᒱᓒᓐᓑᓕᓒᓐᓑᓝᒬᓞᓛᓛᓎᓗᓝᒽᓒᓖᓎ"), this.highlightCurrentTime);
            }
            ScheduleDayOfWeek week = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            // The test is exact equality with the Monday–Friday mask. Adding Saturday or dropping
            // any weekday therefore makes the work week get written.
            if (this.workWeek != week)
            {
                writer.AddValue(global::a.bcu("ᓀᓘᓛᓔᓀᓎᓎᓔ"), this.workWeek);
            }
            if (this.timeHintOnAppointments != Janus.Windows.Schedule.TimeHintOnAppointments.Never)
            {
                writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒽᓒᓖᓎᒱᓒᓗᓝᒸᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ"), this.timeHintOnAppointments);
            }
            if (this.ShouldSerializeFirstVisibleTime())
            {
                writer.AddValue(global::a.bcu("ᒯᓒᓛᓜᓝᒿᓒᓜᓒᓋᓕᓎᒽᓒᓖᓎ"), this.FirstVisibleTime);
            }
            if (this.dayStartHour != 0)
            {
                writer.AddValue(global::a.bcu("ᒭᓊᓢᒼᓝᓊᓛᓝᒱᓘᓞᓛ"), this.dayStartHour);
            }
            // 0x18 is 24, the same hour used as the read fallback for the day's end.
            if (this.dayEndHour != 0x18)
            {
                writer.AddValue(global::a.bcu("ᒭᓊᓢᒮᓗᓍᒱᓘᓞᓛ"), this.dayEndHour);
            }
            if (this.maxAllDayRows != -1)
            {
                writer.AddValue(global::a.bcu("ᒶᓊᓡᒪᓕᓕᒭᓊᓢᒻᓘᓠᓜ"), this.maxAllDayRows);
            }
            if (this.ownerDrawnArea != Janus.Windows.Schedule.OwnerDrawnArea.None)
            {
                writer.AddValue(global::a.bcu("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), this.ownerDrawnArea);
            }
            // Only a bool? that has a value is written. A null flag leaves the key absent, and on
            // reading, the null fallback then leaves the field unchanged.
            if (this.nullableFlag.HasValue)
            {
                writer.AddValue(global::a.bcu("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), this.nullableFlag);
            }
            if (this.rowHeight != -1)
            {
                writer.AddValue(global::a.bcu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), this.rowHeight);
            }
            // In C#, != on two strings compares their contents, not their references. A text
            // rebuilt with the same characters therefore counts as the default and is not written.
            if (this.agk != global::a.bcu("ᒬᓕᓒᓌᓔᒉᓝᓘᒉᓊᓍᓍᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(global::a.bcu("ᒷᓎᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agk);
            }
            if (this.agi != global::a.bcu("ᒷᓎᓡᓝᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(global::a.bcu("ᒷᓎᓡᓝᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agi);
            }
            if (this.agj != global::a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(global::a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agj);
            }
            if (this.agm != global::a.bcu("ᒽᓘ"))
            {
                writer.AddValue(global::a.bcu("ᒽᓘᒽᓎᓡᓝ"), this.agm);
            }
            if (this.agl != global::a.bcu("ᒯᓛᓘᓖ"))
            {
                writer.AddValue(global::a.bcu("ᒯᓛᓘᓖᒽᓎᓡᓝ"), this.agl);
            }
        }

        /// <summary>
        /// Browsable(false) hides the property from the property grid.
        /// DesignerSerializationVisibility.Hidden keeps the designer from writing it to generated
        /// code, so the layout is set only at run time.
        /// </summary>
        [DefaultValue((string) null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleLayout CurrentLayout
        {
            get
            {
                return this.currentLayout;
            }
            set
            {
                // A null value passes both checks; it clears the current layout. A layout whose
                // Schedule is a different control is rejected.
                if ((value != null) && (value.Schedule != this))
                {
                    throw new InvalidOperationException(global::a.bcu("ᒽᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓖᓞᓜᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"));
                }
                // A non-null layout must also have IsTopoLayout true, or the assignment throws
                // before any state changes.
                if ((value != null) && !value.IsTopoLayout)
                {
                    throw new InvalidOperationException(global::a.bcu("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
                }
                // Assigning the layout that is already current returns without setting flags or
                // raising events.
                if (this.currentLayout != value)
                {
                    // These three flags are set before the changing event is raised, so they stay
                    // set even when a handler cancels the swap.
                    this.appointmentsChanged = true;
                    this._layoutChanged = true;
                    this.appointmentLayoutPending = true;
                    // The arguments start with Cancel false. A handler of the changing event can
                    // set Cancel to true to veto the change, leaving the old layout current.
                    CancelEventArgs args = new CancelEventArgs(false);
                    this.OnCurrentLayoutChanging(args);
                    if (!args.Cancel)
                    {
                        // The outgoing layout has its OwnerSchedule cleared and isCurrentLayout
                        // set to false before the new one is stored and given this control as
                        // owner.
                        if (this.currentLayout != null)
                        {
                            this.currentLayout.OwnerSchedule = null;
                            this.currentLayout.isCurrentLayout = false;
                        }
                        this.currentLayout = value;
                        if (this.currentLayout != null)
                        {
                            this.currentLayout.OwnerSchedule = this;
                        }
                        // While the initializing flag is set, the new layout is stored and owned
                        // but not applied, and neither OnCurrentLayoutChanged nor OnLayoutLoad is
                        // raised here.
                        if (!this.initializing)
                        {
                            this.ApplyCurrentLayout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// appliedLayout is recorded first, then the method reads from the object returned by Clone
        /// rather than from the current layout itself. Reading the layout back into the control
        /// therefore works on that returned object.
        /// </summary>
        private void ApplyCurrentLayout()
        {
            this.appliedLayout = this.currentLayout;
            ScheduleLayout anotherLayout = null;
            if (this.currentLayout != null)
            {
                anotherLayout = (ScheduleLayout)this.currentLayout.Clone();
            }
            // A null layout, for example after CurrentLayout is set to null, or a LayoutString
            // equal to the decoded comparison text takes the reset path. That path calls
            // ReadLayout with a newly constructed reader and PersistenceMode.None, then rebinds
            // the data connection with a null source.
            if ((anotherLayout == null) || (anotherLayout.LayoutString == global::a.bcu("")))
            {
                this.ReadLayout(new JanusLayoutReader(), PersistenceMode.None);
                this.SetDataConnection(null, new BindingMemberInfo(global::a.bcu("")), true);
            }
            else
            {
                // The reader is built from the cloned layout, and a single entry is looked up by
                // key. When the entry exists, DeserializeObject writes its stored values into this
                // control. When it is missing, the control keeps its current settings and only the
                // data connection and events follow.
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(anotherLayout);
                PropertyValue layoutData = reader[global::a.bcu("ᒼᓌᓑᓎᓍᓞᓕᓎᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ")];
                if (layoutData != null)
                {
                    layoutData.DeserializeObject(this);
                }
                // The data source and member are taken from currentLayout, not from its clone.
                this.SetDataConnection(this.currentLayout.DataSource, new BindingMemberInfo(this.currentLayout.DataMember), true);
                if (!this.initializing)
                {
                    this.OnLayoutLoad(EventArgs.Empty);
                }
            }
            // The changed event is raised on both the reset path and the load path. OnLayoutLoad,
            // by contrast, is raised only on the load path and only outside initialization.
            this.OnCurrentLayoutChanged(EventArgs.Empty);
        }
    }
}
