/*
 * Loads an edit form for one record of a custom table. On the first request it reads the table
 * name and record id from the query string, loads that table's layout file from the workgroup
 * folder, and walks the controls in PlaceHolder1 to fill them. Page_Load sets EntityManager for
 * the table. For a real record id it loads the record into CurrentSubEntity and calls BindControl;
 * for the all-zero id it calls BindControlNew, which fills defaults instead of stored values. The
 * binders find control properties by name through TypeDescriptor and late binding, can make
 * read-only controls editable for the users and teams listed in ACTSecurity, and recurse into
 * child controls. Errors are reported through lblError rather than thrown.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlTypes;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Gallanex.Web.Toolkit;
using Gallanex.UI.Designer;
using Gallanex.Common.Data;
using Gallanex.Common.Classes;
using Gallanex.Common.Utilities;
using Act.Framework;
using Act.Framework.MutableEntities;
using Act.Framework.Data.DatabaseDescriptors;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Web.Framework;
using Act.Framework.Files;
using Act.Framework.ComponentModel;
using Act.Framework.Teams;
using Act.Framework.PickLists;
using System.Web.Services;
using System.Web.Script.Services;

namespace Gallanex.Web.Toolkit
{
    /// <summary>
    /// Page that hosts the layout-driven form. InitializeComponent attaches the Load handler, so
    /// all loading and binding happens during Load on the first request, and postbacks skip it
    /// entirely.
    /// </summary>
    public class GallanexCustomTableTab_Edit : Act.Web.Framework.Page
    {

        /// <summary>
        /// Receives the message of a caught exception, prefixed with the method name. Each later
        /// error overwrites the text of the one before, so only the last message is shown.
        /// </summary>
        protected System.Web.UI.WebControls.Label lblError;

        /// <summary>
        /// Echoes the id query value into the rendered form after the first load, so the record id
        /// is posted back with the form.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden RecordID;
        /// <summary>
        /// Echoes the tbl query value, the custom table whose layout file and entity manager were
        /// used for this form.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden TableID;

        System.Data.DataSet oDSEntityItems = new System.Data.DataSet();

        /// <summary>
        /// Entity manager for the table named in tbl. It is set once in Page_Load and then read by
        /// every binder and by RecordGUIDColumnKey, so it must be assigned before any of them runs.
        /// </summary>
        private CustomSubEntityManager<CustomSubEntityGallanex> _EntityManager = null;
        /// <summary>
        /// Handed as-is to any control that exposes an EntityDescriptor property.
        /// </summary>
        private CustomEntityDescriptor _EntityDescriptor = null;
        private CustomEntityList<CustomSubEntityGallanex> _EntityList = null;
        /// <summary>
        /// Record id taken from the id query value after it has been checked to be non-empty.
        /// </summary>
        private string _EntityID = string.Empty;
        private string _RecordGUIDColumnKey = string.Empty;
        /// <summary>
        /// Record loaded by Guid in Page_Load. BindControl and BindControlReadOnly read field
        /// values from it. It stays null for a new record or a failed lookup.
        /// </summary>
        private CustomSubEntityGallanex _CurrentSubEntity = null;

        Act.Framework.Contacts.Contact currentContact;

        /// <summary>
        /// Set only when the id query value names a record that the lookup returns. A null result
        /// skips all binding in Page_Load.
        /// </summary>
        private CustomSubEntityGallanex CurrentSubEntity
        {
            get { return _CurrentSubEntity; }
            set { _CurrentSubEntity = value; }
        }

        /// <summary>
        /// Gets or Sets the EntityManager associated with this page.
        /// </summary>
        private CustomSubEntityManager<CustomSubEntityGallanex> EntityManager
        {
            get { return _EntityManager; }
            set { _EntityManager = value; }
        }// EntityManager()

        /// <summary>
        /// Gets or Sets the EntityList associated with this page.
        /// </summary>
        private CustomEntityList<CustomSubEntityGallanex> EntityList
        {
            get { return _EntityList; }
            set { _EntityList = value; }
        }// EntityList

        private CustomEntityDescriptor EntityDescriptor
        {
            get { return _EntityDescriptor; }
            set { _EntityDescriptor = value; }
        } // EntityDescriptor

        private string EntityID
        {
            get { return _EntityID; }
            set { _EntityID = value; }
        } // EntityID

        /// <summary>
        /// Gets or Sets the name of the Guid Record Column for this entity.
        /// </summary>
        private string RecordGUIDColumnKey
        {
            // Built on the first read and then cached, where an empty backing field means it has
            // not been computed yet. The key is the managed entity's name, a space, and then the
            // name again followed by ID. An entity named Order yields "Order OrderID".
            // EntityManager must already be set, or reading ManagedEntity throws a
            // NullReferenceException.
            get
            {
                if (_RecordGUIDColumnKey.CompareTo(string.Empty) == 0)
                    _RecordGUIDColumnKey = EntityManager.ManagedEntity.Name + " " + EntityManager.ManagedEntity.Name + "ID";
                return _RecordGUIDColumnKey;
            } // get
        } // RecordGUIDColumnKey


        public void SetValue(object ctl)
        {
            string test = "";
        }


        [WebMethod]
        [ScriptMethod]
        public bool SaveCustomEntity(object GallanexPage)
        {
            bool noError = new bool();
            return noError;
        }


        /// <summary>
        /// Runs on every Load, but does all its work only on the initial request. The sender is
        /// this page, because only this.Load is wired to the handler. The late-bound Request and
        /// ACTSessionManager reads therefore resolve to the page's own members.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            string strEntity;
            string EntityTable;
            System.Data.DataSet DS;
            string SaveString;

            try
            {
                // Postbacks skip all loading, so controls are not looked up or re-bound on them.
                if (!IsPostBack)
                {
                    SaveString = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "Request", new object[0], null, null, null), null, "QueryString", new object[] { "SaveString" }, null, null, null));

                    EntityTable = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "Request", new object[0], null, null, null), null, "QueryString", new object[] { "tbl" }, null, null, null));
                    // Without a table name there is no layout or entity manager to load. The
                    // method returns early, and the hidden fields stay unset.
                    if (EntityTable == null)
                    {
                        return;
                    }
                    if (EntityTable == string.Empty)
                    {
                        return;
                    }
                    // The id decides the mode further down: an existing record's Guid text, or the
                    // all-zero Guid text for a new record.
                    strEntity = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "Request", new object[0], null, null, null), null, "QueryString", new object[] { "id" }, null, null, null));
                    if (strEntity == null)
                    {
                        return;
                    }
                    if (strEntity == string.Empty)
                    {
                        return;
                    }

                    _EntityID = strEntity;
                    // Both hidden fields are written only after tbl and id have been checked to be
                    // non-empty.
                    RecordID.Value = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "Request", new object[0], null, null, null), null, "QueryString", new object[] { "id" }, null, null, null));
                    TableID.Value = Conversions.ToString(NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "Request", new object[0], null, null, null), null, "QueryString", new object[] { "tbl" }, null, null, null));

                    DS = new DataSet();
                    string layoutName = "";

                    // Layouts live under the workgroup path in a Gallanex\Toolkit subfolder, with
                    // one folder per table. For example, tbl=Orders gives
                    // <workgroup>\Gallanex\Toolkit\Orders\Web.dly.
                    string layoutFolder = ((Act.Web.Framework.Core.SessionManager)this.ACTSessionManager).Framework.SupplementalFileManager.Workgroup.Path.ToString() + "\\Gallanex\\Toolkit\\";
                    layoutName = layoutFolder + EntityTable + "\\Web.dly";

                    // Both paths are made absolute first, so a tbl value with ..\ segments that
                    // climbs out of the toolkit folder fails this prefix test. The page then stops
                    // before any layout is read or any entity is loaded. The comparison ignores
                    // case, as Windows paths do.
                    if (!Path.GetFullPath(layoutName).StartsWith(Path.GetFullPath(layoutFolder), StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }


                    // Built with this page and the checked layout path before the entity manager
                    // is fetched and before PlaceHolder1's controls are walked below.
                    WebFormLayoutSync @sync = new WebFormLayoutSync(this, layoutName, true);

                    // Initialize our Entities
                    EntityManager = CustomSubEntity.GetEntityManager((Act.Framework.ActFramework)NewLateBinding.LateGet(NewLateBinding.LateGet(sender, null, "ACTSessionManager", new object[0], null, null, null), null, "Framework", new object[0], null, null, null), EntityTable);


                    // Any id other than the exact all-zero Guid text is treated as an existing
                    // record and parsed. Text that is not a valid Guid makes new Guid throw a
                    // FormatException, which the outer catch reports in lblError.
                    if (strEntity.CompareTo("00000000-0000-0000-0000-000000000000") != 0)
                    {

                        // The lookup runs against the entity manager of the table named in tbl.
                        CurrentSubEntity = CustomSubEntity.GetCustomSubEntityByGuid(new Guid(strEntity.ToString()), EntityManager);

                        // A null result leaves every control as the layout built it, with no
                        // values, security changes or pick lists applied.
                        if (CurrentSubEntity != null)
                        {

                            // Only the direct children of PlaceHolder1 are passed here, because
                            // BindControl recurses into their descendants itself. The foreach
                            // casts each child to WebControl, so a child of another control type
                            // throws, which ends the loop and lands in the outer catch.
                            foreach (WebControl ctl in Page.FindControl("PlaceHolder1").Controls)
                            {
                                BindControl(ctl, (ACTSessionManager)NewLateBinding.LateGet(sender, null, "ACTSessionManager", new object[0], null, null, null));
                            }
                        }
                    }
                    else
                    {
                        // A new record has no entity to read from, so BindControlNew fills
                        // defaults instead of stored values. CurrentSubEntity stays null on this
                        // path.
                        foreach (WebControl ctl2 in Page.FindControl("PlaceHolder1").Controls)
                        {
                            BindControlNew(ctl2, (ACTSessionManager)NewLateBinding.LateGet(sender, null, "ACTSessionManager", new object[0], null, null, null));
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any failure during load ends up here, including a malformed Guid or a layout
                // without a PlaceHolder1 (FindControl would return null). The page still renders,
                // showing the message.
                lblError.Text = "Page_Load: " + ex.Message;
            }
        }

        /// <summary>
        /// Binds one control and then its descendants to CurrentSubEntity. Properties are located
        /// by name through TypeDescriptor, so the same code serves any control type that declares
        /// them and skips those it lacks. The steps run in a fixed order: host wiring, reading the
        /// ACTField, ACTBindable and ACTPropertyName settings, the security unlock, disabling,
        /// binding the value, and finally recursion.
        /// </summary>
        private void BindControl(System.Web.UI.WebControls.WebControl cControl, ACTSessionManager cSessionManager)
        {
            string ControlName;
            string _ACTBindable;
            string _PropertyName;
            CustomEntityFieldDescriptor oFieldDescriptor;
            object lvalue;
            string strCode;

            PickList oPickList;
            PickListItem oPickItem;

            try
            {
                // HostFramework receives the session's framework, while the host application,
                // parent entity manager, parent item and binding-source links are cleared to null.
                if ((TypeDescriptor.GetProperties(cControl)["HostFramework"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostFramework"].SetValue(cControl, cSessionManager.Framework);

                if ((TypeDescriptor.GetProperties(cControl)["HostApplication"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostApplication"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["ParentEntityManager"] != null))
                    TypeDescriptor.GetProperties(cControl)["ParentEntityManager"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["ParentEntityItem"] != null))
                    TypeDescriptor.GetProperties(cControl)["ParentEntityItem"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["EntityBindingSource"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityBindingSource"].SetValue(cControl, null);


                if ((TypeDescriptor.GetProperties(cControl)["EntityDescriptor"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityDescriptor"].SetValue(cControl, EntityDescriptor);

                // Starts empty for controls without ACTField. It can still become null if that
                // property returns null, which is why both blocks below check for null before
                // using it.
                ControlName = string.Empty;

                if ((TypeDescriptor.GetProperties(cControl)["ACTField"] != null))
                    ControlName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl));

                // The flag is carried as text ("False" or "True") and turned back into a bool by
                // Conversions.ToBoolean at each test. It defaults to not bindable when the control
                // has no ACTBindable property.
                _ACTBindable = Conversions.ToString(false);

                if ((TypeDescriptor.GetProperties(cControl)["ACTBindable"] != null))
                    _ACTBindable = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTBindable"].GetValue(cControl));

                // Text is the target property unless the control names another one through
                // ACTPropertyName.
                _PropertyName = "Text";

                if ((TypeDescriptor.GetProperties(cControl)["ACTPropertyName"] != null))
                    _PropertyName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTPropertyName"].GetValue(cControl));


                if (ControlName != null)
                {
                    // The creating, editing and managing user-name fields are never bound,
                    // whatever the control's own setting says. Upper-casing makes the match
                    // case-insensitive, so "EditUserName" is excluded too.
                    if (ControlName.ToString().ToUpper().CompareTo("CREATEUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("EDITUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("MANAGERUSERNAME") == 0)
                    {
                        _ACTBindable = Conversions.ToString(false);
                    }
                }

                if (ControlName != null)
                {
                    // The control's ACTField is looked up as a field alias on the current table. A
                    // null result means the table has no field by that alias.
                    oFieldDescriptor = CustomSubEntity.GetFieldDescriptorByAlias(ControlName, EntityManager);

                    if (oFieldDescriptor != null)
                    {
                        // Unlock step for controls with a ReadOnly property. ACTSecurity is read
                        // as a list of ids, each followed by a semicolon. If it contains the
                        // current user's contact record id plus ";", the control becomes editable;
                        // with ACTSecurity "A;B;" and a user id of B, the search for "B;" matches.
                        // Any exception in this step is caught locally, so binding carries on.
                        try
                        {
                            if ((TypeDescriptor.GetProperties(cControl)["ReadOnly"] != null))
                            {
                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "ReadOnly", new object[0], null, null, null), true, false))
                                {
                                    string acm = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString();
                                    Guid test = cSessionManager.Framework.Contacts.GetMyRecord().ID;
                                    bool cont = acm.Contains(test.ToString() + ";");
                                    if (cont)
                                    {
                                        NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);
                                    }
                                }

                                // Read again because the user check above may already have
                                // unlocked the control. Only a control that is still locked goes
                                // on to the team check.
                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "ReadOnly", new object[0], null, null, null), true, false))
                                {

                                    Team[] teams = cSessionManager.Framework.Teams.GetUsersTeams(cSessionManager.Framework.Users.GetUser(cSessionManager.Framework.Contacts.GetMyRecord().ID));

                                    // Teams are those of the user found for the current contact
                                    // record id. Every team is tested, and any team whose id plus
                                    // ";" appears in ACTSecurity makes the control editable.
                                    for (int i = 0; i < teams.Length; i++)
                                    {
                                        Team team = teams[i];
                                        bool cont2 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString().Contains(team.ID.ToString() + ";");
                                        if (cont2)
                                        {
                                            NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);
                                        }
                                    }
                                }

                            }

                        }
                        catch (System.Exception ex1)
                        {
                            string tttt2 = " ";
                        }

                        // Applies the same user-then-team unlock rules to controls that expose
                        // IsReadOnly instead of ReadOnly. A control that has both properties gets
                        // both checks.
                        try
                        {
                            if ((TypeDescriptor.GetProperties(cControl)["IsReadOnly"] != null))
                            {
                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "IsReadOnly", new object[0], null, null, null), true, false))
                                {
                                    string acm1 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString();
                                    Guid test1 = cSessionManager.Framework.Contacts.GetMyRecord().ID;
                                    bool cont3 = acm1.Contains(test1.ToString() + ";");
                                    if (cont3)
                                    {
                                        NewLateBinding.LateSetComplex(cControl, null, "IsReadOnly", new object[] { false }, null, null, false, true);
                                    }
                                }

                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "IsReadOnly", new object[0], null, null, null), true, false))
                                {

                                    Team[] teams2 = cSessionManager.Framework.Teams.GetUsersTeams(cSessionManager.Framework.Users.GetUser(cSessionManager.Framework.Contacts.GetMyRecord().ID));

                                    for (int ii = 0; ii < teams2.Length; ii++)
                                    {
                                        Team team2 = teams2[ii];
                                        bool cont4 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString().Contains(team2.ID.ToString() + ";");
                                        if (cont4)
                                        {
                                            NewLateBinding.LateSetComplex(cControl, null, "IsReadOnly", new object[] { false }, null, null, false, true);
                                        }
                                    }
                                }

                            }
                        }
                        catch (System.Exception ex22)
                        {
                            string tttt3 = " ";
                        }

                        // Runs after the unlock steps, so a field that the table marks read-only
                        // ends up disabled even when ACTSecurity names the user or a team.
                        if (oFieldDescriptor.IsReadOnly)
                        {
                            NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);
                        }

                    }
                    else
                    {
                        // A named field that the table lacks disables the control when the control
                        // is marked bindable, since there is nowhere to store its value. An empty
                        // ACTField leaves the control untouched.
                        if (ControlName.CompareTo(string.Empty) != 0)
                        {
                            if (Conversions.ToBoolean(_ACTBindable))
                            {
                                NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);

                            }
                        }
                    }

                    // All three conditions must hold: the control is bindable, has a target
                    // property name, and maps to a known field. The non-short-circuit & evaluates
                    // each of them every time.
                    if (Conversions.ToBoolean(_ACTBindable) & _PropertyName.CompareTo(string.Empty) != 0 & oFieldDescriptor != null)
                    {
                        // Read from the loaded record. It can be null for an empty field, a case
                        // the calendar and date branches handle with today's date.
                        lvalue = RuntimeHelpers.GetObjectValue(oFieldDescriptor.GetValue(CurrentSubEntity));

                        // Rich text is stored as RTF and shown as plain text. A Windows Forms
                        // RichTextBox, disposed straight after, does the conversion, and the
                        // result goes to TextASC rather than to _PropertyName.
                        if (cControl is Gallanex.Common.Classes.CustomControlsWeb.RichTextBoxGallanex)
                        {
                            using (System.Windows.Forms.RichTextBox oRichTextBox = new System.Windows.Forms.RichTextBox())
                            {
                                strCode = Gallanex.Common.Classes.RTF.ConvertRTFtoTXT(Conversions.ToString(lvalue), oRichTextBox);
                            }
                            TypeDescriptor.GetProperties(cControl)["TextASC"].SetValue(cControl, strCode);
                            // Registers the field name as a client-side expando attribute keyed by
                            // the control's id, so client script can map the rendered element back
                            // to its ACT field. The rich text, pick-list, calendar and other
                            // branches in this method each register it.
                            base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                        }
                        else
                        {
                            if (cControl is Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)
                            {
                                // The pick list is the one attached to this field descriptor in
                                // the framework's pick-list collection. Each item's value is
                                // appended in list order, and the stored value is selected
                                // afterwards.
                                oPickList = ((Act.Web.Framework.Core.SessionManager)this.ACTSessionManager).Framework.PickLists.GetPickLists()[oFieldDescriptor];

                                foreach (PickListItem oPickItem_loopVariable in oPickList.Items)
                                {
                                    oPickItem = oPickItem_loopVariable;
                                    ((Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)cControl).Items.Add(oPickItem.Value.ToString());
                                }
                                ((Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)cControl).Value = Conversions.ToString(lvalue);
                                base.Page.ClientScript.RegisterExpandoAttribute(((Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)cControl).ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));

                            }
                            else
                            {
                                // Calendar controls take the stored value as it is, or today's
                                // short date string when the field is empty, so a blank date shows
                                // as today.
                                if (cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarCombo | cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarComboGallanex | cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarMonthGallanex)
                                {
                                    if (lvalue != null)

                                        TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, RuntimeHelpers.GetObjectValue(lvalue));
                                    else
                                        TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, System.DateTime.Now.ToShortDateString());

                                    base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                                }
                                else
                                {
                                    // For other controls the field type decides the format. Date
                                    // fields are converted with Convert.ToDateTime and written as
                                    // short date strings in the server's culture, and empty ones
                                    // fall back to today. Every other type, null included, is
                                    // written unconverted into the target property.
                                    switch (oFieldDescriptor.ACTFieldType)
                                    {
                                        case FieldDataType.Date:

                                            if (lvalue != null)

                                                TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, System.Convert.ToDateTime(RuntimeHelpers.GetObjectValue(lvalue)).ToShortDateString());
                                            else
                                                TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, System.DateTime.Now.ToShortDateString());

                                            break;
                                        default:

                                            TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, RuntimeHelpers.GetObjectValue(lvalue));

                                            break;
                                    }
                                    base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                                }
                            }
                        }
                    }
                    else
                    {
                        // do not bind this one
                    }

                }

                // Children are bound after the control itself, with the same session. An exception
                // earlier in this method skips this step, leaving the whole subtree unbound.
                if (cControl.HasControls())
                {
                    foreach (WebControl ctl in cControl.Controls)
                        BindControl(ctl, cSessionManager);
                }

            }
            catch (MutableEntityMetaDataArgumentException ex)
            {
                // A metadata argument error from the entity layer leaves the control editable
                // rather than reporting an error.
                NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);

            }
            catch (System.Exception ex1)
            {
                // Any other error is shown in lblError with this method's name. The descendants of
                // the failing control are not visited.
                lblError.Text = "BindControl: " + ex1.Message;
            }

        }

        /// <summary>
        /// Prepares controls for a record that does not exist yet. Host wiring, settings, user-name
        /// exclusion, the security unlock and disabling follow BindControl step for step. Only the
        /// value step differs, because no entity value is read and CurrentSubEntity is not used.
        /// </summary>
        private void BindControlNew(System.Web.UI.WebControls.WebControl cControl, ACTSessionManager cSessionManager)
        {
            string ControlName;
            string _ACTBindable;
            string _PropertyName;
            CustomEntityFieldDescriptor oFieldDescriptor;

            PickList oPickList;
            PickListItem oPickItem;

            try
            {
                if ((TypeDescriptor.GetProperties(cControl)["HostFramework"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostFramework"].SetValue(cControl, cSessionManager.Framework);

                if ((TypeDescriptor.GetProperties(cControl)["HostApplication"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostApplication"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["ParentEntityManager"] != null))
                    TypeDescriptor.GetProperties(cControl)["ParentEntityManager"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["ParentEntityItem"] != null))
                    TypeDescriptor.GetProperties(cControl)["ParentEntityItem"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["EntityBindingSource"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityBindingSource"].SetValue(cControl, null);


                if ((TypeDescriptor.GetProperties(cControl)["EntityDescriptor"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityDescriptor"].SetValue(cControl, EntityDescriptor);

                ControlName = string.Empty;

                if ((TypeDescriptor.GetProperties(cControl)["ACTField"] != null))
                    ControlName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl));

                _ACTBindable = Conversions.ToString(false);

                if ((TypeDescriptor.GetProperties(cControl)["ACTBindable"] != null))
                    _ACTBindable = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTBindable"].GetValue(cControl));

                _PropertyName = "Text";

                if ((TypeDescriptor.GetProperties(cControl)["ACTPropertyName"] != null))
                    _PropertyName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTPropertyName"].GetValue(cControl));


                if (ControlName != null)
                {
                    if (ControlName.ToString().ToUpper().CompareTo("CREATEUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("EDITUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("MANAGERUSERNAME") == 0)
                    {
                        _ACTBindable = Conversions.ToString(false);
                    }
                }

                if (ControlName != null)
                {
                    // Field lookup is by alias on the current table, as in BindControl. It decides
                    // both whether the control is disabled and whether it receives a default.
                    oFieldDescriptor = CustomSubEntity.GetFieldDescriptorByAlias(ControlName, EntityManager);

                    if (oFieldDescriptor != null)
                    {
                        // Same unlock rules as in BindControl: a match for the current user's id,
                        // or for any of the user's team ids, each followed by ";" in ACTSecurity,
                        // makes a read-only control editable.
                        try
                        {
                            if ((TypeDescriptor.GetProperties(cControl)["ReadOnly"] != null))
                            {
                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "ReadOnly", new object[0], null, null, null), true, false))
                                {
                                    string acm = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString();
                                    Guid test = cSessionManager.Framework.Contacts.GetMyRecord().ID;
                                    bool cont = acm.Contains(test.ToString() + ";");
                                    if (cont)
                                    {
                                        NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);
                                    }
                                }

                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "ReadOnly", new object[0], null, null, null), true, false))
                                {

                                    Team[] teams = cSessionManager.Framework.Teams.GetUsersTeams(cSessionManager.Framework.Users.GetUser(cSessionManager.Framework.Contacts.GetMyRecord().ID));

                                    for (int i = 0; i < teams.Length; i++)
                                    {
                                        Team team = teams[i];
                                        bool cont2 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString().Contains(team.ID.ToString() + ";");
                                        if (cont2)
                                        {
                                            NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);
                                        }
                                    }
                                }

                            }

                        }
                        catch (System.Exception ex1)
                        {
                            string tttt2 = " ";
                        }

                        try
                        {
                            if ((TypeDescriptor.GetProperties(cControl)["IsReadOnly"] != null))
                            {
                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "IsReadOnly", new object[0], null, null, null), true, false))
                                {
                                    string acm1 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString();
                                    Guid test1 = cSessionManager.Framework.Contacts.GetMyRecord().ID;
                                    bool cont3 = acm1.Contains(test1.ToString() + ";");
                                    if (cont3)
                                    {
                                        NewLateBinding.LateSetComplex(cControl, null, "IsReadOnly", new object[] { false }, null, null, false, true);
                                    }
                                }

                                if (Operators.ConditionalCompareObjectEqual(NewLateBinding.LateGet(cControl, null, "IsReadOnly", new object[0], null, null, null), true, false))
                                {

                                    Team[] teams2 = cSessionManager.Framework.Teams.GetUsersTeams(cSessionManager.Framework.Users.GetUser(cSessionManager.Framework.Contacts.GetMyRecord().ID));

                                    for (int ii = 0; ii < teams2.Length; ii++)
                                    {
                                        Team team2 = teams2[ii];
                                        bool cont4 = NewLateBinding.LateGet(cControl, null, "ACTSecurity", new object[0], null, null, null).ToString().Contains(team2.ID.ToString() + ";");
                                        if (cont4)
                                        {
                                            NewLateBinding.LateSetComplex(cControl, null, "IsReadOnly", new object[] { false }, null, null, false, true);
                                        }
                                    }
                                }

                            }
                        }
                        catch (System.Exception ex22)
                        {
                            string tttt3 = " ";
                        }

                        // Field-level read-only still wins after the unlock, so such a control is
                        // disabled on a new record too.
                        if (oFieldDescriptor.IsReadOnly)
                        {
                            NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);
                        }

                    }
                    else
                    {
                        if (ControlName.CompareTo(string.Empty) != 0)
                        {
                            if (Conversions.ToBoolean(_ACTBindable))
                            {
                                NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);

                            }
                        }
                    }

                    if (Conversions.ToBoolean(_ACTBindable) & _PropertyName.CompareTo(string.Empty) != 0 & oFieldDescriptor != null)
                    {

                        // Rich text controls get only the client field mapping, and their text is
                        // left as the layout set it.
                        if (cControl is Gallanex.Common.Classes.CustomControlsWeb.RichTextBoxGallanex)
                        {
                            base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                        }
                        else
                        {
                            if (cControl is Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)
                            {
                                // Pick lists are filled from the field's pick list as in
                                // BindControl, but no value is selected.
                                oPickList = ((Act.Web.Framework.Core.SessionManager)this.ACTSessionManager).Framework.PickLists.GetPickLists()[oFieldDescriptor];

                                foreach (PickListItem oPickItem_loopVariable in oPickList.Items)
                                {
                                    oPickItem = oPickItem_loopVariable;
                                    ((Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)cControl).Items.Add(oPickItem.Value.ToString());
                                }
                                base.Page.ClientScript.RegisterExpandoAttribute(((Gallanex.Common.Classes.CustomControlsWeb.ComboBoxGallanex)cControl).ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));

                            }
                            else
                            {
                                if (cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarCombo | cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarComboGallanex | cControl is Gallanex.Common.Classes.CustomControlsWeb.CalendarMonthGallanex)
                                {


                                    // Calendars start at today's short date string.
                                    TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, System.DateTime.Now.ToShortDateString());

                                    base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                                }
                                else
                                {
                                    // Every other bound control is cleared by setting its target
                                    // property to null, whatever the field type.
                                    TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, null);


                                    base.Page.ClientScript.RegisterExpandoAttribute(cControl.ID, "ACTField", Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl)));
                                }
                            }
                        }
                    }
                    else
                    {
                        // do not bind this one
                    }

                }

                if (cControl.HasControls())
                {
                    // Descendants go through this same method, so every level of a new record's
                    // form gets the same defaults.
                    foreach (WebControl ctl in cControl.Controls)
                        BindControlNew(ctl, cSessionManager);
                }

            }
            catch (MutableEntityMetaDataArgumentException ex)
            {
                // As in BindControl, a metadata argument error leaves the control editable.
                NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);

            }
            catch (System.Exception ex1)
            {
                // Uses the BindControl prefix, so messages from the two binders look the same in
                // lblError.
                lblError.Text = "BindControl: " + ex1.Message;
            }

        }

        /// <summary>
        /// Binds values like BindControl but locks controls instead of unlocking them. It sets
        /// ReadOnly and IsReadOnly to true wherever those properties exist, without reading
        /// ACTSecurity. It leaves the parent entity links untouched, fills no pick lists, formats
        /// no dates and registers no client field mapping. CurrentSubEntity must be set before it
        /// runs.
        /// </summary>
        private void BindControlReadOnly(System.Web.UI.WebControls.WebControl cControl, ACTSessionManager cSessionManager)
        {
            string ControlName;
            string _ACTBindable;
            string _PropertyName;
            CustomEntityFieldDescriptor oFieldDescriptor;
            object lvalue;
            string strCode;

            try
            {
                // Only the host framework, host application, binding source and descriptor are
                // wired here. ParentEntityManager and ParentEntityItem keep whatever the layout
                // gave them.
                if ((TypeDescriptor.GetProperties(cControl)["HostFramework"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostFramework"].SetValue(cControl, cSessionManager.Framework);

                if ((TypeDescriptor.GetProperties(cControl)["HostApplication"] != null))
                    TypeDescriptor.GetProperties(cControl)["HostApplication"].SetValue(cControl, null);

                if ((TypeDescriptor.GetProperties(cControl)["EntityBindingSource"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityBindingSource"].SetValue(cControl, null);


                if ((TypeDescriptor.GetProperties(cControl)["EntityDescriptor"] != null))
                    TypeDescriptor.GetProperties(cControl)["EntityDescriptor"].SetValue(cControl, EntityDescriptor);

                ControlName = string.Empty;

                if ((TypeDescriptor.GetProperties(cControl)["ACTField"] != null))
                    ControlName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTField"].GetValue(cControl));

                _ACTBindable = Conversions.ToString(false);

                if ((TypeDescriptor.GetProperties(cControl)["ACTBindable"] != null))
                    _ACTBindable = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTBindable"].GetValue(cControl));

                _PropertyName = "Text";

                if ((TypeDescriptor.GetProperties(cControl)["ACTPropertyName"] != null))
                    _PropertyName = Conversions.ToString(TypeDescriptor.GetProperties(cControl)["ACTPropertyName"].GetValue(cControl));


                if (ControlName != null)
                {
                    // The creating, editing and managing user-name fields stay unbound here as
                    // well, matched without regard to case.
                    if (ControlName.ToString().ToUpper().CompareTo("CREATEUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("EDITUSERNAME") == 0 | ControlName.ToString().ToUpper().CompareTo("MANAGERUSERNAME") == 0)
                    {
                        _ACTBindable = Conversions.ToString(false);
                    }
                }

                if (ControlName != null)
                {
                    oFieldDescriptor = CustomSubEntity.GetFieldDescriptorByAlias(ControlName, EntityManager);

                    if (oFieldDescriptor != null)
                    {
                        try
                        {
                            // Every control that maps to a known field is locked, with no user or
                            // team check.
                            if ((TypeDescriptor.GetProperties(cControl)["ReadOnly"] != null))
                            {
                                NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { true }, null, null, false, true);
                            }

                        }
                        catch (System.Exception ex1)
                        {

                        }

                        try
                        {
                            if ((TypeDescriptor.GetProperties(cControl)["IsReadOnly"] != null))
                            {
                                NewLateBinding.LateSetComplex(cControl, null, "IsReadOnly", new object[] { true }, null, null, false, true);
                            }
                        }
                        catch (System.Exception ex22)
                        {

                        }

                        // Field-level read-only still disables the control on top of the lock.
                        if (oFieldDescriptor.IsReadOnly)
                        {
                            NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);
                        }

                    }
                    else
                    {
                        if (ControlName.CompareTo(string.Empty) != 0)
                        {
                            if (Conversions.ToBoolean(_ACTBindable))
                            {
                                NewLateBinding.LateSetComplex(cControl, null, "Enabled", new object[] { false }, null, null, false, true);

                            }
                        }
                    }

                    if (Conversions.ToBoolean(_ACTBindable) & _PropertyName.CompareTo(string.Empty) != 0 & oFieldDescriptor != null)
                    {
                        // Read from CurrentSubEntity in the same way as in BindControl.
                        lvalue = RuntimeHelpers.GetObjectValue(oFieldDescriptor.GetValue(CurrentSubEntity));

                        if (cControl is Gallanex.Common.Classes.CustomControlsWeb.RichTextBoxGallanex)
                        {
                            // RTF is converted to plain text into TextASC, as in BindControl.
                            // Every other control receives the raw value in its target property,
                            // with dates and empty values passed through unchanged.
                            strCode = Gallanex.Common.Classes.RTF.ConvertRTFtoTXT(Conversions.ToString(lvalue), new System.Windows.Forms.RichTextBox());
                            TypeDescriptor.GetProperties(cControl)["TextASC"].SetValue(cControl, strCode);
                        }
                        else
                        {
                            TypeDescriptor.GetProperties(cControl)[_PropertyName].SetValue(cControl, RuntimeHelpers.GetObjectValue(lvalue));

                        }
                    }
                    else
                    {
                        // do not bind this one
                    }

                }

                if (cControl.HasControls())
                {
                    // Descendants are locked and filled by this same method.
                    foreach (WebControl ctl in cControl.Controls)
                        BindControlReadOnly(ctl, cSessionManager);
                }

            }
            catch (MutableEntityMetaDataArgumentException ex)
            {
                // A metadata argument error sets ReadOnly back to false on this control, the
                // opposite of the lock applied above.
                NewLateBinding.LateSetComplex(cControl, null, "ReadOnly", new object[] { false }, null, null, false, true);

            }
            catch (System.Exception ex1)
            {
                // Reported under this method's own name, so its errors can be told apart from
                // those of the other two binders.
                lblError.Text = "BindControlReadOnly(): " + ex1.Message;
            }

        }

        /// <summary>
        /// Load is wired here before base.OnInit runs, so Page_Load is attached in time for the
        /// page's Load event.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {

            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Load to Page_Load is the only event wiring in this class.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
