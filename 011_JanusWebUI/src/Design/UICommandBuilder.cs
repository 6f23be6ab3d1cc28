/*
 * Subclasses FilteredPropertiesBuilder and, after the base entries, adds CommandBars, Command, PopupSettings and
 * StateStyles with their types to the inherited filteredProperties table.
 */
using System.Windows.Forms;

using Janus.Web.UI ;
using Janus.Web.UI.CommandBars;

namespace Janus.Web.UI.Design
{
	internal class UICommandBuilder : FilteredPropertiesBuilder
	{
		public UICommandBuilder( )
		{
		}

		protected override void FillFilteredProperties( )
		{
			base.FillFilteredProperties( ) ;

			// CommandBars is registered as DesignTimeCommandContainer when InDesigner is true, otherwise as
			// UICommandContainer.
			if ( InDesigner )
				filteredProperties.Add( "CommandBars" , typeof( Janus.Web.UI.CommandBars.DesignTimeCommandContainer ) ) ;
			else
				filteredProperties.Add( "CommandBars" , typeof( Janus.Web.UI.CommandBars.UICommandContainer ) ) ;

			filteredProperties.Add( "Command" , typeof( Janus.Web.UI.CommandBars.UICommand ) ) ;
			filteredProperties.Add( "PopupSettings" , typeof( Janus.Web.UI.CommandBars.UIPopupSettings ) ) ;
			filteredProperties.Add( "StateStyles" , typeof( UIStateStyles ) ) ;
		}
	}
}
