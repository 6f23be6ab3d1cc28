using System;
using System.Drawing;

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

		private bool setupControlColors;

		/// <summary>
		/// Gets or sets whether the control sets its own colours: the window colours while it is enabled,
		/// the control colour while it is disabled.
		/// </summary>
		internal bool SetupControlColors
		{
			get { return this.setupControlColors; }
			set
			{
				this.setupControlColors = value;
				this.ApplyControlColors();
			}
		}

		internal bool a()
		{
			return this.SetupControlColors;
		}

		internal void a(bool value)
		{
			this.SetupControlColors = value;
		}

		private void ApplyControlColors()
		{
			if (this.setupControlColors && !this.Enabled)
			{
				this.BackColor = SystemColors.Control;
			}
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.ApplyControlColors();
		}

		/// <summary>
		/// Gets or sets whether the text shows the plain value while it is edited (EditMode Value).
		/// </summary>
		internal bool utilizarUnformatedText
		{
			get { return this.EditMode == NumericEditMode.Value; }
			set { this.EditMode = value ? NumericEditMode.Value : NumericEditMode.FormattedText; }
		}

		/// <summary>
		/// Shows the value again in the current format after the format settings changed.
		/// </summary>
		internal void SetNumericProperties(bool showFormatted)
		{
			if (showFormatted)
				this.ShowFormattedDataValue();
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
