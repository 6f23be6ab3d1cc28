/*
 * Implements a server date picker: a text area (plain, masked or editable) next to a drop-down
 * button, plus a hidden popup holding one or more month grids, all described to client scripts by
 * a generated JavaScript object. Most settings live in ViewState, and a value equal to its default
 * is stored as null so it is not persisted. LoadCustomSchemeIfNeeded fills customSchemeItems with
 * pairs of CSS class name and style. CSS registration, the client definition and rendering all
 * read that table, so it must be built before them. Postbacks arrive as a pipe-separated
 * hidden-field value that LoadPostData parses. Callbacks are recorded by the ICallbackEventHandler
 * pair and answered with re-rendered month HTML wrapped in XML.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.Common;
using Janus.Web.GridEX.Internal;
using Design=Janus.Web.GridEX.EditControls.CalendarCombo.Design;
using Internal=Janus.Web.GridEX.EditControls.CalendarCombo.Internal;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
	/// <summary>
	/// Represents a control that allows the user to select or enter a date and time.
	/// </summary>
	[Designer(typeof(Janus.Web.GridEX.EditControls.Design.EditBaseDesigner))]
	[ToolboxData("<{0}:calendarCombo runat=server></{0}:calendarCombo>")]
	[ValidationProperty("BindableValue")]
	[ParseChildren(false)]
	[ControlBuilder(typeof(Design.CalendarComboControlBuilder))]
	[PersistChildren(false)]
	[LicenseProvider(typeof(JNSBR))]
	public class CalendarCombo : EditBase, ICallbackEventHandler
	{
		/// <summary>
		/// Key under which DayPreRender handlers are kept in the control's Events list; a separate
		/// static object per event keeps the keys distinct.
		/// </summary>
		private static readonly object EventDayPreRender=new object();
		/// <summary>
		/// Occurs each time a day is going to be rendered in a CalendarCombo control. 
		/// </summary>
		[Description("Occurs each time a day is going to be rendered in a CalendarCombo control. ")]
		public event DayPreRenderEventHandler DayPreRender
		{
			add{Events.AddHandler(CalendarCombo.EventDayPreRender, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventDayPreRender, value);}
		}
		
		/// <summary>
		/// Looks up the combined delegate for the key and invokes it only when at least one handler
		/// is attached; subclasses can override this to intercept the event.
		/// </summary>
		protected virtual void OnDayPreRender(DayRenderEventArgs e)
		{
			DayPreRenderEventHandler handler=(DayPreRenderEventHandler)Events[CalendarCombo.EventDayPreRender];
			if(handler!=null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Entry point for the drop-down Calendar while it writes a day: wraps the day data with
		/// the writer it is using, so handlers write into the same output.
		/// </summary>
		internal void RaiseDayPreRenderEvent(DayInfo dayInfo, HtmlTextWriter writer)
		{
			OnDayPreRender(new DayRenderEventArgs(dayInfo, writer));
		}

		private static readonly object EventDayRender=new object();
		/// <summary>
		/// Occurs each time a day is going to be rendered in a CalendarCombo control.
		/// </summary>
		[Description("Occurs each time a day is going to be rendered in a CalendarCombo control.")]
		public event DayRenderEventHandler DayRender
		{
			add{Events.AddHandler(CalendarCombo.EventDayRender, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventDayRender, value);}
		}
		
		protected virtual void OnDayRender(DayRenderEventArgs e)
		{
			DayRenderEventHandler handler=(DayRenderEventHandler)Events[CalendarCombo.EventDayRender];
			if(handler!=null)
			{
				handler(this, e);
			}
		}
		
		/// <summary>
		/// Counterpart of RaiseDayPreRenderEvent for DayRender, taking the same day data and
		/// writer.
		/// </summary>
		internal void RaiseDayRenderEvent(DayInfo dayInfo, HtmlTextWriter writer)
		{
			OnDayRender(new DayRenderEventArgs(dayInfo, writer));
		}

		private static readonly object EventDatesChanged=new object();
		/// <summary>
		/// Occurs when the range of dates displayed by the Calendar is changed.
		/// </summary>
		[Description("Occurs when the range of dates displayed by the Calendar is changed.")]
		public event EventHandler DatesChanged
		{
			add{Events.AddHandler(CalendarCombo.EventDatesChanged, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventDatesChanged, value);}
		}
		
		protected virtual void OnDatesChanged(EventArgs e)
		{
			EventHandler handler=(EventHandler)Events[CalendarCombo.EventDatesChanged];
			if(handler!=null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Called from ChangeCalendarRange when a posted first month differs from ChosenMonth.
		/// </summary>
		private void RaiseDatesChangedEvent()
		{
			OnDatesChanged(EventArgs.Empty);
		}

		private static readonly object EventNoneButtonClick=new object();
		/// <summary>
		/// Occurs when the NoneButton is clicked.
		/// </summary>
		[Description("Occurs when the NoneButton is clicked.")]
		public event EventHandler NoneButtonClick
		{
			add{Events.AddHandler(CalendarCombo.EventNoneButtonClick, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventNoneButtonClick, value);}
		}
		
		protected virtual void OnNoneButtonClick(EventArgs e)
		{
			EventHandler handler=(EventHandler)Events[CalendarCombo.EventNoneButtonClick];
			if(handler!=null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Called from RaisePostBackEvent when the posted argument is NoneButtonClick.
		/// </summary>
		private void RaiseNoneButtonClickEvent()
		{
			OnNoneButtonClick(EventArgs.Empty);
		}

		private static readonly object EventTodayButtonClick=new object();
		/// <summary>
		/// Occurs when the TodayButton is clicked.
		/// </summary>
		[Description("Occurs when the TodayButton is clicked.")]
		public event EventHandler TodayButtonClick
		{
			add{Events.AddHandler(CalendarCombo.EventTodayButtonClick, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventTodayButtonClick, value);}
		}
		
		protected virtual void OnTodayButtonClick(EventArgs e)
		{
			EventHandler handler=(EventHandler)Events[CalendarCombo.EventTodayButtonClick];
			if(handler!=null)
			{
				handler(this, e);
			}
		}

		/// <summary>
		/// Called from RaisePostBackEvent when the posted argument is TodayButtonClick.
		/// </summary>
		private void RaiseTodayButtonClickEvent()
		{
			OnTodayButtonClick(EventArgs.Empty);
		}

		private static object EventBindableValueChanged=new object();
		/// <summary>
		/// Event fired when the BindableValue property has changed. 
		/// </summary>
		[Description("Event fired when the BindableValue property has changed. ")]
		public event EventHandler BindableValueChanged
		{
			add{Events.AddHandler(CalendarCombo.EventBindableValueChanged, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventBindableValueChanged, value);}
		}
		
		/// <summary>
		/// Raised after OnValueChanged by ChangeValue and by the null branch of the BindableValue
		/// setter, so ValueChanged handlers run first.
		/// </summary>
		private void OnBindableValueChanged()
		{
			EventHandler handler=(EventHandler)Events[CalendarCombo.EventBindableValueChanged];
			if(handler!=null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		private static readonly object EventValueChanged=new object();
		public event EventHandler ValueChanged
		{
			add{Events.AddHandler(CalendarCombo.EventValueChanged, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventValueChanged, value);}
		}
		
		/// <summary>
		/// Fired on every store of the value, including a store of DBNull, and also when the stored
		/// date did not change.
		/// </summary>
		private void OnValueChanged()
		{
			EventHandler handler=(EventHandler)Events[CalendarCombo.EventValueChanged];
			if(handler!=null)
			{
				handler(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Initializes a new instance of the calendarCombo class.
		/// </summary>
		public CalendarCombo()
		{
		}

		/// <summary>
		/// The outer element is a div; AddAttributesToRender gives it the name and base attributes,
		/// and the popup div is written after it by Render.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get {return HtmlTextWriterTag.Div;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether a postback to the server automatically occurs when the selected month changes. 
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether a postback to the server automatically occurs when the selected month changes. ")]
		public bool AutoPostBackOnSelectedMonth
		{
			get
			{
				// A missing entry means false; the setter removes the entry for false, so only
				// true is ever persisted.
				object o=ViewState["CalendarAutoPostBackOnChange"];
				return (o!=null && (bool)o);
			}
			set
			{
				if(value==false)
				{
					ViewState["CalendarAutoPostBackOnChange"]=null;
				}
				else
				{
					ViewState["CalendarAutoPostBackOnChange"]=value;
				}
			}
		}	
		
		[DefaultValue(null)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object BindableValue
		{
			get
			{
				object o=ViewState["CalendarComboValue"];
				// Returns NullValue only for a stored DBNull.Value that JNSBQ.IsNull also accepts;
				// a missing entry or a stored date goes through Value, which falls back to
				// DateTime.Today when nothing usable is stored.
				if(Janus.Web.GridEX.Internal.JNSBQ.IsNull(o) && o==DBNull.Value)
				{
					return NullValue;
				}
				else
				{
					return Value;
				}
			}
			set
			{
				// Null is allowed only when Nullable is true. It is stored as DBNull.Value, after
				// which Value reports today and BindableValue reports NullValue, and both change
				// events fire even if DBNull was already stored.
				if(Janus.Web.GridEX.Internal.JNSBQ.IsNull(value))
				{
					if(!this.Nullable)
					{
						throw new ArgumentNullException("BindableValue cannot be null because the Nullable property is set to false");
					}

					ViewState["CalendarComboValue"]=DBNull.Value;
					OnValueChanged();
					OnBindableValueChanged();
				}
				else
				{
					// Any non-null value must be a boxed DateTime; strings and other types are
					// rejected with InvalidOperationException.
					if(!(value is DateTime))
					{
						throw new InvalidOperationException();
					}
				
					// The flag makes the Value setter store the date and raise events even when it
					// equals Value's current result. Without it, assigning today's date over a
					// stored DBNull would be skipped, because Value already reports today for
					// DBNull.
					busyChangingBindableValue=true;
					Value=(DateTime)value;
					busyChangingBindableValue=false;
				}
			}
		}

		private ControlStyle buttonsStyle;
		/// <summary>
		/// Gets an object representing the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.
		/// </summary>
		[Description("Gets an object representing the style used to draw the buttons in the CalendarCombo and drop-down Calendar controls.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ControlStyle ButtonsStyle
		{
			get
			{
				// Created on first access and given this control; if tracking has already begun it
				// starts tracking at once, so later changes reach ViewState.
				if(buttonsStyle==null)
				{
					buttonsStyle=new ControlStyle(this);
					if(IsTrackingViewState)
					{
						((IStateManager)buttonsStyle).TrackViewState();
					}
				}
				return buttonsStyle;
			}
		}

		private CalendarComboClientEvents clientEvents;
		/// <summary>
		/// Gets a CalendarComboClientEvents object to set up calendar combo client events.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets a CalendarComboClientEvents object to set up calendar combo client events.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public CalendarComboClientEvents ClientEvents
		{
			get
			{
				// Created lazily like ButtonsStyle; GetScriptsDeclaration reads its client events
				// string into the events entry of the client object.
				if(clientEvents==null)
				{
					clientEvents=new CalendarComboClientEvents();
					if(IsTrackingViewState)
					{
						((IStateManager)clientEvents).TrackViewState();
					}
				}
				return clientEvents;
			}
		}

		internal string InputClientID
		{
			get
			{
				// Id of the text element that the client scripts address; ClientID cc1 gives
				// cc1_JsCalendarComboInput. It is passed to the GetCellString calls and into each
				// masked span's jcinput attribute.
				return String.Format(CultureInfo.InvariantCulture, "{0}_JsCalendarComboInput", ClientID);
			}
		}

		/// <summary>
		/// Gets or sets the text to show when a callback operation is being executed.
		/// </summary>
		[DefaultValue("Processing Request...")]
		[Description("Gets or sets the text to show when a callback operation is being executed.")]
		public string CallBackLoadingText
		{
			get
			{
				// A missing or empty entry reads back as the default text.
				string v=(string )(ViewState["CalendarCallBackLoadingText"]);
				if( v!=null && v.Length >0)
				{
					return v;
				}
				return "Processing Request...";
			}
			set
			{
				// The default is matched without regard to case and then removed, so after setting
				// processing request... the getter returns the default spelling. Any other value,
				// null included, is stored as given, and null or empty reads back as the default.
				if(string.Compare(value, "Processing Request...", true)==0)
				{
					ViewState["CalendarCallBackLoadingText"]=null;
				}
				else
				{
					ViewState["CalendarCallBackLoadingText"]=value;
				}
			}
		}


		/// <summary>
		/// Gets or sets a value containing the image to use as the callback processing indicator.
		/// </summary>
		[DefaultValue("jsloading.gif")]
		[Description("Gets or sets a value containing the image to use as the callback processing indicator.")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string CallBackLoadingImage
		{
			get
			{
				string v=(string )(ViewState["CalendarCallBackLoadingImage"]);
				if(v!=null && v.Length >0)
				{
					return v;
				}
				return "jsloading.gif";
			}
			set
			{
				// Same pattern as CallBackLoadingText: the default image name, in any case, clears
				// the entry.
				if(string.Compare(value, "jsloading.gif", true)==0)
				{
					ViewState["CalendarCallBackLoadingImage"]=null;
				}
				else
				{
					ViewState["CalendarCallBackLoadingImage"]=value;
				}
			}
		}
	

		/// <summary>
		/// Fills callBackLoadingFormat with the text and image, so Loading with image u gives
		/// Loading&amp;nbsp;&lt;img src="u" align="top"&gt;. The whole string is then HTML-encoded,
		/// turning its quotes into &amp;quot;, because GetScriptsDeclaration puts it inside a
		/// double-quoted JavaScript string.
		/// </summary>
		string GetCallBackLoadingMessage()
		{
			string msg=String.Format(callBackLoadingFormat, CallBackLoadingText, GetCallBackLoadingImage());
			
			return HttpUtility.HtmlEncode(msg);
		}

		string GetCallBackLoadingImage()
		{
			// The default image name is resolved through GetImagesUrl; any other value is used
			// exactly as the caller gave it.
			if(string.Compare(CallBackLoadingImage, "jsloading.gif", true) == 0)
				return GetImagesUrl("jsloading.gif");

			return CallBackLoadingImage;
		}

		/// <summary>
		/// Gets or sets the custom date-time format string.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the custom date-time format string.")]
		public string CustomFormat
		{
			get
			{
				object str=ViewState["CalendarCustomFormat"];
				if(str!=null)
				{
					return (string)str;
				}
				return String.Empty;
			}
			set
			{
				// Only used when DateFormat is neither Short nor Long; null and empty clear the
				// entry and read back as an empty string.
				if(value==null || value.Length==0)
				{
					ViewState["CalendarCustomFormat"]=null;
				}
				else
				{
					ViewState["CalendarCustomFormat"]=value;
				}
			}
		}

		private static readonly object EventCustomCallBack=new object();
		/// <summary>
		/// Occurs after the DoCustomCallBack client-side method was called.
		/// </summary>
		[Description("Occurs after the DoCustomCallBack client-side method was called.")]
		public event CustomCallBackEventHandler CustomCallBack
		{
			add{Events.AddHandler(CalendarCombo.EventCustomCallBack, value);}
			remove{Events.RemoveHandler(CalendarCombo.EventCustomCallBack, value);}
		}
		
		protected virtual void OnCustomCallBack(CustomCallBackEventArgs e)
		{
			CustomCallBackEventHandler handler=(CustomCallBackEventHandler)Events[CalendarCombo.EventCustomCallBack];
			if(handler!=null)
			{
				handler(this, e);
			}
		}

		private string[] RaiseCustomCallBackEvent(string eventInfo)
		{
			string[] ret=new string[0];
			// Takes the text after the first colon of the callback name, so
			// __customCallBackEvent:refresh gives refresh. A name without a colon throws here, and
			// RaiseCallbackEvent turns that into an error reply.
			string eventArg=eventInfo.Split(':')[1];

			// The second argument is the text last posted in the ClientID_CalendarCallbackArgument
			// field, which LoadPostData kept.
			OnCustomCallBack(new CustomCallBackEventArgs(eventArg, callBackEventArgument));

			// Handlers may have changed the value or the shown month, so the month grid is
			// re-rendered afterwards and returned as the HTML pair.
			ret=GetCurrentStateEx();

			return ret;
		}

		/// <summary>
		/// Gets or sets the format of the date and time displayed in the control.
		/// </summary>
		[DefaultValue(DateFormat.Short)]
		[Description("Gets or sets the format of the date and time displayed in the control.")]
		public DateFormat DateFormat
		{
			get
			{
				object o=ViewState["CalendarDateFormat"];
				if(o!=null)
				{
					return (DateFormat)o;
				}
				return DateFormat.Short;
			}
			set
			{
				// Values outside the enum are rejected, and Short, the default, is stored as null.
				if(!Enum.IsDefined(typeof(DateFormat), value))
				{
					throw new InvalidEnumArgumentException();
				}
				
				if(value==DateFormat.Short)
				{
					ViewState["CalendarDateFormat"]=null;
				}
				else
				{
					ViewState["CalendarDateFormat"]=value;
				}
			}
		}

		/// <summary>
		/// Returns a format string for DateTime.ToString: the standard single-letter patterns d and
		/// D, or CustomFormat for any other DateFormat value. GetInputValue uses it for the text
		/// that is shown and posted.
		/// </summary>
		private string GetDateFormat()
		{
			if(DateFormat== DateFormat.Short)
			{
				return "d";
			}
			else if(DateFormat == DateFormat.Long)
			{
				return "D";
			}
			else
			{
				return this.CustomFormat;
			}
		}
		
		/// <summary>
		/// Unlike GetDateFormat, this expands Short and Long into the current culture's full
		/// patterns. The masked rendering and the client mask need the individual d, M and y tokens
		/// to find each date part.
		/// </summary>
		private string DateFormatString()
		{
			string format=String.Empty;
			
			if(DateFormat== DateFormat.Short)
			{
				format=CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			}
			else if(DateFormat== DateFormat.Long)
			{
				format=CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
			}
			else
			{
				format=this.CustomFormat;
			}
			
			return format;
		}

		private string GetMaskDateFormat()
		{
			string format=DateFormatString();
		
			// Replaces the day, month and year tokens with runs of @, ^ and ! of the same length.
			// Longer runs go first so that dddd is not consumed as two dd tokens. For the pattern
			// M/d/yyyy the result is ^/@/!!!!.
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)dddd", "@@@@");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)ddd", "@@@");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)dd", "@@");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)d", "@");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MMMM", "^^^^");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MMM", "^^^");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MM", "^^");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)M", "^");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yyyy", "!!!!");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yyy", "!!!");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yy", "!!");
			format=System.Text.RegularExpressions.Regex.Replace(format,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)y", "!");
			// Encoding runs before the @ substitution, so the &#64; entity added next is not
			// encoded again. Continuing the example, ^/@/!!!! becomes ^/&#64;/!!!! and is returned
			// in double quotes as a JavaScript string literal.
			format=this.Page.Server.HtmlEncode(format);
			if(format.IndexOf("@")>0)
			{
				format = format.Replace("@","&#64;");
			}

			return string.Format("\"{0}\"", format);
		}

		/// <summary>
		/// Gets or sets a value indicating the number of days to increase/decrease when the user clicks on the up-down buttons.
		/// </summary>
		[DefaultValue(1)]
		[Description("Gets or sets a value indicating the number of days to increase/decrease when the user clicks on the up-down buttons.")]
		public int DayIncrement
		{
			get
			{
				// The default of 1 is kept out of ViewState; DayMonthYearIncrement sends the value
				// to the client.
				object o=ViewState["UpDownDayIncrement"];
				if(o!=null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				if(value==1)
				{
					ViewState["UpDownDayIncrement"]=null;
				}
				else
				{
					ViewState["UpDownDayIncrement"]=value;
				}
			}
		}

		private Calendar dropDownCalendar;
		/// <summary>
		/// Get the drop-down Calendar control associated with this CalendarCombo control.
		/// </summary>
		[DefaultValue(null)]
		[Description("Get the drop-down Calendar control associated with this CalendarCombo control.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[NotifyParentProperty(true)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TypeConverter(typeof(ExpandableObjectConverter))]        
		public Calendar DropDownCalendar
		{
			get
			{
				// Created lazily with this control as owner, or replaced by a parsed inner element
				// in AddParsedSubObject; its state is slot 3 of SaveViewState.
				if(dropDownCalendar==null)
				{
					dropDownCalendar=new Calendar(this);
					if(IsTrackingViewState)
					{
						((IStateManager)dropDownCalendar).TrackViewState();
					}
				}
				return dropDownCalendar;
			}
		}

		/// <summary>
		/// Gets or sets a value specifying the number of columns for the DropDownCalendar.
		/// </summary>
		[DefaultValue(1)]
		[Description("Gets or sets a value specifying the number of columns for the DropDownCalendar.")]
		public int DropDownColumns
		{
			get
			{
				object o=ViewState["UpDownDropDownColumns"];
				if(o!=null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				// Any value of 1 or less is stored as null and reads back as 1, so the grid always
				// has at least one column. A real change clears the cached dateMonths so that the
				// next GetDisplayedMonths call rebuilds the month list at the new size.
				if(value!=DropDownColumns)
				{
					if(value<=1)
					{
						ViewState["UpDownDropDownColumns"]=null;
					}
					else
					{
						ViewState["UpDownDropDownColumns"]=value;
					}
					
					dateMonths=null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value containing the image to use as a dropdown button indicator.
		/// </summary>
		[DefaultValue("jsDropDown.gif")]
		[Description("Gets or sets a value containing the image to use as a dropdown button indicator.")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string DropDownImage
		{
			get
			{
				string v=(string)(ViewState["CalendarDropDownImage"]);
				if(v!=null && v.Length >0)
				{
					return v;
				}
				return "jsDropDown.gif";
			}
			set
			{
				if(string.Compare(value, "jsDropDown.gif", true)==0)
				{
					ViewState["CalendarDropDownImage"]=null;
				}
				else
				{
					ViewState["CalendarDropDownImage"]=value;
				}
			}
		}

		internal string GetDropDownImage()
		{
			// The default arrow name resolves through GetImagesUrl; a custom image path is
			// returned unchanged.
			if(string.Compare("jsDropDown.gif", DropDownImage, true) == 0)
				return GetImagesUrl("jsDropDown.gif");
			return DropDownImage;
		}
	
		/// <summary>
		/// Gets or sets a value specifying the number of rows for the DropDownCalendar.
		/// </summary>
		[DefaultValue(1)]
		[Description("Gets or sets a value specifying the number of rows for the DropDownCalendar.")]
		public int DropDownRows
		{
			get
			{
				object o=ViewState["UpDownDropDownRows"];
				if(o!=null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				// Same rule as DropDownColumns for rows: 1 or less reads back as 1, and a change
				// clears the month cache.
				if(value!=DropDownRows)
				{
					if(value<=1)
					{
						ViewState["UpDownDropDownRows"]=null;
					}
					else
					{
						ViewState["UpDownDropDownRows"]=value;
					}

					dateMonths=null;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value specifying the edition style for the control.
		/// </summary>
		[DefaultValue(EditType.Masked)]
		[Description("Gets or sets a value specifying the edition style for the control.")]
		public EditType EditType
		{
			get
			{
				object editType=ViewState["CalendarEditType"];
				if(editType!=null)
				{
					return (EditType)editType;
				}
				return EditType.Masked;
			}
			set
			{
				// Masked, the default, is not stored; RenderContents chooses between read-only
				// text, masked spans and a plain text input from this value.
				if(!Enum.IsDefined(typeof(EditType), value))
				{
					throw new InvalidEnumArgumentException();
				}
				
				if(value==EditType.Masked)
				{
					ViewState["CalendarEditType"]=null;
				}
				else
				{
					ViewState["CalendarEditType"]=value;
				}
			}
		}
		
		/// <summary>
		/// Returns an empty string for a null BindableValue, otherwise the date in GetDateFormat's
		/// format; with DateFormat.Short that is the current culture's short date. It feeds the
		/// hidden _text input and the read-only and free-text renderings.
		/// </summary>
		internal string GetInputValue()
		{
			object val=BindableValue;
			if(Janus.Web.GridEX.Internal.JNSBQ.IsNull(BindableValue))
			{
				return String.Empty;
			}
			return ((DateTime)val).ToString(GetDateFormat());
		}

		internal bool IsCallback
		{
			get
			{
				// True only while the page is serving a client callback; false when the control
				// has no page.
				return (Page != null && Page.IsCallback);
			}
		}

		internal bool RequestHandled
		{
			get
			{
				// True only when this control is the callback target, because
				// handleCallbackRequest is set in ICallbackEventHandler.RaiseCallbackEvent. A
				// callback aimed at another control leaves it false, which the CSS and definition
				// registration steps test.
				return IsCallback && handleCallbackRequest;
			}
		}

		/// <summary>
		/// Gets or sets the maximum allowable date.
		/// </summary>
		[Description("Gets or sets the maximum allowable date.")]
		public DateTime MaxDate
		{
			get
			{
				object o=ViewState["CalendarMaxDate"];
				if(o!=null)
				{
					return (DateTime)o;
				}
				// With no stored value, the limit comes from initialMaxDate.
				return initialMaxDate;
			}
			set
			{
				// Checked only against the current MinDate, so moving the whole range upward past
				// the old maximum needs MaxDate set before MinDate; the other order throws.
				if(value<MinDate)
				{
					throw new ArgumentException("The MaxDate value cannot be lower than the MinDate value","MaxDate");
				}

				ViewState["CalendarMaxDate"]=value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum allowable date.
		/// </summary>
		[Description("Gets or sets the minimum allowable date.")]
		public DateTime MinDate
		{
			get
			{
				object o=ViewState["CalendarMinDate"];
				if(o!=null)
				{
					return (DateTime)o;
				}
				return initialMinDate;
			}
			set
			{
				// Mirror check of MaxDate's setter: moving the whole range below the old minimum
				// needs MinDate set before MaxDate.
				if(value>MaxDate)
				{
					throw new ArgumentException("The MinDate value cannot be greater than the MaxDate value","MinDate");
				}

				ViewState["CalendarMinDate"]=value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the number of months to increase/decrease when the user clicks on the up-down buttons.
		/// </summary>
		[DefaultValue(1)]
		[Description("Gets or sets a value indicating the number of months to increase/decrease when the user clicks on the up-down buttons.")]
		public int MonthIncrement
		{
			get
			{
				// The default of 1 is kept out of ViewState; DayMonthYearIncrement sends the value
				// to the client.
				object o=ViewState["UpDownMonthIncrement"];
				if(o!=null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				if(value==1)
				{
					ViewState["UpDownMonthIncrement"]=null;
				}
				else
				{
					ViewState["UpDownMonthIncrement"]=value;
				}
			}
		}

		private string DayMonthYearIncrement()
		{
			// With every increment at its default this gives { dayIncrement: 1, monthIncrement: 1,
			// yearIncrement: 1}, which becomes dateIncrement in the client object.
			string parameters=String.Format("{{ dayIncrement: {0}, monthIncrement: {1}, yearIncrement: {2}}}", DayIncrement, MonthIncrement, YearIncrement);

			return parameters;
		}
		
		/// <summary>
		/// Gets or sets a value containing the image to use as next month button indicator
		/// </summary>
		[DefaultValue("jsNextMonth.gif")]
		[Description("Gets or sets a value containing the image to use as next month button indicator")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string NextMonthImage
		{
			get
			{
				string v=(string )(ViewState["CalendarNextMonthImage"]);
				if(v!=null && v.Length >0)
				{
					return v;
				}
				return "jsNextMonth.gif";
			}
			set
			{
				if(string.Compare(value, "jsNextMonth.gif", true)==0)
				{
					ViewState["CalendarNextMonthImage"]=null;
				}
				else
				{
					ViewState["CalendarNextMonthImage"]=value;
				}
			}
		}

		internal string GetNextMonthImage()
		{
			// The default arrow name resolves through GetImagesUrl; a custom path is returned
			// unchanged.
			if(string.Compare("jsNextMonth.gif", NextMonthImage, true) == 0)
				return GetImagesUrl("jsNextMonth.gif");
			return NextMonthImage;
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the CalendarCombo control can accept null values.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether the CalendarCombo control can accept null values.")]	
		public bool Nullable
		{
			get
			{
				// Only true is stored. It gates assigning null to BindableValue and decides
				// whether GetNullValueScript sends NullValue to the client.
				object nullable=ViewState["CalendarNullable"];
				return (nullable!=null && (bool)nullable);
			}
			set
			{
				if(value!=Nullable)
				{
					if(value==false)
					{
						ViewState["CalendarNullable"]=null;
					}
					else
					{
						ViewState["CalendarNullable"]=value;
					}
				}
			}
		}


		/// <summary>
		/// Gets or sets the text displayed in the Null button.
		/// </summary>
		[Description("Gets or sets the text displayed in the Null button.")]
		[DefaultValue("None")]
		public string NullButtonText
		{
			get
			{
				string str=(string)ViewState["NullButtonText"];
				if(str!=null && str.Length>0)
				{
					return str;
				}
				return "None";
			}
			set
			{
				// The default None is matched without regard to case using the invariant culture,
				// and a match clears the entry.
				if(String.Compare("None", value, true, CultureInfo.InvariantCulture)==0)
				{
					ViewState["NullButtonText"]=null;
				}
				else
				{
					ViewState["NullButtonText"]=value;
				}
			}
		}
		
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object NullValue
		{
			get
			{
				// Any object can be stored. BindableValue returns it for a null value, and
				// GetDatePartHtml blanks the masked parts when the value compares equal to it, but
				// GetNullValueScript sends it only when it is a DateTime.
				return ViewState["CalendarNullValue"];
			}
			set
			{
				ViewState["CalendarNullValue"]=value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the image to use as previous month button indicator
		/// </summary>
		[DefaultValue("jsPreviousMonth.gif")]
		[Description("Gets or sets a value containing the image to use as previous month button indicator")]
		[Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string PreviousMonthImage
		{
			get
			{
				string v=(string )(ViewState["CalendarPreviousMonthImage"]);
				if(v!=null && v.Length >0)
				{
					return v;
				}
				return "jsPreviousMonth.gif";
			}
			set
			{
				if(string.Compare(value, "jsPreviousMonth.gif", true)==0)
				{
					ViewState["CalendarPreviousMonthImage"]=null;
				}
				else
				{
					ViewState["CalendarPreviousMonthImage"]=value;
				}
			}
		}
		
		internal string GetPreviousMonthImage()
		{
			// The default arrow name resolves through GetImagesUrl; a custom path is returned
			// unchanged.
			if(String.Compare("jsPreviousMonth.gif", PreviousMonthImage, true) == 0)
				return GetImagesUrl("jsPreviousMonth.gif");
			return PreviousMonthImage;

		}

		private CalendarComboSchemeItemsList schemeItems;
		/// <summary>
		/// Gets or sets a setup items for the calendar combo rendering.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(false)]
		[Browsable(false)]
		public CalendarComboSchemeItemsList SchemeItems
		{
			get
			{
				// A lazily created list of custom CSS class names per scheme item, read when the
				// calendar has a custom style or UsesCustomScheme is set; its state is slot 4 of
				// SaveViewState.
				if(schemeItems==null)
				{
					schemeItems=new CalendarComboSchemeItemsList();

					if(IsTrackingViewState)
					{
						((IStateManager)schemeItems).TrackViewState();
					}
				}
				return schemeItems;
			}
		}	


		/// <summary>
		/// Gets a StoredSchemeItemsList object with the defined items of the collection.
		/// </summary>
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Bindable(false)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public CalendarComboStoredSchemeItemsList StoredSchemeItems
		{
			get
			{
				// The markup form of SchemeItems. It is null when the list was never created, is
				// not dirty, or copies to an empty list, so nothing is persisted in those cases;
				// AddParsedSubObject turns parsed items back into SchemeItems entries.
				if(this.schemeItems==null)
				{
					return null;
				}

				if(this.schemeItems.IsDirty())
				{
					CalendarComboStoredSchemeItemsList storedSchemeItems=new CalendarComboStoredSchemeItemsList();
					this.schemeItems.CopySchemeItemsTo(storedSchemeItems);
					if(storedSchemeItems.Count==0)
					{
						return null;
					}
					else
					{
						return storedSchemeItems;
					}
				}
				
				return null;

			}
		}
	

		/// <summary>
		/// Gets or sets a value indicating if the calendar should be rendered as a dropdown
		/// </summary>
		[DefaultValue(true)]
		[Description("Gets or sets a value indicating if the calendar should be rendered as a dropdown")]
		public bool ShowAsDropDown
		{
			get
			{
				object dropDown=ViewState["CalendarShowAsDropDown"];
				// Defaults to true, and only false is stored. When false the month grid renders
				// inline instead of the text box and the hidden popup.
				return (dropDown==null || (bool)dropDown);
			}
			set
			{
				if(value)
				{
					ViewState["CalendarShowAsDropDown"]=null;
				}
				else
				{
					ViewState["CalendarShowAsDropDown"]=value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the null button is showed.
		/// </summary>
		[Description("Gets or sets a value indicating whether the null button is showed.")]
		[DefaultValue(false)]
		public bool ShowNullButton
		{
			get
			{
				object br=ViewState["CalendarShowNullButton"];
				// Only true is stored; when true, Render adds the None button to the popup footer.
				return (br!=null && (bool)br);
			}
			set
			{
				if(value!=ShowNullButton)
				{
					if(value==false)
					{
						ViewState["CalendarShowNullButton"]=null;
					}
					else
					{
						ViewState["CalendarShowNullButton"]=value;
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the today button is showed.
		/// </summary>
		[Description("Gets or sets a value indicating whether the today button is showed.")]
		[DefaultValue(true)]
		public bool ShowTodayButton
		{
			get
			{
				object br=ViewState["CalendarShowTodayButton"];
				// Only false is stored; when true, Render adds the Today button to the popup
				// footer.
				return (br==null || (bool)br);
			}
			set
			{
				if(value)
				{
					ViewState["CalendarShowTodayButton"]=null;
				}
				else
				{
					ViewState["CalendarShowTodayButton"]=value;
				}
			}
		}

		/// <summary>
		/// The first month the drop-down shows: the month stored by ChangeCalendarRange from a
		/// post, or Value when nothing has been posted. SetupMonths passes it to
		/// GetDisplayedMonths.
		/// </summary>
		private DateTime ChosenMonth
		{
			get
			{
				object viewed=ViewState["CalendarChosenMonth"];
				if(viewed!=null)
				{
					return (DateTime)viewed;
				}
				return Value;
			}
		}

		private void ChangeCalendarRange(int year, int month)
		{
			// Normalises the posted year and month to the first of that month. An out-of-range
			// number makes the DateTime constructor throw before anything is stored, and
			// LoadPostData's catch absorbs it.
			DateTime newChosenMonth=new DateTime(year, month, 1);
			if(ChosenMonth!=newChosenMonth)
			{
				RaiseDatesChangedEvent();
			}
			
			ViewState["CalendarChosenMonth"]=newChosenMonth;
		}

		private void SetCalendarValue(int year, int month, int day, string[] args)
		{
			DateTime val;
			
			// More than three posted fields add hour and minute from args[3] and args[4], so
			// Y,5,9,14,30 gives 14:30 with zero seconds.
			if(args!=null && args.Length>3)
			{
				val=new DateTime(year, month, day, int.Parse(args[3], CultureInfo.InvariantCulture), int.Parse(args[4], CultureInfo.InvariantCulture), 0);
			}
			else
			{
				val=new DateTime(year, month, day);
			}

			// With no stored date, Value reports DateTime.Today, and the comparison below would
			// skip a pick of today. The date is therefore stored through ChangeValue directly,
			// which also fires the change events.
			if(Janus.Web.GridEX.Internal.JNSBQ.IsNull(ViewState["CalendarComboValue"]))
			{
				ChangeValue(val);
			}
			else
			{
				// With a stored date the setter runs only on a real change, which stores the date
				// and raises the events.
				if(Value!=val)
				{
					Value=val;
				}
			}
		}

		private void ChangeDateValue(object val)
		{
			// Routes a posted null through BindableValue so the Nullable check applies; with
			// Nullable false it throws, and LoadPostData's catch absorbs the exception.
			BindableValue=val;
		}
	
	
		/// <summary>
		/// Gets or sets the text displayed in the Today button.
		/// </summary>
		[Description("Gets or sets the text displayed in the Today button.")]
		[DefaultValue("Today")]
		public string TodayButtonText
		{
			get
			{
				string str=(string)ViewState["TodayButtonText"];
				if(str!=null && str.Length>0)
				{
					return str;
				}
				return "Today";
			}
			set
			{
				// The default Today is matched without regard to case using the invariant culture,
				// and a match clears the entry.
				if(String.Compare("Today", value, true, CultureInfo.InvariantCulture)==0)
				{
					ViewState["TodayButtonText"]=null;
				}
				else
				{
					ViewState["TodayButtonText"]=value;
				}
			}
		}

		/// <summary>
		/// The single place a date is stored. It always raises ValueChanged and then
		/// BindableValueChanged, even for an unchanged date, so callers decide whether to call it.
		/// </summary>
		private void ChangeValue(DateTime val)
		{
			ViewState["CalendarComboValue"]=val;
			OnValueChanged();
			OnBindableValueChanged();
		}

		/// <summary>
		/// Gets or sets the date-time value assigned to the control.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets or sets the date-time value assigned to the control.")]
		public DateTime Value
		{
			get
			{
				object val=ViewState["CalendarComboValue"];
				// Any null-like stored value, including the DBNull from a null BindableValue,
				// reads as DateTime.Today, so Value never reports a null; BindableValue is the way
				// to tell a null apart.
				if(!Janus.Web.GridEX.Internal.JNSBQ.IsNull(val))
				{
					return (DateTime)val;
				}
				else
				{
					return DateTime.Today;
				}
			}
			set
			{
				// Normally stores only on a change; busyChangingBindableValue forces the store, so
				// BindableValue's setter always replaces a stored DBNull.
				if(value!=Value || busyChangingBindableValue)
				{
					ChangeValue(value);
				}
			}
		}


		/// <summary>
		/// Gets or sets a value indicating the number of years to increase/decrease when the user clicks on the up-down buttons.
		/// </summary>
		[DefaultValue(1)]
		[Description("Gets or sets a value indicating the number of years to increase/decrease when the user clicks on the up-down buttons.")]
		public int YearIncrement
		{
			get
			{
				// The default of 1 is kept out of ViewState; DayMonthYearIncrement sends the value
				// to the client.
				object o=ViewState["UpDownYearIncrement"];
				if(o!=null)
				{
					return (int)o;
				}
				return 1;
			}
			set
			{
				if(value==1)
				{
					ViewState["UpDownYearIncrement"]=null;
				}
				else
				{
					ViewState["UpDownYearIncrement"]=value;
				}
			}
		}


		
		internal Internal.CalendarComboScheme InternalColorScheme
		{
			get
			{
				// Built on first use from the VisualStyle of that moment and cached in colorScheme
				// until ResetColorScheme clears it. LoadCustomSchemeIfNeeded reads the colorScheme
				// field directly, so this getter must have run before it in custom UI mode without
				// a custom style.
				if(colorScheme==null)
				{
					colorScheme=new Internal.CalendarComboScheme(this, VisualStyle);
				}
				return colorScheme;
			}
		}

		internal bool UsesDesignTimeScheme
		{
			get
			{
				// False outside the designer. In the designer it is true when a non-standard
				// VisualStyle is chosen or the calendar reports IsStandardStyle, which makes
				// rendering apply the scheme's default styles inline.
				if(!IsInDesignMode)
					return false;

				if(VisualStyle!=VisualStyle.Standard || DropDownCalendar.IsStandardStyle)
					return true;

				return false;
			}
		}

		internal bool ClientSupportsCCScripts
		{
			get
			{
				// False in the designer and for browsers whose tag writer is Html32TextWriter or
				// derives from it. When true, rendering takes the button classes from
				// customSchemeItems.
				if(IsInDesignMode)
					return false;
					
				if(typeof(Html32TextWriter).IsAssignableFrom(Page.Request.Browser.TagWriter))
					return false;

				return true;
			}
		}

		internal bool SupportsUpLevelScripts
		{
			get
			{
				// This property and the next three pass the browser checks to JanusClient for this
				// control.
				return JanusClient.SupportsUpLevelScripts(this);
			}
		}

		internal bool SupportsScripts
		{
			get 
			{ 
				return JanusClient.SupportsScripts(this); 
			}
		}

		internal bool SupportsIE50
		{
			get
			{
				return JanusClient.SupportsIE50(this);
			}
		}

		internal bool SupportsMozilla
		{
			get
			{
				return JanusClient.SupportsMozilla(this);
			}
		}

		
		/// <summary>
		/// Renders the HTML opening tag of the control to the specified writer.
		/// </summary>
		/// <param name="output">The HtmlTextWriter object that receives the control content.</param>
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			// Height is cleared around the base call so the outer div is written without it, then
			// restored so the property keeps its value. The name attribute carries UniqueID into
			// the form.
			Unit height=Height;
			Height=Unit.Empty;
			output.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			base.AddAttributesToRender(output);
			Height=height;
		}

		/// <summary>
		/// Parses sub-objects.
		/// </summary>
		/// <param name="obj">An object to add as a child of this control.</param>
		protected override void AddParsedSubObject(object obj)
		{
			// Inner elements from the page markup replace the lazily created objects. Their back
			// reference to this combo is set here, and tracking starts if it has already begun.
			if(obj is ControlStyle)
			{
				buttonsStyle=(ControlStyle)obj;
				buttonsStyle._calendarCombo=this;
				if(IsTrackingViewState)
				{
					((IStateManager)buttonsStyle).TrackViewState();
				}
			}
			else if(obj is Calendar)
			{
				dropDownCalendar=(Calendar)obj;
				dropDownCalendar._calendarCombo=this;
				if(IsTrackingViewState)
				{
					((IStateManager)dropDownCalendar).TrackViewState();
				}
			}
			else if(obj is CalendarComboClientEvents)
			{
				clientEvents=(CalendarComboClientEvents)obj;
				if(IsTrackingViewState)
				{
					((IStateManager)clientEvents).TrackViewState();
				}
			}
			else if(obj is StoredSchemeItem)
			{
				StoredSchemeItem storedSchemeItem=(StoredSchemeItem)obj;
				// Each stored item writes its CSS into SchemeItems under the enum value given by
				// its UseID.
				SchemeItems[(CalendarComboSchemeItem)storedSchemeItem.UseID]=storedSchemeItem.CSS;
			}
		}

		/// <summary>
		/// Registers the imagelist color scheme file.
		/// </summary>
		protected override void RegisterEditControlColorScheme()
		{
			if(InternalColorScheme != null)
			{
				// Resolves the scheme's stylesheet as a web resource. During an AJAX callback the
				// URL is buffered in __cbCssColorScheme for RegisterEditControlDefinition to emit;
				// otherwise it is registered with the page at once.
				string url=Page.ClientScript.GetWebResourceUrl(typeof(CalendarCombo), InternalColorScheme.GetStyleSheet(string.Empty));
				
				if(IsAJAXCallback)
				{
					__cbCssColorScheme.Append(url);
				}else{
					JanusClient.RegisterColorSchemeFile(this, url);
				}
			}
		}
		
		private void LoadCustomSchemeIfNeeded()
		{
			// Rebuilds customSchemeItems from scratch with fourteen keys. Each value is a Pair
			// whose First is a CSS class name and whose Second, when not null, is a
			// CalendarFormatStyle; RegisterEditControlCSSDefinition writes a rule for that class
			// from the style.
			customSchemeItems=new Hashtable();
			
			CalendarFormatStyle calendarStyle=null;
			string elementCss; 
			
			Pair schemeItemDef;
			schemeItemDef=new Pair();
			// Most entries follow the same cases. In custom UI mode the class comes from
			// SchemeItems when the calendar has a custom style, else from the color scheme, with
			// no rule. Otherwise the entry uses the format style's own CssClass, or a generated
			// class such as cc1_Day with the style as its rule.
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.Day];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.Day);
				}
			}
			else
			{
				calendarStyle=DropDownCalendar.DaysFormatStyle;
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_Day", this.ClientID);
					schemeItemDef.First=elementCss;
					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["day"]=schemeItemDef;

			// The weekend and today entries always get a generated class and a rule in every UI
			// mode. Weekends are bold, and today gets a one-pixel solid border in TodayRectColor
			// only when TodayRect is on.
			schemeItemDef=new Pair();
			elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_Weekend", this.ClientID);
			schemeItemDef.First=elementCss;
			calendarStyle=new CalendarFormatStyle();
			calendarStyle.FontBold=TriState.True;
			schemeItemDef.Second=calendarStyle;
			customSchemeItems["weekend"]=schemeItemDef;
			
			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.DaySelected];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.DaySelected);
				}
			}
			else
			{
				calendarStyle=DropDownCalendar.SelectedFormatStyle;
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_DaySelected", this.ClientID);
					schemeItemDef.First=elementCss;
					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["daySelected"]=schemeItemDef;

			schemeItemDef=new Pair();
			elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_DayToday", this.ClientID);
			schemeItemDef.First=elementCss;
			calendarStyle=new  CalendarFormatStyle();
			if(DropDownCalendar.TodayRect)
			{
				calendarStyle.BorderColor=DropDownCalendar.TodayRectColor;
				calendarStyle.BorderStyle=BorderStyle.Solid;
				calendarStyle.BorderWidth=Unit.Pixel(1);
			}
			schemeItemDef.Second=calendarStyle;
			customSchemeItems["dayToday"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.ScrollableMonthItem];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.ScrollableMonthItem);
				}
			}
			else
			{
				// Outside custom UI mode, the month-item style starts from BackColor, falling back
				// to the system window color, merges the control style, and adds centred alignment
				// and fixed colors.
				calendarStyle=new  CalendarFormatStyle();
				calendarStyle.BackColor=BackColor;
				if(calendarStyle.BackColor.IsEmpty)
				{
					calendarStyle.BackColor=SystemColors.Window;
				}
				calendarStyle.MergeWith(ControlStyle);
				calendarStyle.SetStyleAttribute("align", "center");
				calendarStyle.SetStyleAttribute("color", "white");
				calendarStyle.SetStyleAttribute("bgcolor", "#525A8C");
				schemeItemDef.First=String.Format(CultureInfo.InvariantCulture, "{0}_ScrollableMonthItem", ClientID);
				schemeItemDef.Second=calendarStyle;
			}
			customSchemeItems["scrollableMonthItem"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.ScrollableMonthHot];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.ScrollableMonthHot);
				}
			}
			else
			{
				calendarStyle=DropDownCalendar.SelectedFormatStyle;
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					// A copy of the selected style is built here, so the attributes added to it
					// leave SelectedFormatStyle itself unchanged.
					calendarStyle=new CalendarFormatStyle(DropDownCalendar.SelectedFormatStyle);
					calendarStyle.MergeWith(ControlStyle);
					calendarStyle.SetStyleAttribute("align", "center");
					calendarStyle.SetStyleAttribute("color", "white");
					calendarStyle.SetStyleAttribute("bgcolor", "#525A8C");

					schemeItemDef.First=String.Format(CultureInfo.InvariantCulture, "{0}_ScrollableMonthHotItem", ClientID);

					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["scrollableMonthHot"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.DayInvalid];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.DayInvalid);
				}
			}
			else
			{
				// Outside custom UI mode, the invalid-day rule uses the DaysFormatStyle object
				// with its fore color set to the system InactiveBorder color.
				schemeItemDef.First=String.Format(CultureInfo.InvariantCulture, "{0}_DayInvalid", this.ClientID);
				calendarStyle=DropDownCalendar.DaysFormatStyle;
				calendarStyle.ForeColor=SystemColors.InactiveBorder;
				schemeItemDef.Second=calendarStyle;
			}
			customSchemeItems["dayInvalid"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.TodayButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.TodayButton);
				}
			}
			else
			{
				// Without a CssClass, the button entries start from ButtonsStyle.GetButtonStyle
				// and take ButtonsStyle's control and text colors.
				calendarStyle=ButtonsStyle.GetButtonStyle();
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					calendarStyle.BackColor=this.ButtonsStyle.ControlColor;
					calendarStyle.ForeColor=this.ButtonsStyle.ControlTextColor;
					
					elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_ButtonToday", this.ClientID);
					schemeItemDef.First=elementCss;
					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["todayButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.TodayHotButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.TodayHotButton);
				}
			}
			else
			{
				// Outside custom UI mode the hot and pressed states get an empty class name and no
				// rule, but the entry still exists, so GetPairCssClass and the client array keep
				// all fourteen positions.
				schemeItemDef.First=String.Empty;
			}
			customSchemeItems["todayHotButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.NoneButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.NoneButton);
				}
			}
			else
			{
				calendarStyle=ButtonsStyle.GetButtonStyle();
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					calendarStyle.BackColor=this.ButtonsStyle.ControlColor;
					calendarStyle.ForeColor=this.ButtonsStyle.ControlTextColor;
					
					elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_ButtonNone", this.ClientID);
					schemeItemDef.First=elementCss;
					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["noneButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.NoneHotButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.NoneHotButton);
				}
			}
			else
			{
				schemeItemDef.First=String.Empty;
			}
			customSchemeItems["noneHotButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.DropDownButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.DropDownButton);
				}
			}
			else
			{
				calendarStyle=ButtonsStyle.GetDropDownButtonStyle();
				if(calendarStyle.CssClass.Length>0)
				{
					schemeItemDef.First=calendarStyle.CssClass;
				}
				else
				{
					elementCss=String.Format(CultureInfo.InvariantCulture, "{0}_ButtonDropDown", this.ClientID);
					schemeItemDef.First=elementCss;
					schemeItemDef.Second=calendarStyle;
				}
			}
			customSchemeItems["dropDownButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.DropDownHotButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.DropDownHotButton);
				}
			}
			else
			{
				schemeItemDef.First=String.Empty;
			}
			customSchemeItems["dropDownHotButton"]=schemeItemDef;

			schemeItemDef=new Pair();
			if(DropDownCalendar.IsCustomUIMode)
			{
				if(DropDownCalendar.IsCustomStyle)
				{
					schemeItemDef.First=SchemeItems[CalendarComboSchemeItem.DropDownPressedButton];
				}
				else
				{
					schemeItemDef.First=colorScheme.GetClassName(Internal.CalendarSchemeElement.DropDownPressedButton);
				}
			}
			else
			{
				schemeItemDef.First=String.Empty;
			}
			customSchemeItems["dropDownPressedButton"]=schemeItemDef;
		}

		/// <summary>
		/// Registers the Control CSS definition to the CSS StyleSheet
		/// </summary>
		protected override void RegisterEditControlCSSDefinition()
		{
			// Builds the scheme table if nothing has done so yet, then writes one rule of the form
			// .class {css} for each entry that carries a style.
			if(customSchemeItems==null)
			{
				LoadCustomSchemeIfNeeded();
			}
			StringBuilder css=new StringBuilder();
			Pair cssPair;
			foreach(string key in customSchemeItems.Keys)
			{
				cssPair=(Pair)customSchemeItems[key];
				if(cssPair.Second!=null)
				{
					css.AppendFormat(".{0} {{{1}}}\n", cssPair.First, ((CalendarFormatStyle)cssPair.Second).GetCss());
				}
			}
			// Evaluated as (IsCallback && !RequestHandled) || IsAJAXCallback. While the page
			// answers another control's callback or an AJAX request, the CSS is kept in
			// __cbCssStyle as script text, which RegisterEditControlDefinition emits.
			if(IsCallback && !RequestHandled || IsAJAXCallback)
			{
				if(IsAJAXCallback)
				{
					// AJAX form: assigns the CSS, with line breaks stripped, to variables named
					// after the ClientID.
					__cbCssStyle=String.Format("__cbDummy=\"{0}\";__cbCssStyleName=\"Janus.Controls.{0}\";__cbCssStyleValue=\"{1}\";", ClientID, StripNewLineCharacters(css.ToString(), String.Empty));
				}
				else
				{
					// Plain callback form: creates a STYLE element with id Janus.Controls.ClientID
					// that holds the HTML-encoded CSS, and inserts it before the element with id
					// JCBonEndcss if that element exists.
					__cbCssStyle=String.Format("var janusCSSStyle=document.createElement('STYLE');\njanusCSSStyle.id='Janus.Controls.{0}';janusCSSStyle.type='text/css';\njanusCSSStyle.innerText='{1}';janCurrentStylesheet=document.getElementById('JCBonEndcss');if(janCurrentStylesheet!=null){{janCurrentStylesheet.parentNode.insertBefore(janusCSSStyle, janCurrentStylesheet);}}", ClientID, HttpUtility.HtmlEncode(StripNewLineCharacters(css.ToString(), String.Empty)));
				}
			}else{
				JanusClient.RegisterCSSDefinition(this, css.ToString(), ClientID+"Css");
			}
		}

		/// <summary>
		/// Check if the installed license is valid
		/// </summary>
		protected override void ValidateLicense()
		{
			// Passes this control's type to the base license check.
			base.ValidateLicense(typeof(CalendarCombo));
		}

		public static string GetCalendarComboVersion()
		{
			// Returns, as text, the version of the assembly that contains this control.
			return typeof(CalendarCombo).Assembly.GetName().Version.ToString();
		}

		/// <summary>
		/// Registers the required client scripts in the page
		/// </summary>
		protected override void RegisterEditControlScripts()
		{
			// Scripts are registered only for up-level browsers. In an AJAX callback the three
			// script URLs are concatenated and registered together with the script-location
			// declaration. Otherwise the localized script goes into the JanusControlsBase group
			// and the other two into JanusJsBase.
			if(SupportsUpLevelScripts)
			{
				if(IsAJAXCallback)
				{
					StringBuilder out2=new StringBuilder();

					out2.AppendFormat("{0}{1}{2}", GetScriptFileUrlEx("CalendarCombo.Localized.js"),
						GetScriptFileUrlEx("CalendarCombo.js"),
						GetScriptFileUrlEx("CalendarCombo.Methods.js"));

					JanusCommon.RegisterAJAXClientScripts(AjaxScriptManager, this, typeof(CalendarCombo), GetCalendarComboScriptLocationDeclaration(), out2);

				}else{
					string[] scriptTable=new string[]{GetScriptFileUrlEx("CalendarCombo.Localized.js")};

					JanusClient.RegisterScriptsEx(this, scriptTable, "JanusControlsBase");
					scriptTable=new string[]{GetScriptFileUrlEx("CalendarCombo.js"), GetScriptFileUrlEx("CalendarCombo.Methods.js")};
					
					JanusClient.RegisterScriptsEx(this, scriptTable, "JanusJsBase");
				}
			}
		}

		private string GetArray(string[] matrix)
		{
			// Joins the items as double-quoted strings in brackets, so the two items Mon and Tue
			// give ["Mon","Tue"].
			StringBuilder elementsScript=new StringBuilder();
			
			for(int i=0 ; i< matrix.Length ; i++)
			{
				if(elementsScript.Length>0)
				{
					elementsScript.Append(",");
				}
				
				elementsScript.AppendFormat("\"{0}\"", matrix[i]);
			}
			return String.Format(CultureInfo.InvariantCulture, "[{0}]", elementsScript.ToString());
		}

		private string GetFullMonthList()
		{
			return this.GetArray(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames);
		}

		private string GetAbbreviatedMonthList()
		{
			return this.GetArray(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames);
		}
		
		private string GetFullDayList()
		{
			return this.GetArray(CultureInfo.CurrentCulture.DateTimeFormat.DayNames);
		}

		private string GetAbbreviatedDayList()
		{
			string[] days;
			// When the drop-down calendar exists, its GenerateDayOfWeekAbbreviations fills seven
			// slots; otherwise the culture's abbreviated day names are used.
			if(dropDownCalendar!=null)
			{
				days=new string[7];
				dropDownCalendar.GenerateDayOfWeekAbbreviations(days);
			}
			else
			{
				days=CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
			}
			return this.GetArray(days);
		}

		private string GetDateTimeScriptArrays()
		{
			// Each array is wrapped in single quotes, so the client receives a string containing
			// the bracketed list rather than an array literal.
			string parameters=String.Format("{{months: '{0}', monthsAbbr: '{1}', days: '{2}', daysAbbr: '{3}'}}", GetFullMonthList(), GetAbbreviatedMonthList(), GetFullDayList(), GetAbbreviatedDayList());

			return parameters;
		}

		private string GetNullValueScript()
		{
			// Sends NullValue only when Nullable is on and the value is a DateTime, with a
			// zero-based month as JavaScript dates use: the 9th of March of year Y becomes {year:
			// Y, month: 2, day: 9}. Otherwise the result is the literal null.
			if(this.Nullable && NullValue!=null  && NullValue is DateTime)
			{
				DateTime date=(DateTime)NullValue;
				return String.Format(CultureInfo.InvariantCulture, "{{year: {0}, month: {1}, day: {2}}}", date.Year, date.Month - 1, date.Day);
			}

			return "null";
		}

		private string GetDateValuesDeclaration()
		{
			// Value, MinDate and MaxDate, flattened to nine numbers, three per date in that order.
			DateTime[] dates=new DateTime[]{Value, MinDate, MaxDate};
			return GetStringDateMonthDayYearList(dates);
		}
		
		private string GetScriptsDeclaration()
		{
			string eventsScript=ClientEvents.GetClientEventsString();
			StringBuilder scriptParameters=new StringBuilder();
			// Writes one global object, cc_ClientID, holding every setting for the client script;
			// placeholders 0 to 23 match the argument order below, so a new entry needs a line and
			// an argument at the same position. Flags are 1 or 0, weekRule is -1 without week
			// numbers, and jsScriptPending is 1 when another control is the callback target.
			scriptParameters.AppendFormat("var cc_{0} = {{\n" +
				"\tname: \"{0}\",\n" +
				"\tcssClasses: {1},\n" +
				"\tcolumns: {2},\n" +
				"\trows: {3},\n" +
				"\tweekNumbers: {4},\n" +
				"\tweekRule: {5},\n" +
				"\tdates: {6},\n" +
				"\tboldedDates: {7},\n" +
				"\tmodifiedDates: {8},\n" +
				"\tdateMonths: {9},\n" +
				"\tevents: {10},\n" +
				"\tdisplayedDate: {11},\n" +
				"\tfirstDayOfWeek: {12},\n" +
				"\tdropDownDateFormat: {13},\n" +
				"\tdateIncrement: {14},\n" +
				"\tisNull: {15},\n" +
				"\tshowAsDropDown: {16},\n" +
				"\tautoPostBackSumit: {17},\n" +
				"\treadOnly: {18},\n" +
				"\tisCallback: {19},\n" +
				"\tcallBackLoadingMessage:\"{20}\",\n" +
				"\tjsScriptPending: {21},\n" +
				"\tautoPostBackOnSelectedMonth: {22},\n" +
				"\tnullValue:{23}\n}};",
				this.ClientID,
				this.GetMonthValuesScript(),
				DropDownColumns,
				DropDownRows,
				(DropDownCalendar.WeekNumbers ? 1 : 0),
				(DropDownCalendar.WeekNumbers ? (int)DropDownCalendar.WeekRule : -1),
				this.GetDateValuesDeclaration(),
				this.GetBoldedDates(),
				this.GetModifiedDates(),
				this.GetDateMonths(),
				(eventsScript.Length==0 ? "null" : String.Format("[{0}]", eventsScript)),
				this.GetDateTimeScriptArrays(),
				(int)DropDownCalendar.GetCalculatedFirstDayOfWeek(),
				this.GetMaskDateFormat(),
				this.DayMonthYearIncrement(),
				(Janus.Web.GridEX.Internal.JNSBQ.IsNull(BindableValue) ? 1 : 0),
				(this.ShowAsDropDown ? 1 : 0),
				(this.AutoPostBack ? 1: 0),
				(ReadOnly || !Enabled? "1": "0"), // 18
				(this.OperationMode== OperationMode.CallBack? 1: 0), // 19
				(this.OperationMode== OperationMode.CallBack? GetCallBackLoadingMessage(): String.Empty),
				(this.IsCallback && !RequestHandled ? 1: 0), // 21
				(this.AutoPostBackOnSelectedMonth ? 1: 0), // 22
				GetNullValueScript()
				);
			
			return scriptParameters.ToString();
		}
	
		private string GetCalendarComboScriptLocationDeclaration()
		{
			// Script that stores the element with id ClientID_Script in cc_ClientID_Script; every
			// AJAX registration of this control passes it along.
			return string.Format("var cc_{0}_Script=document.getElementById('{0}_Script');", ClientID);
		}
	
		/// <summary>
		/// Registers the required hidden fields in the page
		/// </summary>
		protected override void RegisterEditControlHiddenFields()
		{
			// Two empty hidden fields per control. ClientID_CalendarPopup_value is filled on the
			// client and parsed by LoadPostData; ClientID_CalendarCallbackArgument carries the
			// text that LoadPostData keeps for CustomCallBack.
			if(IsAJAXCallback)
			{
				JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, ClientID+"_CalendarPopup_value", string.Empty);
				JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, ClientID+"_CalendarCallbackArgument", String.Empty);
			}else{
				Page.ClientScript.RegisterHiddenField(ClientID+"_CalendarPopup_value", String.Empty);
				Page.ClientScript.RegisterHiddenField(ClientID+"_CalendarCallbackArgument", String.Empty);
			}
		}

		/// <summary>
		/// Registers the client-side definition of the control in the page
		/// </summary>
		protected override void RegisterEditControlDefinition()
		{
			StringBuilder elementsScript = new StringBuilder();
			// On normal pages the object declaration is wrapped in a script block and registered
			// as a startup script keyed by ClientID; AJAX callbacks register it without line
			// breaks and without the script tags.
			elementsScript.AppendFormat("\n<script type=\"text/javascript\" language=\"javascript\">\n{0}\n</script>\n", GetScriptsDeclaration());

			if(IsAJAXCallback)
			{
				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(CalendarCombo), String.Format("Calendar_{0}_Definition", ClientID), GetCalendarComboScriptLocationDeclaration(), StripNewLineCharacters(GetScriptsDeclaration(), string.Empty));
			}
			else
			{
				Page.ClientScript.RegisterStartupScript(typeof(CalendarCombo), String.Format("__cc_Calendar_{0}_Definition", ClientID), elementsScript.ToString());
			}
	
			// Emits the CSS that RegisterEditControlCSSDefinition kept in __cbCssStyle, so it
			// writes output only when that method ran earlier in the request.
			if(IsCallback && !RequestHandled)
			{
				if(!string.IsNullOrEmpty(__cbCssStyle))
				{
					Page.ClientScript.RegisterStartupScript(typeof(CalendarCombo), String.Format("__cc_Calendar_{0}_Style", ClientID), __cbCssStyle);
				}
			}
			else if(IsAJAXCallback && !string.IsNullOrEmpty(__cbCssStyle))
			{
				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(CalendarCombo), String.Format("__cc_Calendar_{0}_Style", ClientID), GetCalendarComboScriptLocationDeclaration(), StripNewLineCharacters(__cbCssStyle, string.Empty));
			}

			// Loads the buffered scheme stylesheet URL on the client through a function pushed
			// onto javaScriptOnload.
			if(IsAJAXCallback && __cbCssColorScheme!=null  && __cbCssColorScheme.Length > 0)
			{
				string out_2=String.Format("javaScriptOnload.push(function(){{janusGG_AddCSSStylesheet(\"{0}\");}});", __cbCssColorScheme.ToString());

				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(CalendarCombo), String.Format("Calendar_{0}_Style", ClientID), GetCalendarComboScriptLocationDeclaration(), StripNewLineCharacters(out_2, string.Empty));
			}
		}
		
		protected override void OnPreRender(EventArgs args)
		{
			base.OnPreRender(args);

		}

		private string GetBoldedDates()
		{
			// Sends DropDownCalendar.BoldedDates as the client's boldedDates list.
			return GetStringDateMonthDayYearList(DropDownCalendar.BoldedDates);			
		}

		private string GetModifiedDates()
		{
			// Sends DropDownCalendar.AnnuallyBoldedDates as the client's modifiedDates list.
			return GetStringDateMonthDayYearList(DropDownCalendar.AnnuallyBoldedDates);
		}

		private string GetStringDateMonthDayYearList(DateTime[] dates)
		{
			// Flattens the dates into one bracketed list of year, zero-based month and day
			// triples: the 9th of March and the 1st of January of year Y give [Y,2,9,Y,0,1]. Null
			// or empty input gives the literal null.
			if(dates!=null && dates.Length>0)
			{
				StringBuilder result=new StringBuilder();
				
				foreach(DateTime boldedDay in dates)
				{
					if(result.Length>0)
					{
						result.Append(",");
					}
					result.AppendFormat("{0},{1},{2}", boldedDay.Year, (boldedDay.Month-1), boldedDay.Day);
				}

				if(result.Length>0)
				{
					return String.Format(CultureInfo.InvariantCulture, "[{0}]", result.ToString());
				}
			}
			return "null";
		}
		
		private string GetDateMonths()
		{
			// Sends the displayed months as pairs of year and zero-based month, building the cache
			// through SetupMonths first; a 1 by 2 grid starting in December of year Y gives
			// [Y,11,Y+1,0].
			if(dateMonths==null)
			{
				this.SetupMonths();
			}
			
			StringBuilder result=new StringBuilder();
			
			for(int i=0;i<dateMonths.Length;i++)
			{
				DateTime dateMonth=dateMonths[i];
				if(result.Length>0)
				{
					result.Append(",");
				}
				result.AppendFormat(String.Format(CultureInfo.InvariantCulture, "{0},{1}", dateMonth.Year, (dateMonth.Month-1)), new object[0]);
			}
			
			return String.Format(CultureInfo.InvariantCulture, "[{0}]", result.ToString());
		}

		internal DateTime[] GetDisplayedMonths(DateTime firstMonth, int numberOfColumns, int numberOfRows)
		{
			// Fills dateMonths with rows times columns consecutive months from firstMonth, so a 2
			// by 2 grid starting in March gives March, April, May and June. Once it is filled,
			// later calls return the cached array whatever their arguments, until a
			// DropDownColumns or DropDownRows change clears it.
			if(dateMonths==null)
			{
				int length=numberOfRows*numberOfColumns;
				dateMonths=new DateTime[length];
				DateTime rangeStart=firstMonth;
				
				for(int i=0; i<length; i++)
				{
					dateMonths[i]=rangeStart;
					rangeStart=rangeStart.AddMonths(1);
				}
			}
			return dateMonths;
		}
		
		/// <summary>
		/// The months the drop-down shows, loaded by LoadRangTag.
		/// </summary>
		internal DateTime[] Rang;

		internal void LoadRangTag()
		{
			// Stores the cached month list in Rang; the two fields then refer to the same array.
			Rang = SetupMonths();
		}

		// The calendar takes its day classes from the colour scheme.
		internal bool IsCalendarScheme
		{
			get { return UsesColorScheme; }
		}

		// The calendar's days and arrows answer clicks in the browser.
		internal bool ClientSide
		{
			get { return JanusClient.SupportsUpLevelScripts(this); }
		}

		// The classes the client script gives a day or arrow when it is clicked, entered and left.
		internal string ClientSideOnClickCssClass
		{
			get { return InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.DaySelected); }
		}

		internal string ClientSideOnMouseOverCssClass
		{
			get { return InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.ScrollableMonthHot); }
		}

		internal string ClientSideOnMouseLeaveCssClass
		{
			get { return InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.ScrollableMonthItem); }
		}

		// The name of the combo's object in the client script, under which its drop-down posts its value.
		internal string GetClientObjectName()
		{
			// ClientID cc1 gives cc1_CalendarPopup, the same id Render gives the popup div and the
			// prefix of the hidden field ClientID_CalendarPopup_value.
			return String.Format(CultureInfo.InvariantCulture, "{0}_CalendarPopup", ClientID);
		}

		internal DateTime[] SetupMonths()
		{
			// Returns the cached month list, building it from ChosenMonth and the grid size when
			// it is still empty.
			return GetDisplayedMonths(ChosenMonth, DropDownColumns, DropDownRows);
		}
		
		internal string GetPairCssClass(string customSchemeItemKey)
		{
			// Needs customSchemeItems built by LoadCustomSchemeIfNeeded and one of its keys;
			// otherwise the lookup or the cast fails.
			Pair p=(Pair)(customSchemeItems[customSchemeItemKey]);
			return (string)p.First;
		}
		
		private string GetMonthValuesScript()
		{
			// Fourteen class names in a fixed order, written as the cssClasses array. The array
			// carries no keys, so its readers can tell the entries apart only by position.
			StringBuilder script=new StringBuilder();

			script.Append("[");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("day")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("weekend")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("daySelected")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("dayToday")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("scrollableMonthItem")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("scrollableMonthHot")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("dayInvalid")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("todayButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("todayHotButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("noneButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("noneHotButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("dropDownButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("dropDownHotButton")));
			script.Append(",");
			script.Append(String.Format("\"{0}\"", GetPairCssClass("dropDownPressedButton")));
			script.Append("]");
			return script.ToString();
		}

		private void RenderInputText(HtmlTextWriter output)
		{
			DateTime actual;
			
			// A 1 by 1 grid writes a single month header directly; a larger grid writes a table
			// with one cell per month.
			if(DropDownColumns==1 && DropDownRows==1)
			{
				// SetupMonths()[0] is ChosenMonth, unless the cache was built earlier in the
				// request.
				actual=SetupMonths()[0];
				DropDownCalendar.RenderHeader(output, actual);
			}
			else
			{
				DateTime actual2=Value;
				// Value is offered as the first month, but a cache already built by SetupMonths or
				// GetDateMonths is returned unchanged.
				DateTime[] displayedMonths=GetDisplayedMonths(actual2, DropDownColumns, DropDownRows);
				
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.RenderBeginTag(HtmlTextWriterTag.Table);
				
				for(int i=0; i<DropDownRows; i++)
				{
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					
					for(int j=0; j<DropDownColumns; j++)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "NoWrap");
						output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
						output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px 2px 2px 2px");
						
						output.RenderBeginTag(HtmlTextWriterTag.Td);
						// Index i*columns+j picks the month, and the flags mark the first cell,
						// the last cell and the top-right cell. In a 2 by 2 grid the cells are 0,1
						// over 2,3, so cell 0 is first, cell 3 is last and cell 1 is top-right.
						DropDownCalendar.RenderHeader(output, displayedMonths[i*DropDownColumns+j], i*DropDownColumns+j, (i*DropDownColumns + j==0), (i*DropDownColumns+j==(displayedMonths.Length -1)), (i==0 && ((j+1)==DropDownColumns)));
						output.RenderEndTag();//Td
					}
					output.RenderEndTag();//Tr
				}
				output.RenderEndTag(); //Table
			}
		}

		private int GetMaxNameLength(string[] names)
		{
			// Length of the longest name, or 0 for an empty array; the masked spans for day and
			// month names use it for their size.
			int returned=0;

			for(int i=0; i<names.Length; i++)
			{
				if(names[i].Length>returned)
				{
					returned=names[i].Length;
				}
			}
			return returned;
		}

		private string GetDatePartHtml(string format, int partType, int maxLength)
		{
			string displayedValue=String.Empty;

			// As format strings, single-letter M and d are standard .NET patterns, not month or
			// day numbers, so those two parts are taken from the numeric properties instead.
			if(String.Compare(format, "M", true)==0)
			{
				displayedValue=Value.Month.ToString();
			}
			else if(format=="d")
			{
				displayedValue=Value.Day.ToString();
			}
			else
			{
				displayedValue=Value.ToString(format);
			}

			// When BindableValue compares equal to NullValue, the part is blanked with one &nbsp;
			// per character, so the span keeps the width of the text; 12 becomes two &nbsp;
			// entities.
			if(Janus.Web.GridEX.Internal.JNSBQ.CompareValues(BindableValue, NullValue, null, true)==0)
			{
				int length=displayedValue.Length;
				displayedValue=String.Empty;
				for(int i=0; i<length; i++)
				{
					displayedValue += "&nbsp;";
				}
			}

			// jcsize is maxLength minus 2, but at least 1: a maxLength of 4 gives 2, and 2 or 1
			// gives 1. The span id joins ClientID and the format, for example cc1_dd.
			return String.Format("<span id=\"{0}_{1}\" jcpart=\"{2}\" jcinput=\"{3}\" jcsize=\"{5}\">{4}</span>", ClientID, format, partType, InputClientID, displayedValue, (maxLength-2<=0 ? 1 : maxLength-2));
		}
		
		private void RenderMaskedInput(HtmlTextWriter output)
		{
			// Braces are doubled first so literal braces in the pattern survive the String.Format
			// below. Tokens are then replaced by indexed placeholders, longest first, so M/d/yyyy
			// becomes {7}/{3}/{8}.
			string maskedFormat=DateFormatString().Replace("{", "{{").Replace("}", "}}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)dddd", "{0}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)ddd", "{1}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)dd", "{2}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%d])|[^\\\\](\\\\\\\\)*)d", "{3}");
			
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MMMM", "{4}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MMM", "{5}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)MM", "{6}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%M])|[^\\\\](\\\\\\\\)*)M", "{7}");
			
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yyyy", "{8}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yyy", "{9}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)yy", "{10}");
			maskedFormat=System.Text.RegularExpressions.Regex.Replace(maskedFormat,"(?<=^|([^%y])|[^\\\\](\\\\\\\\)*)y", "{11}");

			// Each placeholder receives a span from GetDatePartHtml with part type 1 for days, 2
			// for months and 3 for years; name parts are sized by the longest name in the current
			// culture.
			output.Write(String.Format(maskedFormat, this.GetDatePartHtml("dddd", 1, this.GetMaxNameLength(CultureInfo.CurrentCulture.DateTimeFormat.DayNames)), this.GetDatePartHtml("ddd", 1, this.GetMaxNameLength(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames)), this.GetDatePartHtml("dd", 1, 2), this.GetDatePartHtml("d", 1, 1),
				this.GetDatePartHtml("MMMM", 2, this.GetMaxNameLength(CultureInfo.CurrentCulture.DateTimeFormat.MonthNames)), this.GetDatePartHtml("MMM", 2, this.GetMaxNameLength(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames)), this.GetDatePartHtml("MM", 2, 2), this.GetDatePartHtml("M", 2, 1),
				this.GetDatePartHtml("yyyy", 3, 4), this.GetDatePartHtml("yyy", 3, 3), this.GetDatePartHtml("yy", 3, 2), this.GetDatePartHtml("y", 3, 1)));
		}

		protected override void RenderContents(HtmlTextWriter output)
		{
			// Drop-down mode writes a hidden ClientID_text input holding the formatted value, then
			// a full-width div with a one-row, fixed-layout table made of a text cell and a button
			// cell.
			if(ShowAsDropDown)
			{
				output.AddAttribute(HtmlTextWriterAttribute.Name, String.Format(CultureInfo.InvariantCulture, "{0}_text", this.ClientID));

				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(CultureInfo.InvariantCulture, "{0}_text", this.ClientID));

				output.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");

				output.AddAttribute(HtmlTextWriterAttribute.Value, GetInputValue());

				output.RenderBeginTag(HtmlTextWriterTag.Input);
				output.RenderEndTag();
				
				if(!Enabled)
				{
					output.AddAttribute(HtmlTextWriterAttribute.Disabled, "Disabled");
				}
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				
				//External table...
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.AddStyleAttribute("TABLE-LAYOUT", "fixed");
				
				CalendarFormatStyle textarea;
				
				textarea=new CalendarFormatStyle();
				textarea.MergeWith(this.ControlStyle);
				textarea.AddAttributesToRender(output);
				output.RenderBeginTag(HtmlTextWriterTag.Table);
				
				//External row...
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
				// Styling for the text cell: a custom SchemeItems class, the color scheme's class,
				// the scheme's default style inline in the designer, or else a one-pixel border in
				// the system ControlDark color.
				if(this.UsesColorScheme || this.UsesDesignTimeScheme)
				{
					if(this.UsesCustomScheme)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[CalendarComboSchemeItem.DateEditor]);
					}
					else if(this.UsesColorScheme)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Class, this.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.DateEditor));
					}
					else
					{
						this.InternalColorScheme.ApplyDefaultStyle(textarea, Internal.CalendarSchemeElement.DateEditor);
						
						textarea.AddAttributesToRender(output);
					}
				}
				else
				{
					textarea.SetStyleAttribute("border", String.Format("solid 1px {0}", System.Drawing.ColorTranslator.ToHtml(SystemColors.ControlDark))); 
					
					textarea.AddAttributesToRender(output);
				}
				
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "Nowrap");
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(CultureInfo.InvariantCulture, "{0}_TextContainer", this.ClientID));

				// Only an editable masked cell gets the autoCompleteControls attribute naming the
				// input element.
				if(this.EditType==EditType.Masked && (!ReadOnly && Enabled))
				{
					output.AddAttribute("autoCompleteControls", this.DropDownCalendar.GetCellString("assignedControl", new string[]{this.InputClientID}));
				}

				output.RenderBeginTag(HtmlTextWriterTag.Td);
				// Read-only, disabled or NoEdit shows the formatted text, with &nbsp; for a null
				// value so the cell is not empty.
				if(this.EditType==EditType.NoEdit || ReadOnly || !Enabled)
				{
					string control=GetInputValue();
					if(control.Length==0)
					{
						output.Write("&nbsp;");
					}else{
						output.Write(control);
					}
				}
				else if(this.EditType==EditType.Masked)  
				{
					RenderMaskedInput(output);
				}
				else
				{
					// The remaining edit type renders a borderless full-width text input whose
					// change handler comes from the calendar's GetCellString.
					output.AddStyleAttribute("BORDER", "0px solid transparent");
					output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
					output.AddAttribute(HtmlTextWriterAttribute.Type, "text");
					output.AddAttribute(HtmlTextWriterAttribute.Value, GetInputValue().ToString());
					output.AddAttribute(HtmlTextWriterAttribute.Onchange, DropDownCalendar.GetCellString("assignedControls", new string[]{this.InputClientID}));

					textarea.AddAttributesToRender(output);

					output.RenderBeginTag(HtmlTextWriterTag.Input);
					output.RenderEndTag();
				}

				output.RenderEndTag(); //TD
				// With neither a custom nor a color scheme, the button cell is fixed at 13 pixels.
				if(!this.UsesCustomScheme && !this.UsesColorScheme) 
				{
					output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(13).ToString());
				}
				
				// Styling for the button cell: a custom SchemeItems class, the dropDownButton
				// class from customSchemeItems for color schemes or capable browsers, the scheme's
				// default style in the designer, or else ButtonsStyle's drop-down style with a
				// ControlDark border.
				if(this.UsesColorScheme || this.ClientSupportsCCScripts || this.UsesDesignTimeScheme)
				{
					if(this.UsesCustomScheme)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[CalendarComboSchemeItem.DropDownButton]);
					}
					else if(this.UsesColorScheme || this.ClientSupportsCCScripts)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Class, GetPairCssClass("dropDownButton"));
					}
					else
					{
						this.InternalColorScheme.ApplyDefaultStyle(textarea, Internal.CalendarSchemeElement.DropDownButton);
						textarea.AddAttributesToRender(output);
					}
				}
				else
				{
					CalendarFormatStyle btnStyle=ButtonsStyle.GetDropDownButtonStyle();
					btnStyle.SetStyleAttribute("border", String.Format("solid 1px {0}", System.Drawing.ColorTranslator.ToHtml(System.Drawing.SystemColors.ControlDark))); 
					btnStyle.AddAttributesToRender(output);
				}
				
				output.AddAttribute("HOVERELEM", DropDownCalendar.GetCellString("elementsToApplyHover", new string[]{"this", InputClientID}));
				output.AddAttribute("PRESSEDELEM", DropDownCalendar.GetCellString("elementsToApplyPressed", new string[]{"this", InputClientID}));
				
				// The toggle handler is attached only when the control is editable; Mozilla
				// browsers receive it as a CLICKELEM attribute instead of onclick.
				if(!ReadOnly && Enabled)
				{
					if(SupportsMozilla)
					{
						output.AddAttribute("CLICKELEM", DropDownCalendar.GetCellString("elementToToggle", new string[]{"this", InputClientID}));
					}
					else
					{
						output.AddAttribute(HtmlTextWriterAttribute.Onclick, DropDownCalendar.GetCellString("elementToToggle", new string[]{"this", InputClientID}));
					}
				}

				output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(CultureInfo.InvariantCulture, "{0}_ButtonsContainer", this.ClientID));
				output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "Nowrap");
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				string src=String.Empty;
				// The arrow comes from the color scheme's web resource unless a custom scheme is
				// used; in that case, as with no scheme, DropDownImage is resolved through
				// GetDropDownImage.
				if(this.UsesColorScheme || this.UsesDesignTimeScheme)
				{
					if(!this.UsesCustomScheme)
					{
						src=this.Page.ClientScript.GetWebResourceUrl(typeof(CalendarCombo), this.InternalColorScheme.GetResourceName("jsDropDown.gif"));
					}else{
						src=GetDropDownImage();
					}
				}
				else
				{
					src=GetDropDownImage();
				}
				if(SupportsMozilla)
				{
					output.AddStyleAttribute("CURSOR", "pointer");
					output.RenderBeginTag(HtmlTextWriterTag.A);
				}
				output.AddAttribute(HtmlTextWriterAttribute.Src, src);
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "middle");
				// The image calls janCancelEvent on its own click and returns false.
				output.AddAttribute("ONCLICK", "ev=janEvents.getEvent(event); ev.janCancelEvent(); return false;");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();

				if(SupportsMozilla)
				{
					output.RenderEndTag(); //a..
				}
				
				output.RenderEndTag(); //TD_2
				output.RenderEndTag(); // A row
				output.RenderEndTag(); // A table
				output.RenderEndTag(); // Div External table
			}
			
			// Inline mode renders only the month grid, with no text box and no popup.
			if(!ShowAsDropDown)
			{
				RenderInputText(output);
			}
		}

		protected override void Render(HtmlTextWriter output)
		{
			if(Page!=null)
			{
				// Rendering stops with an exception unless the control sits inside a server form,
				// which its hidden fields and posted values need.
				Page.VerifyRenderingInServerForm(this);
			}
			
			// In the designer the scheme table is built here if it is still missing, since the
			// popup and button styling below read it.
			if(this.IsInDesignMode && this.customSchemeItems==null)
			{
				LoadCustomSchemeIfNeeded();
			}

			// The base call writes the outer div through AddAttributesToRender and RenderContents;
			// the popup div follows after it.
			base.Render(output);

			if(this.ShowAsDropDown)
			{
				// Outside the designer the popup starts hidden and absolutely positioned; the
				// z-index of 999 applies in both cases.
				if(!IsInDesignMode)
				{
					output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
					output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
					output.AddStyleAttribute(HtmlTextWriterStyle.Position, "absolute");
				}
				output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "999");
				if(this.SupportsMozilla)
				{
					output.AddStyleAttribute("-moz-user-select", "none");
					output.AddAttribute("onblur", dropDownCalendar.GetCellString("calendarBlur", new string[]{InputClientID}));
				}
				// Each column gets 200 pixels in Mozilla browsers and 150 otherwise, so 2 columns
				// give 400 or 300 pixels.
				int popupWidth= this.SupportsMozilla ? 200 * DropDownColumns : 150 * DropDownColumns;
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Pixel(popupWidth).ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Id, String.Format(CultureInfo.InvariantCulture, "{0}_CalendarPopup", this.ClientID));
				if(this.UsesColorScheme || this.UsesDesignTimeScheme)
				{
					if(this.UsesCustomScheme)
					{
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[CalendarComboSchemeItem.CalendarMonths]);
					}
					else if(this.UsesColorScheme)
					{
						
						output.AddAttribute(HtmlTextWriterAttribute.Class, this.InternalColorScheme.GetClassName(Internal.CalendarSchemeElement.CalendarMonths));
					}
					else
					{
						CalendarFormatStyle cpyCalendarMonths=new CalendarFormatStyle();
						this.InternalColorScheme.ApplyDefaultStyle(cpyCalendarMonths, Internal.CalendarSchemeElement.CalendarMonths);
						cpyCalendarMonths.AddAttributesToRender(output);
					}
				}
				else
				{
					CalendarFormatStyle cpyCalendarMonths=new CalendarFormatStyle();
					cpyCalendarMonths.SetStyleAttribute("padding", "0px 0px");
					cpyCalendarMonths.SetStyleAttribute("cursor", "default");
					cpyCalendarMonths.SetStyleAttribute("border", String.Format("solid 1px {0}", System.Drawing.ColorTranslator.ToHtml(SystemColors.InactiveCaption)));
					
					cpyCalendarMonths.AddAttributesToRender(output);
				}

				if(this.SupportsMozilla)
				{
					output.AddStyleAttribute(HtmlTextWriterStyle.PaddingBottom, "13px");
				}
				if(!DropDownCalendar.BackColor.IsEmpty)
				{
					output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, System.Drawing.ColorTranslator.ToHtml(DropDownCalendar.BackColor));
				}
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				RenderInputText(output);

				// The footer table is written only when at least one of the Today and None buttons
				// is shown.
				if(this.ShowTodayButton || ShowNullButton)
				{
					CalendarFormatStyle tableStyle=new CalendarFormatStyle();
					tableStyle.MergeWith(ControlStyle);
					tableStyle.AddAttributesToRender(output);
					output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Percentage(100).ToString());
					output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
					output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "2");
					output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
					output.RenderBeginTag(HtmlTextWriterTag.Table);
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					
					if(this.ShowTodayButton)
					{
						output.Write("&nbsp;");
						if(this.UsesColorScheme || this.ClientSupportsCCScripts || this.UsesDesignTimeScheme)
						{
							
							if(this.UsesCustomScheme)
							{
								output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[CalendarComboSchemeItem.TodayButton]);
							}
							else if(this.UsesColorScheme || this.ClientSupportsCCScripts)
							{
								output.AddAttribute(HtmlTextWriterAttribute.Class, GetPairCssClass("todayButton"));
							}
							else
							{
								this.InternalColorScheme.ApplyDefaultStyle(tableStyle, Internal.CalendarSchemeElement.TodayButton);
								tableStyle.AddAttributesToRender(output);
							}
						}
						else
						{
							// Without scheme classes, the button uses the style stored for
							// todayButton if LoadCustomSchemeIfNeeded gave it one; otherwise the
							// ButtonsStyle colors are put on the footer table style.
							bool todayDefined=false;
							if(customSchemeItems["todayButton"]!=null)
							{
								Pair todayPair=(Pair)customSchemeItems["todayButton"];
								if(todayPair.Second!=null)
								{
									CalendarFormatStyle todayButton=(CalendarFormatStyle)todayPair.Second;
									todayButton.AddAttributesToRender(output);
									todayDefined=true;
								}
							}
							if(!todayDefined)
							{
								tableStyle.BackColor=this.ButtonsStyle.ControlColor;
								tableStyle.ForeColor=this.ButtonsStyle.ControlTextColor;
								tableStyle.AddAttributesToRender(output);
							}
						}
						
						if(this.SupportsMozilla)
						{
							// The last argument tells the client script whether a server
							// TodayButtonClick handler is attached: 1 if so, 0 otherwise.
							output.AddAttribute("CLICKELEM", DropDownCalendar.GetCellString("todayButtonClick", new string[]{"this", InputClientID, Events[CalendarCombo.EventTodayButtonClick]!=null ? "1" : "0"}));
						}
						else
						{
							output.AddAttribute(HtmlTextWriterAttribute.Onclick, DropDownCalendar.GetCellString("todayButtonClick", new string[]{"this", InputClientID, Events[CalendarCombo.EventTodayButtonClick]!=null ? "1" : "0"}));
						}

						output.AddAttribute("HOVERELEM", DropDownCalendar.GetCellString("todayButtonHover", new string[]{"this", InputClientID}));
						output.AddAttribute("PRESSEDELEM", DropDownCalendar.GetCellString("todayButtonOut", new string[]{"this", InputClientID}));
						output.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");

						output.RenderBeginTag(HtmlTextWriterTag.Span);
						output.Write(this.TodayButtonText);
						output.RenderEndTag();

						output.Write("&nbsp;");
					}
					if(ShowNullButton)
					{
						output.Write("&nbsp;");
						if(this.UsesColorScheme || this.ClientSupportsCCScripts || this.UsesDesignTimeScheme)
						{
							
							if(this.UsesCustomScheme)
							{
								output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[CalendarComboSchemeItem.NoneButton]);
							}
							else if(this.UsesColorScheme|| this.ClientSupportsCCScripts)
							{
								output.AddAttribute(HtmlTextWriterAttribute.Class, GetPairCssClass("noneButton"));
							}
							else
							{
								this.InternalColorScheme.ApplyDefaultStyle(tableStyle, Internal.CalendarSchemeElement.NoneButton);
								tableStyle.AddAttributesToRender(output);
							}
						}
						else
						{
							
							// Same fallback as the Today button, but reading the noneButton entry.
							bool todayDefined=false;
							if(customSchemeItems["noneButton"]!=null)
							{
								Pair todayPair=(Pair)customSchemeItems["noneButton"];
								if(todayPair.Second!=null)
								{
									CalendarFormatStyle todayButton=(CalendarFormatStyle)todayPair.Second;
									todayButton.AddAttributesToRender(output);
									todayDefined=true;
								}
							}
							if(!todayDefined)
							{
								tableStyle.BackColor=this.ButtonsStyle.ControlColor;
								tableStyle.ForeColor=this.ButtonsStyle.ControlTextColor;
								tableStyle.AddAttributesToRender(output);
							}
						}

						if(this.SupportsMozilla)
						{
							// The last argument is 1 when a server NoneButtonClick handler is
							// attached, else 0.
							output.AddAttribute("CLICKELEM", DropDownCalendar.GetCellString("noneButtonClick", new string[]{"this", InputClientID, Events[CalendarCombo.EventNoneButtonClick]!=null ? "1" : "0"}));
						}else{						
							output.AddAttribute(HtmlTextWriterAttribute.Onclick, DropDownCalendar.GetCellString("noneButtonClick", new string[]{"this", InputClientID, Events[CalendarCombo.EventNoneButtonClick]!=null ? "1" : "0"}));
						}

						output.AddAttribute("HOVERELEM", DropDownCalendar.GetCellString("noneButtonHover", new string[]{"this", InputClientID}));
						output.AddAttribute("PRESSEDELEM", DropDownCalendar.GetCellString("noneButtonOut", new string[]{"this", InputClientID}));
						output.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
						output.RenderBeginTag(HtmlTextWriterTag.Span);
						output.Write(NullButtonText);
						output.RenderEndTag();
						output.Write("&nbsp;");
					}
					output.RenderEndTag();//TD
					output.RenderEndTag();//TR
					output.RenderEndTag();// TABLE
				}
				output.RenderEndTag();// DIV popup
			}
		
			// The drop-down Calendar writes its own output only for up-level browsers.
			if(SupportsUpLevelScripts)
			{
				DropDownCalendar.Render(output);
			}
		}

		protected override void ResetColorScheme()
		{
			// Drops the cached scheme so InternalColorScheme rebuilds it from the current
			// VisualStyle.
			base.ResetColorScheme();
			colorScheme=null;
		}

		protected override bool LoadPostData(string postDataKey, NameValueCollection postDataCollection)
		{
			// The posted value has the form month|date, where month is year,month and date is null
			// or year,month,day with optional hour and minute, for example Y,5|Y,5,9,14,30. Months
			// are passed to DateTime as given, so they must be 1 to 12.
			string postedValue=postDataCollection[String.Format("{0}_CalendarPopup_value", ClientID)];
			if(postedValue!=null && postedValue.Length>0)
			{
				string[] parts=postedValue.Split('|');
				// Any parse or range failure is caught and ignored. Whatever was applied before it
				// stays, and the month range is applied before the date.
				try
				{
					string part=String.Empty;
					string[] values=null;

					part=parts[0];
					values=part.Split(',');
					ChangeCalendarRange(int.Parse(values[0]), int.Parse(values[1]));

					part=parts[1];
					if(part=="null")
					{
						ChangeDateValue(null);
					}
					else
					{
						values=part.Split(',');
						SetCalendarValue(int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]), values);
					}
				}
				catch
				{
				}
			}
			// Kept for CustomCallBack handlers whether or not a date was posted.
			callBackEventArgument=postDataCollection[ClientID+"_CalendarCallbackArgument"];
			// Returning false means RaisePostDataChangedEvent never runs; the change events have
			// already been raised while loading.
			return false;
		}

		/// <summary>
		/// Empty because ValueChanged, BindableValueChanged and DatesChanged fire directly during
		/// LoadPostData.
		/// </summary>
		protected override void RaisePostDataChangedEvent()
		{
		}

		protected override void RaisePostBackEvent(string eventArgument)
		{
			// Arguments are matched without regard to case; anything other than the two button
			// names is ignored.
			if(String.Compare(eventArgument, "TodayButtonClick", true)==0)
			{
				RaiseTodayButtonClickEvent();
				return;
			}
			if(String.Compare(eventArgument, "NoneButtonClick", true)==0)
			{
				RaiseNoneButtonClickEvent();
			}
		}

		/// <summary>
		/// values holds pairs of name and content, and each pair becomes a child of CALENDAR with
		/// the content in CDATA, so HTML and the grid markup give
		/// &lt;CALENDAR&gt;&lt;HTML&gt;&lt;![CDATA[...]]&gt;&lt;/HTML&gt;&lt;/CALENDAR&gt;. An odd
		/// count throws on the missing content.
		/// </summary>
		private string EncodeCallbackReturnValues(string eventName, string[] values)
		{
			XmlDocument document=new XmlDocument();
			XmlNode root=document.CreateNode(XmlNodeType.Element, "CALENDAR", String.Empty);
			document.AppendChild(root);

			for(int i=0; i<values.Length; i+=2)
			{
				XmlNode element=document.CreateNode(XmlNodeType.Element, values[i], String.Empty);
				root.AppendChild(element);
				XmlNode data=document.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
				data.Value=values[i+1];
				element.AppendChild(data);
			}

			StringWriter writer=new StringWriter();
			XmlTextWriter xmlWriter=new XmlTextWriter(writer);
			document.WriteTo(xmlWriter);
			return writer.ToString();
		}

		/// <summary>
		/// Error reply of the same shape: an ERROR element holding the exception's stack trace in
		/// CDATA.
		/// </summary>
		private string EncodeCallbackExceptionValues(Exception exc)
		{
			XmlDocument document=new XmlDocument();
			XmlNode root=document.CreateNode(XmlNodeType.Element, "CALENDAR", String.Empty);
			document.AppendChild(root);
			XmlNode error=document.CreateNode(XmlNodeType.Element, "ERROR", String.Empty);
			root.AppendChild(error);
			XmlNode data=document.CreateNode(XmlNodeType.CDATA, String.Empty, String.Empty);
			data.Value=exc.StackTrace;
			error.AppendChild(data);

			StringWriter writer=new StringWriter();
			XmlTextWriter xmlWriter=new XmlTextWriter(writer);
			document.WriteTo(xmlWriter);
			return writer.ToString();
		}

		private string[] GetCurrentStateEx()
		{
			// Reading InternalColorScheme creates the colorScheme field for non-custom,
			// non-standard styles, which LoadCustomSchemeIfNeeded reads directly; the table is
			// then built if needed before the grid is rendered.
			if(VisualStyle!=VisualStyle.Custom && VisualStyle!=VisualStyle.Standard)
			{
				Internal.CalendarComboScheme scheme=InternalColorScheme;
			}
			if(customSchemeItems==null)
			{
				LoadCustomSchemeIfNeeded();
			}

			StringBuilder html=new StringBuilder();
			StringWriter sw=new StringWriter(html);
			HtmlTextWriter textWriter=new HtmlTextWriter(sw);
			// Only the month grid is rendered, not the text box, and it is returned as the single
			// HTML pair.
			RenderInputText(textWriter);

			return new string[]{"HTML", html.ToString()};
		}
		
		/// <summary>
		/// Navigation and today-button callbacks, and any unrecognised name, return the re-rendered
		/// grid; names containing __customCallBackEvent first raise CustomCallBack. Any exception
		/// becomes an ERROR reply instead of failing the callback.
		/// </summary>
		protected string RaiseCallbackEvent(string eventName)
		{
			string returnString=String.Empty;
			
			try
			{
				string[] returnValues=new string[0];
				bool renderValues=false;
				
				if(eventName=="nextMonthButtonClicked" || eventName=="previousMonthButtonClicked"||eventName=="todayButtonClicked")
				{
					returnValues=GetCurrentStateEx();
					renderValues=true;
				}
				else if(eventName.IndexOf("__customCallBackEvent")>=0)
				{
					returnValues=this.RaiseCustomCallBackEvent(eventName);
					renderValues=true;
				}
				else
				{
					returnValues=GetCurrentStateEx();
					renderValues=true;
				}
				
				if(renderValues)
				{
					returnString=EncodeCallbackReturnValues(eventName, returnValues);
				}
			}
			catch(Exception exc)
			{
				returnString=this.EncodeCallbackExceptionValues(exc);
			}
			
			return returnString;
		}

		/// <summary>
		/// First step of the ASP.NET callback sequence: records the argument and marks this control
		/// as the callback target, which RequestHandled reports to the rendering steps that follow.
		/// </summary>
		void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			callBackArg=eventArgument;
			handleCallbackRequest=true;
		}

		/// <summary>
		/// Second step of the sequence: builds the reply from the argument recorded in the first
		/// step.
		/// </summary>
		string ICallbackEventHandler.GetCallbackResult()
		{
			return this.RaiseCallbackEvent(callBackArg);
		}

		

		protected override void TrackViewState()
		{
			// Starts tracking for child state objects that already exist; objects created later
			// start tracking in their getters.
			base.TrackViewState();
			if(buttonsStyle!=null)
			{
				((IStateManager)buttonsStyle).TrackViewState();
			}
			if(clientEvents!=null)
			{
				((IStateManager)clientEvents).TrackViewState();
			}
			if(dropDownCalendar!=null)
			{
				((IStateManager)dropDownCalendar).TrackViewState();
			}
			if(schemeItems!=null)
			{
				((IStateManager)schemeItems).TrackViewState();
			}
		}

		protected override object SaveViewState()
		{
			// Slot 0 holds the base state, and slots 1 to 4 the buttons style, client events,
			// drop-down calendar and scheme items. Returns null when every slot is null, so no
			// state is written.
			object[] state=new object[5];
			state[0] = base.SaveViewState();
			state[1] = buttonsStyle == null?null:((IStateManager)buttonsStyle).SaveViewState();
			state[2] = clientEvents == null?null:((IStateManager)clientEvents).SaveViewState();
			state[3] = dropDownCalendar == null?null:((IStateManager)dropDownCalendar).SaveViewState();
			state[4] = schemeItems == null?null:((IStateManager)schemeItems).SaveViewState();
			for(int i=0; i<5; i++)
			{
				if(state[i]!=null)
				{
					return state;
				}
			}
			return null;
		}

		protected override void LoadViewState(object savedState)
		{
			// Loads each non-null slot through the public getters, which create the child object
			// when needed; the slot order must match SaveViewState.
			if(savedState == null)
			{
				return;
			}
			object[] state=(object[])savedState;
			if(state[0]!=null)
			{
				base.LoadViewState(state[0]);
			}
			if(state[1]!=null)
			{
				((IStateManager)this.ButtonsStyle).LoadViewState(state[1]);
			}
			if(state[2]!=null)
			{
				((IStateManager)this.ClientEvents).LoadViewState(state[2]);
			}
			if(state[3]!=null)
			{
				((IStateManager)this.DropDownCalendar).LoadViewState(state[3]);
			}
			if(state[4]!=null)
			{
				((IStateManager)this.SchemeItems).LoadViewState(state[4]);
			}
		}

		/// <summary>
		/// Set only around the Value assignment in BindableValue's setter, forcing the store even
		/// for an equal date.
		/// </summary>
		bool busyChangingBindableValue;

		/// <summary>
		/// True once this control has received ICallbackEventHandler.RaiseCallbackEvent in the
		/// current request.
		/// </summary>
		private bool handleCallbackRequest;
		/// <summary>
		/// The callback name recorded for GetCallbackResult.
		/// </summary>
		private string callBackArg=String.Empty;
		/// <summary>
		/// Text posted in the ClientID_CalendarCallbackArgument field, passed to CustomCallBack
		/// handlers.
		/// </summary>
		private string callBackEventArgument=String.Empty;
		/// <summary>
		/// CSS held as script for callback responses; RegisterEditControlCSSDefinition builds it
		/// and RegisterEditControlDefinition emits it.
		/// </summary>
		private string __cbCssStyle;
		/// <summary>
		/// Scheme stylesheet URLs buffered during AJAX callbacks.
		/// </summary>
		private StringBuilder __cbCssColorScheme = new StringBuilder(); 
		/// <summary>
		/// Cache for InternalColorScheme, cleared by ResetColorScheme.
		/// </summary>
		private Internal.CalendarComboScheme colorScheme;
		/// <summary>
		/// Pairs of class name and style keyed by element name; built by LoadCustomSchemeIfNeeded
		/// and read by GetPairCssClass and Render.
		/// </summary>
		internal Hashtable customSchemeItems;
		/// <summary>
		/// Months shown by the drop-down; null until GetDisplayedMonths fills it.
		/// </summary>
		internal DateTime[] dateMonths;
		/// <summary>
		/// Format of the loading message, where {0} is the text and {1} the image URL.
		/// </summary>
		private string callBackLoadingFormat="{0}&nbsp;<img src=\"{1}\" align=\"top\">";
	
		/// <summary>
		/// These two fields supply MaxDate and MinDate when no limit is stored.
		/// </summary>
		private DateTime initialMaxDate=new DateTime(9998,12,31);
		private DateTime initialMinDate=new DateTime(1,1,1);
	}
}
