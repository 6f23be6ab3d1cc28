/*
 * Contract for a designer editor that works on one SelectedObject. It commits changes, reports
 * which ToolbarOptions it supports, carries an item image, accepts an ISite, and raises selection,
 * tree-refresh and data-change events.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Janus.Windows.GridEX.Design.Designer
{
    internal interface JNSCE
    {
        object SelectedObject { get; set; }

        bool CommitChanges();

        bool Support(ToolbarOptions option);

        event EventHandler SelectedObjectChanged;
        event EventHandler RefreshTree;

        event EventHandler DataChanged;

        Image ItemImage { get; set; }
        void SetSite(ISite site);
    }
}
