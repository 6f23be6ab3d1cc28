using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Janus.Windows.Common;
using Janus.Windows.UI.Dock;
using Xunit;

namespace Janus.Windows.UI.Tests
{
	// A UIPanelManager with panels and a tabbed group docked to the window's sides; a panel closed and
	// shown, auto-hidden and restored, floated and docked back.
	public class DockingTests : IDisposable
	{
		private Form form;
		private UIPanelManager manager;
		private UIPanel explorer;
		private UIPanel output;
		private UIPanel tasks;
		private UIPanelGroup bottomGroup;

		public DockingTests()
		{
			form = new Form();
			form.ClientSize = new Size(800, 600);
			form.StartPosition = FormStartPosition.Manual;
			form.Location = new Point(0, 0);

			TextBox document = new TextBox();
			document.Multiline = true;
			document.Dock = DockStyle.Fill;
			form.Controls.Add(document);

			manager = new UIPanelManager();
			manager.ContainerControl = form;

			explorer = new UIPanel("Explorer");
			explorer.Size = new Size(200, 200);
			manager.Panels.Add(explorer);
			explorer.DockStyle = PanelDockStyle.Left;
			explorer.InnerContainer.Controls.Add(new TreeView());

			bottomGroup = new UIPanelGroup(PanelGroupStyle.Tab);
			bottomGroup.Size = new Size(200, 150);
			output = new UIPanel("Output");
			tasks = new UIPanel("Tasks");
			bottomGroup.Panels.Add(output);
			bottomGroup.Panels.Add(tasks);
			manager.Panels.Add(bottomGroup);
			bottomGroup.DockStyle = PanelDockStyle.Bottom;

			form.Show();
			Application.DoEvents();
		}

		public void Dispose()
		{
			manager.Dispose();
			form.Dispose();
		}

		private Control FindAutoHideStrip(DockStyle side)
		{
			foreach (Control c in form.Controls)
			{
				if (c.Dock == side && !(c is UIPanelBase) && c.GetType().Name == "UIAutoHideStrip")
					return c;
			}
			return null;
		}

		private static void Click(Control control, Point point)
		{
			MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
			onMouseDown.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
		}

