// Stand-in for the server's builder of page-definition errors.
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
	public static class ErrorHelper
	{
		public static UbiException GetValdazaError(Exception e, string message)
		{
			return new UbiException(e, message);
		}

		public static UbiException GetValdazaError(Exception e, string message, ValdazaFilePosition position)
		{
			return new UbiException(e, position == null ? message : position + ": " + message);
		}
	}
}
