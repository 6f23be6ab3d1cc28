/*
 * Holds two kinds of grid layout rows. JNSCF is a list of JNSCH rows, each with a location and
 * size and optionally a child GridEX that is hosted hidden in the table's grid. JNSCI is a list of
 * JNSCJ rows that UpdateAbsolutePositions stacks vertically while counting the data rows that fit.
 * Each JNSCJ holds JNSCK layout items; it finds cells by column and derives the row's bounds and
 * widths from those items.
 */
namespace Janus.Windows.GridEX.Internal
{
	using System;
	using System.Collections;
	using System.Drawing;
	using Janus.Windows.GridEX;

	#region JNSCF

	/// <summary>
	/// Owns its rows: Clear disposes each one, which disposes any hosted GridEX, before emptying
	/// the list.
	/// </summary>
	internal class JNSCF : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList _Children;
		private int m_HierarchicalModeHeaderHeight;

		internal JNSCF()
		{
			_Children = new System.Collections.ArrayList();
		}

		internal int Count
		{
			get { return _Children.Count; }
		}

		internal JNSCH this[int index]
		{
			get { return (JNSCH)_Children[index]; }
		}

		internal void AddRow(JNSCH row)
		{
			_Children.Add(row);
		}

		internal void InsertRow(JNSCH row)
		{
			this.InsertRow(0, row);
		}

		internal void InsertRow(int index, JNSCH row)
		{
			_Children.Insert(index, row);
		}

		internal void Clear()
		{
			foreach (JNSCH r in _Children)
			{
				r.Dispose();
			}
			_Children.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _Children.GetEnumerator();
		}

