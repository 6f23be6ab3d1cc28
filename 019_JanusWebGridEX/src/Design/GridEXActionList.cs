/*
 * Supplies the designer's smart-tag menu: GetSortedActionItems lists five commands by method name,
 * and each public method only forwards to the matching GridEXDesigner method.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;

namespace Janus.Web.GridEX.Design
{
	public class GridEXActionList : DesignerActionList
	{
		private GridEXDesigner designer;

		/// <summary>
		/// The base list is bound to the designer's component, so a null designer throws here
		/// before the field is set.
		/// </summary>
		public GridEXActionList(GridEXDesigner designer): base (designer.Component)
		{
			this.designer = designer;
		}

		public void OnGridEXDesigner()
		{
			designer.OnGridEXDesigner();
		}


		public void OnRetrieveStructure()
		{
			designer.OnRetrieveStructure();
		}

		public void OnRetrieveHierarchicalStructure()
		{
			designer.OnRetrieveHierarchicalStructure();
		}

		public void OnResetDefaults()
		{
			designer.OnResetDefaults();
		}
	
		public void OnAbout()
		{			
			designer.OnAbout();
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			// Method names are passed as strings and resolved by reflection, so renaming a
			// forwarding method without updating its string breaks that command.
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			
			// The trailing true also exposes each command as a designer verb.
			items.Add(new DesignerActionMethodItem(this, "OnGridEXDesigner", a.asl("ᒰᓛᓒᓍᒮᓁᒉᒭᓎᓜᓒᓐᓗᓎᓛ"), a.asl("ᒪᓌᓝᓒᓘᓗ") , true));
			items.Add(new DesignerActionMethodItem(this, "OnRetrieveStructure", a.asl("ᒻᓎᓝᓛᓒᓎᓟᓎᒉᒼᓝᓛᓞᓌᓝᓞᓛᓎ"), a.asl("ᒪᓌᓝᓒᓘᓗ") , true));
			items.Add(new DesignerActionMethodItem(this, "OnRetrieveHierarchicalStructure", a.asl("ᒻᓎᓝᓛᓒᓎᓟᓎᒉᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕᒉᒼᓝᓛᓞᓌᓝᓞᓛᓎ"), a.asl("ᒪᓌᓝᓒᓘᓗ") , true));
			items.Add(new DesignerActionMethodItem(this, "OnResetDefaults", a.asl("ᒻᓎᓜᓎᓝᒉᒭᓎᓏᓊᓞᓕᓝᓜ"), a.asl("ᒪᓌᓝᓒᓘᓗ") , true));
			items.Add(new DesignerActionMethodItem(this, "OnAbout",  "About", a.asl("ᒲᓗᓏᓘ") , true));

			return items;
		}
	}

}
