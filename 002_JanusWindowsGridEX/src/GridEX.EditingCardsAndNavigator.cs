/*
 * Edits, commits and cancels rows of a data-bound grid, places the in-place editor over the active
 * cell, turns filter-row input into filter conditions, holds the card-view and appearance
 * settings, and moves the current row for the record navigator. UpdateData goes through
 * BeginUpdate, which ends the open editor and uses CompleteUpdate in cell update mode or AddNewRow
 * for new records. It then writes changed cells into the bound item with Column.SetProperty, ends
 * the item's IEditableObject edit, adds or refreshes the item in its container and restores the
 * current row. A filter-row edit goes to ApplyFilter instead. All methods share private fields for
 * the current row, the edit column, the editor host, the CurrencyManager and several flags, so a
 * new record must get its NewRowItem from AddNewRow before its cells are written.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using System.Drawing.Printing;

namespace Janus.Windows.GridEX
{
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
	#region AddCancelDelete methods
		/// <summary>
		/// Cancels the edit of the current row or cell.
		/// </summary>
		private void ColumnEditorClose() 
		{
			// Nothing happens when azy holds no row.
			if (azy != null) 
			{
				// Filter-row edits are dropped by closing the editor without keeping its value,
				// and no cancel events are raised for them.
				if (azy.RowType == RowType.FilterRow)
				{
					CloseEditControl(false);
					return;
				}
				if (azy.RowType == RowType.DataRow || azy.RowType == RowType.NewRecord)
				{
                    if (EditMode == EditMode.Cell)
					{
                        // baseChanged stays true only when no cell other than azz has DataChanged
                        // set, so cancelling this cell leaves the row unchanged. Example: if
                        // columns A and B were both changed and B is being edited, the loop finds
                        // A and sets baseChanged to false, so only the cell-level events fire.
                        bool baseChanged = true;
                        foreach (GridEXCell cell in azy.Cells)
                        {
                            if (cell.DataChanged && cell.Column != azz)
                            {
                                baseChanged = false;
                                break;
                            }
                        }

						// A CancelingCellEdit handler can veto by setting Cancel, and the method
						// then returns with the editor still open.
						ColumnActionCancelEventArgs ev = new ColumnActionCancelEventArgs(azz, false);
						this.OnCancelingCellEdit(ev);
						if (ev.Cancel)
							return;
                        
                        // The row-level cancel event is raised only when the cancelled cell was
                        // the row's sole change.
                        if (baseChanged)
                        {
						    RowActionCancelEventArgs ea = new RowActionCancelEventArgs(azy);
						    this.OnCancelingRowEdit(ea);
						    if (ea.Cancel)
							    return;
                        }
						
						// CloseEditControl(false) closes without keeping the typed value, and the
						// rebinding steps below run only when it reports success.
						if (CloseEditControl(false)) 
						{
                            // Sets the edited cell's DataChanged flag to the value held in ban
                            // before the cell values are pushed back to the binding.
                            if ((azy != null) && (azz != null))
                                azy.Cells[azz].DataChanged = ban;
                            azy.UpdateBinding();

                            // When the row has left edit mode after rebinding, its edit is
                            // cancelled and the container reset. Row is read before Reset and
                            // passed to SetRow, so the same position becomes current again. bak
                            // stays true for the whole sequence.
                            if (!azy.IsEditing)
                            {
                                bak = true;
                                azy.IsEditing = false;
                                azy.CancelEdit();
                                int oldRow = Row;

                                azy.VisibleIndex.Container.Reset();
                                this.SetRow(oldRow);
                                this.OnLayoutChanged();

                                bak = false;
                            }
                            else
                            {
                                this.UpdateEditControlPosition(azy);
                            }
                            this.UpdateEditControlPosition(azy);
						}
					
						// CellEditCanceled fires whenever the cancel was not vetoed, even when
						// CloseEditControl returned false.
						OnCellEditCanceled(new ColumnActionEventArgs(azz));

						if (baseChanged)
                            OnRowEditCanceled(new RowActionEventArgs(azy));
					}
					else if (this.DataChanged)
					{
						// In row edit mode a cancel happens only when DataChanged is set, and a
						// CancelingRowEdit handler can veto it.
						RowActionCancelEventArgs ca = new RowActionCancelEventArgs(azy);
						this.OnCancelingRowEdit(ca);
						if (ca.Cancel)
							return;

                        // A temporary row is cancelled through the row itself. A row with a bound
                        // item cancels the item's own IEditableObject edit instead.
                        if (azy.IsTemporary)
                        {
                            bak = true;
                            azy.IsEditing = false;
                            azy.CancelEdit();
                            int oldRow = Row;

                            azy.VisibleIndex.Container.Reset();
                            this.SetRow(oldRow);
                            this.OnLayoutChanged();
                            bak = false;
                        }
						else if(azy.DataRow!=null)
                        {   
                            bak=true;
                            azy.IsEditing=false;
                            if (azy.DataRow is IEditableObject)
                                ((IEditableObject)azy.DataRow).CancelEdit();

                            // A cancelled new record drops its pending NewRowItem, so the next
                            // AddNewRow call creates a fresh item.
                            if (azy.RowType == RowType.NewRecord)
                            {
                                azy.VisibleIndex.NewRowItem = null;
                            }
                            int oldRow = Row;

                            azy.VisibleIndex.Container.Reset();
                            this.SetRow(oldRow);
                            this.OnLayoutChanged();
                            bak=false;
						}
						// DataChanged is cleared and RowEditCanceled is raised even when the row
						// is neither temporary nor bound to an item.
						this.DataChanged = false;
						this.OnRowEditCanceled(new RowActionEventArgs(azy));
					}
					// Reached for data and new-record rows in both edit modes unless a veto
					// returned earlier.
					this.CloseEditor();
				}
			}
		}

		/// <summary>
		/// Hide Edit controls in the GridEX control.
		/// </summary>
		private void HideEditControl() {
			if (bae != null) {
				if (bae.EditControl != null) {
					// The edit control's text is updated before the host is hidden.
					bae.EditControl.UpdateEditText();
				}
				bae.Hide();
			}
		}

		/// <summary>
		/// Shows the edit control at the current cell.
		/// </summary>
		private void ShowEditControl() 
		{
			// PositionEditControl with show true also shows and focuses the host. With false it
			// only moves and resizes it.
			this.PositionEditControl(true);
		}

		private void PositionEditControl(bool show) 
		{
			// No positioning takes place while baf is set.
			if (baf != null)
				return;
			if (bae != null && azy != null && azz != null) 
			{
				CellItem cellItem;
				// Filter-row cells are looked up through GetFilterCellItem because they are not
				// data cells.
				if (azy.RowType == RowType.FilterRow)
					cellItem = this.GetFilterCellItem(azy, azz);
				else
					cellItem = this.GetCellItem(azy, azz);
				if (cellItem != null) 
				{
					// Editor preparation and styling run only for cells that have an editor.
					if (cellItem.Editor != null) 
					{
						PrepareEditor(cellItem);
						ApplyEditorStyle(cellItem);
					}
					// The cell bounds are shifted by the scroll offset when the cell scrolls, then
					// narrowed to the edit area, mirrored for right-to-left.
					Rectangle editRect = this.AdjustForScroll(cellItem.GetBounds(), cellItem.IsScrollable);
					editRect = cellItem.GetEditRectangle(editRect, this.RightToLeft == RightToLeft.Yes);
					Rectangle visibleRect = this.ClientRectangle;
					// The visible rectangle passed to SetLocation drops the first offset pixels
					// for scrollable cells. Example: with a 500-pixel client width and an offset
					// of 40, X becomes 39 and the width 460. In right-to-left mode X goes back to
					// the client's left edge and the width becomes 460 plus that left edge.
					if (this.GetColumnHeaderWidth() != 0 && cellItem.IsScrollable)
					{
						int width = this.GetPositionOffset(cellItem.HeaderItem);
						if (width != 0)
						{
							visibleRect = new Rectangle(visibleRect.Left + width - 1, visibleRect.Top, visibleRect.Width - width, visibleRect.Height);
							if (this.RightToLeft == RightToLeft.Yes)
							{
								visibleRect.X = this.ClientRectangle.Left;
								visibleRect.Width = visibleRect.Width + this.ClientRectangle.Left;
							}
						}
					}
					bae.SetLocation(editRect, visibleRect);
					if (bae != null)
					{
						// The host width comes from the cell's paint size, not from the edit
						// rectangle.
						bae.SetWidth(cellItem.GetPaintSize(cellItem.PaintBounds, this.RightToLeft == RightToLeft.Yes).Width);
						if (show)
						{
							bae.Show();
							// Focus is moved to the editor only when the grid already contains
							// focus, so showing it never takes focus from another control. aym is
							// true only during FocusEditor.
							if (this.ContainsFocus)
							{
								aym = true;
								if (!bae.Focused)
									bae.FocusEditor();
								aym = false;
							}
							bae.Update();
						}
					}
				}
			}
		}

		/// <summary>
		/// Commits the pending changes of the current row to the data source.
		/// </summary>
		/// <returns>Returns true when the update is valid.</returns>
		public bool UpdateData() {
			// Returns false when the update was vetoed, failed or was refused by RaiseEndEdit.
			// Returns true otherwise, including when there was nothing to update.
			return this.BeginUpdate();
		}

		/// <summary>
		/// Commits or cancels a row in cell update mode. An editing row raises AddingRecord for a
		/// new record and UpdatingRecord for an existing one, and a veto returns false. Without
		/// DataChanged it returns true and commits nothing. A row that is not editing is cancelled
		/// instead.
		/// </summary>
		private bool CompleteUpdate(GridEXRow row) 
		{
			if (row != null)
			{
				if (row.IsEditing)
				{
					CancelEventArgs ev = new CancelEventArgs(false);
					if (row.RowType == RowType.NewRecord)
						OnAddingRecord(ev);
					else
						OnUpdatingRecord(ev);
					if (ev.Cancel)
						return false;
					if (!DataChanged)
						return true;
					bak = true;
					row.CommitEdit();
					bak = false;
				}
				else
					row.CancelEdit();
			}
			return true;
		}

		/// <summary>
		/// Add/Update the record in the DataSource related 
		/// </summary>
		private bool BeginUpdate() {
			object item = null;
			bool wasChecked = false;
			GridEXRow row = azy;
			// Rows without a VisibleIndex, a container or binding support have nothing to write
			// back, which counts as success.
			if (row == null || row.VisibleIndex == null || row.VisibleIndex.Container == null || !row.VisibleIndex.SupportsBinding)
				return true;

			try {
				// The open editor is ended first, and a false result from RaiseEndEdit aborts the
				// update.
				if (!RaiseEndEdit())
					return false;

				// The checked state is captured here so it can be reapplied to the item's new
				// entry after it is added to the container.
				wasChecked = row.IsChecked;
				// In cell update mode the row is committed here through CompleteUpdate. A row that
				// is not editing is cancelled, and the method returns.
				if (bgl == UpdateMode.CellUpdate && row.RowType != RowType.FilterRow)
				{
					if (row.IsEditing)
					{
						if (!CompleteUpdate(row))
							return false;
					}
					else
					{
						bak = true;
						row.CancelEdit();
						bak = false;
						return true;
					}
				}
				
				// Add/Update the record
				if (row != null) 
				{
					if ((row.RowType == RowType.DataRow) || (row.RowType == RowType.NewRecord)) 
					{						
						if (row.IsEditing) 
						{
							GridEXColumn editColumnOld = azz;
							int oldRow = Row;
							bool addingRecord = false;

                            // In row update mode the values are written into the row's DataRow. In
                            // cell mode item stays null unless a new record is added below.
                            if (bgl == UpdateMode.RowUpdate)
                            {
                                item = row.DataRow;
                            }
							
							CancelEventArgs ev = new CancelEventArgs(false);

							RowContainer bmUpdate = null;

							// Outside cell mode a new record first gets its bound item from
							// AddNewRow. If nothing has changed, the method returns true without
							// adding anything.
							if (row.RowType == RowType.NewRecord) {
								if (bgl != UpdateMode.CellUpdate)
								{
									if (!AddNewRow(row, true))
										return false;
									if (!DataChanged)
										return true;
									wasChecked = row.IsChecked;
									item = row.DataRow;
								}
								addingRecord = true;
								// For a bottom new row the container is kept in bmUpdate so it can
								// be reset and the added item found once it is added.
								if (row.Table.InheritedNewRowPosition == NewRowPosition.BottomRow)
								{
									bmUpdate = row.VisibleIndex.Container;	
								}
								row.VisibleIndex.EnsureDataIndex();
							}
							
							// With a null item this branch runs only in cell mode, where no cells
							// are written and only the reset, refresh and add steps run.
							if (item != null || this.UpdateMode == UpdateMode.CellUpdate) {
								if (item != null) {
                                    // EditingRow is set and the item's BeginEdit is called before
                                    // any cell is written.
                                    row.VisibleIndex.EditingRow = row;
                                    if (typeof(IEditableObject).IsAssignableFrom (item.GetType ()))
                                    ((IEditableObject)item).BeginEdit();

									// For existing records an UpdatingRecord handler can veto, and
									// the item's edit is then cancelled.
									if (!addingRecord) 
									{
										OnUpdatingRecord(ev);
										if (ev.Cancel) 
										{
											if (typeof(IEditableObject).IsAssignableFrom (item.GetType ()))
												((IEditableObject)item).CancelEdit();
											return false;
										}
									}

                                    bak=true;
									// Each changed cell is written to the item. For a new record a
									// column's DefaultValue is also stored into an unchanged cell
									// and written. Example: an unchanged Qty cell with
									// DefaultValue 1 gets 1 when adding, but is skipped when
									// updating an existing record.
									foreach (GridEXCell cell in row.Cells) 
									{
                                        // Writing stops once the row no longer has a VisibleIndex.
                                        if (row.VisibleIndex == null)
                                            break;
										if (cell.DataChanged || ((cell.Column.DefaultValue != null) && (addingRecord != false)))
										{
											if (!cell.DataChanged)
												cell.SetValueInternal(cell.Column.DefaultValue);
											cell.Column.SetProperty(item, row.VisibleIndex.Container, cell.Value);
										}
									}

									if (typeof(IEditableObject).IsAssignableFrom(item.GetType()))
									{
										// When adding, binding is suspended around EndEdit and
										// resumed in finally, even when EndEdit throws.
										if (addingRecord) 
                                            row.VisibleIndex.Container.SuspendBinding();
										try 
										{
											((IEditableObject)item).EndEdit();
										}
										catch (Exception error)	
										{
											// A failed EndEdit resets the row's data changes
											// before rethrowing, and the outer catch then shows
											// the error and returns false.
											row.ResetDataChanges(true);
											throw error;
										} 
										finally
										{
											if (addingRecord) 
												row.VisibleIndex.Container.ResumeBinding();
										}
									}
								}
								row.ResetDataChanges(false);
								if (row != null && row.VisibleIndex != null && row.VisibleIndex.Container != null)
								{
									// An existing record refreshes its item. A standard new record
									// is added to the container, using NewRowItem when item is
									// null in cell mode. A new row supplied by GetNewRow is added
									// through AddExternal.
									if (!row.IsCustomNewRow)
									{
										if (!addingRecord) 
											row.VisibleIndex.Container.RefreshItem(row.VisibleIndex.EnsureDataIndex()); //Refresh the item
										else 
										{
											if(item==null)
												item = row.VisibleIndex.NewRowItem;
											row.VisibleIndex.Container.Add(item);
										}
									}
									else
									{
										row.VisibleIndex.Container.AddExternal(row.DataRow);
									}
								}
								if (addingRecord)
								{
									if (wasChecked)
									{
										VisibleIndex checkedItem = row.VisibleIndex.Container.Find(row.DataRow);
										if (checkedItem != null)
											checkedItem.SetChecked(wasChecked);
									}
								}
								bak = false;
							}

							if (row != null) 
							{
								// DataRow rows raise RecordUpdated. Top new rows raise RecordAdded
								// and clear NewRowItem. Other new rows reset the container, and a
								// record added at the bottom is located again and becomes azy
								// before RecordAdded fires.
								if (row.RowType == RowType.DataRow) 
								{
									OnRecordUpdated(EventArgs.Empty);
								}
								else if (row.Table.InheritedNewRowPosition == NewRowPosition.TopRow) 
								{
									OnRecordAdded(EventArgs.Empty);
									if (row.VisibleIndex != null)
									{
										row.VisibleIndex.NewRowItem = null;
									}
								}
								else 
								{
									if(bmUpdate != null)
                                        bmUpdate.Reset();
									
									if (addingRecord && bbv == NewRowPosition.BottomRow && bmUpdate != null) 
									{
										azy = GetRowFromIndex(bmUpdate.Find(item));
									}
									OnRecordAdded(EventArgs.Empty);
								}
							}
							this.OnLayoutChanged();
							row.NeedsRefresh = true;
							this.CloseEditor();
							azw.Update();
							// The row to select starts as the old index and becomes the added
							// item's position for a bottom new row. It is then replaced by the
							// current Row when Row is not emptyCurrentRow and either the index is
							// -1 or Row is not -1.
							int rowIndex = oldRow;
							if (addingRecord && bbv == NewRowPosition.BottomRow)
							{
								GridEXRow iRow = GetRow(item);
								if (iRow != null)
									rowIndex = iRow.Position;
							}
							if (Row != emptyCurrentRow) 
							{
								if ((rowIndex == -1) || (Row != -1))
									rowIndex = Row;
							}
							if (addingRecord && row.VisibleIndex != null)
								row.VisibleIndex.NewRowItem = null;
							// The edit column and mode are saved, the current row is cleared and
							// SetRow runs with azz null and baa true. Afterwards azz and EditMode
							// are restored.
							EditMode oldEditMode = EditMode;
							GridEXColumn oldEditCol = azz;
                            azz = null;
							ChangeCurrentRow(null);
							EnsureVisible(row.VisibleIndex);
							baa=true;
							SetRow(rowIndex);
                            azz = oldEditCol;
							baa=false;
							this.CloseEditor();
							this.EditMode = oldEditMode;
							return true;
						}
					}
				}
				if (row != null)
				{
					// An editing filter row ends by applying its filter, and ApplyFilter's result
					// is returned.
					if ((row.RowType == RowType.FilterRow) && (row.IsEditing)) 
						return this.ApplyFilter();
				}
			} 
			catch (Exception error)	
			{
				// Any exception clears baa and bak, is shown through ShowError and is reported as
				// false instead of propagating.
				baa = false;
				bak = false;
				ShowError(error, true);
				return false;
			}
			return true;
		}

        /// <summary>
        /// Gets or reuses the bound item for a new-record row, stores it in NewRowItem and opens
        /// its IEditableObject edit. Returns false when there is no CurrencyManager or the add is
        /// vetoed.
        /// </summary>
        internal bool AddNewRow(GridEXRow row, bool edit)
        {
            if (axg == null)
                return false;
            
            object inserted = null;
            // A NewRowItem left from an earlier call is reused, so repeated calls never create a
            // second item.
            if(row.VisibleIndex.NewRowItem==null)
            {
                GetNewRowEventArgs args = new GetNewRowEventArgs();
                // GetNewRow handlers may supply the item. Otherwise VisibleIndex.AddNewItem
                // creates one through the binding.
                OnGetNewRow(args);
                if(args.NewRow==null)
                {
                    CurrencyManager bm = row.VisibleIndex.Container.CurrencyManager;
                    // CurrencyManager_PositionChanged is detached while the item is added and
                    // reattached afterwards. The position the add produced is copied to the
                    // VisibleIndex from bm.Position rather than handled by that handler.
                    axg.PositionChanged-=new EventHandler(this.CurrencyManager_PositionChanged);
                    inserted=row.VisibleIndex.AddNewItem();
                    int newPosition = bm.Position;
                    row.VisibleIndex.SetCurrentPosition(newPosition);
                    axg.PositionChanged+=new EventHandler(this.CurrencyManager_PositionChanged);
                    row.IsCustomNewRow=false;
                }
                else
                {
                    inserted = args.NewRow;
                    // IsCustomNewRow marks items from GetNewRow, which BeginUpdate later adds
                    // through AddExternal.
                    row.IsCustomNewRow=true;
                }
            }
            else
            {
                inserted=row.VisibleIndex.NewRowItem;
            }

            if (inserted is IEditableObject)
                ((IEditableObject)inserted).BeginEdit();
                        
			row.VisibleIndex.NewRowItem = inserted;

            // With edit true an AddingRecord handler can veto. The item's edit is then cancelled
            // with the position handler detached, NewRowItem is cleared and false is returned.
            if (edit)
            {
                CancelEventArgs args = new CancelEventArgs();
                OnAddingRecord(args);
                 if (args.Cancel)
                 {
                     if (inserted != null && typeof(IEditableObject).IsAssignableFrom(inserted.GetType()))
                     {
                         axg.PositionChanged-=new EventHandler(this.CurrencyManager_PositionChanged);
                         ((IEditableObject)inserted).CancelEdit();
                         axg.PositionChanged+=new EventHandler(this.CurrencyManager_PositionChanged);
                     }
                     row.VisibleIndex.NewRowItem = null;
                     return false;
                 }
            }

            return true;
        }
	#endregion

        #region generic card functions

        /// <summary>
        /// Gets or sets the card width
        /// </summary>
        [DefaultValue(250)]
		[Category("Card View")]
		[Description("The width, in pixels, of cards.")]
		public int CardWidth
		{
			get
			{
				// In SingleCard view the width follows the client area less CardSpacing on each
				// side, for example 600 - 2 × 12 = 576. The stored width is still kept for other
				// views.
				if (axx == View.SingleCard)
					return ClientRectangle.Width - this.CardSpacing * 2;
				return bao;
			}
			set
			{
				if (value != bao)
				{
					bao = value;
					// Layout is recomputed only in card view, though the stored width changes in
					// any view.
					if (View == View.CardView)
						OnLayoutChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets text to use as prefix in card captions
		/// </summary>

		[Category("Card View")]
		[Description("Text used as prefix in card captions.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string CardCaptionPrefix
		{
			get { return bap;}
			set
			{
				if (value != bap)
				{
					bap = value;
					if (axx == View.CardView)
						OnLayoutChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the card spacing
		/// </summary>
		[DefaultValue(12)]
		[Category("Card View")]
		[Description("The space, in pixels, between cards.")]
		public int CardSpacing
		{
			get { return baq; }
			set
			{
				if (value != baq)
				{
					baq = value;
					// Spacing affects every non-table view, including SingleCard, where it also
					// enters CardWidth.
					if (axx != View.Table)
						OnLayoutChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if cards are shown with a border
		/// </summary>
		[Category("Card View")]
		[Description("Indicates whether cards have borders.")]
		[DefaultValue(true)]
		public bool CardBorders
		{
			get { return bar; }
			set
			{
				if (value != bar)
				{
					bar = value;
					// Borders only cause a repaint, not a layout pass.
					if (axx != View.Table)
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if empty fields are shows in a card
		/// </summary>
		/// 
		[DefaultValue(true)]
		[Category("Card View")]
		[Description("Indicates whether empty fields should be shown in a card.")]
		public bool ShowEmptyFields
		{
			get { return bas; }
			set 
			{ 

				if (value != bas)
				{
					bas = value;
					if (axx == View.CardView)
						OnLayoutChanged();

				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicatinf if the control should sort rows when the user
		/// clicks a column header
		/// </summary>
		[DefaultValue(true)]
		[Category("Behavior")]
		[Description("Indicates whether the control should sort rows when user clicks in a column header.")]
		public bool AutomaticSort
		{
			get { return bat; }
			set
			{
				if (value != bat)
				{
					bat = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether users can resize cards
		/// </summary>
		[DefaultValue(true)]
		[Category("Card View")]
		[Description("Indicates whether the user can resize cards.")]
		public bool AllowCardSizing
		{
			get { return bau; }
			set
			{
				if (value != bau)
				{
					bau = value;
					if (axx == View.CardView)
						OnLayoutChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if cards can expanded and collapsed
		/// </summary>
		[DefaultValue(true)]
		[Category("Card View")]
		[Description("Indicates whether cards can be expanded and collapsed")]
		public bool ExpandableCards
		{
			get { return baw; }
			set
			{
				if (value != baw)
				{
					baw = value;
					// Turning the setting off calls ExpandCards, so every card ends up expanded.
					if (!baw) this.ExpandCards();
					if (axx != View.Table)
					{
						OnLayoutChanged();
					}
						
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if cards have a caption bar
		/// </summary>
		[DefaultValue(true)]
		[Category("Card View")]
		[Description("Indicates whether card caption bars are shown.")]
		public bool CardHeaders
		{
			get { return bax;}
			set
			{
				if (value != bax)
				{
					bax = value;
					// Layout is recomputed in every view except SingleCard.
					if (axx != View.SingleCard)
						OnLayoutChanged();
				}
			}
		}

        /// <summary>
        /// Collapses all cards
        /// </summary>
		public void CollapseCards()
		{         
			// Cards are collapsed only outside table view, but layout is refreshed in every case.
			if (axm != null && axx != View.Table)
			{
                for (int i = 0; i < GetCards().Count; i++)
                {
                    VisibleIndex card = this.GetCards()[i];
                    card.SetExpanded(false);
                }
			}
            this.OnLayoutChanged();
		}

        /// <summary>
        /// Expands all cards
        /// </summary>
		public void ExpandCards()
		{
			// Unlike CollapseCards, this runs in any view, including table view.
			if (axm != null)
            {
                for (int i = 0; i < GetCards().Count; i++)
                {
                    VisibleIndex card = this.GetCards()[i];
                    card.SetExpanded(true);
                }
			}
            this.OnLayoutChanged();
		}
		#endregion

		#region Line selector Property & Miscelaneas
		
		/// <summary>
		/// Determines if the selected rows will be shown when the grid is without focus 
		/// </summary>
		[DefaultValue(HideSelection.HideSelection)]
		[Category("Appearance")]
		[Description("Indicates how selected items will be displayed when the GridEX control is not focused.")]
		public HideSelection HideSelection
		{
			get { return bay; }
			set 
			{
				// Undefined enum values are rejected, and selected rows are repainted only while
				// the grid is unfocused.
				if (!Enum.IsDefined(typeof(HideSelection), value))
					throw new InvalidEnumArgumentException();
				if (value != bay) 
				{
					bay = value;
					if (!this.ContainsFocus)
						RefreshSelectedRows();
				}
			}
		}
		#endregion

		#region Background Image

		/// <summary>
		/// Indicates how the background image will be drawed
		/// </summary>
		[DefaultValue(BackgroundImageDrawMode.Center)]
		[Category("Appearance")]
		[Description("Indicates how the background image should be drawn.")]
		public BackgroundImageDrawMode BackgroundImageDrawMode
		{
			get { return baz; }
			set
			{
				// Undefined enum values are rejected before the value is stored.
				if (!Enum.IsDefined(typeof(BackgroundImageDrawMode), value))
					throw new InvalidEnumArgumentException();
				if (value != baz)
				{
					baz = value;
					this.Invalidate();
				}
			}
		}
		#endregion

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			// Any font change triggers a full layout recomputation.
			OnLayoutChanged();
		}

		#region Appearance properties

		/// <summary>
		/// Gets/Sets a value indicating whether the control should paint every other row using the AlternatingRowFormatStyle settings
		/// </summary>
		[DefaultValue(false)]
		[Category("Appearance")]
		[Description("Indicates whether the control should paint every other row using the AlternatingRowFormatStyle settings")]
		public bool AlternatingColors
		{
			get{ return bba; }
			set { 
				if (value != bba) {
					bba = value;
					OnLayoutChanged();
				}
			}
		}
		#endregion

		#region Spacing Properties
		/// <summary>
		/// Table spacing, in pixels
		/// </summary>
		[DefaultValue(4)]
		[Category("Table View")]
		[Description("The distance, in pixels, between tables in hierarchical mode.")]
		public int TableSpacing
		{
			get { return bbb; }
			set 
			{
                // Negative spacing throws, and a valid value is stored without a layout pass.
                if (value < 0)
                    throw new ArgumentOutOfRangeException();

				if (value != TableSpacing)
					bbb = value;
			}
		}
		#endregion

        #region Internal non-designer methods

        /// <summary>
        /// Commits a pending data-row edit, refreshes azw, then clears azy and calls SetRow with
        /// the old index so the same position is selected again. Exceptions are swallowed, and
        /// layout is recomputed in finally.
        /// </summary>
        internal void SearchValRefresh()
        {
            try
            {
                if (azy != null && azy.RowType == RowType.DataRow)
                    UpdateData();
                azw.Refresh();
                if (azy != null && azy.RowType == RowType.DataRow)
                {
                    int oldRow = Row;
                    azy = null;
                    SetRow(oldRow);
                }
            }
            catch
            {
            }
            finally
            {
                this.OnLayoutChanged();
            }
        }

		internal void SetCurrencyManager(CurrencyManager newCurrencyManager)
		{
            // A manager different from axg only triggers SearchValRefresh. The steps below run
            // when it is the same one.
            if (newCurrencyManager != axg) 
            {
                SearchValRefresh();
                return;
            }
            RemoveSelection();
            
            azy = null;
            
            if (axg != null && axg.Count > 0) 
            {
            // When the manager reports position -1 it is refreshed first. Its current item then
            // selects the grid row if that row is visible, and otherwise row 0 is selected.
            if (axg.Position == -1)
                    axg.Refresh();
                GridEXRow row = GetRow(axg.Current);
                if (row != null && row.IsVisible)
                    this.Row = row.Position;
                else
                    this.SetRow(0);
            }
            else 
			{
				// With no records the grid moves to the new-record row when new records are
				// allowed, or else sets Row to emptyCurrentRow.
				if (axo != null && axo.CanAddNewRecords())
					this.MoveToNewRecord();
                else
					this.Row = emptyCurrentRow;
			}
            OnResetDataSource(EventArgs.Empty);
		}
        #endregion

        #region Events - Data
        /// <summary>
        /// Synchronized locks on the instance, so concurrent add and remove calls on the bbc
        /// delegate cannot overwrite each other.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void AddResetDataSourceHandler(EventHandler value)
        {
            bbc += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal void RemoveResetDataSourceHandler(EventHandler value)
        {
            bbc -= value;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected virtual void OnResetDataSource(EventArgs e)
        {
            if (bbc != null)
                bbc(this, e);
        }

        #endregion

		#region Filter 

		internal void Clear()
		{
			if (axm != null)
			{
				// Filters are cleared from axo, bac and the root before the rows are reset,
				// rebuilt and regrouped. Any failure of SetRow(0) is ignored.
				axo.ClearFilter();
				bac.Clear();
				axm.Root.RemoveFilters();
				if (axo != null)
					axo.ResetRows();
				axm.Root.Rebuild();
				axo.PerformGroup();
				this.OnLayoutChanged();
				SearchValRefresh();
                try
                {
                    this.SetRow(0);
                }
                catch
                {}
				this.OnLayoutChanged();
			}
		}

        public void RemoveFilters()
        {
            // The pending edit is committed before the filter row in azx is dropped and the
            // filters are cleared.
            UpdateData();
            azx = null;
            if (axo != null)
            {
                axo.ClearFilter();
                axo.ResetFilteredRows();            
            }

            if (axm != null)
            {
                axm.Root.RemoveFilters();
                SearchValRefresh();
            }

            if (axo != null)
                axo.PerformGroup();
        }

		/// <summary>
		/// Apply Filter
		/// </summary>
		private bool ApplyFilter() 
		{
			// bbd blocks raising ApplyingFilter again while a handler is running, and a veto
			// returns false.
			if (!bbd && azy != null && azy.RowType == RowType.FilterRow && azy.IsEditing)
			{
				bbd = true;
				CancelEventArgs cea = new CancelEventArgs(false);
				OnApplyingFilter(cea);
				bbd = false;
				if (cea.Cancel)
					return false;
			}
			
			// Conditions are built only in automatic filter mode. In other modes only the filter
			// row's change flags are cleared.
			if (bbf == FilterMode.Automatic && 
				azy != null  && azy.RowType == RowType.FilterRow &&
				azy.IsEditing) 
			{
				GridEXFilterCondition tFilter = new GridEXFilterCondition();

				foreach (GridEXCell cell in azx.Cells) 
				{
					// Cells with a null value or empty text add no condition, so clearing a cell
					// removes its column from the filter. All conditions are joined with And.
					if (cell.Value != null && cell.Text != string.Empty)
					{
						object value = cell.Value;
						// Columns that compare by text use the displayed text instead of the
						// value.
						if (cell.Column.CompareTarget == ColumnCompareTarget.Text)
							value = cell.Text;
						if (value is string)
						{
							string s = (string)value;

							// With the wildcard Conditions.startWith written as W: "WabcW" gives
							// Contains "abc", "abcW" gives BeginsWith "abc", "Wabc" gives EndsWith
							// "abc" and "abc" gives Equal. A lone "W" becomes "WW", which gives
							// Contains with an empty string.
							if (s == Conditions.startWith)
								s = Conditions.startWith + Conditions.startWith;

							if ((s.StartsWith(Conditions.startWith) && s.EndsWith(Conditions.startWith)))
							{
								s = s.Substring(1, s.Length - 2);
								GridEXFilterCondition cond = new GridEXFilterCondition(cell.Column, ConditionOperator.Contains, s);
								tFilter.AddCondition(LogicalOperator.And, cond);
							}
							else if (s.EndsWith(Conditions.startWith)) 
							{
								GridEXFilterCondition cond = new GridEXFilterCondition(cell.Column, ConditionOperator.BeginsWith, s.Substring(0, s.Length - 1));
								tFilter.AddCondition(LogicalOperator.And, cond);
							}
							else if (s.StartsWith(Conditions.startWith)) 
							{
								s = s.Substring(1);
								GridEXFilterCondition cond = new GridEXFilterCondition(cell.Column, ConditionOperator.EndsWith,s);
								tFilter.AddCondition(LogicalOperator.And, cond);
							}
							else
							{
								GridEXFilterCondition cond = new GridEXFilterCondition(cell.Column, ConditionOperator.Equal, s);
								tFilter.AddCondition(LogicalOperator.And, cond);
							}
						}
						else
						{
							if (value is DateTime) 
							{
								DateTime dd = ((DateTime)value);
								TimeSpan dt = dd.TimeOfDay;
								// A date with no time part matches the whole day through Between,
								// from midnight to the last tick of that date. A date
								// with a time part falls through to Equal.
								if (dt.TotalMilliseconds == 0)
								{
									GridEXFilterCondition cond = new GridEXFilterCondition(cell.Column, ConditionOperator.Between, value, ((DateTime)value).AddDays(1).AddTicks(-1));
									tFilter.AddCondition(LogicalOperator.And, cond);
									continue;
								}
							}
							GridEXFilterCondition equalCond = new GridEXFilterCondition(cell.Column, ConditionOperator.Equal, value);
							tFilter.AddCondition(LogicalOperator.And, equalCond);
						}
					}
				}
				
				if (azx != null)
				{
					// Change flags are reset so the filter row no longer reports pending edits.
					foreach(GridEXCell fcell in azx.Cells)
					{
						if (fcell.DataChanged)
							fcell.SetDataChanged(false);
					}
					azx.NotifyDataChanged(false);
				}

				// With conditions, the filter is applied, the filter row becomes current and is
				// kept visible, and bbe is set false. Without conditions, the filter is removed
				// and bbe is set true. FilterApplied is raised in both cases.
				if (tFilter.Conditions.Count > 0)  
				{
                    bbe = false;
                    axo.ApplyFilter(tFilter);
                    ChangeCurrentRow(azx);
                    Row = -2;
                    EnsureCurrentRowVisible();
				}
				else
				{
					bbe = true;
					axo.RemoveFilter();
				}
				OnFilterApplied(EventArgs.Empty);
			}
			else
				if (azx != null)
				{
					foreach(GridEXCell cell in azx.Cells)
					{
						if (cell.DataChanged)
							cell.SetDataChanged(false);
					}
					azx.NotifyDataChanged(false);
				}
			return true;
		}

		[Description("Determines if a filter row should be displayed and whether it filters row automatically.")]
		[Category("Behavior")]
		[DefaultValue(FilterMode.None)]
		public FilterMode FilterMode
		{
			get { return bbf; }
			set
			{
				if (value != bbf)
				{
					// A pending filter-row edit is ended before the mode changes, and switching to
					// None removes all filters.
					if (azy != null && azy.RowType == RowType.FilterRow)
						RaiseEndEdit();
					bbf = value;
					if (bbf == FilterMode.None)
						RemoveFilters();
					OnLayoutChanged();
				}
			}
		}
		#endregion

        #region Table Methods.

        internal void AssignItems(GridEXTable grid)
        {
            axm.Root.AssignData(grid);
        }

        internal void InternalAssignItems(GridEXTable grid,GridEXTable source)
        {
            axm.Root.InternalAssignData(grid,source);
        }

        #endregion

        #region Navigational methods.
        #region custom events

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal override void OnNavigatorButtonClick(int button)  
        {
            // Buttons 0 to 4 map to first, previous, next, last and new record. Other numbers are
            // ignored, but the navigator is still redrawn.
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
            NavigatorHelper.Redraw(this);
        }

		protected internal override void OnNavigatorMoveToRow(int row) 
		{
			try 
			{
				MoveTo(row);
			} 
			catch 
			{
				// On failure the navigator goes back to the current row's RowIndex, or -1 without
				// a current row, and the built-in navigator error text is shown.
				if (azy != null)
					_navigableInterface.SetPosition(azy.VisibleIndex.RowIndex);
				else
					_navigableInterface.SetPosition(-1);

                this.ShowError(new Exception(this.BuiltInTexts[GridEXBuiltInText.RecordNavigatorError]), true);
			}
			NavigatorHelper.Redraw(this);
		}
        #endregion
        #region Methods and Events handling code.
        /// <summary>
		/// Move to the specific row identifier by the CurrencyManager index 
		/// </summary>
		/// <param name="rowIndex">Row identifier to move to.</param>
		public void MoveToRowIndex(int rowIndex) 
		{
            // Setting a different position makes the CurrencyManager raise PositionChanged. When
            // the position is unchanged, the handler is called directly so the grid still syncs.
            if (axg.Position != rowIndex) 
            {
                axg.Position = rowIndex;
                return;
            }
             this.CurrencyManager_PositionChanged(axg, EventArgs.Empty);
		}

		/// <summary>
		/// Move to the specific row identifier by the CurrencyManager position 
		/// </summary>
		/// <param name="recordPosition">Row identifier by the CurrencyManager position to move to.</param>
		public void MoveTo(int recordPosition) 
		{
			if (axg == null)
				throw new InvalidOperationException();

			VisibleIndex item = null;
			// Position -1 maps to the root's empty index. A position with no matching index throws
			// before the current row changes.
			if(recordPosition == -1)
				item = axm.Root.GetEmptyIndex();
			else
			{
                item = axm.Root.MoveTo(recordPosition);
			}
			if (item == null)
				throw new ArgumentOutOfRangeException();
            item.Confirm();
            this.SetCurrentRowIndex(item.Position);
			ShowCurrentItem();
		}

		/// <summary>
		/// Move to the specific GridEXRow
		/// </summary>
		/// <param name="row">GridEXRow to move to.</param>
		public void MoveTo(GridEXRow row) 
		{
			if (row != null) 
			{
				// Rows owned by another grid are rejected, and a null row sets Row to -3.
				if (row.GridEX != this)
					throw new InvalidOperationException();
				row.VisibleIndex.Confirm();
                this.SetCurrentRowIndex(row.Position);
				ShowCurrentItem();
			} 
			else
				Row = -3;
		}

		/// <summary>
		/// Move to the First row in the GridEX.
		/// </summary>
		public void MoveFirst() 
		{
			if (axg == null)
				throw new InvalidOperationException();

			// On a fixed table already at index 0 nothing happens. In SingleCard view only
			// FirstRow is reset.
			if (azy != null) 
			{
				if (azy.Table.IsFixedTable)
					if (azy.VisibleIndex.RowIndex == 0)
						return;
			}
			if (axx == View.SingleCard) 
			{
				FirstRow = 0;
				return;
			}
            
			FirstRow = 0;
			VisibleIndex loc = axm.Root.MoveTo(0);

			if (loc != null) 
			{
                loc.Confirm();
				// ShowCurrentItem runs only when SetCurrentRowIndex reports true.
				if (this.SetCurrentRowIndex(loc.Position))
					ShowCurrentItem();
			}
		}

		/// <summary>
		/// Move to the Previous row in the GridEX.
		/// </summary>
		public void MovePrevious() 
		{
			if (axg == null)
				throw new InvalidOperationException();

			if (azy != null) 
			{
				if (azy.Table.IsFixedTable)
					if (azy.VisibleIndex.RowIndex == 0)
						return;
			}

			VisibleIndex l = null;
			if (azy != null) 
			{
				// From a bottom new-record row of a fixed table, or with no current row, the move
				// goes to the last record at Count - 1.
				if (azy.RowType == RowType.NewRecord && azy.Table.IsFixedTable && azy.Table.InheritedNewRowPosition == NewRowPosition.BottomRow) 
				{
					l = axm.Root.MoveTo(axg.Count -1);
				} 
				else 
				{
					l = azy.VisibleIndex.Previous();
				}
			} 
			else 
			{
				l = axm.Root.MoveTo(axg.Count -1);
			}
			if (l != null) 
			{
                l.Confirm();
                if (this.SetCurrentRowIndex(l.Position))
					ShowCurrentItem();
			}
		}

		/// <summary>
		/// Move to the Next row in the GridEX.
		/// </summary>
		public void MoveNext() 
		{
			if (axg == null)
				throw new InvalidOperationException();
			if (azy != null) 
			{
				// Nothing happens at the last index. Without a current row the move goes to the
				// first row.
				if (azy.VisibleIndex.RowIndex == axg.Count - 1) 
					return;
			}

			VisibleIndex l = null;
			if (azy != null) 
			{
				l = azy.VisibleIndex.Next();
			} 
			else
			{
                l = axm.Root.MoveTo(0);
			}
			if (l != null) 
			{
                l.Confirm();
                if (this.SetCurrentRowIndex(l.Position))
                    this.ShowCurrentItem();
			}
		}

		/// <summary>
		/// Move to the Last row in the GridEX.
		/// </summary>
		public void MoveLast() 
		{
			if (axg == null)
				throw new InvalidOperationException();
			if (azy != null) 
			{
				if (azy.Table.IsFixedTable)
					if (azy.VisibleIndex.RowIndex ==  axg.Count - 1)
						return;
			}

			// The last row comes from the navigator's row count, not from the CurrencyManager's
			// Count.
			VisibleIndex l = axm.Root.MoveTo(_navigableInterface.GetRowCount() - 1);
			if (l != null) 
			{
                l.Confirm();
                if (this.SetCurrentRowIndex(l.Position))
					ShowCurrentItem();
			}
        }
        #endregion
        #endregion
	}
}
