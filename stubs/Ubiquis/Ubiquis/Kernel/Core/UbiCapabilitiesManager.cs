// Stand-in for the shell framework's registry of capability objects Ubiquis.Kernel.Core.UbiCapabilitiesManager:
// a product registers, per capability type, the object the shell then asks for.
using System;
using System.Collections;

namespace Ubiquis.Kernel.Core
{
	public static class UbiCapabilitiesManager
	{
		private static readonly Hashtable s_capabilities = new Hashtable();

		public static void RegisterCapabilities(Type capabilitiesType, object capabilities)
		{
			lock (s_capabilities)
				s_capabilities[capabilitiesType] = capabilities;
		}

		/// <summary>The object registered for a capability type, or null.</summary>
		public static object GetCapabilities(Type capabilitiesType)
		{
			lock (s_capabilities)
				return s_capabilities[capabilitiesType];
		}
	}
}
