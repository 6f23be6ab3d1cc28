using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Design;
using Janus.Web.UI.Designer.Design;
using Janus.Web.UI.Dock;
using Xunit;

namespace Janus.Web.UI.Designer.Tests
{
	public class DesignerDialogTests
	{
		[Fact]
		public void CommandDesignerAddsASeparatorToTheBar()
		{
			UICommandManager bars = new UICommandManager();
			bars.ID = "Bars";
			bars.Site = new DesignSite(bars);
			UICommandBar toolbar = new UICommandBar();
			toolbar.Key = "Toolbar";
			bars.CommandBars.Add(toolbar);
			toolbar.Commands.Add(new UICommand("Save", "Save", CommandType.Command));
			toolbar.Commands.Add(new UICommand("Bold", "Bold", CommandType.ToggleButton));
			int selected = -1;

			DialogResult result = Drive(dialog => dialog.ShowCommandDesigner(bars, NewDesigner<UICommandManagerDesigner>()),
				dialog => SelectNode(dialog, toolbar.Commands),
				dialog => Find<Button>(dialog, b => b.Name == "btAddSeparator").PerformClick(),
				dialog => selected = Find<ListBox>(dialog, l => l.Name == "lbCommand").SelectedIndex);

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(2, selected);
			Assert.Equal(3, toolbar.Commands.Count);
			Assert.Equal(CommandType.Separator, toolbar.Commands[2].CommandType);
			Assert.Equal("separator", toolbar.Commands[2].Key);
		}

		// The Add Button form refuses an empty key and stays open with what the user typed; the key
		// typed then adds the command.
		[Fact]
		public void AddButtonFormKeepsItsInputAfterAnEmptyKey()
		{
			UICommandManager bars = new UICommandManager();
			bars.ID = "Bars";
			bars.Site = new DesignSite(bars);
			UICommandBar toolbar = new UICommandBar();
			toolbar.Key = "Toolbar";
			bars.CommandBars.Add(toolbar);

			DialogResult result = Drive(dialog => dialog.ShowCommandDesigner(bars, NewDesigner<UICommandManagerDesigner>()),
				dialog => SelectNode(dialog, toolbar.Commands),
				dialog => Click(Find<Button>(dialog, b => b.Name == "btAdd")),
				dialog =>
				{
					Form add = OpenForm(f => f.Text == "Add Button");
					Find<TextBox>(add, t => t.Name == "txtKey").Text = "";
					Find<TextBox>(add, t => t.Name == "txtText").Text = "Print";
					Click(Find<Button>(add, b => b.Name == "btnOk"));
				},
				dialog => Find<Button>(OpenForm(f => f.Text == "Error"), b => true).PerformClick(),
				dialog =>
				{
					Form add = OpenForm(f => f.Text == "Add Button");
					Assert.Null(OpenForm(f => f.Text == "Error"));
					Find<TextBox>(add, t => t.Name == "txtKey").Text = "Print";
					Click(Find<Button>(add, b => b.Name == "btnOk"));
				});

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal("Print", toolbar.Commands[0].Key);
			Assert.Equal("Print", toolbar.Commands[0].Text);
		}

		[Fact]
		public void LayoutsPageOfTheCommandDesignerAddsALayout()
		{
			UICommandManager bars = new UICommandManager();
			bars.ID = "Bars";
			bars.Site = new DesignSite(bars);
			UICommandBar toolbar = new UICommandBar();
			toolbar.Key = "Toolbar";
			bars.CommandBars.Add(toolbar);

			DialogResult result = Drive(dialog => dialog.ShowCommandDesigner(bars, NewDesigner<UICommandManagerDesigner>()),
				dialog => Find<TabControl>(dialog, t => true).SelectedIndex = 1,
				dialog => Find<Button>(dialog, b => b.Name == "btnDuplicateLayout").PerformClick());

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(1, bars.Layouts.Count);
			Assert.Equal("Layout1", bars.Layouts[0].Key);
		}

