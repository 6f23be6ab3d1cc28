using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using Janus.Web.GridEX.Designer.Design;
using Janus.Web.GridEX.Designer.Design.Designer;
using Xunit;

namespace Janus.Web.GridEX.Designer.Tests
{
	public class DesignerDialogTests
	{
		[Fact]
		public void ColumnSetDesignerAddsAColumnSetToTheTable()
		{
			GridEX grid = NewGrid();
			DialogResult result = Drive(() =>
				{
					using (ColumnSetDesignerForm dialog = new ColumnSetDesignerForm())
						return dialog.ShowDesigner(grid, grid.RootTable, null);
				},
				f => Find<Button>(f, b => b.Name == "cmdAdd").PerformClick());

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(1, grid.RootTable.ColumnSets.Count);
			Assert.Equal(CellLayoutMode.UseColumnSets, grid.RootTable.CellLayoutMode);
		}

		/// <summary>
		/// A table whose column set row count the dialog's spinner cannot show is not opened, and keeps its layout mode.
		/// </summary>
		[Fact]
		public void ColumnSetDesignerThatCannotOpenKeepsTheLayoutMode()
		{
			GridEX grid = NewGrid();
			CellLayoutMode mode = grid.RootTable.CellLayoutMode;
			grid.RootTable.ColumnSetRowCount = 300;
			using (ColumnSetDesignerForm dialog = new ColumnSetDesignerForm())
				Assert.Equal(DialogResult.Abort, dialog.ShowDesigner(grid, grid.RootTable, null));
			Assert.Equal(mode, grid.RootTable.CellLayoutMode);
		}

		/// <summary>
		/// The grid's own editor of a format condition's FilterCondition, taken as the property grid takes it,
		/// opens the designer assembly's filter dialog.
		/// </summary>
		[Fact]
		public void FilterConditionPropertyEditsThroughTheDesignerFilterDialog()
		{
			GridEX grid = NewGrid();
			GridEXFormatCondition format = new GridEXFormatCondition();
			format.Key = "Cheap";
			format.FilterCondition = new GridEXFilterCondition();
			grid.RootTable.FormatConditions.Add(format);
			GridEXColumn price = grid.RootTable.Columns["Price"];
			object value = null;
			Installed(() =>
				Drive(() =>
					{
						Context context = new Context(format, "FilterCondition");
						UITypeEditor editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
						value = editor.EditValue(context, new Services(), format.FilterCondition);
						return DialogResult.OK;
					},
					f => Select(Find<ComboBox>(f, c => c.Name == "cmbColumn"), price),
					f => Select(Find<ComboBox>(f, c => c.Name == "cmbOperator"), ConditionOperator.LessThan),
					f => Find<TextBox>(f, t => t.Name == "txtValue1").Text = "3"));

			GridEXFilterCondition condition = Assert.IsType<GridEXFilterCondition>(value);
			Assert.Same(price, condition.Column);
			Assert.Equal(ConditionOperator.LessThan, condition.ConditionOperator);
			Assert.Equal("3", Convert.ToString(condition.Value1));
		}

		/// <summary>
		/// A Between condition whose second value is a column shows that column in the filter dialog.
		/// </summary>
		[Fact]
		public void FilterDialogShowsTheSecondValueColumnOfABetweenCondition()
		{
			GridEX grid = NewGrid();
			GridEXFormatCondition format = new GridEXFormatCondition();
			GridEXFilterCondition condition = new GridEXFilterCondition(grid.RootTable.Columns["ID"], ConditionOperator.Between, 1);
			condition.ValueColumn2 = grid.RootTable.Columns["Price"];
			format.FilterCondition = condition;
			grid.RootTable.FormatConditions.Add(format);
			bool shown = false;
			Drive(() =>
				{
					new FilterConditionEditor().EditValue(new Context(format, "FilterCondition"), new Services(), format.FilterCondition);
					return DialogResult.OK;
				},
				f => shown = Find<ComboBox>(f, c => c.Name == "cmbColumn2").Visible);

			Assert.True(shown);
		}

