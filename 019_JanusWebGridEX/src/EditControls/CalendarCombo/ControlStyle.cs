/*
 * Holds the button colours of a calendar combo and its normal and hover CalendarFormatStyle
 * objects, and carries them across postbacks through view state. Colours live in a StateBag that
 * is created on demand. The two styles are also created on first access, or they are replaced when
 * the page parser hands in named child styles. Every lazy creator reads the shared _trackStyles
 * flag, so objects created after TrackViewState also track changes. SaveViewState and
 * LoadViewState use a three-slot array in a fixed order: colour bag, button style, hover style.
 */
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Janus.Web.GridEX.EditControls.CalendarCombo.Design;

namespace Janus.Web.GridEX.EditControls.CalendarCombo
{
   [ControlBuilder( typeof( ControlStyleControlBuilder ) ), PersistChildren( false ), ParseChildren( false )]
   public class ControlStyle : ICalendarComboOwner, IStateManager, IParserAccessor
   {
      /// <summary>
      /// Set only by the internal constructor. It must be non-null before GetButtonStyle,
      /// GetDropDownButtonStyle or the owner lookup are used, because they read it.
      /// </summary>
      internal CalendarCombo _calendarCombo;
      
      private StateBag _styles;
      private CalendarFormatStyle _buttonStyle;
      private CalendarFormatStyle _hotButtonStyle;
      private bool _trackStyles;

      /// <summary>
      /// Defaults returned when the bag holds no entry. The class never reassigns them, so they
      /// match the DefaultValue attributes on the properties.
      /// </summary>
      private Color _controlColor = SystemColors.Control;
      private Color _controlTextColor = SystemColors.ControlText;

      public ControlStyle()
      {}

      internal ControlStyle( CalendarCombo calendarCombo )
         : this()
      {
         _calendarCombo = calendarCombo;
      }

      private StateBag Styles
      {
         get
         {
            // The bag is created on demand so an untouched instance saves nothing. If tracking has
            // already begun, the new bag must start tracking at once, or changes made to it would
            // not be saved.
            if ( _styles == null )
            {
               _styles = new StateBag( false );
               
               if ( _trackStyles )
               {
                  ( ( IStateManager ) _styles ).TrackViewState();
               }
            }
            return _styles;
         }
      }

      [
      DefaultValue( typeof( Color ), "Control" ),
      Description( "Gets or sets a value specifying the background color of the buttons in the CalendarCombo and drop-down Calendar controls." ),
      NotifyParentProperty( true )
      ]
      public Color ControlColor
      {
         get
         {
            // A stored entry overrides the default. When no entry exists, the getter returns
            // _controlColor.
            object savedState = this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒬᓘᓕᓘᓛ" ) ];
            
            if ( savedState != null )
            {
               return ( Color ) savedState;
            }
            return _controlColor;
         }
         set
         {
            // Setting the default colour or Color.Empty stores null instead of a value, so the
            // getter falls back to the default. For example, assigning SystemColors.Control makes
            // the next read return _controlColor.
            if ( value == _controlColor || value.IsEmpty )
            {
               this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒬᓘᓕᓘᓛ" ) ] = null;
               return;
            }
            this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒬᓘᓕᓘᓛ" ) ] = value;
         }
      }

      [
      DefaultValue( typeof( Color ), "ControlText" ),
      Description( "Gets or sets a value specifying the foreground color of the buttons in the CalendarCombo and drop-down Calendar controls." ),
      NotifyParentProperty( true )
      ]
      public Color ControlTextColor
      {
         get
         {
            // Same override-or-default lookup as ControlColor, under its own key.
            object savedState = this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒽᓎᓡᓝᒬᓘᓕᓘᓛ" ) ];
            
            if ( savedState != null )
            {
               return ( Color ) savedState;
            }
            return _controlTextColor;
         }
         set
         {
            // As in ControlColor, the default or an empty colour clears the stored entry rather
            // than saving it.
            if ( value == _controlTextColor || value.IsEmpty )
            {
               this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒽᓎᓡᓝᒬᓘᓕᓘᓛ" ) ] = null;
               return;
            }
            this.Styles[ StringDecoder.Decode( "ᒬᓘᓗᓝᓛᓘᓕᒽᓎᓡᓝᒬᓘᓕᓘᓛ" ) ] = value;
         }
      }
      
      [
      Description( "Gets the CalendarFormatStyle used to draw the buttons in the control." ),
      NotifyParentProperty( true ),
      PersistenceMode( PersistenceMode.InnerProperty )
      ]
      public CalendarFormatStyle FormatStyle
      {
         get
         {
            if ( _buttonStyle == null )
            {
               // The lazily created button style is given this object as owner and the
               // ButtonFormatStyle definition. The hover style below is created with neither.
               _buttonStyle = new CalendarFormatStyle( this, DefinedCalendarFormatStyle.ButtonFormatStyle );
               
               if ( _trackStyles )
               {
                  ( ( IStateManager ) _buttonStyle ).TrackViewState();
               }
            }
            return _buttonStyle;
         }
      }

      [
      Description( "Gets the CalendarFormatStyle used to draw the buttons in the control when the mouse is over them." ),
      NotifyParentProperty( true ),
      PersistenceMode( PersistenceMode.InnerProperty )
      ]
      public CalendarFormatStyle HotFormatStyle
      {
         get
         {
            if ( _hotButtonStyle == null )
            {
               _hotButtonStyle = new CalendarFormatStyle();
               
               // Same tracking catch-up as the Styles bag, so hover settings made after tracking
               // starts are saved.
               if ( _trackStyles )
               {
                  ( ( IStateManager ) _hotButtonStyle ).TrackViewState();
               }
            }
            return _hotButtonStyle;
         }
      }

