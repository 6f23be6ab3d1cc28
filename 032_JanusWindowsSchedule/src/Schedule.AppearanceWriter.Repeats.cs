// SerializeControlLayout of 032 Schedule.DataBinding.cs, as the first commit holds it: it repeats 033 Schedule.AppearanceWriter's
// appearance writer (built as WriteAppearanceProperties), under plain keys that no reader in the build reads.
// The project leaves this file out of the build.
/*
 * Keeps the control's appointments in step with a bound list and writes its appearance and
 * behaviour settings into a layout. Setting DataSource or DataMember, or calling SetDataBinding,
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
		/// <summary>
		/// Writes each setting only when it differs from its default, as decided by its
		/// ShouldSerialize method or by a literal comparison. A setting left at its default
		/// produces no entry in the layout.
		/// </summary>
		private void SerializeControlLayout( JanusLayoutWriter layoutWriter )
		{
			if (this.ShouldSerializeAllDayAreaBackgroundStyle())
				layoutWriter.AddValue ("AllDayAreaBackgroundStyle", this.jc);
			if (this.ShouldSerializeAlternatingHourBackgroundStyle())
				layoutWriter.AddValue ("AlternatingHourBackgroundStyle", this.ix);
			if (this.ShouldSerializeAlternatingMonthDaysFormatStyle())
				layoutWriter.AddValue ("AlternatingMonthDaysFormatStyle", this.iw);
			if (this.ShouldSerializeAlternatingWorkingHourBackgroundStyle())
				layoutWriter.AddValue ("AlternatingWorkingHourBackgroundStyle", this.jf);
			//
			if (this.ShouldSerializeAppointmentOutLineColor())
				layoutWriter.AddValue("AppointmentOutLineColor", this.pf);
			if (this.ShouldSerializeAppointmentsFormatStyle())
				layoutWriter.AddValue("AppointmentsFormatStyle", this.jd);
			if (this.ShouldSerializeBackColor())
				layoutWriter.AddValue("BackColor", this.BackColor);
			if (this.ShouldSerializeBlendColor())
				layoutWriter.AddValue("BlendColor", this.iq);
			//
			if (this.ShouldSerializeDayFont())
                layoutWriter.AddValue("DayFont", this.lb);
            if (this.ShouldSerializeFlatBorderColor())
                layoutWriter.AddValue("FlatBorderColor", this.FlatBorderColor);
			//
			if (this.ShouldSerializeGridLineColor())
                layoutWriter.AddValue("GridLineColor", this.lm);
			if (this.ShouldSerializeGridLineColorLight())
                layoutWriter.AddValue("GridLineColorLight", this.ln);
			//
			if (this.ShouldSerializeHeadersFormatStyle())
				layoutWriter.AddValue("HeadersFormatStyle", this.jb);
			if (this.ShouldSerializeHourBackgroundStyle())
				layoutWriter.AddValue("HourBackgroundStyle", this.it);
			if (this.ShouldSerializeMonthDaysFormatStyle())
				layoutWriter.AddValue("MonthDaysFormatStyle", this.iv);
			if (this.ShouldSerializeMonthFont())
                layoutWriter.AddValue("MonthFont", this.kv);
			//
			if (this.ShouldSerializeScrollBarStyle())
				layoutWriter.AddValue("ScrollBarStyle", this.ScrollBarStyle);
			if (this.ShouldSerializeSelectedFormatStyle())
				layoutWriter.AddValue("SelectedFormatStyle", this.iy);
			if (this.ShouldSerializeSelectedInactiveFormatStyle())
				layoutWriter.AddValue("SelectedInactiveFormatStyle", this.iz);
			if (this.ShouldSerializeTimeNavigatorFormatStyle())
				layoutWriter.AddValue("TimeNavigatorFormatStyle", this.ja);
			//
			if (this.ShouldSerializeWeekDaysBackgroundStyle())
				layoutWriter.AddValue("WeekDaysBackgroundStyle", this.iu);
			if (this.ShouldSerializeWeekFont())
                layoutWriter.AddValue("WeekFont", this.kz);
			if (this.ShouldSerializeWorkingHourBackgroundStyle())
				layoutWriter.AddValue("WorkingHourBackgroundStyle", this.je);
			//
			if (this.VisualStyle != VisualStyle.Standard)
				layoutWriter.AddValue("VisualStyle", this.VisualStyle);
			if (VisualStyleAreas.ShouldSerialize() )
				layoutWriter.AddValue("VisualStyleAreas", this.VisualStyleAreas ); 
			//
			if (this.ko != 255)
                layoutWriter.AddValue("BackgroundTransparency", this.ko);
			if (this.kl != AlphaMode.Opaque)
                layoutWriter.AddValue("BackgroundImageAlphaMode", this.kl);
			if (this.km != 0)
                layoutWriter.AddValue("ThemedImageAlphaMode", this.km);
            if (this.kn != 0)
                layoutWriter.AddValue("WatermarkImageAlphaMode", this.kn);
			if (this.BackgroundImage != null)
                layoutWriter.AddValue("BackgroundImage", this.BackgroundImage);
			if (this.kr != 0)
                layoutWriter.AddValue("BackgroundImageDrawMode", this.kr);
			// BorderStyle is compared with SunkenLight3D and View with Day; only other values are
			// written.
			if (this.BorderStyle != BorderStyle.SunkenLight3D)
				layoutWriter.AddValue("BorderStyle", this.BorderStyle);
			if (this.pr != ClockStyle.Enhanced)
				layoutWriter.AddValue("ClockStyle", this.pr);
			if (this.ip != 0f)
                layoutWriter.AddValue("AlphaBlendTransparency", this.ip);
			if (this.ps != Appearance.Light3D)
				layoutWriter.AddValue("Appearance", this.ps);
			// The boolean settings below are written only when they are false, so true is treated
			// as their default.
			if (!this.qw)
                layoutWriter.AddValue("AllowUserReorderTime", this.qw );
			if (!this.ld)
                layoutWriter.AddValue("AutoNotifyChanges", this.ld);
			if (this.hx != 0)
				layoutWriter.AddValue ("AllowEdit", this.hx);
			if (!this.qj)
				layoutWriter.AddValue("AutoAdjustTimeWindow", this.qj);
			if (this.ThemedAreas != ThemedArea.All)
				layoutWriter.AddValue("ThemedAreas", this.ThemedAreas);
			if (this.Office2007ColorScheme != 0)
                layoutWriter.AddValue("Office2007ColorScheme", this.Office2007ColorScheme);
			if (!this.Office2007CustomColor.IsEmpty)
                layoutWriter.AddValue("Office2007CustomColor", this.Office2007CustomColor);
			if (this.View != ScheduleView.Day)
				layoutWriter.AddValue ("View", this.View);
			if (this.ShouldSerializeWatermarkImage())
				layoutWriter.AddValue("WatermarkImage", this.kq);
			// Font is written whenever it differs from Control.DefaultFont, which includes a font
			// taken from the parent.
			if (!this.Font.Equals(Control.DefaultFont))
				layoutWriter.AddValue("Font", this.Font );
		}
	}
}
