/*
 * Carries the clicked navigator button to ButtonClick handlers as read-only data.
 */
using System;

namespace Janus.Windows.GridEX.EditControls
{
	internal partial class NavigatorButtonClickEventArgs : EventArgs
	{
		private readonly Janusj button;
		public Janusj Button
		{
			get
			{
				return button;
			}
		}
	}
}
