using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Janus.Windows.TimeLine;

namespace Janus.Windows.TimeLine.Design
{
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FieldEditor : UITypeEditor
    {
        private IWindowsFormsEditorService editorService = null; //get local service

        public FieldEditor()
        {
            
        }
        private void FillItems(TimeLine obj, TimeLineField field, ListBox listBox, bool nullable)
        {
            int selection = -1;
            if (obj != null)
            {
                foreach (TimeLineField fld in obj.Fields)
                {
                    listBox.Items.Add(new ObjectName(fld, "[" + fld.Index + "] " + fld.Key));
                    if (fld == field)
                        selection = (listBox.Items.Count - 1);                    
                }
            }
          
            
            if (nullable)
                listBox.Items.Add(new ObjectName(null, "(none)"));
            if(selection == -1)
            {
                if (nullable)
                    listBox.SelectedIndex = listBox.Items.Count - 1;
            }
            else
            {
                listBox.SelectedIndex = selection;
            }
            listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        }



        /// <summary>
        /// Edits the value of the specified object using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
        /// <param name="value">The numeric value.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
               
                if (editorService != null)
                {
                    bool nullable = false;
                    Janus.Windows.TimeLine.TimeLine obj = null;
                    if (context.Instance is TimeLineFormatCondition)
                    {
                        if (context.PropertyDescriptor.Name == "FilterCondition")
                            nullable = true; 
                        obj = ((TimeLineFormatCondition)context.Instance).TimeLine;
                    }
                    else if (context.Instance is TimeLineGroup)
                        obj = ((TimeLineGroup)context.Instance).TimeLine;

                    else if (context.Instance is TimeLineGroupHeaderTotal)
                        obj = ((TimeLineGroupHeaderTotal)context.Instance).TimeLine;
                    else
                        return value;
                    ListBox listBox = new ListBox();
                    listBox.MouseUp += new MouseEventHandler(listBox_MouseUp);
                    FillItems(obj, (TimeLineField)value, listBox, nullable);


                    
                    editorService.DropDownControl(listBox);

                    

                    if (listBox.SelectedIndex == -1)
                        value = null;
                    else
                    {
                        value = ((ObjectName)listBox.SelectedItem).Object;
                    }
                    listBox.Dispose();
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
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        private void listBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (editorService != null)
                editorService.CloseDropDown();
        }
        
    }
   
}
