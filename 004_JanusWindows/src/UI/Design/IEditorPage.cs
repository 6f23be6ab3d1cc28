/*
 * Contract for an editor page that edits a selected object, reports supported toolbar options,
 * takes a design site, and raises events for data, selection and tree refreshes.
 */
using System;
using System.Windows.Forms;
using Janus.Windows.EditControls;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace Janus.Windows.UI.Design
{
    internal interface IEditorPage
    {
        object SelectedObject { get; set; }
        bool CommitChanges();
        bool Support(ToolbarOptions option);
        Image ItemImage { get; set; }
        event EventHandler DisableCancel;
        event EventHandler SelectedObjectChanged;
        event EventHandler RefreshTree;
        event EventHandler DataChanged;
        void SetSite(ISite site);
    }
}
