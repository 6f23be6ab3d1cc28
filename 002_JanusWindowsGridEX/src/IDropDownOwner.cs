/*
 * Callbacks for a drop-down owner: list hidden, with cancel flag, and row recomputation.
 */
namespace Janus.Windows.GridEX
{
	internal interface IDropDownOwner
	{
		#region Functions

		void OnDropListHide(bool cancel);

        void OnComputeRows();

		#endregion
    }
}
