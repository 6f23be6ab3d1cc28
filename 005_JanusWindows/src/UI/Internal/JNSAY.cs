namespace Janus.Windows.UI.Internal
{
    /// <summary>
    /// Message texts of the context menus (XP set). Each text is its own name.
    /// </summary>
    internal static class JNSAY
    {
        internal static string NextDestinationOption => nameof(NextDestinationOption);

        internal static string TheKeyCannotBeEmptyString => nameof(TheKeyCannotBeEmptyString);
    }
}
