using System.Data;

namespace Janus.Windows.Example
{
    public partial class MainForm
    {
        private Janus.Windows.GridEX.GridEX gridEX1;

        // The grid: customers with their orders (a child table through the relation), bound to a small DataSet
        // and shown in table view with its record navigator; View in the PropertyGrid switches it to cards. It takes
        // its look from visualStyleManager1.
        private void AddGridEXSample()
        {
            DataSet data = new DataSet("Shop");
            DataTable customers = data.Tables.Add("Customers");
            customers.Columns.Add("Id", typeof(int));
            customers.Columns.Add("Name", typeof(string));
            customers.Rows.Add(1, "Alpha");
            customers.Rows.Add(2, "Beta");
            customers.Rows.Add(3, "Gamma");
            DataTable orders = data.Tables.Add("Orders");
            orders.Columns.Add("CustomerId", typeof(int));
            orders.Columns.Add("Amount", typeof(decimal));
            orders.Rows.Add(1, 10m);
            orders.Rows.Add(1, 12.5m);
            orders.Rows.Add(2, 25m);
            data.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["CustomerId"]);

            gridEX1 = new Janus.Windows.GridEX.GridEX();
            gridEX1.Name = "gridEX1";
            gridEX1.Size = new System.Drawing.Size(520, 240);
            gridEX1.DataSource = data;
            gridEX1.DataMember = "Customers";
            gridEX1.RetrieveStructure(true);
            // The customers' orders show under each customer, behind its expand box.
            gridEX1.Hierarchical = true;
            gridEX1.RecordNavigator = true;
            gridEX1.VisualStyleManager = visualStyleManager1;
            AddSample(gridEX1);
        }
    }
}
