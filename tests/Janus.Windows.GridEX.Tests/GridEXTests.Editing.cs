using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Xunit;

namespace Janus.Windows.GridEX.Tests
{
	// Cells edited through their editors as a user edits them: the drop-down button of a cell, its list, its
	// up-down buttons, its check box.
	public partial class GridEXTests
	{
		// Two tasks with a kind and an owner (ids), a due date, a count and a done flag, bound to a shown grid and
		// painted before the tests set their columns' editors.
		private GridEX CreateBoundTasks(out DataTable tasks)
		{
			tasks = new DataTable("Tasks");
			tasks.Columns.Add("Kind", typeof(int));
			tasks.Columns.Add("Owner", typeof(int));
			tasks.Columns.Add("Due", typeof(DateTime));
			tasks.Columns.Add("Count", typeof(int));
			tasks.Columns.Add("Done", typeof(bool));
			tasks.Rows.Add(1, 1, new DateTime(2024, 3, 5), 4, false);
			tasks.Rows.Add(2, 2, new DateTime(2024, 3, 9), 7, true);
			GridEX grid = CreateShownGrid();
			grid.DataSource = tasks;
			grid.RetrieveStructure();
			foreach (GridEXColumn column in grid.RootTable.Columns)
				column.Width = 75;
			Application.DoEvents();
			return grid;
		}

		// A click, then keys if any; an editor's box is licensed, so the trial notice it may show is closed as a
		// user closes it.
		private static void ClickAt(Control control, Point point, string keys = null)
		{
			Point screen = control.PointToScreen(point);
			using (Timer notices = new Timer())
			{
				notices.Interval = 100;
				notices.Tick += delegate { CloseOpenNotices(); };
				notices.Start();
				XDo("mousemove --sync " + screen.X + " " + screen.Y + " click 1");
				if (keys != null)
					XDo(keys);
			}
		}

		// A point on the drop-down or up-down button at the right end of a cell.
		private static Point CellButton(GridEX grid, int row, GridEXColumn column, int dy)
		{
			Rectangle cell = grid.GetCellBounds(row, column);
			return new Point(cell.Right - 8, cell.Top + cell.Height / 2 + dy);
		}

		[Fact]
		public void AValueListColumnShowsItsItemsTextsAndItsComboCompletesATypedText()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn kind = grid.RootTable.Columns["Kind"];
			kind.EditType = EditType.Combo;
			kind.HasValueList = true;
			kind.ValueList.Add(1, "Bug");
			kind.ValueList.Add(2, "Task");
			kind.ValueList.Add(3, "Idea");
			Application.DoEvents();
			Assert.Equal("Task", grid.GetRow(1).Cells["Kind"].Text);

			// "Ta" typed into the first row's combo is completed to the item Task.
			Rectangle cell = grid.GetCellBounds(0, kind);
			ClickAt(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2), "key ctrl+a type Ta");
			grid.UpdateData();

			Assert.Equal(2, tasks.Rows[0]["Kind"]);

			// In the list its button opens, Down moves to Idea and Enter picks it; opened again, Up and Enter, given
			// through the application's message loop as a user's keys are, pick Task.
			ClickAt(grid, CellButton(grid, 0, kind, 0), "key Down Return");
			grid.UpdateData();
			Assert.Equal(3, tasks.Rows[0]["Kind"]);
			ClickAt(grid, CellButton(grid, 0, kind, 2));
			PressInMessageLoop("key Up Return", delegate { return grid.ContainsFocus; });
			grid.UpdateData();

