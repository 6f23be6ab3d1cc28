using System;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// Holds the data of an edit control's drop-down hiding: whether a value was selected.
	/// </summary>
	internal class EditorDropDownHideEventArgs : EventArgs
	{
		private readonly bool valueSelected;

		internal EditorDropDownHideEventArgs(bool valueSelected)
		{
			this.valueSelected = valueSelected;
		}

		/// <summary>
		/// Gets whether the drop-down closed with a value selected (not cancelled).
		/// </summary>
		internal bool IsValueSelected()
		{
			return this.valueSelected;
		}
	}

	/// <summary>
	/// Handles the hiding of an edit control's drop-down.
	/// </summary>
	internal delegate void EditorDropDownHideEventHandler(object sender, EditorDropDownHideEventArgs e);
}
