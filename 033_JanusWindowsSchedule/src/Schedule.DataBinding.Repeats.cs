// Members of 033 Schedule.AppearanceWriter.cs, as the first commit holds them, that repeat methods and properties built from
// 032 Schedule.DataBinding under other names: the bound-list members (UpdateAppointmentFromRow as RefreshItem,
// RemoveAppointmentAt as RemoveItem, the currency manager and list change handlers, DataSource, DataMember,
// SetDataBinding, SetDataConnection, CurrencyManager, Fields) and ReadFormatStyle as DeserializeFormatStyle. The appearance
// writer that stood between them is built, as WriteAppearanceProperties in Schedule.AppearanceWriter.cs. The project leaves this
// file out of the build.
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
	public partial class Schedule : ScrollableBase, JNSE, JNSAI, JNSAJ, Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, ISupportInitialize, JNSD, Janus.Windows.Common.ITextBoxOwner, IPersistComponentSettings 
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
				if (this.ajz != null)
				{
					object startValue;
					object endValue;
					object textValue;
					object descriptionValue;
					object key = appointment.aqz;
					// Starting from the appointment's current values means an unmapped, null or
					// DBNull column keeps the old value; for example, a row whose end column is
					// DBNull changes the start, text and description but leaves the end time as it
					// was.
					DateTime startTime = appointment.ara;
					DateTime endTime = appointment.aqy;
					string text = appointment.aqc;
					string description = appointment.aqb;
					startValue = this.ajz.GetValue(this.ajq.List[index]);
					if (startValue != null && startValue != DBNull.Value)
					{
						// This is a direct cast, so a non-null value that is not a DateTime throws
						// InvalidCastException out of the method.
						startTime = (DateTime)startValue;
					}
					if (this.aka != null)
					{
						endValue = this.aka.GetValue(this.ajq.List[index]);
						if (endValue != null && endValue != DBNull.Value)
						{
							endTime = (DateTime)endValue;
						}
					}
					if (this.akb != null)
					{
						textValue = this.akb.GetValue(this.ajq.List[index]);
						if (textValue != null && textValue != DBNull.Value)
						{
							text = (string)textValue;
						}
					}
					if (this.akc != null)
					{
						descriptionValue = this.akc.GetValue(this.ajq.List[index]);
						if (descriptionValue != null && descriptionValue != DBNull.Value)
						{
							description = (string)descriptionValue;
						}
					}
					if (this.ajy != null)
					{
						// Unlike the other columns, a DBNull key is stored as null instead of
						// keeping the previous key.
						key = this.ajy.GetValue(this.ajq.List[index]);
						if (key == DBNull.Value)
						{
							key = null;
						}
					}
					// h is cleared while the recurrence and settings text are applied, and it is
					// set again before the call to a.
					appointment.h = false;
					if (this.akd != null)
					{
						object value = this.akd.GetValue(this.ajq.List[index]);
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
					if (this.ake != null)
					{
						object value2 = this.ake.GetValue(this.ajq.List[index]);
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
					appointment.h = true;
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
							appointment.aps = this;
						}
						if (!this.FilterConditionApplied.a(appointment))
						{
							if (this.afp.Contains(appointment))
							{
								appointment.aph = true;
								this.afp.a(appointment);
								appointment.aps = this;
								appointment.aph = false;
							}
						}
						else if (!this.afp.Contains(appointment))
						{
							this.afp.d(appointment);
							appointment.aps = null;
						}
					}
					// agb and amd are set together, and Invalidate queues a repaint so the change
					// shows.
					this.agb = true;
					this.amd = true;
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
				this.agb = true;
				this.afp.a(appointment);
				this.afq.a(appointment);
				this.x(appointment);
				this.amd = true;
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
				if (!this.ListSupportsChangeNotification() && this.ajc)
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
					this.afp.a();
					this.afq.a();
					this.aho = true;
					this.af();
					this.aho = false;
					return;
				}
			}
			else
			{
				this.afp.a();
				this.afq.a();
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
					this.afq.a(e.OldIndex, e.NewIndex);
					return;
				}
				// Additions are handled only when ajd is set.
				if (this.ajd)
				{
					object row = this.ajq.List[e.NewIndex];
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
				if (this.aiw)
				{
					this.RemoveAppointmentAt(e.NewIndex);
					return;
				}
				break;
			case ListChangedType.ItemChanged:
				if (this.ajc)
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
		[DefaultValue(null), Category("Data"), RefreshProperties(RefreshProperties.Repaint), Description("Represent the data source that the Schedule is displaying data for"), TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"), AttributeProvider(typeof(IListSource))]
		public object DataSource
		{
			get
			{
				return this.ajg;
			}
			set
			{
				this.c(value == null);
				// The Disposed handler moves from the old source to the new one only when the
				// value really changes, so assigning the same source twice adds no second
				// subscription.
				if (this.ajg is IComponent && this.ajg != value)
				{
					((IComponent)this.ajg).Disposed -= new EventHandler(this.OnDataSourceDisposed);
				}
				// This is computed before SetDataConnection can overwrite ajg.
				bool changed = this.ajg != value;
				if (value == null)
				{
					this.ajg = null;
				}
				// The current ajh is passed without forcing, so a rebind happens only if the
				// source or member differs.
				this.SetDataConnection(value, this.ajh, false);
				if (this.ajg is IComponent && changed)
				{
					((IComponent)this.ajg).Disposed += new EventHandler(this.OnDataSourceDisposed);
				}
				this.OnDataSourceChanged(EventArgs.Empty);
				if (value == null)
				{
					// After a source is cleared, DataMember is reset too so that no stale member
					// outlives it.
					this.DataMember = global::a.bcu("");
				}
			}
		}
		private void OnDataSourceDisposed(object sender, EventArgs e)
		{
			// Clearing through the property removes the handler and resets DataMember as well.
			this.DataSource = null;
		}
		public void SetDataBinding(object dataSource, string dataMember)
		{
			// Passing force rebinds even when the source and member equal the current ones.
			this.SetDataConnection(dataSource, new BindingMemberInfo(dataMember), true);
		}
		[DefaultValue(""), Category("Data"), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)), Description("The name of a list in a data source from which the control displays its data.")]
		public string DataMember
		{
			get
			{
				return this.ajh.BindingMember;
			}
			set
			{
				// The old member is kept so that a failing SetDataConnection restores it before
				// the exception is thrown again.
				BindingMemberInfo bindingMemberInfo = this.ajh;
				try
				{
					if (this.U())
					{
						this.ajh = new BindingMemberInfo(value);
					}
					this.SetDataConnection(this.ajg, new BindingMemberInfo(value), false);
				}
				catch (System.Exception ex)
				{
					this.ajh = bindingMemberInfo;
					throw ex;
				}
			}
		}
		private void SetDataConnection(object dataSource, BindingMemberInfo dataMember, bool force)
		{
			if (this.U())
			{
				this.c(dataSource == null);
			}
			// When ajq does not exist yet, a rebind is always forced.
			if (this.ajq == null)
			{
				force = true;
			}
			if (!this.U())
			{
				// When U returns false, nothing changes unless the call is forced or the source or
				// member differs; in that case the OnBoundSourceDisposed subscription moves to the
				// new source.
				bool sourceChanged = this.ajg != dataSource;
				bool memberChanged = !this.ajh.Equals(dataMember);
				if (force || sourceChanged || memberChanged)
				{
					if (this.ajg is IComponent)
					{
						((IComponent)this.ajg).Disposed -= new EventHandler(this.OnBoundSourceDisposed);
					}
					this.ajg = dataSource;
					this.ajh = dataMember;
					if (this.ajg is IComponent)
					{
						((IComponent)this.ajg).Disposed += new EventHandler(this.OnBoundSourceDisposed);
					}
					CurrencyManager currencyManager = null;
					// A null or DBNull source, or a missing BindingContext, leaves aji null and
					// unbinds.
					if (dataSource != null && this.BindingContext != null && dataSource != Convert.DBNull)
					{
						currencyManager = (CurrencyManager)this.BindingContext[dataSource, dataMember.BindingMember];
					}
					if (this.aji != currencyManager)
					{
						this.aji = currencyManager;
					}
					if (sourceChanged || memberChanged || force)
					{
						this.a(this.aji);
						return;
					}
				}
			}
			else
			{
				// When U returns true, binding uses akg instead; if akg is null, ac runs first and
				// a rebind is forced.
				if (this.akg == null)
				{
					force = true;
					this.ac();
				}
				if (this.akg != null)
				{
					if (this.BindingContext != null)
					{
						if (force && this.akg != null)
						{
							this.a((CurrencyManager)this.BindingContext[this.akg]);
							return;
						}
					}
					else
					{
						// Without a BindingContext, a new one is created just for this lookup.
						BindingContext bindingContext = new BindingContext();
						this.a((CurrencyManager)bindingContext[this.akg]);
					}
				}
			}
		}
		private void OnBoundSourceDisposed(object sender, EventArgs e)
		{
			// Forcing with a null source unbinds from a source that has been disposed.
			this.SetDataConnection(null, new BindingMemberInfo(global::a.bcu("")), true);
		}
		private bool IsListMember(BindingMemberInfo member)
		{
			if (this.aji == null)
			{
				return false;
			}
			PropertyDescriptorCollection itemProperties = this.aji.GetItemProperties();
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
			if (this.aji == null)
			{
				return false;
			}
			PropertyDescriptorCollection itemProperties = this.aji.GetItemProperties();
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
		protected CurrencyManager CurrencyManager
		{
			get
			{
				return this.aji;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ScheduleFieldCollection Fields
		{
			get
			{
				return this.ajj;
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
