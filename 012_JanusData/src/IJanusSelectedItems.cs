/*
 * Declares a list-change callback delegate, an owner contract whose CanChange reports whether
 * changes are allowed, and a listener told of row edits and deletions.
 */
namespace Janus.Data
{
    internal delegate void ListChangedHandler(System.ComponentModel.ListChangedEventArgs e);

    internal interface IChangeableCollectionOwner : ICollectionOwner
    {
        #region Methods

        bool CanChange();
        #endregion
    }

    internal interface IRowChangeListener
    {
        void OnRowDelete();
        void OnRowChange();

    }
}
