// Run-time licence context that the Ribbon controls put in place while they validate: it
// reads the saved key of a type from the "<file>.licenses" resource
// that a licensed application embeds, and knows no key of its own.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace Janus.Windows.Ribbon
{
	internal class RibbonLicenseContext : LicenseContext
	{
		public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
		{
			Assembly assembly = resourceAssembly ?? Assembly.GetEntryAssembly();
			if (assembly == null)
				return null;
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (!name.EndsWith(".licenses", StringComparison.OrdinalIgnoreCase))
					continue;
				using (Stream stream = assembly.GetManifestResourceStream(name))
				{
					string key = ReadKey(stream, type);
					if (key != null)
						return key;
				}
			}
			return null;
		}

		// A .licenses resource holds { file name, Hashtable of type name -> key } in binary form.
		private static string ReadKey(Stream stream, Type type)
		{
			try
			{
				object[] data = new BinaryFormatter().Deserialize(stream) as object[];
				Hashtable keys = (data != null && data.Length > 1) ? data[1] as Hashtable : null;
				if (keys == null)
					return null;
				foreach (DictionaryEntry entry in keys)
				{
					string typeName = entry.Key as string;
					if (typeName != null && (typeName == type.AssemblyQualifiedName || typeName.StartsWith(type.FullName + ",", StringComparison.Ordinal)))
						return entry.Value as string;
				}
			}
			catch (Exception)
			{
			}
			return null;
		}
	}
}