      internal CalendarFormatStyle GetDropDownButtonStyle()
      {
         // A new style is built on every call and never cached. The combo's ControlStyle is merged first,
         // so this object's FormatStyle is applied on top of the owning combo's ControlStyle.
         CalendarFormatStyle calendarFormatStyle = new CalendarFormatStyle( this, DefinedCalendarFormatStyle.DropDownButtonFormatStyle );
         calendarFormatStyle.MergeWith( _calendarCombo.ControlStyle );
         calendarFormatStyle.MergeWith( this.FormatStyle );
         return calendarFormatStyle;
      }

      internal CalendarFormatStyle GetButtonStyle()
      {
         // Follows the same inherit-then-merge order as GetDropDownButtonStyle and differs only in
         // the ButtonFormatStyle definition.
         CalendarFormatStyle calendarFormatStyle = new CalendarFormatStyle( this, DefinedCalendarFormatStyle.ButtonFormatStyle );
         calendarFormatStyle.MergeWith( _calendarCombo.ControlStyle );
         calendarFormatStyle.MergeWith( this.FormatStyle );
         return calendarFormatStyle;
      }

      #region ICalendarComboOwner Members

      CalendarCombo ICalendarComboOwner.CalendarCombo
      {
         get
         {
            // Returns null for an instance built with the public constructor.
            return _calendarCombo;
         }
      }

      #endregion    

      void IParserAccessor.AddParsedSubObject(object obj)
      {
         // Parsed child objects that are not CalendarFormatStyle are ignored without error.
         if (obj is CalendarFormatStyle)
         {
            this.AddFormatStyle((CalendarFormatStyle) obj);
         }
      }
      
      void AddFormatStyle(CalendarFormatStyle calendarFormatStyle)
      {
         // The parsed style's NamingProperty selects the slot. A match replaces any existing
         // button style with a new style that has no owner and has the parsed settings merged in.
         // A name that matches neither branch is dropped.
         if (calendarFormatStyle.NamingProperty == StringDecoder.Decode( "ᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ" ) )
         {
            _buttonStyle = new CalendarFormatStyle();
            _buttonStyle.MergeWith(calendarFormatStyle);
          
            // Tracking has to begin here because the field was assigned directly, bypassing the
            // lazy getter's check.
            if ( _trackStyles )
            {
               ( ( IStateManager ) _buttonStyle ).TrackViewState();
            }
            return;
         }
         
         // The second recognised name fills the hover style in the same way.
         if (calendarFormatStyle.NamingProperty == StringDecoder.Decode( "ᒱᓘᓝᒯᓘᓛᓖᓊᓝᒼᓝᓢᓕᓎ" ) )
         {
            _hotButtonStyle = new CalendarFormatStyle();
            _hotButtonStyle.MergeWith(calendarFormatStyle);
            
            if ( _trackStyles )
            {
               ( ( IStateManager ) _hotButtonStyle ).TrackViewState();
            }
         }
      }
                               
      void IStateManager.LoadViewState(object savedState)
      {
         if ( savedState == null )
         {
            // A null state means SaveViewState found nothing to save, so every setting keeps its
            // default.
            return;
         }

         // The slot order must match SaveViewState. Reading through the properties creates any
         // missing target first, so each restored slot has an object to load into.
         object[] state = ( object[] ) savedState;
         
         if ( state[0] != null )
         {
            ( ( IStateManager ) this.Styles ).LoadViewState( state[ 0 ] );
         }
         if ( state[1] != null )
         {
            ( ( IStateManager ) this.FormatStyle ).LoadViewState( state[ 1 ] );
         }
         if ( state[2] != null )
         {
            ( ( IStateManager ) this.HotFormatStyle ).LoadViewState( state[ 2 ] );
         }
      }

      object IStateManager.SaveViewState()
      {
         object[] state = new object[3];
        
         // Objects that were never created save null rather than being created just to save empty
         // state.
         state[0] = _styles == null ? null : ( ( IStateManager ) _styles ).SaveViewState();
         state[1] = _buttonStyle == null ? null : ( ( IStateManager ) _buttonStyle ).SaveViewState();
         state[2] = _hotButtonStyle == null ? null : ( ( IStateManager ) _hotButtonStyle ).SaveViewState();
      
         // If all three slots are null, the method returns null so nothing is stored for this
         // instance. Any single non-null slot causes the whole array to be returned.
         for ( int i = 0; i < state.Length; i++ )
         {
            if ( state[ i ] != null )
            {
               return state;
            }
         }
        
         return null;
      }

      bool IStateManager.IsTrackingViewState
      {
         get
         {
            // Reports the shared flag that the lazy creators also consult.
            return _trackStyles;
         }
      }

      void IStateManager.TrackViewState()
      {
         // The flag is set first so objects created later start tracking on creation. Objects that
         // already exist are switched on below.
         _trackStyles = true;
         
         if ( _styles != null )
         {
            ( ( IStateManager ) _styles ).TrackViewState();
         }
         if ( _buttonStyle != null )
         {
            ( ( IStateManager ) _buttonStyle ).TrackViewState();
         }
         if ( _hotButtonStyle != null )
         {
            ( ( IStateManager ) _hotButtonStyle ).TrackViewState();
         }
      }
   }
}
