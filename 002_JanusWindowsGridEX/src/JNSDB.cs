/*
 * Callback delegate taking a cancel flag, matching IDropDownOwner.OnDropListHide's signature.
 */
namespace Janus.Windows.GridEX
{
	internal delegate void DropListHideCallback(bool cancel);
}
