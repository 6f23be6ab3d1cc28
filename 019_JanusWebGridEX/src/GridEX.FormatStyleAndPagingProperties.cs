using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Design;
using System.Resources;
using System.Globalization;
using System.Reflection;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;
using Janus.Web.GridEX.Design;
using CA = System.ComponentModel.DesignerSerializationVisibility;

namespace Janus.Web.GridEX
{
    /// <summary>
    /// Represents the GridEX control. It provides a full featured grid that supports relations and hierarchies, groups, free filtering, FilterAdvanced and FilterEditor features,row templating, integrated row selection and custom editing, asp.net 2.0 binding, total row, column footers and column captions, client build-in scripts and much more.
    /// </summary>
    /// <version>  1.0 19 Sep 2005 </version>
    public partial class GridEX : DataBoundControl, IGridEXOwner, IJanusXmlLayoutsSupport, IJanusControl, INamingContainer, IPostBackDataHandler, IPostBackEventHandler, ICallbackEventHandler
    {
        /// <summary>
        /// Gets or sets a value indicating wheter a sort, group or pagesize operation ocurrs the gridex should display the page that contains the selected row.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        [DefaultValue(true)]
        [Description("Gets or sets a value indicating wheter a sort, group or pagesize operation ocurrs the gridex should display the page that contains the selected row.")]
        public bool KeepSelectionOnSort
        {
            get
            {
                object obj = ViewState["_ax"];
                return (obj == null || (bool)obj);
            }
            set
            {
                if (value != this.KeepSelectionOnSort)
                {
                    if (value)
                    {
                        ViewState["_ax"] = null;
                    }
                    else
                    {
                        ViewState["_ax"] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Gets a GridEXHeaderFormatStyle used to render column and row headers.
        /// </summary>
        /// <value>Gets a GridEXHeaderFormatStyle used to render column and row headers.</value>
        /// <version>  1.0 21 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets a GridEXHeaderFormatStyle used to render column and row headers.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle HeaderFormatStyle
        {
            get
            {
                if (_headerStyle == null)
                {
                    _headerStyle = new GridEXFormatStyle(this, PredefinedStyle.HeaderFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_headerStyle).TrackViewState();
                    }
                }
                return _headerStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating how records are checked when a header selector is clicked.
        /// </summary>
        /// <value>A value indicating how records are checked when a header selector is clicked.</value>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions>
        [DefaultValue(HeaderSelectorMode.SelectAllRows)]
        [Description("Specifies how records are checked when a header selector is clicked.")]
        public HeaderSelectorMode HeaderSelectorMode
        {
            get
            {
                object obj = ViewState["_ay"];
                if (obj != null)
                {
                    return (HeaderSelectorMode)obj;
                }
                return Janus.Web.GridEX.HeaderSelectorMode.SelectAllRows;
            }
            set
            {
                if (!Enum.IsDefined(typeof(HeaderSelectorMode), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                else
                {
                    if (value == Janus.Web.GridEX.HeaderSelectorMode.SelectAllRows)
                    {
                        ViewState["_ay"] = null;
                    }
                    else
                    {
                        ViewState["_ay"] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the control height.
        /// </summary>
        /// <version>  1.0 </version>
        internal void SetControlHeight(int value)
        {
            ViewState["_az"] = value;
        }

        internal int GetControlHeight()
        {
            object obj = ViewState["_az"];
            if (obj != null)
            {
                return (int)obj;
            }
            return 0;
        }
        /// <summary>
        /// Sets the focused row.
        /// </summary>
        /// <version>  1.0 </version>
        internal void SetFocusRow(GridEXRow value)
        {
            _focusRow = value;
        }
        /// <summary>
        /// Gets the focused row.
        /// </summary>
        /// <version>  1.0 </version>
        internal GridEXRow GetFocusRow()
        {
            return _focusRow;
        }
        /// <summary>
        /// Sets the client side events.
        /// </summary>
        /// <version>  1.0 </version>
        internal void SetClientSideEvents(string value)
        {
            _clientSideEvents = value;
        }
        /// <summary>
        /// Gets the client side events.
        /// </summary>
        /// <version>  1.0 </version>
        internal string GetClientSideEvents()
        {
            return _clientSideEvents;
        }
        /// <summary>
        /// Gets the list of GridEXTable(s) associated with this grid control.
        /// </summary>
        /// <value>The list of GridEXTables associated with this grid control.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(CA.Hidden)]
        public GridEXTableCollection Tables
        {
            get
            {
                if (RootTable == null)
                {
                    return new GridEXTableCollection();
                }
                if (this._tables == null)
                {
                    _CreateTableCollection();
                }

                return this._tables;
            }
        }
        internal void _CreateTableCollection()
        {
            if (this.RootTable != null)
            {
                if (this._tables == null)
                {
                    this._tables = new GridEXTableCollection();
                }
                else
                {
                    this._tables.Clear();
                }
                this._tables.Add(this.RootTable);
            }
            else
            {
                _ClearTables();
            }
        }

        internal void _ClearTables()
        {
            if (this._tables != null)
            {
                this._tables.Clear();
            }
            this._tables = null;
        }
        /// <summary>
        /// Gets the GridEXFormatStyle used to render table headers.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render table headers.</value>
        /// <version>  1.0 21 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render table headers.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle TableHeaderFormatStyle
        {
            get
            {
                if (_tableHeaderStyle == null)
                {
                    _tableHeaderStyle = new GridEXFormatStyle(this, PredefinedStyle.TableHeaderFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_tableHeaderStyle).TrackViewState();
                    }
                }
                return _tableHeaderStyle;
            }
        }

        /// <summary>
        /// Gets the GridEXFormatStyle object used to render the background of the 'Group By Box'.
        /// </summary>
        /// <value>The GridEXFormatStyle object used to render the background of the 'Group By Box'.</value>
        /// <version>  1.0 21 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle object used to render the background of the 'Group By Box'.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle GroupByBoxFormatStyle
        {
            get
            {
                if (_groupByBoxStyle == null)
                {
                    _groupByBoxStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_groupByBoxStyle).TrackViewState();
                    }
                }
                return _groupByBoxStyle;
            }
        }
        /// <summary>
        /// Gets the GridEXFormatStyle used to render the information text in the 'Group By Box'.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render the information text in the 'Group By Box'.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render the information text in the 'Group By Box'.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle GroupByBoxInfoFormatStyle
        {
            get
            {
                if (_groupByBoxInfoStyle == null)
                {
                    _groupByBoxInfoStyle = new GridEXFormatStyle(this, PredefinedStyle.GroupByBoxInfoFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_groupByBoxInfoStyle).TrackViewState();
                    }
                }
                return _groupByBoxInfoStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating the type of paging to be used for root table.
        /// </summary>
        /// <value>A value indicating the type of paging to be used for root table.</value>
        /// <remarks>If PagingMode is set to ChildRecords only child tables can be paginated.</remarks>
        /// <version>  1.0 15 Sep 2005 </version>
        [DefaultValue(PagingMode.ParentRecords)]
        [Description("Gets or sets a value indicating the type of paging")]
        public PagingMode PagingMode
        {
            get
            {
                object obj = ViewState["_ba"];
                if (obj != null)
                {
                    return (PagingMode)obj;
                }
                return Janus.Web.GridEX.PagingMode.ParentRecords;
            }
            set
            {
                if (!Enum.IsDefined(typeof(PagingMode), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                else
                {
                    if (PagingMode.ParentRecords == value)
                    {
                        ViewState["_ba"] = null;
                    }
                    else
                    {
                        ViewState["_ba"] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of pages.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal int GetPageCount()
        {
            return PageNavigatorSettings.PageCount;
        }
        /// <summary>
        /// Gets the page block size.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal int GetPageBlockSize()
        {
            return PageNavigatorSettings.PageBlockSize;
        }
        /// <summary>
        /// Sets the page block size.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal void SetPageBlockSize(int value)
        {
            PageNavigatorSettings.PageBlockSize = value;
        }
        /// <summary>
        /// Gets the page size.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal int GetPageSize()
        {
            return PageNavigatorSettings.PageSize;
        }
        /// <summary>
        /// Sets the page size.
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions>   
        internal void SetPageSize(int value)
        {
            PageNavigatorSettings.PageSize = value;
        }
        /// <summary>
        /// Gets the position of the digital navigator. 
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal PageNavigatorPosition GetPageNavigatorPosition()
        {
            return PageNavigatorSettings.PageNavigatorPosition;
        }

        /// <summary>
        /// Sets the position of the digital navigator. 
        /// </summary>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"21 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        internal void SetPageNavigatorPosition(PageNavigatorPosition value)
        {
            PageNavigatorSettings.PageNavigatorPosition = value;
        }
        /// <summary>
        /// Gets a GridEXPageNavigatorSettings object to configure the control page navigator. 
        /// </summary>
        /// <value>A GridEXPageNavigatorSettings object to configure the control page navigator.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [DefaultValue(null)]
        [Description("Gets a GridEXPageNavigatorSettings object to configure the control page navigator. ")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXPageNavigatorSettings PageNavigatorSettings
        {
            get
            {
                if (_pageNavigatorSettings == null)
                {
                    _pageNavigatorSettings = new GridEXPageNavigatorSettings(this);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_pageNavigatorSettings).TrackViewState();
                    }
                }
                return _pageNavigatorSettings;
            }
        }
        /// <summary>
        /// Gets the GridEXFormatStyle used to render the page navigator.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render the page navigator.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render the page navigator.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle PageNavigatorFormatStyle
        {
            get
            {
                if (_pageNavigatorStyle == null)
                {
                    _pageNavigatorStyle = new GridEXFormatStyle(this, PredefinedStyle.PageNavigatorFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_pageNavigatorStyle).TrackViewState();
                    }
                }
                return _pageNavigatorStyle;
            }
        }
        /// <summary>
        /// Gets a reference to the form that contains the grid control.
        /// </summary>
        /// <version>  1.0 24 Sep 2005 </version>
        private HtmlForm GetParentForm()
        {
            if (_parentForm == null)
            {
                Control parent = Parent;
                do
                {
                    if (parent != null)
                    {
                        if (typeof(HtmlForm).IsAssignableFrom(parent.GetType()))
                        {
                            _parentForm = (HtmlForm)parent;
                            break;
                        }
                        else
                        {
                            parent = parent.Parent;
                        }
                    }
                } while (parent != null);
            }
            return (HtmlForm)_parentForm;
        }
        /// <summary>
        /// Gets the name of the form.
        /// </summary>
        /// <version>  1.0 24 Sep 2005 </version>
        private string GetFormName()
        {
            if (GetParentForm() != null)
            {
                return GetParentForm().ClientID;
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets a GridEXFormatStyle object used to render preview rows.
        /// </summary>
        /// <value>Gets a GridEXFormatStyle object used to render preview rows.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets a GridEXFormatStyle object used to render preview rows.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle PreviewRowFormatStyle
        {
            get
            {
                if (_previewRowStyle == null)
                {
                    _previewRowStyle = new GridEXFormatStyle(this, PredefinedStyle.PreviewRowFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_previewRowStyle).TrackViewState();
                    }
                }
                return _previewRowStyle;
            }
        }
        /// <summary>
        /// Gets the GridEXScrollBarFormatStyle used to render the control scrollbars.
        /// </summary>
        /// <value>The GridEXScrollBarFormatStyle used to render the control scrollbars.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Description("Gets the GridEXScrollBarFormatStyle used to render the control scrollbars.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXScrollBarFormatStyle ScrollBarFormatStyle
        {
            get
            {
                if (_scrollBars == null)
                {
                    _scrollBars = new GridEXScrollBarFormatStyle();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_scrollBars).TrackViewState();
                    }
                }
                return _scrollBars;
            }
        }

        /// <summary>
        /// Gets a GridEXSchemeItemsList used to load and save GridEXSchemeItem(s) from and to database.
        /// </summary>
        /// <value>A GridEXSchemeItemsList used to load and save GridEXSchemeItem(s).</value>
        /// <remarks>Ignore this property unless you want to load and save GridEXSchemeItem(s) from and 
        /// to database. GridEXSchemeItemsList only supports loading and saving GridEXSchemeItem(s) from and to database 
        /// as xml, hexadecimal strings or base64 strings, raw encondings are NOT supported </remarks>
        /// <version>  1.0 30 Ene 2006 </version>
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(CA.Hidden)]
        public GridEXSchemeItemsList SchemeItems
        {
            get
            {
                if (_schemeItems == null)
                {
                    _schemeItems = new GridEXSchemeItemsList();
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_schemeItems).TrackViewState();
                    }
                }
                return _schemeItems;
            }
        }
        /// <summary>
        /// Gets a GridEXSchemeItemCollection used to load GridEXSchemeItem(s) from database.
        /// </summary>
        /// <value>A GridEXSchemeItemCollection used to load GridEXSchemeItem(s).</value>
        /// <remarks>This property returns implicity SchemeItems property.</remarks>
        [Browsable(false)]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXStoredSchemeItemsList StoredSchemeItems
        {
            get
            {
                if (_schemeItems == null)
                {
                    return null;
                }
                else
                {
                    if (_schemeItems.IsDirty())
                    {
                        GridEXStoredSchemeItemsList list = new GridEXStoredSchemeItemsList();
                        _schemeItems.CopySchemeItemsTo(list);
                        if (list.Count == 0)
                        {
                            return null;
                        }
                        return list;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets a value containing the path used to read the grid default scripts.
        /// </summary>
        /// <value>A value containing the path used to read the grid default scripts.</value>
        /// <remarks>Setting empty value or null sets the default path.</remarks>
        /// <version>  1.0 15 Sep 2005 </version>
        [Browsable(false)]
        [Obsolete("Default scripts are not longer retrieved from a virtual path instead they are retrieved from the embedded resources of the control")]
        [System.ComponentModel.DesignerSerializationVisibility(CA.Hidden)]
        public string ScriptsFolderPath
        {
            get
            {
                string obj = (string)this.ViewState["_al"];
                if (obj == null || obj.Length == 0)
                {
                    return string.Empty;
                }
                return obj;
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    this.ViewState["_al"] = null;
                }
                else
                {
                    this.ViewState["_al"] = value;
                }
            }
        }
        /// <summary>
        /// Gets the GridEXFormatStyle used to render selected rows.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render selected rows.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render selected rows.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle SelectedFormatStyle
        {
            get
            {
                if (_selectedStyle == null)
                {
                    _selectedStyle = new GridEXFormatStyle(this, PredefinedStyle.SelectedFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_selectedStyle).TrackViewState();
                    }
                }
                return _selectedStyle;
            }
        }
        /// <summary>
        /// Gets the GridEXFormatStyle used to render cells in grid rows.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render cells in grid rows.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render cells in grid rows.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle RowFormatStyle
        {
            get
            {
                if (_rowStyle == null)
                {
                    _rowStyle = new GridEXFormatStyle(this, PredefinedStyle.RowFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_rowStyle).TrackViewState();
                    }
                }
                return _rowStyle;
            }
        }
        /// <summary>
        /// Gets or sets the GridEXFormatStyle used to render cells in hot grid rows
        /// </summary>
        /// <value>The GridEXFormatStyle used to render cells in hot grid rows.</value>
        /// <revisions> 
        /// <revision date=\"DEC-2009\">Added for new hot and press states.</revision>
        /// </revisions>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render cells in hot grid rows")]
        public GridEXFormatStyle RowHotFormatStyle
        {
            get
            {
                if ((_rowHotStyle == null))
                {
                    _rowHotStyle = new GridEXFormatStyle(this, PredefinedStyle.RowHotFormatStyle);
                    if ((this.IsTrackingViewState))
                    {
                        ((IStateManager)_rowHotStyle).TrackViewState();
                    }
                }
                return _rowHotStyle;
            }
        }

        /// <summary>
        /// Gets or sets the GridEXFormatStyle used to render pressed cells in rows
        /// </summary>
        /// <value>The GridEXFormatStyle used to render pressed cells in rows.</value>
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render pressed cells in rows")]
        public GridEXFormatStyle RowPressedFormatStyle
        {
            get
            {
                if ((_rowPressedStyle == null))
                {
                    _rowPressedStyle = new GridEXFormatStyle(this, PredefinedStyle.RowPressedFormatStyle);
                    if ((this.IsTrackingViewState))
                    {
                        ((IStateManager)_rowPressedStyle).TrackViewState();
                    }
                }
                return _rowPressedStyle;
            }
        }



        /// <summary>
        /// Gets the GridEXFormatStyle used to render alternating rows.
        /// </summary>
        /// <value>The GridEXFormatStyle used to render alternating rows.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets the GridEXFormatStyle used to render alternating rows.")]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle AlternatingRowFormatStyle
        {
            get
            {
                if (_alternatingRowStyle == null)
                {
                    _alternatingRowStyle = new GridEXFormatStyle(this, PredefinedStyle.AlternatingRowFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_alternatingRowStyle).TrackViewState();
                    }
                }
                return _alternatingRowStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether that the control should sort the rows when user clicks in a column header.
        /// </summary>
        /// <value>A value indicating whether that the control should sort the rows when user clicks in a column header.</value>
        /// <version>  1.0 </version>
        /// <revisions> 
        /// <revision date=\"27 Sep 2005\" version=\"1.0\">First version.</revision>
        /// </revisions> 
        [Category("Behavior")]
        [Description("Gets or sets a value indicating whether the control should sort the rows when user clicks in a column header.")]
        [DefaultValue(true)]
        public bool AutomaticSort
        {
            get
            {
                object obj = ViewState["_bb"];
                return (obj == null || (bool)obj);
            }
            set
            {
                if (value)
                {
                    ViewState["_bb"] = null;
                }
                else
                {
                    ViewState["_bb"] = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value containing the image to use as the ascending sort indicator.
        /// </summary>
        /// <version>  1.0 15 Sep 200 </version>
        [Category("Images")]
        [DefaultValue("jssortasc.gif")]
        [Editor(typeof(System.Web.UI.Design.ImageUrlEditor), typeof(UITypeEditor))]
        [Description("Gets or sets a value containing the image to use as the ascending sort indicator.")]
        public string AscendingSortImage
        {
            get
            {
                string res = (string)ViewState["_bc"];
                if (!string.IsNullOrEmpty(res))
                {
                    return res;
                }
                return "jssortasc.gif";
            }
            set
            {
                if (string.Compare(value, "jssortasc.gif", true) == 0)
                {
                    ViewState["_bc"] = null;
                }
                else
                {
                    ViewState["_bc"] = value;
                }
            }
        }
        internal string GetAscendingSortImageUrl()
        {
            if (string.Compare(AscendingSortImage, "jssortasc.gif", true) == 0)
            {
                return this.GetWebResourceUrl(AscendingSortImage);
            }
            string res = AscendingSortImage;
            try
            {
                res = ResolveClientUrl(res);
            }
            catch
            {
            }
            return res;
        }
        /// <summary>
        /// Gets or sets a value that determines whether GridEX control acts as a bound or unbound control.
        /// </summary>
        /// <value>A value that determines whether GridEX control acts as a bound or unbound control.</value>
        /// <version>  1.0 </version>
        [DefaultValue(Janus.Web.GridEX.BoundMode.Bound)]
        [Description("Gets or sets a value that determines whether GridEX control acts as a bound or unbound control.")]
        public BoundMode BoundMode
        {
            get
            {
                return Data.DataEnumConverter.ConvertOut(DataSourceManager.BoundMode);
            }
            set
            {
                DataSourceManager.BoundMode = Data.DataEnumConverter.ConvertIn(value);
                if (BoundMode != BoundMode.Bound)
                {
                    this.ViewState["_bd"] = this.BoundMode;
                }
                else
                {
                    this.ViewState["_bd"] = null;
                }
            }
        }
        /// <summary>
        /// Gets a GridEXBuiltInTextList object that contains default static texts.
        /// </summary>
        /// <version>  1.0 15 Sep 2005 </version>
        [Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(CA.Hidden)]
        [Localizable(true)]
        public GridEXBuiltInTextList BuiltInTexts
        {
            get
            {
                if (_builtInTexts == null)
                {
                    _builtInTexts = new GridEXBuiltInTextList(this);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_builtInTexts).TrackViewState();
                    }
                }
                return _builtInTexts;
            }
        }
        /// <summary>
        /// Gets or sets a GridEXStoredBuiltInTextCollection to be used for loading built-int texts from local file or database.
        /// </summary>
        /// <value>A GridEXStoredBuiltInTextCollection to be used for loading built-int texts from local file or database.</value>
        /// <version>  1.0 </version>
        [Browsable(false)]
        [DefaultValue(null)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridEXStoredBuiltInTextCollection StoredBuiltInTexts
        {
            get
            {
                if (BuiltInTexts.IsValueSetted())
                {
                    GridEXStoredBuiltInTextCollection items = new GridEXStoredBuiltInTextCollection();
                    BuiltInTexts.SaveCustomizedText(items);
                    if (items.Count == 0)
                    {
                        return null;
                    }
                    return items;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value containing the url that is set as default location of the IFRAME used into the Calendar and DropDowns editors.
        /// </summary>
        /// <value>A value containing the url that is set as default location of the IFRAME used into the Calendar and DropDowns editors.</value>
        /// <version>  1.0 15 Sep 200 </version>
        [DefaultValue("/aspnet_client/janus_web_gridex/images/blank.html")]
        [Description("Gets or sets a value containing the url that is set as default location of the IFRAME used into the Calendar and DropDowns editors.")]
        public string EditorsFrameUrl
        {
            get
            {
                string res = (string)ViewState["_be"];
                if (!string.IsNullOrEmpty(res))
                {
                    return res;
                }
                return "/aspnet_client/janus_web_gridex/images/blank.html";
            }
            set
            {
                if (string.Compare(value, "/aspnet_client/janus_web_gridex/images/blank.html", true) == 0)
                {
                    ViewState["_be"] = null;
                }
                else
                {
                    ViewState["_be"] = value;
                }
            }
        }

        /// <summary>
        /// Gets a GridEXFormatStyle used to render editors controls.
        /// </summary>
        /// <value>A GridEXFormatStyle used to render editors controls.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Predefined Styles")]
        [Description("Gets a GridEXFormatStyle used to render editors controls.")]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public GridEXFormatStyle EditorsFormatStyle
        {
            get
            {
                if (_editorsStyle == null)
                {
                    _editorsStyle = new GridEXFormatStyle(this, PredefinedStyle.EditorsFormatStyle);
                    if (this.IsTrackingViewState)
                    {
                        ((IStateManager)_editorsStyle).TrackViewState();
                    }
                }
                return _editorsStyle;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether groups are expandable.
        /// </summary>
        /// <value>A value indicating whether groups are expandable.</value>
        /// <version>  1.0 15 Sep 2005 </version>
        [Category("Table View")]
        [Description("Gets or sets a value indicating whether groups can be expanded and collapsed.")]
        [DefaultValue(InheritableBoolean.True)]
        public InheritableBoolean ExpandableGroups
        {
            get
            {
                object obj = ViewState["_bf"];
                if (obj != null)
                {
                    return (InheritableBoolean)obj;
                }
                return Janus.Web.GridEX.InheritableBoolean.True;
            }
            set
            {
                if (!Enum.IsDefined(typeof(InheritableBoolean), value))
                {
                    throw new System.ComponentModel.InvalidEnumArgumentException();
                }
                else
                {
                    if (value == InheritableBoolean.Default || value == InheritableBoolean.True)
                    {
                        ViewState["_bf"] = null;
                    }
                    else
                    {
                        ViewState["_bf"] = value;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the remaining height of the control before this column is rendered.
        /// </summary>
        internal void SetRemainingHeight(int value)
        {
            ViewState["_bg"] = value;
        }
        /// <summary>
        /// Gets the remaining height of the control, that is the remaining height of the control before this column is rendered.
        /// </summary>
        internal int GetRemainingHeight()
        {
            object obj = ViewState["_bg"];
            if (obj != null)
            {
                return (int)obj;
            }
            return 0;
        }
    }

}
