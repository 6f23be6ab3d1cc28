/*
 * Connects a GridEX to its data through CurrencyManager objects: it keeps the root list manager
 * and the row collection, and builds the child lists that belong to a record. CreateChildLists
 * takes one of two paths by record kind. For kind Janusk.a it wraps the grid's root table in a
 * single child list bound to the stored manager. For any other kind it adds one child list per
 * child table of the record's table, in child-table order. In sample-data mode each list is bound
 * instead to a small ArrayList of placeholder objects: three at the root, two per child table.
 */
using System.Collections;
using Janus.Windows.GridEX;
using System.Windows.Forms;
using System.ComponentModel;
namespace Janus.Windows.GridEX.Internal
{
	internal class DataListManager
	{
		private bool useSampleData;
		private GridEX grid;
		private Janusr rows;
		private CurrencyManager listManager;
		internal CurrencyManager GetListManager()
		{
			return this.listManager;
		}
		internal void SetListManager(CurrencyManager A_0)
		{
			this.listManager = A_0;
		}
		internal void ResetRows()
		{
			GridEXTable rootTable = this.grid.RootTable;
			// k() is called on the old row collection before it is replaced, and the new
			// collection is created with this manager as its owner.
			this.rows.k();
			this.rows = new Janusr(this);
			this.rows.aii.b(true);
		}
		internal void CreateChildLists(Janusa8 A_0)
		{
			if (A_0.ab() == Janusk.a)
			{
				if (this.grid.RootTable != null)
				{
					Janusaq janusaq = new Janusaq(this.grid.RootTable, A_0);
					A_0.a(janusaq);
					if (this.useSampleData)
					{
						ArrayList arrayList = new ArrayList();
						arrayList.Add(new object());
						arrayList.Add(new object());
						arrayList.Add(new object());
						BindingContext bindingContext = new BindingContext();
						// A fresh BindingContext gives sample data its own CurrencyManager,
						// separate from any the grid holds.
						CurrencyManager currencyManager = (CurrencyManager)bindingContext[arrayList];
						janusaq.b(currencyManager);
						// In sample mode the root path expands the grid's records and returns
						// early, so the stored listManager is never attached.
						this.grid.ExpandRecords();
						return;
					}
					janusaq.b(this.listManager);
				}
				return;
			}
			GridEXTable gridEXTable = A_0.aw();
			if (gridEXTable.ChildTables.Count > 0)
			{
				for (int i = 0; i < gridEXTable.ChildTables.Count; i++)
				{
					GridEXTable gridEXTable2 = gridEXTable.ChildTables[i];
					if (this.useSampleData)
					{
						ArrayList list = new ArrayList();
						list.Add(new object());
						list.Add(new object());
						BindingContext bindingContext = new BindingContext();
						CurrencyManager currencyManager = (CurrencyManager)bindingContext[list];
						Janusaq janusaq2 = new Janusaq(gridEXTable2, A_0);
						A_0.a(i, janusaq2);
						janusaq2.b(currencyManager);
					}
					else
					{
						// Sources are tried in order: the grid's own lookup, then the table's
						// property descriptor (an IListSource is unwrapped to its list), and
						// finally an empty ArrayList, so every child table still gets a list.
						object obj = null;
						if (this.GetGrid() != null)
						{
							obj = this.GetGrid().a(A_0, gridEXTable2);
						}
						if (obj == null && gridEXTable2.PropertyDescriptor != null)
						{
							obj = gridEXTable2.a(A_0);
							if (obj is IListSource)
							{
								obj = ((IListSource)obj).GetList();
							}
						}
						if (obj == null)
						{
							obj = new ArrayList();
						}
						// The grid's BindingContext is used here, so asking again for the same
						// data source returns the same CurrencyManager the grid already tracks.
						CurrencyManager currencyManager = (CurrencyManager)this.GetGrid().BindingContext[obj];
						Janusaq janusaq3 = new Janusaq(gridEXTable2, A_0);
						A_0.a(i, janusaq3);
						janusaq3.b(currencyManager);
					}
				}
			}
		}
		internal Janusr GetRows()
		{
			return this.rows;
		}
		public GridEX GetGrid()
		{
			return this.grid;
		}
		/// <summary>
		/// Calls k() on the rows if any, then clears the grid and manager references. After this,
		/// ResetRows and CreateChildLists can no longer be used.
		/// </summary>
		internal void Release()
		{
			if (this.rows != null)
			{
				this.rows.k();
				this.rows = null;
			}
			this.grid = null;
			this.listManager = null;
		}
	}
}
