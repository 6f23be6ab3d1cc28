/*
 * Shows the records of one custom table in a Janus GridEX grid and saves edits posted back from
 * the browser. On first load the table name comes from the "tbl" query string and is kept in the
 * hidden TableID field. DataBindGridEX then loads the entity manager and picks the records linked
 * to the record on view, or for type "All" runs a SQL join to contacts. It applies a saved grid
 * layout if one exists, then binds the data. On a postback whose event target is
 * "SetSessionVariable", Page_Load parses a delimited argument into an entity name, a record GUID
 * and alias/value pairs, creates or loads that record, writes the values, updates it and rebinds.
 * The grid's FormattingRow and the command bar's CommandClick handlers are wired through property
 * setters, and the row and cell helpers fill DataRows from entity, group and company fields.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Act.Framework;
using Act.Framework.Database;
using Act.Framework.Contacts;
using Act.Framework.Companies;
using Act.Framework.Groups;
using Act.Framework.Opportunities;
using Act.Shared.Collections;
using Act.Framework.MutableEntities;
using Act.Framework.CustomEntities;
using Act.Web.Framework.Core;
using Janus.Web.GridEX;
using CustomSubEntityGallanex = Gallanex.Common.Classes.CustomSubEntityGallanex;

namespace Gallanex.Web.Toolkit
{
    public partial class GallanexCustomTableTab : Act.Web.Framework.Page
    {
        #region Common Private Vars
        /// <summary>
        /// Backing field for GridEX1; assign through the property so the FormattingRow handler
        /// moves along with the control.
        /// </summary>
        private GridEX _GridEX1;
        /// <summary>
        /// Backing field for UICommandManager1; assign through the property so the CommandClick
        /// handler moves along with the control.
        /// </summary>
        private Janus.Web.UI.CommandBars.UICommandManager _UICommandManager1;

        /// <summary>
        /// Holds the EntityItems table that DataBindGridEX fills in "Single" mode; in "All" mode it
        /// is replaced by the dataset the SQL query returns.
        /// </summary>
        private DataSet oDSEntityItems;

        /// <summary>
        /// Set by DataBindGridEX from the table name; RecordGUIDColumnKey and the row helper read
        /// it, so it must be set before they run.
        /// </summary>
        private CustomSubEntityManager<CustomSubEntityGallanex> _EntityManager;
        private CustomEntityDescriptor _EntityDescriptor;
        /// <summary>
        /// Records linked to the record on view. It stays null when the view or the query-string
        /// type matches no branch, and then no field descriptors and no rows are added.
        /// </summary>
        private CustomEntityList<CustomSubEntityGallanex> _EntityList;
        private CustomSubEntityGallanex _CurrentSubEntity;

        /// <summary>
        /// Cache for RecordGUIDColumnKey; starts empty so the first read builds it.
        /// </summary>
        private string _RecordGUIDColumnKey;

        /// <summary>
        /// Hidden input that carries the custom table name into the New command's redirect on later
        /// postbacks.
        /// </summary>
        protected HtmlInputHidden TableID;

        /// <summary>
        /// Shows error text from the steps below; Page_Load hides it at the start of each request.
        /// </summary>
        protected Label lblError;
        #endregion

        #region Controls
        protected virtual GridEX GridEX1
        {
            get { return _GridEX1; }
            // Unhooks the handler from the old grid before hooking the new one, so replacing the
            // grid never leaves two subscriptions or a handler on a discarded control.
            set
            {
                if (_GridEX1 != null)
                    _GridEX1.FormattingRow -= GridEX1_FormattingRow;
                _GridEX1 = value;
                if (_GridEX1 != null)
                    _GridEX1.FormattingRow += GridEX1_FormattingRow;
            }
        }

        protected virtual Janus.Web.UI.CommandBars.UICommandManager UICommandManager1
        {
            get { return _UICommandManager1; }
            // Same unhook-then-hook pattern as GridEX1, here for the command bar's CommandClick
            // event.
            set
            {
                if (_UICommandManager1 != null)
                    _UICommandManager1.CommandClick -= UICommandManager1_CommandClick;
                _UICommandManager1 = value;
                if (_UICommandManager1 != null)
                    _UICommandManager1.CommandClick += UICommandManager1_CommandClick;
            }
        }

        protected virtual Button btnNew { get; set; }

        protected virtual Button btnEdit { get; set; }

        protected virtual Button btnDelete { get; set; }
        #endregion

        #region Common Private Var's encapsulation
        private CustomSubEntityGallanex CurrentSubEntity
        {
            get { return _CurrentSubEntity; }
            set { _CurrentSubEntity = value; }
        }

        private CustomSubEntityManager<CustomSubEntityGallanex> EntityManager
        {
            get { return _EntityManager; }
            set { _EntityManager = value; }
        }

        private CustomEntityList<CustomSubEntityGallanex> EntityList
        {
            get { return _EntityList; }
            set { _EntityList = value; }
        }

        private CustomEntityDescriptor EntityDescriptor
        {
            get { return _EntityDescriptor; }
            set { _EntityDescriptor = value; }
        }

        /// <summary>
        /// Key of the hidden column that holds each record's GUID. It is the entity name, a space,
        /// then the entity name plus "ID"; for an entity named Billing it is "Billing BillingID".
        /// It needs EntityManager to be set first, and the value is cached for the rest of the
        /// request.
        /// </summary>
        private string RecordGUIDColumnKey
        {
            get
            {
                if (string.IsNullOrEmpty(_RecordGUIDColumnKey))
                    _RecordGUIDColumnKey = this.EntityManager.ManagedEntity.Name + " " + this.EntityManager.ManagedEntity.Name + "ID";

                return _RecordGUIDColumnKey;
            }
        }
        #endregion

        /// <summary>
        /// Creates the grid through the property so FormattingRow is hooked from the start; the
        /// dataset starts empty and DataBindGridEX adds its table.
        /// </summary>
        public GallanexCustomTableTab()
            : base()
        {
            GridEX1 = new GridEX();

            oDSEntityItems = new DataSet();

            _RecordGUIDColumnKey = String.Empty;
        }

        #region Event Handlers
        /// <summary>
        /// Handles both first loads and postbacks. Any exception an inner step does not catch ends
        /// in the catch at the bottom, which shows its message in lblError instead of failing the
        /// request.
        /// </summary>
        private void Page_Load(Object sender, System.EventArgs e)
        {

            // Hidden first so that only an error raised during this request is shown.
            lblError.Visible = false;

            try
            {

                if (!(IsPostBack))
                {
                    // On the first load the table name comes only from the "tbl" query string; it
                    // is saved in TableID so the New command can use it later.
                    string CustomTableName = ((System.Web.UI.Page)sender).Request.QueryString["tbl"];
                    if (string.IsNullOrEmpty(CustomTableName))
                    {
                        lblError.Text = "CustomTableName = Nothing";
                        lblError.Visible = true;
                        return;
                    }
                    if (CustomTableName == String.Empty)
                    {
                        lblError.Text = "CustomTableName = String.Empty";
                        lblError.Visible = true;
                        return;
                    }

                    TableID.Value = CustomTableName;

                    try
                    {
                        // A bind failure here shows a fixed message; DataBindGridEX also reports
                        // most of its own errors in lblError.
                        DataBindGridEX(CustomTableName);
                    }
                    catch (Exception ex)
                    {
                        lblError.Text = "Me.DataBindGridEX(CustomTableName)";
                        lblError.Visible = true;
                        return;
                    }
                }
                else if (this.IsPostBack)
                {
                    // ASP.NET puts the target and argument of a client-side __doPostBack call in
                    // these form fields; a missing field becomes an empty string so the
                    // comparisons below never see null.
                    string EventTarget = (this.Request["__EVENTTARGET"] == null) ? string.Empty : this.Request["__EVENTTARGET"];
                    string EventArg = (this.Request["__EVENTARGUMENT"] == null) ? string.Empty : this.Request["__EVENTARGUMENT"];

                    if (EventTarget == "SetSessionVariable")
                    {
                        // The argument is a list of segments separated by "^|^", each holding
                        // parts separated by "^;^". Segment 0 holds the entity name, segment 1 the
                        // record GUID, and each later segment an alias and a value, e.g.
                        // "Amount^;^12.5". Empty segments are skipped but still count, so a
                        // segment's position decides its role.
                        string[] args = Strings.Split(EventArg, "^|^", -1, CompareMethod.Binary);
                        CustomSubEntityManager<CustomSubEntityGallanex> cEntityManager = null;
                        CustomSubEntityGallanex cSubEntityItem = null;

                        string strEntityName = "";
                        string strSubEntityGUID = "";


                        for (int i = 0; i <= args.Length - 1; i++)
                        {
                            if (args[i] != "")
                            {
                                string[] param = Strings.Split(args[i], "^;^", -1, CompareMethod.Binary);

                                // Because i is 0 here, param[i] is the first part of the segment,
                                // the entity name.
                                if (i == 0)
                                {
                                    strEntityName = param[i];
                                    // A leading "NaN" on the name is removed before the manager is
                                    // looked up.
                                    if (strEntityName.StartsWith("NaN"))
                                        strEntityName = strEntityName.Replace("NaN", "");
                                    // This manager is used for every later segment, so segment 0
                                    // must come first.
                                    cEntityManager = Gallanex.Common.Classes.CustomSubEntity.GetEntityManager(Framework: ((SessionManager)ACTSessionManager).Framework, EntityName: strEntityName);
                                }
                                else if (i == 1)
                                {
                                    // With i equal to 1, param[i] is the second part of this
                                    // segment, so the GUID must follow a "^;^" inside segment 1.
                                    strSubEntityGUID = param[i];

                                    // The all-zero GUID, which the New command sends as
                                    // Guid.Empty, means a new record. It is created, linked to the
                                    // record on view and saved at once, and then takes the posted
                                    // field values.
                                    if (strSubEntityGUID == "00000000-0000-0000-0000-000000000000")
                                    {
                                        cSubEntityItem = (CustomSubEntityGallanex)cEntityManager.CreateEntity();

                                        string cBillingSubEntityType = string.Empty;
                                        cBillingSubEntityType = this.Request.QueryString["type"];

                                        // For "Single" the new record is linked to the contact,
                                        // company, group or opportunity of the current detail
                                        // view; other views leave it unlinked.
                                        if (cBillingSubEntityType == "Single")
                                        {
                                            if (((SessionManager)ACTSessionManager).CurrentView == "ContactDetail")
                                            {
                                                // The IDs come from the session's current selection;
                                                // new Guid throws on a missing or malformed ID,
                                                // which ends in the outer catch.
                                                ContactList col = ((SessionManager)ACTSessionManager).Framework.Contacts.GetContactsByID(null, new Guid[1] { new Guid(ACTSessionManager.CurrentContactID) });
                                                cSubEntityItem.SetContacts(col);
                                            }
                                            else if (((SessionManager)ACTSessionManager).CurrentView == "CompanyDetail")
                                            {
                                                CompanyList col = ((SessionManager)ACTSessionManager).Framework.Companies.GetCompaniesByID(null, new Guid[1] { new Guid(ACTSessionManager.Companies.CurrentCompanyID) });
                                                cSubEntityItem.SetCompanies(col);
                                            }
                                            else if (((SessionManager)ACTSessionManager).CurrentView == "GroupDetail")
                                            {
                                                GroupList col = ((SessionManager)ACTSessionManager).Framework.Groups.GetGroupsByID(null, new Guid[1] { new Guid(ACTSessionManager.Groups.CurrentGroupID) });
                                                cSubEntityItem.SetGroups(col);
                                            }
                                            else if (((SessionManager)ACTSessionManager).CurrentView == "OpportunityDetail")
                                            {
                                                OpportunityList col = ((SessionManager)ACTSessionManager).Framework.Opportunities.GetOpportunitiesByID(null, new Guid[1] { new Guid(ACTSessionManager.Opportunities.CurrentOpportunityID) });
                                                cSubEntityItem.SetOpportunities(col);
                                            }
                                        }
                                        else
                                        {
                                            // For "All" the new record is linked to the current
                                            // contact; any other type value leaves it unlinked.
                                            if (this.Request.QueryString["type"] == "All")
                                            {
                                                ContactList col1 = ((SessionManager)ACTSessionManager).Framework.Contacts.GetContactsByID(null, new Guid[1] { new System.Guid(ACTSessionManager.CurrentContactID) });
                                                cSubEntityItem.SetContacts(col1);
                                            }
                                        }

                                        // Saves the new record before its fields are set; the
                                        // update after the loop saves the field values.
                                        cSubEntityItem.Update();
                                    }
                                    else
                                    {
                                        // An existing record is loaded by its GUID through the
                                        // same manager.
                                        cSubEntityItem = Gallanex.Common.Classes.CustomSubEntity.GetCustomSubEntityByGuid(new System.Guid(strSubEntityGUID), cEntityManager);
                                    }
                                }
                                else
                                {
                                    // Save the Property.

                                    CustomEntityFieldDescriptor fieldDescriptor = null;

                                    // Segments after the first two are alias/value pairs; the
                                    // alias picks the field descriptor on the entity named in
                                    // segment 0.
                                    fieldDescriptor = Gallanex.Common.Classes.CustomSubEntity.GetFieldDescriptorByAlias(param[0], cEntityManager);


                                    //minus Whatever Alias Field Shouldn't be Processed
                                    if (!fieldDescriptor.IsReadOnly)
                                    {
                                        // Values arrive as strings and are converted to the
                                        // field's type. Dates and decimals are parsed with the
                                        // server's current culture. Integers go through decimal
                                        // first, so "12.7" gives 13 and "12.5" gives 12 under
                                        // Convert's round-half-to-even rule. A parse failure jumps
                                        // to the outer catch, skipping the remaining fields and
                                        // the final update.
                                        if ((fieldDescriptor.ACTFieldType == FieldDataType.Date) | (fieldDescriptor.ACTFieldType == FieldDataType.DateTime))
                                            fieldDescriptor.SetValue(cSubEntityItem, Convert.ToDateTime(param[1]));
                                        else if (fieldDescriptor.ACTFieldType == FieldDataType.DecimalNumber)
                                            fieldDescriptor.SetValue(cSubEntityItem, Convert.ToDecimal(param[1]));
                                        else if (fieldDescriptor.ACTFieldType == FieldDataType.Integer)
                                            fieldDescriptor.SetValue(cSubEntityItem, Convert.ToInt32(Convert.ToDecimal(param[1])));
                                        else if (fieldDescriptor.ACTFieldType == FieldDataType.Money | fieldDescriptor.ACTFieldType == FieldDataType.Phone)
                                            fieldDescriptor.SetValue(cSubEntityItem, param[1]);
                                        else if (fieldDescriptor.ACTFieldType == FieldDataType.Boolean)
                                        {
                                            // Any casing of "true" sets true; every other text,
                                            // including an empty value, sets false.
                                            if (param[1].ToString().ToUpper() == "true".ToUpper())
                                                fieldDescriptor.SetValue(cSubEntityItem, true);
                                            else
                                            {
                                                fieldDescriptor.SetValue(cSubEntityItem, false);
                                            }
                                        }
                                        else
                                        {
                                            // Remaining types are stored as the posted string, as
                                            // Money and Phone are above.
                                            fieldDescriptor.SetValue(cSubEntityItem, param[1]);
                                        }
                                    }
                                }


                            }
                        }

                        // Only when segment 0 found a manager is the record saved and the grid
                        // rebound, using the entity name from the argument rather than TableID.
                        if (!(cEntityManager == null))
                        {
                            cSubEntityItem.Update();
                            DataBindGridEX(CustomTableName: strEntityName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lblError.Visible = true;
                lblError.Text = "Page_Load: " + ex.Message;
            }

        }

        /// <summary>
        /// Loads the records of the named table and binds them to the grid. It sets EntityManager
        /// first, since every later step and RecordGUIDColumnKey depend on it. It then chooses the
        /// records by the "type" query string and the current view and builds the grid columns from
        /// a saved layout or from the data. The grid is filled row by row for "Single" or from one
        /// SQL join for "All". Each failure writes a message to lblError and returns early.
        /// </summary>
        private void DataBindGridEX(string CustomTableName)
        {
            try
            {
                try
                {
                    EntityManager = Gallanex.Common.Classes.CustomSubEntity.GetEntityManager(Framework: ((Act.Web.Framework.Core.SessionManager)ACTSessionManager).Framework, EntityName: CustomTableName);
                }
                catch (Exception ex)
                {
                    // A missing framework and a failed manager lookup get separate messages;
                    // either way binding stops.
                    if (((Act.Web.Framework.Core.SessionManager)ACTSessionManager).Framework == null)
                    {
                        lblError.Visible = true;
                        lblError.Text = "DataBindGridEX:ACTSessionManger is nothing";
                    }
                    else
                    {
                        lblError.Visible = true;
                        lblError.Text = "DataBindGridEX:EntityManager";
                    }
                    return;
                }

                try
                {
                    // The table name is kept as the grid's tooltip.
                    GridEX1.ToolTip = CustomTableName;
                }
                catch (Exception ex)
                {
                    lblError.Visible = true;
                    lblError.Text = "DataBindGridEX:Me.GridEX1.ToolTip = CustomTableName";
                    return;
                }

                //Added to now see if *all* of the linked to tables should be displayed
                string cBillingSubEntityType = string.Empty;
                cBillingSubEntityType = this.Request.QueryString["type"];
                // For "Single" the list holds the records linked to the record of the current
                // detail view; another view, or an ID that finds nothing, leaves EntityList null.
                if (cBillingSubEntityType == "Single")
                {
                    if (((SessionManager)ACTSessionManager).CurrentView == "ContactDetail")
                    {
                        ContactList col = ((SessionManager)ACTSessionManager).Framework.Contacts.GetContactsByID(null, new Guid[1] { new Guid(ACTSessionManager.CurrentContactID) });
                        if (col != null && col.Count > 0)
                            EntityList = Gallanex.Common.Classes.CustomSubEntity.GetEntityList(EntityManager, (Contact)col[0]);
                    }
                    else if (((SessionManager)ACTSessionManager).CurrentView == "CompanyDetail")
                    {
                        CompanyList col = ((SessionManager)ACTSessionManager).Framework.Companies.GetCompaniesByID(null, new Guid[1] { new Guid(ACTSessionManager.Companies.CurrentCompanyID) });
                        if (col != null && col.Count > 0)
                            EntityList = Gallanex.Common.Classes.CustomSubEntity.GetEntityList(EntityManager, (Company)col[0]);
                    }
                    else if (((SessionManager)ACTSessionManager).CurrentView == "GroupDetail")
                    {
                        GroupList col = ((SessionManager)ACTSessionManager).Framework.Groups.GetGroupsByID(null, new Guid[1] { new Guid(ACTSessionManager.Groups.CurrentGroupID) });
                        if (col != null && col.Count > 0)
                            EntityList = Gallanex.Common.Classes.CustomSubEntity.GetEntityList(EntityManager, (Group)col[0]);
                    }
                    else if (((SessionManager)ACTSessionManager).CurrentView == "OpportunityDetail")
                    {
                        OpportunityList col = ((SessionManager)ACTSessionManager).Framework.Opportunities.GetOpportunitiesByID(null, new Guid[1] { new Guid(ACTSessionManager.Opportunities.CurrentOpportunityID) });
                        if (col != null && col.Count > 0)
                            EntityList = Gallanex.Common.Classes.CustomSubEntity.GetEntityList(EntityManager, (Opportunity)col[0]);
                    }
                }
                else
                {
                    // For "All" the list is read for the current contact; the grid itself is
                    // filled later from the SQL join.
                    if (cBillingSubEntityType == "All")
                    {
                        ContactList col = ((SessionManager)ACTSessionManager).Framework.Contacts.GetContactsByID(null, new Guid[1] { new Guid(ACTSessionManager.CurrentContactID) });
                        if (col != null && col.Count > 0)
                            EntityList = Gallanex.Common.Classes.CustomSubEntity.GetEntityList(EntityManager, (Contact)col[0]);
                    }
                }

                // Adds the table that AddDatasetColumnsFromCustomEntityDescriptor below fills with
                // columns; later steps look it up by the name EntityItems.
                oDSEntityItems.Tables.Add(new DataTable("EntityItems"));

                CustomEntityFieldDescriptor[] oCol = EntityManager.GetCustomEntityFieldDescriptors();

                // Copies every field descriptor of the entity into the list so the row helper can
                // read each field; skipped when EntityList is null.
                for (int i = 0; EntityList != null && i < oCol.Length; i++)
                {
                    CustomEntityFieldDescriptor cCustomEntityFieldDescriptor = (CustomEntityFieldDescriptor)(oCol[i]);
                    EntityList.FieldDescriptors.Add(cCustomEntityFieldDescriptor);
                }

                Gallanex.Common.Classes.CustomSubEntity.AddDatasetColumnsFromCustomEntityDescriptor(HostFramework: ((Act.Web.Framework.Core.SessionManager)ACTSessionManager).Framework, cTable: oDSEntityItems.Tables["EntityItems"], cEntityManager: EntityManager);

                // The layout path is the workgroup folder plus
                // Gallanex\Toolkit\<table>\Web.layout; for a table named Billing the file is
                // ...\Gallanex\Toolkit\Billing\Web.layout.
                string LayoutBasePath = ((Act.Web.Framework.Core.SessionManager)ACTSessionManager).Framework.SupplementalFileManager.Workgroup.Path.ToString() + @"\Gallanex\Toolkit\";
                string LayoutPath = LayoutBasePath + CustomTableName + @"\Web.layout";
                // Without a layout file, or when the combined path resolves outside the toolkit
                // folder, the grid builds its columns from the data source.
                if (!IsPathInsideFolder(LayoutBasePath, LayoutPath) || !(System.IO.File.Exists(LayoutPath)))
                    GridEX1.RetrieveStructure();
                else
                {
                    // Opened read-only with FileShare.Read so other readers of the same layout are
                    // not blocked; the stream is closed on both the success and the failure path.
                    System.IO.FileStream fLayout = new System.IO.FileStream(LayoutPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                    try
                    {
                        GridEX1.LoadLayoutFile(fLayout);
                    }
                    catch (Exception ex)
                    {
                        lblError.Visible = true;
                        lblError.Text = "Error: Load ColumnSet" + ex.Message.ToString();
                        fLayout.Close();
                        return;
                    }
                    fLayout.Close();

                    // Loaded layout columns are set to bound mode and lose their images so each
                    // cell shows its data-source value.
                    foreach (GridEXColumn col in GridEX1.RootTable.Columns)
                    {
                        col.BoundMode = ColumnBoundMode.Bound;
                        col.Image = null;
                    }
                } //Load from Existing

                GridEX1.FilterMode = FilterMode.Automatic;
                GridEX1.VisualStyle = VisualStyle.Office2007;

                // Hidden columns get no filter editor; visible ones get a combo filter.
                foreach (GridEXColumn col in GridEX1.RootTable.Columns)
                {
                    if (!col.Visible)
                        col.FilterEditType = FilterEditType.NoEdit;
                    else
                        col.FilterEditType = FilterEditType.Combo;
                }

                GridEX1.Font.Name = @"Arial";
                GridEX1.Font.Size = 9;

                //add in hidden guid column
                if (GridEX1.RootTable.Columns[RecordGUIDColumnKey] == null)
                {
                    // The hidden GUID column is added only if the layout or structure did not
                    // already bring one.
                    GridEXColumn cCol = new GridEXColumn();
                    cCol.Caption = CustomTableName + "ID";
                    cCol.DataMember = RecordGUIDColumnKey;
                    cCol.Key = RecordGUIDColumnKey;
                    cCol.Visible = false;
                    cCol.Width = 100;
                    GridEX1.RootTable.Columns.Add(cCol);
                }

                // The data table gets a matching GUID column under the same key, so the grid
                // column and the row helper both find it.
                if (oDSEntityItems.Tables["EntityItems"].Columns[RecordGUIDColumnKey] == null)
                {
                    DataColumn cCol = new DataColumn(RecordGUIDColumnKey);
                    oDSEntityItems.Tables["EntityItems"].Columns.Add(cCol);
                    oDSEntityItems.Tables["EntityItems"].AcceptChanges();
                }

                // In "All" mode the grid shows a Contact name column at position 1 and a hidden
                // ContactID column at position 2. Existing columns with those keys are reused and
                // reconfigured instead of added twice. GridEX1_FormattingRow uses them to turn the
                // Contact cell into a link.
                if (cBillingSubEntityType == "All")
                {
                    GridEXColumn cCol;
                    if (!GridEX1.RootTable.Columns.Contains("Contact"))
                        cCol = new GridEXColumn();
                    else
                        cCol = GridEX1.RootTable.Columns["Contact"];

                    cCol.Caption = "Contact";
                    cCol.Key = "Contact";
                    // The DataMember values start with "CONTACT " so GetSelectStringFromGridEx
                    // maps them to contact fields in the select list.
                    cCol.DataMember = "CONTACT CONTACT";
                    cCol.ColumnType = ColumnType.Text;
                    cCol.CellStyle.ForeColor = System.Drawing.Color.Blue;
                    if (!GridEX1.RootTable.Columns.Contains("Contact"))
                        GridEX1.RootTable.Columns.Add(cCol);
                    // Columns are looked up by caption here, which works because caption and key
                    // are set to the same text.
                    GridEX1.RootTable.Columns[cCol.Caption].Position = 1;


                    GridEXColumn cIDCol;
                    if (!GridEX1.RootTable.Columns.Contains("ContactID"))
                        cIDCol = new GridEXColumn();
                    else
                        cIDCol = GridEX1.RootTable.Columns["ContactID"];

                    cIDCol.Caption = "ContactID";
                    cIDCol.Key = "ContactID";
                    cIDCol.DataMember = "CONTACT ContactID";
                    cIDCol.Visible = false;
                    if (!GridEX1.RootTable.Columns.Contains("ContactID"))
                        GridEX1.RootTable.Columns.Add(cIDCol);
                    GridEX1.RootTable.Columns[cIDCol.Caption].Position = 2;
                }

                if (cBillingSubEntityType == "Single")
                {
                    // Checks the table lookup by name before the table is used as the data source.
                    if (oDSEntityItems.Tables["EntityItems"] == null)
                    {
                        lblError.Visible = true;
                        lblError.Text = "Table Missing: oDSEntityItems.Tables('EntityItems')";
                        return;
                    }
                    GridEX1.DataSource = oDSEntityItems.Tables["EntityItems"];

                    try
                    {
                        GridEX1.DataBind();
                    }
                    catch (Exception ex)
                    {
                        lblError.Visible = true;
                        lblError.Text = "Me.GridEX1.DataBind()" + ex.Message;
                        return;
                    }

                    // Only the first row failure is shown, so later failures do not overwrite the
                    // message; a row that fails is left out and the loop goes on.
                    bool ERR = true;

                    if (EntityList != null)
                    foreach (CustomSubEntityGallanex cSubEntityItem in EntityList)
                    {
                        try
                        {
                            DataRow cRow = oDSEntityItems.Tables["EntityItems"].NewRow();
                            // Fills one new row from the record and the list's field descriptors,
                            // then adds it to the table.
                            PopulateCustomSubEntityGallanexRowGridEx(((SessionManager)ACTSessionManager).Framework, ref cRow, cSubEntityItem, true, GridEX1, string.Empty, true, true, EntityList.FieldDescriptors, EntityManager, null);
                            oDSEntityItems.Tables["EntityItems"].Rows.Add(cRow);
                        }
                        catch (Exception ex)
                        {
                            if (ERR)
                            {
                                lblError.Visible = true;
                                lblError.Text = "PopulateCustomSubEntityGallanexRowGridEx: " + ex.Message;
                                ERR = false;
                            }
                        }
                    }
                }
                else
                {
                    //Unify the linkable columns get the dataset
                    //Work out the correct string for the join
                    if (cBillingSubEntityType == "All")
                    {
                        // The table name is joined into the SQL text below, so it must consist of
                        // letters, digits or underscores only; anything else stops here with an
                        // error.
                        if (CustomTableName == null || !System.Text.RegularExpressions.Regex.IsMatch(CustomTableName, "^[A-Za-z0-9_]+$"))
                        {
                            lblError.Visible = true;
                            lblError.Text = "DataBindGridEX: invalid table name";
                            return;
                        }

                        String JoinTableName = "Contact";
                        String SqlSelectStringFromGridEx = "";
                        SqlSelectStringFromGridEx = GetSelectStringFromGridEx(CustomTableName, JoinTableName);

                        // Joins the custom table to contacts through the link table
                        // Contact_<table>. For a table named Billing the tail is "FROM Billing
                        // INNER JOIN Contact_Billing ON Billing.BillingID =
                        // Contact_Billing.BillingID INNER JOIN Contact ON Contact.ContactID =
                        // Contact_Billing.ContactID".
                        oDSEntityItems = Gallanex.Common.Data.SQL.getSQLDataSetWeb(HostFramework: ((Act.Web.Framework.Core.SessionManager)ACTSessionManager).Framework, eMode: Gallanex.Common.Utilities.GallanexEnumorators.EntityDataMode.CustomTool, SqlStatement: String.Concat(SqlSelectStringFromGridEx, " FROM ", CustomTableName, " INNER JOIN ", JoinTableName, "_", CustomTableName, " ON ", CustomTableName, ".", CustomTableName, "ID = ", JoinTableName, "_", CustomTableName, ".", CustomTableName, "ID " + "INNER JOIN ", JoinTableName, " ON ", JoinTableName, ".", JoinTableName, "ID = ", JoinTableName, "_", CustomTableName, ".", JoinTableName, "ID"));
                        //Fill and Bind the DataSet
                        //update the DataSource in the Grid
                        GridEX1.DataSource = oDSEntityItems;
                        GridEX1.DataBind();
                    }
                }

                // Commits the rows added above so the table reports no pending changes.
                oDSEntityItems.Tables["EntityItems"].AcceptChanges();
            }
            catch (Exception ex)
            {
                lblError.Visible = true;
                lblError.Text = "DataBindGridEX: " + ex.Message;
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form, so segments such as ".." are applied, then checks
        /// that the path starts with the base folder. A separator is appended to the base so a
        /// folder named Toolkit does not match a sibling such as ToolkitOld. The compare ignores
        /// case, and any error while resolving returns false.
        /// </summary>
        private static bool IsPathInsideFolder(string basePath, string path)
        {
            try
            {
                string fullBase = System.IO.Path.GetFullPath(basePath);
                if (!fullBase.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    fullBase += System.IO.Path.DirectorySeparatorChar;
                string fullPath = System.IO.Path.GetFullPath(path);
                return fullPath.StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the SELECT list for the "All" query from the grid's columns in display order. It
        /// always starts with the custom table's record ID, ParentEntityID and ParentEntityName,
        /// e.g. for Billing "[BILLING].[BILLINGID] AS [Billing BILLINGID]". Each chosen column is
        /// converted to a table-qualified field by ConvertDataMemberForOLEDB2 and appended as
        /// "field AS [DataMember]", so the result columns carry the grid's DataMember names.
        /// </summary>
        private string GetSelectStringFromGridEx(string EntityName, string JoinTableName)
        {
            string functionReturnValue = null;
            string strInClause = string.Empty;
            try
            {
                strInClause = "SELECT [" + EntityName.ToUpper() + "].[" + EntityName.Replace(" ", "").ToUpper() + "ID] AS [" + EntityName + " " + EntityName.ToUpper() + "ID], [" + EntityName.ToUpper() + "].[ParentEntityID] as [" + EntityName.ToUpper() + " ParentEntityID], [" + EntityName.ToUpper() + "].[ParentEntityName] as [" + EntityName.ToUpper() + " ParentEntityName]";
                for (int i = 0; i < GridEX1.RootTable.Columns.Count; i++)
                {
                    GridEXColumn oCol = GridEX1.RootTable.Columns.GetColumnInPosition(i);
                    // Visible columns are selected, and so is the hidden CONTACT ContactID column,
                    // so FormattingRow can build the contact link.
                    if (oCol.Visible | oCol.DataMember.ToUpper() == "CONTACT CONTACTID")
                    {
                        // Columns whose DataMember starts with "CONTACT " are mapped against the
                        // contact table; the rest must start with the entity name and are mapped
                        // against the custom table.
                        if (oCol.DataMember.StartsWith("CONTACT "))
                        {
                            string FieldTable = Gallanex.Common.Data.SQL.ConvertDataMemberForOLEDB2(Gallanex.Common.Classes.ACTData.ACTTableName.Contact, EntityName, oCol.DataMember, null, false, EntityManager);
                            if (FieldTable != string.Empty)
                            {
                                if (oCol.DataMember.ToUpper().StartsWith(JoinTableName.ToUpper() + " ") | oCol.DataMember.ToUpper().StartsWith(EntityName.ToUpper() + " "))
                                {
                                    string JoinColumn = FieldTable + " AS [" + oCol.DataMember + "]";
                                    // An item already in the list, compared without case, is not
                                    // added twice.
                                    if (!(strInClause.ToUpper().Contains(JoinColumn.ToUpper())))
                                    {
                                        strInClause = strInClause + ", " + FieldTable + " AS [" + oCol.DataMember + "]";
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Columns that belong to neither table are left out of the select.
                            if (oCol.DataMember.ToUpper().StartsWith(EntityName.ToUpper() + " "))
                            {
                                if (oCol.DataMember.ToUpper().StartsWith(EntityName.ToUpper() + " ") | oCol.DataMember.ToUpper().StartsWith(JoinTableName.ToUpper() + " "))
                                {
                                    string FieldTable = Gallanex.Common.Data.SQL.ConvertDataMemberForOLEDB2(Gallanex.Common.Classes.ACTData.ACTTableName.Custom, EntityName, oCol.DataMember, null, false, EntityManager);
                                    if (FieldTable != string.Empty)
                                    {
                                        string JoinColumn = FieldTable + " AS [" + oCol.DataMember + "]";
                                        if (!(strInClause.ToUpper().Contains(JoinColumn.ToUpper())))
                                        {
                                            strInClause = strInClause + ", " + FieldTable + " AS [" + oCol.DataMember + "]";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // On an error the part built so far is logged and returned, so the query runs with
                // fewer columns instead of none.
                functionReturnValue = strInClause;
            }
            catch (Exception ex)
            {
                Gallanex.Common.Utilities.LogError.Write(ex, "SQLSelectStringfromGridEx");
                functionReturnValue = strInClause;
            }
            return functionReturnValue;
        }
        #endregion

        #region Janus GridEX Events and Controls

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            //CODEGEN: This call is required by the ASP.NET Web Form Designer.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///Required method for Designer support - do not modify
        ///the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += Page_Load;
        }

        #region PopulateRowMethods
        /// <summary>
        /// Copies one record into a DataRow. The record ID goes into the column keyed like
        /// RecordGUIDColumnKey. Then each field with a non-null value goes into the column named
        /// entity name, space, display name, e.g. "Billing Amount". Fields with no matching column
        /// are skipped. Any error sets lblError and is rethrown to the caller, which shows only the
        /// first message.
        /// </summary>
        public void PopulateCustomSubEntityGallanexRowGridEx(Act.Framework.ActFramework HostFramework, ref System.Data.DataRow cRow, CustomSubEntityGallanex cSubEntityItem, bool lShowActColorRules, GridEX GridEX, string sDataMembers, bool blnPullContactFields, bool blnPullEntitytFields, Act.Shared.Collections.DataList.DataDescriptorCollection SubItemFieldsList, CustomEntityManager<CustomSubEntityGallanex> cEntityManager, System.Web.UI.Control RTFBox)
        {
            try
            {
                cRow.BeginEdit();

                string FullTableName;
                FullTableName = cEntityManager.ManagedEntity.Name + " " + cEntityManager.ManagedEntity.Name + "ID";
                if (!(cRow.Table.Columns[FullTableName] == null))
                    cRow[FullTableName] = cSubEntityItem.ID;

                if (blnPullEntitytFields)
                {
                    foreach (CustomEntityFieldDescriptor oProperty in SubItemFieldsList)
                    {
                        //Only Display a cell if there is a value
                        Act.Framework.Database.FieldDataType eACTFieldType;
                        if (oProperty.GetValue(cSubEntityItem) != null)
                        {
                            // If the table has no column under this key, the field's value is
                            // dropped.
                            string strColumnKey = cEntityManager.ManagedEntity.Name + " " + oProperty.DisplayName;
                            if (!(cRow.Table.Columns[strColumnKey] == null))
                            {
                                eACTFieldType = oProperty.ACTFieldType;
                                try
                                {
                                    // Large character and file fields are never copied into the
                                    // row.
                                    if (eACTFieldType == FieldDataType.CharacterLarge)
                                    {
                                    }
                                    else if (eACTFieldType == FieldDataType.File)
                                    {
                                    }
                                    else if (oProperty.GetValue(cSubEntityItem) != null)
                                        cRow[strColumnKey] = oProperty.GetValue(cSubEntityItem);
                                }
                                catch (Exception ex)
                                {
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                lblError.Text = "PopulateCustomSubEntityGallanexRowGridEx: " + ex.Message;
                lblError.Visible = true;
                throw;
            }
        }

        /// <summary>
        /// Fills one cell from a group field across a list of groups, finding the descriptor from
        /// the column's DataMember. File fields are written raw for each group, with errors
        /// ignored. Other values are joined with "; " and the cell is rewritten after each group,
        /// so it ends holding all of them, e.g. "East; West". A null after a non-empty value adds a
        /// trailing "; ". Nothing happens when the descriptor or the list is null.
        /// </summary>
        public void PopulateCustomSubEntityGallanexCellGroup(Act.Framework.ActFramework HostFramework, ref System.Data.DataRow cRow, GridEXColumn cColumn, Act.Framework.Groups.GroupList cGroupList)
        {
            try
            {
                string strValue = string.Empty;
                Act.Framework.Groups.GroupFieldDescriptor gGroupProperty = null;
                gGroupProperty = Gallanex.Common.Classes.Groups.GetGroupFieldDescriptorByDataMember(HostFramework, cColumn.DataMember);
                if (gGroupProperty != null && cGroupList != null)
                {
                    foreach (Act.Framework.Groups.Group ocGroup in cGroupList)
                    {
                        if (gGroupProperty.ACTFieldType == FieldDataType.File)
                        {
                            try
                            {
                                cRow[cColumn.DataMember] = gGroupProperty.GetValue(ocGroup);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            string strFieldValue = Conversions.ToString(gGroupProperty.GetValue(ocGroup));
                            if (strFieldValue != null)
                                strValue = Conversions.ToString(Operators.AddObject(Operators.AddObject(strValue, Interaction.IIf(Operators.CompareString(strValue, string.Empty, false) == 0, "", "; ")), strFieldValue));
                            else
                            {
                                strValue = Conversions.ToString(Operators.AddObject(Operators.AddObject(strValue, Interaction.IIf(Operators.CompareString(strValue, string.Empty, false) == 0, "", "; ")), string.Empty));
                            }
                            try
                            {
                                // An empty joined value becomes DBNull, so the cell holds no value
                                // rather than an empty string.
                                if (Operators.CompareString(strValue, string.Empty, false) == 0)
                                    cRow[cColumn.DataMember] = DBNull.Value;
                                else
                                    cRow[cColumn.DataMember] = strValue;
                            }
                            catch (Exception ex)
                            {
                                cRow[cColumn.DataMember] = DBNull.Value;
                            }
                        }
                    }
                }

            }
            catch (Exception ex2)
            {
                // The message is written to lblError without changing its visibility.
                lblError.Text = "PopulateCustomSubEntityGallanexCellGroup: " + ex2.Message;
            }
        }

        /// <summary>
        /// Same steps as PopulateCustomSubEntityGallanexCellGroup, for a company field across a
        /// list of companies: file fields are copied raw, other values are joined with "; ", and an
        /// empty result becomes DBNull.
        /// </summary>
        public void PopulateCustomSubEntityGallanexCellCompany(Act.Framework.ActFramework HostFramework, ref System.Data.DataRow cRow, GridEXColumn cColumn, Act.Framework.Companies.CompanyList cCompanyList)
        {
            try
            {
                string strValue = string.Empty;
                Act.Framework.Companies.CompanyFieldDescriptor gCompanyProperty = null;
                gCompanyProperty = Gallanex.Common.Classes.Companies.GetCompanyFieldDescriptorByDataMember(HostFramework, cColumn.DataMember);
                if (gCompanyProperty != null && cCompanyList != null)
                {
                    foreach (Act.Framework.Companies.Company ocCompany in cCompanyList)
                    {
                        if (gCompanyProperty.ACTFieldType == FieldDataType.File)
                        {
                            try
                            {
                                cRow[cColumn.DataMember] = gCompanyProperty.GetValue(ocCompany);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        else
                        {
                            string strFieldValue = Conversions.ToString(gCompanyProperty.GetValue(ocCompany));
                            if (strFieldValue != null)
                                strValue = Conversions.ToString(Operators.AddObject(Operators.AddObject(strValue, Interaction.IIf(Operators.CompareString(strValue, string.Empty, false) == 0, "", "; ")), strFieldValue));
                            else
                            {
                                strValue = Conversions.ToString(Operators.AddObject(Operators.AddObject(strValue, Interaction.IIf(Operators.CompareString(strValue, string.Empty, false) == 0, "", "; ")), string.Empty));
                            }
                            try
                            {
                                if (Operators.CompareString(strValue, string.Empty, false) == 0)
                                    cRow[cColumn.DataMember] = DBNull.Value;
                                else
                                    cRow[cColumn.DataMember] = strValue;
                            }
                            catch (Exception ex)
                            {
                                cRow[cColumn.DataMember] = DBNull.Value;
                            }
                        }
                    }
                }

            }
            catch (Exception ex2)
            {
                lblError.Text = "PopulateCustomSubEntityGallanexCellCompany: " + ex2.Message;
            }
        }

        /// <summary>
        /// Returns TableName + "." + a column key. The key is the field's Alias, else its
        /// ColumnName, else its DisplayName, upper-cased, except that six fixed aliases keep their
        /// casing. For table BILLING, alias "Amount" gives "BILLING.AMOUNT" and alias
        /// "ParentEntityID" gives "BILLING.ParentEntityID". On error it returns null and writes the
        /// message to lblError.
        /// </summary>
        public string GetColumnNameFromDescriptor(CustomEntityFieldDescriptor cFieldDescriptor)
        {
            string functionReturnValue = null;

            try
            {
                string cColumnKey = string.Empty;
                if (cFieldDescriptor.Alias != null)
                    cColumnKey = cFieldDescriptor.Alias.ToString().ToUpper();
                else if (cFieldDescriptor.ColumnName != null)
                    cColumnKey = cFieldDescriptor.ColumnName.ToString().ToUpper();
                else
                    cColumnKey = cFieldDescriptor.DisplayName.ToString().ToUpper();

                // These fixed names override the upper-cased alias.
                if (cFieldDescriptor.Alias == "PositionInList")
                    cColumnKey = "PositionInList";
                if (cFieldDescriptor.Alias == "ColorInList")
                    cColumnKey = "ColorInList";
                if (cFieldDescriptor.Alias == "ParentEntityID")
                    cColumnKey = "ParentEntityID";
                if (cFieldDescriptor.Alias == "ParentEntityName")
                    cColumnKey = "ParentEntityName";
                if (cFieldDescriptor.Alias == "ChildEntityID")
                    cColumnKey = "ChildEntityID";
                if (cFieldDescriptor.Alias == "ChildEntityName")
                    cColumnKey = "ChildEntityName";

                string cColumnKeyWithTableName = cFieldDescriptor.TableName + "." + cColumnKey;
                functionReturnValue = cColumnKeyWithTableName;

            }
            catch (Exception ex)
            {
                lblError.Text = "GetColumnNameFromDescriptor: " + ex.Message;
                functionReturnValue = null;
            }

            return functionReturnValue;
        }
        #endregion

        /// <summary>
        ///The New command opens the edit page on a new record of the table on view.
        /// </summary>
        private void UICommandManager1_CommandClick(object sender, Janus.Web.UI.CommandBars.CommandEventArgs e)
        {
            // Only the New command is handled. It redirects to the edit page with the table name
            // from TableID, Guid.Empty as the id and the current type, with the table name and
            // type URL-encoded.
            if (e.Command != null && e.Command.Key == "New")
                Response.Redirect("GallanexCustomTableTab_Edit.aspx?tbl=" + HttpUtility.UrlEncode(TableID.Value) + "&id=" + Guid.Empty.ToString() + "&type=" + HttpUtility.UrlEncode(Request.QueryString["type"]));
        }

        /// <summary>
        /// For each data row where both the Contact and ContactID columns exist, which happens only
        /// in "All" mode, the Contact cell gets an onclick script. The script opens the contact
        /// detail page under the application path for the row's ContactID. Other row types are left
        /// alone, and errors show in lblError.
        /// </summary>
        private void GridEX1_FormattingRow(object sender, RowLoadEventArgs e)
        {
            try
            {
                if (e.Row.RowType == RowType.Record)
                {
                    if (GridEX1.RootTable.Columns.Contains("Contact") & GridEX1.RootTable.Columns.Contains("ContactID"))
                    {
                        string hyperlink_ = string.Empty;
                        hyperlink_ = "javascript: window.navigate(\"" + ((Act.Web.Framework.Core.SessionManager)(ACTSessionManager)).AppPath + "/contacts/contactdetail.aspx?id=" + e.Row.Cells["ContactID"].Text + "\");";
                        e.Row.Cells["Contact"].Attributes.Add("onclick", hyperlink_);
                    }
                }
            }
            catch (Exception ex)
            {
                lblError.Visible = true;
                lblError.Text = "GridEX1_FormattingRow: " + ex.Message;
            }
        }
        #endregion
    }
}
