/*
 * Bit flags naming the toolbar actions an editor page supports; a page can combine them with
 * bitwise OR.
 */
namespace Janus.Web.UI.Designer.Design
{
    using System;

    [Flags]
    internal enum ToolbarOptions
    {
        Add = 1,
        /// <summary>
        /// 0x1f is the OR of all five actions: 1 + 2 + 4 + 8 + 16 = 31.
        /// </summary>
        All = 0x1f,
        Clear = 4,
        MoveDown = 0x10,
        MoveUp = 8,
        None = 0,
        Remove = 2
    }
}
