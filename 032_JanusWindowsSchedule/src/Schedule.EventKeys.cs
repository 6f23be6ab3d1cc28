/*
 * Declares forty-five static, read-only objects that carry no data and differ only by reference
 * identity, which makes them usable as private lookup keys. Because they are static, one set is
 * created when the type initializes, and every Schedule instance shares it.
 */
namespace Janus.Windows.Schedule
{
    public partial class Schedule
    {
        /// <summary>
        /// Each key is a distinct new object, so no two keys ever compare equal and no outside code
        /// can build a matching one. Comparisons must be by reference, not by value or by field
        /// name.
        /// </summary>
        private static readonly object _addingAppointmentKey = new object();
        /// <summary>
        /// Being readonly keeps each key fixed after type initialization, so the same instance is
        /// seen for the life of the process.
        /// </summary>
        private static readonly object _applyingFilterKey = new object();
        private static readonly object _appointmentAddedKey = new object();
        private static readonly object _appointmentChangedKey = new object();
        private static readonly object _appointmentDoubleClickKey = new object();
        private static readonly object _appointmentDroppedKey = new object();
        private static readonly object _appointmentLoadedKey = new object();
        private static readonly object _appointmentReadKey = new object();
        private static readonly object _appointmentRemoveKey = new object();
        private static readonly object _copiedAppointmentKey = new object();
        private static readonly object _copyAppointmentKey = new object();
        private static readonly object _createdRecurrenceKey = new object();
        private static readonly object _creatingRecurrenceKey = new object();
        private static readonly object _dataLoadedKey = new object();
        private static readonly object _drawAreaKey = new object();
        private static readonly object _droppingAppKey = new object();
        private static readonly object _editedAppointmentKey = new object();
        private static readonly object _appointmentChangingKey = new object();
        private static readonly object _filterAppliedKey = new object();
        private static readonly object _hiddenClickAppKey = new object();
        private static readonly object _minDateChangedKey = new object();
        private static readonly object _maxDateChangedKey = new object();
        private static readonly object _layoutChangedKey = new object();
        private static readonly object _loadedLayoutKey = new object();
        private static readonly object _newObjectKey = new object();
        private static readonly object _ownerCurrentKey = new object();
        private static readonly object _ownersChangedKey = new object();
        private static readonly object _queryHourRangeKey = new object();
        private static readonly object _recurrenceRemovedKey = new object();
        private static readonly object _reminderKey = new object();
        private static readonly object _removingAppointmentKey = new object();
        private static readonly object _removingRecurrenceKey = new object();
        private static readonly object _scrollKey = new object();
        private static readonly object _selectedAppointmentsChangedKey = new object();
        private static readonly object _selectedDaysChangedKey = new object();
        private static readonly object _viewChangedKey = new object();
        private static readonly object _appointmentDragKey = new object();
        private static readonly object eventKey37 = new object();
        private static readonly object eventKey38 = new object();
        private static readonly object eventKey39 = new object();
        private static readonly object eventKey40 = new object();
        private static readonly object eventKey41 = new object();
        private static readonly object eventKey42 = new object();
        private static readonly object eventKey43 = new object();
        /// <summary>
        /// The keys the events use carry their names; the numbered ones follow. Any new key needs its own new object(),
        /// because reusing an existing instance would make the two keys indistinguishable.
        /// </summary>
        private static readonly object eventKey44 = new object();
    }
}
