/*
 * Attaches a row index and position to a row's Tag and resolves a row's position, preferring a
 * position set on the tag.
 */
using Janus.Data;
using Janus.Web.GridEX.Data;

namespace Janus.Web.GridEX.Data
{
	internal class RowPositionTag
	{
		internal RowPositionTag()
			: this( -1 )
		{
		}
		internal RowPositionTag( int index )
			: this( index, -1 )
		{
		}
		internal int rowIndex = -1;
		internal int rowPosition = -1;

		internal RowPositionTag( int index, int position )
		{
			this.rowIndex = index;
			this.rowPosition = position;
		}

		/// <summary>
		/// Falls back to RowManagerPosition for a visible row; -1 means a hidden row and -3 a null
		/// row.
		/// </summary>
		internal static int GetRowPosition( JanusRow targetRow )
		{
			if ( targetRow != null && ( targetRow.Tag is RowPositionTag ) )
			{
				RowPositionTag rowData = targetRow.Tag as RowPositionTag;
				if ( rowData.rowPosition != -1 )
				{
					return rowData.rowPosition;
				}
			}

			if ( targetRow != null )
			{
				if ( targetRow.IsRowVisible() )
					return targetRow.RowManagerPosition;
				else
					return -1;
			}

			return -3;
		}
	}
}
