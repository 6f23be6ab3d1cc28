using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;
using Xunit;
using static Janus.Windows.Ribbon.Tests.UserInput;

// The tests give real input to windows on one X display: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.Ribbon.Tests
{
	public class RibbonMoreTests
	{
		// Runs the steps on the dialog that open shows over the given one, once it is up (the dialog runs its own
		// message loop).
		private static void OnDialog(Action open, Action<Form> steps, Form over = null)
		{
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && f != over);
				if (dialog == null)
					return;
				timer.Stop();
				Pump();
				steps(dialog);
			};
			timer.Start();
			open();
			timer.Dispose();
		}

		private static Control Find(Control parent, Func<Control, bool> match)
		{
			foreach (Control child in parent.Controls)
			{
				Control found = match(child) ? child : Find(child, match);
				if (found != null)
					return found;
			}
			return null;
		}

		// Job 9: the ribbon designer lists the ribbon's tabs; on the Tabs page, New adds a tab, which OK keeps
		// without asking whether to save the changes.
		[Fact]
		public void RibbonDesignerAddsATab()
		{
			Ribbon ribbon = new Ribbon();
			RibbonTab home = new RibbonTab("Home");
			ribbon.Tabs.Add(home);
			using (Form form = new Form())
			{
				ribbon.Dock = DockStyle.Top;
				form.Controls.Add(ribbon);
				form.Show();
				Pump();
				DialogResult result = DialogResult.None;
				bool asked = false;
				OnDialog(delegate { result = DesignHelper.ShowRibbonDesigner(ribbon); }, delegate(Form dialog)
				{
					TreeView tree = (TreeView)Find(dialog, c => c is TreeView);
					Assert.Same(home, tree.Nodes[0].Nodes[0].Nodes[0].Tag);
					Click(tree, tree.Nodes[0].Nodes[0].Bounds);
					ToolStrip tools = (ToolStrip)Find(dialog, c => c is ToolStrip && c.Name == "toolBar1");
					Click(tools, tools.Items[0].Bounds);
					Button ok = (Button)Find(dialog, c => c.Text == "OK");
					Point at = ok.PointToScreen(new Point(40, 12));
					OnDialog(delegate { XDo("mousemove --sync " + at.X + " " + at.Y + " click 1"); }, delegate(Form box) { asked = true; Click(box, Find(box, c => c.Text == "Yes").Bounds); }, dialog);
				});
				Assert.False(asked);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(2, ribbon.Tabs.Count);
			}
		}

		// A contextual tab's Controls and a layout's Tag, edited by their buttons in a PropertyGrid, open dialogs that are
		// disposed once closed by their buttons (left to the finalizer, Mono could dispose one at exit and abort the process).
		[Fact]
		public void EditorsOpenedFromAPropertyGridAreDisposedOnceClosed()
		{
			Ribbon ribbon = new Ribbon();
			RibbonContextualTab picture = new RibbonContextualTab("Picture Tools");
			ribbon.ContextualTabs.Add(picture);
			using (Form form = new Form())
			{
				form.ClientSize = new Size(400, 500);
				ribbon.Dock = DockStyle.Top;
				PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
				form.Controls.Add(grid);
				form.Controls.Add(ribbon);
				form.Show();
				Pump();
				Assert.True(EditInGrid(grid, picture, "Controls", "OK").IsDisposed);
				Assert.True(EditInGrid(grid, ribbon.GetLayout(), "Tag", "Cancel").IsDisposed);
			}
		}

		// Clicks the button of the object's property in the grid, then the button of the dialog it opens; returns the dialog.
		private static Form EditInGrid(PropertyGrid grid, object selected, string property, string button)
		{
			grid.SelectedObject = selected;
			foreach (GridItem category in grid.SelectedGridItem.Parent.Parent.GridItems)
				foreach (GridItem item in category.GridItems)
					if (item.Label == property)
						grid.SelectedGridItem = item;
			Pump();
			Form editor = null;
			Control edit = Find(grid, c => c is Button && c.Visible);
			OnDialog(delegate { Click(edit, edit.ClientRectangle); }, delegate(Form dialog)
			{
				editor = dialog;
				Control close = Find(dialog, c => c is Button && c.Text == button);
				Click(close, close.ClientRectangle);
			}, grid.FindForm());
			return editor;
		}
	}
}
