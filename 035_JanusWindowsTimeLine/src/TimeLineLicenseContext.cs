/*
 * Looks up a saved license key for a type, either in the license file named by the application
 * domain's setup or in license resources embedded in loaded assemblies. Both paths end in
 * GetKeyFromStream, which deserializes a table through ReadLicenses and matches names with version
 * information removed. Each permission assert is reverted in a finally block.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security;
using System.Security.Permissions;

namespace Janus.Windows.TimeLine
{
	/// <summary>
	/// License context that reads saved license keys from the application's license file
	/// or from the embedded license resources of the loaded assemblies.
	/// </summary>
	internal class TimeLineLicenseContext : LicenseContext
	{
		public TimeLineLicenseContext()
		{
		}

		/// <summary>
		/// A non-null resourceAssembly only skips the license-file lookup, because the search below
		/// replaces it with the entry assembly. Null is returned when no source yields a non-empty
		/// key.
		/// </summary>
		public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
		{
			Uri licenseFile = null;
			if (resourceAssembly == null)
			{
				string licenseFileName = AppDomain.CurrentDomain.SetupInformation.LicenseFile;
				string applicationBase;
				FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
				permission.Assert();
				try
				{
					applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
				if (licenseFileName != null && applicationBase != null)
				{
					// A relative license file name is resolved against the application base.
					licenseFile = new Uri(new Uri(applicationBase), licenseFileName);
				}
			}

			if (licenseFile == null)
			{
				resourceAssembly = Assembly.GetEntryAssembly();
				string key = null;
				if (resourceAssembly != null)
				{
					key = GetKeyFromAssembly(type, resourceAssembly);
				}
				if (key != null && key.Length > 0)
				{
					return key;
				}
				// The other loaded assemblies are scanned only after the entry assembly yields
				// nothing, and the first non-empty key found is returned.
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					if (!(assembly is AssemblyBuilder))
					{
						key = GetKeyFromAssembly(type, assembly);
						if (key != null && key.Length > 0)
						{
							return key;
						}
					}
				}
			}
			else
			{
				Stream stream = OpenLicenseFile(licenseFile);
				if (stream != null)
				{
					string[] segments = licenseFile.Segments;
					string fileName = segments[segments.Length - 1];
					string assemblyName = fileName.Substring(0, fileName.LastIndexOf(global::a.apr("ᒗ")));
					return GetKeyFromStream(type, assemblyName, stream);
				}
			}
			return null;
		}

		private string GetKeyFromAssembly(Type type, Assembly assembly)
		{
			if (assembly is AssemblyBuilder || string.Compare(assembly.GetType().FullName, global::a.apr("ᒼᓢᓜᓝᓎᓖᒗᒻᓎᓏᓕᓎᓌᓝᓒᓘᓗᒗᒮᓖᓒᓝᒗᒲᓗᓝᓎᓛᓗᓊᓕᒪᓜᓜᓎᓖᓋᓕᓢᒫᓞᓒᓕᓍᓎᓛ"), StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return null;
			}
			FileIOPermission permission = new FileIOPermission(PermissionState.Unrestricted);
			permission.Assert();
			try
			{
				// The resource name is built from the file name in the assembly's code base. Any
				// failure in this block returns null instead of throwing.
				string fileName = new Uri(assembly.EscapedCodeBase).LocalPath;
				fileName = new FileInfo(fileName).Name;
				Stream stream = assembly.GetManifestResourceStream(fileName + global::a.apr("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
				if (stream == null)
				{
					stream = FindManifestResource(assembly, fileName + global::a.apr("ᒗᓕᓒᓌᓎᓗᓜᓎᓜ"));
				}
				return GetKeyFromStream(type, fileName, stream);
			}
			catch
			{
				return null;
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
		}

		private string GetKeyFromStream(Type type, string assemblyName, Stream stream)
		{
			Hashtable licenses = null;
			if (stream != null)
			{
				licenses = ReadLicenses(stream, assemblyName.ToUpper(CultureInfo.InvariantCulture));
			}
			if (licenses != null)
			{
				// A table key that differs from the type's name only in its version still matches.
				// When no key matches, the full name is used, and the Hashtable indexer returns
				// null if it is missing.
				string shortName = StripVersion(type.AssemblyQualifiedName);
				string typeKey = type.AssemblyQualifiedName;
				foreach (object entry in licenses.Keys)
				{
					string entryName = entry as string;
					if (entryName != null)
					{
						entryName = StripVersion(entryName);
						if (string.Compare(shortName, entryName, false, CultureInfo.InvariantCulture) == 0)
						{
							typeKey = entry as string;
							break;
						}
					}
				}
				return (string)licenses[typeKey];
			}
			return null;
		}

		private Stream FindManifestResource(Assembly assembly, string resourceName)
		{
			CompareInfo compareInfo = CultureInfo.InvariantCulture.CompareInfo;
			foreach (string name in assembly.GetManifestResourceNames())
			{
				if (compareInfo.Compare(name, resourceName, CompareOptions.IgnoreCase) == 0)
				{
					resourceName = name;
					break;
				}
			}
			// When no name matches, the original name is passed on, which yields null for an
			// absent resource.
			return assembly.GetManifestResourceStream(resourceName);
		}

		private Hashtable ReadLicenses(Stream stream, string assemblyName)
		{
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder = new LicenseSerializationBinder();
			// PermitOnly narrows the deserialization to formatter permission, and Assert lets it
			// run whatever the callers hold. Both are reverted in the finally block.
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).PermitOnly();
			new SecurityPermission(SecurityPermissionFlag.SerializationFormatter).Assert();
			object data;
			try
			{
				data = formatter.Deserialize(stream);
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
				CodeAccessPermission.RevertPermitOnly();
			}
			// The table is accepted only when the data is an array whose first entry equals the
			// upper-cased assembly name, with the table itself in the second entry.
			if (data is object[])
			{
				object[] entries = (object[])data;
				if (entries[0] is string && (string)entries[0] == assemblyName)
				{
					return (Hashtable)entries[1];
				}
			}
			return null;
		}

		/// <summary>
		/// For example, with the marker at index 20 and the next comma at 35, end becomes 37, so
		/// characters 20 to 36 are removed, including the comma and the character after it. When no
		/// comma follows, the name is cut two characters before the marker.
		/// </summary>
		private string StripVersion(string name)
		{
			int start = name.IndexOf(global::a.apr("ᒿᓎᓛᓜᓒᓘᓗᒦ"));
			if (start == -1)
			{
				return name;
			}
			int end = name.IndexOf(',', start + 1);
			if (end == -1)
			{
				start -= 2;
				return name.Substring(0, start);
			}
			end += 2;
			return name.Remove(start, end - start);
		}

		internal static Stream OpenLicenseFile(Uri licenseFile)
		{
			Stream stream = null;
			PermissionSet permissions = new PermissionSet(PermissionState.Unrestricted);
			permissions.Assert();
			try
			{
				try
				{
					// Any exception leaves the stream null, so an unreadable file is treated like
					// a missing one.
					stream = new WebClient().OpenRead(licenseFile.ToString());
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				CodeAccessPermission.RevertAssert();
			}
			return stream;
		}

		/// <summary>
		/// Restricts license resource deserialization to the types a license table is made of.
		/// </summary>
		private class LicenseSerializationBinder : SerializationBinder
		{
			/// <summary>
			/// Returning null lets the formatter bind the listed mscorlib types in its default way.
			/// Any other type stops deserialization with an exception.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				if (assemblyName != null && assemblyName.StartsWith("mscorlib", StringComparison.Ordinal) &&
					(typeName == "System.Collections.Hashtable" || typeName == "System.Object[]" || typeName == "System.String" ||
					 typeName == "System.OrdinalComparer" || typeName == "System.CultureAwareComparer"))
				{
					return null;
				}
				throw new SerializationException();
			}
		}
	}
}
