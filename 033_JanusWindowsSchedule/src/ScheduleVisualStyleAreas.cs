/*
 * Keeps one VisualStyle per area of the owning scrollable control: headers, time navigator,
 * all-day area, grid lines, control border and appointment borders. Each setter stores the new
 * style and, only when it changed, asks the owner to invalidate that single area. Layout
 * persistence writes just the styles that are not VisualStyle.Default. Loading resets every area,
 * defaulting the missing ones. HasValues applies the same Default test, so it reports whether
 * Serialize would write anything.
 */
using System.ComponentModel;

using Janus.Windows.Common.Layouts;


namespace Janus.Windows.Schedule
{
	/// <summary>
	/// Represents a collection of visual styles per area.
	/// </summary>
	[Localizable( true )]
	[TypeConverter( "System.ComponentModel.ExpandableObjectConverter" )]
	public class ScheduleVisualStyleAreas : IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// May be null, in which case style changes are stored without any invalidation.
		/// </summary>
		private ScrollableBase owner;
		private VisualStyle	timeNavigatorStyle;
		private VisualStyle allDayAreaStyle;
		private VisualStyle headersStyle;
		private VisualStyle gridLineStyle;
		private VisualStyle controlBorderStyle;
		private VisualStyle appointmentsBorderStyle;

		internal ScheduleVisualStyleAreas(ScrollableBase owner)
		{
			this.owner = owner;
		}

		#region IJanusXmlLayoutsSupport Members
		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Identifier
		{
			// An empty identifier and no collection element: the object is persisted as a single
			// nested element.
			get { return "";}
		}

		bool Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.IsCollection
		{
			get { return false;}
		}

