namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Message texts of the context menus (Office 2003 set). Each text is its own name.
    /// </summary>
    internal static class JNSAF
    {
        internal static string NextDestinationOption => nameof(NextDestinationOption);

        internal static string STheKeySExistsInTheContextMenusCollectionOfTheUICommandManager =>
            nameof(STheKeySExistsInTheContextMenusCollectionOfTheUICommandManager) + " {0}";

        internal static string ThereAreSomeUnattachedCommandsInTheUIContextMenuHSelectTheUICommandManagerForItsContextMenusCollection =>
            nameof(ThereAreSomeUnattachedCommandsInTheUIContextMenuHSelectTheUICommandManagerForItsContextMenusCollection);
    }
}
