/*
 * Restores the grid's settings from a saved layout, releases its helpers and data bindings on
 * disposal, and keeps the grid's current row in step with a bound CurrencyManager.
 * LoadLayoutProperties reads each value by its key, with a default for keys the layout lacks, and
 * ends with one refresh. The BoundCurrencyManager setter hooks PositionChanged and ItemChanged,
 * and those handlers move work to the UI thread and call SyncCurrentRow or the reload methods.
 * EndInit then applies stored settings, connects the list and runs the first layout, in that
 * order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Janus.Data;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;

namespace Janus.Windows.GridEX
{
	public partial class GridEX : System.ComponentModel.ISupportInitialize
	{
		#region Serialization

		/// <summary>
		/// Each value is looked up by its string key, so the keys must stay as written for existing
		/// layouts to load; several differ from the member they fill (FilterEditType,
		/// GridLineStyle, ShowRecordNavigator, GridEXScrollBars, NewRowEnterMode, and the
		/// lower-case columnAutoSizeMode). A key missing from the layout yields the default given
		/// as the last argument. Most values are written straight to backing fields, skipping their
		/// property setters. A few (BoundMode, RowCheckStateBehavior, AllowAddNew, GroupMode,
		/// TotalRow, ScrollBars and others) go through properties and run their setters. The single
		/// RefreshAfterLayoutLoad at the end then applies everything at once.
		/// </summary>
		void LoadLayoutProperties(JanusLayoutReader reader)
		{
			// Load properties
			BoundMode = (BoundMode)JanusLayoutReader.GetPropertyValue(reader, "BoundMode", typeof(BoundMode), BoundMode.Bound);
			showColumnHeaderContextMenus = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowColumnHeaderContextMenus", typeof(System.Boolean), false);
			RowCheckStateBehavior = (RowCheckStateBehavior)JanusLayoutReader.GetPropertyValue(reader, "RowCheckStateBehavior", typeof(RowCheckStateBehavior), RowCheckStateBehavior.CheckIndividualRows);
			afk = (RowHeaderContent)JanusLayoutReader.GetPropertyValue(reader, "RowHeaderContent", typeof(RowHeaderContent), RowHeaderContent.RowHeaderText);
			DynamicFiltering = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "DynamicFiltering", typeof(System.Boolean), false);
			aew = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, "InvalidValueAction", typeof(InvalidValueAction), InvalidValueAction.DiscardChanges);
			intelliMouse = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "IntelliMouse", typeof(System.Boolean), true);
			aer = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, "UpdateMode", typeof(UpdateMode), UpdateMode.RowUpdate);
			aen = (IncrementalSearchMode)JanusLayoutReader.GetPropertyValue(reader, "IncrementalSearchMode", typeof(IncrementalSearchMode), IncrementalSearchMode.None);
			AllowAddNew = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAddNew", typeof(InheritableBoolean), InheritableBoolean.False);
			AllowCardSizing = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AllowCardSizing", typeof(System.Boolean), true);
			zc = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingColors", typeof(System.Boolean), true);
			alternatingResetAlternateColors = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingResetAlternateColors", typeof(InheritableBoolean), InheritableBoolean.False);
			alternatingUseGradient = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AlternatingUseGradient", typeof(InheritableBoolean), InheritableBoolean.True);
			totalsPositionInCardCaption = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalsPositionInCardCaption", typeof(InheritableBoolean), InheritableBoolean.False);
			useCustomCardViewLayout = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "UseCustomCardViewLayout", typeof(System.Boolean), false);
			alwaysGroupByColumnHeader = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlwaysGroupByColumnHeader", typeof(System.Boolean), true);
			alwaysGroupByColumnHeaderText = (System.String)JanusLayoutReader.GetPropertyValue(reader, "AlwaysGroupByColumnHeaderText", typeof(System.String), String.Empty);
			alwaysVisibleUpdateIcon = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AlwaysVisibleUpdateIcon", typeof(System.Boolean), true);
			scrollByPixel = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ScrollByPixel", typeof(System.Boolean), true);
			cardMargin = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardMargin", typeof(System.Int32), 12);
			yr = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardInnerSpacing", typeof(System.Int32), 0);
			yo = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "CardWidth", typeof(System.Int32), 250);
			yt = (CardViewGridlines)JanusLayoutReader.GetPropertyValue(reader, "CardViewGridlines", typeof(CardViewGridlines), Janus.Windows.GridEX.CardViewGridlines.None);
			aem = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, "CellToolTip", typeof(CellToolTip), Janus.Windows.GridEX.CellToolTip.UseCellToolTipText);
			currentCellEditValueVisualStyle = (System.String)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellEditValueVisualStyle", typeof(System.String), "");
			applyFontSettings = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ApplyFontSettings", typeof(System.Boolean), false);
			totalsPositionInGroupHeader = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalsPositionInGroupHeader", typeof(InheritableBoolean), InheritableBoolean.True);
			currentCellRendered = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellRendered", typeof(InheritableBoolean), InheritableBoolean.True);
			currentCellDropDown = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellDropDown", typeof(System.Boolean), true);
			continueInCell = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ContinueInCell", typeof(System.Boolean), false);
			currentCellOnLoad = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellOnLoad", typeof(System.Boolean), true);
			currentCellDropDownOnMouseDown = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentCellDropDownOnMouseDown", typeof(System.Boolean), true);
			currentRowRendered = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CurrentRowRendered", typeof(InheritableBoolean), InheritableBoolean.True);
			zi = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, "FilterEditType", typeof(FilterMode), Janus.Windows.GridEX.FilterMode.None);
			// The filter edit style key and the navigator text are passed to setter methods rather
			// than stored in a field.
			ApplyFilterEditStyleKey((System.String)JanusLayoutReader.GetPropertyValue(reader, "FilterEditStyleKey", typeof(System.String), ""));
			aad = (FocusStyle)JanusLayoutReader.GetPropertyValue(reader, "FocusStyle", typeof(FocusStyle), Janus.Windows.GridEX.FocusStyle.Dotted);
			groupRowIndent = (Int32)JanusLayoutReader.GetPropertyValue(reader, "GroupRowIndent", typeof(Int32), 0);
			zu = (GridLines)JanusLayoutReader.GetPropertyValue(reader, "GridLineStyle", typeof(GridLines), Janus.Windows.GridEX.GridLines.Both);
			defaultGroupSortOrder = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "DefaultGroupSortOrder", typeof(System.Boolean), true);
			defaultGroupInterval = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "DefaultGroupInterval", typeof(System.Int32), 16);
			GroupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Expanded);
			GroupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, "GroupTotals", typeof(GroupTotals), Janus.Windows.GridEX.GroupTotals.Never);
			allowAggregateEditor = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AllowAggregateEditor", typeof(InheritableBoolean), InheritableBoolean.False);
			za = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), Janus.Windows.GridEX.HideSelection.HideSelection);
			highlightContrast = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "HighlightContrast", typeof(System.Boolean), false);
			columnHeaderRowHeight = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "ColumnHeaderRowHeight", typeof(System.Int32), 18);
			NewRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, "NewRowPosition", typeof(NewRowPosition), Janus.Windows.GridEX.NewRowPosition.TopRow);
			afj = (TotalRowPosition)JanusLayoutReader.GetPropertyValue(reader, "TotalRowPosition", typeof(TotalRowPosition), Janus.Windows.GridEX.TotalRowPosition.BottomScrollable);
			SetRecordNavigatorText((System.String)JanusLayoutReader.GetPropertyValue(reader, "RecordNavigatorText", typeof(System.String), "Record:"));
			zn = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "RowHeaders", typeof(InheritableBoolean), InheritableBoolean.True);
			rowHeadersPerLatestLayout = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "RowHeadersPerLatestLayout", typeof(InheritableBoolean), InheritableBoolean.False);
			xg = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, "SelectionMode", typeof(SelectionMode), Janus.Windows.GridEX.SelectionMode.SingleSelection);
			selectedBackColorOnLostFocus = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "SelectedBackColorOnLostFocus", typeof(System.Boolean), true);
			groupHeaderHeight = (System.Int32)JanusLayoutReader.GetPropertyValue(reader, "GroupHeaderHeight", typeof(System.Int32), 4);
			TotalRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRow", typeof(InheritableBoolean), InheritableBoolean.False);
			totalRowSelectorsVisible = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "TotalRowSelectorsVisible", typeof(System.Boolean), true);
			viewMode = (View)JanusLayoutReader.GetPropertyValue(reader, "View", typeof(View), Janus.Windows.GridEX.View.TableView);
			RecordNavigator = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowRecordNavigator", typeof(System.Boolean), false);
			ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue(reader, "GridEXScrollBars", typeof(ScrollBars), Janus.Windows.GridEX.ScrollBars.Automatic);
			aai = (TabKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabKeyBehavior", typeof(TabKeyBehavior), Janus.Windows.GridEX.TabKeyBehavior.ColumnNavigation);
			aaj = (EnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyBehavior", typeof(EnterKeyBehavior), Janus.Windows.GridEX.EnterKeyBehavior.NextRow);
			afw = (NewRowEnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "NewRowEnterMode", typeof(NewRowEnterKeyBehavior), Janus.Windows.GridEX.NewRowEnterKeyBehavior.Default);
			useAlwaysCurrentTotalSelection = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "UseAlwaysCurrentTotalSelection", typeof(System.Boolean), true);
			aal = (ImageSource)JanusLayoutReader.GetPropertyValue(reader, "ImageSource", typeof(ImageSource), Janus.Windows.GridEX.ImageSource.ExternalImageList);
			showFilterRow = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "ShowFilterRow", typeof(InheritableBoolean), InheritableBoolean.False);
			groupByBoxVisible = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "GroupByBoxVisible", typeof(System.Boolean), true);
			showTextEditorsInCard = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "ShowTextEditorsInCard", typeof(System.Boolean), false);
			xh = (CellSelectionMode)JanusLayoutReader.GetPropertyValue(reader, "CellSelectionMode", typeof(CellSelectionMode), Janus.Windows.GridEX.CellSelectionMode.EntireRow);
			AllowChildTableGroups = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AllowChildTableGroups", typeof(System.Boolean), false);
			automaticSort = (System.Boolean)JanusLayoutReader.GetPropertyValue(reader, "AutomaticSort", typeof(System.Boolean), true);
			ColumnAutoSizeMode = (ColumnAutoSizeMode)JanusLayoutReader.GetPropertyValue(reader, "columnAutoSizeMode", typeof(ColumnAutoSizeMode), Janus.Windows.GridEX.ColumnAutoSizeMode.AllCellsAndHeader);
			afx = (FilterRowUpdateMode)JanusLayoutReader.GetPropertyValue(reader, "FilterRowUpdateMode", typeof(FilterRowUpdateMode), Janus.Windows.GridEX.FilterRowUpdateMode.Default);
			afz = (FilterRowButtonStyle)JanusLayoutReader.GetPropertyValue(reader, "FilterRowButtonStyle", typeof(FilterRowButtonStyle), Janus.Windows.GridEX.FilterRowButtonStyle.ClearButton);
			_filterConditionOperator = (FilterConditionOperator)JanusLayoutReader.GetPropertyValue(reader, "FilterConditionOperator", typeof(FilterConditionOperator), FilterConditionOperator.Default);

			// The indexer returns null when the layout has no BuiltInTexts entry. In that case
			// builtInTexts is reset instead of being deserialized.
			PropertyValue pv = reader["BuiltInTexts"];
			if (pv != null)
				pv.DeserializeObject(BuiltInTexts);
			else
				builtInTexts.Reset();
			// Runs only after every value has been read, so the refresh sees the whole restored
			// layout rather than a partly loaded one.
			RefreshAfterLayoutLoad();
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Releases the unmanaged resources used by the GridEX and optionally releases the managed 
		/// resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to 
		/// release only unmanaged resources.</param>
		protected override void Dispose(Boolean disposing)
		{
			// Managed cleanup happens only on an explicit Dispose, not from a finalizer.
			// base.Dispose is still called in both cases.
			if (disposing)
			{
				// Settings are saved first, while the grid and its bindings still hold their
				// state. Any exception is swallowed so the rest of the teardown still runs.
				try
				{
					if (SaveSettings && !this.DesignMode)
						SaveComponentSettings();
				}
				catch { }
				// The grid lets go of a print document printing it.
				vb = null;
				// Every drop-down in dropDowns is disposed, but the collection itself is left as
				// it is.
				foreach (GridEXDropDown dropDown in gridEXDropDownCollection)
				{
					dropDown.Dispose();
				}

				// A header drag image and the tooltip window (with its message filter) are let go and set
				// to null, so a repeated Dispose call skips them.
				if (wt != null)
				{
					wt.Dispose();
					wt = null;
				}
				if (toolTip != null)
				{
					toolTip.Reset();
					toolTip = null;
				}
				// Passing null to the setter also clears the data source manager's BindableRootList and refreshes
				// the record status. This happens before DataSource is cleared.
				this.BoundCurrencyManager = null; // unregister event handlers for currency manager
				DataSource = null;
				if (fx != null)
					fx.Dispose();
				// Removes the child controls from the grid after their owners have released them.
				this.Controls.Clear();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Follows the same steps for each of the twenty predefined format styles: clear the item's Owner
		/// back-reference, then drop the field. A field that is already null is skipped, so a
		/// second call does nothing.
		/// </summary>
		internal void CleanMemory()
		{
			if (aax != null)
			{
				aax.Owner = null;
				aax = null;
			}
			if (abb != null)
			{
				abb.Owner = null;
				abb = null;
			}
			if (abh != null)
			{
				abh.Owner = null;
				abh = null;
			}
			if (aaz != null)
			{
				aaz.Owner = null;
				aaz = null;
			}
			if (abc != null)
			{
				abc.Owner = null;
				abc = null;
			}
			if (abd != null)
			{
				abd.Owner = null;
				abd = null;
			}
			if (abe != null)
			{
				abe.Owner = null;
				abe = null;
			}
			if (abf != null)
			{
				abf.Owner = null;
				abf = null;
			}
			if (abg != null)
			{
				abg.Owner = null;
				abg = null;
			}
			if (abi != null)
			{
				abi.Owner = null;
				abi = null;
			}
			if (abn != null)
			{
				abn.Owner = null;
				abn = null;
			}
			if (abl != null)
			{
				abl.Owner = null;
				abl = null;
			}
			if (abm != null)
			{
				abm.Owner = null;
				abm = null;
			}
			if (abj != null)
			{
				abj.Owner = null;
				abj = null;
			}
			if (abk != null)
			{
				abk.Owner = null;
				abk = null;
			}
			if (aav != null)
			{
				aav.Owner = null;
				aav = null;
			}
			if (aau != null)
			{
				aau.Owner = null;
				aau = null;
			}
			if (aba != null)
			{
				aba.Owner = null;
				aba = null;
			}
			if (aaw != null)
			{
				aaw.Owner = null;
				aaw = null;
			}
			if (aay != null)
			{
				aay.Owner = null;
				aay = null;
			}
		}

		/// <summary>
		/// Gives the control a fixed starting size.
		/// </summary>
		private void SetDefaultSize()
		{
			this.Size = new Size(400, 376);
		}

		#endregion

		#region Data Manager support code

		/// <summary>
		/// Exposes the currencyManager field cast to CurrencyManager, the same value the
		/// BoundCurrencyManager getter returns.
		/// </summary>
		protected CurrencyManager CurrencyManager
		{
			get
			{ return ((CurrencyManager)(this.currencyManager)); }
		}

		internal CurrencyManager BoundCurrencyManager
		{
			get
			{
				return ((CurrencyManager)(this.currencyManager));
			}
			// Does nothing when the same manager is assigned again. Otherwise it detaches the old
			// manager's handlers (only if they were attached), stores the new one and, in Bound
			// mode only, wraps it as the root table's list and hooks its events. In any other
			// BoundMode the manager is stored but no handlers are attached and the root list is
			// left unchanged.
			set
			{
				Boolean forceFetching = false;

				if (this.currencyManager != value)
				{
					// The handlers were only added in the Bound branch below, so
					// isCurrencyManagerBound guards against removing handlers that were never
					// added.
					if (this.currencyManager != null && this.isCurrencyManagerBound)
					{
						this.currencyManager.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
						this.currencyManager.ItemChanged -= new ItemChangedEventHandler(CurrencyManager_ItemChanged);
					}

					this.currencyManager = value;

					if (this.currencyManager != null)
					{
						if (this.BoundMode == BoundMode.Bound)
						{
							// boundDataManager and RootListReleased are raised only around the
							// BindableRootList assignment and then put back to false, bracketing
							// that single step.
							boundDataManager = true;
							uh.RootListReleased = true;
							uh.BindableRootList = new CurrencyManagerBindableList(this.currencyManager);
							uh.RootListReleased = false;
							boundDataManager = false;
							this.currencyManager.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
							this.currencyManager.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
							this.isCurrencyManagerBound = true;
							forceFetching = true;
						}
					}
					else
					{
						// With no manager the root table loses its list, so the grid holds no
						// bound rows.
						uh.BindableRootList = null;
					}

					this.UpdateRecords();
					if (fx != null)
					{
						// The record navigator can be used only while a manager is attached.
						fx.Enabled = this.currencyManager != null;
					}

					// forceFetching is set only in the Bound branch, so OnCurrencyManagerBound
					// runs only after a new manager has been fully hooked up.
					if (forceFetching)
					{
						OnCurrencyManagerBound();
					}
				}
			}
		}

		private void OnCurrencyManagerBound()
		{
		}

		/// <summary>
		/// Parameterless form matching MethodInvoker, used by the PositionChanged handler. It
		/// always allows a refetch.
		/// </summary>
		private void SyncCurrentRow()
		{
			SyncCurrentRow(true);
		}

		// Brings the row of the data source's current item into view, or moves to the new record
		// when the data source is empty.
		private void SyncCurrentRow(Boolean allowInserion)
		{
			// Skips syncing while the grid moves the manager itself (yk), while it does not handle the
			// manager's events, or when no manager is attached.
			if (!this.yk && this.isCurrencyManagerBound && CurrencyManager != null)
			{
				// Position -1, a null list and an empty list are all treated as "no current item".
				if (this.currencyManager.Position == -1 || this.currencyManager.List == null
					|| this.currencyManager.List.Count == 0)
				{
					// A refetch happens first, when allowed, so the grid reflects the now-empty
					// source. Then the grid moves to the new record when the root table allows
					// adding rows. Otherwise Row is set to -3.
					if (allowInserion)
						Refetch();
					if (uh.AllowAddNew)
					{
						MoveToNewRecord();
						return;
					}
					Row = -3;
					return;
				}
				// Finds the grid row for the manager's current item. For example, with five items
				// at Position 2, Current is the third item. If no grid row wraps it, nothing
				// moves.
				GridEXRow currentRow = GetRow(this.currencyManager.Current);
				if (currentRow != null)
				{
					// The active row already shows this data item, so returning here avoids
					// scrolling and repositioning onto the same row again.
					if (activeRow != null && activeRow.DataRow == currentRow.DataRow)
						return;
					// The row is scrolled into view before the move, then the current-row display
					// is updated for the new position.
					currentRow.a().EnsureVisible();
					n(currentRow.Position);
					n();
				}
			}
		}

		/// <summary>
		/// The event may be raised off the UI thread. Invoke runs SyncCurrentRow on the control's
		/// thread and blocks the caller until it finishes.
		/// </summary>
		private void CurrencyManager_PositionChanged(System.Object sender, EventArgs e)
		{
			if (this.InvokeRequired)
				this.Invoke(new System.Windows.Forms.MethodInvoker(SyncCurrentRow));
			else
				SyncCurrentRow();
		}

		/// <summary>
		/// In Windows Forms an Index of -1 means the whole list changed, which leads to a full
		/// reload. Any other index refers to a single item. Both paths are marshalled to the UI
		/// thread, and any exception, including one from Invoke, is swallowed.
		/// </summary>
		private void CurrencyManager_ItemChanged(System.Object sender, ItemChangedEventArgs e)
		{
			try
			{
				if (e.Index == -1)
				{
					if (this.InvokeRequired)
						this.Invoke(new System.Windows.Forms.MethodInvoker(Refetch));
					else
						Refetch();
				}
				else
				{
					if (this.InvokeRequired)
						this.Invoke(new GridEX.IndexHandler(OnItemChanged), new object[] { e.Index });
					else
						OnItemChanged(e.Index);
				}
			}
			catch { }
		}

		/// <summary>
		/// Receives the position of one changed item from CurrencyManager_ItemChanged, already on
		/// the UI thread.
		/// </summary>
		private void OnItemChanged(int pos)
		{
			if (!this.DataChanged)
			{
				if (!uh.RowManager.IsIndexSuspend)
				{
				}
			}
		}
		#endregion

		#region ISupportInitialize Members

		/// <summary>
		/// Marks the start of designer initialisation. EndInit does its work only after this flag
		/// has been set.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			initializing = true;
		}

		/// <summary>
		/// True from BeginInit until EndInit clears the flag.
		/// </summary>
		internal bool IsInitializing
		{
			get { return initializing; }
		}

		/// <summary>
		/// An EndInit without a matching BeginInit does nothing. The flag is cleared first, so
		/// setup runs once per BeginInit.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			if (initializing)
			{
				initializing = false;
				#region Persist Settings

				// Stored settings are applied only when the grid saves its settings (SaveSettings),
				// as Dispose saves them.
				if (SaveSettings && !this.DesignMode)
					LoadComponentSettings();
				#endregion

				#region Bind the internal Data Source

				// The list is connected after the settings are applied and before OnLayoutLoad and
				// UpdateRecordStatus. The layout pass t() runs last, once all of these are in place.
				ConnectList();
				#endregion

				OnLayoutLoad(EventArgs.Empty);

				UpdateRecords();

				t();
			}
		}
		#endregion
	}
}
