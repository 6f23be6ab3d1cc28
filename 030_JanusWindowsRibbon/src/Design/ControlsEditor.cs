/*
 * Opens a modal OfficeFormDesignerMock dialog for a RibbonContextualTab from the property grid and
 * wraps the edit in a designer transaction. EditValue commits the transaction when the dialog
 * returns OK and cancels it otherwise, then disposes the form. It returns the value it was given,
 * so any changes are made to the tab object itself. GetEditStyle asks for the modal style only
 * when the context has an instance.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Janus.Windows.Ribbon.Design
{
	public class ControlsEditor : UITypeEditor
	{
		/// <summary>
		/// Editor service stored by each EditValue call and replaced on the next one.
		/// </summary>
		IWindowsFormsEditorService svc = null;

		// Displays the modal form 
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, 
		object value)  
		{ 
            if (context != null && context.Instance != null && provider != null)
            {
                // Gets an IWindowsFormsEditorService instance that can 
                // be used to show a form as a modal dialog box. 
                svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (svc != null)
                {
                    // The edited instance must be a RibbonContextualTab; any other instance type
                    // makes this cast throw.
                    RibbonContextualTab tab = ((RibbonContextualTab)context.Instance);
                    Janus.Windows.Ribbon.Ribbon ribbon = tab.Ribbon;
                    IDesignerHost host = (IDesignerHost)provider.GetService(typeof(IDesignerHost));
                    DesignerTransaction trans = null;
                    if (host != null)
                    {
                        trans = host.CreateTransaction("#ContextualTab");
                    }

                    OfficeFormDesignerMock f = new OfficeFormDesignerMock(tab);
                    if (svc.ShowDialog(f) == DialogResult.OK)
                    {
                        if (trans != null)
                        {
                            trans.Commit();
                        }
                    }
                    else
                    {
                        if (trans != null)
                        {
                            trans.Cancel();
                        }
                    }
                    f.Dispose();

                }
            }
            // The incoming value is returned unchanged, so the property grid receives no new
            // object.
            return value;
		} 

		// Indicates whether the UITypeEditor supports this editor,
		// and the kind of editor that is supported. 
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{ 
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
		} 
	}
}
