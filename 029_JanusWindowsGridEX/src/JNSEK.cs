/*
 * Looks up a saved runtime license key for a type by searching serialized license tables. When no
 * resource assembly is passed, it first forms a URI from the app domain's license file and
 * application base, then reads that file through WebClient. If no URI can be formed, it searches
 * the entry assembly and then each loaded non-dynamic assembly for a ".licenses" manifest
 * resource. Each stream is deserialized into an object array whose first element must equal the
 * upper-cased resource name and whose second element is a Hashtable mapping type names to keys.
 * Types are matched by assembly-qualified name with the Version part removed, so keys saved under
 * another version still match.
 */
using System.ComponentModel;
using System.Reflection;
using System.Globalization;
using System.IO;
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Security;
using System.Resources;
using System.Net;

namespace Janus.Windows.GridEX
{
	internal class JNSEK : LicenseContext
	{
		/// <summary>
		/// Returns the first non-empty key found, or null. A non-null resourceAssembly never
		/// produces a URI, so control goes to the entry-assembly search, which replaces that
		/// argument.
		/// </summary>
		public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
		{
			Uri licenseUri = null;
			if (resourceAssembly == null)
			{
				// Config file may specify a license.dll location
				// Use configuration file, since GetEntryAssembly() returns NULL
				// under NUNIT, when called from non main thread.

				string licFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
				string appBase;
				// Unrestricted file IO is asserted only for reading ApplicationBase, and the
				// finally block reverts it.
				new FileIOPermission(PermissionState.Unrestricted).Assert();
				try
				{
					appBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				}finally
				{
					System.Security.CodeAccessPermission.RevertAssert();
				}
				if (licFile != null && appBase != null)
					licenseUri = (new Uri(new Uri(appBase), licFile));
			}

			if (licenseUri == null)
			{
				resourceAssembly = System.Reflection.Assembly.GetEntryAssembly();
				string Key = null;
				if (resourceAssembly != null)
					Key = GetResourceAssemblyLicense(type, resourceAssembly);

				if (Key != null && Key.Length > 0)
					return Key;
				
				AppDomain appDomain = AppDomain.CurrentDomain;
				Assembly [] assemblies = appDomain.GetAssemblies();
				
				foreach(Assembly tempAssembly in assemblies)
				{
					// Dynamic assemblies are skipped. The rest are tried in GetAssemblies order,
					// and the first non-empty key wins.
					if (tempAssembly is System.Reflection.Emit.AssemblyBuilder)
						continue;
				
					Key = GetResourceAssemblyLicense(type, tempAssembly);

					if (Key != null && Key.Length > 0)
						return Key;
				}
			
			}
			else
			{
				Stream s = GetLicenseDataStream(licenseUri);
				if (s != null)
				{
					System.String[] licenseNamespace;
					licenseNamespace = licenseUri.Segments;
					// The resource name is the last URI segment with ".licx" cut off, so
					// "My.exe.licx" becomes "My.exe".
					System.String license = licenseNamespace[licenseNamespace.Length -1];
					license = license.Substring(0, license.LastIndexOf(".licx"));
					return GetSavedLicenseKey (type, license, s);
				}
			}
			return null;
		}
		private string GetResourceAssemblyLicense(Type type, Assembly resourceAssembly)
		{
			string resourceName;
			try
			{
				// The name is the file name of the code base, so "C:\app\My.exe" gives "My.exe".
				// Any exception here makes the method return null.
				resourceName = new Uri(resourceAssembly.EscapedCodeBase).LocalPath;
				resourceName = new FileInfo(resourceName).Name;
			}
			catch
			{
				return null;
			}

			Stream stream = resourceAssembly.GetManifestResourceStream( resourceName + ".licenses");

			if (stream == null)
			{
				stream = GetLicenseResourceStream(resourceAssembly, resourceName + ".licenses");
				if (stream == null)
				{
					stream = GetResourceStream(resourceAssembly);
					if (stream != null)
						resourceName = resourceAssembly.GetName().Name + ".licenses";
				}
			}
			return GetSavedLicenseKey(type, resourceName, stream);
		}

