/*
 * Declares contracts for designer pages that edit a ribbon, its status bar or a selected command;
 * each page reports edits through events and commits them with a boolean result, and a flags enum
 * lists the toolbar actions a page may support.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

namespace Janus.Windows.Ribbon.Design
{
    public interface ISupportsDesignerMouse
    {
        bool DesignerMouseIn { get; set; }
    }
    internal interface IRibbonDesignerPage
    {
        RibbonStatusBar StatusBar { get; set; }
        Janus.Windows.Ribbon.Ribbon Ribbon { get; set; }
        bool CommitChanges();
        
        event EventHandler DisableCancel;
        event EventHandler DataChanged;
        event EventHandler SelectTab;

        void Unload();
    }
    internal interface ICommandEditorPage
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
    [Flags]
    internal enum ToolbarOptions
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Clear = 4,
        MoveUp = 8,
        MoveDown = 16,
        /// <summary>
        /// All is 31, the sum 1+2+4+8+16, so it sets every action bit, and (option &amp;
        /// ToolbarOptions.All) == option holds for any combination of the five actions.
        /// </summary>
        All = 31
    }
}
