/*
 * Finds a saved license key for a type at run time. If no resource assembly is passed and the app
 * domain names a license file, it resolves that file against the application base and reads it
 * through GetLicenseStream. Otherwise it searches the entry assembly, then each loaded non-dynamic
 * assembly, for an embedded resource named after the assembly's file. Each stream is deserialized
 * into an array whose first item must equal the expected name and whose second item is a Hashtable
 * keyed by assembly-qualified type names, and type lookups ignore the version part.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System.ComponentModel;

namespace Janus.Windows.Schedule
{
	internal class JNSBA : LicenseContext
	{
		public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly) 
		{
			Uri licenseFileUri = null;
			if(resourceAssembly == null)
			{
				string licenseFile = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
				FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
				// The assert covers only the ApplicationBase read, and RevertAssert in finally
				// ends it even if that read throws.
				permission.Assert();
				string applicationBase;
				try
				{
					applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
				if(licenseFile != null
					&& applicationBase != null)
				{
					// A relative licenseFile is combined with the application base, while an
					// absolute one replaces it.
					licenseFileUri = new Uri(new Uri(applicationBase), licenseFile);
				}
			}
			if(licenseFileUri == null)
			{
				resourceAssembly = Assembly.GetEntryAssembly();
				string s = null;
				if(resourceAssembly != null)
				{
					s = GetLicenseFromAssembly(type, resourceAssembly);
				}
				if(s != null
					&& s.Length > 0) 
				{
					return s;
				}
				// The first non-empty key wins, in the order GetAssemblies returns the assemblies,
				// and dynamic AssemblyBuilder instances are skipped.
				foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if(!(assembly is System.Reflection.Emit.AssemblyBuilder))
					{
						s = GetLicenseFromAssembly(type, assembly);
						if(s != null
							&& s.Length > 0) 
						{
							return s;
						}
					}
				}
			}
			else
			{
				Stream licenseStream = GetLicenseStream(licenseFileUri);
				if(licenseStream!=null)
				{
					string[] segments = licenseFileUri.Segments;
					string fileName = segments[segments.Length-1];
					// The license name is the last URI segment cut at the last occurrence of the
					// marker, and if the marker is absent LastIndexOf gives -1 and Substring
					// throws.
					string licenseName = fileName.Substring(0, fileName.LastIndexOf(a.bck("ᒗ")));
					return GetLicenseFromStream(type, licenseName, licenseStream);
				}
			}
			return null;
		}
		private string GetLicenseFromAssembly(Type type, Assembly assembly) 
		{
			FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
			permission.Assert();
			try
			{
				// Only the file name of the code base is kept, so a path ending in Foo.dll yields
				// Foo.dll before the suffix is appended.
				string assemblyName = new Uri(assembly.EscapedCodeBase).LocalPath;
				assemblyName = new FileInfo(assemblyName).Name;
				Stream s = assembly.GetManifestResourceStream(assemblyName + a.bck("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
				if( s == null )
				{
					s = GetResourceStreamIgnoreCase(assembly, assemblyName + a.bck("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
				}
				return GetLicenseFromStream(type, assemblyName, s);
			}
			catch 
			{
				// Any failure becomes null, so the caller moves on to the next assembly instead of
				// aborting.
				return null;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}
		private string GetLicenseFromStream(Type type, string licenseName, Stream stream)
		{
			Hashtable licenses = null;
			if (stream != null)
			{
				// The name is upper-cased with the invariant culture because ReadLicenseTable
				// compares it to the stored header with an exact ==.
				licenses = ReadLicenseTable(stream, licenseName.ToUpper(CultureInfo.InvariantCulture));
			}
			if (licenses != null)
			{
				string typeNameWithoutVersion = RemoveVersion(type.AssemblyQualifiedName);
				string licenseKeyName = type.AssemblyQualifiedName;
				// If no key matches without its version, the full assembly-qualified name is used,
				// and a missing key makes the Hashtable indexer return null.
				foreach(object key in licenses.Keys) 
				{
					string keyName = key as string;
					if(keyName!=null) 
					{
						keyName = RemoveVersion(keyName);
						if( string.Compare(typeNameWithoutVersion,keyName,false,CultureInfo.InvariantCulture) == 0) 
						{
							licenseKeyName = key as string;
							break;
						}
					}
				}
				return (string)licenses[licenseKeyName];
			}
			return null;
		}
		private Stream GetResourceStreamIgnoreCase(Assembly assembly, string resourceName)
		{
			CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
			foreach(string name in assembly.GetManifestResourceNames()) 
			{
				if(compareInfo.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0) 
				{
					resourceName = name;
					break;
				}
			}
			// If no name matches, the original name is passed through unchanged.
			return assembly.GetManifestResourceStream(resourceName);
		}
		private Hashtable ReadLicenseTable(Stream stream, string licenseName)
		{
			IFormatter formatter = new BinaryFormatter();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
			object content;
			try 
			{
				content = formatter.Deserialize(stream);
			}
			finally 
			{
				CodeAccessPermission.RevertAssert();
			}
			if(content is object[]) 
			{
				object[] items = (object[])content;
				// A second item that is not a Hashtable makes this cast throw.
				if(items[0] is string && ((string)items[0]==licenseName))
				{
					return (Hashtable)items[1];
				}
			}
			return null;
		}

		private string RemoveVersion(string typeName)
		{
			int versionIndex = typeName.IndexOf(a.bck("ᒿᓎᓛᓜᓒᓘᓗᒦ"));
			if(versionIndex==-1)
			{
				return typeName;
			}
			// With no comma after the marker, the version is the last component, so the marker and
			// the two characters before it are cut off. Otherwise the text from the marker through
			// the comma and one following character is removed.
			int commaIndex = typeName.IndexOf(',', versionIndex+1);
			if(commaIndex==-1)
			{
				versionIndex -= 2;
				return typeName.Substring(0, versionIndex);
			}
			else
			{
				commaIndex += 2;
				return typeName.Remove(versionIndex, commaIndex-versionIndex);
			}
		}
		internal static Stream GetLicenseStream(Uri licenseUri) 
		{
			Stream s = null;
			PermissionSet perms = new PermissionSet(PermissionState.Unrestricted);
			perms.Assert();
			try 
			{
				// Every exception is swallowed, so an unreachable URI returns null.
				s = new WebClient().OpenRead(licenseUri.ToString());
			}
			catch(Exception){}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			return s;
		}
	}
}
