/*
 * One IFRAME entry of a docking panel: a key plus the URL the frame loads, kept in a lazily
 * created StateBag that persists across postbacks. It also writes itself to and reads itself from
 * layout XML, keeping the key and URL only when they are non-empty. It reaches its panel through
 * the owning collection, and it uses that panel to build an ID string and to resolve the URL for
 * the client. The Panel, Manager and GetCollectionString members need _Collection to be set.
 */
namespace Janus.Web.UI.Dock
{
	using System.ComponentModel;
	using System.Web.UI;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Web.UI.Internal;

	/// <summary>
	/// Represents a user-defined container item displayed by the UIPanel.
	/// </summary>
	/// <remarks>
	/// Use the UIPanelManager.PanelCreated event to create a user interface (IFRAME) for the created panel.
	/// Do not set the UIPanel.Items.UIInnerContainerFrame.Url nor UIPanel.SelectedContainerFrame.Url properties within the UIPanelManager.PanelCreated 
	/// event unless you want to reset the value of these properties set before. This is an expected behaviour due to the double initialization phase
	/// of an web control in ASP.NET.
	/// </remarks>
	public class UIInnerContainerFrame : IStateManager, IJanusXmlLayoutsSupport
	{
		/// <summary>
		/// Read by AccessorViewState so that a bag created after tracking starts is tracked too.
		/// </summary>
		bool _IsTrackingViewState;
		
		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{get{
				return _IsTrackingViewState;
		}}
		
		/// <summary>
		/// Unlike the callback classes, this goes through AccessorViewState, so it always creates
		/// the bag.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			_IsTrackingViewState = true;
			((IStateManager)this.AccessorViewState).TrackViewState();
		}
		
		void IStateManager.LoadViewState(object state)
		{
			if(state == null)
				return;

			((IStateManager)this.AccessorViewState).LoadViewState(state);
		}

		/// <summary>
		/// Checks the raw field first so that a frame whose bag was never created saves nothing,
		/// rather than creating an empty bag.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			if(this._ViewState == null)
				return null;

