using System;
using System.Drawing;
using System.Windows.Forms;

namespace Janus.Windows.Tests
{
	// Shared by the UI, Ribbon, TimeLine, ExplorerBar and ButtonBar tests (their projects compile this file too).
	internal static class PropertyGridEditor
	{
		// Clicks the button of the object's property in a PropertyGrid, as the examples' grids open their editors, and runs the
		// steps on the editor it opens (see OnEditor); returns the editor once it is closed.
		internal static Form EditInPropertyGrid(object selected, string property, string editorType, params Func<Form, bool>[] steps)
		{
			using (Form host = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(600, 0), ClientSize = new Size(400, 600) })
			{
				PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = selected };
				host.Controls.Add(grid);
				host.Show();
				GridItem root = grid.SelectedGridItem;
				while (root.Parent != null)
					root = root.Parent;
				grid.SelectedGridItem = FindGridItem(root, property);
				Until(() => FindButton(grid, b => b.Visible) != null);
				return OnEditor(editorType, () => XClick(FindButton(grid, b => b.Visible)), steps);
			}
		}

		// Runs open, which shows the editor of the type, and the steps on the editor once it shows: one a timer tick, each
		// until it returns true (a step clicks once the editor shows the previous one's effect). An editor that does not
		// follow is closed after thirty seconds. Returns the editor once the steps are done and it is hidden.
		internal static Form OnEditor(string editorType, Action open, params Func<Form, bool>[] steps)
		{
			Form editor = null;
			int step = 0;
			DateTime end = DateTime.Now.AddSeconds(30);
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					foreach (Form shown in Application.OpenForms)
						if (shown.GetType().Name == editorType && shown.Visible)
							editor = shown;
					if (editor == null || editor.IsDisposed || step == steps.Length)
						return;
					if (DateTime.Now > end)
						editor.Close();
					else if (steps[step](editor))
						step++;
				};
				timer.Start();
				open();
				Until(() => step == steps.Length && !editor.Visible);
			}
			return editor;
		}

		internal static GridItem FindGridItem(GridItem parent, string label)
		{
			foreach (GridItem child in parent.GridItems)
			{
				GridItem found = child.Label == label ? child : FindGridItem(child, label);
				if (found != null)
					return found;
			}
			return null;
		}

		internal static Button FindButton(Control parent, Func<Button, bool> match)
		{
			foreach (Control child in parent.Controls)
			{
				Button found = child is Button && match((Button)child) ? (Button)child : FindButton(child, match);
				if (found != null)
					return found;
			}
			return null;
		}

		internal static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(owner);
		}

		// A real click through the X server (xdotool) at the point, or the centre, of the control, left to the window's
		// message loop; true, for a step of OnEditor.
		internal static bool XClick(Control control, Point? p = null)
		{
			Point at = control.PointToScreen(p ?? new Point(control.Width / 2, control.Height / 2));
			System.Diagnostics.Process.Start("xdotool", "mousemove " + at.X + " " + at.Y + " click 1").Dispose();
			return true;
		}

		// Takes the messages until the condition holds, for at most twenty seconds (a loaded machine is slow).
		internal static void Until(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(20);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}
	}
}