		[Fact]
		public void LayoutPickedOnTheDesignPageOfTheCommandDesignerBecomesCurrent()
		{
			UICommandManager bars = new UICommandManager();
			bars.ID = "Bars";
			bars.Site = new DesignSite(bars);
			UICommandBarsLayout layout = new UICommandBarsLayout();
			layout.Key = "Main";
			bars.Layouts.Add(layout);
			Exception thrown = null;

			DialogResult result = Drive(dialog => dialog.ShowCommandDesigner(bars, NewDesigner<UICommandManagerDesigner>()),
				dialog => thrown = Record.Exception(() => Find<ComboBox>(dialog, c => c.Name == "jnsa").SelectedIndex = 1));

			Assert.Equal(DialogResult.OK, result);
			Assert.Null(thrown);
			Assert.Same(layout, bars.CurrentLayout);
		}

		[Fact]
		public void LayoutMadeOnTheLayoutsPageIsShownAsCurrentOnTheDesignPage()
		{
			UIPanelManager panels = new UIPanelManager();
			panels.ID = "Panels";
			panels.Site = new DesignSite(panels);
			UIPanel single = new UIPanel();
			single.Key = "Single";
			panels.RootPanel = single;
			object shown = null;

			DialogResult result = Drive(dialog => dialog.ShowDesigner(panels, NewDesigner<UIPanelManagerDesigner>()),
				dialog => Find<TabControl>(dialog, t => true).SelectedIndex = 1,
				dialog => Find<Button>(dialog, b => b.Name == "btnRemoveLayout").PerformClick(),
				dialog =>
				{
					Form prompt = OpenForm(f => f.Name == "JTInsertTextForm");
					Find<TextBox>(prompt, t => t.Name == "txtText").Text = "Main";
					Find<Button>(prompt, b => b.Name == "btnOk").PerformClick();
				},
				dialog => Find<TabControl>(dialog, t => true).SelectedIndex = 0,
				dialog => shown = Find<ComboBox>(dialog, c => c.Name == "jnsa").SelectedValue);

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal("Main", panels.CurrentLayout.Key);
			Assert.Same(panels.CurrentLayout, shown);
		}

		[Fact]
		public void PanelDesignerAddsAPanelThroughTheWizard()
		{
			UIPanelManager panels = new UIPanelManager();
			panels.ID = "Panels";
			panels.Site = new DesignSite(panels);
			UIPanelGroup root = new UIPanelGroup(PanelGroupStyle.VerticalTiles);
			root.Key = "Root";
			panels.RootPanel = root;
			foreach (string key in new[] { "Navigation", "Details" })
			{
				UIPanel panel = new UIPanel();
				panel.Key = key;
				root.Panels.Add(panel);
			}

			DialogResult result = Drive(dialog => dialog.ShowDesigner(panels, NewDesigner<UIPanelManagerDesigner>()),
				dialog => SelectNode(dialog, root.Panels),
				dialog => ClickToolBarButton(Find<ToolBar>(dialog, t => t.Buttons.Count > 0 && (string)t.Buttons[0].Tag == "ADD"), "ADD"),
				dialog =>
				{
					Form wizard = OpenForm(f => f.Text == "Add Panel");
					Find<TextBox>(wizard, t => t.Name == "txtKey").Text = "Search";
					Find<TextBox>(wizard, t => t.Name == "txtText").Text = "Search";
					Find<Button>(wizard, b => b.Name == "btnOK").PerformClick();
				});

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(3, root.Panels.Count);
			Assert.IsType<UIPanel>(root.Panels["Search"]);
			Assert.Equal("Search", root.Panels["Search"].Text);
		}

