using System.ComponentModel;
using System.Windows.Forms;

using Janus.Data;

namespace Janus.Windows.TimeLine.Data
{
	/// <summary>
	/// Represents a wrapper for a <see cref="System.Windows.Forms.CurrencyManager"/>.
	/// Used internally.
	/// </summary>
	class TimeLineCurrencyManager : BindableList
	{
		/// <summary>
		/// The CurrencyManager.
		/// </summary>
		private CurrencyManager currencyManager;

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeLineCurrencyManager"/> class.
		/// </summary>
		/// <param name="currencyManager">The currency manager.</param>
		internal TimeLineCurrencyManager(CurrencyManager currencyManager) : base(currencyManager.List)
		{
			this.currencyManager = currencyManager;
		}

		/// <summary>
		/// Occurs when the list changes or an item in the list changes.
		/// </summary>
		public override event ListChangedEventHandler ListChanged
		{
			add
			{
				if (this.currencyManager != null)
					this.currencyManager.ListChanged += value;
			}
			remove
			{
				if (this.currencyManager != null)
					this.currencyManager.ListChanged -= value;
			}
		}
	}
}
