using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.ExplorerBar;
using Xunit;
using static Janus.Windows.Tests.PropertyGridEditor;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.ExplorerBar.Tests
{
	/// <summary>
	/// An ExplorerBar whose mouse handlers the tests call as the window would.
	/// </summary>
	public class TestBar : ExplorerBar
	{
		public void Key(Keys key)
		{
			this.OnKeyDown(new KeyEventArgs(key));
		}

		public bool Dialog(Keys key)
		{
			return this.ProcessDialogKey(key);
		}

		public void Click(Point p)
		{
			this.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		/// <summary>
		/// The bar as its paint handler draws it.
		/// </summary>
		public Bitmap Snapshot()
		{
			Bitmap picture = new Bitmap(this.Width, this.Height);
			using (Graphics g = Graphics.FromImage(picture))
				this.OnPaint(new PaintEventArgs(g, this.ClientRectangle));
			return picture;
		}
	}

	public static class BarFixture
	{
		/// <summary>
		/// Set when the licence notice was shown; it is closed with its OK button, as a user closes it.
		/// </summary>
		public static bool NoticeShown;
		private static Timer closer;

		public static TestBar Create(Form form, int groups, int itemsPerGroup, int height = 300)
		{
			if (closer == null)
			{
				closer = new Timer { Interval = 200 };
				closer.Tick += (s, e) =>
				{
					List<Form> open = new List<Form>();
					foreach (Form f in Application.OpenForms)
						open.Add(f);
					foreach (Form f in open)
						if (f.GetType().FullName == "Janus.Windows.ExplorerBar.Design.NoLicense")
						{
							NoticeShown = true;
							((Button)f.AcceptButton).PerformClick();
						}
				};
				closer.Start();
			}
			TestBar bar = new TestBar { Dock = DockStyle.Fill };
			for (int g = 0; g < groups; g++)
			{
				ExplorerBarGroup group = new ExplorerBarGroup("Group " + g);
				group.Key = "g" + g;
				for (int i = 0; i < itemsPerGroup; i++)
					group.Items.Add(new ExplorerBarItem("Item " + g + "." + i));
				bar.Groups.Add(group);
			}
			form.ClientSize = new Size(200, height);
			form.Controls.Add(bar);
			form.Show();
			Application.DoEvents();
			return bar;
		}

		public static Point Center(Rectangle r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}
	}

	public enum Shade : byte
	{
		Light,
		Dark
	}

	public class ExplorerBarTests
	{
		[Fact]
		public void LicenceNoticeIsShownOnceBeforeTheBarWorks()
		{
			using (Form form = new Form())
			{
				BarFixture.Create(form, 1, 1);
				Assert.True(BarFixture.NoticeShown);
			}
		}

		// Groups with items are laid out; a header click collapses the group with its events; an
		// item click raises ItemClick and selects the item.
		[Fact]
		public void HeaderClickCollapsesAndItemClickSelects()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				ExplorerBarGroup first = bar.Groups[0];
				Assert.True(first.HeaderBounds.Height > 0);
				Assert.True(first.Items[1].Bounds.Top >= first.Items[0].Bounds.Bottom);
				Assert.True(bar.Groups[1].HeaderBounds.Top > first.Items[1].Bounds.Bottom);

				List<string> events = new List<string>();
				bar.GroupCollapsing += (s, e) => events.Add("collapsing " + e.Group.Text);
				bar.GroupCollapsed += (s, e) => events.Add("collapsed " + e.Group.Text);
				ExplorerBarItem clicked = null;
				bar.ItemClick += (s, e) => clicked = e.Item;

				bar.Click(BarFixture.Center(first.Items[1].Bounds));
				Assert.Same(first.Items[1], clicked);
				Assert.Same(first.Items[1], bar.SelectedItem);

				bar.Click(BarFixture.Center(first.HeaderBounds));
				Assert.False(first.Expanded);
				Assert.Equal(new[] { "collapsing Group 0", "collapsed Group 0" }, events);
				Assert.True(bar.Groups[1].HeaderBounds.Top < first.HeaderBounds.Bottom + 20);
			}
		}

		// Item rows are measured with the group's items style, as they are painted, not with its header style.
		[Fact]
		public void ItemRowsAreMeasuredWithTheItemsStyle()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				ExplorerBarGroup group = bar.Groups[0];
				int height = group.Items[0].Bounds.Height;
				group.StateStyles.FormatStyle.FontSize = 30;
				bar.Refresh();
				Assert.Equal(height, group.Items[0].Bounds.Height);
				group.ItemsStateStyles.FormatStyle.FontSize = 30;
				bar.Refresh();
				Assert.True(group.Items[0].Bounds.Height > height);
			}
		}

		[Fact]
		public void CancelledCollapseLeavesTheGroupOpen()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				bool collapsed = false;
				bar.GroupCollapsing += (s, e) => e.Cancel = true;
				bar.GroupCollapsed += (s, e) => collapsed = true;
				bar.Click(BarFixture.Center(bar.Groups[0].HeaderBounds));
				Assert.True(bar.Groups[0].Expanded);
				Assert.False(collapsed);
			}
		}

		// The close button hides the group after GroupClosing and GroupClosed; a container group
		// hosts its control below the header.
		[Fact]
		public void CloseButtonHidesTheGroupAndContainerHostsItsControl()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				ExplorerBarGroup group = bar.Groups[0];
				group.ShowCloseButton = true;
				bar.Refresh();
				Application.DoEvents();
				List<string> events = new List<string>();
				bar.GroupClosing += (s, e) => events.Add("closing");
				bar.GroupClosed += (s, e) => events.Add("closed");
				Rectangle header = group.HeaderBounds;
				Point onButton = new Point(header.Right - 10, header.Top + header.Height / 2);
				Assert.Equal(Janus.Windows.ExplorerBar.HitTest.CloseHeaderButton, bar.HitTest(onButton));
				bar.Click(onButton);
				Assert.False(group.Visible);
				Assert.Equal(new[] { "closing", "closed" }, events);

				ExplorerBarGroup host = bar.Groups[1];
				host.Container = true;
				host.ContainerHeight = 50;
				TextBox box = new TextBox();
				host.ContainerControl.Controls.Add(box);
				bar.Refresh();
				Application.DoEvents();
				Assert.True(bar.Controls.Contains(host.ContainerControl));
				Assert.Equal(host.HeaderBounds.Bottom, host.ContainerControl.Top);
				Assert.InRange(host.ContainerControl.Height, 49, 50);
				Assert.Same(host.ContainerControl, box.Parent);
			}
		}

		// Groups taller than the bar show the scroll bar, and moving it moves the groups; hit tests
		// name what lies under a point.
		[Fact]
		public void TallGroupsScrollAndHitTestsFindGroupsAndItems()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 4, 6, 150);
				Assert.True(bar.InnerHeight > bar.Height);
				Control scrollBar = null;
				foreach (Control c in bar.Controls)
					if (c.GetType().Name == "ExplorerBarScrollBar") scrollBar = c;
				Assert.True(scrollBar.Visible);

				ExplorerBarGroup first = bar.Groups[0];
				Point item = BarFixture.Center(first.Items[0].Bounds);
				Assert.Same(first, bar.GetGroupAt(BarFixture.Center(first.HeaderBounds)));
				Assert.Same(first.Items[0], bar.GetItemAt(item));
				Assert.Equal(Janus.Windows.ExplorerBar.HitTest.ExplorerBarItem, bar.HitTest(item));
				Assert.Null(bar.GetGroupAt(item));

				int top = first.HeaderBounds.Top;
				scrollBar.GetType().GetProperty("WindowValue").SetValue(scrollBar, 3);
				Assert.Equal(top - 3 * 8, first.HeaderBounds.Top);

				ExplorerBarItem last = bar.Groups[3].Items[5];
				bar.EnsureVisible(last);
				Assert.InRange(last.Bounds.Bottom, 0, bar.ClientSize.Height);
				bar.EnsureVisible(first);
				Assert.InRange(first.HeaderBounds.Top, 0, bar.ClientSize.Height);
			}
		}

		// Groups laid out in columns leave room for the scroll bar that their height brings up.
		[Fact]
		public void ColumnsLeaveRoomForTheScrollBar()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 4, 6, 1000);
				bar.Columns = 2;
				form.ClientSize = new Size(200, 150);
				Application.DoEvents();
				Control scrollBar = null;
				foreach (Control c in bar.Controls)
					if (c.GetType().Name == "ExplorerBarScrollBar") scrollBar = c;
				Assert.True(scrollBar.Visible);
				foreach (ExplorerBarGroup group in bar.Groups)
					Assert.True(group.HeaderBounds.Right <= scrollBar.Left);
			}
		}

		[Fact]
		public void PageKeysScrollOnlyWhileTheScrollBarShows()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 4, 6, 150);
				ExplorerBarGroup first = bar.Groups[0];
				int top = first.HeaderBounds.Top;
				bar.Key(Keys.PageDown);
				Assert.True(first.HeaderBounds.Top < top);
				bar.Key(Keys.PageUp);
				Assert.Equal(top, first.HeaderBounds.Top);

				form.ClientSize = new Size(200, 1000);
				Application.DoEvents();
				top = first.HeaderBounds.Top;
				bar.Key(Keys.PageDown);
				Assert.Equal(top, first.HeaderBounds.Top);
			}
		}

		[Fact]
		public void EnterClicksTheActiveItemAndTogglesTheActiveGroup()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				ExplorerBarItem item = bar.Groups[0].Items[0];
				int clicks = 0;
				bar.ItemClick += (s, e) => clicks++;
				bar.Click(BarFixture.Center(item.Bounds));
				Assert.Same(item, bar.ActiveItem);
				bar.Key(Keys.Enter);
				Assert.Equal(2, clicks);

				bar.ActiveGroup = bar.Groups[0];
				bar.Key(Keys.Space);
				Assert.False(bar.Groups[0].Expanded);
			}
		}

		[Fact]
		public void ArrowKeysMoveTheFocusThroughItemsAndHeaders()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				ExplorerBarGroup first = bar.Groups[0];
				bar.Click(BarFixture.Center(first.Items[0].Bounds));
				Application.DoEvents();
				Assert.True(bar.ContainsFocus);
				Assert.True(bar.Dialog(Keys.Down));
				Assert.Same(first.Items[1], bar.ActiveItem);
				Assert.True(bar.Dialog(Keys.Tab));
				Assert.Same(bar.Groups[1], bar.ActiveGroup);
				Assert.Null(bar.ActiveItem);
				Assert.True(bar.Dialog(Keys.Up));
				Assert.Same(first.Items[1], bar.ActiveItem);
			}
		}

		// Each visual style paints the bar, and an owner-drawn area is left to DrawExplorerBarArea.
		[Fact]
		public void VisualStylesPaintAndOwnerDrawnHeadersAreLeftToTheHandler()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				Point header = BarFixture.Center(bar.Groups[0].HeaderBounds);
				Color standard = bar.Snapshot().GetPixel(header.X - 40, header.Y);
				bar.VisualStyle = VisualStyle.Office2007;
				Color office = bar.Snapshot().GetPixel(header.X - 40, header.Y);
				Assert.NotEqual(standard.ToArgb(), office.ToArgb());

				List<ExplorerBarArea> drawn = new List<ExplorerBarArea>();
				bar.OwnerDrawnArea = OwnerDrawnArea.GroupHeader;
				bar.DrawExplorerBarArea += (s, e) =>
				{
					drawn.Add(e.Area);
					e.Graphics.FillRectangle(Brushes.Lime, e.Bounds);
					e.Handled = true;
				};
				Color owned = bar.Snapshot().GetPixel(header.X - 40, header.Y);
				Assert.Contains(ExplorerBarArea.GroupHeader, drawn);
				Assert.Equal(Color.Lime.ToArgb(), owned.ToArgb());

				// Owner-drawn headers leave the items areas to the bar; owner-drawn items hand them to the handler.
				Assert.DoesNotContain(ExplorerBarArea.Items, drawn);
				bar.OwnerDrawnArea = OwnerDrawnArea.Item;
				List<ExplorerBarGroup> itemAreas = new List<ExplorerBarGroup>();
				bar.DrawExplorerBarArea += (s, e) =>
				{
					if (e.Area == ExplorerBarArea.Items && e.Item == null)
						itemAreas.Add(e.Group);
				};
				bar.Snapshot();
				Assert.Contains(bar.Groups[0], itemAreas);
			}
		}

		// A style's Blend mixes that share of the bar's BlendColor into its BackColor.
		[Fact]
		public void StyleBlendMixesTheBlendColorIntoTheBackColor()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				bar.BlendColor = Color.White;
				ExplorerBarFormatStyle style = bar.Groups[0].ItemsStateStyles.FormatStyle;
				style.BackColor = Color.Red;
				style.Blend = 0.25f;
				Rectangle item = bar.Groups[0].Items[0].Bounds;
				Color back = bar.Snapshot().GetPixel(item.Right - 3, item.Top + item.Height / 2);
				Assert.Equal(Color.FromArgb(255, 64, 64).ToArgb(), back.ToArgb());
			}
		}

		// The bar registered with a VisualStyleManager paints with the style of the manager's scheme, and
		// follows it when the scheme changes.
		[Fact]
		public void TheLookFollowsTheVisualStyleManagersScheme()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				Point header = BarFixture.Center(bar.Groups[0].HeaderBounds);
				Color standard = bar.Snapshot().GetPixel(header.X - 40, header.Y);
				Janus.Windows.Common.VisualStyleManager manager = new Janus.Windows.Common.VisualStyleManager();
				Janus.Windows.Common.JanusColorScheme scheme = new Janus.Windows.Common.JanusColorScheme("Scheme");
				manager.ColorSchemes.Add(scheme);
				manager.DefaultColorScheme = scheme.Name;
				manager.AddControl(bar, false);

				scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
				Assert.Equal(VisualStyle.Office2007, bar.VisualStyle);
				Color office = bar.Snapshot().GetPixel(header.X - 40, header.Y);
				Assert.NotEqual(standard.ToArgb(), office.ToArgb());
				// With no default name the manager's first scheme still applies, to the style and the paint alike.
				manager.DefaultColorScheme = null;
				Assert.Equal(VisualStyle.Office2007, bar.VisualStyle);
				Assert.Equal(office.ToArgb(), bar.Snapshot().GetPixel(header.X - 40, header.Y).ToArgb());
				scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Standard;
				Assert.Equal(standard.ToArgb(), bar.Snapshot().GetPixel(header.X - 40, header.Y).ToArgb());
			}
		}

		// The groups designer, opened by the Groups button of a PropertyGrid as in the example: groups added
		// with its New button land in the bar once OK is clicked, and the designer is disposed once closed.
		[Fact]
		public void TheGroupsDesignerOpenedFromAPropertyGridAddsAGroup()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				TreeView tree = null;
				TreeNode groups = null;
				ToolBar tools = null;
				// Each click once the designer shows the previous one's effect.
				Form designer = EditInPropertyGrid(bar, "Groups", "GroupsDesigner",
					d => XClick(tree = (TreeView)Field(d, "treeView1"), BarFixture.Center((groups = tree.Nodes[0].Nodes[0]).Bounds)),
					d => tree.SelectedNode == groups && XClick(tools = (ToolBar)Field(d, "toolBar1"), BarFixture.Center(tools.Buttons[0].Rectangle)),
					d => groups.Nodes.Count == 3 && XClick(tools, BarFixture.Center(tools.Buttons[0].Rectangle)),
					d => groups.Nodes.Count == 4 && XClick((Control)Field(d, "btnOk"), new Point(10, 10)));
				Assert.Equal(4, bar.Groups.Count);
				// Each new group gets a key of its own.
				Assert.NotEqual(bar.Groups[2].Key, bar.Groups[3].Key);
				Assert.True(designer.IsDisposed);
			}
		}

		// The layout saved to a stream brings back the groups' state when it is loaded.
		[Fact]
		public void SavedLayoutLoadsBack()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				bar.VisualStyle = VisualStyle.Office2003;
				bar.Groups[1].Expanded = false;
				bar.VisualStyleAreas.HoverItemStyle = VisualStyle.Office2007;
				bar.VisualStyleAreas.SelectedItemStyle = VisualStyle.VS2005;
				// An item tagged with an enum over another type than int keeps its properties in the layout.
				bar.Groups[0].Items[0].Tag = Shade.Dark;
				MemoryStream stream = new MemoryStream();
				bar.SaveLayoutFile(stream);

				bar.VisualStyle = VisualStyle.Standard;
				bar.Groups[1].Expanded = true;
				bar.VisualStyleAreas.HoverItemStyle = VisualStyle.Default;
				bar.VisualStyleAreas.SelectedItemStyle = VisualStyle.Default;
				stream.Position = 0;
				bar.LoadLayoutFile(stream);
				Assert.Equal(VisualStyle.Office2003, bar.VisualStyle);
				Assert.False(bar.Groups[1].Expanded);
				Assert.Equal(VisualStyle.Office2007, bar.VisualStyleAreas.HoverItemStyle);
				Assert.Equal(VisualStyle.VS2005, bar.VisualStyleAreas.SelectedItemStyle);
				Assert.Equal("Item 0.0", bar.Groups[0].Items[0].Text);
				Assert.Equal(2, bar.Groups.Count);
			}
		}

		// The current layout reports the bar's changes made after it was applied.
		[Fact]
		public void CurrentLayoutIsDirtyOnceTheBarChanges()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				ExplorerBarLayout layout = bar.GetLayout();
				bar.Layouts.Add(layout);
				bar.CurrentLayout = layout;
				Assert.False(layout.IsDirty());
				bar.Groups[1].Expanded = false;
				Assert.True(layout.IsDirty());
			}
		}

		// The component settings keep the layout under the bar's settings key.
		[Fact]
		public void ComponentSettingsComeBackUnderTheSameKey()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				// Mono's settings base class reads the settings service from the component's site.
				new System.ComponentModel.Container().Add(bar);
				bar.SettingsKey = "ExplorerBarTests" + Guid.NewGuid().ToString("N");
				bar.Groups[1].Expanded = false;
				bar.SaveComponentSettings();

				using (Form other = new Form())
				{
					TestBar copy = BarFixture.Create(other, 2, 1);
					new System.ComponentModel.Container().Add(copy);
					copy.SettingsKey = bar.SettingsKey;
					copy.LoadComponentSettings();
					Assert.False(copy.Groups[1].Expanded);
				}
			}
		}
	}
}
