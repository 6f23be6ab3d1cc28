/*
 * Lets a designer edit a UITab's pages in a modal TabEditorWindow, wrapped in a designer
 * transaction. The dialog's changes are committed on OK and cancelled otherwise. GetEditStyle
 * reports the modal style whenever there is an instance, and EditValue shows the dialog through
 * the editor service. EditValue returns the incoming value unchanged on every path.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;

namespace Janus.Windows.UI.Design
{
	public class TabPagesEditor : System.Drawing.Design.UITypeEditor 
    {
        /// <summary>
        /// Fetched from the provider on each EditValue call and used only within that call.
        /// </summary>
        IWindowsFormsEditorService editorService = null;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context == null || context.Instance == null || provider == null)
            {
                return value;
            }

            this.editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));

            if (this.editorService == null)
            {
                return value;
            }

            IDesignerHost designHost = (IDesignerHost) provider.GetService(typeof(IDesignerHost));
            DesignerTransaction transaction = null;

            if (designHost != null)
            {
                // Opened before the dialog so that all edits made inside it form one unit that can
                // be undone.
                transaction = designHost.CreateTransaction("JNStribEdit");
            }
            // The edited instance must be a UITab, since any other type fails this cast.
            TabEditorWindow form = new TabEditorWindow((UITab)context.Instance);
            
            if (this.editorService.ShowDialog(form) == DialogResult.OK)
            {
                if (transaction != null)
                {
                    transaction.Commit();
                }
            }
            else
            {
                if (transaction != null)
                {
                    transaction.Cancel();
                }
            }
            form.Dispose();
            return value;
        }

        
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context == null || context.Instance == null)
            {
                // Without an instance, this falls back to the base editor style.
                return base.GetEditStyle (context);
            }

            return UITypeEditorEditStyle.Modal;
        }

    }
}
