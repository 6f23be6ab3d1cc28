/*
 * Builds the caption for a node in a command tree. The manager and its collections get fixed
 * names. Bars and commands get "<index>", plus " [key]" when the key is not empty, so a command at
 * index 3 with key Save shows as "<3> [Save]". Any other value yields an empty string.
 */
using System;
using Janus.Web.UI.CommandBars;
using Janus.Web.UI.Designer;

namespace Janus.Web.UI.Designer.Internal
{
  internal class CommandNames
  {
    public static string GetDisplayName(UICommandManager manager, object value)
    {
      string s = "";
      if (value is UICommandManager)
      {
        s = "CommandManager";
      }
      else if (value is UICommandBarCollection)
      {
        s = "CommandBars";
      }
      else if (value is UICommandCollection)
      {
        s = "Commands";
      }
      else if (value is UICommandBar)
      {
        UICommandBar _actBar = (UICommandBar)value;
        s = "<" + _actBar.Index + ">";
        if (_actBar.Key.Length > 0)
          s = s + " [" + _actBar.Key + "]";
      }
      else if (value is UICommand)
      {
        UICommand _actCommand = (UICommand)value;
        s = "<" + _actCommand.Index + ">";
        if (_actCommand.Key.Length > 0)
          s = s + " [" + _actCommand.Key + "]";
      }
      return s;
    }
  }
}