		// The auto-hide panel slides out of its strip and back in steps of a timer.
		private static void WaitFor(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(5);
			while (!condition() && DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		[Fact]
		public void PanelsDockToTheWindowSidesAndCloseAutoHideAndFloatAsTheUserAsks()
		{
			// Docked: the panel on the left with its content below the caption, the tab group at the bottom
			// showing its first page.
			Assert.Same(form, explorer.Parent);
			Assert.Equal(DockStyle.Left, explorer.Dock);
			Assert.True(explorer.Visible);
			Assert.True(explorer.InnerContainer.Height > 0 && explorer.InnerContainer.Width > 0);
			Assert.Same(form, bottomGroup.Parent);
			Assert.Equal(DockStyle.Bottom, bottomGroup.Dock);
			Assert.Same(bottomGroup, output.Parent);
			Assert.Same(output, bottomGroup.SelectedPanel);

			// Closed and shown again.
			explorer.Closed = true;
			Application.DoEvents();
			Assert.False(explorer.Visible);
			explorer.Closed = false;
			Application.DoEvents();
			Assert.True(explorer.Visible);
			Assert.Equal(DockStyle.Left, explorer.Dock);

			// Auto-hidden: the panel leaves the window and a strip on the left shows its tab; a click on the
			// tab slides the panel out, and it goes back when deactivated.
			explorer.AutoHide = true;
			Application.DoEvents();
			Assert.False(explorer.Visible);
			Control strip = FindAutoHideStrip(DockStyle.Left);
			Assert.NotNull(strip);
			Assert.True(strip.Visible);
			Click(strip, new Point(strip.Width / 2, 10));
			WaitFor(delegate { return explorer.Parent != null && explorer.Parent.Width > explorer.Width; });
			Assert.True(explorer.Visible);
			Assert.True(explorer.AutoHideActive);
			Assert.NotSame(form, explorer.Parent);
			explorer.AutoHideActive = false;
			WaitFor(delegate { return !explorer.AutoHideActive; });
			Assert.False(explorer.Visible);
			Assert.False(explorer.AutoHideActive);

			// Restored: docked on the left again, and the strip is gone.
			explorer.AutoHide = false;
			Application.DoEvents();
			Assert.True(explorer.Visible);
			Assert.Same(form, explorer.Parent);
			Assert.Equal(DockStyle.Left, explorer.Dock);
			Assert.Null(FindAutoHideStrip(DockStyle.Left));

			// Floated in its own window, then docked back.
			explorer.DockState = PanelDockState.Floating;
			Application.DoEvents();
			Assert.NotNull(explorer.FloatingWindow);
			Assert.True(explorer.FloatingWindow.Visible);
			Assert.Same(explorer.FloatingWindow, explorer.FindForm());
			explorer.DockState = PanelDockState.Docked;
			Application.DoEvents();
			Assert.Null(explorer.FloatingWindow);
			Assert.Same(form, explorer.Parent);
			Assert.Equal(DockStyle.Left, explorer.Dock);
		}

		[Fact]
		public void AClickOnTheStripTabOfAnAutoHiddenGroupsSecondPanelSlidesTheGroupOutWithThatPanelSelected()
		{
			// The strip at the bottom shows a tab for each panel of the group: Output's, then Tasks'.
			bottomGroup.AutoHide = true;
			Application.DoEvents();
			Assert.False(bottomGroup.Visible);
			Control strip = FindAutoHideStrip(DockStyle.Bottom);
			int x;
			using (Graphics g = strip.CreateGraphics())
				x = 4 + 8 + (int)g.MeasureString("Output", output.Font).Width + 4 + 10;
			Point p = strip.PointToScreen(new Point(x, strip.Height / 2));
			UserInput.XDo("mousemove --sync " + p.X + " " + p.Y + " click 1");
			WaitFor(delegate { return bottomGroup.Parent != null && bottomGroup.Parent.Height > bottomGroup.Height; });
			Assert.True(bottomGroup.AutoHideActive);
			Assert.True(bottomGroup.Visible);
			Assert.Same(tasks, bottomGroup.SelectedPanel);
			Assert.True(tasks.Visible);

			// The pin on the slid-out group's caption (left of its close button) docks the whole group again.
			Point pin = tasks.PointToScreen(new Point(tasks.Width - 30, 10));
			UserInput.XDo("mousemove --sync " + pin.X + " " + pin.Y + " click 1");
			Assert.False(bottomGroup.AutoHide);
			Assert.Same(form, bottomGroup.Parent);
			Assert.True(bottomGroup.Visible);
			Assert.Same(bottomGroup, tasks.Parent);
			Assert.Null(FindAutoHideStrip(DockStyle.Bottom));
		}

		// A group auto-hidden and pinned again keeps its place in the window's docking order: it stays below the left
		// panel, and a status bar docked at the bottom after it stays below it.
		[Fact]
		public void AGroupAutoHiddenAndPinnedAgainKeepsItsPlaceInTheDockingOrder()
		{
			System.Windows.Forms.StatusBar status = new System.Windows.Forms.StatusBar();
			form.Controls.Add(status);
			bottomGroup.AutoHide = true;
			Application.DoEvents();
			bottomGroup.AutoHide = false;
			Application.DoEvents();
			Assert.Equal(form.ClientSize.Height, status.Bottom);
			Assert.Equal(status.Top, bottomGroup.Bottom);
			Assert.True(explorer.Bottom <= bottomGroup.Top);
		}

		[Fact]
		public void UndockingAPanelLikeACaptionDoubleClickFloatsItAndDockingPutsItBack()
		{
			explorer.UndockPanel();
			Application.DoEvents();
			Assert.Equal(PanelDockState.Floating, explorer.DockState);
			Assert.NotNull(explorer.FloatingWindow);
			Assert.Same(explorer.FloatingWindow, explorer.Parent);

			explorer.DockPanel();
			Application.DoEvents();
			Assert.Null(explorer.FloatingWindow);
			Assert.Same(form, explorer.Parent);
			Assert.Equal(DockStyle.Left, explorer.Dock);
		}

		[Fact]
		public void APanelDraggedByItsCaptionFloatsAndDraggedToTheWindowEdgeDocksThereAgain()
		{
			Point caption = explorer.PointToScreen(new Point(60, 8));
			UserInput.XDo("mousemove --sync " + caption.X + " " + caption.Y + " mousedown 1");
			UserInput.XDo("mousemove --sync " + (caption.X + 20) + " " + (caption.Y + 20));
			UserInput.XDo("mousemove --sync 400 300 mouseup 1");
			Assert.Equal(PanelDockState.Floating, explorer.DockState);
			Assert.Same(explorer.FloatingWindow, explorer.Parent);

			caption = explorer.PointToScreen(new Point(40, 8));
			Point edge = form.PointToScreen(new Point(4, 300));
			UserInput.XDo("mousemove --sync " + caption.X + " " + caption.Y + " mousedown 1");
			UserInput.XDo("mousemove --sync " + (caption.X + 20) + " " + (caption.Y + 20));
			UserInput.XDo("mousemove --sync " + edge.X + " " + edge.Y + " mouseup 1");
			Assert.Equal(PanelDockState.Docked, explorer.DockState);
			Assert.Same(form, explorer.Parent);
			Assert.Equal(DockStyle.Left, explorer.Dock);
		}

		[Fact]
		public void ClosingAPanelIsCancelledByThePanelClosingHandlerAndReportedOnceItCloses()
		{
			bool cancel = true;
			int closed = 0;
			manager.PanelClosing += delegate(object sender, PanelActionCancelEventArgs e)
			{
				Assert.Same(explorer, e.Panel);
				e.Cancel = cancel;
			};
			manager.PanelClosed += delegate(object sender, PanelActionEventArgs e) { closed++; };

			explorer.Closed = true;
			Application.DoEvents();
			Assert.False(explorer.Closed);
			Assert.True(explorer.Visible);
			Assert.Equal(0, closed);

			cancel = false;
			explorer.Closed = true;
			Application.DoEvents();
			Assert.True(explorer.Closed);
			Assert.False(explorer.Visible);
			Assert.Equal(1, closed);
		}

		[Fact]
		public void APanelLayoutSavedToAFileIsLoadedBackOntoThePanels()
		{
			explorer.Closed = true;
			bottomGroup.AutoHide = true;
			MemoryStream file = new MemoryStream();
			manager.SaveLayoutFile(file);

			explorer.Closed = false;
			bottomGroup.AutoHide = false;
			Application.DoEvents();
			Assert.True(explorer.Visible);

			file.Position = 0;
			manager.LoadLayoutFile(file);
			Application.DoEvents();
			Assert.True(explorer.Closed);
			Assert.False(explorer.Visible);
			Assert.True(bottomGroup.AutoHide);
			Assert.False(bottomGroup.Visible);
			Assert.NotNull(FindAutoHideStrip(DockStyle.Bottom));
		}

		[Fact]
		public void ALayoutBuildsThePanelsAManagerLacks()
		{
			UIPanelLayout layout = manager.GetLayout();
			using (Form other = new Form())
			using (UIPanelManager empty = new UIPanelManager())
			{
				empty.ContainerControl = other;
				empty.LoadLayout(layout);
				Assert.Equal(manager.AllPanels.Count, empty.AllPanels.Count);
				UIPanelGroup group = null;
				foreach (UIPanelBase panel in empty.AllPanels)
				{
					if (panel.Id == bottomGroup.Id)
						group = panel as UIPanelGroup;
				}
				Assert.NotNull(group);
				Assert.Equal(2, group.Panels.Count);
				Assert.Equal(output.Id, group.Panels[0].Id);
				Assert.Equal("Tasks", group.Panels[1].Text);
			}
		}

		// The property grid shows a panel's large image index through its converter as it shows its image index: no
		// image reads the same.
		[Fact]
		public void APropertyGridShowsAPanelsLargeImageIndexLikeItsImageIndex()
		{
			System.ComponentModel.PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(explorer);
			Assert.Equal(properties["ImageIndex"].Converter.ConvertToString(explorer.ImageIndex), properties["LargeImageIndex"].Converter.ConvertToString(explorer.LargeImageIndex));
		}

		[Fact]
		public void AClickOnAGroupTabSelectsItsPanel()
		{
			Assert.Same(output, bottomGroup.SelectedPanel);
			// The tab strip runs along the group's bottom edge; a click on the second tab selects Tasks.
			for (int x = 2; x < bottomGroup.Width && bottomGroup.SelectedPanel != tasks; x += 4)
			{
				Click(bottomGroup, new Point(x, bottomGroup.Height - 6));
				Application.DoEvents();
			}
			Assert.Same(tasks, bottomGroup.SelectedPanel);
			Assert.True(tasks.Visible);
		}

		// An Outlook-style group without its button resizer that shows all its panels as buttons offers none of
		// them as hidden in its configure menu: below its one item the menu holds no panel to pick.
		[Fact]
		public void TheConfigureMenuOfAnOutlookGroupShowingAllItsPanelsOffersNoneAsHidden()
		{
			UIPanelGroup outlook = new UIPanelGroup(PanelGroupStyle.OutlookNavigator);
			outlook.AllowOutlookButtonsResize = false;
			outlook.Size = new Size(200, 400);
			UIPanel mail = new UIPanel("Mail");
			outlook.Panels.Add(mail);
			outlook.Panels.Add(new UIPanel("Calendar"));
			outlook.Panels.Add(new UIPanel("Contacts"));
			manager.Panels.Add(outlook);
			outlook.DockStyle = PanelDockStyle.Right;
			Application.DoEvents();
			Assert.Same(mail, outlook.SelectedPanel);

			// The configure button sits at the right end of the last button, at the group's bottom; its menu opens
			// beside it, and a panel offered as hidden would be its third row, under the first item and a separator.
			// The menu holds the thread in its own loop: one run of xdotool opens it, picks and clicks away.
			Point p = outlook.PointToScreen(new Point(outlook.Width - 12, outlook.Height - 12));
			Point document = form.PointToScreen(new Point(300, 300));
			UserInput.XDo("mousemove " + p.X + " " + p.Y + " mousedown 1 sleep 0.5 mousemove " + (p.X + 30) + " " + (p.Y + 33) + " sleep 0.3 mouseup 1 sleep 0.3 mousemove " + document.X + " " + document.Y + " click 1");
			Assert.Same(mail, outlook.SelectedPanel);
		}

		[Fact]
		public void TiledPanelsLieSideBySideAndTheSplitterBetweenThemMovesTheirEdge()
		{
			UIPanelGroup tiles = new UIPanelGroup(PanelGroupStyle.HorizontalTiles);
			tiles.Size = new Size(400, 120);
			UIPanel first = new UIPanel("First");
			first.Size = new Size(100, 120);
			UIPanel second = new UIPanel("Second");
			second.Size = new Size(300, 120);
			tiles.Panels.Add(first);
			tiles.Panels.Add(second);
			manager.Panels.Add(tiles);
			tiles.DockStyle = PanelDockStyle.Top;
			Application.DoEvents();

			Assert.Same(tiles, first.Parent);
			Assert.Same(tiles, second.Parent);
			Assert.Equal(first.Top, second.Top);
			Assert.Equal(first.Height, second.Height);
			Assert.True(first.Right < second.Left);
			// The widths keep the panels' own proportion, 1 to 3.
			Assert.InRange(second.Width, 3 * first.Width - 3, 3 * first.Width + 3);

			// Dragging the splitter between them 30 pixels to the right widens the first panel by as much.
			int width = first.Width;
			int x = (first.Right + second.Left) / 2;
			int y = first.Top + first.Height / 2;
			Click(tiles, new Point(x, y));
			Invoke(tiles, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x + 30, y, 0));
			Invoke(tiles, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x + 30, y, 0));
			Application.DoEvents();
			Assert.InRange(first.Width, width + 28, width + 32);
			Assert.True(first.Right < second.Left);
		}

