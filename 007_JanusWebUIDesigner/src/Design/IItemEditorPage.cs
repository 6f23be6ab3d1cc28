/*
 * Defines what an editor page for a single item must offer. The host sets SelectedObject and its
 * image, asks Support which toolbar actions to enable, listens for change and refresh events, and
 * calls CommitChanges to apply edits.
 */
namespace Janus.Web.UI.Designer.Design
{
    using Janus.Web.UI.CommandBars;
    using Janus.Web.UI.Design;
    using Janus.Web.UI.Dock;
    using System;
    using System.Drawing;

    internal interface IItemEditorPage
    {
        bool CommitChanges();
        /// <summary>
        /// Receives one ToolbarOptions value and reports whether the page offers that action.
        /// </summary>
        bool Support(ToolbarOptions option);

        object SelectedObject { get; set; }

        event EventHandler DataChanged;

        event EventHandler DisableCancel;

        event EventHandler RefreshTree;

        event EventHandler SelectedObjectChanged;

        Image ItemImage { get; set; }
    }
}
