namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;
    // Summary:
    //     Liste des valeurs de l&apos;attribut PopuupEvaluationAttribType de la feuille
    //     de style
    [EnumSqlType(typeof(string))]
    public enum ValdazaPopupEvaluationModeEnum : byte
    {

        /// <remarks/>
        [EnumMemberSqlValue("parentRendering")]
        PARENT_RENDERING = 1,

        /// <remarks/>
        [EnumMemberSqlValue("popupRendering")]
        POPUP_RENDERING = 2,
    }
}
