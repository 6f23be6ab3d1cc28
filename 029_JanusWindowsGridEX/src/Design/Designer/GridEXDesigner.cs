using System.Windows.Forms;

namespace Janus.Windows.GridEX.Design.Designer
{
	/// <summary>
	/// A designer panel for a grid's collections (columns, groups, sort keys and the like): it shows the
	/// collection page JNSFC for the object it is given and commits the page's changes.
	/// </summary>
	internal class GridEXDesigner : UserControl
	{
		private readonly JNSFC page = new JNSFC();

		internal GridEXDesigner()
		{
			this.page.Dock = DockStyle.Fill;
			this.Controls.Add(this.page);
		}

		/// <summary>
		/// Gets or sets the collection the panel edits.
		/// </summary>
		internal object SelectedObject
		{
			get { return ((IDesignerPage)this.page).SelectedObject; }
			set { ((IDesignerPage)this.page).SelectedObject = value; }
		}

		/// <summary>
		/// Writes the panel's changes to the collection; false when they are not valid.
		/// </summary>
		internal bool CommitChanges()
		{
			return ((IDesignerPage)this.page).CommitChanges();
		}
	}
}