		/// <summary>
		/// Opens the dialog and, once it shows, runs each step as a user action on its controls, one
		/// step a tick (a step that opens a modal form lets the next tick act on that form; a step that
		/// fails runs again on the next tick, for some 10 s, as its window may not be up yet); then,
		/// with no other form open, clicks OK, which closes it without asking about discarding the changes.
		/// </summary>
		static DialogResult Drive(Func<UIBarsDesignerDialog, DialogResult> show, params Action<UIBarsDesignerDialog>[] steps)
		{
			List<Action<UIBarsDesignerDialog>> actions = new List<Action<UIBarsDesignerDialog>>(steps);
			actions.Add(d =>
			{
				Assert.Null(OpenForm(f => f != d));
				Click(Find<Button>(d, b => b.Name == "btnOK"));
			});
			int next = 0, tries = 0;
			Exception failure = null;
			Timer timer = new Timer { Interval = 300 };
			using (UIBarsDesignerDialog dialog = new UIBarsDesignerDialog())
			{
				timer.Tick += (s, e) =>
				{
					Form prompt = OpenForm(f => f.Text == "UI Manager Designer");
					if (prompt != null)
					{
						failure = new Exception("OK asked: Do you want to discard all changes ?");
						Find<Button>(prompt, b => b.DialogResult == DialogResult.Yes || b.Text.Replace("&", "") == "Yes").PerformClick();
						return;
					}
					if (!dialog.Visible || next >= actions.Count)
						return;
					int index = next++;
					// Run after the tick returns: a step that opens a modal form must not hold the
					// timer, which fires no more while its handler runs.
					dialog.BeginInvoke((MethodInvoker)delegate
					{
						try
						{
							actions[index](dialog);
							tries = 0;
						}
						catch (Exception ex)
						{
							if (++tries < 35)
							{
								next = index;
								return;
							}
							failure = ex;
							dialog.Close();
						}
					});
				};
				timer.Start();
				DialogResult result = show(dialog);
				timer.Dispose();
				if (failure != null)
					throw new Exception("A step failed", failure);
				return result;
			}
		}

		/// <summary>
		/// A click at the control's centre through the X server, taken by the modal loop that runs when
		/// the step returns.
		/// </summary>
		static void Click(Control control)
		{
			Point p = control.PointToScreen(new Point(control.Width / 2, control.Height / 2));
			Process.Start(new ProcessStartInfo("xdotool", "mousemove " + p.X + " " + p.Y + " click 1") { UseShellExecute = false }).Dispose();
		}

		static void SelectNode(Control dialog, object tag)
		{
			TreeView tree = Find<TreeView>(dialog, t => t.Visible);
			TreeNode node = FindNode(tree.Nodes, tag);
			Assert.NotNull(node);
			tree.SelectedNode = node;
		}

		static TreeNode FindNode(TreeNodeCollection nodes, object tag)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Tag == tag)
					return node;
				TreeNode found = FindNode(node.Nodes, tag);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// Raises the bar's ButtonClick for the button as a mouse click on it does.
		/// </summary>
		static void ClickToolBarButton(ToolBar bar, string tag)
		{
			foreach (ToolBarButton button in bar.Buttons)
				if ((string)button.Tag == tag)
				{
					typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic)
						.Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(button) });
					return;
				}
			throw new InvalidOperationException("no button " + tag);
		}

		static Form OpenForm(Predicate<Form> match)
		{
			foreach (Form form in Application.OpenForms)
				if (form.Visible && match(form))
					return form;
			return null;
		}

		static T Find<T>(Control root, Predicate<T> match) where T : Control
		{
			foreach (Control child in root.Controls)
			{
				T found = child as T;
				if (found != null && match(found))
					return found;
				found = Find(child, match);
				if (found != null)
					return found;
			}
			return null;
		}

		/// <summary>
		/// The control's designer as the dialogs take it. Mono's System.Web.UI.Design.ControlDesigner
		/// throws NotImplementedException from its constructor, so there it is made without running it.
		/// </summary>
		static T NewDesigner<T>()
		{
			if (Type.GetType("Mono.Runtime") == null)
				return (T)Activator.CreateInstance(typeof(T));
			return (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(T));
		}

		class DesignSite : ISite
		{
			readonly IComponent component;

			public DesignSite(IComponent component)
			{
				this.component = component;
			}

			public IComponent Component { get { return component; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get { return ((System.Web.UI.Control)component).ID; } set { } }
			public object GetService(Type serviceType) { return null; }
		}
	}
}