		// A task pane's caption is the selector of its panels, drawn after the close button with the caption's font:
		// with a bold caption the selector still shows the panel's name in dark text.
		[Fact]
		public void ATaskPaneWithABoldCaptionShowsItsPanelsNameOnTheSelector()
		{
			UIPanelGroup pane = new UIPanelGroup(PanelGroupStyle.OfficeTaskPane);
			pane.Size = new Size(220, 300);
			UIPanel search = new UIPanel("Search");
			search.CaptionFormatStyle.FontBold = TriState.True;
			pane.Panels.Add(search);
			pane.Panels.Add(new UIPanel("Clipboard"));
			manager.Panels.Add(pane);
			pane.DockStyle = PanelDockStyle.Right;
			Application.DoEvents();
			Assert.Same(search, pane.SelectedPanel);

			int dark = 0;
			using (Bitmap bitmap = new Bitmap(search.Width, search.Height))
			{
				search.DrawToBitmap(bitmap, new Rectangle(Point.Empty, search.Size));
				for (int x = 8; x < 60; x++)
					for (int y = 2; y < 18; y++)
						if (bitmap.GetPixel(x, y).GetBrightness() < 0.3f)
							dark++;
			}
			Assert.True(dark > 10, dark + " dark pixels");
		}

		// The task pane's caption opens a menu of its panels; the menu stays live while it is open, so the entry
		// clicked selects its panel.
		[Fact]
		public void AClickOnAnEntryOfATaskPanesSelectorMenuSelectsItsPanel()
		{
			UIPanelGroup pane = new UIPanelGroup(PanelGroupStyle.OfficeTaskPane);
			pane.Size = new Size(220, 300);
			UIPanel search = new UIPanel("Search");
			UIPanel clipboard = new UIPanel("Clipboard");
			pane.Panels.Add(search);
			pane.Panels.Add(clipboard);
			manager.Panels.Add(pane);
			pane.DockStyle = PanelDockStyle.Right;
			Application.DoEvents();
			Point caption = search.PointToScreen(new Point(40, 10));
			Point second = search.PointToScreen(new Point(150, 52));
			UserInput.XDo("mousemove " + caption.X + " " + caption.Y + " click 1 sleep 0.5 mousemove " + second.X + " "
				+ second.Y + " sleep 0.3 click 1 sleep 0.5");
			Assert.Same(clipboard, pane.SelectedPanel);
		}

