/*
 * Resolves the types of child tags nested in page navigator settings by mapping tag names to types
 * through a filtered property table. A SampleRow or JanusRow tag records a pending pager position.
 * A page navigator panel then gets a PagerPosition attribute, Top or Bottom, unless it already has
 * one, while any other resolved child type clears the pending value. The row template type
 * registered in the table depends on designer mode.
 */
using System;
using System.Collections;
namespace Janus.Web.GridEX.Design
{
	internal class PageNavigatorSettingsControlBuilder : FilteredPropertiesBuilder
	{
		/// <summary>
		/// -1 means no position is pending; 1 comes from a SampleRow tag and 0 from a JanusRow tag.
		/// </summary>
		int navigatorPosition = -1;
		internal PageNavigatorSettingsControlBuilder()
		{
		}

		public override Type GetChildControlType( string tagName, IDictionary attribs )
		{
			if ( string.Compare( tagName, "GridEX:SampleRow", true ) == 0 )
			{
				navigatorPosition = 1;
			}
			else if ( string.Compare( tagName, "GridEX:JanusRow", true ) == 0 )
			{
				navigatorPosition = 0;
			}

			// FindProperty takes tagName by ref, so the base builder receives the name as
			// FindProperty left it.
			Type controlType = FindProperty( ref tagName );
			if ( controlType != null )
			{
				if ( typeof( GridEXPageNavigatorPanel ).IsAssignableFrom( controlType ) )
				{
					if ( !attribs.Contains( "PagerPosition" ) && navigatorPosition != -1 )
					{
						attribs.Add( "PagerPosition", navigatorPosition == 1 ? "Top" : "Bottom" );
					}
				}
				else if ( navigatorPosition != -1 )
				{
					// Clearing here keeps a position from one tag from reaching a later, unrelated
					// panel.
					navigatorPosition = -1;
				}
			}
			else
			{
				controlType = base.GetChildControlType( tagName, attribs );
			}
			return controlType;
		}

		protected override void FillFilteredProperties()
		{
			filteredProperties.Add( "gridEXRowPositionCollectionJ", typeof( Janus.Web.Common.JanusItem ) );
			filteredProperties.Add( "PageNavigatorEmptyPanelJ", typeof( GridEXPageNavigatorEmptyPanel ) );
			filteredProperties.Add( "PageNavigatorItemCountPanelJ", typeof( GridEXPageNavigatorItemCountPanel ) );
			filteredProperties.Add( "PageNavigatorNextBlockPanelJ", typeof( GridEXPageNavigatorNextBlockPanel ) );
			filteredProperties.Add( "PageNavigatorNextPagePanelJ", typeof( GridEXPageNavigatorNextPagePanel ) );
			filteredProperties.Add( "PageNavigatorPageSelectorDropDownPanelJ", typeof( GridEXPageNavigatorPageSelectorDropDownPanel ) );
			filteredProperties.Add( "PageNavigatorPageSizeSelectorDropDownPanelJ", typeof( GridEXPageNavigatorPageSizeSelectorDropDownPanel ) );
			filteredProperties.Add( "PageNavigatorPreviousBlockPanelJ", typeof( GridEXPageNavigatorPreviousBlockPanel ) );
			filteredProperties.Add( "PageNavigatorPreviousPagePanelJ", typeof( GridEXPageNavigatorPreviousPagePanel ) );
			filteredProperties.Add( "PageNavigatorTemplatePanelJ", typeof( GridEXPageNavigatorTemplatePanel ) );
			filteredProperties.Add( "PageSelectorSliderPanelJ", typeof( GridEXPageNavigatorPageSelectorSliderPanel ) );

			if ( this.InDesigner )
			{
				filteredProperties.Add( "JanusRowJ", typeof( DesignTimeTemplateContent ) );
			}
			else
			{
				filteredProperties.Add( "JanusRowJ", typeof( GridEXPageNavigatorTemplate ) );
			}
		}
	}
}
