using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.Dock;
using Xunit;

namespace Janus.Windows.UI.Tests
{
	// Docking as designer-generated form code builds it: the panels are added, then their docked and floating areas
	// are given between BeginPanelInfo and EndPanelInfo.
	public class DesignerLayoutTests
	{
		[Fact]
		public void DesignerCodeDocksTheGroupWithItsStyleAndPanels()
		{
			using (Form form = new Form())
			using (UIPanelManager manager = new UIPanelManager())
			{
				form.ClientSize = new Size(500, 300);
				UIPanelGroup group = new UIPanelGroup();
				UIPanel first = new UIPanel();
				UIPanel second = new UIPanel();
				manager.ContainerControl = form;
				group.Id = new Guid("cc0728e6-69ce-4cd2-aa94-a3be5cc378ef");
				first.Id = new Guid("f709ac14-8650-4668-b0f9-6db44729fbd8");
				group.Panels.Add(first);
				second.Id = new Guid("7ec592dd-8bfb-4901-aad3-200718a60b70");
				group.Panels.Add(second);
				manager.Panels.Add(group);
				manager.BeginPanelInfo();
				manager.AddDockPanelInfo(group.Id, PanelGroupStyle.HorizontalTiles, PanelDockStyle.Fill, false, new Size(482, 264), true);
				manager.AddDockPanelInfo(first.Id, group.Id, 140, true);
				manager.AddDockPanelInfo(second.Id, group.Id, 120, true);
				manager.AddFloatingPanelInfo(first.Id, new Point(-1, -1), new Size(-1, -1), false);
				manager.AddFloatingPanelInfo(second.Id, new Point(-1, -1), new Size(-1, -1), false);
				manager.EndPanelInfo();
				form.Show();
				Application.DoEvents();

				Assert.Equal(PanelGroupStyle.HorizontalTiles, group.GroupStyle);
				Assert.Equal(PanelDockStyle.Fill, group.DockStyle);
				Assert.Same(group, first.Parent);
				Assert.Same(group, second.Parent);
				Assert.True(first.Visible && second.Visible);
				// An unset floating size falls back to the default.
				Assert.Equal(new Size(200, 200), first.FloatingSize);
			}
		}
	}
}
