/*
 * Connects a GridEX to its root JNSCU header and builds the BRARORA managers for each row, each
 * tied to a CurrencyManager. A root row gets one manager for the root table. Any other row gets
 * one manager per child table, stored at that table's index in the row. At design time the
 * managers are bound to small placeholder lists. Otherwise the root uses the CurrencyManager set
 * through the property, and each child list is found through a chain of fallbacks. Rebuild
 * replaces the root header and reinitializes the root table.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX.Design;

namespace Janus.Windows.GridEX.Internal
{
	internal class TableRoot
	{
		private bool designMode;
		private GridEX owner;
		private JNSCU rootHeader;

		private System.Windows.Forms.CurrencyManager currencyManager;

		internal TableRoot(GridEX owner , bool designMode)
		{
			if(owner == null)
				throw new ArgumentNullException();

			this.designMode = designMode;
			this.owner = owner;
        
			// make the new Header		
			this.rootHeader = new JNSCU(this);
		}       
		#region internal functions
		internal CurrencyManager CurrencyManager
		{
			get{return currencyManager;}
			set{currencyManager = value;}
		}
            
		/// <summary>
		/// Reconstruit les headers
		/// </summary>
		internal void Rebuild()
		{
			GridEXTable root = this.owner.RootTable;

			// The old header is disposed and the root table cleaned up first. Initialize runs only
			// after the new header exists and its aqc.Modified flag is set.
			this.rootHeader.Dispose ();

			if(root != null)
				root.CleanUp();

			this.rootHeader = new JNSCU (this);
			this.rootHeader.aqc.Modified = true;

			if(root != null)
				root.Initialize();
		}

		/// <summary>
		/// Builds a new rowmanager
		/// </summary>
		/// <param name="parentRow"></param>
		internal void CreateChildManagers(JNSBF parentRow )
		{
			if (parentRow.RowType == InternalRowType.Root)
			{
				if (this.owner.RootTable != null)
				{
					BRARORA child = new BRARORA (this.owner.RootTable , parentRow );
					parentRow.a(child);
					

					if(this.designMode == true)
					{                        
						// A three-item list of plain objects backs the design-time root through a
						// new BindingContext that is separate from the grid's own.
						System.Collections.ArrayList dummy = new System.Collections.ArrayList ();
						dummy.Add(new object () );
						dummy.Add(new object () );
						dummy.Add(new object () );
                        
						CurrencyManager cm;

						cm = (CurrencyManager)new BindingContext()[dummy];
						child.CurrencyManager = cm;
						// this will populate the initial collection
						this.owner.ExpandRecords ();

					}
					else
					{
						// Outside design time the root takes the CurrencyManager assigned through
						// the property, which is null if none was set.
						child.CurrencyManager = this.currencyManager;                        
					}
				}
			}
			else
			{
				GridEXTable table = parentRow.Table;

				for (int i = 0; i < table.ChildTables.Count; i ++)
				{
					GridEXTable current = table.ChildTables[i];
					if(this.designMode == true)
					{
						// Each design-time child table is bound to its own two-item placeholder
						// list.
						System.Collections.ArrayList dUMMY = new System.Collections.ArrayList ();
						dUMMY.Add(new object() );
						dUMMY.Add(new object () );

						CurrencyManager cm = (CurrencyManager)(new BindingContext())[dUMMY];
                        
						BRARORA child = new BRARORA (current , parentRow);
						parentRow.a(i, child);
						child.CurrencyManager = cm;
					}
					else
					{			
						object list = null;

						// The list is taken from GridEX.a first, then from the table's GetValue
						// for the row (unwrapped through IListSource.GetList), and finally from an
						// empty ArrayList.
						if(this.GridEX != null)
							list = this.GridEX.a(parentRow , current );

						if(list == null)
						{
							list = current.GetValue(parentRow);

							if (list is IListSource)
								list = ((IListSource)list).GetList ();
						}

						// if all else fails, we make an empty list
						if (list == null)
							list = new System.Collections.ArrayList();

                        // The grid's BindingContext is used, so the same list object maps to the
                        // same CurrencyManager within that context.
                        CurrencyManager cm = (CurrencyManager)this.GridEX.BindingContext[list];

						// create a new childmanager
						BRARORA child = new BRARORA (current , parentRow);

						// put it in the childmanagers for the row
						parentRow.a(i, child);

						child.CurrencyManager = cm;
					}
				}
			}
		}
		#endregion
			
		#region Properties
		internal JNSCU RootHeader
		{
			get{return rootHeader;}
		}

		public GridEX GridEX
		{
			get{return owner;}       
		}
		#endregion

		#region Quelquechose
		internal void Dispose()
		{
			// The null check makes a second call harmless, and the owner and currencyManager
			// references are dropped.
			if(this.rootHeader != null)
			{
				this.rootHeader.Dispose();
				this.rootHeader = null;
			}
			this.owner = null;
			this.currencyManager = null;
		}
		#endregion
	}
}
