/*
 * Supplies a design-time drop-down editor that lets a user pick a data member for a
 * CheckedComboBox from a tree of the data source's lists. EditValue fetches the Windows Forms
 * editor service and stores it in a field. It fills a DataMemberTreeView from the source and
 * member pair that matches the edited property, then blocks in DropDownControl until the tree's
 * closed event makes OnDropDownClosed close the drop-down. The member chosen in the tree then
 * becomes the new value.
 */
namespace Janus.Windows.GridEX.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using Janus.Windows.GridEX.Internal;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class DataMemberUIEditor : UITypeEditor
    {
        /// <summary>
        /// Set by each EditValue call and read by OnDropDownClosed, which needs the same service to
        /// close the drop-down that EditValue opened.
        /// </summary>
        private IWindowsFormsEditorService editorService;

        public DataMemberUIEditor()
        {
        }

        public override bool IsDropDownResizable
        {
            get
            {
                return true;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context != null) 
                && (context.Instance != null) 
                && (provider != null))
            {
                this.editorService = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.editorService != null)
                {
                    DataMemberTreeView dropDown = new DataMemberTreeView();
                    dropDown.Width = 200;
                    dropDown.SetListsOnly(true);
                    dropDown.SetContainer(context.Container);
                    // Only a CheckedComboBox instance gets the tree. For any other instance, or
                    // for a property whose name matches neither fixed name, the value comes back
                    // unchanged and no drop-down opens.
                    if (context.Instance is Janus.Windows.GridEX.EditControls.CheckedComboBox)
                    {
                        Janus.Windows.GridEX.EditControls.CheckedComboBox comboBox = (Janus.Windows.GridEX.EditControls.CheckedComboBox) context.Instance;
                        // Property names are compared ignoring case, so the tree starts from the
                        // source and member pair that belongs to the property being edited.
                        if (string.Compare(context.PropertyDescriptor.Name, global::a.ciu("ᒭᓛᓘᓙᒭᓘᓠᓗᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"), true) == 0)
                        {
                            dropDown.SetDataSource(comboBox.DropDownDataSource);
                            dropDown.SetDataMember(comboBox.DropDownDataMember);
                        }
                        else if (string.Compare(context.PropertyDescriptor.Name, global::a.ciu("ᒿᓊᓕᓞᓎᓜᒭᓊᓝᓊᒶᓎᓖᓋᓎᓛ"), true) == 0)
                        {
                            dropDown.SetDataSource(comboBox.ValuesDataSource);
                            dropDown.SetDataMember(comboBox.ValuesDataMember);
                        }
                        else
                        {
                            return value;
                        }
                    }
                    else
                    {
                        return value;
                    }
                    // The closed handler must be hooked before DropDownControl, because that call
                    // does not return until the drop-down is closed. The value read afterwards is
                    // whatever member the tree holds at that moment.
                    dropDown.AddClosedHandler(new EventHandler(this.OnDropDownClosed));
                    this.editorService.DropDownControl((Control) dropDown);
                    value = dropDown.GetDataMember();
                }
            }
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) 
                && (context.Instance != null))
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        private void OnDropDownClosed(object sender, EventArgs e)
        {
            if (this.editorService != null)
            {
                this.editorService.CloseDropDown();
            }
        }
    }
}
