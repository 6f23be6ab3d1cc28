/*
 * Restores saved layout settings, runs deferred initialization, binds the grid to a data source
 * through a CurrencyManager, keeps the grid's current row and scroll bar in step with that
 * manager, and attaches or releases the root table and helper objects. BeginInit and EndInit
 * bracket designer setup: while the initializing flag is set, SetDataBinding only stores the
 * source and member, and OnBindingContextChanged only records a pending rebind. EndInit then
 * performs one forced bind. SetDataBinding obtains a manager from the BindingContext and hands it
 * to SetCurrencyManager, which hooks PositionChanged; PrepareLayout and UpdateStructure then
 * rebuild the tables against that manager. Changes to the root table and to the row count both
 * feed into scroll state and repainting.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.UI;
using Janus.Windows.GridEX.Internal;
using Janus.Windows.GridEX.Design;
using Janus.Windows.GridEX.EditControls;
using Janus.Data;

namespace Janus.Windows.GridEX
{
	#region GridEX Class

	/// <summary>
	/// Represents a grid control for display and edition of data from a data source.
	/// </summary>
	public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, IJanusControl, ITextBoxOwner
	{
		/// <summary>
		/// Each setting is looked up by name, and the supplied default is used when the layout
		/// lacks it, so an older or partial layout still leaves every field set. Most values are
		/// written straight to fields, so no property setter logic runs for them. AllowCardSizing,
		/// RecordNavigator and ScrollBars are the exceptions and go through their properties. Any
		/// follow-up work happens once, in ApplyAux, at the end.
		/// </summary>
		private void ReadLayoutData(JanusLayoutReader reader)
		{
			this.showGroupByBox = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowGroupByBox", typeof(bool), false);
			this.invalidValueAction = (InvalidValueAction)JanusLayoutReader.GetPropertyValue(reader, "InvalidValueAction", typeof(InvalidValueAction), InvalidValueAction.DiscardChanges);
			this.logicalFilterEnabled = (bool)JanusLayoutReader.GetPropertyValue(reader, "LogicalFilterEnabled", typeof(bool), true);
			this.updateMode = (UpdateMode)JanusLayoutReader.GetPropertyValue(reader, "UpdateMode", typeof(UpdateMode), UpdateMode.RowUpdate);
			this.incrementalSearchMode = (IncrementalSearchMode)JanusLayoutReader.GetPropertyValue(reader, "IncrementalSearchMode", typeof(IncrementalSearchMode), IncrementalSearchMode.None);
			this.preventEnterBeep = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "PreventEnterBeep", typeof(InheritableBoolean), InheritableBoolean.False);
			this.AllowCardSizing = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowCardSizing", typeof(bool), true);
			this.useColumnWidthsInCardView = (bool)JanusLayoutReader.GetPropertyValue(reader, "UseColumnWidthsInCardView", typeof(bool), true);
			this.adding = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Adding", typeof(InheritableBoolean), InheritableBoolean.False);
			this.editing = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Editing", typeof(InheritableBoolean), InheritableBoolean.True);
			this.deleting = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "Deleting", typeof(InheritableBoolean), InheritableBoolean.False);
			this.saveSortsWithLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "SaveSortsWithLayout", typeof(bool), false);
			this.saveGroupsWithLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "SaveGroupsWithLayout", typeof(bool), true);
			this.saveSelectionsWithLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "SaveSelectionsWithLayout", typeof(bool), false);
			this.builtInTextsFileName = (string)JanusLayoutReader.GetPropertyValue(reader, "BuiltInTextsFileName", typeof(string), String.Empty);
			this.saveBuiltInTextsWithLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "SaveBuiltInTextsWithLayout", typeof(bool), true);
			this.saveColumnsWithLayout = (bool)JanusLayoutReader.GetPropertyValue(reader, "SaveColumnsWithLayout", typeof(bool), true);
			this.cardsPerRow = (int)JanusLayoutReader.GetPropertyValue(reader, "CardsPerRow", typeof(int), 12);
			this.decimalSeparator = (int)JanusLayoutReader.GetPropertyValue(reader, "DecimalSeparator", typeof(int), 250);
			this.cellToolTip = (CellToolTip)JanusLayoutReader.GetPropertyValue(reader, "CellToolTip", typeof(CellToolTip), CellToolTip.UseCellToolTipText);
			this.cellToolTipText = (string)JanusLayoutReader.GetPropertyValue(reader, "CellToolTipText", typeof(string), "");
			this.showScrollTips = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowScrollTips", typeof(bool), false);
			this.cardSettings = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "CardSettings", typeof(InheritableBoolean), InheritableBoolean.True);
			this.groupByBoxSettings = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "GroupByBoxSettings", typeof(InheritableBoolean), InheritableBoolean.True);
			this.newGroupsExpanded = (bool)JanusLayoutReader.GetPropertyValue(reader, "NewGroupsExpanded", typeof(bool), true);
			this.controlSorting = (bool)JanusLayoutReader.GetPropertyValue(reader, "ColumnHeaderSorting", typeof(bool), false);
			this.allowDragAddColumn = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowColumnDragAdd", typeof(bool), true);
			this.allowColumnDragDrop = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowColumnDragDrop", typeof(bool), true);
			this.filterApplySettings = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "FilterApplySettings", typeof(InheritableBoolean), InheritableBoolean.True);
			this.filterMode = (FilterMode)JanusLayoutReader.GetPropertyValue(reader, "FilterMode", typeof(FilterMode), FilterMode.None);
			this.filterBarPrompt = (string)JanusLayoutReader.GetPropertyValue(reader, "FilterBarPrompt", typeof(string), "");
			this.focusStyle = (FocusStyle)JanusLayoutReader.GetPropertyValue(reader, "FocusStyle", typeof(FocusStyle), FocusStyle.Dotted);
			this.groupRowHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "GroupRowHeight", typeof(int), 0);
			this.gridLines = (GridLines)JanusLayoutReader.GetPropertyValue(reader, "GridLines", typeof(GridLines), GridLines.Both);
			this.filterRowComparison = (bool)JanusLayoutReader.GetPropertyValue(reader, "FilterRowComparison", typeof(bool), true);
			this.filterRowHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "FilterRowHeight", typeof(int), 16);
			this.groupMode = (GroupMode)JanusLayoutReader.GetPropertyValue(reader, "GroupMode", typeof(GroupMode), GroupMode.Expanded);
			this.groupTotals = (GroupTotals)JanusLayoutReader.GetPropertyValue(reader, "GroupTotals", typeof(GroupTotals), GroupTotals.Never);
			this.multipleSelect = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "MultipleSelect", typeof(InheritableBoolean), InheritableBoolean.False);
			this.hideSelection = (HideSelection)JanusLayoutReader.GetPropertyValue(reader, "HideSelection", typeof(HideSelection), HideSelection.HideSelection);
			this.inheritColumnAsterisk = (bool)JanusLayoutReader.GetPropertyValue(reader, "InheritColumnAsterisk", typeof(bool), false);
			this.rowHeight = (int)JanusLayoutReader.GetPropertyValue(reader, "RowHeight", typeof(int), 18);
			this.newRowPosition = (NewRowPosition)JanusLayoutReader.GetPropertyValue(reader, "NewRowPosition", typeof(NewRowPosition), NewRowPosition.TopRow);
			this.SetLayoutText((string)JanusLayoutReader.GetPropertyValue(reader, "", typeof(string), ""));
			this.inheritColumnFilterImage = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "InheritColumnFilterImage", typeof(InheritableBoolean), InheritableBoolean.True);
			this.inheritColumnSortIndicator = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "InheritColumnSortIndicator", typeof(InheritableBoolean), InheritableBoolean.False);
			this.selectionMode = (SelectionMode)JanusLayoutReader.GetPropertyValue(reader, "SelectionMode", typeof(SelectionMode), SelectionMode.SingleSelection);
			this.enterKeyFocusColumn = (bool)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyFocusColumn", typeof(bool), true);
			this.callingFormattingRow = (int)JanusLayoutReader.GetPropertyValue(reader, "CallingFormattingRow", typeof(int), 4);
			this.alternateRows = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "AlternateRows", typeof(InheritableBoolean), InheritableBoolean.False);
			this.autoSizeColumns = (bool)JanusLayoutReader.GetPropertyValue(reader, "AutoSizeColumns", typeof(bool), true);
			this.view = (View)JanusLayoutReader.GetPropertyValue(reader, "View", typeof(View), View.TableView);
			this.RecordNavigator = (bool)JanusLayoutReader.GetPropertyValue(reader, "RecordNavigator", typeof(bool), false);
			this.ScrollBars = (ScrollBars)JanusLayoutReader.GetPropertyValue(reader, "ScrollBars", typeof(ScrollBars), ScrollBars.Automatic);
			this.tabKeyBehavior = (TabKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "TabKeyBehavior", typeof(TabKeyBehavior), TabKeyBehavior.ColumnNavigation);
			this.enterKeyBehavior = (EnterKeyBehavior)JanusLayoutReader.GetPropertyValue(reader, "EnterKeyBehavior", typeof(EnterKeyBehavior), EnterKeyBehavior.NextRow);
			this.tabKeyOnLastColumn = (bool)JanusLayoutReader.GetPropertyValue(reader, "TabKeyOnLastColumn", typeof(bool), true);
			this.imageSource = (ImageSource)JanusLayoutReader.GetPropertyValue(reader, "ImageSource", typeof(ImageSource), ImageSource.ExternalImageList);
			this.scrollBackOnInvalidValue = (InheritableBoolean)JanusLayoutReader.GetPropertyValue(reader, "ScrollBackOnInvalidValue", typeof(InheritableBoolean), InheritableBoolean.False);
			this.showHeaders = (bool)JanusLayoutReader.GetPropertyValue(reader, "ShowHeaders", typeof(bool), true);
			this.allowColumnToFilter = (bool)JanusLayoutReader.GetPropertyValue(reader, "AllowColumnToFilter", typeof(bool), false);
			this.cellSelectionMode = (CellSelectionMode)JanusLayoutReader.GetPropertyValue(reader, "CellSelectionMode", typeof(CellSelectionMode), CellSelectionMode.EntireRow);

			// Built-in texts are stored as a nested object rather than a simple value. When the
			// layout contains them, they are deserialized into the existing BuiltInTexts list.
			// When it does not, the list is reset, so texts from a previously loaded layout do not
			// carry over.
			PropertyValue builtInPropertyValue = reader["BuiltInTexts"];
			if (builtInPropertyValue != null)
				builtInPropertyValue.DeserializeObject(this.BuiltInTexts);
			else
				this.builtInText.Reset();

			// Runs only after every field above has been assigned, so it sees the complete
			// restored state. InitComponents calls it too, after creating the grid's collections.
			this.ApplyAux();
		}

		#region Attributes

		/// <summary>
		/// True from BeginInit until EndInit. Other classes can check it to avoid reacting to
		/// property changes while the designer is still setting the grid up.
		/// </summary>
		internal bool InitializingLayout
		{
			get { return this.initializing; }
		}

		#endregion

		#region ISupportInitialize Members
		/// <summary>
		/// Notify the control it's going to be initialized.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			// While this flag is set, SetDataBinding only stores the source and member.
			// OnBindingContextChanged likewise only sets pendingPreserveStructure, so no currency
			// manager is requested before every property is in place.
			this.initializing = true;
		}

		/// <summary>
		/// Notify the control the initialization was completed.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			// The guard makes EndInit a no-op when BeginInit was not called, or when EndInit has
			// already run once.
			if (this.initializing)
			{
				// Cleared before the bind below; otherwise SetDataBinding would take its
				// early-return path and only store the values again.
				this.initializing = false;
				if (this.pendingPreserveStructure)
				{
					this.pendingPreserveStructure = false;
					// forceUpdate is true because the stored source and member already equal the
					// arguments. Without forcing, SetDataBinding would rebind only if no currency
					// manager existed yet.
					this.SetDataBinding(this.dataSource, this.dataMember, true);
				}
				// The collection's current layout is applied only when it differs from
				// startupLayout. LayoutChanged runs only after InitializeGridEX has copied that
				// layout's settings into the grid.
				this.currentLayout = this.layoutCollection.GetCurrent();
				if (this.currentLayout != null && this.currentLayout != this.startupLayout)
				{
					this.currentLayout.InitializeGridEX(this);
					this.LayoutChanged();
				}
				// Sort readiness is checked and LayoutLoad is raised before UpdateStructure, so
				// handlers can still adjust the layout before the structure is rebuilt.
				this.CheckReadyForSort();
				this.OnLayoutLoad(EventArgs.Empty);
				this.UpdateStructure();
			}
		}

		#endregion

		#region Disposing

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Managed resources are released only when disposing is true; the base class is always
			// called afterwards.
			if (disposing)
			{
				this.DisposeTimers();

				if (this.incrementalSearchTimer != null)
				{
					this.incrementalSearchTimer.Dispose();
					this.incrementalSearchTimer = null;

				}
				if (this.fieldChooserControl != null)
				{
					this.fieldChooserControl.Close();
					this.fieldChooserControl = null;
				}

				if (this.wmImage != null) this.wmImage.Dispose();

				if (this.layoutPopupMenu != null)
				{
					((Component)this.layoutPopupMenu).Dispose();
					this.layoutPopupMenu = null;
				}

				// Events is disposed before DataSource is set to null.
				this.calculatedColumnModel.Dispose();
				this.Events.Dispose();
				this.currentRow = null;
				// Goes through the DataSource setter. With a non-null source, the setter takes the
				// rebind path in SetDataBinding: it unhooks the source's Disposed handler, and
				// SetCurrencyManager(null) removes the PositionChanged handler.
				this.DataSource = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Breaks the two-way link between the grid and each helper object. Each helper's GridEX
		/// back-reference is cleared and then the grid's field is dropped. Every step checks for
		/// null first, so calling this method a second time does nothing.
		/// </summary>
		internal void Cleanup()
		{
			if (this.hotSpotsManager != null)
			{
				this.hotSpotsManager.GridEX = null;
				this.hotSpotsManager = null;
			}

			if (this.groupByBoxInfo != null)
			{
				this.groupByBoxInfo.GridEX = null;
				this.groupByBoxInfo = null;
			}

			if (this.filterEditor != null)
			{
				this.filterEditor.GridEX = null;
				this.filterEditor = null;
			}

			if (this.filterRow != null)
			{
				this.filterRow.GridEX = null;
				this.filterRow = null;
			}

			if (this.columnButton != null)
			{
				this.columnButton.GridEX = null;
				this.columnButton = null;
			}
			if (this.headerRow != null)
			{
				this.headerRow.GridEX = null;
				this.headerRow = null;
			}
			if (this.watermark != null)
			{
				this.watermark.GridEX = null;
				this.watermark = null;
			}
			if (this.groupRow != null)
			{
				this.groupRow.GridEX = null;
				this.groupRow = null;
			}
			if (this.indent != null)
			{
				this.indent.GridEX = null;
				this.indent = null;
			}
			if (this.singleValueGroupRow != null)
			{
				this.singleValueGroupRow.GridEX = null;
				this.singleValueGroupRow = null;
			}
			if (this.childTableGroupRow != null)
			{
				this.childTableGroupRow.GridEX = null;
				this.childTableGroupRow = null;
			}
			if (this.tableHeader != null)
			{
				this.tableHeader.GridEX = null;
				this.tableHeader = null;
			}
			if (this.cardCaption != null)
			{
				this.cardCaption.GridEX = null;
				this.cardCaption = null;
			}
			if (this.card != null)
			{
				this.card.GridEX = null;
				this.card = null;
			}
			if (this.boundRow != null)
			{
				this.boundRow.GridEX = null;
				this.boundRow = null;
			}
			if (this.newRecordRow != null)
			{
				this.newRecordRow.GridEX = null;
				this.newRecordRow = null;
			}
			if (this.totalRow != null)
			{
				this.totalRow.GridEX = null;
				this.totalRow = null;
			}
			if (this.singleValueTotalRow != null)
			{
				this.singleValueTotalRow.GridEX = null;
				this.singleValueTotalRow = null;
			}
			if (this.filterRowGroup != null)
			{
				this.filterRowGroup.GridEX = null;
				this.filterRowGroup = null;
			}
		}
		#endregion

		private void SetDefaultValues()
		{
			// Assigned through base, so the base control's Size setter is the one that runs.
			base.Size = new System.Drawing.Size(400, 376);
		}

		/// <summary>
		/// Gets the image corresponding to the specified index.
		/// </summary>
		/// <param name="index">The index of the image to return.</param>
		internal Image GetImage(int index)
		{
			// Delegates to GetImageByIndex, so both routes return the same image for the same
			// index.
			return this.GetImageByIndex(index);
		}

		/// <summary>
		/// Does nothing until both a currency manager and a root table exist. Because of this,
		/// SetDataBinding and RootTableChanged can each call it safely, whichever of the two
		/// happens first.
		/// </summary>
		internal void PrepareLayout()
		{
			if (this.currencyManager != null && this.rootTable != null)
			{
				// The caption area is measured with the root table's caption font.
				if (this.captionAreaInfo != null)
					this.captionAreaInfo.PrepareDisplay(this.RootTable.Caption.FormatStyle.FontInfo);

				// Every table visited by TablesIterator prepares its structure against the same
				// currency manager.
				foreach (GridEXTable table in this.TablesIterator)
					table.PrepareStructure(this.currencyManager);
			}
		}

		/// <summary>
		/// Gets the CurrencyManager that is currently being used by the GridEX control.
		/// </summary>
		protected CurrencyManager CurrencyManager
		{
			// This property, GetCurrencyManager and BoundCurrencyManager all return the same
			// field, which SetCurrencyManager alone assigns.
			get { return this.currencyManager; }
		}

		/// <summary>
		/// Gets the CurrencyManager that is currently being used by the GridEX control.
		/// </summary>
		internal CurrencyManager GetCurrencyManager()
		{
			return this.currencyManager;
		}

		/// <summary>
		/// Gets the CurrencyManager that is currently being used by the GridEX control.
		/// </summary>
		internal CurrencyManager BoundCurrencyManager
		{
			get { return this.currencyManager; }
		}

		/// <summary>
		/// Sets the CurrencyManager that is currently being used by the GridEX control.
		/// </summary>
		/// <param name="cm"></param>
		internal void SetCurrencyManager(CurrencyManager cm)
		{
			// The old manager is unhooked before the field is overwritten, so a manager the grid
			// has left can no longer move the grid's current row. Passing the same manager again
			// unhooks it and then hooks it again, so the handler stays attached exactly once.
			if (this.currencyManager != null)
				this.currencyManager.PositionChanged -= new EventHandler(this.CurrencyManagerPositionChanged);

			this.currencyManager = cm;
			if (this.currencyManager != null)
				this.currencyManager.PositionChanged += new EventHandler(this.CurrencyManagerPositionChanged);

			// The scroll bar stays enabled only while a manager exists; passing null disables it.
			if (this.scrollBar != null)
				this.scrollBar.Enabled = !(this.currencyManager == null);
		}

		/// <summary>
		/// Mirrors the manager's position onto the grid. Nothing happens while inMoveCurrentEdit is
		/// set, while trackPosition is off, or when there is no manager. SetRowCount also calls
		/// this method directly, with a null sender, when rows first arrive.
		/// </summary>
		private void CurrencyManagerPositionChanged(object sender, EventArgs e)
		{
			if (!this.inMoveCurrentEdit && this.trackPosition && this.currencyManager != null)
			{
				// A Position of -1 means the manager has no current item. In that case the grid
				// moves to the new-record row when adding is allowed, and otherwise shows
				// emptyCurrentRow.
				if (this.currencyManager.Position == -1)
				{
					if (this.CanAddNew())
						this.MoveToNewRecord();
					else
						this.Row = this.emptyCurrentRow;
				}
				else
				{
					// The manager's current object is mapped back to a grid row. When no grid row
					// matches it, the grid's current row is left unchanged.
					GridEXRow row = this.GetRow(this.currencyManager.Current);
					if (row != null)
					{
						// Pending edits in that row's table are cancelled before the grid moves to
						// the row the manager selected.
						row.Table.CancelModifiedRows();

						this.SetRow(row.Position);
						this.EndMove();
					}
				}
			}
		}

		/// <summary>
		/// Sets the name of a list in a data source for which the control displays its data.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(""),
		Description("The name of a list in a data source for which the control displays its data."),
		Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))
		]
		public string DataMember
		{
			get { return this.dataMember; }
			set
			{
				// The old member is kept so it can be restored if binding to the new one throws.
				// Any such exception is not passed on to the caller.
				string oMember = this.dataMember;
				try
				{
					this.SetDataBinding(this.dataSource, value, false);
					// The current layout mirrors the grid's source and member, so saving that
					// layout records the new binding.
					if (this.currentLayout != null)
					{
						this.currentLayout.DataSource = this.dataSource;
						this.currentLayout.DataMember = this.dataMember;
					}
				}
				catch (Exception)
				{
					this.dataMember = oMember;
				}
			}
		}

		/// <summary>
		/// When a bound component is disposed, the binding is cleared with a forced update. As a
		/// result, the grid releases its currency manager rather than keep reading from the
		/// disposed source.
		/// </summary>
		private void DataSource_Disposed(object sender, EventArgs e)
		{
			this.SetDataBinding(null, string.Empty, true);
		}

		/// <summary>
		/// During initialization, only the values are stored. Otherwise the method rebinds when
		/// forced, when the source changed, or when the member changed. The member comparison
		/// ignores case, so "Orders" and "orders" count as the same member. The initializingAll
		/// flag is set at 453, before the BindingContext lookup, and cleared once the lookup
		/// finishes. A nested call made while it is set rebinds only if the source or member
		/// actually differs.
		/// </summary>
		internal void SetDataBinding(object dataSource, string dataMember, bool forceUpdate)
		{
			if (this.initializing)
			{
				this.dataSource = dataSource;
				this.dataMember = dataMember;
				return;
			}

			bool dataSourceChanged = this.dataSource != dataSource;
			bool changed = string.Compare(this.dataMember, dataMember, true) != 0;

			if (dataSourceChanged)
				if (changed)
					this.initializingAll = false;

			// With no manager yet, every call is treated as forced, so the first bind always
			// builds the structure.
			if (this.currencyManager == null)
				forceUpdate = true;

			if (this.initializingAll)
				forceUpdate = false;

			if (forceUpdate || dataSourceChanged || changed)
			{
				// The Disposed handler is moved from the old source to the new one. The grid then
				// follows disposal only of the source it is currently bound to.
				if (this.dataSource is System.ComponentModel.IComponent)
					((System.ComponentModel.IComponent)this.dataSource).Disposed -= new EventHandler(this.DataSource_Disposed);

				this.dataSource = dataSource;
				this.dataMember = dataMember;

				if (this.dataSource is System.ComponentModel.IComponent)
					((System.ComponentModel.IComponent)this.dataSource).Disposed += new EventHandler(this.DataSource_Disposed);

				this.initializingAll = true;

				CurrencyManager cm = null;
				// Null, DBNull and a missing BindingContext all leave cm null; the grid then ends
				// up unbound.
				if (dataSource != null && this.BindingContext != null && dataSource != System.Convert.DBNull)
				{
					try
					{
						// The indexer returns a BindingManagerBase. A source that yields a
						// PropertyManager fails this cast and goes to the catch block. In design
						// mode the error is shown as a message; at run time it is thrown to the
						// caller.
						cm = (CurrencyManager)this.BindingContext[dataSource, dataMember];
						this.CancelCurrentEdit();
						this.initializingAll = false;
					}
					catch (Exception e)
					{
						this.initializingAll = false;
						if (DesignMode)
						{
							this.ShowInitializingMessage(new Exception("Error initializing GridEX data source" + "\n" + e.Message, e), true);							
						}
						else
							throw e;
					}
				}
				else
					this.initializingAll = false;

				// SetCurrencyManager must run before PrepareLayout, because PrepareLayout reads
				// the manager field. The tables are rebuilt only when the manager really changed
				// or the call was forced.
				if (this.currencyManager != cm || forceUpdate)
				{
					this.SetCurrencyManager(cm);
					this.PrepareLayout();

					this.UpdateStructure();
				}
				this.InvalidateGridEX();
			}
		}

		/// <summary>
		/// A new BindingContext can yield a different manager for the same source. During
		/// initialization the rebind is deferred to EndInit through pendingPreserveStructure.
		/// Otherwise the call is unforced: with the source, member and an existing manager all
		/// unchanged, it changes nothing.
		/// </summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if (this.initializing)
			{
				this.pendingPreserveStructure = true;
			}
			else
			{
				this.SetDataBinding(this.dataSource, this.dataMember, false);
			}
			this.InvalidateGridEX();
		}

		/// <summary>
		/// Returns the count last stored by SetRowCount.
		/// </summary>
		internal int GetRowCount()
		{
			return this.rowCount;
		}

		/// <summary>
		/// Negative counts are rejected. An unchanged count returns at once, so repeated calls with
		/// the same value neither raise RowCountChanged nor repaint.
		/// </summary>
		internal void SetRowCount(int rowCount)
		{
			if (rowCount < 0)
				throw new ArgumentOutOfRangeException();

			if (rowCount != this.rowCount)
			{
				// Records whether the grid had no current row before this update. For example,
				// going from 0 to 5 rows with no current row moves rowIndex from -1 to 0 and then
				// runs the position handler. That handler selects the row matching the manager's
				// current item.
				bool firstTime = false;
				if (this.currentRow == null)
					firstTime = true;

				this.rowCount = rowCount;
				if (this.rowCount > 0 && this.rowIndex < 0)
					this.rowIndex = 0;

				if (firstTime && !this.checkingInitializingCM)
					this.CurrencyManagerPositionChanged(null, EventArgs.Empty);
				// With no rows, the current row is cleared. The grid then moves to the new-record
				// row if the root table allows adding; otherwise Row is set to -3.
				if (this.rowCount == 0)
				{
					this.SetCurrentRow(null);
					if (this.rootTable != null && this.rootTable.CanAddNew())
						this.MoveToNewRecord();
					else
						this.Row = -3;
				}

				if (this.scrollBar != null)
				{
					// The scroll range comes from the length of rowTable's row list, not from
					// rowCount.
					this.scrollBar.SetRowRange(this.rowTable.GetRowList().GetCount());
					if (this.currentRow != null && this.currentRow.GetRecord() != null && this.currentRow.GetRecord().GetData() != null)
					{
						// While a new record is being added on the new-record row, the scroll
						// position is chosen in order. It is -1 when Row is -1; it is Row when the
						// record itself has position -1; otherwise it is the record's position.
						// The scroll bar is also flagged as being on the new record.
						if (this.currentRow.Table.IsAddingNew() && this.currentRow.RowType == RowType.NewRecord)
						{
							if (this.Row == -1)
								this.scrollBar.SetPosition(-1);
							else if (this.currentRow.GetRecord().GetPosition() == -1)
								this.scrollBar.SetPosition(this.Row);
							else
								this.scrollBar.SetPosition(this.currentRow.GetRecord().GetPosition());
							this.scrollBar.SetOnNewRecord(true);
						}
						else
						{
							this.scrollBar.SetOnNewRecord(false);
							this.scrollBar.SetPosition(this.currentRow.GetRecord().GetPosition());
						}
					}
					else
						this.scrollBar.SetPosition(-1);
				}
				this.OnRowCountChanged(EventArgs.Empty);
				this.InvalidateGridEX();
			}
		}

		/// <summary>
		/// Gets/sets the source of data for the GridEX control.
		/// </summary>
		[
		Category("Data"),
		DefaultValue(null),
		Description("The source of data for the GridEX control."),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public object DataSource
		{
			get { return this.dataSource; }
			set
			{
				// The setter does not force a rebind, so assigning the same source again does
				// nothing. After setting null, DataMember becomes empty, and the layout receives
				// that empty member.
				this.SetDataBinding(value, this.dataMember, false);
				if (this.dataSource == null)
					this.dataMember = string.Empty;
				if (this.currentLayout != null)
				{
					this.currentLayout.DataSource = this.dataSource;
					this.currentLayout.DataMember = this.dataMember;
				}
			}
		}

		/// <summary>
		/// Sets the data source and the data member the control displays its data for.
		/// </summary>
		/// <param name="dataSource">The source of data.</param>
		/// <param name="dataMember">The name of a list in the data source.</param>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			// Always forced, so calling it with the current source and member still rebuilds the
			// manager and the structure.
			this.SetDataBinding(dataSource, dataMember, true);
			this.InvalidateGridEX();
		}

		/// <summary>
		/// Removes the structure of tables from the control.
		/// </summary>
		public void ClearStructure()
		{
			// Detaching the root goes through RootTableChanged, which also resets the scroll
			// position and refreshes the field chooser.
			this.SetRootTable(null);
		}

		/// <summary>
		/// Creates the structure of tables from the data source.
		/// </summary>
		public void RetrieveStructure()
		{
			this.RetrieveStructure(false);
		}

		/// <summary>
		/// Creates the structure of tables from the data source.
		/// </summary>
		/// <param name="retrieveChildTables">Whether the child tables are created too.</param>
		public void RetrieveStructure(bool retrieveChildTables)
		{
			// When no manager exists, one is taken from a new, separate BindingContext rather than
			// the control's own. Any failure there is ignored, and the existing structure is then
			// left as it is.
			JNSDG structureBuilder = new JNSDG(this);
			if (this.currencyManager == null)
			{
				try
				{
					BindingContext context = new BindingContext();
					this.SetCurrencyManager((CurrencyManager)context[this.dataSource, this.dataMember]);
				}
				catch
				{
				}
			}
			if (this.currencyManager != null)
			{
				CurrencyManager cm = this.currencyManager;
				// The old root is cleared first, releasing its hidden flag and grid link.
				// BuildTable then runs, and its result becomes the new root, so RootTableChanged
				// runs twice.
				this.SetRootTable(null);
				this.SetRootTable(structureBuilder.BuildTable(cm, retrieveChildTables));
			}
			// This only ever turns the flag on: once more than one table exists, for example when
			// child tables were retrieved.
			if (!this.inheritColumnAsterisk)
				this.inheritColumnAsterisk = this.TablesIterator.Count > 1;
		}

		/// <summary>
		/// Creates the collections and helpers the grid owns, each given a reference to this grid.
		/// ApplyAux runs last, after UpdateKeys.
		/// </summary>
		private void InitComponents()
		{
			this.builtInText = new GridEXBuiltInTextList(this);
			this.builtInTextItems = new ArrayList();
			this.styleCtrl = new ControlStyle(this);
			this.selectedItems = new GridEXSelectedItemCollection(this);
			this.rowTable = new Janus.Windows.GridEX.Internal.JNSAX(this, this.DesignMode);
			this.calculatedColumnModel = new JNSDE(this);
			this.UpdateMapBounds();
			this.formatStyles = new GridEXFormatStyleCollection(this);
			this.dropDowns = new GridEXDropDownCollection(this);
			this.layoutCollection = new GridEXLayoutCollection(this);
			this.wmImage = new GridEXWatermarkImage(this);
			this.UpdateKeys();
			this.ApplyAux();
		}

		/// <summary>
		/// Gets/sets the GridEXTable object that will be used as a root for the rows displayed in the grid.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridEXTable RootTable
		{
			get
			{
				// Backed by the same field that SetRootTable assigns; the setter adds no other
				// logic.
				return this.rootTable;
			}
			set
			{
				this.SetRootTable(value);
			}
		}

		/// <summary>
		/// A table already attached to a grid is accepted only if it is a child table of this very
		/// grid. A table belonging to another grid, or a non-child table that is already attached,
		/// throws InvalidOperationException. Assigning the current root again changes nothing.
		/// </summary>
		internal void SetRootTable(GridEXTable table)
		{
			if (table != null && table.GridEX != null)
			{
				if (!table.IsChildTable || table.GridEX != this)
					throw new InvalidOperationException();
			}
			if (table != this.rootTable)
			{
				if (this.rootTable != null)
				{
					// The outgoing root has its hidden flag cleared and its grid link removed. The
					// incoming root gets the opposite treatment, so only one table is root at a
					// time.
					this.rootTable.SetHidden(false);
					this.rootTable.SetGridEX(null);
				}
				this.rootTable = table;
				if (this.rootTable != null)
				{
					this.rootTable.SetHidden(true);
					this.rootTable.SetGridEX(this);
				}
				this.RootTableChanged();
				this.InvalidateGridEX();
			}
		}

		/// <summary>
		/// Recomputes bounds, prepares and rebuilds the structure, then resets firstRow and
		/// visibleRows to 0. The new table therefore starts scrolled to the top. An open field
		/// chooser is shown again so it lists the new table's columns. The OnRootTableChanged hook
		/// runs last, after the grid has been invalidated.
		/// </summary>
		internal void RootTableChanged()
		{
			this.UpdateMapBounds();
			this.PrepareLayout();
			this.UpdateStructure();
			this.firstRow = 0;
			this.visibleRows = 0;

			if (this.fieldChooserControl != null) this.ShowFieldChooser();
			
			this.InvalidateGridEX();
			this.OnRootTableChanged();
		}

		/// <summary>
		/// This method is called when the root table changes.
		/// </summary>
		protected internal virtual void OnRootTableChanged()
		{

		}

		/// <summary>
		/// Gets the collection of GridEXFormatStyle objects used in the GridEX control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Category("Appearance"),
		Description("The collection of GridEXFormatStyle objects used in the GridEX control.")]
		public GridEXFormatStyleCollection FormatStyles
		{
			get
			{
				return this.formatStyles;
			}
			set
			{
				// Null is rejected. The old collection is detached before the replacement is
				// linked to this grid, so only the assigned collection refers back to the grid.
				if (value == null)
					throw new ArgumentNullException();
				this.formatStyles.GridEX = null;
				this.formatStyles = value;
				this.formatStyles.GridEX = this;
			}
		}
	}
	#endregion
}
