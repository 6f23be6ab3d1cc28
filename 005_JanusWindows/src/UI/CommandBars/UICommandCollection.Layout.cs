using System.Collections;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.UI.CommandBars
{
	// A command's children brought in line with a saved layout: those the layout does not name go, the
	// others take the layout's order; and the children's own settings reset with their parent's.
	public partial class UICommandCollection
	{
		// The Name of each child entry in a saved layout, in saved order ($id and $ref are bookkeeping).
		private static ArrayList GetLayoutNames(PropertyValue layout)
		{
			ArrayList names = new ArrayList();
			JanusLayoutReader reader = layout.GetLayoutReader();
			if (reader == null)
				return names;
			for (int i = 0; i < reader.Count; i++)
			{
				PropertyValue entry = reader[i];
				if (entry.Name == "$id" || entry.Name == "$ref")
					continue;
				names.Add((string)JanusLayoutReader.GetPropertyValue(entry.GetLayoutReader(), "Name", typeof(string), ""));
			}
			return names;
		}

		internal void RemoveNotInLayout(PropertyValue layout)
		{
			ArrayList names = GetLayoutNames(layout);
			for (int i = this.List.Count - 1; i >= 0; i--)
			{
				UICommand command = (UICommand)this.List[i];
				if (!names.Contains(command.Name))
					this.Remove(command);
			}
		}

		internal void SortByLayout(PropertyValue layout)
		{
			ArrayList names = GetLayoutNames(layout);
			UICommand[] commands = new UICommand[this.InnerList.Count];
			this.InnerList.CopyTo(commands);
			int[] order = new int[commands.Length];
			for (int i = 0; i < commands.Length; i++)
				order[i] = names.IndexOf(commands[i].Name);
			System.Array.Sort(order, commands);
			this.InnerList.Clear();
			this.InnerList.AddRange(commands);
			RecalcIndex();
		}

		internal void ResetState()
		{
			foreach (UICommand command in this.List)
				command.Reset();
		}
	}
}
