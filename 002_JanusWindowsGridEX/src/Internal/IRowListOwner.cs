/*
 * Contract for an owner of a JNSCT row list, which is set through SetRowList.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal interface IRowListOwner
    {
        JNSBF RowListOwnerParentRow { get;}

        GridEXTable Table { get; }

        BRARORA RowChildrenOwner { get; }

        void SetRowList(JNSCT list);
    }
}
