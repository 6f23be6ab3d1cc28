/*
 * Defines what an editor page must offer when it edits a whole manager. The host hands it the
 * command manager, the panel manager and their designers, listens for DataChanged, DisableCancel
 * and SelectTab, and calls CommitChanges to apply the page's edits.
 */
namespace Janus.Web.UI.Designer.Design
{
    using Janus.Web.UI.CommandBars;
    using Janus.Web.UI.Design;
    using Janus.Web.UI.Dock;
    using System;

    internal interface IManagerEditorPage
    {
        bool CommitChanges();

        UICommandManager CommandManager { get; set; }

        UICommandManagerDesigner CommandManagerDesigner { get; set; }

        event EventHandler DataChanged;

        event EventHandler DisableCancel;

        event EventHandler SelectTab;

        UIPanelManager PanelManager { get; set; }

        UIPanelManagerDesigner PanelManagerDesigner { get; set; }
    }
}
