// Stand-in for the grid library (namespace Syncfusion.Windows.Forms.Grid), which no registry here serves
// without a paid licence. It is a plain data-bound tree grid written from what Form1 calls, and nothing
// more: it has no cell editor, so CurrentCell.IsEditing is always false, and the properties Form1 sets
// for looks and speed are only kept.
namespace Syncfusion.Windows.Forms.Grid
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;

	public enum GridShowCurrentCellBorder { LowMemoryBorder }

	public enum GridSortBehavior { ListSort }

	public delegate void GridDrawCellEventHandler(object sender, GridDrawCellEventArgs e);

	public class GridDrawCellEventArgs : CancelEventArgs
	{
		public int ColIndex { get; internal set; }
		public int RowIndex { get; internal set; }
		public GridStyleInfo Style { get; internal set; }
		public Graphics Graphics { get; internal set; }
		public Rectangle Bounds { get; internal set; }
	}

	public class GridStyleInfo
	{
		public Color BackColor { get; set; }
	}

	public class GridBoundColumn
	{
		public string HeaderText { get; set; }
		public string MappingName { get; set; }
	}

	public class GridHierarchyLevel
	{
		public bool ShowHeaders { get; set; }
	}

	public class GridBoundRecordState
	{
		// The children the relation found when the record was last expanded.
		public int ChildCount { get; internal set; }
		internal bool Expanded;
	}

	public class GridCurrentCell
	{
		public bool IsEditing { get { return false; } }
	}

	public class GridCols
	{
		public Dictionary<string, bool> Hidden { get; } = new Dictionary<string, bool>();
	}

	public class GridModel
	{
		internal GridBinder Binder;
		internal int Suspended;

		public GridCols Cols { get; } = new GridCols();

		// The index of the last row, the add-new row.
		public int RowCount { get { return Binder.Rows().Count - 1; } }

		public void SuspendChangeEvents() { Suspended++; }
		public void ResumeChangeEvents() { Suspended--; }
	}

	// A shown row: a record at its depth in the tree, a header (Header) or the add-new row (neither).
	class GridRow
	{
		internal DataRowView Record;
		internal int Depth;
		internal bool Header;
	}

	public class GridBinder
	{
		internal DataView View;
		internal string Relation;
		GridHierarchyLevel childLevel;
		readonly Dictionary<DataRow, GridBoundRecordState> states = new Dictionary<DataRow, GridBoundRecordState>();

		public List<GridBoundColumn> GridBoundColumns { get; } = new List<GridBoundColumn>();
		public GridHierarchyLevel RootHierarchyLevel { get; } = new GridHierarchyLevel();
		public bool OptimizeListChangedEvent { get; set; }

		// The relation goes from the table to itself, so each child level shows through it again.
		public GridHierarchyLevel AddRelation(string relationName)
		{
			Relation = relationName;
			return childLevel = new GridHierarchyLevel();
		}

		public bool IsAddNew
		{
			get
			{
				foreach (DataRowView record in View)
					if (record.IsNew)
						return true;
				return false;
			}
		}

		public GridBoundRecordState GetRecordStateAtRowIndex(int rowIndex)
		{
			return StateOf(Rows()[rowIndex].Record);
		}

		internal GridBoundRecordState StateOf(DataRowView record)
		{
			GridBoundRecordState state;
			if (record == null)
				return new GridBoundRecordState();
			if (!states.TryGetValue(record.Row, out state))
				states[record.Row] = state = new GridBoundRecordState();
			return state;
		}

		// Row 0 is the header, then the records with the children of each expanded one, last the add-new row.
		internal List<GridRow> Rows()
		{
			List<GridRow> rows = new List<GridRow> { new GridRow { Header = true } };
			AddRecords(rows, View, 0);
			rows.Add(new GridRow());
			return rows;
		}

		void AddRecords(List<GridRow> rows, DataView view, int depth)
		{
			foreach (DataRowView record in view)
			{
				rows.Add(new GridRow { Record = record, Depth = depth });
				if (StateOf(record).Expanded)
				{
					if (childLevel.ShowHeaders)
						rows.Add(new GridRow { Header = true, Depth = depth + 1 });
					AddRecords(rows, record.CreateChildView(Relation), depth + 1);
				}
			}
		}
	}

	public class GridDataBoundGrid : Control
	{
		const int RowHeight = 18;
		int updates;

		public GridDataBoundGrid()
		{
			Model = new GridModel { Binder = Binder };
		}

		public GridBinder Binder { get; } = new GridBinder();
		public GridModel Model { get; }
		public GridCurrentCell CurrentCell { get; } = new GridCurrentCell();
		/// <summary>
		/// Only a DataView is accepted here: any other source, such as a DataTable or a list,
		/// throws InvalidCastException on this cast, whereas the Syncfusion grid binds those as
		/// well.
		/// </summary>
		public object DataSource { get { return Binder.View; } set { Binder.View = (DataView)value; } }
		public bool AllowDragSelectedCols { get; set; }
		public bool OptimizeInsertRemoveCells { get; set; }
		public GridShowCurrentCellBorder ShowCurrentCellBorderBehavior { get; set; }
		public bool SmartSizeBox { get; set; }
		public GridSortBehavior SortBehavior { get; set; }
		public bool UseListChangedEvent { get; set; }

		public event GridDrawCellEventHandler CellDrawn;

		/// <summary>
		/// These only count nested calls, which SetExpanded checks before it invalidates; unlike
		/// the Syncfusion grid, painting is not suspended, so a Refresh between BeginUpdate and
		/// EndUpdate still paints.
		/// </summary>
		public void BeginUpdate() { updates++; }
		public void EndUpdate() { updates--; }

		public bool IsExpandedAtRowIndex(int rowIndex)
		{
			return Binder.GetRecordStateAtRowIndex(rowIndex).Expanded;
		}

		public void ExpandAtRowIndex(int rowIndex) { SetExpanded(rowIndex, true); }
		public void CollapseAtRowIndex(int rowIndex) { SetExpanded(rowIndex, false); }

		void SetExpanded(int rowIndex, bool expanded)
		{
			DataRowView record = Binder.Rows()[rowIndex].Record;
			if (record == null)
				return;
			GridBoundRecordState state = Binder.StateOf(record);
			if (expanded)
				state.ChildCount = record.CreateChildView(Binder.Relation).Count;
			state.Expanded = expanded;
			if (updates == 0 && Model.Suspended == 0)
				Invalidate();
		}

		// Column 0 is the row header, 1 the button, then the bound columns that are not hidden.
		static int ColLeft(int colIndex)
		{
			// Widths are fixed in this stub, 20 pixels for each of the first two columns and 100
			// for each bound one, where the Syncfusion grid lets widths be set. For example,
			// column 3 starts at 40 + (3 - 2) * 100 = 140.
			return colIndex < 2 ? colIndex * 20 : 40 + (colIndex - 2) * 100;
		}

		int FirstRow { get { return Binder.RootHierarchyLevel.ShowHeaders ? 0 : 1; } }

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			int row = e.Y / RowHeight + FirstRow;
			if (e.X >= ColLeft(1) && e.X < ColLeft(2) && row <= Model.RowCount)
			{
				if (IsExpandedAtRowIndex(row))
					CollapseAtRowIndex(row);
				else
					ExpandAtRowIndex(row);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			List<GridRow> rows = Binder.Rows();
			bool hidden;
			List<GridBoundColumn> columns = Binder.GridBoundColumns.FindAll(
				c => !(Model.Cols.Hidden.TryGetValue(c.MappingName, out hidden) && hidden));
			for (int rowIndex = FirstRow; rowIndex < rows.Count; rowIndex++)
			{
				GridRow row = rows[rowIndex];
				for (int colIndex = 0; colIndex < columns.Count + 2; colIndex++)
				{
					Rectangle bounds = new Rectangle(ColLeft(colIndex), (rowIndex - FirstRow) * RowHeight,
						ColLeft(colIndex + 1) - ColLeft(colIndex), RowHeight);
					GridStyleInfo style = new GridStyleInfo();
					style.BackColor = row.Header || colIndex == 0 ? SystemColors.Control : SystemColors.Window;
					using (Brush back = new SolidBrush(style.BackColor))
						e.Graphics.FillRectangle(back, bounds);
					e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
					e.Graphics.DrawString(CellText(row, colIndex, columns), Font, SystemBrushes.WindowText, bounds);
					if (CellDrawn != null)
						CellDrawn(this, new GridDrawCellEventArgs { ColIndex = colIndex, RowIndex = rowIndex,
							Style = style, Graphics = e.Graphics, Bounds = bounds });
				}
			}
		}

		string CellText(GridRow row, int colIndex, List<GridBoundColumn> columns)
		{
			if (colIndex == 0 || (row.Record == null && !row.Header))
				return "";
			if (row.Header)
				return colIndex == 1 ? "" : columns[colIndex - 2].HeaderText;
			if (colIndex == 1)
				return Binder.StateOf(row.Record).Expanded ? "-" : "+";
			return (colIndex == 2 ? new string(' ', 4 * row.Depth) : "") + row.Record[columns[colIndex - 2].MappingName];
		}
	}
}
