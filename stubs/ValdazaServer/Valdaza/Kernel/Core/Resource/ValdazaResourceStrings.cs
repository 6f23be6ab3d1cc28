// Stand-in for the server's names of resource types and of reserved resources.
using System;
using System.Collections;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;

namespace Valdaza.Kernel.Core.Resource
{
	public static class ValdazaResourceStrings
	{
		public const string PAGE_RESOURCE = "page";
		public const string LAYOUT_RESOURCE = "layout";
		public const string LIST_RESOURCE = "list";
		public const string MENU_RESOURCE = "menu";
		public const string TAB_RESOURCE = "tab";
		public const string STYLE_RESOURCE = "style";
		public const string SCRIPT_RESOURCE = "script";
		public const string PROG_RESOURCE = "prog";
		public const string DICTIONARY_RESOURCE = "dictionary";
		public const string DATASOURCE_RESOURCE = "datasource";
		public const string DATASOURCE_EXT_RESOURCE = "datasourceExt";
		public const string PUBLICATIONS_RESOURCE = "publications";
		public const string GlobalMessage = "GlobalMessage";
		public const string BeforeActionHook = "BeforeActionHook";
	}
}
