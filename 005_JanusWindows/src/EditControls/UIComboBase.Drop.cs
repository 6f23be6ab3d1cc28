namespace Janus.Windows.EditControls
{
	public partial class UIComboBase
	{
		/// <summary>
		/// The drop-down list, under the name the combo box (036) uses for it.
		/// </summary>
		internal DropDownList UIComboBoxDrop
		{
			get { return this.dropTreeListControl; }
			set { this.dropTreeListControl = value; }
		}

		/// <summary>
		/// The drop-down list, under the name the font picker uses for it.
		/// </summary>
		internal DropDownList dropList
		{
			get { return this.dropTreeListControl; }
		}

		/// <summary>
		/// The window of the drop-down list, or zero while it has none.
		/// </summary>
		internal System.IntPtr DropWindowHandle
		{
			get
			{
				if (this.dropTreeListControl == null || !this.dropTreeListControl.IsHandleCreated)
					return System.IntPtr.Zero;
				return this.dropTreeListControl.Handle;
			}
		}
	}
}
