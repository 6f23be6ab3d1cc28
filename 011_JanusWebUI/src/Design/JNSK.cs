/*
 * Subclasses JNSG and adds StateStyles and Command, with their types, to the inherited
 * filteredProperties table.
 */
namespace Janus.Web.UI.Design
{
	internal class JNSK : JNSG
	{
		public JNSK( ) : base( )
		{
		}

		protected override void FillFilteredProperties( )
		{
			//hide
			filteredProperties.Add( "StateStyles" , typeof( UIStateStyles ) ) ;
			filteredProperties.Add( "Command" , typeof( Janus.Web.UI.CommandBars.UICommand ) ) ;
		}
	}
}
