using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule {
    public partial class Schedule {

#region Methods

        /// <summary>
        /// Loads the specified Layout.
        /// </summary>
        public void LoadLayout(ScheduleLayout layout) {
            if (layout == null || layout.LayoutString == "") {
                throw new ArgumentNullException( );
            }
            if (!layout.IsValid) {
                throw new InvalidOperationException(ScheduleLayout.ChildInvalidLayout);
            }

            layout = layout.ApplyDefaultProperties( );

            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue scheduleValues = reader[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP];
            if (scheduleValues != null) {
                LoadProperties(scheduleValues.GetLayoutReader( ), layout.ValidMode);
                PostLayoutChanges(this.ajg, this.ajh, true);
            }
        }
#endregion

#region Data Members

        /// <summary>
        /// Gets the Xml layout string for this scheduler.
        /// </summary>
        /// <remarks>It is intended for serialization only, instead of calling it directly.</remarks>
        [Browsable(false), Localizable(true), DesignerSerializationVisibility(DesignerSerializationVisibility. Hidden)]
        public string LayoutData {
            get {
                if (ajl == null) {
                    return GetPartialLayoutData(
                        PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                        PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates);
                }
                ajl.Update( );

                return String.Empty;
            }
            set {
                if ((value != null) && (value != String.Empty)) {
                    try {
                        JanusLayoutReader layoutValues = JanusLayoutReader.FromString(value);

                        PropertyValue scheduleValues = layoutValues[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP];
                        LoadProperties(scheduleValues.GetLayoutReader( ),
                            PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                            PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates);
                    } catch (Exception e) {
                        throw new ArgumentException(TSMessageString.IVALID_LAYOUT_DATA, "value", e);
                    } 
                } else {
                    LoadProperties(new JanusLayoutReader( ), 0);
                }
            }
        }
#endregion

#region Layouts

        /// <summary>
        /// Gets or sets the Xml layout associated to the schema dynamically defined in design time.
        /// This property is for internal use only and not indicated for use in application code.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
        public ScheduleLayout DesignTimeLayout {
            get {
                try {
                    if (this.ShouldSerializeDesignTimeLayout( )) {
                        ScheduleLayout layout = new ScheduleLayout( );

                        layout.schedule = this;

                        layout.ValidMode =
                            PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                            PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates;

                        JanusLayoutWriter writer = new JanusLayoutWriter( );
                        SaveLayoutFile(writer, layout.ValidMode);
                        JanusLayoutWriter.StoreInLayout(ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP, writer, layout);

                        layout.DataMember = this.DataMember;
                        layout.DataSource = this.DataSource;

                        return layout;
                    }
                    return null;
                } catch {
                    return null;
                }
            }
            set {
                if (value != null) {
                    value.ValidMode =
                        PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                        PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates;

                    LoadLayout(value);
                }
            }
        }

        /// <summary>
        /// This method finds the requested Schedule Layout
        /// </summary>
        public ScheduleLayout FindLayout(string key) {
            return FindLayout(Layouts, key);
        }

        private ScheduleLayout FindLayout(ScheduleLayoutCollection coll, string wantedKey) {
            foreach (ScheduleLayout l in coll) {
                if (string.Compare(l.Key, wantedKey, true, CultureInfo.InvariantCulture) == 0) {
                    return l;
                } else {
                    ScheduleLayout l2 = FindLayout(l.ChildLayouts, wantedKey);
                    if (l2 != null) {
                        return l2;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the Schedule collection of the layouts stored with the control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public ScheduleLayoutCollection Layouts {
            get { return this.ajo; }
        }

        /// <summary>
        ///  Indicates whether the DesignTimeLayout should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDesignTimeLayout( ) {
            if ((this.ajj.Count > 0) && ((this.ajl == null) || ((this.ajl.ValidMode & PersistenceMode.Fields) == 0))) { return true;}

            if ((this.ako.Count > 0) && ((this.ajl == null) || ((this.ajl.ValidMode & PersistenceMode.FormatConditions) == 0))) { return true; }

            if ((this.anb.Count > 0) && ((this.ajl == null) || ((this.ajl.ValidMode & PersistenceMode.StoredFilters) == 0))) { return true; }

            if (this.akp != null && ((this.ajl == null) || ((this.ajl.ValidMode & PersistenceMode.FilterCondition) == 0))) { return true; }

            if ((this.alv != null && this.alv.Images.Count > 0) && ((this.ajl == null) || ((this.ajl.ValidMode & PersistenceMode.InternalImageList) == 0))) { return true; }

            if (afv.Exceptions.Count > 0 || afv.WorkingHoursRange.Count > 0) {
                if (this.ajl == null) { return true; }
            }

            return false;
        }

        /// <summary>
        /// Returns the current schedule layout. 
        /// </summary>
        public ScheduleLayout GetLayout( ) {
            return this.GetLayout(PersistenceMode.All);
        }

        internal ScheduleLayout GetLayout(PersistenceMode mode) {
            ScheduleLayout res = new ScheduleLayout( );

            JanusLayoutWriter writer = new JanusLayoutWriter( );
            SaveLayoutFile(writer, res.ValidMode);
            JanusLayoutWriter.StoreInLayout(ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP, writer, res);

            res.DataMember = this.DataMember;
            res.DataSource = this.DataSource;
            return res;
        }

        internal string GetPartialLayoutData(PersistenceMode mode) {
            JanusLayoutWriter writer = new JanusLayoutWriter( );
            SaveLayoutFile(writer, mode);

            PropertyValue schedule = new PropertyValue(ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP, new RawXML(writer.ToString( )));
            JanusLayoutWriter scheduleWriter = new JanusLayoutWriter(schedule, false);

            return scheduleWriter.ToString( );
        }

        /// <summary>
        /// Loads the schedule settings and layouts from the specified stream.
        /// </summary>
        public void LoadLayoutFile(Stream stream) {
            JanusLayoutReader layoutValues = JanusLayoutReader.FromStream(stream);

            PropertyValue scheduleValues = layoutValues[ScheduleLayoutConstants.SCHEDULE_XML_FILE_LAYOUT_INFORMATIONS];
            if (scheduleValues != null) {
                this.CurrentLayout = null;

                JanusLayoutReader layoutValue = scheduleValues.GetLayoutReader( );
                LoadProperties(layoutValue, 0);

                ajo.Clear( );
                scheduleValues = layoutValue[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUTS];
                if (scheduleValues != null) {
                    scheduleValues.DeserializeObject(ajo);
                }

                ScheduleLayout layout = ajo.FirstEnabledLayout;
                if (layout != null) {
                    this.CurrentLayout = layout;
                } else {
                    this.CurrentLayout = null;
                    this.OnLayoutLoad(new EventArgs( ));
                }
            }
        }

        /// <summary>
        /// Saves the schedule settings and layouts to the specified stream.
        /// </summary>
        public void SaveLayoutFile(Stream stream) {
            if (this.ajl != null) {
                this.ajl.Update( );
            }

            PropertyValue val = new PropertyValue(ScheduleLayoutConstants.SCHEDULE_XML_FILE_LAYOUT_INFORMATIONS, this);
            val.LayoutType = this.GetType( ).Namespace + ".Schedule";
            JanusLayoutWriter scheduleWriter = new JanusLayoutWriter(val, true);
            scheduleWriter.FillStream(stream);
        }

#endregion

        /// <summary>
        /// Gets or sets the current selected appointment.
        /// </summary>
        [Browsable(false), DefaultValue(null)]
        public ScheduleAppointment CurrentAppointment {
            get { return this.aia; }
            set {
                this.aia = value;
                this.alh.Clear();
                this.ResetDayViewEditState( );

                if (this.afp.Contains(value)) {
                    this.aia.Selected = true;

                    DateSeparatorArea curDsa;

                    if (this.aia.EndTime.TimeOfDay < FirstVisibleTime || this.aia.StartTime.TimeOfDay > LastVisibleTime) {
                        this.EnsureVisible(this.aia);
                    }
                    Refresh(null);

                    if (aiz && this.aia != null) {
                        curDsa = GetDateSeparatorArea(this.aia);
                        if (curDsa != null) {
                            BeginEdit(curDsa, this.aia.Text);
                        }
                    }
                }
            }
        }

        #region Data Bound Properties

        internal CurrencyManager ListManager {
            get { return ajq; }
            set {
                if (ajq != value) {
                    UnattachManagerEvents( );
                    ajq = value;
                    if (ajq != null) {
                        ajf = ListManager.List;
                    } else {
                        ajf = null;
                    }

                    OnListReset( );

                    AttachManagerEvents( );
                }
            }
        } 

        private void UnattachManagerEvents( ) {
            if (ajq != null) {
                if (IsBindingList( )) {
                    ((IBindingList)ListManager.List).ListChanged -= new ListChangedEventHandler(this.OnDataListChanged);
                }
                ListManager.ItemChanged -= new ItemChangedEventHandler(this.OnManagerItemChanged);
            }
        }

        private void AttachManagerEvents( ) {
            if (ajq != null) {
                if (IsBindingList( )) {
                    ((IBindingList)ListManager.List).ListChanged += new ListChangedEventHandler(this.OnDataListChanged);
                }
                ListManager.ItemChanged += new ItemChangedEventHandler(this.OnManagerItemChanged);
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.Owner"/> of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with OwnerMember</para>
        /// </remarks>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsConverter)), Category("Data"), Description("Specifies the property of the data source to map to the Owner property of the ScheduleAppointment objects."), EditorAttribute(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string OwnerMember {
            get { return ajr.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajr)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajr = currentBindingMemberInfo;
                        akl = ajr.BindingField;
                        OnListReset( );
                    } else {
                        ajr = currentBindingMemberInfo;
                        akl = ajr.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.RecurrencePattern"/> property of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with RecurrenceInfoMember</para>
        /// </remarks>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsConverter)), Category("Data"), Description("Specifies the property of the data source to map to the RecurrencePattern property of the ScheduleAppointment objects."), EditorAttribute(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string RecurrenceInfoMember {
            get { return ajs.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajs)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajs = currentBindingMemberInfo;
                        akm = ajs.BindingField;
                        OnListReset( );
                    } else {
                        ajs = currentBindingMemberInfo;
                        akm = ajs.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports some layout properties of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with AppointmentSettingsMember</para>
        /// </remarks>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsConverter)), Category("Data"), Description("Specifies specifying the property of the data source to map to some layout properties of the ScheduleAppointment objects."), EditorAttribute(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string AppointmentSettingsMember {
            get { return ajt.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajt)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajt = currentBindingMemberInfo;
                        akn = ajt.BindingField;
                        OnListReset( );
                    } else {
                        ajt = currentBindingMemberInfo;
                        akn = ajt.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.StartTime"/> property of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with StartTimeMember</para>
        /// </remarks>
        [TypeConverter( typeof( Janus.Windows.Schedule.Design.DataSourceFieldsConverter ) ), Category("Data"), Description("Specifies the property of the data source to map to the StartTime property of the ScheduleAppointment objects."), EditorAttribute( typeof (Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof (UITypeEditor)), DefaultValue("")]
        public string StartTimeMember {
            get { return aju.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.aju)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        aju = currentBindingMemberInfo;
                        akh = aju.BindingField;
                        OnListReset( );
                    } else {
                        aju = currentBindingMemberInfo;
                        akh = aju.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.EndTime"/> property of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with EndTimeMember</para>
        /// </remarks>
        [TypeConverter( typeof( Janus.Windows.Schedule.Design.DataSourceFieldsConverter ) ), Category("Data"), Description("Specifies the property of the data source to map to the EndTime property of the ScheduleAppointment objects."), EditorAttribute( typeof (Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof (UITypeEditor)), DefaultValue("")]
        public string EndTimeMember {
            get { return ajv.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajv)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajv = currentBindingMemberInfo;
                        aki = ajv.BindingField;
                        OnListReset( );
                    } else {
                        ajv = currentBindingMemberInfo;
                        aki = ajv.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the property of a specified object.
        /// </summary>
        /// <param name="pos">Specifies the object within the associated binding context that will be updated.</param>
        /// <param name="dataField">Specifies the data field to be updated. This data field corresponds to a property defined in the dynamic schema.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        private void SetValue(object pos, string dataField, object val) {
            if (this.ajq != null) {
                if (this.aho) {
                    throw new InvalidOperationException(TSMessageString.TRANSACTION_WAITING);
                }

                if ((val == null) && pos is DataRowView) {
                    val = DBNull.Value;
                }

                PropertyDescriptorCollection props = this.ajq.GetItemProperties( );

                PropertyDescriptor prop = props.Find(dataField, true);
                if (prop != null) {
                    prop.SetValue(pos, val);
                }
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="dataField">Specifies the data field to be updated. This data field corresponds to a property defined in the dynamic schema.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void SetValue(ScheduleAppointment appt, string dataField, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, dataField, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], dataField, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="fieldIndex">Specifies the index of the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void SetValue(ScheduleAppointment appt, int fieldIndex, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, this.ajj[fieldIndex].DataMember, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], this.ajj[fieldIndex].DataMember, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="field">Specifies the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void SetValue(ScheduleAppointment appt, ScheduleField field, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, field.DataMember, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], field.DataMember, val);
            }
        }

        private void PostSetValue(object pos, string dataField, object val) {
            if (this.ajq != null) {
                if (this.aho) {
                    throw new InvalidOperationException(TSMessageString.TRANSACTION_WAITING);
                }

                if ((val == null) && pos is DataRowView) {
                    val = DBNull.Value;
                }

                PropertyDescriptorCollection props = this.ajq.GetItemProperties( );

                PropertyDescriptor prop = props.Find(dataField, true);
                if (prop != null) {
                    prop.SetValue(pos, val);
                }
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="dataField">Specifies the data field to be updated. This data field corresponds to a property defined in the dynamic schema.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void PostSetValue(ScheduleAppointment appt, string dataField, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, dataField, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], dataField, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="fieldIndex">Specifies the index of the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void PostSetValue(ScheduleAppointment appt, int fieldIndex, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, this.ajj[fieldIndex].DataMember, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], this.ajj[fieldIndex].DataMember, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="field">Specifies the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void PostSetValue(ScheduleAppointment appt, ScheduleField field, object val) {
            if (appt.drv != null) {
                PostSetValue(appt.drv, field.DataMember, val);
            } else if (appt.msi >= 0) {
                PostSetValue(this.ajq.List[appt.msi], field.DataMember, val);
            }
        }

        /// <summary>
        /// Gets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be read.</param>
        /// <param name="field">Specifies the field to be read.</param>
        /// <returns>Returns the value of the associated data field as an object from the specified object.</returns>
        internal object GetValue(ScheduleAppointment appt, ScheduleField field) {
            return this.GetValue(appt, field.DataMember);
        }

        /// <summary>
        /// Gets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be read.</param>
        /// <param name="fieldIndex">Specifies the index of the field to be read.</param>
        /// <returns>Returns the value of the associated data field as an object from the specified object.</returns>
        internal object GetValue(ScheduleAppointment appt, int fieldIndex) {
            try {
                return this.GetValue(appt, this.ajj[fieldIndex].DataMember);
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Gets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be read.</param>
        /// <param name="dataField">Specifies the data field to be read. This data field corresponds to a property defined in the dynamic schema.</param>
        /// <returns>Returns the value of the associated data field as an object from the specified object.</returns>
        internal object GetValue(ScheduleAppointment appt, string dataField) {
            try {
                if (appt.DataSourceRecurrenceState == RecurrenceState.Occurrence && appt.MasterAppointment != null) {
                    return this.GetValue(appt.MasterAppointment, dataField);
                }

                PropertyDescriptorCollection props;
                PropertyDescriptor prop;
                object val;
                if (this.ajq != null) {
                    props = this.ajq.GetItemProperties( );

                    if (dataField.Length > 0) {
                        prop = props.Find(dataField, true);
                        if (prop != null) {
                            if (appt.drv != null) {
                                val = prop.GetValue(appt.drv);
                            } else {
                                val = prop.GetValue(this.ajq.List [appt.msi]);
                            }

                            if (val == DBNull.Value) {
                                return null;
                            }
                            return val;
                        }
                        return null;
                    }
                }
                return null;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.Text"/> property of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with TextMember</para>
        /// </remarks>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsConverter)), Category("Data"), Description("Specifies the property of the data source to map to the Text property of the ScheduleAppointment objects."), EditorAttribute(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string TextMember {
            get { return ajw.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajw)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajw = currentBindingMemberInfo;
                        akj = ajw.BindingField;
                        OnListReset( );
                    } else {
                        ajw = currentBindingMemberInfo;
                        akj = ajw.BindingField;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data member that supports the <see cref="P:Janus.Windows.Schedule.ScheduleAppointment.Description"/> of the schedule appointment object.
        /// </summary>
        /// <remarks>
        /// <para>Use the DataMember together with DescriptionMember</para>
        /// </remarks>
        [TypeConverter(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsConverter)), Category("Data"), Description("Specifies the property of the data source to map to the Description property of the ScheduleAppointment objects."), EditorAttribute(typeof(Janus.Windows.Schedule.Design.DataSourceFieldsEditor), typeof(System.Drawing.Design.UITypeEditor)), DefaultValue("")]
        public string DescriptionMember {
            get { return ajx.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ajx)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ajx = currentBindingMemberInfo;
                        akk = ajx.BindingField;
                        OnListReset( );
                    } else {
                        ajx = currentBindingMemberInfo;
                        akk = ajx.BindingField;
                    }
                }
            }
        }

        private void CalculatePropertyDescriptors( ) {
            if (this.ajq != null) {
                this.ajz = null;
                this.aka = null;
                this.akb = null;
                this.ajy = null;
                this.akc = null;
                this.akd = null;
                this.ake = null;
                PropertyDescriptorCollection props = this.ajq.GetItemProperties( );
                if (this.StartMember.Length > 0) { this.ajz = props.Find(this.StartMember, true);}
                if (this.EndMember.Length > 0) { this.aka = props.Find(this.EndMember, true);}
                if (this.InternalTextMember.Length > 0) { this.akb = props.Find(this.InternalTextMember, true);}
                if (this.RecurrenceInfoMemberMember.Length > 0) { this.akd = props.Find(this.RecurrenceInfoMemberMember, true);}
                if (this.AppointmentSettingMember.Length > 0) { this.ake = props.Find(this.AppointmentSettingMember, true);}
                if (this.InternalDescriptionMember.Length > 0) { this.akc = props.Find(this.InternalDescriptionMember, true);}
                if (this.InternalOwnerMember.Length > 0) { this.ajy = props.Find(this.InternalOwnerMember, true);}
            }
        }

        #endregion

#region DataTable

        internal void AddField(ScheduleField field, FieldEditType change) {
            if ((this.UsingDataTable) && (this.akg != null)) {
                switch (change) {
                    case FieldEditType.Add:
                        this.akg.Columns.Add(field.DataMember, field.Type);
                        break;
                    case FieldEditType.Remove:
                        this.akg.Columns.Remove(field.DataMember);
                        break;
                    case FieldEditType.Clear:
                        this.InitTable( );
                        break;
                }
            }
        }

        internal bool UsingDataTable {
            get { return this.akf; }
            set {
                if (this.akf != value) {
                    if (this.akf) {
                        this.UninitTable( );
                    }
                    this.akf = value;
                    if (this.akf) {
                        this.InitTable( );
                    }
                }
            }
        }

        internal TypeCode GetFieldTypeCode(ScheduleField field) {
            try {
                if (this.ajq != null) {
                    PropertyDescriptorCollection props = this.ajq.GetItemProperties( );
                    if (field.DataMember.Length > 0) {
                        PropertyDescriptor prop = props.Find(field.DataMember, true);
                        if (prop != null) {
                            return Type.GetTypeCode(prop.PropertyType);
                        }
                    }
                }
                return TypeCode.String;
            } catch {
                return TypeCode.String;
            }
        }

        internal string StartMember {
            get {
                if (this.akf) {
                    return this.datatableStartMember;
                }
                return this.akh;
            }
        }

        internal string EndMember {
            get {
                if (this.akf) {
                    return this.datatableEndMember;
                }
                return this.aki;
            }
        } 

        internal string InternalTextMember {
            get {
                if (this.akf) {
                    return this.datatableTextMember;
                }
                return this.akj;
            }
        }

        internal string InternalDescriptionMember {
            get {
                if (this.akf) {
                    return this.datatableDescriptionMember;
                }
                return this.akk;
            }
        }

        internal string InternalOwnerMember {
            get {
                if (this.akf) {
                    return this.datatableOwnerMember;
                }
                return this.akl;
            }
        }

        internal string RecurrenceInfoMemberMember {
            get {
                if (this.akf) {
                    return this.datatableRecurrenceInfoMember;
                }
                return this.akm;
            }
        }

        internal string AppointmentSettingMember {
            get {
                if (this.akf) {
                    return this.datatableAppointSettingMember;
                }
                return this.akn;
            }
        }

        #endregion
    }
}
