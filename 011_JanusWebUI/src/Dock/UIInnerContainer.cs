/*
 * Content container of a UIPanel: the panel
 * instantiates its InnerContainerTemplate or loads its user control into it and adds it to the panel
 * manager's controls; parsed from markup, it carries the template the panel takes.
 * UIInnerContainerDesigner is the same container as the builder maps it in the designer.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Janus.Web.UI.Dock
{
	[ToolboxItem(false)]
	public class UIInnerContainer : Control, INamingContainer
	{
		private UIPanel panel;
		private ITemplate innerContainerTemplate;

		public UIInnerContainer()
		{
		}

		internal UIInnerContainer(UIPanel panel) : this()
		{
			this.panel = panel;
		}

		/// <summary>
		/// The panel whose content this container holds; null for a container parsed from markup.
		/// </summary>
		[Browsable(false)]
		public UIPanel Panel
		{
			get
			{
				return this.panel;
			}
		}

		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(UIInnerContainer))]
		public ITemplate InnerContainerTemplate
		{
			get
			{
				return this.innerContainerTemplate;
			}
			set
			{
				this.innerContainerTemplate = value;
			}
		}
	}

	[ToolboxItem(false)]
	public class UIInnerContainerDesigner : UIInnerContainer
	{
	}
}
