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
            if (!layout.IsTopoLayout) {
                throw new InvalidOperationException(ScheduleLayout.ChildInvalidLayout);
            }

            layout = layout.GetMergedLayout( );

            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue scheduleValues = reader[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP];
            if (scheduleValues != null) {
                ReadLayout(scheduleValues.GetLayoutReader( ), layout.PersistenceMode);
                SetDataConnection(this.dataSource, this.dataMember, true);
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
                if (currentLayout == null) {
                    return GetPartialLayoutData(
                        PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                        PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates);
                }
                currentLayout.Update( );

                return String.Empty;
            }
            set {
                if ((value != null) && (value != String.Empty)) {
                    try {
                        JanusLayoutReader layoutValues = JanusLayoutReader.FromString(value);

                        PropertyValue scheduleValues = layoutValues[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP];
                        ReadLayout(scheduleValues.GetLayoutReader( ),
                            PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                            PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates);
                    } catch (Exception e) {
                        throw new ArgumentException(TSMessageString.IVALID_LAYOUT_DATA, "value", e);
                    } 
                } else {
                    ReadLayout(new JanusLayoutReader( ), 0);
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

                        layout.PersistenceMode =
                            PersistenceMode.Fields | PersistenceMode.FormatConditions | PersistenceMode.StoredFilters |
                            PersistenceMode.FilterCondition | PersistenceMode.InternalImageList | PersistenceMode.Dates;

                        JanusLayoutWriter writer = new JanusLayoutWriter( );
                        WriteLayout(writer, layout.PersistenceMode);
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
                    value.PersistenceMode =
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
            get { return this.layouts; }
        }

        /// <summary>
        ///  Indicates whether the DesignTimeLayout should be persisted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDesignTimeLayout( ) {
            if ((this.fields.Count > 0) && ((this.currentLayout == null) || ((this.currentLayout.PersistenceMode & PersistenceMode.Fields) == 0))) { return true;}

            if ((this.formatConditions.Count > 0) && ((this.currentLayout == null) || ((this.currentLayout.PersistenceMode & PersistenceMode.FormatConditions) == 0))) { return true; }

            if ((this.storedFilters.Count > 0) && ((this.currentLayout == null) || ((this.currentLayout.PersistenceMode & PersistenceMode.StoredFilters) == 0))) { return true; }

            if (this.filterCondition != null && ((this.currentLayout == null) || ((this.currentLayout.PersistenceMode & PersistenceMode.FilterCondition) == 0))) { return true; }

            if ((this.internalImageList != null && this.internalImageList.Images.Count > 0) && ((this.currentLayout == null) || ((this.currentLayout.PersistenceMode & PersistenceMode.InternalImageList) == 0))) { return true; }

            if (workingHoursSchema.Exceptions.Count > 0 || workingHoursSchema.WorkingHoursRange.Count > 0) {
                if (this.currentLayout == null) { return true; }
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
            res.PersistenceMode = mode;

            JanusLayoutWriter writer = new JanusLayoutWriter( );
            WriteLayout(writer, res.PersistenceMode);
            JanusLayoutWriter.StoreInLayout(ScheduleLayoutConstants.SCHEDULE_XML_LAYOUT_GROUP, writer, res);

            res.DataMember = this.DataMember;
            res.DataSource = this.DataSource;
            return res;
        }

        internal string GetPartialLayoutData(PersistenceMode mode) {
            JanusLayoutWriter writer = new JanusLayoutWriter( );
            WriteLayout(writer, mode);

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
                ReadLayout(layoutValue, 0);

                layouts.Clear( );
                scheduleValues = layoutValue[ScheduleLayoutConstants.SCHEDULE_XML_LAYOUTS];
                if (scheduleValues != null) {
                    scheduleValues.DeserializeObject(layouts);
                }

                ScheduleLayout layout = layouts.GetCurrentLayout();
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
            if (this.currentLayout != null) {
                this.currentLayout.Update( );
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
            get { return this.currentAppointment; }
            set {
                this.currentAppointment = value;
                this.EndEdit( );
                this.SelectedAppointments.Clear( );

                if (value != null && this.appointments.Contains(value)) {
                    this.SelectedAppointments.Add(value);
                    this.EnsureVisible(value);
                }
            }
        }

        #region Data Bound Properties

        internal CurrencyManager ListManager {
            get { return currencyManager; }
            set {
                if (currencyManager != value) {
                    UnattachManagerEvents( );
                    currencyManager = value;
                    if (currencyManager != null) {
                        boundList = ListManager.List;
                    } else {
                        boundList = null;
                    }

                    ReloadItems( );

                    AttachManagerEvents( );
                }
            }
        } 

        private void UnattachManagerEvents( ) {
            if (currencyManager != null) {
                if (IsBindingList( )) {
                    ((IBindingList)ListManager.List).ListChanged -= new ListChangedEventHandler(this.CurrencyManager_ListChanged);
                }
                ListManager.ItemChanged -= new ItemChangedEventHandler(this.CurrencyManager_ItemChanged);
            }
        }

        private void AttachManagerEvents( ) {
            if (currencyManager != null) {
                if (IsBindingList( )) {
                    ((IBindingList)ListManager.List).ListChanged += new ListChangedEventHandler(this.CurrencyManager_ListChanged);
                }
                ListManager.ItemChanged += new ItemChangedEventHandler(this.CurrencyManager_ItemChanged);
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
            get { return ownerMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.ownerMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        ownerMemberInfo = currentBindingMemberInfo;
                        ownerField = ownerMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        ownerMemberInfo = currentBindingMemberInfo;
                        ownerField = ownerMemberInfo.BindingField;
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
            get { return recurrenceInfoMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.recurrenceInfoMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        recurrenceInfoMemberInfo = currentBindingMemberInfo;
                        recurrenceInfoField = recurrenceInfoMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        recurrenceInfoMemberInfo = currentBindingMemberInfo;
                        recurrenceInfoField = recurrenceInfoMemberInfo.BindingField;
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
            get { return appointmentSettingsMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.appointmentSettingsMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        appointmentSettingsMemberInfo = currentBindingMemberInfo;
                        appointmentSettingsField = appointmentSettingsMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        appointmentSettingsMemberInfo = currentBindingMemberInfo;
                        appointmentSettingsField = appointmentSettingsMemberInfo.BindingField;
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
            get { return startTimeMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.startTimeMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        startTimeMemberInfo = currentBindingMemberInfo;
                        startTimeField = startTimeMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        startTimeMemberInfo = currentBindingMemberInfo;
                        startTimeField = startTimeMemberInfo.BindingField;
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
            get { return endTimeMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.endTimeMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        endTimeMemberInfo = currentBindingMemberInfo;
                        endTimeField = endTimeMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        endTimeMemberInfo = currentBindingMemberInfo;
                        endTimeField = endTimeMemberInfo.BindingField;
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
            if (this.currencyManager != null) {
                if (this.aho) {
                    throw new InvalidOperationException(TSMessageString.TRANSACTION_WAITING);
                }

                if ((val == null) && pos is DataRowView) {
                    val = DBNull.Value;
                }

                PropertyDescriptorCollection props = this.currencyManager.GetItemProperties( );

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
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, dataField, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], dataField, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="fieldIndex">Specifies the index of the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void SetValue(ScheduleAppointment appt, int fieldIndex, object val) {
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, this.fields[fieldIndex].DataMember, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], this.fields[fieldIndex].DataMember, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="field">Specifies the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void SetValue(ScheduleAppointment appt, ScheduleField field, object val) {
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, field.DataMember, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], field.DataMember, val);
            }
        }

        private void PostSetValue(object pos, string dataField, object val) {
            if (this.currencyManager != null) {
                if (this.aho) {
                    throw new InvalidOperationException(TSMessageString.TRANSACTION_WAITING);
                }

                if ((val == null) && pos is DataRowView) {
                    val = DBNull.Value;
                }

                PropertyDescriptorCollection props = this.currencyManager.GetItemProperties( );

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
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, dataField, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], dataField, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="fieldIndex">Specifies the index of the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void PostSetValue(ScheduleAppointment appt, int fieldIndex, object val) {
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, this.fields[fieldIndex].DataMember, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], this.fields[fieldIndex].DataMember, val);
            }
        }

        /// <summary>
        /// Sets the property of the object bound to the specified appointment.
        /// </summary>
        /// <param name="appt">Specifies the appointment whose bound object will be updated.</param>
        /// <param name="field">Specifies the field to be updated.</param>
        /// <param name="val">Specifies the value to update the data field with.</param>
        internal void PostSetValue(ScheduleAppointment appt, ScheduleField field, object val) {
            if (appt.dbItem != null) {
                PostSetValue(appt.dbItem, field.DataMember, val);
            } else if (appt.dataRowIndex >= 0) {
                PostSetValue(this.currencyManager.List[appt.dataRowIndex], field.DataMember, val);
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
                return this.GetValue(appt, this.fields[fieldIndex].DataMember);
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
                if (appt.RecurrenceState == RecurrenceState.Occurrence && appt.MasterAppointment != null) {
                    return this.GetValue(appt.MasterAppointment, dataField);
                }

                PropertyDescriptorCollection props;
                PropertyDescriptor prop;
                object val;
                if (this.currencyManager != null) {
                    props = this.currencyManager.GetItemProperties( );

                    if (dataField.Length > 0) {
                        prop = props.Find(dataField, true);
                        if (prop != null) {
                            if (appt.dbItem != null) {
                                val = prop.GetValue(appt.dbItem);
                            } else {
                                val = prop.GetValue(this.currencyManager.List [appt.dataRowIndex]);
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
            get { return textMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.textMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        textMemberInfo = currentBindingMemberInfo;
                        textField = textMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        textMemberInfo = currentBindingMemberInfo;
                        textField = textMemberInfo.BindingField;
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
            get { return descriptionMemberInfo.BindingMember; }
            set {
                if (value == null) {
                    value = String.Empty;
                }

                BindingMemberInfo currentBindingMemberInfo = new BindingMemberInfo(value);
                if (!currentBindingMemberInfo.Equals(this.descriptionMemberInfo)) {
                    if (!UsingDataTable) {
                        if (DataMember == String.Empty) {
                            DataMember = currentBindingMemberInfo.BindingPath;
                        }
                        descriptionMemberInfo = currentBindingMemberInfo;
                        descriptionField = descriptionMemberInfo.BindingField;
                        ReloadItems( );
                    } else {
                        descriptionMemberInfo = currentBindingMemberInfo;
                        descriptionField = descriptionMemberInfo.BindingField;
                    }
                }
            }
        }

        private void CalculatePropertyDescriptors( ) {
            if (this.currencyManager != null) {
                this.startTimeDescriptor = null;
                this.endTimeDescriptor = null;
                this.textDescriptor = null;
                this.ownerDescriptor = null;
                this.descriptionDescriptor = null;
                this.recurrenceInfoDescriptor = null;
                this.appointmentSettingsDescriptor = null;
                PropertyDescriptorCollection props = this.currencyManager.GetItemProperties( );
                if (this.StartMember.Length > 0) { this.startTimeDescriptor = props.Find(this.StartMember, true);}
                if (this.EndMember.Length > 0) { this.endTimeDescriptor = props.Find(this.EndMember, true);}
                if (this.InternalTextMember.Length > 0) { this.textDescriptor = props.Find(this.InternalTextMember, true);}
                if (this.RecurrenceInfoMemberMember.Length > 0) { this.recurrenceInfoDescriptor = props.Find(this.RecurrenceInfoMemberMember, true);}
                if (this.AppointmentSettingMember.Length > 0) { this.appointmentSettingsDescriptor = props.Find(this.AppointmentSettingMember, true);}
                if (this.InternalDescriptionMember.Length > 0) { this.descriptionDescriptor = props.Find(this.InternalDescriptionMember, true);}
                if (this.InternalOwnerMember.Length > 0) { this.ownerDescriptor = props.Find(this.InternalOwnerMember, true);}
            }
        }

        #endregion

#region DataTable

        internal void AddField(ScheduleField field, EditType change) {
            if ((this.UsingDataTable) && (this.dataTable != null)) {
                switch (change) {
                    case EditType.Add:
                        this.dataTable.Columns.Add(field.DataMember, field.Type);
                        break;
                    case EditType.Remove:
                        this.dataTable.Columns.Remove(field.DataMember);
                        break;
                    case EditType.Clear:
                        this.InitTable( );
                        break;
                }
            }
        }

        internal bool UsingDataTable {
            get { return this.usingDataTable; }
            set {
                if (this.usingDataTable != value) {
                    if (this.usingDataTable) {
                        this.UninitTable( );
                    }
                    this.usingDataTable = value;
                    if (this.usingDataTable) {
                        this.InitTable( );
                    }
                }
            }
        }

        internal TypeCode GetFieldTypeCode(ScheduleField field) {
            try {
                if (this.currencyManager != null) {
                    PropertyDescriptorCollection props = this.currencyManager.GetItemProperties( );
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
                if (this.usingDataTable) {
                    return this.datatableStartMember;
                }
                return this.startTimeField;
            }
        }

        internal string EndMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableEndMember;
                }
                return this.endTimeField;
            }
        } 

        internal string InternalTextMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableTextMember;
                }
                return this.textField;
            }
        }

        internal string InternalDescriptionMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableDescriptionMember;
                }
                return this.descriptionField;
            }
        }

        internal string InternalOwnerMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableOwnerMember;
                }
                return this.ownerField;
            }
        }

        internal string RecurrenceInfoMemberMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableRecurrenceInfoMember;
                }
                return this.recurrenceInfoField;
            }
        }

        internal string AppointmentSettingMember {
            get {
                if (this.usingDataTable) {
                    return this.datatableAppointSettingMember;
                }
                return this.appointmentSettingsField;
            }
        }

        #endregion
    }
}
