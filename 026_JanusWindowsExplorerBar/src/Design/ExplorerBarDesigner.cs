/*
 * Lets the designer surface edit an ExplorerBar. It adds two verbs: one opens the group editor
 * dialog and the other shows an about box. It also filters mouse messages so the bar's scroll bar
 * and group headers respond at design time. Changes made through the dialog, or by toggling a
 * group, are reported to the component change service against the Groups property, so the designer
 * marks the form as modified.
 */
namespace Janus.Windows.ExplorerBar.Design
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms.Design;

    public class ExplorerBarDesigner : ParentControlDesigner
    {
        public ExplorerBarDesigner()
        {
        }

        public override void Initialize(IComponent component)
        {
            // Base initialization runs first; it attaches the designer to the component that
            // Control returns below.
            base.Initialize(component);
            this.EnableDragDrop(true);
            DrawGrid = false;
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // A new verb array is built on each read, so the verbs carry no state between
                // reads.
                DesignerVerb[] verbs = new DesignerVerb[]{
                    new DesignerVerb( "Editar estructura de grupos..." , new EventHandler( this.EditGroups )),
                    new DesignerVerb( "Mostrar barra de identidad", new EventHandler(ShowIdentity))
                };
                return new DesignerVerbCollection( verbs);
            }
        }

        private void EditGroups(object sender, EventArgs e)
        {
            try
            {
                // The dialog works directly on the bar. On OK the change is reported; on any other
                // result nothing is reported. Any exception, including one from the dialog, is
                // shown as text in a message box rather than reaching the designer host.
                using (GroupsDesigner dlg = new GroupsDesigner())
                {
                    dlg.ExplorerBar = (ExplorerBar) Control;
                    dlg.ShowDialog();
                    if (dlg.DialogResult == DialogResult.OK)
                    {
                        RaiseComponentChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

       
        private void RaiseComponentChanged()
        {
            // Old and new values are passed as null, so listeners learn only that Groups changed,
            // not how. If the site offers no change service, nothing is reported.
            PropertyDescriptor prop = TypeDescriptor.GetProperties(Control)["Groups"];
            IComponentChangeService srv = Control.Site.GetService(typeof (IComponentChangeService)) as IComponentChangeService;
            if (srv != null)
            {
                srv.OnComponentChanged(Control, prop, null, null);
            }
        }
        private void ShowIdentity(object sender, EventArgs e)
        {
            new AboutBoxDialog().Show((ExplorerBar)Control);
        }

        public override bool CanParent(Control control)
        {          
            // Only the exact container type is accepted here; any other control, subclasses
            // included, falls to the base rule.
            if (control.GetType() == typeof (ExplorerBarContainerControl))
            {
                return true;
            }
            return base.CanParent (control);
        }


        protected override void WndProc(ref Message msg)
        {
   
            Point cursor;
            ExplorerBar bar;
            ExplorerBarGroup group;
            switch (msg.Msg)
            {
                // A press inside the scroll bar goes to the control's own window procedure instead
                // of the designer, which would otherwise handle it as selecting or dragging.
                case 0x201: // WM_LBUTTONDOWN
                    bar = (ExplorerBar)Control;
                    cursor = bar.PointToClient(Cursor.Position);
                    Rectangle rect1 = bar.scrollBar.Bounds;
                    if (rect1.Contains(cursor))
                    {
                        DefWndProc(ref msg);
                        return;
                    }
                    break;
                case 0x202: // WM_LBUTTONUP

                    bar = (ExplorerBar)Control;
                    cursor = Cursor.Position;
                    cursor = bar.PointToClient(cursor);
                    // The scroll bar's hot state is updated at the release point before any hit
                    // test.
                    bar.scrollBar.UpdateHotAt(cursor);
                    Rectangle rect = bar.scrollBar.Bounds;
                    // A release inside the scroll bar that ends a press (pressedArea other than
                    // -1) goes to the control so it can finish the press. A release outside drops
                    // the press by resetting pressedArea to -1.
                    if (rect.Contains(cursor) && bar.scrollBar.pressedArea != -1)
                    {
                        DefWndProc(ref msg);
                        return;
                    }
                    if (!bar.scrollBar.Bounds.Contains(cursor) && bar.scrollBar.pressedArea != -1)
                    {
                        bar.scrollBar.pressedArea = -1;
                    }
                    // A release over an expandable group toggles it and reports the change so the
                    // new state is persisted; the message then still reaches the base designer.
                    group = bar.GetGroupAt(cursor);
                    if (group != null && group.Expandable)
                    {
                        group.Expanded = !group.expanded;
                        this.RaiseComponentChanged();
                    }
                    break;

                // All other messages go to the designer unchanged.
                default:
                    base.WndProc(ref msg);
                    return;
            }
            base.WndProc(ref msg);

        }	
		
    }
}
