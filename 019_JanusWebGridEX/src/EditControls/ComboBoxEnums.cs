/*
 * Public enums for combo box parts, drop-down sizing, sort direction and hover highlighting.
 */
namespace Janus.Web.GridEX.EditControls
{
	#region ComboBoxSchemeItem
	/// <summary>
	/// Values 0 through 8 line up in order with ComboBoxSchemeElement's first nine members, so a
	/// numeric cast between them keeps meaning only while both orders match.
	/// </summary>
	public enum ComboBoxSchemeItem
	{
		Item = 0,
		SelectedItem = 1,
		ComboEditor = 2,
		ComboEditorHot = 3,
		DropDownButton = 4,
		DropDownButtonHot = 5,
		DropDownItems = 6,
		ItemsCountIndicator = 7,
		LoadItemsIndicator = 8,
	}
	#endregion

	#region DropDownHeightMode
	public enum DropDownHeightMode
	{
		SameAsContent = 1,
		Fixed = 2,
	}
	#endregion

	#region DropDownWidthMode
	public enum DropDownWidthMode
	{
		SameAsEditor = 1,
		Fixed = 2,
		SameAsContent = 3,
	}
	#endregion

	#region SortOrder
	public enum SortOrder
	{
		Ascending = 1,
		Descending = 2,
	}
	#endregion

    #region HoverMode
    public enum HoverMode
    {
        HighlightAll = 1,
        HighlightButton = 2,
        HighlightEditor = 3,
        None = 4,
    }
    #endregion
}
