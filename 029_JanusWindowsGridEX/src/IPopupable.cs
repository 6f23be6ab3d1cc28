/*
 * Declares callbacks for a drop-down list hiding, with a cancel flag, and for computing rows.
 */
namespace Janus.Windows.GridEX
{
	interface IPopupable
	{
		void OnDropListHide(bool cancel);
		void OnComputeRows();
	}
}
