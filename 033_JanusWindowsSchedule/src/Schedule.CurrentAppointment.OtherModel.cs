// CurrentAppointment of 033 Schedule.LayoutsAndDataMembers.cs, as the first commit holds it, written against a third model of the day
// view (DateSeparatorArea, the day-view edit state, LastVisibleTime); the copy built in Schedule.LayoutsAndDataMembers.cs selects the
// appointment in 032's views and scrolls it into view. The project leaves this file out of the build.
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
    }
}
