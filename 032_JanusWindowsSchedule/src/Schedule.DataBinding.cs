/*
 * Keeps the control's appointments in step with a bound list and reads format styles back from
 * a layout. Setting DataSource or DataMember, or calling SetDataBinding,
 * goes through SetDataConnection, which gets a CurrencyManager from a BindingContext and hands it
 * to WireCurrencyManager. When the control is hosted, SetDataConnection binds to a table built by
 * CreateDataSourceAsTable instead. List and item change events arrive through the two
 * CurrencyManager handlers, are marshalled to the UI thread with Invoke, and are routed to add,
 * refresh, remove, move or full reload of appointments. A refreshed appointment is re-checked
 * against the active filter, which decides whether it stays in appointments.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.Schedule.Design;

namespace Janus.Windows.Schedule
    {
	/// <summary>
	/// Represents a <see cref="ScrollableBase"/> calendar control that can be used to display time.
	/// </summary>
	public partial class Schedule : ScrollableBase, ISupportInitialize, ITextBoxOwner, IJanusXmlLayoutsSupport, IPersistComponentSettings
    {
        #region Private Methods

        /// <summary>
        /// Rebuilds the appointment at itemIndex from row itemIndex of nn.List. Each value starts
        /// as the appointment's current one and is replaced only when its getter is set and returns
        /// something other than null or DBNull, so an unbound or empty column keeps the old value.
        /// For example, with nx null the end time stays as it was while the start time still
        /// follows nw.
        /// </summary>
        private void RefreshItem(int itemIndex)
        {
            ScheduleAppointment a = this.GetAppointmentByRowIndex(itemIndex);
            // Nothing is refreshed when no appointment sits at this index or when nw is null, so
            // nw must be set before any other column is read.
            if (a != null && this.startTimeDescriptor != null)
            {
                object id, end, label, place;

                object category = a.category;
                DateTime startTime = a.startTime, endTime = a.endTime;
                string labelString = a.label, location = a.location;

                id = this.startTimeDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                // The cast requires a DateTime in this column; any other type throws
                // InvalidCastException, and the same holds for the end time and the two string
                // columns below.
                if (id != null && id != DBNull.Value)
                    startTime = (DateTime)id;

                if (this.endTimeDescriptor != null)
                {
                    end = this.endTimeDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    if (end != null && end != DBNull.Value)
                        endTime = (DateTime)end;
                }

                if (this.textDescriptor != null)
                {
                    label = this.textDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    if (label != null && label != DBNull.Value)
                        labelString = (string)label;
                }

                if (this.descriptionDescriptor != null)
                {
                    place = this.descriptionDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    if (place != null && place != DBNull.Value)
                        location = (string)place;
                }

                // Category is taken from the row even when the row holds null, and DBNull becomes
                // null, so clearing the column clears the category instead of keeping the old one.
                if (this.ownerDescriptor != null)
                {
                    category = this.ownerDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    if (category == DBNull.Value)
                        category = null;
                }

                // updateDataSource stays false while the recurrence and settings strings are
                // applied, and is set back to true once both are done.
                a.updateDataSource = false;
                if (this.recurrenceInfoDescriptor != null)
                {
                    object obj = this.recurrenceInfoDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    // Only a value whose runtime type is exactly string is used; an empty string
                    // or a value of another type leaves the current recurrence as it is.
                    if (obj != null && obj.GetType() == typeof(string))
                    {
                        string s = (string)obj;
                        if (s.Length > 0)
                            try
                            {
                                a.RecurrencePatternInfo = s;
                            }
                            catch
                            {
                                // A string that RecurrencePatternInfo rejects clears the
                                // recurrence pattern, and the exception goes no further.
                                a.RecurrencePattern = null;
                            }
                    }
                }
                if (this.appointmentSettingsDescriptor != null)
                {
                    object obj = this.appointmentSettingsDescriptor.GetValue(this.currencyManager.List[itemIndex]);
                    if (obj != null && obj.GetType() == typeof(string))
                    {
                        string s = (string)obj;
                        if (s.Length > 0)
                            try
                            {
                                // A settings string that throws is ignored, and the appointment
                                // keeps the settings it had.
                                a.SettingsInfo = (string)obj;
                            }
                            catch
                            {
                            }
                    }
                }
                a.updateDataSource = true;

                // All scalar values go in through one SetValue call, after recurrence and
                // settings. Each is either the row's value or the old one.
                a.SetValue(startTime, endTime, labelString, category, location);

                // With a filter active, an appointment that fails it is taken out of appointments and owned
                // directly by this control, and one that passes is added back to appointments with owner
                // cleared. With no filter, membership in appointments is left unchanged.
                if (this.FilterConditionApplied != null)
                {
                    // An appointment with no Schedule gets this control as owner before IsValid
                    // runs.
                    if (a.Schedule == null)
                        a.owner = this;

                    if (!this.FilterConditionApplied.Evaluate(a))
                    {
                        if (this.appointments.Contains(a))
                        {
                            // removingByFilter is true only while FastRemove runs.
                            a.removingByFilter = true;
                            this.appointments.FastRemove(a);
                            a.owner = this;
                            a.removingByFilter = false;
                        }
                    }
                    else
                    {
                        if (!this.appointments.Contains(a))
                        {
                            this.appointments.FastAppend(a);
                            a.owner = null;
                        }
                    }
                }
                this.appointmentsChanged = true;
                this.appointmentLayoutPending = true;
                Invalidate();
            }
        }

        /// <summary>
        /// Removes the appointment at itemIndex from both appointments and rowAppointments and then raises
        /// OnAppointmentRemoved; an index with no appointment does nothing.
        /// </summary>
        private void RemoveItem(int itemIndex)
        {
            ScheduleAppointment a = this.GetAppointmentByRowIndex(itemIndex);
            if (a != null)
            {
                // An edit in progress on this appointment is ended before it leaves the
                // collections.
                if (a.IsEditing)
                    this.EndEdit();

                this.appointmentsChanged = true;
                this.appointments.FastRemove(a);
                this.rowAppointments.FastRemove(a);
                this.OnAppointmentRemoved(a);
                this.appointmentLayoutPending = true;
                this.Invalidate();
            }
        }

		#endregion

		#region Private Properties
        /// <summary>
        /// True only when the edit currency manager's list is an IBindingList that reports
        /// SupportsChangeNotification. A null list or a plain IList gives false. When it is true,
        /// an indexed item-changed notification does not refresh the item in HandleListItemChanged.
        /// </summary>
        internal bool NeedToCreateCurrencyManger
        {
            get
            {
                if (this.ListManager.List == null) return false;
                if (!typeof(IBindingList).IsAssignableFrom(this.ListManager.List.GetType())) return false;
                return ((IBindingList) this.ListManager.List).SupportsChangeNotification;
            }
        }
        /// <summary>
        /// The currency manager may raise this event on another thread. Invoke blocks that thread
        /// until the UI thread has run HandleListItemChanged, and Sleep(0) then gives up the rest
        /// of its time slice.
        /// </summary>
        private void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<ItemChangedEventArgs>(this.HandleListItemChanged), new object[] { e });
                System.Threading.Thread.Sleep(0);
            }
            else
                this.HandleListItemChanged(e);
        }

        /// <summary>
        /// An index of -1 means the whole list changed. Both appointments and rowAppointments are cleared and ReloadItems
        /// rebuilds them, with reloadingItems true only during the reload.
        /// </summary>
        private void HandleListItemChanged(ItemChangedEventArgs e)
        {
            if (e.Index != -1)
            {
                if (!this.NeedToCreateCurrencyManger && this.refreshOnItemChanged)
                    RefreshItem(e.Index);
            }
            else
            {
                // For a list that supports change notification, the full reload is skipped while
                // the edit currency manager's list is the same object as nc.
                if (this.NeedToCreateCurrencyManger)
                {
                    if ((this.ListManager.List != this.nc))
                    {
                        appointments.FastClear();
                        rowAppointments.FastClear();
                        reloadingItems = true;
                        ReloadItems();
                        reloadingItems = false;
                    }
                }
                else
                {
                    appointments.FastClear();
                    rowAppointments.FastClear();
                    reloadingItems = true;
                    ReloadItems();
                    reloadingItems = false;
                }
            }
        }
        /// <summary>
        /// Same marshalling as CurrencyManager_ItemChanged, here for list-level changes.
        /// </summary>
        private void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<ListChangedEventArgs>(this.HandleListChanged), new object[] { e });
                System.Threading.Thread.Sleep(0);
            }
            else
                this.HandleListChanged(e);
        }

        /// <summary>
        /// Routes each kind of list change. ItemChanged refreshes only while refreshOnItemChanged is true, and
        /// ItemDeleted removes only while removeOnItemDeleted is true. Other change types, such as property
        /// descriptor changes, are ignored.
        /// </summary>
        private void HandleListChanged(ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    this.HandleItemAdded(e.NewIndex);
                    break;

                case ListChangedType.ItemChanged:
                    if (this.refreshOnItemChanged)
                        RefreshItem(e.NewIndex);
                    break;

                case ListChangedType.ItemDeleted:
                    if (this.removeOnItemDeleted)
                        RemoveItem(e.NewIndex);
                    break;

                case ListChangedType.ItemMoved:
                    // A move with a negative OldIndex is handled as an addition at NewIndex.
                    // Otherwise only rowAppointments is reordered, and appointments keeps its order.
                    if (e.OldIndex < 0)
                        this.HandleItemAdded(e.NewIndex);
                    else
                        this.rowAppointments.ChangeIndex(e.OldIndex, e.NewIndex);
                    break;

                // Unlike the -1 case in HandleListItemChanged, a Reset reloads without clearing appointments
                // and rowAppointments here first. reloadingItems is true only while ReloadItems runs.
                case ListChangedType.Reset:
                    reloadingItems = true;
                    this.ReloadItems();
                    reloadingItems = false;
                    break;
            }
        }

        /// <summary>
        /// New rows become appointments only while addOnItemAdded is true.
        /// </summary>
        private void HandleItemAdded(int newIndex)
        {
            if (this.addOnItemAdded)
            {
                // A DataRowView whose IsNew is still true belongs to a row that has not yet been
                // committed to its table, so no appointment is created for it at this point.
                if (this.currencyManager.List[newIndex] is DataRowView && ((DataRowView)this.currencyManager.List[newIndex]).IsNew)
                    return;
                AddItem(newIndex);
            }
        }
        #endregion

		#region Data Binding
        /// <summary>
        /// Represents the data source that the Schedule is displaying data for.
        /// </summary>
        /// <value>Accepted values are <see cref="T:System.Collections.IList">IList</see> and
        /// <see cref="T:System.ComponentModel.IListSource">IListSource</see>.</value>
        /// <exception cref="T:System.ArgumentException">DataSource is set to an invalid data type</exception>
        /// <exception cref="T:System.Reflection.TargetInvocationException">DataSource doesn't implement the
        /// <see cref="T:System.Collections.IList">IList</see> or
        /// <see cref="T:System.ComponentModel.IListSource">IListSource</see> interface.</exception>
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Data")]
        [DefaultValue(null)]
        [Description("Represent the data source that the Schedule is displaying data for")]
        [AttributeProvider(typeof(IListSource)), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        public object DataSource
        {
            get
            {
                return this.dataSource;
            }
            set
            {
                // CheckAndBreakOnData always runs first, with whether the new value is null.
                this.CheckAndBreakOnData(value == null);

                // The old source's Disposed handler is detached, and the new one's attached, only
                // when the value actually changes. Assigning the same component twice therefore
                // adds no second subscription, and disposing the source sets DataSource back to
                // null.
                if (this.dataSource is IComponent && this.dataSource != value)
                    ((IComponent)this.dataSource).Disposed -= new EventHandler(DataSource_Disposed);

                bool changed = !(this.dataSource == value);

                if (value == null)
                    this.dataSource = null;

                SetDataConnection(value, this.dataMember, false);

                if (this.dataSource is IComponent)
                {
                    if (changed)
                        ((IComponent)this.dataSource).Disposed += new EventHandler(DataSource_Disposed);
                }

                this.OnDataSourceChanged(EventArgs.Empty);
                // Clearing the source also clears DataMember, and that setter calls
                // SetDataConnection again with an empty member.
                if (value == null)
                    this.DataMember = string.Empty;
            }
        }

        private void DataSource_Disposed(object sender, EventArgs e)
        {
            this.DataSource = null;
        }
        /// <summary>
        /// Sets the data source to which the control is bound.
        /// </summary>
        /// <param name="dataSource">A data source for the control.</param>
        /// <param name="dataMember">The specific field or property within
        /// <paramref name="dataSource">dataSource</paramref> to which the
        /// data-bound control is bound.</param>
        /// <exception cref="T:System.ArgumentException">DataSource is set to an invalid data type, or
        /// dataSource is null.</exception>
        /// <exception cref="T:System.Reflection.TargetInvocationException">DataSource doesn't implement the
        /// <see cref="T:System.Collections.IList">IList</see> or
        /// <see cref="T:System.ComponentModel.IListSource">IListSource</see> interface.</exception>
        public void SetDataBinding(object dataSource, string dataMember)
        {
            // force is true here, so the currency manager is rewired even when the source and
            // member are the same as before.
            this.SetDataConnection(dataSource, new System.Windows.Forms.BindingMemberInfo(dataMember), true);
        }

        /// <summary>
        /// Gets or sets the specific list in the data source to which the control binds.
        /// </summary>
        /// <value>The name of a list in a data source. The default is an empty string ("").</value>
        /// <exception cref="T:System.ArgumentException">The assigned value is invalid. For example, the value is
        /// not empty, is not a valid property or field name, or there is no CurrencyManager to represent the
        /// data source specified by the <see cref="DataSource">DataSource</see> property..</exception>
        [Category("Data")]
        [DefaultValue("")]
        [Description("The name of a list in a data source from which the control displays its data.")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
        public string DataMember
        {
            get
            {
                return this.dataMember.BindingMember;
            }
            set
            {
                // On any exception the previous member info is restored before the exception is
                // thrown again, so a failed assignment leaves DataMember unchanged.
                System.Windows.Forms.BindingMemberInfo OLDMemberInfo = this.dataMember;
                try
                {
                    // The hosted branch of SetDataConnection never stores the member, so it is
                    // stored here when hosted.
                    if (this.UsingDataTable)
                        this.dataMember = new System.Windows.Forms.BindingMemberInfo(value);
                    this.SetDataConnection(this.dataSource, new System.Windows.Forms.BindingMemberInfo(value), false);
                }
                catch (Exception exception)
                {
                    this.dataMember = OLDMemberInfo;
                    throw exception;
                }
            }
        }

        /// <summary>
        /// There are two paths. When not hosted, the given source and member are stored and bound
        /// through BindingContext. When hosted, the arguments are not used and the control binds to
        /// its own table dataTable.
        /// </summary>
        void SetDataConnection(object newDataSource, System.Windows.Forms.BindingMemberInfo newDataMember, bool force)
        {
            if (this.UsingDataTable)
                this.CheckAndBreakOnData(newDataSource == null);

            // CurrencyManager was not created yet. we need to set force to true then.
            if (this.currencyManager == null)
                force = true;

            if (!this.UsingDataTable)
            {
                // do we need a rebind?  whenever any of our parameters change.
                bool dataSourceChanged = !(this.dataSource == newDataSource);
                bool dataMemberChanged = !this.dataMember.Equals(newDataMember);
                // Rebinding happens only when forced, when nn is still null, or when source or
                // member differ. For example, setting DataMember to its current value once nn
                // exists does nothing.
                if (force || dataSourceChanged || dataMemberChanged)
                {
                    if (this.dataSource is IComponent)
                        ((IComponent)this.dataSource).Disposed -= new EventHandler(DataConnection_Disposed);

                    this.dataSource = newDataSource;
                    this.dataMember = newDataMember;

                    if (this.dataSource is IComponent)
                        ((IComponent)this.dataSource).Disposed += new EventHandler(DataConnection_Disposed);

                    System.Windows.Forms.CurrencyManager _NewCurrencyManager = null;
                    // No manager is requested for a null source, for DBNull, or while
                    // BindingContext is null. nf then becomes null and WireCurrencyManager
                    // receives null.
                    if (newDataSource != null &&
                        this.BindingContext != null &&
                        newDataSource != System.Convert.DBNull)
                    {
                        // The cast requires the source and member to resolve to a list. A binding
                        // that yields a PropertyManager throws InvalidCastException.
                        _NewCurrencyManager = (System.Windows.Forms.CurrencyManager)this.BindingContext[newDataSource, newDataMember.BindingMember];
                    }

                    if (this.currencyManager2 != _NewCurrencyManager)
                        this.currencyManager2 = _NewCurrencyManager;

                    if (dataSourceChanged || dataMemberChanged || force)
                        this.ListManager = this.currencyManager2;
                }
            }
            else
            {
                // no table created yet, then create one
                if (this.dataTable == null)
                {
                    force = true;
                    this.InitTable();
                }

                if (this.dataTable != null)
                {
                    // always rebind if explicitly told to
                    if (this.BindingContext != null)
                    {
                        if (force && this.dataTable != null)
                            this.ListManager = (System.Windows.Forms.CurrencyManager)this.BindingContext[this.dataTable];
                    }
                    else
                    {
                        // With no BindingContext, a new one is created just for this lookup, and
                        // wiring then happens on every call, not only when forced.
                        System.Windows.Forms.BindingContext b = new System.Windows.Forms.BindingContext();
                        this.ListManager = (System.Windows.Forms.CurrencyManager)b[this.dataTable];
                    }
                }
            }
        }

        /// <summary>
        /// Drops the binding with an empty member and force true. On the unhosted path
        /// WireCurrencyManager is called with a null manager once the source is gone.
        /// </summary>
        void DataConnection_Disposed(object sender, EventArgs e)
        {
            SetDataConnection(null, new System.Windows.Forms.BindingMemberInfo(string.Empty), true);
        }

        /// <summary>
        /// True when one of nf's item properties is of an IList type and its name equals
        /// BindingField exactly, with case counted. It is false when nf is null.
        /// </summary>
        private bool DataMemberListIsList(System.Windows.Forms.BindingMemberInfo newDataMember)
        {
            if (this.currencyManager2 == null)
                return false;
            System.ComponentModel.PropertyDescriptorCollection propertyDescriptorCollection = this.currencyManager2.GetItemProperties();
            int nProps = propertyDescriptorCollection.Count;
            bool found = false;
            for (int i = 0; i < nProps; i++)
            {
                if (typeof(IList).IsAssignableFrom(propertyDescriptorCollection[i].PropertyType))
                    if (propertyDescriptorCollection[i].Name.Equals(newDataMember.BindingField))
                    {
                        found = true;
                        break;
                    }
            }
            return found;
        }
        /// <summary>
        /// The counterpart for properties that are not lists. Here the name match ignores case, so
        /// a field bound as "start" matches a property named "Start".
        /// </summary>
        private bool DataMemberListIsField(System.Windows.Forms.BindingMemberInfo newDataMember)
        {
            if (this.currencyManager2 == null)
                return false;
            System.ComponentModel.PropertyDescriptorCollection propertyDescriptorCollection = this.currencyManager2.GetItemProperties();
            int nProps = propertyDescriptorCollection.Count;
            bool found = false;
            for (int i = 0; i < nProps; i++)
            {
                if (!typeof(IList).IsAssignableFrom(propertyDescriptorCollection[i].PropertyType))
                    if (string.Compare(propertyDescriptorCollection[i].Name, newDataMember.BindingField, true) == 0)
                    {
                        found = true;
                        break;
                    }
            }
            return found;
        }
        #endregion

        #region Collections Enhancement

        /// <summary>
        /// Currency manager associated with the data connection.
        /// </summary>
        protected System.Windows.Forms.CurrencyManager CurrencyManager
        {
            get
            {
                return this.currencyManager2;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ScheduleFieldCollection Fields
        {
            get
            {
                return this.fields;
            }
        }
        #endregion

		#region Layouts serialization / deserialization
        /// <summary>
        /// Resets the style before reading it back. Properties missing from the layout, which were
        /// left out because they held defaults, then return to their defaults instead of keeping
        /// earlier values.
        /// </summary>
        private void DeserializeFormatStyle(JanusLayoutReader layoutReader, string valueFormatStyle, ScheduleFormatStyle formatStyleObject)
        {
            formatStyleObject.Reset();
            layoutReader.DeserializeObject(valueFormatStyle, formatStyleObject);
        }
		#endregion
	}
}
