using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;
using Xunit;
using static Janus.Windows.UI.Tests.UserInput;
using static Janus.Windows.Tests.PropertyGridEditor;

namespace Janus.Windows.UI.Tests
{
	// A UITab with three pages; a page selected by a click on its tab, a selection its handler
	// cancels, and the selected page closed from the strip's close button, with their events.
	public class TabTests
	{
		private static void Mouse(Control control, string method, Point point)
		{
			MethodInfo handler = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
			handler.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
		}

		private static Point Centre(Rectangle r)
		{
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		// The point of the strip where the page's tab is.
		private static Point FindTab(UITab tab, UITabPage page)
		{
			for (int y = 0; y < 40; y += 2)
				for (int x = 0; x < tab.Width; x += 2)
					if (tab.GetTabAt(x, y) == page)
						return new Point(x + 2, y + 2);
			return Point.Empty;
		}

		[Fact]
		public void PagesAreSelectedByTheirTabsAndTheSelectedPageClosesFromTheStrip()
		{
			using (Form form = new Form())
			{
				form.ClientSize = new Size(500, 300);
				UITab tab = new UITab();
				CloseTrialNotice();
				tab.Dock = DockStyle.Fill;
				tab.FocusOnClick = false;
				tab.ShowCloseButton = true;
				UITabPage general = new UITabPage("General");
				UITabPage advanced = new UITabPage("Advanced");
				UITabPage locked = new UITabPage("Locked");
				tab.TabPages.Add(general);
				tab.TabPages.Add(advanced);
				tab.TabPages.Add(locked);
				List<string> events = new List<string>();
				bool lockThird = true;
				tab.ChangingSelectedTab += delegate(object sender, TabCancelEventArgs e)
				{
					events.Add("changing " + e.Page.Text);
					e.Cancel = lockThird && e.Page == locked;
				};
				tab.SelectedTabChanged += delegate(object sender, TabEventArgs e) { events.Add("changed " + e.Page.Text); };
				tab.ClosingTab += delegate(object sender, TabCancelEventArgs e) { events.Add("closing " + e.Page.Text); };
				tab.TabClosed += delegate(object sender, TabEventArgs e) { events.Add("closed " + e.Page.Text); };
				form.Controls.Add(tab);
				form.Show();
				Application.DoEvents();
				Assert.Same(general, tab.SelectedTab);
				events.Clear();

				// A click on the second tab selects its page.
				Point advancedTab = FindTab(tab, advanced);
				Assert.NotEqual(Point.Empty, advancedTab);
				Mouse(tab, "OnMouseDown", advancedTab);
				Mouse(tab, "OnMouseUp", advancedTab);
				Application.DoEvents();
				Assert.Same(advanced, tab.SelectedTab);
				Assert.Equal(new[] { "changing Advanced", "changed Advanced" }, events.ToArray());

				// The handler cancels the third page's selection.
				events.Clear();
				Point lockedTab = FindTab(tab, locked);
				Mouse(tab, "OnMouseDown", lockedTab);
				Mouse(tab, "OnMouseUp", lockedTab);
				Assert.Same(advanced, tab.SelectedTab);
				Assert.Equal(new[] { "changing Locked" }, events.ToArray());

				// A press and release on the close button closes the selected page's tab; the next tab is selected.
				events.Clear();
				lockThird = false;
				object closeButton = typeof(UITab).GetField("closeButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tab);
				Rectangle closeBounds = (Rectangle)closeButton.GetType().GetField("Bounds").GetValue(closeButton);
				Mouse(tab, "OnMouseDown", Centre(closeBounds));
				Mouse(tab, "OnMouseUp", Centre(closeBounds));
				Application.DoEvents();
				Assert.Equal("closing Advanced", events[0]);
				Assert.Contains("closed Advanced", events);
				Assert.False(advanced.TabVisible);
				Assert.Same(locked, tab.SelectedTab);

				// Removing a page that is not selected leaves the selection where it is.
				tab.TabPages.Remove(general);
				Assert.Same(locked, tab.SelectedTab);
				CloseTrialNotice();
			}
		}

		// Removing the selected first page hands the selection to the page after it.
		[Fact]
		public void RemovingTheSelectedPageSelectsThePageAfterIt()
		{
			using (Form form = new Form())
			{
				UITab tab = new UITab();
				CloseTrialNotice();
				UITabPage first = new UITabPage("First");
				UITabPage second = new UITabPage("Second");
				tab.TabPages.Add(first);
				tab.TabPages.Add(second);
				tab.TabPages.Add(new UITabPage("Third"));
				form.Controls.Add(tab);
				form.Show();
				Assert.Same(first, tab.SelectedTab);
				tab.TabPages.Remove(first);
				Assert.Same(second, tab.SelectedTab);
				CloseTrialNotice();
			}
		}

		// Marking a layout not current leaves the tab's current layout when that was another; a child of a layout on no
		// tab keeps the flag.
		[Fact]
		public void ALayoutMarkedNotCurrentLeavesAnotherCurrentLayoutInPlace()
		{
			UITab tab = new UITab();
			CloseTrialNotice();
			UITabLayout first = tab.GetLayout();
			UITabLayout second = tab.GetLayout();
			second.Key = "second";
			tab.Layouts.Add(first);
			tab.Layouts.Add(second);
			first.IsCurrentLayout = true;
			second.IsCurrentLayout = false;
			Assert.Same(first, tab.CurrentLayout);

			UITabLayout child = new UITabLayout();
			tab.GetLayout().ChildLayouts.Add(child);
			child.IsCurrentLayout = true;
			Assert.True(child.IsCurrentLayout);
		}

		// A panel style's font size with a fraction comes back whole from the tab's layout file.
		[Fact]
		public void ALayoutFileKeepsTheFractionalFontSizeOfThePanelStyle()
		{
			UITab tab = new UITab();
			CloseTrialNotice();
			tab.PanelFormatStyle.FontSize = 9.75f;
			UITab loaded = new UITab();
			using (MemoryStream stream = new MemoryStream())
			{
				tab.SaveLayoutFile(stream);
				stream.Position = 0;
				loaded.LoadLayoutFile(stream);
			}
			Assert.Equal(9.75f, loaded.PanelFormatStyle.FontSize);
		}

		// A font given to the panel style stays usable by its other users when the style turns it bold.
		[Fact]
		public void APanelStyleTurnedBoldLeavesTheFontItWasGivenUsable()
		{
			UITab tab = new UITab();
			CloseTrialNotice();
			using (Font shared = new Font(FontFamily.GenericSansSerif, 10f))
			{
				tab.PanelFormatStyle.Font = shared;
				tab.PanelFormatStyle.FontBold = TriState.True;
				Assert.True(tab.PanelFormatStyle.Font.Bold);
				Assert.True(shared.GetHeight() > 0);
			}
		}

		// The tab pages and object editors, opened by the button of a PropertyGrid (as the example's grid opens them), are
		// disposed once closed by their buttons (left to the finalizer, Mono could dispose one at exit and abort the process).
		[Fact]
		public void EditorsOpenedFromAPropertyGridAreDisposedOnceClosed()
		{
			UITab tab = new UITab();
			CloseTrialNotice();
			Assert.True(EditInPropertyGrid(tab, "TabPages", "TabEditorWindow", f => XClick((Control)Field(f, "closeButton"))).IsDisposed);
			CommandBars.UICommand save = new CommandBars.UICommand("cmdSave", "Save");
			CloseTrialNotice();
			Assert.True(EditInPropertyGrid(save, "Tag", "ObjectTypeDialog", f => XClick((Control)f.CancelButton)).IsDisposed);
		}

		// A layout stream given between BeginInit and EndInit, as designer code gives it, is applied when initialization ends.
		[Fact]
		public void ALayoutStreamGivenDuringInitializationIsAppliedAtItsEnd()
		{
			UITab tab = new UITab();
			CloseTrialNotice();
			tab.MultiLine = true;
			UITab designed = new UITab();
			using (MemoryStream stream = new MemoryStream())
			{
				tab.SaveLayoutFile(stream);
				stream.Position = 0;
				((System.ComponentModel.ISupportInitialize)designed).BeginInit();
				designed.LayoutStream = stream;
				((System.ComponentModel.ISupportInitialize)designed).EndInit();
			}
			Assert.True(designed.MultiLine);
		}
	}
}
