/*
 * Contract letting a drop-down list report hiding and row computation to its owner.
 */
using System;
using System.Windows.Forms;

namespace Janus.Windows.EditControls
{
    internal interface IDropListOwner
    {
        IntPtr DropWindowHandle { get; }
        bool UseCompatibleTextRendering { get; }

        void OnDropListHide(bool cancel);
        void OnComputeRows();
    }
}
