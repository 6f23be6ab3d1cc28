using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Web.GridEX;
using Janus.Web.GridEX.Design;
using Janus.Web.GridEX.Designer.Design;
using Janus.Web.GridEX.Designer.Design.Designer;
using WebGridEX = Janus.Web.GridEX.GridEX;

namespace Janus.Web.Designer.Example
{
	/// <summary>
	/// The GridEX designers: a web GridEX bound to a small DataSet, and a button for each dialog on it.
	/// </summary>
	public partial class MainForm
	{
		public WebGridEX Grid;

		partial void AddGridEXDesigners(FlowLayoutPanel buttons)
		{
			buttons.Height = 64;
			ClientSize = new System.Drawing.Size(640, 420);
			DataSet data = new DataSet("Shop");
			DataTable products = data.Tables.Add("Products");
			products.Columns.Add("ID", typeof(int));
			products.Columns.Add("Name", typeof(string));
			products.Columns.Add("Price", typeof(decimal));
			products.Rows.Add(1, "Tea", 2.5m);
			products.Rows.Add(2, "Coffee", 3m);
			Grid = new WebGridEX();
			Grid.ID = "Grid";
			Grid.Site = new DesignSite(Grid, "Grid");
			Grid.DataSource = data;
			Grid.DataMember = "Products";
			Grid.RetrieveStructure();
			GridEXStoredFilter cheap = new GridEXStoredFilter();
			cheap.Key = "Cheap";
			cheap.FilterCondition = new GridEXFilterCondition();
			Grid.RootTable.StoredFilters.Add(cheap);
			GridEXCustomGroup prices = new GridEXCustomGroup();
			prices.Key = "Prices";
			Grid.RootTable.CustomGroups.Add(prices);

			AddButton(buttons, "GridEX Designer...", delegate
			{
				using (GridEXDesignerDialog dialog = new GridEXDesignerDialog())
					dialog.ShowDesigner(Grid, NewDesigner<GridEXDesigner>());
			});
			AddButton(buttons, "Column Sets...", delegate
			{
				using (ColumnSetDesignerForm dialog = new ColumnSetDesignerForm())
					dialog.ShowDesigner(Grid, Grid.RootTable, this);
			});
			AddButton(buttons, "Scheme Items...", delegate
			{
				using (SchemeItemsDialog dialog = new SchemeItemsDialog())
					dialog.ShowSchemeItems(Grid.SchemeItems);
			});
			AddButton(buttons, "Filter...", delegate
			{
				cheap.FilterCondition = (GridEXFilterCondition)new Janus.Web.GridEX.Designer.Design.FilterConditionEditor().EditValue(
					new PropertyContext(cheap, "FilterCondition"), new EditorService(), cheap.FilterCondition);
			});
			AddButton(buttons, "Group Rows...", delegate
			{
				new Janus.Web.GridEX.Designer.Design.CustomGroupRowsEditor().EditValue(new PropertyContext(prices, "GroupRows"), new EditorService(), prices.GroupRows);
			});
		}

		void AddButton(FlowLayoutPanel buttons, string text, EventHandler open)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			button.Click += delegate (object sender, EventArgs e) { open(sender, e); ShowState(); };
			buttons.Controls.Add(button);
		}

		partial void DescribeGridEX(StringBuilder text)
		{
			GridEXTable table = Grid.RootTable;
			text.AppendLine();
			text.Append("GridEX columns:");
			foreach (GridEXColumn column in table.Columns)
				text.Append(" ").Append(column.Key);
			text.AppendLine();
			text.Append("Column sets: ").Append(table.ColumnSets.Count).Append(" (").Append(table.CellLayoutMode).AppendLine(")");
			GridEXFilterCondition condition = (GridEXFilterCondition)table.StoredFilters[0].FilterCondition;
			text.Append("Stored filter Cheap: ");
			if (condition != null && condition.Column != null)
				text.Append(condition.Column.Key).Append(" ").Append(condition.ConditionOperator).Append(" ").Append(condition.Value1);
			text.AppendLine();
			text.Append("Custom group Prices rows: ").Append(table.CustomGroups[0].GroupRows.Count);
			text.AppendLine();
			text.Append("Customized scheme items:");
			foreach (GridEXSchemeItem item in Enum.GetValues(typeof(GridEXSchemeItem)))
				if (((IDesignerSchemeItemsList)Grid.SchemeItems).GetCustomizedValue((int)item) != null)
					text.Append(" ").Append(item).Append("=").Append(((IDesignerSchemeItemsList)Grid.SchemeItems).GetCustomizedValue((int)item));
		}

		/// <summary>
		/// The property grid's context of the property being edited.
		/// </summary>
		class PropertyContext : ITypeDescriptorContext
		{
			readonly object instance;
			readonly PropertyDescriptor property;

			public PropertyContext(object instance, string property)
			{
				this.instance = instance;
				this.property = TypeDescriptor.GetProperties(instance)[property];
			}

			public IContainer Container { get { return null; } }
			public object Instance { get { return instance; } }
			public PropertyDescriptor PropertyDescriptor { get { return property; } }
			public void OnComponentChanged() { }
			public bool OnComponentChanging() { return true; }
			public object GetService(Type serviceType) { return null; }
		}

		/// <summary>
		/// The property grid's editor service: modal dialogs shown as the property grid shows them.
		/// </summary>
		class EditorService : IServiceProvider, IWindowsFormsEditorService
		{
			public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { }
			public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
		}
	}
}
