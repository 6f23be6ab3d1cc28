/*
 * Internal contract for objects holding self-referencing child nodes, letting nodes be added,
 * optionally with notification, or removed.
 */
namespace Janus.Data
{
    internal interface ISelfReferencingNodeOwner
    {
        #region Methods

        void AddNode(SelfReferencingNode node, bool notify);
        void RemoveNode(SelfReferencingNode node);
        SelfReferencingManager SelfReferencingManager { get; }
        SelfReferencingNodeCollection ChildRows { get; }
        #endregion
    }
}
