namespace GGCTree.Tests
{
	using System.Data;
	using System.Reflection;
	using System.Windows.Forms;
	using Syncfusion.Windows.Forms.Grid;
	using Xunit;

	public class Form1Tests
	{
		// The grid of a shown Form1, the control named "GDBG".
		static GridDataBoundGrid ShowGrid(Form1 form)
		{
			form.Show();
			return (GridDataBoundGrid)form.Controls["GDBG"];
		}

		// A click on the button cell of a row: rows are 18 pixels high, the button column 20 to 40.
		static void Click(GridDataBoundGrid grid, int rowIndex)
		{
			typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 30, rowIndex * 18 + 9, 0) });
		}

		// Paints the grid and tells, a character a row, whether Form1 blanked the button ('x') or not ('+').
		static string Buttons(GridDataBoundGrid grid)
		{
			char[] buttons = new string('?', grid.Model.RowCount + 1).ToCharArray();
			GridDrawCellEventHandler read = (sender, e) =>
			{
				if (e.ColIndex == 1)
					buttons[e.RowIndex] = e.Cancel ? 'x' : '+';
			};
			grid.CellDrawn += read;
			grid.Refresh();
			grid.CellDrawn -= read;
			return new string(buttons);
		}

		[Fact]
		public void StartShowsTheRootRowsWithTwoColumnsHidden()
		{
			using (Form1 form = new Form1())
			{
				GridDataBoundGrid grid = ShowGrid(form);
				int cells = 0;
				grid.CellDrawn += (sender, e) => cells++;
				grid.Refresh();
				Assert.Equal("Form2", form.Text);
				// The header, "2", "6" and the add-new row, each with row header, button and three columns.
				Assert.Equal(3, grid.Model.RowCount);
				Assert.Equal(4 * 5, cells);
			}
		}

		[Fact]
		public void ClicksOpenAndCloseTheChildrenOfARow()
		{
			using (Form1 form = new Form1())
			{
				GridDataBoundGrid grid = ShowGrid(form);
				Click(grid, 2);
				Assert.True(grid.IsExpandedAtRowIndex(2));
				Assert.Equal(6, grid.Model.RowCount); // "3", "4" and "5" under "6", with no header between
				Click(grid, 2);
				Assert.Equal(3, grid.Model.RowCount);
				Click(grid, 1);
				Assert.Equal(4, grid.Model.RowCount); // "1" under "2"
			}
		}

		[Fact]
		public void ButtonsAreBlankedOnRowsWithoutChildrenAndWhileARowIsAdded()
		{
			using (Form1 form = new Form1())
			{
				GridDataBoundGrid grid = ShowGrid(form);
				Assert.Equal("x++x", Buttons(grid));
				Click(grid, 2);
				Assert.Equal("x++xxxx", Buttons(grid));
				((DataView)grid.DataSource).AddNew();
				Assert.Equal("xxxxxxxx", Buttons(grid));
			}
		}
	}
}
