/*
 * Supplies the design-time smart-tag menu for the panel manager designer. Each entry names a
 * public method of this list by string, and each of those methods forwards to the matching method
 * on the designer given to the constructor.
 */
namespace Janus.Web.UI.Design
{
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	using System.Windows.Forms.Design.Behavior;
	using System.Windows.Forms.ComponentModel;

	public class UIPanelActionList : DesignerActionList
	{
		private UIPanelManagerDesigner _FPDesigner;
		public UIPanelActionList(UIPanelManagerDesigner designer) : base(designer.Component)
		{
			this._FPDesigner = designer;
		}

		public override DesignerActionItemCollection GetSortedActionItems()
		{
			DesignerActionItemCollection items = new DesignerActionItemCollection();
			// The action items bind by method name, so renaming OnDesigner, OnAddPanelWizard or
			// OnAbout silently breaks the entry. The final argument also makes "Visual Editor..."
			// and "About..." appear as designer verbs, while the wizard appears only in the
			// smart-tag panel.
			items.Add(new DesignerActionMethodItem(this, "OnDesigner", "Visual Editor...", "VisualEditor", true));
			items.Add(new DesignerActionMethodItem(this, "OnAddPanelWizard", "Add panel wizard...", "VisualEditor", false));
			items.Add(new DesignerActionMethodItem(this, "OnAbout", "About...", "General", true));
			return items;
		}
		public void OnDesigner()
		{
			this._FPDesigner.OnDesigner();;
		}
		public void OnAddPanelWizard()
		{
			this._FPDesigner.OnAddPanelWizard();
		}
		public void OnAbout()
		{
			this._FPDesigner.OnAbout();
		}
	}
}
