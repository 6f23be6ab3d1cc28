// Stand-in for the host kernel's HTTP session (its per-site Context is handed to scripts).
using System;
using System.Collections;
using Ubiquis.Kernel.Expressions;
using Ubiquis.Kernel.Meta;

namespace Ubiquis.Kernel.Core
{
	public class UbiHttpSession
	{
		/// <summary>Stand-in for the HTTP session context of one site: named values.</summary>
		public class Context : Hashtable
		{
		}
	}
}
