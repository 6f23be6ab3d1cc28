/*
 * Names one page control to refresh during a callback and whether the loading indicator shows for
 * it. Both settings live in a lazily created StateBag, and its IStateManager members persist only
 * that bag. The parent UICallbackInstance reads the two values when it builds its client script.
 */
namespace Janus.Web.UI.Callback{
	using System.ComponentModel;
	using System.Web.UI;

	/// <summary>
	/// Represents a Web server control that optionally can be updatable on asynchronous/ajax callback calls. 
	/// </summary>
	/// <seealso cref="UICallbackInstance.UpdatableControls"/>
	public class UICallbackUpdatableControl : IStateManager
	{
		///<summary>
		/// Initializes a new instance of the <see cref="UICallbackUpdatableControl"/> class.
		///</summary>
		public UICallbackUpdatableControl()
		{
		}
		#region Accessors
		private StateBag _ViewState;
		private bool _TrackingViewState;

		private StateBag AccessorViewState
		{get{
				if(_ViewState == null)
				{
					// Creates an empty StateBag
					_ViewState = new StateBag();
					
					if (_TrackingViewState)
						// It the control is already tracking data changes, the new empty StateBag should be also tracking data changes
						((IStateManager)_ViewState).TrackViewState();
				}

			return _ViewState;
		}}
		#endregion
		/// <summary>
		/// Gets or sets the ID of the web control which content will be updatable when a callback instance occurs.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")
		,Description("Gets or sets the ID of the web control which content will be updatable when a callback instance occurs.")]
		public string ControlID
		{
			get
			{
				// Unlike UICallbackInstance.ControlID, an unset value reads as null here, not
				// string.Empty.
				string s = (string)this.AccessorViewState["ControlID"];
				if(!string.IsNullOrEmpty(s))
					return s;
				else
					return null;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
					this.AccessorViewState["ControlID"] = null;
				else
					this.AccessorViewState["ControlID"] = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the loading callback indicator should be shown or not.
		/// </summary>
		[DefaultValue(false),NotifyParentProperty(true)
		,Description("Gets or sets a value indicating whether the loading callback indicator should be shown or not.")]
		public bool ShowLoadingCallbackIndicator
		{
			get
			{
				object oShowLoadingCallbackIndicator = this.AccessorViewState["ShowLoadingCallbackIndicator"];
				return oShowLoadingCallbackIndicator != null && (bool)oShowLoadingCallbackIndicator;
			}
			set
			{
				if (!value)
					this.AccessorViewState["ShowLoadingCallbackIndicator"] = null;
				else
					this.AccessorViewState["ShowLoadingCallbackIndicator"] = value;
			}
		}
		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{get{
				return _TrackingViewState;
		}}
		
		/// <summary>
		/// Bags created later also start tracked because AccessorViewState checks
		/// _TrackingViewState.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_TrackingViewState = true;
			if(_ViewState != null)
				((IStateManager)_ViewState).TrackViewState();
		}
		
		/// <summary>
		/// Loads through AccessorViewState, so a bag is created, and tracked if needed, only when
		/// there is state to apply.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			if(state != null)
				((IStateManager)this.AccessorViewState).LoadViewState(state);
		}

		/// <summary>
		/// Returns null when no property was ever touched, which lets the collection skip this item
		/// in its sparse format.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if(_ViewState != null)
					return ((IStateManager)_ViewState).SaveViewState();
			return null;
		}
		#endregion
	}
}
