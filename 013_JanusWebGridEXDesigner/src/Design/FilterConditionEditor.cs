/*
 * Property-grid editor that opens the PRIREREL dialog modally for a GridEXFilterCondition property. It
 * edits a clone, so the property keeps its original condition unless the dialog closes with OK.
 * The dialog receives the table of the object being edited, found by testing the instance's type
 * against several cases in turn.
 */
namespace Janus.Web.GridEX.Designer.Design
{
    using System;
    using System.Drawing.Design;
    using System.ComponentModel;
    using System.Windows.Forms;

    using Janus.Data;

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class FilterConditionEditor : UITypeEditor
    {
        public FilterConditionEditor()
        {
        }

        /// <summary>
        /// Without a context, instance and provider, the value comes back unchanged. A null value
        /// opens the dialog with no condition.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && context.Instance != null && provider != null)
            {
                PRIREREL prirerel = null;
                try
                {
                    GridEXFilterCondition condition = (GridEXFilterCondition) value;
                    if (condition != null)
                    {
                        // Working on a clone means Cancel, or an exception, leaves the property's
                        // original object untouched.
                        condition = (GridEXFilterCondition) condition.Clone();
                    }
                    prirerel = new PRIREREL();
                    prirerel.a(condition);

                    // The cases are tried in order: custom group row, group header total, stored
                    // filter, and finally IConditionOwner. An instance matching none of them fails
                    // the last cast; the failure is shown in a message box and the original value
                    // is returned.
                    GridEXCustomGroupRow row = context.Instance as GridEXCustomGroupRow;
                    if (row != null)
                    {
                        prirerel.a(row.GetTable());
                    }
                    else if (context.Instance is GridEXGroupHeaderTotal)
                    {
                        prirerel.a((context.Instance as GridEXGroupHeaderTotal).Table);
                    }
                    else
                    {
                        GridEXStoredFilter filter = context.Instance as GridEXStoredFilter;
                        if (filter != null)
                        {
                            prirerel.a(filter.Table);
                        }
                        else
                        {
                            prirerel.a((GridEXTable)(object)((IConditionOwner)context.Instance).Table);
                        }
                    }
                    prirerel.Text = context.PropertyDescriptor.Name;
                    prirerel.ShowDialog();
                    // On OK, the result is the dialog's condition, which its OK handler has
                    // already run through ConvertValues.
                    if (prirerel.DialogResult == DialogResult.OK)
                    {
                        value = prirerel.a();
                    }
                }
                catch (Exception exception1)
                {
                    MessageBox.Show(exception1.ToString());
                }
                finally
                {
                    if (prirerel != null)
                    {
                        prirerel.Dispose();
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Modal editing is offered only when a context with an instance exists. Otherwise the base
        /// style is used.
        /// </summary>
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
