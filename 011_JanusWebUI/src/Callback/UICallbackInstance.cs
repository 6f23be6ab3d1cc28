/*
 * Holds the settings of one AJAX callback target and writes them out as a script object literal
 * for the browser. The settings are the target control's ID, a key, whether a loading indicator
 * shows, whether the target's content is refreshed, and a nested list of other controls to
 * refresh. Scalar settings live in a lazily created StateBag, and the nested list lives in a
 * UICallbackUpdatableControlCollection. Both take part in postback state through the IStateManager
 * members. Once TrackViewState has run, the bag and the list are tracked even if they are created
 * later.
 */
namespace Janus.Web.UI.Callback{
	using System.ComponentModel;
	using System.Web.UI;
	using System.Text;
	using Janus.Web.Common;
	using Janus.Web.UI.Internal;

	/// <summary>
	/// Represents an Ajax/Javascript callback instance.
	/// </summary>
	/// <seealso cref="UpdatableControls"/>
	[ControlBuilder(typeof(Janus.Web.UI.Design.UICallbackInstanceBuilder))]
	public class UICallbackInstance : IStateManager, IParserAccessor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UICallbackInstance"/> class.
		/// </summary>
		public UICallbackInstance()
		{
		}
		#region Accessors
		/// <summary>
		/// Stays null until a property is read or written or state is loaded, so SaveViewState can
		/// return nothing for an instance that was never touched.
		/// </summary>
		private StateBag _ViewState;
		/// <summary>
		/// Set once by TrackViewState and checked when the bag or the list is created lazily, so
		/// late-created stores start out tracked.
		/// </summary>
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
		/// Gets or sets the key used to identify an object in a colletion.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")
		,Description("Gets or sets the key used to identify an object in a colletion.")]
		public string Key
		{
			get
			{
				// Null and empty both read back as string.Empty, so callers never receive null.
				string s = (string)this.AccessorViewState["Key"];
				if(!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
			}
			set
			{
				// Empty input is stored as null, so the entry reads back as its default of
				// string.Empty.
				if(string.IsNullOrEmpty(value))
					this.AccessorViewState["Key"] = null;
				else
					this.AccessorViewState["Key"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the ID of the web control that will be enabled with AJAX/Callback actions.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue("")
		,Description("Gets or sets the ID of the web control that will be enabled with AJAX/Callback actions.")]
		public string ControlID
		{
			get
			{
				string s = (string)this.AccessorViewState["ControlID"];
				if(!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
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
		[NotifyParentProperty(true),DefaultValue(false)
		,Description("Gets or sets a value indicating whether the loading callback indicator should be shown or not.")]
		public bool ShowLoadingCallbackIndicator
		{
			get
			{
				object oShowLoadingCallbackIndicator = this.AccessorViewState["ShowLoadingCallbackIndicator"];
				// A missing entry means false; the setter only ever stores true, so a false value
				// leaves no entry behind.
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

		/// <summary>
		/// Gets or sets a value indication wheter the content of the control that represents the instance should be updated or not. 
		/// Note: If true, the value of the ControlID property will be ignored until the property value equals false. 
		/// By doing so, all controls will be updatable including the controls wich ID's are specified with the UpdatableControls collection.
		/// </summary>
		[NotifyParentProperty(true),DefaultValue(false)
		,Description("Gets or sets a value indication wheter the content of the control that represents the instance should be updated or not.")]
		public bool UpdateContentOnCallback
		{
			get
			{
				// Same storage rule as ShowLoadingCallbackIndicator: only true is stored, and
				// absence reads as false.
				object oUpdateContentOnCallback = this.AccessorViewState["UpdateContentOnCallback"];
				return oUpdateContentOnCallback != null && (bool)oUpdateContentOnCallback;
			}
			set
			{
				if (!value)
					this.AccessorViewState["UpdateContentOnCallback"] = null;
				else
					this.AccessorViewState["UpdateContentOnCallback"] = value;
			}
		}
		/// <summary>
		/// Builds a script array with one object per updatable control. For example, control "a"
		/// with the indicator on and control "b" with it off yield
		/// "[{id:'a',showLoadingCallbackIndicator: 1},{id:'b',showLoadingCallbackIndicator: 0}]",
		/// and an empty list yields "[]".
		/// </summary>
		internal string GetUpdatableControlsKeysList()
		{
			StringBuilder updatableControlsStructures = new StringBuilder();
			for(int i=0;i < this.UpdatableControls.Count;i++)
			{
				if(i > 0)
					updatableControlsStructures.Append(",");

				// The item's ControlID returns null when unset, and string.Format renders null as
				// empty text, giving id:''. Flags are written as 1/0 rather than true/false.
				updatableControlsStructures.AppendFormat("{{id:'{0}',showLoadingCallbackIndicator: {1}}}",
					this.UpdatableControls[i].ControlID,
					this.UpdatableControls[i].ShowLoadingCallbackIndicator? "1":"0");
			}

			return string.Format("[{0}]",updatableControlsStructures.ToString());
		}
		/// <summary>
		/// Produces the whole instance as one literal, embedding GetUpdatableControlsKeysList. For
		/// example, ControlID "btn", Key "k1", indicator off, update on and no updatable controls
		/// give "{'id':'btn','key':'k1','showLoadingCallbackIndicator':
		/// 0,'updateControlContentOnCallback': 1,'updatableControlIDs':[]}". Values are inserted as
		/// they stand between the quotes.
		/// </summary>
		internal string ToClientScript()
		{
			return string.Format("{{'id':'{0}','key':'{1}','showLoadingCallbackIndicator': {2},'updateControlContentOnCallback': {3},'updatableControlIDs':{4}}}"
				, this.ControlID
				, this.Key
				, this.ShowLoadingCallbackIndicator? "1":"0"
				, this.UpdateContentOnCallback? "1":"0"
				, this.GetUpdatableControlsKeysList());
		}
		#region UpdatableControls

		/// <summary>
		/// Created on first access with this instance as its owner; it stays null until then, which
		/// SaveViewState relies on.
		/// </summary>
		private UICallbackUpdatableControlCollection _UpdatableControls;
		/// <summary>
		/// Gets a value indicating the collection of UICallbackUpdatableControl objects associated with the callback instance.
		/// </summary>
		[PersistenceMode(PersistenceMode.InnerProperty),DefaultValue(null)
		,DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)
		,Description("Gets a value indicating the collection of UICallbackUpdatableControl objects associated with the callback instance.")]
		public UICallbackUpdatableControlCollection UpdatableControls
		{
			get
			{
				if(_UpdatableControls == null)
				{
					// Creates an empty UICallbackUpdatableControlCollection
					_UpdatableControls = new UICallbackUpdatableControlCollection(this);			
					
					if (_TrackingViewState)
						// It the control is already tracking data changes, the new empty UICallbackUpdatableControlCollection should be also tracking data changes
						((IStateManager)_UpdatableControls).TrackViewState();
				}

				return _UpdatableControls;
			}
		}

		#endregion

		#region IParserAccessor

		/// <summary>
		/// Called by the page parser for each nested markup object. Only UICallbackUpdatableControl
		/// children are kept; anything else, such as literal text between tags, is dropped.
		/// </summary>
		void IParserAccessor.AddParsedSubObject(object value)
		{
			if(value is UICallbackUpdatableControl)
				this.UpdatableControls.Add(value as UICallbackUpdatableControl);
		}
		#endregion
		#region IStateManager
		/// <summary>
		/// The first slot holds the bag's state and the second the list's state. When both are
		/// null, null is returned so an unchanged instance adds nothing to the page's saved state.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			Pair pair2 = new Pair();
			pair2.First = (_ViewState == null?null : ((IStateManager)_ViewState).SaveViewState());
			pair2.Second = (_UpdatableControls == null?null : ((IStateManager)_UpdatableControls).SaveViewState());

			if(pair2.First == null && pair2.Second == null)
				return null;
			
			return pair2;
		}

		/// <summary>
		/// Goes through the accessors so the bag and the list are created on demand, and pick up
		/// tracking if it is already on, before state is applied.
		/// </summary>
		void IStateManager.LoadViewState(object state)
		{
			if(state == null)
				return;

			Pair pair = state as Pair;
			if(pair.First != null)
				((IStateManager)this.AccessorViewState).LoadViewState(pair.First);

			if(pair.Second != null)
				((IStateManager)this.UpdatableControls).LoadViewState(pair.Second);
		}

		bool IStateManager.IsTrackingViewState
		{get{
				return _TrackingViewState;
		}}
		
		/// <summary>
		/// The flag is set first so that a bag or list created later is tracked too; the existing
		/// stores are switched on here.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_TrackingViewState = true;

			if(_ViewState != null)
				((IStateManager)_ViewState).TrackViewState();

			if(_UpdatableControls != null)
						((IStateManager)_UpdatableControls).TrackViewState();

		}
		#endregion
	}
}
