/*
 * Design-time support for the GridEX web control. GridEXDesigner swaps the control's DataSource
 * and DataMember for designer-side string properties, so the property grid edits a binding
 * expression, and it keeps the current layout's binding expression in step with it. It also
 * exposes template groups for template columns, preview rows and pager panels across the table
 * hierarchy, and rewrites the persisted layout markup. Smart-tag actions open an external visual
 * designer inside a designer transaction, pull the column structure from the design-time data, or
 * reset the control; each then marks the component changed so the host serializes it. A shared
 * gate holds back design-surface refreshes while that transaction is open.
 */
namespace Janus.Web.GridEX.Design {
    using System;
    using System.Collections;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.ComponentModel;
    using System.Data;
    using System.Reflection;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Windows.Forms;
    using System.Web.UI.Design.WebControls;
    using System.Web.UI.Design;
    using Janus.Web.Common;
    using Janus.Data;
    using Microsoft.Win32;

    public class GridEXDesigner : DataBoundControlDesigner {
        /// <summary>
        /// Created on first use by ActionLists and reused for every later request.
        /// </summary>
        private GridEXActionList m_actionLists;
        /// <summary>
        /// Set by OnGridEXDesigner for the span of the visual designer dialog; UpdateDesignTimeHtml
        /// drops non-forced refreshes while it exists and is not committed.
        /// </summary>
        private DesignerTransaction _designerTransaction;

        public GridEXDesigner() {
        }

        /// <summary>
        /// Forwards to the control's DataMember; the property grid reaches it through the
        /// descriptor built in PreFilterProperties.
        /// </summary>
        public string DataMember {
            get { return (string)((GridEX)this.Component).DataMember; }
            set {
                ((GridEX)this.Component).DataMember = (string)value;
                this.OnDataSourceChanged();
            }
        }

        // Soporta el Data Binding
        public string DataSource {
            // Reads the expression of the "DataSource" data binding, not the control's DataSource
            // object; with no binding the result is an empty string.
            get {
                DataBinding dataBinding1 = this.DataBindings["DataSource"];
                if (dataBinding1 != null) {
                    return dataBinding1.Expression;
                }
                return string.Empty;
            }
            set {
                // Null or empty removes the binding; otherwise an existing binding gets the new
                // expression, or a new object-typed binding is made.
                if (string.IsNullOrEmpty(value)) {
                    this.DataBindings.Remove("DataSource");
                } else {
                    DataBinding dataBinding1 = this.DataBindings["DataSource"];
                    if (dataBinding1 == null) {
                        dataBinding1 = new DataBinding("DataSource", typeof(Object), value);
                    } else {
                        dataBinding1.Expression = value;
                    }
                    this.DataBindings.Add(dataBinding1);
                }
                // The comparison ignores case, so the layout's bindingExpression is overwritten
                // only on a real difference; "ds1" against "DS1" counts as equal and is left
                // alone.
                if (Control.CurrentLayout != null && string.Compare(Control.CurrentLayout.bindingExpression, value, true) != 0) {
                    Control.CurrentLayout.bindingExpression = value;
                }
                this.OnDataSourceChanged();
                // The base designer is told that the "DataSource" binding changed only after the
                // binding collection is updated.
                this.OnBindingsCollectionChanged("DataSource");
            }
        }

        protected void OnDataSourceChanged() {
        }

        /// <summary>
        /// OnRetrieveStructure assigns this result to the control as its data.
        /// </summary>
        public object GetDataSource() {
            object o = base.GetDesignTimeDataSource();
            return o;
        }

        /// <summary>
        /// For each layout with no runtime DataSource but a named design data source, resolves that
        /// name together with the layout's DataMember through DesignTimeData; a name that does not
        /// resolve leaves the layout unchanged.
        /// </summary>
        private void ModifyDataSources() {

            IEnumerable dataSource = null;
            foreach (GridEXLayout layout in Control.Layouts) {
                if (layout.DataSource == null && layout.designDataSource != null && layout.designDataSource.Length > 0) {
                    // Try to get a DS;
                    dataSource = DesignTimeData.GetSelectedDataSource(Component, layout.designDataSource, layout.DataMember);
                    if (dataSource != null) {
                        layout.DataSource = dataSource;
                    }
                }
            }
        }

