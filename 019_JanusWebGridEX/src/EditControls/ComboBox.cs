/*
 * Provides a server-side ASP.NET combo box. It renders a div holding a text input and a dropdown
 * button, followed by a hidden, absolutely positioned dropdown div that holds an item table, and
 * it registers a client object built from properties, CSS class names and client event
 * definitions. Items come from three places: markup through AddParsedSubObject, binding through
 * DataBind, PerformDataBinding, HandlePostBackData and DataBindItems, or on-demand callbacks that
 * raise RetrievingItems and re-render the item table. The selection lives in view state under
 * SelectedIndex and SelectedValue, with the selectedItem field covering items outside Items.
 * LoadPostData parses the posted composed value and may defer an index until PerformDataBind has
 * built the items. Callbacks store their argument in ICallbackEventHandler.RaiseCallbackEvent, and
 * GetCallbackResult later dispatches it and wraps the result in an XML envelope that carries page
 * client state read by reflection.
 */
namespace Janus.Web.GridEX.EditControls
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Globalization;
	using System.Web.Util;
	using System.Xml;
	using System.Drawing;
	using System.Drawing.Design;
	using System.IO;
	using System.Text;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Web.UI.Design;
	using System.Reflection;

	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Web.GridEX;
	using Janus.Web.GridEX.EditControls;
	using Janus.Web.GridEX.EditControls.Design;
	using Janus.Web.GridEX.EditControls.Internal;
	using Janus.Web.GridEX.Internal;

	// ========================================================================
	/// <summary>
	/// Combo Box control implementation.
	/// </summary>
	[
	ToolboxBitmap(typeof(ComboBox), "ComboBox.bmp"),
	ValidationProperty("SelectedValue"),
	LicenseProvider(typeof(Janus.Web.GridEX.JNSBR)),
	Designer(typeof(System.Web.UI.Design.WebControls.DataBoundControlDesigner)),
	ControlBuilder(typeof(ComboBoxControlBuilder)),
	ParseChildren(false),
	PersistChildren(false),
	ToolboxData("<{0}:ComboBox runat=server></{0}:ComboBox>")
	]
	public class ComboBox : EditBaseBound, IComboBoxSchemeClient, IGridEXOwner, ICallbackEventHandler
	{
	#region Private Members
		/// <summary>
		/// Text typed or posted while no item is selected. Text falls back to it, auto-complete
		/// callbacks overwrite it while SelectedIndex is -1, and SaveViewState stores it only when
		/// it is non-empty. It starts empty rather than null, which the SelectedIndex and
		/// SelectedItem setters depend on when clearing.
		/// </summary>
		private string m_text = string.Empty;
		/// <summary>
		/// Starts true and is kept in step by the DataSource setter, which sets it to whether the
		/// new source is null; it is exposed through GetIsEmptyInstance and SetIsEmptyInstance.
		/// </summary>
		private bool m_isEmptyInstance = true;

		/// <summary>
		/// Keys into the inherited Events handler list, one per server event. Lookup goes by object
		/// identity, so each event needs its own distinct key object.
		/// </summary>
		private static readonly object EventCustomCallBack = new object();
		private static readonly object EventLoadingItem = new object();
		private static readonly object EventItemsRetrieved = new object();
		private static readonly object EventRetrievingItems = new object();
		private static readonly object EventSelectedIndexChanged = new object();
		private static readonly object EventSelectedItemChanged = new object();
		private static readonly object EventSelectedValueChanged = new object();
		//
		private ComboBoxClientEvents clientEvents;
		/// <summary>
		/// Created lazily by ControlsToUpdate. OutputPageControlsToCollection tests this field
		/// first, so a callback for which nothing was registered adds no updateControls element.
		/// </summary>
		private ControlsToUpdate controlsToUpdate;
		/// <summary>
		/// Written only through the DataSource setter, which accepts null, IListSource or
		/// IEnumerable.
		/// </summary>
		private object m_dataSource;
		/// <summary>
		/// Created lazily by Items. Null means no item was ever added or restored, which
		/// DataBindItems, SaveViewState and TrackViewState test before using it.
		/// </summary>
		private ComboBoxItemCollection items;
		private ITemplate itemTemplate;
		private GridEXFormatStyle itemsFormatStyle;
		private GridEXFormatStyle loadItemsFormatStyle;
		private ComboBoxLoadingOnDemandSettings loadingOnDemandSettings;
		/// <summary>
		/// Backing list shared by SchemeItems, which creates it, and StoredSchemeItems, which only
		/// reads it.
		/// </summary>
		private ComboBoxSchemeItemsList schemeItemsList;
		private GridEXFormatStyle selectedFormatStyle;
		/// <summary>
		/// Holds an item chosen through SelectedItem that is not in Items; the setter stores it and
		/// removes the view-state index. The getter returns it only while no index is stored, and
		/// SetSelectedIndexInternal clears it.
		/// </summary>
		internal ComboBoxItem selectedItem;
		/// <summary>
		/// Created by GetSchemeElementsHelper for the VisualStyle current at that moment, and set
		/// back to null by ResetColorScheme so the next call rebuilds it. RenderEditableArea reads
		/// this field directly.
		/// </summary>
		private ComboBoxScheme schemeElementsHelper;
		/// <summary>
		/// Data handed over by PerformDataBinding. HandlePostBackData falls back to DataSource
		/// while it is still null and then keeps that source here.
		/// </summary>
		private object m_externalDataSource;
		/// <summary>
		/// Raised only for the duration of PerformDataBind, around the base binding and item
		/// creation.
		/// </summary>
		internal bool m_willUseSelectedIndexOnPostBack;

		// The item position a post-back chose before the combo's data-bound items were made (the page binds the
		// combo after its post data is read); the combo takes it when it binds (-1 for none).
		private int pendingPostedIndex = -1;
		/// <summary>
		/// During an AJAX callback the color-scheme stylesheet URL is collected here instead of
		/// being registered, and RegisterEditControlDefinition sends it as a startup script.
		/// </summary>
		private StringBuilder cssIncludesLinks = new StringBuilder();
		/// <summary>
		/// CSS block built by RegisterEditControlCSSDefinition during an AJAX callback.
		/// RegisterEditControlDefinition sends it only if it is already set, so CSS registration
		/// has to run before definition registration for the block to reach the client.
		/// </summary>
		private string m_ajaxInitialClientDefinition;
		/// <summary>
		/// Maps an item key to a Pair: First is the CSS class name, and Second is the
		/// GridEXFormatStyle whose rule must still be written when the class name was generated
		/// rather than given. EnsureCSSItemsDictionary rebuilds it from scratch.
		/// </summary>
		internal Hashtable cssItemsDict;
		/// <summary>
		/// True only while LoadViewState is restoring the control's state.
		/// </summary>
		internal bool m_adding;
		/// <summary>
		/// True while HandleLoadingOnDemand raises the retrieve events and binds the retrieved
		/// data.
		/// </summary>
		internal bool m_isRetrievingItems;
		/// <summary>
		/// Argument kept by ICallbackEventHandler.RaiseCallbackEvent for GetCallbackResult. ASP.NET
		/// calls those two methods in that order within one callback.
		/// </summary>
		private string m_callBackArgument = string.Empty;
		/// <summary>
		/// Value of the AJAX client-state hidden field, read by LoadPostData on every post and
		/// handed to CustomCallBack handlers.
		/// </summary>
		private string m_ajaxClientStateForCallBack = string.Empty;
	#endregion

	#region Constructors
		/// <summary>
		/// Instantiate a new instance of the <see cref="ComboBox"/> class.
		/// </summary>
		public ComboBox() {}
	#endregion

	#region Overrides
		/// <summary>
		/// When overridden by a derived class, gets the HtmlTextWriterTag value that corresponds to this FieldBase object.
		/// </summary>
		/// <filterpriority>1</filterpriority>
		protected override HtmlTextWriterTag TagKey
		{
			// The outer element is a div; RenderContents nests the editor table inside it, and
			// Render then appends the dropdown div after it.
			get { return HtmlTextWriterTag.Div; }
		}

		/// <summary>
		/// Gets or sets a value indicating when the button used to hide and show the control items is highligted.
		/// </summary>
		[DefaultValue(HoverMode.HighlightButton)]
		public HoverMode HoverMode
		{
			get
			{
				object viewStateHoverMode = ViewState["HoverMode"];
				if (viewStateHoverMode != null)
					return (HoverMode) viewStateHoverMode;
				return HoverMode.HighlightButton;
			}
			set
			{
				// An undefined enum value throws. The default is stored as null, so the key leaves
				// view state and the getter reports HighlightButton again.
				if (!Enum.IsDefined(typeof(HoverMode), value))
					throw new InvalidEnumArgumentException();
				if (value != HoverMode.HighlightButton)
					ViewState["HoverMode"] = value;
				else  //set default value
					ViewState["HoverMode"] = null;
			}
		}
	#endregion

	#region AutoPostBack
		/// <summary>
		/// Gets or sets a value indicating whether a postback to the server automatically occurs when the user changes the selection.
		/// </summary>
		[DefaultValue(false)]
		[Description("Gets or sets a value indicating whether a postback to the server automatically occurs when the user changes the selection.")]
		public bool AutoPostBack
		{
			get
			{
				object viewStateValue = ViewState["AutoPostBack"];
				// A missing entry reads as false. Only true is ever stored, because the setter
				// writes null for false.
				return (viewStateValue != null) && ( (bool) viewStateValue );
			}
			set
			{
				// Nothing is written when the value is unchanged.
				if (value != AutoPostBack)
				{
					if (!value)
						ViewState["AutoPostBack"] = null; //pass default value
					else
						ViewState["AutoPostBack"] = value;
				}
			}
		}
	#endregion

	#region CallBackLoadingText
		/// <summary>
		/// Gets or sets the text to show when a callback operation is being executed.
		/// </summary>
		[DefaultValue("Processing Request...")]
		[Description("Gets or sets the text to show when a callback operation is being executed.")]
		public string CallBackLoadingText
		{
			get
			{
				string viewStateValue = (string) ViewState["CallBackLoadingText"];
				// An empty stored string also yields the default text, so this property never
				// returns an empty string.
				return string.IsNullOrEmpty(viewStateValue) ? "Processing Request..." : viewStateValue;
			}
			set
			{
				// The comparison ignores case. For example, "processing request..." is stored as
				// null and reads back as "Processing Request...".
				if (string.Compare(value, "Processing Request...", true) == 0)
					ViewState["CallBackLoadingText"] = null; //pass default value
				else
					ViewState["CallBackLoadingText"] = value;
			}
		}
	#endregion

	#region CharacterCasing
		/// <summary>
		/// Gets or sets a value specifying whether the control modifies the case of characters as they are typed.
		/// </summary>
		[DefaultValue(CharacterCasing.Normal)]
		[Description("Gets or sets a value specifying whether the control modifies the case of characters as they are typed.")]
		public CharacterCasing CharacterCasing
		{
			get
			{
				object viewStateValue = ViewState["CharacterCasing"];
				if (viewStateValue != null)
					return (CharacterCasing) viewStateValue;
				return CharacterCasing.Normal;
			}
			set
			{
				if (!Enum.IsDefined(typeof(CharacterCasing), value))
					throw new InvalidEnumArgumentException();
				if (value != CharacterCasing)
				{
					// Same pattern as the other enum properties: Normal is removed from view
					// state, and other values are stored only when they differ from the current
					// one.
					if (value == CharacterCasing.Normal)
						ViewState["CharacterCasing"] = null; //pass default value
					else
						ViewState["CharacterCasing"] = value;
				}
			}
		}
	#endregion

	#region ClientEvents
		/// <summary>
		/// Gets a ComboBoxClientEvents object to set up client events.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets a ComboBoxClientEvents object to set up client events.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ComboBoxClientEvents ClientEvents
		{
			get
			{
				// When the control is already tracking view state, the new object must start
				// tracking as well, or changes made to it during this request would not be saved.
				if (this.clientEvents == null)
				{
					this.clientEvents = new ComboBoxClientEvents();
					if (IsTrackingViewState)
						((IStateManager) this.clientEvents).TrackViewState();
				}
				return this.clientEvents;
			}
		}
	#endregion

	#region ComboStyle
		/// <summary>
		/// Gets or sets a value specifying the style of the combo box
		/// </summary>
		[DefaultValue(ComboStyle.Combo)]
		[Description("Gets or sets a value specifying the style of the combo box")]
		public ComboStyle ComboStyle
		{
			get
			{
				object viewStateValue = ViewState["ComboStyle"];
				if (viewStateValue != null)
					return (ComboStyle) viewStateValue;
				return ComboStyle.Combo;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ComboStyle), value))
					throw new InvalidEnumArgumentException();
				if (ComboStyle != value)
				{
					if (value == ComboStyle.Combo)
						ViewState["ComboStyle"] = null; //pass default value
					else
						ViewState["ComboStyle"] = value;
				}
			}
		}
	#endregion

	#region ControlsToUpdate
		/// <summary>
		/// Gets a collection of ASP.NET controls that should be updated during an AJAX callback.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ControlsToUpdate ControlsToUpdate
		{
			get
			{
				// Unlike the other lazily created children, this collection is neither tracked nor
				// saved in view state, so it has to be filled again on each request that uses it.
				if (this.controlsToUpdate == null)
					this.controlsToUpdate = new ControlsToUpdate();
				return this.controlsToUpdate;
			}
		}
	#endregion

	#region CustomCallBack event
		/// <summary>
		/// Occurs after the DoCustomCallBack client-side method was called.
		/// </summary>
		[Description("Occurs after the DoCustomCallBack client-side method was called.")]
		public event CustomCallBackEventHandler CustomCallBack
		{
			add
			{
				Events.AddHandler(EventCustomCallBack, value);
			}
			remove
			{
				Events.RemoveHandler(EventCustomCallBack, value);
			}
		}

		/// <summary>
		/// Raises the CustomCallBack event.
		/// </summary>
		/// <param name="e">A <see cref="CustomCallBackEventArgs"/> that contains the event data.</param>
		protected virtual void OnCustomCallBack(CustomCallBackEventArgs e) 
		{
			// The delegate is looked up by its key; a null entry means no handler is attached, and
			// nothing is raised.
			CustomCallBackEventHandler handler = (CustomCallBackEventHandler) Events[EventCustomCallBack];
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Runs for a callback whose argument contains the custom-callback marker. It raises
		/// CustomCallBack with the text after the first colon and the posted AJAX client state,
		/// then re-renders the item table. The result is a tag and content pair, "u" with the HTML,
		/// which GetPageClientState turns into a u element.
		/// </summary>
		private string[] HandleCustomCallBack(string eventArgument)
		{
			string[] result = new string[0];

			// For example, "a$Client$b:c" passes "c". An argument with no colon passes an empty
			// string.
			int separatorIndex = eventArgument.IndexOf(':');
			string argument = separatorIndex >= 0 ? eventArgument.Substring(separatorIndex + 1) : string.Empty;

			OnCustomCallBack(new CustomCallBackEventArgs(argument, m_ajaxClientStateForCallBack));

			// The CSS dictionary is rebuilt before rendering, because OutputPageEditableArea reads
			// item class names from it when the browser supports CSS.
			EnsureCSSItemsDictionary();

			StringWriter stringWriter = new StringWriter();
			HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
			this.OutputPageEditableArea(htmlWriter);
			result = new string[2] { "u", stringWriter.ToString() };

			return result;
		}
	#endregion

	#region DataMember
		/// <summary>
		/// Gets or sets the name of a list in a data source for which the drop down list displays its data.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets the name of a list in a data source for which the drop down list displays its data.")]
		public string DataMember
		{
			get
			{
				string viewStateValue = (string) ViewState["DataMember"];
				return !string.IsNullOrEmpty(viewStateValue) ? viewStateValue : string.Empty;
			}
			set
			{
				// Null and empty are both stored as null, so the getter always returns empty
				// rather than null.
				if (string.IsNullOrEmpty(value))
					ViewState["DataMember"] = null; //pass default value
				else
					ViewState["DataMember"] = value;
			}
		}
	#endregion

	#region DataSource
		/// <summary>
		/// Gets or sets the data source for the dropdown list.
		/// </summary>
		[DefaultValue(null)]
		[Bindable(true)]
		[Description("Gets or sets the data source for the dropdown list.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object DataSource
		{
			get
			{
				return m_dataSource;
			}
			set
			{
				// Accepts null, IListSource or IEnumerable. Any other object throws
				// InvalidOperationException and leaves the current source and the empty flag
				// unchanged.
				if (value == null || ( (value is IListSource) || (value is IEnumerable) ))
				{
					m_dataSource = value;
					// Clearing the source also clears DataMember and marks the instance empty.
					if (m_dataSource == null)
						DataMember = string.Empty;
					SetIsEmptyInstance(m_dataSource == null);
				}
				else
					throw new InvalidOperationException("Cannot set a DataSource that is not an IList, IListSource, IEnumerable or null");
			}
		}
		/// <summary>
		/// Reports whether the last DataSource assignment was null; it is true before any
		/// assignment.
		/// </summary>
		internal bool GetIsEmptyInstance() { return m_isEmptyInstance; }
		internal void SetIsEmptyInstance(bool value) { m_isEmptyInstance = value; }
	#endregion

	#region DisplayMember
		/// <summary>
		/// Gets or sets a string that specifies the property of the data source whose contents you want to display.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a string that specifies the property of the data source whose contents you want to display.")]
		public string DisplayMember
		{
			get
			{
				string viewStateValue = (string) ViewState["DisplayMember"];
				return !string.IsNullOrEmpty(viewStateValue) ? viewStateValue : string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					ViewState["DisplayMember"] = null; //pass default value
				else
					ViewState["DisplayMember"] = value;
			}
		}
	#endregion

	#region DropDownImage
		/// <summary>
		/// Gets or sets a value containing the image to use as a dropdown button indicator.
		/// </summary>
		[DefaultValue("jsDropDown.gif")]
		[Description("Gets or sets a value containing the image to use as a dropdown button indicator.")]
		[Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
		public string DropDownImage
		{
			get
			{
				string viewStateValue = (string) ViewState["DropDownImage"];
				return !string.IsNullOrEmpty(viewStateValue) ? viewStateValue : ResourcesNames.STR_3482;
			}
			set
			{
				// The comparison ignores case, so any casing of the default image name is stored
				// as null.
				if (string.Compare(value, ResourcesNames.STR_3482, true) == 0)
					ViewState["DropDownImage"] = null; //pass default value
				else
					ViewState["DropDownImage"] = value;
			}
		}
		// The combo is shown in the designer: its item templates are not data-bound.
		internal bool ViewOnly
		{
			get { return IsInDesignMode; }
		}

		/// <summary>
		/// Only the default image name is resolved through GetImageUrl. A custom value is returned
		/// as given, so it must already be a usable URL.
		/// </summary>
		internal string GetDropDownImageUrl()
		{
			if (string.Compare(DropDownImage, ResourcesNames.STR_3482, true) == 0)
				return GetImageUrl(DropDownImage);
			return DropDownImage;
		}
	#endregion

	#region DropDownHeight
		/// <summary>
		/// Gets or sets a value to use as a fixed height for the dropdown. 
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[Description("Gets or sets a value to use as a fixed height for the dropdown.")]
		public Unit DropDownHeight
		{
			get
			{
				object viewStateValue = ViewState["DropDownHeight"];
				if (viewStateValue != null)
					return (Unit) viewStateValue;
				return Unit.Empty;
			}
			set
			{
				// An empty Unit is the default and is removed from view state. RenderEditableArea
				// applies this height only when the mode is Fixed and the value is not empty.
				if (value.IsEmpty) //pass default value
					ViewState["DropDownHeight"] = null;
				else
					ViewState["DropDownHeight"] = value;
			}
		}
	#endregion

	#region DropDownHeightMode
		/// <summary>
		/// Gets or sets a value indicating the height of dropdown. 
		/// </summary>
		[DefaultValue(DropDownHeightMode.SameAsContent)]
		public DropDownHeightMode DropDownHeightMode
		{
			get
			{
				object viewStateValue = ViewState["DropDownHeightMode"];
				if (viewStateValue != null)
					return (DropDownHeightMode) viewStateValue;
				return DropDownHeightMode.SameAsContent;
			}
			set
			{
				if (!Enum.IsDefined(typeof(DropDownHeightMode), value))
					throw new InvalidEnumArgumentException();
				//
				if (value == DropDownHeightMode.SameAsContent)
					ViewState["DropDownHeightMode"] = null; //pass default value
				else
					ViewState["DropDownHeightMode"] = value;
			}
		}
	#endregion

	#region DropDownWidth
		/// <summary>
		/// Gets or sets a value to use as a fixed width for the dropdown. 
		/// </summary>
		[DefaultValue(typeof(Unit), "")]
		[Description("Gets or sets a value to use as a fixed width for the dropdown.")]
		public Unit DropDownWidth
		{
			get
			{
				object viewStateValue = ViewState["DropDownWidth"];
				if (viewStateValue != null)
					return (Unit) viewStateValue;
				return Unit.Empty;
			}
			set
			{
				if (value.IsEmpty) //pass default value
					ViewState["DropDownWidth"] = null;
				else
					ViewState["DropDownWidth"] = value;
			}
		}
	#endregion

	#region DropDownWidthMode
		/// <summary>
		/// Gets or sets a value indicating the width of dropdown. 
		/// </summary>
		[DefaultValue(DropDownWidthMode.SameAsEditor)]
		public DropDownWidthMode DropDownWidthMode
		{
			get
			{
				object viewStateValue = ViewState["DropDownWidthMode"];
				if (viewStateValue != null)
					return (DropDownWidthMode) viewStateValue;
				return DropDownWidthMode.SameAsEditor;
			}
			set
			{
				if (!Enum.IsDefined(typeof(DropDownWidthMode), value))
					throw new InvalidEnumArgumentException();
				//
				if (value == DropDownWidthMode.SameAsEditor)
					ViewState["DropDownWidthMode"] = null; //pass default value
				else
					ViewState["DropDownWidthMode"] = value;
			}
		}
	#endregion

	#region IndentWidth
		/// <summary>
		/// Gets or sets the distance, in pixels, in an indent.
		/// </summary>
		[DefaultValue(20)]
		[Description("Gets or sets the distance, in pixels, in an indent.")]
		public int IndentWidth
		{
			get
			{
				object viewStateValue = ViewState["IndentWidth"];
				if (viewStateValue != null)
					return (int) viewStateValue;
				return 20;
			}
			set
			{
				// Twenty is the default and is kept out of view state. OutputPageEditableArea
				// compares each item's own indent against this value.
				if (value == 20)
					ViewState["IndentWidth"] = null; //pass default value
				else
					ViewState["IndentWidth"] = value;
			}
		}
	#endregion

	#region Items
		/// <summary>
		/// Gets an object representing the collection of the items contained in this control.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets an object representing the collection of the items contained in this control.")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ComboBoxItemCollection Items
		{
			get
			{
				if (this.items == null)
				{
					// The collection is given this control as its owner.
					this.items = new ComboBoxItemCollection(this);
					if (IsTrackingViewState)
						((IStateManager) this.items).TrackViewState();
				}
				return this.items;
			}
		}
	#endregion

	#region ItemTemplate
		/// <summary>
		/// Gets or sets a template containing the item html
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[TemplateContainer(typeof(ComboBoxItemTemplate))]
		public ITemplate ItemTemplate
		{
			// Not saved in view state; it comes from markup through AddParsedSubObject.
			// GetClientProperties reports only whether it is set.
			get { return itemTemplate; }
			set { itemTemplate = value; }
		}
	#endregion

	#region ItemsFormatStyle
		/// <summary>
		/// Gets the GridEXFormatStyle used to render the items
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets the GridEXFormatStyle used to render the items")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEXFormatStyle ItemsFormatStyle
		{
			get
			{
				if (this.itemsFormatStyle == null)
				{
					this.itemsFormatStyle = new GridEXFormatStyle(this);
					if (IsTrackingViewState)
						((IStateManager) this.itemsFormatStyle).TrackViewState();
				}
				return this.itemsFormatStyle;
			}
		}
		/// <summary>
		/// Builds a new GridEXFormatStyle from ItemsFormatStyle and merges ControlStyle into it. It
		/// is used for the item table and for unselected items that have no style of their own.
		/// </summary>
		private GridEXFormatStyle GetDefaultItemsFormatStyle()
		{
			GridEXFormatStyle formatStyle = new GridEXFormatStyle(ItemsFormatStyle);
			formatStyle.MergeWith(ControlStyle);
			return formatStyle;
		}
	#endregion

	#region LoadItemsFormatStyle
		/// <summary>
		/// Styles the retrieve-indicator and items-count rows of the on-demand area when no color
		/// scheme is used. AddParsedSubObject replaces it with a parsed style named
		/// LoadItemsIndicator.
		/// </summary>
		[Description("")]
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEXFormatStyle LoadItemsFormatStyle
		{
			get
			{
				if (this.loadItemsFormatStyle == null)
				{
					this.loadItemsFormatStyle = new GridEXFormatStyle(this);
					if (IsTrackingViewState)
						((IStateManager) this.loadItemsFormatStyle).TrackViewState();
				}
				return this.loadItemsFormatStyle;
			}
		}
	#endregion

	#region OperationMode
		/// <summary>
		/// Gets or sets the mode that will use the control to operate.
		/// </summary>
		[DefaultValue(OperationMode.Server)]
		[Description("Gets or sets the mode that will use the control to operate. ")]
		public OperationMode OperationMode
		{
			get
			{
				object viewStateValue = ViewState["OperationMode"];
				if (viewStateValue != null)
					return (OperationMode) viewStateValue;
				return OperationMode.Server;
			}
			set
			{
				if (!Enum.IsDefined(typeof(OperationMode), value))
					throw new InvalidEnumArgumentException();
				// GetClientProperties sends 1 to the client only for CallBack and 0 for the other
				// modes.
				if (value == OperationMode.Server)
					ViewState["OperationMode"] = null; //pass default value
				else
					ViewState["OperationMode"] = value;
			}
		}
	#endregion

	#region LoadingMode
		/// <summary>
		/// Gets or sets a value containing the loading mode of combo box items.
		/// </summary>
		[DefaultValue(ComboBoxLoadingMode.OnPageLoad)]
		[Description("Gets or sets a value containing the loading mode of combo box items.")]
		public ComboBoxLoadingMode LoadingMode
		{
			get
			{
				object viewStateValue = ViewState["LoadingMode"];
				if (viewStateValue != null)
					return (ComboBoxLoadingMode) viewStateValue;
				return ComboBoxLoadingMode.OnPageLoad;
			}
			set
			{
				if (!Enum.IsDefined(typeof(ComboBoxLoadingMode), value))
					throw new InvalidEnumArgumentException();

				// OnDemand renders an empty item table at first and adds the loading area; the
				// items then arrive through the LoadCombo or auto-complete callbacks.
				if (value == ComboBoxLoadingMode.OnPageLoad)
					ViewState["LoadingMode"] = null; //pass default value
				else
					ViewState["LoadingMode"] = value;
			}
		}
	#endregion

	#region LoadingOnDemandSettings
		/// <summary>
		/// Gets a <see cref="ComboBoxLoadingOnDemandSettings"/> object representing Loading On Demand Settings
		/// </summary>
		[DefaultValue(null)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[NotifyParentProperty(true)]
		public ComboBoxLoadingOnDemandSettings LoadingOnDemandSettings
		{
			get
			{
				if (this.loadingOnDemandSettings == null)
				{
					// The lazy settings receive this control through the constructor. A settings
					// object parsed from markup gets its owner assigned in AddParsedSubObject
					// instead.
					this.loadingOnDemandSettings = new ComboBoxLoadingOnDemandSettings(this);
					if (IsTrackingViewState)
						((IStateManager) this.loadingOnDemandSettings).TrackViewState();
				}
				return this.loadingOnDemandSettings;
			}
		}
	#endregion

	#region SchemeItems
		/// <summary>
		/// For internal use only
		/// </summary>
		[Bindable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(true)]
		public ComboBoxSchemeItemsList SchemeItems
		{
			get
			{
				// Holds the class names per scheme item that are used when the visual style is
				// Custom. Stored scheme items from markup fill it through AddParsedSubObject.
				if (this.schemeItemsList == null)
				{
					this.schemeItemsList = new ComboBoxSchemeItemsList();
					if (IsTrackingViewState)
						((IStateManager) this.schemeItemsList).TrackViewState();
				}
				return this.schemeItemsList;
			}
		}
	#endregion

	#region StoredSchemeItems
		/// <summary>
		/// For internal use only
		/// </summary>
		[Bindable(false)]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public ComboBoxStoredSchemeItemsList StoredSchemeItems
		{
			get
			{
				// Returns a copy only when the list exists, reports itself dirty, and the copy has
				// at least one entry; in every other case it returns null.
				if (this.schemeItemsList == null)
					return null;
				if (this.schemeItemsList.IsDirty())
				{
					ComboBoxStoredSchemeItemsList list = new ComboBoxStoredSchemeItemsList();
					this.schemeItemsList.CopySchemeItemsTo(list);
					if (list.Count == 0)
						return null;
					return list;
				}
				return null;
			}
		}
	#endregion

	#region SelectedFormatStyle
		/// <summary>
		/// Gets the GridEXFormatStyle used to draw the selected item
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets the GridEXFormatStyle used to draw the selected item")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEXFormatStyle SelectedFormatStyle
		{
			get
			{
				if (this.selectedFormatStyle == null)
				{
					this.selectedFormatStyle = new GridEXFormatStyle(this);
					if (IsTrackingViewState)
						((IStateManager) this.selectedFormatStyle).TrackViewState();
				}
				return this.selectedFormatStyle;
			}
		}
		/// <summary>
		/// Builds a new style from SelectedFormatStyle with ControlStyle merged in. The inline
		/// rendering path uses it for the selected row, and EnsureCSSItemsDictionary uses it for
		/// the selected-item entry.
		/// </summary>
		private GridEXFormatStyle GetDefaultSelectedFormatStyle()
		{
			GridEXFormatStyle formatStyle = new GridEXFormatStyle(SelectedFormatStyle);
			formatStyle.MergeWith(ControlStyle);
			return formatStyle;
		}
	#endregion

	#region SelectedIndex
		/// <summary>
		/// Gets or sets the index of the selected item.
		/// </summary>
		[DefaultValue(-1)]
		[Description("Gets or sets the index of the selected item.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedIndex
		{
			get
			{
				// Reads the index kept in view state and returns -1 when none is stored, which
				// includes a selection that is an item outside Items.
				object retVal = ViewState["SelectedIndex"];
				if (retVal != null)
					return (int) retVal;
				return -1;
			}
			set
			{
				// Runs on a real change, and also for -1 while m_text is non-null. Because m_text
				// starts empty, setting -1 normally clears the selection and raises the change
				// events even when nothing was selected; this is skipped only after post data left
				// m_text null.
				if (value != SelectedIndex || value == -1 && m_text != null)
				{
					if (value < 0)
					{
						SelectedItem = null;
					}
					else
					{
						// Indexes past the end throw. Negative values never reach this check,
						// because they take the clearing branch.
						if (value >= Items.Count)
							throw new ArgumentOutOfRangeException(ResourcesNames.STR_3484);

						// The SelectedItem setter stores the index and value and raises all three
						// change events.
						SelectedItem = Items[value];
						ViewState["SelectedIndex"] = value;
					}
				}
			}
		}
		/// <summary>
		/// Stores an index without checking it against Items and raises only SelectedIndexChanged.
		/// LoadPostData uses it for an on-demand combo whose items have not been loaded on this
		/// request.
		/// </summary>
		private void SetSelectedIndex(int index, object selectedValue)
		{
			if (index != SelectedIndex)
			{
				ViewState["SelectedIndex"] = index;
				OnSelectedIndexChanged(EventArgs.Empty);
			}
		}
	#endregion

	#region SelectedItem
		/// <summary>
		/// Gets or sets the currently selected item in the control.
		/// </summary>
		[DefaultValue(null)]
		[Description("Gets or sets the currently selected item in the control.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ComboBoxItem SelectedItem
		{
			get
			{
				// With a stored index, the item is looked up in Items. Any failure, for example
				// index 5 with three items, yields null instead of an exception. Without an index,
				// the selectedItem field is returned.
				object viewStateValue = ViewState["SelectedIndex"];
				if (viewStateValue == null)
					return (selectedItem != null) ? selectedItem : null;
				ComboBoxItem retVal = null;
				try
				{
					retVal = Items[(int) viewStateValue];
				}
				catch {}
				return retVal;
			}
			set
			{
				if (value != SelectedItem || value == null && m_text != null)
				{
					if (value == null)
					{
						ViewState["SelectedIndex"] = null;
						ViewState["SelectedValue"] = null;
					}
					else
					{
						// An item found in Items is recorded by its position. An item not in Items
						// is kept in selectedItem and the stored index is removed, so the getter
						// returns the field. In both cases SelectedValue takes the item's Value.
						int index = Items.IndexOf(value);
						if (index == -1)
						{
							selectedItem = value;
							ViewState["SelectedIndex"] = null;
						}
						else
							ViewState["SelectedIndex"] = index;
						ViewState["SelectedValue"] = value.Value;
					}
					// Raises SelectedIndexChanged, SelectedItemChanged and SelectedValueChanged
					// together after view state is already updated, even if only some of them
					// changed.
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Sets the index without validation, without updating SelectedValue and without raising
		/// events. It clears selectedItem so the getter reads from Items only; VerifyUpdateItems
		/// can bring SelectedValue back in line.
		/// </summary>
		internal void SetSelectedIndexInternal(int index)
		{
			ViewState["SelectedIndex"] = index;
			selectedItem = null;
		}
	#endregion

	#region SelectedValue
		/// <summary>
		/// Gets or sets the value of the selected item.
		/// </summary>
		[DefaultValue(null)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedValue
		{
			// Read straight from view state. It holds whatever the SelectedItem setter or
			// VerifyUpdateItems last stored and is not recomputed from Items.
			get { return ViewState["SelectedValue"]; }
			set
			{
				// On object, != compares references. A separately boxed equal value, such as a new
				// 5 against a stored 5, therefore still goes through the lookup.
				if (value != SelectedValue)
				{
					if (value == null)
					{
						SelectedItem = null;
					}
					else
					{
						try
						{
							// The item is found through the collection's object indexer. If the
							// lookup throws, the selection is cleared instead of raising the
							// exception.
							ComboBoxItem item = Items[value];
							SelectedItem = item;
						}
						catch
						{
							SelectedItem = null;
						}
					}
				}
			}
		}
	#endregion

	#region Text
		/// <summary>
		/// Gets the text associated with this control.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets the text associated with this control.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				// The selected item's text wins. Otherwise the typed or posted text is returned,
				// with null read as empty.
				if (SelectedItem != null)
					return SelectedItem.Text;
				if (m_text == null)
					return string.Empty;
				return m_text;
			}
		}
	#endregion

	#region ValueMember
		/// <summary>
		/// Gets or sets a string that specifies the property of the data source from which to render the value.
		/// </summary>
		[DefaultValue("")]
		[Description("Gets or sets a string that specifies the property of the data source from which to render the value.")]
		public string ValueMember
		{
			get
			{
				string viewStateValue = (string) ViewState["ValueMember"];
				return !string.IsNullOrEmpty(viewStateValue) ? viewStateValue : string.Empty;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
					ViewState["ValueMember"] = null; //pass default value
				else
					ViewState["ValueMember"] = value;
			}
		}
	#endregion

		internal ComboBoxScheme GetSchemeElementsHelper()
		{
			// The helper is created once for the VisualStyle current at that moment. A later style
			// change is picked up only after ResetColorScheme clears the cache.
			if (schemeElementsHelper == null)
				schemeElementsHelper = new ComboBoxScheme(this, VisualStyle);
			return schemeElementsHelper;
		}
	#region LoadingItem
		/// <summary>
		/// Occurs each time a ComboBoxItem is loaded
		/// </summary>
		[Description("Occurs each time a ComboBoxItem is loaded")]
		public event ItemLoadEventHandler LoadingItem
		{
			add
			{
				Events.AddHandler(EventLoadingItem, value);
			}
			remove
			{
				Events.RemoveHandler(EventLoadingItem, value);
			}
		}

		/// <summary>
		/// Raises the LoadingItem event.
		/// </summary>
		/// <param name="e">A <see cref="ItemLoadEventArgs"/> that contains the event data.</param>
		protected virtual void OnLoadingItem(ItemLoadEventArgs e) 
		{
			ItemLoadEventHandler handler = (ItemLoadEventHandler) Events[EventLoadingItem];
			if (handler != null)
				handler(this, e);
		}
		/// <summary>
		/// Wraps the item in ItemLoadEventArgs and raises LoadingItem. It is internal so that other
		/// classes in the assembly can raise the event.
		/// </summary>
		internal void HandleLoadingItem(ComboBoxItem item)
		{
			// raise ItemLoad server-side event
			this.OnLoadingItem(new ItemLoadEventArgs(item));
		}
	#endregion

	#region ItemsRetrieved event
		/// <summary>
		/// Occurs when the items were loaded on demand.
		/// </summary>
		[Description("Occurs when the items were loaded on demand.")]
		public event RetrieveItemsActionEventHandler ItemsRetrieved
		{
			add
			{
				Events.AddHandler(EventItemsRetrieved, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemsRetrieved, value);
			}
		}

		/// <summary>
		/// Raises the ItemsRetrieved event.
		/// </summary>
		/// <param name="e">A <see cref="RetrieveItemsActionEventArgs"/> that contains the event data.</param>
		protected virtual void OnItemsRetrieved(RetrieveItemsActionEventArgs e)
		{
			RetrieveItemsActionEventHandler handler = (RetrieveItemsActionEventHandler) Events[EventItemsRetrieved];
			if (handler != null)
				handler(this, e);
		}	
	#endregion

	#region RetrievingItems event
		/// <summary>
		/// Occurs when the control is retrieving items on demand.
		/// </summary>
		[Description("Occurs when the control is retrieving items on demand.")]
		public event RetrieveItemsActionCancelEventHandler RetrievingItems
		{
			add
			{
				Events.AddHandler(EventRetrievingItems, value);
			}
			remove
			{
				Events.RemoveHandler(EventRetrievingItems, value);
			}
		}

		/// <summary>
		/// Raises the RetrievingItems event.
		/// </summary>
		/// <param name="e">A <see cref="RetrieveItemsActionCancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnRetrievingItems(RetrieveItemsActionCancelEventArgs e)
		{
			RetrieveItemsActionCancelEventHandler handler = (RetrieveItemsActionCancelEventHandler) Events[EventRetrievingItems];
			if (handler != null)
				handler(this, e);
		}
	#endregion

	#region SelectedIndexChanged event
		/// <summary>
		/// Occurs when the SelectedIndex property has changed. 
		/// </summary>
		public event EventHandler SelectedIndexChanged
		{
			add
			{
				Events.AddHandler(EventSelectedIndexChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedIndexChanged, value);
			}
		}

		/// <summary>
		/// Raises the SelectedIndexChanged event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedIndexChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[EventSelectedIndexChanged];
			if (handler != null)
				handler(this, e);
		}
	#endregion

	#region SelectedItemChanged event
		/// <summary>
		/// Occurs when the SelectedItem property has changed. 
		/// </summary>
		public event EventHandler SelectedItemChanged
		{
			add
			{
				Events.AddHandler(EventSelectedItemChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedItemChanged, value);
			}
		}

		/// <summary>
		/// Raises the SelectedItemChanged event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedItemChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[EventSelectedItemChanged];
			if (handler != null)
				handler(this, e);
		}
	#endregion

	#region SelectedValueChanged event
		/// <summary>
		/// Occurs when the SelectedValue property has changed. 
		/// </summary>
		public event EventHandler SelectedValueChanged
		{
			add
			{
				Events.AddHandler(EventSelectedValueChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventSelectedValueChanged, value);
			}
		}

		/// <summary>
		/// Raises the SelectedValueChanged event.
		/// </summary>
		/// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectedValueChanged(EventArgs e)
		{
			EventHandler handler = (EventHandler) Events[EventSelectedValueChanged];
			if (handler != null)
				handler(this, e);
		}
	#endregion

		/// <summary>
		/// Raises the three change events in index, item, value order. Handlers already see the new
		/// view-state values, because the setters write them before calling here.
		/// </summary>
		private void NotifyChanges()
		{
			OnSelectedIndexChanged(EventArgs.Empty);
			OnSelectedItemChanged(EventArgs.Empty);
			OnSelectedValueChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Routes a format style parsed from markup by its naming property: SelectedItem replaces
		/// SelectedFormatStyle, ComboEditor replaces ItemsFormatStyle, and LoadItemsIndicator
		/// replaces LoadItemsFormatStyle. Each becomes a new style merged from the parsed one. A
		/// style with no naming property, or with any other name, is ignored.
		/// </summary>
		private void MergeSchemeItemsFormatStyle(GridEXFormatStyle formatStyle)
		{
			string schemeItem = formatStyle._NamingProperty;
			if (schemeItem == null)
				return;
			if (schemeItem == ComboBoxSchemeItem.SelectedItem.ToString())
			{
				// Assigned to the field rather than through the property, so a new object replaces
				// any earlier one. It starts tracking before the merge whenever the control is
				// already tracking.
				selectedFormatStyle = new GridEXFormatStyle(this);
				if (IsTrackingViewState)
					((IStateManager) this.selectedFormatStyle).TrackViewState();
				this.selectedFormatStyle.MergeWith(formatStyle);
			}
			else if (schemeItem == ComboBoxSchemeItem.ComboEditor.ToString())
			{
				itemsFormatStyle = new GridEXFormatStyle(this);
				if (IsTrackingViewState)
					((IStateManager) this.itemsFormatStyle).TrackViewState();
				itemsFormatStyle.MergeWith(formatStyle);
			}
			else if (schemeItem == ComboBoxSchemeItem.LoadItemsIndicator.ToString())
			{
				loadItemsFormatStyle = new GridEXFormatStyle(this);
				if (IsTrackingViewState)
					((IStateManager) this.loadItemsFormatStyle).TrackViewState();
				loadItemsFormatStyle.MergeWith(formatStyle);
			}
		}

	#region Private Functions

		/// <summary>
		/// Adds ASP.NET server tag attributes to the opening HTML tag.
		/// </summary>
		/// <param name="output">The HtmlTextWriter the rendering output is written into.</param>
		protected override void AddAttributesToRender(HtmlTextWriter output)
		{
			// Writes the name attribute, then the base attributes while TabIndex and Height are
			// cleared, so the outer div carries neither. RenderContents puts TabIndex on the inner
			// text input instead.
			Unit heightUnit = Height;
			output.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			
			// The original values are restored right after base rendering, so later code and saved
			// state still see them.
			short oldTabIndex = TabIndex;
			TabIndex = 0;
			Height = Unit.Empty;
			base.AddAttributesToRender(output);
			TabIndex = oldTabIndex;
			Height = heightUnit;
		}

		/// <summary>
		/// When implemented by a class, adds a parsed child object to the object.
		/// </summary>
		/// <param name="obj">An Object that is the child object to add to this object.</param>
		protected override void AddParsedSubObject(Object obj)
		{
			// Dispatches children parsed from markup by type; objects of any other type are
			// dropped. The ComboBoxItemTemplate check comes before the ITemplate check, so such a
			// wrapper contributes its inner ItemTemplate.
			if (obj is ComboBoxItem)
			{
				// The item is added to the collection before EnsureParented is called on it.
				Items.Add((ComboBoxItem) obj);
				((ComboBoxItem) obj).EnsureParented();
			}
			else if (obj is GridEXFormatStyle)
			{
				MergeSchemeItemsFormatStyle((GridEXFormatStyle) obj);
			}
			else if (obj is ComboBoxClientEvents)
			{
				this.clientEvents = (ComboBoxClientEvents) obj;
				if (IsTrackingViewState)
					((IStateManager) this.clientEvents).TrackViewState();
			}
			else if (obj is ComboBoxLoadingOnDemandSettings)
			{
				this.loadingOnDemandSettings = (ComboBoxLoadingOnDemandSettings) obj;
				// Unlike the lazily created settings, the parsed object is given this control as
				// owner here and is not put under tracking.
				this.loadingOnDemandSettings.comboBox = this;
			}
			else if (obj is StoredSchemeItem)
			{
				StoredSchemeItem storedSchemeItem = (StoredSchemeItem) obj;
				// The stored item's UseID is cast to ComboBoxSchemeItem, and its CSS becomes that
				// scheme item's class name.
				SchemeItems[(ComboBoxSchemeItem) storedSchemeItem.UseID] = storedSchemeItem.CSS;
			}
			else if (obj is ComboBoxItemTemplate)
			{
				ItemTemplate = ( (ComboBoxItemTemplate) obj).ItemTemplate;
			}
			else if (obj is ITemplate)
			{
				ItemTemplate = (ITemplate) obj;
			}
		}

		/// <summary>
		/// Resolves the source with GridEX.ResolveDataSource and the data member, resets child
		/// controls and their view state, then adds one item per enumerated record. If the list
		/// ends up non-empty, a selection of -1 or past the end moves to the first item. For
		/// example, 3 records with SelectedIndex 5 leave SelectedIndex at 0.
		/// </summary>
		private void DataBindItems(object dataSourceObj, string dataMember)
		{
			IEnumerable dataSource = GridEX.ResolveDataSource(dataSourceObj, dataMember) as IEnumerable;

			// Previously bound items are cleared only when a source resolved; a null source leaves
			// the existing items in place.
			if (items != null && dataSource != null)
				items.ClearBoundItems();

			Controls.Clear();
			ClearChildViewState();
			// The base TrackViewState is called, so this control's child state objects are not
			// re-tracked here, while items added next are still recorded.
			base.TrackViewState();

			if (dataSource != null)
			{
				IEnumerator enumerator = dataSource.GetEnumerator();
				while (enumerator.MoveNext())
				{
					// Each record object becomes a new item.
					ComboBoxItem newItem = new ComboBoxItem(enumerator.Current, true);
					Items.Add(newItem);
				}
				if (items != null && items.Count > 0)
				{
					if (SelectedIndex == -1 || SelectedIndex >= items.Count)
						SelectedIndex = 0;
				}
			}
		}

		/// <summary>
		/// Binds from the data captured by PerformDataBinding, or from DataSource when nothing was
		/// captured, using DataMember. The chosen source stays in the field, so a later call reuses
		/// it instead of reading DataSource again.
		/// </summary>
		private void HandlePostBackData()
		{
			if (m_externalDataSource == null)
				m_externalDataSource = DataSource;
			DataBindItems(m_externalDataSource, DataMember);
		}
	#endregion

	#region Public functions

		/// <summary>
		/// Returns a three-part version number of the form major.minor.build.
		/// </summary>
		/// <returns>A three-part version number of the form major.minor.build.</returns>
		public static string GetVersionString()
		{
			// Uses the version of the assembly that contains this class; Version.ToString returns
			// as many parts as that version defines.
			Version version = typeof(ComboBox).Assembly.GetName().Version;
			return version.ToString();
		}

		/// <summary>
		/// Populates a System.Web.UI.WebControls.ListControl with the results of the binding to a data source.
		/// </summary>
		protected override void PerformSelect()
		{
			base.PerformSelect();
		}

		/// <summary>
		/// When overridden in a derived class, binds data from the specified data source.
		/// </summary>
		/// <param name="data">An enumerable list of data items that are used to populate the items in the control.</param>
		protected override void PerformDataBinding(IEnumerable data)
		{
			// Only keeps the enumerable supplied by the base binding; PerformDataBind builds the
			// items from it afterwards through HandlePostBackData.
			m_externalDataSource = data;
		}

		/// <summary> 
		/// Binds the combo box items to the data source.
		/// </summary>
		public override void DataBind()
		{
			// Replaces the base behaviour with PerformDataBind, which does nothing in design mode.
			PerformDataBind();
		}

		private void PerformDataBind()
		{
			if (IsInDesignMode)
				return;
			// base.DataBind runs before the items are built, so any data that PerformDataBinding
			// stores during it is what HandlePostBackData binds.
			m_willUseSelectedIndexOnPostBack = true;
			base.DataBind();
			HandlePostBackData();
			// A posted position that lay beyond the items known to LoadPostData is applied now if
			// the new items reach it. For example, a posted 4 is applied once there are at least 5
			// items and dropped otherwise. The pending value is reset either way, so it cannot
			// leak into a later bind.
			if (this.pendingPostedIndex >= 0 && this.pendingPostedIndex < Items.Count)
				SelectedIndex = this.pendingPostedIndex;
			this.pendingPostedIndex = -1;
			m_willUseSelectedIndexOnPostBack = false;
		}
	#endregion

	#region Protected functions

		/// <summary>
		/// Drops the cached scheme helper so that it is rebuilt with the current VisualStyle on
		/// next use.
		/// </summary>
		protected override void ResetColorScheme()
		{
			base.ResetColorScheme();
			schemeElementsHelper = null;
		}

		/// <summary>
		/// Key used for AJAX rendering of the startup script.
		/// </summary>
		protected internal override string AJAXScriptID
		{
			// Built from a resource format string and ClientID, so each combo on a page registers
			// under its own key.
			get
			{
				return string.Format(ResourcesNames.STR_3037, ClientID);
			}
		}

		/// <summary>
		/// Registers client script files 
		/// </summary>
		protected override void RegisterEditControlScripts()
		{
			// In an AJAX callback the three script URLs are sent together through the AJAX script
			// manager. On a normal request the first file is registered under one key and the
			// other two under a second key.
			if (IsAJAXCallback)
			{
				StringBuilder ajaxListeners = new StringBuilder();
				ajaxListeners.AppendFormat(ResourcesNames.STR_3485, GetScriptFileUrlEx(ResourcesNames.STR_3459), GetScriptFileUrlEx(ResourcesNames.STR_3464), GetScriptFileUrlEx(ResourcesNames.STR_3466));
				JanusCommon.RegisterAJAXClientScripts(AjaxScriptManager, this, typeof(ComboBox), AJAXScriptID, ajaxListeners);
			}
			else
			{
				string[] jsFile = new string[]{GetScriptFileUrlEx(ResourcesNames.STR_3459)};
				JanusClient.RegisterScriptsEx(this, jsFile, ResourcesNames.STR_3460);
				jsFile = new string[]{GetScriptFileUrlEx(ResourcesNames.STR_3464), GetScriptFileUrlEx(ResourcesNames.STR_3466)};
				JanusClient.RegisterScriptsEx(this, jsFile, ResourcesNames.STR_3465);
			}
		}

		/// <summary>
		/// Rewrites the stored SelectedValue with the selected item's Value when JNSBQ.IsDifferent
		/// reports a difference. It writes view state directly and raises no change event.
		/// </summary>
		internal void VerifyUpdateItems()
		{
			if (SelectedItem != null && JNSBQ.IsDifferent(SelectedValue, SelectedItem.Value))
				this.ViewState["SelectedValue"] = SelectedItem.Value;
		}

		/// <summary>
		/// Returns the class-name half of a dictionary entry. EnsureCSSItemsDictionary must have
		/// run and the key must exist; a missing key yields a null Pair and a
		/// NullReferenceException.
		/// </summary>
		private string GetCSSClassName(string key)
		{
			Pair pairCss = (Pair) cssItemsDict[key];
			return (string) pairCss.First;
		}

		/// <summary>
		/// Quotes the class names for the item entry and the selected-item entry in single quotes
		/// and places them into the client CSS definition.
		/// </summary>
		private string GetClientCssDefinition()
		{
			StringBuilder classes = new StringBuilder();
			classes.Append(string.Format("'{0}'", GetCSSClassName("val")));
			classes.Append("");
			classes.Append(string.Format("'{0}'", GetCSSClassName("")));
			return string.Format("", classes.ToString());
		}

		/// <summary>
		/// Appends, in a fixed order, the values the client object receives: selected value,
		/// selected index, two event flags, casing, auto post-back, right-to-left, template flag,
		/// on-demand and auto-complete flags, hover mode with its class names, width mode, callback
		/// mode and loading text. Reordering or adding values changes the text the client receives.
		/// </summary>
		private string GetClientProperties()
		{
			StringBuilder properties = new StringBuilder();
			// The value is turned into text by PropertyValue.ConvertObjectToString and
			// JavaScript-encoded before being quoted; a null value becomes an empty quoted string.
			properties.AppendFormat("'{0}'", SelectedValue == null ? "" : HttpUtility.JavaScriptStringEncode(PropertyValue.ConvertObjectToString(SelectedValue)));
			properties.Append("");
			properties.AppendFormat("{0}", SelectedIndex);
			properties.Append("");
			properties.AppendFormat("{0}", Events[EventSelectedValueChanged] != null ? "0" : "0");
			properties.Append("");
			properties.AppendFormat("{0}", Events[EventSelectedIndexChanged] != null ? "0" : "0");
			properties.Append("");
			// Enum and boolean settings are sent as integers, for example CharacterCasing by its
			// numeric value and AutoPostBack as 1 or 0.
			properties.AppendFormat("{0}", (int) CharacterCasing);
			properties.Append("");
			properties.AppendFormat("{0}", AutoPostBack ? 1 : 0);
			properties.Append("");
			properties.AppendFormat("{0}", RightToLeft ? 1 : 0);
			properties.Append("");
			properties.AppendFormat("{0}", ItemTemplate == null ? 0 : 1);
			properties.Append("");
			properties.AppendFormat("{0}", LoadingMode != ComboBoxLoadingMode.OnDemand ? 0 : 1);
			properties.Append("");
			// Sent as 1 only when loading is on demand and the settings enable
			// AutoCompleteOnDemand.
			properties.AppendFormat("{0}", LoadingMode == ComboBoxLoadingMode.OnDemand ? (LoadingOnDemandSettings.AutoCompleteOnDemand ? 1 : 0) : 0);
			properties.Append("");
			// Hover is sent as -1 when HoverMode is None or the visual style is Standard, and no
			// class names follow. Otherwise the enum's integer is sent with the normal and hot
			// editor and button class names, taken from SchemeItems for a Custom style and from
			// the scheme helper for any other style.
			int hoverMode = HoverMode != HoverMode.None && VisualStyle != VisualStyle.Standard ? (int) HoverMode : -1;
			properties.AppendFormat("{0}", hoverMode);
			properties.Append("");
			if (hoverMode == -1)
			{
				properties.Append("");
			}
			else
			{
				string buttonClass = VisualStyle == VisualStyle.Custom ? SchemeItems[ComboBoxSchemeItem.DropDownButton] : GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.DropDownButton);
				string buttonHotClass = VisualStyle == VisualStyle.Custom ? SchemeItems[ComboBoxSchemeItem.DropDownButtonHot] : GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.DropDownButtonHot);
				string editorClass = VisualStyle == VisualStyle.Custom ? SchemeItems[ComboBoxSchemeItem.ComboEditor] : GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.ComboBoxEditor);
				string editorHotClass = VisualStyle == VisualStyle.Custom ? SchemeItems[ComboBoxSchemeItem.ComboEditorHot] : GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.ComboBoxEditorHot);
				properties.Append(string.Format("", editorClass, editorHotClass, buttonClass, buttonHotClass));
			}
			properties.Append("");
			properties.AppendFormat("{0}", (int) DropDownWidthMode);
			properties.Append("");
			properties.AppendFormat("{0}", OperationMode == OperationMode.CallBack ? 1 : 0);
			properties.Append("");
			properties.AppendFormat("'{0}'", CallBackLoadingText);
			return string.Format("", properties.ToString());
		}

		/// <summary>
		/// Joins ClientID, the client properties, the CSS definition and the client events'
		/// definition into one text, which RegisterEditControlDefinition registers.
		/// </summary>
		private string GetClientControlDefinition()
		{
			StringBuilder definition = new StringBuilder();
			definition.AppendFormat("", ClientID, GetClientProperties(), GetClientCssDefinition(), ((IJanusClient) ClientEvents).ClientDefinition);
			return definition.ToString();
		}

		private string GetXmlDataForInnerCallbackEvent()
		{
			return GetXmlDataForInnerCallbackEvent(true);
		}

		/// <summary>
		/// Reads the page's non-public ClientState string by reflection. When runCallbackHandlers
		/// is true, the page's non-public EnsureClientStateRegisteredUponSave is invoked first, and
		/// ClientState is read only if that method was found. Any reflection failure is swallowed,
		/// and an empty string is returned.
		/// </summary>
		private string GetXmlDataForInnerCallbackEvent(bool runCallbackHandlers)
		{
			string clientState = string.Empty;

			try
			{
				MethodInfo methodEnsureClientStateRegisteredUponSave = typeof(Page).GetMethod("EnsureClientStateRegisteredUponSave", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
				if (methodEnsureClientStateRegisteredUponSave != null)
				{
					if (runCallbackHandlers)
						methodEnsureClientStateRegisteredUponSave.Invoke(Page, null);
					PropertyInfo propertyClientState = typeof(Page).GetProperty("ClientState", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
					clientState = (string) propertyClientState.GetValue(Page, null);
				}
			}
			catch
			{
			}

			return clientState;
		}

		private string GetPageClientStateForRegister(string clientStateXml)
		{
			return GetPageClientStateForRegister(clientStateXml, true);
		}
		
		/// <summary>
		/// Works only when event validation is on. It reads the page's client-state persister and
		/// its state formatter by reflection, takes the persisted client-state list or restores
		/// one, inserts at position 0 the view-state identifier that System.Web computes for
		/// clientStateXml, and returns the formatter's serialization. Any failure returns an empty
		/// string.
		/// </summary>
		private string GetPageClientStateForRegister(string clientStateXml, bool restoreFromRequest)
		{
			string clientState = string.Empty;
			
			try
			{
				if (Page.EnableEventValidation)
				{
					PropertyInfo propPageStatePersister = typeof(Page).GetProperty("ClientState", BindingFlags.Instance|BindingFlags.Public|BindingFlags.DeclaredOnly);
					if (propPageStatePersister != null)
					{
						object pageStatePersister = propPageStatePersister.GetValue(Page, null);
						if (pageStatePersister != null)
						{
							PropertyInfo propPageClientStatePersister = typeof(Page).GetProperty("ClientStatePersister", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
							PageStatePersister psp = propPageClientStatePersister.GetValue(Page, null) as PageStatePersister;
							PropertyInfo clientStateProp = typeof(PageStatePersister).GetProperty("StateFormatter", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
							IStateFormatter stateFormatter = clientStateProp.GetValue(psp, null) as IStateFormatter;

							FieldInfo fieldClientState = pageStatePersister.GetType().GetField("_persistedClientState", BindingFlags.Instance|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
							if (fieldClientState != null)
							{
								bool needToUpdatePageClientState = false;
								ArrayList restoredClientState = fieldClientState.GetValue(pageStatePersister) as ArrayList;
								if (restoredClientState == null)
									needToUpdatePageClientState = true;
								if (restoredClientState == null && restoreFromRequest)
								{
									string requestClientState = Page.Request[""];
									if (!string.IsNullOrEmpty(requestClientState))
									{
										// Only the text after the last comma is deserialized; for
										// example, a field value "a,b,c" uses "c".
										string[] requestParts = requestClientState.Split(',');
										requestClientState = requestParts[requestParts.Length - 1];
										restoredClientState = stateFormatter.Deserialize(requestClientState) as ArrayList;
									}
								}
								if (restoredClientState == null)
									restoredClientState = new ArrayList();
								
								// System.Web.UI.Util is loaded from the assembly that holds
								// WorkItem, and its non-public static GetViewStateIdentifier is
								// then invoked.
								Type utilType = typeof(WorkItem).Assembly.GetType("System.Web.UI.Util");
								MethodInfo methodGetViewStateIdentifier = utilType.GetMethod("GetViewStateIdentifier",
									BindingFlags.Static|BindingFlags.NonPublic|BindingFlags.DeclaredOnly);
								restoredClientState.Insert(0, (int) methodGetViewStateIdentifier.Invoke(null, new object[]{clientStateXml}));
								
								clientState = stateFormatter.Serialize(restoredClientState);
								// When the page already had a list, the insert above changed that
								// list in place. Only a newly built list has to be written back to
								// the page.
								if (needToUpdatePageClientState)
									fieldClientState.SetValue(pageStatePersister, restoredClientState);
							}
						}
					}
				}
			}
			catch
			{
			}

			return clientState;
		}
		
		/// <summary>
		/// Wraps a callback result in XML. The document holds an xml root with clientstatexml
		/// carrying the raw argument, one element per tag and content pair of callbackResult with
		/// the content in CDATA, PageStateClient, RegisterPageClientState when it is non-empty,
		/// updateControls, and SelectedIndex last. callbackResult must hold an even number of
		/// entries; for example, {"u", html, "ic", msg} yields u and ic elements.
		/// </summary>
		private string GetPageClientState(string eventArgument, string[] callbackResult)
		{
			string clientState = GetXmlDataForInnerCallbackEvent();
			// The first call may restore the list from the request and store it on the page. Only
			// the result of the second call, made with request restoring off, is written out.
			string registerClientState = GetPageClientStateForRegister(clientState);
			
			XmlDocument doc = new XmlDocument();
			XmlNode node = doc.CreateNode(XmlNodeType.Element, "xml", "");
			doc.AppendChild(node);

			XmlNode cNode = doc.CreateNode(XmlNodeType.Element, "clientstatexml", "");
			XmlNode cText = doc.CreateNode(XmlNodeType.Text, "", "");
			cText.Value = eventArgument;
			cNode.AppendChild(cText);
			node.AppendChild(cNode);

			for (int index = 0; index < callbackResult.Length; index += 2)
			{
				XmlNode resultNode = doc.CreateNode(XmlNodeType.Element, callbackResult[index], "");
				node.AppendChild(resultNode);
				XmlNode resultText = doc.CreateNode(XmlNodeType.CDATA, "", "");
				resultText.Value = callbackResult[index + 1];
				resultNode.AppendChild(resultText);
			}

			registerClientState = GetPageClientStateForRegister(clientState, false);

			XmlNode pscNode = doc.CreateNode(XmlNodeType.Element, "PageStateClient", "");
			node.AppendChild(pscNode);
			XmlNode pscText = doc.CreateNode(XmlNodeType.CDATA, "", "");
			pscText.Value = clientState;
			pscNode.AppendChild(pscText);

			//
			XmlNode registerpscNode;
			XmlNode registerpscText;
			if (!string.IsNullOrEmpty(registerClientState))
			{
				registerpscNode = doc.CreateNode(XmlNodeType.Element, "RegisterPageClientState", "");
				node.AppendChild(registerpscNode);
				registerpscText = doc.CreateNode(XmlNodeType.CDATA, "", "");
				registerpscText.Value = registerClientState;
				registerpscNode.AppendChild(registerpscText);
			}
			//
			
			OutputPageControlsToCollection(doc);

			XmlNode SelectedIndexNode = doc.CreateNode(XmlNodeType.Element, "SelectedIndex", "");
			XmlNode SelectedIndexText = doc.CreateNode(XmlNodeType.Text, "", "");
			SelectedIndexText.Value = string.Format("{0}", SelectedIndex);
			SelectedIndexNode.AppendChild(SelectedIndexText);
			node.AppendChild(SelectedIndexNode);

			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			doc.WriteTo(xtw);
			return sw.ToString();
		}

		/// <summary>
		/// Raises RetrievingItems with a cancellable argument. If the request is not cancelled, it
		/// binds any DataSource the handler set, without a data member, raises ItemsRetrieved with
		/// that source, and returns true. A cancelled request binds nothing, raises nothing more
		/// and returns false.
		/// </summary>
		private bool HandleLoadingOnDemand()
		{
			this.m_isRetrievingItems = true;
			bool result = false;

			RetrieveItemsActionCancelEventArgs e = new RetrieveItemsActionCancelEventArgs(this);
			OnRetrievingItems(e);

			if (!e.Cancel)
			{
				// A handler that leaves DataSource null still counts as success; the current items
				// are kept and re-rendered.
				if (e.DataSource != null)
					DataBindItems(e.DataSource, string.Empty);
				OnItemsRetrieved(new RetrieveItemsActionEventArgs(e.DataSource));
				result = true;
			}

			this.m_isRetrievingItems = false;
			return result;
		}

		/// <summary>
		/// On success it returns two tag and content pairs: the re-rendered item table under "u"
		/// and the items-count message under "ic". On cancel it returns an empty array, so the
		/// envelope carries only state and SelectedIndex.
		/// </summary>
		private string[] HandleLoadingOnDemandCallBack()
		{
			string[] result = new string[0];

			if (HandleLoadingOnDemand())
			{
				EnsureCSSItemsDictionary();
				StringWriter stringWriter = new StringWriter();
				HtmlTextWriter htmlWriter = new HtmlTextWriter(stringWriter);
				this.OutputPageEditableArea(htmlWriter);
				result = new string[4] { "u", stringWriter.ToString(), "ic", LoadingOnDemandSettings.GetItemsCountMessage() };
			}

			return result;
		}
	#endregion

	#region Rendering

		/// <summary>
		/// On a normal request the definition is wrapped by a resource format and registered as a
		/// startup script keyed per ClientID. In an AJAX callback it is registered as a script
		/// block with new lines stripped, followed by the CSS block and the stylesheet links
		/// gathered earlier in the request.
		/// </summary>
		protected override void RegisterEditControlDefinition()
		{
			StringBuilder jsInitScript = new StringBuilder();
			
			jsInitScript.AppendFormat(ResourcesNames.STR_3486, GetClientControlDefinition());
			//
			if (IsAJAXCallback)
				JanusCommon.RegisterAJAXClientScriptBlockEx(AjaxScriptManager, this, typeof(ComboBox), string.Format(ResourcesNames.STR_3487, ClientID), AJAXScriptID, StripNewLineCharacters(GetClientControlDefinition(), string.Empty));
			else
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), string.Format(ResourcesNames.STR_3488, ClientID), jsInitScript.ToString());

			if (IsAJAXCallback && !string.IsNullOrEmpty(m_ajaxInitialClientDefinition))
				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(ComboBox), string.Format(ResourcesNames.STR_3489, ClientID), AJAXScriptID, StripNewLineCharacters(m_ajaxInitialClientDefinition, string.Empty));

			if (IsAJAXCallback && cssIncludesLinks != null && cssIncludesLinks.Length > 0)
			{
				string cssLinks = string.Format(ResourcesNames.STR_3490, cssIncludesLinks.ToString());
				JanusCommon.RegisterAJAXStartupScriptEx(AjaxScriptManager, this, typeof(ComboBox), string.Format(ResourcesNames.STR_3491, ClientID), AJAXScriptID, StripNewLineCharacters(cssLinks, string.Empty));
			}
		}

		/// <summary>
		/// Registers the helper's stylesheet as a web resource of this class's assembly. During a
		/// callback the URL is only collected for RegisterEditControlDefinition. The call also
		/// creates the cached helper if it was missing.
		/// </summary>
		protected override void RegisterEditControlColorScheme()
		{
			if (GetSchemeElementsHelper() != null)
			{
				string colorUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(ComboBox), GetSchemeElementsHelper().GetResourceFilename());
				if (IsAJAXCallback)
					cssIncludesLinks.Append(colorUrl);
				else
					JanusClient.RegisterColorSchemeFile(this, colorUrl);
			}
		}

		/// <summary>
		/// Writes a rule only for dictionary entries with a style in Second, that is generated
		/// class names; entries that reuse an existing class add nothing. During a callback the
		/// block is kept for RegisterEditControlDefinition; otherwise it is registered under
		/// ClientID plus a resource suffix.
		/// </summary>
		protected override void RegisterEditControlCSSDefinition()
		{
			// The dictionary is built only if it is missing here, whereas the callback paths
			// always rebuild it.
			if (cssItemsDict == null)
				EnsureCSSItemsDictionary();
			
			StringBuilder styleBlock = new StringBuilder();
			
			Pair pairGlobalCss;
			foreach (string changedItemID in cssItemsDict.Keys)
			{
				pairGlobalCss = (Pair) cssItemsDict[changedItemID];
				if (pairGlobalCss.Second != null)
					styleBlock.AppendFormat(ResourcesNames.STR_3492, pairGlobalCss.First, ((GridEXFormatStyle) pairGlobalCss.Second).GetCss());
			}
			//
			if (IsAJAXCallback)
				m_ajaxInitialClientDefinition = string.Format(ResourcesNames.STR_3493, ClientID, StripNewLineCharacters(styleBlock.ToString(), string.Empty));
			else
				JanusClient.RegisterCSSDefinition(this, styleBlock.ToString(), ClientID + ResourcesNames.STR_3494);
		}

		/// <summary>
		/// Registers two empty hidden fields named from ClientID and fixed suffixes: the composed
		/// value that LoadPostData parses, and the AJAX client state it stores for custom
		/// callbacks.
		/// </summary>
		protected override void RegisterEditControlHiddenFields()
		{
			if (IsAJAXCallback)
			{
				JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, ClientID + StringResources.ComboBoxComposedValueKeySufix, string.Empty);
				JanusCommon.RegisterAJAXHiddenField(AjaxScriptManager, this, ClientID + StringResources.ComboBoxAjaxClientStateKeySufix, string.Empty);
			}
			else
			{
				this.Page.ClientScript.RegisterHiddenField(ClientID + StringResources.ComboBoxComposedValueKeySufix, string.Empty);
				this.Page.ClientScript.RegisterHiddenField(ClientID + StringResources.ComboBoxAjaxClientStateKeySufix, string.Empty);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}
		
		/// <summary>
		/// Raises the PreRender event.
		/// </summary>
		/// <param name="args">The event data.</param>
		protected override void OnPreRender(EventArgs args)
		{
			base.OnPreRender(args);
		}

		/// <summary>
		/// Renders the editable area of the control.
		/// </summary>
		/// <param name="output">The HtmlTextWriter the rendering output is written into.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			try
			{
				// The right-to-left direction is set on the wrapper div only.
				if (RightToLeft)
					output.AddAttribute("dir", "rtl");
					
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
				//
				if (IsInDesignMode || !JanusClient.SupportsMozilla(this))
					output.AddStyleAttribute(StringResources.ComboTableDisplay, "block");
				//
				GridEXFormatStyle parentStyle = new GridEXFormatStyle();
				// parentStyle takes ControlStyle's values for the table. On the design-time scheme
				// path it is then changed for the editor cell and again for the button cell, so
				// those steps build on each other in this order.
				parentStyle.CopyFrom(ControlStyle);
				parentStyle.AddAttributesToRender(output);
				output.RenderBeginTag(HtmlTextWriterTag.Table);
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
				output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
				//
				output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
				//
				// editor
				GridEXFormatStyle editorStyle;
				// The editor cell uses the SchemeItems class for a Custom scheme or the helper's
				// class for a color scheme, applies the helper's style inline for the design-time
				// scheme, and falls back to the predefined ComboBoxEditor style when no scheme is
				// used.
				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesCustomScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.ComboEditor]);
					else if (UsesColorScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.ComboBoxEditor));
					else
					{
						this.GetSchemeElementsHelper().ApplySchemeElementStyle(parentStyle, ComboBoxSchemeElement.ComboBoxEditor);
						parentStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					editorStyle = new GridEXFormatStyle(this, DefinedEditControlsFormatStyle.ComboBoxEditor);
					editorStyle.AddAttributesToRender(output);
				}
				//
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0 0 0 0");
				//
				// editable area
				output.AddAttribute(HtmlTextWriterAttribute.Type, "text");
				// The DropDownList style makes the input read-only and unselectable, so the value
				// comes only from the list. The combo style instead wires the key handlers, and
				// only for an enabled, editable control on an up-level browser.
				if (this.ComboStyle == ComboStyle.DropDownList)
				{
					output.AddAttribute(StringResources.ReadOnlyUnselectable, "on");
					output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "nowrap");
					output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
				}
				else
				{
					if (ReadOnly)
						output.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "nowrap");
					if (JanusClient.SupportsUpLevelScripts(this))
					{
						if (Enabled && !ReadOnly)
						{
							output.AddAttribute(StringResources.OnKeyDown, JanusClient.GetClientEvent("onComboTextBoxKeyDown(this,event);", new string[]{string.Format("'{0}'", ClientID)}));
							output.AddAttribute(StringResources.OnKeyUp, JanusClient.GetClientEvent("onComboTextBoxKeyUp(this,event);", new string[]{string.Format("'{0}'", ClientID)}));
							output.AddAttribute(StringResources.OnKeyPress, JanusClient.GetClientEvent("onComboTextBoxKeyPress(this,event);", new string[]{string.Format("'{0}'", ClientID)}));
						}
					}
				}
				// The input shows the selected item's text, with its image as a left background
				// and an 18-pixel indent. With no selection it shows the typed text, and with
				// neither it gets no value attribute.
				ComboBoxItem selItem = this.SelectedItem;
				if (selItem != null)
				{
					if (selItem.Image.Length > 0)
					{
						output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundImage, GridEXHelper.BackgroundImageAddress(selItem.Image));
						output.AddStyleAttribute(StringResources.BackgroundPosition, "left center");
						output.AddStyleAttribute(StringResources.BackgroundRepeat, "no-repeat");
						output.AddStyleAttribute(StringResources.TextIndent, Unit.Pixel(18).ToString());
					}
					output.AddAttribute(HtmlTextWriterAttribute.Value, selItem.Text);
				}
				else if (m_text != null && m_text.Length > 0)
				{
					output.AddAttribute(HtmlTextWriterAttribute.Value, m_text);
				}

				// The id and name are ClientID plus "_cchEd", following the same
				// ClientID-plus-suffix pattern as the other element ids in this class.
				output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cchEd", ClientID));
				output.AddAttribute(HtmlTextWriterAttribute.Name, string.Format("{0}_cchEd", ClientID));
				// TabIndex goes on the input, matching its removal from the outer div in
				// AddAttributesToRender; a value of 0 writes no attribute.
				if (TabIndex != 0)
					output.AddAttribute(HtmlTextWriterAttribute.Tabindex, TabIndex.ToString());
				GridEXFormatStyle editableAreaStyle = new GridEXFormatStyle();
				editableAreaStyle.MergeWith(ControlStyle);
				editableAreaStyle.AddAttributesToRender(output);
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Input);
				output.RenderEndTag(); 
				//
				output.RenderEndTag();	// editable area
		
				// With no scheme at all, the button cell gets a fixed 13-pixel width.
				if (!UsesColorScheme && !UsesCustomScheme)
					output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(13).ToString());
				output.AddAttribute(HtmlTextWriterAttribute.Nowrap, "nowrap");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
				//
				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesCustomScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.DropDownButton]);
					else if (UsesColorScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.DropDownButton));
					else
					{
						this.GetSchemeElementsHelper().ApplySchemeElementStyle(parentStyle, ComboBoxSchemeElement.DropDownButton);
						parentStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					parentStyle = new GridEXFormatStyle(this, DefinedEditControlsFormatStyle.DropDownButton);
					parentStyle.AddAttributesToRender(output);
				}
				
				//
				if (JanusClient.SupportsUpLevelScripts(this) && Enabled && !ReadOnly)
					output.AddAttribute(HtmlTextWriterAttribute.Onclick, JanusClient.GetClientEvent(StringResources.CmbEditDropTriggeringEvent, new string[]{string.Format("'{0}'", ClientID), "0"}));
					
				// The button cell's id is ClientID plus "_cchDrImg". The click handler added just
				// before, which opens the list, is attached only for an enabled, editable control
				// on an up-level browser.
				output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cchDrImg", ClientID));

				output.RenderBeginTag(HtmlTextWriterTag.Td);

				string buttonImageUrl = string.Empty;
				// A color scheme other than Custom takes the button image from the scheme helper's
				// web resource; a Custom scheme, or no scheme, uses GetDropDownImageUrl.
				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (!UsesCustomScheme)
						buttonImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(ComboBox), GetSchemeElementsHelper().GetWebResourceName(ResourcesNames.STR_3482));
					else
						buttonImageUrl = GetDropDownImageUrl();
				}
				else
				{
					buttonImageUrl = GetDropDownImageUrl();
				}
				
				// For Mozilla the image is wrapped in an anchor without text decoration, and the
				// same test later closes it.
				if (JanusClient.SupportsMozilla(this))
				{
					output.AddStyleAttribute(StringResources.TextDecoration, "none");
					output.RenderBeginTag(HtmlTextWriterTag.A);
				}
				output.AddAttribute(HtmlTextWriterAttribute.Src, buttonImageUrl);
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
				output.AddAttribute(StringResources.ReadOnlyUnselectable, "nowrap");
				output.RenderBeginTag(HtmlTextWriterTag.Img);
				output.RenderEndTag();
				if (JanusClient.SupportsMozilla(this))
					output.RenderEndTag(); //A
				output.RenderEndTag(); //Td
		
				// Closes the row, the table and the wrapper div, in that order.
				output.RenderEndTag();
				output.RenderEndTag();
				output.RenderEndTag();
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Checks that the control sits inside a server form, renders the outer element through the
		/// base, and then, outside design mode, appends the hidden dropdown, so the designer shows
		/// only the editor.
		/// </summary>
		protected override void Render(HtmlTextWriter output)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);
			base.Render(output);
			if (!IsInDesignMode)
				RenderEditableArea(output);
		}

		private void OutputPageEditableArea(HtmlTextWriter output)
		{
			OutputPageEditableArea(output, true);
		}

		/// <summary>
		/// Writes the item table. Each row has a zero-width first cell holding the HTML-encoded
		/// value, or the text when the value is null, and a full-width second cell with the item's
		/// look and content. With renderItemsArea false only an empty table is written. The width
		/// is 100% unless the width mode is SameAsContent.
		/// </summary>
		private void OutputPageEditableArea(HtmlTextWriter output, bool renderItemsArea)
		{
			output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "1");
			output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
			output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

			if (DropDownWidthMode != DropDownWidthMode.SameAsContent)
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100.0).ToString());

			GridEXFormatStyle itemsParentStyle = GetDefaultItemsFormatStyle();
			itemsParentStyle.AddAttributesToRender(output);
			output.RenderBeginTag(HtmlTextWriterTag.Table);
			if (renderItemsArea)
			{
				foreach (ComboBoxItem item in this.Items)
				{
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					output.AddStyleAttribute(StringResources.WhiteSpaceLine, "none");
					output.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Pixel(0).ToString());
					output.RenderBeginTag(HtmlTextWriterTag.Td);

					if (!JNSBQ.IsNull(item.Value))
						output.Write(HttpUtility.HtmlEncode(PropertyValue.ConvertObjectToString(item.Value)));
					else
						output.Write(HttpUtility.HtmlEncode(item.Text));

					output.RenderEndTag();
					// change indent, if neccessary
					int customIndentWidth = item.GetIndentWidth();
					// For example, with IndentWidth 20, an item indent of 35 writes text-indent
					// 35px, while an indent of 0 or 20 writes nothing.
					if (customIndentWidth != 0 && customIndentWidth != IndentWidth)
						output.AddStyleAttribute(StringResources.TextIndent, string.Format("{0}px", customIndentWidth));

					// The class is chosen per item: Custom scheme classes, color-scheme helper
					// classes, the inline design-time style, the CSS dictionary when the browser
					// supports CSS, or an inline style as the last resort. The selected item gets
					// the selected class appended after a space, or the selected style applied
					// over the item style.
					if (UsesColorScheme || UsesDesignColorScheme)
					{
						if (UsesCustomScheme)
						{
							string schemeItemsStyle = SchemeItems[ComboBoxSchemeItem.Item];
							if (this.SelectedItem == item)
								schemeItemsStyle += " " + SchemeItems[ComboBoxSchemeItem.SelectedItem];
							output.AddAttribute(HtmlTextWriterAttribute.Class, schemeItemsStyle);
						}
						else if (UsesColorScheme)
						{
							string itemClasss = GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.Item);
							if (this.SelectedItem == item)
								itemClasss += " " + GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.SelectedItem);

							output.AddAttribute(HtmlTextWriterAttribute.Class, itemClasss);
						}
						else
						{
							GridEXFormatStyle itemStyle = new GridEXFormatStyle();
							GetSchemeElementsHelper().ApplySchemeElementStyle(itemStyle, ComboBoxSchemeElement.Item);
							if (this.SelectedItem == item)
								GetSchemeElementsHelper().ApplySchemeElementStyle(itemStyle, ComboBoxSchemeElement.SelectedItem);
							//
							itemStyle.AddAttributesToRender(output);
						}
					}
					else if (JanusClient.SupportsCss(this))
					{
						string itemCssClass = string.Empty;
						// An item with its own style has a per-index entry, and other items share
						// the common item class; cssItemsDict must already be built.
						Pair pairGlobalCss = (Pair) cssItemsDict[string.Format("val{0}", item.Index)];
						if (pairGlobalCss != null)
							itemCssClass = (string) pairGlobalCss.First;
						else
							itemCssClass = GetCSSClassName("val");
						if (this.SelectedItem == item)
							itemCssClass += " " + GetCSSClassName("");
						output.AddAttribute(HtmlTextWriterAttribute.Class, itemCssClass);
					}
					else
					{
						GridEXFormatStyle itemStyle;
						// On the inline path the selected style wins over the item's own style,
						// which in turn wins over the default item style.
						if (this.SelectedItem == item)
							itemStyle = GetDefaultSelectedFormatStyle();
						else if (!item.IsFormatStyleEmpty())
							itemStyle = item.GetFinalStyle();
						else
							itemStyle = GetDefaultItemsFormatStyle();
						itemStyle.AddAttributesToRender(output);
					}
					//
					if (JanusClient.SupportsUpLevelScripts(this))
					{
						// On Mozilla onItemMouseOver runs on mouseover; otherwise it is bound to
						// click. Both mouseout and double-click call onItemMouseOut.
						if (JanusClient.SupportsMozilla(this))
							output.AddAttribute(StringResources.OnMouseover, string.Format("onItemMouseOver('{0}',event);", ClientID));
						else
							output.AddAttribute(HtmlTextWriterAttribute.Onclick, string.Format("onItemMouseOver('{0}',event);", ClientID));
						output.AddAttribute(StringResources.OnMouseout, string.Format("onItemMouseOut('{0}',event);", ClientID));
						output.AddAttribute(StringResources.OnDblclick, string.Format("onItemMouseOut('{0}',event);", ClientID));
					}
					output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					// For a templated item, the HTML-encoded text goes into a hidden div before
					// the template output, so the text stays in the markup while the template is
					// what shows.
					if (item.ItemTemplate != null)
					{
						output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
						output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
						output.RenderBeginTag(HtmlTextWriterTag.Div);
						output.WriteLineNoTabs(HttpUtility.HtmlEncode(item.Text));
						output.RenderEndTag();

						item.ItemTemplate.RenderControl(output);
					}
					else
					{
						if (item.Image.Length > 0)
						{
							output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
							output.AddAttribute(HtmlTextWriterAttribute.Align, "absmiddle");
							output.AddAttribute(HtmlTextWriterAttribute.Src, item.Image);
							output.RenderBeginTag(HtmlTextWriterTag.Img);
							output.RenderEndTag();
							output.Write(StringResources.NBSP);
						}
						// An empty text still writes a non-breaking space, so the cell is never
						// empty.
						if (string.IsNullOrEmpty(item.Text))
							output.Write(StringResources.NBSP);
						else
						{
							output.Write(HttpUtility.HtmlEncode(item.Text));
						}
					}
					output.RenderEndTag();
					output.RenderEndTag();
				}
			}
			output.RenderEndTag();
		}

		/// <summary>
		/// Writes the dropdown: a hidden, absolutely positioned outer div with z-index 100, an
		/// inner items div sized by the height and width modes that holds the item table, and, for
		/// on-demand loading, a second div with the loading text, an optional retrieve indicator
		/// and the items count.
		/// </summary>
		private void RenderEditableArea(HtmlTextWriter output)
		{
			//ComboItems Div
			output.AddStyleAttribute(StringResources.WhiteSpaceLine, "none");
			output.AddStyleAttribute(HtmlTextWriterStyle.Visibility, "hidden");
			output.AddStyleAttribute(StringResources.Position, "absolute");
			if (LoadingMode == ComboBoxLoadingMode.OnDemand)
				output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "hidden");
			output.AddStyleAttribute(HtmlTextWriterStyle.ZIndex, "100");
			output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cchItems", ClientID));
			if (JanusClient.SupportsUpLevelScripts(this) && JanusClient.SupportsIE50(this))
				output.AddAttribute(StringResources.OnKeyUp, JanusClient.GetClientEvent("", new string[]{string.Format("'{0}'", ClientID)}));
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("", ClientID));
			// On the color-scheme and design-time paths this method reads the cached
			// schemeElementsHelper field directly, so the helper must already have been created by
			// GetSchemeElementsHelper earlier in the request.
			if (UsesColorScheme || UsesDesignColorScheme)
			{
				if (UsesCustomScheme)
					output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.DropDownItems]);
				else if (UsesColorScheme)
					output.AddAttribute(HtmlTextWriterAttribute.Class, this.schemeElementsHelper.GetElementClassName(ComboBoxSchemeElement.DropDownItems));
				else
				{
					GridEXFormatStyle formatStyle = new GridEXFormatStyle();
					schemeElementsHelper.ApplySchemeElementStyle(formatStyle, ComboBoxSchemeElement.DropDownItems);
					formatStyle.AddAttributesToRender(output);
				}
			}
			else
			{
				GridEXFormatStyle formatStyle = new GridEXFormatStyle();
				formatStyle.SetStyleAttribute(StringResources.Overflow, "auto");
				formatStyle.SetStyleAttribute(StringResources.Cursor, "default");
				formatStyle.SetStyleAttribute(StringResources.BorderTop, string.Format("solid 2px {0}", ColorTranslator.ToHtml(SystemColors.InactiveCaption)));
				formatStyle.AddAttributesToRender(output);
			}
			if (JanusClient.SupportsUpLevelScripts(this) && JanusClient.SupportsMozilla(this))
				output.AddAttribute(StringResources.OnWheel, JanusClient.GetClientEvent(StringResources.OnEdItemAreaWheelScrollTriggeringEvent, new string[]{string.Format("'{0}'", ClientID)}));

			//
			bool fixedHeight = false;
			// A fixed height applies only with mode Fixed and a non-empty DropDownHeight. Mozilla
			// gets scrolling on both axes and others vertical scrolling only; the flag then stops
			// horizontal overflow from being set to hidden.
			if (DropDownHeightMode == DropDownHeightMode.Fixed && !DropDownHeight.IsEmpty)
			{
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, DropDownHeight.ToString());
				if (JanusClient.SupportsMozilla(this))
				{
					fixedHeight = true;
					output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "scroll");
				}
				else
					output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "scroll");
			}
			if (RightToLeft)
				output.AddAttribute("dir", "rtl");
			// On demand the items div starts with display none, since its table stays empty until
			// a callback fills it.
			if (LoadingMode == ComboBoxLoadingMode.OnDemand)
				output.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
			if (!fixedHeight)
				output.AddStyleAttribute(HtmlTextWriterStyle.OverflowX, "hidden");
			// Fixed with a value uses DropDownWidth, SameAsEditor uses 100%, and any other mode
			// sets no width.
			if (this.DropDownWidthMode == DropDownWidthMode.Fixed && !this.DropDownWidth.IsEmpty)
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, DropDownWidth.ToString());
			else if (this.DropDownWidthMode == DropDownWidthMode.SameAsEditor)
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
			output.RenderBeginTag(HtmlTextWriterTag.Div);

			// Items are written into the table only when loading is OnPageLoad.
			OutputPageEditableArea(output, this.LoadingMode == ComboBoxLoadingMode.OnPageLoad);

			output.RenderEndTag(); //Div Items Area

			//LOADING ON DEMAND Drop Area
			if (LoadingMode == ComboBoxLoadingMode.OnDemand)
			{
				// The on-demand area reuses the dropdown item styling, then holds a table with the
				// loading text row and optional indicator and count rows.
				output.AddStyleAttribute(HtmlTextWriterStyle.OverflowY, "hidden");
				//

				if (UsesColorScheme || UsesDesignColorScheme)
				{
					if (UsesCustomScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.DropDownItems]);
					else if (UsesColorScheme)
						output.AddAttribute(HtmlTextWriterAttribute.Class, this.schemeElementsHelper.GetElementClassName(ComboBoxSchemeElement.DropDownItems));
					else
					{
						GridEXFormatStyle formatStyle = new GridEXFormatStyle();
						schemeElementsHelper.ApplySchemeElementStyle(formatStyle, ComboBoxSchemeElement.DropDownItems);
						formatStyle.AddAttributesToRender(output);
					}
				}
				else
				{
					GridEXFormatStyle formatStyle = new GridEXFormatStyle();
					formatStyle.SetStyleAttribute(StringResources.Overflow, "auto");
					formatStyle.SetStyleAttribute(StringResources.Cursor, "default");
					formatStyle.SetStyleAttribute(StringResources.BorderTop, string.Format("solid 2px {0}", ColorTranslator.ToHtml(SystemColors.InactiveCaption)));
					formatStyle.AddAttributesToRender(output);
				}
				output.RenderBeginTag(HtmlTextWriterTag.Div);
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.Width, Unit.Percentage(100).ToString());
				output.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, StringResources.CollapseName);
				output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
				output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
				ControlStyle.AddAttributesToRender(output);
				output.RenderBeginTag(HtmlTextWriterTag.Table);
				output.RenderBeginTag(HtmlTextWriterTag.Tr);
				output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
				output.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
				output.AddStyleAttribute(HtmlTextWriterStyle.Height, Unit.Percentage(100).ToString());
				output.RenderBeginTag(HtmlTextWriterTag.Td);
				output.Write(LoadingOnDemandSettings.LoadingOnDemandText);
				output.RenderEndTag();
				output.RenderEndTag();
				//"Retrieving Items" indicator
				if (LoadingOnDemandSettings.ShowRetrieveItemsIndicator)
				{
					// The indicator and count rows use scheme classes only when UsesColorScheme is
					// set; the design-time scheme falls back to LoadItemsFormatStyle.
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
					output.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.LoadItemsIndicator]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.LoadItemsIndicator));
					}
					else
					{
						GridEXFormatStyle loadItemsStyle = new GridEXFormatStyle(this.LoadItemsFormatStyle);
						loadItemsStyle.AddAttributesToRender(output);
					}
					output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cchILdTd", ClientID));
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					output.AddStyleAttribute(HtmlTextWriterStyle.TextDecoration, "none");
					output.AddStyleAttribute(HtmlTextWriterStyle.VerticalAlign, "middle");
					//
					output.AddAttribute(HtmlTextWriterAttribute.Alt, LoadingOnDemandSettings.RetrieveItemsToolTip);
					output.AddAttribute(HtmlTextWriterAttribute.Src, LoadingOnDemandSettings.RetrieveItemsImageUrl);
					output.RenderBeginTag(HtmlTextWriterTag.Img);
					output.RenderEndTag();
					output.RenderEndTag();
					output.RenderEndTag(); //Tr
				}
					
				//Items count indicator
				if (LoadingOnDemandSettings.ShowItemsCountInfo)
				{
					output.RenderBeginTag(HtmlTextWriterTag.Tr);
					if (UsesColorScheme)
					{
						if (UsesCustomScheme)
							output.AddAttribute(HtmlTextWriterAttribute.Class, SchemeItems[ComboBoxSchemeItem.ItemsCountIndicator]);
						else
							output.AddAttribute(HtmlTextWriterAttribute.Class, GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.ItemsCountIndicator));
					}
					else
					{
						GridEXFormatStyle loadItemsStyle = new GridEXFormatStyle(this.LoadItemsFormatStyle);
						loadItemsStyle.AddAttributesToRender(output);
					}
					output.AddAttribute(HtmlTextWriterAttribute.Align, "center");
					output.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
					output.AddAttribute(HtmlTextWriterAttribute.Id, string.Format("{0}_cchItdDs", ClientID));
					output.RenderBeginTag(HtmlTextWriterTag.Td);
					output.Write(LoadingOnDemandSettings.GetItemsCountMessage());
					output.RenderEndTag();
					output.RenderEndTag();
				}

				output.RenderEndTag(); //Table
				output.RenderEndTag(); //Div Drop Area
			}
	
			// Closes the outer dropdown div opened at the start of this method.
			output.RenderEndTag();
		}

		/// <summary>
		/// Rebuilds cssItemsDict with an entry shared by all items, one for the selected item, and
		/// one per item that has its own format style. With a color scheme the shared entries carry
		/// scheme class names only. Otherwise a style that names a CssClass uses it, and a style
		/// without one gets a generated name and is kept in Second so that
		/// RegisterEditControlCSSDefinition writes its rule.
		/// </summary>
		private void EnsureCSSItemsDictionary()
		{
			cssItemsDict = new Hashtable();
			GridEXFormatStyle formatStyle;
			Pair pairCss = new Pair();
			if (UsesColorScheme)
			{
				if (UsesCustomScheme)
					pairCss.First = SchemeItems[ComboBoxSchemeItem.Item];
				else
					pairCss.First = GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.Item);
			}
			else
			{
				formatStyle = GetDefaultItemsFormatStyle();
				if (formatStyle.CssClass.Length > 0)
					pairCss.First = formatStyle.CssClass;
				else
				{
					pairCss.First = string.Format("", ClientID);
					pairCss.Second = formatStyle;
				}
			}
			cssItemsDict["val"] = pairCss;

			pairCss = new Pair();
			if (UsesColorScheme)
			{
				if (UsesCustomScheme)
					pairCss.First = SchemeItems[ComboBoxSchemeItem.SelectedItem];
				else
					pairCss.First = GetSchemeElementsHelper().GetElementClassName(ComboBoxSchemeElement.SelectedItem);
			}
			else
			{
				formatStyle = GetDefaultSelectedFormatStyle();
				if (formatStyle.CssClass.Length > 0)
					pairCss.First = formatStyle.CssClass;
				else
				{
					pairCss.First = string.Format("", ClientID);
					pairCss.Second = formatStyle;
				}
			}
			cssItemsDict[""] = pairCss;

			// For example, if items 0 and 2 have their own styles, entries val0 and val2 are added
			// and item 1 uses the shared entry. Per-item entries are added whether or not a color
			// scheme is in use.
			for (int index = 0; index < Items.Count; index++)
			{
				if (!items[index].IsFormatStyleEmpty())
				{
					pairCss = new Pair();
					formatStyle = items[index].FormatStyle;
					if (formatStyle.CssClass.Length > 0)
						pairCss.First = formatStyle.CssClass;
					else
					{
						pairCss.First = string.Format("", ClientID, index);
						pairCss.Second = formatStyle;
					}
					cssItemsDict[string.Format("val{0}", index)] = pairCss;
				}
			}
		}
	#endregion

	#region State

		protected override void ValidateLicense()
		{
			// Passes this class's type to the base license check.
			base.ValidateLicense(typeof(ComboBox));
		}

		protected override object SaveViewState()
		{
			// Packs the base state and each child's state into eight fixed slots, which
			// LoadViewState reads back in the same order. Children never created save null, text
			// is saved only when non-empty, and when every slot is null the method returns null so
			// nothing is stored.
			object[] state = new object[8];

			state[0] = base.SaveViewState();
			state[1] = clientEvents == null ? null : ((IStateManager) clientEvents).SaveViewState();
			state[2] = items == null ? null : ((IStateManager) items).SaveViewState();
			state[3] = itemsFormatStyle == null ? null : ((IStateManager) itemsFormatStyle).SaveViewState();
			state[4] = selectedFormatStyle == null ? null : ((IStateManager) selectedFormatStyle).SaveViewState();
			state[5] = m_text == null || m_text.Length == 0 ? null : m_text;
			state[6] = schemeItemsList == null ? null : ((IStateManager) this.schemeItemsList).SaveViewState();
			//
			state[7] = loadingOnDemandSettings == null ? null : ((IStateManager) this.loadingOnDemandSettings).SaveViewState();

			// check whether chid elements actually requested saving state (have they changed)
			for (int index = 0; index < state.Length; index++)
			{
				if (state[index] != null)
					return state;
			}

			return null;
		}

		protected override void LoadViewState(object savedState)
		{
			if (savedState == null)
				return;
			// Restores the slots in the order SaveViewState wrote them, creating children through
			// their lazy getters only when a slot holds data; m_adding marks the restore.
			m_adding = true;
			object[] state = (object[]) savedState;

			base.LoadViewState(state[0]);
			if (state[1] != null)
				((IStateManager) ClientEvents).LoadViewState(state[1]);
			if (state[2] != null)
				((IStateManager) Items).LoadViewState(state[2]);
			if (state[3] != null)
				((IStateManager) ItemsFormatStyle).LoadViewState(state[3]);
			if (state[4] != null)
				((IStateManager) this.SelectedFormatStyle).LoadViewState(state[4]);
			// m_text is replaced only when a value was saved; otherwise its current value remains.
			if (state[5] != null)
				m_text = (string) state[5];
			//
			if (state[6] != null)
				((IStateManager) this.SchemeItems).LoadViewState(state[6]);
			//
			if (state[7] != null)
				((IStateManager) this.LoadingOnDemandSettings).LoadViewState(state[7]);

			// check whether we should be data-binding
			m_adding = false;
			// A set DataSourceID marks the control for binding, so LoadPostData's EnsureDataBound
			// binds before the posted index is checked.
			if (!string.IsNullOrEmpty(DataSourceID))
				this.RequiresDataBinding = true;
		}

		/// <summary>
		/// Marks the starting point to track changes to 
		/// the view state of the object.
		/// </summary>
		protected override void TrackViewState()
		{
			// Starts tracking on the base and on every child state object already created;
			// children created later start tracking in their own getters.
			base.TrackViewState();

			if (clientEvents != null)
				((IStateManager) clientEvents).TrackViewState();
			if (items != null)
				((IStateManager) this.items).TrackViewState();
			if (itemsFormatStyle != null)
				((IStateManager) itemsFormatStyle).TrackViewState();
			if (selectedFormatStyle != null)
				((IStateManager) selectedFormatStyle).TrackViewState();
			if (schemeItemsList != null)
				((IStateManager) this.schemeItemsList).TrackViewState();
			//
			if (loadingOnDemandSettings != null)
				((IStateManager) this.loadingOnDemandSettings).TrackViewState();
		}

	#endregion

	#region Xml Output

		private void OutputPageControlsToCollection(XmlDocument doc)
		{
			// For each control in ControlsToUpdate, adds an updateControl element with id and
			// clientId attributes and the rendered HTML as CDATA in htmlRenderCode. A control
			// whose rendering throws keeps only its attributes. Nothing is added when the
			// collection is missing or empty.
			if (controlsToUpdate != null && ControlsToUpdate.Count > 0)
			{
				XmlNode colNode = doc.CreateNode(XmlNodeType.Element, "updateControls", "");
				doc.DocumentElement.AppendChild(colNode);
				for (int i = 0; i<ControlsToUpdate.Count; ++i)
				{
					Control ctrl = ControlsToUpdate[i];
					XmlNode newCtrlOut = doc.CreateNode(XmlNodeType.Element, "updateControl", "");
					XmlAttribute atrCtrlId = doc.CreateAttribute("id");
					atrCtrlId.Value = ctrl.ID;
					newCtrlOut.Attributes.Append(atrCtrlId);
					XmlAttribute atrCtrlClientId = doc.CreateAttribute("clientId");
					atrCtrlClientId.Value = ctrl.ClientID;
					newCtrlOut.Attributes.Append(atrCtrlClientId);
					try
					{
						StringBuilder stb = new StringBuilder();
						StringWriter sw = new StringWriter(stb);
						HtmlTextWriter htmlWriter = new HtmlTextWriter(sw);
						ctrl.RenderControl(htmlWriter);
						XmlNode htmlNode = doc.CreateNode(XmlNodeType.Element, "htmlRenderCode", "");
						newCtrlOut.AppendChild(htmlNode);
						XmlNode htmlTextNode = doc.CreateNode(XmlNodeType.CDATA, "", "");
						htmlTextNode.Value = stb.ToString();
						htmlNode.AppendChild(htmlTextNode);
					}
					catch
					{
					}
					colNode.AppendChild(newCtrlOut);
				}
				// After the controls are listed, GridEX.AddAttributeOnXMLTag is applied to the
				// document with this control.
				GridEX.AddAttributeOnXMLTag(doc, this);
			}
		}

	#endregion

	#region Callback functions
		/// <summary>
		/// Process the callback events
		/// Implements the "ICallbackEventHandler" interface
		/// </summary>
		protected virtual string RaiseCallbackEvent(string eventArgument)
		{
			// Dispatches on the argument: LoadCombo in any case loads items;
			// ComboBoxAutoCompleteOnDemand at the start loads after possibly storing the typed
			// text; the two change names do nothing; and any argument containing $Client$ goes to
			// the custom callback. Every branch, including unknown arguments, returns the XML
			// envelope from GetPageClientState.
			string[] result = new string[0];

			if (string.Compare(eventArgument, "LoadCombo", true) == 0)
			{
				result = HandleLoadingOnDemandCallBack();
			}
			else if (eventArgument.IndexOf("ComboBoxAutoCompleteOnDemand") == 0)
			{
				// The text after the first $ becomes m_text only while nothing is selected. For
				// example, "ComboBoxAutoCompleteOnDemand$ab" stores "ab"; with no $, IndexOf
				// returns -1 and the whole argument is stored.
				int index = eventArgument.IndexOf("$");
				if (this.SelectedIndex == -1)
					m_text = eventArgument.Substring(index + 1);
				result = HandleLoadingOnDemandCallBack();
			}
			else if (string.Compare(eventArgument, "SelectedIndexChanged", true) == 0 ||
					 string.Compare(eventArgument, "SelectedValueChanged", true) == 0)
			{
				//nothing to do
			}
			else if (eventArgument.IndexOf("$Client$") >= 0)
			{
				result = HandleCustomCallBack(eventArgument);
			}

			return GetPageClientState(eventArgument, result);
		}
		/// <summary>
		/// Only the argument is kept here; the work runs later in GetCallbackResult.
		/// </summary>
		void ICallbackEventHandler.RaiseCallbackEvent(String eventArgument)
		{
			m_callBackArgument = eventArgument;
		}
		/// <summary>
		/// Runs the dispatch on the stored argument and returns the XML envelope to the client.
		/// </summary>
		string ICallbackEventHandler.GetCallbackResult()
		{
			return RaiseCallbackEvent(m_callBackArgument);
		}
	#endregion

	#region IJanusEditControl Members

		WebControl IComboBoxSchemeClient.Control
		{
			get { return this; }
		}
		/// <summary>
		/// The combo has no owning grid, so it reports null.
		/// </summary>
		GridEX IGridEXOwner.GridEX
		{
			get { return null; }
		}
		WebControl IGridEXOwner.Control
		{
			get { return this; }
		}
	#endregion

	#region Overrides
		/// <summary>
		/// When implemented by a class, processes post data from an HTML form.
		/// </summary>
		/// <param name="postDataKey">The key identifier of the value in the collection to process.</param>
		/// <param name="collection">The NameValueCollection to process that's the post-data collection.</param>
		/// <returns>
		/// true if the server control's state has changed as a result of the post back; otherwise, false.
		/// </returns>
		protected override bool LoadPostData(string postDataKey, NameValueCollection collection)
		{
			// Binds first when binding is pending, so the posted index is checked against bound
			// items. The composed field is parsed only when non-empty. The AJAX client-state field
			// is always stored, and the method always returns false, so ASP.NET never calls
			// RaisePostDataChangedEvent for this control.
			if (RequiresDataBinding)
				EnsureDataBound();
			string compositeValue = collection[this.ClientID + StringResources.ComboBoxComposedValueKeySufix];
			if (compositeValue != null && compositeValue.Length > 0) //means the comboBox was updated via client
			{
				try
				{
					m_text = collection[this.ClientID + StringResources.ComboBoxTextKeySufix];
					int indiceSeparador = compositeValue.IndexOf("_");
					// The number before the first underscore is the new index; for example, "3_x"
					// gives 3. A value without an underscore, or a bad number, throws and is
					// caught, leaving the selection unchanged while m_text already holds the
					// posted text.
					int newSelectedIndex = int.Parse(compositeValue.Substring(0, indiceSeparador), CultureInfo.InvariantCulture);
					// An on-demand combo with no items stores the index unchecked. A non-on-demand
					// index past the current items waits in pendingPostedIndex for
					// PerformDataBind. Otherwise SelectedIndex is set: -1 clears it, and an
					// on-demand index past the loaded items throws and is caught.
					if (newSelectedIndex != -1 && this.LoadingMode == ComboBoxLoadingMode.OnDemand && (items == null || items.Count == 0))
						this.SetSelectedIndex(newSelectedIndex, null);
					else if (newSelectedIndex >= Items.Count && this.LoadingMode != ComboBoxLoadingMode.OnDemand)
						this.pendingPostedIndex = newSelectedIndex;
					else
						SelectedIndex = newSelectedIndex;
				}
				catch
				{
				}
			}

			// Read on every post, even when the composed value was empty.
			m_ajaxClientStateForCallBack = collection[this.ClientID + StringResources.ComboBoxAjaxClientStateKeySufix];

			return false;
		}

		/// <summary>
		/// Signals the ASP.NET server control object to notify the ASP.NET application that the state of the control has changed.
		/// </summary>
		protected override void RaisePostDataChangedEvent()
		{
		}

		/// <summary>
		/// Signals the server control that an event of ASP.NET postback certain type was raised.
		/// </summary>
		/// <param name="eventArgument">An argument that contains a string that specifies which type was raised.</param>
		protected override void RaisePostBackEvent(string eventArgument)
		{
			if (
				string.Compare(eventArgument, "SelectedIndexChanged", true) != 0 &&
				string.Compare(eventArgument, "SelectedValueChanged", true) != 0
				)
			{
			}
		}
	#endregion
	}
}
