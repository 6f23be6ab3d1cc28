namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

	// Summary:
	//     Liste des &eacute;l&eacute;ments de l&apos;&eacute;num&eacute;ration UnitEnum
	[EnumSqlType(typeof(string))]
	public enum ValdazaUnitTypeEnum : byte
	{

		/// <remarks/>
		[EnumMemberSqlValue("")]
        UNIT_NORM = 1,

		/// <remarks/>
		[EnumMemberSqlValue("pt")]
        UNIT_POINT = 2,

		/// <remarks/>
		[EnumMemberSqlValue("px")]
        UNIT_PIXEL = 3,

		/// <remarks/>
		[EnumMemberSqlValue("%")]
        UNIT_POURCENTAGE = 4,

		/// <remarks/>
		[EnumMemberSqlValue("em")]
        UNIT_EMS = 5,

		/// <remarks/>
		[EnumMemberSqlValue("ex")]
        UNIT_EXS = 6,

		/// <remarks/>
		[EnumMemberSqlValue("in")]
        UNIT_INCH = 7,

		/// <remarks/>
		[EnumMemberSqlValue("cm")]
        UNIT_CENTIMETER = 8,

		/// <remarks/>
		[EnumMemberSqlValue("mm")]
        UNIT_MILLIMETERS = 9,

		/// <remarks/>
		[EnumMemberSqlValue("pi")]
        UNIT_PICA = 10,
	}

}
