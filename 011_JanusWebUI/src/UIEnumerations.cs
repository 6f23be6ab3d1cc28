/*
 * Declares shared option values for visual style, background image drawing, and three-state and
 * inheritable flags. Every enumeration here starts at 1, so zero is not a named member of any of
 * them. VisualStyle has the same numbers as PanelVisualStyle, member for member. TriState and
 * InheritableBoolean order true and false the other way round: 2 is False in one and True in the
 * other, so converting between them by number would swap the meaning.
 */
using System.Drawing.Design;


namespace Janus.Web.UI
{
	/// <summary>
	/// Provides visual style enumeration.
	/// </summary>
	public enum VisualStyle
	{
		/// <summary>
		/// Use the default value as specified by UICommandManager control.
		/// </summary>
		Default = 1,

		/// <summary>
		/// Use standard visual style (non-skinable).
		/// </summary>
		Standard = 2,

		/// <summary>
		/// Use set of predefined skins named Office2003 Blue
		/// </summary>
		Office2003Blue = 3,

		/// <summary>
		/// Use set of predefined skins named Office2003 Olive
		/// </summary>
		Office2003Olive = 4,

		/// <summary>
		/// Use set of predefined skins named Office2003 Silver
		/// </summary>
		Office2003Silver = 5,

		/// <summary>
		/// Use set of predefined skins named Office2007 Blue
		/// </summary>
		Office2007Blue = 6
	}

	/// <summary>
	///  Represent a enumeration for background image drawing resolution mode.
	/// </summary>
	public enum BackgroundImageDrawMode
	{
		/// <summary>
		/// This value is not serializable. It is used internally to determine if
		/// the BackgroundImageDrawMode property contains its default value.
		/// </summary>
		Empty = 1,

		/// <summary>
		/// No background image draw mode.
		/// </summary>
		None = 2,

		/// <summary>
		/// Use the background position.
		/// </summary>
		UseBackgroundPosition = 3,

		/// <summary>
		/// Use the background repeat.
		/// </summary>
		UseBackgroundRepeat = 4
	}

	/// <summary>
	/// Provides a tri-state type.
	/// </summary>
	public enum TriState
	{
		/// <summary>
		/// Use default tri-state value
		/// </summary>
		Empty = 1,
		
		/// <summary>
		/// Tri-state value: FALSE
		/// </summary>
		False = 2,

		/// <summary>
		/// Tri-state value: TRUE
		/// </summary>
		True = 3
	}

	/// <summary>
	/// Represents the inheritable boolean element.
	/// </summary>
	public enum InheritableBoolean
	{
		/// <summary>
		/// Use default value.
		/// </summary>
		Default = 1,
		
		/// <summary>
		/// Value is true.
		/// </summary>
		True = 2,
		
		/// <summary>
		/// Value is false.
		/// </summary>
		False = 3
	}

	/// <summary>
	/// Internal preset with one member, starting at 1 like the public enumerations.
	/// </summary>
	internal enum PredefinedStyle
	{
		ToolBar = 1
	}
}
