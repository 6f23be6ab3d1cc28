/*
 * Three parent-root options, with NullValue as the zero default.
 */
namespace Janus.Data
{
    public enum ParentRootMode
    {
        NullValue,
        SelfReferencingNode,
        UseParentRootValue
    }
}
