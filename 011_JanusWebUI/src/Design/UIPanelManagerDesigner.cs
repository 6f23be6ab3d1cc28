/*
 * A control designer for UIPanelManager that offers smart tags, template editing, an about action,
 * a visual editor and an add-panel wizard. Template groups are built by walking the root panel and
 * its nested groups. Both editors follow the same steps: open a designer transaction, announce the
 * change, load an editor assembly found through the registry, and call it by reflection. The
 * changed event is then raised and the transaction committed only if the editor reports success;
 * otherwise the transaction is cancelled. Design-time HTML is built from the root panel, and
 * afterwards the manager's child controls are cleared.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Reflection;
using Microsoft.Win32;

using Janus.Web.Common;
using Janus.Web.UI.Dock;
using System.Web.UI.Design;
using Janus.Web.UI.Internal;

namespace Janus.Web.UI.Design
{
    /// <summary>
    /// UIPanelManagerDesigner class.
    /// </summary>
    public class UIPanelManagerDesigner : ControlDesigner
    {
        /// <summary>
        /// Smart tag support variable.
        /// </summary>
        private UIPanelActionList _actionLists;

        /// <summary>
        /// Shared by OnDesigner and OnAddPanelWizard. It is assigned only when the control has a
        /// site and is never reset to null, so each finally block acts on the last transaction that
        /// was created.
        /// </summary>
        private DesignerTransaction _designerTransaction;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UIPanelManagerDesigner()
        {
        }

        /// <summary>
        /// Returns the component as a UIPanelManager.
        /// </summary>
        private UIPanelManager Manager
        {
            // A direct cast that does not check the type. It cannot fail after Initialize, because
            // Initialize accepts only a UIPanelManager.
            get { return (UIPanelManager) Component; }
        }

        /// <summary>
        /// Control property.
        /// </summary>
        public UIPanelManager Control
        {
            get
            {
                // Unlike Manager, this property checks the type and throws
                // InvalidOperationException when the component is not a UIPanelManager.
                if (Component is UIPanelManager)
                {
                    return (UIPanelManager) Component;
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Adds ActionLists smart tag support.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection actionsCollection;

                actionsCollection = new DesignerActionListCollection();
                // The base smart-tag lists come first and the panel list is appended last. The
                // panel list is created on the first read and reused on every later read.
                actionsCollection.AddRange(base.ActionLists);

                if (_actionLists == null)
                {
                    _actionLists = new UIPanelActionList(this);
                }

                actionsCollection.Add(_actionLists);
                
                return actionsCollection;
            }
        }

        /// <inheritdoc/>
        public override Boolean AllowResize 
        {
            get { return true; }
        }


        /// <summary>
        /// Enables new design time functionality by overriding the 
        /// TemplateGroups member.
        /// </summary>
        public override TemplateGroupCollection TemplateGroups
        {
            get
            {
                // Template groups for the panels are appended to the same collection that the base
                // class returns.
                TemplateGroupCollection collection = base.TemplateGroups;

                if (Manager.RootPanel != null)
                {
                    AddTemplates(Manager.RootPanel, collection);
                }

                return collection;
            }
        }

        /// <summary>
        /// Collects template groups depth-first. A UIPanel gets one group named after its Key,
        /// which holds a PanelContainer template when the inner container uses a template and a
        /// Caption template when the caption is shown by template. A UIPanelGroup gets a group
        /// holding only the Caption template, and then its child panels are visited. Groups with no
        /// templates are not added. Other UIPanelBase types add nothing and are not descended into.
        /// </summary>
        private void AddTemplates(UIPanelBase panel, TemplateGroupCollection parent)
        {
            if (panel == null)
            {
                return;
            }

            if (panel is UIPanel)
            {
                UIPanel p = (UIPanel) panel;

                // Create and initialize the template group.
                TemplateGroup group = new TemplateGroup(string.Format(@"Panel {0} templates", p.Key));
                // Each definition binds the designer to the named ITemplate property of this
                // panel, so editing the template writes into that property.
                if (p.InnerContainerType == InnerContainerType.UseTemplate)
                {
                    // Create and initialize the template definition.
                    TemplateDefinition pcTemplateDef = new TemplateDefinition(this, @"PanelContainer", panel, @"InnerContainerTemplate");

                    // Add the template definition to the template group.
                    group.AddTemplateDefinition(pcTemplateDef);
                }

                if (p.CaptionDisplayMode == PanelCaptionDisplayMode.Template)
                {
                    // Create and initialize the template definition. 
                    TemplateDefinition captionTemplateDef = new TemplateDefinition(this, @"Caption", panel, @"ContainerCaptionTemplate");
                    group.AddTemplateDefinition(captionTemplateDef);
                }

                // A panel with neither mode set to template ends up with zero templates, so no
                // empty group is listed.
                if (group.Templates.Length > 0)
                {
                    parent.Add(group);
                }
            }
            else if (panel is UIPanelGroup)
            {
                UIPanelGroup g = (UIPanelGroup) panel;

                // Create and initialize the template group.
                TemplateGroup group = new TemplateGroup(string.Format(@"Panel {0} templates", g.Key));
                if (g.CaptionDisplayMode == PanelCaptionDisplayMode.Template)
                {
                    // Create and initialize the template definition. 
                    TemplateDefinition captionTemplateDef = new TemplateDefinition(this, @"Caption", panel, @"ContainerCaptionTemplate");
                    group.AddTemplateDefinition(captionTemplateDef);
                }

                // Add the template definition to the template group.
                if (group.Templates.Length > 0)
                {
                    parent.Add(group);
                }

                // Child groups are added to the same flat collection as their parent, not nested
                // under it.
                foreach (UIPanelBase p in g.Panels)
                {
                    AddTemplates(p, parent);
                }

            }
        }


        public void OnAbout()
        {
            new UIAboutDialog().ShowDialog(Component);
        }

        /// <summary>
        /// Entry point for visual designer.
        /// </summary>
        public void OnDesigner()
        {
            // Stays false unless the editor returns OK. Both finally blocks use it to decide
            // between committing and cancelling.
            Boolean committed = false;
            try
            {
                IComponentChangeService changeService = null;
                // Without a site, no transaction is created and no change events are raised, but
                // the editor is still shown.
                if (Control.Site != null)
                {
                    IDesignerHost host = (IDesignerHost) Control.Site.GetService(typeof (IDesignerHost));
                    _designerTransaction = host.CreateTransaction(@"Visually edit the UIPanelManager control.");
                    changeService = (IComponentChangeService) Control.Site.GetService(typeof (IComponentChangeService));
                    if (changeService != null)
                    {
                        try
                        {
                            // Announces the change before the edit starts. If the checkout is
                            // cancelled, the method returns, and the outer finally cancels the
                            // transaction because committed is still false.
                            changeService.OnComponentChanging(Control, null);
                        }
                        catch (CheckoutException coEx)
                        {
                            if (coEx == CheckoutException.Canceled)
                            {
                                return;
                            }
                            else
                            {
                                throw coEx;
                            }
                        }
                    }
                }

                try
                {
                    string wapench = GetWapench();
                    // When neither registry key exists, the result is empty, no editor is shown
                    // and the transaction is cancelled.
                    if (wapench != string.Empty)
                    {
                        // The editor type is looked up by name in an assembly loaded at run time.
                        // If the type is missing, t is null and CreateInstance throws
                        // ArgumentNullException, which ends in the message box.
                        Assembly a = AppDomain.CurrentDomain.Load(Utility.ReadFile(wapench));
                        Type t = a.GetType(@"Janus.Web.UI.Dock.UIPanelManagerEditorDialog");
                        // The editor is built with the control's assembly and the assembly that
                        // defines IJanusControl. ShowWizard receives the control and this
                        // designer, and its result is unboxed as a DialogResult.
                        object edTmp = Activator.CreateInstance(t, new object[] { new Assembly[] { typeof(UIPanelManager).Assembly, typeof(IJanusControl).Assembly } });
                        object res = edTmp.GetType().GetMethod(@"ShowWizard").Invoke(edTmp, new object[] { Control, this });
                        if ((DialogResult) res == DialogResult.OK)
                        {
                            committed = true;
                        }
                        // The editor is disposed only when it implements IDisposable.
                        if (edTmp is IDisposable)
                        {
                            ((IDisposable) edTmp).Dispose();
                        }
                        edTmp = null;
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // The change event is raised only when the edit was accepted and a change
                    // service exists. CurrentLayout.Update runs before the event.
                    if (committed && changeService != null)
                    {
                        if (Control.CurrentLayout != null)
                        {
                            Control.CurrentLayout.Update();
                        }
                        CommitChanges(changeService);
                    }
                }
            }
            catch (Exception ex2)
            {
                // Any failure, including one rethrown from the inner block, is shown in a message
                // box instead of reaching the host.
                MessageBox.Show(ex2.ToString(), @"Janus.Web.UI Visual Designer");
            }
            finally
            {
                // Commit also refreshes the design-time HTML. Cancel rolls back whatever the
                // transaction recorded.
                if (_designerTransaction != null)
                {
                    if (committed)
                    {
                        _designerTransaction.Commit();
                        UpdateDesignTimeHtml();
                    }
                    else
                    {
                        _designerTransaction.Cancel();
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same steps as OnDesigner, with three differences: the editor is
        /// UIPanelManagerQuickPanelEditor created with no arguments, ShowPanelWizard receives the
        /// manager, and success means it returned a non-null panel.
        /// </summary>
        public void OnAddPanelWizard()
        {
            Boolean committed = false;
            try
            {
                IComponentChangeService changeService = null;
                if (Control.Site != null)
                {
                    IDesignerHost host = (IDesignerHost) Control.Site.GetService(typeof (IDesignerHost));
                    _designerTransaction = host.CreateTransaction(@"Visually edit the UIPanelManager control.");
                    changeService = (IComponentChangeService) Control.Site.GetService(typeof (IComponentChangeService));
                    if (changeService != null)
                    {
                        try
                        {
                            changeService.OnComponentChanging(Control, null);
                        }
                        catch (CheckoutException coEx)
                        {
                            if (coEx == CheckoutException.Canceled)
                            {
                                return;
                            }
                            else
                            {
                                throw coEx;
                            }
                        }
                    }
                }

                try
                {
                    string wapench = GetWapench();
                    if (wapench != string.Empty)
                    {
                        Assembly a = AppDomain.CurrentDomain.Load(Utility.ReadFile(wapench));
                        Type t = a.GetType(@"Janus.Web.UI.Dock.UIPanelManagerQuickPanelEditor");
                        object edTmp = Activator.CreateInstance(t, new object[] { });
                        UIPanelBase res = (UIPanelBase) edTmp.GetType().GetMethod(@"ShowPanelWizard").Invoke(edTmp, new object[] { Manager });
                        if (res != null)
                        {
                            committed = true;
                        }
                        if (edTmp is IDisposable)
                        {
                            ((IDisposable) edTmp).Dispose();
                        }
                        edTmp = null;
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (committed && changeService != null)
                    {
                        if (Control.CurrentLayout != null)
                        {
                            Control.CurrentLayout.Update();
                        }
                        CommitChanges(changeService);
                    }
                }
            }
            catch (Exception ex2)
            {
                MessageBox.Show(ex2.ToString(), @"Janus.Web.UI UIPanel Wizard");
            }
            finally
            {
                if (_designerTransaction != null)
                {
                    if (committed)
                    {
                        _designerTransaction.Commit();
                        UpdateDesignTimeHtml();
                    }
                    else
                    {
                        _designerTransaction.Cancel();
                    }
                }
            }
        }
        /// <summary>
        /// Raises the changed event with no member and no old or new values, which marks the whole
        /// control as changed.
        /// </summary>
        private void CommitChanges(IComponentChangeService c)
        {
            c.OnComponentChanged(Control, null, null, null);
        }

        /// <summary>
        /// Reads the License value from a PrivateAssemblies key under HKLM, with the last path
        /// segment supplied by UIPanelManager.GetDesignerAssemblyName(). If that key is missing, it tries the same path
        /// under Wow6432Node. It returns an empty string when neither key exists, and null when a
        /// key exists without the value.
        /// </summary>
        internal static string GetWapench()
        {
            String wapench = String.Empty;
            String crum = String.Empty;
            // Get the key that holds the licensing info for VS
            String strKey = String.Format(@"SOFTWARE\Microsoft\VisualStudio\8.0\Common7\IDE\PrivateAssemblies\{0}", UIPanelManager.GetDesignerAssemblyName());

            RegistryKey rk = Registry.LocalMachine.OpenSubKey(strKey);
            if (rk == null)
            {
                rk = Registry.LocalMachine.OpenSubKey(String.Format((@"SOFTWARE\Wow6432Node\Microsoft\VisualStudio\8.0\Common7\IDE\PrivateAssemblies\{0}"), UIPanelManager.GetDesignerAssemblyName()));
            }

            if (rk != null)
            {
                // Get the license key from the registry
                crum = (String) rk.GetValue(@"License");
            }
            return crum;
        }
        private void ReEvaluateSitePath()
        {
            // Raises the changed notification with no member and no old or new values.
            RaiseComponentChanged(null, null, null);
        }

        /// <summary>
        /// Initialize method.
        /// </summary>
        /// <param name="component"></param>
        public override void Initialize(IComponent component)
        {
            // Rejecting any other component here is what lets Manager cast without a check.
            if (!(component is UIPanelManager))
            {
                throw new ArgumentException("Component must be a UIPanelManager.", "component");
            }

            base.Initialize(component);
            // Turns on template editing, so the host offers the groups that TemplateGroups
            // returns.
            this.SetViewFlags (ViewFlags.TemplateEditing, true);

        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose (disposing);
        }

        /// <summary>
        /// Returns the HTML necessary to represent this control at design time.
        /// </summary>
        /// <returns>The design time HTML.</returns>
        protected override string GetEmptyDesignTimeHtml()
        {
            // Shown by GetDesignTimeHtml whenever RootPanel is null.
            const string displayText = @"Your Janus.Web.UI.UIPanelManager is connected but UIPanelManager.RootPanel has not been set. " +
                @"It is strongly recommended that a UIPanel is set to be the root panel of your UIPanelManager. " +
                @"To address this, launch the Janus.Web.UI UIPanel collection editor and set the root panel of the UIPanelManager.";

            return CreatePlaceHolderDesignTimeHtml(displayText);
        }

        /// <summary>
        /// Returns the HTML necessary to represent an error condition at design time.
        /// </summary>
        /// <param name="ex">An exception.</param>
        /// <returns>The error design time HTML.</returns>
        protected override string GetErrorDesignTimeHtml(Exception ex)
        {
            // Only the exception message appears in the placeholder; the stack trace is not shown.
            return CreatePlaceHolderDesignTimeHtml(ex.Message);
        }

        
        /// <summary>
        /// Entry point.
        /// </summary>
        /// <returns>String containing the design time HTML.</returns>
        public override string GetDesignTimeHtml()
		{
            string result = string.Empty; 

            // With no root panel, the placeholder is returned and base rendering is skipped
            // entirely.
            if (Manager.RootPanel == null)
            {
                result = GetEmptyDesignTimeHtml();
            }
            else
            {
                // Manager.EnsureDesignerChildControls and then Manager.EnsureDesignerStyles run, in this order, before the base class renders
                // the control.
                Manager.EnsureDesignerChildControls();

                Manager.EnsureDesignerStyles();
                result = base.GetDesignTimeHtml();
            }

            // Runs on both branches after the HTML is captured, so the manager holds no child
            // controls after each design-time render.
            Control.Controls.Clear();
            return result;
		}
    }
}
