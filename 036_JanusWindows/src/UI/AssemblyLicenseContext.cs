namespace Janus.Windows.UI
{
	internal class AssemblyLicenseContext : System.ComponentModel.LicenseContext
	{
		public override string GetSavedLicenseKey(System.Type type, System.Reflection.Assembly resourceAssembly)
		{
			System.Uri uri = null;
			// Only a null resourceAssembly leads to the license-file lookup. A non-null one goes
			// straight to the search below, which starts from the entry assembly and not from the
			// argument.
			if (resourceAssembly == null)
			{
				string licenseFile = System.AppDomain.CurrentDomain.SetupInformation.LicenseFile;
				System.Security.Permissions.FileIOPermission fileIOPermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.PermissionState.Unrestricted);
				// The assert is reverted in the finally block, so it covers only the read of
				// ApplicationBase.
				fileIOPermission.Assert();
				string applicationBase;
				try
				{
					applicationBase = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				}
				finally
				{
					System.Security.CodeAccessPermission.RevertAssert();
				}
				if (licenseFile != null && applicationBase != null)
				{
					// A relative licenseFile such as "App.exe.licenses" resolves against the
					// application base directory.
					uri = new System.Uri(new System.Uri(applicationBase), licenseFile);
				}
			}
			if (uri == null)
			{
				resourceAssembly = System.Reflection.Assembly.GetEntryAssembly();
				string text = null;
				if (resourceAssembly != null)
				{
					text = this.GetLicenseKeyFromAssembly(type, resourceAssembly);
				}
				if (text != null && text.Length > 0)
				{
					return text;
				}
				System.Reflection.Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
				for (int i = 0; i < assemblies.Length; i++)
				{
					System.Reflection.Assembly assembly = assemblies[i];
					// Dynamic AssemblyBuilder assemblies are skipped. The first non-empty key
					// found, in load order, is returned.
					if (!(assembly is System.Reflection.Emit.AssemblyBuilder))
					{
						text = this.GetLicenseKeyFromAssembly(type, assembly);
						if (text != null && text.Length > 0)
						{
							return text;
						}
					}
				}
			}
			else
			{
				// When the file opens, the assembly name is the last URI segment cut at
				// ".licenses": "App.exe.licenses" gives "App.exe". When it can't be opened, null
				// is returned and the assemblies are not searched.
				System.IO.Stream stream = AssemblyLicenseContext.OpenLicenseFile(uri);
				if (stream != null)
				{
					string[] segments = uri.Segments;
					string text = segments[segments.Length - 1];
					string assemblyName = text.Substring(0, text.LastIndexOf(".licenses"));
					return this.GetLicenseKeyFromStream(type, assemblyName, stream);
				}
			}
			return null;
		}

		private string GetLicenseKeyFromAssembly(System.Type type, System.Reflection.Assembly assembly)
		{
			System.Security.Permissions.FileIOPermission fileIOPermission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.PermissionState.Unrestricted);
			fileIOPermission.Assert();
			string result;
			try
			{
				// The resource name is the file name from the assembly's code base plus
				// ".licenses", for example "App.exe.licenses". An exact-name lookup runs first,
				// then a case-insensitive scan.
				string text = new System.Uri(assembly.EscapedCodeBase).LocalPath;
				text = new System.IO.FileInfo(text).Name;
				System.IO.Stream stream = assembly.GetManifestResourceStream(text + ".licenses");
				if (stream == null)
				{
					stream = this.FindManifestResourceStream(assembly, text + ".licenses");
				}
				result = this.GetLicenseKeyFromStream(type, text, stream);
			}
			catch
			{
				result = null;
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			return result;
		}

		private string GetLicenseKeyFromStream(System.Type type, string assemblyName, System.IO.Stream stream)
		{
			System.Collections.Hashtable hashtable = null;
			if (stream != null)
			{
				// The name is upper-cased with the invariant culture so it can be compared with
				// the first element of the stored table in LoadLicenses.
				hashtable = this.LoadLicenses(stream, assemblyName.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
			}
			if (hashtable != null)
			{
				// Keys are compared with their Version parts removed, so a key saved for another
				// version of the type still matches. When no key matches, text stays the type's
				// full name, and the Hashtable indexer then returns null unless that exact key
				// exists.
				string typeName = this.RemoveVersion(type.AssemblyQualifiedName);
				string text = type.AssemblyQualifiedName;
				foreach (object current in hashtable.Keys)
				{
					string text2 = current as string;
					if (text2 != null)
					{
						text2 = this.RemoveVersion(text2);
						if (string.Compare(typeName, text2, false, System.Globalization.CultureInfo.InvariantCulture) == 0)
						{
							text = (current as string);
							break;
						}
					}
				}
				return (string)hashtable[text];
			}
			return null;
		}

		private System.IO.Stream FindManifestResourceStream(System.Reflection.Assembly assembly, string resourceName)
		{
			System.Globalization.CompareInfo compareInfo = System.Globalization.CultureInfo.InvariantCulture.CompareInfo;
			string[] manifestResourceNames = assembly.GetManifestResourceNames();
			for (int i = 0; i < manifestResourceNames.Length; i++)
			{
				string text = manifestResourceNames[i];
				// When no name matches ignoring case, the requested name is used unchanged, and
				// GetManifestResourceStream then returns null for it.
				if (compareInfo.Compare(text, resourceName, System.Globalization.CompareOptions.IgnoreCase) == 0)
				{
					resourceName = text;
					break;
				}
			}
			return assembly.GetManifestResourceStream(resourceName);
		}

		private System.Collections.Hashtable LoadLicenses(System.IO.Stream stream, string assemblyName)
		{
			System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// PermitOnly limits the stack to the serialization-formatter permission during
			// Deserialize, and Assert lets that permission pass. The finally block reverts both,
			// the assert first.
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter).Assert();
			object obj;
			try
			{
				obj = formatter.Deserialize(stream);
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
				System.Security.CodeAccessPermission.RevertPermitOnly();
			}
			// The stream must hold an object array with the assembly name string at index 0 and a
			// Hashtable from type name to key at index 1. Any other content gives null.
			if (obj is object[])
			{
				object[] array = (object[])obj;
				if (array[0] is string && (string)array[0] == assemblyName)
				{
					return (System.Collections.Hashtable)array[1];
				}
			}
			return null;
		}

		private string RemoveVersion(string typeName)
		{
			int num = typeName.IndexOf("Version");
			if (num == -1)
			{
				return typeName;
			}
			int num2 = typeName.IndexOf(',', num + 1);
			if (num2 == -1)
			{
				num -= 2;
				return typeName.Substring(0, num);
			}
			num2 += 2;
			return typeName.Remove(num, num2 - num);
		}

		internal static System.IO.Stream OpenLicenseFile(System.Uri uri)
		{
			System.IO.Stream result = null;
			System.Security.PermissionSet permissionSet = new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
			permissionSet.Assert();
			try
			{
				// WebClient.OpenRead accepts file URIs as well as http URIs. Any exception is
				// swallowed and reported as a null stream, and the full-permission assert is
				// reverted in the finally block.
				System.Net.WebClient webClient = new System.Net.WebClient();
				result = webClient.OpenRead(uri.ToString());
			}
			catch (System.Exception)
			{
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			return result;
		}
	}
}
