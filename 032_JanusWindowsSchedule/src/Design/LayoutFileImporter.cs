using System;
using System.IO;
using System.Windows.Forms;

namespace Janus.Windows.Schedule.Design
{
	/// <summary>
	/// Imports into a schedule at design time the settings and layouts of a layout file the user
	/// picks.
	/// </summary>
	internal class LayoutFileImporter
	{
		internal void Import(Schedule schedule)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Filter = "Layout files (*.xml)|*.xml|All files (*.*)|*.*";
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				using (Stream stream = File.OpenRead(dialog.FileName))
				{
					schedule.LoadLayoutFile(stream);
				}
			}
		}
	}
}
