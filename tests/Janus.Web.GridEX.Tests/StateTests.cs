using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Web.UI;
using Xunit;

namespace Janus.Web.GridEX.Tests
{
	// A grid made in code over a small DataTable, as a page makes it: its layout file loaded into a new grid, and the
	// state of its format styles and layouts carried to the grid of the next request as the page's view state carries
	// it (the collections made again as the page's markup makes them, then their saved state loaded).
	[Collection("Site")]
	public class StateTests
	{
		static GridEX Grid()
		{
			DataTable table = new DataTable("Products");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Category", typeof(string));
			table.Rows.Add("Chair", "Furniture");
			table.Rows.Add("Lamp", "Lighting");
			GridEX grid = new GridEX();
			grid.DataSource = table;
			grid.RetrieveStructure();
			return grid;
		}

		// A format condition whose style writes its text in italics, saved to a layout file and loaded back.
		[Fact]
		public void LayoutFileLoadsAFormatConditionsItalicStyle()
		{
			GridEX grid = Grid();
			GridEXFormatCondition lighting = new GridEXFormatCondition(grid.RootTable.Columns["Category"], ConditionOperator.Equal, "Lighting");
			lighting.FormatStyle.Font.Italic = true;
			grid.RootTable.FormatConditions.Add(lighting);
			MemoryStream file = new MemoryStream();
			grid.SaveLayoutFile(file);
			GridEX loaded = Grid();
			loaded.LoadLayoutFile(new MemoryStream(file.ToArray()));
			Assert.True(loaded.RootTable.FormatConditions[0].FormatStyle.Font.Italic);
		}

		// A column removed in code leaves the column after it in its place.
		[Fact]
		public void RemovedColumnLeavesItsPlaceToTheNext()
		{
			GridEX grid = Grid();
			grid.RootTable.Columns.Remove("Name");
			Assert.Same(grid.RootTable.Columns["Category"], grid.RootTable.Columns.GetColumnInPosition(0));
		}

		static GridEX GridWithStyles()
		{
			GridEX grid = Grid();
			GridEXFormatStyle red = new GridEXFormatStyle();
			red.ForeColor = Color.Red;
			GridEXFormatStyle blue = new GridEXFormatStyle();
			blue.ForeColor = Color.Blue;
			grid.FormatStyles.Add(red);
			grid.FormatStyles.Add(blue);
			return grid;
		}

		// A format style removed in code stays removed on the next request, and the style left keeps its colour.
		[Fact]
		public void RemovedFormatStyleStaysRemoved()
		{
			GridEX grid = GridWithStyles();
			((IStateManager)grid.FormatStyles).TrackViewState();
			grid.FormatStyles.Remove(grid.FormatStyles[1]);
			object state = ((IStateManager)grid.FormatStyles).SaveViewState();
			GridEX next = GridWithStyles();
			((IStateManager)next.FormatStyles).LoadViewState(state);
			Assert.Equal(1, next.FormatStyles.Count);
			Assert.Equal(Color.Red, next.FormatStyles[0].ForeColor);
		}

		static GridEX GridWithLayouts()
		{
			GridEX grid = Grid();
			GridEXLayout products = new GridEXLayout();
			products.Key = "Products";
			GridEXLayout categories = new GridEXLayout();
			categories.Key = "Categories";
			grid.Layouts.Add(products);
			grid.Layouts.Add(categories);
			return grid;
		}

		// A layout removed in code stays removed on the next request, and the layout left keeps its key.
		[Fact]
		public void RemovedLayoutStaysRemoved()
		{
			GridEX grid = GridWithLayouts();
			((IStateManager)grid.Layouts).TrackViewState();
			grid.Layouts.Remove(grid.Layouts["Categories"]);
			object state = ((IStateManager)grid.Layouts).SaveViewState();
			GridEX next = GridWithLayouts();
			((IStateManager)next.Layouts).LoadViewState(state);
			Assert.Equal(1, next.Layouts.Count);
			Assert.Equal("Products", next.Layouts[0].Key);
		}

		// The layouts cleared from the grid can be added to it again.
		[Fact]
		public void ClearedLayoutsCanBeAddedAgain()
		{
			GridEX grid = GridWithLayouts();
			GridEXLayout products = grid.Layouts["Products"];
			grid.Layouts.Clear();
			grid.Layouts.Add(products);
			Assert.Equal(1, grid.Layouts.Count);
		}

		// A child layout's data source expression (as the page's markup keeps it) names the child under its parent.
		[Fact]
		public void ChildLayoutsDataSourceNamesItUnderItsParent()
		{
			GridEX grid = GridWithLayouts();
			GridEXLayout chairs = new GridEXLayout();
			chairs.Key = "Chairs";
			grid.Layouts["Products"].ChildLayouts.Add(chairs);
			chairs.UseDataSource = grid.DataSource;
			Assert.Equal("<%# Layouts[\"Products\"].Layouts[\"Chairs\"] %>", chairs.UseDataSource);
		}
	}
}
