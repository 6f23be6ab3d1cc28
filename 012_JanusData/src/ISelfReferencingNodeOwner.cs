namespace Janus.Data
{
    internal interface ISelfReferencingNodeOwner
    {
        #region Methods

        void AddNode(JNSQ node, bool notify);
        void RemoveNode(JNSQ node);
        JNSP SelfReferencingManager { get; }
        JNSN ChildRows { get; }
        #endregion
    }
}
