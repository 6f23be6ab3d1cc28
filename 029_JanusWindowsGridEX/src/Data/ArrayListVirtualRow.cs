/*
 * Defines a data-less row that always reports itself as virtual, takes its table from the manager
 * it was given, and reports a constant position.
 */
namespace Janus.Windows.GridEX.Data
{
	using Janus.Data;

	internal class ArrayListVirtualRow : JanusRow
	{
		JNSDT manager;
		
		internal ArrayListVirtualRow (JNSDT manager) 
		{
			this.manager = manager;
		}
	
		public override bool IsVirtualRow ()
		{
			return true;
		}

		#region · Public properties ·
	
        public override JanusTableBase Table
        {
            get 
		    {
		        // The root table is read on every access, so a change to the manager's root table
		        // shows here.
		        return this.manager.RootTable;
		    }
        }

		public override int RowManagerPosition
		{
			get
			{
				return -3;
			}
		}
		#endregion
	}
}