		internal int HierarchicalModeHeaderHeight
		{
			get { return m_HierarchicalModeHeaderHeight; }
			set { m_HierarchicalModeHeaderHeight = value; }
		}
	}

	/// <summary>
	/// Offsets stored in the row's items are relative to Location and turn into grid coordinates
	/// through GetItemRect.
	/// </summary>
	internal class JNSCH : JNSCG
	{
		private GridEX m_GridEX = null;

		internal ArrayList Children;
		internal GridEXTable _Table;
		internal int GroupRowsTopMargin;
		internal int Indent;
		internal Size RowSize;
		internal LayoutRowType _RowType;

		internal Point Location;
		internal GridEXRow Row;
		internal JNSCK LayoutItem = null;
		internal JNSCH(LayoutRowType rowType, GridEXTable table)
		{
			_RowType = rowType;
			_Table = table;
			Children = new ArrayList();
		}

		IList JNSCG.Items
		{
			get { return Children; }
		}

		public GridEXTable Table
		{
			get { return _Table; }
		}

		/// <summary>
		/// Gives -1 when no GridEXRow is attached.
		/// </summary>
		public int Position
		{
			get
			{
				if (Row != null)
				{
					return Row.Position;
				}
				else
					return -1;
			}
		}

		public GridEXRow GridEXRow
		{
			get { return Row; }
		}

		internal Rectangle GetGroupRowBound()
		{
			Rectangle r = new Rectangle(Location, new Size(RowSize.Width, RowSize.Height));
			return r;
		}

		/// <summary>
		/// Leaves out the group margin at the top. Example: Location (0,100), size 500x40 and
		/// margin 10 give (0,110,500,30).
		/// </summary>
		internal Rectangle GetRowBound()
		{
			Rectangle r = new Rectangle(Location.X, Location.Y + GroupRowsTopMargin
			, RowSize.Width, RowSize.Height - GroupRowsTopMargin);
			return r;
		}

		public Rectangle GetItemRect(Rectangle rect)
		{
			rect.Offset(Location);
			return rect;
		}

		internal int Height
		{
			get { return RowSize.Height; }
		}

		internal int Width
		{
			get { return RowSize.Width; }
			set { RowSize.Width = value; }
		}

		/// <summary>
		/// A newly assigned grid is hidden and added to the controls of the table's own GridEX; a
		/// grid set earlier is not removed.
		/// </summary>
		public GridEX GridEX
		{
			get { return m_GridEX; }
			set
			{
				if (value != m_GridEX)
				{
					m_GridEX = value;
					if (m_GridEX != null)
					{
						m_GridEX.Visible = false;
						if (_Table != null)
						{
							GridEX gx = _Table.GridEX;
							if (gx != null)
								gx.Controls.Add(m_GridEX);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the hosted GridEX is released; the row's other fields are kept.
		/// </summary>
		public void Dispose()
		{
			if (m_GridEX != null)
			{
				m_GridEX.Dispose();
				m_GridEX = null;
			}
		}
	}
	#endregion

	#region JNSCJ
	/// <summary>
	/// Unlike JNSCF, Clear does not dispose rows; it detaches each item from its parent and empties
	/// each row's item list.
	/// </summary>
	internal class JNSCI : System.Collections.IEnumerable
	{
		private System.Collections.ArrayList _AbsoluteChildren;
		private int m_AbsoluteHeight;
		private int m_VisibleRowCount;

		internal JNSCI()
		{
			_AbsoluteChildren = new System.Collections.ArrayList();
		}

		internal int Count
		{
			get { return _AbsoluteChildren.Count; }
		}

		internal JNSCJ this[int index]
		{
			get { return (JNSCJ)_AbsoluteChildren[index]; }
		}

		internal void AddRow(JNSCJ row)
		{
			_AbsoluteChildren.Add(row);
		}

		internal void InsertRow(JNSCJ row)
		{
			this.InsertRow(0, row);
		}

		internal void InsertRow(int index, JNSCJ row)
		{
			_AbsoluteChildren.Insert(index, row);
		}

		internal void Clear()
		{
			foreach (JNSCJ childNode in this)
			{
				foreach (JNSCK c in childNode.Children)
				{
					c._Parent = null;
				}
				childNode.Children.Clear();
			}

			_AbsoluteChildren.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return _AbsoluteChildren.GetEnumerator();
		}

		internal int AbsoluteHeight
		{
			get { return m_AbsoluteHeight; }
		}

		/// <summary>
		/// Stacks rows from the starting Y. Example: start 30, heights 20, 20, 20 and limit 50 give
		/// Y values 30, 50, 70 and running heights 20, 40, 60. Only the first two rows, if they are
		/// data rows, are counted as visible.
		/// </summary>
		internal void UpdateAbsolutePositions(int height, int heigh2)
		{
			int AbsoluteY = height;
			int visibleRowCount = 0;
			m_AbsoluteHeight = 0;
			foreach (JNSCJ r in _AbsoluteChildren)
			{
				r.AbsolutePosition.Y = AbsoluteY;
				AbsoluteY += r.Height;
				m_AbsoluteHeight += r.Height;

				// Empty, spacer and column-header rows take space but are never counted as visible
				// rows.
				if (r._RowType != LayoutRowType.EmptyRow &&
					r._RowType != LayoutRowType.Space &&
					r._RowType != LayoutRowType.ColumnHeader && m_AbsoluteHeight <= heigh2)
					visibleRowCount += 1;
			}
			m_VisibleRowCount = visibleRowCount;
		}

		internal int VisibleRowCount
		{
			get { return m_VisibleRowCount; }
		}
	}

	internal class JNSCJ : JNSCG
	{
		internal ArrayList Children;
		internal GridEXTable _Table;
		internal bool DefaultAllowAdd;
		internal int Height;
		internal int Width;
		internal int _GroupLevel;
		internal int _IndentLevel;
		internal int _RowIndex;
		internal LayoutRowType _RowType;

		internal Point AbsolutePosition;
		internal GridEXRow _DisplayableRow;
		private Rectangle _Bounds;
		internal JNSCJ(LayoutRowType rowType, GridEXTable table)
		{
			_RowType = rowType;
			_RowIndex = -1;
			_Table = table;
			Children = new ArrayList();

		}

		IList JNSCG.Items
		{
			get { return Children; }
		}

		public GridEXTable Table
		{
			get { return _Table; }
		}

		/// <summary>
		/// Empty rows return the index stored on the row (-1 unless set). Other rows return the row
		/// buffer's IndexInWex, with 0 when there is no buffer or reading it throws.
		/// </summary>
		internal int RowIndex
		{
			get
			{
				if (_RowType == LayoutRowType.EmptyRow)
					return _RowIndex;
				else
					// Return the position index of the row buffer; some functions of the grid need this value to work.
					try
					{
						if (_DisplayableRow != null && _DisplayableRow.RowBuffer != null)
							return _DisplayableRow.RowBuffer.IndexInWex;
						else
							return 0;
					}
					catch (Exception)
					{
						return 0;
					}
			}
		}

		public GridEXRow GridEXRow
		{
			get { return _DisplayableRow; }
		}

		public Rectangle GetItemRect(Rectangle rect)
		{
			rect.Offset(AbsolutePosition);
			return rect;
		}

		/// <summary>
		/// Matches only plain cells. FindItemForColumn also accepts filter-row, group-total and
		/// total-row cells.
		/// </summary>
		public JNSCK FindChild(GridEXColumn column)
		{
			foreach (JNSCK ltlc in Children)
			{
				if ((int)ltlc._ItemType == (int)LayoutItemType.Cell
				   && ltlc._Column == column)
				{
					return ltlc;
				}
			}
			return null;
		}

		public JNSCK FindItemForColumn(GridEXColumn column)
		{
			foreach (JNSCK ltlc in Children)
			{
				if (ltlc._Column == column && (
						ltlc._ItemType == LayoutItemType.Cell
					 || ltlc._ItemType == LayoutItemType.FilterRowCell
					 || ltlc._ItemType == LayoutItemType.GroupTotalCell
					 || ltlc._ItemType == LayoutItemType.TotalRowCell))
				{
					return ltlc;
				}
			}
			return null;
		}

		/// <summary>
		/// The result is cached in _Bounds; once it is non-empty, later calls return it without
		/// looking at Children again.
		/// </summary>
		internal Rectangle GetBoundaries()
		{
			if (!_Bounds.IsEmpty)
				return _Bounds;

			Rectangle r;
			int Left, Top, Right, Bottom;
			int oldLeftValue, oldTOpValue, oldRightValue, oldBottomValue;
			// -1 marks a side that no item has set yet, so the first item that qualifies sets
			// every side.
			oldLeftValue = oldTOpValue = oldRightValue = oldBottomValue = -1;

			Left = Top = Right = Bottom = oldLeftValue;

			foreach (JNSCK ltlc in Children)
			{
				if ((int)ltlc._ItemType == (int)LayoutItemType.ColumnHeader
				   || (int)ltlc._ItemType == (int)LayoutItemType.ExpandBox
				   || (int)ltlc._ItemType == (int)LayoutItemType.RowHeader
				   || (int)ltlc._ItemType == (int)LayoutItemType.GroupByBoxHeader
				   || (int)ltlc._ItemType == (int)LayoutItemType.GroupByBoxInfo
				    )
				{
					continue;
				}

				// Cell and group-related item kinds pass on to the bounds update; every other kind
				// is skipped.
				if ((int)ltlc._ItemType == (int)LayoutItemType.Cell
				   || (int)ltlc._ItemType == (int)LayoutItemType.FilterRowCell)
				{ }
				else if ((int)ltlc._ItemType == (int)LayoutItemType.TotalRowCell
				   || (int)ltlc._ItemType == (int)LayoutItemType.GroupHeaderRow
				   || (int)ltlc._ItemType == (int)LayoutItemType.GroupTotalCell
				   || (int)ltlc._ItemType == (int)LayoutItemType.GroupExpandBox
				   || (int)ltlc._ItemType == (int)LayoutItemType.PreviewRow
				   )
				{

				}
				else
					continue;
				if (Top > ltlc.Bounds.Top || Top == oldTOpValue)
					Top = ltlc.Bounds.Top;

				if (Left > ltlc.Bounds.Left || Left == oldLeftValue)
					Left = ltlc.Bounds.Left;

				if (Right < ltlc.Bounds.Right)
					Right = ltlc.Bounds.Right;

				if (Bottom < ltlc.Bounds.Bottom || Bottom == oldBottomValue)
					Bottom = ltlc.Bounds.Bottom;
			}

			// With no qualifying item, this stays (-1,-1,0,0) before being offset by
			// AbsolutePosition.
			r = new Rectangle(Left, Top, Right - Left, Bottom - Top);
			_Bounds = GetItemRect(r);

			return _Bounds;
		}

		// Return the width of the row, skipping the columns from the given index on.
		internal int GetWidthForColumn(int indexToSkip)
		{
			// Example: a row header ending at 20 and cells with ColIndex 0 and 1 ending at 100 and
			// 180, with indexToSkip 1 and AbsolutePosition.X 5, give 105.
			int right = 0;
			foreach (JNSCK ltlc in Children)
			{
				switch (ltlc._ItemType)
				{
					case LayoutItemType.ExpandBox:
					case LayoutItemType.RowHeader:
					case LayoutItemType.GroupIndent:
					case LayoutItemType.Connector:
						if (right < ltlc.Bounds.Right)
							right = ltlc.Bounds.Right;
						break;

					case LayoutItemType.Cell:
					case LayoutItemType.ColumnHeader:
						if (ltlc._Column.ColIndex < indexToSkip)
							if (right < ltlc.Bounds.Right)
								right = ltlc.Bounds.Right;
						break;
				}
			}
			// Item bounds are relative to the row, so the row's X offset is added.
			return right + AbsolutePosition.X;
		}

		/// <summary>
		/// Disposes each item and drops every reference; Children is null afterwards, so the item
		/// searches cannot be used on this row again.
		/// </summary>
		public void Dispose()
		{
			_DisplayableRow = null;
			_Table = null;
			if (Children != null)
			{
				foreach (JNSCK ltlc in Children)
				{
					ltlc.Dispose();
				}
				Children.Clear();
				Children = null;
			}
		}
	}
	#endregion
}
