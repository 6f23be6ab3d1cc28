/*
 * Holds fixed string constants for menus: the names of the rendering styles and the names of node
 * attributes. The class has only static readonly fields and no behaviour.
 */
namespace Valdaza.Kernel.Tags.Menu.Helpers
{
    using System.ComponentModel.Design;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Ubiquis.Desktop.Design;
    using Ubiquis.Kernel.Core;
    using Ubiquis.Kernel.Meta;
    using Valdaza.Kernel.Core.Compiler;
    using Valdaza.Kernel.Core.CoreElements;

    public sealed class MenuStrings
    {
        // Rendering modes
        public static readonly string STYLE_OPTIONBAR = "optionbar";
        /// <summary>
        /// Seven rendering style names in all, each in lower case.
        /// </summary>
        public static readonly string STYLE_DEBUGMENU = "debugmenu";
        public static readonly string STYLE_TOPMENU = "topmenu";
        public static readonly string STYLE_LEFTMENU = "leftmenu";
        public static readonly string STYLE_TABSTRIP = "tabstrip";
        public static readonly string STYLE_OPTIONMENU = "optionmenu";
        public static readonly string STYLE_TREEVIEW = "treeview";
        
        //Node attributes
        public static readonly string ATTR_ISOPEN = "isOpen";
        /// <summary>
        /// Node attribute names are all lower case except ATTR_ISOPEN, which is "isOpen" in camel
        /// case.
        /// </summary>
        public static readonly string ATTR_PROMPT = "prompt";
        public static readonly string ATTR_IMAGE = "image";
        public static readonly string ATTR_DESTINATION = "destination";
        public static readonly string ATTR_ACTION = "action";
        public static readonly string ATTR_TARGET = "target";
        public static readonly string ATTR_ONCLICK = "onclick";
        public static readonly string ATTR_TOOLTIP = "tooltip";
    }
}
