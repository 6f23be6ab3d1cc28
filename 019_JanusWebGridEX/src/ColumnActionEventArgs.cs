// Event data for column events (CellUpdated, ColumnButtonClick, LinkClicked, ColumnHeaderClick ...).
using System;

namespace Janus.Web.GridEX
{
	public class ColumnActionEventArgs : EventArgs
	{
		private GridEXColumn column;

		internal ColumnActionEventArgs(GridEXColumn column)
		{
			this.column = column;
		}

		/// <summary>
		/// The column the action applies to.
		/// </summary>
		public GridEXColumn Column
		{
			get { return this.column; }
		}
	}
}
