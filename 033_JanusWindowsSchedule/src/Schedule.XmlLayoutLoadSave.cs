/*
 * Restores and stores the control's layout through keyed reads and writes on the layout reader and
 * writer. The persistence-mode overloads act as the entry points. On load, each collection is
 * rebuilt in a fixed order: stored filters come before the current filter, and hour ranges come
 * before the working hours schema. Then the appearance overload and the property loader run. On
 * save, each section is written only when its mode bit is set and it holds something, so an absent
 * key on load means empty or default.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Configuration;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.Schedule
{
    public partial class Schedule : ScrollableBase, IJanusXmlLayoutsSupport, ISupportInitialize, ITextBoxOwner, IPersistComponentSettings
    {
        #region Public Methods
        /// <summary>
        /// Copies appearance values from the reader onto the control. Style objects such as aff and
        /// afa are passed by key to XmlLayoutLoadObject. Scalar values come from GetPropertyValue
        /// with a typed default. The order matters because OfficeColorScheme must be read before
        /// VisualStyle, and the change notification comes last.
        /// </summary>
        private void XmlLayoutLoadLayout(JanusLayoutReader reader)
        {
            this.XmlLayoutLoadObject(reader , "actionHeaderStyle" , this.aff);
            this.XmlLayoutLoadObject(reader , "actionColStyle" , this.afa);
            this.XmlLayoutLoadObject(reader , "actionRowStyle" , this.aez);
            this.XmlLayoutLoadObject(reader , "actionRowHeaderAltStyle" , this.afi);
            // Unlike the scalar reads, this deserializes into the existing VisualStyleAreas
            // object, not a new value.
            reader.DeserializeObject("arrowColor",  this.VisualStyleAreas);
            this.alf  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "arrowBackColor", typeof(Color), Color.Black));
            this.XmlLayoutLoadObject(reader , "arrowStyle" , this.afg);
            this.BackColor  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "backColor", typeof(Color), System.Drawing.SystemColors.Window));
            this.aeu  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "backColorAlt", typeof(Color), Color.Empty));
            // The same "font" key is read again further down, where Font itself is assigned only
            // when a value was stored.
            this.ahe  = (Font)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "font", typeof(Font), null));
            this.FlatBorderColor  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "flatBorderColor", typeof(Color), Color.Empty));
            this.ahq  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "flatBorderLightColor", typeof(Color), Color.Empty));
            this.ahp  = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "flatBorderDarkColor", typeof(Color), Color.Empty));
            this.XmlLayoutLoadObject(reader , "headerStyle" , this.afe);
            this.XmlLayoutLoadObject(reader , "colStyle" , this.aew);
            this.XmlLayoutLoadObject(reader , "rowColStyle" , this.aey);
            this.agy = (Font)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionRowsFont", typeof(Font), null));
            reader.DeserializeObject("actionColor",  this._actionColor);
            this.XmlLayoutLoadObject(reader , "rowStyle" , this.afb);
            this.XmlLayoutLoadObject(reader , "rowAltStyle" , this.afc);
            this.XmlLayoutLoadObject(reader , "rowHeaderStyle" , this.afd);
            this.XmlLayoutLoadObject(reader , "rowHeaderAltStyle" , this.aex);
            this.ahc = (Font)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "fontBodyHeader", typeof(Font), null));
            this.XmlLayoutLoadObject(reader , "bodyHeaderStyle" , this.afh);
            this.agr = (int)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionBackgroundAlpha", typeof(int), 255));
            this.ago = (AlphaMode)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionBackAlphaMode", typeof(AlphaMode), AlphaMode.Opaque));
            this.agp = (AlphaMode)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionBackColorAlphaMode", typeof(AlphaMode), AlphaMode.Empty));
            this.agq = (AlphaMode)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionBackColorAltAlphaMode", typeof(AlphaMode), AlphaMode.Empty));
            this.BackgroundImage  = (Image)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "backgroundImage", typeof(Image), null));
            this.agu  = (ImageDrawMode)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "backgroundImageDrawMode", typeof(ImageDrawMode), ImageDrawMode.Stretched));
            this.BorderStyle  = (BorderStyle)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "borderStyle", typeof(BorderStyle), Janus.Windows.Schedule.BorderStyle.SunkenLight3D));
            this.alr  = (ClockStyle)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "clockStyle", typeof(ClockStyle), Janus.Windows.Schedule.ClockStyle.Enhanced));
            this.aet  = (float)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionHeight", typeof(float), 0.0f));
            this.als  = (Appearance)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "selectorAppearance", typeof(Appearance), Appearance.Light3D));
            this.amv  = (bool)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "autoScroll", typeof(bool), true));
            this.ahg  = (bool)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "flatBorder", typeof(bool), true));
            this.aee  = (TriState)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "actionsHorizontalDragging", typeof(TriState), TriState.Empty));
            this.ami  = (bool)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "alwaysShowCapital", typeof(bool), true));
            // The "officeColorScheme" key is read first as the Office2007ColorScheme enum. That
            // value is converted with FromOffice2007 and passed as the default when the same key
            // is read again as OfficeColorScheme.
            Office2007ColorScheme m_officeColorScheme = (Office2007ColorScheme)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "officeColorScheme", typeof(Office2007ColorScheme), Janus.Windows.Schedule.Office2007ColorScheme.Default));
            Color m_officeCustomColor = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "officeCustomColor", typeof(Color), Color.Empty));
            this.OfficeColorScheme = (OfficeColorScheme)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "officeColorScheme", typeof(OfficeColorScheme), OfficeColorSchemeConverter.FromOffice2007(m_officeColorScheme)));
            // The earlier read of "officeCustomColor" becomes the default for this second read of
            // the same key.
            this.OfficeCustomColor = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "officeCustomColor", typeof(Color), m_officeCustomColor));
            this.OfficeScrollBarStyle = (OfficeScrollBarStyle)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "officeScrollBarStyle", typeof(OfficeScrollBarStyle), Janus.Windows.Schedule.OfficeScrollBarStyle.Dark));
            this.ThemedAreas  = (ThemedArea)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "themedAreas", typeof(ThemedArea), ThemedArea.All));
            View = (ScheduleView)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "View", typeof(ScheduleView), ScheduleView.DayView ));
            // Assigning Font only for a non-null value keeps the control's current font when the
            // layout stores none.
            object objValue = Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "font", typeof(Font), null);
            if(objValue != null)
            {
                Font  = (System.Drawing.Font) objValue;
            }
            this.VisualStyle = (VisualStyle)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "visualStyle", typeof(VisualStyle), VisualStyle.Standard));
            // The watermark object in agt is reset before the stored values are deserialized into
            // it, so values already on it do not carry into the load.
            this.ResetWatermarkImage();
            reader.DeserializeObject("WatermarkImage", this.agt);
            // This is raised once, after every appearance value is in place, rather than once per
            // property.
            OnAreaStyleChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Loads a layout, limiting which sections are read by persistenceMode. The data member
        /// names, MultiOwner, hour ranges and working hours schema are read under every
        /// mode. PersistenceMode.None means load everything, because the flags start true and are
        /// only narrowed when some bit is set. For example, Fields | Dates leaves flag and flag6
        /// true and clears flag2, flag3, flag4, flag5, flag7, flag8 and flag9. As a result, appearance,
        /// owners, stored filters, the filter condition, format conditions and the image list keep their
        /// current values.
        /// </summary>
        internal void XmlLayoutLoadLayout(JanusLayoutReader reader , PersistenceMode persistenceMode)
        {
            // ajk stays true for the whole load and is cleared only after the last section.
            this.ajk = true;
            PersistenceMode persistence = persistenceMode;
            // These four members are always assigned, so a layout without the key sets them to an
            // empty string.
            this.StartTimeMember = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "startTimeMember", typeof(string), ""));
            this.EndTimeMember = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "endTimeMember", typeof(string), ""));
            this.TextMember = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "textMember", typeof(string), ""));
            this.OwnerMember = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "ownerMember", typeof(string), ""));
            // The description, recurrence info and appointment settings members are assigned only
            // when a non-empty value was stored. An absent key therefore keeps the current member
            // name.
            string str2 = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "descriptionMember", typeof(string), ""));
            if (str2.Length > 0)
            {
                this.DescriptionMember = str2;
            }
            string str3 = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "recurrenceInfoMember", typeof(string), ""));
            if (str3.Length > 0)
            {
                this.RecurrenceInfoMember = str3;
            }
            string str4 = (string)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "appointmentSettingsMember", typeof(string), ""));
            if (str4.Length > 0)
            {
                this.AppointmentSettingsMember = str4;
            }
            this.MultiOwner = (bool)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "multiOwner", typeof(bool), false));
            bool flag = true;
            bool flag2 = true;
            bool flag3 = true;
            bool flag4 = true;
            bool flag5 = true;
            bool flag6 = true;
            bool flag7 = true;
            // flag8 is cleared below when the Owners bit is absent, matching the save.
            bool flag8 = true;
            bool flag9 = true;
            if (persistence != PersistenceMode.None)
            {
                flag = (persistence & PersistenceMode.Fields) != PersistenceMode.None;
                flag2 = (persistence & PersistenceMode.InternalImageList) != PersistenceMode.None;
                flag7 = (persistence & PersistenceMode.FormatConditions) != PersistenceMode.None;
                flag3 = (persistence & PersistenceMode.AppearanceProperties) != PersistenceMode.None;
                flag4 = (persistence & PersistenceMode.OtherProperties) != PersistenceMode.None;
                flag5 = (persistence & PersistenceMode.StoredFilters) != PersistenceMode.None;
                flag6 = (persistence & PersistenceMode.Dates) != PersistenceMode.None;
                flag9 = (persistence & PersistenceMode.FilterCondition) != PersistenceMode.None;
                flag8 = (persistence & PersistenceMode.Owners) != PersistenceMode.None;
            }
            if (flag)
            {
                PropertyValue propertyValue = reader["Fields"];
                // A new collection replaces the old one even when the layout has no "Fields"
                // entry, which leaves the control with no fields.
                this.ajj = new ScheduleFieldCollection(this);
                if (propertyValue != null)
                {
                    propertyValue.DeserializeObject(this.ajj);
                }
            }
            if (flag8)
            {
                PropertyValue propertyValue2 = reader["Owners"];
                this.afo = new ScheduleAppointmentOwnerCollection(this);
                if (propertyValue2 != null)
                {
                    propertyValue2.DeserializeObject(this.afo);
                }
                // This runs after the owner collection has been replaced, so the current owner is
                // chosen from the freshly loaded owners.
                this.SetCurrentOwner(true);
            }
            if (flag5)
            {
                PropertyValue propertyValue3 = reader["StoredFilters"];
                // Stored filters are loaded before the filter condition, so the fallback search
                // below sees the filters from this layout.
                this.anb = new ScheduleStoredFilterCollection(this);
                if (propertyValue3 != null)
                {
                    reader.DeserializeObject("StoredFilters", this.anb);
                }
            }
            if (flag9)
            {
                PropertyValue propertyValue4 = reader["filterCondition"];
                if (propertyValue4 != null)
                {
                    // The new condition's FilterCondition is tied to this schedule before
                    // deserialization fills it in.
                    this.akp = new ScheduleFilterCondition();
                    this.akp.FilterCondition.Schedule = this;
                    propertyValue4.DeserializeObject(this.akp  as ScheduleFilterCondition);
                }
                else
                {
                    // With no stored filterCondition, the first stored filter that reports
                    // IsCurrentFilter becomes akp. If none does, akp keeps its previous value.
                    // When flag5 is false, this search runs over the stored filters already held.
                    foreach (ScheduleStoredFilter filter in this.anb)
                    {
                        if (filter.IsCurrentFilter())
                        {
                            this.akp = filter;
                            break;
                        }
                    }
                }
            }
            if (flag7)
            {
                PropertyValue propertyValue5 = reader["formatConditions"];
                this.ako = new ScheduleFormatConditionCollection(this);
                if (propertyValue5 != null)
                {
                    propertyValue5.DeserializeObject(this.ako);
                }
            }
            if (flag2)
            {
                // The image list is loaded ahead of the appearance and other properties.
                this.XmlLayoutLoadLayoutImageList(reader);
            }
            if (flag3)
            {
                this.XmlLayoutLoadLayout(reader);
            }
            if (flag4)
            {
                this.XmlLayoutLoadLayoutProperties(reader);
            }
            if (flag6)
            {
                PropertyValue propertyValue6 = reader["Dates"];
                // Unlike fields and owners, aft is replaced only when the layout holds "Dates", so
                // a layout saved without dates leaves the current dates untouched.
                if (propertyValue6 != null)
                {
                    this.aft = new DateCollection(this);
                    reader.DeserializeObject("Dates", this.aft);
                }
            }
            PropertyValue propertyValue7 = reader["HourRanges"];
            // The hour ranges are rebuilt first because the working hours schema is constructed
            // over this same collection. The schema's own stored values are then deserialized into
            // it.
            this.afu = new ScheduleHourRangeCollection(this);
            if (propertyValue7 != null)
            {
                propertyValue7.DeserializeObject(this.afu);
            }
            this.afv = new WorkingHoursSchema(this, this.afu);
            PropertyValue propertyValue8 = reader["WorkingHoursSchema"];
            if (propertyValue8 != null)
            {
                propertyValue8.DeserializeObject(this.afv);
            }
            this.ajk = false;
        }
        /// <summary>
        /// Writes the field collection under "Fields", but only when it is non-empty. The loader
        /// reads a missing key as an empty collection.
        /// </summary>
        private void XmlLayoutSaveLFormatConditions(JanusLayoutWriter writer)
        {
            if (this.ajj.Count > 0)
            {
                writer.AddValue("Fields", this.ajj);
            }
        }
        /// <summary>
        /// Writes owners under "Owners" only when there is at least one. On load, a missing key
        /// gives an empty owner collection.
        /// </summary>
        private void XmlLayoutSaveOwners(JanusLayoutWriter writer)
        {
            if (this.afo.Count > 0)
            {
                writer.AddValue("Owners", this.afo);
            }
        }
        /// <summary>
        /// Writes aft under "Dates" when it holds any date. The caller narrows this further to day
        /// view with more than one date.
        /// </summary>
        private void XmlLayoutSaveDates(JanusLayoutWriter writer)
        {
            if (this.aft.Count > 0)
            {
                writer.AddValue("Dates", this.aft);
            }
        }
        private void XmlLayoutSaveStoredFilters(JanusLayoutWriter writer)
        {
            if (this.anb.Count > 0)
            {
                writer.AddValue("StoredFilters", this.anb);
            }
        }
        /// <summary>
        /// akp is written only when it is a standalone ScheduleFilterCondition. When akp is one of
        /// the stored filters, nothing is written here. On load, the filter is then found again
        /// through IsCurrentFilter among the stored filters.
        /// </summary>
        private void XmlLayoutSaveFilterCondition(JanusLayoutWriter writer)
        {
            if (this.akp != null && this.akp is ScheduleFilterCondition)
            {
                writer.AddValue("filterCondition", this.akp );
            }
        }
        private void XmlLayoutSaveConditions(JanusLayoutWriter writer)
        {
            if (this.ako.Count > 0)
            {
                writer.AddValue("formatConditions", this.ako);
            }
        }
        /// <summary>
        /// Writes each section whose bit is set in persistenceMode. Unlike the loader, a mode of
        /// None writes no section, although the member names, multiOwner and the working hours
        /// schema are written under every mode. Each key is independent, so the write order does
        /// not need to match the load order.
        /// </summary>
        internal void XmlLayoutSaveLayout(JanusLayoutWriter writer, PersistenceMode persistenceMode)
        {
            if ((persistenceMode & PersistenceMode.Fields) != PersistenceMode.None)
            {
                this.XmlLayoutSaveLFormatConditions(writer);
            }
            if ((persistenceMode & PersistenceMode.Owners) != PersistenceMode.None)
            {
                this.XmlLayoutSaveOwners(writer);
            }
            if ((persistenceMode & PersistenceMode.FormatConditions) != PersistenceMode.None)
            {
                this.XmlLayoutSaveConditions(writer);
            }
            if ((persistenceMode & PersistenceMode.StoredFilters) != PersistenceMode.None)
            {
                this.XmlLayoutSaveStoredFilters(writer);
            }
            if ((persistenceMode & PersistenceMode.FilterCondition) != PersistenceMode.None)
            {
                this.XmlLayoutSaveFilterCondition(writer);
            }
            if ((persistenceMode & PersistenceMode.InternalImageList) != PersistenceMode.None)
            {
                this.XmlLayoutSaveLayoutImageList(writer);
            }
            // Dates are written only in day view with at least two dates. For example, a single
            // date in day view is not written, and loading that layout leaves the control's dates
            // as they are.
            if (((persistenceMode & PersistenceMode.Dates) != PersistenceMode.None) && (this.View == ScheduleView.DayView) && (this.aft.Count > 1))
            {
                this.XmlLayoutSaveDates(writer);
            }
            if ((persistenceMode & PersistenceMode.AppearanceProperties) != PersistenceMode.None)
            {
                this.XmlLayoutSaveLayout(writer);
            }
            if ((persistenceMode & PersistenceMode.OtherProperties) != PersistenceMode.None)
            {
                this.XmlLayoutSaveLayoutProperties(writer);
            }
            // Empty member names are skipped. The loader then reads them back as an empty string,
            // or for the optional members keeps the current value.
            if (this.StartTimeMember != "")
            {
                writer.AddValue("startTimeMember", this.StartTimeMember);
            }
            if (this.EndTimeMember != "")
            {
                writer.AddValue("endTimeMember", this.EndTimeMember);
            }
            if (this.TextMember != "")
            {
                writer.AddValue("textMember", this.TextMember);
            }
            if (this.OwnerMember != "")
            {
                writer.AddValue("ownerMember", this.OwnerMember);
            }
            if (this.AppointmentSettingsMember != "")
            {
                writer.AddValue("appointmentSettingsMember", this.AppointmentSettingsMember);
            }
            if (this.DescriptionMember != "")
            {
                writer.AddValue("descriptionMember", this.DescriptionMember);
            }
            if (this.RecurrenceInfoMember != "")
            {
                writer.AddValue("recurrenceInfoMember", this.RecurrenceInfoMember);
            }
            // anc is written only when true, which matches the false default used when
            // "multiOwner" is read back.
            if (this.anc != false)
            {
                writer.AddValue("multiOwner", this.anc);
            }
            // The working hours schema is written only when ShouldSerialize reports something
            // worth storing. If it is absent, the loader leaves the newly built schema as
            // constructed.
            if (this.afv.ShouldSerialize())
            {
                writer.AddValue("WorkingHoursSchema", this.afv);
            }
        }
        private void XmlLayoutLoadLayoutImageList(JanusLayoutReader reader)
        {
            // The current list is dropped and a new ImageList is always created, even if the
            // layout stores no image list keys.
            if (this.alv != null)
            {
                this.alv = null;
            }
            this.alv = new System.Windows.Forms.ImageList();
            // Each read uses the new list's own current value as its default, so absent keys leave
            // the ImageList defaults. ColorDepth and ImageSize are set before ImageStream because
            // changing either on a WinForms ImageList discards the images it already holds.
            this.alv.ColorDepth = (ColorDepth)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "imageList.ColorDepth", typeof(ColorDepth), this.alv.ColorDepth));
            this.alv.ImageSize = (Size)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "imageList.ImageSize", typeof(Size), this.alv.ImageSize));
            this.alv.ImageStream = (ImageListStreamer)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "imageList.ImageStream", typeof(ImageListStreamer), this.alv.ImageStream));
            this.alv.TransparentColor = (Color)(Janus.Windows.Common.Layouts.JanusLayoutReader.GetPropertyValue(reader, "imageList.TransparentColor", typeof(Color), this.alv.TransparentColor));
        }
        private void XmlLayoutSaveLayoutImageList(JanusLayoutWriter writer)
        {
            // Nothing is written for a null or empty list. Loading such a layout still replaces
            // alv with a new empty list when the image list section is selected.
            if (this.alv != null && (this.alv.Images.Count > 0))
            {
                writer.AddValue("imageList.ColorDepth", this.alv.ColorDepth);
                writer.AddValue("imageList.ImageSize", this.alv.ImageSize);
                writer.AddValue("imageList.ImageStream", this.alv.ImageStream);
                writer.AddValue("imageList.TransparentColor", this.alv.TransparentColor);
            }
        }
        #endregion
    }
}
