namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The members the edit controls that host a NumericEdit call on it.
	/// </summary>
	public partial class NumericEdit
	{
		/// <summary>
		/// Whether a negative sign may be typed.
		/// </summary>
		private bool negativeAllowed = true;

		/// <summary>
		/// Sets whether negative numbers may be typed (an up-down whose minimum is below zero allows them).
		/// </summary>
		internal void SetNegativeContext(bool allowNegative)
		{
			this.negativeAllowed = allowNegative;
		}

		/// <summary>
		/// Types a character as the first one of an edit: it replaces the text when it is valid.
		/// </summary>
		internal void ProcessKey(char keyChar)
		{
			this.WindowsBasedKeyPress(keyChar);
		}
	}
}
