// Port of 001_JanusWindowsCommon's Janus.Windows.Common.Layouts.JanusLayoutSerializationConstants into the web namespace (the web assembly holds no copy of its own).
namespace Janus.Web.Common.Layouts
{
    /// <summary>
    /// Names of the elements that the controls' layout classes write and read (the same names ExplorerBarLayout
    /// writes as literals).
    /// </summary>
    public static class JanusLayoutSerializationConstants
    {
        public const string LayoutElementKey = "LayoutXml";
        public const string IdentifierKey = "Key";
        public const string ReferencesKey = "LayoutReferences";
        public const string DescriptionKey = "Description";
        public const string RawKey = "LayoutString";
        public const string IsCurrentLayoutKey = "IsCurrentLayout";
        public const string TagKey = "Tag";
        public const string TagTypeKey = "Tag.TypeName";
        public const string LayoutsKey = "ChildLayouts";
        public const string CollectionItemKey = "Item";
    }
}
