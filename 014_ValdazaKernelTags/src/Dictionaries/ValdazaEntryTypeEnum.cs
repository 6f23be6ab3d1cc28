/*
 * Lists the kinds of dictionary entry, pairing each byte value through EnumMemberSqlValue with a
 * lowercase string, for example DynImage = 4 with "dyn_image".
 */
namespace Valdaza.Kernel.Tags.Dictionaries
{
    using Sage.Shared.Core;

    // Summary:
    //     Liste des types d&apos;entrées dictionnaire
    [EnumSqlType(typeof(string))]
    public enum ValdazaEntryTypeEnum : byte
    {
        /// <summary>
        /// Only member here with no EnumMemberSqlValue string.
        /// </summary>
        None = 1,
        [EnumMemberSqlValue("color")]
        Color = 2,
        [EnumMemberSqlValue("image")]
        Image = 3,
        [EnumMemberSqlValue("dyn_image")]
        DynImage = 4,
        [EnumMemberSqlValue("fontsize")]
        FontSize = 5,
        [EnumMemberSqlValue("font")]
        Font = 6,
        [EnumMemberSqlValue("combobox")]
        Combobox = 7,
        [EnumMemberSqlValue("hidden")]
        Hidden = 8,
    }
}
