using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Janus.Windows.Common;

namespace Janus.Windows.Schedule
{
    /// <summary>
    /// Represents a Schedule component for adding and managing appointments.
    /// </summary>
    public partial class Schedule : ScrollableBase, ISupportInitialize, ITextBoxOwner, IPersistComponentSettings
    {
        internal void ResetViews(bool notify)
        {
            _allowPaint = true;
            // The owners shown as columns: the visible ones, in order.
            visibleOwners.Clear();
            foreach (ScheduleAppointmentOwner owner in owners)
            {
                if (owner.Visible)
                    visibleOwners.Add(owner);
            }
            // Set the default owner appointment.
            if (owners.Count > 0)
            {
                _listOwnerVisible = true;
                if (CurrentOwner != null && currentOwner.collection != owners)
                {
                    currentOwner = null;
                }
            }
            else
            {
                _listOwnerVisible = false;
                currentOwner = null;
            }

            if (MultiOwner && CurrentOwner == null && owners.Count > 0)
                CurrentOwner = owners[0];

            // Invalidate the first column cache.
            _reGenerateFirstColumn = true;
            RedrawControls();

            if (notify && Owners.Count > 0)
                OnOwnersChanged(EventArgs.Empty);

            Invalidate();
        }

        /// <summary>
        /// Indicates the number of day columns visible in a Schedule control.
        /// </summary>
        [Description("Indicates the number of day columns visible in a Schedule control.")]
        [Category("Behavior")]
        [DefaultValue(-1)]
        public int DayColumns
        {
            get { return _dayColumns; }
            set
            {
                if (_dayColumns != value)
                {
                    _dayColumns = value;
                    if (View == ScheduleView.DayView)
                        RedrawControls();
                }
            }
        }



        private bool _ownerListVisible = true;
        /// <summary>
        /// Indicates whether the owners' list should be displayed in month and week view.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(true)]
        [Description("Indicates whether the owners' list should be displayed in month and week view..")]
        public bool ShowOwnerList
        {
            get { return _ownerListVisible; }
            set 
            {
                if (_ownerListVisible != value)
                {
                    _ownerListVisible = value;
                    Invalidate();
                }
            }
        }

        #region Draw/Drag Events

