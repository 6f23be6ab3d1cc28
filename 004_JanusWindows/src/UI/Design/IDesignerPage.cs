/*
 * Contract for a designer page bound to command and panel managers, with events for data changes,
 * tab selection and disabling cancel.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using Janus.Windows.UI;

namespace Janus.Windows.UI.Design
{
    internal interface IDesignerPage
    {
        Janus.Windows.UI.CommandBars.UICommandManager CommandManager { get; set; }
        Janus.Windows.UI.Dock.UIPanelManager PanelManager { get; set; }
     
        bool CommitChanges();
        event EventHandler DisableCancel;
        event EventHandler DataChanged;
        event EventHandler SelectTab;
        void Unload();
   }
}
