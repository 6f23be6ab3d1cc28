using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Janus.Windows.ButtonBar;
using Janus.Windows.Common;
using Xunit;
using static Janus.Windows.Tests.PropertyGridEditor;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.ButtonBar.Tests
{
	/// <summary>
	/// A ButtonBar whose mouse, drag and key handlers the tests call as the window would.
	/// </summary>
	public class TestBar : ButtonBar
	{
		public void Click(Point p)
		{
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		public void Press(Point p)
		{
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		public void Drop(object data, Point p)
		{
			Point screen = this.PointToScreen(p);
			this.OnDragDrop(new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, DragDropEffects.All, DragDropEffects.Move));
		}

		public bool Key(Keys key)
		{
			return this.ProcessDialogKey(key);
		}

		public bool Mnemonic(char c)
		{
			return this.ProcessMnemonic(c);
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

	public class BarFixture
	{
		/// <summary>
		/// Set when the trial notice window was shown; it is closed with its OK button, as a user
		/// closes it.
		/// </summary>
		public static bool NoticeShown;
		private static Timer closer;

		public static TestBar Create(Form form, int groups, int itemsPerGroup)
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
						if (f.GetType().FullName == "Janus.Windows.ButtonBar.Design.JNSD")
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
				ButtonBarGroup group = new ButtonBarGroup("Group " + g);
				for (int i = 0; i < itemsPerGroup; i++)
					group.Items.Add(new ButtonBarItem("Item " + g + "." + i));
				bar.Groups.Add(group);
			}
			form.ClientSize = new Size(200, 300);
			form.Controls.Add(bar);
			form.Show();
			Pump(bar);
			return bar;
		}

		public static void Pump(Control control)
		{
			control.Refresh();
			Application.DoEvents();
		}

		public static Point Center(Rectangle r)
		{
			return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
		}
	}

	public class GroupsAndItemsTests
	{
		[Fact]
		public void ClickingAGroupHeaderShowsItsItemsAndClickingAnItemRaisesItemClick()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				ButtonBarGroup second = bar.Groups[1];
				bar.Click(BarFixture.Center(second.Bounds));
				BarFixture.Pump(bar);
				ButtonBarItem clicked = null;
				bar.ItemClick += (s, e) => clicked = e.Item;
				bar.Click(BarFixture.Center(second.Items[1].Bounds));

				Assert.True(BarFixture.NoticeShown);
				Assert.Same(second, bar.SelectedGroup);
				Assert.True(second.Items[1].Bounds.Top >= second.Bounds.Bottom);
				Assert.Same(second.Items[1], clicked);
				Assert.Same(second.Items[1], bar.SelectedItem);
			}
		}

		[Fact]
		public void SmallIconsStackNarrowRowsAndHorizontalOrientationPutsHeadersSideBySide()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				ButtonBarGroup first = bar.Groups[0];
				int largeHeight = first.Items[0].Bounds.Height;
				first.View = ButtonBarView.SmallIcons;
				BarFixture.Pump(bar);
				Rectangle row0 = first.Items[0].Bounds, row1 = first.Items[1].Bounds;

				Assert.True(row0.Height < largeHeight + 20);
				Assert.Equal(row0.Bottom, row1.Top);
				Assert.Equal(row0.Width, row1.Width);

				bar.Orientation = ButtonBarOrientation.Horizontal;
				BarFixture.Pump(bar);
				Assert.Equal(bar.Groups[0].Bounds.Top, bar.Groups[1].Bounds.Top);
				Assert.True(bar.Groups[1].Bounds.Left > bar.Groups[0].Bounds.Left);
			}
		}
	}

	public class ScrollingTests
	{
		[Fact]
		public void ItemsThatDoNotFitScrollIntoViewAndTheScrollPanesFollow()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 12);
				ButtonBarGroup first = bar.Groups[0];
				Control up = null, down = null;
				foreach (Control c in bar.Controls)
					if (c.GetType().Name == "NavigationPane")
					{
						if (up == null) up = c; else down = c;
					}
				if (up.Top > down.Top)
				{
					Control upper = down;
					down = up;
					up = upper;
				}
				ButtonBarItem last = first.Items[11];
				Assert.True(down.Visible);
				Assert.False(up.Visible);

				// A click on the down pane moves the items up by one.
				int top = first.Items[1].Bounds.Top;
				typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(down, new object[] { EventArgs.Empty });
				BarFixture.Pump(bar);
				Assert.True(first.Items[1].Bounds.Top < top);
				Assert.True(up.Visible);

				bar.EnsureVisible(last);
				BarFixture.Pump(bar);
				Rectangle itemsArea = Rectangle.FromLTRB(0, first.Bounds.Bottom, bar.Width, bar.Groups[1].Bounds.Top);
				Assert.True(itemsArea.Contains(last.Bounds), last.Bounds + " not in " + itemsArea);
				Assert.True(up.Visible);

				bar.EnsureVisible(first.Items[0]);
				BarFixture.Pump(bar);
				Assert.True(itemsArea.Contains(first.Items[0].Bounds));
			}
		}
	}

	public class DragTests
	{
		[Fact]
		public void DroppingAnItemOnAnotherMovesItUnlessTheModeForbidsMoving()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 3);
				ButtonBarGroup first = bar.Groups[0];
				ButtonBarItem dragged = first.Items[0];
				ButtonBarItem target = first.Items[2];
				bar.DragMode = DragMode.AutomaticNoMove;
				bar.Press(BarFixture.Center(dragged.Bounds));
				bar.Drop(dragged, BarFixture.Center(target.Bounds));
				Assert.Same(dragged, first.Items[0]);

				bar.DragMode = DragMode.Automatic;
				bar.Press(BarFixture.Center(dragged.Bounds));
				bar.Drop(dragged, BarFixture.Center(target.Bounds));
				BarFixture.Pump(bar);
				Assert.Equal(3, first.Items.Count);
				Assert.NotSame(dragged, first.Items[0]);
				Assert.Equal(1, dragged.Index);
			}
		}

		[Fact]
		public void DroppingAGroupOnAnotherHeaderMovesTheGroup()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 3, 1);
				ButtonBarGroup moved = bar.Groups[2];
				bar.SelectedGroup = moved;
				int selections = 0;
				bar.GroupSelected += (s, e) => selections++;
				bar.AllowDragGroups = true;
				bar.Press(BarFixture.Center(moved.Bounds));
				bar.Drop(moved, BarFixture.Center(bar.Groups[0].Bounds));
				BarFixture.Pump(bar);
				Assert.Same(moved, bar.Groups[0]);
				Assert.Equal(3, bar.Groups.Count);
				// The moved group stays selected throughout: no other group is selected on the way.
				Assert.Same(moved, bar.SelectedGroup);
				Assert.Equal(0, selections);
			}
		}
	}

	public class RenameTests
	{
		[Fact]
		public void RenamingAnItemInPlaceRaisesItemRenamedAndEscapeKeepsTheOldText()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				ButtonBarItem item = bar.Groups[0].Items[1];
				ButtonBarItem renamed = null;
				bar.ItemRenamed += (s, e) => renamed = e.Item;

				bar.RenameItem(item);
				TextBox editor = EditorOf(bar);
				editor.Text = "Drafts";
				Assert.True(bar.Key(Keys.Return));
				Assert.Equal("Drafts", item.Text);
				Assert.Same(item, renamed);
				Assert.Null(EditorOf(bar));

				renamed = null;
				bar.RenameItem(item);
				EditorOf(bar).Text = "Other";
				Assert.True(bar.Key(Keys.Escape));
				Assert.Equal("Drafts", item.Text);
				Assert.Null(renamed);
			}
		}

		[Fact]
		public void RenamingAGroupChangesItsHeaderText()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				ButtonBarGroup group = bar.Groups[1];
				ButtonBarGroup renamed = null;
				bar.GroupRenamed += (s, e) => renamed = e.Group;
				bar.RenameGroup(group);
				EditorOf(bar).Text = "Archive";
				bar.Key(Keys.Return);
				Assert.Equal("Archive", group.Text);
				Assert.Same(group, renamed);
			}
		}

		// Alt+Shift+M reaches the bar as 'M'; a trailing ampersand gives no mnemonic, so '0' clicks nothing.
		[Fact]
		public void AMnemonicSelectsItsGroupWhateverTheCaseOfTheKey()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				bar.Groups[1].Text = "&Mail";
				bar.Groups[0].Items[0].Text = "Save&";
				ButtonBarItem clicked = null;
				bar.ItemClick += (s, e) => clicked = e.Item;

				Assert.False(bar.Mnemonic('0'));
				Assert.Null(clicked);
				Assert.True(bar.Mnemonic('M'));
				Assert.Same(bar.Groups[1], bar.SelectedGroup);
			}
		}

		private static TextBox EditorOf(ButtonBar bar)
		{
			foreach (Control c in bar.Controls)
				if (c is TextBox)
					return (TextBox)c;
			return null;
		}
	}

	public class ContainerTests
	{
		[Fact]
		public void AContainerGroupShowsItsControlInTheItemsAreaOnlyWhileSelected()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				ButtonBarGroup host = bar.Groups[1];
				host.Container = true;
				Button hosted = new Button { Text = "Hosted", Dock = DockStyle.Fill };
				host.ContainerControl.Controls.Add(hosted);
				bar.SelectedGroup = host;
				BarFixture.Pump(bar);

				ButtonBarContainerControl container = host.ContainerControl;
				Assert.True(container.Visible);
				Assert.Same(bar, container.ButtonBar);
				Assert.True(container.Height > 0);
				Assert.True(container.Top >= host.Bounds.Bottom || container.Bottom <= host.Bounds.Top);

				bar.SelectedGroup = bar.Groups[0];
				BarFixture.Pump(bar);
				Assert.False(container.Visible);
			}
		}
	}

	public class LookTests
	{
		[Fact]
		public void OwnerDrawnItemsAreOfferedToDrawButtonBarAreaFirst()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 2);
				List<object> offered = new List<object>();
				bar.OwnerDrawnArea = OwnerDrawnArea.Items;
				bar.DrawButtonBarArea += (s, e) =>
				{
					if (e.ButtonBarArea == ButtonBarArea.Item)
					{
						offered.Add(e.Item);
						e.Graphics.FillRectangle(Brushes.Red, e.Bounds);
						e.Handled = true;
					}
				};
				using (Bitmap picture = bar.Snapshot())
				{
					Assert.Contains(bar.Groups[0].Items[0], offered);
					Assert.Contains(bar.Groups[0].Items[1], offered);
					Point inItem = BarFixture.Center(bar.Groups[0].Items[1].Bounds);
					Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(inItem.X, inItem.Y).ToArgb());
				}
			}
		}

		// The style builds its own font from the one it was given; the given font stays the caller's.
		[Fact]
		public void AStyleGivenAFontAppliesSizeAndBoldToItsOwnCopy()
		{
			using (Form form = new Form())
			using (Font given = new Font(FontFamily.GenericSansSerif, 10f))
			{
				TestBar bar = BarFixture.Create(form, 1, 1);
				ButtonBarFormatStyle style = bar.Groups[0].Items[0].StateStyles.FormatStyle;
				style.Font = given;
				style.FontSize = 20f;
				Assert.Equal(20f, style.Font.SizeInPoints);
				style.FontBold = TriState.True;
				Assert.True(style.Font.Bold);
				Assert.True(given.GetHeight() > 0);
				using (Bitmap picture = bar.Snapshot())
				using (Graphics g = Graphics.FromImage(picture))
					g.DrawString("Given", given, Brushes.Black, 0, 0);
			}
		}

		[Fact]
		public void AColorSchemeFromTheVisualStyleManagerColorsTheBar()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 1);
				VisualStyleManager manager = new VisualStyleManager();
				JanusColorScheme scheme = new JanusColorScheme("Green");
				scheme.ControlColor = Color.FromArgb(10, 120, 10);
				manager.ColorSchemes.Add(scheme);
				Point empty = new Point(bar.Width / 2, bar.Groups[0].Items[0].Bounds.Bottom + 40);
				Color before;
				using (Bitmap picture = bar.Snapshot())
					before = picture.GetPixel(empty.X, empty.Y);
				bar.VisualStyleManager = manager;
				bar.ColorScheme = "Green";
				using (Bitmap picture = bar.Snapshot())
				{
					Color after = picture.GetPixel(empty.X, empty.Y);
					Assert.True(after.G > after.R + 30 && after.G > after.B + 30, after.ToString());
					Assert.False(before.G > before.R + 30 && before.G > before.B + 30, before.ToString());
				}
			}
		}

		// A change of the manager's scheme (Blue to Black) reaches the painter of the group headers.
		[Fact]
		public void ASchemeChangeRepaintsTheGroupHeaders()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				VisualStyleManager manager = new VisualStyleManager();
				JanusColorScheme scheme = new JanusColorScheme("Office");
				scheme.VisualStyle = Janus.Windows.Common.VisualStyle.Office2007;
				scheme.OfficeColorScheme = Janus.Windows.Common.OfficeColorScheme.Blue;
				manager.ColorSchemes.Add(scheme);
				manager.DefaultColorScheme = scheme.Name;
				manager.AddControl(bar, false);
				Point header = BarFixture.Center(bar.Groups[1].Bounds);
				Color blue, black;
				using (Bitmap picture = bar.Snapshot())
					blue = picture.GetPixel(header.X, header.Y + 5);
				scheme.OfficeColorScheme = Janus.Windows.Common.OfficeColorScheme.Black;
				using (Bitmap picture = bar.Snapshot())
					black = picture.GetPixel(header.X, header.Y + 5);
				Assert.NotEqual(blue.ToArgb(), black.ToArgb());
			}
		}
	}

	public class PresetTests
	{
		[Fact]
		public void PresetsSetTheViewAndVisualStyleAndRejectUnknownValues()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				bar.SetButtonBarStyle(ButtonBarStyle.VisualStudio);
				Assert.Equal(ButtonBarView.SmallIcons, bar.Groups[1].View);
				Assert.Equal(VisualStyle.Standard, bar.VisualStyle);
				Assert.Equal(DragStyle.InvertedRect, bar.DragStyle);

				bar.SetButtonBarStyle(ButtonBarStyle.Office2007);
				Assert.Equal(ButtonBarView.LargeIcons, bar.Groups[1].View);
				Assert.Equal(VisualStyle.Office2007, bar.VisualStyle);
				using (Bitmap office = bar.Snapshot())
				{
					bar.SetButtonBarStyle(ButtonBarStyle.Office2000);
					using (Bitmap classic = bar.Snapshot())
					{
						Point header = BarFixture.Center(bar.Groups[0].Bounds);
						Assert.NotEqual(classic.GetPixel(header.X, header.Y + 5), office.GetPixel(header.X, header.Y + 5));
					}
				}

				Assert.Throws<System.ComponentModel.InvalidEnumArgumentException>(() => bar.SetButtonBarStyle((ButtonBarStyle)99));
			}
		}
	}

	public class LayoutTests
	{
		[Fact]
		public void ALayoutSavedToAStreamLoadsBackIntoAnotherBar()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 2);
				bar.Groups[1].Items[0].Text = "Calendar";
				ButtonBarItem item = bar.Groups[1].Items[1];
				item.Key = "notes";
				item.ToolTipText = "Open the notes";
				item.Enabled = false;
				item.SmallImageIndex = 3;
				item.Tag = 42;
				bar.VisualStyle = VisualStyle.Office2010;
				bar.DragMode = DragMode.None;
				bar.Orientation = ButtonBarOrientation.Horizontal;
				bar.BorderStyle = BorderStyle.None;
				MemoryStream stream = new MemoryStream();
				bar.SaveLayoutFile(stream);

				using (Form other = new Form())
				{
					TestBar copy = BarFixture.Create(other, 0, 0);
					copy.LoadLayoutFile(new MemoryStream(stream.ToArray()));
					Assert.Equal(2, copy.Groups.Count);
					Assert.Equal("Group 1", copy.Groups[1].Text);
					Assert.Equal(2, copy.Groups[1].Items.Count);
					Assert.Equal("Calendar", copy.Groups[1].Items[0].Text);
					Assert.Equal("Item 1.1", copy.Groups[1].Items[1].Text);
					ButtonBarItem loaded = copy.Groups[1].Items[1];
					Assert.Equal("notes", loaded.Key);
					Assert.Equal("Open the notes", loaded.ToolTipText);
					Assert.False(loaded.Enabled);
					Assert.Equal(3, loaded.SmallImageIndex);
					Assert.Equal(42, loaded.Tag);
					Assert.Equal(VisualStyle.Office2010, copy.VisualStyle);
					Assert.Equal(DragMode.None, copy.DragMode);
					Assert.Equal(ButtonBarOrientation.Horizontal, copy.Orientation);
					Assert.Equal(BorderStyle.None, copy.BorderStyle);
				}
			}
		}

		[Fact]
		public void MakingALayoutCurrentAppliesItAndALayoutOfAnotherBarIsRefused()
		{
			using (Form form = new Form())
			using (Form otherForm = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				ButtonBarLayout saved = bar.GetLayout();
				saved.Key = "Two groups";
				bar.Layouts.Add(saved);
				bar.Groups[0].Text = "Changed";
				bar.CurrentLayout = saved;
				Assert.Same(saved, bar.CurrentLayout);
				Assert.Equal("Group 0", bar.Groups[0].Text);

				TestBar other = BarFixture.Create(otherForm, 1, 1);
				other.Layouts.Add(other.GetLayout());
				Assert.Throws<InvalidOperationException>(() => bar.CurrentLayout = other.Layouts[0]);
				Assert.Same(saved, bar.CurrentLayout);
			}
		}

		[Fact]
		public void AGroupsBackgroundStyleLoadsBackWithoutTakingOverItsHeaderStyle()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 1);
				bar.Groups[0].StateStyles.FormatStyle.BackColor = Color.Blue;
				bar.Groups[0].BackgroundFormatStyle.BackColor = Color.Red;
				MemoryStream stream = new MemoryStream();
				bar.SaveLayoutFile(stream);

				using (Form other = new Form())
				{
					TestBar copy = BarFixture.Create(other, 0, 0);
					copy.LoadLayoutFile(new MemoryStream(stream.ToArray()));
					Assert.Equal(Color.Blue.ToArgb(), copy.Groups[0].StateStyles.FormatStyle.BackColor.ToArgb());
					Assert.Equal(Color.Red.ToArgb(), copy.Groups[0].BackgroundFormatStyle.BackColor.ToArgb());
				}
			}
		}

		[Fact]
		public void TheCurrentLayoutIsDirtyOnceTheBarChanges()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				ButtonBarLayout saved = bar.GetLayout();
				saved.Key = "Two groups";
				bar.Layouts.Add(saved);
				bar.CurrentLayout = saved;
				saved.Update();
				Assert.False(saved.IsDirty());
				bar.Groups[0].Text = "Changed";
				Assert.True(saved.IsDirty());
			}
		}

		[Fact]
		public void SavedSettingsComeBackUnderTheSameKey()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 1, 1);
				// Mono's settings base class reads the settings service from the component's site.
				new System.ComponentModel.Container().Add(bar);
				bar.SettingsKey = "ButtonBarTests" + Guid.NewGuid().ToString("N");
				bar.Groups[0].Text = "Saved";
				bar.SaveComponentSettings();

				using (Form other = new Form())
				{
					TestBar copy = BarFixture.Create(other, 0, 0);
					new System.ComponentModel.Container().Add(copy);
					copy.SettingsKey = bar.SettingsKey;
					copy.LoadComponentSettings();
					Assert.Equal("Saved", copy.Groups[0].Text);
				}
			}
		}
	}

	public class DesignerTests
	{
		// The groups designer as DesignHelper.ShowGroupsDesigner opens it, driven with real clicks: a group added with
		// its New button lands in the bar once OK is clicked.
		[Fact]
		public void TheGroupsDesignerAddsAGroup()
		{
			using (Form form = new Form())
			{
				TestBar bar = BarFixture.Create(form, 2, 1);
				DialogResult result = DialogResult.None;
				TreeView tree = null;
				TreeNode groups = null;
				ToolBar tools = null;
				// Each click once the designer shows the previous one's effect.
				OnEditor("GroupsDesigner", () => result = Janus.Windows.ButtonBar.Design.DesignHelper.ShowGroupsDesigner(bar),
					d => XClick(tree = (TreeView)Field(d, "treeView"), BarFixture.Center((groups = (TreeNode)Field(d, "groupsNode")).Bounds)),
					d => tree.SelectedNode == groups && XClick(tools = (ToolBar)Field(d, "toolBar"), BarFixture.Center(tools.Buttons[0].Rectangle)),
					d => groups.Nodes.Count == 3 && XClick((Control)Field(d, "okButton"), new Point(10, 10)));
				Assert.Equal(DialogResult.OK, result);
				Assert.Equal(3, bar.Groups.Count);
			}
		}
	}
}
