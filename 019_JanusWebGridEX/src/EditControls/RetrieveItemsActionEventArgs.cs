namespace Janus.Web.GridEX.EditControls
{
    using System;
    
    /// <summary>
	/// Args used in the RetrieveItemsAction event.
	/// </summary>
	public class RetrieveItemsActionEventArgs : EventArgs
	{
		private object _dataSource;
		
		/// <summary>
		/// Initializes an instance of this class used in the RetrieveItemsAction event
		/// </summary>
		/// <param name="dataSource"></param>
		internal RetrieveItemsActionEventArgs( object dataSource )
		{
			this._dataSource = dataSource;
		}
		
		/// <summary>
		/// The source object that is used to retrieve the items.
		/// </summary>
		public object DataSource
		{
			get
			{
				return this._dataSource;
			}
		}
	}
}
