/*
 * Writes the control's appearance settings to a layout, under the same keys that
 * ReadAppearanceProperties reads back. WriteAppearanceProperties writes only settings that differ
 * from their defaults.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Configuration;
using Janus.Windows.Schedule;

namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a powerful appointment control.
	/// </summary>
	public partial class Schedule : ScrollableBase, IFormatStyleOwner, IDropListOwner, IConditionContainer, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, Janus.Windows.Common.ITextBoxOwner, IPersistComponentSettings 
	{ 
		private void WriteAppearanceProperties(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
		{
			// Each setting is written only when it differs from its default, judged by its
			// ShouldSerialize method or a direct comparison, so a layout holds only changed values
			// under keys taken from bcu.
			if (this.ShouldSerializeAllDayAreaBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.allDayAreaBackgroundStyle);
			}
			if (this.ShouldSerializeAlternatingHourBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.alternatingHourBackgroundStyle);
			}
			if (this.ShouldSerializeAlternatingMonthDaysFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.alternatingMonthDaysFormatStyle);
			}
			if (this.ShouldSerializeAlternatingWorkingHourBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᒪᓕᓝᓎᓛᓗᓊᓝᓒᓗᓐᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.alternatingWorkingHourBackgroundStyle);
			}
			if (this.ShouldSerializeAppointmentOutLineColor())
			{
				writer.AddValue(global::a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒸᓞᓝᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), this.appointmentOutlineColor);
			}
			if (this.ShouldSerializeAppointmentsFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.appointmentsFormatStyle);
			}
			if (this.ShouldSerializeBackColor())
			{
				writer.AddValue(global::a.bcu("ᒫᓊᓌᓔᒬᓘᓕᓘᓛ"), this.BackColor);
			}
			if (this.ShouldSerializeBlendColor())
			{
				writer.AddValue(global::a.bcu("ᒫᓕᓎᓗᓍᒬᓘᓕᓘᓛ"), this.iq);
			}
			if (this.ShouldSerializeDayFont())
			{
				writer.AddValue(global::a.bcu("ᒭᓊᓢᒯᓘᓗᓝ"), this.lb);
			}
			if (this.ShouldSerializeFlatBorderColor())
			{
				writer.AddValue(global::a.bcu("ᒯᓕᓊᓝᒫᓘᓛᓍᓎᓛᒬᓘᓕᓘᓛ"), this.FlatBorderColor);
			}
			if (this.ShouldSerializeGridLineColor())
			{
				writer.AddValue(global::a.bcu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), this.gridLineColor);
			}
			if (this.ShouldSerializeGridLineColorLight())
			{
				writer.AddValue(global::a.bcu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛᒵᓒᓐᓑᓝ"), this.gridLineColorLight);
			}
			if (this.ShouldSerializeHeadersFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒱᓎᓊᓍᓎᓛᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.headersFormatStyle);
			}
			if (this.ShouldSerializeHourBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.hourBackgroundStyle);
			}
			if (this.ShouldSerializeMonthDaysFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒶᓘᓗᓝᓑᒭᓊᓢᓜᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.monthDaysFormatStyle);
			}
			if (this.ShouldSerializeMonthFont())
			{
				writer.AddValue(global::a.bcu("ᒶᓘᓗᓝᓑᒯᓘᓗᓝ"), this.kv);
			}
			if (this.ShouldSerializeScrollBarStyle())
			{
				writer.AddValue(global::a.bcu("ᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.ScrollBarStyle);
			}
			if (this.ShouldSerializeSelectedFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒼᓎᓕᓎᓌᓝᓎᓍᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.selectedFormatStyle);
			}
			if (this.ShouldSerializeSelectedInactiveFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒼᓎᓕᓎᓌᓝᓎᓍᒲᓗᓊᓌᓝᓒᓟᓎᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.selectedInactiveFormatStyle);
			}
			if (this.ShouldSerializeTimeNavigatorFormatStyle())
			{
				writer.AddValue(global::a.bcu("ᒽᓒᓖᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ"), this.timeNavigatorFormatStyle);
			}
			if (this.ShouldSerializeWeekDaysBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᓀᓎᓎᓔᒭᓊᓢᓜᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.weekDaysBackgroundStyle);
			}
			if (this.ShouldSerializeWeekFont())
			{
				writer.AddValue(global::a.bcu("ᓀᓎᓎᓔᒯᓘᓗᓝ"), this.kz);
			}
			if (this.ShouldSerializeWorkingHourBackgroundStyle())
			{
				writer.AddValue(global::a.bcu("ᓀᓘᓛᓔᓒᓗᓐᒱᓘᓞᓛᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒼᓝᓢᓕᓎ"), this.workingHourBackgroundStyle);
			}
			if (this.VisualStyle != VisualStyle.Standard)
			{
				writer.AddValue(global::a.bcu("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"), this.VisualStyle);
			}
			if (VisualStyleAreas.ShouldSerialize())
			{
				writer.AddValue(global::a.bcu("ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎᒪᓛᓎᓊᓜ"), this.VisualStyleAreas);
			}
			// 255 is treated as the default for agr, so only other values are written.
			if (this.ko != 255)
			{
				writer.AddValue(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊ"), this.ko);
			}
			if (this.alphaMode != AlphaMode.Opaque)
			{
				writer.AddValue(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), this.alphaMode);
			}
			if (this.backColorAlphaMode != default(AlphaMode))
			{
				writer.AddValue(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒫᓊᓌᓔᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), this.backColorAlphaMode);
			}
			if (this.foreColorAlphaMode != default(AlphaMode))
			{
				writer.AddValue(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒯᓘᓛᓎᒬᓘᓕᓘᓛᒪᓕᓙᓑᓊᒶᓘᓍᓎ"), this.foreColorAlphaMode);
			}
			if (this.BackgroundImage != null)
			{
				writer.AddValue(global::a.bcu("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓍᒲᓖᓊᓐᓎ"), this.BackgroundImage);
			}
			if (this.imageDrawMode != default(ImageDrawMode))
			{
				writer.AddValue(global::a.bcu("ᒫᓊᓌᓔᓐᓛᓘᓞᓗᓗᓍᒲᓖᓊᓐᓎᒭᓛᓊᓠᒶᓘᓍᓎ"), this.imageDrawMode);
			}
			if (this.BorderStyle != Janus.Windows.Schedule.BorderStyle.SunkenLight3D)
			{
				writer.AddValue(global::a.bcu("ᒫᓘᓛᓍᓎᓛᒼᓝᓢᓕᓎ"), this.BorderStyle);
			}
			if (this.clockStyle != Janus.Windows.Schedule.ClockStyle.Enhanced)
			{
				writer.AddValue(global::a.bcu("ᒬᓕᓘᓌᓔᒼᓝᓢᓕᓎ"), this.clockStyle);
			}
			if (this.defaultBlend != 0f)
			{
				writer.AddValue(global::a.bcu("ᒭᓎᓏᓊᓞᓕᓝᒫᓕᓎᓗᓍ"), this.defaultBlend);
			}
			if (this.appearance != Janus.Windows.Schedule.Appearance.Light3D)
			{
				writer.AddValue(global::a.bcu("ᒱᓎᓊᓍᓎᓛᒪᓙᓙᓎᓊᓛᓊᓗᓌᓎ"), this.appearance);
			}
			if (!this.qw)
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒽᓒᓖᓎᒪᓜᒬᓕᓘᓌᓔᓜ"), this.qw);
			}
			if (!this.allDayAreaVisible)
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊ"), this.allDayAreaVisible);
			}
			if (this.showLabelColumn != default(TriState))
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᓀᓎᓎᓔᒱᓎᓊᓍᓎᓛᓜ"), this.showLabelColumn);
			}
			if (!this.qj)
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒽᓘᓘᓕᓝᓒᓙᓜ"), this.qj);
			}
			if (this.ThemedAreas != ThemedArea.All)
			{
				writer.AddValue(global::a.bcu("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), this.ThemedAreas);
			}
			if (this.OfficeColorScheme != default(OfficeColorScheme))
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), this.OfficeColorScheme);
			}
			if (this.ShouldSerializeOfficeCustomColor())
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), this.OfficeCustomColor);
			}
			if (this.OfficeScrollBarStyle != default(OfficeScrollBarStyle))
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.OfficeScrollBarStyle);
			}
			if (this.View != default(Janus.Windows.Schedule.ScheduleView))
			{
				writer.AddValue(global::a.bcu("ᒿᓒᓎᓠ"), this.View);
			}
			if (this.ShouldSerializeWatermarkImage())
			{
				writer.AddValue(global::a.bcu("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), this.watermarkImage);
			}
			// The font is written only when it is not equal to Control.DefaultFont.
			if (!this.Font.Equals(Control.DefaultFont))
			{
				writer.AddValue(global::a.bcu("ᒯᓘᓗᓝ"), this.Font);
			}
		}
	}
}