        /// <summary>
        /// After the base filter, DataSource becomes a string property on this designer, so edits
        /// pass through the binding-expression setter. It keeps every original attribute and gains
        /// a DataSourceConverter in one extra slot. DataMember is pointed at the designer's
        /// forwarding property and gains a DataMemberConverter. Both entries are expected in the
        /// dictionary.
        /// </summary>
        protected override void PreFilterProperties(IDictionary properties) {
            base.PreFilterProperties(properties);

            // Convert the DataSource property into a string property
            PropertyDescriptor dataSourceProperty = (PropertyDescriptor)properties["DataSource"];

            // Copy the attributes from the original property into an array.
            System.ComponentModel.AttributeCollection attributes = dataSourceProperty.Attributes;
            Attribute[] attributesArray = new Attribute[attributes.Count + 1];
            attributes.CopyTo(attributesArray, 0);
            // Add a TypeConverter attribute that specifies that the DataSource property has String values.
            attributesArray[attributes.Count] = new TypeConverterAttribute(typeof(System.Web.UI.Design.DataSourceConverter));

            // Re-create the property with all same information but with the new attributes.
            dataSourceProperty = TypeDescriptor.CreateProperty(this.GetType(), "DataSource", typeof(string), attributesArray);
            properties["DataSource"] = dataSourceProperty;

            // Convert the DataMember property into a string property
            dataSourceProperty = (PropertyDescriptor)properties["DataMember"];
            dataSourceProperty = TypeDescriptor.CreateProperty(this.GetType(), dataSourceProperty, new TypeConverterAttribute(typeof(System.Web.UI.Design.DataMemberConverter)));
            properties["DataMember"] = dataSourceProperty;
        }

        /// <summary>
        /// Every refresh passes this gate. It runs when forced, when no designer transaction has
        /// been created, or once that transaction is committed; while the visual designer's
        /// transaction is open, non-forced refreshes are dropped.
        /// </summary>
        public void UpdateDesignTimeHtml(Boolean force) {
            if (force || _designerTransaction == null || _designerTransaction.Committed) {
                base.UpdateDesignTimeHtml();
            }
        }

        /// <summary>
        /// Sends the standard refresh through the transaction gate.
        /// </summary>
        public override void UpdateDesignTimeHtml() {
            UpdateDesignTimeHtml(false);
        }

        protected override void DataBind(BaseDataBoundControl dataBoundControl) {
            base.DataBind(dataBoundControl);
        }

        /// <summary>
        /// After the base renders the preview markup, the control's Controls collection is emptied,
        /// so child controls built for rendering do not stay on the component.
        /// </summary>
        public override string GetDesignTimeHtml() {
            string s = base.GetDesignTimeHtml();
            Control.Controls.Clear();
            return s;
        }