			Assert.Equal(2, tasks.Rows[0]["Kind"]);
		}

		[Fact]
		public void TheButtonOfAComboCellInEditOpensItsList()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn kind = grid.RootTable.Columns["Kind"];
			kind.EditType = EditType.Combo;
			kind.HasValueList = true;
			kind.ValueList.Add(1, "Bug");
			kind.ValueList.Add(2, "Task");
			kind.ValueList.Add(3, "Idea");
			Application.DoEvents();

			// A click into the second row's cell edits it; the cell's button beside the editor opens the list, where
			// Down moves to Idea and Enter picks it.
			Rectangle cell = grid.GetCellBounds(1, kind);
			ClickAt(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2));
			ClickAt(grid, CellButton(grid, 1, kind, 0));
			Assert.True(grid.CurrentCellDroppedDown);
			PressInMessageLoop("key Down Return", delegate { return !grid.CurrentCellDroppedDown; });
			grid.UpdateData();

			Assert.Equal(3, tasks.Rows[1]["Kind"]);
		}

		[Fact]
		public void ADropDownGridColumnWritesTheValueOfTheRowPickedInItsList()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			DataTable people = new DataTable("People");
			people.Columns.Add("Id", typeof(int));
			people.Columns.Add("Name", typeof(string));
			people.Rows.Add(1, "Ann");
			people.Rows.Add(2, "Bob");
			GridEXDropDown list = new GridEXDropDown();
			grid.DropDowns.Add(list);
			list.DataSource = people;
			list.RetrieveStructure();
			list.ValueMember = "Id";
			list.DisplayMember = "Name";
			list.ReplaceValues = true;
			GridEXColumn owner = grid.RootTable.Columns["Owner"];
			owner.EditType = EditType.MultiColumnCombo;
			owner.DropDown = list;
			Application.DoEvents();
			Assert.Equal("Bob", grid.GetRow(1).Cells["Owner"].Text);

			ClickAt(grid, CellButton(grid, 0, owner, 0));
			Assert.Equal(2, list.RowCount);
			Rectangle bob = list.GetCellBounds(1, list.RootTable.Columns["Name"]);
			ClickAt(list, new Point(bob.Left + 10, bob.Top + bob.Height / 2));
			grid.UpdateData();

			Assert.Equal(2, tasks.Rows[0]["Owner"]);

			// Opened again on Bob, the list takes Up to Ann and Enter picks her.
			ClickAt(grid, CellButton(grid, 0, owner, 0), "key Up Return");
			grid.UpdateData();

			Assert.Equal(1, tasks.Rows[0]["Owner"]);

			// The closed list leaves the keys to the application: Enter, through its message loop, commits a typed cell.
			Rectangle count = grid.GetCellBounds(1, grid.RootTable.Columns["Count"]);
			ClickAt(grid, new Point(count.Left + 10, count.Top + count.Height / 2), "key ctrl+a type 9");
			PressInMessageLoop("key Return", delegate { return 9.Equals(tasks.Rows[1]["Count"]); });
			Assert.Equal(9, tasks.Rows[1]["Count"]);
		}

		[Fact]
		public void ADateTypedIntoACalendarCellIsWrittenWhenTheRowIsUpdated()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn due = grid.RootTable.Columns["Due"];
			due.EditType = EditType.CalendarCombo;
			Application.DoEvents();
			Rectangle cell = grid.GetCellBounds(0, due);

			ClickAt(grid, new Point(cell.Left + 20, cell.Top + cell.Height / 2), "key ctrl+a type 03/07/2024");
			grid.UpdateData();

			Assert.Equal(new DateTime(2024, 3, 7), tasks.Rows[0]["Due"]);

			// The drop-down button opens March 2024 on the screen under the cell; a click on Tuesday of its third week
			// picks the 12th.
			ClickAt(grid, CellButton(grid, 0, due, 0));
			Control calendar = FindByText(grid, "MonthCalendarControl");
			ClickAt(calendar, new Point(72, 80));
			grid.UpdateData();

			Assert.Equal(new DateTime(2024, 3, 12), tasks.Rows[0]["Due"]);
		}

		[Fact]
		public void ACalendarCellSetOnAShownGridDropsItsCalendarAtTheFirstClickOnItsButtonAndItTakesTheKeys()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn due = grid.RootTable.Columns["Due"];
			due.EditType = EditType.CalendarCombo;
			Application.DoEvents();

			ClickAt(grid, CellButton(grid, 1, due, 0));

			Assert.True(grid.CurrentCellDroppedDown);

			// In the calendar, open on the 9th, Right moves to the 10th and Enter picks it.
			PressInMessageLoop("key Right Return", delegate { return !grid.CurrentCellDroppedDown; });
			grid.UpdateData();
			Assert.Equal(new DateTime(2024, 3, 10), tasks.Rows[1]["Due"]);
		}

		[Fact]
		public void TheCalendarDroppedStraightAfterTypingIntoItsCellTakesTheKeys()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn due = grid.RootTable.Columns["Due"];
			due.EditType = EditType.CalendarCombo;
			Application.DoEvents();
			Rectangle cell = grid.GetCellBounds(0, due);

			// The 7th typed into the cell; the button beside its editor drops the calendar, where Right moves to the 8th
			// and Enter picks it (the arrows moved the grid's current cell).
			ClickAt(grid, new Point(cell.Left + 20, cell.Top + cell.Height / 2), "key ctrl+a type 03/07/2024");
			ClickAt(grid, CellButton(grid, 0, due, 0));
			PressInMessageLoop("key Right Return", delegate { return !grid.CurrentCellDroppedDown; });
			grid.UpdateData();

			Assert.Equal(new DateTime(2024, 3, 8), tasks.Rows[0]["Due"]);
		}

		private static Control FindByText(Control parent, string text)
		{
			foreach (Control child in parent.Controls)
			{
				Control found = child.Text == text ? child : FindByText(child, text);
				if (found != null)
					return found;
			}
			return null;
		}

		[Fact]
		public void TheUpButtonOfAnUpDownCellRaisesItsValueByOneAClick()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn count = grid.RootTable.Columns["Count"];
			count.EditType = EditType.IntegerUpDown;
			Application.DoEvents();

			// The up button is the upper half of the buttons at the cell's right end.
			ClickAt(grid, CellButton(grid, 0, count, -3), "click 1");
			grid.UpdateData();

			Assert.Equal(6, tasks.Rows[0]["Count"]);
		}

		[Fact]
		public void ClickingACheckBoxCellChecksItAndTheRowWritesTheCheck()
		{
			DataTable tasks;
			GridEX grid = CreateBoundTasks(out tasks);
			GridEXColumn done = grid.RootTable.Columns["Done"];
			done.ColumnType = ColumnType.CheckBox;
			done.EditType = EditType.CheckBox;
			Application.DoEvents();
			Rectangle cell = grid.GetCellBounds(0, done);

			ClickAt(grid, new Point(cell.Left + cell.Width / 2, cell.Top + cell.Height / 2));
			grid.UpdateData();

			Assert.Equal(true, tasks.Rows[0]["Done"]);
		}

		[Fact]
		public void TextTypedIntoTheNewRowAddsARecordWithIt()
		{
			DataSet data = CreateCustomers();
			GridEX grid = CreateShownGrid();
			grid.DataSource = data;
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			grid.AllowAddNew = InheritableBoolean.True;
			Application.DoEvents();
			Point header = FindHeaderRow(grid);
			Point newRow = new Point(grid.Width / 3, header.Y + 20);
			Assert.Equal(GridArea.NewRowCell, grid.HitTest(newRow.X, newRow.Y));

			ClickAt(grid, newRow, "type Delta");
			grid.UpdateData();

			Assert.Equal(4, data.Tables["Customers"].Rows.Count);
			Assert.Equal("Delta", data.Tables["Customers"].Rows[3]["Name"]);
		}

		[Fact]
		public void TheDeleteKeyDeletesTheSelectedRow()
		{
			DataSet data = CreateCustomers();
			GridEX grid = CreateShownGrid();
			grid.DataSource = data;
			grid.DataMember = "Customers";
			grid.RetrieveStructure();
			grid.AllowDelete = InheritableBoolean.True;
			grid.AllowEdit = InheritableBoolean.False;
			Application.DoEvents();
			Point header = FindHeaderRow(grid);

			// The second row, Beta.
			ClickAt(grid, new Point(header.X + 10, header.Y + 36), "key Delete");

			Assert.Equal(2, grid.RowCount);
			Assert.Equal(2, data.Tables["Customers"].Rows.Count);
			Assert.Equal("Gamma", data.Tables["Customers"].Rows[1]["Name"]);
		}

		[Fact]
		public void ClickingARowsCheckBoxChecksTheRow()
		{
			GridEX grid = CreateBoundCustomers();
			grid.RootTable.Columns["Id"].ShowRowSelector = true;
			Application.DoEvents();
			Point header = FindHeaderRow(grid);

			// The check box at the left of the second row's first cell.
			ClickAt(grid, new Point(header.X + 8, header.Y + 36));

			Assert.False(grid.GetRow(0).IsChecked);
			Assert.True(grid.GetRow(1).IsChecked);

			// The third row's check box beside its cell in edit.
			ClickAt(grid, new Point(header.X + 40, header.Y + 52));
			ClickAt(grid, new Point(header.X + 8, header.Y + 52));
			Assert.True(grid.GetRow(2).IsChecked);
		}

		[Fact]
		public void ValuesTypedIntoAMultipleValuesComboCellAreWritten()
		{
			DataTable tags = new DataTable("Tags");
			tags.Columns.Add("Kinds", typeof(object));
			tags.Rows.Add(new object[] { new object[] { 1 } });
			GridEX grid = CreateShownGrid();
			grid.DataSource = tags;
			grid.RetrieveStructure();
			GridEXColumn kinds = grid.RootTable.Columns["Kinds"];
			kinds.EditType = EditType.Combo;
			kinds.MultipleValues = true;
			kinds.HasValueList = true;
			kinds.ValueList.Add(1, "Bug");
			kinds.ValueList.Add(2, "Task");
			Application.DoEvents();

			Rectangle cell = grid.GetCellBounds(0, kinds);
			ClickAt(grid, new Point(cell.Left + 10, cell.Top + cell.Height / 2), "key ctrl+a type Task,Bug");
			grid.UpdateData();

			Assert.Equal(new object[] { 2, 1 }, tags.Rows[0]["Kinds"]);
		}
	}
}
