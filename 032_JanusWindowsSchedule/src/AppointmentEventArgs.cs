// Event data, delegates and enums of the appointment events that Schedule raises.
using System;

namespace Janus.Windows.Schedule
{
	public enum AppointmentChange
	{
		StartTime,
		EndTime,
		StartTimeEndTime,
		Description,
		Owner,
		RecurrencePattern,
		ReminderEnabled,
		ReminderInterval,
		Text
	}

	public enum AddAction
	{
		Code,
		DataSourceNotification
	}

	public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);
	public delegate void AppointmentCancelEventHandler(object sender, AppointmentCancelEventArgs e);
	public delegate void AppointmentChangeEventHandler(object sender, AppointmentChangeEventArgs e);
	public delegate void AppointmentChangeCancelEventHandler(object sender, AppointmentChangeCancelEventArgs e);
	public delegate void AddAppointmentEventHandler(object sender, AddAppointmentEventArgs e);
	public delegate void AppointmentCopiedEventHandler(object sender, AppointmentCopiedEventArgs e);
	public delegate void AppointmentCopiedCancelEventHandler(object sender, AppointmentCopiedCancelEventArgs e);
	public delegate void HiddenAppointmentsEventHandler(object sender, HiddenAppointmentsEventArgs e);
	public delegate void GetNewObjectEventHandler(object sender, GetNewObjectEventArgs e);

	/// <summary>
	/// Contains the appointment an event is about.
	/// </summary>
	public class AppointmentEventArgs : EventArgs
	{
		private ScheduleAppointment appointment;

		public AppointmentEventArgs(ScheduleAppointment appointment)
		{
			this.appointment = appointment;
		}

		public ScheduleAppointment Appointment
		{
			get
			{
				return this.appointment;
			}
		}
	}

	/// <summary>
	/// An appointment event that a handler can cancel.
	/// </summary>
	public class AppointmentCancelEventArgs : AppointmentEventArgs
	{
		private bool cancel;

		public AppointmentCancelEventArgs(ScheduleAppointment appointment) : base(appointment)
		{
		}

		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
	}

	/// <summary>
	/// Contains the appointment that changed and which of its values changed.
	/// </summary>
	public class AppointmentChangeEventArgs : AppointmentEventArgs
	{
		private AppointmentChange change;

		public AppointmentChangeEventArgs(ScheduleAppointment appointment, AppointmentChange change) : base(appointment)
		{
			this.change = change;
		}

		public AppointmentChange Change
		{
			get
			{
				return this.change;
			}
		}
	}

	/// <summary>
	/// Raised before an appointment value changes; holds the new value and lets a handler cancel.
	/// </summary>
	public class AppointmentChangeCancelEventArgs : AppointmentCancelEventArgs
	{
		private AppointmentChange change;
		private object newValue;

		public AppointmentChangeCancelEventArgs(ScheduleAppointment appointment, AppointmentChange change, object newValue) : base(appointment)
		{
			this.change = change;
			this.newValue = newValue;
		}

		public AppointmentChange Change
		{
			get
			{
				return this.change;
			}
		}

		public object NewValue
		{
			get
			{
				return this.newValue;
			}
		}
	}

	/// <summary>
	/// Raised before an appointment is added; tells whether code or the data source added it.
	/// </summary>
	public class AddAppointmentEventArgs : AppointmentCancelEventArgs
	{
		private AddAction action;

		public AddAppointmentEventArgs(ScheduleAppointment appointment, AddAction action) : base(appointment)
		{
			this.action = action;
		}

		public AddAction Action
		{
			get
			{
				return this.action;
			}
		}
	}

	/// <summary>
	/// Contains the appointment copied and the copy made of it.
	/// </summary>
	public class AppointmentCopiedEventArgs : EventArgs
	{
		private ScheduleAppointment source;
		private ScheduleAppointment target;

		public AppointmentCopiedEventArgs(ScheduleAppointment source, ScheduleAppointment target)
		{
			this.source = source;
			this.target = target;
		}

		public ScheduleAppointment Source
		{
			get
			{
				return this.source;
			}
		}

		public ScheduleAppointment Target
		{
			get
			{
				return this.target;
			}
		}
	}

	/// <summary>
	/// Raised before an appointment is copied; a handler can cancel the copy.
	/// </summary>
	public class AppointmentCopiedCancelEventArgs : AppointmentCopiedEventArgs
	{
		private bool cancel;

		public AppointmentCopiedCancelEventArgs(ScheduleAppointment source, ScheduleAppointment target) : base(source, target)
		{
		}

		public bool Cancel
		{
			get
			{
				return this.cancel;
			}
			set
			{
				this.cancel = value;
			}
		}
	}

	/// <summary>
	/// Contains the time and view of the area whose hidden appointments were clicked.
	/// </summary>
	public class HiddenAppointmentsEventArgs : EventArgs
	{
		private DateTime time;
		private ScheduleView view;

		public HiddenAppointmentsEventArgs(DateTime time, ScheduleView view)
		{
			this.time = time;
			this.view = view;
		}

		public DateTime Time
		{
			get
			{
				return this.time;
			}
		}

		public ScheduleView View
		{
			get
			{
				return this.view;
			}
		}
	}

	/// <summary>
	/// Lets a handler supply the object a new bound appointment is stored in.
	/// </summary>
	public class GetNewObjectEventArgs : EventArgs
	{
		private object newObject;

		public object NewObject
		{
			get
			{
				return this.newObject;
			}
			set
			{
				this.newObject = value;
			}
		}
	}

	public delegate void AppointmentDragEventHandler(object sender, AppointmentDragEventArgs e);
	public delegate void DroppingAppointmentEventHandler(object sender, DroppingAppointmentEventArgs e);

	/// <summary>
	/// Event data of Schedule.AppointmentDrag; nothing in the parts raises the event or reads its data.
	/// </summary>
	public class AppointmentDragEventArgs : EventArgs
	{
	}

	/// <summary>
	/// Event data of Schedule.DroppingAppointment; nothing in the parts raises the event or reads its data.
	/// </summary>
	public class DroppingAppointmentEventArgs : EventArgs
	{
	}
}
