/*
 * Public properties and small helpers that the other files call on the schedule and that neither
 * copy of the Schedule partials declares. Each one reads and writes the field that Schedule.cs
 * declares for it (or that the layout reader and writer in Schedule.6 already fill).
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Schedule
{
	public partial class Schedule
	{
		/// <summary>
		/// Gets or sets the owner whose appointments are shown when the schedule is not grouped by owner.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleAppointmentOwner CurrentOwner
		{
			get { return this.owner2; }
			set
			{
				if (this.owner2 != value)
				{
					this.owner2 = value;
					this.OnCurrentOwnerChanged(EventArgs.Empty);
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets the condition an appointment must meet to be shown.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IFilterCondition FilterCondition
		{
			get { return this.filterCondition; }
			set
			{
				if (this.filterCondition != value)
				{
					this.filterCondition = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets the filters stored with the schedule.
		/// </summary>
		[Category("Behavior")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ScheduleStoredFilterCollection StoredFilters
		{
			get
			{
				if (this.storedFilters == null)
					this.storedFilters = new ScheduleStoredFilterCollection(this);
				return this.storedFilters;
			}
		}

		/// <summary>
		/// Gets the selected appointments.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleSelectedAppointments SelectedAppointments
		{
			get { return this.selectedAppointments; }
		}

		/// <summary>
		/// Gets or sets whether the day views show a column for each owner.
		/// </summary>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Description("Determines whether the day views show a column for each owner.")]
		public bool MultiOwner
		{
			get { return this.ownerSetting; }
			set
			{
				if (this.ownerSetting != value)
				{
					this.ownerSetting = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// Gets or sets how the day and owner headers are drawn.
		/// </summary>
		[DefaultValue(Appearance.Light3D)]
		[Category("Appearance")]
		[Description("Determines how the headers are drawn.")]
		public Appearance HeaderAppearance
		{
			get { return this.appearance; }
			set
			{
				if (this.appearance != value)
				{
					this.appearance = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether times are shown in 12 or 24 hour format.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines whether times are shown in 12 or 24 hour format.")]
		public TimeFormat TimeFormat
		{
			get { return this.timeFormat; }
			set
			{
				if (this.timeFormat != value)
				{
					this.timeFormat = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the start and end clocks of appointments are drawn.
		/// </summary>
		[DefaultValue(ClockStyle.Enhanced)]
		[Category("Appearance")]
		[Description("Determines how the start and end clocks of appointments are drawn.")]
		public ClockStyle ClockStyle
		{
			get { return this.clockStyle; }
			set
			{
				if (this.clockStyle != value)
				{
					this.clockStyle = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets when the start and end times are written in the appointment text.
		/// </summary>
		[Category("Appearance")]
		[Description("Determines when the start and end times are written in the appointment text.")]
		public TimeHintOnAppointments ShowTimeHintOnAppointments
		{
			get { return this.timeHintOnAppointments; }
			set
			{
				if (this.timeHintOnAppointments != value)
				{
					this.timeHintOnAppointments = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the user reaches appointments that do not fit in a day.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines how the user reaches appointments that do not fit in a day.")]
		public HiddenAppointmentMode HiddenAppointmentMode
		{
			get { return this.hiddenAppointmentMode; }
			set { this.hiddenAppointmentMode = value; }
		}

		/// <summary>
		/// Gets or sets how the selection is shown when the control does not have the focus.
		/// </summary>
		[DefaultValue(HideSelection.HideSelection)]
		[Category("Behavior")]
		[Description("Determines how the selection is shown when the control does not have the focus.")]
		public HideSelection HideSelection
		{
			get { return this.hideSelection; }
			set
			{
				if (this.hideSelection != value)
				{
					this.hideSelection = value;
					this.Invalidate(true);
				}
			}
		}

		/// <summary>
		/// Gets or sets how the user adds appointments.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines how the user adds appointments.")]
		public AddNewMode AddNewMode
		{
			get { return this.addNewMode; }
			set { this.addNewMode = value; }
		}

		/// <summary>
		/// Gets or sets the length of a time slot in the day views.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines the length of a time slot in the day views.")]
		public Interval Interval
		{
			get { return this.interval; }
			set
			{
				if (this.interval != value)
				{
					this.interval = value;
					this.RedrawControls();
				}
			}
		}

		/// <summary>
		/// True when the day views show one column per owner: MultiOwner is set and there are owners.
		/// </summary>
		internal bool IsOwnerView()
		{
			return this.ownerSetting && this.owners != null && this.owners.Count > 0;
		}

		/// <summary>
		/// Lays the schedule out again for its current view and repaints it.
		/// </summary>
		internal void RedrawControls()
		{
			this.UpdateUI(null);
			this.Invalidate(true);
		}
	}
}
