/*
 * Command merge behaviors; Default is zero, the value unset fields hold.
 */
namespace Janus.Windows.UI.CommandBars
{
    public enum CommandMergeType
    {
        Default,
        Add,
        Replace,
        MergeItems,
        Hide
    }
}
