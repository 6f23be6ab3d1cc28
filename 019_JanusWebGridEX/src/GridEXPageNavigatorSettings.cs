/*
 * Holds a grid's paging settings and paging state and renders its page navigator bar. Simple
 * settings and page data (current page and block, page and row counts) live in a StateBag created
 * on first use. The top and bottom panel collections are created on first access and filled with a
 * default set of panels. Both the bag and the collections take part in view state through the
 * IStateManager members, which save a Triplet of the bag and the two collections. The layout
 * members write only non-default values and read them back with the same defaults. RenderNavigator
 * picks the top or bottom panels through configuredValue, then writes either the grid's template
 * or a table of panels, while other members build strings of page limits, slider indexes and
 * client actions for the grid's client script.
 */
namespace Janus.Web.GridEX
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Security.Permissions;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Janus.Web.Common;
	using Janus.Windows.Common.Layouts;
	using Janus.Web.GridEX.Design;
	using Janus.Web.GridEX.Internal;

	/// <summary>
	/// Summary description for GridEXPageNavigatorSettings.
	/// </summary>
    [ParseChildren(false)]
    [PersistChildren(false)]
    [ControlBuilder(typeof(Janus.Web.GridEX.Design.PageNavigatorSettingsControlBuilder))]
    public class GridEXPageNavigatorSettings:IJanusXmlLayoutsSupport,IParserAccessor,IStateManager
    {
    	/// <summary>
    	/// Returns null, like Identifier, and matches IsCollection returning false: these settings
    	/// are written to a layout as one object, not as a collection of elements.
    	/// </summary>
    	string Janus.Windows.Common.Layouts.IJanusXmlLayoutsSupport.CollectionElementName { get { return null; } }
        #region GridEX.Private Data Members 

        /// <summary>
        /// Set by TrackViewState and never cleared here. The lazy getters for the bag and the panel
        /// collections read it, so objects created after tracking has begun start tracking at once
        /// and their changes are saved.
        /// </summary>
        private bool _tracking;

        /// <summary>
        /// The owning grid, given only through the internal constructor. Paging queries, client
        /// script calls and rendering all go through it, so an instance built with the public
        /// constructor has no grid until this field is set.
        /// </summary>
        internal GridEX _gridEX;

        /// <summary>
        /// Backing store for the ViewState property. It stays null until first read, and
        /// SaveViewState then saves null for it.
        /// </summary>
        private StateBag _viewState;

        /// <summary>
        /// Bottom navigator panels. It stays null until the property getter, markup parsing or a
        /// layout creates it. The helpers that read this field directly treat null as having no
        /// panels.
        /// </summary>
        private GridEXPageNavigatorPanelCollection bottom;

        /// <summary>
        /// Top navigator panels, with the same lifetime and null handling as the bottom collection.
        /// </summary>
        private GridEXPageNavigatorPanelCollection top;

        /// <summary>
        /// Chooses which collection RenderDefault draws: 1 draws the top panels and 2 draws the
        /// bottom panels. RenderNavigator sets it before each render, and the initial 2 makes a
        /// direct Render call draw the bottom panels.
        /// </summary>
        internal int configuredValue = 0x2;

        /// <summary>
        /// URL-encoded markup text of the navigator template. Serialize fills it from a
        /// TemplateBuilder, and Deserialize fills it from the layout with the text decoded. It is
        /// written out only when it is not empty.
        /// </summary>
        internal string serializedPageNavigatorTemplate = String.Empty;

        /// <summary>
        /// Template set from markup, from code or from a layout. Render reads the grid's own
        /// template field instead of this one.
        /// </summary>
        internal ITemplate pageNavigatorTemplate;

        // The keys under which the grid stores the current page and page block (GridEX.NavigatorPageIndex and
        // NavigatorPageBlock).
        private static readonly string CurrentPageIndexKey = global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒲᓗᓍᓎᓡ");
        private static readonly string CurrentPageBlockKey = global::a.asl("ᒬᓞᓛᓛᓎᓗᓝᒹᓊᓐᓎᒫᓕᓘᓌᓔ");

        #endregion

        /// <summary>
        /// Initializes a new instance of the GridEXPageNavigatorSettings class.
        /// </summary>
        public GridEXPageNavigatorSettings()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GridEXPageNavigatorSettings class.
        /// </summary>
        /// <param name="gridEX"></param>
        internal GridEXPageNavigatorSettings(GridEX gridEX)
        {
            // The settings must keep this reference, because every paging query, client action and
            // render call reaches the grid through it.
            this._gridEX = gridEX;
        }

        /// <summary>
        /// Gets the grid that owns these settings.
        /// </summary>
        internal GridEX Owner
        {
            // Returns the same reference as the internal _gridEX field.
            get
            {
                return this._gridEX;
            }
        }

        /// <summary>
        /// Read-only here, and defaults to 1 when nothing is stored. Its value is written under
        /// CurrentPageBlockKey through InternalSetPageData and is cleared by ClearPageData.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(1),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int CurrentPageBlock
        {
            get
            {
                // An unboxing cast is used, so the stored value must be a boxed int.
                object val = ViewState[CurrentPageBlockKey];

                if (val != null)
                    return (int)val;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Read-only here, and defaults to 1 when nothing is stored. InternalSetPageData writes it,
        /// and a change of value also resets the grid's RetrievedTopIndex.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(1),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int CurrentPageIndex
        {
            get
            {
                // An unboxing cast is used, so the stored value must be a boxed int.
                object val = ViewState[CurrentPageIndexKey];

                if (val != null)
                    return (int)val;
                else
                    return 1;
            }
        }
        /// <summary>
        /// Gets the fake current page block.
        /// </summary>
        internal int FakeCurrentPageBlock
        {
            // Kept under its own key, separate from CurrentPageBlock, and also defaults to 1.
            // ClearPageData does not reset it.
            get
            {
                object val = ViewState["fakePageBlock"];

                if (val != null)
                    return (int)val;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Treats CurrentPageIndex as one-based. For example, page 3 with a page size of 50 gives
        /// (3 - 1) * 50 + 1 = 101.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(-1),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int FirstRowInPage
        {
            get
            {
                // With nothing stored the page index is 1, so this gives 1 whatever the page size.
                return (this.CurrentPageIndex - 1) * this.PageSize + 1;
            }
        }
        /// <summary>
        /// Gets the fake current page index.
        /// </summary>
        internal int FakeCurrentPageIndex
        {
            // Kept under its own key, separate from CurrentPageIndex, and defaults to 1.
            // ClearPageData does not reset it.
            get
            {
                object val = ViewState["fakePageIndex"];

                if (val != null)
                    return (int)val;
                else
                    return 1;
            }
        }

        /// <summary>
        /// Caps the page's last row at RowsCount. For example, first row 101 and page size 50 give
        /// 150, but with 120 rows it returns 120.
        /// </summary>
        [
        Browsable(false),
        DefaultValue(-1),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int LastRowInPage
        {
            get
            {
                // When RowsCount is 0, as after ClearPageData, this gives 0 on page 1.
                int lastRow = this.FirstRowInPage - 1 + PageSize <= this.RowsCount
                    ? this.FirstRowInPage - 1 + PageSize
                    : this.RowsCount;
                return lastRow;
            }
        }

        /// <summary>
        /// Gets the panels for the page navigator located at the bottom of the whole control.
        /// </summary>
        [
        Browsable(false),
        DefaultValue((string)null),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Gets a collection of page navigator panels to use in the top page navigator.")
        ]
        public GridEXPageNavigatorPanelCollection BottomPageNavigatorPanels
        {
            // The first read creates the collection and fills it with the default panels. Markup
            // parsing, layout loading and view-state loading can supply other panels instead.
            get
            {
                if (this.bottom == null)
                {
                    this.bottom = new GridEXPageNavigatorPanelCollection(this);

                    // Starts tracking before the defaults are added, so the collection records the
                    // default panels as changes.
                    if (this._tracking)
                    {
                        ((IStateManager)this.bottom).TrackViewState();
                    }

                    // LoadDefaultPageNavigatorPanels clears the collection first, so this call
                    // leaves exactly the default set.
                    this.LoadDefaultPageNavigatorPanels(this.bottom);
                }
                return this.bottom;
            }
        }

        /// <summary>
        /// Gets the panels for the page navigator located at the top of the whole control.
        /// </summary>
        [
        Browsable(false),
        DefaultValue((string)null),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Description("Gets a collection of page navigator panels to use in the top page navigator.")
        ]
        public GridEXPageNavigatorPanelCollection TopPageNavigatorPanels
        {
            // Created the same way as the bottom collection: it is built on first read, tracked
            // when tracking is on, and filled with the default panels.
            get
            {
                if (this.top == null)
                {
                    this.top = new GridEXPageNavigatorPanelCollection(this);

                    if (this._tracking)
                    {
                        ((IStateManager)this.top).TrackViewState();
                    }

                    this.LoadDefaultPageNavigatorPanels(this.top);
                }
                return this.top;
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the Index values of the visible slider panels in a
        /// collection, in collection order; all other panel types are skipped. For example, visible
        /// sliders at indexes 2 and 5 give "2,5". Null or empty input gives an empty string.
        /// </summary>
        internal string GetPageNavigatorPanelsIndexes(GridEXPageNavigatorPanelCollection panels)
        {
            string s = string.Empty;
            if (panels != null)
            {
                for (int i = 0; i < panels.Count; i++)
                {
                    if (panels[i] is GridEXPageNavigatorPageSelectorSliderPanel)
                    {
                        if ((panels[i] as GridEXPageNavigatorPageSelectorSliderPanel).Visible == true)
                        {
                            // Adds a separator only once something has already been written, so
                            // the list has no leading comma.
                            if (s != string.Empty)
                            {
                                s += ",";
                            }

                            int ix = panels[i].Index;
                            // An index of -1 is reported as 0.
                            if (ix == -1)
                            {
                                ix = 0;
                            }

                            s += ix;
                        }
                    }
                }
            }

            return s;
        }

        /// <summary>
        /// Internal
        /// </summary>
        /// <returns></returns>
        internal string GetClientTemplateIndexes()
        {
            // Gathers slider indexes only from the navigators that PageNavigatorPosition shows.
            // With Both, the bottom list comes first, then the top list. It reads the fields and
            // not the properties, so a collection never created contributes nothing and no default
            // panels are made.
            string indexes = string.Empty;
            if (PageNavigatorPosition == PageNavigatorPosition.Both)
            {
                string bottomIndexes = GetPageNavigatorPanelsIndexes(this.bottom);
                string topIndexes = GetPageNavigatorPanelsIndexes(this.top);

                if (!string.IsNullOrEmpty(bottomIndexes))
                    indexes += bottomIndexes;

                if (!string.IsNullOrEmpty(topIndexes))
                {
                    // Adds the comma only between two non-empty parts. For example, "" and "3"
                    // give "3", and "1" and "3" give "1,3".
                    if (!string.IsNullOrEmpty(indexes))
                        indexes += ",";
                    indexes += topIndexes;
                }
            }
            else if (PageNavigatorPosition == PageNavigatorPosition.Bottom)
            {
                indexes = GetPageNavigatorPanelsIndexes(this.bottom);
            }
            else
            {
                indexes = GetPageNavigatorPanelsIndexes(this.top);
            }
            // Formatting with "{0}" returns the joined text unchanged.
            return string.Format("{0}", indexes);
        }

        /// <summary>
        /// Returns true when some panel's runtime type is assignable from the given type, which
        /// means the given type is that panel type or derives from it. A null collection gives
        /// false.
        /// </summary>
        private bool GetTypeExistOnPageNavigatorPanels(GridEXPageNavigatorPanelCollection panels, Type type)
        {
            if (panels != null)
            {
                for (int i = 0; i < panels.Count; i++)
                {
                    if (panels[i].GetType().IsAssignableFrom(type))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Searches only the navigators that PageNavigatorPosition shows. With Both, it searches
        /// the top panels only when the bottom ones have no match.
        /// </summary>
        internal bool IsTypeOnExistOnPageNavigatorPanels(Type type)
        {
            bool exist = false;
            if (PageNavigatorPosition == PageNavigatorPosition.Both)
            {
                exist = GetTypeExistOnPageNavigatorPanels(this.bottom, type);
                if (!exist)
                {
                    exist = GetTypeExistOnPageNavigatorPanels(this.top, type);
                }
            }
            else if (PageNavigatorPosition == PageNavigatorPosition.Bottom)
            {
                exist = this.GetTypeExistOnPageNavigatorPanels(this.bottom, type);
            }
            else
            {
                exist = this.GetTypeExistOnPageNavigatorPanels(this.top, type);
            }

            return exist;
        }

        /// <summary>
        /// Appends to the caller's list every panel whose type matches in the same way as
        /// GetTypeExistOnPageNavigatorPanels, keeping collection order. A null collection adds
        /// nothing.
        /// </summary>
        private void LoadPageNavigatorTypeArray(Type type, GridEXPageNavigatorPanelCollection panels, ArrayList array)
        {
            if (panels != null)
            {
                for (int i = 0; i < panels.Count; i++)
                {
                    GridEXPageNavigatorPanel panel = panels[i];
                    if (panel.GetType().IsAssignableFrom(type))
                    {
                        array.Add(panel);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the matching panels from the shown navigators into a new list. With Both,
        /// bottom panels come before top panels.
        /// </summary>
        private ArrayList GetSettedTypePageNavigatorPanels(Type type)
        {
            ArrayList clientAllPageNavigators = new ArrayList();
            if (PageNavigatorPosition == PageNavigatorPosition.Both)
            {
                this.LoadPageNavigatorTypeArray(type, this.bottom, clientAllPageNavigators);
                this.LoadPageNavigatorTypeArray(type, this.top, clientAllPageNavigators);
            }
            else if (PageNavigatorPosition == PageNavigatorPosition.Bottom)
            {
                this.LoadPageNavigatorTypeArray(type, this.bottom, clientAllPageNavigators);
            }
            else
            {
                this.LoadPageNavigatorTypeArray(type, this.top, clientAllPageNavigators);
            }

            return clientAllPageNavigators;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the current page data should be sent on each page navigation.
        /// </summary>
        [
        Description("Gets or sets a value indicating if the data of the first record in each page should be send to the client."),
        DefaultValue(false)
        ]
        public bool SendFirstRecordPerPage
        {
            // Defaults to false when nothing is stored.
            get
            {
                object val = this.ViewState["SendFirstRecordPerPage"];

                return val == null ? false : (bool)val;
            }
            set
            {
                // False is stored as null, so the default costs nothing in view state and is read
                // back as false.
                if (!value)
                    this.ViewState["SendFirstRecordPerPage"] = null;
                else this.ViewState["SendFirstRecordPerPage"] = value;
            }
        }

        /// <summary>
        ///Gets or sets a value indicating whether the firstrow and last row indexes should be sent on client page navigation.
        /// </summary>
        [
        Description("Gets or sets a value indicating if the page limits info should be send to the client. "),
        DefaultValue(false)
        ]
        public bool SendPageLimits
        {
            // Defaults to false when nothing is stored.
            get
            {
                object val = this.ViewState["SendPageLimits"];

                return val == null ? false : (bool)val;
            }
            set
            {
                // False is stored as null, so the getter reads it back as the default.
                if (!value)
                    this.ViewState["SendPageLimits"] = null;
                else this.ViewState["SendPageLimits"] = value;
            }
        }

        /// <summary>
        /// Retrives the first row index for the specified page index 
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        internal int GetFirstRowIndex(int pageIndex)
        {
            // With no rows the result is 0, so an empty grid reports first row 0 instead of asking
            // the grid for a top index.
            if (this.RowsCount == 0)
                return 0;
            // Adds one to the grid's top index for that page.
            return this._gridEX.GetTopIndex(pageIndex) + 1;
        }

        /// <summary>
        /// Retrives the last row index for the specified page index 
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        internal int GetLastRowIndex(int pageIndex)
        {
            // Passes the request straight to the grid, with no check for an empty grid.
            return this._gridEX.GetLastRowIndex(pageIndex);
        }

        /// <summary>
        /// Obtiene los indices de las primeras y ultimas filas de cada pagina del GridEX
        /// </summary>
        /// <returns></returns>
        internal string GetRowsLimits()
        {
            // Produces one "[first,last]" pair per page, joined by commas, for example
            // "[1,50],[51,100],[101,120]". PageCount sets how many pages are covered, so a count
            // of 0 gives an empty string.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (int i = 0; i < this.PageCount; i++)
            {
                // With custom paging the limits come from the grid's PageLimits entries, which
                // must be Pairs of boxed ints. Otherwise they are worked out from the grid's page
                // indexes.
                if (this._gridEX.AllowPaging == AllowPaging.Custom)
                {
                    if (this._gridEX.PageLimits != null)
                    {
                        // A missing or badly typed entry throws here. The catch skips that page's
                        // pair and goes on with the next page.
                        try
                        {
                            System.Web.UI.Pair pair = (System.Web.UI.Pair)this._gridEX.PageLimits[i];
                            int first = (int)pair.First;
                            int last = (int)pair.Second;

                            // The separator depends on the page number, not on what has been
                            // written so far.
                            if (i > 0)
                                sb.Append(",");

                            sb.AppendFormat("[{0},{1}]", first, last);
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    // The loop index i starts at 0 and is passed as the page index to both limit
                    // helpers.
                    int first = this.GetFirstRowIndex(i);
                    int last = this.GetLastRowIndex(i);

                    if (i > 0)
                        sb.Append(",");

                    sb.AppendFormat("[{0},{1}]", first, last);
                }

            }

            return sb.ToString();
        }

        /// <summary>
        /// Defaults to Right when nothing is stored.
        /// </summary>
        [
        DefaultValue(PageNavigatorAlign.Right),
        Description("Gets or sets a value indicating how the page navigator is horizontal aligned. "),
        NotifyParentProperty(true)
        ]
        public PageNavigatorAlign PageNavigatorAlign
        {
            get
            {
                object val = ViewState["PageNavigatorAlign"];

                if (val != null)
                    return (PageNavigatorAlign)val;
                else
                    return PageNavigatorAlign.Right;
            }
            set
            {
                // Enum.IsDefined rejects integers cast to the enum that name no member, before
                // anything is stored.
                if (!Enum.IsDefined(typeof(PageNavigatorAlign), value))
                    throw new InvalidEnumArgumentException();

                // Right, the default, is stored as null.
                if (value == PageNavigatorAlign.Right)
                    ViewState["PageNavigatorAlign"] = null;
                else ViewState["PageNavigatorAlign"] = value;
            }
        }

        /// <summary>
        /// Defaults to Bottom. Every helper that looks at the top or bottom panels branches on this
        /// value.
        /// </summary>
        [
        DefaultValue(PageNavigatorPosition.Bottom),
        Description("Gets or sets a value indicating whether the page navigator is located."),
        NotifyParentProperty(true)
        ]
        public PageNavigatorPosition PageNavigatorPosition
        {
            set
            {
                // Undefined enum values throw before anything is stored, so the getter's cast
                // always gets a named member.
                if (!Enum.IsDefined(typeof(PageNavigatorPosition), value))
                    throw new InvalidEnumArgumentException();

                // Bottom, the default, is stored as null.
                if (value == PageNavigatorPosition.Bottom)
                    ViewState["PageNavigatorPosition"] = null;
                else ViewState["PageNavigatorPosition"] = value;
            }

            get
            {
                object val = ViewState["PageNavigatorPosition"];

                if (val != null)
                    return (PageNavigatorPosition)val;
                else
                    return PageNavigatorPosition.Bottom;
            }
        }

        /// <summary>
        /// Stored in a plain field instead of view state, so it must be set again on each request
        /// through markup or a layout.
        /// </summary>
        [
        Browsable(false),
        DefaultValue((string)null),
        TemplateContainer(typeof(GridEXPageNavigatorTemplate)),
        PersistenceMode(PersistenceMode.InnerProperty)
        ]
        public ITemplate PageNavigatorTemplate
        {
            get { return this.pageNavigatorTemplate; }
            set { this.pageNavigatorTemplate = value; }
        }

        /// <summary>
        /// Defaults to 10. Any int is accepted, and 10 is stored as null.
        /// </summary>
        [
        Description("Gets or sets a value indicating the size of page blocks"),
        DefaultValue(10),
        NotifyParentProperty(true)
        ]
        public int PageBlockSize
        {
            // Unlike PageSize, this setter does no range check.
            set
            {
                if (value == 10)
                    ViewState["PageBlockSize"] = null;
                else ViewState["PageBlockSize"] = value;
            }

            // Returns 10 when nothing is stored.
            get
            {
                object val = ViewState["PageBlockSize"];

                if (val != null)
                    return (int)val;

                return 10;
            }
        }

        /// <summary>
        /// Read-only here, and 0 when nothing is stored. It sets how many pairs GetRowsLimits
        /// writes and whether automatic paging shows a navigator at all.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int PageCount
        {
            get
            {
                object val = ViewState["PageCount"];

                if (val != null)
                    return (int)val;

                return 0;
            }
        }

        /// <summary>
        /// Defaults to 50 rows per page. It feeds FirstRowInPage and LastRowInPage.
        /// </summary>
        [
        Description("Gets or sets a value indicating the number of rows to display per page."),
        DefaultValue(50),
        NotifyParentProperty(true)
        ]
        public int PageSize
        {
            set
            {
                // A value of 0 or less throws, so the row arithmetic never sees a page size below
                // 1.
                if (value < 1)
                    throw new ArgumentOutOfRangeException();

                // 50, the default, is stored as null.
                if (value == 50)
                    ViewState["PageSize"] = null;
                else ViewState["PageSize"] = value;
            }
            get
            {
                object val = ViewState["PageSize"];

                if (val != null)
                    return (int)val;

                return 50;
            }
        }

        /// <summary>
        /// Read-only here, and 0 when nothing is stored. LastRowInPage caps against it and
        /// GetFirstRowIndex checks it for zero.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public int RowsCount
        {
            get
            {
                object val = ViewState["RowsCount"];

                if (val != null)
                    return (int)val;

                return 0;
            }
        }

        /// <summary>
        /// True for Bottom and for Both.
        /// </summary>
        internal bool HasBottomNavigator()
        {
            if ((PageNavigatorPosition == PageNavigatorPosition.Both) || (PageNavigatorPosition == PageNavigatorPosition.Bottom))
                return true;
            return false;
        }

        internal int GetPageNavigatorHeight()
        {
            // Uses 22 when the grid's navigator style has no height, and otherwise converts the
            // style's height through GridEXHelper.toPixels.
            if (this._gridEX.PageNavigatorFormatStyle.Height.IsEmpty)
                return 22;
            return GridEXHelper.toPixels(this._gridEX.PageNavigatorFormatStyle.Height);
        }

        /// <summary>
        /// True for Top and for Both.
        /// </summary>
        internal bool HasTopNavigator()
        {
            if ((PageNavigatorPosition == PageNavigatorPosition.Both) || (PageNavigatorPosition == PageNavigatorPosition.Top))
                return true;
            return false;
        }

        #region IJanusXmlLayoutsSupport Members

        /// <summary>
        /// Tells the layout writer to treat these settings as one object, not as a list.
        /// </summary>
        bool IJanusXmlLayoutsSupport.IsCollection
        {
            get { return false; }
        }

        string IJanusXmlLayoutsSupport.Identifier
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Writes only values that differ from their defaults, so that Deserialize, which uses the
        /// same defaults (10, Bottom, 50, false, false), rebuilds the same settings. Panel
        /// collections are written only once they exist.
        /// </summary>
        void IJanusXmlLayoutsSupport.Serialize(Janus.Windows.Common.Layouts.JanusLayoutWriter layoutWriter)
        {
            if (this.PageBlockSize != 10)
                layoutWriter.AddValue("PageBlockSize", this.PageBlockSize);

            if (this.PageNavigatorPosition != PageNavigatorPosition.Bottom)
                layoutWriter.AddValue("PageNavigatorPosition", this.PageNavigatorPosition);

            if (this.PageSize != 50)
                layoutWriter.AddValue("PageSize", this.PageSize);

            if (this.SendFirstRecordPerPage)
                layoutWriter.AddValue("SendFirstRecordPerPage", this.SendFirstRecordPerPage);

            if (this.SendPageLimits)
                layoutWriter.AddValue("SendPageLimits", this.SendPageLimits);

            if (this.pageNavigatorTemplate != null)
            {
                // Only a TemplateBuilder has markup text to save. For any other template the last
                // serialized text, for example from an earlier Deserialize, is written instead.
                if (typeof(System.Web.UI.TemplateBuilder).IsAssignableFrom(this.pageNavigatorTemplate.GetType()))
                {
                    this.serializedPageNavigatorTemplate = HttpUtility.UrlEncode(((TemplateBuilder)this.pageNavigatorTemplate).Text);
                }

                // An empty serialized text writes no template entry, so Deserialize later sets the
                // text back to empty.
                if (this.serializedPageNavigatorTemplate != "")
                    layoutWriter.AddValue("PageNavigatorTemplate", this.serializedPageNavigatorTemplate);
            }

            if (this.top != null)
                layoutWriter.AddValue("TopPageNavigatorPanels", this.top);

            if (this.bottom != null)
                layoutWriter.AddValue("BottomPageNavigatorPanels", this.bottom);

            if (this.top != null)
                layoutWriter.AddValue("TopPageNavigatorPanels", this.top);

        }

        void IJanusXmlLayoutsSupport.Deserialize(Janus.Windows.Common.Layouts.JanusLayoutReader layoutReader)
        {
            // Each value is assigned through its setter, so a PageSize below 1 or an undefined
            // position in the layout throws here.
            this.PageBlockSize = (int)JanusLayoutReader.GetPropertyValue(layoutReader, "PageBlockSize", typeof(int), 10);
            this.PageNavigatorPosition = (PageNavigatorPosition)JanusLayoutReader.GetPropertyValue(layoutReader, "PageNavigatorPosition", typeof(Janus.Web.GridEX.PageNavigatorPosition), Janus.Web.GridEX.PageNavigatorPosition.Bottom);
            this.PageSize = (int)JanusLayoutReader.GetPropertyValue(layoutReader, "PageSize", typeof(int), 50);
            this.SendFirstRecordPerPage = (bool)JanusLayoutReader.GetPropertyValue(layoutReader, "SendFirstRecordPerPage", typeof(bool), false);
            this.SendPageLimits = (bool)JanusLayoutReader.GetPropertyValue(layoutReader, "SendPageLimits", typeof(bool), false);

            PropertyValue pvTemplate = layoutReader["PageNavigatorTemplate"];
            if (pvTemplate != null)
            {
                // Any failure while decoding the text or building the template is caught. The
                // template field is then left as it was, although the decoded text may already be
                // stored.
                try
                {
                    this.serializedPageNavigatorTemplate = HttpUtility.UrlDecode((string)pvTemplate.GetValue(typeof(string)));
                    this.pageNavigatorTemplate = _gridEX.CreateTemplate(
                        serializedPageNavigatorTemplate, TemplateType.PageNavigator);
                }
                catch
                {
                }
            }
            else
                this.serializedPageNavigatorTemplate = string.Empty;

            // Existing collections are cleared and dropped. When the layout has no entry for a
            // side, that side stays null and its property getter later creates the default panels.
            if (this.bottom != null)
            {
                this.bottom.Clear();
                this.bottom = null;
            }

            if (this.top != null)
            {
                this.top.Clear();
                this.top = null;
            }

            PropertyValue bottomPageNavigatorPanels = layoutReader["BottomPageNavigatorPanels"];
            if (bottomPageNavigatorPanels != null)
            {
                // A new collection is built for the layout data and, while tracking, starts
                // tracking before it is filled, just as the lazy getter does.
                this.bottom = new GridEXPageNavigatorPanelCollection(this);
                if (this._tracking)
                {
                    ((IStateManager)this.bottom).TrackViewState();
                }

                bottomPageNavigatorPanels.DeserializeObject(this.bottom);
            }

            // Rebuilt the same way as the bottom collection.
            PropertyValue topPageNavigatorPanels = layoutReader["TopPageNavigatorPanels"];
            if (topPageNavigatorPanels != null)
            {
                this.top = new GridEXPageNavigatorPanelCollection(this);
                if (this._tracking)
                {
                    ((IStateManager)this.top).TrackViewState();
                }

                topPageNavigatorPanels.DeserializeObject(this.top);
            }

        }
        #endregion

        #region IParserAccessor Members

        /// <summary>
        /// Receives child objects parsed from the control's markup. The template wrapper is checked
        /// first so that its inner template, not the wrapper, becomes the template. Other objects
        /// that are not panels are ignored.
        /// </summary>
        void IParserAccessor.AddParsedSubObject(object value)
        {
            if (value is GridEXPageNavigatorTemplate)
            {
                this.PageNavigatorTemplate = ((GridEXPageNavigatorTemplate)value).PageNavigatorTemplate;
            }
            else if (value is ITemplate)
            {
                this.PageNavigatorTemplate = (ITemplate)value;
            }
            else if (value is GridEXPageNavigatorPanel)
            {
                GridEXPageNavigatorPanel panel = (GridEXPageNavigatorPanel)value;
                // Panels with panelOrder 1 go to the top collection and those with 0 to the
                // bottom. Any other value drops the panel.
                if (panel.panelOrder == 1)
                {
                    // Creating the collection here bypasses the property getter, so markup panels
                    // replace the default panels instead of being added after them.
                    if (this.top == null) this.top = new GridEXPageNavigatorPanelCollection(this);
                    this.top.Add(panel);
                }
                else if (panel.panelOrder == 0)
                {
                    if (this.bottom == null) this.bottom = new GridEXPageNavigatorPanelCollection(this);
                    this.bottom.Add(panel);
                }
            }
        }

        #endregion

        #region IStateManager Members

        /// <summary>
        /// Turns on tracking for this object, its bag and any collections that already exist. Ones
        /// created later pick up tracking from _tracking in their lazy getters.
        /// </summary>
        void IStateManager.TrackViewState()
        {
            this._tracking = true;

            if (this._viewState != null)
            {
                ((IStateManager)this._viewState).TrackViewState();
            }

            if (this.bottom != null)
            {
                ((IStateManager)this.bottom).TrackViewState();
            }

            if (this.top != null)
            {
                ((IStateManager)this.top).TrackViewState();
            }
        }

        /// <summary>
        /// Reports the flag set by TrackViewState.
        /// </summary>
        bool IStateManager.IsTrackingViewState
        {
            get { return this._tracking; }
        }

        /// <summary>
        /// Saves a Triplet of the bag, bottom panels and top panels. A missing or empty collection
        /// saves null in its slot.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            Triplet states = new Triplet();

            // ViewState
            states.First = this._viewState == null ? null : ((IStateManager)this._viewState).SaveViewState();

            if (this.bottom == null || this.bottom.Count == 0)
                states.Second = null;
            else
                states.Second = ((IStateManager)this.bottom).SaveViewState();

            if (this.top == null || this.top.Count == 0)
                states.Third = null;
            else
                states.Third = ((IStateManager)this.top).SaveViewState();

            // When all three parts are null it returns null, so the page keeps no state for
            // unchanged settings.
            return (states.First == null) && (states.Second == null) && (states.Third == null) ? null : states;
        }

        /// <summary>
        /// Loads only the bag part of a Triplet made by SaveViewState and leaves the panel
        /// collections untouched. Null state is ignored.
        /// </summary>
        internal void InternalLoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            Triplet state = (Triplet)savedState;

            // ViewState
            if (state.First != null)
                ((IStateManager)this.ViewState).LoadViewState(state.First);
        }

        /// <summary>
        /// Restores a Triplet made by SaveViewState. Null state or null parts are skipped.
        /// </summary>
        void IStateManager.LoadViewState(object savedState)
        {
            if (savedState == null)
                return;

            Triplet state = (Triplet)savedState;

            // ViewState
            if (state.First != null)
                ((IStateManager)this.ViewState).LoadViewState(state.First);

            // Going through the property creates the collection with its default panels first, and
            // the saved state is then loaded into it.
            if (state.Second != null)
                ((IStateManager)this.BottomPageNavigatorPanels).LoadViewState(state.Second);

            if (state.Third != null)
                ((IStateManager)this.TopPageNavigatorPanels).LoadViewState(state.Third);
        }

        #endregion

        /// <summary>
        /// Creates the bag on first read. Passing false makes its keys case-sensitive.
        /// </summary>
        private StateBag ViewState
        {
            get
            {
                if (this._viewState == null)
                {
                    this._viewState = new StateBag(false);
                    // Starts tracking on a bag created after TrackViewState, so values set from
                    // now on are saved.
                    if (this._tracking)
                    {
                        ((IStateManager)this._viewState).TrackViewState();
                    }
                }

                return this._viewState;
            }
        }

        /// <summary>
        /// Resets the stored page index, page block, page count and row count, so their getters
        /// return 1, 1, 0 and 0. The fake page values and item indexes are kept.
        /// </summary>
        internal void ClearPageData()
        {
            this.ViewState[CurrentPageBlockKey] = null;
            this.ViewState[CurrentPageIndexKey] = null;

            this.ViewState["PageCount"] = null;
            this.ViewState["RowsCount"] = null;
        }

        /// <summary>
        /// Replaces the collection's contents with seven panels in display order: item count, a
        /// spacer, previous block, previous page, page selector drop-down, next page and next
        /// block.
        /// </summary>
        internal void LoadDefaultPageNavigatorPanels(GridEXPageNavigatorPanelCollection panels)
        {
            panels.Clear();

            panels.Add(new GridEXPageNavigatorItemCountPanel());
            GridEXPageNavigatorEmptyPanel emptyPanel = new GridEXPageNavigatorEmptyPanel();
            // Giving the spacer 100% width lets it take the row's free space in the table that
            // RenderDefault writes.
            emptyPanel.Width = Unit.Percentage(100);
            panels.Add(emptyPanel);

            panels.Add(new GridEXPageNavigatorPreviousBlockPanel());
            panels.Add(new GridEXPageNavigatorPreviousPagePanel());
            panels.Add(new GridEXPageNavigatorPageSelectorDropDownPanel());
            panels.Add(new GridEXPageNavigatorNextPagePanel());
            panels.Add(new GridEXPageNavigatorNextBlockPanel());
        }

        /// <summary>
        /// Stores any page value by name. A null value removes it from what the getters see, so
        /// they return their defaults.
        /// </summary>
        internal void InternalSetPageData(string name, object value)
        {
            // For the current page index the grid's RetrievedTopIndex is reset to -1 when no index
            // is stored yet, or when a non-null new value differs. For example, stored 3 and new 4
            // resets it, while new 3 or null keeps it.
            if (name == CurrentPageIndexKey)
            {
                if (this.ViewState[name] != null)
                {
                    if (value != null && (int)value != (int)this.ViewState[name])
                        this._gridEX.RetrievedTopIndex = -1;
                }
                else this._gridEX.RetrievedTopIndex = -1;
            }
            this.ViewState[name] = value;
        }

        /// <summary>
        /// The navigator's settings for the grid's client script: its position and whether the first record and
        /// the row limits of each page are sent, as a JavaScript array.
        /// </summary>
        internal string SettingsToString()
        {
            // The position is written as its enum integer and the two flags as 1 or 0. For
            // example, with SendFirstRecordPerPage on and SendPageLimits off this gives "[p,1,0]",
            // where p is the position's integer value.
            return string.Format("[{0},{1},{2}]", (int)this.PageNavigatorPosition,
                this.SendFirstRecordPerPage ? 1 : 0, this.SendPageLimits ? 1 : 0);
        }

        /// <summary>
        /// The number of rows before the current page, as the custom paging handler gave it.
        /// </summary>
        internal int GetFirstItemIndex()
        {
            // Returns 0 when nothing is stored.
            object val = this.ViewState["FirstItemIndex"];
            return val == null ? 0 : (int)val;
        }

        /// <summary>
        /// The number of rows up to the end of the current page, as the custom paging handler gave it.
        /// </summary>
        internal int GetLastItemIndex()
        {
            // Returns 0 when nothing is stored.
            object val = this.ViewState["LastItemIndex"];
            return val == null ? 0 : (int)val;
        }

        /// <summary>
        /// Retrives the client-side linkup action for a page navigator panel.
        /// </summary>
        /// <returns></returns>
        internal string GetClientActionByPanelName(string key)
        {
            // The four built-in behaviour keys are compared ignoring case. Each key moves the
            // current page or block by one: for example, page 4 with the next-page key targets
            // page 5. No bound is checked here.
            if (string.Compare(key, GridEXPageNavigatorDefaultBehaviors.NextPage, true) == 0)
            {
                // Without up-level script support the action is a postback hyperlink whose
                // argument is the callback format filled with the target page.
                if (!JanusClient.SupportsUpLevelScripts(this._gridEX))
                {
                    return this._gridEX.Page.ClientScript.GetPostBackClientHyperlink(this._gridEX,
                        string.Format(GridEXPageNavigatorCustomCallBacks.SetPageIndex, (this.CurrentPageIndex + 1)));
                }
                // With script support it returns a call to the grid's page-change client function,
                // passing the client ID and the callback prefix followed by the target page.
                return string.Format("this.{0}('{1},{2}')",
                    GridEX.JNS_PAGENAV_PAGECHANGE, this._gridEX.ClientID,
                    GridEXPageNavigatorCustomCallBacks.SetPageIndex + (this.CurrentPageIndex + 1));
            }
            else if (string.Compare(key, GridEXPageNavigatorDefaultBehaviors.PreviousPage, true) == 0)
            {
                // Same as next page, with the current page index minus one.
                if (!JanusClient.SupportsUpLevelScripts(this._gridEX))
                {
                    return this._gridEX.Page.ClientScript.GetPostBackClientHyperlink(this._gridEX,
                        string.Format(GridEXPageNavigatorCustomCallBacks.SetPageIndex, (this.CurrentPageIndex - 1)));
                }
                return string.Format("this.{0}('{1},{2}')",
                    GridEX.JNS_PAGENAV_PAGECHANGE, this._gridEX.ClientID,
                    GridEXPageNavigatorCustomCallBacks.SetPageIndex + (this.CurrentPageIndex - 1));
            }
            else if (string.Compare(key, GridEXPageNavigatorDefaultBehaviors.NextPageBlock, true) == 0)
            {
                // The block keys use CurrentPageBlock and the page-block callback in place of the
                // page index.
                if (!JanusClient.SupportsUpLevelScripts(this._gridEX))
                {
                    return this._gridEX.Page.ClientScript.GetPostBackClientHyperlink(this._gridEX,
                        string.Format(GridEXPageNavigatorCustomCallBacks.SetPageBlock, (this.CurrentPageBlock + 1)));
                }
                return string.Format("this.{0}('{1},{2}')",
                    GridEX.JNS_PAGENAV_PAGECHANGE, this._gridEX.ClientID,
                    GridEXPageNavigatorCustomCallBacks.SetPageBlock + (this.CurrentPageBlock + 1));
            }
            else if (string.Compare(key, GridEXPageNavigatorDefaultBehaviors.PreviousPageBlock, true) == 0)
            {
                // Same as next block, with the current block minus one.
                if (!JanusClient.SupportsUpLevelScripts(this._gridEX))
                {
                    return this._gridEX.Page.ClientScript.GetPostBackClientHyperlink(this._gridEX,
                        string.Format(GridEXPageNavigatorCustomCallBacks.SetPageBlock, (this.CurrentPageBlock - 1)));
                }
                return string.Format("this.{0}('{1},{2}')",
                    GridEX.JNS_PAGENAV_PAGECHANGE, this._gridEX.ClientID,
                    GridEXPageNavigatorCustomCallBacks.SetPageBlock + (this.CurrentPageBlock - 1));
            }
            // Any other key becomes a postback hyperlink with the key itself as the argument.
            return this._gridEX.Page.ClientScript.GetPostBackClientHyperlink(this._gridEX, key);
        }

        /// <summary>
        /// Binds data to the grid's navigator template control and then renders it. When the grid
        /// has no template control, nothing is written.
        /// </summary>
        private void RenderWithTemplate(HtmlTextWriter writer)
        {
            if (this._gridEX._pageNavigatorTemplate != null)
            {
                this._gridEX._pageNavigatorTemplate.DataBind();
                this._gridEX._pageNavigatorTemplate.RenderControl(writer);
            }
        }

        /// <summary>
        /// Writes a div holding a one-row, full-width table, and each panel of the chosen
        /// collection writes into that row. The three end tags close the row, the table and the div
        /// in reverse order.
        /// </summary>
        private void RenderDefault(HtmlTextWriter writer)
        {
            if (this._gridEX.OperationMode == OperationMode.CallBack)
            {
                // In callback mode the style is added before the div opens, so it applies to the
                // div.
                writer.AddStyleAttribute("font-size", "0");
            }
            // Works on a copy of the navigator style merged with the control style, so the grid's
            // own style objects are left unchanged.
            GridEXFormatStyle formatStyle = new GridEXFormatStyle(this._gridEX.PageNavigatorFormatStyle);
            formatStyle.MergeWith(this._gridEX.ControlStyle);
            writer.WriteLine();
            if (this._gridEX.IsDesignMode())
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Class, this._gridEX.SchemeItems[GridEXSchemeItem.PageNavigator]);
            }
            formatStyle.AddAttributesToRender(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "6");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            if (this._gridEX.RightToLeft)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Dir, "rtl");
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Padding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, Unit.Percentage(100).ToString());
            // The fore color is put on the table only when one is set and the appearance is not
            // Custom.
            if (!formatStyle.ForeColor.IsEmpty && formatStyle.Appearance != Appearance.Custom)
            {
                writer.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(formatStyle.ForeColor));
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            // When configuredValue is neither 1 nor 2, the row is left empty.
            if (this.configuredValue == 1)
            {
                foreach (GridEXPageNavigatorPanel panel in this.TopPageNavigatorPanels)
                {
                    panel.RenderInternal(writer, formatStyle);
                }
            }
            else if (this.configuredValue == 2)
            {
                foreach (GridEXPageNavigatorPanel panel in this.BottomPageNavigatorPanels)
                {
                    panel.RenderInternal(writer, formatStyle);
                }
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes the top or the bottom page navigator, when the grid pages (with automatic paging, when its rows
        /// take more than one page) and shows that navigator.
        /// </summary>
        internal void RenderNavigator(HtmlTextWriter writer, bool top)
        {
            // Writes nothing when paging is off or when PageNavigatorPosition does not show the
            // requested navigator.
            if (!this._gridEX.IsPagingAllowed() || (top ? !this.HasTopNavigator() : !this.HasBottomNavigator()))
                return;
            // With automatic paging a single page (or none) shows no navigator. Custom paging
            // shows it whatever the count.
            if (this._gridEX.AllowPaging == AllowPaging.Automatic && this.PageCount <= 1)
                return;
            // Must be set before Render, because RenderDefault reads it to choose the top or
            // bottom panels.
            this.configuredValue = top ? 1 : 2;
            this.Render(writer);
        }

        /// <summary>
        /// The grid's template control, when it has one, takes the place of the default panel
        /// table.
        /// </summary>
        internal void Render(HtmlTextWriter writer)
        {
            if (this._gridEX._pageNavigatorTemplate != null)
            {
                this.RenderWithTemplate(writer);
            }
            else this.RenderDefault(writer);
        }
    }
}
