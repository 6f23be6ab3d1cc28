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

    public partial class Schedule : ScrollableBase, IFormatStyleOwner, JNSG, JNSH, IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, ITextBoxOwner, IPersistComponentSettings
    {
        private void ReadLayoutProperties(JanusLayoutReader reader)
        {
            this.allDayEventsAlignment = (System.Drawing.StringAlignment) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᒭᓊᓢᒮᓟᓎᓗᓝᓜᒪᓕᓒᓐᓗᓖᓎᓗᓝ"), typeof(System.Drawing.StringAlignment), System.Drawing.StringAlignment.Center);
            this.ags = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓌᓌᓎᓙᓝᓜᒽᓊᓋ"), typeof(bool), true);
            this.addNewMode = (AddNewMode) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓍᓍᒷᓎᓠᒶᓘᓍᓎ"), typeof(AddNewMode), Janus.Windows.Schedule.AddNewMode.Automatic);
            this.ajb = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᓘᓠᒭᓊᓢᒻᓎᓜᓒᓣᓎ"), typeof(bool), true);
            this.aix = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᓘᓠᒭᓛᓊᓐᒲᓗᒷᓘᓗᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), typeof(bool), true);
            this.ahx = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), typeof(bool), true);
            this.allowAppointmentDrag = (AllowAppointmentDrag) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᓘᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓛᓊᓐ"), typeof(AllowAppointmentDrag), Janus.Windows.Schedule.AllowAppointmentDrag.All);
            this.mw = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), typeof(bool), true);
            this.alt = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒬᓘᓖᓙᓛᓎᓜᓜᓀᓎᓎᓔᒮᓗᓍᓜ"), typeof(bool), false);
            this.amh = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), typeof(bool), true);
            this.rg = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒭᓊᓢᒬᓘᓕᓞᓖᓗᓜ"), typeof(int), -1);
            this.ahf = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒭᓊᓢᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᓜ"), typeof(bool), false);
            this.dayOfWeek1 = (ScheduleDayOfWeek) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒯᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), typeof(ScheduleDayOfWeek), Janus.Windows.Schedule.ScheduleDayOfWeek.Sunday);
            this.hiddenAppointmentMode = (HiddenAppointmentMode) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒱᓒᓍᓍᓎᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒶᓘᓍᓎ"), typeof(HiddenAppointmentMode), Janus.Windows.Schedule.HiddenAppointmentMode.Automatic);
            this.hideSelection = (HideSelection) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), typeof(HideSelection), Janus.Windows.Schedule.HideSelection.HideSelection);
            this.hourEvenOdd = (HourEvenOdd) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒱᓘᓞᓛᒮᓟᓎᓗᒸᓍᓍ"), typeof(HourEvenOdd), Janus.Windows.Schedule.HourEvenOdd.None);
            this.imageSource = (ImageSource) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒲᓖᓊᓐᓎᒼᓘᓞᓛᓌᓎ"), typeof(ImageSource), Janus.Windows.Schedule.ImageSource.ExternalImageList);
            this.Interval = (Interval) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒲᓗᓝᓎᓛᓟᓊᓕ"), typeof(Interval), Janus.Windows.Schedule.Interval.ThirtyMinutes);
            this.maxDate = (DateTime) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒶᓊᓡᒭᓊᓝᓎ"), typeof(DateTime), DateTime.MaxValue.Date.AddYears(-1));
            this.minDate = (DateTime) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒶᓒᓗᒭᓊᓝᓎ"), typeof(DateTime), DateTime.MinValue.AddMonths(1));
            this.ail = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒶᓞᓕᓝᓒᒼᓎᓕᓎᓌᓝ"), typeof(bool), true);
            this.timeFormat = (TimeFormat) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝ"), typeof(TimeFormat), Janus.Windows.Schedule.TimeFormat.TwelveHours);
            this.VerticalScrollBar = (VerticalScrollBar) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), typeof(VerticalScrollBar), Janus.Windows.Schedule.VerticalScrollBar.Automatic);
            this.Weeks = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᓀᓎᓎᓔᓜ"), typeof(int), 5);
            this.workEndTime = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᓀᓘᓛᓔᒮᓗᓍᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(0x11, 0, 0));
            this.span5 = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᓀᓘᓛᓔᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(8, 0, 0));
            this.HighlightCurrentTime = (TriState) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒱᓒᓐᓑᓕᓒᓐᓑᓝᒬᓞᓛᓛᓎᓗᓝᒽᓒᓖᓎ"), typeof(TriState), TriState.Empty);
            this.aeo = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒼᓑᓘᓠᒶᓒᓗᓞᓝᓎᓜᒲᓗᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛ"), typeof(bool), false);
            this.showAllDayAreaScrollBar = (TriState) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), typeof(TriState), TriState.Empty);
            this.aep = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒼᓑᓘᓠᒯᓒᓗᓍᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒫᓞᓝᓝᓘᓗᓜ"), typeof(bool), true);
            this.aev = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒹᓛᓎᓏᓒᓡ"), typeof(string), a.bcu(""));
            object optionalValue = JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), typeof(bool), null);
            if (optionalValue != null)
            {
                this.nullableFlag = new bool?((bool) optionalValue);
            }
            this.value11 = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒶᓊᓡᒪᓕᓕᒭᓊᓢᒻᓘᓠᓜ"), typeof(int), -1);
            ScheduleDayOfWeek week = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            this.workWeek = (ScheduleDayOfWeek) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᓀᓘᓛᓔᓀᓎᓎᓔ"), typeof(ScheduleDayOfWeek), week);
            this.MultiOwner = (bool) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒶᓞᓕᓝᓒᒸᓠᓗᓎᓛ"), typeof(bool), false);
            this.timeHintOnAppointments = (TimeHintOnAppointments) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒼᓑᓘᓠᒽᓒᓖᓎᒱᓒᓗᓝᒸᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ"), typeof(TimeHintOnAppointments), Janus.Windows.Schedule.TimeHintOnAppointments.Automatic);
            this.FirstVisibleTime = (TimeSpan) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒯᓒᓛᓜᓝᒿᓒᓜᓒᓋᓕᓎᒽᓒᓖᓎ"), typeof(TimeSpan), new TimeSpan(8, 0, 0));
            this.value10 = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒭᓊᓢᒮᓗᓍᒱᓘᓞᓛ"), typeof(int), 0x18);
            this.value9 = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒭᓊᓢᒼᓝᓊᓛᓝᒱᓘᓞᓛ"), typeof(int), 0);
            this.Date = (DateTime) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒭᓊᓝᓎ"), typeof(DateTime), DateTime.Today);
            this.agk = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒷᓎᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), a.bcu("ᒬᓕᓒᓌᓔᒉᓝᓘᒉᓊᓍᓍᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agi = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒷᓎᓡᓝᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), a.bcu("ᒷᓎᓡᓝᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agj = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), typeof(string), a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"));
            this.agm = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒽᓘ"), typeof(string), a.bcu("ᒽᓘ"));
            this.agl = (string) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒯᓛᓘᓖ"), typeof(string), a.bcu("ᒯᓛᓘᓖ"));
            this.ownerDrawnArea = (OwnerDrawnArea) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), typeof(OwnerDrawnArea), Janus.Windows.Schedule.OwnerDrawnArea.None);
            this.RowHeight = (int) JanusLayoutReader.GetPropertyValue(reader, a.bcu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), typeof(int), -1);
        }

        private void WriteLayoutProperties(JanusLayoutWriter writer)
        {
            if (!this.ags)
            {
                writer.AddValue(a.bcu("ᒪᓌᓌᓎᓙᓝᓜᒽᓊᓋ"), this.ags);
            }
            if (this.addNewMode != AddNewMode.None)
            {
                writer.AddValue(a.bcu("ᒪᓍᓍᒷᓎᓠᒶᓘᓍᓎ"), this.AddNewMode);
            }
            if (this.allDayEventsAlignment != System.Drawing.StringAlignment.Center)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᒭᓊᓢᒮᓟᓎᓗᓝᓜᒪᓕᓒᓐᓗᓖᓎᓗᓝ"), this.allDayEventsAlignment);
            }
            if (!this.ajb)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᓘᓠᒭᓊᓢᒻᓎᓜᓒᓣᓎ"), this.ajb);
            }
            if (!this.ahx)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᓘᓠᒭᓎᓕᓎᓝᓎ"), this.ahx);
            }
            if (!this.aix)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᓘᓠᒭᓛᓊᓐᒲᓗᒷᓘᓗᓀᓘᓛᓔᓒᓗᓐᒽᓒᓖᓎ"), this.aix);
            }
            if (this.allowAppointmentDrag != Janus.Windows.Schedule.AllowAppointmentDrag.All)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᓘᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓛᓊᓐ"), this.allowAppointmentDrag);
            }
            if (!this.mw)
            {
                writer.AddValue(a.bcu("ᒪᓕᓕᓘᓠᒮᓍᓒᓝ"), this.mw);
            }
            if (this.aev != a.bcu(""))
            {
                writer.AddValue(a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒹᓛᓎᓏᓒᓡ"), this.aev);
            }
            if (this.alt)
            {
                writer.AddValue(a.bcu("ᒬᓘᓖᓙᓛᓎᓜᓜᓀᓎᓎᓔᒮᓗᓍᓜ"), this.alt);
            }
            if (!this.amh)
            {
                writer.AddValue(a.bcu("ᒬᓘᓗᓝᓒᓗᓞᓘᓞᓜᒼᓌᓛᓘᓕᓕ"), this.amh);
            }
            writer.AddValue(a.bcu("ᒭᓊᓝᓎ"), this._displayDate);
            if (this.rg != -1)
            {
                writer.AddValue(a.bcu("ᒭᓊᓢᒬᓘᓕᓞᓖᓗᓜ"), this.rg);
            }
            if (this.ahf)
            {
                writer.AddValue(a.bcu("ᒭᓊᓢᒷᓊᓟᓒᓐᓊᓝᓒᓘᓗᒫᓞᓝᓝᓘᓗᓜ"), this.ahf);
            }
            if (this.dayOfWeek1 != ScheduleDayOfWeek.Sunday)
            {
                writer.AddValue(a.bcu("ᒯᓒᓛᓜᓝᒭᓊᓢᒸᓏᓀᓎᓎᓔ"), this.dayOfWeek1);
            }
            if (this.hiddenAppointmentMode != Janus.Windows.Schedule.HiddenAppointmentMode.Off)
            {
                writer.AddValue(a.bcu("ᒱᓒᓍᓍᓎᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒶᓘᓍᓎ"), this.hiddenAppointmentMode);
            }
            if (this.hideSelection != Janus.Windows.Schedule.HideSelection.HideSelection)
            {
                writer.AddValue(a.bcu("ᒱᓒᓍᓎᒼᓎᓕᓎᓌᓝᓒᓘᓗ"), this.hideSelection);
            }
            if (this.hourEvenOdd != Janus.Windows.Schedule.HourEvenOdd.None)
            {
                writer.AddValue(a.bcu("ᒱᓘᓞᓛᒮᓟᓎᓗᒸᓍᓍ"), this.hourEvenOdd);
            }
            if (this.imageSource != Janus.Windows.Schedule.ImageSource.ExternalImageList)
            {
                writer.AddValue(a.bcu("ᒲᓖᓊᓐᓎᒼᓘᓞᓛᓌᓎ"), this.imageSource);
            }
            if (this.interval != Janus.Windows.Schedule.Interval.ThirtyMinutes)
            {
                writer.AddValue(a.bcu("ᒲᓗᓝᓎᓛᓟᓊᓕ"), this.interval);
            }
            if (this.ShouldSerializeMaxDate())
            {
                writer.AddValue(a.bcu("ᒶᓊᓡᒭᓊᓝᓎ"), this.maxDate);
            }
            if (this.ShouldSerializeMinDate())
            {
                writer.AddValue(a.bcu("ᒶᓒᓗᒭᓊᓝᓎ"), this.minDate);
            }
            if (!this.ail)
            {
                writer.AddValue(a.bcu("ᒶᓞᓕᓝᓒᒼᓎᓕᓎᓌᓝ"), this.ail);
            }
            if (this.timeFormat != Janus.Windows.Schedule.TimeFormat.TwelveHours)
            {
                writer.AddValue(a.bcu("ᒽᓒᓖᓎᒯᓘᓛᓖᓊᓝ"), this.timeFormat);
            }
            if (this.VerticalScrollBar != Janus.Windows.Schedule.VerticalScrollBar.Automatic)
            {
                writer.AddValue(a.bcu("ᒿᓎᓛᓝᓒᓌᓊᓕᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), this.VerticalScrollBar);
            }
            if (this.mo != 5)
            {
                writer.AddValue(a.bcu("ᓀᓎᓎᓔᓜ"), this.mo);
            }
            if (this.ShouldSerializeWorkEndTime())
            {
                writer.AddValue(a.bcu("ᓀᓘᓛᓔᒮᓗᓍᒽᓒᓖᓎ"), this.workEndTime);
            }
            if (this.ShouldSerializeWorkStartTime())
            {
                writer.AddValue(a.bcu("ᓀᓘᓛᓔᒼᓝᓊᓛᓝᒽᓒᓖᓎ"), this.span5);
            }
            if (this.aeo)
            {
                writer.AddValue(a.bcu("ᒼᓑᓘᓠᒶᓒᓗᓞᓝᓎᓜᒲᓗᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛ"), this.aeo);
            }
            if (!this.aep)
            {
                writer.AddValue(a.bcu("ᒼᓑᓘᓠᒯᓒᓗᓍᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒫᓞᓝᓝᓘᓗᓜ"), this.aep);
            }
            if (this.showAllDayAreaScrollBar != TriState.Empty)
            {
                writer.AddValue(a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒼᓌᓛᓘᓕᓕᒫᓊᓛ"), this.showAllDayAreaScrollBar);
            }
            if (this.highlightCurrentTime != TriState.Empty)
            {
                writer.AddValue(a.bcu("ᒱᓒᓐᓑᓕᓒᓐᓑᓝᒬᓞᓛᓛᓎᓗᓝᒽᓒᓖᓎ"), this.highlightCurrentTime);
            }
            ScheduleDayOfWeek week = ScheduleDayOfWeek.Monday | ScheduleDayOfWeek.Tuesday | ScheduleDayOfWeek.Wednesday | ScheduleDayOfWeek.Thursday | ScheduleDayOfWeek.Friday;
            if (this.workWeek != week)
            {
                writer.AddValue(a.bcu("ᓀᓘᓛᓔᓀᓎᓎᓔ"), this.workWeek);
            }
            if (this.timeHintOnAppointments != Janus.Windows.Schedule.TimeHintOnAppointments.Never)
            {
                writer.AddValue(a.bcu("ᒼᓑᓘᓠᒽᓒᓖᓎᒱᓒᓗᓝᒸᓗᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜ"), this.timeHintOnAppointments);
            }
            if (this.ShouldSerializeFirstVisibleTime())
            {
                writer.AddValue(a.bcu("ᒯᓒᓛᓜᓝᒿᓒᓜᓒᓋᓕᓎᒽᓒᓖᓎ"), this.aic);
            }
            if (this.value9 != 0)
            {
                writer.AddValue(a.bcu("ᒭᓊᓢᒼᓝᓊᓛᓝᒱᓘᓞᓛ"), this.value9);
            }
            if (this.value10 != 0x18)
            {
                writer.AddValue(a.bcu("ᒭᓊᓢᒮᓗᓍᒱᓘᓞᓛ"), this.value10);
            }
            if (this.value11 != -1)
            {
                writer.AddValue(a.bcu("ᒶᓊᓡᒪᓕᓕᒭᓊᓢᒻᓘᓠᓜ"), this.value11);
            }
            if (this.ownerDrawnArea != Janus.Windows.Schedule.OwnerDrawnArea.None)
            {
                writer.AddValue(a.bcu("ᒸᓠᓗᓎᓛᒭᓛᓊᓠᓗᒪᓛᓎᓊ"), this.ownerDrawnArea);
            }
            if (this.nullableFlag.HasValue)
            {
                writer.AddValue(a.bcu("ᒾᓜᓎᒬᓘᓖᓙᓊᓝᓒᓋᓕᓎᒽᓎᓡᓝᒻᓎᓗᓍᓎᓛᓒᓗᓐ"), this.nullableFlag);
            }
            if (this.rowHeight != -1)
            {
                writer.AddValue(a.bcu("ᒻᓘᓠᒱᓎᓒᓐᓑᓝ"), this.rowHeight);
            }
            if (this.agk != a.bcu("ᒬᓕᓒᓌᓔᒉᓝᓘᒉᓊᓍᓍᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(a.bcu("ᒷᓎᓠᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agk);
            }
            if (this.agi != a.bcu("ᒷᓎᓡᓝᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(a.bcu("ᒷᓎᓡᓝᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agi);
            }
            if (this.agj != a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒉᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝ"))
            {
                writer.AddValue(a.bcu("ᒹᓛᓎᓟᓒᓘᓞᓜᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒽᓎᓡᓝ"), this.agj);
            }
            if (this.agm != a.bcu("ᒽᓘ"))
            {
                writer.AddValue(a.bcu("ᒽᓘᒽᓎᓡᓝ"), this.agm);
            }
            if (this.agl != a.bcu("ᒯᓛᓘᓖ"))
            {
                writer.AddValue(a.bcu("ᒯᓛᓘᓖᒽᓎᓡᓝ"), this.agl);
            }
        }

        [DefaultValue((string) null), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleLayout CurrentLayout
        {
            get
            {
                return this.currentLayout;
            }
            set
            {
                if ((value != null) && (value.OwnerSchedule != this))
                {
                    throw new InvalidOperationException(a.bcu("ᒽᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓖᓞᓜᓝᒉᓋᓎᓕᓘᓗᓐᒉᓝᓘᒉᓝᓑᓎᒉᒵᓊᓢᓘᓞᓝᓜᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓝᓑᓎᒉᓌᓘᓗᓝᓛᓘᓕ"));
                }
                if ((value != null) && !value.IsTopoLayout)
                {
                    throw new InvalidOperationException(a.bcu("ᒲᓗᓌᓛᓎᓖᓎᓗᓝᓊᓕᒉᓕᓊᓢᓘᓞᓝᓜᒉᓌᓊᓗᒉᓋᓎᒉᓕᓘᓊᓍᓎᓍᒉᓘᓗᓕᓢᒉᓠᓑᓎᓗᒉᓝᓑᓎᓢᒉᓊᓛᓎᒉᓌᓘᓗᓝᓊᓒᓗᓎᓍᒉᓒᓗᒉᓝᓑᓎᒉᓕᓊᓢᓘᓞᓝᒉᓌᓘᓕᓕᓎᓌᓝᓒᓘᓗᒉᓘᓏᒉᓊᒉᓜᓝᓊᓗᓍᓊᓕᓘᓗᓎᒉᓕᓊᓢᓘᓞᓝᒗ"));
                }
                if (this.currentLayout != value)
                {
                    this.jy = true;
                    this.amc = true;
                    this.qe = true;
                    CancelEventArgs args = new CancelEventArgs(false);
                    this.OnCurrentLayoutChanging(args);
                    if (!args.Cancel)
                    {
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
                        if (!this.ael)
                        {
                            this.ApplyCurrentLayout();
                        }
                    }
                }
            }
        }

        private void ApplyCurrentLayout()
        {
            this.ajm = this.currentLayout;
            ScheduleLayout anotherLayout = null;
            if (this.currentLayout != null)
            {
                anotherLayout = (ScheduleLayout)this.currentLayout.Clone();
            }
            if ((anotherLayout == null) || (anotherLayout.LayoutString == a.bcu("")))
            {
                this.ReadLayout(new JanusLayoutReader(), PersistenceMode.None);
                this.SetDataConnection(null, new BindingMemberInfo(a.bcu("")), true);
            }
            else
            {
                JanusLayoutReader reader = JanusLayoutReader.FromLayout(anotherLayout);
                PropertyValue layoutData = reader[a.bcu("ᒼᓌᓑᓎᓍᓞᓕᓎᒵᓊᓢᓘᓞᓝᒭᓊᓝᓊ")];
                if (layoutData != null)
                {
                    layoutData.DeserializeObject(this);
                }
                this.SetDataConnection(this.currentLayout.DataSource, new BindingMemberInfo(this.currentLayout.DataMember), true);
                if (!this.ael)
                {
                    this.OnLayoutLoad(EventArgs.Empty);
                }
            }
            this.OnCurrentLayoutChanged(EventArgs.Empty);
        }
    }
}
