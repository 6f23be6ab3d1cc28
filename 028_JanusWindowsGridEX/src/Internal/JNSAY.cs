/*
 * Supplies the row tree's data for a GridEX. It owns a JNSCA command whose root row is expanded on
 * Reset. LoadChildTables attaches JNSBY child tables with CurrencyManagers to a row. The root row
 * gets RootTable bound to the CurrencyManager given through SetCurrencyManager; other rows get one
 * entry per child table, bound to the list read from that table's Field on the row's data. In
 * design mode, lists of plain new objects are bound instead: three at the root and two per child
 * table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Janus.Windows.GridEX.Internal
{
  //Data source functionality for the expandable hierarchical tree interface
  internal class JNSAY
  {
    private bool designMode;
    private GridEX mGridEX;
    private JNSCA command;
    private CurrencyManager mCurrencyManager;

    internal JNSAY(GridEX owner, bool designMode)
    {
      if (owner == null)
        throw new ArgumentNullException();
      this.designMode = designMode;
      this.mGridEX = owner;
      // The command is created here, so it exists before any Reset or LoadChildTables call.
      this.command = new JNSCA(this);
    }

    internal CurrencyManager GetCurrencyManager()
    {
      return this.mCurrencyManager;
    }

    internal void SetCurrencyManager(CurrencyManager value)
    {
      this.mCurrencyManager = value;
    }

    /// <summary>
    /// Closes the old command before creating a new one, then expands the new root row.
    /// </summary>
    internal void Reset()
    {
      GridEXTable rootTable = this.mGridEX.RootTable;
      this.command.Close();
      this.command = new JNSCA(this);
      this.command.RootRow.Expand(true);
    }

    internal void LoadChildTables(JNSBG row)
    {
      if (row.Type == InternalRowType.Root)
      {
        // Without a root table, no child table is attached.
        if (this.mGridEX.RootTable == null)
          return;
        JNSBY jnsby = new JNSBY(this.mGridEX.RootTable, row);
        row.SetChildTable(jnsby);
        // Design mode binds a fresh BindingContext over a three-item list and calls ExpandRecords.
        // At run time the stored CurrencyManager is used, which is null if SetCurrencyManager was
        // never called.
        if (this.designMode)
        {
          ArrayList arrayList = new ArrayList();
          arrayList.Add(new object());
          arrayList.Add(new object());
          arrayList.Add(new object());
          BindingContext bindingContext = new BindingContext();
          CurrencyManager currencyManager = (CurrencyManager) bindingContext[(object) arrayList];
          jnsby.SetCurrencyManager(currencyManager);
          this.mGridEX.ExpandRecords();
        }
        else
          jnsby.SetCurrencyManager(this.mCurrencyManager);
      }
      else
      {
        GridEXTable table = row.Table;
        // One JNSBY is created per child table and stored at the same index as in ChildTables.
        for (int Index = 0; Index < table.ChildTables.Count; ++Index)
        {
          GridEXTable childTable = table.ChildTables[Index];
          if (this.designMode)
          {
            ArrayList arrayList = new ArrayList();
            arrayList.Add(new object());
            arrayList.Add(new object());
            BindingContext bindingContext = new BindingContext();
            CurrencyManager currencyManager = (CurrencyManager) bindingContext[(object) arrayList];
            JNSBY jnsby = new JNSBY(childTable, row);
            row.SetChildTable(Index, jnsby);
            jnsby.SetCurrencyManager(currencyManager);
          }
          else
          {
            // A null field value becomes an empty list, and an IListSource is unwrapped to its
            // list. The GridEX BindingContext returns the same CurrencyManager for the same list
            // on repeat calls.
            object childRows = childTable.Field.GetValue(row.Data);
            if (childRows == null)
              childRows = new ArrayList();
            if (childRows is IListSource)
              childRows = ((IListSource) childRows).GetList();
            CurrencyManager currencyManager = (CurrencyManager) this.GetGridEX().BindingContext[childRows];
            JNSBY jnsby = new JNSBY(childTable, row);
            row.SetChildTable(Index, jnsby);
            jnsby.SetCurrencyManager(currencyManager);
          }
        }
      }
    }

    internal JNSCA GetCommand()
    {
      return this.command;
    }

    public GridEX GetGridEX()
    {
      return this.mGridEX;
    }

    /// <summary>
    /// After Close, mGridEX and command are null, so Reset and LoadChildTables would dereference
    /// null.
    /// </summary>
    internal void Close()
    {
      if (this.command != null)
      {
        this.command.Close();
        this.command = (JNSCA) null;
      }
      this.mGridEX = (GridEX) null;
      this.mCurrencyManager = (CurrencyManager) null;
    }
  }
}
