/*
 * Holds one of a JNSI item, a command or a ribbon tab, chosen by constructor; the other fields
 * stay null, and the tab has no getter.
 */
namespace Janus.Windows.Ribbon
{
	internal class JNSCZ
	{
		private JNSI item;
		private CommandBase command;
		private RibbonTab tab;

		public JNSCZ(JNSI item)
		{
			this.item = item;
		}

		public JNSCZ(CommandBase command)
		{
			this.command = command;
		}

		public JNSCZ(RibbonTab tab)
		{
			this.tab = tab;
		}

		public CommandBase Command
		{
			get
			{
				return this.command;
			}
		}

		public JNSI Item
		{
			get
			{
				return this.item;
			}
		}
	}
}
