#region

using System;
using System.Collections;
using System.Windows.Forms;

#endregion

namespace Janus.Windows.UI.CommandBars
{
  /// <summary>
  /// Represents a collection of command objects.
  /// </summary>
  internal class CommandList : CollectionBase
  {
    private UICommandManager commandManager;
		
    /// <summary>
    /// Initializes a new instance of the <see cref="CommandList"/> class.
    /// </summary>
    internal CommandList(UICommandManager commandManager)
    {
      this.commandManager = commandManager;
    }

    /// <summary>
    /// Adds a command object to this collection.
    /// </summary>
    /// <param name="command"></param>
    public void Add(FloatingForm command)
    {
      List.Add(command);
    }

    /// <summary>
    /// Removes a command object from this collection.
    /// </summary>
    /// <param name="command"></param>
    public void Remove(FloatingForm command)
    {
      if (List.Contains(command))
      {
        List.Remove(command);
      }
    }

    /// <summary>
    /// Gets a command object in this collection.
    /// </summary>
    /// <param name="key">The key of the command object to get.</param>
    public FloatingForm this[string key]
    {
      get
      {
        System.Globalization.CultureInfo ciCompare = System.Globalization.CultureInfo.InvariantCulture;
        foreach (FloatingForm command in this)
          if (string.Compare(command.e(), key, true, ciCompare) == 0)
            return command;

        return null;
      }
    }
  }
}
