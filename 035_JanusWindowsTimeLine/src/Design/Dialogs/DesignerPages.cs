/*
 * The designer's pages and dialogs that show the TimeLine's settings: DataSourcePage lists the
 * data settings, GeneralPage all the others, both in a property grid; AboutDialog names the
 * assembly and its version.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.TimeLine.Design.Designer;

namespace Janus.Windows.TimeLine.Design.Dialogs
{
	/// <summary>
	/// A designer page that edits the TimeLine's properties of some categories in a property grid.
	/// </summary>
	internal class PropertiesPage : UserControl, IPropertyPage
	{
		private readonly PropertyGrid grid = new PropertyGrid();
		private TimeLine timeLine;
		private readonly string[] categories;

		internal PropertiesPage(params string[] categories)
		{
			this.categories = categories;
			grid.Dock = DockStyle.Fill;
			grid.ToolbarVisible = false;
			grid.HelpVisible = true;
			if (categories.Length > 0)
			{
				Attribute[] attributes = new Attribute[categories.Length];
				for (int i = 0; i < categories.Length; i++)
					attributes[i] = new CategoryAttribute(categories[i]);
				grid.BrowsableAttributes = new AttributeCollection(attributes);
			}
			Controls.Add(grid);
		}

		public TimeLine TimeLine
		{
			get { return timeLine; }
			set
			{
				timeLine = value;
				grid.SelectedObject = value;
			}
		}

		public bool CommitChanges()
		{
			return true;
		}

		public event EventHandler SelectTab;

		protected void OnSelectTab(EventArgs e)
		{
			if (SelectTab != null)
				SelectTab(this, e);
		}

		public void Unload()
		{
			grid.SelectedObject = null;
		}

		internal PropertyGrid Grid
		{
			get { return grid; }
		}
	}

	/// <summary>
	/// The data settings: data source, data member and the members the items read.
	/// </summary>
	internal class DataSourcePage : PropertiesPage
	{
		internal DataSourcePage() : base("Data")
		{
		}
	}

	/// <summary>
	/// Every other setting of the TimeLine.
	/// </summary>
	internal class GeneralPage : PropertiesPage
	{
		internal GeneralPage() : base()
		{
		}
	}

	/// <summary>
	/// Shows the name and version of the TimeLine assembly.
	/// </summary>
	internal class AboutDialog : Form
	{
		private readonly Label text = new Label();
		private readonly Button okButton = new Button();

		internal AboutDialog()
		{
			Assembly assembly = typeof(TimeLine).Assembly;
			this.Text = "About TimeLine";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ClientSize = new Size(320, 110);
			text.Location = new Point(12, 12);
			text.Size = new Size(296, 56);
			text.Text = assembly.GetName().Name + "\nVersion " + assembly.GetName().Version;
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(233, 76);
			this.AcceptButton = okButton;
			this.CancelButton = okButton;
			this.Controls.Add(text);
			this.Controls.Add(okButton);
		}

		// Shows the dialog for the given TimeLine until the user closes it.
		internal void Show(TimeLine timeLine)
		{
			this.ShowDialog(timeLine != null ? timeLine.FindForm() : null);
		}
	}
}
