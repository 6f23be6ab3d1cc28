namespace Janus.Web.GridEX.EditControls
{
    using System;
    
    /// <summary>
	/// Args used in the RetrieveItemsActionCancel event.
	/// </summary>
	public class RetrieveItemsActionCancelEventArgs : EventArgs
	{
		private ComboBox _comboBox;
        private bool _cancel;
        private object _dataSource;
		
		/// <summary>
		/// Initializes a new instance of this class used in the RetrieveItemsActionCancel event
		/// </summary>
		/// <param name="comboBox"></param>
		internal RetrieveItemsActionCancelEventArgs(  ComboBox comboBox )
		{
			this._comboBox = comboBox;
		}


		/// <summary>
		/// Enables you to get and set settings for the items that are loaded. The value is a string that contains
		/// the DataMember,DisplayField and ValueField properties at which the DataSource property will be set.
		/// Example:Customers,CompanyName,CustomerID
		/// </summary>
		public string ItemsInfo
		{
			get
			{
				return this._comboBox.LoadingOnDemandSettings.ItemsInfo;
			}
			set
			{
				this._comboBox.LoadingOnDemandSettings.ItemsInfo = value;
			}
		}

        /// <summary>
        /// Enables you to get or set the data source
        /// </summary>
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }
        
		/// <summary>
		/// Indicates whether to stop the retrieving of the items from the DataSource property.
		/// </summary>
		public bool Cancel
		{
			get
			{
                return _cancel;
			}
			set
			{
				_cancel = value;
			}
		}
	}
}
