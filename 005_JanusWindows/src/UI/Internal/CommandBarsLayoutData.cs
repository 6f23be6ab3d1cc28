/*
 * Reads and writes the row positions of a manager's command bars as a layout collection. Writing
 * emits one CommandBarLayoutData entry for each bar in commandBars, named by the bar's Key.
 * Reading passes each entry's name to CommandBars.a and lets a CommandBarLayoutData for the
 * returned bar read that entry's value.
 */
using System.Collections;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.Internal
{
	internal class CommandBarsLayoutData : IJanusXmlLayoutsSupport
	{
		private UICommandManager commandManager;
		private ArrayList commandBars;
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		string IJanusXmlLayoutsSupport.CollectionElementName
		{
		    get { return null; }
		}

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return true;
			}
		}
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			for (int i = 0; i < reader.Count; i++)
			{
				PropertyValue propertyValue = reader[i];
				UICommandBar commandBar = this.commandManager.CommandBars.a(propertyValue.Name);
				// Entries for which CommandBars.a returns null are skipped, so unknown names do
				// not stop the load.
				if (commandBar != null)
				{
					CommandBarLayoutData layoutData = new CommandBarLayoutData(commandBar);
					propertyValue.DeserializeObject(layoutData);
				}
			}
		}
		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter info)
		{
			foreach (UICommandBar commandBar in this.commandBars)
			{
				CommandBarLayoutData value = new CommandBarLayoutData(commandBar);
				info.AddValue(commandBar.Key, value);
			}
		}
	}
}
