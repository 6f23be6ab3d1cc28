/*
 * Saves the Schedule control's layout to a JanusLayoutWriter and restores it from a
 * JanusLayoutReader, one block at a time, each block gated by a PersistenceMode flag. WriteLayout
 * tests each flag and calls the matching writer, then adds the data member names, the multi-owner
 * flag and the working hours schema. ReadLayout reads the member names first, turns the mode into
 * one bool per block (a mode of zero means every block), and rebuilds each collection before
 * filling it, so keys the writer left out give empty collections. Stored filters are read before
 * the filter condition, because a missing filter condition falls back to a stored filter, and the
 * hour ranges are read before the working hours schema built on them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents a Schedule control.
    /// </summary>
    public partial class Schedule : ScrollableBase
    {
        /// <summary>
        /// Reads the object stored under the key into obj; an absent key leaves obj as it is.
        /// </summary>
        internal void XmlLayoutLoadObject(Common.Layouts.JanusLayoutReader reader, string key, object obj)
        {
            Common.Layouts.PropertyValue propertyValue = reader[key];
            if (propertyValue != null)
                propertyValue.DeserializeObject(obj);
        }

        /// <summary>
        /// Restores the appearance block. Each GetPropertyValue call gives a default (Color.Black,
        /// SystemColors.Window, 255, AlphaMode.Opaque, ScheduleView.DayView and so on) that is used
        /// when the key is absent, so a layout holding only some entries still sets every property.
        /// View is assigned before Font and VisualStyle, and OnAreaStyleChanged is raised only
        /// after every value is in place, so handlers see the whole restored appearance.
        /// </summary>
        private void ReadAppearanceProperties(Common.Layouts.JanusLayoutReader reader)
        {
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.allDayAreaBackgroundStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.alternatingHourBackgroundStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.alternatingMonthDaysFormatStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.alternatingWorkingHourBackgroundStyle);
            // VisualStyleAreas is filled in place through DeserializeObject; the property keeps
            // its existing object.
            reader.DeserializeObject(global::a.bck("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), VisualStyleAreas);
            this.appointmentOutlineColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒸᓞᓝᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), typeof(Color), Color.Black);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.appointmentsFormatStyle);
            BackColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), typeof(Color), SystemColors.Window);
            this.iq = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
            this.lb = (Font)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓊᓢᒯᓘᓗᓝ"), typeof(Font), null);
            this.FlatBorderColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
            this.gridLineColorLight = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛᒵᓒᓐᓑᓝ"), typeof(Color), Color.Empty);
            this.gridLineColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.headersFormatStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.hourBackgroundStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.monthDaysFormatStyle);
            this.kv = (Font)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒶᓘᓗᓝᓑᒯᓘᓗᓝ"), typeof(Font), null);
            reader.DeserializeObject(global::a.bck("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.scrollBarStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.selectedFormatStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.selectedInactiveFormatStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.timeNavigatorFormatStyle);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᓀᓎᓎᓔᒭᓊᓢᓜᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.weekDaysBackgroundStyle);
            this.kz = (Font)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᓀᓎᓎᓔᒯᓘᓗᓝ"), typeof(Font), null);
            this.XmlLayoutLoadObject(reader, global::a.bck("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.workingHourBackgroundStyle);
            // An integer with a default of 255 when the layout has no entry, followed by three
            // AlphaMode values whose defaults are Opaque, Empty and Empty.
            this.ko = (int)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊ"), typeof(int), 255);
            this.alphaMode = (AlphaMode)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Opaque);
            this.backColorAlphaMode = (AlphaMode)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Empty);
            this.foreColorAlphaMode = (AlphaMode)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), typeof(AlphaMode), AlphaMode.Empty);
            BackgroundImage = (Image)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), typeof(Image), null);
            this.imageDrawMode = (ImageDrawMode)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), typeof(ImageDrawMode), ImageDrawMode.Stretched);
            BorderStyle = (BorderStyle)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), typeof(BorderStyle), BorderStyle.SunkenLight3D);
            this.clockStyle = (ClockStyle)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒬᓕᓘᓌᓔᒼᓝᓢᓕᓎ"), typeof(ClockStyle), ClockStyle.Enhanced);
            this.defaultBlend = (float)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), typeof(float), 0f);
            this.appearance = (Appearance)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒱᓎᓊᓍᓎᓛᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"), typeof(Appearance), Appearance.Light3D);
            this.qw = (bool)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒼᓑᓘᓠᒽᓒᓖᓎᒪᓜᒬᓕᓘᓌᓔᓜ"), typeof(bool), true);
            this.allDayAreaVisible = (bool)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊ"), typeof(bool), true);
            this.showLabelColumn = (TriState)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒼᓑᓘᓠᓀᓎᓎᓔᒱᓎᓊᓍᓎᓛᓜ"), typeof(TriState), TriState.Empty);
            this.qj = (bool)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒼᓑᓘᓠᒽᓘᓘᓕᓝᓒᓙᓜ"), typeof(bool), true);
            Office2007ColorScheme = (Office2007ColorScheme)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒸᓏᓏᓒᓌᓎᒛᒙᒙᒠᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), typeof(Janus.Windows.Schedule.Office2007ColorScheme), Janus.Windows.Schedule.Office2007ColorScheme.Default);
            Office2007CustomColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒸᓏᓏᓒᓌᓎᒛᒙᒙᒠᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), typeof(Color), Color.Empty);
            ThemedAreas = (ThemedArea)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), typeof(ThemedArea), ThemedArea.All);
            this.View = (ScheduleView)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒿᓒᓎᓠ"), typeof(ScheduleView), ScheduleView.DayView);
            // Font is assigned only when a stored value exists, so a layout without a font keeps
            // the control's current Font and never sets it to null.
            object obj = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒯᓘᓗᓝ"), typeof(Font), null);
            if (obj != null)
                Font = (Font)obj;
            VisualStyle = (VisualStyle)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), typeof(VisualStyle), VisualStyle.Standard);
            ResetWatermarkImage();
            reader.DeserializeObject(global::a.bck("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), this.watermarkImage);
            // Raised once, after the whole block has been read, and not once per property.
            OnAreaStyleChanged(EventArgs.Empty);
        }


        /// <summary>
        /// Restores a layout written by WriteLayout. readingLayout is set to true here and cleared only after
        /// the working hours schema has been read at the end of this method. The member names and
        /// MultiOwner are read whatever the mode, because WriteLayout also writes them whatever the
        /// mode.
        /// </summary>
        internal void ReadLayout(Common.Layouts.JanusLayoutReader reader, PersistenceMode mode)
        {
            readingLayout = true;
            PersistenceMode persistence = mode;
            // StartTimeMember, EndTimeMember, TextMember and OwnerMember are always assigned and
            // fall back to the default when absent. The next three members are assigned only when
            // the stored string has characters, so a layout without them leaves the current
            // DescriptionMember, RecurrenceInfoMember and AppointmentSettingsMember unchanged.
            this.StartTimeMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒼᓝᓊᓛᓝᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            this.EndTimeMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒮᓗᓍᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            this.TextMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒽᓎᓡᓝᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            this.OwnerMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒸᓠᓗᓎᓛᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            string descriptionMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            if (descriptionMember.Length > 0)
                this.DescriptionMember = descriptionMember;
            string rrMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒲᓗᓏᓘᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            if (rrMember.Length > 0)
                this.RecurrenceInfoMember = rrMember;
            string owMember = Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒼᓎᓝᓝᓒᓗᓐᓜᒶᓎᓖᓋᓎᓛ"), typeof(string), global::a.bck("")) as string;
            if (owMember.Length > 0)
                this.AppointmentSettingsMember = owMember;
            // WriteLayout writes this key only when rd is true, so an absent entry correctly means
            // false.
            this.MultiOwner = (bool)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒶᓞᓕᓝᓒᒸᓠᓗᓎᓛ"), typeof(bool), false);
            bool loadFields = true;
            bool loadImageList = true;
            bool loadAppearance = true;
            bool loadOther = true;
            bool loadStoredFilters = true;
            bool loadDates = true;
            bool loadFormatConditions = true;
            bool loadOwners = true;
            bool loadFilterCondition = true;
            // A mode of zero keeps every block enabled. Any other mode enables only the blocks
            // whose flag is set: for example, Fields | Dates turns on loadFields and loadDates and
            // turns off the image list, format conditions, appearance, other properties, stored
            // filters and filter condition.
            if (persistence != 0)
            {
                loadFields = (persistence & PersistenceMode.Fields) != 0;
                loadOwners = (persistence & PersistenceMode.Owners) != 0;
                loadImageList = (persistence & PersistenceMode.InternalImageList) != 0;
                loadFormatConditions = (persistence & PersistenceMode.FormatConditions) != 0;
                loadAppearance = (persistence & PersistenceMode.AppearanceProperties) != 0;
                loadOther = (persistence & PersistenceMode.OtherProperties) != 0;
                loadStoredFilters = (persistence & PersistenceMode.StoredFilters) != 0;
                loadDates = (persistence & PersistenceMode.Dates) != 0;
                loadFilterCondition = (persistence & PersistenceMode.FilterCondition) != 0;
            }
            if (loadFields)
            {
                // The field collection is recreated even when the key is missing. The result is
                // then empty and holds none of the previous fields, which matches WriteFields
                // leaving out an empty collection.
                Common.Layouts.PropertyValue propertyValue = reader[global::a.bck("ᒯᓒᓎᓕᓍᓜ")];
                this.fields = new ScheduleFieldCollection(this);
                if (propertyValue != null)
                    propertyValue.DeserializeObject(this.fields);
            }
            if (loadOwners)
            {
                // Owners are recreated and deserialized in the same way as fields before h(true)
                // is called.
                Common.Layouts.PropertyValue propertyValue = reader[global::a.bck("ᒸᓠᓗᓎᓛᓜ")];
                this.owners = new ScheduleAppointmentOwnerCollection(this);
                if (propertyValue != null)
                    propertyValue.DeserializeObject(this.owners);
                this.ResetViews(true);
            }
            if (loadStoredFilters)
            {
                Common.Layouts.PropertyValue propertyValue = reader[global::a.bck("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ")];
                // Must run before the filter condition step below, whose fallback searches this
                // freshly restored rc.
                this.storedFilters = new ScheduleStoredFilterCollection(this);
                if (propertyValue != null)
                {
                    reader.DeserializeObject(global::a.bck("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), this.storedFilters);
                }
            }
            if (loadFilterCondition)
            {
                // When a filter condition was saved, a new ScheduleFilterCondition is attached to
                // this control through ais before its values are read. Otherwise om becomes the
                // first stored filter in rc that passes sf.GetIsDeleted(), and it stays unchanged if none
                // passes. WriteFilterCondition never writes a stored filter, so a layout whose
                // active filter was a stored filter always takes this fallback path.
                Common.Layouts.PropertyValue propertyValue = reader[global::a.bck("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ")];
                if (propertyValue != null)
                {
                    this.filterCondition = new ScheduleFilterCondition();
                    this.filterCondition.FilterCondition.container = this;
                    propertyValue.DeserializeObject((ScheduleFilterCondition)this.filterCondition);
                }
                else
                {
                    foreach (ScheduleStoredFilter sf in this.storedFilters)
                    {
                        if (sf.GetIsDeleted())
                        {
                            this.filterCondition = sf;
                            break;
                        }
                    }
                }
            }
            {
                Common.Layouts.PropertyValue propertyValue;
                if (loadFormatConditions)
                {
                    propertyValue = reader[global::a.bck("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ")];
                    // Recreated before deserializing, like fields and owners, so a missing key
                    // leaves no format conditions.
                    this.formatConditions = new ScheduleFormatConditionCollection(this);
                    if (propertyValue != null)
                        propertyValue.DeserializeObject(this.formatConditions);
                }
                if (loadImageList)
                    this.ReadInternalImageList(reader);
                if (loadAppearance)
                    this.ReadAppearanceProperties(reader);
                if (loadOther)
                    this.ReadLayoutProperties(reader);
                {
                    if (loadDates)
                    {
                        // Unlike the other collections, dates is replaced only when the layout
                        // contains dates, so an absent entry keeps the dates currently shown.
                        // WriteLayout often omits them: it writes dates only in DayView with more
                        // than one date.
                        propertyValue = reader[global::a.bck("ᒭᓊᓝᓎᓜ")];
                        if (propertyValue != null)
                        {
                            this.dates = new DateCollection(this);
                            reader.DeserializeObject(global::a.bck("ᒭᓊᓝᓎᓜ"), this.dates);
                        }
                    }
                    {
                        // The hour ranges and the working hours schema are restored whatever the
                        // mode. jr is rebuilt first and js is then constructed over it, so the
                        // schema works with the ranges just read, not the old collection.
                        Common.Layouts.PropertyValue propertyValue2 = reader[global::a.bck("ᒭᓊᓢᒿᓒᓎᓠᒱᓘᓞᓛᒻᓊᓗᓐᓎᓜ")];
                        this.hourRanges = new ScheduleHourRangeCollection(this);
                        if (propertyValue2 != null)
                            propertyValue2.DeserializeObject(this.hourRanges);
                        this.workingHoursSchema = new WorkingHoursSchema(this, this.hourRanges);
                        {
                            propertyValue = reader[global::a.bck("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ")];
                            if (propertyValue != null)
                                propertyValue.DeserializeObject(this.workingHoursSchema);
                            readingLayout = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each of these writers adds its collection only when it holds items. ReadLayout recreates
        /// the collection before reading, so a missing key reads back as empty.
        /// </summary>
        private void WriteFields(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.fields.Count > 0)
                writer.AddValue(global::a.bck("ᒯᓒᓎᓕᓍᓜ"), this.fields);
        }

        private void WriteOwners(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.owners.Count > 0)
                writer.AddValue(global::a.bck("ᒸᓠᓗᓎᓛᓜ"), this.owners);
        }

        private void WriteDates(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.dates.Count > 0)
                writer.AddValue(global::a.bck("ᒭᓊᓝᓎᓜ"), this.dates);
        }

        private void WriteStoredFilters(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.storedFilters.Count > 0)
                writer.AddValue(global::a.bck("ᒼᓝᓘᓛᓎᓍᒯᓒᓕᓝᓎᓛᓜ"), this.storedFilters);
        }

        /// <summary>
        /// Only a ScheduleFilterCondition is written. When om holds a stored filter nothing is
        /// written, and on reading om is chosen again from the stored filters.
        /// </summary>
        private void WriteFilterCondition(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.filterCondition != null && this.filterCondition is ScheduleFilterCondition)
                writer.AddValue(global::a.bck("ᒯᓒᓕᓝᓎᓛᒬᓘᓗᓍᓒᓝᓒᓘᓗ"), this.filterCondition);
        }

        private void WriteFormatConditions(Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.formatConditions.Count > 0)
                writer.AddValue(global::a.bck("ᒯᓘᓛᓖᓊᓝᒬᓘᓗᓍᓒᓝᓒᓘᓗᓜ"), this.formatConditions);
        }

        /// <summary>
        /// Writes one block for each set PersistenceMode flag, in the same categories ReadLayout
        /// reads. The member names, the multi-owner flag and the working hours schema are written
        /// whatever the mode.
        /// </summary>
        internal void WriteLayout(Janus.Windows.Common.Layouts.JanusLayoutWriter writer, PersistenceMode mode)
        {
            if ((mode & PersistenceMode.Fields) != 0)
                WriteFields(writer);
            if ((mode & PersistenceMode.Owners) != 0)
                WriteOwners(writer);
            if ((mode & PersistenceMode.FormatConditions) != 0)
                WriteFormatConditions(writer);
            if ((mode & PersistenceMode.StoredFilters) != 0)
                WriteStoredFilters(writer);
            if ((mode & PersistenceMode.FilterCondition) != 0)
                WriteFilterCondition(writer);
            if ((mode & PersistenceMode.InternalImageList) != 0)
                WriteInternalImageList(writer);
            // Dates are written only when three conditions hold: the flag is set, View is DayView,
            // and more than one date is present. For example, DayView with 3 dates writes them,
            // while one date, or any other view, writes nothing, and ReadLayout then keeps the
            // dates it already has.
            if ((mode & PersistenceMode.Dates) != 0 && this.View == ScheduleView.DayView && this.dates.Count > 1)
                WriteDates(writer);
            if ((mode & PersistenceMode.AppearanceProperties) != 0)
                WriteAppearanceProperties(writer);
            if ((mode & PersistenceMode.OtherProperties) != 0)
                WriteLayoutProperties(writer);
            // Each member name is written only when it differs from the default, which is the same
            // value ReadLayout falls back to when the key is absent.
            if (this.StartTimeMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒼᓝᓊᓛᓝᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), this.StartTimeMember);
            if (this.EndTimeMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒮᓗᓍᒽᓒᓖᓎᒶᓎᓖᓋᓎᓛ"), this.EndTimeMember);
            if (this.TextMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒽᓎᓡᓝᒶᓎᓖᓋᓎᓛ"), this.TextMember);
            if (this.OwnerMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒸᓠᓗᓎᓛᒶᓎᓖᓋᓎᓛ"), this.OwnerMember);
            if (this.AppointmentSettingsMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒼᓎᓝᓝᓒᓗᓐᓜᒶᓎᓖᓋᓎᓛ"), this.AppointmentSettingsMember);
            if (this.DescriptionMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒶᓎᓖᓋᓎᓛ"), this.DescriptionMember);
            if (this.RecurrenceInfoMember != global::a.bck(""))
                writer.AddValue(global::a.bck("ᒻᓎᓌᓞᓛᓛᓎᓗᓌᓎᒲᓗᓏᓘᒶᓎᓖᓋᓎᓛ"), this.RecurrenceInfoMember);
            // Written under the key that ReadLayout reads into MultiOwner, and only when rd is
            // true, since false is the read default.
            if (this.ownerSetting)
                writer.AddValue(global::a.bck("ᒶᓞᓕᓝᓒᒸᓠᓗᓎᓛ"), this.ownerSetting);
            // The working hours schema is added only when js.bfj() returns true.
            if (this.workingHoursSchema.HasContent())
                writer.AddValue(global::a.bck("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒼᓌᓑᓎᓖᓊ"), this.workingHoursSchema);
        }

        /// <summary>
        /// Always replaces internalImageList with a new ImageList. Each property falls back to the new list's own
        /// value when its key is absent, so a layout saved with no images gives an empty list with
        /// ImageList defaults. ColorDepth and ImageSize are applied before ImageStream, in the same
        /// order WriteInternalImageList writes them.
        /// </summary>
        private void ReadInternalImageList(Common.Layouts.JanusLayoutReader reader)
        {
            if (this.internalImageList != null)
                this.internalImageList = null;
            this.internalImageList = new ImageList();
            this.internalImageList.ColorDepth = (System.Windows.Forms.ColorDepth)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒬᓘᓕᓘᓛᒭᓎᓙᓝᓑ"), typeof(System.Windows.Forms.ColorDepth), this.internalImageList.ColorDepth);
            this.internalImageList.ImageSize = (System.Drawing.Size)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), typeof(System.Drawing.Size), this.internalImageList.ImageSize);
            this.internalImageList.ImageStream = (ImageListStreamer)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"), typeof(ImageListStreamer), this.internalImageList.ImageStream);
            this.internalImageList.TransparentColor = (Color)Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒽᓛᓊᓗᓜᓙᓊᓛᓎᓗᓝᒬᓘᓕᓘᓛ"), typeof(Color), this.internalImageList.TransparentColor);
        }

        /// <summary>
        /// Writes the four image list entries only when internalImageList exists and holds at least one image;
        /// otherwise nothing is written and reading creates an empty list.
        /// </summary>
        private void WriteInternalImageList(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
        {
            if (this.internalImageList != null && this.internalImageList.Images.Count > 0)
            {
                writer.AddValue(global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒬᓘᓕᓘᓛᒭᓎᓙᓝᓑ"), this.internalImageList.ColorDepth);
                writer.AddValue(global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓒᓣᓎ"), this.internalImageList.ImageSize);
                writer.AddValue(global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒲᓖᓊᓐᓎᒼᓝᓛᓎᓊᓖ"), this.internalImageList.ImageStream);
                writer.AddValue(global::a.bck("ᒲᓖᓊᓐᓎᒵᓒᓜᓝᒗᒽᓛᓊᓗᓜᓙᓊᓛᓎᓗᓝᒬᓘᓕᓘᓛ"), this.internalImageList.TransparentColor);
            }
        }
    }
}