		// The colour scheme of the manager's visual style manager gives the panels their colours in
		// place of the system ones: the caption and the tab strip of a group take the scheme's control colour.
		[Fact]
		public void AColourSchemeOfTheVisualStyleManagerPaintsThePanels()
		{
			VisualStyleManager styles = new VisualStyleManager(new System.ComponentModel.Container());
			styles.ColorSchemes.Add(new JanusColorScheme("Red") { ControlColor = Color.Red, VisualStyle = Janus.Windows.Common.VisualStyle.Standard });
			Color caption = PixelAt(explorer, explorer.Width / 2, 4);
			Color strip = PixelAt(bottomGroup, 40, bottomGroup.Height - 6);
			manager.VisualStyleManager = styles;
			manager.ColorScheme = "Red";
			Application.DoEvents();
			Assert.NotEqual(Color.Red.ToArgb(), caption.ToArgb());
			Assert.Equal(Color.Red.ToArgb(), PixelAt(explorer, explorer.Width / 2, 4).ToArgb());
			Color redStrip = PixelAt(bottomGroup, 40, bottomGroup.Height - 6);
			Assert.True(redStrip.R > redStrip.G + 60 && strip.R < strip.G + 30);
		}

		// The panels take the style and the Office colours of the colour scheme the manager names, and
		// follow its changes: under Blue and Black the caption runs between the Office 2007 panel colours of the
		// scheme (light blue; dark grey with white text), then the Standard style.
		[Fact]
		public void ThePanelsCaptionsFollowTheColourSchemesChanges()
		{
			VisualStyleManager styles = new VisualStyleManager(new System.ComponentModel.Container());
			JanusColorScheme scheme = new JanusColorScheme("Office") { VisualStyle = Janus.Windows.Common.VisualStyle.Office2007 };
			styles.ColorSchemes.Add(scheme);
			manager.VisualStyleManager = styles;
			manager.ColorScheme = "Office";
			Application.DoEvents();
			AssertBetween(PixelAt(explorer, explorer.Width / 2, 8), Color.FromArgb(227, 239, 255), Color.FromArgb(192, 219, 255));
			scheme.OfficeColorScheme = OfficeColorScheme.Black;
			Application.DoEvents();
			AssertBetween(PixelAt(explorer, explorer.Width / 2, 8), Color.FromArgb(76, 83, 92), Color.FromArgb(53, 58, 65));
			float text = 0;
			for (int x = 4; x < 40; x++)
				text = Math.Max(text, PixelAt(explorer, x, 8).GetBrightness());
			Assert.True(text > 0.9f);
			string black = UserInput.OnScreen(explorer);
			scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Standard;
			Application.DoEvents();
			Assert.NotEqual(black, UserInput.OnScreen(explorer));
		}

		private static void AssertBetween(Color pixel, Color top, Color bottom)
		{
			Assert.InRange(pixel.R, Math.Min(top.R, bottom.R), Math.Max(top.R, bottom.R));
			Assert.InRange(pixel.G, Math.Min(top.G, bottom.G), Math.Max(top.G, bottom.G));
			Assert.InRange(pixel.B, Math.Min(top.B, bottom.B), Math.Max(top.B, bottom.B));
		}

		private static Color PixelAt(Control control, int x, int y)
		{
			using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
			{
				control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
				return bitmap.GetPixel(x, y);
			}
		}

		private static void Invoke(Control control, string method, MouseEventArgs e)
		{
			typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
		}
	}
}
