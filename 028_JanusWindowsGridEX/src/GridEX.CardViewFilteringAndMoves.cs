/*
 * Commits edits of the current grid row into its bound data item, turns a filter row into a
 * filter, holds card-view and appearance settings, and moves the current record. UpdateCurrentRow
 * copies changed cell values into the data item through property descriptors, inside a
 * BeginEdit/EndEdit pair when the item supports IEditableObject. It then raises the updated or
 * added event and restores the position through ResetCurrencyManager. Filter rows go to
 * ApplyFilterRow instead, which joins one condition per filled filter cell with And. Most Move
 * methods throw InvalidOperationException while aqz is null. The atq field holds the row being
 * committed, and the aub and ats flags are raised around writes and repositioning and cleared
 * again in the catch.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Windows.GridEX
{
	public partial class GridEX
	{
		#region Updating Rows

		/// <summary>
		/// Returns true when atq is null or the commit succeeds. Returns false when ah() fails,
		/// when a handler cancels, or when an exception is caught and reported through a(ex, true).
		/// </summary>
		private bool UpdateCurrentRow()
		{
			object dataItem = null;
			bool isChecked = false;
			GridEXRow row = atq;
			if (row == null)
				return true;

			try
			{
				if (!ah())
					return false;

				isChecked = row.IsChecked;
				// In cell-update mode, a non-filter row whose a() is true must pass f(row). Any
				// other non-filter row has its edit cancelled with aub raised, and the method
				// returns true without writing anything.
				if (azt == UpdateMode.CellUpdate && row.RowType != RowType.FilterRow)
				{
					if (row.a())
					{
						if (!f(row))
							return false;
					}
					else
					{
						aub = true;
						row.CancelEdit();
						aub = false;
						return true;
					}
				}

				// Only record and new-record rows whose a() is true reach the write path. Row is
				// saved so the position can be restored after the rows are rebuilt.
				if ((row.RowType == RowType.Record || row.RowType == RowType.NewRecord) && row.a())
				{
					int position = Row;
					bool isNew = false;
					// Here dataItem is captured only in row-update mode. In cell-update mode an
					// existing record leaves it null, yet the block below is still entered through
					// the UpdateMode check.
					if (azt == UpdateMode.RowUpdate)
						dataItem = row.DataRow;

					// A detached DataRowView that is not a pending new row belongs to no table, so
					// the commit is skipped and reported as a success.
					bool detached = dataItem is DataRowView && ((DataRowView)dataItem).Row.RowState == DataRowState.Detached;
					if (detached && !((DataRowView)dataItem).IsNew)
						return true;

					CancelEventArgs updatingArgs = new CancelEventArgs(false);
					JNSBY bottomRow = null;
					// Outside cell-update mode, a new record's item is created on demand through
					// CreateNewRowItem, and a cancel there returns false. When the table places
					// new rows at the bottom, row.a().a() is kept so bst() can be called on it
					// after the commit.
					if (row.RowType == RowType.NewRecord)
					{
						if (azt != UpdateMode.CellUpdate)
						{
							dataItem = row.DataRow;
							if (dataItem == null)
							{
								if (!CreateNewRowItem(row, true))
									return false;
								dataItem = row.DataRow;
							}
						}
						isNew = true;
						if (row.Table.a() == NewRowPosition.BottomRow)
							bottomRow = row.a().a();
						row.a().d();
					}

					if (dataItem != null || this.UpdateMode == UpdateMode.CellUpdate)
					{
						if (dataItem != null)
						{
							row.a().aei = row;
							if (typeof(IEditableObject).IsAssignableFrom(dataItem.GetType()))
								((IEditableObject)dataItem).BeginEdit();

							// UpdatingRecord is raised only for existing records. A cancel rolls
							// the item back with CancelEdit before returning false.
							if (!isNew)
							{
								OnUpdatingRecord(updatingArgs);
								if (updatingArgs.Cancel)
								{
									if (typeof(IEditableObject).IsAssignableFrom(dataItem.GetType()))
										((IEditableObject)dataItem).CancelEdit();
									return false;
								}
							}

							aub = true;
							foreach (GridEXCell cell in row.Cells)
							{
								// The && binds first, so a cell is written when its data changed,
								// or when the row is new and its column has a DefaultValue. In the
								// second case the default is pushed into the cell first, so the
								// write below uses it.
								if (cell.DataChanged || cell.Column.DefaultValue != null && isNew)
								{
									if (!cell.DataChanged)
										cell.a(cell.Column.DefaultValue);

									PropertyDescriptor property = cell.Column.a();
									// When a bound column has no descriptor yet, the table's
									// descriptors are reloaded from the item's properties and the
									// lookup is tried once more.
									if (property == null && cell.Column.Bound)
									{
										cell.Column.Table.a(TypeDescriptor.GetProperties(dataItem));
										property = cell.Column.a();
									}

									// Read-only properties and unbound columns are skipped, so
									// their cell values never reach the item.
									if (property != null && cell.Column.Bound && !property.IsReadOnly)
									{
										// An Image bound to a byte[] property is converted with
										// the column's mask color, saved as BMP into a memory
										// stream, and copied into a buffer of the stream's length.
										// Any other image value is assigned as it is.
										if (cell.Column.ColumnType == ColumnType.BoundImage)
										{
											if (cell.Value == null)
											{
												property.SetValue(dataItem, null);
											}
											else if (cell.Value is Image && property.PropertyType == typeof(byte[]))
											{
												MemoryStream stream = new MemoryStream();
												Image image = (Image)cell.Value;
												image = JNSBB.a(image, cell.Column.BoundImageMaskColor);
												image.Save(stream, ImageFormat.Bmp);
												image.Dispose();
												stream.Flush();
												stream.Position = 0L;
												byte[] buffer = new byte[stream.Length];
												stream.Read(buffer, 0, (int)stream.Length);
												stream.Close();
												property.SetValue(dataItem, buffer);
											}
											else
											{
												property.SetValue(dataItem, cell.Value);
											}
										}
										else if (cell.Value == null)
										{
											// Null and "" are both stored as the column's
											// EmptyStringValue, so clearing a text cell writes
											// that value rather than an empty string.
											property.SetValue(dataItem, cell.Column.EmptyStringValue);
										}
										else if (cell.Value is string && (string)cell.Value == "")
										{
											property.SetValue(dataItem, cell.Column.EmptyStringValue);
										}
										else
										{
											property.SetValue(dataItem, cell.Value);
										}
									}
								}
							}

							// For new rows, EndEdit is bracketed by h() and i() on row.a().a().
							// The i() call sits in a finally, so it runs even if EndEdit throws.
							if (typeof(IEditableObject).IsAssignableFrom(dataItem.GetType()))
							{
								if (isNew)
									row.a().a().h();
								try
								{
									((IEditableObject)dataItem).EndEdit();
								}
								finally
								{
									if (isNew)
										row.a().a().i();
								}
							}
						}

						// Existing rows are passed to d() on the collection. New rows have their
						// item, taken from row.a().b() when still null, inserted with b(). Rows
						// whose item came from the GetNewRow event (row.j true) go through
						// a(row.DataRow) instead.
						row.a(false);
						if (row.a() != null && row.a().a() != null)
						{
							if (!row.j)
							{
								if (!isNew)
								{
									row.a().a().d(row.a().d());
								}
								else
								{
									if (dataItem == null)
										dataItem = row.a().b();
									row.a().a().b(dataItem);
								}
							}
							else
							{
								row.a().a().a(row.DataRow);
							}
						}

						// A new row that was checked passes that state to the entry bta returns
						// for its DataRow.
						if (isNew && isChecked)
						{
							JNSBG item = row.a().a().bta(row.DataRow);
							if (item != null)
								item.g(isChecked);
						}
						aub = false;
					}

					// RecordUpdated fires for existing records and RecordAdded for new ones. With
					// the new row at the top, its held item is cleared with brb(null).
					if (row.RowType == RowType.Record)
					{
						OnRecordUpdated(EventArgs.Empty);
					}
					else
					{
						OnRecordAdded(EventArgs.Empty);
						if (avl == NewRowPosition.TopRow && row.a() != null)
							row.a().brb(null);
					}

					if (bottomRow != null)
						bottomRow.bst();

					n();
					row.blg = true;
					aI();
					ato.d();

					// The target starts as the saved Row. A new row added at the bottom takes the
					// added row's position, or one past the old position when GetRow finds
					// nothing. For example, a saved 9 with no match gives 10.
					int newPosition = position;
					if (isNew && avl == NewRowPosition.BottomRow)
					{
						GridEXRow addedRow = GetRow(dataItem);
						if (addedRow != null)
							newPosition = addedRow.Position;
						else
							newPosition++;
					}

					// Unless Row equals emptyCurrentRow, the live Row replaces the target whenever
					// Row is not -1 or the target is -1.
					if (Row != emptyCurrentRow)
					{
						if (newPosition == -1 || Row != -1)
							newPosition = Row;
					}

					// EditMode and the current column are saved before the currency-manager reset
					// and put back afterwards. atr is cleared meanwhile, and ats stays raised
					// across k() and the column restore.
					EditMode editMode = this.EditMode;
					GridEXColumn currentColumn = atr;
					atr = null;
					ResetCurrencyManager(row.a());
					d((GridEXRow)null);
					ats = true;
					k(newPosition);
					CurrentColumn = currentColumn;
					ats = false;
					aI();
					this.EditMode = editMode;
				}
				else if (row.RowType == RowType.FilterRow && row.a())
				{
					return ApplyFilterRow();
				}
			}
			catch (Exception ex)
			{
				// Both flags are cleared here, so a failed commit does not leave later operations
				// running with them set.
				ats = false;
				aub = false;
				this.a(ex, true);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Without aqz no item can be created. An item already held by row.a() is reused. Otherwise
		/// GetNewRow handlers may supply one, and row.j records whether the item came from that
		/// event or from bqs().
		/// </summary>
		internal bool CreateNewRowItem(GridEXRow row, bool raiseAddingRecord)
		{
			if (aqz == null)
				return false;

			object newItem;
			if (row.a().b() == null)
			{
				GetNewRowEventArgs newRowArgs = new GetNewRowEventArgs();
				OnGetNewRow(newRowArgs);
				if (newRowArgs.NewRow == null)
				{
					CurrencyManager manager = row.a().a().a();
					// The PositionChanged handler is detached while bqs() runs and the manager's
					// position is read, so no position change raised meanwhile reaches this.a. The
					// handler is reattached right after.
					aqz.PositionChanged -= new EventHandler(this.a);
					newItem = row.a().bqs();
					int position = manager.Position;
					row.a().a(position);
					aqz.PositionChanged += new EventHandler(this.a);
					row.j = false;
				}
				else
				{
					newItem = newRowArgs.NewRow;
					row.j = true;
				}
			}
			else
			{
				newItem = row.a().b();
			}

			// Editable new items are put into edit mode before they are stored with brb, so a
			// cancel below can roll them back.
			row.blt = true;
			if (newItem is IEditableObject)
				((IEditableObject)newItem).BeginEdit();
			row.a().brb(newItem);

			if (raiseAddingRecord)
			{
				CancelEventArgs addingArgs = new CancelEventArgs();
				OnAddingRecord(addingArgs);
				// A cancelled AddingRecord calls CancelEdit with the PositionChanged handler
				// detached, clears the held item and returns false.
				if (addingArgs.Cancel)
				{
					if (newItem != null && typeof(IEditableObject).IsAssignableFrom(newItem.GetType()))
					{
						aqz.PositionChanged -= new EventHandler(this.a);
						((IEditableObject)newItem).CancelEdit();
						aqz.PositionChanged += new EventHandler(this.a);
					}
					row.a().brb(null);
					return false;
				}
			}
			return true;
		}

		#endregion

		#region Card View

		[Description("The width, in pixels, of cards.")]
		[Category("Card View")]
		[DefaultValue(250)]
		public int CardWidth
		{
			get
			{
				// In SingleCard view the width follows the client area less the spacing on both
				// sides. For example, a 500-pixel client with spacing 12 gives 476. Other views
				// return the stored aue.
				if (aro == View.SingleCard)
					return ClientRectangle.Width - CardSpacing * 2;
				return aue;
			}
			set
			{
				// The value is stored in every view but triggers n() only in CardView.
				if (value != aue)
				{
					aue = value;
					if (this.View == View.CardView)
						n();
				}
			}
		}

		[Category("Card View")]
		[Description("Text used as prefix in card captions.")]
		[DefaultValue("")]
		public string CardCaptionPrefix
		{
			get { return auf; }
			set
			{
				if (value != auf)
				{
					auf = value;
					if (aro == View.CardView)
						n();
				}
			}
		}

		[Category("Card View")]
		[DefaultValue(12)]
		[Description("The space, in pixels, between cards.")]
		public int CardSpacing
		{
			get { return aug; }
			set
			{
				if (value != aug)
				{
					aug = value;
					// A spacing change refreshes every view except TableView.
					if (aro != View.TableView)
						n();
				}
			}
		}

		[DefaultValue(true)]
		[Description("Indicates whether cards have borders.")]
		[Category("Card View")]
		public bool CardBorders
		{
			get { return auh; }
			set
			{
				if (value != auh)
				{
					auh = value;
					// Borders only need a repaint, so Invalidate is used instead of n().
					if (aro != View.TableView)
						Invalidate();
				}
			}
		}

		[Description("Indicates whether empty fields should be shown in a card.")]
		[Category("Card View")]
		[DefaultValue(true)]
		public bool ShowEmptyFields
		{
			get { return aui; }
			set
			{
				if (value != aui)
				{
					aui = value;
					if (aro == View.CardView)
						n();
				}
			}
		}

		[Category("Behavior")]
		[DefaultValue(true)]
		[Description("Indicates whether the control should sort rows when user clicks in a column header.")]
		public bool AutomaticSort
		{
			get { return auj; }
			set
			{
				// Only the stored flag changes. Nothing is refreshed.
				if (value != auj)
					auj = value;
			}
		}

		[DefaultValue(true)]
		[Category("Card View")]
		[Description("Indicates whether the user can resize cards.")]
		public bool AllowCardSizing
		{
			get { return auk; }
			set
			{
				if (value != auk)
				{
					auk = value;
					if (aro == View.CardView)
						n();
				}
			}
		}

		[Description("Indicates whether cards can be expanded and collapsed")]
		[Category("Card View")]
		[DefaultValue(true)]
		public bool ExpandableCards
		{
			get { return aum; }
			set
			{
				if (value != aum)
				{
					aum = value;
					// Turning the option off first expands every card, so none stay collapsed once
					// the setting is off.
					if (!aum)
						ExpandCards();
					if (aro != View.TableView)
						n();
				}
			}
		}

		[Description("Indicates whether card caption bars are shown.")]
		[DefaultValue(true)]
		[Category("Card View")]
		public bool CardHeaders
		{
			get { return aun; }
			set
			{
				if (value != aun)
				{
					aun = value;
					// Header changes refresh every view except SingleCard.
					if (aro != View.SingleCard)
						n();
				}
			}
		}

		public void CollapseCards()
		{
			// Cards are collapsed only outside TableView, but n() runs in every case.
			if (are != null && aro != View.TableView)
			{
				for (int i = 0; i < RowCollection.b(); i++)
				{
					JNSBG card = RowCollection.a(i);
					card.b(false);
				}
			}
			n();
		}

		public void ExpandCards()
		{
			// Unlike CollapseCards, expanding runs in any view.
			if (are != null)
			{
				for (int i = 0; i < RowCollection.b(); i++)
				{
					JNSBG card = RowCollection.a(i);
					card.b(true);
				}
			}
			n();
		}

		#endregion

		#region Appearance

		[DefaultValue(Janus.Windows.GridEX.HideSelection.HideSelection)]
		[Category("Appearance")]
		[Description("Indicates how selected items will be displayed when the GridEX control is not focused.")]
		public HideSelection HideSelection
		{
			get { return auo; }
			set
			{
				// Undefined enum values are rejected. ac() runs only while the control lacks
				// focus.
				if (!Enum.IsDefined(typeof(HideSelection), value))
					throw new InvalidEnumArgumentException();
				if (value != auo)
				{
					auo = value;
					if (!ContainsFocus)
						ac();
				}
			}
		}

		[Description("Indicates how the background image should be drawn.")]
		[Category("Appearance")]
		[DefaultValue(Janus.Windows.GridEX.BackgroundImageDrawMode.Center)]
		public BackgroundImageDrawMode BackgroundImageDrawMode
		{
			get { return aup; }
			set
			{
				if (!Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
					throw new InvalidEnumArgumentException();
				if (value != aup)
				{
					aup = value;
					Invalidate();
				}
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			n();
		}

		[Description("Indicates whether the control should paint every other row using the AlternatingRowFormatStyle settings")]
		[DefaultValue(false)]
		[Category("Appearance")]
		public bool AlternatingColors
		{
			get { return auq; }
			set
			{
				if (value != auq)
				{
					auq = value;
					n();
				}
			}
		}

		[Description("The distance, in pixels, between tables in hierarchical mode.")]
		[Category("Table View")]
		[DefaultValue(4)]
		public int TableSpacing
		{
			get { return aur; }
			set
			{
				// Negative spacing throws. A valid change is stored without a refresh.
				if (value < 0)
					throw new ArgumentOutOfRangeException();
				if (value != TableSpacing)
					aur = value;
			}
		}

		#endregion

		#region Data Source

		/// <summary>
		/// For a current record row, UpdateData runs, then ato.c(), and the row at the old Row
		/// position is selected again. Failures in these steps are swallowed, and n() runs in the
		/// finally either way.
		/// </summary>
		internal void RefreshCurrentRow()
		{
			try
			{
				try
				{
					if (atq != null && atq.RowType == RowType.Record)
						UpdateData();
					ato.c();
					if (atq != null && atq.RowType == RowType.Record)
					{
						int position = Row;
						d((GridEXRow)null);
						atr = null;
						k(position);
					}
				}
				catch
				{
				}
			}
			finally
			{
				n();
			}
		}

		internal void ResetCurrencyManager(CurrencyManager manager)
		{
			// A manager other than aqz only refreshes the current row.
			if (manager != aqz)
			{
				RefreshCurrentRow();
				return;
			}

			f();
			atq = null;
			if (aqz != null && aqz.Count > 0)
			{
				// With items present but a position of -1, Refresh runs first so Current can be
				// read. The row for Current is selected if it is visible; otherwise position 0 is
				// used.
				if (aqz.Position == -1)
					aqz.Refresh();
				GridEXRow currentRow = GetRow(aqz.Current);
				if (currentRow != null && currentRow.IsVisible)
					Row = currentRow.Position;
				else
					k(0);
			}
			else if (arg != null && arg.i())
			{
				MoveToNewRecord();
			}
			else
			{
				Row = emptyCurrentRow;
			}
			OnResetDataSource(EventArgs.Empty);
		}

		internal event EventHandler ResetDataSource
		{
			// Add and remove are synchronized so concurrent subscriptions do not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { aus += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { aus -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void OnResetDataSource(EventArgs e)
		{
			if (aus != null)
				aus(this, e);
		}

		internal void ResetRows()
		{
			if (are != null)
			{
				// atv stays true while atu is cleared and the rows are rebuilt. It is cleared
				// before the current row is refreshed, and any failure of k(0) is ignored.
				atv = true;
				atu.Clear();
				are.a().g();
				if (arg != null)
					arg.bxa();
				are.a().btn();
				n();
				atv = false;
				RefreshCurrentRow();
				try
				{
					k(0);
				}
				catch
				{
				}
			}
		}

		#endregion

		#region Filtering

		public void RemoveFilters()
		{
			// atp is dropped before the filter is removed and the rows are rebuilt.
			atp = null;
			if (arg != null)
				arg.bwz();
			if (are != null)
			{
				are.a().g();
				RefreshCurrentRow();
			}
		}

		private bool ApplyFilterRow()
		{
			// aut prevents re-entry, so an ApplyingFilter handler that triggers another apply does
			// not raise the event again. A cancel returns false.
			if (!aut && atq != null && atq.RowType == RowType.FilterRow && atq.a())
			{
				aut = true;
				CancelEventArgs applyingArgs = new CancelEventArgs(false);
				OnApplyingFilter(applyingArgs);
				aut = false;
				if (applyingArgs.Cancel)
					return false;
			}

			if (auv == FilterMode.Automatic && atq != null && atq.RowType == RowType.FilterRow && atq.a())
			{
				GridEXFilterCondition filter = new GridEXFilterCondition();
				GridEXFilterCondition condition;
				foreach (GridEXCell cell in atp.Cells)
				{
					// Cells with a null value or empty text add no condition. Columns that compare
					// by Text use the cell's display text instead of its value.
					if (cell.Value != null && cell.Text != "")
					{
						object value = cell.Value;
						if (cell.Column.CompareTarget == ColumnCompareTarget.Text)
							value = cell.Text;

						if (value is string)
						{
							// A lone "p" becomes "pp", which then yields Contains with empty text.
							// Text that starts and ends with "p" gives Contains on the inner text,
							// a trailing "p" alone gives BeginsWith, and a leading one alone gives
							// EndsWith. For example, "pabcp" gives Contains "abc" and "abcp" gives
							// BeginsWith "abc".
							string text = (string)value;
							if (text == "p")
								text = "pp";

							if (text.StartsWith("p") && text.EndsWith("p"))
							{
								text = text.Substring(1, text.Length - 2);
								condition = new GridEXFilterCondition(cell.Column, ConditionOperator.Contains, text);
								filter.AddCondition(LogicalOperator.And, condition);
							}
							else if (text.EndsWith("p"))
							{
								condition = new GridEXFilterCondition(cell.Column, ConditionOperator.BeginsWith, text.Substring(0, text.Length - 1));
								filter.AddCondition(LogicalOperator.And, condition);
							}
							else if (text.StartsWith("p"))
							{
								text = text.Substring(1);
								condition = new GridEXFilterCondition(cell.Column, ConditionOperator.EndsWith, text);
								filter.AddCondition(LogicalOperator.And, condition);
							}
							else
							{
								condition = new GridEXFilterCondition(cell.Column, ConditionOperator.Equal, text);
								filter.AddCondition(LogicalOperator.And, condition);
							}
						}
						else
						{
							if (value is DateTime)
							{
								DateTime date = (DateTime)value;
								// A date at midnight matches its whole day: Between 00:00 and
								// 23:59:59.999 of the same date. Any other value uses Equal.
								if (date.TimeOfDay.TotalMilliseconds == 0d)
								{
									condition = new GridEXFilterCondition(cell.Column, ConditionOperator.Between, value, date.Add(new TimeSpan(0, 23, 59, 59, 999)));
									filter.AddCondition(LogicalOperator.And, condition);
									continue;
								}
							}
							condition = new GridEXFilterCondition(cell.Column, ConditionOperator.Equal, value);
							filter.AddCondition(LogicalOperator.And, condition);
						}
					}
				}

				if (atp != null)
				{
					// The filter cells' change flags and atp.c(false) are reset after the
					// conditions are built.
					foreach (GridEXCell cell in atp.Cells)
					{
						if (cell.DataChanged)
							cell.a(false);
					}
					atp.c(false);
				}

				// With conditions, the filter is applied, atp becomes the row through d(atp), Row
				// is set to -2 and s() runs. With none, the filter is removed. FilterApplied fires
				// in both cases.
				if (filter.Conditions.Count > 0)
				{
					auu = false;
					arg.ApplyFilter(filter);
					d(atp);
					Row = -2;
					s();
				}
				else
				{
					auu = true;
					arg.RemoveFilter();
				}
				OnFilterApplied(EventArgs.Empty);
			}
			return true;
		}

		internal void ReleaseTable(GridEXTable table)
		{
			are.a().e(table);
		}

		internal void SetTableLink(GridEXTable table, GridEXTable linkedTable)
		{
			are.a().a(table, linkedTable);
		}

		[Description("Determines if a filter row should be displayed and whether it filters row automatically.")]
		[Category("Behavior")]
		[DefaultValue(Janus.Windows.GridEX.FilterMode.None)]
		public FilterMode FilterMode
		{
			get { return auv; }
			set
			{
				if (value != auv)
				{
					// A pending filter row is handled through ah() before the mode changes.
					// Switching to None also removes every filter.
					if (atq != null && atq.RowType == RowType.FilterRow)
						ah();
					auv = value;
					if (auv == FilterMode.None)
						RemoveFilters();
					n();
				}
			}
		}

		#endregion

		#region Navigation

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override void OnNavigatorButtonClick(int button)
		{
			// Button indices 0 to 4 map to first, previous, next, last and new record. Any other
			// index only refocuses the control.
			switch (button)
			{
				case 0:
					MoveFirst();
					break;
				case 1:
					MovePrevious();
					break;
				case 2:
					MoveNext();
					break;
				case 3:
					MoveLast();
					break;
				case 4:
					MoveToNewRecord();
					break;
			}
			Focus();
		}

		protected internal override void OnNavigatorMoveToRow(int row)
		{
			try
			{
				MoveTo(row);
			}
			catch
			{
				// When MoveTo fails, go.b gets the current row's aeq, or -1 without a row. An
				// exception with an empty message is then reported through a(..., true).
				if (atq != null)
					go.b(atq.a().aeq);
				else
					go.b(-1);
				this.a(new Exception(""), true);
			}
			Focus();
		}

		public void MoveToRowIndex(int rowIndex)
		{
			// A different index is set on the manager, which moves through its PositionChanged
			// event. An equal index calls the handler directly, so the move still takes effect.
			if (aqz.Position != rowIndex)
			{
				aqz.Position = rowIndex;
				return;
			}
			this.a(aqz, EventArgs.Empty);
		}

		public void MoveTo(int recordPosition)
		{
			if (aqz == null)
				throw new InvalidOperationException();

			JNSBG target = null;
			// Position -1 targets the entry from are.a().a(), the same one MoveToNewRecord uses.
			// Any other position goes through bts, and a null result throws
			// ArgumentOutOfRangeException.
			if (recordPosition == -1)
				target = are.a().a();
			else
				target = are.a().bts(recordPosition);

			if (target == null)
				throw new ArgumentOutOfRangeException();

			target.bqu();
			t(target.aet);
			ad();
		}

		public void MoveTo(GridEXRow row)
		{
			if (row != null)
			{
				// A row from another grid throws. A null row sets Row to -3.
				if (row.GridEX == this)
				{
					row.a().bqu();
					t(row.Position);
					ad();
					return;
				}
				throw new InvalidOperationException();
			}
			Row = -3;
		}

		public void MoveFirst()
		{
			if (aqz == null)
				throw new InvalidOperationException();
			// Nothing happens when Table.a() is true and the current row's aeq is already 0. In
			// SingleCard view only FirstRow is reset.
			if (atq != null && atq.Table.a() && atq.a().aeq == 0)
				return;

			if (aro == View.SingleCard)
			{
				FirstRow = 0;
				return;
			}

			FirstRow = 0;
			JNSBG target = are.a().bts(0);
			if (target != null)
			{
				target.bqu();
				if (t(target.aet))
					ad();
			}
		}

		public void MovePrevious()
		{
			if (aqz == null)
				throw new InvalidOperationException();
			if (atq != null && atq.Table.a() && atq.a().aeq == 0)
				return;

			JNSBG target = null;
			if (atq != null)
			{
				// From a new record placed at the bottom, or with no current row, the target is
				// the record at Count - 1. Otherwise it is brk() of the current entry.
				if (atq.RowType == RowType.NewRecord && atq.Table.a() && atq.Table.a() == NewRowPosition.BottomRow)
					target = are.a().bts(aqz.Count - 1);
				else
					target = atq.a().brk();
			}
			else
			{
				target = are.a().bts(aqz.Count - 1);
			}

			if (target != null)
			{
				target.bqu();
				if (t(target.aet))
					ad();
			}
		}

		public void MoveNext()
		{
			if (aqz == null)
				throw new InvalidOperationException();
			// This check stops at aeq Count - 1 without the Table.a() test used by the other
			// moves. With no current row the target is position 0.
			if (atq != null && atq.a().aeq == aqz.Count - 1)
				return;

			JNSBG target = null;
			if (atq != null)
				target = atq.a().brh();
			else
				target = are.a().bts(0);

			if (target != null)
			{
				target.bqu();
				if (t(target.aet))
					ad();
			}
		}

		public void MoveLast()
		{
			if (aqz == null)
				throw new InvalidOperationException();
			if (atq != null && atq.Table.a() && atq.a().aeq == aqz.Count - 1)
				return;

			// The last position comes from go.b() - 1, not from aqz.Count.
			JNSBG target = are.a().bts(go.b() - 1);
			if (target != null)
			{
				target.bqu();
				if (t(target.aet))
					ad();
			}
		}

		public void MoveToNewRecord()
		{
			// Nothing happens when the current row is already the new record. Otherwise the move
			// proceeds only if UpdateData returns true.
			if (atq != null && atq.Table != null && atq.Table.a() && atq.RowType == RowType.NewRecord)
				return;

			if (UpdateData())
			{
				JNSBG target = are.a().a();
				if (target != null && t(target.aet))
					ad();
			}
		}

		#endregion

		#region Field Chooser

		public void ShowFieldChooser()
		{
			// The field chooser works only in TableView. EnsureFieldChooser creates the form on
			// first use, hidden from the taskbar.
			if (aro != View.TableView)
				throw new InvalidOperationException();
			EnsureFieldChooser();
			auw.a(this, arg, true);
		}

		public void ShowFieldChooser(Form owner)
		{
			if (aro != View.TableView)
				throw new InvalidOperationException();
			EnsureFieldChooser();
			auw.Owner = owner;
			auw.a(this, arg, true);
		}

		public void ShowFieldChooser(Form owner, string caption)
		{
			if (aro != View.TableView)
				throw new InvalidOperationException();
			EnsureFieldChooser();
			auw.Owner = owner;
			auw.Text = caption;
			auw.a(this, arg, true);
		}

		public void ShowFieldChooser(Form owner, string caption, GridEXTable table, bool showTableList)
		{
			// The table's owner is checked before the view.
			if (table != null && table.GridEX != this)
				throw new ArgumentException();
			if (aro != View.TableView)
				throw new InvalidOperationException();
			EnsureFieldChooser();
			auw.Owner = owner;
			auw.Text = caption;
			auw.a(this, table, showTableList);
		}

		public void HideFieldChooser()
		{
			if (auw != null)
				auw.Close();
		}

		private void EnsureFieldChooser()
		{
			if (auw == null)
			{
				auw = new JNSBA();
				auw.ShowInTaskbar = false;
			}
		}

		public bool IsFieldChooserVisible()
		{
			if (auw != null && auw.Visible)
				return true;
			return false;
		}

		internal void ClearFieldChooser()
		{
			// Dropping the reference makes the next Show call create a new form.
			auw = null;
		}

		#endregion

		#region Columns

		[Category("Table View")]
		[Description("Indicates whether columns are automatically sized to fit on the client width.")]
		[DefaultValue(false)]
		public bool ColumnAutoResize
		{
			get { return aux; }
			set
			{
				if (aux != value)
				{
					aux = value;
					ResizeColumnsToFit();
				}
			}
		}

		private void ResizeColumnsToFit()
		{
			// Only TableView with aux set flags each table in att with bof before n(). Turning the
			// option off just stores the flag.
			if (aro == View.TableView && aux)
			{
				foreach (GridEXTable table in att)
					table.bof = true;
				n();
			}
		}

		internal JNSCA RowCollection
		{
			get { return are.a(); }
		}

		#endregion

		#region Hidden Members

		/// <summary>
		/// ForeColor and Text are redeclared only to hide them from the designer and from
		/// serialization. They pass straight through to the base members.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public new string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		#endregion

		private void EditControlDropDown(object sender, EventArgs e)
		{
			// DropDown is raised for atw only when the current row is not a filter row. atq is
			// dereferenced without a null check.
			if (sender == atw && atq.RowType != RowType.FilterRow)
				OnDropDown(new ColumnActionEventArgs(atw.rl));
		}

		public bool IsCellVisible(int rowPosition, int colPosition)
		{
			// The column at the given display position is looked up in arg.Columns before the
			// visibility check.
			GridEXColumn column = arg.Columns.GetColumnInPosition(colPosition);
			return IsCellVisible(rowPosition, column);
		}
	}
}
