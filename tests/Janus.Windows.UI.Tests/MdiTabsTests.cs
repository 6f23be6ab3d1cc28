using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Xunit;

namespace Janus.Windows.UI.Tests
{
	// The panel manager's tabbed MDI shows a tab per MDI child and activates the child whose tab is
	// clicked.
	public class MdiTabsTests
	{
		private static UIMdiTabGroup FindTabGroup(Form form)
		{
			foreach (Control c in form.Controls)
			{
				if (c is UIMdiTabGroup)
					return (UIMdiTabGroup)c;
			}
			return null;
		}

		private static Form AddChild(Form parent, string title)
		{
			Form child = new Form();
			child.Text = title;
			child.MdiParent = parent;
			child.Show();
			Application.DoEvents();
			return child;
		}

		private static void Click(Control control, Point point)
		{
			MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
			onMouseDown.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
		}

		[Fact]
		public void EachMdiChildGetsATabAndAClickOnATabActivatesItsForm()
		{
			using (Form form = new Form())
			using (UIPanelManager manager = new UIPanelManager())
			{
				form.IsMdiContainer = true;
				form.ClientSize = new Size(640, 480);
				manager.ContainerControl = form;
				manager.TabbedMdi = true;
				form.Show();
				Form report = AddChild(form, "Report");
				Form notes = AddChild(form, "Notes");

				UIMdiTabGroup group = FindTabGroup(form);
				Assert.NotNull(group);
				Assert.Equal(2, group.TabCount);
				Assert.Same(notes, group.SelectedForm);

				// The first tab is the report's: a click on it brings the report to the front.
				// The strip's accessible children: the two tabs, then the strip's close button.
				AccessibleObject strip = group.AccessibilityObject;
				Assert.Equal(3, strip.GetChildCount());
				Assert.Equal(AccessibleRole.PageTab, strip.GetChild(0).Role);
				Assert.Equal(AccessibleRole.PageTab, strip.GetChild(1).Role);
				Assert.Equal(AccessibleRole.PushButton, strip.GetChild(2).Role);
				Rectangle firstTab = strip.GetChild(0).Bounds;
				Click(group, group.PointToClient(new Point(firstTab.X + firstTab.Width / 2, firstTab.Y + firstTab.Height / 2)));
				Application.DoEvents();
				Assert.Same(report, group.SelectedForm);
				Assert.Same(report, form.ActiveMdiChild);

				// Closing a form takes its tab away; turning tabbed MDI off removes the tab groups.
				report.Close();
				Application.DoEvents();
				Assert.Equal(1, group.TabCount);
				manager.TabbedMdi = false;
				Application.DoEvents();
				Assert.Null(FindTabGroup(form));
			}
		}
	}
}
