	/*
	 * Runs an external scheme editor from the design surface for an edit control and records what
	 * it changed. DisplayEditor opens a designer transaction, announces the coming change, and
	 * then loads assemblies from the path GridEXDesigner reports. It hands them to the overridable
	 * OnRemoteDesignerSchemeEditor. When that returns DialogResult.OK, NotifyPropertiesChanges
	 * reports the change, the transaction commits and the design-time HTML is refreshed; in every
	 * other case the transaction is cancelled. IntegerUpDownDesigner exposes this as a verb,
	 * opening a form by reflection and passing it the control's SchemeItems.
	 */
	using	System;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.ComponentModel;
	using System.Reflection;
	using System.Web.UI;
	using System.Web.UI.Design;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using Janus.Web.GridEX;
    using System.Diagnostics;
    using System.Security.Permissions;
    using Janus.Web.GridEX.EditControls;
    using Janus.Web.Common;
    using GridEXDesigner = Janus.Web.GridEX.Design.GridEXDesigner;

    namespace Janus.Web.GridEX.EditControls.Design {
    using JNSA = Janus.Web.GridEX.Design.JNSA;
	public class EditBaseDesigner : ControlDesigner {
		// Fields
		private const int EditorScheme = 3;
		private DesignerTransaction trans;

		public EditBase Control {
			get {
				return (EditBase) this.Component;
			}
		}

        /// <summary>
        /// The base class returns -1, which never equals DialogResult.OK, so without an override
        /// nothing is treated as modified.
        /// </summary>
        protected virtual object OnRemoteDesignerSchemeEditor(Assembly assembly, Assembly winCommon, Assembly winGrid) {
            return -1;
        }
        
        protected virtual void NotifyPropertiesChanges(IComponentChangeService changeService) {
        }

        /// <summary>
        /// Disposes the dialog when it supports IDisposable; the null assignment only clears this
        /// method's own parameter.
        /// </summary>
        protected void ReleaseDesignerDialog(object dialog) {
            if (dialog != null && dialog is IDisposable) {
                ((IDisposable)dialog).Dispose();
            }
            dialog = null;
        }
        protected virtual void OnSchemeEditor(object sender, EventArgs args) {
            DisplayEditor(EditorScheme);
        }

        private void DisplayEditor(int editorType) {
            IComponentChangeService changeService = null;
            // The transaction is kept in a field so the outer finally can commit or cancel it on
            // every exit path.
            trans = null;
            bool modified = false;

            try {
                if (Control.Site != null) {
                    IDesignerHost host = (IDesignerHost)Control.Site.GetService(typeof(IDesignerHost));
                    trans = host.CreateTransaction(JNSA.d0());
                    changeService = (IComponentChangeService)Control.Site.GetService(typeof(IComponentChangeService));
                    
                    if (changeService != null) {
                        try {
                            changeService.OnComponentChanging(Control, null);
                        }
                        catch (CheckoutException ce) {
                            // A cancelled checkout ends the edit quietly; the outer finally still
                            // runs and cancels the transaction because modified is false.
                            if (ce == CheckoutException.Canceled)
                                return;
                            throw ce;
                        }
                    }
                }

                try {

                    try {
                        string remoteAssemblyStr = GridEXDesigner.GetDesignerAssembly();
                        string remoteServerPath = GridEXDesigner.GetJanusRunningPath();

                        // If either the designer assembly or the running path is empty, no editor
                        // runs, so the transaction is cancelled.
                        if (remoteAssemblyStr != String.Empty && remoteServerPath != String.Empty) {
                            Assembly winCommonAssembly = Assembly.LoadFrom(String.Format(JNSA.d13(), remoteServerPath, GridEXDesigner.JNWC_DLL));
                            Assembly winGridAssembly = Assembly.LoadFrom(String.Format(JNSA.d13(), remoteServerPath, GridEXDesigner.JNWG_DLL));

                            Assembly assembly = AppDomain.CurrentDomain.Load(GridEXHelper.GetAssemblyName(remoteAssemblyStr));
                            // Starts at -1 so a switch case that does not run leaves a result that
                            // is not OK.
                            object result = -1;

                            switch (editorType) {
                                case EditorScheme:
                                    result = this.OnRemoteDesignerSchemeEditor(assembly, winCommonAssembly, winGridAssembly);
                                    break;
                            }

                            // The boxed int from the editor is unboxed as DialogResult; only OK
                            // counts as a change.
                            if ((DialogResult)result == DialogResult.OK)
                                modified = true;
                        }
                    } catch (Exception ex)
                    {
                        // The stack trace is shown to the user, and the exception is rethrown so
                        // both finally blocks still run.
                        MessageBox.Show(JNSA.d1() + ex.StackTrace);
                        throw ex;
                    }
                } finally {
                    // Change notification runs before the outer finally commits, so listeners are
                    // told before the transaction closes.
                    if (modified && changeService != null)
                        this.NotifyPropertiesChanges(changeService);
                }
            }
            finally {
                // Commit and the HTML refresh happen together only on success; any other path,
                // including an exception, cancels.
                if (trans != null) {
                    if (modified) {
                        trans.Commit();
                        this.UpdateDesignTimeHtml();
                    }
                    else
                        trans.Cancel();
                }
            }
        }

	}

    public class IntegerUpDownDesigner : EditBaseDesigner {

        #region Public Declarations

        public IntegerUpDownDesigner()
            : base() {
        }

        #endregion

        #region Public Properties

        DesignerVerbCollection _verbs;

        /// <summary>
        /// The verb list is built on first access and reused, with a single verb that opens the
        /// scheme editor.
        /// </summary>
        public override DesignerVerbCollection Verbs {
            get {
                if (_verbs == null) {
                    _verbs = new DesignerVerbCollection();
                    _verbs.Add(new DesignerVerb(JNSA.d2(), new EventHandler(this.OnSchemeEditor)));
                }
                return _verbs;
            }
        }

        #endregion

        #region Protected Declarations

        protected override void NotifyPropertiesChanges(IComponentChangeService changeService) {
            changeService.OnComponentChanged(Control, null, null, null);
        }

        protected override object OnRemoteDesignerSchemeEditor(Assembly assembly, Assembly winCommon, Assembly winGrid) {
            object form;

            // The form type is found by name in the loaded designer assembly; its constructor
            // receives the grid, common, and both Windows assemblies in that order.
            Type remoteType = assembly.GetType(JNSA.d3());
            
            Type PolicySchemeCollectionFormType = remoteType;

            form = Activator.CreateInstance(PolicySchemeCollectionFormType, new object[] { new Assembly[] { typeof(GridEX).Assembly, typeof(Janus.Web.Common.IJanusControl).Assembly, winCommon, winGrid } });

            // REFLECTION
            MethodInfo Method = form.GetType().GetMethod(JNSA.d4());

            // The form's method is invoked with the control's SchemeItems, and its return value
            // becomes the dialog result DisplayEditor checks.
            object result = Method.Invoke(form, new object[1] {(this.Component as IntegerUpDown).SchemeItems});

            ReleaseDesignerDialog(form);

            return result;
        }

        /// <summary>
        /// Child controls are cleared only after the base HTML has been produced, so they are used
        /// for this render and not kept afterwards.
        /// </summary>
        public override string GetDesignTimeHtml() {
            string innerContents = base.GetDesignTimeHtml();
            Control.Controls.Clear();
            return innerContents;
        }

        #endregion


    }

}
