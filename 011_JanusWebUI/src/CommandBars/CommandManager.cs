/*
 * Declares the command event delegate and the contracts and option values shared by command bars:
 * ordering moves for a command collection designer, two ways for an object to supply a command
 * manager, and enumerations for bar type, command rendering style and command kind. Every
 * enumeration here numbers its members from 1, with no member for 0.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;

using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using Janus.Web.UI;
using Janus.Web.UI.Dock;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Internal;
using Janus.Web.Common;
using Janus.Windows.Common.Layouts;

namespace Janus.Web.UI.CommandBars
{	
	/// <summary>
	/// Represents command delegate method. This is implicetely used when specifying key code for a command.
	/// </summary>
	public delegate void CommandEventHandler(object sender, CommandEventArgs e);

	#region ICommandCollectionDesign
	/// <summary>
	/// Represents interface that has to be implemented by the
	/// command collection designer.
	/// </summary>
	public interface ICommandCollectionDesign
	{
		/// <summary>
		/// Both moves take the position of the item to move within the command collection.
		/// </summary>
		void MoveUp(int index);	
		void MoveDown(int index);
	}
	#endregion

	#region Command manager provider
	/// <summary>
	/// Represents an object that can supply its command manager.
	/// </summary>
	internal interface ICommandManagerProvider
	{
		/// <summary>
		/// The plain provider returns its own command manager; the owner provider below returns the
		/// manager that owns the object.
		/// </summary>
		UICommandManager GetCommandManager();
	}

#endregion

	#region Command manager owner provider
	/// <summary>
	/// Represents an object that can supply its owner command manager.
	/// </summary>
	internal interface ICommandManagerOwnerProvider
	{
		/// <summary>
		/// Returns the owner command manager or null if not applicable, for instance
		/// this could happen at design time when command manager is not given yet and
		/// command was not being assigned to an item.
		/// </summary>
		/// <returns></returns>
		UICommandManager GetCommandManagerOwner();
	}

	#endregion

	#region CommandBarType
	/// <summary>
	/// Identifies the type of the command bar.
	/// </summary>
	public enum CommandBarType
	{
		/// <summary>
		/// The command bar is a menu.
		/// </summary>
		Menu = 1,

		/// <summary>
		/// The command bar is a tool bar.
		/// </summary>
		ToolBar = 2
	}

	#endregion

	#region CommandStyle
	/// <summary>
	/// Provides enumeration values used to determine ui command rendering style.
	/// </summary>
	public enum CommandStyle
	{
		/// <summary>
		/// Uses 1 for inheriting the default and matches the first four PanelCaptionDisplayMode
		/// values by number, with TextImage at 3 where that enumeration has ImageAndText.
		/// </summary>
		Default = 1,
		Image = 2,
		TextImage = 3,
		Text = 4
	}

	#endregion

	#region CommandType

	/// <summary>
	/// Defines values that specifies type of items that are presented on UIAction.
	/// </summary>
	public enum CommandType
	{
		/// <summary>
		/// Represents label
		/// </summary>
		Label = 1,
		
		/// <summary>
		/// Represents a command or button.
		/// </summary>
		Command = 2,
		
		/// <summary>
		/// Represents a ToggleButton.
		/// </summary>
		ToggleButton = 3,

		/// <summary>
		/// Represents a separator.
		/// </summary>
		Separator = 4,

		/// <summary>
		/// Represents a custom.
		/// </summary>
		Custom = 5
	}
	#endregion
}
