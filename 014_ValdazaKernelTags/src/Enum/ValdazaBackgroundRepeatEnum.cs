namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

    // Summary:
    //     Liste des valeurs de l&apos;attribut RepatAttribType de la feuille de style
    [EnumSqlType(typeof(string))]
    public enum ValdazaBackgroundRepeatEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("repeat-x")]
        REPEATX = 1,

        /// <remarks/>
        [EnumMemberSqlValue("repeat-y")]
        REPEATY = 2,

        /// <remarks/>
        [EnumMemberSqlValue("no-repeat")]
        NOREPEAT = 3,

        /// <remarks/>
        [EnumMemberSqlValue("repeat")]
        REPEAT = 4,
    }

}
