/*
 * Registers custom-table tabs and navigation-bar links in an Act! web session, choosing which ones
 * by the current user's entry in an XML settings file under the workgroup's supplemental files
 * folder. Init reads Users.Admin.XML, finds the row whose UserID matches the logged-in contact,
 * and branches on its AppMode number, which maps to WebApplicationMode. Designer mode, or a
 * missing Users.Admin.XML, exposes every custom sub-entity except two reserved names. Other modes
 * read a per-user XML file named after the contact ID and expose only the tables and views it
 * enables. ByPassed mode, or no matching user row, registers nothing.
 */
using System;
using Act.Framework.CustomEntities;
using Act.Web.Framework;
using Act.Web.Framework.Core;
using Act.Web.Framework.Core.Layouts;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;
using System.IO;
using System.Xml;

namespace Gallanex.Web.Toolkit
{
    /// <summary>
    /// Act! web plugin whose only work happens in Init. Every tab and nav item is added as a
    /// delegate, so names and URLs are built when the framework calls them, not here.
    /// </summary>
    public class WebToolkitPlugin : IWebPlugin
    {
        /// <summary>
        /// Must run before the framework builds the layout tabs and nav bar, since it only queues
        /// providers on session.LayoutTabs and session.NavBar. Each call adds a new set, so running
        /// it twice on one session gives duplicate tabs.
        /// </summary>
        public void Init(ACTSessionManager session)
        {
            {
                string xmlFile = "";
                // Both this file and the per-user role file sit in the same Gallanex\Impact\Users
                // folder of the workgroup path. The path is joined with backslashes, so it assumes
                // a Windows file system.
                xmlFile = session.Framework.SupplementalFileManager.Workgroup.Path.ToString() + "\\Gallanex\\Impact\\Users\\" + "Users.Admin.XML";
                if (File.Exists(xmlFile))
                {
                    DataSet xmldoc = new DataSet();
                    // DTD processing is prohibited and no resolver is set, so the file cannot pull
                    // in external entities or documents. ReadXml then infers a schema in which
                    // each repeated element becomes a row and its children become string columns.
                    using (XmlReader reader = XmlReader.Create(xmlFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                        xmldoc.ReadXml(reader);
                    // Only the first inferred table is read. The file has to yield at least one
                    // table, or Tables[0] throws. Each row also needs UserID and AppMode columns,
                    // or the indexer throws.
                    foreach (DataRow userDetails in xmldoc.Tables[0].Rows)
                    {
                        // Matching is by string form on both sides. A row whose UserID text
                        // differs in case or format from CurrentContactID.ToString() is not
                        // matched. If no row matches, the loop ends and nothing is registered.
                        if (userDetails["UserID"].ToString() == session.CurrentContactID.ToString())
                        {
                            // AppMode arrives as text and is converted with the Visual Basic
                            // converter. For example, "0" becomes 0.0 and equals ByPassed, so Init
                            // returns with no tabs or links added. Non-numeric text throws
                            // InvalidCastException.
                            if (Conversions.ToDouble(userDetails["AppMode"]) == (int)WebApplicationMode.ByPassed)
                            {
                                return;
                            }
                            // Designer mode ("2") skips the role file and shows every table. This
                            // branch does not break out of the row loop, so a later row with the
                            // same UserID is also processed.
                            if (Conversions.ToDouble(userDetails["AppMode"]) == (int)WebApplicationMode.Designer)
                            {
                                // Every custom sub-entity known to the framework is considered,
                                // filtered only by the two reserved names below.
                                foreach (CustomEntityDescriptor customEnt in session.Framework.CustomEntities.GetCustomSubEntities())
                                {
                                    // These two entities are never exposed as tabs or links in any
                                    // branch. The comparison is case-sensitive here, unlike the
                                    // role-file match further down.
                                    if (customEnt.Name != "GALLANEX_RELATION" && customEnt.Name != "TOOLKITEXTENDED_ACTV")
                                    {
                                        // ParentEntity is a flag set, so one entity can get
                                        // several tabs. For example, an entity whose parents are
                                        // PERSON and GROUP passes this test and the GROUP test,
                                        // and so appears on both the contact and group detail
                                        // views.
                                        if ((customEnt.ParentEntity & TableEntityParentEntity.PERSON) == TableEntityParentEntity.PERSON)
                                            session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.PersonTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                            {
                                                tabName = customEnt.DisplayName;
                                                // The tab URL is relative to the application path
                                                // and passes the table name with type=Single. The
                                                // list-view link below passes type=All instead, for
                                                // the same page.
                                                tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                                return true;
                                            }));

                                        if ((customEnt.ParentEntity & TableEntityParentEntity.ORGANIZATION) == TableEntityParentEntity.ORGANIZATION)
                                            session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OrganizationTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                            {
                                                tabName = customEnt.DisplayName;
                                                tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                                return true;
                                            }));

                                        if ((customEnt.ParentEntity & TableEntityParentEntity.GROUP) == TableEntityParentEntity.GROUP)
                                            session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.GroupTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                            {
                                                tabName = customEnt.DisplayName;
                                                tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                                return true;
                                            }));

                                        if ((customEnt.ParentEntity & TableEntityParentEntity.OPPORTUNITY) == TableEntityParentEntity.OPPORTUNITY)
                                            session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OpportunityTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                            {
                                                tabName = customEnt.DisplayName;
                                                tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                                return true;
                                            }));



                                        // One nav-bar link per table, added regardless of parent
                                        // flags. It is still added when an entity matches none of
                                        // the four tab types.
                                        session.NavBar.AddCustomNavBarItemProvider(new CustomNavBarItemProvider(delegate (ACTSessionManager ACTsession, out string id, out string action, out string cssclass, out string imgUrl, out string width, out string height, out string caption)
                                        {
                                            // Prefixing the table name gives each link a distinct
                                            // element id, as long as custom entity names are
                                            // unique.
                                            id = "GallanexNav" + customEnt.Name;
                                            // The action is client-side script text. The URL is
                                            // wrapped in escaped double quotes as a string
                                            // argument to SaveAndNavigate. This delegate uses the
                                            // captured outer session's AppPath, while the tab
                                            // delegates use the session they are handed.
                                            action = "SaveAndNavigate(\"" + session.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=All\")";
                                            cssclass = null;
                                            // All links share one 16 by 16 icon from the
                                            // GallanexImages folder under the application path.
                                            imgUrl = session.AppPath + "GallanexImages/icon.png";
                                            width = "16";
                                            height = "16";
                                            caption = customEnt.DisplayName;
                                            return true;
                                        }));
                                    }
                                }
                            }
                            else
                            {
                                // Reached for any AppMode other than 0 or 2, including Runtime (1)
                                // and unlisted numbers. The user's visible tables come from a
                                // second file named after the contact ID, for example "<contact
                                // id>.xml".
                                string roleFile = "";
                                roleFile = session.Framework.SupplementalFileManager.Workgroup.Path.ToString() + "\\Gallanex\\Impact\\Users\\" + session.CurrentContactID.ToString() + ".xml";
                                // Without a role file, break leaves the user-row loop, so this
                                // user gets no tabs or links at all.
                                if (!File.Exists(roleFile))
                                    break;
                                DataSet xmldoc1 = new DataSet();
                                // The role file is read with the same restricted reader settings
                                // as the admin file.
                                using (XmlReader reader = XmlReader.Create(roleFile, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                                    xmldoc1.ReadXml(reader);
                                // The outer loop runs over entities and the inner loop over role
                                // rows. As a result, tabs are registered in the framework's entity
                                // order, not in the order of the role file.
                                foreach (CustomEntityDescriptor customEnt1 in session.Framework.CustomEntities.GetCustomSubEntities())
                                {
                                    if (customEnt1.Name != "GALLANEX_RELATION" && customEnt1.Name != "TOOLKITEXTENDED_ACTV")
                                    {
                                        // Role rows need ViewCustomTableName plus the five boolean
                                        // columns read below, or the indexer throws on a matching
                                        // row.
                                        foreach (DataRow customTabsDetails in xmldoc1.Tables[0].Rows)
                                        {
                                            // Both names are upper-cased, so "Projects" in the
                                            // file matches an entity named "PROJECTS".
                                            if (customTabsDetails["ViewCustomTableName"].ToString().ToUpper() == customEnt1.Name.ToString().ToUpper())
                                            {
                                                // Each detail flag is converted with
                                                // Conversions.ToBoolean and adds one tab on the
                                                // matching view. Unlike Designer mode, the entity's
                                                // own ParentEntity flags are not consulted here, so
                                                // the role file alone decides where tabs appear.
                                                if (Conversions.ToBoolean(customTabsDetails["ContactDetails"]) == true)
                                                    session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.PersonTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                                    {
                                                        tabName = customEnt1.DisplayName;
                                                        tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt1.Name + "&type=Single";
                                                        return true;
                                                    }));

                                                if (Conversions.ToBoolean(customTabsDetails["CompanyDetails"]) == true)
                                                    session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OrganizationTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                                    {
                                                        tabName = customEnt1.DisplayName;
                                                        tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt1.Name + "&type=Single";
                                                        return true;
                                                    }));

                                                if (Conversions.ToBoolean(customTabsDetails["GroupDetails"]) == true)
                                                    session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.GroupTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                                    {
                                                        tabName = customEnt1.DisplayName;
                                                        tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt1.Name + "&type=Single";
                                                        return true;
                                                    }));

                                                if (Conversions.ToBoolean(customTabsDetails["OppDetails"]) == true)
                                                    session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OpportunityTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                                    {
                                                        tabName = customEnt1.DisplayName;
                                                        tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt1.Name + "&type=Single";
                                                        return true;
                                                    }));

                                                // ListView controls the nav-bar link for this table.
                                                // It is independent of the four detail-tab flags.
                                                if (Conversions.ToBoolean(customTabsDetails["ListView"]) == true)
                                                    session.NavBar.AddCustomNavBarItemProvider(new CustomNavBarItemProvider(delegate (ACTSessionManager ACTsession, out string id, out string action, out string cssclass, out string imgUrl, out string width, out string height, out string caption)
                                                    {
                                                        // The id, action, icon and size mirror the
                                                        // Designer-mode link, with customEnt1 captured per
                                                        // pass in the same way.
                                                        id = "GallanexNav" + customEnt1.Name;
                                                        action = "SaveAndNavigate(\"" + session.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt1.Name + "&type=All\")";
                                                        cssclass = null;
                                                        imgUrl = session.AppPath + "GallanexImages/icon.png";
                                                        width = "16";
                                                        height = "16";
                                                        caption = customEnt1.DisplayName;
                                                        return true;
                                                    }));
                                                // Only the first role row naming this table is used.
                                                // Later rows for the same table are ignored.
                                                break;
                                            }
                                        }
                                    }
                                }
                                // Stops scanning Users.Admin.XML after the first matching user
                                // whose mode uses a role file, so later rows for that user have no
                                // effect.
                                break;
                            }

                        }
                    }
                }
                else
                {
                    // With no Users.Admin.XML present, every user gets the same full set as
                    // Designer mode, built by the same steps.
                    foreach (CustomEntityDescriptor customEnt in session.Framework.CustomEntities.GetCustomSubEntities())
                    {
                        if (customEnt.Name != "GALLANEX_RELATION" && customEnt.Name != "TOOLKITEXTENDED_ACTV")
                        {
                            // One entity can again yield up to four tabs, one for each of its
                            // parent flags.
                            if ((customEnt.ParentEntity & TableEntityParentEntity.PERSON) == TableEntityParentEntity.PERSON)
                                session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.PersonTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                {
                                    tabName = customEnt.DisplayName;
                                    tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                    return true;
                                }));

                            if ((customEnt.ParentEntity & TableEntityParentEntity.ORGANIZATION) == TableEntityParentEntity.ORGANIZATION)
                                session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OrganizationTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                {
                                    tabName = customEnt.DisplayName;
                                    tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                    return true;
                                }));

                            if ((customEnt.ParentEntity & TableEntityParentEntity.GROUP) == TableEntityParentEntity.GROUP)
                                session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.GroupTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                {
                                    tabName = customEnt.DisplayName;
                                    tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                    return true;
                                }));

                            if ((customEnt.ParentEntity & TableEntityParentEntity.OPPORTUNITY) == TableEntityParentEntity.OPPORTUNITY)
                                session.LayoutTabs.AddCustomTabProvider(Act.Web.Framework.Core.Layouts.LayoutType.OpportunityTabsLayoutControl, new CustomTabProvider(delegate (ACTSessionManager ACTsession, ref string tabName, ref string tabURL)
                                {
                                    tabName = customEnt.DisplayName;
                                    tabURL = ACTsession.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=Single";
                                    return true;
                                }));
                            // As in Designer mode, a list link is added for every non-reserved
                            // entity, whatever its parent flags are.
                            session.NavBar.AddCustomNavBarItemProvider(new CustomNavBarItemProvider(delegate (ACTSessionManager ACTsession, out string id, out string action, out string cssclass, out string imgUrl, out string width, out string height, out string caption)
                            {
                                id = "GallanexNav" + customEnt.Name;
                                action = "SaveAndNavigate(\"" + session.AppPath + "Plugins/GallanexCustomTableTab.aspx?tbl=" + customEnt.Name + "&type=All\")";
                                cssclass = null;
                                imgUrl = session.AppPath + "GallanexImages/icon.png";
                                width = "16";
                                height = "16";
                                caption = customEnt.DisplayName;
                                return true;
                            }));
                        }
                    }
                }

            }

        }
        /// <summary>
        /// The numeric values are what the AppMode column holds in Users.Admin.XML. The code
        /// compares them after converting both sides to numbers.
        /// </summary>
        public enum WebApplicationMode
        {
            /// <summary>
            /// Users in this mode get no custom tabs or links from this plugin.
            /// </summary>
            ByPassed = 0,
            /// <summary>
            /// Init has no case of its own for Runtime. It falls into the role-file branch along
            /// with any other value besides 0 and 2.
            /// </summary>
            Runtime = 1,
            /// <summary>
            /// Designer users see every non-reserved custom table, as when no admin file exists.
            /// </summary>
            Designer = 2
        }
    }
}
