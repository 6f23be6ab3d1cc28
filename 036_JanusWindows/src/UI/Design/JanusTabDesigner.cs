/*
 * Supplies design-time behaviour for a UITab: three designer verbs to add, remove or edit tab
 * pages, and mouse handling on the design surface. Changes to pages are bracketed by a
 * component-changing notification before the edit and a changed notification from RefreshDesigner
 * afterwards. Clicks on the tab's navigation buttons or tab cells are handled by the control
 * itself rather than the designer, and a clicked tab page becomes the designer's selected
 * component.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Janus.Windows.UI.Tab;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Janus.Windows.UI.Design
{
    public class JanusTabDesigner : ControlDesigner
    {
        public JanusTabDesigner()
        {
        }

        /// <summary>
        /// A new verb collection is built on every read, with each verb routed to one of the
        /// private handlers below.
        /// </summary>
        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerb[] verbs = new DesignerVerb[]
                                           {
                                               new DesignerVerb("Add Tab Page", new EventHandler(this.AddTabPage)),
                                               new DesignerVerb("Remove current Tab Page",
                                                                new EventHandler(this.RemoveCurrentTabpage)),
                                               new DesignerVerb("Edit Tabs...", new EventHandler(this.OnEditTabPages)),
                                           };

                return new DesignerVerbCollection(verbs);
            }
        }

        private void OnEditTabPages(object sender, EventArgs e)
        {
            // The cast assumes the designed control is a UITab and throws otherwise.
            new UITabEditor().Edit((UITab) Control);
        }

        private void AddTabPage(object sender, EventArgs e)
        {
            // Raising the changing notification before the page is added and the changed one
            // afterwards lets the designer host track the edit as one change.
            RaiseComponentChanging(TypeDescriptor.GetProperties(Control)["ColumnHeaders"]);
            if (Control is UITab)
            {
                UITab tab = (UITab) Control;
                tab.TabPages.Add(new UITabPage("Tab Page"));
            }
            RefreshDesigner();
        }

        private void RemoveCurrentTabpage(object sender, EventArgs e)
        {
            // Any exception from the removal is shown to the user rather than propagated to the
            // designer.
            try
            {
                RaiseComponentChanging(TypeDescriptor.GetProperties(Control)["ColumnHeaders"]);
                if (Control is UITab)
                {
                    UITab tab = (UITab) Control;
                    // With no selected tab nothing is removed, but both notifications are still
                    // raised.
                    if (tab.SelectedTab != null)
                        tab.TabPages.Remove(tab.SelectedTab);
                }
                RefreshDesigner();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        protected override void WndProc(ref Message msg)
        {
            UITab tab = ((UITab) Control);
            switch (msg.Msg)
            {
                case 0x0201:
                    Point pt = Cursor.Position;
                     // Cursor.Position is in screen coordinates; it is converted to the tab's
                     // client coordinates for the hit tests below.
                     pt = tab.PointToClient(pt);
                    // The navigation buttons are checked first, and a click on a visible one
                    // scrolls the tabs and consumes the message.
                    if (tab.navLeft != null && tab.navLeft.Visible && tab.navLeft.VisualBounds.Contains(pt))
                    {
                        tab.OnNavButtonLeft();
                        return;                       
                    }
                    else if (tab.navRight != null && tab.navRight.Visible && tab.navRight.VisualBounds.Contains(pt))
                    {
                        tab.OnNavButtonRight();
                        return;
                    }

                    Janus.Windows.UI.Internal.TabControlCell hitTest = tab.HitTest(pt.X, pt.Y);

                    if (hitTest != null)
                    {
                        // DefWndProc gives the control its own handling of the click, and Update
                        // repaints it before the page is selected in the designer.
                        DefWndProc(ref msg);
                        if (hitTest.TabPage != null)
                        {
                            tab.Update();
                            ISelectionService selectionService =
                                (ISelectionService) GetService(typeof (ISelectionService));
                            if (selectionService != null)
                            {
                                ArrayList selectedObjects = new ArrayList();
                                selectedObjects.Add(hitTest.TabPage);
                                selectionService.SetSelectedComponents(selectedObjects);
                            }
                        }
                        return;
                    }                    
                    else
                        break;
                default:
                    base.WndProc(ref msg);
                    return;
            }
            base.WndProc(ref msg);
        }

        private void RefreshDesigner()
        {
            PropertyDescriptor propdesc = TypeDescriptor.GetProperties(Control)["ColumnHeaders"];
            // The changed notification is raised with Color.Empty as the old value and the
            // control's current BackColor as the new value.
            RaiseComponentChanged(propdesc, Color.Empty, Control.BackColor);
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
        }
    }
}
