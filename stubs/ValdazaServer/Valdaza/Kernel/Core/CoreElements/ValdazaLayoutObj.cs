// Stand-in for the server's layout object: holds the hit-test mode flags of layout tables.
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Globalization;
using System.Reflection;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreEnums;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;
using Valdaza.Kernel.Core.Server;

namespace Valdaza.Kernel.Core.CoreElements
{
	public class ValdazaLayoutObj
	{
		/// <summary>Hit-test mode flags.</summary>
		[Flags]
		public enum HitMode
		{
			HIT_TAG_MODE = 0x10
		}
	}
}
