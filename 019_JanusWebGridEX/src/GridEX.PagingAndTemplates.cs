/*
 * Works out which rows belong to the grid's current page, keeps the current-row position across
 * requests, and builds runtime templates from markup. Page bounds come either from arithmetic on
 * the current page's first and last positions or from stored page ranges, which are Triplets whose
 * First and Second hold a page's first and last positions. GetPageRows walks the shown rows by
 * their RowPositionTag position to collect a page, optionally putting ancestor rows first. Page
 * results are cached in gridRowsInPage, rowsInPage and pagesRows, and ClearPageRows drops the
 * first two so they are rebuilt. Templates are parsed through the designer host at design time, or
 * written to a temporary file and loaded with Page.LoadTemplate at run time.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing.Design;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;


namespace Janus.Web.GridEX
{
	public partial class GridEX:
	DataBoundControl ,
	IPostBackDataHandler,
	IGridEXOwner,
	INamingContainer,
	Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport,
    Janus.Web.Common.IJanusControl, IPostBackEventHandler, ICallbackEventHandler
	{		
		/// <summary>
		/// Formats the key into a resource-name pattern and asks the page's client script manager
		/// for its embedded resource URL, so the control must already belong to a Page.
		/// </summary>
		internal string GetWebResourceUrl(string key)
		{
			return Page.ClientScript.GetWebResourceUrl(typeof(GridEX), String.Format(global::a.asl("ᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᓛᓎᓜᓘᓞᓛᓌᓎᓜᒗᓒᓖᓊᓐᓎᓜᒗᓤᒙᓦ"), key));
		}

		internal string TryResolveClientUrl(string url)
		{
			// Any exception from ResolveClientUrl is swallowed, so the input url comes back
			// unchanged when it cannot be resolved.
			try
			{
				url = ResolveClientUrl(url);
			}
			catch
			{
			}
			return url;
		}

		/// <summary>
		/// Gets the GridEXRow representation in a page for this grid.
		/// </summary>
		/// <returns>An array of GridEXRow elements.</returns>
		public GridEXRow[] GetRowsInPage()
		{
			// The cached array is reused until ClearPageRows sets it to null.
			if (gridRowsInPage != null)
				return gridRowsInPage;
			// The pages are divided again when the shown rows were worked out again since (a group or sort added
			// by a postback regroups the rows after the grid bound).
			if (this.IsPagingAllowed() && this.AllowPaging != AllowPaging.Custom && this.pagesSource != this.GetShownRows())
				this.DividePages(false);

			// Under custom paging the shown rows already form the page, so each one is wrapped
			// with no range filtering.
			if (AllowPaging ==  AllowPaging.Custom)
			{
				Janus.Data.JanusRow[] rows = GetShownRows();
				gridRowsInPage = new GridEXRow[rows.Length];
				for (int i = 0; i < rows.Length; i++)
				{
					gridRowsInPage[i] = GetGridRow(rows[i]);
				}
				return gridRowsInPage;
			}
			else
			{
				int from = GetPageFirstRow();
				int to = GetPageLastRow();
				// An inverted range, for example a last position of 0 after a first of 5,
				// collapses to the single position given by the last value before GetPageRows
				// scans.
				if (to < from) from = to;				
				ArrayList list = GetPageRows(GetCurrentPage(), from, to);
				gridRowsInPage = new GridEXRow[list.Count];
				for (int i = 0; i < list.Count; i++)
				{
					gridRowsInPage[i] = GetGridRow(list[i] as Janus.Data.JanusRow);
				}
				return gridRowsInPage;
			}
		}

		/// <summary>
		/// Gets the data rows in the current page of the grid.
		/// </summary>
		/// <returns>The JanusRow elements.</returns>
		internal Janus.Data.JanusRow[] GetDataRowsInPage()
		{
			// Uses the same bounds as GetRowsInPage but returns the raw data rows, and is cached
			// separately until ClearPageRows.
			if (rowsInPage != null)
				return rowsInPage;

			int from = GetPageFirstRow();
			int to = GetPageLastRow();
			if (to < from) from = to;
			ArrayList attaux = GetPageRows(GetCurrentPage(), from, to);
			rowsInPage = new Janus.Data.JanusRow[attaux.Count];
			attaux.CopyTo(rowsInPage, 0);
			return rowsInPage;
		}
		

		/// <summary>
		/// Builds, once, a list holding one row array per page, from page 1 up to the given page
		/// and never beyond g(). The current page reuses GetDataRowsInPage. beforePage is passed by
		/// ref, so each GetPageRows call resumes from the index where the previous page's scan
		/// stopped.
		/// </summary>
		internal ArrayList GetPagesRows(int page)
		{
			if (!IsPagingAllowed()) return null;
			if (pagesRows != null)
				return pagesRows;
						
			int beforePage = -1;
			Janus.Data.JanusRow[] rows = new Janus.Data.JanusRow[]{};
			// Shown rows are fetched only when g() exceeds 1; otherwise an empty array is scanned.
			if (g() > 1)
				rows = GetShownRows();
			pagesRows = new ArrayList();
			for (int i= 0 ; i < g() && i < page; i++)
			{
				int index = i + 1;
				if (index == GetCurrentPage())
					pagesRows.Add(GetDataRowsInPage());
				else
				{
					int localFrom = GetFirstRowOfPage(index);
					int localTo = GetLastRowOfPage(localFrom, index);
					// Same inversion guard as in GetRowsInPage, applied to each other page's
					// bounds.
					if (localTo < localFrom) localFrom = localTo;
					ArrayList attaux = GetPageRows(rows, ref beforePage, index, localFrom, localTo);
					pagesRows.Add(attaux.ToArray(typeof(Janus.Data.JanusRow)) as Janus.Data.JanusRow[]);
				}
			}
			return pagesRows;
		}


		/// <summary>
		/// Wraps one table in a new collection; a null table gives an empty collection.
		/// </summary>
		internal static GridEXTableCollection bbp(GridEXTable table)
		{
			GridEXTableCollection gridEXTableCollection = new GridEXTableCollection();
			if (table != null)
			{
				gridEXTableCollection.Add(table);
			}
			return gridEXTableCollection;
		}

		private GridEXRow GetFirstRowInPage()
		{
			return GetRow(GetPageFirstRow());
		}

		/// <summary>
		/// Climbs the parent chain recursively, skipping rows that are not records, and returns the
		/// nearest record ancestor, or null at the top.
		/// </summary>
		private GridEXRow GetParentRecord(GridEXRow row)
		{
			if (row.ParentRow == null) return null;
			if (row.ParentRow.RowType == RowType.Record)
				return row.ParentRow;
			else
				return GetParentRecord(row.ParentRow);
		}

		/// <summary>
		/// Finds the item in the data source whose key equals the row's key by scanning every item
		/// in turn and reading the key properties through TypeDescriptor. It returns the first
		/// match, or null when nothing matches or the table defines no key.
		/// </summary>
		private object a(GridEXRow row, object dataSource)
		{
			IEnumerator enumer = ((IEnumerable) dataSource).GetEnumerator();
			bool found = false;
			object val = null;
			PropertyDescriptor pdaux = null;
			PropertyDescriptorCollection propCol = null;
			int columnKeyDataType = -1;
			// The mode is 1 for a single DataKeyMember, 2 for composite members and -1 for no key.
			// A single key wins when both are set, and with -1 every item is visited without a
			// match.
			columnKeyDataType = row.Table.DataKeyMember.Length > 0 ? 1 : (row.Table.CompositeDataKeyMembers.Count > 0 ? 2 : -1);
			string attName = string.Empty;
			int jindex = 0, jlimit = (columnKeyDataType == 2? row.Table.CompositeDataKeyMembers.Count : -1);
			bool foundComposite = (columnKeyDataType == 2);
			while (found == false && enumer.MoveNext())
			{
				propCol = TypeDescriptor.GetProperties(enumer.Current);
				if (columnKeyDataType == 1)
				{
					pdaux = propCol.Find( row.Table.DataKeyMember, false);
					if (pdaux != null)
					{						
						val = pdaux.GetValue(enumer.Current);
						if (System.Collections.Comparer.Default.Compare( val, row.DataKeyValue ) == 0)
						{
							found = true;
						}
					}
				}
				else if (columnKeyDataType == 2)
				{
					foundComposite = true;
					jindex = 0;
					// An item matches only if every composite member exists on it and compares
					// equal; the first missing property or differing value ends the inner loop.
					while ((jindex < jlimit) && (foundComposite != false))
					{
						attName = row.Table.CompositeDataKeyMembers[jindex].Key;
						pdaux = propCol.Find(attName, false);
						if (pdaux != null) 						
						{
							val = pdaux.GetValue( enumer.Current );
							if (System.Collections.Comparer.Default.Compare(val, row.GetDataKeyValue(attName)) != 0)
							{
								foundComposite = false;
							}
							else
							{
								jindex++;
							}
						}
						else
						{
							foundComposite = false;
						}
						
					}
					if (foundComposite == true)
					{
						found = true;
					}
				}
			}
			if (found == true)
			{
				// The loop tests found before calling MoveNext, so Current still holds the
				// matching item here.
				return enumer.Current;
			}
			else
			{			
				return null;
			}
		}




		private void UpdatePageData(int records)
		{
			// Page count is the ceiling of records over h(); for example 45 records with h() at 20
			// give 3 pages.
			int pages = (int) Math.Ceiling((double)records/(double)h());			
			if (AllowPaging == Janus.Web.GridEX.AllowPaging.Custom)
			{
				Janus.Data.JanusRow[] rows = GetShownRows();
				SetPageFirstRow(0);
				// Custom paging starts at position 0 and ends at the last shown row's position, or
				// 0 when there are no rows.
				SetPageLastRow(rows == null || rows.Length == 0 ? 0 : (rows[ rows.Length - 1 ].Tag as Data.RowPositionTag).rowPosition);				
			}
			else
			{
				SetPageFirstRow(GetFirstRowOfPage(records));
				SetPageLastRow(GetLastRowOfPage(records));
			}
			// Publishes the record count and the page count to the page navigator under two
			// separate keys.
			PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒲᓗᓍᓎᓡ"), records);
			PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒫᓕᓘᓌᓔ"), pages);
		}
		
		/// <summary>
		/// Tests whether the path saved in agt by bci matches the ancestor chain of parent. Entries
		/// are consumed innermost first: a group row needs a Pair with the same Group object and an
		/// equal GroupValue, and a data row needs an int equal to its DataRowIndex. agt must not be
		/// null.
		/// </summary>
		internal bool a(Janus.Data.JanusGroupRow parent)
		{
			int e = 0;
			Janus.Data.JanusRow p = parent;
			while ((p != null) && (!(p is Janus.Data.JanusRootRow)) && e < agt.Count)
			{
				if (p is Janus.Data.JanusGroupRow)
				{
					if (agt[e] is Pair)
					{
						Janus.Data.JanusGroupRow current = p as Janus.Data.JanusGroupRow;                        						
						if ((agt[e] as Pair).First == current.Group && object.Equals((agt[e] as Pair).Second, current.GroupValue))
							e++;
						else return false;
					}
					else return false;
				}
				else if (p is Janus.Data.JanusDataRow)
				{
					if (agt[e] is int)
					{
						Janus.Data.JanusDataRow current = p as Janus.Data.JanusDataRow;
						if (current.DataRowIndex == (int)agt[e])
							e++;
						else return false;
					}
					else return false;
				}								
				p = p.ParentRow;
			}
			// Both checks are needed: every saved entry must be used, and the walk must also have
			// reached the root, so a longer or shorter chain fails.
			if (e == agt.Count)
				if (p == null || p is Janus.Data.JanusRootRow)
					return true;
			return false;
		}

		/// <summary>
		/// Records the chain from the given row up to the root, excluding the root. Group rows add
		/// a Pair of Group and GroupValue, data rows add their DataRowIndex, and other row kinds
		/// add nothing, in the same innermost-first order that a(parent) reads.
		/// </summary>
		internal ArrayList bci(Janus.Data.JanusGroupRow parent)
		{
            ArrayList sacA = new ArrayList();
			Janus.Data.JanusRow p = parent;
			while ((p != null) && (!(p is Janus.Data.JanusRootRow)))
			{
				if (p is Janus.Data.JanusGroupRow)
				{
					Janus.Data.JanusGroupRow current = p as Janus.Data.JanusGroupRow;
					sacA.Add(new Pair(current.Group, current.GroupValue));
				}
				else if (p is Janus.Data.JanusDataRow)
				{
					Janus.Data.JanusDataRow current = p as Janus.Data.JanusDataRow;
					sacA.Add(current.DataRowIndex);
				}				
				p = p.ParentRow;
			}
			return sacA;
		}

		internal void SetCurrentRow(GridEXRow row)
		{
			SetCurrentRow(row, false);
		}

		/// <summary>
		/// Stores the row and remembers its position so it can be found again. A data row keeps its
		/// DataRowIndex in ahe and clears the group path, while a group row keeps its path in agt
		/// and sets ahe to -1. If reading fails, the value being set is reset.
		/// </summary>
		internal void SetCurrentRow(GridEXRow row, bool selectItem)
		{
			this._currentRow = row;
			if (this._currentRow != null && this._currentRow.a() != null)
			{
				if (this._currentRow.a() is Janus.Data.JanusDataRow)
				{
					try
					{
						ahe = (this._currentRow.a() as Janus.Data.JanusDataRow).DataRowIndex;
						agt = null;
					}
					catch
					{
						ahe = -1;
					}
				}
				else if (this._currentRow.a() is Janus.Data.JanusGroupRow)
				{
					try
					{
						agt = bci(this._currentRow.a() as Janus.Data.JanusGroupRow);					
						ahe = -1;
					}
					catch
					{
						agt = null;
					}
				}
			}
			// With selectItem in single-selection mode, the selection is replaced by this row,
			// unless the row is already selected.
			if (selectItem == true && SelectionMode == SelectionMode.SingleSelection)
			{
				if (this._currentRow.Selected == false)
				{
					SelectedItems.Clear();
					SelectedItems.Add(this._currentRow);
				}
			}
		}

		private void ShowPageRows(int currentPage)
		{
			// Turns a page number into its first row number; for example, page 3 with h() at 20
			// gives 41.
			int from = (currentPage - 1) * h() + 1;
			SetPageFirstRow(GetFirstRowOfPage(from));
			SetPageLastRow(GetLastRowOfPage(from));
			PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒲᓗᓍᓎᓡ"), from);
			PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒫᓕᓘᓌᓔ"), currentPage);
			// Dropping the cached page arrays makes the next GetRowsInPage or GetDataRowsInPage
			// call rebuild them for the new bounds.
			ClearPageRows();
		}

		/// <summary>
		/// The argument is a 1-based page number. Without RepeatBrokenHierarchy, the start is found
		/// by stepping i() rows per page away from the current page's bounds. For example, with
		/// current page 2 ending at 40 and i() at 20, page 4 starts at 40 + 1 + (4 - 1 - 2) * 20 =
		/// 61. Otherwise the start is the First value of that page's Triplet, or 0 when there are
		/// no ranges.
		/// </summary>
		private int GetFirstRowOfPage(int row)
		{
			int res = 0;			
			if (RepeatBrokenHierarchy == false)
			{
				if (row > GetCurrentPage())
				{
					res = GetPageLastRow() + 1 + (row - 1 - GetCurrentPage()) * i();
				}
				else if  (row < GetCurrentPage())
				{
					res = GetPageFirstRow() - (GetCurrentPage() - row)*i();
				}
				else
				{
					res = GetPageFirstRow();
				}
			}
			else 
			{
				if (RepeatBrokenHierarchy == true || PagingMode == Janus.Web.GridEX.PagingMode.ParentRecords)
				{
					// With no ranges the method returns 0 at once.
					if (pageRanges == null || pageRanges.Count == 0)
					{
						return 0;
					}
					else
					{
						Triplet rt = (Triplet) pageRanges[row-1];//x taken form vector of pages
						res = (int) rt.First;
					}
				}
			}
			return res;
		}

		private int GetLastRowOfCurrentPage()
		{
			return GetLastRowOfPage(GetPageFirstRow(), GetCurrentPage());
		}		

		/// <summary>
		/// The argument is used as the page number, and the current page's first row is the
		/// fallback base.
		/// </summary>
		private int GetLastRowOfPage(int from)
		{
			return GetLastRowOfPage(GetPageFirstRow(), from);
		}
		/// <summary>
		/// localFrom is a 1-based page index and sp is a fallback start. When page ranges exist,
		/// the result is that page's Triplet Second value. Without ranges it is 0 under
		/// RepeatBrokenHierarchy or ParentRecords paging, and sp + i() otherwise.
		/// </summary>
		private int GetLastRowOfPage(int sp, int localFrom)
		{
			if (RepeatBrokenHierarchy == true || PagingMode == Janus.Web.GridEX.PagingMode.ParentRecords)
			{
				if (pageRanges != null && pageRanges.Count > 0)
				{
					Triplet rt = (Triplet) pageRanges[localFrom - 1];
					return (int) rt.Second;
				}
				else return 0;
			}
			else
			{
				if (RepeatBrokenHierarchy == false)
				{
					if (pageRanges != null && pageRanges.Count > 0)
					{
						Triplet rt = (Triplet) pageRanges[localFrom - 1];
						return (int) rt.Second;
					}
					else return sp + i();
				}
				return 0;
			}
		}

		/// <summary>
		/// Recomputes the page layout from the shown rows. With paging off, the navigator data is
		/// cleared; custom paging delegates to RequestCustomPageData. Otherwise the rows are stored
		/// in pagesSource, so GetRowsInPage can tell by reference whether they changed, and the
		/// page count comes from BuildPageRanges.
		/// </summary>
		internal void DividePages(bool reload)
		{				  
			if (IsPagingAllowed() == false)
				 { PageNavigatorSettings.ClearPageData(); return; }

			if (this.AllowPaging == AllowPaging.Custom)
			{
				RequestCustomPageData();
				return;
			}
			this.pagesSource = GetShownRows();
			SetPageCount(BuildPageRanges(this.pagesSource));
			if (g() > 0)
			{
				// When adv is set or this is not a reload, the current page is kept, falling back
				// to page 1 if it now lies past the last page; a reload always returns to page 1.
				if (adv == true || reload == false)
				{
					if (GetCurrentPage() <= g())
					{
						SetPageFirstRow(GetFirstRowOfPage(GetCurrentPage()));
					}
					else
					{
						SetCurrentPage(1);
						SetPageFirstRow(0);
					}											
				}
				else if (reload == true)
				{
					SetCurrentPage(1);
					SetPageFirstRow(0);						
					// The current page has just been set to 1, so this pushes Math.Ceiling(1 /
					// h()), which is 1 for any h() of 1 or more.
					PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒫᓕᓘᓌᓔ"), (int) Math.Ceiling((double)GetCurrentPage() / (double)h()));
				}
				SetPageLastRow(GetLastRowOfPage(GetPageFirstRow(), GetCurrentPage()));					
			}
			else
			{
				// With no pages, the navigator's first-row entry is cleared and the bounds restart
				// at 0.
				PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒲᓗᓍᓎᓡ"), null);
				this.SetPageFirstRow(0);
				SetPageLastRow(GetLastRowOfPage(GetPageFirstRow(), GetCurrentPage()));
			}
		}
		/// <summary>
		/// Clears the arrays' contents and then drops them, so the next request for the page rows
		/// builds new arrays.
		/// </summary>
		internal void ClearPageRows()
		{
			if (gridRowsInPage != null)
			{
				Array.Clear(gridRowsInPage, 0, gridRowsInPage.Length);
				gridRowsInPage = null;
			}
			if (rowsInPage != null)
			{
				Array.Clear(rowsInPage, 0, rowsInPage.Length);
				rowsInPage = null;
			}
		}

		#region PagingMethods
		/// <summary>
		/// Returns the 1-based page holding the row. It throws when there are no pages, or when a
		/// visible row has a Position of -1.
		/// </summary>
		private int GetPageOfRow(GridEXRow row)
		{			
			if (g() <= 0)
				throw new InvalidOperationException();
			if (row.Position == -1 && row.IsVisible == true)
				throw new InvalidOperationException();

			if (PagingMode == Janus.Web.GridEX.PagingMode.AllRows)
			{
				if (RepeatBrokenHierarchy == true)
				{
					if (pageRanges == null || pageRanges.Count == 0)
					{
						return 1;
					}
					else
					{
						for (int i = 0; i < pageRanges.Count; i++)
						{
							Triplet rt = (Triplet) pageRanges[i];
							if (row.Position >= (int) rt.First && row.Position <= (int) rt.Second)
							{
								return i + 1;
							}
						}
						return 1;
					}
				}
				else
				{
					// Plain paging divides the position by i() and rounds up; for example,
					// position 45 with i() at 20 gives page 3.
					return (int)Math.Ceiling(Convert.ToDouble(row.Position)/ Convert.ToDouble(i()));
				}
			}
			else
			{
				if (pageRanges == null || pageRanges.Count == 0)
				{
					return 1;
				}
				else
				{
					// Ranged paging searches the Triplets linearly for First <= Position <=
					// Second; with no ranges, or no matching range, it falls back to page 1.
					for (int i = 0; i < pageRanges.Count; i++)
					{
						Triplet rt = (Triplet) pageRanges[i];
						if (row.Position >= (int) rt.First && row.Position <= (int) rt.Second)
						{
							return i + 1;
						}
					}
					return 1;
				}
			}
		}

		#endregion
		#region Serialize/Deserialize
		/// <summary>
		/// Prepares template markup for loading. For preview-row, page-navigator and cell
		/// templates, the text of the first regex match is replaced wherever it occurs, because
		/// string.Replace replaces every occurrence. Cell templates try three patterns in turn and
		/// stop at the first that matches. A fixed header is then put before the markup, and any
		/// exception gives an empty string.
		/// </summary>
		private string a(string view, TemplateType templateType)
		{
			
			string finalView = string.Empty;
			try
			{
				if (templateType == TemplateType.PreviewRow || templateType == TemplateType.Cell || templateType == TemplateType.PageNavigator)
				{
					Regex reg = null;
					Match match = null;
					if (templateType == TemplateType.PreviewRow)
					{						
						reg = new Regex(global::a.asl("ᒥᒎᒌᓅᓜᒔᒑᒨᓒᒣᒬᓘᓗᓝᓊᓒᓗᓎᓛᒗᒻᓘᓠᒒ"));
						if (reg.IsMatch(view))
						{
							match = reg.Match(view);							
							view = view.Replace(match.Value, global::a.asl("ᒥᒎᒌᒉᒑᒑᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᒰᓛᓒᓍᒮᓁᒹᓛᓎᓟᓒᓎᓠᒻᓘᓠᒽᓎᓖᓙᓕᓊᓝᓎᒒᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒᒗᒻᓘᓠ"));
						}
					}
					else if  (templateType == TemplateType.PageNavigator)
					{
						reg = new Regex(global::a.asl("ᒥᒎᒌᓅᓜᒔᒑᒨᓒᒣᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒ"));
						if (reg.IsMatch(view))
						{
							match = reg.Match(view);
							view = view.Replace(match.Value, global::a.asl("ᒥᒎᒌᒉᒑᒑᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᒰᓛᓒᓍᒮᓁᒹᓊᓐᓎᒷᓊᓟᓒᓐᓊᓝᓘᓛᒽᓎᓖᓙᓕᓊᓝᓎᒒᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒ"));
						}
					}
					else if (templateType == TemplateType.Cell)
					{
						reg = new Regex(global::a.asl("ᒥᒎᒌᓅᓜᒔᒑᒨᓒᒣᒬᓘᓗᓝᓊᓒᓗᓎᓛᒗᒻᓘᓠᒒ"));
						if (reg.IsMatch(view))
						{
							match = reg.Match(view);
							view = view.Replace(match.Value, global::a.asl("ᒥᒎᒌᒉᒑᒑᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᒰᓛᓒᓍᒮᓁᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎᒒᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒᒗᒻᓘᓠ"));
						}
						else
						{
							reg = new Regex(global::a.asl("ᒥᒎᒌᓅᓜᒔᒑᒨᓒᒣᒬᓘᓗᓝᓊᓒᓗᓎᓛᒗᒽᓎᓡᓝᒒ"));
							if (reg.IsMatch(view))
							{
								match = reg.Match(view);
								view = view.Replace(match.Value, global::a.asl("ᒥᒎᒌᒉᒑᒑᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᒰᓛᓒᓍᒮᓁᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎᒒᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒᒗᒽᓎᓡᓝ"));
							}
							else
							{
								reg = new Regex(global::a.asl("ᒥᒎᒌᓅᓜᒔᒑᒨᓒᒣᒬᓘᓗᓝᓊᓒᓗᓎᓛᒗᒿᓊᓕᓞᓎᒒ"));
								if (reg.IsMatch(view))
								{
									match = reg.Match(view);
									view = view.Replace(match.Value, global::a.asl("ᒥᒎᒌᒉᒑᒑᒳᓊᓗᓞᓜᒗᓀᓎᓋᒗᒰᓛᓒᓍᒮᓁᒗᒰᓛᓒᓍᒮᓁᒬᓎᓕᓕᒽᓎᓖᓙᓕᓊᓝᓎᒒᒉᒬᓘᓗᓝᓊᓒᓗᓎᓛᒒᒗᒿᓊᓕᓞᓎ"));
								}
							}
						}
					}
				}		
				StringBuilder temp = new StringBuilder();
				temp.Append(global::a.asl("ᒥᒎᒩᒉᒬᓘᓗᓝᓛᓘᓕᒉᒎᒧᑶᑳ"));				
				temp.Append(view);
				finalView = temp.ToString();
			}
			catch
			{
               
				finalView = string.Empty;
			}
			return finalView;
		}

		internal ITemplate CreateTemplate(string value, TemplateType templateType)
		{
			// Null or empty markup gives no template.
			if (value == null || value.Length == 0) return null;
			
			ITemplate template = null;
			try
			{
				if (Site != null &&  Site.DesignMode)
				{
					IDesignerHost designerHost = (IDesignerHost)Site.GetService(typeof(IDesignerHost));
					if (designerHost != null)
					{
						// At design time the markup is parsed directly by the designer host, and
						// no template is made if there is no host.
						template = ControlParser.ParseTemplate(designerHost, value);
					}				
				}
				else
				{
					// At run time the file name is derived from the session ID, so the page must
					// have session state available.
					string filename = string.Format(global::a.asl("ᓓᓐᓝᓤᒙᓦᒗᓊᓜᓌᓡ"), Page.Session.SessionID);
                    string path = string.Format(global::a.asl("ᓤᒙᓦᓅᓤᒚᓦ"), Page.MapPath(TemplateSourceDirectory), filename);                  
					try
					{
						// The writer overwrites any existing file and is closed before
						// LoadTemplate, so the file is complete when it is read.
						StreamWriter sw = new StreamWriter(path, false);
						try
						{
							sw.Write(a(value, templateType));
						}
						finally
						{
							sw.Close();
						}
						template = Page.LoadTemplate(TemplateSourceDirectory + global::a.asl("ᒘ") + filename);
					}
					finally
					{
						// The temporary file is deleted whether loading succeeded or failed. Any
						// exception, including one from the delete, makes the method return null.
						System.IO.File.Delete(path);
					}
				}
			}
			catch (Exception)
			{
                template = null;
			}
			return template;
		}		

		internal ArrayList GetPageRows(int globalPageIndex, int fromPageIndex, int toPageIndex)
		{
			int v = -1;
			// Starting with an index of -1 makes the scan search the whole array for the page's
			// first row.
			return GetPageRows(GetShownRows(), ref v, globalPageIndex, fromPageIndex, toPageIndex);			
		}

        /// <summary>
        /// Collects the rows whose RowPositionTag position lies between fromPageIndex and
        /// toPageIndex, inclusive. idx is an array index to resume from, or -1 to search. On return
        /// it points past the last row examined, which lets consecutive calls share one pass over
        /// the array.
        /// </summary>
        internal ArrayList GetPageRows(Janus.Data.JanusRow[] rows, ref int idx, int globalPageIndex, int fromPageIndex, int toPageIndex)
		{
			try
			{				
                ArrayList Ret = new ArrayList();
                Janus.Data.JanusRow row = null;
				bool found = false;
				int i = 0;
				bool isValidOperation = true;
				// An empty array always gives an empty list. A 0-to-0 range over several rows
				// whose last position is nonzero also gives an empty list, unless globalPageIndex
				// is between 0 and g(), both exclusive.
				if (rows.Length == 0 || 
					((fromPageIndex == 0 && toPageIndex == 0) && (rows.Length != 1 && (rows[rows.Length-1].Tag as Data.RowPositionTag).rowPosition != 0)))
				{
					if (!(fromPageIndex == 0 && toPageIndex == 0 && rows.Length > 0 && globalPageIndex > 0 && globalPageIndex < g()))
					{
						Ret.Capacity = 0;
						isValidOperation = false;
					}
				}
				if (isValidOperation == true)
				{
                    Janus.Data.JanusRow parent;
					if (PagingMode == Janus.Web.GridEX.PagingMode.AllRows)
					{
						#region AllRows Paging
						// AllRows paging starts at the row whose position equals fromPageIndex
						// exactly; if no row has it, the list is empty.
						while (idx == -1 && i < rows.Length)
						{
							if ((rows[i].Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition == fromPageIndex)
							{
								idx = i;
							}
							i++;
						}		
						if (i == rows.Length && idx == -1)
							return Ret;					
						Janus.Data.JanusRow current = rows[idx];
						// On pages after the first, the first row's non-virtual ancestors are put
						// first, reversed into top-down order.
						if (RepeatBrokenHierarchy == true && globalPageIndex > 1)
						{
                            while (current.ParentRow != null && !(current.ParentRow is Janus.Data.JanusRootRow))
							{
								if (!current.ParentRow.IsVirtualRow() && !Ret.Contains(current.ParentRow))
								{
									Ret.Add(current.ParentRow);
								}
								current = current.ParentRow;
							}
							if (Ret.Count > 0)
								Ret.Reverse();
						}
						// Rows are added until the one at toPageIndex is reached or the array
						// ends; rows whose positions are outside the range are skipped.
						do 
						{
							if (idx < rows.Length && found == false)
							{
								row = rows[idx];
								if ((row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition >= fromPageIndex && (row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition <= toPageIndex)
								{
									Ret.Add(row);
									if ((row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition == toPageIndex)
										found = true;
								}
								idx++;
							}
							if (idx >= rows.Length)
								break;
						}
						while (found == false);
						#endregion
					}
					else if (PagingMode == Janus.Web.GridEX.PagingMode.ParentRecords)
					{
						#region ParentRecords
						// ParentRecords paging starts at the first row with a non-negative
						// position, so rows at the front with negative positions are passed over.
						while (idx == -1 && i < rows.Length)
						{
							if ((rows[i].Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition >= 0)
							{
								idx = i;
							}
							i++;
						}
						if (idx == -1 && i >= rows.Length) return Ret;					
						do 
						{
							if (idx < rows.Length && found == false)
							{
								row = rows[idx];
								if ((row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition >= fromPageIndex && (row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition <= toPageIndex) 
								{
									// Each row in range gets any non-virtual ancestors not already
									// in the list inserted before it, top-down. Contains checks
									// keep rows and ancestors from being added twice.
									if (RepeatBrokenHierarchy == true)
									{
										if (row.ParentRow != null && !(row.ParentRow is Janus.Data.JanusRootRow))
										{
											ArrayList sacaux = new ArrayList();
											parent = row.ParentRow;
											while (parent != null && !(parent is Janus.Data.JanusRootRow))
											{
												if (!parent.IsVirtualRow() && !Ret.Contains(parent))
												{
													sacaux.Add(parent);
												}
												parent = parent.ParentRow;
											}
											sacaux.Reverse();
											Ret.AddRange(sacaux);
										}
									}
									if (!Ret.Contains(row))
									{
										Ret.Add(row);
									}
									if ((row.Tag as Janus.Web.GridEX.Data.RowPositionTag).rowPosition == toPageIndex)
										found = true;
								}
								idx++;
							}
						}
						while (idx < rows.Length && found == false);
						#endregion
					}
				}
				return Ret;
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		#endregion				
	}
}
