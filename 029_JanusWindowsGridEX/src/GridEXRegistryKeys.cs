// The registry key under the current user where the grid's design-time dialogs keep their settings,
// and the names of the values kept there.
namespace Janus.Windows.GridEX
{
    public static class GridEXRegistryKeys
    {
        public const string RegistryFolder = @"Software\Janus.Windows.GridEX\Designer";

        // How the property grids of the designer list properties: "Categorized" or "Alphabetical".
        public const string PropertyViewMode = "PropertyViewMode";
    }
}