        public override void Initialize(IComponent component) {
            // Any component that is not a GridEX is rejected before base initialization.
            // TemplateEditing is then turned on so the groups from TemplateGroups can be edited.
            if (!(component as GridEX != null)) {
                throw new ArgumentException(
                    "Wrong Component Type, so only can associate to Janus.Web.GridEX.GridEX control.",
                    "Click Here to buy Licence or send mail to support@vendor.example");
            }
            base.Initialize(component);
            this.SetViewFlags(ViewFlags.TemplateEditing, true);
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lets the control be resized on the design surface.
        /// </summary>
        public override bool AllowResize {
            get { return true; }
        }

        /// <summary>
        /// Typed view of the component. It throws InvalidOperationException for a non-GridEX, a
        /// case Initialize already rules out.
        /// </summary>
        public GridEX Control {
            get {
                if (this.Component as GridEX != null) {
                    return (GridEX)this.Component;
                } else {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Post-processes persisted markup per layout. An empty pair written exactly as
        /// "&lt;LytK&gt;", CRLF, "&lt;/LytK&gt;" is removed when the layout has no design data
        /// source. Otherwise it is replaced by the same pair wrapping a DataSource element with a
        /// CollectionDataSource parameter; for example, key 2 with a design data source turns
        /// "&lt;Lyt2&gt;\r\n&lt;/Lyt2&gt;" into that filled pair. Pairs with any other content do
        /// not match.
        /// </summary>
        public override string GetPersistenceContent() {
            string html = base.GetPersistenceContent();
            if (html != null) {
                string search = string.Empty;
                string replace = string.Empty;
                foreach (GridEXLayout layout in Control.Layouts) {
                    if (string.IsNullOrEmpty(layout.DesignDataSource)) {
                        html = html.Replace("<Lyt" + layout.Key + ">\r\n</Lyt" + layout.Key + ">", string.Empty);
                    } else {
                        search = string.Format("<Lyt{0}>\r\n</Lyt{0}>", layout.Key);
                        if (!string.IsNullOrEmpty(layout.DesignDataSource)) {
                            replace = string.Format("<Lyt{0}>\r\n<DataSource><asp:Parameter Name=\"CollectionDataSource\" DefaultValue=NULL /></DataSource>\r\n</Lyt{0}>", layout.Key);
                        } else
                            replace = string.Empty;
                        html = html.Replace(search, replace);
                    }

                }
            }
            return html;
        }

        /// <summary>
        /// Builds a new collection on each call, with the base lists first and the single cached
        /// GridEXActionList appended last.
        /// </summary>
        public override DesignerActionListCollection ActionLists {
            get {
                DesignerActionListCollection actionLists = new DesignerActionListCollection();
                actionLists.AddRange(base.ActionLists);
                if (this.m_actionLists == null) {
                    this.m_actionLists = new GridEXActionList(this);
                }

                // Add the control-specific action list 
                //    to the end of the list.
                actionLists.Add(this.m_actionLists);
                return actionLists;
            }
        }


        /// <summary>
        /// Depth-first walk of the table hierarchy. Each table gets one group named by its
        /// hierarchy path. The group holds a PreviewRow template when PreviewRow is on, plus one
        /// definition per template-type column. Empty groups are dropped, but child tables are
        /// still visited, so a plain root with a templated child yields only the child's group.
        /// </summary>
        private void CollectTemplates(GridEXTable table, TemplateGroupCollection coll) {
            TemplateGroup group = new TemplateGroup(DesignerUtility.GetHierarchyTabPath(Control, table));

            TemplateDefinition definition;

            if (table.PreviewRow) {
                definition = new TemplateDefinition(this, String.Format("Table {0} PreviewRow", DesignerUtility.GetHierarchyTabPath(Control, table)), table, "PreviewRow");
                group.AddTemplateDefinition(definition);
            }

            foreach (GridEXColumn g in table.Columns) {
                if (g.ColumnType == ColumnType.Template) {
                    definition = new TemplateDefinition(this, String.Format("Table {0} Column", DesignerUtility.GetHierarchyTabPath(Control, g)), g, "Column");
                    group.AddTemplateDefinition(definition);
                }
            }

            if (group.Templates.Length > 0)
                coll.Add(group);
            foreach (GridEXTable t in table.ChildTables) {
                CollectTemplates(t, coll);
            }
        }

        /// <summary>
        /// Starts from the base groups, adds the table groups, then adds one group named by the
        /// control ID for pager templates.
        /// </summary>
        public override TemplateGroupCollection TemplateGroups {
            get {
                TemplateGroupCollection coll =  base.TemplateGroups;

                if (Control.RootTable != null) {
                    CollectTemplates(Control.RootTable, coll);
                }

                TemplateDefinition definition = null;
                TemplateGroup panelGroup = new TemplateGroup(Control.ID);

                // Only template panels and page-selector slider panels get definitions, and other
                // panel kinds are skipped. Each name carries the panel's index in its list; a
                // template panel third in the top list becomes "TemplatePanel Top such 2".
                foreach (GridEXPageNavigatorPanel panel in Control.PageNavigatorSettings.TopPageNavigatorPanels) {
                    if (panel is GridEXPageNavigatorTemplatePanel) {
                        definition = new TemplateDefinition(this, String.Format("TemplatePanel Top such {0}", panel.PageNavigatorSettings.TopPageNavigatorPanels.IndexOf(panel)), panel as GridEXPageNavigatorTemplatePanel, "TemplatePanel");
                        panelGroup.AddTemplateDefinition(definition);
                    } else if (panel is GridEXPageNavigatorPageSelectorSliderPanel) {
                        definition = new TemplateDefinition(this, String.Format("PageSelectorSliderPanel Top such {0}", panel.PageNavigatorSettings.TopPageNavigatorPanels.IndexOf(panel)), panel as GridEXPageNavigatorPageSelectorSliderPanel, "PageSelectorSliderPanel");
                        panelGroup.AddTemplateDefinition(definition);
                    }
                }

                foreach (GridEXPageNavigatorPanel panel in Control.PageNavigatorSettings.BottomPageNavigatorPanels) {
                    if (panel is GridEXPageNavigatorTemplatePanel) {
                        definition = new TemplateDefinition(this, String.Format("TemplatePanel Bottom such {0}", panel.PageNavigatorSettings.BottomPageNavigatorPanels.IndexOf(panel)), panel as GridEXPageNavigatorTemplatePanel, "TemplatePanel");
                        panelGroup.AddTemplateDefinition(definition);
                    } else if (panel is GridEXPageNavigatorPageSelectorSliderPanel) {
                        definition = new TemplateDefinition(this, String.Format("PageSelectorSliderPanel Bottom such {0}", panel.PageNavigatorSettings.BottomPageNavigatorPanels.IndexOf(panel)), panel as GridEXPageNavigatorPageSelectorSliderPanel, "PageSelectorSliderPanel");
                        panelGroup.AddTemplateDefinition(definition);
                    }
                }
                                
                // This definition is added unconditionally, so the pager group is never empty and
                // is always returned.
                definition = new TemplateDefinition(this, "PageNavigatorHolder", Control.PageNavigatorSettings, "PageNavigatorHolder");
                panelGroup.AddTemplateDefinition(definition);
                coll.Add(panelGroup);
                return coll;
            }
        }

        /// <summary>
        /// Opens the product-specific licence subkey under HKEY_LOCAL_MACHINE, falling back to a
        /// second location, and returns its PATH value. The result is empty when neither key
        /// exists.
        /// </summary>
        internal static string GetLicensePath() {
            string result = string.Empty;
            string result2 = string.Empty;
            RegistryKey registryKey = null;
            result = string.Format("SOFTWARE\\Janus\\Licence\\{0}", GridEX.GetProductType());
            registryKey = Registry.LocalMachine.OpenSubKey(result);
            if (registryKey == null) {
                registryKey = Registry.LocalMachine.OpenSubKey(string.Format("SOFTWARE\\Microsoft.NETCompactFramework\\v3.9.0.0\\Global\\Janus\\Janus\\Licence\\{0}", GridEX.GetProductType()));
            }
            if (registryKey != null) {
                result2 = (string)registryKey.GetValue("PATH");
            }
            return result2;
        }
        // at the beginning we load just the Design Dll, but to run it, then, Web.GridEX.dll need to execute it
        internal static string fileDesign = "Janus.Web.GridEX.Designer.dll";
        internal static string fileGridEXAssembly = "Janus.Web.GridEX.Design.v9.dll";
        internal static string fileGridEXAssemblyWeb = "Janus.Web.GridEX.v9.dll";

        // The file names of the Windows assemblies the remote designers load beside the designer assembly.
        internal const string JNWC_DLL = "Janus.Windows.Common.dll";
        internal const string JNWG_DLL = "Janus.Windows.GridEX.dll";

        // The designer assembly: its file in the suite's folder read from the registry; empty when the suite is not
        // installed.
        internal static string GetDesignerAssembly() {
            string path = GetJanusRunningPath();
            return path.Length == 0 ? string.Empty : string.Format(@"{0}\{1}", path, fileDesign);
        }

        /// <summary>
        /// Cuts the licence PATH at the first "\bin". The match ignores case, but the cut is taken
        /// from the original text, so "C:\Suite\Bin\x.dll" gives "C:\Suite". An empty licence path
        /// yields an empty string.
        /// </summary>
        internal static string GetJanusRunningPath() {
            // first we get the Janus path from registry, and get the path with correct Version and Path
            string SubValue = GetLicensePath();

            if (SubValue.Length != 0) {
                // And we prepare to return the Path
                int n = SubValue.ToLower().IndexOf("\\bin");
                return SubValue.Substring(0, n);
            } else {
                return string.Empty;
            }
        }

        private void MarkAsModified() {
            this.MarkAsModified(false);
        }

        /// <summary>
        /// Raises a whole-component change with no member and no old or new value, so the host
        /// marks the document dirty; passing true first flags the control's layouts as changed.
        /// </summary>
        private void MarkAsModified(Boolean controlChanged) {
            if (controlChanged) {
                Control.MarkLayoutsChanged();
                this.RaiseComponentChanged(null, null, null);
            } else {
                this.RaiseComponentChanged(null, null, null);
            }
        }

        private void ResetChangeNotificator(IComponentChangeService iccs) {
            // reset the change notificator so that the designer prompts
            // to save our changes, of any
            string saveDataMemberProperty = Control.DataMember;
            iccs.OnComponentChanged(Control, null, null, null);
            // If DataMember is empty after the change notification but was set before it, the old
            // value is written back through the designer property, which also runs
            // OnDataSourceChanged.
            if (Control.DataMember.Length == 0 && saveDataMemberProperty.Length > 0) {
                // Fix After CommitTransacction research for DataMember bug
                this.DataMember = saveDataMemberProperty;
            }
        }

        /// <summary>
        /// Scans loaded assemblies whose full name contains "Janus.Net4.XXFramework". For each, it
        /// invokes the static GetFormWindow of that assembly's JNSAK+JNSAO type and returns the
        /// first assembly whose resulting Type comes from assemblyLoaded, or null when none
        /// matches.
        /// </summary>
        private Assembly CheckAssemblyLoaded(Assembly assemblyLoaded) {
            foreach (Assembly curAssembly in AppDomain.CurrentDomain.GetAssemblies()) {
                if (curAssembly.FullName.IndexOf("Janus.Net4.XXFramework") >= 0) {
                    Type t = curAssembly.GetType("Janus.Web.GridEX.Design.JNSAK+JNSAO");
                    Type result = (Type)t.GetMethod("GetFormWindow").Invoke(null, null);
                    if (result.Assembly == assemblyLoaded) {
                        return curAssembly;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// This is the method that will show the Visual Designer of Janus.Web.GridEX control
        /// </summary>
        public void OnGridEXDesigner() {
            IComponentChangeService iccs = null;

            // Cleared first so the refresh gate reflects only this run's transaction.
            _designerTransaction = null;

            bool didComplete = false;

            try {
                //  Signal this control is about to change so the designer knows to serialize it
                if (Control.Site != null) {
                    IDesignerHost d = (IDesignerHost)Control.Site.GetService(typeof(IDesignerHost));
                    // Every edit made by the external designer falls inside this transaction. The
                    // outer finally commits it on OK and cancels it otherwise, including early
                    // returns and exceptions.
                    _designerTransaction = d.CreateTransaction("EX Designer Transaction");

                    iccs = (IComponentChangeService)Control.Site.GetService(typeof(IComponentChangeService));
                    if (iccs != null) {

                        try {
                            iccs.OnComponentChanging(Control, null);
                        } catch (CheckoutException ce) {
                            // A cancelled checkout returns at once, and the outer finally still
                            // cancels the transaction.
                            if (ce == CheckoutException.Canceled) {
                                return;
                            }
                            throw ce;
                        }
                    }
                }

                try {
                    // Load and run the Designer
                    string pathPart = GetJanusRunningPath();
                    string versionPart = GetLicensePath();

                    // Without both a suite path and a licence path nothing is shown, didComplete
                    // stays false and the transaction is cancelled.
                    if (pathPart != "" && versionPart != "") {
                        Assembly assemblyDesignerGridEX = Assembly.LoadFrom(string.Format(@"{0}\{1}", pathPart, fileDesign));
                        Assembly assemblyGridEXWeb = Assembly.LoadFrom(string.Format(@"{0}\{1}", pathPart, fileGridEXAssemblyWeb));
                        // The third assembly is loaded by a name that DesignerUtility derives from
                        // the licence path. Its JNSAK+JNSAO type is then built with one array
                        // holding the control, common and data assemblies plus the two file-loaded
                        // ones.
                        Assembly designerAssembly = AppDomain.CurrentDomain.Load(DesignerUtility.GetDesignerAssemblyName(versionPart));
                        Type type = designerAssembly.GetType("Janus.Web.GridEX.Design.JNSAK+JNSAO");

                        object obj;
                        Object[] parameters = new Object[1];
                        parameters[0] = new Assembly[] {
                            typeof(GridEX).Assembly, 
                            typeof(IJanusControl).Assembly, 
                            typeof(JanusTableBase).Assembly, 
                            assemblyDesignerGridEX, 
                            assemblyGridEXWeb
                        };
                        obj = Activator.CreateInstance(type, parameters);

                        MethodInfo m = obj.GetType().GetMethod("ShowDesignerCopy");

                        Object[] r = new Object[] {
                            Control,
                            this
                        };

                        // ShowDesignerCopy gets the live control and this designer, and its result
                        // is cast to DialogResult; only OK counts as completion.
                        Object rt = m.Invoke(obj, r);

                        if ((DialogResult)rt == DialogResult.OK) {
                            didComplete = true;
                        }

                        if (obj is IDisposable) {
                            ((IDisposable)obj).Dispose();
                        }
                    }
                } catch (Exception ex) {
                    throw ex;
                } finally {
                    // Reset the DataMember propery if the new DataMember is not a valid choice
                    if (didComplete && iccs != null) {
                        // Runs before the outer finally commits, so the layout update and the
                        // change notification fall inside the transaction.
                        if (Control.CurrentLayout != null) {
                            Control.CurrentLayout.Update();
                        } 
                        ResetChangeNotificator(iccs);
                    }
                }
            } finally {
                if (_designerTransaction != null) {
                    if (didComplete) {
                        // Commit must precede the refresh, because UpdateDesignTimeHtml only
                        // renders once the transaction reports Committed.
                        _designerTransaction.Commit();
                        UpdateDesignTimeHtml();
                    } else {
                        _designerTransaction.Cancel();
                    }
                }
            }
        }

        /// <summary>
        /// Confirmation is asked only when a root table already exists. Any schema is handed to the
        /// control before RetrieveStructure; afterwards, columns of primary-key or read-only fields
        /// become NoEdit and read-only. One key field sets DataKeyMember, while several are
        /// appended to CompositeDataKeyMembers, so key fields Id and Line give two entries. Errors
        /// in either schema step are ignored.
        /// </summary>
        public void OnRetrieveStructure() {
            if (Control.RootTable != null &&
            MessageBox.Show("Retrieving a structure will change your Janus.Web.GridEX indentity. You will lose all changes to standart Properties and Collection as Columns, FilterEditorFields and Layouts." +
            "\n\n Are you sure that you want to retrieve the structure?", "Janus.Web.GridEX", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                return;
            }

            Control.DataSource = GetDataSource();
            //Try to obtain a DataSourceViewSchema
            try {
                DesignerDataSourceView designerView = this.DesignerView;
                if (designerView != null) {
                    IDataSourceViewSchema schema = designerView.Schema;
                    if (schema != null) {
                        Control.dSchema = schema;
                    }
                }
            } catch { }
            Control.RetrieveStructure();
            try {
                DesignerDataSourceView designerView = this.DesignerView;
                if (designerView != null) {
                    IDataSourceViewSchema schema = designerView.Schema;
                    if (schema != null) {
                        ArrayList keys = null;
                        IDataSourceFieldSchema[] fields = schema.GetFields();
                        foreach (IDataSourceFieldSchema field in fields) {
                            if (field.PrimaryKey || field.IsReadOnly) {
                                GridEXColumn col = Control.RootTable.Columns[field.Name];
                                if (col != null) {
                                    col.EditType = EditType.NoEdit;
                                    col.ReadOnly = true;
                                }
                                if (field.PrimaryKey) {
                                    if (keys == null)
                                        keys = new ArrayList();
                                    keys.Add(field.Name);
                                }
                            }
                        }
                        if (keys != null) {
                            if (keys.Count == 1) {
                                Control.RootTable.DataKeyMember = (string)keys[0];
                            } else {
                                for (int i = 0; i < keys.Count; i++) {
                                    string s = (string)keys[i];
                                    Control.RootTable.CompositeDataKeyMembers.Add(new GridEXDataKeyMember(s));
                                }
                            }
                        }
                    }
                }
            } catch { }
            this.MarkAsModified(true);
        }

        /// <summary>
        /// Same confirmation and data assignment, but it switches the control to hierarchical mode
        /// and retrieves child tables too, without the schema and key steps.
        /// </summary>
        public void OnRetrieveHierarchicalStructure() {
            if (Control.RootTable != null &&
                MessageBox.Show("Retrieving a structure will change your Janus.Web.GridEX indentity. You will lose all changes to standart Properties and Collection as Columns, FilterEditorFields and Layouts." +
                "\n\n Are you sure that you want to retrieve the structure?", "Janus.Web.GridEX", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No) {
                return;
            }

            Control.DataSource = GetDataSource();
            Control.Hierarchical = true;
            Control.RetrieveStructure(true);
            this.MarkAsModified(true);
        }

        public void OnAbout() {
            AboutForm f = new AboutForm();
            f.ShowAbout(Control);
        }

        /// <summary>
        /// After confirmation, resets the control and clears the binding through the designer's
        /// DataSource setter, where null counts as empty. It then forces a refresh past the
        /// transaction gate.
        /// </summary>
        public void OnResetDefaults() {
            if (MessageBox.Show("Are you sure that you want to reset Janus.Web.GridEX control?", "Janus.Web.GridEX",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                == DialogResult.Yes) {
                Control.Reset();
                this.DataSource = null;
                this.MarkAsModified();
                this.UpdateDesignTimeHtml(true);
            }
            return;
        }
    }
}
