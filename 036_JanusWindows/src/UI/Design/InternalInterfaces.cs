/*
 * Declares the contracts for pages in a design-time editor. One kind of page is bound to a command
 * manager and a panel manager; the other is bound to a single selected object. Both commit through
 * a bool-returning CommitChanges and raise events to disable cancel or to flag changed data.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using Janus.Windows.UI.StatusBar;

namespace Janus.Windows.UI.Design
{
    internal interface ICommandBarManagerPageItem
    {
        UICommandManager CommandManager { get; set; }
        UIPanelManager PanelManager { get; set; }
        bool CommitChanges();
        event EventHandler DisableCancel;
        event EventHandler DataChanged;
        event EventHandler SelectTab;
        void Unload();
    }

    internal interface IAdvancedPageItem
    {
        object SelectedObject { get; set; }
        bool CommitChanges();
        /// <summary>
        /// Lets the page report, for each ToolbarOptions value, whether it supports that option.
        /// </summary>
        bool Support(ToolbarOptions option);
        Image ItemImage { get; set;}
        event EventHandler DisableCancel;
        event EventHandler SelectedObjectChanged;
        event EventHandler RefreshTree;
        event EventHandler DataChanged;
        void SetSite(System.ComponentModel.ISite site);
    }
}
