namespace Janus.Windows.GridEX.Data
{
	#region JanusRowHelper
	internal class JanusRowHelper
	{
		internal static GridRowState GetRowState( Janus.Data.JanusRow r )
		{
			if ( !( r.Tag is GridRowState ) )
			{
				r.Tag = new GridRowState();
			}

			return ( GridRowState )r.Tag;
		}

		internal static GridEXGroup GetGroup( Janus.Data.JanusRow r )
		{
			return ( GridEXGroup )r.Group;
		}

		internal static bool cny( Janus.Data.JanusRow r )
		{
			if (r is Janus.Data.JanusGroupRow)
			{
				return true;
			}

			if ( r is Janus.Data.JanusTableRow  )
			{
				return true;
			}

			if ( r is Janus.Data.JanusDataRow )
			{
				GridEXTable tbl = ( GridEXTable )r.Table;

				if ( tbl != null ) return tbl.IsAddingChildTables();
			}

			return false;
		}

		internal static System.Collections.ArrayList GetRowPath( Janus.Data.JanusRow r )
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			Janus.Data.JanusRow r1;

			if( r.ParentRow is Janus.Data.JanusGroupRow && !cny( r ) )
			{
				r1 = r.ParentRow;
			}
			else
			{
				r1 = r;
			}

			while( r1 != null )
			{
				if( !r1.IsVirtualRow() ) list.Add( r1 );
				r1 = r1.ParentRow;
			}

			list.Reverse();
			return list;
		}

		internal static int GetSelfReferencingLevel( Janus.Data.JanusRow r )
		{
			int i = 0;
			GridEXTable tbl = ( GridEXTable )r.Table;

			if( tbl != null && tbl.IsSelfReferencingTableInternal )
			{
				for( Janus.Data.JanusRow r1 = r.ParentRow; r1 != null; r1 = r1.ParentRow )
				{
					if( r1 is Janus.Data.JanusDataRow && r1.Table == r.Table )
					{
						i++;
					}
				}
			}

			return i;
		}

		internal static bool HasVisibleSelfReferencingChildren( Janus.Data.JanusRow r )
		{
			if( r is Janus.Data.JanusDataRow )
			{
				Janus.Data.JanusDataRow jdr = ( Janus.Data.JanusDataRow )r;
				GridEXTable tbl = ( GridEXTable )jdr.Table;

				if( tbl.IsSelfReferencingTableInternal )
				{
					return r.Rows.VisibleCount > 0;
				}
			}

			return false;
		}

		internal static bool IsFirstChild( Janus.Data.JanusRow r )
		{
			return r.ParentRow != null && r.ParentRow.FirstChild == r;
		}

		internal static bool IsLastVisibleChild( Janus.Data.JanusRow r )
		{
			if ( r.ParentRow != null )
			{
				if( r is Janus.Data.JanusTotalRow )
				{
					return true;
				}
				else
				{
					Janus.Data.JanusRow r1 = r.ParentRow.LastVisibleChild;
					if( r1 is Janus.Data.JanusTotalRow ) r1 = r1.PreviousSibling;
					if( r1 == r ) return true;

					while( r1 != null && !r1.Visible )
					{
						r1 = r1.PreviousSibling;
					}
					return r1 == r;
				}
			}
			
			return false;
		}

		internal static Janus.Data.JanusRow GetNextRowInManager( Janus.Data.JanusRow r )
		{
			GridEXDataSourceManager jsm = ( GridEXDataSourceManager )r.DataSourceManager;
			
			if( jsm != null )
			{
				int i = r.RowManagerPosition;

				if( i >= 0 && i < jsm.RowManager.Count - 1 )
				{
					return jsm.RowManager[i + 1];
				}
			}

			return null;
		}

		internal static Janus.Data.JanusRow GetNextVisibleSibling( Janus.Data.JanusRow r )
        {
			if( r.ParentCollection != null )
			{
				int i = r.ParentCollection.IndexOf( r );

				if( i < r.ParentCollection.Count - 1 )
				{
					for( int j = i + 1; j < r.ParentCollection.Count; j++ )
					{
						Janus.Data.JanusRow r1 = r.ParentCollection[j];
						if( r1.Visible ) return r1;
					}
				}
			}

			return null;
		}

		internal static Janus.Data.JanusDataRow GetRootDataRow( Janus.Data.JanusRow r )
		{
			if( r.Table == null )
			{
				return null;
			}

			GridEXDataSourceManager jsm = ( GridEXDataSourceManager )r.DataSourceManager;

			if( r is Janus.Data.JanusTotalRow && r.ParentRow is Janus.Data.JanusGroupRow)
			{
				r = r.ParentRow;
			}

			Janus.Data.JanusRow r1 = r;
				
			for( ; r1 != null; r1 = r1.ParentRow )
			{
				if( r1 is Janus.Data.JanusDataRow && r1.Table == jsm.RootTable )
				{
					return ( Janus.Data.JanusDataRow )r1;
				}
			}

			if( r is Janus.Data.JanusGroupRow && ( ( GridEXTable )r.Table )._IsRoot() )
			{
				r1 = r;

				while( r1 != null )
				{
					if ( r1.Rows.Count > 0 ) r1 = r1.Rows[0];
					else r1 = null;

					if( r1 is Janus.Data.JanusDataRow && r1.Table == jsm.RootTable )
					{
						return ( Janus.Data.JanusDataRow )r1;
					}
				}
			}

			return null;
		}

		internal static Janus.Data.JanusTableRow GetTableRow( Janus.Data.JanusRow r )
		{
			for( ; r != null; r = r.ParentRow )
			{
				if( r is Janus.Data.JanusTableRow )
				{
					return ( Janus.Data.JanusTableRow )r;
				}
			}

			return null;
		}

		internal static RowType GetRowType( Janus.Data.JanusRow r )
		{
			if( r is Janus.Data.JanusGroupRow ) return RowType.GroupHeader;
			if( r is Janus.Data.JanusDataRow || r is Janus.Data.DataHolderRow ) return RowType.Record;
			if( r is Janus.Data.JanusNewDataRow ) return RowType.NewRecord;

			if( r is Janus.Data.JanusTotalRow )
			{
				if( r.ParentRow  is Janus.Data.JanusGroupRow ) return RowType.GroupFooter;
				return RowType.TotalRow;
			}

			if( r is FilterRowDataRow ) return RowType.FilterRow;
			if( r is JNSO ) return RowType.Record;
			throw new System.InvalidOperationException();
		}

		// Whether a row shows an expand box: it has children, or (its child rows loaded, as once it was expanded) one
		// of its child tables' rows holds a visible row; HasChildren does not look into a leaf child table's rows.
		internal static bool ShowsExpandBox( Janus.Data.JanusRow r )
		{
			if (r.HasChildren())
				return true;
			if (!r.ChildrenLoaded || r.Rows == null)
				return false;
			foreach (Janus.Data.JanusRow child in r.Rows)
			{
				if (child is Janus.Data.JanusTableRow)
				{
					if (child.Rows == null)
						continue;
					foreach (Janus.Data.JanusRow grandChild in child.Rows)
					{
						if (grandChild.Visible)
							return true;
					}
				}
				else if (child.Visible)
				{
					return true;
				}
			}
			return false;
		}
	}
	#endregion
}
