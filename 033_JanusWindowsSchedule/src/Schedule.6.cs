/*
 * Keeps the shown appointments in step with a bound list and writes the control's appearance
 * settings to a layout. Change events from the currency manager and from the list are moved onto
 * the control's thread with Invoke. ProcessItemChanged or ProcessListChanged then updates one
 * appointment from its row, removes it, adds it, or rebuilds everything. UpdateAppointmentFromRow
 * reads each mapped column through the accessors held in ajz, aka, akb, akc, ajy, akd and ake, and
 * the active filter decides whether the appointment stays in afp. DataSource, DataMember and
 * SetDataBinding all go through SetDataConnection, which takes the CurrencyManager from
 * BindingContext and watches component sources for disposal. WriteLayoutProperties writes only
 * settings that differ from their defaults.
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
	public partial class Schedule : ScrollableBase, IFormatStyleOwner, JNSG, JNSH, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, ICalendarOwner, Janus.Windows.Common.ITextBoxOwner, IPersistComponentSettings 
	{ 
		/// <summary>
		/// Reflect the data pointed by the index in the Appointment Object.
		/// </summary>
		private void UpdateAppointmentFromRow(int index)
		{
			// The appointment comes from c; when there is none, or ajz is null, the row is ignored
			// and nothing repaints.
			ScheduleAppointment appointment = this.c(index);
			if (appointment != null)
			{
				if (this.memberDescriptor1 != null)
				{
					object startValue;
					object endValue;
					object textValue;
					object descriptionValue;
					object key = appointment.category;
					// Starting from the appointment's current values means an unmapped, null or
					// DBNull column keeps the old value; for example, a row whose end column is
					// DBNull changes the start, text and description but leaves the end time as it
					// was.
					DateTime startTime = appointment.startTime;
					DateTime endTime = appointment.endTime;
					string text = appointment.label;
					string description = appointment.location;
					startValue = this.memberDescriptor1.GetValue(this.currencyManager.List[index]);
					if (startValue != null && startValue != DBNull.Value)
					{
						// This is a direct cast, so a non-null value that is not a DateTime throws
						// InvalidCastException out of the method.
						startTime = (DateTime)startValue;
					}
					if (this.memberDescriptor2 != null)
					{
						endValue = this.memberDescriptor2.GetValue(this.currencyManager.List[index]);
						if (endValue != null && endValue != DBNull.Value)
						{
							endTime = (DateTime)endValue;
						}
					}
					if (this.memberDescriptor3 != null)
					{
						textValue = this.memberDescriptor3.GetValue(this.currencyManager.List[index]);
						if (textValue != null && textValue != DBNull.Value)
						{
							text = (string)textValue;
						}
					}
					if (this.memberDescriptor4 != null)
					{
						descriptionValue = this.memberDescriptor4.GetValue(this.currencyManager.List[index]);
						if (descriptionValue != null && descriptionValue != DBNull.Value)
						{
							description = (string)descriptionValue;
						}
					}
					if (this.memberDescriptor5 != null)
					{
						// Unlike the other columns, a DBNull key is stored as null instead of
						// keeping the previous key.
						key = this.memberDescriptor5.GetValue(this.currencyManager.List[index]);
						if (key == DBNull.Value)
						{
							key = null;
						}
					}
					// h is cleared while the recurrence and settings text are applied, and it is
					// set again before the call to a.
					appointment.updateDataSource = false;
					if (this.memberDescriptor6 != null)
					{
						object value = this.memberDescriptor6.GetValue(this.currencyManager.List[index]);
						// Only a non-empty string is applied; values of other types and empty
						// strings leave the recurrence pattern untouched.
						if (value != null && value.GetType() == typeof(string))
						{
							string recurrenceInfo = (string)value;
							if (recurrenceInfo.Length > 0)
							{
								try
								{
									appointment.RecurrencePatternInfo = recurrenceInfo;
								}
								catch
								{
									// When RecurrencePatternInfo rejects the text, the exception
									// is swallowed and the pattern is cleared, so the rest of the
									// update still runs.
									appointment.RecurrencePattern = null;
								}
							}
						}
					}
					if (this.memberDescriptor7 != null)
					{
						object value2 = this.memberDescriptor7.GetValue(this.currencyManager.List[index]);
						if (value2 != null && value2.GetType() == typeof(string))
						{
							string settingsInfo = (string)value2;
							if (settingsInfo.Length > 0)
							{
								try
								{
									// Settings text that fails to apply is ignored, and the
									// previous settings stay in place.
									appointment.SettingsInfo = (string)value2;
								}
								catch
								{
								}
							}
						}
					}
					appointment.updateDataSource = true;
					appointment.a(startTime, endTime, text, key, description);
					// With a filter active, a false result from its check takes the appointment
					// out of afp if it is there, with aph raised during removal and aps restored
					// afterwards. A true result puts a missing appointment back through afp.d and
					// clears aps.
					if (this.FilterConditionApplied != null)
					{
						if (appointment.Schedule == null)
						{
							// aps is set to this control before the check whenever Schedule is
							// null.
							appointment.owner = this;
						}
						if (!this.FilterConditionApplied.a(appointment))
						{
							if (this.appointments.Contains(appointment))
							{
								appointment.removingByFilter = true;
								this.appointments.FastRemove(appointment);
								appointment.owner = this;
								appointment.removingByFilter = false;
							}
						}
						else if (!this.appointments.Contains(appointment))
						{
							this.appointments.FastAppend(appointment);
							appointment.owner = null;
						}
					}
					// agb and amd are set together, and Invalidate queues a repaint so the change
					// shows.
					this.jy = true;
					this.qe = true;
					base.Invalidate();
				}
			}
		}
		/// <summary>
		/// Delete data on Appointment Colletion from the pointed index.
		/// </summary>
		private void RemoveAppointmentAt(int index)
		{
			// An index with no appointment does nothing; otherwise any edit in progress is ended
			// first, then the appointment is taken out of afp and afq and passed to x before the
			// repaint.
			ScheduleAppointment appointment = this.c(index);
			if (appointment != null)
			{
				if (appointment.IsEditing)
				{
					this.EndEdit();
				}
				this.jy = true;
				this.appointments.FastRemove(appointment);
				this.jn.FastRemove(appointment);
				this.x(appointment);
				this.qe = true;
				base.Invalidate();
			}
		}
		internal bool ListSupportsChangeNotification()
		{
			// Returns true only when the list from Q implements IBindingList and reports
			// SupportsChangeNotification; any other list, or no list, gives false.
			if (this.Q().List != null && typeof(IBindingList).IsAssignableFrom(this.Q().List.GetType()))
			{
				return ((IBindingList)this.Q().List).SupportsChangeNotification;
			}
			return false;
		}
		private void OnCurrencyManagerItemChanged(object sender, ItemChangedEventArgs e)
		{
			// Events raised off the control's thread are run on it through a blocking Invoke, so
			// ProcessItemChanged always runs on the control's thread; Sleep(0) then gives up the
			// rest of the time slice.
			if (base.InvokeRequired)
			{
				JNSAY handler = new JNSAY(this.ProcessItemChanged);
				object[] args = new object[]
				{
					e
				};
				base.Invoke(handler, args);
				System.Threading.Thread.Sleep(0);
				return;
			}
			this.ProcessItemChanged(e);
		}
		private void ProcessItemChanged(ItemChangedEventArgs e)
		{
			// For a single row the row is reread only when the list cannot report its own changes
			// and ajc is set; otherwise nothing happens here.
			if (e.Index != -1)
			{
				if (!this.ListSupportsChangeNotification() && this.mz)
				{
					this.UpdateAppointmentFromRow(e.Index);
					return;
				}
			}
			else if (this.ListSupportsChangeNotification())
			{
				// An Index of -1 means a whole-list change. A notifying list is rebuilt only when
				// it differs from ajf, while a list without notifications is always rebuilt. A
				// rebuild empties afp and afq, then runs af with aho raised for its duration.
				if (this.Q().List != this.ajf)
				{
					this.appointments.FastClear();
					this.jn.FastClear();
					this.aho = true;
					this.af();
					this.aho = false;
					return;
				}
			}
			else
			{
				this.appointments.FastClear();
				this.jn.FastClear();
				this.aho = true;
				this.af();
				this.aho = false;
			}
		}
		private void ProcessListChanged(ListChangedEventArgs e)
		{
			switch (e.ListChangedType)
			{
			case ListChangedType.ItemAdded:
			case ListChangedType.ItemMoved:
				// A move with a valid OldIndex is passed to afq.a with both indexes; an ItemMoved
				// with OldIndex below zero falls through and is handled like an addition.
				if (e.ListChangedType == ListChangedType.ItemMoved && e.OldIndex >= 0)
				{
					this.jn.ChangeIndex(e.OldIndex, e.NewIndex);
					return;
				}
				// Additions are handled only when ajd is set.
				if (this.na)
				{
					object row = this.currencyManager.List[e.NewIndex];
					if (row is DataRowView)
					{
						DataRowView dataRowView = (DataRowView)row;
						// A DataRowView that is still new is skipped until it is committed, so a
						// half-entered row never shows.
						if (dataRowView.IsNew)
						{
							return;
						}
					}
					this.b(e.NewIndex);
					return;
				}
				break;
			case ListChangedType.ItemDeleted:
				// Deletions are handled only when aiw is set; NewIndex gives the position of the
				// removed row.
				if (this.mt)
				{
					this.RemoveAppointmentAt(e.NewIndex);
					return;
				}
				break;
			case ListChangedType.ItemChanged:
				if (this.mz)
				{
					this.UpdateAppointmentFromRow(e.NewIndex);
					return;
				}
				break;
			case ListChangedType.Reset:
				// Unlike ProcessItemChanged, a Reset runs af without emptying afp and afq first.
				this.aho = true;
				this.af();
				this.aho = false;
				break;
			}
		}
		private void OnDataListChanged(object sender, ListChangedEventArgs e)
		{
			// Uses the same marshalling as OnCurrencyManagerItemChanged, so ProcessListChanged
			// always runs on the control's thread.
			if (base.InvokeRequired)
			{
				JNSAX handler = new JNSAX(this.ProcessListChanged);
				object[] args = new object[]
				{
					e
				};
				base.Invoke(handler, args);
				System.Threading.Thread.Sleep(0);
				return;
			}
			this.ProcessListChanged(e);
		}
		private void OnDataSourceDisposed(object sender, EventArgs e)
		{
			// Clearing through the property removes the handler and resets DataMember as well.
			this.DataSource = null;
		}
		private void OnBoundSourceDisposed(object sender, EventArgs e)
		{
			// Forcing with a null source unbinds from a source that has been disposed.
			this.SetDataConnection(null, new BindingMemberInfo(global::a.bcu("")), true);
		}
		private bool IsListMember(BindingMemberInfo member)
		{
			if (this.currencyManager2 == null)
			{
				return false;
			}
			PropertyDescriptorCollection itemProperties = this.currencyManager2.GetItemProperties();
			int count = itemProperties.Count;
			bool result = false;
			for (int i = 0; i < count; i++)
			{
				// Matches case-sensitively and only properties whose type implements IList.
				if (typeof(IList).IsAssignableFrom(itemProperties[i].PropertyType) && itemProperties[i].Name.Equals(member.BindingField))
				{
					result = true;
					break;
				}
			}
			return result;
		}
		private bool IsFieldMember(BindingMemberInfo member)
		{
			if (this.currencyManager2 == null)
			{
				return false;
			}
			PropertyDescriptorCollection itemProperties = this.currencyManager2.GetItemProperties();
			int count = itemProperties.Count;
			bool result = false;
			for (int i = 0; i < count; i++)
			{
				// Matches case-insensitively and skips IList properties. For example, a
				// BindingField of "start" matches a property named "Start" here but not in
				// IsListMember.
				if (!typeof(IList).IsAssignableFrom(itemProperties[i].PropertyType) && string.Compare(itemProperties[i].Name, member.BindingField, true) == 0)
				{
					result = true;
					break;
				}
			}
			return result;
		}
		private void WriteLayoutProperties(Janus.Windows.Common.Layouts.JanusLayoutWriter writer)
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
				writer.AddValue(global::a.bcu("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒸᓞᓝᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), this.pf);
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
				writer.AddValue(global::a.bcu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛ"), this.lm);
			}
			if (this.ShouldSerializeGridLineColorLight())
			{
				writer.AddValue(global::a.bcu("ᒰᓛᓒᓍᒵᓒᓗᓎᒬᓘᓕᓘᓛᒵᓒᓐᓑᓝ"), this.ln);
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
			if (VisualStyleAreas.a())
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
			if (!this.ld)
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒪᓕᓕᒭᓊᓢᒪᓛᓎᓊ"), this.ld);
			}
			if (this.hx != default(TriState))
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᓀᓎᓎᓔᒱᓎᓊᓍᓎᓛᓜ"), this.hx);
			}
			if (!this.qj)
			{
				writer.AddValue(global::a.bcu("ᒼᓑᓘᓠᒽᓘᓘᓕᓝᓒᓙᓜ"), this.qj);
			}
			if (this.ThemedAreas != ThemedArea.All)
			{
				writer.AddValue(global::a.bcu("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ"), this.ThemedAreas);
			}
			if (this.OfficeColorScheme != default(Office2003ColorScheme))
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎ"), this.OfficeColorScheme);
			}
			if (this.ShouldSerializeOfficeCustomColor())
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒬᓞᓜᓝᓘᓖᒬᓘᓕᓘᓛ"), this.OfficeCustomColor);
			}
			if (this.OfficeScrollBarStyle != default(Office2003ScrollButtonStyle))
			{
				writer.AddValue(global::a.bcu("ᒸᓏᓏᓒᓌᓎᒼᓌᓛᓘᓕᓕᒫᓊᓛᒼᓝᓢᓕᓎ"), this.OfficeScrollBarStyle);
			}
			if (this.View != default(Janus.Windows.Schedule.ScheduleView))
			{
				writer.AddValue(global::a.bcu("ᒿᓒᓎᓠ"), this.View);
			}
			if (this.ShouldSerializeWatermarkImage())
			{
				writer.AddValue(global::a.bcu("ᓀᓊᓝᓎᓛᓖᓊᓛᓔᒲᓖᓊᓐᓎ"), this.agt);
			}
			// The font is written only when it is not equal to Control.DefaultFont.
			if (!this.Font.Equals(Control.DefaultFont))
			{
				writer.AddValue(global::a.bcu("ᒯᓘᓗᓝ"), this.Font);
			}
		}
		private void ReadFormatStyle(Janus.Windows.Common.Layouts.JanusLayoutReader reader, string name, ScheduleFormatStyle style)
		{
			// Resetting first means that properties missing from the layout go back to their
			// defaults instead of keeping earlier values.
			style.Reset();
			reader.DeserializeObject(name, style);
		}
	}
}