		private Stream GetResourceStream(Assembly asm)
		{
			// Look for the first resource whose name contains the ".licenses" suffix,
			// the suffix should be enough to handle assemblies with hashes.
			string resourceName = string.Empty;
			foreach(string name in asm.GetManifestResourceNames())
			{
				if (name.IndexOf(".licenses") >= 0)
				{
					resourceName = name;
					break;
				}
			}
			if (resourceName.Length > 0)
				return asm.GetManifestResourceStream(resourceName);
			return null;
		}

		private string GetSavedLicenseKey(Type type, string resourceName, Stream stream)
		{
			Hashtable licenses = null;
			// The header is checked against the invariant upper-cased name, so the stored first
			// element must be upper case.
			if (stream != null)
				licenses= GetLicenseTable(stream, resourceName.ToUpper(CultureInfo.InvariantCulture));

			if (licenses != null)
			{
				// We always look for the type name without considering the version
				string assemblyName = GetAssemblyName(type.AssemblyQualifiedName); 
				string licenseKey = type.AssemblyQualifiedName;
				
				// The first key whose version-stripped name matches exactly (case-sensitive) is
				// used. If none matches, the lookup uses the type's full assembly-qualified name.
				foreach (Object key in licenses.Keys)
				{
					string keyString = key as string;
					if (keyString != null)
					{
						keyString = GetAssemblyName(keyString);
						if (String.Compare(assemblyName, keyString, false, CultureInfo.InvariantCulture) == 0)
						{
							licenseKey = key as string;
							break;
						}
					}
				}
				return (string)licenses[licenseKey];
			}

			return null;
		}

		private Stream GetLicenseResourceStream(Assembly type, string resourceName)
		{
			CompareInfo info = CultureInfo.InvariantCulture.CompareInfo;
			foreach(string resName in type.GetManifestResourceNames())
			{
				if (info.Compare(resName, resourceName, System.Globalization.CompareOptions.IgnoreCase) == 0)
				{
					// use this as our resource name. This will guarantee that any string
					// matches will work.
					resourceName = resName;
					break;
				}
			}
			return type.GetManifestResourceStream(resourceName);
		}

		private Hashtable GetLicenseTable(Stream stream, string key)
		{
			Hashtable table;
			IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			// PermitOnly and Assert together limit deserialization to the serialization-formatter
			// permission, and both are reverted in finally. Any deserialization exception returns
			// null.
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
			object data;
			try
			{
				data = formatter.Deserialize(stream);
			}
			catch 
			{
				return null;
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
				System.Security.CodeAccessPermission.RevertPermitOnly();
			}
			
			if (data is object[]) 
			{
				object[] array = (object[])data;
				if (array[0] is string && String.Equals((string)array[0], key)) 
				{
					table = (Hashtable)array[1];
					return table;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// This method assumes that the version of the assembly provider (class) for this object
		/// has the same version that the assembly consumer (REader,Writer)
		/// It removes the version data
		/// </summary>
		private string GetAssemblyName(string assemblyQualifiedName)
		{
            int iVer = assemblyQualifiedName.IndexOf("Version=");
			if (iVer == -1)
				return assemblyQualifiedName;
			
			int iComma = assemblyQualifiedName.IndexOf(',', iVer +1);
			if (iComma == -1)
			{
				iVer -= 2;
				return assemblyQualifiedName.Substring(0, iVer);
			}
			else
			{
				iComma +=2;
				return assemblyQualifiedName.Remove(iVer, iComma - iVer);
			}
		}

		internal static Stream GetLicenseDataStream(Uri licUri)
		{
			Stream licenseStream = null;
			// Full permissions are asserted for the download. Any exception is swallowed and null
			// is returned, and the caller treats null as no license file.
			PermissionSet p = new PermissionSet(System.Security.Permissions.PermissionState.Unrestricted);
			p.Assert();
			try
			{
				licenseStream = new WebClient().OpenRead(licUri.ToString());
			}
			catch(Exception)
			{}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
			return licenseStream;
		}	
	}
}
