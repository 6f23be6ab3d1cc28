/*
 * Binds the grid to its data source, writes edited rows back to it, and splits the bound rows into
 * pages. GetDataSourceData selects through a DataSourceView whose callback stores the result in
 * agi, and otherwise falls back to ResolveDataSource, which unwraps IListSource objects and named
 * members. FindChildListProperties walks nested list properties by name. UpdateData copies changed
 * or default cell values into each dirty row inside a BeginEdit/EndEdit pair. BuildPageRanges
 * refills pageRanges with one Triplet per page (start position, end position, row count), and
 * GetRowCountBeforePage and GetRowCountThroughPage index and sum those entries, so it has to run
 * before them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.UI;
using Janus.Data;

namespace Janus.Web.GridEX
{
	#region GridEX
	public partial class GridEX : DataBoundControl, IGridEXOwner, 
		Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport, Janus.Web.Common.IJanusControl,
		INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
		#region Public methods

		/// <summary>
		/// Callback passed to DataSourceView.Select in GetDataSourceData; it stores the selected
		/// data in agi, which GetDataSourceData then returns before it tries to resolve DataSource.
		/// </summary>
		private void OnDataSourceViewSelected(IEnumerable data)
		{
			agi = data;
		}

		/// <summary>
		/// Updates the DataSource of the control if the data of the control has been changed since the last time the data was fetched from the data source.
		/// </summary>
		public bool UpdateData()
		{
			// Only a committed row sets this, so active rows that are all clean or all refused
			// give false.
			bool updated = false;
			// Holds the row currently between BeginEdit and EndEdit or CancelEdit, so the catch
			// block can cancel an edit that an exception interrupted.
			GridEXRow editRow = null;
			try
			{
				// A null or empty set of active rows counts as success.
				if (activeRows == null || activeRows.Items().Count == 0)
				{
					return true;
				}
				foreach (JanusRow key in activeRows.Items().Keys)
				{
					GridEXRow row = activeRows[key];
					// Only dirty record and new-record rows are written; every other row type is
					// skipped.
					if (row != null && (row.RowType == RowType.NewRecord || row.RowType == RowType.Record) && row.IsDirty)
					{
						row.BeginEdit();
						editRow = row;
						// A row that AllowRowUpdate refuses has its edit cancelled, and the loop
						// moves on to the next row.
						bool canUpdate = AllowRowUpdate(row);
						if (canUpdate)
						{
							foreach (GridEXCell cell in row.Cells)
							{
								// Columns with UnboundFetch bound mode are never written to the
								// underlying row.
								if (cell.Column.BoundMode != ColumnBoundMode.UnboundFetch)
								{
									// A changed cell writes its edited value; for a new record, an
									// untouched cell writes the column's DefaultValue when one is
									// set, and is left alone otherwise.
									if (cell.DataChanged)
									{
										cell.Column.SetValue(row.a(), cell.Value);
									}
									else if (row.RowType == RowType.NewRecord && cell.Column.DefaultValue != null)
									{
										cell.Column.SetValue(row.a(), cell.Column.DefaultValue);
									}
								}
							}
							// The row is committed before EndEdit closes the edit; clearing
							// editRow afterwards keeps the catch block from cancelling an edit
							// that has already ended.
							CommitUpdatedRow(row);
							row.EndEdit();
							editRow = null;
							updated = true;
						}
						else
						{
							row.CancelEdit();
							editRow = null;
						}
					}
				}
			}
			catch (Exception)
			{
				// Any exception stops the whole loop: the row being edited is cancelled and false
				// is returned, even when earlier rows were already committed.
				if (editRow != null)
					editRow.CancelEdit();
				updated = false;
			}
			return updated;
		}
		#endregion Public methods

		#region Static methods

		/// <summary>
		/// DataRowState is an enum, and enums are sealed, so IsAssignableFrom matches only
		/// DataRowState itself.
		/// </summary>
		internal static bool IsDataRowStateType(Type type)
		{
			if (typeof(DataRowState).IsAssignableFrom(type))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// A type counts as a list when it implements IList or IListSource, so arrays and DataTable
		/// both qualify.
		/// </summary>
		internal static bool IsListType(Type type)
		{
			if (typeof(IList).IsAssignableFrom(type) || typeof(IListSource).IsAssignableFrom(type))
			{
				return true;
			}

			return false;
		}

		internal static bool IsListProperty(PropertyDescriptor property)
		{
			return IsListType(property.PropertyType);
		}

		/// <summary>
		/// byte[] also implements IList, so callers pair this with IsListType to keep binary
		/// columns from being treated as child lists.
		/// </summary>
		internal static bool IsByteArrayType(Type type)
		{
			if (typeof(byte[]).IsAssignableFrom(type))
			{
				return true;
			}
			return false;
		}

		internal static bool IsByteArrayProperty(PropertyDescriptor property)
		{
			return IsByteArrayType(property.PropertyType);
		}

		internal object GetDataSourceData(string dataMember)
		{
			IDataSource dataSource = GetDataSource();
			// First branch: a data source control is present and DataSource is also set to
			// something other than a DataSet; the view named by the dataMember argument is
			// selected on every call.
			if (dataSource != null && DataSource != null && !(DataSource is DataSet))
			{
				DataSourceView view = dataSource.GetView(dataMember);
				try
				{
					// Select hands its data to OnDataSourceViewSelected, which stores it in agi.
					view.Select(SelectArguments, OnDataSourceViewSelected);
				}
				catch
				{
					// In design mode a failed select returns afd when it is set, else the raw
					// DataSource; outside design mode the exception is swallowed and the method
					// goes on to agi or ResolveDataSource.
					if (IsDesignMode())
					{
						if (afd != null)
							return afd;
						return DataSource;
					}
				}
			}
			else if (dataSource != null && agi == null)
			{
				// Second branch: the view named by the DataMember property (not the argument) is
				// selected only while agi is still null, so an earlier result is reused.
				DataSourceView view = dataSource.GetView(DataMember);
				try
				{
					view.Select(SelectArguments, OnDataSourceViewSelected);
				}
				catch
				{
					if (IsDesignMode())
					{
						if (afd != null)
							return afd;
						return DataSource;
					}
				}
			}
			// A stored select result wins; otherwise DataSource is unwrapped against dataMember.
			if (agi != null)
				return agi;
			return ResolveDataSource(DataSource, dataMember);
		}

		internal static object ResolveDataSource(object source)
		{
			return ResolveDataSource(source, "");
		}

		/// <summary>
		/// Plain enumerables are returned as they are; an IListSource yields its list, or, when it
		/// holds a list collection, the value of the member named by dataMember, or of the first
		/// member when dataMember is empty.
		/// </summary>
		internal static object ResolveDataSource(object source, string dataMember)
		{
			if (source == null)
				return null;
			if (source is IEnumerable && !(source is IListSource))
				return source;
			IListSource listSource = (IListSource)source;
			if (listSource != null)
			{
				IList list = listSource.GetList();
				if (!listSource.ContainsListCollection)
					return list;
				// Members are found among the typed list's item properties with a case-insensitive
				// name match, and the value is read from the list's first item.
				ITypedList typedList = list as ITypedList;
				if (typedList != null)
				{
					PropertyDescriptorCollection properties = typedList.GetItemProperties(new PropertyDescriptor[]{});
					PropertyDescriptor property = null;
					if (properties != null && properties.Count != 0)
					{
						if (dataMember.Length == 0)
							property = properties[0];
						else
							property = properties.Find(dataMember, true);
						if (property != null)
						{
							object item = list[0];
							return property.GetValue(item);
						}

						// A dataMember that matches no property, or a typed list with no
						// properties, raises an exception instead of returning null.
						throw new Exception("SelectedDataSourceAsIListNotSupported");
					}

					throw new Exception("SelectedDataSourceAsIListNotSupported");
				}
			}
			// A list collection that is not an ITypedList resolves to null.
			return null;
		}

		/// <summary>
		/// Depth-first search for a list-typed property whose name matches name case-insensitively;
		/// it returns that child list's item properties, or null when nothing matches.
		/// </summary>
		internal static PropertyDescriptorCollection FindChildListProperties(object source, PropertyDescriptorCollection properties, string name)
		{
			// Any exception raised during the walk, such as one from reading a property value, is
			// swallowed, and the method returns null.
			try
			{
				if (source is ITypedList)
				{
					if (properties == null)
						properties = ((ITypedList)source).GetItemProperties(new PropertyDescriptor[]{});
				}
				else if (properties == null)
					properties = TypeDescriptor.GetProperties(source);
				PropertyDescriptorCollection childProperties = null;

				foreach (PropertyDescriptor property in properties)
				{
					if (GridEX.IsListProperty(property) && !GridEX.IsByteArrayProperty(property))
					{
						// A typed list is queried with the property as a list accessor; any other
						// source has the property's value read and described through
						// TypeDescriptor.
						if (source is ITypedList)
						{
							ITypedList typedList = (ITypedList)source;
							childProperties = typedList.GetItemProperties(new PropertyDescriptor[] { property });

							if (string.Compare(property.Name, name, true) == 0)
								return childProperties;
							// The same typed list is searched again with the child's properties,
							// so deeper matches are found, and the first match in property order
							// wins.
							PropertyDescriptorCollection found = FindChildListProperties(source, childProperties, name);
							if (found != null)
								return found;
						}
						else
						{
							object childValue = property.GetValue(source);
							childProperties = TypeDescriptor.GetProperties(childValue);
							if (string.Compare(property.Name, name, true) == 0)
								return childProperties;
							PropertyDescriptorCollection result = FindChildListProperties(childValue, childProperties, name);
							if (result != null)
								return result;
						}
					}
				}
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Unwraps source to the list for dataMember, then looks in it for the child list called
		/// name; if the unwrap gives null, the result is null.
		/// </summary>
		internal static PropertyDescriptorCollection GetChildListProperties(object source, System.String dataMember, System.String name)
		{
			object list = GridEX.ResolveDataSource(source, dataMember);
			if (list == null)
				return null;
			return GridEX.FindChildListProperties(list, null, name);
		}
		#endregion Static methods

		/// <summary>
		/// Sets aeb to false as soon as one row counts as content, and to true otherwise, an empty
		/// array included.
		/// </summary>
		internal void CheckNoRecordsInPage(GridEXRow[] rows)
		{
			foreach (GridEXRow row in rows)
			{
				// Rows with position -1 and group headers and footers do not count, and neither
				// does a new-record row placed at the top of the root table; a new-record row in a
				// child table, or one placed elsewhere, does count.
				if (row.Position != -1 && row.RowType != RowType.GroupFooter && row.RowType != RowType.GroupHeader && (row.RowType != RowType.NewRecord || row.Table.GetInheritedNewRowPosition() != NewRowPosition.TopRow || row.Table.ParentTable != null))
				{
					aeb = false;
					return;
				}
			}
			aeb = true;
		}

		private void SaveCurrentRowForSort()
		{
			// Nothing is saved when KeepSelectionOnSort is off; otherwise the current row is used,
			// or the first selected row when there is no current row.
			if (!KeepSelectionOnSort)
				return;
			if (this._currentRow == null)
			{
				if (SelectedItems.GetFirstSelectedRow() != null)
				{
					// When a() gives a JanusDataRow, its DataRow is kept in agj; any other row is
					// kept as the GridEXRow itself in aid.
					if (SelectedItems.GetFirstSelectedRow().a() is JanusDataRow)
					{
						agj = SelectedItems.GetFirstSelectedRow().a().DataRow;
					}
					else
						aid = SelectedItems.GetFirstSelectedRow();
				}
			}
			else
			{
				if (this._currentRow.a() is JanusDataRow)
					agj = this._currentRow.a().DataRow;
				else
					aid = this._currentRow;
			}
		}


		private void SelectFirstRowInPage()
		{
			GridEXRow[] rowsInPage = null;
			// With multiple selection and agl false, the first row on the page that is already
			// selected becomes current, and the selection is left unchanged.
			if (!agl && SelectionMode == SelectionMode.MultipleSelection)
			{
				rowsInPage = GetRowsInPage();
				foreach (GridEXRow row in rowsInPage)
				{
					foreach (GridEXSelectedItem item in SelectedItems)
					{
						if (item.GetRow() == row)
						{
							SetCurrentRow(row);
							return;
						}
					}
				}
			}

			// This condition reduces to agm || !agl.
			if ((!agl && !agm) || agm)
			{
				if (rowsInPage == null)
					rowsInPage = GetRowsInPage();
				if (rowsInPage.Length > 0)
				{
					foreach (GridEXRow candidate in rowsInPage)
					{
						// New-record, filter and group-header rows are skipped. The first other
						// row becomes current; in single selection it replaces the selection,
						// otherwise it is added to it, and SelectionChanged is raised. With no
						// such row, nothing changes.
						if (candidate.RowType != RowType.NewRecord && candidate.RowType != RowType.FilterRow && candidate.RowType != RowType.GroupHeader)
						{
							SetCurrentRow(candidate);
							if (SelectionMode == SelectionMode.SingleSelection)
								SelectedItems.Clear();
							SelectedItems.a(this._currentRow, false);
							OnSelectionChanged(EventArgs.Empty);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends parent's descendants to result depth-first. Virtual rows are passed through
		/// without being added, and a real row is descended into only when its children are loaded
		/// and present.
		/// </summary>
		private void CollectChildRows(JanusRow parent, ArrayList result)
		{
			if (parent is JanusDataRow)
			{
				// Self-referencing tables append the parent's GetDataRows for its table in one
				// step and stop there.
				if (((GridEXTable)parent.Table).HierarchicalMode == HierarchicalMode.SelfReferencing || ((GridEXTable)parent.Table).HierarchicalMode == HierarchicalMode.SelfReferencingChildList)
				{
					result.AddRange(parent.GetDataRows(parent.Table));
					return;
				}
			}
			foreach (JanusRow child in parent.GetChildRows())
			{
				if (child.IsVirtualRow())
				{
					CollectChildRows(child, result);
				}
				else
				{
					result.Add(child);
					if (child.ChildrenLoaded && child.HasChildren())
						CollectChildRows(child, result);
				}
			}
		}

		private void ClearPageRanges()
		{
			if (pageRanges != null)
				pageRanges.Clear();
		}

		/// <summary>
		/// Sums the counts (third Triplet item) of the pages before pageIndex; with counts 10, 10,
		/// 4, pageIndex 2 gives 20. Custom paging asks PageNavigatorSettings for the first item
		/// index instead.
		/// </summary>
		internal int GetRowCountBeforePage(int pageIndex)
		{
			// Page 0 returns 0 even under custom paging.
			if (pageIndex == 0)
				return 0;
			if (AllowPaging == AllowPaging.Custom)
				return PageNavigatorSettings.GetFirstItemIndex();
			int count = 0;
			for (int page = 0; page < pageIndex; page++)
			{
				Triplet range = (Triplet)pageRanges[page];
				count += (int)range.Third;
			}
			return count;
		}

		/// <summary>
		/// Adds the page's own count to the total before it, so counts 10, 10, 4 give 24 for
		/// pageIndex 2.
		/// </summary>
		internal int GetRowCountThroughPage(int pageIndex)
		{
			if (AllowPaging == AllowPaging.Custom)
				return PageNavigatorSettings.GetLastItemIndex();
			Triplet range = (Triplet)pageRanges[pageIndex];
			return (int)range.Third + this.GetRowCountBeforePage(pageIndex);
		}

		/// <summary>
		/// Returns the page count. When SendFirstRecordPerPage is set, ago receives one entry per
		/// page, the first JanusDataRow on that page, which may be null. A PagingMode other than
		/// AllRows or ParentRecords throws NotSupportedException.
		/// </summary>
		private int BuildPageRanges(JanusRow[] rows)
		{
			bool sendFirstRecord = PageNavigatorSettings.SendFirstRecordPerPage;
			int pageCount = 0;
			JanusDataRow firstRecord = null;
			// ago and pageRanges are reset first, so no page from a previous build survives.
			ago = null;
			ClearPageRanges();
			if (PagingMode == PagingMode.AllRows)
			{
				int rowsInPage = 0;
				PageNavigatorSettings.InternalSetPageData("RowsCount", GetPagedRowCount());
				// Pages are cut by walking the rows in order. From the second page on, each page
				// reserves lines for the repeated ancestors of its first row, plus one each for
				// the new row and the filter row when those are enabled.
				if (RepeatBrokenHierarchy && rows != null)
				{
					int firstIndex = 0, current = -1, counter = 0;
					// Skips to the first row with a non-negative position; when there is none, the
					// method returns 0 with pageRanges empty.
					while (current == -1 && counter < rows.Length)
					{
						if (((Data.RowPositionTag)rows[counter].Tag).rowPosition >= 0)
						{
							current = counter;
						}
						counter++;
					}
					int startPosition = 0, endPosition = 0;
					if (pageRanges == null)
						pageRanges = new ArrayList();
					if (current == -1)
					{
						return 0;
					}
					firstIndex = current;
					bool done = false;
					JanusRow row = null;
					while (true)
					{
						row = rows[current];
						rowsInPage = 0;
						startPosition = ((Data.RowPositionTag)row.Tag).rowPosition;
						if (sendFirstRecord && firstRecord == null && row is JanusDataRow)
							firstRecord = row as JanusDataRow;
						int parentLevels = 0;
						// Climbs from the page's first row up to the root, counting the
						// non-virtual ancestors that will be repeated.
						if (pageCount > 0)
						{
							do
							{
								if (row.ParentRow != null && !(row.ParentRow is JanusRootRow))
								{
									if (row.ParentRow != null && !row.ParentRow.IsVirtualRow())
										parentLevels++;
									row = row.ParentRow;
								}
							}
							while (row.ParentRow != null && !(row.ParentRow is JanusRootRow));
						}
						counter = parentLevels;
						if (pageCount > 0)
						{
							if (RootTable.CanAddRows())
								counter++;
							if (FilterMode != FilterMode.None)
								counter++;
						}
						// Rows are taken until counter reaches i(), but at least one per page, so
						// the walk always advances. With i() = 10, two ancestors and a new row, 7
						// records fit. current becomes -1 at the last row, which ends both the
						// page and the walk.
						do
						{
							if (current != -1 && (counter < i() || rowsInPage == 0))
							{
								// This test is the same as current + 1 < rows.Length.
								if (current - firstIndex + 1 < (rows.Length - firstIndex))
									current++;
								else
								{
									endPosition = ((Data.RowPositionTag)rows[current].Tag).rowPosition;
									current = -1;
								}
								rowsInPage++;
								counter++;
							}
						}
						while (current != -1 && (counter < i() || rowsInPage == 0));

						// A page that stops early ends at the row before current, and that row at
						// current opens the next page.
						if (current == -1)
							done = true;
						else
							endPosition = ((Data.RowPositionTag)rows[current - 1].Tag).rowPosition;

						pageRanges.Add(new Triplet(startPosition, endPosition, rowsInPage));
						if (sendFirstRecord)
						{
							if (ago == null)
								ago = new ArrayList();
							ago.Add(firstRecord);
							firstRecord = null;
						}
						pageCount++;

						if (done)
							break;
					}
					return pageCount;
				}
				else
				{
					// Flat pages are fixed slices of i() positions. For example, 25 rows with i()
					// = 10 give 3 pages starting at 0, 10 and 20, with counts 10, 10 and 5. The
					// end is always pageStart + i() - 1, so it is 29 on the short last page.
					int rowIndex = 0, pageStart = 0, pageEnd = 0;
					pageCount = (int)Math.Ceiling(Convert.ToDouble(GetPagedRowCount()) / Convert.ToDouble(i()));
					for (int page = 0; page < pageCount; page++)
					{
						firstRecord = null;
						rowsInPage = i();
						pageStart = page * i();
						if (page + 1 == pageCount)
						{
							if (GetPagedRowCount() < (page + 1) * i())
							{
								rowsInPage = GetPagedRowCount() - pageStart;
							}
						}

						pageEnd = pageStart + i() - 1;
						// rowIndex is kept across pages, so each page's forward scan for its first
						// data row resumes where the previous page's scan stopped.
						if (sendFirstRecord && rows != null)
						{
							do
							{
								if (firstRecord == null)
								{
									if (rowIndex < rows.Length)
									{
										JanusRow candidate = rows[rowIndex];
										if (candidate is JanusDataRow)
										{
											if (((Data.RowPositionTag)candidate.Tag).rowPosition >= pageStart && ((Data.RowPositionTag)candidate.Tag).rowPosition <= pageEnd)
												firstRecord = candidate as JanusDataRow;
										}
										rowIndex++;
									}
								}
							}
							while (firstRecord == null && rowIndex < rows.Length);
						}

						if (pageRanges == null)
						{
							pageRanges = new ArrayList();
						}

						if (sendFirstRecord)
						{
							if (ago == null)
								ago = new ArrayList();
							ago.Add(firstRecord);
						}
						pageRanges.Add(new Triplet(pageStart, pageEnd, rowsInPage));
					}
					return pageCount;
				}
			}
			else if (PagingMode == PagingMode.ParentRecords)
			{
				// Each page holds i() root-level parents, either root records or collapsed
				// top-level groups, together with their child rows. With filters applied, only
				// visible rows add to totalRows.
				bool visibleOnly = HasAppliedFilters;
				// Nested collapsed groups, and expanded groups whose records have not yet been
				// reached, are collected here for the fallback cases after the loop.
				ArrayList collapsedGroups = new ArrayList();
				ArrayList expandedGroups = new ArrayList();
				int rangeStart = 0, rangeRowCount = 0, parentCount = 0, totalRows = 0;
				JanusRow lastRow = null;
				if (pageRanges == null)
				{
					pageRanges = new ArrayList();
				}

				for (int index = 0; index < rows.Length; index++)
				{
					JanusRow row = rows[index];
					// Rows at position -1 are not laid out on a page; among them, only root-table
					// data and holder rows add to totalRows below.
					if (((Data.RowPositionTag)row.Tag).rowPosition > -1)
					{
						lastRow = row;
						if (((GridEXTable)row.Table).IsMainTable)
						{
							if (GridEXRow.IsRootRecord(row))
							{
								if (sendFirstRecord && firstRecord == null && row is JanusDataRow)
									firstRecord = row as JanusDataRow;
								parentCount++;
								rangeRowCount++;
								if (!visibleOnly || (visibleOnly && row.Visible))
									totalRows++;
								for (JanusRow ancestor = row; ancestor.ParentRow != null && !(ancestor.ParentRow is JanusRootRow) && ancestor.ParentRow is JanusGroupRow; ancestor = ancestor.ParentRow)
								{
									expandedGroups.Remove(ancestor.ParentRow);
								}
							}
							else if (row is JanusGroupRow)
							{
								if (!row.Expanded)
								{
									if (row.ParentRow == null || row.ParentRow is JanusRootRow)
									{
										parentCount++;
										// Unless children load on page load, a collapsed top-level
										// group adds its child count to the page's row count; its
										// visible record count always goes to totalRows.
										if (this.ChildLoadingMode != ChildLoadingMode.OnPageLoad)
											rangeRowCount += GridEXRow.GetChildCount(row);
										totalRows += GridEXRow.GetVisibleRecordCount(row);
									}
									else
									{
										expandedGroups.Remove(row.ParentRow);
										collapsedGroups.Add(row);
									}
								}
								else
									expandedGroups.Add(row);
							}
						}
						// Every i()-th parent closes a page. The end moves to the last positioned
						// descendant when children are loaded, and one further for a group whose
						// totals are always shown. For example, with i() = 2, parents at 0 and 3,
						// and a last child at 5, the page spans 0–5 and the next starts at 6.
						if (parentCount > 0 && parentCount % i() == 0)
						{
							int rangeEnd = ((Data.RowPositionTag)row.Tag).rowPosition;
							if (row.ChildrenLoaded && row.HasChildren())
							{
								ArrayList children = new ArrayList();
								this.CollectChildRows(row, children);
								JanusRow[] childRows = (JanusRow[])children.ToArray(typeof(JanusRow));
								if (childRows.Length > 0)
								{
									for (int k = childRows.Length - 1; k >= 0; k--)
									{
										if (((Data.RowPositionTag)childRows[k].Tag).rowPosition != -1)
										{
											rangeEnd = ((Data.RowPositionTag)childRows[k].Tag).rowPosition;
											break;
										}
									}
								}
							}
							if ((row is JanusGroupRow) && ((GridEXTable)row.Table).GetInheritedGroupTotals() == GroupTotals.Always)
								rangeEnd++;
							if (sendFirstRecord)
							{
								if (ago == null)
									ago = new ArrayList();
								ago.Add(firstRecord);
								firstRecord = null;
							}
							pageRanges.Add(new Triplet(rangeStart, rangeEnd, rangeRowCount));
							rangeRowCount = parentCount = 0;
							pageCount++;
							rangeStart = rangeEnd + 1;
						}
						continue;
					}
					if (row is JanusDataRow || (row is DataHolderRow))
					{
						if (((GridEXTable)row.Table).ParentTable == null)
						{
							if ((!visibleOnly || (visibleOnly && row.Visible)))
								totalRows++;
						}
					}
				}

				// Rows after the last closed page that hold no new parent are folded into the last
				// page by moving its end to the last positioned row.
				if (parentCount == 0 && pageRanges.Count > 0)
				{
					Triplet lastRange = (Triplet)pageRanges[pageRanges.Count - 1];
					lastRange.Second = ((Data.RowPositionTag)lastRow.Tag).rowPosition;
				}
				else if (parentCount == 0 && pageRanges.Count == 0 && collapsedGroups.Count > 0)
				{
					// No page was closed and only nested collapsed groups were seen, so pages are
					// built from their distinct top-level ancestor groups.
					int rangeEnd = 0, index = 0;
					ArrayList topGroups = new ArrayList();
					for (; index < collapsedGroups.Count; index++)
					{
						JanusRow group = collapsedGroups[index] as JanusRow;
						// This empty loop only climbs to the highest enclosing group row.
						for (; group.ParentRow != null && (!(group.ParentRow is JanusRootRow) && group.ParentRow is JanusGroupRow); group = group.ParentRow)
						{
						}
						if (group.ParentRow == null || group.ParentRow is JanusRootRow)
						{
							if (group is JanusGroupRow && !topGroups.Contains(group))
							{
								topGroups.Add(group);
							}
						}
					}
					index = 0;
					rangeStart = rangeRowCount = 0;
					for (; index < topGroups.Count; index++)
					{
						// parentCount is never negative, so the first test always holds and every
						// i()-th group closes a page. That page ends just before the next group,
						// or at this group when it is the last one.
						if (parentCount + 1 > 0 && ((parentCount + 1) % i() == 0))
						{
							if (index + 1 < topGroups.Count)
							{
								rangeEnd = ((Data.RowPositionTag)((JanusRow)topGroups[index + 1]).Tag).rowPosition - 1;
								if (sendFirstRecord)
									firstRecord = ((JanusRow)topGroups[index + 1]).GetDataRows(((JanusRow)topGroups[index + 1]).Table)[0] as JanusDataRow;
							}
							else
							{
								rangeEnd = ((Data.RowPositionTag)((JanusRow)topGroups[index]).Tag).rowPosition;
								if (sendFirstRecord)
									firstRecord = (topGroups[index] as JanusRow).GetDataRows((topGroups[index] as JanusRow).Table)[0] as JanusDataRow;
							}
							rangeRowCount += GridEXRow.GetChildCount((topGroups[index] as JanusRow));
							if (sendFirstRecord)
							{
								if (ago == null)
									ago = new ArrayList();
								ago.Add(firstRecord);
							}
							pageRanges.Add(new Triplet(rangeStart, rangeEnd, rangeRowCount));
							if (index + 1 < topGroups.Count)
								rangeStart = ((Data.RowPositionTag)((JanusRow)topGroups[index + 1]).Tag).rowPosition;
							else
								rangeStart = ((Data.RowPositionTag)((JanusRow)topGroups[index]).Tag).rowPosition + 1;
							parentCount = rangeRowCount = 0;
							pageCount++;
						}
						else
						{
							parentCount++;
							rangeRowCount += GridEXRow.GetChildCount((topGroups[index] as JanusRow));
						}
					}
					// After the loop, index equals topGroups.Count, so index - 1 is the last
					// group. Its last grid child, plus a bottom new row and a visible total row,
					// marks the final end: with parentCount 0 it extends the page just closed,
					// otherwise the remaining groups form one more page.
					if (parentCount == 0)
					{
						JanusRow[] groupRows = GridEXRow.GetGridChildRows(topGroups[index - 1] as JanusRow);
						rangeEnd = ((Data.RowPositionTag)groupRows[groupRows.Length - 1].Tag).rowPosition;
						if (RootTable.GetInheritedNewRowPosition() == NewRowPosition.BottomRow)
						{
							rangeEnd++;
						}
						if (RootTable.IsTotalRowVisible())
						{
							rangeEnd++;
						}
						Triplet lastRange = (Triplet)pageRanges[pageRanges.Count - 1];
						lastRange.Second = rangeEnd;
					}
					else
					{
						JanusRow[] groupRows = GridEXRow.GetGridChildRows(topGroups[index - 1] as JanusRow);
						rangeEnd = ((Data.RowPositionTag)groupRows[groupRows.Length - 1].Tag).rowPosition;
						if (RootTable.GetInheritedNewRowPosition() == NewRowPosition.BottomRow)
						{
							rangeEnd++;
						}
						if (RootTable.IsTotalRowVisible())
						{
							rangeEnd++;
						}
						Triplet range = new Triplet(rangeStart, rangeEnd, rangeRowCount);
						if (sendFirstRecord)
						{
							firstRecord = null;
							for (int k = 0; k < groupRows.Length && firstRecord == null; k++)
							{
								if (groupRows[k] is JanusDataRow && ((Data.RowPositionTag)groupRows[k].Tag).rowPosition >= rangeStart)
								{
									firstRecord = groupRows[k] as JanusDataRow;
								}
							}
						}
						if (sendFirstRecord)
						{
							if (ago == null)
								ago = new ArrayList();
							ago.Add(firstRecord);
						}
						pageRanges.Add(range);
						pageCount++;
					}
					return pageCount;
				}
				else if (parentCount == 0 && pageRanges.Count == 0 && collapsedGroups.Count == 0)
				{
					// No parent was found at all, so every positioned row goes into one page from
					// the first to the last position, counting data and holder rows. With no
					// positioned rows there are zero pages.
					int first = -1, last = -1;
					int count = 0;
					if (sendFirstRecord)
						firstRecord = null;
					for (int k = 0; k < rows.Length; k++)
					{
						if (((Data.RowPositionTag)rows[k].Tag).rowPosition > -1)
						{
							if (sendFirstRecord && firstRecord == null && rows[k] is JanusDataRow)
								firstRecord = rows[k] as JanusDataRow;
							if (first == -1)
								first = ((Data.RowPositionTag)rows[k].Tag).rowPosition;
							last = ((Data.RowPositionTag)rows[k].Tag).rowPosition;
							if (rows[k] is JanusDataRow || rows[k] is DataHolderRow)
							{
								count++;
							}
						}
					}
					if (first != -1 && last != -1)
					{
						totalRows = count;
						Triplet range = new Triplet(first, last, count);
						if (sendFirstRecord)
						{
							if (ago == null)
								ago = new ArrayList();
							ago.Add(firstRecord);
						}
						pageRanges.Add(range);
						pageCount = 1;
					}
					else
					{
						totalRows = 0;
						pageCount = 0;
					}
				}
				else if (rangeStart < ((Data.RowPositionTag)lastRow.Tag).rowPosition + 1)
				{

					// Rows after the last closed page form a final page; the child counts of
					// groups still in expandedGroups and collapsedGroups are added to its count.
					if (expandedGroups.Count > 0)
					{
						for (int k = 0; k < expandedGroups.Count; k++)
						{
							rangeRowCount += GridEXRow.GetChildCount((expandedGroups[k] as JanusRow));
						}
					}
					if (collapsedGroups.Count > 0)
					{
						for (int k = 0; k < collapsedGroups.Count; k++)
						{
							rangeRowCount += GridEXRow.GetChildCount((collapsedGroups[k] as JanusRow));
						}
					}

					if (sendFirstRecord)
					{
						firstRecord = null;
						// The first data row at or after rangeStart, or the first data row of a
						// group at or after it, becomes this page's first record.
						for (int k = 0; k < rows.Length && firstRecord == null; k++)
						{
							JanusRow candidate = rows[k];
							if (candidate is JanusDataRow)
							{
								if (((Data.RowPositionTag)candidate.Tag).rowPosition >= rangeStart)
									firstRecord = candidate as JanusDataRow;
							}
							else if (candidate is JanusGroupRow && candidate.Tag != null && ((Data.RowPositionTag)candidate.Tag).rowPosition >= rangeStart)
							{
								JanusRow[] dataRows = candidate.GetDataRows(candidate.Table);
								if (dataRows != null && dataRows.Length > 0)
									firstRecord = dataRows[0] as JanusDataRow;
							}
						}
					}
					if (sendFirstRecord)
					{
						if (ago == null)
							ago = new ArrayList();
						ago.Add(firstRecord);
					}
					pageRanges.Add(new Triplet(rangeStart, ((Data.RowPositionTag)lastRow.Tag).rowPosition, rangeRowCount));
					pageCount++;
				}
				// totalRows, not the number of positions, is published as RowsCount.
				PageNavigatorSettings.InternalSetPageData("RowsCount", totalRows);
				return pageCount;
			}
			else
				throw new NotSupportedException();
		}
	}
	#endregion GridEX
}
