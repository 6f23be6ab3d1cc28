/*
 * Event data that carries one GridEXRow; the internal constructor limits creation to this
 * assembly, while callers get the row read-only.
 */
namespace Janus.Web.GridEX
{
	#region Defines the RowActionEventArgs class	
	public class RowActionEventArgs
	{
        GridEXRow _row;

        internal RowActionEventArgs(GridEXRow row)
        {
            _row = row;
        }

        public GridEXRow Row
        {
            get {return _row;}
        }
	}
	#endregion
}