		/// <summary>
		/// A font given to a paint style stays usable when the style makes its own bold copy of it.
		/// </summary>
		[Fact]
		public void PaintStyleKeepsTheFontItIsGiven()
		{
			PaintGridEXFormatStyle style = (PaintGridEXFormatStyle)Activator.CreateInstance(typeof(PaintGridEXFormatStyle), true);
			using (Font font = new Font(FontFamily.GenericSansSerif, 10))
			{
				style.Font = font;
				style.FontBold = TriState.True;
				Assert.True(style.Font.Bold);
				Assert.True(font.GetHeight() > 0);
			}
		}

		[Fact]
		public void CustomGroupRowsEditorAddsARow()
		{
			GridEX grid = NewGrid();
			GridEXCustomGroup group = new GridEXCustomGroup();
			group.Key = "Prices";
			grid.RootTable.CustomGroups.Add(group);
			Drive(() =>
				{
					new CustomGroupRowsEditor().EditValue(new Context(group, "GroupRows"), new Services(), group.GroupRows);
					return DialogResult.OK;
				},
				f => ClickToolBarButton(Find<ToolBar>(f, t => t.Buttons.Count > 0), "Add"));

			Assert.Equal(1, group.GroupRows.Count);
		}

		/// <summary>
		/// Once its panels are cleared, the page navigator panels editor still adds a panel from its Add button's menu.
		/// </summary>
		[Fact]
		public void PageNavigatorPanelsEditorAddsAPanelAfterClear()
		{
			GridEXPageNavigatorPanelCollection panels = NewGrid().PageNavigatorSettings.TopPageNavigatorPanels;
			Type page = typeof(ColumnSetDesignerForm).Assembly.GetType("Janus.Web.GridEX.Designer.Design.Designer.CollectionEditorForm");
			Type item = page.GetInterface("IGridEXDesignerItem");
			using (Control editor = (Control)Activator.CreateInstance(page, true))
			{
				item.GetProperty("SelectedObject").SetValue(editor, panels);
				ToolBar bar = Find<ToolBar>(editor, t => t.Buttons.Count > 0);
				ClickToolBarButton(bar, "Clear");
				foreach (ToolBarButton button in bar.Buttons)
					if ((string)button.Tag == "Add")
						button.DropDownMenu.MenuItems[0].PerformClick();
				item.GetMethod("CommitChanges").Invoke(editor, null);
			}

			Assert.Equal(1, panels.Count);
		}

		/// <summary>
		/// A format style's BackColor edits through the grid's own colour editor, which hands the work to the
		/// designer assembly's: the colour picked in its drop-down list comes back.
		/// </summary>
		[Fact]
		public void BackColorPropertyEditsThroughTheDesignerColorEditor()
		{
			GridEXFormatStyle style = new GridEXFormatStyle();
			object value = null;
			Installed(() => Drive(() =>
			{
				Context context = new Context(style, "BackColor");
				UITypeEditor editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
				Services services = new Services();
				services.DropDown = list => Find<ListBox>(list, l => l.Items.Contains(Color.Tomato)).SelectedItem = Color.Tomato;
				value = editor.EditValue(context, services, style.BackColor);
				return DialogResult.OK;
			}));

			Assert.Equal(Color.Tomato, value);
		}

		/// <summary>
		/// The scheme items dialog lists one row a scheme item in its grid, whose columns fill its width; a value
		/// typed into a row's Customized cell reaches the grid's scheme items on OK.
		/// </summary>
		[Fact]
		public void SchemeItemsDialogCustomizesAnItem()
		{
			GridEX grid = NewGrid();
			int rows = 0, shownWidth = 0, gridWidth = 0;
			DialogResult result = Drive(() =>
				{
					using (SchemeItemsDialog dialog = new SchemeItemsDialog())
						return dialog.ShowSchemeItems(grid.SchemeItems);
				},
				f =>
				{
					Janus.Windows.GridEX.GridEX items = Find<Janus.Windows.GridEX.GridEX>(f, g => true);
					rows = items.RowCount;
					gridWidth = items.Width;
					foreach (Janus.Windows.GridEX.GridEXColumn column in items.RootTable.Columns)
						if (column.Visible)
							shownWidth += column.Width;
					items.Row = 0;
					Janus.Windows.GridEX.GridEXRow row = items.GetRow();
					row.BeginEdit();
					row.Cells["Customized"].Value = "Red";
					row.EndEdit();
				},
				f => ((Button)f.AcceptButton).PerformClick());

			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(Enum.GetValues(typeof(GridEXSchemeItem)).Length, rows);
			Assert.InRange(shownWidth, gridWidth / 2, gridWidth);
			Assert.Equal("Red", ((IDesignerSchemeItemsList)grid.SchemeItems).GetCustomizedValue(0));
		}

