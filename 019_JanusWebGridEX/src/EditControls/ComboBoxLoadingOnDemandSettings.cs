using System;
using System.ComponentModel;
using System.Web.UI;

namespace Janus.Web.GridEX.EditControls
{
	/// <summary>
	/// Represents the settings for the LoadingOnDemand combo feature.
	/// </summary>
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class ComboBoxLoadingOnDemandSettings : IStateManager
	{
		internal ComboBox comboBox;
		StateBag _viewState;
		bool _tracking;

		/// <summary>
		/// Initializes a new instance of the ComboBoxLoadingOnDemandSettings.
		/// </summary>
		public ComboBoxLoadingOnDemandSettings()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ComboBoxLoadingOnDemandSettings class.
		/// </summary>
		/// <param name="comboBox">A reference to the owner combo box.</param>
		internal ComboBoxLoadingOnDemandSettings(ComboBox comboBox)
		{
			this.comboBox = comboBox;
		}



		StateBag ViewState
		{
			get
			{
				if( _viewState == null )
				{
					_viewState = new StateBag( false );
					if( _tracking )
					{
						((IStateManager)_viewState).TrackViewState();
					}
				}
				return _viewState;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the auto complete should be executed on demand.
		/// </summary>
		[DefaultValue( false ), Description( "Gets or sets a value indicating if the auto complete should be executed on demand." )]
		public bool AutoCompleteOnDemand
		{
			get
			{
				object o = ViewState["AutoCompleteOnDemand"];
				return o != null && (bool)o;
			}
			set
			{
				if( !value )
				{
					ViewState["AutoCompleteOnDemand"] = null;
				}
				else
					ViewState["AutoCompleteOnDemand"] = value;
			}
		}




		/// <summary>
		/// Gets or sets the text rendered when the control is loading items.
		/// </summary>
		[DefaultValue( "Loading Items" ), Description( "Gets or sets the text rendered when the control is loading items." )]
		public string LoadingOnDemandText
		{
			get
			{
				string s = (string)ViewState["LoadingOnDemandText"];
				return s != null ? s : "Loading Items";
			}
			set
			{
				if( String.Compare( value, "Loading Items", true ) == 0 )
				{
					ViewState["LoadingOnDemandText"] = null;
					return;
				}

				ViewState["LoadingOnDemandText"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a string value to render when the combo doesn't have items.
		/// </summary>
		[DefaultValue( "There are no items to show" ), Description( "Gets or sets a string value to render when the combo doesn't have items.")]
		public string EmptyItemsInfo
		{
			get
			{
				string s = (string)ViewState["NoItemsText"];
				return s != null ? s : "There are no items to show";
			}
			set
			{
				if( String.Compare( "There are no items to show", value, true ) == 0 )
				{
					ViewState["NoItemsText"] = null;
					return;
				}
				ViewState["NoItemsText"] = value;
			}
		}
		string _noItemsCssClass = "";

		internal string NoItemsCssClass
		{
			get
			{
				return _noItemsCssClass;
			}
			set
			{
				_noItemsCssClass = value;
			}
		}

		/// <summary>
		/// Gets or sets a value containing the image to use for the retrieve items indicator.
		/// </summary>
		[DefaultValue( "jscomboscroll.gif" ), Description( "Gets or sets a value containing the image to use for the retrieve items indicator.")]
		public string RetrieveItemsImage
		{
			get
			{
				string s = (string)ViewState["RetrieveItemsImage"];
				return s != null ? s : "jscomboscroll.gif";
			}
			set
			{
				if( String.Compare( "jscomboscroll.gif", value, true ) == 0 )
				{
					ViewState["RetrieveItemsImage"] = null;
					return;
				}
				ViewState["RetrieveItemsImage"] = value;
			}
		}

		internal string RetrieveItemsImageUrl
		{
			get
			{
				if( String.Compare( RetrieveItemsImage, "jscomboscroll.gif", true ) == 0 )
				{
					return comboBox.GetImageUrl( "jscomboscroll.gif" );
				}

				return RetrieveItemsImage;
			}
		}

		/// <summary>
		/// Gets or sets a value to render as the tool tip for the retrieve items indicator.
		/// </summary>
		[DefaultValue( "Retrieve more items" ), Description( "Gets or sets a value to render as the tool tip for the retrieve items indicator." )]
		public string RetrieveItemsToolTip
		{
			get
			{
				string s = (string)ViewState["RetrieveItemsToolTip"];
				return s != null ? s : "Retrieve more items";
			}
			set
			{
				if( String.Compare( value, "Retrieve more items", true ) == 0 )
				{
					ViewState["RetrieveItemsToolTip"] = null;
					return;
				}

				ViewState["RetrieveItemsToolTip"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the retrieve items indicator should be shown.
		/// </summary>
		[DefaultValue( true ), Description( "Gets or sets a value indicating if the retrieve items indicator should be shown." )]
		public bool ShowRetrieveItemsIndicator
		{
			get
			{
				object o = ViewState["ShowRetrieveItemsIndicator"];
				return o == null || (bool)o;
			}
			set
			{
				if( value )
				{
					ViewState["ShowRetrieveItemsIndicator"] = null;
					return;
				}

				ViewState["ShowRetrieveItemsIndicator"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating if the items count indicator should be shown.
		/// </summary>
		[DefaultValue( true ), Description( "Gets or sets a value indicating if the items count indicator should be shown." )]
		public bool ShowItemsCountInfo
		{
			get
			{
				object o = ViewState["ShowItemsCountInfo"];
				return o == null || (bool)o;
			}
			set
			{
				if( value )
				{
					ViewState["ShowItemsCountInfo"] = null;
					return;
				}
				ViewState["ShowItemsCountInfo"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the items loaded on demand: the DataMember, DisplayField and ValueField, separated by commas.
		/// </summary>
		[DefaultValue( "" )]
		public string ItemsInfo
		{
			get
			{
				string s = (string)ViewState["ItemsInfo"];
				return s != null ? s : string.Empty;
			}
			set
			{
				ViewState["ItemsInfo"] = string.IsNullOrEmpty( value ) ? null : value;
			}
		}

		// The text of the items count indicator: the number of items, or EmptyItemsInfo when there are none.
		internal string GetItemsCountMessage()
		{
			int count = comboBox == null ? 0 : comboBox.Items.Count;
			return count == 0 ? EmptyItemsInfo : count.ToString( System.Globalization.CultureInfo.CurrentCulture );
		}

		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return _tracking;
			}
		}

		void IStateManager.TrackViewState()
		{
			_tracking = true;
			if( _viewState != null )
			{
				((IStateManager)_viewState).TrackViewState();
			}
		}

		object IStateManager.SaveViewState()
		{
			if( _viewState == null )
			{
				return null;
			}

			return ((IStateManager)ViewState).SaveViewState();
		}

		void IStateManager.LoadViewState(object state)
		{
			if( state == null )
				return;

			((IStateManager)ViewState).LoadViewState( state );
		}
	}
}
