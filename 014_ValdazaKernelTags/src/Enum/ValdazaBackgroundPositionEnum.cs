/*
 * Lists the background positions top, bottom, left, right and center as byte values 1 to 5, each
 * paired with its lowercase string.
 */
namespace Valdaza.Kernel.Tags.Enum
{
    using System;
    using Sage.Shared.Core;

	[EnumSqlType(typeof(string))]
	public enum ValdazaBackgroundPositionEnum : byte
	{

		/// <remarks/>
		[EnumMemberSqlValue("top")]
		TOP = 1,

		/// <remarks/>
		[EnumMemberSqlValue("bottom")]
        BOTTOM = 2,

		/// <remarks/>
		[EnumMemberSqlValue("left")]
        LEFT = 3,

		/// <remarks/>
		[EnumMemberSqlValue("right")]
        RIGHT = 4,

		/// <remarks/>
		[EnumMemberSqlValue("center")]
        CENTER = 5,
	}

}
