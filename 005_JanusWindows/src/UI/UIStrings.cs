namespace Janus.Windows.UI
{
    /// <summary>
    /// Message texts of the commands. Each text is its own name.
    /// </summary>
    internal static class UIStrings
    {
        internal static string YouCantChangeTheTypeOfACommandThatIsBinded => nameof(YouCantChangeTheTypeOfACommandThatIsBinded);

        internal static string ArgumentCountException => nameof(ArgumentCountException);

        internal static string ControlValueForTheCommandMustBeAStringObject => nameof(ControlValueForTheCommandMustBeAStringObject);

        internal static string ControlValueForTheCommandMustBeAColorObject => nameof(ControlValueForTheCommandMustBeAColorObject);
    }

    /// <summary>
    /// Looks up a text by its name. Each text is its own name.
    /// </summary>
    internal static class Res
    {
        internal static string GetString(string name)
        {
            return name;
        }
    }
}
