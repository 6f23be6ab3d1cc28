/*
 * Releases the grid's helpers and data bindings on disposal, and keeps the grid's current row in
 * step with a bound CurrencyManager. The BoundCurrencyManager setter hooks PositionChanged and ItemChanged,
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
				printDocument = null;
				// Every drop-down in dropDowns is disposed, but the collection itself is left as
				// it is.
				foreach (GridEXDropDown dropDown in gridEXDropDownCollection)
				{
					dropDown.Dispose();
				}

				// A header drag image and the tooltip window (with its message filter) are let go and set
				// to null, so a repeated Dispose call skips them.
				if (headerDrag != null)
				{
					headerDrag.Dispose();
					headerDrag = null;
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
				if (recordNavigatorControl != null)
					recordNavigatorControl.Dispose();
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
			if (rowFormatStyleValue != null)
			{
				rowFormatStyleValue.Owner = null;
				rowFormatStyleValue = null;
			}
			if (alternatingRowFormatStyle != null)
			{
				alternatingRowFormatStyle.Owner = null;
				alternatingRowFormatStyle = null;
			}
			if (newRowFormatStyle != null)
			{
				newRowFormatStyle.Owner = null;
				newRowFormatStyle = null;
			}
			if (headerFormatStyleValue != null)
			{
				headerFormatStyleValue.Owner = null;
				headerFormatStyleValue = null;
			}
			if (groupByBoxFormatStyle != null)
			{
				groupByBoxFormatStyle.Owner = null;
				groupByBoxFormatStyle = null;
			}
			if (groupByBoxInfoFormatStyle != null)
			{
				groupByBoxInfoFormatStyle.Owner = null;
				groupByBoxInfoFormatStyle = null;
			}
			if (groupRowFormatStyle != null)
			{
				groupRowFormatStyle.Owner = null;
				groupRowFormatStyle = null;
			}
			if (groupTotalRowFormatStyle != null)
			{
				groupTotalRowFormatStyle.Owner = null;
				groupTotalRowFormatStyle = null;
			}
			if (totalRowFormatStyle != null)
			{
				totalRowFormatStyle.Owner = null;
				totalRowFormatStyle = null;
			}
			if (previewRowFormatStyle != null)
			{
				previewRowFormatStyle.Owner = null;
				previewRowFormatStyle = null;
			}
			if (filterRowFormatStyle != null)
			{
				filterRowFormatStyle.Owner = null;
				filterRowFormatStyle = null;
			}
			if (cardCaptionFormatStyle != null)
			{
				cardCaptionFormatStyle.Owner = null;
				cardCaptionFormatStyle = null;
			}
			if (cardColumnHeaderFormatStyle != null)
			{
				cardColumnHeaderFormatStyle.Owner = null;
				cardColumnHeaderFormatStyle = null;
			}
			if (selectedFormatStyleValue != null)
			{
				selectedFormatStyleValue.Owner = null;
				selectedFormatStyleValue = null;
			}
			if (selectedInactiveFormatStyle != null)
			{
				selectedInactiveFormatStyle.Owner = null;
				selectedInactiveFormatStyle = null;
			}
			if (linkFormatStyle != null)
			{
				linkFormatStyle.Owner = null;
				linkFormatStyle = null;
			}
			if (rowWithErrorsFormatStyle != null)
			{
				rowWithErrorsFormatStyle.Owner = null;
				rowWithErrorsFormatStyle = null;
			}
			if (tableHeaderFormatStyle != null)
			{
				tableHeaderFormatStyle.Owner = null;
				tableHeaderFormatStyle = null;
			}
			if (focusCellFormatStyle != null)
			{
				focusCellFormatStyle.Owner = null;
				focusCellFormatStyle = null;
			}
			if (rowHeaderFormatStyle != null)
			{
				rowHeaderFormatStyle.Owner = null;
				rowHeaderFormatStyle = null;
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
							dataSourceManager.RootListReleased = true;
							dataSourceManager.BindableRootList = new CurrencyManagerBindableList(this.currencyManager);
							dataSourceManager.RootListReleased = false;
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
						dataSourceManager.BindableRootList = null;
					}

					this.UpdateRecords();
					if (recordNavigatorControl != null)
					{
						// The record navigator can be used only while a manager is attached.
						recordNavigatorControl.Enabled = this.currencyManager != null;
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
			// Skips syncing while the grid moves the manager itself (movingCurrencyManager), while it does not handle the
			// manager's events, or when no manager is attached.
			if (!this.movingCurrencyManager && this.isCurrencyManagerBound && CurrencyManager != null)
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
					if (dataSourceManager.AllowAddNew)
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
					currentRow.GetJanusRow().EnsureVisible();
					SetRowAndSelect(currentRow.Position);
					Relayout();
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
				if (!dataSourceManager.RowManager.IsIndexSuspend)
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