        /// <summary>
        /// Event fired when an area is painted.
        /// </summary>
        public event DrawScheduleEventHandler DrawScheduleArea
        {
            add { Events.AddHandler(_drawAreaKey, value); }
            remove { Events.RemoveHandler(_drawAreaKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnDrawScheduleArea(DrawScheduleAreaEventArgs e)
        {
            DrawScheduleEventHandler d = Events[_drawAreaKey] as DrawScheduleEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        internal void RaiseDrawScheduleArea(DrawScheduleAreaEventArgs e)
        {
            if ((ownerDrawnArea & e.OwnerDrawnArea) != 0)
            {
                OnDrawScheduleArea(e);
            }
        }

        #endregion

        #region Reminder.

        /// <summary>
        /// Event fired when an appointment should be reminded to the user.
        /// </summary>
        [Description("Event fired when an appointment should be reminded to the user.")]
        public event AppointmentEventHandler Reminder
        {
            add { Events.AddHandler(_reminderKey, value); }
            remove { Events.RemoveHandler(_reminderKey, value); }
        }

        /// <summary>
        /// Called when the event is raised.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnReminder(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_reminderKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region Appointment Loaded

        /// <summary>
        /// Event fired when a row in the data source is read resulting in
        ///     the creation of a new ScheduleAppointment.
        /// </summary>
        [Description("Event fired when a row in the data source is read resulting in the creation of a new ScheduleAppointment.")]
        public event AppointmentEventHandler AppointmentRead
        {
            add { Events.AddHandler(_appointmentReadKey, value); }
            remove { Events.RemoveHandler(_appointmentReadKey, value); }
        }

        internal event EventHandler DataLoaded
        {
            add { Events.AddHandler(_dataLoadedKey, value); }
            remove { Events.RemoveHandler(_dataLoadedKey, value); }
        }

        internal void OnDataLoaded(EventArgs e)
        {
            EventHandler d = Events[_dataLoadedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired after the appointment collection is loaded.
        /// </summary>
        [Description("Event fired after the appointment collection is loaded using the LoadAppointments methos.")]
        public event EventHandler AppointmentsLoaded
        {
            add { Events.AddHandler(_appointmentLoadedKey, value); }
            remove { Events.RemoveHandler(_appointmentLoadedKey, value); }
        }

        /// <summary>
        /// Raises the AppointmentsLoaded event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentsLoaded(EventArgs e)
        {
            EventHandler d = Events[_appointmentLoadedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Called when the event is raised.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAppointmentRead(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_appointmentReadKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region Appointment Added

        /// <summary>
        /// Event fired when a ScheduleAppointment was added to the Appointments collection
        /// </summary>
        [Description("Event fired when a ScheduleAppointment was added to the Appointments collection")]
        public event AppointmentEventHandler AppointmentAdded
        {
            add { Events.AddHandler(_appointmentAddedKey, value); }
            remove { Events.RemoveHandler(_appointmentAddedKey, value); }
        }

        internal void OnAppointmentAdded(ScheduleAppointment appointment)
        {
            if (_loading || !_allowed)
                return;

            if (appointment.IsRecurring)
            {
                if (appointment.MasterAppointment != null || appointment.RecurrenceState == RecurrenceState.Master)
                {
                    ScheduleAppointment masterAppointment = null;
                    if (appointment.RecurrenceState == RecurrenceState.Master)
                        masterAppointment = appointment.CreateCopy();
                    else// It's an exception in this case
                        masterAppointment = appointment.MasterAppointment.CreateCopy();

                    if (masterAppointment != null)
                        SetReminders(masterAppointment);
                }
                else
                    SetReminders(appointment);
            }

            AppointmentEventArgs e = new AppointmentEventArgs(appointment);
            OnAppointmentAdded(e);
        }

        /// <summary>
        /// Called when the event is raised.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAppointmentAdded(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_appointmentAddedKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region AppointmentRemoved

        /// <summary>
        /// Event fired when a ScheduleAppointment was removed from the Appointments collection
        /// </summary>
        [Description("Event fired when a ScheduleAppointment was removed from the Appointments collection")]
        public event AppointmentEventHandler AppointmentRemoved
        {
            add { Events.AddHandler(_appointmentRemoveKey, value); }
            remove { Events.RemoveHandler(_appointmentRemoveKey, value); }
        }

        /// <summary>
        /// Event fired when an occurrence in a recurrence pattern removed.
        /// </summary>
        [Description("Event fired when an occurrence in a recurrence pattern removed.")]
        public event AppointmentEventHandler RecurrentAppointmentRemoved
        {
            add { Events.AddHandler(_recurrenceRemovedKey, value); }
            remove { Events.RemoveHandler(_recurrenceRemovedKey, value); }
        }

        /// <summary>
        /// Raises the event
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnRecurrentAppointmentRemoved(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_recurrenceRemovedKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        internal void OnAppointmentRemoved(ScheduleAppointment appointment)
        {
            if (_loading)
                return;

            if (appointment == _reminderAppointment)
                ResetReminders();

            if (!appointment._triggerRemoveFromOccurrence)
            {
                AppointmentEventArgs e = new AppointmentEventArgs(appointment);
                OnAppointmentRemoved(e);
            }
        }

        /// <summary>
        /// Raises the event
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentRemoved(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_appointmentRemoveKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region Appointment changed

        /// <summary>
        /// Event fired when one of the ScheduleAppointment objects in the Appointments
        /// collection is changing in one its properties
        /// </summary>
        [Description("Event fired when one of the ScheduleAppointment objects in the Appointments collection is changing in one its properties")]
        public event AppointmentChangeCancelEventHandler AppointmentChanging
        {
            add { Events.AddHandler(_appointmentChangingKey, value); }
            remove { Events.RemoveHandler(_appointmentChangingKey, value); }
        }

        internal void RaiseAppointmentChanging(AppointmentChangeCancelEventArgs e)
        {
            if (_loading || !_allowed)
                return;

            bool showReminders = _alwaysShowReminders;
            _alwaysShowReminders = false;
            OnAppointmentChanging(e);
            if (showReminders)
            {
                _alwaysShowReminders = showReminders;
                Invalidate();
            }
        }

        /// <summary>
        /// Fires the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAppointmentChanging(AppointmentChangeCancelEventArgs e)
        {
            AppointmentChangeCancelEventHandler d = Events[_appointmentChangingKey] as AppointmentChangeCancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when one of the ScheduleAppointment objects in the Appointments
        /// collection has changed in one its properties
        /// </summary>
        [Description("Event fired when one of the ScheduleAppointment objects in the Appointments collection has changed in one its properties")]
        public event AppointmentChangeEventHandler AppointmentChanged
        {
            add { Events.AddHandler(_appointmentChangedKey, value); }
            remove { Events.RemoveHandler(_appointmentChangedKey, value); }
        }

        internal void OnAppointmentChanged(ScheduleAppointment appointment, AppointmentChange appointmentChange)
        {
            
            if (_loading || !_allowed)
                return;
            AppointmentChangeEventArgs e;
            e = new AppointmentChangeEventArgs(appointment, appointmentChange);
            OnAppointmentChanged(e);
            if (e.Appointment.Reminder.Enabled)
            {
                switch (e.Change)
                {
                    case AppointmentChange.EndTime:
                    case AppointmentChange.Description:
                    case AppointmentChange.Owner:
                        break;
                    case AppointmentChange.StartTime:
                    case AppointmentChange.StartTimeEndTime:
                    case AppointmentChange.ReminderInterval:
                    case AppointmentChange.ReminderEnabled:
                    case AppointmentChange.RecurrencePattern:
                        UpdateReminders(appointment);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (e.Change == AppointmentChange.ReminderEnabled)
                    UpdateReminders(appointment);
            }
            
        }

        /// <summary>
        /// Fires the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnAppointmentChanged(AppointmentChangeEventArgs e)
        {
            AppointmentChangeEventHandler d = Events[_appointmentChangedKey] as AppointmentChangeEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region AddingAppointment

        /// <summary>
        /// Event fired when a ScheduleAppointment is about to be added to the Appointments collection
        /// </summary>
        [Description("Event fired when a ScheduleAppointment is about to be added to the Appointments collection")]
        public event AddAppointmentEventHandler AddingAppointment
        {
            add { Events.AddHandler(_addingAppointmentKey, value); }
            remove { Events.RemoveHandler(_addingAppointmentKey, value); }
        }

        internal bool OnAddingAppointment(ScheduleAppointment appointment)
        {
            if (!Appointments.Contains(appointment)) // By Code.
                AddAppointmentToDataSource(appointment);
            if (_loading || !_allowed)
                return true;

            AddAppointmentEventArgs e = new AddAppointmentEventArgs(appointment, addAction);
            addAction = AddAction.Code;
            OnAddingAppointment(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAddingAppointment(AddAppointmentEventArgs e)
        {
            AddAppointmentEventHandler d = Events[_addingAppointmentKey] as AddAppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Event fired before setting the format for the rows in the Schedule control
        ///     and allows you to modify that format based on the date.
        /// </summary>
        [Description("Event fired before setting the format for the rows in the Schedule control and allows you to modify that format based on the date.")]
        public event QueryHourRangeEventHandler QueryHourRange
        {
            add { Events.AddHandler(_queryHourRangeKey, value); }
            remove { Events.RemoveHandler(_queryHourRangeKey, value); }
        }

        #region Layout Changed

        internal event EventHandler ScheduleLayoutChanged
        {
            add { Events.AddHandler(_layoutChangedKey, value); }
            remove { Events.RemoveHandler(_layoutChangedKey, value); }
        }

        internal void OnScheduleLayoutChanged(EventArgs e)
        {
            EventHandler d = Events[_layoutChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnQueryHourRange(QueryHourRangeEventArgs e)
        {
            QueryHourRangeEventHandler d = Events[_queryHourRangeKey] as QueryHourRangeEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the Schedule control is about to add a new appointment
        /// </summary>
        [Description("Event fired when the Schedule control is about to add a new appointment")]
        public event GetNewObjectEventHandler GetNewObject
        {
            add { Events.AddHandler(_newObjectKey, value); }
            remove { Events.RemoveHandler(_newObjectKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnGetNewObject(GetNewObjectEventArgs e)
        {
            GetNewObjectEventHandler d = Events[_newObjectKey] as GetNewObjectEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired before copying an appointent in the Schedule control.
        /// </summary>
        public event AppointmentCopiedCancelEventHandler CopyingAppointment
        {
            add { Events.AddHandler(_copyAppointmentKey, value); }
            remove { Events.RemoveHandler(_copyAppointmentKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnCopyingAppointment(AppointmentCopiedCancelEventArgs e)
        {
            AppointmentCopiedCancelEventHandler d = Events[_copyAppointmentKey] as AppointmentCopiedCancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired after an appointment was copied in the Schedule control.
        /// </summary>
        public event AppointmentCopiedEventHandler AppointmentCopied
        {
            add { Events.AddHandler(_copiedAppointmentKey, value); }
            remove { Events.RemoveHandler(_copiedAppointmentKey, value); }
        }

        /// <summary>
        /// Raises the AppointmentCopied event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentCopied(AppointmentCopiedEventArgs e)
        {
            AppointmentCopiedEventHandler d = Events[_copiedAppointmentKey] as AppointmentCopiedEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #region Behavior Events

        /// <summary>
        /// Event fired when the user makes double click on a ScheduleAppointment object
        /// </summary>
        [Description("Event fired when the user makes double click on a ScheduleAppointment object")]
        public event AppointmentEventHandler AppointmentDoubleClick
        {
            add { Events.AddHandler(_appointmentDoubleClickKey, value); }
            remove { Events.RemoveHandler(_appointmentDoubleClickKey, value); }
        }

        internal void OnAppointmentDoubleClick(ScheduleAppointment appointment)
        {
            AppointmentEventArgs e = new AppointmentEventArgs(appointment);
            OnAppointmentDoubleClick(e);
        }

        /// <summary>
        /// Raises the AppointmentDoubleClick event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentDoubleClick(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_appointmentDoubleClickKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the label indicating more appointments is clicked
        /// </summary>
        [Description("Event fired when the label indicating more appointments is clicked")]
        public event HiddenAppointmentsEventHandler HiddenAppointmentClick
        {
            add { Events.AddHandler(_hiddenClickAppKey, value); }
            remove { Events.RemoveHandler(_hiddenClickAppKey, value); }
        }

        internal void OnHiddenAppointmentClick(DateTime time)
        {
            HiddenAppointmentsEventArgs e = new HiddenAppointmentsEventArgs(time, View);
            OnHiddenAppointmentClick(e);
        }

        /// <summary>
        /// Raises the HiddenAppointmentClick event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnHiddenAppointmentClick(HiddenAppointmentsEventArgs e)
        {
            HiddenAppointmentsEventHandler d = Events[_hiddenClickAppKey] as HiddenAppointmentsEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region Editing appointments

        /// <summary>
        /// Event fired when when the Text of the appointment is being changed by the user.
        /// </summary>
        [Description("Event fired when when the Text of the appointment is being changed by the user.")]
        public event ValidatingAppointmentTextEventHandler ValidatingAppointmentText
        {
            add { Events.AddHandler(_validatingAppointmentTextKey, value); }
            remove { Events.RemoveHandler(_validatingAppointmentTextKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnValidatingAppointmentText(ValidatingAppointmentTextEventArgs e)
        {
            ValidatingAppointmentTextEventHandler d = Events[_validatingAppointmentTextKey] as ValidatingAppointmentTextEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }


        /// <summary>
        /// Event raised when a ScheduleAppointment in the Schedule control is clicked in the edit area.
        /// </summary>
        [Description("Event raised when a ScheduleAppointment in the Schedule control is clicked in the edit area.")]
        public event AppointmentCancelEventHandler EditingAppointment
        {
            add { Events.AddHandler(_editingAppointmentKey, value); }
            remove { Events.RemoveHandler(_editingAppointmentKey, value); }
        }

        internal bool OnEditingAppointment(ScheduleAppointment appointment, string text)
        {
            if (!AllowEdit)
                return false;

            AppointmentCancelEventArgs e = new AppointmentCancelEventArgs(appointment);
            OnEditingAppointment(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Raises the EditingAppointment event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnEditingAppointment(AppointmentCancelEventArgs e)
        {
            AppointmentCancelEventHandler d = Events[_editingAppointmentKey] as AppointmentCancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region Dragging events

        /// <summary>
        /// Event fired when the appointment is about to be dropped.
        /// </summary>
        [Description("Event fired when the appointment is about to be dropped.")]
        public event DroppingAppointmentEventHandler DroppingAppointment
        {
            add { Events.AddHandler(_droppingAppKey, value); }
            remove { Events.RemoveHandler(_droppingAppKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnDroppingAppointment(DroppingAppointmentEventArgs e)
        {
            DroppingAppointmentEventHandler d = Events[_droppingAppKey] as DroppingAppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when an appointment was dropped
        /// </summary>
        [Description("Event fired when an appointment was dropped")]
        public event AppointmentEventHandler AppointmentDropped
        {
            add { Events.AddHandler(_appointmentDroppedKey, value); }
            remove { Events.RemoveHandler(_appointmentDroppedKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentDropped(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_appointmentDroppedKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when an appointment is about to be dragged in the Schedule control.
        /// </summary>
        [Description("Event fired when an appointment is about to be dragged in the Schedule control.")]
        public event AppointmentDragEventHandler AppointmentDrag
        {
            add { Events.AddHandler(_appointmentDragKey, value); }
            remove { Events.RemoveHandler(_appointmentDragKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentDrag(AppointmentDragEventArgs e)
        {
            AppointmentDragEventHandler d = Events[_appointmentDragKey] as AppointmentDragEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the edit operation of a ScheduleAppointment in the Schedule
        /// is ended
        /// </summary>
        [Description("Event fired when the edit operation of a ScheduleAppointment in the Schedule is ended")]
        public event AppointmentEventHandler AppointmentEdited
        {
            add { Events.AddHandler(_editedAppointmentKey, value); }
            remove { Events.RemoveHandler(_editedAppointmentKey, value); }
        }

        internal void OnAppointmentEdited(ScheduleAppointment appointment)
        {
            AppointmentEventArgs e = new AppointmentEventArgs(appointment);
            OnAppointmentEdited(e);
        }

        /// <summary>
        /// Raises the AppointmentEdited event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnAppointmentEdited(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_editedAppointmentKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }
        #endregion

        #region  Appointment Removing

        /// <summary>
        /// Event fired when a ScheduleAppointment is about to be removed from the Appointments
        /// collection
        /// </summary>
        [Description("Event fired when a ScheduleAppointment is about to be removed from the Appointments collection.")]
        public event AppointmentCancelEventHandler RemovingAppointment
        {
            add { Events.AddHandler(_removingAppointmentKey, value); }
            remove { Events.RemoveHandler(_removingAppointmentKey, value); }
        }

        internal bool OnRemovingAppointment(ScheduleAppointment appointment)
        {
            if (_loading)
                return true;

            if (!appointment._triggerRemoveFromOccurrence)
            {
                AppointmentCancelEventArgs e = new AppointmentCancelEventArgs(appointment);
                OnRemovingAppointment(e);
                return !e.Cancel;
            }
            else return true;
        }

        /// <summary>
        /// Raises the RemovingAppointment event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnRemovingAppointment(AppointmentCancelEventArgs e)
        {
            AppointmentCancelEventHandler d = Events[_removingAppointmentKey] as AppointmentCancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when an occurrence in a recurrence pattern is about to be removed.
        /// </summary>
        [Description("Event fired when an occurrence in a recurrence pattern is about to be removed.")]
        public event RemovingRecurrentAppointmentEventHandler RemovingRecurrentAppointment
        {
            add { Events.AddHandler(_removingRecurrenceKey, value); }
            remove { Events.RemoveHandler(_removingRecurrenceKey, value); }
        }

        /// <summary>
        /// Raises the RemovingRecurrentAppointment event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnRemovingRecurrentAppointment(RemovingRecurrentAppointmentEventArgs e)
        {
            RemovingRecurrentAppointmentEventHandler d = Events[_removingRecurrenceKey] as RemovingRecurrentAppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        #region CreatingRecurrenceException

        /// <summary>
        /// Event fired when an except for a recurrence pattern is about to be created.
        /// </summary>
        [Description("Event fired when an exception for a recurrence pattern is about to be created.")]
        public event AppointmentCancelEventHandler CreatingRecurrenceException
        {
            add { Events.AddHandler(_creatingRecurrenceKey, value); }
            remove { Events.RemoveHandler(_creatingRecurrenceKey, value); }
        }

        /// <summary>
        /// Raises the event
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCreatingRecurrenceException(AppointmentCancelEventArgs e)
        {
            AppointmentCancelEventHandler d = Events[_creatingRecurrenceKey] as AppointmentCancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when an exception for a recurrence pattern is created.
        /// </summary>
        [Description("Event fired when an exception for a recurrence pattern is created.")]
        public event AppointmentEventHandler RecurrenceExceptionCreated
        {
            add { Events.AddHandler(_createdRecurrenceKey, value); }
            remove { Events.RemoveHandler(_createdRecurrenceKey, value); }
        }

        /// <summary>
        /// Raises the RecurrenceExceptionCreated event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnRecurrenceExceptionCreated(AppointmentEventArgs e)
        {
            AppointmentEventHandler d = Events[_createdRecurrenceKey] as AppointmentEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Event fired when the View property is changed
        /// </summary>
        [Description("Event fired when the View property is changed")]
        public event EventHandler ViewChanged
        {
            add { Events.AddHandler(_viewChangedKey, value); }
            remove { Events.RemoveHandler(_viewChangedKey, value); }
        }

        /// <summary>
        /// Raises the ViewChanged event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnViewChanged(EventArgs e)
        {
            EventHandler d = Events[_viewChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the value of the MinDate property is changed
        /// </summary>
        [Description("Event fired when the value of the MinDate property is changed")]
        public event EventHandler MinDateChanged
        {
            add { Events.AddHandler(_minDateChangedKey, value); }
            remove { Events.RemoveHandler(_minDateChangedKey, value); }
        }

        /// <summary>
        /// Event fired when the value of the MaxDate property is changed
        /// </summary>
        [Description("Event fired when the value of the MaxDate property is changed")]
        public event EventHandler MaxDateChanged
        {
            add { Events.AddHandler(_maxDateChangedKey, value); }
            remove { Events.RemoveHandler(_maxDateChangedKey, value); }
        }

        /// <summary>
        /// Raises the MaxDateChanged event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnMaxDateChanged(EventArgs e)
        {
            EventHandler d = Events[_maxDateChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Raises the MinDateChanged event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected internal virtual void OnMinDateChanged(EventArgs e)
        {
            EventHandler d = Events[_minDateChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the SelectedAppointments collection of the Schedule
        /// is changed.
        /// </summary>
        [Description("Event fired when the SelectedAppointments collection of the Schedule is changed.")]
        public event EventHandler SelectedAppointmentsChanged
        {
            add { Events.AddHandler(_selectedAppointmentsChangedKey, value); }
            remove { Events.RemoveHandler(_selectedAppointmentsChangedKey, value); }
        }

        /// <summary>
        /// Event fired when the value of the CurrentOwner property is changed.
        /// </summary>
        public event EventHandler CurrentOwnerChanged
        {
            add {Events.AddHandler(_ownerCurrentKey, value); }
            remove { Events.RemoveHandler(_ownerCurrentKey, value); }
        }

        /// <summary>
        /// Raises the CurrentOwnerChanged event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnCurrentOwnerChanged(EventArgs e)
        {
            EventHandler d = Events[_ownerCurrentKey] as EventHandler;
            if (d != null)                  
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when the value of the SelectedDays collection is changed.
        /// </summary>
        public event EventHandler SelectedDaysChanged
        {
            add { Events.AddHandler(_selectedDaysChangedKey, value); }
            remove { Events.RemoveHandler(_selectedDaysChangedKey, value); }
        }

        /// <summary>
        /// Raises the SelectedDaysChanged event.
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnSelectedDaysChanged(EventArgs e)
        {
            EventHandler d = Events[_selectedDaysChangedKey] as EventHandler;
            if (d != null)                  
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired when properties applied to the appointment owners are changed.
        /// </summary>
        public event EventHandler OwnersChanged
        {
            add { Events.AddHandler(_ownersChangedKey, value); }
            remove { Events.RemoveHandler(_ownersChangedKey, value); }
        }

        /// <summary>
        /// Raises the event 
        /// </summary>
        /// <param name="e">Information about the event.</param>
        protected virtual void OnOwnersChanged(EventArgs e)
        {
            EventHandler d = Events[_ownersChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Event fired after a filter is applied.
        /// </summary>
        public event EventHandler FilterApplied
        {
            add { Events.AddHandler(_filterAppliedKey, value); }
            remove { Events.RemoveHandler(_filterAppliedKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnFilterApplied(EventArgs e)
        {
            EventHandler d = Events[_filterAppliedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Occurs before the appointments in the control are filtered.
        /// </summary>
        [Description("Occurs before the appointments in the control are filtered.")]
        public event CancelEventHandler ApplyingFilter
        {
            add { Events.AddHandler(_applyingFilterKey, value); }
            remove { Events.RemoveHandler(_applyingFilterKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnApplyingFilter(CancelEventArgs e)
        {
            CancelEventHandler d = Events[_applyingFilterKey] as CancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Occurs after a layout is loaded.
        /// </summary>
        [Description("Occurs after a layout is loaded.")]
        public event EventHandler LayoutLoad
        {
            add { Events.AddHandler(_loadedLayoutKey, value); }
            remove { Events.RemoveHandler(_loadedLayoutKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnLayoutLoad(EventArgs e)
        {
            EventHandler d = Events[_loadedLayoutKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Occurs after the CurrentLayout property has changed.
        /// </summary>
        [Description("Occurs after the CurrentLayout property has changed.")]
        public event EventHandler CurrentLayoutChanged
        {
            add { Events.AddHandler(_currentLayoutChangedKey, value); }
            remove { Events.RemoveHandler(_currentLayoutChangedKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCurrentLayoutChanged(EventArgs e)
        {
            EventHandler d = Events[_currentLayoutChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user scrolls the Schedule control.
        /// </summary>
        [Description("Occurs when the user scrolls the Schedule control.")]
        public event EventHandler Scroll
        {
            add { Events.AddHandler(_scrollKey, value); }
            remove { Events.RemoveHandler(_scrollKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnScroll(EventArgs e)
        {
            EventHandler d = Events[_scrollKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Occurs before the CurrentLayout property changes
        /// </summary>
        [Description("Occurs before the CurrentLayout property changes")]
        public event CancelEventHandler CurrentLayoutChanging
        {
            add { Events.AddHandler(_currentLayoutChangingKey, value); }
            remove { Events.RemoveHandler(_currentLayoutChangingKey, value); }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCurrentLayoutChanging(CancelEventArgs e)
        {
            CancelEventHandler d = Events[_currentLayoutChangingKey] as CancelEventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }

        /// <summary>
        /// Raises the event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnSelectedAppointmentsChanged(EventArgs e)
        {
            EventHandler d = Events[_selectedAppointmentsChangedKey] as EventHandler;
            if (d != null)
            {
                d(this, e);
            }
        }
    }
}
