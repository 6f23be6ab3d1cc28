using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;
using static Janus.Windows.Tests.AloneRunner;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Janus.Windows.GridEX.Tests
{
	// One short test per job of the grid, each on a shown grid as a user has it.
	public partial class GridEXTests : IDisposable
	{
		private Form form;
		private static Form closedNotice;

		// The licence check runs with no key: the trial notice (JNSDM) that the first grid of the process shows
		// is closed here as a user closes it, with its button.
		private static void CloseOpenNotices()
		{
			foreach (Form open in new List<Form>(EnumerateForms()))
			{
				if (open.GetType().Name != "JNSDM")
					continue;
				closedNotice = open;
				Button button = FindButton(open);
				if (button != null)
					button.PerformClick();
				else
					open.Close();
			}
		}

		private static IEnumerable<Form> EnumerateForms()
		{
			foreach (Form open in Application.OpenForms)
				yield return open;
		}

		private static Button FindButton(Control parent)
		{
			foreach (Control child in parent.Controls)
			{
				if (child is Button)
					return (Button)child;
				Button found = FindButton(child);
				if (found != null)
					return found;
			}
			return null;
		}

		// A grid made while a timer closes the trial notice, on a shown form.
		private GridEX CreateShownGrid()
		{
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate { CloseOpenNotices(); };
			timer.Start();
			GridEX grid;
			try
			{
				grid = new GridEX();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			grid.Size = new Size(400, 300);
			form = new Form();
			form.ClientSize = new Size(420, 320);
			form.Controls.Add(grid);
			form.Show();
			Application.DoEvents();
			return grid;
		}

		// Customers with their orders, joined by a relation.
		private static DataSet CreateCustomers()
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
			orders.Rows.Add(2, 25m);
			data.Relations.Add("CustomerOrders", customers.Columns["Id"], orders.Columns["CustomerId"]);
			return data;
		}

		private static Bitmap Render(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
			return bitmap;
		}

		private static bool SameImage(Bitmap first, Bitmap second)
		{
			for (int y = 0; y < first.Height; y++)
				for (int x = 0; x < first.Width; x++)
					if (first.GetPixel(x, y) != second.GetPixel(x, y))
						return false;
			return true;
		}

		[Fact]
		public void BoundDataSetShowsItsRowsAndColumnsInTableAndCardView()
		{
			GridEX grid = CreateShownGrid();
			grid.DataSource = CreateCustomers();
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			Application.DoEvents();

			Assert.Equal(3, grid.RowCount);
			Assert.NotNull(grid.RootTable.Columns["Id"]);
			Assert.NotNull(grid.RootTable.Columns["Name"]);
			Assert.Equal("Beta", grid.GetRow(1).Cells["Name"].Value);

			Bitmap table = Render(grid);
			grid.View = View.CardView;
			Application.DoEvents();
			Bitmap cards = Render(grid);
			Assert.Equal(3, grid.RowCount);
			Assert.False(SameImage(table, cards));
		}

		[Fact]
		public void ColumnSettingsChangedInCodeOnAShownGridLayTheHeadersOutAgain()
		{
			GridEX grid = CreateBoundCustomers();
			GridEXColumn id = grid.RootTable.Columns["Id"];
			GridEXColumn name = grid.RootTable.Columns["Name"];
			Point header = FindHeaderRow(grid);
			int nameEdge = FindHeaderRightEdge(grid, name, header.Y);

			id.Width += 50;
			Application.DoEvents();
			Assert.Equal(nameEdge + 50, FindHeaderRightEdge(grid, name, header.Y));

			id.Visible = false;
			Application.DoEvents();
			Assert.Equal(-1, FindHeaderRightEdge(grid, id, header.Y));
			Assert.Equal(nameEdge + 50 - id.Width, FindHeaderRightEdge(grid, name, header.Y));
		}

		// The trial notice, closed, is disposed: left to the finalizer, Mono could dispose it as the program exits
		// and abort the process.
		[Fact]
		public void TheTrialNoticeOfTheFirstGridIsDisposedOnceClosed()
		{
			if (!RunningAlone)
			{
				RunAlone(GetType(), nameof(TheTrialNoticeOfTheFirstGridIsDisposedOnceClosed));
				return;
			}
			CreateShownGrid();
			Assert.True(closedNotice.IsDisposed);
		}

		public void Dispose()
		{
			if (form != null)
				form.Dispose();
		}
	}
}
