using System;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls.CalendarCombo.Internal
{
	/// <summary>
	/// Provides the class names and default style values of the elements of a <see cref="CalendarCombo"/>.
	/// </summary>
	/// <remarks>
	/// Default values depend on the visual style the instance was created with.
	/// </remarks>
	internal class CalendarComboScheme
	{
		VisualStyle visualStyle;
		CalendarCombo calendarCombo;
		string[] schemeStyles;

		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarComboScheme"/> class.
		/// </summary>
		/// <param name="calendarCombo">The owner <see cref="CalendarCombo"/> of this Style Manager.</param>
		/// <param name="visualStyle">The value indicating the color scheme.</param>
		public CalendarComboScheme( CalendarCombo calendarCombo, VisualStyle visualStyle )
		{
			this.calendarCombo = calendarCombo;
			this.visualStyle = visualStyle;
			InitializeSchemeStyles();
		}

		string VisualStyleName
		{
			get { return this.visualStyle.ToString().ToLower(); }
		}

		VisualStyle CurrentVisualStyle
		{
			get { return this.visualStyle; }
		}

		/// <summary>
		/// Returns the name of the CalendarCombo style sheet (css) file.
		/// </summary>
		/// <param name="prefix">The prefix to the name of the styles file.</param>
		/// <returns>The name of the CalendarCombo style sheet (css) file.</returns>
		public string GetStyleSheet( string prefix )
		{
			if ( prefix.LastIndexOf( "_" ) == prefix.Length - 1 )
				return string.Format( @":!CalendarCombo/ResourcesJ.css", prefix, this.VisualStyleName );
			else
				return string.Format( @":!CalendarCombo/ResourcesJ.css", prefix, this.VisualStyleName );
		}

		/// <summary>
		/// Returns the arrows style sheet file name.
		/// </summary>
		/// <returns>A string indicating the name of the arrows style sheet file.</returns>
		public string GetArrowsStyleSheet()
		{
			return string.Format( @":!CalendarCombo/ResourcesJArrows.css", this.VisualStyleName );
		}

		/// <summary>
		/// Returns the name of a resource of the current visual style.
		/// </summary>
		/// <param name="name">The name of the resource.</param>
		/// <returns>A string indicating the full name of the resource.</returns>
		public string GetResourceName( string name )
		{
			return string.Format( @":!CalendarCombo/ResourcesJ.css", this.VisualStyleName, name );
		}

		/// <summary>
		/// Gets the class name for the specified <see cref="CalendarSchemeElement"/>.
		/// </summary>
		/// <param name="schemeStyle">One of the <see cref="CalendarSchemeElement"/> values.</param>
		/// <returns>A string indicating a CSS class name for provided <see cref="CalendarSchemeElement"/>.</returns>
		public string GetClassName( CalendarSchemeElement schemeStyle )
		{
			string name = schemeStyles[ ( int ) schemeStyle ];
			return ( name != null ) ? name : string.Empty;
		}

		public void ApplyDefaultStyle( CalendarFormatStyle style, CalendarSchemeElement value )
		{
			if ( value == CalendarSchemeElement.CalendarMonths || value == CalendarSchemeElement.DateEditor )
			{
				style.SetStyleAttribute( "textAlign", "center" );
				style.SetStyleAttribute( "fontSize", "8pt" );

				string color = string.Empty;
				if ( CurrentVisualStyle == VisualStyle.Office2003Blue ) color = "#7F9DB9";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Olive ) color = "#A3AD9C";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Silver ) color = "#A6A6C0";

				style.SetStyleAttribute( "border-left-color", string.Format( "{0} !important", color ) );
			}

			else if ( value == CalendarSchemeElement.DayHeaders )
			{
				style.Width = Unit.Pixel( 25 );
				style.SetStyleAttribute( "cursor", "default" );
				style.SetStyleAttribute( "text-align", "center" );
			}

			else if ( value == CalendarSchemeElement.Header )
			{
				style.Height = Unit.Pixel( 20 );
				style.SetStyleAttribute( "fontSize", "8pt" );

				if ( CurrentVisualStyle == VisualStyle.Office2003Blue ) style.BackColor = ColorTranslator.FromHtml( "#B4C3D5" );
				else if ( CurrentVisualStyle == VisualStyle.Office2003Olive ) style.BackColor = ColorTranslator.FromHtml( "#C3CAB6" );
				else if ( CurrentVisualStyle == VisualStyle.Office2003Silver ) style.BackColor = ColorTranslator.FromHtml( "#B9B9CD" );
			}
			else if ( value == CalendarSchemeElement.Default )
			{
				style.SetStyleAttribute( "fontSize", "8pt" );
				style.Width = Unit.Pixel( 25 );
				style.SetStyleAttribute( "cursor", "default" );
				style.SetStyleAttribute( "text-align", "center" );
			}

			else if ( value == CalendarSchemeElement.DayInvalid )
			{
				style.ForeColor = ColorTranslator.FromHtml( "#888597" );
			}

			else if ( value == CalendarSchemeElement.DaySelected )
			{
				style.SetStyleAttribute( "fontSize", "8pt" );
				style.Width = Unit.Pixel( 25 );
				style.SetStyleAttribute( "cursor", "default" );
				style.SetStyleAttribute( "border-width", Unit.Pixel( 3 ).ToString() );
				style.BackColor = ColorTranslator.FromHtml( "#95B0D4" );
			}
			else if ( value == CalendarSchemeElement.TodayButton || value == CalendarSchemeElement.NoneButton )
			{
				style.SetStyleAttribute( "cursor", "pointer" );
				style.Height = Unit.Percentage( 100 );
				style.SetStyleAttribute( "fontSize", "8pt" );
				style.SetStyleAttribute( "text-align", "center" );
				style.SetStyleAttribute( "vertical-align", "middle" );

				string color = string.Empty;
				if ( CurrentVisualStyle == VisualStyle.Office2003Blue ) color = "#7F9DB9";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Olive ) color = "#A3AD9C";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Silver ) color = "#A6A6C0";

				style.SetStyleAttribute( "border-left-color", string.Format( "{0} !important", color ) );

				style.SetStyleAttribute( "background-image", string.Format( "URL({0})",
					calendarCombo.Page.ClientScript.GetWebResourceUrl( typeof( CalendarCombo ), GetResourceName( "ResourcesArrowsBgR.gif" ) ) ) );
			}
			else if ( value == CalendarSchemeElement.DropDownButton )
			{
				style.SetStyleAttribute( "cursor", "pointer" );
				style.SetStyleAttribute( "textAlign", "center" );

				string color = string.Empty;
				if ( CurrentVisualStyle == VisualStyle.Office2003Blue ) color = "#7F9DB9";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Olive ) color = "#A3AD9C";
				else if ( CurrentVisualStyle == VisualStyle.Office2003Silver ) color = "#A6A6C0";

				style.SetStyleAttribute( "border-left-color", string.Format( "{0} !important", color ) );

				style.SetStyleAttribute( "background-image", string.Format( "URL({0})",
					calendarCombo.Page.ClientScript.GetWebResourceUrl( typeof( CalendarCombo ), GetResourceName( "ResourcesArrowsBgR.gif" ) ) ) );
			}
		}

		void InitializeSchemeStyles()
		{
			schemeStyles = new string[ Enum.GetNames( typeof( CalendarSchemeElement ) ).Length ];

			schemeStyles[ 0 ] = "";
			schemeStyles[ 1 ] = "Left";
			schemeStyles[ 2 ] = "Right";
			schemeStyles[ 3 ] = "Up";
			schemeStyles[ 4 ] = "Down";

			schemeStyles[ 5 ] = "DateEditor";
			schemeStyles[ 7 ] = "TodayButton";
			schemeStyles[ 6 ] = "CalendarMonths";
			schemeStyles[ 8 ] = "NoneButton";
			schemeStyles[ 9 ] = "DropDownButton";

			schemeStyles[ 10 ] = "Header";
			schemeStyles[ 11 ] = "WeekNumberHeader";
			schemeStyles[ 12 ] = "WeekNumber";
			schemeStyles[ 13 ] = "DayHeaders";

			schemeStyles[ 14 ] = "DayCurrentMonth";
			schemeStyles[ 15 ] = "DayAdjacentMonth";
			schemeStyles[ 16 ] = "DayInvalid";
		}
	}
}
