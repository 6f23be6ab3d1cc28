using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Janus.Windows.Ribbon.Design;
using Xunit;
using static Janus.Windows.Ribbon.Tests.UserInput;
using static Janus.Windows.Tests.PropertyGridEditor;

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

		// the ribbon designer lists the ribbon's tabs and, for a ribbon without layouts, shows the default layout;
		// on the Tabs page, New adds a tab, which OK keeps without asking whether to save the changes.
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
				string layout = null;
				OnDialog(delegate { result = DesignHelper.ShowRibbonDesigner(ribbon); }, delegate(Form dialog)
				{
					layout = Find(dialog, c => c is ComboBox && c.Name == "comboBox1").Text;
					TreeView tree = (TreeView)Find(dialog, c => c is TreeView);
					Assert.Same(home, tree.Nodes[0].Nodes[0].Nodes[0].Tag);
					Click(tree, tree.Nodes[0].Nodes[0].Bounds);
					ToolStrip tools = (ToolStrip)Find(dialog, c => c is ToolStrip && c.Name == "toolBar1");
					Click(tools, tools.Items[0].Bounds);
					Button ok = (Button)Find(dialog, c => c.Text == "OK");
					Point at = ok.PointToScreen(new Point(40, 12));
					OnDialog(delegate { XDo("mousemove --sync " + at.X + " " + at.Y + " click 1"); }, delegate(Form box) { asked = true; Click(box, Find(box, c => c.Text == "Yes").Bounds); }, dialog);
				});
				Assert.Equal("<Default>", layout);
				Assert.False(asked);
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(2, ribbon.Tabs.Count);
			}
		}

		// A copied tab's gallery keeps its items' style and back colour.
		[Fact]
		public void ACopiedTabKeepsItsGallerysItemSettings()
		{
			Gallery gallery = new Gallery("styles");
			gallery.ItemsStyle = CommandStyle.Text;
			gallery.ItemsBackColor = Color.Yellow;
			RibbonGroup group = new RibbonGroup("styles", "Styles");
			group.Commands.Add(gallery);
			RibbonTab home = new RibbonTab("Home");
			home.Groups.Add(group);
			Gallery copy = (Gallery)home.Clone().Groups[0].Commands[0];
			Assert.Equal(CommandStyle.Text, copy.ItemsStyle);
			Assert.Equal(Color.Yellow, copy.ItemsBackColor);
		}

		// A contextual tab's Controls and a layout's Tag, edited by their buttons in a PropertyGrid, open dialogs that are
		// disposed once closed by their buttons (left to the finalizer, Mono could dispose one at exit and abort the process).
		[Fact]
		public void EditorsOpenedFromAPropertyGridAreDisposedOnceClosed()
		{
			Ribbon ribbon = new Ribbon();
			RibbonContextualTab picture = new RibbonContextualTab("Picture Tools");
			ribbon.ContextualTabs.Add(picture);
			using (Form form = RibbonTests.NewForm(ribbon))
			{
				form.Show();
				Pump();
				Assert.True(EditInPropertyGrid(picture, "Controls", "OfficeFormDesignerMock", d => XClick(FindButton(d, b => b.Text == "OK"))).IsDisposed);
				Assert.True(EditInPropertyGrid(ribbon.GetLayout(), "Tag", "ObjectTypeDialog", d => XClick(FindButton(d, b => b.Text == "Cancel"))).IsDisposed);
			}
		}

		// A command and a tab that a designer sites take their site's name as their key, a key the setter allows.
		[Fact]
		public void SitedCommandsAndTabsTakeTheirSiteNameAsKey()
		{
			using (System.ComponentModel.Container container = new System.ComponentModel.Container())
			{
				ButtonCommand cut = new ButtonCommand();
				RibbonTab home = new RibbonTab();
				container.Add(cut, "cutCommand");
				container.Add(home, "homeTab");
				Assert.Equal("cutCommand", cut.Key);
				Assert.Equal("homeTab", home.Key);
			}
		}

		// A ribbon hidden while its form is narrower than MinimumFormSize shows again when the form grows; one that the
		// program hid and then showed again while the form was small stays shown when the form grows.
		[Fact]
		public void ARibbonShownWhileItsFormIsSmallStaysShownWhenTheFormGrows()
		{
			Ribbon ribbon = new Ribbon();
			ribbon.Tabs.Add(new RibbonTab("Home"));
			ribbon.MinimumFormSize = new Size(500, 0);
			using (Form form = RibbonTests.NewForm(ribbon))
			{
				form.Show();
				Pump();
				form.Width = 400;
				Pump();
				Assert.False(ribbon.Visible);
				form.Width = 800;
				Pump();
				Assert.True(ribbon.Visible);
				ribbon.Visible = false;
				form.Width = 400;
				Pump();
				ribbon.Visible = true;
				form.Width = 800;
				Pump();
				Assert.True(ribbon.Visible);
			}
		}
		// ChangingSelectedTab of the backstage names the tab about to be selected, which a handler may refuse.
		[Fact]
		public void ChangingTheBackstageTabNamesTheTabAboutToBeSelected()
		{
			Ribbon ribbon = new Ribbon();
			BackstageTab info = new BackstageTab("info", "Info");
			BackstageTab print = new BackstageTab("print", "Print");
			ribbon.BackstageMenu.Commands.Add(info);
			ribbon.BackstageMenu.Commands.Add(print);
			ribbon.BackstageMenu.SelectedTab = info;
			ribbon.BackstageMenu.ChangingSelectedTab += delegate(object sender, CommandCancelEventArgs e) { e.Cancel = e.Command == print; };
			ribbon.BackstageMenu.SelectedTab = print;
			Assert.Same(info, ribbon.BackstageMenu.SelectedTab);
		}

		// Disposing a command or a context menu raises its Disposed event.
		[Fact]
		public void DisposingACommandOrAContextMenuRaisesDisposed()
		{
			int disposed = 0;
			ButtonCommand cut = new ButtonCommand("cut", "Cut");
			RibbonContextMenu menu = new RibbonContextMenu();
			cut.Disposed += delegate { disposed++; };
			menu.Disposed += delegate { disposed++; };
			cut.Dispose();
			menu.Dispose();
			Assert.Equal(2, disposed);
		}

		private class DesignSite : System.ComponentModel.ISite
		{
			public System.ComponentModel.IComponent Component { get { return null; } }
			public System.ComponentModel.IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get; set; }
			public object GetService(Type serviceType) { return null; }
		}

		// in design, a context menu shows (without a loop of its own) an add-command entry at its end: the
		// CheckBoxCommand entry of the list its arrow opens adds a check box command, shown in the menu; a click in
		// its box adds a drop-down whose text is typed in a text box, which moves with the drop-down's row when the
		// menu scrolls.
		[Fact]
		public void TheDesignMenusAddCommandEntryAddsCommands()
		{
			System.Reflection.BindingFlags any = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			RibbonContextMenu menu = new RibbonContextMenu();
			menu.Site = new DesignSite();
			menu.MaxDropDownItems = 2;
			menu.Commands.Add(new ButtonCommand("a", "A"));
			Control popup = null;
			Func<string, Rectangle> entry = name => { object item = popup.GetType().GetProperty("NewItemButton", any).GetValue(popup); return (Rectangle)item.GetType().GetField(name, any).GetValue(item); };
			Action show = delegate
			{
				menu.Show(new Point(100, 100));
				Pump();
				popup = (Control)typeof(RibbonContextMenu).GetProperty("ChildMenu", any).GetValue(menu);
			};
			show();
			// Up twice from the list's end goes past Gallery to CheckBoxCommand.
			Point at = popup.PointToScreen(entry("_arrowRectangle").Location + new Size(5, 5));
			XDo("mousemove --sync " + at.X + " " + at.Y + " click 1 sleep 1 key Up Up Return");
			Assert.IsType<CheckBoxCommand>(menu.Commands[1]);
			// shown again, two of its three rows show: the scroll bar (added after the rows' controls) brings the
			// add-command entry in with its lower arrow and scrolls back with its upper one.
			show();
			Control bar = popup.Controls[popup.Controls.Count - 1];
			Click(bar, new Rectangle(0, bar.Height - 6, bar.Width, 4));
			Click(popup, entry("_inputRectangle"));
			object edit = popup.GetType().GetField("editItem", any).GetValue(popup);
			Control box = (Control)edit.GetType().GetProperty("TextBox").GetValue(edit);
			Click(bar, new Rectangle(0, 2, bar.Width, 4));
			Rectangle row = (Rectangle)edit.GetType().GetField("areaBounds", any).GetValue(edit);
			menu.Close();
			Assert.InRange(box.Top, row.Top, row.Bottom);
		}
	}
}
