/*
 * Holds the same five members and strings as ValdazaRegionAlignEnum, but as a separate type.
 */
namespace Valdaza.Kernel.Tags.LayoutV2.Enums
{
    using Sage.Shared.Core;

    /// <summary>
    /// The values are implicit: Left is 0 and Unspecified is 4.
    /// </summary>
    [EnumSqlType(typeof(string))]
	public enum ValdazaRegionZIndexEnum : byte {
		
		/// <remarks/>
		[EnumMemberSqlValue("Left")] 
        Left,
		
		/// <remarks/>
		[EnumMemberSqlValue("Top")] 
        Top,
		
		/// <remarks/>
		[EnumMemberSqlValue("Right")] 
        Right,
		
		/// <remarks/>
		[EnumMemberSqlValue("Bottom")] 
        Bottom,
		
		/// <remarks/>
		[EnumMemberSqlValue("Unspecified")] 
        Unspecified,
	}

}
