/*
 * Read-only contract for a row's context; all members are getters except GetRowManager, a method.
 */
namespace Janus.Windows.GridEX.Internal
{
    internal interface IRowContext
    {
        JNSBF ParentRow { get; }

        JNSCT ParentList { get; }

        GridEXTable Table { get; }
        JNSAX DataManager { get; }
        
        JNSCU GetRowManager();

        BRARORA RowChildrenOwner { get; }
    }
}
