namespace Janus.Web.GridEX.EditControls
{
    using System;
    
    /// <summary>
	/// Args used in the ItemLoad event
	/// </summary>
	public class ItemLoadEventArgs : EventArgs
	{

        private ComboBoxItem _item;

		/// <summary>
		/// Initializes an instance of this class used in the ItemLoad event
		/// </summary>
		/// <param name="item">Represents the item that is passed in the ItemLoad event. This parameter cannot be null.</param>
		internal ItemLoadEventArgs(  ComboBoxItem item ) {
			this._item = item;
		}
		
		/// <summary>
		/// Represents the item that is passed in the ItemLoad event
		/// </summary>
        public ComboBoxItem Item
		{
			get
			{
				return this._item;
			}
		}
	}
}
