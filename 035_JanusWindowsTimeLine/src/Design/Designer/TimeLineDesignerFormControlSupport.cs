/*
 * Declares the contracts for the timeline designer's editing pages. An object designer works on a
 * selected object, while a property page works on a TimeLine. Both commit edits through
 * CommitChanges and release through Unload.
 */
using System.Drawing;
using System.ComponentModel;
using System;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace Janus.Windows.TimeLine.Design.Designer
{
    internal interface IObjectDesigner
    {
        object SelectedObject { get; set;}
        bool CommitChanges();
        /// <summary>
        /// Because ToolbarOptions is a flags enum, a caller can pass one option or several
        /// combined.
        /// </summary>
        bool Support(ToolbarOptions option);
        Image ItemImage { get; set; }
        event EventHandler SelectedObjectChanged;
        event EventHandler RefreshTree;
        void SetSite(ISite site);
        void Unload();
    }

    internal interface IPropertyPage
    {
        TimeLine TimeLine { get; set;}
        bool CommitChanges();
        event EventHandler SelectTab;
        void Unload();
    }

    [Flags()]
    internal enum ToolbarOptions
    {
        None = 0,
        Add = 1,
        Remove = 2,
        Clear = 4,
        MoveUp = 8,
        MoveDown = 16,
        RetrieveStructure = 32,
        /// <summary>
        /// All is 1|2|4|8|16|32 = 63, so ANDing any single option with it gives a nonzero result.
        /// </summary>
        All = Add | Remove | Clear | MoveUp | MoveDown | RetrieveStructure
    }
}
