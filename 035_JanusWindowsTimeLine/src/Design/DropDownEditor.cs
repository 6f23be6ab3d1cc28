using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

namespace Janus.Windows.TimeLine.Design
{
    public class DropDownEditor : System.Drawing.Design.UITypeEditor
    {
        private IWindowsFormsEditorService self;

        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {            
            if (context != null && context.Instance != null && provider != null)
            {
                this.self = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.self != null)
                {                    
                    DropDownDesigner designer = new DropDownDesigner();                   
                    designer.Calendar = ((TimeLine)context.Instance).DropDownCalendar;
                    this.self.ShowDialog(designer);                   
                    designer.Dispose();
                    IComponentChangeService service = (IComponentChangeService)provider.GetService(typeof(IComponentChangeService));
                    if (service != null)
                    {
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(this)["Value"];
                        service.OnComponentChanging(context.Instance, descriptor);
                        service.OnComponentChanged(context.Instance, descriptor, null, ((TimeLine)context.Instance).DropDownCalendar);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <returns>
        /// A <see cref="T:System.Drawing.Design.UITypeEditorEditStyle">UITypeEditorStyle</see> value that indicates the style of editor used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"></see> method. If the <see cref="T:System.Drawing.Design.UITypeEditor">UITypeEditor</see> does not support this method, then <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> will return <see cref="F:System.Drawing.Design.UITypeEditorEditStyle.None"></see>.
        /// </returns>
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }
}
