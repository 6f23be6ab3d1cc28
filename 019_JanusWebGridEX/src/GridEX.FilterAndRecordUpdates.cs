/*
 * Applies changes posted from the client as XML to the grid: filter-row values, deleted rows,
 * added records and edited records. When the grid is bound through a data source ID and the row is
 * in the main table, these changes also go to the DataSourceView. Every posted cell takes the same
 * path. Its text is URL-decoded. It is then either handed to the NotInList handler or normalized
 * and converted to the column type. ParseEditValue and UpdatingCell are raised, a second
 * conversion runs if nothing parsed the value yet, and the cell is set and CellUpdated is raised.
 * Deletions turn Position keys into grid rows through RowMap, then delete them in position order.
 * Added and edited rows are committed only while _trackChanges is set.
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;
	using System.Threading;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Xml;
	using Janus.Web;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Data;
	using Janus.Web.GridEX.Internal;

    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
	{
        /// <summary>
        /// Each "Deleted" child of JNPC describes one filter cell. Its Column attribute names a
        /// root-table column, Condition gives the comparison, and its text child holds a
        /// URL-encoded value. Values are written into FilterRow. The filter is applied afterwards
        /// only when _trackChanges is set.
        /// </summary>
        private void LoadFilterRow(XmlNode JNPC)
		{
			// Load the FilterRow
			GridEXRow r = FilterRow;
			// With no filter row the posted XML is ignored entirely.
			if (r == null)
				return;

			// The NotInList handler is read once. Cells flagged Not are handed to it instead of
			// being parsed.
			NotInListEventHandler al = (NotInListEventHandler) Events[EventNotInList];
			this.SetCurrentRow(r);

			GridEXColumn c = null;
			XmlAttribute XA = null;
			XmlAttribute A = null;
			XmlAttribute P = null;

			XmlNodeList
				CN = JNPC.SelectNodes("Deleted");
			ConditionOperator CO;
			object v = null;
			string sv = String.Empty;

			// Updating is switched on for the whole loop and off after it. The NotInList branch
			// also sets it to false after its handler runs.
			r.SetUpdating(true);

			foreach (XmlNode N in CN)
			{
				bool f, parsed;
				f = parsed = false;
				Exception e = null;
				bool n = false;

				// Only the presence of the Not attribute matters; its value is never read.
				XA = N.Attributes["Not"];

				// Check for Not, the value will not be parsed
				if (XA != null)
					n = true;

				XA = N.Attributes["Column"];

				// A missing or empty Column aborts the load with InvalidOperationException. Cells
				// set earlier in the loop keep their values.
				if (XA == null || XA.Value.Length == 0)
					throw new InvalidOperationException("Invalid/Missing Deleted.Column attribute.");

				A = N.Attributes["InList"];

				// An element needs either an InList attribute or a text child. Because of this
				// check, a text child is sure to exist whenever InList is absent.
				if (A == null && N.ChildNodes.Count == 0)
					throw new InvalidOperationException("Missing Deleted value.");

				// Condition absent gives Equal. "_" gives Equal and sets f, which forces the value
				// to null. Any other text is cast from an integer, so "3" becomes operator value
				// 3, and non-numeric text makes int.Parse throw FormatException.
				P = N.Attributes["Condition"];

				if (P == null)
					CO = ConditionOperator.Equal;
				else
					// Check for _
					if (P.Value == "_")
					{
						f = true;
						CO = ConditionOperator.Equal;
					}
				else
					CO = (ConditionOperator)int.Parse(P.Value);

				c = RootTable.Columns.GetColumnByKey(XA.Value);
				// If there is no InList attribute
				if (A == null && !f)
				{
					string s = String.Empty;

					if (!String.IsNullOrEmpty(N.ChildNodes[0].Value))
						s = HttpUtility.UrlDecode(N.ChildNodes[0].Value);

					if (String.IsNullOrEmpty(s) || String.Equals(s, "null", StringComparison.InvariantCultureIgnoreCase))
						sv = null;
					else
						sv = s;
				}
				else
					sv = null;

				// The NotInList handler may write into the cell itself, so the old value is saved
				// first. On cancel, that value is restored through SetValue(oldValue, false) and
				// the loop stops. Remaining cells are skipped, but the filter is still applied
				// after the loop.
				if (n)
				{
					if (al != null)
					{
						object oldValue = null;

						NotInListEventArgs e0 = new NotInListEventArgs(c, sv);
						r.SetUpdating(true);
						oldValue = r.Cells[c].Value;

						al(this, e0);

						if (!e0.Cancel)
						{
							v = r.Cells[c].Value;
							r.SetUpdating(false);
						}
						else
						{
							r.Cells[c].SetValue(oldValue, false);
							r.SetUpdating(false);
							break;
						}
					}
				}
				else
				{
					// Single-value columns are normalized in filter mode, so an empty checkbox
					// stays null instead of becoming the false value. Conversion uses
					// CurrentCulture, falling back to the thread UI culture. A conversion error is
					// kept in e rather than thrown, so ParseEditValue handlers can repair it.
					if (!c.MultipleValues)
					{
						try
						{
							sv = this.NormalizeEditValue(sv, c, true);
							CultureInfo ci = CurrentCulture;
							if (ci == null)
								ci = Thread.CurrentThread.CurrentUICulture;
							v = PropertyValue.ConvertValue(sv, c.Type, ci, Events[EventUpdatingCell] != null, c.FormatString);
						}
						catch (Exception ex)
						{
							e = ex;
						}
					}
					else
					{
						// Multiple-value text is split on commas, so "a,b" becomes ["a","b"]. It
						// counts as parsed, so no later type conversion runs.
						if (JNSBQ.IsEmpty(sv))
							v = null;
						else
							v = sv.Split(',');

						parsed = true;
					}

					// Call the ParseEditValue event
					ParseEditValueEventArgs pe = new ParseEditValueEventArgs(r, c, v, sv);
					pe.ParseException = e;
					OnParseEditValue(pe);

					// Any ParseEditValue subscriber makes its ConvertedValue final, which skips
					// the conversion after UpdatingCell.
					if (Events[EventParseEditValue] != null)
						parsed = true;

					v = pe.ConvertedValue;
					e = pe.ParseException;
				}

				// Call the UpdatingCell event
				UpdatingCellEventArgs ue = new UpdatingCellEventArgs(c, null, v);
				OnUpdatingCell(ue);

				if (!ue.Cancel)
				{
					// A non-empty value that is still unparsed is converted again only when its
					// runtime type differs from the column type. If that fails, the earlier parse
					// exception is thrown in preference to the new one. Empty values become the
					// column's EmptyStringValue.
					if (!JNSBQ.IsEmpty(ue.Value))
					{
						if (!parsed)
							// Try to convert to the column type
							try
							{
								if (ue.Value.GetType() != c.Type)
								{
									CultureInfo ci = CurrentCulture;
									if (ci == null)
										ci = Thread.CurrentThread.CurrentUICulture;
									v = PropertyValue.ConvertValue(ue.Value.ToString(), c.Type, ci);
								}
								else
									v = ue.Value;
							}
							catch (Exception e2)
							{
								if (e != null)
									throw e;

								throw e2;
							}
					}
					else
						v = c.EmptyStringValue;

					r.Cells[c].SetValue(v, true);
					// The comparison operator is stored only for cells whose UpdatingCell was not
					// cancelled.
					c.FilterRowComparison = CO;

					OnCellUpdated(new ColumnActionEventArgs(c));
				}
			}

			r.SetUpdating(false);

			if (_trackChanges)
				ApplyFilterRow(r);

			if (RootTable.FilterCondition == null)
				ahg = true;
		}

		/// <summary>
		/// Rows are sorted by position, and only rows backed by a JanusDataRow in a table that
		/// allows deletes are kept. The smallest kept position becomes the new current row, capped
		/// at the current one. Example: current row 5 with positions 2 and 7 deleted gives 2;
		/// positions 7 and 9 leave it at 5.
		/// </summary>
		private void DeleteRows(ArrayList rs)
		{
			int idx = Row;

			GridEXRow[] rows = (GridEXRow[]) rs.ToArray(typeof (GridEXRow));
			RowSorter.SortByPosition(rows);

			ArrayList rd = new ArrayList();
			int i;

			for (i = 0; i < rows.Length; i++)
			{
				GridEXRow r = rows[i];

				if (r.LogicalRow is JanusDataRow && r.Table.CanDeleteRows())
				{
					rd.Add(r.LogicalRow);

					if (r.Position >= 0 && r.Position < idx)
						idx = r.Position;
				}
			}

			int c = 0;

			// If no row qualifies, no delete events are raised at all.
			if (rd.Count > 0)
			{
				CancelEventArgs e = new CancelEventArgs();

				// Cancelling DeletingRecords stops the whole batch before anything is removed.
				OnDeletingRecords(e);

				if (e.Cancel)
					return;

				// The row index stays suspended during the loop and resumes in the finally block
				// even when a delete throws. The shown-row cache and current row are reset only if
				// at least one row was deleted.
				DataSourceManager.RowManager.SuspendIndex();
				try
				{
					for (int j = 0; j < rd.Count; j++)
					{
						JanusDataRow r1 = (JanusDataRow) rd[j];
						// Each row can be vetoed separately through DeletingRecord. For a kept
						// row, its control is removed, the data source delete is issued, and then
						// the logical row is deleted.
						GridEXRow dr = GetGridRow(r1);

						RowActionCancelEventArgs e1 = new RowActionCancelEventArgs(dr);
						OnDeletingRecord(e1);

						if (!e1.Cancel)
						{
							if (Controls.Contains(dr.RowControl))
								Controls.Remove(dr.RowControl);

							DeleteFromDataSource(dr);

							// Delete the record
							r1.Delete();

							c++;
						}
					}
				}
				catch
				{
					throw;
				}
				finally
				{
					DataSourceManager.RowManager.ResumeIndex();
					if (c > 0)
					{
						shownRows = null;
						Row = idx;
					}
				}
			}

			// RecordsDeleted is raised once for the batch, and only when something was deleted.
			if (c > 0)
				OnRecordsDeleted(EventArgs.Empty);
		}

		/// <summary>
		/// In Lite row-state mode with adu false, the grid binds first so the keys can be looked up
		/// in RowMap. Each lookup result is added as returned.
		/// </summary>
		private void DeleteRowsByKey(ArrayList r)
		{
			if (RowStateMode == RowStateMode.Lite && !adu)
				// Not bound, bind it to have the rows loaded
				DataBind();

			ArrayList aa = new ArrayList();
			for (int i = 0; i < r.Count; i++)
			{
				string k = (string) r[i];
				GridEXRow R = RowMap.GetRow(k);

				aa.Add(R);
			}

			DeleteRows(aa);
		}

		/// <summary>
		/// Each child element of DN adds one key. DeleteRecord below uses DN itself as the single
		/// element.
		/// </summary>
		private void DeleteRecords(XmlNode DN)
		{
			ArrayList dr = new ArrayList();

			foreach (XmlNode C in DN.ChildNodes)
				AddDeletedRowKey(C, dr);

			DeleteRowsByKey(dr);
		}

		private void DeleteRecord(XmlNode DN)
		{
			ArrayList dr = new ArrayList();
			AddDeletedRowKey(DN, dr);
			DeleteRowsByKey(dr);
		}

		/// <summary>
		/// Column must be present and non-empty but is otherwise unused. The Position attribute's
		/// value is the key collected. A missing attribute throws InvalidOperationException.
		/// </summary>
		private void AddDeletedRowKey(XmlNode c, ArrayList dr)
		{
			XmlAttribute A = c.Attributes["Column"];

			if (A == null || A.Value.Length == 0)
				throw new InvalidOperationException("Invalid/Missing Deleted.Column attribute.");

			A = c.Attributes["Position"];

			if (A == null || A.Value.Length == 0)
				throw new InvalidOperationException("Invalid/Missing Deleted.Position attribute.");

			dr.Add(A.Value);
		}

		/// <summary>
		/// Completion callback for DataSourceView.Delete. Returning false when e is set leaves the
		/// exception unhandled, so the view rethrows it. Success marks the grid for rebinding.
		/// </summary>
		private bool DeleteCallback(int x, Exception e)
		{
			if (e != null)
				return false;

			RequiresDataBinding = true;

			return true;
		}

		/// <summary>
		/// Runs only for grids bound through DataSourceID and rows of the main table; otherwise
		/// nothing is sent. Keys come from DataKeyMember when it is set, else from the composite
		/// members in order. For example, OrderID and ProductID give two entries, and the key and
		/// old-key dictionaries receive the same values.
		/// </summary>
		private void DeleteFromDataSource(GridEXRow r)
		{
			DataSourceView v = null;

			bool d = IsBoundUsingDataSourceID;
			if (d && r.Table.IsMainTable)
			{
				v = GetData();

				// GetData returning null is reported as an HttpException rather than skipped.
				if (v == null)
					throw new HttpException("The DataSourceView object is null.");

				// Execute delete command
				OrderedDictionary k = new OrderedDictionary();
				OrderedDictionary ok = new OrderedDictionary();
				if (r.Table.DataKeyMember.Length > 0)
				{
					// Keys
					k.Add(r.Table.DataKeyMember, r.DataKeyValue);

					// Old Keys
					ok.Add(r.Table.DataKeyMember, r.DataKeyValue);
				}
				else
				{
					for (int i = 0; i < r.Table.CompositeDataKeyMembers.Count; i++)
					{
						k.Add(r.Table.CompositeDataKeyMembers[i].Key, r.CompositeDataKeyValues.GetValue(i));
						ok.Add(r.Table.CompositeDataKeyMembers[i].Key, r.CompositeDataKeyValues.GetValue(i));
					}
				}

				v.Delete(k, ok, DeleteCallback);
			}
		}

		/// <summary>
		/// Same rule as DeleteCallback: an error stays unhandled, and success requests a rebind.
		/// </summary>
		private bool InsertCallback(int x, Exception e)
		{
			if (e != null)
				return false;

			RequiresDataBinding = true;

			return true;
		}

		/// <summary>
		/// Only Bound columns are sent, keyed by DataMember, so unbound columns never reach the
		/// insert command.
		/// </summary>
		private void InsertIntoDataSource(GridEXRow r)
		{
			DataSourceView v = null;

			bool d = IsBoundUsingDataSourceID;
			if (d && r.Table.IsMainTable)
			{
				v = GetData();

				if (v == null)
					throw new HttpException("The DataSourceView object is null.");

				// Execute insert command
				OrderedDictionary vs = new OrderedDictionary();

				foreach (GridEXCell C in r.Cells)
				{
					if (C.Column.BoundMode == ColumnBoundMode.Bound)
						// We need to save NULL if the value is null or the string equivalent of EmptyStringValue, 
						// due to PropertyValue convert to string will return "" when value is null
						vs.Add(C.Column.DataMember, C.Value == C.Column.EmptyStringValue ? null : C.Value);
				}

				v.Insert(vs, InsertCallback);
			}
		}

        /// <summary>
        /// Fills a new row from posted Cell elements using the same pipeline as the filter row.
        /// Columns with a DefaultValue that were not posted receive it. With _trackChanges and no
        /// AddingRecord cancel, the row is ended, RecordAdded is raised, the insert is sent, and
        /// the grid row for the edited item becomes current. In every other case CancelEdit
        /// discards the edits.
        /// </summary>
        private void AddRecord(XmlNode r, GridEXRow R, GridEXTable Tb)
        {
            this.SetCurrentRow(R);

            R.BeginEdit();

            GridEXColumn c = null;
            object v = null;
            string sv;

            XmlAttribute A;

            NotInListEventHandler al = (NotInListEventHandler)Events[EventNotInList];

            // To have the default values loaded process the C collection
            ArrayList ncar = null;
            // ncar records which columns were posted. It is allocated only when some column has a
            // default value.
            bool ldCol = Tb.Columns.ContainsColumnWithDefaultValue;

            if (ldCol)
                ncar = new ArrayList();

            XmlNodeList
                CN = r.SelectNodes("Cell");

            foreach (XmlNode N in CN)
            {
                bool parsed = false;
                Exception e = null;

                bool n = false;

                A = N.Attributes["Not"];

                // Check for Not, the value will not be parsed
                if (A != null)
                    n = true;

                A = N.Attributes["Column"];

                if (A == null || A.Value.Length == 0)
                    throw new Exception("Invalid/Missing Cell.Column attribute.");

                c = Tb.Columns.GetColumnByKey(A.Value);

                // Key format for MultipleValue and Empty values is String.Empty
                if (N.ChildNodes.Count > 0)
                    sv = HttpUtility.UrlDecode(N.ChildNodes[0].Value);
                else
                    sv = null;

                // Same NotInList handling as the filter row: cancel restores the old value and
                // stops processing further cells.
                if (n)
                {
                    if (al != null)
                    {
                        object oldValue = null;

                        NotInListEventArgs e0 = new NotInListEventArgs(c, sv);
                        R.SetUpdating(true);
                        oldValue = R.Cells[c].Value;

                        al(this, e0);

                        if (!e0.Cancel)
                        {
                            v = R.Cells[c].Value;
                            R.SetUpdating(false);
                        }
                        else
                        {
                            R.Cells[c].SetValue(oldValue, false);
                            R.SetUpdating(false);
                            break;
                        }
                    }
                }
                else
                {
                    // Non-filter normalization: empty or null checkbox text becomes the checkbox
                    // false value.
                    if (!c.MultipleValues)
                    {
                        try
                        {
                            sv = NormalizeEditValue(sv, c);
                            CultureInfo ci = CurrentCulture;
                            if (ci == null)
                                ci = Thread.CurrentThread.CurrentUICulture;
                            v = PropertyValue.ConvertValue(sv, c.Type, ci, Events[EventUpdatingCell] != null, c.FormatString);
                        }
                        catch (Exception ex)
                        {
                            e = ex;
                        }
                    }
                    else
                    {
                        if (JNSBQ.IsEmpty(sv))
                            v = null;
                        else
                            v = sv.Split(',');

                        parsed = true;
                    }

                    // Call the ParseEditValue event
                    ParseEditValueEventArgs pe = new ParseEditValueEventArgs(R, c, v, sv);
                    pe.ParseException = e;
                    OnParseEditValue(pe);

                    if (Events[EventParseEditValue] != null)
                        parsed = true;

                    v = pe.ConvertedValue;
                    e = pe.ParseException;
                }

                // Call the UpdatingCell event
                UpdatingCellEventArgs ue = new UpdatingCellEventArgs(c, null, v);

                // A column is recorded as posted before UpdatingCell runs, so a cancelled cell
                // still blocks its default value.
                if (ldCol)
                    ncar.Add(c);

                OnUpdatingCell(ue);

                if (!ue.Cancel)
                {
                    if (!JNSBQ.IsEmpty(ue.Value))
                    {
                        // Try to convert to the column type
                        if (!parsed)
                            try
                            {
                                if (ue.Value.GetType() != c.Type)
                                {
                                    CultureInfo ci = CurrentCulture;
                                    if (ci == null)
                                        ci = Thread.CurrentThread.CurrentUICulture;

                                    v = PropertyValue.ConvertValue(ue.Value.ToString(), c.Type, ci);
                                }
                                else
                                    v = ue.Value;
                            }
                            catch (Exception e2)
                            {
                                if (e != null)
                                    throw e;

                                throw e2;
                            }
                    }
                    else
                        v = c.EmptyStringValue;

                    // Columns that are not UnboundFetch are also assigned through the Value setter
                    // before SetValue(v, true).
                    if (c.BoundMode != ColumnBoundMode.UnboundFetch)
                        R.Cells[c].Value = v;

                    R.Cells[c].SetValue(v, true);

                    OnCellUpdated(new ColumnActionEventArgs(c));
                }
            }

            // We need to take into account the DefaultValue
            if (ldCol)
                foreach (GridEXColumn C in Tb.Columns)
                    if (!ncar.Contains(C) && C.DefaultValue != null)
                        R.Cells[C].SetValue(C.DefaultValue, true);

            // Without change tracking, the posted values are discarded by CancelEdit.
            if (_trackChanges)
            {
                RowActionCancelEventArgs e = new RowActionCancelEventArgs(this._currentRow);
                OnAddingRecord(e);

                if (!e.Cancel)
                {
                    // The data item is captured before EndEdit and the insert, so it can be used
                    // to find the grid row afterwards. If GetRow finds nothing, the row current at
                    // that point stays current.
                    object k = R.DataItem;

                    // To not save complex objects like CustomBinding when using ObjectList
                    if(k is DataRowView)
                        k = (k as DataRowView).Row;

                    R.EndEdit();

                    // Execute insert command
                    OnRecordAdded(new RowActionEventArgs(R));
                    InsertIntoDataSource(R);

                    GridEXRow nRow = GetRow(k);
                    if (nRow == null)
                        nRow = this._currentRow;

                    this.SetCurrentRow(nRow);
                    // ResetNewRow runs on whichever row ended up current, not necessarily R.
                    ResetNewRow(this._currentRow);
                }
                else
                    R.CancelEdit();
            }
            else
                R.CancelEdit();
        }

        // The row made current after a new row was added drops the values posted into its cells: it shows what its data holds.
        private void ResetNewRow(GridEXRow row)
        {
            // A null row is ignored; otherwise every cell's dirty state is reset.
            if (row != null)
                foreach (GridEXCell cell in row.Cells)
                    cell.ResetDirty();
        }

        /// <summary>
        /// Normalizes for record editing, where empty checkbox text maps to the false value.
        /// </summary>
        private string NormalizeEditValue(string sv, GridEXColumn c)
        {
            return NormalizeEditValue(sv, c, false);
        }

        /// <summary>
        /// Turns client checkbox and boolean text into strings ConvertValue can parse. For a
        /// checkbox column, "1" or "True" becomes CheckBoxTrueValue as text, so a true value of "Y"
        /// turns "1" into "Y". "0", empty or null become the false value. If reading that value
        /// throws, "True" or "False" is used instead. In filter mode (fv), empty text stays null.
        /// </summary>
        private string NormalizeEditValue(string sv, GridEXColumn c, bool fv)
        {
            if (c.EditType == EditType.CheckBox)
            {
                if (fv && JNSBQ.IsEmpty(sv))
                    // For filter format
                    return null;

                if (sv == "1" || sv == "True")
                {
                    try
                    {
                        sv = c.CheckBoxTrueValue.ToString();
                    }
                    catch
                    {
                        sv = Boolean.TrueString;
                    }
                }
                else if (sv == "0" || String.IsNullOrEmpty(sv))
                {
                    try
                    {
                        sv = c.CheckBoxFalseValue.ToString();
                    }
                    catch
                    {
                        sv = Boolean.FalseString;
                    }
                }
            }
            else if (Type.GetTypeCode(c.Type) == TypeCode.Boolean)
            {
                if (sv == "1" || sv == "True")
                    sv = Boolean.TrueString;
                else if (sv == "0")
                    sv = Boolean.FalseString;
            }

            return sv;
        }

        private void ProcessAddedRows(ArrayList r, GridEXRow R)
        {
        }

        /// <summary>
        /// Checks the Table and Row attributes and resolves the row through RowMap before binding.
        /// A missing attribute or unknown row throws. The edit itself runs in the three-argument
        /// overload.
        /// </summary>
        private void UpdateRecord(XmlNode r)
        {
            XmlAttribute A = r.Attributes["Table"];

            if (A == null || A.Value.Length == 0)
                throw new Exception("Invalid/Missing Layout.Table attribute.");

            Tables.GetTable(A.Value);

            A = r.Attributes["Row"];

            if (A == null || A.Value.Length == 0)
                throw new Exception("Invalid/Missing Layout.Row attribute.");

            GridEXRow R = RowMap.GetRow(A.Value);

            if (R == null)
                throw new Exception("No row with position");

            XmlNodeList
                C = r.SelectNodes("Cell");

            if (C == null)
                throw new Exception("Missing Cell elements.");

            // Lite row-state mode binds here when adu is false, after the row lookup above.
            if (RowStateMode == RowStateMode.Lite && !adu)
                // Not bound, bind it to have the rows loaded
                DataBind();

            UpdateRecord(r, R, R.Table);
        }

        /// <summary>
        /// Same cell pipeline as AddRecord, but UpdatingCell receives the cell's current value as
        /// the old value. With _trackChanges and no UpdatingRecord cancel, the data source is
        /// updated and the row is ended. A cancel calls CancelEdit. Without tracking, EndEdit keeps
        /// the posted values.
        /// </summary>
        private void UpdateRecord(XmlNode r, GridEXRow R, GridEXTable Tb)
        {
            this.SetCurrentRow(R);

            R.BeginEdit();

            GridEXColumn c;
            object v = null;
            string sv;

            XmlAttribute A;

            NotInListEventHandler al = (NotInListEventHandler)Events[EventNotInList];

            XmlNodeList
                C = r.SelectNodes("Cell");

            bool fv;
            Exception e;
            bool n;

            object bc;

            foreach (XmlNode N in C)
            {
                fv = false;
                e = null;
                n = false;

                A = N.Attributes["Not"];

                // Check for Not, the value will not be parsed
                if (A != null)
                    n = true;

                A = N.Attributes["Column"];

                if (A == null || A.Value.Length == 0)
                    throw new InvalidOperationException("Invalid/Missing Cell.Column attribute.");

                c = Tb.Columns.GetColumnByKey(A.Value);

                // The EditValue can be "" only on String
                if (N.ChildNodes.Count > 0)
                    // Key format for MultipleValue and Empty values is String.Empty
                    sv = HttpUtility.UrlDecode(N.ChildNodes[0].Value);
                else
                    sv = null;

                if (n)
                {
                    if (al != null)
                    {
                        bc = null;

                        NotInListEventArgs e0 = new NotInListEventArgs(c, sv);
                        R.SetUpdating(true);
                        bc = R.Cells[c].Value;

                        al(this, e0);

                        if (!e0.Cancel)
                        {
                            v = R.Cells[c].Value;
                            R.SetUpdating(false);
                        }
                        else
                        {
                            R.Cells[c].SetValue(bc, false);
                            R.SetUpdating(false);
                            // A cancelled NotInList restores the cell and stops the loop. The
                            // record-level steps after the loop still run.
                            break;
                        }
                    }
                }
                else
                {
                    if (!c.MultipleValues)
                    {
                        try
                        {
                            sv = NormalizeEditValue(sv, c);
                            CultureInfo ci = CurrentCulture;
                            if (ci == null)
                                ci = Thread.CurrentThread.CurrentUICulture;
                            v = PropertyValue.ConvertValue(sv, c.Type, ci, Events[EventUpdatingCell] != null, c.FormatString);
                        }
                        catch (Exception ex)
                        {
                            e = ex;
                        }
                    }
                    else
                    {
                        if (JNSBQ.IsEmpty(sv))
                            v = null;
                        else
                            v = sv.Split(',');

                        fv = true;
                    }

                    ParseEditValueEventArgs pe = new ParseEditValueEventArgs(R, c, v, sv);
                    pe.ParseException = e;
                    OnParseEditValue(pe);

                    if (Events[EventParseEditValue] != null)
                        fv = true;

                    v = pe.ConvertedValue;
                    e = pe.ParseException;
                }

                // Call the UpdatingCell event
                UpdatingCellEventArgs ue = new UpdatingCellEventArgs(c, R.Cells[c].Value, v);
                OnUpdatingCell(ue);

                if (!ue.Cancel)
                {
                    if (!JNSBQ.IsEmpty(ue.Value))
                    {
                        // Try to convert to the column type 
                        if (!fv)
                            try
                            {
                                if (ue.Value.GetType() != c.Type)
                                {
                                    CultureInfo ci = CurrentCulture;
                                    if (ci == null)
                                        ci = Thread.CurrentThread.CurrentUICulture;

                                    v = PropertyValue.ConvertValue(ue.Value.ToString(), c.Type, ci);
                                }
                                else
                                    v = ue.Value;
                            }
                            catch (Exception e2)
                            {
                                if (e != null)
                                    throw e;

                                throw e2;
                            }
                    }
                    else
                        v = c.EmptyStringValue;

                    if (c.BoundMode != ColumnBoundMode.UnboundFetch)
                        R.Cells[c].Value = v;

                    R.Cells[c].SetValue(v, true);

                    OnCellUpdated(new ColumnActionEventArgs(c));
                }
            }

            if (_trackChanges)
            {
                RowActionCancelEventArgs re = new RowActionCancelEventArgs(R);
                OnUpdatingRecord(re);

                if (!re.Cancel)
                {
                    // Execute update command
                    OnRecordUpdated(new RowActionEventArgs(R));
                    // The underlying data row is captured before the update and EndEdit, so the
                    // same object can be looked up again afterwards.
                    object ok = ((JanusDataRow) R.LogicalRow).DataRow;
                    UpdateDataSource(R);

                    // The UpdateDataRow method is considered to be performed, we need to make
                    // the RowStateMode = ModifiedCurrent in order to DataRows to be unchanged 
                    // for futher UpdateData method call
                    R.EndEdit();

                    // We need to search the RowManager for a new Row and to update the new Row's 
                    // container to have the new update values because a BindingList can have a row
                    // position updated by the AllowSort feature.
                    JanusDataRow dr = DataSourceManager.FindDataRow(ok) as JanusDataRow;
                    // The logical row is replaced only when a matching JanusDataRow is found;
                    // otherwise R keeps its old one.
                    if (dr != null)
                        R.logicalRow = dr;
                }
                else
                    R.CancelEdit();
            }
            else
                R.EndEdit();
        }

        private void ProcessUpdatedRows(ArrayList r, GridEXRow R)
        {
        }

        /// <summary>
        /// Same rule as the other callbacks: an error stays unhandled, and success requests a
        /// rebind.
        /// </summary>
        private bool UpdateCallback(int x, Exception e)
        {
            if (e != null)
                return false;

            RequiresDataBinding = true;

            return true;
        }

        /// <summary>
        /// Builds keys the same way as delete, without a separate old-key dictionary. Values cover
        /// only Bound, non-ReadOnly columns. For example, Name edited from "A" to "B" gives value
        /// "B" and old value "A", while an unchanged Price of 10 appears as 10 in both.
        /// </summary>
        private void UpdateDataSource(GridEXRow R)
        {
            bool d = IsBoundUsingDataSourceID;
            if (d && R.Table.IsMainTable)
            {
                DataSourceView v = GetData();
                if (v == null)
                    throw new HttpException("The DataSourceView object is null.");

                // Keys
                OrderedDictionary k = new OrderedDictionary();
                if (R.Table.DataKeyMember.Length > 0)
                {
                    // Keys
                    k.Add(R.Table.DataKeyMember, R.DataKeyValue);
                }
                else
                {
                    for (int i = 0; i < R.Table.CompositeDataKeyMembers.Count; i++)
                    {
                        k.Add(R.Table.CompositeDataKeyMembers[i].Key, R.CompositeDataKeyValues.GetValue(i));
                    }
                }

                // Execute update command
                OrderedDictionary vs = new OrderedDictionary();
                // Old values
                OrderedDictionary ov = new OrderedDictionary();

                foreach (GridEXCell C in R.Cells)
                {
                    if (C.Column.BoundMode == ColumnBoundMode.Bound && !C.Column.ReadOnly)
                    {
                        //  VALUE can be kept as null
                        vs.Add(C.Column.DataMember, C.Value == C.Column.EmptyStringValue ? null : C.Value);

                        // When the DataSourceView does not support the DataSet or DataRow, we need to
                        // provide the old value for DataCell to be updated too
                        if (C.DataChanged)
                            ov.Add(C.Column.DataMember, C._oldValue == C.Column.EmptyStringValue ? null : C._oldValue);
                        else
                            ov.Add(C.Column.DataMember, C.Value == C.Column.EmptyStringValue ? null : C.Value);
                    }
                }

                v.Update(k, vs, ov, UpdateCallback);
            }
        }

        /// <summary>
        /// Handlers are stored in the control's Events list under EventAddingRecord, so no field
        /// holds them.
        /// </summary>
        [Description("Occurs before adding a new record to the GridEX control.")]
        public event RowActionCancelEventHandler AddingRecord
        {
            add
            {
                Events.AddHandler(EventAddingRecord, value);
            }
            remove
            {
                Events.RemoveHandler(EventAddingRecord, value);
            }
        }

        /// <summary>
        /// AddRecord raises this only while _trackChanges is set. A handler setting Cancel makes
        /// AddRecord call CancelEdit.
        /// </summary>
        protected virtual void OnAddingRecord(RowActionCancelEventArgs e)
        {
            RowActionCancelEventHandler h = Events[EventAddingRecord] as RowActionCancelEventHandler;
            if (h != null)
                h(this, e);
        }

        [Description("Occurs before the control is filtered.")]
        public event CancelEventHandler ApplyingFilter
        {
            add
            {
                Events.AddHandler(EventApplyingFilter, value);
            }
            remove
            {
                Events.RemoveHandler(EventApplyingFilter, value);
            }
        }

        /// <summary>
        /// Invokes the handlers registered through ApplyingFilter. The caller reads e.Cancel after
        /// they run.
        /// </summary>
        protected virtual void OnApplyingFilter(CancelEventArgs e)
        {
            CancelEventHandler h = Events[EventApplyingFilter] as CancelEventHandler;
            if (h != null)
                h(this, e);
        }

        /// <summary>
        /// Handlers are kept in the Events list under EventFilterApplied.
        /// </summary>
        [Description("Occurs after filter has been applied.")]
        public event EventHandler FilterApplied
        {
            add
            {
                Events.AddHandler(EventFilterApplied, value);
            }
            remove
            {
                Events.RemoveHandler(EventFilterApplied, value);
            }
        }
    }
}