		string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName
		{
			get { return null;}
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Deserialize( Janus.Windows.Common.Layouts.JanusLayoutReader info )
		{
			// All six fields are assigned even when absent, so a loaded layout fully replaces the
			// previous styles. The fields are written directly, so no changeStyle call happens and
			// the owner is not asked to invalidate.
			this.allDayAreaStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "AllDayAreaStyle", typeof( VisualStyle ), VisualStyle.Default );
			this.appointmentsBorderStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "AppointmentsBorderStyle", typeof( VisualStyle ), VisualStyle.Default );
			this.controlBorderStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "ControlBorderStyle", typeof( VisualStyle ), VisualStyle.Default );
			this.gridLineStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "GridLineStyle", typeof( VisualStyle ), VisualStyle.Default );
			this.headersStyle = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "HeadersStyle", typeof( VisualStyle ), VisualStyle.Default );
			this.timeNavigatorStyle  = (VisualStyle)JanusLayoutReader.GetPropertyValue( info, "TimeNavigatorStyle", typeof( VisualStyle ), VisualStyle.Default );
			
		}
		
		void Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.Serialize( Janus.Windows.Common.Layouts.JanusLayoutWriter info )
		{
			// If only HeadersStyle is set, one "HeadersStyle" entry is written; on load, the other
			// five fall back to Default, which reproduces the same state.
			if( allDayAreaStyle != VisualStyle.Default )
				info.AddValue( "AllDayAreaStyle", this.allDayAreaStyle );
			if( appointmentsBorderStyle != VisualStyle.Default )
				info.AddValue( "AppointmentsBorderStyle", this.appointmentsBorderStyle );
			if( controlBorderStyle != VisualStyle.Default )
				info.AddValue( "ControlBorderStyle", this.controlBorderStyle );
			if( gridLineStyle != VisualStyle.Default )
				info.AddValue( "GridLineStyle", this.gridLineStyle );
			if( headersStyle != VisualStyle.Default )
				info.AddValue( "HeadersStyle", this.headersStyle );
			if( timeNavigatorStyle != VisualStyle.Default )
				info.AddValue( "TimeNavigatorStyle", this.timeNavigatorStyle );
		}

		
		/// <summary>
		/// Returns true as soon as any of the six styles differs from Default; false means
		/// Serialize would add no entries.
		/// </summary>
		internal bool HasValues()
		{
			if( headersStyle != VisualStyle.Default )
				return true;
			if( allDayAreaStyle != VisualStyle.Default )
				return true;
			if( controlBorderStyle != VisualStyle.Default )
				return true;
			if( appointmentsBorderStyle != VisualStyle.Default )
				return true;
			if( gridLineStyle != VisualStyle.Default )
				return true;
			if( timeNavigatorStyle != VisualStyle.Default )
				return true;
			return false;
		}
		#endregion

		/// <summary>
		/// Gets or sets the Style for the headers 
		/// </summary>
		[Description("Specifies the style for the headers in the Schedule control.")]
		[DefaultValue(VisualStyle.Default)]
		public VisualStyle HeadersStyle
		{
			get 
			{
				return headersStyle;
			}
			set 
			{
				// Comparing first means assigning the current style triggers no invalidation;
				// every setter below follows the same pattern.
				if (headersStyle != value) 
				{
					headersStyle = value;
					changeStyle(ScheduleArea.Headers);
				} // if (headerStyle)
			} // set
		}
		
		/// <summary>
		/// Gets or sets the Style for the time navigator.
		/// </summary>
		[Description("Specifies the style for the time bar in the Schedule control.")]
		[DefaultValue(VisualStyle.Default)]
		public VisualStyle TimeNavigatorStyle
		{
			get 
			{
				return  timeNavigatorStyle;
			}
			set 
			{
				if (timeNavigatorStyle != value) 
				{
					timeNavigatorStyle = value;
					changeStyle(ScheduleArea.TimeNavigator);
				} 
			} 
		}  
		/// <summary>
		/// Gets or sets the Style for the all-day area.
		/// </summary>
		[DefaultValue(VisualStyle.Default)]
		[Description("Specifies the style for the all-day area in the Schedule control.")]
		public VisualStyle AllDayAreaStyle
		{
			get 
			{
				return allDayAreaStyle;
			}
			set 
			{
				if (allDayAreaStyle != value) 
				{
					allDayAreaStyle = value;
					changeStyle(ScheduleArea.AllDayArea);
				} // if (allDayAreaStyle)
			} // set
		}
		
		/// <summary>
		/// Gets or sets the Style for the grid lines.
		/// </summary>
		[DefaultValue(VisualStyle.Default)]
		[Description("Specifies the style for the grid lines in the Schedule control.")]
		public VisualStyle GridLineStyle
		{
			get {
				return gridLineStyle;
			}
			set {
				if (gridLineStyle != value) {
					gridLineStyle = value;
					changeStyle(ScheduleArea.GridLine);
				} // if (gridLineStyle)
			} // set
		}
		
		/// <summary>
		/// Gets or sets the Style for the Control.
		/// </summary>
		[DefaultValue(VisualStyle.Default)]
		[Description("Specifies the style for the border of the Schedule control.")]
		public VisualStyle ControlBorderStyle
		{
			get 
			{
				return controlBorderStyle;
			}
			set 
			{
				if (controlBorderStyle != value) 
				{
					controlBorderStyle = value;
					changeStyle(ScheduleArea.ControlBorder);
				} // if (controlBorderStyle)
			} // set
		}
		
		/// <summary>
		/// Gets or sets the Style for the border of the appointments.
		/// </summary>
		[DefaultValue(VisualStyle.Default)]
		[Description("Specifies the style for the border of the appointments in the Schedule control.")]
		public VisualStyle AppointmentsBorder
		{
			get {
				return appointmentsBorderStyle;
			}
			set {
				if (appointmentsBorderStyle != value) {
					appointmentsBorderStyle = value;
					// The layout key for this style is "AppointmentsBorderStyle", even though the
					// property is named AppointmentsBorder.
					changeStyle(ScheduleArea.AppointmetsBorder);
				} 
			} 
		}
		

		/// <summary>
		/// Passes only the affected area to the owner's InvalidateAreasStyle, so the change is
		/// limited to that area.
		/// </summary>
		internal void changeStyle(ScheduleArea area)
		{
			if (owner != null)
				owner.InvalidateAreasStyle(area);
		}
	}
}
