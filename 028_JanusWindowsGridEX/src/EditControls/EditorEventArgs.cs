/*
 * Event arguments carrying one read-only flag, exposed as EnterPressedOnDropDown.
 */
using System;

namespace Janus.Windows.GridEX.EditControls
{
	internal class EditorEventArgs : EventArgs
	{
		private readonly bool enterPressedOnDropDown;

		public bool EnterPressedOnDropDown
		{
			get { return this.enterPressedOnDropDown; }
		}
	}
}
