/*
 * Binds the grid to its data and keeps the displayed records, the current row, saved layouts and
 * painting in step with that binding. Setting DataSource or DataMember goes through
 * internalSetData, which gets a CurrencyManager from the binding context and passes it to
 * setDataSource. UpdateRecords and RepaintControl then rebuild the rows, pick the current row and
 * react to row-count changes. Layouts are read and written through layout readers and writers, and
 * loading a layout always rebinds to data afterwards. Painting goes through OnPaint and a cache
 * (GridEX.Paint.cs paints the buffer). Shared flags such as initializing,
 * isOverPainting, needPaintCache and suspendUpdateUI decide which of these steps may run at a
 * given moment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using Janus.Windows.GridEX.Internal;
using Janus.Data;
using Janus.Windows.Common;
using Janus.Windows.Common.Layouts;
using Janus.Windows.GridEX.Data;
using Janus.Windows.GridEX.Design;
using System.Collections;

namespace Janus.Windows.GridEX
{
   /// <summary>
   /// The GridEX control presents tabular data in a grid, and allows users to change the column layout,
   /// sort and group the records.
   /// </summary>
   public partial class GridEX : ScrollableBase, ISupportInitialize, IFormatStyleOwner, IJanusXmlLayoutsSupport, ITextBoxOwner, IGridEXHost, IJanusContainer, ISupportFilterEditor, IPersistComponentSettings, IDropListOwner
   {
      /// <summary>
      /// Takes one of two paths. If the table's root list is no longer the list manager's list, it
      /// wraps the manager in a new bindable list, rebuilds the records and repaints. Otherwise, if
      /// the current row is the new-record row and no escape after a failed container update is in
      /// progress, it cancels that row's edit and re-enters the new-record row.
      /// </summary>
      private void reinitRootList()
      {
         if (dataSourceManager.RootList != currencyManager.List)
         {
            dataSourceManager.BindableRootList = new CurrencyManagerBindableList(currencyManager);
            UpdateRecords();
            RepaintControl();
            return;
         }

         if (currentGridEXRow != null && currentGridEXRow.RowType == RowType.NewRecord && !isEscapeAfterInvalidUpdateContainer)
         {
            // The column is read before CancelEdit and MoveToNewRecord, which may change it. It is
            // kept in saveRestoreColumnOrdinal, which UpdateRecords resets to null.
            GridEXColumn oldColumn = CurrentColumn;
            currentGridEXRow.CancelEdit();
            MoveToNewRecord();
            saveRestoreColumnOrdinal = oldColumn;
         }
      }

      #region Data Binding members

      /// <summary>
      /// Gets or sets the name of a list or a path to a list in a data source for which the control displays its data.
      /// </summary>
      [DefaultValue("")]
      [Category("Data")]
      [Description("The name of a list in a data source for which the control displays its data.")]
      [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
      public string DataMember
      {
         get { return dataMm; }
         set
         {
            // Only a non-empty member is rejected in Unbound mode, so a null or empty member can
            // still be assigned to clear the binding.
            if (value != null
                && value.Length > 0
                && BoundMode == BoundMode.Unbound)
            {
               throw new InvalidOperationException("Cannot set a DataMember or DataSource when BoundMode is Unbound.");
            }

            // If binding throws, the previous member name is put back and the exception does not
            // leave the setter. In that case the current layout is not updated.
            string oldDataMm = dataMm;
            try
            {
               internalSetData(dataSource, value, false);
               // Copies the new binding into the current layout so the layout records the same
               // source and member as the grid.
               if (currentLayout != null)
               {
                  currentLayout.DataSourceV = dataSource;
                  currentLayout.DataMemberV = dataMm;
               }
            }
            catch (Exception)
            {
               dataMm = oldDataMm;
            }
         }
      }

      /// <summary>
      /// Attached by the DataSource setter to a data source that is an IComponent. When that
      /// component is disposed, any pending edit is cancelled and the grid is unbound.
      /// </summary>
      private void GridEX_Disposed(object sender, EventArgs e)
      {
         CancelCurrentEdit();
         internalSetData(null, string.Empty, true);
      }

      /// <summary>
      /// Because &amp;&amp; binds tighter than ||, binding is skipped whenever the binding context
      /// is null, or while a layout is initializing and no controller reinit is under way. In those
      /// cases only the source and member are stored. Otherwise it commits or cancels the pending
      /// edit, then binds. In Normal mode it binds to the manager for obj and dataMember. In any
      /// other mode it binds to the manager for the table's root list.
      /// </summary>
      internal void internalSetData(object obj, string dataMember, bool resetList)
      {
         if (initializing && !isReinitController || bindingCtx == null)
         {
            dataSource = obj;
            dataMm = dataMember;
            return;
         }

         // Sample rows are used only while the control is hosted in a designer.
         dataSourceManager.UseSampleRows = this.DesignMode;

         if (filterConditionList != null)
         {
            ((IDropListOwner) this).OnDropListHide(true);
         }

         // Tries to commit a pending edit first. If the commit fails, the edit is cancelled so it
         // does not carry over to the new binding.
         if (!UpdateData())
         {
            CancelCurrentEdit();
         }

         if (BoundMode == BoundMode.Bound)
         {
            dataSource = obj;
            dataMm = dataMember;
            if (obj == null)
            {
               BoundCurrencyManager = null;
            }
            else
            {
               System.Windows.Forms.CurrencyManager listManager = null;

               try
               {
                  // The indexer throws for a member the source does not have. The cast also fails
                  // when the context returns a PropertyManager, which happens for a source that is
                  // not a list.
                  listManager = (CurrencyManager) bindingCtx[obj, dataMember];
               }
               catch
               {
                  // Falls back one step at a time. For example, source ds with member "Bad"
                  // retries as (ds, ""). If that also fails, it retries as (null, ""), which takes
                  // the obj == null path and cannot throw here. The return skips the design-mode
                  // expansion, because the nested call has already done it.
                  if (dataMember == string.Empty)
                  {
                     SetDataBinding(null, string.Empty);
                  }
                  else
                  {
                     SetDataBinding(obj, string.Empty);
                  }

                  return;
               }
               BoundCurrencyManager = listManager;
            }
         }
         else
         {
            // In this mode obj and dataMember are not stored. The grid binds to the currency
            // manager of whatever list the table exposes as its root.
            BoundCurrencyManager = (CurrencyManager) bindingCtx[dataSourceManager.RootList];
         }

         if (DesignMode)
         {
            ExpandRecords();
         }
      }

      /// <summary>
      /// Assigning a different context rebinds to the stored source and member, or unbinds if the
      /// context is null. The same context is then passed to every drop-down. Assigning the same
      /// context does nothing.
      /// </summary>
      internal BindingContext GridEXBindingContext_fortest
      {
         get { return bindingCtx; }
         set
         {
            if (bindingCtx != value)
            {
               bindingCtx = value;
               if (bindingCtx == null)
               {
                  BoundCurrencyManager = null;
               }
               else
               {
                  internalSetData(dataSource, dataMm, true);
               }

               foreach (GridEXDropDown dd in gridEXDropDownCollection)
               {
                  dd.GridEXBindingContext_fortest = bindingCtx;
               }
            }
         }
      }

      protected override void OnBindingContextChanged(EventArgs e)
      {
         base.OnBindingContextChanged(e);
         // Keeps the internal context equal to the control's BindingContext, for example when the
         // control is added to a form that supplies one.
         GridEXBindingContext_fortest = BindingContext;
      }

      /// <summary>
      /// Runs from RepaintControl outside painting and reacts only when RowCount differs from
      /// oldRowCount. If the row list (aR()) is missing or suspended, it returns before updating
      /// oldRowCount, so the same change is detected again on a later repaint.
      /// </summary>
      private void checkCurrentRecordWhenRowCountChange()
      {
         if (RowCount != oldRowCount)
         {
            if (aR() == null || aR().IsIndexSuspend)
            {
               return;
            }

            oldRowCount = RowCount;
            if (oldRowCount > 0 && firstRowIndex < 0)
            {
               firstRowIndex = 0;
            }

            // When the grid becomes empty, it moves to the new-record row if the root table has
            // one. Otherwise it sets Row to -3, the same value UpdateRecords uses when there are
            // no records.
            if (oldRowCount == 0)
            {
               if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew())
               {
                  MoveToNewRecord();
               }
               else
               {
                  Row = -3;
               }
            }

            if (recordNavigatorControl != null)
            {
               recordNavigatorControl.ItemCount = RecordCount;
            }

            OnRowCountChanged(EventArgs.Empty);

            // RepaintControl calls back into this method. The recursion stops because oldRowCount
            // already equals RowCount at this point.
            RepaintControl();
         }
      }

      /// <summary>
      /// Gets or sets a data source for which the GridEX control displays data.
      /// </summary>
      [Category("Data")]
      [DefaultValue(null)]
      [AttributeProvider(typeof(IListSource))]
      [RefreshProperties(RefreshProperties.Repaint)]
      [Description("The source of data for the GridEX control.")]
      [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
      public object DataSource
      {
         get { return dataSource; }
         set
         {
            // Any non-null source is rejected in Unbound mode, while null is still accepted.
            if (value != null && BoundMode == BoundMode.Unbound)
            {
               throw new InvalidOperationException("Cannot set a DataMember or DataSource when BoundMode is Unbound.");
            }
            // Assigning the same reference does nothing, so nothing is rebound or unsubscribed.
            if (dataSource != value)
            {
               // The Disposed handler is moved from the old source to the new one, so only the
               // current source can unbind the grid when it is disposed.
               if (dataSource is IComponent)
               {
                  ((IComponent) dataSource).Disposed -= new EventHandler(GridEX_Disposed);
               }
               // Clearing the source also clears the member, so a source assigned later is not
               // looked up with a stale member name.
               if (value == null)
               {
                  dataMm = string.Empty;
               }
               internalSetData(value, dataMm, false);
               if (dataSource is IComponent)
               {
                  ((IComponent) dataSource).Disposed += new EventHandler(GridEX_Disposed);
               }
               if (currentLayout != null)
               {
                  currentLayout.DataSourceV = dataSource;
                  currentLayout.DataMemberV = dataMm;
               }
            }
         }
      }

      /// <summary>
      /// Resets the data binding.
      /// </summary>
      /// <param name="dataSource">Source of data</param>
      /// <param name="dataMember">Member of data</param>
      public void SetDataBinding(object dataSource, string dataMember)
      {
         // Sets source and member in one binding pass. Setting DataSource and then DataMember
         // binds twice. Unlike those setters, this does not write the binding into the current
         // layout.
         internalSetData(dataSource, dataMember, true);
         RepaintControl();
      }

      /// <summary>
      /// Clears the structure by removing the columns and groups of the RootTable.
      /// </summary>
      public void ClearStructure()
      {
         // Passing true means dimensions are recalculated and RootTableChanged is raised.
         setRootTable(null, true);
      }

      /// <summary>
      /// Retrieves structure from the DataSource. It checks the BoundMode property of the control and the DataSourceSchema of the RootTable. 
      /// </summary>
      public void RetrieveStructure()
      {
         RetrieveStructure(false);
      }

      /// <summary>
      /// Retrieves structure from the DataSource. It checks the BoundMode property of the control and the DataSourceSchema of the RootTable. 
      /// </summary>
      public void RetrieveStructure(bool retrieveChildTables)
      {
         // Returns silently in Unbound mode. isReinitController is set while the binding context
         // is created, so internalSetData binds even during layout initialization. A new
         // BindingContext is created only when none exists, for example before the control is
         // placed on a form.
         if (BoundMode == BoundMode.Unbound)
         {
            return;
         }

         isReinitController = true;
         if (bindingCtx == null)
         {
            GridEXBindingContext_fortest = new BindingContext();
         }
         isReinitController = false;
         // The old root table is removed without an event. The single RootTableChanged is raised
         // afterwards, either by resetRootTable(true) or directly when no root table was created.
         setRootTable(null, false);
         isCreatingStructure = true;
         dataSourceManager.CreateTableStructure(retrieveChildTables);
         isCreatingStructure = false;
         if (RootTable != null)
         {
            RootTable._SetGridEX(this);
            resetRootTable(true);
         }
         else
         {
            OnRootTableChanged(EventArgs.Empty);
         }
      }

      #endregion Data Binding members

      private void init()
      {
         // Every helper receives this control as its owner, so they must be created before any
         // property that reaches them is used.
         rowMap = new GridEXRowMap(this);
         dataSourceManager = new Janus.Windows.GridEX.Data.GridEXDataSourceManager(this);
         // The grid's tables: none until a root table is set.
         tablesValue = CreateTableCollection((GridEXTable)null);
         builtInTextList = new GridEXBuiltInTextList(this);
         formatedImages = new ArrayList();
         controlStyle = new ControlStyle(this);
         editorsControlStyle = new ControlStyle(this);
         CreatePredefinedStyles();
         // The grid's background is the window colour its layout writer leaves out.
         this.BackColor = SystemColors.Window;
         // The container of the cell editors, shown over the cell being edited.
         yb = new Janus.Windows.GridEX.EditControls.CellEditorContainer();
         this.Controls.Add(yb);
         // The record navigator shows at the start of the horizontal scroll bar while RecordNavigator is set.
         SetRecordNavigator(new Janus.Windows.GridEX.EditControls.RecordNavigator(controlStyle));
         SetRecordNavigatorText(builtInTextList[GridEXBuiltInText.RecordNavigator]);
         selectedItems = new GridEXSelectedItemCollection(this);
         formatStyles = new GridEXFormatStyleCollection(this);
         gridEXDropDownCollection = new GridEXDropDownCollection(this);
         myGridEXLayoutCollection = new GridEXLayoutCollection(this);
         watermarkImage = new GridEXWatermarkImage(this);
      }

      #region RootTable

      /// <summary>
      /// The root table object of the GridEX.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public GridEXTable RootTable
      {
         get { return (GridEXTable) dataSourceManager.RootTable; }
         set { setRootTable(value, true); }
      }

      /// <summary>
      /// The old table's GridEX back-reference is cleared before the new table is attached, so a
      /// table points only to the grid that currently holds it. resetRootTable runs even when the
      /// same table is assigned again, which refreshes records and sizes.
      /// </summary>
      internal void setRootTable(GridEXTable value, bool calculateDimensions)
      {
         if (dataSourceManager.RootTable != value)
         {
            if (RootTable != null)
            {
               RootTable._SetGridEX(null);
            }
            dataSourceManager.RootTable = value;
            if (value != null)
            {
               value._SetGridEX(this);
            }
         }
         resetRootTable(calculateDimensions);
      }

      /// <summary>
      /// Rebuilds the records and the table list, then recalculates sizes and scrolls back
      /// to the origin. An existing field chooser is shown only in table view and hidden in the
      /// other views. fireCalculateDimensions only controls whether RootTableChanged is raised.
      /// </summary>
      internal void resetRootTable(bool fireCalculateDimensions)
      {
         UpdateRecords();
         // The grid's table list (the root table and its child tables, ResetTables()) is rebuilt with the layout.
         ResetTables();
         horizontalScrollOffset = 0;
         verticalDisplacement = 0;
         if (fieldChooser != null)
         {
            if (viewMode == View.TableView)
            {
               ShowFieldChooser();
            }
            else
            {
               HideFieldChooser();
            }
         }

         if (fireCalculateDimensions)
         {
            OnRootTableChanged(EventArgs.Empty);
         }
      }

      #endregion RootTable

      #region Design Time Properties

      #region CurrentFormatStyles

      /// <summary>
      /// The FormatStayle collection of the GridEX control.
      /// </summary>
      [Category("Appearance")]
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [Description("The collection of GridEXFormatStyle objects used in the GridEX control.")]
      public GridEXFormatStyleCollection FormatStyles
      {
         get { return formatStyles; }
         set
         {
            // Null throws. The old collection's GridEX reference is cleared before the new
            // collection is attached to this grid.
            if (value == null)
            {
               throw new System.ArgumentNullException();
            }

            formatStyles.GridEX = null;
            formatStyles = value;
            formatStyles.GridEX = this;
         }
      }

      #endregion Appearance

      /// <summary>
      /// Resets some properties that you can change at design time to their
      ///  default values.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void Reset()
      {
         // Reads layout settings from a new, empty reader and then unbinds the data, which also
         // repaints.
         JanusLayoutReader reader = new JanusLayoutReader();
         ReadXmlLayout(reader, PersistenceMode.All);
         SetDataBinding(null, string.Empty);
         RepaintControl();
      }

      [Browsable(false)]
      [DefaultValue(null)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public GridEXLayout CurrentLayout
      {
         get { return currentLayout; }
         // Rejects a layout owned by another grid, or one that is not in the Layouts collection. A
         // pending edit that cannot be committed has DataChanged cleared, so it does not block the
         // switch. CurrentLayoutChanging can cancel before any state changes. During layout
         // initialization the new layout is stored but not applied.
         set
         {
            if (value != null && value.GridEX != this)
            {
               throw new InvalidOperationException("Cannot set a GridEXLayout associated with another GridEX Control. Use GridEXLayout.CopyFrom method.");
            }

            if (value != null && !value.IsExternalLayout)
            {
               throw new InvalidOperationException("Cannot set a current layout a GridEXLayout object created in code. You can use LoadLayout(GridEXLayout) to load the layout data.");
            }

            if (!UpdateData())
            {
               DataChanged = false;
            }
            if (currentLayout != value)
            {
               CancelEventArgs e = new CancelEventArgs(false);
               OnCurrentLayoutChanging(e);
               if (e.Cancel)
               {
                  return;
               }

               if (currentLayout != null)
               {
                  // The outgoing layout is detached and its LayoutChanged flag cleared before the
                  // new layout becomes current.
                  currentLayout.GridEXControl = null;
                  currentLayout.LayoutChanged = false;
               }
               currentLayout = value;
               if (currentLayout != null)
               {
                  currentLayout.GridEXControl = this;
               }

               if (initializing)
               {
                  return;
               }

               applyCurrentLayout();
            }
         }
      }

      /// <summary>
      /// Clears the current row painter and records the applied layout. Without a connected layout,
      /// the grid is unbound and reset from an empty reader with all parts. With a connected layout
      /// that has an empty layout string, the grid binds to that layout's data and is reset the
      /// same way. Otherwise it binds to the current layout's own source and member, then
      /// deserializes the "GridEX" entry into this control. Binding always happens before the
      /// settings are read.
      /// </summary>
      private void applyCurrentLayout()
      {
         currentGridEXRow = null;
         lastAppliedLayout = currentLayout;
         GridEXLayout layout = null;
         if (currentLayout != null)
         {
            layout = currentLayout.ConnectedLayout;
         }

         if (layout == null || string.IsNullOrEmpty(layout.LayoutString))
         {
            if (layout == null)
            {
               internalSetData(null, string.Empty, true);
            }
            else
            {
               internalSetData(layout.DataSource, layout.DataMember, true);
            }

            ReadXmlLayout(new JanusLayoutReader(), PersistenceMode.All);
         }
         else
         {
            internalSetData(currentLayout.DataSource, currentLayout.DataMember, true);
            JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
            PropertyValue propertyValue = reader["GridEX"];
            if (propertyValue != null)
            {
               propertyValue.DeserializeObject(this);
            }
         }

         if (!initializing)
         {
            OnCurrentLayoutChanged(EventArgs.Empty);
         }
      }

      /// <summary>
      /// Loads a GridEXLayout object containing the layout of the control.
      /// </summary>
      /// <param name="layout"></param>
      public void LoadLayout(GridEXLayout layout)
      {
         // A null layout and an empty layout string both throw ArgumentNullException. The pending
         // edit is committed or discarded before the external-layout check, so it happens even
         // when that check then throws.
         if (layout == null || string.IsNullOrEmpty(layout.LayoutString))
         {
            throw new System.ArgumentNullException();
         }

         if (!UpdateData())
         {
            DataChanged = false;
         }

         if (!layout.IsExternalLayout)
         {
            throw new InvalidOperationException("Cannot load a GridEXLayout that was not loaded in GridEX Layouts collection. Try to use GridEX.CurrentLayout property to set a layout programmatically.");
         }

         layout = layout.ConnectedLayout;

         JanusLayoutReader reader = JanusLayoutReader.FromLayout(layout);
         PropertyValue value = reader["GridEX"];
         if (value != null)
         {
            currentGridEXRow = null;
            // A drop-down deserializes every saved property into itself. The grid reads only the
            // parts named by the layout's LayoutType, so parts the layout does not persist keep
            // their current values.
            if (this is GridEXDropDown)
            {
               value.DeserializeObject(this);
            }
            else
            {
               ReadXmlLayout(value.GetLayoutReader(), layout.LayoutType);
            }

            // Rebinds to the grid's current source and member rather than the layout's.
            // CurrentLayout is not changed.
            internalSetData(dataSource, dataMm, true);
            RepaintControl();
         }
      }

      /// <summary>
      /// Finds a GridEXLayout in the Layouts collection.
      /// </summary>
      /// <param name="key">The key of the layout to find.</param>
      /// <returns>A GridEXLayout object, if the key was found otherwise the return value is null.</returns>
      public GridEXLayout FindLayout(string key)
      {
         return findLayout(Layouts, key);
      }

      /// <summary>
      /// Searches depth first, comparing keys case-insensitively with the invariant culture. Each
      /// layout is checked before its children, and the first match wins. For example, key "main"
      /// finds a layout keyed "Main" even when a child layout has the same key.
      /// </summary>
      private GridEXLayout findLayout(GridEXLayoutCollection colection, string key)
      {
         GridEXLayout layout;
         foreach (GridEXLayout item in colection)
         {
            if (string.Compare(item.Key, key, true, CultureInfo.InvariantCulture) == 0)
            {
               return item;
            }

            layout = findLayout(item.ChildLayouts, key);
            if (layout != null)
            {
               return layout;
            }
         }
         return null;
      }

      /// <summary>
      /// The Layouts collection for current GridEX control.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      public GridEXLayoutCollection Layouts
      {
         get { return myGridEXLayoutCollection; }
      }

      #endregion Design Time Properties

      #region GridEXLayout support

      [Browsable(false)]
      [EditorBrowsable(EditorBrowsableState.Advanced)]
      public GridEXLayout DesignTimeLayout
      {
         get
         {
            // A layout is built only when ShouldSerializeDesignTimeLayout reports state that the
            // current layout does not persist. A drop-down saves everything, while the grid saves
            // table structure, drop-downs, format styles and the internal image list. Source and
            // member are cleared, so the design-time layout carries no binding.
            if (ShouldSerializeDesignTimeLayout())
            {
               GridEXLayout layout = new GridEXLayout();
               if (this is GridEXDropDown)
               {
                  layout.LayoutType = PersistenceMode.All;
               }
               else
               {
                  layout.LayoutType = PersistenceMode.TableStructure
                                      | PersistenceMode.DropDowns
                                      | PersistenceMode.FormatStyles
                                      | PersistenceMode.InternalImageList;
               }
               JanusLayoutWriter writer = new JanusLayoutWriter();
               WriteXmlLayout(writer, layout.LayoutType);
               JanusLayoutWriter.StoreInLayout("GridEX", writer, layout);
               layout.DataMember = string.Empty;
               layout.DataSource = null;
               layout.GridEXLayoutWithoutDataSourceDataMember = this;
               return layout;
            }
            return null;
         }
         set
         {
            // The incoming layout is given the same parts as the getter writes. A null layout or
            // one with an empty string is ignored. A non-empty layout goes through LoadLayout,
            // which throws unless it is an external layout.
            if (value != null)
            {
               if (this is GridEXDropDown)
               {
                  value.LayoutType = PersistenceMode.All;
               }
               else
               {
                  value.LayoutType = PersistenceMode.TableStructure
                                     | PersistenceMode.DropDowns
                                     | PersistenceMode.FormatStyles
                                     | PersistenceMode.InternalImageList;
               }
            }

            if (value != null
                && !string.IsNullOrEmpty(value.LayoutString))
            {
               LoadLayout(value);
            }
         }
      }

      /// <summary>
      /// Updates the current layout first, which is a side effect of this query. It returns true
      /// when the root table, format styles or drop-downs exist but the current layout does not
      /// persist that part. For example, a root table with a current layout whose LayoutType is
      /// only FormatStyles has a TableStructure bit of 0, so it returns true. The image list counts
      /// only when there is no current layout.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never)]
      public bool ShouldSerializeDesignTimeLayout()
      {
         if (currentLayout != null)
         {
            currentLayout.Update();
         }

         if (RootTable != null)
         {
            if (currentLayout == null || (currentLayout.LayoutType & PersistenceMode.TableStructure) == 0)
            {
               return true;
            }
         }
         if (formatStyles.Count > 0)
         {
            if (currentLayout == null || (currentLayout.LayoutType & PersistenceMode.FormatStyles) == 0)
            {
               return true;
            }
         }
         if (gridEXDropDownCollection.Count > 0)
         {
            if (currentLayout == null || (currentLayout.LayoutType & PersistenceMode.DropDowns) == 0)
            {
               return true;
            }
         }

         if (currentLayout == null && aam != null && aam.Images.Count > 0)
         {
            return true;
         }

         return false;
      }

      #endregion GridEXLayout support

      internal void UpdateRecords()
      {
         // Does nothing during layout initialization. Otherwise it clears the hot and pressed items
         // of the layout being replaced and the selection, and locks UI updates while the view is
         // refreshed.
         if (initializing)
         {
            return;
         }

         SetHotItem(null);
         HotItem = null;

         suspendUpdateUI = true;
         if (selectedItems != null)
         {
            selectedItems.Clear();
         }

         saveRestoreColumnOrdinal = null;

         // Records whether a current row existed before the refresh. Later branches raise
         // SelectionChanged only when one did, so an already empty grid raises no event.
         bool noCurrentRow = currentGridEXRow == null;
         m(true);

         suspendUpdateUI = false;

         firstRowIndex = 0;

         if (currencyManager != null && currencyManager.Count > 0)
         {
            // CurrencyManager.Current throws at position -1, so the manager is refreshed first.
            if (currencyManager.Position == -1)
            {
               currencyManager.Refresh();
            }
            // Uses the manager's current item as the grid row when it is visible and the row index
            // is not suspended. Otherwise the UI is moved to index 0. If that leaves Row at -3, it
            // falls back to the new-record row, then to -2 if that index is valid, and otherwise
            // only raises SelectionChanged.
            GridEXRow row = GetRow(currencyManager.Current);
            if (row != null && row.IsVisible && !dataSourceManager.RowManager.IsIndexSuspend)
            {
               Row = row.Position;
            }
            else
            {
               SetRowAndSelect(0);

               if (Row == -3)
               {
                  if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew())
                  {
                     MoveToNewRecord();
                  }
                  else if (IsValidRowPosition(-2))
                  {
                     Row = -2;
                  }
                  else if (!noCurrentRow)
                  {
                     OnSelectionChanged(EventArgs.Empty);
                  }
               }
            }
         }
         else if (RootTable != null && RootTable.GetDefaultOrGridEXAllowAddNew())
         {
            MoveToNewRecord();
         }
         else
         {
            Row = -3;
            if (!noCurrentRow && currencyManager != null)
            {
               OnSelectionChanged(EventArgs.Empty);
            }
         }

         RepaintControl();
      }

      /// <summary>
      /// Always invalidates the control. Outside OnPaint it also runs the row-count check and
      /// clears needPaintCache. Inside OnPaint that check is skipped, so Row cannot change during
      /// painting.
      /// </summary>
      internal void RepaintControl()
      {
         Invalidate();
         if (isOverPainting)
         {
            return;
         }

         checkCurrentRecordWhenRowCountChange();

         needPaintCache = false;
      }

      private Rectangle PaintRect
      {
         get { return paintRect; }
         set { paintRect = value; }
      }

      /// <summary>
      /// Indexes at or past the end of formatedImages give null instead of throwing.
      /// </summary>
      private Image getFormatedColumnImage(int column)
      {
         if (column < formatedImages.Count)
         {
            return (Image) formatedImages[column];
         }
         return null;
      }

      protected override void OnResize(EventArgs e)
      {
         base.OnResize(e);
         // Only marks an existing cache for recreation. The next OnPaint rebuilds it, and the
         // first paint creates one anyway.
         if (paintBuffer != null)
         {
            resizeFlag = true;
         }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         // For an empty clip, or a paint that starts while another is running, only the base paint
         // runs, and only when a cached repaint is pending.
         if (e.ClipRectangle.IsEmpty || isOverPainting)
         {
            if (needPaintCache)
            {
               base.OnPaint(e);
               return;
            }
         }

         // isOverPainting makes RepaintControl skip its row-count logic until this paint ends.
         isOverPainting = true;
         // Repaints the invalid area into the buffer when the buffer is not current or does not
         // exist yet. The buffer is recreated when missing or after a resize. With no root table,
         // both scrollbars are turned off.
         if (!afu || paintBuffer == null)
         {
            if (paintBuffer == null || resizeFlag)
            {
               bF();
               resizeFlag = false;
            }

            if (RootTable == null)
            {
               base.ShowHorizontalScrollBar(false);
               base.ShowVerticalScrollBar(false);
            }

            PaintGridEX();
         }
         if (afu && paintBuffer != null)
         {
            paintBuffer.Render(e.Graphics);
         }
         // The expandable cell editor is placed again after each paint, but only while the current
         // cell is visible.
         if (editContainer != null && IsCellVisible(Row, CurrentColumn))
         {
            updateEditControl();
         }

         base.OnPaint(e);
         isOverPainting = false;
      }

      /// <summary>
      /// Left empty so the default background erase does not run. PaintGridExBackground draws the
      /// background instead.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs e)
      {
      }

      /// <summary>
      /// Clips to the stored PaintRect, while the fill uses the paintRect argument. When draw is
      /// false and the background is owner-drawn, DrawGridArea is raised, and a handled event skips
      /// all further drawing. Otherwise it fills with BackColor when drawBackground is true, draws
      /// the background image and then the watermark, and restores the old clip.
      /// </summary>
      internal void PaintGridExBackground(System.Drawing.Graphics gi, Rectangle cr, Rectangle paintRect, bool draw, bool drawBackground)
      {
         Region oldClip = gi.Clip;
         Region region = new Region(PaintRect);
         gi.Clip = region;

         if ((!draw) && ((this.OwnerDrawnAreas & GridEXOwnerDrawnArea.Background) != 0))
         {
            DrawGridAreaEventArgs args = new DrawGridAreaEventArgs(gi, this.ClientRectangle, null, this, GridEXOwnerDrawnArea.Background);
            OnDrawGridArea(args);
            if (args.Handled)
            {
               gi.Clip = oldClip;
               region.Dispose();
               return;
            }
         }

         Brush brush = null;
         if (brush == null)
         {
            brush = new SolidBrush(BackColor);
         }

         if (drawBackground)
         {
            gi.FillRectangle(brush, paintRect);
         }
         brush.Dispose();
         brush = null;

         JNSCK.DrawBackgroundImage(gi, BackgroundImage, backgroundImageDrawMode, cr, paintRect,
                          255, AlphaMode.Opaque);
         if (watermarkImage.Image != null)
         {
            watermarkImage.Draw(gi, ClientRectangle);
         }

         gi.Clip = oldClip;
         oldClip.Dispose();
         region.Dispose();
      }

      /// <summary>
      /// Contains information regarding the properties of a watermark image that is drawn 
      /// in the background of a GridEDT control.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Represents the GridEXWaterImage that oontains the information used to draw a watermark image in the background.")]
      public GridEXWatermarkImage WatermarkImage
      {
         get { return watermarkImage; }
      }

      /// <summary>
      /// The old watermark is cleared before being replaced by a new instance owned by this grid.
      /// </summary>
      private void initWatermarkObject()
      {
         if (watermarkImage != null)
         {
            watermarkImage.DetachGridEX();
         }

         watermarkImage = new GridEXWatermarkImage(this);
      }

      /// <summary>
      /// Sizes are recalculated and the grid repainted before the base handler runs.
      /// </summary>
      protected override void OnClientResize()
      {
         // With ColumnAutoResize on, the columns are fitted again to the new client width.
         if (columnAutoResize && tablesValue != null)
            foreach (GridEXTable table in tablesValue)
               table.needsLayout = true;
         t();
         RepaintControl();
         base.OnClientResize();
      }

      #region View

      /// <summary>
      /// Determines how GridEX control presents the records.  
      /// </summary>
      [DefaultValue(View.TableView)]
      [Category("Appearance")]
      [Description("Determines how GridEX control presents the records.")]
      public View View
      {
         get { return viewMode; }
         set
         {
            // Values outside the View enum throw ArgumentOutOfRangeException.
            if ((!Enum.IsDefined(typeof(View), value)))
            {
               throw new ArgumentOutOfRangeException();
            }

            if (value != viewMode)
            {
               UpdateData();
               // Grouping and the field chooser belong to table view, so leaving it hides the
               // chooser and removes all groups.
               if (value != View.TableView)
               {
                  HideFieldChooser();
                  if (RootTable != null)
                  {
                     RootTable.Groups.Clear();
                  }
               }

               viewMode = value;
               horizontalScrollOffset = 0;
               verticalDisplacement = 0;

               // The root table's layout, with its auto-size widths, is built again for the new view, and
               // scroll offsets restart at 0.
               if (RootTable != null)
               {
                  RootTable.needsLayout = true;
               }

               t();
               RepaintControl();
               // Non-table views show only root-table rows, so a current row from a child table
               // moves to row 0.
               if (viewMode != View.TableView && currentGridEXRow != null && currentGridEXRow.Table != RootTable)
               {
                  Row = 0;
               }

               EnsureVisible();

               AccessibilityNotifyClients(AccessibleEvents.Reorder, -1);
            }
         }
      }

      #endregion View

      #region ScrollPosition

      /// <summary>
      /// Gets or sets the horizontal scroll position. This is a integer value greater or equals to zero.
      /// </summary>
      /// <remarks>When View=View.TableView this property gets or sets the horizontal scroll position.
      /// When View=View.SingleCard this property gets or sets the current record position.</remarks>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public int HorizontalScrollPosition
      {
         get
         {
            // In table view this is the pixel offset. In the other views it is the first row
            // index.
            if (View == View.TableView)
               return horizontalScrollOffset;
            else return FirstRow;
         }
         set
         {
            if (View == View.TableView)
               ScrollHorizontallyTo(value);
            else FirstRow = value;
         }
      }

      /// <summary>
      /// Gets or sets the vertical scroll position. This is a integer value greater or equals to zero.
      /// </summary>
      /// <remarks>When View=View.TableView this property gets or sets the current record position.
      /// When View=View.SingleCard this property gets or sets the vertical scroll position.</remarks>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public int VerticalScrollPosition
      {
         get
         {
            // In table view this is the first row index. In the other views it is the row scroll
            // offset in pixels.
            if (View == View.TableView)
               return FirstRow;
            else return VerticalDisplacement;
         }
         set
         {
            if (View == View.TableView)
               FirstRow = value;
            else SetVerticalScrolling(value);
         }
      }

      /// <summary>
      /// Gets or sets the row at the top of the GridEX.
      /// </summary>
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public int FirstRow
      {
         get { return firstRowIndex; }
         set
         {
            // Clamps the value to the range 0 to RowCount minus 1. With no rows, RowCount minus 1
            // is -1, which becomes 0.
            if (value > RowCount - 1)
            {
               value = RowCount - 1;
            }
            if (value < 0)
            {
               value = 0;
            }
            if (value != firstRowIndex)
            {
               if (View == View.TableView)
               {
                  // Table view first tries an incremental top-row change. Only if that fails does
                  // it set TopIndex and repaint in full.
                  if (!TryFastVerticalScroll(firstRowIndex, value))
                  {
                     TopIndex = value;
                     RepaintControl();
                     Update();
                  }
               }
               else
               {
                  TopIndex = value;
                  RepaintControl();
                  Update();
               }

               OnScroll(EventArgs.Empty);
            }
         }
      }

      private int TopIndex
      {
         get { return firstRowIndex; }
         set
         {
            // Uses the same clamp as FirstRow. Any open cell editor is cancelled before the top
            // row moves.
            if (value > RowCount - 1)
            {
               value = RowCount - 1;
            }
            if (value < 0)
            {
               value = 0;
            }

            if (value != firstRowIndex)
            {
               tryEndEdit(false);
               firstRowIndex = value;
               // In single-card view the top row is the current row. After the UI moves, firstRowIndex
               // is set to whatever Row actually became.
               if (viewMode == View.SingleCard)
               {
                  SetRowAndSelect(firstRowIndex);
                  firstRowIndex = Row;
               }
            }
         }
      }

      #endregion ScrollPosition

      #region Paint Method

      /// <summary>
      /// Converts layout coordinates to client coordinates. Left to right, table view shifts left
      /// by horizontalScrollOffset, and other views shift to the client's left edge and up by verticalDisplacement, but
      /// only when moveScroll is true.
      /// </summary>
      private Rectangle AdjustCalcRectangle(Rectangle parm1, bool moveScroll)
      {
         if (!base.IsRightToLeft())
         {
            if (View == View.TableView)
            {
               if (moveScroll)
               {
                  parm1.Offset(-horizontalScrollOffset, 0);
               }
            }
            else
            {
               if (moveScroll)
               {
                  Rectangle cr = ClientRectangle;
                  parm1.Offset(cr.Left, -verticalDisplacement);
               }
            }
            return parm1;
         }
         if (View == View.TableView)
         {
            parm1.X = parm1.X - ClientRectangle.Left;
            if (moveScroll)
            {
               parm1.Offset(-horizontalScrollOffset, 0);
            }
         }
         else if (moveScroll)
         {
            parm1.Offset(-ClientRectangle.Left, -verticalDisplacement);
         }
         // Right to left, X is mirrored. For example, client right 500, X 20 and width 100 give X
         // 380.
         parm1.X = ClientRectangle.Right - parm1.Left - parm1.Width;
         return parm1;
      }

      /// <summary>
      /// Same conversion without mirroring. In non-table views the offset is applied even when
      /// moveScroll is false.
      /// </summary>
      private Rectangle AdjustCalcRectangleView(Rectangle parm1, bool moveScroll)
      {
         if (View == View.TableView)
         {
            if (moveScroll)
            {
               parm1.Offset(-horizontalScrollOffset, 0);
            }
         }
         else
         {
            parm1.Offset(ClientRectangle.Left, -verticalDisplacement);
         }
         return parm1;
      }

      /// <summary>
      /// Used as the painter's pixels per step in table view only. Card and single-record views use
      /// 1, so a change repaints only in table view.
      /// </summary>
      [DefaultValue(8)]
      public int TableViewHorizontalScrollIncrement
      {
         get { return horizontalScrollIncrement; }
         set 
         { 
            if (value < -1)
            {
               throw new ArgumentOutOfRangeException(); 
            }
            if (horizontalScrollIncrement != value)
            {
               horizontalScrollIncrement = value;
               if (View == View.TableView)
               {
                  RepaintControl();
               }
            }
         }
      }

      #endregion Paint Method
   }
}
