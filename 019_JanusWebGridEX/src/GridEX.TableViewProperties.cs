/*
 * Partial GridEX class that exposes the table-view, row-header, image and layout settings of the
 * grid. Most public settings are kept in ViewState, and only values that differ from the built-in
 * default are stored; writing the default puts null in the slot, so the getter falls back to that
 * default. Image properties come in pairs: a public name that designers edit, and an internal Url
 * property that turns the built-in default name into a web resource URL and passes custom values
 * through unchanged. Some settings are forwarded to DataSourceManager or PageNavigatorSettings
 * instead of ViewState. CurrentLayout swaps the active GridEXLayout in a fixed order of detach,
 * attach, reload and load.
 */
using System;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Web.UI;
using Janus.Web.GridEX.Data;
using Janus.Data;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using System.Web.UI.Design;

namespace Janus.Web.GridEX {
	public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport {
		[Category("Table View")]
		[Description("Gets or sets a value indicating whether a total row should be displayed at the end of the list.")]
		[DefaultValue(InheritableBoolean.False)]
		public InheritableBoolean TotalRow {
			// The value lives in DataSourceManager.TableTotalRows, so this getter converts it back
			// from that store and does not read ViewState.
			get { return Janus.Web.GridEX.Data.DataEnumConverter.ConvertInheritableBoolean(this.DataSourceManager.TableTotalRows); }
			set {
				// Write to DataSourceManager first, because the ViewState entry below is taken
				// from the getter's read-back of this value, not from the argument.
				this.DataSourceManager.TableTotalRows = Janus.Web.GridEX.Data.DataEnumConverter.ConvertBool(value, false);
				// Only a non-False result is kept in ViewState, so a grid without a total row adds
				// nothing to the saved state.
				if (this.TotalRow != InheritableBoolean.False) {
					ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")] = TotalRow;
				}
				else {
					ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠ")] = null;
				}
			}
		}
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[DefaultValue(null)]
		[Description("Gets a GridEXClientEvents object to set up gridex client events. ")]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		public GridEXClientEvents ClientEvents {
			get {
				// Created on first access. If the control is already tracking view state, the new
				// object starts tracking as well, so changes made to it later in the request are
				// saved.
				if (this._clientEvents == null) {
					_clientEvents = new GridEXClientEvents();
					if (IsTrackingViewState)
						((IStateManager)this._clientEvents).TrackViewState();
				}

				return this._clientEvents;
			}
		}
		internal int NavigatorPageBlock {
			get { return this.PageNavigatorSettings.CurrentPageBlock; }
			// The page block is not stored on the grid. It is pushed into PageNavigatorSettings
			// through its internal setter and read back from CurrentPageBlock.
			set { this.PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒫᓕᓘᓌᓔ"), (Object)value); }
		}
		internal int NavigatorPageIndex {
			get { return this.PageNavigatorSettings.CurrentPageIndex; }
			set {
				// Only a real page change resets aci to -1. Writing the current index again leaves
				// aci as it is.
				if (value != this.PageNavigatorSettings.CurrentPageIndex) {
					aci = -1;
				}
				PageNavigatorSettings.InternalSetPageData(global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒲᓗᓍᓎᓡ"), (Object)value);
			}
		}
		[DefaultValue(ChildLoadingMode.OnDemand)]
		[Description("Gets or sets a value containing the loading mode of children rows. ")]
		public ChildLoadingMode ChildLoadingMode {
			get {
				object ah = this.ViewState[global::a.asl("ᒬᓑᓒᓕᓍᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ")];
				return ah != null ? (ChildLoadingMode)ah : ChildLoadingMode.OnDemand;
			}
			set {
				// Undefined numeric values cast to the enum are rejected before anything is
				// stored.
				if (!Enum.IsDefined(typeof(ChildLoadingMode), value)) {
					throw new InvalidEnumArgumentException();
				}
				// OnDemand is the default, so it is stored as null. For example, setting OnDemand
				// after another mode removes the entry, and the getter returns OnDemand again.
				if (value == ChildLoadingMode.OnDemand) {
					ViewState[global::a.asl("ᒬᓑᓒᓕᓍᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ")] = null;
				}
				else {
					ViewState[global::a.asl("ᒬᓑᓒᓕᓍᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ")] = value;
				}
			}
		}
		[Category("Images")]
		[DefaultValue("jsRemFilter.gif")]
		[Description("Gets or sets a string that contains the URL image to display in filter row")]
		public string ClearFilterImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒬᓕᓎᓊᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")];
				// A null or empty entry falls back to the built-in default image name, so an empty
				// string set by the caller also reads back as the default.
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓓᓜᒻᓎᓖᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ");
			}
			set {
				// The default name is matched ignoring case, so any casing of it clears the entry
				// and does not store a custom value.
				if (string.Compare(value, global::a.asl("ᓓᓜᒻᓎᓖᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					ViewState[global::a.asl("ᒬᓕᓎᓊᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					ViewState[global::a.asl("ᒬᓕᓎᓊᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string ClearFilterImageUrl {
			get {
				// Only the built-in default name is resolved through GetWebResourceUrl as an
				// embedded resource. Any other value is treated as a URL the caller supplied and
				// is returned unchanged.
				if (string.Compare(ClearFilterImage, global::a.asl("ᓓᓜᒻᓎᓖᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(ClearFilterImage);
				}
				return ClearFilterImage;
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public int RecordCount { get { return this.DataSourceManager.RecordCount; } }
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public int RowCount { get { return this.DataSourceManager.RowManager.Count; } }
		[Description("Gets or sets a value that specifies how rows are checked in a hierarchical grid.")]
		[DefaultValue(RowCheckStateBehavior.CheckIndividualRows)]
		public RowCheckStateBehavior RowCheckStateBehavior {
			get { return DataEnumConverter.ConvertOut(this.DataSourceManager.CheckedBehavior); }
			set {
				// Like TotalRow, the value is stored in DataSourceManager, and the ViewState copy
				// is taken from the converted read-back.
				this.DataSourceManager.CheckedBehavior = DataEnumConverter.ConvertIn(value);
				if (this.RowCheckStateBehavior != RowCheckStateBehavior.CheckIndividualRows) {
					ViewState[global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ")] = this.RowCheckStateBehavior;
				}
				else {
					ViewState[global::a.asl("ᒻᓘᓠᒬᓑᓎᓌᓔᒼᓝᓊᓝᓎᒫᓎᓑᓊᓟᓒᓘᓛ")] = null;
				}
			}
		}
		internal Janus.Web.GridEX.Internal.GridEXScheme ThemeResources { get { return this.ResourceManager(); } }
		internal bool ShowFilterRow {
			get {
				// When x() is true the filter row is hidden whatever FilterMode says. Otherwise it
				// is shown for any mode other than None.
				if (this.x()) {
					return false;
				}
				return (this.FilterMode != FilterMode.None);
			}
		}
		internal bool HasEditableTables {
			get {
				if (this.x()) {
					return false;
				}
				// The answer is cached in aef. The tables are scanned only while aef is null, and
				// the scan stops at the first table that can add or edit rows. With no tables the
				// cached answer is false.
				if (this.aef == null) {
					aef = false;
					foreach (GridEXTable ah in this.Tables) {
						if (ah.CanAddRows() || ah.CanEditRows()) {
							aef = true;
							break;
						}
					}
				}
				return (bool)aef;
			}
		}
		internal bool HasDeletableTables {
			get {
				if (this.x()) {
					return false;
				}
				// Same caching scheme as HasEditableTables, using aeg and CanDeleteRows.
				if (this.aeg == null) {
					aeg = false;
					foreach (GridEXTable ah in this.Tables) {
						if (ah.CanDeleteRows()) {
							aeg = true;
							break;
						}
					}
				}
				return (bool)aeg;
			}
		}
		[Description("Gets or sets a value indicating whether repeat broken hierarchy when the control is paged.")]
		[DefaultValue(true)]
		public bool RepeatBrokenHierarchy {
			get {
				// Only false is ever stored, so the presence of any entry means false. Setting
				// true removes the entry and restores the default of true.
				if (ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒫᓛᓘᓔᓎᓗᒱᓒᓎᓛᓊᓛᓌᓑᓢ")] != null) {
					return false;
				}
				return true;
			}
			set {
				if (value) {
					ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒫᓛᓘᓔᓎᓗᒱᓒᓎᓛᓊᓛᓌᓑᓢ")] = null;
				}
				else {
					ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒫᓛᓘᓔᓎᓗᒱᓒᓎᓛᓊᓛᓌᓑᓢ")] = value;
				}
			}
		}
		[Category("Table View")]
		[Description("Gets or sets a value indicating whether column headers should be rendered again in a table when the previous record is from another table.")]
		[DefaultValue(InheritableBoolean.True)]
		public InheritableBoolean RepeatHeaders {
			get {
				object ah = this.ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")];
				if (ah != null) {
					return (InheritableBoolean)ah;
				}
				return InheritableBoolean.True;
			}
			set {
				if (!Enum.IsDefined(typeof(InheritableBoolean), value)) {
					throw new InvalidEnumArgumentException();
				}
				// Default and True both clear the entry, so a grid set to Default reads back True.
				if (value == InheritableBoolean.Default || value == InheritableBoolean.True) {
					this.ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓎᓙᓎᓊᓝᒱᓎᓊᓍᓎᓛᓜ")] = value;
				}
			}
		}
		[DefaultValue("jsNextMonth.gif")]
		[Description("Gets or sets a value containing the image to use in the row header indicator.")]
		[Category("Images")]
		[Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string RowHeadersImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓓᓜᒷᓎᓡᓝᒶᓘᓗᓝᓑᒗᓐᓒᓏ");
			}
			set {
				if (string.Compare(value, global::a.asl("ᓓᓜᒷᓎᓡᓝᒶᓘᓗᓝᓑᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string RowHeadersImageUrl {
			get {
				// When a visual style applies and the grid is not IsCustom, the theme's indicator
				// image is used and the RowHeadersImage setting is ignored.
				if (HasDownLevelVisualStyle || HasVisualStyleVersion) {
					if (!IsCustom) {
						return ThemeResources.a(global::a.asl("ᓓᓜᒻᓘᓠᒲᓗᓍᓒᓌᓊᓝᓘᓛᒗᓐᓒᓏ"));
					}
				}
				// Falls through to the default-or-custom rule used by the other image URLs.
				if (String.Compare(global::a.asl("ᓓᓜᒷᓎᓡᓝᒶᓘᓗᓝᓑᒗᓐᓒᓏ"), RowHeadersImage, System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(RowHeadersImage);
				}
				return RowHeadersImage;
			}
		}
		[Category("Images")]
		[DefaultValue("newheader.gif")]
		[Description("Gets or sets a value containing the image to use in the new row header indicator.")]
		[Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string RowHeaderNewImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒷᓎᓠᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓗᓎᓠᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ");
			}
			set {
				if (string.Compare(value, global::a.asl("ᓗᓎᓠᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒷᓎᓠᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒷᓎᓠᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string RowHeaderNewImageUrl {
			get {
				if (this.HasDownLevelVisualStyle || this.HasVisualStyleVersion) {
					// Together with the outer test, the theme image is used only when
					// HasVisualStyleVersion is true and HasDownLevelVisualStyle is false. A
					// down-level style falls through to RowHeaderNewImage.
					if (!this.HasDownLevelVisualStyle) {
						return this.ThemeResources.a(global::a.asl("ᓓᓜᒷᒻᓘᓠᒲᓗᓍᓒᓌᓊᓝᓘᓛᒗᓐᓒᓏ"));
					}
				}
				if (string.Compare(this.RowHeaderNewImage, global::a.asl("ᓗᓎᓠᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(this.RowHeaderNewImage);
				}
				return this.RowHeaderNewImage;
			}
		}
		[Description("Gets or sets a value containing the image to use in the edit row header indicator. ")]
		[DefaultValue("editheader.gif")]
		[Category("Images")]
		[Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string RowHeaderEditImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒮᓍᓒᓝᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓎᓍᓒᓝᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ");
			}
			set {
				if (string.Compare(value, global::a.asl("ᓎᓍᓒᓝᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒮᓍᓒᓝᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒮᓍᓒᓝᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string RowHeaderEditImageUrl {
			get {
				// Unlike RowHeadersImageUrl, no theme image is looked up here. Only the default
				// name is mapped to a web resource URL.
				if (string.Compare(this.RowHeaderEditImage, global::a.asl("ᓎᓍᓒᓝᓑᓎᓊᓍᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(this.RowHeaderEditImage);
				}
				return this.RowHeaderEditImage;
			}
		}
		[DefaultValue("jsFilter.gif")]
		[Description("Gets or sets a value containing the image to use in the row header indicator for filter row. ")]
		[Category("Images")]
		[Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string RowHeaderFilterImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓓᓜᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ");
			}
			set {
				if (string.Compare(value, global::a.asl("ᓓᓜᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒯᓒᓕᓝᓎᓛᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string RowHeaderFilterImageUrl {
			get {
				// Same mapping as RowHeaderEditImageUrl, with no theme lookup.
				if (string.Compare(this.RowHeaderFilterImage, global::a.asl("ᓓᓜᒯᓒᓕᓝᓎᓛᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(this.RowHeaderFilterImage);
				}
				return this.RowHeaderFilterImage;
			}
		}
		[Description("Gets or sets a value that determines what is rendered in row headers.")]
		[DefaultValue(RowHeaderContent.RowHeaderText)]
		public RowHeaderContent RowHeaderContent {
			get {
				object ah = this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")];
				if (ah != null) {
					return (RowHeaderContent)ah;
				}
				return RowHeaderContent.RowHeaderText;
			}
			set {
				if (!Enum.IsDefined(typeof(RowHeaderContent), value)) {
					throw new InvalidEnumArgumentException();
				}
				// Nothing is written when the value equals the current one. Default and
				// RowHeaderText both clear the entry, so Default reads back as RowHeaderText.
				if (value != this.RowHeaderContent) {
					if (value == RowHeaderContent.Default || value == RowHeaderContent.RowHeaderText) {
						this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")] = null;
					}
					else {
						this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᒬᓘᓗᓝᓎᓗᓝ")] = value;
					}
				}
			}
		}
		[Category("Table View")]
		[DefaultValue(InheritableBoolean.False)]
		[Description("Gets or sets a value indicating whether row headers should be shown.")]
		public InheritableBoolean RowHeaders {
			get {
				object ah = this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")];
				if (ah != null) {
					return (InheritableBoolean)ah;
				}
				return InheritableBoolean.False;
			}
			set {
				if (!Enum.IsDefined(typeof(InheritableBoolean), value)) {
					throw new InvalidEnumArgumentException();
				}
				// False and Default are stored as null, so Default reads back False. Only True is
				// kept in ViewState.
				if (value == InheritableBoolean.False || value == InheritableBoolean.Default) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒱᓎᓊᓍᓎᓛᓜ")] = value;
				}
			}
		}
		[Description("Gets or sets a value containing the mode to preserve rows state accross multiple request for the same page. ")]
		[DefaultValue(RowStateMode.Complete)]
		public RowStateMode RowStateMode {
			get {
				object ah = this.ViewState[global::a.asl("ᒻᓘᓠᒼᓝᓊᓝᓎᒶᓘᓍᓎ")];
				if (ah != null) {
					return (RowStateMode)ah;
				}
				return RowStateMode.Complete;
			}
			set {
				if (!Enum.IsDefined(typeof(RowStateMode), value)) {
					throw new InvalidEnumArgumentException();
				}
				// Complete is the default and is stored as null. Any other defined mode is kept in
				// ViewState.
				if (value == RowStateMode.Complete) {
					this.ViewState[global::a.asl("ᒻᓘᓠᒼᓝᓊᓝᓎᒶᓘᓍᓎ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒻᓘᓠᒼᓝᓊᓝᓎᒶᓘᓍᓎ")] = value;
				}
			}
		}
		[Category("Table View")]
		[Description("Gets or sets a value indicating whether table headers should be displayed.")]
		[DefaultValue(InheritableBoolean.False)]
		public InheritableBoolean TableHeaders {
			get {
				object ah = this.ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ")];
				if (ah != null) {
					return (InheritableBoolean)ah;
				}
				return InheritableBoolean.False;
			}
			set {
				if (!Enum.IsDefined(typeof(InheritableBoolean), value)) {
					throw new InvalidEnumArgumentException();
				}
				// Default and False both clear the entry. Only True is stored.
				if (value == InheritableBoolean.Default || value == InheritableBoolean.False) {
					this.ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒱᓎᓊᓍᓎᓛᓜ")] = value;
				}
			}
		}
		[Description("Gets or sets the distance between tables in hierarchical mode.")]
		[Category("Table View")]
		[DefaultValue(typeof(Unit), "4px")]
		public Unit TableSpacing {
			get {
				object ah = ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ")];
				if (ah != null) {
					return (Unit)ah;
				}
				return Unit.Pixel(4);
			}
			set {
				// Only exactly 4 pixels counts as the default. For example, 4pt or 4.5px is
				// stored, while Unit.Pixel(4) clears the entry.
				if (value.Type == UnitType.Pixel && value.Value == 4) {
					ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ")] = null;
				}
				else {
					ViewState[global::a.asl("ᒽᓊᓋᓕᓎᒼᓙᓊᓌᓒᓗᓐ")] = value;
				}
			}
		}
		internal ThemedArea ThemedAreas {
			set {
				if (!Enum.IsDefined(typeof(ThemedArea), value)) {
					throw new InvalidEnumArgumentException();
				}
				// None is the default and is stored as null. Any other defined value is stored as
				// given.
				if (value == ThemedArea.None) {
					this.ViewState[global::a.asl("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ")] = null;
				}
				else {
					this.ViewState[global::a.asl("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ")] = value;
				}
			}
			get {
				object ah = this.ViewState[global::a.asl("ᒽᓑᓎᓖᓎᓍᒪᓛᓎᓊᓜ")];
				if (ah != null) {
					return (ThemedArea)ah;
				}
				return ThemedArea.None;
			}
		}
		internal string OpenedImageUrl {
			get {
				// The resource URL is worked out on first use and cached in _openedImageUrl. A
				// null or empty cache triggers the lookup again.
				if (string.IsNullOrEmpty(this._openedImageUrl)) {
					_openedImageUrl = GetWebResourceUrl(global::a.asl("ᓓᓜᓘᓙᓎᓗᒗᓐᓒᓏ"));
				}
				return this._openedImageUrl;
			}
		}
		internal string CollapseImageUrl {
			get {
				// Same lazy caching as OpenedImageUrl, kept in _collapseImageUrl.
				if (string.IsNullOrEmpty(this._collapseImageUrl)) {
					_collapseImageUrl = GetWebResourceUrl(global::a.asl("ᓓᓜᒸᓞᓝᓕᓘᓘᓔᒬᓘᓕᓕᓊᓙᓜᓎᒗᓐᓒᓏ"));
				}
				return this._collapseImageUrl;
			}
		}
		internal string ClosedImageUrl {
			get {
				// Same lazy caching, kept in _closedImageUrl.
				if (string.IsNullOrEmpty(this._closedImageUrl)) {
					_closedImageUrl = GetWebResourceUrl(global::a.asl("ᓓᓜᓌᓕᓘᓜᓎᓍᒗᓐᓒᓏ"));
				}
				return this._closedImageUrl;
			}
		}
		internal string ExpandImageUrl {
			get {
				// Same lazy caching, kept in _expandImageUrl.
				if (string.IsNullOrEmpty(this._expandImageUrl)) {
					_expandImageUrl = GetWebResourceUrl(global::a.asl("ᓓᓜᒸᓞᓝᓕᓘᓘᓔᒮᓡᓙᓊᓗᓍᒗᓐᓒᓏ"));
				}
				return this._expandImageUrl;
			}
		}
		[DefaultValue("sum.gif")]
		[Editor(typeof(ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Images")]
		[Description("Gets or sets a value indicating the URL of the image to display in a total row")]
		public string TotalImage {
			get {
				string ah = (string)this.ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")];
				if (!string.IsNullOrEmpty(ah)) {
					return ah;
				}
				return global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ");
			}
			set {
				// Setting the default name in any casing clears the entry, and reading an empty
				// entry returns the default name.
				if (string.Compare(value, global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")] = null;
				}
				else {
					ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒲᓖᓊᓐᓎ")] = value;
				}
			}
		}
		internal string TotalImageUrl {
			get {
				// The default sum image is served as an embedded web resource. A custom value is
				// returned as it stands.
				if (string.Compare(TotalImage, global::a.asl("ᓜᓞᓖᒗᓐᓒᓏ"), System.StringComparison.OrdinalIgnoreCase) == 0) {
					return GetWebResourceUrl(TotalImage);
				}
				return TotalImage;
			}
		}
		[Description("Gets or sets a value indicating whether the total row should appear as the last scrollabe row or fixed at the bottom of the client area.")]
		[DefaultValue(TotalRowPosition.BottomScrollable)]
		public TotalRowPosition TotalRowPosition {
			get {
				object ah = this.ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ")];
				if (ah != null) {
					return (TotalRowPosition)ah;
				}
				return TotalRowPosition.BottomScrollable;
			}
			set {
				if (!Enum.IsDefined(typeof(TotalRowPosition), value)) {
					throw new InvalidEnumArgumentException();
				}
				// Nothing happens when the position does not change. On a real change the row
				// manager is refreshed, because the position affects which rows it holds. The
				// refresh is skipped when DataSourceManager is null.
				if (value != this.TotalRowPosition) {
					if (value == TotalRowPosition.BottomScrollable) {
						ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ")] = null;
					}
					else {
						ViewState[global::a.asl("ᒽᓘᓝᓊᓕᒻᓘᓠᒹᓘᓜᓒᓝᓒᓘᓗ")] = value;
					}
					if (this.DataSourceManager != null) {
						this.DataSourceManager.RowManager.Refresh();
					}
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false), DefaultValue(null)]
		[Description("Gets or sets the current GridEXLayout holding tables and columns structure")]
		public GridEXLayout CurrentLayout {
			get { return this._layout; }
			set {
				// Assigning the same instance again does nothing, so the reload below runs only
				// for a new reference. Unless the layout is being loaded by code,
				// IsCurrentLayoutChangingCanceled can veto the change, and the old layout then
				// stays attached.
				if (!ReferenceEquals(this._layout, value)) {
					if (!this.isCurrentLayoutLoadedByCode && this.IsCurrentLayoutChangingCanceled()) {
						return;
					}
					// The outgoing layout is unbound from the grid and its dirty flag is cleared
					// before the new one is attached.
					if (this._layout != null) {
						this._layout.SetGrid(null);
						this._layout.dirtyLayout = false;
					}
					// aet stays true while the layouts are reloaded and the key is updated, and is
					// reset before LoadFromCurrentLayout applies the new layout. A null value
					// detaches the old layout and stores a null key.
					this.aet = true;
					this._layout = value;
					if (this._layout != null) {
						this._layout.SetGrid(this);
					}
					this.ClearAndReloadLayouts();
					this.CurrentLayoutKey = this._layout != null ? this._layout.Key : null;
					this.aet = false;
					this.LoadFromCurrentLayout();
				}
			}
		}
		private string CurrentLayoutKey {
			get {
				// A missing entry reads as an empty string, so callers never see null even after
				// the setter stores null.
				string ah = (string)this.ViewState[global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝᒲᒭ")];
				if (ah != null) {
					return ah;
				}
				return string.Empty;
			}
			set { ViewState[global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒵᓊᓢᓘᓞᓝᒲᒭ")] = value; }
		}
	}
}
