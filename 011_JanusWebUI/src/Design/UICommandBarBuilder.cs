/*
 * Subclasses FilteredPropertiesBuilder and adds StateStyles and Command, with their types, to the inherited
 * filteredProperties table.
 */
namespace Janus.Web.UI.Design
{
	internal class UICommandBarBuilder : FilteredPropertiesBuilder
	{
		public UICommandBarBuilder( ) : base( )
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
