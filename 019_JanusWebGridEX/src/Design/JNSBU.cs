using System;
using System.Collections;
namespace Janus.Web.GridEX.Design
{
	internal class JNSBU : FilteredPropertiesBuilder
	{
		int navigatorPosition = -1;
		internal JNSBU()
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

			Type controlType = FindProperty( ref tagName );
			if ( controlType != null )
			{
				if ( typeof( GridEXPageNavigatorPanel ).IsAssignableFrom( controlType ) )
				{
					if ( !attribs.Contains( "Position" ) )
					{
						attribs.Add( "Position", navigatorPosition.ToString() );
					}
				}
				else if ( navigatorPosition != -1 )
				{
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
			tags.Add( "gridEXRowPositionCollectionJ", typeof( Janus.Web.Common.JanusItem ) );
			tags.Add( "PageNavigatorEmptyPanelJ", typeof( GridEXPageNavigatorEmptyPanel ) );
			tags.Add( "PageNavigatorItemCountPanelJ", typeof( GridEXPageNavigatorItemCountPanel ) );
			tags.Add( "PageNavigatorNextBlockPanelJ", typeof( GridEXPageNavigatorNextBlockPanel ) );
			tags.Add( "PageNavigatorNextPagePanelJ", typeof( GridEXPageNavigatorNextPagePanel ) );
			tags.Add( "PageNavigatorPageSelectorDropDownPanelJ", typeof( GridEXPageNavigatorPageSelectorDropDownPanel ) );
			tags.Add( "PageNavigatorPageSizeSelectorDropDownPanelJ", typeof( GridEXPageNavigatorPageSizeSelectorDropDownPanel ) );
			tags.Add( "PageNavigatorPreviousBlockPanelJ", typeof( GridEXPageNavigatorPreviousBlockPanel ) );
			tags.Add( "PageNavigatorPreviousPagePanelJ", typeof( GridEXPageNavigatorPreviousPagePanel ) );
			tags.Add( "PageNavigatorTemplatePanelJ", typeof( GridEXPageNavigatorTemplatePanel ) );
			tags.Add( "PageSelectorSliderPanelJ", typeof( GridEXPageNavigatorPageSelectorSliderPanel ) );

			if ( this.InDesigner )
			{
				tags.Add( "JanusRowJ", typeof( JNSN ) );
			}
			else
			{
				tags.Add( "JanusRowJ", typeof( GridEXPageNavigatorTemplate ) );
			}
		}
	}
}
