/*
 * Supplies a property-grid drop-down that lets a designer pick a Control for a
 * ContainerControlCommand. EditValue gets the editor service from the host and fills a ListBox
 * with a "(None)" entry. It then adds the named controls found under the form or parent that hosts
 * the command's ribbon, status strip or context menu, and shows the list as a drop-down. A
 * mouse-up in the list closes the drop-down through the stored service. The selected entry's
 * control, or null for "(None)", becomes the new value.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.Ribbon.Design
{
    /// <summary>
    /// This class implements a drop-down or pop-up editor for a <see cref="Control"/> property.
    /// </summary>
    [
    Browsable(false),
    EditorBrowsable(EditorBrowsableState.Advanced)]
    public class ControlEditor : UITypeEditor
    {
        /// <summary>
        /// Set by EditValue and read by the MouseUp handler, so a click in the list can close the
        /// drop-down; it holds the service from the latest edit.
        /// </summary>
        private IWindowsFormsEditorService edSvc;

        /// <summary>
        /// Class constructor
        /// </summary>
        public ControlEditor()
        { }

        /// <summary>
        /// Walks currContainer depth-first. Each named control is added as a DictionaryEntry of
        /// name and control, then searched in turn. Unnamed controls are skipped together with
        /// everything beneath them. The control passed as ribbonsContainer (the Ribbon itself, when
        /// called from AddControls) is skipped with its whole subtree; when it is null, nothing is
        /// excluded.
        /// </summary>
        private void AddNonEmptyControl(Control source, Control currContainer, ListBox list, Control ribbonsContainer)
        {
            foreach (Control ctrl in currContainer.Controls)
            {
                if (ctrl != ribbonsContainer)
                {
                    string ctrlName = ctrl.Name;
                    if (ctrlName != null && ctrlName.Length > 0)
                    {
                        list.Items.Add(new DictionaryEntry(ctrlName, ctrl));
                        if (source == ctrl)
                        {
                            // The entry just added is the last item, so Count - 1 is its index;
                            // e.g. after "(None)" and two controls, Count becomes 4 when source is
                            // added, giving index 3.
                            list.SelectedIndex = list.Items.Count - 1;
                        }
                        AddNonEmptyControl(source, ctrl, list, ribbonsContainer);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the root to search from. That is the ribbon's parent, else the status strip's
        /// form (or its parent when it is not on a form), else the top form of a ribbon context
        /// menu's source control. With no root, the list holds only "(None)" and nothing is
        /// preselected.
        /// </summary>
        private void AddControls(ContainerControlCommand contrCommand, ListBox comp)
        {
            comp.Items.Add(new DictionaryEntry("(None)", null));

            Control ribbonsContainer = null;
            if (contrCommand.Ribbon != null)
            {
                ribbonsContainer = contrCommand.Ribbon.Parent;
            }
            else if (contrCommand.RibbonStatusStrip != null)
            {
                ribbonsContainer = contrCommand.RibbonStatusStrip.FindForm();
                if (ribbonsContainer == null)
                    ribbonsContainer = contrCommand.RibbonStatusStrip.Parent;
            }
            else if (contrCommand.CommandsOwner != null && contrCommand.CommandsOwner.parent is RibbonContextMenu)
            {
                Control ctl = ((RibbonContextMenu)contrCommand.CommandsOwner.parent).SourceControl;
                Form form = RibbonUtilities.GetTopForm(ctl);
                ribbonsContainer = form;
            }

            if (ribbonsContainer != null)
            {
                AddNonEmptyControl(contrCommand.Control, ribbonsContainer, comp, contrCommand.Ribbon);

                // A null Control selects "(None)". A control not found in the tree but named is
                // appended and selected, so the current value still shows. An unnamed, unfound
                // control leaves the list with no selection.
                if (contrCommand.Control == null)
                {
                    comp.SelectedIndex = 0;
                }
                else if (comp.SelectedItem == null)
                {
                    string ctrlName = contrCommand.Control.Name;
                    if (ctrlName != null && ctrlName.Length > 0)
                    {
                        comp.Items.Add(new DictionaryEntry(ctrlName, contrCommand.Control));
                        comp.SelectedIndex = comp.Items.Count - 1;
                    }
                }
            }
            comp.BorderStyle = BorderStyle.None;
        }

        /// <summary>
        /// Launches the UI editor for the given object and property. 
        /// </summary>
        /// <param name="context">A <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <param name="provider">A <see cref="IServiceProvider"/> component.</param>
        /// <param name="value">The <see cref="Control"/> object to edit.</param>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, an instance or a provider, no drop-down is shown and the value
            // comes back unchanged.
            if (context != null && context.Instance != null && provider != null)
            {
                this.edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (this.edSvc != null)
                {
                    ListBox lb = new ListBox();
                    // DictionaryEntry exposes Key and Value properties, so the list displays names
                    // while each entry carries its control.
                    lb.DisplayMember = "Key";
                    lb.ValueMember = "Value";
                    lb.MouseUp += new MouseEventHandler(this.MouseUp);

                    if (context.Instance is ContainerControlCommand)
                    {
                        ContainerControlCommand cont = (ContainerControlCommand)context.Instance;
                        AddControls(cont, lb);
                    }
                    else
                    {
                        // Only ContainerControlCommand instances are supported; any other instance
                        // type throws instead of opening the drop-down.
                        throw new InvalidOperationException();
                    }

                    // DropDownControl blocks until the drop-down closes, whether through the
                    // MouseUp handler or by the host.
                    edSvc.DropDownControl(lb);
                    // With no selection the incoming value is kept; choosing "(None)" yields null,
                    // which clears the property.
                    if (lb.SelectedItem != null)
                    {
                        value = ((DictionaryEntry)lb.SelectedItem).Value;
                    }
                    // A new ListBox is built on every edit, so the handler is detached and the
                    // list disposed here.
                    lb.MouseUp -= new MouseEventHandler(this.MouseUp);
                    lb.Dispose();
                }
            }
            return value;
        }

        /// <summary>
        /// Gets the editor style used by <see cref="EditValue(ITypeDescriptorContext,IServiceProvider,object)"/>.
        /// </summary>
        /// <param name="context">The <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
        /// <returns><see cref="UITypeEditorEditStyle.DropDown"/>.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The drop-down style is offered only when there is an instance to fill the list from;
            // otherwise the base UITypeEditor style, None, applies.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        /// <summary>
        /// Any mouse-up in the list closes the drop-down, so a single click both picks an entry and
        /// commits it.
        /// </summary>
        private void MouseUp(object sender, MouseEventArgs e)
        {
            if (this.edSvc != null)
            {
                this.edSvc.CloseDropDown();
            }
        }
    }
}
