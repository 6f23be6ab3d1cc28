using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Janus.Windows.UI.CommandBars
{
	/// <summary>
	/// Dock style for command bars.
	/// </summary>
	public enum BarsDockStyle
	{
		/// <summary>
        /// Dock at left.
		/// </summary>
		Left,
		/// <summary>
        /// Dock at top.
		/// </summary>
		Top,
		/// <summary>
		/// Dock at bottom.
		/// </summary>
		Bottom,
		/// <summary>
		/// Dock at right.
		/// </summary>
		Right,
		/// <summary>
        /// Float in its own window.
		/// </summary>
		Floating
	}

	/// <summary>
	/// Represents a method that will handle the CancelCommandBarEvent event.
	/// </summary>
	public delegate void CancelCommandBarEventHandler(object sender, CancelCommandBarEventArgs e);

    /// <summary>
	/// Represents a method that will handle the CancelDialogEvent event.
	/// </summary>
	public delegate void CancelDialogEventHandler(object sender, CancelDialogEventArgs e);
    
	/// <summary>
	/// Command horizontal alignment.
	/// </summary>
	public enum CommandAlignment
	{
		/// <summary>
        /// Inherit layout of the parent command or docking style.
		/// </summary>
		Default,
		/// <summary>
        /// Near.
		/// </summary>
		Near,
		/// <summary>
        /// Far.
		/// </summary>
		Far,
	}

	/// <summary>
	/// Represents a method that will handle the CommandBarEvent event.
	/// </summary>
	public delegate void CommandBarEventHandler(object sender, CommandBarEventArgs e);

	/// <summary>
	/// Command bar type.
	/// </summary>
	public enum CommandBarType
	{
		/// <summary>
        /// Tool bar.
		/// </summary>
		ToolBar,
		/// <summary>
        /// Menu.
		/// </summary>
		Menu
	}

	/// <summary>
	/// Reason for menu close up.
	/// </summary>
	public enum CommandCloseReason
	{
		/// <summary>
        /// Application is clicked (and the command does not get focused, i.e. clicked).
		/// </summary>
		AppClicked,
		/// <summary>
        /// Focus change due to application's winodw focus change.
		/// </summary>
		AppFocusChange,
		/// <summary>
        /// Close method is called on the command (or parent) popup
		/// </summary>
		CloseCalled,
		/// <summary>
        /// Command is clicked.
		/// </summary>
		CommandClicked,
		/// <summary>
        /// Command is focused.
		/// </summary>
		CommandFocused,
		/// <summary>
        /// Keyboard.
		/// </summary>
		Keyboard,
	}

	/// <summary>
	/// Represents a method that will handle the CommandClosingEvent event.
	/// </summary>
	public delegate void CommandClosingEventHandler(object sender, CommandClosingEventArgs e);

	/// <summary>
	/// Command color ID's.
	/// </summary>
	public enum CommandColors
	{
		/// <summary>
        /// Border color.
		/// </summary>
		Border,
		/// <summary>
        /// Command bar color.
		/// </summary>
		CommandBar,
		/// <summary>
        /// Command bar gradient color.
		/// </summary>
		CommandBarGradient,
		/// <summary>
        /// Customize button color.
		/// </summary>
		CustomizeButton,
		/// <summary>
        /// Customize button gradient color.
		/// </summary>
		CustomizeButtonGradient,
		/// <summary>
        /// Image area color.
		/// </summary>
		ImageArea,
		/// <summary>
        /// Image area gradient color.
		/// </summary>
		ImageAreaGradient,
		/// <summary>
        /// Infrequent image area color.
		/// </summary>
		InfrequentImageArea,
		/// <summary>
        /// Infrequent image area gradient color.
		/// </summary>
		InfrequentImageAreaGradient,
		/// <summary>
        /// Menu color.
		/// </summary>
		Menu,
		/// <summary>
        /// Floating bar color.
		/// </summary>
		FloatingBar,
		/// <summary>
        /// Floating bar caption color.
		/// </summary>
		FloatingBarCaption,
		/// <summary>
        /// Rebar background color.
		/// </summary>
		Rebar,
		/// <summary>
        /// Rebar background gradient color.
		/// </summary>
		RebarGradient,
		/// <summary>
        /// Hot element color.
		/// </summary>
		HotElement,
		/// <summary>
        /// Hot element gradient color.
		/// </summary>
		HotElementGradient,
		/// <summary>
        /// Pressed element color.
		/// </summary>
		PressedElement,
		/// <summary>
        /// Pressed element gradient color.
		/// </summary>
		PressedElementGradient,
		/// <summary>
        /// Selected element color.
		/// </summary>
		SelectedElement,
		/// <summary>
        /// Selected element gradient color.
		/// </summary>
		SelectedElementGradient,
	}

	/// <summary>
	/// Represents a method that will handle the CommandEvent event.
	/// </summary>
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

	/// <summary>
	/// Command merge behavior.
	/// </summary>
	public enum CommandMergeType
	{
		/// <summary>
        /// Inherit merge type of parents.
		/// </summary>
		Default,
		/// <summary>
        /// Add.
		/// </summary>
		Add,
		/// <summary>
        /// Replace.
		/// </summary>
		Replace,
		/// <summary>
        /// Merge items.
		/// </summary>
		MergeItems,
		/// <summary>
        /// Hide.
		/// </summary>
		Hide
	}

	public enum CommandStyle
	{
		/// <summary>
        /// Inherit style of parent.
		/// </summary>
		Default,
		/// <summary>
        /// Image.
		/// </summary>
		Image,
		/// <summary>
        /// Text and image.
		/// </summary>
		TextImage,
		/// <summary>
        /// Text
		/// </summary>
		Text
	}

	/// <summary>
	/// Command type.
	/// </summary>
	public enum CommandType
	{
        /// <summary>
        /// Just an ordinary label.
        /// </summary>
        Label,
		/// <summary>
        /// Just an ordinary command.
		/// </summary>
		Command,
		/// <summary>
        /// Toggle button.
		/// </summary>
        ToggleButton,
		/// <summary>
        /// ComboBox command.
		/// </summary>
		ComboBoxCommand,
		/// <summary>
        /// Multiple Document Interface (MDI) window list.
		/// </summary>
		MdiList,
		/// <summary>
        /// TextBox command.
		/// </summary>
		TextBoxCommand,
		/// <summary>
        /// Font picker command.
		/// </summary>
		FontPickerCommand,
		/// <summary>
        /// Color picker command.
		/// </summary>
		ColorPickerCommand,
		/// <summary>
        /// A command host (container) that host a control like TextBox, ComboBox, etc.
		/// </summary>
		ControlContainer,
        /// <summary>
        /// A command host (container) that host a control like TextBox, ComboBox, etc. in a popup form.
        /// </summary>
        ControlPopup,
		/// <summary>
        /// Separator.
		/// </summary>
		Separator,
	}

	/// <summary>
	/// Built in texts of command toolGroup, the primary purpose is to change to language.
	/// </summary>
	public enum CommandsBuiltInText
	{
		Minimize,
		Maximize,
		Close,
		Restore,
		Size,
		Move,
		Next,
		CustomizeButtonToolTip,
		Reset,
		Delete,
		Name,
		DefaultStyle,
		TextAlways,
		ImageAndText,
		BeginGroup,
		Customize,
		NoDescriptionAvailable,
		ResetToolBarWarning,
		DuplicatedNameErrorMessage,
		EmptyNameErrorMessage,
		ResetUsageDataMessage,
		ExpandToolTipText,
		AddRemoveButtons,
		CutText,
		CopyText,
		PasteText,
		UndoText,
		SelectAllText,
	}

	/// <summary>
	/// Command content alignment.
	/// </summary>
	public enum ContentAlignment
	{
		/// <summary>
        /// Inherit alignment from parent.
		/// </summary>
		Default,
		/// <summary>
        /// Bottom center.
		/// </summary>
		BottomCenter,
		/// <summary>
        /// Bottom left.
		/// </summary>
		BottomLeft,
		/// <summary>
        /// Bottom right.
		/// </summary>
		BottomRight,
		/// <summary>
        /// Middle center.
		/// </summary>
		MiddleCenter,
		/// <summary>
        /// Middle left.
		/// </summary>
		MiddleLeft,
		/// <summary>
        /// Middle right.
		/// </summary>
		MiddleRight,
		/// <summary>
        /// Top center.
		/// </summary>
		TopCenter,
		/// <summary>
        /// Top left.
		/// </summary>
		TopLeft,
		/// <summary>
        /// Top right.
		/// </summary>
		TopRight,
	}

	/// <summary>
	/// Represents a method that will handle the DialogEvent event.
	/// </summary>
	public delegate void DialogEventHandler(object sender, DialogEventArgs e);

	public enum DialogType
	{
		Customize,
		NewCommandBar,
		RenameCommandBar,
		Keyboard
	}

	/// <summary>
	/// Represents the method that will handle events provided with DockStyleCancelEventArgs class members.
	/// </summary>
	public delegate void DockStyleCancelEventHandler(object sender, DockStyleCancelEventArgs e);

	/// <summary>
	/// Represents a method that will handle events provided with BarPositionEventArgs class.
	/// </summary>
	public delegate void DockStyleEventHandler(object sender, DockStyleEventArgs e);

	/// <summary>
	/// Drop down button style.
	/// </summary>
	public enum DropDownButtonStyle
	{
		/// <summary>
        /// Inherits drop down button style of parent.
		/// </summary>
		Default,
		/// <summary>
        /// Drop down button.
		/// </summary>
		DropDown,
		/// <summary>
        /// Split button.
		/// </summary>
		SplitButton
	}

    /// <summary>
    /// Specifies the display frequency for an item. Used by adaptive menus.
    /// </summary>
    public enum FrequencyMode
    {
        /// <summary>
        /// Always displays the item.
        /// </summary>
        AlwaysFrequent,
        /// <summary>
        /// Always hides the item.
        /// </summary>
        AlwaysInfrequent,
        /// <summary>
        /// Displays the item depending on the usage data. This is the default behavior.
        /// </summary>
        Frequent,
        /// <summary>
        /// Item has been used infrequently.
        /// </summary>
        Infrequent,
    }

	/// <summary>
	/// When command bar get resized this enumeration specifies the resize style of command bar.
	/// </summary>
	internal enum ResizeMode
	{
		/// <summary>
        /// Sizing from top (changing height).
		/// </summary>
		Top,
		/// <summary>
        /// Sizing from left (changing width).
		/// </summary>
		Left,
		/// <summary>
        /// Sizing from right (changing width).
		/// </summary>
		Right,
		/// <summary>
        /// Sizing from bottom (changing height).
		/// </summary>
		Bottom,
		/// <summary>
        /// Floating with free resizing style.
		/// </summary>
		Floating,
		/// <summary>
        /// Not being resized.
		/// </summary>
		None
	}

	/// <summary>
	/// Keyboard shortcut behavior.
	/// </summary>
	public enum ShortcutBehavior
	{
		/// <summary>
        /// Activate shortcut always.
		/// </summary>
		Always,
		/// <summary>
        /// Activate only for toolbar commands.
		/// </summary>
		OnToolbarCommands,
	}

	/// <summary>
	/// Used to specify the text relation.
	/// </summary>
	public enum TextAlign
	{
		/// <summary>
        /// Choose default.
		/// </summary>
		Default,
		/// <summary>
        /// Draw text under image.
		/// </summary>
		Underneath,
		/// <summary>
        /// Draw text at right.
		/// </summary>
		Right,
	}

	/// <summary>
	/// Specifies the location of the text and the image relative to each other.
	/// </summary>
	public enum TextImageRelation
	{
		/// <summary>
        /// Inherits from parent.
		/// </summary>
		Default,
		/// <summary>
        /// The image is drawn below the text and vice-versa.
		/// </summary>
		ImageAboveText,
		/// <summary>
        /// The image is drawn to the left of the text and vice-versa.
		/// </summary>
		ImageBeforeText,
		/// <summary>
        /// The text is drawn overlapping the image.
		/// </summary>
		Overlay,
		/// <summary>
        /// The text is drawn above the image.
		/// </summary>
		TextAboveImage,
		/// <summary>
        /// The text is drawn to the left of the image.
		/// </summary>
		TextBeforeImage,
	}

	/// <summary>
	/// Used to specify view when docked vertically.
	/// </summary>
	public enum View
	{
		/// <summary>
        /// Inherits view from parent command.
		/// </summary>
		Default,
		SmallIcons,
		LargeIcons
	}
}
