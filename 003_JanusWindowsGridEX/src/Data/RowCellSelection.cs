/*
 * Tracks which cells of one grid row are selected, as a three-state status plus a dictionary of
 * selected columns that is used only in the partial state and whose values are always true. The
 * all-cells state keeps the dictionary null and treats every selectable column of the row's table
 * as selected. In that state IsCellSelected answers true while GetSelectedColumns returns null.
 * SetCellSelected and SelectOnlyCell move between the states, and they expand the all-cells state
 * into an explicit set when one column has to be left out.
 */
namespace Janus.Windows.GridEX.Data
{
	using System;
	using System.Collections.Generic;

	using Janus.Data;
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.Internal;

	internal class RowCellSelection 
	{
		private CellSelectionStatus status ;
		private JanusRow row ;

		private Dictionary<GridEXColumn,bool> selectedColumns ;

		internal RowCellSelection ( JanusRow row )
		{
			this.row = row ;
			this.status = CellSelectionStatus.NoCellIsSelected ;
		}

		internal JanusRow Row
		{
			get
			{
				return this.row ;
			}
		}

		internal CellSelectionStatus Status
		{
			get
			{
				return this.status ;
			}
		}

		/// <summary>
		/// The checks run in order. A column from another table or an unselectable column is never
		/// selected, even in the all-cells state, which otherwise answers true without consulting
		/// the dictionary.
		/// </summary>
		internal bool IsCellSelected ( GridEXColumn column )
		{
			if ( column.Table != this.row.Table )
			{
				return false ;
			}
			if ( this.status == CellSelectionStatus.NoCellIsSelected )
			{
				return false ;
			}
			if ( !column.Selectable )
			{
				return false ;
			}
			if ( this.status == CellSelectionStatus.AllCellsAreSelected )
			{
				return true;
			}

			return this.ContainsColumn ( column ) ;
		}

		internal void SetCellSelected ( GridEXColumn column , bool selected )
		{
			if ( selected )
			{
				if ( this.IsCellSelected ( column ) || ( this.status == CellSelectionStatus.AllCellsAreSelected ) || this.ContainsColumn ( column ) )
				{
					return ;
				}
				if ( this.selectedColumns == null )
				{
					this.selectedColumns = new Dictionary<GridEXColumn,bool> ( ) ;
				}

				this.selectedColumns.Add ( column , true );

				this.status = CellSelectionStatus.SomeCellsAreSelected ;
			}
			else if ( this.IsCellSelected ( column ) )
			{
				// The all-cells state has no list to remove from, so it is expanded: with
				// selectable columns A, B and C, deselecting B leaves {A, C}. If the column was
				// the only selectable one, the dictionary stays empty while the status becomes
				// SomeCellsAreSelected.
				if ( this.status == CellSelectionStatus.AllCellsAreSelected )
				{
					this.selectedColumns = new Dictionary<GridEXColumn,bool> ( ) ;
					GridEXTable table = this.Table;

					foreach ( GridEXColumn otherColumn in table.Columns )
					{				
						if ( ( otherColumn != column ) && otherColumn.Selectable )
						{
							this.selectedColumns.Add ( otherColumn , true ) ;
						}
					}
					this.status = CellSelectionStatus.SomeCellsAreSelected ;
				}
				else
				{

					if ( this.selectedColumns != null )
					{
						this.selectedColumns.Remove ( column );
						if ( this.selectedColumns.Count == 0 )
						{
							this.selectedColumns = null ;
							this.status = CellSelectionStatus.NoCellIsSelected ;
						}
					}
				}
			}
		}

		internal void SelectAllCells ( )
		{
			this.status = CellSelectionStatus.AllCellsAreSelected ;

			if ( this.selectedColumns != null )
			{
				this.selectedColumns.Clear ( ) ;
			}

			this.selectedColumns = null ;
		}

		internal void ClearSelection ( )
		{
			this.status = CellSelectionStatus.NoCellIsSelected ;

			if ( this.selectedColumns != null )
			{
				this.selectedColumns.Clear ( ) ;
			}
			this.selectedColumns = null ;
		}

		internal void SelectOnlyCell ( GridEXColumn column )
		{
			if ( ( column == null ) || !this.IsCellSelected ( column ) )
			{
				this.ClearSelection ( ) ;
			}
			else if ( ( this.status == CellSelectionStatus.AllCellsAreSelected ) || ( this.selectedColumns == null ) )
			{
				this.status = CellSelectionStatus.SomeCellsAreSelected ;
				if ( this.selectedColumns == null )
				{
					this.selectedColumns = new Dictionary<GridEXColumn,bool> ( ) ;
				}
				this.selectedColumns.Add ( column , true ) ;
			}
			else
			{
				// The keys are copied first because removing entries while enumerating the
				// dictionary's key collection would throw.
				GridEXColumn[] columnArray = new GridEXColumn[this.selectedColumns.Keys.Count];
				this.selectedColumns.Keys.CopyTo ( columnArray , 0 ) ;

				foreach ( GridEXColumn otherColumn in columnArray )
				{
					if ( otherColumn != column )
					{
						this.selectedColumns.Remove ( otherColumn ) ;
					}
				}

				this.status = CellSelectionStatus.SomeCellsAreSelected ;
			}
		}

		private GridEXTable Table
		{
			get
			{
				return ( this.row.Table as GridEXTable ) ;
			}
		}

		private bool ContainsColumn ( GridEXColumn column )
		{
			if ( this.selectedColumns == null )
			{
				return false;
			}

			return this.selectedColumns.ContainsKey(column);
		}

		internal List<GridEXColumn> GetSelectedColumns ( )
		{
			// Returns null rather than an empty list, including in the all-cells state, so callers
			// must check Status to tell those cases apart.
			if ( ( this.selectedColumns == null ) || ( this.selectedColumns.Count <= 0 ) )
			{
				return null ;
			}
			List<GridEXColumn> list = new List<GridEXColumn>();
			foreach ( GridEXColumn column in this.selectedColumns.Keys )
			{
				list.Add ( column ) ;
			}
			return list ;
		}

	}
}
