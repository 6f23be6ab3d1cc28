/*
 * Template container of a custom command:
 * the command instantiates its CommandTemplate into it and adds it to the command manager's controls;
 * parsed from markup (the CommandBars child of UICommandBuilder), it carries the template the command takes.
 */
using System.ComponentModel;
using System.Web.UI;

namespace Janus.Web.UI.CommandBars
{
	[ToolboxItem(false)]
	public class UICommandContainer : Control, INamingContainer
	{
		private UICommand command;
		private ITemplate commandTemplate;

		public UICommandContainer()
		{
		}

		internal UICommandContainer(UICommand command) : this()
		{
			this.command = command;
		}

		[Browsable(false)]
		public UICommand Command
		{
			get
			{
				return this.command;
			}
		}

		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(UICommandContainer))]
		public ITemplate CommandTemplate
		{
			get
			{
				return this.commandTemplate;
			}
			set
			{
				this.commandTemplate = value;
			}
		}
	}
}