		static GridEX NewGrid()
		{
			DataSet data = new DataSet("Shop");
			DataTable products = data.Tables.Add("Products");
			products.Columns.Add("ID", typeof(int));
			products.Columns.Add("Name", typeof(string));
			products.Columns.Add("Price", typeof(decimal));
			products.Rows.Add(1, "Tea", 2.5m);
			products.Rows.Add(2, "Coffee", 3m);
			GridEX grid = new GridEX();
			grid.ID = "Grid";
			grid.Site = new DesignSite(grid);
			grid.DataSource = data;
			grid.DataMember = "Products";
			grid.RetrieveStructure();
			return grid;
		}

		/// <summary>
		/// Opens a dialog and, once it shows, runs each step on the open form as a user acts on its controls,
		/// one step a tick; then closes it with its OK button. A trial notice that opens over it is closed
		/// first, as a user closes it.
		/// </summary>
		static DialogResult Drive(Func<DialogResult> show, params Action<Form>[] steps)
		{
			List<Action<Form>> actions = new List<Action<Form>>(steps);
			actions.Add(f => Find<Button>(f, b => b.DialogResult == DialogResult.OK || b.Name.StartsWith("btnOk", StringComparison.OrdinalIgnoreCase)).PerformClick());
			int next = 0;
			Exception failure = null;
			Timer timer = new Timer { Interval = 300 };
			timer.Tick += (s, e) =>
			{
				Form top = null;
				foreach (Form form in Application.OpenForms)
					if (form.Visible)
						top = form;
				if (top == null || next >= actions.Count)
					return;
				Action<Form> action = actions[next];
				if (top.GetType().Assembly != typeof(ColumnSetDesignerForm).Assembly)
					action = f => Find<Button>(f, b => true).PerformClick();
				else
					next++;
				top.BeginInvoke((MethodInvoker)delegate
				{
					try { action(top); }
					catch (Exception ex) { failure = ex; top.Close(); }
				});
			};
			timer.Start();
			DialogResult result;
			try
			{
				result = show();
			}
			finally
			{
				timer.Dispose();
			}
			if (failure != null)
				throw new Exception("A step failed", failure);
			return result;
		}

		/// <summary>
		/// Runs an action with the suite's folder (this one) in the registry, as its installer writes it; the
		/// grid's editors find the designer assembly there.
		/// </summary>
		static void Installed(Action action)
		{
			string key = @"SOFTWARE\Janus\Licence\" + typeof(GridEX).Assembly.GetName().Name;
			using (RegistryKey install = Registry.LocalMachine.CreateSubKey(key))
				install.SetValue("PATH", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + @"\bin");
			try
			{
				action();
			}
			finally
			{
				Registry.LocalMachine.DeleteSubKeyTree(key, false);
			}
		}

		static void Select(ComboBox combo, object value)
		{
			foreach (object item in combo.Items)
				if (Equals(item.GetType().GetProperty("Value").GetValue(item), value))
					combo.SelectedItem = item;
			Assert.NotNull(combo.SelectedItem);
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

		class DesignSite : ISite
		{
			readonly IComponent component;
			public DesignSite(IComponent component) { this.component = component; }
			public IComponent Component { get { return component; } }
			public IContainer Container { get { return null; } }
			public bool DesignMode { get { return true; } }
			public string Name { get { return ((System.Web.UI.Control)component).ID; } set { } }
			public object GetService(Type serviceType) { return null; }
		}

		/// <summary>
		/// The property grid's context of a property being edited.
		/// </summary>
		class Context : ITypeDescriptorContext
		{
			readonly object instance;
			readonly PropertyDescriptor property;
			public Context(object instance, string property) { this.instance = instance; this.property = TypeDescriptor.GetProperties(instance)[property]; }
			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return property; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			public object GetService(Type serviceType) { return null; }
		}

		/// <summary>
		/// The property grid's editor service: a modal dialog is shown as the property grid shows it.
		/// </summary>
		class Services : IServiceProvider, IWindowsFormsEditorService
		{
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public Action<Control> DropDown;
			public void DropDownControl(Control control) { if (DropDown != null) DropDown(control); }
			public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
		}
	}
}
