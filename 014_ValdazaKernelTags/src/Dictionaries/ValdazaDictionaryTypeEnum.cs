namespace Valdaza.Kernel.Tags.Dictionaries
{
    using Sage.Shared.Core;
    //
    // Summary:
    //     Liste des types de niveaux de dictionnaire
    [EnumSqlType(typeof(string))]
    public enum ValdazaDictionaryTypeEnum : byte
    {
        [EnumMemberSqlValue("none")]
        NONE = 1,
        [EnumMemberSqlValue("parameters")]
        PARAMETERS = 2,
        [EnumMemberSqlValue("images")]
        IMAGES = 3,
    }
}