			return ((IStateManager)this.AccessorViewState).SaveViewState();
		}
		
		#endregion
		/// <summary>
		/// The owning collection, set outside this class; it is null while the frame stands alone.
		/// </summary>
		internal UIInnerContainerFrameCollection _Collection;
		
		/// <summary>
		/// Creates an instance of the <see cref="UIInnerContainerFrame"/> class.
		/// </summary>
		public UIInnerContainerFrame()
		{
		}
		
		/// <summary>
		/// Creates an instance of the <see cref="UIInnerContainerFrame"/> class.
		/// </summary>
		/// <param name="key">A String value that indicates the key of the UIInnerContainerFrame instance added. Cannot be null.</param>
		/// <param name="url">A String value that indicates the URL to be loaded by the IFRAME. If empty or null the IFRAME will be still visible.</param>
		public UIInnerContainerFrame(string key,string url):this()
		{
			// Both values go through the setters, so null or empty input is stored as null and
			// reads back as string.Empty.
			this.Key = key;
			this.Url = url;
		}

		#region Accessors
		private StateBag _ViewState;

		/// <summary>
		/// Marks every existing entry dirty, so the next SaveViewState includes all current values,
		/// not only those changed since tracking began. With no bag it does nothing.
		/// </summary>
		internal void SetDirty()
		{
			if (this._ViewState != null)
			{
				foreach (string key in this._ViewState.Keys)
				{
					this._ViewState.SetItemDirty(key, true);
				}
			}
		}

		private StateBag AccessorViewState
		{get{
				if(_ViewState == null)
				{
					// Creates an empty StateBag
					_ViewState = new StateBag();
			
					if (_IsTrackingViewState)
						// It the control is already tracking data changes, the new empty StateBag should be also tracking data changes
						((IStateManager)_ViewState).TrackViewState();
				}

			return _ViewState;
		}}
		
		/// <summary>
		/// Dereferences _Collection directly, so it throws if the frame is not in a collection.
		/// </summary>
		private UIPanel Panel
		{
			get{
				return this._Collection.Panel;
			}
		}
		
		private UIPanelManager Manager
		{
			get{
				return this.Panel.PanelManager;
			}
		}
		
		#endregion
		
		/// <summary>
		/// Ley used to identify an object in a collection.
		/// </summary>
		[DefaultValue("")
		,Description("Gets or sets the key used to identify an object in the collection.")]
		public string Key
		{
			get
			{
				string s = (string)this.AccessorViewState["Key"];

				if(!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
					this.AccessorViewState["Key"] = null;
				else
					this.AccessorViewState["Key"] = value;
			}
		}
		
		/// <summary>
		/// Layout serialization gets no identifier and treats the frame as a single object rather
		/// than a collection.
		/// </summary>
		string IJanusXmlLayoutsSupport.Identifier
		{
			get
			{
				return null;
			}
		}
		// Written through the Windows layout classes: no element name is set for collections.
		string IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }

		bool IJanusXmlLayoutsSupport.IsCollection
		{
			get
			{
				return false;
			}
		}
		
		[Browsable(false)
		,DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Index
		{
			// -1 when the frame is not in a collection; otherwise its current position, which
			// shifts as earlier frames are removed.
			get
			{
				if (this._Collection == null)
					return -1;
	
				return this._Collection.IndexOf(this);
			}
		}
		
		void IJanusXmlLayoutsSupport.Deserialize(JanusLayoutReader reader)
		{
			// A missing value defaults to empty, which the setter turns into no stored entry.
			this.Key = (string)JanusLayoutReader.GetPropertyValue(reader, "Key", typeof(string), string.Empty);
			this.Url = (string)JanusLayoutReader.GetPropertyValue(reader, "Url", typeof(string), string.Empty);
		}

		void IJanusXmlLayoutsSupport.Serialize(JanusLayoutWriter writer)
		{
			// Empty values are left out, and Deserialize restores them as empty.
			if (this.Key.Length > 0) {
				writer.AddValue("Key", this.Key);
			}
			if (this.Url.Length > 0) {
				writer.AddValue("Url", this.Url);
			}
		}
		
		/// <summary>
		/// Joins the panel's ObjectID and this frame's index with no separator. For example, an
		/// ObjectID of "pnl" and index 2 give "pnl2".
		/// </summary>
		internal string GetCollectionString()
		{
			return string.Format("{0}{1}",((IScriptObject)this.Panel).ObjectID,_Collection.IndexOf(this));
		}
		
		/// <summary>
		/// Gets or sets the URL to be loaded by the IFRAME object.
		/// </summary>
		/// <remarks>
		/// Use the UIPanelManager.PanelCreated event to create a user interface (IFRAME) for the created panel.
		/// Do not set the UIPanel.Items.UIInnerContainerFrame.Url nor UIPanel.SelectedContainerFrame.Url properties within the UIPanelManager.PanelCreated 
		/// event unless you want to reset the value of these properties set before. This is an expected behaviour due to the double initialization phase
		/// of an web control in ASP.NET.
		/// </remarks>
		[DefaultValue("")
		,Description("Gets or sets the URL to be loaded by the IFRAME object. ")]
		public string Url
		{
			get
			{
				string s = (string)this.AccessorViewState["Url"];
				if(!string.IsNullOrEmpty(s))
					return s;
				else
					return string.Empty;
			}
			set
			{
				if(string.IsNullOrEmpty(value))
					this.AccessorViewState["Url"] = null;
				else
					this.AccessorViewState["Url"] = value;
			}
		}
        /// <summary>
        /// Returns Url passed through the panel's ResolveClientUrl. If that step throws for any
        /// reason, including a frame with no collection or panel, the unresolved Url is returned
        /// instead.
        /// </summary>
        internal string TheURL
        {
            get
            {
                string url = this.Url;
                try
                {
                    url = this.Panel.PanelManager.ResolveClientUrl(url);
                }
                catch { }
                return url;
            }
        }
	}
}
