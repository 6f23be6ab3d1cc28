namespace Valdaza.Kernel.Tags.Dictionaries
{
    /// <summary>
    /// This class contains string constants used by the
    /// dictionaries package.
    /// </summary>
    public sealed class Dictstrings
    {

        public static readonly string ATTR_VALUE = "value";
        public static readonly string ATTR_TYPE = "type";
        public static readonly string ATTR_CHOICE = "choice";

        /// <summary>
        /// Constructor.
        /// </summary>
        public Dictstrings()
        {
        }
    }

}
