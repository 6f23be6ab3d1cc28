using System;
using System.Data;
using System.Globalization;
using System.Web.UI;
using Janus.Web.GridEX.EditControls;

namespace JanusWebSuite.GridEX
{
	// The stand-alone edit controls in one form; after a postback the label shows the values each one took back.
	public partial class EditorsPage : Page
	{
		protected void Page_Init(object sender, EventArgs e)
		{
			foreach (string name in new[] { "Chair", "Desk", "Lamp" })
				Product.Items.Add(new ComboBoxItem(name, name.ToLowerInvariant()));
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			DataTable colours = new DataTable("Colours");
			colours.Columns.Add("Code", typeof(string));
			colours.Columns.Add("Name", typeof(string));
			colours.Rows.Add("red", "Red");
			colours.Rows.Add("green", "Green");
			colours.Rows.Add("blue", "Blue");
			Colours.DataSource = colours;
			Colours.RetrieveStructure();
			Colours.DataBind();
			Shade.DataSource = colours;
			Shade.DataBind();
			if (!IsPostBack)
				Delivery.Value = new DateTime(2024, 5, 1);
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			if (IsPostBack)
				Posted.Text = string.Format(CultureInfo.InvariantCulture, "Phone {0}; quantity {1}; delivery {2:yyyy-MM-dd}; product {3}; colours {4}; shade {5}",
					Phone.Text, Quantity.Value, Delivery.Value, Product.SelectedValue, string.Join(",", Colours.CheckedValues), Shade.SelectedValue);
		}
	}
}
