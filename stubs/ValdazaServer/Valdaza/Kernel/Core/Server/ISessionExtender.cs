// Stand-in for the server's base of extenders kept per session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ubiquis.Kernel.Core;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;
using Valdaza.Kernel.Core.Compiler;
using Valdaza.Kernel.Core.CoreElements;
using Valdaza.Kernel.Core.Render;
using Valdaza.Kernel.Core.Resource;

namespace Valdaza.Kernel.Core.Server
{
	public abstract class ISessionExtender : IEngineExtender
	{
	}
}
