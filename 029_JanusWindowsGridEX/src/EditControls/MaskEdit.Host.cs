using System;

namespace Janus.Windows.GridEX.EditControls
{
	/// <summary>
	/// The members the edit controls that host a MaskEdit call on it.
	/// </summary>
	public partial class MaskEdit : ITextBoxHandler
	{
		/// <summary>
		/// Whether a combo's drop-down is open (the name the combos of the stand-alone controls use).
		/// </summary>
		internal bool OnDropDown
		{
			get { return this.dropDown; }
			set { this.dropDown = value; }
		}

		bool ITextBoxHandler.OnContextSetText
		{
			get { return this.IsUpdatingText; }
		}

		void ITextBoxHandler.SelectTextAt(int start, int end)
		{
			this.SetSelection(start, end);
		}

		/// <summary>
		/// Whether the host's drop-down is open: the navigation keys then go to the host.
		/// </summary>
		internal bool dropDown;

		/// <summary>
		/// Whether the host's drop-down is closed (the inverse of dropDown); while it is open the box passes its
		/// navigation keys on to the host.
		/// </summary>
		internal bool ph
		{
			get { return !this.dropDown; }
			set { this.dropDown = this.passNavigationKeys = !value; }
		}

		/// <summary>
		/// Whether the control is setting its own text, so a host ignores the text change.
		/// </summary>
		internal bool IsUpdatingText
		{
			get { return this.settingText || this.settingBaseText || !this.processTextChanged; }
		}

		internal bool qn
		{
			get { return this.ph; }
			set { this.ph = value; }
		}

		internal bool pk
		{
			get { return this.IsUpdatingText; }
		}

		internal void AddShowMaskContent(EventHandler handler)
		{
			this.KeyPressed += handler;
		}

		internal void RemoveShowMaskContent(EventHandler handler)
		{
			this.KeyPressed -= handler;
		}

		internal void AddHideMaskContent(EventHandler handler)
		{
			this.EscapeKey += handler;
		}

		internal void RemoveHideMaskContent(EventHandler handler)
		{
			this.EscapeKey -= handler;
		}

		/// <summary>
		/// Types a character as the user would.
		/// </summary>
		internal bool ProcessKey(char keyChar)
		{
			return this.ProcessChar(keyChar);
		}

		internal bool InsertCharacter(char keyChar)
		{
			return this.ProcessChar(keyChar);
		}

		/// <summary>
		/// Selects the whole text.
		/// </summary>
		internal void SelectAllText()
		{
			this.SetSelection(0, base.Text.Length);
		}

		/// <summary>
		/// Gets the value the text stands for: the text with or without literals, as IncludeLiterals says.
		/// </summary>
		internal string GetValueText()
		{
			return this.GetText();
		}
	}

	/// <summary>
	/// The calls a combo makes on its text box: whether the box is setting its own text, and selecting a
	/// part of the text.
	/// </summary>
	internal interface ITextBoxHandler
	{
		bool OnContextSetText { get; }

		void SelectTextAt(int start, int end);
	}
}
