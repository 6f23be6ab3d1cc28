/*
 * Holds the GridEX control's appearance, behavior and data-binding properties. Most scalar
 * properties live in ViewState under fixed keys. Their setters store null when given the default
 * value, so only non-default settings travel in view state and the getter's fallback supplies the
 * default. Style objects, collections and calendar helpers are created on first access and reused
 * for the life of the control instance. DataSource and DataMember both go through
 * SetDataSourceAndMember and then copy the pair into _layout when one exists. StoreDataMembers
 * saves the member names of the grid and its tables so that the next DataMember assignment puts
 * them back, once.
 */
namespace Janus.Web.GridEX
{
    using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
    using Janus.Data;
    using Janus.Web.GridEX.Design;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing.Design;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.Design;
    using System.Web.UI.WebControls;

    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
    {
        [PersistenceMode(PersistenceMode.InnerProperty), Category("Predefined Styles"), NotifyParentProperty(true), Description("Gets the GridEXFormatStyle used to render cells in total rows.")]
        public GridEXFormatStyle TotalRowFormatStyle
        {
            get
            {
                // The style is built on first read. If view-state tracking has already started,
                // the new style must start tracking too, or changes made to it during this request
                // would not be saved into view state.
                if (this._totalRowStyle == null)
                {
                    this._totalRowStyle = new GridEXFormatStyle(this, PredefinedStyle.TotalRowFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)this._totalRowStyle).TrackViewState();
                    }
                }
                return this._totalRowStyle;
            }
        }

        [Category("Appearance"), Description("Gets or sets a value indicating whether tree lines should be drawn in hierarchical mode."), DefaultValue(true)]
        public bool TreeLines
        {
            get
            {
                // A missing entry reads as true, which is the default. Only an explicit false is
                // ever stored.
                object obj2 = this.ViewState["ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"];
                return ((obj2 == null) || ((bool)obj2));
            }
            set
            {
                // Setting true removes the entry instead of storing it. Setting false then true
                // leaves view state as if the property had never been touched.
                if (value)
                {
                    this.ViewState["ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"] = null;
                }
                else
                {
                    this.ViewState["ᒽᓛᓎᓎᒵᓒᓗᓎᓜ"] = value;
                }
            }
        }

        [Category("Misc"), Description("Gets or sets a value that determines when the control updates the data source."), DefaultValue(UpdateMode.RowUpdate)]
        public UpdateMode UpdateMode
        {
            get
            {
                // With no stored entry the getter returns RowUpdate. Only the other defined modes
                // are kept in view state.
                object obj2 = this.ViewState["ᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"];
                if (obj2 != null)
                {
                    return (UpdateMode)obj2;
                }
                return UpdateMode.RowUpdate;
            }
            set
            {
                // Enum.IsDefined rejects casts of undefined numbers, so (UpdateMode)99 throws here
                // before anything is stored.
                if (!Enum.IsDefined(typeof(UpdateMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == UpdateMode.RowUpdate)
                {
                    this.ViewState["ᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒾᓙᓍᓊᓝᓎᒶᓘᓍᓎ"] = value;
                }
            }
        }

        [Description("Indicates whether the control should update the current row when users submits the page."), DefaultValue(true), Category("Behavior")]
        public bool UpdateOnLeave
        {
            get
            {
                // The getter and setter follow the TreeLines pattern: true is the default and is
                // never stored, and only false is persisted.
                object obj2 = this.ViewState["ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"];
                return ((obj2 == null) || ((bool)obj2));
            }
            set
            {
                if (value)
                {
                    this.ViewState["ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒾᓙᓍᓊᓝᓎᒸᓗᒵᓎᓊᓟᓎ"] = value;
                }
            }
        }

        [Description("Gets or sets a values that determines whether check box selectors are shown in group rows too."), DefaultValue(InheritableBoolean.False)]
        public InheritableBoolean UseGroupRowSelector
        {
            get
            {
                object obj2 = this.ViewState["ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"];
                if (obj2 != null)
                {
                    return (InheritableBoolean)obj2;
                }
                return InheritableBoolean.False;
            }
            set
            {
                // An undefined InheritableBoolean value throws before view state is touched.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Default and False both clear the entry, so reading back after assigning Default
                // returns False, not Default. Only True is persisted.
                if ((value == InheritableBoolean.False) || (value == InheritableBoolean.Default))
                {
                    this.ViewState["ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"] = null;
                }
                else
                {
                    this.ViewState["ᒾᓜᓎᒰᓛᓘᓞᓙᒻᓘᓠᒼᓎᓕᓎᓌᓝᓘᓛ"] = value;
                }
            }
        }

        [Description("Specifies the visual style the control uses to draw itself."), DefaultValue(VisualStyle.Office2003Blue)]
        public VisualStyle VisualStyle
        {
            get
            {
                object obj2 = this.ViewState["ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"];
                if (obj2 != null)
                {
                    return (VisualStyle)obj2;
                }
                return VisualStyle.Office2003Blue;
            }
            set
            {
                // An undefined VisualStyle value throws before any comparison or view-state
                // change.
                if (!Enum.IsDefined(typeof(VisualStyle), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // The comparison uses the effective current value. Assigning Default while the
                // style is already Office2003Blue still enters the block, because Default differs
                // from Office2003Blue; the stored state stays empty, but _scheme is cleared.
                if (value != this.VisualStyle)
                {
                    // Default is treated like Office2003Blue: both clear the entry, so the getter
                    // falls back to Office2003Blue.
                    if ((value == VisualStyle.Office2003Blue) || (value == VisualStyle.Default))
                    {
                        this.ViewState["ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"] = null;
                    }
                    else
                    {
                        this.ViewState["ᒿᓒᓜᓞᓊᓕᒼᓝᓢᓕᓎ"] = value;
                    }
                    // Dropping _scheme whenever the style really changes means nothing derived
                    // from the old style is reused after the switch.
                    this._scheme = null;
                }
            }
        }

        internal int GetVisibleRowCount()
        {
            // aez at -1 means the count has not been taken yet. The first call walks shownRows
            // once and caches the result; later calls return the cache until something sets aez
            // back to -1.
            if (this.aez == -1)
            {
                this.aez = 0;
                JanusRow[] agg = this.shownRows;
                // Rows whose Visible flag is false are skipped. For example, five shown rows with
                // two hidden give a cached count of 3.
                for (int i = 0; i < agg.Length; i++)
                {
                    if (agg[i].Visible)
                    {
                        this.aez++;
                    }
                }
            }
            return this.aez;
        }

        internal CalendarPicker GetDefaultHelper()
        {
            // One CalendarPicker per control instance, built on demand and shared by every caller
            // of this method.
            if (this._calendarPicker == null)
            {
                this._calendarPicker = new CalendarPicker(this);
            }
            return this._calendarPicker;
        }

        internal CalendarPicker GetSecondaryHelper()
        {
            // This picker is separate from the default one, built with the extra true argument.
            // Both can exist at once without sharing state.
            if (this._comboCalendarPicker == null)
            {
                this._comboCalendarPicker = new CalendarPicker(this, true);
            }
            return this._comboCalendarPicker;
        }

        [DefaultValue("None"), Obsolete("'CalendarNoneText' property is obsolete. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarNoneButton) instead."), Browsable(false)]
        public string CalendarNoneText
        {
            get
            {
                // The property has no storage of its own. It reads and writes the BuiltInTexts
                // entry, so changes made through either path are seen by both.
                return this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton];
            }
            set
            {
                this.BuiltInTexts[GridEXBuiltInText.CalendarNoneButton] = value;
            }
        }

        [Browsable(false), DefaultValue("Today"), Obsolete("'CalendarTodayText' property is obsolete. Use GridEX.BuiltInTexts(GridEXBuiltInText.CalendarTodayButton) instead.")]
        public string CalendarTodayText
        {
            get
            {
                // Like CalendarNoneText, this forwards to the BuiltInTexts entry for the Today
                // button.
                return this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton];
            }
            set
            {
                this.BuiltInTexts[GridEXBuiltInText.CalendarTodayButton] = value;
            }
        }

        [DefaultValue((string)null), PersistenceMode(PersistenceMode.InnerProperty), Browsable(false)]
        public GridEXCallBackClientSideTemplates CallBackClientSideTemplates
        {
            get
            {
                // Created on first read and kept in a field rather than in view state.
                if (this._callBackClientTemplates == null)
                {
                    this._callBackClientTemplates = new GridEXCallBackClientSideTemplates();
                }
                return this._callBackClientTemplates;
            }
        }

        [Category("Images"), DefaultValue("jsloading.gif"), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)), Description("Gets or sets a value containing the image to use as the callback loading indicator.")]
        public string CallBackLoadingImage
        {
            get
            {
                string str = (string)this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"];
                // A stored null or empty string reads back as the default file name.
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return "jsloading.gif";
            }
            set
            {
                // The comparison ignores case, so assigning "JSLoading.gif" clears the entry, and
                // the getter then returns the lowercase default. A null value also leaves the
                // entry null.
                if (string.Compare(value, "jsloading.gif", true) == 0)
                {
                    this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒲᓖᓊᓐᓎ"] = value;
                }
            }
        }

        [DefaultValue(CallBackLoadingMode.OnPageLoad)]
        public CallBackLoadingMode CallBackLoadingMode
        {
            get
            {
                // A missing entry means OnPageLoad, the default. Only other defined modes are
                // stored.
                object obj2 = this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ"];
                if (obj2 != null)
                {
                    return (CallBackLoadingMode)obj2;
                }
                return CallBackLoadingMode.OnPageLoad;
            }
            set
            {
                // Undefined CallBackLoadingMode values throw before view state is changed.
                if (!Enum.IsDefined(typeof(CallBackLoadingMode), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                if (value == CallBackLoadingMode.OnPageLoad)
                {
                    this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓊᓕᓕᒫᓊᓌᓔᒵᓘᓊᓍᓒᓗᓐᒶᓘᓍᓎ"] = value;
                }
            }
        }

        private string GetCallBackLoadingImageUrl()
        {
            // The default image name is passed through ResolveClientUrl, producing a URL relative
            // to the requesting page. Any other configured value is returned exactly as set.
            if (string.Compare(this.CallBackLoadingImage, "jsloading.gif", true) == 0)
            {
                return this.ResolveClientUrl(this.CallBackLoadingImage);
            }
            return this.CallBackLoadingImage;
        }






        [Description("Gets or sets a value that indicates which tool tip to use in cells."), DefaultValue(CellToolTip.UseCellToolTipText)]
        public CellToolTip CellToolTip
        {
            get
            {
                // With no stored entry the getter returns UseCellToolTipText.
                object obj2 = this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"];
                if (obj2 != null)
                {
                    return (CellToolTip)obj2;
                }
                return CellToolTip.UseCellToolTipText;
            }
            set
            {
                // Undefined CellToolTip values throw before view state is changed.
                if (!Enum.IsDefined(typeof(CellToolTip), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Default and UseCellToolTipText both clear the entry, so after assigning Default
                // the getter reports UseCellToolTipText.
                if ((value == CellToolTip.Default) || (value == CellToolTip.UseCellToolTipText))
                {
                    this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙ"] = value;
                }
            }
        }

        [DefaultValue(""), Description("Get or sets the text to display in tool tips for cells that belong to the column.")]
        public string CellToolTipText
        {
            get
            {
                // Null and empty both read back as string.Empty, never null.
                string str = (string)this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                // An empty string is stored as null, so assigning "" leaves no entry in view
                // state.
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓎᓕᓕᒽᓘᓘᓕᒽᓒᓙᒽᓎᓡᓝ"] = value;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Obsolete("Default schemes are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control"), Browsable(false)]
        public string ColorSchemeFolderPath
        {
            get
            {
                // Any stored non-null string is returned. The setter never stores an empty string,
                // so a stored value is always non-empty.
                string str = (string)this.ViewState["ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ"];
                if (str != null)
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                // Null and zero-length values both clear the entry, matching the string.Empty the
                // getter returns for a missing one.
                if ((value == null) || (value.Length == 0))
                {
                    this.ViewState["ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓘᓕᓘᓛᒼᓌᓑᓎᓖᓎᒯᓘᓕᓍᓎᓛᒹᓊᓝᓑ"] = value;
                }
            }
        }

        [Category("Table View"), Description("Gets or sets a value indicating whether the GridEX control should automatically size its visible columns to fit on the control's client width."), DefaultValue(false)]
        public bool ColumnAutoResize
        {
            get
            {
                // A missing entry reads as false. Only true is ever stored.
                object obj2 = this.ViewState["ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"];
                return ((obj2 != null) && ((bool)obj2));
            }
            set
            {
                if (!value)
                {
                    this.ViewState["ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒬᓘᓕᓞᓖᓗᒪᓞᓝᓘᒻᓎᓜᓒᓣᓎ"] = value;
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ControlsToUpdate ControlsToUpdate
        {
            get
            {
                // Created lazily on first read and held in a field, not in view state.
                if (this._controlsToUpdate == null)
                {
                    this._controlsToUpdate = new ControlsToUpdate();
                }
                return this._controlsToUpdate;
            }
        }

        [Category("Data"), Bindable(true), DefaultValue((string)null), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Description("Gets or sets the data source for which the GridEX control displays its data.")]
        public override object DataSource
        {
            get
            {
                // The getter returns adt directly. The setter below and SetDataSourceValue are the
                // two paths shown that change it.
                return this.adt;
            }
            set
            {
                // Only null, an IListSource or an IEnumerable is accepted. Anything else, such as
                // a plain int, throws before any binding state changes.
                if ((value != null) && !(value is IListSource) && !(value is IEnumerable))
                {
                    throw new Exception("ᓒᓗᓟᓊᓕᓒᓍᒉᓍᓊᓝᓊᓜᓘᓞᓛᓌᓎ");
                }
                // The current DataMember is passed along unchanged, so replacing the source keeps
                // the selected member name.
                this.SetDataSourceAndMember(value, this.DataMember, false);
                // When the control ends up with no data source, the stored DataMember entry is
                // cleared, so DataMember then reads as string.Empty.
                if (this.adt == null)
                {
                    this.ViewState["ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"] = null;
                }
                // The layout, if present, receives the same source and member so both stay in
                // step.
                if (this._layout != null)
                {
                    this._layout.DataSource = this.adt;
                    this._layout.DataMember = this.DataMember;
                }
            }
        }

        internal void SetPendingDataSource(object dataSource)
        {
            // Only records the object. Nothing in this method binds it or validates its type.
            this._pendingDataSource = dataSource;
        }

        internal object GetPendingDataSource()
        {
            return this._pendingDataSource;
        }

        internal void SetDataSourceValue(object dataSource)
        {
            // Writes adt directly. Unlike the DataSource setter, this skips the type check,
            // SetDataSourceAndMember, the DataMember reset and the layout update.
            this.adt = dataSource;
        }

        internal object GetDataSourceValue()
        {
            return this.adt;
        }

        [Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)), DefaultValue("jssortdesc.gif"), Category("Images"), Description("Gets or sets a value containing the image to use as the descending sort indicator.")]
        public string DescendingSortImage
        {
            get
            {
                // A stored null or empty string reads back as the default descending-sort image
                // name.
                string str = (string)this.ViewState["ᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐᒼᓘᓛᓝᒲᓖᓊᓐᓎ"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return "jssortdesc.gif";
            }
            set
            {
                // Case-insensitive comparison: any casing of the default name clears the entry.
                if (string.Compare(value, "jssortdesc.gif", true) == 0)
                {
                    this.ViewState["ᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐᒼᓘᓛᓝᒲᓖᓊᓐᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒭᓎᓜᓌᓎᓗᓍᓒᓗᓐᒼᓘᓛᓝᒲᓖᓊᓐᓎ"] = value;
                }
            }
        }

        internal string GetDropDownButtonImages()
        {
            // Both the normal and pressed images must be set, or the result is empty. The hot
            // image is not part of this string.
            if ((this.DropDownButtonImage.Length == 0) || (this.DropDownButtonPressedImage.Length == 0))
            {
                return string.Empty;
            }
            // The two image values are joined with a semicolon, so "down.gif" and "down_p.gif"
            // produce "down.gif;down_p.gif".
            StringBuilder builder = new StringBuilder();
            builder.Append(this.DropDownButtonImage);
            builder.Append(";");
            builder.Append(this.DropDownButtonPressedImage);
            return builder.ToString();
        }

        [DefaultValue(""), Category("Images"), Description("Gets or sets a value containing the image to use as a dropdown button indicator."), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string DropDownButtonImage
        {
            get
            {
                // The default is an empty string, meaning no custom dropdown image is set.
                string str = (string)this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒲᓖᓊᓐᓎ"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                // Null and empty both clear the entry, so the getter never returns null.
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒲᓖᓊᓐᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒲᓖᓊᓐᓎ"] = value;
                }
            }
        }


        [DefaultValue(""), Category("Images"), Description("Gets or sets a value containing the image to use as a hot dropdown button indicator. "), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor))]
        public string DropDownButtonHotImage
        {
            get
            {
                // Stored and read back with the same empty-means-unset rule as
                // DropDownButtonImage.
                string str = (string)this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝᒲᓖᓊᓐᓎ"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝᒲᓖᓊᓐᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒱᓘᓝᒲᓖᓊᓐᓎ"] = value;
                }
            }
        }

        [Category("Images"), Description("Gets or sets a value containing the image to use as a pressed dropdown button indicator."), Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)), DefaultValue("")]
        public string DropDownButtonPressedImage
        {
            get
            {
                // Same rule: null or empty clears the entry, and the getter returns string.Empty.
                string str = (string)this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒹᓛᓎᓜᓜᓎᓍᒲᓖᓊᓐᓎ"];
                if (!string.IsNullOrEmpty(str))
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒹᓛᓎᓜᓜᓎᓍᒲᓖᓊᓐᓎ"] = null;
                }
                else
                {
                    this.ViewState["ᒭᓛᓘᓙᒭᓘᓠᓗᒫᓞᓝᓝᓘᓗᒹᓛᓎᓜᓜᓎᓍᒲᓖᓊᓐᓎ"] = value;
                }
            }
        }

        internal string GetDescendingSortImageUrl()
        {
            // The default image name is always resolved relative to the page.
            if (string.Compare(this.DescendingSortImage, "jssortdesc.gif", true) == 0)
            {
                return this.ResolveClientUrl(this.DescendingSortImage);
            }
            string descendingSortImage = this.DescendingSortImage;
            // For a custom value, any exception from ResolveClientUrl is caught and the value is
            // returned unresolved, so a path it cannot handle does not stop rendering.
            try
            {
                descendingSortImage = this.ResolveClientUrl(descendingSortImage);
            }
            catch
            {
            }
            return descendingSortImage;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool DataChanged
        {
            get
            {
                // True only when a current row exists, is not the filter row, and is dirty. Edits
                // in the filter row never count as data changes.
                return ((this._currentRow != null) && ((this._currentRow.RowType != RowType.FilterRow) && this._currentRow.IsDirty));
            }
            set
            {
                // With no current row the assignment is ignored. Otherwise the row's IsDirty flag
                // is written only when it actually differs.
                if ((this._currentRow != null) && (value != this._currentRow.IsDirty))
                {
                    this._currentRow.IsDirty = value;
                }
            }
        }

        [Category("Data"), DefaultValue(""), Description("Gets or sets the name of a list in a DataSource for which the GridEX control displays its data.")]
        public override string DataMember
        {
            get
            {
                // An unset member reads as string.Empty rather than null.
                string str = (string)this.ViewState["ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"];
                if (str != null)
                {
                    return str;
                }
                return string.Empty;
            }
            set
            {
                int index;
                // If StoreDataMembers ran earlier, the incoming value is replaced by the saved
                // root member. Each table gets its saved member back: with two tables the array is
                // [root, t0, t1], so index 1 goes to Tables[0] and index 2 to Tables[1]. Tables
                // must still hold at least as many entries as were saved, or indexing fails.
                if (this.dataMembersStored)
                {
                    value = this.storedDataMembers[0];
                    for (index = 1; index < this.storedDataMembers.Length; index++)
                    {
                        GridEXTable table = this.Tables[index - 1];
                        table.DataMember = this.storedDataMembers[index];
                    }
                    // Clearing the flag makes the restore happen only on the first assignment
                    // after StoreDataMembers.
                    this.dataMembersStored = false;
                }
                // The previous member name is captured so it can be put back if binding fails.
                string dataMember = this.DataMember;
                try
                {
                    this.SetDataSourceAndMember(this.DataSource, value, false);
                    if (this._layout != null)
                    {
                        // The layout is kept in step with the new member and the current source.
                        this._layout.DataMember = value;
                        this._layout.DataSource = this.DataSource;
                    }
                }
                catch
                {
                    // On any exception, the earlier member name is written back to the view-state
                    // entry the getter reads, with an empty name stored as null. The exception is
                    // swallowed, so the setter does not throw.
                    this.ViewState["ᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"] = (dataMember.Length == 0) ? null : dataMember;
                }
            }
        }

        [NotifyParentProperty(true), Browsable(false), PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXDropDownCollection DropDowns
        {
            get
            {
                // The collection is built once with this grid as its owner and reused afterward.
                if (this._dropDownList == null)
                {
                    this._dropDownList = new GridEXDropDownCollection(this);
                }
                return this._dropDownList;
            }
        }

        internal HttpContext GetHttpContext()
        {
            // Returns the context of the request being processed on the current thread, which is
            // null outside a request.
            return HttpContext.Current;
        }

        internal bool IsDesignMode()
        {
            // A sited control reports its site's DesignMode. An unsited control is treated as in
            // design mode only when it has no HttpContext.
            if (this.Site != null)
            {
                return this.Site.DesignMode;
            }
            return (this.Context == null);
        }

        [Category("Behavior"), DefaultValue(InheritableBoolean.False), Description("Gets or sets a value indicating whether columns should be hidden when grouping by them.")]
        public InheritableBoolean HideColumnsWhenGrouped
        {
            get
            {
                // With no stored entry the getter returns False.
                object obj2 = this.ViewState["ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"];
                if (obj2 != null)
                {
                    return (InheritableBoolean)obj2;
                }
                return InheritableBoolean.False;
            }
            set
            {
                // Undefined InheritableBoolean values throw before view state is changed.
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new InvalidEnumArgumentException();
                }
                // Default and False both clear the entry, so only True is persisted and Default
                // reads back as False.
                if ((value == InheritableBoolean.Default) || (value == InheritableBoolean.False))
                {
                    this.ViewState["ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"] = null;
                }
                else
                {
                    this.ViewState["ᒱᓒᓍᓎᒬᓘᓕᓞᓖᓗᓜᓀᓑᓎᓗᒰᓛᓘᓞᓙᓎᓍ"] = value;
                }
            }
        }

        internal Hashtable GetItemTable()
        {
            // The Hashtable is created on first request and then shared by every caller for the
            // life of the control.
            if (this.aed == null)
            {
                this.aed = new Hashtable();
            }
            return this.aed;
        }

        [Description("Gets or sets a value indicating whether the control should display hierarchical tables."), Category("Behavior"), DefaultValue(false)]
        public bool Hierarchical
        {
            get
            {
                // A missing entry reads as false.
                object obj2 = this.ViewState["ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"];
                return ((obj2 != null) && ((bool)obj2));
            }
            set
            {
                // Assigning the current value does nothing, so no rebind is requested.
                if (value != this.Hierarchical)
                {
                    if (!value)
                    {
                        this.ViewState["ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"] = null;
                    }
                    else
                    {
                        this.ViewState["ᒱᓒᓎᓛᓊᓛᓌᓑᓒᓌᓊᓕ"] = value;
                    }
                    // The rebind is requested only in design mode, so the designer surface
                    // reflects the hierarchy change. At run time only the stored flag changes
                    // here.
                    if (this.IsDesignMode())
                    {
                        this.RequireRebind();
                    }
                }
            }
        }

        internal void StoreDataMembers()
        {
            // Setting the flag makes the next DataMember assignment restore these names instead of
            // using the value it is given.
            this.dataMembersStored = true;
            // Slot 0 holds the grid's own member and slots 1 to Count hold each table's member in
            // order. With three tables the array has four entries.
            this.storedDataMembers = new string[this.Tables.Count + 1];
            this.storedDataMembers[0] = this.DataMember;
            for (int i = 0; i < this.Tables.Count; i++)
            {
                this.storedDataMembers[i + 1] = this.Tables[i].DataMember;
            }
        }

        [DefaultValue(false), Description("Gets or sets a value indicating if the control should keep the current page after it is bound.")]
        public bool KeepCurrentPage
        {
            get
            {
                // A missing entry reads as false.
                object obj2 = this.ViewState["ᒴᓎᓎᓙᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎ"];
                return ((obj2 != null) && ((bool)obj2));
            }
            set
            {
                // Writes happen only on a real change. Turning the option off removes the entry
                // instead of storing false.
                if (this.KeepCurrentPage != value)
                {
                    if (!value)
                    {
                        this.ViewState["ᒴᓎᓎᓙᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎ"] = null;
                    }
                    else
                    {
                        this.ViewState["ᒴᓎᓎᓙᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎ"] = value;
                    }
                }
            }
        }
    }
}
