namespace Janus.Web.GridEX.EditControls
{
    /// <summary>
    /// Represents the method that is called when the Janus.Web.GridEX.EditControls.ComboBox is loading items.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="args">A Janus.Web.GridEX.EditControls.ItemLoadEventArgs argument containing event data, such as the loaded item.</param>
    public delegate void ItemLoadEventHandler( object sender, ItemLoadEventArgs args );

    public delegate void RetrieveItemsActionEventHandler( object sender, RetrieveItemsActionEventArgs args );

    public delegate void RetrieveItemsActionCancelEventHandler( object sender, RetrieveItemsActionCancelEventArgs args );
}
