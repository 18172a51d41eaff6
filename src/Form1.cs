/*
 * Shows six in-memory rows as a two-level tree in a Syncfusion data-bound grid. The constructor
 * fills the table after InitializeComponent has created it inside a DataSet. GetGDBG then binds
 * the grid to a view of the rows whose Column5 is empty, and adds a self-relation from Column1 to
 * Column5 so the remaining rows appear as children. The constructor then maps and hides columns on
 * the returned grid, and GDBG_CellDrawn blanks the first column of childless rows as they are
 * painted.
 */
namespace GGCTree
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Syncfusion.Windows.Forms.Grid;

	using System.Data;
	using System.Data.OleDb;


	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		#region Controls
		//client controls
		private System.Data.DataSet dataSet1;
		private System.Data.DataTable dataTable1;
		private System.Data.DataColumn dataColumn1;
		private System.Data.DataColumn dataColumn2;
		private System.Data.DataColumn dataColumn3;
		private System.Data.DataColumn dataColumn4;
		private System.Data.DataColumn dataColumn5;

		#endregion

		#region Class Data

		private System.ComponentModel.Container components = null;

		private Syncfusion.Windows.Forms.Grid.GridDataBoundGrid GDBG;

		#endregion

		public Form1()
		{
			#region WindowsFormDesigner generated code
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Column5 holds the Column1 value of the parent row and an empty string marks a root,
			// so rows 2 and 6 are roots, row 1 is a child of 2, and rows 3 to 5 are children of 6.
			this.dataTable1.Rows.Add(new object[] {"1", "2", "3", "4", "2"});
			this.dataTable1.Rows.Add(new object[] {"2", "2", "3", "4", ""});
			this.dataTable1.Rows.Add(new object[] {"3", "2", "3", "4", "6"});
			this.dataTable1.Rows.Add(new object[] {"4", "2", "3", "4", "6"});
			this.dataTable1.Rows.Add(new object[] {"5", "2", "3", "4", "6"});
			this.dataTable1.Rows.Add(new object[] {"6", "2", "3", "4", ""});

			// GetGDBG reads dataTable1 and its owning DataSet, so it must run after
			// InitializeComponent has created both.
			this.GDBG = this.GetGDBG();

			GridBoundColumn gbcol1 = new GridBoundColumn();
			gbcol1.HeaderText = "Column One";
			gbcol1.MappingName = "Column1";
			GridBoundColumn gbcol2 = new GridBoundColumn();
			gbcol2.HeaderText = "Column Two";
			gbcol2.MappingName = "Column2";
			GridBoundColumn gbcol3 = new GridBoundColumn();
			gbcol3.HeaderText = "Column Three";
			gbcol3.MappingName = "Column3";
			GridBoundColumn gbcol4 = new GridBoundColumn();
			gbcol4.HeaderText = "Column Four";
			gbcol4.MappingName = "Column4";
			GridBoundColumn gbcol5 = new GridBoundColumn();
			gbcol5.HeaderText = "Column Five";
			gbcol5.MappingName = "Column5";

			this.GDBG.Binder.GridBoundColumns.Add(gbcol1);
			this.GDBG.Binder.GridBoundColumns.Add(gbcol2);
			this.GDBG.Binder.GridBoundColumns.Add(gbcol3);
			this.GDBG.Binder.GridBoundColumns.Add(gbcol4);
			this.GDBG.Binder.GridBoundColumns.Add(gbcol5);

			// Column2 and Column5 stay bound but are hidden, so the parent key used by the
			// relation is not shown.
			this.GDBG.Model.Cols.Hidden["Column1"] = false;
			this.GDBG.Model.Cols.Hidden["Column2"] = true;
			this.GDBG.Model.Cols.Hidden["Column3"] = false;
			this.GDBG.Model.Cols.Hidden["Column4"] = false;
			this.GDBG.Model.Cols.Hidden["Column5"] = true;

		}

		#region GetDataBoundGrid
		private GridDataBoundGrid GetGDBG()
		{
			GridDataBoundGrid gcGetDataBoundGrid;

			gcGetDataBoundGrid = new Syncfusion.Windows.Forms.Grid.GridDataBoundGrid();

			gcGetDataBoundGrid.AllowDragSelectedCols = true;
			
			gcGetDataBoundGrid.Location = new System.Drawing.Point(8, 4);
			gcGetDataBoundGrid.Name = "GDBG";
			gcGetDataBoundGrid.OptimizeInsertRemoveCells = true;
			gcGetDataBoundGrid.ShowCurrentCellBorderBehavior = Syncfusion.Windows.Forms.Grid.GridShowCurrentCellBorder.LowMemoryBorder;
			gcGetDataBoundGrid.Size = new System.Drawing.Size(488, 225);
			gcGetDataBoundGrid.SmartSizeBox = false;
			gcGetDataBoundGrid.SortBehavior = Syncfusion.Windows.Forms.Grid.GridSortBehavior.ListSort;
			gcGetDataBoundGrid.TabIndex = 0;
			gcGetDataBoundGrid.Text = "gridDataBoundGrid1";

			gcGetDataBoundGrid.UseListChangedEvent = true;
			this.Controls.Add(gcGetDataBoundGrid);

			DataView _dataView = new DataView(dataTable1);
			// Only root rows pass this filter; child rows are reached through the relation.
			_dataView.RowFilter = "Column5 = ''";

			// add my relation to dataview table dataset relations collection.
			_dataView.Table.DataSet.Relations.Add("Relation1", _dataView.Table.Columns["Column1"], 
				_dataView.Table.Columns["Column5"], false);

			// The relation was added with createConstraints false, so no unique or foreign key
			// constraint is created and empty Column5 values need no matching parent; adding it
			// again under the same name would throw, so GetGDBG can only be called once.
			gcGetDataBoundGrid.DataSource = _dataView;

			// The child level hides its headers so child rows sit directly under their parent,
			// while the root level keeps its header row.
			GridHierarchyLevel childLevel = gcGetDataBoundGrid.Binder.AddRelation("Relation1");
			childLevel.ShowHeaders = false;
			gcGetDataBoundGrid.Binder.RootHierarchyLevel.ShowHeaders = true;
		
			gcGetDataBoundGrid.CellDrawn +=new GridDrawCellEventHandler(GDBG_CellDrawn);
			gcGetDataBoundGrid.Binder.OptimizeListChangedEvent = true;
			return gcGetDataBoundGrid;
		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			// Components are released only when disposing is true; the base call runs in both
			// cases.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataTable1 = new System.Data.DataTable();
			this.dataColumn1 = new System.Data.DataColumn();
			this.dataColumn2 = new System.Data.DataColumn();
			this.dataColumn3 = new System.Data.DataColumn();
			this.dataColumn4 = new System.Data.DataColumn();
			this.dataColumn5 = new System.Data.DataColumn();
			this.dataSet1 = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();

			// 
			// dataTable1
			// 
			this.dataTable1.Columns.AddRange(new System.Data.DataColumn[] {
																			  this.dataColumn1,
																			  this.dataColumn2,
																			  this.dataColumn3,
																			  this.dataColumn4,
																			  this.dataColumn5});
			this.dataTable1.TableName = "Table1";
			// 
			// dataColumn1
			// 
			this.dataColumn1.ColumnName = "Column1";
			// 
			// dataColumn2
			// 
			this.dataColumn2.ColumnName = "Column2";
			// 
			// dataColumn3
			// 
			this.dataColumn3.ColumnName = "Column3";
			// 
			// dataColumn4
			// 
			this.dataColumn4.ColumnName = "Column4";
			// 
			// dataColumn5
			// 
			this.dataColumn5.ColumnName = "Column5";
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			this.dataSet1.Locale = new System.Globalization.CultureInfo("en-US");
			this.dataSet1.Tables.AddRange(new System.Data.DataTable[] {
																		  this.dataTable1});

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 278);
			this.Name = "Form1";
			this.Text = "Form2";
			((System.ComponentModel.ISupportInitialize)(this.dataTable1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
		}
		#endregion
		#endregion
		#region Main

		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		#endregion
		#region Misc Methods
		/// <summary>
		/// Acts only on column 1 cells. childcount starts at -1, so while the current cell is being
		/// edited the cell is left as drawn.
		/// </summary>
		private void GDBG_CellDrawn(object sender, GridDrawCellEventArgs e)
		{
			GridDataBoundGrid grd = (GridDataBoundGrid)sender;

			if(e.ColIndex == 1)
			{
				int childcount = -1;
				if(!grd.CurrentCell.IsEditing)
				{
					GridBoundRecordState rs = grd.Binder.GetRecordStateAtRowIndex(e.RowIndex);
					childcount = rs.ChildCount;
					// For a collapsed row, the row is expanded just long enough to read ChildCount
					// and then collapsed again; BeginUpdate and suspended change events keep that
					// round trip from repainting or raising events while a paint is in progress.
					if(!grd.IsExpandedAtRowIndex(e.RowIndex))
					{
						grd.BeginUpdate();
						grd.Model.SuspendChangeEvents();
						grd.ExpandAtRowIndex(e.RowIndex);
						childcount = rs.ChildCount;
						grd.CollapseAtRowIndex(e.RowIndex);
						grd.Model.ResumeChangeEvents();
						grd.EndUpdate();
					}
					
				}

				// The cell is covered with its own back color for rows with no children, for the
				// last row index, and while a new record is being added; for example, the row for
				// record 1 has no children, so its cell is blanked.
				if((childcount == 0) || (e.RowIndex == grd.Model.RowCount) || (grd.Binder.IsAddNew) )
				{
					Brush bgBrush = new System.Drawing.SolidBrush(e.Style.BackColor);

					try
					{
						e.Graphics.FillRectangle(bgBrush, e.Bounds);
						e.Cancel = true;
					}
					finally
					{
						bgBrush.Dispose();
					}
				}
			}
		}
		#endregion
	}
}
