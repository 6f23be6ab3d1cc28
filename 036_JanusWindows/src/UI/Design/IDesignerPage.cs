/*
 * Contract for a page hosted in a designer. The host assigns the command and panel managers, asks
 * the page to commit its changes, listens to its notification events, and unloads it.
 */
#region

using System;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;

#endregion

namespace Janus.Windows.UI.Design
{
    internal interface IDesignerPage
    {
        UICommandManager CommandManager { get; set; }
        UIPanelManager PanelManager { get; set; }
        bool CommitChanges();
        event EventHandler DisableCancel;
        event EventHandler DataChanged;
        event EventHandler SelectTab;
        void Unload();
    }
}
